namespace SpyCatcher
{
    partial class NavigationPanel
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
            System.Windows.Forms.PictureBox navPanelTop;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NavigationPanel));
            this.statusSpace = new System.Windows.Forms.PictureBox();
            this.statusDead = new System.Windows.Forms.PictureBox();
            this.statusSel = new System.Windows.Forms.PictureBox();
            this.scanSpace = new System.Windows.Forms.PictureBox();
            this.scanDead = new System.Windows.Forms.PictureBox();
            this.scanSel = new System.Windows.Forms.PictureBox();
            this.protectSpace = new System.Windows.Forms.PictureBox();
            this.protectDead = new System.Windows.Forms.PictureBox();
            this.protectSel = new System.Windows.Forms.PictureBox();
            this.advancedSpace = new System.Windows.Forms.PictureBox();
            this.advancedDead = new System.Windows.Forms.PictureBox();
            this.advancedSel = new System.Windows.Forms.PictureBox();
            this.toolsSpace = new System.Windows.Forms.PictureBox();
            this.toolsDead = new System.Windows.Forms.PictureBox();
            this.toolsSel = new System.Windows.Forms.PictureBox();
            this.aboutSpace = new System.Windows.Forms.PictureBox();
            this.aboutDead = new System.Windows.Forms.PictureBox();
            this.aboutSel = new System.Windows.Forms.PictureBox();
            navPanelTop = new System.Windows.Forms.PictureBox();
            System.Windows.Forms.PictureBox navPanelMiddle = new System.Windows.Forms.PictureBox();
            System.Windows.Forms.PictureBox navPanelBottom = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(navPanelTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusSpace)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusDead)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusSel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.scanSpace)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.scanDead)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.scanSel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.protectSpace)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.protectDead)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.protectSel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.advancedSpace)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.advancedDead)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.advancedSel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolsSpace)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolsDead)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolsSel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.aboutSpace)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.aboutDead)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.aboutSel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(navPanelMiddle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(navPanelBottom)).BeginInit();
            this.SuspendLayout();
            // 
            // navPanelTop
            // 
            navPanelTop.Image = global::SpyCatcher.Properties.Resources.nav_top;
            navPanelTop.Location = new System.Drawing.Point(0, 0);
            navPanelTop.Name = "navPanelTop";
            navPanelTop.Size = new System.Drawing.Size(157, 26);
            navPanelTop.TabIndex = 2;
            navPanelTop.TabStop = false;
            // 
            // statusSpace
            // 
            this.statusSpace.Image = global::SpyCatcher.Properties.Resources.status_space;
            this.statusSpace.Location = new System.Drawing.Point(0, 26);
            this.statusSpace.Name = "statusSpace";
            this.statusSpace.Size = new System.Drawing.Size(21, 43);
            this.statusSpace.TabIndex = 9;
            this.statusSpace.TabStop = false;
            // 
            // statusDead
            // 
            this.statusDead.Cursor = System.Windows.Forms.Cursors.Hand;
            this.statusDead.Image = global::SpyCatcher.Properties.Resources.status_dead;
            this.statusDead.Location = new System.Drawing.Point(21, 26);
            this.statusDead.Name = "statusDead";
            this.statusDead.Size = new System.Drawing.Size(136, 43);
            this.statusDead.TabIndex = 10;
            this.statusDead.TabStop = false;
            this.statusDead.MouseLeave += new System.EventHandler(this.statusDead_MouseLeave);
            this.statusDead.Click += new System.EventHandler(this.statusDead_Click);
            this.statusDead.MouseEnter += new System.EventHandler(this.statusDead_MouseEnter);
            // 
            // statusSel
            // 
            this.statusSel.Cursor = System.Windows.Forms.Cursors.Default;
            this.statusSel.Image = global::SpyCatcher.Properties.Resources.status_sel;
            this.statusSel.Location = new System.Drawing.Point(0, 26);
            this.statusSel.Name = "statusSel";
            this.statusSel.Size = new System.Drawing.Size(157, 43);
            this.statusSel.TabIndex = 3;
            this.statusSel.TabStop = false;
            this.statusSel.Click += new System.EventHandler(this.selTab_Click);
            // 
            // scanSpace
            // 
            this.scanSpace.Image = global::SpyCatcher.Properties.Resources.scan_space;
            this.scanSpace.Location = new System.Drawing.Point(0, 69);
            this.scanSpace.Name = "scanSpace";
            this.scanSpace.Size = new System.Drawing.Size(21, 43);
            this.scanSpace.TabIndex = 12;
            this.scanSpace.TabStop = false;
            // 
            // scanDead
            // 
            this.scanDead.Cursor = System.Windows.Forms.Cursors.Hand;
            this.scanDead.Image = global::SpyCatcher.Properties.Resources.scan_dead;
            this.scanDead.Location = new System.Drawing.Point(21, 69);
            this.scanDead.Name = "scanDead";
            this.scanDead.Size = new System.Drawing.Size(136, 43);
            this.scanDead.TabIndex = 11;
            this.scanDead.TabStop = false;
            this.scanDead.MouseLeave += new System.EventHandler(this.scanDead_MouseLeave);
            this.scanDead.Click += new System.EventHandler(this.scanDead_Click);
            this.scanDead.MouseEnter += new System.EventHandler(this.scanDead_MouseEnter);
            // 
            // scanSel
            // 
            this.scanSel.Image = global::SpyCatcher.Properties.Resources.scan_sel;
            this.scanSel.Location = new System.Drawing.Point(0, 69);
            this.scanSel.Name = "scanSel";
            this.scanSel.Size = new System.Drawing.Size(157, 43);
            this.scanSel.TabIndex = 4;
            this.scanSel.TabStop = false;
            this.scanSel.Click += new System.EventHandler(this.selTab_Click);
            // 
            // protectSpace
            // 
            this.protectSpace.Image = global::SpyCatcher.Properties.Resources.protect_space;
            this.protectSpace.Location = new System.Drawing.Point(0, 112);
            this.protectSpace.Name = "protectSpace";
            this.protectSpace.Size = new System.Drawing.Size(21, 43);
            this.protectSpace.TabIndex = 13;
            this.protectSpace.TabStop = false;
            // 
            // protectDead
            // 
            this.protectDead.Cursor = System.Windows.Forms.Cursors.Hand;
            this.protectDead.Image = global::SpyCatcher.Properties.Resources.protect_dead;
            this.protectDead.Location = new System.Drawing.Point(21, 112);
            this.protectDead.Name = "protectDead";
            this.protectDead.Size = new System.Drawing.Size(136, 43);
            this.protectDead.TabIndex = 17;
            this.protectDead.TabStop = false;
            this.protectDead.MouseLeave += new System.EventHandler(this.protectDead_MouseLeave);
            this.protectDead.Click += new System.EventHandler(this.protectDead_Click);
            this.protectDead.MouseEnter += new System.EventHandler(this.protectDead_MouseEnter);
            // 
            // protectSel
            // 
            this.protectSel.Image = global::SpyCatcher.Properties.Resources.protect_sel;
            this.protectSel.Location = new System.Drawing.Point(0, 112);
            this.protectSel.Name = "protectSel";
            this.protectSel.Size = new System.Drawing.Size(157, 43);
            this.protectSel.TabIndex = 5;
            this.protectSel.TabStop = false;
            this.protectSel.Click += new System.EventHandler(this.selTab_Click);
            // 
            // advancedSpace
            // 
            this.advancedSpace.Image = global::SpyCatcher.Properties.Resources.advanced_space;
            this.advancedSpace.Location = new System.Drawing.Point(0, 155);
            this.advancedSpace.Name = "advancedSpace";
            this.advancedSpace.Size = new System.Drawing.Size(21, 43);
            this.advancedSpace.TabIndex = 14;
            this.advancedSpace.TabStop = false;
            // 
            // advancedDead
            // 
            this.advancedDead.Cursor = System.Windows.Forms.Cursors.Hand;
            this.advancedDead.Image = ((System.Drawing.Image)(resources.GetObject("advancedDead.Image")));
            this.advancedDead.Location = new System.Drawing.Point(21, 155);
            this.advancedDead.Name = "advancedDead";
            this.advancedDead.Size = new System.Drawing.Size(136, 43);
            this.advancedDead.TabIndex = 18;
            this.advancedDead.TabStop = false;
            this.advancedDead.MouseLeave += new System.EventHandler(this.privacyDead_MouseLeave);
            this.advancedDead.Click += new System.EventHandler(this.privacyDead_Click);
            this.advancedDead.MouseEnter += new System.EventHandler(this.privacyDead_MouseEnter);
            // 
            // advancedSel
            // 
            this.advancedSel.Image = ((System.Drawing.Image)(resources.GetObject("advancedSel.Image")));
            this.advancedSel.Location = new System.Drawing.Point(0, 155);
            this.advancedSel.Name = "advancedSel";
            this.advancedSel.Size = new System.Drawing.Size(157, 43);
            this.advancedSel.TabIndex = 6;
            this.advancedSel.TabStop = false;
            this.advancedSel.Click += new System.EventHandler(this.selTab_Click);
            // 
            // toolsSpace
            // 
            this.toolsSpace.Image = global::SpyCatcher.Properties.Resources.tools_space;
            this.toolsSpace.Location = new System.Drawing.Point(0, 198);
            this.toolsSpace.Name = "toolsSpace";
            this.toolsSpace.Size = new System.Drawing.Size(21, 43);
            this.toolsSpace.TabIndex = 15;
            this.toolsSpace.TabStop = false;
            // 
            // toolsDead
            // 
            this.toolsDead.Cursor = System.Windows.Forms.Cursors.Hand;
            this.toolsDead.Image = global::SpyCatcher.Properties.Resources.tools_dead;
            this.toolsDead.Location = new System.Drawing.Point(21, 198);
            this.toolsDead.Name = "toolsDead";
            this.toolsDead.Size = new System.Drawing.Size(136, 43);
            this.toolsDead.TabIndex = 19;
            this.toolsDead.TabStop = false;
            this.toolsDead.MouseLeave += new System.EventHandler(this.toolsDead_MouseLeave);
            this.toolsDead.Click += new System.EventHandler(this.toolsDead_Click);
            this.toolsDead.MouseEnter += new System.EventHandler(this.toolsDead_MouseEnter);
            // 
            // toolsSel
            // 
            this.toolsSel.Image = global::SpyCatcher.Properties.Resources.tools_sel;
            this.toolsSel.Location = new System.Drawing.Point(0, 198);
            this.toolsSel.Name = "toolsSel";
            this.toolsSel.Size = new System.Drawing.Size(157, 43);
            this.toolsSel.TabIndex = 7;
            this.toolsSel.TabStop = false;
            this.toolsSel.Click += new System.EventHandler(this.selTab_Click);
            // 
            // aboutSpace
            // 
            this.aboutSpace.Image = global::SpyCatcher.Properties.Resources.about_space;
            this.aboutSpace.Location = new System.Drawing.Point(0, 241);
            this.aboutSpace.Name = "aboutSpace";
            this.aboutSpace.Size = new System.Drawing.Size(21, 43);
            this.aboutSpace.TabIndex = 16;
            this.aboutSpace.TabStop = false;
            // 
            // aboutDead
            // 
            this.aboutDead.Cursor = System.Windows.Forms.Cursors.Hand;
            this.aboutDead.Image = global::SpyCatcher.Properties.Resources.about_dead;
            this.aboutDead.Location = new System.Drawing.Point(21, 241);
            this.aboutDead.Name = "aboutDead";
            this.aboutDead.Size = new System.Drawing.Size(136, 43);
            this.aboutDead.TabIndex = 20;
            this.aboutDead.TabStop = false;
            this.aboutDead.MouseLeave += new System.EventHandler(this.aboutDead_MouseLeave);
            this.aboutDead.Click += new System.EventHandler(this.aboutDead_Click);
            this.aboutDead.MouseEnter += new System.EventHandler(this.aboutDead_MouseEnter);
            // 
            // aboutSel
            // 
            this.aboutSel.Image = global::SpyCatcher.Properties.Resources.about_sel;
            this.aboutSel.Location = new System.Drawing.Point(0, 241);
            this.aboutSel.Name = "aboutSel";
            this.aboutSel.Size = new System.Drawing.Size(157, 43);
            this.aboutSel.TabIndex = 8;
            this.aboutSel.TabStop = false;
            this.aboutSel.Click += new System.EventHandler(this.selTab_Click);
            // 
            // navPanelMiddle
            // 
            navPanelMiddle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            navPanelMiddle.BackgroundImage = global::SpyCatcher.Properties.Resources.nav_bottom;
            navPanelMiddle.Location = new System.Drawing.Point(0, 284);
            navPanelMiddle.Name = "navPanelMiddle";
            navPanelMiddle.Size = new System.Drawing.Size(157, 142);
            navPanelMiddle.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            navPanelMiddle.TabIndex = 1;
            navPanelMiddle.TabStop = false;
            // 
            // navPanelBottom
            // 
            navPanelBottom.AccessibleDescription = "Mideto, a Contoso Company";
            navPanelBottom.AccessibleName = "Mideto Logo";
            navPanelBottom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            navPanelBottom.Image = global::SpyCatcher.Properties.Resources.mideto_psc;
            navPanelBottom.Location = new System.Drawing.Point(0, 426);
            navPanelBottom.Name = "navPanelBottom";
            navPanelBottom.Size = new System.Drawing.Size(157, 26);
            navPanelBottom.TabIndex = 0;
            navPanelBottom.TabStop = false;
            // 
            // NavigationPanel
            // 
            this.AccessibleDescription = "Tabs to go to SpyCatcher function pages";
            this.AccessibleName = "Menu Tabs";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(navPanelTop);
            this.Controls.Add(this.statusSpace);
            this.Controls.Add(this.statusDead);
            this.Controls.Add(this.statusSel);
            this.Controls.Add(this.scanSpace);
            this.Controls.Add(this.scanDead);
            this.Controls.Add(this.scanSel);
            this.Controls.Add(this.protectSpace);
            this.Controls.Add(this.protectDead);
            this.Controls.Add(this.protectSel);
            this.Controls.Add(this.advancedSpace);
            this.Controls.Add(this.advancedDead);
            this.Controls.Add(this.advancedSel);
            this.Controls.Add(this.toolsSpace);
            this.Controls.Add(this.toolsDead);
            this.Controls.Add(this.toolsSel);
            this.Controls.Add(this.aboutSpace);
            this.Controls.Add(this.aboutDead);
            this.Controls.Add(this.aboutSel);
            this.Controls.Add(navPanelMiddle);
            this.Controls.Add(navPanelBottom);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "NavigationPanel";
            this.Size = new System.Drawing.Size(157, 452);
            ((System.ComponentModel.ISupportInitialize)(navPanelTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusSpace)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusDead)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusSel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.scanSpace)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.scanDead)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.scanSel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.protectSpace)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.protectDead)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.protectSel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.advancedSpace)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.advancedDead)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.advancedSel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolsSpace)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolsDead)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolsSel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.aboutSpace)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.aboutDead)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.aboutSel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(navPanelMiddle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(navPanelBottom)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.PictureBox statusSel;
        private System.Windows.Forms.PictureBox scanSel;
        private System.Windows.Forms.PictureBox protectSel;
        private System.Windows.Forms.PictureBox advancedSel;
        private System.Windows.Forms.PictureBox toolsSel;
        private System.Windows.Forms.PictureBox aboutSel;
        private System.Windows.Forms.PictureBox statusSpace;
        private System.Windows.Forms.PictureBox statusDead;
        private System.Windows.Forms.PictureBox scanDead;
        private System.Windows.Forms.PictureBox scanSpace;
        private System.Windows.Forms.PictureBox protectSpace;
        private System.Windows.Forms.PictureBox advancedSpace;
        private System.Windows.Forms.PictureBox toolsSpace;
        private System.Windows.Forms.PictureBox aboutSpace;
        private System.Windows.Forms.PictureBox protectDead;
        private System.Windows.Forms.PictureBox advancedDead;
        private System.Windows.Forms.PictureBox toolsDead;
        private System.Windows.Forms.PictureBox aboutDead;
    }
}
