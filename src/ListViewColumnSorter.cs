using System.Collections;
using System.Windows.Forms;

namespace CysaZo
{
    /// <summary>
    /// Sorts the rows of a ListView by the text of one column, without regard to case.
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        private readonly CaseInsensitiveComparer objectCompare = new CaseInsensitiveComparer();

        public int SortColumn { get; set; } = 0;

        public SortOrder Order { get; set; } = SortOrder.None;

        public int Compare(object x, object y)
        {
            ListViewItem itemX = (ListViewItem)x;
            ListViewItem itemY = (ListViewItem)y;
            int result = objectCompare.Compare(itemX.SubItems[SortColumn].Text, itemY.SubItems[SortColumn].Text);
            if (Order == SortOrder.Ascending)
            {
                return result;
            }
            if (Order == SortOrder.Descending)
            {
                return -result;
            }
            return 0;
        }
    }
}
