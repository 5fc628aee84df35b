/*
 * Edits one analysis template tree node in a multi-page dialog: its key and aggregate columns,
 * name, description, sort order, having clause, chart settings and hit filter. Restore copies the
 * node's columns and chart settings into working copies, the pages edit those copies, and Commit
 * writes them back. A root node (Parent null) gets only its filter page. Every change to the
 * working column list goes through ColumnsChanged, which passes the list to the having, sorting
 * and chart frames and resizes the column list view. OnValidate requires at least one key column
 * and offers to add a hits column when there is no aggregate.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Common.Queries;
using SyviNia.Controls;
using SyviNia.Library;
using SyviNia.Reports;

namespace SyviNia.Analyzer.Display
{
    /// <summary>
    /// Overrides the Wizalog hooks Restore, Commit and OnValidate. TemplateNode must be set before
    /// Restore runs, because Restore and Commit read it without a null check.
    /// </summary>
    public class AnalysisTemplateNodeWizalog : SyviNia.Common.Display.Wizalog
    {
        private Localizer localizer;
        /// <summary>
        /// Record type given to Summaries.Get, the filter frame and every key or aggregate dialog
        /// opened here.
        /// </summary>
        private Type schema;
        private AnalysisTemplateTreeNode templateNode;
        /// <summary>
        /// True while Restore fills the controls, so IncludeCheckChanged ignores the CheckedChanged
        /// events those assignments raise.
        /// </summary>
        private bool changing;

        /// <summary>
        /// Loaded in Restore from the schema; it supplies the Aggregate submenu entries and the
        /// members handed to the having frame.
        /// </summary>
        private Summaries summaries;

        /// <summary>
        /// Working copy of the node's query columns, cloned in Restore, so the node's own list
        /// stays untouched until Commit. Its indexes match the rows of columnsView one to one.
        /// </summary>
        private List<SyviNia.Common.Queries.Column> columns = new List<SyviNia.Common.Queries.Column>();
        /// <summary>
        /// Clone of the node's chart settings that chartsFrame also holds, so IncludeCheckChanged
        /// and the frame change the same object.
        /// </summary>
        private ChartSettings chartSettings;
        private System.ComponentModel.IContainer components;
        private SyviNia.Common.Display.WizalogPage generalPage;
        private SyviNia.Common.Display.WizalogPage sortingPage;
        private BorderPanel columnBorderPanel;
        /// <summary>
        /// Virtual list: it holds only a row count and asks columnsView_NeedData for each row's
        /// contents.
        /// </summary>
        private SyviNia.Controls.View columnsView;
        private ViewColumn nameColumn;
        private ViewColumn aggTypeColumn;
        private ViewColumn fieldColumn;
        private SpyBar advancedSpyBar;
        private ToolStripButton editColumnButton;
        private ToolStripButton deleteColumnButton;
        private Label labelName;
        private Label labelColumns;
        private DefaultTextBox nameBox;
        private SyviNia.Common.Display.WizalogPage chartPage;
        private SyviNia.Common.Display.WizalogPage filterPage;
        private WizalogPage havingPage;
        private CheckBox checkIncludeTable;
        private CheckBox checkIncludeCharts;
        private FilterFrame filterFrame;
        private HavingFrame havingFrame;
        /// <summary>
        /// Drop-down holding the Key item and the Aggregate item; the Aggregate item's submenu is
        /// filled by BuildAggregateMenu.
        /// </summary>
        private ToolStripDropDownButton addColumnButton;
        private ToolStripMenuItem addKeyColumnButton;
        private ToolStripMenuItem addAggregateColumnButton;
        private Button moveDownButton;
        private Button moveUpButton;
        private SortingFrame sortingFrame;
        private ChartsFrame chartsFrame;
        private CheckBox checkIncludeTableFooter;
        private TextBox descriptionTextBox;
        private Label descriptionLabel;

        /// <summary>
        /// Lays out the controls, uses the shared toolbar icons if they are loaded, and sets the
        /// starting button state before localizing.
        /// </summary>
        public AnalysisTemplateNodeWizalog()
        {
            InitializeComponent();

            SyviNia.Library.EyeCandy.UpdateUI(this);

            // Without shared toolbar icons, the tool strip buttons keep the resource images
            // assigned in InitializeComponent.
            if (SyviNia.Common.Icons.Toolbar != null)
            {
                this.columnsView.Images = SyviNia.Common.Icons.Toolbar.ImageList;
                this.addColumnButton.Image = SyviNia.Common.Icons.Toolbar.GetImage("New");
                this.editColumnButton.Image = SyviNia.Common.Icons.Toolbar.GetImage("Edit");
                this.deleteColumnButton.Image = SyviNia.Common.Icons.Toolbar.GetImage("Delete");
                this.moveUpButton.Image = SyviNia.Common.Icons.Toolbar.GetImage("BlueArrowUp");
                this.moveDownButton.Image = SyviNia.Common.Icons.Toolbar.GetImage("BlueArrowDown");
            }

            // The list is empty and nothing is selected yet, so this disables edit, delete and
            // both move buttons.
            this.UpdateButtonState();
            Analyzer.Localize(this);
            this.localizer = Analyzer.GetLocalizer("AnalysisTemplateNodeWizalog");
        }

        /// <summary>
        /// Worked example with 3 columns: selecting index 2 enables up (2 &gt; 0 and 2 &lt; 3) and
        /// disables down (2 &lt; 2 fails). Selecting index 0 enables only down. With no selection
        /// (-1), all four are disabled.
        /// </summary>
        private void UpdateButtonState()
        {
            this.editColumnButton.Enabled = (this.columnsView.SelectedIndex != -1);
            this.deleteColumnButton.Enabled = (this.columnsView.SelectedIndex != -1);

            this.moveUpButton.Enabled = (this.columnsView.SelectedIndex > 0 && this.columnsView.SelectedIndex < this.columns.Count);
            this.moveDownButton.Enabled = (this.columnsView.SelectedIndex > -1 && this.columnsView.SelectedIndex < (this.columns.Count - 1));
        }

        public Type Schema
        {
            get { return this.schema; }
            set { this.schema = value; }
        }

        public AnalysisTemplateTreeNode TemplateNode
        {
            get { return this.templateNode; }
            set { this.templateNode = value; }
        }

        /// <summary>
        /// The order matters. The summaries must exist before ColumnsChanged and BuildAggregateMenu
        /// read them, and the columns must be copied before the frames receive them.
        /// </summary>
        protected override void Restore()
        {
            base.Restore();

            this.summaries = Summaries.Get(this.schema, null, true, true);

            this.filterFrame.Schema = this.schema;
            // The filter page edits the node's HitFilter for root and child nodes alike.
            this.filterFrame.Filter = this.templateNode.HitFilter;
            this.filterFrame.Restore();

            // A root node edits only its filter, so the having, sorting and chart controls are
            // disabled; Commit skips those pages for it too.
            if (this.templateNode.Parent == null)
            {
                this.havingFrame.Enabled = false;
                this.sortingFrame.Enabled = false;

                this.checkIncludeTable.Enabled = false;
                this.checkIncludeTableFooter.Enabled = false;

                this.checkIncludeCharts.Enabled = false;
                this.chartsFrame.Enabled = false;
            }
            else
            {
                // Prevent the change events below from updating chart settings
                this.changing = true;

                // General tab
                this.nameBox.Text = this.templateNode.Name;
                this.descriptionTextBox.Text = this.templateNode.Description;

                // Copy columns from template node, so we only update them if we want to later on
                foreach (Column column in this.templateNode.QueryDef.Columns)
                {
                    // Each column is cloned because the aggregate dialog changes Column objects in
                    // place, and the node's QueryDef must not change before Commit.
                    this.columns.Add((Column)column.Clone());
                }

                // Update stuff
                this.UpdateColumnView();

                // The chart settings are cloned for the same reason; chartsFrame and this dialog
                // then share this one clone.
                this.chartSettings = (ChartSettings)this.templateNode.ChartSettings.Clone();
                this.chartsFrame.ChartSettings = this.chartSettings;
                this.chartsFrame.Restore();

                // Runs after the chart frame has its settings. It also runs before the saved
                // having clause and order are loaded below, so those frames already hold the
                // available columns.
                this.ColumnsChanged();

                // These assignments raise IncludeCheckChanged, which returns early while changing
                // is still true.
                this.checkIncludeTable.Checked = this.templateNode.IncludeTable;
                this.checkIncludeTableFooter.Checked = this.templateNode.IncludeTableFooter;
                this.checkIncludeCharts.Checked = this.chartSettings.IncludeCharts;

                // Set directly because the suppressed handler would normally do this.
                this.chartsFrame.Enabled = this.chartSettings.IncludeCharts;

                // Having criteria
                this.havingFrame.SetHavingClause(this.templateNode.QueryDef.Having);

                // Sorting (copy so that we don't update until commit)
                this.sortingFrame.SetOrder(this.templateNode.QueryDef.Order);

                // Determine available aggregates using schema
                this.BuildAggregateMenu();

                // Stop being in changing mode, we've set up
                this.changing = false;
            }
        }

        /// <summary>
        /// Clears the Aggregate submenu and fills it again from the summaries, so repeated Restore
        /// calls don't duplicate entries. Each leaf item's Tag carries what its click handler
        /// needs: an AggregateInfo, a SummaryInfo or a template Column.
        /// </summary>
        private void BuildAggregateMenu()
        {
            ToolStripMenuItem aggregateMenuItem = this.addAggregateColumnButton;
            aggregateMenuItem.DropDownItems.Clear();

            // Group headers come from the plain string overload, which attaches no click handler;
            // only leaf items add columns.
            ToolStripMenuItem standardMenuItem = this.MakeAggregateMenu(aggregateMenuItem, "St&andard");

            // Standard aggregates
            foreach (AggregateInfo standardAggregate in this.summaries.Aggregates)
            {
                this.MakeAggregateMenu(standardMenuItem, standardAggregate);
            }

            // Number of...
            ToolStripMenuItem numberOfMenuItem = this.MakeAggregateMenu(aggregateMenuItem, "&Number of");
            // The fixed Records entry adds a count of all records rather than a count over one
            // key.
            numberOfMenuItem.DropDownItems.Add("Records", null, new EventHandler(this.makeAggregateFromCountRecords_Click));
            // One entry per summary key, each adding a distinct count of that key's expression.
            foreach (SummaryInfo key in this.summaries.Keys)
            {
                this.MakeAggregateMenu(numberOfMenuItem, key);
            }

            // Sizes
            ToolStripMenuItem sizesMenuItem = this.MakeAggregateMenu(aggregateMenuItem, "&Size");

            // Browsing time
            ToolStripMenuItem timeMenuItem = this.MakeAggregateMenu(aggregateMenuItem, "&Browsing Time");

            // Date and time
            ToolStripMenuItem dateTimeMenuItem = this.MakeAggregateMenu(aggregateMenuItem, "&Dates and Times");

            // Cost by size
            ToolStripMenuItem sizeCostMenu = this.MakeAggregateMenu(aggregateMenuItem, "&Cost by Size");

            // Browsing cost
            ToolStripMenuItem costMenuItem = this.MakeAggregateMenu(aggregateMenuItem, "C&ost by Browsing Time");

            // For example, "[DateTime.Date]" with Min becomes a column whose display is "Date of
            // First Record".
            this.MakeAggregateMenu(dateTimeMenuItem, "[DateTime.Date]", Aggregate.Min, "Date of First Record");
            this.MakeAggregateMenu(dateTimeMenuItem, "[DateTime.Date]", Aggregate.Max, "Date of Last Record");
            this.MakeAggregateMenu(dateTimeMenuItem, "[DateTime.TimeOfDay]", Aggregate.Min, "Time of First Record");
            this.MakeAggregateMenu(dateTimeMenuItem, "[DateTime.TimeOfDay]", Aggregate.Max, "Time of Last Record");
            this.MakeAggregateMenu(dateTimeMenuItem, "[DateTime]", Aggregate.Min, "Date and Time of First Record");
            this.MakeAggregateMenu(dateTimeMenuItem, "[DateTime]", Aggregate.Max, "Date and Time of Last Record");

            // Browsing time aggregates
            this.MakeAggregateSessionMenu(timeMenuItem, "[DateTime]", Aggregate.Sum, "Total Browsing Time");
            // These templates have Session set, and each one aggregates over "[DateTime]".
            this.MakeAggregateSessionMenu(timeMenuItem, "[DateTime]", Aggregate.Avg, "Average Session Time");
            this.MakeAggregateSessionMenu(timeMenuItem, "[DateTime]", Aggregate.Max, "Longest Session Time");
            this.MakeAggregateSessionMenu(timeMenuItem, "[DateTime]", Aggregate.Min, "Shortest Session Time");
            this.MakeAggregateSessionMenu(timeMenuItem, "[DateTime]", Aggregate.Count, "Number of Sessions");

            // Browsing cost aggregates
            this.MakeAggregateSessionCostMenu(costMenuItem, "[DateTime]", Aggregate.Sum, "Total Browsing Cost");
            // These templates have both Session and Cost set.
            this.MakeAggregateSessionCostMenu(costMenuItem, "[DateTime]", Aggregate.Avg, "Average Session Cost");
            this.MakeAggregateSessionCostMenu(costMenuItem, "[DateTime]", Aggregate.Max, "Most Expensive Session");
            this.MakeAggregateSessionCostMenu(costMenuItem, "[DateTime]", Aggregate.Min, "Least Expensive Session");

            // Iterate through members
            foreach (Member member in this.summaries.Members)
            {
                // Only byte-size members feed the Size and Cost by Size submenus; if there are
                // none, those submenus stay empty.
                if (member.IsByteSize)
                {
                    // For a member with Name Size and DisplayName Size, this gives expression
                    // "[Size]" with the display "Total Size".
                    this.MakeAggregateMenu(sizesMenuItem, member, Aggregate.Sum, "Total {0}");
                    this.MakeAggregateMenu(sizesMenuItem, member, Aggregate.Avg, "Average {0}");
                    this.MakeAggregateMenu(sizesMenuItem, member, Aggregate.Max, "Maximum {0}");
                    this.MakeAggregateMenu(sizesMenuItem, member, Aggregate.Min, "Minimum {0}");

                    // Builds the bracketed expression inline because cost entries go through
                    // MakeAggregateCostMenu, which has no Member overload.
                    this.MakeAggregateCostMenu(sizeCostMenu, string.Format("[{0}]", member.Name), Aggregate.Sum, string.Format("Total Cost of {0}", member.DisplayName));
                    this.MakeAggregateCostMenu(sizeCostMenu, string.Format("[{0}]", member.Name), Aggregate.Avg, string.Format("Average Cost of {0}", member.DisplayName));
                    this.MakeAggregateCostMenu(sizeCostMenu, string.Format("[{0}]", member.Name), Aggregate.Max, string.Format("Most Expensive {0}", member.DisplayName));
                    this.MakeAggregateCostMenu(sizeCostMenu, string.Format("[{0}]", member.Name), Aggregate.Min, string.Format("Least Expensive {0}", member.DisplayName));
                }
            }

            // Custom...
            aggregateMenuItem.DropDownItems.Add(new ToolStripSeparator());
            // Custom always comes last, after a separator.
            ToolStripMenuItem customMenuItem = new ToolStripMenuItem("Custom...");
            customMenuItem.Click += new EventHandler(this.customAggregate_Click);
            aggregateMenuItem.DropDownItems.Add(customMenuItem);
        }

        /// <summary>
        /// Plain submenu header with no Tag and no click handler.
        /// </summary>
        private ToolStripMenuItem MakeAggregateMenu(ToolStripMenuItem target, string name)
        {
            ToolStripMenuItem menuItem = new ToolStripMenuItem(name);
            target.DropDownItems.Add(menuItem);
            return menuItem;
        }

        /// <summary>
        /// Clicking it turns the AggregateInfo into a column through ToColumn.
        /// </summary>
        private ToolStripMenuItem MakeAggregateMenu(ToolStripMenuItem target, AggregateInfo aggregate)
        {
            ToolStripMenuItem menuItem = new ToolStripMenuItem(aggregate.Name);
            menuItem.Tag = aggregate;
            menuItem.Click += new EventHandler(this.makeAggregateFromAggregateInfo_Click);
            target.DropDownItems.Add(menuItem);
            return menuItem;
        }

        /// <summary>
        /// Clicking it adds a CountDistinct column over the summary's expression.
        /// </summary>
        private ToolStripMenuItem MakeAggregateMenu(ToolStripMenuItem target, SummaryInfo summary)
        {
            ToolStripMenuItem menuItem = new ToolStripMenuItem(summary.Name);
            menuItem.Tag = summary;
            menuItem.Click += new EventHandler(this.makeAggregateFromSummaryInfo_Click);
            target.DropDownItems.Add(menuItem);
            return menuItem;
        }

        /// <summary>
        /// Wraps the member name in brackets as the expression and fills {0} of textFormat with the
        /// member's display name.
        /// </summary>
        private ToolStripMenuItem MakeAggregateMenu(ToolStripMenuItem target, Member member, Aggregate aggregate, string textFormat)
        {
            return this.MakeAggregateMenu(target, string.Format("[{0}]", member.Name), aggregate, string.Format(textFormat, member.DisplayName));
        }

        /// <summary>
        /// Template column flagged as a session aggregate.
        /// </summary>
        private ToolStripMenuItem MakeAggregateSessionMenu(ToolStripMenuItem target, string expression, Aggregate aggregate, string text)
        {
            ToolStripMenuItem aggregateMenuItem = new ToolStripMenuItem(text);
            // Removes the menu mnemonic marker '&' from the column display, so text like "C&ost"
            // would be stored as "Cost".
            Column column = new Column(expression, text.Replace("&", ""), aggregate);
            column.Session = true;

            aggregateMenuItem.Tag = column;
            aggregateMenuItem.Click += new EventHandler(this.makeAggregateFromColumn_Click);
            target.DropDownItems.Add(aggregateMenuItem);
            return aggregateMenuItem;
        }

        /// <summary>
        /// Template column flagged as both a session aggregate and a cost.
        /// </summary>
        private ToolStripMenuItem MakeAggregateSessionCostMenu(ToolStripMenuItem target, string expression, Aggregate aggregate, string text)
        {
            ToolStripMenuItem aggregateMenuItem = new ToolStripMenuItem(text);
            Column column = new Column(expression, text.Replace("&", ""), aggregate);
            column.Session = true;
            column.Cost = true;

            aggregateMenuItem.Tag = column;
            aggregateMenuItem.Click += new EventHandler(this.makeAggregateFromColumn_Click);
            target.DropDownItems.Add(aggregateMenuItem);
            return aggregateMenuItem;
        }

        /// <summary>
        /// Template column flagged as a cost but not a session.
        /// </summary>
        private ToolStripMenuItem MakeAggregateCostMenu(ToolStripMenuItem target, string expression, Aggregate aggregate, string text)
        {
            ToolStripMenuItem aggregateMenuItem = new ToolStripMenuItem(text);
            Column column = new Column(expression, text.Replace("&", ""), aggregate);
            column.Cost = true;

            aggregateMenuItem.Tag = column;
            aggregateMenuItem.Click += new EventHandler(this.makeAggregateFromColumn_Click);
            target.DropDownItems.Add(aggregateMenuItem);
            return aggregateMenuItem;
        }

        /// <summary>
        /// Template column with neither the Session flag nor the Cost flag.
        /// </summary>
        private ToolStripMenuItem MakeAggregateMenu(ToolStripMenuItem target, string expression, Aggregate aggregate, string text)
        {
            ToolStripMenuItem aggregateMenuItem = new ToolStripMenuItem(text);
            aggregateMenuItem.Tag = new Column(expression, text.Replace("&", ""), aggregate);
            aggregateMenuItem.Click += new EventHandler(this.makeAggregateFromColumn_Click);
            target.DropDownItems.Add(aggregateMenuItem);
            return aggregateMenuItem;
        }

        /// <summary>
        /// Clones the Tag template, so repeated clicks add separate columns and later in-place
        /// edits leave the template alone. The clone keeps the menu text as its display, so adding
        /// the same entry twice gives two columns with the same name.
        /// </summary>
        private void makeAggregateFromColumn_Click(object sender, EventArgs e)
        {
            // Clone the tag column and use it
            this.columns.Add((Column)(((ToolStripMenuItem)sender).Tag as Column).Clone());

            // Update event handler
            this.ColumnsChanged();
        }

        private void makeAggregateFromSummaryInfo_Click(object sender, EventArgs e)
        {
            SummaryInfo summaryInfo = ((ToolStripMenuItem)sender).Tag as SummaryInfo;
            // A key named Host gives "Number of Host"; adding it again renames the new column
            // through EnsureUniqueName.
            this.columns.Add(this.EnsureUniqueName(new Column(summaryInfo.Expression, string.Format("Number of {0}", summaryInfo.Name), Aggregate.CountDistinct)));

            // Update event handler
            this.ColumnsChanged();
        }

        private void makeAggregateFromAggregateInfo_Click(object sender, EventArgs e)
        {
            // Build column
            AggregateInfo aggInfo = ((ToolStripMenuItem)sender).Tag as AggregateInfo;
            // ToColumn's result is renamed if its display clashes with an existing column.
            this.columns.Add(this.EnsureUniqueName(aggInfo.ToColumn()));

            // Update event handler
            this.ColumnsChanged();
        }

        /// <summary>
        /// CountAll is a shared static column, so it is cloned before EnsureUniqueName can rename
        /// it.
        /// </summary>
        private void makeAggregateFromCountRecords_Click(object sender, EventArgs e)
        {
            // Build column
            this.columns.Add(this.EnsureUniqueName((Column)Column.CountAll.Clone()));

            // Update event handler
            this.ColumnsChanged();
        }

        /// <summary>
        /// The dialog fills in the empty-expression column in place. The column is added only when
        /// Execute returns true; otherwise it is discarded.
        /// </summary>
        private void customAggregate_Click(object sender, EventArgs e)
        {
            Column newColumn = new Column("");

            QueryAggregateDialog dialog = new QueryAggregateDialog();
            dialog.Schema = this.schema;
            dialog.Column = newColumn;

            if (dialog.Execute(this))
            {
                this.columns.Add(newColumn);
                this.ColumnsChanged();
            }
        }

        /// <summary>
        /// The predicate reports a clash when any working column already has that display, ignoring
        /// case, so "hits" clashes with "Hits". The new name is chosen by UniqueName.GetUniqueName.
        /// The same object is returned after its Display is changed.
        /// </summary>
        private Column EnsureUniqueName(Column column)
        {
            column.Display = UniqueName.GetUniqueName(column.Display, delegate(string name)
            {
                return this.columns.Find(delegate(Column c)
                {
                    return string.Compare(c.Display, name, true) == 0;
                }) != null;
            });
            return column;
        }

        /// <summary>
        /// Setting the count is enough; rows are drawn on demand through NeedData.
        /// </summary>
        private void UpdateColumnView()
        {
            this.columnsView.Count = this.columns.Count;
        }

        /// <summary>
        /// Child nodes get every page written back; a root node gets only its filter. base.Commit
        /// runs last.
        /// </summary>
        protected override void Commit()
        {
            // Don't commit General, Sorting, having, and Chart pages if editing filters
            if (this.templateNode.Parent != null)
            {
                this.templateNode.Name = this.nameBox.Text;
                this.templateNode.Description = this.descriptionTextBox.Text;
                // Clearing and re-adding the whole array keeps the node's column order the same as
                // the list order.
                this.templateNode.QueryDef.Columns.Clear();
                this.templateNode.QueryDef.Columns.Add(this.columns.ToArray());

                // The frame commits first, so its pending edits are in ChartSettings before the
                // node takes them.
                this.chartsFrame.Commit();
                this.templateNode.ChartSettings = this.chartsFrame.ChartSettings;

                this.templateNode.IncludeTable = this.checkIncludeTable.Checked;
                // IncludeTable and IncludeTableChecked both receive the same checkbox value.
                this.templateNode.IncludeTableChecked = this.checkIncludeTable.Checked;
                this.templateNode.IncludeTableFooter = this.checkIncludeTableFooter.Checked;

                this.templateNode.QueryDef.Having = this.havingFrame.GetHavingClause();
                this.templateNode.QueryDef.Order = this.sortingFrame.GetOrder();
            }

            // Always commit the filters page
            this.filterFrame.Commit();

            // Finish commit
            base.Commit();
        }

        /// <summary>
        /// Runs the base validation first. Both checks below always run, so a missing key still
        /// leads on to the aggregate prompt.
        /// </summary>
        protected override void OnValidate(ValidateEventArgs e)
        {
            base.OnValidate(e);

            // The root node edits only its filters, so it has no columns to check.
            if (this.templateNode.Parent == null)
            {
                return;
            }

            Column[] columnsArray = this.columns.ToArray();

            // Check for keys
            bool hasKey = false;
            foreach (Column column in columnsArray)
            {
                // Aggregate.None marks a key column; editColumnButton_Click uses the same test to
                // pick its dialog.
                if (column.Aggregate == Aggregate.None)
                {
                    hasKey = true;
                    break;
                }
            }

            if (!hasKey)
            {
                MessageBox.Show("No key column was found in the General page's columns list. A key column is required before you can continue.", "Missing Key", MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Valid = false;
            }

            // Check for aggregates
            bool hasAggregate = false;
            foreach (Column column in columnsArray)
            {
                if (column.Aggregate != Aggregate.None)
                {
                    hasAggregate = true;
                    break;
                }
            }

            if (!hasAggregate)
            {
                // Determine what to do
                DialogResult result = MessageBox.Show("No aggregate column was found on the General page, this may result in reporting errors (such as 'no logical space left'). Would you like to add a hits column?", "Missing Aggregate", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                // Yes appends a Count over "*" named Hits and leaves Valid unchanged. No continues
                // without an aggregate. Cancel blocks the dialog from closing.
                if (result == DialogResult.Yes)
                {
                    // Hits only...
                    this.columns.Add(new Column("*", "Hits", Aggregate.Count));
                }
                else if (result == DialogResult.Cancel)
                {
                    // Dismiss
                    e.Valid = false;
                }
            }
        }

        /// <summary>
        /// With edit true, the chart frame's column list is not replaced; after an in-place
        /// aggregate edit, chartsFrame.EditColumn updates the charts by the column's old name
        /// instead.
        /// </summary>
        private void ColumnsChanged(bool edit)
        {
            // Update all pages with new columns
            Column[] column = this.columns.ToArray();
            // The having frame also receives the schema members, not only the working columns.
            this.havingFrame.SetAvailableColumns(column, this.summaries.Members);
            this.sortingFrame.SetAvailableColumns(column);

            if (!edit)
            {
                this.chartsFrame.SetAvailableColumns(column);
            }

            // Button state is recomputed because the column count decides whether the move buttons
            // are enabled.
            this.UpdateButtonState();
            this.UpdateColumnView();
        }

        private void ColumnsChanged()
        {
            this.ColumnsChanged(false);
        }

        /// <summary>
        /// Row e.Index maps straight to columns[e.Index]. Cells 0 to 2 hold the display, aggregate
        /// and expression; the expression column is hidden in the layout. Grouped columns show the
        /// Key icon, and others get -1 for no image.
        /// </summary>
        private void columnsView_NeedData(object sender, ViewNeedDataEventArgs e)
        {
            SyviNia.Common.Queries.Column member = this.columns[e.Index];
            e.Item[0] = member.Display;
            e.Item[1] = member.Aggregate.ToString();
            e.Item[2] = member.Expression;
            e.Item.Image = (member.Grouped && Icons.Toolbar != null) ? Icons.Toolbar["Key"] : -1;
        }

        private void columnsView_SelectionChanged(object sender, ViewSelectionChangedEventArgs e)
        {
            this.UpdateButtonState();
        }

        /// <summary>
        /// The key dialog builds a new column, which is appended at the end of the list.
        /// </summary>
        private void addKeyColumnButton_Click(object sender, System.EventArgs e)
        {
            QueryKeyDialog dialog = new QueryKeyDialog();
            dialog.Schema = this.schema;

            if (dialog.Execute(this))
            {
                this.columns.Add(dialog.GetColumn());
                this.ColumnsChanged();
            }
        }

        /// <summary>
        /// Also wired to a double click on the list. The Valid check ignores the call when no row
        /// is selected.
        /// </summary>
        private void editColumnButton_Click(object sender, EventArgs e)
        {
            if (this.columnsView.Valid(this.columnsView.SelectedIndex))
            {
                // Store old reference to column
                SyviNia.Common.Queries.Column oldColumn = this.columns[this.columnsView.SelectedIndex];
                // A key column is replaced by a new column from the dialog, and a full
                // ColumnsChanged gives the chart frame the fresh list.
                if (oldColumn.Aggregate == Aggregate.None)
                {
                    QueryKeyDialog dialog = new QueryKeyDialog();
                    dialog.Schema = this.schema;
                    dialog.SetColumn(oldColumn);

                    if (dialog.Execute(this))
                    {
                        // Update column
                        this.columns[this.columnsView.SelectedIndex] = dialog.GetColumn();
                        this.ColumnsChanged();
                    }
                }
                else
                {
                    // The aggregate dialog edits this column object in place. Its display is saved
                    // first so chartsFrame.EditColumn can match charts by the old name.
                    SyviNia.Common.Queries.Column column = this.columns[this.columnsView.SelectedIndex];

                    // Store column name, do edit
                    string name = column.Display;

                    QueryAggregateDialog dialog = new QueryAggregateDialog();
                    dialog.Schema = this.schema;
                    dialog.Column = column;

                    if (dialog.Execute(this))
                    {
                        // Update columns
                        this.ColumnsChanged(true);
                        this.chartsFrame.EditColumn(column, name);
                    }
                }
            }
        }

        private void deleteColumnButton_Click(object sender, EventArgs e)
        {
            if (this.columnsView.Valid(this.columnsView.SelectedIndex))
            {
                // Removing a column shifts later indexes down by one; ColumnsChanged then
                // refreshes the row count and the buttons.
                this.columns.RemoveAt(this.columnsView.SelectedIndex);
                this.ColumnsChanged();
            }
        }

        private void moveUpButton_Click(object sender, EventArgs e)
        {
            // Example with [A, B, C] and index 2: C is removed and inserted at 1, giving [A, C,
            // B], and the selection follows to row 1.
            int index = this.columnsView.SelectedIndex;

            if (index > 0 && index < this.columns.Count)
            {
                SyviNia.Common.Queries.Column col = this.columns[index];
                this.columns.RemoveAt(index);
                this.columns.Insert(index - 1, col);
                this.ColumnsChanged();
                this.columnsView.SelectItem(index - 1);
            }
        }

        private void moveDownButton_Click(object sender, EventArgs e)
        {
            int index = this.columnsView.SelectedIndex;

            // Example with [A, B, C] and index 0: the list becomes [B, A, C] and row 1 is
            // selected. The Count - 1 bound rules out the last row.
            if (index > -1 && index < this.columns.Count - 1)
            {
                SyviNia.Common.Queries.Column col = this.columns[index];
                this.columns.RemoveAt(index);
                this.columns.Insert(index + 1, col);
                this.ColumnsChanged();
                this.columnsView.SelectItem(index + 1);
            }
        }

        /// <summary>
        /// Shared by all three checkboxes. It recomputes everything from the current check states,
        /// whichever box fired. The footer checkbox is enabled only while the table is included.
        /// </summary>
        private void IncludeCheckChanged(object sender, EventArgs e)
        {
            if (!this.changing)
            {
                this.chartSettings.IncludeCharts = this.checkIncludeCharts.Checked;
                this.checkIncludeTableFooter.Enabled = this.checkIncludeTable.Checked;
                this.chartsFrame.Enabled = this.chartSettings.IncludeCharts;
                this.chartsFrame.Refresh();
            }
        }

        /// <summary>
        /// Disposes the designer component container, if one was created, before the base cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The pages are added in the order General, Sorting, Charts, Filters,
        /// Having. The Expression list column is hidden, and a double click on the list is routed
        /// to editColumnButton_Click.
        /// </summary>
        private void InitializeComponent()
        {
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat3 = new System.Drawing.StringFormat();
            this.generalPage = new SyviNia.Common.Display.WizalogPage();
            this.descriptionTextBox = new System.Windows.Forms.TextBox();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.moveDownButton = new System.Windows.Forms.Button();
            this.moveUpButton = new System.Windows.Forms.Button();
            this.columnBorderPanel = new SyviNia.Controls.BorderPanel();
            this.columnsView = new SyviNia.Controls.View();
            this.nameColumn = new SyviNia.Controls.ViewColumn();
            this.aggTypeColumn = new SyviNia.Controls.ViewColumn();
            this.fieldColumn = new SyviNia.Controls.ViewColumn();
            this.advancedSpyBar = new SyviNia.Controls.SpyBar();
            this.addColumnButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.addKeyColumnButton = new System.Windows.Forms.ToolStripMenuItem();
            this.addAggregateColumnButton = new System.Windows.Forms.ToolStripMenuItem();
            this.editColumnButton = new System.Windows.Forms.ToolStripButton();
            this.deleteColumnButton = new System.Windows.Forms.ToolStripButton();
            this.labelName = new System.Windows.Forms.Label();
            this.labelColumns = new System.Windows.Forms.Label();
            this.nameBox = new SyviNia.Controls.DefaultTextBox();
            this.sortingPage = new SyviNia.Common.Display.WizalogPage();
            this.chartPage = new SyviNia.Common.Display.WizalogPage();
            this.checkIncludeTableFooter = new System.Windows.Forms.CheckBox();
            this.checkIncludeTable = new System.Windows.Forms.CheckBox();
            this.checkIncludeCharts = new System.Windows.Forms.CheckBox();
            this.filterPage = new SyviNia.Common.Display.WizalogPage();
            this.havingPage = new SyviNia.Common.Display.WizalogPage();
            this.sortingFrame = new SyviNia.Analyzer.Display.SortingFrame();
            this.chartsFrame = new SyviNia.Analyzer.Display.ChartsFrame();
            this.filterFrame = new SyviNia.Analyzer.Display.FilterFrame();
            this.havingFrame = new SyviNia.Analyzer.Display.HavingFrame();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.generalPage.SuspendLayout();
            this.columnBorderPanel.SuspendLayout();
            this.advancedSpyBar.SuspendLayout();
            this.sortingPage.SuspendLayout();
            this.chartPage.SuspendLayout();
            this.filterPage.SuspendLayout();
            this.havingPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // pageManager
            // 
            this.pageManager.DisplayPage = 0;
            this.pageManager.Pages.Add(this.generalPage);
            this.pageManager.Pages.Add(this.sortingPage);
            this.pageManager.Pages.Add(this.chartPage);
            this.pageManager.Pages.Add(this.filterPage);
            this.pageManager.Pages.Add(this.havingPage);
            // 
            // generalPage
            // 
            this.generalPage.Controls.Add(this.descriptionTextBox);
            this.generalPage.Controls.Add(this.descriptionLabel);
            this.generalPage.Controls.Add(this.moveDownButton);
            this.generalPage.Controls.Add(this.moveUpButton);
            this.generalPage.Controls.Add(this.columnBorderPanel);
            this.generalPage.Controls.Add(this.labelName);
            this.generalPage.Controls.Add(this.labelColumns);
            this.generalPage.Controls.Add(this.nameBox);
            this.generalPage.Description = "Specify the required columns, and give the node a name and description";
            this.generalPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.generalPage.HelpTopic = null;
            this.generalPage.Indent = 0;
            this.generalPage.Location = new System.Drawing.Point(0, 0);
            this.generalPage.Manager = this.pageManager;
            this.generalPage.Name = "generalPage";
            this.generalPage.Size = new System.Drawing.Size(392, 295);
            this.generalPage.TabIndex = 0;
            this.generalPage.Text = "General";
            this.generalPage.Title = "General";
            // 
            // descriptionTextBox
            // 
            this.descriptionTextBox.Location = new System.Drawing.Point(97, 48);
            this.descriptionTextBox.Multiline = true;
            this.descriptionTextBox.Name = "descriptionTextBox";
            this.descriptionTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.descriptionTextBox.Size = new System.Drawing.Size(279, 62);
            this.descriptionTextBox.TabIndex = 33;
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.AutoSize = true;
            this.descriptionLabel.Location = new System.Drawing.Point(16, 48);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(60, 13);
            this.descriptionLabel.TabIndex = 42;
            this.descriptionLabel.Text = "Description";
            // 
            // moveDownButton
            // 
            this.moveDownButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.moveDownButton.BackColor = System.Drawing.SystemColors.Control;
            this.moveDownButton.Location = new System.Drawing.Point(352, 202);
            this.moveDownButton.Name = "moveDownButton";
            this.moveDownButton.Size = new System.Drawing.Size(24, 24);
            this.moveDownButton.TabIndex = 41;
            this.moveDownButton.UseVisualStyleBackColor = false;
            this.moveDownButton.Click += new System.EventHandler(this.moveDownButton_Click);
            // 
            // moveUpButton
            // 
            this.moveUpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.moveUpButton.BackColor = System.Drawing.SystemColors.Control;
            this.moveUpButton.Location = new System.Drawing.Point(352, 170);
            this.moveUpButton.Name = "moveUpButton";
            this.moveUpButton.Size = new System.Drawing.Size(24, 24);
            this.moveUpButton.TabIndex = 40;
            this.moveUpButton.UseVisualStyleBackColor = false;
            this.moveUpButton.Click += new System.EventHandler(this.moveUpButton_Click);
            // 
            // columnBorderPanel
            // 
            this.columnBorderPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.columnBorderPanel.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.columnBorderPanel.Controls.Add(this.columnsView);
            this.columnBorderPanel.Controls.Add(this.advancedSpyBar);
            this.columnBorderPanel.Location = new System.Drawing.Point(96, 122);
            this.columnBorderPanel.Name = "columnBorderPanel";
            this.columnBorderPanel.Padding = new System.Windows.Forms.Padding(1);
            this.columnBorderPanel.ShowBorder = true;
            this.columnBorderPanel.Size = new System.Drawing.Size(248, 161);
            this.columnBorderPanel.TabIndex = 39;
            // 
            // columnsView
            // 
            this.columnsView.BackColor = System.Drawing.SystemColors.Window;
            this.columnsView.Columns.Add(this.nameColumn);
            this.columnsView.Columns.Add(this.aggTypeColumn);
            this.columnsView.Columns.Add(this.fieldColumn);
            this.columnsView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.columnsView.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.columnsView.Location = new System.Drawing.Point(1, 26);
            this.columnsView.Name = "columnsView";
            this.columnsView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.columnsView.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.columnsView.SelectedIndex = -1;
            this.columnsView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.columnsView.ShowBorder = false;
            this.columnsView.ShowFooter = false;
            this.columnsView.Size = new System.Drawing.Size(246, 134);
            this.columnsView.TabIndex = 34;
            this.columnsView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.columnsView_NeedData);
            this.columnsView.SelectionChanged += new SyviNia.Controls.ViewSelectionChangedEventHandler(this.columnsView_SelectionChanged);
            this.columnsView.DoubleClick += new System.EventHandler(this.editColumnButton_Click);
            // 
            // nameColumn
            // 
            this.nameColumn.FillWidth = true;
            this.nameColumn.ID = "Name";
            this.nameColumn.Text = "Name";
            stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.nameColumn.TextFormat = stringFormat1;
            this.nameColumn.Width = 175;
            // 
            // aggTypeColumn
            // 
            this.aggTypeColumn.ID = "Aggregate";
            this.aggTypeColumn.Text = "Aggregate";
            stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat2.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.aggTypeColumn.TextFormat = stringFormat2;
            this.aggTypeColumn.Width = 70;
            // 
            // fieldColumn
            // 
            this.fieldColumn.ID = "Expression";
            this.fieldColumn.Text = "Expression";
            stringFormat3.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat3.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat3.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat3.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat3.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.fieldColumn.TextFormat = stringFormat3;
            this.fieldColumn.Visible = false;
            this.fieldColumn.Width = 94;
            // 
            // advancedSpyBar
            // 
            this.advancedSpyBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.advancedSpyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addColumnButton,
            this.editColumnButton,
            this.deleteColumnButton});
            this.advancedSpyBar.Location = new System.Drawing.Point(1, 1);
            this.advancedSpyBar.Name = "advancedSpyBar";
            this.advancedSpyBar.Size = new System.Drawing.Size(246, 25);
            this.advancedSpyBar.TabIndex = 32;
            this.advancedSpyBar.Text = "spyBar1";
            // 
            // addColumnButton
            // 
            this.addColumnButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addKeyColumnButton,
            this.addAggregateColumnButton});
            this.addColumnButton.Image = SyviNia.Analyzer.Properties.Resources.New;
            this.addColumnButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addColumnButton.Name = "addColumnButton";
            this.addColumnButton.Size = new System.Drawing.Size(58, 22);
            this.addColumnButton.Text = "Add";
            // 
            // addKeyColumnButton
            // 
            this.addKeyColumnButton.Image = SyviNia.Analyzer.Properties.Resources.Key;
            this.addKeyColumnButton.Name = "addKeyColumnButton";
            this.addKeyColumnButton.Size = new System.Drawing.Size(129, 22);
            this.addKeyColumnButton.Text = "&Key";
            this.addKeyColumnButton.Click += new System.EventHandler(this.addKeyColumnButton_Click);
            // 
            // addAggregateColumnButton
            // 
            this.addAggregateColumnButton.Name = "addAggregateColumnButton";
            this.addAggregateColumnButton.Size = new System.Drawing.Size(129, 22);
            this.addAggregateColumnButton.Text = "&Aggregate";
            // 
            // editColumnButton
            // 
            this.editColumnButton.Image = SyviNia.Analyzer.Properties.Resources.Edit;
            this.editColumnButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.editColumnButton.Name = "editColumnButton";
            this.editColumnButton.Size = new System.Drawing.Size(47, 22);
            this.editColumnButton.Tag = "1";
            this.editColumnButton.Text = "Edit";
            this.editColumnButton.Click += new System.EventHandler(this.editColumnButton_Click);
            // 
            // deleteColumnButton
            // 
            this.deleteColumnButton.Image = SyviNia.Analyzer.Properties.Resources.Delete;
            this.deleteColumnButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteColumnButton.Name = "deleteColumnButton";
            this.deleteColumnButton.Size = new System.Drawing.Size(60, 22);
            this.deleteColumnButton.Tag = "1";
            this.deleteColumnButton.Text = "Delete";
            this.deleteColumnButton.Click += new System.EventHandler(this.deleteColumnButton_Click);
            // 
            // labelName
            // 
            this.labelName.Location = new System.Drawing.Point(16, 16);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(76, 21);
            this.labelName.TabIndex = 31;
            this.labelName.Text = "Name";
            this.labelName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelColumns
            // 
            this.labelColumns.Location = new System.Drawing.Point(16, 122);
            this.labelColumns.Name = "labelColumns";
            this.labelColumns.Size = new System.Drawing.Size(76, 21);
            this.labelColumns.TabIndex = 38;
            this.labelColumns.Text = "Columns";
            this.labelColumns.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nameBox
            // 
            this.nameBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nameBox.Location = new System.Drawing.Point(96, 16);
            this.nameBox.Name = "nameBox";
            this.nameBox.Size = new System.Drawing.Size(280, 21);
            this.nameBox.TabIndex = 32;
            // 
            // sortingPage
            // 
            this.sortingPage.Controls.Add(this.sortingFrame);
            this.sortingPage.Description = "Specify the column and direction to sort the data by";
            this.sortingPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sortingPage.HelpTopic = null;
            this.sortingPage.Indent = 0;
            this.sortingPage.Location = new System.Drawing.Point(0, 0);
            this.sortingPage.Manager = this.pageManager;
            this.sortingPage.Name = "sortingPage";
            this.sortingPage.Size = new System.Drawing.Size(392, 295);
            this.sortingPage.TabIndex = 0;
            this.sortingPage.Text = "Sorting";
            this.sortingPage.Title = "Sorting";
            // 
            // chartPage
            // 
            this.chartPage.Controls.Add(this.checkIncludeTableFooter);
            this.chartPage.Controls.Add(this.chartsFrame);
            this.chartPage.Controls.Add(this.checkIncludeTable);
            this.chartPage.Controls.Add(this.checkIncludeCharts);
            this.chartPage.Description = "Specify the charts you wish to include for this node";
            this.chartPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartPage.HelpTopic = null;
            this.chartPage.Indent = 0;
            this.chartPage.Location = new System.Drawing.Point(0, 0);
            this.chartPage.Manager = this.pageManager;
            this.chartPage.Name = "chartPage";
            this.chartPage.Size = new System.Drawing.Size(392, 295);
            this.chartPage.TabIndex = 0;
            this.chartPage.Text = "Charts";
            this.chartPage.Title = "Charts";
            // 
            // checkIncludeTableFooter
            // 
            this.checkIncludeTableFooter.AutoSize = true;
            this.checkIncludeTableFooter.Location = new System.Drawing.Point(32, 40);
            this.checkIncludeTableFooter.Name = "checkIncludeTableFooter";
            this.checkIncludeTableFooter.Size = new System.Drawing.Size(127, 17);
            this.checkIncludeTableFooter.TabIndex = 8;
            this.checkIncludeTableFooter.Text = "Show the table footer";
            this.checkIncludeTableFooter.UseVisualStyleBackColor = true;
            this.checkIncludeTableFooter.CheckedChanged += new System.EventHandler(this.IncludeCheckChanged);
            // 
            // checkIncludeTable
            // 
            this.checkIncludeTable.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkIncludeTable.Location = new System.Drawing.Point(16, 16);
            this.checkIncludeTable.Name = "checkIncludeTable";
            this.checkIncludeTable.Size = new System.Drawing.Size(168, 16);
            this.checkIncludeTable.TabIndex = 6;
            this.checkIncludeTable.Text = "Include table for this node";
            this.checkIncludeTable.CheckedChanged += new System.EventHandler(this.IncludeCheckChanged);
            // 
            // checkIncludeCharts
            // 
            this.checkIncludeCharts.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkIncludeCharts.Location = new System.Drawing.Point(16, 64);
            this.checkIncludeCharts.Name = "checkIncludeCharts";
            this.checkIncludeCharts.Size = new System.Drawing.Size(168, 16);
            this.checkIncludeCharts.TabIndex = 5;
            this.checkIncludeCharts.Text = "Include charts for this node";
            this.checkIncludeCharts.CheckedChanged += new System.EventHandler(this.IncludeCheckChanged);
            // 
            // filterPage
            // 
            this.filterPage.Controls.Add(this.filterFrame);
            this.filterPage.Description = "Specify filters for this node (and thus all its children as well)";
            this.filterPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.filterPage.HelpTopic = null;
            this.filterPage.Indent = 0;
            this.filterPage.Location = new System.Drawing.Point(0, 0);
            this.filterPage.Manager = this.pageManager;
            this.filterPage.Name = "filterPage";
            this.filterPage.Size = new System.Drawing.Size(392, 295);
            this.filterPage.TabIndex = 0;
            this.filterPage.Text = "Filters";
            this.filterPage.Title = "Filters";
            // 
            // havingPage
            // 
            this.havingPage.Controls.Add(this.havingFrame);
            this.havingPage.Description = "Specify a \'having\' criteria for this node";
            this.havingPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.havingPage.HelpTopic = null;
            this.havingPage.Indent = 0;
            this.havingPage.Location = new System.Drawing.Point(0, 0);
            this.havingPage.Manager = this.pageManager;
            this.havingPage.Name = "havingPage";
            this.havingPage.Size = new System.Drawing.Size(392, 295);
            this.havingPage.TabIndex = 0;
            this.havingPage.Text = "Having";
            this.havingPage.Title = "Having";
            // 
            // sortingFrame
            // 
            this.sortingFrame.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sortingFrame.BackColor = System.Drawing.Color.Transparent;
            this.sortingFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sortingFrame.Location = new System.Drawing.Point(16, 16);
            this.sortingFrame.Name = "sortingFrame";
            this.sortingFrame.Size = new System.Drawing.Size(368, 118);
            this.sortingFrame.TabIndex = 0;
            // 
            // chartsFrame
            // 
            this.chartsFrame.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chartsFrame.BackColor = System.Drawing.SystemColors.ControlDark;
            this.chartsFrame.ChartSettings = null;
            this.chartsFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chartsFrame.Location = new System.Drawing.Point(16, 88);
            this.chartsFrame.Name = "chartsFrame";
            this.chartsFrame.Padding = new System.Windows.Forms.Padding(1);
            this.chartsFrame.Size = new System.Drawing.Size(368, 184);
            this.chartsFrame.TabIndex = 7;
            // 
            // filterFrame
            // 
            this.filterFrame.AllowedMembers = null;
            this.filterFrame.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.filterFrame.BackColor = System.Drawing.Color.Transparent;
            this.filterFrame.Filter = null;
            this.filterFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.filterFrame.Location = new System.Drawing.Point(16, 16);
            this.filterFrame.Name = "filterFrame";
            this.filterFrame.Schema = null;
            this.filterFrame.Size = new System.Drawing.Size(368, 256);
            this.filterFrame.TabIndex = 1;
            // 
            // havingFrame
            // 
            this.havingFrame.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.havingFrame.BackColor = System.Drawing.Color.Transparent;
            this.havingFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.havingFrame.Location = new System.Drawing.Point(16, 16);
            this.havingFrame.Name = "havingFrame";
            this.havingFrame.Size = new System.Drawing.Size(368, 129);
            this.havingFrame.TabIndex = 1;
            // 
            // AnalysisTemplateNodeWizalog
            // 
            this.ClientSize = new System.Drawing.Size(554, 390);
            this.Name = "AnalysisTemplateNodeWizalog";
            this.Text = "Template Node";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.buttonsPanel.ResumeLayout(false);
            this.generalPage.ResumeLayout(false);
            this.generalPage.PerformLayout();
            this.columnBorderPanel.ResumeLayout(false);
            this.columnBorderPanel.PerformLayout();
            this.advancedSpyBar.ResumeLayout(false);
            this.advancedSpyBar.PerformLayout();
            this.sortingPage.ResumeLayout(false);
            this.chartPage.ResumeLayout(false);
            this.chartPage.PerformLayout();
            this.filterPage.ResumeLayout(false);
            this.havingPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
