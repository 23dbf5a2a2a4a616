/*
 * Binds by its GUID to a COM interface that lists vendor names and, for a given file, returns
 * certificate or version information, or for a vendor, the files attributed to it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Mideto.ProtectorSvc.Interop {
    [TypeLibType(4160)]
    [Guid("5C966EC0-BF48-440C-A180-248483B6DA34")]
    [ComImport]
    public interface IVendorStore {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string[] GetVendorNames();
        /// <summary>
        /// Both results come back through out parameters: the certificate array and the
        /// fileBitsUnaltered flag.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetCertificateInfo([In] [MarshalAs(UnmanagedType.BStr)] string filename, out CertificateInfo[] certificates, out bool fileBitsUnaltered);
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetVersionInfo([In] [MarshalAs(UnmanagedType.BStr)] string filename, out VersionInfo verInfo);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        string[] GetFilesByVendor([In] [MarshalAs(UnmanagedType.BStr)] string vendorName);
    }
}
