using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SpyCatcher.Tests
{
    /// <summary>
    /// What Program.Run starts once its licence check has let it in: the settings, the log, the
    /// application context, the engine (InitProtector), the scheduler and the main window, on a
    /// UI thread with its own message loop. The licence check itself is not run. Started once
    /// for the test run; the engine stand-in keeps its data in a folder of the tests' own.
    /// </summary>
    internal static class Behind
    {
        public static readonly string EngineData = Path.Combine(Path.GetTempPath(), "spycatcher-tests-" + Guid.NewGuid().ToString("N"));
        private static readonly object startLock = new object();
        private static Program program;

        public static Program Program
        {
            get
            {
                lock (startLock)
                {
                    if (program == null)
                        Start();
                    return program;
                }
            }
        }

        public static MainForm MainForm
        {
            get { return OnUi(() => { Program.OpenMainWindow(); return Program.MainForm; }); }
        }

        private static void Start()
        {
            Environment.SetEnvironmentVariable("SPYCATCHER_ENGINE_DATA", EngineData);
            Environment.SetEnvironmentVariable("SPYCATCHER_ENGINE_NOMONITORS", "1");
            Directory.CreateDirectory(Program.AppDataFolder);
            Exception failure = null;
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread ui = new Thread(() =>
            {
                try
                {
                    program = (Program)Activator.CreateInstance(typeof(Program), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { new string[] { "/s" } }, null);
                    SetField("inst", program);
                    Call("InitMySettings");
                    Call("InitLogFile");
                    BackgroundAppContext context = new BackgroundAppContext();
                    SetField("appContext", context);
                    if (!(bool)Call("InitProtector"))
                        throw new Exception("InitProtector failed");
                    Call("InitScheduler");
                    context.CreateIcon();
                    context.CreateMenu();
                    ready.Set();
                    Application.Run(context);
                }
                catch (Exception e)
                {
                    failure = e;
                    ready.Set();
                }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            ready.WaitOne();
            if (failure != null)
                throw failure;
        }

        public static object Call(string method, params object[] args)
        {
            Program p = program ?? Program;
            MethodInfo m = typeof(Program).GetMethod(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            return m.Invoke(m.IsStatic ? null : p, args);
        }

        public static object GetField(string name)
        {
            Program p = program ?? Program;
            FieldInfo f = typeof(Program).GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic);
            return f.GetValue(f.IsStatic ? null : p);
        }

        private static void SetField(string name, object value)
        {
            FieldInfo f = typeof(Program).GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic);
            f.SetValue(f.IsStatic ? null : program, value);
        }

        /// <summary>
        /// Runs f on the UI thread, as Program.BeginInvoke does, and waits for its result.
        /// </summary>
        public static T OnUi<T>(Func<T> f)
        {
            T result = default(T);
            Exception failure = null;
            ManualResetEvent done = new ManualResetEvent(false);
            Program p = Program;
            SpyCatcher.Program.BeginInvoke(new MethodInvoker(() =>
            {
                try { result = f(); }
                catch (Exception e) { failure = e; }
                finally { done.Set(); }
            }), null);
            if (!done.WaitOne(60000))
                throw new TimeoutException("The UI thread did not answer.");
            if (failure != null)
                throw new TargetInvocationException(failure);
            return result;
        }

        public static void OnUi(Action a)
        {
            OnUi<object>(() => { a(); return null; });
        }

        /// <summary>
        /// A field of the object or of its base classes, public or not, as the tests read the
        /// controls and state of the program's pages and dialogs.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        /// <summary>
        /// The texts of the application log's entries since the date.
        /// </summary>
        public static List<string> Log(DateTime since)
        {
            return OnUi(() =>
            {
                SpyCatcher.Program.LogFile.ReadAllSinceDate(since);
                return SpyCatcher.Program.LogFile.Entries.Select(e => e.Text).ToList();
            });
        }

        /// <summary>
        /// Runs a on the UI thread without waiting, for actions that open a modal dialog.
        /// </summary>
        public static void Post(Action a)
        {
            Program p = Program;
            SpyCatcher.Program.BeginInvoke(new MethodInvoker(a), null);
        }

        /// <summary>
        /// Waits for a modal message box to open, presses the button of that text (the default
        /// button when none is named) and returns the box's message.
        /// </summary>
        public static string AnswerMessageBox(string button = null)
        {
            string text = null;
            bool answered = WaitFor(() => OnUi(() =>
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f.GetType().Name != "MessageBoxForm")
                        continue;
                    FieldInfo msg = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    text = msg != null ? (string)msg.GetValue(f) : f.Text;
                    foreach (Control c in f.Controls)
                    {
                        Button b = c as Button;
                        if (b != null && (button == null ? b == f.AcceptButton : b.Text.Replace("&", "") == button))
                        {
                            b.PerformClick();
                            return true;
                        }
                    }
                    f.Close();
                    return true;
                }
                return false;
            }));
            if (!answered)
                throw new TimeoutException("No message box opened.");
            return text;
        }

        /// <summary>
        /// Waits until the condition holds, pumping nothing: the UI thread runs on its own.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 30000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                if (condition())
                    return true;
                Thread.Sleep(100);
            }
            return condition();
        }

        /// <summary>
        /// A folder of the test's own under the temp folder.
        /// </summary>
        public static string NewFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), "spycatcher-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
