/*
 * A summary page with three policy groups (application, vendor and behavior), each with a
 * description, a summary label and a link that asks the main form to switch to that policy page.
 * The constructor builds the controls and then creates three service objects, logging any failure.
 * Each time the panel becomes visible, RefreshPanel fills the summaries with current counts. Any
 * exception while refreshing is logged rather than thrown.
 */
using System;
using System.Windows.Forms;
using Mideto.ProtectorSvc.Interop;

namespace SpyCatcher
{
	public class Panel_Protection : SCPanel
	{
		#region Windows Form Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.PictureBox protectIcon;
		private System.Windows.Forms.Label staticHeaderText;
		private System.Windows.Forms.PictureBox topRowShadow;
		private System.Windows.Forms.LinkLabel applicationPolicyText;
		private System.Windows.Forms.GroupBox applicationPolicyGroup;
		private System.Windows.Forms.LinkLabel behaviorPolicyText;
		private System.Windows.Forms.GroupBox behaviorPolicyGroup;
		private System.Windows.Forms.LinkLabel applicationPolicyLink;
		private System.Windows.Forms.LinkLabel behaviorPolicyLink;
		private System.Windows.Forms.GroupBox vendorPolicyGroup;
		private System.Windows.Forms.LinkLabel vendorPolicyLink;
		private System.Windows.Forms.LinkLabel vendorPolicyText;
		private System.Windows.Forms.Label appPolicySummary;
		private System.Windows.Forms.Label behaviorPolicySummary;
		private System.Windows.Forms.Label vendorPolicySummary;

