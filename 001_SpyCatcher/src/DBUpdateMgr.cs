/*
 * Downloads fingerprint-database update files from a configured server and hands them to the
 * fingerprint database to apply, reporting the outcome through its own events. Update starts a
 * chain of asynchronous steps. The index.txt listing is fetched, the files newer than the local
 * version are picked from it, those files are downloaded one at a time into the app-data folder,
 * and then fDb.UpdateFingerprintsFromFiles is called. The UpdateState machine guards every step,
 * and each step throws or stops when reached in the wrong state. When the database reports
 * success, failure or abort, CleanupUpdate deletes the downloaded files and returns to Idle before
 * the matching event is raised.
 */
using System;
using System.Collections;
using System.Net;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Mideto.ProtectorSvc.Interop;

namespace SpyCatcher
{
    partial class DBUpdateMgr : IDisposable
    {
        /// <summary>
        /// Steps of one update run, in the order they occur; Idle is the only state from which
        /// Update may start.
        /// </summary>
        public enum UpdateState
        {
            Idle,
            GettingFileList,
            DownloadingFiles,
            UpdatingFingerprints,
        }
        /// <summary>
        /// Backing field for State. Only the constructor writes it directly, so the initial value
        /// raises no StateChanged event.
        /// </summary>
        private UpdateState state;


        private FingerprintDatabase fDb;

        /// <summary>
        /// Version reported by the database when the file list is requested; 0 makes
        /// BuildFileListFromIndex pick a full file instead of incremental ones.
        /// </summary>
        private uint curVersion;
        private DateTime date;


        /// <summary>
        /// Local paths of the downloaded files, filled one slot per request; CleanupUpdate deletes
        /// whichever of them exist.
        /// </summary>
        private string[] localFiles;

        private WebClient web;
        private ArrayList filesWeWant;
        /// <summary>
        /// Index into filesWeWant of the download in flight; reset to 0 by DownloadFiles and
        /// CleanupUpdate.
        /// </summary>
        private int curFileIndex;
        private string localPath;

        private string dbUpdateUrl;

        /// <summary>
        /// If the database is already mid-update when the manager is created, State starts as
        /// UpdatingFingerprints, so Update refuses to run until a database completion event resets
        /// it to Idle.
        /// </summary>
        public DBUpdateMgr()
        {
            fDb = new FingerprintDatabaseClass();
          
            if (fDb.StateOfUpdate == FingerprintState.NotUpdating)
                state = UpdateState.Idle;
            else
                state = UpdateState.UpdatingFingerprints;
          
            RegisterForEvents();
        }

        ~DBUpdateMgr()
        {
            Dispose(false);
        }
        /// <summary>
        /// Finalization is suppressed first, then the database event handlers are removed.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }
        /// <summary>
        /// Both the finalizer path and Dispose remove the five database event subscriptions added
        /// by RegisterForEvents.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            UnregisterForEvents();
        }

        #region FingerprintDB Event Registration

        private void RegisterForEvents()
        {
            fDb.EncounteredInvalidUpdateFile += new _IFingerprintDatabaseEvents_EncounteredInvalidUpdateFileEventHandler(fDb_EncounteredInvalidUpdateFile);
            fDb.UpdateFailed += new _IFingerprintDatabaseEvents_UpdateFailedEventHandler(fDb_UpdateFailed);
            fDb.UpdateAborted += new _IFingerprintDatabaseEvents_UpdateAbortedEventHandler(fDb_UpdateAborted);
            fDb.UpdateSucceeded += new _IFingerprintDatabaseEvents_UpdateSucceededEventHandler(fDb_UpdateSucceeded);
            fDb.UpdateProgress += new _IFingerprintDatabaseEvents_UpdateProgressEventHandler(fDb_UpdateProgress);
        }
        private void UnregisterForEvents()
        {
            fDb.EncounteredInvalidUpdateFile -= new _IFingerprintDatabaseEvents_EncounteredInvalidUpdateFileEventHandler(fDb_EncounteredInvalidUpdateFile);
            fDb.UpdateFailed -= new _IFingerprintDatabaseEvents_UpdateFailedEventHandler(fDb_UpdateFailed);
            fDb.UpdateAborted -= new _IFingerprintDatabaseEvents_UpdateAbortedEventHandler(fDb_UpdateAborted);
            fDb.UpdateSucceeded -= new _IFingerprintDatabaseEvents_UpdateSucceededEventHandler(fDb_UpdateSucceeded);
            fDb.UpdateProgress -= new _IFingerprintDatabaseEvents_UpdateProgressEventHandler(fDb_UpdateProgress);
        }

