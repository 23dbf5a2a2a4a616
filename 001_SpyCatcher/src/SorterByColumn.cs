using System;
using System.Collections;
using System.Windows.Forms;

namespace SpyCatcher
{
    /// <summary>
    /// Sorts list view rows by the text of one column, ignoring case. A row without that column
    /// sorts as empty text.
    /// </summary>
    public class SorterByColumn : IComparer
    {
        private readonly int column;

        public SorterByColumn(int column)
        {
            this.column = column;
        }

        public int Compare(object x, object y)
        {
            return String.Compare(ColumnText(x as ListViewItem), ColumnText(y as ListViewItem), StringComparison.CurrentCultureIgnoreCase);
        }

        private string ColumnText(ListViewItem item)
        {
            if (item == null || column >= item.SubItems.Count)
                return "";
            return item.SubItems[column].Text;
        }
    }
}
