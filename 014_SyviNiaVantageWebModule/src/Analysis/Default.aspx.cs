/*
 * Serves a page for browsing an analysis as a tree of levels and tables, showing the selected node
 * in a grid and chart, and drilling deeper. Page_Load opens the analysis named by the id query
 * parameter only when it differs from the active one. It keeps the analysis, its tree state, the
 * shown data adapter and the alias choice in session, so later postbacks reuse them.
 * OnLoadComplete runs after the click and selection handlers; it refills the filter bar and tree
 * and binds the selected node's data. A click on a table row builds a deeper AnalysisPath and
 * queues a drill task, while the Go button queues a task that creates a new analysis from a schema
 * or template over the chosen dates.
 */
namespace SyviNia.Vantage.WebModule.Analysis
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Text;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using SyviNia.Common;
    using SyviNia.Common.Queries;
    using SyviNia.Library;
    using SyviNia.Loader;
    using SyviNia.Reports;
    using SyviNia.Vantage.WebModule.Code;
    using SyviNia.Vantage.WebModule.Controls;
    using TreeNode = System.Web.UI.WebControls.TreeNode;

    /// <summary>
    /// Provides examination of a drillable analysis.
    /// </summary>
    public class Default : Page
    {
        protected DropDownList templateDropdown;

        protected Button goFilterButton;

        protected Panel analysisPanel;
        protected TreeView analysisTree;

        protected Panel aliasButtonPanel;
        protected HtmlImage Img1;

        protected Label Label2;

        protected RadioButtonList aliasesList;

        protected Label analysisViewTitleLabel;
        protected Label analysisViewSubTitleLabel;

        /// <summary>
        /// Chart beside the grid; it is cleared for a root or level selection and built from the
        /// displayed table for a table selection.
        /// </summary>
        protected WebChart dataChart;
        /// <summary>
        /// Grid for the selected node's data; its toolbar carries the alias menu, and its custom
        /// tool callback is DataViewCustomTool.
        /// </summary>
        protected WebView dataView;

        protected Panel errorPanel;
        protected Image Image1;
        protected Label errorLabel;
        protected Button errorOkButton;

        protected Panel emptyPanel;
        protected Label emptyLabel;

        /// <summary>
        /// Opens the analysis only when the id differs from the GUID of the one held in session;
        /// for the same id, nothing here reloads it and OnLoadComplete works from session state.
        /// Any failure leaves ActiveAnalysis null and shows the error panel, which makes
        /// OnLoadComplete skip binding.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // When the shared check fails the page stops here, so nothing below runs, including
            // the custom tool hookup.
            if (!VantageWeb.EnsureAll(this,"Analysis",true))
                return;

            LoginInfo login = (LoginInfo)this.Session["Login"];

            // Handle custom callbacks
            dataView.UseCustomTool = DataViewCustomTool;

            // The id must be GUID text, since new Guid throws on anything else; a GUID the store
            // does not know gives null details, which are handled below.
            if (this.Request.Params["id"] != null)
            {
                // Get the analysis requested
                WebAnalysis details = VantageWeb.Analyses[new Guid(this.Request.Params["id"])];

                // Deal with the page title
                AnalysisRoot analysis = null;
                if (details != null)
                    this.Title = VantageWeb.Localize("Analysis.ViewTitle") + " - " + details.Name;
                else
                    this.Title = VantageWeb.Localize("Analysis.ViewTitle");

                this.errorPanel.Visible = false;
                // Reopening happens only when no analysis is active or the active one has another
                // GUID, so the tree state and drilled levels survive postbacks for the same id.
                if (this.Session["ActiveAnalysis"] == null || !((WebAnalysis)this.Session["ActiveAnalysis"]).Guid.Equals(new Guid(this.Request.Params["id"])))
                {
                    // Cleared first so that any failure below leaves no stale analysis for
                    // OnLoadComplete to bind.
                    this.Session["ActiveAnalysis"] = null;
                    if (details != null)
                    {
                        // Admins skip the check; anyone else needs access through the analysis's
                        // attribution, with WebAnalyses.DefaultAccess as the fallback.
                        if (login.IsAdmin || VantageWeb.HasAccess(login.User, details.Attribution, WebAnalyses.DefaultAccess))
                        {
                            analysis = VantageWeb.Analyses.Open(details.Guid);
                            if (analysis != null)
                            {
                                this.analysisPanel.Visible = true;
                                this.errorPanel.Visible = false;

                                this.Title = VantageWeb.Localize("Analysis.ViewTitle") + " - " + details.Name;
                                // These session entries are the state the rest of the page shares:
                                // the details checked against id on each load, the opened root,
                                // the alias choice reset to none, and the tree state that maps
                                // node GUIDs to the root, levels and tables.
                                this.Session["ActiveAnalysis"] = details;
                                this.Session["ActiveAnalysisData"] = analysis;
                                this.Session["ActiveAnalysisAliasView"] = "_noalias";
                                this.ActiveAnalysisState = new AnalysisState(details, analysis);

                                // The tree is built here and built again by OnLoadComplete later
                                // in the same request.
                                this.RebuildTree();
                            }
                            else
                            {
                                // Unable to load analysis.
                                this.ShowError(VantageWeb.Localize("Analysis.AnalysisUnloadable"));
                            }
                        }
                        else
                        {
                            // No access.
                            this.ShowError(VantageWeb.Localize("Analysis.Denied"));
                        }
                    }
                    else
                    {
                        // Analysis does not exist.
                        this.ShowError(VantageWeb.Localize("Analysis.AnalysisDoesNotExist"));
                    }
                }
            }
        }

        /// <summary>
        /// Fills the source dropdown with one entry per schema the login can see, then one per
        /// template whose schema is among those, and reselects the stored AnalysisSource. Item
        /// values carry the schema: and template: prefixes that goFilterButton_Click splits off.
        /// </summary>
        private void PopulateFilterBar(LoginInfo login)
        {
            DateTime minDate = DateTime.MaxValue;
            DateTime maxDate = DateTime.MinValue;

            List<TemplateID> templates = new List<TemplateID>();
            Type[] schemas = VantageWeb.Storages.GetAllSchemas(login, out minDate, out maxDate);

            this.templateDropdown.Items.Clear();
            foreach (Type schemaType in schemas)
                this.templateDropdown.Items.Add(new ListItem("Schema - " + Info.GetSchemaName(schemaType), "schema:" + XmlSupport.GetTypeString(schemaType)));
            // A template qualifies only when its Schema is exactly one of the returned types;
            // templates with no schema are left out.
            foreach (AnalysisTemplate template in VantageWeb.Templates.analysisTemplates)
            {
                if (template.Schema != null)
                {
                    foreach (Type schemaType in schemas)
                    {
                        if (template.Schema == schemaType)
                        {
                            // Templates are gathered by ID, so several templates with the same ID
                            // give a single entry.
                            if (!templates.Contains(template.ID))
                                templates.Add(template.ID);
                            break;
                        }
                    }
                }
            }

            // Template entries are sorted by display name, e.g. Traffic and Errors come out as
            // Errors then Traffic, and they follow all schema entries.
            templates.Sort(delegate (TemplateID a, TemplateID b)
            {
                return a.DisplayName.CompareTo(b.DisplayName);
            });

            // The item value keeps only the family, which goFilterButton_Click matches against
            // each template's ID.Family.
            foreach (TemplateID template in templates.ToArray())
                this.templateDropdown.Items.Add(new ListItem("Template - " + template.DisplayName, "template:" + template.Family));

            // When the stored source matches no item, the selection is left as the refill set it.
            ListItem configuredItem = this.templateDropdown.Items.FindByValue(this.AnalysisSource);
            if (configuredItem != null) this.templateDropdown.SelectedIndex = this.templateDropdown.Items.IndexOf(configuredItem);
        }

        /// <summary>
        /// Runs after Page_Load and the postback event handlers, so the tree selection, alias
        /// choice and post-drill path those handlers set are already in place when the grid and
        /// chart are bound.
        /// </summary>
        protected override void OnLoadComplete(EventArgs e)
        {
            base.OnLoadComplete(e);

            LoginInfo login = (LoginInfo)this.Session["Login"];
            // The filter bar is refilled on every request, postback or not.
            this.PopulateFilterBar(login);

            // RebuildTree keeps the selected node by its value path, so a node selected by a click
            // handler earlier in this request stays selected.
            this.RebuildTree();

            // Binding is skipped when Page_Load showed an error or no analysis is active.
            if (!this.errorPanel.Visible && this.Session["ActiveAnalysis"] != null)
            {
                this.analysisPanel.Visible = true;
                this.errorPanel.Visible = false;

                AnalysisState activeState = this.ActiveAnalysisState;
                // Set by dataView_LinkClicked when a drill task is queued; it is used once to
                // select the new level's node and then cleared, even when that node is not in the
                // tree yet.
                if (this.Session["AnalysisPostDrillPath"] != null)
                {
                    AnalysisPath path = (AnalysisPath)this.Session["AnalysisPostDrillPath"];
                    TreeNode node = this.GetNodeBy(path);
                    if (node != null)
                    {
                        node.Select();
                        // Expanding each ancestor up to the root makes the selected node visible.
                        while (node != null)
                        {
                            node.Expand();
                            node = node.Parent;
                        }
                    }
                    this.Session["AnalysisPostDrillPath"] = null;
                }

                if (this.analysisTree.SelectedNode != null && activeState != null)
                {
                    // Node values are the state node GUIDs set in BuildNodes, so the state indexer
                    // turns the selection back into a root, level or table.
                    string guid = this.analysisTree.SelectedNode.Value;
                    object o = activeState[guid];
                    // Clear the "selected view".
                    if ((string)(this.Session["ActiveAnalysisViewGuid"] ?? "") != guid)
                        this.dataView.Reset();
                    // Remembering the GUID makes the dataView.Reset above run only when the
                    // selection changes.
                    this.Session["ActiveAnalysisViewGuid"] = guid;

                    // A root stands for its RootTables level, so both cases show the same kind of
                    // summary.
                    if (o is AnalysisLevel || o is AnalysisRoot)
                    {
                        // If we've selected a root or level item on the tree, summarise the tables at that level.

                        AnalysisLevel level = ((o is AnalysisRoot) ? ((AnalysisRoot)o).RootTables : ((AnalysisLevel)o));

                        // We can't use aliases for the summary table (there's no defined key columns... yet)
                        this.aliasesList.Visible = false;
                        this.aliasButtonPanel.Visible = false;

                        // Provide the view title determined by the level name...
                        this.analysisViewTitleLabel.Text = level.Path.Name;
                        this.analysisViewSubTitleLabel.Text = level.Path.ToString();

                        // Put the generated data table into a web table
                        WebTable webTable = new WebTable(level.View);

                        // Attach to the view
                        this.Adapter = new WebViewDataAdapter
                        (
                            this.dataView,
                            webTable,
                            SyviNia.Vantage.WebModule.Controls.WebViewDataAdapter.Options.NoFooter | SyviNia.Vantage.WebModule.Controls.WebViewDataAdapter.Options.Autolink,
                            webTable.Definition
                        );

                        // Summary views get no chart.
                        this.dataChart.ChartData = null;
                    }
                    else if (o is AnalysisTable)
                    {
                        // A table node's parent is a level or the root; that level gives the
                        // subtitle path and decides whether aliases are offered.
                        object po = activeState[this.analysisTree.SelectedNode.Parent.Value];
                        AnalysisLevel levelO = null;
                        if (po is AnalysisLevel)
                        {
                            levelO = (AnalysisLevel)po;
                        }
                        else if (po is AnalysisRoot)
                        {
                            levelO = ((AnalysisRoot)po).RootTables;
                        }

                        this.analysisViewTitleLabel.Text = ((AnalysisTable)o).Name;
                        this.analysisViewSubTitleLabel.Text = levelO.Path.ToString() + "/" + ((AnalysisTable)o).Name;

                        System.Data.DataView view = ((AnalysisTable)o).View;
                        // Only a view with no sort yet gets a default, so a sort already set on
                        // the table's view in session state is kept.
                        if (view.Sort == "")
                        {
                            if (view.Table is SyviNia.Common.Queries.QueryDataTable)
                            {
                                SyviNia.Common.Queries.QueryDataTable queryDataTable = (SyviNia.Common.Queries.QueryDataTable)view.Table;
                                // Definition columns and table columns are matched by index; the
                                // first column with an aggregate sorts descending, e.g. columns
                                // Host and Hits with Hits aggregated give Hits DESC. With no
                                // aggregate column the sort stays empty.
                                for (int summaryIndex = 0; summaryIndex < queryDataTable.Definition.Columns.Count; summaryIndex++)
                                {
                                    if (queryDataTable.Definition.Columns[summaryIndex].Aggregate != SyviNia.Common.Queries.Aggregate.None)
                                    {
                                        view.Sort = queryDataTable.Columns[summaryIndex].ColumnName + " DESC";
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // Other tables sort by their first column ascending.
                                view.Sort = view.Table.Columns[0].ColumnName + " ASC";
                            }
                        }
                        // The definition comes from the unaliased query table and feeds the chart
                        // below even when an alias view replaces the grid's data.
                        QueryDefinition definition = ((QueryDataTable)view.Table).Definition;

                        this.aliasButtonPanel.Visible = false;
                        // Aliases are offered only when the parent level is not a template level.
                        if (!levelO.IsTemplateLevel)
                        {
                            // We should be able to use aliases for views of "maintained table while drilling" level tables.

                            ArrayList aliases = new ArrayList();
                            Type schema = activeState.Analysis.Schema;
                            // Aliases are looked up for this schema and table name once per key
                            // expression of the view, and all results are gathered into one list.
                            foreach (string keyExpr in this.GetKeyExpressions(view))
                                aliases.AddRange(VantageWeb.Aliases.FindForSummary(schema, ((AnalysisTable)o).Name, keyExpr));

                            this.aliasesList.Visible = aliases.Count > 0;

                            // The alias choice is "_noalias" for none; Page_Load, the tree and
                            // link handlers and DataViewCustomTool set it.
                            string oldView = (string)this.Session["ActiveAnalysisAliasView"];

                            if (aliases.Count > 0)
                            {
                                // The toolbar caption names the active alias, e.g. "Aliases:
                                // Region". Child tool names start with __aliases_, which
                                // DataViewCustomTool recognises; alias names have spaces replaced
                                // with underscores in the tool name.
                                WebViewTool aliasesTool = new WebViewTool("aliases", null, oldView != "_noalias" ? ("Aliases: " + oldView) : "Aliases", "", VantageWeb.VirtualPath("/Images/Aliases.png"), null, null);
                                this.dataView.Toolbar.Add(aliasesTool);
                                string tickIcon = VantageWeb.VirtualPath("/Images/Tick.png");
                                string blankIcon = VantageWeb.VirtualPath("/Images/Blank.png");
                                // A tick icon marks the current choice and a blank icon marks the
                                // others.
                                aliasesTool.Children.Add(new WebViewTool("__aliases_none", "_noalias", "(No Alias)", null, oldView == "_noalias" ? tickIcon : blankIcon, ChangeViewAliasCallback, null, ""));
                                foreach (SyviNia.Common.Alias alias in aliases)
                                    aliasesTool.Children.Add(new WebViewTool("__aliases_" + alias.Name.Replace(' ', '_'), alias.Name, alias.Name, null, oldView == alias.Name ? tickIcon : blankIcon, ChangeViewAliasCallback, null, ""));
                            }

                            // The radio list repeats the same choices and selects the one equal to
                            // the stored alias.
                            this.aliasesList.Items.Clear();
                            this.aliasesList.Items.Add(new ListItem(VantageWeb.Localize("Analysis.NoAlias"), "_noalias"));
                            foreach (Alias alias in aliases)
                                this.aliasesList.Items.Add(new ListItem(alias.Name, alias.Name));
                            foreach (ListItem item in this.aliasesList.Items)
                            {
                                if (item.Value == (oldView ?? ""))
                                    item.Selected = true;
                            }

                            // Only a real alias name replaces the view; null, empty or "_noalias"
                            // keep the table's own view.
                            if (oldView != null && oldView != "" && oldView != "_noalias")
                            {
                                // Create a pivoted table, if the alias name is an alias name

                                AnalysisTable aliasesTable = ((AnalysisTable)o).AlternateTables[oldView];
                                // Aliased views are cached on the table by alias name, so each
                                // alias is built once per table for as long as the session state
                                // holds it.
                                if (aliasesTable != null)
                                {
                                    view = aliasesTable.View;
                                }
                                else
                                {
                                    string alias = oldView;
                                    // Builds the alias table from the table's query data and
                                    // stores it under the alias name for later requests.
                                    view = new System.Data.DataView(AliasedQueryDataTable.Apply(alias, (SyviNia.Common.Queries.QueryDataTable)view.Table));
                                    ((AnalysisTable)o).AlternateTables.Add(alias, "", view);
                                }

                                ((AnalysisTable)o).LastShownView = oldView;
                            }
                        }

                        // Put the generated data table into a web table
                        WebTable webTable = new WebTable(view);

                        // Attach to the view
                        this.Adapter = new WebViewDataAdapter
                        (
                            this.dataView,
                            webTable,
                            SyviNia.Vantage.WebModule.Controls.WebViewDataAdapter.Options.Autolink,
                            webTable.Definition
                        );

                        // Configure chart
                        this.dataChart.ChartData = new WebChartData(definition, webTable, (this.dataView.SortColumn > 0) ? this.dataView.Columns[this.dataView.SortColumn].Name : "Hits", ChartType.Auto, 25, false);
                    }
                }
            }
        }

        private void ChangeViewAliasCallback(WebView view, WebViewTool tool, string param)
        {
        }

        /// <summary>
        /// Gets or sets the start date selected for the filter.
        /// </summary>
        /// <remarks>
        /// The filter start date defaults to yesterday's date at the start of the day.
        /// </remarks>
        protected DateTime FilterStartDate
        {
            // Both the stored and the default value are at midnight, e.g. with nothing stored it
            // returns the day before today at 00:00.
            get
            {
                if (this.Session["AnalysisFilterStartDate"] == null)
                {
                    return DateTime.Now.Date.AddDays(-1);
                }
                else
                {
                    return ((DateTime)this.Session["AnalysisFilterStartDate"]).Date;
                }
            }
            set
            {
                // Only the date part is stored, so the comparisons in goFilterButton_Click against
                // parsed midnight dates are exact.
                this.Session["AnalysisFilterStartDate"] = value.Date;
            }
        }

        /// <summary>
        /// Gets or sets the end date selected for the filter.
        /// </summary>
        /// <remarks>
        /// The filter end date defaults to today's date at the start of the day.
        /// </remarks>
        protected DateTime FilterEndDate
        {
            get
            {
                if (this.Session["AnalysisFilterEndDate"] == null)
                {
                    return DateTime.Now.Date;
                }
                else
                {
                    return ((DateTime)this.Session["AnalysisFilterEndDate"]).Date;
                }
            }
            set
            {
                this.Session["AnalysisFilterEndDate"] = value.Date;
            }
        }

        /// <summary>
        /// Gets or sets the current analysis source.
        /// </summary>
        /// <remarks>
        /// The analysis source is stored in a string in the format "[Source]:[Value]".
        /// Source can be schema or template, and the value is a schema type name or family.
        /// </remarks>
        protected string AnalysisSource
        {
            // Empty when nothing is stored; the empty value matches no dropdown item and neither
            // prefix in goFilterButton_Click.
            get { return (string)(this.Session["AnalysisSource"] ?? ""); }
            set { this.Session["AnalysisSource"] = value; }
        }

        /// <summary>
        /// Invoked when the Go! button in the filter bar is clicked.
        /// </summary>
        protected void goFilterButton_Click(object sender, EventArgs e)
        {
            string analysisSource = this.templateDropdown.SelectedValue; // The source as a string of the form "source:selectedItem".
            // ParseExact throws when a field is missing or not in yyyy-MM-dd form, so the click
            // then fails before anything is stored.
            DateTime start = DateTime.ParseExact(this.Request.Form["filterStartDate"], "yyyy-MM-dd", CultureInfo.InvariantCulture);
            DateTime end = DateTime.ParseExact(this.Request.Form["filterEndDate"], "yyyy-MM-dd", CultureInfo.InvariantCulture);

            // Writing through the properties drops any time of day; the comparisons only avoid
            // rewriting equal values.
            if (this.FilterStartDate != start)
            {
                this.FilterStartDate = start;
            }
            if (this.FilterEndDate != end)
            {
                this.FilterEndDate = end;
            }
            if (this.AnalysisSource != analysisSource)
            {
                this.AnalysisSource = analysisSource;
            }

            // Read with key "login", the same entry Page_Load reads as "Login", because ASP.NET
            // session keys are not case sensitive.
            LoginInfo login = (LoginInfo)this.Session["login"];

            // The prefix picks the task: template: queues a template task and schema: an analysis
            // task. Any other value, such as the empty default, queues nothing.
            if (this.AnalysisSource.StartsWith("template:", StringComparison.Ordinal))
            {
                string family = this.AnalysisSource.Substring("template:".Length);
                AnalysisTemplate template = null;
                // All templates are scanned and the last one whose family matches wins; with no
                // match, template stays null and is still passed to the task.
                foreach (AnalysisTemplate analysisTemplate in VantageWeb.Templates.analysisTemplates)
                {
                    if (analysisTemplate.ID.Family == family)
                    {
                        template = analysisTemplate;
                    }
                }
                CreateTemplateTask createTemplateTask = new CreateTemplateTask(login, this.FilterStartDate, this.FilterEndDate, "", template);
                SyviNia.Vantage.WebModule.Code.VantageWeb.TaskManager.QueueAndMonitor(Response, Session, createTemplateTask);
            }
            else if (this.AnalysisSource.StartsWith("schema:", StringComparison.Ordinal))
            {
                string name = this.AnalysisSource.Substring("schema:".Length);
                // The schema name is turned back into a Type with the same XmlSupport string
                // format PopulateFilterBar wrote it in.
                CreateAnalysisTask createAnalysisTask = new CreateAnalysisTask(login, XmlSupport.GetType(name), this.FilterStartDate, this.FilterEndDate, "");
                SyviNia.Vantage.WebModule.Code.VantageWeb.TaskManager.QueueAndMonitor(Response, Session, createAnalysisTask);
            }
        }

        /// <summary>
        /// Query tables give their definition's key expressions and alias tables their Keys; any
        /// other table gives an empty array, so no aliases are looked up for it.
        /// </summary>
        public string[] GetKeyExpressions(System.Data.DataView view)
        {
            if (view.Table is SyviNia.Common.Queries.QueryDataTable)
                return ((SyviNia.Common.Queries.QueryDataTable)view.Table).Definition.GetKeyExpressions();
            else if (view.Table is AliasedQueryDataTable)
                return ((AliasedQueryDataTable)view.Table).Keys;
            else
                return new string[] { };
        }

        /// <summary>
        /// Recreates the whole tree from session state on each call, keeping the previous selection
        /// by its ValuePath, the chain of node values from the root. When nothing was selected or
        /// that path is gone, the root is selected, and the selection's ancestors are expanded.
        /// </summary>
        private void RebuildTree()
        {
            string activeGuid = (this.analysisTree.SelectedNode != null ? this.analysisTree.SelectedNode.ValuePath : null);
            this.analysisTree.Nodes.Clear();

            AnalysisState state = this.ActiveAnalysisState;
            if (state != null)
            {
                // Node values are state GUIDs throughout, starting with the state tree's own GUID
                // for the root.
                TreeNode rootTreeNode = new TreeNode(VantageWeb.Localize("Analysis.RootNode"), state.Tree.Guid, VantageWeb.VirtualPath("/Images/Analysis.png"));
                this.analysisTree.Nodes.Add(rootTreeNode);

                this.BuildNodes(rootTreeNode, state.Tree);
                rootTreeNode.Expand();

                TreeNode defaultNode = rootTreeNode;
                if (activeGuid != null)
                {
                    TreeNode foundNode = this.analysisTree.FindNode(activeGuid);
                    if (foundNode != null)
                        defaultNode = foundNode;
                }

                if (defaultNode != null)
                {
                    defaultNode.Select();
                    while (defaultNode != null)
                    {
                        defaultNode.Expand();
                        defaultNode = defaultNode.Parent;
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors the state tree depth first, and each child becomes a tree node whose value is
        /// the child's GUID. Tables show their name with a page icon; any other data is treated as
        /// a level and shows its path name with a folder icon.
        /// </summary>
        private void BuildNodes(TreeNode treeNode, AnalysisStateNode stateNode)
        {
            foreach (AnalysisStateNode node in stateNode.Children)
            {
                string text = "";
                string image = "/Images/PageGraph.png";
                if (node.Data is AnalysisTable)
                {
                    text = ((AnalysisTable)node.Data).Name;
                }
                else
                {
                    text = ((AnalysisLevel)node.Data).Path.Name;
                    image = "/Images/Folder.png";
                }

                TreeNode childTreeNode = new TreeNode(text, node.Guid, VantageWeb.VirtualPath(image));
                treeNode.ChildNodes.Add(childTreeNode);

                this.BuildNodes(childTreeNode, node);
            }
        }

        /// <summary>
        /// Hiding the analysis panel and showing the error panel also stops OnLoadComplete from
        /// binding data in this request.
        /// </summary>
        private void ShowError(string message)
        {
            this.analysisPanel.Visible = false;
            this.errorPanel.Visible = true;
            this.errorLabel.Text = message;
        }

        protected void errorOkButton_Click(object sender, EventArgs e)
        {
            // Returns to the analysis folder without the id parameter.
            this.Response.Redirect(VantageWeb.VirtualPath("/Analysis/"));
        }

        /// <summary>
        /// Kept in session so that dataView_LinkClicked on a later postback resolves row and column
        /// indexes against the WebTable that was displayed.
        /// </summary>
        private WebViewDataAdapter Adapter
        {
            get
            {
                return (WebViewDataAdapter)this.Session["ActiveAnalysisAdapter"];
            }
            set
            {
                this.Session["ActiveAnalysisAdapter"] = value;
            }
        }

        /// <summary>
        /// Null until Page_Load opens an analysis; the callers here check it before use or run only
        /// after such a check.
        /// </summary>
        private AnalysisState ActiveAnalysisState
        {
            get
            {
                return (AnalysisState)this.Session["ActiveAnalysisState"];
            }
            set
            {
                this.Session["ActiveAnalysisState"] = value;
            }
        }

        /// <summary>
        /// On a summary view, a click selects the child node whose text matches the clicked cell.
        /// On a table, it drills one level deeper from the clicked row, queuing a task only when
        /// the root has no level at that path yet. When the level exists, nothing changes here.
        /// </summary>
        protected void dataView_LinkClicked(object sender, WebViewLinkClickedEventArgs e)
        {
            AnalysisState state = this.ActiveAnalysisState;
            if (this.analysisTree.SelectedNode != null && state != null)
            {
                // Did the user click on a row in an aggregated list (from the root tables)?
                string guid = this.analysisTree.SelectedNode.Value;
                object o = state[guid];
                if (o is AnalysisLevel || o is AnalysisRoot)
                {
                    WebTable webTable = this.Adapter.WebTable;
                    // Matching is by displayed text, ignoring case, e.g. a cell showing "Hosts"
                    // selects a child node "hosts"; with no match the click does nothing.
                    TreeNode clickedOn = this.Find(webTable.Display(e.Row, e.Column), this.analysisTree.SelectedNode.ChildNodes);
                    if (clickedOn != null)
                    {
                        // The new selection starts without an alias, and OnLoadComplete binds it
                        // because it runs after this handler.
                        this.Session["ActiveAnalysisAliasView"] = "_noalias";
                        clickedOn.Select();
                        return;
                    }
                }
                // Or did the user click on a row in a table?
                else if (o is AnalysisTable)
                {
                    object pO = state[this.analysisTree.SelectedNode.Parent.Value];
                    // A root parent stands for its RootTables level, as in OnLoadComplete.
                    AnalysisLevel parentLevel = ((pO is AnalysisRoot) ? ((AnalysisRoot)pO).RootTables : ((AnalysisLevel)pO));
                    AnalysisRoot root = parentLevel.Root;

                    AnalysisTable table = (AnalysisTable)o;

                    // Build a path for the link.
                    WebTable webTable = this.Adapter.WebTable;
                    // Only the clicked row goes into the path, so its name is that row's key
                    // values, e.g. "alpha, 42".
                    AnalysisPath newPath = this.BuildPath(parentLevel.Path, table.Name, webTable, new int[] { e.Row });

                    // Drill to this path.
                    AnalysisLevel existingPath = root[newPath];
                    if (existingPath == null)
                    {
                        AnalysisLevel newLevel = new AnalysisLevel();
                        newLevel.Root = root;
                        newLevel.Path = newPath;
                        // Stored so that a later OnLoadComplete can select the new level once it
                        // appears in the tree.
                        this.Session["AnalysisPostDrillPath"] = newPath;
                        this.Session["ActiveAnalysisAliasView"] = "_noalias";
                        // The task gets the analysis GUID, the shared state, the source table
                        // name, the new path and level, and the root's default summaries run
                        // through AnalysisHelper.Exclude and SummaryInfo.Filter for that path and
                        // its level.
                        AnalysisDrillTask task = new AnalysisDrillTask
                        (
                            ((WebAnalysis)this.Session["ActiveAnalysis"]).Guid,
                            state,
                            table.Name,
                            newPath,
                            newLevel,
                            SummaryInfo.Filter(AnalysisHelper.Exclude(root.DefaultSummaries, newPath), newPath.Level)
                        );
                        // The filters of each table node from the selection up to the root go with
                        // the task.
                        task.TemplateFilter = this.CurrentFilters();
                        VantageWeb.TaskManager.QueueAndMonitor(this.Response, this.Session, task);
                    }
                }
            }
        }

        /// <summary>
        /// Joins the non-empty filters of the selected node and each table ancestor with "
        /// &amp;&amp; ", nearest first. For example, a selected table filtering A under a table
        /// filtering B gives " &amp;&amp; A &amp;&amp; B" in the loop, which is trimmed to "A
        /// &amp;&amp; B". Root and level nodes add nothing, and with no filters the result is
        /// empty.
        /// </summary>
        private string CurrentFilters()
        {
            AnalysisState state = this.ActiveAnalysisState;

            string filters = "";
            TreeNode selected = this.analysisTree.SelectedNode;
            while (selected != null)
            {
                string guid = selected.Value;
                object o = state[guid];
                if (o is AnalysisTable)
                {
                    System.Data.DataView view = ((AnalysisTable)o).View;
                    if (((QueryDataTable)view.Table).Definition.Filter != "")
                        filters = filters + " && " + ((QueryDataTable)view.Table).Definition.Filter;
                }
                selected = selected.Parent;
            }
            if (filters.StartsWith(" && ", StringComparison.Ordinal))
                filters = filters.Substring(4);
            return filters;
        }

        /// <summary>
        /// Walks from the first root node along the path, where each fragment with a view names a
        /// table node under the current node and then a level node under that table. Fragments
        /// without a view are skipped, and any missing step returns null. For example, one fragment
        /// with view Hosts and name alpha leads to the node alpha under Hosts under the root.
        /// </summary>
        private TreeNode GetNodeBy(AnalysisPath path)
        {
            // Get the first root child...
            TreeNode rootNode;
            if ((rootNode = this.analysisTree.Nodes[0]) != null)
            {
                TreeNode activeNode = rootNode;
                for (int pathIndex = 0; pathIndex < path.Fragments.Count; pathIndex++)
                {
                    if (path.Fragments[pathIndex].View != null)
                    {
                        activeNode = this.Find(path.Fragments[pathIndex].View, activeNode.ChildNodes);
                        if (activeNode == null)
                            return null;
                        activeNode = this.Find(path.Fragments[pathIndex].Name, activeNode.ChildNodes);
                        if (activeNode == null)
                            return null;
                    }
                }
                return activeNode;
            }
            return null;
        }

        /// <summary>
        /// Joins one row's key column values with ", ", writing dates as short dates in the current
        /// culture, e.g. values alpha and 42 give "alpha, 42". The last two characters are cut to
        /// drop the trailing separator, so keyColumns must not be empty.
        /// </summary>
        private string GetPathName(WebTable webTable, int index, int[] keyColumns)
        {
            StringBuilder s = new StringBuilder();
            for (int keyIndex = 0; keyIndex < keyColumns.Length; keyIndex++)
            {
                if (webTable.Columns[keyColumns[keyIndex]].DataType == typeof(DateTime))
                {
                    s.AppendFormat(((DateTime)webTable.Value(index, keyColumns[keyIndex])).ToShortDateString());
                }
                else
                {
                    s.Append(webTable.Value(index, keyColumns[keyIndex]));
                }
                s.Append(", ");
            }
            s.Length -= 2;
            return s.ToString();
        }

        /// <summary>
        /// Uses the table's key columns, or every column when it has none. A single row gives its
        /// bare name; several rows are each named and listed in parentheses, e.g. rows alpha, 42
        /// and beta, 7 give "(alpha, 42, beta, 7)".
        /// </summary>
        public string GetPathName(WebTable webTable, int[] indexes)
        {
            StringBuilder s = new StringBuilder();
            int[] keyColumns = webTable.KeyIndexes();
            if (keyColumns.Length == 0)
            {
                keyColumns = new int[webTable.Columns.Count];
                for (int k = 0; k < keyColumns.Length; k++)
                    keyColumns[k] = k;
            }
            if (indexes.Length == 1)
            {
                s.Append(this.GetPathName(webTable, indexes[0], keyColumns));
            }
            else
            {
                s.Append('(');
                for (int o = 0; o < indexes.Length; o++)
                {
                    s.Append(GetPathName(webTable, indexes[o], keyColumns));
                    if (o < indexes.Length - 1)
                        s.Append(", ");
                }
                s.Append(')');
            }
            return s.ToString();
        }

        /// <summary>
        /// Returns each key column's expression, wrapped as Alias("Region", Host) when the table is
        /// shown through alias Region, with quotes in the alias name escaped. Unlike GetPathName,
        /// there is no fallback to all columns, and a table without a definition gives an empty
        /// array.
        /// </summary>
        public string[] GetPathKeys(WebTable webTable)
        {
            ArrayList keys = new ArrayList();
            if (webTable.Definition != null)
            {
                if (webTable.AliasName != null)
                {
                    foreach (int k in webTable.KeyIndexes())
                        keys.Add(string.Format(@"Alias(""{0}"", {1})", SyviNia.Common.Function.Escape(webTable.AliasName, "\""), webTable.Definition.Columns[k].Expression));
                }
                else
                {
                    foreach (int k in webTable.KeyIndexes())
                        keys.Add(webTable.Definition.Columns[k].Expression);
                }
            }
            return (string[])keys.ToArray(typeof(string));
        }

        /// <summary>
        /// Collects one column's value from each listed row, in the order of indexes.
        /// </summary>
        private SyviNia.Common.Queries.FieldValues GetPathValues(WebTable webTable, int column, int[] indexes)
        {
            ArrayList values = new ArrayList();

            for (int valueIndex = 0; valueIndex < indexes.Length; valueIndex++)
                values.Add(webTable.Value(indexes[valueIndex], column));

            return new SyviNia.Common.Queries.FieldValues(values.ToArray());
        }

        /// <summary>
        /// Builds one FieldValues per key column, each holding that column's values over the rows;
        /// e.g. key columns 1 and 3 with rows 5 and 8 give ((row 5 col 1, row 8 col 1), (row 5 col
        /// 3, row 8 col 3)).
        /// </summary>
        public FieldValues GetPathValues(WebTable webTable, int[] indexes)
        {
            ArrayList values = new ArrayList();
            int[] keyColumns = webTable.KeyIndexes();
            for (int keyIndex = 0; keyIndex < keyColumns.Length; keyIndex++)
            {
                values.Add(this.GetPathValues(webTable, keyColumns[keyIndex], indexes));
            }
            return new SyviNia.Common.Queries.FieldValues(values.ToArray());
        }

        /// <summary>
        /// Clones the base path so the parent level's own path is left unchanged, then appends one
        /// fragment with the view name and the rows' name, key expressions and values. A null base
        /// path gives null.
        /// </summary>
        public AnalysisPath BuildPath(AnalysisPath basePath, string viewName, WebTable webTable, int[] indexes)
        {
            if (basePath == null)
                return null;

            string pathName = this.GetPathName(webTable, indexes);
            string[] pathKeys = this.GetPathKeys(webTable);
            FieldValues pathValues = this.GetPathValues(webTable, indexes);

            AnalysisPath result = (AnalysisPath)basePath.Clone();
            result.Add(viewName, pathName, pathKeys, pathValues);
            return result;
        }

        /// <summary>
        /// Returns the first node whose text equals find when both are lowercased in the current
        /// culture, or null when none does.
        /// </summary>
        private TreeNode Find(string find, TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Text.ToLower() == find.ToLower())
                    return node;
            }
            return null;
        }

        protected void aliasesList_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Any change of tree selection starts with no alias; this handler runs before
        /// OnLoadComplete binds the new node.
        /// </summary>
        protected void analysisTree_SelectedNodeChanged(object sender, EventArgs e)
        {
            this.Session["ActiveAnalysisAliasView"] = "_noalias";
        }

        /// <summary>
        /// Alias menu items have names starting with __aliases and pass the alias choice as param;
        /// storing it lets OnLoadComplete apply it when it next binds the table.
        /// </summary>
        private void DataViewCustomTool(WebView sender, string toolString, string name, string param)
        {
            if (name.StartsWith("__aliases", StringComparison.Ordinal))
            {
                this.Session["ActiveAnalysisAliasView"] = param;
            }
        }
    }
}
