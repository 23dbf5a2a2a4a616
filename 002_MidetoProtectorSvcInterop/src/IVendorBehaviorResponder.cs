/*
 * Binds by its GUID to an existing COM interface with one method through which a permission query
 * arrives, carrying the action, parameter and value string arrays, certificates, the responsible
 * module, the modules in the stack and a uint query key.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Mideto.ProtectorSvc.Interop {
    [TypeLibType(4160)]
    [ComImport]
    [Guid("EF05FACA-6962-414E-BC77-DC66540F8669")]
    public interface IVendorBehaviorResponder {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void QueryForPermission([In] ActionType action, [In] string[] parameters, [In] string[] values, [In] CertificateInfo[] certificates, [In] [MarshalAs(UnmanagedType.BStr)] string responsibleModule, [In] string[] modulesInStack, [In] uint queryKey);
    }
}
