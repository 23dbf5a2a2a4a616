/*
 * A fixed-size, centred dialog shows a welcome picture, a title, text, a Help link and an OK
 * button. OK is both the accept and the cancel button and carries DialogResult.OK, so Enter, Esc
 * and a click on it all close the dialog with OK. The Help link asks Program.ShowHelp for the
 * welcome page topic.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SpyCatcher
{
    /// <summary>
    /// Shown once, the first time SpyCatcher runs: a welcome picture, a few words on what
    /// SpyCatcher does and where to find it, and an OK button.
    /// </summary>
    public class WelcomeScreen : Form
    {
        private System.ComponentModel.IContainer components = null;
        private PictureBox welcomeImage;
        private Label titleLabel;
        private Label welcomeText;
        private LinkLabel helpLink;
        private Button okButton;

        public WelcomeScreen()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.welcomeImage = new System.Windows.Forms.PictureBox();
            this.titleLabel = new System.Windows.Forms.Label();
            this.welcomeText = new System.Windows.Forms.Label();
            this.helpLink = new System.Windows.Forms.LinkLabel();
            this.okButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.welcomeImage)).BeginInit();
            this.SuspendLayout();
            // 
            // welcomeImage
            // 
            this.welcomeImage.Image = global::SpyCatcher.Properties.Resources.welcome;
            this.welcomeImage.Location = new System.Drawing.Point(15, 15);
            this.welcomeImage.Name = "welcomeImage";
            this.welcomeImage.Size = new System.Drawing.Size(64, 64);
            this.welcomeImage.TabIndex = 0;
            this.welcomeImage.TabStop = false;
            // 
            // titleLabel
            // 
            this.titleLabel.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.titleLabel.ForeColor = System.Drawing.Color.DarkBlue;
            this.titleLabel.Location = new System.Drawing.Point(95, 15);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(330, 28);
            this.titleLabel.TabIndex = 1;
            this.titleLabel.Text = "Welcome to SpyCatcher";
            // 
            // welcomeText
            // 
            this.welcomeText.Location = new System.Drawing.Point(95, 50);
            this.welcomeText.Name = "welcomeText";
            this.welcomeText.Size = new System.Drawing.Size(330, 160);
            this.welcomeText.TabIndex = 2;
            this.welcomeText.Text = "SpyCatcher is now protecting your computer against spyware.  It works in the back" +
                "ground, and asks you what to do when a program it recognizes tries to run or to" +
                " do something that spyware commonly does.\r\n\r\nOpen the SpyCatcher window to scan " +
                "your computer, review your policies, or use its tools.";
            // 
            // helpLink
            // 
            this.helpLink.Location = new System.Drawing.Point(95, 224);
            this.helpLink.Name = "helpLink";
            this.helpLink.Size = new System.Drawing.Size(200, 20);
            this.helpLink.TabIndex = 4;
            this.helpLink.TabStop = true;
            this.helpLink.Text = "Help";
            this.helpLink.VisitedLinkColor = System.Drawing.Color.Blue;
            this.helpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.helpLink_LinkClicked);
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.okButton.Location = new System.Drawing.Point(335, 220);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(90, 27);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // WelcomeScreen
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.okButton;
            this.ClientSize = new System.Drawing.Size(440, 262);
            this.Controls.Add(this.welcomeImage);
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.welcomeText);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.helpLink);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = global::SpyCatcher.Properties.Resources.appIcon;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WelcomeScreen";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SpyCatcher";
            ((System.ComponentModel.ISupportInitialize)(this.welcomeImage)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private void helpLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Program.ShowHelp(HelpContextID.WelcomePage);
        }
    }
}
