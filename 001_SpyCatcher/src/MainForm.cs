using System;
using System.Drawing;
using System.Windows.Forms;

namespace SpyCatcher
{
    /// <summary>
    /// The main window: the navigation tabs on the left and one page at a time on the right.
    /// Every page is created once, with the window. A page's SetupPanel runs each time the page is
    /// shown (System Explorer needs it before use), and UnSetupPanel each time another page takes
    /// its place.
    /// </summary>
    public class MainForm : Form
    {
        private System.ComponentModel.IContainer components = null;

        private NavigationPanel navigationPanel;
        private Panel_Status statusPanel;
        private Panel_Scan scanPanel;
        private Panel_Protection protectionPanel;
        private Panel_Advanced advancedPanel;
        private Panel_Tools toolsPanel;
        private Panel_About aboutPanel;
        private SubPanel_ApplicationPolicy applicationPolicyPanel;
        private SubPanel_VendorPolicy vendorPolicyPanel;
        private SubPanel_BehaviorPolicy behaviorPolicyPanel;
        private SubPanel_SystemExplorer systemExplorerPanel;
        private SubPanel_HostsFile hostsFilePanel;
        private SubPanel_LogViewer logViewerPanel;
        private SubPanel_CookieManager cookieManagerPanel;

        // The page on view
        private SCPanel curPanel = null;

