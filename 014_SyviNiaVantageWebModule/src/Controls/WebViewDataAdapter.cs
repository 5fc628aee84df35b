#region using

using System;
using System.Data;
using System.Collections.Generic;
using SyviNia.Common;
using SyviNia.Library;
using SyviNia.Vantage.WebModule.Code;

#endregion

namespace SyviNia.Vantage.WebModule.Controls
{
	/// <summary>
	/// This class separates the input, manipulation and display system from the data source system. The only dependences for data managed this way is that it is provided as a WebTable class.
	/// </summary>
	public class WebViewDataAdapter
	{
		#region Options

		/// <summary>
		/// Options that control the functionality of this adapter
		/// </summary>
		[Flags]
		public enum Options
		{
			/// <summary>
			/// No options
			/// </summary>
			None = 0,

			/// <summary>
			/// Include a Rank column
			/// </summary>
			RankColumn = 1,

			/// <summary>
			/// If the relevant cell is a user, scramble their name if required
			/// </summary>
			ScrambleUser = 2,

			/// <summary>
			/// Do not show a footer row
			/// </summary>
			NoFooter = 4,

			/// <summary>
			/// Automatically convert any user or computer cells to actual links to that item's page
			/// </summary>
			Autolink = 8
		}

		#endregion

		#region Private member variables

		/// <summary>
		/// The WebView that provides the display of the data stored within this adapter
		/// </summary>
		private WebView webView;

		/// <summary>
		/// The data provided to this system
		/// </summary>
		private WebTable webTable;

		/// <summary>
		/// The options that control the behaviour of this adapter system
		/// </summary>
		private Options options;

		private DateTime startDate;
		private DateTime endDate;

		private string separatorFilter = "";
		private FilterDefinition templateFilter;
		private Type schema;
		private SyviNia.Common.Queries.QueryDefinition definition;

		private bool isWrappedTrendData = false;

		#endregion

		/// <summary>
		/// Create a new adapter with the specified options, to adapt the provided webTable for display on the specified webView
		/// </summary>
		/// <param name="webView">The view that will display this data</param>
		/// <param name="webTable">A WebTable object containing the information that will support that view</param>
		/// <param name="options">Any options that control the behaviour of this adapter</param>
		/// <param name="definition">The query definition used to produce the table; may not be null</param>
		public WebViewDataAdapter(WebView webView, WebTable webTable, Options options, SyviNia.Common.Queries.QueryDefinition definition)
		{
			this.webView = webView;
			this.webTable = webTable;
			this.options = options;
			this.definition = definition;
			// Schema stays null when no definition is given; FurtherAnalysisPrep dereferences it,
			// so that call needs a definition.
			if (definition != null) {
				schema = definition.Schema;
			}
			// Adapt runs last because it reads the options and the definition set just above.
			Adapt();
		}

		#region Public accessors

		/// <summary>
		/// The view that will display this data
		/// </summary>
		public WebView WebView
		{
			get { return webView; }
		}

		/// <summary>
		/// The table that will provide the underlying data to the view
		/// </summary>
		public WebTable WebTable
		{
			get { return webTable; }
		}

		/// <summary>
		/// Include a rank column in the output
		/// </summary>
		private bool OptionRankColumn
		{
			get { return (options & Options.RankColumn) == Options.RankColumn; }
		}

		/// <summary>
		/// Scramble names where necessary in the output
		/// </summary>
		private bool OptionScrambleUser
		{
			get { return (options & Options.ScrambleUser) == Options.ScrambleUser; }
		}

		/// <summary>
		/// Do not show a footer row in the output
		/// </summary>
		private bool OptionNoFooter
		{
			get { return (options & Options.NoFooter) == Options.NoFooter; }
		}

		/// <summary>
		/// Autolink user and computer relevant fields
		/// </summary>
		private bool OptionAutolink
		{
			get { return (options & Options.Autolink) == Options.Autolink; }
		}

