#pragma warning disable 1591

namespace Mideto.ProtectorSvc.Interop {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Reports alleged application misbehavior to the KnownApp component
    /// </summary>
    [TypeLibType(((short)(4160)))]
    [Guid("FE77F771-CECA-43B0-88B5-FFB5FE66780D")]
    [ComImport()]
    public interface IKnownAppBehaviorResponder {
        
        /// <summary>
        /// Reports that an application may be behaving maliciously and requests the user's and
        /// core's permission to proceed.
        /// </summary>
        /// <param name="action">
        /// The action that the application is trying to perform
        /// </param>
        /// <param name="parameters">
        /// Parameters describing the action
        /// </param>
        /// <param name="values">
        /// Values for the parameters listed in the "parameters" argument
        /// </param>
        /// <param name="appIDs">
        /// All applications potentially being affected by this action.
        /// </param>
        /// <param name="responsibleModule">
        /// Full path to the DLL that appears to be responsible for
        /// the suspect action
        /// </param>
        /// <param name="modulesInStack">
        /// Stack trace of the action, in the same order that it occurred
        /// </param>
        /// <param name="queryKey">
        /// The key that will identify this report to the core. This key will only ever be used
        /// by one report at a time.
        ///
        /// Once the response has been determined, the core will notify the IKnownAppExecuteMgr
        /// component of the decision, passing back the appropriate search key.
        /// </param>
        [DispId(1)]
        void QueryForPermission([In] ActionType action, [In] string[] parameters, [In] string[] values, [In] uint[] appIDs, [In] [MarshalAs(UnmanagedType.BStr)] string responsibleModule, [In] string[] modulesInStack, [In] uint queryKey);
    }
    
    /// <summary>
    /// Handles reports of malicious app behavior and responses from the core.
    /// </summary>
    [TypeLibType(((short)(4160)))]
    [Guid("7AA3E49F-C799-4CF5-A2BA-AAF38F79BF97")]
    [ComImport()]
    public interface IKnownAppExecuteMgr : IPrivilegeMgr {
        
        /// <summary>
        /// Notifies the manager that the core's determination of the action in regards to the
        /// specified behavior report is complete.
        /// </summary>
        /// <param name="queryKey">
        /// The key of the query originally given to
        /// IKnownAppBehaviorResponder::QueryForPermission().
        /// </param>
        /// <param name="response">
        /// The action to take in response to the suspect action.
        /// </param>
        [DispId(1)]
        void PermissionDetermined([In] uint queryKey, [In] ResponseType response);
        
        /// <summary>
        /// Gets the full filenames of any unwanted modules in the heap of
        /// any running processes, as judged by the X-Ray tool.
        /// </summary>
        /// <param name="remediate">
        /// Indicates whether certain types of unwanted modules should
        /// be immediately removed; by default, these modules will be.
        /// Unless there is some pressing reason, this parameter should
        /// be left out.
        /// </param>
        /// <param name="considerAppsOnly">
        /// Indicates whether only modules which are loaded as a result of well-known applications
        /// should be considered as unwanted; otherwise, any unwanted
        /// modules will be listed.
        ///
        /// By default, only modules from applications are returned.
        /// </param>
        /// <returns>
        /// The full path and filename of any modules loaded in memory and deemed unwanted, or the
        /// empty string if there are no such modules.
        /// </returns>
        [DispId(2)]
        string[] GetUnwantedModulesInMemory([In] bool remediate = true, [In] bool considerAppsOnly = true);
        
        [DispId(3)]
        bool AutoHideQuarantinedFiles { [DispId(3)] get; [param: In] [DispId(3)] set; }
        
        [DispId(4)]
        bool AutoHideQuarantinedRegistryEntries { [DispId(4)] get; [param: In] [DispId(4)] set; }
        
        [DispId(5)]
        PrivilegeType SuspectVerdictTranslation { [DispId(5)] get; [param: In] [DispId(5)] set; }
        
        [DispId(6)]
        PrivilegeType BadVerdictTranslation { [DispId(6)] get; [param: In] [DispId(6)] set; }
        
        /// <summary>
        /// Determines whether a given application can have its privilege changed.
        /// </summary>
        /// <param name="appID">
        /// The ID of application of interest
        /// </param>
        /// <returns>
        /// true if the application can have its privilege changed; otherwise, false.
        /// </returns>
        [DispId(11)]
        bool CanChangePrivilege([In] uint appID);
        
        /// <summary>
        /// Gets the default privilege for the given application ID
        /// </summary>
        /// <param name="appID">
        /// Application ID who's default privilege is being requested.
        /// </param>
        /// <returns>
        /// The default privilege
        /// </returns>
        [DispId(12)]
        PrivilegeType GetPrivilege([In] uint appID);
        
