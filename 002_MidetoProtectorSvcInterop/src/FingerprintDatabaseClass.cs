using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Mideto.ProtectorSvc.Interop {
    /// <summary>
    /// Coclass for the fingerprint database, with events via _IFingerprintDatabaseEvents.
    /// </summary>
    [TypeLibType(2)]
    [ComSourceInterfaces("Mideto.ProtectorSvc.Interop._IFingerprintDatabaseEvents\0\0")]
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("3BAEDAAE-9A0E-4A93-9360-B08586F8020B")]
    public class FingerprintDatabaseClass : IFingerprintDatabase, FingerprintDatabase, _IFingerprintDatabaseEvents_Event {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern AppInfo GetAppInfo([In] uint appID);

        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern AppClass get_AppClassification([In] uint appClassID);

        [DispId(3)]
        public virtual extern uint[] AppClassificationIDs { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool GetVendorInformation([In] [MarshalAs(UnmanagedType.BStr)] string vendorName, [MarshalAs(UnmanagedType.BStr)] out string iconFile, out PrivilegeType effectivePrivilege, out bool hasOverride);

        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern uint[] GetAppIDs([In] ref Component comp);

        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern uint AddApplication([In] [MarshalAs(UnmanagedType.BStr)] string name, [In] uint[] appClassIDs, [In] [MarshalAs(UnmanagedType.BStr)] string productCode, [In] [MarshalAs(UnmanagedType.BStr)] string author);

        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void EditApplication([In] uint appID, [In] [MarshalAs(UnmanagedType.BStr)] string name, [In] uint[] appClassIDs, [In] [MarshalAs(UnmanagedType.BStr)] string productCode, [In] [MarshalAs(UnmanagedType.BStr)] string author, [In] [MarshalAs(UnmanagedType.BStr)] string distributionMethod, [In] [MarshalAs(UnmanagedType.BStr)] string natureOfAdvertising, [In] [MarshalAs(UnmanagedType.BStr)] string securityIssues, [In] [MarshalAs(UnmanagedType.BStr)] string stabilityIssues, [In] [MarshalAs(UnmanagedType.BStr)] string performanceIssues, [In] [MarshalAs(UnmanagedType.BStr)] string privacyIssues, [In] [MarshalAs(UnmanagedType.BStr)] string privacyPolicyURL);

        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void AddComponentFingerprint([In] uint appID, [In] ref Component comp, [In] bool flag);

        [DispId(9)]
        public virtual extern FingerprintState StateOfUpdate { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetVersionInfo(out DateTime date, out uint version);

        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void UpdateFingerprintsFromFiles([In] string[] files, [In] TaskPriority priority, [In] uint throttle);

        public virtual extern event _IFingerprintDatabaseEvents_UpdateSucceededEventHandler UpdateSucceeded;

        public virtual extern event _IFingerprintDatabaseEvents_UpdateFailedEventHandler UpdateFailed;

        public virtual extern event _IFingerprintDatabaseEvents_UpdateAbortedEventHandler UpdateAborted;

        public virtual extern event _IFingerprintDatabaseEvents_UpdateStateChangedEventHandler UpdateStateChanged;

        public virtual extern event _IFingerprintDatabaseEvents_UpdateProgressEventHandler UpdateProgress;

        public virtual extern event _IFingerprintDatabaseEvents_EncounteredInvalidUpdateFileEventHandler EncounteredInvalidUpdateFile;
    }
}
