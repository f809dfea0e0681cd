/*
 * xUnit tests that drive the folder browsers, the command box and ComboBoxEx through their real
 * controls. Folder trees are built over freshly created folders or over caller-supplied delegates.
 * Typing is simulated by inserting text at the caret of the inner TextBox, and drawing is checked
 * by rendering an item into a bitmap and counting pixels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace LControl.Tests
{
    /// <summary>The folder tree, the command box and the owner-drawn combo box.</summary>
    public class ControlTests
    {
        static TreeView Tree(FolderBrowser f) { return Ui.Get<TreeView>(f, "FolderTree"); }

        /// <summary>
        /// Sorted ordinally so assertions ignore the tree's own order; '.' sorts before letters,
        /// giving .hidden, new, sub.
        /// </summary>
        static string[] Texts(TreeNodeCollection nodes)
        {
            List<string> texts = new List<string>();
            foreach (TreeNode n in nodes)
                texts.Add(n.Text);
            texts.Sort(StringComparer.Ordinal);
            return texts.ToArray();
        }

        [Fact]
        public void LocalFolderTreeExpandsSelectsAndReportsPaths()
        {
            Ui.Run(() =>
            {
                string d = Ui.TempDir();
                Directory.CreateDirectory(Path.Combine(d, "sub", "inner"));
                Directory.CreateDirectory(Path.Combine(d, ".hidden"));
                LocalFolderBrowser f = new LocalFolderBrowser();
                f.RootPath = d;
                f.RootText = "Root";
                string selected = null;
                f.AfterSelect += (s, e) => selected = e.Path;
                Ui.Show(f);
                TreeNode root = Tree(f).Nodes[0];
                Assert.Equal("Root", root.Text);
                root.Expand();
                // The dot-prefixed folder is expected to stay out of the tree while ShowHiddenDir
                // is off.
                Assert.Equal(new[] { "sub" }, Texts(root.Nodes));

                f.ShowHiddenDir = true;
                Directory.CreateDirectory(Path.Combine(d, "new"));
                // Re-expanding must re-read the disk, since "new" was created after the first
                // expansion and has to appear beside the now-shown hidden folder.
                root.Collapse();
                root.Expand();
                Assert.Equal(new[] { ".hidden", "new", "sub" }, Texts(root.Nodes));

                // Setting a path two levels down must expand to it, select the node and raise
                // AfterSelect with the full path.
                f.SelectedPath = Path.Combine(d, "sub", "inner");
                Assert.Equal("inner", Tree(f).SelectedNode.Text);
                Assert.Equal(Path.Combine(d, "sub", "inner"), selected);
                Assert.Equal(Path.Combine(d, "sub", "inner"), f.SelectedPath);
                // Nodes["new"] looks nodes up by key, so this relies on each node being keyed by
                // its folder name.
                Tree(f).SelectedNode = root.Nodes["new"];
                Assert.Equal(Path.Combine(d, "new"), selected);
                Assert.Equal(Path.Combine(d, "new"), f.SelectedPath);
            });
        }

        [Fact]
        public void SelectedPathOutsideTheRootOrMissingThrows()
        {
            Ui.Run(() =>
            {
                string d = Ui.TempDir();
                Directory.CreateDirectory(Path.Combine(d, "sub"));
                LocalFolderBrowser f = new LocalFolderBrowser();
                f.RootPath = d;
                Ui.Show(f);
                Assert.Throws<PathNotFoundException>(() => f.SelectedPath = Path.Combine(d, "sub", "missing"));
                Assert.Throws<PathNotFoundException>(() => f.SelectedPath = Path.GetTempPath());
                // "late" is created after the tree was shown, so selecting it works only if the
                // lookup reads the disk at selection time.
                Directory.CreateDirectory(Path.Combine(d, "sub", "late"));
                f.SelectedPath = Path.Combine(d, "sub", "late");
                Assert.Equal("late", Tree(f).SelectedNode.Text);
            });
        }

        [Fact]
        public void BaseFolderBrowserTakesDrivesAndFoldersFromTheCaller()
        {
            Ui.Run(() =>
            {
                FolderBrowser f = new FolderBrowser();
                // No disk is read: drives and subfolders come from the two delegates, and the
                // second records every path it is asked for.
                f.GetAllDriveDele = delegate (out LDriveInfo[] di)
                {
                    di = new[] { DriveBrowser.Drive(@"C:\", "System", DriveType.Fixed, 1, 1), DriveBrowser.Drive(@"D:\", "Data", DriveType.Fixed, 1, 1) };
                };
                List<string> asked = new List<string>();
                f.GetSubDirectoryDele = delegate (string path, out LDirectoryInfo[] di)
                {
                    asked.Add(path);
                    di = new[] { new LDirectoryInfo(FileAttributes.Directory, DateTime.Now, DateTime.Now, DateTime.Now, "Windows", path + "Windows") };
                };
                f.RootText = "Computer";
                Ui.Show(f);
                f.SelectedPath = @"C:\Windows";
                TreeNode root = Tree(f).Nodes[0];
                // Drive nodes show the label, then the drive letter and colon in brackets; for
                // example, System and C:\ give System(C:).
                Assert.Equal(new[] { "Data(D:)", "System(C:)" }, Texts(root.Nodes));
                Assert.Equal(@"C:\Windows", ((TreeNodeTag)Tree(f).SelectedNode.Tag).FullPath);
                // Only C:\ is queried, because reaching C:\Windows loads just the drive on that
                // path. The delegate builds C:\ + Windows, which matches the node's FullPath.
                Assert.Equal(new[] { @"C:\" }, asked.ToArray());
            });
        }

        static TextBox Box(CommandTextBox c) { return Ui.Get<TextBox>(c, "textBox"); }

        static CommandTextBox Prompted()
        {
            CommandTextBox c = new CommandTextBox();
            c.Prompt = "> ";
            return c;
        }

        /// <summary>
        /// Moves the caret to the end and inserts through SelectedText, as typing would, instead of
        /// replacing Text.
        /// </summary>
        static void Type(CommandTextBox c, string text)
        {
            TextBox box = Box(c);
            box.SelectionStart = box.Text.Length;
            box.SelectedText = text;
        }

        /// <summary>
        /// Enter is simulated as a Return key-down followed by the newline the keypress would
        /// insert, in that order.
        /// </summary>
        static void Enter(CommandTextBox c)
        {
            Ui.Call(Box(c), "OnKeyDown", new KeyEventArgs(Keys.Return));
            Type(c, "\r\n");
        }

        [Fact]
        public void CommandLineRaisesCommandsAndShowsOutput()
        {
            Ui.Run(() =>
            {
                CommandTextBox c = Prompted();
                List<string> commands = new List<string>();
                c.CommandChanged += (s, e) =>
                {
                    commands.Add(c.Command);
                    c.AppendText("answer\r\n");
                };
                Ui.Show(c);
                Type(c, "dir");
                Assert.Equal("dir", c.Command);
                Enter(c);
                Assert.Equal("", c.Command);
                // Trace: after prompt "> " the user types dir, and Enter puts it on its own line.
                // The handler's answer line is then shown after a prompt, and a fresh prompt
                // waits.
                Assert.EndsWith("> dir\r\n> answer\r\n> ", Box(c).Text);
                Type(c, "pwd");
                Enter(c);
                Assert.Equal(new[] { "dir", "pwd" }, commands.ToArray());
            });
        }

        [Fact]
        public void EachCommandArrivesWithTheDefaultEmptyPrompt()
        {
            Ui.Run(() =>
            {
                CommandTextBox c = new CommandTextBox();
                List<string> commands = new List<string>();
                c.CommandChanged += (s, e) => commands.Add(c.Command);
                Ui.Show(c);
                Type(c, "a");
                Enter(c);
                Type(c, "b");
                Enter(c);
                // With no prompt set, each Enter still yields only that line's text, not the whole
                // box.
                Assert.Equal(new[] { "a", "b" }, commands.ToArray());
            });
        }

        [Fact]
        public void OutputWhileTypingGoesBeforeTheHalfCommand()
        {
            Ui.Run(() =>
            {
                CommandTextBox c = Prompted();
                List<string> commands = new List<string>();
                c.CommandChanged += (s, e) => commands.Add(c.Command);
                Ui.Show(c);
                Type(c, "cat fi");
                Thread worker = new Thread(() => c.MT_AppendText("tick\r\n"));
                worker.Start();
                // Messages are pumped until the worker ends, so an append delivered through the UI
                // thread can run.
                while (worker.IsAlive)
                    Application.DoEvents();
                // The output lands above the unfinished command, which is redrawn after a new
                // prompt. Typing then continues, and the command arrives whole as cat file.txt.
                Assert.EndsWith("> tick\r\n> cat fi", Box(c).Text);
                Type(c, "l");
                Type(c, "e.txt");
                Enter(c);
                Assert.Equal(new[] { "cat file.txt" }, commands.ToArray());
            });
        }

        [Fact]
        public void TextBeforeThePromptIsPutBack()
        {
            Ui.Run(() =>
            {
                CommandTextBox c = Prompted();
                Ui.Show(c);
                c.AppendText("out\r\n");
                Type(c, "ls");
                string before = Box(c).Text;
                // Trace: the text ends in "> ls", so Length - 4 is the prompt's '>'. Deleting it
                // must be undone, leaving the command as ls.
                Box(c).Text = before.Remove(before.Length - 4, 1);
                Assert.Equal(before, Box(c).Text);
                Assert.Equal("ls", c.Command);
            });
        }

        [Fact]
        public void ContextMenuCopyCutPasteAndClear()
        {
            Ui.Run(() =>
            {
                CommandTextBox c = Prompted();
                Ui.Show(c);
                Type(c, "abc");
                TextBox box = Box(c);
                box.Select(box.Text.Length - 3, 3);
                Ui.Get<ToolStripItem>(c, "Menu_Copy").PerformClick();
                Assert.Equal("abc", Clipboard.GetText());
                Ui.Get<ToolStripItem>(c, "Menu_Cut").PerformClick();
                Assert.Equal("", c.Command);

                Clipboard.SetText("x\r\ny");
                Ui.Get<ToolStripItem>(c, "Menu_Paste").PerformClick();
                // Each of the two line-break characters becomes a space, so the paste stays one
                // command, and the clipboard is left unchanged.
                Assert.Equal("x  y", c.Command);
                Assert.Equal("x\r\ny", Clipboard.GetText());

                c.AppendText("out\r\n");
                Ui.Get<ToolStripItem>(c, "Menu_Clear").PerformClick();
                Assert.Equal("> ", box.Text);
                Assert.Equal("", c.Command);
            });
        }

        [Fact]
        public void ComboBoxExDrawsIconIndentColourAndBold()
        {
            Ui.Run(() =>
            {
                ComboBoxEx combo = new ComboBoxEx();
                ImageList images = new ImageList();
                Bitmap green = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(green))
                    g.Clear(Color.Lime);
                images.Images.Add(green);
                combo.ImageList = images;
                // Indent 20 and a 16-pixel icon put the icon at x 20 to 35 and the text from x 36.
                // Once the item is selected, combo.Text shows its value, not its text.
                ComboBoxExItem item = new ComboBoxExItem(20, "MMMM", "value", 0, null);
                item.ForeColor = Color.Red;
                combo.Items.Add(item);
                Ui.Show(combo);
                combo.SelectedIndex = 0;
                Assert.Equal("value", combo.Text);

                int plain = Draw(combo, 0);
                item.Mark = true;
                int bold = Draw(combo, 0);
                // Bold strokes are thicker, so the same text yields more red pixels than when
                // plain.
                Assert.True(bold > plain);
                Bitmap bmp = Drawn;
                // x 28 lies inside the icon, so it must be lime; x 10 lies in the indent, so it
                // must not.
                Assert.Equal(Color.Lime.ToArgb(), bmp.GetPixel(28, 8).ToArgb());
                Assert.NotEqual(Color.Lime.ToArgb(), bmp.GetPixel(10, 8).ToArgb());
            });
        }

        static Bitmap Drawn;

        /// <summary>Draws an item as the list would and counts its red text pixels.</summary>
        static int Draw(ComboBoxEx combo, int index)
        {
            Drawn = new Bitmap(200, 16);
            using (Graphics g = Graphics.FromImage(Drawn))
            {
                g.Clear(Color.White);
                Ui.Call(combo, "OnDrawItem", new DrawItemEventArgs(g, combo.Font, new Rectangle(0, 0, 200, 16), index, DrawItemState.None, Color.Black, Color.White));
            }
            int red = 0;
            // Pixels of strong red with low green and blue count as text, and each one must lie at
            // x 36 or beyond, after the icon.
            for (int x = 0; x < 200; x++)
                for (int y = 0; y < 16; y++)
                {
                    Color p = Drawn.GetPixel(x, y);
                    if (p.R > 150 && p.G < 100 && p.B < 100)
                    {
                        Assert.True(x >= 36);
                        red++;
                    }
                }
            return red;
        }

        [Fact]
        public void DisableMouseWheelDropsWheelMessages()
        {
            Ui.Run(() =>
            {
                ComboBoxEx combo = new ComboBoxEx();
                combo.Items.AddRange(new object[] { "a", "b", "c" });
                Ui.Show(combo);
                combo.SelectedIndex = 1;
                // One wheel notch: the delta -120 is packed into the high word of wParam.
                Message wheel = Message.Create(combo.Handle, 0x20a, (IntPtr)(-120 << 16), IntPtr.Zero);
                // With DisableMouseWheel set, the message is dropped and the selection stays at 1;
                // once cleared, the same message moves it.
                combo.DisableMouseWheel = true;
                Ui.Call(combo, "WndProc", wheel);
                Assert.Equal(1, combo.SelectedIndex);
                combo.DisableMouseWheel = false;
                Ui.Call(combo, "WndProc", wheel);
                Assert.NotEqual(1, combo.SelectedIndex);
            });
        }
    }
}
