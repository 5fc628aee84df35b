/*
 * Lists the analyses visible to the logged-in user in a `WebView` grid, with name filtering,
 * column sorting, an organization filter and bulk deletion. `Page_Load` checks access through
 * `VantageWeb.EnsureAll`, defines four columns and wires the grid's data, identity, filter and
 * sort callbacks to this page. `OnLoadComplete` then loads the analyses into `currentAnalyses`,
 * applies the organization filter, orders them newest first and sets the grid's row count. Every
 * callback receives row numbers that index into `currentAnalyses`, so the grid needs
 * `OnLoadComplete` to have run before it asks for rows.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.WebControls;
using SyviNia.Common;
using SyviNia.Library;
using SyviNia.Vantage.WebModule.Code;
using SyviNia.Vantage.WebModule.Controls;

namespace SyviNia.Vantage.WebModule.Analysis
{
	public class Manage : System.Web.UI.Page
	{
		WebAnalysis[] currentAnalyses;

		protected Label Label3;
		protected Label Label1;
		protected OrganizationFilter organizationFilter;
		protected WebView analysisView;

		protected void Page_Load(object sender, EventArgs e)
		{
			if (!VantageWeb.EnsureAll(this, "Analysis", true))
				return;

			// Determine login.
			LoginInfo login = (LoginInfo)Session["Login"];

			// Populate the view.
			analysisView.Columns = new WebViewColumn[]
			{
				new WebViewColumn("", false),
				new WebViewColumn(VantageWeb.Localize("Analysis.Columns.Name"), false),
				new WebViewColumn(VantageWeb.Localize("Analysis.Columns.AttributedTo"), false),
				new WebViewColumn(VantageWeb.Localize("Analysis.Columns.AddedOn"), true)
			};
			// Column 0 only shows an icon, so sorting on it would have nothing to compare; the
			// sort callback has no case for it either.
			analysisView.Columns[0].Sortable = false;
			// Added On starts descending (-1), which matches the newest-first order that
			// `OnLoadComplete` gives `currentAnalyses`.
			analysisView.Columns[3].InitialSortDirection = -1;
			// The delete tool is only offered to users with the Analysis permission, and
			// `DeleteAnalyses` checks that permission again when it runs.
			if (VantageWeb.HasPermission(login, "Analysis"))
			{
				analysisView.Toolbar.Add(new WebViewTool("deleteAnalyses", null, VantageWeb.Localize("Analysis.Tools.DeleteAnalysis"), VantageWeb.Localize("Analysis.Tools.DeleteAnalysis.Hint"), VantageWeb.VirtualPath("/Images/Delete.png"), DeleteAnalyses, VantageWeb.Localize("Analysis.Tools.DeleteAnalysis.Confirm")));
			}
			analysisView.AllowToolbar = true;
			analysisView.AllowSelection = true;
			analysisView.AllowMultiSelect = true;
			analysisView.AllowHtml = true;
			analysisView.NeedData = AnalysisViewNeedData;
			analysisView.NeedIdentity = AnalysisViewNeedIdentity;
			analysisView.AllowFilter = true;
			analysisView.PerformFilter = AnalysisViewPerformFilter;
			analysisView.AllowSort = true;
			analysisView.PerformSort = AnalysisViewPerformSort;

			// Organization filter.
			organizationFilter.Visible = VantageWeb.Badge.Permits.Allow("Organization.Filter") && VantageWeb.HasPermission(login, "Organization Filter");
		}

		/// <summary>
		/// ASP.NET raises `LoadComplete` after `Load` and after postback event handling, so the
		/// list built here comes from the stored analyses as they stand once those handlers have
		/// run.
		/// </summary>
		protected override void OnLoadComplete(EventArgs e)
		{
			base.OnLoadComplete(e);
			LoginInfo login = (LoginInfo)Session["Login"];
			if (login != null)
			{
				currentAnalyses = VantageWeb.Analyses.GetRelevantAnalyses(login);
				// The organization filter uses each analysis's `Attribution` to decide which
				// entries to keep.
				currentAnalyses = organizationFilter.Filter(currentAnalyses, delegate(WebAnalysis o) { return o.Attribution; });
				// Negating `CompareTo` reverses the order, so an analysis added later comes before
				// an earlier one.
				Array.Sort(currentAnalyses, (a, b) =>
				{
					return -a.Date.CompareTo(b.Date);
				});
				analysisView.Count = currentAnalyses.Length;
				// The organization filter stays hidden if it was already hidden, and it is also
				// hidden when filtering left no rows.
				if (organizationFilter.Visible)
					organizationFilter.Visible = analysisView.Count > 0;
			}
		}
		
		/// <summary>
		/// Uses the analysis Guid as the row's identity; `DeleteAnalyses` turns the selected IDs
		/// back into Guids.
		/// </summary>
		string AnalysisViewNeedIdentity(WebView sender, int row, int physicalRow)
		{
			LoginInfo login = (LoginInfo)Session["Login"];
			return currentAnalyses[row].Guid.ToString();
		}

		/// <summary>
		/// Builds the HTML for one cell, with every data value HTML-encoded; column numbers follow
		/// the order in `Page_Load`.
		/// </summary>
		string AnalysisViewNeedData(WebView sender, int column, int row, int physicalRow)
		{
			LoginInfo login = (LoginInfo)Session["Login"];
			WebAnalysis analysis = currentAnalyses[row];
			switch (column)
			{
				case 0: // Type Icon.
					return "<img src=\"" + VantageWeb.VirtualPath("/Images/Analysis.png") + "\" />";

				case 1: // Name.
					return string.Format("<a href=\"" + VantageWeb.VirtualPath("/Analysis/View.aspx") + "?id={0}\">{1}</a>", HttpUtility.HtmlEncode(analysis.Guid.ToString()), HttpUtility.HtmlEncode(analysis.Name));

				case 2: // Attribution.
					// The tooltip shows the full attribution path and the cell shows the short
					// attribution text.
					return string.Format("<span title=\"{0}\">{1}</span>", HttpUtility.HtmlEncode(VantageWeb.DisplayPathAttribution(login, analysis.Attribution)), HttpUtility.HtmlEncode(VantageWeb.DisplayAttribution(login, analysis.Attribution)));

				case 3: // Added On.
					return HttpUtility.HtmlEncode(analysis.Date.ToString("yyyy-MM-dd HH:mm:ss"));
			}
			// Any column number outside 0 to 3 renders as an empty cell.
			return "";
		}

		/// <summary>
		/// Keeps the row if the name or the full attribution path contains the filter text,
		/// ignoring case. For example, "fin" matches a name of "Finance Q1". The result is a list
		/// of indexes into `currentAnalyses`, in their current order.
		/// </summary>
		int[] AnalysisViewPerformFilter(WebView sender, string filter)
		{
			LoginInfo login = (LoginInfo)Session["Login"];
			List<int> sorted = new List<int>();
			for (int i = 0; i < currentAnalyses.Length; i++)
			{
				WebAnalysis analysis = currentAnalyses[i];
				if (analysis.Name.ToLower().Contains(filter.ToLower()) || VantageWeb.DisplayPathAttribution(login, analysis.Attribution).ToLower().Contains(filter.ToLower()))
					sorted.Add(i);
			}
			return sorted.ToArray();
		}

		/// <summary>
		/// Sorts the grid's index array in place. `direction` is 1 or -1 and multiplies each
		/// comparison, so -1 reverses the order; the icon column is left unsorted.
		/// </summary>
		void AnalysisViewPerformSort(WebView sender, int column, int direction, int[] indexes)
		{
			LoginInfo login = (LoginInfo)Session["Login"];
			switch (column)
			{
				case 1:
					Array.Sort(indexes, (a, b) =>
					{
						return direction * currentAnalyses[a].Name.CompareTo(currentAnalyses[b].Name);
					});
					break;

				case 2:
					Array.Sort(indexes, (a, b) =>
					{
						return direction * VantageWeb.DisplayAttribution(login, currentAnalyses[a].Attribution).CompareTo(VantageWeb.DisplayAttribution(login, currentAnalyses[b].Attribution));
					});
					break;

				case 3:
					Array.Sort(indexes, (a, b) =>
					{
						return direction * currentAnalyses[a].Date.CompareTo(currentAnalyses[b].Date);
					});
					break;
			}
		}

		void CreateAnalysis(WebView view, WebViewTool tool, string param)
		{
			Response.Redirect(VantageWeb.VirtualPath("/Analysis/Create.aspx"));
		}

		/// <summary>
		/// Deletes every analysis selected in the grid, but only when the user holds the Analysis
		/// permission.
		/// </summary>
		void DeleteAnalyses(WebView view, WebViewTool tool, string param)
		{
			LoginInfo login = (LoginInfo)Session["Login"];
			if (VantageWeb.HasPermission(login, "Analysis"))
			{
				string[] uids = analysisView.GetSelectedIDs();
				foreach (string id in uids)
					VantageWeb.Analyses.Delete(new Guid(id));
			}
		}
	}
}