        #endregion
        #region FingerprintDB Event Callbacks

        /// <summary>
        /// Each database callback swallows all exceptions, so a failure in cleanup or in a
        /// subscriber never propagates back into the database's event call.
        /// </summary>
        void fDb_EncounteredInvalidUpdateFile(string errorDescription)
        {
            try
            {
                this.OnInvalidUpdateFile(errorDescription);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Cleanup runs before the event, so subscribers see State already back at Idle and the
        /// downloaded files gone.
        /// </summary>
        void fDb_UpdateFailed(int errCode, string description)
        {
            try
            {
                CleanupUpdate();
                this.OnUpdateFailed(errCode, description);
            }
            catch (Exception)
            {
            }
        }
        void fDb_UpdateAborted()
        {
            try
            {
                CleanupUpdate();
                this.OnUpdateAborted();
            }
            catch (Exception)
            {
            }
        }
        void fDb_UpdateSucceeded()
        {
            try
            {
                CleanupUpdate();
                this.OnUpdateSucceeded();
            }
            catch (Exception)
            {
            }
        }
        void fDb_UpdateProgress(FingerprintUpdatePhase phase, uint current, uint total)
        {
            try
            {
                this.OnUpdateProgress(phase, current, total);
            }
            catch (Exception)
            {
            }
        }

        #endregion
        #region Start the Update Process

        /// <summary>
        /// Throws if either the database or this manager is busy; otherwise the run continues
        /// asynchronously and ends in one of the outcome events.
        /// </summary>
        public void Update()
        {
            if (fDb.StateOfUpdate != FingerprintState.NotUpdating ||
                State != UpdateState.Idle)
            {
                throw new Exception("Signature DB update attempted while update already in progress.");
            }

            GetFileListIndex();
        }

        #endregion

        #region Get List of Files to Update
        protected void GetFileListIndex()
        {
            // Guards against re-entry; only an Idle manager may begin fetching the index.
            if (this.State != UpdateState.Idle)
            {
                throw new SCException("DBUpdateMgr: State Error. GetFileListIndex() called in state: " + State.ToString());
            }
            State = UpdateState.GettingFileList;

            // The version read here is kept in curVersion and decides which files are wanted once
            // the index arrives.
            fDb.GetVersionInfo(out date, out curVersion);

            dbUpdateUrl = SpyCatcher.Properties.Settings.Default.dbUpdateUrl;

            try
            {
                // A new WebClient is made for each run; the same client later downloads the update
                // files.
                web = new System.Net.WebClient();
                web.DownloadStringCompleted += new System.Net.DownloadStringCompletedEventHandler(web_DownloadStringCompleted);

                // The configured URL is used as a prefix with index.txt appended directly, so it
                // must end with a separator for the address to be correct.
                Uri uri = new Uri(dbUpdateUrl + "index.txt");

                web.DownloadStringAsync(uri);
            }
            catch (Exception err)
            {
                // Failures while building the Uri or starting the request end the run at once and
                // return to Idle.
                CleanupUpdate();
                OnUpdateFailed(0, err.Message);
            }
        }

        private void web_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            if (this.State != UpdateState.GettingFileList)
                throw new Exception(String.Format(
                        "DBUpdateMgr: State Error.  DownloadString() completed in {0} state",
                        this.State.ToString()) );

            if (e.Error != null)
            {
                CleanupUpdate();
                OnUpdateFailed(0, e.Error.Message);
                return;
            }
            // A cancelled index download returns to Idle and raises UpdateAborted without cleanup,
            // since no files have been downloaded yet.
            if (e.Cancelled)
            {
                Program.LogFile.Log("Database Update Canceled.");
                State = UpdateState.Idle;
                OnUpdateAborted();
                return;
            }

            // An empty list means the database is current, or, for version 0, that the index names
            // no full file; either way the run ends with NoUpdateNeeded.
            BuildFileListFromIndex(e.Result, curVersion);
            if (filesWeWant.Count == 0)
            {
                State = UpdateState.Idle;
                OnNoUpdateNeeded();
            }
            else
                DownloadFiles();
        }

        private void DownloadFiles()
        {
            if (State != UpdateState.GettingFileList)
                throw new Exception("DBUpdateMgr State Error. DownloadFiles() called in wrong state.");

            State = UpdateState.DownloadingFiles;

            if (filesWeWant.Count == 0)
            {
                return;
            }

            // Files are stored under the app-data folder in the configured relative directory,
            // which is created if absent.
            dbUpdateUrl = SpyCatcher.Properties.Settings.Default.dbUpdateUrl;
            localPath = Path.Combine(Program.AppDataFolder,
                SpyCatcher.Properties.Settings.Default.dbUpdateLocalRelativeDir);

            if (!Directory.Exists(localPath))
                Directory.CreateDirectory(localPath);


            // The completion handler is attached here, not with the string handler, so file
            // completions only drive the loop after the index step has finished.
            web.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(web_DownloadFileCompleted);

            localFiles = new string[filesWeWant.Count];
            curFileIndex = 0;

            RequestOneFile();
        }

        /// <summary>
        /// Downloads the file at curFileIndex and records its local path before starting, so
        /// CleanupUpdate can delete it even if the download fails part-way.
        /// </summary>
        private void RequestOneFile()
        {
            String RelativePath = (String)filesWeWant[curFileIndex];
            String RemotePath = Path.Combine(dbUpdateUrl, RelativePath);

            localFiles[curFileIndex] = Path.Combine(localPath, RelativePath);

            // Only WebException is caught here; it ends the run the same way as a failed
            // completion.
            try
            {
                web.DownloadFileAsync(new Uri(RemotePath), localFiles[curFileIndex]);
            }
            catch (WebException err)
            {
                CleanupUpdate();
                OnUpdateFailed(0, err.Message);
            }
        }

        void web_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // Completions arriving after cleanup has reset the state are ignored.
            if (State != UpdateState.DownloadingFiles )
                return; /* this is all just cleanup.  If we're not in the
                            correct state, we're in some kind of error condition,
                            so skip this. */

            // A failed or cancelled download ends the update; its files are deleted unused.
            if (e.Error != null)
            {
                CleanupUpdate();
                OnUpdateFailed(0, e.Error.Message);
                return;
            }
            if (e.Cancelled)
            {
                Program.LogFile.Log("Database Update Canceled.");
                CleanupUpdate();
                OnUpdateAborted();
                return;
            }

            // The index is advanced only after a successful download. While files remain, the next
            // one is requested; after the last, all local paths go to the database in list order.
            Interlocked.Increment(ref curFileIndex);
            lock (filesWeWant.SyncRoot)
            {
                if (curFileIndex < filesWeWant.Count)
                {
                    RequestOneFile();
                    return;
                }
            }

            State = UpdateState.UpdatingFingerprints;
            // From here on, the database's UpdateSucceeded, UpdateFailed or UpdateAborted
            // callbacks finish the run through CleanupUpdate.
            fDb.UpdateFingerprintsFromFiles(
                localFiles, TaskPriority.Low, 100);
        }


