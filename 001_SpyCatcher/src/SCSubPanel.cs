/*
 * Base for sub-pages. It places a white header bar across the top and routes its link clicks to
 * HdrLinkClicked, which does nothing here, so each subclass decides where the link leads.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SpyCatcher
{
	public class SCSubPanel : SCPanel
	{
		private System.ComponentModel.IContainer components;
		protected SubPanelHdr subPanelHdr;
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

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SCSubPanel));
			this.subPanelHdr = new SubPanelHdr();
			this.SuspendLayout();
			// 
			// subPanelHdr
			// 
			
			this.subPanelHdr.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.subPanelHdr.BackColor = System.Drawing.Color.White;
			this.subPanelHdr.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("subPanelHdr.BackgroundImage")));
			this.subPanelHdr.Font = new System.Drawing.Font("Arial", 9.75F);
			this.subPanelHdr.Location = new System.Drawing.Point(0, 0);
			this.subPanelHdr.Margin = new System.Windows.Forms.Padding(0);
			this.subPanelHdr.Name = "subPanelHdr";
			this.subPanelHdr.Size = new System.Drawing.Size(432, 42);
			this.subPanelHdr.TabIndex = 0;
			// 
			// SCSubPanel
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.subPanelHdr);
			this.Name = "SCSubPanel";
			this.ResumeLayout(false);

		}

		public SCSubPanel() : base()
		{
			InitializeComponent();
			subPanelHdr.LinkClicked += new LinkLabelLinkClickedEventHandler(HdrLinkClicked);
		}

		virtual protected void HdrLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
		}
	}
}
