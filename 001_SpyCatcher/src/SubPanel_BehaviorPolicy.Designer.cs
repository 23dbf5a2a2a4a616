using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Mideto.ProtectorSvc.Interop;
using SpyCatcher.Properties;

namespace SpyCatcher
{
    public partial class SubPanel_BehaviorPolicy : SCSubPanel
    {
        private Mideto.ProtectorSvc.Interop.TypeDescriptorClass typeDescriptor;
        private Mideto.ProtectorSvc.Interop.DefaultBehaviorMgr behaviorMgr;
        private BackgroundWorker changePolicyThread;
        private IContainer components;
        private ListView behaviorsListView;
        private Panel behaviorDetails;
        private Label behaviorName;
        private PictureBox behaviorIcon;
        private ComboBox behaviorPolicyMenu;
        private Label behaviorLongDesc;
        private Label staticHeaderText;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;

        #region Initialization

        public SubPanel_BehaviorPolicy()
        {
            this.InitializeComponent();
            subPanelHdr.SetLinkText("Protection", "Behavior Policy");
            subPanelHdr.ImgLeft = Resources.subhdr_protect2;

            CreateProtectorElements();
        }

        private void InitChangePolicyThread()
        {
            changePolicyThread = new BackgroundWorker();
            changePolicyThread.DoWork += new DoWorkEventHandler(changePolicyThread_DoWork);
            changePolicyThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(changePolicyThread_RunWorkerCompleted);
        }

        #endregion
        #region Worker Threads

        private void changePolicyThread_RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            behaviorPolicyMenu.Enabled = true;
            // A failed change is shown, and the menu goes back to the policy still in effect.
            if (e.Result is string)
            {
                MessageBox.Show(ParentForm, (string)e.Result, "SpyCatcher");
                DisplayDetailsForSelection();
            }
        }

        private class ChangePolicyParams
        {
            public Mideto.ProtectorSvc.Interop.ActionType action;
            public Mideto.ProtectorSvc.Interop.PrivilegeType privilege;
        }

        private void changePolicyThread_DoWork(Object sender, DoWorkEventArgs e)
        {
            try
            {
                var args = (e.Argument as ChangePolicyParams);
                if (args == null)
                    return;

                GuiUtilities.DefaultBehavior_SetPolicyFully(args.action, args.privilege);
            }
            catch (Exception ex)
            {
                e.Result = "Error changing behavior policy: " + ex.Message;
            }
        }

        #endregion
        #region Event Handlers
        protected override void HdrLinkClicked(Object sender, LinkLabelLinkClickedEventArgs e)
        {
            Program.MainForm.GotoPage_Protect();
        }

        #endregion

        private class BehaviorListItem : ListViewItem
        {
            private readonly Mideto.ProtectorSvc.Interop.ActionType action;

            public BehaviorListItem(Mideto.ProtectorSvc.Interop.ActionType action)
            {
                this.action = action;
                this.Name = action.ToString();
                this.Text = GuiUtilities.ActionTypeToShortDescription(action);
            }

            public Mideto.ProtectorSvc.Interop.ActionType Action
            {
                get
                {
                    return action;
                }
            }


        }

        private void AddBehaviorToListView(ActionType action)
        {
            var lvi = new BehaviorListItem(action);
            behaviorsListView.Items.Add(lvi);

            var priv = behaviorMgr.GetPrivilege(lvi.Action);
            string description;
            int imgIdx;
            GuiUtilities.GetUiInfoForPolicy(priv, out description, out imgIdx);
            lvi.SubItems.Add(description);
            lvi.ImageIndex = imgIdx;
        }

        private void DisplayDetailsForSelection()
        {
            if (behaviorsListView.SelectedItems.Count != 1)
                return;

            var selectedItem = behaviorsListView.SelectedItems[0] as BehaviorListItem;
            if (selectedItem == null)
                return;

            behaviorName.Text = selectedItem.Text;
            string longDescription = typeDescriptor.get_ActionTypeDetailedDescription(selectedItem.Action);
            behaviorLongDesc.Text = longDescription.Replace('\n',' ');
            behaviorIcon.Image = GuiUtilities.PolicyIconList.Images[selectedItem.ImageIndex];

            if (selectedItem.SubItems.Count > 1)
                behaviorPolicyMenu.Text = selectedItem.SubItems[1].Text;

            behaviorPolicyMenu.Enabled = behaviorMgr.CanChangePrivilege(selectedItem.Action) && !changePolicyThread.IsBusy;
        }