        public MainForm()
        {
            InitializeComponent();

            GotoPage_Status();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.navigationPanel = new NavigationPanel();
            this.statusPanel = new Panel_Status();
            this.scanPanel = new Panel_Scan();
            this.protectionPanel = new Panel_Protection();
            this.advancedPanel = new Panel_Advanced();
            this.toolsPanel = new Panel_Tools();
            this.aboutPanel = new Panel_About();
            this.applicationPolicyPanel = new SubPanel_ApplicationPolicy();
            this.vendorPolicyPanel = new SubPanel_VendorPolicy();
            this.behaviorPolicyPanel = new SubPanel_BehaviorPolicy();
            this.systemExplorerPanel = new SubPanel_SystemExplorer();
            this.hostsFilePanel = new SubPanel_HostsFile();
            this.logViewerPanel = new SubPanel_LogViewer();
            this.cookieManagerPanel = new SubPanel_CookieManager();
            this.SuspendLayout();
            // 
            // navigationPanel
            // 
            this.navigationPanel.Location = new System.Drawing.Point(0, 0);
            this.navigationPanel.Margin = new System.Windows.Forms.Padding(0);
            this.navigationPanel.Name = "navigationPanel";
            this.navigationPanel.TabIndex = 0;
            // 
            // the pages, all in the same place to the right of the navigation tabs
            // 
            AddPanel(this.statusPanel, "statusPanel");
            AddPanel(this.scanPanel, "scanPanel");
            AddPanel(this.protectionPanel, "protectionPanel");
            AddPanel(this.advancedPanel, "advancedPanel");
            AddPanel(this.toolsPanel, "toolsPanel");
            AddPanel(this.aboutPanel, "aboutPanel");
            AddPanel(this.applicationPolicyPanel, "applicationPolicyPanel");
            AddPanel(this.vendorPolicyPanel, "vendorPolicyPanel");
            AddPanel(this.behaviorPolicyPanel, "behaviorPolicyPanel");
            AddPanel(this.systemExplorerPanel, "systemExplorerPanel");
            AddPanel(this.hostsFilePanel, "hostsFilePanel");
            AddPanel(this.logViewerPanel, "logViewerPanel");
            AddPanel(this.cookieManagerPanel, "cookieManagerPanel");
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(this.navigationPanel.Width + 438, PageHeight);
            this.Controls.Add(this.navigationPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = global::SpyCatcher.Properties.Resources.appIcon;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SpyCatcher";
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// The pages are as tall as the navigation tabs, and at least the 452 they are laid out
        /// for. The navigation panel keeps the size it builds itself at, which font scaling may
        /// have changed from its 157x452.
        /// </summary>
        private int PageHeight
        {
            get { return Math.Max(this.navigationPanel.Height, 452); }
        }

        /// <summary>
        /// Places a page at the right of the navigation tabs, hidden until it is gone to, at the
        /// 438 width of the window's page area or at its own width where it is laid out wider
        /// (the Application Policy page is 517 wide; ShowPanel widens the window for it). A page
        /// whose designer code gives it no size is built at a UserControl's default size, smaller
        /// than the 438x452 its controls are laid out for, and its anchored controls measure their
        /// distances from that size. Such a page first gets 438x452 with its layout suspended, so
        /// its controls stay where they are and measure again from there when layout resumes.
        /// The pages laid out for a 7x16 font (AutoScaleMode.Font) scale themselves, when built,
        /// by the font they measure then, and keep that measure as their AutoScaleDimensions;
        /// under Mono it is smaller (7x14), so they are squeezed and their links overlap. A page
        /// scales by its font's measure over its AutoScaleDimensions whenever these change, so
        /// dimensions in the proportion of its measure to 7x16 scale it back to its layout. A
        /// sub-page is never scaled: its base class sets AutoScaleMode first, and setting it
        /// again drops the dimensions its own code gives.
        /// </summary>
        private void AddPanel(SCPanel panel, string name)
        {
            if (panel.AutoScaleMode == AutoScaleMode.Font && !(panel is SCSubPanel))
            {
                SizeF built = panel.AutoScaleDimensions;
                panel.AutoScaleDimensions = new SizeF(built.Width * built.Width / 7F, built.Height * built.Height / 16F);
            }

            if (panel.Width < 438)
            {
                panel.SuspendLayout();
                panel.Size = new System.Drawing.Size(438, 452);
                panel.ResumeLayout(false);
            }

            panel.Location = new System.Drawing.Point(this.navigationPanel.Width, 0);
            panel.Margin = new System.Windows.Forms.Padding(0);
            panel.Name = name;
            panel.Size = new System.Drawing.Size(Math.Max(panel.Width, 438), PageHeight);
            panel.Visible = false;
            this.Controls.Add(panel);
        }

        /// <summary>
        /// Hides the page on view and shows the given one, with the window as wide as the page,
        /// then highlights its tab. The tab stays clickable (back to the tab's own page) while a
        /// sub-page is on view.
        /// </summary>
        private void ShowPanel(SCPanel panel, uint nav, bool subPanel)
        {
            if (panel != curPanel)
            {
                if (curPanel != null)
                {
                    curPanel.UnSetupPanel();
                    curPanel.Hide();
                }

                panel.SetupPanel();

                this.ClientSize = new System.Drawing.Size(this.navigationPanel.Width + panel.Width, PageHeight);
                panel.Show();
                curPanel = panel;
            }

            navigationPanel.GotoNav(nav, subPanel);
        }

        #region Pages

        public void GotoPage_Status()
        {
            ShowPanel(statusPanel, 0, false);
        }

        public void GotoPage_Scan()
        {
            ShowPanel(scanPanel, 1, false);
        }

        public void GotoPage_Protect()
        {
            ShowPanel(protectionPanel, 2, false);
        }

        public void GotoPage_ApplicationPolicy()
        {
            ShowPanel(applicationPolicyPanel, 2, true);
        }

        public void GotoPage_VendorPolicy()
        {
            ShowPanel(vendorPolicyPanel, 2, true);
        }

        public void GotoPage_BehaviorPolicy()
        {
            ShowPanel(behaviorPolicyPanel, 2, true);
        }

        public void GotoPage_Advanced()
        {
            ShowPanel(advancedPanel, 3, false);
        }

        public void GotoPage_SystemExplorer()
        {
            ShowPanel(systemExplorerPanel, 3, true);
        }

        public void GotoPage_HostsFile()
        {
            ShowPanel(hostsFilePanel, 3, true);
        }

        public void GotoPage_Tools()
        {
            ShowPanel(toolsPanel, 4, false);
        }

        public void GotoPage_CookieManager()
        {
            ShowPanel(cookieManagerPanel, 4, true);
        }

        public void GotoPage_LogViewer()
        {
            ShowPanel(logViewerPanel, 4, true);
        }

        public void GotoPage_About()
        {
            ShowPanel(aboutPanel, 5, false);
        }

        /// <summary>
        /// Goes to a tab (0 Status, 1 Scan, 2 Protect, 3 Advanced, 4 Tools, 5 About) and, with sub
        /// above 0, to one of its sub-pages in the order its page lists them: Protect 1
        /// Application, 2 Vendor, 3 Behavior Policy; Advanced 1 System Explorer, 2 Hosts File;
        /// Tools 1 Cookie Manager, 2 Log Viewer. An unknown sub goes to the tab's own page, an
        /// unknown page nowhere.
        /// </summary>
        public void GotoPage(uint page, uint sub)
        {
            switch (page)
            {
                case 0:
                    GotoPage_Status();
                    break;

                case 1:
                    GotoPage_Scan();
                    break;

                case 2:
                    switch (sub)
                    {
                        case 1:
                            GotoPage_ApplicationPolicy();
                            break;
                        case 2:
                            GotoPage_VendorPolicy();
                            break;
                        case 3:
                            GotoPage_BehaviorPolicy();
                            break;
                        default:
                            GotoPage_Protect();
                            break;
                    }
                    break;

                case 3:
                    switch (sub)
                    {
                        case 1:
                            GotoPage_SystemExplorer();
                            break;
                        case 2:
                            GotoPage_HostsFile();
                            break;
                        default:
                            GotoPage_Advanced();
                            break;
                    }
                    break;

                case 4:
                    switch (sub)
                    {
                        case 1:
                            GotoPage_CookieManager();
                            break;
                        case 2:
                            GotoPage_LogViewer();
                            break;
                        default:
                            GotoPage_Tools();
                            break;
                    }
                    break;

                case 5:
                    GotoPage_About();
                    break;
            }
        }

        #endregion

        /// <summary>
        /// The number of applications the Application Policy page lists.
        /// </summary>
        public int NumRecognizedAppsFound
        {
            get { return applicationPolicyPanel.NumKnownAppsFound; }
        }
    }
}
