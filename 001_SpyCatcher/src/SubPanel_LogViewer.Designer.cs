namespace SpyCatcher
{
    partial class SubPanel_LogViewer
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ImageList imgList_logEntries;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubPanel_LogViewer));
            this.staticHeaderText = new System.Windows.Forms.Label();
            this.logEntryListView = new System.Windows.Forms.ListView();
            this.colHdr1 = new System.Windows.Forms.ColumnHeader();
            this.colHdr2 = new System.Windows.Forms.ColumnHeader();
            this.colHdr3 = new System.Windows.Forms.ColumnHeader();
            this.colHdr4 = new System.Windows.Forms.ColumnHeader();
            this.dateRangePopup = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.typeSelect_AppActions = new System.Windows.Forms.CheckBox();
            this.typeSelect_Errors = new System.Windows.Forms.CheckBox();
            this.typeSelect_Policy = new System.Windows.Forms.CheckBox();
            imgList_logEntries = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // imgList_logEntries
            // 
            imgList_logEntries.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgList_logEntries.ImageStream")));
            imgList_logEntries.TransparentColor = System.Drawing.Color.Transparent;
            imgList_logEntries.Images.SetKeyName(0, "");
            imgList_logEntries.Images.SetKeyName(1, "");
            imgList_logEntries.Images.SetKeyName(2, "");
            imgList_logEntries.Images.SetKeyName(3, "policy_askme.ico");
            // 
            // staticHeaderText
            // 
            this.staticHeaderText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.staticHeaderText.Location = new System.Drawing.Point(13, 54);
            this.staticHeaderText.Name = "staticHeaderText";
            this.staticHeaderText.Size = new System.Drawing.Size(402, 41);
            this.staticHeaderText.TabIndex = 1;
            this.staticHeaderText.Text = "This page displays information about events that occurred and actions that SpyCatcher took.";
            // 
            // logEntryListView
            // 
            this.logEntryListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.logEntryListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colHdr1,
            this.colHdr2,
            this.colHdr3,
            this.colHdr4});
            this.logEntryListView.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.logEntryListView.FullRowSelect = true;
            this.logEntryListView.Location = new System.Drawing.Point(16, 102);
            this.logEntryListView.Name = "logEntryListView";
            this.logEntryListView.Size = new System.Drawing.Size(399, 274);
            this.logEntryListView.SmallImageList = imgList_logEntries;
            this.logEntryListView.TabIndex = 2;
            this.logEntryListView.UseCompatibleStateImageBehavior = false;
            this.logEntryListView.View = System.Windows.Forms.View.Details;
            // 
            // colHdr1
            // 
            this.colHdr1.Text = "";
            this.colHdr1.Width = 24;
            // 
            // colHdr2
            // 
            this.colHdr2.Text = "Entry";
            this.colHdr2.Width = 200;
            // 
            // colHdr3
            // 
            this.colHdr3.Text = "Time";
            this.colHdr3.Width = 73;
            // 
            // colHdr4
            // 
            this.colHdr4.Text = "Date";
            this.colHdr4.Width = 72;
            // 
            // dateRangePopup
            // 
            this.dateRangePopup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.dateRangePopup.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.dateRangePopup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dateRangePopup.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dateRangePopup.Location = new System.Drawing.Point(346, 399);
            this.dateRangePopup.MaxDropDownItems = 3;
            this.dateRangePopup.Name = "dateRangePopup";
            this.dateRangePopup.Size = new System.Drawing.Size(69, 22);
            this.dateRangePopup.TabIndex = 6;
            this.dateRangePopup.SelectionChangeCommitted += new System.EventHandler(this.dateRangePopup_SelectionChangeCommitted);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(254, 398);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(86, 22);
            this.label1.TabIndex = 10;
            this.label1.Text = "View the last:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(16, 380);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(61, 22);
            this.label2.TabIndex = 12;
            this.label2.Text = "Show:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // typeSelect_AppActions
            // 
            this.typeSelect_AppActions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.typeSelect_AppActions.AutoSize = true;
            this.typeSelect_AppActions.Checked = true;
            this.typeSelect_AppActions.CheckState = System.Windows.Forms.CheckState.Checked;
            this.typeSelect_AppActions.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.typeSelect_AppActions.Location = new System.Drawing.Point(83, 383);
            this.typeSelect_AppActions.Margin = new System.Windows.Forms.Padding(1);
            this.typeSelect_AppActions.Name = "typeSelect_AppActions";
            this.typeSelect_AppActions.Size = new System.Drawing.Size(119, 18);
            this.typeSelect_AppActions.TabIndex = 3;
            this.typeSelect_AppActions.Text = "Application Actions";
            this.typeSelect_AppActions.UseVisualStyleBackColor = true;
            this.typeSelect_AppActions.CheckedChanged += new System.EventHandler(this.typeSelect_CheckedChanged);
            // 
            // typeSelect_Errors
            // 
            this.typeSelect_Errors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.typeSelect_Errors.AutoSize = true;
            this.typeSelect_Errors.Checked = true;
            this.typeSelect_Errors.CheckState = System.Windows.Forms.CheckState.Checked;
            this.typeSelect_Errors.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.typeSelect_Errors.Location = new System.Drawing.Point(83, 423);
            this.typeSelect_Errors.Margin = new System.Windows.Forms.Padding(1);
            this.typeSelect_Errors.Name = "typeSelect_Errors";
            this.typeSelect_Errors.Size = new System.Drawing.Size(56, 18);
            this.typeSelect_Errors.TabIndex = 5;
            this.typeSelect_Errors.Text = "Errors";
            this.typeSelect_Errors.UseVisualStyleBackColor = true;
            this.typeSelect_Errors.CheckedChanged += new System.EventHandler(this.typeSelect_CheckedChanged);
            // 
            // typeSelect_Policy
            // 
            this.typeSelect_Policy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.typeSelect_Policy.AutoSize = true;
            this.typeSelect_Policy.Checked = true;
            this.typeSelect_Policy.CheckState = System.Windows.Forms.CheckState.Checked;
            this.typeSelect_Policy.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.typeSelect_Policy.Location = new System.Drawing.Point(83, 403);
            this.typeSelect_Policy.Margin = new System.Windows.Forms.Padding(1);
            this.typeSelect_Policy.Name = "typeSelect_Policy";
            this.typeSelect_Policy.Size = new System.Drawing.Size(94, 18);
            this.typeSelect_Policy.TabIndex = 4;
            this.typeSelect_Policy.Text = "Policy Actions";
            this.typeSelect_Policy.UseVisualStyleBackColor = true;
            this.typeSelect_Policy.CheckedChanged += new System.EventHandler(this.typeSelect_CheckedChanged);
            // 
            // SubPanel_LogViewer
            // 
            this.Controls.Add(this.typeSelect_Policy);
            this.Controls.Add(this.typeSelect_Errors);
            this.Controls.Add(this.typeSelect_AppActions);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dateRangePopup);
            this.Controls.Add(this.logEntryListView);
            this.Controls.Add(this.staticHeaderText);
            this.Name = "SubPanel_LogViewer";
            this.VisibleChanged += new System.EventHandler(this.SubPanel_LogViewer_VisibleChanged);
            this.Controls.SetChildIndex(this.staticHeaderText, 0);
            this.Controls.SetChildIndex(this.logEntryListView, 0);
            this.Controls.SetChildIndex(this.dateRangePopup, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.subPanelHdr, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.typeSelect_AppActions, 0);
            this.Controls.SetChildIndex(this.typeSelect_Errors, 0);
            this.Controls.SetChildIndex(this.typeSelect_Policy, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label staticHeaderText;
        private System.Windows.Forms.ListView logEntryListView;
        private System.Windows.Forms.ColumnHeader colHdr1;
        private System.Windows.Forms.ColumnHeader colHdr2;
        private System.Windows.Forms.ColumnHeader colHdr3;
        private System.Windows.Forms.ColumnHeader colHdr4;
        private System.Windows.Forms.ComboBox dateRangePopup;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox typeSelect_AppActions;
        private System.Windows.Forms.CheckBox typeSelect_Errors;
        private System.Windows.Forms.CheckBox typeSelect_Policy;
    }
}
