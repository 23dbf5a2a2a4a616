/*
 * Lists the protection engine's known applications and lets the user inspect them, change their
 * policy, or remove them. The constructor builds the engine's interop objects in
 * CreateProtectorElements and then fills the list view from the store. Engine events can arrive on
 * other threads, so each subscribed handler reposts itself to the UI thread with BeginInvoke and
 * then calls a private worker that updates the list. Deleting either starts an asynchronous
 * uninstall, remembered in appBeingUninstalled until a completion or failure event calls
 * RemoveTraces, or calls RemoveTraces at once. The help dialog is modeless and one instance is
 * reused until it closes or the panel is hidden.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Mideto.ProtectorSvc.Interop;
using Mideto.ProgressDialog.Interop;

namespace SpyCatcher
{
    public partial class SubPanel_ApplicationPolicy : SCSubPanel
    {
        /// <summary>
        /// Supplies the application IDs and AppInfo records; its KnownAppAdded and component events
        /// drive row insertion and status updates.
        /// </summary>
        private KnownAppStore knownAppStore;
        /// <summary>
        /// Looks up install info by product code and runs uninstalls, whose results arrive only
        /// through the UninstallComplete and UninstallFailed events.
        /// </summary>
        private ComponentStore componentStore;
        /// <summary>
        /// ID of the application whose uninstall is in progress, or 0 when none is;
        /// deleteButton_Click sets it and disables deleteButton, and the completion handlers read
        /// it, clear it and re-enable the button.
        /// </summary>
        private uint appBeingUninstalled;
        /// <summary>
        /// Answers whether an application's privilege can change, raises PrivilegeChanged, and
        /// scans memory for unwanted modules after a block.
        /// </summary>
        private KnownAppExecuteMgr knownAppExecMgr;
        /// <summary>
        /// The one modeless help dialog, or null when none is open; cleared by its FormClosed event
        /// and when the panel is hidden.
        /// </summary>
        private PolicyHelpDlg helpDlg;

        public SubPanel_ApplicationPolicy()
        {
            // Zero marks that no uninstall is pending.
            appBeingUninstalled = 0;
            
            // The designer controls must exist before the header and the delete button are
            // configured below.
            InitializeComponent();

            subPanelHdr.SetLinkText("Protection", "Application Policy");
            subPanelHdr.ImgLeft = Properties.Resources.subhdr_protect;
            deleteButton.Image = Properties.Resources.policy_block.ToBitmap();
            deleteButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // The store objects must exist before FillKnownAppList queries knownAppStore, and
            // subscribing here lets rows follow engine changes from the start.
            CreateProtectorElements();
            FillKnownAppList();
        }

        private void CreateProtectorElements()
        {
            knownAppStore = new KnownAppStoreClass();
            componentStore = new ComponentStoreClass();
            knownAppExecMgr = new KnownAppExecuteMgrClass();

            // Rows follow the engine: policy changes, new apps, components seen, uninstalls.
            knownAppExecMgr.PrivilegeChanged += new _IKnownAppExecuteMgrEvents_PrivilegeChangedEventHandler(KnownAppExecMgr_PrivilegeChanged);
            knownAppStore.KnownAppAdded += new _IKnownAppStoreEvents_KnownAppAddedEventHandler(KnownAppStore_KnownAppAdded);
            knownAppStore.KnownAppComponentEncountered += new _IKnownAppStoreEvents_KnownAppComponentEncounteredEventHandler(KnownAppStore_KnownAppComponentEncountered);
            // Both uninstall outcomes are handled because each one must clear appBeingUninstalled
            // and re-enable deleteButton.
            componentStore.UninstallComplete += new _IComponentStoreEvents_UninstallCompleteEventHandler(componentStore_UninstallComplete);
            componentStore.UninstallFailed += new _IComponentStoreEvents_UninstallFailedEventHandler(componentStore_UninstallFailed);
        }

        public override void SetupPanel()
        {
            base.SetupPanel();
        }

        private delegate void UninstallFailedDelegate(string productCode, int errorCode, string reason);
        /// <summary>
        /// UI-thread worker for a failed uninstall: it reports the reason and then still offers to
        /// delete what the application left behind. Exceptions are shown in a message box rather
        /// than passed on.
        /// </summary>
        private void UninstallFailed(string productCode, int errorCode, string reason)
        {
            try
            {
                // Copied before the field is reset, because RemoveTraces below still needs the ID.
                uint appID = appBeingUninstalled;

                appBeingUninstalled = 0;
                deleteButton.Enabled = true;

                ActiveUserMessageBox.Show(
                    this.Parent,
                    "Error uninstalling product. Reason: " + reason, "SpyCatcher");

                // A failed uninstall can still leave components, so traces are offered for
                // deletion anyway.
                RemoveTraces(appID);
            }
            catch (Exception ex)
            {
                ActiveUserMessageBox.Show(
                    this.Parent,
                    ex.Message, "SpyCatcher");
            }
        }
        /// <summary>
        /// When raised off the UI thread, posts UninstallFailed to the UI thread without waiting
        /// and returns; otherwise it runs the worker directly.
        /// </summary>
        private void componentStore_UninstallFailed(string productCode, int errorCode, string reason)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(
                    new UninstallFailedDelegate(UninstallFailed),
                    productCode, errorCode, reason);
                return;
            }

            UninstallFailed(productCode, errorCode, reason);
        }

        private delegate void UninstallCompleteDelegate(string productCode, uint uninstallExitCode);
        /// <summary>
        /// Same steps as UninstallFailed without the error message; the product code and exit code
        /// are not used.
        /// </summary>
        private void UninstallComplete(string productCode, uint uninstallExitCode)
        {
            try
            {
                uint appID = appBeingUninstalled;

                appBeingUninstalled = 0;
                deleteButton.Enabled = true;

                RemoveTraces(appID);
            }
            catch (Exception ex)
            {
                ActiveUserMessageBox.Show(
                    this.Parent,
                    ex.Message, "SpyCatcher");
            }
        }
        /// <summary>
        /// Same marshaling as componentStore_UninstallFailed, so list controls are touched only on
        /// the UI thread.
        /// </summary>
        private void componentStore_UninstallComplete(string productCode, uint uninstallExitCode)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(
                    new UninstallCompleteDelegate(UninstallComplete),
                    productCode, uninstallExitCode);
                return;
            }

            UninstallComplete(productCode, uninstallExitCode);
        }

        /// <summary>
        /// Replaces the list contents with every application ID the store returns. ExcludeClassId
        /// is set before FillWithApps so the fill uses it. On any exception the list is cleared and
        /// holds a single error row, so NumKnownAppsFound then returns 1.
        /// </summary>
        public void FillKnownAppList()
        {
            try
            {
                // Fill the list with all Known Applications.
                uint[] appIds;
                knownAppStore.GetApplicationIdentifiers(out appIds);

                knownAppListView.ExcludeClassId = 42;
                knownAppListView.FillWithApps(appIds);
            }
            catch (Exception)
            {
                knownAppListView.Items.Clear();
                knownAppListView.Items.Add("*** ERROR: Attempt to retrieve Known Applications failed.");

            }
        }
        /// <summary>
        /// The header link leads back to the Protect page.
        /// </summary>
        protected override void HdrLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Program.MainForm.GotoPage_Protect();
        }

        /// <summary>
        /// Get Info needs only a selection, while Change Policy and Delete also need the engine's
        /// CanChangePrivilege for the selected app. For example, a selected app whose privilege
        /// cannot change leaves Get Info enabled and the other two disabled. Any exception disables
        /// all three.
        /// </summary>
        private void knownAppListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                //  Some buttons can only be enabled if a selection has been made.
                bool enableButtons = (knownAppListView.SelectedItems.Count > 0);

                infoButton.Enabled = enableButtons;
                if (enableButtons)
                {
                    uint appID = knownAppListView.SelectedAppId;

                    // Reuses enableButtons, so the two buttons below follow the engine's answer
                    // only when something is selected.
                    enableButtons = knownAppExecMgr.CanChangePrivilege(appID);
                }

                changeActionButton.Enabled = enableButtons;
                deleteButton.Enabled = enableButtons;
            }
            catch (Exception)
            { 
                infoButton.Enabled = false;
                changeActionButton.Enabled = false;
                deleteButton.Enabled = false;
            }
        }

        /// <summary>
        /// Creates the help dialog on first click and shows the same instance on later clicks,
        /// owned by the parent form.
        /// </summary>
        private void policyHelpLink_LinkClicked(
            object sender,
            LinkLabelLinkClickedEventArgs e)
        {
            if (helpDlg == null)
            {
                helpDlg = new PolicyHelpDlg(false);
                // Nulling the field on close makes the next click build a new dialog instead of
                // showing a closed one.
                helpDlg.FormClosed += new FormClosedEventHandler(helpDlg_FormClosed);
                helpDlg.TopMost = true;
            }

            helpDlg.Show(this.ParentForm);
        }
        
        /// <summary>
        /// Needs exactly one selected row; with MultiSelect off the count is 0 or 1. The info
        /// dialog is modal and is disposed when the method ends.
        /// </summary>
        private void infoButton_Click(object sender, EventArgs e)
        {
            if (knownAppListView.SelectedItems.Count != 1)
            {
                // No item currently selected, shouldn't happen, but...
                infoButton.Enabled = false;
                return;
            }

            try
            {
                uint appID = knownAppListView.SelectedAppId;

                using FingerprintInfoDlg fingerprintInfoDlg = new FingerprintInfoDlg(appID);
                fingerprintInfoDlg.ShowDialog(this.ParentForm);
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    this.ParentForm,
                    "Error getting application information:  " + ex.Message, "SpyCatcher");
            }
        }

        /// <summary>
        /// Goes to the System Explorer page, named in the link text as the way to add applications.
        /// </summary>
        private void fingerprintAppLink_LinkClicked(
            object sender, LinkLabelLinkClickedEventArgs e)
        {
            Program.MainForm.GotoPage_SystemExplorer();
        }

        /// <summary>
        /// Shows ChangePolicyDlg preset to the current effective policy and returns on cancel or
        /// when the policy is unchanged. Otherwise it applies the new policy under a progress
        /// dialog and, for Deny, checks memory for leftovers. Every failure, including leftovers,
        /// ends in one message box.
        /// </summary>
        private void changeActionButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (knownAppListView.SelectedItems.Count != 1)
                {
                    // Nothing currently selected.
                    return;
                }

                uint appID = knownAppListView.SelectedAppId;

                // Captured before the dialog so the comparison after it can detect that nothing
                // changed.
                PrivilegeType prevPrivilege =
                    KnownAppListView.GetEffectivePolicy(appID);

                using ChangePolicyDlg changePolicyDlg = new ChangePolicyDlg(appID);

                changePolicyDlg.SubjectName = knownAppListView.SelectedItems[0].Text;
                changePolicyDlg.SelectedPolicy = prevPrivilege;

                if (changePolicyDlg.ShowDialog(this.ParentForm) != DialogResult.OK)
                {
                    // User cancelled
                    return;
                }

                if (changePolicyDlg.SelectedPolicy == prevPrivilege)
                {
                    // User didn't change anything.
                    return;
                }

                // The progress dialog is stopped in the finally below, so it closes even when
                // applying the policy or scanning throws.
                CProgressDlg progDlg = new CProgressDlgClass();

                progDlg.SetTitle("Please Wait");
                progDlg.SetLine(
                    1,
                    "Changing policy for application",
                    false,
                    0);
                // The owner window handle is passed as a 32-bit unsigned value.
                progDlg.StartProgressDialog(
                    (uint)this.Handle.ToInt32(),
                    null, //  no shell item
                    93,
                    0);

                try
                {
                    GuiUtilities.KnownAppExecution_SetPolicyFully(appID, changePolicyDlg.SelectedPolicy);

                    // Only a change to Deny triggers the memory scan.
                    if (changePolicyDlg.SelectedPolicy == PrivilegeType.Deny)
                    {
                        progDlg.SetLine(1, "Scanning memory for newly blocked application", false, 0);

                        // Look for modules in memory to confirm we've exorcised the process.
                        string[] unwantedMods = knownAppExecMgr.GetUnwantedModulesInMemory(
                            true, true);

                        // Null and empty both mean nothing was found; any module left raises an
                        // exception that the outer catch shows after the finally has closed the
                        // progress dialog.
                        if ((unwantedMods != null) &&
                            (unwantedMods.Length > 0))
                        {
                            throw new Exception(
@"SpyCatcher was unable to completely remove this application from memory.  In order to do so, you should restart your system.");
                        }
                    }
                }
                finally
                {
                    // Kept in its own try so a failure to stop the dialog cannot replace an
                    // exception from the policy change.
                    try
                    {
                        progDlg.StopProgressDialog();
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    this,
                    ex.Message, "SpyCatcher");
            }
        }

        /// <summary>
        /// When traces exist, shows the modal DeleteTracesDlg; on OK it either warns that a restart
        /// is needed or refreshes the row's status, and on cancel the row is left as it was. With
        /// no traces the status is set directly.
        /// </summary>
        private void RemoveTraces(uint appID)
        {
            if (KnownAppListView.AppTracesExist(appID))
            {
                using DeleteTracesDlg traceDlg = new DeleteTracesDlg(appID);

                if (traceDlg.ShowDialog(this.Parent) == DialogResult.OK)
                {
                    if (traceDlg.NeedReboot)
                    {
                        MessageBox.Show(
                            this.ParentForm,
                            "In order to finish cleaning up the application, you will need to restart the computer.",
                            "SpyCatcher");
                    }
                    else
                    {
                        knownAppListView.UpdateStatusDisplayForApp(appID);
                    }
                }
            }
            else
            {
                // Passes false, the opposite of the true that KnownAppComponentEncountered passes
                // when a component is seen.
                knownAppListView.UpdateStatusDisplayForApp(appID, false);
            }
        }

        /// <summary>
        /// Asks for confirmation when the app's policy is not Deny, with No as the default button.
        /// If the app has a product code with install info, it offers to run the uninstaller; on
        /// Yes it starts the uninstall and returns, leaving RemoveTraces to the completion
        /// handlers. Declining, missing install info, or UninstallProduct throwing all fall through
        /// to RemoveTraces here.
        /// </summary>
        private void deleteButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (knownAppListView.SelectedItems.Count != 1)
                {
                    // Nothing currently selected.
                    return;
                }

                uint appID = knownAppListView.SelectedAppId;

                if (KnownAppListView.GetEffectivePolicy(appID) != Mideto.ProtectorSvc.Interop.PrivilegeType.Deny)
                {
                    if (MessageBox.Show(this.ParentForm,
                        "The application you are about to remove does not have a policy of Block. Are you sure you want to remove it?", "SpyCatcher", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                    {
                        return;
                    }
                }
                AppInfo appInfo = knownAppStore.GetAppInfo(appID);

                InstallInfo installInfo;
                // An empty product code skips the install lookup through the short-circuit &&.
                if ((appInfo.productCode.Length > 0) &&
                    componentStore.GetInstallInfo(appInfo.productCode, out installInfo))
                {
                    // Display a Yes/No dialog box asking user if okay to run
                    // the uninstaller.
                    string dlgMessage =
                        "SpyCatcher has determined that the product called " +
                        installInfo.productName + ", published by " +
                        ((installInfo.publisher.Length > 0)
                            ? installInfo.publisher
                            : "<unknown>") +
                        ", copied some or all of these unwanted components to your computer as part of its installation. It is therefore recommended that this product be uninstalled. Is it OK to run the uninstaller for this product now?";

                    // Yes is the default button here, unlike the policy warning above.
                    DialogResult dlgResult = MessageBox.Show(
                        this, dlgMessage, "OK to Uninstall Application?",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button1);

                    if (dlgResult == DialogResult.Yes)
                    {
                        try
                        {
                            // Set before starting the uninstall; the completion handlers run later
                            // on the UI thread and read the field then.
                            deleteButton.Enabled = false;
                            appBeingUninstalled = appID;

                            componentStore.UninstallProduct(appInfo.productCode, false);
                            //  RemoveTraces not necessary here. Handled in OnUninstallFailed and OnUninstallComplete.

                            return;
                        }
                        catch (Exception ex)
                        {
                            // Restores the idle state when the uninstall could not start, then
                            // falls through to RemoveTraces below.
                            deleteButton.Enabled = true;
                            appBeingUninstalled = 0;

                            string errorMessage = "There was an error uninstalling the product. However, SpyCatcher will now offer to delete any remaining components of this unwanted application. Error details: " + ex.Message;

                            MessageBox.Show(this, errorMessage, "SpyCatcher");
                        }
                    }
                }

                // Reached only when no uninstall was started.
                RemoveTraces(appID);
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    this.ParentForm,
                    "Error attempting to remove application: " +
                    ex.Message, "SpyCatcher");
            }
        }

        private void helpDlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            helpDlg = null;
        }
        /// <summary>
        /// Hiding the panel closes the help dialog; becoming visible does nothing.
        /// </summary>
        private void SubPanel_ApplicationPolicy_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible == true)
                return;

            // If user navigates away, close the dialog.
            if (helpDlg != null)
            {
                // Close disposes the modeless dialog and raises FormClosed, which already nulls
                // the field; the null here keeps it consistent in any case.
                helpDlg.Close();
                helpDlg = null;
            }
        }

        private delegate void PrivilegeChangedDelegate(uint appId, PrivilegeType newPrivilege);

        /// <summary>
        /// UI-thread worker that updates the policy column and then refreshes the status for the
        /// app; exceptions are ignored.
        /// </summary>
        private void PrivilegeChanged(uint appId, PrivilegeType newPrivilege)
        {
            try
            {
                knownAppListView.UpdatePolicyDisplayForApp(appId, newPrivilege);
                knownAppListView.UpdateStatusDisplayForApp(appId);
            }
            catch (Exception)
            { }
        }

        private delegate void KnownAppAddedDelegate(uint appId);
        /// <summary>
        /// Looks up the row keyed by the ID's decimal string; the ListView string indexer returns
        /// null when no item has that key, so an ID already listed is not added twice. Errors go to
        /// the log file rather than to the user.
        /// </summary>
        private void KnownAppAdded(uint appId)
        {
            try
            {
                ListViewItem item = knownAppListView.Items[appId.ToString()];
                if (item != null)
                {
                    return; // Already in list.
                }

                knownAppListView.AddAppToListView(appId);
            }
            catch (Exception ex)
            {
                Program.LogFile.LogKnownAppAddedError(ex);
            }
        }

        private delegate void KnownAppComponentEncounteredDelegate(uint appId, ComponentType type, string name);
        /// <summary>
        /// Any component seen marks the app's status true; the component type and name are not
        /// used.
        /// </summary>
        private void KnownAppComponentEncountered(uint appId, ComponentType type, string name)
        {
            try
            {
                knownAppListView.UpdateStatusDisplayForApp(appId, true);
            }
            catch (Exception ex)
            {
                Program.LogFile.LogKnownAppComponentEncounteredError(ex);
            }
        }

        /// <summary>
        /// Same marshaling pattern as the uninstall handlers: post to the UI thread if needed,
        /// otherwise run the worker directly.
        /// </summary>
        private void KnownAppExecMgr_PrivilegeChanged(uint appID, PrivilegeType newPrivilege)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new PrivilegeChangedDelegate(PrivilegeChanged), appID, newPrivilege);
                return;
            }

            PrivilegeChanged(appID, newPrivilege);
        }

        private void KnownAppStore_KnownAppAdded(uint appID)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new KnownAppAddedDelegate(KnownAppAdded), appID);
                return;
            }

            KnownAppAdded(appID);
        }

        private void KnownAppStore_KnownAppComponentEncountered(
            uint appID,
            ComponentType type,
            string name)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new KnownAppComponentEncounteredDelegate(KnownAppComponentEncountered), appID, type, name);
                return;
            }

            KnownAppComponentEncountered(appID, type, name);
        }

        /// <summary>
        /// Counts list rows, so after a failed fill it counts the single error row.
        /// </summary>
        public int NumKnownAppsFound
        {
            get
            {
                return knownAppListView.Items.Count;
            }
        }

        /// <summary>
        /// Explains the Present column with a fixed message that points to the Get Info button.
        /// </summary>
        private void statusHelpLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            MessageBox.Show(this, @"Applications that are ""present"" have one or more traces in existence on your system. To view those traces, click the Get Info button.", "Present Definition");
        }
    }
}
