/*
 * A Windows Forms control that browses either the drive list or one folder at a time, inside a
 * root that its subclass chooses. Every listing and file operation goes through protected virtual
 * hooks: GetDrives, GetDirectionsAndFiles, Delete, Paste and the rest. The base versions return
 * null or do nothing, so a subclass supplies the real file system work. Navigation runs from the
 * CurrentPath or RootPath setter into SetCurrentPath and then DisplayFiles, which fills one of two
 * list views. After that, the path combo box and the folder tree are brought in line. The flags
 * HandleSelIndexChanged and HandleFolderAfterSelect are cleared while the control updates those
 * two views itself, so their change events do not start a second navigation; FileList and IsCut
 * hold the cut or copied items until Paste.
 */
using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Drawing;

namespace LControl
{
	public class FileBrowser : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
  		

		public FileBrowser()
		{
            // Picks the string resources from the thread culture: locale 2052 selects the zh-CN
            // strings and any other locale falls back to en-US. This has to run before
            // InitLanguage, which reads those strings.
            if(System.Threading.Thread.CurrentThread.CurrentCulture.LCID == 2052)
            {
                LControl_Language.Culture = new CultureInfo("zh-CN");
            }
            else
            {
                LControl_Language.Culture = new CultureInfo("en-US");
            }
			
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

			//Image
			Image16.Images.Add(LResource.file16);
			// The order of these adds fixes the image indexes used later: file 0, folder 1, disk
			// 2, computer 3. DisplayFiles sets ImageIndex 0, 1 and 2 on items, and
			// RefreshDropDownList passes 3 for the computer root.
			Image16.Images.Add(LResource.folder16);
			Image16.Images.Add(LResource.disk16);
			Image16.Images.Add(LResource.computer16);

			// The 32- and 48-pixel lists repeat the file, folder, disk order, so an item's
			// ImageIndex shows the matching icon whichever large list a view is using.
			Image32.Images.Add(LResource.file32);
			Image32.Images.Add(LResource.folder32);
			Image32.Images.Add(LResource.disk32);

            Image48.Images.Add(LResource.file48);
			Image48.Images.Add(LResource.folder48);
			Image48.Images.Add(LResource.disk48);

			//Init Language
			InitLanguage();

			//hide fileview and driveview
			FileView.Visible = false;
			// Both views start hidden; the first DisplayFiles call makes exactly one of them
			// visible.
			DriveView.Visible = false;

			//defalt ulttra onlly wildcard and filter except for file
			CmpType = LControl.CmpType.Wildcard;
			// By default the filter text is matched as a wildcard and only against files; folders
			// are still listed while FileOnly is true.
			FileOnly = true;

			//the special file operation menuitem list created by user
			FileOpeMenuList = new ArrayList();

            //ToolBar Resize event
			ToolBar.Resize += new EventHandler(ToolBar_Resize);
			
			//FileView KeyDown Event
			this.FileView.KeyDown += new KeyEventHandler(FileView_KeyDown);			
			//Filter KeyUp Event
			this.Filter.KeyUp += new KeyEventHandler(Filter_KeyUp);
			// Return is handled on both events: KeyDown suppresses the key press and KeyUp
			// refreshes the listing with the new filter text.
			this.Filter.KeyDown += new KeyEventHandler(Filter_KeyDown);


			//FileView DoubleClick event
			this.FileView.DoubleClick += new EventHandler(FileView_DoubleClick);

			//FileView MouseUp event
			this.FileView.MouseUp += new MouseEventHandler(FileView_MouseUp);
			
			// A drop hands the dropped paths to the DrapFiles hook and then relists the folder.
			this.FileView.DragDrop += new DragEventHandler(FileView_DragDrop);
			this.FileView.DragLeave += new EventHandler(FileView_DragLeave);

			//FileView Clumnclick event
			FileView.ColumnClick += new ColumnClickEventHandler(FileView_ColumnClick);
			// DragOver sets the Copy effect only when the data carries file paths; any other data
			// leaves the effect unchanged.
			FileView.DragOver += new DragEventHandler(FileView_DragOver);

			//Init FileView Sorter
			FileView.ListViewItemSorter = new FileViewItemCompare(0,SortOrder.Ascending);

			//Init DriveView Sorter 
			DriveView.ListViewItemSorter = new DriveViewComparer(0,SortOrder.Ascending);

			//DriveView ColumnClick event
			DriveView.ColumnClick += new ColumnClickEventHandler(DriveView_ColumnClick);

			//DriveView MouseDoubleClick event
			DriveView.DoubleClick += new EventHandler(DriveView_DoubleClick);

		  
	

			//comboBoxEx Path event
			this.cbPath.SelectionChangeCommitted += new EventHandler(cbPath_SelectionChangeCommitted);
			// Picking a combo entry, opening the list, or pressing Return in the box are the ways
			// the path box navigates.
			this.cbPath.DropDown += new EventHandler(cbPath_DropDown);
			this.cbPath.KeyUp += new KeyEventHandler(cbPath_KeyUp);
			this.cbPath.KeyDown += new KeyEventHandler(cbPath_KeyDown);
			
			
			//FolderView get all driver and sub directorys event handler
			Folder.GetAllDriveDele = new LControl.GetAllDriveDelegate(GetDrives);
			Folder.GetSubDirectoryDele = new LControl.GetSubDirectoryDelegate(GetSubDirectorys);
			
		}

		/// <summary>
		/// Replaces the designer's built-in Chinese captions with strings for the chosen culture.
		/// Groups[0] and Groups[1] rely on the group order set in InitializeComponent: file then
		/// folder for FileView, and Local then Removable for DriveView.
		/// </summary>
		private void InitLanguage()
		{
			DriveView.Groups[0].Header = LControl_Language.strDriveView_Fixed;
			DriveView.Groups[1].Header = LControl_Language.strDriveView_Removable;
			DriveName.Text = LControl_Language.strDriveView_Name;
			Drive_Type.Text = LControl_Language.strType;
			DriveTotalSize.Text = LControl_Language.strTotalSize;
			DriveTotalFreeSize.Text = LControl_Language.strTotalFreeSize;

			FileView.Groups[0].Header = LControl_Language.strFile;
			FileView.Groups[1].Header = LControl_Language.strFolder;
			FileName.Text = LControl_Language.strFileView_Name;
			FileKind.Text = LControl_Language.strType;
			FileSize.Text = LControl_Language.strFileView_Size;

			Menu_Copy.Text = LControl_Language.strMenu_Copy;
			Menu_CopyTo.Text = LControl_Language.strMenu_CopyTo;
			Menu_Cut.Text = LControl_Language.strMenu_Cut;
			Menu_MoveTo.Text = LControl_Language.strMenu_MoveTo;
			Menu_Paste.Text = LControl_Language.strMenu_Paste;
			Menu_Delete.Text = LControl_Language.strMenu_Delete;
			Menu_Refresh.Text = LControl_Language.strMenu_Refresh;
			Menu_NewFolder.Text = LControl_Language.strMenu_NewFolder;
			Menu_Rename.Text = LControl_Language.strMenu_Rename;
			Menu_Properties.Text = LControl_Language.strMenu_Properties;

			Btn_CopyTo.Text = LControl_Language.strTB_CopyTo;
			Btn_CopyTo.ToolTipText = LControl_Language.strTB_CopyTo;
			Btn_MoveTo.Text = LControl_Language.strTB_MoveTo;
			Btn_MoveTo.ToolTipText = LControl_Language.strTB_MoveTo;
			Btn_Upwards.Text = LControl_Language.strTB_Upward;
			Btn_Upwards.ToolTipText = LControl_Language.strTB_Upward;
			Btn_Delete.Text = LControl_Language.strTB_Delete;
			Btn_Delete.ToolTipText = LControl_Language.strTB_Delete;
			Btn_Refresh.Text = LControl_Language.strTB_Refresh;
			Btn_Refresh.ToolTipText = LControl_Language.strTB_Refresh;
			Open_Folder.Text = LControl_Language.strTB_Folder;
			Open_Folder.ToolTipText = LControl_Language.strTB_Folder;
			Btn_GoTo.Text = LControl_Language.strTB_GoTo;
			Btn_GoTo.ToolTipText = LControl_Language.strTB_GoTo;
			toolStripLabel1.Text = LControl_Language.strTB_Filter;
			toolStripLabel1.ToolTipText = LControl_Language.strTB_Filter;
			FilterOption.Text = LControl_Language.strTB_Property;
			FilterOption.ToolTipText = LControl_Language.strTB_Property;
			toolStripSplitButton1.Text = LControl_Language.strTB_View;
			toolStripSplitButton1.ToolTipText = LControl_Language.strTB_View;

			Menu_View_Details.Text = LControl_Language.strTM_Detail;
			Menu_View_List.Text = LControl_Language.strTM_List;
			Menu_View_Icon.Text = LControl_Language.strTM_Icon;
			Menu_View_Tile.Text = LControl_Language.strTM_Tile;
		}


		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed disposal goes through components, which owns the image lists and
			// context menus created with it.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region Component Designer generated code

