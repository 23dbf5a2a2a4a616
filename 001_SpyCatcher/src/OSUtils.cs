using System;
using System.Security.AccessControl;
using System.Security.Principal;

namespace SpyCatcher
{
	/// <summary>
	/// Operating system helpers.
	/// </summary>
	internal static class OSUtils
	{
		/// <summary>
		/// Security for files shared by all users of the machine: Everyone gets full control.
		/// </summary>
		public static FileSecurity EveryoneAllowFullControl()
		{
			SecurityIdentifier everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
			FileSecurity security = new FileSecurity();
			security.AddAccessRule(new FileSystemAccessRule(everyone, FileSystemRights.FullControl, AccessControlType.Allow));
			return security;
		}

		/// <summary>
		/// True on Windows 2000 (NT 5.0).
		/// </summary>
		public static bool IsWin2000()
		{
			OperatingSystem os = Environment.OSVersion;
			return os.Platform == PlatformID.Win32NT && os.Version.Major == 5 && os.Version.Minor == 0;
		}
	}
}