        /// <summary>
        /// Sets the privilege that the core will give to the specified application from now on.
        /// </summary>
        /// <param name="appID">
        /// The ID of the application whose privilege is to be set
        /// </param>
        /// <param name="privilege">
        /// The new privilege of the given application
        /// </param>
        [DispId(13)]
        void SetPrivilege([In] uint appID, [In] PrivilegeType privilege);
        
        /// <summary>
        /// Gets the list of all app IDs that have had a specific policy set for them
        /// </summary>
        /// <returns>
        /// A list of app IDs
        /// </returns>
        [DispId(14)]
        uint[] GetAppIDsWithSetPolicy();
        
        /// <summary>
        /// Allow this manager receive permission queries from the specified responder. This will
        /// only black or white list the application and may perform other unspecified actions. The
        /// query might not be forwarded to the attached responder if other settings approve or
        /// deny it.
        /// </summary>
        /// <param name="responder">
        /// The component interested in receiving information about known applications.
        /// </param>
        [DispId(15)]
        void RegisterForPermissionResponse([In] [MarshalAs(UnmanagedType.Interface)] IKnownAppExecuteResponder responder);
        
        /// <summary>
        /// Removes the registered responder.
        /// </summary>
        [DispId(16)]
        void UnregisterForPermissionResponse();
    }
    
    /// <summary>
    /// Responds to permission requests for known applications.
    /// </summary>
    [TypeLibType(((short)(4160)))]
    [Guid("84B1546B-6FAE-447E-9E25-E62AE181A9E9")]
    [ComImport()]
    public interface IKnownAppExecuteResponder {
        
        /// <summary>
        /// Queries the object for actions to take when the core indicates that an application is
        /// attempting to execute.
        /// </summary>
        /// <param name="appIDs">
        /// The applications that are attempting to handle the object. The applications are in the
        /// order returned by FileInformation::GetRelatedAppIDs().
        /// </param>
        /// <param name="filename">
        /// The full pathname of the object that is being handled.
        /// </param>
        /// <param name="launchingExe">
        /// The full pathname of the executable launching this file.
        /// </param>
        /// <param name="queryKey">
        /// The key to respond with once the decision of how to handle the object is made.
        /// </param>
        [DispId(1)]
        void QueryForPermission([In] uint[] appIDs, [In] [MarshalAs(UnmanagedType.BStr)] string filename, [In] [MarshalAs(UnmanagedType.BStr)] string launchingExe, [In] uint queryKey);
        
        /// <summary>
        /// Queries the object for actions to take when the core indicates that an application is
        /// attempting to store a cookie
        /// </summary>
        /// <param name="appIDs">
        /// The applications that are attempting to handle the object. The applications are in the
        /// order returned by FileInformation::GetRelatedAppIDs().
        /// </param>
        /// <param name="url">
        /// The full pathname of the object that is being handled.
        /// </param>
        /// <param name="queryKey">
        /// The key to respond with once the decision of how to handle the cookie is made.
        /// </param>
        [DispId(2)]
        void QueryForCookiePermission([In] uint[] appIDs, [In] [MarshalAs(UnmanagedType.BStr)] string url, [In] uint queryKey);
    }
    
    /// <summary>
    /// Represents data about known applications on this system.
    /// </summary>
    [Guid("C64305A4-D76C-4C7F-BC94-DA0758143AAB")]
    [TypeLibType(((short)(4160)))]
    [ComImport()]
    public interface IKnownAppStore {
        
        /// <summary>
        /// Gets the collection of files and registry keys that are used by an application.
        /// </summary>
        /// <param name="appID">
        /// The application ID of the application of interest.
        /// </param>
        [DispId(1)]
        Component[] GetAppComponents([In] uint appID);
        
        /// <summary>
        /// Gets a list of all application IDs (AppIDs) on the system.
        /// </summary>
        /// <param name="appIDs">
        /// An array of all the application IDs or NULL if the function fails.
        /// </param>
        [DispId(2)]
        void GetApplicationIdentifiers(out uint[] appIDs);
        
        /// <summary>
        /// Gets management-friendly application information about a known app.
        /// </summary>
        /// <param name="appID">
        /// The ID of the app of interest.
        /// </param>
        /// <returns>
        /// The information for the application with the given ID.
        /// </returns>
        [DispId(3)]
        AppInfo GetAppInfo([In] uint appID);
        
