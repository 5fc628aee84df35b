/*
 * Edits one analysis template tree node through a paged wizard. Restore copies the node's filter,
 * query columns, having clause, chart settings and sort order into working state and the page
 * frames, and Commit writes them back. The group and aggregate column lists are passed by
 * reference to the query definition frame, so its edits are what the sorting, having and chart
 * pages read through the Update methods. Chart settings and sort order are edited on clones, so
 * the node changes only on Commit. For a node without a parent, the having, sorting and chart
 * controls are disabled and only the filter is committed.
 */
namespace SyviNia.Analyzer.Display {
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	
	using SyviNia.Library;
	using SyviNia.Common;
	using SyviNia.Common.Display;
	using SyviNia.Common.Queries;

	using SyviNia.Reports;
	using SyviNia.Analyzer;

	using SyviNia.Controls;

	/// <summary>
	/// Creates a wizard dialog that configures analysis template node wizalog
	/// </summary>
	[Obsolete("This wizalog has been superceded by AnalysisTemplateNodeWizalog", false)]
	public class TemplateNodeWizalog: Wizalog {
		/// <summary>
		/// Node being edited; Restore and Commit dereference it, so it must be set before the
		/// wizard runs.
		/// </summary>
		AnalysisTemplateTreeNode templateNode;
		Type schema;
		Summaries summaries;
		/// <summary>
		/// Working column lists shared by reference with queryDefFrame; grouped columns go to
		/// groupColumns, all others to aggrColumns.
		/// </summary>
		ColumnCollection groupColumns = new ColumnCollection();
		ColumnCollection aggrColumns = new ColumnCollection();
		FriendlyColumnCollection friendlyColumns = new FriendlyColumnCollection();
		FriendlyColumnCollection friendlyAggregateColumns = new FriendlyColumnCollection();
		/// <summary>
		/// Clone of the node's chart settings; it replaces the node's settings only in Commit.
		/// </summary>
		ChartSettings editChartSettings;
		/// <summary>
		/// Working sort order; null means no sortable column is available.
		/// </summary>
		QueryOrder editOrder;
		/// <summary>
		/// While true, UpdateSortColumnCombo returns at once, so the combo is not rebuilt from
		/// half-loaded column lists during Restore.
		/// </summary>
		bool configuring;
		
		public TemplateNodeWizalog() {
			InitializeComponent();
			ColorApplicator.Apply(this);
			Analyzer.Localize(this);
			// The localizer supplies the warning texts appended in OnValidate.
			this.localizer = Analyzer.GetLocalizer("TemplateNodeWizalog");
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing) {
				if(components != null) {
					components.Dispose();
				}
			}

			base.Dispose (disposing);
		}

		
		public AnalysisTemplateTreeNode TemplateNode {
			get { return this.templateNode; }
			set { this.templateNode = value; }
		}

		public Type Schema {
			get { return this.schema; }
			set { this.schema = value; }
		}

		public FriendlyColumnCollection FriendlyColumns {
			get { return this.friendlyColumns; }
		}

		public FriendlyColumnCollection FriendlyAggregateColumns {
			get { return this.friendlyAggregateColumns; }
			set { this.friendlyAggregateColumns = value; }
		}

		public bool Configuring {
			get { return this.configuring; }
			set { this.configuring = value; }
		}
		