        private void behaviorsListView_SelectedIndexChanged(Object sender, EventArgs e)
        {
            try
            {
                DisplayDetailsForSelection();
            }
            catch (Exception ex)
            {
                string msg = "Error getting information or policy for this behavior.  " + ex.Message;
                MessageBox.Show(ParentForm, msg, "SpyCatcher");
            }
        }

        private void behaviorAction_SelectionChangeCommitted(Object sender, EventArgs e)
        {
            if (behaviorsListView.SelectedItems.Count != 1)
                return;

            var selectedItem = behaviorsListView.SelectedItems[0] as BehaviorListItem;
            if (selectedItem == null)
                return;

            behaviorPolicyMenu.Enabled = false;

            try
            {
                var args = new ChangePolicyParams();
                args.action = selectedItem.Action;

                switch (behaviorPolicyMenu.SelectedIndex)
                {
                    case (0):
                        args.privilege = Mideto.ProtectorSvc.Interop.PrivilegeType.Allow;
                        break;
                    default:
                        args.privilege = Mideto.ProtectorSvc.Interop.PrivilegeType.PermissiveAsk;
                        break;
                }

                changePolicyThread.RunWorkerAsync(args);
            }
            catch (Exception)
            {
                behaviorPolicyMenu.Enabled = true;
            }
        }

        private delegate void PrivilegeChangedDelegate(ActionType action, PrivilegeType privilege);

        private void PrivilegeChanged(ActionType action, PrivilegeType newPrivilege)
        {
            var lvi = behaviorsListView.Items[action.ToString()];
            if (lvi == null)
                return;

            if (lvi.SubItems.Count > 1)
            {
                string description;
                int imgIdx;
                GuiUtilities.GetUiInfoForPolicy(newPrivilege, out description, out imgIdx);
                lvi.SubItems[1].Text = description;
                lvi.ImageIndex = imgIdx;

                if (lvi.Selected)
                    behaviorIcon.Image = GuiUtilities.PolicyIconList.Images[lvi.ImageIndex];
            }
        }

