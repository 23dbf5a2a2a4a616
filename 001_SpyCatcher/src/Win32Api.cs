using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace SpyCatcher
{
	/// <summary>
	/// The Windows calls SpyCatcher makes outside Windows Forms. Where the Windows library is
	/// absent (Mono on Linux), each call answers from what the system offers instead of throwing.
	/// </summary>
	internal static class Win32Api
	{
		#region Native methods

#pragma warning disable CA1401 // P/Invokes should not be visible
		[DllImport("kernel32.dll", EntryPoint = "GetVolumeInformationW", CharSet = CharSet.Unicode, SetLastError = true)]
		static extern bool GetVolumeInformationW(string rootPathName, IntPtr volumeNameBuffer, uint volumeNameSize, ref uint volumeSerialNumber, ref uint maximumComponentLength, ref uint fileSystemFlags, IntPtr fileSystemNameBuffer, uint fileSystemNameSize);

		[DllImport("user32.dll")]
		static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

		[DllImport("libc")]
		static extern int readlink(string path, byte[] buf, int bufsiz);

		[DllImport("libX11.so.6")]
		static extern IntPtr XOpenDisplay(string displayName);

		[DllImport("libX11.so.6")]
		static extern IntPtr XDefaultRootWindow(IntPtr display);

		[DllImport("libX11.so.6")]
		static extern int XCloseDisplay(IntPtr display);

		[DllImport("libXss.so.1")]
		static extern int XScreenSaverQueryInfo(IntPtr display, IntPtr drawable, ref XScreenSaverInfo info);
#pragma warning restore CA1401 // P/Invokes should not be visible

		[StructLayout(LayoutKind.Sequential)]
		struct LASTINPUTINFO
		{
			public uint cbSize;
			public uint dwTime;
		}

		[StructLayout(LayoutKind.Sequential)]
		struct XScreenSaverInfo
		{
			public IntPtr window;
			public int state;
			public int kind;
			public UIntPtr tilOrSince;
			public UIntPtr idle;
			public UIntPtr eventMask;
		}

		#endregion

		#region Special folders

		/// <summary>
		/// CSIDL values of the folders SpyCatcher asks for.
		/// </summary>
		public enum SpecialSystemFolders
		{
			CSIDL_COMMON_APPDATA = 0x23,
		}

		public enum CSIDL
		{
			SYSTEM = 0x25,
		}

		public static String GetSpecialFolderPath(SpecialSystemFolders folder)
		{
			return GetSpecialFolderPath((int)folder);
		}

		public static String GetSpecialFolderPath(CSIDL folder)
		{
			return GetSpecialFolderPath((int)folder);
		}

		private static String GetSpecialFolderPath(int csidl)
		{
			// Environment.SpecialFolder values are the CSIDL values.
			return Environment.GetFolderPath((Environment.SpecialFolder)csidl);
		}

		#endregion

		#region Volume information

		/// <summary>
		/// The kernel32 call where kernel32 exists. Elsewhere only the serial number is filled, from
		/// the UUID of the file system mounted at rootPathName; it stays as given if none is found.
		/// Never throws.
		/// </summary>
		public static bool GetVolumeInformation(String rootPathName, IntPtr volumeNameBuffer, uint volumeNameSize, ref uint volumeSerialNumber, ref uint maximumComponentLength, ref uint fileSystemFlags, IntPtr fileSystemNameBuffer, uint fileSystemNameSize)
		{
			try
			{
				return GetVolumeInformationW(rootPathName, volumeNameBuffer, volumeNameSize, ref volumeSerialNumber, ref maximumComponentLength, ref fileSystemFlags, fileSystemNameBuffer, fileSystemNameSize);
			}
			catch (DllNotFoundException) {}
			catch (EntryPointNotFoundException) {}

			try
			{
				String uuid = GetFileSystemUuid(rootPathName);
				if (uuid == null)
					return false;

				volumeSerialNumber = FoldUuid(uuid);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Finds the mount holding path in /proc/self/mountinfo, then the entry of /dev/disk/by-uuid
		/// that names the same device (major:minor). Null if there is none.
		/// </summary>
		private static String GetFileSystemUuid(String path)
		{
			const String byUuid = "/dev/disk/by-uuid";
			if (String.IsNullOrEmpty(path) || !File.Exists("/proc/self/mountinfo") || !Directory.Exists(byUuid))
				return null;

			// Fields: id parent major:minor root mountpoint ...
			String device = null;
			int bestLength = -1;
			foreach (String line in File.ReadAllLines("/proc/self/mountinfo"))
			{
				String[] fields = line.Split(' ');
				if (fields.Length < 5)
					continue;

				String mountPoint = fields[4];
				bool holds = (mountPoint == "/") ||
					path == mountPoint ||
					path.StartsWith(mountPoint + "/", StringComparison.Ordinal);
				if (holds && mountPoint.Length >= bestLength)
				{	// Deepest mount wins; a later mount over the same point hides an earlier one
					bestLength = mountPoint.Length;
					device = fields[2];
				}
			}
			if (device == null)
				return null;

			byte[] buf = new byte[1024];
			foreach (String link in Directory.GetFiles(byUuid))
			{
				int len = readlink(link, buf, buf.Length);
				if (len <= 0)
					continue;

				// e.g. ../../sda1; its sysfs entry holds the major:minor of the device
				String devName = Path.GetFileName(Encoding.UTF8.GetString(buf, 0, len));
				String devFile = Path.Combine(Path.Combine("/sys/class/block", devName), "dev");
				if (File.Exists(devFile) && File.ReadAllText(devFile).Trim() == device)
					return Path.GetFileName(link);
			}
			return null;
		}

		/// <summary>
		/// Folds the hex digits of a UUID into 32 bits, 8 digits at a time. A FAT or NTFS id such
		/// as 1234-ABCD gives 0x1234ABCD, the serial number Windows reports for that volume.
		/// </summary>
		private static uint FoldUuid(String uuid)
		{
			String hex = uuid.Replace("-", "");
			uint serial = 0;
			for (int i = 0; i < hex.Length; i += 8)
			{
				String chunk = hex.Substring(i, Math.Min(8, hex.Length - i));
				serial ^= Convert.ToUInt32(chunk, 16);
			}
			return serial;
		}

		#endregion

		#region Idle time

		/// <summary>
		/// Time since the last user input, from GetLastInputInfo where user32 exists. Elsewhere
		/// from the X server of the program's windows (its screen saver extension); zero where
		/// neither is there: the system is then never taken to be idle.
		/// </summary>
		public static TimeSpan GetSystemIdleTime()
		{
			try
			{
				LASTINPUTINFO lii = new LASTINPUTINFO();
				lii.cbSize = (uint)Marshal.SizeOf(typeof(LASTINPUTINFO));
				if (!GetLastInputInfo(ref lii))
					return TimeSpan.Zero;

				// Both are milliseconds since boot; unsigned arithmetic survives the wrap-around
				uint idleMs = unchecked((uint)Environment.TickCount - lii.dwTime);
				return TimeSpan.FromMilliseconds(idleMs);
			}
			catch (DllNotFoundException)
			{
				return GetXIdleTime();
			}
			catch (EntryPointNotFoundException)
			{
				return GetXIdleTime();
			}
		}

		/// <summary>
		/// The idle time the X server of $DISPLAY counts (XScreenSaverQueryInfo); zero when there
		/// is no display or no libXss.
		/// </summary>
		private static TimeSpan GetXIdleTime()
		{
			try
			{
				IntPtr display = XOpenDisplay(null);
				if (display == IntPtr.Zero)
					return TimeSpan.Zero;

				try
				{
					XScreenSaverInfo info = new XScreenSaverInfo();
					if (XScreenSaverQueryInfo(display, XDefaultRootWindow(display), ref info) == 0)
						return TimeSpan.Zero;
					return TimeSpan.FromMilliseconds(info.idle.ToUInt64());
				}
				finally
				{
					XCloseDisplay(display);
				}
			}
			catch (DllNotFoundException)
			{
				return TimeSpan.Zero;
			}
			catch (EntryPointNotFoundException)
			{
				return TimeSpan.Zero;
			}
		}

		#endregion
	}
}