		protected override void Restore() {
			base.Restore ();
			// The filter page is set up before the parent check, so even a root node gets a
			// working filter editor.
			filterFrame.Schema = this.schema;
			filterFrame.Filter = this.templateNode.HitFilter;
			filterFrame.Restore();

			this.summaries = Summaries.Get(schema);

			Column[] keyCols = this.summaries.CreateKeyColumns();
			Column[] aggrCols = this.summaries.CreateAggregateColumns();

			queryDefFrame.TemplateNode = this.templateNode;
			queryDefFrame.Schema = this.schema;
			queryDefFrame.GroupColumns = this.groupColumns;
			queryDefFrame.AggrColumns = this.aggrColumns;
			queryDefFrame.FriendlyColumns = this.friendlyColumns;
			queryDefFrame.FriendlyAggregateColumns = this.friendlyAggregateColumns;
			queryDefFrame.Summaries = this.summaries;
			queryDefFrame.Configuring = this.configuring;
			queryDefFrame.Wizalog = this;
			queryDefFrame.Restore();
			
			// A root node keeps the disabled having, sort and chart controls and skips all column
			// loading below.
			if(this.templateNode.Parent == null) {
				havingFrame.Enabled = false;
				sortColumnCombo.Enabled = false;
				radioAscending.Enabled = false;
				radioDescending.Enabled = false;
				checkIncludeTable.Enabled = false;
				checkIncludeCharts.Enabled = false;
				chartsFrame.Enabled = false;
				return;
			}

			this.configuring = true;
			
			// Existing query columns are cloned so edits do not touch the node; with no columns,
			// every aggregate column from the summaries becomes the default selection.
			if(this.templateNode.QueryDef != null && this.templateNode.QueryDef.Columns.Count > 0) {
				foreach(Column col in this.templateNode.QueryDef.Columns) {
					if(col.Grouped) {
						groupColumns.Add((Column) col.Clone());
					} else {
						aggrColumns.Add((Column) col.Clone());
					}
				}
			} else {
				aggrColumns.Add(aggrCols);
			}
	
			UpdateHavingColumns();
			havingFrame.SetHavingClause(this.templateNode.QueryDef.Having);

			queryDefFrame.UpdateColumnView();

			// Only the key-column list is cleared first; friendlyAggregateColumns is appended to
			// as it stands.
			friendlyColumns.Clear();
			foreach(Column col in keyCols) {
				friendlyColumns.Add(new FriendlyColumn((Column) col.Clone()));
			}
			foreach(Column col in aggrCols) {
				friendlyAggregateColumns.Add(new FriendlyColumn((Column) col.Clone()));
			}
			
			foreach(FriendlyColumn col in friendlyColumns) {
				queryDefFrame.summaryCombo.Items.Add(col);
			}
			checkIncludeTable.Checked = this.templateNode.IncludeTable;

			// A missing ChartSettings is created on the node itself so there is something to
			// clone.
			if(this.templateNode.ChartSettings == null) {
				this.templateNode.ChartSettings = new ChartSettings();
			}

			editChartSettings = (ChartSettings) this.templateNode.ChartSettings.Clone();
			
			this.chartsFrame.ChartSettings = this.editChartSettings;
			
			UpdateChartsPage();
			UpdateChartSettings();
			chartsFrame.Restore();
			
			if(this.templateNode.QueryDef.Order == null) {
				editOrder = null;
			} else {
				editOrder = (QueryOrder) this.templateNode.QueryDef.Order.Clone();
			}
			
			// configuring is reset only after every page is filled, and the sort combo is rebuilt
			// once from the final column lists.
			queryDefFrame.UpdateGeneralPage();
			
			this.configuring = false;

			UpdateSortColumnCombo();
		}
		
		protected override void Commit() {
			base.Commit ();
			// Commit mirrors Restore: a root node only has its filter written back.
			if(this.templateNode.Parent != null) {
				queryDefFrame.Commit();
				templateNode.IncludeTable = checkIncludeTable.Checked;
				templateNode.QueryDef.Having = havingFrame.GetHavingClause();
				chartsFrame.Commit();
				this.templateNode.ChartSettings = this.editChartSettings;
				this.templateNode.QueryDef.Order = this.editOrder;
			}
			filterFrame.Commit();
		}
		protected override void OnValidate(ValidateEventArgs e) {
			base.OnValidate (e);
			queryDefFrame.DoValidate(e);
			
			// The filter is checked only when a schema is set; an expression of a non-bool type,
			// an unparsable one or a semantically invalid one each append a localized warning
			// instead of throwing.
			if(filterFrame.Schema != null) {
				try {
					Type exprType = filterFrame.ValidateExpression();
					if(exprType != null && exprType != typeof(bool)) {
						e.Append(localizer.GetString("Filters.WarnBooleanFunctionExpected"));
					}
				}
				catch(ParseException) {
					e.Append(localizer.GetString("Filters.WarnFilterNotParsed"));
				}
				catch(SemanticException se) {
					e.Append(localizer.GetFormat("Filters.WarnInvalidFilter", se.Message));
				}
			}
		}
	
