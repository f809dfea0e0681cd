/*
 * Shows a folder tree that loads lazily. Each node carries a TreeNodeTag with its full path, its
 * kind and whether its children are loaded. An unloaded node holds a single "." child so that an
 * expand button appears. BeforeExpand fills a node through RefreshSubNodes, which asks the virtual
 * GetAllDrive or GetSubDirectory for content, and AfterCollapse marks the node stale. RootPath
 * rebuilds the tree around a computer node or a folder node, and SelectedPath walks LPath segments
 * down from the root, loading levels as needed. LPath splits '/' and '\' paths into LPathNode
 * segments and compares them without regard to case.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

//浏览指定服务器下的文件目录
//说明：调用时允许只指定起始文件夹，如C:\,这个文件夹及其子文件夹可以正常浏览
//      不能浏览起始文件夹上的文件目录，即包含起始文件夹的上级目录信息

namespace LControl
{
    /// <summary>
    /// 文件夹浏览器
    /// </summary>
    public class FolderBrowser : System.Windows.Forms.UserControl
    {
        #region Variables

        /// <summary>
        /// 指示是否显示隐藏文件夹
        /// </summary>
        private bool _ShowHiddenDir;

        #endregion

        /// <summary>
        /// 获得所有盘符
        /// </summary>
        public GetAllDriveDelegate GetAllDriveDele;

        /// <summary>
        /// 获得制定目录下的所有子文件夹
        /// </summary>
        public GetSubDirectoryDelegate GetSubDirectoryDele;

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.TreeView FolderTree;
        private System.Windows.Forms.ImageList Image16;

        private string _SelectedPath = "";
        private string _RootText = "";

        /// <summary>
        /// Parsed form of RootPath. Its segment count tells SelectedPath where to start walking.
        /// </summary>
        private LPath _RootPath = new LPath("");

        /// <summary>
        /// 更改选定的路径时发生
        /// </summary>
        [Category("行为"), Description("更改选定的路径时发生"), Browsable(true)]
        public event AfterSelectEventHandler AfterSelect;

        /// <summary>
        /// 构造函数
        /// </summary>
        public FolderBrowser()
        {
            InitializeComponent();

            Image16.Images.Add(LResource.computer16);
            Image16.Images.Add(LResource.disk16);
            Image16.Images.Add(LResource.folder16);
            Image16.Images.Add(LResource.folder_open16);

            // The initial root is a computer node listing drives, the same node RootPath builds
            // for an empty value.
            TreeNode root = new TreeNode(_RootText, 0, 0);

            root.Tag = new TreeNodeTag("", NodeKind.Computer, false);
            root.Name = "";

            FolderTree.Nodes.Add(root);

            // Placeholder child so the node shows an expand button. RefreshSubNodes clears it on
            // the first expand.
            FolderTree.Nodes[0].Nodes.Add(".");
            FolderTree.Nodes[0].Text = _RootText;

        }

        private void RefreshSubNodes(TreeNode Node)
        {
            TreeNodeTag ntag = (TreeNodeTag)Node.Tag;

            // Clearing first removes the placeholder and any earlier children, so a reload
            // replaces the children rather than adding to them.
            Node.Nodes.Clear();

            if (ntag.Kind == NodeKind.Computer)
            {
                LDriveInfo[] ldis;

                GetAllDrive(out ldis);

                foreach (LDriveInfo ldi in ldis)
                {
                    // Text and key use the first two characters of the drive name. Name "C:\" with
                    // label "System" gives text "System(C:)" and key "C:", which matches the LPath
                    // segment that SelectedPath looks up.
                    TreeNode drivenode = new TreeNode(ldi.VolumeLabel + "(" + ldi.Name.Remove(2) + ")", 1, 1);
                    drivenode.Tag = new TreeNodeTag(ldi.Name, NodeKind.Drive, false);
                    drivenode.Name = ldi.Name.Remove(2);

                    drivenode.Nodes.Add(".");

                    Node.Nodes.Add(drivenode);
                }
            }
            else
            {
                LDirectoryInfo[] ldis;
                // A null result, as the default gives without a delegate, makes the foreach throw.
                GetSubDirectory(ntag.FullPath, out ldis);

                foreach (LDirectoryInfo ldi in ldis)
                {
                    // Hidden folders are skipped unless ShowHiddenDir is set. The setting is read
                    // at load time, so changing it affects only nodes loaded afterwards.
                    if (_ShowHiddenDir || (ldi.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
                    {
                        // Image indexes follow the order used in the constructor: 2 is the closed
                        // folder and 3, shown when the node is selected, is the open one.
                        TreeNode dirnode = new TreeNode(ldi.Name, 2, 3);
                        dirnode.Tag = new TreeNodeTag(ldi.FullName, NodeKind.Folder, false);
                        // Keyed by the bare folder name so that SelectedPath can find the node by
                        // segment value.
                        dirnode.Name = ldi.Name;

                        dirnode.Nodes.Add(".");

                        Node.Nodes.Add(dirnode);
                    }
                }
            }

            ntag.Refreshed = true;
        }

        private void FolderTree_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            TreeNodeTag ntag = (TreeNodeTag)e.Node.Tag;

            // A node is reloaded only if it has not been loaded since its last collapse. Errors
            // are shown in a message box instead of being thrown, and the expand is not cancelled.
            if (!ntag.Refreshed)
            {
                try
                {
                    RefreshSubNodes(e.Node);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, LControl_Language.strErr1);
                }
            }
        }

        private void FolderTree_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            TreeNodeTag ntag = (TreeNodeTag)e.Node.Tag;

            // The children stay in place, but the next expand reads the folder again and picks up
            // changes.
            ntag.Refreshed = false;
        }

        private void FolderTree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // The path is stored before AfterSelect is raised, so handlers reading SelectedPath
            // see the new value.
            _SelectedPath = ((TreeNodeTag)e.Node.Tag).FullPath;
            if (this.AfterSelect != null)
            {
                this.AfterSelect(this, new FolderBrowserEventArgs(((TreeNodeTag)e.Node.Tag).FullPath));
            }
        }

        private void FolderBrowser_Load(object sender, EventArgs e)
        {
            if (!DesignMode)
            {
                // Until the control is created, SelectedPath only stores its value. Re-assigning
                // the stored value here expands the tree down to it and selects it.
                SelectedPath = _SelectedPath;
            }
        }

        #region Attributes

        /// <summary>
        /// 获取或设置当前树中的根节点路径，例如：C:\，‘/’，‘\\192.168.3.1\hello’
        /// </summary>
        [Browsable(true), Description("根路径"), Category("外观")]
        public string RootPath
        {
            get
            {
                return _RootPath.Path;
            }
            set
            {
                _RootPath = new LPath(value);
                // The selection resets to the new root.
                _SelectedPath = value;

                FolderTree.Nodes.Clear();

                // An empty root gives a computer node that lists drives. Any other value gives a
                // folder node whose children come from GetSubDirectory.
                if (value == "")
                {
                    TreeNode root = new TreeNode(_RootText, 0, 0);
                    root.Tag = new TreeNodeTag("", NodeKind.Computer, false);
                    root.Name = value;

                    FolderTree.Nodes.Add(root);
                }
                else
                {
                    TreeNode root = new TreeNode(_RootText, 2, 3);
                    root.Tag = new TreeNodeTag(value, NodeKind.Folder, false);
                    root.Name = value;

                    FolderTree.Nodes.Add(root);
                }

                FolderTree.Nodes[0].Nodes.Add(".");
                FolderTree.Nodes[0].Text = _RootText;
                if (Created) //触发自动重载
                {
                    SelectedPath = value;
                }
            }
        }

        /// <summary>
        /// 获取或设置选定的路径，例如：C:\，‘/’，‘\\192.168.3.1\hello’
        /// </summary>
        [Category("外观"), Description("当前选择的路径"), Browsable(true)]
        public string SelectedPath
        {
            get
            {
                return _SelectedPath;
            }
            set
            {
                try
                {
                    LPath path;
                    if (value == "")
                    {
                        // An empty value means the root.
                        path = _RootPath;
                    }
                    else
                    {
                        path = new LPath(value);
                    }

                    if (DesignMode)
                    {
                        // In the designer the value is only checked to be the root or a path under
                        // it; the tree is not touched.
                        if ((_RootPath != path) && (!_RootPath.IsParent(path)))
                        {
                            throw new Exception(LControl_Language.strDesignTip1);
                        }
                    }
                    else if (Created)
                    {
                        // A non-empty value holding only backslashes also parses to an empty path
                        // and selects the root.
                        if ((path == _RootPath) || (path.Path == ""))
                        {
                            FolderTree.SelectedNode = FolderTree.Nodes[0];
                        }
                        else if (_RootPath.IsParent(path))
                        {

                            int i = 0;

                            LPathNode[] lpname = path.Nodes;

                            TreeNode TNode = FolderTree.Nodes[0];

                            // The root node stands for all of the root's segments, so the walk
                            // starts after them. Root "C:\" (1 segment) with value
                            // "C:\Windows\System32" (3 segments) walks "Windows", then "System32".
                            i = _RootPath.Length;

                            for (; i < lpname.Length; i++)
                            {
                                // An unloaded node is loaded before its child is looked up. A
                                // missing key makes the indexer return null.
                                if (!((TreeNodeTag)TNode.Tag).Refreshed)
                                {
                                    RefreshSubNodes(TNode);
                                    TNode = TNode.Nodes[lpname[i].Value];
									if (TNode == null)
									{
										throw new PathNotFoundException(LControl_Language.strInvalidPath);
									}
                                }
                                else if (TNode.Nodes[lpname[i].Value] == null)
                                {
                                    // A loaded node that lacks the child is reloaded once, in case
                                    // the folder appeared after the last load.
                                    RefreshSubNodes(TNode);
									/* If After RefreshSubNodes the subnode is still empty, then
									 * we make an assumption that the path is error, then quit
									 *  operation and alert user.
									 */
									if (TNode.Nodes[lpname[i].Value] == null)
									{
										throw new PathNotFoundException(LControl_Language.strInvalidPath);
									}
									else
									{
										TNode = TNode.Nodes[lpname[i].Value];
									}
                                }
                                else
                                {
                                    TNode = TNode.Nodes[lpname[i].Value];
                                }
                            }

                            // Selecting a different node raises AfterSelect, which stores the
                            // node's tag path first.
                            FolderTree.SelectedNode = TNode;
                        }
                        else
                        {
                            // A path outside the root is rejected.
                            throw new PathNotFoundException(LControl_Language.strInvalidPath);
                        }
                    }
                    // Replaces the stored value with the parsed form, e.g. "c:/windows" is kept as
                    // "c:\windows".
                    _SelectedPath = path.Path;
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// 获取或设置树中根节点的标题
        /// </summary>
        [Category("外观"), Browsable(true), Description("根目录名称")]
        public string RootText
        {
            get
            {
                return _RootText;
            }
            set
            {
                // The text is stored for later rebuilds by RootPath and also applied to the
                // current root node when one exists.
                _RootText = value;
                if (FolderTree.Nodes.Count != 0)
                {
                    FolderTree.Nodes[0].Text = value;
                }
            }
        }

        /// <summary>
        /// 获取或设置一个值，指示是否显示隐藏文件夹
        /// </summary>
        [Browsable(true), Description("是否显示隐藏文件夹"), Category("行为")]
        public bool ShowHiddenDir
        {
            get
            {
                return _ShowHiddenDir;
            }
            set
            {
                _ShowHiddenDir = value;
            }
        }

        #endregion

        #region Virtual Function

        /// <summary>
        /// 获得一个指定路径下的所有子文件夹
        /// </summary>
        /// <param name="path">指定路径</param>
        /// <param name="di">存放所有子文件夹路径的数组</param>
        protected virtual void GetSubDirectory(string path, out LDirectoryInfo[] di)
        {
            if (GetSubDirectoryDele != null)
            {
                // LocalFolderBrowser overrides this method; otherwise the delegate supplies the
                // result, and without one the result is null.
                GetSubDirectoryDele(path, out di);
            }
            else
            {
                di = null;
            }
        }

        /// <summary>
        /// 获得当前系统的所有盘符
        /// </summary>
        /// <param name="di">存放所有盘符的集合</param>
        protected virtual void GetAllDrive(out LDriveInfo[] di)
        {
            if (GetAllDriveDele != null)
            {
                // Same pattern as GetSubDirectory: the delegate supplies the drives, or the result
                // is null.
                GetAllDriveDele(out di);
            }
            else
            {
                di = null;
            }
        }

        #endregion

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
            this.FolderTree = new System.Windows.Forms.TreeView();
            this.Image16 = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // FolderTree
            // 
            this.FolderTree.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.FolderTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FolderTree.ImageIndex = 0;
            this.FolderTree.ImageList = this.Image16;
            this.FolderTree.Location = new System.Drawing.Point(0, 0);
            this.FolderTree.Name = "FolderTree";
            this.FolderTree.SelectedImageIndex = 0;
            this.FolderTree.Size = new System.Drawing.Size(212, 272);
            this.FolderTree.TabIndex = 0;
            this.FolderTree.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.FolderTree_AfterCollapse);
            this.FolderTree.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.FolderTree_BeforeExpand);
            this.FolderTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.FolderTree_AfterSelect);
            // 
            // Image16
            // 
            this.Image16.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.Image16.ImageSize = new System.Drawing.Size(16, 16);
            this.Image16.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // FolderBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.FolderTree);
            this.Name = "FolderBrowser";
            this.Size = new System.Drawing.Size(212, 272);
            this.Load += new System.EventHandler(this.FolderBrowser_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }

    /// <summary>
    /// 树节点附加值
    /// </summary>
    public class TreeNodeTag
    {
        /// <summary>
        /// 节点代表的文件夹的完整路径
        /// </summary>
        public string FullPath;
        /// <summary>
        /// 节点类型，节点可能是磁盘，也可能是磁盘下的文件夹，也可能是ROOT节点
        /// </summary>
        public NodeKind Kind;
        /// <summary>
        /// 节点的子节点是否已加载
        /// </summary>
        public bool Refreshed;
        /// <summary>
        /// 构造函数
        /// </summary>
        public TreeNodeTag(string path, NodeKind kind, bool refreshed)
        {
            FullPath = path;
            Kind = kind;
            // Every node created in FolderBrowser passes false, so its children load on the first
            // expand.
            Refreshed = refreshed;
        }
    }

    /// <summary>
    /// 文件浏览器事件参数
    /// </summary>
    /// <exclude/>
    public class FolderBrowserEventArgs : EventArgs
    {
        private string _Path;

        /// <summary>
        /// 获取当前所选择的路径
        /// </summary>
        public string Path
        {
            get
            {
                return _Path;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="path"></param>
        public FolderBrowserEventArgs(string path)
        {
            _Path = path;
        }
    }

    /// <summary>
    /// LControl的路径表示方式
    /// </summary>
    public class LPathNode
    {
        private string _Value, _FullPath;

        /// <summary>
        /// 构造函数
        /// </summary>
        public LPathNode(string value, string fullpath)
        {
            _Value = value;
            // fullpath must be non-empty. A drive segment gets a trailing backslash, so "C:"
            // becomes "C:\" and names the drive root rather than the drive's current directory.
            if (fullpath[fullpath.Length - 1] == ':')
                _FullPath = fullpath + '\\';
            else
                _FullPath = fullpath;
        }

        /// <summary>
        /// 值
        /// </summary>
        public string Value
        {
            get
            {
                return _Value;
            }
        }

        /// <summary>
        /// 从根节点写起的完整路径
        /// </summary>
        public string FullPath
        {
            get
            {
                return _FullPath;
            }
        }
    }

    /// <summary>
    /// LControl路径
    /// </summary>
    public class LPath
    {
        private string _Path = "";
        /// <summary>
        /// LPathNode segments in order from the top; their count is Length.
        /// </summary>
        private ArrayList _Nodes = new ArrayList();

        /// <summary>
        /// 构造函数
        /// </summary>
        public LPath(string path)
        {
            // Parsing happens in the Path setter, so assigning Path later parses the new value
            // again.
            Path = path;
        }

        /// <summary>
        /// 深度
        /// </summary>
        public int Length
        {
            get
            {
                return _Nodes.Count;
            }
        }

        /// <summary>
        /// 路径
        /// </summary>
        public string Path
        {
            get
            {
                return _Path;
            }
            set
            {
                if (value != "")
                {
                    if (value[0] == '/') //linux-style path
                    {
                        char[] ch = { '/' };
                        _Nodes.Clear();
                        // A leading '/' adds a root segment with an empty value and full path "/".
                        // "/pub/a" gives segments "", "pub", "a" with full paths "/", "/pub",
                        // "/pub/a", and Path "/pub/a".
                        _Nodes.Add(new LPathNode("", "/"));
                        string[] names = value.Split(ch, StringSplitOptions.RemoveEmptyEntries);

                        if (names.Length == 0)
                        {
                            _Path = "/";
                            // "/" alone, or any run of slashes, keeps just the root segment, with
                            // Length 1.
                            return;
                        }
                        _Path = "";
                        foreach (string name in names)
                        {
                            _Nodes.Add(new LPathNode(name, _Path += ('/' + name)));
                        }
                    }
                    else
                    {
                        // Both separators are accepted and the path is rejoined with backslashes.
                        // For example, "C:/Windows/" gives nodes "C:" ("C:\") and "Windows"
                        // ("C:\Windows"), with Path "C:\Windows". A leading "\\" is kept in the
                        // full paths, e.g. "\\server\share" gives node "server" ("\\server").
                        char[] ch = { '\\', '/' };
                        string[] names = value.Split(ch, StringSplitOptions.RemoveEmptyEntries);
                        _Nodes.Clear();

                        _Path = "";
                        foreach (string name in names)
                        {
                            if (_Path != "")
                            {
                                _Nodes.Add(new LPathNode(name, _Path += ('\\' + name)));
                            }
                            else
                            {
                                _Nodes.Add(new LPathNode(name, _Path = (value.StartsWith("\\\\") ? "\\\\" : "") + name));
                            }
                        }
                        // A bare drive keeps a trailing backslash, so "C:" and "C:\" both give
                        // Path "C:\".
                        if ((_Path != "") && (_Path[_Path.Length - 1] == ':'))
                        {
                            _Path += "\\";
                        }
                    }
                }
                else
                {
                    // An empty path has no segments and Length 0, which FolderBrowser treats as
                    // the computer root.
                    _Nodes.Clear();
                    _Path = "";
                }
            }
        }

        /// <summary>
        /// 节点集合
        /// </summary>
        public LPathNode[] Nodes
        {
            get
            {
                // Each call returns a new array, but the LPathNode objects in it are shared.
                LPathNode[] nodearray = new LPathNode[_Nodes.Count];
                int i = 0;
                foreach (LPathNode path in _Nodes)
                {
                    nodearray[i++] = path;
                }

                return nodearray;
            }
        }


        /// <summary>
        /// 等号比较运算符
        /// </summary>
        public static bool operator ==(LPath p1, LPath p2)
        {
            // Both operators call Equals on the left operand, so that operand must not be null.
            return p1.Equals(p2);
        }

        /// <summary>
        /// 不等号比较运算符
        /// </summary>
        public static bool operator !=(LPath p1, LPath p2)
        {
            return !(p1.Equals(p2));
        }

        /// <summary>
        /// 对象比较操作符
        /// </summary>
        public override bool Equals(object obj)
        {
            // obj must be non-null, and an instance of a subclass never counts as equal.
            if (obj.GetType() != typeof(LPath))
            {
                return false;
            }
            LPath p = (LPath)obj;
            if (_Nodes.Count != p._Nodes.Count)
            {
                return false;
            }

            int i;
            for (i = 0; i < _Nodes.Count; i++)
            {
                // Segments compare by value, ignoring case, so "C:\Windows" equals "c:/WINDOWS".
                // Full paths and the Path string are not compared.
                if (String.Compare(((LPathNode)_Nodes[i]).Value, ((LPathNode)p._Nodes[i]).Value, true) != 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 哈希函数，可以忽略
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// 判断这个路径是否是参数path的父路径
        /// </summary>
        public bool IsParent(LPath path)
        {
            // Only a strictly longer path can match, so a path is not its own parent. "C:\" is the
            // parent of "c:\Windows": 1 segment against 2, and "C:" matches.
            if (path.Length <= Length)
                return false;

            int pos = 0;

            foreach (LPathNode node in _Nodes)
            {
                if (String.Compare(node.Value, ((LPathNode)(path._Nodes[pos++])).Value, true) != 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 返回上一级目录
        /// </summary>
        public bool Upward()
        {
            if (_Nodes.Count != 0)
            {
                _Nodes.RemoveAt(_Nodes.Count - 1);
                if (_Nodes.Count == 0)
                {
                    _Path = "";
                }
                else
                {
                    // Path comes from the new last segment's full path: "C:\Windows" goes to
                    // "C:\", and "/pub" goes to "/". The method returns false when there are no
                    // segments left to drop.
                    _Path = ((LPathNode)_Nodes[_Nodes.Count - 1]).FullPath;
                }
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