		/// <summary>
		/// Returns -1 if there is a rank column to allow the views column index to point at the rank column
		/// </summary>
		private int ViewColOffset
		{
			get
			{
				if (OptionRankColumn)
					return -1;
				else
					return 0;
			}
		}

		/// <summary>
		/// The start date that was applied for this webtable data
		/// </summary>
		public DateTime StartDate {
			get { return startDate; }
		}

		/// <summary>
		/// The end date that was applied for this webtable data
		/// </summary>
		public DateTime EndDate {
			get { return endDate; }
		}

		#endregion

		#region private methods

		/// <summary>
		/// Determines how many times a '|' or another separator appears in the line.
		/// </summary>
		/// <param name="line">The line to search</param>
		/// <returns>The count of divisions in the line</returns>
		private int Count(string line, string separator)
		{
			// Counts non-overlapping occurrences of a possibly multi-character separator; a
			// partial match that fails restarts at the failing character without re-testing it.
			int count = 0;
			int index = 0;
			int sepIndex = 0;
			int sepMatch = 0;

			// An empty separator throws here on the first character, since separator[0] does not
			// exist.
			for (; index < line.Length; index++) {
				if (line[index] == separator[sepIndex]) {
					sepMatch++;
					if (sepMatch == separator.Length) {
						count++;
						sepIndex = 0;
						sepMatch = 0;
					}
					else {
						sepIndex++;
					}
				}
				else {
					sepMatch = 0;
					sepIndex = 0;
				}
			}

			return count;
		}


		private string RemoveEscapeForwardSlash(string filter)
		{
			// Strips each "EscapeForwardSlash(" wrapper and its closing parenthesis, recursing
			// until none remain.
			int marker = filter.IndexOf("EscapeForwardSlash(", StringComparison.Ordinal);
			if (marker > -1) {
				int removeIndex = filter.IndexOf(") ", marker, StringComparison.Ordinal);
				int endFilters = filter.IndexOf(")), ", marker, StringComparison.Ordinal);

				// When ")), " comes before ") ", the wrapper ends at the earlier closing
				// parenthesis, so that one is removed instead.
				if (endFilters != -1 && removeIndex > endFilters) {
					removeIndex = endFilters;
				}

				// The closing parenthesis is removed before the 19-character marker so
				// removeIndex, which lies after the marker, still points at the right character.
				filter = filter.Remove(removeIndex, 1);
				filter = filter.Remove(marker, 19);

				if (filter.Contains("EscapeForwardSlash(")) {
					filter = RemoveEscapeForwardSlash(filter);
				}
			}

			return filter;
		}

		/// <summary>
		/// Converts a series of separated strings such as delimited|separated|like|this into an array of strings.
		/// </summary>
		/// <param name="line">The line to convert</param>
		/// <returns>An array of the separated strings (minus separators of course)</returns>
		private string[] ExtractStrings(string line, string separator)
		{
			List<string> strings = new List<string>();

			int index = 0;
			int sepIndex = 0;
			int start = 0;
			int sepMatch = 0;

			for (; index < line.Length; index++) {
				if (line[index] == separator[sepIndex]) {
					sepMatch++;
					if (sepMatch == separator.Length) {
						strings.Add(line.Substring(start, index + 1 - sepMatch - start));
						sepIndex = 0;
						start = index + 1;
						sepMatch = 0;
					}
					else {
						sepIndex++;
					}
				}
				else {
					// On a broken partial match the index steps back one so the failing character
					// is tested again as a possible separator start; "a||b" with "||" still splits
					// correctly after "|x".
					if (sepMatch > 0) {
						index--;
					}
					sepMatch = 0;
					sepIndex = 0;
				}
			}

			// The text after the last separator is always added, so an empty line yields one empty
			// string and a trailing separator yields a trailing empty entry.
			strings.Add(line.Substring(start));

			return strings.ToArray();
		}

