/*
 * Demo window with a folder tree docked left and a file list filling the rest. Given at least five
 * arguments, it also stacks an FTP browser and a command box at the bottom. Selecting a folder
 * pushes its path into the file list. The FTP browser's messages are echoed into the command box,
 * and each line typed there is tried as an FTP path.
 */
using System;
using System.IO;
using System.Windows.Forms;
using LControl;

namespace LControlDemo
{
    /// <summary>
    /// A folder tree and the selected folder's files; with an FTP server's address, an FTP browser
    /// and a command box showing its messages too.
    /// </summary>
    public class MainForm : System.Windows.Forms.Form
    {
        private LControl.LocalFolderBrowser folderBrowser;
        private LControl.LocalFileBrowser fileBrowser;
        private System.Windows.Forms.Splitter splitter1;
        private LControl.FTPFileBrowser ftpBrowser;
        private LControl.CommandTextBox commandBox;

        public MainForm(string[] args)
        {
            InitializeComponent();

            // With no argument the current directory is used. GetFullPath makes a relative
            // argument absolute, so the tree root, its label and the file list all start at the
            // same folder.
            string folder = Path.GetFullPath(args.Length > 0 ? args[0] : Environment.CurrentDirectory);
            folderBrowser.RootPath = folder;
            folderBrowser.RootText = folder;
            fileBrowser.CurrentPath = folder;

            // Arguments 1 to 4 are host, port, user and password. A non-numeric port makes
            // int.Parse throw here, before the form is shown.
            if (args.Length >= 5)
            {
                commandBox = new LControl.CommandTextBox();
                commandBox.Dock = DockStyle.Bottom;
                commandBox.Height = 150;
                commandBox.Prompt = "ftp> ";
                commandBox.CommandChanged += new EventHandler(commandBox_CommandChanged);

                ftpBrowser = new LControl.FTPFileBrowser();
                ftpBrowser.Dock = DockStyle.Bottom;
                ftpBrowser.Height = 250;
                ftpBrowser.ShowMsgEvent += new ShowMsgDele(ftpBrowser_ShowMsgEvent);
                // Only a sixth argument equal to PORT, in any letter case, picks active mode;
                // anything else, or none, gives passive.
                FTPDataTransMode mode = (args.Length > 5 && args[5].ToUpper() == "PORT") ? FTPDataTransMode.Port : FTPDataTransMode.Pasv;
                ftpBrowser.Connect(args[1], int.Parse(args[2]), args[3], args[4], mode);

                this.Controls.Add(ftpBrowser);
                this.Controls.Add(commandBox);
                // 250 + 150 = 400, so the folder and file panes keep their height above the two
                // added controls.
                this.Height += 400;
            }
        }

        private void folderBrowser_AfterSelect(object sender, FolderBrowserEventArgs e)
        {
            try
            {
                fileBrowser.CurrentPath = e.Path;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message);
            }
        }

        private void ftpBrowser_ShowMsgEvent(object sender, ShowMsgEventArgs args)
        {
            commandBox.AppendText(args.Message + "\r\n");
        }

        /// <summary>
        /// A typed line is opened as a path in the FTP browser.
        /// </summary>
        private void commandBox_CommandChanged(object sender, EventArgs e)
        {
            try
            {
                ftpBrowser.CurrentPath = commandBox.Command.Trim();
            }
            catch (Exception ex)
            {
                commandBox.AppendText(ex.Message + "\r\n");
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// The file list, docked Fill, is added before the splitter and the tree so it takes the
        /// space they leave.
        /// </summary>
        private void InitializeComponent()
        {
            this.folderBrowser = new LControl.LocalFolderBrowser();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.fileBrowser = new LControl.LocalFileBrowser();
            this.SuspendLayout();
            // 
            // folderBrowser
            // 
            this.folderBrowser.Dock = System.Windows.Forms.DockStyle.Left;
            this.folderBrowser.Name = "folderBrowser";
            this.folderBrowser.Size = new System.Drawing.Size(200, 400);
            this.folderBrowser.TabIndex = 0;
            this.folderBrowser.AfterSelect += new LControl.AfterSelectEventHandler(this.folderBrowser_AfterSelect);
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(200, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 400);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // fileBrowser
            // 
            this.fileBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fileBrowser.Name = "fileBrowser";
            this.fileBrowser.TabIndex = 2;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 400);
            this.Controls.Add(this.fileBrowser);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.folderBrowser);
            this.Name = "MainForm";
            this.Text = "LControlDemo";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
