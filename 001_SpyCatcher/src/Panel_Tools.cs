/*
 * Builds a tools page with a header and two link rows, and turns clicks on those rows into page
 * switches on the main form.
 */
namespace SpyCatcher
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class Panel_Tools : SCPanel
    {
        private IContainer components;
        private PictureBox topRowShadow;
        private PictureBox toolsIcon;
        private LinkLabel staticHeaderText;
        private SCToolPanel logViewer;
        private SCToolPanel cookieManager;

        /// <summary>
        /// Disposes the components container only when called from Dispose, not from finalization,
        /// then lets the base class release the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The cookie row sits at y 90 and the log row at y 140, each 50 high under the header,
        /// with tab order following that vertical order.
        /// </summary>
        private void InitializeComponent()
        {
            this.staticHeaderText = new System.Windows.Forms.LinkLabel();
            this.logViewer = new SpyCatcher.SCToolPanel();
            this.cookieManager = new SpyCatcher.SCToolPanel();
            this.toolsIcon = new System.Windows.Forms.PictureBox();
            this.topRowShadow = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.toolsIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.topRowShadow)).BeginInit();
            this.SuspendLayout();
            // 
            // staticHeaderText
            // 
            this.staticHeaderText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.staticHeaderText.DisabledLinkColor = System.Drawing.Color.Black;
            this.staticHeaderText.ForeColor = System.Drawing.Color.Black;
            this.staticHeaderText.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.staticHeaderText.Location = new System.Drawing.Point(102, 17);
            this.staticHeaderText.Name = "staticHeaderText";
            this.staticHeaderText.Size = new System.Drawing.Size(333, 66);
            this.staticHeaderText.TabIndex = 0;
            this.staticHeaderText.Text = "You can use the tools on this page to manage your Tracking Cookies or view the log" +
                " of actions that SpyCatcher has taken.";
            this.staticHeaderText.VisitedLinkColor = System.Drawing.Color.Blue;
            // 
            // logViewer
            // 
            this.logViewer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.logViewer.Description = "You can view the logs of actions SpyCatcher has taken.";
            this.logViewer.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.logViewer.IconImg = global::SpyCatcher.Properties.Resources.tools_log;
            this.logViewer.LinkText = "Log Viewer";
            this.logViewer.Location = new System.Drawing.Point(0, 140);
            this.logViewer.Margin = new System.Windows.Forms.Padding(0);
            this.logViewer.Name = "logViewer";
            this.logViewer.Size = new System.Drawing.Size(438, 50);
            this.logViewer.TabIndex = 2;
            this.logViewer.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.logViewer_LinkClicked);
            // 
            // cookieManager
            // 
            this.cookieManager.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cookieManager.Description = "Use this tool to manage your cookies.";
            this.cookieManager.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cookieManager.IconImg = global::SpyCatcher.Properties.Resources.tools_cookie;
            this.cookieManager.LinkText = "Cookie Manager";
            this.cookieManager.Location = new System.Drawing.Point(0, 90);
            this.cookieManager.Margin = new System.Windows.Forms.Padding(0);
            this.cookieManager.Name = "cookieManager";
            this.cookieManager.Size = new System.Drawing.Size(438, 50);
            this.cookieManager.TabIndex = 1;
            this.cookieManager.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.cookieManager_LinkClicked);
            // 
            // toolsIcon
            // 
            this.toolsIcon.Image = ((System.Drawing.Image)(global::SpyCatcher.Properties.Resources.hdr_tools));
            this.toolsIcon.Location = new System.Drawing.Point(15, 17);
            this.toolsIcon.Name = "toolsIcon";
            this.toolsIcon.Size = new System.Drawing.Size(66, 66);
            this.toolsIcon.TabIndex = 7;
            this.toolsIcon.TabStop = false;
            // 
            // topRowShadow
            // 
            this.topRowShadow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.topRowShadow.BackgroundImage = global::SpyCatcher.Properties.Resources.panel_shadow;
            this.topRowShadow.Enabled = false;
            this.topRowShadow.Location = new System.Drawing.Point(0, 0);
            this.topRowShadow.Name = "topRowShadow";
            this.topRowShadow.Size = new System.Drawing.Size(438, 6);
            this.topRowShadow.TabIndex = 6;
            this.topRowShadow.TabStop = false;
            // 
            // Panel_Tools
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cookieManager);
            this.Controls.Add(this.logViewer);
            this.Controls.Add(this.staticHeaderText);
            this.Controls.Add(this.toolsIcon);
            this.Controls.Add(this.topRowShadow);
            this.Name = "Panel_Tools";
            ((System.ComponentModel.ISupportInitialize)(this.toolsIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.topRowShadow)).EndInit();
            this.ResumeLayout(false);

        }

        public Panel_Tools()
        {
            InitializeComponent();
        }

	    private void systemExplorer_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	    {
		    Program.MainForm.GotoPage_SystemExplorer();
	    }

	    private void hostsFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	    {
		    Program.MainForm.GotoPage_HostsFile();
	    }

	    private void logViewer_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	    {
		    Program.MainForm.GotoPage_LogViewer();
	    }

	    private void cookieManager_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	    {
		    Program.MainForm.GotoPage_CookieManager();
	    }
    }
}