		#endregion

		/// <summary>
		/// Return a filter statement that would return only the data shown in this view
		/// </summary>
		public string FurtherAnalysisFilter
		{
			get
			{
				if (!webView.AllowFurtherAnalysis)
					return "";

				string furtherAnalysisFilter = "";

				// Separator Filter
				if (SeparatorFilter != null && SeparatorFilter != "") {
					furtherAnalysisFilter += SeparatorFilter + " && ";
				}

				// Append the template filter if there is one
				string criteria = TemplateFilter.Criteria.GetExpression();
				// Skipped when equal to the definition filter so the same expression is not
				// appended twice below.
				if (criteria != null && criteria != "" && criteria != Definition.Filter) {
					furtherAnalysisFilter += criteria + " && ";
				}

				// Append the existing filter if there is one that is not default
				if (Definition != null && Definition.Filter != null && Definition.Filter != "") {
					furtherAnalysisFilter += Definition.Filter + " && ";
				}

				// Braces are doubled to emit literal braces around the dates, e.g.
				// ([DateTime.Date] >= {2020-01-05}).
				string dateFilter = string.Format("(([DateTime.Date] >= {{{0:yyyy-MM-dd}}}) && ([DateTime.Date] <= {{{1:yyyy-MM-dd}}}))", startDate, endDate);
				// Equal start and end give a single-day equality test instead of a range.
				if (startDate == endDate) {
					dateFilter = string.Format("(([DateTime.Date] = {{{0:yyyy-MM-dd}}}))", startDate);
				}
				furtherAnalysisFilter += dateFilter;
				return furtherAnalysisFilter;
			}

			// end getter
		}

		public FilterDefinition TemplateFilter
		{
			get { return templateFilter; }
			set
			{
				templateFilter = value;

				// Remove any date filters, because the further analysis will need to deal with that
				for (int i = templateFilter.Criteria.Count - 1; i > -1; i--) {
					// Date criteria are dropped because FurtherAnalysisFilter appends its own date
					// range from StartDate and EndDate.
					if (templateFilter.Criteria[i] is DateCriterion || templateFilter.Criteria[i] is RelativeDateCriterion) {
						templateFilter.Criteria.RemoveAt(i);
					}
				}
			}
			// end setter
		}

		public string SeparatorFilter
		{
			get { return separatorFilter; }
			set
			{
				separatorFilter = value;
			}
		}

		/// <summary>
		/// The schema type that this adapter is filtering with
		/// </summary>
		public Type Schema
		{
			get { return schema; }
		}

		public SyviNia.Common.Queries.QueryDefinition Definition
		{
			get { return definition; }
		}

		public bool IsWrappedTrendData {
			get {
				return isWrappedTrendData;
				// end getter
			}
			set {
				isWrappedTrendData = value;
				// end setter
			}
		}

		/// <summary>
		/// Prepares the view further analysis variables, with a webstorage being used for date matching
		/// </summary>
		/// <param name="login"> LoginInfo for the service to check with</param>
		/// <param name="start"> Start time for the data</param>
		/// <param name="end"> End time for the data</param>
		public void FurtherAnalysisPrep(LoginInfo login, DateTime start, DateTime end)
		{
			FurtherAnalysisPrep(login, start, end, false);
		}

