namespace LControl
{
    using System;
    using System.IO;

    /// <summary>
    /// Plain-field snapshot of a folder's metadata, so values stay fixed after the folder changes
    /// on disk and fields can be set directly.
    /// </summary>
    public class LDirectoryInfo
    {
        public FileAttributes Attributes;
        public DateTime CreationTime;
        public DateTime LastAccessTime;
        public DateTime LastWriteTime;
        public string Name;
        public string FullName;

        /// <summary>
        /// Reads every property once at construction; later changes to the folder are not
        /// reflected.
        /// </summary>
        public LDirectoryInfo(DirectoryInfo di)
        {
            this.Attributes = di.Attributes;
            this.CreationTime = di.CreationTime;
            this.LastAccessTime = di.LastAccessTime;
            this.LastWriteTime = di.LastWriteTime;
            this.Name = di.Name;
            this.FullName = di.FullName;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public LDirectoryInfo(LDirectoryInfo ldi)
        {
            this.Attributes = ldi.Attributes;
            this.CreationTime = ldi.CreationTime;
            this.LastAccessTime = ldi.LastAccessTime;
            this.LastWriteTime = ldi.LastWriteTime;
            this.Name = ldi.Name;
            this.FullName = ldi.FullName;
        }

        /// <summary>
        /// Constructor for folders that are not on a local disk, such as FTP listings.
        /// </summary>
        public LDirectoryInfo(FileAttributes attr, DateTime lat, DateTime lwt, DateTime cte, string name, string fullname)
        {
            this.Attributes = attr;
            this.LastAccessTime = lat;
            this.LastWriteTime = lwt;
            this.CreationTime = cte;
            this.Name = name;
            this.FullName = fullname;
        }
    }
}
