// Stand-in for the Protector service: the names and descriptions of the service's types. The
// stand-in monitors one behaviour, changes to the hosts file; the other action types are
// described but not watched.
using System;
using System.Collections.Generic;

namespace Mideto.ProtectorSvc.Interop
{
    public partial class TypeDescriptorClass
    {
        private class ActionDescription
        {
            public readonly ActionCategory Category;
            public readonly string Name;
            public readonly string Details;

            public ActionDescription(ActionCategory category, string name, string details)
            {
                Category = category;
                Name = name;
                Details = details;
            }
        }

        private static readonly ActionType[] monitoredActions = new ActionType[] { ActionType.ChangeHOSTSFile };

        private static readonly Dictionary<ActionType, ActionDescription> actions = new Dictionary<ActionType, ActionDescription>();

        static TypeDescriptorClass()
        {
            Describe(ActionType.RegisterBHO, ActionCategory.MachineConfiguration, "Register a browser helper object", "A program is registering a component that the web browser loads every time it starts. Such a component sees every page you visit.");
            Describe(ActionType.RegisterActiveX, ActionCategory.MachineConfiguration, "Register an ActiveX control", "A program is registering a control that web pages can load and run.");
            Describe(ActionType.RegisterCOM, ActionCategory.MachineConfiguration, "Register a COM component", "A program is registering a component that other programs can create and run.");
            Describe(ActionType.RegisterWinLogon, ActionCategory.MachineConfiguration, "Register a logon notification", "A program is registering code that runs every time a user logs on or off.");
            Describe(ActionType.RegisterRunOnce, ActionCategory.MachineConfiguration, "Run once at next start", "A program is arranging to be run once the next time the system starts.");
            Describe(ActionType.InstallApp, ActionCategory.MachineConfiguration, "Install an application", "A program is installing an application on this computer.");
            Describe(ActionType.RegisterDriver, ActionCategory.SecurityCompromise, "Install a driver", "A program is installing a driver, code that runs with full control of the system.");
            Describe(ActionType.RegisterService, ActionCategory.MachineConfiguration, "Install a service", "A program is installing a service, a program that runs in the background whether or not anyone is logged on.");
            Describe(ActionType.RegisterScreenSaver, ActionCategory.MachineConfiguration, "Set the screen saver", "A program is setting the screen saver, a program that runs when the computer is idle.");
            Describe(ActionType.ChangeHOSTSFile, ActionCategory.SecurityCompromise, "Change the hosts file", "A program is changing the hosts file, which decides what address a site name leads to. A changed hosts file can send you to a different site than the one you asked for.");
            Describe(ActionType.ExecuteFile, ActionCategory.CodeExecution, "Run a program", "A program is starting another program.");
            Describe(ActionType.ExecuteIE, ActionCategory.CodeExecution, "Start the web browser", "A program is starting the web browser, for example to show a page you did not ask for.");
            Describe(ActionType.ExecuteCMD, ActionCategory.CodeExecution, "Start a command shell", "A program is starting a command shell, from which it can run any command.");
            Describe(ActionType.ServiceStart, ActionCategory.CodeExecution, "Start a service", "A program is starting a service.");
            Describe(ActionType.BHOCreateWindow, ActionCategory.InvasiveUI, "Open a window from the browser", "A component of the web browser is opening a window, such as a pop-up.");
            Describe(ActionType.BHORedirect, ActionCategory.PrivacyInvasion, "Redirect the browser", "A component of the web browser is sending the browser to a page other than the one you asked for.");
            Describe(ActionType.DisplayWindow, ActionCategory.InvasiveUI, "Display a window", "A program is displaying a window, such as an advertisement.");
            Describe(ActionType.ChangeIESettings, ActionCategory.MachineConfiguration, "Change browser settings", "A program is changing the settings of the web browser.");
            Describe(ActionType.IconInSystemTray, ActionCategory.InvasiveUI, "Add a notification area icon", "A program is adding an icon to the notification area of the task bar.");
            Describe(ActionType.SystemTimeSet, ActionCategory.MachineConfiguration, "Set the system time", "A program is changing the computer's clock.");
            Describe(ActionType.SetWallpaper, ActionCategory.InvasiveUI, "Set the desktop wallpaper", "A program is changing the picture on the desktop.");
            Describe(ActionType.CreateDesktopIcon, ActionCategory.InvasiveUI, "Create a desktop icon", "A program is placing an icon on the desktop.");
            Describe(ActionType.CreateDesktopWebLinkShortcut, ActionCategory.InvasiveUI, "Create a desktop web link", "A program is placing a shortcut to a web site on the desktop.");
            Describe(ActionType.CreateStartMenuIcon, ActionCategory.InvasiveUI, "Create a start menu icon", "A program is adding an entry to the start menu.");
            Describe(ActionType.CreateFavorite, ActionCategory.InvasiveUI, "Create a favorite", "A program is adding a site to the browser's favorites.");
            Describe(ActionType.BHOInspectPage, ActionCategory.PrivacyInvasion, "Read a web page", "A component of the web browser is reading the content of the pages you visit.");
            Describe(ActionType.ReadDocumentAndThenBroadcast, ActionCategory.PrivacyInvasion, "Read a document and send it", "A program has read a document and is sending data over the network.");
            Describe(ActionType.RecordKeystrokes, ActionCategory.PrivacyInvasion, "Record keystrokes", "A program is recording what you type, which may include passwords.");
            Describe(ActionType.SnoopPacket, ActionCategory.PrivacyInvasion, "Watch network traffic", "A program is reading network traffic that is not addressed to it.");
            Describe(ActionType.TakeScreenshot, ActionCategory.PrivacyInvasion, "Take a screenshot", "A program is capturing what is on the screen.");
            Describe(ActionType.BroadcastToWeb, ActionCategory.PrivacyInvasion, "Send data to the web", "A program is sending data to a web site.");
            Describe(ActionType.ReadExecutable, ActionCategory.SecurityCompromise, "Read a program file", "A program is reading the file of another program.");
            Describe(ActionType.ReadSelf, ActionCategory.SecurityCompromise, "Read its own file", "A program is reading its own file, as a program that copies itself does.");
            Describe(ActionType.EditExecutableFile, ActionCategory.SecurityCompromise, "Change a program file", "A program is changing the file of another program.");
            Describe(ActionType.EditExecutableMemory, ActionCategory.SecurityCompromise, "Change a running program", "A program is changing the memory of another running program.");
            Describe(ActionType.InjectDLL, ActionCategory.SecurityCompromise, "Inject code into a program", "A program is loading its code into another running program.");
            Describe(ActionType.ReadBIOS, ActionCategory.SecurityCompromise, "Read the BIOS", "A program is reading the computer's firmware.");
            Describe(ActionType.AccessProtectedStore, ActionCategory.PrivacyInvasion, "Read stored passwords", "A program is reading the store where passwords and other secrets are kept.");
            Describe(ActionType.DownloadAndExecute, ActionCategory.CodeExecution, "Download and run a program", "A program is downloading a program from the network and running it.");
            Describe(ActionType.DisableWFP, ActionCategory.SecurityCompromise, "Disable system file protection", "A program is turning off the protection of the system's own files.");
            Describe(ActionType.ChangeBrowserSecurity, ActionCategory.SecurityCompromise, "Lower browser security", "A program is changing the security settings of the web browser.");
            Describe(ActionType.DisableTaskManager, ActionCategory.SecurityCompromise, "Disable the task manager", "A program is preventing you from seeing and ending the programs that run.");
            Describe(ActionType.AllowUnauthenticatedCertificate, ActionCategory.SecurityCompromise, "Trust an unverified certificate", "A program is making the system trust a certificate that no authority vouches for.");
            Describe(ActionType.ChangeIEHomePage, ActionCategory.MachineConfiguration, "Change the home page", "A program is changing the page the web browser opens with.");
            Describe(ActionType.ChangeIEDefaultPage, ActionCategory.MachineConfiguration, "Change the default page", "A program is changing the browser's default page.");
            Describe(ActionType.ChangeIELocalPage, ActionCategory.MachineConfiguration, "Change the local page", "A program is changing the page the browser shows for local addresses.");
            Describe(ActionType.ChangeIESearchBar, ActionCategory.MachineConfiguration, "Change the search bar", "A program is changing the search bar of the web browser.");
            Describe(ActionType.ChangeIESearchPage, ActionCategory.MachineConfiguration, "Change the search page", "A program is changing the page the browser searches with.");
            Describe(ActionType.RegisterRun, ActionCategory.MachineConfiguration, "Run at every start", "A program is arranging to be run every time the system starts.");
        }

