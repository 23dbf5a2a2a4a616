/*
 * A folder to scan; recursive is a 16-bit integer, not a bool, so its native field is two bytes
 * wide.
 */
using System.Runtime.InteropServices;
namespace Mideto.ProtectorSvc.Interop {
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    [Guid("C12F26BA-311B-4B6E-8F41-210A29A47584")]
    public struct ScanFolder {
        [MarshalAs(UnmanagedType.BStr)]
        public string path;
        public short recursive;
    }
}
