/*
 * Declares the creatable COM class for the fingerprint database, which joins the
 * IFingerprintDatabase methods with the _IFingerprintDatabaseEvents_Event events so that one
 * instance handles both calls and subscriptions. ClassInterface None stops the runtime from
 * generating a class interface, so COM clients see only the implemented interfaces.
 * ComSourceInterfaces names the event source as a list ended by two null characters. Every member
 * is a virtual partial declaration whose DispId matches the one on IFingerprintDatabase.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Mideto.ProtectorSvc.Interop {
    /// <summary>
    /// Coclass for the fingerprint database, with events via _IFingerprintDatabaseEvents.
    /// </summary>
    [TypeLibType(2)]
    [ComSourceInterfaces("Mideto.ProtectorSvc.Interop._IFingerprintDatabaseEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("3BAEDAAE-9A0E-4A93-9360-B08586F8020B")]
    public partial class FingerprintDatabaseClass : IFingerprintDatabase, FingerprintDatabase, _IFingerprintDatabaseEvents_Event {
        /// <summary>
        /// DispIds 1 to 11 match the interface one to one. Changing one here but not on the
        /// interface would give the class and the interface different dispatch IDs for the same
        /// member.
        /// </summary>
        [DispId(1)]
        public virtual partial AppInfo GetAppInfo([In] uint appID);

        [DispId(2)]
        public virtual partial AppClass get_AppClassification([In] uint appClassID);

        [DispId(3)]
        public virtual partial uint[] AppClassificationIDs { get; }

        /// <summary>
        /// vendorName goes in as a BSTR and iconFile comes back as one. Check the result before
        /// reading the three out values.
        /// </summary>
        [DispId(4)]
        public virtual partial bool GetVendorInformation([In] [MarshalAs(UnmanagedType.BStr)] string vendorName, [MarshalAs(UnmanagedType.BStr)] out string iconFile, out PrivilegeType effectivePrivilege, out bool hasOverride);

        /// <summary>
        /// comp is passed by ref, so any change the callee makes to it is visible to the caller
        /// afterwards.
        /// </summary>
        [DispId(5)]
        public virtual partial uint[] GetAppIDs([In] ref Component comp);

        [DispId(6)]
        public virtual partial uint AddApplication([In] [MarshalAs(UnmanagedType.BStr)] string name, [In] uint[] appClassIDs, [In] [MarshalAs(UnmanagedType.BStr)] string productCode, [In] [MarshalAs(UnmanagedType.BStr)] string author);

        [DispId(7)]
        public virtual partial void EditApplication([In] uint appID, [In] [MarshalAs(UnmanagedType.BStr)] string name, [In] uint[] appClassIDs, [In] [MarshalAs(UnmanagedType.BStr)] string productCode, [In] [MarshalAs(UnmanagedType.BStr)] string author, [In] [MarshalAs(UnmanagedType.BStr)] string distributionMethod, [In] [MarshalAs(UnmanagedType.BStr)] string natureOfAdvertising, [In] [MarshalAs(UnmanagedType.BStr)] string securityIssues, [In] [MarshalAs(UnmanagedType.BStr)] string stabilityIssues, [In] [MarshalAs(UnmanagedType.BStr)] string performanceIssues, [In] [MarshalAs(UnmanagedType.BStr)] string privacyIssues, [In] [MarshalAs(UnmanagedType.BStr)] string privacyPolicyURL);

        [DispId(8)]
        public virtual partial void AddComponentFingerprint([In] uint appID, [In] ref Component comp, [In] bool flag);

        [DispId(9)]
        public virtual partial FingerprintState StateOfUpdate { get; }

        [DispId(10)]
        public virtual partial void GetVersionInfo(out DateTime date, out uint version);

        [DispId(11)]
        public virtual partial void UpdateFingerprintsFromFiles([In] string[] files, [In] TaskPriority priority, [In] uint throttle);

        /// <summary>
        /// The events carry no DispId; they satisfy _IFingerprintDatabaseEvents_Event, and
        /// subscribing to them connects through _IFingerprintDatabaseEvents_EventProvider.
        /// </summary>
        public virtual partial event _IFingerprintDatabaseEvents_UpdateSucceededEventHandler UpdateSucceeded;

        public virtual partial event _IFingerprintDatabaseEvents_UpdateFailedEventHandler UpdateFailed;

        public virtual partial event _IFingerprintDatabaseEvents_UpdateAbortedEventHandler UpdateAborted;

        public virtual partial event _IFingerprintDatabaseEvents_UpdateStateChangedEventHandler UpdateStateChanged;

        public virtual partial event _IFingerprintDatabaseEvents_UpdateProgressEventHandler UpdateProgress;

        public virtual partial event _IFingerprintDatabaseEvents_EncounteredInvalidUpdateFileEventHandler EncounteredInvalidUpdateFile;
    }
}
