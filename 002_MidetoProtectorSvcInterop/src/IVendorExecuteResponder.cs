/*
 * COM callback interface, bound by its GUID, whose one method receives a permission query for a
 * file: its certificates, the file name, the launching executable and a uint query key.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Mideto.ProtectorSvc.Interop {
    [TypeLibType(4160)]
    [ComImport]
    [Guid("4FD91505-6091-4F82-9860-6FA64C0E529B")]
    public interface IVendorExecuteResponder {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void QueryForPermission([In] CertificateInfo[] certificates, [In] [MarshalAs(UnmanagedType.BStr)] string filename, [In] [MarshalAs(UnmanagedType.BStr)] string launchingExe, [In] uint queryKey);
    }
}
