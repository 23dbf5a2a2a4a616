/*
 * Shows one attempted action to the user and changes nothing. The constructor asks a type
 * descriptor object for the action's short and detailed descriptions and places them in the two
 * header labels. It shows the responsible module in a read-only field and fills a two-column list,
 * pairing parameters with values by index. All the work happens in the constructor, so the window
 * is ready when it is shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Mideto.ProtectorSvc.Interop;

namespace SpyCatcher
{
    /// <summary>
    /// Modal window describing a behavior the engine asked about: what the action is, the module
    /// that attempted it, and the parameters the engine passed with their values.
    /// </summary>
    public class BehaviorDetails : Form
    {
        #region Control Declarations

        private System.ComponentModel.IContainer components = null;
        private Label behaviorNameLabel;
        private Label behaviorDescLabel;
        private Label moduleLabel;
        private TextBox moduleField;
        private Label parametersLabel;
        private ListView parametersListView;
        private ColumnHeader parameterHeader;
        private ColumnHeader valueHeader;
        private Button closeBtn;
        private LinkLabel helpLink;

        #endregion Control Declarations

        /// <summary>
        /// parameters[i] is shown with values[i]; a parameter without a value shows an empty
        /// value. Either array may be null.
        /// </summary>
        public BehaviorDetails(ActionType action, string responsibleModule, string[] parameters, string[] values)
        {
            // Required for Windows Form Designer support
            InitializeComponent();

            // The descriptor calls have no try/catch around them, so an exception from them leaves
            // the constructor.
            ITypeDescriptor td = new TypeDescriptorClass();
            behaviorNameLabel.Text = td.get_ActionTypeDescription(action);
            behaviorDescLabel.Text = td.get_ActionTypeDetailedDescription(action);

            // Only null is replaced; an empty string is shown as an empty field.
            moduleField.Text = (responsibleModule != null) ? responsibleModule : "(unknown)";

            if (parameters != null)
            {
                // The parameters array sets the row count. For example, with 3 parameters and 2
                // values the third row has an empty value, and values beyond the parameters'
                // length are never shown.
                for (int i = 0; i < parameters.Length; i++)
                {
                    ListViewItem lvi = parametersListView.Items.Add(parameters[i]);
                    // A sub-item is added in both branches, so every row fills the Value column.
                    if (values != null && i < values.Length)
                        lvi.SubItems.Add(values[i]);
                    else
                        lvi.SubItems.Add("");
                }
            }
        }

        private void helpLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the help topic for this window.
            Program.ShowHelp(HelpContextID.BehaviorDetailsWindow);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only on an explicit dispose are the designer's components released; the base class
            // then disposes the controls.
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
            this.behaviorNameLabel = new System.Windows.Forms.Label();
            this.behaviorDescLabel = new System.Windows.Forms.Label();
            this.moduleLabel = new System.Windows.Forms.Label();
            this.moduleField = new System.Windows.Forms.TextBox();
            this.parametersLabel = new System.Windows.Forms.Label();
            this.parametersListView = new System.Windows.Forms.ListView();
            this.parameterHeader = new System.Windows.Forms.ColumnHeader();
            this.valueHeader = new System.Windows.Forms.ColumnHeader();
            this.closeBtn = new System.Windows.Forms.Button();
            this.helpLink = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // behaviorNameLabel
            // 
            this.behaviorNameLabel.AutoEllipsis = true;
            this.behaviorNameLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.behaviorNameLabel.Location = new System.Drawing.Point(12, 12);
            this.behaviorNameLabel.Name = "behaviorNameLabel";
            this.behaviorNameLabel.Size = new System.Drawing.Size(436, 20);
            this.behaviorNameLabel.TabIndex = 0;
            this.behaviorNameLabel.Text = "(unknown)";
            // 
            // behaviorDescLabel
            // 
            this.behaviorDescLabel.AutoEllipsis = true;
            this.behaviorDescLabel.Location = new System.Drawing.Point(12, 36);
            this.behaviorDescLabel.Name = "behaviorDescLabel";
            this.behaviorDescLabel.Size = new System.Drawing.Size(436, 64);
            this.behaviorDescLabel.TabIndex = 1;
            // 
            // moduleLabel
            // 
            this.moduleLabel.Location = new System.Drawing.Point(12, 108);
            this.moduleLabel.Name = "moduleLabel";
            this.moduleLabel.Size = new System.Drawing.Size(90, 21);
            this.moduleLabel.TabIndex = 2;
            this.moduleLabel.Text = "Module:";
            this.moduleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // moduleField
            // 
            this.moduleField.BackColor = System.Drawing.Color.White;
            this.moduleField.Location = new System.Drawing.Point(108, 108);
            this.moduleField.Name = "moduleField";
            this.moduleField.ReadOnly = true;
            this.moduleField.Size = new System.Drawing.Size(340, 21);
            this.moduleField.TabIndex = 3;
            // 
            // parametersLabel
            // 
            this.parametersLabel.Location = new System.Drawing.Point(12, 138);
            this.parametersLabel.Name = "parametersLabel";
            this.parametersLabel.Size = new System.Drawing.Size(436, 18);
            this.parametersLabel.TabIndex = 4;
            this.parametersLabel.Text = "Details of the attempt:";
            // 
            // parameterHeader
            // 
            this.parameterHeader.Text = "Parameter";
            this.parameterHeader.Width = 140;
            // 
            // valueHeader
            // 
            this.valueHeader.Text = "Value";
            this.valueHeader.Width = 270;
            // 
            // parametersListView
            // 
            this.parametersListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.parameterHeader,
            this.valueHeader});
            this.parametersListView.FullRowSelect = true;
            this.parametersListView.Location = new System.Drawing.Point(12, 158);
            this.parametersListView.Name = "parametersListView";
            this.parametersListView.Size = new System.Drawing.Size(436, 130);
            this.parametersListView.TabIndex = 5;
            this.parametersListView.UseCompatibleStateImageBehavior = false;
            this.parametersListView.View = System.Windows.Forms.View.Details;
            // 
            // closeBtn
            // 
            this.closeBtn.BackColor = System.Drawing.Color.LightGray;
            this.closeBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.closeBtn.Location = new System.Drawing.Point(373, 300);
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.Size = new System.Drawing.Size(75, 23);
            this.closeBtn.TabIndex = 6;
            this.closeBtn.Text = "Close";
            this.closeBtn.UseVisualStyleBackColor = false;
            // 
            // helpLink
            // 
            this.helpLink.AutoSize = true;
            this.helpLink.Location = new System.Drawing.Point(12, 304);
            this.helpLink.Name = "helpLink";
            this.helpLink.Size = new System.Drawing.Size(29, 15);
            this.helpLink.TabIndex = 7;
            this.helpLink.TabStop = true;
            this.helpLink.Text = "Help";
            this.helpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.helpLink_LinkClicked);
            // 
            // BehaviorDetails
            // 
            this.AcceptButton = this.closeBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.closeBtn;
            this.ClientSize = new System.Drawing.Size(460, 335);
            this.Controls.Add(this.helpLink);
            this.Controls.Add(this.closeBtn);
            this.Controls.Add(this.parametersListView);
            this.Controls.Add(this.parametersLabel);
            this.Controls.Add(this.moduleField);
            this.Controls.Add(this.moduleLabel);
            this.Controls.Add(this.behaviorDescLabel);
            this.Controls.Add(this.behaviorNameLabel);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BehaviorDetails";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Behavior Details";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
