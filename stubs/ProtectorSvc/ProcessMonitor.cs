// Stand-in for the Protector service: the watcher of new processes, which does the work of the
// service's driver. About once a second it looks in /proc for processes that were not there
// before; one whose executable matches a fingerprint is held to its application's effective
// execute policy (one signed by a vendor, to the vendor's). Deny ends it and raises
// ExecutionBlocked; an Ask policy stops it (SIGSTOP) while the responder registered for that
// policy (the application's, its class's or the vendor's) is asked, then lets it go on (SIGCONT)
// or, on Block, ends it likewise.
// The service's monitors start with its first ScanClass, ComponentStoreClass or
// SystemExplorerClass, on background threads; SPYCATCHER_ENGINE_NOMONITORS=1 keeps them off.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Mideto.ProtectorSvc.Interop
{
    internal static partial class Service
    {
        private const int SIGKILL = 9;
        private const int SIGCONT = 18;
        private const int SIGSTOP = 19;

        [DllImport("libc", EntryPoint = "kill", SetLastError = true)]
        private static extern int SendSignal(int pid, int signal);

        private static bool monitorsStarted;

        /// <summary>
        /// Starts the process and hosts file watchers once, unless SPYCATCHER_ENGINE_NOMONITORS is 1.
        /// </summary>
        internal static void StartMonitors()
        {
            lock (Lock)
            {
                if (monitorsStarted)
                    return;
                monitorsStarted = true;
            }
            if (Environment.GetEnvironmentVariable("SPYCATCHER_ENGINE_NOMONITORS") == "1")
                return;
            StartBackground("Protector service process monitor", WatchProcesses);
            StartBackground("Protector service hosts monitor", WatchHostsFile);
        }

        private static void StartBackground(string name, ThreadStart work)
        {
            Thread thread = new Thread(work);
            thread.Name = name;
            thread.IsBackground = true;
            thread.Start();
        }

        private static void WatchProcesses()
        {
            int self = System.Diagnostics.Process.GetCurrentProcess().Id;
            HashSet<int> known = new HashSet<int>(RunningProcesses());
            while (true)
            {
                Thread.Sleep(1000);
                int[] running = RunningProcesses();
                foreach (int pid in running)
                {
                    if (known.Contains(pid) || pid == self)
                        continue;
                    try
                    {
                        CheckNewProcess(pid);
                    }
                    catch (Exception e)
                    {
                        Log(LogEntryCategory.InterceptionCat, LogEntrySeverity.Sev_Error, "Checking process " + pid.ToString(CultureInfo.InvariantCulture) + " failed: " + e.Message);
                    }
                }
                known = new HashSet<int>(running);
            }
        }

        /// <summary>
        /// The strictest of the policies: Deny, then the Ask ones, then the Allow ones.
        /// </summary>
        private static int Strictness(PrivilegeType privilege)
        {
            switch (privilege)
            {
                case PrivilegeType.Deny:
                    return 4;
                case PrivilegeType.RestrictiveAsk:
                    return 3;
                case PrivilegeType.PermissiveAsk:
                    return 2;
                case PrivilegeType.AllowAndLog:
                    return 1;
                default:
                    return 0;
            }
        }

        private static void CheckNewProcess(int pid)
        {
            string exe = ExecutableOf(pid);
            if (exe == null || !File.Exists(exe))
                return;

            uint[] appIds = MatchFile(exe);
            if (appIds.Length > 0)
            {
                uint appId = appIds[0];
                PrivilegeType privilege = EffectiveAppPrivilege(appId);
                foreach (uint id in appIds)
                {
                    PrivilegeType own = EffectiveAppPrivilege(id);
                    if (Strictness(own) > Strictness(privilege))
                    {
                        appId = id;
                        privilege = own;
                    }
                }
                if (privilege == PrivilegeType.Deny)
                {
                    if (EndBlocked(pid, exe))
                        KnownAppExecuteMgrClass.RaiseExecutionBlocked(exe, appId);
                }
                else if (privilege == PrivilegeType.PermissiveAsk || privilege == PrivilegeType.RestrictiveAsk)
                {
                    // An Ask of the application's own goes to the known-application responder, one
                    // of its class (it has no policy of its own) to the class responder.
                    uint[] classIds;
                    lock (Lock)
                    {
                        classIds = new KnownAppExecuteMgrClass().GetPrivilege(appId) == PrivilegeType.Base ? Apps[appId].Classes.ToArray() : null;
                    }
                    AskAboutProcess(pid, exe, delegate(string launcher)
                    {
                        if (classIds != null)
                            return AppClassExecuteMgrClass.Query(classIds, exe, launcher);
                        return KnownAppExecuteMgrClass.Query(appIds, exe, launcher);
                    }, delegate
                    {
                        KnownAppExecuteMgrClass.RaiseExecutionBlocked(exe, appId);
                    });
                }
                else if (privilege == PrivilegeType.AllowAndLog)
                    Log(LogEntryCategory.ExecutePrivilegeGeneralCat, LogEntrySeverity.Sev_Notification, "Execution of " + exe + " allowed.");
                return;
            }

            string[] vendors = VendorsOfFile(exe);
            if (vendors.Length == 0)
                return;
            string vendor = vendors[0];
            PrivilegeType vendorPrivilege = VendorPrivilege(vendor);
            if (vendorPrivilege == PrivilegeType.Deny)
            {
                if (EndBlocked(pid, exe))
                    VendorExecuteMgrClass.RaiseExecutionBlocked(exe, vendor);
            }
            else if (vendorPrivilege == PrivilegeType.PermissiveAsk || vendorPrivilege == PrivilegeType.RestrictiveAsk)
            {
                List<CertificateInfo> certificates = new List<CertificateInfo>();
                foreach (string name in vendors)
                {
                    CertificateInfo certificate = new CertificateInfo();
                    certificate.vendorName = name;
                    certificate.authenticated = 1;
                    certificates.Add(certificate);
                }
                AskAboutProcess(pid, exe, delegate(string launcher)
                {
                    return VendorExecuteMgrClass.Query(certificates.ToArray(), exe, launcher);
                }, delegate
                {
                    VendorExecuteMgrClass.RaiseExecutionBlocked(exe, vendor);
                });
            }
        }

        /// <summary>
        /// Stops the process and, on a thread of its own (so the watcher goes on), asks about it;
        /// Block ends it and raises `blocked`, Permit lets it go on.
        /// </summary>
        private static void AskAboutProcess(int pid, string exe, Func<string, ResponseType> ask, Action blocked)
        {
            if (SendSignal(pid, SIGSTOP) != 0)
                return;
            string launcher = ExecutableOf(ParentOf(pid)) ?? "";
            StartBackground("Protector service query", delegate
            {
                ResponseType response = ResponseType.Permit;
                try
                {
                    response = ask(launcher);
                }
                catch (Exception e)
                {
                    Log(LogEntryCategory.InterceptionCat, LogEntrySeverity.Sev_Error, "Asking about " + exe + " failed: " + e.Message);
                }
                if (response == ResponseType.Block)
                {
                    if (EndBlocked(pid, exe))
                        blocked();
                }
                else
                    SendSignal(pid, SIGCONT);
            });
        }

        /// <summary>
        /// Ends a process that may not run; false when it could not be ended (it is gone, or not
        /// ours to end).
        /// </summary>
        private static bool EndBlocked(int pid, string exe)
        {
            if (SendSignal(pid, SIGKILL) != 0)
            {
                Log(LogEntryCategory.InterceptionCat, LogEntrySeverity.Sev_Warning, "Could not end process " + pid.ToString(CultureInfo.InvariantCulture) + " (" + exe + ").");
                return false;
            }
            Log(LogEntryCategory.InterceptionCat, LogEntrySeverity.Sev_Notification, "Ended process " + pid.ToString(CultureInfo.InvariantCulture) + " (" + exe + ").");
            return true;
        }

        /// <summary>
        /// The parent's process ID, from /proc/(pid)/status; 0 when it cannot be read.
        /// </summary>
        internal static int ParentOf(int pid)
        {
            try
            {
                foreach (string line in File.ReadAllLines("/proc/" + pid.ToString(CultureInfo.InvariantCulture) + "/status"))
                {
                    if (line.StartsWith("PPid:", StringComparison.Ordinal))
                        return int.Parse(line.Substring(5).Trim(), CultureInfo.InvariantCulture);
                }
            }
            catch (Exception)
            {
            }
            return 0;
        }
    }
}
