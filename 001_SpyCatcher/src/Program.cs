using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using Marshal = System.Runtime.InteropServices.Marshal;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Net;
using System.Timers;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Win32;

using Mideto.ProtectorSvc.Interop;
using Mideto.ProgressDialog.Interop;

namespace SpyCatcher
{
	partial class Program : IDisposable
	{
		#region Delegates

		/// <summary>
		/// Signature used when engine_OnError re-posts itself onto the UI thread through
		/// BeginInvoke.
		/// </summary>
		private delegate void EngineOnErrorDelegate(int errorCode, String description);

		/// <summary>
		/// Public scan event types; ScanFailedEventHandler and ScanStateChangedEventHandler also
		/// serve as the delegate types when their handlers re-post themselves to the UI thread.
		/// </summary>
		public delegate void ScanFailedEventHandler(int errorCode, String reason);
		public delegate void ScanAbortedEventHandler();
		public delegate void ScanCompleteEventHandler();
		public delegate void ScanStateChangedEventHandler(ScanState newState);

		#endregion
		
		#region Constants
		
		/// <summary>
		/// Mask XORed into the packed expiry int by PutOthInfo when writing the mode file, and
		/// removed again by GetOthInfo when reading it.
		/// </summary>
		const int xor = 1234567890;

		// Known application class of first-party applications
		private const uint FirstPartyAppClassId = 42;

		#region Registration Properties

		/// <summary>
		/// Value returned by RegMode; it starts at "0", is replaced from the mode file when the
		/// stored key matches, and becomes "2" after a trial unlock or regModeAttempted (which is
		/// "3") after a retail unlock.
		/// </summary>
		private String regMode = "0";		// "0"->Temp, "1"->Commercial, "2"->Trial
		/// <summary>
		/// Chooses the server path and the response parser that CheckLicense uses: "2" after
		/// CheckLicenseTrial, "3" after CheckLicenseRetail.
		/// </summary>
		private String regModeAttempted = "3";
		/// <summary>
		/// Source of DaysLeft; defaulting to fifteen days ahead means DaysLeft reads 15 until a
		/// license is loaded or unlocked.
		/// </summary>
		private DateTime regExpDate = DateTime.Today.AddDays(15);
		/// <summary>
		/// Placeholders until GetRegInfo or an unlock replaces them; GetRegInfo itself writes
		/// "(none)" before it reads.
		/// </summary>
		private String regEmail = "none";
		private String regOrderNumber = "none";

		#endregion
		
		#endregion
		
		#region Private Fields

		/// <summary>
		/// Set by CheckSuite from the presence of format.dll beside the executable; it switches
		/// license reading to the suite data file and makes DaysLeft one day shorter.
		/// </summary>
		private bool isPartOfSuite = false;
		/// <summary>
		/// Cleared while the console session is disconnected, and ScanFinished shows no results
		/// dialog then.
		/// </summary>
		private bool isActiveUser = true;
		/// <summary>
		/// True once a stored license key has matched this machine's key.
		/// </summary>
		private bool haveInfo = false;
		
		private NotifyGoAwayMgr _notifyGoAwayManager;

		/// <summary>
		/// Set only by the ApplicationExit handler; both waiting threads check it after waking, so
		/// the wake-up signals sent at exit end them instead of opening the window or exiting
		/// again.
		/// </summary>
		private bool quitting = false;

		// App-level vars
		private static Program inst;
		/// <summary>
		/// Named auto-reset event shared by all launches: a later launch sets it, and the waiting
		/// thread in the first instance opens the main window.
		/// </summary>
		private EventWaitHandle spyCatcherEvent;
		private Thread waitsForEvent;
		/// <summary>
		/// Named event that a launch with /q sets to make the running instance call
		/// Application.Exit.
		/// </summary>
		private EventWaitHandle scQuitEvent;
		private Thread waitsForQuit;
		private BackgroundAppContext appContext;
		private LogFile logFile;
		private static MySettings mySettings;
		private System.Timers.Timer schedulingTimer;	// For determining when to kickoff scans, db updates.
		/// <summary>
		/// DateTime.MaxValue when scan scheduling is off.
		/// </summary>
		private DateTime nextScanDate;
		private DateTime nextDbUpdateDate;
		private DateTime nextLogCullDate;
		private DateTime nextDbCompactDate;
		private bool nextDbCompactEnabled;
		private DateTime nextUpgradeCheck;
		private bool nextUpgradeCheckEnabled;
		/// <summary>
		/// Fixed at construction; Scheduler_CalcNextScanDate uses it together with the startup scan
		/// delay.
		/// </summary>
		private readonly DateTime appStartTime = DateTime.Now;
		private MainForm mainForm;
		/// <summary>
		/// Re-entry guard for OpenMainWindow: 1 while a call is in progress, set atomically with
		/// Interlocked.Exchange.
		/// </summary>
		int ignoreOpenMainWindow;
		private ScanResultsDlg scanResultsDlg;
		private DBUpdateMgr dbUpdateMgr;
		/// <summary>
		/// Both flags are cleared before each dispatch and during a recompute, so the 10-second
		/// timer cannot start the same job twice; they are set again once the next date is
		/// computed.
		/// </summary>
		private bool nextScanEnabled = true;
		private bool nextDbUpdateEnabled = true;

		// Protector-level vars
		private Scan scan;
		private DBCompactMgr dbCompactMgr;
		private Engine engine;
		private DefaultBehaviorResponder behaviorResponder;
		private VendorExecResponder vendorExecResponder;
		private KnownAppExecuteResponder knownAppExecResponder;
		private AppClassExecResponder appClassExecResponder;
		private AppClassBehaviorResponder appClassBehaviorResponder;
		private KnownAppBehaviorResponder knownAppBehaviorResponder;
		private VendorBehaviorResponder vendorBehaviorResponder;

		#endregion
		
		#region Constructor, destructor
		
		/// <summary>
		/// Any SCException other than the two used to end a second launch quietly is shown to the
		/// user. Dispose runs only when the constructor succeeded, since inst is assigned only
		/// then.
		/// </summary>
		[STAThread]
		static void Main(String[] args)
		{
			try
			{
				inst = new Program(args);
				inst.Run();
			}
			catch (SCException e)
			{
				// A second launch, or a /q launch with no instance to stop, ends without a
				// message.
				if (e.Error != SCException.ErrorType.InstanceAlreadyRunning && e.Error != SCException.ErrorType.LaunchedToQuit)
					MessageBox.Show("SpyCatcher: " + e.Message);
			}
			catch (System.Exception e)
			{
				MessageBox.Show("System Exception: " + e.Message, "SpyCatcher");
			}
			finally
			{
				if (inst != null)
					inst.Dispose();
			}
		}
		/// <summary>
		/// Decides from the first argument, and from whether the named event already existed,
		/// whether this process becomes the running instance; any other launch signals the running
		/// one and throws to end itself. Only the first instance reaches the end and keeps its
		/// threads, which Run starts later.
		/// </summary>
		private Program(String[] args)
		{
			_notifyGoAwayManager = new NotifyGoAwayMgr();

			String arg = (args.Length > 0) ? args[0] : "";
			bool myEvtExisted;

			// Create event/mutex
			this.spyCatcherEvent = new EventWaitHandle(false, EventResetMode.AutoReset, "Mideto/SpyCatcher", out myEvtExisted);

			// Also create a quit event, for /q option
			this.scQuitEvent = new EventWaitHandle(false, EventResetMode.AutoReset, "Mideto/SCQE");

			// First instance: nothing else is running yet
			if (myEvtExisted)
			{
				// The out flag of the EventWaitHandle constructor is true when this call created
				// the event, so this branch is the first instance. With /q there is no running
				// instance to stop, so both handles are closed and the launch ends quietly.
				if (arg == "/q")
				{
					spyCatcherEvent.Close();
					scQuitEvent.Close();
					throw new SCException(SCException.ErrorType.LaunchedToQuit);
				}

				// Start event-watching thread
				this.waitsForEvent = new Thread(new ThreadStart(waitForEventThreadProc));
				// Threads are created here but started in Run only after setup and the welcome
				// screen, so an early signal waits in the auto-reset event until then.
				this.waitsForQuit = new Thread(new ThreadStart(waitForQuitThreadProc));

				// Unless we were just started by Launchy.exe, signal ourselves
				// that the user wants to activate the SpyCatcher UI.
				if (arg != "/s")
				{
					// Nobody waits on the auto-reset event yet, so it stays signalled, and the
					// wait thread opens the main window as soon as Run starts it.
					this.spyCatcherEvent.Set();
				}
			}
			else
			{
				// Here another instance created the event first. "/u" has no statements of its own
				// and shares the default section, so it also asks for the window.
				switch (arg)
				{
					case "/s":
						// This instance was just started by Launchy.exe; The other one is the one that really
						// cares if the user wants to see the SpyCatcher UI.
						break;
					case "/q":
						// User wants to quit the running instance
						this.scQuitEvent.Set();
						break;
					case "/u":
						// Unlock the product; unused
					default:
						// Another instance is already running.  User probably wants
						// to see the SpyCatcher window, so tell that instance to show it.
						this.spyCatcherEvent.Set();
						break;
				}

				// Thrown on every path of this branch; Main treats it as a silent exit.
				throw new SCException(SCException.ErrorType.InstanceAlreadyRunning);
			}

			// For good looking text boxes
			Application.SetCompatibleTextRenderingDefault(false);
		}
		/// <summary>
		/// The finalizer passes false, so Dispose(bool) releases nothing on that path; handles are
		/// closed only by the explicit Dispose that Main calls.
		/// </summary>
		~Program()
		{
			this.Dispose(false);
		}
		public void Dispose()
		{
			GC.SuppressFinalize(this);
			this.Dispose(true);
		}
		/// <summary>
		/// DeInitProtector nulls the compaction and update managers after disposing them, so on the
		/// normal exit path these null checks skip them.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				spyCatcherEvent.Close();
				scQuitEvent.Close();

				if (appContext != null)
					appContext.Dispose();

				// Clean up the DBCompactMgr
				if (dbCompactMgr != null)
					dbCompactMgr.Dispose();

				// Clean up the UpdateMgr
				if (dbUpdateMgr != null)
					dbUpdateMgr.Dispose();