		#region Charts Page
		
		internal void UpdateChartsPage() {
			checkIncludeCharts.Checked = this.editChartSettings.IncludeCharts;
			this.chartsFrame.Enabled = this.editChartSettings.IncludeCharts;
		}

		/// <summary>
		/// Rebuilds the sort list as aggregate columns then group columns. With aggregates A, B and
		/// group C and no stored order, the items are A, B, C and the order becomes A descending;
		/// with only group C it becomes C ascending.
		/// </summary>
		internal void UpdateSortColumnCombo() {
			if(this.configuring) {
				return;
			}
			sortColumnCombo.Items.Clear();
			sortColumnCombo.SelectedIndex = -1;
			int selIdx = -1;
			if(aggrColumns.Count > 0 || groupColumns.Count > 0) {
				sortColumnCombo.Enabled = true;
				radioAscending.Enabled = true;
				radioDescending.Enabled = true;
				foreach(Column col in aggrColumns) {
					sortColumnCombo.Items.Add(col.Display);
				}
				foreach(Column col in groupColumns) {
					sortColumnCombo.Items.Add(col.Display);
				}

				if(editOrder == null) {
					if(aggrColumns.Count > 0) {
						editOrder = new QueryOrder(aggrColumns[0].Display, QueryOrderDirection.Descending);
					} else if(groupColumns.Count > 0) {
						editOrder = new QueryOrder(groupColumns[0].Display, QueryOrderDirection.Ascending);
					}
				}
				// If the stored column is no longer listed, index 0 is selected, and the
				// SelectedIndexChanged handler then rewrites editOrder.Column to that first item.
				selIdx = sortColumnCombo.Items.IndexOf(editOrder.Column);
				
				if(selIdx == -1) {
					selIdx = 0;
				}
				sortColumnCombo.SelectedIndex = selIdx;
				
				// Setting these radio buttons raises their CheckedChanged handlers, which copy the
				// same direction back into editOrder.
				if(editOrder.OrderDirection == QueryOrderDirection.Ascending) {
					radioAscending.Checked = true;
					radioDescending.Checked = false;
				} else {
					radioAscending.Checked = false;
					radioDescending.Checked = true;
				}
			} else {
				sortColumnCombo.Enabled = false;
				radioAscending.Enabled = false;
				radioDescending.Enabled = false;

				// With no columns at all, the sort order is dropped, so Commit clears the node's
				// order.
				editOrder = null;
			}
		}

		/// <summary>
		/// Keeps one aggregate chart per non-grouped aggregate column, matched by display name.
		/// </summary>
		internal void UpdateChartSettings() {
			int i;
			for(i = 0; i < this.editChartSettings.AggregateCharts.Count; i++) {
				AggregateChart aggrChart = this.editChartSettings.AggregateCharts[i];
				
				Column aggrColumn = aggrColumns[aggrChart.ChartColumn.Display];
				if(aggrColumn == null) {
					// A chart whose column display is no longer in aggrColumns is removed; i is
					// decremented so the item shifted into this slot is checked too.
					this.editChartSettings.AggregateCharts.RemoveAt(i);
					i--;
				}
			}

			foreach(Column aggrCol in aggrColumns) {
				if(!aggrCol.Grouped) {
					int aggrChartIdx = this.editChartSettings.AggregateCharts.IndexOfMatchingAggChart(aggrCol);
					if(aggrChartIdx == -1) {
						// New charts start excluded, as bar charts, with a clone of the column so
						// later edits to aggrColumns do not change them.
						this.editChartSettings.AggregateCharts.Add(
							new AggregateChart(false, (Column) aggrCol.Clone(), ChartType.Bar, 25));
					}
				}
			}

			chartsFrame.Refresh();
		}
		