		/// <summary>
		/// Prepares the view further analysis variables, with a webstorage being used for date matching
		/// </summary>
		/// <param name="login"> LoginInfo for the service to check with</param>
		/// <param name="start"> Start time for the data</param>
		/// <param name="end"> End time for the data</param>
		/// <param name="dynamic"> Wether to use dynamic date comparison </param>
		public void FurtherAnalysisPrep(LoginInfo login, DateTime start, DateTime end, bool dynamic)
		{
			if (webView.AllowFurtherAnalysis) {
				startDate = start;
				endDate = end;
				bool allowFurtherAnalysis = false;
				bool startInRange = false;
				bool endInRange = false;
				WebStorage[] storages = VantageWeb.Storages.GetRelevantStorages(login);
				for (int i = 0; i < storages.Length; i++) {
					for (int j = 0; j < storages[i].Schemas.Length; j++) {
						string schemaName = storages[i].Schemas[j].Name;

						Type baseSchemaType = Loader.Info.GetBaseSchema(storages[i].Schemas[j]);
						// A storage matches when its schema, or that schema's base schema, has the
						// same name as this adapter's schema.
						if (schema.Name == schemaName || (baseSchemaType != null && schema.Name == baseSchemaType.Name)) {
							// Dynamic mode only needs the ranges to overlap; otherwise both start
							// and end must each fall inside a single storage's range.
							if (dynamic) {
								if (start.Date <= storages[i].RangeEnd.Date) {
									startInRange = true;
								}
								if (end.Date >= storages[i].RangeStart.Date) {
									endInRange = true;
								}
							}
							else {
								if (storages[i].RangeStart.Date <= start.Date) {
									if (storages[i].RangeEnd.Date >= start.Date) {
										startInRange = true;
									}
								}
								if (storages[i].RangeStart.Date <= end.Date) {
									if (storages[i].RangeEnd.Date >= end.Date) {
										endInRange = true;
									}
								}
							}
							// The in-range flags are not reset between storages, so start and end
							// may be satisfied by different storages.
							if (startInRange && endInRange) {
								allowFurtherAnalysis = true;
								break;
							}
						}

						// end of for all schema
					}
					if (allowFurtherAnalysis)
						break;

					// end of for all storages
				}
				webView.AllowFurtherAnalysisEnabled = allowFurtherAnalysis;
				webView.IsTrendWrappedReport = IsWrappedTrendData;

				List<int> allowFurtherAnalysisFields = new List<int>();
				for (int i = 0; i < Definition.Columns.Count; i++) {
					// Only non-aggregated columns are offered for further analysis, shifted by one
					// when a rank column occupies view column 0.
					if (Definition.Columns[i].Aggregate == SyviNia.Common.Queries.Aggregate.None) {
						if (OptionRankColumn)
							allowFurtherAnalysisFields.Add(i + 1);
						else
							allowFurtherAnalysisFields.Add(i);
					}
				}
				webView.AllowFurtherAnalysisFields = allowFurtherAnalysisFields;
				// end of if allow further analysis

			}
		}

		/// <summary>
		/// Performs the data adaptoion and hookup as specified; called at the end of the constructor
		/// </summary>
		private void Adapt()
		{

			// designate the number of columns to the view
			webTable.ScrambleUsers = OptionScrambleUser;
			// A view sort column of -1 means the view has no sort yet, so it takes the table's;
			// otherwise the view's choice is pushed to the table.
			if (webView.SortColumn == -1) {
				webView.SortColumn = webTable.SortColumn - ViewColOffset;
				webView.SortDirection = webTable.SortDirection;
			}
			else {
				webTable.SortColumn = webView.SortColumn + ViewColOffset;
				webTable.SortDirection = webView.SortDirection;
			}
			webView.NeedCount = new WebViewNeedCountDelegate(NeedCount);
			webView.Columns = new WebViewColumn[OptionRankColumn ? webTable.Columns.Count + 1 : webTable.Columns.Count];
			if (OptionRankColumn) {
				webView.Columns[0] = new WebViewColumn("", true);
				webView.Columns[0].Sortable = false;
			}
			int[] keyIndexes = webTable.KeyIndexes();
			for (int i = 0; i < webTable.Columns.Count; i++) {
				string expression = "";
				if (Definition != null && i < Definition.Columns.Count) {
					expression = Definition.Columns[i].Expression;
				}
				// Autolink marks only key columns as links; each table column lands one place
				// right when a rank column exists.
				webView.Columns[i - ViewColOffset] = new WebViewColumn(webTable.Columns[i].ColumnName, false, OptionAutolink ? Array.IndexOf(keyIndexes, i) > -1 : false, webTable.ColumnColor(i), expression);
				// We need to store the sort direction seperately from the direction in the view, to allow the view to reverse direction on click of the sortable link.
				webView.Columns[i - ViewColOffset].InitialSortDirection = webTable.InitialSortDirection(i);
			}

			// support for the new way the webview does its data and is passed to the DataGrid
			webView.NeedData = new WebViewNeedDataDelegate(NeedData);
			if (!OptionNoFooter) {
				webView.NeedFooter = new WebViewNeedFooterDelegate(NeedFooter);
			}
			webView.AllowSort = true;
			webView.PerformSort = new WebViewPerformSortDelegate(PerformSort);
			webView.AllowFilter = true;
			webView.PerformFilter = new WebViewPerformFilterDelegate(PerformFilter);

			webView.DataType = new WebViewNeedDataTypeDelegate(DataType);
			webView.NeedTrendBool = new WebViewNeedDataTrendDelegate(NeedTrendBool);
		}