        /// <summary>
        /// Replaces filesWeWant with the names to fetch. For version 0, the last "N.full" in the
        /// index is used; for example, "3.full 7.full" yields 7.full. Otherwise consecutive "N.upd"
        /// names are taken from version + 1 until one is absent; for version 5 and an index with
        /// 6.upd, 7.upd and 9.upd, the list is 6.upd, 7.upd.
        /// </summary>
        private void BuildFileListFromIndex(String indexText, uint version)
        {
            filesWeWant = new ArrayList();

            lock (filesWeWant.SyncRoot)
            {
                if (version == 0)
                {
                    Regex r = new Regex(@"\b([0-9]+\.full)\b", RegexOptions.IgnoreCase);
                    MatchCollection m = r.Matches(indexText);

                    if (m.Count > 0)
                        filesWeWant.Add(m[m.Count - 1].ToString()); //get the last one, since there might be more than one 'full' option.
                }
                else
                {
                    uint idx;
                    String tok;

                    // The word-boundary match keeps a name like 16.upd from counting as 6.upd,
                    // because 1 and 6 are both word characters.
                    for (idx = version + 1; ; )
                    {
                        tok = String.Format("{0}.upd", idx++);
                        if (!Regex.IsMatch(indexText, @"\b" + Regex.Escape(tok) + @"\b"))
                            break;

                        filesWeWant.Add(tok);
                    }
                }
            }
        }

