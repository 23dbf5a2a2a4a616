/*
 * Reads the system hosts file into a four-column list, checks each mapping that is not local
 * against a remote lookup service, and lets the user delete selected entries. SetupPanel rebuilds
 * the whole list on each call: SetHostsFilePath picks the path, then every mapping line is parsed,
 * classified and shown, with getDNSData fetching the service's view of the host name. Deletion
 * runs from removeButton_Click through removeHOSTSEntry, which rewrites the file without the
 * matching line by way of a temporary file. hostsFilePath is shared by both paths and is set only
 * by SetupPanel, so SetupPanel must run before any removal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace SpyCatcher
{
    public class SubPanel_HostsFile : SCSubPanel
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label staticHeaderText;
        private System.Windows.Forms.ListView entriesListView;
        private System.Windows.Forms.ColumnHeader colWebsite;
        private System.Windows.Forms.ColumnHeader colIpInHosts;
        private System.Windows.Forms.ColumnHeader colRealIp;
        private System.Windows.Forms.ColumnHeader colStatus;
        private System.Windows.Forms.ImageList hostIconImageList;
        private System.Windows.Forms.Button removeButton;

        /// <summary>
        /// Set only by SetHostsFilePath and read by both SetupPanel and removeHOSTSEntry; it stays
        /// null until SetupPanel has run once.
        /// </summary>
        string hostsFilePath;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubPanel_HostsFile));
            this.staticHeaderText = new System.Windows.Forms.Label();
            this.entriesListView = new System.Windows.Forms.ListView();
            this.colWebsite = new System.Windows.Forms.ColumnHeader();
            this.colIpInHosts = new System.Windows.Forms.ColumnHeader();
            this.colRealIp = new System.Windows.Forms.ColumnHeader();
            this.colStatus = new System.Windows.Forms.ColumnHeader();
            this.hostIconImageList = new System.Windows.Forms.ImageList(this.components);
            this.removeButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // staticHeaderText
            // 
            this.staticHeaderText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.staticHeaderText.Location = new System.Drawing.Point(13, 55);
            this.staticHeaderText.Name = "staticHeaderText";
            this.staticHeaderText.Size = new System.Drawing.Size(400, 67);
            this.staticHeaderText.TabIndex = 1;
            this.staticHeaderText.Text = resources.GetString("staticHeaderText.Text");
            // 
            // entriesListView
            // 
            this.entriesListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.entriesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colWebsite,
            this.colIpInHosts,
            this.colRealIp,
            this.colStatus});
            this.entriesListView.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.entriesListView.FullRowSelect = true;
            this.entriesListView.Location = new System.Drawing.Point(16, 134);
            this.entriesListView.Name = "entriesListView";
            this.entriesListView.Size = new System.Drawing.Size(397, 280);
            this.entriesListView.SmallImageList = this.hostIconImageList;
            this.entriesListView.TabIndex = 2;
            this.entriesListView.UseCompatibleStateImageBehavior = false;
            this.entriesListView.View = System.Windows.Forms.View.Details;
            this.entriesListView.SelectedIndexChanged += new System.EventHandler(this.entriesListView_SelectedIndexChanged);
            // 
            // colWebsite
            // 
            this.colWebsite.Text = "Website";
            this.colWebsite.Width = 120;
            // 
            // colIpInHosts
            // 
            this.colIpInHosts.Text = "IP in Hosts";
            this.colIpInHosts.Width = 89;
            // 
            // colRealIp
            // 
            this.colRealIp.Text = "Real IP";
            this.colRealIp.Width = 102;
            // 
            // colStatus
            // 
            this.colStatus.Text = "Status";
            this.colStatus.Width = 71;
            // 
            // hostIconImageList
            // 
            this.hostIconImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("hostIconImageList.ImageStream")));
            this.hostIconImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.hostIconImageList.Images.SetKeyName(0, "host.ico");
            this.hostIconImageList.Images.SetKeyName(1, "host-new.ico");
            this.hostIconImageList.Images.SetKeyName(2, "host-bad.ico");
            // 
            // removeButton
            // 
            this.removeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.removeButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(200)))), ((int)(((byte)(220)))));
            this.removeButton.Enabled = false;
            this.removeButton.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.removeButton.Location = new System.Drawing.Point(313, 424);
            this.removeButton.Name = "removeButton";
            this.removeButton.Size = new System.Drawing.Size(100, 24);
            this.removeButton.TabIndex = 3;
            this.removeButton.Text = "&Remove";
            this.removeButton.UseVisualStyleBackColor = false;
            this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
            // 
            // SubPanel_HostsFile
            // 
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.entriesListView);
            this.Controls.Add(this.staticHeaderText);
            this.Name = "SubPanel_HostsFile";
            this.Controls.SetChildIndex(this.subPanelHdr, 0);
            this.Controls.SetChildIndex(this.staticHeaderText, 0);
            this.Controls.SetChildIndex(this.entriesListView, 0);
            this.Controls.SetChildIndex(this.removeButton, 0);
            this.ResumeLayout(false);
        }

        #endregion

        public SubPanel_HostsFile()
        {
            InitializeComponent();

            subPanelHdr.SetLinkText("Advanced", "Hosts File");
            subPanelHdr.ImgLeft = Properties.Resources.subhdr_hosts;
        }

        /// <summary>
        /// Builds one row per mapping line: host name, IP from the file, the IP reported by the
        /// lookup, and a status. A read error stops the scan at that line, and rows already added
        /// stay visible.
        /// </summary>
        public override void SetupPanel()
        {
            base.SetupPanel();

            SetHostsFilePath();
            // Without this, each repeated setup would append a second copy of every row.
            entriesListView.Items.Clear();
            System.IO.StreamReader file = null;

            try 
            {
                file = new System.IO.StreamReader(hostsFilePath);
                while (file.Peek() >= 0)
                {
                    string line = file.ReadLine();
                    // Trimming leading whitespace first means indented comment lines are also
                    // caught by the '#' test.
                    line = line.TrimStart(null);
                    if (line.Length == 0)
                        continue;
                    if (line[0] == '#')
                        continue;

                    // Tokens split on spaces and tabs: the first is the IP, the second the first
                    // host name. Further aliases on the line are not shown; a line with no host
                    // name is skipped.
                    string[] parts = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length < 2)
                        continue;
                    string ipInHosts = parts[0];
                    int pos = parts[1].IndexOf('\n');
                    if (pos == -1)
                        pos = parts[1].Length;
                    string nameInHosts = parts[1].Substring(0, pos);

                    ListViewItem item = entriesListView.Items.Add(parts[1]);  // Use the full website name, can shorten it later
                    item.SubItems.Add(ipInHosts);

                    if (nameInHosts == "localhost")
                    {
                        item.SubItems.Add("<your computer>");
                        item.SubItems.Add("OK");
                    }
                    else if (ipInHosts == "127.0.0.1")
                    {
                        item.SubItems.Add("<ignored>");
                        item.SubItems.Add("OK");
                    }
                    else
                    {
                        string ipName;
                        string[] ips;
                        // One web request per remaining entry, made in turn; each blocks until it
                        // answers or fails.
                        bool gotInfo = getDNSData(ipInHosts, nameInHosts, out ipName, out ips);

                        // False means the request raised a WebException or returned an empty body.
                        if (!gotInfo)
                        {
                            item.SubItems.Add("<No Connection>");
                            item.SubItems.Add("??");
                        }
                        else
                        {
                            if (!String.IsNullOrEmpty(ipName) && ips != null && ips.Length > 0)
                            {
                                bool foundInHosts = false;
                                foreach (string ip in ips)
                                {
                                    if (ip == ipInHosts)
                                        foundInHosts = true;
                                }

                                if (foundInHosts)
                                {
                                    item.SubItems.Add(" ");
                                    item.SubItems.Add("OK");
                                }
                                else
                                {
                                    if (ips[0].Contains("."))
                                    {
                                        item.SubItems.Add(ips[0]);
                                        item.SubItems.Add("Suspect");
                                    }
                                    else
                                    {
                                        item.SubItems.Add("<unknown>");
                                        item.SubItems.Add("Not a site");
                                    }
                                }
                            }
                            else
                            {
                                item.SubItems.Add("<unknown>");
                                item.SubItems.Add("Unknown");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ParentForm, "Error reading HOSTS file: " + ex.Message, "SpyCatcher");
            }
            finally
            {
                // Closes the reader on both the normal and the error path.
                if (file != null)
                    file.Close();
            }
        }

        protected override void HdrLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Program.MainForm.GotoPage_Advanced();
        }

        bool getDNSData(string ip, string name, out string ipName, out string[] ips)
        {
            // Both out values are assigned up front so every early return leaves them defined.
            ipName = "";
            ips = new string[] { };

            string host = "proclist.example";

            System.Net.WebClient client = new System.Net.WebClient();

            // Escaping keeps a name that holds '&', '=' or spaces from corrupting the query
            // string.
            string uri = "https://" + host + "/tools/dns.php?name=" + Uri.EscapeDataString(name) + "&ip=" + Uri.EscapeDataString(ip);
            string contents;
            try 
            {
                contents = client.DownloadString(uri);
                if (String.IsNullOrEmpty(contents))
                    return false;
            }
            catch (System.Net.WebException)
            {
                return false;
            }
            finally
            {
                // Runs on every exit, including the early return for an empty body.
                client.Dispose();
            }

            string[] parts = contents.Split(':');

            if (parts.Length < 1)
                return true;

            // A reply with no colon yields an empty ips array, which SetupPanel reports as
            // "Unknown".
            ips = new string[parts.Length - 1];
            ipName = parts[0];
            for (int i = 1; i < parts.Length; ++i)
                ips[i - 1] = parts[i];
            
            return true;
        }


        private void entriesListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Keeps Remove disabled unless at least one row is selected.
            removeButton.Enabled = entriesListView.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Removes each selected row whose entry was found in the file. Only the last failure
        /// message is kept, and an exception stops the loop, leaving later selections untouched.
        /// </summary>
        private void removeButton_Click(object sender, EventArgs e)
        {
            string error = null;

            try
            {
                foreach (ListViewItem item in entriesListView.SelectedItems)
                {
                    string name = item.Text;
                    // Column 1 holds the IP as written in the hosts file, which removeHOSTSEntry
                    // needs for its match.
                    string ip = item.SubItems[1].Text;

                    bool ok = removeHOSTSEntry(name, ip);
                    if (ok)
                        entriesListView.Items.Remove(item);
                    else
                        error = "Failed to remove entry.";
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }

            if (error != null)
                MessageBox.Show(ParentForm, "Could not edit your HOSTS file: " + error, "SpyCatcher");
        }


        /// <summary>
        /// Reads every line into memory and drops only the first mapping whose IP and first host
        /// name both match exactly. All other lines, including blanks and comments, are kept with
        /// their original indentation. The file is rewritten even when nothing matched. Exceptions
        /// are left to removeButton_Click.
        /// </summary>
        bool removeHOSTSEntry(string name, string ip)
        {
            bool removedIt = false;

            System.IO.StreamReader file = new System.IO.StreamReader(hostsFilePath);
            List<string> lines = new List<string>();

            while (file.Peek() >= 0)
            {
                string line = file.ReadLine();
                string strippedLine = line.TrimStart(null);

                // Once a line has been dropped, the rest are copied unchanged, so a duplicate
                // mapping needs a second removal.
                if (removedIt || strippedLine.Length == 0 || strippedLine[0] == '#')
                {
                    lines.Add(line);
                    continue;
                }

                string[] parts = strippedLine.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts[0] != ip || parts.Length < 2)
                {
                    lines.Add(line);
                    continue;
                }

                int pos = parts[1].IndexOf('\n');
                if (pos == -1)
                    pos = parts[1].Length;
                string nameInHosts = parts[1].Substring(0, pos);

                if (nameInHosts != name)
                {
                    lines.Add(line);
                    continue;
                }

                // Found a match, so skip it
                removedIt = true;
            }
            file.Close();

            // The new content goes to a temporary file in the application data folder first, and
            // is copied over the hosts file only after it is complete.
            string tmpFilePath = System.IO.Path.Combine(Program.AppDataFolder, "mceshosts.tmp");
            System.IO.StreamWriter outFile = new System.IO.StreamWriter(tmpFilePath);
            foreach (string line in lines)
            {
                outFile.WriteLine(line);
            }
            outFile.Close();

            // Overwrite is required because the target hosts file already exists.
            System.IO.File.Copy(tmpFilePath, hostsFilePath, true);
            System.IO.File.Delete(tmpFilePath);

            return removedIt;
        }

        /// <summary>
        /// Builds the path from the system folder plus drivers\etc\hosts. If that lookup throws,
        /// the failure is logged and a fixed Windows path is used in its place.
        /// </summary>
        void SetHostsFilePath()
        {
            try
            {
                string winSys32 = Win32Api.GetSpecialFolderPath(Win32Api.CSIDL.SYSTEM);
                hostsFilePath = System.IO.Path.Combine(winSys32, "drivers\\etc\\hosts");
            }
            catch (Exception ex)
            {
                SCException scEx = new SCException("Error getting hosts file path: " + ex.Message);
                Program.LogFile.LogException(scEx);

                hostsFilePath = "c:\\windows\\system32\\drivers\\etc\\hosts";
            }

            // No Windows hosts file here (not Windows): use the system's own.
            if (!System.IO.File.Exists(hostsFilePath) && System.IO.File.Exists("/etc/hosts"))
                hostsFilePath = "/etc/hosts";
        }

    }
}
