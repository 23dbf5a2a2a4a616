using System;
using System.Drawing;
using System.Windows.Forms;

namespace SpyCatcher
{
    /// <summary>
    /// Modal dialog for the scheduled scan: how often, at what time of day and at what priority.
    /// On OK the choices are already saved to Program.MySettings, so the caller only has to
    /// recalculate the next scan date.
    /// </summary>
    public class ScanScheduleDlg : Form
    {
        #region Control Declarations

        private System.ComponentModel.IContainer components = null;
        private Label frequencyLabel;
        private ComboBox frequencyComboBox;
        private Label timeLabel;
        private DateTimePicker timePicker;
        private Label infoLabel;
        private GroupBox priorityGroup;
        private RadioButton lowPriorityRadioBtn;
        private RadioButton normalPriorityRadioBtn;
        private RadioButton highPriorityRadioBtn;
        private Button okBtn;
        private Button cancelBtn;
        private LinkLabel helpLink;

        #endregion Control Declarations

        public ScanScheduleDlg()
        {
            // Required for Windows Form Designer support
            InitializeComponent();
        }

        private void ScanScheduleDlg_Load(object sender, EventArgs e)
        {
            string frequency;
            DateTime schedTime;
            string priority;
            lock (Program.MySettings)
            {
                frequency = Program.MySettings.ScanScheduleFrequency;
                schedTime = Program.MySettings.ScanSchedTime;
                priority = Program.MySettings.ScanSchedPriority;
            }

            // The scheduler treats any value it does not know as "Never", so the combo shows it so.
            frequencyComboBox.SelectedItem = frequency;
            if (frequencyComboBox.SelectedIndex < 0)
                frequencyComboBox.SelectedItem = "Never";

            // Only the time of day counts; today's date keeps the picker inside its range.
            timePicker.Value = DateTime.Today + schedTime.TimeOfDay;

            // The same strings that KickoffScan compares: "Low", "High", anything else is Medium.
            if (priority == "Low")
                lowPriorityRadioBtn.Checked = true;
            else if (priority == "High")
                highPriorityRadioBtn.Checked = true;
            else
                normalPriorityRadioBtn.Checked = true;
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            try
            {
                string priority;
                if (lowPriorityRadioBtn.Checked)
                    priority = "Low";
                else if (highPriorityRadioBtn.Checked)
                    priority = "High";
                else
                    priority = "Normal";

                lock (Program.MySettings)
                {
                    Program.MySettings.ScanScheduleFrequency = (string)frequencyComboBox.SelectedItem;
                    Program.MySettings.ScanSchedTime = timePicker.Value;
                    Program.MySettings.ScanSchedPriority = priority;
                    Program.MySettings.Save();
                }

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception exc)
            {
                // A failed save keeps the dialog open, so the caller gets no OK.
                MessageBox.Show(this, exc.Message, "Error");
            }
        }

