namespace LControl
{
    using System;

    /// <summary>
    /// Tag of a file list item: whether it is a folder or a file, and its LDirectoryInfo or
    /// LFileInfo.
    /// </summary>
    public class ItemInfo
    {
        public FileType Type;
        public object Info;

        public ItemInfo(FileType type, object info)
        {
            this.Type = type;
            this.Info = info;
        }

        /// <summary>
        /// Copy constructor; Info is snapshotted too, so the copy keeps its values after the list
        /// is refreshed.
        /// </summary>
        public ItemInfo(ItemInfo ii)
        {
            this.Type = ii.Type;
            if (ii.Type == FileType.File)
            {
                this.Info = new LFileInfo((LFileInfo) ii.Info);
            }
            else
            {
                this.Info = new LDirectoryInfo((LDirectoryInfo) ii.Info);
            }
        }
    }
}
