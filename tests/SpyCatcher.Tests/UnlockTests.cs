using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SpyCatcher.Tests
{
    public class UnlockTests
    {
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
            Behind.Post(() => b.PerformClick());
        }

        [Fact]
        public void UnlockAndTrialAreRefusedAndTheDialogStaysOpen()
        {
            string lic = Path.Combine(Program.AppDataFolder, "sc5.lic");
            using (new WebStandIn())
            {
                UnlockDlg dlg = Behind.OnUi(() => { UnlockDlg d = new UnlockDlg(false); d.Show(); return d; });
                Behind.OnUi(() => { Set(dlg, "licenseKeyField", " ORDER-42 "); Set(dlg, "emailField", "User@Example.com"); Set(dlg, "optInCheckbox", true); });

                Click(dlg, "unlockButton");
                Assert.Contains("Invalid order number: \"order-42\"", Behind.AnswerMessageBox());
                Click(dlg, "trialButton");
                Assert.Contains("A trial license has already been used on this machine", Behind.AnswerMessageBox());

                Assert.True(Behind.OnUi(() => dlg.Visible && dlg.DialogResult != DialogResult.OK));
                Assert.False(File.Exists(lic));
                Behind.OnUi(() => dlg.Close());
            }
        }

        [Fact]
        public void UnlockChecksTheEmailOrderNumberAndOptIn()
        {
            UnlockDlg dlg = Behind.OnUi(() => { UnlockDlg d = new UnlockDlg(false); d.Show(); return d; });
            Behind.OnUi(() => { Set(dlg, "licenseKeyField", "ORDER-42"); Set(dlg, "emailField", ""); });
            Click(dlg, "unlockButton");
            Assert.Equal("You must enter an email address.", Behind.AnswerMessageBox());

            Behind.OnUi(() => Set(dlg, "emailField", "nobody"));
            Click(dlg, "trialButton");
            Assert.Contains("\"nobody\" does not appear to be a valid e-mail address.", Behind.AnswerMessageBox());

            Behind.OnUi(() => { Set(dlg, "emailField", "user@example.com"); Set(dlg, "optInCheckbox", false); });
            Click(dlg, "unlockButton");
            Assert.Equal("Are you sure you don't want to receive important product information by e-mail?", Behind.AnswerMessageBox("No"));

            Button unlock = (Button)typeof(UnlockDlg).GetField("unlockButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dlg);
            Behind.OnUi(() => Set(dlg, "licenseKeyField", ""));
            Assert.False(Behind.OnUi(() => unlock.Enabled));
            Assert.True(Behind.OnUi(() => dlg.Visible));
            Behind.OnUi(() => dlg.Close());
        }
    }
}
