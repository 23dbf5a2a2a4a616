using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Mideto.ProtectorSvc.Interop {
    /// <summary>
    /// The database of application fingerprints: applications, their classes and component
    /// fingerprints, vendors, and updates from fingerprint files. Update progress is reported
    /// through _IFingerprintDatabaseEvents.
    /// </summary>
    [TypeLibType(((short)(4160)))]
    [Guid("1D265781-671A-42CB-87C9-92FDE1B2D79E")]
    [ComImport()]
    public interface IFingerprintDatabase {
        
        [DispId(1)]
        AppInfo GetAppInfo([In] uint appID);
        
        [DispId(2)]
        AppClass get_AppClassification([In] uint appClassID);
        
        [DispId(3)]
        uint[] AppClassificationIDs { [DispId(3)] get; }
        
        /// <summary>
        /// Returns false when the vendor is unknown; the out values are then undefined.
        /// </summary>
        [DispId(4)]
        bool GetVendorInformation([In] [MarshalAs(UnmanagedType.BStr)] string vendorName, [MarshalAs(UnmanagedType.BStr)] out string iconFile, out PrivilegeType effectivePrivilege, out bool hasOverride);
        
        /// <summary>
        /// IDs of the applications one of whose fingerprints matches the component.
        /// </summary>
        [DispId(5)]
        uint[] GetAppIDs([In] ref Component comp);
        
        /// <summary>
        /// productCode may be null. Returns the new application's ID.
        /// </summary>
        [DispId(6)]
        uint AddApplication([In] [MarshalAs(UnmanagedType.BStr)] string name, [In] uint[] appClassIDs, [In] [MarshalAs(UnmanagedType.BStr)] string productCode, [In] [MarshalAs(UnmanagedType.BStr)] string author);
        
        [DispId(7)]
        void EditApplication([In] uint appID, [In] [MarshalAs(UnmanagedType.BStr)] string name, [In] uint[] appClassIDs, [In] [MarshalAs(UnmanagedType.BStr)] string productCode, [In] [MarshalAs(UnmanagedType.BStr)] string author, [In] [MarshalAs(UnmanagedType.BStr)] string distributionMethod, [In] [MarshalAs(UnmanagedType.BStr)] string natureOfAdvertising, [In] [MarshalAs(UnmanagedType.BStr)] string securityIssues, [In] [MarshalAs(UnmanagedType.BStr)] string stabilityIssues, [In] [MarshalAs(UnmanagedType.BStr)] string performanceIssues, [In] [MarshalAs(UnmanagedType.BStr)] string privacyIssues, [In] [MarshalAs(UnmanagedType.BStr)] string privacyPolicyURL);
        
        [DispId(8)]
        void AddComponentFingerprint([In] uint appID, [In] ref Component comp, [In] bool flag);
        
        [DispId(9)]
        FingerprintState StateOfUpdate { [DispId(9)] get; }
        
        [DispId(10)]
        void GetVersionInfo(out DateTime date, out uint version);
        
        /// <summary>
        /// Runs in the background; the result arrives as UpdateSucceeded, UpdateFailed or
        /// UpdateAborted.
        /// </summary>
        [DispId(11)]
        void UpdateFingerprintsFromFiles([In] string[] files, [In] TaskPriority priority, [In] uint throttle);
    }
}
