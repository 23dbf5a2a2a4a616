using System;
using System.Collections.Generic;
using Mideto.ProtectorSvc.Interop;

namespace SpyCatcher
{
    public partial class KnownAppExecuteResponder : IKnownAppExecuteResponder
    {
        // Our ActiveX Wrapper
        private KnownAppExecuteMgr knownAppExecMgr;

        // Aging list of blocked executions to avoid annoying the user.
        SortedDictionary<string, uint> blockedFiles = new SortedDictionary<string, uint>();
        /// <summary>
        /// Both aging lists are cleared as a whole once more than five minutes have passed since
        /// the last reset, not per entry. Example: after a reset at t=0, a file blocked at 4:50 is
        /// reported; a repeat at 5:10 clears the list and is reported again 20 seconds later. Keys
        /// use the default string comparer, so paths that differ only in case are separate entries.
        /// </summary>
        DateTime lastBlockedFilesReset = DateTime.Now;
        // The event provider throws when a handler is removed that is not there, and the session
        // handlers and Cleanup may unregister twice.
        private bool eventsHooked;

        public KnownAppExecuteResponder()
        {
            knownAppExecMgr = new KnownAppExecuteMgrClass();

            RegisterWithEngine();
        }

        public void RegisterWithEngine()
        {
            // Register to listen for events
            knownAppExecMgr.RegisterForPermissionResponse(this);

            if (!eventsHooked)
            {
                knownAppExecMgr.ExecutionBlocked += new _IKnownAppExecuteMgrEvents_ExecutionBlockedEventHandler(execMgr_ExecutionBlocked);
                knownAppExecMgr.CookieBlocked += new _IKnownAppExecuteMgrEvents_CookieBlockedEventHandler(execMgr_CookieBlocked);
                eventsHooked = true;
            }
        }

        public void UnregisterWithEngine()
        {
            if (eventsHooked)
            {
                knownAppExecMgr.ExecutionBlocked -= new _IKnownAppExecuteMgrEvents_ExecutionBlockedEventHandler(execMgr_ExecutionBlocked);
                knownAppExecMgr.CookieBlocked -= new _IKnownAppExecuteMgrEvents_CookieBlockedEventHandler(execMgr_CookieBlocked);
                eventsHooked = false;
            }

            knownAppExecMgr.UnregisterForPermissionResponse();
        }

        public void Cleanup()
        {
            // We unregister on Cleanup because we may register again after a reconfiguration
            UnregisterWithEngine();
        }

        // Aging list of blocked cookies to avoid annoying the user
        SortedDictionary<string, uint> blockedCookies = new SortedDictionary<string, uint>();
        DateTime lastBlockedCookiesReset = DateTime.Now;
        #region Private Members

        /// <summary>
        /// Nothing is sent back to the engine here. The work is marshalled to Program's thread,
        /// which also keeps the unsynchronised SortedDictionary lists on one thread when called
        /// this way.
        /// </summary>
        private void execMgr_ExecutionBlocked(string filename, uint appID)
        {
            if (Program.InvokeRequired)
            {
                ExecutionBlockedDelegate caller;
                caller = new ExecutionBlockedDelegate(ExecutionBlocked);
                Program.BeginInvoke(caller, new object[] { filename, appID });
                return;
            }

            ExecutionBlocked(filename, appID);
        }

        private void execMgr_CookieBlocked(string url, uint appID)
        {
            if (Program.InvokeRequired)
            {
                ExecutionBlockedDelegate caller;
                // Reuses ExecutionBlockedDelegate because CookieBlocked has the same (string,
                // uint) signature.
                caller = new ExecutionBlockedDelegate(CookieBlocked);
                Program.BeginInvoke(caller, new object[] { url, appID });
                return;
            }

            CookieBlocked(url, appID);
        }

