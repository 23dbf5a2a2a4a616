/*
 * Shows and sets the tracking cookie policy held in Program.CookiePolicy, and lists the known
 * applications that carry the tracking cookie class. The constructor builds the controls and opens
 * the known-application store. Each time the page becomes visible, OnVisibleChanged checks the
 * radio button of the stored policy and then refills the list. Picking a radio button writes the
 * policy back through policyRadio_CheckedChanged, which leaves the stored policy alone when it
 * already matches what is shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Mideto.ProtectorSvc.Interop;

namespace SpyCatcher
{
    /// <summary>
    /// The Cookie Manager, under Tools: the policy for tracking cookies (application class 42),
    /// which the responders answer cookie queries from, and the tracking cookies SpyCatcher
    /// recognizes. The responders know only Allow and Deny (anything else blocks), so those are the
    /// two choices. Both are read again each time the page is shown.
    /// </summary>
    public class SubPanel_CookieManager : SCSubPanel
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label staticHeaderText;
        private System.Windows.Forms.GroupBox policyGroup;
        private System.Windows.Forms.RadioButton allowRadio;
        private System.Windows.Forms.RadioButton blockRadio;
        private System.Windows.Forms.Label cookieListLabel;
        private System.Windows.Forms.ListView cookieListView;
        private System.Windows.Forms.ColumnHeader colCookie;
        private System.Windows.Forms.ColumnHeader colVendor;
        private System.Windows.Forms.LinkLabel helpLink;

        // Application class of tracking cookies
        private const uint TrackingCookieAppClassId = 42;

        //Interface to services
        private KnownAppStore knownAppStore = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.staticHeaderText = new System.Windows.Forms.Label();
            this.policyGroup = new System.Windows.Forms.GroupBox();
            this.allowRadio = new System.Windows.Forms.RadioButton();
            this.blockRadio = new System.Windows.Forms.RadioButton();
            this.cookieListLabel = new System.Windows.Forms.Label();
            this.cookieListView = new System.Windows.Forms.ListView();
            this.colCookie = new System.Windows.Forms.ColumnHeader();
            this.colVendor = new System.Windows.Forms.ColumnHeader();
            this.helpLink = new System.Windows.Forms.LinkLabel();
            this.policyGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // staticHeaderText
            // 
            this.staticHeaderText.Location = new System.Drawing.Point(13, 52);
            this.staticHeaderText.Name = "staticHeaderText";
            this.staticHeaderText.Size = new System.Drawing.Size(400, 58);
            this.staticHeaderText.TabIndex = 1;
            this.staticHeaderText.Text = "Tracking cookies let web sites follow you from site to site.  Here you can choose w" +
                "hether SpyCatcher allows or blocks the tracking cookies it recognizes.";
            // 
            // policyGroup
            // 
            this.policyGroup.Controls.Add(this.allowRadio);
            this.policyGroup.Controls.Add(this.blockRadio);
            this.policyGroup.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.policyGroup.Location = new System.Drawing.Point(16, 112);
            this.policyGroup.Name = "policyGroup";
            this.policyGroup.Size = new System.Drawing.Size(397, 76);
            this.policyGroup.TabIndex = 2;
            this.policyGroup.TabStop = false;
            this.policyGroup.Text = "Cookie Policy";
            // 
            // allowRadio
            // 
            this.allowRadio.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.allowRadio.Location = new System.Drawing.Point(12, 22);
            this.allowRadio.Name = "allowRadio";
            this.allowRadio.Size = new System.Drawing.Size(375, 22);
            this.allowRadio.TabIndex = 0;
            this.allowRadio.Text = "Allow tracking cookies";
            this.allowRadio.CheckedChanged += new System.EventHandler(this.policyRadio_CheckedChanged);
            // 
            // blockRadio
            // 
            this.blockRadio.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.blockRadio.Location = new System.Drawing.Point(12, 46);
            this.blockRadio.Name = "blockRadio";
            this.blockRadio.Size = new System.Drawing.Size(375, 22);
            this.blockRadio.TabIndex = 1;
            this.blockRadio.Text = "Block tracking cookies";
            this.blockRadio.CheckedChanged += new System.EventHandler(this.policyRadio_CheckedChanged);
            // 
            // cookieListLabel
            // 
            this.cookieListLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cookieListLabel.Location = new System.Drawing.Point(13, 198);
            this.cookieListLabel.Name = "cookieListLabel";
            this.cookieListLabel.Size = new System.Drawing.Size(400, 20);
            this.cookieListLabel.TabIndex = 3;
            this.cookieListLabel.Text = "Recognized Tracking Cookies";
            // 
            // cookieListView
            // 
            this.cookieListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colCookie,
            this.colVendor});
            this.cookieListView.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cookieListView.FullRowSelect = true;
            this.cookieListView.Location = new System.Drawing.Point(16, 220);
            this.cookieListView.MultiSelect = false;
            this.cookieListView.Name = "cookieListView";
            this.cookieListView.Size = new System.Drawing.Size(397, 196);
            this.cookieListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.cookieListView.TabIndex = 4;
            this.cookieListView.UseCompatibleStateImageBehavior = false;
            this.cookieListView.View = System.Windows.Forms.View.Details;
            // 
            // colCookie
            // 
            this.colCookie.Text = "Cookie";
            this.colCookie.Width = 200;
            // 
            // colVendor
            // 
            this.colVendor.Text = "Vendor";
            this.colVendor.Width = 175;
            // 
            // helpLink
            // 
            this.helpLink.Location = new System.Drawing.Point(13, 424);
            this.helpLink.Name = "helpLink";
            this.helpLink.Size = new System.Drawing.Size(100, 20);
            this.helpLink.TabIndex = 5;
            this.helpLink.TabStop = true;
            this.helpLink.Text = "Help";
            this.helpLink.VisitedLinkColor = System.Drawing.Color.Blue;
            this.helpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.helpLink_LinkClicked);
            // 
            // SubPanel_CookieManager
            // 
            this.Controls.Add(this.staticHeaderText);
            this.Controls.Add(this.policyGroup);
            this.Controls.Add(this.cookieListLabel);
            this.Controls.Add(this.cookieListView);
            this.Controls.Add(this.helpLink);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "SubPanel_CookieManager";
            this.policyGroup.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        public SubPanel_CookieManager()
        {
            InitializeComponent();

            subPanelHdr.SetLinkText("Tools", "Cookie Manager");
            subPanelHdr.ImgLeft = Properties.Resources.subhdr_cookie;

            // A failing store is logged, not rethrown, so the page still builds; the list then
            // shows an error row.
            try
            {
                // On failure the field stays null. FillCookieList's first call on it then throws,
                // and its catch turns that into the error row.
                knownAppStore = new KnownAppStoreClass();
            }
            catch (Exception ex)
            {
                LogEntry entry = new LogEntry(LogEntry.EntryType.Error, "Cookie Manager failure: " + ex.Message);
                Program.LogFile.Write(entry);
            }
        }

        protected override void HdrLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The breadcrumb's parent is Tools, so its link returns to the Tools page.
            Program.MainForm.GotoPage_Tools();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible)
            {
                // Policy and list are both read again on every show, not kept from the last time
                // the page was open.
                ShowCookiePolicy();
                FillCookieList();
            }
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Checks the button of the current policy. Any policy other than Allow is answered with
        /// Block, so it shows as Block.
        /// </summary>
        private void ShowCookiePolicy()
        {
            try
            {
                if (Program.CookiePolicy == PrivilegeType.Allow)
                    allowRadio.Checked = true;
                else
                    blockRadio.Checked = true;
            }
            catch (Exception ex)
            {
                // With the policy unreadable, neither button is left checked, so the page shows no
                // choice instead of a stale one.
                allowRadio.Checked = false;
                blockRadio.Checked = false;
                LogEntry entry = new LogEntry(LogEntry.EntryType.Error, "Error reading cookie policy: " + ex.Message);
                Program.LogFile.Write(entry);
            }
        }

        /// <summary>
        /// Lists the known applications that have the tracking cookie class among their classes.
        /// </summary>
        private void FillCookieList()
        {
            // Clearing first keeps rows from piling up across repeated shows.
            cookieListView.Items.Clear();
            try
            {
                uint[] appIds;
                knownAppStore.GetApplicationIdentifiers(out appIds);

                foreach (uint appId in appIds)
                {
                    AppInfo appInfo = knownAppStore.GetAppInfo(appId);
                    // Example: "7; 42;;42" splits into "7", " 42", "42" (the empty entry is
                    // dropped). " 42" trims to "42" and matches, and the break stops at one row
                    // per application even if the class repeats.
                    String[] classIDStrings = appInfo.appClassIDs.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (String classIDString in classIDStrings)
                    {
                        if (classIDString.Trim() == TrackingCookieAppClassId.ToString())
                        {
                            ListViewItem item = cookieListView.Items.Add(appInfo.name);
                            // The Vendor column shows the application's author field.
                            item.SubItems.Add(appInfo.author);
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Rows added before the failure are cleared, so only the error row remains.
                cookieListView.Items.Clear();
                cookieListView.Items.Add("*** ERROR: Attempt to retrieve Tracking Cookies failed.");
            }
        }

        #region Event Handlers

        /// <summary>
        /// Sets the policy when the user picks the other button. Showing the current policy also
        /// checks a button, but then the policy is already the one shown and nothing is set.
        /// </summary>
        private void policyRadio_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radio = (RadioButton)sender;
            // Switching buttons also raises this for the button being unchecked. Only the newly
            // checked one is acted on.
            if (!radio.Checked)
                return;

            PrivilegeType newPolicy = (radio == allowRadio) ? PrivilegeType.Allow : PrivilegeType.Deny;
            try
            {
                PrivilegeType curPolicy = Program.CookiePolicy;
                // Deny is not written over a policy that is neither Allow nor Deny, because such a
                // policy already shows as Block. Example: a stored PermissiveAsk checks
                // blockRadio, so newPolicy is Deny and curPolicy is not Allow, and nothing is
                // written. This holds even when the user clicks Block.
                if (curPolicy == newPolicy || (newPolicy == PrivilegeType.Deny && curPolicy != PrivilegeType.Allow))
                    return;

                Program.CookiePolicy = newPolicy;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error changing cookie policy: " + ex.Message, "SpyCatcher");
                // Re-checks the button of the stored policy. If the policy reads back, that check
                // raises this handler again, which finds the policy already matching and returns.
                ShowCookiePolicy();
            }
        }

        private void helpLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens help on the recognized-cookies topic.
            Program.ShowHelp(HelpContextID.RecognizedCookiesFoundPage);
        }

        #endregion
    }
}
