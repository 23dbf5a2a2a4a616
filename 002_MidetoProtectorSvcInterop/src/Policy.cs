/*
 * Pairs an action with the privilege assigned to it, both marshalled as 4-byte enum values in
 * declared order.
 */
using System;
using System.Runtime.InteropServices;
namespace Mideto.ProtectorSvc.Interop {
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    [Guid("90AD69C6-CAD0-4CEF-AFF8-850589BA30DA")]
    public struct Policy {
        public ActionType action;
        public PrivilegeType privilege;
    }
}
