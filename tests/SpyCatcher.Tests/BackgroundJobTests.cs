/*
 * Runs Program's background jobs and checks their effects in the log, the settings and Program's
 * private fields, mostly by reaching those fields and methods through Behind. A test first stops
 * the scheduler's timer with StoppedScheduler, marks one task due with OnlyDue and then calls
 * schedulingTimer_Elapsed itself, so no other task runs in between. The database update tests
 * start a WebStandIn over a fingerprints folder built by Fingerprints, whose index offers exactly
 * one file the current version can take. Settings a test changes are put back in finally blocks,
 * and disposing StoppedScheduler rebuilds every next date from the settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Mideto.ProtectorSvc.Interop;
using Xunit;

namespace SpyCatcher.Tests
{
    /// <summary>
    /// The background jobs (database update, database compaction, upgrade check, log cull) as
    /// Program and its scheduler run them, the uninstaller's cleanup, and the scheduler's rules.
    /// </summary>
    public class BackgroundJobTests
    {
        #region Jobs

        [Fact]
        public void DatabaseUpdate_ServedFilesRaiseTheVersion()
        {
            // Set a second early so that the window Behind.Log(start) reads opens before the
            // kickoff can write anything.
            DateTime start = DateTime.Now.AddSeconds(-1);
            using (new StoppedScheduler())
            {
                DBUpdateMgr mgr = UpdateMgr();
                uint before = Version(mgr);
                // The folder offers the file that follows the current version, so the update
                // always has something to apply.
                using (new WebStandIn(Fingerprints(before, null)))
                {
                    // The tray text is read in the same UI call as the kickoff, so it is seen
                    // before the update can finish and clear it.
                    string tray = Behind.OnUi(() => { Program.Inst.KickoffDbUpdate(); return TrayText(); });
                    Assert.Contains(": Updating DB", tray);
                    Assert.True(Behind.WaitFor(() => Behind.Log(start).Contains("Database was successfully updated.")), "no success in the log");
                }
                Assert.True(Version(mgr) > before, "the version stayed " + before);
                Assert.Equal(DBUpdateMgr.UpdateState.Idle, mgr.State);
                Assert.True(Behind.WaitFor(() => !Behind.OnUi(() => TrayText()).Contains("Updating DB")));
                // This is the name of the file that was downloaded: 1.full when the version was 0,
                // otherwise the next update, e.g. version 4 gives "5.upd". After a success it must
                // not remain in dbfiles.
                Assert.False(File.Exists(Path.Combine(Program.AppDataFolder, "dbfiles", (before == 0 ? "1.full" : (before + 1) + ".upd"))), "the downloaded file was kept");
            }
        }

        [Fact]
        public void DatabaseCompaction_TheSchedulePacksADoubledStoreOnceTheMachineIsIdle()
        {
            DBCompactMgr mgr = (DBCompactMgr)Behind.GetField("dbCompactMgr");
            uint before = mgr.DBSize;
            string folder = Behind.NewFolder();
            // Twenty components with long names make the store grow. The size is read before the
            // folder is deleted.
            TrackFiles(folder, 20);
            uint grown = mgr.DBSize;
            Directory.Delete(folder, true);
            DateTime start = DateTime.Now.AddSeconds(-1);
            object idleDelay = SpyCatcher.Properties.Settings.Default["dbCompactIdleDelayMinutes"];
            using (new StoppedScheduler())
            {
                try
                {
                    // Nobody types under Xvfb: the X server's idle time passes a minute, the
                    // delay the check is given here in place of its 15.
                    SpyCatcher.Properties.Settings.Default["dbCompactIdleDelayMinutes"] = 1u;
                    // Allows 70 seconds for a one-minute idle time to build up, which leaves a
                    // margin over the minute.
                    Assert.True(Behind.WaitFor(() => Win32Api.GetSystemIdleTime() >= TimeSpan.FromMinutes(1), 70000), "the idle time does not grow");
                    // This makes the grown size more than twice the last size for any size of at
                    // least 1, because 2 * ((g - 1) / 2) <= g - 1 < g under integer division. For
                    // example, 1000 gives 499, and 1000 > 998.
                    Program.MySettings.DbCompactLastSize = (grown - 1) / 2;
                    OnlyDue("nextDbCompactDate");
                    Behind.Call("schedulingTimer_Elapsed", null, null);
                    // The tick turns the task off once it starts the pack. The pack itself
                    // finishes later, which is why the log is polled.
                    Assert.False(Field<bool>("nextDbCompactEnabled"));
                    Assert.True(Behind.WaitFor(() => Behind.Log(start).Any(e => e.StartsWith("Packing of component database completed OK."))), "the pack did not complete");
                }
                finally
                {
                    // Puts back the value read before the test, even when an assertion failed.
                    SpyCatcher.Properties.Settings.Default["dbCompactIdleDelayMinutes"] = idleDelay;
                }
            }
            // The start entry reports the grown size, formatted with N0 group separators.
            Assert.Contains(String.Format("Packing of component database started. Size = {0:N0}.", grown), Behind.Log(start));
            Assert.True(mgr.DBSize <= before, "the store was not packed");
            // The packed size becomes the new reference size, so the store has to double again
            // before the next pack.
            Assert.Equal(mgr.DBSize, Program.MySettings.DbCompactLastSize);
            Assert.InRange(Program.MySettings.DbCompactLastAttempt, start, DateTime.Now);
        }

        [Fact]
        public void UpgradeCheck_OfferedOnTheUiThreadWhenNewer_ReportedAbsentWhenNot()
        {
            MainForm form = Behind.MainForm;
            // The About page is shown so that the check button below is visible;
            // Button.PerformClick does nothing on a button that cannot be selected.
            Behind.OnUi(() => form.GotoPage_About());
            using (WebStandIn web = new WebStandIn())
            using (new StoppedScheduler())
            {
                string latest = Path.Combine(web.DataFolder, "latest-version.txt");

                // The scheduler's check, from its timer thread, asks on the UI thread
                File.WriteAllText(latest, "99999.0.0\nhttp://www.brightwave.example/download/spycatcher/\n");
                OnlyDue("nextUpgradeCheck");
                // The tick runs on a thread of its own. That thread must finish within 20 seconds
                // while the question is still open, which shows that the question is shown on the
                // UI thread rather than on the timer thread.
                Thread timer = new Thread(() => Behind.Call("schedulingTimer_Elapsed", null, null));
                timer.IsBackground = true;
                timer.Start();
                Assert.True(timer.Join(20000), "the timer thread waits on the upgrade question");
                // Answering "No" closes the question without starting a download.
                Assert.Equal("An upgrade to SpyCatcher is available from Brightwave's web site.  Do you want to get it now?", Behind.AnswerMessageBox("No"));

                // "Check for updates" on the About page, with the latest version installed (the
                // program sends the running program's product version)
                string installed = Application.ProductVersion.Remove(Application.ProductVersion.LastIndexOf('.'));
                File.WriteAllText(latest, installed + "\nhttp://www.brightwave.example/download/spycatcher/\n");
                Button check = Behind.OnUi(() => Behind.Field<Button>(Behind.Field<Panel_About>(form, "aboutPanel"), "checkForUpdatesButton"));
                // The click is posted rather than run through OnUi, because it opens a modal box
                // that the test answers only on the next line.
                Behind.Post(() => check.PerformClick());
                Assert.Equal("There are no updates to SpyCatcher at this time.", Behind.AnswerMessageBox());
            }
        }

        [Fact]
        public void LogCull_TheScheduleRemovesEntriesOlderThan30Days()
        {
            // The unique tag keeps entries left by earlier runs from matching.
            string tag = Guid.NewGuid().ToString("N");
            LogEntry old = new LogEntry(LogEntry.EntryType.Application, "old " + tag);
            // An age of 31 days and one of 29 days fall on either side of the 30-day limit.
            old.TimeStamp = DateTime.Now.AddDays(-31);
            LogEntry recent = new LogEntry(LogEntry.EntryType.Application, "recent " + tag);
            recent.TimeStamp = DateTime.Now.AddDays(-29);
            Program.LogFile.Write(old);
            Program.LogFile.Write(recent);
            using (new StoppedScheduler())
            {
                DateTime start = DateTime.Now;
                OnlyDue("nextLogCullDate");
                // The cull finishes inside the tick, so the log is checked right away without
                // waiting.
                Behind.Call("schedulingTimer_Elapsed", null, null);

                List<string> log = Behind.Log(DateTime.MinValue);
                Assert.DoesNotContain("old " + tag, log);
                Assert.Contains("recent " + tag, log);
                Assert.InRange(Program.MySettings.LogFileLastCull, start, DateTime.Now);
                // The next cull comes a week after the cull that just ran, so its date lies
                // between start + 7 days and now + 7 days.
                Assert.InRange(Field<DateTime>("nextLogCullDate"), start.AddDays(7), DateTime.Now.AddDays(7));
            }
        }

        [Fact]
        public void Uninstall_RemovesTheDataFilesFromTheFolderGiven()
        {
            string folder = Behind.NewFolder();
            string log = Path.Combine(folder, "Application.log");
            string dbfiles = Path.Combine(folder, "dbfiles");
            File.WriteAllText(log, "");
            Directory.CreateDirectory(dbfiles);
            File.WriteAllText(Path.Combine(dbfiles, "2.upd"), "");

            // Through reflection: the tests do not reference System.Configuration.Install
            Type type = typeof(Program).Assembly.GetType("SpyCatcher.SpyCatcherInstaller");
            object installer = Activator.CreateInstance(type);
            Type contextType = type.BaseType.Assembly.GetType("System.Configuration.Install.InstallContext");
            object context = Activator.CreateInstance(contextType);
            ((StringDictionary)contextType.GetProperty("Parameters").GetValue(context))["DataFolder"] = folder;
            type.GetProperty("Context").SetValue(installer, context);
            // On a thread of its own: an error would wait on a message box
            Thread uninstall = new Thread(() => type.GetMethod("Uninstall").Invoke(installer, new object[] { new Hashtable() }));
            uninstall.IsBackground = true;
            uninstall.Start();
            // A timeout counts as an error, because an error shows a message box that nobody will
            // answer.
            Assert.True(uninstall.Join(20000), "Uninstall reported an error");

            Assert.False(File.Exists(log), "Application.log is left");
            Assert.False(Directory.Exists(dbfiles), "dbfiles is left");
        }

        #endregion

        #region Rules

        [Fact]
        public void DatabaseUpdate_AnInvalidFileIsReportedAndTheUpdateFails()
        {
            DateTime start = DateTime.Now.AddSeconds(-1);
            using (new StoppedScheduler())
            {
                DBUpdateMgr mgr = UpdateMgr();
                uint before = Version(mgr);
                // Both files the index offers hold the same text, so whichever one is chosen is
                // invalid.
                using (WebStandIn web = new WebStandIn(Fingerprints(before, "not a fingerprint file\n")))
                {
                    Behind.OnUi(() => Program.Inst.KickoffDbUpdate());
                    Assert.True(Behind.WaitFor(() => Behind.Log(start).Contains("Database update failed.")), "no failure in the log");
                    Assert.Contains(Behind.Log(start), e => e.StartsWith("Invalid DB Update File: Invalid update file"));
                    Assert.Contains("Invalid update file", File.ReadAllText(Path.Combine(web.DataFolder, "research-reports.log")));
                }
                Assert.Equal(before, Version(mgr));
                Assert.Equal(DBUpdateMgr.UpdateState.Idle, mgr.State);

                // A file the index offers and the server lacks fails the download, and the
                // engine is given nothing to report
                start = DateTime.Now;
                string served = Fingerprints(before, null);
                // Removes exactly the file the index offers: 1.full for version 0, otherwise the
                // next .upd.
                File.Delete(Path.Combine(served, before == 0 ? "1.full" : (before + 1) + ".upd"));
                using (WebStandIn web = new WebStandIn(served))
                {
                    Behind.OnUi(() => Program.Inst.KickoffDbUpdate());
                    Assert.True(Behind.WaitFor(() => Behind.Log(start).Contains("Database update failed.")), "no failure in the log");
                    Assert.DoesNotContain(Behind.Log(start), e => e.StartsWith("Invalid DB Update File"));
                    Assert.False(File.Exists(Path.Combine(web.DataFolder, "research-reports.log")), "a file never served was reported");
                }
                Assert.Equal(before, Version(mgr));
                Assert.Equal(DBUpdateMgr.UpdateState.Idle, mgr.State);
            }
        }

        [Fact]
        public void DatabaseUpdate_TheIndexGivesTheLastFullFileOrTheUpdatesThatFollowTheVersion()
        {
            using (new StoppedScheduler())
            {
                DBUpdateMgr mgr = UpdateMgr();
                // The private method fills filesWeWant, and the lambda reads that field back as a
                // string separated by spaces.
                MethodInfo build = typeof(DBUpdateMgr).GetMethod("BuildFileListFromIndex", BindingFlags.Instance | BindingFlags.NonPublic);
                Func<string, uint, string> wanted = (index, version) =>
                {
                    build.Invoke(mgr, new object[] { index, version });
                    return String.Join(" ", Behind.Field<ArrayList>(mgr, "filesWeWant").Cast<string>());
                };
                // From version 0, only the last full file is taken, 9.full and not 5.full, and no
                // updates come with it.
                Assert.Equal("9.full", wanted("5.full\n9.full\n10.upd\n", 0));
                // From version 0 with no full file in the index, nothing is wanted.
                Assert.Equal("", wanted("2.upd\n3.upd\n", 0));
                // From version 7, 8.upd and 9.upd form a chain. 11.upd does not follow 9, so it is
                // left out.
                Assert.Equal("8.upd 9.upd", wanted("8.upd\n9.upd\n11.upd\n", 7));
            }
        }

        [Fact]
        public void Scheduler_NextDatesOfUpdateCullAndCompaction()
        {
            MySettings s = Program.MySettings;
            DBCompactMgr mgr = (DBCompactMgr)Behind.GetField("dbCompactMgr");
            DateTime lastCull = s.LogFileLastCull, lastCompact = s.DbCompactLastAttempt;
            uint lastSize = s.DbCompactLastSize;
            using (new StoppedScheduler())
            {
                try
                {
                    DateTime now = DateTime.Now;

                    // Update: a day after the last, not sooner than 3 minutes from now
                    Behind.Call("Scheduler_CalcNextDbUpdateDate", now.AddHours(-2));
                    Assert.Equal(now.AddHours(22), Field<DateTime>("nextDbUpdateDate"));
                    Assert.True(Field<bool>("nextDbUpdateEnabled"));
                    // Last update three days ago: a day after it is already past, so the date is
                    // pushed to 3 minutes from the call. The upper bound is therefore read after
                    // the call.
                    Behind.Call("Scheduler_CalcNextDbUpdateDate", now.AddDays(-3));
                    Assert.InRange(Field<DateTime>("nextDbUpdateDate"), now.AddMinutes(3), DateTime.Now.AddMinutes(3));

                    // Cull a week after the last, compaction a day after the last attempt
                    s.LogFileLastCull = now.AddDays(-2);
                    s.DbCompactLastAttempt = now.AddHours(-3);
                    Reschedule();
                    // Cull two days ago plus 7 days gives now + 5 days. Compaction three hours ago
                    // plus 24 hours gives now + 21 hours.
                    Assert.Equal(now.AddDays(5), Field<DateTime>("nextLogCullDate"));
                    Assert.Equal(now.AddHours(21), Field<DateTime>("nextDbCompactDate"));
                    // ... or in 15 and 5 minutes when overdue
                    s.LogFileLastCull = now.AddDays(-8);
                    s.DbCompactLastAttempt = now.AddDays(-2);
                    Reschedule();
                    // Both dates would fall in the past, so they are set to 15 and 5 minutes from
                    // the call.
                    Assert.InRange(Field<DateTime>("nextLogCullDate"), now.AddMinutes(15), DateTime.Now.AddMinutes(15));
                    Assert.InRange(Field<DateTime>("nextDbCompactDate"), now.AddMinutes(5), DateTime.Now.AddMinutes(5));

                    // A due compaction with a store not grown past twice its last size: the attempt
                    // counts, the next is a day later
                    TrackFiles(Behind.NewFolder(), 1);
                    DateTime due = DateTime.Now.AddMinutes(-1);
                    s.DbCompactLastSize = mgr.DBSize;
                    Assert.False(mgr.NeedsCompacting);
                    OnlyDue("nextDbCompactDate", due);
                    Behind.Call("schedulingTimer_Elapsed", null, null);
                    // The next date is counted from the due date, not from the time of the tick.
                    Assert.Equal(due.AddDays(1), Field<DateTime>("nextDbCompactDate"));
                    Assert.InRange(s.DbCompactLastAttempt, due, DateTime.Now);

                    // Grown past twice its last size, but the machine not idle 15 minutes: not
                    // packed, tried again when 15 minutes of idle time would have passed
                    s.DbCompactLastSize = (mgr.DBSize - 1) / 2;
                    Assert.True(mgr.NeedsCompacting);
                    OnlyDue("nextDbCompactDate", due);
                    // The idle time is read before the tick and again after it. The tick's own
                    // reading lies between the two, so the expected date due + 15 minutes - idle
                    // lies between the two bounds below.
                    TimeSpan idle = Win32Api.GetSystemIdleTime();
                    Behind.Call("schedulingTimer_Elapsed", null, null);
                    Assert.True(idle > TimeSpan.Zero);
                    Assert.InRange(Field<DateTime>("nextDbCompactDate"), due.AddMinutes(15) - Win32Api.GetSystemIdleTime(), due.AddMinutes(15) - idle);
                    Assert.True(Field<bool>("nextDbCompactEnabled"));
                    Assert.False(mgr.IsPacking);
                }
                finally
                {
                    s.LogFileLastCull = lastCull;
                    s.DbCompactLastAttempt = lastCompact;
                    s.DbCompactLastSize = lastSize;
                    // Saved, so that the values put back replace the ones Reschedule and the ticks
                    // stored.
                    s.Save();
                }
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Program's own update manager, once no update runs (the scheduler may have started one).
        /// </summary>
        private static DBUpdateMgr UpdateMgr()
        {
            Program p = Behind.Program;
            DBUpdateMgr mgr = (DBUpdateMgr)Behind.GetField("dbUpdateMgr");
            // Waits until the manager is Idle, because a run it had already started would overlap
            // the test's own run.
            Assert.True(Behind.WaitFor(() => mgr.State == DBUpdateMgr.UpdateState.Idle));
            return mgr;
        }

        private static uint Version(DBUpdateMgr mgr)
        {
            DateTime date;
            uint version;
            mgr.GetVersionInfo(out date, out version);
            return version;
        }

        /// <summary>
        /// A fingerprints folder of the test's own, copied from stubs/WebServices/Fingerprints50,
        /// whose index offers the next update after `version` (1.full when it is 0). With
        /// `content`, every file offered holds it.
        /// </summary>
        private static string Fingerprints(uint version, string content)
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the test binaries until it finds the folder that holds
            // stubs/WebServices/Fingerprints50.
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs", "WebServices", "Fingerprints50")))
                dir = dir.Parent;
            string folder = Behind.NewFolder();
            foreach (string file in Directory.GetFiles(Path.Combine(dir.FullName, "stubs", "WebServices", "Fingerprints50")))
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));

            string upd = (version + 1) + ".upd";
            // A tab-separated header with the next version. For example, version 4 gives "5.upd",
            // whose third field is 5.
            File.WriteAllText(Path.Combine(folder, upd), "ProtectorSvc-Fingerprints\tupd\t" + (version + 1) + "\t2024-03-01\n");
            // The index offers 1.full and the next update. As the index test shows, version 0
            // picks 1.full and any other version picks the .upd.
            File.WriteAllText(Path.Combine(folder, "index.txt"), "1.full\n" + upd + "\n");
            if (content != null)
            {
                // Overwrites both offered files, the copied 1.full included, so the content
                // reaches the engine whatever the version.
                File.WriteAllText(Path.Combine(folder, "1.full"), content);
                File.WriteAllText(Path.Combine(folder, upd), content);
            }
            return folder;
        }

        /// <summary>
        /// Adds `count` files of the folder to the engine's component store, as components of an
        /// application of the test's own.
        /// </summary>
        private static void TrackFiles(string folder, int count)
        {
            FingerprintDatabase db = new FingerprintDatabaseClass();
            uint app = db.AddApplication("Background job test " + Guid.NewGuid().ToString("N"), new uint[] { 101 }, "", "BackgroundJobTests");
            for (int i = 0; i < count; i++)
            {
                Component c = new Component();
                c.type = ComponentType.FileComponent;
                // The 100 extra characters make each component's name long, so every entry adds
                // more to the store's size.
                c.name = Path.Combine(folder, "component-" + i + "-" + new string('x', 100));
                File.WriteAllText(c.name, "component " + i);
                db.AddComponentFingerprint(app, ref c, true);
            }
        }

        private static string TrayText()
        {
            return ((BackgroundAppContext)Behind.GetField("appContext")).StatusText;
        }

        private static T Field<T>(string name)
        {
            return (T)Behind.GetField(name);
        }

        private static void SetField(string name, object value)
        {
            // Writes a private instance field of the running Program, the object whose fields
            // GetField reads.
            typeof(Program).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Behind.Program, value);
        }

        /// <summary>
        /// Makes the scheduler's task of that date field the only one due at the next tick.
        /// </summary>
        private static void OnlyDue(string dateField, DateTime? due = null)
        {
            // Scan and update are switched off, and the cull, which has no switch of its own, is
            // moved to DateTime.MaxValue.
            SetField("nextScanEnabled", false);
            SetField("nextDbUpdateEnabled", false);
            SetField("nextLogCullDate", DateTime.MaxValue);
            // Compaction and the upgrade check are switched on only when they are the chosen task.
            SetField("nextDbCompactEnabled", dateField == "nextDbCompactDate");
            SetField("nextUpgradeCheckEnabled", dateField == "nextUpgradeCheck");
            // Written last, so the chosen date replaces the MaxValue above when the chosen task is
            // the cull. By default it is a minute ago, which makes the task due at once.
            SetField(dateField, due ?? DateTime.Now.AddMinutes(-1));
        }

        /// <summary>
        /// InitScheduler's dates from the settings, without its timer.
        /// </summary>
        private static void Reschedule()
        {
            // InitScheduler sets the dates and starts the timer, and DeinitScheduler then stops
            // only the timer. In the reverse order the timer would keep running.
            Behind.Call("InitScheduler");
            Behind.Call("DeinitScheduler");
        }

        /// <summary>
        /// Stops the scheduler's timer while the test drives it; restarts it from the settings.
        /// </summary>
        private sealed class StoppedScheduler : IDisposable
        {
            public StoppedScheduler()
            {
                // From here on, only calls the test makes itself run the scheduler's tasks.
                Behind.Call("DeinitScheduler");
            }

            public void Dispose()
            {
                // Recomputes every date from the settings, which discards the dates the test set.
                Behind.Call("InitScheduler");
            }
        }

        #endregion
    }
}
