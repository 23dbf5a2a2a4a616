using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Mideto.ProtectorSvc.Interop;
using Xunit;

namespace SpyCatcher.Tests
{
    /// <summary>
    /// J18 (an engine prompt answered in AllowBlockWzd) and J19 (the blocked-item notification),
    /// with the rules of the responders they rest on. The fixture keeps the engine's monitors off,
    /// so a new process is put to the engine the way its process watcher does it, one process at
    /// a time (the stand-in's CheckNewProcess); queries to a responder go through the stand-in's
    /// AskResponder, which waits for the answer that reaches PermissionDetermined.
    /// </summary>
    public class PromptJobTests
    {
        private static readonly Type service = typeof(KnownAppExecuteMgrClass).Assembly.GetType("Mideto.ProtectorSvc.Interop.Service");

        /// <summary>
        /// An application with no policy of its own, whose class (Other) asks, is asked about by
        /// the class responder, and Allow lets it go on; one whose own policy asks is asked about
        /// by the known-application responder, and Block ends it. The engine holds the process
        /// while the prompt is open.
        /// </summary>
        [Fact]
        public void AQueryGoesToTheResponderOfThePolicyThatAsksAndItsAnswerHolds()
        {
            foreach (bool byClass in new[] { true, false })
            {
                string file = NewTool("ask");
                DateTime start = DateTime.Now.AddSeconds(-1);
                PrivilegeType own = byClass ? PrivilegeType.Base : PrivilegeType.PermissiveAsk;
                uint appId = NewApp("*Prompt Ask " + Guid.NewGuid().ToString("N"), new uint[] { 101, 47 }, file, own);
                Process process = Start(file);
                try
                {
                    Check(process);
                    AllowBlockWzd wzd = null;
                    Assert.True(Behind.WaitFor(() => (wzd = Behind.OnUi(() => Application.OpenForms.OfType<AllowBlockWzd>().FirstOrDefault())) != null));
                    Assert.Contains(byClass ? "Permission Request - App Class: \"ask\", with app class ID = 101, attempting to run." : "Permission Request - Known App: \"ask\"", Behind.Log(start));
                    Assert.True(Stopped(process));
                    // The first of the application's two classes names its category.
                    Assert.Equal("Other", Behind.OnUi(() => Find<LinkLabel>(wzd, "abInfoCategoryName").Text));
                    Behind.OnUi(() => Find<CheckBox>(wzd, "rememberCheckbox").Checked = false);
                    Behind.OnUi(() => Find<Button>(wzd, byClass ? "allowButton" : "blockButton").PerformClick());
                    if (byClass)
                        Assert.True(Behind.WaitFor(() => !Stopped(process), 10000) && !process.HasExited, "the allowed process does not go on");
                    else
                        Assert.True(process.WaitForExit(10000));
                    Assert.False(Behind.OnUi(() => Application.OpenForms.OfType<AllowBlockWzd>().Any()));
                    Assert.Equal(own, new KnownAppExecuteMgrClass().GetPrivilege(appId));
                }
                finally
                {
                    Behind.OnUi(() => { foreach (Form f in Application.OpenForms.OfType<AllowBlockWzd>().ToList()) f.Close(); });
                    End(process);
                    CloseToasts();
                }
            }
        }

        [Fact]
        public void ABlockedExecutionShowsOneNotificationInFiveMinutes()
        {
            string file = NewTool("blocked");
            string name = "*Prompt Blocked " + Guid.NewGuid().ToString("N");
            NewApp(name, new uint[] { 47 }, file, PrivilegeType.Deny);
            CloseToasts();
            for (int run = 0; run < 2; run++)
            {
                Process process = Start(file);
                try
                {
                    Check(process);
                    Assert.True(process.WaitForExit(10000));
                    NotifyGoaway toast = Toast(file);
                    if (run == 0)
                    {
                        Assert.NotNull(toast);
                        Assert.Equal(name, Behind.OnUi(() => toast.EntityName));
                        CloseToasts();
                    }
                    else
                        Assert.Null(toast);
                }
                finally
                {
                    End(process);
                }
            }
        }

