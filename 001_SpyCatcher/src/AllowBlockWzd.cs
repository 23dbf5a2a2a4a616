/*
 * A WinForms prompt that asks the user whether to allow or block something the protection service
 * has queried: a recognized application starting, a component from a certified vendor, or a
 * protected behavior by an unknown file or a recognized application. Four static entry points look
 * up the app name, category and vendor in the fingerprint and vendor stores, ignoring any lookup
 * failure. Each then builds the form through a chain of constructors that sets the block type, and
 * shows it modally. On Load the labels are rearranged to suit the block type. Allow or Block
 * records the choice, can store a lasting policy (creating a fingerprint first when no app id is
 * known), reports the answer to the privilege manager under the query key, and closes the form.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Mideto.ProtectorSvc.Interop;
using Component = Mideto.ProtectorSvc.Interop.Component;

namespace SpyCatcher
{
    /// <summary>
    /// The form stays open until DoAllowBlock or a results link closes it. The answer for the
    /// pending query is sent only from DoAllowBlock.
    /// </summary>
    public class AllowBlockWzd : Form
    {
        /// <summary>
        /// Pages of the wizard. GotoPanel shows exactly one of the three panels and records it in
        /// currentPanel, which help_LinkClicked reads to pick a help page.
        /// </summary>
        private enum AllowBlockPanel { AllowBlock, CreateFingerprint, Results }
        /// <summary>
        /// Selects the header text, the meaning of the two info rows, which label links to the
        /// behavior details, and the help page. KnownApp is the zero value, so it is in effect
        /// until a constructor or caller sets another type.
        /// </summary>
        public enum AllowBlockType { KnownApp, KnownVendor, DefaultBehavior, KnownAppBehavior }

        /// <summary>
        /// Set to true only by the CertifiedVendor setter and to false by the Vendor setter. It
        /// controls whether the include-vendor box can be enabled and whether a vendor policy is
        /// written.
        /// </summary>
        private bool vendorIsCertified;
        AllowBlockType blockType;
        AllowBlockPanel currentPanel;
        string resultMsg;
        /// <summary>
        /// Zero means the file has no fingerprint yet. DoAllowBlock then runs CreateFingerprintDlg
        /// to get an id before it stores any policy.
        /// </summary>
        uint questionedAppId;
        /// <summary>
        /// Set by the button handlers before DoAllowBlock runs. It then drives the policy level,
        /// the response type, the default category and the help page.
        /// </summary>
        bool userChoseAllow;
        /// <summary>
        /// Readonly, so only the behavior constructors can assign it. In the other prompts it keeps
        /// its default value.
        /// </summary>
        readonly ActionType questionedBehavior;
        string[] bhvParameters;
        string[] bhvValues;
        /// <summary>
        /// Compared with componentPath to decide whether the behavior header names a separate host
        /// file.
        /// </summary>
        string hostExecutable;
        private readonly string componentPath;
        /// <summary>
        /// productCode and relatedComponents are filled together by FillRelatedComponents and then
        /// reused.
        /// </summary>
        string productCode;
        Component[] relatedComponents;
        string vendor = "";
        /// <summary>
        /// Identifies the pending question when the answer is passed to
        /// privilegeMgr.PermissionDetermined.
        /// </summary>
        uint queryKey;
        IPrivilegeMgr privilegeMgr;
        /// <summary>
        /// Created in Load and used only to fill the category list.
        /// </summary>
        FingerprintDatabaseClass fDb;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox icon;
        private System.Windows.Forms.LinkLabel abInfoVendorName;
        private System.Windows.Forms.Label label123;
        private System.Windows.Forms.LinkLabel abInfoCategoryName;
        private System.Windows.Forms.Button blockButton;
        private System.Windows.Forms.Button allowButton;
        private System.Windows.Forms.CheckBox rememberCheckbox;
        private System.Windows.Forms.Label staticHeaderText;
        private System.Windows.Forms.Panel knownAppControls;
        private System.Windows.Forms.LinkLabel abMoreInfoLink;
        private System.Windows.Forms.Label abInfoCategoryLabel;
        private System.Windows.Forms.Panel panelAllowBlock;
        private System.Windows.Forms.Panel panelCreateFingerprint;
        private System.Windows.Forms.Label fpInfoFullPathLabel;
        private System.Windows.Forms.LinkLabel fpInfoFullPath;
        private System.Windows.Forms.LinkLabel fpInfoVendorName;
        private System.Windows.Forms.ComboBox categoryListBox;
        private System.Windows.Forms.Panel panelResults;
        private System.Windows.Forms.Button finishedButton;
        private System.Windows.Forms.LinkLabel fpInfoAppName;
        private System.Windows.Forms.Label abInfoAppLabel;
        private System.Windows.Forms.Label fpInfoVendorLabel;
        private System.Windows.Forms.LinkLabel resultLink1;
        private System.Windows.Forms.LinkLabel resultLink2;
        private System.Windows.Forms.Label fpInstructionText;
        private System.Windows.Forms.Label nameFieldLabel;
        private System.Windows.Forms.Label categoryLabel;
        private System.Windows.Forms.Label fpInfoAppLabel;
        private System.Windows.Forms.ComboBox nameComboBox;
        private System.Windows.Forms.TextBox nameField;
        private System.Windows.Forms.LinkLabel helpLink;
        private System.Windows.Forms.LinkLabel abInfoAppName;
        private System.Windows.Forms.CheckBox includeVendorCheckBox;

        /// <summary>
        /// Vendor precedence: the signer from the file's certificate, which marks the vendor as
        /// certified; otherwise the fingerprint's author when it is not empty; otherwise the
        /// trimmed company from the version info. An exception at any step leaves the remaining
        /// fields empty. For example, if the class id fails to parse, no vendor is looked up and
        /// the category label shows "(unknown)".
        /// </summary>
        public static void KnownAppExecutionDlg(IPrivilegeMgr mgr, uint queryKey, uint appId, string filename, string launchingExe)
        {
            string appName = "";
            string catName = "";
            string vendor = "";
            bool vendorIsCertified = false;

            try
            {
                FingerprintDatabase fDb = new FingerprintDatabaseClass();
                AppInfo appInfo = fDb.GetAppInfo(appId);
                appName = appInfo.name;

                // Only the first id of the semicolon-separated list is used, so "12;40" gives
                // classification 12. An empty list yields [""], uint.Parse throws, and the catch
                // skips the vendor lookup.
                string[] classIds = appInfo.appClassIDs.Split(new char[] { ';' });
                AppClass ac = fDb.get_AppClassification(uint.Parse(classIds[0]));
                catName = ac.name;

                VendorStoreClass vendorDb = new VendorStoreClass();
                CertificateInfo[] certInfoArray;
                bool chainValid;
                vendorDb.GetCertificateInfo(filename, out certInfoArray, out chainValid);
                if (certInfoArray.Length > 0)
                {
                    vendorIsCertified = true;
                    vendor = certInfoArray[0].vendorName;
                }
                else if (appInfo.author != string.Empty)
                {
                    vendor = appInfo.author;
                }
                else
                {
                    VersionInfo versInfo;
                    if (vendorDb.GetVersionInfo(filename, out versInfo))
                        if (versInfo.company != null)
                            vendor = versInfo.company.Trim();
                }
            }
            catch (Exception) { }

            using AllowBlockWzd dlg = new AllowBlockWzd(mgr, queryKey, filename, launchingExe, appId);
            // The vendor is assigned after the constructor has set BlockType, because both vendor
            // setters check blockType before writing the label.
            if (vendorIsCertified)
                dlg.CertifiedVendor = vendor;
            else
                dlg.Vendor = vendor;
            dlg.AppName = appName;
            dlg.CategoryName = catName;

            dlg.Text = "SpyCatcher: Application Policy";
            // ShowDialog returns only once the form closes; the using declaration then disposes
            // it.
            dlg.ShowDialog();
        }

        /// <summary>
        /// Shows the vendor's effective privilege as text in the category slot, or "(unknown)" when
        /// the vendor lookup fails or throws.
        /// </summary>
        public static void VendorExecutionDlg(IPrivilegeMgr mgr, uint queryKey, string certifiedVendor, string filename, string launcherExe)
        {
            string effect = "";
            try
            {
                FingerprintDatabase fDb = new FingerprintDatabaseClass();
                string iconFile;
                PrivilegeType effective_;
                bool hasOverride;

                if (fDb.GetVendorInformation(certifiedVendor, out iconFile, out effective_, out hasOverride))
                    effect = effective_.ToString();
            }
            catch (Exception) { }

            using AllowBlockWzd dlg = new AllowBlockWzd(mgr, queryKey, filename, launcherExe);
            // The four-argument constructor leaves the type at KnownApp. It has to be changed
            // here, before ShowDialog, because Load lays out the fields from blockType.
            dlg.BlockType = AllowBlockType.KnownVendor;
            // With no certified vendor the Vendor setter shows "(unknown)" and leaves
            // vendorIsCertified false, which keeps the include-vendor box disabled.
            if (!string.IsNullOrEmpty(certifiedVendor))
                dlg.CertifiedVendor = certifiedVendor;
            else
                dlg.Vendor = "";
            dlg.CategoryName = effect;

            dlg.Text = "SpyCatcher: Vendor Policy";
            dlg.ShowDialog();
        }

        /// <summary>
        /// No app id exists here, so the vendor comes only from the certificate or the version
        /// info; there is no author fallback. The constructor sets DefaultBehavior and stores the
        /// behavior data for the details popup.
        /// </summary>
        public static void DefaultBehaviorDlg(IPrivilegeMgr mgr, uint queryKey, ActionType action, string[] parameters, string[] values, string responsibleModule, string hostExe)
        {
            string vendor = "";
            bool vendorIsCertified = false;

            try
            {
                VendorStoreClass vendorDb = new VendorStoreClass();
                CertificateInfo[] certInfoArray;
                bool chainValid;
                vendorDb.GetCertificateInfo(responsibleModule, out certInfoArray, out chainValid);
                if (certInfoArray.Length > 0)
                {
                    vendorIsCertified = true;
                    vendor = certInfoArray[0].vendorName;
                }
                else
                {
                    VersionInfo versInfo;
                    if (vendorDb.GetVersionInfo(responsibleModule, out versInfo))
                        if (versInfo.company != null)
                            vendor = versInfo.company.Trim();
                }
            }
            catch (Exception) { }

            using AllowBlockWzd dlg = new AllowBlockWzd(mgr, queryKey, responsibleModule, hostExe, action, parameters, values);
            if (vendorIsCertified)
                dlg.CertifiedVendor = vendor;
            else
                dlg.Vendor = vendor;

            dlg.Text = "SpyCatcher: Behavior Policy";
            dlg.ShowDialog();
        }

        /// <summary>
        /// Uses the same lookups as KnownAppExecutionDlg. Under KnownAppBehavior the vendor setters
        /// store the vendor but leave its label alone, because Load reuses that label row for the
        /// behavior.
        /// </summary>
        public static void KnownAppBehaviorDlg(IPrivilegeMgr mgr, uint queryKey, uint appId, ActionType action, string[] parameters, string[] values, string filename, string hostExe)
        {
            string appName = "";
            string catName = "";
            string vendor = "";
            bool vendorIsCertified = false;

            try
            {
                FingerprintDatabase fDb = new FingerprintDatabaseClass();
                AppInfo appInfo = fDb.GetAppInfo(appId);
                appName = appInfo.name;

                string[] classIds = appInfo.appClassIDs.Split(new char[] { ';' });
                AppClass ac = fDb.get_AppClassification(uint.Parse(classIds[0]));
                catName = ac.name;

                VendorStoreClass vendorDb = new VendorStoreClass();
                CertificateInfo[] certInfoArray;
                bool chainValid;
                vendorDb.GetCertificateInfo(filename, out certInfoArray, out chainValid);
                if (certInfoArray.Length > 0)
                {
                    vendorIsCertified = true;
                    vendor = certInfoArray[0].vendorName;
                }
                else if (appInfo.author != string.Empty)
                {
                    vendor = appInfo.author;
                }
                else
                {
                    VersionInfo versInfo;
                    if (vendorDb.GetVersionInfo(filename, out versInfo))
                        if (versInfo.company != null)
                            vendor = versInfo.company.Trim();
                }
            }
            catch (Exception) { }

            using AllowBlockWzd dlg = new AllowBlockWzd(mgr, queryKey, filename, hostExe, appId, action, parameters, values);
            if (vendorIsCertified)
                dlg.CertifiedVendor = vendor;
            else
                dlg.Vendor = vendor;
            dlg.AppName = appName;
            dlg.CategoryName = catName;

            dlg.Text = "SpyCatcher: Application Policy";
            dlg.ShowDialog();
        }

        /// <summary>
        /// InitializeComponent must run first because GotoPanel and SetRadioButtons touch the
        /// controls. The header set here is for the default KnownApp type; Load sets it again once
        /// the real type is known.
        /// </summary>
        private AllowBlockWzd()
        {
            InitializeComponent();
            GotoPanel(AllowBlockPanel.AllowBlock);
            SetRadioButtons();
        }

        /// <summary>
        /// componentPath is readonly and is assigned only here. Every public constructor chains
        /// through this one.
        /// </summary>
        public AllowBlockWzd(IPrivilegeMgr privMgr, uint querykey, string fullPath, string hostExe)
            : this()
        {
            queryKey = querykey;
            privilegeMgr = privMgr;
            componentPath = fullPath;
            hostExecutable = hostExe;
        }

        /// <summary>
        /// Stores the behavior and its parameter and value arrays unchanged; they are passed on to
        /// BehaviorDetails when the behavior link is clicked.
        /// </summary>
        public AllowBlockWzd(IPrivilegeMgr privMgr, uint querykey, string fullPath, string hostExe, ActionType action, string[] parameters, string[] values)
            : this(privMgr, querykey, fullPath, hostExe)
        {
            questionedBehavior = action;
            BlockType = AllowBlockType.DefaultBehavior;
            bhvParameters = parameters;
            bhvValues = values;
        }

        /// <summary>
        /// A nonzero appId lets DoAllowBlock skip creating a fingerprint.
        /// </summary>
        public AllowBlockWzd(IPrivilegeMgr privMgr, uint querykey, string fullPath, string hostExe, uint appId)
            : this(privMgr, querykey, fullPath, hostExe)
        {
            questionedAppId = appId;
            BlockType = AllowBlockType.KnownApp;
        }

        /// <summary>
        /// Combines an app id with behavior data, so the user can apply a remembered policy at once
        /// and also view the behavior details.
        /// </summary>
        public AllowBlockWzd(IPrivilegeMgr privMgr, uint querykey, string fullPath, string hostExe, uint appId, ActionType action, string[] parameters, string[] values)
            : this(privMgr, querykey, fullPath, hostExe)
        {
            questionedAppId = appId;
            questionedBehavior = action;
            BlockType = AllowBlockType.KnownAppBehavior;
            bhvParameters = parameters;
            bhvValues = values;
        }

        /// <summary>
        /// Each case hides the other two panels before showing its own, so exactly one page is
        /// visible.
        /// </summary>
        private void GotoPanel(AllowBlockPanel whichPanel)
        {
            currentPanel = whichPanel;
            switch (whichPanel)
            {
                case AllowBlockPanel.AllowBlock:
                    panelCreateFingerprint.Hide();
                    panelResults.Hide();
                    panelAllowBlock.Show();
                    SetAllowBlockHeaderText();
                    break;
                case AllowBlockPanel.CreateFingerprint:
                    panelAllowBlock.Hide();
                    panelResults.Hide();
                    panelCreateFingerprint.Show();
                    staticHeaderText.Text = "In order for SpyCatcher to manage execution of this software, it needs to be added to the signature database.";
                    // Must run after userChoseAllow is set, because the default category depends
                    // on the choice.
                    SetDefaultCategory();
                    break;
                case AllowBlockPanel.Results:
                    // With no result message there is nothing to show, so the form closes instead
                    // of opening the results page.
                    if (resultMsg == null || resultMsg == string.Empty)
                    {
                        Close();
                        break;
                    }

                    staticHeaderText.Text = resultMsg;
                    // The window is resized before the panel is shown so that it fits the visible
                    // result links.
                    SizeResultsWindow();
                    panelAllowBlock.Hide();
                    panelCreateFingerprint.Hide();
                    panelResults.Show();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A non-null relatedComponents means the lookup is already done, so later calls skip the
        /// store. If GetRelatives returns null, the lookup runs again next time.
        /// </summary>
        private void FillRelatedComponents()
        {
            if (relatedComponents != null)
                return;

            ComponentStoreClass compStore = new ComponentStoreClass();
            relatedComponents = null;
            compStore.GetRelatives(componentPath, false, null, out productCode, out relatedComponents);
        }

        /// <summary>
        /// Throws when no app id exists; the button handler shows the message, and the answer is
        /// neither reported nor the form closed. The summary it builds reads, for Block without
        /// vendor, "SpyCatcher has set the application policy for this program to "Block"."
        /// followed by the notes added below.
        /// </summary>
        private void SetPolicyForAppAndVendor(bool appIDNewlyCreated)
        {
            if (questionedAppId == 0)
                throw new Exception("Error: Can't set policy for this application (id = 0)");

            resultMsg = "SpyCatcher has set the application ";

            // Allow maps to Allow and Block to Deny, and the vendor gets the same level
            // when that option is taken.
            PrivilegeType desiredLevel = userChoseAllow ? PrivilegeType.Allow : PrivilegeType.Deny;
            // This object is used only to query the modules still in memory in the Block branch
            // below.
            KnownAppExecuteMgrClass appExecPolicy = new KnownAppExecuteMgrClass();
            GuiUtilities.KnownAppExecution_SetPolicyFully(questionedAppId, desiredLevel);

            // The vendor policy is written only when the box is checked and the signer is
            // certified. CertifiedVendor returns "" in any other case.
            if (includeVendorCheckBox.Checked && vendorIsCertified)
            {
                resultMsg += " and Vendor ";
                    GuiUtilities.VendorExecution_SetPolicyFully(CertifiedVendor, desiredLevel);
            }

             resultMsg += "policy for this program to \"" + (userChoseAllow ? "Allow" : "Block") + "\".";

            if (desiredLevel == PrivilegeType.Deny)
            {
                // Any non-empty result adds the note that a restart is needed.
                string[] offendersInMemory = appExecPolicy.GetUnwantedModulesInMemory(true, !includeVendorCheckBox.Checked);
                if (offendersInMemory != null && offendersInMemory.Length > 0)
                    resultMsg += " (NOTE: One or more unwanted modules won't be cleaned up until restart.)";
            }

            resultMsg += "\n\nIf you ever want to change the policy for this application, you can go to the Application Policy page.";
            // The pointer to the Behavior Policy page is added only for behavior prompts answered
            // with Allow.
            if (BlockType == AllowBlockType.DefaultBehavior || BlockType == AllowBlockType.KnownAppBehavior)
            {
                if (userChoseAllow)
                    resultMsg += "\n\nIf you don't want to be notified about this behavior any more, you can go to the Behavior Policy page.";
            }

            // The summary appears in a message box owned by this form, before DoAllowBlock reports
            // the answer and closes.
            MessageBox.Show(this, resultMsg, "SpyCatcher");
        }
        
        /// <summary>
        /// Allow maps to Permit and Block maps to Block. The query identified by queryKey receives
        /// this single response.
        /// </summary>
        private void CallPermissionDetermined()
        {
            ResponseType respType = userChoseAllow ? ResponseType.Permit : ResponseType.Block;
            privilegeMgr.PermissionDetermined(queryKey, respType);
        }

        /// <summary>
        /// With Remember unchecked, no policy is stored and the answer applies only to this query.
        /// If the fingerprint dialog is cancelled or returns id 0, the method returns without
        /// reporting, and the prompt stays open so the user can answer again.
        /// </summary>
        private void DoAllowBlock()
        {
            if (rememberCheckbox.Checked)
            {
                // Stays true when an id already existed; otherwise it takes the fingerprint
                // dialog's own flag.
                bool appIDNewlyMade = true;
                if (questionedAppId == 0)
                {
                    FillRelatedComponents();
                    CreateFingerprintDlg createdlg = new CreateFingerprintDlg(componentPath, productCode, relatedComponents, userChoseAllow);

                    if (createdlg.ShowDialog(this) == DialogResult.OK && createdlg.ResultingAppID != 0)
                    {
                        questionedAppId = createdlg.ResultingAppID;
                        appIDNewlyMade = createdlg.AppIDNewlyCreated;
                    }
                    else
                        return; 
                }

                SetPolicyForAppAndVendor(appIDNewlyMade);
            }
            
            // Reporting follows the policy step, so an exception while setting policy skips both
            // the report and the close.
            CallPermissionDetermined();
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// The choice is stored before DoAllowBlock because that method and everything it calls
        /// read userChoseAllow. Errors are shown, and the form stays open.
        /// </summary>
        private void allowButton_Click(object sender, EventArgs e)
        {
            try
            {
                userChoseAllow = true;
                DoAllowBlock();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "SpyCatcher");
            }
        }

        /// <summary>
        /// Same as allowButton_Click but records Block. An exception leaves the prompt open for
        /// another try.
        /// </summary>
        private void blockButton_Click(object sender, EventArgs e)
        {
            try
            {
                userChoseAllow = false;
                DoAllowBlock();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "SpyCatcher");
            }
        }

        /// <summary>
        /// KnownApp keeps the name and category that the static method set. KnownVendor shows the
        /// file name and blanks the category row. DefaultBehavior turns the category row into a
        /// behavior link. KnownAppBehavior turns the vendor row into a behavior link. Setting
        /// LinkArea to the whole text makes the label clickable, since the designer gives each a
        /// zero-length link.
        /// </summary>
        private void SetAllowBlockFields()
        {
            SetAllowBlockHeaderText();
            switch (blockType)
            {
                case AllowBlockType.KnownApp:
                    abInfoAppLabel.Text = "Application:";
                    break;
                case AllowBlockType.KnownVendor:
                    abInfoAppLabel.Text = "File name:";
                    abInfoAppName.Text = System.IO.Path.GetFileName(componentPath);
                    abInfoCategoryLabel.Text = "";
                    abInfoCategoryName.Text = "";
                    break;
                case AllowBlockType.DefaultBehavior:
                    abInfoAppLabel.Text = "File name:";
                    abInfoAppName.Text = System.IO.Path.GetFileName(componentPath);
                    abInfoCategoryLabel.Text = "Behavior:";
                    abInfoCategoryName.Text = GuiUtilities.ActionTypeToShortDescription(questionedBehavior);
                    abInfoCategoryName.LinkArea = new LinkArea(0, abInfoCategoryName.Text.Length);
                    break;
                case AllowBlockType.KnownAppBehavior:
                    abInfoAppLabel.Text = "Application:";
                    label123.Text = "Behavior:";
                    abInfoVendorName.Text = GuiUtilities.ActionTypeToShortDescription(questionedBehavior);
                    abInfoVendorName.LinkArea = new LinkArea(0, abInfoVendorName.Text.Length);
                    break;
            }

            // Called again because vendorIsCertified is known only after the static method has run
            // the vendor setters.
            SetRadioButtons();
        }

        /// <summary>
        /// Reads BlockType, so it is correct only after the type is set. The constructor's call
        /// uses the default KnownApp, which Load replaces.
        /// </summary>
        private void SetAllowBlockHeaderText()
        {
            switch (BlockType)
            {
                case AllowBlockType.KnownApp:
                    staticHeaderText.Text = "SpyCatcher has detected a Recognized Application attempting to run.  You must choose whether to allow it or block it.";
                    break;
                case AllowBlockType.KnownVendor:
                    staticHeaderText.Text = "SpyCatcher has detected a component from a Recognized Vendor attempting to run.  You must choose whether to allow it to run or block it.";
                    break;
                case AllowBlockType.DefaultBehavior:
                    if (hostExecutable == null || hostExecutable == componentPath)
                        staticHeaderText.Text = "SpyCatcher has detected a file attempting a protected behavior.  You must choose whether to allow it to run or block it.";
                    else
                    {
                        // Keeps only the text after the last backslash, so
                        // "C:\Windows\explorer.exe" gives "explorer.exe". With no backslash
                        // LastIndexOf returns -1, and the whole string is kept.
                        string hostFile = hostExecutable.Substring(hostExecutable.LastIndexOf('\\') + 1);
                        staticHeaderText.Text = "SpyCatcher has detected a file running within " + hostFile + " attempting a protected behavior.  You must choose whether to allow it to run or block it.";
                    }
                    break;
                case AllowBlockType.KnownAppBehavior:
                    staticHeaderText.Text = "SpyCatcher has detected a Recognized Application attempting a protected behavior.  You must choose whether to allow it or block it.";
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The ellipsis captions mark that answering also stores a policy and may open a
        /// fingerprint dialog. The include-vendor box is enabled only while remembering and only
        /// for a certified signer.
        /// </summary>
        private void SetRadioButtons()
        {
            if (rememberCheckbox.Checked)
            {
                allowButton.Text = "Allow It...";
                blockButton.Text = "Block It...";
                includeVendorCheckBox.Enabled = vendorIsCertified;
            }
            else
            {
                allowButton.Text = "Allow It";
                blockButton.Text = "Block It";
                includeVendorCheckBox.Enabled = false;
            }
        }

        /// <summary>
        /// Precedence: a known app id opens its fingerprint details; otherwise KnownVendor opens
        /// the vendor details; otherwise the file details open with its related components, which
        /// are looked up on the first use only.
        /// </summary>
        private void moreInfoLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (questionedAppId != 0)
                {
                    FingerprintInfoDlg fpInfoDlg = new FingerprintInfoDlg(questionedAppId);
                    fpInfoDlg.ShowDialog(this); 
                }
                else if (blockType == AllowBlockType.KnownVendor)
                {
                    VendorInfoDlg variDlg = new VendorInfoDlg(Vendor);
                    variDlg.ShowDialog(this); 
                }
                else
                {
                    FillRelatedComponents();
                    FileInfoDlg fileInfoDlg = new FileInfoDlg(componentPath, productCode, relatedComponents);
                    fileInfoDlg.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "SpyCatcher");
            }
        }

        /// <summary>
        /// Opens the fingerprint details dialog without an id. Errors are shown in a message box.
        /// </summary>
        private void infoAppName_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                FingerprintInfoDlg fpInfoDlg = new FingerprintInfoDlg();
                fpInfoDlg.ShowDialog(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "SpyCatcher");
            }
        }

        /// <summary>
        /// Keeps the captions and the include-vendor box in step with the Remember box.
        /// </summary>
        private void rememberCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                SetRadioButtons();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "SpyCatcher");
            }
        }

        /// <summary>
        /// Runs after the static method has set the type and vendor. SetAllowBlockFields must come
        /// before FillInFingerprintFields, which copies the vendor row's finished text. Any
        /// exception skips the remaining steps and is shown as the only entry in the category list.
        /// </summary>
        private void AllowBlockWzd_Load(object sender, EventArgs e)
        {
            try
            {
                SetAllowBlockFields();
                fDb = new FingerprintDatabaseClass();
                PopulateCategoryList();
                FillInFingerprintFields();
            }
            catch (Exception ex)
            {
                categoryListBox.Items.Clear();
                categoryListBox.Items.Add("*** Error: " + ex.Message);
            }
        }

        /// <summary>
        /// The proposed name is the file name without its extension, so "C:\Tools\setup.exe" gives
        /// "setup".
        /// </summary>
        private void FillInFingerprintFields()
        {
            fpInfoFullPath.Text = componentPath;
            fpInfoAppName.Text = System.IO.Path.GetFileName(componentPath);
            fpInfoVendorName.Text = abInfoVendorName.Text;
            fpInfoVendorLabel.Text = label123.Text;
            nameField.Text = System.IO.Path.GetFileNameWithoutExtension(componentPath);
        }

        /// <summary>
        /// SelectedItem is set to a new item, so the list selection changes only if
        /// AppClassListItem equals a list entry. If the assignment throws, the first sorted entry
        /// is selected, and that fallback also throws when the list is empty.
        /// </summary>
        private void SetDefaultCategory()
        {
            try
            {
                AppClassListItem defaultItem;
                if (userChoseAllow)
                    defaultItem = new AppClassListItem(98u, "Trusted");
                else
                    defaultItem = new AppClassListItem(47u, "Potentially Unwanted Software");

                categoryListBox.SelectedItem = defaultItem;
            }
            catch (Exception)
            {
                categoryListBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Sorted is set before adding, so entries are kept in order of their display text.
        /// </summary>
        private void PopulateCategoryList()
        {
            categoryListBox.Sorted = true;
            foreach (uint catId in fDb.AppClassificationIDs)
            {
                AppClass appCls = fDb.get_AppClassification(catId);
                AppClassListItem item = new AppClassListItem(catId, appCls.name);
                categoryListBox.Items.Add(item);
            }
        }

        /// <summary>
        /// Closes the results page with OK.
        /// </summary>
        private void finishedButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// linkHeights is the space from the Finished button's top to the form's bottom, plus the
        /// top padding. With a height of 420, a button top of 284 and padding 0, it is 136. If the
        /// second link has text, the height becomes 149 (its bottom) + 136 = 285. Empty links are
        /// hidden, and the height shrinks to match.
        /// </summary>
        private void SizeResultsWindow()
        {
            int linkHeights = this.Height - finishedButton.Top + this.Padding.Top;
            int desiredHeight;

            if (resultLink2.Text != string.Empty)
                desiredHeight = resultLink2.Bottom + linkHeights;
            else if (resultLink1.Text != string.Empty)
            {
                resultLink2.Visible = false;
                desiredHeight = resultLink1.Bottom + linkHeights;
            }
            else
            {
                resultLink1.Visible = resultLink2.Visible = false;
                desiredHeight = linkHeights;
            }

            this.Height = desiredHeight;
        }

        /// <summary>
        /// The form closes whether or not the main window opened.
        /// </summary>
        private void resultLink1_Click(object sender, EventArgs e)
        {
            try
            {
                Program.Inst.OpenMainWindow();
                Program.MainForm.GotoPage_ApplicationPolicy();
            }
            catch (Exception)
            {
                MessageBox.Show("Error opening SpyCatcher Main Window.");
            }

            this.Close();
        }

        /// <summary>
        /// Same as resultLink1_Click but opens the Behavior Policy page.
        /// </summary>
        private void resultLink2_Click(object sender, EventArgs e)
        {
            try
            {
                Program.Inst.OpenMainWindow();
                Program.MainForm.GotoPage_BehaviorPolicy();
            }
            catch (Exception)
            {
                MessageBox.Show("Error opening SpyCatcher Main Window.");
            }

            this.Close();
        }

        /// <summary>
        /// Write-only. It sets the app row text directly, and SetAllowBlockFields replaces that
        /// text for types that show the file name.
        /// </summary>
        public string AppName { set { abInfoAppName.Text = value; } }
        
        /// <summary>
        /// An empty value shows "(unknown)" in the category row.
        /// </summary>
        public string CategoryName
        {
            set
            {
                if (value == string.Empty)
                    abInfoCategoryName.Text = "(unknown)";
                else
                    abInfoCategoryName.Text = value;
            }
        }

        /// <summary>
        /// The getter returns "" unless the vendor was set through this setter, so vendor policy
        /// calls never get an uncertified name. The label is left alone under KnownAppBehavior,
        /// where it shows the behavior.
        /// </summary>
        public string CertifiedVendor
        {
            get
            {
                return vendorIsCertified ? vendor : "";
            }
            set
            {
                vendorIsCertified = true;
                vendor = value;
                if (blockType != AllowBlockType.KnownAppBehavior)
                    abInfoVendorName.Text = value;
            }
        }

        /// <summary>
        /// The getter returns the stored name even when it is not certified; VendorInfoDlg receives
        /// it this way. An empty value is shown as "(unknown)".
        /// </summary>
        public string Vendor
        {
            get
            {
                return vendor;
            }
            set
            {
                vendorIsCertified = false;
                vendor = value;
                if (blockType != AllowBlockType.KnownAppBehavior)
                {
                    if (value == "")
                        abInfoVendorName.Text = "(unknown)";
                    else
                        abInfoVendorName.Text = value;
                }
            }
        }

        /// <summary>
        /// Must be set before Load, because both the vendor setters and SetAllowBlockFields branch
        /// on it.
        /// </summary>
        public AllowBlockType BlockType { get { return blockType; } set { blockType = value; } }

        /// <summary>
        /// Responds only for DefaultBehavior, where this label shows the behavior. On failure the
        /// link area is cut to zero so the label can't be clicked again.
        /// </summary>
        private void abInfoCategoryName_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (blockType == AllowBlockType.DefaultBehavior)
            {
                try
                {
                    ShowBehaviorDescriptionPopup(questionedBehavior, componentPath, bhvParameters, bhvValues);
                }
                catch (Exception)
                {
                    abInfoCategoryName.LinkArea = new LinkArea(0, 0);
                }
            }
        }

        /// <summary>
        /// Responds only for KnownAppBehavior, where the vendor row shows the behavior. On failure
        /// the link is disabled the same way.
        /// </summary>
        private void abInfoVendorName_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (blockType == AllowBlockType.KnownAppBehavior)
            {
                try
                {
                    ShowBehaviorDescriptionPopup(questionedBehavior, componentPath, bhvParameters, bhvValues);
                }
                catch (Exception)
                {
                    abInfoVendorName.LinkArea = new LinkArea(0, 0);
                }
            }
        }

        /// <summary>
        /// The dialog is owned by this form and is modal, so the prompt waits until the details are
        /// closed.
        /// </summary>
        private void ShowBehaviorDescriptionPopup(ActionType action, string responsibleModule, string[] parameters, string[] values)
        {
            BehaviorDetails dlgBehaviorDetails = new BehaviorDetails(action, responsibleModule, parameters, values);
            dlgBehaviorDetails.ShowDialog(this);
        }

        /// <summary>
        /// The page depends on the block type, then on the visible panel and the user's choice.
        /// KnownVendor distinguishes only Allow on the results page. Every enum value is handled,
        /// so 0 remains only for an unlisted type value.
        /// </summary>
        private void help_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            int helpPage = 0;

            switch (BlockType)
            {
                case AllowBlockType.DefaultBehavior:
                    switch (currentPanel)
                    {
                        case AllowBlockPanel.CreateFingerprint:
                            helpPage = 21;
                            break;
                        case AllowBlockPanel.Results:
                            if (userChoseAllow)
                                helpPage = 23;
                            else
                                helpPage = 22;
                            break;
                        case AllowBlockPanel.AllowBlock:
                        default:
                            helpPage = 20;
                            break;
                    }
                    break;

                case AllowBlockType.KnownApp:
                case AllowBlockType.KnownAppBehavior:
                    switch (currentPanel)
                    {
                        case AllowBlockPanel.Results:
                            if (userChoseAllow)
                                helpPage = 14;
                            else
                                helpPage = 13;
                            break;
                        case AllowBlockPanel.AllowBlock:
                        case AllowBlockPanel.CreateFingerprint:
                        default:
                            helpPage = 12;
                            break;
                    }
                    break;

                case AllowBlockType.KnownVendor:
                    if (currentPanel == AllowBlockPanel.Results && userChoseAllow)
                        helpPage = 16;
                    else
                        helpPage = 15;
                    break;
            }

            Program.ShowHelp(helpPage);
        }

        /// <summary>
        /// Disposes the designer components container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every control. Remember starts checked, the fingerprint panel starts hidden, and
        /// nameComboBox sits hidden on top of nameField. The form is TopMost with no control box,
        /// so it stays above other windows and its buttons are the intended way to close it.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AllowBlockWzd));
            this.fpInstructionText = new System.Windows.Forms.Label();
            this.nameFieldLabel = new System.Windows.Forms.Label();
            this.categoryLabel = new System.Windows.Forms.Label();
            this.fpInfoAppLabel = new System.Windows.Forms.Label();
            this.fpInfoVendorLabel = new System.Windows.Forms.Label();
            this.abInfoAppLabel = new System.Windows.Forms.Label();
            this.icon = new System.Windows.Forms.PictureBox();
            this.abInfoVendorName = new System.Windows.Forms.LinkLabel();
            this.label123 = new System.Windows.Forms.Label();
            this.abInfoCategoryName = new System.Windows.Forms.LinkLabel();
            this.abInfoCategoryLabel = new System.Windows.Forms.Label();
            this.blockButton = new System.Windows.Forms.Button();
            this.allowButton = new System.Windows.Forms.Button();
            this.rememberCheckbox = new System.Windows.Forms.CheckBox();
            this.staticHeaderText = new System.Windows.Forms.Label();
            this.knownAppControls = new System.Windows.Forms.Panel();
            this.includeVendorCheckBox = new System.Windows.Forms.CheckBox();
            this.abMoreInfoLink = new System.Windows.Forms.LinkLabel();
            this.panelAllowBlock = new System.Windows.Forms.Panel();
            this.abInfoAppName = new System.Windows.Forms.LinkLabel();
            this.panelCreateFingerprint = new System.Windows.Forms.Panel();
            this.nameField = new System.Windows.Forms.TextBox();
            this.nameComboBox = new System.Windows.Forms.ComboBox();
            this.fpInfoAppName = new System.Windows.Forms.LinkLabel();
            this.fpInfoFullPathLabel = new System.Windows.Forms.Label();
            this.fpInfoFullPath = new System.Windows.Forms.LinkLabel();
            this.fpInfoVendorName = new System.Windows.Forms.LinkLabel();
            this.categoryListBox = new System.Windows.Forms.ComboBox();
            this.panelResults = new System.Windows.Forms.Panel();
            this.resultLink1 = new System.Windows.Forms.LinkLabel();
            this.resultLink2 = new System.Windows.Forms.LinkLabel();
            this.finishedButton = new System.Windows.Forms.Button();
            this.helpLink = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.icon)).BeginInit();
            this.knownAppControls.SuspendLayout();
            this.panelAllowBlock.SuspendLayout();
            this.panelCreateFingerprint.SuspendLayout();
            this.panelResults.SuspendLayout();
            this.SuspendLayout();
            // 
            // fpInstructionText
            // 
            this.fpInstructionText.Location = new System.Drawing.Point(17, 110);
            this.fpInstructionText.Name = "fpInstructionText";
            this.fpInstructionText.Size = new System.Drawing.Size(405, 55);
            this.fpInstructionText.TabIndex = 12;
            this.fpInstructionText.Text = "You must enter a name for the new signature.  A name can be anything you like, but it is helpful if you choose a name that will remind you of this application.";
            // 
            // nameFieldLabel
            // 
            this.nameFieldLabel.AutoSize = true;
            this.nameFieldLabel.Location = new System.Drawing.Point(91, 175);
            this.nameFieldLabel.Name = "nameFieldLabel";
            this.nameFieldLabel.Size = new System.Drawing.Size(46, 16);
            this.nameFieldLabel.TabIndex = 18;
            this.nameFieldLabel.Text = "Name:";
            // 
            // categoryLabel
            // 
            this.categoryLabel.AutoSize = true;
            this.categoryLabel.Location = new System.Drawing.Point(71, 203);
            this.categoryLabel.Name = "categoryLabel";
            this.categoryLabel.Size = new System.Drawing.Size(64, 16);
            this.categoryLabel.TabIndex = 21;
            this.categoryLabel.Text = "Category:";
            // 
            // fpInfoAppLabel
            // 
            this.fpInfoAppLabel.Location = new System.Drawing.Point(8, 9);
            this.fpInfoAppLabel.Name = "fpInfoAppLabel";
            this.fpInfoAppLabel.Size = new System.Drawing.Size(150, 18);
            this.fpInfoAppLabel.TabIndex = 8;
            this.fpInfoAppLabel.Text = "File Name:";
            this.fpInfoAppLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // fpInfoVendorLabel
            // 
            this.fpInfoVendorLabel.Location = new System.Drawing.Point(8, 71);
            this.fpInfoVendorLabel.Name = "fpInfoVendorLabel";
            this.fpInfoVendorLabel.Size = new System.Drawing.Size(150, 18);
            this.fpInfoVendorLabel.TabIndex = 10;
            this.fpInfoVendorLabel.Text = "Vendor (Not Certified):";
            this.fpInfoVendorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // abInfoAppLabel
            // 
            this.abInfoAppLabel.Location = new System.Drawing.Point(8, 9);
            this.abInfoAppLabel.Name = "abInfoAppLabel";
            this.abInfoAppLabel.Size = new System.Drawing.Size(85, 18);
            this.abInfoAppLabel.TabIndex = 21;
            this.abInfoAppLabel.Text = "File Name:";
            this.abInfoAppLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // icon
            // 
            this.icon.Image = global::SpyCatcher.Properties.Resources.shield;
            this.icon.Location = new System.Drawing.Point(17, 7);
            this.icon.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.icon.Name = "icon";
            this.icon.Size = new System.Drawing.Size(48, 48);
            this.icon.TabIndex = 1;
            this.icon.TabStop = false;
            // 
            // abInfoVendorName
            // 
            this.abInfoVendorName.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.abInfoVendorName.Location = new System.Drawing.Point(94, 30);
            this.abInfoVendorName.Name = "abInfoVendorName";
            this.abInfoVendorName.Size = new System.Drawing.Size(328, 18);
            this.abInfoVendorName.TabIndex = 1;
            this.abInfoVendorName.Text = "(unknown)";
            this.abInfoVendorName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.abInfoVendorName.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.abInfoVendorName_LinkClicked);
            // 
            // label123
            // 
            this.label123.Location = new System.Drawing.Point(8, 30);
            this.label123.Name = "label123";
            this.label123.Size = new System.Drawing.Size(85, 18);
            this.label123.TabIndex = 4;
            this.label123.Text = "Vendor:";
            this.label123.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // abInfoCategoryName
            // 
            this.abInfoCategoryName.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.abInfoCategoryName.Location = new System.Drawing.Point(94, 51);
            this.abInfoCategoryName.Name = "abInfoCategoryName";
            this.abInfoCategoryName.Size = new System.Drawing.Size(328, 39);
            this.abInfoCategoryName.TabIndex = 2;
            this.abInfoCategoryName.Text = "(unknown)";
            this.abInfoCategoryName.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.abInfoCategoryName_LinkClicked);
            // 
            // abInfoCategoryLabel
            // 
            this.abInfoCategoryLabel.Location = new System.Drawing.Point(8, 50);
            this.abInfoCategoryLabel.Name = "abInfoCategoryLabel";
            this.abInfoCategoryLabel.Size = new System.Drawing.Size(85, 18);
            this.abInfoCategoryLabel.TabIndex = 6;
            this.abInfoCategoryLabel.Text = "Category:";
            this.abInfoCategoryLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // blockButton
            // 
            this.blockButton.AccessibleName = "Block It";
            this.blockButton.BackColor = System.Drawing.Color.Red;
            this.blockButton.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.blockButton.ForeColor = System.Drawing.Color.White;
            this.blockButton.Location = new System.Drawing.Point(238, 182);
            this.blockButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.blockButton.Name = "blockButton";
            this.blockButton.Size = new System.Drawing.Size(128, 30);
            this.blockButton.TabIndex = 6;
            this.blockButton.Text = "Block It";
            this.blockButton.UseVisualStyleBackColor = false;
            this.blockButton.Click += new System.EventHandler(this.blockButton_Click);
            // 
            // allowButton
            // 
            this.allowButton.AccessibleName = "Allow It";
            this.allowButton.BackColor = System.Drawing.Color.Green;
            this.allowButton.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.allowButton.ForeColor = System.Drawing.Color.White;
            this.allowButton.Location = new System.Drawing.Point(94, 182);
            this.allowButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.allowButton.Name = "allowButton";
            this.allowButton.Size = new System.Drawing.Size(128, 30);
            this.allowButton.TabIndex = 5;
            this.allowButton.Text = "Allow It";
            this.allowButton.UseVisualStyleBackColor = false;
            this.allowButton.Click += new System.EventHandler(this.allowButton_Click);
            // 
            // rememberCheckbox
            // 
            this.rememberCheckbox.AutoSize = true;
            this.rememberCheckbox.Checked = true;
            this.rememberCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.rememberCheckbox.Location = new System.Drawing.Point(52, 2);
            this.rememberCheckbox.Margin = new System.Windows.Forms.Padding(6);
            this.rememberCheckbox.Name = "rememberCheckbox";
            this.rememberCheckbox.Size = new System.Drawing.Size(332, 20);
            this.rememberCheckbox.TabIndex = 0;
            this.rememberCheckbox.Text = "Remember my response and do the same next time.";
            this.rememberCheckbox.UseVisualStyleBackColor = true;
            this.rememberCheckbox.CheckedChanged += new System.EventHandler(this.rememberCheckbox_CheckedChanged);
            // 
            // staticHeaderText
            // 
            this.staticHeaderText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.staticHeaderText.Location = new System.Drawing.Point(71, 7);
            this.staticHeaderText.Name = "staticHeaderText";
            this.staticHeaderText.Size = new System.Drawing.Size(348, 50);
            this.staticHeaderText.TabIndex = 4;
            this.staticHeaderText.Text = "SpyCatcher has detected a Recognized Application attempting to run.  You must choose whether to allow it or block it.";
            // 
            // knownAppControls
            // 
            this.knownAppControls.Controls.Add(this.includeVendorCheckBox);
            this.knownAppControls.Controls.Add(this.rememberCheckbox);
            this.knownAppControls.Location = new System.Drawing.Point(3, 227);
            this.knownAppControls.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.knownAppControls.Name = "knownAppControls";
            this.knownAppControls.Size = new System.Drawing.Size(419, 97);
            this.knownAppControls.TabIndex = 7;
            // 
            // includeVendorCheckBox
            // 
            this.includeVendorCheckBox.Location = new System.Drawing.Point(91, 27);
            this.includeVendorCheckBox.Name = "includeVendorCheckBox";
            this.includeVendorCheckBox.Size = new System.Drawing.Size(305, 62);
            this.includeVendorCheckBox.TabIndex = 1;
            this.includeVendorCheckBox.Text = "And do the same for all software from this vendor (this option is disabled if the file is not digitally signed).";
            this.includeVendorCheckBox.UseVisualStyleBackColor = true;
            // 
            // abMoreInfoLink
            // 
            this.abMoreInfoLink.LinkArea = new System.Windows.Forms.LinkArea(62, 38);
            this.abMoreInfoLink.Location = new System.Drawing.Point(19, 89);
            this.abMoreInfoLink.Name = "abMoreInfoLink";
            this.abMoreInfoLink.Size = new System.Drawing.Size(390, 85);
            this.abMoreInfoLink.TabIndex = 4;
            this.abMoreInfoLink.TabStop = true;
            this.abMoreInfoLink.Text = resources.GetString("abMoreInfoLink.Text");
            this.abMoreInfoLink.UseCompatibleTextRendering = true;
            this.abMoreInfoLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.moreInfoLink_LinkClicked);
            // 
            // panelAllowBlock
            // 
            this.panelAllowBlock.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panelAllowBlock.Controls.Add(this.abInfoAppLabel);
            this.panelAllowBlock.Controls.Add(this.abInfoAppName);
            this.panelAllowBlock.Controls.Add(this.label123);
            this.panelAllowBlock.Controls.Add(this.abInfoVendorName);
            this.panelAllowBlock.Controls.Add(this.abInfoCategoryLabel);
            this.panelAllowBlock.Controls.Add(this.abInfoCategoryName);
            this.panelAllowBlock.Controls.Add(this.abMoreInfoLink);
            this.panelAllowBlock.Controls.Add(this.allowButton);
            this.panelAllowBlock.Controls.Add(this.blockButton);
            this.panelAllowBlock.Controls.Add(this.knownAppControls);
            this.panelAllowBlock.Location = new System.Drawing.Point(0, 62);
            this.panelAllowBlock.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.panelAllowBlock.Name = "panelAllowBlock";
            this.panelAllowBlock.Size = new System.Drawing.Size(422, 322);
            this.panelAllowBlock.TabIndex = 0;
            // 
            // abInfoAppName
            // 
            this.abInfoAppName.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.abInfoAppName.Location = new System.Drawing.Point(94, 9);
            this.abInfoAppName.Name = "abInfoAppName";
            this.abInfoAppName.Size = new System.Drawing.Size(328, 18);
            this.abInfoAppName.TabIndex = 0;
            this.abInfoAppName.Text = "(unknown)";
            this.abInfoAppName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelCreateFingerprint
            // 
            this.panelCreateFingerprint.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panelCreateFingerprint.Controls.Add(this.nameField);
            this.panelCreateFingerprint.Controls.Add(this.nameComboBox);
            this.panelCreateFingerprint.Controls.Add(this.fpInfoAppLabel);
            this.panelCreateFingerprint.Controls.Add(this.fpInfoAppName);
            this.panelCreateFingerprint.Controls.Add(this.fpInfoFullPathLabel);
            this.panelCreateFingerprint.Controls.Add(this.fpInfoFullPath);
            this.panelCreateFingerprint.Controls.Add(this.fpInfoVendorLabel);
            this.panelCreateFingerprint.Controls.Add(this.fpInfoVendorName);
            this.panelCreateFingerprint.Controls.Add(this.fpInstructionText);
            this.panelCreateFingerprint.Controls.Add(this.nameFieldLabel);
            this.panelCreateFingerprint.Controls.Add(this.categoryLabel);
            this.panelCreateFingerprint.Controls.Add(this.categoryListBox);
            this.panelCreateFingerprint.Location = new System.Drawing.Point(0, 62);
            this.panelCreateFingerprint.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.panelCreateFingerprint.Name = "panelCreateFingerprint";
            this.panelCreateFingerprint.Size = new System.Drawing.Size(422, 324);
            this.panelCreateFingerprint.TabIndex = 1;
            this.panelCreateFingerprint.Visible = false;
            // 
            // nameField
            // 
            this.nameField.Location = new System.Drawing.Point(143, 170);
            this.nameField.Name = "nameField";
            this.nameField.Size = new System.Drawing.Size(226, 22);
            this.nameField.TabIndex = 3;
            // 
            // nameComboBox
            // 
            this.nameComboBox.DisplayMember = "name";
            this.nameComboBox.FormattingEnabled = true;
            this.nameComboBox.Location = new System.Drawing.Point(143, 170);
            this.nameComboBox.Name = "nameComboBox";
            this.nameComboBox.Size = new System.Drawing.Size(226, 24);
            this.nameComboBox.TabIndex = 3;
            this.nameComboBox.Visible = false;
            // 
            // fpInfoAppName
            // 
            this.fpInfoAppName.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.fpInfoAppName.Location = new System.Drawing.Point(160, 9);
            this.fpInfoAppName.Name = "fpInfoAppName";
            this.fpInfoAppName.Size = new System.Drawing.Size(262, 18);
            this.fpInfoAppName.TabIndex = 0;
            this.fpInfoAppName.Text = "(unknown)";
            // 
            // fpInfoFullPathLabel
            // 
            this.fpInfoFullPathLabel.Location = new System.Drawing.Point(8, 30);
            this.fpInfoFullPathLabel.Name = "fpInfoFullPathLabel";
            this.fpInfoFullPathLabel.Size = new System.Drawing.Size(150, 18);
            this.fpInfoFullPathLabel.TabIndex = 12;
            this.fpInfoFullPathLabel.Text = "Full Path:";
            this.fpInfoFullPathLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // fpInfoFullPath
            // 
            this.fpInfoFullPath.AutoEllipsis = true;
            this.fpInfoFullPath.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.fpInfoFullPath.Location = new System.Drawing.Point(160, 30);
            this.fpInfoFullPath.Name = "fpInfoFullPath";
            this.fpInfoFullPath.Size = new System.Drawing.Size(262, 39);
            this.fpInfoFullPath.TabIndex = 1;
            this.fpInfoFullPath.Text = "(unknown)";
            // 
            // fpInfoVendorName
            // 
            this.fpInfoVendorName.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.fpInfoVendorName.Location = new System.Drawing.Point(160, 73);
            this.fpInfoVendorName.Name = "fpInfoVendorName";
            this.fpInfoVendorName.Size = new System.Drawing.Size(262, 18);
            this.fpInfoVendorName.TabIndex = 2;
            this.fpInfoVendorName.Text = "(unknown)";
            // 
            // categoryListBox
            // 
            this.categoryListBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.categoryListBox.FormattingEnabled = true;
            this.categoryListBox.Location = new System.Drawing.Point(143, 199);
            this.categoryListBox.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.categoryListBox.Name = "categoryListBox";
            this.categoryListBox.Size = new System.Drawing.Size(226, 24);
            this.categoryListBox.TabIndex = 4;
            // 
            // panelResults
            // 
            this.panelResults.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panelResults.Controls.Add(this.resultLink1);
            this.panelResults.Controls.Add(this.resultLink2);
            this.panelResults.Controls.Add(this.finishedButton);
            this.panelResults.Location = new System.Drawing.Point(0, 62);
            this.panelResults.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.panelResults.Name = "panelResults";
            this.panelResults.Size = new System.Drawing.Size(422, 324);
            this.panelResults.TabIndex = 2;
            // 
            // resultLink1
            // 
            this.resultLink1.Location = new System.Drawing.Point(14, 16);
            this.resultLink1.Name = "resultLink1";
            this.resultLink1.Size = new System.Drawing.Size(408, 53);
            this.resultLink1.TabIndex = 0;
            this.resultLink1.Click += new System.EventHandler(this.resultLink1_Click);
            // 
            // resultLink2
            // 
            this.resultLink2.Location = new System.Drawing.Point(14, 89);
            this.resultLink2.Name = "resultLink2";
            this.resultLink2.Size = new System.Drawing.Size(408, 60);
            this.resultLink2.TabIndex = 1;
            this.resultLink2.Click += new System.EventHandler(this.resultLink2_Click);
            // 
            // finishedButton
            // 
            this.finishedButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.finishedButton.BackColor = System.Drawing.Color.LightGray;
            this.finishedButton.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.finishedButton.Location = new System.Drawing.Point(303, 284);
            this.finishedButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.finishedButton.Name = "finishedButton";
            this.finishedButton.Size = new System.Drawing.Size(100, 24);
            this.finishedButton.TabIndex = 2;
            this.finishedButton.Text = "Finished";
            this.finishedButton.UseVisualStyleBackColor = false;
            this.finishedButton.Click += new System.EventHandler(this.finishedButton_Click);
            // 
            // helpLink
            // 
            this.helpLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.helpLink.AutoSize = true;
            this.helpLink.Location = new System.Drawing.Point(388, 41);
            this.helpLink.Name = "helpLink";
            this.helpLink.Size = new System.Drawing.Size(34, 16);
            this.helpLink.TabIndex = 5;
            this.helpLink.TabStop = true;
            this.helpLink.Text = "Help";
            this.helpLink.VisitedLinkColor = System.Drawing.Color.Blue;
            this.helpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.help_LinkClicked);
            // 
            // AllowBlockWzd
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(421, 381);
            this.ControlBox = false;
            this.Controls.Add(this.icon);
            this.Controls.Add(this.helpLink);
            this.Controls.Add(this.staticHeaderText);
            this.Controls.Add(this.panelAllowBlock);
            this.Controls.Add(this.panelCreateFingerprint);
            this.Controls.Add(this.panelResults);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "AllowBlockWzd";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "SpyCatcher";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.AllowBlockWzd_Load);
            ((System.ComponentModel.ISupportInitialize)(this.icon)).EndInit();
            this.knownAppControls.ResumeLayout(false);
            this.knownAppControls.PerformLayout();
            this.panelAllowBlock.ResumeLayout(false);
            this.panelCreateFingerprint.ResumeLayout(false);
            this.panelCreateFingerprint.PerformLayout();
            this.panelResults.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