		#endregion Charts Page

		internal void UpdateHavingColumns() {
			// The having page may refer to the current aggregate columns and the schema's summary
			// members.
			havingFrame.SetAvailableColumns(aggrColumns, summaries.Members);
		}

		/// <summary>
		/// Reads only radioAscending, so either radio handler yields the same result whichever
		/// button raised it.
		/// </summary>
		internal void UpdateOrderDirection() {
			this.editOrder.OrderDirection = (radioAscending.Checked ? 
				QueryOrderDirection.Ascending :
				QueryOrderDirection.Descending);
		}
		
		private void checkIncludeCharts_CheckedChanged(object sender, System.EventArgs e) {
			// The settings are updated before UpdateChartsPage reads them back; setting the
			// checkbox there to the same value raises no further change event.
			this.editChartSettings.IncludeCharts = checkIncludeCharts.Checked;
			UpdateChartsPage();
			chartsFrame.Refresh();
		}

		private void sortColumnCombo_SelectedIndexChanged(object sender, System.EventArgs e) {
			// Stores the display text of the selection, the same text that UpdateSortColumnCombo
			// matches with IndexOf.
			editOrder.Column = (string) sortColumnCombo.SelectedItem;
		}

		private void radioAscending_CheckedChanged(object sender, System.EventArgs e) {
			UpdateOrderDirection();
		}

		private void radioDescending_CheckedChanged(object sender, System.EventArgs e) {
			UpdateOrderDirection();
		}
		
		#region Designer generated code

		private SyviNia.Common.Display.WizalogPage generalPage;
		private SyviNia.Common.Display.WizalogPage pageFilters;
		private SyviNia.Common.Display.WizalogPage pageHaving;
		private SyviNia.Common.Display.WizalogPage pageSorting;
		private SyviNia.Common.Display.WizalogPage pageCharts;

		private SyviNia.Controls.ViewColumn viewColumn1;
		private SyviNia.Controls.ViewColumn viewColumn2;
		private SyviNia.Controls.ViewColumn viewColumn3;
		private SyviNia.Controls.ViewColumn viewColumn4;

		private System.Windows.Forms.Panel panelGeneral;
		private System.Windows.Forms.Panel panelFilters;
		private System.Windows.Forms.Panel panelHaving;
		private System.Windows.Forms.Panel panelSorting;
		private System.Windows.Forms.Panel panelCharts;

		private FilterFrame filterFrame;
		private System.Windows.Forms.RadioButton radioDescending;
		private System.Windows.Forms.RadioButton radioAscending;
		private System.Windows.Forms.ComboBox sortColumnCombo;
		private System.Windows.Forms.Label labelSortOrder;
		private System.Windows.Forms.Label labelSortColumn;
		private ChartsFrame chartsFrame;
		private System.Windows.Forms.CheckBox checkIncludeCharts;
		private HavingFrame havingFrame;
		private SyviNia.Controls.View columnsView;
		private QueryDefFrame queryDefFrame;
		private System.Windows.Forms.CheckBox checkIncludeTable;
		private System.ComponentModel.IContainer components;
		
		private SyviNia.Library.Localizer localizer;

