/*
 * Once its window handle exists, this WinForms control asks the Windows Terminal Services API to
 * send it session-change messages for its own session, and it cancels that request when the handle
 * is destroyed or the control is disposed. WndProc reads the event code from each session-change
 * message and calls one virtual method per code. Only console connect and console disconnect raise
 * public events; the other methods are empty hooks for subclasses. The registered flag gates
 * message handling and stops the same registration from being cancelled twice.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SpyCatcher
{
	/*---------------------------------------------------------------------*/
	/*                   Session notification event stuff					*/
	/*---------------------------------------------------------------------*/
	internal class SessionNotificationControl : UserControl
	{
#pragma warning disable CA1401 // P/Invokes should not be visible
		[DllImport("wtsapi32.dll")]
		static extern bool WTSRegisterSessionNotification(System.IntPtr hWnd, int dwFlags);
		[DllImport("wtsapi32.dll")]
		static extern bool WTSUnRegisterSessionNotification(System.IntPtr hWnd);
#pragma warning restore CA1401 // P/Invokes should not be visible

		private const int NOTIFY_FOR_ALL_SESSIONS   = 1;
		private const int NOTIFY_FOR_THIS_SESSION   = 0;
		/// <summary>
		/// Windows sends this message with one of the event codes below in WParam.
		/// </summary>
		private const int WM_WTSSESSION_CHANGE      = 0x02B1;
		private const int WTS_CONSOLE_CONNECT       = 0x1;
		private const int WTS_CONSOLE_DISCONNECT    = 0x2;
		private const int WTS_REMOTE_CONNECT        = 0x3;
		private const int WTS_REMOTE_DISCONNECT     = 0x4;
		private const int WTS_SESSION_LOGON         = 0x5;
		private const int WTS_SESSION_LOGOFF        = 0x6;
		private const int WTS_SESSION_LOCK          = 0x7;
		private const int WTS_SESSION_UNLOCK        = 0x8;
		private const int WTS_SESSION_REMOTE_CONTROL= 0x9;
		private EventHandler consoleConnect;
		private EventHandler consoleDisconnect;
		/// <summary>
		/// True only when WTSRegisterSessionNotification succeeded, and cleared as soon as the
		/// control unregisters.
		/// </summary>
		private bool         registered;

		public SessionNotificationControl()
			: base()
		{}

		protected override void Dispose(bool disposing)
		{
			if(this.registered)
			{
				// When registered is still true, OnHandleDestroyed has not run, so Handle still
				// names the registered window; clearing the flag stops the handle teardown inside
				// base.Dispose from unregistering a second time.
				WTSUnRegisterSessionNotification(this.Handle);
				this.registered = false;
			}
			base.Dispose(disposing);
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			// The base call comes first, and the handle already exists at this point, so it can be
			// passed to WTSRegisterSessionNotification.
			base.OnHandleCreated(e);
			// Do not register for these event notifications on Win2k, nor where wtsapi32 does
			// not exist (anything but Windows NT).
			if(!OSUtils.IsWin2000() && Environment.OSVersion.Platform == PlatformID.Win32NT)
				this.registered = WTSRegisterSessionNotification(this.Handle, NOTIFY_FOR_THIS_SESSION);
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			if(this.registered)
			{
				// Unregisters before base.OnHandleDestroyed, while Handle still refers to the
				// window that was registered.
				WTSUnRegisterSessionNotification(this.Handle);
				this.registered = false;
			}
			base.OnHandleDestroyed(e);
		}

		/*---------------------------------------------------------------------*/
		/*					Session events										*/
		/*---------------------------------------------------------------------*/
		protected virtual void OnConsoleConnect()
		{
			// The field is null when nothing has subscribed, so the event is raised only when
			// there are listeners.
			if(this.consoleConnect != null)
				this.consoleConnect(this, new EventArgs());
		}

		protected virtual void OnConsoleDisconnect()
		{
			if(this.consoleDisconnect != null)
				this.consoleDisconnect(this, new EventArgs());
		}

		/// <summary>
		/// These do nothing here; a subclass overrides them to react to the other session events.
		/// </summary>
		protected virtual void OnRemoteConnect()
		{}

		protected virtual void OnRemoteDisconnect()
		{}

		protected virtual void OnSessionLogon()
		{}

		protected virtual void OnSessionLogoff()
		{}

		protected virtual void OnSessionLock()
		{}

		protected virtual void OnSessionUnlock()
		{}

		protected virtual void OnSessionRemoteControl()
		{}

		public event EventHandler ConsoleConnect
		{
			// Synchronized takes a lock on this instance, so concurrent add and remove calls
			// cannot lose handlers.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add    {this.consoleConnect    += value;}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {this.consoleConnect    -= value;}
		}


		public event EventHandler ConsoleDisconnect
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add    {this.consoleDisconnect += value;}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {this.consoleDisconnect -= value;}
		}
	
		/*---------------------------------------------------------------------*/
		/*					Windows messages									*/
		/*---------------------------------------------------------------------*/
		protected override void WndProc(ref Message m)
		{
			// Note that the WM_WTSSESSION_CHANGE messages will not be sent to this window
			// unless it is registered.
			if(this.registered && m.Msg == WM_WTSSESSION_CHANGE)
			{
				// For example, WParam 0x7 selects WTS_SESSION_LOCK and calls OnSessionLock; a code
				// outside 0x1 to 0x9 matches no case and is ignored.
				int e = (int)m.WParam;
				switch(e)
				{
					case WTS_CONSOLE_CONNECT:
						this.OnConsoleConnect();
						break;
					case WTS_CONSOLE_DISCONNECT:
						this.OnConsoleDisconnect();
						break;
					case WTS_REMOTE_CONNECT:
						this.OnRemoteConnect();
						break;
					case WTS_REMOTE_DISCONNECT:
						this.OnRemoteDisconnect();
						break;
					case WTS_SESSION_LOGON:
						this.OnSessionLogon();
						break;
					case WTS_SESSION_LOGOFF:
						this.OnSessionLogoff();
						break;
					case WTS_SESSION_LOCK:
						this.OnSessionLock();
						break;
					case WTS_SESSION_UNLOCK:
						this.OnSessionUnlock();
						break;
					case WTS_SESSION_REMOTE_CONTROL:
						this.OnSessionRemoteControl();
						break;
				}
			}
			// Every message, handled or not, still goes to the base control for default
			// processing.
			base.WndProc(ref m);
		}
	}
}
