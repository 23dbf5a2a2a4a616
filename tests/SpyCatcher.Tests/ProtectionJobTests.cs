/*
 * Drives the Protect tab's pages in the running main window and checks the results against what
 * the engine's interop classes report. Private controls are read through Behind.Field, and every
 * read or write of a control runs on the UI thread through Behind.OnUi. A click that may open a
 * modal dialog is posted with Behind.Post so the test thread can wait for the dialog, act on it
 * through the thread-static dlg0, and then wait on the event that the click sets when it returns.
 * Names carry a GUID and files go in fresh folders, so data from other tests in the shared engine
 * does not affect the checks.
 */
using System;
using System.Globalization;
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
    /// The Protect tab: its summary (J4), the Application Policy page (J5 change a policy, J6 the
    /// information dialogs, J7 delete an application's traces), the Vendor Policy page (J8) and
    /// the Behavior Policy page (J9), driven through the main window's own pages; then the rules
    /// beneath them. Each test adds applications and vendors of its own to the shared engine.
    /// </summary>
    public class ProtectionJobTests
    {
        #region Jobs

        [Fact]
        public void J4_TheSummaryCountsRecognizedApplicationsVendorsAndBehaviors()
        {
            MainForm form = Behind.MainForm;
            // The panel is a private field of the main window, read by reflection under its field
            // name.
            Panel_Protection panel = Behind.Field<Panel_Protection>(form, "protectionPanel");
            string vendor = AddVendor("J4 Vendor " + Guid.NewGuid().ToString("N"));
            // The page is shown before the baseline is read, so NumRecognizedAppsFound reflects
            // the database as it stands before AddApp.
            Behind.OnUi(() => form.GotoPage_Protect());
            int before = Behind.OnUi(() => form.NumRecognizedAppsFound);

            AddApp("J4 App " + Guid.NewGuid().ToString("N"), 101);
            // Leaving for Status and coming back makes the Protect page rebuild its summary;
            // without this the labels could still show the count from before the new application.
            Behind.OnUi(() => { form.GotoPage_Status(); form.GotoPage_Protect(); });

            // Both counts are read from the engine at assertion time, so vendors and behaviors
            // added by other tests are included in the expected text.
            int vendors = new VendorStoreClass().GetVendorNames().Length;
            int behaviors = new TypeDescriptorClass().GetActionTypes(true).Length;
            Assert.Equal(before + 1, Behind.OnUi(() => form.NumRecognizedAppsFound));
            // Worked example: with before = 0 the label must read "SpyCatcher has found 1
            // recognized application." and with before = 4 "SpyCatcher has found 5 recognized
            // applications."
            Assert.Equal("SpyCatcher has found " + (before + 1) + " recognized application" + (before + 1 == 1 ? "." : "s."), Behind.OnUi(() => Behind.Field<Label>(panel, "appPolicySummary").Text));
            Assert.Contains(vendor, new VendorStoreClass().GetVendorNames());
            // The vendor sentence changes its verb and noun for exactly one vendor; any other
            // count, including 0, uses "There are N Certified Vendors found."
            Assert.Equal(vendors == 1 ? "There is 1 Certified Vendor found." : "There are " + vendors + " Certified Vendors found.", Behind.OnUi(() => Behind.Field<Label>(panel, "vendorPolicySummary").Text));
            // The behavior sentence has no singular form, so it is built the same way for any
            // count.
            Assert.Equal("Currently, " + behaviors + " Behaviors are being monitored.", Behind.OnUi(() => Behind.Field<Label>(panel, "behaviorPolicySummary").Text));
        }

        [Fact]
        public void J5_ChangingAnApplicationsPolicyOnThePageSetsItInTheEngine()
        {
            // Class 98 gives an effective Allow with no policy of its own (see the theory below),
            // so the row starts at Allow and Block is a real change.
            uint id = AddApp("J5 App " + Guid.NewGuid().ToString("N"), 98, WriteFile(Behind.NewFolder(), "j5.exe"));
            SubPanel_ApplicationPolicy page = ApplicationPolicyPage();
            KnownAppListView list = Behind.Field<KnownAppListView>(page, "knownAppListView");
            // SubItems[3] is the policy column of the application list.
            Assert.Equal("Allow", SelectApp(list, id).SubItems[3].Text);

            // The Block choice on this dialog is expected to reach the engine as
            // PrivilegeType.Deny.
            ClickForDialog<ChangePolicyDlg>(Behind.Field<Button>(page, "changeActionButton"), () =>
            {
                Behind.Field<RadioButton>(dlg0, "blockRadioBtn").Checked = true;
                Behind.Field<Button>(dlg0, "okBtn").PerformClick();
            });

            Assert.Equal(PrivilegeType.Deny, new KnownAppExecuteMgrClass().GetPrivilege(id));
            // Rows are keyed by the application id as a string; the text updates asynchronously,
            // so WaitFor polls until it reads Block.
            Assert.True(Behind.WaitFor(() => Behind.OnUi(() => list.Items[id.ToString()].SubItems[3].Text) == "Block"));
            // The progress window shown meanwhile is gone.
            Assert.True(Behind.WaitFor(() => !OpenForms().Any(f => f.GetType().Name == "ProgressForm")));
        }

        [Fact]
        public void J6_GetInfoShowsTheApplicationsSignatureAndItsDatabaseInformation()
        {
            string folder = Behind.NewFolder();
            string trace = WriteFile(folder, "j6.dll");
            string name = "J6 App " + Guid.NewGuid().ToString("N");
            // AddApp sets the author to "Author " plus the full name, so the author keeps the
            // leading asterisk. The expected name in the dialogs is the name without the asterisk.
            uint id = AddApp("*" + name, 47, trace);
            SubPanel_ApplicationPolicy page = ApplicationPolicyPage();
            SelectApp(Behind.Field<KnownAppListView>(page, "knownAppListView"), id);

            // Click is used here instead of ClickForDialog because a second dialog is opened from
            // this one while it stays open, and the click returns only after both have closed.
            ManualResetEvent clicked = Click(Behind.Field<Button>(page, "infoButton"));
            FingerprintInfoDlg info = WaitForForm<FingerprintInfoDlg>();
            // The fields are read in one UI call and joined with "|", so they are compared after
            // the dialogs have closed.
            string fields = Behind.OnUi(() =>
            {
                ListView traces = Behind.Field<ListView>(info, "componentsListView");
                return string.Join("|", Behind.Field<LinkLabel>(info, "appNameLink").Text, Behind.Field<LinkLabel>(info, "vendorLink").Text,
                    Behind.Field<Label>(info, "classLabel").Text, traces.Items.Count, traces.Items[0].SubItems[1].Text);
            });
            // The name link opens the application's information from the database.
            Behind.Post(() => Invoke(info, "appNameLink_LinkClicked", null, null));
            // The link handler was posted rather than run with OnUi, so the test thread is free
            // while the database information dialog it opens is shown.
            AppInfoDlg more = WaitForForm<AppInfoDlg>();
            string appInfo = Behind.OnUi(() =>
            {
                string shown = string.Join("|", Behind.Field<Label>(more, "appNameField").Text, Behind.Field<Label>(more, "authorField").Text,
                    Behind.Field<Label>(more, "categoryField").Text, Behind.Field<Label>(more, "sourceField").Text);
                // Closing this dialog in the same UI call that read it lets the posted link
                // handler return before the outer dialog is closed.
                more.Close();
                return shown;
            });
            // The inner dialog must be gone before the outer one is closed, so that the Get Info
            // click can finish in order.
            Assert.True(Behind.WaitFor(() => !Behind.OnUi(() => more.Visible)));
            Behind.OnUi(() => info.Close());
            Assert.True(Behind.WaitFor(() => clicked.WaitOne(0)), "Get Info did not return.");

            // Expected fields: display name, author, class 47's label, one component, and the
            // component's path in the second column.
            Assert.Equal(name + "|Author *" + name + "|Potentially Unwanted Software|1|" + trace, fields);
            Assert.Equal(name + "|Author *" + name + "|Potentially Unwanted Software|Added by you on this computer", appInfo);
        }

        [Fact]
        public void J7_DeleteRemovesTheTracesOfAnApplication()
        {
            string folder = Behind.NewFolder();
            string exe = WriteFile(folder, "j7.exe");
            string dll = WriteFile(folder, "j7.dll");
            // The application gets two files, which the delete dialog must list and remove
            // together.
            uint id = AddApp("J7 App " + Guid.NewGuid().ToString("N"), 98, exe, dll);
            // As a new signature's policy is set once its files are in, which refreshes the row.
            Behind.OnUi(() => GuiUtilities.KnownAppExecution_SetPolicyFully(id, PrivilegeType.Allow));
            SubPanel_ApplicationPolicy page = ApplicationPolicyPage();
            KnownAppListView list = Behind.Field<KnownAppListView>(page, "knownAppListView");
            Assert.Equal("Yes", SelectApp(list, id).SubItems[4].Text);

            // Click is used here because a message box appears before the delete dialog opens.
            ManualResetEvent clicked = Click(Behind.Field<Button>(page, "deleteButton"));
            // An application that is not blocked is removed only once the user says Yes.
            Assert.StartsWith("The application you are about to remove does not have a policy of Block.", Behind.AnswerMessageBox("Yes"));
            // The delete dialog opens only after the warning was answered Yes.
            DeleteTracesDlg dlg = WaitForForm<DeleteTracesDlg>();
            // The count is taken before Delete is pressed, because the list is expected to empty
            // afterwards.
            int listed = Behind.OnUi(() => Behind.Field<ListView>(dlg, "tracesListView").Items.Count);
            Behind.OnUi(() => Behind.Field<Button>(dlg, "deleteBtn").PerformClick());
            Assert.True(Behind.WaitFor(() => clicked.WaitOne(0)), "Delete did not return.");

            // 2 is the exe plus the dll added above.
            Assert.Equal(2, listed);
            Assert.False(File.Exists(exe));
            Assert.False(File.Exists(dll));
            // Once the files are deleted, the same column reads "No".
            Assert.Equal("No", Behind.OnUi(() => list.Items[id.ToString()].SubItems[4].Text));
        }

        [Fact]
        public void J8_EachVendorPolicyChosenOnThePageIsReadBackWhenThePageIsOpenedAgain()
        {
            string vendor = AddVendor("J8 Vendor " + Guid.NewGuid().ToString("N"));
            MainForm form = Behind.MainForm;
            SubPanel_VendorPolicy page = Behind.Field<SubPanel_VendorPolicy>(form, "vendorPolicyPanel");
            ListView list = Behind.Field<ListView>(page, "vendorListView");
            Button change = Behind.Field<Button>(page, "changePolicyButton");

            // A new vendor has no policy of its own: Ignore. Each change is read back by the page
            // opened again, by Get Info, and by the next Change Policy dialog's preselection.
            Behind.OnUi(() => form.GotoPage_VendorPolicy());
            Assert.True(Behind.WaitFor(() => Behind.OnUi(() => Row(list, vendor) != null)));
            // A vendor with no policy of its own is expected to read Ignore.
            Assert.Equal("Ignore", Behind.OnUi(() => { ListViewItem row = Row(list, vendor); row.Selected = true; return row.SubItems[1].Text; }));
            // shownRadio holds the radio expected to be preselected. It starts at Ignore and then
            // takes the radio chosen in the previous pass.
            string shownRadio = "ignoreRadioBtn";
            // The order is Block, Ask, Allow, Ignore. Each pass differs from the one before, and
            // the last pass leaves the vendor at Ignore again. Trace: pass 1 expects ignore to be
            // preselected and picks Block; pass 2 expects block and picks Ask; and so on.
            foreach (string[] policy in new[] { new[] { "blockRadioBtn", "Block" }, new[] { "askRadioBtn", "Ask" }, new[] { "allowRadioBtn", "Allow" }, new[] { "ignoreRadioBtn", "Ignore" } })
            {
                bool preselected = false;
                ClickForDialog<ChangePolicyDlg>(change, () =>
                {
                    preselected = Behind.Field<RadioButton>(dlg0, shownRadio).Checked;
                    Behind.Field<RadioButton>(dlg0, policy[0]).Checked = true;
                    Behind.Field<Button>(dlg0, "okBtn").PerformClick();
                });
                Assert.True(preselected, shownRadio + " was not preselected");
                // The wait ends only when the row shows the new policy and the button is back to
                // its "Change Policy..." text.
                Assert.True(Behind.WaitFor(() => Behind.OnUi(() => Row(list, vendor).SubItems[1].Text == policy[1] && change.Text == "Change Policy...")));

                // Switching to Protect and back reloads the vendor list, so the next check reads
                // the stored policy and not the row that was just edited.
                Behind.OnUi(() => { form.GotoPage_Protect(); form.GotoPage_VendorPolicy(); });
                Assert.True(Behind.WaitFor(() => Behind.OnUi(() => Row(list, vendor) != null)));
                // The row is reselected because the reloaded list has new items.
                Assert.Equal(policy[1], Behind.OnUi(() => { ListViewItem row = Row(list, vendor); row.Selected = true; return row.SubItems[1].Text; }));
                string shown = null;
                // Get Info acts on the selected vendor and should show its name and the policy
                // just set.
                ClickForDialog<VendorInfoDlg>(Behind.Field<Button>(page, "infoButton"), () =>
                {
                    shown = Behind.Field<Label>(dlg0, "vendorNameLabel").Text + "|" + Behind.Field<Label>(dlg0, "policyNameLabel").Text;
                    dlg0.Close();
                });
                Assert.Equal(vendor + "|" + policy[1], shown);
                // The radio chosen in this pass is the one the next pass's dialog should
                // preselect.
                shownRadio = policy[0];
            }
        }

        [Fact]
        public void J9_ChoosingABehaviorsPolicyOnThePageSetsItInTheEngine()
        {
            IDefaultBehaviorMgr mgr = new DefaultBehaviorMgrClass();
            // The test uses the first behavior type the engine reports.
            ActionType action = (ActionType)new TypeDescriptorClass().GetActionTypes(true)[0];
            // The original privilege is kept so the finally block can restore the shared engine's
            // state.
            PrivilegeType original = mgr.GetPrivilege(action);
            MainForm form = Behind.MainForm;
            SubPanel_BehaviorPolicy page = Behind.Field<SubPanel_BehaviorPolicy>(form, "behaviorPolicyPanel");
            ListView list = Behind.Field<ListView>(page, "behaviorsListView");
            ComboBox menu = Behind.Field<ComboBox>(page, "behaviorPolicyMenu");
            try
            {
                // The privilege is set after the page is shown and on the UI thread, so the row
                // picks up the engine change before it is selected.
                Behind.OnUi(() => { form.GotoPage_BehaviorPolicy(); mgr.SetPrivilege(action, PrivilegeType.PermissiveAsk); list.Items[action.ToString()].Selected = true; });
                // Ask is expected at menu index 1.
                Assert.Equal("Ask|Ask|1", Behind.OnUi(() => list.Items[action.ToString()].SubItems[1].Text + "|" + menu.Text + "|" + menu.SelectedIndex));

                Behind.OnUi(() =>
                {
                    menu.SelectedIndex = 0;
                    // Setting SelectedIndex from code does not raise SelectionChangeCommitted in
                    // Windows Forms, so the protected handler is invoked directly, as a user's
                    // choice would. Index 0 is Allow.
                    Invoke(menu, "OnSelectionChangeCommitted", EventArgs.Empty);
                });

                Assert.True(Behind.WaitFor(() => mgr.GetPrivilege(action) == PrivilegeType.Allow));
                // The menu is expected to be enabled again once the row shows Allow.
                Assert.True(Behind.WaitFor(() => Behind.OnUi(() => list.Items[action.ToString()].SubItems[1].Text + "|" + menu.Enabled) == "Allow|True"));
            }
            finally
            {
                mgr.SetPrivilege(action, original);
            }
        }

        #endregion

        #region Rules beneath

        /// <summary>
        /// An application without a policy of its own has its first class's; a tracking cookie is
        /// never spyware, and any other application is unless its policy allows it.
        /// </summary>
        [Theory]
        [InlineData(47u, PrivilegeType.Base, PrivilegeType.Deny, true, false)]
        [InlineData(98u, PrivilegeType.Base, PrivilegeType.Allow, false, false)]
        [InlineData(101u, PrivilegeType.Base, PrivilegeType.PermissiveAsk, true, false)]
        [InlineData(47u, PrivilegeType.AllowAndLog, PrivilegeType.AllowAndLog, false, false)]
        [InlineData(42u, PrivilegeType.Base, PrivilegeType.Deny, false, true)]
        public void AnApplicationsEffectivePolicyDecidesWhetherItIsSpyware(uint appClass, PrivilegeType own, PrivilegeType effective, bool spyware, bool cookie)
        {
            // Trace of the rows: class 47 with no policy gives Deny and is spyware; 98 gives Allow
            // and is not; 101 gives PermissiveAsk and is spyware; 47 set to AllowAndLog is not
            // spyware; 42 gives Deny but is a cookie, so it is not spyware.
            uint id = AddApp("Rule App " + Guid.NewGuid().ToString("N"), appClass);
            // Base means the application gets no policy of its own and keeps its class's.
            if (own != PrivilegeType.Base)
                Behind.OnUi(() => GuiUtilities.KnownAppExecution_SetPolicyFully(id, own));

            Assert.Equal(effective, KnownAppListView.GetEffectivePolicy(id));
            Assert.Equal(spyware, KnownAppListView.IsSpywareApp(id));
            Assert.Equal(cookie, KnownAppListView.IsTrackingCookie(id));
        }

        /// <summary>
        /// Leaving the Application or Vendor Policy page closes the policy help it opened.
        /// </summary>
        [Fact]
        public void LeavingAPolicyPageClosesItsPolicyHelp()
        {
            MainForm form = Behind.MainForm;
            // Both help windows are opened and both pages are left in one UI call, so the check
            // below sees the state right after the last page change.
            Behind.OnUi(() =>
            {
                form.GotoPage_ApplicationPolicy();
                Invoke(Behind.Field<SubPanel_ApplicationPolicy>(form, "applicationPolicyPanel"), "policyHelpLink_LinkClicked", null, null);
                form.GotoPage_VendorPolicy();
                Invoke(Behind.Field<SubPanel_VendorPolicy>(form, "vendorPolicyPanel"), "policyHelpLink_LinkClicked", null, null);
                form.GotoPage_Protect();
            });
            // No PolicyHelpDlg may remain after the move to Protect.
            Assert.Empty(OpenForms().OfType<PolicyHelpDlg>());
        }

        [Fact]
        public void AListShowingNeitherPolicyNorStatusKeepsItsCategory()
        {
            string columns = Behind.OnUi(() =>
            {
                // A list built with both optional columns off; FillWithApps with no ids still sets
                // up its columns.
                KnownAppListView list = new KnownAppListView();
                list.ShowPolicy = false;
                list.ShowStatus = false;
                list.FillWithApps(new uint[0]);
                return string.Join("|", list.Columns.Cast<ColumnHeader>().Select(c => c.Text));
            });
            Assert.Equal("Application|Vendor|Category", columns);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The modal dialog the last ClickForDialog opened, for its action.
        /// </summary>
        [ThreadStatic]
        private static Form dlg0;

        private static object Invoke(object owner, string method, params object[] args)
        {
            // Only non-public instance methods are looked up, which reaches private handlers on
            // the object's own type and protected ones it inherits, such as
            // OnSelectionChangeCommitted.
            return owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, args);
        }

        private static Form[] OpenForms()
        {
            // The open forms are copied into an array on the UI thread, so the caller can
            // enumerate it from the test thread.
            return Behind.OnUi(() => Application.OpenForms.Cast<Form>().ToArray());
        }

        /// <summary>
        /// Clicks the button on the UI thread without waiting; the event is set once the click
        /// has returned.
        /// </summary>
        private static ManualResetEvent Click(Button button)
        {
            ManualResetEvent clicked = new ManualResetEvent(false);
            // The event is set in finally, so a waiter is released even if the click throws.
            Behind.Post(() => { try { button.PerformClick(); } finally { clicked.Set(); } });
            return clicked;
        }

        private static T WaitForForm<T>() where T : Form
        {
            T found = null;
            // Only a visible form of type T counts; the lambda assigns found while it polls.
            Assert.True(Behind.WaitFor(() => (found = OpenForms().OfType<T>().FirstOrDefault(f => f.Visible)) != null), typeof(T).Name + " did not open.");
            return found;
        }

        /// <summary>
        /// Clicks the button, waits for the modal dialog T it opens, runs act on the UI thread
        /// (dlg0 is the dialog there) and waits for the click to return.
        /// </summary>
        private static T ClickForDialog<T>(Button button, Action act) where T : Form
        {
            ManualResetEvent clicked = Click(button);
            T dlg = WaitForForm<T>();
            // dlg0 is thread-static and is set and cleared on the UI thread within this one call,
            // so act only sees the dialog when it runs on that thread.
            Behind.OnUi(() => { dlg0 = dlg; try { act(); } finally { dlg0 = null; } });
            // A modal dialog's click returns only after the dialog closes, so this also confirms
            // that act closed it.
            Assert.True(Behind.WaitFor(() => clicked.WaitOne(0)), "The click did not return.");
            return dlg;
        }

        private static string WriteFile(string folder, string name)
        {
            string path = Path.Combine(folder, name);
            // The GUID makes each file's content differ from every other file written.
            File.WriteAllText(path, "component " + Guid.NewGuid().ToString("N"));
            return path;
        }

        /// <summary>
        /// Adds an application of one class, authored by "Author " + its name, with these files,
        /// on the UI thread, where the engine's events reach the pages.
        /// </summary>
        private static uint AddApp(string name, uint appClass, params string[] files)
        {
            Program p = Behind.Program;
            return Behind.OnUi(() =>
            {
                IFingerprintDatabase fp = new FingerprintDatabaseClass();
                // Each application gets a single class and an author of "Author " plus its name.
                uint id = fp.AddApplication(name, new uint[] { appClass }, "", "Author " + name);
                foreach (string file in files)
                {
                    Component component = new Component();
                    component.type = ComponentType.FileComponent;
                    component.name = file;
                    // Each file is fingerprinted as a file component of the new application.
                    fp.AddComponentFingerprint(id, ref component, true);
                }
                return id;
            });
        }

        /// <summary>
        /// Adds a vendor through a fingerprint update file of the test's own, at the database's
        /// present version.
        /// </summary>
        private static string AddVendor(string vendor)
        {
            Program p = Behind.Program;
            IFingerprintDatabase fp = new FingerprintDatabaseClass();
            DateTime date;
            uint version;
            // The update file is stamped with the database's current version and date.
            fp.GetVersionInfo(out date, out version);
            string file = Path.Combine(Behind.NewFolder(), "vendor.upd");
            // A tab-separated header with the version and the invariant yyyy-MM-dd date, followed
            // by a single vendor record.
            File.WriteAllLines(file, new string[] {
                "ProtectorSvc-Fingerprints\tupd\t" + version.ToString(CultureInfo.InvariantCulture) + "\t" + date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                "vendor\t" + vendor + "\t" });
            // An update already running (the scheduler's) refuses another; try again until it ends.
            Assert.True(Behind.WaitFor(() =>
            {
                // A COMException is taken to mean that another update is running, and returns
                // false so WaitFor tries again.
                try { fp.UpdateFingerprintsFromFiles(new string[] { file }, TaskPriority.Normal, 100); return true; }
                catch (System.Runtime.InteropServices.COMException) { return false; }
            }));
            // The vendor store is polled, because the name may appear only after the update has
            // been applied.
            Assert.True(Behind.WaitFor(() => new VendorStoreClass().GetVendorNames().Contains(vendor)));
            return vendor;
        }

        private static SubPanel_ApplicationPolicy ApplicationPolicyPage()
        {
            MainForm form = Behind.MainForm;
            Behind.OnUi(() => form.GotoPage_ApplicationPolicy());
            return Behind.Field<SubPanel_ApplicationPolicy>(form, "applicationPolicyPanel");
        }

        /// <summary>
        /// Selects the application's row, once the page lists it, and returns it.
        /// </summary>
        private static ListViewItem SelectApp(KnownAppListView list, uint id)
        {
            // The page may list the new row only after the engine's event arrives, so this polls
            // for the row keyed by the id string.
            Assert.True(Behind.WaitFor(() => Behind.OnUi(() => list.Items[id.ToString()] != null)));
            return Behind.OnUi(() =>
            {
                ListViewItem row = list.Items[id.ToString()];
                row.Selected = true;
                return row;
            });
        }

        private static ListViewItem Row(ListView list, string text)
        {
            // Matches on the first column's text and returns null when no row matches.
            return list.Items.Cast<ListViewItem>().FirstOrDefault(i => i.Text == text);
        }

        #endregion
    }
}