        private void helpLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Program.ShowHelp(HelpContextID.ScheduleSpywareScans);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.frequencyLabel = new System.Windows.Forms.Label();
            this.frequencyComboBox = new System.Windows.Forms.ComboBox();
            this.timeLabel = new System.Windows.Forms.Label();
            this.timePicker = new System.Windows.Forms.DateTimePicker();
            this.infoLabel = new System.Windows.Forms.Label();
            this.priorityGroup = new System.Windows.Forms.GroupBox();
            this.lowPriorityRadioBtn = new System.Windows.Forms.RadioButton();
            this.normalPriorityRadioBtn = new System.Windows.Forms.RadioButton();
            this.highPriorityRadioBtn = new System.Windows.Forms.RadioButton();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.helpLink = new System.Windows.Forms.LinkLabel();
            this.priorityGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // frequencyLabel
            // 
            this.frequencyLabel.Location = new System.Drawing.Point(12, 15);
            this.frequencyLabel.Name = "frequencyLabel";
            this.frequencyLabel.Size = new System.Drawing.Size(110, 21);
            this.frequencyLabel.TabIndex = 0;
            this.frequencyLabel.Text = "Scan:";
            this.frequencyLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // frequencyComboBox
            // 
            this.frequencyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.frequencyComboBox.Items.AddRange(new object[] {
            "Never",
            "Daily",
            "Sundays",
            "Mondays",
            "Tuesdays",
            "Wednesdays",
            "Thursdays",
            "Fridays",
            "Saturdays",
            "First of each month"});
            this.frequencyComboBox.Location = new System.Drawing.Point(128, 15);
            this.frequencyComboBox.Name = "frequencyComboBox";
            this.frequencyComboBox.Size = new System.Drawing.Size(180, 23);
            this.frequencyComboBox.TabIndex = 1;
            // 
            // timeLabel
            // 
            this.timeLabel.Location = new System.Drawing.Point(12, 48);
            this.timeLabel.Name = "timeLabel";
            this.timeLabel.Size = new System.Drawing.Size(110, 21);
            this.timeLabel.TabIndex = 2;
            this.timeLabel.Text = "At:";
            this.timeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // timePicker
            // 
            this.timePicker.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.timePicker.Location = new System.Drawing.Point(128, 48);
            this.timePicker.Name = "timePicker";
            this.timePicker.ShowUpDown = true;
            this.timePicker.Size = new System.Drawing.Size(120, 21);
            this.timePicker.TabIndex = 3;
            // 
            // infoLabel
            // 
            this.infoLabel.Location = new System.Drawing.Point(12, 80);
            this.infoLabel.Name = "infoLabel";
            this.infoLabel.Size = new System.Drawing.Size(340, 34);
            this.infoLabel.TabIndex = 4;
            this.infoLabel.Text = "A scheduled scan is a Deep Scan: memory, the system registry, internet cookies, " +
                "and all files and folders on your system.";
            // 
            // lowPriorityRadioBtn
            // 
            this.lowPriorityRadioBtn.Location = new System.Drawing.Point(20, 22);
            this.lowPriorityRadioBtn.Name = "lowPriorityRadioBtn";
            this.lowPriorityRadioBtn.Size = new System.Drawing.Size(300, 21);
            this.lowPriorityRadioBtn.TabIndex = 0;
            this.lowPriorityRadioBtn.Text = "Low";
            this.lowPriorityRadioBtn.UseVisualStyleBackColor = true;
            // 
            // normalPriorityRadioBtn
            // 
            this.normalPriorityRadioBtn.Location = new System.Drawing.Point(20, 45);
            this.normalPriorityRadioBtn.Name = "normalPriorityRadioBtn";
            this.normalPriorityRadioBtn.Size = new System.Drawing.Size(300, 21);
            this.normalPriorityRadioBtn.TabIndex = 1;
            this.normalPriorityRadioBtn.Text = "Medium";
            this.normalPriorityRadioBtn.UseVisualStyleBackColor = true;
            // 
            // highPriorityRadioBtn
            // 
            this.highPriorityRadioBtn.Location = new System.Drawing.Point(20, 68);
            this.highPriorityRadioBtn.Name = "highPriorityRadioBtn";
            this.highPriorityRadioBtn.Size = new System.Drawing.Size(300, 21);
            this.highPriorityRadioBtn.TabIndex = 2;
            this.highPriorityRadioBtn.Text = "High";
            this.highPriorityRadioBtn.UseVisualStyleBackColor = true;
            // 
            // priorityGroup
            // 
            this.priorityGroup.Controls.Add(this.lowPriorityRadioBtn);
            this.priorityGroup.Controls.Add(this.normalPriorityRadioBtn);
            this.priorityGroup.Controls.Add(this.highPriorityRadioBtn);
            this.priorityGroup.Location = new System.Drawing.Point(12, 120);
            this.priorityGroup.Name = "priorityGroup";
            this.priorityGroup.Size = new System.Drawing.Size(340, 100);
            this.priorityGroup.TabIndex = 5;
            this.priorityGroup.TabStop = false;
            this.priorityGroup.Text = "Scan Priority";
            // 
            // okBtn
            // 
            this.okBtn.BackColor = System.Drawing.Color.LightGray;
            this.okBtn.Location = new System.Drawing.Point(196, 232);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 6;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = false;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.BackColor = System.Drawing.Color.LightGray;
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(277, 232);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 7;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = false;
            // 
            // helpLink
            // 
            this.helpLink.AutoSize = true;
            this.helpLink.Location = new System.Drawing.Point(12, 236);
            this.helpLink.Name = "helpLink";
            this.helpLink.Size = new System.Drawing.Size(29, 15);
            this.helpLink.TabIndex = 8;
            this.helpLink.TabStop = true;
            this.helpLink.Text = "Help";
            this.helpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.helpLink_LinkClicked);
            // 
            // ScanScheduleDlg
            // 
            this.AcceptButton = this.okBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new System.Drawing.Size(364, 267);
            this.Controls.Add(this.helpLink);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.priorityGroup);
            this.Controls.Add(this.infoLabel);
            this.Controls.Add(this.timePicker);
            this.Controls.Add(this.timeLabel);
            this.Controls.Add(this.frequencyComboBox);
            this.Controls.Add(this.frequencyLabel);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScanScheduleDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Schedule Spyware Scans";
            this.Load += new System.EventHandler(this.ScanScheduleDlg_Load);
            this.priorityGroup.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
