/*
 * Builds the About page's controls in code, then fills them from Program's licence data and update
 * settings whenever the page becomes visible and again after each unlock attempt. The two check
 * boxes write straight back to Program's static AutoUpdateApp and AutoUpdateDb. The purchase,
 * about and support links open URLs from the application settings through
 * AssocQuery.LaunchBrowser. A failure to open one is reported in a message box and goes no
 * further.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SpyCatcher
{
    /// <summary>
    /// The About page: product and version, the licence Program holds (with a link to purchase a
    /// licence or an extension, and a field to unlock with a new order number), the automatic
    /// update switches with a manual upgrade check, and links to Mideto's web site and support.
    /// The licence display is read again each time the page is shown.
    /// </summary>
    public class Panel_About : SCPanel
    {
        /// <summary>
        /// The InitializeComponent shown here never assigns this container, so it stays null and
        /// Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private PictureBox topRowShadow;
        private PictureBox aboutIcon;
        private Label productNameLabel;
        private Label versionLabel;
        private GroupBox licenseGroup;
        private Label licenseStatus;
        private Label orderNumberLabel;
        private Label emailLabel;
        private LinkLabel purchaseLink;
        private Label newOrderNumberLabel;
        private TextBox newOrderNumberField;
        private Button unlockButton;
        private GroupBox updatesGroup;
        private CheckBox autoUpdateAppCheck;
        private CheckBox autoUpdateDbCheck;
        private Button checkForUpdatesButton;
        private LinkLabel aboutMidetoLink;
        private LinkLabel supportLink;
        private LinkLabel helpLink;

        public Panel_About()
        {
            InitializeComponent();

            // This runs after InitializeComponent, because versionLabel does not exist before that
            // call; Application.ProductVersion comes from the assembly's version attributes.
            versionLabel.Text = "Version " + Application.ProductVersion;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Every control is placed at fixed pixel positions and AutoScaleMode is None, so nothing
        /// scales with the display. The licence group ends at y=252 (86+166) and the updates group
        /// starts at 258; resizing one group means moving those below it. The unlock button starts
        /// disabled until text is typed.
        /// </summary>
        private void InitializeComponent()
        {
            this.topRowShadow = new System.Windows.Forms.PictureBox();
            this.aboutIcon = new System.Windows.Forms.PictureBox();
            this.productNameLabel = new System.Windows.Forms.Label();
            this.versionLabel = new System.Windows.Forms.Label();
            this.licenseGroup = new System.Windows.Forms.GroupBox();
            this.licenseStatus = new System.Windows.Forms.Label();
            this.orderNumberLabel = new System.Windows.Forms.Label();
            this.emailLabel = new System.Windows.Forms.Label();
            this.purchaseLink = new System.Windows.Forms.LinkLabel();
            this.newOrderNumberLabel = new System.Windows.Forms.Label();
            this.newOrderNumberField = new System.Windows.Forms.TextBox();
            this.unlockButton = new System.Windows.Forms.Button();
            this.updatesGroup = new System.Windows.Forms.GroupBox();
            this.autoUpdateAppCheck = new System.Windows.Forms.CheckBox();
            this.autoUpdateDbCheck = new System.Windows.Forms.CheckBox();
            this.checkForUpdatesButton = new System.Windows.Forms.Button();
            this.aboutMidetoLink = new System.Windows.Forms.LinkLabel();
            this.supportLink = new System.Windows.Forms.LinkLabel();
            this.helpLink = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.topRowShadow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.aboutIcon)).BeginInit();
            this.licenseGroup.SuspendLayout();
            this.updatesGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // topRowShadow
            // 
            this.topRowShadow.BackgroundImage = global::SpyCatcher.Properties.Resources.panel_shadow;
            this.topRowShadow.Enabled = false;
            this.topRowShadow.Location = new System.Drawing.Point(0, 0);
            this.topRowShadow.Name = "topRowShadow";
            this.topRowShadow.Size = new System.Drawing.Size(438, 6);
            this.topRowShadow.TabIndex = 0;
            this.topRowShadow.TabStop = false;
            // 
            // aboutIcon
            // 
            this.aboutIcon.Enabled = false;
            this.aboutIcon.Image = global::SpyCatcher.Properties.Resources.shield_mideto;
            this.aboutIcon.Location = new System.Drawing.Point(15, 13);
            this.aboutIcon.Name = "aboutIcon";
            this.aboutIcon.Size = new System.Drawing.Size(66, 66);
            this.aboutIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.aboutIcon.TabIndex = 1;
            this.aboutIcon.TabStop = false;
            // 
            // productNameLabel
            // 
            this.productNameLabel.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.productNameLabel.ForeColor = System.Drawing.Color.DarkBlue;
            this.productNameLabel.Location = new System.Drawing.Point(99, 18);
            this.productNameLabel.Name = "productNameLabel";
            this.productNameLabel.Size = new System.Drawing.Size(323, 28);
            this.productNameLabel.TabIndex = 2;
            this.productNameLabel.Text = "SpyCatcher";
            // 
            // versionLabel
            // 
            this.versionLabel.Location = new System.Drawing.Point(99, 50);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.Size = new System.Drawing.Size(323, 20);
            this.versionLabel.TabIndex = 3;
            // 
            // licenseGroup
            // 
            this.licenseGroup.Controls.Add(this.licenseStatus);
            this.licenseGroup.Controls.Add(this.orderNumberLabel);
            this.licenseGroup.Controls.Add(this.emailLabel);
            this.licenseGroup.Controls.Add(this.purchaseLink);
            this.licenseGroup.Controls.Add(this.newOrderNumberLabel);
            this.licenseGroup.Controls.Add(this.newOrderNumberField);
            this.licenseGroup.Controls.Add(this.unlockButton);
            this.licenseGroup.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.licenseGroup.Location = new System.Drawing.Point(15, 86);
            this.licenseGroup.Name = "licenseGroup";
            this.licenseGroup.Size = new System.Drawing.Size(407, 166);
            this.licenseGroup.TabIndex = 4;
            this.licenseGroup.TabStop = false;
            this.licenseGroup.Text = "License";
            // 
            // licenseStatus
            // 
            this.licenseStatus.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.licenseStatus.Location = new System.Drawing.Point(12, 22);
            this.licenseStatus.Name = "licenseStatus";
            this.licenseStatus.Size = new System.Drawing.Size(385, 20);
            this.licenseStatus.TabIndex = 0;
            // 
            // orderNumberLabel
            // 
            this.orderNumberLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.orderNumberLabel.Location = new System.Drawing.Point(12, 44);
            this.orderNumberLabel.Name = "orderNumberLabel";
            this.orderNumberLabel.Size = new System.Drawing.Size(385, 20);
            this.orderNumberLabel.TabIndex = 1;
            // 
            // emailLabel
            // 
            this.emailLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.emailLabel.Location = new System.Drawing.Point(12, 66);
            this.emailLabel.Name = "emailLabel";
            this.emailLabel.Size = new System.Drawing.Size(385, 20);
            this.emailLabel.TabIndex = 2;
            // 
            // purchaseLink
            // 
            this.purchaseLink.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.purchaseLink.Location = new System.Drawing.Point(12, 90);
            this.purchaseLink.Name = "purchaseLink";
            this.purchaseLink.Size = new System.Drawing.Size(385, 20);
            this.purchaseLink.TabIndex = 3;
            this.purchaseLink.TabStop = true;
            this.purchaseLink.Text = "Purchase a License >>";
            this.purchaseLink.VisitedLinkColor = System.Drawing.Color.Blue;
            this.purchaseLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.purchaseLink_LinkClicked);
            // 
            // newOrderNumberLabel
            // 
            this.newOrderNumberLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.newOrderNumberLabel.Location = new System.Drawing.Point(12, 118);
            this.newOrderNumberLabel.Name = "newOrderNumberLabel";
            this.newOrderNumberLabel.Size = new System.Drawing.Size(385, 18);
            this.newOrderNumberLabel.TabIndex = 4;
            this.newOrderNumberLabel.Text = "New order number:";
            // 
            // newOrderNumberField
            // 
            this.newOrderNumberField.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.newOrderNumberField.Location = new System.Drawing.Point(12, 136);
            this.newOrderNumberField.Name = "newOrderNumberField";
            this.newOrderNumberField.Size = new System.Drawing.Size(270, 22);
            this.newOrderNumberField.TabIndex = 5;
            this.newOrderNumberField.TextChanged += new System.EventHandler(this.newOrderNumberField_TextChanged);
            // 
            // unlockButton
            // 
            this.unlockButton.Enabled = false;
            this.unlockButton.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.unlockButton.Location = new System.Drawing.Point(292, 134);
            this.unlockButton.Name = "unlockButton";
            this.unlockButton.Size = new System.Drawing.Size(105, 26);
            this.unlockButton.TabIndex = 6;
            this.unlockButton.Text = "Unlock";
            this.unlockButton.UseVisualStyleBackColor = true;
            this.unlockButton.Click += new System.EventHandler(this.unlockButton_Click);
            // 
            // updatesGroup
            // 
            this.updatesGroup.Controls.Add(this.autoUpdateAppCheck);
            this.updatesGroup.Controls.Add(this.autoUpdateDbCheck);
            this.updatesGroup.Controls.Add(this.checkForUpdatesButton);
            this.updatesGroup.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.updatesGroup.Location = new System.Drawing.Point(15, 258);
            this.updatesGroup.Name = "updatesGroup";
            this.updatesGroup.Size = new System.Drawing.Size(407, 112);
            this.updatesGroup.TabIndex = 5;
            this.updatesGroup.TabStop = false;
            this.updatesGroup.Text = "Updates";
            // 
            // autoUpdateAppCheck
            // 
            this.autoUpdateAppCheck.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.autoUpdateAppCheck.Location = new System.Drawing.Point(12, 22);
            this.autoUpdateAppCheck.Name = "autoUpdateAppCheck";
            this.autoUpdateAppCheck.Size = new System.Drawing.Size(385, 22);
            this.autoUpdateAppCheck.TabIndex = 0;
            this.autoUpdateAppCheck.Text = "Check for upgrades to SpyCatcher automatically";
            this.autoUpdateAppCheck.CheckedChanged += new System.EventHandler(this.autoUpdateAppCheck_CheckedChanged);
            // 
            // autoUpdateDbCheck
            // 
            this.autoUpdateDbCheck.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.autoUpdateDbCheck.Location = new System.Drawing.Point(12, 46);
            this.autoUpdateDbCheck.Name = "autoUpdateDbCheck";
            this.autoUpdateDbCheck.Size = new System.Drawing.Size(385, 22);
            this.autoUpdateDbCheck.TabIndex = 1;
            this.autoUpdateDbCheck.Text = "Update the spyware database automatically";
            this.autoUpdateDbCheck.CheckedChanged += new System.EventHandler(this.autoUpdateDbCheck_CheckedChanged);
            // 
            // checkForUpdatesButton
            // 
            this.checkForUpdatesButton.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkForUpdatesButton.Location = new System.Drawing.Point(207, 76);
            this.checkForUpdatesButton.Name = "checkForUpdatesButton";
            this.checkForUpdatesButton.Size = new System.Drawing.Size(190, 26);
            this.checkForUpdatesButton.TabIndex = 2;
            this.checkForUpdatesButton.Text = "Check for Updates Now";
            this.checkForUpdatesButton.UseVisualStyleBackColor = true;
            this.checkForUpdatesButton.Click += new System.EventHandler(this.checkForUpdatesButton_Click);
            // 
            // aboutMidetoLink
            // 
            this.aboutMidetoLink.Location = new System.Drawing.Point(15, 382);
            this.aboutMidetoLink.Name = "aboutMidetoLink";
            this.aboutMidetoLink.Size = new System.Drawing.Size(407, 20);
            this.aboutMidetoLink.TabIndex = 6;
            this.aboutMidetoLink.TabStop = true;
            this.aboutMidetoLink.Text = "About Mideto";
            this.aboutMidetoLink.VisitedLinkColor = System.Drawing.Color.Blue;
            this.aboutMidetoLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.aboutMidetoLink_LinkClicked);
            // 
            // supportLink
            // 
            this.supportLink.Location = new System.Drawing.Point(15, 404);
            this.supportLink.Name = "supportLink";
            this.supportLink.Size = new System.Drawing.Size(407, 20);
            this.supportLink.TabIndex = 7;
            this.supportLink.TabStop = true;
            this.supportLink.Text = "Technical Support";
            this.supportLink.VisitedLinkColor = System.Drawing.Color.Blue;
            this.supportLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.supportLink_LinkClicked);
            // 
            // helpLink
            // 
            this.helpLink.Location = new System.Drawing.Point(15, 426);
            this.helpLink.Name = "helpLink";
            this.helpLink.Size = new System.Drawing.Size(407, 20);
            this.helpLink.TabIndex = 8;
            this.helpLink.TabStop = true;
            this.helpLink.Text = "Help";
            this.helpLink.VisitedLinkColor = System.Drawing.Color.Blue;
            this.helpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.helpLink_LinkClicked);
            // 
            // Panel_About
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.topRowShadow);
            this.Controls.Add(this.aboutIcon);
            this.Controls.Add(this.productNameLabel);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.licenseGroup);
            this.Controls.Add(this.updatesGroup);
            this.Controls.Add(this.aboutMidetoLink);
            this.Controls.Add(this.supportLink);
            this.Controls.Add(this.helpLink);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "Panel_About";
            this.Size = new System.Drawing.Size(438, 452);
            ((System.ComponentModel.ISupportInitialize)(this.topRowShadow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.aboutIcon)).EndInit();
            this.licenseGroup.ResumeLayout(false);
            this.licenseGroup.PerformLayout();
            this.updatesGroup.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// The refresh runs before base.OnVisibleChanged raises VisibleChanged, so any outside
        /// handler already sees current labels.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible)
            {
                RefreshPanel();
            }
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Shows the licence as Program holds it, and the update switches as the settings hold
        /// them. Mode "0" is a temporary unlock and "2" a trial; both are offered a licence, any
        /// other mode an extension. Part of the suite, with no registration read yet, the licence
        /// is the suite's.
        /// </summary>
        protected void RefreshPanel()
        {
            // Program.Inst is used without a null check here, so the page must not be shown before
            // Program is set up.
            Program program = Program.Inst;

            // Suite registration may have become readable since start-up
            program.RefreshRegOthInfo_S();

            string mode;
            if (program.RegMode == "0")
                mode = "Temporary unlock";
            else if (program.RegMode == "2")
                mode = "Free trial";
            else
                mode = "Licensed";

            // In the suite case the mode and days left are not shown at all, but the order number
            // and e-mail lines below are still filled from Program.
            if (program.IsPartOfSuite && !program.HaveInfo)
            {
                licenseStatus.Text = "Licensed as part of the suite";
            }
            else
            {
                int daysLeft = program.DaysLeft;
                // The plural is chosen by count: 1 gives "Licensed: 1 day left", while 0 or 5 give
                // "0 days left" and "5 days left".
                licenseStatus.Text = String.Format("{0}: {1} day{2} left", mode, daysLeft, daysLeft == 1 ? "" : "s");
            }
            orderNumberLabel.Text = "Order number: " + program.RegOrderNumber;
            emailLabel.Text = "E-mail: " + program.RegEmail;

            if (program.RegMode == "0" || program.RegMode == "2")
                purchaseLink.Text = "Purchase a License >>";
            else
                purchaseLink.Text = "Purchase an Extension >>";

            // Setting Checked raises CheckedChanged; the handlers find the new value equal to
            // Program's and so write nothing back.
            autoUpdateAppCheck.Checked = Program.AutoUpdateApp;
            autoUpdateDbCheck.Checked = Program.AutoUpdateDb;
        }

        #region Event Handlers

        private void purchaseLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                string url;
                // This uses the same mode test as RefreshPanel's link text, so the URL opened
                // matches the words shown; change both together.
                if (Program.Inst.RegMode == "0" || Program.Inst.RegMode == "2")
                    url = Properties.Settings.Default.purchaseLicenseUrl;
                else
                    url = Properties.Settings.Default.purchaseExtensionUrl;
                // An exception from the settings lookup or from launching the browser lands in the
                // catch below.
                AssocQuery.LaunchBrowser(url);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error attempting to access purchase page.  " + ex.Message + "\n\nPlease go to \"www.vendor.example\" to purchase SpyCatcher.", "SpyCatcher");
            }
        }

        /// <summary>
        /// Unlock is enabled only while the field has text, as in the unlock dialog.
        /// </summary>
        private void newOrderNumberField_TextChanged(object sender, EventArgs e)
        {
            unlockButton.Enabled = !String.IsNullOrEmpty(newOrderNumberField.Text);
        }

        /// <summary>
        /// Checks the new order number with the licence server under the e-mail already
        /// registered. Program reports the outcome and keeps the old licence when it fails.
        /// </summary>
        private void unlockButton_Click(object sender, EventArgs e)
        {
            // The saved cursor is put back in finally even if the check throws. An exception still
            // propagates and then skips the RefreshPanel call after the block.
            Cursor saveCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // The entry is lowercased and trimmed before the check, so " AB12 " is sent as
                // "ab12".
                String key = newOrderNumberField.Text.ToLower().Trim();
                // The field is cleared only on success, so a rejected number stays there for
                // correction.
                if (Program.Inst.CheckLicenseRetail(key))
                    newOrderNumberField.Text = "";
            }
            finally
            {
                Cursor.Current = saveCursor;
            }
            RefreshPanel();
        }

        private void autoUpdateAppCheck_CheckedChanged(object sender, EventArgs e)
        {
            // Only a change the user made reaches the setting
            if (Program.AutoUpdateApp != autoUpdateAppCheck.Checked)
                Program.AutoUpdateApp = autoUpdateAppCheck.Checked;
        }

        private void autoUpdateDbCheck_CheckedChanged(object sender, EventArgs e)
        {
            // This uses the same guard as the application check box, so a refresh alone causes no
            // write.
            if (Program.AutoUpdateDb != autoUpdateDbCheck.Checked)
                Program.AutoUpdateDb = autoUpdateDbCheck.Checked;
        }

        private void checkForUpdatesButton_Click(object sender, EventArgs e)
        {
            Cursor saveCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // The call runs on the UI thread under the wait cursor, and the page is not
                // refreshed afterwards.
                Program.Inst.CheckForUpgrade(true);
            }
            finally
            {
                Cursor.Current = saveCursor;
            }
        }

        private void aboutMidetoLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The URL comes from application settings, not from code.
                AssocQuery.LaunchBrowser(Properties.Settings.Default.aboutMidetoUrl);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error attempting to launch your web browser.  " + ex.Message, "SpyCatcher");
            }
        }

        private void supportLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                AssocQuery.LaunchBrowser(Properties.Settings.Default.aboutMidetoSupportUrl);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error attempting to launch your web browser.  " + ex.Message, "SpyCatcher");
            }
        }

        private void helpLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The help context is the About tab's own.
            Program.ShowHelp(HelpContextID.AboutTab);
        }

        #endregion
    }
}
