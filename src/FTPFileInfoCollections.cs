namespace LControl
{
    using System.Collections;

    /// <summary>
    /// The entries of an FTP listing, in the server's order.
    /// </summary>
    public class FTPFileInfoCollections
    {
        private ArrayList _Items = new ArrayList();

        public void Add(FTPFileInfo fi)
        {
            this._Items.Add(fi);
        }

        public int Length
        {
            get
            {
                return this._Items.Count;
            }
        }

        public FTPFileInfo this[int index]
        {
            get
            {
                return (FTPFileInfo) this._Items[index];
            }
        }
    }
}
