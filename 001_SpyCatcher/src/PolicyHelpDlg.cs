/*
 * Shows a help dialog that explains each policy choice. It uses the vendor wording from the
 * designer unless the constructor gets false, in which case it rewrites the texts for
 * applications. The constructor builds the controls, stores the flag, then applies the texts. The
 * icons are filled in on Load, and Close returns OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SpyCatcher.Properties;

namespace SpyCatcher {
    public partial class PolicyHelpDlg : Form {
        /// <param name="vendor">True if policy is for a vendor, false if it's for an application</param>
        public PolicyHelpDlg(bool vendor) {
            InitializeComponent();
            this.vendor = vendor;
            // Must run after InitializeComponent, because it writes to the labels that call
            // creates.
            SetTextForPolicyType();
        }

        private void PolicyHelpDlg_Load(object sender, EventArgs e) {
            // Any failure while loading the images leaves the icons blank instead of stopping the
            // dialog.
            try {
                Bitmap askMe = Resources.policy_askme.ToBitmap();
                allowIcon.Image = GuiUtilities.PolicyIcon_Allow;
                askIcon.Image = askMe;
                blockIcon.Image = GuiUtilities.PolicyIcon_Block;
            } catch (Exception) {
                // ignore
            }
        }

        private void SetTextForPolicyType() {
            if(!vendor) {
                Text = "Application Policies";
                headerText.Text = "Following is what each policy means when set for a Recognized Application:";
                allowText.Text = "The application or component will be allowed to run normally. You will not be notified " +
                                 "if it performs any suspicious behaviors.";
                askText.Text = "If the application tries to run or perform a suspicious behavior, SpyCatcher will notify you.  " +
                               "At that time, you can allow or block it, and save that choice so you won't be asked again in " +
                               "the future.";
                blockText.Text = "The application will be quarantined, meaning that it will not be allowed to run and its files will " +
                                 "be hidden.";

                ignoreLabel.Visible = false;
                ignoreText.Visible = false;
                // With the designer layout this is (310+57) - (231+57) = 79 pixels, the space the
                // hidden Ignore text took. The bottom-anchored Close button moves up with the
                // shrink.
                int diff = ignoreText.Bottom - blockText.Bottom;
                Height -= diff;        // shrink the dialog to fit better
            }
        }

        private void okButton_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
