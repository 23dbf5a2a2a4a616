using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Mideto.ProtectorSvc.Interop;
using SpyCatcher.Properties;
using Component = Mideto.ProtectorSvc.Interop.Component;

namespace SpyCatcher
{
    /// <summary>
    /// Helpers shared by the pages, dialogs and responders. Some callers run on worker threads
    /// (the policy workers, the responders, the log), so nothing here touches a control.
    /// </summary>
    public static class GuiUtilities
    {
        #region Policy display

        /// <summary>
        /// Positions in PolicyIconList, in the order the icons are added.
        /// </summary>
        private const int AllowImageIndex = 0;
        private const int AskImageIndex = 1;
        private const int AskMeImageIndex = 2;
        private const int BlockImageIndex = 3;

        private static ImageList policyIconList;
        private static readonly object policyIconListLock = new object();

        /// <summary>
        /// One list shared by every list view that shows a policy; the indexes come from
        /// GetUiInfoForPolicy.
        /// </summary>
        public static ImageList PolicyIconList
        {
            get
            {
                lock (policyIconListLock)
                {
                    if (policyIconList == null)
                    {
                        ImageList list = new ImageList();
                        list.ColorDepth = ColorDepth.Depth32Bit;
                        list.ImageSize = new Size(16, 16);
                        list.Images.Add(Resources.policy_allow);
                        list.Images.Add(Resources.policy_ask);
                        list.Images.Add(Resources.policy_askme);
                        list.Images.Add(Resources.policy_block);
                        policyIconList = list;
                    }
                    return policyIconList;
                }
            }
        }

        public static Image PolicyIcon_Allow
        {
            get
            {
                return Resources.policy_allow.ToBitmap();
            }
        }

        public static Image PolicyIcon_Block
        {
            get
            {
                return Resources.policy_block.ToBitmap();
            }
        }

        /// <summary>
        /// The word and the PolicyIconList index shown for a privilege. The words are those of
        /// PolicyHelpDlg: the Ask icon is the one it shows next to "Ask Me", and Base (no policy of
        /// its own) is a vendor's "Ignore".
        /// </summary>
        public static void GetUiInfoForPolicy(PrivilegeType privilege, out string text, out int imgIdx)
        {
            switch (privilege)
            {
                case PrivilegeType.Allow:
                case PrivilegeType.AllowAndLog:
                    text = "Allow";
                    imgIdx = AllowImageIndex;
                    break;
                case PrivilegeType.PermissiveAsk:
                case PrivilegeType.RestrictiveAsk:
                    text = "Ask";
                    imgIdx = AskMeImageIndex;
                    break;
                case PrivilegeType.Deny:
                    text = "Block";
                    imgIdx = BlockImageIndex;
                    break;
                default:
                    text = "Ignore";
                    imgIdx = AskImageIndex;
                    break;
            }
        }

        public static string ActionTypeToShortDescription(ActionType action)
        {
            ITypeDescriptor typeDescriptor = new TypeDescriptorClass();
            return typeDescriptor.get_ActionTypeDescription(action);
        }

        #endregion
        #region Setting policies

        /// <summary>
        /// Sets an application's policy for running. The manager raises PrivilegeChanged, which
        /// updates the lists.
        /// </summary>
        public static void KnownAppExecution_SetPolicyFully(uint appId, PrivilegeType privilege)
        {
            IKnownAppExecuteMgr execMgr = new KnownAppExecuteMgrClass();
            execMgr.SetPrivilege(appId, privilege);
        }

        /// <summary>
        /// Sets a vendor's policy for running the software it signs.
        /// </summary>
        public static void VendorExecution_SetPolicyFully(string vendor, PrivilegeType privilege)
        {
            IVendorExecuteMgr execMgr = new VendorExecuteMgrClass();
            execMgr.SetPrivilege(vendor, privilege);
        }

        /// <summary>
        /// Sets an application class's policy for running. Class 42 holds the cookie policy.
        /// </summary>
        public static void AppClassExecution_SetPolicyFully(uint classId, PrivilegeType privilege)
        {
            IAppClassExecuteMgr execMgr = new AppClassExecuteMgrClass();
            execMgr.SetPrivilege(classId, privilege);
        }

