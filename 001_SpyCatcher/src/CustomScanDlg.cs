/*
 * Lets the user choose what a custom scan covers and edit the folders to scan, then returns that
 * choice to the caller. Load fills the list from Program.MySettings under a lock. Each row carries
 * its ScanFolder in Tag. EnableFolderControls keeps the folder controls in step with the Folders
 * check and the selection. On OK the checks become a bit mask, and the rows are read back from
 * their Tags, saved under the same lock and stored for ScanTypes and ScanFolders.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Mideto.ProtectorSvc.Interop;

namespace SpyCatcher
{
    /// <summary>
    /// Modal dialog for a custom scan: what to scan and, for files, which folders. On OK the
    /// folders are saved to Program.MySettings as the custom scan folders and the choices are
    /// returned through ScanTypes and ScanFolders.
    /// </summary>
    public class CustomScanDlg : Form
    {
        #region Control Declarations

        private System.ComponentModel.IContainer components = null;
        private GroupBox scanItemsGroup;
        private CheckBox memoryCheckBox;
        private CheckBox registryCheckBox;
        private CheckBox cookiesCheckBox;
        private CheckBox foldersCheckBox;
        private ListView foldersListView;
        private ColumnHeader folderHeader;
        private ColumnHeader subfoldersHeader;
        private Button addFolderBtn;
        private Button removeFolderBtn;
        private CheckBox subfoldersCheckBox;
        private Button okBtn;
        private Button cancelBtn;
        private LinkLabel helpLink;

        #endregion Control Declarations

        /// <summary>
        /// These fields hold the result only after OK.
        /// </summary>
        private uint scanTypes;
        /// <summary>
        /// Holds every row in list order, even when the Folders check is clear, so a caller should
        /// test the Folders bit in ScanTypes rather than this array's length.
        /// </summary>
        private ScanFolder[] scanFolders;

        public CustomScanDlg()
        {
            // Required for Windows Form Designer support
            InitializeComponent();
        }

        /// <summary>
        /// Locks the same object that okBtn_Click locks while it replaces and saves the folder
        /// list, so the list is not read while that write is under way.
        /// </summary>
        private void CustomScanDlg_Load(object sender, EventArgs e)
        {
            lock (Program.MySettings)
            {
                ArrayList saved = Program.MySettings.ScanCustomFolders;
                if (saved != null)
                {
                    foreach (ScanFolder folder in saved)
                    {
                        AddFolderToList(folder);
                    }
                }
            }

            // Memory, registry and cookies are always checked on open; only the folder choice
            // follows the saved list, checked when at least one folder was loaded.
            memoryCheckBox.Checked = true;
            registryCheckBox.Checked = true;
            cookiesCheckBox.Checked = true;
            foldersCheckBox.Checked = (foldersListView.Items.Count > 0);
            // Needed when the folders check stays false: no CheckedChanged fires then, and without
            // this call the list and Add button would keep their default enabled state.
            EnableFolderControls();
        }

        private void AddFolderToList(ScanFolder folder)
        {
            // Column one shows the path and column two the Yes/No subfolder flag; okBtn_Click
            // reads the ScanFolder back from Tag, so the text is display only.
            ListViewItem lvi = foldersListView.Items.Add(folder.path);
            lvi.SubItems.Add(folder.recursive != 0 ? "Yes" : "No");
            lvi.Tag = folder;
        }

        private void EnableFolderControls()
        {
            bool folders = foldersCheckBox.Checked;
            bool selected = (foldersListView.SelectedItems.Count > 0);

            foldersListView.Enabled = folders;
            addFolderBtn.Enabled = folders;
            removeFolderBtn.Enabled = folders && selected;
            // Remove and the subfolders box need a selected row; with none, the box keeps its last
            // state but is disabled.
            subfoldersCheckBox.Enabled = folders && selected;
            if (selected)
            {
                // Setting Checked raises subfoldersCheckBox_CheckedChanged when the value differs,
                // which writes the same flag back to the selected row, so the row is left as it
                // was.
                subfoldersCheckBox.Checked = ((ScanFolder)foldersListView.SelectedItems[0].Tag).recursive != 0;
            }
        }

        private void foldersCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            EnableFolderControls();
        }

        private void foldersListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableFolderControls();
        }

        private void addFolderBtn_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                dlg.Description = "Select a folder to scan.";
                dlg.ShowNewFolderButton = false;
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;

                // A folder already in the list is only selected again.
                foreach (ListViewItem item in foldersListView.Items)
                {
                    // Ordinal, case-insensitive match: C:\Data and c:\data count as one folder.
                    if (string.Equals(((ScanFolder)item.Tag).path, dlg.SelectedPath, StringComparison.OrdinalIgnoreCase))
                    {
                        item.Selected = true;
                        return;
                    }
                }

                ScanFolder folder = new ScanFolder();
                folder.path = dlg.SelectedPath;
                // New folders include subfolders by default; the user clears the box afterwards to
                // change that.
                folder.recursive = 1;
                foldersListView.SelectedItems.Clear();
                AddFolderToList(folder);
                // Selecting the new last row raises SelectedIndexChanged, which checks the
                // subfolders box to match the new row's flag of 1.
                foldersListView.Items[foldersListView.Items.Count - 1].Selected = true;
            }
        }

        private void removeFolderBtn_Click(object sender, EventArgs e)
        {
            if (foldersListView.SelectedItems.Count > 0)
            {
                foldersListView.Items.Remove(foldersListView.SelectedItems[0]);
            }
            // Called directly so that Remove and the subfolders box are disabled once the selected
            // row is gone.
            EnableFolderControls();
        }

        private void subfoldersCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Applies to the selected folder; ScanFolder is a struct, so the item's copy is replaced.
            foreach (ListViewItem item in foldersListView.SelectedItems)
            {
                ScanFolder folder = (ScanFolder)item.Tag;
                folder.recursive = (short)(subfoldersCheckBox.Checked ? 1 : 0);
                item.Tag = folder;
                item.SubItems[1].Text = subfoldersCheckBox.Checked ? "Yes" : "No";
            }
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // Example: Memory and Cookies checked and the others clear gives 1 | 8 = 9.
                uint types = 0;
                if (memoryCheckBox.Checked)
                    types |= (uint)ScanType.Memory;
                if (registryCheckBox.Checked)
                    types |= (uint)ScanType.Registry;
                if (foldersCheckBox.Checked)
                    types |= (uint)ScanType.Folders;
                if (cookiesCheckBox.Checked)
                    types |= (uint)ScanType.Cookies;

                if (types == 0)
                {
                    MessageBox.Show(this, "Select at least one item to scan.", "SpyCatcher");
                    return;
                }
                // Tested separately because a Folders bit with an empty list would still pass the
                // nonzero test above.
                if (foldersCheckBox.Checked && foldersListView.Items.Count == 0)
                {
                    MessageBox.Show(this, "Add at least one folder to scan, or clear \"" + foldersCheckBox.Text + "\".", "SpyCatcher");
                    return;
                }

                ScanFolder[] folders = new ScanFolder[foldersListView.Items.Count];
                for (int i = 0; i < folders.Length; i++)
                {
                    folders[i] = (ScanFolder)foldersListView.Items[i].Tag;
                }

                // An empty list is stored as null, the same as MySettings reads back an empty list.
                lock (Program.MySettings)
                {
                    // new ArrayList(folders) copies the elements, so the saved list and the
                    // returned array do not share storage.
                    Program.MySettings.ScanCustomFolders = (folders.Length > 0) ? new ArrayList(folders) : null;
                    Program.MySettings.Save();
                }

                // Results are set only after Save returns; if Save throws, these fields keep their
                // earlier values.
                scanTypes = types;
                scanFolders = folders;

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception exc)
            {
                // A failed save keeps the dialog open, so the caller gets no OK.
                MessageBox.Show(this, exc.Message, "Error");
            }
        }

        /// <summary>
        /// ORed ScanType bits: Memory 1, Registry 2, Folders 4, Cookies 8.
        /// </summary>
        public uint ScanTypes
        {
            get
            {
                return scanTypes;
            }
        }

        /// <summary>
        /// Null until OK succeeds; after OK it is an array, possibly empty.
        /// </summary>
        public ScanFolder[] ScanFolders
        {
            get
            {
                return scanFolders;
            }
        }

        private void helpLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Program.ShowHelp(HelpContextID.CustomScanDialog);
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
            this.scanItemsGroup = new System.Windows.Forms.GroupBox();
            this.memoryCheckBox = new System.Windows.Forms.CheckBox();
            this.registryCheckBox = new System.Windows.Forms.CheckBox();
            this.cookiesCheckBox = new System.Windows.Forms.CheckBox();
            this.foldersCheckBox = new System.Windows.Forms.CheckBox();
            this.foldersListView = new System.Windows.Forms.ListView();
            this.folderHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.subfoldersHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.addFolderBtn = new System.Windows.Forms.Button();
            this.removeFolderBtn = new System.Windows.Forms.Button();
            this.subfoldersCheckBox = new System.Windows.Forms.CheckBox();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.helpLink = new System.Windows.Forms.LinkLabel();
            this.scanItemsGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // memoryCheckBox
            // 
            this.memoryCheckBox.Location = new System.Drawing.Point(15, 22);
            this.memoryCheckBox.Name = "memoryCheckBox";
            this.memoryCheckBox.Size = new System.Drawing.Size(200, 21);
            this.memoryCheckBox.TabIndex = 0;
            this.memoryCheckBox.Text = "Memory";
            this.memoryCheckBox.UseVisualStyleBackColor = true;
            // 
            // registryCheckBox
            // 
            this.registryCheckBox.Location = new System.Drawing.Point(15, 45);
            this.registryCheckBox.Name = "registryCheckBox";
            this.registryCheckBox.Size = new System.Drawing.Size(200, 21);
            this.registryCheckBox.TabIndex = 1;
            this.registryCheckBox.Text = "System registry";
            this.registryCheckBox.UseVisualStyleBackColor = true;
            // 
            // cookiesCheckBox
            // 
            this.cookiesCheckBox.Location = new System.Drawing.Point(15, 68);
            this.cookiesCheckBox.Name = "cookiesCheckBox";
            this.cookiesCheckBox.Size = new System.Drawing.Size(200, 21);
            this.cookiesCheckBox.TabIndex = 2;
            this.cookiesCheckBox.Text = "Internet cookies";
            this.cookiesCheckBox.UseVisualStyleBackColor = true;
            // 
            // foldersCheckBox
            // 
            this.foldersCheckBox.Location = new System.Drawing.Point(15, 91);
            this.foldersCheckBox.Name = "foldersCheckBox";
            this.foldersCheckBox.Size = new System.Drawing.Size(300, 21);
            this.foldersCheckBox.TabIndex = 3;
            this.foldersCheckBox.Text = "Files in these folders";
            this.foldersCheckBox.UseVisualStyleBackColor = true;
            this.foldersCheckBox.CheckedChanged += new System.EventHandler(this.foldersCheckBox_CheckedChanged);
            // 
            // folderHeader
            // 
            this.folderHeader.Text = "Folder";
            this.folderHeader.Width = 280;
            // 
            // subfoldersHeader
            // 
            this.subfoldersHeader.Text = "Subfolders";
            this.subfoldersHeader.Width = 80;
            // 
            // foldersListView
            // 
            this.foldersListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.folderHeader,
            this.subfoldersHeader});
            this.foldersListView.FullRowSelect = true;
            this.foldersListView.HideSelection = false;
            this.foldersListView.Location = new System.Drawing.Point(33, 115);
            this.foldersListView.MultiSelect = false;
            this.foldersListView.Name = "foldersListView";
            this.foldersListView.Size = new System.Drawing.Size(380, 140);
            this.foldersListView.TabIndex = 4;
            this.foldersListView.UseCompatibleStateImageBehavior = false;
            this.foldersListView.View = System.Windows.Forms.View.Details;
            this.foldersListView.SelectedIndexChanged += new System.EventHandler(this.foldersListView_SelectedIndexChanged);
            // 
            // addFolderBtn
            // 
            this.addFolderBtn.BackColor = System.Drawing.Color.LightGray;
            this.addFolderBtn.Location = new System.Drawing.Point(33, 262);
            this.addFolderBtn.Name = "addFolderBtn";
            this.addFolderBtn.Size = new System.Drawing.Size(75, 23);
            this.addFolderBtn.TabIndex = 5;
            this.addFolderBtn.Text = "Add...";
            this.addFolderBtn.UseVisualStyleBackColor = false;
            this.addFolderBtn.Click += new System.EventHandler(this.addFolderBtn_Click);
            // 
            // removeFolderBtn
            // 
            this.removeFolderBtn.BackColor = System.Drawing.Color.LightGray;
            this.removeFolderBtn.Location = new System.Drawing.Point(114, 262);
            this.removeFolderBtn.Name = "removeFolderBtn";
            this.removeFolderBtn.Size = new System.Drawing.Size(75, 23);
            this.removeFolderBtn.TabIndex = 6;
            this.removeFolderBtn.Text = "Remove";
            this.removeFolderBtn.UseVisualStyleBackColor = false;
            this.removeFolderBtn.Click += new System.EventHandler(this.removeFolderBtn_Click);
            // 
            // subfoldersCheckBox
            // 
            this.subfoldersCheckBox.Location = new System.Drawing.Point(203, 263);
            this.subfoldersCheckBox.Name = "subfoldersCheckBox";
            this.subfoldersCheckBox.Size = new System.Drawing.Size(210, 21);
            this.subfoldersCheckBox.TabIndex = 7;
            this.subfoldersCheckBox.Text = "Include subfolders";
            this.subfoldersCheckBox.UseVisualStyleBackColor = true;
            this.subfoldersCheckBox.CheckedChanged += new System.EventHandler(this.subfoldersCheckBox_CheckedChanged);
            // 
            // scanItemsGroup
            // 
            this.scanItemsGroup.Controls.Add(this.memoryCheckBox);
            this.scanItemsGroup.Controls.Add(this.registryCheckBox);
            this.scanItemsGroup.Controls.Add(this.cookiesCheckBox);
            this.scanItemsGroup.Controls.Add(this.foldersCheckBox);
            this.scanItemsGroup.Controls.Add(this.foldersListView);
            this.scanItemsGroup.Controls.Add(this.addFolderBtn);
            this.scanItemsGroup.Controls.Add(this.removeFolderBtn);
            this.scanItemsGroup.Controls.Add(this.subfoldersCheckBox);
            this.scanItemsGroup.Location = new System.Drawing.Point(12, 12);
            this.scanItemsGroup.Name = "scanItemsGroup";
            this.scanItemsGroup.Size = new System.Drawing.Size(428, 297);
            this.scanItemsGroup.TabIndex = 0;
            this.scanItemsGroup.TabStop = false;
            this.scanItemsGroup.Text = "Scan";
            // 
            // okBtn
            // 
            this.okBtn.BackColor = System.Drawing.Color.LightGray;
            this.okBtn.Location = new System.Drawing.Point(284, 319);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 1;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = false;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.BackColor = System.Drawing.Color.LightGray;
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(365, 319);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 2;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = false;
            // 
            // helpLink
            // 
            this.helpLink.AutoSize = true;
            this.helpLink.Location = new System.Drawing.Point(12, 323);
            this.helpLink.Name = "helpLink";
            this.helpLink.Size = new System.Drawing.Size(29, 15);
            this.helpLink.TabIndex = 3;
            this.helpLink.TabStop = true;
            this.helpLink.Text = "Help";
            this.helpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.helpLink_LinkClicked);
            // 
            // CustomScanDlg
            // 
            this.AcceptButton = this.okBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new System.Drawing.Size(452, 354);
            this.Controls.Add(this.helpLink);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.scanItemsGroup);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomScanDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Custom Scan";
            this.Load += new System.EventHandler(this.CustomScanDlg_Load);
            this.scanItemsGroup.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