        private static void Describe(ActionType action, ActionCategory category, string name, string details)
        {
            actions.Add(action, new ActionDescription(category, name, details));
        }

        private static string Describe(ActionType action, bool detailed)
        {
            ActionDescription description;
            if (!actions.TryGetValue(action, out description))
                return "Unknown action";
            return detailed ? description.Details : description.Name;
        }

        /// <summary>
        /// The value of an enum whose description (or name) is this text.
        /// </summary>
        private static T FromText<T>(string text, Func<T, string> describe)
        {
            foreach (T value in Enum.GetValues(typeof(T)))
            {
                if (string.Equals(describe(value), text, StringComparison.OrdinalIgnoreCase) || string.Equals(value.ToString(), text, StringComparison.OrdinalIgnoreCase))
                    return value;
            }
            throw new ArgumentException("No " + typeof(T).Name + " is described as \"" + text + "\".");
        }

        #region ITypeDescriptor

        public virtual partial uint[] GetAllActionCategories()
        {
            List<uint> categories = new List<uint>();
            foreach (ActionCategory category in Enum.GetValues(typeof(ActionCategory)))
                categories.Add((uint) category);
            return categories.ToArray();
        }

        public virtual partial uint GetActionCategories(ActionType action)
        {
            ActionDescription description;
            return actions.TryGetValue(action, out description) ? (uint) description.Category : 0u;
        }