        private void BehaviorMgr_PrivilegeChanged(ActionType action, PrivilegeType newPrivilege)
        {
            if (this.InvokeRequired)
                this.BeginInvoke(new PrivilegeChangedDelegate(PrivilegeChanged), action, newPrivilege);
            else
                PrivilegeChanged(action, newPrivilege);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
            this.staticHeaderText = new System.Windows.Forms.Label();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.behaviorsListView = new System.Windows.Forms.ListView();
            this.behaviorDetails = new System.Windows.Forms.Panel();
            this.behaviorLongDesc = new System.Windows.Forms.Label();
            this.behaviorPolicyMenu = new System.Windows.Forms.ComboBox();
            this.behaviorIcon = new System.Windows.Forms.PictureBox();
            this.behaviorName = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            this.behaviorDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.behaviorIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // staticHeaderText
            // 
            this.staticHeaderText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.staticHeaderText.Location = new System.Drawing.Point(19, 54);
            this.staticHeaderText.Name = "staticHeaderText";
            this.staticHeaderText.Size = new System.Drawing.Size(394, 39);
            this.staticHeaderText.TabIndex = 1;
            this.staticHeaderText.Text = "These settings allow you to be notified when unknown or untrusted software tries" +
                " to do something suspicious.";
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "If an unrecognized application tries to...";
            this.columnHeader1.Width = 284;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "What to do";
            this.columnHeader2.Width = 100;
            // 
            // behaviorsListView
            // 
            this.behaviorsListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.behaviorsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.behaviorsListView.FullRowSelect = true;
            this.behaviorsListView.HideSelection = false;
            this.behaviorsListView.Location = new System.Drawing.Point(19, 97);
            this.behaviorsListView.MultiSelect = false;
            this.behaviorsListView.Name = "behaviorsListView";
            this.behaviorsListView.Size = new System.Drawing.Size(394, 189);
            this.behaviorsListView.TabIndex = 2;
            this.behaviorsListView.UseCompatibleStateImageBehavior = false;
            this.behaviorsListView.View = System.Windows.Forms.View.Details;
            this.behaviorsListView.SelectedIndexChanged += new System.EventHandler(this.behaviorsListView_SelectedIndexChanged);
            // 
            // behaviorDetails
            // 
            this.behaviorDetails.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.behaviorDetails.AutoScroll = true;
            this.behaviorDetails.Controls.Add(label2);
            this.behaviorDetails.Controls.Add(label1);
            this.behaviorDetails.Controls.Add(this.behaviorLongDesc);
            this.behaviorDetails.Controls.Add(this.behaviorPolicyMenu);
            this.behaviorDetails.Controls.Add(this.behaviorIcon);
            this.behaviorDetails.Controls.Add(this.behaviorName);
            this.behaviorDetails.Location = new System.Drawing.Point(19, 295);
            this.behaviorDetails.Name = "behaviorDetails";
            this.behaviorDetails.Size = new System.Drawing.Size(394, 157);
            this.behaviorDetails.TabIndex = 3;
            // 
            // behaviorLongDesc
            // 
            this.behaviorLongDesc.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.behaviorLongDesc.AutoEllipsis = true;
            this.behaviorLongDesc.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.behaviorLongDesc.Location = new System.Drawing.Point(27, 85);
            this.behaviorLongDesc.Name = "behaviorLongDesc";
            this.behaviorLongDesc.Size = new System.Drawing.Size(364, 64);
            this.behaviorLongDesc.TabIndex = 7;
            this.behaviorLongDesc.Text = "This is where the \"long description\" text will go.  Both the short and long descr" +
                "iption strings are gotten dynamically from the engine.";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(6, 63);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(142, 16);
            label2.TabIndex = 6;
            label2.Text = "Description of behavior:";
            // 
            // behaviorPolicyMenu
            // 
            this.behaviorPolicyMenu.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.behaviorPolicyMenu.Location = new System.Drawing.Point(110, 30);
            this.behaviorPolicyMenu.MaxDropDownItems = 2;
            this.behaviorPolicyMenu.Name = "behaviorPolicyMenu";
            this.behaviorPolicyMenu.Size = new System.Drawing.Size(88, 24);
            this.behaviorPolicyMenu.TabIndex = 5;
            this.behaviorPolicyMenu.SelectionChangeCommitted += new System.EventHandler(this.behaviorAction_SelectionChangeCommitted);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(56, 35);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(48, 16);
            label1.TabIndex = 5;
            label1.Text = "Policy:";
            // 
            // behaviorIcon
            // 
            this.behaviorIcon.Location = new System.Drawing.Point(14, 19);
            this.behaviorIcon.Name = "behaviorIcon";
            this.behaviorIcon.Size = new System.Drawing.Size(32, 32);
            this.behaviorIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.behaviorIcon.TabIndex = 2;
            this.behaviorIcon.TabStop = false;
            // 
            // behaviorName
            // 
            this.behaviorName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.behaviorName.AutoEllipsis = true;
            this.behaviorName.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.behaviorName.Location = new System.Drawing.Point(52, 9);
            this.behaviorName.Name = "behaviorName";
            this.behaviorName.Size = new System.Drawing.Size(339, 20);
            this.behaviorName.TabIndex = 4;
            this.behaviorName.Text = "Change Browser Settings";
            // 
            // SubPanel_BehaviorPolicy
            // 
            this.Controls.Add(this.staticHeaderText);
            this.Controls.Add(this.behaviorsListView);
            this.Controls.Add(this.behaviorDetails);
            this.Name = "SubPanel_BehaviorPolicy";
            this.Controls.SetChildIndex(this.behaviorDetails, 0);
            this.Controls.SetChildIndex(this.behaviorsListView, 0);
            this.Controls.SetChildIndex(this.staticHeaderText, 0);
            this.Controls.SetChildIndex(this.subPanelHdr, 0);
            this.behaviorDetails.ResumeLayout(false);
            this.behaviorDetails.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.behaviorIcon)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
