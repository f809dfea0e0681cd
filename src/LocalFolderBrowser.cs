/*
 * Fills FolderBrowser from the local file system. Drives come from DriveInfo.GetDrives and
 * subfolders from DirectoryInfo.GetDirectories, each wrapped in the library's own drive or
 * directory type. Any failure is rethrown as GetDriveException or GetDirsAndFilesException
 * carrying only the original message.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace LControl
{
    public class LocalFolderBrowser : FolderBrowser
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion

        public LocalFolderBrowser()
        {
            InitializeComponent();
        }

        protected override void GetAllDrive(out LDriveInfo[] ldis)
        {
            try
            {
                // GetDrives returns every logical drive, ready or not, and the result array is
                // sized to match.
                DriveInfo[] di = DriveInfo.GetDrives();
                ldis = new LDriveInfo[di.Length];

                int i = 0;

                foreach (DriveInfo d in di)
                {
                    ldis[i] = new LDriveInfo(d);
                    i++;
                }
            }
            catch (Exception e)
            {
                throw new GetDriveException(e.Message);
            }
        }

        protected override void GetSubDirectory(string path, out LDirectoryInfo[] Dirs)
        {
            try
            {
                DirectoryInfo Dobj = new DirectoryInfo(path);
                // Only immediate subfolders are listed. Hidden ones are included here, and
                // FolderBrowser filters them when building nodes.
                DirectoryInfo[] DobjS = Dobj.GetDirectories();

                Dirs = new LDirectoryInfo[DobjS.Length];

                int i = 0;

                foreach (DirectoryInfo di in DobjS)
                {
                    Dirs[i++] = new LDirectoryInfo(di);
                }
            }
            catch (Exception e)
            {
                Dirs = null;
                // The original exception type and stack are dropped; only the message is kept.
                throw new GetDirsAndFilesException(e.Message);
            }
        }
    }
}