        private delegate void DeterminePermissionDelegate(uint[] appIDs, string filename, string launcherExe, uint queryKey);
        private void DeterminePermission(uint[] appIDs, string filename, string launcherExe, uint queryKey)
        {
            Program.LogFile.LogKnownAppRequest(filename);

            // Throw up a resalution wizard
            // Annoy user with a notification icon that will go away after some period 
            Program.Inst.NotifyGoAwayManager.CloseAndPrevent();

            try
            {
                // Only the first app ID is used. An empty appIDs throws, and the catch answers by
                // policy, where the same index throws again and Block is sent.
                AllowBlockWzd.KnownAppExecutionDlg(knownAppExecMgr, queryKey, appIDs[0], filename, launcherExe);
            }
            catch (Exception) // Couldn't show the dialog or something bad???
            {
                DetermineFallbackPermission(appIDs, queryKey);
            }
            finally
            {
                // Re-enables notifications after the dialog or the fallback, even if both throw.
                Program.Inst.NotifyGoAwayManager.Allow();
            }
        }

        private void DetermineFallbackPermission(uint[] appids, uint queryKey)
        {
            Program.LogFile.LogResponderUsingFallbackPermission();

            try
            {
                // Determine what to do based off of installed default policy
                ResponseType response;
                switch (knownAppExecMgr.GetPrivilege(appids[0]))
                {
                    case PrivilegeType.Deny:
                        response = ResponseType.Block;
                        break;
                    case PrivilegeType.Allow:
                        response = ResponseType.Permit;
                        break;
                    default:
                        response = ResponseType.Block;
                        break;
                }

                // Provide an answer, none of this should throw exceptions. If it does, there isn't another layer to handle them.
                knownAppExecMgr.PermissionDetermined(queryKey, response);
            }
            catch (Exception /*ex*/)
            {
                knownAppExecMgr.PermissionDetermined(queryKey, ResponseType.Block);
            }
        }

        private delegate void DetermineCookiePermissionDelegate(uint[] appIDs, string url, uint queryKey);
        private void DetermineCookiePermission(uint[] appIDs, string url, uint queryKey)
        {
            // Log it
            Program.LogFile.LogCookieRequest(url);

            try
            {
                ResponseType response;

                // Cookies never prompt. The answer comes from Program.CookiePolicy alone, and
                // anything but Allow blocks.
                switch (Program.CookiePolicy)
                {
                    case PrivilegeType.Deny:
                        response = ResponseType.Block;
                        break;
                    case PrivilegeType.Allow:
                        response = ResponseType.Permit;
                        break;
                    default:
                        response = ResponseType.Block;
                        break;
                }

                // Provide an answer, none of this should throw exceptions. If it does, there isn't another layer to handle them.
                knownAppExecMgr.PermissionDetermined(queryKey, response);
            }
            catch (Exception /*ex*/)
            {
                knownAppExecMgr.PermissionDetermined(queryKey, ResponseType.Block);
            }
        }

        private delegate void ExecutionBlockedDelegate(string filename, uint appID);
        private void ExecutionBlocked(string filename, uint appID)
        {
            // We don't want to repeatedly notify the user of the block if say a process repeatedly
            // attempts to run an exe that has already been blocked. We'll keep a list of blocked exes
            // and the user will only get bothered with the block once every 5 minutes.
            TimeSpan timeout = new TimeSpan(0, 5, 0);
            // The comparison is strict, so the list lasts over five minutes and is cleared on the
            // first block after that. DateTime.Now is local time, so a clock change shifts when
            // the reset happens.
            if ((DateTime.Now - timeout) > lastBlockedFilesReset)
            {
                blockedFiles.Clear();
                lastBlockedFilesReset = DateTime.Now;
            }

            if (!blockedFiles.ContainsKey(filename))
            {
                // Added before the lookup and notification, so a failed GetAppInfo still
                // suppresses repeats for this file until the next reset.
                blockedFiles.Add(filename, appID);

                try
                {
                    FingerprintDatabase db = new FingerprintDatabaseClass();
                    AppInfo info = db.GetAppInfo(appID);

                    // Inside the try, so nothing is logged when GetAppInfo throws. CookieBlocked
                    // logs before its try instead.
                    Program.LogFile.LogKnownAppBlocked(info.name, filename);

                    // Notify the user
                    Program.Inst.NotifyGoAwayManager.Show(NotifyGoaway.BlockNotificationType.KnownApp, info.name, "SpyCatcher has blocked the file \"" + filename + "\" from running, because it is a component of \"" + info.name + "\".", 2u, 1u);
                }
                catch (Exception)
                {
                    // Never mind
                }
            }
        }

