/*
 * Draws a vertical strip of six page tabs from stacked picture boxes and keeps one of them looking
 * selected. Each tab has an unselected pair (a narrow spacer and a clickable image) placed over a
 * full-width selected image at the same position, so hiding the pair reveals the selected look.
 * Clicking an unselected image asks Program.MainForm to open a page. GotoNav moves the highlight
 * and records whether the current page is a subpage, which decides whether clicking the selected
 * tab does anything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SpyCatcher
{
    public partial class NavigationPanel : UserControl
    {
        /// <summary>
        /// Index of the tab whose unselected pair is hidden. It starts at 0 before any pair is
        /// hidden, so the first GotoNav to another panel re-shows tab 0's pieces, which are already
        /// visible.
        /// </summary>
        private uint curPage = 0;
        /// <summary>
        /// Set by GotoNav. While it is false, selTab_Click ignores clicks on the selected tab.
        /// </summary>
        private bool isSubPage = false;
        /// <summary>
        /// Rows are tab indices 0 to 5 in display order. Column 0 is the spacer and column 1 is the
        /// clickable image.
        /// </summary>
        private PictureBox[,] unselTab;
        /// <summary>
        /// Selected images under the same tab indices. selTab_Click uses an image's position in
        /// this array as the page number.
        /// </summary>
        private PictureBox[] selTab;

        public NavigationPanel()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because the arrays copy the designer fields,
            // which are null before that call.
            InitNavigationArrays();
        }

        private void InitNavigationArrays()
        {
            unselTab = new PictureBox[6, 2];
            unselTab[0, 0] = statusSpace;
            unselTab[1, 0] = scanSpace;
            unselTab[2, 0] = protectSpace;
            unselTab[3, 0] = advancedSpace;
            unselTab[4, 0] = toolsSpace;
            unselTab[5, 0] = aboutSpace;
            unselTab[0, 1] = statusDead;
            unselTab[1, 1] = scanDead;
            unselTab[2, 1] = protectDead;
            unselTab[3, 1] = advancedDead;
            unselTab[4, 1] = toolsDead;
            unselTab[5, 1] = aboutDead;

            selTab = new PictureBox[6];
            selTab[0] = statusSel;
            selTab[1] = scanSel;
            selTab[2] = protectSel;
            selTab[3] = advancedSel;
            selTab[4] = toolsSel;
            selTab[5] = aboutSel;
        }

        /// <summary>
        /// Moves the highlight to panel by hiding its unselected pair, re-showing the previous
        /// tab's pair and storing the new state. Example: with curPage 0, GotoNav(2, true) hides
        /// protectSpace and protectDead, shows statusSpace and statusDead, gives protectSel a hand
        /// cursor and sets curPage to 2.
        /// </summary>
        public void GotoNav(uint panel, bool subPanel)
        {
            // Indices of 6 and above return without changing anything; the uint type already rules
            // out negatives.
            if (panel >= unselTab.GetLength(0))
                return;

            // Add highlight to next page
            unselTab[panel, 0].Hide();
            unselTab[panel, 1].Hide();

            // Remove highlight from current page
            if (curPage != panel)
            {
                // Skipped when panel equals curPage, since otherwise the pair just hidden would be
                // shown again.
                unselTab[curPage, 0].Show();
                unselTab[curPage, 1].Show();
            }

            // Update cursor if it's a subpage
            selTab[panel].Cursor = (subPanel ? Cursors.Hand : Cursors.Default);

            curPage = panel;
            isSubPage = subPanel;
        }

        /// <summary>
        /// On hover the unselected image swaps to its hover version, and on leave it swaps back;
        /// the other five tabs below follow the same pattern.
        /// </summary>
        private void statusDead_MouseEnter(object sender, EventArgs e)
        {
            statusDead.Image = Properties.Resources.status_hov;
        }

        private void statusDead_MouseLeave(object sender, EventArgs e)
        {
            statusDead.Image = Properties.Resources.status_dead;
        }

        private void scanDead_MouseEnter(object sender, EventArgs e)
        {
            scanDead.Image = Properties.Resources.scan_hov;
        }

        private void scanDead_MouseLeave(object sender, EventArgs e)
        {
            scanDead.Image = Properties.Resources.scan_dead;
        }

        private void protectDead_MouseEnter(object sender, EventArgs e)
        {
            protectDead.Image = Properties.Resources.protect_hov;
        }

        private void protectDead_MouseLeave(object sender, EventArgs e)
        {
            protectDead.Image = Properties.Resources.protect_dead;
        }

        private void privacyDead_MouseEnter(object sender, EventArgs e)
        {
            advancedDead.Image = Properties.Resources.advanced_hov;
        }

        private void privacyDead_MouseLeave(object sender, EventArgs e)
        {
            advancedDead.Image = Properties.Resources.advanced_dead;
        }

        private void toolsDead_MouseEnter(object sender, EventArgs e)
        {
            toolsDead.Image = Properties.Resources.tools_hov;
        }

        private void toolsDead_MouseLeave(object sender, EventArgs e)
        {
            toolsDead.Image = Properties.Resources.tools_dead;
        }

        private void aboutDead_MouseEnter(object sender, EventArgs e)
        {
            aboutDead.Image = Properties.Resources.about_hov;
        }

        private void aboutDead_MouseLeave(object sender, EventArgs e)
        {
            aboutDead.Image = Properties.Resources.about_dead;
        }

        /// <summary>
        /// Each unselected image opens its page through Program.MainForm. Within this control, the
        /// highlight itself changes only through GotoNav.
        /// </summary>
        private void statusDead_Click(object sender, EventArgs e)
        {
            Program.MainForm.GotoPage_Status();
        }

        private void scanDead_Click(object sender, EventArgs e)
        {
            Program.MainForm.GotoPage_Scan();
        }

        private void protectDead_Click(object sender, EventArgs e)
        {
            Program.MainForm.GotoPage_Protect();
        }

        private void privacyDead_Click(object sender, EventArgs e)
        {
            Program.MainForm.GotoPage_Advanced();
        }

        private void toolsDead_Click(object sender, EventArgs e)
        {
            Program.MainForm.GotoPage_Tools();
        }

        private void aboutDead_Click(object sender, EventArgs e)
        {
            Program.MainForm.GotoPage_About();
        }

        /// <summary>
        /// On a subpage, clicking the selected tab goes back to that tab's page. The sender's index
        /// is found by scanning selTab; for example, protectSel leads to GotoPage(2, 0).
        /// </summary>
        private void selTab_Click(object sender, EventArgs e)
        {
            if (!isSubPage)
                return;

            PictureBox selTabItem = (sender as PictureBox);
            // Senders that are not picture boxes are ignored.
            if (selTabItem == null)
                return;

            uint i = 0;
            foreach (PictureBox x in selTab)
            {
                if (selTabItem == x)
                    Program.MainForm.GotoPage(i, 0);

                i++;
            }
        }
    }
}
