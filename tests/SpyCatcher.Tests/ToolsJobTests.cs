/*
 * Drives the main window's Advanced and Tools pages from the test thread and checks what they
 * change. Each step that touches controls runs through Behind.OnUi, and private controls are
 * reached with Behind.Field or reflection. Results are checked in the engine's application stores
 * and privileges, the log file, a hosts file and the settings file. A click that may open a modal
 * dialog goes through Pending, which posts the click and records the forms already open, so
 * WaitForForm can pick out the new dialog and Wait can see the click end. State shared with later
 * tests (a privilege, the log filters, the system hosts file) is put back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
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
    /// The Advanced and Tools jobs (System Explorer, create a signature, hosts file, log viewer,
    /// cookie manager) through the pages of the main window, and the rules beneath them.
    /// </summary>
    public class ToolsJobTests
    {
        #region Jobs

        [Fact]
        public void SystemExplorer_AProcessListedIsBlockedThroughANewSignature()
        {
            // The appended bytes make the copy match no other file, so a signature built from it
            // blocks only this process; the argument keeps sleep running for 60 seconds, long
            // enough for the page to list it.
            string exe = CopyOfSleep();
            using (Process sleeper = Process.Start(exe, "60"))
            {
                // Kill runs only if the process is still alive, so a failed assertion does not
                // leave a sleeper running.
                try
                {
                    SubPanel_SystemExplorer page = OpenSystemExplorer();
                    // ListedProcess reads the tree, so it must run on the UI thread; it returns
                    // the node under "memory" whose ProcId is the sleeper's pid.
                    SystemExplorerProcNode node = Behind.OnUi(() => ListedProcess(page, sleeper.Id));
                    Assert.Equal(exe, node.FilePath);
                    // The selected node is what Info... and Block... act on.
                    Behind.OnUi(() => Behind.Field<TreeView>(page, "systemExplorerView").SelectedNode = node);

                    // Info... shows the file and its relatives.
                    Pending info = Click(Behind.Field<Button>(page, "infoButton"));
                    // WaitForForm returns while the click is still inside the dialog's modal loop;
                    // clicking OK ends that loop, and only then can info.Wait return.
                    FileInfoDlg infoDlg = WaitForForm<FileInfoDlg>(info);
                    Assert.Equal(exe, Behind.OnUi(() => Behind.Field<Label>(infoDlg, "fileText").Text));
                    // Column 1 of the components list holds file paths, and the sleeper's own path
                    // must be among them.
                    Assert.Contains(exe, Behind.OnUi(() => Behind.Field<ListView>(infoDlg, "componentsListView").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToList()));
                    Behind.OnUi(() => Behind.Field<Button>(infoDlg, "okButton").PerformClick());
                    info.Wait();

                    // Block... asks for the new application's name, then blocks and ends it.
                    string name = "Sleeper " + Guid.NewGuid().ToString("N");
                    // The GUID in the name makes AppNamed find exactly one application; the store
                    // keeps the name with a leading asterisk.
                    CreateSignature(page, name);
                    uint appId = AppNamed("*" + name);
                    Assert.Contains(exe, new KnownAppStoreClass().GetAppComponents(appId).Select(c => c.name));
                    Assert.Equal(PrivilegeType.Deny, new KnownAppExecuteMgrClass().GetPrivilege(appId));
                    // Blocking ends the running process, not only future starts.
                    Assert.True(sleeper.WaitForExit(5000), "the blocked process still runs");
                    // Once the process has exited, its node is gone from the memory branch, so
                    // ListedProcess returns null.
                    Assert.Null(Behind.OnUi(() => ListedProcess(page, sleeper.Id)));
                }
                finally
                {
                    if (!sleeper.HasExited)
                        sleeper.Kill();
                }
            }
        }

        [Fact]
        public void SystemExplorer_ASignatureIsCreatedForAFileYouMade()
        {
            // The file is listed as a module of a process. Block on a node that is not a process
            // leaves ending what runs the blocked file to the engine's scan of memory.
            string exe = CopyOfSleep();
            using (Process sleeper = Process.Start(exe, "60"))
            {
                try
                {
                    SubPanel_SystemExplorer page = OpenSystemExplorer();
                    Behind.OnUi(() =>
                    {
                        // First throws if no child of the process node has the copy's path, which
                        // fails the test; the match must not be a process node, so Block takes its
                        // path for other nodes.
                        TreeNode module = ListedProcess(page, sleeper.Id).Nodes.Cast<TreeNode>().First(n => ((SystemExplorerNode)n).FilePath == exe);
                        Assert.IsNotType<SystemExplorerProcNode>(module);
                        Behind.Field<TreeView>(page, "systemExplorerView").SelectedNode = module;
                    });

                    string name = "My file " + Guid.NewGuid().ToString("N");
                    CreateSignature(page, name);
                    uint appId = AppNamed("*" + name);
                    AppInfo info = new FingerprintDatabaseClass().GetAppInfo(appId);
                    Assert.Equal("101", info.appClassIDs);
                    // The copy is the application's only component, compared as an exact
                    // one-element array.
                    Assert.Equal(new[] { exe }, new KnownAppStoreClass().GetAppComponents(appId).Select(c => c.name).ToArray());
                    Assert.Equal(PrivilegeType.Deny, new KnownAppExecuteMgrClass().GetPrivilege(appId));
                    Assert.True(sleeper.WaitForExit(5000), "the blocked file still runs");
                }
                finally
                {
                    if (!sleeper.HasExited)
                        sleeper.Kill();
                }
            }
        }

        [Fact]
        public void LogViewer_ShowsTheLogFilteredByDateAndType()
        {
            // The tag ends every text written here, so Entries can pick out this test's rows from
            // a log other tests also write to.
            string tag = Guid.NewGuid().ToString("N");
            LogEntry old = new LogEntry(LogEntry.EntryType.Application, "old " + tag);
            // Three days back puts this entry outside the default last-day range but inside the
            // week range used below.
            old.TimeStamp = DateTime.Now.AddDays(-3);
            Program.LogFile.Write(old);
            Program.LogFile.Write(new LogEntry(LogEntry.EntryType.Application, "app " + tag));
            Program.LogFile.Write(new LogEntry(LogEntry.EntryType.ProtectorAction, "policy " + tag));
            Program.LogFile.Write(new LogEntry(LogEntry.EntryType.Error, "error " + tag));
            // Log writes an entry of type Misc, which the type check boxes do not filter.
            Program.LogFile.Log("misc " + tag);

            MainForm form = Behind.MainForm;
            // Going to Status first makes the move to Tools a real page change, whatever page an
            // earlier test left open.
            Behind.OnUi(() => form.GotoPage_Status());
            Behind.OnUi(() => form.GotoPage_Tools());
            ClickTool(Behind.Field<Panel_Tools>(form, "toolsPanel"), "logViewer");
            SubPanel_LogViewer page = Behind.Field<SubPanel_LogViewer>(form, "logViewerPanel");
            Assert.True(Behind.OnUi(() => page.Visible));

            try
            {
                // The last day, every type.
                Assert.Equal(new[] { "app", "policy", "error", "misc" }, Behind.OnUi(() => Entries(page, tag)));

                // Without errors and policy actions; Misc is always shown.
                Behind.OnUi(() => Behind.Field<CheckBox>(page, "typeSelect_Errors").Checked = false);
                // Entries reads the list straight after each change, so unchecking a type must
                // rebuild the list at once.
                Behind.OnUi(() => Behind.Field<CheckBox>(page, "typeSelect_Policy").Checked = false);
                Assert.Equal(new[] { "app", "misc" }, Behind.OnUi(() => Entries(page, tag)));

                // The last week, as the user picks it.
                Behind.OnUi(() =>
                {
                    ComboBox range = Behind.Field<ComboBox>(page, "dateRangePopup");
                    range.SelectedItem = "week";
                    // Setting SelectedItem does not raise SelectionChangeCommitted, which WinForms
                    // raises only for a user's choice, so the protected OnSelectionChangeCommitted
                    // is called through reflection.
                    typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(range, new object[] { EventArgs.Empty });
                });
                // The oldest entry comes first, and errors and policy stay hidden because both
                // boxes are still unchecked.
                Assert.Equal(new[] { "old", "app", "misc" }, Behind.OnUi(() => Entries(page, tag)));
            }
            finally
            {
                // Filters and range go back to their defaults for later tests that share the main
                // window; SelectedItem alone does not commit, so only the controls are reset here.
                Behind.OnUi(() =>
                {
                    Behind.Field<CheckBox>(page, "typeSelect_Errors").Checked = true;
                    Behind.Field<CheckBox>(page, "typeSelect_Policy").Checked = true;
                    Behind.Field<ComboBox>(page, "dateRangePopup").SelectedItem = "day";
                });
            }
        }

        [Fact]
        public void CookieManager_SetsTheCookiePolicyOfTheEngine()
        {
            // The privilege of class 42 is kept so finally can restore it whatever the page does.
            IAppClassExecuteMgr engine = new AppClassExecuteMgrClass();
            PrivilegeType before = engine.GetPrivilege(42);
            try
            {
                // With Allow set beforehand, the page must open with its allow radio checked,
                // which shows it reads the engine's value.
                engine.SetPrivilege(42, PrivilegeType.Allow);
                MainForm form = Behind.MainForm;
                Behind.OnUi(() => form.GotoPage_Status());
                Behind.OnUi(() => form.GotoPage_Tools());
                ClickTool(Behind.Field<Panel_Tools>(form, "toolsPanel"), "cookieManager");
                SubPanel_CookieManager page = Behind.Field<SubPanel_CookieManager>(form, "cookieManagerPanel");
                Assert.True(Behind.OnUi(() => page.Visible && Behind.Field<RadioButton>(page, "allowRadio").Checked));

                // Checking a radio writes the engine's privilege at once, with no save step.
                Behind.OnUi(() => Behind.Field<RadioButton>(page, "blockRadio").PerformClick());
                Assert.Equal(PrivilegeType.Deny, engine.GetPrivilege(42));

                Behind.OnUi(() => Behind.Field<RadioButton>(page, "allowRadio").PerformClick());
                Assert.Equal(PrivilegeType.Allow, engine.GetPrivilege(42));
            }
            finally
            {
                engine.SetPrivilege(42, before);
            }
        }

        #endregion

        #region Rules beneath

        [Fact]
        public void LogFile_WritesReadsAndFilters()
        {
            // A new folder gives a file no one else writes; the constructor creates it empty, so
            // ReadAll finds no entries.
            string path = Path.Combine(Behind.NewFolder(), "Application.log");
            LogFile log = new LogFile(path);
            Assert.True(File.Exists(path));
            log.ReadAll();
            Assert.Empty(log.Entries);

            LogEntry ancient = new LogEntry(LogEntry.EntryType.Error, "ancient");
            // At 40 and 10 days back, the two entries fall on either side of the 20-day cutoff
            // used below.
            ancient.TimeStamp = DateTime.Now.AddDays(-40);
            LogEntry old = new LogEntry(LogEntry.EntryType.ProtectorAction, "old");
            old.TimeStamp = DateTime.Now.AddDays(-10);
            log.Write(ancient);
            log.Write(old);
            log.Write(new LogEntry(LogEntry.EntryType.Application, "new"));
            // An empty Log call still writes an entry: it is read back with empty text and type
            // Misc.
            log.Log("");

            log.ReadAll();
            Assert.Equal(new[] { "ancient", "old", "new", "" }, log.Entries.Select(e => e.Text));
            Assert.Equal(new[] { LogEntry.EntryType.Error, LogEntry.EntryType.ProtectorAction, LogEntry.EntryType.Application, LogEntry.EntryType.Misc }, log.Entries.Select(e => e.TypeOfEntry).ToArray());
            // DateTime equality compares ticks, so the timestamp must survive the write and read
            // exactly.
            Assert.Equal(old.TimeStamp, log.Entries[1].TimeStamp);

            // ReadAllSinceDate replaces Entries with the newer entries: "ancient" (40 days) is
            // dropped and "old" (10 days) is kept.
            log.ReadAllSinceDate(DateTime.Now.AddDays(-20));
            Assert.Equal(new[] { "old", "new", "" }, log.Entries.Select(e => e.Text));

            // A torn last entry costs only that entry.
            using (FileStream fs = new FileStream(path, FileMode.Append))
                fs.Write(new byte[] { 1, 0, 0 }, 0, 3);
            // ReadAll has no cutoff, so all four whole entries come back in front of the three
            // appended bytes.
            log.ReadAll();
            Assert.Equal(new[] { "ancient", "old", "new", "" }, log.Entries.Select(e => e.Text));
        }

        [Fact]
        public void HostsFile_EachEntryIsLookedUpAndListedOnceAndRemoveDropsTheFirstMatchOrSaysItFailed()
        {
            using (new WebStandIn())
            {
                SubPanel_HostsFile page = OpenHostsFile();
                // The page's private path field names the system hosts file; its text is kept so
                // finally can restore it.
                string system = Behind.Field<string>(page, "hostsFilePath");
                string saved = File.ReadAllText(system);
                try
                {
                    // The hosts file the page reads, with names the web stand-in's lookup
                    // (stubs/WebServices/dns.txt) gives the same address, another one, and none.
                    File.WriteAllLines(system, new[] { "127.0.0.1 localhost", "192.0.2.10 www.brightwave.example", "10.9.8.7\twww.vendor.example", "10.1.2.3 nowhere.example" });
                    // SetupPanel rereads the file and looks up each name while the WebStandIn in
                    // the using block is in place.
                    Behind.OnUi(() => page.SetupPanel());
                    string[] listed = Behind.OnUi(() => Rows(page));
                    // Columns are name, address in the file, looked-up address and status. An
                    // address matching the lookup leaves column 3 blank and shows OK; a different
                    // one shows the looked-up address and Suspect; no lookup result shows unknown
                    // and Not a site.
                    Assert.Equal(new[] { "localhost|127.0.0.1|<your computer>|OK", "www.brightwave.example|192.0.2.10| |OK",
                        "www.vendor.example|10.9.8.7|192.0.2.20|Suspect", "nowhere.example|10.1.2.3|<unknown>|Not a site" }, listed);
                    // Coming back to the page reads the file again, without doubling its rows.
                    Behind.OnUi(() => page.SetupPanel());
                    Assert.Equal(listed, Behind.OnUi(() => Rows(page)));

                    // Remove drops the first line with the row's address and name: not a line with
                    // the address alone, not a later duplicate.
                    string[] entry = Behind.OnUi(() => Entry(page, 0));
                    // "other" has the row's address with a different name, separated by a tab.
                    string other = entry[1] + "\tother-" + Guid.NewGuid().ToString("N") + ".example";
                    string[] lines = { "# own hosts", "", entry[1], other, "  " + entry[1] + "\t" + entry[0] + " alias # comment", entry[1] + " " + entry[0] };
                    string hosts = OwnHostsFile(page, lines);
                    Button remove = Behind.Field<Button>(page, "removeButton");
                    // Selecting a row is what enables Remove.
                    Behind.OnUi(() => Behind.Field<ListView>(page, "entriesListView").Items[0].Selected = true);
                    Assert.True(Behind.OnUi(() => remove.Enabled));
                    Click(remove).Wait();
                    // The file must equal the lines without index 4.
                    Assert.Equal(lines.Where((line, i) => i != 4), File.ReadAllLines(hosts));
                    // The removed row leaves the list, and the other rows keep their order.
                    Assert.Equal(listed.Skip(1), Behind.OnUi(() => Rows(page)));
                    // After removal no row is selected, so Remove is disabled again.
                    Assert.False(Behind.OnUi(() => remove.Enabled));

                    // An entry no longer in the file is reported, and stays listed.
                    Behind.OnUi(() => page.SetupPanel());
                    hosts = OwnHostsFile(page, "# own hosts", other);
                    Behind.OnUi(() => Behind.Field<ListView>(page, "entriesListView").Items[0].Selected = true);
                    Pending removing = Click(remove);
                    // The failure shows a modal message box titled SpyCatcher; closing it lets the
                    // click's handler return.
                    Form message = WaitForForm<Form>(removing, f => f.Modal && f.Text == "SpyCatcher");
                    Behind.OnUi(() => message.Close());
                    removing.Wait();
                    Assert.Equal(listed, Behind.OnUi(() => Rows(page)));
                    // The failed removal leaves the file untouched.
                    Assert.Equal(new[] { "# own hosts", other }, File.ReadAllLines(hosts));
                }
                finally
                {
                    File.WriteAllText(system, saved);
                }
            }
        }

        /// <summary>
        /// The custom scan folders are written as a count and their entries, and what follows
        /// them is read back in place; a file that cannot be read gives the defaults, saved again.
        /// </summary>
        [Fact]
        public void MySettings_TheCustomFoldersAndWhatFollowsThemAreReadBackAndABadFileGivesDefaults()
        {
            string folder = Behind.NewFolder();
            string path = Path.Combine(folder, "SpyCatcher.exe.settings");
            MySettings fresh = new MySettings(path);
            DateTime when = new DateTime(2021, 7, 14, 13, 45, 30);
            ScanFolder custom = new ScanFolder();
            custom.path = folder;
            custom.recursive = 1;
            // The same folder twice shows that duplicates are written and read back, not merged.
            fresh.ScanCustomFolders = new System.Collections.ArrayList { custom, custom };
            fresh.LicenseLastWarnDate = when;
            fresh.Save();

            MySettings loaded = new MySettings(path);
            Assert.Equal(new[] { folder + "|1", folder + "|1" }, loaded.ScanCustomFolders.Cast<ScanFolder>().Select(f => f.path + "|" + f.recursive));
            Assert.Equal(when, loaded.LicenseLastWarnDate);

            // Two bytes cannot be read as settings, so the constructor falls back to defaults,
            // with ScanCustomFolders null, and saves them, making the file longer than two bytes.
            File.WriteAllBytes(path, new byte[] { 1, 2 });
            Assert.Null(new MySettings(path).ScanCustomFolders);
            Assert.True(new FileInfo(path).Length > 2, "the defaults were not saved again");
        }

        #endregion

        #region Helpers

        /// <summary>
        /// A click whose handler may open a modal window, run on the UI thread without waiting for
        /// it.
        /// </summary>
        private class Pending
        {
            /// <summary>
            /// done is set in finally on the UI thread, whether the action throws or not.
            /// </summary>
            private readonly ManualResetEvent done = new ManualResetEvent(false);
            /// <summary>
            /// Forms open before the click, so Opened lists only the windows this click brought up.
            /// </summary>
            private readonly List<Form> before;
            /// <summary>
            /// An exception from the action is kept here and rethrown by Wait on the test thread.
            /// </summary>
            private Exception failure;

            public Pending(Action action)
            {
                // The snapshot is taken on the UI thread before the action is queued, so no form
                // the click opens can be in it.
                before = Behind.OnUi(() => Application.OpenForms.Cast<Form>().ToList());
                // BeginInvoke queues the action and returns at once. A handler that calls
                // ShowDialog runs a nested message loop on the UI thread, which still serves
                // Behind.OnUi calls, so the test can drive the dialog.
                SpyCatcher.Program.BeginInvoke(new MethodInvoker(() =>
                {
                    try { action(); }
                    catch (Exception e) { failure = e; }
                    finally { done.Set(); }
                }), null);
            }

            public bool Done
            {
                get { return done.WaitOne(0); }
            }

            /// <summary>
            /// The windows this click opened, that match.
            /// </summary>
            public List<T> Opened<T>(Func<T, bool> match) where T : Form
            {
                // Application.OpenForms belongs to the UI thread; forms of type T that were open
                // before the click, or that fail match, are left out.
                return Behind.OnUi(() => Application.OpenForms.OfType<T>().Where(f => !before.Contains(f) && match(f)).ToList());
            }

            /// <summary>
            /// Waits for the click to end; a modal window it leaves open fails the test and is
            /// closed.
            /// </summary>
            public void Wait()
            {
                // The wait ends within 20 seconds when the click finishes or when a new modal
                // window appears, since a handler with a dialog open never finishes alone.
                Behind.WaitFor(() => Done || Opened<Form>(f => f.Modal).Count > 0, 20000);
                // The leftover dialogs are closed so the handler can return, and it gets 5 seconds
                // before the test fails with their types and titles.
                if (!Done)
                {
                    List<Form> open = Opened<Form>(f => f.Modal);
                    Behind.OnUi(() => open.ForEach(f => f.Close()));
                    done.WaitOne(5000);
                    throw new TimeoutException("The click did not end; it opened: " + String.Join(", ", open.Select(f => f.GetType().Name + " \"" + f.Text + "\"")));
                }
                // The handler's exception surfaces only after the click has ended, wrapped so its
                // own stack trace is kept as the inner exception.
                if (failure != null)
                    throw new TargetInvocationException(failure);
            }
        }

        private static Pending Click(Button button)
        {
            return new Pending(() => button.PerformClick());
        }

        private static T WaitForForm<T>(Pending click, Func<T, bool> match = null) where T : Form
        {
            T form = null;
            // The assignment inside the condition keeps the first matching form, and a null match
            // accepts any T; polling stops early if the click ends without opening one.
            Behind.WaitFor(() => click.Done || (form = click.Opened<T>(f => match == null || match(f)).FirstOrDefault()) != null, 20000);
            if (form == null)
            {
                // Wait rethrows the handler's own exception, or reports the windows left open,
                // before falling back to the plain "No ... opened" error.
                click.Wait();
                throw new Exception("No " + typeof(T).Name + " opened.");
            }
            // A form can be listed before it is shown, so this waits until it is visible and its
            // controls can be driven.
            Behind.WaitFor(() => Behind.OnUi(() => form.Visible));
            return form;
        }

        /// <summary>
        /// Clicks the link of one of a page's tools, as the user does.
        /// </summary>
        private static void ClickTool(SCPanel panel, string tool)
        {
            Behind.OnUi(() =>
            {
                LinkLabel link = Behind.Field<LinkLabel>(Behind.Field<SCToolPanel>(panel, tool), "toolLink");
                // LinkLabel has no PerformClick, so its protected OnLinkClicked is invoked with
                // the first link, which raises LinkClicked as a user's click does.
                typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
            });
        }

        /// <summary>
        /// A copy of /bin/sleep with bytes of its own appended, so no other file matches it.
        /// </summary>
        private static string CopyOfSleep()
        {
            string exe = Path.Combine(Behind.NewFolder(), "sleeper");
            // The test needs /bin/sleep, which exists on Unix-like hosts.
            File.Copy("/bin/sleep", exe);
            using (FileStream fs = new FileStream(exe, FileMode.Append))
            {
                // A GUID gives 16 bytes that no other copy shares.
                byte[] unique = Guid.NewGuid().ToByteArray();
                fs.Write(unique, 0, unique.Length);
            }
            // The copy is marked executable before Process.Start runs it; WaitForExit makes sure
            // chmod has finished first.
            Process.Start("chmod", "+x " + exe).WaitForExit();
            return exe;
        }

        private static SubPanel_SystemExplorer OpenSystemExplorer()
        {
            MainForm form = Behind.MainForm;
            Behind.OnUi(() => form.GotoPage_Advanced());
            ClickTool(Behind.Field<Panel_Advanced>(form, "advancedPanel"), "systemExplorer");
            SubPanel_SystemExplorer page = Behind.Field<SubPanel_SystemExplorer>(form, "systemExplorerPanel");
            Assert.True(Behind.OnUi(() => page.Visible));
            // Refresh rebuilds the tree, so a process started just before the page opened is
            // listed.
            Behind.OnUi(() => Behind.Field<Button>(page, "RefreshButton").PerformClick());
            return page;
        }

        private static SystemExplorerProcNode ListedProcess(SubPanel_SystemExplorer page, int pid)
        {
            TreeNode memory = Behind.Field<TreeView>(page, "systemExplorerView").Nodes["memory"];
            // Process nodes are direct children of the node keyed "memory"; FirstOrDefault gives
            // null for a pid that is not listed.
            return memory.Nodes.OfType<SystemExplorerProcNode>().FirstOrDefault(n => n.ProcId == (uint)pid);
        }

        /// <summary>
        /// Block... on the selected node, naming the new application in CreateFingerprintDlg.
        /// </summary>
        private static void CreateSignature(SubPanel_SystemExplorer page, string name)
        {
            Pending block = Click(Behind.Field<Button>(page, "fingerprintButton"));
            CreateFingerprintDlg dlg = WaitForForm<CreateFingerprintDlg>(block);
            Behind.OnUi(() =>
            {
                // The name and the OK click go in one UI call; OK closes the dialog and lets the
                // Block handler go on.
                Behind.Field<TextBox>(dlg, "signatureNameField").Text = name;
                Behind.Field<Button>(dlg, "okButton").PerformClick();
            });
            block.Wait();
            // DialogResult is still readable after the dialog has closed.
            Assert.Equal(DialogResult.OK, dlg.DialogResult);
        }

        private static uint AppNamed(string name)
        {
            IKnownAppStore store = new KnownAppStoreClass();
            uint[] ids;
            store.GetApplicationIdentifiers(out ids);
            // Assert.Single fails on zero or on several matches, and otherwise returns the one id.
            return Assert.Single(ids.Where(id => store.GetAppInfo(id).name == name));
        }

        /// <summary>
        /// Points the page at a hosts file of the test's own, with these lines: the page reads the
        /// system's hosts file (SetupPanel sets the path), and Remove edits the one it points at.
        /// </summary>
        private static string OwnHostsFile(SubPanel_HostsFile page, params string[] lines)
        {
            string hosts = Path.Combine(Behind.NewFolder(), "hosts");
            File.WriteAllLines(hosts, lines);
            // Behind.Field only reads, so writing the private path field needs reflection.
            typeof(SubPanel_HostsFile).GetField("hostsFilePath", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page, hosts);
            Assert.Equal(hosts, Behind.Field<string>(page, "hostsFilePath"));
            return hosts;
        }

        /// <summary>
        /// The Hosts File page, gone to from Advanced and read again as a visit reads it.
        /// </summary>
        private static SubPanel_HostsFile OpenHostsFile()
        {
            MainForm form = Behind.MainForm;
            Behind.OnUi(() => form.GotoPage_Advanced());
            ClickTool(Behind.Field<Panel_Advanced>(form, "advancedPanel"), "hostsFile");
            SubPanel_HostsFile page = Behind.Field<SubPanel_HostsFile>(form, "hostsFilePanel");
            Assert.True(Behind.OnUi(() => page.Visible));
            Behind.OnUi(() => page.SetupPanel());
            return page;
        }

        /// <summary>
        /// The page's rows: name|address in the file|real address|status.
        /// </summary>
        private static string[] Rows(SubPanel_HostsFile page)
        {
            // Every subitem is joined, so a four-column row gives "a|b|c|d".
            return Behind.Field<ListView>(page, "entriesListView").Items.Cast<ListViewItem>()
                .Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => c.Text))).ToArray();
        }

        /// <summary>
        /// The name and the address of the page's row at index.
        /// </summary>
        private static string[] Entry(SubPanel_HostsFile page, int index)
        {
            ListViewItem item = Behind.Field<ListView>(page, "entriesListView").Items[index];
            // item.Text is the name column, and SubItems[1] is the address as written in the file.
            return new[] { item.Text, item.SubItems[1].Text };
        }

        /// <summary>
        /// The first words of the log viewer's rows that carry the tag.
        /// </summary>
        private static string[] Entries(SubPanel_LogViewer page, string tag)
        {
            // Column 1 holds the log text, and rows from other tests lack the suffix; the word
            // before the first space is the label, so "app <tag>" gives "app".
            return Behind.Field<ListView>(page, "logEntryListView").Items.Cast<ListViewItem>()
                .Select(i => i.SubItems[1].Text)
                .Where(t => t.EndsWith(" " + tag))
                .Select(t => t.Substring(0, t.IndexOf(' ')))
                .ToArray();
        }

        #endregion
    }
}
