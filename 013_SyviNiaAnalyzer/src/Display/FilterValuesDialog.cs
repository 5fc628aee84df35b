/*
 * Lets the user edit a RecordCriterion: which summary and alias it uses, whether it includes or
 * excludes matches, and which values are checked. Restore loads the criterion into the controls
 * and Commit writes them back, while the summary and alias combo handlers rebuild the shared
 * values list. The search box fills visibleValues with indexes into values, and every view
 * callback maps view rows back through ValueIndexByViewIndex. Display Known runs GetKnownItems on
 * a BackgroundWorker that checks the KillThread flag, and the Stop button sets that flag and
 * aborts the current QueryEngine.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Analyzer.Resources;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Common.Queries;
using SyviNia.Controls;
using SyviNia.Database;
using SyviNia.Library;
using System.ComponentModel;
using System.Data;

namespace SyviNia.Analyzer.Display
{
	public class FilterValuesDialog : FilterDialog
	{
		private class ValueItemCollection : System.Collections.CollectionBase
		{
			public int Add(ValueItem item)
			{
				return List.Add(item);
			}

			/// <summary>
			/// Merges names into the list: a name already present only takes the new state, and an
			/// unknown name is appended. For example, with "a" unchecked, adding {"a","b"} as true
			/// checks "a" and appends "b" checked.
			/// </summary>
			public void Add(string[] items, bool state)
			{
				foreach (string item in items)
				{
					ValueItem valueitem = Find(item);
					if (valueitem != null)
					{
						valueitem.Checked = state;
					}
					else
					{
						Add(new ValueItem(item, state));
					}
				}
			}
			public ValueItem this[int index]
			{
				get
				{
					return (ValueItem)List[index];
				}
				set
				{
					List[index] = value;
				}
			}

			/// <summary>
			/// Exists and Find compare names case-sensitively in a linear scan, and Find returns
			/// the first match.
			/// </summary>
			public bool Exists(string name)
			{
				foreach (ValueItem item in this)
				{
					if (item.Name == name)
						return true;
				}

				return false;
			}

			public ValueItem Find(string name)
			{
				foreach (ValueItem item in this)
				{
					if (item.Name == name)
						return item;
				}

				return null;
			}
		}

		private class ValueItem
		{
			private string name;
			private bool ischecked;

			public ValueItem(string name, bool ischecked)
			{
				this.name = name;
				this.ischecked = ischecked;
			}

			public string Name
			{
				get
				{
					return name;
				}
				set
				{
					name = value;
				}
			}

			public bool Checked
			{
				get
				{
					return ischecked;
				}
				set
				{
					ischecked = value;
				}
			}
		}

		private System.Windows.Forms.RadioButton includeRadio;
		private System.Windows.Forms.RadioButton excludeRadio;
		private System.Windows.Forms.ComboBox summaryCombo;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private CheckView valuesView;
		private ViewColumn viewColumn1;
		private ToolStripContainer toolStripContainer1;
		private SpyBar valuesSpyBar;
		private SpyBar selectionSpyBar;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStripButton Add;
		private System.Windows.Forms.ToolStripButton Remove;
		private System.Windows.Forms.ToolStripButton DisplayKnown;
		private System.Windows.Forms.ToolStripButton Edit;
		private System.Windows.Forms.ToolStripButton None;
		private System.Windows.Forms.ToolStripButton Invert;
		private System.Windows.Forms.ToolStripLabel toolStripLabel1;
		private System.Windows.Forms.ToolStripButton All;
		private BorderPanel borderPanel1;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripLabel toolStripLabel2;
		private System.Windows.Forms.ToolStripTextBox searchBox;
		private System.Windows.Forms.ToolStripButton clearSearchButton;
		private System.Windows.Forms.ToolStripButton Paste;
		private System.Windows.Forms.Panel ProgressPanel;
		private System.Windows.Forms.Button stopButton;
		private System.Windows.Forms.Label label3;
		private GelProgress gelProgress1;
		private System.Windows.Forms.Label ProgressLabel;
		private GelProgress ComputerGatheringProgress;

		private RecordCriterion criterion;
		private ComboBox aliasCombo;
		private SyviNia.Library.Localizer localizer = Analyzer.GetLocalizer("FilterValuesDialog");
		/// <summary>
		/// Holds every value the dialog knows, both checked and unchecked; only checked names reach
		/// criterion.Values in Commit.
		/// </summary>
		private ValueItemCollection values = new ValueItemCollection();
		/// <summary>
		/// Holds indexes into values for the items matching the search text, in ascending order;
		/// when empty, view rows map one-to-one onto values.
		/// </summary>
		private List<int> visibleValues = new List<int>();

		private BackgroundWorker bw;
		private SyviNia.Common.Queries.QueryEngine engine;
		/// <summary>
		/// Polled by the worker and GetKnownItems to stop early; set by the Stop button and cleared
		/// by ThreadUIEnabling and on completion.
		/// </summary>
		private bool KillThread;

		public FilterValuesDialog()
		{
			InitializeComponent();
			
			// Setup toolbar images
			if (Icons.Toolbar != null)
			{
				// Items are looked up by the names set in InitializeComponent, which are also the
				// keys of the ItemClicked switches.
				valuesSpyBar.Items["Add"].Image = Icons.Toolbar.GetImage("New");
				valuesSpyBar.Items["Edit"].Image = Icons.Toolbar.GetImage("Edit");
				valuesSpyBar.Items["Remove"].Image = Icons.Toolbar.GetImage("Delete");
				valuesSpyBar.Items["Paste"].Image = Icons.Toolbar.GetImage("Paste");
				valuesSpyBar.Items["DisplayKnown"].Image = Icons.Toolbar.GetImage("PageQuestion");

				selectionSpyBar.Items["All"].Image = Icons.Toolbar.GetImage("SelectAll");
				selectionSpyBar.Items["None"].Image = Icons.Toolbar.GetImage("SelectNone");
				selectionSpyBar.Items["Invert"].Image = Icons.Toolbar.GetImage("SelectInvert");
			}

			Library.EyeCandy.UpdateUI(this);
			Analyzer.ApplySpyBarSettings(valuesSpyBar);
			Analyzer.ApplySpyBarSettings(selectionSpyBar);
			Analyzer.Localize(this);
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterValuesDialog));
			this.includeRadio = new System.Windows.Forms.RadioButton();
			this.excludeRadio = new System.Windows.Forms.RadioButton();
			this.summaryCombo = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.aliasCombo = new System.Windows.Forms.ComboBox();
			this.valuesView = new SyviNia.Controls.CheckView();
			this.viewColumn1 = new SyviNia.Controls.ViewColumn();
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.valuesSpyBar = new SyviNia.Controls.SpyBar();
			this.Add = new System.Windows.Forms.ToolStripButton();
			this.Edit = new System.Windows.Forms.ToolStripButton();
			this.Remove = new System.Windows.Forms.ToolStripButton();
			this.Paste = new System.Windows.Forms.ToolStripButton();
			this.DisplayKnown = new System.Windows.Forms.ToolStripButton();
			this.selectionSpyBar = new SyviNia.Controls.SpyBar();
			this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
			this.All = new System.Windows.Forms.ToolStripButton();
			this.None = new System.Windows.Forms.ToolStripButton();
			this.Invert = new System.Windows.Forms.ToolStripButton();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
			this.searchBox = new System.Windows.Forms.ToolStripTextBox();
			this.clearSearchButton = new System.Windows.Forms.ToolStripButton();
			this.borderPanel1 = new SyviNia.Controls.BorderPanel();
			this.ProgressLabel = new System.Windows.Forms.Label();
			this.ComputerGatheringProgress = new SyviNia.Controls.GelProgress();
			this.ProgressPanel = new System.Windows.Forms.Panel();
			this.stopButton = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.gelProgress1 = new SyviNia.Controls.GelProgress();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.valuesSpyBar.SuspendLayout();
			this.selectionSpyBar.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.borderPanel1.SuspendLayout();
			this.ProgressPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(8, 7);
			this.buttonOk.Size = new System.Drawing.Size(75, 22);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(88, 7);
			this.buttonCancel.Size = new System.Drawing.Size(75, 22);
			// 
			// lowerPanel
			// 
			this.lowerPanel.Location = new System.Drawing.Point(0, 297);
			this.lowerPanel.Size = new System.Drawing.Size(450, 37);
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.ProgressPanel);
			this.clientPanel.Controls.Add(this.borderPanel1);
			this.clientPanel.Controls.Add(this.label2);
			this.clientPanel.Controls.Add(this.aliasCombo);
			this.clientPanel.Controls.Add(this.label1);
			this.clientPanel.Controls.Add(this.summaryCombo);
			this.clientPanel.Controls.Add(this.excludeRadio);
			this.clientPanel.Controls.Add(this.includeRadio);
			this.clientPanel.Size = new System.Drawing.Size(450, 297);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Size = new System.Drawing.Size(176, 37);
			// 
			// includeRadio
			// 
			this.includeRadio.Checked = true;
			this.includeRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.includeRadio.Location = new System.Drawing.Point(32, 67);
			this.includeRadio.Name = "includeRadio";
			this.includeRadio.Size = new System.Drawing.Size(80, 22);
			this.includeRadio.TabIndex = 4;
			this.includeRadio.TabStop = true;
			this.includeRadio.Text = "Include";
			// 
			// excludeRadio
			// 
			this.excludeRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.excludeRadio.Location = new System.Drawing.Point(120, 67);
			this.excludeRadio.Name = "excludeRadio";
			this.excludeRadio.Size = new System.Drawing.Size(80, 22);
			this.excludeRadio.TabIndex = 5;
			this.excludeRadio.Text = "Exclude";
			// 
			// summaryCombo
			// 
			this.summaryCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.summaryCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.summaryCombo.Location = new System.Drawing.Point(104, 15);
			this.summaryCombo.MaxDropDownItems = 20;
			this.summaryCombo.Name = "summaryCombo";
			this.summaryCombo.Size = new System.Drawing.Size(328, 21);
			this.summaryCombo.TabIndex = 1;
			this.summaryCombo.SelectedIndexChanged += new System.EventHandler(this.summaryCombo_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 21);
			this.label1.TabIndex = 0;
			this.label1.Text = "Summary";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 37);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 21);
			this.label2.TabIndex = 2;
			this.label2.Text = "Alias";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// aliasCombo
			// 
			this.aliasCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.aliasCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.aliasCombo.Location = new System.Drawing.Point(104, 37);
			this.aliasCombo.MaxDropDownItems = 20;
			this.aliasCombo.Name = "aliasCombo";
			this.aliasCombo.Size = new System.Drawing.Size(328, 21);
			this.aliasCombo.TabIndex = 3;
			this.aliasCombo.SelectedIndexChanged += new System.EventHandler(this.aliasCombo_SelectedIndexChanged);
			// 
			// valuesView
			// 
			this.valuesView.BackColor = System.Drawing.SystemColors.Window;
			this.valuesView.Columns.Add(this.viewColumn1);
			this.valuesView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.valuesView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.valuesView.Location = new System.Drawing.Point(0, 0);
			this.valuesView.MultiSelect = true;
			this.valuesView.Name = "valuesView";
			this.valuesView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.valuesView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.valuesView.SelectedIndex = -1;
			this.valuesView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.valuesView.ShowBorder = false;
			this.valuesView.ShowFooter = false;
			this.valuesView.ShowHeader = false;
			this.valuesView.Size = new System.Drawing.Size(416, 96);
			this.valuesView.TabIndex = 9;
			this.valuesView.StateClicked += new SyviNia.Controls.ViewStateClickedEventHandler(this.valuesView_StateClicked);
			this.valuesView.SelectionChanged += new SyviNia.Controls.ViewSelectionChangedEventHandler(this.valuesView_SelectionChanged);
			this.valuesView.NeedCheckState += new SyviNia.Controls.NeedCheckStateEventHandler(this.valuesView_NeedCheckState);
			this.valuesView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.valuesView_NeedData);
			this.valuesView.DoubleClick += new System.EventHandler(this.valuesView_DoubleClick);
			// 
			// viewColumn1
			// 
			this.viewColumn1.FillWidth = true;
			this.viewColumn1.ID = "Item";
			this.viewColumn1.Text = "Item";
			stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn1.TextFormat = stringFormat1;
			this.viewColumn1.Width = 415;
			// 
			// toolStripContainer1
			// 
			// 
			// toolStripContainer1.ContentPanel
			// 
			this.toolStripContainer1.ContentPanel.Controls.Add(this.valuesView);
			this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(416, 96);
			this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.Size = new System.Drawing.Size(416, 171);
			this.toolStripContainer1.TabIndex = 7;
			this.toolStripContainer1.Text = "toolStripContainer1";
			// 
			// toolStripContainer1.TopToolStripPanel
			// 
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.valuesSpyBar);
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.selectionSpyBar);
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
			// 
			// valuesSpyBar
			// 
			this.valuesSpyBar.Dock = System.Windows.Forms.DockStyle.None;
			this.valuesSpyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Add,
            this.Edit,
            this.Remove,
            this.Paste,
            this.DisplayKnown});
			this.valuesSpyBar.Location = new System.Drawing.Point(3, 0);
			this.valuesSpyBar.Name = "valuesSpyBar";
			this.valuesSpyBar.Size = new System.Drawing.Size(258, 25);
			this.valuesSpyBar.TabIndex = 0;
			this.valuesSpyBar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.valuesSpyBar_ItemClicked);
			// 
			// Add
			// 
			this.Add.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.Add.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.Add.Name = "Add";
			this.Add.Size = new System.Drawing.Size(33, 22);
			this.Add.Text = "Add";
			// 
			// Edit
			// 
			this.Edit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.Edit.Image = ((System.Drawing.Image)(resources.GetObject("Edit.Image")));
			this.Edit.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.Edit.Name = "Edit";
			this.Edit.Size = new System.Drawing.Size(31, 22);
			this.Edit.Text = "Edit";
			// 
			// Remove
			// 
			this.Remove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.Remove.Image = ((System.Drawing.Image)(resources.GetObject("Remove.Image")));
			this.Remove.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.Remove.Name = "Remove";
			this.Remove.Size = new System.Drawing.Size(54, 22);
			this.Remove.Text = "Remove";
			// 
			// Paste
			// 
			this.Paste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.Paste.Image = ((System.Drawing.Image)(resources.GetObject("Paste.Image")));
			this.Paste.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.Paste.Name = "Paste";
			this.Paste.Size = new System.Drawing.Size(39, 22);
			this.Paste.Text = "Paste";
			// 
			// DisplayKnown
			// 
			this.DisplayKnown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.DisplayKnown.Image = ((System.Drawing.Image)(resources.GetObject("DisplayKnown.Image")));
			this.DisplayKnown.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.DisplayKnown.Name = "DisplayKnown";
			this.DisplayKnown.Size = new System.Drawing.Size(89, 22);
			this.DisplayKnown.Tag = "1";
			this.DisplayKnown.Text = "Display Known";
			// 
			// selectionSpyBar
			// 
			this.selectionSpyBar.Dock = System.Windows.Forms.DockStyle.None;
			this.selectionSpyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.All,
            this.None,
            this.Invert});
			this.selectionSpyBar.Location = new System.Drawing.Point(3, 25);
			this.selectionSpyBar.Name = "selectionSpyBar";
			this.selectionSpyBar.Size = new System.Drawing.Size(156, 25);
			this.selectionSpyBar.TabIndex = 1;
			this.selectionSpyBar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.selectionSpyBar_ItemClicked);
			// 
			// toolStripLabel1
			// 
			this.toolStripLabel1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripLabel1.Name = "toolStripLabel1";
			this.toolStripLabel1.Size = new System.Drawing.Size(38, 22);
			this.toolStripLabel1.Tag = global::SyviNia.Analyzer.Resources.strings.InputWizalog_EditTableDescription;
			this.toolStripLabel1.Text = "Select";
			// 
			// All
			// 
			this.All.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.All.Image = ((System.Drawing.Image)(resources.GetObject("All.Image")));
			this.All.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.All.Name = "All";
			this.All.Size = new System.Drawing.Size(25, 22);
			this.All.Tag = "1";
			this.All.Text = "All";
			// 
			// None
			// 
			this.None.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.None.Image = ((System.Drawing.Image)(resources.GetObject("None.Image")));
			this.None.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.None.Name = "None";
			this.None.Size = new System.Drawing.Size(40, 22);
			this.None.Tag = "1";
			this.None.Text = "None";
			// 
			// Invert
			// 
			this.Invert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.Invert.Image = ((System.Drawing.Image)(resources.GetObject("Invert.Image")));
			this.Invert.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.Invert.Name = "Invert";
			this.Invert.Size = new System.Drawing.Size(41, 22);
			this.Invert.Tag = "1";
			this.Invert.Text = "Invert";
			// 
			// toolStrip1
			// 
			this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel2,
            this.searchBox,
            this.clearSearchButton});
			this.toolStrip1.Location = new System.Drawing.Point(3, 50);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(179, 25);
			this.toolStrip1.TabIndex = 2;
			// 
			// toolStripLabel2
			// 
			this.toolStripLabel2.Name = "toolStripLabel2";
			this.toolStripLabel2.Size = new System.Drawing.Size(42, 22);
			this.toolStripLabel2.Text = "Search";
			// 
			// searchBox
			// 
			this.searchBox.Name = "searchBox";
			this.searchBox.Size = new System.Drawing.Size(100, 25);
			// Mono lays a tool strip text box out at the width of its text: the minimum keeps the empty box visible.
			this.searchBox.TextBox.MinimumSize = new System.Drawing.Size(100, 0);
			this.searchBox.TextChanged += new System.EventHandler(this.searchBox_TextChanged);
			// 
			// clearSearchButton
			// 
			this.clearSearchButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.clearSearchButton.Image = global::SyviNia.Analyzer.Properties.Resources.FindClear;
			this.clearSearchButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.clearSearchButton.Name = "clearSearchButton";
			this.clearSearchButton.Size = new System.Drawing.Size(23, 22);
			this.clearSearchButton.Text = "toolStripButton1";
			this.clearSearchButton.Click += new System.EventHandler(this.clearSearchButton_Click);
			// 
			// borderPanel1
			// 
			this.borderPanel1.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.borderPanel1.Controls.Add(this.toolStripContainer1);
			this.borderPanel1.Location = new System.Drawing.Point(16, 97);
			this.borderPanel1.Name = "borderPanel1";
			this.borderPanel1.Padding = new System.Windows.Forms.Padding(1);
			this.borderPanel1.Size = new System.Drawing.Size(416, 170);
			this.borderPanel1.TabIndex = 8;
			// 
			// ProgressLabel
			// 
			this.ProgressLabel.AutoSize = true;
			this.ProgressLabel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ProgressLabel.Location = new System.Drawing.Point(3, 6);
			this.ProgressLabel.Name = "ProgressLabel";
			this.ProgressLabel.Size = new System.Drawing.Size(127, 13);
			this.ProgressLabel.TabIndex = 3;
			this.ProgressLabel.Text = "Gathering computers";
			// 
			// ComputerGatheringProgress
			// 
			this.ComputerGatheringProgress.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ComputerGatheringProgress.Location = new System.Drawing.Point(0, 28);
			this.ComputerGatheringProgress.Marquee = true;
			this.ComputerGatheringProgress.Name = "ComputerGatheringProgress";
			this.ComputerGatheringProgress.Size = new System.Drawing.Size(278, 30);
			this.ComputerGatheringProgress.TabIndex = 2;
			// 
			// ProgressPanel
			// 
			this.ProgressPanel.BackColor = System.Drawing.SystemColors.Window;
			this.ProgressPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.ProgressPanel.Controls.Add(this.stopButton);
			this.ProgressPanel.Controls.Add(this.label3);
			this.ProgressPanel.Controls.Add(this.gelProgress1);
			this.ProgressPanel.Location = new System.Drawing.Point(85, 118);
			this.ProgressPanel.Name = "ProgressPanel";
			this.ProgressPanel.Size = new System.Drawing.Size(281, 95);
			this.ProgressPanel.TabIndex = 9;
			this.ProgressPanel.Visible = false;
			// 
			// stopButton
			// 
			this.stopButton.Location = new System.Drawing.Point(201, 64);
			this.stopButton.Name = "stopButton";
			this.stopButton.Size = new System.Drawing.Size(75, 23);
			this.stopButton.TabIndex = 4;
			this.stopButton.Text = "Stop";
			this.stopButton.UseVisualStyleBackColor = true;
			this.stopButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label3.Location = new System.Drawing.Point(3, 6);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(243, 13);
			this.label3.TabIndex = 3;
			this.label3.Text = "Please wait.. Generating known values list";
			// 
			// gelProgress1
			// 
			this.gelProgress1.Location = new System.Drawing.Point(0, 28);
			this.gelProgress1.Marquee = true;
			this.gelProgress1.Name = "gelProgress1";
			this.gelProgress1.Size = new System.Drawing.Size(278, 30);
			this.gelProgress1.TabIndex = 2;
			// 
			// FilterValuesDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(450, 334);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.MinimumSize = new System.Drawing.Size(344, 342);
			this.Name = "FilterValuesDialog";
			this.Text = "Filter Values";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.valuesSpyBar.ResumeLayout(false);
			this.valuesSpyBar.PerformLayout();
			this.selectionSpyBar.ResumeLayout(false);
			this.selectionSpyBar.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.borderPanel1.ResumeLayout(false);
			this.ProgressPanel.ResumeLayout(false);
			this.ProgressPanel.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		
		/// <summary>
		/// Non-RecordCriterion values are ignored, so the previous criterion stays in place.
		/// </summary>
		public override Criterion Criterion
		{
			get
			{
				return criterion;
			}
			set
			{
				if (value is RecordCriterion)
					criterion = (RecordCriterion)value;
			}
		}

		/// <summary>
		/// The check counts all listed values, not just checked ones, so a list with nothing
		/// checked still passes.
		/// </summary>
		protected override void OnValidate(ValidateEventArgs e)
		{
			if (values.Count == 0)
			{
				e.Valid = false;
				e.Message = localizer["RequireOne"];
			}
		}

		/// <summary>
		/// Order matters: selecting the summary rebuilds the alias combo, and selecting the alias
		/// replaces values. The criterion's values are added last so they are merged into that list
		/// and checked instead of being cleared.
		/// </summary>
		protected override void Restore()
		{
			base.Restore();

			foreach (SummaryInfo info in Summaries.Get(Schema, AllowedMembers, false, true).Keys)
			{
				summaryCombo.Items.Add(info);
			}

			SelectedSummary = criterion.Summary;
			SelectedAlias = criterion.Alias;

			if (criterion.Values != null)
				values.Add(criterion.Values, true);

			if (criterion.Include)
				includeRadio.Checked = true;
			else
				excludeRadio.Checked = true;

			RefreshView();
		}

		protected override void Commit()
		{
			criterion.Include = includeRadio.Checked;
			criterion.Summary = SelectedSummary;
			// Index 0 is always the NoAlias entry added by summaryCombo_SelectedIndexChanged, so
			// it is stored as null.
			criterion.Alias = (aliasCombo.SelectedIndex > 0) ? (string)aliasCombo.Items[aliasCombo.SelectedIndex] : null;

			System.Collections.ArrayList array = new System.Collections.ArrayList();
			for (int i = 0; i < values.Count; i++)
			{
				if (values[i].Checked)
					array.Add(values[i].Name);
			}

			criterion.Values = (string[])array.ToArray(typeof(string));

			base.Commit();
		}

		/// <summary>
		/// While the progress panel is showing, a Display Known run is in progress, so the close is
		/// refused; otherwise the worker and engine are released.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			if (ProgressPanel.Visible)
			{
				e.Cancel = true;
			}
			else
			{
				CleanUP();
			}

			base.OnClosing(e);
		}

		/// <summary>
		/// Matching is a case-insensitive substring test; for example, "ab" matches "xAby".
		/// </summary>
		private void RefreshView()
		{
			visibleValues.Clear();

			if (searchBox.Text != "")
			{
				for (int i = 0; i < values.Count; i++)
				{
					if (values[i].Name.ToLower().Contains(searchBox.Text.ToLower()))
					{
						visibleValues.Add(i);
					}
				}
			}

			// When the search matches nothing, visibleValues stays empty and the view shows every
			// value.
			valuesView.Count = (visibleValues.Count > 0) ? visibleValues.Count : values.Count;
		}

		private void valuesView_DoubleClick(object sender, EventArgs e)
		{
			EditValue();
		}

		/// <summary>
		/// An alias restricts editing: Add and Paste stay enabled only when the alias has no
		/// Unknown entry. Edit, Remove and Display Known need the NoAlias entry (index 0 or none),
		/// and Edit and Remove also need exactly one selected row.
		/// </summary>
		private void UpdateButtonState()
		{
			Alias alias = (SelectedAlias == null) ? null : Analyzer.Aliases[SelectedAlias];

			valuesSpyBar.Items["Add"].Enabled = (alias == null || alias.Unknown == null);

			valuesSpyBar.Items["Edit"].Enabled = (aliasCombo.SelectedIndex <= 0 && valuesView.Selected.Count == 1);
			valuesSpyBar.Items["Remove"].Enabled = valuesSpyBar.Items["Edit"].Enabled;

			valuesSpyBar.Items["Paste"].Enabled = valuesSpyBar.Items["Add"].Enabled;
			valuesSpyBar.Items["DisplayKnown"].Enabled = (aliasCombo.SelectedIndex <= 0)?true:false;
		}

		private void valuesView_SelectionChanged(object sender, ViewSelectionChangedEventArgs e)
		{
			UpdateButtonState();
		}

		private void AddValue()
		{
			string entry = "";
			if (InputDialog.StringInput(localizer["AddValue"], localizer["AddValuePrompt"], ref entry))
			{
				values.Add(new ValueItem(entry, true));
				RefreshView();
			}
		}

		/// <summary>
		/// Splits clipboard text on CRLF and adds each piece not already present, checked. For
		/// example, "a\r\nb\r\nc" adds "a" and "b" in the loop and "c" after it; a trailing CRLF
		/// leaves empty text, which the final blank test skips.
		/// </summary>
		private void PasteValue()
		{
			IDataObject idObject = Clipboard.GetDataObject();

			if (idObject.GetDataPresent(DataFormats.Text))
			{
				string text = (string)idObject.GetData(DataFormats.Text);

				int i = text.IndexOf("\r\n", StringComparison.Ordinal);
				while (i > -1)
				{
					if (!values.Exists(text.Substring(0, i)))
						values.Add(new ValueItem(text.Substring(0, i), true));

					text = text.Remove(0, i + 2);
					i = text.IndexOf("\r\n", StringComparison.Ordinal);
				}

				if (text.Trim() != "" && !values.Exists(text))
					values.Add(new ValueItem(text, true));

				RefreshView();
			}
		}

		private int SelectedValueIndex
		{
			get
			{
				return ValueIndexByViewIndex(valuesView.SelectedIndex);
			}
		}

		/// <summary>
		/// Translates a view row to a values index; for example, with visibleValues {2,5}, view row
		/// 1 maps to values[5].
		/// </summary>
		private int ValueIndexByViewIndex(int viewIndex)
		{
			if (visibleValues.Count > 0)
			{
				return visibleValues[viewIndex];
			}

			return viewIndex;
		}
		

		private void EditValue()
		{
			if (valuesView.SelectedIndex < 0)
				return;

			string entry = values[SelectedValueIndex].Name;
			if (InputDialog.StringInput(localizer["EditValue"], localizer["EditValuePrompt"], ref entry))
			{
				// The rename changes the item in place, so only a repaint is needed and the row
				// count stays the same.
				values[SelectedValueIndex].Name = entry;
				valuesView.Invalidate();
			}
		}

		/// <summary>
		/// View indexes are sorted and mapped to values indexes, then removed from highest to
		/// lowest so that each removal leaves the lower indexes still to be removed unchanged. For
		/// example, removing 1 and 3 deletes 3 first.
		/// </summary>
		private void DeleteValue()
		{
			if (MessageBox.Show(localizer["ConfirmRemove"], "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				int[] indexes = valuesView.Selected.GetIndexes();
				Array.Sort(indexes);

				if (visibleValues.Count > 0)
				{
					for (int i = 0; i < indexes.Length; i++)
					{
						indexes[i] = visibleValues[indexes[i]];
					}
				}

				for (int i = indexes.Length - 1; i > -1; i--)
					values.RemoveAt(indexes[i]);

				valuesView.Selected.Clear();
				UpdateButtonState();
				RefreshView();
			}
		}

		/// <summary>
		/// A run cancelled inside GetKnownItems leaves args.Result null, so the completion handler
		/// keeps the current values. A cancel during the copy loop still hands back the items
		/// gathered so far.
		/// </summary>
		private void ThreadDisplayKnown(string Expression)
		{
			bw = new BackgroundWorker();
			bw.WorkerReportsProgress = true;

			// DoWork runs off the UI thread and fills a separate list; values is replaced and the
			// view refreshed in RunWorkerCompleted, and the rest of the dialog is disabled meanwhile by
			// ThreadUIEnabling(false).
			bw.DoWork += (o, args) =>
			{
				var knownItems = GetKnownItems(Expression);
				if (!KillThread)
				{
					ValueItemCollection gathered = new ValueItemCollection();
					foreach (string item in knownItems)
					{
						if (KillThread)
							break;
						gathered.Add(new ValueItem(item, false));
					}
					args.Result = gathered;
				}
			};

			bw.ProgressChanged += (o, args) =>
			{
			};

			bw.RunWorkerCompleted += (o, args) =>
			{
				// The gathered collection replaces values outright, so any earlier values and
				// their checks are discarded.
				if (args.Error == null && args.Result != null)
					values = (ValueItemCollection)args.Result;
				ThreadUIEnabling(true);
				KillThread = false;
				RefreshView();
			};

			bw.RunWorkerAsync();
		}

		/// <summary>
		/// Also clears KillThread, so a Stop pressed before a run cannot cancel the next one.
		/// </summary>
		private void ThreadUIEnabling(bool value)
		{
			ProgressPanel.Visible = !value;

			buttonCancel.Enabled = value;
			buttonOk.Enabled = value;
			borderPanel1.Enabled = value;

			includeRadio.Enabled = value;
			excludeRadio.Enabled = value;
			summaryCombo.Enabled = value;
			aliasCombo.Enabled = value;

			KillThread = false;
		}

		/// <summary>
		/// Disposes the previous worker and closes the last engine before a new run and when the
		/// dialog closes.
		/// </summary>
		private void CleanUP()
		{
			if (bw != null)
			{
				bw.Dispose();
				bw = null;
			}

			if (engine != null)
			{
				engine.Close();
				engine = null;
			}
		}

		private void DisplayKnownValues()
		{
			CleanUP();
			ThreadUIEnabling(false);
			ThreadDisplayKnown(SelectedSummary.Expression);
		}

		/// <summary>
		/// Collects the distinct results of the expression across every storage table whose origin
		/// type is Schema or derives from it. A table is queried only if it has every field the
		/// expression names. Cancellation returns a one-element array holding an empty string.
		/// </summary>
		private string[] GetKnownItems(string expression)
		{
			// Keys compare ordinal and case-insensitive, so "Abc" and "abc" collapse into
			// whichever is seen first.
			System.Collections.Hashtable table = new System.Collections.Hashtable(StringComparer.OrdinalIgnoreCase);

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try
			{
				Column[] columns = new Column[]
									 {
										 new Column(expression),
										 Column.CountAll
									 };

				string[] fieldnames = FunctionParser.GetFieldNames(FunctionParser.Parse(expression));

				foreach (Storage storage in Analyzer.Storages)
				{
					Table[] tables = storage.GetTables();

					if (KillThread)
					{
						return new string[] { "" };
					}

					foreach (Table table2 in tables)
					{
						if (KillThread)
						{
							return new string[] { "" };
						}

						if (table2.OriginType == Schema || table2.OriginType.IsSubclassOf(Schema))
						{
							bool containsFields = true;
							foreach (string fieldname in fieldnames)
							{
								if (KillThread)
								{
									return new string[] { "" };
								}

								if (!SyviNia.Database.FieldDef.Contains(table2.Fields, fieldname))
								{
									containsFields = false;
								}
							}
							if (containsFields)
							{
								// Kept in the engine field so cancelButton_Click can abort the
								// query while it executes.
								engine = new QueryEngine();
								engine.Queries.Add(new QueryDefinition(table2.OriginType, columns));

								TableReader reader = storage.GetReader(table2.OriginType);
								engine.Execute(reader);
								
								if (KillThread)
								{
									return new string[] { "" };
								}

								foreach (DataRow row in engine.GetResults()[0].Rows)
								{
									if (KillThread)
									{
										return new string[] { "" };
									}

									// Column 0 holds the expression value; the CountAll column is
									// not read.
									string item = row[0].ToString();
									if (!table.ContainsKey(item))
									{
										table.Add(item, null);
									}
								}
							}
						}
					}
				}

				if (KillThread)
				{
					return new string[] { "" };
				}

				string[] sortedItems = new string[table.Keys.Count];

				int e = 0;
				foreach (string key in table.Keys)
				{
					if (KillThread)
					{
						return new string[] { "" };
					}

					sortedItems[e++] = key;
				}

				// The keys come out of the hashtable in no fixed order, so they are sorted before
				// display.
				Array.Sort(sortedItems);
				return sortedItems;
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}

		}


		private SyviNia.Common.Queries.SummaryInfo SelectedSummary
		{
			get
			{
				if (summaryCombo.SelectedIndex != -1)
					return (SyviNia.Common.Queries.SummaryInfo)summaryCombo.Items[summaryCombo.SelectedIndex];

				return null;
			}
			set
			{
				if (value == null)
				{
					// Null selects the first summary, which fires the change handler and rebuilds
					// the alias list.
					summaryCombo.SelectedIndex = 0;
					return;
				}

				for (int i = 0; i < summaryCombo.Items.Count; i++)
				{
					// Summaries are matched by expression, not by reference, so a criterion's
					// summary object selects the equal combo entry.
					if (((SyviNia.Common.Queries.SummaryInfo)summaryCombo.Items[i]).Expression.Equals(value.Expression))
					{
						summaryCombo.SelectedIndex = i;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Returns null for the NoAlias entry at index 0 or when nothing is selected. Setting null
		/// selects NoAlias; an alias missing from the list leaves the selection unchanged.
		/// </summary>
		private string SelectedAlias
		{
			get
			{
				if (aliasCombo.SelectedIndex <= 0)
					return null;

				return (string)aliasCombo.Items[aliasCombo.SelectedIndex];
			}
			set
			{
				if (value != null)
				{
					int index = aliasCombo.Items.IndexOf(criterion.Alias);
					if (index > -1)
					{
						aliasCombo.SelectedIndex = index;
					}
				}
				else
					aliasCombo.SelectedIndex = aliasCombo.Items.IndexOf(localizer["NoAlias"]);
			}
		}
		
		private void summaryCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SyviNia.Common.Queries.SummaryInfo summary = SelectedSummary;

			aliasCombo.Items.Clear();
			// NoAlias is always inserted first and selected, which is what makes index 0 mean "no
			// alias" everywhere else.
			aliasCombo.SelectedIndex = aliasCombo.Items.Add(localizer["NoAlias"]);

			if (summary != null)
			{
				foreach (Alias a in Analyzer.Aliases.FindForSummary(Schema, summary.Name, summary.Expression))
				{
					aliasCombo.Items.Add(a.Name);
				}
			}

			// With only NoAlias present there is nothing to choose, so the combo is disabled.
			aliasCombo.Enabled = (aliasCombo.Items.Count > 1);
		}

		private void GetProfiles()
		{
			values.Clear();

			foreach (Profile profile in Analyzer.Profiles)
				values.Add(new ValueItem(profile.Name, false));

			RefreshView();
		}

		/// <summary>
		/// An alias loads its entry keys, plus its Unknown key when there is one, all unchecked.
		/// Without an alias, a profilable summary member, or a subject or WebAddress member whose
		/// summary name ends in " Profile", loads profile names. Any other summary empties the
		/// list.
		/// </summary>
		private void aliasCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateButtonState();

			if (SelectedAlias != null)
			{
				Alias alias = Analyzer.Aliases[SelectedAlias];
				values.Clear();

				foreach (AliasEntry entry in alias.Entries)
				{
					values.Add(new ValueItem(entry.Key, false));
				}

				if (alias.Unknown != null)
				{
					values.Add(new ValueItem(alias.Unknown.Key, false));
				}

				RefreshView();
				return;
			}
			SummaryInfo summary = SelectedSummary;
			if (summary != null)
			{
				if (summary.Member != null)
				{
					if (summary.Member.HasAttribute(typeof(ProfilableAttribute))
						|| (summary.Member.HasAttribute(typeof(SubjectAttribute)) && summary.Name.EndsWith(" Profile", StringComparison.Ordinal)
						|| (summary.Member.Type == typeof(SyviNia.Library.WebAddress)) && summary.Name.EndsWith(" Profile", StringComparison.Ordinal)))
					{
                        GetProfiles();
                        return;
					}
				}
			}
			values.Clear();
			RefreshView();
		}

		/// <summary>
		/// The view reports a row index, which is mapped through visibleValues before the checked
		/// state is flipped.
		/// </summary>
		private void valuesView_StateClicked(object sender, SyviNia.Controls.ViewStateClickedEventArgs e)
		{
			values[ValueIndexByViewIndex(e.ItemIndex)].Checked = !values[ValueIndexByViewIndex(e.ItemIndex)].Checked;
			RefreshView();
		}

		private void valuesView_NeedCheckState(object sender, SyviNia.Controls.NeedCheckStateEventArgs e)
		{
			e.State = values[ValueIndexByViewIndex(e.Index)].Checked;
		}

		private void valuesView_NeedData(object sender, SyviNia.Controls.ViewNeedDataEventArgs e)
		{
			e.Item[0] = values[ValueIndexByViewIndex(e.Index)].Name;
		}

		private void valuesSpyBar_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			switch (e.ClickedItem.Name)
			{
				case "Add":
					AddValue();
					break;
				case "Edit":
					EditValue();
					break;
				case "Remove":
					DeleteValue();
					break;
				case "Paste":
					PasteValue();
					break;
				case "DisplayKnown":
					DisplayKnownValues();
					break;
			}
		}

		/// <summary>
		/// All, None and Invert act on every value, including those hidden by the search filter.
		/// </summary>
		private void selectionSpyBar_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			switch (e.ClickedItem.Name)
			{
				case "All":
					for (int i = 0; i < values.Count; i++)
						values[i].Checked = true;
					break;

				case "None":
					for (int i = 0; i < values.Count; i++)
						values[i].Checked = false;
					break;

				case "Invert":
					for (int i = 0; i < values.Count; i++)
						values[i].Checked = !values[i].Checked;
					break;

			}

			valuesView.Invalidate();
		}

		private void searchBox_TextChanged(object sender, EventArgs e)
		{
			RefreshView();
		}

		/// <summary>
		/// Clearing the text raises TextChanged, which refreshes the view.
		/// </summary>
		private void clearSearchButton_Click(object sender, EventArgs e)
		{
			searchBox.Text = "";
		}

		/// <summary>
		/// Wired to the progress panel's Stop button; the abort ends a query that is running, and
		/// the flag stops the loops around it.
		/// </summary>
		private void cancelButton_Click(object sender, EventArgs e)
		{
			KillThread = true;

			if (engine != null)
			{
				engine.Abort();
			}
		}
	}
}