		/// <summary>
		/// Returns the text that could be displayed for the index and value (very similar to webtable.display)
		/// </summary>
		/// <param name="view">the dataview to perform the display upon</param>
		/// <param name="index">the index to display for row, or -1 for columns</param>
		/// <param name="value">the value to display</param>
		/// <returns>the display value</returns>
		private string GetDisplayValue(System.Data.DataView view, int index, object value)
		{
			NeedDisplayValueEventArgs arguments = new NeedDisplayValueEventArgs(index, value);
			VantageWeb.NeedDisplayValue(view, arguments);
			return arguments.Text;
		}

		// Below are functions and delegates needed by the views data binding strategy

		private int NeedCount(WebView sender)
		{
			return webTable.Count;
		}

		private bool NeedTrendBool(WebView sender)
		{
			if (webTable == null) {
				return false;
			}
			return webTable.isTrendData();
		}

		private string NeedData(WebView sender, int column, int row, int physicalRow)
		{
			if (OptionRankColumn && column == 0) {
				// Rank comes from the physical display row, so it follows the current sort rather
				// than the underlying data order.
				return (physicalRow+1).ToString("n0");
			}

			return webTable.Display(row, column + ViewColOffset);
		}

		private Type DataType(WebView sender, int column)
		{
			if (OptionRankColumn)
				column--;

			return webTable.Columns[column].DataType;
		}

		private string NeedFooter(WebView sender, int column)
		{
			if (OptionRankColumn && column == 0)
				// there is not footer for the rank column
				return "";

			DataColumn dataColumn = webTable.Columns[column + ViewColOffset];
			string footer = "";
			// An empty table shows "-" in every footer instead of a total.
			if (webTable.Count == 0) {
				footer = "-";
			}
			else if (dataColumn.DataType == typeof(int) || dataColumn.DataType == typeof(long) || dataColumn.DataType == typeof(double)) {
				footer = webTable.Footer(column + ViewColOffset);
			}
			else if (dataColumn.DataType == typeof(TimeSpan)) {
				TimeSpan total = new TimeSpan(0);
				for (int i = 0; i < webTable.Count; i++) {
					// TimeSpan columns are summed here directly; every value in the column must be
					// a TimeSpan or the cast throws.
					total += (TimeSpan)webTable.Value(i, column + ViewColOffset);
				}
				footer = webTable.Display(total, column + ViewColOffset);
			}
			return footer;
		}

		private void PerformSort(WebView sender, int column, int direction, int[] indexes)
		{
			webTable.SortColumn = column + ViewColOffset;
			webTable.SortDirection = direction;
		}

		private int[] PerformFilter(WebView sender, string filter)
		{
			webTable.Filter = filter;
			// Filtering is applied by the table itself, so no row index list is returned to the
			// view.
			return null;
		}

	}
}
