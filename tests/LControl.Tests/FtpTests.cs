/*
 * Runs FTPFileBrowser and FTPClient against a live FtpServer. The server holds "a file.txt" (5
 * bytes) and pub, which contains data.bin (3000 bytes) and an empty folder inner. xUnit builds a
 * new instance for each test, so each test gets its own server and folder, and Dispose stops that
 * server. The browser test checks both the visible list and the logged protocol dialog. The client
 * tests check parsed listings and the reply codes carried in exception messages.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace LControl.Tests
{
    /// <summary>FTPFileBrowser and FTPClient against a real pyftpdlib server.</summary>
    public class FtpTests : IDisposable
    {
        readonly FtpServer server = new FtpServer();

        public void Dispose()
        {
            server.Dispose();
        }

        static string[] Names(ListView v)
        {
            string[] names = new string[v.Items.Count];
            for (int i = 0; i < names.Length; i++)
                names[i] = v.Items[i].Text;
            return names;
        }

        /// <summary>
        /// Runs once per data mode. The second argument is the prefix the logged data command must
        /// start with; PORT carries the host address as comma-separated bytes.
        /// </summary>
        [Theory]
        [InlineData(FTPDataTransMode.Pasv, "PASV")]
        [InlineData(FTPDataTransMode.Port, "PORT 127,0,0,1,")]
        public void BrowseTheServer(FTPDataTransMode mode, string dataCommand)
        {
            Ui.Run(() =>
            {
                List<string> msgs = new List<string>();
                FTPFileBrowser b = new FTPFileBrowser();
                // Every logged command and reply lands in msgs. The closing asserts search it for
                // USER, CWD, the data command and the 230, 226 and 221 replies.
                b.ShowMsgEvent += (s, e) => msgs.Add(e.Message);
                b.Connect("127.0.0.1", server.Port, "user", "secret", mode);
                Ui.Show(b);
                ListView v = Ui.Get<ListView>(b, "FileView");
                Assert.Equal(new[] { "a file.txt", "pub" }, Names(v));
                // The 5-byte file is expected to show as 1 KB, and the 3000-byte file further down
                // as 2 KB.
                Assert.Equal("1 KB", v.Items["a file.txt"].SubItems[2].Text);

                v.FocusedItem = v.Items["pub"];
                Ui.Call(v, "OnDoubleClick", EventArgs.Empty);
                Assert.Equal("/pub", b.CurrentPath);
                Assert.Equal(new[] { "data.bin", "inner" }, Names(v));
                Assert.Equal("2 KB", v.Items["data.bin"].SubItems[2].Text);

                Ui.Get<ToolStripItem>(b, "Btn_Upwards").PerformClick();
                Assert.Equal("/", b.CurrentPath);

                ComboBoxEx box = Ui.Get<ComboBoxEx>(b, "cbPath");
                box.Text = "/pub/inner";
                Ui.Call(box, "OnKeyUp", new KeyEventArgs(Keys.Return));
                Assert.Equal("/pub/inner", b.CurrentPath);
                Assert.Empty(Names(v));

                Ui.Get<ToolStripItem>(b, "Open_Folder").PerformClick();
                TreeView tree = Ui.Get<TreeView>(Ui.Get<FolderBrowser>(b, "Folder"), "FolderTree");
                Assert.Equal("/", tree.Nodes[0].Text);
                Assert.Equal("pub", tree.Nodes[0].Nodes[0].Text);
                // The tree starts at "/", and its selected node follows CurrentPath even though
                // the path was set through the path box.
                Assert.Equal("/pub/inner", ((TreeNodeTag)tree.SelectedNode.Tag).FullPath);

                Assert.Contains("USER user", msgs);
                Assert.Contains(msgs, m => m.StartsWith("230"));
                Assert.Contains("CWD /pub", msgs);
                Assert.Contains(msgs, m => m.StartsWith(dataCommand));
                Assert.Contains(msgs, m => m.StartsWith("226"));
                b.Close();
                // Closing the browser must log QUIT and its 221 reply as the last two messages.
                Assert.Equal("QUIT", msgs[msgs.Count - 2]);
                Assert.StartsWith("221", msgs[msgs.Count - 1]);
            });
        }

        [Fact]
        public void ConnectFailsWithTheReason()
        {
            // A wrong password must fail with the server's 530 reply at the start of the message.
            // A port with nothing listening must fail with a SocketException.
            Exception refused = Assert.ThrowsAny<Exception>(() => new FTPClient().Connect("127.0.0.1", server.Port, "user", "wrong"));
            Assert.StartsWith("530", refused.Message);
            Assert.ThrowsAny<SocketException>(() => new FTPClient().Connect("127.0.0.1", FtpServer.FreePort(), "user", "secret"));
        }

        static FTPFileInfo Find(FTPFileInfoCollections list, string name)
        {
            for (int i = 0; i < list.Length; i++)
                if (list[i].Name == name)
                    return list[i];
            return null;
        }

        [Fact]
        public void ListingParsesFoldersFilesSizesAndNamesWithSpaces()
        {
            FTPClient client = new FTPClient();
            client.Connect("127.0.0.1", server.Port, "user", "secret");
            FTPFileInfoCollections root = client.LIST("/");
            Assert.Equal(2, root.Length);
            FTPFileInfo file = Find(root, "a file.txt");
            Assert.False(file.IsDirectory);
            Assert.Equal(5, file.Size);
            Assert.True(Find(root, "pub").IsDirectory);

            client.CWD("/pub");
            // An empty path lists the current directory, here /pub after the CWD.
            FTPFileInfoCollections pub = client.LIST("");
            Assert.Equal(3000, Find(pub, "data.bin").Size);
            Assert.True(Find(pub, "inner").IsDirectory);
            // A missing folder must surface the 550 reply in the exception message.
            Assert.StartsWith("550", Assert.ThrowsAny<Exception>(() => client.CWD("/missing")).Message);
            client.Close();
        }
    }
}