        /// <summary>
        /// Removes some or all components of an application, including the app within this core's
        /// overall AppID list.
        /// </summary>
        /// <param name="appID">
        /// ID of the app whose components are to be removed.
        /// </param>
        /// <param name="deleteSharedModules">
        /// true to indicate that this app is being removed from the system entirely. If so, any
        /// modules that affect the system but are used by other won't be removed.
        /// 
        /// false to indicate that this app is only being removed on a per-user basis, in which case
        /// the core will only delete non-shared modules.
        /// </param>
        /// <param name="rebootRequired">
        /// Set to true if a reboot is required after this operation.
        /// </param>
        [DispId(4)]
        void DeleteAppComponents([In] uint appID, [In] bool deleteSharedModules, out bool rebootRequired);
    }
    
    /// <summary>
    /// Logging support.
    /// </summary>
    [Guid("A0404522-0009-4B78-91E2-52DD3CF6672F")]
    [TypeLibType(((short)(4160)))]
    [ComImport()]
    public interface ILog {
        
        /// <summary>
        /// Retrieves all log entries meeting the filter criteria
        /// </summary>
        /// <param name="from">
        /// Only entries created after, and including, this date and time will be retrieved.
        /// </param>
        /// <param name="to">
        /// Only entries created before, and including, this date and time be retrieved.
        /// </param>
        /// <param name="categoryMask">
        /// Category of entries to be retrieved. This mask is automatically translated to a SQL
        /// IN() statement, with bits flipped for each category. Zero will return no entries.
        /// </param>
        /// <param name="severityMask">
        /// Severity of entries to be retrieved. This mask is automatically translated to a SQL IN()
        /// statement, with bits flipped for each severity according to a model indicated in
        /// "LogEntrySeverity" in "Core Component Specification: Public IDL".
        /// </param>
        [DispId(1)]
        LogEntry[] GetEntries([In] System.DateTime from, [In] System.DateTime to, [In] uint categoryMask, [In] uint severityMask);
    }
    
    /// <summary>
    /// Provides policy query and delivery of actions to the core.
    /// </summary>
    [TypeLibType(((short)(4160)))]
    [Guid("B7A701B7-C7EC-4B82-8E1E-3CEB8589ECC0")]
    [ComImport()]
    public interface IPrivilegeMgr {
        
        /// <summary>
        /// Notifies the manager that the core's determination of the action in regards to the
        /// specified behavior report is complete.
        /// </summary>
        /// <param name="queryKey">
        /// The key of the query originally given to QueryForPermission().
        /// </param>
        /// <param name="response">
        /// The action that this manager should take
        /// </param>
        [DispId(1)]
        void PermissionDetermined([In] uint queryKey, [In] ResponseType response);
        
        /// <summary>
        /// Gets the full filenames of any unwanted modules in the heap of any running processes, as
        /// judged by the X-Ray tool.
        /// </summary>
        /// <param name="remediate">
        /// Indicates whether certain types of unwanted modules should
        /// be immediately removed; by default, these modules will be.
        /// Unless there is some pressing reason, this parameter should
        /// be left out.
        /// </param>
        /// <param name="considerAppsOnly">
        /// Indicates whether only modules which are loaded as a result of well-known applications
        /// should be considered as unwanted; otherwise, any unwanted modules will be listed.<p/>
        /// <br></br>By default, only modules from applications are returned.
        /// </param>
        /// <returns>
        /// The full path and filename of any modules loaded in memory and deemed unwanted, or the
        /// empty string if there are no such modules.
        /// </returns>
        [DispId(2)]
        string[] GetUnwantedModulesInMemory([In] bool remediate = true, [In] bool considerAppsOnly = true);
        
        /// <summary>
        /// Indicates whether the policy for quarantined items is to automatically hide any
        /// quarantined files.
        /// </summary>
        [DispId(3)]
        bool AutoHideQuarantinedFiles {
            // The getter carries the same DispId as the property because COM dispatch tells a read
            // from a write by the invoke kind, not by a separate identifier; giving the getter a
            // different DispId would route late-bound reads to another member.
            [DispId(3)]
            get;
            // The [param: In] attribute applies to the setter's implicit value parameter, so the
            // flag is marshalled to the service only and is never copied back to the caller. The
            // setter keeps DispId 3 so late-bound writes land on the same member the getter reads.
            [param: In]
            [DispId(3)]
            set;
        }
        
        /// <summary>
        /// Determines whether the policy for quarantined items has the system automatically hide
        /// any quarantined registry entries.
        /// </summary>
        [DispId(4)]
        bool AutoHideQuarantinedRegistryEntries {
            // This getter shares DispId 4 with its property and setter, so late-bound reads and
            // writes address the same member. Changing the number on only one of the three would
            // split reads and writes apart.
            [DispId(4)]
            get;
            // The value parameter is marked [In] so the flag is marshalled one way, to the
            // service. The setter keeps DispId 4 to match the getter and the property.
            [param: In]
            [DispId(4)]
            set;
        }
        
