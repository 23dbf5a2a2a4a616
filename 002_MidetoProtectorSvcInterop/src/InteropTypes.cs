/*
 * Declares the constants and the structure shared with the COM side of the protector service.
 * ActionCategory values are single bits, so several categories can be combined in one integer.
 * ActionType values run in one contiguous sequence from 0 to 49. AppClass is laid out sequentially
 * with 4-byte packing and marshals each string as a BSTR, so its field order and types must match
 * the unmanaged definition.
 */
using System;
using System.Runtime.InteropServices;


namespace Mideto.ProtectorSvc.Interop
{
	/// <summary>
	/// ActionCategory constants. A category is a group of ActionTypes.
	/// </summary>
	[Guid("37B3902E-95CC-49C0-AC7C-704B0C98AEF5")]
	public enum ActionCategory
	{
		/// <summary>
		/// Each value is a distinct power of two: combining CodeExecution and PrivacyInvasion gives
		/// 0x02 | 0x08 = 0x0A, and masking with &amp; recovers each bit.
		/// </summary>
		MachineConfiguration = 0x01,
		CodeExecution = 0x02,
		InvasiveUI = 0x04,
		PrivacyInvasion = 0x08,
		SecurityCompromise = 0x10,
	}

	/// <summary>
	/// ActionType constants
	/// </summary>
	[Guid("C1FA54B3-E024-48DB-8C93-DBC6C5CDAAB1")]
	public enum ActionType
	{
		RegisterBHO = 0,
		RegisterActiveX = 1,
		RegisterCOM = 2,
		RegisterWinLogon = 3,
		RegisterRunOnce = 4,
		InstallApp = 5,
		RegisterDriver = 6,
		RegisterService = 7,
		RegisterScreenSaver = 8,
		ChangeHOSTSFile = 9,
		ExecuteFile = 10,
		ExecuteIE = 11,
		ExecuteCMD = 12,
		ServiceStart = 13,
		BHOCreateWindow = 14,
		BHORedirect = 15,
		DisplayWindow = 16,
		ChangeIESettings = 17,
		IconInSystemTray = 18,
		SystemTimeSet = 19,
		SetWallpaper = 20,
		CreateDesktopIcon = 21,
		CreateDesktopWebLinkShortcut = 22,
		CreateStartMenuIcon = 23,
		CreateFavorite = 24,
		BHOInspectPage = 25,
		ReadDocumentAndThenBroadcast = 26,
		RecordKeystrokes = 27,
		SnoopPacket = 28,
		TakeScreenshot = 29,
		BroadcastToWeb = 30,
		ReadExecutable = 31,
		ReadSelf = 32,
		EditExecutableFile = 33,
		EditExecutableMemory = 34,
		InjectDLL = 35,
		ReadBIOS = 36,
		AccessProtectedStore = 37,
		DownloadAndExecute = 38,
		DisableWFP = 39,
		ChangeBrowserSecurity = 40,
		DisableTaskManager = 41,
		AllowUnauthenticatedCertificate = 42,
		ChangeIEHomePage = 43,
		ChangeIEDefaultPage = 44,
		ChangeIELocalPage = 45,
		ChangeIESearchBar = 46,
		ChangeIESearchPage = 47,
		RegisterRun = 48,
		/// <summary>
		/// InvalidAction holds the largest value, 49, and every number from 0 up to it is used
		/// exactly once.
		/// </summary>
		InvalidAction = 49,
	}  // ActionType

	// Structures

	/// <summary>
	/// AppClass structure
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack=4), Guid("DC1680A0-BB36-400D-B63B-A9C03CFCCB90")]
	public struct AppClass
	{
		/// <summary>
		/// Sequential layout means reordering or inserting fields changes the offsets unmanaged
		/// code sees.
		/// </summary>
		[MarshalAs(UnmanagedType.BStr)] public String name;
		[MarshalAs(UnmanagedType.BStr)] public String description;
		[MarshalAs(UnmanagedType.BStr)] public String appClassCategoryIDs;
	}  // AppClass
}
