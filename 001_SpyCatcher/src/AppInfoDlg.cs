/*
 * Fills a read-only window from one application record. The constructor copies the name, author,
 * category and source into labels, where any field it cannot fill keeps the designer's
 * "(unknown)". It then builds one text block out of up to eight optional description fields, in a
 * fixed order, using AddDetail. The category name comes from a new fingerprint database object,
 * looked up by the record's first class id. The Help link opens the help topic for this window.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Mideto.ProtectorSvc.Interop;

namespace SpyCatcher
{
    /// <summary>
    /// Modal window showing what the signature database says about an application: name, author,
    /// category and the descriptive texts (distribution, advertising, issues, links).
    /// </summary>
    public class AppInfoDlg : Form
    {
        #region Control Declarations

        private System.ComponentModel.IContainer components = null;
        private Label appNameLabel;
        private Label appNameField;
        private Label authorLabel;
        private Label authorField;
        private Label categoryLabel;
        private Label categoryField;
        private Label sourceLabel;
        private Label sourceField;
        private TextBox detailsField;
        private Button closeBtn;
        private LinkLabel helpLink;

        #endregion Control Declarations

        /// <param name="appInfo">The application's record from the known application store</param>
        /// <param name="userDefined">True for an application added on this computer (ids from
        /// 0xFF000000), whose record holds only what the user entered</param>
        public AppInfoDlg(AppInfo appInfo, bool userDefined)
        {
            // Required for Windows Form Designer support
            InitializeComponent();

            // The leading '*' marks applications added on this computer; it is not shown.
            string name = (appInfo.name != null) ? appInfo.name : "";
            // Checking the length first keeps name[0] from throwing on an empty name. For example,
            // "*MyTool" is shown as "MyTool" and "MyTool" is shown unchanged.
            if (name.Length > 0 && name[0] == '*')
                name = name.Substring(1);
            appNameField.Text = name;

            // A null or empty author leaves the designer text "(unknown)" in place.
            if (!String.IsNullOrEmpty(appInfo.author))
                authorField.Text = appInfo.author;

            // Only the first class of the ';'-separated list is shown, as elsewhere. A failed
            // lookup leaves "(unknown)".
            try
            {
                IFingerprintDatabase fpDB = new FingerprintDatabaseClass();
                // For example, "12;40" gives class 12. A null appClassIDs, an empty or non-numeric
                // first entry, or a failing database call all throw into the empty catch below.
                uint classId = uint.Parse(appInfo.appClassIDs.Split(';')[0]);
                categoryField.Text = fpDB.get_AppClassification(classId).name;
            }
            catch (Exception)
            {
            }

            // This text depends only on the flag the caller passes; the record itself is not
            // checked.
            if (userDefined)
                sourceField.Text = "Added by you on this computer";
            else
                sourceField.Text = "SpyCatcher signature database";

            // Sections appear in the order of these calls, and skipped fields leave no gap.
            StringBuilder details = new StringBuilder();
            AddDetail(details, "Distribution method", appInfo.distributionMethod);
            AddDetail(details, "Nature of advertising", appInfo.natureOfAdvertising);
            AddDetail(details, "Security issues", appInfo.securityIssues);
            AddDetail(details, "Stability issues", appInfo.stabilityIssues);
            AddDetail(details, "Performance issues", appInfo.performanceIssues);
            AddDetail(details, "Privacy issues", appInfo.privacyIssues);
            AddDetail(details, "Privacy policy", appInfo.privacyPolicyURL);
            AddDetail(details, "More information", appInfo.descriptionURL);

            // The fallback message is used only when AddDetail appended nothing for all eight
            // fields.
            if (details.Length > 0)
                detailsField.Text = details.ToString();
            else if (userDefined)
                detailsField.Text = "This application was added by you, so there is no further information about it.";
            else
                detailsField.Text = "There is no further information about this application.";
        }

        /// <summary>
        /// Appends "Heading:" and the text, followed by a blank line. Empty texts are skipped.
        /// </summary>
        private static void AddDetail(StringBuilder details, string heading, string text)
        {
            // The null test comes first so that Trim is never called on null; whitespace-only text
            // is skipped as well. For example, (sb, "Privacy policy", "  x ") appends "Privacy
            // policy:\r\nx\r\n\r\n".
            if (String.IsNullOrEmpty(text) || text.Trim().Length == 0)
                return;
            details.Append(heading).Append(":\r\n").Append(text.Trim()).Append("\r\n\r\n");
        }

        private void helpLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the help topic for this window.
            Program.ShowHelp(HelpContextID.AppInfoWindow);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only on an explicit dispose are the designer's components released; the base class
            // then disposes the controls.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            this.appNameLabel = new System.Windows.Forms.Label();
            this.appNameField = new System.Windows.Forms.Label();
            this.authorLabel = new System.Windows.Forms.Label();
            this.authorField = new System.Windows.Forms.Label();
            this.categoryLabel = new System.Windows.Forms.Label();
            this.categoryField = new System.Windows.Forms.Label();
            this.sourceLabel = new System.Windows.Forms.Label();
            this.sourceField = new System.Windows.Forms.Label();
            this.detailsField = new System.Windows.Forms.TextBox();
            this.closeBtn = new System.Windows.Forms.Button();
            this.helpLink = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // appNameLabel
            // 
            this.appNameLabel.Location = new System.Drawing.Point(12, 12);
            this.appNameLabel.Name = "appNameLabel";
            this.appNameLabel.Size = new System.Drawing.Size(130, 20);
            this.appNameLabel.TabIndex = 0;
            this.appNameLabel.Text = "Application Name:";
            this.appNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // appNameField
            // 
            this.appNameField.AutoEllipsis = true;
            this.appNameField.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.appNameField.Location = new System.Drawing.Point(148, 12);
            this.appNameField.Name = "appNameField";
            this.appNameField.Size = new System.Drawing.Size(320, 20);
            this.appNameField.TabIndex = 1;
            this.appNameField.Text = "(unknown)";
            this.appNameField.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // authorLabel
            // 
            this.authorLabel.Location = new System.Drawing.Point(12, 34);
            this.authorLabel.Name = "authorLabel";
            this.authorLabel.Size = new System.Drawing.Size(130, 20);
            this.authorLabel.TabIndex = 2;
            this.authorLabel.Text = "Author:";
            this.authorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // authorField
            // 
            this.authorField.AutoEllipsis = true;
            this.authorField.Location = new System.Drawing.Point(148, 34);
            this.authorField.Name = "authorField";
            this.authorField.Size = new System.Drawing.Size(320, 20);
            this.authorField.TabIndex = 3;
            this.authorField.Text = "(unknown)";
            this.authorField.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // categoryLabel
            // 
            this.categoryLabel.Location = new System.Drawing.Point(12, 56);
            this.categoryLabel.Name = "categoryLabel";
            this.categoryLabel.Size = new System.Drawing.Size(130, 20);
            this.categoryLabel.TabIndex = 4;
            this.categoryLabel.Text = "Application Category:";
            this.categoryLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // categoryField
            // 
            this.categoryField.AutoEllipsis = true;
            this.categoryField.Location = new System.Drawing.Point(148, 56);
            this.categoryField.Name = "categoryField";
            this.categoryField.Size = new System.Drawing.Size(320, 20);
            this.categoryField.TabIndex = 5;
            this.categoryField.Text = "(unknown)";
            this.categoryField.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sourceLabel
            // 
            this.sourceLabel.Location = new System.Drawing.Point(12, 78);
            this.sourceLabel.Name = "sourceLabel";
            this.sourceLabel.Size = new System.Drawing.Size(130, 20);
            this.sourceLabel.TabIndex = 6;
            this.sourceLabel.Text = "Signature:";
            this.sourceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sourceField
            // 
            this.sourceField.AutoEllipsis = true;
            this.sourceField.Location = new System.Drawing.Point(148, 78);
            this.sourceField.Name = "sourceField";
            this.sourceField.Size = new System.Drawing.Size(320, 20);
            this.sourceField.TabIndex = 7;
            this.sourceField.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // detailsField
            // 
            this.detailsField.BackColor = System.Drawing.Color.White;
            this.detailsField.Location = new System.Drawing.Point(12, 106);
            this.detailsField.Multiline = true;
            this.detailsField.Name = "detailsField";
            this.detailsField.ReadOnly = true;
            this.detailsField.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.detailsField.Size = new System.Drawing.Size(456, 180);
            this.detailsField.TabIndex = 8;
            this.detailsField.TabStop = false;
            // 
            // closeBtn
            // 
            this.closeBtn.BackColor = System.Drawing.Color.LightGray;
            this.closeBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.closeBtn.Location = new System.Drawing.Point(393, 298);
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.Size = new System.Drawing.Size(75, 23);
            this.closeBtn.TabIndex = 9;
            this.closeBtn.Text = "Close";
            this.closeBtn.UseVisualStyleBackColor = false;
            // 
            // helpLink
            // 
            this.helpLink.AutoSize = true;
            this.helpLink.Location = new System.Drawing.Point(12, 302);
            this.helpLink.Name = "helpLink";
            this.helpLink.Size = new System.Drawing.Size(29, 15);
            this.helpLink.TabIndex = 10;
            this.helpLink.TabStop = true;
            this.helpLink.Text = "Help";
            this.helpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.helpLink_LinkClicked);
            // 
            // AppInfoDlg
            // 
            this.AcceptButton = this.closeBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.closeBtn;
            this.ClientSize = new System.Drawing.Size(480, 333);
            this.Controls.Add(this.helpLink);
            this.Controls.Add(this.closeBtn);
            this.Controls.Add(this.detailsField);
            this.Controls.Add(this.sourceField);
            this.Controls.Add(this.sourceLabel);
            this.Controls.Add(this.categoryField);
            this.Controls.Add(this.categoryLabel);
            this.Controls.Add(this.authorField);
            this.Controls.Add(this.authorLabel);
            this.Controls.Add(this.appNameField);
            this.Controls.Add(this.appNameLabel);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AppInfoDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SpyCatcher - Application Information";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
