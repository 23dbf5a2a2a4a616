using System.Drawing;
using System.Windows.Forms;
using Mideto.ProtectorSvc.Interop;
using SpyCatcher.Properties;

namespace SpyCatcher {
    public partial class Panel_Scan : SCPanel 
    {
        private Image[] imgList;
        private Image[] scanImgList;
        private Image[] scheduleButtonImgList;
        private System.ComponentModel.IContainer components = null;
        private Scan scan;
        private PictureBox spyIcon;
        private PictureBox topRowShadow;
        private GroupBox scanInfoGroup;
        private Panel scanProgressPanel;
        private PictureBox scanProgressImg;
        private Label scanProgressCurItem;
        private Label scanProgressAppsFound;
        private Label scanProgressNumItems;
        private Label scanProgressTitle;
        private Button scanNowButton;
        private Label lastScanDateField;
        private Label lastScanTypeField;
        private Label lastScanResultLabel;
        private Label scanCompletionResult;
        private Label nextScanTimeLabel;
        private Label lastScanInfoLabel;
        private Label nextScanTime;
        private Button cancelScanButton;
        private Label lastScanDateLabel;
        private Label lastScanTypeLabel;
        private Label label1;
        private Button scheduleButton;
        private Label label2;

        public Panel_Scan() 
        {
            scan = new ScanClass(); 

            InitializeComponent();
            InitScanPanel();
        }

        private void scanNowButton_MouseEnter(object sender, System.EventArgs e)
        {
            scanNowButton.Image = imgList[1];
        }

        private void scanNowButton_MouseLeave(object sender, System.EventArgs e)
        {
            scanNowButton.Image = imgList[0];
        }

        private void cancelScanButton_MouseEnter(object sender, System.EventArgs e)
        {
            cancelScanButton.Image = imgList[3];
        }

        private void cancelScanButton_MouseLeave(object sender, System.EventArgs e)
        {
            cancelScanButton.Image = imgList[2];
        }

        private void scheduleButton_MouseEnter(object sender, System.EventArgs e)
        {
            scheduleButton.Image = scheduleButtonImgList[1];
        }

        private void scheduleButton_MouseLeave(object sender, System.EventArgs e)
        {
            scheduleButton.Image = scheduleButtonImgList[0];
        }