		/// <summary>
		/// Builds the five wizard pages in order General, Sorting, Charts, Filters, Having. The
		/// radio handlers are attached after radioAscending starts checked, so that initial state
		/// does not call UpdateOrderDirection.
		/// </summary>
		private void InitializeComponent() {
			System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat3 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat4 = new System.Drawing.StringFormat();
			this.generalPage = new SyviNia.Common.Display.WizalogPage();
			this.panelGeneral = new System.Windows.Forms.Panel();
			this.queryDefFrame = new QueryDefFrame();
			this.columnsView = new SyviNia.Controls.View();
			this.pageFilters = new SyviNia.Common.Display.WizalogPage();
			this.panelFilters = new System.Windows.Forms.Panel();
			this.filterFrame = new FilterFrame();
			this.pageHaving = new SyviNia.Common.Display.WizalogPage();
			this.panelHaving = new System.Windows.Forms.Panel();
			this.havingFrame = new HavingFrame();
			this.pageSorting = new SyviNia.Common.Display.WizalogPage();
			this.panelSorting = new System.Windows.Forms.Panel();
			this.radioDescending = new System.Windows.Forms.RadioButton();
			this.radioAscending = new System.Windows.Forms.RadioButton();
			this.sortColumnCombo = new System.Windows.Forms.ComboBox();
			this.labelSortOrder = new System.Windows.Forms.Label();
			this.labelSortColumn = new System.Windows.Forms.Label();
			this.pageCharts = new SyviNia.Common.Display.WizalogPage();
			this.panelCharts = new System.Windows.Forms.Panel();
			this.checkIncludeTable = new System.Windows.Forms.CheckBox();
			this.chartsFrame = new ChartsFrame();
			this.checkIncludeCharts = new System.Windows.Forms.CheckBox();
			this.viewColumn1 = new SyviNia.Controls.ViewColumn();
			this.viewColumn2 = new SyviNia.Controls.ViewColumn();
			this.viewColumn4 = new SyviNia.Controls.ViewColumn();
			this.viewColumn3 = new SyviNia.Controls.ViewColumn();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.generalPage.SuspendLayout();
			this.panelGeneral.SuspendLayout();
			this.pageFilters.SuspendLayout();
			this.panelFilters.SuspendLayout();
			this.pageHaving.SuspendLayout();
			this.panelHaving.SuspendLayout();
			this.pageSorting.SuspendLayout();
			this.panelSorting.SuspendLayout();
			this.pageCharts.SuspendLayout();
			this.panelCharts.SuspendLayout();
			this.SuspendLayout();
			// 
			// pageManager
			// 
			this.pageManager.DisplayPage = 1;
			this.pageManager.Pages.Add(this.generalPage);
			this.pageManager.Pages.Add(this.pageSorting);
			this.pageManager.Pages.Add(this.pageCharts);
			this.pageManager.Pages.Add(this.pageFilters);
			this.pageManager.Pages.Add(this.pageHaving);
			// 
			// generalPage
			// 
			this.generalPage.Controls.Add(this.panelGeneral);
			this.generalPage.Description = "Specify the required summary, alias and aggregate columns, and give the node a n" +
				"ame";
			this.generalPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.generalPage.Indent = 0;
			this.generalPage.Location = new System.Drawing.Point(0, 0);
			this.generalPage.Manager = this.pageManager;
			this.generalPage.Name = "generalPage";
			this.generalPage.Size = new System.Drawing.Size(392, 290);
			this.generalPage.TabIndex = 0;
			this.generalPage.Text = "General";
			this.generalPage.Title = "General";
			// 
			// panelGeneral
			// 
			this.panelGeneral.Controls.Add(this.queryDefFrame);
			this.panelGeneral.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelGeneral.Location = new System.Drawing.Point(0, 0);
			this.panelGeneral.Name = "panelGeneral";
			this.panelGeneral.Size = new System.Drawing.Size(392, 290);
			this.panelGeneral.TabIndex = 0;
			// 
			// queryDefFrame
			// 
			this.queryDefFrame.AggrColumns = null;
			this.queryDefFrame.BackColor = System.Drawing.Color.Transparent;
			this.queryDefFrame.Configuring = false;
			this.queryDefFrame.Dock = System.Windows.Forms.DockStyle.Fill;
			this.queryDefFrame.FriendlyAggregateColumns = null;
			this.queryDefFrame.FriendlyColumns = null;
			this.queryDefFrame.GroupColumns = null;
			this.queryDefFrame.Location = new System.Drawing.Point(0, 0);
			this.queryDefFrame.Name = "queryDefFrame";
			this.queryDefFrame.Schema = null;
			this.queryDefFrame.Size = new System.Drawing.Size(392, 290);
			this.queryDefFrame.Summaries = null;
			this.queryDefFrame.TabIndex = 0;
			this.queryDefFrame.TemplateNode = null;
			this.queryDefFrame.Wizalog = null;
			// 
			// columnsView
			// 
			this.columnsView.BackColor = System.Drawing.SystemColors.Window;
			this.columnsView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.columnsView.Location = new System.Drawing.Point(136, 128);
			this.columnsView.Name = "columnsView";
			this.columnsView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.columnsView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.columnsView.SelectedIndex = -1;
			this.columnsView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.columnsView.Size = new System.Drawing.Size(264, 160);
			this.columnsView.TabIndex = 19;
			// 
			// pageFilters
			// 
			this.pageFilters.Controls.Add(this.panelFilters);
			this.pageFilters.Description = "Specify filters for this node (and thus all its children as well)";
			this.pageFilters.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pageFilters.Indent = 0;
			this.pageFilters.Location = new System.Drawing.Point(0, 0);
			this.pageFilters.Manager = this.pageManager;
			this.pageFilters.Name = "pageFilters";
			this.pageFilters.Size = new System.Drawing.Size(392, 290);
			this.pageFilters.TabIndex = 0;
			this.pageFilters.Text = "Filters";
			this.pageFilters.Title = "Filters";
			// 
			// panelFilters
			// 
			this.panelFilters.Controls.Add(this.filterFrame);
			this.panelFilters.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelFilters.Location = new System.Drawing.Point(0, 0);
			this.panelFilters.Name = "panelFilters";
			this.panelFilters.Padding = new System.Windows.Forms.Padding(8, 8, 8, 8);
			this.panelFilters.Size = new System.Drawing.Size(392, 290);
			this.panelFilters.TabIndex = 0;
			// 
			// filterFrame
			// 
			this.filterFrame.AllowedMembers = null;
			this.filterFrame.BackColor = System.Drawing.Color.Transparent;
			this.filterFrame.Dock = System.Windows.Forms.DockStyle.Fill;
			this.filterFrame.Filter = null;
			this.filterFrame.Location = new System.Drawing.Point(8, 8);
			this.filterFrame.Name = "filterFrame";
			this.filterFrame.Schema = null;
			this.filterFrame.Size = new System.Drawing.Size(376, 274);
			this.filterFrame.TabIndex = 0;
			// 
			// pageHaving
			// 
			this.pageHaving.Controls.Add(this.panelHaving);
			this.pageHaving.Description = "Specify a \'having\' criteria for this node";
			this.pageHaving.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pageHaving.Indent = 0;
			this.pageHaving.Location = new System.Drawing.Point(0, 0);
			this.pageHaving.Manager = this.pageManager;
			this.pageHaving.Name = "pageHaving";
			this.pageHaving.Size = new System.Drawing.Size(392, 290);
			this.pageHaving.TabIndex = 0;
			this.pageHaving.Text = "Having";
			this.pageHaving.Title = "Having";
			// 
			// panelHaving
			// 
			this.panelHaving.Controls.Add(this.havingFrame);
			this.panelHaving.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelHaving.Location = new System.Drawing.Point(0, 0);
			this.panelHaving.Name = "panelHaving";
			this.panelHaving.Padding = new System.Windows.Forms.Padding(8, 8, 8, 8);
			this.panelHaving.Size = new System.Drawing.Size(392, 290);
			this.panelHaving.TabIndex = 0;
			// 
			// havingFrame
			// 
			this.havingFrame.BackColor = System.Drawing.Color.Transparent;
			this.havingFrame.Dock = System.Windows.Forms.DockStyle.Top;
			this.havingFrame.Location = new System.Drawing.Point(8, 8);
			this.havingFrame.Name = "havingFrame";
			this.havingFrame.Size = new System.Drawing.Size(376, 128);
			this.havingFrame.TabIndex = 0;
			// 
			// pageSorting
			// 
			this.pageSorting.Controls.Add(this.panelSorting);
			this.pageSorting.Description = "Specify the column and sort direction on which to sort the data for this node";
			this.pageSorting.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pageSorting.Indent = 0;
			this.pageSorting.Location = new System.Drawing.Point(0, 0);
			this.pageSorting.Manager = this.pageManager;
			this.pageSorting.Name = "pageSorting";
			this.pageSorting.Size = new System.Drawing.Size(392, 290);
			this.pageSorting.TabIndex = 0;
			this.pageSorting.Text = "Sorting";
			this.pageSorting.Title = "Sorting";
			// 
			// panelSorting
			// 
			this.panelSorting.Controls.Add(this.radioDescending);
			this.panelSorting.Controls.Add(this.radioAscending);
			this.panelSorting.Controls.Add(this.sortColumnCombo);
			this.panelSorting.Controls.Add(this.labelSortOrder);
			this.panelSorting.Controls.Add(this.labelSortColumn);
			this.panelSorting.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelSorting.Location = new System.Drawing.Point(0, 0);
			this.panelSorting.Name = "panelSorting";
			this.panelSorting.Size = new System.Drawing.Size(392, 290);
			this.panelSorting.TabIndex = 0;
			// 
			// radioDescending
			// 
			this.radioDescending.Location = new System.Drawing.Point(32, 104);
			this.radioDescending.Name = "radioDescending";
			this.radioDescending.Size = new System.Drawing.Size(176, 19);
			this.radioDescending.TabIndex = 9;
			this.radioDescending.Text = "Descending (10 to 1 or Z to A)";
			this.radioDescending.CheckedChanged += new System.EventHandler(this.radioDescending_CheckedChanged);
			// 
			// radioAscending
			// 
			this.radioAscending.Checked = true;
			this.radioAscending.Location = new System.Drawing.Point(32, 80);
			this.radioAscending.Name = "radioAscending";
			this.radioAscending.Size = new System.Drawing.Size(176, 22);
			this.radioAscending.TabIndex = 8;
			this.radioAscending.TabStop = true;
			this.radioAscending.Text = "Ascending (1 to 10 or A to Z)";
			this.radioAscending.CheckedChanged += new System.EventHandler(this.radioAscending_CheckedChanged);
			// 
			// sortColumnCombo
			// 
			this.sortColumnCombo.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.sortColumnCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.sortColumnCombo.Location = new System.Drawing.Point(32, 32);
			this.sortColumnCombo.MaxDropDownItems = 20;
			this.sortColumnCombo.Name = "sortColumnCombo";
			this.sortColumnCombo.Size = new System.Drawing.Size(344, 21);
			this.sortColumnCombo.TabIndex = 7;
			this.sortColumnCombo.SelectedIndexChanged += new System.EventHandler(this.sortColumnCombo_SelectedIndexChanged);
			// 
			// labelSortOrder
			// 
			this.labelSortOrder.Location = new System.Drawing.Point(8, 64);
			this.labelSortOrder.Name = "labelSortOrder";
			this.labelSortOrder.Size = new System.Drawing.Size(64, 16);
			this.labelSortOrder.TabIndex = 6;
			this.labelSortOrder.Text = "Sort Order:";
			// 
			// labelSortColumn
			// 
			this.labelSortColumn.Location = new System.Drawing.Point(8, 8);
			this.labelSortColumn.Name = "labelSortColumn";
			this.labelSortColumn.Size = new System.Drawing.Size(72, 16);
			this.labelSortColumn.TabIndex = 5;
			this.labelSortColumn.Text = "Sort Column:";
			// 
			// pageCharts
			// 
			this.pageCharts.Controls.Add(this.panelCharts);
			this.pageCharts.Description = "Specify the charts you wish to include for this node";
			this.pageCharts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pageCharts.Indent = 0;
			this.pageCharts.Location = new System.Drawing.Point(0, 0);
			this.pageCharts.Manager = this.pageManager;
			this.pageCharts.Name = "pageCharts";
			this.pageCharts.Size = new System.Drawing.Size(392, 290);
			this.pageCharts.TabIndex = 0;
			this.pageCharts.Text = "Charts";
			this.pageCharts.Title = "Charts";
			// 
			// panelCharts
			// 
			this.panelCharts.Controls.Add(this.checkIncludeTable);
			this.panelCharts.Controls.Add(this.chartsFrame);
			this.panelCharts.Controls.Add(this.checkIncludeCharts);
			this.panelCharts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelCharts.Location = new System.Drawing.Point(0, 0);
			this.panelCharts.Name = "panelCharts";
			this.panelCharts.Size = new System.Drawing.Size(392, 290);
			this.panelCharts.TabIndex = 0;
			// 
			// checkIncludeTable
			// 
			this.checkIncludeTable.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkIncludeTable.Location = new System.Drawing.Point(8, 7);
			this.checkIncludeTable.Name = "checkIncludeTable";
			this.checkIncludeTable.Size = new System.Drawing.Size(168, 16);
			this.checkIncludeTable.TabIndex = 4;
			this.checkIncludeTable.Text = "Include table for this node";
			// 
			// chartsFrame
			// 
			this.chartsFrame.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.chartsFrame.BackColor = System.Drawing.SystemColors.ControlDark;
			this.chartsFrame.ChartSettings = null;
			this.chartsFrame.Location = new System.Drawing.Point(8, 60);
			this.chartsFrame.Name = "chartsFrame";
			this.chartsFrame.Padding = new System.Windows.Forms.Padding(1, 1, 1, 1);
			this.chartsFrame.Size = new System.Drawing.Size(376, 222);
			this.chartsFrame.TabIndex = 3;
			// 
			// checkIncludeCharts
			// 
			this.checkIncludeCharts.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkIncludeCharts.Location = new System.Drawing.Point(8, 29);
			this.checkIncludeCharts.Name = "checkIncludeCharts";
			this.checkIncludeCharts.Size = new System.Drawing.Size(168, 16);
			this.checkIncludeCharts.TabIndex = 2;
			this.checkIncludeCharts.Text = "Include charts for this node";
			this.checkIncludeCharts.CheckedChanged += new System.EventHandler(this.checkIncludeCharts_CheckedChanged);
			// 
			// viewColumn1
			// 
			this.viewColumn1.ID = "ViewColumn";
			this.viewColumn1.Text = "ViewColumn";
			stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn1.TextFormat = stringFormat1;
			// 
			// viewColumn2
			// 
			this.viewColumn2.ID = "ViewColumn";
			this.viewColumn2.Text = "ViewColumn";
			stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat2.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn2.TextFormat = stringFormat2;
			// 
			// viewColumn4
			// 
			this.viewColumn4.ID = "ViewColumn";
			this.viewColumn4.Text = "ViewColumn";
			stringFormat3.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat3.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat3.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat3.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat3.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn4.TextFormat = stringFormat3;
			// 
			// viewColumn3
			// 
			this.viewColumn3.ID = "ViewColumn";
			this.viewColumn3.Text = "ViewColumn";
			stringFormat4.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat4.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat4.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat4.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat4.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn3.TextFormat = stringFormat4;
			// 
			// TemplateNodeWizalog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(554, 390);
			this.Name = "TemplateNodeWizalog";
			this.Text = "Analysis Template Node Dialog";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.generalPage.ResumeLayout(false);
			this.panelGeneral.ResumeLayout(false);
			this.pageFilters.ResumeLayout(false);
			this.panelFilters.ResumeLayout(false);
			this.pageHaving.ResumeLayout(false);
			this.panelHaving.ResumeLayout(false);
			this.pageSorting.ResumeLayout(false);
			this.panelSorting.ResumeLayout(false);
			this.pageCharts.ResumeLayout(false);
			this.panelCharts.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