        private void CookieBlocked(string url, uint appID)
        {
            // Protect the user from getting hammered with cookie notifications. Report the
            // first blocked cookie from this app every 5 minutes. Not quite ideal, but it should
            // limit annoyance without limiting protection.
            TimeSpan timeout = new TimeSpan(0, 5, 0);
            if ((DateTime.Now - timeout) > lastBlockedCookiesReset)
            {
                blockedCookies.Clear();
                lastBlockedCookiesReset = DateTime.Now;
            }

            // Keyed by URL alone, so each distinct URL is reported once per window, whatever appID
            // blocked it.
            if (!blockedCookies.ContainsKey(url))
            {
                blockedCookies.Add(url, appID);

                // Logged before the app lookup, so the block is recorded even when the
                // notification fails.
                Program.LogFile.LogCookieBlocked(url);

                try
                {
                    FingerprintDatabase db = new FingerprintDatabaseClass();
                    AppInfo info = db.GetAppInfo(appID);

                    // Notify the user
                    Program.Inst.NotifyGoAwayManager.Show(NotifyGoaway.BlockNotificationType.Cookie, info.name, "SpyCatcher has prevented a cookie from \"" + url + "\" from loading.", 2u, 1u);
                }
                catch (Exception)
                {
                    // Never mind
                }
            }
        }
        #endregion

        #region IKnownAppExecuteResponder Members

        public void QueryForPermission(uint[] appIDs, string filename, string launcherExe, uint queryKey)
        {
            if (Program.InvokeRequired)
            {
                DeterminePermissionDelegate caller;
                caller = new DeterminePermissionDelegate(DeterminePermission);
                Program.BeginInvoke(caller, new object[] { appIDs, filename, launcherExe, queryKey });
                return;
            }

            DeterminePermission(appIDs, filename, launcherExe, queryKey);
        }

        public void QueryForCookiePermission(uint[] appIDs, string url, uint queryKey)
        {
            if (Program.InvokeRequired)
            {
                DetermineCookiePermissionDelegate caller;
                caller = new DetermineCookiePermissionDelegate(DetermineCookiePermission);
                Program.BeginInvoke(caller, new object[] { appIDs, url, queryKey });
                return;
            }

            DetermineCookiePermission(appIDs, url, queryKey);
        }

        #endregion

        /// <summary>
        /// These properties pass through to knownAppExecMgr on every access; nothing is cached
        /// here.
        /// </summary>
        public PrivilegeType BadVerdictTranslation
        {
            get { return knownAppExecMgr.BadVerdictTranslation; }
            set { knownAppExecMgr.BadVerdictTranslation = value; } 
        }
        public PrivilegeType SuspectVerdictTranslation
        {
            get { return knownAppExecMgr.SuspectVerdictTranslation; }
            set { knownAppExecMgr.SuspectVerdictTranslation = value; } 
        }
        public bool AutoHideQuarantinedFiles
        {
            get { return knownAppExecMgr.AutoHideQuarantinedFiles; }
            set { knownAppExecMgr.AutoHideQuarantinedFiles = value; } 
        }

        public string[] GetUnwantedModulesInMemory(bool remediate, bool considerAppsOnly)
        {
            return knownAppExecMgr.GetUnwantedModulesInMemory(remediate, considerAppsOnly);
        }
    }
}
