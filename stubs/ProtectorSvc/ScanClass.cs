// Stand-in for the Protector service: the scan. The service runs one scan at a time, shared by
// every ScanClass object: all of them see its state and get its events. A scan runs on a worker
// thread over the ScanType flags it is given: memory (the files the running processes have mapped),
// registry (the XDG autostart entries and the programs they start), folders (the ScanFolder[]
// given) and cookies (none on this machine), and matches each file against the fingerprints.
// What the last scan found is kept in DataFolder/scan.txt:
//   found<TAB>appID          an application found by any scan so far
//   app<TAB>appID            found by the last scan
//   new<TAB>appID            found by the last scan and by none before it
//   vendor<TAB>name<TAB>files a vendor of files the last scan found ('*' between the files)
//   module<TAB>file          an unwanted module in memory that the last scan found
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Mideto.ProtectorSvc.Interop
{
    public partial class ScanClass : ServiceObject
    {
        private _IScanEvents_EventProvider eventProvider;

        public ScanClass()
        {
            Service.StartMonitors();
        }

        #region IScan

        public virtual partial void GetLastScanResults(out uint[] appIDs, out uint[] newlyDiscoveredAppIDs, out VendorAndFiles[] vendors, out string[] unwantedModulesInMemory)
        {
            lock (Service.ScanLock)
            {
                Service.LoadScanResults();
                appIDs = Service.LastScan.Apps.ToArray();
                newlyDiscoveredAppIDs = Service.LastScan.NewApps.ToArray();
                List<VendorAndFiles> found = new List<VendorAndFiles>();
                foreach (KeyValuePair<string, List<string>> vendor in Service.LastScan.Vendors)
                {
                    VendorAndFiles item = new VendorAndFiles();
                    item.vendorName = vendor.Key;
                    item.filenames = string.Join("*", vendor.Value.ToArray());
                    found.Add(item);
                }
                vendors = found.ToArray();
                unwantedModulesInMemory = Service.LastScan.Modules.ToArray();
            }
        }

        public virtual partial string[] EndProcesses(string[] unwantedModules)
        {
            return Service.EndProcessesWith(unwantedModules);
        }

        public virtual partial void StartScan(uint type, TaskPriority priority, bool excludeSystemRestoreFolders, ScanFolder[] Folders, uint throttle)
        {
            Service.StartScan(type, priority, excludeSystemRestoreFolders, Folders, throttle);
        }

        public virtual partial void StopScan()
        {
            Service.StopScan();
        }

        public virtual partial ScanState StateOfScan
        {
            get { return Service.StateOfScan; }
        }

        #endregion

        #region Events

        private _IScanEvents_Event Events
        {
            get
            {
                lock (this)
                {
                    if (eventProvider == null)
                        eventProvider = new _IScanEvents_EventProvider(this);
                    return eventProvider;
                }
            }
        }

        public virtual partial event _IScanEvents_ScanCompletedEventHandler ScanCompleted
        {
            add { Events.ScanCompleted += value; }
            remove { Events.ScanCompleted -= value; }
        }

        public virtual partial event _IScanEvents_ScanAbortedEventHandler ScanAborted
        {
            add { Events.ScanAborted += value; }
            remove { Events.ScanAborted -= value; }
        }

        public virtual partial event _IScanEvents_ScanFailedEventHandler ScanFailed
        {
            add { Events.ScanFailed += value; }
            remove { Events.ScanFailed -= value; }
        }

        public virtual partial event _IScanEvents_ScanStateChangedEventHandler ScanStateChanged
        {
            add { Events.ScanStateChanged += value; }
            remove { Events.ScanStateChanged -= value; }
        }

        public virtual partial event _IScanEvents_ScanTypeChangedEventHandler ScanTypeChanged
        {
            add { Events.ScanTypeChanged += value; }
            remove { Events.ScanTypeChanged -= value; }
        }

        public virtual partial event _IScanEvents_ScanProgressEventHandler ScanProgress
        {
            add { Events.ScanProgress += value; }
            remove { Events.ScanProgress -= value; }
        }

        public virtual partial event _IScanEvents_KnownAppComponentFoundDuringScanEventHandler KnownAppComponentFoundDuringScan
        {
            add { Events.KnownAppComponentFoundDuringScan += value; }
            remove { Events.KnownAppComponentFoundDuringScan -= value; }
        }

        public virtual partial event _IScanEvents_VendorFoundDuringScanEventHandler VendorFoundDuringScan
        {
            add { Events.VendorFoundDuringScan += value; }
            remove { Events.VendorFoundDuringScan -= value; }
        }

        public virtual partial event _IScanEvents_ScanErrorEventHandler ScanError
        {
            add { Events.ScanError += value; }
            remove { Events.ScanError -= value; }
        }

        public virtual partial event _IScanEvents_LastScanResultsInvalidatedEventHandler LastScanResultsInvalidated
        {
            add { Events.LastScanResultsInvalidated += value; }
            remove { Events.LastScanResultsInvalidated -= value; }
        }

        #endregion
    }

    internal static partial class Service
    {
        private const string ScanFile = "scan.txt";

        /// <summary>
        /// What a scan found.
        /// </summary>
        internal class ScanResults
        {
            public List<uint> Apps = new List<uint>();
            public List<uint> NewApps = new List<uint>();
            public SortedDictionary<string, List<string>> Vendors = new SortedDictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            public List<string> Modules = new List<string>();
        }

        /// <summary>
        /// Guards the scan's state below; never held while a sink is called.
        /// </summary>
        internal static readonly object ScanLock = new object();
        internal static ScanResults LastScan;
        private static List<uint> appsFoundBefore;
        private static Thread scanThread;
        private static volatile bool scanStopRequested;

        internal static ScanState StateOfScan
        {
            get
            {
                lock (ScanLock)
                {
                    return scanThread != null ? ScanState.Active : ScanState.Idle;
                }
            }
        }

        /// <summary>
        /// Starts the service's scan on a worker thread; COMException when one runs already.
        /// </summary>
        internal static void StartScan(uint type, TaskPriority priority, bool excludeSystemRestoreFolders, ScanFolder[] folders, uint throttle)
        {
            lock (ScanLock)
            {
                if (scanThread != null)
                    throw new COMException("A scan is already running.", unchecked((int) 0x80004005));
                ScanFolder[] given = folders == null ? new ScanFolder[0] : (ScanFolder[]) folders.Clone();
                scanStopRequested = false;
                scanThread = new Thread(delegate() { RunScan(type, excludeSystemRestoreFolders, given, Math.Min(throttle, 100u)); });
                scanThread.Name = "Protector service scan";
                scanThread.IsBackground = true;
                scanThread.Priority = priority == TaskPriority.VeryLow ? ThreadPriority.Lowest
                    : priority == TaskPriority.Low ? ThreadPriority.BelowNormal
                    : priority == TaskPriority.High ? ThreadPriority.AboveNormal : ThreadPriority.Normal;
                scanThread.Start();
            }
            Log(LogEntryCategory.ScanStateChangeCat, LogEntrySeverity.Sev_Notification, "Scan started (type " + type.ToString(CultureInfo.InvariantCulture) + ").");
        }

        /// <summary>
        /// Asks the running scan to end; it then raises ScanAborted. Nothing when none runs.
        /// </summary>
        internal static void StopScan()
        {
            lock (ScanLock)
            {
                if (scanThread != null)
                    scanStopRequested = true;
            }
        }

        /// <summary>
        /// Reads scan.txt once, at the first use of the scan's results.
        /// </summary>
        internal static void LoadScanResults()
        {
            lock (ScanLock)
            {
                if (LastScan != null)
                    return;
                ScanResults results = new ScanResults();
                List<uint> found = new List<uint>();
                ReadLines(ScanFile, delegate(string[] f)
                {
                    switch (f[0])
                    {
                        case "found":
                            found.Add(uint.Parse(f[1], CultureInfo.InvariantCulture));
                            break;
                        case "app":
                            results.Apps.Add(uint.Parse(f[1], CultureInfo.InvariantCulture));
                            break;
                        case "new":
                            results.NewApps.Add(uint.Parse(f[1], CultureInfo.InvariantCulture));
                            break;
                        case "vendor":
                            results.Vendors[f[1]] = new List<string>(f[2].Split(new char[] { '*' }, StringSplitOptions.RemoveEmptyEntries));
                            break;
                        case "module":
                            results.Modules.Add(f[1]);
                            break;
                    }
                });
                LastScan = results;
                appsFoundBefore = found;
            }
        }

        private static void WriteScanResults(TextWriter writer)
        {
            foreach (uint id in appsFoundBefore)
                writer.WriteLine(Line("found", id.ToString(CultureInfo.InvariantCulture)));
            foreach (uint id in LastScan.Apps)
                writer.WriteLine(Line("app", id.ToString(CultureInfo.InvariantCulture)));
            foreach (uint id in LastScan.NewApps)
                writer.WriteLine(Line("new", id.ToString(CultureInfo.InvariantCulture)));
            foreach (KeyValuePair<string, List<string>> vendor in LastScan.Vendors)
                writer.WriteLine(Line("vendor", vendor.Key, string.Join("*", vendor.Value.ToArray())));
            foreach (string module in LastScan.Modules)
                writer.WriteLine(Line("module", module));
        }

        /// <summary>
        /// A scan at work: its counts and what it found so far.
        /// </summary>
        private class ScanRun
        {
            public ScanType Type;
            public uint MemoryCount;
            public uint RegistryCount;
            public uint FileCount;
            public uint Throttle;
            public uint Pause;
            public DateTime LastProgress;
            public bool ExcludeSystemRestoreFolders;
            public ScanResults Found = new ScanResults();
            public HashSet<string> Seen = new HashSet<string>();
        }

        private class ScanStopped : Exception
        {
        }

        private static void RunScan(uint type, bool excludeSystemRestoreFolders, ScanFolder[] folders, uint throttle)
        {
            LoadScanResults();
            ScanRun run = new ScanRun();
            run.Throttle = throttle;
            run.ExcludeSystemRestoreFolders = excludeSystemRestoreFolders;
            Fire<_IScanEvents>(sink => sink.ScanStateChanged(ScanState.Active));
            Exception failure = null;
            bool aborted = false;
            try
            {
                if ((type & (uint) ScanType.Memory) != 0)
                    ScanMemory(run);
                if ((type & (uint) ScanType.Registry) != 0)
                    ScanAutostart(run);
                if ((type & (uint) ScanType.Folders) != 0)
                {
                    BeginScanType(run, ScanType.Folders);
                    foreach (ScanFolder folder in folders)
                    {
                        if (!string.IsNullOrEmpty(folder.path))
                            ScanFolderTree(run, folder.path, folder.recursive != 0);
                    }
                }
                if ((type & (uint) ScanType.Cookies) != 0)
                    BeginScanType(run, ScanType.Cookies);
            }
            catch (ScanStopped)
            {
                aborted = true;
            }
            catch (Exception e)
            {
                failure = e;
            }

            // What a stopped scan found so far is its result, too.
            lock (ScanLock)
            {
                foreach (uint id in run.Found.Apps)
                {
                    if (!appsFoundBefore.Contains(id))
                        appsFoundBefore.Add(id);
                }
                LastScan = run.Found;
                try
                {
                    WriteFile(ScanFile, WriteScanResults);
                }
                catch (Exception e)
                {
                    Log(LogEntryCategory.ScanGeneralCat, LogEntrySeverity.Sev_Error, "The scan's results could not be saved: " + e.Message);
                }
                scanThread = null;
            }
            Save();

            if (failure != null)
            {
                int errorCode = Marshal.GetHRForException(failure);
                Log(LogEntryCategory.ScanStateChangeCat, LogEntrySeverity.Sev_Error, "Scan failed: " + failure.Message);
                Fire<_IScanEvents>(sink => sink.ScanStateChanged(ScanState.Idle));
                Fire<_IScanEvents>(sink => sink.ScanFailed(errorCode, failure.Message));
            }
            else if (aborted)
            {
                Log(LogEntryCategory.ScanStateChangeCat, LogEntrySeverity.Sev_Notification, "Scan aborted.");
                Fire<_IScanEvents>(sink => sink.ScanStateChanged(ScanState.Idle));
                Fire<_IScanEvents>(sink => sink.ScanAborted());
            }
            else
            {
                Log(LogEntryCategory.ScanStateChangeCat, LogEntrySeverity.Sev_Notification, "Scan completed: " + run.Found.Apps.Count + " application(s) found, " + run.Found.NewApps.Count + " of them new.");
                Fire<_IScanEvents>(sink => sink.ScanStateChanged(ScanState.Idle));
                Fire<_IScanEvents>(sink => sink.ScanCompleted());
            }
        }

        private static void BeginScanType(ScanRun run, ScanType type)
        {
            if (scanStopRequested)
                throw new ScanStopped();
            run.Type = type;
            run.LastProgress = DateTime.MinValue;
            Fire<_IScanEvents>(sink => sink.ScanTypeChanged(type));
        }

        private static void ScanMemory(ScanRun run)
        {
            BeginScanType(run, ScanType.Memory);
            int self = System.Diagnostics.Process.GetCurrentProcess().Id;
            foreach (int pid in RunningProcesses())
            {
                if (pid == self)
                    continue;
                foreach (string module in ModulesOf(pid))
                {
                    if (run.Seen.Contains(module))
                        continue;
                    run.Seen.Add(module);
                    run.MemoryCount++;
                    bool blocked = false;
                    foreach (uint appId in ScanItem(run, module, ComponentType.FileComponent))
                        blocked |= EffectiveAppPrivilege(appId) == PrivilegeType.Deny;
                    if (blocked)
                        run.Found.Modules.Add(module);
                }
            }
            Progress(run, "", true);
        }

        private static void ScanAutostart(ScanRun run)
        {
            BeginScanType(run, ScanType.Registry);
            List<AutostartEntry> entries = AutostartEntries(true);
            entries.AddRange(AutostartEntries(false));
            foreach (AutostartEntry entry in entries)
            {
                run.RegistryCount++;
                ScanItem(run, entry.DesktopFile, ComponentType.FileComponent);
                if (File.Exists(entry.Program))
                    ScanItem(run, entry.Program, ComponentType.FileComponent);
            }
            Progress(run, "", true);
        }

        /// <summary>
        /// The file systems of the kernel's own state, which hold no files of applications.
        /// </summary>
        private static readonly string[] VirtualFolders = new string[] { "/proc", "/sys", "/dev", "/run" };

        private static void ScanFolderTree(ScanRun run, string root, bool recursive)
        {
            Stack<string> folders = new Stack<string>();
            folders.Push(root);
            while (folders.Count > 0)
            {
                string folder = folders.Pop();
                string[] files;
                string[] subfolders;
                try
                {
                    files = Directory.GetFiles(folder);
                    subfolders = recursive ? Directory.GetDirectories(folder) : new string[0];
                }
                catch (Exception e)
                {
                    string reason = e.Message;
                    int errorCode = Marshal.GetHRForException(e);
                    Fire<_IScanEvents>(sink => sink.ScanError(folder, ComponentType.FolderComponent, errorCode, reason));
                    continue;
                }
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                {
                    run.FileCount++;
                    ScanItem(run, file, ComponentType.FileComponent);
                }
                Array.Sort(subfolders, StringComparer.Ordinal);
                for (int i = subfolders.Length - 1; i >= 0; i--)
                {
                    string subfolder = subfolders[i];
                    if (IsVirtualFolder(subfolder) || (run.ExcludeSystemRestoreFolders && Path.GetFileName(subfolder) == "System Volume Information"))
                        continue;
                    try
                    {
                        // A linked folder is not followed: it may lead back up the tree.
                        if ((File.GetAttributes(subfolder) & FileAttributes.ReparsePoint) != 0)
                            continue;
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    folders.Push(subfolder);
                }
            }
            Progress(run, "", true);
        }

        private static bool IsVirtualFolder(string path)
        {
            foreach (string folder in VirtualFolders)
            {
                if (path == folder || path.StartsWith(folder + "/", StringComparison.Ordinal))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Checks one file: reports progress, yields to the throttle, matches the file against the
        /// fingerprints and the vendors' files and reports what it finds (to the scan's sinks, and
        /// a known application's component to the known-app store's). Returns the IDs of the
        /// applications the file belongs to.
        /// </summary>
        private static uint[] ScanItem(ScanRun run, string path, ComponentType type)
        {
            if (scanStopRequested)
                throw new ScanStopped();
            Progress(run, path, false);

            // Throttle 100 pauses about 1 ms a file, 0 never; a small folder never waits.
            run.Pause += run.Throttle;
            if (run.Pause >= 1000)
            {
                run.Pause -= 1000;
                Thread.Sleep(10);
            }

            // An empty file is no application's, and a pipe or device shows as one: not read.
            try
            {
                if (new FileInfo(path).Length == 0)
                    return new uint[0];
            }
            catch (Exception)
            {
                return new uint[0];
            }

            uint[] appIds = MatchFile(path);
            foreach (uint appId in appIds)
            {
                TrackComponent(appId, type, path);
                bool newInScan = !run.Found.Apps.Contains(appId);
                if (newInScan)
                {
                    run.Found.Apps.Add(appId);
                    if (!appsFoundBefore.Contains(appId))
                        run.Found.NewApps.Add(appId);
                }
                uint total = (uint) run.Found.Apps.Count;
                Fire<_IScanEvents>(sink => sink.KnownAppComponentFoundDuringScan(appId, newInScan, total, type, path));
                Fire<_IKnownAppStoreEvents>(sink => sink.KnownAppComponentEncountered(appId, type, path));
            }
            foreach (string vendor in VendorsOfFile(path))
            {
                List<string> files;
                if (!run.Found.Vendors.TryGetValue(vendor, out files))
                {
                    files = new List<string>();
                    run.Found.Vendors.Add(vendor, files);
                }
                if (!files.Contains(path))
                    files.Add(path);
                Fire<_IScanEvents>(sink => sink.VendorFoundDuringScan(vendor, path));
            }
            return appIds;
        }

        /// <summary>
        /// Raises ScanProgress, at most ten times a second (and always when `always`).
        /// </summary>
        private static void Progress(ScanRun run, string item, bool always)
        {
            DateTime now = DateTime.UtcNow;
            if (!always && (now - run.LastProgress).TotalMilliseconds < 100)
                return;
            run.LastProgress = now;
            ScanType type = run.Type;
            uint memory = run.MemoryCount, registry = run.RegistryCount, files = run.FileCount;
            string description = "Scanning " + type.ToString().ToLowerInvariant();
            Fire<_IScanEvents>(sink => sink.ScanProgress(type, memory, registry, files, ComponentType.FileComponent, item, description));
        }
    }
}
