/*
 * Keeps the application's saved preferences and timestamps in memory and writes them to, or reads
 * them back from, a small binary file. The constructor that takes a path first creates the file
 * from the current field values if it is absent. It then loads the file, and if loading fails it
 * saves again so the file can be read next time. Save writes a signature, a version number and
 * then every field in a fixed order. Load reads that header and passes the version to a reader
 * that consumes the same order. Properties give the rest of the program access to the fields, and
 * changes reach disk only when Save is called.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Collections;

using Mideto.ProtectorSvc.Interop;

namespace SpyCatcher
{
	internal class MySettings
	{
		/// <summary>
		/// File location used by Save and Load; when null, both return without touching disk. The
		/// same string is the object locked while loading.
		/// </summary>
		private String path;
		private const uint signature = 0x53433530;
		/// <summary>
		/// Written after the signature. Load picks the field layout from this number, so adding
		/// fields to the end of the file needs a new number and a matching LoadVersion case.
		/// </summary>
		private const uint currentVersion = 1;

		// Saved variables
		private bool showWelcomeScreen		= true;
		private bool autoUpdateApp			= true;
		private bool dbUpdateAuto			= true;
		private DateTime dbUpdateLastAttempt	= DateTime.MinValue;
		private DateTime dbCompactLastAttempt	= DateTime.MinValue;
		private uint dbCompactLastSize			= 1024;
		private ScanMgr.UIScanType scanCurScanType;
		private DateTime scanLastScanAttempt	= DateTime.MinValue;
		private DateTime scanLastScanDate		= DateTime.MinValue;
		private ScanMgr.UIScanType scanLastScanType;
		private DateTime logFileLastCull		= DateTime.MinValue;
		// Stuff for the Scheduler
		private String scanScheduleFrequency		= "Mondays";
		private String scanSchedPriority			= "Normal";
		private String scanPriority					= "Normal";
		private String scanCompletionResult			= "none";
		private DateTime scanSchedTime				= new DateTime(2008, 2, 29, 2, 0, 0);
		/// <summary>
		/// Holds ScanFolder entries. Null stands for no folders, and Load turns a stored count of
		/// zero into null.
		/// </summary>
		private ArrayList scanCustomFolders			;
		private DateTime licenseLastWarnDate		= DateTime.MinValue;

		public MySettings()
		{
			// With no path, Save and Load do nothing, so this instance lives only in memory.
			this.path = null;
		}

		public MySettings(String inPath)
		{
			// The assignment sets the field, and the lock is taken on that same string. Load locks
			// it again on this thread, which a C# lock allows.
			lock (path = inPath)
			{
				// A missing file is first written from the field initial values, so the Load below
				// has something to read.
				if (!File.Exists(path))
					this.Save();
				
				// If for some reason we failed to successfully load the settings file, ensure the settings are saved with valid defaults
				try {
					this.Load();
				}
				catch (Exception)
				{
					// Load may have overwritten some fields before it failed, so this writes the
					// current values, which are not necessarily the initial ones. An exception
					// from Save itself reaches the caller.
					this.Save();
				}
			}
		}

		/// <summary>
		/// FileMode.Create truncates any old content, and FileShare.None keeps other openers out
		/// until the file is closed. The write order here is the file format and must match
		/// LoadVersion_0 followed by LoadVersion_1, field for field.
		/// </summary>
		public void Save()
		{
			if (this.path == null)
				return;

			FileStream fs = null;
			BinaryWriter bw = null;
			try
			{
				// The security argument is applied to the newly created file, giving it the access
				// rules built by OSUtils.EveryoneAllowFullControl.
				fs = new FileStream(this.path, FileMode.Create, FileSystemRights.FullControl, 
													FileShare.None, 512, FileOptions.None,
													OSUtils.EveryoneAllowFullControl());
				// Strings are written length-prefixed in UTF-8, which is what
				// BinaryReader.ReadString expects on load.
				bw = new BinaryWriter(fs, Encoding.UTF8);
				bw.Write(MySettings.signature);
				bw.Write(MySettings.currentVersion);
				bw.Write(this.showWelcomeScreen);
				bw.Write(this.autoUpdateApp);
				bw.Write(this.dbUpdateAuto);
				// Each date is stored as six Int32 values from year down to second. Milliseconds
				// are dropped, so a value read back can be up to a second earlier than the one
				// saved. DateTime.MinValue is stored as 1,1,1,0,0,0 and rebuilds exactly.
				bw.Write(this.dbUpdateLastAttempt.Year);
				bw.Write(this.dbUpdateLastAttempt.Month);
				bw.Write(this.dbUpdateLastAttempt.Day);
				bw.Write(this.dbUpdateLastAttempt.Hour);
				bw.Write(this.dbUpdateLastAttempt.Minute);
				bw.Write(this.dbUpdateLastAttempt.Second);
				bw.Write(this.dbCompactLastAttempt.Year);
				bw.Write(this.dbCompactLastAttempt.Month);
				bw.Write(this.dbCompactLastAttempt.Day);
				bw.Write(this.dbCompactLastAttempt.Hour);
				bw.Write(this.dbCompactLastAttempt.Minute);
				bw.Write(this.dbCompactLastAttempt.Second);
				bw.Write(this.dbCompactLastSize);
				// Enum values are stored as 4-byte unsigned integers and cast back on load.
				bw.Write((uint)this.scanCurScanType);
				bw.Write(this.scanLastScanAttempt.Year);
				bw.Write(this.scanLastScanAttempt.Month);
				bw.Write(this.scanLastScanAttempt.Day);
				bw.Write(this.scanLastScanAttempt.Hour);
				bw.Write(this.scanLastScanAttempt.Minute);
				bw.Write(this.scanLastScanAttempt.Second);
				bw.Write(this.scanLastScanDate.Year);
				bw.Write(this.scanLastScanDate.Month);
				bw.Write(this.scanLastScanDate.Day);
				bw.Write(this.scanLastScanDate.Hour);
				bw.Write(this.scanLastScanDate.Minute);
				bw.Write(this.scanLastScanDate.Second);
				bw.Write((uint)this.scanLastScanType);
				bw.Write(this.logFileLastCull.Year);
				bw.Write(this.logFileLastCull.Month);
				bw.Write(this.logFileLastCull.Day);
				bw.Write(this.logFileLastCull.Hour);
				bw.Write(this.logFileLastCull.Minute);
				bw.Write(this.logFileLastCull.Second);
				// The four strings are stored in this order, which differs from their declaration
				// order; the readers follow this order.
				bw.Write(this.scanScheduleFrequency);
				bw.Write(this.scanSchedPriority);
				bw.Write(this.scanCompletionResult);
				bw.Write(this.scanPriority);
				bw.Write(this.scanSchedTime.Year);
				bw.Write(this.scanSchedTime.Month);
				bw.Write(this.scanSchedTime.Day);
				bw.Write(this.scanSchedTime.Hour);
				bw.Write(this.scanSchedTime.Minute);
				bw.Write(this.scanSchedTime.Second);
				// A count precedes the entries. An empty list writes 0, the same as null, so it
				// reads back as null.
				if (this.scanCustomFolders != null)
				{
					bw.Write(this.scanCustomFolders.Count);
					foreach (ScanFolder entry in this.scanCustomFolders) {
						bw.Write(entry.path);
						// The flag takes four bytes on disk and is cast back to short when read.
						bw.Write((uint)entry.recursive);
					}
				}
				else
					bw.Write((int)0);
				// The only field added by version 1. It must stay last so that the version 0
				// layout remains a prefix of the file.
				bw.Write(this.licenseLastWarnDate.Year);
				bw.Write(this.licenseLastWarnDate.Month);
				bw.Write(this.licenseLastWarnDate.Day);
				bw.Write(this.licenseLastWarnDate.Hour);
				bw.Write(this.licenseLastWarnDate.Minute);
				bw.Write(this.licenseLastWarnDate.Second);
			}
			catch (Exception ex)
			{
				throw new Exception("Failed to save custom settings. ", ex);
			}
			finally
			{
				// Closing the writer also closes the stream it wraps, so the stream is closed
				// directly only when the writer was never created.
				if (bw != null)	bw.Close();
				else if (fs != null) fs.Close();
			}
		}  // End of Save()

		/// <summary>
		/// Opens the existing file read-only, reads the eight-byte header and hands the reader to
		/// the version dispatcher. Any failure, including a missing file or damaged content, comes
		/// out as one wrapping Exception.
		/// </summary>
		public void Load()
		{

			// we can't load from a null path
			if (path == null)
				return;

			lock (path)
			{
				FileStream fs = null;
				BinaryReader br = null;
				uint version;
				try
				{
					fs = new FileStream(this.path, FileMode.Open, FileAccess.Read);

					// FileNotFoundException is possible here - so be able to handle it
					// Caller must handle the exception.

					br = new BinaryReader(fs, Encoding.UTF8);
					br.ReadUInt32();	//signature
					version = br.ReadUInt32();
					this.Load(version, br);
				}
				// Let the exceptions fall through to the caller
				catch (Exception ex)
				{
					throw new Exception("Failed to load custom settings. ", ex);
				}
				finally
				{
					if (br != null)	br.Close();
					else if (fs != null) fs.Close();
				}
			}
		}  // End of Load()


		/// <summary>
		/// For example, a file written as version 0 goes through LoadVersion_0 only, so
		/// licenseLastWarnDate keeps its current value, and the next Save rewrites the file as
		/// version 1. Any unrecognised number is read with the version 0 layout.
		/// </summary>
		private void Load(uint fileVersion, BinaryReader br)
		{
			bool loaded;
			switch (fileVersion)
			{
				case 0:
					loaded = this.LoadVersion_0(br);
					break;
				case 1:
					loaded = this.LoadVersion_1(br);
					break;
				default:
					loaded = this.LoadVersion_0(br);
					break;
			}
			// A file cut short or holding a bad value fails the load, so the caller saves again.
			if (!loaded)
				throw new Exception("The settings file is damaged.");
		}  // End of Load(uint, BinaryReader)


		/// <summary>
		/// Reads the version 0 block, then the one date appended in version 1. A failure in either
		/// part returns false.
		/// </summary>
		private bool LoadVersion_1(BinaryReader br)
		{
			try
			{
				if (!LoadVersion_0(br))
					return (false);
				this.licenseLastWarnDate = new DateTime(br.ReadInt32(),
										 br.ReadInt32(),
										 br.ReadInt32(),
										 br.ReadInt32(),
										 br.ReadInt32(),
										 br.ReadInt32());
			}
			catch(Exception)
			{
				return (false);
			}
			return (true);
		}  // End of LoadVersion_1(BinaryReader)


		/// <summary>
		/// Fields are assigned as they are read, so a failure partway through leaves earlier fields
		/// updated and later ones unchanged. Reading past the end of the stream throws, as does a
		/// stored date that DateTime rejects, such as month 13; either exception becomes a return
		/// of false.
		/// </summary>
		private bool LoadVersion_0(BinaryReader br)
		{
			try
			{
				this.showWelcomeScreen = br.ReadBoolean();
				this.autoUpdateApp = br.ReadBoolean();
				this.dbUpdateAuto = br.ReadBoolean();
				this.dbUpdateLastAttempt = new DateTime(br.ReadInt32(),
										 br.ReadInt32(),
										 br.ReadInt32(),
										 br.ReadInt32(),
										 br.ReadInt32(),
										 br.ReadInt32());
				this.dbCompactLastAttempt = new DateTime(br.ReadInt32(),
										 br.ReadInt32(),
										 br.ReadInt32(),
										 br.ReadInt32(),
										 br.ReadInt32(),
										 br.ReadInt32());
				this.dbCompactLastSize = br.ReadUInt32();
				this.scanCurScanType = (ScanMgr.UIScanType)br.ReadUInt32();
				this.scanLastScanAttempt = new DateTime(br.ReadInt32(),
										 br.ReadInt32(),
										 br.ReadInt32(),
										 br.ReadInt32(),
										 br.ReadInt32(),
										 br.ReadInt32());
				this.scanLastScanDate = new DateTime(br.ReadInt32(),
										 br.ReadInt32(),
										 br.ReadInt32(),
										 br.ReadInt32(),
										 br.ReadInt32(),
										 br.ReadInt32());
				this.scanLastScanType = (ScanMgr.UIScanType)br.ReadUInt32();
				this.logFileLastCull = new DateTime(br.ReadInt32(),
										 br.ReadInt32(),
										 br.ReadInt32(),
										 br.ReadInt32(),
										 br.ReadInt32(),
										 br.ReadInt32());
				this.scanScheduleFrequency = br.ReadString();
				this.scanSchedPriority = br.ReadString();
				this.scanCompletionResult = br.ReadString();
				this.scanPriority = br.ReadString();
				this.scanSchedTime = new DateTime(br.ReadInt32(),
										 br.ReadInt32(),
										 br.ReadInt32(),
										 br.ReadInt32(),
										 br.ReadInt32(),
										 br.ReadInt32());
				// A zero or negative count sets the list to null. A positive count builds a fresh
				// ArrayList that replaces any previous one.
				int cnt = br.ReadInt32();
				if (cnt > 0)
				{
					this.scanCustomFolders = new ArrayList();
					for (int i = 0; i < cnt; i++)
					{
						ScanFolder entry = new ScanFolder();
						entry.path = br.ReadString();
						entry.recursive = (short)br.ReadUInt32();
						this.scanCustomFolders.Add(entry);
					}						
				}
				else
				{
					this.scanCustomFolders = null;
				}
			}
			catch (Exception)
			{
				return (false);
			}
			return (true);
		}  // End of LoadVersion_0(BinaryReader)


		#region Access Method
		/// <summary> Access method for the ShowWelcomeScreen  </summary>
		public bool ShowWelcomeScreen
		{
			get { return this.showWelcomeScreen; }
			set { this.showWelcomeScreen = value; }
		}

		/// <summary> Access method for the AutoUpdateApp  </summary>
		public bool AutoUpdateApp
		{
			get { return this.autoUpdateApp; }
			set { this.autoUpdateApp = value; }
		}

		/// <summary> Access method for the DbUpdateAuto  </summary>
		public bool DbUpdateAuto
		{
			get { return this.dbUpdateAuto; }
			set { this.dbUpdateAuto = true; }	// for now
		}

		/// <summary> Access method for the DbUpdateLastAttempt  </summary>
		public DateTime DbUpdateLastAttempt
		{
			get { return this.dbUpdateLastAttempt; }
			set { this.dbUpdateLastAttempt = value; }
		}

		/// <summary> Access method for the DbCompactLastAttempt  </summary>
		public DateTime DbCompactLastAttempt
		{
			get { return this.dbCompactLastAttempt; }
			set { this.dbCompactLastAttempt = value; }
		}

		/// <summary> Access method for the DbCompactLastSize  </summary>
		public uint DbCompactLastSize
		{
			get { return this.dbCompactLastSize; }
			set { this.dbCompactLastSize = value; }
		}

		/// <summary> Access method for the ScanCurScanType  </summary>
		public ScanMgr.UIScanType ScanCurScanType
		{
			get { return this.scanCurScanType; }
			set { this.scanCurScanType = value; }
		}

		/// <summary> Access method for the ScanLastScanAttempt  </summary>
		public DateTime ScanLastScanAttempt
		{
			get { return this.scanLastScanAttempt; }
			set { this.scanLastScanAttempt = value; }
		}

		/// <summary> Access method for the ScanLastScanDate  </summary>
		public DateTime ScanLastScanDate
		{
			get { return this.scanLastScanDate; }
			set { this.scanLastScanDate = value; }
		}

		/// <summary> Access method for the ScanLastScanType  </summary>
		public ScanMgr.UIScanType ScanLastScanType
		{
			get { return this.scanLastScanType; }
			set { this.scanLastScanType = value; }
		}

		/// <summary> Access method for the LogFileLastCull  </summary>
		public DateTime LogFileLastCull
		{
			get { return this.logFileLastCull; }
			set { this.logFileLastCull = value; }
		}

		/// <summary>Code for maintaining the scheduler data</summary>
		public String ScanScheduleFrequency
		{
			get { return this.scanScheduleFrequency; }
			set { this.scanScheduleFrequency = value; }
		}
		public String ScanSchedPriority
		{
			get { return this.scanSchedPriority; }
			set { this.scanSchedPriority = value; }
		}
		public String ScanCompletionResult
		{
			get { return this.scanCompletionResult; }
			set { this.scanCompletionResult = value; }
		}
		public String ScanPriority
		{
			get { return this.scanPriority; }
			set { this.scanPriority = value; }
		}
		public DateTime ScanSchedTime
		{
			get { return this.scanSchedTime; }
			set { this.scanSchedTime = value; }
		}
		/// <summary>
		/// Returns the stored list itself rather than a copy, so callers that change it also change
		/// what Save writes.
		/// </summary>
		public ArrayList ScanCustomFolders
		{
			get { return this.scanCustomFolders; }
			set { this.scanCustomFolders = value; }
		}

		/// <summary> Access method for the LicenseLastWarnDate  </summary>
		public DateTime LicenseLastWarnDate
		{
			get { return this.licenseLastWarnDate; }
			set { this.licenseLastWarnDate = value; }
		}
		#endregion

	}
}
