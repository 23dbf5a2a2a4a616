/*
 * Fills a fixed-size dialog for one vendor from two engine objects. The vendor execute manager
 * supplies the vendor's policy, which GuiUtilities turns into text and an icon, and the vendor
 * store supplies the files it lists under that vendor. The constructor does the two lookups in
 * separate try blocks, so a failure in one still leaves the other's result in the window. The
 * Close button is both the accept and the cancel button, so Enter and Esc each close the dialog
 * with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Mideto.ProtectorSvc.Interop;

namespace SpyCatcher
{
    /// <summary>
    /// Modal window about a certified vendor: its name, its current policy and the files on this
    /// computer that it signs.
    /// </summary>
    public class VendorInfoDlg : Form
    {
        #region Control Declarations

        private System.ComponentModel.IContainer components = null;
        private Label vendorLabel;
        private Label vendorNameLabel;
        private Label policyLabel;
        private PictureBox policyIcon;
        private Label policyNameLabel;
        private Label filesLabel;
        private ListView filesListView;
        private ColumnHeader fileHeader;
        private Button closeBtn;
        private LinkLabel helpLink;

        #endregion Control Declarations

        /// <summary>
        /// A failed lookup is shown in the window in place of the information, so the dialog
        /// always opens.
        /// </summary>
        public VendorInfoDlg(string vendorName)
        {
            // Required for Windows Form Designer support
            InitializeComponent();

            // Set before either lookup, so the name shows even if both lookups fail.
            vendorNameLabel.Text = vendorName;

            try
            {
                IVendorExecuteMgr vendorExecMgr = new VendorExecuteMgrClass();
                string policyText;
                int imgIdx;
                GuiUtilities.GetUiInfoForPolicy(vendorExecMgr.GetPrivilege(vendorName), out policyText, out imgIdx);
                policyNameLabel.Text = policyText;
                // The index returned with the text picks the matching icon from the shared
                // PolicyIconList.
                policyIcon.Image = GuiUtilities.PolicyIconList.Images[imgIdx];
            }
            catch (Exception ex)
            {
                // The icon stays empty, and the label shows the error in place of "(unknown)".
                policyNameLabel.Text = "*** Error: " + ex.Message;
            }

            try
            {
                IVendorStore vendorStore = new VendorStoreClass();
                string[] files = vendorStore.GetFilesByVendor(vendorName);
                // A null list adds no rows and leaves the list empty without an error.
                if (files != null)
                {
                    foreach (string file in files)
                    {
                        filesListView.Items.Add(file);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error row comes after any file rows that were added before the failure.
                filesListView.Items.Add("*** Error: " + ex.Message);
            }
        }

        private void helpLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens help on the vendor signature topic.
            Program.ShowHelp(HelpContextID.SignatureInformationVendors);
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
            this.vendorLabel = new System.Windows.Forms.Label();
            this.vendorNameLabel = new System.Windows.Forms.Label();
            this.policyLabel = new System.Windows.Forms.Label();
            this.policyIcon = new System.Windows.Forms.PictureBox();
            this.policyNameLabel = new System.Windows.Forms.Label();
            this.filesLabel = new System.Windows.Forms.Label();
            this.filesListView = new System.Windows.Forms.ListView();
            this.fileHeader = new System.Windows.Forms.ColumnHeader();
            this.closeBtn = new System.Windows.Forms.Button();
            this.helpLink = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.policyIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // vendorLabel
            // 
            this.vendorLabel.Location = new System.Drawing.Point(12, 12);
            this.vendorLabel.Name = "vendorLabel";
            this.vendorLabel.Size = new System.Drawing.Size(90, 20);
            this.vendorLabel.TabIndex = 0;
            this.vendorLabel.Text = "Vendor:";
            this.vendorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vendorNameLabel
            // 
            this.vendorNameLabel.AutoEllipsis = true;
            this.vendorNameLabel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vendorNameLabel.Location = new System.Drawing.Point(108, 12);
            this.vendorNameLabel.Name = "vendorNameLabel";
            this.vendorNameLabel.Size = new System.Drawing.Size(400, 20);
            this.vendorNameLabel.TabIndex = 1;
            this.vendorNameLabel.Text = "(unknown)";
            this.vendorNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // policyLabel
            // 
            this.policyLabel.Location = new System.Drawing.Point(12, 36);
            this.policyLabel.Name = "policyLabel";
            this.policyLabel.Size = new System.Drawing.Size(90, 20);
            this.policyLabel.TabIndex = 2;
            this.policyLabel.Text = "Policy:";
            this.policyLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // policyIcon
            // 
            this.policyIcon.Location = new System.Drawing.Point(108, 38);
            this.policyIcon.Name = "policyIcon";
            this.policyIcon.Size = new System.Drawing.Size(16, 16);
            this.policyIcon.TabIndex = 3;
            this.policyIcon.TabStop = false;
            // 
            // policyNameLabel
            // 
            this.policyNameLabel.AutoEllipsis = true;
            this.policyNameLabel.Location = new System.Drawing.Point(130, 36);
            this.policyNameLabel.Name = "policyNameLabel";
            this.policyNameLabel.Size = new System.Drawing.Size(378, 20);
            this.policyNameLabel.TabIndex = 4;
            this.policyNameLabel.Text = "(unknown)";
            this.policyNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // filesLabel
            // 
            this.filesLabel.Location = new System.Drawing.Point(12, 66);
            this.filesLabel.Name = "filesLabel";
            this.filesLabel.Size = new System.Drawing.Size(496, 18);
            this.filesLabel.TabIndex = 5;
            this.filesLabel.Text = "Files on this computer signed by this vendor:";
            // 
            // fileHeader
            // 
            this.fileHeader.Text = "File";
            this.fileHeader.Width = 472;
            // 
            // filesListView
            // 
            this.filesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.fileHeader});
            this.filesListView.FullRowSelect = true;
            this.filesListView.Location = new System.Drawing.Point(12, 86);
            this.filesListView.Name = "filesListView";
            this.filesListView.Size = new System.Drawing.Size(496, 180);
            this.filesListView.TabIndex = 6;
            this.filesListView.UseCompatibleStateImageBehavior = false;
            this.filesListView.View = System.Windows.Forms.View.Details;
            // 
            // closeBtn
            // 
            this.closeBtn.BackColor = System.Drawing.Color.LightGray;
            this.closeBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.closeBtn.Location = new System.Drawing.Point(433, 278);
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.Size = new System.Drawing.Size(75, 23);
            this.closeBtn.TabIndex = 7;
            this.closeBtn.Text = "Close";
            this.closeBtn.UseVisualStyleBackColor = false;
            // 
            // helpLink
            // 
            this.helpLink.AutoSize = true;
            this.helpLink.Location = new System.Drawing.Point(12, 282);
            this.helpLink.Name = "helpLink";
            this.helpLink.Size = new System.Drawing.Size(29, 15);
            this.helpLink.TabIndex = 8;
            this.helpLink.TabStop = true;
            this.helpLink.Text = "Help";
            this.helpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.helpLink_LinkClicked);
            // 
            // VendorInfoDlg
            // 
            this.AcceptButton = this.closeBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.closeBtn;
            this.ClientSize = new System.Drawing.Size(520, 313);
            this.Controls.Add(this.helpLink);
            this.Controls.Add(this.closeBtn);
            this.Controls.Add(this.filesListView);
            this.Controls.Add(this.filesLabel);
            this.Controls.Add(this.policyNameLabel);
            this.Controls.Add(this.policyIcon);
            this.Controls.Add(this.policyLabel);
            this.Controls.Add(this.vendorNameLabel);
            this.Controls.Add(this.vendorLabel);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VendorInfoDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SpyCatcher - Vendor Information";
            ((System.ComponentModel.ISupportInitialize)(this.policyIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
