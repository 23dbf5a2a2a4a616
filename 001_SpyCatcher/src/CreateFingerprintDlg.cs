/*
 * Shows a dialog that records a file, and when not trusted by default a filtered set of its
 * related components, in the fingerprint database, either as a new application or under an
 * existing one. The caller passes the path, product code, related components and trust flag. On
 * Load the dialog opens the database, fills the category and known-application lists, and
 * pre-fills name and author from install, version and certificate data, possibly preselecting an
 * existing application with the same product code. The radio buttons swap paired editable and
 * read-only controls. OK validates, picks or creates the application id, adds components, and
 * leaves ResultingAppID and AppIDNewlyCreated for the caller.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Mideto.ProtectorSvc.Interop;


namespace SpyCatcher
{
	public class CreateFingerprintDlg : Form
	{
		/// <summary>
		/// Wraps a Component so a list control shows its name, since ToString returns comp.name.
		/// </summary>
		private class ComponentListItem 
		{
			public Mideto.ProtectorSvc.Interop.Component comp;

			public ComponentListItem(Mideto.ProtectorSvc.Interop.Component inComp)
			{
				comp = inComp;
			}

			public override string ToString()
			{
				return comp.name;
			}

			public string ComponentName
			{
				get { return comp.name; }
			}

		}
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.PictureBox fingerprintIcon;
		private System.Windows.Forms.Label staticHeaderText;

		private System.Windows.Forms.TextBox signatureNameField;
		private System.Windows.Forms.TextBox authorField;
		private System.Windows.Forms.ComboBox categoryComboBox;
		private System.Windows.Forms.Label programField;
		private System.Windows.Forms.RadioButton createNew_radioButton;
		private System.Windows.Forms.RadioButton addToExisting_radioButton;
		private System.Windows.Forms.ComboBox signatureNameComboBox;
		private System.Windows.Forms.TextBox authorDisplay;
		private System.Windows.Forms.TextBox categoryDisplay;
		private System.Windows.Forms.LinkLabel helpLink;
		private System.Windows.Forms.Label productName;
		private System.Windows.Forms.Button relatedTracesBtn;

		/// <summary>
		/// Set once by the public constructor and read by name pre-fill, certificate lookup,
		/// component filtering and the related-traces dialog.
		/// </summary>
		private string fullPath;
		/// <summary>
		/// When true, only the file itself is added, the category defaults to the "Trusted" item,
		/// and choosing an existing application asks before its policy becomes Allow rather than
		/// Block.
		/// </summary>
		private bool trustByDefault = false;
		/// <summary>
		/// Null or empty means no product code, which skips install lookups, product-code matching
		/// and the product-code update after adding components.
		/// </summary>
		private string productCode;

		/// <summary>
		/// Stays 0 until CreateFingerprint picks or creates an application; 0 also makes it skip
		/// adding components.
		/// </summary>
		private uint resultingAppId;
		private bool appIDNewlyCreated;

		private Mideto.ProtectorSvc.Interop.Component[] relatedComponents;
		/// <summary>
		/// Created in the Load handler, so every method that uses it needs the form to have loaded
		/// first.
		/// </summary>
		private Mideto.ProtectorSvc.Interop.FingerprintDatabase fDb;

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.Label nameLabel;
			System.Windows.Forms.Label authorLabel;
			System.Windows.Forms.Label categoryLabel;
			System.Windows.Forms.Label programLabel;
			this.programField = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.fingerprintIcon = new System.Windows.Forms.PictureBox();
			this.staticHeaderText = new System.Windows.Forms.Label();
			this.signatureNameField = new System.Windows.Forms.TextBox();
			this.authorField = new System.Windows.Forms.TextBox();
			this.categoryComboBox = new System.Windows.Forms.ComboBox();
			this.createNew_radioButton = new System.Windows.Forms.RadioButton();
			this.addToExisting_radioButton = new System.Windows.Forms.RadioButton();
			this.signatureNameComboBox = new System.Windows.Forms.ComboBox();
			this.authorDisplay = new System.Windows.Forms.TextBox();
			this.categoryDisplay = new System.Windows.Forms.TextBox();
			this.helpLink = new System.Windows.Forms.LinkLabel();
			this.productName = new System.Windows.Forms.Label();
			this.relatedTracesBtn = new System.Windows.Forms.Button();
			nameLabel = new System.Windows.Forms.Label();
			authorLabel = new System.Windows.Forms.Label();
			categoryLabel = new System.Windows.Forms.Label();
			programLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.fingerprintIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// nameLabel
			// 
			nameLabel.Location = new System.Drawing.Point(12, 155);
			nameLabel.Name = "nameLabel";
			nameLabel.Size = new System.Drawing.Size(112, 18);
			nameLabel.TabIndex = 7;
			nameLabel.Text = "Application Name:";
			nameLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// authorLabel
			// 
			authorLabel.Location = new System.Drawing.Point(12, 176);
			authorLabel.Name = "authorLabel";
			authorLabel.Size = new System.Drawing.Size(112, 18);
			authorLabel.TabIndex = 10;
			authorLabel.Text = "Author:";
			authorLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// categoryLabel
			// 
			categoryLabel.Location = new System.Drawing.Point(12, 197);
			categoryLabel.Name = "categoryLabel";
			categoryLabel.Size = new System.Drawing.Size(112, 18);
			categoryLabel.TabIndex = 13;
			categoryLabel.Text = "Category:";
			categoryLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// programLabel
			// 
			programLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			programLabel.Location = new System.Drawing.Point(9, 65);
			programLabel.Name = "programLabel";
			programLabel.Size = new System.Drawing.Size(32, 18);
			programLabel.TabIndex = 1;
			programLabel.Text = "File:";
			// 
			// label1
			// 
			System.Windows.Forms.Label label1;
			label1 = new System.Windows.Forms.Label();
			label1.Location = new System.Drawing.Point(9, 95);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(51, 18);
			label1.TabIndex = 3;
			label1.Text = "Product:";
			// 
			// programField
			// 
			this.programField.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.programField.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.programField.Location = new System.Drawing.Point(39, 65);
			this.programField.Name = "programField";
			this.programField.Size = new System.Drawing.Size(412, 30);
			this.programField.TabIndex = 2;
			// 
			// okButton
			// 
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.okButton.BackColor = System.Drawing.Color.LightGray;
			this.okButton.Location = new System.Drawing.Point(295, 231);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 19;
			this.okButton.Text = "&OK";
			this.okButton.UseVisualStyleBackColor = false;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.BackColor = System.Drawing.Color.LightGray;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(376, 231);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 20;
			this.cancelButton.Text = "&Cancel";
			this.cancelButton.UseVisualStyleBackColor = false;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// fingerprintIcon
			// 
			this.fingerprintIcon.Image = global::SpyCatcher.Properties.Resources.shield;
			this.fingerprintIcon.Location = new System.Drawing.Point(12, 12);
			this.fingerprintIcon.Name = "fingerprintIcon";
			this.fingerprintIcon.Size = new System.Drawing.Size(48, 48);
			this.fingerprintIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.fingerprintIcon.TabIndex = 2;
			this.fingerprintIcon.TabStop = false;
			// 
			// staticHeaderText
			// 
			this.staticHeaderText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.staticHeaderText.Location = new System.Drawing.Point(66, 13);
			this.staticHeaderText.Name = "staticHeaderText";
			this.staticHeaderText.Size = new System.Drawing.Size(392, 47);
			this.staticHeaderText.TabIndex = 0;
			this.staticHeaderText.Text = "Add a file and selected related components to SpyCatcher\'s database of known appl" +
				"ications.  This lets you set policy for it and control whether it is allowed to" +
				" run or not.";
			// 
			// signatureNameField
			// 
			this.signatureNameField.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.signatureNameField.Location = new System.Drawing.Point(130, 153);
			this.signatureNameField.Name = "signatureNameField";
			this.signatureNameField.Size = new System.Drawing.Size(321, 20);
			this.signatureNameField.TabIndex = 9;
			// 
			// authorField
			// 
			this.authorField.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.authorField.Location = new System.Drawing.Point(130, 173);
			this.authorField.Name = "authorField";
			this.authorField.Size = new System.Drawing.Size(321, 20);
			this.authorField.TabIndex = 11;
			// 
			// categoryComboBox
			// 
			this.categoryComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.categoryComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.categoryComboBox.FormattingEnabled = true;
			this.categoryComboBox.Location = new System.Drawing.Point(130, 194);
			this.categoryComboBox.Margin = new System.Windows.Forms.Padding(0);
			this.categoryComboBox.Name = "categoryComboBox";
			this.categoryComboBox.Size = new System.Drawing.Size(321, 21);
			this.categoryComboBox.TabIndex = 14;
			// 
			// createNew_radioButton
			// 
			this.createNew_radioButton.Checked = true;
			this.createNew_radioButton.Location = new System.Drawing.Point(69, 124);
			this.createNew_radioButton.Name = "createNew_radioButton";
			this.createNew_radioButton.Size = new System.Drawing.Size(151, 24);
			this.createNew_radioButton.TabIndex = 5;
			this.createNew_radioButton.TabStop = true;
			this.createNew_radioButton.Text = "Define a new application";
			this.createNew_radioButton.UseVisualStyleBackColor = true;
			this.createNew_radioButton.CheckedChanged += new System.EventHandler(this.newVsExisting_CheckedChanged);
			// 
			// addToExisting_radioButton
			// 
			this.addToExisting_radioButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.addToExisting_radioButton.Location = new System.Drawing.Point(227, 124);
			this.addToExisting_radioButton.Name = "addToExisting_radioButton";
			this.addToExisting_radioButton.Size = new System.Drawing.Size(224, 24);
			this.addToExisting_radioButton.TabIndex = 6;
			this.addToExisting_radioButton.TabStop = true;
			this.addToExisting_radioButton.Text = "Add to an existing application definition";
			this.addToExisting_radioButton.UseVisualStyleBackColor = true;
			this.addToExisting_radioButton.CheckedChanged += new System.EventHandler(this.newVsExisting_CheckedChanged);
			// 
			// signatureNameComboBox
			// 
			this.signatureNameComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.signatureNameComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.signatureNameComboBox.FormattingEnabled = true;
			this.signatureNameComboBox.Location = new System.Drawing.Point(130, 152);
			this.signatureNameComboBox.Name = "signatureNameComboBox";
			this.signatureNameComboBox.Size = new System.Drawing.Size(321, 21);
			this.signatureNameComboBox.TabIndex = 8;
			this.signatureNameComboBox.Visible = false;
			this.signatureNameComboBox.SelectedIndexChanged += new System.EventHandler(this.signatureNameComboBox_SelectedIndexChanged);
			// 
			// authorDisplay
			// 
			this.authorDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.authorDisplay.Location = new System.Drawing.Point(130, 173);
			this.authorDisplay.Name = "authorDisplay";
			this.authorDisplay.ReadOnly = true;
			this.authorDisplay.Size = new System.Drawing.Size(321, 20);
			this.authorDisplay.TabIndex = 12;
			// 
			// categoryDisplay
			// 
			this.categoryDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.categoryDisplay.Location = new System.Drawing.Point(130, 195);
			this.categoryDisplay.Name = "categoryDisplay";
			this.categoryDisplay.ReadOnly = true;
			this.categoryDisplay.Size = new System.Drawing.Size(321, 20);
			this.categoryDisplay.TabIndex = 15;
			// 
			// helpLink
			// 
			this.helpLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.helpLink.AutoSize = true;
			this.helpLink.Location = new System.Drawing.Point(12, 236);
			this.helpLink.Name = "helpLink";
			this.helpLink.Size = new System.Drawing.Size(29, 13);
			this.helpLink.TabIndex = 18;
			this.helpLink.TabStop = true;
			this.helpLink.Text = "Help";
			this.helpLink.VisitedLinkColor = System.Drawing.Color.Blue;
			this.helpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.helpLink_LinkClicked);
			// 
			// productName
			// 
			this.productName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.productName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.productName.Location = new System.Drawing.Point(53, 95);
			this.productName.Name = "productName";
			this.productName.Size = new System.Drawing.Size(398, 28);
			this.productName.TabIndex = 4;
			this.productName.Text = "(unknown)";
			// 
			// relatedTracesBtn
			// 
			this.relatedTracesBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.relatedTracesBtn.BackColor = System.Drawing.Color.LightGray;
			this.relatedTracesBtn.Location = new System.Drawing.Point(130, 231);
			this.relatedTracesBtn.Name = "relatedTracesBtn";
			this.relatedTracesBtn.Size = new System.Drawing.Size(131, 23);
			this.relatedTracesBtn.TabIndex = 21;
			this.relatedTracesBtn.Text = "Related Components...";
			this.relatedTracesBtn.UseVisualStyleBackColor = false;
			this.relatedTracesBtn.Click += new System.EventHandler(this.relatedTracesBtn_Click);
			// 
			// CreateFingerprintDlg
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(463, 260);
			this.Controls.Add(this.relatedTracesBtn);
			this.Controls.Add(this.productName);
			this.Controls.Add(label1);
			this.Controls.Add(this.helpLink);
			this.Controls.Add(this.fingerprintIcon);
			this.Controls.Add(this.staticHeaderText);
			this.Controls.Add(programLabel);
			this.Controls.Add(this.programField);
			this.Controls.Add(this.createNew_radioButton);
			this.Controls.Add(this.addToExisting_radioButton);
			this.Controls.Add(nameLabel);
			this.Controls.Add(this.signatureNameComboBox);
			this.Controls.Add(this.signatureNameField);
			this.Controls.Add(authorLabel);
			this.Controls.Add(this.authorField);
			this.Controls.Add(this.authorDisplay);
			this.Controls.Add(categoryLabel);
			this.Controls.Add(this.categoryComboBox);
			this.Controls.Add(this.categoryDisplay);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.MinimizeBox = false;
			this.Name = "CreateFingerprintDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "SpyCatcher: Add Application to Database";
			this.Load += new System.EventHandler(this.CreateFingerprintDlg_Load);
			((System.ComponentModel.ISupportInitialize)(this.fingerprintIcon)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Used only through the public constructor so that the designer controls exist before any
		/// fields are set.
		/// </summary>
		private CreateFingerprintDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Create the fingerprint creation dialog for a file and a list of other component names
		/// </summary>
		/// <param name="appPath"></param>
		/// <param name="product"></param>
		/// <param name="relatives"></param>
		/// <param name="trustedByDefault"></param>
		public CreateFingerprintDlg(string appPath, string product, Mideto.ProtectorSvc.Interop.Component[] relatives
			, bool trustedByDefault)
			: this() 
		{
			// Only stores the arguments; all database work waits for Load.
			fullPath = appPath;
			trustByDefault = trustedByDefault;

			productCode = product;

			relatedComponents = relatives;
			resultingAppId = 0;
			appIDNewlyCreated = false;
		}

		private void CreateFingerprintDlg_Load(object sender, EventArgs e)
		{
			// The database must exist before both Populate calls, and both lists must be filled
			// before FillInFingerprintFields selects entries in them.
			fDb = new Mideto.ProtectorSvc.Interop.FingerprintDatabaseClass();
			PopulateCategoryList();
			PopulateAppNameList();

			// With no known applications the add-to-existing choice is disabled and the
			// new-application path is forced.
			if (signatureNameComboBox.Items.Count < 1) {
				addToExisting_radioButton.Checked = false;
				addToExisting_radioButton.Enabled = false;

				createNew_radioButton.Checked = true;
			}

			FillInFingerprintFields();
			if ((productCode != null) && (productCode.Length > 0)) {
				Mideto.ProtectorSvc.Interop.ComponentStore cstore = new Mideto.ProtectorSvc.Interop.ComponentStoreClass();
				Mideto.ProtectorSvc.Interop.InstallInfo install;

				// Shows the product name with the publisher in parentheses when there is one, e.g.
				// "Foo (Bar)"; if there is no install info, the "(unknown)" text from the designer
				// stays.
				if (cstore.GetInstallInfo(productCode, out install) && install.productName.Length > 0) {
					if (install.publisher.Length > 0)
						productName.Text = install.productName + " (" + install.publisher + ")";
					else
						productName.Text = install.productName;
				}
			}
				// Runs last because FillInFingerprintFields may already have switched the radio
				// buttons to the existing-application path.
				EnableFieldsForNewOrExisting();
		}

		private void PopulateCategoryList()
		{
			// Sorted, so list order does not follow the id order that AppClassificationIDs
			// returns.
			categoryComboBox.Sorted = true;

			foreach (uint catId in fDb.AppClassificationIDs) {
				Mideto.ProtectorSvc.Interop.AppClass appClass = fDb.get_AppClassification(catId);
				AppClassListItem item = new AppClassListItem(catId, appClass.name);

				categoryComboBox.Items.Add(item);
			}
		}

		private void PopulateAppNameList()
		{
			Mideto.ProtectorSvc.Interop.KnownAppStore appStore = new Mideto.ProtectorSvc.Interop.KnownAppStoreClass();
			uint [] appIDs;
			appStore.GetApplicationIdentifiers(out appIDs);

			foreach (uint appId in appIDs) {

				try {
					// Applications whose first category id is 42 are left out of the list.
					if (GuiUtilities.GetFirstAppClassForAppId(appId) == 42) {
						continue;
					}

					Mideto.ProtectorSvc.Interop.AppInfo appInf = fDb.GetAppInfo(appId);

					KnownAppListItem item = new KnownAppListItem(appId, appInf);
					signatureNameComboBox.Items.Add(item);
				} catch (Exception) {
				}
			}
		}

		private void SetDefaultCategory()
		{
			try {
				AppClassListItem item;

				// Trusted components default to trusted category
				if (trustByDefault)
					item = new AppClassListItem(98, "Trusted");
				else
					item = new AppClassListItem(101, "Other");

				// If this assignment throws, the first list entry is selected instead.
				categoryComboBox.SelectedItem = item;
			} catch (Exception) {
				// If for some reason the item was not in the list, just grab the top one
				categoryComboBox.SelectedIndex = 0;
			}
		}

		private void FillInFingerprintFields()
		{
			Mideto.ProtectorSvc.Interop.ComponentStore cstore = new Mideto.ProtectorSvc.Interop.ComponentStoreClass();

			Mideto.ProtectorSvc.Interop.VersionInfo versionInfo;
			bool haveVI = cstore.GetVersionInfo(fullPath, out versionInfo);
			programField.Text = fullPath;

			Mideto.ProtectorSvc.Interop.InstallInfo installInfo;
			if ((productCode != null) && (productCode.Length > 0) && cstore.GetInstallInfo(productCode, out installInfo) 
					&& (installInfo.productName.Trim().Length > 0)) {
				signatureNameField.Text = installInfo.productName.Trim();
			}			
			// The name is taken from the first non-blank of: install product name, version product
			// name, file description, or file name without extension; e.g. "C:\tools\tool.exe"
			// with no other data gives "tool".
			if (signatureNameField.Text.Length == 0) {
				if (haveVI && (versionInfo.productName != null) && (versionInfo.productName.Trim().Length != 0))
					signatureNameField.Text = versionInfo.productName.Trim();
				else if (haveVI && (versionInfo.fileDescription != null) && (versionInfo.fileDescription.Trim().Length != 0))
					signatureNameField.Text = versionInfo.fileDescription.Trim();
				else
					signatureNameField.Text = Path.GetFileNameWithoutExtension(fullPath);
			}

			// Selects the known application whose product code matches and switches to the
			// existing-application path; with no match, index 0 is selected and the radio buttons
			// stay as they were.
			if (signatureNameComboBox.Items.Count >= 1)	{
				int tempInd = 0;
				if ((productCode != null) && productCode.Length > 0) {
					for (int i=0; i<signatureNameComboBox.Items.Count; i++) {
						KnownAppListItem item = signatureNameComboBox.Items[i] as KnownAppListItem;
						if (productCode == item.AppInfo.productCode) {
							tempInd = i;
							createNew_radioButton.Checked = false;
							addToExisting_radioButton.Checked = true;
							break;
						}
					}
				}

				signatureNameComboBox.SelectedIndex = tempInd;
			}

			bool tsValidated;
			Mideto.ProtectorSvc.Interop.CertificateInfo[] certs;
			cstore.GetCertificateInfo(fullPath, out certs, out tsValidated);
			// The first certificate's vendor wins over the image's company field; the author box
			// stays editable in every branch.
			if (certs.Length > 0) {
				authorField.Text = certs[0].vendorName;
				authorField.ReadOnly = false;
			} else if (haveVI && (versionInfo.company != null)) {
				// Could not get a certificate, take the company information from the image
				authorField.Text = versionInfo.company.Trim();
				authorField.ReadOnly = false;
			} else {
				// Could not find any information
				authorField.Text = "";
				authorField.ReadOnly = false;
			}

			KnownAppListItem itematxt = signatureNameComboBox.SelectedItem as KnownAppListItem;
			if (itematxt != null) {
				authorDisplay.Text = itematxt.AppInfo.author;
			} else {
				authorDisplay.Text = "(unknown)";
			}

			// Category defaults apply only to the new-application combo box; the read-only display
			// below shows the selected existing application's first category.
			SetDefaultCategory();

			if (itematxt != null) {
				uint catId = GuiUtilities.GetFirstAppClassForAppId(itematxt.AppId);
				Mideto.ProtectorSvc.Interop.AppClass ac = fDb.get_AppClassification(catId);
				categoryDisplay.Text = ac.name;
			} else {
				categoryDisplay.Text = "(unknown)";
			}
		}

		private void EnableFieldsForNewOrExisting() 
		{
			if (createNew_radioButton.Checked) {
				signatureNameField.Visible = true;
				signatureNameComboBox.Visible = false;
				authorField.Visible = true;
				authorDisplay.Visible = false;
				categoryComboBox.Visible = true;
				categoryDisplay.Visible = false;
			} else {
				signatureNameField.Visible = false;
				signatureNameComboBox.Visible = true;
				authorField.Visible = false;
				authorDisplay.Visible = true;
				categoryComboBox.Visible = false;
				categoryDisplay.Visible = true;
			}
		}

		/// <summary>
		/// Returns false when the user declines a policy change. It throws with a user-facing
		/// message when input is missing, and okButton_Click shows that message and keeps the
		/// dialog open.
		/// </summary>
		private bool CreateFingerprint()
		{
			if (createNew_radioButton.Checked) {
				if (signatureNameField.Text == String.Empty) {
					signatureNameField.Focus();
					throw new Exception("You must enter a name for the application.");
				}

				AppClassListItem applicationCategory = categoryComboBox.SelectedItem as AppClassListItem;
				if (applicationCategory == null) {
					throw new Exception("You must choose a category for the application.");
				}

				String newName = signatureNameField.Text;
				// The text is known to be non-empty here, so indexing is safe for this check;
				// "Foo" becomes "*Foo", while "*Foo" stays as it is.
				if (newName[0] != '*')
					newName = "*" + newName;

				if ((productCode != null) && (productCode.Length > 0))
					resultingAppId = fDb.AddApplication(newName, new uint [] {applicationCategory.Id}, productCode, authorField.Text);
				else
					resultingAppId = fDb.AddApplication(newName, new uint [] {applicationCategory.Id}, null, authorField.Text);
				appIDNewlyCreated = true;
			} else {
				KnownAppListItem item = (KnownAppListItem) signatureNameComboBox.SelectedItem;

				IKnownAppExecuteMgr mgr = new KnownAppExecuteMgrClass();
				// The application's own privilege is read first; Base means none is set, so the
				// privilege of its first listed category is used.
				PrivilegeType priv = (PrivilegeType) mgr.GetPrivilege(item.AppId);

				// No policy was set for the application, see if there is any policy based on category
				if (priv == PrivilegeType.Base) {
					string [] catStrings = item.AppInfo.appClassIDs.Split(new char[] {';'}, StringSplitOptions.RemoveEmptyEntries);
					AppClassExecuteMgr classMgr = new AppClassExecuteMgrClass();
					priv = (PrivilegeType) classMgr.GetPrivilege(UInt32.Parse(catStrings[0]));
				}

				// Both prompts default to No (Button2), so pressing Enter keeps the current policy
				// and returns false before anything is written.
				if (trustByDefault) {
					if (((priv == PrivilegeType.PermissiveAsk) || 
							(priv == PrivilegeType.Deny)  ||
							(priv == PrivilegeType.Deny)) &&
						MessageBox.Show(this, "As a result of this operation, the policy of " +
						item.AppInfo.name + " will be changed to Allow. Do you wish to continue?", "SpyCatcher", MessageBoxButtons.YesNo,
						MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No) 
					{
						return false;
					}
				} else {
					if (((priv == PrivilegeType.Allow) || 
						(priv == PrivilegeType.AllowAndLog)) &&
						MessageBox.Show(this, "As a result of this operation, the policy of " +
						item.AppInfo.name + " will be changed to Block. Do you wish to continue?", "SpyCatcher", MessageBoxButtons.YesNo,
						MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No) 
					{
						return false;
					}
				}

				resultingAppId = item.AppId;
			}

			// Components are added for both new and existing applications.
			if (resultingAppId != 0) {
				AddComponentsToFingerprint(resultingAppId);

				// For unknown applications without a stored product code, record the product code
				if ((resultingAppId >= 0xff000000) && !createNew_radioButton.Checked && 
						((productCode != null) && (productCode.Length > 0))) {
					Mideto.ProtectorSvc.Interop.AppInfo curAppInfo = fDb.GetAppInfo(resultingAppId);
					if (curAppInfo.productCode.Length == 0) {
						// Categories are stored as a semicolon-separated string, e.g. "3;;7;"
						// gives {3, 7}, and are passed back unchanged so only the product code
						// changes.
						string [] catStrings = curAppInfo.appClassIDs.Split(new char[] {';'}, StringSplitOptions.RemoveEmptyEntries);
						uint [] catIDs = new uint[catStrings.Length];
						for (int i=0; i<catStrings.Length; i++) {
							catIDs[i] = UInt32.Parse(catStrings[i]);
						}

						fDb.EditApplication(resultingAppId, curAppInfo.name, catIDs, productCode, curAppInfo.author,
							curAppInfo.distributionMethod, curAppInfo.natureOfAdvertising, curAppInfo.securityIssues,
							curAppInfo.stabilityIssues, curAppInfo.performanceIssues, curAppInfo.privacyIssues,
							curAppInfo.privacyPolicyURL);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Builds the list of components to add, then adds each one under appId, showing a wait
		/// cursor that the finally block restores even if building the list throws.
		/// </summary>
		private void AddComponentsToFingerprint(uint appId)
		{
			Mideto.ProtectorSvc.Interop.ComponentStore compStore = new Mideto.ProtectorSvc.Interop.ComponentStoreClass();
			Cursor saveCursor = Cursor.Current;
			try {
				Cursor.Current = Cursors.WaitCursor;
				ArrayList addComponents = new ArrayList();

				// A trusted file is added alone, as a file component named by its full path, and
				// the related components are ignored.
				if (trustByDefault) {
					Mideto.ProtectorSvc.Interop.Component comp = new Mideto.ProtectorSvc.Interop.Component();
					comp.type = Mideto.ProtectorSvc.Interop.ComponentType.FileComponent;
					comp.name = fullPath;
					addComponents.Add(comp);
				} else {
					foreach (Mideto.ProtectorSvc.Interop.Component comp in relatedComponents) {
						// Components are passed by ref, and a foreach variable cannot be, so each
						// one is copied into temp first.
						Mideto.ProtectorSvc.Interop.Component temp = comp;
						if (GuiUtilities.ShouldAddComponent(comp) && compStore.ComponentExists(ref temp)) {
							// If the component is a shared file
							// THEN the component is valid only if it equals the file we are trusting
							if (comp.type == Mideto.ProtectorSvc.Interop.ComponentType.FileComponent
									&& compStore.IsFileShared(comp.name)) {
								// A shared file is kept only when it is the dialog's own file,
								// compared case-insensitively; a non-shared component is kept
								// unless it is a service or a driver.
								if (comp.type == Mideto.ProtectorSvc.Interop.ComponentType.FileComponent
										&& comp.name.Equals(fullPath, StringComparison.OrdinalIgnoreCase)) {
									addComponents.Add(comp);
								}
							} else if (comp.type != Mideto.ProtectorSvc.Interop.ComponentType.ServiceComponent
									&& comp.type != Mideto.ProtectorSvc.Interop.ComponentType.DriverComponent) {
								addComponents.Add(comp);
							}
						}
					}
				}

				foreach (Mideto.ProtectorSvc.Interop.Component comp in addComponents) {
					// Each addition is tried on its own, so a failure skips only that component.
					try {
						Mideto.ProtectorSvc.Interop.Component temp = comp;
						fDb.AddComponentFingerprint(appId, ref temp, true);	
						compStore.GetAppIDs(ref temp);
					} catch (Exception) {
					}
				}
			} finally {
				Cursor.Current = saveCursor;
			}
		}

		/// <summary>
		/// Closes with OK only when CreateFingerprint succeeds; a declined prompt leaves the dialog
		/// open and unchanged.
		/// </summary>
		private void okButton_Click(object sender, EventArgs e)
		{
			try {
				if (CreateFingerprint())
				{
					DialogResult = DialogResult.OK; 
					Close();
				}
			} catch (Exception exc) {
				MessageBox.Show(this, exc.Message, "SpyCatcher");
			}
		}

		/// <summary>
		/// The designer also gives this button DialogResult Cancel, so the dialog returns Cancel.
		/// </summary>
		private void cancelButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Read by the caller after the dialog closes; it is 0 unless OK succeeded.
		/// </summary>
		public uint ResultingAppID 
		{
			get { return resultingAppId; }
		}

		/// <summary>
		/// True only when OK created a new application, false when the file was added to an
		/// existing one.
		/// </summary>
		public bool AppIDNewlyCreated
		{
			get { return appIDNewlyCreated; }
		}

		private void newVsExisting_CheckedChanged(object sender, System.EventArgs e)
		{
			RadioButton rb = sender as RadioButton;
			if (rb == null)
				return;

			// Both radio buttons raise CheckedChanged on each switch; acting only for the newly
			// checked one updates the controls once.
			if (rb.Checked) {
				EnableFieldsForNewOrExisting();
			}
		}

		private void helpLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Program.ShowHelp(HelpContextID.CreateSignatureDialog);
		}

		private void relatedTracesBtn_Click(object sender, System.EventArgs e)
		{
			using RelatedTracesDlg dlg = new RelatedTracesDlg(Path.GetFileNameWithoutExtension(fullPath), relatedComponents);
			dlg.ShowDialog(this);
		}

		private void signatureNameComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try {
				// Keeps the read-only author and category boxes in step with the selected existing
				// application; any lookup error is shown in a message box instead of being thrown
				// from the event.
				KnownAppListItem item = signatureNameComboBox.SelectedItem as KnownAppListItem;
				if (item != null) {
					authorDisplay.Text = item.AppInfo.author;

					uint catId = GuiUtilities.GetFirstAppClassForAppId(item.AppId);
					Mideto.ProtectorSvc.Interop.AppClass ac = fDb.get_AppClassification(catId);
					categoryDisplay.Text = ac.name;
				} else {
					authorDisplay.Text = "(unknown)";
					categoryDisplay.Text = "(unknown)";
				}
			} catch (Exception exc) {
				MessageBox.Show(this, exc.Message);
			}
		}
	}
}