        private void scheduleButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                using ScanScheduleDlg scDlg = new ScanScheduleDlg();
                if (scDlg.ShowDialog(this) == DialogResult.OK)
                {
                    Program.Scheduler_CalcNextScanDate();
                    UpdateScanInfoDisplay(Program.MySettings.ScanLastScanDate, Program.MySettings.ScanLastScanType, Program.MySettings.ScanCompletionResult, Program.Inst.NextScanDate);
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, ex.Message, "Error");
            }
        }

        private void scanNowButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                using ScanOptionsDlg scanOptions = new ScanOptionsDlg();
                if (scanOptions.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                /*
                    HRESULT IScan::StartScan(    __in ScanType scanType,
                                                __in ScanPriority scanPriority,
                                                __in BOOL fExcludeSystemRestoreFolder,
                                                __in SAFEARRAY* pDirsToScanCopies,
                                                __in ScanThreadPriority scanPriorityWhileScanning)
                */
                scan.StartScan(   scanOptions.ScanTypes,
                                  scanOptions.ScanPriority,
                                  Settings.Default.scanExcludeSystemRestoreFolder,
                                  scanOptions.ScanFolders,
                                  scanOptions.ScanThrottle);
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Error starting scan: " + ex.Message, "SpyCatcher");
            }
        }

        private void cancelScanButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                scan.StopScan();
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Error stopping scan: " + ex.Message, "SpyCatcher");
            }
        }

        private void SetScanDisplay()
        {
            /*
             * Called to update display (since scan start and stop happen asynchronously)      
             *  
             */
            ScanState state = scan.StateOfScan;
            switch (state)
            {
                case ScanState.Idle:
                    EnableScanOptions(true);
                    UpdateScanInfoDisplay(Program.MySettings.ScanLastScanDate, Program.MySettings.ScanLastScanType, Program.MySettings.ScanCompletionResult, Program.Inst.NextScanDate);
                    scanInfoGroup.Show();
                    scanProgressPanel.Hide();
                    break;

                case ScanState.Active:
                    EnableScanOptions(false);
                    scanInfoGroup.Hide();
                    UpdateScanProgressDisplay(state);
                    scanProgressPanel.Show();
                    break;

                default:
                    throw new SCException("Scan Panel: Can't update: Invalid scan state.");
            }
        }

        private void EnableScanOptions(bool enable)
        {
            scheduleButton.Enabled = enable;
            scanNowButton.Visible = enable;
            cancelScanButton.Visible = !enable;
        }

        private void UpdateScanInfoDisplay(System.DateTime lastScanDate, ScanMgr.UIScanType lastScanType, string completionResult, System.DateTime nextScheduledScanTime)
        {
             try
            {
                if (nextScheduledScanTime == System.DateTime.MaxValue)
                {
                    nextScanTime.Text = "no scan scheduled";
                }
                else
                {
                    nextScanTime.Text = nextScheduledScanTime.ToString("d MMM yyyy, h:mm tt");
                }

                // Most recent results
                scanCompletionResult.Text = completionResult;

                if (lastScanDate == System.DateTime.MinValue) // never scanned
                {
                    lastScanDateField.Text = "never";
                    lastScanTypeField.Text = "none";
                }
                else
                {
                    lastScanDateField.Text = lastScanDate.ToString("d MMM yyyy, h:mm tt");
                    lastScanTypeField.Text = lastScanType.ToString();
                }
            }
            catch (System.Exception)
            {
                lastScanDateField.Text = "unknown";
                lastScanTypeField.Text = "unknown";
                scanCompletionResult.Text = "unknown";
            }
        }

        private void UpdateScanProgressDisplay(ScanState curState)
        {
            ScanType curType = ScanType.Memory;
            UpdateScanProgressDisplay(curState, curType);
        }

        private void ScanTypeChanged(ScanType newType)
        {
            UpdateScanProgressDisplay(newType);
        }

        private void UpdateScanProgressDisplay(ScanState curState, ScanType curType)
        {
            if (curState == ScanState.Active)
            {
                UpdateScanProgressDisplay(curType);
            }
        }

        private void UpdateScanProgressDisplay(ScanType curType)
        {
            scanProgressTitle.Text = "Scan in Progress: Scanning " + curType.ToString();

            switch (curType)
            {
                case ScanType.Memory:
                    scanProgressImg.Image = scanImgList[0];
                    break;

                case ScanType.Registry:
                    scanProgressImg.Image = scanImgList[1];
                    break;

                case ScanType.Folders:
                    scanProgressImg.Image = scanImgList[2];
                    break;

                case ScanType.SecondPass:
                    scanProgressImg.Image = scanImgList[2];
                    scanProgressNumItems.Text = "";
                    break;
            }
        }

        void ScanProgress(ScanType scanType, uint memCount, uint regCount, uint fileCount, ComponentType componentType, string componentName, string description)
        {
            UpdateScanProgressDisplay(scanType);

            switch (scanType)
            {
                case ScanType.Memory:
                    scanProgressNumItems.Text = string.Format("Scanned {0} Items", memCount);
                    break;

                case ScanType.Registry:
                    scanProgressNumItems.Text = string.Format("Scanned {0} Entries", regCount);
                    break;

                case ScanType.Folders:
                    scanProgressNumItems.Text = string.Format("Scanned {0} Files", fileCount);
                    break;
                default:
                    scanProgressNumItems.Text = "";
                    break;
            }

            scanProgressCurItem.Text = componentName.ToLower();
        }

        void NewAppComponentFound(uint appID, bool newlyDiscovered, uint totalNewlyDiscoveredApps, ComponentType type, string componentName)
        {
            scanProgressAppsFound.Text = totalNewlyDiscoveredApps.ToString();
        }

        void OnScanStateChanged(ScanState newState)
        {
            SetScanDisplay();
        }

        void scan_ScanTypeChanged(ScanType newType)
        {
            if (this.InvokeRequired)
            {
                ScanTypeChangedDelegate invokeMe = new ScanTypeChangedDelegate(ScanTypeChanged);
                object[] parms = new object[] { newType };
                BeginInvoke(invokeMe, parms);
            }
            else
            {
                ScanTypeChanged(newType);
            }
        }

        void scan_ScanProgress(ScanType curScanType, uint memoryCount, uint registryCount, uint fileCount, ComponentType curComponentType, string componentName, string description)
        {
            if (this.InvokeRequired)
            {
                ScanProgressDelegate invokeMe = new ScanProgressDelegate(ScanProgress);
                object[] parms = new object[] { curScanType, memoryCount, registryCount, fileCount, curComponentType, componentName, description };
                BeginInvoke(invokeMe, parms);
            }
            else
            {
                ScanProgress(curScanType, memoryCount, registryCount, fileCount, curComponentType, componentName, description);
            }
        }

        void scan_NewAppComponentFound(uint appID, bool newlyAdded, uint totalNewlyDiscoveredApps, ComponentType type, string componentName)
        {
            if (this.InvokeRequired)
            {
                NewAppComponentFoundDelegate invokeMe = new NewAppComponentFoundDelegate(NewAppComponentFound);
                object[] parms = new object[] { appID, newlyAdded, totalNewlyDiscoveredApps, type, componentName };
                BeginInvoke(invokeMe, parms);
            }
            else
            {
                NewAppComponentFound(appID, newlyAdded, totalNewlyDiscoveredApps, type, componentName);
            }
        }

        void OnScanComplete()
        {
           SetScanDisplay();
        }

        void OnScanAborted()
        {
            SetScanDisplay();
        }

        void OnScanFailed(int errorCode, string reason)
        {
            SetScanDisplay();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DeInitScanPanel();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lastScanDateLabel = new System.Windows.Forms.Label();
            this.lastScanTypeLabel = new System.Windows.Forms.Label();
            this.lastScanResultLabel = new System.Windows.Forms.Label();
            this.lastScanInfoLabel = new System.Windows.Forms.Label();
            this.nextScanTimeLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.scanInfoGroup = new System.Windows.Forms.GroupBox();
            this.nextScanTime = new System.Windows.Forms.Label();
            this.lastScanDateField = new System.Windows.Forms.Label();
            this.lastScanTypeField = new System.Windows.Forms.Label();
            this.scanCompletionResult = new System.Windows.Forms.Label();
            this.scanProgressPanel = new System.Windows.Forms.Panel();
            this.scanProgressCurItem = new System.Windows.Forms.Label();
            this.scanProgressAppsFound = new System.Windows.Forms.Label();
            this.scanProgressNumItems = new System.Windows.Forms.Label();
            this.scanProgressTitle = new System.Windows.Forms.Label();
            this.scanProgressImg = new System.Windows.Forms.PictureBox();
            this.scanNowButton = new System.Windows.Forms.Button();
            this.cancelScanButton = new System.Windows.Forms.Button();
            this.topRowShadow = new System.Windows.Forms.PictureBox();
            this.spyIcon = new System.Windows.Forms.PictureBox();
            this.scheduleButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.scanInfoGroup.SuspendLayout();
            this.scanProgressPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scanProgressImg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.topRowShadow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spyIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // lastScanDateLabel
            // 
            this.lastScanDateLabel.Location = new System.Drawing.Point(35, 92);
            this.lastScanDateLabel.Name = "lastScanDateLabel";
            this.lastScanDateLabel.Size = new System.Drawing.Size(140, 16);
            this.lastScanDateLabel.TabIndex = 3;
            this.lastScanDateLabel.Text = "Ended at:";
            this.lastScanDateLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lastScanTypeLabel
            // 
            this.lastScanTypeLabel.Location = new System.Drawing.Point(35, 112);
            this.lastScanTypeLabel.Name = "lastScanTypeLabel";
            this.lastScanTypeLabel.Size = new System.Drawing.Size(140, 16);
            this.lastScanTypeLabel.TabIndex = 5;
            this.lastScanTypeLabel.Text = "Type:";
            this.lastScanTypeLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lastScanResultLabel
            // 
            this.lastScanResultLabel.Location = new System.Drawing.Point(35, 132);
            this.lastScanResultLabel.Name = "lastScanResultLabel";
            this.lastScanResultLabel.Size = new System.Drawing.Size(140, 16);
            this.lastScanResultLabel.TabIndex = 7;
            this.lastScanResultLabel.Text = "Completion status:";
            this.lastScanResultLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lastScanInfoLabel
            // 
            this.lastScanInfoLabel.Location = new System.Drawing.Point(15, 67);
            this.lastScanInfoLabel.Name = "lastScanInfoLabel";
            this.lastScanInfoLabel.Size = new System.Drawing.Size(140, 16);
            this.lastScanInfoLabel.TabIndex = 2;
            this.lastScanInfoLabel.Text = "Last Scan Summary:";
            this.lastScanInfoLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // nextScanTimeLabel
            // 
            this.nextScanTimeLabel.Location = new System.Drawing.Point(15, 22);
            this.nextScanTimeLabel.Name = "nextScanTimeLabel";
            this.nextScanTimeLabel.Size = new System.Drawing.Size(140, 16);
            this.nextScanTimeLabel.TabIndex = 0;
            this.nextScanTimeLabel.Text = "Next scheduled scan:";
            this.nextScanTimeLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(243, 45);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(116, 16);
            this.label1.TabIndex = 5;
            this.label1.Text = "Recognized Items:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // scanInfoGroup
            // 
            this.scanInfoGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.scanInfoGroup.Controls.Add(this.nextScanTimeLabel);
            this.scanInfoGroup.Controls.Add(this.nextScanTime);
            this.scanInfoGroup.Controls.Add(this.lastScanInfoLabel);
            this.scanInfoGroup.Controls.Add(this.lastScanDateLabel);
            this.scanInfoGroup.Controls.Add(this.lastScanDateField);
            this.scanInfoGroup.Controls.Add(this.lastScanTypeLabel);
            this.scanInfoGroup.Controls.Add(this.lastScanTypeField);
            this.scanInfoGroup.Controls.Add(this.lastScanResultLabel);
            this.scanInfoGroup.Controls.Add(this.scanCompletionResult);
            this.scanInfoGroup.Location = new System.Drawing.Point(15, 146);
            this.scanInfoGroup.Name = "scanInfoGroup";
            this.scanInfoGroup.Size = new System.Drawing.Size(407, 293);
            this.scanInfoGroup.TabIndex = 9;
            this.scanInfoGroup.TabStop = false;
            this.scanInfoGroup.Text = "Scan Information";
            // 
            // nextScanTime
            // 
            this.nextScanTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nextScanTime.Location = new System.Drawing.Point(161, 22);
            this.nextScanTime.Name = "nextScanTime";
            this.nextScanTime.Size = new System.Drawing.Size(235, 16);
            this.nextScanTime.TabIndex = 1;
            // 
            // lastScanDateField
            // 
            this.lastScanDateField.AccessibleDescription = "Date of last scan for spyware";
            this.lastScanDateField.AccessibleName = "Last Spyware Scan";
            this.lastScanDateField.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lastScanDateField.Location = new System.Drawing.Point(181, 92);
            this.lastScanDateField.Name = "lastScanDateField";
            this.lastScanDateField.Size = new System.Drawing.Size(215, 16);
            this.lastScanDateField.TabIndex = 4;
            this.lastScanDateField.Text = "never";
            // 
            // lastScanTypeField
            // 
            this.lastScanTypeField.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lastScanTypeField.Location = new System.Drawing.Point(181, 112);
            this.lastScanTypeField.Name = "lastScanTypeField";
            this.lastScanTypeField.Size = new System.Drawing.Size(215, 16);
            this.lastScanTypeField.TabIndex = 6;
            // 
            // scanCompletionResult
            // 
            this.scanCompletionResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.scanCompletionResult.Location = new System.Drawing.Point(181, 132);
            this.scanCompletionResult.Name = "scanCompletionResult";
            this.scanCompletionResult.Size = new System.Drawing.Size(223, 80);
            this.scanCompletionResult.TabIndex = 8;
            // 
            // scanProgressPanel
            // 
            this.scanProgressPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.scanProgressPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.scanProgressPanel.Controls.Add(this.label1);
            this.scanProgressPanel.Controls.Add(this.scanProgressCurItem);
            this.scanProgressPanel.Controls.Add(this.scanProgressAppsFound);
            this.scanProgressPanel.Controls.Add(this.scanProgressNumItems);
            this.scanProgressPanel.Controls.Add(this.scanProgressTitle);
            this.scanProgressPanel.Controls.Add(this.scanProgressImg);
            this.scanProgressPanel.Location = new System.Drawing.Point(15, 146);
            this.scanProgressPanel.Name = "scanProgressPanel";
            this.scanProgressPanel.Size = new System.Drawing.Size(407, 293);
            this.scanProgressPanel.TabIndex = 8;
            this.scanProgressPanel.Visible = false;
            // 
            // scanProgressCurItem
            // 
            this.scanProgressCurItem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.scanProgressCurItem.Location = new System.Drawing.Point(0, 225);
            this.scanProgressCurItem.Name = "scanProgressCurItem";
            this.scanProgressCurItem.Size = new System.Drawing.Size(404, 68);
            this.scanProgressCurItem.TabIndex = 4;
            // 
            // scanProgressAppsFound
            // 
            this.scanProgressAppsFound.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.scanProgressAppsFound.AutoSize = true;
            this.scanProgressAppsFound.Location = new System.Drawing.Point(362, 45);
            this.scanProgressAppsFound.Name = "scanProgressAppsFound";
            this.scanProgressAppsFound.Size = new System.Drawing.Size(15, 16);
            this.scanProgressAppsFound.TabIndex = 3;
            this.scanProgressAppsFound.Text = "0";
            // 
            // scanProgressNumItems
            // 
            this.scanProgressNumItems.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.scanProgressNumItems.AutoSize = true;
            this.scanProgressNumItems.Location = new System.Drawing.Point(243, 22);
            this.scanProgressNumItems.Name = "scanProgressNumItems";
            this.scanProgressNumItems.Size = new System.Drawing.Size(106, 16);
            this.scanProgressNumItems.TabIndex = 2;
            this.scanProgressNumItems.Text = "Scanned 0 Items";
            // 
            // scanProgressTitle
            // 
            this.scanProgressTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.scanProgressTitle.BackColor = System.Drawing.Color.Transparent;
            this.scanProgressTitle.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.scanProgressTitle.Location = new System.Drawing.Point(18, 0);
            this.scanProgressTitle.Name = "scanProgressTitle";
            this.scanProgressTitle.Size = new System.Drawing.Size(372, 16);
            this.scanProgressTitle.TabIndex = 1;
            this.scanProgressTitle.Text = "Scan in Progress";
            this.scanProgressTitle.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // scanProgressImg
            // 
            this.scanProgressImg.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.scanProgressImg.Location = new System.Drawing.Point(0, 19);
            this.scanProgressImg.Name = "scanProgressImg";
            this.scanProgressImg.Size = new System.Drawing.Size(237, 203);
            this.scanProgressImg.TabIndex = 0;
            this.scanProgressImg.TabStop = false;
            this.scanProgressImg.WaitOnLoad = true;
            // 
            // scanNowButton
            // 
            this.scanNowButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.scanNowButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.scanNowButton.FlatAppearance.BorderSize = 0;
            this.scanNowButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.scanNowButton.Location = new System.Drawing.Point(228, 94);
            this.scanNowButton.Margin = new System.Windows.Forms.Padding(0);
            this.scanNowButton.Name = "scanNowButton";
            this.scanNowButton.Size = new System.Drawing.Size(147, 37);
            this.scanNowButton.TabIndex = 7;
            this.scanNowButton.UseVisualStyleBackColor = false;
            this.scanNowButton.MouseLeave += new System.EventHandler(this.scanNowButton_MouseLeave);
            this.scanNowButton.Click += new System.EventHandler(this.scanNowButton_Click);
            this.scanNowButton.MouseEnter += new System.EventHandler(this.scanNowButton_MouseEnter);
            // 
            // cancelScanButton
            // 
            this.cancelScanButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelScanButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cancelScanButton.FlatAppearance.BorderSize = 0;
            this.cancelScanButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cancelScanButton.Location = new System.Drawing.Point(228, 94);
            this.cancelScanButton.Margin = new System.Windows.Forms.Padding(0);
            this.cancelScanButton.Name = "cancelScanButton";
            this.cancelScanButton.Size = new System.Drawing.Size(147, 37);
            this.cancelScanButton.TabIndex = 7;
            this.cancelScanButton.UseVisualStyleBackColor = false;
            this.cancelScanButton.Visible = false;
            this.cancelScanButton.MouseLeave += new System.EventHandler(this.cancelScanButton_MouseLeave);
            this.cancelScanButton.Click += new System.EventHandler(this.cancelScanButton_Click);
            this.cancelScanButton.MouseEnter += new System.EventHandler(this.cancelScanButton_MouseEnter);
            // 
            // topRowShadow
            // 
            this.topRowShadow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.topRowShadow.BackgroundImage = Resources.panel_shadow;
            this.topRowShadow.Enabled = false;
            this.topRowShadow.Location = new System.Drawing.Point(0, 0);
            this.topRowShadow.Name = "topRowShadow";
            this.topRowShadow.Size = new System.Drawing.Size(438, 6);
            this.topRowShadow.TabIndex = 4;
            this.topRowShadow.TabStop = false;
            // 
            // spyIcon
            // 
            this.spyIcon.Enabled = false;
            this.spyIcon.Image = Resources.hdr_scan;
            this.spyIcon.Location = new System.Drawing.Point(15, 13);
            this.spyIcon.Name = "spyIcon";
            this.spyIcon.Size = new System.Drawing.Size(65, 66);
            this.spyIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.spyIcon.TabIndex = 0;
            this.spyIcon.TabStop = false;
            // 
            // scheduleButton
            // 
            this.scheduleButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.scheduleButton.FlatAppearance.BorderSize = 0;
            this.scheduleButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.scheduleButton.Location = new System.Drawing.Point(54, 94);
            this.scheduleButton.Margin = new System.Windows.Forms.Padding(0);
            this.scheduleButton.Name = "scheduleButton";
            this.scheduleButton.Size = new System.Drawing.Size(147, 37);
            this.scheduleButton.TabIndex = 6;
            this.scheduleButton.UseVisualStyleBackColor = false;
            this.scheduleButton.MouseLeave += new System.EventHandler(this.scheduleButton_MouseLeave);
            this.scheduleButton.Click += new System.EventHandler(this.scheduleButton_Click);
            this.scheduleButton.MouseEnter += new System.EventHandler(this.scheduleButton_MouseEnter);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.Location = new System.Drawing.Point(99, 13);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(323, 66);
            this.label2.TabIndex = 10;
            this.label2.Text = "On this page you can scan your computer for spyware, or schedule scans to happen " +
                "automatically.";
            // 
            // Panel_Scan
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.topRowShadow);
            this.Controls.Add(this.spyIcon);
            this.Controls.Add(this.scheduleButton);
            this.Controls.Add(this.scanNowButton);
            this.Controls.Add(this.cancelScanButton);
            this.Controls.Add(this.scanProgressPanel);
            this.Controls.Add(this.scanInfoGroup);
            this.Name = "Panel_Scan";
            this.scanInfoGroup.ResumeLayout(false);
            this.scanProgressPanel.ResumeLayout(false);
            this.scanProgressPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scanProgressImg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.topRowShadow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spyIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private delegate void ScanTypeChangedDelegate(ScanType newType);
        private delegate void ScanProgressDelegate(ScanType scanType, uint memCount, uint regCount, uint fileCount, ComponentType componentType, string componentName, string description);
        private delegate void NewAppComponentFoundDelegate(uint appID, bool newlyAdded, uint totalNewlyDiscoveredApps, ComponentType type, string componentName);
    }
}