        private System.Windows.Forms.ListView FileView;
        private System.Windows.Forms.ColumnHeader FileName;
        private System.Windows.Forms.ColumnHeader FileKind;
        private System.Windows.Forms.ColumnHeader FileSize;
        private System.Windows.Forms.ListView DriveView;
        private System.Windows.Forms.ColumnHeader DriveName;
        private System.Windows.Forms.ColumnHeader Drive_Type;
        private System.Windows.Forms.ColumnHeader DriveTotalSize;
        private System.Windows.Forms.ColumnHeader DriveTotalFreeSize;
        private System.Windows.Forms.ContextMenuStrip Menu_FileOpe;
        private System.Windows.Forms.ToolStripMenuItem Menu_NewFolder;
        protected System.Windows.Forms.ToolStripMenuItem Menu_Refresh;
        private System.Windows.Forms.ToolStripSeparator Menu_Separator1;
        protected System.Windows.Forms.ToolStripMenuItem Menu_Delete;
        protected System.Windows.Forms.ToolStripMenuItem Menu_CopyTo;
        protected System.Windows.Forms.ToolStripMenuItem Menu_MoveTo;
        private System.Windows.Forms.ToolStripMenuItem Menu_Cut;
        private System.Windows.Forms.ToolStripMenuItem Menu_Copy;
        private System.Windows.Forms.ToolStripMenuItem Menu_Paste;
        protected System.Windows.Forms.ToolStripButton Btn_Upwards;
        protected System.Windows.Forms.ToolStripButton Open_Folder;
        protected System.Windows.Forms.ToolStripButton Btn_MoveTo;
        protected System.Windows.Forms.ToolStripButton Btn_CopyTo;
        protected System.Windows.Forms.ToolStripButton Btn_Delete;
        protected System.Windows.Forms.ToolStripButton Btn_Refresh;
        private System.Windows.Forms.ToolStripMenuItem Menu_View_Icon;
        private System.Windows.Forms.ToolStripMenuItem Menu_View_List;
        private System.Windows.Forms.ToolStripMenuItem Menu_View_Details;
        private System.Windows.Forms.ToolStrip ToolBar;
        private System.Windows.Forms.ComboBoxEx cbPath;
        private System.Windows.Forms.ToolStripMenuItem Menu_cbPath_Copy;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        protected System.Windows.Forms.ToolStripLabel toolStripLabel1;
        protected System.Windows.Forms.ToolStripTextBox Filter;
        protected System.Windows.Forms.ToolStripButton FilterOption;
        protected System.Windows.Forms.ToolStripSplitButton toolStripSplitButton1;
        private System.Windows.Forms.Panel panel1;
        private FolderBrowser Folder;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        /// <summary>
        /// The match mode for the filter text (None for exact name, Wildcard, or RegularExp);
        /// FilterOption_Click updates it through the filter dialog.
        /// </summary>
        private CmpType CmpType;
        /// <summary>
        /// When true, the name filter is applied only to files; hidden folders are still dropped
        /// according to _ShowHiddenFile.
        /// </summary>
        private bool FileOnly;
        /// <summary>
        /// Items added by AddCustomFileOperationMenu; FileView_MouseUp enables or disables them
        /// together with the built-in file commands.
        /// </summary>
        private System.Collections.ArrayList FileOpeMenuList;
        /// <summary>
        /// The items last cut or copied. Null or empty until the first Cut or Copy, and Paste is
        /// disabled in that state.
        /// </summary>
        private ItemInfo[] FileList;
        /// <summary>
        /// Set by Cut and cleared by Copy; passed to the Paste hook so it can tell a move from a
        /// copy.
        /// </summary>
        private  bool IsCut;
        private bool _ShowHiddenFile;
        /// <summary>
        /// Computer when the root path is empty, meaning the root level shows the drive list;
        /// Folder otherwise.
        /// </summary>
        private LControl.NodeKind RootNodeKind;
        private System.Windows.Forms.ToolStripSplitButton Btn_GoTo;
        private System.Windows.Forms.ImageList Image16;
        private System.Windows.Forms.ImageList Image32;
        private System.Windows.Forms.ImageList Image48;
        private System.Windows.Forms.ToolStripMenuItem Menu_Rename;
        private System.Windows.Forms.ToolStripMenuItem Menu_View_Tile;
        private System.Windows.Forms.ToolStripMenuItem Menu_Properties;