        /// <summary>
        /// Gets/sets the policy which indicates what a suspect verdict issued from a response agent
        /// will be automatically translated to. Values: AllowOnce, SelfPolicy, AllowAlways,
        /// RemoveOnce, RemoveAlways.
        /// </summary>
        [DispId(5)]
        PrivilegeType SuspectVerdictTranslation {
            // This getter reads the PrivilegeType that a suspect verdict is turned into. The
            // summary lists AllowOnce, SelfPolicy, AllowAlways, RemoveOnce and RemoveAlways as the
            // accepted values. It shares DispId 5 with the property and setter so late-bound reads
            // and writes address the same member.
            [DispId(5)]
            get;
            // The new PrivilegeType is passed [In] only, so nothing is copied back to the caller.
            // Values outside the listed set still compile, because PrivilegeType is an enum and C#
            // does not range-check casts to an enum, so callers must keep to the documented values
            // themselves. The DispId stays 5 to match the getter.
            [param: In]
            [DispId(5)]
            set;
        }
        
        /// <summary>
        /// Gets/sets the policy which indicates what a bad verdict issued from a response agent
        /// will be automatically translated to. Values: AllowOnce, SelfPolicy, AllowAlways,
        /// RemoveOnce, RemoveAlways.
        /// </summary>
        [DispId(6)]
        PrivilegeType BadVerdictTranslation {
            // This getter reads the PrivilegeType that a bad verdict is turned into. It accepts
            // the same value set as the suspect translation, but the two are separate properties,
            // so each one must be read or set on its own. It shares DispId 6 with the property and
            // setter.
            [DispId(6)]
            get;
            // The privilege is marshalled [In] only. The DispId stays 6 so late-bound writes reach
            // the same member the getter reads, and it must stay distinct from DispId 5 so that
            // setting the bad-verdict policy never overwrites the suspect-verdict policy.
            [param: In]
            [DispId(6)]
            set;
        }
    }
    
    /// <summary>
    /// Generic progress callback handler
    /// </summary>
    [Guid("963CFC1B-720E-49AE-AAAB-00BB9EBC51A5")]
    [TypeLibType(((short)(4160)))]
    [ComImport()]
    public interface IProgressCallback {
        
        /// <summary>
        /// Signals the caller of our current progress
        /// </summary>
        /// <param name="description">
        /// A description of our current progress, i.e. what item we are working
        /// with, or what we are doing
        /// </param>
        /// <param name="current">
        /// The interface specific indicator of our current completion
        /// </param>
        /// <param name="total">
        /// The interface/implementee specific indicator of what 100% complete is
        /// </param>
        /// <param name="cancel">
        /// A flag in which the caller can indicate that the operation was canceled when the user
        /// clicked a Cancel button. The caller can ignore this flag if it has no cancel capability
        /// or chooses not to expose such capability in its UI.
        /// </param>
        [DispId(1)]
        void OnProgress([In] [MarshalAs(UnmanagedType.BStr)] string description, [In] uint current, [In] uint total, out bool cancel);
    }
    
    /// <summary>
    /// Virus and malware scan support; also includes "X-Ray" memory search functionality for
    /// certain unwanted modules.
    /// </summary>
    [TypeLibType(((short)(4160)))]
    [Guid("C3B6AB50-2C13-4446-A20F-D6287443F641")]
    [ComImport()]
    public interface IScan {
        
        /// <summary>
        /// Gets information about the results of the last completed scans, including malicious
        /// files and heuristically detected known app activity.
        /// </summary>
        /// <param name="appIDs">
        /// Complete list of application IDs
        /// </param>
        /// <param name="newlyDiscoveredAppIDs">
        /// An array of application IDs which have recently been detected on the
        /// system
        /// </param>
        /// <param name="vendors">
        /// A list of vendor names
        /// </param>
        /// <param name="unwantedModulesInMemory">
        /// A list of modules in running processes
        /// </param>
        [DispId(1)]
        void GetLastScanResults(out uint[] appIDs, out uint[] newlyDiscoveredAppIDs, out VendorAndFiles[] vendors, out string[] unwantedModulesInMemory);
        
        /// <summary>
        /// Signals to our XRay sensor to end any processes that are in memory.
        /// </summary>
        /// <param name="unwantedModules">
        /// List of malicious files
        /// </param>
        [DispId(2)]
        string[] EndProcesses([In] string[] unwantedModules);
        
