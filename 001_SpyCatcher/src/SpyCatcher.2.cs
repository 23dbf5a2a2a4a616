/*
 * Runs a tray-only Windows Forms context with no main form. It shows a notification icon whose
 * double-click and "Open" item raise OpenMainWindow, and whose "Exit" item asks for confirmation
 * before ending the message loop. A hidden SessionNotificationControl relays console connect and
 * disconnect events, and its handle is also the target for InvokeRequired and BeginInvoke.
 * TraceListItem wraps a Component so list lookups match on its type and name.
 */
using System;
using System.ServiceProcess;
using System.ComponentModel;
using System.Configuration.Install;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Resources;
using Mideto.ProtectorSvc.Interop;
using System.Drawing;

enum AssocStr
{
    Command = 1,
    Executable,
    FriendlyDocName,
    FriendlyAppName,
    NoOpen,
    ShellNewValue,
    DDECommand,
    DDEIfExec,
    DDEApplication,
    DDETopic
}

[Flags]
enum AssocF
{
    None = 0x0,
    Init_NoRemapCLSID = 0x1,
    Init_ByExeName = 0x2,
    /// <summary>
    /// Shares bit 0x2 with Init_ByExeName, so both names stand for the same value and ToString on
    /// 0x2 may give either name.
    /// </summary>
    Open_ByExeName = 0x2,
    Init_DefaultToStar = 0x4,
    Init_DefaultToFolder = 0x8,
    NoUserSettings = 0x10,
    NoTruncate = 0x20,
    Verify = 0x40,
    RemapRunDll = 0x80,
    NoFixUps = 0x100,
    IgnoreBaseClass = 0x200,
    IgnoreUnknown = 0x400
}

namespace SpyCatcher
{
    /// <summary>
    /// Owns the tray icon, its menu and the session control, and frees all three in Dispose.
    /// </summary>
    class BackgroundAppContext : ApplicationContext
    {
        private NotifyIcon trayIcon;
        private ContextMenu trayMenu;
        /// <summary>
        /// Also serves as the thread-marshalling target, because the context itself has no window.
        /// </summary>
        private SessionNotificationControl sessionCtrl;

        public event EventHandler OpenMainWindow;
        public event EventHandler SessionConsoleConnect;
        public event EventHandler SessionConsoleDisconnect;

        public BackgroundAppContext()
            : base()
        {
            // With no main form, closing windows does not end the loop; only Application.Exit in
            // the Exit handler stops it.
            this.MainForm = null;
            this.sessionCtrl = new SessionNotificationControl();
            this.sessionCtrl.CreateControl();
            this.sessionCtrl.ConsoleConnect += new EventHandler(sessionCtrl_ConsoleConnect);
            this.sessionCtrl.ConsoleDisconnect += new EventHandler(sessionCtrl_ConsoleDisconnect);
        }

        /// <summary>
        /// Each field is checked for null because the icon and menu exist only after CreateIcon,
        /// CreateMenu or ActivateIcon has run.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
				if(this.trayIcon != null)
                	this.trayIcon.Dispose();
				if(this.trayMenu != null)
					this.trayMenu.Dispose();
                if (this.sessionCtrl != null)
                {
                    // A new delegate over the same target and method compares equal, so these
                    // lines remove the handlers added in the constructor.
                    this.sessionCtrl.ConsoleConnect -= new EventHandler(sessionCtrl_ConsoleConnect);
                    this.sessionCtrl.ConsoleDisconnect -= new EventHandler(sessionCtrl_ConsoleDisconnect);
                    this.sessionCtrl.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        public void CreateIcon()
        {
            trayIcon = new NotifyIcon();
            trayIcon.Icon = SpyCatcher.Properties.Resources.appIcon;
            trayIcon.Text = "SpyCatcher";
            trayIcon.Visible = true;
        }

        public void CreateMenu()
        {
            trayMenu = new ContextMenu();
            trayMenu.MenuItems.Add("Open SpyCatcher", new EventHandler(trayMenu_onClick_Open));
            trayMenu.MenuItems.Add("-");
            trayMenu.MenuItems.Add("Exit SpyCatcher", new EventHandler(trayMenu_onClick_Exit));

        }

        /// <summary>
        /// Creates any missing icon or menu, then wires them up, so it can follow CreateIcon or
        /// CreateMenu or run alone. Each call adds another double-click subscription.
        /// </summary>
        public void ActivateIcon()
        {
            if (trayIcon == null)
                CreateIcon();
            trayIcon.MouseDoubleClick += new MouseEventHandler(trayIcon_MouseDoubleClick);

            if (trayMenu == null)
                CreateMenu();
            trayIcon.ContextMenu = trayMenu;
        }

        private void trayIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (OpenMainWindow != null)
                OpenMainWindow(this, e);
        }

