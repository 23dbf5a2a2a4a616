/*
 * Lists the vendors held by a vendor store, shows each vendor's execution policy as text and an
 * icon, and lets the user view vendor details or change a policy. The constructor creates the
 * store and execution manager, subscribes to their events and fills the list. Events that arrive
 * off the UI thread are marshalled with BeginInvoke before rows are touched. A policy change is
 * confirmed in a dialog, then applied on a BackgroundWorker; the button stays disabled until the
 * worker finishes and its result message is shown. A single modeless help dialog is kept and is
 * closed when the panel is hidden.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Mideto.ProtectorSvc.Interop;

namespace SpyCatcher
{
    public class SubPanel_VendorPolicy : SCSubPanel
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label staticHeaderText;
        private System.Windows.Forms.ListView vendorListView;
        private System.Windows.Forms.Button infoButton;
        private System.Windows.Forms.Button changePolicyButton;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.LinkLabel policyHelpLink;

        /// <summary>
        /// Both stay null if construction fails in the constructor;
        /// vendorListView_SelectedIndexChanged checks vendorExecMgr before using it.
        /// </summary>
        VendorStore vendorStore = null;
        VendorExecuteMgr vendorExecMgr = null;
        PolicyHelpDlg helpDlg = null;

        /// <summary>
        /// Set up before the list is filled, because the selection handler reads IsBusy from it.
        /// </summary>
        BackgroundWorker changePolicyThread;
        string changePolicyText;
        /// <summary>
        /// changePolicyText keeps the button's designer caption so the completion handler can
        /// restore it after showing the in-progress caption.
        /// </summary>
        string changePolicyTextInProgress;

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
            this.label1 = new System.Windows.Forms.Label();
            this.changePolicyButton = new System.Windows.Forms.Button();
            this.staticHeaderText = new System.Windows.Forms.Label();
            this.vendorListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.infoButton = new System.Windows.Forms.Button();
            this.policyHelpLink = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.DarkBlue;
            this.label1.Location = new System.Drawing.Point(18, 122);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(394, 26);
            this.label1.TabIndex = 14;
            this.label1.Text = "Vendors Found on this System";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // changePolicyButton
            // 
            this.changePolicyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.changePolicyButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(200)))), ((int)(((byte)(220)))));
            this.changePolicyButton.Enabled = false;
            this.changePolicyButton.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.changePolicyButton.Location = new System.Drawing.Point(237, 425);
            this.changePolicyButton.Name = "changePolicyButton";
            this.changePolicyButton.Size = new System.Drawing.Size(176, 24);
            this.changePolicyButton.TabIndex = 5;
            this.changePolicyButton.Text = "Change Policy...";
            this.changePolicyButton.UseVisualStyleBackColor = false;
            this.changePolicyButton.Click += new System.EventHandler(this.changePolicyButton_Click);
            // 
            // staticHeaderText
            // 
            this.staticHeaderText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.staticHeaderText.Location = new System.Drawing.Point(19, 50);
            this.staticHeaderText.Name = "staticHeaderText";
            this.staticHeaderText.Size = new System.Drawing.Size(394, 53);
            this.staticHeaderText.TabIndex = 1;
            this.staticHeaderText.Text = "Here you can set whether or not to let programs run based on who they came from.  The action you choose for a Vendor will apply to all software that is digitally signed by that Vendor.";
            // 
            // vendorListView
            // 
            this.vendorListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vendorListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.vendorListView.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vendorListView.FullRowSelect = true;
            this.vendorListView.HideSelection = false;
            this.vendorListView.Location = new System.Drawing.Point(19, 150);
            this.vendorListView.MultiSelect = false;
            this.vendorListView.Name = "vendorListView";
            this.vendorListView.Size = new System.Drawing.Size(394, 269);
            this.vendorListView.TabIndex = 3;
            this.vendorListView.UseCompatibleStateImageBehavior = false;
            this.vendorListView.View = System.Windows.Forms.View.Details;
            this.vendorListView.SelectedIndexChanged += new System.EventHandler(this.vendorListView_SelectedIndexChanged);
            this.vendorListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.vendorListView_ColumnClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Certified Vendor";
            this.columnHeader1.Width = 306;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Policy";
            this.columnHeader2.Width = 81;
            // 
            // infoButton
            // 
            this.infoButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.infoButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(200)))), ((int)(((byte)(220)))));
            this.infoButton.Enabled = false;
            this.infoButton.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.infoButton.Location = new System.Drawing.Point(19, 425);
            this.infoButton.Name = "infoButton";
            this.infoButton.Size = new System.Drawing.Size(112, 24);
            this.infoButton.TabIndex = 4;
            this.infoButton.Text = "Get Info...";
            this.infoButton.UseVisualStyleBackColor = false;
            this.infoButton.Click += new System.EventHandler(this.infoButton_Click);
            // 
            // policyHelpLink
            // 
            this.policyHelpLink.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.policyHelpLink.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.policyHelpLink.LinkArea = new System.Windows.Forms.LinkArea(0, 29);
            this.policyHelpLink.Location = new System.Drawing.Point(206, 103);
            this.policyHelpLink.Name = "policyHelpLink";
            this.policyHelpLink.Size = new System.Drawing.Size(207, 17);
            this.policyHelpLink.TabIndex = 2;
            this.policyHelpLink.TabStop = true;
            this.policyHelpLink.Text = "What does each \"policy\" mean?";
            this.policyHelpLink.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.policyHelpLink.VisitedLinkColor = System.Drawing.Color.Blue;
            this.policyHelpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.policyHelpLink_LinkClicked);
            // 
            // SubPanel_VendorPolicy
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.policyHelpLink);
            this.Controls.Add(this.infoButton);
            this.Controls.Add(this.changePolicyButton);
            this.Controls.Add(this.vendorListView);
            this.Controls.Add(this.staticHeaderText);
            this.Controls.Add(this.label1);
            this.Name = "SubPanel_VendorPolicy";
            this.VisibleChanged += new System.EventHandler(this.SubPanel_VendorPolicy_VisibleChanged);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.staticHeaderText, 0);
            this.Controls.SetChildIndex(this.vendorListView, 0);
            this.Controls.SetChildIndex(this.subPanelHdr, 0);
            this.Controls.SetChildIndex(this.changePolicyButton, 0);
            this.Controls.SetChildIndex(this.infoButton, 0);
            this.Controls.SetChildIndex(this.policyHelpLink, 0);
            this.ResumeLayout(false);
        }

        #endregion

        #region Backgroud Thread for Changing Policy

        void InitChangePolicyThread()
        {
            changePolicyText = changePolicyButton.Text;
            changePolicyTextInProgress = "Changing...";

            changePolicyThread = new BackgroundWorker();
            changePolicyThread.DoWork += new DoWorkEventHandler(changePolicyThread_DoWork);
            changePolicyThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(changePolicyThread_RunWorkerCompleted);
        }

        /// <summary>
        /// BackgroundWorker raises this on the UI thread in WinForms, so controls can be updated
        /// directly. e.Result is null on success, or a message string from DoWork.
        /// </summary>
        void changePolicyThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            changePolicyButton.Text = changePolicyText;
            // Enabled again only for a selected vendor whose policy may be changed.
            vendorListView_SelectedIndexChanged(this, EventArgs.Empty);

            if (e.Result != null)
            {
                string errmsg = e.Result as string;
                if (!String.IsNullOrEmpty(errmsg))
                    ActiveUserMessageBox.Show(ParentForm, errmsg, "SpyCatcher: Change Policy");
            }
        }

        /// <summary>
        /// Carries the vendor name and chosen privilege from the UI thread into the worker.
        /// </summary>
        class ChangePolicyParams
        {
            public string vendor;
            public PrivilegeType privilege;
        }

        /// <summary>
        /// Runs off the UI thread. After the policy is set, a Deny change also asks the manager
        /// whether unwanted modules are still loaded, and a non-empty answer becomes a restart
        /// message. Every exception is turned into a result string so that the completion handler
        /// reports it.
        /// </summary>
        void changePolicyThread_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                ChangePolicyParams parms = e.Argument as ChangePolicyParams;
                // An argument of any other type makes the worker do nothing.
                if (parms == null)
                    return;

                GuiUtilities.VendorExecution_SetPolicyFully(parms.vendor, parms.privilege);

                if (parms.privilege == PrivilegeType.Deny)
                {
                    string[] programs = vendorExecMgr.GetUnwantedModulesInMemory(true, false);
                    if (programs != null && programs.Length > 0)
                    {
                        string result = "SpyCatcher is unable to terminate all of the software from this vendor that is currently running.  " +
                            "To do so, you should restart your system as soon as possible.";
                        e.Result = result;
                    }
                }
            }
            catch (Exception ex)
            {
                e.Result = "Error changing vendor policy: " + ex.Message;
            }
        }

        #endregion

        public SubPanel_VendorPolicy()
        {
            InitializeComponent();

            subPanelHdr.SetLinkText("Protection", "Vendor Policy");
            subPanelHdr.ImgLeft = Properties.Resources.subhdr_protect;

            vendorListView.SmallImageList = GuiUtilities.PolicyIconList;
            InitChangePolicyThread();

            // A failing store is logged; vendorExecMgr then stays null and no row can be chosen.
            try
            {
                // If the second constructor throws, vendorStore is set but vendorExecMgr stays
                // null.
                vendorStore = new VendorStoreClass();
                vendorExecMgr = new VendorExecuteMgrClass();

                // Rows follow the engine: new vendors and policy changes.
                vendorStore.VendorAdded += new _IVendorStoreEvents_VendorAddedEventHandler(VendorStore_VendorAdded);
                vendorExecMgr.PrivilegeChanged += new _IVendorExecuteMgrEvents_PrivilegeChangedEventHandler(vendorExecMgr_PrivilegeChanged);

                foreach (string vendorName in vendorStore.GetVendorNames())
                    AddVendorToListView(vendorName);
            }
            catch (Exception ex)
            {
                LogEntry entry = new LogEntry(LogEntry.EntryType.Error, "Vendor Policy Panel failure: " + ex.Message);
                Program.LogFile.Write(entry);
            }
        }

        protected override void HdrLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Program.MainForm.GotoPage_Protect();
        }

        /// <summary>
        /// Looks up the vendor's current privilege and maps it through GuiUtilities to a caption
        /// and an index into PolicyIconList, the list's image list.
        /// </summary>
        void AddVendorToListView(string vendorName)
        {
            PrivilegeType privilege = vendorExecMgr.GetPrivilege(vendorName);

            ListViewItem item = vendorListView.Items.Add(vendorName);
            string policyStr;
            int imgIndex;
            GuiUtilities.GetUiInfoForPolicy(privilege, out policyStr, out imgIndex);

            item.SubItems.Add(policyStr);
            item.ImageIndex = imgIndex;
        }

        private void vendorListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool hasSelection = (vendorExecMgr != null) && (vendorListView.SelectedItems.Count > 0);
            infoButton.Enabled = hasSelection;
            // The short-circuit && keeps CanChangePrivilege from running without a manager or a
            // selection. MultiSelect is off, so index 0 is the only selected row.
            changePolicyButton.Enabled = hasSelection && vendorExecMgr.CanChangePrivilege(vendorListView.SelectedItems[0].Text) && !changePolicyThread.IsBusy;
        }

        /// <summary>
        /// Nothing starts when the dialog is cancelled or the policy is left unchanged.
        /// RunWorkerAsync throws if the worker is still busy; the catch restores the button.
        /// </summary>
        private void changePolicyButton_Click(object sender, EventArgs e)
        {
            if (vendorListView.SelectedItems.Count != 1)
                return;

            PrivilegeType privilege = vendorExecMgr.GetPrivilege(vendorListView.SelectedItems[0].Text);

            using ChangePolicyDlg dlg = new ChangePolicyDlg(vendorListView.SelectedItems[0].Text);
            dlg.SubjectName = vendorListView.SelectedItems[0].Text;
            dlg.SelectedPolicy = privilege;
            if (dlg.ShowDialog(ParentForm) == DialogResult.OK)
            {
                // Maybe they didn't change the privilege
                if (dlg.SelectedPolicy == privilege)
                    return;

                changePolicyButton.Enabled = false;
                changePolicyButton.Text = changePolicyTextInProgress;

                try
                {
                    ChangePolicyParams parms = new ChangePolicyParams();
                    // SubjectName was set from the selected row, so this is that vendor's name.
                    parms.vendor = dlg.SubjectName;
                    parms.privilege = dlg.SelectedPolicy;

                    changePolicyThread.RunWorkerAsync(parms);
                }
                catch (Exception)
                {
                    changePolicyButton.Enabled = true;
                    changePolicyButton.Text = changePolicyText;
                }
            }
        }

        private void infoButton_Click(object sender, EventArgs e)
        {
            if (vendorListView.SelectedItems.Count < 1)
                return;

            string vendorName = vendorListView.SelectedItems[0].Text;
            using VendorInfoDlg dlg = new VendorInfoDlg(vendorName);
            dlg.ShowDialog(ParentForm);
        }

        /// <summary>
        /// A new sorter is built on every header click; assigning ListViewItemSorter re-sorts the
        /// list at once.
        /// </summary>
        private void vendorListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            vendorListView.ListViewItemSorter = new SorterByColumn(e.Column);
        }

        /// <summary>
        /// Reuses the open help dialog if there is one; otherwise creates a new modeless, topmost
        /// dialog owned by the parent form.
        /// </summary>
        private void policyHelpLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (helpDlg == null)
            {
                helpDlg = new PolicyHelpDlg(true);
                helpDlg.FormClosed += new FormClosedEventHandler(helpDlg_FormClosed);
                helpDlg.TopMost = true;
            }
            helpDlg.Show(ParentForm);
        }

        /// <summary>
        /// Clearing the reference makes the next link click build a fresh dialog.
        /// </summary>
        void helpDlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            helpDlg = null;
        }

        private void SubPanel_VendorPolicy_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible)
            {
                if (helpDlg != null)
                {
                    // Close disposes the modeless dialog and raises FormClosed, which nulls
                    // the field.
                    helpDlg.Close();
                    helpDlg = null;
                }
            }
        }

        delegate void PrivilegeChangedDelegate(string vendorName, PrivilegeType newPrivilege);
        /// <summary>
        /// Finds the row by its item text only, not by subitems, and ignores vendors that are not
        /// listed. The icon is always updated; the caption only when the row has its policy column.
        /// </summary>
        void PrivilegeChanged(string vendorName, PrivilegeType newPrivilege)
        {
            ListViewItem item = vendorListView.FindItemWithText(vendorName, false, 0, false);
            if (item == null)
                return;

            string policyStr;
            int imgIndex;
            GuiUtilities.GetUiInfoForPolicy(newPrivilege, out policyStr, out imgIndex);
            item.ImageIndex = imgIndex;

            if (item.SubItems.Count == 2)
                item.SubItems[1].Text = policyStr;
        }

        /// <summary>
        /// Manager events may arrive on another thread; BeginInvoke queues the update to the UI
        /// thread without waiting for it.
        /// </summary>
        private void vendorExecMgr_PrivilegeChanged(string vendorName, PrivilegeType newPrivilege)
        {
            if (InvokeRequired)
            {
                PrivilegeChangedDelegate handler = new PrivilegeChangedDelegate(PrivilegeChanged);
                BeginInvoke(handler, vendorName, newPrivilege);
            }
            else
                PrivilegeChanged(vendorName, newPrivilege);
        }

        delegate void VendorAddedDelegate(string vendorName);
        void VendorAdded(string vendorName)
        {
            AddVendorToListView(vendorName);
        }

        /// <summary>
        /// Same marshalling for vendors added to the store; each one becomes a new row.
        /// </summary>
        private void VendorStore_VendorAdded(string vendorName)
        {
            if (InvokeRequired)
            {
                VendorAddedDelegate handler = new VendorAddedDelegate(VendorAdded);
                BeginInvoke(handler, vendorName);
            }
            else
                VendorAdded(vendorName);
        }
        
    }
}
