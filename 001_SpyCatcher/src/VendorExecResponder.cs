/*
 * Answers the engine's questions about whether a file signed by a vendor may run, and tells the
 * user when the engine blocks one. Queries follow the same path as the behavior responder: they
 * move to the UI thread, the fingerprint database is checked, then a known-app or vendor dialog
 * opens, with a fallback if that fails. The engine's ExecutionBlocked event also moves to the UI
 * thread. There it logs the block and shows a notification at most once per file in each
 * five-minute window, tracked by blockedFiles and lastBlockedFilesReset. RegisterWithEngine and
 * UnregisterWithEngine may each be called more than once; eventsHooked keeps the event handler
 * attached at most once.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Install;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Mideto.ProtectorSvc.Interop;

namespace SpyCatcher
{
	public partial class VendorExecResponder : IVendorExecuteResponder
	{
		private delegate void DeterminePermissionDelegate(CertificateInfo[] certificates, string filename, string launchingExe, uint queryKey);
		private delegate void ExecutionBlockedDelegate(string filename, string vendorName);
		
		private VendorExecuteMgr vendorExecMgr;
		/// <summary>
		/// Holds the file names already reported in the current window, each mapped to its vendor
		/// name; only the keys are checked.
		/// </summary>
		private SortedDictionary<string, string> blockedFiles = new SortedDictionary<string, string>();
		/// <summary>
		/// Marks the start of the current five-minute window in which duplicate block notices are
		/// suppressed.
		/// </summary>
		private DateTime lastBlockedFilesReset = DateTime.Now;
		// The event provider throws when a handler is removed that is not there, and the session
		// handlers and Cleanup may unregister twice.
		private bool eventsHooked;

		public VendorExecResponder()
		{
			vendorExecMgr = new VendorExecuteMgrClass();
			RegisterWithEngine();
		}

		public void RegisterWithEngine()
		{
			// The permission registration repeats on every call, but the event is added only once.
			vendorExecMgr.RegisterForPermissionResponse(this);

			if (!eventsHooked)
			{
				vendorExecMgr.ExecutionBlocked += new _IVendorExecuteMgrEvents_ExecutionBlockedEventHandler(execMgr_ExecutionBlocked);
				eventsHooked = true;
			}
		}

		public void UnregisterWithEngine()
		{
			if (eventsHooked)
			{
				// A new delegate instance still removes the handler, because delegates with the
				// same target and method compare equal.
				vendorExecMgr.ExecutionBlocked -= new _IVendorExecuteMgrEvents_ExecutionBlockedEventHandler(execMgr_ExecutionBlocked);
				eventsHooked = false;
			}

			vendorExecMgr.UnregisterForPermissionResponse();
		}

		public void Cleanup()
		{
			UnregisterWithEngine();
		}

		public void QueryForPermission(CertificateInfo[] certificates, string filename, string launchingExe, uint queryKey)
		{
			if (Program.InvokeRequired)
			{
				DeterminePermissionDelegate dlg = new DeterminePermissionDelegate(DeterminePermission);
				Program.BeginInvoke(dlg, new object[] { certificates, filename, launchingExe, queryKey });
				return;
			}

			DeterminePermission(certificates, filename, launchingExe, queryKey);
		}

		private void DeterminePermission(CertificateInfo[] certificates, string filename, string launchingExe, uint queryKey)
		{

			string vendorName = "";
			// With no certificates, the vendor name stays empty and is passed to
			// VendorExecutionDlg as-is.
			if (certificates.Length > 0) vendorName = certificates[0].vendorName;
			Program.LogFile.LogVendorRequest(vendorName, filename);

			try
			{
				Component comp = new Component();
				comp.name = filename;
				comp.type = ComponentType.FileComponent;

				FingerprintDatabase fpDb = new FingerprintDatabaseClass();
				uint[] results = fpDb.GetAppIDs(ref comp);

				// A known application ID selects the app-specific dialog; otherwise the dialog is
				// built from the vendor name.
				if (results != null && results.Length > 0)
				{
					Program.Inst.NotifyGoAwayManager.CloseAndPrevent();
					try
					{
						AllowBlockWzd.KnownAppExecutionDlg(vendorExecMgr, queryKey, results[0], filename, launchingExe);
					}
					finally
					{
						Program.Inst.NotifyGoAwayManager.Allow();
					}				
				}
				else
				{
					Program.Inst.NotifyGoAwayManager.CloseAndPrevent();
					try
					{
						AllowBlockWzd.VendorExecutionDlg(vendorExecMgr, queryKey, vendorName, filename, launchingExe);
					}
					finally
					{
						Program.Inst.NotifyGoAwayManager.Allow();
					}
				}
			}
			catch (Exception ex)
			{
				DetermineFallbackPermission(certificates, queryKey);
			}
		}

		private void DetermineFallbackPermission(CertificateInfo[] certificates, uint queryKey)
		{
			Program.LogFile.LogResponderUsingFallbackPermission();

			//if the responder dll fails, try just notifying the engine with the default permission
			try
			{
				Mideto.ProtectorSvc.Interop.ResponseType _enumval;
				// Unlike the behavior responder, there is no default-manager step: any privilege
				// other than Allow or Deny blocks. An empty certificates array throws and ends in
				// Block.
				PrivilegeType vendorPrivilege = vendorExecMgr.GetPrivilege(certificates[0].vendorName);
				switch (vendorPrivilege)
				{
					case PrivilegeType.Deny:
						_enumval = ResponseType.Block;
						break;
					case PrivilegeType.Allow:
						_enumval = ResponseType.Permit;
						break;
					default:
						_enumval = ResponseType.Block;
						break;
				}

				vendorExecMgr.PermissionDetermined(queryKey, _enumval);
			}
			catch (Exception ex2)
			{
				vendorExecMgr.PermissionDetermined(queryKey, ResponseType.Block);
			}
		}


		#region IVendorExecuteResponder Members

		private void execMgr_ExecutionBlocked(string filename, string vendorName)
		{
			// The engine may raise this event on another thread; it is queued so that blockedFiles
			// is touched only where InvokeRequired is false.
			if (Program.InvokeRequired)
			{
				ExecutionBlockedDelegate dlg = new ExecutionBlockedDelegate(ExecutionBlocked);
				Program.BeginInvoke(dlg, new object[] { filename, vendorName });
				return;
			}

			ExecutionBlocked(filename, vendorName);
		}


		private void ExecutionBlocked(string filename, string vendorName)
		{
			// The window clears only once more than five minutes have passed. Reset at t: an event
			// at t+4 minutes keeps the set, and one at t+6 clears it, so a file reported earlier
			// can be reported again.
			TimeSpan resetSpan = new TimeSpan(0, 5, 0);
			if ((DateTime.Now - resetSpan) > lastBlockedFilesReset)
			{
				blockedFiles.Clear();
				lastBlockedFilesReset = DateTime.Now;
			}

			// A repeat of a file within the window is dropped without a log entry or a
			// notification.
			if (!blockedFiles.ContainsKey(filename))
			{
				blockedFiles.Add(filename, vendorName);
				Program.LogFile.LogVendorBlocked(vendorName, filename);

				// A failed notification is ignored, but the file stays recorded, so it is not
				// shown again in this window.
				try
				{
					Program.Inst.NotifyGoAwayManager.Show(
						NotifyGoaway.BlockNotificationType.Vendor,
						vendorName,
						"SpyCatcher has blocked the file \"" + filename + "\" from running, because it is digitally signed by \"" + vendorName + "\".",
						2,
						2);
				}
				catch (Exception ex)
				{
				}
			}
		}
		#endregion
	}
}
