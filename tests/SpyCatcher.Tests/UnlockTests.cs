/*
 * Tests the licence unlock dialog, both at startup through InitMode and opened on its own. Private
 * controls are reached by reflection, and button clicks are posted to the UI thread, so the
 * message boxes they open can be read and answered with Behind.AnswerMessageBox. The checks cover
 * the messages, the button and dialog states and, at startup, that InitMode returns false and
 * writes no licence file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SpyCatcher.Tests
{
    public class UnlockTests
    {
        /// <summary>
        /// A check box takes a bool and any other control a string for its Text; a value of the
        /// wrong type throws InvalidCastException.
        /// </summary>
        private static void Set(UnlockDlg dlg, string field, object value)
        {
            Control c = (Control)typeof(UnlockDlg).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dlg);
            if (c is CheckBox)
                ((CheckBox)c).Checked = (bool)value;
            else
                c.Text = (string)value;
        }

        private static void Click(UnlockDlg dlg, string button)
        {
            Button b = (Button)typeof(UnlockDlg).GetField(button, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dlg);
            // The click is posted, not run through OnUi, because it opens a message box whose
            // modal loop would keep OnUi from returning; the test then answers the box.
            Behind.Post(() => b.PerformClick());
        }

        /// <summary>
        /// The start with no licence: the connection check gets through, the unlock dialog opens,
        /// the licence server refuses Unlock and Trial, and Cancel ends the start with no licence
        /// file written.
        /// </summary>
        [Fact]
        public void TheStartStopsAtTheUnlockDialogWhoseUnlockAndTrialAreRefused()
        {
            string[] licence = { Path.Combine(Program.AppDataFolder, "sc5.lic"), Path.Combine(Program.AppDataFolder, "sc5.001") };
            using (new WebStandIn())
            {
                bool? goesOn = null;
                // InitMode stays blocked in the dialog, so it is posted, and goesOn stays null
                // until it returns.
                Behind.Post(() => goesOn = (bool)Behind.Call("InitMode"));
                UnlockDlg dlg = null;
                Assert.True(Behind.WaitFor(() => (dlg = Behind.OnUi(() => Application.OpenForms.OfType<UnlockDlg>().FirstOrDefault(f => f.Visible))) != null), "no unlock dialog");
                // The order number has spaces and capitals; the refusal quotes it trimmed and in
                // lower case.
                Behind.OnUi(() => { Set(dlg, "licenseKeyField", " ORDER-42 "); Set(dlg, "emailField", "User@Example.com"); Set(dlg, "optInCheckbox", true); });

                Click(dlg, "unlockButton");
                Assert.Contains("Invalid order number: \"order-42\"", Behind.AnswerMessageBox());
                Click(dlg, "trialButton");
                Assert.Contains("A trial license has already been used on this machine", Behind.AnswerMessageBox());
                // Both refusals leave the dialog open.
                Assert.True(Behind.OnUi(() => dlg.Visible));

                Click(dlg, "cancelButton");
                Assert.True(Behind.WaitFor(() => goesOn.HasValue), "InitMode did not return");
                // Cancel makes InitMode return false, which stops the start.
                Assert.False(goesOn.Value);
                Assert.False(licence.Any(File.Exists), "a licence file was written");
            }
        }

        /// <summary>
        /// The connection check that the start and online help make first: each of several in a
        /// row gets through at once.
        /// </summary>
        [Fact]
        public void ConnectionChecksInARowEachGetThrough()
        {
            using (new WebStandIn())
            {
                // Each of three checks must finish within 5 seconds, so no check waits on an
                // earlier one.
                for (int i = 0; i < 3; i++)
                {
                    Stopwatch watch = Stopwatch.StartNew();
                    Assert.True(Program.CheckConnection("http://www.brightwave.example"), "check " + (i + 1));
                    Assert.InRange(watch.Elapsed, TimeSpan.Zero, TimeSpan.FromSeconds(5));
                }
            }
        }

        [Fact]
        public void UnlockChecksTheEmailOrderNumberAndOptIn()
        {
            // The dialog is made and shown directly, without the startup path.
            UnlockDlg dlg = Behind.OnUi(() => { UnlockDlg d = new UnlockDlg(false); d.Show(); return d; });
            Behind.OnUi(() => { Set(dlg, "licenseKeyField", "ORDER-42"); Set(dlg, "emailField", ""); });
            Click(dlg, "unlockButton");
            Assert.Equal("You must enter an email address.", Behind.AnswerMessageBox());

            Behind.OnUi(() => Set(dlg, "emailField", "nobody"));
            // Trial checks the address format too, not only Unlock.
            Click(dlg, "trialButton");
            Assert.Contains("\"nobody\" does not appear to be a valid e-mail address.", Behind.AnswerMessageBox());

            Behind.OnUi(() => { Set(dlg, "emailField", "user@example.com"); Set(dlg, "optInCheckbox", false); });
            Click(dlg, "unlockButton");
            // Answering No to the opt-in question returns to the dialog without unlocking.
            Assert.Equal("Are you sure you don't want to receive important product information by e-mail?", Behind.AnswerMessageBox("No"));

            Button unlock = (Button)typeof(UnlockDlg).GetField("unlockButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dlg);
            // An empty order number disables Unlock, and the dialog stays open until it is closed
            // here.
            Behind.OnUi(() => Set(dlg, "licenseKeyField", ""));
            Assert.False(Behind.OnUi(() => unlock.Enabled));
            Assert.True(Behind.OnUi(() => dlg.Visible));
            Behind.OnUi(() => dlg.Close());
        }
    }
}
