/*
 * Shows a tree of software found on the machine, grouped under fixed root nodes for memory,
 * startup menu, registry start entries, browser plug-ins, Explorer bands, LSPs and ActiveX, all
 * fetched through the SystemExplorer COM object. SetupPanel creates that object and fills the
 * tree; Refresh and Block later refill it, so SetupPanel must have run first. Selecting a non-root
 * node enables Info and Block. Info gathers related components and shows them. Block checks that
 * the file may be blocked, lets the user create a fingerprint and sets a Deny policy, then ends
 * the process or rescans memory.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Mideto.ProtectorSvc.Interop;

namespace SpyCatcher
{
	public class SubPanel_SystemExplorer : SCSubPanel
	{
		/// <summary>
		/// COM wrapper used by every Fill method and by the Block path. It stays null until
		/// SetupPanel runs outside design mode.
		/// </summary>
		private Mideto.ProtectorSvc.Interop.SystemExplorer systemExplorer;
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Label staticHeaderText;
		private System.Windows.Forms.Button RefreshButton;
		private System.Windows.Forms.Button infoButton;
		private System.Windows.Forms.Button fingerprintButton;
		private System.Windows.Forms.TreeView systemExplorerView;

		public SubPanel_SystemExplorer() : base()
		{
			InitializeComponent();
			
			subPanelHdr.SetLinkText("Advanced", "System Explorer");
			subPanelHdr.ImgLeft = SpyCatcher.Properties.Resources.subhdr_systemexplorer;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Each closing SetChildIndex call moves a control to index 0. The last one moved, the tree
		/// view, ends frontmost in z-order, and the inherited header ends behind the page's own
		/// controls.
		/// </summary>
		private void InitializeComponent()
		{
			this.staticHeaderText = new System.Windows.Forms.Label();
			this.RefreshButton = new System.Windows.Forms.Button();
			this.infoButton = new System.Windows.Forms.Button();
			this.fingerprintButton = new System.Windows.Forms.Button();
			this.systemExplorerView = new System.Windows.Forms.TreeView();
			this.SuspendLayout();
			// 
			// staticHeaderText
			// 
			this.staticHeaderText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.staticHeaderText.Location = new System.Drawing.Point(16, 53);
			this.staticHeaderText.Name = "staticHeaderText";
			this.staticHeaderText.Size = new System.Drawing.Size(405, 41);
			this.staticHeaderText.TabIndex = 1;
			this.staticHeaderText.Text = "This tool displays a list of software running on your computer.  Click the Block " +
				"button to prevent the selected file from being run.";
			// 
			// RefreshButton
			// 
			this.RefreshButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.RefreshButton.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.RefreshButton.Font = new System.Drawing.Font("Arial", 8.25F);
			this.RefreshButton.Location = new System.Drawing.Point(341, 97);
			this.RefreshButton.Name = "RefreshButton";
			this.RefreshButton.Size = new System.Drawing.Size(80, 22);
			this.RefreshButton.TabIndex = 2;
			this.RefreshButton.Text = "&Refresh";
			this.RefreshButton.UseVisualStyleBackColor = false;
			this.RefreshButton.Click += new System.EventHandler(this.RefreshButton_Click);
			// 
			// infoButton
			// 
			this.infoButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.infoButton.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.infoButton.Enabled = false;
			this.infoButton.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
			this.infoButton.Location = new System.Drawing.Point(16, 420);
			this.infoButton.Name = "infoButton";
			this.infoButton.Size = new System.Drawing.Size(80, 24);
			this.infoButton.TabIndex = 4;
			this.infoButton.Text = "&Info...";
			this.infoButton.UseVisualStyleBackColor = false;
			this.infoButton.Click += new System.EventHandler(this.infoButton_Click);
			// 
			// fingerprintButton
			// 
			this.fingerprintButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.fingerprintButton.BackColor = System.Drawing.Color.FromArgb(170, 200, 220);
			this.fingerprintButton.Enabled = false;
			this.fingerprintButton.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
			this.fingerprintButton.Location = new System.Drawing.Point(330, 420);
			this.fingerprintButton.Name = "fingerprintButton";
			this.fingerprintButton.Size = new System.Drawing.Size(91, 24);
			this.fingerprintButton.TabIndex = 6;
			this.fingerprintButton.Text = "&Block...";
			this.fingerprintButton.UseVisualStyleBackColor = false;
			this.fingerprintButton.Click += new System.EventHandler(this.fingerprintButton_Click);
			// 
			// systemExplorerView
			// 
			this.systemExplorerView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.systemExplorerView.HideSelection = false;
			this.systemExplorerView.Location = new System.Drawing.Point(15, 125);
			this.systemExplorerView.Name = "systemExplorerView";
			this.systemExplorerView.PathSeparator = ":";
			this.systemExplorerView.Size = new System.Drawing.Size(406, 287);
			this.systemExplorerView.TabIndex = 3;
			this.systemExplorerView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.systemExplorerView_AfterSelect);
			// 
			// SubPanel_SystemExplorer
			// 
			this.Controls.Add(this.systemExplorerView);
			this.Controls.Add(this.fingerprintButton);
			this.Controls.Add(this.infoButton);
			this.Controls.Add(this.RefreshButton);
			this.Controls.Add(this.staticHeaderText);
			this.Name = "SubPanel_SystemExplorer";
			this.Controls.SetChildIndex(this.subPanelHdr, 0);
			this.Controls.SetChildIndex(this.staticHeaderText, 0);
			this.Controls.SetChildIndex(this.RefreshButton, 0);
			this.Controls.SetChildIndex(this.infoButton, 0);
			this.Controls.SetChildIndex(this.fingerprintButton, 0);
			this.Controls.SetChildIndex(this.systemExplorerView, 0);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Runs the base setup first. In the designer it stops there, so the designer never creates
		/// the COM object or queries the system.
		/// </summary>
		public override void SetupPanel()
		{
			base.SetupPanel();
			
			// fixes design-time problem
			if (this.DesignMode) {
				return;
			}

			systemExplorer = new Mideto.ProtectorSvc.Interop.SystemExplorerClass();

			// The sorter is set before filling so that nodes added afterwards are kept in the
			// sorter's order.
			NodeSorter ns = new NodeSorter();
			systemExplorerView.TreeViewNodeSorter = ns;

			FillSystemExplorerTree();
		}

		/// <summary>
		/// The header link returns to the Advanced page.
		/// </summary>
		protected override void HdrLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Program.MainForm.GotoPage_Advanced();
		}

		/// <summary>
		/// Rebuilds the whole tree. Each Fill call catches and reports its own errors, so one
		/// failing source leaves its root empty without stopping the rest.
		/// </summary>
		private void FillSystemExplorerTree()
		{
			// The finally restores the default cursor even if clearing or a fill throws.
			this.Cursor = Cursors.WaitCursor;
			try {
				// Because the tree is cleared first, GetOrCreateRootNode never finds an existing
				// root during a refill and always creates a fresh one.
				systemExplorerView.Nodes.Clear();

				FillMemoryNode();
				FillStartupMenuNode();
				FillRegistryStartNode();
				FillBhoNode();
				FillExplorerBandsNode();
				FillLspNode();
				FillActiveXNode();
			} finally {
				this.Cursor = Cursors.Default;
			}
		}

		private void FillMemoryNode()
		{
			try {
				// As in every Fill method here, the root is added before the query runs, so it
				// stays in the tree, empty, if the query throws.
				TreeNode rootNode = GetOrCreateRootNode("memory", "Memory");

				// Each entry carries the process's executable name and ID, plus its loaded module
				// paths in one string.
				ProcessAndModules[] procs = systemExplorer.GetProcessesInMemory();
				foreach (ProcessAndModules p in procs) {
					ProcessAndModules proc = p;

					// Process nodes keep the ID so that Block can later end that exact process.
					SystemExplorerProcNode procNode = new SystemExplorerProcNode(proc.pi.exeFileName, proc.pi.processID);
					rootNode.Nodes.Add(procNode);

					// Module paths arrive joined by '*'. For example, "a.dll*b.dll" yields two
					// child nodes, and an empty string still yields one child built from an empty
					// string.
					string[] modules = proc.loadedModuleFilenames.Split('*');
					foreach (string moduleName in modules) {
						SystemExplorerNode childNode = new SystemExplorerNode(moduleName);
						procNode.Nodes.Add(childNode);
					}
				}
			} catch (Exception e) {
				MessageBox.Show(this.ParentForm, "Error enumerating processes: " + e.Message, "SpyCatcher");
			}
		}

		private void FillStartupMenuNode()
		{
			// The message is collected rather than shown inside a catch, so both failure kinds
			// share one MessageBox call.
			string error = null;
			try {
				TreeNode rootNode = GetOrCreateRootNode("startupMenu", "Startup Menu");

				string[] apps = systemExplorer.GetAppsInStartupMenu();
				foreach (string app in apps) {
					SystemExplorerNode childNode = new SystemExplorerNode(app);
					rootNode.Nodes.Add(childNode);
				}
			} catch (COMException e) {
				// COM failures show the error code as eight hex digits; for example, ErrorCode
				// -2147024894 prints as 80070002.
				error = String.Format("Error {0:x8} reading startup folder. ", e.ErrorCode);
			} catch (Exception e) {
				error = "Error listing items in startup folder: " + e.Message;
			}
			if (error != null) {
				MessageBox.Show(this.ParentForm, error, "SpyCatcher");
			}
		}

		private void FillRegistryStartNode()
		{
			try {
				TreeNode rootNode = GetOrCreateRootNode("registryStart", "Registry Start Section");

				string[] apps = systemExplorer.GetAppsInRegistryStart();
				foreach (string app in apps) {
					SystemExplorerNode childNode = new SystemExplorerNode(app);
					rootNode.Nodes.Add(childNode);
				}
			} catch (Exception e) {
				MessageBox.Show(this.ParentForm, "Error reading Registry Start Section: " + e.Message, "SpyCatcher");
			}
		}

		private void FillBhoNode()
		{
			try {
				TreeNode rootNode = GetOrCreateRootNode("BHOs", "Internet Explorer Plug-ins");

				string[] apps = systemExplorer.GetBHOs();
				foreach (string app in apps) {
					SystemExplorerNode childNode = new SystemExplorerNode(app);
					rootNode.Nodes.Add(childNode);
				}
			} catch (Exception e) {
				MessageBox.Show(this.ParentForm, "Error getting BHOs: " + e.Message, "SpyCatcher");
			}
		}

		private void FillExplorerBandsNode()
		{
			try {
				TreeNode rootNode = GetOrCreateRootNode("explorerBands", "Explorer Bands (Plug-ins)");

				string[] apps = systemExplorer.GetExplorerBands();
				foreach (string app in apps) {
					SystemExplorerNode childNode = new SystemExplorerNode(app);
					rootNode.Nodes.Add(childNode);
				}
			} catch (Exception e) {
				MessageBox.Show("Error reading Explorer Bands: " + e.Message, "SpyCatcher");
			}
		}

		private void FillLspNode()
		{
			try {
				TreeNode rootNode = GetOrCreateRootNode("LSPs", "Embedded Network Objects (LSPs)");
				
				string[] apps = systemExplorer.GetLSPs();
				foreach (string app in apps) {
					SystemExplorerNode childNode = new SystemExplorerNode(app);
					rootNode.Nodes.Add(childNode);
				}
			} catch (Exception e) {
				MessageBox.Show(this.ParentForm, "Error getting LSPs: " + e.Message, "SpyCatcher");
			}
		}

		private void FillActiveXNode()
		{
			try {
				TreeNode rootNode = GetOrCreateRootNode("activeX", "ActiveX Components");

				string[] apps = systemExplorer.GetActiveXControls();
				foreach (string app in apps) {
					SystemExplorerNode childNode = new SystemExplorerNode(app);
					rootNode.Nodes.Add(childNode);
				}
			} catch (Exception e) {
				MessageBox.Show(this.ParentForm, "Error getting ActiveX controls: " + e.Message, "SpyCatcher");
			}
		}

		/// <summary>
		/// Looks up a top-level node by key. If it is absent, a node with that key and label is
		/// created; otherwise the existing node is emptied. Either way, the node is then added to
		/// the tree's top level.
		/// </summary>
		private System.Windows.Forms.TreeNode GetOrCreateRootNode(string name, string label)
		{
			TreeNode rootNode = systemExplorerView.Nodes[name];
			if (rootNode == null) {
				rootNode = new TreeNode(label);
				rootNode.Name = name;
			} else {
				rootNode.Nodes.Clear();
			}
			systemExplorerView.Nodes.Add(rootNode);
			return rootNode;
		}

		/// <summary>
		/// Info is enabled for any selected node below the top level. Root category nodes and a
		/// null selection disable it.
		/// </summary>
		private void EnableInfoButton(TreeNode selNode)
		{
			bool enabled = false;

			if (selNode != null && selNode.Level > 0) {
				enabled = true;
			}

			infoButton.Enabled = enabled;
		}

		/// <summary>
		/// Process nodes enable Block at once. Other nodes follow the same non-root rule as Info,
		/// so module children of a process are enabled too.
		/// </summary>
		private void EnableSetPolicyButton(TreeNode selNode)
		{
			SystemExplorerProcNode procNode = selNode as SystemExplorerProcNode;
			if (procNode != null) {
				fingerprintButton.Enabled = true;
				return;
			}

			bool enabled = false;

			if (selNode != null && selNode.Level > 0) {
				enabled = true;
			}

			fingerprintButton.Enabled = enabled;
		}

		private void RefreshButton_Click(object sender, System.EventArgs e)
		{
			FillSystemExplorerTree();
		}

		/// <summary>
		/// Both buttons are recomputed on each selection change.
		/// </summary>
		private void systemExplorerView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			EnableInfoButton(e.Node);
			EnableSetPolicyButton(e.Node);
		}

		/// <summary>
		/// Only SystemExplorerNode selections have a file path to inspect; anything else gets a
		/// notice and no lookup.
		/// </summary>
		private void infoButton_Click(object sender, System.EventArgs e)
		{
			SystemExplorerNode selNode = systemExplorerView.SelectedNode as SystemExplorerNode;

			if (selNode == null) {
				MessageBox.Show(this.ParentForm, "No additional information is available for this file.", "SpyCatcher");
				return;
			}

			try {
				ComponentStoreClass cstore = new ComponentStoreClass();

				string fingerprint;
				Mideto.ProtectorSvc.Interop.Component[] components;

				// GetRelatives is tried with true first and, on any exception, once more with
				// false; a failure of the retry reaches the outer catch. The using block disposes
				// the progress handler before the dialog opens.
				using (ProgressCallbackHandler pcHandler = new ProgressCallbackHandler(this.Handle, "Please Wait", "Gathering information")) {
					try {
						cstore.GetRelatives(selNode.FilePath, true, pcHandler, out fingerprint, out components);
					} catch (Exception) {
						cstore.GetRelatives(selNode.FilePath, false, pcHandler, out fingerprint, out components);
					}
				}
			
				FileInfoDlg fileInfoDlg = new FileInfoDlg(selNode.FilePath, fingerprint ,components);
				fileInfoDlg.ShowDialog(this.ParentForm);
			} catch (Exception ex) {
				MessageBox.Show(this, ex.Message, "SpyCatcher");
			}
		}

		/// <summary>
		/// Every refusal is raised as an exception, so the single catch shows it prefixed with the
		/// signature-error text. Nothing is blocked unless all checks pass and the user confirms
		/// the dialog.
		/// </summary>
		private void fingerprintButton_Click(object sender, System.EventArgs e)
		{
			try {
				SystemExplorerNode selNode = systemExplorerView.SelectedNode as SystemExplorerNode;
				if (selNode == null) {
					throw new Exception("Error retrieving information for this file.");
				}

				// Files the COM object reports as protected are refused before any component
				// lookup.
				if (systemExplorer.IsFileProtected(selNode.FilePath)) {
					throw new Exception(selNode.FilePath + " is a critical operating system file and is required for the proper function of your system.");
				}

				ComponentStoreClass cstore = new ComponentStoreClass();

				CertificateInfo[] certs;
				bool certsFound;

				cstore.GetCertificateInfo(selNode.FilePath, out certs, out certsFound);
				// Any authenticated certificate whose vendor's privilege cannot be changed stops
				// the block. Certificates with authenticated equal to 0 are skipped by this check.
				if (certsFound && certs.Length > 0) {
					IVendorExecuteMgr vem = new VendorExecuteMgrClass();

					foreach (CertificateInfo cert in certs) {
						if (cert.authenticated != 0 && !vem.CanChangePrivilege(cert.vendorName)) {
							throw new Exception(selNode.FilePath + " is signed by " + cert.vendorName + " and is required for the proper function of SpyCatcher and/or the system.");
						}
					}
				}

				string fingerprint = null;
				Mideto.ProtectorSvc.Interop.Component[] components = null;

				using (ProgressCallbackHandler pcHandler = new ProgressCallbackHandler(this.Handle, "Please Wait", "Searching for related components")) {
					try {
						cstore.GetRelatives(selNode.FilePath, true, pcHandler, out fingerprint, out components);
					} catch (Exception) {
						cstore.GetRelatives(selNode.FilePath, false, pcHandler, out fingerprint, out components);
					}
				}
			
				CreateFingerprintDlg fpDlg = new CreateFingerprintDlg(selNode.FilePath, fingerprint, components, false);
				if (fpDlg.ShowDialog(this.ParentForm) == DialogResult.OK) {
					// The Deny policy is set only after the user clicks OK, using the app ID that
					// the dialog produced.
					GuiUtilities.KnownAppExecution_SetPolicyFully(fpDlg.ResultingAppID, PrivilegeType.Deny);

					SystemExplorerProcNode procNode = selNode as SystemExplorerProcNode;
					// A module or other file node has no process to end. Instead, memory is
					// rescanned, and the user is told to restart if unwanted modules remain
					// loaded.
					if (procNode == null) {
						Mideto.ProgressDialog.Interop.IProgressDlg pDlg = new Mideto.ProgressDialog.Interop.CProgressDlgClass();
						pDlg.SetTitle("Please Wait");
						pDlg.SetLine(1, "Changing policy for application to Block", false, 0);
						pDlg.StartProgressDialog((uint)(int)this.Handle, null, 93u, 0);

						try {
							pDlg.SetLine(1, "Scanning memory for newly blocked application", false, 0);

							string[] stillLoaded = systemExplorer.GetUnwantedModulesInMemory(true, true);
							if (stillLoaded != null && stillLoaded.Length > 0) {
								MessageBox.Show(this.ParentForm, "SpyCatcher was unable to completely remove this application from memory. In order to do so, you should restart your system.", "SpyCatcher");
							}
						} finally {
							// Errors from closing the progress dialog are swallowed so they cannot
							// replace an exception thrown by the scan.
							try {
								pDlg.StopProgressDialog();
							} catch (Exception) {
							}
						}
					} else {
						// For a process node, the process is ended by the ID stored when the tree
						// was filled.
						systemExplorer.EndProcess(procNode.ProcId);
					}

					// The tree is rebuilt after either path so it reflects the system after the
					// block.
					FillSystemExplorerTree();
				}
			} catch (Exception ex) {
				MessageBox.Show(this.ParentForm, "Error attempting to create signature for this application: " + ex.Message, "SpyCatcher");
			}
		}
	}
}
