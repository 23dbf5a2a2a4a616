// Stand-in for the COM progress dialog library Mideto.ProgressDialog.Interop (a wrapper of the
// shell's progress dialog), which cannot be had under Mono. The interfaces keep the shape of the
// type library's; CProgressDlgClass implements them as a small Windows Forms window.
using System;
using System.Runtime.InteropServices;

namespace Mideto.ProgressDialog.Interop
{
    [Guid("4C434564-3EF2-4932-82A5-753E7BAFE57C")]
    public interface IProgressDlg
    {
        void SetTitle(string title);
        /// <summary>
        /// line is 1, 2 or 3. compactPath shortens a text that does not fit with an ellipsis.
        /// </summary>
        void SetLine(uint line, string text, bool compactPath, int reserved);
        /// <summary>
        /// flags are the shell's PROGDLG_ values; PROGDLG_NOCANCEL (0x40) hides the Cancel button.
        /// </summary>
        void StartProgressDialog(uint hwndParent, object punkEnableModless, uint flags, int reserved);
        void StopProgressDialog();
        bool HasUserCancelled();
    }

    /// <summary>
    /// CoClass interface: "new CProgressDlg()" creates a CProgressDlgClass.
    /// </summary>
    [ComImport]
    [Guid("2AC732C2-4204-4FB3-9CF9-B58F9DB3EAA1")]
    [CoClass(typeof(CProgressDlgClass))]
    public interface CProgressDlg : IProgressDlg
    {
    }
}
