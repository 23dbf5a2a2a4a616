/*
 * Builds the Status page and creates its own Scan and Engine service objects. It subscribes to
 * Program's four scan events and to the database update manager's StateChanged, and Dispose
 * removes those subscriptions. RefreshPanel fills each section from those sources and clears a
 * shared flag when protection, the database or the engine shows trouble; that flag picks the
 * header picture and text. Program's events are handled directly, while update-manager events are
 * first sent over to the UI thread with BeginInvoke. Every handler refreshes only while the page
 * is visible, since showing the page refreshes it anyway.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Mideto.ProtectorSvc.Interop;

namespace SpyCatcher
{
    /// <summary>
    /// The Status page: protection, engine and scan status at a glance, and the version of the
    /// fingerprint database with a link that updates it now. The page is refreshed each time it is
    /// shown, and while on view whenever a scan or a database update changes state or a scan
    /// ends.
    /// </summary>
    public class Panel_Status : SCPanel
    {
        /// <summary>
        /// The InitializeComponent shown never assigns this, so it stays null unless something else
        /// adds to it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private PictureBox topRowShadow;
        private PictureBox statusIcon;
        private Label staticHeaderText;
        private GroupBox protectionGroup;
        private PictureBox protectionIcon;
        private Label protectionStatus;
        private Label dbVersionLabel;
        private LinkLabel updateDbLink;
        private GroupBox engineGroup;
        private PictureBox engineIcon;
        private Label engineStatus;
        private GroupBox scanGroup;
        private PictureBox scanIcon;
        private Label scanStatus;
        private Label lastScanLabel;
        private Label nextScanLabel;
        private LinkLabel helpLink;

        //Interface to services
        private Scan scan = null;
        /// <summary>
        /// The engine stays null if creating either service threw. If ScanClass succeeded first,
        /// scan is set while engine is null; RefreshPanel handles both cases.
        /// </summary>
        private Engine engine = null;

        public Panel_Status()
        {
            // Controls must exist before the service objects and event hookups, because
            // RefreshPanel writes to them.
            InitializeComponent();

            // A failing service is logged, not rethrown, so the page still builds and shows the
            // service as not available.
            try
            {
                scan = new ScanClass();
                engine = new EngineClass();
            }
            catch (Exception ex)
            {
                LogEntry entry = new LogEntry(LogEntry.EntryType.Error, "Status Panel failure: " + ex.Message);
                // The error goes to Program.LogFile and the constructor goes on, so the page is
                // still built.
                Program.LogFile.Write(entry);
            }

            // Without Program.Inst nothing is subscribed, and the page changes only when it is
            // shown again.
            if (Program.Inst != null)
            {
                Program.Inst.OnScanStateChanged += new Program.ScanStateChangedEventHandler(Program_OnScanStateChanged);
                Program.Inst.OnScanComplete += new Program.ScanCompleteEventHandler(Program_OnScanComplete);
                Program.Inst.OnScanAborted += new Program.ScanAbortedEventHandler(Program_OnScanAborted);
                Program.Inst.OnScanFailed += new Program.ScanFailedEventHandler(Program_OnScanFailed);
                // The update manager is hooked only inside the Program.Inst check, and only if it
                // exists at construction time.
                if (Program.UpdateMgr != null)
                    Program.UpdateMgr.StateChanged += new DBUpdateMgr.StateChangedEventHandler(updateMgr_StateChanged);
            }
        }

        /// <summary>
        /// The handlers are removed with new delegates; that works because delegates compare equal
        /// by target and method. Without removal, Program and the update manager would keep this
        /// panel alive and call RefreshPanel on disposed controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (Program.Inst != null)
                {
                    Program.Inst.OnScanStateChanged -= new Program.ScanStateChangedEventHandler(Program_OnScanStateChanged);
                    Program.Inst.OnScanComplete -= new Program.ScanCompleteEventHandler(Program_OnScanComplete);
                    Program.Inst.OnScanAborted -= new Program.ScanAbortedEventHandler(Program_OnScanAborted);
                    Program.Inst.OnScanFailed -= new Program.ScanFailedEventHandler(Program_OnScanFailed);
                    if (Program.UpdateMgr != null)
                        Program.UpdateMgr.StateChanged -= new DBUpdateMgr.StateChangedEventHandler(updateMgr_StateChanged);
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// The three groups are stacked at y=90, 200 and 284 with heights 104, 78 and 132, and help
        /// sits at 424. Changing a group's height means moving those below it, because nothing is
        /// laid out automatically.
        /// </summary>
        private void InitializeComponent()
        {
            this.topRowShadow = new System.Windows.Forms.PictureBox();
            this.statusIcon = new System.Windows.Forms.PictureBox();
            this.staticHeaderText = new System.Windows.Forms.Label();
            this.protectionGroup = new System.Windows.Forms.GroupBox();
            this.protectionIcon = new System.Windows.Forms.PictureBox();
            this.protectionStatus = new System.Windows.Forms.Label();
            this.dbVersionLabel = new System.Windows.Forms.Label();
            this.updateDbLink = new System.Windows.Forms.LinkLabel();
            this.engineGroup = new System.Windows.Forms.GroupBox();
            this.engineIcon = new System.Windows.Forms.PictureBox();
            this.engineStatus = new System.Windows.Forms.Label();
            this.scanGroup = new System.Windows.Forms.GroupBox();
            this.scanIcon = new System.Windows.Forms.PictureBox();
            this.scanStatus = new System.Windows.Forms.Label();
            this.lastScanLabel = new System.Windows.Forms.Label();
            this.nextScanLabel = new System.Windows.Forms.Label();
            this.helpLink = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.topRowShadow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.protectionIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.engineIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.scanIcon)).BeginInit();
            this.protectionGroup.SuspendLayout();
            this.engineGroup.SuspendLayout();
            this.scanGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // topRowShadow
            // 
            this.topRowShadow.BackgroundImage = global::SpyCatcher.Properties.Resources.panel_shadow;
            this.topRowShadow.Enabled = false;
            this.topRowShadow.Location = new System.Drawing.Point(0, 0);
            this.topRowShadow.Name = "topRowShadow";
            this.topRowShadow.Size = new System.Drawing.Size(438, 6);
            this.topRowShadow.TabIndex = 0;
            this.topRowShadow.TabStop = false;
            // 
            // statusIcon
            // 
            this.statusIcon.Enabled = false;
            this.statusIcon.Image = global::SpyCatcher.Properties.Resources.status_ok;
            this.statusIcon.Location = new System.Drawing.Point(15, 13);
            this.statusIcon.Name = "statusIcon";
            this.statusIcon.Size = new System.Drawing.Size(65, 66);
            this.statusIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.statusIcon.TabIndex = 1;
            this.statusIcon.TabStop = false;
            // 
            // staticHeaderText
            // 
            this.staticHeaderText.Location = new System.Drawing.Point(99, 13);
            this.staticHeaderText.Name = "staticHeaderText";
            this.staticHeaderText.Size = new System.Drawing.Size(323, 66);
            this.staticHeaderText.TabIndex = 2;
            this.staticHeaderText.Text = "SpyCatcher is protecting your computer against spyware.";
            this.staticHeaderText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // protectionGroup
            // 
            this.protectionGroup.Controls.Add(this.protectionIcon);
            this.protectionGroup.Controls.Add(this.protectionStatus);
            this.protectionGroup.Controls.Add(this.dbVersionLabel);
            this.protectionGroup.Controls.Add(this.updateDbLink);
            this.protectionGroup.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.protectionGroup.Location = new System.Drawing.Point(15, 90);
            this.protectionGroup.Name = "protectionGroup";
            this.protectionGroup.Size = new System.Drawing.Size(407, 104);
            this.protectionGroup.TabIndex = 3;
            this.protectionGroup.TabStop = false;
            this.protectionGroup.Text = "Protection";
            // 
            // protectionIcon
            // 
            this.protectionIcon.Image = global::SpyCatcher.Properties.Resources.status_protection;
            this.protectionIcon.Location = new System.Drawing.Point(10, 24);
            this.protectionIcon.Name = "protectionIcon";
            this.protectionIcon.Size = new System.Drawing.Size(32, 32);
            this.protectionIcon.TabIndex = 0;
            this.protectionIcon.TabStop = false;
            // 
            // protectionStatus
            // 
            this.protectionStatus.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.protectionStatus.Location = new System.Drawing.Point(52, 22);
            this.protectionStatus.Name = "protectionStatus";
            this.protectionStatus.Size = new System.Drawing.Size(345, 20);
            this.protectionStatus.TabIndex = 1;
            // 
            // dbVersionLabel
            // 
            this.dbVersionLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dbVersionLabel.Location = new System.Drawing.Point(52, 44);
            this.dbVersionLabel.Name = "dbVersionLabel";
            this.dbVersionLabel.Size = new System.Drawing.Size(345, 34);
            this.dbVersionLabel.TabIndex = 2;
            // 
            // updateDbLink
            // 
            this.updateDbLink.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.updateDbLink.Location = new System.Drawing.Point(52, 78);
            this.updateDbLink.Name = "updateDbLink";
            this.updateDbLink.Size = new System.Drawing.Size(345, 20);
            this.updateDbLink.TabIndex = 3;
            this.updateDbLink.TabStop = true;
            this.updateDbLink.Text = "Update Database Now >>";
            this.updateDbLink.VisitedLinkColor = System.Drawing.Color.Blue;
            this.updateDbLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.updateDbLink_LinkClicked);
            // 
            // engineGroup
            // 
            this.engineGroup.Controls.Add(this.engineIcon);
            this.engineGroup.Controls.Add(this.engineStatus);
            this.engineGroup.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.engineGroup.Location = new System.Drawing.Point(15, 200);
            this.engineGroup.Name = "engineGroup";
            this.engineGroup.Size = new System.Drawing.Size(407, 78);
            this.engineGroup.TabIndex = 4;
            this.engineGroup.TabStop = false;
            this.engineGroup.Text = "Protector Engine";
            // 
            // engineIcon
            // 
            this.engineIcon.Image = global::SpyCatcher.Properties.Resources.status_engine;
            this.engineIcon.Location = new System.Drawing.Point(10, 24);
            this.engineIcon.Name = "engineIcon";
            this.engineIcon.Size = new System.Drawing.Size(32, 32);
            this.engineIcon.TabIndex = 0;
            this.engineIcon.TabStop = false;
            // 
            // engineStatus
            // 
            this.engineStatus.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.engineStatus.Location = new System.Drawing.Point(52, 22);
            this.engineStatus.Name = "engineStatus";
            this.engineStatus.Size = new System.Drawing.Size(345, 50);
            this.engineStatus.TabIndex = 1;
            // 
            // scanGroup
            // 
            this.scanGroup.Controls.Add(this.scanIcon);
            this.scanGroup.Controls.Add(this.scanStatus);
            this.scanGroup.Controls.Add(this.lastScanLabel);
            this.scanGroup.Controls.Add(this.nextScanLabel);
            this.scanGroup.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.scanGroup.Location = new System.Drawing.Point(15, 284);
            this.scanGroup.Name = "scanGroup";
            this.scanGroup.Size = new System.Drawing.Size(407, 132);
            this.scanGroup.TabIndex = 5;
            this.scanGroup.TabStop = false;
            this.scanGroup.Text = "Spyware Scan";
            // 
            // scanIcon
            // 
            this.scanIcon.Image = global::SpyCatcher.Properties.Resources.status_scan;
            this.scanIcon.Location = new System.Drawing.Point(10, 24);
            this.scanIcon.Name = "scanIcon";
            this.scanIcon.Size = new System.Drawing.Size(32, 32);
            this.scanIcon.TabIndex = 0;
            this.scanIcon.TabStop = false;
            // 
            // scanStatus
            // 
            this.scanStatus.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.scanStatus.Location = new System.Drawing.Point(52, 22);
            this.scanStatus.Name = "scanStatus";
            this.scanStatus.Size = new System.Drawing.Size(345, 20);
            this.scanStatus.TabIndex = 1;
            // 
            // lastScanLabel
            // 
            this.lastScanLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lastScanLabel.Location = new System.Drawing.Point(52, 44);
            this.lastScanLabel.Name = "lastScanLabel";
            this.lastScanLabel.Size = new System.Drawing.Size(345, 54);
            this.lastScanLabel.TabIndex = 2;
            // 
            // nextScanLabel
            // 
            this.nextScanLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nextScanLabel.Location = new System.Drawing.Point(52, 102);
            this.nextScanLabel.Name = "nextScanLabel";
            this.nextScanLabel.Size = new System.Drawing.Size(345, 20);
            this.nextScanLabel.TabIndex = 3;
            // 
            // helpLink
            // 
            this.helpLink.Location = new System.Drawing.Point(15, 424);
            this.helpLink.Name = "helpLink";
            this.helpLink.Size = new System.Drawing.Size(100, 20);
            this.helpLink.TabIndex = 6;
            this.helpLink.TabStop = true;
            this.helpLink.Text = "Help";
            this.helpLink.VisitedLinkColor = System.Drawing.Color.Blue;
            this.helpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.helpLink_LinkClicked);
            // 
            // Panel_Status
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.topRowShadow);
            this.Controls.Add(this.statusIcon);
            this.Controls.Add(this.staticHeaderText);
            this.Controls.Add(this.protectionGroup);
            this.Controls.Add(this.engineGroup);
            this.Controls.Add(this.scanGroup);
            this.Controls.Add(this.helpLink);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "Panel_Status";
            this.Size = new System.Drawing.Size(438, 452);
            ((System.ComponentModel.ISupportInitialize)(this.topRowShadow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.protectionIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.engineIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.scanIcon)).EndInit();
            this.protectionGroup.ResumeLayout(false);
            this.engineGroup.ResumeLayout(false);
            this.scanGroup.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// The refresh happens before base.OnVisibleChanged raises VisibleChanged, as on the About
        /// page.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible)
            {
                RefreshPanel();
            }
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Reads the state of protection, the engine and scanning into the page. The header shows
        /// the OK picture only while protection is on, the engine answers without complaint and
        /// the database's version can be read.
        /// </summary>
        protected void RefreshPanel()
        {
            // Each failing section clears this flag. The scan, last-scan and next-scan lines never
            // touch it, so the header ignores them.
            bool allOk = true;

            // Protection: the responders answer the engine only for the active session
            if (Program.Inst.IsActiveUser)
            {
                protectionStatus.Text = "Real-time protection is on.";
            }
            else
            {
                protectionStatus.Text = "Real-time protection is paused for this session.";
                allOk = false;
            }

            // With no manager, the link is disabled and the header turns to the warning.
            DBUpdateMgr updateMgr = Program.UpdateMgr;
            if (updateMgr == null)
            {
                dbVersionLabel.Text = "Spyware database: not available";
                updateDbLink.Enabled = false;
                allOk = false;
            }
            else
            {
                try
                {
                    DateTime date;
                    uint version;
                    // The date is formatted "d MMM yyyy": day without a leading zero, short month
                    // name, four-digit year.
                    updateMgr.GetVersionInfo(out date, out version);
                    if (version == 0) // never updated
                        dbVersionLabel.Text = "Spyware database: not updated yet";
                    else
                        dbVersionLabel.Text = String.Format("Spyware database: version {0}, dated {1}", version, date.ToString("d MMM yyyy"));
                }
                catch (Exception ex)
                {
                    // The exception text is shown inline and the rest of the page still refreshes.
                    dbVersionLabel.Text = "Spyware database: version unknown (" + ex.Message + ")";
                    allOk = false;
                }

                // No second update while one is under way
                if (updateMgr.State == DBUpdateMgr.UpdateState.Idle)
                {
                    updateDbLink.Text = "Update Database Now >>";
                    // Enabled is set on both branches, so a link disabled during an update comes
                    // back once the state returns to Idle.
                    updateDbLink.Enabled = true;
                }
                else
                {
                    updateDbLink.Text = "Updating database...";
                    updateDbLink.Enabled = false;
                }
            }

            // Engine: an integrity check that reports nothing means all is well
            if (engine == null)
            {
                engineStatus.Text = "The Protector engine is not available.";
                allOk = false;
            }
            else
            {
                try
                {
                    // Null and an empty array both count as healthy. Otherwise the entries are
                    // joined with "; ", so {"a","b"} shows as "a; b".
                    string[] problems = engine.CheckIntegrity();
                    if (problems == null || problems.Length == 0)
                    {
                        engineStatus.Text = "The Protector engine is running.";
                    }
                    else
                    {
                        engineStatus.Text = "The Protector engine reports: " + String.Join("; ", problems);
                        allOk = false;
                    }
                }
                catch (Exception ex)
                {
                    engineStatus.Text = "The Protector engine is not responding: " + ex.Message;
                    allOk = false;
                }
            }

            // Scan: running now, the last one and the next scheduled one
            try
            {
                // A null scan object reads as "No scan is running", not as unknown; only an
                // exception from StateOfScan gives "unknown".
                if (scan != null && scan.StateOfScan == ScanState.Active)
                    scanStatus.Text = "A spyware scan is in progress.";
                else
                    scanStatus.Text = "No scan is running.";
            }
            catch (Exception)
            {
                scanStatus.Text = "Scan state unknown.";
            }

            DateTime lastScanDate = Program.MySettings.ScanLastScanDate;
            // The settings value DateTime.MinValue marks that no scan has finished yet.
            if (lastScanDate == DateTime.MinValue) // never scanned
            {
                lastScanLabel.Text = "Last scan: never";
            }
            else
            {
                // Type and result are printed as the settings hold them, with no mapping to other
                // words.
                lastScanLabel.Text = String.Format("Last scan: {0}, {1} scan. Result: {2}",
                    lastScanDate.ToString("d MMM yyyy, h:mm tt"), Program.MySettings.ScanLastScanType, Program.MySettings.ScanCompletionResult);
            }

            DateTime nextScanDate = Program.Inst.NextScanDate;
            // DateTime.MaxValue from Program marks that nothing is scheduled.
            if (nextScanDate == DateTime.MaxValue)
                nextScanLabel.Text = "Next scheduled scan: no scan scheduled";
            else
                nextScanLabel.Text = "Next scheduled scan: " + nextScanDate.ToString("d MMM yyyy, h:mm tt");

            // Only the image and header text change; the three group icons stay fixed.
            if (allOk)
            {
                statusIcon.Image = Properties.Resources.status_ok;
                staticHeaderText.Text = "SpyCatcher is protecting your computer against spyware.";
            }
            else
            {
                statusIcon.Image = Properties.Resources.status_excl;
                staticHeaderText.Text = "SpyCatcher needs your attention.  See the items below.";
            }
        }

        #region Event Handlers

        /// <summary>
        /// Program raises its scan events on the UI thread: the state when a scan starts and
        /// stops, then the outcome once the result is saved. A hidden page is refreshed when next
        /// shown.
        /// </summary>
        private void Program_OnScanStateChanged(ScanState newState)
        {
            if (Visible)
                RefreshPanel();
        }

        private void Program_OnScanComplete()
        {
            if (Visible)
                RefreshPanel();
        }

        private void Program_OnScanAborted()
        {
            if (Visible)
                RefreshPanel();
        }

        /// <summary>
        /// The error code and reason are not shown; the page simply reads state again.
        /// </summary>
        private void Program_OnScanFailed(int errorCode, String reason)
        {
            if (Visible)
                RefreshPanel();
        }

        private void updateMgr_StateChanged(DBUpdateMgr.UpdateState newState)
        {
            // A hidden page is refreshed when next shown
            if (!Visible)
                return;

            // Raised on the update's own threads
            if (this.InvokeRequired)
            {
                // BeginInvoke queues this same handler with the same state on the UI thread and
                // does not block the update thread. The return keeps RefreshPanel off the update
                // thread.
                BeginInvoke(new DBUpdateMgr.StateChangedEventHandler(updateMgr_StateChanged), new object[] { newState });
                return;
            }

            RefreshPanel();
        }

        private void updateDbLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // If the manager has already left Idle by the time of the refresh, the link shows the
            // updating text and is disabled; later changes arrive through updateMgr_StateChanged.
            Program.Inst.KickoffDbUpdate();
            RefreshPanel();
        }

        private void helpLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The help context is the Status tab's own.
            Program.ShowHelp(HelpContextID.StatusTab);
        }

        #endregion
    }
}
