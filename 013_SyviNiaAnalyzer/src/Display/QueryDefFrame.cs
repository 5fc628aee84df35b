/*
 * Edits one analysis template node's query definition: its name, a grouping column picked as a
 * summary field with an optional alias (or a custom multi-column grouping), and a list of
 * aggregate columns. The host fills TemplateNode, Schema, the column collections, Summaries and
 * Wizalog before calling Restore and UpdateGeneralPage, and Commit writes the name and the group,
 * then aggregate, columns back to the node's QueryDef. ColumnElements turns a Column expression
 * into field, aggregate and alias parts and back again, and the shared Configuring flag mutes the
 * combo handler while code moves selections. After column edits the frame asks the wizalog to
 * refresh its having, chart and sort settings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using SyviNia.Analyzer.Properties;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Common.Queries;
using SyviNia.Controls;
using SyviNia.Reports;

namespace SyviNia.Analyzer.Display;

[Obsolete("This class has been superceded by the query editor in AnalysisTemplateNodeWizalog")]
public class QueryDefFrame : Frame
{
    private SyviNia.Controls.View columnsView;
    private Label labelName;
    private Label labelSummary;
    private Label labelColumns;
    public ComboBox summaryCombo;
    private Label labelAlias;
    private ComboBox aliasCombo;
    private Button customSummaryButton;
    private DefaultTextBox nameBox;
    private ViewColumn nameColumn;
    private ViewColumn aggTypeColumn;
    private BorderPanel columnBorderPanel;
    private SpyBar advancedSpyBar;
    private ToolStripButton Add;
    private ToolStripButton Edit;
    private ToolStripButton Delete;
    private ViewColumn fieldColumn;
    /// <summary>
    /// Node whose Name and QueryDef are read by Restore and overwritten by Commit.
    /// </summary>
    private AnalysisTemplateTreeNode templateNode;
    private Type schema;
    /// <summary>
    /// Grouping key columns; exactly one means the summary and alias combos describe it, more than
    /// one is shown as "(custom)".
    /// </summary>
    private ColumnCollection groupColumns;
    /// <summary>
    /// Aggregate columns listed in columnsView; the view's row index is the index into this
    /// collection.
    /// </summary>
    private ColumnCollection aggrColumns;
    /// <summary>
    /// Source of the summary combo's items and of friendly names for grouping fields.
    /// </summary>
    private FriendlyColumnCollection friendlyColumns;
    /// <summary>
    /// Used only to show friendly field names in the aggregate list.
    /// </summary>
    private FriendlyColumnCollection friendlyAggregateColumns;
    private Summaries summaries;
    private TemplateNodeWizalog wizalog;
    /// <summary>
    /// When true, summaryCombo_SelectedIndexChanged does nothing, so selections set by code do not
    /// rebuild groupColumns.
    /// </summary>
    private bool configuring;

    /// <summary>
    /// Builds the layout and wires events; aliasCombo shares summaryCombo's SelectedIndexChanged
    /// handler, so either combo rebuilds the grouping column.
    /// </summary>
    private void InitializeComponent()
    {
        StringFormat nameFormat = new StringFormat();
        StringFormat aggTypeFormat = new StringFormat();
        StringFormat fieldFormat = new StringFormat();
        columnsView = new SyviNia.Controls.View();
        nameColumn = new ViewColumn();
        aggTypeColumn = new ViewColumn();
        fieldColumn = new ViewColumn();
        labelName = new Label();
        labelSummary = new Label();
        labelColumns = new Label();
        summaryCombo = new ComboBox();
        labelAlias = new Label();
        aliasCombo = new ComboBox();
        customSummaryButton = new Button();
        nameBox = new DefaultTextBox();
        columnBorderPanel = new BorderPanel();
        advancedSpyBar = new SpyBar();
        Add = new ToolStripButton();
        Edit = new ToolStripButton();
        Delete = new ToolStripButton();
        columnBorderPanel.SuspendLayout();
        advancedSpyBar.SuspendLayout();
        SuspendLayout();
        //
        // columnsView
        //
        columnsView.BackColor = SystemColors.Window;
        columnsView.Columns.Add(nameColumn);
        columnsView.Columns.Add(aggTypeColumn);
        columnsView.Columns.Add(fieldColumn);
        columnsView.Dock = DockStyle.Fill;
        columnsView.LinkColor = SystemColors.HotTrack;
        columnsView.Location = new Point(1, 26);
        columnsView.Name = "columnsView";
        columnsView.PreviewTextColor = SystemColors.ControlDarkDark;
        columnsView.SelectedColor = SystemColors.Highlight;
        columnsView.SelectedIndex = -1;
        columnsView.SelectedTextColor = SystemColors.HighlightText;
        columnsView.ShowBorder = false;
        columnsView.ShowFooter = false;
        columnsView.Size = new Size(270, 145);
        columnsView.TabIndex = 29;
        columnsView.DoubleClick += new EventHandler(columnsView_DoubleClick);
        columnsView.NeedData += new ViewNeedDataEventHandler(columnsView_NeedData);
        columnsView.SelectionChanged += new ViewSelectionChangedEventHandler(columnsView_SelectionChanged);
        //
        // nameColumn
        //
        nameColumn.ID = "Name";
        nameColumn.Text = "Name";
        nameFormat.Alignment = StringAlignment.Near;
        nameFormat.FormatFlags = StringFormatFlags.NoWrap;
        nameFormat.HotkeyPrefix = HotkeyPrefix.None;
        nameFormat.LineAlignment = StringAlignment.Center;
        nameFormat.Trimming = StringTrimming.EllipsisCharacter;
        nameColumn.TextFormat = nameFormat;
        nameColumn.Width = 90;
        //
        // aggTypeColumn
        //
        aggTypeColumn.ID = "Aggregate";
        aggTypeColumn.Text = "Aggregate";
        aggTypeFormat.Alignment = StringAlignment.Near;
        aggTypeFormat.FormatFlags = StringFormatFlags.NoWrap;
        aggTypeFormat.HotkeyPrefix = HotkeyPrefix.None;
        aggTypeFormat.LineAlignment = StringAlignment.Center;
        aggTypeFormat.Trimming = StringTrimming.EllipsisCharacter;
        aggTypeColumn.TextFormat = aggTypeFormat;
        aggTypeColumn.Width = 70;
        //
        // fieldColumn
        //
        fieldColumn.ID = "Field";
        fieldColumn.Text = "Field";
        fieldFormat.Alignment = StringAlignment.Near;
        fieldFormat.FormatFlags = StringFormatFlags.NoWrap;
        fieldFormat.HotkeyPrefix = HotkeyPrefix.None;
        fieldFormat.LineAlignment = StringAlignment.Center;
        fieldFormat.Trimming = StringTrimming.EllipsisCharacter;
        fieldColumn.TextFormat = fieldFormat;
        fieldColumn.Width = 94;
        //
        // labelName
        //
        labelName.Location = new Point(8, 8);
        labelName.Name = "labelName";
        labelName.Size = new Size(112, 21);
        labelName.TabIndex = 20;
        labelName.Text = "Name";
        labelName.TextAlign = ContentAlignment.MiddleLeft;
        //
        // labelSummary
        //
        labelSummary.Location = new Point(8, 40);
        labelSummary.Name = "labelSummary";
        labelSummary.Size = new Size(112, 21);
        labelSummary.TabIndex = 22;
        labelSummary.Text = "Summary";
        labelSummary.TextAlign = ContentAlignment.MiddleLeft;
        //
        // labelColumns
        //
        labelColumns.Location = new Point(8, 104);
        labelColumns.Name = "labelColumns";
        labelColumns.Size = new Size(112, 21);
        labelColumns.TabIndex = 27;
        labelColumns.Text = "Columns";
        labelColumns.TextAlign = ContentAlignment.MiddleLeft;
        //
        // summaryCombo
        //
        summaryCombo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        summaryCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        summaryCombo.Location = new Point(120, 40);
        summaryCombo.MaxDropDownItems = 20;
        summaryCombo.Name = "summaryCombo";
        summaryCombo.Size = new Size(248, 21);
        summaryCombo.TabIndex = 23;
        summaryCombo.SelectedIndexChanged += new EventHandler(summaryCombo_SelectedIndexChanged);
        //
        // labelAlias
        //
        labelAlias.Location = new Point(8, 72);
        labelAlias.Name = "labelAlias";
        labelAlias.Size = new Size(112, 21);
        labelAlias.TabIndex = 25;
        labelAlias.Text = "Alias";
        labelAlias.TextAlign = ContentAlignment.MiddleLeft;
        //
        // aliasCombo
        //
        aliasCombo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        aliasCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        aliasCombo.Enabled = false;
        aliasCombo.Items.AddRange(new object[] { "(no alias)" });
        aliasCombo.Location = new Point(120, 72);
        aliasCombo.MaxDropDownItems = 20;
        aliasCombo.Name = "aliasCombo";
        aliasCombo.Size = new Size(272, 21);
        aliasCombo.TabIndex = 26;
        aliasCombo.SelectedIndexChanged += new EventHandler(summaryCombo_SelectedIndexChanged);
        //
        // customSummaryButton
        //
        customSummaryButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        customSummaryButton.FlatStyle = FlatStyle.System;
        customSummaryButton.Location = new Point(368, 40);
        customSummaryButton.Name = "customSummaryButton";
        customSummaryButton.Size = new Size(21, 22);
        customSummaryButton.TabIndex = 24;
        customSummaryButton.Text = "...";
        customSummaryButton.Click += new EventHandler(customSummaryButton_Click);
        //
        // nameBox
        //
        nameBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        nameBox.Location = new Point(120, 8);
        nameBox.Name = "nameBox";
        nameBox.Size = new Size(272, 20);
        nameBox.TabIndex = 21;
        nameBox.NeedSetDefault += new NeedSetDefaultEventHandler(nameBox_NeedSetDefault);
        //
        // columnBorderPanel
        //
        columnBorderPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        columnBorderPanel.BorderColor = SystemColors.ControlDark;
        columnBorderPanel.Controls.Add(columnsView);
        columnBorderPanel.Controls.Add(advancedSpyBar);
        columnBorderPanel.Location = new Point(120, 104);
        columnBorderPanel.Name = "columnBorderPanel";
        columnBorderPanel.Padding = new Padding(1);
        columnBorderPanel.Size = new Size(272, 172);
        columnBorderPanel.TabIndex = 30;
        //
        // advancedSpyBar
        //
        advancedSpyBar.GripStyle = ToolStripGripStyle.Hidden;
        advancedSpyBar.Items.AddRange(new ToolStripItem[] { Add, Edit, Delete });
        advancedSpyBar.Location = new Point(1, 1);
        advancedSpyBar.Name = "advancedSpyBar";
        advancedSpyBar.Size = new Size(270, 25);
        advancedSpyBar.TabIndex = 32;
        advancedSpyBar.Text = "spyBar1";
        advancedSpyBar.ItemClicked += new ToolStripItemClickedEventHandler(advancedSpyBar_ItemClicked);
        //
        // Add
        //
        Add.Image = Properties.Resources.New;
        Add.ImageTransparentColor = Color.Magenta;
        Add.Name = "Add";
        Add.Size = new Size(46, 22);
        Add.Tag = "1";
        Add.Text = "Add";
        //
        // Edit
        //
        Edit.Image = Properties.Resources.Edit;
        Edit.ImageTransparentColor = Color.Magenta;
        Edit.Name = "Edit";
        Edit.Size = new Size(45, 22);
        Edit.Tag = "1";
        Edit.Text = "Edit";
        //
        // Delete
        //
        Delete.Image = Properties.Resources.Delete;
        Delete.ImageTransparentColor = Color.Magenta;
        Delete.Name = "Delete";
        Delete.Size = new Size(58, 22);
        Delete.Tag = "1";
        Delete.Text = "Delete";
        //
        // QueryDefFrame
        //
        AutoScaleDimensions = new SizeF(6f, 13f);
        Controls.Add(columnBorderPanel);
        Controls.Add(labelName);
        Controls.Add(labelSummary);
        Controls.Add(labelColumns);
        Controls.Add(summaryCombo);
        Controls.Add(labelAlias);
        Controls.Add(aliasCombo);
        Controls.Add(customSummaryButton);
        Controls.Add(nameBox);
        Name = "QueryDefFrame";
        Size = new Size(400, 288);
        columnBorderPanel.ResumeLayout(false);
        columnBorderPanel.PerformLayout();
        advancedSpyBar.ResumeLayout(false);
        advancedSpyBar.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    public AnalysisTemplateTreeNode TemplateNode
    {
        get { return templateNode; }
        set { templateNode = value; }
    }

    public Type Schema
    {
        get { return schema; }
        set { schema = value; }
    }

    public ColumnCollection GroupColumns
    {
        get { return groupColumns; }
        set { groupColumns = value; }
    }

    public ColumnCollection AggrColumns
    {
        get { return aggrColumns; }
        set { aggrColumns = value; }
    }

    public FriendlyColumnCollection FriendlyColumns
    {
        get { return friendlyColumns; }
        set { friendlyColumns = value; }
    }

    public FriendlyColumnCollection FriendlyAggregateColumns
    {
        get { return friendlyAggregateColumns; }
        set { friendlyAggregateColumns = value; }
    }

    public Summaries Summaries
    {
        get { return summaries; }
        set { summaries = value; }
    }

    public TemplateNodeWizalog Wizalog
    {
        get { return wizalog; }
        set { wizalog = value; }
    }

    public bool Configuring
    {
        get { return configuring; }
        set { configuring = value; }
    }

    public QueryDefFrame()
    {
        InitializeComponent();
        // Toolbar icons, when available, replace the designer's resource images on the buttons and
        // rows.
        if (Icons.Toolbar != null)
        {
            columnsView.Images = Icons.Toolbar.ImageList;
            advancedSpyBar.Items["Add"].Image = Icons.Toolbar.GetImage("New");
            advancedSpyBar.Items["Edit"].Image = Icons.Toolbar.GetImage("Edit");
            advancedSpyBar.Items["Delete"].Image = Icons.Toolbar.GetImage("Delete");
        }

        // SelectedIndex starts at -1, so Edit and Delete begin disabled.
        UpdateButtonState();
    }

    public void Restore()
    {
        // A null or empty stored name leaves the box as it is, letting the default-name logic fill
        // it.
        if (templateNode.Name != null && templateNode.Name.Length > 0)
            nameBox.Text = templateNode.Name;

        // A node with no parent is read-only here; DoValidate skips the same node, so it cannot
        // fail validation.
        if (templateNode.Parent == null)
        {
            nameBox.Enabled = false;
            summaryCombo.Enabled = false;
            aliasCombo.Enabled = false;
            columnsView.Enabled = false;
            advancedSpyBar.Enabled = false;
            customSummaryButton.Enabled = false;
        }
    }

    /// <summary>
    /// Rewrites the QueryDef's columns wholesale: cleared, then group columns added ahead of
    /// aggregate columns.
    /// </summary>
    public void Commit()
    {
        templateNode.Name = nameBox.Text;

        // Remove all columns
        // ------------------
        templateNode.QueryDef.Columns.Clear();

        // Commit Columns
        // --------------
        templateNode.QueryDef.Columns.Add(groupColumns);
        templateNode.QueryDef.Columns.Add(aggrColumns);
    }

    public void UpdateButtonState()
    {
        // Add stays enabled always; Edit and Delete need a selected row because they index
        // aggrColumns with it.
        advancedSpyBar.Items["Edit"].Enabled = columnsView.SelectedIndex != -1;
        advancedSpyBar.Items["Delete"].Enabled = columnsView.SelectedIndex != -1;
    }

    public void UpdateColumnView()
    {
        // The view asks for rows through NeedData, so setting Count is what redraws the list after
        // a change.
        columnsView.Count = aggrColumns.Count;
    }

    public void UpdateGroupColumns()
    {
        // Remove all the group columns
        groupColumns.Clear();

        // Add the values choosen on the GUI
        Column col = ColumnElements.GetColumnRepresentingThisUIState(
            summaryCombo,
            aliasCombo,
            friendlyColumns);
        // The collection is left holding exactly one column built from the current combo
        // selections.
        groupColumns.Add(col);
    }

    public void UpdateGeneralPage()
    {
        // Use the single grouping column to select an appropriate
        // summaries and alias in the combo boxes
        // -------------------------------------------------------
        if (groupColumns.Count > 0)
        {
            // With one key the combos can show it, so they are refilled and matched to that
            // column.
            if (groupColumns.Count == 1)
            {
                // Fill in the summary options appropriate
                // for this template
                // ---------------------------------------
                summaryCombo.Items.Clear();
                foreach (FriendlyColumn friend in friendlyColumns)
                    summaryCombo.Items.Add(friend);

                // Enable controls
                summaryCombo.Enabled = true;
                aliasCombo.Enabled = true;

                // Select the items that would make the query definition
                ColumnElements.SelectSummaryAndAlias(
                    groupColumns[0],
                    summaryCombo,
                    aliasCombo,
                    this);
            }
            else if (groupColumns.Count > 1)
            {
                // Several keys cannot be expressed by one summary and alias, so a single
                // "(custom)" placeholder is shown.
                summaryCombo.Items.Clear();
                summaryCombo.Items.Add("(custom)");
                // Selecting the placeholder under the flag stops the handler from replacing the
                // custom keys with one column.
                configuring = true;
                summaryCombo.SelectedIndex = 0;
                configuring = false;

                // Disallow specifying aliases for custom grouping
                summaryCombo.Enabled = false;
                aliasCombo.Items.Clear();
                aliasCombo.Enabled = false;
            }
        }
    }

    public void DoValidate(ValidateEventArgs e)
    {
        // Rules apply only to nodes with a parent, matching Restore's read-only handling of the
        // root.
        if (templateNode.Parent != null)
        {
            if (nameBox.Text.Trim().Length == 0)
                e.Append("You must enter a name.");
            if (summaryCombo.SelectedIndex == -1)
                e.Append("You must select a summary.");
        }
    }

    private void advancedToolsAdd()
    {
        // The dialog edits this column in place; it joins aggrColumns only if the dialog returns
        // true.
        Column column = new Column("");

        QueryAggregateDialog aggregateDialog = new QueryAggregateDialog();
        aggregateDialog.Schema = schema;
        aggregateDialog.Column = column;
        if (aggregateDialog.Execute(this))
        {
            aggrColumns.Add(column);

            UpdateColumnView();

            wizalog.UpdateHavingColumns();
            wizalog.UpdateChartSettings();
            wizalog.UpdateSortColumnCombo();
        }
    }

    private void advancedToolsEdit()
    {
        QueryAggregateDialog aggregateDialog = new QueryAggregateDialog();
        aggregateDialog.Schema = schema;
        // The selected column is passed itself, so the dialog's changes land in aggrColumns
        // without a copy step.
        aggregateDialog.Column = aggrColumns[columnsView.SelectedIndex];
        if (aggregateDialog.Execute(this))
        {
            UpdateColumnView();

            wizalog.UpdateChartSettings();
            wizalog.UpdateSortColumnCombo();
        }
        // Having columns are refreshed whether or not the dialog was accepted.
        wizalog.UpdateHavingColumns();
    }

    private void advancedToolsDelete()
    {
        if (MessageBox.Show(
            "Are you sure you want to delete the selected column?", "Confirm",
            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
        {
            // Removal uses the view's selection, which UpdateButtonState keeps valid while Delete
            // is enabled.
            aggrColumns.RemoveAt(columnsView.SelectedIndex);

            UpdateColumnView();

            wizalog.UpdateHavingColumns();
            wizalog.UpdateChartSettings();
            wizalog.UpdateSortColumnCombo();
        }
    }

    #region [ Event Handler ]

    private void columnsView_NeedData(object sender, ViewNeedDataEventArgs e)
    {
        // Decode the actual expression which may contain
        // Alias() functions and column names. The column
        // names within these functions must be converted
        // into a friendly display format.
        // ------------------------------------------------
        e.Item[0] = aggrColumns[e.Index].Display;
        // Cells follow the column order set in InitializeComponent: Name, Aggregate, Field.
        e.Item[1] = aggrColumns[e.Index].Aggregate.ToString();
        e.Item[2] = ColumnElements.GetFieldName(
            aggrColumns[e.Index].Expression,
            friendlyAggregateColumns);
        // When no friendly name maps to the expression, the raw expression is shown instead of an
        // empty cell.
        if (e.Item[2] == "")
        {
            e.Item[2] = aggrColumns[e.Index].Expression;
        }
        if (Icons.Toolbar != null)
            e.Item.Image = Icons.Toolbar["PageGraph"];
    }

    private void columnsView_DoubleClick(object sender, EventArgs e)
    {
        // Double-clicking empty space leaves SelectedIndex at -1, so nothing is edited.
        if (columnsView.SelectedIndex != -1)
            advancedToolsEdit();
    }

    private void columnsView_SelectionChanged(object sender, ViewSelectionChangedEventArgs e)
    {
        UpdateButtonState();
    }

    private void customSummaryButton_Click(object sender, EventArgs e)
    {
        CustomQueryKeyDialog customQueryKeyDialog = new CustomQueryKeyDialog();
        customQueryKeyDialog.Schema = schema;
        customQueryKeyDialog.Summaries = summaries;
        // The dialog receives groupColumns itself and may replace it with several keys, which
        // UpdateGeneralPage then shows as "(custom)".
        customQueryKeyDialog.Keys = groupColumns;

        if (customQueryKeyDialog.Execute())
        {
            UpdateGeneralPage();
            wizalog.UpdateSortColumnCombo();
        }
        wizalog.UpdateHavingColumns();
    }

    private void summaryCombo_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Runs for both combos; the first rebuild takes the user's pick, after which
        // UpdateGeneralPage refills and reselects both combos.
        if (!configuring)
        {
            UpdateGroupColumns();
            UpdateGeneralPage();
            // Rebuilt once the alias list has been refilled for the selected summary.
            UpdateGroupColumns();
            wizalog.UpdateSortColumnCombo();
            wizalog.UpdateHavingColumns();

            // Asks nameBox to apply its default, computed by nameBox_NeedSetDefault.
            nameBox.OnSetDefault();
        }
    }

    private void nameBox_NeedSetDefault(object sender, NeedSetDefaultEventArgs e)
    {
        // Example: summary "Country" with alias "Region" gives "Country (Region)"; with "(no
        // alias)" it stays "Country".
        e.DefaultText = summaryCombo.Text;
        if (aliasCombo.Text != "(no alias)")
            e.DefaultText = e.DefaultText + " (" + aliasCombo.Text + ")";
    }

    private void advancedSpyBar_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
        // Dispatch goes by item Name, which InitializeComponent sets to "Add", "Edit" and
        // "Delete".
        switch (e.ClickedItem.Name)
        {
            case "Add":
                advancedToolsAdd();
                break;
            case "Edit":
                advancedToolsEdit();
                break;
            case "Delete":
                advancedToolsDelete();
                break;
        }
    }

    #endregion
}

/// <summary>
/// Holds the essential column elements: Field, Aggregate and Alias
/// after having parsed down a column expression
/// </summary>
internal class ColumnElements
{
    /// <summary>
    /// Empty means no alias; after parsing a Column that has no Alias() wrapper it stays null.
    /// </summary>
    private string aliasName;
    private string fieldExpression;
    private string fieldDisplay;
    private string displayName;
    private Aggregate aggregate;

    public string AliasName
    {
        get { return aliasName; }
        set { aliasName = value; }
    }

    public string FieldExpression
    {
        get { return fieldExpression; }
        set { fieldExpression = value; }
    }

    public string FieldDisplay
    {
        get { return fieldDisplay; }
    }

    public string DisplayName
    {
        get { return displayName; }
        set { displayName = value; }
    }

    /// <summary>
    /// With alias East and field [Region] the result is Alias("East", [Region]), quotes in the
    /// alias being escaped; without an alias it is just the field expression.
    /// </summary>
    public string SummaryExpression
    {
        get
        {
            string expr = fieldExpression;
            if (aliasName != "")
                expr = "Alias(\"" + Function.Escape(aliasName, "\"") + "\", " + fieldExpression + ")";
            return expr;
        }
    }

    public Aggregate Aggregate
    {
        get { return aggregate; }
        set { aggregate = value; }
    }

    private ColumnElements(string aliasName, string fieldExpression, string fieldDisplay, string displayName, Aggregate aggregate)
    {
        this.aliasName = aliasName;
        this.fieldExpression = fieldExpression;
        this.fieldDisplay = fieldDisplay;
        this.displayName = displayName;
        this.aggregate = aggregate;
    }

    private ColumnElements()
        : this("", "", "", "", Aggregate.None)
    {
    }

    /// <summary>
    /// Parses an existing column: an Alias() expression is split into alias name and inner field,
    /// anything else is taken whole as the field.
    /// </summary>
    internal ColumnElements(Column queryColumn, FriendlyColumnCollection friendlyCols)
    {
        displayName = queryColumn.Display;
        aggregate = queryColumn.Aggregate;

        if (FunctionParser.IsExpressionAlias(queryColumn.Expression))
            FunctionParser.ExtractAlias(queryColumn.Expression, out aliasName, out fieldExpression);
        else
            fieldExpression = queryColumn.Expression;

        fieldDisplay = friendlyCols.DisplayNameForThisExpr(fieldExpression);
    }

    /// <summary>
    /// Reads the combos; the summary's selected item must be a FriendlyColumn, which the cast
    /// requires.
    /// </summary>
    internal ColumnElements(ComboBox summaryCombo, ComboBox aliasCombo, FriendlyColumnCollection friendlyCols)
    {
        Column para = ((FriendlyColumn) summaryCombo.SelectedItem).Column;

        fieldExpression = para.Expression;
        fieldDisplay = friendlyCols.DisplayNameForThisExpr(fieldExpression);
        // Grouping columns built from the combos always carry no aggregate.
        aggregate = Aggregate.None;

        if (aliasCombo.SelectedIndex == -1)
        {
            aliasName = "";
            displayName = para.Display;
        }
        else
        {
            aliasName = (string) aliasCombo.SelectedItem;
            // "(no alias)" is the alias combo's first entry and maps to an empty alias.
            if (aliasName == "(no alias)")
            {
                aliasName = "";
                displayName = para.Display;
            }
            else
            {
                displayName = para.Display + " (" + aliasName + ")";
            }
        }
    }

    /// <summary>
    /// Reduces an expression to its field and returns that field's friendly name: "*" is kept,
    /// Alias("East", [Region]) gives [Region], a bare field Region becomes [Region], any other
    /// function is looked up whole.
    /// </summary>
    public static string GetFieldName(string expression, FriendlyColumnCollection friendlyCols)
    {
        if (expression == "*")
            return expression;
        else
        {
            string expr = "";

            object o = FunctionParser.Parse(expression);
            CupFunction cupFunction = o is CupFunction ? (CupFunction) o : null;
            if (cupFunction != null)
            {
                if (cupFunction.Name.CompareTo("Alias") == 0)
                {
                    CupRange range = (CupRange) cupFunction;
                    // Index 1 is the Alias() call's second argument, the field expression.
                    expr = range[1].ToString();
                }
                else
                    expr = expression;
            }
            else
            {
                CupField cupField = o is CupField ? (CupField) o : null;
                if (cupField != null)
                {
                    expr = "[" + cupField.Name + "]";
                }
            }

            return friendlyCols.DisplayNameForThisExpr(expr);
        }
    }

    public string GetDefaultDisplayName(FriendlyColumnCollection friendlyCols)
    {
        string displayName = friendlyCols.DisplayNameForThisExpr(fieldExpression);
        if (aliasName != "")
            return displayName + " (" + aliasName + ")";

        return displayName;
    }

    /// <summary>
    /// Turns the current combo selections into a Column whose display name is the friendly field
    /// name plus " (alias)" when one is chosen.
    /// </summary>
    public static Column GetColumnRepresentingThisUIState(
        ComboBox summaryCombo,
        ComboBox aliasCombo,
        FriendlyColumnCollection friendlyCols)
    {
        ColumnElements elem = new ColumnElements(summaryCombo, aliasCombo, friendlyCols);
        return new Column(elem.SummaryExpression, elem.GetDefaultDisplayName(friendlyCols), elem.Aggregate);
    }

    /// <summary>
    /// Reverse of GetColumnRepresentingThisUIState: finds the combo entries that would rebuild the
    /// given column, falling back to index 0 in each combo.
    /// </summary>
    public static void SelectSummaryAndAlias(
        Column column,
        ComboBox summaryCombo,
        ComboBox aliasCombo,
        QueryDefFrame frame)
    {
        // Parse the column
        ColumnElements query = new ColumnElements(column, frame.FriendlyColumns);

        // Select the field
        int summaryIndex = -1;
        int alias = -1;

        FriendlyColumn friend =
            new FriendlyColumn(new Column(query.FieldExpression, query.FieldDisplay, query.Aggregate));
        summaryIndex = summaryCombo.Items.IndexOf(friend);
        if (summaryIndex == -1)
            summaryIndex = 0;

        // Disable configuration setting
        frame.Configuring = true;

        // Select item
        summaryCombo.SelectedIndex = summaryIndex;

        // Fill in the Alias options appropriate
        // for this page
        aliasCombo.Items.Clear();
        aliasCombo.Items.Add("(no alias)");

        // Example: "Country (Region)" is cut at " (" to "Country" for the alias lookup.
        string summaryName = query.DisplayName;

        // Strip the alias part ( )
        int pos = summaryName.IndexOf(" (");
        if (pos != -1)
            summaryName = summaryName.Substring(0, pos);


        // The alias list depends on the chosen summary, so it is rebuilt before an alias can be
        // selected.
        Alias[] aliases = Analyzer.Aliases.FindForSummary(frame.Schema, summaryName, query.fieldExpression);
        foreach (Alias al in aliases)
            aliasCombo.Items.Add(al.Name);

        // Select the alias
        if (query.aliasName != null)
        {
            // An alias no longer offered for this summary falls back to "(no alias)" at index 0.
            alias = aliasCombo.Items.IndexOf(query.AliasName);
            if (alias == -1)
                alias = 0;
        }
        else
            alias = 0;

        aliasCombo.SelectedIndex = alias;

        // Enable GUI event
        frame.Configuring = false;
    }
}
