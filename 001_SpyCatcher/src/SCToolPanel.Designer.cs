namespace SpyCatcher
{
    partial class SCToolPanel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.toolIcon = new System.Windows.Forms.PictureBox();
            this.toolLink = new System.Windows.Forms.LinkLabel();
            this.toolText = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.toolIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // toolIcon
            // 
            this.toolIcon.Location = new System.Drawing.Point(22, 3);
            this.toolIcon.Name = "toolIcon";
            this.toolIcon.Size = new System.Drawing.Size(25, 25);
            this.toolIcon.TabIndex = 0;
            this.toolIcon.TabStop = false;
            // 
            // toolLink
            // 
            this.toolLink.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.toolLink.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolLink.Location = new System.Drawing.Point(53, 3);
            this.toolLink.Name = "toolLink";
            this.toolLink.Size = new System.Drawing.Size(382, 25);
            this.toolLink.TabIndex = 0;
            this.toolLink.TabStop = true;
            this.toolLink.Text = "goto tool";
            this.toolLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.toolLink_LinkClicked);
            // 
            // toolText
            // 
            this.toolText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.toolText.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolText.Location = new System.Drawing.Point(54, 28);
            this.toolText.Name = "toolText";
            this.toolText.Size = new System.Drawing.Size(381, 17);
            this.toolText.TabIndex = 1;
            this.toolText.Text = "label1";
            // 
            // SCToolPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.toolIcon);
            this.Controls.Add(this.toolLink);
            this.Controls.Add(this.toolText);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "SCToolPanel";
            this.Size = new System.Drawing.Size(438, 50);
            ((System.ComponentModel.ISupportInitialize)(this.toolIcon)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.PictureBox toolIcon;
        private System.Windows.Forms.LinkLabel toolLink;
        private System.Windows.Forms.Label toolText;
    }
}
