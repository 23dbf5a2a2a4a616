// Stand-in for the Protector service: the engine object. There is no driver or injected hook
// here, so the integrity check reports nothing and the hooking settings are only kept; OnError
// tells of failures of the stand-in itself (Service.Error).
using System;
using System.Runtime.InteropServices;

namespace Mideto.ProtectorSvc.Interop
{
    public partial class EngineClass : ServiceObject
    {
        private _IEngineEvents_EventProvider eventProvider;

        #region IEngine

        public virtual partial string[] CheckIntegrity()
        {
            return new string[0];
        }

        public virtual partial void ForceInjection()
        {
            Service.Log(LogEntryCategory.InterceptionCat, LogEntrySeverity.Sev_Trivia, "Injection requested; nothing to inject into here.");
        }

        /// <summary>
        /// Kept as the setting "Hook.(size).(md5)".
        /// </summary>
        public virtual partial void SetHookingStatus(uint fileSize, string md5Hash, bool shouldHook)
        {
            Service.SetSetting("Hook." + fileSize + "." + (md5Hash ?? "").ToLowerInvariant(), shouldHook);
            Service.Log(LogEntryCategory.InterceptionCat, LogEntrySeverity.Sev_Notification, "Hooking of " + md5Hash + " (" + fileSize + " bytes) " + (shouldHook ? "on" : "off") + ".");
        }

        #endregion

        #region Events

        private _IEngineEvents_Event Events
        {
            get
            {
                lock (this)
                {
                    if (eventProvider == null)
                        eventProvider = new _IEngineEvents_EventProvider(this);
                    return eventProvider;
                }
            }
        }

        public virtual partial event _IEngineEvents_OnErrorEventHandler OnError
        {
            add { Events.OnError += value; }
            remove { Events.OnError -= value; }
        }

        #endregion
    }
}
