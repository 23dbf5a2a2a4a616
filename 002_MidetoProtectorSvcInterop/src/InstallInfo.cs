/*
 * Carries three strings about an installed product, marshalled as BSTRs in declared order with
 * 4-byte packing; installDate is a string, so no date conversion happens.
 */
using System;
using System.Runtime.InteropServices;
namespace Mideto.ProtectorSvc.Interop {
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    [Guid("8B8540AD-035F-408F-8086-17851678326D")]
    public struct InstallInfo {
        [MarshalAs(UnmanagedType.BStr)]
        public string productName;
        [MarshalAs(UnmanagedType.BStr)]
        public string publisher;
        [MarshalAs(UnmanagedType.BStr)]
        public string installDate;
    }
}
