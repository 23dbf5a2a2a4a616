/*
 * Builds the Advanced page: a header icon and text above two tool rows, System Explorer and Hosts
 * File Analyzer, whose link clicks ask the main form to switch to the matching page.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SpyCatcher
{
	public class Panel_Advanced :  SCPanel
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.PictureBox topRowShadow;
		private System.Windows.Forms.PictureBox advancedIcon;
		private System.Windows.Forms.LinkLabel staticHeaderText;
		private SCToolPanel systemExplorer;
		private SCToolPanel hostsFile;
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The two 50-pixel tool rows sit at y=90 and y=140, directly below the 66-pixel header.
		/// Their left-top-right anchors stretch them as the panel widens.
		/// </summary>
		private void InitializeComponent()
		{
			this.staticHeaderText = new System.Windows.Forms.LinkLabel();
			this.hostsFile = new SCToolPanel();
			this.systemExplorer = new SCToolPanel();
			this.advancedIcon = new System.Windows.Forms.PictureBox();
			this.topRowShadow = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.advancedIcon)).BeginInit();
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
			this.staticHeaderText.Text = "The tools on this page provide detailed technical information and advanced config" +
				"uration options.";
			this.staticHeaderText.VisitedLinkColor = System.Drawing.Color.Blue;
			// 
			// hostsFile
			// 
			this.hostsFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.hostsFile.Description = "View and modify your Hosts file.";
			this.hostsFile.Font = new System.Drawing.Font("Arial", 9.75F);
			this.hostsFile.IconImg = ((System.Drawing.Image)(SpyCatcher.Properties.Resources.tools_hosts));
			this.hostsFile.LinkText = "Hosts File Analyzer";
			this.hostsFile.Location = new System.Drawing.Point(0, 140);
			this.hostsFile.Margin = new System.Windows.Forms.Padding(0);
			this.hostsFile.Name = "hostsFile";
			this.hostsFile.Size = new System.Drawing.Size(438, 50);
			this.hostsFile.TabIndex = 2;
			this.hostsFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.hostsFile_LinkClicked);
			// 
			// systemExplorer
			// 
			this.systemExplorer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.systemExplorer.Description = "See everything that runs on your computer.";
			this.systemExplorer.Font = new System.Drawing.Font("Arial", 9.75F);
			this.systemExplorer.IconImg = ((System.Drawing.Image)(SpyCatcher.Properties.Resources.tools_systemexplorer));
			this.systemExplorer.LinkText = "System Explorer";
			this.systemExplorer.Location = new System.Drawing.Point(0, 90);
			this.systemExplorer.Margin = new System.Windows.Forms.Padding(0);
			this.systemExplorer.Name = "systemExplorer";
			this.systemExplorer.Size = new System.Drawing.Size(438, 50);
			this.systemExplorer.TabIndex = 1;
			this.systemExplorer.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.systemExplorer_LinkClicked);
			// 
			// advancedIcon
			// 
			this.advancedIcon.Image = ((System.Drawing.Image)(SpyCatcher.Properties.Resources.hdr_advanced));
			this.advancedIcon.Location = new System.Drawing.Point(15, 17);
			this.advancedIcon.Name = "advancedIcon";
			this.advancedIcon.Size = new System.Drawing.Size(66, 66);
			this.advancedIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.advancedIcon.TabIndex = 7;
			this.advancedIcon.TabStop = false;
			// 
			// topRowShadow
			// 
			this.topRowShadow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.topRowShadow.BackgroundImage = ((System.Drawing.Image)(SpyCatcher.Properties.Resources.panel_shadow));
			this.topRowShadow.Enabled = false;
			this.topRowShadow.Location = new System.Drawing.Point(0, 0);
			this.topRowShadow.Name = "topRowShadow";
			this.topRowShadow.Size = new System.Drawing.Size(438, 6);
			this.topRowShadow.TabIndex = 6;
			this.topRowShadow.TabStop = false;
			// 
			// Panel_Advanced
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.topRowShadow);
			this.Controls.Add(this.advancedIcon);
			this.Controls.Add(this.staticHeaderText);
			this.Controls.Add(this.systemExplorer);
			this.Controls.Add(this.hostsFile);
			this.Name = "Panel_Advanced";
			((System.ComponentModel.ISupportInitialize)(this.advancedIcon)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.topRowShadow)).EndInit();
			this.ResumeLayout(false);

		}

		public Panel_Advanced() : base()
		{
			InitializeComponent();
		}

		private void systemExplorer_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Program.MainForm.GotoPage_SystemExplorer();
		}

		private void hostsFile_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Program.MainForm.GotoPage_HostsFile();
		}

		private void logViewer_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Program.MainForm.GotoPage_LogViewer();
		}

		private void cookieManager_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Program.MainForm.GotoPage_CookieManager();
		}
	}
}
