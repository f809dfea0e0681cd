/*
 * Exercises FileBrowser, LocalFileBrowser and their comparers by driving their controls the way a
 * user would. That means toolbar and menu clicks, list clicks and key presses, the path box, and
 * modal dialogs answered by handlers registered before the click that opens them. The constructor
 * builds a fresh folder d for each test, since xUnit creates an instance per test. The folder
 * holds sub/inner, the dot-named .hidden and .secret, and files of 5, 3000 and 0 bytes.
 * DriveBrowser supplies fake Windows drives and RootedBrowser a chosen root, so drive and root
 * behaviour can be checked on any machine.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace LControl.Tests
{
    /// <summary>A FileBrowser whose drives have Windows names, handed in through its GetDrives hook.</summary>
    class DriveBrowser : FileBrowser
    {
        /// <summary>
        /// Holds the last path passed to GetDirectionsAndFiles, so a test can see which folder the
        /// browser tried to open.
        /// </summary>
        public string Opened;

        public static LDriveInfo Drive(string name, string label, DriveType type, long size, long free)
        {
            // The DriveInfo of "/" only seeds the object; every property the views show is then
            // overwritten with the given values.
            LDriveInfo d = new LDriveInfo(new DriveInfo("/"));
            d.Name = name;
            d.VolumeLabel = label;
            d.DriveType = type;
            d.TotalSize = size;
            d.TotalFreeSpace = free;
            return d;
        }

        protected override void GetDrives(out LDriveInfo[] di)
        {
            // C: shows 500107862016 bytes as 465.76 GB (divided by 1073741824) and its 1073741824
            // free bytes as 1.0 GB. E: has zero size, so its size cell is expected to be empty.
            di = new LDriveInfo[] {
                Drive(@"C:\", "System", DriveType.Fixed, 500107862016, 1073741824),
                Drive(@"D:\", "Data", DriveType.Fixed, 2147483648, 5368709120),
                Drive(@"E:\", "Usb", DriveType.Removable, 0, 0) };
        }

        protected override void GetDirectionsAndFiles(string path, string filter, out LDirectoryInfo[] Dirs, out LFileInfo[] Files)
        {
            // Nothing is read from disk: the path is recorded and an empty listing is returned.
            Opened = path;
            Dirs = new LDirectoryInfo[0];
            Files = new LFileInfo[0];
        }
    }

    /// <summary>A LocalFileBrowser rooted at a folder, as FTPFileBrowser roots itself at "/".</summary>
    class RootedBrowser : LocalFileBrowser
    {
        public RootedBrowser(string root)
        {
            // The browser treats this folder as its top: Up is disabled there and paths outside it
            // are refused, as UpStopsAtTheRoot checks.
            RootPath = root;
            RootText = root;
        }
    }

    /// <summary>LocalFileBrowser on a form, driven through its toolbar, menus, list and path box.</summary>
    public class LocalFileBrowserTests
    {
        /// <summary>
        /// Per-test temporary folder built in the constructor, so changes one test makes to it
        /// never reach another.
        /// </summary>
        readonly string d;

        public LocalFileBrowserTests()
        {
            d = Ui.TempDir();
            Directory.CreateDirectory(Path.Combine(d, "sub", "inner"));
            Directory.CreateDirectory(Path.Combine(d, ".hidden"));
            File.WriteAllText(Path.Combine(d, "a.txt"), "hello");
            File.WriteAllBytes(Path.Combine(d, "big.bin"), new byte[3000]);
            File.WriteAllBytes(Path.Combine(d, "empty.dat"), new byte[0]);
            File.WriteAllText(Path.Combine(d, ".secret"), "x");
        }

        /// <summary>
        /// F shortens lookups of named members; List and Click build on it for the file list and
        /// for toolbar or menu items.
        /// </summary>
        static T F<T>(object o, string name) { return Ui.Get<T>(o, name); }
        static ListView List(FileBrowser b) { return F<ListView>(b, "FileView"); }
        static void Click(FileBrowser b, string item) { F<ToolStripItem>(b, item).PerformClick(); }

        static string[] Names(ListView v)
        {
            string[] names = new string[v.Items.Count];
            for (int i = 0; i < names.Length; i++)
                names[i] = v.Items[i].Text;
            return names;
        }

        /// <summary>
        /// Clears the selection, selects each named item and leaves the last one focused. It then
        /// sends a left mouse-up so the browser picks up the new selection as it would after a real
        /// click.
        /// </summary>
        static void Select(FileBrowser b, params string[] names)
        {
            ListView v = List(b);
            v.SelectedItems.Clear();
            foreach (string n in names)
            {
                v.Items[n].Selected = true;
                v.FocusedItem = v.Items[n];
            }
            Ui.Call(v, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
        }

        /// <summary>
        /// CurrentPath is set before the control is shown, so the first listing is of path.
        /// </summary>
        static LocalFileBrowser Open(string path)
        {
            LocalFileBrowser b = new LocalFileBrowser();
            b.CurrentPath = path;
            Ui.Show(b);
            return b;
        }

        /// <summary>
        /// Return is sent as a key release, the event the path box and filter box act on.
        /// </summary>
        static void PressEnter(Control c)
        {
            Ui.Call(c, "OnKeyUp", new KeyEventArgs(Keys.Return));
            Ui.Pump();
        }

        [Fact]
        public void DriveViewGroupsDrivesSortsAndOpensOne()
        {
            Ui.Run(() =>
            {
                DriveBrowser b = new DriveBrowser();
                // An empty CurrentPath makes the browser show its drive view instead of a folder
                // listing.
                b.CurrentPath = "";
                Ui.Show(b);
                b.DriveViewMode = View.Details;
                ListView v = F<ListView>(b, "DriveView");
                Assert.True(v.Visible);
                ListViewItem c = v.Items["C:"];
                // The columns are label with letter, type, total size and free space; the sizes
                // come from the byte counts in GetDrives.
                Assert.Equal(new[] { "System (C:)", "Local Disk", "465.76 GB", "1.0 GB" },
                    new[] { c.SubItems[0].Text, c.SubItems[1].Text, c.SubItems[2].Text, c.SubItems[3].Text });
                // Fixed and removable drives fall into the Local and Removable groups.
                Assert.Equal("Local", c.Group.Name);
                Assert.Equal("Removable", v.Items["E:"].Group.Name);
                Assert.Equal("", v.Items["E:"].SubItems[2].Text);

                // The first click on column 3 puts D:, which has the most free space, first. A
                // second click reverses the order, so E:, with none, leads.
                Ui.Call(v, "OnColumnClick", new ColumnClickEventArgs(3));
                Assert.Equal("D:", v.Items[0].Name);
                Ui.Call(v, "OnColumnClick", new ColumnClickEventArgs(3));
                Assert.Equal("E:", v.Items[0].Name);

                v.FocusedItem = v.Items["D:"];
                // Opening a drive sets CurrentPath to its root and asks GetDirectionsAndFiles for
                // it. The file list then replaces the drive view.
                Ui.Call(v, "OnDoubleClick", EventArgs.Empty);
                Assert.Equal(@"D:\", b.CurrentPath);
                Assert.Equal(@"D:\", b.Opened);
                Assert.True(List(b).Visible);
            });
        }

        [Fact]
        public void FolderListsFoldersThenFilesAndHiddenOnlyWhenAsked()
        {
            Ui.Run(() =>
            {
                LocalFileBrowser b = Open(d);
                ListView v = List(b);
                // Files come before folders, and dot-named entries are left out by default.
                Assert.Equal(new[] { "a.txt", "big.bin", "empty.dat", "sub" }, Names(v));
                Assert.Equal(new[] { "Folder", "" }, new[] { v.Items["sub"].SubItems[1].Text, v.Items["sub"].SubItems[2].Text });
                Assert.Equal("File", v.Items["a.txt"].SubItems[1].Text);
                // Sizes are expected as 1 KB for 5 and 0 bytes and as 2 KB for 3000 bytes; folders
                // show no size.
                Assert.Equal("1 KB", v.Items["a.txt"].SubItems[2].Text);
                Assert.Equal("1 KB", v.Items["empty.dat"].SubItems[2].Text);
                Assert.Equal("2 KB", v.Items["big.bin"].SubItems[2].Text);
                Assert.Equal(FileType.Folder, ((ItemInfo)v.Items["sub"].Tag).Type);

                // Setting ShowHiddenFile reloads the list, adding .secret and .hidden to the four
                // visible entries.
                b.ShowHiddenFile = true;
                Assert.Equal(6, v.Items.Count);
                Assert.NotNull(v.Items[".secret"]);
                Assert.NotNull(v.Items[".hidden"]);
            });
        }

        [Fact]
        public void DoubleClickFolderUpAndRefresh()
        {
            Ui.Run(() =>
            {
                LocalFileBrowser b = Open(d);
                ListView v = List(b);
                v.FocusedItem = v.Items["sub"];
                Ui.Call(v, "OnDoubleClick", EventArgs.Empty);
                Assert.Equal(Path.Combine(d, "sub"), b.CurrentPath);
                Assert.Equal(new[] { "inner" }, Names(v));

                // Files made after the listing appear only once Refresh runs, checked first
                // through the toolbar button and then through the menu item.
                File.WriteAllText(Path.Combine(d, "sub", "n1.txt"), "");
                Click(b, "Btn_Refresh");
                Assert.NotNull(v.Items["n1.txt"]);
                File.WriteAllText(Path.Combine(d, "sub", "n2.txt"), "");
                Click(b, "Menu_Refresh");
                Assert.NotNull(v.Items["n2.txt"]);

                // Up returns to the parent d and lists it again.
                Click(b, "Btn_Upwards");
                Assert.Equal(d, b.CurrentPath);
                Assert.NotNull(v.Items["sub"]);
            });
        }

        [Fact]
        public void PathBoxOpensTypedPathsAndDropDownItems()
        {
            Ui.Run(() =>
            {
                RootedBrowser b = new RootedBrowser(d);
                b.CurrentPath = d;
                Ui.Show(b);
                ComboBoxEx box = F<ComboBoxEx>(b, "cbPath");
                // Typing a path and pressing Return opens it; Btn_GoTo then opens whatever the box
                // holds.
                box.Text = Path.Combine(d, "sub");
                PressEnter(box);
                Assert.Equal(Path.Combine(d, "sub"), b.CurrentPath);

                box.Text = d;
                F<ToolStripSplitButton>(b, "Btn_GoTo").PerformButtonClick();
                Assert.Equal(d, b.CurrentPath);

                b.CurrentPath = Path.Combine(d, "sub", "inner");
                // Opening the drop-down fills it with the chain from the root down to CurrentPath.
                // Item 0 carries d in its Tag, and inner, two levels down, comes directly after
                // sub with a Retract of 20.
                Ui.Call(box, "OnDropDown", EventArgs.Empty);
                int sub = -1, inner = -1;
                for (int i = 0; i < box.Items.Count; i++)
                {
                    ComboBoxExItem item = (ComboBoxExItem)box.Items[i];
                    if (item.Text == "sub") sub = i;
                    if (item.Text == "inner") inner = i;
                }
                Assert.Equal(d, ((ComboBoxExItem)box.Items[0]).Tag);
                Assert.Equal(20, ((ComboBoxExItem)box.Items[inner]).Retract);
                Assert.Equal(sub + 1, inner);
                // Picking an entry from the list navigates to its folder.
                box.SelectedIndex = sub;
                Assert.Equal(Path.Combine(d, "sub"), b.CurrentPath);

                DriveBrowser drives = new DriveBrowser();
                drives.CurrentPath = @"C:\";
                Ui.Show(drives);
                box = F<ComboBoxEx>(drives, "cbPath");
                // Under a drive path the drop-down holds four entries. The drive labelled Data
                // appears as "Data(D:)" at index 2, and E: sits at index 3.
                Ui.Call(box, "OnDropDown", EventArgs.Empty);
                Assert.Equal(4, box.Items.Count);
                Assert.Equal("Data(D:)", ((ComboBoxExItem)box.Items[2]).Text);
                box.SelectedIndex = 3;
                Assert.Equal(@"E:\", drives.CurrentPath);
            });
        }

        [Fact]
        public void WrongPathShowsErrorAndKeepsLastGoodOne()
        {
            Ui.Run(() =>
            {
                LocalFileBrowser b = Open(d);
                ComboBoxEx box = F<ComboBoxEx>(b, "cbPath");
                string caption = null;
                // The handler records the caption of the form it is given and closes it, so the
                // modal error box does not stop the test.
                Ui.WhenShown<Form>(f => { caption = f.Text; f.Close(); });
                box.Text = Path.Combine(d, "missing");
                PressEnter(box);
                // After the failed open, the browser keeps d as its path, restores d in the box
                // and still lists d.
                Assert.Equal("Error", caption);
                Assert.Equal(d, b.CurrentPath);
                Assert.Equal(d, box.Text);
                Assert.NotNull(List(b).Items["sub"]);
            });
        }

        [Fact]
        public void FilterTextAndFilterDialog()
        {
            Ui.Run(() =>
            {
                File.WriteAllText(Path.Combine(d, "notes.v2.txt"), "");
                LocalFileBrowser b = Open(d);
                ListView v = List(b);
                ToolStripTextBox filter = F<ToolStripTextBox>(b, "Filter");
                // The filter text takes effect on Return. In the default wildcard mode, *.txt
                // keeps both .txt files, including the name with an extra dot, and the folder sub
                // stays listed.
                filter.Text = "*.txt";
                PressEnter(filter.TextBox);
                Assert.Equal(new[] { "a.txt", "notes.v2.txt", "sub" }, Names(v));

                // The dialog starts in wildcard mode. Switching to a regular expression and
                // clearing cbFileOnly makes the pattern apply to folders too, and OK applies it
                // with the text already in the box.
                Ui.WhenShown<Filter>(f =>
                {
                    Assert.True(F<RadioButton>(f, "rbWildcard").Checked);
                    F<RadioButton>(f, "rbRegularExp").Checked = true;
                    F<CheckBox>(f, "cbFileOnly").Checked = false;
                    F<Button>(f, "btnOK").PerformClick();
                });
                filter.Text = "^(b|s)";
                Click(b, "FilterOption");
                // ^(b|s) keeps big.bin and sub, since both start with b or s.
                Assert.Equal(new[] { "big.bin", "sub" }, Names(v));
            });
        }

        [Fact]
        public void ColumnSortAndViewModes()
        {
            Ui.Run(() =>
            {
                LocalFileBrowser b = Open(d);
                ListView v = List(b);
                // Column 2 is size: the first click orders the files from 3000 bytes down, with
                // the folder still last. A click on column 0 then sorts by name.
                Ui.Call(v, "OnColumnClick", new ColumnClickEventArgs(2));
                Assert.Equal(new[] { "big.bin", "a.txt", "empty.dat", "sub" }, Names(v));
                Ui.Call(v, "OnColumnClick", new ColumnClickEventArgs(0));
                Assert.Equal(new[] { "a.txt", "big.bin", "empty.dat", "sub" }, Names(v));

                Click(b, "Menu_View_Icon");
                Assert.Equal(View.LargeIcon, v.View);
                Click(b, "Menu_View_List");
                Assert.Equal(View.List, v.View);
                // Tile view uses 48-pixel large icons and keeps all four items.
                Click(b, "Menu_View_Tile");
                Assert.Equal(View.Tile, v.View);
                Assert.Equal(48, v.LargeImageList.ImageSize.Width);
                Assert.Equal(4, v.Items.Count);
                Click(b, "Menu_View_Details");
                Assert.Equal(View.Details, v.View);
            });
        }

        [Fact]
        public void FolderTreeFollowsThePathAndOpensTheSelectedNode()
        {
            Ui.Run(() =>
            {
                RootedBrowser b = new RootedBrowser(d);
                b.CurrentPath = Path.Combine(d, "sub");
                Ui.Show(b);
                FolderBrowser folder = F<FolderBrowser>(b, "Folder");
                // The folder tree takes its root from the browser's RootPath.
                Assert.Equal(d, folder.RootPath);
                Click(b, "Open_Folder");
                Assert.True(folder.Visible);
                TreeView tree = F<TreeView>(folder, "FolderTree");
                // Once shown, the tree selects the node for CurrentPath and follows later changes
                // to CurrentPath.
                Assert.Equal(Path.Combine(d, "sub"), ((TreeNodeTag)tree.SelectedNode.Tag).FullPath);

                b.CurrentPath = Path.Combine(d, "sub", "inner");
                Assert.Equal("inner", tree.SelectedNode.Text);

                // Selecting a node opens that folder in the browser; here the root node leads back
                // to d.
                tree.SelectedNode = tree.Nodes[0];
                Assert.Equal(d, b.CurrentPath);
                Assert.NotNull(List(b).Items["a.txt"]);
            });
        }

        [Fact]
        public void NewFolderFromTheNameDialog()
        {
            Ui.Run(() =>
            {
                LocalFileBrowser b = Open(d);
                // The handler types the new name and confirms; the click below is what opens the
                // dialog.
                Ui.WhenShown<FolderNameDialog>(f =>
                {
                    F<TextBox>(f, "textBox1").Text = "made";
                    F<Button>(f, "btnOK").PerformClick();
                });
                Click(b, "Menu_NewFolder");
                Assert.True(Directory.Exists(Path.Combine(d, "made")));
                Assert.NotNull(List(b).Items["made"]);
            });
        }

        [Fact]
        public void RenameByMenuAndByLabelEdit()
        {
            Ui.Run(() =>
            {
                LocalFileBrowser b = Open(d);
                ListView v = List(b);
                Select(b, "a.txt");
                Click(b, "Menu_Rename");
                // The edit box lives in private fields of the ListView and is reached by name.
                // Return commits the new name both on disk and in the list.
                TextBox edit = F<TextBox>(F<object>(v, "item_control"), "edit_text_box");
                Assert.True(edit.Visible);
                edit.Text = "renamed.txt";
                Ui.Call(edit, "OnKeyDown", new KeyEventArgs(Keys.Return));
                Ui.Pump();
                Assert.True(File.Exists(Path.Combine(d, "renamed.txt")));
                Assert.NotNull(v.Items["renamed.txt"]);

                v.SelectedItems.Clear();
                // A label edit on the list renames a folder together with its contents, and the
                // new name comes from the event.
                Ui.Call(v, "OnAfterLabelEdit", new LabelEditEventArgs(v.Items["sub"].Index, "sub2"));
                Assert.True(Directory.Exists(Path.Combine(d, "sub2", "inner")));
                Assert.NotNull(v.Items["sub2"]);
            });
        }

        [Fact]
        public void CutCopyAndPaste()
        {
            Ui.Run(() =>
            {
                string other = Ui.TempDir(), third = Ui.TempDir();
                LocalFileBrowser b = Open(d);
                // Copy takes both a file and a folder. After pasting into other, the folder
                // arrives with its inner folder and the originals in d remain.
                Select(b, "a.txt", "sub");
                Click(b, "Menu_Copy");
                b.CurrentPath = other;
                Click(b, "Menu_Paste");
                Assert.True(File.Exists(Path.Combine(other, "a.txt")));
                Assert.True(Directory.Exists(Path.Combine(other, "sub", "inner")));
                Assert.True(File.Exists(Path.Combine(d, "a.txt")));
                Assert.NotNull(List(b).Items["sub"]);

                // The cut source is the copy in other, so after the paste into third that copy
                // must be gone.
                Select(b, "a.txt");
                Click(b, "Menu_Cut");
                b.CurrentPath = third;
                Click(b, "Menu_Paste");
                Assert.True(File.Exists(Path.Combine(third, "a.txt")));
                Assert.False(File.Exists(Path.Combine(other, "a.txt")));
            });
        }

        /// <summary>
        /// Registers a handler that sets the target path on the FolderBrowserDialog held in the
        /// form's owner field. It then clicks the form's button labelled OK.
        /// </summary>
        static void ChooseFolder(string target)
        {
            Ui.WhenShown<Form>(f =>
            {
                Ui.Get<FolderBrowserDialog>(f, "owner").SelectedPath = target;
                foreach (Control c in f.Controls)
                    if (c.Text == "OK")
                        ((Button)c).PerformClick();
            });
        }

        [Fact]
        public void CopyToAndMoveToAFolderFromTheDialog()
        {
            Ui.Run(() =>
            {
                string target = Ui.TempDir();
                LocalFileBrowser b = Open(d);
                Select(b, "a.txt", "sub");
                // The handler is registered before the click that opens the folder dialog.
                ChooseFolder(target);
                Click(b, "Btn_CopyTo");
                Assert.True(File.Exists(Path.Combine(target, "a.txt")));
                Assert.True(Directory.Exists(Path.Combine(target, "sub", "inner")));
                Assert.True(File.Exists(Path.Combine(d, "a.txt")));

                string moved = Ui.TempDir();
                Select(b, "big.bin");
                ChooseFolder(moved);
                // Move To leaves the file only in the target folder and drops its item from the
                // list.
                Click(b, "Menu_MoveTo");
                Assert.True(File.Exists(Path.Combine(moved, "big.bin")));
                Assert.False(File.Exists(Path.Combine(d, "big.bin")));
                Assert.Null(List(b).Items["big.bin"]);
            });
        }

        [Fact]
        public void DeleteByKeyToolbarAndMenu()
        {
            Ui.Run(() =>
            {
                LocalFileBrowser b = Open(d);
                ListView v = List(b);
                Select(b, "a.txt");
                // The key, toolbar and menu routes each delete the selection from disk; the folder
                // is removed together with its inner folder.
                Ui.Call(v, "OnKeyDown", new KeyEventArgs(Keys.Delete));
                Assert.False(File.Exists(Path.Combine(d, "a.txt")));
                Assert.Null(v.Items["a.txt"]);

                Select(b, "sub");
                Click(b, "Btn_Delete");
                Assert.False(Directory.Exists(Path.Combine(d, "sub")));

                Select(b, "big.bin");
                Click(b, "Menu_Delete");
                Assert.False(File.Exists(Path.Combine(d, "big.bin")));
            });
        }

        [Fact]
        public void DroppedFilesAndFoldersAreCopiedIn()
        {
            Ui.Run(() =>
            {
                string src = Ui.TempDir();
                File.WriteAllText(Path.Combine(src, "dropped.txt"), "x");
                Directory.CreateDirectory(Path.Combine(src, "dir", "deep"));
                LocalFileBrowser b = Open(d);
                ListView v = List(b);
                // A FileDrop holding one file and one folder, as the shell would send it.
                DataObject data = new DataObject(DataFormats.FileDrop, new[] { Path.Combine(src, "dropped.txt"), Path.Combine(src, "dir") });
                DragEventArgs over = new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None);
                Ui.Call(v, "OnDragOver", over);
                // Dragging files over the list with Copy allowed must set the effect to Copy, so
                // the drop is accepted.
                Assert.Equal(DragDropEffects.Copy, over.Effect);
                Ui.Call(v, "OnDragDrop", new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                Assert.True(File.Exists(Path.Combine(d, "dropped.txt")));
                // Folders are copied with their subfolders, and the list is refreshed to show the
                // new entries.
                Assert.True(Directory.Exists(Path.Combine(d, "dir", "deep")));
                Assert.NotNull(v.Items["dropped.txt"]);
            });
        }

        [Fact]
        public void DoubleClickOnAFileRaisesFileDoubleClick()
        {
            Ui.Run(() =>
            {
                LocalFileBrowser b = Open(d);
                LFileInfo got = null;
                // The handler keeps the event's file info. Double-clicking a file raises
                // FileDoubleClick with that info instead of changing the folder.
                b.FileDoubleClick += (s, e) => got = e.fi;
                ListView v = List(b);
                v.FocusedItem = v.Items["big.bin"];
                Ui.Call(v, "OnDoubleClick", EventArgs.Empty);
                Assert.Equal(Path.Combine(d, "big.bin"), got.FullName);
                Assert.Equal(3000, got.Length);
                Assert.Equal(d, b.CurrentPath);
            });
        }

        [Fact]
        public void HostMenus()
        {
            Ui.Run(() =>
            {
                LocalFileBrowser b = Open(d);
                ContextMenuStrip ops = new ContextMenuStrip();
                ToolStripMenuItem zip = new ToolStripMenuItem("Zip");
                ops.Items.Add(zip);
                // The operation menu's items end up in Menu_FileOpe, and the custom menu's items
                // are inserted just before Menu_Separator1. GoToMenu becomes the drop-down of
                // Btn_GoTo.
                b.AddCustomFileOperationMenu(ops);
                ContextMenuStrip more = new ContextMenuStrip();
                ToolStripMenuItem about = new ToolStripMenuItem("About");
                more.Items.Add(about);
                b.AddCustomMenu(more);
                ContextMenuStrip go = new ContextMenuStrip();
                b.GoToMenu = go;

                ContextMenuStrip menu = F<ContextMenuStrip>(b, "Menu_FileOpe");
                int separator = menu.Items.IndexOf(menu.Items["Menu_Separator1"]);
                Assert.Equal(separator - 1, menu.Items.IndexOf(about));
                Assert.Same(menu, zip.Owner);
                Assert.Same(go, F<ToolStripSplitButton>(b, "Btn_GoTo").DropDown);

                ListView v = List(b);
                // A right mouse-up on the list opens the menu. With nothing selected the file
                // operation item is disabled; with a.txt selected, both it and the custom item are
                // enabled. The menu is closed after each check.
                Ui.Call(v, "OnMouseUp", new MouseEventArgs(MouseButtons.Right, 1, 1, 1, 0));
                Assert.False(zip.Enabled);
                menu.Close();
                v.Items["a.txt"].Selected = true;
                Ui.Call(v, "OnMouseUp", new MouseEventArgs(MouseButtons.Right, 1, 1, 1, 0));
                Assert.True(zip.Enabled);
                Assert.True(about.Enabled);
                menu.Close();
            });
        }

        [Fact]
        public void ChineseTextsUnderZhCnAndEnglishElsewhere()
        {
            Ui.Run(() =>
            {
                // Texts follow the thread's current culture when the control is created: zh-CN
                // gives Chinese labels, and de-DE gives the English ones.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("zh-CN");
                LocalFileBrowser zh = Open(d);
                Assert.Equal("复制(&C)", F<ToolStripItem>(zh, "Menu_Copy").Text);
                Assert.Equal("文件夹", List(zh).Items["sub"].SubItems[1].Text);

                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                LocalFileBrowser en = Open(d);
                Assert.Equal("Copy(&C)", F<ToolStripItem>(en, "Menu_Copy").Text);
                Assert.Equal("Folder", List(en).Items["sub"].SubItems[1].Text);
                Assert.Equal(new[] { "Rename", "Properties", "Tiles" }, new[] { F<ToolStripItem>(en, "Menu_Rename").Text,
                    F<ToolStripItem>(en, "Menu_Properties").Text, F<ToolStripItem>(en, "Menu_View_Tile").Text });
            });
        }

        [Fact]
        public void FilterRules_ExactNameHiddenFoldersWhenNotFileOnly()
        {
            Ui.Run(() =>
            {
                LocalFileBrowser b = Open(d);
                Ui.WhenShown<Filter>(f =>
                {
                    // rbNone matches the whole name exactly and case-sensitively, so "a.TXT"
                    // matches nothing. With cbFileOnly cleared, the filter also hides folders,
                    // leaving only sub for "sub".
                    F<RadioButton>(f, "rbNone").Checked = true;
                    F<CheckBox>(f, "cbFileOnly").Checked = false;
                    F<Button>(f, "btnOK").PerformClick();
                });
                Click(b, "FilterOption");
                ToolStripTextBox filter = F<ToolStripTextBox>(b, "Filter");
                filter.Text = "a.TXT";
                PressEnter(filter.TextBox);
                Assert.Empty(Names(List(b)));
                filter.Text = "sub";
                PressEnter(filter.TextBox);
                Assert.Equal(new[] { "sub" }, Names(List(b)));

                // Cancel discards the switch to wildcard mode, so the list stays as it was.
                Ui.WhenShown<Filter>(f =>
                {
                    F<RadioButton>(f, "rbWildcard").Checked = true;
                    F<Button>(f, "btnCancel").PerformClick();
                });
                Click(b, "FilterOption");
                Assert.Equal(new[] { "sub" }, Names(List(b)));
            });
        }

        [Fact]
        public void UpStopsAtTheRoot()
        {
            Ui.Run(() =>
            {
                RootedBrowser b = new RootedBrowser(d);
                b.CurrentPath = Path.Combine(d, "sub");
                Ui.Show(b);
                // Up is enabled below the root and disabled once CurrentPath equals the root.
                ToolStripItem up = F<ToolStripItem>(b, "Btn_Upwards");
                Assert.True(up.Enabled);
                up.PerformClick();
                Assert.Equal(d, b.CurrentPath);
                Assert.False(up.Enabled);
                // A path outside the root is refused with PathNotFoundException, and CurrentPath
                // keeps its value.
                Assert.Throws<PathNotFoundException>(() => b.CurrentPath = Path.GetTempPath());
                Assert.Equal(d, b.CurrentPath);
            });
        }

        /// <summary>
        /// Builds a detached list item whose Tag is the ItemInfo the comparers read. The ItemInfo
        /// holds either an LFileInfo with the given length or an LDirectoryInfo.
        /// </summary>
        static ListViewItem Item(FileType type, string name, long length)
        {
            object info = type == FileType.File
                ? (object)new LFileInfo(FileAttributes.Normal, DateTime.Now, DateTime.Now, DateTime.Now, length, name, name)
                : new LDirectoryInfo(FileAttributes.Normal, DateTime.Now, DateTime.Now, DateTime.Now, name, name);
            ListViewItem li = new ListViewItem(new[] { name, type.ToString(), "" });
            li.Tag = new ItemInfo(type, info);
            return li;
        }

        [Fact]
        public void FileViewComparer_FilesBeforeFoldersSizeColumnAndDescending()
        {
            ListViewItem small = Item(FileType.File, "b", 10), large = Item(FileType.File, "a", 5000), folder = Item(FileType.Folder, "0", 0);
            FileViewItemCompare up = new FileViewItemCompare(2, SortOrder.Ascending);
            FileViewItemCompare down = new FileViewItemCompare(2, SortOrder.Descending);
            // On the size column, files order by length and follow the sort direction, while a
            // folder sorts after a file in both orders. In column 0 the names compare as text, so
            // "b" comes after "a".
            Assert.Equal(-1, up.Compare(small, large));
            Assert.Equal(1, down.Compare(small, large));
            Assert.Equal(-1, up.Compare(large, folder));
            Assert.Equal(-1, down.Compare(large, folder));
            Assert.Equal(1, down.Compare(folder, small));
            Assert.True(new FileViewItemCompare(0, SortOrder.Ascending).Compare(small, large) > 0);
            Assert.True(new FileViewItemCompare(0, SortOrder.Descending).Compare(small, large) < 0);
        }

        [Fact]
        public void DriveViewComparer_Columns()
        {
            ListViewItem c = new ListViewItem("c"), e = new ListViewItem("e");
            c.Tag = DriveBrowser.Drive("C:", "", DriveType.Fixed, 300, 5);
            e.Tag = DriveBrowser.Drive("E:", "", DriveType.Removable, 100, 50);
            // Column 0 puts C: before E: in ascending order. Column 2 compares total size (300
            // against 100) and column 3 free space (5 against 50), each reversed by Descending.
            // Column 1 yields 0 for this fixed and removable pair.
            Assert.True(new DriveViewComparer(0, SortOrder.Ascending).Compare(c, e) < 0);
            Assert.True(new DriveViewComparer(0, SortOrder.Descending).Compare(c, e) > 0);
            Assert.Equal(0, new DriveViewComparer(1, SortOrder.Ascending).Compare(c, e));
            Assert.Equal(1, new DriveViewComparer(2, SortOrder.Ascending).Compare(c, e));
            Assert.Equal(-1, new DriveViewComparer(2, SortOrder.Descending).Compare(c, e));
            Assert.Equal(-1, new DriveViewComparer(3, SortOrder.Ascending).Compare(c, e));
        }
    }
}
