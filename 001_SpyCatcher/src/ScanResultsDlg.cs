/*
 * Shows the results of a spyware scan: how many new applications (a list of uint ids) and cookies
 * were found, a list of those applications, and links on to the main window's policy or cookie
 * pages. The constructor keeps the designer header text as a format template and the designed
 * height, then ShowCounts picks the icon, the header wording and which controls stay visible. The
 * list is filled on Load only when applications were found. AddResults merges later results,
 * restores the full layout, reruns ShowCounts, and then either appends the new ids or fills the
 * list for the first time; listFilled stops it being filled twice.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace SpyCatcher
{
	public class ScanResultsDlg : System.Windows.Forms.Form
	{
		int numCookies = 0;
		/// <summary>
		/// Holds the same ArrayList object the caller passed in, so AddResults grows the caller's
		/// list too; it stays null only through the protected constructor.
		/// </summary>
		readonly ArrayList appsFound = null;
		// The header's format template and the form's full height, for AddResults to show the
		// counts again; whether Load has filled the list
		readonly string headerFormat;
		readonly int fullHeight;
		bool listFilled = false;

		#region Designer generated stuff

		private System.Windows.Forms.PictureBox scanCompleteIcon;
		private System.Windows.Forms.Label headerText;
		private System.Windows.Forms.Button gotoPolicyButton;
		private System.Windows.Forms.Label infoText;
		private SpyCatcher.KnownAppListView knownAppListView;
		private System.Windows.Forms.Button doneButton;
		private System.Windows.Forms.LinkLabel cookieMgrLink;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.LinkLabel helpLink;

		#endregion

		#region Construction

		/// <summary>
		/// Runs only the designer setup, so appsFound stays null and numSpywares reads zero.
		/// </summary>
		protected ScanResultsDlg()
		{
			InitializeComponent();
		}

		public ScanResultsDlg(ArrayList appsFoundList, int cookies)
			: this()
		{
			knownAppListView.ShowPolicy = false;
			knownAppListView.ShowStatus = false;

			appsFound = appsFoundList;
			numCookies = cookies;
			// Must be read before ShowCounts overwrites the header, or later calls would format
			// already-filled text.
			headerFormat = headerText.Text;
			// Taken before ShowCounts can shrink the form to 160, so AddResults can restore it.
			fullHeight = this.Height;

			ShowCounts();
		}

		private void ShowCounts()
		{
			// With zero of both, a fixed message replaces the template and only the icon, header,
			// Done and Help remain.
			if ( numSpywares == 0 && numCookies == 0 )
			{
				scanCompleteIcon.Image = Properties.Resources.status_ok;
				headerText.Text = "No new spyware applications or recognized cookies found.";
				infoText.Hide();
				knownAppListView.Hide();
				gotoPolicyButton.Hide();
				cookieMgrLink.Hide();
				this.Height = 160;
			}
			else
			{
				if ( numSpywares == 0 )
				{
					scanCompleteIcon.Image = Properties.Resources.status_ok;

					// The designer text is a format template ({0} apps, {1} plural suffix, {2}
					// cookies, {3} suffix), kept in headerFormat.
					string s = headerFormat;
					// With 0 apps and 1 cookie this reads "0 ... applications and 1 recognized
					// cookie"; the apps suffix is always "s" because the count is zero.
					headerText.Text = string.Format(
						s,
						numSpywares, "s",
						numCookies, ( numCookies == 1 ) ? "" : "s" );

					knownAppListView.Hide();
					gotoPolicyButton.Hide();
					infoText.Hide();
					this.Height = 160;
				}
				else
				{
					if ( numCookies == 0 )
					{
						scanCompleteIcon.Image = Properties.Resources.status_excl;

						string s = headerFormat;
						// With 2 apps and 0 cookies this reads "2 ... applications and 0
						// recognized cookies"; only the cookie link is hidden.
						headerText.Text = string.Format(
							s,
							numSpywares, ( numSpywares == 1 ) ? "" : "s" ,
							numCookies, "s" );

						cookieMgrLink.Hide();
					}
					else
					{
						scanCompleteIcon.Image = Properties.Resources.status_excl;

						string s = headerFormat;
						headerText.Text = string.Format(
							s,
							numSpywares, ( numSpywares == 1 ) ? "" : "s" , 
							numCookies, ( numCookies == 1 ) ? "" : "s" );
					}
				}
			}
		}

		/// <summary>
		/// Adds a later scan's results to the open dialog: applications not listed yet join the
		/// list, the cookies add up, and the header and controls show the new counts.
		/// </summary>
		public void AddResults(ArrayList addlAppsFound, int addlCookies)
		{
			// Ids already in appsFound are skipped, and so are repeats within addlAppsFound,
			// because appsFound grows inside the loop; boxed uints compare by value.
			ArrayList newApps = new ArrayList();
			foreach ( uint appId in addlAppsFound )
			{
				if ( !appsFound.Contains(appId) )
				{
					appsFound.Add(appId);
					newApps.Add(appId);
				}
			}
			numCookies += addlCookies;

			// Everything shown as designed, then hidden again as the counts say
			infoText.Show();
			knownAppListView.Show();
			gotoPolicyButton.Show();
			cookieMgrLink.Show();
			this.Height = fullHeight;
			ShowCounts();

			// Once filled, only the ids not seen before are appended; otherwise the Load handler
			// fills the list, and does nothing if there are still no apps.
			if ( listFilled )
			{
				foreach ( uint appId in newApps )
					knownAppListView.AddAppToListView(appId);
			}
			else
			{
				ScanResultsDlg_Load(this, EventArgs.Empty);
			}
		}

		#endregion

		#region Event handlers

		private void ScanResultsDlg_Load(object sender, System.EventArgs e)
		{
			// Also guards against AddResults having filled the list before the Load event fires.
			if ( numSpywares == 0 || listFilled )
				return;

			knownAppListView.FillWithApps(appsFound);
			listFilled = true;
		}

		private void doneButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void nextButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				Program.Inst.OpenMainWindow();
				Program.MainForm.GotoPage_ApplicationPolicy();
				// Set only after both main-window calls succeed; on an exception the dialog stays
				// open and shows the message.
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			catch ( Exception ex )
			{
				MessageBox.Show("Error opening SpyCatcher main window.  " + ex.Message,
					"SpyCatcher" );
			}
		}

		private void cookieMgrLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				Program.Inst.OpenMainWindow();
				Program.MainForm.GotoPage_CookieManager();
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			catch ( Exception ex )
			{
				MessageBox.Show("Error opening SpyCatcher main window.  " + ex.Message,
					"SpyCatcher" );
			}
		}

		private int numSpywares
		{
			get
			{
				if ( appsFound == null )
					return 0;
				else
					return appsFound.Count;
			}
		}

		private void helpLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			int helpID = 0;

			// Picks 5 when nothing was found, 6 for apps without cookies, and 7 whenever any
			// cookie was found.
			if ( numSpywares == 0 && numCookies == 0 )
				helpID = 5;
			else if ( numSpywares != 0 && numCookies == 0 )
				helpID = 6;
			else
				helpID = 7;

			Program.ShowHelp(helpID);
		}
		#endregion

		#region Windows Forms Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.scanCompleteIcon = new System.Windows.Forms.PictureBox();
			this.headerText = new System.Windows.Forms.Label();
			this.gotoPolicyButton = new System.Windows.Forms.Button();
			this.infoText = new System.Windows.Forms.Label();
			this.doneButton = new System.Windows.Forms.Button();
			this.knownAppListView = new SpyCatcher.KnownAppListView();
			this.cookieMgrLink = new System.Windows.Forms.LinkLabel();
			this.helpLink = new System.Windows.Forms.LinkLabel();
			((System.ComponentModel.ISupportInitialize)(this.scanCompleteIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// scanCompleteIcon
			// 
			this.scanCompleteIcon.Location = new System.Drawing.Point(13, 10);
			this.scanCompleteIcon.Name = "scanCompleteIcon";
			this.scanCompleteIcon.Size = new System.Drawing.Size(65, 66);
			this.scanCompleteIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.scanCompleteIcon.TabIndex = 0;
			this.scanCompleteIcon.TabStop = false;
			// 
			// headerText
			// 
			this.headerText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.headerText.Location = new System.Drawing.Point(92, 10);
			this.headerText.Name = "headerText";
			this.headerText.Size = new System.Drawing.Size(344, 66);
			this.headerText.TabIndex = 2;
			this.headerText.Text = "SpyCatcher has found {0} previously-undiscovered spyware application{1} and {2} r" +
				"ecognized cookie{3} during this scan.";
			// 
			// gotoPolicyButton
			// 
			this.gotoPolicyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.gotoPolicyButton.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(170)), ((System.Byte)(200)), ((System.Byte)(220)));
			this.gotoPolicyButton.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.gotoPolicyButton.Location = new System.Drawing.Point(185, 312);
			this.gotoPolicyButton.Name = "gotoPolicyButton";
			this.gotoPolicyButton.Size = new System.Drawing.Size(119, 24);
			this.gotoPolicyButton.TabIndex = 6;
			this.gotoPolicyButton.Text = "Edit >>";
			this.gotoPolicyButton.UseVisualStyleBackColor = false;
			this.gotoPolicyButton.Click += new System.EventHandler(this.nextButton_Click);
			// 
			// infoText
			// 
			this.infoText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.infoText.Location = new System.Drawing.Point(12, 247);
			this.infoText.Name = "infoText";
			this.infoText.Size = new System.Drawing.Size(423, 56);
			this.infoText.TabIndex = 4;
			this.infoText.Text = @"To protect your system, SpyCatcher is managing execution of this potentially unwanted software.  To examine or change execution permissions, click ""Edit"".";
			// 
			// doneButton
			// 
			this.doneButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.doneButton.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(170)), ((System.Byte)(200)), ((System.Byte)(220)));
			this.doneButton.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.doneButton.Location = new System.Drawing.Point(317, 312);
			this.doneButton.Name = "doneButton";
			this.doneButton.Size = new System.Drawing.Size(119, 24);
			this.doneButton.TabIndex = 0;
			this.doneButton.Text = "Done";
			this.doneButton.UseVisualStyleBackColor = false;
			this.doneButton.Click += new System.EventHandler(this.doneButton_Click);
			// 
			// knownAppListView
			// 
			this.knownAppListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.knownAppListView.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.knownAppListView.FullRowSelect = true;
			this.knownAppListView.HideSelection = false;
			this.knownAppListView.Location = new System.Drawing.Point(13, 79);
			this.knownAppListView.MultiSelect = false;
			this.knownAppListView.Name = "knownAppListView";
			this.knownAppListView.Size = new System.Drawing.Size(423, 157);
			this.knownAppListView.TabIndex = 3;
			this.knownAppListView.UseCompatibleStateImageBehavior = false;
			this.knownAppListView.View = System.Windows.Forms.View.Details;
			// 
			// cookieMgrLink
			// 
			this.cookieMgrLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cookieMgrLink.Location = new System.Drawing.Point(12, 305);
			this.cookieMgrLink.Name = "cookieMgrLink";
			this.cookieMgrLink.Size = new System.Drawing.Size(158, 16);
			this.cookieMgrLink.TabIndex = 5;
			this.cookieMgrLink.TabStop = true;
			this.cookieMgrLink.Text = "Go to Cookie Manager >>";
			this.cookieMgrLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.cookieMgrLink_LinkClicked);
			// 
			// helpLink
			// 
			this.helpLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.helpLink.AutoSize = true;
			this.helpLink.Location = new System.Drawing.Point(12, 323);
			this.helpLink.Name = "helpLink";
			this.helpLink.Size = new System.Drawing.Size(34, 16);
			this.helpLink.TabIndex = 7;
			this.helpLink.TabStop = true;
			this.helpLink.Text = "Help";
			this.helpLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.helpLink_LinkClicked);
			// 
			// ScanResultsDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(448, 348);
			this.Controls.Add(this.helpLink);
			this.Controls.Add(this.scanCompleteIcon);
			this.Controls.Add(this.headerText);
			this.Controls.Add(this.knownAppListView);
			this.Controls.Add(this.infoText);
			this.Controls.Add(this.cookieMgrLink);
			this.Controls.Add(this.gotoPolicyButton);
			this.Controls.Add(this.doneButton);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Icon = Properties.Resources.appIconEx;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ScanResultsDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "SpyCatcher: Scan Complete";
			this.Load += new System.EventHandler(this.ScanResultsDlg_Load);
			((System.ComponentModel.ISupportInitialize)(this.scanCompleteIcon)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
