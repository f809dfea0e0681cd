/*
 * Sorts file list rows whose Tag is an ItemInfo. A folder row and a file row are never compared by
 * column: the folder always compares greater. Rows of the same type are compared by file length
 * for column 2, or by sub-item text for any other column. Descending negates that result.
 */
namespace LControl
{
    using System;
    using System.Collections;
    using System.Windows.Forms;

    public class FileViewItemCompare : IComparer
    {
        private int ColumnIndex;
        private SortOrder Order;

        public FileViewItemCompare(int Index, SortOrder order)
        {
            this.ColumnIndex = Index;
            this.Order = order;
        }

        public int Compare(object item1, object item2)
        {
            ListViewItem item = item1 as ListViewItem;
            ListViewItem other = item2 as ListViewItem;
            if (((ItemInfo) item.Tag).Type == ((ItemInfo) other.Tag).Type)
            {
                if (this.ColumnIndex == 2)
                {
                    ItemInfo tag = (ItemInfo) item.Tag;
                    long length;
                    if (tag.Type == FileType.File)
                    {
                        // Folders count as length 0, so two folder rows are equal in column 2. For
                        // example, a 300-byte file against a 1200-byte file gives -900, whose sign
                        // is -1, so ascending puts the smaller file first.
                        length = ((LFileInfo) tag.Info).Length;
                    }
                    else
                    {
                        length = 0L;
                    }
                    tag = (ItemInfo) other.Tag;
                    if (tag.Type == FileType.File)
                    {
                        length -= ((LFileInfo) tag.Info).Length;
                    }
                    if (this.Order == SortOrder.Ascending)
                    {
                        return Math.Sign(length);
                    }
                    return -Math.Sign(length);
                }
                if (this.Order == SortOrder.Ascending)
                {
                    // ColumnIndex must be a valid sub-item index in both rows, or the SubItems
                    // indexer throws.
                    return string.Compare(item.SubItems[this.ColumnIndex].Text, other.SubItems[this.ColumnIndex].Text);
                }
                return -string.Compare(item.SubItems[this.ColumnIndex].Text, other.SubItems[this.ColumnIndex].Text);
            }
            // This result is not negated by Sorting, so folder rows come after file rows in both
            // directions.
            if (((ItemInfo) item.Tag).Type == FileType.Folder)
            {
                return 1;
            }
            return -1;
        }

        public int Column
        {
            get
            {
                return this.ColumnIndex;
            }
            set
            {
                this.ColumnIndex = value;
            }
        }

        public SortOrder Sorting
        {
            get
            {
                return this.Order;
            }
            set
            {
                this.Order = value;
            }
        }
    }
}
