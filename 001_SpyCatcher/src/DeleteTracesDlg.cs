/*
 * Shows which components of one known application still exist on this computer and deletes them on
 * request. The constructor reads the application and its components from the known application
 * store. It keeps only the components that the component store reports as present, listing each by
 * type description and name. Delete hands only the application id to the store, records whether a
 * restart is needed and closes with OK; a failure leaves the dialog open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Mideto.ProtectorSvc.Interop;
using Component = Mideto.ProtectorSvc.Interop.Component;

namespace SpyCatcher
{
    /// <summary>
    /// Modal dialog listing the traces of a recognized application still on this computer. Delete
    /// removes them through the known application store and closes with OK; NeedReboot then tells
    /// whether a restart is needed to finish. Cancel deletes nothing.
    /// </summary>
    public class DeleteTracesDlg : Form
    {
        #region Control Declarations

        private System.ComponentModel.IContainer components = null;
        private Label headerLabel;
        private ListView tracesListView;
        private ColumnHeader typeHeader;
        private ColumnHeader nameHeader;
        private Button deleteBtn;
        private Button cancelBtn;
        private LinkLabel helpLink;

        #endregion Control Declarations

        /// <summary>
        /// Set once in the constructor and used both to list the traces and to delete them, so both
        /// steps act on the same application.
        /// </summary>
        private readonly uint appId;
        /// <summary>
        /// Written by DeleteAppComponents through its out parameter; false before any delete.
        /// </summary>
        private bool needReboot;

        /// <summary>
        /// Reads the application and its traces at once, so a store failure reaches the caller.
        /// </summary>
        public DeleteTracesDlg(uint appId)
        {
            // Required for Windows Form Designer support
            InitializeComponent();

            this.appId = appId;
            FillTraces();
        }

        public bool NeedReboot
        {
            get
            {
                return needReboot;
            }
        }

        private void FillTraces()
        {
            IKnownAppStore appStore = new KnownAppStoreClass();
            AppInfo appInfo = appStore.GetAppInfo(appId);

            // The leading '*' marks applications added on this computer; it is not shown.
            string appName = appInfo.name;
            // Example: "*Foo" is shown as "Foo"; the length check keeps an empty name from being
            // indexed.
            if (appName.Length > 0 && appName[0] == '*')
                appName = appName.Substring(1);
            headerLabel.Text = string.Format("The following traces of \"{0}\" were found on your computer.  Click Delete to remove them.", appName);

            ITypeDescriptor td = new TypeDescriptorClass();
            IComponentStore componentStore = new ComponentStoreClass();
            foreach (Component c in appStore.GetAppComponents(appId))
            {
                // A foreach variable is read-only and cannot be passed by ref, so ComponentExists
                // gets this copy while c supplies the row text.
                Component co = c;
                // Only components still present are traces.
                if (componentStore.ComponentExists(ref co))
                {
                    // The first column is the readable type description for the component's type
                    // code, and the second is the component name.
                    ListViewItem lvi = tracesListView.Items.Add(td.get_ComponentTypeDescription(c.type));
                    lvi.SubItems.Add(c.name);
                }
            }
        }

        private void deleteBtn_Click(object sender, EventArgs e)
        {
            Cursor saveCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // true: the application leaves the system entirely; the store keeps what other
                // applications share.
                IKnownAppStore appStore = new KnownAppStoreClass();
                // Only appId is passed, so the rows filled in FillTraces serve as display and are
                // not read back here.
                appStore.DeleteAppComponents(appId, true, out needReboot);

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // The dialog stays open, so the caller gets no OK.
                MessageBox.Show(this, "Error deleting the traces of this application: " + ex.Message, "SpyCatcher");
            }
            finally
            {
                // Restores the cursor whether the delete succeeded or threw.
                Cursor.Current = saveCursor;
            }
        }

        private void helpLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Program.ShowHelp(HelpContextID.DeleteTracesWindow);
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
            this.headerLabel = new System.Windows.Forms.Label();
            this.tracesListView = new System.Windows.Forms.ListView();
            this.typeHeader = new System.Windows.Forms.ColumnHeader();
            this.nameHeader = new System.Windows.Forms.ColumnHeader();
            this.deleteBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.helpLink = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // headerLabel
            // 
            this.headerLabel.Location = new System.Drawing.Point(12, 12);
            this.headerLabel.Name = "headerLabel";
            this.headerLabel.Size = new System.Drawing.Size(496, 34);
            this.headerLabel.TabIndex = 0;
            this.headerLabel.Text = "The following traces of this application were found on your computer.";
            // 
            // typeHeader
            // 
            this.typeHeader.Text = "Type";
            this.typeHeader.Width = 98;
            // 
            // nameHeader
            // 
            this.nameHeader.Text = "Name";
            this.nameHeader.Width = 374;
            // 
            // tracesListView
            // 
            this.tracesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.typeHeader,
            this.nameHeader});
            this.tracesListView.FullRowSelect = true;
            this.tracesListView.Location = new System.Drawing.Point(12, 52);
            this.tracesListView.Name = "tracesListView";
            this.tracesListView.Size = new System.Drawing.Size(496, 200);
            this.tracesListView.TabIndex = 1;
            this.tracesListView.UseCompatibleStateImageBehavior = false;
            this.tracesListView.View = System.Windows.Forms.View.Details;
            // 
            // deleteBtn
            // 
            this.deleteBtn.BackColor = System.Drawing.Color.LightGray;
            this.deleteBtn.Location = new System.Drawing.Point(352, 264);
            this.deleteBtn.Name = "deleteBtn";
            this.deleteBtn.Size = new System.Drawing.Size(75, 23);
            this.deleteBtn.TabIndex = 2;
            this.deleteBtn.Text = "Delete";
            this.deleteBtn.UseVisualStyleBackColor = false;
            this.deleteBtn.Click += new System.EventHandler(this.deleteBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.BackColor = System.Drawing.Color.LightGray;
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(433, 264);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 3;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = false;
            // 
            // helpLink
            // 
            this.helpLink.AutoSize = true;
            this.helpLink.Location = new System.Drawing.Point(12, 268);
            this.helpLink.Name = "helpLink";
            this.helpLink.Size = new System.Drawing.Size(29, 15);
            this.helpLink.TabIndex = 4;
            this.helpLink.TabStop = true;
            this.helpLink.Text = "Help";
            this.helpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.helpLink_LinkClicked);
            // 
            // DeleteTracesDlg
            // 
            this.AcceptButton = this.deleteBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new System.Drawing.Size(520, 299);
            this.Controls.Add(this.helpLink);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.deleteBtn);
            this.Controls.Add(this.tracesListView);
            this.Controls.Add(this.headerLabel);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeleteTracesDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Delete Application Traces";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
