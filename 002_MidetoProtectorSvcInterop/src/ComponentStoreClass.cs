/*
 * Presents the service's component store as a COM-creatable class. It offers lookups that tie
 * files, components and product codes together, product uninstall, and file certificate, version
 * and size queries. It also maintains a component tracking database. Packing and validation of
 * that database are started and aborted by separate void calls, and their outcomes arrive through
 * the events, so a caller that wants the outcome subscribes before starting either.
 */
using System;
using System.Runtime.InteropServices;

namespace Mideto.ProtectorSvc.Interop {
	[ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Mideto.ProtectorSvc.Interop._IComponentStoreEvents\0\0"), Guid("349D7FBA-DBA8-4565-AE8E-5795F9348082"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
	
	public partial class ComponentStoreClass : IComponentStore, ComponentStore, _IComponentStoreEvents_Event {
		/// <summary>
		/// Each Component parameter marked [In] ref is passed by reference but marshalled only
		/// toward the service, so edits the callee makes are not copied back.
		/// </summary>
		[DispId(14)]
		public virtual partial uint[] GetAppIDs([In] ref Component Component);

		/// <summary>
		/// Dispatch numbers, not declaration order, identify methods to late-bound callers.
		/// Reordering declarations is harmless; renumbering one breaks those callers.
		/// </summary>
		[DispId(1)]
		public virtual partial Component[] GetComponents([In, MarshalAs(UnmanagedType.BStr)] string productCode, [In, MarshalAs(UnmanagedType.Interface)] IProgressCallback progressCallback);

		[DispId(8)]
		public virtual partial string[] GetDependencies([In, MarshalAs(UnmanagedType.BStr)] string executableFileName);

		/// <summary>
		/// Returns two results through out parameters, a product code and a component array.
		/// queryMSIDatabase and progressCallback are the same inputs that GetFileProductCode takes.
		/// </summary>
		[DispId(4)]
		public virtual partial void GetRelatives([In, MarshalAs(UnmanagedType.BStr)] string filename, [In] bool queryMSIDatabase, [In, MarshalAs(UnmanagedType.Interface)] IProgressCallback progressCallback, [MarshalAs(UnmanagedType.BStr)] out string productCode, out Component[] components);

		[DispId(9)]
		public virtual partial string[] GetDependents([In, MarshalAs(UnmanagedType.BStr)] string libraryFileName);

		[DispId(13)]
		public virtual partial void GetCertificateInfo([In, MarshalAs(UnmanagedType.BStr)] string filename, out CertificateInfo[] certificates, out bool fileBitsUnaltered);

		[DispId(6)]
		public virtual partial bool CanUninstallProduct([In, MarshalAs(UnmanagedType.BStr)] string productCode);

		[DispId(7)]
		public virtual partial void UninstallProduct([In, MarshalAs(UnmanagedType.BStr)] string productCode, [In] bool quiet);

		[DispId(2)]
		public virtual partial bool GetFileProductCode([In, MarshalAs(UnmanagedType.BStr)] string filename, [In] bool queryMSIDatabase, [In, MarshalAs(UnmanagedType.Interface)] IProgressCallback progressCallback, [MarshalAs(UnmanagedType.BStr)] out string productCode);

		[DispId(3)]
		public virtual partial bool GetComponentProductCode([In] ref Component comp, [In] bool queryMSIDatabase, [In, MarshalAs(UnmanagedType.Interface)] IProgressCallback progressCallback, [MarshalAs(UnmanagedType.BStr)] out string productCode);

		[DispId(5)]
		public virtual partial bool GetInstallInfo([In, MarshalAs(UnmanagedType.BStr)] string productCode, out InstallInfo info);

		/// <summary>
		/// throttle defaults to 100 when omitted. Packing state is reported through the packing
		/// events and the PackingComponentTrackingDatabase property.
		/// </summary>
		[DispId(11)]
		public virtual partial void PackComponentTrackingDatabase([In] uint throttle = 100u);

		[DispId(12)]
		public virtual partial void AbortComponentTrackingDatabasePacking();

		[DispId(15)]
		public virtual partial bool GetVersionInfo([In, MarshalAs(UnmanagedType.BStr)] string filename, out VersionInfo verInfo);

		/// <summary>
		/// Read as the low and high 32 bits of one size, the halves combine as ((ulong)sizeHigh
		/// &lt;&lt; 32) | sizeLow. For 5,368,709,120 bytes, that gives sizeHigh 1 and sizeLow
		/// 1,073,741,824.
		/// </summary>
		[DispId(16)]
		public virtual partial void GetSizeOfFile([In, MarshalAs(UnmanagedType.BStr)] string filename, out uint sizeLow, out uint sizeHigh);

		/// <summary>
		/// priority comes first because the optional throttle, which defaults to 100, must follow
		/// the required parameters. Only validation has its own progress event.
		/// </summary>
		[DispId(19)]
		public virtual partial void ValidateComponentTrackingDatabase([In] TaskPriority priority, [In] uint throttle = 100u);

		[DispId(20)]
		public virtual partial void AbortComponentTrackingDatabaseValidation();

		[DispId(21)]
		public virtual partial void RemoveComponent([In] ref Component comp, out bool mustReboot);

		[DispId(22)]
		public virtual partial bool ComponentExists([In] ref Component comp);

		[DispId(24)]
		public virtual partial bool IsFileShared([In, MarshalAs(UnmanagedType.BStr)] string filename);

		/// <summary>
		/// Unlike the methods above, these two get-only properties carry no DispId attribute.
		/// </summary>
		public virtual partial bool PackingComponentTrackingDatabase { get; }

		public virtual partial uint ComponentStoreSize { get; }

		public virtual partial event _IComponentStoreEvents_UninstallCompleteEventHandler UninstallComplete;

		public virtual partial event _IComponentStoreEvents_UninstallFailedEventHandler UninstallFailed;

		public virtual partial event _IComponentStoreEvents_ComponentTrackingDatabasePackingStateChangedEventHandler ComponentTrackingDatabasePackingStateChanged;

		public virtual partial event _IComponentStoreEvents_ComponentTrackingDatabasePackSucceededEventHandler ComponentTrackingDatabasePackSucceeded;

		public virtual partial event _IComponentStoreEvents_ComponentTrackingDatabasePackFailedEventHandler ComponentTrackingDatabasePackFailed;

		public virtual partial event _IComponentStoreEvents_ComponentTrackingDatabasePackAbortedEventHandler ComponentTrackingDatabasePackAborted;

		public virtual partial event _IComponentStoreEvents_DatabaseValidatingStateChangedEventHandler DatabaseValidatingStateChanged;

		public virtual partial event _IComponentStoreEvents_DatabaseValidationSucceededEventHandler DatabaseValidationSucceeded;

		public virtual partial event _IComponentStoreEvents_DatabaseValidationFailedEventHandler DatabaseValidationFailed;

		public virtual partial event _IComponentStoreEvents_DatabaseValidationAbortedEventHandler DatabaseValidationAborted;

		public virtual partial event _IComponentStoreEvents_DatabaseValidationProgressEventHandler DatabaseValidationProgress;
	}
}
