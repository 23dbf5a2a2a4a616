/*
 * A borderless, topmost popup near the bottom-right corner of the primary screen tells the user
 * that an item was blocked. The block type sets the headline and picks the help page. Callers fill
 * in the message, the entity name and the main-window page and subpage to open. Once shown, a
 * timer waits 5 seconds, then fades the form out in steps until it closes itself. A click on the
 * text stops the fade, and the policy link closes the popup and jumps to the stored page.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SpyCatcher
{
    /// <summary>
    /// Slide up alert window that skulks and fades away if ignored
    /// </summary>
    public class NotifyGoaway : System.Windows.Forms.Form
    {
        public enum BlockNotificationType : int
        {
            KnownApp = 0,
            Vendor = 1,
            Cookie = 2,
        };

        public string TextMsg
        {
            get { return textMessage.Text; }
            set { textMessage.Text = value; }
        }

        public string EntityName
        {
            get { return entityName.Text; }
            set { entityName.Text = value; }
        }

        public uint NavToPage
        {
            get { return navToPage; }
            set { navToPage = value; }
        }

        public uint NavToSubpage
        {
            get { return navToSubpage; }
            set { navToSubpage = value; }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // fadeTimer is created in code rather than added to the components container, so it
            // has to be disposed on its own here.
            if (disposing && (fadeTimer != null))
            {
                fadeTimer.Dispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.textMessage = new System.Windows.Forms.Label();
            this.closeBox = new System.Windows.Forms.PictureBox();
            this.headlineText = new System.Windows.Forms.Label();
            this.policyPageLink = new System.Windows.Forms.LinkLabel();
            this.entityName = new System.Windows.Forms.Label();
            this.helpLink = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.closeBox)).BeginInit();
            this.SuspendLayout();
            // 
            // textMessage
            // 
            this.textMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textMessage.AutoEllipsis = true;
            this.textMessage.BackColor = System.Drawing.Color.Transparent;
            this.textMessage.Cursor = System.Windows.Forms.Cursors.Default;
            this.textMessage.Location = new System.Drawing.Point(12, 101);
            this.textMessage.Name = "textMessage";
            this.textMessage.Size = new System.Drawing.Size(311, 59);
            this.textMessage.TabIndex = 3;
            this.textMessage.Text = "SpyCatcher will not allow this component to load or run, because the policy for i" +
                "t is set to Block.";
            this.textMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.textMessage.Click += new System.EventHandler(this.NotifyGoaway_Click);
            // 
            // closeBox
            // 
            this.closeBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.closeBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.closeBox.Cursor = System.Windows.Forms.Cursors.Hand;
            this.closeBox.Image = global::SpyCatcher.Properties.Resources.closebox;
            this.closeBox.Location = new System.Drawing.Point(314, 3);
            this.closeBox.Name = "closeBox";
            this.closeBox.Size = new System.Drawing.Size(18, 18);
            this.closeBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.closeBox.TabIndex = 2;
            this.closeBox.TabStop = false;
            this.closeBox.Click += new System.EventHandler(this.closeBox_Click);
            // 
            // headlineText
            // 
            this.headlineText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.headlineText.BackColor = System.Drawing.Color.Transparent;
            this.headlineText.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.headlineText.Location = new System.Drawing.Point(12, 51);
            this.headlineText.Name = "headlineText";
            this.headlineText.Size = new System.Drawing.Size(310, 23);
            this.headlineText.TabIndex = 1;
            this.headlineText.Text = "Application Blocked";
            this.headlineText.Click += new System.EventHandler(this.NotifyGoaway_Click);
            // 
            // policyPageLink
            // 
            this.policyPageLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.policyPageLink.BackColor = System.Drawing.Color.Transparent;
            this.policyPageLink.LinkArea = new System.Windows.Forms.LinkArea(0, 43);
            this.policyPageLink.Location = new System.Drawing.Point(121, 159);
            this.policyPageLink.Name = "policyPageLink";
            this.policyPageLink.Size = new System.Drawing.Size(202, 20);
            this.policyPageLink.TabIndex = 0;
            this.policyPageLink.TabStop = true;
            this.policyPageLink.Text = "View details or set policy for this item >>";
            this.policyPageLink.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.policyPageLink.Click += new System.EventHandler(this.NotifyGoaway_Click);
            this.policyPageLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.policyPageLink_LinkClicked);
            // 
            // entityName
            // 
            this.entityName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.entityName.BackColor = System.Drawing.Color.Transparent;
            this.entityName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.entityName.Location = new System.Drawing.Point(12, 75);
            this.entityName.Name = "entityName";
            this.entityName.Size = new System.Drawing.Size(310, 22);
            this.entityName.TabIndex = 2;
            this.entityName.Text = "potentially unwanted software";
            this.entityName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.entityName.Click += new System.EventHandler(this.NotifyGoaway_Click);
            // 
            // helpLink
            // 
            this.helpLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.helpLink.AutoSize = true;
            this.helpLink.BackColor = System.Drawing.Color.Transparent;
            this.helpLink.Location = new System.Drawing.Point(19, 177);
            this.helpLink.Name = "helpLink";
            this.helpLink.Size = new System.Drawing.Size(29, 13);
            this.helpLink.TabIndex = 4;
            this.helpLink.TabStop = true;
            this.helpLink.Text = "Help";
            this.helpLink.VisitedLinkColor = System.Drawing.Color.Blue;
            this.helpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.helpLink_LinkClicked);
            // 
            // NotifyGoaway
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::SpyCatcher.Properties.Resources.notification_background;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(335, 203);
            this.Controls.Add(this.helpLink);
            this.Controls.Add(this.closeBox);
            this.Controls.Add(this.headlineText);
            this.Controls.Add(this.entityName);
            this.Controls.Add(this.textMessage);
            this.Controls.Add(this.policyPageLink);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "NotifyGoaway";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "SpyCatcher";
            this.TopMost = true;
            this.Shown += new System.EventHandler(this.SCNotifyGoaway_Shown);
            this.Click += new System.EventHandler(this.NotifyGoaway_Click);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NotifyGoaway_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.closeBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Only the public constructor or a subclass can call this. It does not call
        /// SetFieldsForType, so the headline keeps the designer text, which matches the default
        /// KnownApp value of blockType.
        /// </summary>
        protected NotifyGoaway()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            Rectangle dispBounds = Screen.PrimaryScreen.WorkingArea;

            Point newLoc = new Point();

            // Keeps a 25-pixel margin from the working area's right and bottom edges. For example,
            // a 1920x1040 working area at origin 0,0 and a 335x203 form give X = 1920-335+0-25 =
            // 1560 and Y = 1040-203+0-25 = 812. Adding dispBounds.X and Y handles a working area
            // that does not start at 0, such as with a taskbar on the left.
            newLoc.X = dispBounds.Size.Width - this.Size.Width + dispBounds.X - 25;
            newLoc.Y = dispBounds.Size.Height - this.Size.Height + dispBounds.Y - 25;

            this.Location = newLoc;
        }

        public NotifyGoaway(BlockNotificationType blockType)
            : this()
        {
            this.blockType = blockType;

            SetFieldsForType();
        }

        public void SetType(BlockNotificationType blockType)
        {
            this.blockType = blockType;
            SetFieldsForType();
        }

        private void SetFieldsForType()
        {
            // Values outside the three enum members leave the headline as it was.
            switch (blockType)
            {
                case BlockNotificationType.KnownApp:
                    headlineText.Text = "Application Blocked";
                    break;
                case BlockNotificationType.Vendor:
                    headlineText.Text = "Vendor Blocked";
                    break;
                case BlockNotificationType.Cookie:
                    headlineText.Text = "Cookie Blocked";
                    break;
                default:
                    break;
            }
        }

        private void closeBox_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void SCNotifyGoaway_Shown(object sender, EventArgs e)
        {
            fading = false;
            // The timer is created lazily, so fadeTimer is still null if the user clicks before
            // the form is first shown. The click and closing handlers check for that.
            if (fadeTimer == null)
            {
                fadeTimer = new System.Windows.Forms.Timer();
            }

            if (fadeTimer != null)
            {
                fadeTimer.Tick += new EventHandler(fadeTimer_Tick);
                fadeTimer.Interval = 5000;
                fadeTimer.Enabled = true;
            }
        }

        private void fadeTimer_Tick(object sender, EventArgs e)
        {
            // The first tick comes after the 5-second pause and switches to 200 ms fade ticks.
            // Each later tick lowers opacity by 0.03, so from 1.0 about 33 steps stay above zero
            // and the next one closes the form, roughly 6.8 seconds of fading.
            if (fading)
            {
                double newOpacity = this.Opacity - 0.03;

                if (newOpacity > 0)
                {
                    this.Opacity = newOpacity;
                    Refresh();
                }
                else
                {
                    this.Close();
                }
            }
            else
            {
                fading = true;
                fadeTimer.Interval = 200;
            }
        }

        private void policyPageLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // NavToPage and NavToSubpage are plain fields, so they can still be read after Close.
            this.Close();
            Program.Inst.OpenMainWindow();
            Program.MainForm.GotoPage(NavToPage, NavToSubpage);
        }

        private void NotifyGoaway_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Make sure we don't access dispoed components
            if (fadeTimer != null)
                fadeTimer.Enabled = false;
        }

        private void NotifyGoaway_Click(object sender, EventArgs e)
        {
            // No fade.
            if (fadeTimer != null)
                fadeTimer.Enabled = false;
            // The timer is not restarted, so after a click the popup stays at full opacity until
            // the user closes it.
            this.Opacity = 1.0;
        }

        private void helpLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            int page = 0;
            // Any type not listed falls through to the same help page as KnownApp.
            switch (blockType)
            {
                case BlockNotificationType.Cookie:
                    page = 34;
                    break;
                case BlockNotificationType.Vendor:
                    page = 35;
                    break;
                case BlockNotificationType.KnownApp:
                default:
                    page = 36;
                    break;
            }

            Program.ShowHelp(page);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label textMessage;
        private System.Windows.Forms.PictureBox closeBox;
        private System.Windows.Forms.Label headlineText;
        private System.Windows.Forms.LinkLabel policyPageLink;
        private System.Windows.Forms.Label entityName;
        private System.Windows.Forms.LinkLabel helpLink;
        private Timer fadeTimer;
        private bool fading;
        private uint navToPage;
        private uint navToSubpage;
        private BlockNotificationType blockType;
    }
}
