/*
 * Wraps several MessageBox.Show overloads so a dialog appears only when Program.Inst.IsActiveUser
 * is true; otherwise the call returns without showing anything.
 */
using System;
using System.Web;
using System.Security.AccessControl;
using System.Windows.Forms;
using SpyCatcher.Properties;
using Microsoft.Win32;
using Mideto.ProtectorSvc.Interop;

namespace SpyCatcher
{
    class ActiveUserMessageBox
    {
        public static void Show(String text)
        {
            if (Program.Inst.IsActiveUser)
            {
                MessageBox.Show(text);
            }
        }

        public static void Show(String text, String caption)
        {
            if (Program.Inst.IsActiveUser)
            {
                MessageBox.Show(text, caption);
            }
        }

        public static void Show(IWin32Window owner, String text, String caption)
        {
            if (Program.Inst.IsActiveUser)
            {
                MessageBox.Show(owner, text, caption);
            }

        }

        /// <summary>
        /// These wrappers return nothing, so the caller cannot learn which button was pressed or
        /// whether the box was shown at all.
        /// </summary>
        public static void Show(String text, String caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {

            if (Program.Inst.IsActiveUser)
            {
                MessageBox.Show(text, caption, buttons, icon, defaultButton);
            }
        }
    }
}
