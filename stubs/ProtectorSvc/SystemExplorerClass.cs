// Stand-in for the Protector service: the system explorer. Processes and the files they have
// mapped come from /proc, the programs started at log-in from the XDG autostart folders
// (~/.config/autostart for the user, /etc/xdg/autostart for the system). Browser helper objects,
// explorer bands, layered service providers and ActiveX controls do not exist on this machine.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace Mideto.ProtectorSvc.Interop
{
    public partial class SystemExplorerClass
    {
        public SystemExplorerClass()
        {
            Service.StartMonitors();
        }

        public virtual partial ProcessAndModules[] GetProcessesInMemory()
        {
            List<ProcessAndModules> processes = new List<ProcessAndModules>();
            foreach (int pid in Service.RunningProcesses())
            {
                string exe = Service.ExecutableOf(pid);
                if (exe == null)
                    continue;
                ProcessAndModules process = new ProcessAndModules();
                process.pi.exeFileName = exe;
                process.pi.processID = (uint) pid;
                process.loadedModuleFilenames = string.Join("*", Service.ModulesOf(pid).ToArray());
                processes.Add(process);
            }
            return processes.ToArray();
        }

        public virtual partial string[] GetAppsInStartupMenu()
        {
            return Service.AutostartPrograms(true).ToArray();
        }

        public virtual partial string[] GetAppsInRegistryStart()
        {
            return Service.AutostartPrograms(false).ToArray();
        }

        public virtual partial string[] GetExplorerBands()
        {
            return new string[0];
        }

        public virtual partial string[] GetBHOs()
        {
            return new string[0];
        }

        public virtual partial string[] GetLSPs()
        {
            return new string[0];
        }

        public virtual partial string[] GetActiveXControls()
        {
            return new string[0];
        }

        public virtual partial ProcessInfo[] GetHostProcesses(string filename)
        {
            List<ProcessInfo> hosts = new List<ProcessInfo>();
            foreach (int pid in Service.RunningProcesses())
            {
                if (Service.ModulesOf(pid).Contains(filename))
                {
                    ProcessInfo host = new ProcessInfo();
                    host.exeFileName = Service.ExecutableOf(pid);
                    host.processID = (uint) pid;
                    hosts.Add(host);
                }
            }
            return hosts.ToArray();
        }

        public virtual partial void EndProcess(uint processID)
        {
            Service.EndProcess((int) processID);
        }

        public virtual partial string[] GetUnwantedModulesInMemory(bool remediate, bool considerAppsOnly)
        {
            return Service.UnwantedModulesInMemory(remediate, considerAppsOnly);
        }

        public virtual partial string[] EndProcesses(string[] unwantedModules)
        {
            return Service.EndProcessesWith(unwantedModules);
        }

        public virtual partial bool IsFileProtected(string filename)
        {
            return Service.IsProtectedFile(filename);
        }
    }

    internal static partial class Service
    {
        #region Processes and their modules

        /// <summary>
        /// The files process `pid` has mapped, from /proc/(pid)/maps: its executable first, then
        /// each other file once, in the order of the map. Only the executable when the map cannot
        /// be read; empty when the process is gone.
        /// </summary>
        internal static List<string> ModulesOf(int pid)
        {
            List<string> modules = new List<string>();
            string exe = ExecutableOf(pid);
            if (exe == null)
                return modules;
            modules.Add(exe);
            try
            {
                foreach (string line in File.ReadAllLines("/proc/" + pid.ToString(CultureInfo.InvariantCulture) + "/maps"))
                {
                    // address perms offset dev inode path: only the path has a '/'.
                    int slash = line.IndexOf('/');
                    if (slash < 0)
                        continue;
                    string path = line.Substring(slash);
                    if (path.EndsWith(" (deleted)", StringComparison.Ordinal) || path.StartsWith("/dev/", StringComparison.Ordinal) || modules.Contains(path))
                        continue;
                    if (File.Exists(path))
                        modules.Add(path);
                }
            }
            catch (Exception)
            {
            }
            return modules;
        }

        /// <summary>
        /// Ends process `pid` at once, as TerminateProcess did.
        /// </summary>
        internal static void EndProcess(int pid)
        {
            try
            {
                using (Process process = Process.GetProcessById(pid))
                {
                    process.Kill();
                    process.WaitForExit(2000);
                }
            }
            catch (Exception e)
            {
                throw new COMException("Process " + pid.ToString(CultureInfo.InvariantCulture) + " could not be ended: " + e.Message, unchecked((int) 0x80004005));
            }
            Log(LogEntryCategory.SystemExplorerCat, LogEntrySeverity.Sev_Notification, "Ended process " + pid.ToString(CultureInfo.InvariantCulture) + ".");
        }

        /// <summary>
        /// Ends every other process that has one of these files mapped; returns those of the files
        /// that are still mapped afterwards.
        /// </summary>
        internal static string[] EndProcessesWith(string[] modules)
        {
            List<string> wanted = new List<string>(modules ?? new string[0]);
            int self = Process.GetCurrentProcess().Id;
            foreach (int pid in RunningProcesses())
            {
                if (pid == self)
                    continue;
                foreach (string module in ModulesOf(pid))
                {
                    if (wanted.Contains(module))
                    {
                        try
                        {
                            EndProcess(pid);
                        }
                        catch (COMException)
                        {
                        }
                        break;
                    }
                }
            }
            List<string> left = new List<string>();
            foreach (int pid in RunningProcesses())
            {
                foreach (string module in ModulesOf(pid))
                {
                    if (wanted.Contains(module) && !left.Contains(module))
                        left.Add(module);
                }
            }
            return left.ToArray();
        }

        #endregion

        #region Autostart entries

        /// <summary>
        /// An XDG autostart entry: the .desktop file and the program its Exec line starts.
        /// </summary>
        internal class AutostartEntry
        {
            public string DesktopFile;
            public string Program;
        }

        private static string UserAutostartFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "autostart"); }
        }

        private const string SystemAutostartFolder = "/etc/xdg/autostart";

        /// <summary>
        /// The user's autostart entries, or the system's ones that no user entry of the same name
        /// replaces. Entries marked Hidden=true, or without a program, are left out.
        /// </summary>
        internal static List<AutostartEntry> AutostartEntries(bool user)
        {
            List<AutostartEntry> entries = new List<AutostartEntry>();
            string folder = user ? UserAutostartFolder : SystemAutostartFolder;
            if (!Directory.Exists(folder))
                return entries;
            string[] files = Directory.GetFiles(folder, "*.desktop");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                if (!user && File.Exists(Path.Combine(UserAutostartFolder, Path.GetFileName(file))))
                    continue;
                string program = null;
                bool hidden = false;
                bool inEntry = false;
                try
                {
                    foreach (string rawLine in File.ReadAllLines(file))
                    {
                        string line = rawLine.Trim();
                        if (line.StartsWith("[", StringComparison.Ordinal))
                            inEntry = line == "[Desktop Entry]";
                        else if (inEntry && line.StartsWith("Exec=", StringComparison.Ordinal) && program == null)
                            program = ProgramOfCommand(line.Substring(5));
                        else if (inEntry && line.StartsWith("Hidden=", StringComparison.Ordinal))
                            hidden = line.Substring(7).Trim() == "true";
                    }
                }
                catch (Exception)
                {
                    continue;
                }
                if (hidden || string.IsNullOrEmpty(program))
                    continue;
                AutostartEntry entry = new AutostartEntry();
                entry.DesktopFile = file;
                entry.Program = program;
                entries.Add(entry);
            }
            return entries;
        }

        /// <summary>
        /// The full paths of the programs the user's (or the system's) autostart entries start.
        /// </summary>
        internal static List<string> AutostartPrograms(bool user)
        {
            List<string> programs = new List<string>();
            foreach (AutostartEntry entry in AutostartEntries(user))
                programs.Add(entry.Program);
            return programs;
        }

        /// <summary>
        /// The program an Exec command line starts, found on PATH when it has no folder: the first
        /// word (or quoted string), after "env" and its NAME=value settings.
        /// </summary>
        private static string ProgramOfCommand(string command)
        {
            List<string> words = new List<string>();
            int i = 0;
            while (i < command.Length)
            {
                if (char.IsWhiteSpace(command[i]))
                {
                    i++;
                    continue;
                }
                int end;
                if (command[i] == '"')
                {
                    end = command.IndexOf('"', i + 1);
                    if (end < 0)
                        end = command.Length;
                    words.Add(command.Substring(i + 1, end - i - 1));
                    i = end + 1;
                }
                else
                {
                    end = i;
                    while (end < command.Length && !char.IsWhiteSpace(command[end]))
                        end++;
                    words.Add(command.Substring(i, end - i));
                    i = end;
                }
            }
            int first = 0;
            if (words.Count > 0 && (words[0] == "env" || words[0] == "/usr/bin/env"))
            {
                first = 1;
                while (first < words.Count && words[first].IndexOf('=') > 0)
                    first++;
            }
            if (first >= words.Count)
                return null;
            string program = words[first];
            if (program.IndexOf('/') >= 0)
                return program;
            foreach (string folder in (Environment.GetEnvironmentVariable("PATH") ?? "").Split(':'))
            {
                if (folder.Length > 0 && File.Exists(Path.Combine(folder, program)))
                    return Path.Combine(folder, program);
            }
            return program;
        }

        #endregion

        #region Protected files

        private static List<string> protectedFolders;

        /// <summary>
        /// The system's folders, and the Mono runtime's own: what lies in them the system needs.
        /// </summary>
        private static List<string> ProtectedFolders
        {
            get
            {
                lock (Lock)
                {
                    if (protectedFolders == null)
                    {
                        protectedFolders = new List<string>(new string[] { "/bin", "/sbin", "/usr", "/lib", "/lib32", "/lib64", "/libx32", "/etc", "/boot" });
                        protectedFolders.Add(Path.GetDirectoryName(typeof(object).Assembly.Location));
                        string runtime = ExecutableOf(Process.GetCurrentProcess().Id);
                        if (runtime != null)
                            protectedFolders.Add(Path.GetDirectoryName(runtime));
                    }
                    return protectedFolders;
                }
            }
        }

        internal static bool IsProtectedFile(string filename)
        {
            if (string.IsNullOrEmpty(filename))
                return false;
            string path = Path.GetFullPath(filename);
            foreach (string folder in ProtectedFolders)
            {
                if (path == folder || path.StartsWith(folder + "/", StringComparison.Ordinal))
                    return true;
            }
            return false;
        }

        #endregion
    }
}