        /// <summary>
        /// Directs to start a single or full scan.
        /// </summary>
        /// <param name="type">
        /// Type of scan to run.  Must be one of the types defined
        /// by ::ScanType.
        /// </param>
        /// <param name="priority">
        /// The priority which to carry out the scan.
        /// </param>
        /// <param name="excludeSystemRestoreFolders">
        /// Indicates if we should exclude scanning the
        /// 'System Volume Information' folder or not.
        /// </param>
        /// <param name="Folders">
        /// Obsolete - do not use
        /// </param>
        /// <param name="throttle">
        /// Throttling value from 0 to 100.
        /// The 0 value indicates that the scan should try to utilize all available resources.
        /// A 100 value indicates that the scan should not utilize resources.
        /// </param>
        [DispId(3)]
        void StartScan([In] uint type, [In] TaskPriority priority, [In] bool excludeSystemRestoreFolders, [In] [Optional] ScanFolder[] Folders, [In] uint throttle = 100u);
        
        /// <summary>
        /// Stop the currently running scan
        /// </summary>
        [DispId(4)]
        void StopScan();
        
        /// <summary>
        /// Whether a scan is running now.
        /// </summary>
        [DispId(5)]
        ScanState StateOfScan { [DispId(5)] get; }
    }
    
    /// <summary>
    /// Provides system-wide queries against the current state of the system, particularly the
    /// start-up state and processes in memory and application relationships. This component is
    /// informative only. To actually scan for problems, use this tool's native functionality.
    /// </summary>
    [Guid("827536C4-B4DA-407F-A1D6-4ED94A3B762D")]
    [TypeLibType(((short)(4160)))]
    [ComImport()]
    public interface ISystemExplorer {
        
        /// <summary>
        /// Gets all processes in memory and any modules (DLLs) loaded in memory.
        /// </summary>
        [DispId(1)]
        ProcessAndModules[] GetProcessesInMemory();
        
        /// <summary>
        /// Gets the full pathnames of programs started from the startup menu, as reported by the
        /// Windows API.
        /// </summary>
        [DispId(2)]
        string[] GetAppsInStartupMenu();
        
        /// <summary>
        /// Gets the full pathnames of programs started from the registry's start-up entries.
        /// </summary>
        [DispId(3)]
        string[] GetAppsInRegistryStart();
        
        /// <summary>
        /// Gets all Explorer bands as reported by Internet Explorer.
        /// </summary>
        [DispId(4)]
        string[] GetExplorerBands();
        
        /// <summary>
        /// Gets all Browser Helper Objects (BHOs) as reported by the registry
        /// </summary>
        [DispId(5)]
        string[] GetBHOs();
        
        /// <summary>
        /// Gets all Layered Service Providers (LSPs)
        /// </summary>
        [DispId(6)]
        string[] GetLSPs();
        
        /// <summary>
        /// Gets all Active-X control enumerations as reported by the Windows API
        /// </summary>
        [DispId(7)]
        string[] GetActiveXControls();
        
        /// <summary>
        /// Gets all running processes that have the indicated file loaded in memory
        /// </summary>
        /// <param name="filename">
        /// The fullpath to the module that is being searched for within all running
        /// processes.
        /// </param>
        /// <returns>
        /// Information about each running process that has the module loaded.
        /// </returns>
        [DispId(8)]
        ProcessInfo[] GetHostProcesses([In] [MarshalAs(UnmanagedType.BStr)] string filename);
        
        /// <summary>
        /// Terminates the indicated process
        /// </summary>
        /// <param name="processID">
        /// The process identifier of the running process to end
        /// </param>
        [DispId(9)]
        void EndProcess([In] uint processID);
        
        /// <summary>
        /// Gets the full filenames of any unwanted modules in the heap of
        /// any running processes, as judged by the System Explorer tool.
        /// </summary>
        /// <param name="remediate">
        /// Indicates whether certain types of unwanted modules should
        /// be immediately removed; by default, these modules will be.
        /// Unless there is some pressing reason, this parameter should
        /// be left out.
        /// </param>
        /// <param name="considerAppsOnly">
        /// Indicates whether only modules which are loaded as a result of well-known applications
        /// should be considered as unwanted; otherwise, any unwanted
        /// modules will be listed.<p/>
        /// <br></br>By default, only modules from applications are returned.
        /// </param>
        /// <returns>
        /// The full path and filename of any modules loaded in memory and deemed unwanted, or the
        /// empty string if there are no such modules.
        /// </returns>
        [DispId(10)]
        string[] GetUnwantedModulesInMemory([In] bool remediate = true, [In] bool considerAppsOnly = true);
        
        /// <summary>
        /// Signals to end any processes that are in memory.
        /// </summary>
        /// <param name="unwantedModules">
        /// List of unwantedFiles to end
        /// </param>
        [DispId(11)]
        string[] EndProcesses([In] string[] unwantedModules);
        