        /// <summary>
        /// Sets what happens when an unrecognized application performs the behavior. The manager
        /// raises PrivilegeChanged, which updates the Behavior Policy page.
        /// </summary>
        public static void DefaultBehavior_SetPolicyFully(ActionType action, PrivilegeType privilege)
        {
            IDefaultBehaviorMgr behaviorMgr = new DefaultBehaviorMgrClass();
            behaviorMgr.SetPrivilege(action, privilege);
        }

        #endregion
        #region Applications and components

        /// <summary>
        /// The first class of the application's ';'-separated class list: "42;101" gives 42. An
        /// empty or non-numeric first entry throws.
        /// </summary>
        public static uint GetFirstAppClassForAppId(uint appId)
        {
            IKnownAppStore appStore = new KnownAppStoreClass();
            AppInfo appInfo = appStore.GetAppInfo(appId);
            return uint.Parse(appInfo.appClassIDs.Split(';')[0]);
        }

        /// <summary>
        /// Whether a related component may go into a new signature. The folders of the setting
        /// fingerprintExcludeFolders hold what many programs share (system, program files, the
        /// desktop...): such a folder itself, or a file lying directly in it, is left out. Files
        /// in a program's own folder below one of them are kept, and so is anything that is not a
        /// file or a folder.
        /// </summary>
        public static bool ShouldAddComponent(Component component)
        {
            if (component.type != ComponentType.FileComponent && component.type != ComponentType.FolderComponent)
                return true;
            if (String.IsNullOrEmpty(component.name))
                return true;

            string path = TrimSeparators(component.name);
            string parent = TrimSeparators(Path.GetDirectoryName(component.name));

            foreach (string folder in ExcludedFolders())
            {
                if (String.Equals(path, folder, StringComparison.OrdinalIgnoreCase))
                    return false;
                if (component.type == ComponentType.FileComponent
                        && String.Equals(parent, folder, StringComparison.OrdinalIgnoreCase))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The folders named by fingerprintExcludeFolders, as paths of this machine. A name this
        /// machine has no folder for is skipped.
        /// </summary>
        private static List<string> ExcludedFolders()
        {
            List<string> folders = new List<string>();
            foreach (string entry in Settings.Default.fingerprintExcludeFolders)
            {
                string folder;
                // The names are written "%name%"; the percent signs are dropped before the lookup.
                switch (entry.Trim().Trim('%').ToLowerInvariant())
                {
                    case "appdata":
                        folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                        break;
                    case "commonappdata":
                        folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                        break;
                    case "localappdata":
                        folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                        break;
                    case "programfilescommon":
                        folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
                        break;
                    case "startprograms":
                        folder = Environment.GetFolderPath(Environment.SpecialFolder.Programs);
                        break;
                    case "allstartprograms":
                        folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonPrograms);
                        break;
                    case "desktop":
                        folder = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                        break;
                    case "commondesktop":
                        folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory);
                        break;
                    case "recent":
                        folder = Environment.GetFolderPath(Environment.SpecialFolder.Recent);
                        break;
                    case "programfiles":
                        folder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                        break;
                    case "system":
                        folder = Environment.GetFolderPath(Environment.SpecialFolder.System);
                        break;
                    case "windows":
                        folder = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
                        break;
                    default:
                        folder = null;
                        break;
                }

                folder = TrimSeparators(folder);
                if (folder.Length > 0)
                    folders.Add(folder);
            }
            return folders;
        }

        /// <summary>
        /// Drops trailing separators so that "C:\Windows\" and "C:\Windows" compare equal. A root
        /// such as "/" is kept as it is.
        /// </summary>
        private static string TrimSeparators(string path)
        {
            if (String.IsNullOrEmpty(path))
                return "";
            string trimmed = path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return (trimmed.Length > 0) ? trimmed : path;
        }

        #endregion
    }
}