        public virtual partial uint[] GetActionTypes(bool monitoredTypesOnly)
        {
            List<uint> types = new List<uint>();
            foreach (ActionType action in actions.Keys)
            {
                if (!monitoredTypesOnly || IsActionTypeMonitored(action))
                    types.Add((uint) action);
            }
            return types.ToArray();
        }

        public virtual partial bool IsActionTypeMonitored(ActionType action)
        {
            return Array.IndexOf(monitoredActions, action) >= 0;
        }

        public virtual partial string get_ActionTypeDescription(ActionType action)
        {
            return Describe(action, false);
        }

        public virtual partial string get_ActionTypeDetailedDescription(ActionType action)
        {
            return Describe(action, true);
        }

        public virtual partial string get_PrivilegeTypeDescription(PrivilegeType privilege)
        {
            switch (privilege)
            {
                case PrivilegeType.Allow: return "Allow";
                case PrivilegeType.AllowAndLog: return "Allow and log";
                case PrivilegeType.PermissiveAsk: return "Ask (allow by default)";
                case PrivilegeType.RestrictiveAsk: return "Ask (block by default)";
                case PrivilegeType.Deny: return "Block";
                default: return "Default";
            }
        }

        public virtual partial string get_ResponseTypeDescription(ResponseType response)
        {
            return response == ResponseType.Block ? "Block" : "Permit";
        }

        public virtual partial string get_LogEntryCategoryDescription(LogEntryCategory category)
        {
            switch (category)
            {
                case LogEntryCategory.EngineStartupAndShutdownCat: return "Engine start and stop";
                case LogEntryCategory.EngineGeneralCat: return "Engine";
                case LogEntryCategory.FingerprintUpdateStateChangeCat: return "Fingerprint update state";
                case LogEntryCategory.FingerprintGeneralCat: return "Fingerprints";
                case LogEntryCategory.ComponentStoreCat: return "Component store";
                case LogEntryCategory.VendorStoreCat: return "Vendor store";
                case LogEntryCategory.ScanGeneralCat: return "Scan";
                case LogEntryCategory.ScanStateChangeCat: return "Scan state";
                case LogEntryCategory.KnownAppStoreGeneralCat: return "Known applications";
                case LogEntryCategory.BehaviorPrivilegeChangeCat: return "Behavior policy change";
                case LogEntryCategory.BehaviorPrivilegeUserResponseCat: return "Behavior user response";
                case LogEntryCategory.BehaviorPrivilegeGeneralCat: return "Behavior policy";
                case LogEntryCategory.ExecutePrivilegeChangeCat: return "Execution policy change";
                case LogEntryCategory.ExecutePrivilegeUserResponseCat: return "Execution user response";
                case LogEntryCategory.ExecutePrivilegeGeneralCat: return "Execution policy";
                case LogEntryCategory.SystemExplorerCat: return "System explorer";
                case LogEntryCategory.TypeDescriptorCat: return "Type descriptor";
                default: return "Interception";
            }
        }

