// Stand-in for the Protector service: the watcher of the hosts file (/etc/hosts here). It keeps the
// content it last accepted; about once a second it compares the file with it, and on a change asks
// the default behaviour policy about ChangeHOSTSFile (the responder, for an Ask policy). Permit
// accepts the new content; Block writes the accepted content back, when the file can be written.
// Which program changed the file cannot be known here, so the query names none.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace Mideto.ProtectorSvc.Interop
{
    internal static partial class Service
    {
        private const string HostsFile = "/etc/hosts";

        /// <summary>
        /// The hosts file's bytes; null when it does not exist or cannot be read.
        /// </summary>
        private static byte[] ReadHostsFile()
        {
            try
            {
                return File.Exists(HostsFile) ? File.ReadAllBytes(HostsFile) : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static bool SameContent(byte[] a, byte[] b)
        {
            if (a == null || b == null)
                return a == b;
            if (a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The lines of `from` that `to` lacks, joined by line breaks.
        /// </summary>
        private static string LinesNotIn(byte[] from, byte[] to)
        {
            List<string> others = new List<string>(Encoding.UTF8.GetString(to ?? new byte[0]).Split('\n'));
            List<string> result = new List<string>();
            foreach (string line in Encoding.UTF8.GetString(from ?? new byte[0]).Split('\n'))
            {
                if (line.Trim().Length > 0 && !others.Contains(line))
                    result.Add(line.TrimEnd('\r'));
            }
            return string.Join("\n", result.ToArray());
        }

        private static void WatchHostsFile()
        {
            byte[] accepted = ReadHostsFile();
            while (true)
            {
                Thread.Sleep(1000);
                byte[] current = ReadHostsFile();
                if (SameContent(current, accepted))
                    continue;
                string[] names = new string[] { "File", "Added", "Removed" };
                string[] values = new string[] { HostsFile, LinesNotIn(current, accepted), LinesNotIn(accepted, current) };
                ResponseType response = ResponseType.Permit;
                try
                {
                    response = DefaultBehaviorMgrClass.Query(ActionType.ChangeHOSTSFile, names, values, "", new string[] { "" });
                }
                catch (Exception e)
                {
                    Log(LogEntryCategory.InterceptionCat, LogEntrySeverity.Sev_Error, "Asking about the change of " + HostsFile + " failed: " + e.Message);
                }
                if (response == ResponseType.Block)
                {
                    try
                    {
                        if (accepted == null)
                            File.Delete(HostsFile);
                        else
                            File.WriteAllBytes(HostsFile, accepted);
                        Log(LogEntryCategory.InterceptionCat, LogEntrySeverity.Sev_Notification, "The change of " + HostsFile + " was undone.");
                        continue;
                    }
                    catch (Exception e)
                    {
                        Log(LogEntryCategory.InterceptionCat, LogEntrySeverity.Sev_Warning, "The change of " + HostsFile + " could not be undone: " + e.Message);
                    }
                }
                accepted = current;
            }
        }
    }
}
