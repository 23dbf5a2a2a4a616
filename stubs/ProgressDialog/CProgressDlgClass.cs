// Stand-in for the COM progress dialog library Mideto.ProgressDialog.Interop: replaces the COM
// class that showed the shell's progress dialog. The window (title, three lines, Cancel) runs on
// a thread of its own with its own message loop, so the caller's thread stays free to work and
// may call in from any thread; calls made before the window exists are applied when it loads.
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Mideto.ProgressDialog.Interop
{
    public class CProgressDlgClass : IProgressDlg, CProgressDlg
    {
        private const uint PROGDLG_MODAL = 0x01;
        private const uint PROGDLG_NOMINIMIZE = 0x08;
        private const uint PROGDLG_NOCANCEL = 0x40;

        #region Fields

        private readonly object sync = new object();
        private string title = "";
        private string[] lines = new string[] { "", "", "" };
        private uint flags;
        private volatile bool cancelled;
        private bool stopping;
        private Thread thread;
        // Set while the window's handle exists.
        private ProgressForm form;

        #endregion

        #region IProgressDlg

        public virtual void SetTitle(string title)
        {
            lock (sync)
            {
                this.title = title == null ? "" : title;
                if (form != null)
                    form.BeginInvoke(new MethodInvoker(form.ShowTexts));
            }
        }

        /// <summary>
        /// compactPath and reserved are ignored in this stub: each label trims any text that does
        /// not fit with an ellipsis at its end (AutoEllipsis), whereas the shell's progress dialog,
        /// when compactPath is set, shortens a path by replacing some of its components with an
        /// ellipsis.
        /// </summary>
        public virtual void SetLine(uint line, string text, bool compactPath, int reserved)
        {
            if (line < 1 || line > 3)
                throw new ArgumentOutOfRangeException("line");

            lock (sync)
            {
                lines[line - 1] = text == null ? "" : text;
                if (form != null)
                    form.BeginInvoke(new MethodInvoker(form.ShowTexts));
            }
        }

        /// <summary>
        /// hwndParent and punkEnableModless are ignored in this stub, and the window has no owner;
        /// the shell's dialog with PROGDLG_MODAL is modal to the hwndParent window, while here
        /// PROGDLG_MODAL only makes the window topmost.
        /// </summary>
        public virtual void StartProgressDialog(uint hwndParent, object punkEnableModless, uint flags, int reserved)
        {
            lock (sync)
            {
                if (thread != null)
                    return;

                this.flags = flags;
                cancelled = false;
                stopping = false;
                thread = new Thread(new ThreadStart(Run));
                thread.Name = "Progress dialog";
                thread.IsBackground = true;
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
            }
        }

        /// <summary>
        /// Closes the window and returns once it is gone.
        /// </summary>
        public virtual void StopProgressDialog()
        {
            Thread t;
            lock (sync)
            {
                if (thread == null)
                    return;

                t = thread;
                thread = null;
                stopping = true;
                if (form != null)
                    form.BeginInvoke(new MethodInvoker(form.Close));
            }
            if (t != Thread.CurrentThread)
                t.Join();
        }

        public virtual bool HasUserCancelled()
        {
            return cancelled;
        }

        #endregion

        private void Run()
        {
            using (ProgressForm f = new ProgressForm(this))
            {
                Application.Run(f);
            }
        }

        #region ProgressForm

        private class ProgressForm : Form
        {
            private CProgressDlgClass owner;
            private Label[] labels;
            private Button cancelButton;

            public ProgressForm(CProgressDlgClass owner)
            {
                this.owner = owner;

                labels = new Label[3];
                for (int i = 0; i < labels.Length; i++)
                {
                    labels[i] = new Label();
                    labels[i].AutoEllipsis = true;
                    labels[i].Location = new Point(12, 12 + i * 24);
                    labels[i].Size = new Size(356, 20);
                    Controls.Add(labels[i]);
                }

                cancelButton = new Button();
                cancelButton.Text = "Cancel";
                cancelButton.Location = new Point(293, 90);
                cancelButton.Size = new Size(75, 23);
                cancelButton.Visible = (owner.flags & PROGDLG_NOCANCEL) == 0;
                cancelButton.Click += new EventHandler(cancelButton_Click);
                Controls.Add(cancelButton);

                ClientSize = new Size(380, 125);
                FormBorderStyle = FormBorderStyle.FixedDialog;
                MaximizeBox = false;
                MinimizeBox = (owner.flags & PROGDLG_NOMINIMIZE) == 0;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.CenterScreen;
                TopMost = (owner.flags & PROGDLG_MODAL) != 0;
            }

            public void ShowTexts()
            {
                string title;
                string[] lines;
                lock (owner.sync)
                {
                    title = owner.title;
                    lines = (string[])owner.lines.Clone();
                }
                if (IsDisposed)
                    return;

                Text = title;
                for (int i = 0; i < labels.Length; i++)
                    labels[i].Text = lines[i];
            }

            protected override void OnLoad(EventArgs e)
            {
                base.OnLoad(e);
                lock (owner.sync)
                {
                    owner.form = this;
                    if (owner.stopping)
                        BeginInvoke(new MethodInvoker(Close));
                }
                ShowTexts();
            }

            protected override void OnFormClosing(FormClosingEventArgs e)
            {
                // Only StopProgressDialog closes the window; the close box acts as Cancel.
                lock (owner.sync)
                {
                    if (!owner.stopping && e.CloseReason == CloseReason.UserClosing)
                    {
                        e.Cancel = true;
                        if ((owner.flags & PROGDLG_NOCANCEL) == 0)
                            Cancel();
                    }
                }
                base.OnFormClosing(e);
            }

            protected override void OnFormClosed(FormClosedEventArgs e)
            {
                lock (owner.sync)
                {
                    owner.form = null;
                }
                base.OnFormClosed(e);
            }

            private void cancelButton_Click(object sender, EventArgs e)
            {
                Cancel();
            }

            private void Cancel()
            {
                owner.cancelled = true;
                cancelButton.Enabled = false;
            }
        }

        #endregion
    }
}
