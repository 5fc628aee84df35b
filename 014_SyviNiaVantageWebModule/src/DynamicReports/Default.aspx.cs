/*
 * Collates a stored dynamic report for the signed-in user and lets them browse it as a tree of
 * pages with a data grid, a chart or a trend graph. Filter choices (template, date range,
 * organisations) live in Session. The Go button or a template change queues a collation task. On
 * each load, OnLoadComplete refills the template list, builds the tree once from the stored
 * analysis or trend report, and registers each page in a GUID-keyed view dictionary in Session. It
 * then binds the selected view. Clicking a cell posts back to RunFurtherAnalysis, which joins
 * filters and queues a new analysis task.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Library;
using SyviNia.Reports;
using SyviNia.Vantage.WebModule.Code;
using SyviNia.Vantage.WebModule.Controls;
using SyviNia.Vantage.WebModule.Reports;
using TreeNode = System.Web.UI.WebControls.TreeNode;
using TreeNodeCollection = System.Web.UI.WebControls.TreeNodeCollection;
using Image = System.Web.UI.WebControls.Image;

namespace SyviNia.Vantage.WebModule.DynamicReports
{
	/// <summary>
	/// The properties in the Properties region keep the filters, the built views and the grid
	/// adapter in Session, so they carry across requests.
	/// </summary>
	public class Default : Page
	{
		#region Controls

		/// <summary>
		/// Filled in OnLoadComplete with one item per template; each item's value is the template
		/// family string kept in FilterTemplate.
		/// </summary>
		protected DropDownList templateDropdown;
		protected Label OrgFilterLabel;
		/// <summary>
		/// Its selection is read from the form field named by GetPathParamName. An empty value
		/// leaves FilterOrg as it is, and the value clear empties it.
		/// </summary>
		protected OrganisationSelector orgFilter;
		protected Button goFilterButton;
		protected HtmlImage Img1;
		protected HtmlImage Img2;
		protected HtmlImage Img3;
		protected HtmlImage Img4;
		protected Panel reportPanel;
		/// <summary>
		/// Built by BuildReport. Node values of the form 'view:' plus a GUID point into
		/// ActiveReportViews, 'key:' nodes are group folders, and the root has an empty value and
		/// shows the cover panel.
		/// </summary>
		protected TreeView templateTree;
		protected Panel dataPanel;
		/// <summary>
		/// Gets ChartData only for analysis pages whose template node has an included aggregate
		/// chart.
		/// </summary>
		protected WebChart dataChart;
		/// <summary>
		/// Gets GraphData only for trend pages.
		/// </summary>
		protected WebTrendGraph trendGraph;
		/// <summary>
		/// The grid for the selected view, bound through the WebViewDataAdapter built in
		/// OnLoadComplete.
		/// </summary>
		protected WebView dataView;
		/// <summary>
		/// Shown instead of the data panel while the root node is selected.
		/// </summary>
		protected Panel coverPanel;
		protected Image Image2;
		protected Label reportTitleLabel;
		protected Label reportDescriptionLabel;
		protected Label reportDatesIncludedTitleLabel;
		protected Label reportDatesIncludedLabel;
		protected Label reportGeneratedApp;
		protected Label reportPublishLabel;
		
		/// <summary>
		/// Only ShowError makes this visible; OnLoadComplete hides it on every load that reaches
		/// that point.
		/// </summary>
		protected Panel errorPanel;
		protected Image Image1;
		protected Label errorLabel;
		protected Button errorOkButton;
		/// <summary>
		/// Shown when no report template is recorded in Session; emptyLabel explains whether a
		/// template still needs choosing.
		/// </summary>
		protected Panel emptyPanel;
		protected Label emptyLabel;

		#endregion

		#region Events

		/// <summary>
		/// Checks access, sends users with a running collation task to the task monitor, and sets
		/// up the organisation filter. It then dispatches custom postbacks by reading the event
		/// source and argument form fields directly.
		/// </summary>
		protected void Page_Load(object sender, EventArgs e)
		{
			// When EnsureAll returns false the rest of Page_Load is skipped.
			if (!VantageWeb.EnsureAll(this, "Dynamic Report", true)) return;
			var login = (LoginInfo)Session["login"];

			// If the task manager's snapshot holds any DynamicReportCollationTask owned by this
			// user, the page redirects to the monitor instead of showing a report.
			if (VantageWeb.TaskManager.Snapshot().Any(t => { return t.TaskType == typeof(DynamicReportCollationTask) && t.Owner == login.User; }))
			{
				Response.Redirect(VantageWeb.VirtualPath("/TaskMonitor.aspx"));
			}

			// Show the organization filter only when it is licensed and permitted.
			orgFilter.Visible = VantageWeb.Badge.Permits.Allow("Organization.Filter") && VantageWeb.HasPermission(login, "Organization Filter");
			OrgFilterLabel.Visible = orgFilter.Visible;
			// The selector does not post back itself; its value is picked up from the form in the
			// branches below or in goFilterButton_Click.
			orgFilter.AutoPostback = false;

			string noPostBackReference = ClientScript.GetPostBackEventReference(this, string.Empty);

			if (this.IsPostBack)
			{
				// Grid cells post back with ImageClick as the event source and the clicked cell's
				// filter text, or 'RowNumber: n' for trend rows, as the argument.
				if (Request.Form[postEventSourceID] == "ImageClick")
				{
					RunFurtherAnalysis(Request.Form[postEventArgumentID]);
				}
				else if (Request.Form[postEventArgumentID] == "filterTemplateChange")
				{
					// The template links written by WriteTemplateList post back with this argument
					// and act like pressing the filter button.
					goFilterButton_Click(null, null);
				}
				else if (Request.Form[postEventArgumentID] == "orgselector_orgFilter_orgfilterchanged")
				{
					// A missing field becomes empty, which leaves FilterOrg as it is. The value
					// clear empties FilterOrg, and any other value that differs replaces it.
					var orgs = Request.Form[orgFilter.GetPathParamName()] ?? "";

					if (orgs != "" && FilterOrg != orgs)
					{
						if (orgs == "clear")
						{
							FilterOrg = "";
						}
						else
						{
							FilterOrg = orgs;
						}
					}

					// Keeps the selector in step with the stored filter, whether or not it
					// changed.
					orgFilter.SelectedEntities = FilterOrg;
				}
			}
			else 
			{
				// On a first request the selector shows the filter stored from earlier in the
				// session.
				orgFilter.SelectedEntities = FilterOrg;
			}
		}

		/// <summary>
		/// Stores the submitted filters in Session and queues a collation task for them. It is also
		/// called with null arguments from Page_Load and templateDropdown_SelectedIndexChanged, so
		/// it must not use sender or e.
		/// </summary>
		protected void goFilterButton_Click(object sender, EventArgs e)
		{
			String selectedTemplate = templateDropdown.SelectedValue;
			// Dates come from plain form fields in yyyy-MM-dd, parsed with the invariant culture.
			// A missing or malformed value makes ParseExact throw before anything is stored.
			DateTime startDate = DateTime.ParseExact(Request.Form["filterStartDate"], "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
			DateTime endDate = DateTime.ParseExact(Request.Form["filterEndDate"], "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
			var orgs = Request.Form[orgFilter.GetPathParamName()] ?? "";

			// The setters keep only the date part, so a time of day never reaches Session.
			if (FilterStartDate != startDate)
			{
				FilterStartDate = startDate;
			}
			if (FilterEndDate != endDate)
			{
				FilterEndDate = endDate;
			}

			// Same organisation rule as in Page_Load: empty keeps the old value, clear empties it,
			// and anything else replaces it.
			if (orgs != "" && FilterOrg != orgs)
			{
				if (orgs == "clear")
				{
					FilterOrg = "";
				}
				else
				{
					FilterOrg = orgs;
				}
			}
			if (FilterTemplate != selectedTemplate)
			{
				FilterTemplate = selectedTemplate;
			}
			orgFilter.SelectedEntities = FilterOrg;

			var login = (LoginInfo)Session["login"];

			// The task is built from the Session-backed values just stored, so its dates are
			// already truncated to midnight.
			var task = new DynamicReportCollationTask(Session, login, FilterTemplate, FilterStartDate, FilterEndDate, FilterOrg);

			// The page itself builds its tree only from the ActiveDynamicReport entries in
			// Session, not from this task object.
			VantageWeb.TaskManager.QueueAndMonitor(Response, Session, task);
		}

		/// <summary>
		/// Builds a filter that limits further analysis to the group of the selected page. For
		/// analysis pages it pairs each ancestor query's key expressions with the matching values
		/// of the view's key. For per-series trend pages it compares the first column with the
		/// selected node's text.
		/// </summary>
		protected string TreeFilterBuilder()
		{
			if (ActiveReportView.GetType() == typeof(AnalysisReportView))
			{
				AnalysisReportView actView = (AnalysisReportView)ActiveReportView;
				string keyString = actView.Key.ToString();
				// This literal matches the text form of the special_case root key used in
				// BuildReport; such pages have no parent grouping, so no filter is added.
				if (keyString == "((special_case))")
				{
					return "";
				}

				// Collate all the keys.
				List<string> Keys = new List<string>();
				// Flattens the nested key into value strings. Trim removes leading and trailing
				// '(' and ')' characters, so a value whose text is (Sales) becomes Sales.
				foreach (FieldValues key in actView.Key.Values)
				{
					for (int i = 0; i < key.Values.Length; i++)
					{
						Keys.Add(key.Values[i].ToString().Trim(new char[] { '(', ')' }));
					}
				}

				// Collate all the filter criterias.
				// Start from current node and work up its parents.
				AnalysisTemplateTreeNode workingNode = actView.Node;
				List<string> FilterExpressions = new List<string>();
				List<Type> FilterTypes = new List<Type>();
				TreeNode selectedTemplateNode = templateTree.SelectedNode;
				// Walks from the view's template node up to the root. Each ancestor with a query
				// puts its key expressions in front of those collected so far, so the list runs
				// root-first like the keys BuildReport appends level by level.
				while (!(workingNode.Parent == null))
				{
					workingNode = (AnalysisTemplateTreeNode)workingNode.Parent;

					if (workingNode.QueryDef != null)
					{
						string[] FilterCols = workingNode.QueryDef.GetKeyExpressions();
						// Inserting at 0 from the last column backwards keeps this query's own
						// column order while placing it ahead of deeper levels.
						for (int i = FilterCols.Length - 1; i > -1; i--)
						{
							FilterExpressions.Insert(0, FilterCols[i]);
						}

						List<int> FilterIndexes = new List<int>(workingNode.QueryDef.GetKeyIndexes());

						// Under a keyed page the tree has a group folder and then the parent page,
						// so two steps up reach the page that holds this ancestor's table. Its
						// column types are read from that view.
						selectedTemplateNode = selectedTemplateNode.Parent.Parent;

						if (!(selectedTemplateNode == null))
						{
							// Node values are 'view:' plus a GUID, so Substring(5) strips the
							// five-character prefix; shorter values give an empty id that matches
							// no stored view.
							string viewID = selectedTemplateNode.Value.Length > 5 ? selectedTemplateNode.Value.Substring(5) : "";
							if (ActiveReportViews != null && ActiveReportViews.ContainsKey(viewID))
							{
								actView = (AnalysisReportView)ActiveReportViews[viewID];
								foreach (int index in FilterIndexes)
								{
									FilterTypes.Add(actView.View.Table.Columns[index].DataType);
								}
							}
						}
					}
				}

				// The string starts with a separator, and each clause adds one after itself; the
				// checks below trim both ends. For example, clauses A and B give ' && A && B && ',
				// which is trimmed to 'A && B'.
				string filterString = " && ";
				for (int i = 0; i < FilterExpressions.Count; i++)
				{
					string incExp = FilterExpressions[i];
					// Keys and FilterTypes are read by the same position as FilterExpressions, so
					// both need at least as many entries; a shorter list throws here.
					Type incType = FilterTypes[i];
					string value = Keys[i];
					// Fix escaped sequences.
					if (value.Contains(@"\"))
					{
						value = value.Replace(@"\", @"\\");
					}
					value = value.Replace("\"", "\\\"");

					// Alias expressions and string columns compare as quoted strings, and DateTime
					// and TimeSpan values go in braces. Anything else is inserted bare; for
					// example, the number 42 on column X gives (X IN [42]).
					if (incExp.StartsWith("Alias", StringComparison.Ordinal))
					{
						filterString += "(" + incExp + " IN [\"" + value + "\"])";
					}
					else if (incType == typeof(string[]) || incType == typeof(string))
					{
						filterString += "(" + incExp + " IN [\"" + value + "\"])";
					}
					else if (incType == typeof(DateTime) || incType == typeof(TimeSpan))
					{
						filterString += "(" + incExp + " IN [{" + value + "}])";
					}
					else
					{
						filterString += "(" + incExp + " IN [" + value + "])";
					}
					filterString += " && ";
				}

				if (filterString.StartsWith(" && ", StringComparison.Ordinal))
				{
					filterString = filterString.Substring(4);
				}

				if (filterString.EndsWith(" && ", StringComparison.Ordinal))
				{
					filterString = filterString.Substring(0, filterString.Length - 4);
				}

				if (filterString == " && ")
				{
					filterString = "";
				}

				return filterString;
			}
			else
			{
				// Any active view that is not an AnalysisReportView is treated as a trend view
				// here.
				TrendReportView actView = (TrendReportView) ActiveReportView;
				TreeNode selectedTemplateNode = templateTree.SelectedNode;
				string selectedOrg = selectedTemplateNode.Text;

				string filterString = actView.ReportElement.Table.Definition.Columns[0].Expression;
				// The filter applies only at depth three (root, element, column, series), that is,
				// a per-series graph page, and only when the first column is not a Round(Total
				// expression. Combined graph pages sit at depth two and get no filter.
				if (!filterString.StartsWith("Round(Total", StringComparison.Ordinal) && selectedTemplateNode.Parent != null && selectedTemplateNode.Parent.Parent != null && selectedTemplateNode.Parent.Parent.Parent != null)
				{
					if (selectedOrg.Contains(@"\"))
					{
						selectedOrg = selectedOrg.Replace(@"\", @"\\");
					}
					return " && (" + filterString + " IN [\"" + selectedOrg + "\"])";
				}
				else
				{
					return "";
				}
			}
		}

		/// <summary>
		/// Turns a clicked cell into a new analysis task. Trend rows first become a time-range
		/// filter; then the adapter's further-analysis filter, the tree filter and the click filter
		/// are joined with AND and wrapped in parentheses.
		/// </summary>
		protected void RunFurtherAnalysis(string clicked)
		{
			if (ActiveReportView is TrendReportView && clicked.Contains("RowNumber: "))
			{
				// 'RowNumber: ' is 11 characters long, so the rest is the row index; for example,
				// 'RowNumber: 7' gives 7. A non-numeric rest makes int.Parse throw.
				int Row = int.Parse(clicked.Substring(11));
				clicked = GatherTrendDateTimeFurtherAnalysis(Row);
			}

			// Adapter is the one OnLoadComplete stored for the last view shown, so its schema,
			// dates and filter belong to that page.
			string moreFilters = "(" + FunctionParser.AddFiltersStrings(FunctionParser.AddFiltersStrings(Adapter.FurtherAnalysisFilter, TreeFilterBuilder(), JoinOperator.And), clicked, JoinOperator.And) + ")";

			//Make a normal analysis task.			
			var analysis = new CreateAnalysisTask((LoginInfo)Session["Login"], Adapter.Schema, Adapter.StartDate, Adapter.EndDate, moreFilters);
			VantageWeb.TaskManager.QueueAndMonitor(Response, Session, analysis);
		}

		/// <summary>
		/// Turns one row of the first trend series into a date filter. The point's time is the
		/// lower bound, and one time group later is the upper bound.
		/// </summary>
		public string GatherTrendDateTimeFurtherAnalysis(int row)
		{
			// Uses the first series, which is also the series whose times label the table rows in
			// MakeTable.
			DateTime Time = ((TrendReportView)ActiveReportView).Gsc[0][row].Time;
			TimeSpan maxInterval;
			DateTime maxTime;
			TrendTimeUnit type = ((TrendReportView)ActiveReportView).TemplateElement.TimeUnit;

			// Switches on the unit's name and passes TimeGroup in the same argument layout as
			// TimeIndexToSpan. For example, Hour with TimeGroup 2 passes (0, 2, 0, 0); an unknown
			// unit gives a zero interval.
			switch (type.ToString())
			{
				case "Year":
					maxInterval = FilterUtils.TimeSpan(((TrendReportView)ActiveReportView).TemplateElement.TimeGroup, 0, 0);
					break;
				case "Month":
					maxInterval = FilterUtils.TimeSpan(0, ((TrendReportView)ActiveReportView).TemplateElement.TimeGroup, 0);
					break;
				case "Day":
					maxInterval = FilterUtils.TimeSpan(((TrendReportView)ActiveReportView).TemplateElement.TimeGroup, 0, 0, 0);
					break;
				case "Hour":
					maxInterval = FilterUtils.TimeSpan(0, ((TrendReportView)ActiveReportView).TemplateElement.TimeGroup, 0, 0);
					break;
				case "Minute":
					maxInterval = FilterUtils.TimeSpan(0, 0, ((TrendReportView)ActiveReportView).TemplateElement.TimeGroup, 0);
					break;
				default:
					maxInterval = TimeSpan.FromTicks(0);
					break;
			}

			maxTime = Time + maxInterval;
			
			// When the interval comes out as zero, the filter tests only the date part, formatted
			// yyyy-MM-dd. Otherwise both bounds are inclusive and use the server's default
			// DateTime text.
			if (Time == maxTime)
			{
				return string.Format("([DateTime.Date] = {0:yyyy-MM-dd})", Time);
			}

			return "(([DateTime] >= {" + Time.ToString() + "}) AND ([DateTime] <= {" + maxTime.ToString() + "}))";
		}

		/// <summary>
		/// Runs after postback events have updated the filters. It refills the template list,
		/// builds the tree when it is empty, chooses which panel to show and binds the selected
		/// view.
		/// </summary>
		protected override void OnLoadComplete(EventArgs e)
		{
			base.OnLoadComplete(e);

			LoginInfo login = (LoginInfo)Session["login"];

			// Fill the template dropdown with the templates of the relevant reports.
			var VRTable = new Dictionary<TemplateID, WebReportContentInfo>();

			// Several reports can share one template; only the first report info for each
			// TemplateID is kept.
			foreach (var vr in VantageWeb.Reports.GetRelevantReports(login))
			{
				var templateInfo = VantageWeb.Reports.GetReportInfo(vr);

				if (VRTable.ContainsKey(templateInfo.TemplateID) == false)
				{
					VRTable.Add(templateInfo.TemplateID, templateInfo);
				}
			}

			List<TemplateID> Templates = new List<TemplateID>(VRTable.Keys);
			// Sorted by display name with the culture-sensitive string comparison.
			Templates.Sort(delegate(TemplateID a, TemplateID b)
			{
				return a.DisplayName.CompareTo(b.DisplayName);
			});

			// The previous index is the fallback. The item whose family equals FilterTemplate wins
			// when present, and the index is applied only if it falls inside the new list.
			int selectedIndex = templateDropdown.SelectedIndex;
			templateDropdown.Items.Clear();

			foreach (var id in Templates)
			{
				if (id.Family == FilterTemplate)
				{
					selectedIndex = templateDropdown.Items.Count;
				}
				templateDropdown.Items.Add(new ListItem(id.DisplayName, id.Family, true));
			}

			if (selectedIndex >= 0 && selectedIndex < templateDropdown.Items.Count)
			{
				templateDropdown.SelectedIndex = selectedIndex;
			}

			StoredReport reportData = null;

			// BuildReport writes into this dictionary, so it must exist first.
			if (ActiveReportViews == null)
			{
				ActiveReportViews = new Dictionary<string, ReportView>();
			}

			// Build the report tree from the collated report data.
			if (templateTree.Nodes.Count == 0 && Session["ActiveDynamicReportTemplate"] != null && Session["ActiveDynamicReportData"] != null && Session["ActiveDynamicReportInfo"] != null)
			{
				if (Session["ActiveDynamicReportData"] is StoredAnalysisReport)
				{
					BuildReport((WebReport)Session["ActiveDynamicReportInfo"], (StoredAnalysisReport)Session["ActiveDynamicReportData"]);
				}
				else if (Session["ActiveDynamicReportData"] is StoredTrendReport)
				{
					BuildReport((WebReport)Session["ActiveDynamicReportInfo"], (StoredTrendReport)Session["ActiveDynamicReportData"]);
				}
			}

			// An absent or empty template entry means no report has been collated yet.
			emptyPanel.Visible = Session["ActiveDynamicReportTemplate"] == null || (string)Session["ActiveDynamicReportTemplate"] == "";
			reportPanel.Visible = !emptyPanel.Visible;
			errorPanel.Visible = false;

			if (emptyPanel.Visible)
			{
				if (FilterTemplate == "")
				{
					emptyLabel.Text = "Please select a report on the left, and filter your report using the date and organization filters above.";
				}
				else
				{
					emptyLabel.Text = "No reports were found. Please expand your filter criteria.";
				}
				return;
			}

			if (reportPanel.Visible)
			{
				TreeNode selectedNode = templateTree.SelectedNode;
				// Only a node without a parent, the root, shows the cover. Any other selection
				// shows the data panel, and no selection hides both panels below.
				coverPanel.Visible = templateTree.SelectedNode != null && templateTree.SelectedNode.Parent == null;
				dataPanel.Visible = !coverPanel.Visible;

				// The root node shows the cover page.
				if (coverPanel.Visible)
				{
					reportData = (StoredReport)Session["ActiveDynamicReportData"];
					reportTitleLabel.Text = reportData.Title;
					reportDescriptionLabel.Text = reportData.ID.Description;
					reportDatesIncludedTitleLabel.Text = VantageWeb.Localize("Reports.DatesIncluded");
					// The dates shown are the current Session filter dates, not dates read from
					// the stored report.
					reportDatesIncludedLabel.Text = FilterStartDate.ToShortDateString() + " - " + FilterEndDate.ToShortDateString();
					reportGeneratedApp.Text = VantageWeb.Localize("Reports.PreparedBy");
					reportGeneratedApp.Visible = false;
					reportPublishLabel.Text = VantageWeb.Localize("Reports.PublishedOn", new object[] { reportData.DateStored.ToShortDateString() });
					return;
				}

				if (selectedNode == null || !dataPanel.Visible)
				{
					dataPanel.Visible = false;
					return;
				}

				// A 'key:' folder yields a group name, not a view id, so selecting a folder hides
				// the data panel.
				string viewID = selectedNode.Value.Length > 5 ? selectedNode.Value.Substring(5) : "";
				if (ActiveReportViews == null || !ActiveReportViews.ContainsKey(viewID))
				{
					dataPanel.Visible = false;
					return;
				}

				ReportView view = ActiveReportViews[viewID];
				dataPanel.Visible = view == null || view is ReportDataView;

				if (view == null)
				{
					dataPanel.Visible = false;
					return;
				}

				// A stored view that is not a ReportDataView hides the data panel and binds
				// nothing.
				if (!(view is ReportDataView))
				{
					return;
				}

				ReportDataView reportView = (ReportDataView)view;

				// When the selection moves to a different view, the outgoing analysis view keeps
				// the grid's sort column and direction so they return with it. The grid is then
				// reset, and the incoming DataView's own Sort is cleared.
				if (viewID != ActiveReportViewID)
				{
					// Remember the sort order of the previous view.
					if (ActiveReportView != null && ActiveReportView is AnalysisReportView)
					{
						((AnalysisReportView)ActiveReportView).SortColumn = dataView.SortColumn;
						((AnalysisReportView)ActiveReportView).SortDirection = dataView.SortDirection;
					}

					dataView.Reset();

					if (reportView is AnalysisReportView)
					{
						AnalysisReportView analysisView = (AnalysisReportView)reportView;
						dataView.SortColumn = analysisView.SortColumn;
						dataView.SortDirection = analysisView.SortDirection;
					}

					reportView.View.Sort = "";
				}

				// Stored before binding; TreeFilterBuilder and RunFurtherAnalysis read it when a
				// cell is clicked later.
				ActiveReportView = reportView;
				WebTable table = new WebTable(reportView.View);
				ActiveReportViewID = viewID;

				QueryDefinition definition = table.Definition;
				// Trend views take the query definition from their report element's table instead
				// of the generated display table.
				if (view is TrendReportView)
				{
					definition = ((TrendReportView)view).ReportElement.Table.Definition;
				}

				// Analysis views get a rank column, and their user values are scrambled unless the
				// user has the Identify Users permission. Trend views use no options.
				WebViewDataAdapter.Options options = WebViewDataAdapter.Options.None;
				if (view is AnalysisReportView)
				{
					options |= WebViewDataAdapter.Options.RankColumn;

					if (!VantageWeb.HasPermission(login, "Identify Users"))
					{
						options |= WebViewDataAdapter.Options.ScrambleUser;
					}
				}

				// Rebuilt on every load and stored in Session, where RunFurtherAnalysis reads its
				// schema, dates and further-analysis filter.
				Adapter = new WebViewDataAdapter(dataView, table, options, definition);
				Adapter.WebView.AllowFurtherAnalysis = false;

				// Both permissions are needed. reportData is loaded here too, because the cover
				// branch is the only earlier place that reads it.
				if (VantageWeb.HasPermission(login, "Analysis.Further Analysis") && VantageWeb.HasPermission(login, "Analysis"))
				{
					Adapter.WebView.AllowFurtherAnalysis = true;

					if (reportData == null)
					{
						reportData = (StoredReport)Session["ActiveDynamicReportData"];
					}

					Adapter.SeparatorFilter = reportData.SeparatorFilter;

					if (view is TrendReportView)
					{
						// ToTimeIndex takes the index modulo TimeWrap, and long.MaxValue leaves
						// any smaller index unchanged; so only other wrap values count as wrapped
						// data.
						Adapter.IsWrappedTrendData = ((TrendReportView)view).TemplateElement.TimeWrap != long.MaxValue;
						// The cast assumes the stored report's type matches the view type; trend
						// views come only from StoredTrendReport builds.
						Adapter.TemplateFilter = ((StoredTrendReport)reportData).Template.GlobalFilter;
					}
					else
					{
						Adapter.TemplateFilter = ((StoredAnalysisReport)reportData).Template.Root.HitFilter;
					}

					Adapter.FurtherAnalysisPrep(login, FilterStartDate, FilterEndDate, true);
				}

				// Both graph inputs are cleared first, so a graph from the previous view does not
				// stay shown.
				dataChart.ChartData = null;
				trendGraph.GraphData = null;

				if (view is AnalysisReportView)
				{
					AnalysisReportView analysisView = (AnalysisReportView)view;

					if (analysisView.Node != null)
					{
						bool hasChart = false;

						// Each included chart setting overwrites ChartData, so the last included
						// one is the one shown.
						foreach (AggregateChart chart in analysisView.Node.ChartSettings.AggregateCharts)
						{
							if (chart.Include)
							{
								// Chart the sorted column when it is not a grouping column.
								string chartColumn = dataView.SortColumn > 0 && !((QueryDataTable)analysisView.View.Table).Definition.Columns[dataView.SortColumn - 1].Grouped
									? dataView.Columns[dataView.SortColumn].Name
									: chart.ChartColumn.Display;

								dataChart.ChartData = new WebChartData(analysisView.Node.QueryDef, table, chartColumn, chart.ChartType, (int)chart.ItemsToChart, true);
								hasChart = true;
							}
						}

						dataChart.Visible = hasChart;
					}
				}

				if (view is TrendReportView)
				{
					TrendReportView trendView = (TrendReportView)view;
					// Each aggregate column decides separately whether its table and its graph
					// appear.
					dataView.Visible = trendView.AggregateCol.IncludeTable;
					trendGraph.Visible = trendView.AggregateCol.IncludeChart;
					trendGraph.GraphData = new WebTrendGraphData(view.Title, trendView.AggregateCol, trendView.TemplateElement, trendView.Gsc);
				}
			}
			else
			{
				dataView.Reset();
				dataChart.ChartData = null;
				trendGraph.GraphData = null;
				dataPanel.Visible = false;
				coverPanel.Visible = false;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Defaults to yesterday when unset, and is truncated to midnight on both read and write;
		/// with FilterEndDate the default range is yesterday to today.
		/// </summary>
		protected DateTime FilterStartDate
		{
			get
			{
				if (Session["DynamicReportFilterStartDate"] == null) return DateTime.Now.Date.AddDays(-1);
				return ((DateTime)Session["DynamicReportFilterStartDate"]).Date;
			}
			set
			{
				Session["DynamicReportFilterStartDate"] = value.Date;
			}
		}

		/// <summary>
		/// Defaults to today when unset, truncated to midnight.
		/// </summary>
		protected DateTime FilterEndDate
		{
			get
			{
				if (Session["DynamicReportFilterEndDate"] == null) return DateTime.Now.Date;
				return ((DateTime)Session["DynamicReportFilterEndDate"]).Date;
			}
			set
			{
				Session["DynamicReportFilterEndDate"] = value.Date;
			}
		}

		/// <summary>
		/// An empty string means no organisation filter; a null Session entry reads as empty.
		/// </summary>
		protected string FilterOrg
		{
			get
			{
				return (string)Session["DynamicReportFilterOrg"] ?? "";
			}
			set
			{
				Session["DynamicReportFilterOrg"] = value;
			}
		}

		/// <summary>
		/// Template family string; empty means none has been chosen, which decides the empty-panel
		/// message.
		/// </summary>
		protected string FilterTemplate
		{
			get
			{
				return (string)Session["DynamicReportFilterTemplate"] ?? "";
			}
			set
			{
				Session["DynamicReportFilterTemplate"] = value;
			}
		}

		/// <summary>
		/// Id of the view bound last; OnLoadComplete compares it with the selected node to detect a
		/// change of page.
		/// </summary>
		private string ActiveReportViewID
		{
			get
			{
				return (string)Session["ActiveDynamicReportViewID"];
			}
			set
			{
				Session["ActiveDynamicReportViewID"] = value;
			}
		}

		/// <summary>
		/// The ReportDataView bound last; TreeFilterBuilder casts it to decide between the analysis
		/// and trend filter rules.
		/// </summary>
		private ReportDataView ActiveReportView
		{
			get
			{
				return (ReportDataView)Session["ActiveDynamicReportView"];
			}
			set
			{
				Session["ActiveDynamicReportView"] = value;
			}
		}

		private WebViewDataAdapter Adapter
		{
			get
			{
				return (WebViewDataAdapter)Session["ActiveDynamicReportAdapter"];
			}
			set
			{
				Session["ActiveDynamicReportAdapter"] = value;
			}
		}

		/// <summary>
		/// Maps the GUID part of each 'view:' node value to its view; BuildReport and
		/// BuildTrendNode add entries, and OnLoadComplete and TreeFilterBuilder look them up.
		/// </summary>
		private Dictionary<string, ReportView> ActiveReportViews
		{
			get
			{
				return (Dictionary<string, ReportView>)Session["ActiveDynamicReportViews"];
			}
			set
			{
				Session["ActiveDynamicReportViews"] = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Rebuilds the tree for a trend report: a root, one folder per template element with a
		/// description view, and under each the graph pages from BuildTrendNode. Template and
		/// report elements are paired by index, so the two lists must line up.
		/// </summary>
		private void BuildReport(WebReport report, StoredTrendReport reportData)
		{
			templateTree.Nodes.Clear();
			TreeNode rootNode = new TreeNode(report.Title, "", VantageWeb.VirtualPath("/Images/reports.png"));
			templateTree.Nodes.Add(rootNode);

			for (int i = 0; i < reportData.Template.Elements.Count; i++)
			{
				TrendReportTemplateElement templateElement = reportData.Template.Elements[i];
				TrendReportElement reportElement = reportData.Report[i];

				// Each build uses fresh GUIDs, so node values and ActiveReportViews keys are
				// created together.
				String viewID = Guid.NewGuid().ToString();
				TreeNode elementNode = new TreeNode(templateElement.Name, "view:" + viewID, VantageWeb.VirtualPath("/Images/Folder.png"));
				ActiveReportViews[viewID] = new ReportDescriptionView(templateElement.Name, templateElement.Description);
				rootNode.ChildNodes.Add(elementNode);

				BuildTrendNode(report, reportData, templateElement, reportElement, elementNode);
			}

			// Selecting the root makes the next bind show the cover page.
			templateTree.CollapseAll();
			rootNode.Select();
			rootNode.Expand();
		}
		
		/// <summary>
		/// Groups an element's rows by series id, or into a single localised Organization bucket.
		/// It makes one GraphSeries per checked aggregate column in each group, then adds tree
		/// pages: one per group when the column wants separate graphs, otherwise one combined page.
		/// Elements with no rows get no pages.
		/// </summary>
		private void BuildTrendNode(WebReport report,
									StoredTrendReport reportData, 
									TrendReportTemplateElement templateElement, 
									TrendReportElement reportElement, 
									TreeNode elementNode)
		{
			LoginInfo login = (LoginInfo)Session["Login"];
			QueryDataTable queryTable = reportElement.Table;

			// If the there are no rows skip this table.
			if (queryTable.Rows.Count > 0)
			{
				// Every point starts as size 5 and red; combined graphs recolour their points
				// after Colorise.
				float size = 5;
				Color color = Color.Red;

				// Initialise some variables.
				DataView view = queryTable.CreateView();
				view.Sort = "Time";
				string columnDisplay = templateElement.SeriesIDColumnDisplay;

				string columns;
				bool isAnon = VantageWeb.IsAnonymousColumn(GetTemplateElementTitle(templateElement));
				bool unidentify = !VantageWeb.HasPermission(login, "Identify Users");
				// When the series column is the organisation itself, all rows fall into one bucket
				// and the column is left out of the sort.
				bool org = (columnDisplay.CompareTo(GlobalObject.Organization) == 0);

				if (org)
				{
					columns = "";
				}
				else
				{
					columns = columnDisplay + ", ";
				}

				// Sorting by series column then Time means each group's points are added in time
				// order.
				view.Sort = columns + "Time";

				// Keys compare case-insensitively in the current culture, so series ids that
				// differ only in case share a bucket. Each bucket maps a column's display name to
				// its series.
				Hashtable organisations = new Hashtable(StringComparer.CurrentCultureIgnoreCase);
				// minTime starts at long.MaxValue and maxTime at 1, so after the loop they span
				// the time indexes seen; an index below 1 never lowers maxTime.
				long minTime = long.MaxValue;
				long maxTime = 1;

				// Collate the data.
				foreach (DataRowView dataRow in view)
				{
					object organisation;
					if (org)
					{
						organisation = VantageWeb.Localize("Reports.Organization");
					}
					else
					{
						organisation = dataRow[templateElement.SeriesIDColumnDisplay];
					}

					Hashtable seriesList = (Hashtable)organisations[organisation];
					if (seriesList == null)
					{
						seriesList = new Hashtable(StringComparer.CurrentCultureIgnoreCase);
						organisations.Add(organisation, seriesList);
					}

					foreach (AggregateCol col in templateElement.AggregateCols)
					{

						if (col.IsChecked)
						{
							GraphSeries series = (GraphSeries)seriesList[col.Display];
							if (series == null)
							{
								series = new GraphSeries();
								series.ForeColor = Color.Empty;
								series.ShadeUnder = false;
								series.ShowAverage = false;
								series.Smooth = false;
								// Brackets are trimmed from the field to find its schema member.
								// The member is stored on the series, and gsc_FormatLabel uses it
								// to pick a label format.
								Member member = Member.GetMember(reportData.Template.Schema, col.Field.Trim(new char[] { '[', ']' }));

								series.Data = member;

								seriesList.Add(col.Display, series);
							}
							
							float value;
							// TimeSpan values are plotted as their tick count; other values are
							// converted to float.
							if (queryTable.Columns[col.Display].DataType == typeof(TimeSpan))
							{
								TimeSpan ts = (TimeSpan)dataRow[col.Display];
								value = ts.Ticks;
							}
							else
							{
								value = Convert.ToSingle(dataRow[col.Display]);
							}

							// Rounded to the time group, then wrapped; for example, if the rounded
							// index is 14 and TimeWrap is 12, the index becomes 14 % 12 = 2.
							long Time = ToTimeIndex((long)dataRow["Time"], templateElement.TimeGroup, templateElement.TimeWrap);

							// Each point keeps its time index in Data, which FillInMissingTimes
							// and GraphTimeSorter read. Its Time is DateTime.MinValue plus the
							// index read in the element's time unit.
							int index = series.Add(size, color, organisation.ToString(), new PointF(Time, value));
							series[index].Data = Time;
							series[index].Time = DateTime.MinValue + TimeIndexToSpan(Time, templateElement.TimeUnit);

							if (minTime > Time) minTime = Time;
							if (maxTime < Time) maxTime = Time;
						}
					}
				}

				// Add a tree entry for each aggregator column.
				foreach (AggregateCol col in templateElement.AggregateCols)
				{
					if (col.IsChecked)
					{
						string id = Guid.NewGuid().ToString();
						TreeNode colNode = new TreeNode(col.Display, id, VantageWeb.VirtualPath("/Images/PageGraph.png"));
						elementNode.ChildNodes.Add(colNode);

						ArrayList list = new ArrayList(organisations.Keys);
						// Series ids are ordered with IpComparer, so pages and combined series
						// follow that order.
						list.Sort(new IpComparer());

						if (col.SeparateGraph)
						{
							//Put each Organization on its own graph.
							colNode.ImageUrl = VantageWeb.VirtualPath("/Images/Folder.png");

							// Display each separate graph series ID.
							for (int i = 0; i < list.Count; i++)
							{
								object seriesID = list[i];
								Hashtable seriesList = (Hashtable)organisations[seriesID];

								// Only the displayed id is anonymised; the bucket lookup above
								// already used the real id.
								if (isAnon && unidentify)
								{
									seriesID = VantageWeb.Anonymise(seriesID);
								}

								// Setup sorted graph series for each grouping.
								GraphSeries series = (GraphSeries)seriesList[col.Display];
								// Fills each missing index between the element-wide minTime and
								// maxTime with a zero point, so every series covers the same
								// range.
								FillInMissingTimes(series, minTime, maxTime, templateElement.TimeGroup, templateElement.TimeUnit, size, color);

								string viewID = Guid.NewGuid().ToString();
								TreeNode GroupNode = new TreeNode(seriesID.ToString(), "view:" + viewID, VantageWeb.VirtualPath("/Images/PageGraph.png"));
								colNode.ChildNodes.Add(GroupNode);

								GraphSeriesCollection gsc = new GraphSeriesCollection();
								gsc.FormatLabel += new FormatLabelEventHandler(gsc_FormatLabel);

								gsc.Add(series);
								// A graph with a single series draws it in black.
								series.ForeColor = Color.Black;
								DataTable table = MakeTable(gsc, templateElement);

								// Trend lines are added after MakeTable, so the table lists only
								// the data series.
								AddTrendSerieses(templateElement, gsc);
								ActiveReportViews[viewID] = new TrendReportView(templateElement, reportElement, col, seriesID, gsc, table);
							}
						}
						else
						{
							// Put all series IDs on a single graph.
							colNode.Value = "view:" + id;

							GraphSeriesCollection gsc = new GraphSeriesCollection();
							gsc.FormatLabel += new FormatLabelEventHandler(gsc_FormatLabel);

							// Display each separate graph series ID.
							for (int i = 0; i < list.Count; i++)
							{
								object seriesID = list[i];
								Hashtable seriesList = (Hashtable)organisations[seriesID];

								if (isAnon && unidentify)
								{
									seriesID = VantageWeb.Anonymise(seriesID);
								}

								// Setup sorted graph series for each grouping.
								GraphSeries series = (GraphSeries)seriesList[col.Display];
								// The series text becomes its legend text and its column header in
								// MakeTable.
								series.Text = seriesID.ToString();
								FillInMissingTimes(series, minTime, maxTime, templateElement.TimeGroup, templateElement.TimeUnit, size, color);

								gsc.Add(series);
							}

							// Colorise assigns series colours, which are then copied onto every
							// point because points were created red.
							gsc.Colorise();

							foreach (GraphSeries s in gsc)
							{
								foreach (GraphPoint p in s)
								{
									p.ForeColor = s.ForeColor;
								}
							}

							DataTable table = MakeTable(gsc, templateElement);

							AddTrendSerieses(templateElement, gsc);
							// The combined page's view is stored under the column node's own id,
							// which is why that node's value was set to 'view:' plus id above.
							ActiveReportViews[id] = new TrendReportView(templateElement, reportElement, col, null, gsc, table);
						}
					}
				}
			}
		}

		/// <summary>
		/// Formats a value for the series at e.Column. Byte sizes go through Metrics.ToSize. Time
		/// values are ticks: 0 shows as 0, under one second shows as seconds with three decimals
		/// (5,000,000 ticks gives 0.500), and longer values go through Metrics.ToTime. Anything
		/// else is a whole number with group separators.
		/// </summary>
		private void gsc_FormatLabel(object sender, FormatLabelEventArgs e)
		{
			GraphSeriesCollection gsc = sender as GraphSeriesCollection;

			if (gsc == null)
			{
				return;
			}

			// Data holds the Member set in BuildTrendNode. Series without one, such as the trend
			// lines, fall through to the plain number format.
			Member member = gsc[e.Column].Data as Member;

			if (member != null && member.IsByteSize)
			{
				e.Label = VantageWeb.Metrics.ToSize((long)e.Value);
			}
			else if (member != null && (member.Type == typeof(DateTime) || member.Type == typeof(TimeSpan)))
			{
				if (e.Value == 0)
				{
					e.Label = 0.ToString();
				}
				else if (e.Value < 10000000)
				{
					e.Label = (e.Value / 10000000f).ToString("n3");
				}
				else
				{
					e.Label = VantageWeb.Metrics.ToTime(new TimeSpan((long)e.Value));
				}
			}
			else
			{
				e.Label = e.Value.ToString("n0");
			}
		}

		/// <summary>
		/// Builds the table shown with a trend graph. The first column holds a time label for each
		/// point of the first series, followed by one formatted value column per series.
		/// ColumnColors follows the columns, with transparent for the time column.
		/// </summary>
		private DataTable MakeTable(GraphSeriesCollection gsc, TrendReportTemplateElement templateElement)
		{
			string title = GetTemplateElementTitle(templateElement);
			// Wrapped data is labelled by position in the cycle, for example 'Year 3' or 'Day 45',
			// rather than by calendar date.
			bool includePluralSuffix = !(templateElement.TimeWrap == long.MaxValue);
			TimeSpan timeWrapSpan = (templateElement.TimeWrap == long.MaxValue) ? TimeSpan.Zero : TimeIndexToSpan(templateElement.TimeWrap, templateElement.TimeUnit);
			// Compares the first series' first point with the last series' last point to decide
			// whether labels need the date.
			bool crossesMultipleDays = gsc[0][0].Time.Date != gsc[gsc.Count - 1][gsc[gsc.Count - 1].Count - 1].Time.Date;

			TrendDataTable table = new TrendDataTable(title);
			List<Color> colorList = new List<Color>();

			table.Columns.Add(new DataColumn(title));
			colorList.Add(Color.Transparent);

			for (int i = 0; i < gsc.Count; i++)
			{
				// A series without text gets '-' as its header.
				string header = (gsc[i].Text != null && gsc[i].Text != "") ? gsc[i].Text : "-";
				table.Columns.Add(new DataColumn(header));
				colorList.Add(gsc[i].ForeColor);
			}
			table.ColumnColors = colorList.ToArray();

			List<object> values = new List<object>();

			for (int i = 0; i < gsc[0].Count; i++)
			{
				values.Clear();

				// For example, an unwrapped Month element spanning several days shows the month
				// name and year, while one within a single day shows only the month name.
				switch (templateElement.TimeUnit)
				{
					case TrendTimeUnit.Year:
						if (includePluralSuffix)
						{
							values.Add("Year " + gsc[0][i].Time.Year.ToString());
						}
						else
						{
							values.Add(gsc[0][i].Time.Year.ToString());
						}
						break;
					case TrendTimeUnit.Month:
						if (crossesMultipleDays)
						{
							if (includePluralSuffix)
							{
								values.Add("Month " + gsc[0][i].Time.ToString("MM"));
							}
							else
							{
								values.Add(gsc[0][i].Time.ToString("MMMM") + " " + gsc[0][i].Time.Year.ToString());
							}
						}
						else
						{
							values.Add(gsc[0][i].Time.ToString("MMMM"));
						}
						break;
					case TrendTimeUnit.Day:
						if (crossesMultipleDays)
						{
							if (includePluralSuffix)
							{
								values.Add("Day " + gsc[0][i].Time.DayOfYear);
							}
							else
							{
								values.Add(gsc[0][i].Time.ToString("d"));
							}
						}
						else
						{
							values.Add(gsc[0][i].Time.ToString("d"));
						}
						break;
					case TrendTimeUnit.Hour:
					case TrendTimeUnit.Minute:
						if (crossesMultipleDays)
						{
							values.Add(gsc[0][i].Time.ToString("g"));
						}
						else
						{
							values.Add(gsc[0][i].Time.ToString("t"));
						}
						break;
					default:
						values.Add(gsc[0][i].Time.ToString("g"));
						break;
				}

				for (int j = 0; j < gsc.Count; j++)
				{
					// A series may have fewer points than the first one.
					if (i < gsc[j].Count)
					{
						values.Add(gsc.DoFormatLabel(j, gsc[j][i].Location.Y));
					}
				}

				table.Rows.Add(values.ToArray());
			}

			return table;
		}

		/// <summary>
		/// Title for an element: its alias when set, otherwise '-' when there is no series column,
		/// otherwise the series column's display name.
		/// </summary>
		private string GetTemplateElementTitle(TrendReportTemplateElement templateElement)
		{
			if (templateElement.AliasName != "" && templateElement.AliasName != null)
				return templateElement.AliasName;

			if (templateElement.SeriesIDColumnField == "")
				return "-";
			else
				return templateElement.SeriesIDColumnDisplay;
		}

		/// <summary>
		/// Adds a zero point for each index from minTime to maxTime, in steps of step, that the
		/// series lacks, then sorts the points by index. For example, min 0, max 6 and step 2 with
		/// points at 0 and 4 adds points at 2 and 6.
		/// </summary>
		private void FillInMissingTimes(GraphSeries series, long minTime, long maxTime, long step, TrendTimeUnit timeUnit, float size, Color color)
		{
			for (long Time = minTime; Time <= maxTime; Time += step)
			{
				bool found = false;
				foreach (GraphPoint point in series)
				{
					if (point.Data is long && (long)point.Data == Time)
					{
						found = true;
						break;
					}
				}

				if (!found)
				{
					int index = series.Add(size, color, "", new PointF(Time, 0));
					series[index].Data = Time;
					series[index].Time = DateTime.MinValue + TimeIndexToSpan(Time, timeUnit);
				}
			}

			// Sort them all out based on time.
			series.Sort(new GraphTimeSorter());
		}

		/// <summary>
		/// A timeWrap of 0 makes the modulo throw DivideByZeroException; long.MaxValue leaves the
		/// rounded index unchanged.
		/// </summary>
		private long ToTimeIndex(long index, long timeGroup, long timeWrap)
		{
			return FilterUtils.Round(index, timeGroup) % timeWrap;
		}

		/// <summary>
		/// Reads a time index in the given unit with the same FilterUtils.TimeSpan layouts as
		/// GatherTrendDateTimeFurtherAnalysis; an unknown unit gives zero.
		/// </summary>
		private TimeSpan TimeIndexToSpan(long timeIndex, TrendTimeUnit timeUnit)
		{
			switch (timeUnit)
			{
				case TrendTimeUnit.Year:
					return FilterUtils.TimeSpan(timeIndex, 0, 0);

				case TrendTimeUnit.Month:
					return FilterUtils.TimeSpan(0, timeIndex, 0);

				case TrendTimeUnit.Day:
					return FilterUtils.TimeSpan(timeIndex, 0, 0, 0);

				case TrendTimeUnit.Hour:
					return FilterUtils.TimeSpan(0, timeIndex, 0, 0);

				case TrendTimeUnit.Minute:
					return FilterUtils.TimeSpan(0, 0, timeIndex, 0);
			}

			return TimeSpan.FromTicks(0);
		}

		/// <summary>
		/// Only Average and LinearBestFit add anything; any other trend type leaves the collection
		/// as it is.
		/// </summary>
		private void AddTrendSerieses(TrendReportTemplateElement templateElement, GraphSeriesCollection seriesCollection)
		{
			switch (templateElement.TrendType)
			{
				case TrendType.Average:
					AddAverageTrends(templateElement, seriesCollection);
					break;

				case TrendType.LinearBestFit:
					AddLinearTrends(templateElement, seriesCollection);
					break;
			}
		}

		private void AddAverageTrends(TrendReportTemplateElement templateElement, GraphSeriesCollection seriesCollection)
		{
			foreach (GraphSeries series in seriesCollection)
			{
				series.ShowAverage = true;
			}
		}

		/// <summary>
		/// For each series, fits y = m·x + c by least squares, with x as the point time in seconds
		/// (ticks / 1e7), and adds a dashed line across the whole date range. For example, points
		/// (0,1) and (1,3) give count 2, Sx 1, Sy 4, Sxy 3 and Sxx 1, so m = (6-4)/(2-1) = 2 and c
		/// = (4-2)/2 = 1.
		/// </summary>
		private void AddLinearTrends(TrendReportTemplateElement templateElement, GraphSeriesCollection seriesCollection)
		{
			//Iterate through all current trends, and generate a best fit trend.
			if (seriesCollection.Count == 0)
			{
				return;
			}

			DateTime minDate = seriesCollection[0][0].Time;
			DateTime maxDate = seriesCollection[0][0].Time;

			foreach (GraphSeries series in seriesCollection)
			{
				foreach (GraphPoint gp in series)
				{
					if (minDate > gp.Time) minDate = gp.Time;
					if (maxDate < gp.Time) maxDate = gp.Time;
				}
			}

			GraphSeriesCollection result = new GraphSeriesCollection();

			foreach (GraphSeries series in seriesCollection)
			{
				double Sx = 0;
				double Sy = 0;
				double Sxy = 0;
				double Sxx = 0;
				double Syy = 0;
				int count = 0;

				foreach (GraphPoint gp in series)
				{
					double Xi = gp.Time.Ticks / 1e7;
					Sx += Xi;
					Sy += gp.Location.Y;
					Sxy += Xi * gp.Location.Y;
					Sxx += Xi * Xi;
					Syy += gp.Location.Y * gp.Location.Y;
					count++;

					if (minDate > gp.Time)
					{
						minDate = gp.Time;
					}
					if (maxDate < gp.Time)
					{
						maxDate = gp.Time;
					}
				}

				// Need at least 2 points to make a trend line.
				if (count <= 1) break;

				double m = (count * Sxy - Sx * Sy) / (count * Sxx - Sx * Sx);
				double c = (Sy - m * Sx) / count;

				AddTrendLine(templateElement, result, minDate, maxDate, (float)(m * minDate.Ticks / 1e7 + c), (float)(m * maxDate.Ticks / 1e7 + c), series.ForeColor);
			}
			// Lines are collected in a separate collection and added afterwards, so the collection
			// is not changed while it is being enumerated.
			foreach (GraphSeries series in result)
			{
				seriesCollection.Add(series);
			}
		}


		/// <summary>
		/// Extends the line by Backwards and Forwards units of the element's time unit.
		/// ExplicitVector is given both end points as hours since DateTime.MinValue with their y
		/// values, and its One and Two are used as slope and offset to get y at the extended ends.
		/// </summary>
		private void AddTrendLine(TrendReportTemplateElement templateElement, GraphSeriesCollection seriesCollection, DateTime minTime, DateTime maxTime, float minY, float maxY, Color color)
		{
			DateTime minXTime = minTime;
			DateTime maxXTime = maxTime;

			switch (templateElement.TimeUnit)
			{
				case TrendTimeUnit.Year:
					minXTime = minTime.AddYears(-templateElement.Backwards);
					maxXTime = maxTime.AddYears(templateElement.Forwards);
					break;

				case TrendTimeUnit.Month:
					minXTime = minTime.AddMonths(-templateElement.Backwards);
					maxXTime = maxTime.AddMonths(templateElement.Forwards);
					break;

				case TrendTimeUnit.Day:
					minXTime -= new TimeSpan(templateElement.Backwards, 0, 0, 0);
					maxXTime += new TimeSpan(templateElement.Forwards, 0, 0, 0);
					break;

				case TrendTimeUnit.Hour:
					minXTime -= new TimeSpan(0, templateElement.Backwards, 0, 0);
					maxXTime += new TimeSpan(0, templateElement.Forwards, 0, 0);
					break;

				case TrendTimeUnit.Minute:
					minXTime -= new TimeSpan(0, 0, templateElement.Backwards, 0);
					maxXTime += new TimeSpan(0, 0, templateElement.Forwards, 0);
					break;
			}

			TwoFloats vert = SyviNia.Charts.SpyGraphRender.ExplicitVector((float)(maxTime - DateTime.MinValue).TotalHours, (float)(minTime - DateTime.MinValue).TotalHours, maxY, minY);

			float maxX = (float)(minXTime - DateTime.MinValue).TotalHours * vert.One + vert.Two;
			float minX = (float)(maxXTime - DateTime.MinValue).TotalHours * vert.One + vert.Two;
			// A negative end is clamped to 0, and its time moves to where the line crosses zero:
			// -Two/One hours times 3.6e10 ticks per hour. maxX holds the y at the start and minX
			// the y at the end.
			if (maxX < 0)
			{
				maxX = 0;
				minXTime = new DateTime((long)(-vert.Two / vert.One * 3.6e10f));
			}
			if (minX < 0)
			{
				minX = 0;
				maxXTime = new DateTime((long)(-vert.Two / vert.One * 3.6e10f));
			}

			GraphSeries series = new GraphSeries();
			series.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
			series.ForeColor = color;
			series.LineWidth = 1;
			series.ShadeUnder = false;
			series.ShowAverage = false;
			series.ShowPoints = false;
			series.Smooth = false;

			// X stays 0; each point's position comes from its Time.
			series.Add(new PointF(0, maxX));
			series.Add(new PointF(0, minX));

			series[0].Time = minXTime;
			series[1].Time = maxXTime;

			seriesCollection.Add(series);
		}

		/// <summary>
		/// Builds the analysis tree under a root node, starting from a key that wraps the
		/// special_case marker so top-level results match. It then strips relative-date criteria
		/// from every template node below the root.
		/// </summary>
		private void BuildReport(WebReport report, StoredAnalysisReport reportData)
		{
			templateTree.Nodes.Clear();
			TreeNode rootNode = new TreeNode(report.Title, "", VantageWeb.VirtualPath("/Images/reports.png"));
			templateTree.Nodes.Add(rootNode);
			BuildReport(report, reportData, rootNode.ChildNodes, reportData.Template.Root, new FieldValues(
			    new FieldValues("special_case") 
			));
			templateTree.CollapseAll();
			rootNode.Select();
			rootNode.Expand();

			foreach (AnalysisTemplateTreeNode node in reportData.Template.Tree.Root.Children)
			{
				// Remove all filter criteria based on relative dates from the view template. They should probably be removed
				// earlier, but it was difficult to see how to do that because of moving relative criteria to other cubes.
				DateFilterCriteriaRemoval(node);
			}
		}

		/// <summary>
		/// Walks the criteria backwards so RemoveAt does not shift entries still to be checked,
		/// then recurses into every child.
		/// </summary>
		private void DateFilterCriteriaRemoval(AnalysisTemplateTreeNode parentNode)
		{
			for (int i = parentNode.HitFilter.Criteria.Count - 1; i > -1; i--)
			{
				if (parentNode.HitFilter.Criteria[i] is RelativeDateCriterion)
				{
					parentNode.HitFilter.Criteria.RemoveAt(i);
				}
			}

			if (parentNode.Children.Count > 0) 
			{
				foreach (AnalysisTemplateTreeNode child in parentNode.Children)
				{
					DateFilterCriteriaRemoval(child);
				}
			}
		}

		/// <summary>
		/// Returns the first direct child whose text matches exactly, or null; it does not search
		/// deeper levels.
		/// </summary>
		private TreeNode Find(TreeNodeCollection nodes, string text)
		{
			foreach (TreeNode node in nodes)
			{
				if (node.Text == text)
				{
					return node;
				}
			}
			return null;
		}

		/// <summary>
		/// Prefix test: key2 matches when its first values equal all of key1's. For example, (A)
		/// matches (A, B) but not (B, A). A null or empty key1 matches everything, and a key2
		/// shorter than key1 never matches.
		/// </summary>
		private bool KeyMatch(FieldValues key1, FieldValues key2)
		{
			if (key1 == null || key1.Values.Length == 0)
			{
				return true;
			}

			if (key2.Values.Length < key1.Values.Length)
			{
				return false;
			}

			for (int i = 0; i < key1.Values.Length; i++)
			{
				if (!key1.Values[i].Equals(key2.Values[i]))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// For each child template node with results, keeps the result keys that extend currentKey
		/// and adds one page per key. Keyed pages go under a folder named after the key, and each
		/// page's children are built recursively with that page's key.
		/// </summary>
		private void BuildReport(WebReport report, StoredAnalysisReport reportData, TreeNodeCollection treeNode, AnalysisTemplateTreeNode templateNode, FieldValues currentKey)
		{
			// Process the main data.
			Dictionary<string, ResultNodeHash> dictionary = reportData.Report;
			ResultNodeHash thisTableHash = (dictionary.ContainsKey(templateNode.ID.ToString())) ? dictionary[templateNode.ID.ToString()] : null;

			// Process all sub analysis type reports that are not due to be hidden.
			foreach (AnalysisTemplateTreeNode childNode in templateNode.Children)
			{
				dictionary = reportData.Report;
				ResultNodeHash subTableHash = (dictionary.ContainsKey(childNode.ID.ToString())) ? dictionary[childNode.ID.ToString()] : null;

				if (subTableHash != null)
				{
					List<FieldValues> matchingKeys = new List<FieldValues>();
					List<FieldValues> uniqueKeys = new List<FieldValues>();

					// Search for all keys that have the same name being appended on them.
					// Populate them in matching keys list.
					foreach (FieldValues subTableKey in subTableHash.Table.Keys)
					{
						if (KeyMatch(currentKey, subTableKey))
						{
							matchingKeys.Add(subTableKey);
						}
					}

					FieldValues lookupKey = currentKey ?? Exporter.SpecialCase;

					// When several keys match and this level has a table for lookupKey, keys are
					// rebuilt from that table's rows in row order. Each row's key columns are
					// appended to currentKey, or wrapped when there is none.
					if (matchingKeys.Count > 1 &&
						lookupKey != null &&
						thisTableHash.Table.ContainsKey(lookupKey))
					{
						QueryDataTable currentDataTable = ((AnalysisNode)thisTableHash.Table[lookupKey]).Element.DataTable;
						int[] indexOfKeys = currentDataTable.Definition.GetKeyIndexes();

						// Append the key of each row to the current key, or wrap it when there is no current key.
						foreach (DataRowView row in currentDataTable.CreateView())
						{
							object[] currentKeys = new object[indexOfKeys.Length];
							int counter = 0;
							foreach (int index in indexOfKeys)
							{
								currentKeys[counter++] = row.Row[index];
							}

							FieldValues currentKeyToAdd = (currentKey != null) ? currentKey.GetCopyOfValuesAppended(new FieldValues(currentKeys)) : new FieldValues(new FieldValues(currentKeys));
							uniqueKeys.Add(currentKeyToAdd);
						}
					}
					else
					{
						uniqueKeys.AddRange(matchingKeys);
					}

					foreach (FieldValues uniqueKey in uniqueKeys)
					{
						if (KeyMatch(currentKey, uniqueKey))
						{
							TreeNode groupNode = null, actualReportNode = null;

							// A key holding only the special_case marker puts its page directly
							// under treeNode without a folder. Its children are built with a null
							// key, which KeyMatch treats as matching everything.
							if (uniqueKey.Values.Length == 1 && ((FieldValues)uniqueKey.Values[0]).Values[0] is string
								&& (string)((FieldValues)uniqueKey.Values[0]).Values[0] == "special_case")
							{
								groupNode = null;
								// Check if the report already exists.
								// If not, then add it.
								actualReportNode = Find(treeNode, childNode.Name);
								// Find stops a second page with the same name being added under
								// the same parent.
								if (actualReportNode == null)
								{
									// Build the report as a separate page entry.
									string viewID = Guid.NewGuid().ToString();
									ActiveReportViews.Add(viewID, new AnalysisReportView(childNode, uniqueKey, ((AnalysisNode)subTableHash.Table[uniqueKey]).Element.DataTable.CreateView()));

									actualReportNode = new TreeNode(childNode.Name, "view:" + viewID, VantageWeb.VirtualPath("/Images/PageGraph.png"));
									treeNode.Add(actualReportNode);
									BuildReport(report, reportData, actualReportNode.ChildNodes, childNode, null);
								}
							}

							else
							{
								// Build a folder for the parent key value and only display pages within.
								string groupName = VantageWeb.KeyName((LoginInfo)Session["login"], templateNode.QueryDef.GetKeyDisplayNames(), uniqueKey, true);
								// Folders are reused by display name, so keys with the same name
								// share one folder.
								groupNode = Find(treeNode, groupName);
								if (groupNode == null)
								{
									groupNode = new TreeNode(groupName, "key:" + groupName, VantageWeb.VirtualPath("/Images/Folder.png"));
									treeNode.Add(groupNode);
								}

								// Check if the report already exists.
								// If not, then add it.
								actualReportNode = Find(groupNode.ChildNodes, childNode.Name);
								if (actualReportNode == null)
								{
									// Build the report as a separate page entry.
									string viewID = Guid.NewGuid().ToString();

									AnalysisNode tableHash = (AnalysisNode)subTableHash.Table[uniqueKey];

									// When the child has no result for this key, no page is added.
									if (tableHash != null)
									{
										ActiveReportViews.Add(viewID, new AnalysisReportView(childNode, uniqueKey, tableHash.Element.DataTable.CreateView()));

										actualReportNode = new TreeNode(childNode.Name, "view:" + viewID, VantageWeb.VirtualPath("/Images/PageGraph.png"));
										groupNode.ChildNodes.Add(actualReportNode);
										BuildReport(report, reportData, actualReportNode.ChildNodes, childNode, uniqueKey);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Replaces both the empty and report panels with the error panel showing the message.
		/// </summary>
		private void ShowError(string message)
		{
			emptyPanel.Visible = false;
			reportPanel.Visible = false;
			errorPanel.Visible = true;
			errorLabel.Text = message;
		}

		/// <summary>
		/// Writes a hidden filterTemplate field and one link per template, in the same order and
		/// de-duplication as the dropdown. Clicking a link sets the hidden field to the family and
		/// posts back with the filterTemplateChange argument. Families are JavaScript-encoded, then
		/// attribute-encoded, and display names are HTML-encoded.
		/// </summary>
		protected void WriteTemplateList()
		{
			LoginInfo login = (LoginInfo)Session["Login"];

			// Create a list of templates to display in the filter.
			var VRTable = new Dictionary<TemplateID, WebReportContentInfo>();

			foreach (var vr in VantageWeb.Reports.GetRelevantReports(login))
			{
				var templateInfo = VantageWeb.Reports.GetReportInfo(vr);

				if (VRTable.ContainsKey(templateInfo.TemplateID) == false)
				{
					VRTable.Add(templateInfo.TemplateID, templateInfo);
				}
			}

			List<TemplateID> Templates = new List<TemplateID>(VRTable.Keys);
			Templates.Sort(delegate(TemplateID a, TemplateID b)
			{
				return a.DisplayName.CompareTo(b.DisplayName);
			});

			// Create the array of view reports.
			Response.Write(@"<input type=""hidden"" id=""filterTemplate"" name=""filterTemplate"" value=""" + HttpUtility.HtmlAttributeEncode(FilterTemplate) + @""" />");

			foreach (var id in Templates)
			{
				Response.Write(string.Format("<div class=\"" + (id.Family == FilterTemplate ? "dynamicReportsTypeEntrySelected" : "dynamicReportsTypeEntry") + "\"><a href=\"#\"\" onclick=\"document.getElementById('filterTemplate').value = '{1}'; {3}; return true;\" title=\"{2}\">{2}</a></div>", VantageWeb.VirtualPath("/DynamicReports/Default.aspx"), HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(id.Family)), HttpUtility.HtmlEncode(id.DisplayName), this.Page.ClientScript.GetPostBackEventReference(this, "filterTemplateChange")));
			}
		}

		#endregion

		/// <summary>
		/// Changing the dropdown behaves exactly like pressing the filter button.
		/// </summary>
		protected void templateDropdown_SelectedIndexChanged(object sender, EventArgs e)
		{
			goFilterButton_Click(null, null);
		}
		
		/// <summary>
		/// Class to sort graph times in ascending order.
		/// </summary>
		internal class GraphTimeSorter : IComparer
		{
			/// <summary>
			/// Orders points by the long time index in Data, with the difference cast to int. Any
			/// pair where either point lacks a long index compares equal.
			/// </summary>
			public int Compare(object x, object y)
			{
				if (x is GraphPoint &&
					((GraphPoint)x).Data is long &&
					y is GraphPoint &&
					((GraphPoint)y).Data is long)
				{
					return (int)((long)((GraphPoint)x).Data - (long)((GraphPoint)y).Data);
				}

				return 0;
			}
		}
	}
}