        public virtual partial string get_LogEntrySeverityDescription(LogEntrySeverity severity)
        {
            switch (severity)
            {
                case LogEntrySeverity.Sev_Trivia: return "Trivia";
                case LogEntrySeverity.Sev_Notification: return "Notification";
                case LogEntrySeverity.Sev_Warning: return "Warning";
                case LogEntrySeverity.Sev_Error: return "Error";
                default: return "Critical";
            }
        }

        public virtual partial string get_ScanStateDescription(ScanState state)
        {
            return state == ScanState.Active ? "Scanning" : "Idle";
        }

        public virtual partial string get_ScanTypeDescription(ScanType type)
        {
            List<string> parts = new List<string>();
            if ((type & ScanType.Memory) != 0)
                parts.Add("Memory");
            if ((type & ScanType.Registry) != 0)
                parts.Add("Registry");
            if ((type & ScanType.Folders) != 0)
                parts.Add("Files and folders");
            if ((type & ScanType.Cookies) != 0)
                parts.Add("Cookies");
            if ((type & ScanType.SecondPass) != 0)
                parts.Add("Second pass");
            return string.Join(", ", parts.ToArray());
        }

        public virtual partial string get_TaskPriorityDescription(TaskPriority priority)
        {
            switch (priority)
            {
                case TaskPriority.VeryLow: return "Very low";
                case TaskPriority.Low: return "Low";
                case TaskPriority.Normal: return "Normal";
                default: return "High";
            }
        }

        public virtual partial string get_FingerprintStateDescription(FingerprintState state)
        {
            return state == FingerprintState.Updating ? "Updating" : "Not updating";
        }

        public virtual partial string get_ComponentTypeDescription(ComponentType type)
        {
            switch (type)
            {
                case ComponentType.FileComponent: return "File";
                case ComponentType.FolderComponent: return "Folder";
                case ComponentType.RegistryKeyComponent: return "Registry key";
                case ComponentType.RegistryValueComponent: return "Registry value";
                case ComponentType.CookieComponent: return "Cookie";
                case ComponentType.ServiceComponent: return "Service";
                default: return "Driver";
            }
        }

        public virtual partial PrivilegeType PrivilegeFromText(string description)
        {
            return FromText<PrivilegeType>(description, get_PrivilegeTypeDescription);
        }

        public virtual partial ComponentType ComponentTypeFromText(string description)
        {
            return FromText<ComponentType>(description, get_ComponentTypeDescription);
        }

        public virtual partial ActionType ActionTypeFromText(string description)
        {
            return FromText<ActionType>(description, get_ActionTypeDescription);
        }

        public virtual partial ActionCategory ActionCategoryFromText(string description)
        {
            return FromText<ActionCategory>(description, category => category.ToString());
        }

        public virtual partial ResponseType ResponseTypeFromText(string description)
        {
            return FromText<ResponseType>(description, get_ResponseTypeDescription);
        }

        public virtual partial LogEntryCategory LogEntryCategoryFromText(string description)
        {
            return FromText<LogEntryCategory>(description, get_LogEntryCategoryDescription);
        }

        public virtual partial LogEntrySeverity LogEntrySeverityFromText(string description)
        {
            return FromText<LogEntrySeverity>(description, get_LogEntrySeverityDescription);
        }

        public virtual partial ScanType ScanTypeFromText(string description)
        {
            return FromText<ScanType>(description, get_ScanTypeDescription);
        }

        public virtual partial TaskPriority TaskPriorityFromText(string description)
        {
            return FromText<TaskPriority>(description, get_TaskPriorityDescription);
        }

        public virtual partial string get_FingerprintUpdatePhaseDescription(FingerprintUpdatePhase phase)
        {
            switch (phase)
            {
                case FingerprintUpdatePhase.Backup: return "Backing up the fingerprint database";
                case FingerprintUpdatePhase.Erase: return "Removing the old fingerprints";
                case FingerprintUpdatePhase.CopyUserAddedApps: return "Keeping the applications you added";
                default: return "Reading the new fingerprints";
            }
        }

        #endregion
    }
}
