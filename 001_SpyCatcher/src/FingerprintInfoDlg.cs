/*
 * Shows one known application's signature details: its name, author and category, plus a list of
 * its components that still exist. The id passed to the constructor is only stored. The Load
 * handler reads the app record and its components from the known-app store and the category from
 * the fingerprint database, then SetFieldsToInfo copies them into the controls. The link handlers
 * reuse appId and the displayed name to start a web search, open a detail dialog, show help or
 * explain blocking. With the parameterless constructor appId stays 0, which Load rejects.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Windows.Forms;
using Mideto.ProtectorSvc.Interop;
using SpyCatcher.Properties;
using Component = Mideto.ProtectorSvc.Interop.Component;

namespace SpyCatcher
{
    /// <summary>
    /// Fingerprint information dialog
    /// </summary>
    public class FingerprintInfoDlg : Form
    {
        #region Control Declarations

        /// <summary>
        /// Zero means no application was given; Load throws on it. Only the id constructor sets it.
        /// </summary>
        private uint appId;
        /// <summary>
        /// Loaded in Load and fetched again each time the name link is clicked, so it may change
        /// while the dialog is open.
        /// </summary>
        private AppInfo appInfo;
        private AppClass appClassInfo;
        /// <summary>
        /// Every component the store lists for the app; SetFieldsToInfo shows only those the
        /// component store reports as existing.
        /// </summary>
        private Component[] appComponents;

        private ToolTip toolTip;
        private IContainer components;
        private Label appNameLabel;
        private Label vendorLabel;
        private Label appClassLabel;
        private LinkLabel webSearchLink;
        private Button okButton;
        private ListView componentsListView;
        private LinkLabel appNameLink;
        private LinkLabel vendorLink;
        private PictureBox infoIcon;
        private LinkLabel helpLink;
        private ColumnHeader typeHeader;
        private LinkLabel whyBlockedLink;
        private Label classLabel;

        #endregion Control Declarations

        /// <summary>
        /// Fingerprint info dialog constructor
        /// </summary>
        public FingerprintInfoDlg()
        {
            // Required for Windows Form Designer support
            InitializeComponent();
        }

        /// <summary>
        /// Fingerprint info dialog constructor
        /// </summary>
        /// <param name="appId">Application being descibed</param>
        public FingerprintInfoDlg(uint appId)
            : this()
        {
            // No lookup happens here, so an unknown id only fails when the form loads.
            this.appId = appId;
        }

        /// <summary>
        /// Handles click of OK button
        /// </summary>
        /// <param name="sender">message sender</param>
        /// <param name="e">event arguments</param>
        private void okButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Handler for dialog load event
        /// </summary>
        /// <param name="sender">Message sender</param>
        /// <param name="e">Event arguments</param>
        private void FingerprintInfoDlg_Load(object sender, EventArgs e)
        {
            if (appId == 0)
            {
                // The exception leaves the Load handler before any store is opened or any field is
                // filled.
                throw new Exception("Can't load application signature information (ID = 0).");
            }

            IKnownAppStore appStore = new KnownAppStoreClass();
            appInfo = appStore.GetAppInfo(appId);
            appComponents = appStore.GetAppComponents(appId);

            IFingerprintDatabase fpDB = new FingerprintDatabaseClass();

            // A count of 2 stops after the first separator, so "12;34;56" gives "12" and "34;56",
            // and only "12" is used. uint.Parse throws if that first part is empty or not a
            // number.
            string[] appClassIDs = appInfo.appClassIDs.Split(new char[] { ';' }, 2);
            appClassInfo = fpDB.get_AppClassification(uint.Parse(appClassIDs[0]));

            // Must exist before SetFieldsToInfo runs, because that method calls RemoveAll on it
            // first.
            toolTip = new ToolTip();

            SetFieldsToInfo();
        }

        /// <summary>
        /// Set field values to those of loaded AppInfo class
        /// </summary>
        private void SetFieldsToInfo()
        {
            toolTip.RemoveAll();

            // The length check keeps an empty name from indexing past its end.
            if (appInfo.name.Length > 0 && appInfo.name[0] == '*')
            {
                appNameLink.Text = appInfo.name.Substring(1); // chop off leading '*' which is appended to unknown apps
            }
            else
            {
                appNameLink.Text = appInfo.name;
            }
            appNameLink.LinkArea = new LinkArea(0, appInfo.name.Length);
            toolTip.SetToolTip(appNameLink, string.Format("Get information about \"{0}\"", appInfo.name));

            classLabel.Text = appClassInfo.name;

            // An empty author passes this test and shows as blank text, not "(unknown)".
            if (appInfo.author != null) // can't be sure it isn't empty string
            {
                vendorLink.Text = appInfo.author;
            }
            else
            {
                vendorLink.Text = "(unknown)";
            }
            // A zero-length link area keeps the vendor text from being clickable.
            vendorLink.LinkArea = new LinkArea(0, 0); // no link for now

            ITypeDescriptor td = new TypeDescriptorClass();
            IComponentStore componentStore = new ComponentStoreClass();
            foreach (Component c in appComponents)
            {
                // ComponentExists takes its argument by ref, and a foreach variable cannot be
                // passed by ref, so a local copy is used.
                Component co = c;
                if (componentStore.ComponentExists(ref co))
                {
                    // The type text goes in the first column and the name in the second, matching
                    // the column order typeHeader then nameHeader.
                    ListViewItem lvi = componentsListView.Items.Add(td.get_ComponentTypeDescription(c.type));
                    lvi.SubItems.Add(c.name);
                }
            }
            // With no rows, autosizing is skipped and the designer widths of 98 and 512 stay.
            if (componentsListView.Items.Count > 0)
            {
                for (int i = 0; i < componentsListView.Columns.Count; i++)
                {
                    // A width of -1 sizes each column to its longest item.
                    componentsListView.Columns[i].Width = -1; // autosize
                }
            }

            // Uses the displayed text, so a leading '*' removed above is not in the search phrase.
            webSearchLink.Text = string.Format("Search the web for information about \"{0}\".", appNameLink.Text);
            webSearchLink.LinkArea = new LinkArea(0, webSearchLink.Text.Length);
        }

        /// <summary>
        /// Handler for web search links
        /// </summary>
        /// <param name="sender">message sender</param>
        /// <param name="e">event arguments</param>
        private void webSearchLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Encoding keeps spaces and characters such as '&' in the name from breaking the
                // query, so "A & B" becomes "A+%26+B". The result fills the {0} slot of the
                // configured URL.
                string query = HttpUtility.UrlEncode(appNameLink.Text);
                string webSearchStr = string.Format(Settings.Default.fingerprintWebSearchUrl, query);
                AssocQuery.LaunchBrowser(webSearchStr);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error attempting web search: " + ex.Message, "SpyCatcher");
            }
        }

        /// <summary>
        /// Handler for app name clicked
        /// </summary>
        /// <param name="sender">message sender</param>
        /// <param name="e">event arguments</param>
        private void appNameLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                IKnownAppStore appStore = new KnownAppStoreClass();
                // A fresh record is read so the detail dialog sees current data; it replaces the
                // field loaded in Load.
                appInfo = appStore.GetAppInfo(appId);

                using AppInfoDlg dlg = new AppInfoDlg(appInfo, appId >= 0xFF000000u);
                dlg.ShowDialog(this);
            }
            catch (Exception ex)
            {
                // Failures from the store or from the dialog are shown here instead of leaving the
                // handler.
                MessageBox.Show(this, "Error looking up information about an application in the signature database: " + ex.Message, "SpyCatcher");
            }
        }

        /// <summary>
        /// Handler for help link
        /// </summary>
        /// <param name="sender">message sender</param>
        /// <param name="e">event arguments</param>
        private void helpLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Program.ShowHelp(HelpContextID.SignatureInformationAppsWindow);
        }

        /// <summary>
        /// Handler for why blocked link
        /// </summary>
        /// <param name="sender">message sender</param>
        /// <param name="e">event arguments</param>
        private void whyBlockedLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            MessageBox.Show(this, "Components of applications that are Blocked are not physically deleted from disk, but rather are prevented from being run (i.e. they are put under quarantine).\n\nIf you wish to remove an application completely, it may be deleted within the Application Policy page.", "SpyCatcher");
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary> 
        protected override void Dispose(bool disposing)
        {
            // The container is released only on an explicit Dispose, not from the finalizer path;
            // the base call runs in both cases.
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
            this.appNameLabel = new System.Windows.Forms.Label();
            this.vendorLabel = new System.Windows.Forms.Label();
            this.appClassLabel = new System.Windows.Forms.Label();
            this.webSearchLink = new System.Windows.Forms.LinkLabel();
            this.okButton = new System.Windows.Forms.Button();
            this.componentsListView = new System.Windows.Forms.ListView();
            this.typeHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.appNameLink = new System.Windows.Forms.LinkLabel();
            this.vendorLink = new System.Windows.Forms.LinkLabel();
            this.infoIcon = new System.Windows.Forms.PictureBox();
            this.helpLink = new System.Windows.Forms.LinkLabel();
            this.whyBlockedLink = new System.Windows.Forms.LinkLabel();
            this.classLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.ColumnHeader nameHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.infoIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // nameHeader
            // 
            nameHeader.Text = "Name";
            nameHeader.Width = 512;
            // 
            // label1
            // 
            label1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            label1.Font = new System.Drawing.Font("Arial", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label1.Location = new System.Drawing.Point(12, 86);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(616, 18);
            label1.TabIndex = 7;
            label1.Text = "Existing Traces of this Application";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // appNameLabel
            // 
            this.appNameLabel.Font = new System.Drawing.Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.appNameLabel.Location = new System.Drawing.Point(84, 9);
            this.appNameLabel.Name = "appNameLabel";
            this.appNameLabel.Size = new System.Drawing.Size(122, 18);
            this.appNameLabel.TabIndex = 1;
            this.appNameLabel.Text = "Application Name:";
            this.appNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // vendorLabel
            // 
            this.vendorLabel.Font = new System.Drawing.Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.vendorLabel.Location = new System.Drawing.Point(84, 27);
            this.vendorLabel.Name = "vendorLabel";
            this.vendorLabel.Size = new System.Drawing.Size(122, 18);
            this.vendorLabel.TabIndex = 4;
            this.vendorLabel.Text = "Author:";
            this.vendorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // appClassLabel
            // 
            this.appClassLabel.Font = new System.Drawing.Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.appClassLabel.Location = new System.Drawing.Point(84, 45);
            this.appClassLabel.Name = "appClassLabel";
            this.appClassLabel.Size = new System.Drawing.Size(122, 18);
            this.appClassLabel.TabIndex = 5;
            this.appClassLabel.Text = "Application Category:";
            this.appClassLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // webSearchLink
            // 
            this.webSearchLink.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.webSearchLink.Location = new System.Drawing.Point(12, 298);
            this.webSearchLink.Name = "webSearchLink";
            this.webSearchLink.Size = new System.Drawing.Size(534, 15);
            this.webSearchLink.TabIndex = 5;
            this.webSearchLink.TabStop = true;
            this.webSearchLink.Text = "Search the web for information on this application.";
            this.webSearchLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.webSearchLink_LinkClicked);
            // 
            // okButton
            // 
            this.okButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.okButton.BackColor = System.Drawing.Color.LightGray;
            this.okButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.okButton.Location = new System.Drawing.Point(553, 308);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "&Close";
            this.okButton.UseVisualStyleBackColor = false;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // componentsListView
            // 
            this.componentsListView.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.componentsListView.Columns.AddRange(new ColumnHeader[] {
            this.typeHeader,
            nameHeader });
            this.componentsListView.Location = new System.Drawing.Point(12, 107);
            this.componentsListView.Name = "componentsListView";
            this.componentsListView.Size = new System.Drawing.Size(616, 182);
            this.componentsListView.TabIndex = 4;
            this.componentsListView.TabStop = false;
            this.componentsListView.UseCompatibleStateImageBehavior = false;
            this.componentsListView.View = System.Windows.Forms.View.Details;
            // 
            // typeHeader
            // 
            this.typeHeader.Text = "Type";
            this.typeHeader.Width = 98;
            // 
            // appNameLink
            // 
            this.appNameLink.AutoSize = true;
            this.appNameLink.LinkArea = new LinkArea(0, 0);
            this.appNameLink.Location = new System.Drawing.Point(202, 11);
            this.appNameLink.Name = "appNameLink";
            this.appNameLink.Size = new System.Drawing.Size(60, 14);
            this.appNameLink.TabIndex = 1;
            this.appNameLink.Text = "(unknown)";
            this.appNameLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.appNameLink_LinkClicked);
            // 
            // vendorLink
            // 
            this.vendorLink.AutoSize = true;
            this.vendorLink.LinkArea = new LinkArea(0, 0);
            this.vendorLink.Location = new System.Drawing.Point(202, 29);
            this.vendorLink.Name = "vendorLink";
            this.vendorLink.Size = new System.Drawing.Size(60, 14);
            this.vendorLink.TabIndex = 2;
            this.vendorLink.Text = "(unknown)";
            // 
            // infoIcon
            // 
            this.infoIcon.Image = ((Image)(global::SpyCatcher.Properties.Resources.hdr_info));
            this.infoIcon.Location = new System.Drawing.Point(12, 9);
            this.infoIcon.Name = "infoIcon";
            this.infoIcon.Size = new System.Drawing.Size(66, 66);
            this.infoIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.infoIcon.TabIndex = 17;
            this.infoIcon.TabStop = false;
            // 
            // helpLink
            // 
            this.helpLink.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.helpLink.AutoSize = true;
            this.helpLink.Location = new System.Drawing.Point(12, 319);
            this.helpLink.Name = "helpLink";
            this.helpLink.Size = new System.Drawing.Size(28, 14);
            this.helpLink.TabIndex = 6;
            this.helpLink.TabStop = true;
            this.helpLink.Text = "Help";
            this.helpLink.VisitedLinkColor = System.Drawing.Color.Blue;
            this.helpLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.helpLink_LinkClicked);
            // 
            // whyBlockedLink
            // 
            this.whyBlockedLink.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.whyBlockedLink.AutoSize = true;
            this.whyBlockedLink.Location = new System.Drawing.Point(298, 72);
            this.whyBlockedLink.Name = "whyBlockedLink";
            this.whyBlockedLink.Size = new System.Drawing.Size(334, 14);
            this.whyBlockedLink.TabIndex = 18;
            this.whyBlockedLink.TabStop = true;
            this.whyBlockedLink.Text = "Why are there any existing traces of applications with Block policy?";
            this.whyBlockedLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.whyBlockedLink_LinkClicked);
            // 
            // classLabel
            // 
            this.classLabel.AutoSize = true;
            this.classLabel.Location = new System.Drawing.Point(202, 47);
            this.classLabel.Name = "classLabel";
            this.classLabel.Size = new System.Drawing.Size(60, 14);
            this.classLabel.TabIndex = 19;
            this.classLabel.Text = "(unknown)";
            // 
            // FingerprintInfoDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(645, 342);
            this.Controls.Add(this.classLabel);
            this.Controls.Add(this.whyBlockedLink);
            this.Controls.Add(this.helpLink);
            this.Controls.Add(this.infoIcon);
            this.Controls.Add(this.vendorLink);
            this.Controls.Add(this.appNameLink);
            this.Controls.Add(this.componentsListView);
            this.Controls.Add(this.webSearchLink);
            this.Controls.Add(label1);
            this.Controls.Add(this.appClassLabel);
            this.Controls.Add(this.vendorLabel);
            this.Controls.Add(this.appNameLabel);
            this.Controls.Add(this.okButton);
            this.Font = new System.Drawing.Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 320);
            this.Name = "FingerprintInfoDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "SpyCatcher - Signature Information";
            this.Load += new EventHandler(this.FingerprintInfoDlg_Load);
            ((System.ComponentModel.ISupportInitialize)(this.infoIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
