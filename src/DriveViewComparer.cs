/*
 * Sorts drive list rows by the LDriveInfo held in each ListViewItem's Tag, so a list view can use
 * it as its item sorter. The column index picks the key: name text for column 0, total size for
 * column 2 and free space for column 3. Column 1 and any other index make every pair equal. Column
 * and Sorting can be changed between sorts, and a descending order negates the ascending result.
 */
namespace LControl
{
    using System;
    using System.Collections;
    using System.Windows.Forms;

    public class DriveViewComparer : IComparer
    {
        private int ColumnIndex;
        private SortOrder Order;

        public DriveViewComparer(int Index, SortOrder order)
        {
            this.ColumnIndex = Index;
            this.Order = order;
        }

        public int Compare(object Item1, object Item2)
        {
            // Both arguments must be ListViewItems whose Tag is an LDriveInfo, or the casts throw;
            // a null item throws when its Tag is read.
            LDriveInfo drive1 = (LDriveInfo) ((ListViewItem) Item1).Tag;
            LDriveInfo drive2 = (LDriveInfo) ((ListViewItem) Item2).Tag;
            switch (this.ColumnIndex)
            {
                case 0:
                    if (this.Order == SortOrder.Ascending)
                    {
                        return string.Compare(drive1.Name, drive2.Name);
                    }
                    return -string.Compare(drive1.Name, drive2.Name);

                case 1:
                    // Column 1 never reorders rows, because every pair compares equal.
                    return 0;

                case 2:
                {
                    // The sizes are reduced to -1, 0 or 1 instead of being subtracted, so negating
                    // gives an exact reverse: 500 GB against 250 GB gives 1 ascending and -1
                    // descending.
                    int sizeResult;
                    if (drive1.TotalSize > drive2.TotalSize)
                    {
                        sizeResult = 1;
                    }
                    else if (drive1.TotalSize == drive2.TotalSize)
                    {
                        sizeResult = 0;
                    }
                    else
                    {
                        sizeResult = -1;
                    }
                    if (this.Order == SortOrder.Ascending)
                    {
                        return sizeResult;
                    }
                    return -sizeResult;
                }
                case 3:
                {
                    int freeResult;
                    if (drive1.TotalFreeSpace > drive2.TotalFreeSpace)
                    {
                        freeResult = 1;
                    }
                    else if (drive1.TotalFreeSpace == drive2.TotalFreeSpace)
                    {
                        freeResult = 0;
                    }
                    else
                    {
                        freeResult = -1;
                    }
                    if (this.Order == SortOrder.Ascending)
                    {
                        return freeResult;
                    }
                    return -freeResult;
                }
            }
            // An index below 0 or above 3 leaves the rows in their current order.
            return 0;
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