				_notifyGoAwayManager.Dispose();
			}
		}

		#endregion
		
		#region Private Methods

		/// <summary>
		/// Order matters. Settings come first because InitMode reads warning dates from them, and
		/// the log comes before the engine so InitProtector can log failures. The tray context
		/// comes before the scheduler and the waiting threads because their BeginInvoke calls need
		/// it, and the threads start last so no main window opens over the welcome screen. After
		/// Application.Run returns, the engine objects are released and the settings saved.
		/// </summary>
		private void Run()
		{
			// Init application settings
			InitMySettings();

			// First, deal with the licensing/trial stuff
			if (!InitMode())
			{	// User doesn't want to proceed with SpyCatcher
				// No message loop is running yet, so returning here is what ends the launch; Main
				// then disposes the instance.
				Application.Exit();
				return;
			}

			// Init the log file
			InitLogFile();

			// Create the application context
			appContext = new BackgroundAppContext();

			// Init the Protector engine, scan components
			if (!InitProtector())
			{
				Application.Exit();
				return;
			}

			// Make sure engine stops with desktop session
			appContext.SessionConsoleConnect += new EventHandler(appContext_SessionConsoleConnect);
			// These events let the responders and the scheduler stop while the user's console
			// session is disconnected, and resume on reconnect.
			appContext.SessionConsoleDisconnect += new EventHandler(appContext_SessionConsoleDisconnect);

			// Init the package update/compaction manager
			InitScheduler();

			// Create the taskbar notification (tray) icon
			appContext.CreateIcon();

			// Create the context menu that shows when icon is clicked
			appContext.CreateMenu();

			// Show welcome screen the first time SC is run
			if (MySettings.ShowWelcomeScreen)
			{
				// Suite installs skip the welcome dialog, but the flag is still cleared so it is
				// not offered again.
				if (!IsPartOfSuite)
				{
					WelcomeScreen ws = new WelcomeScreen(); 
					ws.ShowDialog();
				}

				MySettings.ShowWelcomeScreen = false;
				MySettings.Save();
			}

			// Start background event-watching thread
			waitsForEvent.Start();
			// The quit thread calls Application.Exit and the wait thread posts through the tray
			// context, so both start only after that context and the message setup exist.
			waitsForQuit.Start();

			// Show icon
			appContext.ActivateIcon();

			// Handle click of tray icon
			appContext.OpenMainWindow += new EventHandler(appContext_OpenMainWindow);

			// Start the main message pump for the context we created earlier
			Application.Run(appContext);

			// Cleanup stuff
			DeInitProtector();
			// Removing with a new delegate instance works because delegate removal matches on
			// target and method.
			appContext.SessionConsoleConnect -= new EventHandler(appContext_SessionConsoleConnect);
			appContext.SessionConsoleDisconnect -= new EventHandler(appContext_SessionConsoleDisconnect);
			appContext.Dispose();

			if (Program.MySettings != null)
				Program.MySettings.Save();
		}
		/// <summary>
		/// Builds the tooltip from each activity still running, in a fixed order; with a scan and
		/// an update both active, ": Scanning: Updating DB" is appended to the base name. The lock
		/// on appContext serializes callers coming from different threads.
		/// </summary>
		private void SetTrayIconText()
		{
			String text;
			lock (this.appContext)
			{
				text = "SpyCatcher";
				if (this.scan != null && this.scan.StateOfScan != ScanState.Idle)
					text += ": Scanning";
				if (dbUpdateMgr != null && dbUpdateMgr.State != DBUpdateMgr.UpdateState.Idle)
					text += ": Updating DB";
				if (dbCompactMgr != null && dbCompactMgr.IsPacking)
					text += ": Packing DB";

				appContext.StatusText = text;
			}
		}
		/// <summary>
		/// Returns false when the application must not run. Stored info with a matching machine key
		/// and time left returns true, possibly after a renewal warning, while a mismatched key
		/// returns false. An expired license, or no stored info, falls through to the online unlock
		/// dialog, which needs a working connection.
		/// </summary>
		private bool InitMode()
		{
			RegistryKey regKey;
			String mode, status, msg;
			DialogResult res;
			String path;

			CheckSuite();

			bool mustRetryUnlock = false;

			// Check if we are part of the SpyCatcher/GhostSurf Suite
			// If so, and GhostSurf is expired, don't run.
			bool ok = GetRegInfo(out regOrderNumber, out regEmail);
			// Suite install without readable license data: only an expired companion trial in the
			// registry stops startup; anything else, including a missing registry key, lets it
			// run.
			if ((!ok) && IsPartOfSuite)
			{	// Check to see if GS trial expired.  If so, SC's fate is tied to that.
				regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Mideto\GS");
				if (regKey != null)
				{
					mode = (string)regKey.GetValue("Mode");
					status = (string)regKey.GetValue("Status");
					if ((mode != null) && mode == "trial" && status != null && status == "expired")
					{	// Time to go home
						msg = "Your GhostSurf Platinum license has expired.  Click OK to launch the Privacy Control Center for information on extending your license.";
						res = MessageBox.Show(msg, "GhostSurf Platinum", MessageBoxButtons.OKCancel);
						if (res == DialogResult.OK)
						{	// Launch PCC
							path = Path.GetDirectoryName(Application.ExecutablePath);
							path = Path.Combine(path, "Privacy Control Center.exe");
							Process.Start(path);
						}
						return false;
					}
				}
	
				// No problem.  Return true and proceed silently
				return true;
			}
	
			String[] s;
			int[] i;
			if (ok && GetOthInfo(out s, out i))
			{	// Check expiration, key validity
				// The file stores the date parts shifted (month by 3, day by 2, year by 1), and
				// the three lines below undo that. k runs from 1 to 3: i[1] shifts by k+1 = 2,
				// i[2] shifts by 1 before k becomes 2, and i[0] shifts by 3 after ++k. For
				// example, a stored month of 96 gives 12.
				int k = 1;
				i[k] = i[k] >> (k + 1);
				i[2] = i[2] >> k++;
				i[0] = i[0] >> ++k;

				// Generate a good key
				String key = GenLocalKey();

				int j = 0;
				// The array order is month, day, year. Impossible parts make the DateTime
				// constructor throw out of InitMode, and Main then reports the exception.
				regExpDate = new DateTime(i[j + 2], i[j], i[1]);

				// Matches only when the file was written on a machine whose system-drive volume
				// serial gives the same hash.
				if (CompareKeys(key, s[0]))
				{
					haveInfo = true;	// Save off this mode info
					regMode = s[1];

					// Check date
					if (DaysLeft <= 0)
					{	// Already expired; last chance
						DateTime lastWarn = MySettings.LicenseLastWarnDate;
						// A last-warn date at DateTime.MaxValue.Date works as a marker: it refuses
						// an expired license outright here and suppresses renewal warnings below.
						if (lastWarn >= DateTime.MaxValue.Date)
							return false;

						msg = "";

						if (this.IsPartOfSuite)
						{
							msg = "Your GhostSurf Platinum license has expired.  Click OK to launch the Privacy Control Center for information on extending your license.";
							res = MessageBox.Show(msg, "GhostSurf Platinum", MessageBoxButtons.OKCancel);
							if (res == DialogResult.OK)
							{	// Launch PCC
								path = Path.GetDirectoryName(Application.ExecutablePath);
								path = Path.Combine(path, "Privacy Control Center.exe");
								Process.Start(path);
							}
							return false;
						}
						else if (this.RegMode == "0")
						{	// Temp unlock
							// Temporary mode does not set mustRetryUnlock, unlike the trial and
							// paid cases below; every non-suite expired case falls through to the
							// unlock dialog.
							msg = "Your temporary unlock period has expired; you must unlock again now.";
							MessageBox.Show(msg, "SpyCatcher");
						}
						else if (this.RegMode == "2")
						{	// Free trial
							msg = "Your free trial period has expired.  ";
							msg += "To continue using SpyCatcher, you must unlock it with a new or extended license key.";
							MessageBox.Show(msg, "SpyCatcher");
							mustRetryUnlock = true;
						}
						else
						{	// Paid product, just expired
							msg = "Your license has expired.  ";
							msg += "To continue using SpyCatcher, you must unlock it with a new or extended license key.";
							MessageBox.Show(msg, "SpyCatcher");
							mustRetryUnlock = true;
						}
					}
					else if (DaysLeft <= 30)
					{	// Warn to renew
						DateTime lastWarn = MySettings.LicenseLastWarnDate;
						if (lastWarn >= DateTime.MaxValue.Date)
							return true;

						// Warns at most every 7 days, or every 3 in trial mode; for example, a
						// last warning 4 days ago warns again for a trial but not for a paid
						// license.
						int warnDays = 7;
						if (this.RegMode == "2") warnDays = 3;
						DateTime today = DateTime.Now.Date;
						if (today >= lastWarn.AddDays(warnDays))
						{
							msg = "SpyCatcher";
							string msg2;
							if (IsPartOfSuite)
							{
								msg2 = String.Format("Your GhostSurf license will expire in {0} day{1}.", DaysLeft, DaysLeft == 1 ? "" : "s");
								msg2 += "  To purchase an extension, open GhostSurf and launch the Privacy Control Center.";
								msg = "GhostSurf Platinum";
							}
							else if (this.RegMode == "2")
							{
								msg2 = String.Format("You have {0} day{1} left in your SpyCatcher free trial.  ", DaysLeft, DaysLeft == 1 ? "" : "s");
								msg2 += "After that, you will need to purchase a license to continue using it.  To purchase a license, go to the About page.";
							}
							else
							{
								msg2 = String.Format("Your SpyCatcher license will expire in {0} day{1}.", DaysLeft, DaysLeft == 1 ? "" : "s");
								msg2 += "  To purchase an extension, go to the About page.";
							}
							MessageBox.Show(msg2, msg);

							// Recording today restarts the warning interval.
							MySettings.LicenseLastWarnDate = today;
							MySettings.Save();
						}
						return true;
					}
					else
					{	// No problems
						return true;
					}
				}
				else
				{
					// A key from another machine stops startup without offering to unlock.
					MessageBox.Show("License appears to be not valid for this machine.", "SpyCatcher", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
			}

			// Reached when there was no stored info, or it expired in a non-suite install;
			// unlocking needs the server, so no connection ends startup.
			if (!CheckConnection())
			{
				MessageBox.Show("Cannot connect to Brightwave's licensing server.  Please make sure your internet connection is working, and launch SpyCatcher again.", "SpyCatcher");
				return false;
			}

			// mustRetryUnlock is passed as the dialog's constructor argument, and only an OK
			// result lets startup continue.
			UnlockDlg d = new UnlockDlg(mustRetryUnlock);
			DialogResult retval = d.ShowDialog();
			if (retval != DialogResult.OK)
				return false;

			return true;
		}
		/// <summary>
		/// Any error while building or checking the path counts as not being in a suite.
		/// </summary>
		private void CheckSuite()
		{
			try {
				String path = Path.GetDirectoryName(Application.ExecutablePath);
				path = Path.Combine(path, "format.dll");
				isPartOfSuite = File.Exists(path);
			} catch (Exception) { isPartOfSuite = false; }
		}
		/// <summary>
		/// Derives the machine key from the volume serial number of the drive holding
		/// AppDataFolder. The serial is formatted as "dsn: " plus eight lowercase hex digits,
		/// converted character by character to bytes (all ASCII), hashed with MD5, and written as
		/// 32 lowercase hex characters. The same value is stored in the mode file and sent to the
		/// license and upgrade servers, so changing the format invalidates existing licenses.
		/// </summary>
		public static String GenLocalKey()
		{
			String systemDrive = Path.GetPathRoot(AppDataFolder);
			uint serialNumber = 0, maxComponentLength = 0, volumeFlags = 0;
			Win32Api.GetVolumeInformation(systemDrive, IntPtr.Zero, 0, ref serialNumber, ref maxComponentLength, ref volumeFlags, IntPtr.Zero, 0);
			String sn = String.Format("dsn: {0:x8}", serialNumber);

			byte[] toHash = new byte[sn.Length];
			int j = 0;
			foreach (char c in sn)
				toHash[j++] = Convert.ToByte(c);

			MD5 md5 = new MD5CryptoServiceProvider();
			byte[] hash = md5.ComputeHash(toHash);
			String str = "";
			foreach (byte b in hash) 
			{
				String st = String.Format("{0:x2}", b);
				str += st;
			}
			
			return str;
		}
		/// <summary>
		/// Same suite decoding as in InitMode but without any prompts. It only updates the
		/// registration fields and expiry, and leaves haveInfo and regMode unchanged when the keys
		/// differ.
		/// </summary>
		public void RefreshRegOthInfo_S()
		{	// Refreshes registration, other info for retrieval delayed by suite installation
			if (!IsPartOfSuite)
				return;

			String[] s;
			int[] i;
			if (GetRegInfo_S(out regOrderNumber, out regEmail) && GetOthInfo_S(out s, out i))
			{	// Check expiration, key validity
				// Same unshifting as in InitMode: day by 2, year by 1, month by 3.
				int k = 1;
				i[k] = i[k] >> (k + 1);
				i[2] = i[2] >> k++;
				i[0] = i[0] >> ++k;

				// Generate a good key
				String key = GenLocalKey();

				int j = 0;
				regExpDate = new DateTime(i[j + 2], i[j], i[1]);

				if (CompareKeys(key, s[0]))
				{
					haveInfo = true;	// Save off this mode info
					regMode = s[1];
				}
			}
		}
		/// <summary>
		/// Reads two length-prefixed UTF-8 strings, order number then email, from sc5.lic in
		/// AppDataFolder. A missing file returns false with both set to "(none)"; a read error also
		/// returns false, but may leave an order number that was already read.
		/// </summary>
		private bool GetRegInfo(out String orderNum, out String email)
		{
			if (IsPartOfSuite)
				return GetRegInfo_S(out orderNum, out email);

			bool ret = false;
			orderNum = "(none)";
			email = "(none)";

			FileStream strm = null;
			BinaryReader inp = null;

			try
			{	// First look at existing settings file
				String path = Path.Combine(AppDataFolder, "sc5.lic");
				if (!File.Exists(path)) return ret;

				strm = File.Open(path, FileMode.Open, FileAccess.Read);
				inp = new BinaryReader(strm, Encoding.UTF8);

				orderNum = inp.ReadString();
				email = inp.ReadString();
				ret = true;
			}
			catch (System.Exception) {}
			finally
			{
				// Closing the reader also closes the stream, so the stream is closed directly only
				// when the reader was never created.
				if (inp != null)
					inp.Close();
				else if (strm != null)
					strm.Close();
			}
			return ret;
		}
		/// <summary>
		/// Reads the order number and email from the suite's datapl.dat. Format1 must return 0 for
		/// the file path before the other calls are made. Format5 fills a fixed 128-byte buffer
		/// with the ANSI order number, and Format6 is first called with no buffer to learn the size
		/// it needs. The result is true only when the sized Format6 call succeeds.
		/// </summary>
		private bool GetRegInfo_S(out String orderNum, out String email)
		{
			orderNum = "(none)";
			email = "(none)";
			if (!IsPartOfSuite)
				return false;

			bool success = false;
			IntPtr buf = IntPtr.Zero;

			try
			{	// First look at existing settings file
				// GetDirectoryName goes up one level from AppDataFolder, so the file is looked up
				// in a sibling product folder under the same parent.
				String path = Path.GetDirectoryName(AppDataFolder);
				path = Path.Combine(path, @"GhostSurf"+Path.DirectorySeparatorChar+"3.0"+Path.DirectorySeparatorChar+"datapl.dat");
				uint ret = GSLicense.Format1(path);
				if (ret != 0) return false;

				// First go after the order number
				int bufSz = 128;
				uint sent = 0;
				buf = Marshal.AllocHGlobal(bufSz);
				if (!GSLicense.Format5(buf, (uint)bufSz, ref sent))
					return false;
				orderNum = Marshal.PtrToStringAnsi(buf);
				Marshal.FreeHGlobal(buf);
				buf = IntPtr.Zero;

				// Now get email
				if (!GSLicense.Format6(IntPtr.Zero, 0, ref sent))
				{	// sent now contains required size of buffer
					buf = Marshal.AllocHGlobal((int)sent);
					if (GSLicense.Format6(buf, sent, ref sent))
					{
						email = Marshal.PtrToStringAnsi(buf);
						success = true;
					}

					Marshal.FreeHGlobal(buf);
					buf = IntPtr.Zero;
				}
			}
			catch (System.Exception) 
			{
				if (buf != IntPtr.Zero)
					Marshal.FreeHGlobal(buf);
			}
			return success;
		}
		/// <summary>
		/// Null or empty keys never match, so two unset keys cannot compare equal; otherwise this
		/// is an exact ordinal comparison.
		/// </summary>
		private bool CompareKeys(String key1, String key2)
		{
			if (String.IsNullOrEmpty(key1) || String.IsNullOrEmpty(key2))
				return false;

			if (key1 != key2)
				return false;

			return true;
		}
		/// <summary>
		/// Reads sc5.001: a string (the mode), an int holding the packed expiry XORed with xor, and
		/// a string (the machine key), returned as s[1], i and s[0]. After the XOR the masks take
		/// bits 0-6 for the day field, bits 8-22 for the year field and bits 24-30 for the month
		/// field. j steps through 0, 1 and 3, so the shifts are 0, 8 and 3&lt;&lt;3 = 24.
		/// </summary>
		private bool GetOthInfo(out String[] s, out int[] i)
		{
			if (IsPartOfSuite)
				return GetOthInfo_S(out s, out i);

			bool ret = false;

			s = new String[2];
			i = new int[3];
			ret = false;
			// Defaults returned when the file is missing: mode "1" and an empty key, which
			// CompareKeys never accepts.
			s[1] = "1";
			s[0] = "";
			String path = Path.Combine(AppDataFolder, "sc5.001");

			// First look at existing settings file
			if (!File.Exists(path))
				return ret;

			FileStream strm = null;
			BinaryReader inp = null;
			try
			{	
				strm = File.Open(path, FileMode.Open, FileAccess.Read);
				inp = new BinaryReader(strm, Encoding.UTF8);

				s[1] = inp.ReadString();
				int val = inp.ReadInt32();
				val = val ^ xor;
				int j = 0;
				i[1] = (val & 0x0000007f) >> j++;
				i[2] = (val & 0x007fff00) >> (8 * j++); ++j;
				i[0] = (val & 0x7f000000) >> (j << j);
				s[0] = inp.ReadString();
				ret = true;
			}
			catch (System.Exception e)
			{
				// Unlike GetRegInfo, a read failure here is shown to the user.
				MessageBox.Show("Error reading license info: " + e.Message, "SpyCatcher");
			}
			finally
			{
				if (inp != null)
					inp.Close();
				else if (strm != null)
					strm.Close();
			}
			return ret;
		}
		/// <summary>
		/// Builds the mode data from the suite file instead. The key is generated on this machine,
		/// so it equals what InitMode generates; the mode is "3"; and the expiry comes from Format2
		/// as an OLE Automation date.
		/// </summary>
		private bool GetOthInfo_S(out String[] s, out int[] i)
		{
			s = new String[2];
			s[0] = "";
			s[1] = "";
			i = new int[3];

			if (!IsPartOfSuite)
				return false;

			bool success = false;
			try
			{	// Mode info should be in datapl.dat in format.dll directory
				s[0] = GenLocalKey();
				s[1] = "3";

				String path = Path.GetDirectoryName(AppDataFolder);
				path = Path.Combine(path, @"GhostSurf"+Path.DirectorySeparatorChar+"3.0"+Path.DirectorySeparatorChar+"datapl.dat");
				uint ret = GSLicense.Format1(path);
				if (ret != 0)
					return false;
					
				double d = GSLicense.Format2();
				DateTime dt = DateTime.FromOADate(d);
				// Month<<3, Day<<2 and Year<<1 in slots 0, 1 and 2, which is the layout InitMode
				// unshifts after reading the mode file.
				i[0] = dt.Month << 3;
				i[1] = dt.Day << 2;
				i[2] = dt.Year << 1;
				success = true;
			}
			catch (System.Exception) 
			{}
			return success;
		}
		/// <summary>
		/// Writes sc5.lic in the format GetRegInfo reads, replacing any existing file and applying
		/// the access rule from OSUtils.EveryoneAllowFullControl. Nulls are written as empty
		/// strings, and any failure is swallowed.
		/// </summary>
		public static void PutRegInfo(String orderNum, String email)
		{
			FileStream strm = null;
			BinaryWriter output = null;

			try
			{	// Security descriptor for file
				String path = Path.Combine(AppDataFolder, "sc5.lic");
				strm = new FileStream(path, FileMode.Create, FileSystemRights.FullControl, FileShare.None, 512, FileOptions.None, OSUtils.EveryoneAllowFullControl());
				output = new BinaryWriter(strm, Encoding.UTF8);
				if (orderNum == null)
					orderNum = "";
				output.Write(orderNum);
				if (email == null)
					email = "";
				output.Write(email);
			}
			catch (System.Exception) {}
			finally
			{
				if (output != null)
					output.Close();
				else if (strm != null)
					strm.Close();
			}
		}
		/// <summary>
		/// Packs the three pre-shifted date parts from SaveIt into one int. The j arithmetic gives
		/// shifts of 0, 8 and 24: j &gt;&gt; j++ is 1 &gt;&gt; 1 = 0 and leaves j at 2, ++j makes 1
		/// &lt;&lt; 3 = 8, and j &lt;&lt; j is then 3 &lt;&lt; 3 = 24. Day 20 arrives as 80 and
		/// stays in bits 0-6, and month 12 arrives as 96 and is moved up by 24. SaveIt passes the
		/// mode in s[0] and the key in s[1], and GetOthInfo reads them back into the opposite
		/// slots.
		/// </summary>
		public static void PutOthInfo(String[] s, int[] i)
		{
			int j = 1;
			int val = (i[2] << (j >> j++));

			BinaryWriter output = null;
			FileStream strm = null;
			
			try
			{				
				val = val + (i[0] << (1 << ++j));

				// Security descriptor for file
				String path = Path.Combine(AppDataFolder, "sc5.001");
				strm = new FileStream(path, FileMode.Create, FileSystemRights.FullControl, FileShare.None, 512, FileOptions.None, OSUtils.EveryoneAllowFullControl());

				val = val + (i[1] << (j << j));
				output = new BinaryWriter(strm, Encoding.UTF8);
				output.Write(s[0]);
				val = val ^ xor;
				output.Write(val);
				output.Write(s[1]);
			}
			catch (System.Exception) {}
			finally
			{
				if (output != null)
					output.Close();
				else if (strm != null)
					strm.Close();
			}
		}
		/// <summary>
		/// Reports online if either the licensing site or a public site answers, so a licensing
		/// host that is down does not by itself count as no connection.
		/// </summary>
		public static bool CheckConnection()
		{
			if (CheckConnection("http://www.brightwave.example")) return true;
			if (CheckConnection("http://www.microsoft.com")) return true;
			return false;
		}
		/// <summary>
		/// Any failure, web or otherwise, gives false; the response stream is closed without being
		/// read.
		/// </summary>
		public static bool CheckConnection(string url)
		{
			WebClient client = null;

			try
			{
				client = new WebClient();
				try
				{
					client.OpenRead(url).Close();
					return true;
				}
				catch (WebException)
				{
					return false;
				}
			}
			catch (System.Exception)
			{
				return false;
			}
		}
		/// <summary>
		/// Sets regModeAttempted before CheckLicense, which uses it to pick the trial server path
		/// and ProcResp2.
		/// </summary>
		public bool CheckLicenseTrial(String orderNum, String email, String optIn)
		{
			regModeAttempted = "2";
			return CheckLicense(orderNum, email, optIn);
		}
		/// <summary>
		/// Retries with a new order number while keeping the current email. LookupLicense
		/// overwrites the order number and an error reply zeroes the days, so both are put back
		/// when the attempt fails. The days are restored through the DaysLeft setter, which counts
		/// from today.
		/// </summary>
		public bool CheckLicenseRetail(String orderNum)
		{
			String saveOrderNum = regOrderNumber;
			int saveDaysLeft = DaysLeft;
			bool ok = CheckLicenseRetail(orderNum, RegEmail, "");
			if (!ok)
			{	// Could be trial mode, in which case these would be gone
				regOrderNumber = saveOrderNum;
				DaysLeft = saveDaysLeft;
			}
			return ok;
		}
		public bool CheckLicenseRetail(String orderNum, String email, String optIn)
		{
			regModeAttempted = "3";
			return CheckLicense(orderNum, email, optIn);
		}
		/// <summary>
		/// A successful lookup returns whatever ProcessResponse decides. Network errors other than
		/// a failed name lookup, and any other exception (including those ProcessResponse throws
		/// for blank or unexpected replies), grant a grace period instead. A trial attempt then
		/// switches to mode "2" with at least 15 days. A retail attempt keeps the current mode with
		/// at least 14 days after a web error, or at least 17 after another error. Grace results
		/// are saved with SaveIt and reported in one message.
		/// </summary>
		private bool CheckLicense(String orderNum, String email, String optIn)
		{
			String msg = null;
			bool res = false;
			try
			{	// Build hash to look up license
				String hash = GenLocalKey();
				String lic = LookupLicense(orderNum, email, optIn, hash);
				return ProcessResponse(lic);
			}
			catch (WebException p)
			{	// Setup user in free mode
				// A failed name lookup means no connection at all, so the user is told to retry
				// and nothing is saved.
				switch (p.Status)
				{
					case WebExceptionStatus.NameResolutionFailure:
						msg = "Cannot connect to Brightwave's licensing server: " + p.Message + "  Please make sure your internet connection is working, and try again.";
						MessageBox.Show(msg, "SpyCatcher");
						return false;

					default:
						if (regModeAttempted == "2")
						{	
							regMode = "2";
							if (DaysLeft < 15)
								DaysLeft = 15;
							msg = String.Format("Thank you for trying SpyCatcher!  This trial version will be valid for {0} days.", DaysLeft);
						}
						else
						{
							if (DaysLeft < 14)
								DaysLeft = 14;
							msg = "Problem contacting Brightwave's licensing server: " + p.Message;
						}
						res = true;
						break;
				}
			}
			catch (System.Exception e)
			{
				msg = "Problem attempting to get license information: " + e.Message;
				if (regModeAttempted == "2")
				{	
					regMode = "2";
					if (DaysLeft < 15)
						DaysLeft = 15;
					res = true;
				}
				else
				{
					if (DaysLeft < 17)
						DaysLeft = 17;
					res = true;
				}
			}

			// In temporary mode the message adds when another unlock will be required; for
			// example, a retail web error with fewer than 14 days left raises it to 14 and says
			// so.
			if (res && RegMode == "0")
			{
				if (msg == null) msg = "";
				msg += String.Format("  SpyCatcher will be allowed to run for now, but you will be required to unlock the product again in {0} days.", DaysLeft);
			}

			SaveIt();
			if (msg != null)
				MessageBox.Show(msg, "SpyCatcher");
			return res;
		}
		/// <summary>
		/// Stores the order number and email before the request, so they stay set even when the
		/// request fails. The server receives the product family, version, order number, email, the
		/// optional opt-in value and the machine key, and replies with a comma-separated status
		/// line.
		/// </summary>
		private String LookupLicense(String orderNum, String emailAddr, String wantEmail, String hash)
		{
			RegOrderNumber = orderNum;
			RegEmail = emailAddr;

			WebClient c = new WebClient();
			c.QueryString.Add("productFamily", "SpyCatcher");
			c.QueryString.Add("version", Application.ProductVersion);
			c.QueryString.Add("orderNumber", orderNum);
			c.QueryString.Add("email", emailAddr);
			if (!String.IsNullOrEmpty(wantEmail))
				c.QueryString.Add("optIn", wantEmail);
			c.QueryString.Add("hash", hash);

			String resp;
			if (regModeAttempted == "2")
				resp = c.DownloadString("http://data.brightwave.example:8080/ldb3/query3trial");
			else
				resp = c.DownloadString("http://data.brightwave.example:8080/ldb3/query3");
			return resp;
		}
		/// <summary>
		/// A blank reply throws, so that CheckLicense treats it like a server error. On success the
		/// mode becomes "2" for a trial or regModeAttempted otherwise. SaveIt runs only when the
		/// parser left save true, which happens for status 0 with days remaining.
		/// </summary>
		private bool ProcessResponse(String resp)
		{
			if (String.IsNullOrEmpty(resp))
				throw new System.Exception("Blank response received from server.");

			bool ok = true;
			bool save;
			String msg;

			if (regModeAttempted == "2")
			{
				ok = ProcResp2(resp, out msg, out save);
				if (ok)
					regMode = "2";	// User must have specified valid info to convert to trial mode
			}
			else
			{
				ok = ProcResp(resp, out msg, out save);
				if (ok)
					regMode = regModeAttempted;
			}

			if (save)
				SaveIt();

			if (!String.IsNullOrEmpty(msg))
				MessageBox.Show(msg, "SpyCatcher");
			return ok;
		}
		/// <summary>
		/// Status 0 means success: tokens[2] is an expiry date, and when it is missing or
		/// unparsable, tokens[1] is the day count instead. For example, "0,365" sets 365 days,
		/// while "0" alone fails on tokens[1] and the catch grants 367 days. A result of zero or
		/// fewer days is reported as expired. Statuses 1, 2, 3 and 5 fail with zero days and
		/// nothing saved; 4, 6 and anything else throw to CheckLicense.
		/// </summary>
		private bool ProcResp(String resp, out String msg, out bool save)
		{
			bool ok = true;
			save = true;
			msg = "";

			String[] tokens = resp.Split(',');
			switch (tokens[0])
			{
				case "0":
					// Success
					try
					{
						// FromSqlDate writes regExpDate even when it fails (setting it to
						// yesterday), so the day-count fallback has to come after it.
						if (tokens.Length < 3 || !FromSqlDate(tokens[2], out regExpDate))
						{
							DaysLeft = Int32.Parse(tokens[1]);
						}
						if (DaysLeft <= 0)
						{	// Expired
							DaysLeft = 0;
							msg = String.Format("The license for order number \"{0}\" has expired.", RegOrderNumber);
							ok = false;
							save = false;
						}
						else
						{
							msg = String.Format("SpyCatcher has been successfully unlocked.  Your license is valid for {0} days.", DaysLeft);
						}
					}
					catch (System.Exception)
					{
						if (DaysLeft < 367)
							DaysLeft = 367;
						msg = String.Format("SpyCatcher has been successfully unlocked.  Your license is valid for {0} days.", DaysLeft);
					}
					break;
				case "1":	// Invalid order number
					DaysLeft = 0;
					msg = String.Format("Invalid order number: \"{0}\" was not found in the database.", RegOrderNumber);
					ok = false;
					save = false;
					break;
				case "2":	// Expired
					DaysLeft = 0;
					msg = String.Format("The license for order number \"{0}\" has expired.", RegOrderNumber);
					ok = false;
					save = false;
					break;
				case "3":	// Already activated on more systems than allowed
					DaysLeft = 0;
					msg = "No more products can be unlocked with this license.";
					ok = false;
					save = false;
					break;
				case "5":
					DaysLeft = 0;
					msg = "Cannot unlock product.  ";
					if (tokens.Length > 1)
						msg += tokens[1];
					ok = false;
					save = false;
					break;

				case "4":
				case "6":
				default:	// Unrecognized
					msg = "Unexpected response received from server: " + tokens[0];
					if (tokens.Length > 1)
						msg += ", " + tokens[1];
					throw new System.Exception(msg);
			}
			return ok;
		}
		/// <summary>
		/// Trial replies: status 0 uses the date in tokens[2] only when there are at least four
		/// tokens, and then also takes the trial order number from tokens[3]. With fewer tokens or
		/// a bad date, the day count in tokens[1] is used and the order number stays as sent.
		/// Status 4 leaves the days unchanged, unlike the other failures. Unknown statuses throw,
		/// which CheckLicense turns into a trial of at least 15 days.
		/// </summary>
		private bool ProcResp2(String resp, out String msg, out bool save)
		{
			bool ok = true;
			save = true;
			msg = "";

			String[] tokens = resp.Split(',');
			switch (tokens[0])
			{
				case "0":
					// Success
					try
					{
						if (tokens.Length < 4 || !FromSqlDate(tokens[2], out regExpDate))
						{
							DaysLeft = Int32.Parse(tokens[1]);
						}
						else
						{
							regOrderNumber = tokens[3].Trim();
						}
						if (DaysLeft <= 0)
						{
							ok = false;
							save = false;
							msg = "This trial license has expired.";
						}
						else
						{
							msg = String.Format("SpyCatcher has been successfully unlocked for a trial period of {0} days.", DaysLeft);
						}
					}
					catch (System.Exception)
					{
						if (DaysLeft < 15)
							DaysLeft = 15;
						msg = String.Format("SpyCatcher has been successfully unlocked.  for a trial period of {0} days.", DaysLeft);
					}
					break;
				case "1":	// Trial already used on this machine
					DaysLeft = 0;
					// An empty purchase URL setting falls back to the fixed web address already in
					// the message.
					String purchaseUrl = Properties.Settings.Default.purchaseLicenseUrl;
					msg = "A trial license has already been used on this machine.  To unlock SpyCatcher, you must purchase a new license from ";
					if (String.IsNullOrEmpty(purchaseUrl))
					{
						msg += "www.brightwave.example.";
					}
					else
					{
						msg += purchaseUrl;
					}
					ok = false;
					save = false;
					break;
				case "2":	// Bad e-mail address
					DaysLeft = 0;
					msg = "The e-mail address you entered is not valid.  To enable your trial, you must supply a valid e-mail address when you unlock.";
					ok = false;
					save = false;
					break;
				case "3":	// Something else
					DaysLeft = 0;
					msg = "Cannot unlock product.  ";
					if (tokens.Length > 1)
						msg += tokens[1];
					ok = false;
					save = false;
					break;
				case "4":	// Unrecognized order number
					msg = "The order number you entered is not recognized.  If you have a trial code, please enter it again.  Otherwise, please leave the order number blank.";
					ok = false;
					save = false;
					break;
				default:
					msg = "Unexpected response received from server: " + tokens[0];
					if (tokens.Length > 1)
						msg += ", " + tokens[1];
					throw new System.Exception(msg);
			}
			return ok;
		}
		/// <summary>
		/// Accepts three dash-separated integers, year first, after trimming. Anything else,
		/// including an impossible day, returns false with the date set to yesterday, so DaysLeft
		/// then reads 0.
		/// </summary>
		private bool FromSqlDate(String sqlDate, out DateTime date)
		{
			date = DateTime.Today.AddDays(-1);
			if (String.IsNullOrEmpty(sqlDate))
				return false;

			String t = sqlDate.Trim();
			String[] tokens = t.Split('-');
			if (tokens.Length != 3) return false;

			try
			{
				date = new DateTime(Int32.Parse(tokens[0]), Int32.Parse(tokens[1]), Int32.Parse(tokens[2]));
				return true;
			}
			catch (System.Exception)
			{ }
			return false;
		}
		/// <summary>
		/// Writes both license files from the current fields. The date parts are shifted into the
		/// slots PutOthInfo expects: k goes 1, 2, 3, giving year&lt;&lt;1 in i[0], day&lt;&lt;2 in
		/// i[2] and month&lt;&lt;3 in i[1], so day 20 is stored as 80. The mode goes in s[0] and a
		/// freshly generated key in s[1]; failures are ignored.
		/// </summary>
		private void SaveIt()
		{
			try
			{
				PutRegInfo(RegOrderNumber, RegEmail);

				int[] i = new int[3];
				int k = 1;
				i[0] = regExpDate.Year << k;
				i[2] = regExpDate.Day << ++k;
				i[1] = regExpDate.Month << ++k;
		
				String[] s = new String[2];
				s[0] = RegMode;
				s[1] = GenLocalKey();
				PutOthInfo(s , i);
			}
			catch (System.Exception)
			{ }
		}
		#endregion
		
		#region Private Properties

		/// <summary>
		/// Whole days from today to regExpDate, clamped at 0, with suite installs subtracting one
		/// more. The setter stores an expiry relative to today, and for zero or less uses yesterday
		/// so the getter reads 0. For example, setting 15 reads back 15 outside a suite and 14
		/// inside one.
		/// </summary>
		public int DaysLeft
		{
			get
			{
				TimeSpan diff = regExpDate - DateTime.Today;
				int days = diff.Days;
				if (isPartOfSuite)
					--days;	// to account for differences in time zones
				if (days < 0) days = 0;
				return days;
			}
			set
			{
				if (value <= 0)
					regExpDate = DateTime.Today.AddDays(-1);
				else
					regExpDate = DateTime.Today.AddDays(value);
			}
		}

		public String RegOrderNumber
		{
			set { regOrderNumber = value; }
			get { return regOrderNumber; }
		}

		public String RegEmail
		{
			get { return regEmail; }
			set { regEmail = value; }
		}

		public String RegMode
		{
			get { return regMode; }
		}

		public bool IsPartOfSuite
		{
			get { return isPartOfSuite; }
		}

		public bool HaveInfo
		{
			get { return haveInfo; }
		}

		public NotifyGoAwayMgr NotifyGoAwayManager
		{
			get { return _notifyGoAwayManager; }
		}

		#endregion
		
		#region Log File

		/// <summary>
		/// LogFileLastCull is reset to now at every start, and InitScheduler runs after this, so
		/// the first cull is placed a week after startup. A failure is shown but not fatal, and
		/// logFile then stays null.
		/// </summary>
		private void InitLogFile()
		{
			try
			{
				String relPath = Properties.Settings.Default.logFileRelativePath;
				String path = Path.Combine(Program.AppDataFolder, relPath);
				logFile = new LogFile(path);

				Program.MySettings.LogFileLastCull = DateTime.Now;
				Program.MySettings.Save();
			}
			catch (System.Exception e)
			{
				MessageBox.Show("Error creating log file: " + e.Message, "SpyCatcher");
			}
		}
		
		#endregion
		
		#region Settings

		/// <summary>
		/// Loads the shared settings file from AppDataFolder; if that fails, defaults are used and
		/// the user is told. The MySettings property also calls this lazily while the field is
		/// null.
		/// </summary>
		private static void InitMySettings()
		{
			try
			{
				String path = Path.Combine(AppDataFolder, "SpyCatcher.exe.settings");
				mySettings = new MySettings(path);
			}
			catch (System.Exception e)
			{
				mySettings = new MySettings();
				MessageBox.Show("Error creating or loading Settings file: " + e.Message + "  Using Defaults.", "SpyCatcher");
			}
		}

		#endregion

		#region Event-watching thread

		/// <summary>
		/// Runs on its own thread for the life of the instance. Each signal of the named event,
		/// from this launch's constructor or from later launches, opens the main window on the UI
		/// thread. The ApplicationExit subscription sets quitting and wakes this thread so the loop
		/// ends; it is a foreground thread, so without that wake-up the process would not end.
		/// </summary>
		private void waitForEventThreadProc()
		{
			if (this.spyCatcherEvent == null)
			{
				throw new SCException("WaitForEventThreadProc(): Event is null.");
			}

			Application.ApplicationExit += new EventHandler(this.Application_ApplicationExit);

			try
			{
				while (!quitting)
				{
					this.spyCatcherEvent.WaitOne();
					
					// Checked again after waking because the exit handler uses the same event to
					// release this thread.
					if (!this.quitting)
					{
						if (InvokeRequired)
						{
							BeginInvoke(new MethodInvoker(OpenMainWindow), null);
						}
						else
						{
							this.OpenMainWindow();
						}
					}
				}
			}
			catch (System.Exception e)
			{
				MessageBox.Show("Exception in Wait Thread: " + e.Message, "SpyCatcher");
			}
		}

		/// <summary>
		/// quitting is set before signalling, so both waiting threads see it when they wake and
		/// return.
		/// </summary>
		private void Application_ApplicationExit(Object sender, EventArgs e)
		{
			quitting = true;

			if (this.spyCatcherEvent != null)
			{
				this.spyCatcherEvent.Set();
			}
			
			if (this.scQuitEvent != null)
			{
				this.scQuitEvent.Set();
			}
		}
		
		/// <summary>
		/// Waits once. A /q launch makes it end the application, while the signal sent at exit
		/// finds quitting already set and just lets the thread return.
		/// </summary>
		private void waitForQuitThreadProc()
		{
			if (this.scQuitEvent == null)
				return;

			// Wait until we're told to quit
			this.scQuitEvent.WaitOne();
				
			if (!this.quitting)
			{	// Request to close
				Application.Exit();
			}
			return;
		}

		#endregion
		
		#region Main Form handling

		/// <summary>
		/// Tray clicks may arrive off the UI thread, so they are re-posted there.
		/// </summary>
		private void appContext_OpenMainWindow(object sender, EventArgs e)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(OpenMainWindow), null);
				return;
			}

			this.OpenMainWindow();
			return;
		}

		/// <summary>
		/// Creates the main form on first use and reuses it until it closes, restoring it from
		/// minimized and bringing it forward. The Interlocked flag drops a call that arrives while
		/// another is still running, and the flag is cleared after the try whether or not an error
		/// was handled.
		/// </summary>
		public void OpenMainWindow()
		{
			// We don't want to create more than one of these in case the user
			//	 clicks the tray icon a couple of times rapidly.
			if (System.Threading.Interlocked.Exchange(ref ignoreOpenMainWindow, 1) != 0)
			    return;
			
			Cursor saveCursor = Cursor.Current;
			try
			{
				if (this.mainForm == null)
				{
					Cursor.Current = Cursors.AppStarting;

					this.mainForm = new MainForm();
					this.mainForm.FormClosed += new FormClosedEventHandler(this.mainForm_FormClosed);
					
					Cursor.Current = saveCursor;
				}
				
				this.mainForm.Show();
				
				if (this.mainForm.WindowState == FormWindowState.Minimized)
					this.mainForm.WindowState = FormWindowState.Normal;
				
				this.mainForm.Activate();
			}
			catch (System.Exception e)
			{
				Cursor.Current = saveCursor;

				LogEntry le = new LogEntry(LogEntry.EntryType.Error, "Couldn't open Main Window.  " + e.Message);
				LogFile.Write(le);
				MessageBox.Show("SpyCatcher error: " + e.ToString(), "SpyCatcher");
			}
			
			ignoreOpenMainWindow = 0;
		}
		
		/// <summary>
		/// Dropping the reference makes the next OpenMainWindow build a new form, since a closed
		/// form cannot be shown again.
		/// </summary>
		private void mainForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			this.mainForm = null;
		}

		#endregion

		#region Scheduling

		// Scan, DB Update, other scheduling logic
		private void InitScheduler()
		{
			// Computes every next-run time from the dates saved in settings, then starts a
			// 10-second System.Timers.Timer whose Elapsed event runs on a thread-pool thread.
			// Overdue jobs do not run at once: a missed log cull is set 15 minutes out and a
			// missed compaction 5 minutes out. Session reconnect calls this again after
			// DeinitScheduler has disposed the old timer.
			DateTime scanAttempt = MySettings.ScanLastScanAttempt;
			Scheduler_CalcNextScanDate(scanAttempt);

			DateTime dbUpdateAttempt = MySettings.DbUpdateLastAttempt;
			Scheduler_CalcNextDbUpdateDate(dbUpdateAttempt);

			// See if there's a Log file cleanup to do
			DateTime lastCull = MySettings.LogFileLastCull;
			// For example, a last cull 10 days ago is overdue, so the cull moves to 15 minutes
			// from now.
			nextLogCullDate = lastCull.AddDays(7d);
			if (DateTime.Now >= nextLogCullDate)
				nextLogCullDate = DateTime.Now.AddMinutes(15d);

			// DB compaction
			DateTime lastCompact = MySettings.DbCompactLastAttempt;
			nextDbCompactDate = lastCompact.AddDays(1d);
			if (DateTime.Now >= nextDbCompactDate)
				nextDbCompactDate = DateTime.Now.AddMinutes(5d);
			nextDbCompactEnabled = true;

			nextUpgradeCheckEnabled = AutoUpdateApp;
			// The first upgrade check waits the configured delay after start, regardless of when
			// the last check happened.
			nextUpgradeCheck = DateTime.Now.AddMinutes(Properties.Settings.Default.upgradeCheckDelayMinutes);

			// Timer for scheduling task
			this.schedulingTimer = new System.Timers.Timer(10000);
			this.schedulingTimer.Elapsed += new ElapsedEventHandler(this.schedulingTimer_Elapsed);
			this.schedulingTimer.Enabled = true;
		}
		private void DeinitScheduler()
		{
			if (this.schedulingTimer != null)
			{
				this.schedulingTimer.Dispose();
				this.schedulingTimer = null;
			}
		}
		/// <summary>
		/// Static entry point for other classes after the schedule settings change. It recomputes
		/// from the last scan attempt and does nothing before the instance exists.
		/// </summary>
		public static void Scheduler_CalcNextScanDate()
		{
			if (Program.inst == null) return;

			DateTime dt = MySettings.ScanLastScanAttempt;
			Program.inst.Scheduler_CalcNextScanDate(dt);
		}
		/// <summary>
		/// Only the time-of-day part of timeOfDay is used. If no scan has run, the next scan is
		/// today when that time is still ahead, else tomorrow; for example, 14:00 checked at 15:30
		/// gives tomorrow at 14:00. Otherwise it is the day after the last scan at that time, which
		/// can already be past after a long gap, and then the timer starts the scan on its next
		/// tick.
		/// </summary>
		private DateTime GetNextDailyScanTime(DateTime timeOfDay, DateTime lastScan, DateTime now)
		{
			DateTime next;
			if (lastScan == DateTime.MinValue)
			{	// Never run; today at time given, else tomorrow
				if (timeOfDay.TimeOfDay > now.TimeOfDay)
					next = now.Date + timeOfDay.TimeOfDay;
				else
					next = now.Date.AddDays(1) + timeOfDay.TimeOfDay;
			}
			else
			{	// Last run date string in tomorrow, use given time
				next = lastScan.Date.AddDays(1);
				next = next + timeOfDay.TimeOfDay;
			}
			return next;
		}
		/// <summary>
		/// Targets the first of a month. If no scan has run and today is the 1st, the scan is today
		/// when the time is still ahead, else on the 1st of next month. On any other day, for
		/// example the 17th, subtracting 16 days gives the 1st of this month and one more month
		/// gives the next 1st. After a scan, the target is the 1st of the month following the last
		/// scan.
		/// </summary>
		private DateTime GetNextMonthlyScanTime(DateTime timeOfDay, DateTime lastScan, DateTime now)
		{
			DateTime next;
			if (lastScan == DateTime.MinValue)
			{	// Never run
				if (now.Day == 1)
				{	// Today at time given, else first of next month
					if (timeOfDay.TimeOfDay > now.TimeOfDay)
						next = now.Date + timeOfDay.TimeOfDay;
					else
						next = now.Date.AddMonths(1) + timeOfDay.TimeOfDay;
				}
				else
				{	// First of next month at time given
					next = now.Date;
					next = next.AddDays(-(now.Day-1));
					next = next.AddMonths(1);
					next = next + timeOfDay.TimeOfDay;
				}
			}
			else
			{	// Last run date string in first of next month, use given time
				next = lastScan.Date.AddDays(-(lastScan.Day-1)).AddMonths(1);
				next = next + timeOfDay.TimeOfDay;
			}
			return next;
		}
		/// <summary>
		/// If no scan has run and today is the target weekday, the scan is today when the time is
		/// still ahead, else a week later. Otherwise it steps one day at a time, from tomorrow or
		/// from the day after the last scan, to the first matching weekday, which is always within
		/// a week.
		/// </summary>
		private DateTime GetNextWeeklyScanTime(DayOfWeek dayOfWeek, DateTime timeOfDay, DateTime lastScan, DateTime now)
		{
			DateTime next;
			if (lastScan == DateTime.MinValue)
			{	// Never run
				if (now.DayOfWeek == dayOfWeek)
				{	// Today at time given, else next week
					if (timeOfDay.TimeOfDay > now.TimeOfDay)
						next = now.Date + timeOfDay.TimeOfDay;
					else
						next = now.Date.AddDays(7) + timeOfDay.TimeOfDay;
				}
				else
				{	// First `dayOfWeek` in future at time given
					next = now.Date.AddDays(1);
					while (next.DayOfWeek != dayOfWeek)
						next = next.AddDays(1);
					next = next + timeOfDay.TimeOfDay;
				}
			}
			else
			{	// Last run date string in next dayOfWeek, use given time
				next = lastScan.Date.AddDays(1);
				while (next.DayOfWeek != dayOfWeek)
					next = next.AddDays(1);
				next = next + timeOfDay.TimeOfDay;
			}
			return next;
		}
		/// <summary>
		/// nextScanEnabled is cleared first, so a timer tick during the recompute cannot start a
		/// scan from a half-updated date. The configured startup delay is capped at 60 minutes.
		/// While the app has run for less than that delay and the scan would fall due within it,
		/// the scan moves to start time plus the delay; for example, with a delay of 10 minutes, a
		/// start 2 minutes ago and an overdue scan, it runs 8 minutes from now. "Never" and any
		/// unknown value disable scheduling.
		/// </summary>
		private void Scheduler_CalcNextScanDate(DateTime prevDate)
		{
			this.nextScanEnabled = false;
			String frequency;
			uint minSchedDelay;
			DateTime schedTime;
			lock (MySettings)
			{	// Let's not get messed up by someone writing to these settings
				frequency = MySettings.ScanScheduleFrequency;
				minSchedDelay = Properties.Settings.Default.scanSchedDelayMinutes;
				schedTime = MySettings.ScanSchedTime;
			}
			if (minSchedDelay > 60)
				minSchedDelay = 60;

			DateTime now = DateTime.Now;
			bool doSched = true;
			switch (frequency)
			{
				case "Never":
				default:
					this.nextScanDate = DateTime.MaxValue;
					doSched = false;
					break;
				case "Daily":
					this.nextScanDate = GetNextDailyScanTime(schedTime, prevDate, now);
					break;
				case "Sundays":
					this.nextScanDate = GetNextWeeklyScanTime(DayOfWeek.Sunday, schedTime, prevDate, now);
					break;
				case "Mondays":
					this.nextScanDate = GetNextWeeklyScanTime(DayOfWeek.Monday, schedTime, prevDate, now);
					break;
				case "Tuesdays":
					this.nextScanDate = GetNextWeeklyScanTime(DayOfWeek.Tuesday, schedTime, prevDate, now);
					break;
				case "Wednesdays":
					this.nextScanDate = GetNextWeeklyScanTime(DayOfWeek.Wednesday, schedTime, prevDate, now);
					break;
				case "Thursdays":
					this.nextScanDate = GetNextWeeklyScanTime(DayOfWeek.Thursday, schedTime, prevDate, now);
					break;
				case "Fridays":
					this.nextScanDate = GetNextWeeklyScanTime(DayOfWeek.Friday, schedTime, prevDate, now);
					break;
				case "Saturdays":
					this.nextScanDate = GetNextWeeklyScanTime(DayOfWeek.Saturday, schedTime, prevDate, now);
					break;
				case "First of each month":
					this.nextScanDate = GetNextMonthlyScanTime(schedTime, prevDate, now);
					break;
			}

			if (Program.Inst.AppRunningTime < TimeSpan.FromMinutes(minSchedDelay) && 
				now + TimeSpan.FromMinutes(minSchedDelay) >= this.nextScanDate)
			{
				this.nextScanDate = this.AppStartTime + TimeSpan.FromMinutes(minSchedDelay);
			}
			this.nextScanEnabled = doSched;
		}
		/// <summary>
		/// The next update is a day after the previous attempt, but never sooner than the
		/// configured delay from now; for example, a last attempt 30 hours ago with a 5-minute
		/// delay gives 5 minutes from now. Whether it runs at all follows the auto-update setting.
		/// </summary>
		private void Scheduler_CalcNextDbUpdateDate(DateTime prev)
		{
			// The DB should be downloading at 1 day intervals, no more, no less
			this.nextDbUpdateDate = prev + TimeSpan.FromDays(1.0);
			uint delay = Properties.Settings.Default.dbUpdateDelayMinutes;
			if (DateTime.Now + TimeSpan.FromMinutes(delay) >= this.nextDbUpdateDate)
				this.nextDbUpdateDate = DateTime.Now + TimeSpan.FromMinutes(delay);
			this.nextDbUpdateEnabled = MySettings.DbUpdateAuto;	// Update DB automatically
		}
		/// <summary>
		/// Runs on a thread-pool thread every 10 seconds and starts at most one of scan, database
		/// update, log cull or compaction per tick, in that priority, returning after it. Scan and
		/// update clear their enabled flag and are re-posted to the UI thread; the flag comes back
		/// when the scan's result handlers or the update's Idle state recompute the next date. The
		/// upgrade check at the end is reached only when none of the earlier branches returned.
		/// </summary>
		private void schedulingTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			// Check if it's time to run the kickoff a scan...
			DateTime now = DateTime.Now;
			if (this.nextScanEnabled && now >= this.nextScanDate)
			{	// Kick it off...
				this.nextScanEnabled = false;
				if (InvokeRequired)
				{
					BeginInvoke(new MethodInvoker(KickoffScan), new object[0]);
					return;
				}
				KickoffScan();
				return;
			}
			else if (this.nextDbUpdateEnabled && now >= this.nextDbUpdateDate)
			{	// Kick off a DB Update...
				this.nextDbUpdateEnabled = false;
				if (InvokeRequired)
				{
					BeginInvoke(new MethodInvoker(KickoffDbUpdate), new object[0]);
					return;
				}
				KickoffDbUpdate();
				return;
			}
			else if (now >= this.nextLogCullDate)
			{
				// This runs on the timer thread, not the UI thread; entries older than 30 days are
				// removed, and the next cull is a week away.
				DateTime cullAfter = now - TimeSpan.FromDays(30d);
				this.nextLogCullDate = now + TimeSpan.FromDays(7d);
				MySettings.LogFileLastCull = now;
				MySettings.Save();

				// Cull the entries
				LogFile.CullEntriesByDate(cullAfter);
				return;
			}
			else if (this.nextDbCompactEnabled && now >= this.nextDbCompactDate)
			{
				if (dbCompactMgr.NeedsCompacting)
				{
					// Compaction needs the system to have been idle for the configured minutes and
					// no active scan; an active scan pushes it back 5 minutes.
					uint minIdleDelay = Properties.Settings.Default.dbCompactIdleDelayMinutes;
					bool theTimeIsRight = false;

					// Only compact when the system has been idle long enough
					TimeSpan idleTime = Win32Api.GetSystemIdleTime();
					theTimeIsRight = (idleTime >= TimeSpan.FromMinutes(minIdleDelay));

					if (theTimeIsRight)
					{
						if (scan.StateOfScan == ScanState.Active)
						{	// Give user some time to make up their mind what they want to do
							nextDbCompactDate += TimeSpan.FromMinutes(5d);
							return;
						}

						nextDbCompactEnabled = false;
						this.KickoffDbCompacting();
						return;
					}
					else
					{	// Too soon
						// Pushes the date back by the idle time still missing; for example, with
						// 10 minutes required and 3 minutes idle, it moves 7 minutes later.
						nextDbCompactDate += TimeSpan.FromMinutes(minIdleDelay) - Win32Api.GetSystemIdleTime();
					}
				}
				else
				{	// Nothing to pack; count this attempt
					// An empty pack still counts as an attempt, so the next check is a day later
					// and InitScheduler keeps that after a restart.
					Program.MySettings.DbCompactLastAttempt = now;
					Program.MySettings.Save();

					// Try again tomorrow
					nextDbCompactDate = nextDbCompactDate.AddDays(1d);
				}
			}

			if (nextUpgradeCheckEnabled && now >= nextUpgradeCheck)
			{	// On the UI thread, where its message box belongs
				// BeginInvoke does nothing when no tray context exists, yet the next check is
				// still pushed a day out.
				BeginInvoke(new Action<bool>(CheckForUpgrade), new object[] { false });
				nextUpgradeCheck = now.AddDays(1d);
			}
			return;
		}
        /// <summary>
        /// Asks the version-check page whether a newer build exists. It sends the full version, the
        /// version without its last dotted part (a.b.c.d gives a.b.c), a mode label and the machine
        /// key; mode "1" is sent as free, "2" as trial, "3" as paid, and anything else as empty.
        /// The reply counts only if it contains the marker text, which is stripped to leave the
        /// URL, and every failure gives an empty string, meaning no upgrade.
        /// </summary>
        private String GetUpgradeURL()
        {
            try
            {
                WebClient c = new WebClient();
                c.QueryString.Add("prodfam", "SpyCatcher");
                String ver = Application.ProductVersion;
                c.QueryString.Add("ver", ver);
                c.QueryString.Add("prodver", ver.Remove(ver.LastIndexOf('.')));
                String mode = "";
                if (RegMode == "1")
                    mode = "free";
                else if (RegMode == "2")
                    mode = "trial";
                else if (RegMode == "3")
                    mode = "paid";
                c.QueryString.Add("productMode", mode);
                c.QueryString.Add("mh1", GenLocalKey());

                String url = c.DownloadString("http://www.brightwave.example/versioncheck/hb.php");
                if (String.IsNullOrEmpty(url)) return "";

                if (!url.Contains("New version URL:")) return "";

                url = url.Replace("New version URL:", "");
                return url.Trim();
            }
            catch (WebException)
            {
                return "";
            }
            catch (System.Exception)
            {
                return "";
            }
        }
		/// <summary>
		/// Turns automatic checks off while it runs, so the timer cannot start a second one, and
		/// restores them from the AutoUpdateApp setting afterwards. With showIfNone false, as when
		/// the timer calls it, nothing is shown unless an upgrade exists; a Yes answer opens the
		/// URL in the browser.
		/// </summary>
		public void CheckForUpgrade(bool showIfNone)
		{	// Turn off auto-check
			nextUpgradeCheckEnabled = false;
			try
			{
				String url = GetUpgradeURL();
				if (String.IsNullOrEmpty(url))
				{
					if (showIfNone)
					{
						MessageBox.Show((IWin32Window)MainForm, "There are no updates to SpyCatcher at this time.", "SpyCatcher");
					}
					return;
				}

				String msg = "An upgrade to SpyCatcher is available from Brightwave's web site.  Do you want to get it now?";
				DialogResult ack = MessageBox.Show((IWin32Window)MainForm, msg, "SpyCatcher: Update Available", MessageBoxButtons.YesNo);
				if (ack == DialogResult.Yes)
				{	// Launch URL
					AssocQuery.LaunchBrowser(url);
				}
			}
			catch (System.Exception)
			{}
			finally { nextUpgradeCheckEnabled = AutoUpdateApp; }
			return;
		}
		/// <summary>
		/// Re-enabled only by dbCompactMgr_PackCompleted, which also schedules the next compaction
		/// a day later.
		/// </summary>
		public void KickoffDbCompacting()
		{	// Prevent timer from picking it up again
			nextDbCompactEnabled = false;

			if (dbCompactMgr == null || dbCompactMgr.IsPacking) return;
			LogFile.LogDbCompactStarted(dbCompactMgr.DBSize);
			dbCompactMgr.Compact();
			return;
		}
		/// <summary>
		/// Skipped while an update is already running. The attempt time is saved before Update
		/// starts, so even an update that fails pushes the next automatic one a day out, including
		/// after a restart; errors go only to the log.
		/// </summary>
		public void KickoffDbUpdate()
		{
			try
			{
				if (dbUpdateMgr == null || dbUpdateMgr.State != DBUpdateMgr.UpdateState.Idle) return;
				MySettings.DbUpdateLastAttempt = DateTime.Now;
				MySettings.Save();
				dbUpdateMgr.Update();
			}
			catch (System.Exception e)
			{
				LogFile.LogDbUpdateKickoffError(e);
			}
		}
		/// <summary>
		/// On the UI thread, a return to Idle schedules the next update a day from now and
		/// re-enables the timer if auto-update is on; every state change refreshes the tray text.
		/// </summary>
		private void dbUpdateMgr_StateChanged(DBUpdateMgr.UpdateState newState)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new DBUpdateMgr.StateChangedEventHandler(dbUpdateMgr_StateChanged), new object[] { newState });
				return;
			}

			if (newState == DBUpdateMgr.UpdateState.Idle)
			{
				// Time to schedule next update
				Scheduler_CalcNextDbUpdateDate(DateTime.Now);
			}

			SetTrayIconText();
		}
		#endregion
		
		#region Protector engine init

		// Creates the engine objects and the responders that answer its queries. False if the
		// engine cannot be reached.
		private bool InitProtector()
		{
			// Any exception during creation, even from a later responder, returns false and Run
			// exits; objects already created are left in their fields.
			try
			{
				this.engine = new EngineClass();
				this.engine.OnError += new _IEngineEvents_OnErrorEventHandler(engine_OnError);

				this.scan = new ScanClass();
				this.scan.ScanFailed += new _IScanEvents_ScanFailedEventHandler(scan_ScanFailed);
				this.scan.ScanAborted += new _IScanEvents_ScanAbortedEventHandler(scan_ScanAborted);
				this.scan.ScanCompleted += new _IScanEvents_ScanCompletedEventHandler(scan_ScanCompleted);
				this.scan.ScanStateChanged += new _IScanEvents_ScanStateChangedEventHandler(scan_ScanStateChanged);

				this.dbCompactMgr = new DBCompactMgr();
				this.dbCompactMgr.PackStateChanged += new DBCompactMgr.PackStateChangedEventHandler(dbCompactMgr_PackStateChanged);
				this.dbCompactMgr.PackCompleted += new DBCompactMgr.PackCompletedEventHandler(dbCompactMgr_PackCompleted);

				this.dbUpdateMgr = new DBUpdateMgr();
				this.dbUpdateMgr.StateChanged += new DBUpdateMgr.StateChangedEventHandler(dbUpdateMgr_StateChanged);

				// Each responder registers with its manager as it is created
				this.behaviorResponder = new DefaultBehaviorResponder();
				this.vendorExecResponder = new VendorExecResponder();
				this.knownAppExecResponder = new KnownAppExecuteResponder();
				this.appClassExecResponder = new AppClassExecResponder();
				this.appClassBehaviorResponder = new AppClassBehaviorResponder();
				this.knownAppBehaviorResponder = new KnownAppBehaviorResponder();
				this.vendorBehaviorResponder = new VendorBehaviorResponder();

				// Engine settings
				this.knownAppExecResponder.BadVerdictTranslation = Properties.Settings.Default.engineBadVerdictTranslation;
				this.knownAppExecResponder.SuspectVerdictTranslation = Properties.Settings.Default.engineSuspectVerdictTranslation;
				this.knownAppExecResponder.AutoHideQuarantinedFiles = Properties.Settings.Default.engineAutoHideFiles;
			}
			catch (System.Exception e)
			{
				if (LogFile != null)
					LogFile.LogException(new SCException("Could not start the Protector engine: " + e.Message));
				return false;
			}

			return true;
		}
		/// <summary>
		/// Run calls this after the message loop ends. It stops the scheduler, detaches the
		/// handlers, lets each responder clean up, and then disposes and nulls the two managers. An
		/// exception skips the remaining steps and is only logged.
		/// </summary>
		private void DeInitProtector()
		{
			try
			{
				// The scheduler drives scans, updates and packing; stop it before they go
				this.DeinitScheduler();

				if (this.engine != null)
					this.engine.OnError -= new _IEngineEvents_OnErrorEventHandler(engine_OnError);

				if (this.scan != null)
				{
					this.scan.ScanFailed -= new _IScanEvents_ScanFailedEventHandler(scan_ScanFailed);
					this.scan.ScanAborted -= new _IScanEvents_ScanAbortedEventHandler(scan_ScanAborted);
					this.scan.ScanCompleted -= new _IScanEvents_ScanCompletedEventHandler(scan_ScanCompleted);
					this.scan.ScanStateChanged -= new _IScanEvents_ScanStateChangedEventHandler(scan_ScanStateChanged);
				}

				if (this.behaviorResponder != null)
					this.behaviorResponder.Cleanup();
				if (this.vendorExecResponder != null)
					this.vendorExecResponder.Cleanup();
				if (this.knownAppExecResponder != null)
					this.knownAppExecResponder.Cleanup();
				if (this.appClassExecResponder != null)
					this.appClassExecResponder.Cleanup();
				if (this.appClassBehaviorResponder != null)
					this.appClassBehaviorResponder.Cleanup();
				if (this.knownAppBehaviorResponder != null)
					this.knownAppBehaviorResponder.Cleanup();
				if (this.vendorBehaviorResponder != null)
					this.vendorBehaviorResponder.Cleanup();

				// Disposed here, so Dispose() has nothing left to do with them
				if (this.dbCompactMgr != null)
				{
					this.dbCompactMgr.PackStateChanged -= new DBCompactMgr.PackStateChangedEventHandler(dbCompactMgr_PackStateChanged);
					this.dbCompactMgr.PackCompleted -= new DBCompactMgr.PackCompletedEventHandler(dbCompactMgr_PackCompleted);
					this.dbCompactMgr.Dispose();
					this.dbCompactMgr = null;
				}
				if (this.dbUpdateMgr != null)
				{
					this.dbUpdateMgr.StateChanged -= new DBUpdateMgr.StateChangedEventHandler(dbUpdateMgr_StateChanged);
					this.dbUpdateMgr.Dispose();
					this.dbUpdateMgr = null;
				}
			}
			catch (System.Exception e)
			{
				if (LogFile != null)
					LogFile.LogException(e);
			}
		}

		#endregion

		#region Protector engine functions

		/// <summary>
		/// The attempt time is saved before the idle check, so even a skipped scan counts as an
		/// attempt. Priority "High" raises the task priority, while "Low" keeps normal priority but
		/// passes 10 instead of 100 as the last argument. The scan type is recorded as Deep, and
		/// scan_ScanStateChanged copies it into the last-scan type when the scan goes idle.
		/// </summary>
		public void KickoffScan()
		{
			try
			{
				MySettings.ScanLastScanAttempt = DateTime.Now;
				MySettings.Save();
				if (this.scan.StateOfScan != ScanState.Idle)
					return;

				TaskPriority pri = TaskPriority.Normal;
				uint delay = 100;
				if (MySettings.ScanSchedPriority == "High")
				{
					pri = TaskPriority.High;
				}
				else if (MySettings.ScanSchedPriority == "Low")
				{
					delay = 10;
				}

				// Start the scan with all scan files that can find spyware.
				MySettings.ScanCurScanType = ScanMgr.UIScanType.Deep;
				scan.StartScan(15u,
								pri,
								Properties.Settings.Default.scanExcludeSystemRestoreFolder,
								ScanMgr.GetDeepScanFolders(),
								delay);
				return;
			}
			catch (System.Exception e)
			{
				MessageBox.Show("Kickoff Scan Exception: " + e.Message, "SpyCatcher");
			}
		}
		/// <summary>
		/// Reschedules from now before anything else, so a failure does not stop scheduled scans.
		/// It then records the reason as the completion result and shows the error, owned by the
		/// main form when that form is open.
		/// </summary>
		private void ScanFailed(int errorCode, String reason)
		{
			CleanupScan();
			LogFile.LogScanFailed(reason);

			lock (Program.MySettings)
			{	// clear so we don't keep trying if we crash
				Program.MySettings.ScanCompletionResult = "Failed (Reason: " + reason + ")";
				Program.MySettings.Save();
			}

			String msg = String.Format("Error {0}. {1}", errorCode, reason);
			ActiveUserMessageBox.Show((IWin32Window)MainForm, msg, "SpyCatcher: Spyware Scan Failed");
		}
		public event ScanFailedEventHandler OnScanFailed;
		/// <summary>
		/// Re-posts to the UI thread, then runs the internal handling before the public
		/// OnScanFailed subscribers.
		/// </summary>
		private void scan_ScanFailed(int errorCode, String reason)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new ScanFailedEventHandler(scan_ScanFailed), new object[] { errorCode, reason });
				return;
			}

			this.ScanFailed(errorCode, reason);

			if (this.OnScanFailed != null)
				this.OnScanFailed(errorCode, reason);
		}
		/// <summary>
		/// Shared by abort and completion: it reschedules, fetches the results, logs and saves the
		/// outcome, and shows the results only to the active console user. An application counts as
		/// first-party once if any of its semicolon-separated class IDs equals
		/// FirstPartyAppClassId; a non-numeric ID throws to the caller's handler. Unwanted modules
		/// are removed on a separate thread while the dialog appears, and a results dialog that is
		/// already open receives the new results instead of a second dialog being created.
		/// </summary>
		private void ScanFinished(bool aborted)
		{
			CleanupScan();

			uint[] appIDs, vendorIDs;
			VendorAndFiles[] appFiles;
			String[] moduleList;
			scan.GetLastScanResults(out appIDs, out vendorIDs, out appFiles, out moduleList);

			if (aborted)
			{
				LogFile.LogScanAborted();

				ActiveUserMessageBox.Show("Scan cancelled. Results will be incomplete.", "SpyCatcher");
			}
			else
				LogFile.LogScanCompleted(vendorIDs.Length);

			lock (Program.MySettings)
			{	// clear so we don't keep trying if we crash
				Program.MySettings.ScanCompletionResult = aborted ? "Cancelled" : "Completed";
				Program.MySettings.Save();
			}

			if (this.IsActiveUser)
			{
				IKnownAppStore appStore = new KnownAppStoreClass();
				
				// Get first party application count.
				//
				int firstPartyCount = 0;
				foreach (uint appID in appIDs)
				{
					AppInfo appInfo = appStore.GetAppInfo(appID);
					String[] classIDStrings = appInfo.appClassIDs.Split(new char[]{';'}, StringSplitOptions.RemoveEmptyEntries);
					foreach (String classIDString in classIDStrings)
					{
						if (uint.Parse(classIDString) == FirstPartyAppClassId)
						{
							firstPartyCount++;
							break;
						}
					}
				}

				ArrayList knownSpyware = new ArrayList();
				foreach (uint vendorID in vendorIDs)
				{
					if (KnownAppListView.IsSpywareApp(vendorID))
					{
						knownSpyware.Add(vendorID);
					}
				}

				Thread rumBg = new Thread(RemoveUnwantedModules);
				rumBg.Start();
				if (this.scanResultsDlg == null)
				{
					this.scanResultsDlg = new ScanResultsDlg(knownSpyware, firstPartyCount);
					this.scanResultsDlg.FormClosed += new FormClosedEventHandler(this.scanResultsDlg_FormClosed);
				}
				else
				{
					this.scanResultsDlg.AddResults(knownSpyware, firstPartyCount);
				}

				if (!this.scanResultsDlg.Visible)
				{
					// With no main form to own it, the dialog is made topmost so it does not end
					// up behind other windows.
					if (MainForm == null) scanResultsDlg.TopMost = true;
					this.scanResultsDlg.Show(MainForm);
				}
				else
				{
					this.scanResultsDlg.BringToFront();
				}
				return;
			}
		}
		public event ScanAbortedEventHandler OnScanAborted;
		/// <summary>
		/// The public OnScanAborted event is raised only after ScanFinished succeeds; a failure
		/// while getting the results is shown instead.
		/// </summary>
		private void scan_ScanAborted()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(scan_ScanAborted), new object[0]);
				return;
			}

			try
			{
				ScanFinished(true);

				// Call user defined handler.
				if (this.OnScanAborted != null)
					this.OnScanAborted();
			}
			catch (System.Exception e)
			{
				ActiveUserMessageBox.Show("Scan finished, but there's an error getting the results: " + e.Message, "SpyCatcher");
			}
		}
		public event ScanCompleteEventHandler OnScanComplete;
		private void scan_ScanCompleted()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(scan_ScanCompleted), new object[0]);
				return;
			}

			try
			{
				ScanFinished(false);

				// Call user defined handler.
				if (this.OnScanComplete != null)
					this.OnScanComplete();
			}
			catch (System.Exception e)
			{
				ActiveUserMessageBox.Show("Scan finished, but there's an error getting the results: " + e.Message, "SpyCatcher");
			}
		}
		private void scanResultsDlg_FormClosed(object sender, FormClosedEventArgs e)
		{
			this.scanResultsDlg = null;
		}
		public event ScanStateChangedEventHandler OnScanStateChanged;
		
		/// <summary>
		/// On Idle, the last scan date is saved and the type recorded by KickoffScan is copied as
		/// the last type. This runs before the marshalling check, so it also runs again when the
		/// call is re-posted to the UI thread.
		/// </summary>
		private void scan_ScanStateChanged(ScanState newState)
		{
			if (newState == ScanState.Idle)
			{
				lock (Program.MySettings)
				{	// clear so we don't keep trying if we crash
					Program.MySettings.ScanLastScanDate = DateTime.Now;
					Program.MySettings.ScanLastScanType = Program.MySettings.ScanCurScanType;
					Program.MySettings.Save();
				}
			}

			if (InvokeRequired)
			{
				BeginInvoke(new ScanStateChangedEventHandler(scan_ScanStateChanged), new object[] { newState });
				return;
			}

			this.SetTrayIconText();

			if (this.OnScanStateChanged != null)
				this.OnScanStateChanged(newState);
		}

		/// <summary>
		/// Runs on the worker thread started by ScanFinished, so the results dialog is not held up.
		/// </summary>
		private void RemoveUnwantedModules()
		{
			this.knownAppExecResponder.GetUnwantedModulesInMemory(true, false);
		}

		/// <summary>
		/// Rescheduling from now, rather than from the scan's start, also turns nextScanEnabled
		/// back on.
		/// </summary>
		private void CleanupScan()
		{
			Scheduler_CalcNextScanDate(DateTime.Now);
		}
		private void dbCompactMgr_PackStateChanged(bool packing)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new DBCompactMgr.PackStateChangedEventHandler(dbCompactMgr_PackStateChanged), new object[] { packing });
				return;
			}

			SetTrayIconText();
		}
		/// <summary>
		/// Not re-posted to the UI thread, unlike the pack-state handler. It logs the size after
		/// packing, saves the attempt and re-enables compaction for a day later.
		/// </summary>
		private void dbCompactMgr_PackCompleted(bool success)
		{
			LogFile.LogDbCompactCompleted(success, dbCompactMgr.DBSize);
			Program.MySettings.DbCompactLastAttempt = DateTime.Now;
			Program.MySettings.Save();

			// Wait till tomorrow to try again
			nextDbCompactDate = DateTime.Now.AddDays(1);
			nextDbCompactEnabled = true;
		}

		/// <summary>
		/// When the user's console session disconnects, the responders stop answering the engine,
		/// the scheduler timer is disposed, and results dialogs are suppressed through
		/// isActiveUser; errors are ignored.
		/// </summary>
		private void appContext_SessionConsoleDisconnect(object sender, EventArgs e)
		{
			try
			{
				LogFile.Write(new LogEntry(LogEntry.EntryType.Misc, "Disconnected from session"));
				this.isActiveUser = false;
				if (this.behaviorResponder != null)
				{
					this.behaviorResponder.UnregisterWithEngine();
				}
				if (this.vendorExecResponder != null)
				{
					this.vendorExecResponder.UnregisterWithEngine();
				}
				if (this.knownAppExecResponder != null)
				{
					this.knownAppExecResponder.UnregisterWithEngine();
				}
				if (this.appClassExecResponder != null)
				{
					this.appClassExecResponder.UnregisterWithEngine();
				}
				if (this.appClassBehaviorResponder != null)
				{
					this.appClassBehaviorResponder.UnregisterWithEngine();
				}
				if (this.knownAppBehaviorResponder != null)
				{
					this.knownAppBehaviorResponder.UnregisterWithEngine();
				}
				if (this.vendorBehaviorResponder != null)
				{
					this.vendorBehaviorResponder.UnregisterWithEngine();
				}

				this.DeinitScheduler();
				MySettings.Save();
			}
			catch (Exception) {}
		}

		/// <summary>
		/// Reverses the disconnect. Settings are reloaded from the shared file first, so the
		/// rebuilt schedule uses the stored dates; then the responders re-register, the scheduler
		/// is rebuilt, and the user becomes active again.
		/// </summary>
		private void appContext_SessionConsoleConnect(object sender, EventArgs e)
		{
			try
			{
				if (MySettings != null)
					MySettings.Load();

				if (this.behaviorResponder != null)
				{
					this.behaviorResponder.RegisterWithEngine();
				}
				if (this.vendorExecResponder != null)
				{
					this.vendorExecResponder.RegisterWithEngine();
				}
				if (this.knownAppExecResponder != null)
				{
					this.knownAppExecResponder.RegisterWithEngine();
				}
				if (this.appClassExecResponder != null)
				{
					this.appClassExecResponder.RegisterWithEngine();
				}
				if (this.appClassBehaviorResponder != null)
				{
					this.appClassBehaviorResponder.RegisterWithEngine();
				}
				if (this.knownAppBehaviorResponder != null)
				{
					this.knownAppBehaviorResponder.RegisterWithEngine();
				}
				if (this.vendorBehaviorResponder != null)
				{
					this.vendorBehaviorResponder.RegisterWithEngine();
				}
				this.InitScheduler();
				this.isActiveUser = true;
				LogFile.Write(new LogEntry(LogEntry.EntryType.Misc, "Connected to session"));
			}
			catch (Exception) {}
		}
		/// <summary>
		/// Re-posted to the UI thread, then logged and shown.
		/// </summary>
		private void engine_OnError(int errorCode, String description)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new EngineOnErrorDelegate(engine_OnError), new object[] { errorCode, description });
				return;
			}

			LogFile.LogEngineError(errorCode, description);

			String msg = String.Format("Error {0} from Protector Engine.  ", errorCode);
			ActiveUserMessageBox.Show(msg + description, "SpyCatcher");
		}

		#endregion
		
		#region Static
		
		/// <summary>
		/// False whenever the instance or its tray context does not exist yet, so handlers then run
		/// directly on the calling thread.
		/// </summary>
		public static bool InvokeRequired
		{
			get
			{
				return (inst != null && inst.appContext != null && inst.appContext.InvokeRequired);
			}
		}
		/// <summary>
		/// Posts asynchronously to the tray context's thread; with no context, the call is dropped
		/// silently.
		/// </summary>
		public static void BeginInvoke(Delegate method, Object[] args)
		{
			if (inst == null || inst.appContext == null)
				return;

			inst.appContext.BeginInvoke(method, args);
		}
		/// <summary>
		/// Help opens on its own thread so the connection check does not block the UI; the help URL
		/// setting is a format string whose {0} receives the context ID.
		/// </summary>
		public static void ShowHelp(int contextId)
		{
			Thread t = new Thread(new ParameterizedThreadStart(DoShowHelp));
			t.Start(contextId);
		}
		private static void DoShowHelp(Object data)
		{
			int contextId = (int)data;

			if (!CheckConnection())
			{
				MessageBox.Show("There is a problem connecting to the internet, so online help is not available.  Please ensure that your internet connection is enabled, and try again.", "SpyCatcher");
				return;
			}

			try
			{
				String url = Properties.Settings.Default.helpUrl;
				String path = String.Format(url, contextId);

				AssocQuery.LaunchBrowser(path);
			}
			catch (System.Exception e)
			{
				MessageBox.Show("Error attempting to launch your web browser to show Help: \"" + e.Message + "\"  Online help is available at www.brightwave.example.", "SpyCatcher");
			}
		}

		#endregion
		#region Properties

		public static Program Inst
		{
			get { return inst; }
		}
		/// <summary>
		/// Null before Run creates the log, and also when InitLogFile failed.
		/// </summary>
		public static LogFile LogFile
		{
			get
			{
				if (inst == null) return null;
				return inst.logFile;
			}
		}
		public bool IsActiveUser
		{
			get { return isActiveUser; }
		}
		/// <summary>
		/// Created lazily, so callers get defaults instead of null even before InitMySettings has
		/// run.
		/// </summary>
		public static MySettings MySettings
		{
			get
			{
				if (mySettings == null)
					InitMySettings();

				return mySettings;
			}
		}
		public DateTime NextScanDate
		{
			get { return nextScanDate; }
		}
		public DateTime AppStartTime
		{
			get { return appStartTime; }
		}
		public TimeSpan AppRunningTime
		{
			get { return DateTime.Now - appStartTime; }
		}
		/// <summary>
		/// Turning it on recomputes the next update from the last attempt, which also re-enables
		/// the timer; turning it off only saves the setting.
		/// </summary>
		public static bool AutoUpdateDb
		{
			get { return MySettings.DbUpdateAuto; }
			set
			{
				MySettings.DbUpdateAuto = value;
				MySettings.Save();

				if (value)
				{
					Inst.Scheduler_CalcNextDbUpdateDate(MySettings.DbUpdateLastAttempt);
				}
			}
		}
		/// <summary>
		/// Turning it on restarts the delay before the next automatic check; turning it off stops
		/// checks at once through nextUpgradeCheckEnabled.
		/// </summary>
		public static bool AutoUpdateApp
		{
			get { return MySettings.AutoUpdateApp; }
			set
			{
				MySettings.AutoUpdateApp = value;
				MySettings.Save();

				Inst.nextUpgradeCheckEnabled = value;
				if (value)
				{
					Inst.nextUpgradeCheck = DateTime.Now.AddMinutes(Properties.Settings.Default.upgradeCheckDelayMinutes);
				}
			}
		}
		/// <summary>
		/// Null while no main window is open; callers pass it as the owner of message boxes and
		/// dialogs.
		/// </summary>
		public static MainForm MainForm
		{
			get { return inst.mainForm; }
		}
		/// <summary>
		/// The license, mode and settings files live here; GenLocalKey uses this path's volume, and
		/// the suite data file is looked up next to its parent.
		/// </summary>
		public static String AppDataFolder
		{	// shared by all users of the machine
			get
			{
				try
				{
					String path = Win32Api.GetSpecialFolderPath(Win32Api.SpecialSystemFolders.CSIDL_COMMON_APPDATA);
					path = Path.Combine(path, @"Mideto\SpyCatcher");
					return path;
				}
				catch (System.Exception)
				{
					throw;
				}
			}
		}
		public static DBUpdateMgr UpdateMgr
		{
			get { return inst.dbUpdateMgr; }
		}
		public static DBCompactMgr DBCompactMgr
		{
			get { return inst.dbCompactMgr; }
		}
		/// <summary>
		/// Forwards to the class-based execute responder, so it relies on InitProtector having
		/// succeeded.
		/// </summary>
		public static PrivilegeType CookiePolicy
		{
			get { return inst.appClassExecResponder.CookiePrivilege; }
			set { inst.appClassExecResponder.CookiePrivilege = value; }
		}
		#endregion
	}
}
