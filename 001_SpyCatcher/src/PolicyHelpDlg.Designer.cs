using SpyCatcher.Properties;

namespace SpyCatcher
{
    partial class PolicyHelpDlg
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if(disposing) {
                if(allowIcon != null) {
                    allowIcon.Dispose();
                }

                if(askIcon != null) {
                    askIcon.Dispose();
                }

                if (blockIcon != null) {
                    blockIcon.Dispose();
                }

                if(components != null) {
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
            this.headerText = new System.Windows.Forms.Label();
            this.allowLabel = new System.Windows.Forms.Label();
            this.askLabel = new System.Windows.Forms.Label();
            this.blockLabel = new System.Windows.Forms.Label();
            this.ignoreLabel = new System.Windows.Forms.Label();
            this.allowIcon = new System.Windows.Forms.PictureBox();
            this.askIcon = new System.Windows.Forms.PictureBox();
            this.blockIcon = new System.Windows.Forms.PictureBox();
            this.allowText = new System.Windows.Forms.Label();
            this.askText = new System.Windows.Forms.Label();
            this.blockText = new System.Windows.Forms.Label();
            this.ignoreText = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.allowIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.askIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.blockIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // headerText
            // 
            this.headerText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.headerText.Location = new System.Drawing.Point(12, 9);
            this.headerText.Name = "headerText";
            this.headerText.Size = new System.Drawing.Size(349, 31);
            this.headerText.TabIndex = 1;
            this.headerText.Text = "Following is what each policy means when applied to a Vendor:";
            // 
            // allowLabel
            // 
            this.allowLabel.AutoSize = true;
            this.allowLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.allowLabel.Location = new System.Drawing.Point(50, 43);
            this.allowLabel.Name = "allowLabel";
            this.allowLabel.Size = new System.Drawing.Size(45, 16);
            this.allowLabel.TabIndex = 2;
            this.allowLabel.Text = "Allow";
            // 
            // askLabel
            // 
            this.askLabel.AutoSize = true;
            this.askLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.askLabel.Location = new System.Drawing.Point(50, 125);
            this.askLabel.Name = "askLabel";
            this.askLabel.Size = new System.Drawing.Size(59, 16);
            this.askLabel.TabIndex = 5;
            this.askLabel.Text = "Ask Me";
            // 
            // blockLabel
            // 
            this.blockLabel.AutoSize = true;
            this.blockLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.blockLabel.Location = new System.Drawing.Point(50, 209);
            this.blockLabel.Name = "blockLabel";
            this.blockLabel.Size = new System.Drawing.Size(47, 16);
            this.blockLabel.TabIndex = 7;
            this.blockLabel.Text = "Block";
            // 
            // ignoreLabel
            // 
            this.ignoreLabel.AutoSize = true;
            this.ignoreLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ignoreLabel.Location = new System.Drawing.Point(50, 288);
            this.ignoreLabel.Name = "ignoreLabel";
            this.ignoreLabel.Size = new System.Drawing.Size(52, 16);
            this.ignoreLabel.TabIndex = 9;
            this.ignoreLabel.Text = "Ignore";
            // 
            // allowIcon
            // 
            this.allowIcon.Location = new System.Drawing.Point(12, 43);
            this.allowIcon.Name = "allowIcon";
            this.allowIcon.Size = new System.Drawing.Size(32, 32);
            this.allowIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.allowIcon.TabIndex = 14;
            this.allowIcon.TabStop = false;
            // 
            // askIcon
            // 
            this.askIcon.Location = new System.Drawing.Point(12, 125);
            this.askIcon.Name = "askIcon";
            this.askIcon.Size = new System.Drawing.Size(32, 32);
            this.askIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.askIcon.TabIndex = 15;
            this.askIcon.TabStop = false;
            // 
            // blockIcon
            // 
            this.blockIcon.Location = new System.Drawing.Point(12, 209);
            this.blockIcon.Name = "blockIcon";
            this.blockIcon.Size = new System.Drawing.Size(32, 32);
            this.blockIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.blockIcon.TabIndex = 16;
            this.blockIcon.TabStop = false;
            // 
            // allowText
            // 
            this.allowText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allowText.Location = new System.Drawing.Point(65, 65);
            this.allowText.Name = "allowText";
            this.allowText.Size = new System.Drawing.Size(296, 39);
            this.allowText.TabIndex = 3;
            this.allowText.Text = "All software that is digitally signed by the vendor will be allowed to run.  Use " +
    "this option to permit all software from a vendor you trust.";
            // 
            // askText
            // 
            this.askText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.askText.Location = new System.Drawing.Point(65, 147);
            this.askText.Name = "askText";
            this.askText.Size = new System.Drawing.Size(296, 39);
            this.askText.TabIndex = 6;
            this.askText.Text = "Every time any software from the vendor tries to execute, SpyCatcher will ask you" +
    " whether or not it should be allowed to run.";
            // 
            // blockText
            // 
            this.blockText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.blockText.Location = new System.Drawing.Point(65, 231);
            this.blockText.Name = "blockText";
            this.blockText.Size = new System.Drawing.Size(296, 57);
            this.blockText.TabIndex = 8;
            this.blockText.Text = "Any software that is digitally signed by this vendor will not be allowed to run.  " +
    "Use this option to prevent installation and execution of programs from vendors " +
    "you don\'t trust.";
            // 
            // ignoreText
            // 
            this.ignoreText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ignoreText.Location = new System.Drawing.Point(65, 310);
            this.ignoreText.Name = "ignoreText";
            this.ignoreText.Size = new System.Drawing.Size(296, 57);
            this.ignoreText.TabIndex = 10;
            this.ignoreText.Text = "Do not take any special action based on the vendor alone.  Any software from this" +
    " vendor will still be subject to SpyCatcher\'s other protection settings, includi" +
    "ng Application and Behavioral settings.";
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.okButton.Location = new System.Drawing.Point(286, 382);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "Close";
            this.okButton.UseVisualStyleBackColor = false;
            this.okButton.Click += new System.EventHandler(okButton_Click);
            // 
            // PolicyHelpDlg
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(373, 417);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.ignoreText);
            this.Controls.Add(this.blockText);
            this.Controls.Add(this.askText);
            this.Controls.Add(this.allowText);
            this.Controls.Add(this.blockIcon);
            this.Controls.Add(this.askIcon);
            this.Controls.Add(this.allowIcon);
            this.Controls.Add(this.ignoreLabel);
            this.Controls.Add(this.blockLabel);
            this.Controls.Add(this.askLabel);
            this.Controls.Add(this.allowLabel);
            this.Controls.Add(this.headerText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PolicyHelpDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Vendor Policies";
            this.Load += new System.EventHandler(this.PolicyHelpDlg_Load);
            ((System.ComponentModel.ISupportInitialize)(this.allowIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.askIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.blockIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label headerText;
        private System.Windows.Forms.Label allowLabel;
        private System.Windows.Forms.Label askLabel;
        private System.Windows.Forms.Label blockLabel;
        private System.Windows.Forms.Label ignoreLabel;
        private System.Windows.Forms.PictureBox allowIcon;
        private System.Windows.Forms.PictureBox askIcon;
        private System.Windows.Forms.PictureBox blockIcon;
        private System.Windows.Forms.Label allowText;
        private System.Windows.Forms.Label askText;
        private System.Windows.Forms.Label blockText;
        private System.Windows.Forms.Label ignoreText;
        private System.Windows.Forms.Button okButton;

        private readonly bool vendor;
    }
}
