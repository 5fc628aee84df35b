/*
 * Provides the storage module's screen: a storage list on the left, an inputs tree above an issues
 * pane on the right, and task pad links and context menus that act on them. Nearly every handler
 * forwards to the StorageModule given to the constructor. The analyze, purge, publish and report
 * handlers instead build settings, show a wizard, and start a task through Analyzer.TaskManager
 * for the storage at storageView.SelectedIndex. The left panel width, the issue priority filter
 * and the hide-inactive flag are saved through Analyzer.Options.
 */
namespace SyviNia.Analyzer.Classes.Modules
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using System.Drawing.Printing;
	using System.Runtime.Serialization.Formatters;
	using System.Reflection;
	using System.Security.Permissions;
	using System.Web;
	using System.Web.Services;

	using System.Net.Mail;

	using System.ComponentModel;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;

	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using SyviNia.Analyzer;
	using SyviNia.Analyzer.Classes;
	using SyviNia.Analyzer.Classes.Tasks;
	using SyviNia.Analyzer.Display;
	using SyviNia.Charts;
	using SyviNia.Common;
	using SyviNia.Common.Display;
	using SyviNia.Controls;
	using SyviNia.Database;
	using SyviNia.Library;
	using SyviNia.Loader;
	using SyviNia.Reports;

	/// <summary>
	/// Builds on ModuleForm's moduleControls and dockTaskPad. InitializeComponent puts the nested
	/// split containers into moduleControls and the Inputs, Storages and Quick Links groups into
	/// dockTaskPad.
	/// </summary>
	public class StorageModuleForm : ModuleForm
	{
        private	SyviNia.Controls.ViewColumn	inputColumn;
	private SyviNia.Controls.ViewColumn	sizeColumn2;
	private SyviNia.Controls.ViewColumn	hitsColumn;
	private SyviNia.Controls.ViewColumn	formatColumn2;
	private SyviNia.Controls.ViewColumn	progressColumn2;
	internal System.Windows.Forms.ContextMenu issuesContextMenu;
	private System.Windows.Forms.MenuItem menuItem3;
		internal System.Windows.Forms.MenuItem issueDismissMenuItem;
		internal System.Windows.Forms.MenuItem issuesDismissAllMenuItem;
		internal System.Windows.Forms.MenuItem issuesCopyMenuItem;
		internal System.Windows.Forms.ContextMenu inputContextMenu;
		internal System.Windows.Forms.MenuItem issueEmailMenuItem;
		internal System.Windows.Forms.MenuItem inputDeleteMenuItem;
		internal System.Windows.Forms.MenuItem inputEditmenuItem;
		internal SyviNia.Controls.ViewColumn issueViewColumn;
		internal System.Windows.Forms.Panel issuePanel;
		internal System.Windows.Forms.Panel secondIssuePanel;
		internal SyviNia.Controls.HeaderBar issuesHeaderBar;
		private System.Windows.Forms.Splitter issueSplitter;
		internal SyviNia.Analyzer.Display.ButtonView storageView;
		private SyviNia.Controls.ViewColumn storageColumn;
		private SyviNia.Controls.ViewColumn recordsColumn;
		private SyviNia.Controls.ViewColumn sizeColumn;
		internal SyviNia.Controls.View issuesView;
		private SyviNia.Controls.ViewColumn informationViewColumn;
		internal System.Windows.Forms.Timer refreshingTimer;
		internal System.Windows.Forms.SaveFileDialog createIssueLogSaveFileDialog;
		internal System.Windows.Forms.ContextMenu storageContextMenu;
		internal System.Windows.Forms.MenuItem storageNewMenuItem;
		internal System.Windows.Forms.MenuItem storageCloseMenuItem;
		internal System.Windows.Forms.MenuItem storageOpenMenuItem;
		internal System.Windows.Forms.MenuItem inputEnableMenuItem;
		internal System.Windows.Forms.MenuItem inputAddMenuItem;
		internal System.Windows.Forms.MenuItem storageClearMenuItem;
		private System.Windows.Forms.MenuItem menuItem1;
		internal System.Windows.Forms.MenuItem inputImportMenuItem;
		internal System.Windows.Forms.MenuItem inputReloadMenuItem;
		internal System.Windows.Forms.MenuItem storagePropertiesMenuItem;
		private System.Windows.Forms.ToolTip toolTipProvider;
		internal SyviNia.Controls.SpyBar issuesSpyBar;
		private System.Windows.Forms.ToolStripButton Dismiss;
		private System.Windows.Forms.ToolStripButton DismissAll;
		private System.Windows.Forms.ToolStripButton Email;
		private System.Windows.Forms.ToolStripButton CreateIssueLog;
		private System.Windows.Forms.ToolStripButton Copy;
		private System.Windows.Forms.ToolStripButton Help;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripDropDownButton IssueFilterButton;
		internal System.Windows.Forms.ContextMenuStrip issueFilterMenu;
		private System.Windows.Forms.ToolStripMenuItem FilterInformation;
		private System.Windows.Forms.ToolStripMenuItem FilterLow;
		private System.Windows.Forms.ToolStripMenuItem FilterMedium;
		private System.Windows.Forms.ToolStripMenuItem FilterHigh;
		private System.Windows.Forms.ToolStripMenuItem FilterFatal;
		internal SyviNia.Controls.TreeView issuesTree;
		private SyviNia.Controls.ViewColumn viewColumn2;
		private SyviNia.Controls.ViewColumn viewColumn3;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		internal System.Windows.Forms.ToolStripMenuItem FilterGroup;
		internal AnalyzerTaskPadGroup inputsGroup;
		internal TaskPadLink hideDisabledLink;
		private TaskPadLink reloadAllLink;
		private TaskPadLink resumeAllLink;
		private TaskPadLink resumeLink;
		private TaskPadLink deleteInputLink;
		private TaskPadLink editInputLink;
		internal AnalyzerTaskPadGroup storagesGroup;
		private TaskPadLink storagePropertiesLink;
		private TaskPadLink clearStorageLink;
		private TaskPadLink closeStorageLink;
		private TaskPadLink openStorageLink;
		private TaskPadLink newStorageLink;
		private System.Windows.Forms.SplitContainer moduleSplit;
		private System.Windows.Forms.SplitContainer inputsSplit;
		private TaskPadLink reloadInputLink;
		private SyviNia.Controls.PaleHeaderBar paleHeaderBar1;
		private SyviNia.Controls.PaleHeaderBar paleHeaderBar2;
		private TaskPadLink importLogsLink;
		/// <summary>
		/// Hidden "Test Read" link. Its handler runs a StorageReaderTask on the selected storage.
		/// </summary>
		private TaskPadLink taskPadLink1;
		private TaskPadLink purgeStorageLink;
		internal SyviNia.Controls.TreeView inputsTreeView;
		private ViewColumn inputColumn2;
		private ViewColumn recordsColumn2;
		private ViewColumn importedSizeColumn;
		private ViewColumn sizeRowsColumn;
		private ViewColumn progressColumn;
		private ViewColumn formatColumn;
		private ViewColumn issuesCountColumn;
		internal Panel StorageDamagedpanel;
		private Panel DamagedStorageButtonPanel;
		internal LinkLabel PropLinkLabel;
		internal LinkLabel RepairLinkLabel;
		internal SyviNia.Controls.MessagePanel damagedStorageMsgPanel;
		private TaskPadLink deleteStorageLink;
		internal MenuItem storageDeleteMenuItem;
		internal AnalyzerTaskPadGroup quickLinksGroup;
		private TaskPadLink analyzeStorageLink;
		private MenuItem menuItem2;
		internal MenuItem ReloadAllMenuItem;
		internal MenuItem ImportAllMenuItem;
		private MenuItem menuItem4;
		private TaskPadLink ClearAllIssuesTaskPadLink;
		private MenuItem menuItem5;
		internal MenuItem ClearIssuesStorageMenuItem;
		private TaskPadLink generateReportLink;
		private TaskPadLink publishStorageLink;
		private TaskPadLink publishReportLink;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Set only by the StorageModule constructor. It stays null if only the parameterless
		/// constructor runs, and most handlers and UpdateUI dereference it.
		/// </summary>
		private StorageModule module;

		/// <summary>
		/// Restores the left panel width from the option key "moduleSplitWidth", which is built
		/// from the control name. If no width was saved, it falls back to the designer's 195
		/// pixels.
		/// </summary>
		public StorageModuleForm()
		{
			this.InitializeComponent();
			this.moduleSplit.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.moduleSplit_SplitterMoved);
			if(Analyzer.Options.Contains(this.moduleSplit.Name + "Width"))
			{
				this.moduleSplit.SplitterDistance = Analyzer.Options.GetInt32(this.moduleSplit.Name + "Width");
			}
			else
			{
				this.moduleSplit.SplitterDistance = 195;
			}
			new SyviNia.Analyzer.Display.CollapseSplitContainerHandler("Issues", this.issuesHeaderBar, this.inputsSplit, 2, 160, true);

		}

		/// <summary>
		/// Writes Panel1's width under the same key the constructor reads, so the next form opens
		/// with the width the user left.
		/// </summary>
		private void moduleSplit_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			Analyzer.Options.SetInt32(this.moduleSplit.Name + "Width", this.moduleSplit.Panel1.Width);
		}

		/// <summary>
		/// Chains to this() so layout and the saved width are in place before the module is stored.
		/// </summary>
		public StorageModuleForm(StorageModule module) :this()
		{
			this.module = module;
		}

		/// <summary>
		/// The components container owns the tooltip, the refresh timer and the filter menu strip,
		/// because each was constructed with this.components. Disposing it releases all three.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer-generated layout and event wiring, done inside Suspend/ResumeLayout pairs. The
		/// five priority filter items share FilterPriority_Click, and each Tag string ("0" to "4")
		/// is the bit position that handler shifts. The Import All and Reload All storage menu
		/// items reuse the task pad link handlers. issuesTree and StorageDamagedpanel start hidden,
		/// so the flat issuesView shows first.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Drawing.StringFormat stringFormat42 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat43 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat44 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat45 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat46 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat47 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat48 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat49 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat50 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat51 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat52 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat53 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat54 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat55 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat56 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat57 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat58 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat59 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat60 = new System.Drawing.StringFormat();
			this.inputColumn = new SyviNia.Controls.ViewColumn();
			this.sizeColumn2 = new SyviNia.Controls.ViewColumn();
			this.hitsColumn = new SyviNia.Controls.ViewColumn();
			this.progressColumn2 = new SyviNia.Controls.ViewColumn();
			this.formatColumn2 = new SyviNia.Controls.ViewColumn();
			this.inputContextMenu = new System.Windows.Forms.ContextMenu();
			this.inputAddMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.inputEditmenuItem = new System.Windows.Forms.MenuItem();
			this.inputDeleteMenuItem = new System.Windows.Forms.MenuItem();
			this.inputEnableMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.inputImportMenuItem = new System.Windows.Forms.MenuItem();
			this.inputReloadMenuItem = new System.Windows.Forms.MenuItem();
			this.issueViewColumn = new SyviNia.Controls.ViewColumn();
			this.informationViewColumn = new SyviNia.Controls.ViewColumn();
			this.issuesContextMenu = new System.Windows.Forms.ContextMenu();
			this.issueDismissMenuItem = new System.Windows.Forms.MenuItem();
			this.issuesDismissAllMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.issueEmailMenuItem = new System.Windows.Forms.MenuItem();
			this.issuesCopyMenuItem = new System.Windows.Forms.MenuItem();
			this.issuePanel = new System.Windows.Forms.Panel();
			this.secondIssuePanel = new System.Windows.Forms.Panel();
			this.issuesTree = new SyviNia.Controls.TreeView();
			this.viewColumn2 = new SyviNia.Controls.ViewColumn();
			this.viewColumn3 = new SyviNia.Controls.ViewColumn();
			this.issuesView = new SyviNia.Controls.View();
			this.issuesSpyBar = new SyviNia.Controls.SpyBar();
			this.IssueFilterButton = new System.Windows.Forms.ToolStripDropDownButton();
			this.issueFilterMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.FilterInformation = new System.Windows.Forms.ToolStripMenuItem();
			this.FilterLow = new System.Windows.Forms.ToolStripMenuItem();
			this.FilterMedium = new System.Windows.Forms.ToolStripMenuItem();
			this.FilterHigh = new System.Windows.Forms.ToolStripMenuItem();
			this.FilterFatal = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.FilterGroup = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.Dismiss = new System.Windows.Forms.ToolStripButton();
			this.DismissAll = new System.Windows.Forms.ToolStripButton();
			this.Email = new System.Windows.Forms.ToolStripButton();
			this.CreateIssueLog = new System.Windows.Forms.ToolStripButton();
			this.Copy = new System.Windows.Forms.ToolStripButton();
			this.Help = new System.Windows.Forms.ToolStripButton();
			this.issuesHeaderBar = new SyviNia.Controls.HeaderBar();
			this.toolTipProvider = new System.Windows.Forms.ToolTip(this.components);
			this.reloadAllLink = new SyviNia.Controls.TaskPadLink();
			this.reloadInputLink = new SyviNia.Controls.TaskPadLink();
			this.resumeAllLink = new SyviNia.Controls.TaskPadLink();
			this.resumeLink = new SyviNia.Controls.TaskPadLink();
			this.issueSplitter = new System.Windows.Forms.Splitter();
			this.storageView = new SyviNia.Analyzer.Display.ButtonView();
			this.storageColumn = new SyviNia.Controls.ViewColumn();
			this.recordsColumn = new SyviNia.Controls.ViewColumn();
			this.sizeColumn = new SyviNia.Controls.ViewColumn();
			this.storageContextMenu = new System.Windows.Forms.ContextMenu();
			this.storageNewMenuItem = new System.Windows.Forms.MenuItem();
			this.storageOpenMenuItem = new System.Windows.Forms.MenuItem();
			this.storageCloseMenuItem = new System.Windows.Forms.MenuItem();
			this.storageClearMenuItem = new System.Windows.Forms.MenuItem();
			this.storageDeleteMenuItem = new System.Windows.Forms.MenuItem();
			this.storagePropertiesMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.ImportAllMenuItem = new System.Windows.Forms.MenuItem();
			this.ReloadAllMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.ClearIssuesStorageMenuItem = new System.Windows.Forms.MenuItem();
			this.refreshingTimer = new System.Windows.Forms.Timer(this.components);
			this.createIssueLogSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.storagesGroup = new SyviNia.Analyzer.Display.AnalyzerTaskPadGroup();
			this.ClearAllIssuesTaskPadLink = new SyviNia.Controls.TaskPadLink();
			this.taskPadLink1 = new SyviNia.Controls.TaskPadLink();
			this.storagePropertiesLink = new SyviNia.Controls.TaskPadLink();
			this.deleteStorageLink = new SyviNia.Controls.TaskPadLink();
			this.purgeStorageLink = new SyviNia.Controls.TaskPadLink();
			this.clearStorageLink = new SyviNia.Controls.TaskPadLink();
			this.closeStorageLink = new SyviNia.Controls.TaskPadLink();
			this.openStorageLink = new SyviNia.Controls.TaskPadLink();
			this.newStorageLink = new SyviNia.Controls.TaskPadLink();
			this.inputsGroup = new SyviNia.Analyzer.Display.AnalyzerTaskPadGroup();
			this.hideDisabledLink = new SyviNia.Controls.TaskPadLink();
			this.deleteInputLink = new SyviNia.Controls.TaskPadLink();
			this.editInputLink = new SyviNia.Controls.TaskPadLink();
			this.importLogsLink = new SyviNia.Controls.TaskPadLink();
			this.moduleSplit = new System.Windows.Forms.SplitContainer();
			this.paleHeaderBar1 = new SyviNia.Controls.PaleHeaderBar();
			this.inputsSplit = new System.Windows.Forms.SplitContainer();
			this.inputsTreeView = new SyviNia.Controls.TreeView();
			this.inputColumn2 = new SyviNia.Controls.ViewColumn();
			this.recordsColumn2 = new SyviNia.Controls.ViewColumn();
			this.importedSizeColumn = new SyviNia.Controls.ViewColumn();
			this.sizeRowsColumn = new SyviNia.Controls.ViewColumn();
			this.progressColumn = new SyviNia.Controls.ViewColumn();
			this.formatColumn = new SyviNia.Controls.ViewColumn();
			this.issuesCountColumn = new SyviNia.Controls.ViewColumn();
			this.StorageDamagedpanel = new System.Windows.Forms.Panel();
			this.DamagedStorageButtonPanel = new System.Windows.Forms.Panel();
			this.PropLinkLabel = new System.Windows.Forms.LinkLabel();
			this.RepairLinkLabel = new System.Windows.Forms.LinkLabel();
			this.damagedStorageMsgPanel = new SyviNia.Controls.MessagePanel();
			this.paleHeaderBar2 = new SyviNia.Controls.PaleHeaderBar();
			this.quickLinksGroup = new SyviNia.Analyzer.Display.AnalyzerTaskPadGroup();
			this.publishStorageLink = new SyviNia.Controls.TaskPadLink();
			this.publishReportLink = new SyviNia.Controls.TaskPadLink();
			this.generateReportLink = new SyviNia.Controls.TaskPadLink();
			this.analyzeStorageLink = new SyviNia.Controls.TaskPadLink();
			this.moduleControls.SuspendLayout();
			this.dockTaskPad.SuspendLayout();
			this.issuePanel.SuspendLayout();
			this.secondIssuePanel.SuspendLayout();
			this.issuesSpyBar.SuspendLayout();
			this.issueFilterMenu.SuspendLayout();
			this.storagesGroup.SuspendLayout();
			this.inputsGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.moduleSplit)).BeginInit();
			this.moduleSplit.Panel1.SuspendLayout();
			this.moduleSplit.Panel2.SuspendLayout();
			this.moduleSplit.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.inputsSplit)).BeginInit();
			this.inputsSplit.Panel1.SuspendLayout();
			this.inputsSplit.Panel2.SuspendLayout();
			this.inputsSplit.SuspendLayout();
			this.StorageDamagedpanel.SuspendLayout();
			this.DamagedStorageButtonPanel.SuspendLayout();
			this.quickLinksGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// moduleControls
			// 
			this.moduleControls.Controls.Add(this.moduleSplit);
			this.moduleControls.Controls.Add(this.issueSplitter);
			this.moduleControls.Size = new System.Drawing.Size(632, 472);
			// 
			// dockTaskPad
			// 
			this.dockTaskPad.Controls.Add(this.quickLinksGroup);
			this.dockTaskPad.Controls.Add(this.storagesGroup);
			this.dockTaskPad.Controls.Add(this.inputsGroup);
			this.dockTaskPad.Size = new System.Drawing.Size(200, 472);
			// 
			// inputColumn
			// 
			this.inputColumn.ID = "Input";
			this.inputColumn.Text = "Input";
			stringFormat42.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat42.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat42.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat42.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat42.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.inputColumn.TextFormat = stringFormat42;
			this.inputColumn.Width = 220;
			// 
			// sizeColumn2
			// 
			this.sizeColumn2.ID = "Size";
			this.sizeColumn2.Text = "Size";
			stringFormat43.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat43.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat43.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat43.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat43.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.sizeColumn2.TextFormat = stringFormat43;
			this.sizeColumn2.Width = 90;
			// 
			// hitsColumn
			// 
			this.hitsColumn.ID = "Hits";
			this.hitsColumn.Text = "Hits";
			stringFormat44.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat44.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat44.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat44.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat44.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.hitsColumn.TextFormat = stringFormat44;
			this.hitsColumn.Width = 100;
			// 
			// progressColumn2
			// 
			this.progressColumn2.ID = "Progress";
			this.progressColumn2.Text = "Progress";
			stringFormat45.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat45.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat45.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat45.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat45.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.progressColumn2.TextFormat = stringFormat45;
			this.progressColumn2.Width = 70;
			// 
			// formatColumn2
			// 
			this.formatColumn2.ID = "Format";
			this.formatColumn2.Text = "Format";
			stringFormat46.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat46.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat46.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat46.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat46.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.formatColumn2.TextFormat = stringFormat46;
			this.formatColumn2.Width = 140;
			// 
			// inputContextMenu
			// 
			this.inputContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.inputAddMenuItem,
            this.menuItem1,
            this.inputEditmenuItem,
            this.inputDeleteMenuItem,
            this.inputEnableMenuItem,
            this.menuItem4,
            this.inputImportMenuItem,
            this.inputReloadMenuItem});
			// 
			// inputAddMenuItem
			// 
			this.inputAddMenuItem.Index = 0;
			this.inputAddMenuItem.Shortcut = System.Windows.Forms.Shortcut.Ins;
			this.inputAddMenuItem.Text = "&Add Logs";
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 1;
			this.menuItem1.Text = "-";
			// 
			// inputEditmenuItem
			// 
			this.inputEditmenuItem.Index = 2;
			this.inputEditmenuItem.Shortcut = System.Windows.Forms.Shortcut.F2;
			this.inputEditmenuItem.Text = "&Edit";
			// 
			// inputDeleteMenuItem
			// 
			this.inputDeleteMenuItem.Index = 3;
			this.inputDeleteMenuItem.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.inputDeleteMenuItem.Text = "&Delete";
			// 
			// inputEnableMenuItem
			// 
			this.inputEnableMenuItem.Checked = true;
			this.inputEnableMenuItem.Index = 4;
			this.inputEnableMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlE;
			this.inputEnableMenuItem.Text = "Enable";
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 5;
			this.menuItem4.Text = "-";
			// 
			// inputImportMenuItem
			// 
			this.inputImportMenuItem.Index = 6;
			this.inputImportMenuItem.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.inputImportMenuItem.Text = "I&mport Selected";
			// 
			// inputReloadMenuItem
			// 
			this.inputReloadMenuItem.Index = 7;
			this.inputReloadMenuItem.Text = "Re-Impor&t Selected";
			// 
			// issueViewColumn
			// 
			this.issueViewColumn.ID = "Issue";
			this.issueViewColumn.Text = "Issue";
			stringFormat47.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat47.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat47.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat47.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat47.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.issueViewColumn.TextFormat = stringFormat47;
			this.issueViewColumn.Width = 200;
			// 
			// informationViewColumn
			// 
			this.informationViewColumn.FillWidth = true;
			this.informationViewColumn.ID = "Information";
			this.informationViewColumn.Text = "Information";
			stringFormat48.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat48.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat48.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat48.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat48.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.informationViewColumn.TextFormat = stringFormat48;
			this.informationViewColumn.Width = 232;
			// 
			// issuesContextMenu
			// 
			this.issuesContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.issueDismissMenuItem,
            this.issuesDismissAllMenuItem,
            this.menuItem3,
            this.issueEmailMenuItem,
            this.issuesCopyMenuItem});
			// 
			// issueDismissMenuItem
			// 
			this.issueDismissMenuItem.Index = 0;
			this.issueDismissMenuItem.Text = "&Dismiss";
			// 
			// issuesDismissAllMenuItem
			// 
			this.issuesDismissAllMenuItem.Index = 1;
			this.issuesDismissAllMenuItem.Text = "Dismiss &All";
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.Text = "-";
			// 
			// issueEmailMenuItem
			// 
			this.issueEmailMenuItem.Index = 3;
			this.issueEmailMenuItem.Text = "&Email";
			// 
			// issuesCopyMenuItem
			// 
			this.issuesCopyMenuItem.Index = 4;
			this.issuesCopyMenuItem.Text = "&Copy";
			// 
			// issuePanel
			// 
			this.issuePanel.Controls.Add(this.secondIssuePanel);
			this.issuePanel.Controls.Add(this.issuesHeaderBar);
			this.issuePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.issuePanel.Location = new System.Drawing.Point(0, 0);
			this.issuePanel.Name = "issuePanel";
			this.issuePanel.Size = new System.Drawing.Size(433, 147);
			this.issuePanel.TabIndex = 5;
			// 
			// secondIssuePanel
			// 
			this.secondIssuePanel.Controls.Add(this.issuesTree);
			this.secondIssuePanel.Controls.Add(this.issuesView);
			this.secondIssuePanel.Controls.Add(this.issuesSpyBar);
			this.secondIssuePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.secondIssuePanel.Location = new System.Drawing.Point(0, 23);
			this.secondIssuePanel.Name = "secondIssuePanel";
			this.secondIssuePanel.Size = new System.Drawing.Size(433, 124);
			this.secondIssuePanel.TabIndex = 8;
			// 
			// issuesTree
			// 
			this.issuesTree.BackColor = System.Drawing.SystemColors.Window;
			this.issuesTree.Changing = false;
			this.issuesTree.Columns.Add(this.viewColumn2);
			this.issuesTree.Columns.Add(this.viewColumn3);
			this.issuesTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.issuesTree.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.issuesTree.Location = new System.Drawing.Point(0, 25);
			this.issuesTree.Name = "issuesTree";
			this.issuesTree.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.issuesTree.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.issuesTree.SelectedIndex = -1;
			this.issuesTree.SelectedNode = null;
			this.issuesTree.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.issuesTree.ShowBorder = false;
			this.issuesTree.Size = new System.Drawing.Size(433, 99);
			this.issuesTree.TabIndex = 13;
			this.issuesTree.Visible = false;
			this.issuesTree.NeedData += new SyviNia.Controls.TreeViewNeedDataEventHandler(this.issuesTree_NeedData);
			// 
			// viewColumn2
			// 
			this.viewColumn2.ID = "Issue";
			this.viewColumn2.Text = "Issue";
			stringFormat49.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat49.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat49.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat49.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat49.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn2.TextFormat = stringFormat49;
			this.viewColumn2.Width = 200;
			// 
			// viewColumn3
			// 
			this.viewColumn3.FillWidth = true;
			this.viewColumn3.ID = "Line";
			this.viewColumn3.Text = "Line";
			stringFormat50.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat50.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat50.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat50.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat50.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn3.TextFormat = stringFormat50;
			this.viewColumn3.Width = 232;
			// 
			// issuesView
			// 
			this.issuesView.AllowColumnClick = false;
			this.issuesView.BackColor = System.Drawing.SystemColors.Window;
			this.issuesView.Columns.Add(this.issueViewColumn);
			this.issuesView.Columns.Add(this.informationViewColumn);
			this.issuesView.ContextMenu = this.issuesContextMenu;
			this.issuesView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.issuesView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.issuesView.Location = new System.Drawing.Point(0, 25);
			this.issuesView.Name = "issuesView";
			this.issuesView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.issuesView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.issuesView.SelectedIndex = -1;
			this.issuesView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.issuesView.ShowBorder = false;
			this.issuesView.Size = new System.Drawing.Size(433, 99);
			this.issuesView.TabIndex = 11;
			// 
			// issuesSpyBar
			// 
			this.issuesSpyBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.issuesSpyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.IssueFilterButton,
            this.toolStripSeparator4,
            this.Dismiss,
            this.DismissAll,
            this.Email,
            this.CreateIssueLog,
            this.Copy,
            this.Help});
			this.issuesSpyBar.Location = new System.Drawing.Point(0, 0);
			this.issuesSpyBar.Name = "issuesSpyBar";
			this.issuesSpyBar.Size = new System.Drawing.Size(433, 25);
			this.issuesSpyBar.TabIndex = 12;
			this.issuesSpyBar.Text = "spyBar3";
			this.issuesSpyBar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.issuesSpyBar_ItemClicked);
			// 
			// IssueFilterButton
			// 
			this.IssueFilterButton.DropDown = this.issueFilterMenu;
			this.IssueFilterButton.Image = global::SyviNia.Analyzer.Properties.Resources.Information;
			this.IssueFilterButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.IssueFilterButton.Name = "IssueFilterButton";
			this.IssueFilterButton.Size = new System.Drawing.Size(62, 22);
			this.IssueFilterButton.Tag = "1";
			this.IssueFilterButton.Text = "Filter";
			// 
			// issueFilterMenu
			// 
			this.issueFilterMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FilterInformation,
            this.FilterLow,
            this.FilterMedium,
            this.FilterHigh,
            this.FilterFatal,
            this.toolStripMenuItem1,
            this.FilterGroup});
			this.issueFilterMenu.Name = "issueFilterMenu";
			this.issueFilterMenu.OwnerItem = this.IssueFilterButton;
			this.issueFilterMenu.Size = new System.Drawing.Size(150, 142);
			// 
			// FilterInformation
			// 
			this.FilterInformation.Image = global::SyviNia.Analyzer.Properties.Resources.Information;
			this.FilterInformation.Name = "FilterInformation";
			this.FilterInformation.Size = new System.Drawing.Size(149, 22);
			this.FilterInformation.Tag = "0";
			this.FilterInformation.Text = "Information";
			this.FilterInformation.Click += new System.EventHandler(this.FilterPriority_Click);
			// 
			// FilterLow
			// 
			this.FilterLow.Image = global::SyviNia.Analyzer.Properties.Resources.BangGreen;
			this.FilterLow.Name = "FilterLow";
			this.FilterLow.Size = new System.Drawing.Size(149, 22);
			this.FilterLow.Tag = "1";
			this.FilterLow.Text = "Low";
			this.FilterLow.Click += new System.EventHandler(this.FilterPriority_Click);
			// 
			// FilterMedium
			// 
			this.FilterMedium.Image = global::SyviNia.Analyzer.Properties.Resources.BangAmber;
			this.FilterMedium.Name = "FilterMedium";
			this.FilterMedium.Size = new System.Drawing.Size(149, 22);
			this.FilterMedium.Tag = "2";
			this.FilterMedium.Text = "Medium";
			this.FilterMedium.Click += new System.EventHandler(this.FilterPriority_Click);
			// 
			// FilterHigh
			// 
			this.FilterHigh.Image = global::SyviNia.Analyzer.Properties.Resources.BangRed;
			this.FilterHigh.Name = "FilterHigh";
			this.FilterHigh.Size = new System.Drawing.Size(149, 22);
			this.FilterHigh.Tag = "3";
			this.FilterHigh.Text = "High";
			this.FilterHigh.Click += new System.EventHandler(this.FilterPriority_Click);
			// 
			// FilterFatal
			// 
			this.FilterFatal.Image = global::SyviNia.Analyzer.Properties.Resources.BangBlack;
			this.FilterFatal.Name = "FilterFatal";
			this.FilterFatal.Size = new System.Drawing.Size(149, 22);
			this.FilterFatal.Tag = "4";
			this.FilterFatal.Text = "Fatal";
			this.FilterFatal.Click += new System.EventHandler(this.FilterPriority_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(146, 6);
			// 
			// FilterGroup
			// 
			this.FilterGroup.Name = "FilterGroup";
			this.FilterGroup.Size = new System.Drawing.Size(149, 22);
			this.FilterGroup.Text = "Group by type";
			this.FilterGroup.Click += new System.EventHandler(this.FilterGroup_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
			// 
			// Dismiss
			// 
			this.Dismiss.Image = global::SyviNia.Analyzer.Properties.Resources.Delete;
			this.Dismiss.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.Dismiss.Name = "Dismiss";
			this.Dismiss.Size = new System.Drawing.Size(67, 22);
			this.Dismiss.Tag = "1";
			this.Dismiss.Text = "Dismiss";
			// 
			// DismissAll
			// 
			this.DismissAll.Image = global::SyviNia.Analyzer.Properties.Resources.Nuke;
			this.DismissAll.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.DismissAll.Name = "DismissAll";
			this.DismissAll.Size = new System.Drawing.Size(81, 22);
			this.DismissAll.Tag = "1";
			this.DismissAll.Text = "DismissAll";
			// 
			// Email
			// 
			this.Email.Image = global::SyviNia.Analyzer.Properties.Resources.Mail;
			this.Email.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.Email.Name = "Email";
			this.Email.Size = new System.Drawing.Size(56, 22);
			this.Email.Tag = "1";
			this.Email.Text = "Email";
			// 
			// CreateIssueLog
			// 
			this.CreateIssueLog.Image = global::SyviNia.Analyzer.Properties.Resources.New;
			this.CreateIssueLog.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.CreateIssueLog.Name = "CreateIssueLog";
			this.CreateIssueLog.Size = new System.Drawing.Size(113, 22);
			this.CreateIssueLog.Tag = "1";
			this.CreateIssueLog.Text = "Create Issue Log";
			// 
			// Copy
			// 
			this.Copy.Image = global::SyviNia.Analyzer.Properties.Resources.Copy;
			this.Copy.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.Copy.Name = "Copy";
			this.Copy.Size = new System.Drawing.Size(55, 20);
			this.Copy.Tag = "1";
			this.Copy.Text = "Copy";
			// 
			// Help
			// 
			this.Help.Image = global::SyviNia.Analyzer.Properties.Resources.HelpBook;
			this.Help.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.Help.Name = "Help";
			this.Help.Size = new System.Drawing.Size(52, 20);
			this.Help.Tag = "1";
			this.Help.Text = "Help";
			// 
			// issuesHeaderBar
			// 
			this.issuesHeaderBar.caption = "Issues";
			this.issuesHeaderBar.ColorBottom = System.Drawing.Color.White;
			this.issuesHeaderBar.ColorShadow = System.Drawing.SystemColors.ControlDark;
			this.issuesHeaderBar.ColorText = System.Drawing.SystemColors.WindowText;
			this.issuesHeaderBar.ColorTop = System.Drawing.Color.White;
			this.issuesHeaderBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.issuesHeaderBar.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.issuesHeaderBar.Gel = false;
			this.issuesHeaderBar.ImageIndex = 0;
			this.issuesHeaderBar.ImageList = null;
			this.issuesHeaderBar.Location = new System.Drawing.Point(0, 0);
			this.issuesHeaderBar.Name = "issuesHeaderBar";
			this.issuesHeaderBar.Shadow = false;
			this.issuesHeaderBar.Size = new System.Drawing.Size(433, 23);
			this.issuesHeaderBar.TabIndex = 7;
			// 
			// reloadAllLink
			// 
			this.reloadAllLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.reloadAllLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.reloadAllLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.reloadAllLink.ID = "ReloadAll";
			this.reloadAllLink.Image = ((System.Drawing.Image)(global::SyviNia.Analyzer.Properties.Resources.Reload));
			this.reloadAllLink.Location = new System.Drawing.Point(12, 156);
			this.reloadAllLink.Name = "reloadAllLink";
			this.reloadAllLink.Size = new System.Drawing.Size(143, 21);
			this.reloadAllLink.TabIndex = 5;
			this.reloadAllLink.Text = "Reload All";
			this.reloadAllLink.ToolTipString = "Clears data and re-imports all log files in the storage.";
			this.reloadAllLink.TaskClicked += new System.EventHandler(this.reloadAllLink_TaskClicked);
			// 
			// reloadInputLink
			// 
			this.reloadInputLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.reloadInputLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.reloadInputLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.reloadInputLink.ID = "ReloadSelected";
			this.reloadInputLink.Image = ((System.Drawing.Image)(global::SyviNia.Analyzer.Properties.Resources.Reload));
			this.reloadInputLink.Location = new System.Drawing.Point(12, 135);
			this.reloadInputLink.Name = "reloadInputLink";
			this.reloadInputLink.Size = new System.Drawing.Size(143, 21);
			this.reloadInputLink.TabIndex = 7;
			this.reloadInputLink.Text = "Reload Selected";
			this.reloadInputLink.ToolTipString = "Clears and re-imports data for the selected input";
			this.reloadInputLink.TaskClicked += new System.EventHandler(this.reloadInputLink_TaskClicked);
			// 
			// resumeAllLink
			// 
			this.resumeAllLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.resumeAllLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.resumeAllLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.resumeAllLink.ID = "ImportAllNewData";
			this.resumeAllLink.Image = ((System.Drawing.Image)(global::SyviNia.Analyzer.Properties.Resources.ResumeAll));
			this.resumeAllLink.Location = new System.Drawing.Point(12, 114);
			this.resumeAllLink.Name = "resumeAllLink";
			this.resumeAllLink.Size = new System.Drawing.Size(143, 21);
			this.resumeAllLink.TabIndex = 4;
			this.resumeAllLink.Text = "Import All";
			this.resumeAllLink.ToolTipString = "Imports new hits for the whole storage";
			this.resumeAllLink.TaskClicked += new System.EventHandler(this.resumeAllLink_TaskClicked);
			// 
			// resumeLink
			// 
			this.resumeLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.resumeLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.resumeLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.resumeLink.ID = "ImportNewData";
			this.resumeLink.Image = ((System.Drawing.Image)(global::SyviNia.Analyzer.Properties.Resources.Resume));
			this.resumeLink.Location = new System.Drawing.Point(12, 93);
			this.resumeLink.Name = "resumeLink";
			this.resumeLink.Size = new System.Drawing.Size(143, 21);
			this.resumeLink.TabIndex = 3;
			this.resumeLink.Text = "Import Selected";
			this.resumeLink.ToolTipString = "Imports new hits on the selected log file or folder.";
			this.resumeLink.TaskClicked += new System.EventHandler(this.resumeLink_TaskClicked);
			// 
			// issueSplitter
			// 
			this.issueSplitter.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.issueSplitter.Location = new System.Drawing.Point(0, 468);
			this.issueSplitter.Name = "issueSplitter";
			this.issueSplitter.Size = new System.Drawing.Size(632, 4);
			this.issueSplitter.TabIndex = 8;
			this.issueSplitter.TabStop = false;
			// 
			// storageView
			// 
			this.storageView.AllowColumnClick = false;
			this.storageView.BackColor = System.Drawing.SystemColors.Control;
			this.storageView.Columns.Add(this.storageColumn);
			this.storageView.Columns.Add(this.recordsColumn);
			this.storageView.Columns.Add(this.sizeColumn);
			this.storageView.ContextMenu = this.storageContextMenu;
			this.storageView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.storageView.ItemHeight = 26;
			this.storageView.ItemHeightMax = 26;
			this.storageView.ItemHeightMin = 26;
			this.storageView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.storageView.Location = new System.Drawing.Point(0, 31);
			this.storageView.Name = "storageView";
			this.storageView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.storageView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.storageView.SelectedIndex = -1;
			this.storageView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.storageView.ShowBorder = false;
			this.storageView.ShowFocusedItem = false;
			this.storageView.ShowFooter = false;
			this.storageView.ShowHeader = false;
			this.storageView.ShowSelectedItem = false;
			this.storageView.Size = new System.Drawing.Size(195, 437);
			this.storageView.TabIndex = 2;
			this.storageView.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.storageView_KeyPress);
			this.storageView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.storageView_KeyUp);
			// 
			// storageColumn
			// 
			this.storageColumn.FillWidth = true;
			this.storageColumn.ID = "Storage";
			this.storageColumn.Text = "Storage";
			stringFormat51.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat51.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat51.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat51.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat51.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.storageColumn.TextFormat = stringFormat51;
			this.storageColumn.Width = 194;
			// 
			// recordsColumn
			// 
			this.recordsColumn.ID = "Records";
			this.recordsColumn.Text = "Records";
			stringFormat52.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat52.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat52.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat52.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat52.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.recordsColumn.TextFormat = stringFormat52;
			this.recordsColumn.Visible = false;
			this.recordsColumn.Width = 60;
			// 
			// sizeColumn
			// 
			this.sizeColumn.ID = "Size";
			this.sizeColumn.Text = "Size";
			stringFormat53.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat53.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat53.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat53.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat53.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.sizeColumn.TextFormat = stringFormat53;
			this.sizeColumn.Visible = false;
			this.sizeColumn.Width = 60;
			// 
			// storageContextMenu
			// 
			this.storageContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.storageNewMenuItem,
            this.storageOpenMenuItem,
            this.storageCloseMenuItem,
            this.storageClearMenuItem,
            this.storageDeleteMenuItem,
            this.storagePropertiesMenuItem,
            this.menuItem2,
            this.ImportAllMenuItem,
            this.ReloadAllMenuItem,
            this.menuItem5,
            this.ClearIssuesStorageMenuItem});
			// 
			// storageNewMenuItem
			// 
			this.storageNewMenuItem.Index = 0;
			this.storageNewMenuItem.Text = "&New";
			// 
			// storageOpenMenuItem
			// 
			this.storageOpenMenuItem.Index = 1;
			this.storageOpenMenuItem.Text = "&Open";
			// 
			// storageCloseMenuItem
			// 
			this.storageCloseMenuItem.Index = 2;
			this.storageCloseMenuItem.Text = "&Close";
			// 
			// storageClearMenuItem
			// 
			this.storageClearMenuItem.Index = 3;
			this.storageClearMenuItem.Text = "C&lear";
			// 
			// storageDeleteMenuItem
			// 
			this.storageDeleteMenuItem.Index = 4;
			this.storageDeleteMenuItem.Text = "&Delete";
			// 
			// storagePropertiesMenuItem
			// 
			this.storagePropertiesMenuItem.Index = 5;
			this.storagePropertiesMenuItem.Text = "P&roperties";
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 6;
			this.menuItem2.Text = "-";
			// 
			// ImportAllMenuItem
			// 
			this.ImportAllMenuItem.Index = 7;
			this.ImportAllMenuItem.Text = "&Import All";
			this.ImportAllMenuItem.Click += new System.EventHandler(this.resumeAllLink_TaskClicked);
			// 
			// ReloadAllMenuItem
			// 
			this.ReloadAllMenuItem.Index = 8;
			this.ReloadAllMenuItem.Text = "&Reload All";
			this.ReloadAllMenuItem.Click += new System.EventHandler(this.reloadAllLink_TaskClicked);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 9;
			this.menuItem5.Text = "-";
			// 
			// ClearIssuesStorageMenuItem
			// 
			this.ClearIssuesStorageMenuItem.Index = 10;
			this.ClearIssuesStorageMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.ClearIssuesStorageMenuItem.Text = "Clear Import Issues";
			// 
			// refreshingTimer
			// 
			this.refreshingTimer.Enabled = true;
			this.refreshingTimer.Interval = 1000;
			// 
			// storagesGroup
			// 
			this.storagesGroup.AutoSize = true;
			this.storagesGroup.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.storagesGroup.Controls.Add(this.ClearAllIssuesTaskPadLink);
			this.storagesGroup.Controls.Add(this.taskPadLink1);
			this.storagesGroup.Controls.Add(this.storagePropertiesLink);
			this.storagesGroup.Controls.Add(this.deleteStorageLink);
			this.storagesGroup.Controls.Add(this.purgeStorageLink);
			this.storagesGroup.Controls.Add(this.clearStorageLink);
			this.storagesGroup.Controls.Add(this.closeStorageLink);
			this.storagesGroup.Controls.Add(this.openStorageLink);
			this.storagesGroup.Controls.Add(this.newStorageLink);
			this.storagesGroup.Dock = System.Windows.Forms.DockStyle.Top;
			this.storagesGroup.Expanded = true;
			this.storagesGroup.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.storagesGroup.Location = new System.Drawing.Point(8, 218);
			this.storagesGroup.Name = "storagesGroup";
			this.storagesGroup.Padding = new System.Windows.Forms.Padding(12, 30, 12, 12);
			this.storagesGroup.Size = new System.Drawing.Size(167, 231);
			this.storagesGroup.TabIndex = 0;
			this.storagesGroup.Text = "Storages";
			// 
			// ClearAllIssuesTaskPadLink
			// 
			this.ClearAllIssuesTaskPadLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.ClearAllIssuesTaskPadLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.ClearAllIssuesTaskPadLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.ClearAllIssuesTaskPadLink.ID = "ClearIssuesStorage";
			this.ClearAllIssuesTaskPadLink.Image = ((System.Drawing.Image)(global::SyviNia.Analyzer.Properties.Resources.Nuke));
			this.ClearAllIssuesTaskPadLink.Location = new System.Drawing.Point(12, 198);
			this.ClearAllIssuesTaskPadLink.Name = "ClearAllIssuesTaskPadLink";
			this.ClearAllIssuesTaskPadLink.Size = new System.Drawing.Size(143, 21);
			this.ClearAllIssuesTaskPadLink.TabIndex = 9;
			this.ClearAllIssuesTaskPadLink.Text = "Clear All Import Issues";
			this.ClearAllIssuesTaskPadLink.TaskClicked += new System.EventHandler(this.ClearAllIssuesTaskPadLink_TaskClicked);
			// 
			// taskPadLink1
			// 
			this.taskPadLink1.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.taskPadLink1.Dock = System.Windows.Forms.DockStyle.Top;
			this.taskPadLink1.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.taskPadLink1.ID = null;
			this.taskPadLink1.Image = ((System.Drawing.Image)(global::SyviNia.Analyzer.Properties.Resources.TinyArrow));
			this.taskPadLink1.Location = new System.Drawing.Point(12, 177);
			this.taskPadLink1.Name = "taskPadLink1";
			this.taskPadLink1.Size = new System.Drawing.Size(143, 21);
			this.taskPadLink1.TabIndex = 6;
			this.taskPadLink1.Text = "Test Read";
			this.taskPadLink1.Visible = false;
			this.taskPadLink1.TaskClicked += new System.EventHandler(this.taskPadLink1_TaskClicked);
			// 
			// storagePropertiesLink
			// 
			this.storagePropertiesLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.storagePropertiesLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.storagePropertiesLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.storagePropertiesLink.ID = "StorageProperties";
			this.storagePropertiesLink.Image = ((System.Drawing.Image)(global::SyviNia.Analyzer.Properties.Resources.Edit));
			this.storagePropertiesLink.Location = new System.Drawing.Point(12, 156);
			this.storagePropertiesLink.Name = "storagePropertiesLink";
			this.storagePropertiesLink.Size = new System.Drawing.Size(143, 21);
			this.storagePropertiesLink.TabIndex = 4;
			this.storagePropertiesLink.Text = "Storage Properties";
			this.storagePropertiesLink.TaskClicked += new System.EventHandler(this.storagePropertiesLink_TaskClicked);
			// 
			// deleteStorageLink
			// 
			this.deleteStorageLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.deleteStorageLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.deleteStorageLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.deleteStorageLink.ID = "DeleteStorage";
			this.deleteStorageLink.Image = ((System.Drawing.Image)(global::SyviNia.Analyzer.Properties.Resources.Delete));
			this.deleteStorageLink.Location = new System.Drawing.Point(12, 135);
			this.deleteStorageLink.Name = "deleteStorageLink";
			this.deleteStorageLink.Size = new System.Drawing.Size(143, 21);
			this.deleteStorageLink.TabIndex = 8;
			this.deleteStorageLink.Text = "Delete Storage";
			this.deleteStorageLink.TaskClicked += new System.EventHandler(this.deleteStorageLink_TaskClicked);
			// 
			// purgeStorageLink
			// 
			this.purgeStorageLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.purgeStorageLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.purgeStorageLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.purgeStorageLink.ID = "PurgeStorage";
			this.purgeStorageLink.Image = ((System.Drawing.Image)(global::SyviNia.Analyzer.Properties.Resources.PurgeTime));
			this.purgeStorageLink.Location = new System.Drawing.Point(12, 114);
			this.purgeStorageLink.Name = "purgeStorageLink";
			this.purgeStorageLink.Size = new System.Drawing.Size(143, 21);
			this.purgeStorageLink.TabIndex = 7;
            this.purgeStorageLink.Text = "Purge Storage";
			this.purgeStorageLink.TaskClicked += new System.EventHandler(this.purgeStorageLink_TaskClicked);
			// 
			// clearStorageLink
			// 
			this.clearStorageLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.clearStorageLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.clearStorageLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.clearStorageLink.ID = "ClearStorage";
			this.clearStorageLink.Image = ((System.Drawing.Image)(global::SyviNia.Analyzer.Properties.Resources.Nuke));
			this.clearStorageLink.Location = new System.Drawing.Point(12, 93);
			this.clearStorageLink.Name = "clearStorageLink";
			this.clearStorageLink.Size = new System.Drawing.Size(143, 21);
			this.clearStorageLink.TabIndex = 3;
			this.clearStorageLink.Text = "Clear Storage";
			this.clearStorageLink.TaskClicked += new System.EventHandler(this.clearStorageLink_TaskClicked);
			// 
			// closeStorageLink
			// 
			this.closeStorageLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.closeStorageLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.closeStorageLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.closeStorageLink.ID = "CloseStorage";
			this.closeStorageLink.Image = ((System.Drawing.Image)(global::SyviNia.Analyzer.Properties.Resources.CloseStorage));
			this.closeStorageLink.Location = new System.Drawing.Point(12, 72);
			this.closeStorageLink.Name = "closeStorageLink";
			this.closeStorageLink.Size = new System.Drawing.Size(143, 21);
			this.closeStorageLink.TabIndex = 2;
			this.closeStorageLink.Text = "Close Storage";
			this.closeStorageLink.TaskClicked += new System.EventHandler(this.closeStorageLink_TaskClicked);
			// 
			// openStorageLink
			// 
			this.openStorageLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.openStorageLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.openStorageLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.openStorageLink.ID = "OpenStorage";
			this.openStorageLink.Image = ((System.Drawing.Image)(global::SyviNia.Analyzer.Properties.Resources.Open));
			this.openStorageLink.Location = new System.Drawing.Point(12, 51);
			this.openStorageLink.Name = "openStorageLink";
			this.openStorageLink.Size = new System.Drawing.Size(143, 21);
			this.openStorageLink.TabIndex = 1;
			this.openStorageLink.Text = "Open Storage";
			this.openStorageLink.TaskClicked += new System.EventHandler(this.openStorageLink_TaskClicked);
			// 
			// newStorageLink
			// 
			this.newStorageLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.newStorageLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.newStorageLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.newStorageLink.ID = "NewStorage";
			this.newStorageLink.Image = ((System.Drawing.Image)(global::SyviNia.Analyzer.Properties.Resources.New));
			this.newStorageLink.Location = new System.Drawing.Point(12, 30);
			this.newStorageLink.Name = "newStorageLink";
			this.newStorageLink.Size = new System.Drawing.Size(143, 21);
			this.newStorageLink.TabIndex = 0;
			this.newStorageLink.Text = "New Storage";
			this.newStorageLink.TaskClicked += new System.EventHandler(this.newStorageLink_TaskClicked);
			// 
			// inputsGroup
			// 
			this.inputsGroup.AutoSize = true;
			this.inputsGroup.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.inputsGroup.Controls.Add(this.hideDisabledLink);
			this.inputsGroup.Controls.Add(this.reloadAllLink);
			this.inputsGroup.Controls.Add(this.reloadInputLink);
			this.inputsGroup.Controls.Add(this.resumeAllLink);
			this.inputsGroup.Controls.Add(this.resumeLink);
			this.inputsGroup.Controls.Add(this.deleteInputLink);
			this.inputsGroup.Controls.Add(this.editInputLink);
			this.inputsGroup.Controls.Add(this.importLogsLink);
			this.inputsGroup.Dock = System.Windows.Forms.DockStyle.Top;
			this.inputsGroup.Expanded = true;
			this.inputsGroup.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.inputsGroup.Location = new System.Drawing.Point(8, 8);
			this.inputsGroup.Name = "inputsGroup";
			this.inputsGroup.Padding = new System.Windows.Forms.Padding(12, 30, 12, 12);
			this.inputsGroup.Size = new System.Drawing.Size(167, 210);
			this.inputsGroup.TabIndex = 1;
			this.inputsGroup.Text = "Inputs";
			// 
			// hideDisabledLink
			// 
			this.hideDisabledLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.hideDisabledLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.hideDisabledLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.hideDisabledLink.ID = "HideDisabledInputs";
			this.hideDisabledLink.Image = ((System.Drawing.Image)(global::SyviNia.Analyzer.Properties.Resources.SelectNone));
			this.hideDisabledLink.Location = new System.Drawing.Point(12, 177);
			this.hideDisabledLink.Name = "hideDisabledLink";
			this.hideDisabledLink.Size = new System.Drawing.Size(143, 21);
			this.hideDisabledLink.TabIndex = 6;
			this.hideDisabledLink.Text = "Hide Inactive Inputs";
			this.hideDisabledLink.TaskClicked += new System.EventHandler(this.hideDisabledLink_TaskClicked);
			// 
			// deleteInputLink
			// 
			this.deleteInputLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.deleteInputLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.deleteInputLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.deleteInputLink.ID = "DeleteInput";
			this.deleteInputLink.Image = ((System.Drawing.Image)(global::SyviNia.Analyzer.Properties.Resources.Delete));
			this.deleteInputLink.Location = new System.Drawing.Point(12, 72);
			this.deleteInputLink.Name = "deleteInputLink";
			this.deleteInputLink.Size = new System.Drawing.Size(143, 21);
			this.deleteInputLink.TabIndex = 2;
			this.deleteInputLink.Text = "Delete Input";
			this.deleteInputLink.TaskClicked += new System.EventHandler(this.deleteInputLink_TaskClicked);
			// 
			// editInputLink
			// 
			this.editInputLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.editInputLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.editInputLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.editInputLink.ID = "EditInput";
			this.editInputLink.Image = ((System.Drawing.Image)(global::SyviNia.Analyzer.Properties.Resources.Edit));
			this.editInputLink.Location = new System.Drawing.Point(12, 51);
			this.editInputLink.Name = "editInputLink";
			this.editInputLink.Size = new System.Drawing.Size(143, 21);
			this.editInputLink.TabIndex = 1;
			this.editInputLink.Text = "Edit Input";
			this.editInputLink.TaskClicked += new System.EventHandler(this.editInputLink_TaskClicked);
			// 
			// importLogsLink
			// 
			this.importLogsLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.importLogsLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.importLogsLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.importLogsLink.ID = "ImportLogs";
			this.importLogsLink.Image = ((System.Drawing.Image)(global::SyviNia.Analyzer.Properties.Resources.New));
			this.importLogsLink.Location = new System.Drawing.Point(12, 30);
			this.importLogsLink.Name = "importLogsLink";
			this.importLogsLink.Size = new System.Drawing.Size(143, 21);
			this.importLogsLink.TabIndex = 8;
			this.importLogsLink.Text = "Import logs";
			this.importLogsLink.TaskClicked += new System.EventHandler(this.importLogsLink_TaskClicked);
			// 
			// moduleSplit
			// 
			this.moduleSplit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.moduleSplit.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.moduleSplit.Location = new System.Drawing.Point(0, 0);
			this.moduleSplit.Name = "moduleSplit";
			// 
			// moduleSplit.Panel1
			// 
			this.moduleSplit.Panel1.Controls.Add(this.storageView);
			this.moduleSplit.Panel1.Controls.Add(this.paleHeaderBar1);
			// 
			// moduleSplit.Panel2
			// 
			this.moduleSplit.Panel2.Controls.Add(this.inputsSplit);
			this.moduleSplit.Size = new System.Drawing.Size(632, 468);
			this.moduleSplit.SplitterDistance = 195;
			this.moduleSplit.TabIndex = 11;
			// 
			// paleHeaderBar1
			// 
			this.paleHeaderBar1.caption = "Storages";
			this.paleHeaderBar1.ColorBottom = System.Drawing.Color.White;
			this.paleHeaderBar1.ColorShadow = System.Drawing.Color.Transparent;
			this.paleHeaderBar1.ColorText = System.Drawing.SystemColors.WindowText;
			this.paleHeaderBar1.ColorTop = System.Drawing.Color.White;
			this.paleHeaderBar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.paleHeaderBar1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.paleHeaderBar1.Gel = false;
			this.paleHeaderBar1.ImageIndex = 0;
			this.paleHeaderBar1.ImageList = null;
			this.paleHeaderBar1.Location = new System.Drawing.Point(0, 0);
			this.paleHeaderBar1.Name = "paleHeaderBar1";
			this.paleHeaderBar1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this.paleHeaderBar1.Shadow = false;
			this.paleHeaderBar1.Size = new System.Drawing.Size(195, 31);
			this.paleHeaderBar1.TabIndex = 3;
			// 
			// inputsSplit
			// 
			this.inputsSplit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.inputsSplit.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.inputsSplit.Location = new System.Drawing.Point(0, 0);
			this.inputsSplit.Name = "inputsSplit";
			this.inputsSplit.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// inputsSplit.Panel1
			// 
			this.inputsSplit.Panel1.Controls.Add(this.inputsTreeView);
			this.inputsSplit.Panel1.Controls.Add(this.StorageDamagedpanel);
			this.inputsSplit.Panel1.Controls.Add(this.paleHeaderBar2);
			// 
			// inputsSplit.Panel2
			// 
			this.inputsSplit.Panel2.Controls.Add(this.issuePanel);
			this.inputsSplit.Size = new System.Drawing.Size(433, 468);
			this.inputsSplit.SplitterDistance = 317;
			this.inputsSplit.TabIndex = 0;
			// 
			// inputsTreeView
			// 
			this.inputsTreeView.AllowColumnClick = false;
			this.inputsTreeView.AllowDrop = true;
			this.inputsTreeView.BackColor = System.Drawing.SystemColors.Window;
			this.inputsTreeView.Changing = false;
			this.inputsTreeView.Columns.Add(this.inputColumn2);
			this.inputsTreeView.Columns.Add(this.recordsColumn2);
			this.inputsTreeView.Columns.Add(this.importedSizeColumn);
			this.inputsTreeView.Columns.Add(this.sizeRowsColumn);
			this.inputsTreeView.Columns.Add(this.progressColumn);
			this.inputsTreeView.Columns.Add(this.formatColumn);
			this.inputsTreeView.Columns.Add(this.issuesCountColumn);
			this.inputsTreeView.ContextMenu = this.inputContextMenu;
			this.inputsTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.inputsTreeView.DoubleClickExpand = false;
			this.inputsTreeView.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.inputsTreeView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.inputsTreeView.Location = new System.Drawing.Point(0, 93);
			this.inputsTreeView.Name = "inputsTreeView";
			this.inputsTreeView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.inputsTreeView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.inputsTreeView.SelectedIndex = -1;
			this.inputsTreeView.SelectedNode = null;
			this.inputsTreeView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.inputsTreeView.ShowBorder = false;
			this.inputsTreeView.Size = new System.Drawing.Size(433, 224);
			this.inputsTreeView.TabIndex = 15;
			// 
			// inputColumn2
			// 
			this.inputColumn2.ID = "Input";
			this.inputColumn2.Text = "Input";
			stringFormat54.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat54.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat54.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat54.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat54.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.inputColumn2.TextFormat = stringFormat54;
			this.inputColumn2.Width = 180;
			// 
			// recordsColumn2
			// 
			this.recordsColumn2.ID = "Records";
			this.recordsColumn2.Text = "Records";
            stringFormat55.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat55.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat55.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat55.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat55.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.recordsColumn2.TextFormat = stringFormat55;
			this.recordsColumn2.Width = 60;
			// 
			// importedSizeColumn
			// 
			this.importedSizeColumn.ID = "ImportedSize";
			this.importedSizeColumn.Text = "Imported Size";
			stringFormat56.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat56.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat56.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat56.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat56.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.importedSizeColumn.TextFormat = stringFormat56;
			this.importedSizeColumn.Width = 80;
			// 
			// sizeRowsColumn
			// 
			this.sizeRowsColumn.ID = "SizeRows";
			this.sizeRowsColumn.Text = "Size / Rows";
			stringFormat57.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat57.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat57.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat57.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat57.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.sizeRowsColumn.TextFormat = stringFormat57;
			this.sizeRowsColumn.Width = 70;
			// 
			// progressColumn
			// 
			this.progressColumn.ID = "Progress";
			this.progressColumn.OwnerDraw = true;
			this.progressColumn.Text = "Progress";
			stringFormat58.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat58.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat58.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat58.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat58.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.progressColumn.TextFormat = stringFormat58;
			this.progressColumn.Width = 100;
			// 
			// formatColumn
			// 
			this.formatColumn.ID = "Format";
			this.formatColumn.Text = "Format";
			stringFormat59.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat59.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat59.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat59.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat59.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.formatColumn.TextFormat = stringFormat59;
			this.formatColumn.Width = 55;
			// 
			// issuesCountColumn
			// 
			this.issuesCountColumn.FillWidth = true;
			this.issuesCountColumn.ID = "IssuesCount";
			this.issuesCountColumn.Text = "Issues Count";
			stringFormat60.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat60.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat60.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat60.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat60.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.issuesCountColumn.TextFormat = stringFormat60;
			this.issuesCountColumn.Width = 16;
			// 
			// StorageDamagedpanel
			// 
			this.StorageDamagedpanel.AutoSize = true;
			this.StorageDamagedpanel.BackColor = System.Drawing.SystemColors.Info;
			this.StorageDamagedpanel.Controls.Add(this.DamagedStorageButtonPanel);
			this.StorageDamagedpanel.Controls.Add(this.damagedStorageMsgPanel);
			this.StorageDamagedpanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.StorageDamagedpanel.Location = new System.Drawing.Point(0, 31);
			this.StorageDamagedpanel.Name = "StorageDamagedpanel";
			this.StorageDamagedpanel.Size = new System.Drawing.Size(433, 62);
			this.StorageDamagedpanel.TabIndex = 14;
			this.StorageDamagedpanel.Visible = false;
			// 
			// DamagedStorageButtonPanel
			// 
			this.DamagedStorageButtonPanel.AutoSize = true;
			this.DamagedStorageButtonPanel.BackColor = System.Drawing.SystemColors.Info;
			this.DamagedStorageButtonPanel.Controls.Add(this.PropLinkLabel);
			this.DamagedStorageButtonPanel.Controls.Add(this.RepairLinkLabel);
			this.DamagedStorageButtonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.DamagedStorageButtonPanel.Location = new System.Drawing.Point(0, 46);
			this.DamagedStorageButtonPanel.Name = "DamagedStorageButtonPanel";
			this.DamagedStorageButtonPanel.Padding = new System.Windows.Forms.Padding(0, 0, 3, 3);
			this.DamagedStorageButtonPanel.Size = new System.Drawing.Size(433, 16);
			this.DamagedStorageButtonPanel.TabIndex = 18;
			// 
			// PropLinkLabel
			// 
			this.PropLinkLabel.AutoSize = true;
			this.PropLinkLabel.BackColor = System.Drawing.SystemColors.Info;
			this.PropLinkLabel.Location = new System.Drawing.Point(3, 0);
			this.PropLinkLabel.Name = "PropLinkLabel";
			this.PropLinkLabel.Size = new System.Drawing.Size(81, 13);
			this.PropLinkLabel.TabIndex = 19;
			this.PropLinkLabel.TabStop = true;
			this.PropLinkLabel.Text = "View Properties";
			// 
			// RepairLinkLabel
			// 
			this.RepairLinkLabel.AutoSize = true;
			this.RepairLinkLabel.BackColor = System.Drawing.SystemColors.Info;
			this.RepairLinkLabel.Location = new System.Drawing.Point(90, 0);
			this.RepairLinkLabel.Name = "RepairLinkLabel";
			this.RepairLinkLabel.Size = new System.Drawing.Size(79, 13);
			this.RepairLinkLabel.TabIndex = 18;
			this.RepairLinkLabel.TabStop = true;
			this.RepairLinkLabel.Text = "Repair Storage";
			// 
			// damagedStorageMsgPanel
			// 
			this.damagedStorageMsgPanel.AutoSize = true;
			this.damagedStorageMsgPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.damagedStorageMsgPanel.Location = new System.Drawing.Point(0, 0);
			this.damagedStorageMsgPanel.Name = "damagedStorageMsgPanel";
			this.damagedStorageMsgPanel.Size = new System.Drawing.Size(433, 46);
			this.damagedStorageMsgPanel.TabIndex = 15;
			this.damagedStorageMsgPanel.Text = "This storage appears to be damaged. Check the diagnostic tab on the storage proper" +
    "ties.";
			// 
			// paleHeaderBar2
			// 
			this.paleHeaderBar2.caption = "Inputs";
			this.paleHeaderBar2.ColorBottom = System.Drawing.Color.White;
			this.paleHeaderBar2.ColorShadow = System.Drawing.Color.Transparent;
			this.paleHeaderBar2.ColorText = System.Drawing.SystemColors.WindowText;
			this.paleHeaderBar2.ColorTop = System.Drawing.Color.White;
			this.paleHeaderBar2.Dock = System.Windows.Forms.DockStyle.Top;
			this.paleHeaderBar2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.paleHeaderBar2.Gel = false;
			this.paleHeaderBar2.ImageIndex = 0;
			this.paleHeaderBar2.ImageList = null;
			this.paleHeaderBar2.Location = new System.Drawing.Point(0, 0);
			this.paleHeaderBar2.Name = "paleHeaderBar2";
			this.paleHeaderBar2.Padding = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this.paleHeaderBar2.Shadow = false;
			this.paleHeaderBar2.Size = new System.Drawing.Size(433, 31);
			this.paleHeaderBar2.TabIndex = 10;
			// 
			// quickLinksGroup
			// 
			this.quickLinksGroup.AutoSize = true;
			this.quickLinksGroup.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.quickLinksGroup.Controls.Add(this.publishStorageLink);
			this.quickLinksGroup.Controls.Add(this.publishReportLink);
			this.quickLinksGroup.Controls.Add(this.generateReportLink);
			this.quickLinksGroup.Controls.Add(this.analyzeStorageLink);
			this.quickLinksGroup.Dock = System.Windows.Forms.DockStyle.Top;
			this.quickLinksGroup.Expanded = true;
			this.quickLinksGroup.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.quickLinksGroup.Location = new System.Drawing.Point(8, 449);
			this.quickLinksGroup.Name = "quickLinksGroup";
			this.quickLinksGroup.Padding = new System.Windows.Forms.Padding(12, 30, 12, 12);
			this.quickLinksGroup.Size = new System.Drawing.Size(167, 126);
			this.quickLinksGroup.TabIndex = 2;
			this.quickLinksGroup.Text = "Quick Links";
			// 
			// publishStorageLink
			// 
			this.publishStorageLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.publishStorageLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.publishStorageLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.publishStorageLink.ID = "PublishStorage";
			this.publishStorageLink.Image = ((System.Drawing.Image)(global::SyviNia.Analyzer.Properties.Resources.StoragePublish));
			this.publishStorageLink.Location = new System.Drawing.Point(12, 93);
			this.publishStorageLink.Name = "publishStorageLink";
			this.publishStorageLink.Size = new System.Drawing.Size(143, 21);
			this.publishStorageLink.TabIndex = 21;
			this.publishStorageLink.Text = "Publish Storage";
			this.publishStorageLink.TaskClicked += new System.EventHandler(this.publishStorageLink_TaskClicked);
			// 
			// publishReportLink
			// 
			this.publishReportLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.publishReportLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.publishReportLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.publishReportLink.ID = "PublishReport";
			this.publishReportLink.Image = ((System.Drawing.Image)(global::SyviNia.Analyzer.Properties.Resources.ReportPublish));
			this.publishReportLink.Location = new System.Drawing.Point(12, 72);
			this.publishReportLink.Name = "publishReportLink";
			this.publishReportLink.Size = new System.Drawing.Size(143, 21);
			this.publishReportLink.TabIndex = 20;
			this.publishReportLink.Text = "Publish Report";
			this.publishReportLink.TaskClicked += new System.EventHandler(this.publishReportLink_TaskClicked);
			// 
			// generateReportLink
			// 
			this.generateReportLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.generateReportLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.generateReportLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.generateReportLink.ID = "AnalyzeStorage";
			this.generateReportLink.Image = ((System.Drawing.Image)(global::SyviNia.Analyzer.Properties.Resources.Run));
			this.generateReportLink.Location = new System.Drawing.Point(12, 51);
			this.generateReportLink.Name = "generateReportLink";
			this.generateReportLink.Size = new System.Drawing.Size(143, 21);
			this.generateReportLink.TabIndex = 19;
			this.generateReportLink.Text = "Generate Report";
			this.generateReportLink.TaskClicked += new System.EventHandler(this.generateReportLink_TaskClicked);
			// 
			// analyzeStorageLink
			// 
			this.analyzeStorageLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.analyzeStorageLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.analyzeStorageLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.analyzeStorageLink.ID = "AnalyzeStorage";
			this.analyzeStorageLink.Image = ((System.Drawing.Image)(global::SyviNia.Analyzer.Properties.Resources.New));
			this.analyzeStorageLink.Location = new System.Drawing.Point(12, 30);
			this.analyzeStorageLink.Name = "analyzeStorageLink";
			this.analyzeStorageLink.Size = new System.Drawing.Size(143, 21);
			this.analyzeStorageLink.TabIndex = 5;
			this.analyzeStorageLink.Text = "Analyze data";
			this.analyzeStorageLink.TaskClicked += new System.EventHandler(this.analyzeStorageLink_TaskClicked);
			// 
			// StorageModuleForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(832, 472);
			this.Name = "StorageModuleForm";
			this.Controls.SetChildIndex(this.dockTaskPad, 0);
			this.Controls.SetChildIndex(this.moduleControls, 0);
			this.moduleControls.ResumeLayout(false);
			this.dockTaskPad.ResumeLayout(false);
			this.dockTaskPad.PerformLayout();
			this.issuePanel.ResumeLayout(false);
			this.secondIssuePanel.ResumeLayout(false);
			this.secondIssuePanel.PerformLayout();
			this.issuesSpyBar.ResumeLayout(false);
			this.issuesSpyBar.PerformLayout();
			this.issueFilterMenu.ResumeLayout(false);
			this.storagesGroup.ResumeLayout(false);
			this.inputsGroup.ResumeLayout(false);
			this.moduleSplit.Panel1.ResumeLayout(false);
			this.moduleSplit.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.moduleSplit)).EndInit();
			this.moduleSplit.ResumeLayout(false);
			this.inputsSplit.Panel1.ResumeLayout(false);
			this.inputsSplit.Panel1.PerformLayout();
			this.inputsSplit.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.inputsSplit)).EndInit();
			this.inputsSplit.ResumeLayout(false);
			this.StorageDamagedpanel.ResumeLayout(false);
			this.StorageDamagedpanel.PerformLayout();
			this.DamagedStorageButtonPanel.ResumeLayout(false);
			this.DamagedStorageButtonPanel.PerformLayout();
			this.quickLinksGroup.ResumeLayout(false);
			this.ResumeLayout(false);

		}


		private void issuesView_CountChanged(object sender, SyviNia.Controls.ViewCountChangedEventArgs e)
		{
			this.issuesView.Columns[this.issuesView.Columns.IndexOf(this.issueViewColumn)].Text = this.module.Localizer.GetFormat("IssuesCount", this.issuesView.Count);
		}

		/// <summary>
		/// Applies the shared spy bar settings to the issues toolbar after the base update, then
		/// refreshes the inputs footer through the module.
		/// </summary>
		public override void UpdateUI()
		{
			base.UpdateUI();

			Analyzer.ApplySpyBarSettings(this.issuesSpyBar);
			this.module.RefreshInputFooter();
		}



		private void storageView_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			
		}

		/// <summary>
		/// The Delete key on the storage list calls module.Close, the same call as the Close
		/// Storage link, not module.Delete.
		/// </summary>
		private void storageView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Delete)
			{
				this.module.Close();
			}
		}

		/// <summary>
		/// Dispatches on the clicked item's Name, so renaming a toolbar button silently breaks its
		/// action. Clicks on the filter drop-down or the separator match no branch and do nothing.
		/// The "CreateIssueLog" button maps to module.Review.
		/// </summary>
		private void issuesSpyBar_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			

			string name = e.ClickedItem.Name;

			if(name == "Dismiss")
			{
				this.module.Dismiss();
			}
			else if(name == "DismissAll")
			{
				this.module.DismissAll();
			}
			else if(name == "Email")
			{
				this.module.EmailIssues();
			}
			else if(name == "CreateIssueLog")
			{
				this.module.Review();
			}
			else if(name == "Copy")
			{
				this.module.CopyIssues();
			}
			else if(name == "Help")
			{
				this.module.IssuesHelp();
			}
		}
		
		/// <summary>
		/// Treats the menu item's Tag as a bit index. For example, Medium's Tag "2" gives 1
		/// &lt;&lt; 2 = 4. XOR then toggles that bit in module.issueFilter, so clicking twice
		/// restores the original mask. The item's Checked state is flipped separately, so it only
		/// mirrors the bit if both started in agreement. The new mask is saved as "IssueFilter"
		/// before the view refreshes.
		/// </summary>
		private void FilterPriority_Click(object sender, System.EventArgs e)
		{
			int fpriority = 1 << int.Parse((string)((ToolStripMenuItem)sender).Tag);
			ToolStripMenuItem menu = (ToolStripMenuItem)sender;

			menu.Checked = !menu.Checked;

			module.issueFilter = module.issueFilter ^ fpriority;
			Analyzer.Options.SetInt32("IssueFilter", module.issueFilter);
			module.RefreshIssueView();
		}

		/// <summary>
		/// Grouping state lives only in FilterGroup.Checked. Unlike the priority mask, it is not
		/// written to Analyzer.Options.
		/// </summary>
		private void FilterGroup_Click(object sender, System.EventArgs e)
		{
			ToolStripMenuItem menu = (ToolStripMenuItem)FilterGroup;

			menu.Checked = !menu.Checked;
			module.RefreshIssueView();
			
		}

		/// <summary>
		/// Fills column 1 (the "Line" column) of a tree row from the issue's Data. Rows without
		/// user data, or whose issue has null Data, get an empty string. UserData must be an Issue
		/// or the cast throws.
		/// </summary>
		private void issuesTree_NeedData(object sender, SyviNia.Controls.TreeViewNeedDataEventArgs e)
		{
			if(e.Node.UserData != null && ((Issue)e.Node.UserData).Data != null)
			{
				e.Item[1] = ((Issue)e.Node.UserData).Data.ToString();
			}
			else
			{
				e.Item[1] = "";
			}
        }

		private void newStorageLink_TaskClicked(object sender, System.EventArgs e)
		{
			this.module.New();
		}

		private void openStorageLink_TaskClicked(object sender, System.EventArgs e)
		{
			this.module.Open();
		}

		private void closeStorageLink_TaskClicked(object sender, System.EventArgs e)
		{
			this.module.Close();
		}

		private void clearStorageLink_TaskClicked(object sender, System.EventArgs e)
		{
			this.module.Clear();
		}

		private void deleteStorageLink_TaskClicked(object sender, System.EventArgs e)
		{
			this.module.Delete();
		}

		private void storagePropertiesLink_TaskClicked(object sender, System.EventArgs e)
		{
			this.module.Properties();
		}



		private void editInputLink_TaskClicked(object sender, System.EventArgs e)
		{
			this.module.Edit();
		}

		private void deleteInputLink_TaskClicked(object sender, System.EventArgs e)
		{
			this.module.DeleteInput();
		}

		private void resumeLink_TaskClicked(object sender, System.EventArgs e)
		{
			this.module.ImportInput();
		}

		private void resumeAllLink_TaskClicked(object sender, System.EventArgs e)
		{
			this.module.Import();
		}

		private void reloadInputLink_TaskClicked(object sender, System.EventArgs e)
		{
			this.module.ReloadInput();
		}

		/// <summary>
		/// Also reached from ReloadAllMenuItem. The confirmation uses the "ReloadAllWarning" key of
		/// DontShowAgainDialog, and the reload runs only when the result is Yes.
		/// </summary>
		private void reloadAllLink_TaskClicked(object sender, System.EventArgs e)
		{
			if(DontShowAgainDialog.Show(this, "ReloadAllWarning", "Are you sure you want to clear all data from this storage and reload from the original logs?", DialogResult.Yes, MessageBoxIcon.Question, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				this.module.Reload();
            }
        }

		/// <summary>
		/// The flag is toggled and saved before HideInputs runs, so the inputs view is rebuilt from
		/// the new value.
		/// </summary>
		private void hideDisabledLink_TaskClicked(object sender, System.EventArgs e)
		{
			this.module.HideDisabledInputs = !this.module.HideDisabledInputs;
			Analyzer.Options.SetBoolean("HideDisabledInputs", this.module.HideDisabledInputs);
			this.module.HideInputs();
		}

		private void importLogsLink_TaskClicked(object sender, System.EventArgs e)
		{
			this.module.Add();
		}

		/// <summary>
		/// Switches the main form to the summary module first, then starts the analysis there. The
		/// storage is looked up by storageView's selected row index, which assumes the rows are in
		/// the same order as Analyzer.Storages.
		/// </summary>
		private void analyzeStorageLink_TaskClicked(object sender, System.EventArgs e)
		{
			Analyzer.MainForm.ActiveModule = Analyzer.summaryModule;

			Analyzer.summaryModule.NewAnalysis(Analyzer.Storages[this.storageView.SelectedIndex]);
		}

		private void taskPadLink1_TaskClicked(object sender, System.EventArgs e)
		{
			Analyzer.TaskManager.Run(new StorageReaderTask(Analyzer.Storages[this.storageView.SelectedIndex]));
		}

		/// <summary>
		/// With a selected storage, the purge is limited to that storage's location. With no
		/// selection, Storages is null and the choice is left to the wizard, which is given every
		/// open storage. The wizard edits this same settings object, and the task runs only when
		/// Execute returns true.
		/// </summary>
		private void purgeStorageLink_TaskClicked(object sender, System.EventArgs e)
		{
			StoragePurgeTaskSettings settings = new StoragePurgeTaskSettings();

			if(this.storageView.SelectedIndex > -1)
			{
				settings.Storages = new string[]{Analyzer.Storages[this.storageView.SelectedIndex].Location};
			}
			else
			{
				settings.Storages = null;
			}

			if(new SyviNia.Analyzer.Display.StoragePurgeWizalog(settings, new TaskStorages(Analyzer.Storages), false).Execute() == true)
			{
				Analyzer.TaskManager.Run(new StoragePurgeTask(settings));
			}
		}
		/// <summary>
		/// Works on a clone of the global publish settings, so cancelling the wizard leaves the
		/// globals untouched. The wizard and the task share that one settings object. Its storage
		/// list is replaced by the selected storage's location, and on success a further clone is
		/// written back to the globals before the task starts.
		/// </summary>
		private void publishStorageLink_TaskClicked(object sender, System.EventArgs e)
		{
			// Load the task settings from the global settings object		
			WebModulePublishStorageTask publishStorageTask = new WebModulePublishStorageTask();
			publishStorageTask.Settings = (WebModulePublishStorageSettings)Analyzer.Settings.WebModulePublishStorageSettings.Clone();


			WebModuleStorageWizalog wizard = new WebModuleStorageWizalog();
			wizard.Storages = new TaskStorages(Analyzer.Storages);
			wizard.TaskSettings = publishStorageTask.Settings;   
			wizard.IsTask = false;

			wizard.TaskSettings.Storages.Clear();
			wizard.TaskSettings.Storages.AddRange(new string[] {Analyzer.Storages[this.storageView.SelectedIndex].Location});		

			if (wizard.Execute() == true)
			{
				// Save the task settings back because the task is being executed, so the settings will be used the next time
				Analyzer.Settings.WebModulePublishStorageSettings = (WebModulePublishStorageSettings)publishStorageTask.Settings.Clone();
				Analyzer.TaskManager.Run(publishStorageTask); 
			}

		}

		private void ClearAllIssuesTaskPadLink_TaskClicked(object sender, System.EventArgs e)
		{
			this.module.DeleteAllIssues();
		}

		/// <summary>
		/// Follows the same clone, edit and save-back pattern as publishing a storage. After
		/// saving, it resolves the template named in the saved settings and opens those storages
		/// for the missing-field check. The task is skipped if the user declines.
		/// </summary>
		private void publishReportLink_TaskClicked(object sender, System.EventArgs e)
		{
			WebModulePublishReportTask webModulePublishTask= new WebModulePublishReportTask();
			webModulePublishTask.Settings = (WebModulePublishReportSettings)Analyzer.Settings.WebModulePublishReportSettings.Clone();

			WebModuleReportWizalog wizard = new WebModuleReportWizalog();
			wizard.Storages = new TaskStorages(Analyzer.Storages);
			wizard.TaskSettings = webModulePublishTask.Settings;   
			wizard.IsTask = false;

			wizard.TaskSettings.Storages.Clear();
			wizard.TaskSettings.Storages.AddRange(new string[] {Analyzer.Storages[this.storageView.SelectedIndex].Location});		


			if (wizard.Execute() == true)
			{
				// Save the task settings back because the task is being executed, so the settings will be used the next time
				Analyzer.Settings.WebModulePublishReportSettings = (WebModulePublishReportSettings)webModulePublishTask.Settings.Clone();
            	
				WebModulePublishReportSettings s2 = (WebModulePublishReportSettings)Analyzer.Settings.WebModulePublishReportSettings;
				Template template = GlobalObject.GetTemplate(s2.Template);

				if(this.MissingMemberPrompt(s2.Storages.OpenAll(), template) == true)
				{
					Analyzer.TaskManager.Run(webModulePublishTask );
				}
			}
		}

		/// <summary>
		/// Returns false only when validation fails and the user answers No. It returns true when
		/// every used member exists, or when the user agrees to continue with default values. The
		/// validator's out string supplies the list of missing fields shown in the message.
		/// </summary>
		private bool MissingMemberPrompt(Storage[] storages, Template template)
		{
			// Report Missing Members
			string msg = "";
			if(MemberValidator.Validate(storages, template.Schema, template.GetUsedMembers(), out msg) == false)
			{									
				msg = "The selected template uses field(s) that do not exist in your storage. To resolve this, import your data into a new storage and ensure that the missing fields are selected for import.\n\nMissing Fields: " + msg + "\n\nDefault/blank values will be used for the missing field(s) if you continue. Do you wish to continue generating this report?";

				if(MessageBox.Show(msg, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// The wizard is disposed when the using block ends. Report settings are cloned once for
		/// the wizard and again for the task, so the running task does not share the wizard's
		/// object, and the global ReportSettings are never written back here. Analysis and
		/// comparison templates run an AnalysisReportTask. Any other result, including a null
		/// template, since "is" is false for null, runs a TrendReportTask.
		/// </summary>
		private void generateReportLink_TaskClicked(object sender, System.EventArgs e)
		{
			
			using(GenerateReportWizalog wizard = new GenerateReportWizalog())
			{
				wizard.IsTask = false;
				wizard.ReportSettings = (ReportGenerationSettings)Analyzer.Settings.ReportSettings.Clone();

				wizard.Text = wizard.Text +  " - " + wizard.ReportSettings.Name;
				wizard.DocumentName = wizard.ReportSettings.Name;
				
				wizard.ReportSettings.Storages.Clear();
				wizard.ReportSettings.Storages.AddRange(new string[] {Analyzer.Storages[this.storageView.SelectedIndex].Location});

				if(wizard.Execute(this) == true)
				{
					Template template = GlobalObject.GetTemplate(wizard.SelectedTemplateID);
					if(template is AnalysisTemplate || template is ComparisonReportTemplate)
					{
						AnalysisReportTask task = new AnalysisReportTask((ReportGenerationSettings)wizard.ReportSettings.Clone(), wizard.SelectedTemplateID);
						Analyzer.TaskManager.Run(task);
					}
					else
					{
						TrendReportTask task = new TrendReportTask((ReportGenerationSettings)wizard.ReportSettings.Clone(), wizard.SelectedTemplateID);
						Analyzer.TaskManager.Run( task );
					}
				}
			}
			
		}	
	}
}
