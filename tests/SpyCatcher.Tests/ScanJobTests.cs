/*
 * Checks the scan features of the running program: the Scan page's buttons and the dialog chain
 * behind them, cancelling a scan, saving a schedule, the next-scan-date rules called by
 * reflection, and the results dialog that Program keeps in a private field. The helpers
 * fingerprint uniquely written files as new applications. They start scans either through the page
 * or directly on Program's Scan object, then poll with Behind.WaitFor for windows and labels that
 * change asynchronously. Clicks are posted because they may open modal dialogs. Tests close any
 * open results dialog before and after they run, and the schedule test restores its settings in
 * finally.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Mideto.ProtectorSvc.Interop;
using Xunit;

namespace SpyCatcher.Tests
{
    /// <summary>
    /// J1-J3: scans from the Scan page, their cancel and the results dialog, and the scan
    /// schedule, against the engine stand-in.
    /// </summary>
    public class ScanJobTests
    {
        #region Helpers

        /// <summary>
        /// Waits for a window of type T to be open and returns it.
        /// </summary>
        private static T OpenForm<T>() where T : Form
        {
            T form = null;
            // Polls on the UI thread for the first visible open form of type T.
            Assert.True(Behind.WaitFor(() => (form = Behind.OnUi(() =>
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f is T && f.Visible)
                        return (T)f;
                }
                return null;
            })) != null));
            return form;
        }

        /// <summary>
        /// Clicks the button without waiting, since the click may open a modal dialog.
        /// </summary>
        private static void Click(Control c, string button)
        {
            Button b = Behind.Field<Button>(c, button);
            // The click is posted, so the caller must wait for its effect, such as an opened
            // dialog, on its own.
            Behind.Post(() => b.PerformClick());
        }

        /// <summary>
        /// A file of content of its own in `folder`, fingerprinted as the component of a new
        /// application of the given class.
        /// </summary>
        private static string AddAppWithFile(string folder, string name, uint appClass)
        {
            // Spaces in the name become underscores in the file name.
            string file = Path.Combine(folder, name.Replace(' ', '_') + ".bin");
            // The GUID gives each file content of its own, so only this application matches it.
            File.WriteAllText(file, name + " " + Guid.NewGuid().ToString("N"));
            FingerprintDatabaseClass fp = new FingerprintDatabaseClass();
            uint id = fp.AddApplication(name, new uint[] { appClass }, "", "ScanJobTests");
            Component comp = new Component();
            comp.type = ComponentType.FileComponent;
            comp.name = file;
            fp.AddComponentFingerprint(id, ref comp, true);
            return file;
        }

        private static ScanFolder[] Folder(string path)
        {
            ScanFolder folder = new ScanFolder();
            folder.path = path;
            // recursive = 1 includes subfolders; the custom scan test reads the same 1 back from
            // the saved settings.
            folder.recursive = 1;
            return new ScanFolder[] { folder };
        }

        private static ScanResultsDlg ResultsDlg
        {
            // Program's private results dialog field, which is null when no results dialog exists.
            get { return (ScanResultsDlg)Behind.GetField("scanResultsDlg"); }
        }

        private static void CloseResults()
        {
            // The null check lets tests call this whether or not a results dialog is open.
            Behind.OnUi(() => { if (ResultsDlg != null) ResultsDlg.Close(); });
        }

        private static List<string> ListedApps(ScanResultsDlg dlg)
        {
            return Behind.OnUi(() =>
            {
                List<string> names = new List<string>();
                foreach (ListViewItem item in Behind.Field<KnownAppListView>(dlg, "knownAppListView").Items)
                    names.Add(item.Text);
                return names;
            });
        }

        /// <summary>
        /// The main window on its Scan page.
        /// </summary>
        private static Panel_Scan ScanPage()
        {
            MainForm form = Behind.MainForm;
            return Behind.OnUi(() => { form.GotoPage_Scan(); return Behind.Field<Panel_Scan>(form, "scanPanel"); });
        }

        /// <summary>
        /// Runs a scan of the folder on Program's scan and waits for Program to have handled its end.
        /// </summary>
        private static void ScanAndWait(string folder)
        {
            Scan scan = (Scan)Behind.GetField("scan");
            // The header is saved before the scan because a results dialog from an earlier scan is
            // reused. The wait below ends only when the header differs from this saved text.
            string before = Behind.OnUi(() => ResultsDlg == null ? null : Behind.Field<Label>(ResultsDlg, "headerText").Text);
            // A files-only scan of the one folder, started directly on Program's Scan object
            // without the page.
            scan.StartScan((uint)ScanType.Folders, TaskPriority.Normal, false, Folder(folder), 0);
            Assert.True(Behind.WaitFor(() => Behind.OnUi(() => ResultsDlg != null && ResultsDlg.Visible && Behind.Field<Label>(ResultsDlg, "headerText").Text != before)));
        }

        #endregion

        [Fact]
        public void CustomScanFromTheScanPageFindsTheAppOfACopiedFileAndShowsItOnce()
        {
            CloseResults();
            string name = "ScanJob Custom " + Guid.NewGuid().ToString("N").Substring(0, 8);
            string file = AddAppWithFile(Behind.NewFolder(), name, 47);
            string scanned = Behind.NewFolder();
            // The copy has the same content under another name and folder, so the scan has to
            // recognize it by what it contains.
            File.Copy(file, Path.Combine(scanned, "copy.bin"));
            // The settings object is shared with the program, so it is locked while the custom
            // folders are replaced.
            lock (Program.MySettings)
                Program.MySettings.ScanCustomFolders = new ArrayList(Folder(scanned));

            Panel_Scan panel = ScanPage();
            // Hovering the buttons swaps their images
            Behind.OnUi(() =>
            {
                // OnMouseEnter is protected on Control, so it is invoked by reflection on each of
                // the three buttons.
                MethodInfo enter = typeof(Control).GetMethod("OnMouseEnter", BindingFlags.Instance | BindingFlags.NonPublic);
                foreach (string button in new string[] { "scanNowButton", "cancelScanButton", "scheduleButton" })
                    enter.Invoke(Behind.Field<Button>(panel, button), new object[] { EventArgs.Empty });
            });

            // Scan Now -> Custom Scan -> the saved folder, files only
            Click(panel, "scanNowButton");
            ScanOptionsDlg options = OpenForm<ScanOptionsDlg>();
            // Custom leads to CustomScanDlg once OK is clicked.
            Behind.OnUi(() => Behind.Field<RadioButton>(options, "scanOpt_Custom").Checked = true);
            Click(options, "okBtn");
            CustomScanDlg custom = OpenForm<CustomScanDlg>();
            Behind.OnUi(() =>
            {
                // With memory and registry unchecked, only the saved folders are scanned.
                Behind.Field<CheckBox>(custom, "memoryCheckBox").Checked = false;
                Behind.Field<CheckBox>(custom, "registryCheckBox").Checked = false;
            });
            Click(custom, "okBtn");

            Assert.True(Behind.WaitFor(() => Behind.OnUi(() => ResultsDlg != null && ResultsDlg.Visible)));
            Assert.Contains(name, ListedApps(ResultsDlg));
            // The results must be shown in a single ScanResultsDlg.
            Assert.Equal(1, Behind.OnUi(() => { int n = 0; foreach (Form f in Application.OpenForms) if (f is ScanResultsDlg) n++; return n; }));
            // The page's counters update after the dialog, so they are polled: one application
            // found by a Custom scan.
            Assert.True(Behind.WaitFor(() => Behind.OnUi(() => Behind.Field<Label>(panel, "scanProgressAppsFound").Text == "1" && Behind.Field<Label>(panel, "lastScanTypeField").Text == "Custom")));
            Assert.Equal("Completed", Behind.OnUi(() => Behind.Field<Label>(panel, "scanCompletionResult").Text));
            // The folders the dialog saved, with their subfolders, as ScanMgr reads them back
            ScanFolder saved = Assert.Single(ScanMgr.GetCustomScanFolders());
            // The saved entry is the scanned folder with recursive = 1.
            Assert.Equal(scanned + "|1", saved.path + "|" + saved.recursive);
            CloseResults();
        }

        [Fact]
        public void CancelOnTheScanPageAbortsTheScanWithItsMessage()
        {
            CloseResults();
            // A tree of some thousand files: the Mono installation's, which a test run always has
            string folder = Path.GetDirectoryName(Path.GetDirectoryName(typeof(object).Assembly.Location));
            Panel_Scan panel = ScanPage();

            // The StartScan call the panel makes for a custom scan of the folder
            Behind.Field<Scan>(panel, "scan").StartScan((uint)ScanType.Folders, TaskPriority.Normal, false, Folder(folder), 100);
            // The cancel button is visible only while the scan is running.
            Assert.True(Behind.WaitFor(() => Behind.OnUi(() => Behind.Field<Button>(panel, "cancelScanButton").Visible)));
            Click(panel, "cancelScanButton");

            // AnswerMessageBox dismisses the box and returns its text.
            Assert.Equal("Scan cancelled. Results will be incomplete.", Behind.AnswerMessageBox());
            // After the cancel, the page shows Scan Now again and the result Cancelled.
            Assert.True(Behind.WaitFor(() => Behind.OnUi(() => Behind.Field<Button>(panel, "scanNowButton").Visible && Behind.Field<Label>(panel, "scanCompletionResult").Text == "Cancelled")));
            // The scan itself has returned to Idle.
            Assert.Equal(ScanState.Idle, Behind.Field<Scan>(panel, "scan").StateOfScan);
            CloseResults();
        }

        [Fact]
        public void ScheduleSavedFromTheScanPageGivesTheNextScanDate()
        {
            Panel_Scan panel = ScanPage();
            MySettings s = Program.MySettings;
            // The original schedule values are kept so the finally block can put them back.
            string frequency = s.ScanScheduleFrequency, priority = s.ScanSchedPriority;
            DateTime time = s.ScanSchedTime, attempt = s.ScanLastScanAttempt;
            try
            {
                // No schedule yet, as if a scheduled scan had just been attempted
                s.ScanScheduleFrequency = "Never";
                // Frequency Never plus a fresh attempt, then a recalculation, makes the page show
                // that no scan is scheduled.
                s.ScanLastScanAttempt = DateTime.Now;
                Program.Scheduler_CalcNextScanDate();
                Behind.OnUi(() => panel.SetupPanel());
                Assert.Equal("no scan scheduled", Behind.OnUi(() => Behind.Field<Label>(panel, "nextScanTime").Text));
                Click(panel, "scheduleButton");
                ScanScheduleDlg dlg = OpenForm<ScanScheduleDlg>();
                Behind.OnUi(() =>
                {
                    Behind.Field<ComboBox>(dlg, "frequencyComboBox").SelectedItem = "Daily";
                    // The scan time is 3:30; the date part of the picker is not used.
                    Behind.Field<DateTimePicker>(dlg, "timePicker").Value = DateTime.Today.AddHours(3.5);
                    Behind.Field<RadioButton>(dlg, "highPriorityRadioBtn").Checked = true;
                });
                Click(dlg, "okBtn");

                // The page shows the next scan once the dialog has returned
                DateTime next = DateTime.Today.AddDays(1).AddHours(3.5);
                // Daily at 3:30 with the last attempt today gives tomorrow at 3:30. For example,
                // on 8 May 2024 the label reads "9 May 2024, 3:30" followed by the AM designator.
                Assert.True(Behind.WaitFor(() => Behind.OnUi(() => Behind.Field<Label>(panel, "nextScanTime").Text == next.ToString("d MMM yyyy, h:mm tt"))));
                Assert.Equal(next, Program.Inst.NextScanDate);
                Assert.Equal("Daily", s.ScanScheduleFrequency);
                Assert.Equal(TimeSpan.FromHours(3.5), s.ScanSchedTime.TimeOfDay);
                Assert.Equal("High", s.ScanSchedPriority);
            }
            finally
            {
                // All four settings are restored and saved, and the next date is recalculated, so
                // later tests and the running program see the original schedule.
                s.ScanScheduleFrequency = frequency;
                s.ScanSchedPriority = priority;
                s.ScanSchedTime = time;
                s.ScanLastScanAttempt = attempt;
                s.Save();
                Program.Scheduler_CalcNextScanDate();
            }
        }

        [Fact]
        public void NextScanDateForDailyWeeklyAndMonthlySchedules()
        {
            // Behind.Call invokes the named private scheduling method with these arguments.
            Func<string, object[], DateTime> next = (m, a) => (DateTime)Behind.Call(m, a);
            // Only the time of day of at2 (2:00) matters, not its date; never (MinValue) stands
            // for a scan that has never run.
            DateTime at2 = new DateTime(2008, 2, 29, 2, 0, 0), never = DateTime.MinValue;
            DateTime wed = new DateTime(2024, 5, 8, 10, 0, 0);

            // Daily: never run -> today if the time is still ahead, else tomorrow; else the day after the last
            Assert.Equal(new DateTime(2024, 5, 9, 2, 0, 0), next("GetNextDailyScanTime", new object[] { at2, never, wed }));
            // 12:00 is still ahead of 10:00, so the next scan is today.
            Assert.Equal(new DateTime(2024, 5, 8, 12, 0, 0), next("GetNextDailyScanTime", new object[] { at2.AddHours(10), never, wed }));
            // The last scan ran at 2:06 today (10:00 minus 7.9 hours), so the next is the day
            // after it.
            Assert.Equal(new DateTime(2024, 5, 9, 2, 0, 0), next("GetNextDailyScanTime", new object[] { at2, wed.AddHours(-7.9), wed }));

            // Weekly (Mondays): the next Monday, today if the time is still ahead
            Assert.Equal(new DateTime(2024, 5, 13, 2, 0, 0), next("GetNextWeeklyScanTime", new object[] { DayOfWeek.Monday, at2, never, wed }));
            // On Monday the 13th at 1:00, 2:00 is still ahead, so the scan is that day.
            Assert.Equal(new DateTime(2024, 5, 13, 2, 0, 0), next("GetNextWeeklyScanTime", new object[] { DayOfWeek.Monday, at2, never, new DateTime(2024, 5, 13, 1, 0, 0) }));
            // At 3:00 on that Monday the time has passed, so the scan moves to the 20th.
            Assert.Equal(new DateTime(2024, 5, 20, 2, 0, 0), next("GetNextWeeklyScanTime", new object[] { DayOfWeek.Monday, at2, never, new DateTime(2024, 5, 13, 3, 0, 0) }));
            // The last scan ran on Monday the 13th, so the next Monday is the 20th even though now
            // is the 8th.
            Assert.Equal(new DateTime(2024, 5, 20, 2, 0, 0), next("GetNextWeeklyScanTime", new object[] { DayOfWeek.Monday, at2, new DateTime(2024, 5, 13, 2, 0, 5), wed }));

            // Monthly: the first of a month, also after a scan that ran on another day
            Assert.Equal(new DateTime(2024, 6, 1, 2, 0, 0), next("GetNextMonthlyScanTime", new object[] { at2, never, wed }));
            // At 1:00 on 1 May, 2:00 is still ahead, so the scan is that day.
            Assert.Equal(new DateTime(2024, 5, 1, 2, 0, 0), next("GetNextMonthlyScanTime", new object[] { at2, never, new DateTime(2024, 5, 1, 1, 0, 0) }));
            // The scan already ran on 1 May, so the next is 1 June.
            Assert.Equal(new DateTime(2024, 6, 1, 2, 0, 0), next("GetNextMonthlyScanTime", new object[] { at2, new DateTime(2024, 5, 1, 2, 0, 5), wed }));
            // A last scan on the 8th, not the 1st, still leads to the next first of a month.
            Assert.Equal(new DateTime(2024, 6, 1, 2, 0, 0), next("GetNextMonthlyScanTime", new object[] { at2, wed, wed }));
            // The last scan on 31 January gives 1 February as the next date.
            Assert.Equal(new DateTime(2024, 2, 1, 2, 0, 0), next("GetNextMonthlyScanTime", new object[] { at2, new DateTime(2024, 1, 31, 9, 0, 0), new DateTime(2024, 1, 31, 9, 5, 0) }));
        }

        [Fact]
        public void ResultsDialogCountsNewSpywareAndCookiesAndAddsLaterScans()
        {
            CloseResults();
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);

            // Nothing found
            ScanAndWait(Behind.NewFolder());
            // The same dialog instance is expected to stay in use for the later scans.
            ScanResultsDlg dlg = ResultsDlg;
            Assert.Equal("No new spyware applications or recognized cookies found.", Behind.OnUi(() => Behind.Field<Label>(dlg, "headerText").Text));
            // When nothing is found, the application list is hidden.
            Assert.False(Behind.OnUi(() => Behind.Field<KnownAppListView>(dlg, "knownAppListView").Visible));

            // A spyware app, a cookie and a trusted app: the trusted one is neither
            string first = Behind.NewFolder();
            string spyware = "ScanJob Spyware " + tag, cookie = "ScanJob Cookie " + tag;
            // Class 47 counts as spyware, 42 as a tracking cookie and 98 as allowed, matching the
            // policy rules tested in ProtectionJobTests.
            AddAppWithFile(first, spyware, 47);
            string cookieFile = AddAppWithFile(first, cookie, 42);
            AddAppWithFile(first, "ScanJob Trusted " + tag, 98);
            ScanAndWait(first);
            // The second scan reuses the open dialog instead of opening a new one.
            Assert.Same(dlg, ResultsDlg);
            Assert.Equal("SpyCatcher has found 1 previously-undiscovered spyware application and 1 recognized cookie during this scan.", Behind.OnUi(() => Behind.Field<Label>(dlg, "headerText").Text));
            Assert.Equal(new List<string> { spyware }, ListedApps(dlg));

            // Another spyware app and the same cookie again, added to the open dialog
            string second = Behind.NewFolder();
            string spyware2 = "ScanJob Spyware2 " + tag;
            AddAppWithFile(second, spyware2, 47);
            // The cookie's file is copied, so the second scan finds the same cookie application
            // again.
            File.Copy(cookieFile, Path.Combine(second, "cookie.bin"));
            ScanAndWait(second);
            // The counts add up across scans in the open dialog: 1 + 1 spyware and 1 + 1 cookies,
            // even though the second cookie is the same application.
            Assert.Equal("SpyCatcher has found 2 previously-undiscovered spyware applications and 2 recognized cookies during this scan.", Behind.OnUi(() => Behind.Field<Label>(dlg, "headerText").Text));
            List<string> listed = ListedApps(dlg);
            // The list order is not asserted, so the names are sorted before comparing.
            listed.Sort(StringComparer.Ordinal);
            Assert.Equal(new List<string> { spyware, spyware2 }, listed);
            // The cookie manager link is visible once cookies have been found.
            Assert.True(Behind.OnUi(() => Behind.Field<KnownAppListView>(dlg, "knownAppListView").Visible && Behind.Field<LinkLabel>(dlg, "cookieMgrLink").Visible));
            CloseResults();
        }
    }
}
