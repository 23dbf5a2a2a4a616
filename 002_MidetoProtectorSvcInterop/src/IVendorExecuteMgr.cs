/*
 * Declares a COM interface, bound by its GUID, for per-vendor privileges: it lists vendor names,
 * says whether a vendor's privilege may change, reads and sets that privilege, and registers an
 * IVendorExecuteResponder for permission queries. As a ComImport interface its declaration order
 * fixes the vtable slots, so the inherited members come first, and adding or reordering any member
 * shifts every later slot.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Mideto.ProtectorSvc.Interop {
    /// <summary>
    /// Redeclares the IPrivilegeMgr members with new so their DispIds 1 to 6 stay fixed ahead of
    /// the vendor members.
    /// </summary>
    [TypeLibType(4160)]
    [Guid("5503FE37-9E53-4CBA-AB44-54F266E644B6")]
    [ComImport]
    public interface IVendorExecuteMgr : IPrivilegeMgr {
        /// <summary>
        /// A ComImport interface gets no vtable slots for its base interface's members unless they
        /// are redeclared, which is another reason each one reappears here.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void PermissionDetermined([In] uint queryKey, [In] ResponseType response);
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        new string[] GetUnwantedModulesInMemory([In] bool remediate = true, [In] bool considerAppsOnly = true);
        [DispId(3)]
        new bool AutoHideQuarantinedFiles { [DispId(3)] get; [param: In] [DispId(3)] set; }
        [DispId(4)]
        new bool AutoHideQuarantinedRegistryEntries { [DispId(4)] get; [param: In] [DispId(4)] set; }
        [DispId(5)]
        new PrivilegeType SuspectVerdictTranslation { [DispId(5)] get; [param: In] [DispId(5)] set; }
        [DispId(6)]
        new PrivilegeType BadVerdictTranslation { [DispId(6)] get; [param: In] [DispId(6)] set; }
        /// <summary>
        /// Vendor members start at DispId 11, leaving 7 to 10 unassigned.
        /// </summary>
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string[] GetVendorNames();
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool CanChangePrivilege([In] [MarshalAs(UnmanagedType.BStr)] string vendorName);
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        PrivilegeType GetPrivilege([In] [MarshalAs(UnmanagedType.BStr)] string vendorName);
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetPrivilege([In] [MarshalAs(UnmanagedType.BStr)] string vendorName, [In] PrivilegeType privilege);
        /// <summary>
        /// The responder is passed as a COM interface pointer; its type's QueryForPermission takes
        /// certificates, a file name, the launching executable and a query key.
        /// </summary>
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RegisterForPermissionResponse([In] [MarshalAs(UnmanagedType.Interface)] IVendorExecuteResponder responder);
        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UnregisterForPermissionResponse();
    }
}
