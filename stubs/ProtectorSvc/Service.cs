// Stand-in for the Protector service: the one service state behind every object of the interop
// library, as one Windows service stood behind every COM object. All instances share the
// fingerprint database, the tracked components, the policies, the settings, the log and the
// connection points. The state is kept in plain text files in DataFolder:
//   fingerprints.txt  the fingerprint database, in the update file format (see
//                     FingerprintDatabaseClass), plus "userapp" lines for applications the user
//                     added, which an update keeps
//   components.txt    tracked components: "component<TAB>appID<TAB>ComponentType<TAB>name"
//   policies.txt      privileges and settings of the managers (see WritePolicies)
//   log.txt           the service's own log: "time<TAB>category<TAB>severity<TAB>text"
// Fields are separated by tabs; a backslash, tab or line break inside a field is written \\, \t,
// \n or \r. Lines starting with '#' are comments.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace Mideto.ProtectorSvc.Interop
{
    internal static partial class Service
    {
        private const int CONNECT_E_NOCONNECTION = unchecked((int) 0x80040200);
        private const int E_FAIL = unchecked((int) 0x80004005);
        private const string FingerprintsFile = "fingerprints.txt";
        private const string ComponentsFile = "components.txt";
        private const string PoliciesFile = "policies.txt";
        private const string LogFile = "log.txt";

        /// <summary>
        /// Guards all the state below. Never held while a sink or a responder is called.
        /// </summary>
        internal static readonly object Lock = new object();

        #region Fingerprint data

        internal class App
        {
            public uint Id;
            public string Name;
            public List<uint> Classes = new List<uint>();
            public string ProductCode;
            public string Author;
            public string DistributionMethod;
            public string NatureOfAdvertising;
            public string SecurityIssues;
            public string StabilityIssues;
            public string PerformanceIssues;
            public string PrivacyIssues;
            public string PrivacyPolicyURL;
            public string DescriptionURL;
            // Added by the user (AddApplication): kept when a full update replaces the data.
            public bool UserAdded;
            public List<Fingerprint> Fingerprints = new List<Fingerprint>();
        }

        internal class Fingerprint
        {
            // The component's file name (no folder) as added.
            public string FileName;
            public long Size;
            // Lowercase hex.
            public string Md5;
        }

        internal class Vendor
        {
            public string Name;
            public string IconFile;
            // MD5s (lowercase hex) of the files the vendor signs.
            public List<string> SignedFiles = new List<string>();
        }

        /// <summary>
        /// A component of a known application found on this machine (by AddComponentFingerprint or
        /// a scan); the known-app store lists and deletes these.
        /// </summary>
        internal class TrackedComponent
        {
            public uint AppId;
            public ComponentType Type;
            public string Name;
        }

        internal static Dictionary<uint, App> Apps = new Dictionary<uint, App>();
        internal static Dictionary<string, Vendor> Vendors = new Dictionary<string, Vendor>(StringComparer.OrdinalIgnoreCase);
        internal static List<TrackedComponent> Components = new List<TrackedComponent>();
        internal static uint FingerprintVersion;
        internal static DateTime FingerprintDate;

        /// <summary>
        /// The application classes the service knows, with the execute policy of a class that has
        /// none set.
        /// </summary>
        internal static readonly Dictionary<uint, AppClass> AppClasses = new Dictionary<uint, AppClass>();
        private static readonly Dictionary<uint, PrivilegeType> defaultClassPrivileges = new Dictionary<uint, PrivilegeType>();

        private static void AddAppClass(uint id, string name, string description, PrivilegeType privilege)
        {
            AppClass appClass = new AppClass();
            appClass.name = name;
            appClass.description = description;
            appClass.appClassCategoryIDs = "";
            AppClasses.Add(id, appClass);
            defaultClassPrivileges.Add(id, privilege);
        }

        #endregion

        #region Policies and settings

        internal static Dictionary<uint, PrivilegeType> KnownAppExecutePolicies = new Dictionary<uint, PrivilegeType>();
        internal static Dictionary<uint, Dictionary<ActionType, PrivilegeType>> KnownAppBehaviorPolicies = new Dictionary<uint, Dictionary<ActionType, PrivilegeType>>();
        internal static Dictionary<uint, PrivilegeType> AppClassExecutePolicies = new Dictionary<uint, PrivilegeType>();
        internal static Dictionary<uint, Dictionary<ActionType, PrivilegeType>> AppClassBehaviorPolicies = new Dictionary<uint, Dictionary<ActionType, PrivilegeType>>();
        internal static Dictionary<ActionType, PrivilegeType> DefaultBehaviorPolicies = new Dictionary<ActionType, PrivilegeType>();
        internal static Dictionary<string, PrivilegeType> VendorExecutePolicies = new Dictionary<string, PrivilegeType>(StringComparer.OrdinalIgnoreCase);
        internal static Dictionary<string, Dictionary<ActionType, PrivilegeType>> VendorBehaviorPolicies = new Dictionary<string, Dictionary<ActionType, PrivilegeType>>(StringComparer.OrdinalIgnoreCase);
        // Named settings, such as "KnownAppExecuteMgr.AutoHideQuarantinedFiles" or the hooking
        // status "Hook.<size>.<md5>".
        internal static Dictionary<string, string> Settings = new Dictionary<string, string>();

        #endregion

        static Service()
        {
            AddAppClass(42, "Tracking Cookies", "Cookies that follow the user from site to site.", PrivilegeType.Deny);
            AddAppClass(47, "Potentially Unwanted Software", "Software that may do things the user does not want.", PrivilegeType.Deny);
            AddAppClass(98, "Trusted", "Software the user trusts.", PrivilegeType.Allow);
            AddAppClass(101, "Other", "Software of no other class.", PrivilegeType.PermissiveAsk);
            Load();
        }

        #region Data folder

        private static string dataFolder;

        /// <summary>
        /// $SPYCATCHER_ENGINE_DATA, else CommonApplicationData/Mideto/ProtectorSvc; created on first
        /// use.
        /// </summary>
        internal static string DataFolder
        {
            get
            {
                lock (Lock)
                {
                    if (dataFolder == null)
                    {
                        string folder = Environment.GetEnvironmentVariable("SPYCATCHER_ENGINE_DATA");
                        if (string.IsNullOrEmpty(folder))
                            folder = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Mideto"), "ProtectorSvc");
                        Directory.CreateDirectory(folder);
                        dataFolder = folder;
                    }
                    return dataFolder;
                }
            }
        }

        #endregion

        #region Connection points and events

        private static readonly Type[] sinkInterfaces = new Type[] {
            typeof(_IAppClassBehaviorMgrEvents), typeof(_IAppClassExecuteMgrEvents), typeof(_IComponentStoreEvents),
            typeof(_IDefaultBehaviorMgrEvents), typeof(_IEngineEvents), typeof(_IFingerprintDatabaseEvents),
            typeof(_IKnownAppBehaviorMgrEvents), typeof(_IKnownAppExecuteMgrEvents), typeof(_IKnownAppStoreEvents),
            typeof(_IScanEvents), typeof(_IVendorBehaviorMgrEvents), typeof(_IVendorExecuteMgrEvents),
            typeof(_IVendorStoreEvents),
        };
        private static readonly Dictionary<Guid, ConnectionPoint> connectionPoints = new Dictionary<Guid, ConnectionPoint>();

        /// <summary>
        /// The shared point for a sink IID; an IID the service does not source gives COMException
        /// 0x80040200.
        /// </summary>
        internal static ConnectionPoint GetConnectionPoint(Guid iid)
        {
            lock (Lock)
            {
                ConnectionPoint point;
                if (connectionPoints.TryGetValue(iid, out point))
                    return point;
                foreach (Type sink in sinkInterfaces)
                {
                    if (sink.GUID == iid)
                    {
                        point = new ConnectionPoint(iid);
                        connectionPoints.Add(iid, point);
                        return point;
                    }
                }
            }
            throw new COMException("No connection point for " + iid.ToString("B") + ".", CONNECT_E_NOCONNECTION);
        }

        /// <summary>
        /// What each coclass's UCOMIConnectionPointContainer.FindConnectionPoint calls.
        /// </summary>
        internal static void FindConnectionPoint(ref Guid riid, out UCOMIConnectionPoint ppCP)
        {
            ppCP = GetConnectionPoint(riid);
        }

        /// <summary>
        /// What each coclass's UCOMIConnectionPointContainer.EnumConnectionPoints calls: the service
        /// does not enumerate its points (E_NOTIMPL).
        /// </summary>
        internal static void EnumConnectionPoints(out UCOMIEnumConnectionPoints ppEnum)
        {
            throw new COMException("Connection points are not enumerated.", unchecked((int) 0x80004001));
        }

        /// <summary>
        /// Raises an event: calls `call` on every sink advised on TSink's point, on the caller's
        /// thread. A sink that throws does not stop the others.
        /// </summary>
        internal static void Fire<TSink>(Action<TSink> call)
        {
            foreach (object sink in GetConnectionPoint(typeof(TSink).GUID).Sinks)
            {
                try
                {
                    call((TSink) sink);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Logs a failure of the stand-in and raises the engine's OnError, on a pool thread, so it
        /// may be called with Lock held.
        /// </summary>
        internal static void Error(int errorCode, string description)
        {
            Log(LogEntryCategory.EngineGeneralCat, LogEntrySeverity.Sev_Error, description);
            ThreadPool.QueueUserWorkItem(delegate { Fire<_IEngineEvents>(sink => sink.OnError(errorCode, description)); });
        }

        #endregion

        #region Permission queries

        private class PendingQuery
        {
            public readonly ManualResetEvent Answered = new ManualResetEvent(false);
            public ResponseType Response;
        }

        private static readonly Dictionary<uint, PendingQuery> pendingQueries = new Dictionary<uint, PendingQuery>();
        private static uint lastQueryKey;

        /// <summary>
        /// Calls `ask` with a new query key and waits up to two minutes for PermissionDetermined
        /// with that key. False when `ask` throws or no answer comes in time.
        /// </summary>
        internal static bool AskResponder(Action<uint> ask, out ResponseType response)
        {
            PendingQuery query = new PendingQuery();
            uint key;
            lock (Lock)
            {
                key = ++lastQueryKey;
                pendingQueries.Add(key, query);
            }
            bool answered = false;
            try
            {
                ask(key);
                answered = query.Answered.WaitOne(TimeSpan.FromSeconds(120), false);
            }
            catch (Exception)
            {
            }
            lock (Lock)
            {
                pendingQueries.Remove(key);
            }
            query.Answered.Close();
            response = query.Response;
            return answered;
        }

        /// <summary>
        /// An execute query of the service's monitors: `ask` (null when no responder is registered)
        /// puts it to the responder; with no answer in time, the policy that `policy` reads then
        /// decides (Deny blocks).
        /// </summary>
        internal static ResponseType QueryExecution(Action<uint> ask, string file, Func<PrivilegeType> policy)
        {
            ResponseType response;
            if (ask != null && AskResponder(ask, out response))
            {
                Log(LogEntryCategory.ExecutePrivilegeUserResponseCat, LogEntrySeverity.Sev_Notification, "Execution of " + file + ": " + response + " (user).");
                return response;
            }
            response = policy() == PrivilegeType.Deny ? ResponseType.Block : ResponseType.Permit;
            Log(LogEntryCategory.ExecutePrivilegeGeneralCat, LogEntrySeverity.Sev_Notification, "Execution of " + file + ": " + response + " (policy).");
            return response;
        }

        /// <summary>
        /// PermissionDetermined of every manager: answers the pending query with this key; a key
        /// no query waits for is ignored.
        /// </summary>
        internal static void Answer(uint queryKey, ResponseType response)
        {
            lock (Lock)
            {
                PendingQuery query;
                if (!pendingQueries.TryGetValue(queryKey, out query))
                    return;
                pendingQueries.Remove(queryKey);
                query.Response = response;
                query.Answered.Set();
            }
        }

        #endregion

        #region Files, fingerprints and policies

        internal static string Md5OfFile(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder hex = new StringBuilder();
                foreach (byte b in md5.ComputeHash(stream))
                    hex.Append(b.ToString("x2"));
                return hex.ToString();
            }
        }

        /// <summary>
        /// IDs of the applications one of whose fingerprints has this file's size and MD5 (the
        /// name need not match, so a renamed copy is recognised); empty when none or unreadable.
        /// </summary>
        internal static uint[] MatchFile(string path)
        {
            List<uint> result = new List<uint>();
            try
            {
                long size = new FileInfo(path).Length;
                // Only a file of a fingerprinted size is read.
                List<KeyValuePair<uint, string>> candidates = new List<KeyValuePair<uint, string>>();
                lock (Lock)
                {
                    foreach (App app in Apps.Values)
                    {
                        foreach (Fingerprint print in app.Fingerprints)
                        {
                            if (print.Size == size)
                                candidates.Add(new KeyValuePair<uint, string>(app.Id, print.Md5));
                        }
                    }
                }
                if (candidates.Count == 0)
                    return result.ToArray();
                string md5 = Md5OfFile(path);
                foreach (KeyValuePair<uint, string> candidate in candidates)
                {
                    if (candidate.Value == md5 && !result.Contains(candidate.Key))
                        result.Add(candidate.Key);
                }
            }
            catch (Exception)
            {
                result.Clear();
            }
            return result.ToArray();
        }

        /// <summary>
        /// The execute policy of a class: its own, else the service's default for it.
        /// </summary>
        internal static PrivilegeType AppClassPrivilege(uint appClassID)
        {
            lock (Lock)
            {
                PrivilegeType privilege;
                if (AppClassExecutePolicies.TryGetValue(appClassID, out privilege) && privilege != PrivilegeType.Base)
                    return privilege;
                if (defaultClassPrivileges.TryGetValue(appClassID, out privilege))
                    return privilege;
                return PrivilegeType.Allow;
            }
        }

        /// <summary>
        /// What applies to an application: its own execute policy, else its first class's, else
        /// Allow (an application of no class).
        /// </summary>
        internal static PrivilegeType EffectiveAppPrivilege(uint appId)
        {
            lock (Lock)
            {
                PrivilegeType privilege;
                if (KnownAppExecutePolicies.TryGetValue(appId, out privilege) && privilege != PrivilegeType.Base)
                    return privilege;
                App app;
                if (Apps.TryGetValue(appId, out app) && app.Classes.Count > 0)
                    return AppClassPrivilege(app.Classes[0]);
                return PrivilegeType.Allow;
            }
        }

        /// <summary>
        /// Records a component of an application found at this place, once.
        /// </summary>
        internal static void TrackComponent(uint appId, ComponentType type, string name)
        {
            lock (Lock)
            {
                foreach (TrackedComponent known in Components)
                {
                    if (known.AppId == appId && known.Type == type && string.Equals(known.Name, name, StringComparison.OrdinalIgnoreCase))
                        return;
                }
                TrackedComponent component = new TrackedComponent();
                component.AppId = appId;
                component.Type = type;
                component.Name = name;
                Components.Add(component);
            }
        }

        #endregion

        #region Processes

        [DllImport("libc", SetLastError = true)]
        private static extern int readlink(string path, byte[] buffer, int size);

        /// <summary>
        /// The IDs of the processes running now, from /proc.
        /// </summary>
        internal static int[] RunningProcesses()
        {
            List<int> pids = new List<int>();
            try
            {
                foreach (string folder in Directory.GetDirectories("/proc"))
                {
                    int pid;
                    if (int.TryParse(Path.GetFileName(folder), NumberStyles.None, CultureInfo.InvariantCulture, out pid))
                        pids.Add(pid);
                }
            }
            catch (Exception)
            {
            }
            return pids.ToArray();
        }

        /// <summary>
        /// The target of /proc/(pid)/exe; null when it cannot be read.
        /// </summary>
        internal static string ExecutableOf(int pid)
        {
            try
            {
                byte[] buffer = new byte[4096];
                int length = readlink("/proc/" + pid.ToString(CultureInfo.InvariantCulture) + "/exe", buffer, buffer.Length);
                if (length <= 0)
                    return null;
                return Encoding.UTF8.GetString(buffer, 0, length);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// GetUnwantedModulesInMemory of every manager (and the system explorer): the executables
        /// of running processes that belong to an application whose effective policy is Deny, or,
        /// unless considerAppsOnly, that a vendor whose execute policy is Deny signs. With
        /// remediate those processes are ended, and what still runs afterwards is returned;
        /// without it, what was found.
        /// </summary>
        internal static string[] UnwantedModulesInMemory(bool remediate, bool considerAppsOnly)
        {
            Dictionary<int, string> unwanted = FindUnwantedProcesses(considerAppsOnly);
            if (!remediate || unwanted.Count == 0)
                return Files(unwanted);
            foreach (KeyValuePair<int, string> process in unwanted)
            {
                try
                {
                    using (System.Diagnostics.Process running = System.Diagnostics.Process.GetProcessById(process.Key))
                    {
                        running.Kill();
                        running.WaitForExit(2000);
                    }
                    Log(LogEntryCategory.ExecutePrivilegeGeneralCat, LogEntrySeverity.Sev_Notification, "Ended process " + process.Key + " (" + process.Value + ").");
                }
                catch (Exception e)
                {
                    Log(LogEntryCategory.ExecutePrivilegeGeneralCat, LogEntrySeverity.Sev_Warning, "Could not end process " + process.Key + " (" + process.Value + "): " + e.Message);
                }
            }
            return Files(FindUnwantedProcesses(considerAppsOnly));
        }

        private static string[] Files(Dictionary<int, string> processes)
        {
            List<string> files = new List<string>();
            foreach (string exe in processes.Values)
            {
                if (!files.Contains(exe))
                    files.Add(exe);
            }
            return files.ToArray();
        }

        private static Dictionary<int, string> FindUnwantedProcesses(bool considerAppsOnly)
        {
            Dictionary<int, string> unwanted = new Dictionary<int, string>();
            int self = System.Diagnostics.Process.GetCurrentProcess().Id;
            foreach (int pid in RunningProcesses())
            {
                string exe = pid == self ? null : ExecutableOf(pid);
                if (exe == null || !File.Exists(exe))
                    continue;
                bool blocked = false;
                foreach (uint appId in MatchFile(exe))
                    blocked |= EffectiveAppPrivilege(appId) == PrivilegeType.Deny;
                if (!blocked && !considerAppsOnly)
                {
                    foreach (string vendor in VendorsOfFile(exe))
                        blocked |= VendorPrivilege(vendor) == PrivilegeType.Deny;
                }
                if (blocked)
                    unwanted.Add(pid, exe);
            }
            return unwanted;
        }

        /// <summary>
        /// The vendors whose signed files (by MD5) include this file; empty when none or
        /// unreadable.
        /// </summary>
        internal static string[] VendorsOfFile(string path)
        {
            List<string> result = new List<string>();
            try
            {
                string md5 = null;
                lock (Lock)
                {
                    foreach (Vendor vendor in Vendors.Values)
                    {
                        if (vendor.SignedFiles.Count == 0)
                            continue;
                        if (md5 == null)
                            md5 = Md5OfFile(path);
                        if (vendor.SignedFiles.Contains(md5))
                            result.Add(vendor.Name);
                    }
                }
            }
            catch (Exception)
            {
                result.Clear();
            }
            return result.ToArray();
        }

        /// <summary>
        /// The names of the vendors the service knows, sorted.
        /// </summary>
        internal static string[] VendorNames()
        {
            lock (Lock)
            {
                List<string> names = new List<string>(Vendors.Keys);
                names.Sort(StringComparer.OrdinalIgnoreCase);
                return names.ToArray();
            }
        }

        /// <summary>
        /// The version resource of a file (a Windows executable has one); false when it has none.
        /// </summary>
        internal static bool VersionInfoOf(string path, out VersionInfo info)
        {
            info = new VersionInfo();
            try
            {
                System.Diagnostics.FileVersionInfo version = System.Diagnostics.FileVersionInfo.GetVersionInfo(path);
                info.comments = version.Comments;
                info.company = version.CompanyName;
                info.fileDescription = version.FileDescription;
                info.fileVersion = version.FileVersion;
                info.internalName = version.InternalName;
                info.legalCopyright = version.LegalCopyright;
                info.legalTrademarks = version.LegalTrademarks;
                info.origFileName = version.OriginalFilename;
                info.privateBuild = version.PrivateBuild;
                info.productName = version.ProductName;
                info.productVersion = version.ProductVersion;
                info.specialBuild = version.SpecialBuild;
                info.langName = version.Language;
                return !string.IsNullOrEmpty(version.FileVersion) || !string.IsNullOrEmpty(version.CompanyName) || !string.IsNullOrEmpty(version.ProductName);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// A vendor's execute policy: its own, else Allow (a vendor that signs its software).
        /// </summary>
        internal static PrivilegeType VendorPrivilege(string vendorName)
        {
            lock (Lock)
            {
                PrivilegeType privilege;
                if (VendorExecutePolicies.TryGetValue(vendorName, out privilege) && privilege != PrivilegeType.Base)
                    return privilege;
                return PrivilegeType.Allow;
            }
        }

        /// <summary>
        /// A named setting (see Settings), or the default when it is not set.
        /// </summary>
        internal static T GetSetting<T>(string name, T defaultValue)
        {
            lock (Lock)
            {
                string text;
                if (!Settings.TryGetValue(name, out text))
                    return defaultValue;
                try
                {
                    if (typeof(T).IsEnum)
                        return (T) Enum.Parse(typeof(T), text);
                    return (T) Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    return defaultValue;
                }
            }
        }

        /// <summary>
        /// Stores a named setting and saves the state.
        /// </summary>
        internal static void SetSetting<T>(string name, T value)
        {
            lock (Lock)
            {
                Settings[name] = Convert.ToString(value, CultureInfo.InvariantCulture);
                Save();
            }
        }

        #endregion

        #region Log

        internal static List<LogEntry> LogEntries = new List<LogEntry>();

        /// <summary>
        /// Adds an entry to the service's own log (kept in log.txt).
        /// </summary>
        internal static void Log(LogEntryCategory category, LogEntrySeverity severity, string text)
        {
            LogEntry entry = new LogEntry();
            entry.time = DateTime.Now;
            entry.type = (uint) category;
            entry.severity = severity;
            entry.text = text;
            lock (Lock)
            {
                LogEntries.Add(entry);
                try
                {
                    File.AppendAllText(Path.Combine(DataFolder, LogFile), LogLine(entry) + "\n", Encoding.UTF8);
                }
                catch (Exception)
                {
                }
            }
        }

        private static string LogLine(LogEntry entry)
        {
            return Line(entry.time.ToString("o", CultureInfo.InvariantCulture), entry.type.ToString(CultureInfo.InvariantCulture), entry.severity.ToString(), entry.text);
        }

        #endregion

        #region Text format

        /// <summary>
        /// One line of fields separated by tabs; null is written as an empty field.
        /// </summary>
        internal static string Line(params string[] fields)
        {
            StringBuilder line = new StringBuilder();
            for (int i = 0; i < fields.Length; i++)
            {
                if (i > 0)
                    line.Append('\t');
                if (fields[i] != null)
                    line.Append(fields[i].Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"));
            }
            return line.ToString();
        }

        /// <summary>
        /// The fields of a line written by Line; null for an empty or comment line.
        /// </summary>
        internal static string[] Fields(string line)
        {
            if (line.Length == 0 || line[0] == '#')
                return null;
            string[] fields = line.TrimEnd('\r').Split('\t');
            for (int i = 0; i < fields.Length; i++)
            {
                string field = fields[i];
                if (field.IndexOf('\\') < 0)
                    continue;
                StringBuilder text = new StringBuilder();
                for (int c = 0; c < field.Length; c++)
                {
                    if (field[c] != '\\' || c + 1 == field.Length)
                    {
                        text.Append(field[c]);
                        continue;
                    }
                    char escaped = field[++c];
                    text.Append(escaped == 't' ? '\t' : escaped == 'n' ? '\n' : escaped == 'r' ? '\r' : escaped);
                }
                fields[i] = text.ToString();
            }
            return fields;
        }

        private static string Field(string[] fields, int index)
        {
            return index < fields.Length ? fields[index] : "";
        }

        internal static string JoinIds(List<uint> ids)
        {
            List<string> texts = new List<string>();
            foreach (uint id in ids)
                texts.Add(id.ToString(CultureInfo.InvariantCulture));
            return string.Join(";", texts.ToArray());
        }

        internal static List<uint> SplitIds(string text)
        {
            List<uint> ids = new List<uint>();
            foreach (string part in (text ?? "").Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                ids.Add(uint.Parse(part.Trim(), CultureInfo.InvariantCulture));
            return ids;
        }

        #endregion

        #region Fingerprint data in the update format

        internal const string FormatTag = "ProtectorSvc-Fingerprints";

        /// <summary>
        /// Fingerprint data read from one file in the update format.
        /// </summary>
        internal class FingerprintData
        {
            public bool Full;
            public uint Version;
            public DateTime Date;
            public List<App> Apps = new List<App>();
            public List<Vendor> Vendors = new List<Vendor>();
        }

        /// <summary>
        /// Reads a file in the update format; FormatException (with what is wrong and where) for
        /// one that is not.
        /// </summary>
        internal static FingerprintData ReadFingerprintData(string path)
        {
            FingerprintData data = null;
            Dictionary<uint, App> apps = new Dictionary<uint, App>();
            Dictionary<string, Vendor> vendors = new Dictionary<string, Vendor>(StringComparer.OrdinalIgnoreCase);
            int number = 0;
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                number++;
                string[] f = Fields(line);
                if (f == null)
                    continue;
                string where = Path.GetFileName(path) + " line " + number + ": ";
                try
                {
                    if (data == null)
                    {
                        if (f[0] != FormatTag || f.Length < 3 || (f[1] != "full" && f[1] != "upd"))
                            throw new FormatException("not a fingerprint file (the first line must be \"" + FormatTag + "<TAB>full|upd<TAB>version\")");
                        data = new FingerprintData();
                        data.Full = f[1] == "full";
                        data.Version = uint.Parse(f[2], CultureInfo.InvariantCulture);
                        data.Date = Field(f, 3).Length > 0 ? DateTime.Parse(f[3], CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal) : File.GetLastWriteTime(path);
                        continue;
                    }
                    switch (f[0])
                    {
                        case "app":
                        case "userapp":
                            {
                                App app = new App();
                                app.Id = uint.Parse(f[1], CultureInfo.InvariantCulture);
                                app.Name = f[2];
                                app.Classes = SplitIds(Field(f, 3));
                                app.ProductCode = Field(f, 4);
                                app.Author = Field(f, 5);
                                app.DistributionMethod = Field(f, 6);
                                app.NatureOfAdvertising = Field(f, 7);
                                app.SecurityIssues = Field(f, 8);
                                app.StabilityIssues = Field(f, 9);
                                app.PerformanceIssues = Field(f, 10);
                                app.PrivacyIssues = Field(f, 11);
                                app.PrivacyPolicyURL = Field(f, 12);
                                app.DescriptionURL = Field(f, 13);
                                app.UserAdded = f[0] == "userapp";
                                if (apps.ContainsKey(app.Id))
                                    throw new FormatException("application " + app.Id + " appears twice");
                                apps.Add(app.Id, app);
                                data.Apps.Add(app);
                                break;
                            }
                        case "file":
                            {
                                uint appId = uint.Parse(f[1], CultureInfo.InvariantCulture);
                                App app;
                                if (!apps.TryGetValue(appId, out app))
                                {
                                    // An update may add files to an application it does not list.
                                    app = new App();
                                    app.Id = appId;
                                    app.Name = null;
                                    apps.Add(appId, app);
                                    data.Apps.Add(app);
                                }
                                Fingerprint print = new Fingerprint();
                                print.FileName = f[2];
                                print.Size = long.Parse(f[3], CultureInfo.InvariantCulture);
                                print.Md5 = f[4].ToLowerInvariant();
                                if (print.Md5.Length != 32)
                                    throw new FormatException("an MD5 has 32 hex digits");
                                app.Fingerprints.Add(print);
                                break;
                            }
                        case "vendor":
                        case "signed":
                            {
                                Vendor vendor;
                                if (!vendors.TryGetValue(f[1], out vendor))
                                {
                                    vendor = new Vendor();
                                    vendor.Name = f[1];
                                    vendors.Add(vendor.Name, vendor);
                                    data.Vendors.Add(vendor);
                                }
                                if (f[0] == "vendor")
                                    vendor.IconFile = Field(f, 2);
                                else
                                    vendor.SignedFiles.Add(f[2].ToLowerInvariant());
                                break;
                            }
                        default:
                            throw new FormatException("unknown record \"" + f[0] + "\"");
                    }
                }
                catch (FormatException e)
                {
                    throw new FormatException(where + e.Message);
                }
                catch (Exception e)
                {
                    if (e is IndexOutOfRangeException || e is OverflowException || e is ArgumentException)
                        throw new FormatException(where + "missing or bad field");
                    throw;
                }
            }
            if (data == null)
                throw new FormatException(Path.GetFileName(path) + ": empty, not a fingerprint file");
            return data;
        }

        /// <summary>
        /// Applies fingerprint data: a full set replaces what came from updates (the applications
        /// the user added stay), an update adds to it or replaces the applications it lists.
        /// </summary>
        internal static void ApplyFingerprintData(FingerprintData data)
        {
            lock (Lock)
            {
                if (data.Full)
                {
                    foreach (App app in new List<App>(Apps.Values))
                    {
                        if (!app.UserAdded)
                            Apps.Remove(app.Id);
                    }
                    Vendors.Clear();
                }
                foreach (App app in data.Apps)
                {
                    App known;
                    if (app.Name == null && Apps.TryGetValue(app.Id, out known))
                        known.Fingerprints.AddRange(app.Fingerprints);
                    else
                    {
                        if (app.Name == null)
                            app.Name = "";
                        Apps[app.Id] = app;
                    }
                }
                foreach (Vendor vendor in data.Vendors)
                {
                    Vendor known;
                    if (!Vendors.TryGetValue(vendor.Name, out known))
                        Vendors.Add(vendor.Name, vendor);
                    else
                    {
                        if (vendor.IconFile != null)
                            known.IconFile = vendor.IconFile;
                        foreach (string md5 in vendor.SignedFiles)
                        {
                            if (!known.SignedFiles.Contains(md5))
                                known.SignedFiles.Add(md5);
                        }
                    }
                }
                FingerprintVersion = data.Version;
                FingerprintDate = data.Date;
            }
        }

        private static void WriteFingerprintData(TextWriter writer)
        {
            writer.WriteLine("# Fingerprint database of the Protector service stand-in.");
            writer.WriteLine(Line(FormatTag, "full", FingerprintVersion.ToString(CultureInfo.InvariantCulture), FingerprintDate.ToString("s", CultureInfo.InvariantCulture)));
            foreach (App app in Apps.Values)
            {
                writer.WriteLine(Line(app.UserAdded ? "userapp" : "app", app.Id.ToString(CultureInfo.InvariantCulture), app.Name, JoinIds(app.Classes),
                    app.ProductCode, app.Author, app.DistributionMethod, app.NatureOfAdvertising, app.SecurityIssues, app.StabilityIssues,
                    app.PerformanceIssues, app.PrivacyIssues, app.PrivacyPolicyURL, app.DescriptionURL));
                foreach (Fingerprint print in app.Fingerprints)
                    writer.WriteLine(Line("file", app.Id.ToString(CultureInfo.InvariantCulture), print.FileName, print.Size.ToString(CultureInfo.InvariantCulture), print.Md5));
            }
            foreach (Vendor vendor in Vendors.Values)
            {
                writer.WriteLine(Line("vendor", vendor.Name, vendor.IconFile));
                foreach (string md5 in vendor.SignedFiles)
                    writer.WriteLine(Line("signed", vendor.Name, md5));
            }
        }

        #endregion

        #region Load and save

        /// <summary>
        /// Hooks for other parts of the service that keep state of their own: SaveParts writes it to
        /// DataFolder, LoadParts reads it (at first use of the service, with Lock held).
        /// </summary>
        static partial void SaveParts();
        static partial void LoadParts();

        /// <summary>
        /// Persists all state to DataFolder (plain text).
        /// </summary>
        internal static void Save()
        {
            lock (Lock)
            {
                try
                {
                    WriteFile(FingerprintsFile, WriteFingerprintData);
                    WriteFile(ComponentsFile, WriteComponents);
                    WriteFile(PoliciesFile, WritePolicies);
                    SaveParts();
                }
                catch (Exception e)
                {
                    Error(E_FAIL, "Saving the service's state failed: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Writes a file of DataFolder through a temporary file, so a reader never sees half of it.
        /// </summary>
        internal static void WriteFile(string name, Action<TextWriter> write)
        {
            string path = Path.Combine(DataFolder, name);
            string temporary = path + ".tmp";
            using (StreamWriter writer = new StreamWriter(temporary, false, new UTF8Encoding(false)))
            {
                writer.NewLine = "\n";
                write(writer);
            }
            if (File.Exists(path))
                File.Delete(path);
            File.Move(temporary, path);
        }

        private static void WriteComponents(TextWriter writer)
        {
            foreach (TrackedComponent component in Components)
                writer.WriteLine(Line("component", component.AppId.ToString(CultureInfo.InvariantCulture), component.Type.ToString(), component.Name));
        }

        private static void WritePolicies(TextWriter writer)
        {
            foreach (KeyValuePair<uint, PrivilegeType> p in KnownAppExecutePolicies)
                writer.WriteLine(Line("knownappexecute", p.Key.ToString(CultureInfo.InvariantCulture), p.Value.ToString()));
            foreach (KeyValuePair<uint, Dictionary<ActionType, PrivilegeType>> p in KnownAppBehaviorPolicies)
                foreach (KeyValuePair<ActionType, PrivilegeType> a in p.Value)
                    writer.WriteLine(Line("knownappbehavior", p.Key.ToString(CultureInfo.InvariantCulture), a.Key.ToString(), a.Value.ToString()));
            foreach (KeyValuePair<uint, PrivilegeType> p in AppClassExecutePolicies)
                writer.WriteLine(Line("appclassexecute", p.Key.ToString(CultureInfo.InvariantCulture), p.Value.ToString()));
            foreach (KeyValuePair<uint, Dictionary<ActionType, PrivilegeType>> p in AppClassBehaviorPolicies)
                foreach (KeyValuePair<ActionType, PrivilegeType> a in p.Value)
                    writer.WriteLine(Line("appclassbehavior", p.Key.ToString(CultureInfo.InvariantCulture), a.Key.ToString(), a.Value.ToString()));
            foreach (KeyValuePair<ActionType, PrivilegeType> a in DefaultBehaviorPolicies)
                writer.WriteLine(Line("defaultbehavior", a.Key.ToString(), a.Value.ToString()));
            foreach (KeyValuePair<string, PrivilegeType> p in VendorExecutePolicies)
                writer.WriteLine(Line("vendorexecute", p.Key, p.Value.ToString()));
            foreach (KeyValuePair<string, Dictionary<ActionType, PrivilegeType>> p in VendorBehaviorPolicies)
                foreach (KeyValuePair<ActionType, PrivilegeType> a in p.Value)
                    writer.WriteLine(Line("vendorbehavior", p.Key, a.Key.ToString(), a.Value.ToString()));
            foreach (KeyValuePair<string, string> s in Settings)
                writer.WriteLine(Line("setting", s.Key, s.Value));
        }

        private static void Load()
        {
            lock (Lock)
            {
                ReadLines(LogFile, delegate(string[] f)
                {
                    LogEntry entry = new LogEntry();
                    entry.time = DateTime.Parse(f[0], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                    entry.type = uint.Parse(f[1], CultureInfo.InvariantCulture);
                    entry.severity = (LogEntrySeverity) Enum.Parse(typeof(LogEntrySeverity), f[2]);
                    entry.text = f[3];
                    LogEntries.Add(entry);
                });
                string path = Path.Combine(DataFolder, FingerprintsFile);
                try
                {
                    if (File.Exists(path))
                        ApplyFingerprintData(ReadFingerprintData(path));
                }
                catch (Exception e)
                {
                    Error(E_FAIL, "The fingerprint database could not be read: " + e.Message);
                }
                ReadLines(ComponentsFile, delegate(string[] f)
                {
                    if (f[0] == "component")
                        TrackComponent(uint.Parse(f[1], CultureInfo.InvariantCulture), (ComponentType) Enum.Parse(typeof(ComponentType), f[2]), f[3]);
                });
                ReadLines(PoliciesFile, ReadPolicy);
                LoadParts();
            }
        }

        /// <summary>
        /// Calls `read` with the fields of each line of a file of DataFolder; a line it cannot read
        /// is skipped.
        /// </summary>
        internal static void ReadLines(string name, Action<string[]> read)
        {
            string path = Path.Combine(DataFolder, name);
            if (!File.Exists(path))
                return;
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string[] fields = Fields(line);
                if (fields == null)
                    continue;
                try
                {
                    read(fields);
                }
                catch (Exception)
                {
                }
            }
        }

        private static PrivilegeType Privilege(string text)
        {
            return (PrivilegeType) Enum.Parse(typeof(PrivilegeType), text);
        }

        private static ActionType ParseAction(string text)
        {
            return (ActionType) Enum.Parse(typeof(ActionType), text);
        }

        private static void SetIn<TKey>(Dictionary<TKey, Dictionary<ActionType, PrivilegeType>> policies, TKey key, ActionType action, PrivilegeType privilege)
        {
            Dictionary<ActionType, PrivilegeType> actions;
            if (!policies.TryGetValue(key, out actions))
            {
                actions = new Dictionary<ActionType, PrivilegeType>();
                policies.Add(key, actions);
            }
            actions[action] = privilege;
        }

        private static void ReadPolicy(string[] f)
        {
            switch (f[0])
            {
                case "knownappexecute":
                    KnownAppExecutePolicies[uint.Parse(f[1], CultureInfo.InvariantCulture)] = Privilege(f[2]);
                    break;
                case "knownappbehavior":
                    SetIn(KnownAppBehaviorPolicies, uint.Parse(f[1], CultureInfo.InvariantCulture), ParseAction(f[2]), Privilege(f[3]));
                    break;
                case "appclassexecute":
                    AppClassExecutePolicies[uint.Parse(f[1], CultureInfo.InvariantCulture)] = Privilege(f[2]);
                    break;
                case "appclassbehavior":
                    SetIn(AppClassBehaviorPolicies, uint.Parse(f[1], CultureInfo.InvariantCulture), ParseAction(f[2]), Privilege(f[3]));
                    break;
                case "defaultbehavior":
                    DefaultBehaviorPolicies[ParseAction(f[1])] = Privilege(f[2]);
                    break;
                case "vendorexecute":
                    VendorExecutePolicies[f[1]] = Privilege(f[2]);
                    break;
                case "vendorbehavior":
                    SetIn(VendorBehaviorPolicies, f[1], ParseAction(f[2]), Privilege(f[3]));
                    break;
                case "setting":
                    Settings[f[1]] = f[2];
                    break;
            }
        }

        /// <summary>
        /// A behaviour privilege set for a key and action; false when none is set.
        /// </summary>
        internal static bool TryGetIn<TKey>(Dictionary<TKey, Dictionary<ActionType, PrivilegeType>> policies, TKey key, ActionType action, out PrivilegeType privilege)
        {
            lock (Lock)
            {
                Dictionary<ActionType, PrivilegeType> actions;
                if (policies.TryGetValue(key, out actions) && actions.TryGetValue(action, out privilege))
                    return true;
                privilege = PrivilegeType.Base;
                return false;
            }
        }

        /// <summary>
        /// Sets a behaviour privilege for a key and action; Base removes it.
        /// </summary>
        internal static void SetBehaviorPrivilege<TKey>(Dictionary<TKey, Dictionary<ActionType, PrivilegeType>> policies, TKey key, ActionType action, PrivilegeType privilege)
        {
            lock (Lock)
            {
                if (privilege != PrivilegeType.Base)
                    SetIn(policies, key, action, privilege);
                else
                {
                    Dictionary<ActionType, PrivilegeType> actions;
                    if (policies.TryGetValue(key, out actions))
                    {
                        actions.Remove(action);
                        if (actions.Count == 0)
                            policies.Remove(key);
                    }
                }
            }
        }

        /// <summary>
        /// The behaviour privileges set for a key, one Policy per action.
        /// </summary>
        internal static Policy[] PoliciesOf<TKey>(Dictionary<TKey, Dictionary<ActionType, PrivilegeType>> policies, TKey key)
        {
            List<Policy> result = new List<Policy>();
            lock (Lock)
            {
                Dictionary<ActionType, PrivilegeType> actions;
                if (policies.TryGetValue(key, out actions))
                {
                    foreach (KeyValuePair<ActionType, PrivilegeType> set in actions)
                    {
                        Policy policy = new Policy();
                        policy.action = set.Key;
                        policy.privilege = set.Value;
                        result.Add(policy);
                    }
                }
            }
            return result.ToArray();
        }

        #endregion
    }
}
