/*
 * Keeps a binary log file of typed, timestamped entries and can load it back into memory. The Log*
 * helpers format a message, wrap it in a LogEntry and pass it to Write, which appends one record
 * per call and then closes the file. ReadAll and ReadAllSinceDate fill the shared Entries list
 * from the file, dropping records older than minDate. CullEntriesByDate combines the two: it reads
 * the entries to keep and then rewrites the whole file from that list. The constructor runs it
 * with a 31-day cutoff whenever the file already exists.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.Security.AccessControl;
using Mideto.ProtectorSvc.Interop;

namespace SpyCatcher
{
    /// <summary>
    /// Tracks a collection of entries about the SC software, scanning,
    /// component database updates, action taking, and errors.
    /// </summary>
    class LogFile
    {
        /// <summary>
        /// Holds the result of the last read or cull; ReadEntries clears and refills it under its
        /// own lock, and Entries hands out this same list object.
        /// </summary>
        private List<LogEntry> logEntries;
        /// <summary>
        /// ReadAll and ReadAllSinceDate set this just before each read, and ShouldInclude compares
        /// against it, so it stays at the last cutoff until the next read replaces it.
        /// </summary>
        private DateTime minDate = DateTime.MinValue; // If filter in use, keep no entries older than this.

        /// <summary>
        /// Serves both as the file location and as the lock object that serializes file access
        /// within this instance.
        /// </summary>
        private string path;
        public LogFile(string inPath)
        {
            path = inPath;
            logEntries = new List<LogEntry>(128);

            // A missing file is created empty so later writes and reads find it; an existing one
            // is trimmed so that entries stamped earlier than 31 days before now are removed from
            // disk, and the kept ones are left in Entries.
            lock (path)
            {
                if (!File.Exists(path))
                {
                    FileSecurity security = OSUtils.EveryoneAllowFullControl();
                    // File.Create with a FileSecurity argument applies that access control to the
                    // new file; the stream is closed at once because only the empty file is
                    // needed.
                    FileStream fs = File.Create(path, 512, FileOptions.None, security);

                    fs.Close();
                }
                else
                {
                    // Go ahead and cull old entries on opening...
                    CullEntriesByDate(DateTime.Now - TimeSpan.FromDays(31));
                }
            }
        }

        /// <summary>
        /// Appends one record in the LogEntry.WriteTo layout but does not add the entry to Entries,
        /// so the in-memory list only reflects it after a later read. Exceptions from opening or
        /// writing reach the caller; the Log* helpers catch them.
        /// </summary>
        public void Write(LogEntry e)
        {
            lock (path)
            {
                FileStream fs = null;

                try
                {
                    // FileMode.Append creates the file if it is missing and positions the stream
                    // at its end, so earlier records are never overwritten here.
                    fs = new FileStream(path, FileMode.Append);
                    BinaryWriter writer = new BinaryWriter(fs);
                    e.WriteTo(writer);
                    writer.Flush();
                    fs.Close();
                }
                finally
                {
                    // Releases the handle even when opening succeeded but WriteTo or Flush threw.
                    if (fs != null)
                    {
                        fs.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Clearing the filter first keeps a cutoff left behind by an earlier ReadAllSinceDate or
        /// cull from hiding old entries.
        /// </summary>
        public void ReadAll()
        {
            minDate = DateTime.MinValue;
            ReadEntries();
        }

        /// <summary>
        /// Entries stamped exactly at fromDate are kept, since ShouldInclude drops only strictly
        /// older ones.
        /// </summary>
        public void ReadAllSinceDate(DateTime fromDate)
        {
            minDate = fromDate;
            ReadEntries();
        }

        /// <summary>
        /// Replaces the contents of logEntries with every record in the file that passes
        /// ShouldInclude, reading sequentially from the start. The loop reads at least once and
        /// stops when the stream position reaches the file length. A truncated or malformed record
        /// makes ReadFrom throw, and the catch keeps the entries added before it. An empty file
        /// throws on the first read, which leaves the list empty.
        /// </summary>
        private void ReadEntries()
        {
            // The path is locked before the entry list, in the order CullEntriesByDate takes them.
            lock (path)
            {
                FileStream fs = null;
                LogEntry e = null;

                lock (logEntries)
                {
                    logEntries.Clear();
                    try
                    {
                        // FileAccess.Read with FileMode.Open requires an existing file; a missing
                        // one throws, the catch absorbs it, and the list stays empty.
                        fs = new FileStream(path, FileMode.Open, FileAccess.Read);
                        BinaryReader reader = new BinaryReader(fs);
                        do
                        {
                            e = LogEntry.ReadFrom(reader);
                            if (e != null && ShouldInclude(e))
                            {
                                logEntries.Add(e);
                            }
                        }
                        while(fs.Position < fs.Length && e != null);
                    }
                    catch (Exception) // Exception by design.
                    {
                        //Unexpected deserialization error.  Silently abort.  Entry list will be partial at best.
                    }
                    finally
                    {
                        if (fs != null)
                        {
                            fs.Close();
                        }
                    }
                }
            }
        }

        private bool ShouldInclude(LogEntry e)
        {
            // Example: with minDate at time T, an entry stamped one second before T returns false,
            // and one stamped exactly at T returns true.
            if (e.TimeStamp < minDate)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rewrites the file so it holds only entries no older than earliestToKeep, and leaves
        /// those same entries in Entries with minDate still set to the cutoff. Taking path here and
        /// again inside ReadEntries works because Monitor locks are reentrant for the same thread.
        /// Holding the lock across both the read and the rewrite stops a Write on this instance
        /// from appending a record in between that the rewrite would then drop. If the read stopped
        /// early on an unreadable record, only the entries read before it are written back.
        /// </summary>
        public void CullEntriesByDate(DateTime earliestToKeep)
        {
            lock (path)
            {
                ReadAllSinceDate(earliestToKeep);
                FileStream fs = null;

                try
                {
                    // FileMode.Create truncates the existing file, so every kept entry must
                    // already be in logEntries before this point.
                    fs = new FileStream(path, FileMode.Create, FileAccess.Write);
                    BinaryWriter writer = new BinaryWriter(fs);
                    foreach (LogEntry e in logEntries)
                    {
                        e.WriteTo(writer);
                    }
                    writer.Flush();
                }
                finally
                {
                    if (fs != null)
                    {
                        fs.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Entries from Log get EntryType.Misc. Unlike the helpers below, Log and both LogException
        /// overloads let a Write failure reach the caller.
        /// </summary>
        public void Log(string msg)
        {
            LogEntry e = new LogEntry(msg);
            Write(e);
        }

        /// <summary>
        /// Chosen over the Exception overload when the argument's static type is SCException, which
        /// gives the message a different prefix.
        /// </summary>
        public void LogException(SCException ex)
        {
            LogEntry e = new LogEntry(LogEntry.EntryType.Error, "SpyCatcher Exception: " + ex.Message);
            Write(e);
        }

        public void LogException(Exception ex)
        {
            LogEntry e = new LogEntry(LogEntry.EntryType.Error, "Exception: " + ex.Message);
            Write(e);
        }

        /// <summary>
        /// Each helper below replaces null arguments with placeholder text, builds one message and
        /// writes it. Any exception, including one from Write, is caught and dropped, so logging
        /// never fails the caller. Path.GetFileName strips the directory, so a module at
        /// C:\Tools\a.dll is shown as a.dll.
        /// </summary>
        public void LogBehaviorRequest(ActionType action, string responsibleModule)
        {
            try
            {
                if (responsibleModule == null) responsibleModule = "Unknown Module";
                string msg = string.Format("Permission Request - Behavior: \"{0}\" attempting to {1}", Path.GetFileName(responsibleModule), GuiUtilities.ActionTypeToShortDescription(action));
                LogEntry e = new LogEntry(LogEntry.EntryType.ProtectorAction, msg);
                Write(e);
            }
            catch (Exception) { }
        }

        public void LogKnownAppRequest(string filename)
        {
            try
            {
                if (filename == null) filename = "Unknown File";
                string msg = string.Format("Permission Request - Known App: \"{0}\"", Path.GetFileName(filename));
                LogEntry e = new LogEntry(LogEntry.EntryType.ProtectorAction, msg);
                Write(e);
            }
            catch (Exception) { }
        }

        public void LogKnownAppBehaviorRequest(ActionType action, string fileName)
        {
            try
            {
                if (fileName == null) fileName = "Unknown File";
                string msg = string.Format("Permission Request - Known App Behavior: \"{0}\" attempting to {1}", Path.GetFileName(fileName), GuiUtilities.ActionTypeToShortDescription(action));
                LogEntry e = new LogEntry(LogEntry.EntryType.ProtectorAction, msg);
                Write(e);
            }
            catch (Exception) { }
        }

        public void LogVendorRequest(string vendor, string filename)
        {
            try
            {
                if (filename == null) filename = "Unknown File";
                string msg = string.Format("Permission Request - Vendor: Software from \"{0}\" attempting to run.", vendor);
                LogEntry e = new LogEntry(LogEntry.EntryType.ProtectorAction, msg);
                Write(e);
            }
            catch (Exception) { }
        }

        public void LogVendorBehaviorRequest(ActionType action, string vendor, string responsibleModule)
        {
            try
            {
                if (vendor == null) vendor = "Unknown File";
                if (responsibleModule == null) responsibleModule = "Unknown Module";
                string msg = string.Format("Permission Request - Vendor Behavior: \"{0}\" from \"{1}\" attempting to {2}.", Path.GetFileName(responsibleModule), vendor, GuiUtilities.ActionTypeToShortDescription(action));
                LogEntry e = new LogEntry(LogEntry.EntryType.ProtectorAction, msg);
                Write(e);
            }
            catch (Exception) { }
        }


        public void LogAppClassRequest(uint[] appClassIds, string filename)
        {
            try
            {
                // A null array becomes a one-element array holding 0, so the message reads app
                // class ID = 0. Only the first ID is logged, and an empty array throws at
                // appClassIds[0], so the catch writes nothing.
                if (appClassIds == null)
                {
                    uint[] uints = new uint[1];
                    appClassIds = uints;
                }
                if (filename == null) filename = "Unknown File";

                string msg = string.Format("Permission Request - App Class: \"{0}\", with app class ID = {1}, attempting to run.", Path.GetFileName(filename), appClassIds[0]);
                LogEntry e = new LogEntry(LogEntry.EntryType.ProtectorAction, msg);
                Write(e);
            }
            catch (Exception) { }
        }

        public void LogAppClassBehaviorRequest(ActionType action, uint appClassID, string responsibleModule)
        {
            try
            {
                if (responsibleModule == null) responsibleModule = "Unknown Module";
                string msg = string.Format("Permission Request - App Class Behavior: \"{0}\", with AppClassID = {1}, attempting to {2}.", Path.GetFileName(responsibleModule), appClassID, GuiUtilities.ActionTypeToShortDescription(action));
                LogEntry e = new LogEntry(LogEntry.EntryType.ProtectorAction, msg);
                Write(e);
            }
            catch (Exception) { }
        }

        public void LogCookieRequest(string url)
        {
            try
            {
                if (url == null) url = "Unknown Module";
                string msg = string.Format("Permission Request - Cookie: URL = \"{0}\".", url);
                LogEntry e = new LogEntry(LogEntry.EntryType.ProtectorAction, msg);
                Write(e);
            }
            catch (Exception) { }
        }

        public void LogVendorBlocked(string vendor, string filename)
        {
            try
            {
                if (vendor == null) vendor = "Unknown Vendor";
                if (filename == null) filename = "Unknown File";
                string msg = string.Format("Blocked Vendor: \"{0}\" from \"{1}\" was blocked.", Path.GetFileName(filename), vendor);
                LogEntry e = new LogEntry(LogEntry.EntryType.ProtectorAction, msg);
                Write(e);
            }
            catch (Exception) { }
        }

        public void LogKnownAppBlocked(string appName, string filename)
        {
            try
            {
                if (appName == null) appName = "Unknown App";
                if (filename == null) filename = "Unknown File";
                string msg = string.Format("Blocked Application: \"{0}\" was blocked.", appName);
                LogEntry e = new LogEntry(LogEntry.EntryType.ProtectorAction, msg);
                Write(e);
            }
            catch (Exception) { }
        }

        public void LogCookieBlocked(string url)
        {
            try
            {
                if (url == null) url = "Unknown URL";
                string msg = string.Format("Blocked Cookie: \"{0}\"", url);
                LogEntry e = new LogEntry(LogEntry.EntryType.ProtectorAction, msg);
                Write(e);
            }
            catch (Exception) { }
        }

        public void LogResponderUsingFallbackPermission()
        {
            try
            {
                LogEntry e = new LogEntry(LogEntry.EntryType.ProtectorAction, "   Using Fallback Permission.");
                Write(e);
            }
            catch (Exception) { }
        }

        public void LogDbCompactStarted(uint size)
        {
            try
            {
                // N0 formats with group separators and no decimals in the current culture, so
                // 1234567 prints as 1,234,567 under en-US.
                string msg = string.Format("Packing of component database started. Size = {0:N0}.", size);
                LogEntry e = new LogEntry(LogEntry.EntryType.Application, msg);
                Write(e);
            }
            catch (Exception) { }

        }

        public void LogDbCompactCompleted(bool success, uint size)
        {
            try
            {
                // Example: success true gives "completed OK. Size = 10." and false gives
                // "completed. Size = 10.".
                string msg = string.Format("Packing of component database completed{0}. Size = {1:N0}.", success ? " OK" : "", size);
                LogEntry e = new LogEntry(LogEntry.EntryType.Application, msg);
                Write(e);
            }
            catch (Exception) { }
        }

        public void LogDbUpdateFailed()
        {
            try
            {
                LogEntry e = new LogEntry(LogEntry.EntryType.Error, "Database update failed.");
                Write(e);
            }
            catch (Exception) { }
        }

        public void LogDbUpdateKickoffError(Exception ex)
        {
            try
            {
                // A null exception still produces the entry, with nothing after the fixed text.
                string exMsg = ex == null ? "" : ex.Message;
                LogEntry e = new LogEntry(LogEntry.EntryType.Error, "Database update failed to start.  " + exMsg);
                Write(e);
            }
            catch (Exception) { }
        }

        public void LogDbUpdateSucceeded()
        {
            try
            {
                LogEntry e = new LogEntry(LogEntry.EntryType.Application, "Database was successfully updated.");
                Write(e);
            }
            catch (Exception) { }
        }

        public void LogDbUpdateInvalidFile(string description)
        {
            try
            {
                if (description == null) description = "(error description not available)";
                LogEntry e = new LogEntry(LogEntry.EntryType.Error, "Invalid DB Update File: " + description);
                Write(e);
            }
            catch (Exception) { }
        }

        public void LogScanCompleted(int numAppsFound)
        {
            try
            {
                // Pluralizes by count: 1 gives "1 recognized item", while 0 or 5 gives "items".
                string s = string.Format("Spyware Scan Completed. {0} recognized item{1} found (apps + cookies).", numAppsFound, numAppsFound == 1 ? "" : "s");
                LogEntry e = new LogEntry(LogEntry.EntryType.Application, s);
                Write(e);
            }
            catch (Exception) { }
        }

        public void LogScanFailed(string reasonFromEngine)
        {
            try
            {
                if (reasonFromEngine == null) reasonFromEngine = "Unknown reason.";
                string s = "Spyware Scan Failed. " + reasonFromEngine;
                LogEntry e = new LogEntry(LogEntry.EntryType.Error, s);
                Write(e);
            }
            catch (Exception) { }
        }

        public void LogScanAborted()
        {
            try
            {
                LogEntry e = new LogEntry(LogEntry.EntryType.Application, "Spyware Scan Canceled.");
                Write(e);
            }
            catch (Exception) { }
        }

        public void LogScanError(string reasonFromEngine)
        {
            try
            {
                if (reasonFromEngine == null) reasonFromEngine = "Unknown reason.";
                string s = "Spyware Scan Error: " + reasonFromEngine;
                LogEntry e = new LogEntry(LogEntry.EntryType.Error, s);
                Write(e);
            }
            catch (Exception) { }
        }

        public void LogEngineError(int errorCode, string description)
        {
            try
            {
                if (description == null) description = "(Error description not available.)";
                // Example: code 5 with description X gives "Error 5 from Engine.  X".
                string s = string.Format("Error {0} from Engine.  {1}", errorCode, description);
                LogEntry e = new LogEntry(LogEntry.EntryType.Error, s);
                Write(e);
            }
            catch (Exception) { }
        }

        public void LogKnownAppAddedError(Exception ex)
        {
            try
            {
                string exMsg = ex == null ? "" : ex.Message;
                LogEntry e = new LogEntry(LogEntry.EntryType.Error, "Error on known app added. " + exMsg);
                Write(e);
            }
            catch (Exception) { }
        }

        public void LogKnownAppComponentEncounteredError(Exception ex)
        {
            try
            {
                string exMsg = ex == null ? "" : ex.Message;
                LogEntry e = new LogEntry(LogEntry.EntryType.Error, "Error on known app component encountered. " + exMsg);
                Write(e);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Returns the live list, not a copy, so its contents change on the next ReadAll,
        /// ReadAllSinceDate or CullEntriesByDate; Write does not change it.
        /// </summary>
        public List<LogEntry> Entries
        {
            get { return logEntries; }
        }
    }

    [Serializable()]
    class LogEntry
    {
        #region Nested Types

        /// <summary>
        /// Stored in the file as its int value, so reordering or inserting members changes how
        /// existing records are read back.
        /// </summary>
        public enum EntryType
        {
            Misc,
            Application,
            ProtectorAction,
            Error
        }
        #endregion

        /// <summary>
        /// Readonly, so only constructors set it; when constructors chain, the last assignment in
        /// the chain wins.
        /// </summary>
        public readonly EntryType TypeOfEntry;
        private DateTime timeStamp;
        private int threadId;
        private string text;

        /// <summary>
        /// Sets placeholder defaults: Misc, DateTime.MinValue, thread 0 and empty text.
        /// </summary>
        public LogEntry()
        {
            TypeOfEntry = EntryType.Misc;
            timeStamp = DateTime.MinValue;
            threadId = 0;
            text = "";
        }

        /// <summary>
        /// Chains to the parameterless constructor, then overwrites every field with the current
        /// local time and the managed id of the calling thread.
        /// </summary>
        public LogEntry(string msgText)
            : this()
        {
            TypeOfEntry = EntryType.Misc;
            timeStamp = DateTime.Now;
            threadId = Thread.CurrentThread.ManagedThreadId;
            text = msgText;
        }

        /// <summary>
        /// Chains to the message constructor for the timestamp and thread id, then replaces its
        /// Misc type with inType.
        /// </summary>
        public LogEntry(EntryType inType, string msgText)
            : this(msgText)
        {
            TypeOfEntry = inType;
        }

        /// <summary>
        /// ReadFrom uses this constructor to restore a stored record as it was, without taking the
        /// current time or thread.
        /// </summary>
        private LogEntry(EntryType inType, DateTime inTimeStamp, int inThreadId, string msgText)
        {
            TypeOfEntry = inType;
            timeStamp = inTimeStamp;
            threadId = inThreadId;
            text = msgText;
        }

        /// <summary>
        /// Record layout, which ReadFrom must read in the same order: a 4-byte type, an 8-byte
        /// ToBinary timestamp, a 4-byte thread id, then the text as a length-prefixed string. Null
        /// text is written as an empty string, so it reads back as empty, never null.
        /// </summary>
        public void WriteTo(BinaryWriter writer)
        {
            writer.Write((int)TypeOfEntry);
            // ToBinary keeps the DateTimeKind; for Local values, FromBinary converts to the
            // reading machine's current local offset.
            writer.Write(timeStamp.ToBinary());
            writer.Write(threadId);
            writer.Write(text ?? "");
        }

        public static LogEntry ReadFrom(BinaryReader reader)
        {
            // The cast accepts any int, so a stored value outside EntryType is kept as an unnamed
            // enum value rather than rejected.
            EntryType type = (EntryType)reader.ReadInt32();
            DateTime stamp = DateTime.FromBinary(reader.ReadInt64());
            int id = reader.ReadInt32();
            string msg = reader.ReadString();
            return new LogEntry(type, stamp, id, msg);
        }

        public DateTime TimeStamp
        {
            get { return timeStamp; }
            set { timeStamp = value; }
        }

        public int ThreadId
        {
            get { return threadId; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }
    }
}
