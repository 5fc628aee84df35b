/*
 * Provides the profile editing screen: a profile list on the left, include keywords above exclude
 * keywords on the right, and a task pad of profile actions. Nearly every button, menu item, key
 * and task link calls a method on the ProfileModule given to the constructor, which does the
 * actual work; handlers read module.Selected to decide whether a single-profile action applies.
 * Loading and troubleshooting call Analyzer.CommitProfiles after the module acts, while saving all
 * profiles commits first. The width of the profile pane is persisted through Analyzer.Options.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Analyzer.Classes;
using SyviNia.Analyzer.Display;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Analyzer.Properties;
using SyviNia.Common;
using SyviNia.Controls;

namespace SyviNia.Analyzer.Classes.Modules
{
	public class ProfileModuleForm : ModuleForm
	{
		/// <summary>
		/// Assigned in the constructor right after InitializeComponent; every event handler below
		/// delegates to it.
		/// </summary>
		private ProfileModule module;
		private ViewColumn profileColumn;
		internal ButtonView profileView;
		private ViewColumn viewColumn2;
		private ViewColumn viewColumn3;
		internal SyviNia.Controls.View excludesView;
		internal SyviNia.Controls.View includesView;
		private ViewColumn viewColumn1;
		private System.Windows.Forms.ToolTip toolTipProvider;
		private System.ComponentModel.IContainer components;
		internal SyviNia.Controls.SpyBar excludesSpyBar;
		internal SyviNia.Controls.SpyBar includesSpyBar;
		private System.Windows.Forms.ToolStripButton NewExclude;
		private System.Windows.Forms.ToolStripButton EditExclude;
		private System.Windows.Forms.ToolStripButton DeleteExclude;
		private System.Windows.Forms.ToolStripButton NewInclude;
		private System.Windows.Forms.ToolStripButton EditInclude;
		internal System.Windows.Forms.ContextMenuStrip navMenu;
		private System.Windows.Forms.ToolStripMenuItem newProfileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem editProfileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem deleteProfileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openProfileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveAllProfilesToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveThisProfileToolStripMenuItem;
		internal System.Windows.Forms.ContextMenuStrip keywordMenu;
		private System.Windows.Forms.ToolStripMenuItem addKeywordToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem editKeywordToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem deleteKeywordToolStripMenuItem;
		internal AnalyzerTaskPadGroup profilesGroup;
		private TaskPadLink saveProfilesLink;
		private TaskPadLink openProfilesLink;
		private TaskPadLink deleteProfileLink;
		private TaskPadLink editProfileLink;
		private TaskPadLink newProfileLink;
		private System.Windows.Forms.SplitContainer profilesSplit;
		private SyviNia.Controls.PaleHeaderBar paleHeaderBar2;
		private System.Windows.Forms.SplitContainer keywordsSplit;
		private SyviNia.Controls.PaleHeaderBar paleHeaderBar1;
		private System.Windows.Forms.Panel includesPanel;
		private SyviNia.Controls.HeaderBar headerBar1;
		private System.Windows.Forms.Panel excludesPanel;
		private System.Windows.Forms.ToolStripButton PasteExclude;
		private System.Windows.Forms.ToolStripButton PasteInclude;
		private System.Windows.Forms.ToolStripMenuItem pasteKeywordToolStripMenuItem;
		private ToolStripButton CopyInclude;
		private ToolStripButton CopyExclude;
		private ToolStripMenuItem copyKeywordToolStripMenuItem;
		private TaskPadLink savethisprofileTaskPadLink;
		private TaskPadLink tShootProfileLink;
		private TaskPadLink importCsvLink;
		private TaskPadLink exportCsvLink;
		private TaskPadLink TroubleShootThisProfileTaskPadLink;
		private SyviNia.Controls.HeaderBar excludesHeader;
		private ToolStripButton DeleteInclude;

		#region Windows Form Designer generated code

		/// <summary>
		/// The ItemClicked handlers switch on the Name strings assigned here, so renaming a toolbar
		/// button or menu item without updating those cases silently disables it. Both keyword
		/// views share keywordMenu.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Drawing.StringFormat stringFormat = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat3 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat4 = new System.Drawing.StringFormat();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyviNia.Analyzer.Classes.Modules.ProfileModuleForm));
			this.viewColumn1 = new SyviNia.Controls.ViewColumn();
			this.profileView = new SyviNia.Analyzer.Display.ButtonView();
			this.profileColumn = new SyviNia.Controls.ViewColumn();
			this.navMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.newProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deleteProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveAllProfilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveThisProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.excludesView = new SyviNia.Controls.View();
			this.viewColumn3 = new SyviNia.Controls.ViewColumn();
			this.keywordMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.addKeywordToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editKeywordToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deleteKeywordToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.copyKeywordToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pasteKeywordToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.includesView = new SyviNia.Controls.View();
			this.viewColumn2 = new SyviNia.Controls.ViewColumn();
			this.includesSpyBar = new SyviNia.Controls.SpyBar();
			this.NewInclude = new System.Windows.Forms.ToolStripButton();
			this.EditInclude = new System.Windows.Forms.ToolStripButton();
			this.DeleteInclude = new System.Windows.Forms.ToolStripButton();
			this.CopyInclude = new System.Windows.Forms.ToolStripButton();
			this.PasteInclude = new System.Windows.Forms.ToolStripButton();
			this.toolTipProvider = new System.Windows.Forms.ToolTip(this.components);
			this.excludesSpyBar = new SyviNia.Controls.SpyBar();
			this.NewExclude = new System.Windows.Forms.ToolStripButton();
			this.EditExclude = new System.Windows.Forms.ToolStripButton();
			this.DeleteExclude = new System.Windows.Forms.ToolStripButton();
			this.CopyExclude = new System.Windows.Forms.ToolStripButton();
			this.PasteExclude = new System.Windows.Forms.ToolStripButton();
			this.profilesGroup = new SyviNia.Analyzer.Display.AnalyzerTaskPadGroup();
			this.TroubleShootThisProfileTaskPadLink = new SyviNia.Controls.TaskPadLink();
			this.tShootProfileLink = new SyviNia.Controls.TaskPadLink();
			this.importCsvLink = new SyviNia.Controls.TaskPadLink();
			this.exportCsvLink = new SyviNia.Controls.TaskPadLink();
			this.savethisprofileTaskPadLink = new SyviNia.Controls.TaskPadLink();
			this.saveProfilesLink = new SyviNia.Controls.TaskPadLink();
			this.openProfilesLink = new SyviNia.Controls.TaskPadLink();
			this.deleteProfileLink = new SyviNia.Controls.TaskPadLink();
			this.editProfileLink = new SyviNia.Controls.TaskPadLink();
			this.newProfileLink = new SyviNia.Controls.TaskPadLink();
			this.profilesSplit = new System.Windows.Forms.SplitContainer();
			this.paleHeaderBar2 = new SyviNia.Controls.PaleHeaderBar();
			this.keywordsSplit = new System.Windows.Forms.SplitContainer();
			this.includesPanel = new System.Windows.Forms.Panel();
			this.headerBar1 = new SyviNia.Controls.HeaderBar();
			this.excludesPanel = new System.Windows.Forms.Panel();
			this.excludesHeader = new SyviNia.Controls.HeaderBar();
			this.paleHeaderBar1 = new SyviNia.Controls.PaleHeaderBar();
			this.moduleControls.SuspendLayout();
			this.dockTaskPad.SuspendLayout();
			this.navMenu.SuspendLayout();
			this.keywordMenu.SuspendLayout();
			this.includesSpyBar.SuspendLayout();
			this.excludesSpyBar.SuspendLayout();
			this.profilesGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.profilesSplit)).BeginInit();
			this.profilesSplit.Panel1.SuspendLayout();
			this.profilesSplit.Panel2.SuspendLayout();
			this.profilesSplit.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.keywordsSplit)).BeginInit();
			this.keywordsSplit.Panel1.SuspendLayout();
			this.keywordsSplit.Panel2.SuspendLayout();
			this.keywordsSplit.SuspendLayout();
			this.includesPanel.SuspendLayout();
			this.excludesPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// moduleControls
			// 
			this.moduleControls.Controls.Add(this.profilesSplit);
			this.moduleControls.Size = new System.Drawing.Size(616, 417);
			// 
			// dockTaskPad
			// 
			this.dockTaskPad.Controls.Add(this.profilesGroup);
			this.dockTaskPad.Size = new System.Drawing.Size(200, 417);
			// 
			// viewColumn1
			// 
			this.viewColumn1.ID = "ViewColumn";
			this.viewColumn1.Text = "ViewColumn";
			stringFormat.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn1.TextFormat = stringFormat;
			this.viewColumn1.Width = 200;
			// 
			// profileView
			// 
			this.profileView.BackColor = System.Drawing.SystemColors.Control;
			this.profileView.Columns.Add(this.profileColumn);
			this.profileView.ContextMenuStrip = this.navMenu;
			this.profileView.DetailMode = SyviNia.Analyzer.Display.ButtonViewDetailMode.Beside;
			this.profileView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.profileView.ItemHeight = 26;
			this.profileView.ItemHeightMax = 26;
			this.profileView.ItemHeightMin = 26;
			this.profileView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.profileView.Location = new System.Drawing.Point(0, 31);
			this.profileView.Name = "profileView";
			this.profileView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.profileView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.profileView.SelectedIndex = -1;
			this.profileView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.profileView.ShowBorder = false;
			this.profileView.ShowFocusedItem = false;
			this.profileView.ShowFooter = false;
			this.profileView.ShowHeader = false;
			this.profileView.ShowSelectedItem = false;
			this.profileView.Size = new System.Drawing.Size(217, 386);
			this.profileView.TabIndex = 1;
			this.profileView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.profileView_KeyDown);
			this.profileView.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.profileView_KeyPress);
			// 
			// profileColumn
			// 
			this.profileColumn.FillWidth = true;
			this.profileColumn.ID = "Profile";
			this.profileColumn.Text = "Profile";
			stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat2.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.profileColumn.TextFormat = stringFormat2;
			this.profileColumn.Width = 216;
			// 
			// navMenu
			// 
			this.navMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newProfileToolStripMenuItem,
            this.editProfileToolStripMenuItem,
            this.deleteProfileToolStripMenuItem,
            this.openProfileToolStripMenuItem,
            this.saveAllProfilesToolStripMenuItem,
            this.saveThisProfileToolStripMenuItem});
			this.navMenu.Name = "navMenu";
			this.navMenu.Size = new System.Drawing.Size(228, 136);
			this.navMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.navMenu_ItemClicked);
			// 
			// newProfileToolStripMenuItem
			// 
			this.newProfileToolStripMenuItem.Name = "newProfileToolStripMenuItem";
			this.newProfileToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Insert;
			this.newProfileToolStripMenuItem.Size = new System.Drawing.Size(227, 22);
			this.newProfileToolStripMenuItem.Text = "New";
			// 
			// editProfileToolStripMenuItem
			// 
			this.editProfileToolStripMenuItem.Name = "editProfileToolStripMenuItem";
			this.editProfileToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F2;
			this.editProfileToolStripMenuItem.Size = new System.Drawing.Size(227, 22);
			this.editProfileToolStripMenuItem.Text = "Edit";
			// 
			// deleteProfileToolStripMenuItem
			// 
			this.deleteProfileToolStripMenuItem.Name = "deleteProfileToolStripMenuItem";
			this.deleteProfileToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
			this.deleteProfileToolStripMenuItem.Size = new System.Drawing.Size(227, 22);
			this.deleteProfileToolStripMenuItem.Text = "Delete";
			// 
			// openProfileToolStripMenuItem
			// 
			this.openProfileToolStripMenuItem.Name = "openProfileToolStripMenuItem";
			this.openProfileToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control)));
			this.openProfileToolStripMenuItem.Size = new System.Drawing.Size(227, 22);
			this.openProfileToolStripMenuItem.Text = "Open";
			// 
			// saveAllProfilesToolStripMenuItem
			// 
			this.saveAllProfilesToolStripMenuItem.Name = "saveAllProfilesToolStripMenuItem";
			this.saveAllProfilesToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Control)));
			this.saveAllProfilesToolStripMenuItem.Size = new System.Drawing.Size(227, 22);
			this.saveAllProfilesToolStripMenuItem.Text = "Save all profiles";
			// 
			// saveThisProfileToolStripMenuItem
			// 
			this.saveThisProfileToolStripMenuItem.Name = "saveThisProfileToolStripMenuItem";
			this.saveThisProfileToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Control)));
			this.saveThisProfileToolStripMenuItem.Size = new System.Drawing.Size(227, 22);
			this.saveThisProfileToolStripMenuItem.Text = "Save this profile";
			// 
			// excludesView
			// 
			this.excludesView.BackColor = System.Drawing.SystemColors.Window;
			this.excludesView.Columns.Add(this.viewColumn3);
			this.excludesView.ContextMenuStrip = this.keywordMenu;
			this.excludesView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.excludesView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.excludesView.Location = new System.Drawing.Point(1, 47);
			this.excludesView.MultiSelect = true;
			this.excludesView.Name = "excludesView";
			this.excludesView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.excludesView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.excludesView.SelectedIndex = -1;
			this.excludesView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.excludesView.ShowBorder = false;
			this.excludesView.ShowSortHighlight = false;
			this.excludesView.Size = new System.Drawing.Size(393, 154);
			this.excludesView.TabIndex = 2;
			this.excludesView.DoubleClick += new System.EventHandler(this.excludesView_DoubleClick);
			this.excludesView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.excludesView_KeyDown);
			this.excludesView.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.excludesView_KeyPress);
			// 
			// viewColumn3
			// 
			this.viewColumn3.FillWidth = true;
			this.viewColumn3.ID = "Excludes";
			this.viewColumn3.Text = "Excludes";
			stringFormat3.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat3.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat3.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat3.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat3.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn3.TextFormat = stringFormat3;
			this.viewColumn3.Width = 392;
			// 
			// keywordMenu
			// 
			this.keywordMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addKeywordToolStripMenuItem,
            this.editKeywordToolStripMenuItem,
            this.deleteKeywordToolStripMenuItem,
            this.copyKeywordToolStripMenuItem,
            this.pasteKeywordToolStripMenuItem});
			this.keywordMenu.Name = "keywordMenu";
			this.keywordMenu.Size = new System.Drawing.Size(145, 114);
			this.keywordMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.keywordMenu_ItemClicked);
			// 
			// addKeywordToolStripMenuItem
			// 
			this.addKeywordToolStripMenuItem.Name = "addKeywordToolStripMenuItem";
			this.addKeywordToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Insert;
			this.addKeywordToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
			this.addKeywordToolStripMenuItem.Text = "Add";
			// 
			// editKeywordToolStripMenuItem
			// 
			this.editKeywordToolStripMenuItem.Name = "editKeywordToolStripMenuItem";
			this.editKeywordToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F2;
			this.editKeywordToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
			this.editKeywordToolStripMenuItem.Text = "Edit";
			// 
			// deleteKeywordToolStripMenuItem
			// 
			this.deleteKeywordToolStripMenuItem.Name = "deleteKeywordToolStripMenuItem";
			this.deleteKeywordToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
			this.deleteKeywordToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
			this.deleteKeywordToolStripMenuItem.Text = "Delete";
			// 
			// copyKeywordToolStripMenuItem
			// 
			this.copyKeywordToolStripMenuItem.Name = "copyKeywordToolStripMenuItem";
			this.copyKeywordToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
			this.copyKeywordToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
			this.copyKeywordToolStripMenuItem.Text = "Copy";
			// 
			// pasteKeywordToolStripMenuItem
			// 
			this.pasteKeywordToolStripMenuItem.Name = "pasteKeywordToolStripMenuItem";
			this.pasteKeywordToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control)));
			this.pasteKeywordToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
			this.pasteKeywordToolStripMenuItem.Text = "Paste";
			// 
			// includesView
			// 
			this.includesView.BackColor = System.Drawing.SystemColors.Window;
			this.includesView.Columns.Add(this.viewColumn2);
			this.includesView.ContextMenuStrip = this.keywordMenu;
			this.includesView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.includesView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.includesView.Location = new System.Drawing.Point(1, 47);
			this.includesView.MultiSelect = true;
			this.includesView.Name = "includesView";
			this.includesView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.includesView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.includesView.SelectedIndex = -1;
			this.includesView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.includesView.ShowBorder = false;
			this.includesView.ShowSortHighlight = false;
			this.includesView.Size = new System.Drawing.Size(393, 132);
			this.includesView.TabIndex = 1;
			this.includesView.DoubleClick += new System.EventHandler(this.includesView_DoubleClick);
			this.includesView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.includesView_KeyDown);
			this.includesView.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.includesView_KeyPress);
			// 
			// viewColumn2
			// 
			this.viewColumn2.FillWidth = true;
			this.viewColumn2.ID = "Includes";
			this.viewColumn2.Text = "Includes";
			stringFormat4.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat4.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat4.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat4.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat4.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn2.TextFormat = stringFormat4;
			this.viewColumn2.Width = 392;
			// 
			// includesSpyBar
			// 
			this.includesSpyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NewInclude,
            this.EditInclude,
            this.DeleteInclude,
            this.CopyInclude,
            this.PasteInclude});
			this.includesSpyBar.Location = new System.Drawing.Point(1, 22);
			this.includesSpyBar.Name = "includesSpyBar";
			this.includesSpyBar.Size = new System.Drawing.Size(393, 25);
			this.includesSpyBar.TabIndex = 2;
			this.includesSpyBar.Text = "spyBar2";
			this.includesSpyBar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.includeSpyBar_ItemClicked);
			// 
			// NewInclude
			// 
			this.NewInclude.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.NewInclude.Image = ((System.Drawing.Image)(resources.GetObject("NewInclude.Image")));
			this.NewInclude.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.NewInclude.Name = "NewInclude";
			this.NewInclude.Size = new System.Drawing.Size(23, 22);
			this.NewInclude.Text = "New Include";
			// 
			// EditInclude
			// 
			this.EditInclude.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.EditInclude.Image = ((System.Drawing.Image)(resources.GetObject("EditInclude.Image")));
			this.EditInclude.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.EditInclude.Name = "EditInclude";
			this.EditInclude.Size = new System.Drawing.Size(23, 22);
			this.EditInclude.Text = "Edit Include";
			// 
			// DeleteInclude
			// 
			this.DeleteInclude.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.DeleteInclude.Image = ((System.Drawing.Image)(resources.GetObject("DeleteInclude.Image")));
			this.DeleteInclude.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.DeleteInclude.Name = "DeleteInclude";
			this.DeleteInclude.Size = new System.Drawing.Size(23, 22);
			this.DeleteInclude.Text = "Delete Include";
			// 
			// CopyInclude
			// 
			this.CopyInclude.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.CopyInclude.Image = ((System.Drawing.Image)(resources.GetObject("CopyInclude.Image")));
			this.CopyInclude.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.CopyInclude.Name = "CopyInclude";
			this.CopyInclude.Size = new System.Drawing.Size(23, 22);
			this.CopyInclude.Text = "Copy";
			// 
			// PasteInclude
			// 
			this.PasteInclude.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.PasteInclude.Image = ((System.Drawing.Image)(resources.GetObject("PasteInclude.Image")));
			this.PasteInclude.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.PasteInclude.Name = "PasteInclude";
			this.PasteInclude.Size = new System.Drawing.Size(23, 22);
			this.PasteInclude.Text = "Paste";
			// 
			// excludesSpyBar
			// 
			this.excludesSpyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NewExclude,
            this.EditExclude,
            this.DeleteExclude,
            this.CopyExclude,
            this.PasteExclude});
			this.excludesSpyBar.Location = new System.Drawing.Point(1, 22);
			this.excludesSpyBar.Name = "excludesSpyBar";
			this.excludesSpyBar.Size = new System.Drawing.Size(393, 25);
			this.excludesSpyBar.TabIndex = 4;
			this.excludesSpyBar.Text = "spyBar3";
			this.excludesSpyBar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.excludeSpyBar_ItemClicked);
			// 
			// NewExclude
			// 
			this.NewExclude.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.NewExclude.Image = ((System.Drawing.Image)(resources.GetObject("NewExclude.Image")));
			this.NewExclude.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.NewExclude.Name = "NewExclude";
			this.NewExclude.Size = new System.Drawing.Size(23, 22);
			this.NewExclude.Text = "New Exclude";
			// 
			// EditExclude
			// 
			this.EditExclude.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.EditExclude.Image = ((System.Drawing.Image)(resources.GetObject("EditExclude.Image")));
			this.EditExclude.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.EditExclude.Name = "EditExclude";
			this.EditExclude.Size = new System.Drawing.Size(23, 22);
			this.EditExclude.Text = "Edit Exclude";
			// 
			// DeleteExclude
			// 
			this.DeleteExclude.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.DeleteExclude.Image = ((System.Drawing.Image)(resources.GetObject("DeleteExclude.Image")));
			this.DeleteExclude.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.DeleteExclude.Name = "DeleteExclude";
			this.DeleteExclude.Size = new System.Drawing.Size(23, 22);
			this.DeleteExclude.Text = "Delete Exclude";
			// 
			// CopyExclude
			// 
			this.CopyExclude.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.CopyExclude.Image = ((System.Drawing.Image)(resources.GetObject("CopyExclude.Image")));
			this.CopyExclude.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.CopyExclude.Name = "CopyExclude";
			this.CopyExclude.Size = new System.Drawing.Size(23, 22);
			this.CopyExclude.Text = "Copy";
			// 
			// PasteExclude
			// 
			this.PasteExclude.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.PasteExclude.Image = ((System.Drawing.Image)(resources.GetObject("PasteExclude.Image")));
			this.PasteExclude.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.PasteExclude.Name = "PasteExclude";
			this.PasteExclude.Size = new System.Drawing.Size(23, 22);
			this.PasteExclude.Text = "Paste";
			// 
			// profilesGroup
			// 
			this.profilesGroup.AutoSize = true;
			this.profilesGroup.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.profilesGroup.Controls.Add(this.TroubleShootThisProfileTaskPadLink);
			this.profilesGroup.Controls.Add(this.tShootProfileLink);
			this.profilesGroup.Controls.Add(this.importCsvLink);
			this.profilesGroup.Controls.Add(this.exportCsvLink);
			this.profilesGroup.Controls.Add(this.savethisprofileTaskPadLink);
			this.profilesGroup.Controls.Add(this.saveProfilesLink);
			this.profilesGroup.Controls.Add(this.openProfilesLink);
			this.profilesGroup.Controls.Add(this.deleteProfileLink);
			this.profilesGroup.Controls.Add(this.editProfileLink);
			this.profilesGroup.Controls.Add(this.newProfileLink);
			this.profilesGroup.Dock = System.Windows.Forms.DockStyle.Top;
			this.profilesGroup.Expanded = true;
			this.profilesGroup.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.profilesGroup.Location = new System.Drawing.Point(8, 8);
			this.profilesGroup.Name = "profilesGroup";
			this.profilesGroup.Padding = new System.Windows.Forms.Padding(12, 30, 12, 12);
			this.profilesGroup.Size = new System.Drawing.Size(184, 252);
			this.profilesGroup.TabIndex = 0;
			this.profilesGroup.Text = "Profiles";
			// 
			// TroubleShootThisProfileTaskPadLink
			// 
			this.TroubleShootThisProfileTaskPadLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.TroubleShootThisProfileTaskPadLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.TroubleShootThisProfileTaskPadLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.TroubleShootThisProfileTaskPadLink.ID = "TShootThisProfile";
			this.TroubleShootThisProfileTaskPadLink.Image = global::SyviNia.Analyzer.Properties.Resources.TroubleshootProfiles;
			this.TroubleShootThisProfileTaskPadLink.Location = new System.Drawing.Point(12, 219);
			this.TroubleShootThisProfileTaskPadLink.Name = "TroubleShootThisProfileTaskPadLink";
			this.TroubleShootThisProfileTaskPadLink.Size = new System.Drawing.Size(160, 21);
			this.TroubleShootThisProfileTaskPadLink.TabIndex = 14;
			this.TroubleShootThisProfileTaskPadLink.Text = "Test Profiles";
			this.TroubleShootThisProfileTaskPadLink.TaskClicked += new System.EventHandler(this.TroubleShootThisProfileTaskPadLink_TaskClicked);
			// 
			// tShootProfileLink
			// 
			this.tShootProfileLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.tShootProfileLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.tShootProfileLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.tShootProfileLink.ID = "TShootProfile";
			this.tShootProfileLink.Image = global::SyviNia.Analyzer.Properties.Resources.TroubleshootProfiles;
			this.tShootProfileLink.Location = new System.Drawing.Point(12, 198);
			this.tShootProfileLink.Name = "tShootProfileLink";
			this.tShootProfileLink.Size = new System.Drawing.Size(160, 21);
			this.tShootProfileLink.TabIndex = 13;
			this.tShootProfileLink.Text = "Troubleshoot Profiles";
			this.tShootProfileLink.TaskClicked += new System.EventHandler(this.tShootProfileLink_TaskClicked);
			// 
			// importCsvLink
			// 
			this.importCsvLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.importCsvLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.importCsvLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.importCsvLink.ID = "ImportCSV";
			this.importCsvLink.Image = global::SyviNia.Analyzer.Properties.Resources.CsvDocument;
			this.importCsvLink.Location = new System.Drawing.Point(12, 177);
			this.importCsvLink.Name = "importCsvLink";
			this.importCsvLink.Size = new System.Drawing.Size(160, 21);
			this.importCsvLink.TabIndex = 12;
			this.importCsvLink.Text = "Import from CSV";
			this.importCsvLink.TaskClicked += new System.EventHandler(this.importCsvLink_TaskClicked);
			// 
			// exportCsvLink
			// 
			this.exportCsvLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.exportCsvLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.exportCsvLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.exportCsvLink.ID = "ExportCSV";
			this.exportCsvLink.Image = global::SyviNia.Analyzer.Properties.Resources.CsvDocument;
			this.exportCsvLink.Location = new System.Drawing.Point(12, 156);
			this.exportCsvLink.Name = "exportCsvLink";
			this.exportCsvLink.Size = new System.Drawing.Size(160, 21);
			this.exportCsvLink.TabIndex = 11;
			this.exportCsvLink.Text = "Export to CSV";
			this.exportCsvLink.TaskClicked += new System.EventHandler(this.exportCsvLink_TaskClicked);
			// 
			// savethisprofileTaskPadLink
			// 
			this.savethisprofileTaskPadLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.savethisprofileTaskPadLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.savethisprofileTaskPadLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.savethisprofileTaskPadLink.ID = "SaveThis";
			this.savethisprofileTaskPadLink.Image = global::SyviNia.Analyzer.Properties.Resources.Save;
			this.savethisprofileTaskPadLink.Location = new System.Drawing.Point(12, 135);
			this.savethisprofileTaskPadLink.Name = "savethisprofileTaskPadLink";
			this.savethisprofileTaskPadLink.Size = new System.Drawing.Size(160, 21);
			this.savethisprofileTaskPadLink.TabIndex = 9;
			this.savethisprofileTaskPadLink.Text = "Save this Profile";
			this.savethisprofileTaskPadLink.TaskClicked += new System.EventHandler(this.savethisprofileTaskPadLink_TaskClicked);
			// 
			// saveProfilesLink
			// 
			this.saveProfilesLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.saveProfilesLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.saveProfilesLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.saveProfilesLink.ID = "Save";
			this.saveProfilesLink.Image = global::SyviNia.Analyzer.Properties.Resources.Save;
			this.saveProfilesLink.Location = new System.Drawing.Point(12, 114);
			this.saveProfilesLink.Name = "saveProfilesLink";
			this.saveProfilesLink.Size = new System.Drawing.Size(160, 21);
			this.saveProfilesLink.TabIndex = 4;
			this.saveProfilesLink.Text = "Save Profiles";
			this.saveProfilesLink.TaskClicked += new System.EventHandler(this.saveProfilesLink_TaskClicked);
			// 
			// openProfilesLink
			// 
			this.openProfilesLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.openProfilesLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.openProfilesLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.openProfilesLink.ID = "LoadProfiles";
			this.openProfilesLink.Image = global::SyviNia.Analyzer.Properties.Resources.Open;
			this.openProfilesLink.Location = new System.Drawing.Point(12, 93);
			this.openProfilesLink.Name = "openProfilesLink";
			this.openProfilesLink.Size = new System.Drawing.Size(160, 21);
			this.openProfilesLink.TabIndex = 3;
			this.openProfilesLink.Text = "Open Profiles";
			this.openProfilesLink.TaskClicked += new System.EventHandler(this.openProfilesLink_TaskClicked);
			// 
			// deleteProfileLink
			// 
			this.deleteProfileLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.deleteProfileLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.deleteProfileLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.deleteProfileLink.ID = "DeleteProfile";
			this.deleteProfileLink.Image = global::SyviNia.Analyzer.Properties.Resources.Delete;
			this.deleteProfileLink.Location = new System.Drawing.Point(12, 72);
			this.deleteProfileLink.Name = "deleteProfileLink";
			this.deleteProfileLink.Size = new System.Drawing.Size(160, 21);
			this.deleteProfileLink.TabIndex = 2;
			this.deleteProfileLink.Text = "Delete Profile";
			this.deleteProfileLink.TaskClicked += new System.EventHandler(this.deleteProfileLink_TaskClicked);
			// 
			// editProfileLink
			// 
			this.editProfileLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.editProfileLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.editProfileLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.editProfileLink.ID = "EditProfile";
			this.editProfileLink.Image = global::SyviNia.Analyzer.Properties.Resources.Edit;
			this.editProfileLink.Location = new System.Drawing.Point(12, 51);
			this.editProfileLink.Name = "editProfileLink";
			this.editProfileLink.Size = new System.Drawing.Size(160, 21);
			this.editProfileLink.TabIndex = 1;
			this.editProfileLink.Text = "Edit Profile";
			this.editProfileLink.TaskClicked += new System.EventHandler(this.editProfileLink_TaskClicked);
			// 
			// newProfileLink
			// 
			this.newProfileLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.newProfileLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.newProfileLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.newProfileLink.ID = "NewProfile";
			this.newProfileLink.Image = global::SyviNia.Analyzer.Properties.Resources.New;
			this.newProfileLink.Location = new System.Drawing.Point(12, 30);
			this.newProfileLink.Name = "newProfileLink";
			this.newProfileLink.Size = new System.Drawing.Size(160, 21);
			this.newProfileLink.TabIndex = 0;
			this.newProfileLink.Text = "New Profile";
			this.newProfileLink.TaskClicked += new System.EventHandler(this.newProfileLink_TaskClicked);
			// 
			// profilesSplit
			// 
			this.profilesSplit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.profilesSplit.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.profilesSplit.Location = new System.Drawing.Point(0, 0);
			this.profilesSplit.Name = "profilesSplit";
			// 
			// profilesSplit.Panel1
			// 
			this.profilesSplit.Panel1.Controls.Add(this.profileView);
			this.profilesSplit.Panel1.Controls.Add(this.paleHeaderBar2);
			// 
			// profilesSplit.Panel2
			// 
			this.profilesSplit.Panel2.Controls.Add(this.keywordsSplit);
			this.profilesSplit.Panel2.Controls.Add(this.paleHeaderBar1);
			this.profilesSplit.Size = new System.Drawing.Size(616, 417);
			this.profilesSplit.SplitterDistance = 217;
			this.profilesSplit.TabIndex = 5;
			// 
			// paleHeaderBar2
			// 
			this.paleHeaderBar2.caption = "Profiles";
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
			this.paleHeaderBar2.Size = new System.Drawing.Size(217, 31);
			this.paleHeaderBar2.TabIndex = 2;
			// 
			// keywordsSplit
			// 
			this.keywordsSplit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.keywordsSplit.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.keywordsSplit.Location = new System.Drawing.Point(0, 31);
			this.keywordsSplit.Name = "keywordsSplit";
			this.keywordsSplit.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// keywordsSplit.Panel1
			// 
			this.keywordsSplit.Panel1.Controls.Add(this.includesPanel);
			// 
			// keywordsSplit.Panel2
			// 
			this.keywordsSplit.Panel2.Controls.Add(this.excludesPanel);
			this.keywordsSplit.Size = new System.Drawing.Size(395, 386);
			this.keywordsSplit.SplitterDistance = 180;
			this.keywordsSplit.TabIndex = 0;
			// 
			// includesPanel
			// 
			this.includesPanel.Controls.Add(this.includesView);
			this.includesPanel.Controls.Add(this.includesSpyBar);
			this.includesPanel.Controls.Add(this.headerBar1);
			this.includesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.includesPanel.Location = new System.Drawing.Point(0, 0);
			this.includesPanel.Name = "includesPanel";
			this.includesPanel.Padding = new System.Windows.Forms.Padding(1);
			this.includesPanel.Size = new System.Drawing.Size(395, 180);
			this.includesPanel.TabIndex = 3;
			// 
			// headerBar1
			// 
			this.headerBar1.caption = "Includes";
			this.headerBar1.ColorBottom = System.Drawing.Color.White;
			this.headerBar1.ColorShadow = System.Drawing.SystemColors.ControlDark;
			this.headerBar1.ColorText = System.Drawing.SystemColors.ControlText;
			this.headerBar1.ColorTop = System.Drawing.Color.White;
			this.headerBar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.headerBar1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.headerBar1.Gel = false;
			this.headerBar1.ImageIndex = 0;
			this.headerBar1.ImageList = null;
			this.headerBar1.Location = new System.Drawing.Point(1, 1);
			this.headerBar1.Name = "headerBar1";
			this.headerBar1.Shadow = false;
			this.headerBar1.Size = new System.Drawing.Size(393, 21);
			this.headerBar1.TabIndex = 3;
			// 
			// excludesPanel
			// 
			this.excludesPanel.Controls.Add(this.excludesView);
			this.excludesPanel.Controls.Add(this.excludesSpyBar);
			this.excludesPanel.Controls.Add(this.excludesHeader);
			this.excludesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.excludesPanel.Location = new System.Drawing.Point(0, 0);
			this.excludesPanel.Name = "excludesPanel";
			this.excludesPanel.Padding = new System.Windows.Forms.Padding(1);
			this.excludesPanel.Size = new System.Drawing.Size(395, 202);
			this.excludesPanel.TabIndex = 5;
			// 
			// excludesHeader
			// 
			this.excludesHeader.caption = "Excludes";
			this.excludesHeader.ColorBottom = System.Drawing.Color.White;
			this.excludesHeader.ColorShadow = System.Drawing.SystemColors.ControlDark;
			this.excludesHeader.ColorText = System.Drawing.SystemColors.ControlText;
			this.excludesHeader.ColorTop = System.Drawing.Color.White;
			this.excludesHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.excludesHeader.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.excludesHeader.Gel = false;
			this.excludesHeader.ImageIndex = 0;
			this.excludesHeader.ImageList = null;
			this.excludesHeader.Location = new System.Drawing.Point(1, 1);
			this.excludesHeader.Name = "excludesHeader";
			this.excludesHeader.Shadow = false;
			this.excludesHeader.Size = new System.Drawing.Size(393, 21);
			this.excludesHeader.TabIndex = 5;
			// 
			// paleHeaderBar1
			// 
			this.paleHeaderBar1.caption = "Keywords";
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
			this.paleHeaderBar1.Size = new System.Drawing.Size(395, 31);
			this.paleHeaderBar1.TabIndex = 1;
			// 
			// ProfileModuleForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(816, 417);
			this.Name = "ProfileModuleForm";
			this.Controls.SetChildIndex(this.dockTaskPad, 0);
			this.Controls.SetChildIndex(this.moduleControls, 0);
			this.moduleControls.ResumeLayout(false);
			this.dockTaskPad.ResumeLayout(false);
			this.dockTaskPad.PerformLayout();
			this.navMenu.ResumeLayout(false);
			this.keywordMenu.ResumeLayout(false);
			this.includesSpyBar.ResumeLayout(false);
			this.includesSpyBar.PerformLayout();
			this.excludesSpyBar.ResumeLayout(false);
			this.excludesSpyBar.PerformLayout();
			this.profilesGroup.ResumeLayout(false);
			this.profilesSplit.Panel1.ResumeLayout(false);
			this.profilesSplit.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.profilesSplit)).EndInit();
			this.profilesSplit.ResumeLayout(false);
			this.keywordsSplit.Panel1.ResumeLayout(false);
			this.keywordsSplit.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.keywordsSplit)).EndInit();
			this.keywordsSplit.ResumeLayout(false);
			this.includesPanel.ResumeLayout(false);
			this.includesPanel.PerformLayout();
			this.excludesPanel.ResumeLayout(false);
			this.excludesPanel.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion



		/// <summary>
		/// The saved width falls back to 217, the same distance the designer sets. The excludes
		/// header is handed to CollapseSplitContainerHandler along with keywordsSplit.
		/// </summary>
		public ProfileModuleForm(ProfileModule module)
		{
			InitializeComponent();
			this.module = module;
			profilesSplit.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.profilesSplit_SplitterMoved);
			// The option key is the split's Name plus "Width", giving "profilesSplitWidth".
			if (Analyzer.Options.Contains(profilesSplit.Name + "Width")) profilesSplit.SplitterDistance = Analyzer.Options.GetInt32(profilesSplit.Name + "Width");
			else profilesSplit.SplitterDistance = 217;
			// When Icons.Toolbar is null, profileView keeps whatever image list it already has.
			if (Icons.Toolbar != null) profileView.Images = Icons.Toolbar.ImageList;

			new CollapseSplitContainerHandler("ProfileExcludes", excludesHeader, keywordsSplit, 2, 200, false);
		}

		/// <summary>
		/// For this vertical split, Panel1's width is the splitter distance restored in the
		/// constructor.
		/// </summary>
		void profilesSplit_SplitterMoved(object sender, SplitterEventArgs e)
		{
			Analyzer.Options.SetInt32(profilesSplit.Name + "Width", profilesSplit.Panel1.Width);
		}

		/// <summary>
		/// Runs the base update first, then reapplies the shared spy bar settings to both keyword
		/// toolbars.
		/// </summary>
		public override void UpdateUI()
		{
			base.UpdateUI();
			Analyzer.ApplySpyBarSettings(includesSpyBar);
			Analyzer.ApplySpyBarSettings(excludesSpyBar);
		}

		/// <summary>
		/// '\r' is the Enter key; the editor opens only when a profile is selected.
		/// </summary>
		private void profileView_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r' && module.Selected != null) module.EditProfile();
		}

		/// <summary>
		/// Gated on the selected profile, not on a selected row in includesView, unlike the
		/// double-click handler.
		/// </summary>
		private void includesView_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r' && module.Selected != null) module.EditInclude();
		}

		private void excludesView_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r' && module.Selected != null) module.EditExclude();
		}

		/// <summary>
		/// SelectedIndex is -1 when nothing is selected, so double-clicking empty space does
		/// nothing.
		/// </summary>
		private void includesView_DoubleClick(object sender, EventArgs e)
		{
			if (includesView.SelectedIndex > -1) module.EditInclude();
		}

		private void excludesView_DoubleClick(object sender, EventArgs e)
		{
			if (excludesView.SelectedIndex > -1) module.EditExclude();
		}

		/// <summary>
		/// Dispatches on the clicked button's designer Name; a name with no matching case is
		/// ignored.
		/// </summary>
		private void includeSpyBar_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			switch (e.ClickedItem.Name)
			{
				case "NewInclude":
					module.NewInclude();
					break;

				case "EditInclude":
					module.EditInclude();
					break;

				case "DeleteInclude":
					module.DeleteInclude();
					break;

				case "CopyInclude":
					module.CopyInclude();
					break;

				case "PasteInclude":
					module.PasteInclude();
					break;
			}
		}

		private void excludeSpyBar_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			switch (e.ClickedItem.Name)
			{
				case "NewExclude":
					module.NewExclude();
					break;

				case "EditExclude":
					module.EditExclude();
					break;

				case "DeleteExclude":
					module.DeleteExclude();
					break;

				case "CopyExclude":
					module.CopyExclude();
					break;

				case "PasteExclude":
					module.PasteExclude();
					break;
			}
		}

		/// <summary>
		/// Open runs Load before CommitProfiles. "Save this profile" does nothing when no profile
		/// is selected.
		/// </summary>
		private void navMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			switch (e.ClickedItem.Name)
			{
				case "newProfileToolStripMenuItem":
					module.NewProfile();
					break;

				case "editProfileToolStripMenuItem":
					module.EditProfile();
					break;

				case "deleteProfileToolStripMenuItem":
					module.DeleteProfile();
					break;

				case "openProfileToolStripMenuItem":
					module.Load();
					Analyzer.CommitProfiles();
					break;

				case "saveAllProfilesToolStripMenuItem":
					module.Save();
					break;

				case "saveThisProfileToolStripMenuItem":
					if (module.Selected != null) module.Save(module.Selected);
					break;
			}
		}

		/// <summary>
		/// The menu is shared, so the target list is chosen by focus. Only a focused includesView
		/// counts as include; any other focus, including none, acts on excludes.
		/// </summary>
		private void keywordMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			bool include = includesView.Focused;
			switch (e.ClickedItem.Name)
			{
				case "addKeywordToolStripMenuItem":
					if (include) module.NewInclude();
					else module.NewExclude();
					break;

				case "editKeywordToolStripMenuItem":
					if (include) module.EditInclude();
					else module.EditExclude();
					break;

				case "deleteKeywordToolStripMenuItem":
					if (include) module.DeleteInclude();
					else module.DeleteExclude();
					break;

				case "copyKeywordToolStripMenuItem":
					if (include) module.CopyInclude();
					else module.CopyExclude();
					break;

				case "pasteKeywordToolStripMenuItem":
					if (include) module.PasteInclude();
					else module.PasteExclude();
					break;
			}
		}

		private void newProfileLink_TaskClicked(object sender, EventArgs e)
		{
			module.NewProfile();
		}

		private void editProfileLink_TaskClicked(object sender, EventArgs e)
		{
			module.EditProfile();
		}

		private void deleteProfileLink_TaskClicked(object sender, EventArgs e)
		{
			module.DeleteProfile();
		}

		private void openProfilesLink_TaskClicked(object sender, EventArgs e)
		{
			module.Load();
			Analyzer.CommitProfiles();
		}

		/// <summary>
		/// Commits before saving, the reverse of the open path, where the module loads and then
		/// commits.
		/// </summary>
		private void saveProfilesLink_TaskClicked(object sender, EventArgs e)
		{
			Analyzer.CommitProfiles();
			module.Save();
		}

		private void exportCsvLink_TaskClicked(object sender, EventArgs e)
		{
			module.ExportCsv();
		}

		private void importCsvLink_TaskClicked(object sender, EventArgs e)
		{
			module.ImportCsv();
		}

		/// <summary>
		/// The Delete key removes the selected profile. The keyword views below do the same for
		/// includes and excludes.
		/// </summary>
		private void profileView_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete) module.DeleteProfile();
		}

		private void includesView_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete) module.DeleteInclude();
		}

		private void excludesView_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete) module.DeleteExclude();
		}

		/// <summary>
		/// The troubleshooter form is only run, and profiles committed, when the task dialog
		/// returns TaskResult.Success. The module is refreshed on every outcome, including cancel
		/// or failure.
		/// </summary>
		private void tShootProfileLink_TaskClicked(object sender, EventArgs e)
		{
			TShootProfileForm form = new TShootProfileForm();
			ProblemProfileTask task = new ProblemProfileTask(form);
			var result = SynchronousTaskDialog.Execute(Properties.Resources.TroubleshootProfiles32, task);
			if (result == TaskResult.Success)
			{
				form.Execute();
				Analyzer.CommitProfiles();
			}

			module.Refresh();
		}

		/// <summary>
		/// Runs the match troubleshooter directly with no task dialog, then always commits and
		/// refreshes.
		/// </summary>
		private void TroubleShootThisProfileTaskPadLink_TaskClicked(object sender, EventArgs e)
		{
			TShootMatchProfileForm form = new TShootMatchProfileForm();
			form.Execute();
			Analyzer.CommitProfiles();
			module.Refresh();
		}

		/// <summary>
		/// Same behaviour as the "Save this profile" menu item: nothing happens without a selected
		/// profile.
		/// </summary>
		private void savethisprofileTaskPadLink_TaskClicked(object sender, EventArgs e)
		{
			if (module.Selected != null)
				module.Save(module.Selected);
		}
	}
}