        /// <summary>
        /// When the prompt cannot be shown, the manager's policy answers: only Allow permits, and
        /// an application class with no policy of its own defers to the default behaviour policy.
        /// </summary>
        [Theory]
        [InlineData(false, PrivilegeType.Allow, ResponseType.Permit)]
        [InlineData(false, PrivilegeType.Deny, ResponseType.Block)]
        [InlineData(false, PrivilegeType.PermissiveAsk, ResponseType.Block)]
        [InlineData(true, PrivilegeType.Allow, ResponseType.Permit)]
        public void TheFallbackAnswersByPolicy(bool byClass, PrivilegeType policy, ResponseType expected)
        {
            ActionType action = ActionType.SetWallpaper;
            string[] names = new string[] { "File" };
            string[] values = new string[] { "x" };
            if (!byClass)
            {
                // No module in the stack: the known application's prompt cannot be shown.
                uint appId = new FingerprintDatabaseClass().AddApplication("*Prompt Fallback " + Guid.NewGuid().ToString("N"), new uint[] { 101 }, "", "");
                new KnownAppBehaviorMgrClass().SetPrivilege(appId, action, policy);
                KnownAppBehaviorResponder responder = (KnownAppBehaviorResponder)Behind.GetField("knownAppBehaviorResponder");
                Assert.Equal(expected, Ask(key => responder.QueryForPermission(action, names, values, new uint[] { appId }, "/bin/true", new string[0], key)));
                return;
            }

            // A module with no signature: no application to prompt about, and class 101 has no
            // policy for the action, so the default policy answers.
            DefaultBehaviorMgr defaults = new DefaultBehaviorMgrClass();
            bool wasSet = defaults.GetPolicies().Any(p => p.action == action);
            PrivilegeType before = defaults.GetPrivilege(action);
            defaults.SetPrivilege(action, policy);
            try
            {
                Assert.Equal(PrivilegeType.Base, new AppClassBehaviorMgrClass().GetPrivilege(101, action));
                AppClassBehaviorResponder responder = (AppClassBehaviorResponder)Behind.GetField("appClassBehaviorResponder");
                string module = Path.Combine(Behind.NewFolder(), "unknown.exe");
                Assert.Equal(expected, Ask(key => responder.QueryForPermission(action, names, values, new uint[] { 101 }, module, new string[] { module }, key)));
            }
            finally
            {
                defaults.SetPrivilege(action, wasSet ? before : PrivilegeType.Base);
            }
        }