        /// <summary>
        /// Queries whether the provided filename is protected (i.e. in quarantine)
        /// </summary>
        /// <param name="filename">
        /// Path of the file that is being queried.
        /// </param>
        /// <returns>
        /// True if the file is protected, False otherwise
        /// </returns>
        [DispId(12)]
        bool IsFileProtected([In] [MarshalAs(UnmanagedType.BStr)] string filename);
    }
    
    /// <summary>
    /// Converts the interface's enumerations to and from different formats - mostly DWORDs,
    /// linguistic strings, and XML strings.
    /// </summary>
    [Guid("1B41AC64-B366-4E18-8069-6A97818A6334")]
    [TypeLibType(((short)(4160)))]
    [ComImport()]
    public interface ITypeDescriptor {
        
        /// <summary>
        /// Gets all action categories as a single enumeration
        /// </summary>
        [DispId(1)]
        uint[] GetAllActionCategories();
        
        /// <summary>
        /// Fills an enumeration with all action categories (that is, actions grouped by type)
        /// applicable to the specified action type specifier.
        /// </summary>
        /// <param name="action">
        /// Action to find categories for.
        /// </param>
        /// <returns>
        /// A set of categories this action belongs to.
        /// </returns>
        [DispId(3)]
        uint GetActionCategories([In] ActionType action);
        
        /// <summary>
        /// Gets a list of action types.
        /// </summary>
        /// <param name="monitoredTypesOnly">
        /// True if this routine should only return actions that are registered.
        /// </param>
        /// <returns>
        /// An enumeration of action types
        /// </returns>
        [DispId(4)]
        uint[] GetActionTypes([In] bool monitoredTypesOnly);
        
        /// <summary>
        /// Determines whether an action type is one that is monitored.
        /// </summary>
        /// <param name="action">
        /// Action to inspect.
        /// </param>
        /// <returns>
        /// true if the action is monitored.
        /// </returns>
        [DispId(5)]
        bool IsActionTypeMonitored([In] ActionType action);
        
        /// <summary>
        /// Gets the British English language-based string that identifies the supplied type.
        /// </summary>
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_ActionTypeDescription([In] ActionType action);
        
        /// <summary>
        /// Gets the British English language-based string that describes the supplied type, i.e.
        /// what action and resource the shown type represents.
        /// </summary>
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_ActionTypeDetailedDescription([In] ActionType action);
        
