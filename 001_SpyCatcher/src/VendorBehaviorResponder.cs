/*
 * Answers the protection engine's questions about whether a signed vendor's module may perform an
 * action. It registers with the engine as soon as it is built, and Cleanup unregisters it. Each
 * query is moved onto the UI thread and logged, then the file name is looked up in the fingerprint
 * database. A match opens the known-app dialog and no match opens the default dialog, with popup
 * notifications held back while either dialog is open. If anything on that path throws, a fallback
 * answers from stored privileges instead.
 */
using System;
using System.Windows.Forms;
using Mideto.ProtectorSvc.Interop;

namespace SpyCatcher
{
	public class VendorBehaviorResponder : IVendorBehaviorResponder
	{
		/// <summary>
		/// The parameters match DeterminePermission's, so that method can be queued through
		/// BeginInvoke; the sixth argument is a single host path rather than the whole module
		/// stack.
		/// </summary>
		private delegate void DeterminePermissionDelegate(ActionType action, string[] parameters, string[] values, CertificateInfo[] certificates, string filename, string hostExe, uint queryKey);

		private VendorBehaviorMgr vendorBehaviorMgr;
			
		public VendorBehaviorResponder()
		{
			vendorBehaviorMgr = new VendorBehaviorMgrClass();
			RegisterWithEngine();
		}

		public void RegisterWithEngine()
		{
			vendorBehaviorMgr.RegisterForPermissionResponse(this);
		}

		public void UnregisterWithEngine()
		{
			vendorBehaviorMgr.UnregisterForPermissionResponse();
		}

		public void Cleanup()
		{
			UnregisterWithEngine();
		}

		#region IVendorBehaviorResponder

		public void QueryForPermission(
			ActionType action, 
			string[] parameters, 
			string[] values, 
			CertificateInfo[] certificates, 
			string responsibleModule, 
			string[] modulesInStack, 
			uint queryKey)
		{
			// Off the UI thread, the query is queued and this returns at once, so the engine waits
			// for DeterminePermission to run later. Only modulesInStack[0] is passed on, so an
			// empty stack throws here, before any fallback can answer.
			if (Program.InvokeRequired)
			{
				DeterminePermissionDelegate dlg = new DeterminePermissionDelegate(DeterminePermission);
				Program.BeginInvoke(dlg, new object[] { action, parameters, values, certificates, responsibleModule, modulesInStack[0], queryKey } );
				return;
			}

			DeterminePermission(action, parameters, values, certificates, responsibleModule, modulesInStack[0], queryKey);
		}

		private void DeterminePermission(
			ActionType action, 
			string[] parameters,
			string[] values,
			CertificateInfo[] certificates, 
			string filename, 
			string hostExe, 
			uint queryKey)
		{
			// The vendor name stays empty when there are no certificates; here it is used only for
			// the log entry.
			string vendorName = "";
			if (certificates.Length > 0) vendorName = certificates[0].vendorName;
			Program.LogFile.LogVendorBehaviorRequest(action, vendorName, filename);

			try
			{
				Component comp = new Component();
				comp.name = filename;
				comp.type = ComponentType.FileComponent;

				FingerprintDatabase fpDb = new FingerprintDatabaseClass();
				uint[] results = fpDb.GetAppIDs(ref comp);

				if (results != null && results.Length > 0)
				{
					// Notifications are suppressed before the dialog opens, and Allow sits in
					// finally so they come back even if the dialog throws.
					Program.Inst.NotifyGoAwayManager.CloseAndPrevent();
					try
					{
						AllowBlockWzd.KnownAppBehaviorDlg(vendorBehaviorMgr, queryKey, results[0], action, parameters, values, filename, hostExe);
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
						AllowBlockWzd.DefaultBehaviorDlg(vendorBehaviorMgr, queryKey, action, parameters, values, filename, hostExe);
					}
					finally
					{
						Program.Inst.NotifyGoAwayManager.Allow();
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure, from the fingerprint lookup or from either dialog, still gets the
				// query answered through the fallback.
				DetermineFallbackPermission(action, certificates, queryKey);
			}
		}

		private void DetermineFallbackPermission(ActionType action, CertificateInfo[] certificates, uint queryKey)
		{
			Program.LogFile.LogResponderUsingFallbackPermission();

			//if the responder dll fails, try just notifying the engine with the default permission
			try
			{
				Mideto.ProtectorSvc.Interop.ResponseType _enumval;
				// With no certificates, indexing [0] throws and the catch below answers Block.
				PrivilegeType vendorPrivilege = vendorBehaviorMgr.GetPrivilege(certificates[0].vendorName, action);
				// Base means the vendor has no setting of its own, so the default behavior
				// manager's privilege for this action is used instead.
				if (vendorPrivilege == PrivilegeType.Base)
				{
					DefaultBehaviorMgr defaultMgr = new DefaultBehaviorMgrClass();
					vendorPrivilege = defaultMgr.GetPrivilege(action);
				}
				// Only Deny and Allow map directly; any other value, including Base returned by
				// the default manager, becomes Block.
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

				vendorBehaviorMgr.PermissionDetermined(queryKey, _enumval);
			}
			catch (Exception ex)
			{
				// Blocks whenever the privilege lookup or the first PermissionDetermined call
				// throws.
				vendorBehaviorMgr.PermissionDetermined(queryKey, ResponseType.Block);
			}
		}

		#endregion
	}
}
