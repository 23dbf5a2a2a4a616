using System;
namespace SpyCatcher
{
	using Callback = Mideto.ProtectorSvc.Interop.IProgressCallback;
	using CProgressDlg = Mideto.ProgressDialog.Interop.CProgressDlg;
	using CProgressDlgClass = Mideto.ProgressDialog.Interop.CProgressDlgClass;
	using IProgressDlg = Mideto.ProgressDialog.Interop.IProgressDlg;

	/// <summary>
	/// This class is used to report progress during operations with unknown times and
	/// give the user a chance to cancel.
	/// </summary>
	internal class ProgressCallbackHandler : Callback, IDisposable
	{
		CProgressDlg m_progressDlg;
		bool disposed;

		/// <summary>
		/// Constructs a handler that reports the progress of analysis operations back to the caller.
		/// </summary>
		/// <param name="parentWindow">
		/// HWND of the parent window for the progress dialog.
		/// </param>
		/// <param name="title">
		/// Title of the progress dialog.
		/// </param>
		/// <param name="lineOne">
		/// Text of the first line of the progress dialog.
		/// </param>
		public ProgressCallbackHandler(IntPtr parentWindow, string title, string lineOne)
		{
			m_progressDlg = new CProgressDlgClass();
			m_progressDlg.SetTitle(title);
			m_progressDlg.SetLine(1, lineOne, false, 0);
			// The dialog is started here, so it is already visible before the first OnProgress
			// call.
			m_progressDlg.StartProgressDialog((uint)(int)parentWindow, null, 29, 0);
		}

		~ProgressCallbackHandler()
		{
			this.Dispose(false);
		}

		public void Dispose()
		{
			GC.SuppressFinalize(this);
			this.Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					try
					{
						// Only on an explicit Dispose; the finalizer path never touches the dialog
						// object. A failure to stop is swallowed so Dispose never throws, even if
						// OnProgress already stopped the dialog.
						m_progressDlg.StopProgressDialog();
					}
					catch (Exception)
					{
						;
					}
				}
			}
			this.disposed = true;
		}

		/// <summary>
		/// <see cref="Mideto.ProtectorSvc.Interop.IProgressCallback.OnProgress"/>
		/// </summary>
		public void OnProgress(string description, uint current, uint total, out bool cancel)
		{
			cancel = false;

			// An empty description keeps the line one text that was shown before.
			if (description.Length > 0) m_progressDlg.SetLine(1, description, false, 0);
			// A total of zero means the count is unknown: 5 gives "Processed 5 items.", while 5 of
			// 20 gives "Processed 5 of 20 items."
			if (total == 0) m_progressDlg.SetLine(2, "Processed " + current.ToString() + " items.", false, 0);
			else m_progressDlg.SetLine(2, "Processed " + current.ToString() + " of " + total.ToString() + " items.", false, 0);

			if (m_progressDlg.HasUserCancelled())
			{
				try
				{
					// Stopped here as soon as cancel is seen, so the dialog closes before the
					// caller reacts to cancel.
					m_progressDlg.StopProgressDialog();
				}
				catch (Exception)
				{
					;
				}
				cancel = true;
			}
		}
	}
}
