/*
 * Shows the application's log entries in a list, filtered by a date range chosen in a combo box
 * and by three entry-type check boxes. Changing the combo selection, toggling any check box, or
 * the panel becoming visible triggers RefreshLog. RefreshLog clears the list, rereads the log
 * file, and, while holding a lock on the entry collection, adds each entry that passes both
 * filters with an icon chosen by its type.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SpyCatcher
{
    public partial class SubPanel_LogViewer : SCSubPanel
    {
        public SubPanel_LogViewer()
        {
            InitializeComponent();

            this.subPanelHdr.SetLinkText("Tools", "Log Viewer");
            this.subPanelHdr.ImgLeft = Properties.Resources.subhdr_logviewer;

            this.dateRangePopup.Items.AddRange(new object[] { "day", "week", "month" });
            // Only the default selection is set here; the list is filled when the panel becomes
            // visible.
            this.dateRangePopup.SelectedItem = "day";
            
        }

        public override void SetupPanel()
        {
            
        }

        protected override void HdrLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Program.MainForm.GotoPage_Tools();
        }

        #region Log Entry List

        private void RefreshLog()
        {
            // The list is cleared before the null check, so with no log file the panel simply
            // shows nothing.
            logEntryListView.Items.Clear();
            if (Program.LogFile == null)
                return;

            Program.LogFile.ReadAll();

            // The entry collection is locked while it is enumerated, matching the lock object the
            // log file's owner can use.
            lock (Program.LogFile.Entries)
            {
                foreach (LogEntry ent in Program.LogFile.Entries)
                {
                    if (IncludeByDate(ent) && IncludeByType(ent))
                        AddLogEntryToListView(ent);
                }
            }
        }

        /// <summary>
        /// Keeps entries newer than a cutoff. For example, "week" keeps entries from the last 7
        /// days, and "month" means 30 days. Any other combo text leaves the cutoff at MinValue, so
        /// every entry passes.
        /// </summary>
        private bool IncludeByDate(LogEntry e)
        {
            //if any situation is ambiguous, choose MinValue (meaning all)
            DateTime LimitDt = DateTime.MinValue;
             switch(this.dateRangePopup.Text)
             {
                    case "day":
                         LimitDt = DateTime.Now - TimeSpan.FromDays(1);
                         break;
                    case "week":
                         LimitDt = DateTime.Now - TimeSpan.FromDays(7);
                         break;
                    case "month":
                         LimitDt = DateTime.Now - TimeSpan.FromDays(30);
                         break;
             }

             return e.TimeStamp >= LimitDt;
        }

        /// <summary>
        /// Each of the three named entry types follows its check box; Misc and any unlisted type
        /// are always shown.
        /// </summary>
        private bool IncludeByType(LogEntry e)
        {
            switch (e.TypeOfEntry)
            {
                case LogEntry.EntryType.Application:
                    return typeSelect_AppActions.Checked;
                case LogEntry.EntryType.ProtectorAction:
                    return typeSelect_Policy.Checked;
                case LogEntry.EntryType.Error:
                    return typeSelect_Errors.Checked;
                default:
                case LogEntry.EntryType.Misc:
                    return true;
            }
        }

        /// <summary>
        /// Icon indices 0 to 3 refer to the four images in the panel's image list. The first column
        /// holds only the icon, followed by the text, the time and the date, matching the
        /// designer's column headers.
        /// </summary>
        private void AddLogEntryToListView(LogEntry e)
        {
            int imgIndex;
            switch (e.TypeOfEntry)
            {
                case LogEntry.EntryType.Application:
                    imgIndex = 0;
                    break;
                case LogEntry.EntryType.Error:
                    imgIndex = 2;
                    break;
                case LogEntry.EntryType.ProtectorAction:
                    imgIndex = 1;
                    break;
                default:
                case LogEntry.EntryType.Misc:
                    imgIndex = 3;
                    break;
            }

            ListViewItem item = logEntryListView.Items.Add("", imgIndex);
            item.SubItems.Add(e.Text);
            item.SubItems.Add(e.TimeStamp.ToShortTimeString());
            item.SubItems.Add(e.TimeStamp.ToShortDateString());
        }

        #endregion

        #region Event Handlers for Controls

        private void dateRangePopup_SelectionChangeCommitted(object sender, EventArgs e)
        {
            RefreshLog();
        }

        private void typeSelect_CheckedChanged(object sender, EventArgs e)
        {
            RefreshLog();
        }

        private void SubPanel_LogViewer_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
                RefreshLog();
        }

        #endregion
    }
}
