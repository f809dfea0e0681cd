/*
 * Keeps a fixed snapshot of file metadata in public fields, so list rows and browser operations
 * work from plain values instead of live FileInfo objects. Three constructors fill it. The first
 * reads every field from a FileInfo, the second copies another LFileInfo field by field, and the
 * third takes seven explicit values and leaves the rest at their defaults. Later changes to the
 * file are not reflected, because the values are read only once.
 */
namespace LControl
{
    using System;
    using System.IO;

    public class LFileInfo
    {
        public FileAttributes Attributes;
        public DateTime CreationTime;
        public DateTime CreationTimeUtc;
        public string Extension;
        public string FullName;
        public DateTime LastAccessTime;
        public DateTime LastAccessTimeUtc;
        public DateTime LastWriteTime;
        public DateTime LastWriteTimeUtc;
        public bool Exists;
        public string Name;
        /// <summary>
        /// Holds the same DirectoryInfo reference as the source, so copying an LFileInfo shares
        /// this object rather than duplicating it.
        /// </summary>
        public DirectoryInfo Directory;
        public string DirectoryName;
        public bool IsReadOnly;
        /// <summary>
        /// FileViewItemCompare reads this field for size sorting in column 2.
        /// </summary>
        public long Length;

        /// <summary>
        /// FileInfo.Length throws FileNotFoundException when the file is missing or the path is a
        /// directory, so this constructor needs an existing file.
        /// </summary>
        public LFileInfo(FileInfo fi)
        {
            this.Attributes = fi.Attributes;
            this.CreationTime = fi.CreationTime;
            this.CreationTimeUtc = fi.CreationTimeUtc;
            this.Extension = fi.Extension;
            this.FullName = fi.FullName;
            this.LastAccessTime = fi.LastAccessTime;
            this.LastAccessTimeUtc = fi.LastAccessTimeUtc;
            this.LastWriteTime = fi.LastWriteTime;
            this.LastWriteTimeUtc = fi.LastWriteTimeUtc;
            this.Exists = fi.Exists;
            this.Name = fi.Name;
            this.Directory = fi.Directory;
            this.DirectoryName = fi.DirectoryName;
            this.Length = fi.Length;
            this.IsReadOnly = fi.IsReadOnly;
        }

        public LFileInfo(LFileInfo lfi)
        {
            this.Attributes = lfi.Attributes;
            this.CreationTime = lfi.CreationTime;
            this.CreationTimeUtc = lfi.CreationTimeUtc;
            this.Extension = lfi.Extension;
            this.FullName = lfi.FullName;
            this.LastAccessTime = lfi.LastAccessTime;
            this.LastAccessTimeUtc = lfi.LastAccessTimeUtc;
            this.LastWriteTime = lfi.LastWriteTime;
            this.LastWriteTimeUtc = lfi.LastWriteTimeUtc;
            this.Exists = lfi.Exists;
            this.Name = lfi.Name;
            this.Directory = lfi.Directory;
            this.DirectoryName = lfi.DirectoryName;
            this.Length = lfi.Length;
            this.IsReadOnly = lfi.IsReadOnly;
        }

        /// <summary>
        /// Extension, DirectoryName, Directory, the UTC times, Exists and IsReadOnly stay at null,
        /// DateTime.MinValue or false. The arguments are ordered last access, last write, then
        /// creation time.
        /// </summary>
        public LFileInfo(FileAttributes attr, DateTime lat, DateTime lwt, DateTime cte, long length, string name, string fullname)
        {
            this.Attributes = attr;
            this.LastAccessTime = lat;
            this.LastWriteTime = lwt;
            this.CreationTime = cte;
            this.Length = length;
            this.Name = name;
            this.FullName = fullname;
        }
    }
}
