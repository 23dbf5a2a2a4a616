/*
 * Names a process's executable and ID, marshalled in field order as a BSTR followed by a 4-byte
 * unsigned integer.
 */
using System;
using System.Runtime.InteropServices;
namespace Mideto.ProtectorSvc.Interop {
    [Guid("D2297B62-A806-4C55-8CA4-65FA48F72CDA")]
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct ProcessInfo {
        [MarshalAs(UnmanagedType.BStr)]
        public string exeFileName;
        public uint processID;
    }
}