        /// <summary>
        /// Each blocked file, cookie or vendor file is shown once until five minutes have passed
        /// since the list was last cleared; the link goes to the application policy page for
        /// applications and cookies, and to the vendor policy page for vendors.
        /// </summary>
        [Fact]
        public void NotificationsComeOncePerItemEveryFiveMinutes()
        {
            string tag = Guid.NewGuid().ToString("N");
            uint appId = new FingerprintDatabaseClass().AddApplication("*Prompt Notify " + tag, new uint[] { 47 }, "", "");
            object apps = Behind.GetField("knownAppExecResponder");
            object vendors = Behind.GetField("vendorExecResponder");
            string fileA = "/tmp/a-" + tag, fileB = "/tmp/b-" + tag, url = "http://cookie-" + tag + ".example/", signed = "/tmp/v-" + tag;
            CloseToasts();

            Assert.True(Shows(apps, "execMgr_ExecutionBlocked", fileA, appId, 2, 1));
            Assert.False(Shows(apps, "execMgr_ExecutionBlocked", fileA, appId, 2, 1));
            Assert.True(Shows(apps, "execMgr_ExecutionBlocked", fileB, appId, 2, 1));
            apps.GetType().GetField("lastBlockedFilesReset", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(apps, DateTime.Now.AddMinutes(-6));
            Assert.True(Shows(apps, "execMgr_ExecutionBlocked", fileA, appId, 2, 1));

            Assert.True(Shows(apps, "execMgr_CookieBlocked", url, appId, 2, 1));
            Assert.False(Shows(apps, "execMgr_CookieBlocked", url, appId, 2, 1));

            Assert.True(Shows(vendors, "execMgr_ExecutionBlocked", signed, "Vendor " + tag, 2, 2, true));
            Assert.True(Behind.OnUi(() => Visible<SubPanel_VendorPolicy>(Program.MainForm)));
            Assert.False(Shows(vendors, "execMgr_ExecutionBlocked", signed, "Vendor " + tag, 2, 2));
        }

        #region Helpers

        /// <summary>
        /// Raises a blocked event through the responder's handler; true when a notification about
        /// the item opened (then checked for its page, optionally followed, and closed).
        /// </summary>
        private static bool Shows(object responder, string handler, string item, object id, uint page, uint subPage, bool follow = false)
        {
            responder.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(responder, new object[] { item, id });
            NotifyGoaway toast = Toast(item);
            if (toast == null)
                return false;
            Assert.Equal(page, Behind.OnUi(() => toast.NavToPage));
            Assert.Equal(subPage, Behind.OnUi(() => toast.NavToSubpage));
            if (follow)
                Behind.OnUi(() => typeof(NotifyGoaway).GetMethod("policyPageLink_LinkClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(toast, new object[] { null, null }));
            CloseToasts();
            return true;
        }

        private static bool Visible<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if ((c is T && c.Visible) || Visible<T>(c))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The open notification that names this item, once the UI thread has run what was queued.
        /// </summary>
        private static NotifyGoaway Toast(string item)
        {
            return Behind.OnUi(() => Application.OpenForms.OfType<NotifyGoaway>().FirstOrDefault(f => f.TextMsg.Contains(item)));
        }

        private static void CloseToasts()
        {
            Behind.OnUi(() => { foreach (Form f in Application.OpenForms.OfType<NotifyGoaway>().ToList()) f.Close(); });
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Asks a responder as the engine does and returns the answer it gives the manager.
        /// </summary>
        private static ResponseType Ask(Action<uint> query)
        {
            object[] args = new object[] { query, null };
            Assert.True((bool)service.GetMethod("AskResponder", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, args));
            return (ResponseType)args[1];
        }

        /// <summary>
        /// Whether the process is stopped (state T in /proc/(pid)/stat).
        /// </summary>
        private static bool Stopped(Process process)
        {
            string stat = File.ReadAllText("/proc/" + process.Id + "/stat");
            return stat.Substring(stat.LastIndexOf(')') + 2, 1) == "T";
        }

        /// <summary>
        /// The engine's process watcher meets a new process.
        /// </summary>
        private static void Check(Process process)
        {
            service.GetMethod("CheckNewProcess", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { process.Id });
        }

        /// <summary>
        /// A copy of /bin/sleep of its own (unique bytes appended), in a folder of its own.
        /// </summary>
        private static string NewTool(string name)
        {
            string file = Path.Combine(Behind.NewFolder(), name);
            File.Copy("/bin/sleep", file);
            using (FileStream s = new FileStream(file, FileMode.Append))
            {
                byte[] unique = Guid.NewGuid().ToByteArray();
                s.Write(unique, 0, unique.Length);
            }
            Process.Start("chmod", "+x " + file).WaitForExit();
            return file;
        }

        private static uint NewApp(string name, uint[] classes, string file, PrivilegeType policy)
        {
            FingerprintDatabase fp = new FingerprintDatabaseClass();
            uint id = fp.AddApplication(name, classes, "", "");
            Mideto.ProtectorSvc.Interop.Component c = new Mideto.ProtectorSvc.Interop.Component();
            c.name = file;
            c.type = ComponentType.FileComponent;
            fp.AddComponentFingerprint(id, ref c, true);
            new KnownAppExecuteMgrClass().SetPrivilege(id, policy);
            return id;
        }

        /// <summary>
        /// Starts the tool and waits until the process runs it.
        /// </summary>
        private static Process Start(string file)
        {
            Process process = Process.Start(new ProcessStartInfo(file, "60") { UseShellExecute = false });
            Assert.True(Behind.WaitFor(() => { try { return File.ReadAllText("/proc/" + process.Id + "/cmdline").StartsWith(file); } catch (Exception) { return process.HasExited; } }, 5000));
            return process;
        }

        private static void End(Process process)
        {
            try
            {
                if (!process.HasExited)
                    process.Kill();
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }
}
