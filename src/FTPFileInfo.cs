namespace LControl
{
    /// <summary>
    /// One entry of an FTP listing.
    /// </summary>
    public class FTPFileInfo
    {
        public string Name;
        public bool IsDirectory;
        public long Size;

        public FTPFileInfo(string name, bool isDirectory, long size)
        {
            this.Name = name;
            this.IsDirectory = isDirectory;
            this.Size = size;
        }
    }
}