		/// <summary>
		/// Builds the child controls and wires the designer events. The Controls.Add order at the
		/// end sets docking: later-added controls dock first. So the toolbar takes the top, the
		/// folder tree the left edge, the splitter sits beside it and panel1 fills the rest, while
		/// cbPath floats and is placed by ToolBar_Resize.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ListViewGroup listViewGroup1 = new System.Windows.Forms.ListViewGroup("文件", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup2 = new System.Windows.Forms.ListViewGroup("文件夹", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup3 = new System.Windows.Forms.ListViewGroup("硬盘", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup4 = new System.Windows.Forms.ListViewGroup("可移动存储设备", System.Windows.Forms.HorizontalAlignment.Left);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileBrowser));
			this.FileView = new System.Windows.Forms.ListView();
			this.FileName = new System.Windows.Forms.ColumnHeader();
			this.FileKind = new System.Windows.Forms.ColumnHeader();
			this.FileSize = new System.Windows.Forms.ColumnHeader();
			this.Image32 = new System.Windows.Forms.ImageList(this.components);
			this.Image16 = new System.Windows.Forms.ImageList(this.components);
			this.Image48 = new System.Windows.Forms.ImageList(this.components);
			this.DriveView = new System.Windows.Forms.ListView();
			this.DriveName = new System.Windows.Forms.ColumnHeader();
			this.Drive_Type = new System.Windows.Forms.ColumnHeader();
			this.DriveTotalSize = new System.Windows.Forms.ColumnHeader();
			this.DriveTotalFreeSize = new System.Windows.Forms.ColumnHeader();
			this.Menu_FileOpe = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.Menu_Refresh = new System.Windows.Forms.ToolStripMenuItem();
			this.Menu_NewFolder = new System.Windows.Forms.ToolStripMenuItem();
			this.Menu_Properties = new System.Windows.Forms.ToolStripMenuItem();
			this.Menu_Separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.Menu_Rename = new System.Windows.Forms.ToolStripMenuItem();
			this.Menu_Cut = new System.Windows.Forms.ToolStripMenuItem();
			this.Menu_Copy = new System.Windows.Forms.ToolStripMenuItem();
			this.Menu_Paste = new System.Windows.Forms.ToolStripMenuItem();
			this.Menu_Delete = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.Menu_CopyTo = new System.Windows.Forms.ToolStripMenuItem();
			this.Menu_MoveTo = new System.Windows.Forms.ToolStripMenuItem();
			this.Btn_Upwards = new System.Windows.Forms.ToolStripButton();
			this.Open_Folder = new System.Windows.Forms.ToolStripButton();
			this.Btn_MoveTo = new System.Windows.Forms.ToolStripButton();
			this.Btn_CopyTo = new System.Windows.Forms.ToolStripButton();
			this.Btn_Delete = new System.Windows.Forms.ToolStripButton();
			this.Btn_Refresh = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
			this.Filter = new System.Windows.Forms.ToolStripTextBox();
			this.FilterOption = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripSplitButton1 = new System.Windows.Forms.ToolStripSplitButton();
			this.Menu_View_Icon = new System.Windows.Forms.ToolStripMenuItem();
			this.Menu_View_List = new System.Windows.Forms.ToolStripMenuItem();
			this.Menu_View_Details = new System.Windows.Forms.ToolStripMenuItem();
			this.Menu_View_Tile = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolBar = new System.Windows.Forms.ToolStrip();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.Btn_GoTo = new System.Windows.Forms.ToolStripSplitButton();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.Menu_cbPath_Copy = new System.Windows.Forms.ToolStripMenuItem();
			this.panel1 = new System.Windows.Forms.Panel();
			this.Folder = new LControl.FolderBrowser();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.cbPath = new System.Windows.Forms.ComboBoxEx();
			this.Menu_FileOpe.SuspendLayout();
			this.ToolBar.SuspendLayout();
			this.contextMenuStrip1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// FileView
			// 
			this.FileView.AllowDrop = true;
			this.FileView.BackColor = System.Drawing.Color.White;
			this.FileView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.FileName,
            this.FileKind,
            this.FileSize});
			this.FileView.Dock = System.Windows.Forms.DockStyle.Fill;
			listViewGroup1.Header = "文件";
			listViewGroup1.Name = "Group_File";
			listViewGroup2.Header = "文件夹";
			listViewGroup2.Name = "Group_Folder";
			this.FileView.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            listViewGroup1,
            listViewGroup2});
			this.FileView.LabelEdit = true;
			this.FileView.LargeImageList = this.Image32;
			this.FileView.Location = new System.Drawing.Point(0, 0);
			this.FileView.Name = "FileView";
			this.FileView.Size = new System.Drawing.Size(360, 292);
			this.FileView.SmallImageList = this.Image16;
			this.FileView.TabIndex = 15;
			this.FileView.TileSize = new System.Drawing.Size(160, 60);
			this.FileView.UseCompatibleStateImageBehavior = false;
			this.FileView.View = System.Windows.Forms.View.Details;
			this.FileView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.FileView_AfterLabelEdit);
			// 
			// FileName
			// 
			this.FileName.Text = "文件名";
			this.FileName.Width = 150;
			// 
			// FileKind
			// 
			this.FileKind.Text = "类型";
			// 
			// FileSize
			// 
			this.FileSize.Text = "大小";
			this.FileSize.Width = 80;
			// 
			// Image32
			// 
			this.Image32.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.Image32.ImageSize = new System.Drawing.Size(32, 32);
			this.Image32.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// Image16
			// 
			this.Image16.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.Image16.ImageSize = new System.Drawing.Size(16, 16);
			this.Image16.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// Image48
			// 
			this.Image48.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.Image48.ImageSize = new System.Drawing.Size(48, 48);
			this.Image48.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// DriveView
			// 
			this.DriveView.AllowColumnReorder = true;
			this.DriveView.BackColor = System.Drawing.Color.White;
			this.DriveView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.DriveName,
            this.Drive_Type,
            this.DriveTotalSize,
            this.DriveTotalFreeSize});
			this.DriveView.Dock = System.Windows.Forms.DockStyle.Fill;
			listViewGroup3.Header = "硬盘";
			listViewGroup3.Name = "Local";
			listViewGroup4.Header = "可移动存储设备";
			listViewGroup4.Name = "Removable";
			this.DriveView.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            listViewGroup3,
            listViewGroup4});
			this.DriveView.LargeImageList = this.Image48;
			this.DriveView.Location = new System.Drawing.Point(0, 0);
			this.DriveView.Name = "DriveView";
			this.DriveView.Size = new System.Drawing.Size(360, 292);
			this.DriveView.SmallImageList = this.Image16;
			this.DriveView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.DriveView.TabIndex = 17;
			this.DriveView.TileSize = new System.Drawing.Size(160, 60);
			this.DriveView.UseCompatibleStateImageBehavior = false;
			this.DriveView.View = System.Windows.Forms.View.Tile;
			// 
			// DriveName
			// 
			this.DriveName.Text = "名称";
			this.DriveName.Width = 150;
			// 
			// Drive_Type
			// 
			this.Drive_Type.Text = "类型";
			this.Drive_Type.Width = 100;
			// 
			// DriveTotalSize
			// 
			this.DriveTotalSize.Text = "大小";
			this.DriveTotalSize.Width = 80;
			// 
			// DriveTotalFreeSize
			// 
			this.DriveTotalFreeSize.Text = "可用空间";
			this.DriveTotalFreeSize.Width = 80;
			// 
			// Menu_FileOpe
			// 
			this.Menu_FileOpe.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu_Refresh,
            this.Menu_NewFolder,
            this.Menu_Properties,
            this.Menu_Separator1,
            this.Menu_Rename,
            this.Menu_Cut,
            this.Menu_Copy,
            this.Menu_Paste,
            this.Menu_Delete,
            this.toolStripSeparator3,
            this.Menu_CopyTo,
            this.Menu_MoveTo});
			this.Menu_FileOpe.Name = "Menu_FileOpe";
			this.Menu_FileOpe.Size = new System.Drawing.Size(153, 258);
			// 
			// Menu_Refresh
			// 
			this.Menu_Refresh.Image = ((System.Drawing.Image)(resources.GetObject("Menu_Refresh.Image")));
			this.Menu_Refresh.ImageTransparentColor = System.Drawing.Color.White;
			this.Menu_Refresh.Name = "Menu_Refresh";
			this.Menu_Refresh.Size = new System.Drawing.Size(152, 22);
			this.Menu_Refresh.Text = "刷新";
			this.Menu_Refresh.Click += new System.EventHandler(this.Menu_Refresh_Click);
			// 
			// Menu_NewFolder
			// 
			this.Menu_NewFolder.Image = ((System.Drawing.Image)(resources.GetObject("Menu_NewFolder.Image")));
			this.Menu_NewFolder.ImageTransparentColor = System.Drawing.Color.White;
			this.Menu_NewFolder.Name = "Menu_NewFolder";
			this.Menu_NewFolder.Size = new System.Drawing.Size(152, 22);
			this.Menu_NewFolder.Text = "新建文件夹";
			this.Menu_NewFolder.Click += new System.EventHandler(this.Menu_NewFolder_Click);
			// 
			// Menu_Properties
			// 
			this.Menu_Properties.Image = ((System.Drawing.Image)(resources.GetObject("Menu_Properties.Image")));
			this.Menu_Properties.ImageTransparentColor = System.Drawing.Color.White;
			this.Menu_Properties.Name = "Menu_Properties";
			this.Menu_Properties.Size = new System.Drawing.Size(152, 22);
			this.Menu_Properties.Text = "属性";
			this.Menu_Properties.Click += new System.EventHandler(this.Menu_Properties_Click);
			// 
			// Menu_Separator1
			// 
			this.Menu_Separator1.Name = "Menu_Separator1";
			this.Menu_Separator1.Size = new System.Drawing.Size(149, 6);
			// 
			// Menu_Rename
			// 
			this.Menu_Rename.Name = "Menu_Rename";
			this.Menu_Rename.Size = new System.Drawing.Size(152, 22);
			this.Menu_Rename.Text = "重命名";
			this.Menu_Rename.Click += new System.EventHandler(this.Menu_Rename_Click);
			// 
			// Menu_Cut
			// 
			this.Menu_Cut.Image = ((System.Drawing.Image)(resources.GetObject("Menu_Cut.Image")));
			this.Menu_Cut.ImageTransparentColor = System.Drawing.Color.White;
			this.Menu_Cut.Name = "Menu_Cut";
			this.Menu_Cut.Size = new System.Drawing.Size(152, 22);
			this.Menu_Cut.Text = "剪切(&X)";
			this.Menu_Cut.Click += new System.EventHandler(this.Menu_Cut_Click);
			// 
			// Menu_Copy
			// 
			this.Menu_Copy.Image = ((System.Drawing.Image)(resources.GetObject("Menu_Copy.Image")));
			this.Menu_Copy.ImageTransparentColor = System.Drawing.Color.White;
			this.Menu_Copy.Name = "Menu_Copy";
			this.Menu_Copy.Size = new System.Drawing.Size(152, 22);
			this.Menu_Copy.Text = "复制(&C)";
			this.Menu_Copy.Click += new System.EventHandler(this.Menu_Copy_Click);
			// 
			// Menu_Paste
			// 
			this.Menu_Paste.Image = ((System.Drawing.Image)(resources.GetObject("Menu_Paste.Image")));
			this.Menu_Paste.ImageTransparentColor = System.Drawing.Color.White;
			this.Menu_Paste.Name = "Menu_Paste";
			this.Menu_Paste.Size = new System.Drawing.Size(152, 22);
			this.Menu_Paste.Text = "粘贴(&P)";
			this.Menu_Paste.Click += new System.EventHandler(this.Menu_Paste_Click);
			// 
			// Menu_Delete
			// 
			this.Menu_Delete.Image = ((System.Drawing.Image)(resources.GetObject("Menu_Delete.Image")));
			this.Menu_Delete.ImageTransparentColor = System.Drawing.Color.White;
			this.Menu_Delete.Name = "Menu_Delete";
			this.Menu_Delete.ShowShortcutKeys = false;
			this.Menu_Delete.Size = new System.Drawing.Size(152, 22);
			this.Menu_Delete.Text = "删除(&D)";
			this.Menu_Delete.Click += new System.EventHandler(this.Menu_Delete_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(149, 6);
			// 
			// Menu_CopyTo
			// 
			this.Menu_CopyTo.Image = ((System.Drawing.Image)(resources.GetObject("Menu_CopyTo.Image")));
			this.Menu_CopyTo.ImageTransparentColor = System.Drawing.Color.White;
			this.Menu_CopyTo.Name = "Menu_CopyTo";
			this.Menu_CopyTo.Size = new System.Drawing.Size(152, 22);
			this.Menu_CopyTo.Text = "复制到";
			this.Menu_CopyTo.Click += new System.EventHandler(this.Menu_CopyTo_Click);
			// 
			// Menu_MoveTo
			// 
			this.Menu_MoveTo.Image = ((System.Drawing.Image)(resources.GetObject("Menu_MoveTo.Image")));
			this.Menu_MoveTo.ImageTransparentColor = System.Drawing.Color.White;
			this.Menu_MoveTo.Name = "Menu_MoveTo";
			this.Menu_MoveTo.Size = new System.Drawing.Size(152, 22);
			this.Menu_MoveTo.Text = "剪切到";
			this.Menu_MoveTo.Click += new System.EventHandler(this.Menu_MoveTo_Click);
			// 
			// Btn_Upwards
			// 
			this.Btn_Upwards.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.Btn_Upwards.Enabled = false;
			this.Btn_Upwards.Image = ((System.Drawing.Image)(resources.GetObject("Btn_Upwards.Image")));
			this.Btn_Upwards.ImageTransparentColor = System.Drawing.Color.White;
			this.Btn_Upwards.Name = "Btn_Upwards";
			this.Btn_Upwards.Size = new System.Drawing.Size(23, 22);
			this.Btn_Upwards.ToolTipText = "LControlLanguage.strTB_Upward";
			this.Btn_Upwards.Click += new System.EventHandler(this.Btn_Upwards_Click);
			// 
			// Open_Folder
			// 
			this.Open_Folder.CheckOnClick = true;
			this.Open_Folder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.Open_Folder.Image = ((System.Drawing.Image)(resources.GetObject("Open_Folder.Image")));
			this.Open_Folder.ImageTransparentColor = System.Drawing.Color.White;
			this.Open_Folder.Name = "Open_Folder";
			this.Open_Folder.Size = new System.Drawing.Size(23, 22);
			this.Open_Folder.Text = "Btn_Filder";
			this.Open_Folder.ToolTipText = "文件夹";
			this.Open_Folder.Click += new System.EventHandler(this.Open_Folder_Click);
			// 
			// Btn_MoveTo
			// 
			this.Btn_MoveTo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.Btn_MoveTo.Enabled = false;
			this.Btn_MoveTo.Image = ((System.Drawing.Image)(resources.GetObject("Btn_MoveTo.Image")));
			this.Btn_MoveTo.ImageTransparentColor = System.Drawing.Color.White;
			this.Btn_MoveTo.Name = "Btn_MoveTo";
			this.Btn_MoveTo.Size = new System.Drawing.Size(23, 22);
			this.Btn_MoveTo.Text = "Btn_MoveTo";
			this.Btn_MoveTo.ToolTipText = "剪切到";
			this.Btn_MoveTo.Click += new System.EventHandler(this.Btn_MoveTo_Click);
			// 
			// Btn_CopyTo
			// 
			this.Btn_CopyTo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.Btn_CopyTo.Enabled = false;
			this.Btn_CopyTo.Image = ((System.Drawing.Image)(resources.GetObject("Btn_CopyTo.Image")));
			this.Btn_CopyTo.ImageTransparentColor = System.Drawing.Color.White;
			this.Btn_CopyTo.Name = "Btn_CopyTo";
			this.Btn_CopyTo.Size = new System.Drawing.Size(23, 22);
			this.Btn_CopyTo.Text = "Btn_CopyTo";
			this.Btn_CopyTo.ToolTipText = "复制到";
			this.Btn_CopyTo.Click += new System.EventHandler(this.Btn_CopyTo_Click);
			// 
			// Btn_Delete
			// 
			this.Btn_Delete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.Btn_Delete.Enabled = false;
			this.Btn_Delete.Image = ((System.Drawing.Image)(resources.GetObject("Btn_Delete.Image")));
			this.Btn_Delete.ImageTransparentColor = System.Drawing.Color.White;
			this.Btn_Delete.Name = "Btn_Delete";
			this.Btn_Delete.Size = new System.Drawing.Size(23, 22);
			this.Btn_Delete.Text = "Btn_Delete";
			this.Btn_Delete.Click += new System.EventHandler(this.Btn_Delete_Click);
			// 
			// Btn_Refresh
			// 
			this.Btn_Refresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.Btn_Refresh.Image = ((System.Drawing.Image)(resources.GetObject("Btn_Refresh.Image")));
			this.Btn_Refresh.ImageTransparentColor = System.Drawing.Color.White;
			this.Btn_Refresh.Name = "Btn_Refresh";
			this.Btn_Refresh.Size = new System.Drawing.Size(23, 22);
			this.Btn_Refresh.Text = "Btn_Refresh";
			this.Btn_Refresh.Click += new System.EventHandler(this.Btn_Refresh_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripLabel1
			// 
			this.toolStripLabel1.Name = "toolStripLabel1";
			this.toolStripLabel1.Size = new System.Drawing.Size(29, 22);
			this.toolStripLabel1.Text = "筛选";
			// 
			// Filter
			// 
			this.Filter.Name = "Filter";
			this.Filter.Size = new System.Drawing.Size(75, 25);
			// 
			// FilterOption
			// 
			this.FilterOption.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.FilterOption.Image = ((System.Drawing.Image)(resources.GetObject("FilterOption.Image")));
			this.FilterOption.ImageTransparentColor = System.Drawing.Color.White;
			this.FilterOption.Name = "FilterOption";
			this.FilterOption.Size = new System.Drawing.Size(23, 22);
			this.FilterOption.Click += new System.EventHandler(this.FilterOption_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripSplitButton1
			// 
			this.toolStripSplitButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripSplitButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu_View_Icon,
            this.Menu_View_List,
            this.Menu_View_Details,
            this.Menu_View_Tile});
			this.toolStripSplitButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSplitButton1.Image")));
			this.toolStripSplitButton1.ImageTransparentColor = System.Drawing.Color.White;
			this.toolStripSplitButton1.Name = "toolStripSplitButton1";
			this.toolStripSplitButton1.Size = new System.Drawing.Size(32, 22);
			this.toolStripSplitButton1.Text = "toolStripSplitButton1";
			this.toolStripSplitButton1.ToolTipText = "查看";
			// 
			// Menu_View_Icon
			// 
			this.Menu_View_Icon.BackColor = System.Drawing.SystemColors.Control;
			this.Menu_View_Icon.Image = ((System.Drawing.Image)(resources.GetObject("Menu_View_Icon.Image")));
			this.Menu_View_Icon.ImageTransparentColor = System.Drawing.Color.White;
			this.Menu_View_Icon.Name = "Menu_View_Icon";
			this.Menu_View_Icon.Size = new System.Drawing.Size(118, 22);
			this.Menu_View_Icon.Text = "图标";
			this.Menu_View_Icon.Click += new System.EventHandler(this.Menu_View_Icon_Click);
			// 
			// Menu_View_List
			// 
			this.Menu_View_List.Image = ((System.Drawing.Image)(resources.GetObject("Menu_View_List.Image")));
			this.Menu_View_List.ImageTransparentColor = System.Drawing.Color.White;
			this.Menu_View_List.Name = "Menu_View_List";
			this.Menu_View_List.Size = new System.Drawing.Size(118, 22);
			this.Menu_View_List.Text = "列表";
			this.Menu_View_List.Click += new System.EventHandler(this.Menu_View_List_Click);
			// 
			// Menu_View_Details
			// 
			this.Menu_View_Details.Image = ((System.Drawing.Image)(resources.GetObject("Menu_View_Details.Image")));
			this.Menu_View_Details.ImageTransparentColor = System.Drawing.Color.White;
			this.Menu_View_Details.Name = "Menu_View_Details";
			this.Menu_View_Details.Size = new System.Drawing.Size(118, 22);
			this.Menu_View_Details.Text = "详细信息";
			this.Menu_View_Details.Click += new System.EventHandler(this.Menu_View_Details_Click);
			// 
			// Menu_View_Tile
			// 
			this.Menu_View_Tile.Image = ((System.Drawing.Image)(resources.GetObject("Menu_View_Tile.Image")));
			this.Menu_View_Tile.ImageTransparentColor = System.Drawing.Color.White;
			this.Menu_View_Tile.Name = "Menu_View_Tile";
			this.Menu_View_Tile.Size = new System.Drawing.Size(118, 22);
			this.Menu_View_Tile.Text = "平铺";
			this.Menu_View_Tile.Click += new System.EventHandler(this.Menu_View_Tile_Click);
			// 
			// ToolBar
			// 
			this.ToolBar.AllowItemReorder = true;
			this.ToolBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.ToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.ToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Btn_Upwards,
            this.Open_Folder,
            this.Btn_MoveTo,
            this.Btn_CopyTo,
            this.Btn_Delete,
            this.Btn_Refresh,
            this.toolStripSeparator1,
            this.toolStripLabel1,
            this.Filter,
            this.FilterOption,
            this.toolStripSeparator2,
            this.toolStripSplitButton1,
            this.toolStripSeparator4,
            this.Btn_GoTo});
			this.ToolBar.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.ToolBar.Location = new System.Drawing.Point(0, 0);
			this.ToolBar.Name = "toolStrip1";
			this.ToolBar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.ToolBar.Size = new System.Drawing.Size(494, 25);
			this.ToolBar.Stretch = true;
			this.ToolBar.TabIndex = 7;
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
			// 
			// Btn_GoTo
			// 
			this.Btn_GoTo.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.Btn_GoTo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.Btn_GoTo.Image = ((System.Drawing.Image)(resources.GetObject("Btn_GoTo.Image")));
			this.Btn_GoTo.ImageTransparentColor = System.Drawing.Color.White;
			this.Btn_GoTo.Name = "Btn_GoTo";
			this.Btn_GoTo.Size = new System.Drawing.Size(32, 22);
			this.Btn_GoTo.Text = "toolStripSplitButton2";
			this.Btn_GoTo.ButtonClick += new System.EventHandler(this.Btn_GoTo_ButtonClick);
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu_cbPath_Copy});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(95, 26);
			// 
			// Menu_cbPath_Copy
			// 
			this.Menu_cbPath_Copy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.Menu_cbPath_Copy.Name = "Menu_cbPath_Copy";
			this.Menu_cbPath_Copy.Size = new System.Drawing.Size(94, 22);
			this.Menu_cbPath_Copy.Text = "复制";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.FileView);
			this.panel1.Controls.Add(this.DriveView);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(134, 25);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(360, 292);
			this.panel1.TabIndex = 19;
			// 
			// Folder
			// 
			this.Folder.Dock = System.Windows.Forms.DockStyle.Left;
			this.Folder.Location = new System.Drawing.Point(0, 25);
			this.Folder.Name = "Folder";
			this.Folder.RootPath = "";
			this.Folder.RootText = "";
			this.Folder.SelectedPath = "";
			this.Folder.ShowHiddenDir = false;
			this.Folder.Size = new System.Drawing.Size(131, 292);
			this.Folder.TabIndex = 20;
			this.Folder.Visible = false;
			this.Folder.AfterSelect += new LControl.AfterSelectEventHandler(this.Folder_AfterSelect);
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(131, 25);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 292);
			this.splitter1.TabIndex = 21;
			this.splitter1.TabStop = false;
			this.splitter1.Visible = false;
			// 
			// cbPath
			// 
			this.cbPath.BackColor = System.Drawing.SystemColors.Window;
			this.cbPath.DisableMouseWheel = true;
			this.cbPath.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cbPath.DropDownHeight = 320;
			this.cbPath.FormattingEnabled = true;
			this.cbPath.ImageList = this.Image16;
			this.cbPath.IntegralHeight = false;
			this.cbPath.Location = new System.Drawing.Point(376, 1);
			this.cbPath.MaxDropDownItems = 24;
			this.cbPath.Name = "cbPath";
			this.cbPath.Size = new System.Drawing.Size(80, 22);
			this.cbPath.TabIndex = 18;
			this.cbPath.SelectedIndexChanged += new System.EventHandler(this.cbPath_SelectedIndexChanged);
			// 
			// FileBrowser
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.Folder);
			this.Controls.Add(this.cbPath);
			this.Controls.Add(this.ToolBar);
			this.Name = "FileBrowser";
			this.Size = new System.Drawing.Size(494, 317);
			this.Menu_FileOpe.ResumeLayout(false);
			this.ToolBar.ResumeLayout(false);
			this.ToolBar.PerformLayout();
			this.contextMenuStrip1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
        #region Event
        /// <summary>
        /// 更改选定的路径时发生
        /// </summary>
        [Category("行为")]
        [Description("更改选定的路径时发生")]
        [Browsable(true)]
        public event FileDoubleClickDele FileDoubleClick;
        #endregion
		/// <summary>
		/// Cleared by SetcbPathText so that writing the combo text from code does not navigate
		/// again through cbPath_SelectedIndexChanged.
		/// </summary>
		private bool HandleSelIndexChanged = true;
		/// <summary>
		/// Cleared while this control sets Folder.SelectedPath itself, so Folder_AfterSelect does
		/// not turn that into another navigation.
		/// </summary>
		private bool HandleFolderAfterSelect = true;
		private string _RootText = "";
		/// <summary>
		/// An empty root path stands for the computer level, where the drive list is shown.
		/// </summary>
		private LPath _RootPath = new LPath("");
		/// <summary>
		/// Before the control is created, the CurrentPath setter only stores the path here; OnLoad
		/// applies it later.
		/// </summary>
		private string _CurrentPath = "";

		#region FileView & DriveView Event
		/// <summary>
		/// Use for Del internal file(not copy)
		/// </summary>
		private void FileView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// The Delete key removes the selection through the Delete hook. The selected infos are
			// gathered into a new array first, because the refresh afterwards clears and rebuilds
			// FileView.Items.
			if(e.KeyCode == Keys.Delete)
			{
				ItemInfo[] Files = new ItemInfo[FileView.SelectedItems.Count];
				int count = 0;
			
				foreach(ListViewItem li in FileView.SelectedItems)
				{
					Files[count++] = new ItemInfo((ItemInfo)li.Tag);
				}
			
				try
				{
					Delete(Files);
					RefreshCurrentDirectory();
				}
				catch(Exception a)
				{
					MessageBox.Show(this,a.Message,LControl_Language.strErrCap);
				}
			}
		}

		/// <summary>
		/// The four view menu items change whichever list is visible; after DisplayFiles only one
		/// of the two is.
		/// </summary>
		private void Menu_View_Icon_Click(object sender, System.EventArgs e)
		{
			if(FileView.Visible == true)
				FolderViewMode = View.LargeIcon;
			if(DriveView.Visible == true)
				DriveViewMode = View.LargeIcon;
		}

		private void Menu_View_List_Click(object sender, System.EventArgs e)
		{
			if(FileView.Visible == true)
				FolderViewMode = View.List;
			if(DriveView.Visible == true)
				DriveViewMode = View.List;
		}

		private void Menu_View_Details_Click(object sender, System.EventArgs e)
		{
			if(FileView.Visible == true)
				FolderViewMode = View.Details;
			if(DriveView.Visible == true)
				DriveViewMode = View.Details;
		}

		private void Menu_View_Tile_Click(object sender, System.EventArgs e)
		{
			if(FileView.Visible == true)
				FolderViewMode = View.Tile;
			if(DriveView.Visible == true)
				DriveViewMode = View.Tile;
		}

		/// <summary>
		/// The new order is the opposite of the current comparer's order, whatever column is
		/// clicked. For example, after an ascending sort on Name, a first click on Size sorts Size
		/// descending.
		/// </summary>
		private void FileView_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			try
			{
				if(((FileViewItemCompare)FileView.ListViewItemSorter).Sorting == SortOrder.Ascending)
				{
					FileView.ListViewItemSorter = new FileViewItemCompare(e.Column,SortOrder.Descending);
				}
				else
				{
					FileView.ListViewItemSorter = new FileViewItemCompare(e.Column,SortOrder.Ascending);
				}

				// Switching groups off and on again lays the grouped items out anew under the new
				// sorter.
				FileView.ShowGroups = false;
				FileView.ShowGroups = true;
			}
			catch(Exception a)
			{
				MessageBox.Show(this,a.Message,LControl_Language.strErrCap);
			}
		}

		/// <summary>
		/// A double-clicked folder becomes the current path. A double-clicked file goes first to
		/// the OnFileDoubleClick hook and then to any FileDoubleClick subscribers. Errors from
		/// either are shown in a message box.
		/// </summary>
		private void FileView_DoubleClick(object sender, System.EventArgs e)
		{
            if (this.FileView.FocusedItem != null)
            {
                try
                {
                    ItemInfo ii = (ItemInfo)this.FileView.FocusedItem.Tag;

                    if (ii.Type == FileType.Folder)
                    {
                        CurrentPath = ((LDirectoryInfo)ii.Info).FullName;
                    }
                    else
                    {
                        this.OnFileDoubleClick((LFileInfo)((ItemInfo)this.FileView.FocusedItem.Tag).Info);
                        if (FileDoubleClick != null)
                        {
                            this.FileDoubleClick(this, new FileDoubleClickArgs((LFileInfo)((ItemInfo)this.FileView.FocusedItem.Tag).Info));
                        }
                    }
                }
                catch (Exception a)
                {
                    MessageBox.Show(this, a.Message, LControl_Language.strErr1);
                }
            }
		}

			  
		/// <summary>
		/// Runs for every mouse button: the Copy To, Move To and Delete buttons follow whether
		/// anything is selected. A right click also sets the context menu items the same way and
		/// opens the menu at the pointer.
		/// </summary>
		private void FileView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{  
			if(FileView.SelectedItems.Count != 0)
			{
				Btn_CopyTo.Enabled = true;
				Btn_MoveTo.Enabled = true;
				Btn_Delete.Enabled = true;
			}
			else
			{
				Btn_CopyTo.Enabled = false;
				Btn_MoveTo.Enabled = false;
				Btn_Delete.Enabled = false;
			}

			if(e.Button == MouseButtons.Right)
			{
				if(FileView.SelectedItems.Count == 0)
				{
					Menu_CopyTo.Enabled = false;
					Menu_MoveTo.Enabled = false;
					Menu_Delete.Enabled = false;
					Menu_Copy.Enabled = false;
					Menu_Cut.Enabled = false;
					Menu_Rename.Enabled = false;
					Menu_Properties.Enabled = false;

					foreach(ToolStripItem i in FileOpeMenuList)
					{
						i.Enabled = false;
					}
				}
				else
				{
					Menu_CopyTo.Enabled = true;
					Menu_MoveTo.Enabled = true;
					Menu_Delete.Enabled = true;
					Menu_Copy.Enabled = true;
					Menu_Cut.Enabled = true;
					Menu_Rename.Enabled = true;
					Menu_Properties.Enabled = true;
					foreach(ToolStripItem i in FileOpeMenuList)
					{
						i.Enabled = true;
					}
				}

				
				// Paste depends only on the stored cut or copy list, not on the current selection.
				if(FileList == null || FileList.Length == 0)
				{
					Menu_Paste.Enabled = false;
				}
				else
				{
					Menu_Paste.Enabled = true;
				}

				
				// The mouse position is relative to FileView, so it is converted to screen
				// coordinates before the menu is shown.
				Point p = FileView.PointToScreen(new Point(e.X,e.Y));
				Menu_FileOpe.Show(p.X,p.Y);
			}
		}


		private void FileView_DragOver(object sender, DragEventArgs e)
		{
			if(e.Data.GetDataPresent("FileDrop"))
			{
				e.Effect = DragDropEffects.Copy;
			}
			
		}

		private void FileView_DragLeave(object sender, System.EventArgs e)
		{
			
		}

		/// <summary>
		/// The file drop data is an array of full paths, which go unchanged to the DrapFiles hook.
		/// </summary>
		private void FileView_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if(e.Data.GetDataPresent("FileDrop"))
			{
				try
				{
					string[] filenames = (string[])e.Data.GetData("FileDrop");
					DrapFiles(filenames);
					RefreshCurrentDirectory();
				}
				catch(Exception a)
				{
					MessageBox.Show(this,a.Message,LControl_Language.strFolder);
				}
			}
		}


		/// <summary>
		/// Drive items are named with the two-character drive, such as "C:", in DisplayFiles, so
		/// the backslash here turns that into the root path "C:\".
		/// </summary>
		private void DriveView_DoubleClick(object sender, System.EventArgs e)
		{
			if(DriveView.FocusedItem != null)
			{
				try
				{
					string name = DriveView.FocusedItem.Name + @"\";
					CurrentPath = name;
				}
				catch(Exception a)
				{
					MessageBox.Show(this,a.Message,LControl_Language.strErr1);
				}
			}
		}

		/// <summary>
		/// This works like the FileView column click: the direction flips from the comparer's
		/// current order, not per column.
		/// </summary>
		private void DriveView_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			if(((DriveViewComparer)DriveView.ListViewItemSorter).Sorting == SortOrder.Ascending)
			{
				DriveView.ListViewItemSorter = new DriveViewComparer(e.Column,SortOrder.Descending);
			}
			else
			{
				DriveView.ListViewItemSorter = new DriveViewComparer(e.Column,SortOrder.Ascending);
			}

			DriveView.ShowGroups = false;
			DriveView.ShowGroups = true;

		}

		#endregion

		#region Toolbox Event
		private void Btn_Upwards_Click(object sender, System.EventArgs e)
		{	

			try
			{
				Upward();
			}
			catch(Exception a)
			{
				MessageBox.Show(this,a.Message,LControl_Language.strErrCap);
			}
		}


		/// <summary>
		/// CheckOnClick has already flipped Checked when Click runs. Showing the tree also syncs
		/// its selection to the current path; the flag stays cleared during that so the sync does
		/// not navigate. The flag is set back even on error, because the catch does not rethrow.
		/// </summary>
		private void Open_Folder_Click(object sender, System.EventArgs e)
		{
			HandleFolderAfterSelect = false;
			try
			{
				if(Open_Folder.Checked)
				{
					splitter1.Visible = true;
					Folder.Visible = true;
					Folder.SelectedPath = _CurrentPath;
				}
				else
				{
					Folder.Visible = false;
					splitter1.Visible = false;
				}
			}
			catch(Exception a)
			{
				MessageBox.Show(this,a.Message,LControl_Language.strErr1);
			}
			HandleFolderAfterSelect = true;
		}

		/// <summary>
		/// The new folder's path is the current path plus a backslash plus the typed name. For
		/// example, "D:\Data" and "New" give "D:\Data\New".
		/// </summary>
		private void Menu_NewFolder_Click(object sender, System.EventArgs e)
		{
			FolderNameDialog dlg = new FolderNameDialog();
			if(dlg.ShowDialog(this) == DialogResult.OK)
			{
				try
				{
					CreateDirectory(_CurrentPath + "\\" + dlg.FolderName);
					RefreshCurrentDirectory();
				}
				catch(Exception a)
				{
					MessageBox.Show(this,a.Message,LControl_Language.strErrCap);
				}
			}
		}

		/// <summary>
		/// Cut only records the selection and sets IsCut; nothing changes on disk until Paste calls
		/// the hook.
		/// </summary>
		private void Menu_Cut_Click(object sender, System.EventArgs e)
		{
			FileList = new ItemInfo[FileView.SelectedItems.Count];

			int count = 0;

			foreach(ListViewItem li in FileView.SelectedItems)
			{
				FileList[count++] = new ItemInfo((ItemInfo)li.Tag);
			}

			IsCut = true;
		}

		/// <summary>
		/// Copy records the selection like Cut but clears IsCut, so a later Paste is handed a copy
		/// request.
		/// </summary>
		private void Menu_Copy_Click(object sender, System.EventArgs e)
		{
			FileList = new ItemInfo[FileView.SelectedItems.Count];

			int count = 0;

			foreach(ListViewItem li in FileView.SelectedItems)
			{
				FileList[count++] = new ItemInfo((ItemInfo)li.Tag);
			}

			IsCut = false;
		}

		/// <summary>
		/// FileList is left as it is after the paste, so Paste stays enabled for the same items.
		/// </summary>
		private void Menu_Paste_Click(object sender, System.EventArgs e)
		{
			Paste(FileList,_CurrentPath,IsCut);
		}

		/// <summary>
		/// cbPath sits over the toolbar between toolStripSeparator4 and the right-aligned Go To
		/// button, and is shown only when the gap is at least 25 pixels. For example, a separator
		/// right edge of 300 and a button left edge of 460 give Left 301 and Width 158.
		/// </summary>
		private void ToolBar_Resize(object sender, System.EventArgs e)
		{
			Rectangle goToBounds = Btn_GoTo.Bounds;
			if(goToBounds.Left - toolStripSeparator4.Bounds.Right >= 25)
			{
				cbPath.Left = toolStripSeparator4.Bounds.Right + 1;
				cbPath.Width = Btn_GoTo.Bounds.Left - toolStripSeparator4.Bounds.Right - 2;
				cbPath.Visible = true;
			}
			else
			{
				cbPath.Visible = false;
			}
		}

		/// <summary>
		/// The dialog starts from the current mode and file-only setting and writes them back
		/// through the ref parameters; the listing is then rebuilt with them.
		/// </summary>
		private void FilterOption_Click(object sender, System.EventArgs e)
		{
			Filter filter = new Filter(CmpType,FileOnly);

			filter.GetFilterOption(this,ref this.CmpType,ref this.FileOnly);

			RefreshCurrentDirectory();
		}
		
		private void Filter_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			try
			{
				if(e.KeyCode == Keys.Return)
				{
					e.Handled = true;
					this.RefreshCurrentDirectory();
				}
				
			}
			catch(Exception a)
			{
				MessageBox.Show(this,a.Message,LControl_Language.strErrCap);
			}

		}
		private void Filter_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Return)
			{
				e.Handled = true;
				e.SuppressKeyPress = true;				
			}

		}


		/// <summary>
		/// Climbs from the current path one level at a time while _RootPath.IsParent accepts the
		/// path, trying to navigate to each level in turn. A level that cannot be listed is skipped
		/// and the climb goes on. Once the path is no longer accepted under the root, it throws
		/// strRefreshErr.
		/// </summary>
		private void Upward()
		{	
			LPath path = new LPath(_CurrentPath);
			while(true)
			{
				if(_RootPath.IsParent(path))
				{
					path.Upward();

					try
					{
						CurrentPath = path.Path;
					}
					catch(Exception)
					{
						continue;
					}
					break;
				}
				else
				{
					throw new System.Exception(LControl_Language.strRefreshErr);
				}
			}
		}


		/// <summary>
		/// After a move the folder is relisted, since moved items may have left it.
		/// </summary>
		private void Btn_MoveTo_Click(object sender, System.EventArgs e)
		{
			ItemInfo[] Files = new ItemInfo[FileView.SelectedItems.Count];

			int count = 0;

			foreach(ListViewItem li in FileView.SelectedItems)
			{
				Files[count++] = new ItemInfo((ItemInfo)li.Tag);
			}

			//files moved may be files or folders

			MoveTo(Files);

			RefreshCurrentDirectory();
		}

		private void Btn_CopyTo_Click(object sender, System.EventArgs e)
		{
			ItemInfo[] Files = new ItemInfo[FileView.SelectedItems.Count];
			
			int count = 0;
			
			foreach(ListViewItem li in FileView.SelectedItems)
			{
				Files[count++] = new ItemInfo((ItemInfo)li.Tag);
			}

			//files copied may be files or folders

			CopyTo(Files);
		}

		private void Btn_Delete_Click(object sender, System.EventArgs e)
		{
			ItemInfo[] Files = new ItemInfo[FileView.SelectedItems.Count];
			
			int count = 0;
			
			foreach(ListViewItem li in FileView.SelectedItems)
			{
				Files[count++] = new ItemInfo((ItemInfo)li.Tag);
			}
			
			try
			{
				//files deleted may be files or folders

				Delete(Files);
				RefreshCurrentDirectory();
			}
			catch(Exception a)
			{
				MessageBox.Show(this,a.Message,LControl_Language.strErrCap);
			}
		}

		/// <summary>
		/// The clicked custom item is passed on as sender, so one CustomOperation override can tell
		/// the custom commands apart.
		/// </summary>
		private void Menu_Custom_Click(object sender, System.EventArgs e)
		{
			ItemInfo[] Files = new ItemInfo[FileView.SelectedItems.Count];
			
			int count = 0;
			
			foreach(ListViewItem li in FileView.SelectedItems)
			{
				Files[count++] = new ItemInfo((ItemInfo)li.Tag);
			}

			CustomOperation(sender,Files);
		}

		private void Menu_CopyTo_Click(object sender, System.EventArgs e)
		{
			ItemInfo[] Files = new ItemInfo[FileView.SelectedItems.Count];
			
			int count = 0;
			
			foreach(ListViewItem li in FileView.SelectedItems)
			{
				Files[count++] = new ItemInfo((ItemInfo)li.Tag);
			}

			//files copied may be files or folders

			CopyTo(Files);
		}

		private void Menu_MoveTo_Click(object sender, System.EventArgs e)
		{
			ItemInfo[] Files = new ItemInfo[FileView.SelectedItems.Count];

			int count = 0;

			foreach(ListViewItem li in FileView.SelectedItems)
			{
				Files[count++] = new ItemInfo((ItemInfo)li.Tag);
			}

			//files moved may be files or folders

			MoveTo(Files);

			RefreshCurrentDirectory();

		}

		private void Menu_Delete_Click(object sender, System.EventArgs e)
		{
			ItemInfo[] Files = new ItemInfo[FileView.SelectedItems.Count];
			
			int count = 0;
			
			foreach(ListViewItem li in FileView.SelectedItems)
			{
				Files[count++] = new ItemInfo((ItemInfo)li.Tag);
			}
			
			try
			{
				//files deleted may be files or folders

				Delete(Files);
				RefreshCurrentDirectory();
			}
			catch(Exception a)
			{
				MessageBox.Show(this,a.Message,LControl_Language.strErrCap);
			}
		}

		private void Menu_Refresh_Click(object sender, System.EventArgs e)
		{
			try
			{
				RefreshCurrentDirectory();
			}
			catch(Exception a)
			{
				MessageBox.Show(this,a.Message,LControl_Language.strErrCap);
			}
		}

		private void Btn_Refresh_Click(object sender, System.EventArgs e)
		{
			try
			{
				RefreshCurrentDirectory();
			}
			catch(Exception a)
			{
				MessageBox.Show(this,a.Message,LControl_Language.strErrCap);
			}
		}
		#endregion


		#region ComboBox
		/// <summary>
		/// Rebuilds the drop-down as an indented trail. The root comes first at indent 0, then each
		/// drive or root subfolder at 10. Under the entry that matches the current path, each
		/// deeper node follows, 10 further in. Any exception is swallowed, which can leave the list
		/// only partly filled.
		/// </summary>
		private void RefreshDropDownList()
		{
			try
			{
				// clean list
				cbPath.Items.Clear();


				//add Root
				if(RootNodeKind == NodeKind.Computer)
				{
					cbPath.Items.Add(new System.Windows.Forms.ComboBoxExItem(0,_RootText,_RootPath.Path,3,_RootPath.Path));
					
					//add path
					LPath path = new LPath(_CurrentPath);
					LPathNode[] Nodes = path.Nodes;


					LDriveInfo[] di;
					GetDrives(out di);

					foreach(LDriveInfo d in di)
					{
						// d.Name.Remove(2) keeps the drive letter and colon, so "C:\" is shown as
						// the volume label followed by "(C:)".
						cbPath.Items.Add(new ComboBoxExItem(10,d.VolumeLabel + "(" + d.Name.Remove(2) + ")",d.Name,2,d.Name));
                        int indent;
						// The drive is matched against the first node of the current path,
						// ignoring case. For "C:\a\b" with nodes C:, a and b, entries a and b
						// follow drive C at indents 20 and 30.
						if( Nodes.Length > 0 && String.Compare(d.Name.Remove(2),Nodes[0].Value,true) == 0 )
						{
							indent = 20;
							for(int i=1;i<Nodes.Length;i++)
							{
								cbPath.Items.Add(new ComboBoxExItem(indent,Nodes[i].Value,Nodes[i].FullPath,1,Nodes[i].FullPath));
								indent += 10;
							}
						}
					}

				}
				else
				{
					cbPath.Items.Add(new System.Windows.Forms.ComboBoxExItem(0,_RootText,_RootPath.Path,1,_RootPath.Path));

					//add path
					LPath path = new LPath(_CurrentPath);
					LPathNode[] Nodes = path.Nodes;


					LDirectoryInfo[] dirs;
					GetSubDirectorys(_RootPath.Path,out dirs);

                    if (dirs != null)
		            {
			            foreach(LDirectoryInfo dr in dirs)
			            {
                            cbPath.Items.Add(new ComboBoxExItem(10,dr.Name,dr.FullName,1,dr.FullName));
                            
                            int indent;

                            // The entry is matched against the path node just past the root's
                            // length, ignoring case; only that subfolder is expanded with the
                            // remaining nodes.
                            if( Nodes.Length > _RootPath.Length && String.Compare(dr.Name,Nodes[_RootPath.Length].Value,true) == 0 )
                            {
                                indent = 20; 
						
                                for(int i=_RootPath.Length+1;i<Nodes.Length;i++)
                                {
                                    cbPath.Items.Add(new ComboBoxExItem(indent,Nodes[i].Value,Nodes[i].FullPath,1,Nodes[i].FullPath));
                                    indent += 10;
                                }
                            }
			            }
		            }
				}

				
			}
			catch(Exception)
			{
				
			}
		}

        /// <summary>
        /// The Go To button navigates to whatever text is in the path box, typed or picked.
        /// </summary>
        private void Btn_GoTo_ButtonClick(object sender, System.EventArgs e)
        {
            try
            {
                this.CurrentPath = this.cbPath.Text;
            }
            catch (Exception a)
            {
                MessageBox.Show(this, a.Message, LControl_Language.strErr1);
            }
        }


		/// <summary>
		/// Picking an entry navigates to the path stored in its Tag, unless SetcbPathText is
		/// running.
		/// </summary>
		private void cbPath_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(HandleSelIndexChanged == true && cbPath.SelectedItem != null)
			{
				try
				{
					CurrentPath = (string)((ComboBoxExItem)cbPath.SelectedItem).Tag;
				}
				catch(Exception a)
				{
					MessageBox.Show(this,a.Message,LControl_Language.strErr1);
				}
				
			}
		}
		
		private void cbPath_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			
		}

		/// <summary>
		/// The list is rebuilt each time it opens, so it reflects the current path and drives at
		/// that moment.
		/// </summary>
		private void cbPath_DropDown(object sender, System.EventArgs e)
		{		
			try
			{
				RefreshDropDownList();
			}
			catch(Exception a)
			{
				MessageBox.Show(this,a.Message,LControl_Language.strErrCap);
			}
		}

		/// <summary>
		/// Return in the path box navigates to the typed text; the KeyDown handler below has
		/// already stopped the key press.
		/// </summary>
		private void cbPath_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Return)
			{
				e.Handled = true;
				e.SuppressKeyPress = true;

				try
				{
					CurrentPath = cbPath.Text;
				}
				catch(Exception a)
				{
					MessageBox.Show(this,a.Message,LControl_Language.strErrCap);
				}
			}
		}
		

		private void cbPath_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Return)
			{
				e.Handled = true;
				e.SuppressKeyPress = true;
				
			
			}
		}
        #endregion
		#region core method
		/// <summary>
		/// Writing the text can change the combo selection, so the guard flag is cleared around it.
		/// The flag is always restored, because exceptions are swallowed here.
		/// </summary>
		private void SetcbPathText(string text)
		{
			HandleSelIndexChanged = false;
			try
			{
				this.cbPath.Text = text;
			}
			catch(Exception)
			{
				// ignore any eception.
			}
			HandleSelIndexChanged = true;
		}



		/// <summary>
		/// The listing is built first, so _CurrentPath changes only after it succeeds. On failure
		/// the box shows the old path again and the exception goes to the caller. The Up button is
		/// enabled only while the new path lies under the root.
		/// </summary>
		private void SetCurrentPath(NodeKind kind,LPath rPath,LPath Path)
		{
			try
			{
				DisplayFiles(kind,rPath,Path);
				_CurrentPath = Path.Path;

				SetcbPathText(_CurrentPath);

				HandleFolderAfterSelect = false;
				if(Folder.Visible)
					Folder.SelectedPath = _CurrentPath;
				HandleFolderAfterSelect = true;

				if(rPath.IsParent(Path))
				{
					Btn_Upwards.Enabled = true;
				}
				else
				{
					Btn_Upwards.Enabled = false;
				}
		
			}
			catch(Exception )
			{
				SetcbPathText(_CurrentPath);
				throw ;
			}
			
		}


		/// <summary>
		/// Chooses between three cases. The computer root itself shows the drive list; a path equal
		/// to or under the root shows its folders and then its files; any other path throws
		/// PathNotFoundException.
		/// </summary>
		private void DisplayFiles(NodeKind kind,LPath rPath,LPath Path)
		{

			//display all drive
          	if(kind == NodeKind.Computer && Path == rPath)
			{
				try 
				{
					LDriveInfo[] di;
					GetDrives(out di);
                    DriveView.Visible = true;
                    FileView.Visible = false;
                    DriveView.Items.Clear();

                    string[] str = new string[4];
                    string Group = "";

                    foreach (LDriveInfo d in di)
                    {

                        str[0] = d.VolumeLabel + " (" + d.Name.Remove(2) + ")";
                        str[1] = LDriveInfo.DriveTypeToString(d.DriveType);
                        if (d.DriveType == DriveType.Fixed)
                        {
                            // Byte counts are divided by 1024³ and shown with up to two decimals.
                            // For example, 500107862016 bytes becomes "465.76 GB". Only fixed
                            // drives get sizes; every other drive type goes to the Removable group
                            // with the size columns left blank.
                            decimal size = (decimal)d.TotalSize / (1024 * 1024 * 1024);
                            str[2] = size.ToString("##0.0#") + " GB";

                            size = (decimal)d.TotalFreeSpace / (1024 * 1024 * 1024);
                            str[3] = size.ToString("##0.0#") + " GB";

                            Group = "Local";

                        }
                        else
                        {
                            str[2] = "";
                            str[3] = "";

                            Group = "Removable";
                        }

                        ListViewItem li = null;
                        // Tile view items carry only the name, while the other views get all four
                        // columns.
                        if (DriveView.View != View.Tile)
                        {
                            li = new ListViewItem(str, DriveView.Groups[Group]);
                        }
                        else
                        {
                            li = new ListViewItem(str[0], DriveView.Groups[Group]);
                        }
                        li.ImageIndex = 2;
                        li.Tag = d;
                        // The name is shortened after the drive was stored as the item's Tag, so
                        // the item key is "C:" and the double-click handler adds the backslash.
                        d.Name = d.Name.Remove(2);
                        li.Name = d.Name;
                        DriveView.Items.Add(li);

                    }


				}
				catch(Exception )
				{		
					throw;
				}
				
			}
			else if(Path == rPath || rPath.IsParent(Path))
			{
				try 
				{
					//folder and file
					LDirectoryInfo[] dis;
					LFileInfo[] fis;
					// The hook receives the filter text, but entries are still filtered again
					// below.
					GetDirectionsAndFiles(Path.Path,Filter.Text,out dis,out fis);

					FileView.Visible = true;
					DriveView.Visible = false;

					string[] str = new string[3];

					FileView.Items.Clear();

					FileView.SuspendLayout();
                    
					//first folder
					if(dis != null)
					{
						foreach(LDirectoryInfo di in dis)
						{
							// When _ShowHiddenFile is false, a hidden folder is dropped whatever
							// the filter. The name test applies to folders only when the filter is
							// non-empty and FileOnly is false. None means an exact, case-sensitive
							// name match.
							bool display = true;
							try
							{
							  //filter
							  if(Filter.Text != "" && FileOnly == false &&
                                (
								  (CmpType == LControl.CmpType.None && di.Name != Filter.Text ) ||
								  (CmpType == LControl.CmpType.Wildcard && !Wildcard.CompareString(di.Name,Filter.Text)) ||
								  ( CmpType == LControl.CmpType.RegularExp && !Regex.IsMatch(di.Name,Filter.Text)) 
                                  )
								  ||
								  (_ShowHiddenFile == false && (di.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
								  )
							  {
								display = false;
							  } 
							   else
							  {
								display = true;
							  }
							}
							catch(Exception )
							{
								// An invalid regular expression matches nothing.
								display = false;
							}

							if(display == true)
							{
								ListViewItem li = null;
								if(FileView.View != View.Tile)
								{
									str[0] = di.Name;
									str[1] = LControl_Language.strFolder;
									str[2] = "";
									li = new ListViewItem(str,FileView.Groups[1]);
								}
								else
								{
									li = new ListViewItem(di.Name,FileView.Groups[1]);
								}
								
								li.ImageIndex = 1;
								li.Tag = new ItemInfo(FileType.Folder, di);
								li.Name = di.Name;
								FileView.Items.Add(li);
							}
						}
					}


					//second file
					if(fis != null)
					{
						foreach(LFileInfo fi in fis)
						{
							// Files always go through the name test when the filter is non-empty.
							// For example, Wildcard mode with "*.txt" keeps "a.txt" and drops
							// "a.log".
							bool display = true;
							try
							{
							  //filter
							  if((Filter.Text != "") &&
								  (
								  (CmpType == LControl.CmpType.None && fi.Name != Filter.Text ) ||
								  (CmpType == LControl.CmpType.Wildcard && !Wildcard.CompareString(fi.Name,Filter.Text)) ||
								  ( CmpType == LControl.CmpType.RegularExp && !Regex.IsMatch(fi.Name,Filter.Text)) 
								  )
								  ||
								  (_ShowHiddenFile == false && (fi.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
								  )
							  {
								display = false;
							  }
							  else
							  {
								display = true;	
							  }
							}
							catch(Exception )
							{
								// An invalid regular expression matches nothing.
								display = false;
							}

							if(display)
							{
								ListViewItem li = null;
								if(FileView.View != View.Tile)
								{
									str[0] = fi.Name;
									str[1] = LControl_Language.strFile;

									// Sizes are whole kilobytes rounded down, with a minimum of 1.
									// For example, 0 or 1500 bytes show "1 KB" and 5000000 bytes
									// show "4,882 KB", using the culture's group separator.
									long temp = fi.Length/1024;

									if(temp == 0) 
									 temp = 1;

									str[2] = temp.ToString("###,###,##0") + " KB";
									li = new ListViewItem(str,FileView.Groups[0]);
								}
								else
								{
									li = new ListViewItem(fi.Name,FileView.Groups[0]);
								}
								
								li.ImageIndex = 0;
								li.Tag = new ItemInfo(FileType.File, fi);
								li.Name = fi.Name;
								FileView.Items.Add(li);
							}
						}
					}

					FileView.ResumeLayout();
				}
				catch(Exception )
				{
					throw;
				}
			}
			else
			{
				throw new PathNotFoundException(LControl_Language.strInvalidPath);
			}

		}

		#endregion

		/// <summary>
		/// Selecting a node in the tree navigates there, except while this control is setting the
		/// tree's selection itself.
		/// </summary>
		private void Folder_AfterSelect(object sender, FolderBrowserEventArgs e)
		{	
			if(this.HandleFolderAfterSelect == true)
			{
				try
				{
					CurrentPath = e.Path;
				}
				catch(Exception a)
				{
					MessageBox.Show(this,a.Message,LControl_Language.strErr1);
				}
			}
		}
		
		#region Public method


		/// <summary>
		/// Re-assigning the stored path runs the setter, which shows the first listing now that the
		/// control exists; in the designer nothing is listed.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			// Design time set first path
			if (!DesignMode)
			{
				CurrentPath = _CurrentPath;
			}

			base.OnLoad(e);
		}

		/// <summary>
		/// The items are copied to an array first, because adding an item to another strip removes
		/// it from the source menu's collection while it is being read. Every item must be a
		/// ToolStripMenuItem to pass the cast. Each item is appended to the file menu, tracked so
		/// its enabled state follows the selection, and routed to CustomOperation.
		/// </summary>
		public void AddCustomFileOperationMenu(ContextMenuStrip menu)
		{
			System.Windows.Forms.ToolStripItem[] menuitems = new System.Windows.Forms.ToolStripItem[menu.Items.Count];
			menu.Items.CopyTo(menuitems, 0);
			Menu_FileOpe.Items.AddRange(menuitems);
			

			FileOpeMenuList.AddRange(menuitems);
			
			//add click event
			System.Windows.Forms.ToolStripMenuItem om;
			foreach(System.Windows.Forms.ToolStripItem i in menuitems)
			{
				om = (ToolStripMenuItem)i;
                om.Click += new EventHandler(this.Menu_Custom_Click);
			
			}
		}

		/// <summary>
		/// Each item is inserted just before Menu_Separator1, whose index moves down with each
		/// insert, so the items keep their original order. They are not tracked in FileOpeMenuList
		/// and get no handler here.
		/// </summary>
		public void AddCustomMenu(ContextMenuStrip menu)
		{
            System.Windows.Forms.ToolStripItem[] menuitems = new System.Windows.Forms.ToolStripItem[menu.Items.Count];
			menu.Items.CopyTo(menuitems, 0);
            foreach (System.Windows.Forms.ToolStripItem i in menuitems)
			{
                Menu_FileOpe.Items.Insert(this.Menu_FileOpe.Items.IndexOf(this.Menu_FileOpe.Items["Menu_Separator1"]), i);
			}
		}

		#endregion

        #region property

        /// <summary>
        /// GoToMenu
        /// </summary>
        [Category("外观")]
        [Description("指定显示在转到按钮下的快捷菜单")]
        [Browsable(true)]
        public ToolStripDropDown GoToMenu
        {
            get
            {
                // The drop-down of the Go To split button; assigning a menu replaces what its
                // arrow opens.
                return Btn_GoTo.DropDown;
            }
            set
            {
                Btn_GoTo.DropDown = value;
            }
        } 

	
		/// <summary>
		/// RefreshCurrentDirectory
		/// </summary>
		public void RefreshCurrentDirectory()
		{
			// Relists the current path without changing it. On failure the error is shown, and
			// Upward then tries to move to the nearest ancestor that can be listed; its own
			// failure is shown too, not thrown.
			try
			{
				//更新文件列表
				DisplayFiles(RootNodeKind,_RootPath,new LControl.LPath(_CurrentPath));
			}
			catch(Exception a)
			{
				MessageBox.Show(this,a.Message,LControl_Language.strErrCap);

				try
				{
					Upward();
				}
				catch(Exception c)
				{
					MessageBox.Show(this,c.Message,LControl_Language.strErrCap);
				}
			}
		}


		/// <summary>
		/// CurrentPath
		/// </summary>
		[Browsable(true)]
		[Category("外观")]
		[Description("设置当前目录")]
		public string CurrentPath
		{
			get
			{
				return _CurrentPath;
			}
			set
			{
				// Null is ignored and an empty string means the root. In the designer the path is
				// only checked against the root. At run time, a created control lists the path
				// right away, and a failure there throws before the stored path changes.
				if(value != null)
				{
                    LControl.LPath a;
					if(value == "")
					{
						a = _RootPath;
					}
					else
					{
						a = new LControl.LPath(value);
					}

					if(DesignMode == true)
					{
						if(_RootPath != a && !_RootPath.IsParent(a))
						{
							throw new System.Exception(LControl_Language.strDesignTip1);
						}
					}
					else
					{
						if(Created == true)
						{
							SetCurrentPath(RootNodeKind,_RootPath,a);
						}
					}

					_CurrentPath = a.Path;
				}
			}
		}

		/// <summary>
		/// _ShowHiddenFile
		/// </summary>
		[Browsable(true)]
		[Category("外观")]
		[Description("是否显示隐藏文件")]
		public bool ShowHiddenFile
		{
			get
			{
				return _ShowHiddenFile;
			}
			set
			{
				// The tree is told as well, so hidden folders are shown or hidden in both views.
				Folder.ShowHiddenDir = value;
				_ShowHiddenFile = value;
				if(Created == true  && this.DesignMode == false)
				{
					RefreshCurrentDirectory();
				}
			}
		}

		/// <summary>
		/// RootText	-----------   protected property
		/// </summary>
		[Category("外观")]
		[Description("根目录名称")]
		[Browsable(true)]
		protected string RootText
		{
			set
			{
				_RootText = value;
				this.Folder.RootText = _RootText;
			}
			get
			{
				return _RootText;
			}
		}

		/// <summary>
		/// RootPath 
		/// </summary>
		[Category("外观")]
		[Description("根路径")]
		[Browsable(true)]
		protected string RootPath
		{
			set
			{
				// At run time the new root is listed first; a failure throws before _RootPath and
				// RootNodeKind change, so the old root stays in effect. An empty value means the
				// computer level with its drive list.
				if(Created == true  && this.DesignMode == false)
				{
					NodeKind kind;
					if(value == "")
						kind = NodeKind.Computer;
					else
						kind = NodeKind.Folder;
					
					LControl.LPath tempRootPath = new LControl.LPath(value);
					SetCurrentPath(kind,tempRootPath,tempRootPath);

                    this.Folder.RootPath = value;
					_RootPath = tempRootPath;
					this.RootNodeKind = kind;	
				}
				else
				{
					this.Folder.RootPath = value;
					this._RootPath = new LControl.LPath(value);

					if(value == "")
						this.RootNodeKind = NodeKind.Computer;
					else
						this.RootNodeKind = NodeKind.Folder;
				}
			}
			get
			{
				return this._RootPath.Path;
			}
		}

		/// <summary>
		/// FolderViewMode
		/// </summary>
		[Browsable(true)]
		[Category("外观")]
		[Description("文件夹浏览方式")]
		public View FolderViewMode
		{
			get
			{
				return FileView.View;
			}
			set
			{
				// Tile view uses the 48-pixel icons and other views the 32-pixel ones. Entering
				// Tile resets the sort column to 0, because tile items carry only the name. The
				// list is rebuilt because DisplayFiles builds different items for Tile.
				if(value != FileView.View)
				{
					if(value == View.Tile)
					{
						FileView.LargeImageList = Image48;
					}
					else
					{
						FileView.LargeImageList = Image32;
					}

					FileView.View = value;
					if(Created == true && this.DesignMode == false)
					{
						if(FileView.ListViewItemSorter != null && value == View.Tile)
							((FileViewItemCompare)FileView.ListViewItemSorter).Column = 0;
						RefreshCurrentDirectory();
					}
				}
			}
		}

		/// <summary>
		/// DriveViewMode
		/// </summary>
		[Category("外观")]
		[Description("分区浏览方式")]
		[Browsable(true)]
		public System.Windows.Forms.View DriveViewMode
		{
			get
			{
				return DriveView.View;
			}
			set
			{
				// Drive view settings follow the same rules as FolderViewMode, with Tile resetting
				// the sort column to the name.
				if(value != DriveView.View)
				{
					if(value == View.Tile)
					{
						DriveView.LargeImageList = Image48;
					}
					else
					{
						DriveView.LargeImageList = Image32;
					}
					DriveView.View = value;
					if(Created == true && this.DesignMode == false)
					{	
						if(DriveView.ListViewItemSorter != null && value == View.Tile)
							((DriveViewComparer)DriveView.ListViewItemSorter).Column = 0;
						RefreshCurrentDirectory();

					}
				}
			}
		}
		#endregion
	
		#region Event hanlde method

		/// <summary>
		/// Base hook returns null; a subclass supplies the drives for the drive list, the combo box
		/// and the folder tree.
		/// </summary>
		protected virtual void GetDrives(out LDriveInfo[] di)
		{
			di = null;
		}

		/// <summary>
		/// The base hook returns null for both arrays, and DisplayFiles then adds no entries.
		/// </summary>
		protected virtual void GetDirectionsAndFiles(string path,string filter,out LDirectoryInfo[] Dirs,out LFileInfo[] Files)
		{
			Dirs = null;
			Files = null;
		}

		protected virtual void GetSubDirectorys(string path,out LDirectoryInfo[] Dirs)
		{
			Dirs = null;
		}

		protected virtual void CreateDirectory(string name)
		{
		}

		/// <summary>
		/// The remaining hooks are empty in this class; each receives its arguments from the
		/// matching menu, toolbar, drop or edit handler, and all the real file work belongs to a
		/// subclass.
		/// </summary>
		protected virtual void Paste(ItemInfo[] SrcFiles,string path,bool cut)
		{
		}

		protected virtual void MoveTo(ItemInfo[] Files)
		{
		}
		protected virtual void CopyTo(ItemInfo[] Files)
		{
		}
		protected virtual void Delete(ItemInfo[] Files)
		{
		}
		protected virtual void CustomOperation(object sender,ItemInfo[] Files)
		{
		}

		protected virtual void OnFileDoubleClick(LFileInfo file)
		{
		}

		protected virtual void DrapFiles(string[] Files)
		{
		}

		protected virtual void RenameFile(LFileInfo fi, string name)
		{		
		}
		protected virtual void RenameDirectory(LDirectoryInfo di, string name)
		{		
		}

		protected virtual void GetProperties(string[] Files)
		{
		}
		#endregion

		/// <summary>
		/// Only the first selected item is put into edit mode.
		/// </summary>
		private void Menu_Rename_Click(object sender, System.EventArgs e)
		{
			// FileView_AfterLabelEdit renames the item once the edit ends.
			if(FileView.SelectedItems.Count != 0)
			{
				FileView.SelectedItems[0].BeginEdit();
			}
		}

		
		private void FileView_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{
			// A rename is attempted only for a non-empty label that differs from the item's Name.
			// The edited item is the one the event names, whatever is selected when the edit ends.
			if(e.Label != null && e.Label != "" && e.Label != FileView.Items[e.Item].Name)
			{
				try
				{
					ItemInfo ii = FileView.Items[e.Item].Tag as ItemInfo;
					if(ii.Type == FileType.Folder)
					{
						RenameDirectory((LDirectoryInfo)ii.Info,e.Label);
					}
					else
					{
						RenameFile((LFileInfo)ii.Info,e.Label);
					}
					RefreshCurrentDirectory();
				}
				catch(Exception a)
				{
					MessageBox.Show(this,a.Message,LControl_Language.strErr1);
				}
				// The edit is always cancelled so the label reverts; a successful rename shows up
				// through the refresh, which rebuilds the items from the hook's data.
				e.CancelEdit = true;
			}
			else
			{
				e.CancelEdit = true;
			}
		}

		/// <summary>
		/// Collects the full paths of the selected files and folders in selection order for the
		/// GetProperties hook.
		/// </summary>
		private void Menu_Properties_Click(object sender, System.EventArgs e)
		{
			string[] arrfiles = new string[FileView.SelectedItems.Count];
			
			int count = 0;

			foreach(ListViewItem li in FileView.SelectedItems)
			{
                if (((ItemInfo)li.Tag).Type == FileType.File)
                {
                    arrfiles[count] = ((LFileInfo)(((ItemInfo)li.Tag).Info)).FullName;
                }
                else
                {
                    arrfiles[count] = ((LDirectoryInfo)(((ItemInfo)li.Tag).Info)).FullName;
                }
                count++;
			}
			GetProperties(arrfiles);
		}
	}
}
