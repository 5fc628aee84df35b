/*
 * Shows the report files in the folder named by Analyzer.Paths["Reports"] and the collatable
 * report entries held by Analyzer.Collation, and lets the user open, rename and delete them.
 * Refresh starts a worker thread that scans the folder into ReportInfo objects, swaps the result
 * into the shared generatedDocuments array under lock(this), then marshals back to the UI thread
 * to sort, set the row count and fill the footers. The virtual views fetch each row through
 * NeedData by index, so the sort order of generatedDocuments and collationEntries decides what
 * each visible row shows. On the collation tab, picking a level 2 tree node loads that node's
 * entries, which the Delete and Clear buttons remove before the tree is rebuilt.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using SyviNia.Common;
using SyviNia.Library;
using SyviNia.Reports;
using SyviNia.Controls;
using SyviNia.Common.Display;

using SyviNia.Analyzer.Classes;

namespace SyviNia.Analyzer.Display
{
	public class ReportManagerFrame : SyviNia.Common.Display.Frame
	{
		#region InvokeHandler
		/// <summary>
		/// Parameterless delegate used to hand anonymous methods to Control.Invoke from the scan
		/// thread.
		/// </summary>
		private delegate void InvokeHandler();
		#endregion

		#region ReportInfo
		/// <summary>
		/// Snapshot of one report file, taken when the folder is scanned; later disk changes show
		/// only after the next Refresh.
		/// </summary>
		private class ReportInfo
		{
			#region Private Fields
			private string name;
			private long   size;
			private string type;
			private DateTime modified;
			private string fullPath;
			#endregion

			#region Constructors
			public ReportInfo(FileInfo file)
			{
				name = file.Name;
				// For an .html report this already includes the files in its companion "_files"
				// folder.
				size = SizeForFile(file);
				type = TypeNameForFile(file);
				modified = file.LastWriteTime;
				fullPath = file.FullName;
			}
			#endregion

			#region Properties
			public string Name
			{
				get { return (name); }
			}
			public long Size
			{
				get { return (size); }
			}
			public string Type
			{
				get { return (type); }
			}
			public DateTime Modified
			{
				get { return (modified); }
			}
			public string FullPath
			{
				get { return (fullPath); }
			}
			#endregion

			#region Public Static Methods
			/// <summary>
			/// Get an array of ReportInfo's for each non-hidden file in a FileInfo array
			/// </summary>
			public static ReportInfo[] Get(FileInfo[] files)
			{
				ArrayList ar = new ArrayList();
				foreach (FileInfo file in files)
				{
					// Hidden files are dropped; the others keep the order in which GetFiles
					// returned them.
					if ((file.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
					{
						ar.Add(new ReportInfo(file));
					}
				}

				return ((ReportInfo[])ar.ToArray(typeof(ReportInfo)));
			}
			#endregion
			#region Private Static Methods
			private static string TypeNameForFile(FileInfo file)
			{
				// The switch compares extensions exactly, so ".PDF" or ".Html" get the unknown
				// type name even though SizeForFile matches .html without regard to case.
				switch (Path.GetExtension(file.Name))
				{
					case ".xml": return (Resources.Strings.Localizer["ReportManagerFrame.FileTypeName.xml"]);
					case ".pdf": return (Resources.Strings.Localizer["ReportManagerFrame.FileTypeName.pdf"]);
					case ".doc": return (Resources.Strings.Localizer["ReportManagerFrame.FileTypeName.doc"]);
					case ".csv": return (Resources.Strings.Localizer["ReportManagerFrame.FileTypeName.csv"]);
					case ".mht": return (Resources.Strings.Localizer["ReportManagerFrame.FileTypeName.mht"]);
					case ".html": return (Resources.Strings.Localizer["ReportManagerFrame.FileTypeName.html"]);
					case ".txt": return (Resources.Strings.Localizer["ReportManagerFrame.FileTypeName.txt"]);
					case ".zip": return (Resources.Strings.Localizer["ReportManagerFrame.FileTypeName.zip"]);
					default: return (Resources.Strings.Localizer["ReportManagerFrame.FileTypeName.Unknown"]);
				}
			}
			private static long SizeForFile(FileInfo file)
			{
				long size = file.Length;

				// An HTML report is counted together with its "<name>_files" folder. For example,
				// report.html at 4,000 bytes with 1,000 and 2,000 byte files in report_files gives
				// 7,000. Only files directly in that folder are added; subfolders are not
				// searched.
				if (String.Compare(file.Extension, ".html", true) == 0)
				{
					string filesDir = Path.Combine(file.DirectoryName, Path.GetFileNameWithoutExtension(file.Name) + "_files");
					if (Directory.Exists(filesDir))
					{
						DirectoryInfo d = new DirectoryInfo(filesDir);
						FileInfo[] files = d.GetFiles();

						foreach (FileInfo fsi in files)
						{
							size += fsi.Length;
						}
					}
				}

				return (size);
			}
			#endregion
		}
		#endregion

		#region GeneratedReportComparer
		/// <summary>
		/// Orders ReportInfo objects for the generated reports view by one of its four columns.
		/// </summary>
		private class GeneratedReportComparer : IComparer
		{
			#region Private Fields
			private int col;
			private int dir;
			#endregion

			#region Constructors
			public GeneratedReportComparer(int column, int direction)
			{
				this.col = column;
				this.dir = direction;
			}
			#endregion

			#region Public Methods
			public int Compare(object x, object y)
			{
				ReportInfo r1 = (ReportInfo)x;
				ReportInfo r2 = (ReportInfo)y;

				int result = 0;

				// Columns map as 0 Name, 1 Size, 2 Type, 3 Modified. Any other column leaves
				// result at 0, so every pair compares equal.
				switch (col)
				{
					case 0: result = r1.Name.CompareTo(r2.Name); break;
					case 1: result = r1.Size.CompareTo(r2.Size); break;
					case 2: result = r1.Type.CompareTo(r2.Type); break;
					case 3: result = r1.Modified.CompareTo(r2.Modified); break;
				}

				// The direction sign flips the order. With sizes 10 and 20 and direction -1,
				// CompareTo gives -1, times -1 is 1, so the larger report sorts first.
				return (result * dir);
			}
			#endregion
		}
		#endregion

		#region Fields
		private Library.Localizer localizer = Analyzer.GetLocalizer("ReportManagerFrame");

		internal SyviNia.Controls.HeaderBar generatedHeaderBar;
		
		/// <summary>
		/// Shared between the scan thread and UI handlers. It is replaced as a whole and sorted in
		/// place, always under lock(this), and its indexes are the row indexes of
		/// generatedReportsView.
		/// </summary>
		private ReportInfo[] generatedDocuments = new ReportInfo[0];

		private ViewColumn viewColumn1;
		private ViewColumn viewColumn2;
		private ViewColumn viewColumn3;
		private ViewColumn viewColumn4;
		internal SyviNia.Controls.View generatedReportsView;
		private ContextMenu managerMenu;
		private MenuItem viewMenu;
		private MenuItem renameMenu;
		private MenuItem deleteMenu;

		private System.Windows.Forms.ToolTip toolTipProvider;
		private System.ComponentModel.IContainer components;
		private SpyBar spyBar;

		private ToolStripButton View;
		private ToolStripButton Rename;
		private ToolStripButton Manage;

		private TabControl managementControl;
		private TabPage documentsPage;
		private TabPage collationPage;
		private Panel rootPanel;
		private SplitContainer splitContainer1;
		private SyviNia.Controls.TreeView collationTree;
		private ViewColumn viewColumn5;
		private SyviNia.Controls.View collationReportView;
		private ViewColumn viewColumn6;
		private ViewColumn viewColumn7;
		private SpyBar spyBar1;
		private ToolStripButton collationDeleteButton;
		private ToolStripButton collationClearButton;
		private Panel viewPanel;
		/// <summary>
		/// Entries of the selected level 2 collation node; index i is row i of collationReportView.
		/// Only UI thread handlers touch it, so it is not locked.
		/// </summary>
		private ReportCollationEntry[] collationEntries = new ReportCollationEntry[0];
		private ToolStripButton Delete;
		/// <summary>
		/// The most recently started scan thread; Refresh aborts it if it is still running.
		/// </summary>
		private Thread repManThread;
		#endregion

		#region Public Constructors
		public ReportManagerFrame()
		{
			InitializeComponent();

			// Toolbar images and view image lists are set only when the toolbar icon set is
			// loaded; otherwise the buttons stay text only.
			if (Icons.Toolbar != null)
			{
				spyBar.Items["View"].Image = Icons.Toolbar.GetImage("PageSearch");
				spyBar.Items["Rename"].Image = Icons.Toolbar.GetImage("Rename");
				spyBar.Items["Delete"].Image = Icons.Toolbar.GetImage("Delete");
				spyBar.Items["Manage"].Image = Icons.Toolbar.GetImage("Folder");

				generatedReportsView.Images = Icons.Toolbar.ImageList;
				collationReportView.Images = Icons.Toolbar.ImageList;
			}

			// Without the "Report.Collation" permit, the documents panel moves straight into
			// rootPanel and the tab control is hidden, so the collation tab never shows. When
			// there is no badge at all, both tabs stay.
			if (Analyzer.Badge != null && !Analyzer.Badge.Permits.Allow("Report.Collation"))
			{
				viewPanel.Parent = rootPanel;
				managementControl.Visible = false;
			}

			spyBar.Visible = true;
		}
		#endregion

		#region Component Designer
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat3 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat4 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat5 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat6 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat7 = new System.Drawing.StringFormat();
			this.viewColumn1 = new SyviNia.Controls.ViewColumn();
			this.viewColumn2 = new SyviNia.Controls.ViewColumn();
			this.viewColumn3 = new SyviNia.Controls.ViewColumn();
			this.viewColumn4 = new SyviNia.Controls.ViewColumn();
			this.generatedHeaderBar = new SyviNia.Controls.HeaderBar();
			this.generatedReportsView = new SyviNia.Controls.View();
			this.managerMenu = new System.Windows.Forms.ContextMenu();
			this.viewMenu = new System.Windows.Forms.MenuItem();
			this.renameMenu = new System.Windows.Forms.MenuItem();
			this.deleteMenu = new System.Windows.Forms.MenuItem();
			this.spyBar = new SyviNia.Controls.SpyBar();
			this.View = new System.Windows.Forms.ToolStripButton();
			this.Rename = new System.Windows.Forms.ToolStripButton();
			this.Delete = new System.Windows.Forms.ToolStripButton();
			this.Manage = new System.Windows.Forms.ToolStripButton();
			this.toolTipProvider = new System.Windows.Forms.ToolTip(this.components);
			this.managementControl = new System.Windows.Forms.TabControl();
			this.documentsPage = new System.Windows.Forms.TabPage();
			this.viewPanel = new System.Windows.Forms.Panel();
			this.collationPage = new System.Windows.Forms.TabPage();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.collationTree = new SyviNia.Controls.TreeView();
			this.viewColumn5 = new SyviNia.Controls.ViewColumn();
			this.collationReportView = new SyviNia.Controls.View();
			this.viewColumn6 = new SyviNia.Controls.ViewColumn();
			this.viewColumn7 = new SyviNia.Controls.ViewColumn();
			this.spyBar1 = new SyviNia.Controls.SpyBar();
			this.collationDeleteButton = new System.Windows.Forms.ToolStripButton();
			this.collationClearButton = new System.Windows.Forms.ToolStripButton();
			this.rootPanel = new System.Windows.Forms.Panel();
			this.spyBar.SuspendLayout();
			this.managementControl.SuspendLayout();
			this.documentsPage.SuspendLayout();
			this.viewPanel.SuspendLayout();
			this.collationPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.spyBar1.SuspendLayout();
			this.rootPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// viewColumn1
			// 
			this.viewColumn1.ID = "Name";
			this.viewColumn1.Text = "Name";
			stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn1.TextFormat = stringFormat1;
			this.viewColumn1.Width = 200;
			// 
			// viewColumn2
			// 
			this.viewColumn2.ID = "Size";
			this.viewColumn2.Text = "Size";
			stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat2.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn2.TextFormat = stringFormat2;
			this.viewColumn2.Width = 60;
			// 
			// viewColumn3
			// 
			this.viewColumn3.ID = "Type";
			this.viewColumn3.Text = "Type";
			stringFormat3.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat3.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat3.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat3.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat3.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn3.TextFormat = stringFormat3;
			this.viewColumn3.Width = 100;
			// 
			// viewColumn4
			// 
			this.viewColumn4.ID = "Modified";
			this.viewColumn4.Text = "Modified";
			stringFormat4.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat4.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat4.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat4.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat4.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn4.TextFormat = stringFormat4;
			this.viewColumn4.Width = 140;
			// 
			// generatedHeaderBar
			// 
			this.generatedHeaderBar.caption = "Reports Manager";
			this.generatedHeaderBar.ColorBottom = System.Drawing.SystemColors.Highlight;
			this.generatedHeaderBar.ColorShadow = System.Drawing.SystemColors.ControlDark;
			this.generatedHeaderBar.ColorText = System.Drawing.SystemColors.ControlText;
			this.generatedHeaderBar.ColorTop = System.Drawing.SystemColors.ControlLightLight;
			this.generatedHeaderBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.generatedHeaderBar.Gel = true;
			this.generatedHeaderBar.ImageIndex = 0;
			this.generatedHeaderBar.ImageList = null;
			this.generatedHeaderBar.Location = new System.Drawing.Point(0, 0);
			this.generatedHeaderBar.Name = "generatedHeaderBar";
			this.generatedHeaderBar.Shadow = false;
			this.generatedHeaderBar.Size = new System.Drawing.Size(605, 23);
			this.generatedHeaderBar.TabIndex = 5;
			// 
			// generatedReportsView
			// 
			this.generatedReportsView.BackColor = System.Drawing.SystemColors.Window;
			this.generatedReportsView.Columns.Add(this.viewColumn1);
			this.generatedReportsView.Columns.Add(this.viewColumn2);
			this.generatedReportsView.Columns.Add(this.viewColumn3);
			this.generatedReportsView.Columns.Add(this.viewColumn4);
			this.generatedReportsView.ContextMenu = this.managerMenu;
			this.generatedReportsView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.generatedReportsView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.generatedReportsView.Location = new System.Drawing.Point(0, 25);
			this.generatedReportsView.MultiSelect = true;
			this.generatedReportsView.Name = "generatedReportsView";
			this.generatedReportsView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.generatedReportsView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.generatedReportsView.SelectedIndex = -1;
			this.generatedReportsView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.generatedReportsView.ShowBorder = false;
			this.generatedReportsView.Size = new System.Drawing.Size(583, 179);
			this.generatedReportsView.SortColumn = 3;
			this.generatedReportsView.TabIndex = 8;
			this.generatedReportsView.NeedData += new ViewNeedDataEventHandler(this.generatedReportsView_NeedData);
			this.generatedReportsView.ColumnClicked += new ViewColumnClickedEventHandler(this.generatedReportsView_ColumnClicked);
			this.generatedReportsView.SelectionChanged += new ViewSelectionChangedEventHandler(this.generatedReportsView_SelectionChanged);
			this.generatedReportsView.DoubleClick += new System.EventHandler(this.generatedReportsView_DoubleClick);
			// 
			// managerMenu
			// 
			this.managerMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.viewMenu,
            this.renameMenu,
            this.deleteMenu});
			this.managerMenu.Popup += new System.EventHandler(this.managerMenu_Popup);
			// 
			// viewMenu
			// 
			this.viewMenu.Index = 0;
			this.viewMenu.Text = "View";
			this.viewMenu.Click += new System.EventHandler(this.viewMenu_Click);
			// 
			// renameMenu
			// 
			this.renameMenu.Index = 1;
			this.renameMenu.Shortcut = System.Windows.Forms.Shortcut.F2;
			this.renameMenu.Text = "Rename";
			this.renameMenu.Click += new System.EventHandler(this.renameMenu_Click);
			// 
			// deleteMenu
			// 
			this.deleteMenu.Index = 2;
			this.deleteMenu.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.deleteMenu.Text = "Delete";
			this.deleteMenu.Click += new System.EventHandler(this.deleteMenu_Click);
			// 
			// spyBar
			// 
			this.spyBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.spyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.View,
            this.Rename,
            this.Delete,
            this.Manage});
			this.spyBar.Location = new System.Drawing.Point(0, 0);
			this.spyBar.Name = "spyBar";
			this.spyBar.Size = new System.Drawing.Size(583, 25);
			this.spyBar.TabIndex = 8;
			this.spyBar.Text = "spyBar1";
			this.spyBar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.spyBar_ItemClicked);
			// 
			// View
			// 
			this.View.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.View.Name = "View";
			this.View.Size = new System.Drawing.Size(36, 22);
			this.View.Text = "View";
			// 
			// Rename
			// 
			this.Rename.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.Rename.Name = "Rename";
			this.Rename.Size = new System.Drawing.Size(54, 22);
			this.Rename.Text = "Rename";
			// 
			// Delete
			// 
			this.Delete.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.Delete.Name = "Delete";
			this.Delete.Size = new System.Drawing.Size(44, 22);
			this.Delete.Text = "Delete";
			// 
			// Manage
			// 
			this.Manage.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.Manage.Name = "Manage";
			this.Manage.Size = new System.Drawing.Size(137, 22);
			this.Manage.Tag = "1";
			this.Manage.Text = "Manage existing reports";
			// 
			// managementControl
			// 
			this.managementControl.Controls.Add(this.documentsPage);
			this.managementControl.Controls.Add(this.collationPage);
			this.managementControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.managementControl.Location = new System.Drawing.Point(4, 4);
			this.managementControl.Name = "managementControl";
			this.managementControl.SelectedIndex = 0;
			this.managementControl.Size = new System.Drawing.Size(597, 236);
			this.managementControl.TabIndex = 8;
			// 
			// documentsPage
			// 
			this.documentsPage.Controls.Add(this.viewPanel);
			this.documentsPage.Location = new System.Drawing.Point(4, 22);
			this.documentsPage.Name = "documentsPage";
			this.documentsPage.Padding = new System.Windows.Forms.Padding(3);
			this.documentsPage.Size = new System.Drawing.Size(589, 210);
			this.documentsPage.TabIndex = 0;
			this.documentsPage.Text = "Documents";
			this.documentsPage.UseVisualStyleBackColor = true;
			// 
			// viewPanel
			// 
			this.viewPanel.Controls.Add(this.generatedReportsView);
			this.viewPanel.Controls.Add(this.spyBar);
			this.viewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.viewPanel.Location = new System.Drawing.Point(3, 3);
			this.viewPanel.Name = "viewPanel";
			this.viewPanel.Size = new System.Drawing.Size(583, 204);
			this.viewPanel.TabIndex = 9;
			// 
			// collationPage
			// 
			this.collationPage.Controls.Add(this.splitContainer1);
			this.collationPage.Location = new System.Drawing.Point(4, 22);
			this.collationPage.Name = "collationPage";
			this.collationPage.Padding = new System.Windows.Forms.Padding(3);
			this.collationPage.Size = new System.Drawing.Size(589, 210);
			this.collationPage.TabIndex = 1;
			this.collationPage.Text = "Collatable Reports";
			this.collationPage.UseVisualStyleBackColor = true;
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(3, 3);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.collationTree);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.collationReportView);
			this.splitContainer1.Panel2.Controls.Add(this.spyBar1);
			this.splitContainer1.Size = new System.Drawing.Size(583, 204);
			this.splitContainer1.SplitterDistance = 245;
			this.splitContainer1.TabIndex = 3;
			// 
			// collationTree
			// 
			this.collationTree.BackColor = System.Drawing.SystemColors.Window;
			this.collationTree.Changing = false;
			this.collationTree.Columns.Add(this.viewColumn5);
			this.collationTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.collationTree.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.collationTree.Location = new System.Drawing.Point(0, 0);
			this.collationTree.Name = "collationTree";
			this.collationTree.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.collationTree.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.collationTree.SelectedIndex = -1;
			this.collationTree.SelectedNode = null;
			this.collationTree.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.collationTree.ShowBorder = false;
			this.collationTree.ShowHeader = false;
			this.collationTree.Size = new System.Drawing.Size(245, 204);
			this.collationTree.TabIndex = 1;
			this.collationTree.SelectionChanged += new ViewSelectionChangedEventHandler(this.collationTree_SelectionChanged);
			// 
			// viewColumn5
			// 
			this.viewColumn5.FillWidth = true;
			this.viewColumn5.ID = "TagTemplate";
			this.viewColumn5.Text = "Template";
			stringFormat5.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat5.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat5.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat5.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat5.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn5.TextFormat = stringFormat5;
			this.viewColumn5.Width = 244;
			// 
			// collationReportView
			// 
			this.collationReportView.BackColor = System.Drawing.SystemColors.Window;
			this.collationReportView.Columns.Add(this.viewColumn6);
			this.collationReportView.Columns.Add(this.viewColumn7);
			this.collationReportView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.collationReportView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.collationReportView.Location = new System.Drawing.Point(0, 25);
			this.collationReportView.MultiSelect = true;
			this.collationReportView.Name = "collationReportView";
			this.collationReportView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.collationReportView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.collationReportView.SelectedIndex = -1;
			this.collationReportView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.collationReportView.ShowBorder = false;
			this.collationReportView.ShowFooter = false;
			this.collationReportView.Size = new System.Drawing.Size(334, 179);
			this.collationReportView.TabIndex = 2;
			this.collationReportView.NeedData += new ViewNeedDataEventHandler(this.collationReportView_NeedData);
			this.collationReportView.ColumnClicked += new ViewColumnClickedEventHandler(this.collationReportView_ColumnClicked);
			this.collationReportView.SelectionChanged += new ViewSelectionChangedEventHandler(this.collationReportView_SelectionChanged);
			// 
			// viewColumn6
			// 
			this.viewColumn6.FillWidth = true;
			this.viewColumn6.ID = "Name";
			this.viewColumn6.Text = "Name";
			stringFormat6.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat6.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat6.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat6.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat6.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn6.TextFormat = stringFormat6;
			this.viewColumn6.Width = 183;
			// 
			// viewColumn7
			// 
			this.viewColumn7.ID = "DateRange";
			this.viewColumn7.Text = "Date Range";
			stringFormat7.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat7.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat7.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat7.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat7.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn7.TextFormat = stringFormat7;
			this.viewColumn7.Width = 150;
			// 
			// spyBar1
			// 
			this.spyBar1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.spyBar1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.collationDeleteButton,
            this.collationClearButton});
			this.spyBar1.Location = new System.Drawing.Point(0, 0);
			this.spyBar1.Name = "spyBar1";
			this.spyBar1.Size = new System.Drawing.Size(334, 25);
			this.spyBar1.TabIndex = 5;
			this.spyBar1.Text = "spyBar1";
			// 
			// collationDeleteButton
			// 
			this.collationDeleteButton.Image = global::SyviNia.Analyzer.Properties.Resources.Delete;
			this.collationDeleteButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.collationDeleteButton.Name = "collationDeleteButton";
			this.collationDeleteButton.Size = new System.Drawing.Size(60, 22);
			this.collationDeleteButton.Text = "Delete";
			this.collationDeleteButton.Click += new System.EventHandler(this.collationDeleteButton_Click);
			// 
			// collationClearButton
			// 
			this.collationClearButton.Image = global::SyviNia.Analyzer.Properties.Resources.Nuke;
			this.collationClearButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.collationClearButton.Name = "collationClearButton";
			this.collationClearButton.Size = new System.Drawing.Size(54, 22);
			this.collationClearButton.Text = "Clear";
			this.collationClearButton.Click += new System.EventHandler(this.collationClearButton_Click);
			// 
			// rootPanel
			// 
			this.rootPanel.Controls.Add(this.managementControl);
			this.rootPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rootPanel.Location = new System.Drawing.Point(0, 23);
			this.rootPanel.Name = "rootPanel";
			this.rootPanel.Padding = new System.Windows.Forms.Padding(4);
			this.rootPanel.Size = new System.Drawing.Size(605, 244);
			this.rootPanel.TabIndex = 9;
			// 
			// ReportManagerFrame
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.rootPanel);
			this.Controls.Add(this.generatedHeaderBar);
			this.Name = "ReportManagerFrame";
			this.Size = new System.Drawing.Size(605, 267);
			this.spyBar.ResumeLayout(false);
			this.spyBar.PerformLayout();
			this.managementControl.ResumeLayout(false);
			this.documentsPage.ResumeLayout(false);
			this.viewPanel.ResumeLayout(false);
			this.viewPanel.PerformLayout();
			this.collationPage.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.spyBar1.ResumeLayout(false);
			this.spyBar1.PerformLayout();
			this.rootPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

        #region Background Processing
        /// <summary>
        /// Starts a fresh folder scan on a new thread and returns at once, while the collation tree
        /// is rebuilt synchronously on the calling thread. Rename and delete call this afterwards
        /// so the list matches the disk.
        /// </summary>
        public void Refresh()
        {
            if (repManThread != null)
            {
                if (repManThread.IsAlive)
                {
                    repManThread.Abort();
                }
                repManThread = null;
            }

            repManThread = new Thread(new ThreadStart(RepManGetFiles));
            repManThread.Start();

            RebuildCollation();
        }

        private void RepManGetFiles()
        {
            // This runs on the worker thread, so header text changes are marshalled to the
            // control's UI thread.
            if (generatedHeaderBar.InvokeRequired)
            {
                generatedHeaderBar.Invoke(new InvokeHandler(delegate()
                {
                    this.generatedHeaderBar.Text = "Report Manager - Updating Reports List...";
                }));
            }

            ReportInfo[] generatedDocuments;

            // The scan fills a local array outside the lock, so UI handlers keep reading the old
            // list while the disk is read, and the new list is swapped in as a single step. A
            // missing reports folder yields an empty list.
            if (Directory.Exists(Analyzer.Paths["Reports"]))
            {
                generatedDocuments = ReportInfo.Get(new DirectoryInfo(Analyzer.Paths["Reports"]).GetFiles());

                lock (this)
                {
                    this.generatedDocuments = generatedDocuments;
                }
            }
            else
            {
                lock (this)
                {
                    this.generatedDocuments = new ReportInfo[0];
                }
            }

            // Sorting, the row count and the footers are set only inside this marshalled call,
            // after the new list is in place.
            if (generatedHeaderBar.InvokeRequired)
            {
                generatedHeaderBar.Invoke(new InvokeHandler(delegate()
                {
                    RepManGetSize();

                    this.generatedHeaderBar.Text = "Report Manager";
                }));
            }
        }

        /// <summary>
        /// Re-applies the view's current sort to the new list, tells the virtual view how many rows
        /// it has, and fills the footers with the report count and total size. For example, three
        /// reports of 1,000, 2,000 and 500 bytes give a count footer of 3 and a size footer built
        /// from 3,500 bytes by Metrics.ToSize.
        /// </summary>
        private void RepManGetSize()                          
        {
            // SortColumn -1 means no sort is chosen, so the list keeps folder order.
            if (generatedReportsView.SortColumn != -1)
            {
                Sort(generatedReportsView.SortColumn, generatedReportsView.SortDirection);
            }

            lock (this)
            {
                generatedReportsView.Count = generatedDocuments.Length;
            }

            long size = 0;
            lock (this)
            {
                foreach (ReportInfo ri in generatedDocuments)
                {
                    size += ri.Size;
                }
            }

            generatedReportsView.Columns[0].Footer = localizer.GetFormat("ReportCount", generatedReportsView.Count);
            generatedReportsView.Columns[1].Footer = SyviNia.Analyzer.Metrics.ToSize(size);
        }
        #endregion

		#region Public Methods
		public void RefreshColors()
		{
			SyviNia.Library.EyeCandy.UpdateUI(generatedHeaderBar);
		}
		#endregion

		#region Public Properties
		public HeaderBar Header
		{
			get { return (generatedHeaderBar); }
		}
		#endregion

		#region event handling: Generated Reports


		/// <summary>
		/// Called by the virtual view for each row it draws. The report is looked up under the
		/// lock, and an index outside the current array leaves the row blank.
		/// </summary>
		private void generatedReportsView_NeedData(object sender, ViewNeedDataEventArgs e)
		{
			ReportInfo ri = null;
			
			lock (this)
			{
				ri = (e.Index > -1 && e.Index < generatedDocuments.Length
					? generatedDocuments[e.Index]
					: null
				);                  
			}

			if (ri != null)
			{
				e.Item.Image = ImageForFile(ri.Name);
				// The name column leaves out the extension, which the Type column and the icon
				// show instead.
				e.Item[0] = Path.GetFileNameWithoutExtension(ri.Name);
				e.Item[1] = Metrics.ToSize(ri.Size);
				e.Item[2] = ri.Type;
				e.Item[3] = ri.Modified.ToString();
			}
		}

		private void generatedReportsView_ColumnClicked(object sender, ViewColumnClickedEventArgs e)
		{
			Sort(e.ColumnIndex, e.SortDirection);
		}

		/// <summary>
		/// Mirrors the toolbar buttons' enabled state, so the context menu offers the same actions
		/// as the toolbar.
		/// </summary>
		private void managerMenu_Popup(object sender, EventArgs e)
		{
			viewMenu.Enabled = spyBar.Items["View"].Enabled;
			renameMenu.Enabled = spyBar.Items["Rename"].Enabled;
			deleteMenu.Enabled = spyBar.Items["Delete"].Enabled;
		}

		/// <summary>
		/// Returns the toolbar image index for a file by its exact extension, falling back to the
		/// question page icon.
		/// </summary>
		private static int ImageForFile(string file)
		{
			switch (Path.GetExtension(file))
			{
				case ".xml": return Icons.Toolbar["XmlDocument"];
				case ".pdf": return Icons.Toolbar["PdfDocument"];
				case ".doc": return Icons.Toolbar["WordDocument"];
				case ".csv": return Icons.Toolbar["CsvDocument"];
				case ".mht": return Icons.Toolbar["MhtDocument"];
				case ".html": return Icons.Toolbar["HtmlDocument"];
				case ".txt": return Icons.Toolbar["TextDocument"];
				case ".zip": return Icons.Toolbar["Zip"];
				default: return Icons.Toolbar["PageQuestion"];
			}
		}

		/// <summary>
		/// Sorts the shared list in place, which changes which report each row index maps to.
		/// </summary>
		private void Sort(int col, int direction)
		{
			lock (this)
			{
				Array.Sort(generatedDocuments, new GeneratedReportComparer(col, direction));
			}
		}

		private void generatedReportsView_DoubleClick(object sender, EventArgs e)
		{
			ViewReport();
		}

		/// <summary>
		/// Opens every selected report with the program the shell associates with its file type.
		/// </summary>
		private void ViewReport()
		{
			lock (this)
			{
				foreach (int index in generatedReportsView.Selected)
				{
					Process.Start(generatedDocuments[index].FullPath);
				}
			}
		}

		/// <summary>
		/// Works only when exactly one report is selected; the prompt starts with the name without
		/// its extension.
		/// </summary>
		private void RenameReport()
		{
			if (generatedReportsView.Selected.Count == 1)
			{
				ReportInfo ri = null;
				lock (this)
				{
					ri = generatedDocuments[generatedReportsView.SelectedIndex];
				}

				if (ri != null)
				{
					string newName = Path.GetFileNameWithoutExtension(ri.Name);
					string extension = Path.GetExtension(ri.FullPath);
					string directory = Path.GetDirectoryName(ri.FullPath);

					if (InputDialog.StringInput(localizer["RenameReport"], localizer["RenameReportPrompt"], ref newName))
					{
						// The extension is kept. For example, renaming Weekly.html to Summary
						// moves it to Summary.html, and the lines below move Weekly_files to
						// Summary_files so the page keeps its linked files.
						File.Move(Path.Combine(directory, ri.Name), Path.Combine(directory, newName + extension));

						if (String.Compare((Path.GetExtension(ri.FullPath)), ".html", true) == 0)
						{
							string oldFilesDirectory = Path.Combine(directory, Path.GetFileNameWithoutExtension(ri.Name) + "_files");
							if (Directory.Exists(oldFilesDirectory))
							{
								Directory.Move(oldFilesDirectory, Path.Combine(directory, newName + "_files"));
							}
						}

						Refresh();
					}
				}
			}
		}

		private void DeleteReport()
		{
			if (generatedReportsView.Selected.Count > 0)
			{
				ReportInfo ri = null;

				// Only a single selection looks up its report, so the confirmation names the file.
				// Several selections use the general message with an empty argument.
				if (generatedReportsView.Selected.Count == 1)
				{
					lock (this)
					{
						ri = generatedDocuments[generatedReportsView.SelectedIndex];
					}
				}

				if (MessageBox.Show(localizer.GetFormat(ri != null ? "ConfirmDeleteSingle" : "ConfirmDelete", (ri != null ? Path.GetFileName(ri.Name) : "")), "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
				{
					lock (this)
					{
						foreach (int index in generatedReportsView.Selected)
						{
							ReportInfo r = generatedDocuments[index];

							try
							{
								// An HTML report's "_files" folder is deleted recursively before
								// the page itself.
								if (String.Compare((Path.GetExtension(r.FullPath)), ".html", true) == 0)
								{
									string filesDir = Path.Combine(Path.GetDirectoryName(r.FullPath), Path.GetFileNameWithoutExtension(r.Name) + "_files");
									if (Directory.Exists(filesDir))
									{
										Directory.Delete(filesDir, true);
									}
								}

								File.Delete(r.FullPath);
							}
							catch (IOException e)
							{
								MessageBox.Show(Analyzer.MainForm, localizer.GetFormat("ErrorDeletingReport", e.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
							}
						}
					}

					Refresh();
				}
			}
		}

		/// <summary>
		/// Opens the reports folder itself in the shell.
		/// </summary>
		private void ManageExistingReports()
		{
			Process.Start(Analyzer.Paths["Reports"]);
		}

		/// <summary>
		/// View, Rename and Delete are enabled whenever anything is selected; RenameReport still
		/// checks for a single selection.
		/// </summary>
		private void generatedReportsView_SelectionChanged(object sender, ViewSelectionChangedEventArgs e)
		{
			spyBar.Items["View"].Enabled     = (generatedReportsView.SelectedIndex != -1);
			spyBar.Items["Rename"].Enabled   = (generatedReportsView.SelectedIndex != -1);
			spyBar.Items["Delete"].Enabled   = (generatedReportsView.SelectedIndex != -1);
		}

		private void viewMenu_Click(object sender, EventArgs e)
		{
			ViewReport();
		}

		private void renameMenu_Click(object sender, EventArgs e)
		{
			RenameReport();
		}

		private void deleteMenu_Click(object sender, EventArgs e)
		{
			DeleteReport();
		}

		private void spyBar_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Dispatches on the item Name set in InitializeComponent; the same names are the keys
			// used in the constructor and in the selection handlers.
			switch (e.ClickedItem.Name)
			{
				case "View":
                    ViewReport();
					break;

				case "Rename":
                    RenameReport();
					break;

				case "Delete":
                    DeleteReport();
					break;

				case "Manage":
					ManageExistingReports();
					break;
			}
		}
		#endregion

		#region Methods
		public SpyBar SpyBar
		{
			get { return (spyBar); }
		}
		#endregion


		/// <summary>
		/// Rebuilds the collation tree from Analyzer.Collation. Its level 2 nodes carry a template
		/// in UserData, and their parents carry the tag.
		/// </summary>
		private void RebuildCollation()
		{
			ReportCollationTreeBuilder.Build(this.collationTree, Analyzer.Collation);
		}

		private void collationTree_SelectionChanged(object sender, ViewSelectionChangedEventArgs e)
		{
			// Only a level 2 node has entries; selecting nothing or any other level clears the
			// list.
			if (this.collationTree.SelectedNode != null && this.collationTree.SelectedNode.Level == 2)
			{
				this.collationEntries = Analyzer.Collation.GetReports((string)(this.collationTree.SelectedNode.Parent.UserData), (string)(this.collationTree.SelectedNode.UserData));
			}
			else
			{
				this.collationEntries = new ReportCollationEntry[0];
			}

			// The current sort is re-applied before Count is set, so the rows appear already in
			// order.
			if (this.collationEntries.Length > 0 && collationReportView.SortColumn != -1)
			{
				SortCollatableReports(collationReportView.SortColumn, collationReportView.SortDirection);
			}

			this.collationReportView.Count = this.collationEntries.Length;
			UpdateCollationState();
		}

		private void collationReportView_NeedData(object sender, ViewNeedDataEventArgs e)
		{
			ReportCollationEntry entry = this.collationEntries[e.Index];

			e.Item[0] = entry.Title;
			// Both dates are written as year-month-day, joined by "to".
			e.Item[1] = String.Format("{0:yyyy-MM-dd} to {1:yyyy-MM-dd}", entry.DateMin, entry.DateMax);

			// Analysis and trend templates get their own icons; any other type shows the question
			// page icon.
			switch (entry.Type)
			{
				case TemplateType.Analysis: e.Item.Image = Icons.Toolbar["ReportAnalysis"]; break;
				case TemplateType.Trend: e.Item.Image = Icons.Toolbar["ReportTrend"]; break;
				default: e.Item.Image = Icons.Toolbar["PageQuestion"]; break;
			}
		}

		private void collationDeleteButton_Click(object sender, EventArgs e)
		{
			if (this.collationTree.SelectedNode != null && this.collationTree.SelectedNode.Level == 2)
			{
				string tag = (string)(this.collationTree.SelectedNode.Parent.UserData);
				string template = (string)(this.collationTree.SelectedNode.UserData);

				if (this.collationReportView.Selected.Count > 0)
				{
					if (MessageBox.Show("Delete the selected reports?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						// The selected row indexes refer to collationEntries as it was loaded for
						// the current node.
						foreach (int index in this.collationReportView.Selected)
						{
							Analyzer.Collation.Remove(this.collationEntries[index]);
						}

						RebuildCollation();
					}
				}
			}
		}

		private void collationClearButton_Click(object sender, EventArgs e)
		{
			if (this.collationTree.SelectedNode != null && this.collationTree.SelectedNode.Level == 2)
			{
				string tag = (string)(this.collationTree.SelectedNode.Parent.UserData);
				string template = (string)(this.collationTree.SelectedNode.UserData);

				// An empty tag is shown in the prompt as ReportCollation.NoTag.
				if (MessageBox.Show(String.Format("Clear all collatable '{0}' reports tagged as '{1}'?", template, (tag != "" ? tag : ReportCollation.NoTag)), "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					// Removes every entry listed for the selected node, whatever rows are
					// selected.
					foreach (ReportCollationEntry entry in this.collationEntries)
					{
						Analyzer.Collation.Remove(entry);
					}
					RebuildCollation();
				}
			}		
		}

		private void collationReportView_SelectionChanged(object sender, SyviNia.Controls.ViewSelectionChangedEventArgs e)
		{
			UpdateCollationState();
		}

		/// <summary>
		/// Clear needs only a selected level 2 node; Delete also needs at least one selected entry.
		/// </summary>
		private void UpdateCollationState()
		{
			this.collationClearButton.Enabled = (this.collationTree.SelectedNode != null && this.collationTree.SelectedNode.Level == 2);
			this.collationDeleteButton.Enabled = (this.collationTree.SelectedNode != null && this.collationTree.SelectedNode.Level == 2 && this.collationReportView.Selected.Count > 0);
		}


		private void collationReportView_ColumnClicked(object sender, ViewColumnClickedEventArgs e)
		{
			SortCollatableReports(e.ColumnIndex, e.SortDirection);
		}

		/// <summary>
		/// Column 0 sorts by title and column 1 by start date, with direction flipping the order as
		/// in GeneratedReportComparer. Any other column leaves the order as it is.
		/// </summary>
		private void SortCollatableReports(int column, int direction)
		{
			switch (column)
			{
				case 0:
					Array.Sort<ReportCollationEntry>(collationEntries, delegate(ReportCollationEntry a, ReportCollationEntry b)
					{
						return (a.Title.CompareTo(b.Title) * direction);
					});
					break;

				case 1:
					Array.Sort<ReportCollationEntry>(collationEntries, delegate(ReportCollationEntry a, ReportCollationEntry b)
					{
						return (a.DateMin.CompareTo(b.DateMin) * direction);
					});
					break;
			}
		}
	}
}