		//Interface to services
		KnownAppStore knownAppStore = null;
		VendorStore vendorStore = null;
		TypeDescriptor typeDescriptor = null;
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Panel_Protection));
			this.staticHeaderText = new System.Windows.Forms.Label();
			this.protectIcon = new System.Windows.Forms.PictureBox();
			this.topRowShadow = new System.Windows.Forms.PictureBox();
			this.applicationPolicyText = new System.Windows.Forms.LinkLabel();
			this.applicationPolicyGroup = new System.Windows.Forms.GroupBox();
			this.appPolicySummary = new System.Windows.Forms.Label();
			this.applicationPolicyLink = new System.Windows.Forms.LinkLabel();
			this.behaviorPolicyText = new System.Windows.Forms.LinkLabel();
			this.behaviorPolicyGroup = new System.Windows.Forms.GroupBox();
			this.behaviorPolicySummary = new System.Windows.Forms.Label();
			this.behaviorPolicyLink = new System.Windows.Forms.LinkLabel();
			this.vendorPolicyGroup = new System.Windows.Forms.GroupBox();
			this.vendorPolicySummary = new System.Windows.Forms.Label();
			this.vendorPolicyLink = new System.Windows.Forms.LinkLabel();
			this.vendorPolicyText = new System.Windows.Forms.LinkLabel();
			((System.ComponentModel.ISupportInitialize)(this.protectIcon)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.topRowShadow)).BeginInit();
			this.applicationPolicyGroup.SuspendLayout();
			this.behaviorPolicyGroup.SuspendLayout();
			this.vendorPolicyGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// staticHeaderText
			// 
			this.staticHeaderText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.staticHeaderText.Location = new System.Drawing.Point(108, 14);
			this.staticHeaderText.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.staticHeaderText.Name = "staticHeaderText";
			this.staticHeaderText.Size = new System.Drawing.Size(326, 74);
			this.staticHeaderText.TabIndex = 1;
			this.staticHeaderText.Text = "This page is a summary of how SpyCatcher is protecting your system against spyware threats.  To examine your settings in detail, click one of the links below.";
			this.staticHeaderText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.staticHeaderText.UseMnemonic = false;
			// 
			// protectIcon
			// 
			this.protectIcon.Enabled = false;
			this.protectIcon.Image = ((System.Drawing.Image)(resources.GetObject("protectIcon.Image")));
			this.protectIcon.Location = new System.Drawing.Point(19, 14);
			this.protectIcon.Margin = new System.Windows.Forms.Padding(0);
			this.protectIcon.Name = "protectIcon";
			this.protectIcon.Size = new System.Drawing.Size(49, 66);
			this.protectIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.protectIcon.TabIndex = 4;
			this.protectIcon.TabStop = false;
			// 
			// topRowShadow
			// 
			this.topRowShadow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.topRowShadow.BackgroundImage = global::SpyCatcher.Properties.Resources.panel_shadow;
			this.topRowShadow.Enabled = false;
			this.topRowShadow.Location = new System.Drawing.Point(0, 0);
			this.topRowShadow.Margin = new System.Windows.Forms.Padding(0);
			this.topRowShadow.Name = "topRowShadow";
			this.topRowShadow.Size = new System.Drawing.Size(438, 6);
			this.topRowShadow.TabIndex = 6;
			this.topRowShadow.TabStop = false;
			// 
			// applicationPolicyText
			// 
			this.applicationPolicyText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.applicationPolicyText.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.applicationPolicyText.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
			this.applicationPolicyText.Location = new System.Drawing.Point(19, 20);
			this.applicationPolicyText.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.applicationPolicyText.Name = "applicationPolicyText";
			this.applicationPolicyText.Size = new System.Drawing.Size(384, 52);
			this.applicationPolicyText.TabIndex = 3;
			this.applicationPolicyText.Text = "Application Policy lets you decide whether or not to allow certain applications to run.  It can be used to prevent malware from running, as well as allow trusted programs to function fully.";
			this.applicationPolicyText.VisitedLinkColor = System.Drawing.Color.Blue;
			// 
			// applicationPolicyGroup
			// 
			this.applicationPolicyGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.applicationPolicyGroup.Controls.Add(this.appPolicySummary);
			this.applicationPolicyGroup.Controls.Add(this.applicationPolicyLink);
			this.applicationPolicyGroup.Controls.Add(this.applicationPolicyText);
			this.applicationPolicyGroup.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.applicationPolicyGroup.Location = new System.Drawing.Point(19, 93);
			this.applicationPolicyGroup.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
			this.applicationPolicyGroup.Name = "applicationPolicyGroup";
			this.applicationPolicyGroup.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
			this.applicationPolicyGroup.Size = new System.Drawing.Size(415, 116);
			this.applicationPolicyGroup.TabIndex = 2;
			this.applicationPolicyGroup.TabStop = false;
			this.applicationPolicyGroup.Text = "Application Policy";
			// 
			// appPolicySummary
			// 
			this.appPolicySummary.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.appPolicySummary.Location = new System.Drawing.Point(8, 70);
			this.appPolicySummary.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.appPolicySummary.Name = "appPolicySummary";
			this.appPolicySummary.Size = new System.Drawing.Size(395, 20);
			this.appPolicySummary.TabIndex = 4;
			this.appPolicySummary.Text = "Click below to view the policy page";
			this.appPolicySummary.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// applicationPolicyLink
			// 
			this.applicationPolicyLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.applicationPolicyLink.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.applicationPolicyLink.LinkArea = new System.Windows.Forms.LinkArea(0, 26);
			this.applicationPolicyLink.Location = new System.Drawing.Point(125, 90);
			this.applicationPolicyLink.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.applicationPolicyLink.Name = "applicationPolicyLink";
			this.applicationPolicyLink.Size = new System.Drawing.Size(278, 22);
			this.applicationPolicyLink.TabIndex = 5;
			this.applicationPolicyLink.TabStop = true;
			this.applicationPolicyLink.Text = "Show Application Policy >>";
			this.applicationPolicyLink.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.applicationPolicyLink.VisitedLinkColor = System.Drawing.Color.Blue;
			this.applicationPolicyLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.applicationPolicyLink_LinkClicked);
			// 
			// behaviorPolicyText
			// 
			this.behaviorPolicyText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.behaviorPolicyText.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.behaviorPolicyText.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
			this.behaviorPolicyText.Location = new System.Drawing.Point(23, 20);
			this.behaviorPolicyText.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.behaviorPolicyText.Name = "behaviorPolicyText";
			this.behaviorPolicyText.Size = new System.Drawing.Size(378, 62);
			this.behaviorPolicyText.TabIndex = 11;
			this.behaviorPolicyText.Text = "SpyCatcher watches constantly for certain actions that are commonly performed by malware.  Behavior Policy lets you set which of these actions you want to be notified about.";
			this.behaviorPolicyText.VisitedLinkColor = System.Drawing.Color.Blue;
			// 
			// behaviorPolicyGroup
			// 
			this.behaviorPolicyGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.behaviorPolicyGroup.Controls.Add(this.behaviorPolicySummary);
			this.behaviorPolicyGroup.Controls.Add(this.behaviorPolicyLink);
			this.behaviorPolicyGroup.Controls.Add(this.behaviorPolicyText);
			this.behaviorPolicyGroup.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.behaviorPolicyGroup.Location = new System.Drawing.Point(19, 335);
			this.behaviorPolicyGroup.Margin = new System.Windows.Forms.Padding(6);
			this.behaviorPolicyGroup.Name = "behaviorPolicyGroup";
			this.behaviorPolicyGroup.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
			this.behaviorPolicyGroup.Size = new System.Drawing.Size(413, 117);
			this.behaviorPolicyGroup.TabIndex = 10;
			this.behaviorPolicyGroup.TabStop = false;
			this.behaviorPolicyGroup.Text = "Behavior Policy";
			// 
			// behaviorPolicySummary
			// 
			this.behaviorPolicySummary.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.behaviorPolicySummary.Location = new System.Drawing.Point(8, 70);
			this.behaviorPolicySummary.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.behaviorPolicySummary.Name = "behaviorPolicySummary";
			this.behaviorPolicySummary.Size = new System.Drawing.Size(395, 20);
			this.behaviorPolicySummary.TabIndex = 12;
			this.behaviorPolicySummary.Text = "Click below to view the policy page";
			this.behaviorPolicySummary.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// behaviorPolicyLink
			// 
			this.behaviorPolicyLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.behaviorPolicyLink.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.behaviorPolicyLink.LinkArea = new System.Windows.Forms.LinkArea(0, 23);
			this.behaviorPolicyLink.Location = new System.Drawing.Point(8, 91);
			this.behaviorPolicyLink.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.behaviorPolicyLink.Name = "behaviorPolicyLink";
			this.behaviorPolicyLink.Size = new System.Drawing.Size(393, 22);
			this.behaviorPolicyLink.TabIndex = 13;
			this.behaviorPolicyLink.TabStop = true;
			this.behaviorPolicyLink.Text = "Show Behavior Policy >>";
			this.behaviorPolicyLink.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.behaviorPolicyLink.VisitedLinkColor = System.Drawing.Color.Blue;
			this.behaviorPolicyLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.behavioralPolicyLink_LinkClicked);
			// 
			// vendorPolicyGroup
			// 
			this.vendorPolicyGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.vendorPolicyGroup.Controls.Add(this.vendorPolicySummary);
			this.vendorPolicyGroup.Controls.Add(this.vendorPolicyLink);
			this.vendorPolicyGroup.Controls.Add(this.vendorPolicyText);
			this.vendorPolicyGroup.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.vendorPolicyGroup.Location = new System.Drawing.Point(19, 213);
			this.vendorPolicyGroup.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
			this.vendorPolicyGroup.Name = "vendorPolicyGroup";
			this.vendorPolicyGroup.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
			this.vendorPolicyGroup.Size = new System.Drawing.Size(415, 120);
			this.vendorPolicyGroup.TabIndex = 6;
			this.vendorPolicyGroup.TabStop = false;
			this.vendorPolicyGroup.Text = "Vendor Policy";
			// 
			// vendorPolicySummary
			// 
			this.vendorPolicySummary.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vendorPolicySummary.Location = new System.Drawing.Point(8, 74);
			this.vendorPolicySummary.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.vendorPolicySummary.Name = "vendorPolicySummary";
			this.vendorPolicySummary.Size = new System.Drawing.Size(399, 20);
			this.vendorPolicySummary.TabIndex = 8;
			this.vendorPolicySummary.Text = "Click below to view the policy page";
			this.vendorPolicySummary.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// vendorPolicyLink
			// 
			this.vendorPolicyLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vendorPolicyLink.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.vendorPolicyLink.LinkArea = new System.Windows.Forms.LinkArea(0, 21);
			this.vendorPolicyLink.Location = new System.Drawing.Point(121, 94);
			this.vendorPolicyLink.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.vendorPolicyLink.Name = "vendorPolicyLink";
			this.vendorPolicyLink.Size = new System.Drawing.Size(282, 22);
			this.vendorPolicyLink.TabIndex = 9;
			this.vendorPolicyLink.TabStop = true;
			this.vendorPolicyLink.Text = "Show Vendor Policy >>";
			this.vendorPolicyLink.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.vendorPolicyLink.VisitedLinkColor = System.Drawing.Color.Blue;
			this.vendorPolicyLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.vendorPolicyLink_LinkClicked);
			// 
			// vendorPolicyText
			// 
			this.vendorPolicyText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.vendorPolicyText.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.vendorPolicyText.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
			this.vendorPolicyText.Location = new System.Drawing.Point(23, 20);
			this.vendorPolicyText.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.vendorPolicyText.Name = "vendorPolicyText";
			this.vendorPolicyText.Size = new System.Drawing.Size(380, 54);
			this.vendorPolicyText.TabIndex = 7;
			this.vendorPolicyText.Text = "Lets you block software or allow it to run based on who published it.  Recognized spyware vendors are automatically blocked by default.";
			this.vendorPolicyText.VisitedLinkColor = System.Drawing.Color.Blue;
			// 
			// Panel_Protection
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.topRowShadow);
			this.Controls.Add(this.protectIcon);
			this.Controls.Add(this.staticHeaderText);
			this.Controls.Add(this.applicationPolicyGroup);
			this.Controls.Add(this.vendorPolicyGroup);
			this.Controls.Add(this.behaviorPolicyGroup);
			this.Name = "Panel_Protection";
			((System.ComponentModel.ISupportInitialize)(this.protectIcon)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.topRowShadow)).EndInit();
			this.applicationPolicyGroup.ResumeLayout(false);
			this.behaviorPolicyGroup.ResumeLayout(false);
			this.vendorPolicyGroup.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		public override void UnSetupPanel()
		{
			base.UnSetupPanel();
		}

		/// <summary>
		/// The counts are refreshed every time the panel is shown, so they match current state;
		/// hiding the panel does no work.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			if (Visible)
			{
				RefreshPanel();
			}
			base.OnVisibleChanged(e);
		}

		protected void RefreshPanel()
		{
			// If any service failed to be created in the constructor, the panel keeps the designer
			// text "Click below to view the policy page".
			if (knownAppStore == null || vendorStore == null || typeDescriptor == null)
			{
				return;
			}

			try
			{
				//Populate recognized application area
				int numapps = Program.MainForm.NumRecognizedAppsFound;
				// With 1 app this reads "1 recognized application."; with 3 it reads "3 recognized
				// applications.".
				appPolicySummary.Text = String.Format("SpyCatcher has found {0} recognized application{1}",
					numapps, numapps == 1 ? "." : "s.");

				//Populate vendor area
				string[] vendnames = vendorStore.GetVendorNames();
				// When no vendor list comes back, the vendor summary keeps whatever text it had
				// before.
				if(vendnames != null)
				{
					int count = vendorStore.GetVendorNames().Length;
					// With a count of 1 this reads "There is 1 Certified Vendor found."; with 0 it
					// reads "There are 0 Certified Vendors found.".
					vendorPolicySummary.Text = String.Format("There {0} {1} Certified Vendor{2} found.", count == 1 ? "is" : "are", count, count == 1 ? "" : "s");
				}

				//Populate Behavior area
				int countact = typeDescriptor.GetActionTypes(true).Length;
				behaviorPolicySummary.Text = String.Format("Currently, {0} Behaviors are being monitored.", countact);
			}
			catch (Exception ex)
			{
				// Summaries set before the failing call keep their new text; later ones keep their
				// old text.
				LogEntry entry = new LogEntry(LogEntry.EntryType.Error, "Error refreshing protection panel: " + ex.Message);
				Program.LogFile.Write(entry);
			}
		}

		public Panel_Protection()
		{
			//Required for Designer support
			InitializeComponent();
			// The services are created in order, so if one throws, it and any after it stay null,
			// and RefreshPanel then returns early.
			try
			{
				knownAppStore = new KnownAppStoreClass();
				vendorStore = new VendorStoreClass();
				typeDescriptor = new TypeDescriptorClass();
			}
			catch(Exception ex)
			{
				LogEntry entry = new LogEntry(LogEntry.EntryType.Error, "Protection Panel failure: " + ex.Message);
				Program.LogFile.Write(entry);
			}
		}

		#region Button Events
		/// <summary>
		/// These handlers are attached in InitializeComponent.
		/// </summary>
		private void applicationPolicyLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Program.MainForm.GotoPage_ApplicationPolicy();
		}

		private void vendorPolicyLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Program.MainForm.GotoPage_VendorPolicy();
		}

		private void behavioralPolicyLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Program.MainForm.GotoPage_BehaviorPolicy();
		}
		#endregion
	}
}
