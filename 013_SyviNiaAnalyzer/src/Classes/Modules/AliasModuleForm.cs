/*
 * Implements the alias module's screen: a list of aliases on the left, a group frame on the right,
 * and an unassigned-items panel that can be shown or hidden, all driven from task pad links,
 * context menus and tool strips. Nearly every handler forwards to the AliasModule passed to the
 * constructor. The troubleshoot and open/save paths also call Analyzer.CommitAliases, and the
 * troubleshoot paths dispatch "AliasesChanged". The splitter width is kept in Analyzer.Options
 * between sessions. Dragging from the unassigned list relies on a drag box that mouse down sets
 * and mouse up clears.
 */
namespace SyviNia.Analyzer.Classes.Modules
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using SyviNia.Common;
	using SyviNia.Analyzer.Classes.Tasks;
	using SyviNia.Analyzer.Display;
	using SyviNia.Controls;
	using SyviNia.Library;

	public class AliasModuleForm : ModuleForm
	{
		private ViewColumn viewColumn1;
		private ViewColumn viewColumn2;
		private ViewColumn viewColumn3;
		internal Panel unassignedPanel;
		internal SyviNia.Controls.View unassignedView;
		internal AliasFrame aliasFrame;
		private ViewColumn viewColumn4;
		private ViewColumn viewColumn5;
		internal Splitter UnassignedSplitter;
		private ToolTip toolTipProvider;
		private System.ComponentModel.IContainer components;
		internal SpyBar findSpyBar;
		internal SpyBar unassignedSpyBar;
		private ToolStripButton RefreshUnassigned;
		private ToolStripLabel findLabel;
		internal ToolStripTextBox findText;
		private ToolStripButton Find;
		private ToolStripButton Clear;
		internal ContextMenuStrip unassignedMenu;
		private ToolStripMenuItem addToSelectedGroup;
		private ToolStripMenuItem addToNewGroup;
		private ToolStripMenuItem addAsMultipleGroups;
		internal ContextMenuStrip navMenu;
		private ToolStripMenuItem newStringAliasToolStripMenuItem;
		private ToolStripMenuItem newSubnetAliasToolStripMenuItem;
		private ToolStripMenuItem editToolStripMenuItem;
		private ToolStripMenuItem deleteToolStripMenuItem;
		private ToolStripMenuItem openToolStripMenuItem;
		private ToolStripMenuItem saveAllAliasesToolStripMenuItem;
		private SplitContainer SplitContainer1;
		internal ButtonView aliasView;

		/// <summary>
		/// Target of the user actions on this form; assigned once in the constructor.
		/// </summary>
		private AliasModule module;
		private readonly Localizer localizer;

		public AliasModuleForm(AliasModule module)            
		{		
			InitializeComponent();

			this.module = module;

			SplitContainer1.SplitterMoved += new SplitterEventHandler(SplitContainer1_SplitterMoved);

			// The option key is the container name plus "Width", i.e. "SplitContainer1Width". When
			// it is absent, the fallback of 232 matches the designer value. Panel1 is the fixed
			// panel, so this width holds when the form resizes.
			if(Analyzer.Options.Contains(this.SplitContainer1.Name + "Width"))
				this.SplitContainer1.SplitterDistance = Analyzer.Options.GetInt32(this.SplitContainer1.Name + "Width");
			else
				this.SplitContainer1.SplitterDistance = 232;

			this.localizer = Analyzer.GetLocalizer("AliasModuleForm");
		}

		private void SplitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
		{                   
			// Stores Panel1's width, which equals the splitter distance in this vertical split, so
			// the next constructed form reopens at the same position.
			Analyzer.Options.SetInt32(this.SplitContainer1.Name + "Width", this.SplitContainer1.Panel1.Width);
		}

		/// <summary>
		/// The Name values set here are the strings the ItemClicked handlers switch on, so renaming
		/// a menu or tool strip item silently disables its case. The unassigned panel and its
		/// splitter dock right and start hidden; UnassignedLink_TaskClicked toggles them.
		/// </summary>
		private void InitializeComponent()
		{                
			this.components = new System.ComponentModel.Container();
			System.Drawing.StringFormat stringFormat11 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat12 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat13 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat14 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat15 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat16 = new System.Drawing.StringFormat();
			System.ComponentModel.ComponentResourceManager resources = new
				System.ComponentModel.ComponentResourceManager(typeof(AliasModuleForm));            
			this.unassignedPanel = new System.Windows.Forms.Panel();
			this.borderPanel2 = new System.Windows.Forms.Panel();
			this.unassignedView = new SyviNia.Controls.View();
			this.viewColumn3 = new SyviNia.Controls.ViewColumn();
			this.unassignedMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.addToSelectedGroup = new System.Windows.Forms.ToolStripMenuItem();
			this.addToNewGroup = new System.Windows.Forms.ToolStripMenuItem();
			this.addAsMultipleGroups = new System.Windows.Forms.ToolStripMenuItem();
			this.unassignedSpyBar = new SyviNia.Controls.SpyBar();
			this.RefreshUnassigned = new System.Windows.Forms.ToolStripButton();
			this.findSpyBar = new SyviNia.Controls.SpyBar();
			this.findLabel = new System.Windows.Forms.ToolStripLabel();
			this.findText = new System.Windows.Forms.ToolStripTextBox();
			this.Find = new System.Windows.Forms.ToolStripButton();
			this.Clear = new System.Windows.Forms.ToolStripButton();
			this.paleHeaderBar3 = new SyviNia.Controls.PaleHeaderBar();
			this.toolTipProvider = new System.Windows.Forms.ToolTip(this.components);
			this.UnassignedSplitter = new System.Windows.Forms.Splitter();
			this.aliasFrame = new SyviNia.Analyzer.Display.AliasFrame();
			this.viewColumn4 = new SyviNia.Controls.ViewColumn();
			this.viewColumn5 = new SyviNia.Controls.ViewColumn();
			this.navMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.newStringAliasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newSubnetAliasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveAllAliasesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveThisAliasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.troubleshootAliasesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.troubleshootSelectedAliasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.viewColumn1 = new SyviNia.Controls.ViewColumn();
			this.viewColumn2 = new SyviNia.Controls.ViewColumn();
			this.SplitContainer1 = new System.Windows.Forms.SplitContainer();
			this.aliasView = new SyviNia.Analyzer.Display.ButtonView();
			this.viewColumn6 = new SyviNia.Controls.ViewColumn();
			this.paleHeaderBar1 = new SyviNia.Controls.PaleHeaderBar();
			this.borderPanel1 = new System.Windows.Forms.Panel();
			this.paleHeaderBar2 = new SyviNia.Controls.PaleHeaderBar();
			this.aliasesGroup = new SyviNia.Analyzer.Display.AnalyzerTaskPadGroup();
			this.tshootSelectedAliasLink = new SyviNia.Controls.TaskPadLink();
			this.tshootAliasLink = new SyviNia.Controls.TaskPadLink();
			this.saveThisAliasTaskPadLink = new SyviNia.Controls.TaskPadLink();
			this.saveAliasesLink = new SyviNia.Controls.TaskPadLink();
			this.openAliasesLink = new SyviNia.Controls.TaskPadLink();
			this.deleteAliasLink = new SyviNia.Controls.TaskPadLink();
			this.editAliasLink = new SyviNia.Controls.TaskPadLink();
			this.newSubnetAliasLink = new SyviNia.Controls.TaskPadLink();
			this.newAliasLink = new SyviNia.Controls.TaskPadLink();
			this.groupsGroup = new SyviNia.Analyzer.Display.AnalyzerTaskPadGroup();
			this.unassignedLink = new SyviNia.Controls.TaskPadLink();
			this.resolveLink = new SyviNia.Controls.TaskPadLink();
			this.importWindowsLink = new SyviNia.Controls.TaskPadLink();
			this.clearGroupsLink = new SyviNia.Controls.TaskPadLink();
			this.deleteGroupLink = new SyviNia.Controls.TaskPadLink();
			this.editGroupLink = new SyviNia.Controls.TaskPadLink();
			this.addGroupLink = new SyviNia.Controls.TaskPadLink();
			this.importExportGroup = new SyviNia.Analyzer.Display.AnalyzerTaskPadGroup();
			this.newResolveLink = new SyviNia.Controls.TaskPadLink();
			this.exportCsvLink = new SyviNia.Controls.TaskPadLink();
			this.importCsvLink = new SyviNia.Controls.TaskPadLink();
			this.moduleControls.SuspendLayout();
			this.dockTaskPad.SuspendLayout();
			this.unassignedPanel.SuspendLayout();
			this.borderPanel2.SuspendLayout();
			this.unassignedMenu.SuspendLayout();
			this.unassignedSpyBar.SuspendLayout();
			this.findSpyBar.SuspendLayout();
			this.navMenu.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.SplitContainer1)).BeginInit();
			this.SplitContainer1.Panel1.SuspendLayout();
			this.SplitContainer1.Panel2.SuspendLayout();
			this.SplitContainer1.SuspendLayout();
			this.borderPanel1.SuspendLayout();
			this.aliasesGroup.SuspendLayout();
			this.groupsGroup.SuspendLayout();
			this.importExportGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// moduleControls
			// 
			this.moduleControls.Controls.Add(this.SplitContainer1);
			this.moduleControls.Controls.Add(this.UnassignedSplitter);
			this.moduleControls.Controls.Add(this.unassignedPanel);
			this.moduleControls.Size = new System.Drawing.Size(675, 505);
			// 
			// dockTaskPad
			// 
			this.dockTaskPad.Controls.Add(this.groupsGroup);
			this.dockTaskPad.Controls.Add(this.importExportGroup);
			this.dockTaskPad.Controls.Add(this.aliasesGroup);
			this.dockTaskPad.Size = new System.Drawing.Size(200, 505);
			// 
			// unassignedPanel
			// 
			this.unassignedPanel.Controls.Add(this.borderPanel2);
			this.unassignedPanel.Controls.Add(this.paleHeaderBar3);
			this.unassignedPanel.Dock = System.Windows.Forms.DockStyle.Right;
			this.unassignedPanel.Location = new System.Drawing.Point(479, 0);
			this.unassignedPanel.Name = "unassignedPanel";
			this.unassignedPanel.Size = new System.Drawing.Size(196, 505);
			this.unassignedPanel.TabIndex = 3;
			this.unassignedPanel.Visible = false;
			// 
			// borderPanel2
			// 
			this.borderPanel2.Controls.Add(this.unassignedView);
			this.borderPanel2.Controls.Add(this.unassignedSpyBar);
			this.borderPanel2.Controls.Add(this.findSpyBar);
			this.borderPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.borderPanel2.Location = new System.Drawing.Point(0, 31);
			this.borderPanel2.Name = "borderPanel2";
			this.borderPanel2.Padding = new System.Windows.Forms.Padding(1);
			this.borderPanel2.Size = new System.Drawing.Size(196, 474);
			this.borderPanel2.TabIndex = 11;
			// 
			// unassignedView
			// 
			this.unassignedView.BackColor = System.Drawing.SystemColors.Window;
			this.unassignedView.Columns.Add(this.viewColumn3);
			this.unassignedView.ContextMenuStrip = this.unassignedMenu;
			this.unassignedView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.unassignedView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.unassignedView.Location = new System.Drawing.Point(1, 51);
			this.unassignedView.MultiSelect = true;
			this.unassignedView.Name = "unassignedView";
			this.unassignedView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.unassignedView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.unassignedView.SelectedIndex = -1;
			this.unassignedView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.unassignedView.ShowBorder = false;
			this.unassignedView.ShowHeader = false;
			this.unassignedView.Size = new System.Drawing.Size(194, 422);
			this.unassignedView.TabIndex = 6;
			this.unassignedView.DoubleClick += new System.EventHandler(this.UnassignedView_DoubleClick);
			this.unassignedView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.UnassignedView_MouseMove);
			this.unassignedView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.UnassignedView_MouseDown);
			this.unassignedView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.UnassignedView_MouseUp);
			// 
			// viewColumn3
			// 
			this.viewColumn3.FillWidth = true;
			this.viewColumn3.ID = "ViewColumn";
			this.viewColumn3.Text = "ViewColumn";
			stringFormat11.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat11.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat11.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat11.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat11.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn3.TextFormat = stringFormat11;
			this.viewColumn3.Width = 193;
			// 
			// unassignedMenu
			// 
			this.unassignedMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addToSelectedGroup,
            this.addToNewGroup,
            this.addAsMultipleGroups});
			this.unassignedMenu.Name = "contextMenuStrip1";
			this.unassignedMenu.Size = new System.Drawing.Size(279, 70);
			this.unassignedMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.UnassignedMenu_ItemClicked);
			// 
			// addToSelectedGroup
			// 
			this.addToSelectedGroup.Name = "addToSelectedGroup";
			this.addToSelectedGroup.ShortcutKeys = System.Windows.Forms.Keys.Insert;
			this.addToSelectedGroup.Size = new System.Drawing.Size(278, 22);
			this.addToSelectedGroup.Text = "Add to selected group";
			// 
			// addToNewGroup
			// 
			this.addToNewGroup.Name = "addToNewGroup";
			this.addToNewGroup.ShortcutKeys = (System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Insert));
			this.addToNewGroup.Size = new System.Drawing.Size(278, 22);
			this.addToNewGroup.Text = "Add to new group";
			// 
			// addAsMultipleGroups
			// 
			this.addAsMultipleGroups.Name = "addAsMultipleGroups";
			this.addAsMultipleGroups.ShortcutKeys = (System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Insert));
			this.addAsMultipleGroups.Size = new System.Drawing.Size(278, 22);
			this.addAsMultipleGroups.Text = "Add as multiple groups";
			// 
			// unassignedSpyBar
			// 
			this.unassignedSpyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.RefreshUnassigned});
			this.unassignedSpyBar.Location = new System.Drawing.Point(1, 26);
			this.unassignedSpyBar.Name = "unassignedSpyBar";
			this.unassignedSpyBar.Size = new System.Drawing.Size(194, 25);
			this.unassignedSpyBar.TabIndex = 8;
			this.unassignedSpyBar.Text = "spyBar3";
			this.unassignedSpyBar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.UnassignedSpyBar_ItemClicked);
			// 
			// RefreshUnassigned
			// 
			this.RefreshUnassigned.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.RefreshUnassigned.Image = global::SyviNia.Analyzer.Properties.Resources.RefreshGlyph;
			this.RefreshUnassigned.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.RefreshUnassigned.Name = "RefreshUnassigned";
			this.RefreshUnassigned.Size = new System.Drawing.Size(23, 22);
			this.RefreshUnassigned.Text = "Refresh Unassigned";
			// 
			// findSpyBar
			// 
			this.findSpyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.findLabel,
            this.findText,
            this.Find,
            this.Clear});
			this.findSpyBar.Location = new System.Drawing.Point(1, 1);
			this.findSpyBar.Name = "findSpyBar";
			this.findSpyBar.Size = new System.Drawing.Size(194, 25);
			this.findSpyBar.TabIndex = 9;
			this.findSpyBar.Text = "spyBar4";
			this.findSpyBar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.FindSpyBar_ItemClicked);
			// 
			// findLabel
			// 
			this.findLabel.BackColor = System.Drawing.Color.Transparent;
			this.findLabel.Name = "findLabel";
			this.findLabel.Size = new System.Drawing.Size(30, 22);
			this.findLabel.Text = "Find";
			// 
			// findText
			// 
			this.findText.Name = "findText";
			this.findText.Size = new System.Drawing.Size(100, 25);
			// Mono lays a tool strip text box out at the width of its text: the minimum keeps the empty box visible.
			this.findText.TextBox.MinimumSize = new System.Drawing.Size(100, 0);
			this.findText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FindText_KeyPress);
			// 
			// Find
			// 
			this.Find.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.Find.Image = global::SyviNia.Analyzer.Properties.Resources.FilterGlyph;
			this.Find.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.Find.Name = "Find";
			this.Find.Size = new System.Drawing.Size(23, 22);
			this.Find.Text = "Find";
			// 
			// Clear
			// 
			this.Clear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.Clear.Image = global::SyviNia.Analyzer.Properties.Resources.ClearGlyph;
			this.Clear.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.Clear.Name = "Clear";
			this.Clear.Size = new System.Drawing.Size(23, 22);
			this.Clear.Text = "Clear";
			// 
			// paleHeaderBar3
			// 
			this.paleHeaderBar3.caption = "Unassigned";
			this.paleHeaderBar3.ColorBottom = System.Drawing.Color.White;
			this.paleHeaderBar3.ColorShadow = System.Drawing.Color.Transparent;
			this.paleHeaderBar3.ColorText = System.Drawing.SystemColors.WindowText;
			this.paleHeaderBar3.ColorTop = System.Drawing.Color.White;
			this.paleHeaderBar3.Dock = System.Windows.Forms.DockStyle.Top;
			this.paleHeaderBar3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.paleHeaderBar3.Gel = false;
			this.paleHeaderBar3.ImageIndex = 0;
			this.paleHeaderBar3.ImageList = null;
			this.paleHeaderBar3.Location = new System.Drawing.Point(0, 0);
			this.paleHeaderBar3.Name = "paleHeaderBar3";
			this.paleHeaderBar3.Shadow = false;
			this.paleHeaderBar3.Size = new System.Drawing.Size(196, 31);
			this.paleHeaderBar3.TabIndex = 10;
			// 
			// UnassignedSplitter
			// 
			this.UnassignedSplitter.Dock = System.Windows.Forms.DockStyle.Right;
			this.UnassignedSplitter.Location = new System.Drawing.Point(476, 0);
			this.UnassignedSplitter.Name = "UnassignedSplitter";
			this.UnassignedSplitter.Size = new System.Drawing.Size(3, 505);
			this.UnassignedSplitter.TabIndex = 5;
			this.UnassignedSplitter.TabStop = false;
			this.UnassignedSplitter.Visible = false;
			// 
			// aliasFrame
			// 
			this.aliasFrame.Alias = null;
			this.aliasFrame.AllowDrop = true;
			this.aliasFrame.BackColor = System.Drawing.Color.Transparent;
			this.aliasFrame.Colored = false;
			this.aliasFrame.Dock = System.Windows.Forms.DockStyle.Fill;
			this.aliasFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.aliasFrame.Location = new System.Drawing.Point(1, 1);
			this.aliasFrame.Name = "aliasFrame";
			this.aliasFrame.Size = new System.Drawing.Size(238, 472);
			this.aliasFrame.TabIndex = 6;
			this.aliasFrame.SelectionChanged += new System.EventHandler(this.AliasFrame_SelectionChanged);
			// 
			// viewColumn4
			// 
			this.viewColumn4.FillWidth = true;
			this.viewColumn4.ID = "Aliases";
			this.viewColumn4.Text = "Aliases";
			stringFormat12.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat12.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat12.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat12.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat12.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn4.TextFormat = stringFormat12;
			this.viewColumn4.Width = 192;
			// 
			// viewColumn5
			// 
			this.viewColumn5.ID = "Groups";
			this.viewColumn5.Text = "Groups";
			stringFormat13.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat13.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat13.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat13.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat13.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn5.TextFormat = stringFormat13;
			this.viewColumn5.Width = 40;
			// 
			// navMenu
			// 
			this.navMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newStringAliasToolStripMenuItem,
            this.newSubnetAliasToolStripMenuItem,
            this.editToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.openToolStripMenuItem,
            this.saveAllAliasesToolStripMenuItem,
            this.saveThisAliasToolStripMenuItem,
            this.troubleshootAliasesToolStripMenuItem,
            this.troubleshootSelectedAliasToolStripMenuItem});
			this.navMenu.Name = "navMenu";
			this.navMenu.Size = new System.Drawing.Size(235, 202);
			this.navMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.NavMenu_ItemClicked);
			// 
			// newStringAliasToolStripMenuItem
			// 
			this.newStringAliasToolStripMenuItem.Name = "newStringAliasToolStripMenuItem";
			this.newStringAliasToolStripMenuItem.ShortcutKeys = Keys.Insert;
			this.newStringAliasToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
			this.newStringAliasToolStripMenuItem.Text = "New string alias";
			// 
			// newSubnetAliasToolStripMenuItem
			// 
			this.newSubnetAliasToolStripMenuItem.Name = "newSubnetAliasToolStripMenuItem";
			this.newSubnetAliasToolStripMenuItem.ShortcutKeys = (System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Insert));
			this.newSubnetAliasToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
			this.newSubnetAliasToolStripMenuItem.Text = "New subnet alias";
			// 
			// editToolStripMenuItem
			// 
			this.editToolStripMenuItem.Name = "editToolStripMenuItem";
			this.editToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F2;
			this.editToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
			this.editToolStripMenuItem.Text = "Edit";
			// 
			// deleteToolStripMenuItem
			// 
			this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
			this.deleteToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
			this.deleteToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
			this.deleteToolStripMenuItem.Text = "Delete";
			// 
			// openToolStripMenuItem
			// 
			this.openToolStripMenuItem.Name = "openToolStripMenuItem";
			this.openToolStripMenuItem.ShortcutKeys = (System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O));
			this.openToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
			this.openToolStripMenuItem.Text = "Open";
			// 
			// saveAllAliasesToolStripMenuItem
			// 
			this.saveAllAliasesToolStripMenuItem.Name = "saveAllAliasesToolStripMenuItem";
			this.saveAllAliasesToolStripMenuItem.ShortcutKeys = (System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.S));
			this.saveAllAliasesToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
			this.saveAllAliasesToolStripMenuItem.Text = "Save all aliases";
			// 
			// saveThisAliasToolStripMenuItem
			// 
			this.saveThisAliasToolStripMenuItem.Name = "saveThisAliasToolStripMenuItem";
			this.saveThisAliasToolStripMenuItem.ShortcutKeys = (System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S));
			this.saveThisAliasToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
			this.saveThisAliasToolStripMenuItem.Text = "Save this alias";
			// 
			// troubleshootAliasesToolStripMenuItem
			// 
			this.troubleshootAliasesToolStripMenuItem.Name = "troubleshootAliasesToolStripMenuItem";
			this.troubleshootAliasesToolStripMenuItem.ShortcutKeys = (System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.T));
			this.troubleshootAliasesToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
			this.troubleshootAliasesToolStripMenuItem.Text = "Troubleshoot Aliases";
			// 
			// troubleshootSelectedAliasToolStripMenuItem
			// 
			this.troubleshootSelectedAliasToolStripMenuItem.Name = "troubleshootSelectedAliasToolStripMenuItem";
			this.troubleshootSelectedAliasToolStripMenuItem.ShortcutKeys = (System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.T));
			this.troubleshootSelectedAliasToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
			this.troubleshootSelectedAliasToolStripMenuItem.Text = "Troubleshoot This Alias";
			// 
			// viewColumn1
			// 
			this.viewColumn1.ID = "Name";
			this.viewColumn1.Text = "Name";
			stringFormat14.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat14.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat14.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat14.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat14.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn1.TextFormat = stringFormat14;
			this.viewColumn1.Width = 170;
			// 
			// viewColumn2
			// 
			this.viewColumn2.ID = "Values";
			this.viewColumn2.Text = "Values";
			stringFormat15.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat15.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat15.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat15.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat15.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn2.TextFormat = stringFormat15;
			this.viewColumn2.Width = 250;
			// 
			// SplitContainer1
			// 
			this.SplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.SplitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.SplitContainer1.Location = new System.Drawing.Point(0, 0);
			this.SplitContainer1.Name = "SplitContainer1";
			// 
			// SplitContainer1.Panel1
			// 
			this.SplitContainer1.Panel1.Controls.Add(this.aliasView);
			this.SplitContainer1.Panel1.Controls.Add(this.paleHeaderBar1);
			// 
			// SplitContainer1.Panel2
			// 
			this.SplitContainer1.Panel2.Controls.Add(this.borderPanel1);
			this.SplitContainer1.Panel2.Controls.Add(this.paleHeaderBar2);
			this.SplitContainer1.Size = new System.Drawing.Size(476, 505);
			this.SplitContainer1.SplitterDistance = 232;
			this.SplitContainer1.TabIndex = 8;
			// 
			// aliasView
			// 
			this.aliasView.BackColor = System.Drawing.SystemColors.Control;
			this.aliasView.Columns.Add(this.viewColumn6);
			this.aliasView.ContextMenuStrip = this.navMenu;
			this.aliasView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.aliasView.ItemHeight = 56;
			this.aliasView.ItemHeightMax = 56;
			this.aliasView.ItemHeightMin = 56;
			this.aliasView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.aliasView.Location = new System.Drawing.Point(0, 31);
			this.aliasView.Name = "aliasView";
			this.aliasView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.aliasView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.aliasView.SelectedIndex = -1;
			this.aliasView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.aliasView.ShowBorder = false;
			this.aliasView.ShowFocusedItem = false;
			this.aliasView.ShowFooter = false;
			this.aliasView.ShowHeader = false;
			this.aliasView.ShowSelectedItem = false;
			this.aliasView.Size = new System.Drawing.Size(232, 474);
			this.aliasView.TabIndex = 4;
			this.aliasView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AliasView_KeyDown);
			this.aliasView.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.AliasView_KeyPress);
			// 
			// viewColumn6
			// 
			this.viewColumn6.FillWidth = true;
			this.viewColumn6.ID = "Alias";
			this.viewColumn6.Text = "Alias";
			stringFormat16.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat16.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat16.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat16.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat16.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn6.TextFormat = stringFormat16;
			this.viewColumn6.Width = 231;
			// 
			// paleHeaderBar1
			// 
			this.paleHeaderBar1.caption = "Aliases";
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
			this.paleHeaderBar1.Shadow = false;
			this.paleHeaderBar1.Size = new System.Drawing.Size(232, 31);
			this.paleHeaderBar1.TabIndex = 5;
			// 
			// borderPanel1
			// 
			this.borderPanel1.Controls.Add(this.aliasFrame);
			this.borderPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.borderPanel1.Location = new System.Drawing.Point(0, 31);
			this.borderPanel1.Name = "borderPanel1";
			this.borderPanel1.Padding = new System.Windows.Forms.Padding(1);
			this.borderPanel1.Size = new System.Drawing.Size(240, 474);
			this.borderPanel1.TabIndex = 9;
			// 
			// paleHeaderBar2
			// 
			this.paleHeaderBar2.caption = "Groups";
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
			this.paleHeaderBar2.Shadow = false;
			this.paleHeaderBar2.Size = new System.Drawing.Size(240, 31);
			this.paleHeaderBar2.TabIndex = 8;
			// 
			// aliasesGroup
			// 
			this.aliasesGroup.AutoSize = true;
			this.aliasesGroup.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.aliasesGroup.Controls.Add(this.tshootSelectedAliasLink);
			this.aliasesGroup.Controls.Add(this.tshootAliasLink);
			this.aliasesGroup.Controls.Add(this.saveThisAliasTaskPadLink);
			this.aliasesGroup.Controls.Add(this.saveAliasesLink);
			this.aliasesGroup.Controls.Add(this.openAliasesLink);
			this.aliasesGroup.Controls.Add(this.deleteAliasLink);
			this.aliasesGroup.Controls.Add(this.editAliasLink);
			this.aliasesGroup.Controls.Add(this.newSubnetAliasLink);
			this.aliasesGroup.Controls.Add(this.newAliasLink);
			this.aliasesGroup.Dock = System.Windows.Forms.DockStyle.Top;
			this.aliasesGroup.Expanded = true;
			this.aliasesGroup.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.aliasesGroup.Location = new System.Drawing.Point(8, 8);
			this.aliasesGroup.Name = "aliasesGroup";
			this.aliasesGroup.Padding = new System.Windows.Forms.Padding(12, 30, 12, 12);
			this.aliasesGroup.Size = new System.Drawing.Size(167, 231);
			this.aliasesGroup.TabIndex = 0;
			this.aliasesGroup.Text = "Aliases";
			// 
			// tshootSelectedAliasLink
			// 
			this.tshootSelectedAliasLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.tshootSelectedAliasLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.tshootSelectedAliasLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.tshootSelectedAliasLink.ID = "TShootSingle";
			this.tshootSelectedAliasLink.Image = global::SyviNia.Analyzer.Properties.Resources.TroubleshootAliases;
			this.tshootSelectedAliasLink.Location = new System.Drawing.Point(12, 198);
			this.tshootSelectedAliasLink.Name = "tshootSelectedAliasLink";
			this.tshootSelectedAliasLink.Size = new System.Drawing.Size(143, 21);
			this.tshootSelectedAliasLink.TabIndex = 10;
			this.tshootSelectedAliasLink.Text = "Troubleshoot this Alias";
			this.tshootSelectedAliasLink.TaskClicked += new System.EventHandler(this.TshootSelectedAliasLink_TaskClicked);
			// 
			// tshootAliasLink
			// 
			this.tshootAliasLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.tshootAliasLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.tshootAliasLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.tshootAliasLink.ID = "TShoot";
			this.tshootAliasLink.Image = global::SyviNia.Analyzer.Properties.Resources.TroubleshootAliases;
			this.tshootAliasLink.Location = new System.Drawing.Point(12, 177);
			this.tshootAliasLink.Name = "tshootAliasLink";
			this.tshootAliasLink.Size = new System.Drawing.Size(143, 21);
			this.tshootAliasLink.TabIndex = 9;
			this.tshootAliasLink.Text = "Troubleshoot Aliases";
			this.tshootAliasLink.TaskClicked += new System.EventHandler(this.TshootAliasLink_TaskClicked);
			// 
			// saveThisAliasTaskPadLink
			// 
			this.saveThisAliasTaskPadLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.saveThisAliasTaskPadLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.saveThisAliasTaskPadLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.saveThisAliasTaskPadLink.ID = "SaveThisAlias";
			this.saveThisAliasTaskPadLink.Image = global::SyviNia.Analyzer.Properties.Resources.Save;
			this.saveThisAliasTaskPadLink.Location = new System.Drawing.Point(12, 156);
			this.saveThisAliasTaskPadLink.Name = "saveThisAliasTaskPadLink";
			this.saveThisAliasTaskPadLink.Size = new System.Drawing.Size(143, 21);
			this.saveThisAliasTaskPadLink.TabIndex = 8;
			this.saveThisAliasTaskPadLink.Text = "Save this Alias";
			this.saveThisAliasTaskPadLink.TaskClicked += new System.EventHandler(this.SaveThisAliasTaskPadLink_TaskClicked);
			// 
			// saveAliasesLink
			// 
			this.saveAliasesLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.saveAliasesLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.saveAliasesLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.saveAliasesLink.ID = "SaveAlias";
			this.saveAliasesLink.Image = global::SyviNia.Analyzer.Properties.Resources.Save;
			this.saveAliasesLink.Location = new System.Drawing.Point(12, 135);
			this.saveAliasesLink.Name = "saveAliasesLink";
			this.saveAliasesLink.Size = new System.Drawing.Size(143, 21);
			this.saveAliasesLink.TabIndex = 5;
			this.saveAliasesLink.Text = "Save Aliases";
			this.saveAliasesLink.TaskClicked += new System.EventHandler(this.SaveAliasesLink_TaskClicked);
			// 
			// openAliasesLink
			// 
			this.openAliasesLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.openAliasesLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.openAliasesLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.openAliasesLink.ID = "LoadAlias";
			this.openAliasesLink.Image = global::SyviNia.Analyzer.Properties.Resources.Open;
			this.openAliasesLink.Location = new System.Drawing.Point(12, 114);
			this.openAliasesLink.Name = "openAliasesLink";
			this.openAliasesLink.Size = new System.Drawing.Size(143, 21);
			this.openAliasesLink.TabIndex = 4;
			this.openAliasesLink.Text = "Open Aliases";
			this.openAliasesLink.TaskClicked += new System.EventHandler(this.OpenAliasesLink_TaskClicked);
			// 
			// deleteAliasLink
			// 
			this.deleteAliasLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.deleteAliasLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.deleteAliasLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.deleteAliasLink.ID = "DeleteAlias";
			this.deleteAliasLink.Image = ((System.Drawing.Image)(resources.GetObject("deleteAliasLink.Image")));
			this.deleteAliasLink.Location = new System.Drawing.Point(12, 93);
			this.deleteAliasLink.Name = "deleteAliasLink";
			this.deleteAliasLink.Size = new System.Drawing.Size(143, 21);
			this.deleteAliasLink.TabIndex = 3;
			this.deleteAliasLink.Text = "Delete Alias";
			this.deleteAliasLink.TaskClicked += new System.EventHandler(this.DeleteAliasLink_TaskClicked);
			// 
			// editAliasLink
			// 
			this.editAliasLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.editAliasLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.editAliasLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.editAliasLink.ID = "EditAlias";
			this.editAliasLink.Image = ((System.Drawing.Image)(resources.GetObject("editAliasLink.Image")));
			this.editAliasLink.Location = new System.Drawing.Point(12, 72);
			this.editAliasLink.Name = "editAliasLink";
			this.editAliasLink.Size = new System.Drawing.Size(143, 21);
			this.editAliasLink.TabIndex = 2;
			this.editAliasLink.Text = "Edit Alias";
			this.editAliasLink.TaskClicked += new System.EventHandler(this.EditAliasLink_TaskClicked);
			// 
			// newSubnetAliasLink
			// 
			this.newSubnetAliasLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.newSubnetAliasLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.newSubnetAliasLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.newSubnetAliasLink.ID = "NewSubnetAlias";
			this.newSubnetAliasLink.Image = ((System.Drawing.Image)(resources.GetObject("newSubnetAliasLink.Image")));
			this.newSubnetAliasLink.Location = new System.Drawing.Point(12, 51);
			this.newSubnetAliasLink.Name = "newSubnetAliasLink";
			this.newSubnetAliasLink.Size = new System.Drawing.Size(143, 21);
			this.newSubnetAliasLink.TabIndex = 1;
			this.newSubnetAliasLink.Text = "New subnet Alias";
			this.newSubnetAliasLink.TaskClicked += new System.EventHandler(this.NewSubnetAliasLink_TaskClicked);
			// 
			// newAliasLink
			// 
			this.newAliasLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.newAliasLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.newAliasLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.newAliasLink.ID = "NewAlias";
			this.newAliasLink.Image = ((System.Drawing.Image)(resources.GetObject("newAliasLink.Image")));
			this.newAliasLink.Location = new System.Drawing.Point(12, 30);
			this.newAliasLink.Name = "newAliasLink";
			this.newAliasLink.Size = new System.Drawing.Size(143, 21);
			this.newAliasLink.TabIndex = 0;
			this.newAliasLink.Text = "New Alias";
			this.newAliasLink.TaskClicked += new System.EventHandler(this.NewAliasLink_TaskClicked);
			// 
			// groupsGroup
			// 
			this.groupsGroup.AutoSize = true;
			this.groupsGroup.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.groupsGroup.Controls.Add(this.unassignedLink);
			this.groupsGroup.Controls.Add(this.resolveLink);
			this.groupsGroup.Controls.Add(this.importWindowsLink);
			this.groupsGroup.Controls.Add(this.clearGroupsLink);
			this.groupsGroup.Controls.Add(this.deleteGroupLink);
			this.groupsGroup.Controls.Add(this.editGroupLink);
			this.groupsGroup.Controls.Add(this.addGroupLink);
			this.groupsGroup.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupsGroup.Expanded = true;
			this.groupsGroup.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.groupsGroup.Location = new System.Drawing.Point(8, 344);
			this.groupsGroup.Name = "groupsGroup";
			this.groupsGroup.Padding = new System.Windows.Forms.Padding(12, 30, 12, 12);
			this.groupsGroup.Size = new System.Drawing.Size(167, 189);
			this.groupsGroup.TabIndex = 1;
			this.groupsGroup.Text = "Groups";
			// 
			// unassignedLink
			// 
			this.unassignedLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.unassignedLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.unassignedLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.unassignedLink.ID = "ShowUnassigned";
			this.unassignedLink.Image = global::SyviNia.Analyzer.Properties.Resources.PageQuestion;
			this.unassignedLink.Location = new System.Drawing.Point(12, 156);
			this.unassignedLink.Name = "unassignedLink";
			this.unassignedLink.Size = new System.Drawing.Size(143, 21);
			this.unassignedLink.TabIndex = 7;
			this.unassignedLink.Text = "Show unassigned";
			this.unassignedLink.TaskClicked += new System.EventHandler(this.UnassignedLink_TaskClicked);
			// 
			// resolveLink
			// 
			this.resolveLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.resolveLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.resolveLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.resolveLink.ID = "Resolve";
			this.resolveLink.Image = global::SyviNia.Analyzer.Properties.Resources.PageSearch;
			this.resolveLink.Location = new System.Drawing.Point(12, 135);
			this.resolveLink.Name = "resolveLink";
			this.resolveLink.Size = new System.Drawing.Size(143, 21);
			this.resolveLink.TabIndex = 6;
			this.resolveLink.Text = "Resolve unassigned IPs";
			this.resolveLink.TaskClicked += new System.EventHandler(this.ResolveLink_TaskClicked);
			// 
			// importWindowsLink
			// 
			this.importWindowsLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.importWindowsLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.importWindowsLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.importWindowsLink.ID = "ImportFromDomain";
			this.importWindowsLink.Image = global::SyviNia.Analyzer.Properties.Resources.ImportUser;
			this.importWindowsLink.Location = new System.Drawing.Point(12, 114);
			this.importWindowsLink.Name = "importWindowsLink";
			this.importWindowsLink.Size = new System.Drawing.Size(143, 21);
			this.importWindowsLink.TabIndex = 4;
			this.importWindowsLink.Text = "Import from Windows";
			this.importWindowsLink.ToolTipString = "Import from Windows Domain";
			this.importWindowsLink.TaskClicked += new System.EventHandler(this.ImportWindowsLink_TaskClicked);
			// 
			// clearGroupsLink
			// 
			this.clearGroupsLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.clearGroupsLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.clearGroupsLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.clearGroupsLink.ID = "ClearKeys";
			this.clearGroupsLink.Image = global::SyviNia.Analyzer.Properties.Resources.Nuke;
			this.clearGroupsLink.Location = new System.Drawing.Point(12, 93);
			this.clearGroupsLink.Name = "clearGroupsLink";
			this.clearGroupsLink.Size = new System.Drawing.Size(143, 21);
			this.clearGroupsLink.TabIndex = 3;
			this.clearGroupsLink.Text = "Clear all Groups";
			this.clearGroupsLink.TaskClicked += new System.EventHandler(this.ClearGroupsLink_TaskClicked);
			// 
			// deleteGroupLink
			// 
			this.deleteGroupLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.deleteGroupLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.deleteGroupLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.deleteGroupLink.ID = "DeleteKey";
			this.deleteGroupLink.Image = ((System.Drawing.Image)(resources.GetObject("deleteGroupLink.Image")));
			this.deleteGroupLink.Location = new System.Drawing.Point(12, 72);
			this.deleteGroupLink.Name = "deleteGroupLink";
			this.deleteGroupLink.Size = new System.Drawing.Size(143, 21);
			this.deleteGroupLink.TabIndex = 2;
			this.deleteGroupLink.Text = "Delete Group";
			this.deleteGroupLink.TaskClicked += new System.EventHandler(this.DeleteGroupLink_TaskClicked);
			// 
			// editGroupLink
			// 
			this.editGroupLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.editGroupLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.editGroupLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.editGroupLink.ID = "Edit";
			this.editGroupLink.Image = ((System.Drawing.Image)(resources.GetObject("editGroupLink.Image")));
			this.editGroupLink.Location = new System.Drawing.Point(12, 51);
			this.editGroupLink.Name = "editGroupLink";
			this.editGroupLink.Size = new System.Drawing.Size(143, 21);
			this.editGroupLink.TabIndex = 1;
			this.editGroupLink.Text = "Edit Group";
			this.editGroupLink.TaskClicked += new System.EventHandler(this.EditGroupLink_TaskClicked);
			// 
			// addGroupLink
			// 
			this.addGroupLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.addGroupLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.addGroupLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.addGroupLink.ID = "AddKey";
			this.addGroupLink.Image = ((System.Drawing.Image)(resources.GetObject("addGroupLink.Image")));
			this.addGroupLink.Location = new System.Drawing.Point(12, 30);
			this.addGroupLink.Name = "addGroupLink";
			this.addGroupLink.Size = new System.Drawing.Size(143, 21);
			this.addGroupLink.TabIndex = 0;
			this.addGroupLink.Text = "Add Group";
			this.addGroupLink.TaskClicked += new System.EventHandler(this.AddGroupLink_TaskClicked);
			// 
			// importExportGroup
			// 
			this.importExportGroup.AutoSize = true;
			this.importExportGroup.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.importExportGroup.Controls.Add(this.newResolveLink);
			this.importExportGroup.Controls.Add(this.exportCsvLink);
			this.importExportGroup.Controls.Add(this.importCsvLink);
			this.importExportGroup.Dock = System.Windows.Forms.DockStyle.Top;
			this.importExportGroup.Expanded = true;
			this.importExportGroup.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.importExportGroup.Location = new System.Drawing.Point(8, 239);
			this.importExportGroup.Name = "importExportGroup";
			this.importExportGroup.Padding = new System.Windows.Forms.Padding(12, 30, 12, 12);
			this.importExportGroup.Size = new System.Drawing.Size(167, 105);
			this.importExportGroup.TabIndex = 2;
			this.importExportGroup.Text = "Import / Export";
			// 
			// newResolveLink
			// 
			this.newResolveLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.newResolveLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.newResolveLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.newResolveLink.ID = "ResolveNew";
			this.newResolveLink.Image = global::SyviNia.Analyzer.Properties.Resources.PageSearch;
			this.newResolveLink.Location = new System.Drawing.Point(12, 72);
			this.newResolveLink.Name = "newResolveLink";
			this.newResolveLink.Size = new System.Drawing.Size(143, 21);
			this.newResolveLink.TabIndex = 12;
			this.newResolveLink.Text = "Resolve IPs";
			this.newResolveLink.TaskClicked += new System.EventHandler(this.NewResolveLink_TaskClicked);
			// 
			// exportCsvLink
			// 
			this.exportCsvLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.exportCsvLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.exportCsvLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.exportCsvLink.ID = "ExportCSV";
			this.exportCsvLink.Image = global::SyviNia.Analyzer.Properties.Resources.CsvDocument;
			this.exportCsvLink.Location = new System.Drawing.Point(12, 51);
			this.exportCsvLink.Name = "exportCsvLink";
			this.exportCsvLink.Size = new System.Drawing.Size(143, 21);
			this.exportCsvLink.TabIndex = 10;
			this.exportCsvLink.Text = "Export to CSV";
			this.exportCsvLink.TaskClicked += new System.EventHandler(this.ExportCsvLink_TaskClicked);
			// 
			// importCsvLink
			// 
			this.importCsvLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.importCsvLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.importCsvLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.importCsvLink.ID = "ImportCSV";
			this.importCsvLink.Image = global::SyviNia.Analyzer.Properties.Resources.CsvDocument;
			this.importCsvLink.Location = new System.Drawing.Point(12, 30);
			this.importCsvLink.Name = "importCsvLink";
			this.importCsvLink.Size = new System.Drawing.Size(143, 21);
			this.importCsvLink.TabIndex = 11;
			this.importCsvLink.Text = "Import from CSV";
			this.importCsvLink.TaskClicked += new System.EventHandler(this.ImportCsvLink_TaskClicked);
			// 
			// AliasModuleForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(875, 505);
			this.Name = "AliasModuleForm";
			this.Controls.SetChildIndex(this.dockTaskPad, 0);
			this.Controls.SetChildIndex(this.moduleControls, 0);
			this.moduleControls.ResumeLayout(false);
			this.dockTaskPad.ResumeLayout(false);
			this.dockTaskPad.PerformLayout();
			this.unassignedPanel.ResumeLayout(false);
			this.borderPanel2.ResumeLayout(false);
			this.borderPanel2.PerformLayout();
			this.unassignedMenu.ResumeLayout(false);
			this.unassignedSpyBar.ResumeLayout(false);
			this.unassignedSpyBar.PerformLayout();
			this.findSpyBar.ResumeLayout(false);
			this.findSpyBar.PerformLayout();
			this.navMenu.ResumeLayout(false);
			this.SplitContainer1.Panel1.ResumeLayout(false);
			this.SplitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.SplitContainer1)).EndInit();
			this.SplitContainer1.ResumeLayout(false);
			this.borderPanel1.ResumeLayout(false);
			this.aliasesGroup.ResumeLayout(false);
			this.groupsGroup.ResumeLayout(false);
			this.importExportGroup.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// A carriage return (Enter) in the alias list opens the edit action for the selection.
		/// </summary>
		private void AliasView_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
				module.Edit();
		}

		/// <summary>
		/// Delete in the alias list deletes through the module, the same call the context menu's
		/// Delete item makes.
		/// </summary>
		private void AliasView_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Delete)
				module.Delete();
		}

		/// <summary>
		/// Any change of selection in the group frame makes the module refresh the views.
		/// </summary>
		private void AliasFrame_SelectionChanged(object sender, EventArgs e)
		{
			module.Refresh();
		}

		/// <summary>
		/// Reapplies the shared spy bar settings to both tool strips of the unassigned panel after
		/// the base update.
		/// </summary>
		public override void UpdateUI()
		{
			base.UpdateUI();

			Analyzer.ApplySpyBarSettings(this.unassignedSpyBar);
			Analyzer.ApplySpyBarSettings(this.findSpyBar);
		}

		/// <summary>
		/// Area around the last mouse down in the unassigned list; Rectangle.Empty means no drag is
		/// pending.
		/// </summary>
		private Rectangle dragBoxFromMouseDown;
		private ViewColumn viewColumn6;
		private PaleHeaderBar paleHeaderBar1;
		private PaleHeaderBar paleHeaderBar2;
		private PaleHeaderBar paleHeaderBar3;
		internal AnalyzerTaskPadGroup groupsGroup;
		internal AnalyzerTaskPadGroup aliasesGroup;
		private TaskPadLink unassignedLink;
		private TaskPadLink resolveLink;
		private TaskPadLink importWindowsLink;
		private TaskPadLink clearGroupsLink;
		private TaskPadLink deleteGroupLink;
		private TaskPadLink editGroupLink;
		private TaskPadLink addGroupLink;
		private TaskPadLink saveAliasesLink;
		private TaskPadLink openAliasesLink;
		private TaskPadLink deleteAliasLink;
		private TaskPadLink editAliasLink;
		private TaskPadLink newSubnetAliasLink;
		private TaskPadLink newAliasLink;
		private Panel borderPanel1;
		private Panel borderPanel2;
		internal AnalyzerTaskPadGroup importExportGroup;
		private TaskPadLink newResolveLink;
		private TaskPadLink exportCsvLink;
		private TaskPadLink importCsvLink;
		private ToolStripMenuItem troubleshootAliasesToolStripMenuItem;
		private ToolStripMenuItem troubleshootSelectedAliasToolStripMenuItem;
		private TaskPadLink saveThisAliasTaskPadLink;

		private TaskPadLink tshootSelectedAliasLink;
		private TaskPadLink tshootAliasLink;
		private ToolStripMenuItem saveThisAliasToolStripMenuItem;

		private void UnassignedView_MouseDown(object sender, MouseEventArgs e)
		{
			if (unassignedView.Selected.Count > 0)
			{
				// Remember the point where the mouse down occurred. The DragSize indicates
				// the size that the mouse can move before a drag event should be started.                
				Size dragSize = SystemInformation.DragSize;

				// Create a rectangle using the DragSize, with the mouse position being
				// at the center of the rectangle.
				dragBoxFromMouseDown = new Rectangle(new Point(e.X, e.Y), new Size(0, 0));
				// Inflate grows each side by the drag size. With a 4x4 drag size and a press at
				// (100,50), the box spans (96,46) to (104,54). Moving outside it starts the drag.
				dragBoxFromMouseDown.Inflate(dragSize);
			}
			else
				// Reset the rectangle if nothing is selected.
				dragBoxFromMouseDown = Rectangle.Empty;
		}

		private void UnassignedView_MouseUp(object sender, MouseEventArgs e)
		{
			// Reset the drag rectangle when the mouse button is raised.
			dragBoxFromMouseDown = Rectangle.Empty;
		}

		/// <summary>
		/// A drag starts only while the left button is held and a box was set. The payload is the
		/// view itself, so a drop target reads the selection from it.
		/// </summary>
		private void UnassignedView_MouseMove(object sender, MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				// If the mouse moves outside the rectangle, start the drag.
				if (dragBoxFromMouseDown != Rectangle.Empty && !dragBoxFromMouseDown.Contains(e.X, e.Y))
					this.unassignedView.DoDragDrop(unassignedView, DragDropEffects.All);
			}
		}

		/// <summary>
		/// Adds the selected unassigned entries to the selected group when the alias list has a
		/// selection, otherwise to a new group.
		/// </summary>
		private void UnassignedView_DoubleClick(object sender, EventArgs e)
		{
			if (aliasView.Selected.Count > 0)
				module.AddToSelectedGroup();
			else
				module.AddToNewGroup();
		}

		/// <summary>
		/// Dispatches on the clicked item's Name.
		/// </summary>
		private void UnassignedSpyBar_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			switch (e.ClickedItem.Name)
			{
				case "RefreshUnassigned":
					module.UnassignedList();
					break;
				case "ResolveAddresses":
					module.ResolveAddresses();
					break;
			}
		}

		/// <summary>
		/// Find passes the raw text box contents; Clear resets the unassigned list through the
		/// module.
		/// </summary>
		private void FindSpyBar_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			switch (e.ClickedItem.Name)
			{
				case "Find":
					module.FindUnassigned(findText.Text);
					break;
				case "Clear":
					module.ClearUnassigned();
					break;
			}
		}

		/// <summary>
		/// Enter acts as Find and Escape (27) as Clear: each looks up its item by name and reuses
		/// the click handler, so the keys and the buttons share one path.
		/// </summary>
		private void FindText_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				this.FindSpyBar_ItemClicked(sender, new ToolStripItemClickedEventArgs(findSpyBar.Items["Find"]));
			}
			else if (e.KeyChar == 27)
			{
				this.FindSpyBar_ItemClicked(sender, new ToolStripItemClickedEventArgs(findSpyBar.Items["Clear"]));
			}
		}

		private void UnassignedMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			switch (e.ClickedItem.Name)
			{
				case "addToNewGroup":
					module.AddToNewGroup();
					break;
				case "addToSelectedGroup":
					module.AddToSelectedGroup();
					break;
				case "addAsMultipleGroups":
					module.AddToMultipleGroups();
					break;
			}
		}

		/// <summary>
		/// Dispatches on menu item Name; each case mirrors a task pad link.
		/// </summary>
		private void NavMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			switch (e.ClickedItem.Name)
			{
				case "newStringAliasToolStripMenuItem":
					module.NewStringAlias();
					break;
				case "newSubnetAliasToolStripMenuItem":
					module.NewSubnetAlias();
					break;
				case "editToolStripMenuItem":
					module.Edit();
					break;
				case "deleteToolStripMenuItem":
					module.Delete();
					break;
				case "openToolStripMenuItem":
					module.Load();
					break;
				case "saveAllAliasesToolStripMenuItem":
					module.Save();
					break;
				case "saveThisAliasToolStripMenuItem":
					// Index -1 means no selection. The list index is used directly on
					// Analyzer.Aliases, so list rows must stay in step with that collection.
					if (aliasView.SelectedIndex != -1)
						module.SaveAlias(Analyzer.Aliases[aliasView.SelectedIndex]);
					break;
				case "troubleshootAliasesToolStripMenuItem":
					// Passes null sender and args; the target handler reads neither.
					this.TshootAliasLink_TaskClicked(null, null);
					break;
				case "troubleshootSelectedAliasToolStripMenuItem":
					if (aliasView.SelectedIndex != -1)
						this.TshootSelectedAliasLink_TaskClicked(null, null);
					break;
			}
		}

		/// <summary>
		/// The link hands the module a fresh StringAlias to fill in.
		/// </summary>
		private void NewAliasLink_TaskClicked(object sender, EventArgs e)
		{
			module.NewAlias(new StringAlias());
		}

		private void NewSubnetAliasLink_TaskClicked(object sender, EventArgs e)
		{
			module.NewAlias(new SubnetAlias());
		}

		private void EditAliasLink_TaskClicked(object sender, EventArgs e)
		{
			module.Edit();
		}

		private void DeleteAliasLink_TaskClicked(object sender, EventArgs e)
		{
			module.Delete();
		}

		/// <summary>
		/// Loads first, then commits the loaded aliases.
		/// </summary>
		private void OpenAliasesLink_TaskClicked(object sender, EventArgs e)
		{
			module.Load();
			Analyzer.CommitAliases();
		}

		/// <summary>
		/// Commits before saving, the reverse of the open order.
		/// </summary>
		private void SaveAliasesLink_TaskClicked(object sender, EventArgs e)
		{
			Analyzer.CommitAliases();
			module.Save();
		}

		private void ExportCsvLink_TaskClicked(object sender, EventArgs e)
		{
			module.ExportCSV();
		}

		private void ImportCsvLink_TaskClicked(object sender, EventArgs e)
		{
			module.ImportCSV();
		}

		private void AddGroupLink_TaskClicked(object sender, EventArgs e)
		{
			module.AddKey();
		}

		private void EditGroupLink_TaskClicked(object sender, EventArgs e)
		{
			module.EditKey();
		}

		private void DeleteGroupLink_TaskClicked(object sender, EventArgs e)
		{
			module.DeleteKey();
		}

		private void ClearGroupsLink_TaskClicked(object sender, EventArgs e)
		{
			module.ClearKeys();
		}

		private void ImportWindowsLink_TaskClicked(object sender, EventArgs e)
		{
			module.ImportFromDomain();
		}

		private void ImportLdapLink_TaskClicked(object sender, EventArgs e)
		{
			module.ImportLdap();
		}

		private void ResolveLink_TaskClicked(object sender, EventArgs e)
		{
			module.ResolveAddresses();
		}

		/// <summary>
		/// Flips visibility. For example, a hidden panel becomes visible and the link text changes
		/// to "Hide unassigned". The list is built only when the frame holds an alias and the
		/// module's cached unassigned set is empty, so reopening the panel reuses earlier results.
		/// </summary>
		private void UnassignedLink_TaskClicked(object sender, EventArgs e)
		{
			bool visible = !this.unassignedPanel.Visible;

			if (!visible)
				this.unassignedLink.Text = "Show unassigned";
			else
				this.unassignedLink.Text = "Hide unassigned";

			this.unassignedPanel.Visible = visible;
			this.UnassignedSplitter.Visible = visible;

			if (visible && aliasFrame.Alias != null && module.unassigned.Count == 0)
				module.UnassignedList();
		}

		private void NewResolveLink_TaskClicked(object sender, EventArgs e)
		{
			ResolveIPsWizalog wizalog = new ResolveIPsWizalog();
			ResolveIPsTask task = new ResolveIPsTask();

			wizalog.Filters = task.Filters;

			// Seeds the wizard with the selected alias's name only when the index is valid in
			// Analyzer.Aliases.
			if(Analyzer.Aliases.Valid(aliasView.SelectedIndex))
				wizalog.TargetAlias = Analyzer.Aliases[aliasView.SelectedIndex].Name;

			// If the wizard is cancelled, the task is dropped without running. On confirm, the
			// chosen storages, schemas and target alias are copied into the task, which goes to
			// the task manager.
			if (wizalog.Execute())
			{
				task.Storages = wizalog.SelectedLocations;
				task.Schemas = wizalog.SelectedSchemas;
				task.TargetAlias = wizalog.TargetAlias;

				Analyzer.TaskManager.Run(task);
			}
		}

		private void TshootAliasLink_TaskClicked(object sender, EventArgs e)
		{
			TShootAliasForm dlg = new TShootAliasForm();
			ProblemAliasTask task = new ProblemAliasTask(dlg);

			// The task runs synchronously and is given the dialog. Only on Success is the dialog
			// shown, the aliases committed and "AliasesChanged" dispatched. The module refreshes
			// whatever the result.
			if (SynchronousTaskDialog.Execute(Properties.Resources.TroubleshootAliases32, task) == TaskResult.Success)
			{
				dlg.Execute();

				Analyzer.CommitAliases();
				Analyzer.Dispatcher.Dispatch("AliasesChanged", this);
			}

			module.Refresh();
		}

		private void TshootSelectedAliasLink_TaskClicked(object sender, EventArgs e)
		{
			// Returns at once when no alias is selected, because the task needs the selected
			// alias.
			if (aliasView.SelectedIndex == -1)
				return;

			TShootAliasForm dlg = new TShootAliasForm();
			ProblemSelectedAliasTask task = new ProblemSelectedAliasTask(dlg, Analyzer.Aliases[aliasView.SelectedIndex]);

			if (SynchronousTaskDialog.Execute(Properties.Resources.TroubleshootAliases32, task) == TaskResult.Success)
			{
				dlg.Execute();

				Analyzer.CommitAliases();
				Analyzer.Dispatcher.Dispatch("AliasesChanged", this);
			}

			module.Refresh();
		}

		private void SaveThisAliasTaskPadLink_TaskClicked(object sender, EventArgs e)
		{
			// Saves only the selected alias; does nothing when there is no selection.
			if (aliasView.SelectedIndex != -1)
				module.SaveAlias(Analyzer.Aliases[aliasView.SelectedIndex]);
		}
	}
}