        private void trayMenu_onClick_Open(object sender, EventArgs e)
        {
             if (OpenMainWindow != null)
                 OpenMainWindow(this, e);
        }

        private void trayMenu_onClick_Exit(object sender, EventArgs e)
        {
            String text = "If you quit SpyCatcher, your computer will still be protected, but you will not be notified or asked permission if spyware tries to run.  (It will automatically be blocked.)  In addition, scheduled scans and database updates will not occur.\n\nAre you sure you want to exit SpyCatcher?";
            // Button2 makes "No" the default, so pressing Enter keeps the application running.
            DialogResult result = MessageBox.Show(
                text, "SpyCatcher: Confirm Exit", 
                MessageBoxButtons.YesNo, 
                MessageBoxIcon.Exclamation, 
                MessageBoxDefaultButton.Button2);

            if (result == System.Windows.Forms.DialogResult.Yes)
            {
                Application.Exit();
            }
        }

        /// <summary>
        /// Throws instead of answering when the session control has no handle yet, so callers must
        /// not ask before it is created.
        /// </summary>
        public bool InvokeRequired
        {
            get
            {
                if (sessionCtrl.IsHandleCreated)
                    return sessionCtrl.InvokeRequired;
                else
                    throw new Exception("BackgroundAppContext: InvokeRequired with NO control handle.");
            }
        }

        /// <summary>
        /// Queues the call on the thread that owns sessionCtrl and returns without waiting for it.
        /// </summary>
        public void BeginInvoke(Delegate method, Object[] args)
        {
            sessionCtrl.BeginInvoke(method, args);
        }

        /// <summary>
        /// Reads and writes the icon's tooltip, so it throws if used before the icon exists.
        /// </summary>
        public string StatusText
        {
            get { return trayIcon.Text; }
            set { trayIcon.Text = value; }
        }

        private void sessionCtrl_ConsoleDisconnect(object sender, EventArgs e)
        {
            OnSessionConsoleDisconnect(sender, e);
        }

        private void sessionCtrl_ConsoleConnect(object sender, EventArgs e)
        {
            OnSessionConsoleConnect(sender, e);
        }

        /// <summary>
        /// The sender passed on is the session control, not this context.
        /// </summary>
        protected virtual void OnSessionConsoleDisconnect(object sender, EventArgs e)
        {
            if (SessionConsoleDisconnect != null)
                SessionConsoleDisconnect(sender, e);
        }

        protected virtual void OnSessionConsoleConnect(object sender, EventArgs e)
        {
            if (SessionConsoleConnect != null)
                SessionConsoleConnect(sender, e);
        }
    }
    

    public enum AppClassIDs 
    {
		TrackingCookies			= 42,
		PotentiallyUnwantedSoftware = 47,
		Trusted					= 98,
		Other					= 101,
	}

	/// <summary>
	/// Two items are equal when their components match in both type and name. The hash uses only
	/// the name, which stays consistent with Equals because equal items always share a name. For
	/// example, two components both named "x" but of different types hash alike yet are not equal.
	/// </summary>
	class TraceListItem
    {
        Mideto.ProtectorSvc.Interop.Component component;

        public TraceListItem(Mideto.ProtectorSvc.Interop.Component component)
        {
            this.component = component;
        }

        public override bool Equals(object obj)
        {
            TraceListItem ctrl = obj as TraceListItem;
            if (ctrl != null)
                return (ctrl.Comp.type == this.component.type && ctrl.Comp.name == this.component.name);
            else
                return false;
        }

        public override int GetHashCode()
        {
            return this.component.name.GetHashCode();
        }

        /// <summary>
        /// Shows the bare component name, which is the text a list control displays for this item.
        /// </summary>
        public override string ToString()
        {
 	         return this.component.name;
        }

        public Mideto.ProtectorSvc.Interop.Component Comp
        {
            get { return this.component; }
        }
    }
}