        /// <summary>
        /// Gets the British English language-based string for the supplied privilege value
        /// </summary>
        [DispId(8)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_PrivilegeTypeDescription([In] PrivilegeType privilege);
        
        /// <summary>
        /// Gets the British English language-based string for the supplied response value
        /// </summary>
        [DispId(9)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_ResponseTypeDescription([In] ResponseType response);
        
        /// <summary>
        /// Gets the British English language-based string for the supplied log entry category
        /// value
        /// </summary>
        [DispId(11)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_LogEntryCategoryDescription([In] LogEntryCategory category);
        
        /// <summary>
        /// Gets the British English language-based string for the supplied log entry severity
        /// value
        /// </summary>
        [DispId(13)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_LogEntrySeverityDescription([In] LogEntrySeverity severity);
        
        /// <summary>
        /// Gets the British English language-based string for the supplied scan state
        /// value.
        /// </summary>
        [DispId(14)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_ScanStateDescription([In] ScanState state);
        
        /// <summary>
        /// Gets the British English language-based string for the supplied scan type.
        /// </summary>
        [DispId(15)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_ScanTypeDescription([In] ScanType type);
        
        /// <summary>
        /// Gets the British English language-based string for the supplied task priority
        /// </summary>
        [DispId(16)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_TaskPriorityDescription([In] TaskPriority priority);
        
        /// <summary>
        /// Gets the British English language-based string for the supplied fingerprint state
        /// value
        /// </summary>
        [DispId(17)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_FingerprintStateDescription([In] FingerprintState state);
        
        /// <summary>
        /// Gets the British English language-based string for the supplied component type value
        /// </summary>
        [DispId(18)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_ComponentTypeDescription([In] ComponentType type);
        
        /// <summary>
        /// Returns the privilege type parsed from the specified description from the string field
        /// PrivilegeTypeDescription
        /// </summary>
        /// <param name="description">
        /// The privilege type description
        /// </param>
        /// <returns>
        /// Returns the privilege type parsed from the specified description, or the PrivilegeType
        /// value of zero (no privilege type) if there's no match.
        /// </returns>
        [DispId(19)]
        PrivilegeType PrivilegeFromText([In] [MarshalAs(UnmanagedType.BStr)] string description);
        
        /// <summary>
        /// Returns the component type parsed from the specified description from the string field
        /// ComponentTypeDescription
        /// </summary>
        /// <param name="description">
        /// The component type description
        /// </param>
        /// <returns>
        /// Returns the component type parsed from the specified description, or the ComponentType
        /// value of zero (no component type) if there's no match.
        /// </returns>
        [DispId(20)]
        ComponentType ComponentTypeFromText([In] [MarshalAs(UnmanagedType.BStr)] string description);
        
        /// <summary>
        /// Returns the action type parsed from the specified description from the string field
        /// ActionTypeDescription
        /// </summary>
        /// <param name="description">
        /// The action type description
        /// </param>
        /// <returns>
        /// Returns the action type parsed from the specified description, or the ActionType value
        /// of zero (no action type) if there's no match.
        /// </returns>
        [DispId(21)]
        ActionType ActionTypeFromText([In] [MarshalAs(UnmanagedType.BStr)] string description);
        
        /// <summary>
        /// Returns the action category parsed from the specified description from the string field
        /// ActionCategoryDescription
        /// </summary>
        /// <param name="description">
        /// The action category description
        /// </param>
        /// <returns>
        /// Returns the action category parsed from the specified description, or the ActionCategory
        /// value of zero (no action category) if there's no match.
        /// </returns>
        [DispId(22)]
        ActionCategory ActionCategoryFromText([In] [MarshalAs(UnmanagedType.BStr)] string description);
        
        /// <summary>
        /// Returns the response type parsed from the specified description from the string field
        /// ResponseTypeDescription
        /// </summary>
        /// <param name="description">
        /// The response type description
        /// </param>
        /// <returns>
        /// Returns the response type parsed from the specified description, or the ResponseType
        /// value of zero (no response type) if there's no match.
        /// </returns>
        [DispId(23)]
        ResponseType ResponseTypeFromText([In] [MarshalAs(UnmanagedType.BStr)] string description);
        
        /// <summary>
        /// Returns the log entry category parsed from the specified description from the string
        /// field LogEntryCategoryDescription
        /// </summary>
        /// <param name="description">
        /// The log entry category description
        /// </param>
        /// <returns>
        /// Returns the log entry category parsed from the specified description, or the
        /// LogEntryCategory value of zero (no category) if there's no match.
        /// </returns>
        [DispId(24)]
        LogEntryCategory LogEntryCategoryFromText([In] [MarshalAs(UnmanagedType.BStr)] string description);
        
        /// <summary>
        /// Returns the log entry severity parsed from the specified description from the string
        /// field LogEntrySeverityDescription
        /// </summary>
        /// <param name="description">
        /// The log entry severity description
        /// </param>
        /// <returns>
        /// Returns the log entry severity parsed from the specified description, or the
        /// LogEntrySeverity value of zero (no severity) if there's no match.
        /// </returns>
        [DispId(25)]
        LogEntrySeverity LogEntrySeverityFromText([In] [MarshalAs(UnmanagedType.BStr)] string description);
        
        /// <summary>
        /// Returns the scan type parsed from the specified description from the string field
        /// ScanTypeDescription
        /// </summary>
        /// <param name="description">
        /// The scan type description
        /// </param>
        /// <returns>
        /// Returns the scan type parsed from the specified description, or the ScanType value of
        /// zero (no scan type) if there's no match.
        /// </returns>
        [DispId(26)]
        ScanType ScanTypeFromText([In] [MarshalAs(UnmanagedType.BStr)] string description);
        
        /// <summary>
        /// Returns the task priority parsed from the specified description from the string field
        /// TaskPriorityDescription
        /// </summary>
        /// <param name="description">
        /// The task priority description
        /// </param>
        /// <returns>
        /// Returns the task priority parsed from the specified description, or the TaskPriority
        /// value of zero (no priority) if there's no match.
        /// </returns>
        [DispId(27)]
        TaskPriority TaskPriorityFromText([In] [MarshalAs(UnmanagedType.BStr)] string description);
        
        /// <summary>
        /// Gets the British English language-based string for the supplied fingerprint update
        /// phase value
        /// </summary>
        [DispId(28)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_FingerprintUpdatePhaseDescription([In] FingerprintUpdatePhase phase);
    }
    
    /// <summary>
    /// Enforces vendor behavior that is to be allowed, such as DLLs finding and
    /// loading other DLLs in funny locations, spawning processes, registry access, etc.
    /// </summary>
    [Guid("1DD9D8BF-0310-444D-A2C8-26D07074C6AF")]
    [TypeLibType(((short)(4160)))]
    [ComImport()]
    public interface IVendorBehaviorMgr : IPrivilegeMgr {
        
        /// <summary>
        /// Notifies the manager that the core's determination of the action in regards to the
        /// specified behavior report is complete.
        /// </summary>
        /// <param name="queryKey">
        /// The key of the query originally given to QueryForPermission().
        /// </param>
        /// <param name="response">
        /// The action that this manager should take
        /// </param>
        [DispId(1)]
        void PermissionDetermined([In] uint queryKey, [In] ResponseType response);
        
        /// <summary>
        /// Gets the full filenames of any unwanted modules in the heap of any running processes, as
        /// judged by the X-Ray tool.
        /// </summary>
        /// <param name="remediate">
        /// Indicates whether certain types of unwanted modules should
        /// be immediately removed; by default, these modules will be.
        /// Unless there is some pressing reason, this parameter should
        /// be left out.
        /// </param>
        /// <param name="considerAppsOnly">
        /// Indicates whether only modules which are loaded as a result of well-known applications
        /// should be considered as unwanted; otherwise, any unwanted modules will be listed.<p/>
        /// <br></br>By default, only modules from applications are returned.
        /// </param>
        /// <returns>
        /// The full path and filename of any modules loaded in memory and deemed unwanted, or the
        /// empty string if there are no such modules.
        /// </returns>
        [DispId(2)]
        string[] GetUnwantedModulesInMemory([In] bool remediate = true, [In] bool considerAppsOnly = true);
        
        [DispId(3)]
        bool AutoHideQuarantinedFiles { [DispId(3)] get; [param: In] [DispId(3)] set; }
        
        [DispId(4)]
        bool AutoHideQuarantinedRegistryEntries { [DispId(4)] get; [param: In] [DispId(4)] set; }
        
        [DispId(5)]
        PrivilegeType SuspectVerdictTranslation { [DispId(5)] get; [param: In] [DispId(5)] set; }
        
        [DispId(6)]
        PrivilegeType BadVerdictTranslation { [DispId(6)] get; [param: In] [DispId(6)] set; }
        
        /// <summary>
        /// Gets a list of vendor names available for policy management
        /// </summary>
        /// <returns>
        /// A list of vendor names
        /// </returns>
        [DispId(11)]
        string[] GetVendorNames();
        
        /// <summary>
        /// Checks for ad-hoc privilege escalation.
        /// </summary>
        /// <param name="vendorName">
        /// The name of the vendor that the privilege is requested for.
        /// </param>
        /// <param name="action">
        /// The action that the privilege is requested for.
        /// </param>
        /// <returns>
        /// true if the privilege can be increased permanently; otherwise, false.
        /// </returns>
        [DispId(12)]
        bool CanChangePrivilege([In] [MarshalAs(UnmanagedType.BStr)] string vendorName, [In] ActionType action);
        
        /// <summary>
        /// Gets the privilege value for the specified vendor and action
        /// </summary>
        /// <param name="vendorName">
        /// Vendor name of the queried privilege.
        /// </param>
        /// <param name="action">
        /// The action that the privilege is queried for.
        /// </param>
        [DispId(13)]
        PrivilegeType GetPrivilege([In] [MarshalAs(UnmanagedType.BStr)] string vendorName, [In] ActionType action);
        
        /// <summary>
        /// Determines the policies for the named vendor.
        /// </summary>
        /// <param name="vendorName">
        /// The name of the vendor of interest.
        /// </param>
        /// <returns>
        /// The policies for this vendor.
        /// </returns>
        [DispId(14)]
        Policy[] GetPolicies([In] [MarshalAs(UnmanagedType.BStr)] string vendorName);
        
        /// <summary>
        /// Sets the privilege on an action for the specified vendor.
        /// </summary>
        /// <param name="vendorName">
        /// Name of the vendor to set the policy for.
        /// </param>
        /// <param name="action">
        /// The action to set the policy with.
        /// </param>
        /// <param name="privilege">
        /// The privilege of the given action for the given vendor.
        /// </param>
        [DispId(15)]
        void SetPrivilege([In] [MarshalAs(UnmanagedType.BStr)] string vendorName, [In] ActionType action, [In] PrivilegeType privilege);
        
        /// <summary>
        /// Register a responder to receive queries about vendor-following applications behavior.
        /// This is only regarding black or white-listing.
        /// </summary>
        /// <param name="responder">
        /// The component interested in receiving information about behavior of vendor applications.
        /// </param>
        [DispId(16)]
        void RegisterForPermissionResponse([In] [MarshalAs(UnmanagedType.Interface)] IVendorBehaviorResponder responder);
        
        /// <summary>
        /// Removes the registered responder.
        /// </summary>
        [DispId(17)]
        void UnregisterForPermissionResponse();
    }
}