        #endregion

        #region Cleanup
        /// <summary>
        /// Deletes every downloaded file that still exists and returns to Idle; null slots for
        /// files never requested are skipped because File.Exists returns false for null.
        /// </summary>
        protected void CleanupUpdate()
        {
            if (localFiles != null)
            {
                foreach (String file in localFiles)
                {
                    if (File.Exists(file))
                        File.Delete(file);
                }
            }

            curFileIndex = 0;
            State = UpdateState.Idle;
        }
        #endregion

        #region User Actions
        public void GetVersionInfo(out DateTime date, out uint version)
        {
            fDb.GetVersionInfo(out date, out version);
        }
        #endregion
        #region Events
        #region StateChanged

        /// <summary>
        /// Raised by the State setter only when the value actually changes.
        /// </summary>
        public event StateChangedEventHandler StateChanged;
        protected virtual void OnStateChanged(UpdateState newState)
        {
            if (StateChanged != null)
            {
                StateChanged(newState);
            }
        }
        #endregion
        #region Update Failed
        public event UpdateFailedEventHandler UpdateFailed;
        protected virtual void OnUpdateFailed(int errCode, string description)
        {
            Program.LogFile.LogDbUpdateFailed();
            if (UpdateFailed != null)
            {
                UpdateFailed(errCode, description);
            }
        }
        #endregion

        #region Update Succeeded

        public event UpdateSucceededEventHandler UpdateSucceeded;
        protected virtual void OnUpdateSucceeded()
        {
            Program.LogFile.LogDbUpdateSucceeded();
            if (UpdateSucceeded != null)
            {
                UpdateSucceeded();
            }
        }
        #endregion
        #region No Update Needed

        public event NoUpdateNeededEventHandler NoUpdateNeeded;
        protected virtual void OnNoUpdateNeeded()
        {
            if (NoUpdateNeeded != null)
            {
                NoUpdateNeeded();
            }
        }
        #endregion
        #region Aborted

        public event UpdateAbortedEventHandler UpdateAborted;
        protected virtual void OnUpdateAborted()
        {
            if (UpdateAborted != null)
            {
                UpdateAborted();
            }
        }
        #endregion

        #region Invalid Update File

        public event InvalidUpdateFileEventHandler InvalidUpdateFile;
        /// <summary>
        /// Logs the description, then synchronously posts it as a string to the configured bad-file
        /// URL, ignoring any upload error, before raising InvalidUpdateFile. The WebClient is
        /// created on demand because this can be called when no run has created one.
        /// </summary>
        protected virtual void OnInvalidUpdateFile ( string description )
        {
            Program.LogFile.LogDbUpdateInvalidFile(description);

            //in case this ever happens, attempt to submit completely FYI log event report
            try
            {
                string url = Properties.Settings.Default.dbUpdateBadFileUrl;
                if (web == null)
                    web = new System.Net.WebClient();

                web.UploadString(url, description);
            }
            catch (Exception)
            {
                //we can't do anything about it at this point, so just give up.
            }

            if (InvalidUpdateFile != null)
            {
                InvalidUpdateFile(description);
            }
        }

        #endregion

        #region Progress Report

        public event UpdateProgressEventHandler UpdateProgress;
        private void OnUpdateProgress(FingerprintUpdatePhase phase, uint current, uint total)
        {
            if (UpdateProgress != null)
                UpdateProgress(phase, current, total);
        }

        #endregion
        #endregion

        /// <summary>
        /// Every state change outside the constructor goes through this setter, which raises
        /// StateChanged once for each transition.
        /// </summary>
        public UpdateState State
        {
            get { return this.state; }
            private set
            {
                if (state != value)
                {
                    state = value;
                    OnStateChanged(state);
                }
            }
        }


        public delegate void StateChangedEventHandler(UpdateState newState);
        public delegate void UpdateFailedEventHandler(int errcode, string description);
        public delegate void UpdateSucceededEventHandler();
        public delegate void NoUpdateNeededEventHandler();
        public delegate void UpdateAbortedEventHandler();
        public delegate void InvalidUpdateFileEventHandler(string description);
        public delegate void UpdateProgressEventHandler(FingerprintUpdatePhase phase, uint current, uint total);

    }
}
