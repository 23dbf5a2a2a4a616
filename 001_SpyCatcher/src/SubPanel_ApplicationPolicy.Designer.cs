namespace SpyCatcher
{
    partial class SubPanel_ApplicationPolicy
    {
        private System.ComponentModel.IContainer components;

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
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.changeActionButton = new System.Windows.Forms.Button();
            this.policyHelpLink = new System.Windows.Forms.LinkLabel();
            this.infoButton = new System.Windows.Forms.Button();
            this.fingerprintAppLink = new System.Windows.Forms.LinkLabel();
            this.knownAppListView = new KnownAppListView();
            this.statusHeader = new System.Windows.Forms.ColumnHeader();
            this.deleteButton = new System.Windows.Forms.Button();
            this.statusHelpLink = new System.Windows.Forms.LinkLabel();
            this.staticHeaderText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // subPanelHdr
            // 
            this.subPanelHdr.Size = new System.Drawing.Size(511, 42);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.DarkBlue;
            this.label1.Location = new System.Drawing.Point(15, 132);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(496, 32);
            this.label1.TabIndex = 13;
            this.label1.Text = "Recognized Software Found";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // changeActionButton
            // 
            this.changeActionButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.changeActionButton.BackColor = System.Drawing.Color.FromArgb(170, 200, 220);
            this.changeActionButton.Enabled = false;
            this.changeActionButton.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.changeActionButton.Location = new System.Drawing.Point(360, 420);
            this.changeActionButton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.changeActionButton.Name = "changeActionButton";
            this.changeActionButton.Size = new System.Drawing.Size(143, 27);
            this.changeActionButton.TabIndex = 6;
            this.changeActionButton.Text = "Change Policy...";
            this.changeActionButton.UseVisualStyleBackColor = false;
            this.changeActionButton.Click += new System.EventHandler(this.changeActionButton_Click);
            // 
            // policyHelpLink
            // 
            this.policyHelpLink.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.policyHelpLink.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.policyHelpLink.LinkArea = new System.Windows.Forms.LinkArea(0, 29);
            this.policyHelpLink.Location = new System.Drawing.Point(166, 96);
            this.policyHelpLink.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.policyHelpLink.Name = "policyHelpLink";
            this.policyHelpLink.Size = new System.Drawing.Size(345, 19);
            this.policyHelpLink.TabIndex = 2;
            this.policyHelpLink.TabStop = true;
            this.policyHelpLink.Text = "What does each \"policy\" mean?";
            this.policyHelpLink.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.policyHelpLink.VisitedLinkColor = System.Drawing.Color.Blue;
            this.policyHelpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.policyHelpLink_LinkClicked);
            // 
            // infoButton
            // 
            this.infoButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.infoButton.BackColor = System.Drawing.Color.FromArgb(170, 200, 220);
            this.infoButton.Enabled = false;
            this.infoButton.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.infoButton.Location = new System.Drawing.Point(14, 420);
            this.infoButton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.infoButton.Name = "infoButton";
            this.infoButton.Size = new System.Drawing.Size(114, 27);
            this.infoButton.TabIndex = 4;
            this.infoButton.Text = "Get Info...";
            this.infoButton.UseVisualStyleBackColor = false;
            this.infoButton.Click += new System.EventHandler(this.infoButton_Click);
            // 
            // fingerprintAppLink
            // 
            this.fingerprintAppLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.fingerprintAppLink.LinkArea = new System.Windows.Forms.LinkArea(51, 20);
            this.fingerprintAppLink.Location = new System.Drawing.Point(21, 479);
            this.fingerprintAppLink.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.fingerprintAppLink.Name = "fingerprintAppLink";
            this.fingerprintAppLink.Size = new System.Drawing.Size(535, 24);
            this.fingerprintAppLink.TabIndex = 15;
            this.fingerprintAppLink.TabStop = true;
            this.fingerprintAppLink.Text = "To add a running application to this list, use the System Explorer tool.";
            this.fingerprintAppLink.UseCompatibleTextRendering = true;
            this.fingerprintAppLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.fingerprintAppLink_LinkClicked);
            // 
            // knownAppListView
            // 
            this.knownAppListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.knownAppListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.statusHeader});
            this.knownAppListView.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.knownAppListView.FullRowSelect = true;
            this.knownAppListView.HideSelection = false;
            this.knownAppListView.Location = new System.Drawing.Point(15, 160);
            this.knownAppListView.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.knownAppListView.MultiSelect = false;
            this.knownAppListView.Name = "knownAppListView";
            this.knownAppListView.Size = new System.Drawing.Size(488, 250);
            this.knownAppListView.TabIndex = 3;
            this.knownAppListView.UseCompatibleStateImageBehavior = false;
            this.knownAppListView.View = System.Windows.Forms.View.Details;
            this.knownAppListView.SelectedIndexChanged += new System.EventHandler(this.knownAppListView_SelectedIndexChanged);
            // 
            // statusHeader
            // 
            this.statusHeader.Text = "Present?";
            // 
            // deleteButton
            // 
            this.deleteButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.deleteButton.BackColor = System.Drawing.Color.LightGray;
            this.deleteButton.Enabled = false;
            this.deleteButton.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.deleteButton.Location = new System.Drawing.Point(136, 420);
            this.deleteButton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new System.Drawing.Size(134, 27);
            this.deleteButton.TabIndex = 5;
            this.deleteButton.Text = "Delete...";
            this.deleteButton.UseVisualStyleBackColor = false;
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
            // 
            // statusHelpLink
            // 
            this.statusHelpLink.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.statusHelpLink.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.statusHelpLink.LinkArea = new System.Windows.Forms.LinkArea(0, 29);
            this.statusHelpLink.Location = new System.Drawing.Point(166, 115);
            this.statusHelpLink.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.statusHelpLink.Name = "statusHelpLink";
            this.statusHelpLink.Size = new System.Drawing.Size(345, 19);
            this.statusHelpLink.TabIndex = 16;
            this.statusHelpLink.TabStop = true;
            this.statusHelpLink.Text = "What does \"present\" mean?";
            this.statusHelpLink.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.statusHelpLink.UseCompatibleTextRendering = true;
            this.statusHelpLink.VisitedLinkColor = System.Drawing.Color.Blue;
            this.statusHelpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.statusHelpLink_LinkClicked);
            // 
            // staticHeaderText
            // 
            this.staticHeaderText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.staticHeaderText.Location = new System.Drawing.Point(15, 56);
            this.staticHeaderText.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.staticHeaderText.Name = "staticHeaderText";
            this.staticHeaderText.Size = new System.Drawing.Size(496, 40);
            this.staticHeaderText.TabIndex = 1;
            this.staticHeaderText.Text = "Here you can set how to treat specific applications found on your system.  Each listed application can be blocked or allowed to run.";
            // 
            // SubPanel_ApplicationPolicy
            // 
            this.Controls.Add(this.statusHelpLink);
            this.Controls.Add(this.deleteButton);
            this.Controls.Add(this.knownAppListView);
            this.Controls.Add(this.fingerprintAppLink);
            this.Controls.Add(this.infoButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.policyHelpLink);
            this.Controls.Add(this.changeActionButton);
            this.Controls.Add(this.staticHeaderText);
            this.Name = "SubPanel_ApplicationPolicy";
            this.Size = new System.Drawing.Size(517, 510);
            this.VisibleChanged += new System.EventHandler(this.SubPanel_ApplicationPolicy_VisibleChanged);
            this.Controls.SetChildIndex(this.staticHeaderText, 0);
            this.Controls.SetChildIndex(this.changeActionButton, 0);
            this.Controls.SetChildIndex(this.policyHelpLink, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.infoButton, 0);
            this.Controls.SetChildIndex(this.fingerprintAppLink, 0);
            this.Controls.SetChildIndex(this.knownAppListView, 0);
            this.Controls.SetChildIndex(this.deleteButton, 0);
            this.Controls.SetChildIndex(this.statusHelpLink, 0);
            this.Controls.SetChildIndex(this.subPanelHdr, 0);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button changeActionButton;
        private System.Windows.Forms.LinkLabel policyHelpLink;
        private System.Windows.Forms.Button infoButton;
        private System.Windows.Forms.LinkLabel fingerprintAppLink;
        private System.Windows.Forms.Label label1;
        private KnownAppListView knownAppListView;
        private System.Windows.Forms.Button deleteButton;
        private System.Windows.Forms.ColumnHeader statusHeader;
        private System.Windows.Forms.LinkLabel statusHelpLink;
        private System.Windows.Forms.Label staticHeaderText;
    }
}
