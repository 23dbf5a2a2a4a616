using System;
using Mideto.ProtectorSvc.Interop;

namespace SpyCatcher
{
    /// <summary>
    /// Answers queries about actions by known applications. These are identified by the app IDs the
    /// engine supplies, not by a fingerprint lookup.
    /// </summary>
    public class KnownAppBehaviorResponder : IKnownAppBehaviorResponder
    {
        // Our ActiveX Wrapper
        KnownAppBehaviorMgr knownAppBehaviorMgr;

        public KnownAppBehaviorResponder()
        {
            knownAppBehaviorMgr = new KnownAppBehaviorMgrClass();
            // Register to listen for events
            RegisterWithEngine();
        }

        public void RegisterWithEngine()
        {
            // Register to listen for events
            knownAppBehaviorMgr.RegisterForPermissionResponse(this);
        }

        public void UnregisterWithEngine()
        {
            knownAppBehaviorMgr.UnregisterForPermissionResponse();
        }

        public void Cleanup()
        {
            // We unregister on Cleanup because we may register again after a reconfiguration
            UnregisterWithEngine();
        }

        #region IKnownAppBehaviorResponder Members

        public void QueryForPermission(ActionType action, string[] parameters, string[] values, uint[] appIds, string responsibleModule, string[] modulesInStack, uint queryKey)
        {
            // Marshalled to Program's thread when needed. The engine's answer then comes later via
            // PermissionDetermined, not from this call returning.
            if (Program.InvokeRequired)
            {
                DeterminePermissionDelegate caller;
                caller = new DeterminePermissionDelegate(DeterminePermission);
                Program.BeginInvoke(caller, new object[] { action, parameters, values, appIds, responsibleModule, modulesInStack, queryKey });
                return;
            }

            DeterminePermission(action, parameters, values, appIds, responsibleModule, modulesInStack, queryKey);
        }

        private delegate void DeterminePermissionDelegate(ActionType action, string[] parameters, string[] values, uint[] appIds, string responsibleModule, string[] modulesInStack, uint queryKey);
        private void DeterminePermission(ActionType action, string[] parameters, string[] values, uint[] appIds, string responsibleModule, string[] modulesInStack, uint queryKey)
        {
            Program.LogFile.LogKnownAppBehaviorRequest(action, responsibleModule);

            // Throw up a resalution wizard
            // Annoy user with a notification icon that will go away after some period 
            Program.Inst.NotifyGoAwayManager.CloseAndPrevent();

            try
            {
                // Only the first app ID is used. An empty appIds or modulesInStack throws here,
                // and the catch answers by policy.
                AllowBlockWzd.KnownAppBehaviorDlg(knownAppBehaviorMgr, queryKey, appIds[0], action, parameters, values, responsibleModule, modulesInStack[0]);
            }
            catch (Exception) // Couldn't show the dialog or something bad???
            {
                DetermineFallbackPermission(action, appIds, queryKey);
            }
            finally
            {
                // Runs after the fallback too, so a failing dialog does not leave notifications
                // suppressed.
                Program.Inst.NotifyGoAwayManager.Allow();
            }
        }

        private void DetermineFallbackPermission(ActionType action, uint[] appIds, uint queryKey)
        {
            Program.LogFile.LogResponderUsingFallbackPermission();

            try
            {
                // Determine what to do based off of installed default policy
                ResponseType response;
                // With an empty appIds this throws again and the catch answers Block. Privileges
                // other than Allow or Block also block.
                switch (knownAppBehaviorMgr.GetPrivilege(appIds[0], action))
                {
                    case PrivilegeType.Deny:
                        response = ResponseType.Block;
                        break;
                    case PrivilegeType.Allow:
                        response = ResponseType.Permit;
                        break;
                    default:
                        response = ResponseType.Block;
                        break;
                }

                // Provide an answer, none of this should throw exceptions. If it does, there isn't another layer to handle them.
                knownAppBehaviorMgr.PermissionDetermined(queryKey, response);
            }
            catch (Exception /*ex*/)
            {
                // If this final answer throws, nothing here catches it.
                knownAppBehaviorMgr.PermissionDetermined(queryKey, ResponseType.Block);
            }
        }

        #endregion
    }
}
