/*
 * A modal dialog for choosing a scan type and scan priority. On load it preselects both radio
 * groups from the values kept in Program.MySettings. On OK it writes the choices back to those
 * settings and stores the scan type bitmask, folders, priority and throttle that the four
 * read-only properties return. Picking Custom opens CustomScanDlg first, and cancelling that
 * leaves this dialog open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Mideto.ProtectorSvc.Interop;

namespace SpyCatcher
{
	public class ScanOptionsDlg : Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.RadioButton scanOpt_Quick;
        private System.Windows.Forms.RadioButton scanOpt_Deep;
        private System.Windows.Forms.RadioButton scanOpt_Custom;
        private System.Windows.Forms.Label descQuickScan;
        private System.Windows.Forms.GroupBox scanOptionsGroup;
        private System.Windows.Forms.Label descDeepScan;
        private System.Windows.Forms.RadioButton highPriorityRadioBtn;
        private System.Windows.Forms.RadioButton normalPriorityRadioBtn;
        private System.Windows.Forms.GroupBox groupBox;
        private System.Windows.Forms.RadioButton lowPriorityRadioBtn;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private Label label1;
        private Label label2;
        private LinkLabel helpLink;

        /// <summary>
        /// Bitmask of scan kinds, set only by okBtn_Click. scanFolders stays null after a Quick
        /// scan on a fresh dialog, because that branch never assigns it.
        /// </summary>
        uint scanTypes;
        ScanFolder[] scanFolders;
        /// <summary>
        /// These defaults last only until OK is clicked, since every priority branch overwrites
        /// both fields.
        /// </summary>
        TaskPriority scanPriority = TaskPriority.Normal;
        uint scanThrottle = 100;
		public ScanOptionsDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        private void ScanOptionsDlg_Load(object sender, EventArgs e)
        {
            // Any stored value other than Quick or Deep, including Custom itself, checks the
            // Custom option.
            switch (Program.MySettings.ScanLastScanType)
            {
                case ScanMgr.UIScanType.Quick:
                    scanOpt_Quick.Checked = true;
                    break;
                case ScanMgr.UIScanType.Deep:
                    scanOpt_Deep.Checked = true;
                    break;
                default:
                    scanOpt_Custom.Checked = true;
                    break;
            }

			// Priority is stored as text. Anything other than exactly "Low" or "High", including
			// null, falls back to the Medium button.
			string strPriority = Program.MySettings.ScanPriority;
			if (strPriority == "Low")
				lowPriorityRadioBtn.Checked = true;
			else if (strPriority == "High")
				highPriorityRadioBtn.Checked = true;
			else
				normalPriorityRadioBtn.Checked = true;
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // Low is the only level that lowers the throttle, to 10; High and Normal both use
                // 100. Priority is saved before the scan type is handled, so cancelling the custom
                // dialog still keeps the new priority in settings.
                if (lowPriorityRadioBtn.Checked)
                {
                    Program.MySettings.ScanPriority = "Low";
                    scanPriority = TaskPriority.Low;
                    scanThrottle = 10;
                }
                else if (highPriorityRadioBtn.Checked)
                {
                    Program.MySettings.ScanPriority = "High";
                    scanPriority = TaskPriority.High;
                    scanThrottle = 100;
                }
                else
                {
                    Program.MySettings.ScanPriority = "Normal";
                    scanPriority = TaskPriority.Normal;
                    scanThrottle = 100;
                }

                if (scanOpt_Custom.Checked)
                {
                    // Show settings dialog, and get user selections ...
                    using CustomScanDlg dlg = new CustomScanDlg();
                    // Returning here skips setting DialogResult, so this dialog stays open, and
                    // scanTypes and scanFolders keep their earlier values.
                    if (dlg.ShowDialog(this) == DialogResult.Cancel)
                        return;

                    scanTypes = dlg.ScanTypes;
                    scanFolders = dlg.ScanFolders;
                    Program.MySettings.ScanCurScanType = ScanMgr.UIScanType.Custom;
                }
                else if (scanOpt_Deep.Checked)
                {
                    // Going by the flag comments, 15 differs from the Quick value 11 only by 4 (15
                    // - 11 = 4), the file-scan flag. That flag is what makes a Deep scan walk the
                    // folders from GetDeepScanFolders.
                    scanTypes = 15; // Task parameter SCAN_TYPE_MEM | SCAN_TYPE_FILE | SCAN_TYPE_REG | SCAN_TYPE_COOKIE;
                    scanFolders = ScanMgr.GetDeepScanFolders();
                    Program.MySettings.ScanCurScanType = ScanMgr.UIScanType.Deep;
                }
                else
                {
                    scanTypes = 11; // Task parameter SCAN_TYPE_MEM | SCAN_TYPE_REG | SCAN_TYPE_COOKIE;
                    Program.MySettings.ScanCurScanType = ScanMgr.UIScanType.Quick;
                }

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception exc)
            {
                // A failure in any step shows the message and keeps the dialog open. Priority
                // settings written before the failure stay changed.
                MessageBox.Show(this, exc.Message, "Error");
            }        
        }

        public uint ScanTypes
        {
            get
            {
                return scanTypes;
            }
        }

        public ScanFolder[] ScanFolders
        {
            get
            {
                return scanFolders;
            }
        }

        public TaskPriority ScanPriority
        {
            get
            {
                return scanPriority;
            }
        }

        public uint ScanThrottle
        {
            get
            {
                return scanThrottle;
            }
        }

        private void helpLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Program.ShowHelp(45);
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.scanOpt_Quick = new System.Windows.Forms.RadioButton();
            this.scanOpt_Deep = new System.Windows.Forms.RadioButton();
            this.scanOpt_Custom = new System.Windows.Forms.RadioButton();
            this.descQuickScan = new System.Windows.Forms.Label();
            this.scanOptionsGroup = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.descDeepScan = new System.Windows.Forms.Label();
            this.highPriorityRadioBtn = new System.Windows.Forms.RadioButton();
            this.normalPriorityRadioBtn = new System.Windows.Forms.RadioButton();
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.lowPriorityRadioBtn = new System.Windows.Forms.RadioButton();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.helpLink = new System.Windows.Forms.LinkLabel();
            this.scanOptionsGroup.SuspendLayout();
            this.groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // scanOpt_Quick
            // 
            this.scanOpt_Quick.AutoSize = true;
            this.scanOpt_Quick.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.scanOpt_Quick.Location = new System.Drawing.Point(15, 31);
            this.scanOpt_Quick.Name = "scanOpt_Quick";
            this.scanOpt_Quick.Size = new System.Drawing.Size(90, 19);
            this.scanOpt_Quick.TabIndex = 0;
            this.scanOpt_Quick.Text = "Quick Scan";
            this.scanOpt_Quick.UseVisualStyleBackColor = true;
            // 
            // scanOpt_Deep
            // 
            this.scanOpt_Deep.AutoSize = true;
            this.scanOpt_Deep.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.scanOpt_Deep.Location = new System.Drawing.Point(15, 66);
            this.scanOpt_Deep.Margin = new System.Windows.Forms.Padding(0);
            this.scanOpt_Deep.Name = "scanOpt_Deep";
            this.scanOpt_Deep.Size = new System.Drawing.Size(86, 19);
            this.scanOpt_Deep.TabIndex = 1;
            this.scanOpt_Deep.Text = "Deep Scan";
            this.scanOpt_Deep.UseVisualStyleBackColor = true;
            // 
            // scanOpt_Custom
            // 
            this.scanOpt_Custom.AutoSize = true;
            this.scanOpt_Custom.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.scanOpt_Custom.Location = new System.Drawing.Point(15, 104);
            this.scanOpt_Custom.Name = "scanOpt_Custom";
            this.scanOpt_Custom.Size = new System.Drawing.Size(101, 19);
            this.scanOpt_Custom.TabIndex = 2;
            this.scanOpt_Custom.Text = "Custom Scan";
            this.scanOpt_Custom.UseVisualStyleBackColor = true;
            // 
            // descQuickScan
            // 
            this.descQuickScan.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.descQuickScan.Location = new System.Drawing.Point(117, 26);
            this.descQuickScan.Name = "descQuickScan";
            this.descQuickScan.Size = new System.Drawing.Size(293, 33);
            this.descQuickScan.TabIndex = 3;
            this.descQuickScan.Text = "Scan memory, the system registry and internet cookies only.";
            // 
            // scanOptionsGroup
            // 
            this.scanOptionsGroup.Controls.Add(this.label1);
            this.scanOptionsGroup.Controls.Add(this.scanOpt_Quick);
            this.scanOptionsGroup.Controls.Add(this.scanOpt_Deep);
            this.scanOptionsGroup.Controls.Add(this.scanOpt_Custom);
            this.scanOptionsGroup.Controls.Add(this.descQuickScan);
            this.scanOptionsGroup.Controls.Add(this.descDeepScan);
            this.scanOptionsGroup.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.scanOptionsGroup.Location = new System.Drawing.Point(12, 12);
            this.scanOptionsGroup.Name = "scanOptionsGroup";
            this.scanOptionsGroup.Padding = new System.Windows.Forms.Padding(0);
            this.scanOptionsGroup.Size = new System.Drawing.Size(428, 145);
            this.scanOptionsGroup.TabIndex = 0;
            this.scanOptionsGroup.TabStop = false;
            this.scanOptionsGroup.Text = "Scan Type";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(117, 106);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(293, 19);
            this.label1.TabIndex = 5;
            this.label1.Text = "Select the items you want to scan.";
            // 
            // descDeepScan
            // 
            this.descDeepScan.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.descDeepScan.Location = new System.Drawing.Point(117, 62);
            this.descDeepScan.Name = "descDeepScan";
            this.descDeepScan.Size = new System.Drawing.Size(293, 36);
            this.descDeepScan.TabIndex = 4;
            this.descDeepScan.Text = "Scan memory, the system registry, internet cookies, and all files and folders on " +
                "your system.";
            // 
            // highPriorityRadioBtn
            // 
            this.highPriorityRadioBtn.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.highPriorityRadioBtn.Location = new System.Drawing.Point(52, 105);
            this.highPriorityRadioBtn.Name = "highPriorityRadioBtn";
            this.highPriorityRadioBtn.Size = new System.Drawing.Size(318, 21);
            this.highPriorityRadioBtn.TabIndex = 2;
            this.highPriorityRadioBtn.Text = "High";
            this.highPriorityRadioBtn.UseVisualStyleBackColor = true;
            // 
            // normalPriorityRadioBtn
            // 
            this.normalPriorityRadioBtn.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.normalPriorityRadioBtn.Location = new System.Drawing.Point(52, 81);
            this.normalPriorityRadioBtn.Name = "normalPriorityRadioBtn";
            this.normalPriorityRadioBtn.Size = new System.Drawing.Size(318, 21);
            this.normalPriorityRadioBtn.TabIndex = 1;
            this.normalPriorityRadioBtn.Text = "Medium";
            this.normalPriorityRadioBtn.UseVisualStyleBackColor = true;
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.highPriorityRadioBtn);
            this.groupBox.Controls.Add(this.lowPriorityRadioBtn);
            this.groupBox.Controls.Add(this.normalPriorityRadioBtn);
            this.groupBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox.Location = new System.Drawing.Point(12, 163);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new System.Drawing.Size(428, 144);
            this.groupBox.TabIndex = 1;
            this.groupBox.TabStop = false;
            this.groupBox.Text = "Scan Priority";
            // 
            // lowPriorityRadioBtn
            // 
            this.lowPriorityRadioBtn.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lowPriorityRadioBtn.Location = new System.Drawing.Point(52, 59);
            this.lowPriorityRadioBtn.Name = "lowPriorityRadioBtn";
            this.lowPriorityRadioBtn.Size = new System.Drawing.Size(318, 21);
            this.lowPriorityRadioBtn.TabIndex = 0;
            this.lowPriorityRadioBtn.Text = "Low";
            this.lowPriorityRadioBtn.UseVisualStyleBackColor = true;
            // 
            // okBtn
            // 
            this.okBtn.BackColor = System.Drawing.Color.LightGray;
            this.okBtn.Location = new System.Drawing.Point(284, 314);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 2;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = false;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.BackColor = System.Drawing.Color.LightGray;
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(365, 314);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 3;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = false;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(47, 185);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(375, 31);
            this.label2.TabIndex = 4;
            this.label2.Text = "The higher the priority, the sooner the scan will complete, but the less responsi" +
                "ve your system will be during the scan.";
            // 
            // helpLink
            // 
            this.helpLink.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.helpLink.AutoSize = true;
            this.helpLink.Location = new System.Drawing.Point(12, 318);
            this.helpLink.Name = "helpLink";
            this.helpLink.Size = new System.Drawing.Size(29, 13);
            this.helpLink.TabIndex = 5;
            this.helpLink.TabStop = true;
            this.helpLink.Text = "Help";
            this.helpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.helpLink_LinkClicked);
            // 
            // ScanOptionsDlg
            // 
            this.AcceptButton = this.okBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new System.Drawing.Size(452, 349);
            this.Controls.Add(this.helpLink);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.groupBox);
            this.Controls.Add(this.scanOptionsGroup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScanOptionsDlg";
            this.ShowInTaskbar = false;
            this.Text = "Scan Options";
            this.Load += new System.EventHandler(this.ScanOptionsDlg_Load);
            this.scanOptionsGroup.ResumeLayout(false);
            this.scanOptionsGroup.PerformLayout();
            this.groupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion
	}
}
