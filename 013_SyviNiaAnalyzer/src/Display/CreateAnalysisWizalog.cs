/*
 * Runs a wizard that gathers the settings for a new analysis on four pages: name, storages and
 * schema; ad hoc or template-based analysis; filter; and summaries with aggregates. Restore loads
 * the non-empty storages into storageList, with check flags kept at the same index in
 * storageStates. storageViewChanged builds schemaList from the checked storages, and
 * schemaViewChanged loads the chosen schema's keys and aggregates into arrays, each paired with an
 * enabled BitArray. The list views pull rows and check states from these arrays through NeedData
 * and NeedCheckState handlers, and clicks toggle the flags. Commit stores the template and
 * storages and remembers the last choices. CreateSettings must come after Commit, because it reads
 * those fields to build an AnalysisSettings.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using SyviNia.Library;
using SyviNia.Database;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Common.Queries;
using SyviNia.Controls;
using SyviNia.Loader;
using SyviNia.Reports;
using SyviNia.Analyzer.Classes;

namespace SyviNia.Analyzer.Display
{
	/// <summary>
	/// Plugs into the Wizalog page lifecycle by overriding Restore, Commit, OnValidate and
	/// ValidatePage; the rest of the class is event handlers and helpers that keep the parallel
	/// arrays in step.
	/// </summary>
	public class CreateAnalysisWizalog : Wizalog
	{
		private Localizer localizer;
		/// <summary>
		/// Set only in Commit: the template for the selected TemplateID in template mode, or null
		/// for an ad hoc analysis.
		/// </summary>
		private AnalysisTemplate template;
		/// <summary>
		/// Built in Commit from the checked storages, then narrowed by RemoveUselessStorages when
		/// CreateSettings runs.
		/// </summary>
		private TaskStorages storages;
		private WizalogPage filtersPage;
		/// <summary>
		/// When not null, Restore checks only the storage whose Location matches this one, in place
		/// of the remembered storages.
		/// </summary>
		private SyviNia.Database.Storage defaultStorage;
		private Label storageLabel;

		private Label schemaLabel;

		/// <summary>
		/// Set from schemaList in schemaViewChanged; it keeps its last value when selectedSchema
		/// later becomes -1.
		/// </summary>
		private System.Type schema;
		private TextBox nameBox;

		private Label nameLabel;

		private FilterFrame filterFrame;
		/// <summary>
		/// Holds the full result of Summaries.Get for the schema, whatever the check states;
		/// GetSummaries builds the checked-only version.
		/// </summary>
		private Summaries summaries;

		/// <summary>
		/// Index i here matches bit i of keysEnabled; AddSummary grows both together so the lengths
		/// stay equal.
		/// </summary>
		private SummaryInfo[] keys;
		/// <summary>
		/// Index i here matches bit i of aggregatesEnabled; AddAggregate grows both together.
		/// </summary>
		private AggregateInfo[] aggregates;
		private CheckView summariesView;
        private CheckView aggregatesView;
        private ViewColumn viewColumn1;
        private ViewColumn viewColumn2;
		/// <summary>
		/// Starts empty, so the count and click handlers see zero items before any schema is
		/// loaded.
		/// </summary>
		private BitArray keysEnabled = new BitArray(0);
		private BitArray aggregatesEnabled = new BitArray(0);
		private HelpProvider helpProvider;
		/// <summary>
		/// Filled in Restore with only the storages that report at least one item; storageStates
		/// holds a check flag for each entry at the same index.
		/// </summary>
		private StorageCollection storageList = new StorageCollection();

		/// <summary>
		/// Holds FriendlySchema entries, sorted. Their ToString value is shown in schemaView and
		/// saved as the remembered last schema.
		/// </summary>
		private ArrayList schemaList = new ArrayList();


		private WizalogPage generalPage;

		private WizalogPage analysisPage;

		private System.ComponentModel.IContainer components;
		private CheckBox checkUsePrecalculated;
		private Label aggregatesLabel;

		private ComboBox templateBox;
		private Label templateLabel;
		internal RadioButton templateRadio;
		internal RadioButton manualRadio;
		private Label summariesLabel;
		private ViewColumn viewColumn3;
		private ViewColumn viewColumn4;
		private CheckView schemaView;

		private CheckView storageView;
		private CheckBox checkUpdatePrecalculated;
		private ViewColumn viewColumn5;
		private ViewColumn viewColumn6;
		/// <summary>
		/// Index into schemaList of the single checked schema; -1 means none is selected, which
		/// makes the general page invalid.
		/// </summary>
		private int selectedSchema = -1;
		/// <summary>
		/// TextChanged sets this on every text change, including ones made by code, so
		/// BuildDefaultName clears it again after its own assignment and only user edits stick.
		/// </summary>
		private bool nameEdited;
		private SpyBar summariesSpyBar;
		private ToolStripButton All;
		private ToolStripButton None;
		private ToolStripButton Invert;

		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton Basic;

		private ToolStripSeparator toolStripSeparator2;
		private ToolStripButton AddSummaryButton;
		private ToolStripDropDownButton Custom;
		private ContextMenuStrip customSummariesMenu;
		private ToolStripMenuItem Save;
		private ToolStripMenuItem DeleteButton;
		private ToolStripSeparator toolStripMenuItem1;
		/// <summary>
		/// Check flag for each storageList entry; its length is fixed in Restore, and the other
		/// members read it only after that.
		/// </summary>
		private bool[] storageStates;
		/// <summary>
		/// True while schemaViewChanged rebuilds templateBox, so templateBox_SelectedIndexChanged
		/// ignores the selection events this causes.
		/// </summary>
		private bool changing;
		private BorderPanel borderPanel1;
		private SplitContainer splitContainer1;

		private WizalogPage summariesPage;

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat3 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat4 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat5 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat6 = new System.Drawing.StringFormat();
			this.generalPage = new SyviNia.Common.Display.WizalogPage();
			this.schemaView = new SyviNia.Controls.CheckView();
			this.viewColumn4 = new SyviNia.Controls.ViewColumn();
			this.storageView = new SyviNia.Controls.CheckView();
			this.viewColumn3 = new SyviNia.Controls.ViewColumn();
			this.storageLabel = new System.Windows.Forms.Label();
			this.schemaLabel = new System.Windows.Forms.Label();
			this.nameBox = new System.Windows.Forms.TextBox();
			this.nameLabel = new System.Windows.Forms.Label();
			this.filtersPage = new SyviNia.Common.Display.WizalogPage();
			this.filterFrame = new SyviNia.Analyzer.Display.FilterFrame();
			this.summariesPage = new SyviNia.Common.Display.WizalogPage();
			this.borderPanel1 = new SyviNia.Controls.BorderPanel();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.summariesView = new SyviNia.Controls.CheckView();
			this.viewColumn1 = new SyviNia.Controls.ViewColumn();
			this.viewColumn5 = new SyviNia.Controls.ViewColumn();
			this.aggregatesView = new SyviNia.Controls.CheckView();
			this.viewColumn2 = new SyviNia.Controls.ViewColumn();
			this.viewColumn6 = new SyviNia.Controls.ViewColumn();
			this.summariesSpyBar = new SyviNia.Controls.SpyBar();
			this.All = new System.Windows.Forms.ToolStripButton();
			this.None = new System.Windows.Forms.ToolStripButton();
			this.Invert = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.Basic = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.AddSummaryButton = new System.Windows.Forms.ToolStripButton();
			this.Custom = new System.Windows.Forms.ToolStripDropDownButton();
			this.customSummariesMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.Save = new System.Windows.Forms.ToolStripMenuItem();
			this.DeleteButton = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.analysisPage = new SyviNia.Common.Display.WizalogPage();
			this.checkUpdatePrecalculated = new System.Windows.Forms.CheckBox();
			this.checkUsePrecalculated = new System.Windows.Forms.CheckBox();
			this.aggregatesLabel = new System.Windows.Forms.Label();
			this.templateBox = new System.Windows.Forms.ComboBox();
			this.templateLabel = new System.Windows.Forms.Label();
			this.templateRadio = new System.Windows.Forms.RadioButton();
			this.manualRadio = new System.Windows.Forms.RadioButton();
			this.summariesLabel = new System.Windows.Forms.Label();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.generalPage.SuspendLayout();
			this.filtersPage.SuspendLayout();
			this.summariesPage.SuspendLayout();
			this.borderPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.summariesSpyBar.SuspendLayout();
			this.customSummariesMenu.SuspendLayout();
			this.analysisPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// pageManager
			// 
			this.pageManager.Pages.Add(this.generalPage);
			this.pageManager.Pages.Add(this.analysisPage);
			this.pageManager.Pages.Add(this.filtersPage);
			this.pageManager.Pages.Add(this.summariesPage);
			this.pageManager.Size = new System.Drawing.Size(584, 359);
			// 
			// lowerPanel
			// 
			this.lowerPanel.Location = new System.Drawing.Point(0, 359);
			this.lowerPanel.Size = new System.Drawing.Size(584, 37);
			// 
			// clientPanel
			// 
			this.clientPanel.Size = new System.Drawing.Size(584, 359);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Location = new System.Drawing.Point(254, 1);
			// 
			// generalPage
			// 
			this.generalPage.Controls.Add(this.schemaView);
			this.generalPage.Controls.Add(this.storageView);
			this.generalPage.Controls.Add(this.storageLabel);
			this.generalPage.Controls.Add(this.schemaLabel);
			this.generalPage.Controls.Add(this.nameBox);
			this.generalPage.Controls.Add(this.nameLabel);
			this.generalPage.Description = "Choose a storage and schema.";
			this.generalPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.generalPage.HelpTopic = null;
			this.generalPage.Indent = 0;
			this.generalPage.Location = new System.Drawing.Point(0, 0);
			this.generalPage.Manager = this.pageManager;
			this.generalPage.Name = "generalPage";
			this.generalPage.Size = new System.Drawing.Size(422, 299);
			this.generalPage.TabIndex = 0;
			this.generalPage.Text = "General";
			this.generalPage.Title = "General";
			// 
			// schemaView
			// 
			this.schemaView.AllowSelection = false;
			this.schemaView.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) 
				| AnchorStyles.Left) 
				| AnchorStyles.Right));
			this.schemaView.BackColor = System.Drawing.SystemColors.Window;
			this.schemaView.Columns.Add(this.viewColumn4);
			this.schemaView.IsRadio = true;
			this.schemaView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.schemaView.Location = new System.Drawing.Point(104, 184);
			this.schemaView.Name = "schemaView";
			this.schemaView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.schemaView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.schemaView.SelectedIndex = -1;
			this.schemaView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.schemaView.ShowFooter = false;
			this.schemaView.ShowHeader = false;
			this.schemaView.Size = new System.Drawing.Size(310, 106);
			this.schemaView.TabIndex = 5;
			this.schemaView.NeedCheckState += new NeedCheckStateEventHandler(this.schemaView_NeedCheckState);
			this.schemaView.NeedData += new ViewNeedDataEventHandler(this.schemaView_NeedData);
			this.schemaView.Click += new System.EventHandler(this.schemaView_Click);
			// 
			// viewColumn4
			// 
			this.viewColumn4.FillWidth = true;
			this.viewColumn4.ID = "ViewColumn";
			this.viewColumn4.Text = "ViewColumn";
			stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn4.TextFormat = stringFormat1;
			this.viewColumn4.Width = 307;
			// 
			// storageView
			// 
			this.storageView.AllowSelection = false;
			this.storageView.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) 
				| AnchorStyles.Right));
			this.storageView.BackColor = System.Drawing.SystemColors.Window;
			this.storageView.Columns.Add(this.viewColumn3);
			this.storageView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.storageView.Location = new System.Drawing.Point(104, 40);
			this.storageView.Name = "storageView";
			this.storageView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.storageView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.storageView.SelectedIndex = -1;
			this.storageView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.storageView.ShowFooter = false;
			this.storageView.ShowHeader = false;
			this.storageView.Size = new System.Drawing.Size(310, 135);
			this.storageView.TabIndex = 3;
			this.storageView.NeedCheckState += new NeedCheckStateEventHandler(this.storageView_NeedCheckState);
			this.storageView.NeedData += new ViewNeedDataEventHandler(this.storageView_NeedData);
			this.storageView.Click += new System.EventHandler(this.storageView_Click);
			// 
			// viewColumn3
			// 
			this.viewColumn3.FillWidth = true;
			this.viewColumn3.ID = "ViewColumn";
			this.viewColumn3.Text = "ViewColumn";
			stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat2.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn3.TextFormat = stringFormat2;
			this.viewColumn3.Width = 307;
			// 
			// storageLabel
			// 
			this.storageLabel.Location = new System.Drawing.Point(8, 40);
			this.storageLabel.Name = "storageLabel";
			this.storageLabel.Size = new System.Drawing.Size(96, 21);
			this.storageLabel.TabIndex = 2;
			this.storageLabel.Text = "Storage";
			this.storageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// schemaLabel
			// 
			this.schemaLabel.Location = new System.Drawing.Point(8, 184);
			this.schemaLabel.Name = "schemaLabel";
			this.schemaLabel.Size = new System.Drawing.Size(96, 21);
			this.schemaLabel.TabIndex = 4;
			this.schemaLabel.Text = "Schema";
			this.schemaLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nameBox
			// 
			this.nameBox.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) 
				| AnchorStyles.Right));
			this.nameBox.Location = new System.Drawing.Point(104, 8);
			this.nameBox.Name = "nameBox";
			this.nameBox.Size = new System.Drawing.Size(310, 20);
			this.nameBox.TabIndex = 1;
			this.nameBox.Text = "Default";
			this.nameBox.TextChanged += new System.EventHandler(this.nameBox_TextChanged);
			// 
			// nameLabel
			// 
			this.nameLabel.Location = new System.Drawing.Point(8, 8);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Size = new System.Drawing.Size(96, 21);
			this.nameLabel.TabIndex = 0;
			this.nameLabel.Text = "Name";
			this.nameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// filtersPage
			// 
			this.filtersPage.Controls.Add(this.filterFrame);
			this.filtersPage.Description = "Set up a filter or filters.";
			this.filtersPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.filtersPage.HelpTopic = "Filtering/Filter_Expression_Language/";
			this.filtersPage.Indent = 0;
			this.filtersPage.Location = new System.Drawing.Point(0, 0);
			this.filtersPage.Manager = this.pageManager;
			this.filtersPage.Name = "filtersPage";
			this.filtersPage.Padding = new System.Windows.Forms.Padding(8);
			this.filtersPage.Size = new System.Drawing.Size(422, 299);
			this.filtersPage.TabIndex = 0;
			this.filtersPage.Text = "Filters";
			this.filtersPage.Title = "Filters";
			// 
			// filterFrame
			// 
			this.filterFrame.AllowedMembers = null;
			this.filterFrame.BackColor = System.Drawing.Color.Transparent;
			this.filterFrame.Dock = System.Windows.Forms.DockStyle.Fill;
			this.filterFrame.Filter = null;
			this.filterFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.filterFrame.Location = new System.Drawing.Point(8, 8);
			this.filterFrame.Name = "filterFrame";
			this.filterFrame.Schema = null;
			this.filterFrame.Size = new System.Drawing.Size(406, 283);
			this.filterFrame.TabIndex = 17;
			// 
			// summariesPage
			// 
			this.summariesPage.Controls.Add(this.borderPanel1);
			this.summariesPage.Description = "Choose which summaries you would like included in your analysis.";
			this.summariesPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.summariesPage.HelpTopic = null;
			this.summariesPage.Indent = 0;
			this.summariesPage.Location = new System.Drawing.Point(0, 0);
			this.summariesPage.Manager = this.pageManager;
			this.summariesPage.Name = "summariesPage";
			this.summariesPage.Padding = new System.Windows.Forms.Padding(8);
			this.summariesPage.Size = new System.Drawing.Size(422, 299);
			this.summariesPage.TabIndex = 0;
			this.summariesPage.Text = "Summaries";
			this.summariesPage.Title = "Summaries";
			// 
			// borderPanel1
			// 
			this.borderPanel1.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.borderPanel1.Controls.Add(this.splitContainer1);
			this.borderPanel1.Controls.Add(this.summariesSpyBar);
			this.borderPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.borderPanel1.Location = new System.Drawing.Point(8, 8);
			this.borderPanel1.Name = "borderPanel1";
			this.borderPanel1.Padding = new System.Windows.Forms.Padding(1);
			this.borderPanel1.ShowBorder = true;
			this.borderPanel1.Size = new System.Drawing.Size(406, 283);
			this.borderPanel1.TabIndex = 8;
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(1, 26);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.summariesView);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.aggregatesView);
			this.splitContainer1.Size = new System.Drawing.Size(404, 256);
			this.splitContainer1.SplitterDistance = 153;
			this.splitContainer1.TabIndex = 8;
			// 
			// summariesView
			// 
			this.summariesView.AllowColumnClick = false;
			this.summariesView.AllowSelection = false;
			this.summariesView.BackColor = System.Drawing.SystemColors.Window;
			this.summariesView.Columns.Add(this.viewColumn1);
			this.summariesView.Columns.Add(this.viewColumn5);
			this.summariesView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.summariesView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.summariesView.Location = new System.Drawing.Point(0, 0);
			this.summariesView.Name = "summariesView";
			this.summariesView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.summariesView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.summariesView.SelectedIndex = -1;
			this.summariesView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.summariesView.ShowBorder = false;
			this.summariesView.Size = new System.Drawing.Size(404, 153);
			this.summariesView.TabIndex = 0;
			this.summariesView.NeedCheckState += new NeedCheckStateEventHandler(this.summariesView_NeedCheckState);
			this.summariesView.NeedData += new ViewNeedDataEventHandler(this.summariesView_NeedData);
			this.summariesView.Click += new System.EventHandler(this.summariesView_Click);
			// 
			// viewColumn1
			// 
			this.viewColumn1.ID = "Summary";
			this.viewColumn1.Text = "Summary";
			stringFormat3.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat3.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat3.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat3.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat3.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn1.TextFormat = stringFormat3;
			this.viewColumn1.Width = 140;
			// 
			// viewColumn5
			// 
			this.viewColumn5.FillWidth = true;
			this.viewColumn5.ID = "Description";
			this.viewColumn5.Text = "Description";
			stringFormat4.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat4.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat4.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat4.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat4.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn5.TextFormat = stringFormat4;
			this.viewColumn5.Width = 263;
			// 
			// aggregatesView
			// 
			this.aggregatesView.AllowColumnClick = false;
			this.aggregatesView.AllowSelection = false;
			this.aggregatesView.BackColor = System.Drawing.SystemColors.Window;
			this.aggregatesView.Columns.Add(this.viewColumn2);
			this.aggregatesView.Columns.Add(this.viewColumn6);
			this.aggregatesView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.aggregatesView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.aggregatesView.Location = new System.Drawing.Point(0, 0);
			this.aggregatesView.Name = "aggregatesView";
			this.aggregatesView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.aggregatesView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.aggregatesView.SelectedIndex = -1;
			this.aggregatesView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.aggregatesView.ShowBorder = false;
			this.aggregatesView.Size = new System.Drawing.Size(404, 99);
			this.aggregatesView.TabIndex = 2;
			this.aggregatesView.NeedCheckState += new NeedCheckStateEventHandler(this.aggregatesView_NeedCheckState);
			this.aggregatesView.NeedData += new ViewNeedDataEventHandler(this.aggregatesView_NeedData);
			this.aggregatesView.Click += new System.EventHandler(this.aggregatesView_Click);
			// 
			// viewColumn2
			// 
			this.viewColumn2.ID = "Aggregate";
			this.viewColumn2.Text = "Aggregate";
			stringFormat5.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat5.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat5.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat5.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat5.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn2.TextFormat = stringFormat5;
			this.viewColumn2.Width = 70;
			// 
			// viewColumn6
			// 
			this.viewColumn6.FillWidth = true;
			this.viewColumn6.ID = "Description";
			this.viewColumn6.Text = "Description";
			stringFormat6.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat6.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat6.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat6.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat6.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn6.TextFormat = stringFormat6;
			this.viewColumn6.Width = 333;
			// 
			// summariesSpyBar
			// 
			this.summariesSpyBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.summariesSpyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.All,
            this.None,
            this.Invert,
            this.toolStripSeparator1,
            this.Basic,
            this.toolStripSeparator2,
            this.AddSummaryButton,
            this.Custom});
			this.summariesSpyBar.Location = new System.Drawing.Point(1, 1);
			this.summariesSpyBar.Name = "summariesSpyBar";
			this.summariesSpyBar.Size = new System.Drawing.Size(404, 25);
			this.summariesSpyBar.TabIndex = 7;
			this.summariesSpyBar.Text = "spyBar1";
			this.summariesSpyBar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.summariesSpyBar_ItemClicked);
			// 
			// All
			// 
			this.All.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.All.Name = "All";
			this.All.Size = new System.Drawing.Size(25, 22);
			this.All.Tag = "1";
			this.All.Text = "All";
			// 
			// None
			// 
			this.None.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.None.Name = "None";
			this.None.Size = new System.Drawing.Size(40, 22);
			this.None.Tag = "1";
			this.None.Text = "None";
			// 
			// Invert
			// 
			this.Invert.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.Invert.Name = "Invert";
			this.Invert.Size = new System.Drawing.Size(41, 22);
			this.Invert.Tag = "1";
			this.Invert.Text = "Invert";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// Basic
			// 
			this.Basic.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.Basic.Name = "Basic";
			this.Basic.Size = new System.Drawing.Size(38, 22);
			this.Basic.Tag = "1";
			this.Basic.Text = "Basic";
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// AddSummaryButton
			// 
			this.AddSummaryButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.AddSummaryButton.Name = "AddSummaryButton";
			this.AddSummaryButton.Size = new System.Drawing.Size(87, 22);
			this.AddSummaryButton.Tag = "1";
			this.AddSummaryButton.Text = "Add Summary";
			// 
			// Custom
			// 
			this.Custom.DropDown = this.customSummariesMenu;
			this.Custom.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.Custom.Name = "Custom";
			this.Custom.Size = new System.Drawing.Size(62, 22);
			this.Custom.Tag = "1";
			this.Custom.Text = "Custom";
			this.Custom.Click += new System.EventHandler(this.customSummariesMenu_Popup);
			// 
			// customSummariesMenu
			// 
			this.customSummariesMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Save,
            this.DeleteButton,
            this.toolStripMenuItem1});
			this.customSummariesMenu.Name = "customSummariesMenu";
			this.customSummariesMenu.OwnerItem = this.Custom;
			this.customSummariesMenu.Size = new System.Drawing.Size(117, 54);
			// 
			// Save
			// 
			this.Save.Name = "Save";
			this.Save.Size = new System.Drawing.Size(116, 22);
			this.Save.Text = "Save...";
			this.Save.Click += new System.EventHandler(this.saveCustomSummaryMenu_Click);
			// 
			// DeleteButton
			// 
			this.DeleteButton.Name = "DeleteButton";
			this.DeleteButton.Size = new System.Drawing.Size(116, 22);
			this.DeleteButton.Text = "Delete...";
			this.DeleteButton.Click += new System.EventHandler(this.deleteCustomSummaryMenu_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(113, 6);
			// 
			// analysisPage
			// 
			this.analysisPage.Controls.Add(this.checkUpdatePrecalculated);
			this.analysisPage.Controls.Add(this.checkUsePrecalculated);
			this.analysisPage.Controls.Add(this.aggregatesLabel);
			this.analysisPage.Controls.Add(this.templateBox);
			this.analysisPage.Controls.Add(this.templateLabel);
			this.analysisPage.Controls.Add(this.templateRadio);
			this.analysisPage.Controls.Add(this.manualRadio);
			this.analysisPage.Controls.Add(this.summariesLabel);
			this.analysisPage.Description = "Choose an ad hoc or template-based analysis.";
			this.analysisPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.analysisPage.HelpTopic = null;
			this.analysisPage.Indent = 0;
			this.analysisPage.Location = new System.Drawing.Point(0, 0);
			this.analysisPage.Manager = this.pageManager;
			this.analysisPage.Name = "analysisPage";
			this.analysisPage.Size = new System.Drawing.Size(422, 299);
			this.analysisPage.TabIndex = 0;
			this.analysisPage.Text = "Analysis type";
			this.analysisPage.Title = "Analysis type";
			// 
			// checkUpdatePrecalculated
			// 
			this.checkUpdatePrecalculated.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) 
				| AnchorStyles.Right));
			this.checkUpdatePrecalculated.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkUpdatePrecalculated.Location = new System.Drawing.Point(32, 104);
			this.checkUpdatePrecalculated.Name = "checkUpdatePrecalculated";
			this.checkUpdatePrecalculated.Size = new System.Drawing.Size(384, 24);
			this.checkUpdatePrecalculated.TabIndex = 4;
			this.checkUpdatePrecalculated.Text = "Update precalculated analysis in the selected storage";
			this.checkUpdatePrecalculated.CheckedChanged += new System.EventHandler(this.checkUpdatePrecalculated_CheckedChanged);
			// 
			// checkUsePrecalculated
			// 
			this.checkUsePrecalculated.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) 
				| AnchorStyles.Right));
			this.checkUsePrecalculated.Checked = true;
			this.checkUsePrecalculated.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkUsePrecalculated.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkUsePrecalculated.Location = new System.Drawing.Point(32, 80);
			this.checkUsePrecalculated.Name = "checkUsePrecalculated";
			this.checkUsePrecalculated.Size = new System.Drawing.Size(376, 24);
			this.checkUsePrecalculated.TabIndex = 3;
			this.checkUsePrecalculated.Text = "Use precalculated analysis if available";
			this.checkUsePrecalculated.CheckedChanged += new System.EventHandler(this.checkUsePrecalculated_CheckedChanged);
			// 
			// aggregatesLabel
			// 
			this.aggregatesLabel.AutoSize = true;
			this.aggregatesLabel.Location = new System.Drawing.Point(32, 56);
			this.aggregatesLabel.Name = "aggregatesLabel";
			this.aggregatesLabel.Size = new System.Drawing.Size(69, 13);
			this.aggregatesLabel.TabIndex = 2;
			this.aggregatesLabel.Text = "0 aggregates";
			// 
			// templateBox
			// 
			this.templateBox.Anchor = (((AnchorStyles.Top | AnchorStyles.Left) 
				| AnchorStyles.Right));
			this.templateBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.templateBox.Location = new System.Drawing.Point(104, 168);
			this.templateBox.MaxDropDownItems = 20;
			this.templateBox.Name = "templateBox";
			this.templateBox.Size = new System.Drawing.Size(310, 21);
			this.templateBox.Sorted = true;
			this.templateBox.TabIndex = 7;
			this.templateBox.SelectedIndexChanged += new System.EventHandler(this.templateBox_SelectedIndexChanged);
			// 
			// templateLabel
			// 
			this.templateLabel.Location = new System.Drawing.Point(24, 168);
			this.templateLabel.Name = "templateLabel";
			this.templateLabel.Size = new System.Drawing.Size(80, 21);
			this.templateLabel.TabIndex = 6;
			this.templateLabel.Text = "Template";
			this.templateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// templateRadio
			// 
			this.templateRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.templateRadio.Location = new System.Drawing.Point(8, 136);
			this.templateRadio.Name = "templateRadio";
			this.templateRadio.Size = new System.Drawing.Size(176, 26);
			this.templateRadio.TabIndex = 5;
			this.templateRadio.Text = "Template-based Analysis";
			this.templateRadio.CheckedChanged += new System.EventHandler(this.sourceRadio_CheckedChanged);
			// 
			// manualRadio
			// 
			this.manualRadio.Checked = true;
			this.manualRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.manualRadio.Location = new System.Drawing.Point(8, 8);
			this.manualRadio.Name = "manualRadio";
			this.manualRadio.Size = new System.Drawing.Size(176, 26);
			this.manualRadio.TabIndex = 0;
			this.manualRadio.TabStop = true;
			this.manualRadio.Text = "Ad hoc Analysis";
			this.manualRadio.CheckedChanged += new System.EventHandler(this.sourceRadio_CheckedChanged);
			// 
			// summariesLabel
			// 
			this.summariesLabel.AutoSize = true;
			this.summariesLabel.Location = new System.Drawing.Point(32, 40);
			this.summariesLabel.Name = "summariesLabel";
			this.summariesLabel.Size = new System.Drawing.Size(65, 13);
			this.summariesLabel.TabIndex = 1;
			this.summariesLabel.Text = "0 summaries";
			// 
			// CreateAnalysisWizalog
			// 
			this.ClientSize = new System.Drawing.Size(584, 396);
			this.MinimumSize = new System.Drawing.Size(476, 394);
			this.Name = "CreateAnalysisWizalog";
			this.Text = "Create Analysis";
			this.Controls.SetChildIndex(this.lowerPanel, 0);
			this.Controls.SetChildIndex(this.clientPanel, 0);
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.generalPage.ResumeLayout(false);
			this.generalPage.PerformLayout();
			this.filtersPage.ResumeLayout(false);
			this.summariesPage.ResumeLayout(false);
			this.borderPanel1.ResumeLayout(false);
			this.borderPanel1.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.summariesSpyBar.ResumeLayout(false);
			this.summariesSpyBar.PerformLayout();
			this.customSummariesMenu.ResumeLayout(false);
			this.analysisPage.ResumeLayout(false);
			this.analysisPage.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		#region Constructor
		/// <summary>
		/// defaultStorage may be null, in which case Restore falls back to the storages remembered
		/// in the settings.
		/// </summary>
		public CreateAnalysisWizalog(SyviNia.Database.Storage defaultStorage)
		{
			// Must run first, because every following line touches controls that it creates.
			InitializeComponent();

			// Toolbar images are only attached when an icon set is loaded; otherwise the buttons
			// show text only. Each lookup uses the item Name set in InitializeComponent.
			if(Icons.Toolbar != null)
			{
				summariesSpyBar.Items["All"].Image = Icons.Toolbar.GetImage("SelectAll");
				summariesSpyBar.Items["None"].Image = Icons.Toolbar.GetImage("SelectNone");
				summariesSpyBar.Items["Invert"].Image = Icons.Toolbar.GetImage("SelectInvert");
				summariesSpyBar.Items["Basic"].Image = Icons.Toolbar.GetImage("Page");
				summariesSpyBar.Items["AddSummaryButton"].Image = Icons.Toolbar.GetImage("GreenPlus");
				summariesSpyBar.Items["Custom"].Image = Icons.Toolbar.GetImage("PageQuestion");
			}
			// Points F1 help at the application help file; each page's HelpTopic picks the
			// section.
			helpProvider.HelpNamespace = Analyzer.PathAppHelp;

			EyeCandy.UpdateUI(this);
			Analyzer.Localize(this);

			// This localizer supplies every warning, label format and prompt used further down.
			localizer = Analyzer.GetLocalizer("CreateAnalysisWizalog");

			if(Icons.Toolbar != null)
				storageView.Images = Icons.Toolbar.ImageList;

			summariesView.Images = Analyzer.SummaryIcons.ImageList;
			schemaView.Images = Analyzer.SummaryIcons.ImageList;

			// Only stored here; Restore uses it once the dialog is shown.
			this.defaultStorage = defaultStorage;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Read by CreateSettings for the template ID, so it must be filled by Commit before that
		/// call.
		/// </summary>
		public AnalysisTemplate Template
		{
			get { return template; }

			set
			{ template = value; }
		}


		public TaskStorages Storages
		{
			get { return storages; }
			set { storages = value; }
		}


		public string AnalysisName
		{
			get { return nameBox.Text; }
		}


		/// <summary>
		/// Commits pending edits in the filter frame before it reads the expression; with no filter
		/// definition the result is an empty string.
		/// </summary>
		public string Filter
		{
			get
			{
				if(filterFrame.Filter != null)
				{
					filterFrame.Commit();
					return filterFrame.Filter.GetExpression();
				}
				else
					return "";
			}
		}


		public System.Type Schema
		{
			get { return schema; }
		}


		/// <summary>
		/// Returns the unfiltered summaries for the schema; call GetSummaries for only the checked
		/// entries.
		/// </summary>
		public Summaries Summaries
		{
			get { return summaries; }
		}

		/// <summary>
		/// Returns the live BitArray, so a caller's changes alter what the dialog shows.
		/// </summary>
		public BitArray KeysEnabled
		{
			get { return keysEnabled; }
		}


		public SummaryInfo[] Keys
		{
			get { return keys; }
		}


		public BitArray AggregatesEnabled
		{
			get { return aggregatesEnabled; }
		}


		public AggregateInfo[] Aggregates
		{
			get { return aggregates; }
		}


		public bool UsePrecalculated
		{
			get { return checkUsePrecalculated.Checked; }
		}


		public bool UpdatePrecalculated
		{
			get { return checkUpdatePrecalculated.Checked; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Keeps only the entries whose bit is set. For example, keys [A,B,C] with bits
		/// [true,false,true] give [A,C]. Looping over the BitArray count is enough because both
		/// arrays are grown together.
		/// </summary>
		public Summaries GetSummaries()
		{
			// Get the checked items and place only those in the Summaries list
		
			ArrayList kList = new ArrayList();
			ArrayList aList = new ArrayList();

			for(int i = 0; i < keysEnabled.Count; ++i)
				if(keysEnabled[i])
					kList.Add(keys[i]);

			for(int i = 0; i < aggregatesEnabled.Count; ++i)
				if(aggregatesEnabled[i])
					aList.Add(aggregates[i]);

			return new Summaries(schema, null, (SummaryInfo[])kList.ToArray(typeof(SummaryInfo)), (AggregateInfo[])aList.ToArray(typeof(AggregateInfo)));
		}

		/// <summary>
		/// Prepares the pages when the wizard opens: storages, their check states, the last schema,
		/// then the last template or the ad hoc mode.
		/// </summary>
		protected override void Restore()
		{
			base.Restore();

			Analyzer.Localize(this);

			// Storages with no items are left out, so every row in storageView has data to
			// analyse.
			for(int i = 0; i < Analyzer.Storages.Count; ++i)
				if(Analyzer.Storages[i].GetItemCount() > 0)
					storageList.Add(Analyzer.Storages[i]);

			storageStates = new bool[storageList.Count];

			// For example, with a default storage at location X, only the row with Location X
			// starts checked, whatever was remembered last time.
			for(int i = 0; i < storageList.Count; ++i)
				if(defaultStorage != null)
					storageStates[i] = storageList[i].Location == defaultStorage.Location;
				else
					storageStates[i] = Analyzer.Settings.AnalysisLastStorages.Contains(storageList[i].Location);

			// Builds schemaList from the checked storages; the search for the last schema below
			// needs that list.
			storageViewChanged();

			if(Analyzer.Options.Contains("AnalysisLastSchema"))
			{
				// If last used schema exists, choose it
				string lastSchemaString = Analyzer.Options.GetString("AnalysisLastSchema");
				// Searches from the end for an entry whose display text matches the remembered
				// schema.
				int n = schemaList.Count - 1;

				while(n > -1 && schemaList[n].ToString() != lastSchemaString)
					--n;

				// With schemas [A,B,C], a remembered "B" selects 1, an unknown name falls back to
				// 0, and an empty list gives -1.
				selectedSchema = schemaList.Count > 0 ? (n == -1 ? 0 : n) : -1;
				// Loads the keys, aggregates, templates and filter for the schema just chosen.
				schemaViewChanged();
			}
			else
				selectedSchema = schemaList.Count > 0 ? 0 : -1;

			// templateBox was filled by schemaViewChanged above. If no entry has the remembered
			// family, the selection it set is kept.
			if(Analyzer.Options.Contains("AnalysisLastTemplate"))
			{
				// If last template exists, choose it, else choose manual analysis
				this.templateRadio.Checked = true;

				string lastTemplateName = Analyzer.Options.GetString("AnalysisLastTemplate");
				for(int i = 0; i < templateBox.Items.Count; ++i)
					if(((TemplateID)templateBox.Items[i]).Family == lastTemplateName)
					{
						templateBox.SelectedIndex = i;
						break;
					}
			}
			else
				manualRadio.Checked = true;

			// Called directly, so the enabled states and default name match the radios even when
			// setting Checked raised no event.
			sourceRadio_CheckedChanged(null, null);
			// Sets the row count so the view asks for each storage row. The second
			// storageViewChanged keeps the current schema, because it looks up the previous schema
			// by type.
			this.storageView.Count = storageList.Count;
			storageViewChanged();
		}

		/// <summary>
		/// Saves the wizard's results into fields and options before the base class closes the
		/// wizard.
		/// </summary>
		protected override void Commit()
		{
			// Set the template
			template = templateRadio.Checked ? GlobalObject.GetAnalysisTemplate((TemplateID)templateBox.SelectedItem) : null;

			// Set the storages
			Analyzer.Settings.AnalysisLastStorages.Clear();

			// A fresh list each time, so running Commit again does not keep storages from an
			// earlier pass.
			storages = new TaskStorages();

			for(int i = 0; i < storageList.Count; ++i)
				if(storageStates[i])
				{
					Analyzer.Settings.AnalysisLastStorages.Add(storageList[i].Location);
					storages.Add(storageList[i].Location);
				}

			// Set the arbitrary string last schema value so we can automatically select it
			// on the next invocation

			Analyzer.Options.SetString("AnalysisLastSchema", schemaList[selectedSchema].ToString());

			// Removing the key makes the next Restore start in ad hoc mode.
			if(manualRadio.Checked)
				Analyzer.Options.Remove("AnalysisLastTemplate");
			else
				Analyzer.Options.SetString("AnalysisLastTemplate", ((TemplateID)templateBox.SelectedItem).Family);

			base.Commit();
		}

		/// <summary>
		/// Returns 0 when keys is missing or the lengths differ, so validation treats a schema that
		/// is not loaded as having nothing selected.
		/// </summary>
		private int SelectedSummaryCount()
		{
			int count = 0;

			if(keys != null 
				&& keysEnabled != null 
				&& keys.Length == keysEnabled.Length)
			{
				for(int i = 0; i < keys.Length; ++i)
					if(keysEnabled[i])
						count++;
			}

			return count;
		}

		/// <summary>
		/// Same guard as SelectedSummaryCount: a missing or mismatched aggregate array counts as
		/// zero.
		/// </summary>
		private int SelectedAggregateCount()
		{
			int count = 0;

			if(aggregates != null 
				&& aggregatesEnabled != null 
				&& aggregates.Length == aggregatesEnabled.Length)
			{
				for(int i = 0; i < aggregates.Length; ++i)
					if(aggregatesEnabled[i])
						count++;
			}

			return count;
		}

		/// <summary>
		/// Appends every problem it finds instead of stopping at the first, so the user sees all
		/// the missing items at once.
		/// </summary>
		protected override void OnValidate(ValidateEventArgs e)
		{
			base.OnValidate(e);

			if(nameBox.Text == "")
				e.Append(localizer.GetString("WarnNeedName"));

			if(!IsAStorageChecked())
				e.Append(localizer.GetString("WarnNeedStorage"));

			if(selectedSchema == -1)
				e.Append(localizer.GetString("WarnNeedSchema"));

			if(SelectedSummaryCount() == 0)
				e.Append("You must select at least one summary");

			if(SelectedAggregateCount() == 0)
				e.Append("You must select at least one aggregate");

			// The filter is checked only once a schema is loaded, because the expression is
			// resolved against its members.
			if(schema != null)
				try
				{
					System.Type result = filterFrame.ValidateExpression();
					// A null result type passes; any result type other than bool is reported as an
					// error.
					if(result != null && result != typeof(bool))
						e.Append(localizer.GetString("Filters.WarnBooleanFunctionExpected"));
				}
				catch(ParseException)
				{
					e.Append(localizer.GetString("Filters.WarnFilterNotParsed"));
				}
				catch(SemanticException f)
				{
					e.Append(localizer.GetFormat("Filters.WarnInvalidFilter", f.Message));
				}
		}

		/// <summary>
		/// Judges one page at a time. The general page also rejects a name made only of whitespace,
		/// which OnValidate lets through.
		/// </summary>
		protected override WizalogPageStatus ValidatePage(WizalogPage page)
		{
			if(page == generalPage)
			{
				if(nameBox.Text.Trim() == "" ||
						!IsAStorageChecked() ||
						this.selectedSchema == -1)
					return WizalogPageStatus.Invalid;
			}
			if(page == filtersPage)
			{
				if(schema != null)
					try
					{
						System.Type result = filterFrame.ValidateExpression();
						if(result != null && result != typeof(bool))
							return WizalogPageStatus.Invalid;
					}
					catch
					{
						return WizalogPageStatus.Invalid;
					}
			}
			else if(page == summariesPage)
			{
				if(SelectedSummaryCount() == 0 || SelectedAggregateCount() == 0)
					return WizalogPageStatus.Invalid;
			}
			return WizalogPageStatus.Valid;
		}

		/// <summary>
		/// Rebuilds the schema list after the storage checks change, keeping the previous schema
		/// when it is still offered.
		/// </summary>
		private void storageViewChanged()
		{
			//called when the scroll view is changed

			if(!IsAStorageChecked())
			{
				// No storages are checked, so don't allow the user to continue.
				selectedSchema = -1;
				// Empties the schema view. The early return leaves the summaries and templates as
				// they were.
				schemaView.Count = 0;
				return;
			}

			// In theory, this function is called anytime a check box changes.
			// So, update our list of schemas.

			System.Type prevSchema = selectedSchema == -1 ? null : ((FriendlySchema)schemaList[selectedSchema]).Schema;
			System.Type[] newSchemaList = Analyzer.SchemasByStorages(storageList.ToArray(storageStates));

			schemaList.Clear();

			foreach(System.Type type in newSchemaList)
				schemaList.Add(new FriendlySchema(type));

			// The order comes from FriendlySchema's comparison, and it sets the indexes that
			// selectedSchema refers to.
			schemaList.Sort();

			if(schemaList.Count > 0)
			{
				// The first schema is the default; the loop below moves the selection only when it
				// finds the previous type.
				this.selectedSchema = schemaList.Count == 0 ? -1 : 0;

				// For example, with the previous type now at index 3 the selection becomes 3; if
				// it is missing, it stays 0. The loop stops before index 0 because 0 is already
				// the default.
				if(prevSchema != null && schemaList.Count > 0)
				{
					// Look for the previous schema from the end of the list
					// (most specific going up the inheritance chain)

					for(int i = schemaList.Count - 1; i > 0; i--)
					{
						if(((FriendlySchema)schemaList[i]).Schema == prevSchema)
						{
							this.selectedSchema = i;
							break;
						}
					}
				}
			}
			else
				selectedSchema = -1;


			// Update the schema view to show the possibly-new list of schemas
			this.schemaView.Count = schemaList.Count;

			// Enable or disable the "Update the storage when done" option if only one
			// storage is selected or none is selected, respectively, or if we're
			// using a template.

			this.checkUpdatePrecalculated.Enabled = this.manualRadio.Checked && 
				this.CountStoragesChecked() == 1;

			// Clears the box when disabled, so UpdatePrecalculated never reports true for several
			// storages or a template.
			if(!checkUpdatePrecalculated.Enabled)
				checkUpdatePrecalculated.Checked = false;

			// Only rebuild the default name if it's needed
			this.BuildDefaultName();

			// Also need to rebuild the contents of the summaries, since the storages
			// selected have an effect on what schema the user picks
			this.schemaViewChanged();
		}

		/// <summary>
		/// Needs storageStates, which Restore creates; before that this would dereference null.
		/// </summary>
		private int CountStoragesChecked()
		{
			int count = 0;

			for(int i = 0; i < storageStates.Length; ++i)
				if(storageStates[i])
					count++;

			return count;
		}

		private bool IsAStorageChecked()
		{
			return this.CountStoragesChecked() > 0;
		}

		/// <summary>
		/// Reloads everything that depends on the schema. The range check skips the reload when
		/// selectedSchema is -1 or stale.
		/// </summary>
		private void schemaViewChanged()
		{
			// This function is called when the selected schema is changed

			if(selectedSchema > -1 && selectedSchema < schemaList.Count)
			{
				// Set before templateBox is cleared and refilled, because those changes raise
				// SelectedIndexChanged.
				changing = true;

				try
				{
					// First load all the summaries, aggregates, and keys for that schema
					schema = ((FriendlySchema)schemaList[selectedSchema]).Schema;

					// The checked storages limit which members the summaries and the filter may
					// use.
					string[] allMembers = GetAvailableMembers(schema);

					summaries = Summaries.Get(schema, allMembers, false, false);
					keys = summaries.Keys;
					aggregates = summaries.Aggregates;

					// Update the text
					summariesLabel.Text = localizer.GetFormat("CountSummaries", keys.Length);
					aggregatesLabel.Text = localizer.GetFormat("CountAggregates", aggregates.Length);

					// Now check to see if we should automatically switch back to a manual analysis
					bool wasManual = manualRadio.Checked;

					// Build the list of templates, keeping the chosen one when it is still offered
					object prevTemplate = templateBox.SelectedItem;
					templateBox.Items.Clear();
					// Offers templates whose schema is the selected schema or one of its base
					// types; templates with no schema are skipped.
					foreach(AnalysisTemplate analysisTemplate in Analyzer.AnalysisTemplates)
						if(analysisTemplate.Schema != null)
							if(analysisTemplate.Schema == schema ||
									schema.IsSubclassOf(analysisTemplate.Schema))
								templateBox.Items.Add(analysisTemplate.ID);

					// Update the template box status
					templateRadio.Enabled = templateBox.Items.Count > 0;
					templateBox.Enabled = templateBox.Items.Count > 0;

					// For example, if the previous template is still in the list it is reselected;
					// IndexOf gives -1 when it is gone, and Math.Max turns that into 0.
					if(templateBox.Enabled)
						templateBox.SelectedIndex = prevTemplate == null ? 0 : Math.Max(templateBox.Items.IndexOf(prevTemplate), 0);

					// Returns to ad hoc mode when it was already chosen or when no template fits
					// the new schema.
					if(wasManual || !templateRadio.Enabled)
					{
						manualRadio.Checked = true;
						BuildDefaultName();
					}

					// Rebuild the filter frame
					UpdateFilterFrame(allMembers);

					// Set summaries enabled states
					if(Analyzer.Options.GetBoolean("IncludeAdvancedSummaries"))
					{
						keysEnabled = new BitArray(keys.Length, true);
						aggregatesEnabled = new BitArray(aggregates.Length, true);
					}
					else
					{
						// Only basic summaries
						keysEnabled = new BitArray(keys.Length);

						for(int i = 0; i < keys.Length; ++i)
							keysEnabled[i] = !keys[i].Advanced;

						aggregatesEnabled = new BitArray(aggregates.Length);

						for(int i = 0; i < aggregates.Length; ++i)
							aggregatesEnabled[i] = !aggregates[i].Advanced;
					}


					// Update the summaries views
					UpdateSummariesList();
					// Done!
				}
				finally
				{
					// Cleared in finally, so one failed load does not leave template events
					// ignored for good.
					changing = false;
				}
			}

			// Runs even when no schema was loaded, so the valid indicator follows the new state.
			base.UpdateValidLabel();
		}

		/// <summary>
		/// In template mode the filter uses the template's schema, otherwise the selected schema. A
		/// null members argument means the list is computed here.
		/// </summary>
		private void UpdateFilterFrame(string[] members)
		{
			if(templateRadio.Checked && templateBox.SelectedItem != null)
			{
				System.Type templateType = GlobalObject.GetTemplate((TemplateID)templateBox.SelectedItem).Schema;

				filterFrame.Schema = templateType;
				filterFrame.AllowedMembers = GetAvailableMembers(templateType);
			}
			else
			{
				filterFrame.Schema = schema;
				filterFrame.AllowedMembers = members ?? GetAvailableMembers(schema);
			}

			// Every call replaces the filter with a new empty definition before Restore loads it
			// into the frame.
			filterFrame.Filter = new FilterDefinition();
			filterFrame.Restore();
		}

		/// <summary>
		/// Collects, for the given schema, the members from each checked storage and returns them
		/// sorted as an array; the parameter hides the field of the same name.
		/// </summary>
		private string[] GetAvailableMembers(System.Type schema)
		{
			UsefulStringCollection allMembers = new UsefulStringCollection();

			for(int i = 0; i < storageList.Count; ++i)
				if(storageStates[i])
					allMembers.AddRange(storageList[i].GetIncludedMembers(schema));

			allMembers.Sort();

			string[] members = new string[allMembers.Count];
			allMembers.CopyTo(members, 0);

			return members;
		}

		private void nameBox_TextChanged(object sender, System.EventArgs e)
		{
			// The user edited the name, so don't bother saving the new name
			this.nameEdited = true;
			// Refreshes the valid indicator, because an empty name blocks the general page.
			base.UpdateValidLabel();
		}

		private void templateBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// User selected a different template, so workaround for event chain reaction
			// thingy going on

			if(!changing)
			{
				this.templateRadio.Checked = true;
				this.BuildDefaultName();
				this.UpdateFilterFrame(null);
			}
		}

		/// <summary>
		/// Composes "storage - schema" or "storage - template" from the first checked storage. For
		/// example, "Main" and schema "Orders" give "Main - Orders"; with no schema the name is
		/// just "Main".
		/// </summary>
		private void BuildDefaultName()
		{
			// If the name wasn't edited, 
			if(!nameEdited)
			{
				// Choose a new name
				string str = "";

				for(int i = 0; i < storageList.Count; ++i)
					if(storageStates[i])
					{
						str = storageList[i].DisplayName;
						break;
					}

				// Update the box, but don't mark it as edited
				nameBox.Text = str + (manualRadio.Checked 
					? (selectedSchema == -1 ? "" : " - " + schemaList[selectedSchema].ToString()) 
					: " - " + templateBox.Text);

				// Undoes the flag that the assignment just set through TextChanged.
				nameEdited = false;
			}
		}

		/// <summary>
		/// Setting Count makes each view ask for its rows again through NeedData; the footers show
		/// the same counts as the labels.
		/// </summary>
		private void UpdateSummariesList()
		{
			// Update the number of items 
			this.summariesView.Count = keys.Length;
			this.summariesView.Columns[0].Footer = localizer.GetFormat("CountSummaries", keys.Length);

			this.aggregatesView.Count = aggregates.Length;
			this.aggregatesView.Columns[0].Footer = localizer.GetFormat("CountAggregates", aggregates.Length);
		}
		#endregion

		#region Event Handlers

		#region Key List
		// Update the key list
		private void summariesView_NeedData(object sender, ViewNeedDataEventArgs e)
		{
			summariesView.Stripe(e, EyeCandy.Colors.Stripe);
			e.Item[0] = keys[e.Index].Name;
			e.Item[1] = keys[e.Index].Description;

			// Summaries without an image name use the "Default" icon.
			e.Item.Image = Analyzer.SummaryIcons[keys[e.Index].ImageName ?? "Default"];
		}

		private void summariesView_NeedCheckState(object sender, NeedCheckStateEventArgs e)
		{
			e.State = keysEnabled[e.Index];
		}

		private void summariesView_Click(object sender, System.EventArgs e)
		{
			// Toggles only a focused row inside the range; a click elsewhere changes nothing.
			if(summariesView.ItemFocus > -1 && summariesView.ItemFocus < keysEnabled.Count)
				keysEnabled[summariesView.ItemFocus] = !keysEnabled[summariesView.ItemFocus];
		}
		#endregion

		#region Aggregate List
		private void aggregatesView_NeedData(object sender, ViewNeedDataEventArgs e)
		{
			aggregatesView.Stripe(e, EyeCandy.Colors.Stripe);
			e.Item[0] = aggregates[e.Index].Name;
			e.Item[1] = aggregates[e.Index].Description;
		}

		private void aggregatesView_NeedCheckState(object sender, NeedCheckStateEventArgs e)
		{
			e.State = aggregatesEnabled[e.Index];
		}

		private void aggregatesView_Click(object sender, System.EventArgs e)
		{
			if(aggregatesView.ItemFocus > -1 && aggregatesView.ItemFocus < aggregatesEnabled.Count)
				aggregatesEnabled[aggregatesView.ItemFocus] = !aggregatesEnabled[aggregatesView.ItemFocus];
		}
		#endregion

		/// <summary>
		/// Both radios are wired here, so one switch runs it twice; Restore also calls it directly
		/// with null arguments.
		/// </summary>
		private void sourceRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			summariesLabel.Enabled = manualRadio.Checked;
			aggregatesLabel.Enabled = manualRadio.Checked;
			checkUsePrecalculated.Enabled = manualRadio.Checked;
			// The update option needs ad hoc mode and exactly one checked storage, the same rule
			// storageViewChanged applies.
			checkUpdatePrecalculated.Enabled = manualRadio.Checked && this.CountStoragesChecked() == 1;

			if(!this.checkUpdatePrecalculated.Enabled && this.checkUpdatePrecalculated.Checked)
				this.checkUpdatePrecalculated.Checked = false;

			this.BuildDefaultName();
			this.UpdateFilterFrame(null);
		}

		private void AddSummary()
		{
			// The dialog builds its expression against the current schema; on confirmation the new
			// summary is added checked, with a localized description.
			using(CustomSummaryDialog dialog = new CustomSummaryDialog())
			{
				dialog.Schema = schema;

				if(dialog.Execute())
				{
					AddSummary(new SummaryInfo(dialog.DisplayName, this.localizer.GetString("CustomSummary"), 
						dialog.Expression, dialog.Type, dialog.ImageName));

					// Grows the view so the new last row appears.
					summariesView.Count = keys.Length;
				}
			}
		}

		/// <summary>
		/// Copies the array one longer, then grows the BitArray so its new bit sits at the same
		/// index. For example, with 5 keys the new entry gets index 5, and 5 is returned.
		/// </summary>
		private int AddSummary(SummaryInfo info)
		{
			SummaryInfo[] newKeys = new SummaryInfo[keys.Length + 1];
			Array.Copy(keys, newKeys, keys.Length);
			newKeys[newKeys.Length - 1] = info;
			keys = newKeys;
			// Growing a BitArray adds a false bit; the next line sets it to true.
			keysEnabled.Length++;
			keysEnabled[keysEnabled.Length - 1] = true;
			return keys.Length - 1;
		}

		/// <summary>
		/// Same growth as AddSummary, applied to the aggregates and their flags.
		/// </summary>
		private int AddAggregate(AggregateInfo info)
		{
			AggregateInfo[] newAggregates = new AggregateInfo[aggregates.Length + 1];
			Array.Copy(aggregates, newAggregates, aggregates.Length);
			newAggregates[newAggregates.Length - 1] = info;
			aggregates = newAggregates;
			aggregatesEnabled.Length++;
			aggregatesEnabled[aggregatesEnabled.Length - 1] = true;
			return aggregates.Length - 1;
		}

		private void storageView_NeedData(object sender, ViewNeedDataEventArgs e)
		{
			storageView.Stripe(e, EyeCandy.Colors.Stripe);
			e.Item[0] = storageList[e.Index].DisplayName;
			e.Item.Image = Icons.Toolbar["Storage"];
		}

		private void storageView_NeedCheckState(object sender, NeedCheckStateEventArgs e)
		{
			e.State = storageStates[e.Index];
		}

		private void storageView_Click(object sender, System.EventArgs e)
		{
			// Toggles the focused storage, then rebuilds the schemas even when the click missed
			// every row.
			if(storageView.ItemFocus > -1 && storageView.ItemFocus < storageList.Count)
				storageStates[storageView.ItemFocus] = !storageStates[storageView.ItemFocus];

			this.storageViewChanged();
		}

		private void schemaView_NeedData(object sender, ViewNeedDataEventArgs e)
		{
			schemaView.Stripe(e, EyeCandy.Colors.Stripe);
			e.Item[0] = schemaList[e.Index].ToString();
			e.Item.Image = Analyzer.SummaryIcons[Info.GetSchemaImage(((FriendlySchema)schemaList[e.Index]).Schema)];
		}

		private void schemaView_NeedCheckState(object sender, NeedCheckStateEventArgs e)
		{
			// Radio behaviour: only the row at selectedSchema shows as checked.
			e.State = e.Index == selectedSchema;
		}

		/// <summary>
		/// Selects the focused schema, then reloads. Because this runs even on the current row, it
		/// resets the summary checks to their defaults.
		/// </summary>
		private void schemaView_Click(object sender, System.EventArgs e)
		{
			if(schemaView.ItemFocus > -1 && schemaView.ItemFocus < schemaList.Count)
			{
				selectedSchema = schemaView.ItemFocus;
			}

			schemaViewChanged();
		}

		/// <summary>
		/// Opens the Custom drop-down. The first three items (Save, Delete and the separator) stay;
		/// everything from index 3 is removed from the end backwards before the list is rebuilt.
		/// </summary>
		private void customSummariesMenu_Popup(object sender, System.EventArgs e)
		{
			for(int i = customSummariesMenu.Items.Count - 1; i > 2; i--)
				customSummariesMenu.Items.RemoveAt(i);

			AnalysisDefinition[] defs = Analyzer.CustomAnalyses.GetDefinitions(schema);

			// Adds a disabled placeholder item so the menu is not empty when the schema has no
			// saved analyses.
			if(defs.Length == 0)
			{
				// No custom analyses found, so tell the user about its awesomeness
				ToolStripMenuItem noAnalysesItem = new ToolStripMenuItem(this.localizer.GetString("NoCustomAnalyses"));
				noAnalysesItem.Enabled = false;	
				customSummariesMenu.Items.Add(noAnalysesItem);
				return;
			}

			// Each menu item carries its definition, so one click handler can apply it.
			Array.Sort(defs, new AnalysisDefinitionNameComparer());

			// Now, create the menu items with their handlers
			foreach(AnalysisDefinition def in defs)
				customSummariesMenu.Items.Add(new CustomAnalysisMenuItem(def,
					new EventHandler(this.customAnalysisMenuClick)));
		}

		/// <summary>
		/// Takes the same checked-only selection as GetSummaries and wraps it in a named definition
		/// for the current schema.
		/// </summary>
		private AnalysisDefinition MakeAnalysisDef(string analysisName)
		{
			ArrayList kList = new ArrayList();
			ArrayList aList = new ArrayList();

			for(int i = 0; i < keys.Length; ++i)
				if(keysEnabled[i])
					kList.Add(keys[i]);

			for(int i = 0; i < aggregates.Length; ++i)
				if(aggregatesEnabled[i])
					aList.Add(aggregates[i]);

			return new AnalysisDefinition(analysisName, this.schema, 
				(SummaryInfo[])kList.ToArray(typeof(SummaryInfo)),
				(AggregateInfo[])aList.ToArray(typeof(AggregateInfo)));
		}

		/// <summary>
		/// Throws when the definition belongs to another schema. Otherwise it clears all the checks
		/// and re-checks the entries whose Expression matches.
		/// </summary>
		private void ApplyAnalysisDef(AnalysisDefinition def)
		{
			if(def.Schema != schema)
				throw new InvalidOperationException(
					"Schema for the requested AnalysisDefinition does not match that of the dialog");
			
			// Just a bunch of dirty O(n^2)...

			keysEnabled.SetAll(false);
			aggregatesEnabled.SetAll(false);

			// A key is matched by expression, first hit wins; one not found is appended already
			// checked. For example, a saved key missing from 4 keys becomes index 4.
			foreach(SummaryInfo si in def.Keys)
			{
				// Find the enabled key in the main list, otherwise add it

				int x = -1;

				for(int i = 0; i < keys.Length; ++i)
				{
					if((keys[i]).Expression == si.Expression)
					{
						x = i;
						break;
					}
				}

				if(x > -1)
					keysEnabled[x] = true;
				else
					AddSummary(si);
			}

			foreach(AggregateInfo ai in def.Aggregates)
			{
				// Find the enabled key in the main list, otherwise add it

				int x = -1;

				for(int i = 0; i < aggregates.Length; ++i)
				{
					if((aggregates[i]).Expression == ai.Expression)
					{
						x = i;
						break;
					}
				}

				if(x > -1)
					aggregatesEnabled[x] = true;
				else
					AddAggregate(ai);
			}
		}

		/// <summary>
		/// Refuses to save unless at least one summary and one aggregate are checked; the summary
		/// check is reported first.
		/// </summary>
		private void saveCustomSummaryMenu_Click(object sender, System.EventArgs e)
		{
			// Check to see if we have anything to save first

			int checkedKeys = 0;
			int checkedAggregates = 0;

			for(int i = 0; i < keysEnabled.Count; ++i)
				if(keysEnabled[i])
					checkedKeys++;

			for(int i = 0; i < aggregatesEnabled.Count; ++i)
				if(aggregatesEnabled[i])
					checkedAggregates++;

			if(checkedKeys == 0)
			{
				MessageBox.Show(this.FindForm(), localizer.GetString("ErrorSelectASummary"), "Warning",
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			else if(checkedAggregates == 0)
			{
				MessageBox.Show(this.FindForm(), localizer.GetString("ErrorSelectAnAggregate"), "Warning",
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			string analysisName = localizer.GetString("MyCustomAnalysis");

			// A default name is offered, and the ref argument carries back what the user typed;
			// the definition is stored only when the dialog is accepted.
			if(InputDialog.StringInput(localizer["EnterAnalysisName"], 
				localizer["EnterAnalysisNamePrompt"], ref analysisName))
			{
				Analyzer.CustomAnalyses.Add(MakeAnalysisDef(analysisName));
			}
		}

		private void customAnalysisMenuClick(object sender, System.EventArgs e)
		{
			// Let's just uncheck all the boxes and check only the ones that match as we iterate
			// through

			ApplyAnalysisDef(((CustomAnalysisMenuItem)sender).Analysis);
			// Needed because applying a definition can append entries, which changes the row
			// counts.
			UpdateSummariesList();
		}

		private void deleteCustomSummaryMenu_Click(object sender, System.EventArgs e)
		{
			AnalysisDefinition[] defs = Analyzer.CustomAnalyses.GetDefinitions(schema);

			if(defs.Length == 0)
			{
				MessageBox.Show(this.FindForm(), localizer.GetString("ErrorNoAnalyses"), "Information",
					MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			Array.Sort(defs, new AnalysisDefinitionNameComparer());
			// The dialog's Selection flags line up by index with its Definitions, which are in the
			// same name order.
			DeleteCustomSummaryDialog dialog = new DeleteCustomSummaryDialog(defs);

			if(dialog.Execute(this))
			{
				for(int i = 0; i < dialog.Selection.Length; ++i)
				{
					if(dialog.Selection[i])
						Analyzer.CustomAnalyses.Remove(dialog.Definitions[i]);
				}
			}
		}

		/// <summary>
		/// Keeps the two precalculated options from being on together: turning on Use turns off
		/// Update.
		/// </summary>
		private void checkUsePrecalculated_CheckedChanged(object sender, System.EventArgs e)
		{
			if(checkUpdatePrecalculated.Checked && checkUsePrecalculated.Checked)
				checkUpdatePrecalculated.Checked = false;
		}

		private void checkUpdatePrecalculated_CheckedChanged(object sender, System.EventArgs e)
		{
			// Asks for confirmation before enabling Update. Cancel unchecks it again, which
			// re-enters this handler with Checked false and does nothing more.
			if(checkUpdatePrecalculated.Checked && 
				DontShowAgainDialog.Show(this, "NoFilterOnUpdatePrecalc", 
				localizer.GetString("NoFilterOnUpdatePrecalc"), DialogResult.OK,
				MessageBoxIcon.Information, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
			{
				checkUpdatePrecalculated.Checked = false;
				return;
			}

			if(checkUpdatePrecalculated.Checked && checkUsePrecalculated.Checked)
				checkUsePrecalculated.Checked = false;
		}

		/// <summary>
		/// Dispatches on the item Name. All, None, Invert and Basic change only the summary checks,
		/// not the aggregates; Custom opens its own drop-down and is not handled here.
		/// </summary>
		private void summariesSpyBar_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			switch(e.ClickedItem.Name)
			{
				case "All":

				for(int i = 0; i < keysEnabled.Length; ++i)
					keysEnabled[i] = true;
				break;

				case "Invert":

				for(int i = 0; i < keysEnabled.Length; ++i)
					keysEnabled[i] = !keysEnabled[i];

				break;

				case "None":

				for(int i = 0; i < keysEnabled.Length; ++i)
					keysEnabled[i] = false;
				break;

				case "Basic":

				// Basic turns the checks back to the non-advanced summaries, the same default
				// schemaViewChanged uses.
				for(int i = 0; i < keysEnabled.Length; ++i)
					keysEnabled[i] = !keys[i].Advanced;
				break;

				case "AddSummaryButton":
				this.AddSummary();
				break;
			}

			// Repaints so the view asks again for the check states that were changed.
			summariesView.Invalidate();
		}
		#endregion

		#region Class CustomAnalysisMenuItem
		/// <summary>
		/// A menu item that carries the AnalysisDefinition it was built from, so the click handler
		/// can read it back from the sender.
		/// </summary>
		private class CustomAnalysisMenuItem : ToolStripMenuItem
		{
			private AnalysisDefinition analysis;

			public CustomAnalysisMenuItem(AnalysisDefinition def, EventHandler handler)
				: base(def.Name, null, handler)
			{
				this.analysis = def;
			}


			public AnalysisDefinition Analysis
			{
				get { return analysis; }
				set { analysis = value; }
			}
			
		}
		#endregion

		/// <summary>
		/// Opens every storage in Storages and keeps only those with a table that holds records of
		/// the schema or a subclass of it. Needs Storages, which Commit fills.
		/// </summary>
		private void RemoveUselessStorages()
		{
			// First, open ALL THE STORAGES
			SyviNia.Database.Storage[] storages = this.Storages.OpenAll();

			// Then, remove all storages from the list of storages
			this.Storages.Clear();

			// Now for each storage that has a table of this schema (or a subclass), add
			// it back into the task storages
			foreach(SyviNia.Database.Storage store in storages)
				foreach(SyviNia.Database.Table table in store.GetTables(false))
					if(table.Records > 0)
						if(table.OriginType.IsSubclassOf(this.Schema) ||
								table.OriginType.Equals(this.Schema))
						{
							// "Use" the table, then move on to the next folder
							if(!this.Storages.Contains(store.Location))
								this.Storages.Add(store.Location);
						}
		}

		/// <summary>
		/// Turns the wizard's choices into settings. Call it after Commit, because it uses the
		/// storages and template that Commit sets.
		/// </summary>
		public AnalysisSettings CreateSettings()
		{
			AnalysisSettings settings = new AnalysisSettings();

			settings.Name = this.AnalysisName;
			settings.Type = this.templateRadio.Checked ? AnalysisType.Template : AnalysisType.Manual;
			settings.Schema = Schema;

			// Must run before Storages is copied into the settings, so they hold only storages
			// with matching data.
			RemoveUselessStorages();

			settings.Storages = Storages;
			settings.Summaries = this.GetSummaries();

			// Make sure the filter is committed...

			if(filterFrame.Filter != null)
				filterFrame.Commit();

			settings.Filter = filterFrame.Filter;

			// In template mode this reads the template from Commit; template is null in ad hoc
			// mode, so the ID is read only when the template radio is checked.
			if(templateRadio.Checked)
				settings.Template = template.ID;
			else
				settings.Template = null;

			settings.UsePrecalc = UsePrecalculated;
			settings.UpdatePrecalc = UpdatePrecalculated;
			return settings;
		}
	}
}
