/*
 * Lets a FileBrowser list a remote FTP server. Entries come from an FTPClient owned by the
 * control, and the client's messages are relayed through ShowMsgEvent. Connect must be called
 * before any listing, and the root starts at "/". Each listing counts directories and files first,
 * sizes the arrays, then fills them with child paths joined by '/'. Client errors are rethrown as
 * the browser's listing exceptions carrying only the message.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace LControl
{
	/// <summary>
	/// FTP文件浏览器
	/// </summary>
	public class FTPFileBrowser : FileBrowser
	{
        public event ShowMsgDele ShowMsgEvent;

        private FTPClient ftpClient;

        private System.ComponentModel.IContainer components;

        public FTPFileBrowser()
        {
            InitializeComponent();

            this.RootPath = "/";
            this.RootText = "/";
            this.CurrentPath = "/";

            ftpClient = new FTPClient();
            // Client messages are forwarded with the client as sender and the event arguments
            // unchanged.
            ftpClient.ShowMsgEvent += new ShowMsgDele(ftpClient_ShowMsg);
        }

        private void ftpClient_ShowMsg(object sender, ShowMsgEventArgs args)
        {
            if (this.ShowMsgEvent != null)
            {
                this.ShowMsgEvent(sender, args);
            }
        }

        public void Connect(string host, int port, string user, string password, FTPDataTransMode mode)
        {
            ftpClient.Connect(host, port, user, password);
            // The transfer mode is set only after Connect has returned.
            ftpClient.DataTransMode = mode;
        }

        public void Close()
        {
            this.ftpClient.Close();
        }

        protected override void GetDirectionsAndFiles(string path, string filter, out LDirectoryInfo[] Dirs, out LFileInfo[] Files)
        {
            FTPFileInfoCollections lf;
            try
            {
                // Changes the server's working directory to path and lists it there, so the
                // session stays in that directory after the call.
                ftpClient.CWD(path);
                lf = ftpClient.LIST("");
            }
            catch (Exception e)
            {
                throw new GetDirsAndFilesException(e.Message);
            }

            // Two passes: the first counts entries so that both arrays get their exact sizes.
            int dirnum = 0;
            int filenum = 0;

            for (int i = 0; i < lf.Length; i++)
            {
                if (lf[i].IsDirectory)
                {
                    dirnum ++;
                }
                else
                {
                    filenum ++;
                }
            }

            Dirs = new LDirectoryInfo[dirnum];
			Files = new LFileInfo[filenum];

            dirnum = 0;
            filenum = 0;

            for (int i = 0; i < lf.Length; i++)
            {
                string fpath;
                // path must be non-empty because its last character is read. This check avoids a
                // double slash: "/" + "pub" gives "/pub", and "/pub" + "a.txt" gives "/pub/a.txt".
                if (path[path.Length - 1] == '/')
                {
                    fpath = path + lf[i].Name;
                }
                else
                {
                    fpath = path + "/" + lf[i].Name;
                }

                if (lf[i].IsDirectory)
                {
                    // Dates are not taken from the listing. All three are set to the current time,
                    // and the attributes are set to Normal.
                    Dirs[dirnum++] = new LDirectoryInfo(FileAttributes.Normal, DateTime.Now, DateTime.Now, DateTime.Now, lf[i].Name, fpath);
                }
                else
                {
                    Files[filenum++] = new LFileInfo(FileAttributes.Normal, DateTime.Now, DateTime.Now, DateTime.Now, lf[i].Size, lf[i].Name, fpath);
                }
            }
        }

        protected override void GetSubDirectorys(string path, out LDirectoryInfo[] Dirs)
        {
            FTPFileInfoCollections lf;
            try
            {
                // No CWD is sent here; the path itself is passed to LIST.
                lf = ftpClient.LIST(path);
            }
            catch (Exception e)
            {
                throw new GetSubDirsException(e.Message);
            }

            int dirnum = 0;

            for (int i = 0; i < lf.Length; i++)
            {
                if (lf[i].IsDirectory)
                {
                    dirnum++;
                }
            }

			// Only directories are counted and kept, and files in the listing are skipped.
			Dirs = new LDirectoryInfo[dirnum];

			dirnum = 0;

            for (int i = 0; i < lf.Length; i++)
            {
                string fpath;
                if (path[path.Length - 1] == '/')
                {
                    fpath = path + lf[i].Name;
                }
                else
                {
                    fpath = path + "/" + lf[i].Name;
                }

                if (lf[i].IsDirectory)
                {
                    Dirs[dirnum++] = new LDirectoryInfo(FileAttributes.Normal, DateTime.Now, DateTime.Now, DateTime.Now, lf[i].Name, fpath);
                }
            }
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // A session that Close did not end is ended with the control. Its QUIT fails on a
                // connection the server has dropped, and the socket is closed either way.
                try
                {
                    ftpClient.Close();
                }
                catch (Exception)
                {
                }
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion
    }
}
