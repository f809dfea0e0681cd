/*
 * Connects the FileBrowser base class to the local Windows file system. It lists drives, folders
 * and files as LDriveInfo, LDirectoryInfo and LFileInfo snapshots, and it copies, moves, deletes,
 * pastes, renames, creates and takes in dropped paths for ItemInfo arrays. The listing methods
 * turn any failure into the matching Get...Exception for the caller. Copy, move, delete and paste
 * catch their errors and show them in a message box. Each target is the destination folder, a
 * backslash and the item's own name, and the Visual Basic FileSystem calls show the shell's
 * progress and conflict dialogs.
 */
namespace LControl
{
    using Microsoft.VisualBasic.FileIO;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    public class LocalFileBrowser : FileBrowser
    {
        public LocalFileBrowser()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Asks the user for a target folder, then copies each file or directory under it by its
        /// own name.
        /// </summary>
        protected override void CopyTo(ItemInfo[] SrcFiles)
        {
            try
            {
                FolderBrowserDialog dialog = new FolderBrowserDialog();
                dialog.Description = LControl_Language.strLF_CopyTip;
                // If the user cancels, SelectedPath keeps its empty default, and the empty-string
                // test below then ends the operation.
                dialog.ShowDialog();
                string selectedPath = dialog.SelectedPath;
                if (selectedPath != "")
                {
                    foreach (ItemInfo item in SrcFiles)
                    {
                        if (item.Type == FileType.File)
                        {
                            LFileInfo fileInfo = (LFileInfo) item.Info;
                            // For example, C:\a\x.txt copied to D:\out becomes D:\out\x.txt.
                            // AllDialogs shows progress and overwrite prompts, and a user cancel
                            // throws OperationCanceledException, which is caught below.
                            FileSystem.CopyFile(fileInfo.FullName, selectedPath + @"\" + fileInfo.Name, UIOption.AllDialogs);
                        }
                        else
                        {
                            LDirectoryInfo dirInfo = (LDirectoryInfo) item.Info;
                            FileSystem.CopyDirectory(dirInfo.FullName, selectedPath + @"\" + dirInfo.Name, UIOption.AllDialogs);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An error stops the loop at the failing item, and items already copied stay at
                // the target.
                MessageBox.Show(this, ex.Message, LControl_Language.strMsgCap1);
            }
        }

        protected override void CreateDirectory(string name)
        {
            // name is used as the full path. An existing directory is not an error, and other
            // failures go to the caller.
            Directory.CreateDirectory(name);
        }

        protected override void CustomOperation(object sender, ItemInfo[] Files)
        {
        }

        /// <summary>
        /// Sends each item to the Recycle Bin through the shell dialogs, which can ask for
        /// confirmation. A cancel or error ends the loop at that item.
        /// </summary>
        protected override void Delete(ItemInfo[] Files)
        {
            try
            {
                foreach (ItemInfo item in Files)
                {
                    if (item.Type == FileType.File)
                    {
                        LFileInfo fileInfo = (LFileInfo) item.Info;
                        FileSystem.DeleteFile(fileInfo.FullName, UIOption.AllDialogs, RecycleOption.SendToRecycleBin);
                    }
                    else
                    {
                        LDirectoryInfo dirInfo = (LDirectoryInfo) item.Info;
                        FileSystem.DeleteDirectory(dirInfo.FullName, UIOption.AllDialogs, RecycleOption.SendToRecycleBin);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, LControl_Language.strMsgCap1);
            }
        }

        /// <summary>
        /// Copies each dropped path into CurrentPath under its own name. The Directory attribute
        /// chooses between a folder copy and a file copy. There is no catch here, so errors and
        /// user cancels reach the caller.
        /// </summary>
        protected override void DrapFiles(string[] Files)
        {
            foreach (string file in Files)
            {
                // GetFileInfo also accepts a folder path, and the Attributes of the resulting
                // FileInfo then include Directory.
                FileInfo info = FileSystem.GetFileInfo(file);
                if ((info.Attributes & FileAttributes.Directory) != 0)
                {
                    FileSystem.CopyDirectory(file, this.CurrentPath + @"\" + info.Name, UIOption.AllDialogs);
                }
                else
                {
                    FileSystem.CopyFile(file, this.CurrentPath + @"\" + info.Name, UIOption.AllDialogs);
                }
            }
        }

        /// <summary>
        /// Wraps each DirectoryInfo and FileInfo in a snapshot, keeping the order that
        /// GetDirectories and GetFiles return. On any failure both outputs are set to null, and the
        /// caller gets a GetDirsAndFilesException that carries only the message, not the original
        /// exception type or stack.
        /// </summary>
        protected override void GetDirectionsAndFiles(string path, string filter, out LDirectoryInfo[] Dirs, out LFileInfo[] Files)
        {
            try
            {
                DirectoryInfo info = new DirectoryInfo(path);
                DirectoryInfo[] dirInfos = info.GetDirectories();
                FileInfo[] fileInfos = info.GetFiles();
                // The arrays are sized from the listings, so the position counter fills each slot
                // exactly once. An empty folder gives two empty arrays, not null.
                Dirs = new LDirectoryInfo[dirInfos.Length];
                Files = new LFileInfo[fileInfos.Length];
                int position = 0;
                foreach (DirectoryInfo dirInfo in dirInfos)
                {
                    Dirs[position++] = new LDirectoryInfo(dirInfo);
                }
                position = 0;
                foreach (FileInfo fileInfo in fileInfos)
                {
                    Files[position++] = new LFileInfo(fileInfo);
                }
            }
            catch (Exception ex)
            {
                Dirs = null;
                Files = null;
                throw new GetDirsAndFilesException(ex.Message);
            }
        }

        /// <summary>
        /// Wraps every drive that DriveInfo.GetDrives reports. Any exception in the loop, including
        /// one from the LDriveInfo constructor, becomes a GetDriveException with the same message.
        /// </summary>
        protected override void GetDrives(out LDriveInfo[] ldis)
        {
            try
            {
                DriveInfo[] drives = DriveInfo.GetDrives();
                ldis = new LDriveInfo[drives.Length];
                int index = 0;
                foreach (DriveInfo info in drives)
                {
                    ldis[index] = new LDriveInfo(info);
                    index++;
                }
            }
            catch (Exception ex)
            {
                throw new GetDriveException(ex.Message);
            }
        }

        /// <summary>
        /// Lists only the subdirectories of path. On failure Dirs is null and a GetSubDirsException
        /// with the original message is thrown.
        /// </summary>
        protected override void GetSubDirectorys(string path, out LDirectoryInfo[] Dirs)
        {
            try
            {
                DirectoryInfo info = new DirectoryInfo(path);
                DirectoryInfo[] dirInfos = info.GetDirectories();
                Dirs = new LDirectoryInfo[dirInfos.Length];
                int position = 0;
                foreach (DirectoryInfo dirInfo in dirInfos)
                {
                    Dirs[position++] = new LDirectoryInfo(dirInfo);
                }
            }
            catch (Exception ex)
            {
                Dirs = null;
                throw new GetSubDirsException(ex.Message);
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.Name = "LocalFileBrowser";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Works like CopyTo but moves the items. If one item fails partway through, the earlier
        /// items are already at the target and the rest stay at the source.
        /// </summary>
        protected override void MoveTo(ItemInfo[] SrcFiles)
        {
            try
            {
                FolderBrowserDialog dialog = new FolderBrowserDialog();
                dialog.Description = LControl_Language.strLF_MoveTip;
                dialog.ShowDialog();
                string selectedPath = dialog.SelectedPath;
                if (selectedPath != "")
                {
                    foreach (ItemInfo item in SrcFiles)
                    {
                        if (item.Type == FileType.File)
                        {
                            LFileInfo fileInfo = (LFileInfo) item.Info;
                            FileSystem.MoveFile(fileInfo.FullName, selectedPath + @"\" + fileInfo.Name, UIOption.AllDialogs);
                        }
                        else
                        {
                            LDirectoryInfo dirInfo = (LDirectoryInfo) item.Info;
                            FileSystem.MoveDirectory(dirInfo.FullName, selectedPath + @"\" + dirInfo.Name, UIOption.AllDialogs);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, LControl_Language.strMsgCap1);
            }
        }

        protected override void OnFileDoubleClick(LFileInfo file)
        {
        }

        /// <summary>
        /// With cut, each item is moved into CurrentPath; otherwise it is copied there, each by its
        /// own name.
        /// </summary>
        protected override void Paste(ItemInfo[] SrcFiles, string path, bool cut)
        {
            try
            {
                if (cut)
                {
                    foreach (ItemInfo item in SrcFiles)
                    {
                        if (item.Type == FileType.File)
                        {
                            LFileInfo fileInfo = (LFileInfo) item.Info;
                            FileSystem.MoveFile(fileInfo.FullName, this.CurrentPath + @"\" + fileInfo.Name, UIOption.AllDialogs);
                        }
                        else
                        {
                            LDirectoryInfo dirInfo = (LDirectoryInfo) item.Info;
                            FileSystem.MoveDirectory(dirInfo.FullName, this.CurrentPath + @"\" + dirInfo.Name, UIOption.AllDialogs);
                        }
                    }
                }
                else
                {
                    foreach (ItemInfo item in SrcFiles)
                    {
                        if (item.Type == FileType.File)
                        {
                            LFileInfo fileInfo = (LFileInfo) item.Info;
                            FileSystem.CopyFile(fileInfo.FullName, this.CurrentPath + @"\" + fileInfo.Name, UIOption.AllDialogs);
                        }
                        else
                        {
                            LDirectoryInfo dirInfo = (LDirectoryInfo) item.Info;
                            FileSystem.CopyDirectory(dirInfo.FullName, this.CurrentPath + @"\" + dirInfo.Name, UIOption.AllDialogs);
                        }
                    }
                }
                // This line is reached only when every item succeeded, because an exception jumps
                // straight to the message box and the view is not refreshed after a partial paste.
                this.RefreshCurrentDirectory();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, LControl_Language.strMsgCap1);
            }
        }

        protected override void RenameDirectory(LDirectoryInfo di, string name)
        {
            // name must be a bare new name, not a path: FileSystem.RenameDirectory throws
            // ArgumentException if it contains path information. Exceptions are not caught here.
            FileSystem.RenameDirectory(di.FullName, name);
        }

        protected override void RenameFile(LFileInfo fi, string name)
        {
            // As with directories, name is the new file name only, and errors go to the caller.
            FileSystem.RenameFile(fi.FullName, name);
        }
    }
}
