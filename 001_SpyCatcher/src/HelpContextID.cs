/*
 * Declares a fixed table of integer constants numbered 1 through 45, each value used once and with
 * no gaps. Because they are const, each value is copied into any assembly that uses it at compile
 * time, so changing a number means rebuilding every caller and keeping the help file's map in
 * step.
 */
namespace SpyCatcher
{
    /// 
    /// This class specifies the unique id's used in the help file for each control used.
    /// This is used to jump to certain location in the help for a specific control depending on
    /// what help button you pressed to get there.
    /// 
    public class HelpContextID
    {
    /////////////////////////////////////////////////////////////////////////////////////////////
    #region Help Context variables
    /////////////////////////////////////////////////////////////////////////////////////////////
        public const int WelcomePage = 1;
        /// <summary>
        /// Tab entries (2, 3, 8, 25, 28 and 31) are placed before the ids of the pages and dialogs
        /// reached from that tab. This makes the numbers follow tab order rather than the alphabet,
        /// and the status tab at 2 has no entries of its own.
        /// </summary>
        public const int StatusTab = 2;
        public const int SpywareScanTab = 3;
        public const int ScheduleSpywareScans = 4;
        public const int NoSpywareFoundWindow = 5;
        public const int ScanCompleteDialogRecognizedApps = 6;
        public const int ScanCompleteDialogRecognizedAppsandCookies = 7;
        /// <summary>
        /// The protection tab spans 9 through 24, grouped as application policy (9 to 14), then
        /// vendor policy (15 to 19), then behavior policy (20 to 24).
        /// </summary>
        public const int ProtectionTab = 8;
        public const int ProtectionApplicationPolicyPage = 9;
        public const int ChangeApplicationPolicyDialog = 10;
        public const int SignatureInformationAppsWindow = 11;
        public const int RecognizedApplicationDetectedPopup = 12;
        public const int RecognizedApplicationPopupFinished = 13;
        public const int ApplicationPolicyAllowThisTime = 14;
        public const int VendorPolicyPopup = 15;
        public const int VendorPolicyAllowThisTime = 16;
        public const int ProtectionVendorPolicyPage = 17;
        public const int ChangeVendorPolicyDialog = 18;
        public const int SignatureInformationVendors = 19;
        public const int BehaviorPolicyPopup = 20;
        public const int BehaviorPolicyAddToSignatureDatabase = 21;
        public const int BehaviorPolicyWizardFinished = 22;
        public const int BehaviorPolicyAllowThisTime = 23;
        public const int ProtectionBehaviorPolicyPage = 24;
        public const int AdvancedTab = 25;
        public const int SystemExplorerPage = 26;
        public const int HostsFilePagHostsFilePage = 27;
        public const int ToolsTab = 28;
        public const int RecognizedCookiesFoundPage = 29;
        public const int LogViewerPage = 30;
        public const int AboutTab = 31;
        /// <summary>
        /// From 32 on, the ids name dialogs, notifications and windows that are not grouped under a
        /// single tab.
        /// </summary>
        public const int CreateSignatureDialog = 32;
        public const int FileInfoDialog = 33;
        public const int BlockedCookieNotification = 34;
        public const int BlockedVendorNotification = 35;
        public const int BlockedApplicationNotification = 36;
        public const int ScanSelectFilesDialog = 37;
        public const int LicenseUnlockDialog = 38;
        public const int LicenseExtendDialog = 39;
        public const int DeleteTracesWindow = 40;
        public const int AppInfoWindow = 41;
        public const int BehaviorDetailsWindow = 42;
        public const int CustomScanDialog = 43;
        public const int RelatedTracesDialog = 44;
        /// <summary>
        /// This is the highest id in use, so the next free value is 46.
        /// </summary>
        public const int ScanOptionsDialog = 45;
        #endregion //Help context variables
    }//END OF SECTION
}//END OF FILE
