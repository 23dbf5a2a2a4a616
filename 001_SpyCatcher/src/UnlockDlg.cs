/*
 * Shows a modal license dialog where the user enters an e-mail address and order number to unlock,
 * or starts a trial, and reports success through DialogResult. The public constructor records
 * whether to show the expired-license variant, and UnlockDlg_Load uses that flag to rewrite the
 * text, prefill stored registration data and swap the visible links and buttons. The Unlock and
 * Trial handlers both run ValidateEmail, then pass the lowercased inputs to Program.Inst. The
 * dialog closes with OK only when that check returns true. The purchase link and help link also
 * read showExpired, so they stay consistent with what Load displayed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SpyCatcher
{
    public class UnlockDlg : Form
    {
        /// <summary>
        /// Holds designer components so Dispose can release them with the form.
        /// </summary>
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private Button unlockButton;
        private Button cancelButton;
        private Label headerText;
        private TextBox licenseKeyField;
        private Label instructionText1;
        private TextBox emailField;
        private PictureBox pictureBox1;
        private LinkLabel privacyPolicyLink;
        private CheckBox optInCheckbox;
        private LinkLabel purcahseLink;
        private LinkLabel purchaseExtensionLink;
        private Button trialButton;
        private Button dontRemindButton;
        private LinkLabel helpLink;

        /// <summary>
        /// Both purchase links sit in almost the same spot (y 104 and 112), and the extension link
        /// starts hidden; UnlockDlg_Load swaps their visibility so only one shows. Unlock starts
        /// disabled until the key field has text.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.Label emailLabel;
            System.Windows.Forms.Label orderLabel;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpyCatcher.UnlockDlg));
            this.unlockButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.headerText = new System.Windows.Forms.Label();
            this.licenseKeyField = new System.Windows.Forms.TextBox();
            this.instructionText1 = new System.Windows.Forms.Label();
            this.emailField = new System.Windows.Forms.TextBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.privacyPolicyLink = new System.Windows.Forms.LinkLabel();
            this.optInCheckbox = new System.Windows.Forms.CheckBox();
            this.purcahseLink = new System.Windows.Forms.LinkLabel();
            this.purchaseExtensionLink = new System.Windows.Forms.LinkLabel();
            this.trialButton = new System.Windows.Forms.Button();
            this.dontRemindButton = new System.Windows.Forms.Button();
            this.helpLink = new System.Windows.Forms.LinkLabel();
            emailLabel = new System.Windows.Forms.Label();
            orderLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // emailLabel
            // 
            emailLabel.Location = new System.Drawing.Point(12, 170);
            emailLabel.Name = "emailLabel";
            emailLabel.Size = new System.Drawing.Size(95, 19);
            emailLabel.TabIndex = 6;
            emailLabel.Text = "E-mail Address:";
            emailLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // orderLabel
            // 
            orderLabel.Location = new System.Drawing.Point(12, 144);
            orderLabel.Name = "label2";
            orderLabel.Size = new System.Drawing.Size(95, 19);
            orderLabel.TabIndex = 7;
            orderLabel.Text = "Order Number:";
            orderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // unlockButton
            // 
            this.unlockButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.unlockButton.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.unlockButton.Enabled = false;
            this.unlockButton.Location = new System.Drawing.Point(204, 262);
            this.unlockButton.Name = "unlockButton";
            this.unlockButton.Size = new System.Drawing.Size(75, 23);
            this.unlockButton.TabIndex = 5;
            this.unlockButton.Text = "&Unlock";
            this.unlockButton.UseVisualStyleBackColor = false;
            this.unlockButton.Click += new System.EventHandler(this.unlockButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(284, 262);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "&Cancel";
            this.cancelButton.UseVisualStyleBackColor = false;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // headerText
            // 
            this.headerText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.headerText.Location = new System.Drawing.Point(69, 12);
            this.headerText.Name = "headerText";
            this.headerText.Size = new System.Drawing.Size(290, 47);
            this.headerText.TabIndex = 7;
            this.headerText.Text = "In order to use SpyCatcher, you must first unlock it with a valid license key.  Y" +
                "our subscription period will start once you unlock.";
            // 
            // licenseKeyField
            // 
            this.licenseKeyField.Location = new System.Drawing.Point(113, 143);
            this.licenseKeyField.Name = "licenseKeyField";
            this.licenseKeyField.Size = new System.Drawing.Size(191, 20);
            this.licenseKeyField.TabIndex = 0;
            this.licenseKeyField.TextChanged += new System.EventHandler(this.licenseKeyField_TextChanged);
            // 
            // instructionText1
            // 
            this.instructionText1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.instructionText1.Location = new System.Drawing.Point(12, 68);
            this.instructionText1.Name = "instructionText1";
            this.instructionText1.Size = new System.Drawing.Size(347, 32);
            this.instructionText1.TabIndex = 4;
            this.instructionText1.Text = "Please enter your e-mail address and the Order Number that came with your product" +
                " purchase.";
            // 
            // emailField
            // 
            this.emailField.Location = new System.Drawing.Point(113, 170);
            this.emailField.Name = "emailField";
            this.emailField.Size = new System.Drawing.Size(191, 20);
            this.emailField.TabIndex = 1;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::SpyCatcher.Properties.Resources.shield;
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(51, 50);
            this.pictureBox1.TabIndex = 8;
            this.pictureBox1.TabStop = false;
            // 
            // privacyPolicyLink
            // 
            this.privacyPolicyLink.AutoSize = true;
            this.privacyPolicyLink.Location = new System.Drawing.Point(31, 238);
            this.privacyPolicyLink.Name = "privacyPolicyLink";
            this.privacyPolicyLink.Size = new System.Drawing.Size(118, 13);
            this.privacyPolicyLink.TabIndex = 3;
            this.privacyPolicyLink.TabStop = true;
            this.privacyPolicyLink.Text = "View our privacy policy.";
            this.privacyPolicyLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.privacyPolicyLink_LinkClicked);
            // 
            // optInCheckbox
            // 
            this.optInCheckbox.Checked = true;
            this.optInCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.optInCheckbox.Location = new System.Drawing.Point(34, 202);
            this.optInCheckbox.Name = "optInCheckbox";
            this.optInCheckbox.Size = new System.Drawing.Size(316, 33);
            this.optInCheckbox.TabIndex = 2;
            this.optInCheckbox.Text = "Yes, inform me about software updates, available downloads and customer news.";
            this.optInCheckbox.UseVisualStyleBackColor = true;
            // 
            // purcahseLink
            // 
            this.purcahseLink.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.purcahseLink.DisabledLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(85)))), ((int)(((byte)(85)))));
            this.purcahseLink.LinkArea = new System.Windows.Forms.LinkArea(42, 16);
            this.purcahseLink.Location = new System.Drawing.Point(15, 104);
            this.purcahseLink.Name = "purcahseLink";
            this.purcahseLink.Size = new System.Drawing.Size(344, 36);
            this.purcahseLink.TabIndex = 9;
            this.purcahseLink.TabStop = true;
            this.purcahseLink.Text = "If you don\'t have an Order Number you can purchase one now, or click \"Trial\" to t" +
                "ry the full version of SpyCatcher for a limited time.";
            this.purcahseLink.UseCompatibleTextRendering = true;
            this.purcahseLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.purcahseOrExtendLink_LinkClicked);
            // 
            // purchaseExtensionLink
            // 
            this.purchaseExtensionLink.AutoSize = true;
            this.purchaseExtensionLink.LinkArea = new System.Windows.Forms.LinkArea(39, 26);
            this.purchaseExtensionLink.Location = new System.Drawing.Point(15, 112);
            this.purchaseExtensionLink.Name = "purchaseExtensionLink";
            this.purchaseExtensionLink.Size = new System.Drawing.Size(327, 17);
            this.purchaseExtensionLink.TabIndex = 9;
            this.purchaseExtensionLink.TabStop = true;
            this.purchaseExtensionLink.Text = "If you don\'t have a license extension, click here to purchase one.";
            this.purchaseExtensionLink.UseCompatibleTextRendering = true;
            this.purchaseExtensionLink.Visible = false;
            this.purchaseExtensionLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.purcahseOrExtendLink_LinkClicked);
            // 
            // trialButton
            // 
            this.trialButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.trialButton.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.trialButton.Location = new System.Drawing.Point(123, 262);
            this.trialButton.Name = "trialButton";
            this.trialButton.Size = new System.Drawing.Size(75, 23);
            this.trialButton.TabIndex = 4;
            this.trialButton.TabStop = false;
            this.trialButton.Text = "&Trial";
            this.trialButton.UseVisualStyleBackColor = false;
            this.trialButton.Click += new System.EventHandler(this.trialButton_Click);
            // 
            // dontRemindButton
            // 
            this.dontRemindButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.dontRemindButton.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.dontRemindButton.Location = new System.Drawing.Point(15, 262);
            this.dontRemindButton.Name = "dontRemindButton";
            this.dontRemindButton.Size = new System.Drawing.Size(146, 23);
            this.dontRemindButton.TabIndex = 10;
            this.dontRemindButton.TabStop = false;
            this.dontRemindButton.Text = "Don\'t Remind Me Again";
            this.dontRemindButton.UseVisualStyleBackColor = false;
            this.dontRemindButton.Visible = false;
            this.dontRemindButton.Click += new System.EventHandler(this.dontRemindButton_Click);
            // 
            // helpLink
            // 
            this.helpLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.helpLink.AutoSize = true;
            this.helpLink.Location = new System.Drawing.Point(321, 238);
            this.helpLink.Name = "helpLink";
            this.helpLink.Size = new System.Drawing.Size(29, 13);
            this.helpLink.TabIndex = 11;
            this.helpLink.TabStop = true;
            this.helpLink.Text = "Help";
            this.helpLink.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.helpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.helpLink_LinkClicked);
            // 
            // UnlockDlg
            // 
            this.AcceptButton = this.unlockButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(376, 294);
            this.Controls.Add(this.helpLink);
            this.Controls.Add(this.dontRemindButton);
            this.Controls.Add(this.purcahseLink);
            this.Controls.Add(this.purchaseExtensionLink);
            this.Controls.Add(this.optInCheckbox);
            this.Controls.Add(this.privacyPolicyLink);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(orderLabel);
            this.Controls.Add(emailLabel);
            this.Controls.Add(this.emailField);
            this.Controls.Add(this.instructionText1);
            this.Controls.Add(this.licenseKeyField);
            this.Controls.Add(this.headerText);
            this.Controls.Add(this.trialButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.unlockButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UnlockDlg";
            this.ShowIcon = false;
            this.Text = "Unlock SpyCatcher";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.UnlockDlg_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Private so callers must pick a mode through the public constructor, which chains here to
        /// build the controls first.
        /// </summary>
        private UnlockDlg()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Construct the key entry box
        /// </summary>
        /// <param name="expired">True if we're telling the user about an expired license</param>
        public UnlockDlg(bool expired)
            : this()
        {
            // Only stored here; the UI changes wait for the Load event, once the controls have
            // been created.
            this.showExpired = expired;
        }

        private bool showExpired = false;

        /// <summary>
        /// In the normal mode nothing changes and the designer defaults stand.
        /// </summary>
        private void UnlockDlg_Load(object sender, EventArgs e)
        {
            if (this.showExpired)
            {
                this.Text = "SpyCatcher";

                // RegMode "2" picks the trial-expired header; the same test below blocks
                // prefilling the order number.
                if (Program.Inst.RegMode == "2")
                {
                    this.headerText.Text = "Your free trial of SpyCatcher has expired.  Unlock now to continue your protection beyond the trial period.";
                }
                else
                {
                    this.headerText.Text = "Your SpyCatcher license has expired.";
                }
                this.instructionText1.Text = "Please enter your e-mail address and the Order Number for your license extension.";
                this.purchaseExtensionLink.Visible = true;
                this.purcahseLink.Visible = false;

                // prepopulate the fields with the stored registration info
                if (Program.Inst.RegEmail != null)
                {
                    // Fields are filled before the user can type, so the user can still edit them.
                    this.emailField.Text = Program.Inst.RegEmail;
                }
                if ((Program.Inst.RegOrderNumber != null) && (Program.Inst.RegMode != "2"))
                {
                    this.licenseKeyField.Text = Program.Inst.RegOrderNumber;
                }

                // Trial is hidden in expired mode, so only Unlock, Cancel and Don't Remind remain
                // as ways out.
                this.trialButton.Visible = false;
                this.dontRemindButton.Visible = true;
            }
        }

        /// <summary>
        /// Validate the e-mail address and opt-in choice
        /// </summary>
        /// <returns>True if we should proceed to the next step, 
        /// False if validation fails</returns>
        private bool ValidateEmail()
        {
            //is e-mail empty?
            String msg = null;
            // Covers both a null and an empty Text.
            if (String.IsNullOrEmpty(emailField.Text))
            {
                msg = "You must enter an email address.";
            }
            //sanity check e-mail address
            else if (!emailField.Text.Contains("@") || !emailField.Text.Contains("."))
            {
                msg = "You must enter an email address.  \"" + emailField.Text + "\" does not appear to be a valid e-mail address.";
            }

            //did we have a problem?  Inform the user.
            if (msg != null)
            {
                MessageBox.Show(this, msg, "SpyCatcher", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            else
            {
                // Opting out needs confirmation; the default button is No, so pressing Enter
                // returns false and the dialog stays open.
                if (!this.optInCheckbox.Checked)
                {
                    msg = "Are you sure you don't want to receive important product information by e-mail?";
                    DialogResult result = MessageBox.Show(this, msg, "SpyCatcher", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                    return result == DialogResult.Yes;
                }
            }
            return true;
        }

        /// <summary>
        /// Validate the order number entry
        /// </summary>
        /// <returns>True to proceed to next step, false if validation fails</returns>
        private bool ValidateLicenseKey()
        {
            //Check that a key was entered
            if (String.IsNullOrEmpty(licenseKeyField.Text))
            {
                // Only emptiness is checked here; whether the key is valid is left to
                // CheckLicenseRetail.
                return false;
            }
            return true;
        }

        private void privacyPolicyLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                String privacyPolicyUrl = "http://www.vendor.example/corporate/privacy-policy.php";
                AssocQuery.LaunchBrowser(privacyPolicyUrl);
            }
            catch (Exception ex)
            {
                // Any failure to open the browser is reported in a message instead of escaping the
                // handler.
                MessageBox.Show(this, "Error accessing privacy policy page.  Please visit www.vendor.example to view our privacy policy."
                    + ex.Message, "SpyCatcher");
            }  
        }

        /// <summary>
        /// Order matters: e-mail errors are reported before key errors, so the user fixes one field
        /// at a time.
        /// </summary>
        private void unlockButton_Click(object sender, EventArgs e)
        {
            //Validate before accepting the user's request to unlock
            if (!this.ValidateEmail())
            {
                return;
            }

            if (!ValidateLicenseKey())
            {
                string msg = "You must enter your Order Number to activate SpyCatcher.  The order number should be included with your order information.";
                MessageBox.Show(this, msg);
                this.licenseKeyField.Focus();
                return;
            }
            String emailAddress = emailField.Text.ToLower();
            // The key is lowercased and trimmed, while the e-mail address is only lowercased.
            String key = licenseKeyField.Text.ToLower().Trim();
            // The opt-in choice is passed as "1" or "0", not as a bool.
            String emailOptIn = this.optInCheckbox.Checked ? "1" : "0";
            //Register the key
            if (Program.Inst.CheckLicenseRetail(key, emailAddress, emailOptIn))
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            return;
        }

        private void trialButton_Click(object sender, EventArgs e)
        {
            //Validate before accepting the user's request to start trial
            if (!this.ValidateEmail())
            {
                // Selecting the text lets the user retype the address at once.
                this.emailField.SelectAll();
                this.emailField.Focus();
                return;
            }
            
            //Register trial
            String emailAddress = emailField.Text.ToLower();
            // The key field is passed even in trial mode and may be empty.
            String key = licenseKeyField.Text.ToLower().Trim();
            String emailOptIn = this.optInCheckbox.Checked ? "1" : "0";
            if (Program.Inst.CheckLicenseTrial(key, emailAddress, emailOptIn))
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            return;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Same result as the form's CancelButton mapping, set here as well for a direct click.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void dontRemindButton_Click(object sender, EventArgs e)
        {
            // Setting the last warn date to DateTime.MaxValue means no later date can come after
            // it; Save writes the setting to storage before the dialog closes.
            Program.MySettings.LicenseLastWarnDate = DateTime.MaxValue;
            Program.MySettings.Save();
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void licenseKeyField_TextChanged(object sender, EventArgs e)
        {
            // Keeps Unlock enabled only while the key field has text; this also governs the form's
            // AcceptButton.
            this.unlockButton.Enabled = !string.IsNullOrEmpty(this.licenseKeyField.Text);
        }

        private void purcahseOrExtendLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                string url;
                // The URL is chosen by the same tests Load used: trial-expired, license-expired or
                // not expired.
                if (this.showExpired)
                {
                    if (Program.Inst.RegMode == "2")
                    {
                        url = Properties.Settings.Default.purchaseFromTrialUrl;
                    }
                    else
                    {
                        url = Properties.Settings.Default.purchaseExtensionUrl;
                    }
                }
                else
                {
                    url = Properties.Settings.Default.purchaseLicenseUrl;
                }
                AssocQuery.LaunchBrowser(url);
            }
            catch (Exception ex)
            {
                // The exception text is placed inside the message so the user sees why the page
                // didn't open.
                MessageBox.Show(this, "Error attempting to access purchase page.  " + ex.Message + "\n\nPlease go to \"www.vendor.example\" to purchase SpyCatcher.");
            }
        }

        private void helpLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            int topic;
            // The expired mode passes a different help topic number than the normal mode.
            if (this.showExpired)
            {
                topic = 39;
            }
            else
            {
                topic = 38;
            }
            Program.ShowHelp(topic);
        }
    }
}
