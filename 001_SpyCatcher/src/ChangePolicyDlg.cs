/*
 * Lets the user pick a policy with radio buttons and reports the choice as a PrivilegeType. The
 * two constructors set the mode: an application dialog hides Ignore and shrinks by one row, while
 * a vendor dialog keeps it. ButtonForPolicy maps several policy values onto fewer buttons.
 * SelectedPolicy uses that mapping both ways: setting it checks a button, and reading it returns
 * the stored value unless the user picked a different button. The vendor flag also chooses the
 * help topic.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Mideto.ProtectorSvc.Interop;

namespace SpyCatcher
{
    /// <summary>
    /// Modal dialog for choosing the policy of a recognized application (Allow, Ask, Block) or of
    /// a vendor (the same, plus Ignore). The caller sets SubjectName and the current policy,
    /// and on OK reads SelectedPolicy; the dialog itself changes nothing.
    /// </summary>
    public class ChangePolicyDlg : Form
    {
        #region Control Declarations

        private System.ComponentModel.IContainer components = null;
        private Label headerLabel;
        private Label subjectNameLabel;
        private GroupBox policyGroup;
        private RadioButton allowRadioBtn;
        private RadioButton askRadioBtn;
        private RadioButton blockRadioBtn;
        private RadioButton ignoreRadioBtn;
        private Button okBtn;
        private Button cancelBtn;
        private LinkLabel helpLink;

        #endregion Control Declarations

        /// <summary>
        /// Fixed by the constructor. ButtonForPolicy, CheckedButton and the help handler read it to
        /// decide whether Ignore takes part.
        /// </summary>
        private readonly bool vendor;
        /// <summary>
        /// Holds the last value given to the SelectedPolicy setter, or Base if none was given; the
        /// getter compares the checked button against it.
        /// </summary>
        private PrivilegeType selectedPolicy = PrivilegeType.Base;

        /// <summary>
        /// For a recognized application. The caller names it through SubjectName.
        /// </summary>
        public ChangePolicyDlg(uint appId)
        {
            InitializeComponent();
            vendor = false;
            Text = "Change Application Policy";
            headerLabel.Text = "Choose the policy for this application:";

            // Ignore (no policy of its own) is offered for vendors only; the dialog loses its row.
            ignoreRadioBtn.Visible = false;
            // With the designer's positions this is 91 - 68 = 23, so 229 becomes 206. The group
            // box, anchored top and bottom, shrinks with the form, and the bottom-anchored buttons
            // and link move up.
            ClientSize = new Size(ClientSize.Width, ClientSize.Height - (ignoreRadioBtn.Top - blockRadioBtn.Top));
        }

        /// <summary>
        /// For the vendor of that name.
        /// </summary>
        public ChangePolicyDlg(string vendorName)
        {
            InitializeComponent();
            vendor = true;
            Text = "Change Vendor Policy";
            headerLabel.Text = "Choose the policy for all software signed by this vendor:";
            // Goes through the property, so the vendor name lands in the bold label.
            SubjectName = vendorName;
        }

        public string SubjectName
        {
            get
            {
                return subjectNameLabel.Text;
            }
            set
            {
                subjectNameLabel.Text = value;
            }
        }

        /// <summary>
        /// Setting it checks the matching choice. When the user leaves that choice as it is, the
        /// value set is given back unchanged (AllowAndLog stays AllowAndLog), so the caller can
        /// tell that nothing changed. A new choice gives Allow, PermissiveAsk, Deny or Base.
        /// </summary>
        public PrivilegeType SelectedPolicy
        {
            get
            {
                RadioButton checkedBtn = CheckedButton();
                // When nothing is checked (for example, an application dialog set to Base) or the
                // user kept the stored value's button, the stored value is returned as it is.
                if (checkedBtn == null || checkedBtn == ButtonForPolicy(selectedPolicy))
                    return selectedPolicy;

                if (checkedBtn == allowRadioBtn)
                    return PrivilegeType.Allow;
                if (checkedBtn == askRadioBtn)
                    return PrivilegeType.PermissiveAsk;
                if (checkedBtn == blockRadioBtn)
                    return PrivilegeType.Deny;
                // This is reached only by Ignore in a vendor dialog.
                return PrivilegeType.Base;
            }
            set
            {
                selectedPolicy = value;
                // A null button (Base or an unlisted value in an application dialog) leaves every
                // button unchecked.
                RadioButton btn = ButtonForPolicy(value);
                if (btn != null)
                    btn.Checked = true;
            }
        }

        private RadioButton ButtonForPolicy(PrivilegeType privilege)
        {
            // Several values share one button: Allow and AllowAndLog map to Allow, and both Ask
            // kinds map to Ask. Because of this, reading back a new choice gives only the first
            // value of each pair.
            switch (privilege)
            {
                case PrivilegeType.Allow:
                case PrivilegeType.AllowAndLog:
                    return allowRadioBtn;
                case PrivilegeType.PermissiveAsk:
                case PrivilegeType.RestrictiveAsk:
                    return askRadioBtn;
                case PrivilegeType.Deny:
                    return blockRadioBtn;
                default:
                    // Base and any other value map to Ignore for vendors, and to no button for
                    // applications.
                    return vendor ? ignoreRadioBtn : null;
            }
        }

        private RadioButton CheckedButton()
        {
            if (allowRadioBtn.Checked)
                return allowRadioBtn;
            if (askRadioBtn.Checked)
                return askRadioBtn;
            if (blockRadioBtn.Checked)
                return blockRadioBtn;
            // Ignore is hidden in the application dialog, so it counts only for vendors.
            if (vendor && ignoreRadioBtn.Checked)
                return ignoreRadioBtn;
            return null;
        }

        private void helpLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The help topic follows the mode that the constructor chose.
            if (vendor)
                Program.ShowHelp(HelpContextID.ChangeVendorPolicyDialog);
            else
                Program.ShowHelp(HelpContextID.ChangeApplicationPolicyDialog);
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
            this.headerLabel = new System.Windows.Forms.Label();
            this.subjectNameLabel = new System.Windows.Forms.Label();
            this.policyGroup = new System.Windows.Forms.GroupBox();
            this.allowRadioBtn = new System.Windows.Forms.RadioButton();
            this.askRadioBtn = new System.Windows.Forms.RadioButton();
            this.blockRadioBtn = new System.Windows.Forms.RadioButton();
            this.ignoreRadioBtn = new System.Windows.Forms.RadioButton();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.helpLink = new System.Windows.Forms.LinkLabel();
            this.policyGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // headerLabel
            // 
            this.headerLabel.Location = new System.Drawing.Point(12, 12);
            this.headerLabel.Name = "headerLabel";
            this.headerLabel.Size = new System.Drawing.Size(340, 18);
            this.headerLabel.TabIndex = 0;
            this.headerLabel.Text = "Choose the policy for:";
            // 
            // subjectNameLabel
            // 
            this.subjectNameLabel.AutoEllipsis = true;
            this.subjectNameLabel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.subjectNameLabel.Location = new System.Drawing.Point(12, 32);
            this.subjectNameLabel.Name = "subjectNameLabel";
            this.subjectNameLabel.Size = new System.Drawing.Size(340, 18);
            this.subjectNameLabel.TabIndex = 1;
            this.subjectNameLabel.Text = "(unknown)";
            // 
            // allowRadioBtn
            // 
            this.allowRadioBtn.Location = new System.Drawing.Point(20, 22);
            this.allowRadioBtn.Name = "allowRadioBtn";
            this.allowRadioBtn.Size = new System.Drawing.Size(300, 21);
            this.allowRadioBtn.TabIndex = 0;
            this.allowRadioBtn.Text = "Allow";
            this.allowRadioBtn.UseVisualStyleBackColor = true;
            // 
            // askRadioBtn
            // 
            this.askRadioBtn.Location = new System.Drawing.Point(20, 45);
            this.askRadioBtn.Name = "askRadioBtn";
            this.askRadioBtn.Size = new System.Drawing.Size(300, 21);
            this.askRadioBtn.TabIndex = 1;
            this.askRadioBtn.Text = "Ask";
            this.askRadioBtn.UseVisualStyleBackColor = true;
            // 
            // blockRadioBtn
            // 
            this.blockRadioBtn.Location = new System.Drawing.Point(20, 68);
            this.blockRadioBtn.Name = "blockRadioBtn";
            this.blockRadioBtn.Size = new System.Drawing.Size(300, 21);
            this.blockRadioBtn.TabIndex = 2;
            this.blockRadioBtn.Text = "Block";
            this.blockRadioBtn.UseVisualStyleBackColor = true;
            // 
            // ignoreRadioBtn
            // 
            this.ignoreRadioBtn.Location = new System.Drawing.Point(20, 91);
            this.ignoreRadioBtn.Name = "ignoreRadioBtn";
            this.ignoreRadioBtn.Size = new System.Drawing.Size(300, 21);
            this.ignoreRadioBtn.TabIndex = 3;
            this.ignoreRadioBtn.Text = "Ignore";
            this.ignoreRadioBtn.UseVisualStyleBackColor = true;
            // 
            // policyGroup
            // 
            this.policyGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.policyGroup.Controls.Add(this.allowRadioBtn);
            this.policyGroup.Controls.Add(this.askRadioBtn);
            this.policyGroup.Controls.Add(this.blockRadioBtn);
            this.policyGroup.Controls.Add(this.ignoreRadioBtn);
            this.policyGroup.Location = new System.Drawing.Point(12, 58);
            this.policyGroup.Name = "policyGroup";
            this.policyGroup.Size = new System.Drawing.Size(340, 124);
            this.policyGroup.TabIndex = 2;
            this.policyGroup.TabStop = false;
            this.policyGroup.Text = "Policy";
            // 
            // okBtn
            // 
            this.okBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okBtn.BackColor = System.Drawing.Color.LightGray;
            this.okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okBtn.Location = new System.Drawing.Point(196, 194);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 3;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = false;
            // 
            // cancelBtn
            // 
            this.cancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelBtn.BackColor = System.Drawing.Color.LightGray;
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(277, 194);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 4;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = false;
            // 
            // helpLink
            // 
            this.helpLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.helpLink.AutoSize = true;
            this.helpLink.Location = new System.Drawing.Point(12, 198);
            this.helpLink.Name = "helpLink";
            this.helpLink.Size = new System.Drawing.Size(29, 15);
            this.helpLink.TabIndex = 5;
            this.helpLink.TabStop = true;
            this.helpLink.Text = "Help";
            this.helpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.helpLink_LinkClicked);
            // 
            // ChangePolicyDlg
            // 
            this.AcceptButton = this.okBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new System.Drawing.Size(364, 229);
            this.Controls.Add(this.helpLink);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.policyGroup);
            this.Controls.Add(this.subjectNameLabel);
            this.Controls.Add(this.headerLabel);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangePolicyDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Change Policy";
            this.policyGroup.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
