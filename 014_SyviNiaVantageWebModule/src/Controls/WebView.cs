/*
 * Renders a paged, sortable and filterable HTML table as an ASP.NET server control. Every cell,
 * row count, row identity and footer value comes from delegates the host page assigns, not from a
 * bound data source. Each render asks PerformFilter for a list of data-row indices and lets
 * PerformSort reorder that list, or a fresh 0..n-1 list, then slices one page and calls NeedData
 * for each cell. Page, sort column, sort direction and filter live in ViewState, while the page
 * size round-trips through a hidden input. Header, cell, pager, filter and toolbar clicks post
 * back strings such as "p/3" or "c/1", which RaisePostBackEvent parses to update that state before
 * the next render.
 */
namespace SyviNia.Vantage.WebModule.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Drawing;
    using System.ComponentModel;
    using System.Web.UI;
    using SyviNia.Library;
    using SyviNia.Vantage.WebModule.Code;

    /// <summary>
    /// Table control that gets all of its data from callback fields. It implements
    /// IPostBackEventHandler, so paging, sorting, filtering and toolbar clicks all arrive at
    /// RaisePostBackEvent as short '/'-separated strings.
    /// </summary>
    [DefaultProperty("Text"), ToolboxData("<{0}:WebView runat=server></{0}:WebView>")]
    public class WebView : WebControl, IPostBackEventHandler
    {
        /// <summary>
        /// Raised from an "l/row/col" postback when a cell in a column with Links set is clicked.
        /// The row is the data-row index taken from the sorted or filtered list, not the row's
        /// position on screen.
        /// </summary>
        public event WebViewLinkClickedEventHandler LinkClicked;

        /// <summary>
        /// When assigned, supplies the total row count and takes precedence over Count. It is not
        /// used when PerformFilter returns an array, because the filtered length is taken as the
        /// row count instead.
        /// </summary>
        public WebViewNeedCountDelegate NeedCount;
        /// <summary>
        /// Returns a column's value type by column index; RenderFurtherAnalysis uses it to choose
        /// how the value is quoted in the analysis expression.
        /// </summary>
        public WebViewNeedDataTypeDelegate DataType;
        /// <summary>
        /// Returns the text of one cell, given the column index, the data-row index and the
        /// on-screen position. If it is not set, no body rows are written at all.
        /// </summary>
        public WebViewNeedDataDelegate NeedData;
        /// <summary>
        /// Reports whether the data is a trend report. This decides whether analysis icons go on
        /// headers and the first column, or on the columns listed in AllowFurtherAnalysisFields.
        /// </summary>
        public WebViewNeedDataTrendDelegate NeedTrendBool;
        /// <summary>
        /// Returns a row identity from the data-row index and the display position. A non-null
        /// identity gives the row an element id and, with AllowSelection, a checkbox whose name
        /// GetSelectedIDs reads back.
        /// </summary>
        public WebViewNeedIdentityDelegate NeedIdentity;
        /// <summary>
        /// When assigned, a footer row is written with one value per column.
        /// </summary>
        public WebViewNeedFooterDelegate NeedFooter;
        /// <summary>
        /// Receives the column, the direction (1 or -1) and an index array, and must reorder that
        /// array in place. The render reads the same array afterward and takes no other result from
        /// this delegate.
        /// </summary>
        public WebViewPerformSortDelegate PerformSort;
        /// <summary>
        /// Receives the current filter text and returns the matching data-row indices, or null for
        /// no filtering. It is only called when AllowFilter is set.
        /// </summary>
        public WebViewPerformFilterDelegate PerformFilter;
        /// <summary>
        /// Called for every toolbar postback whose tool name does not start with "__view_count_",
        /// after any matching toolbar callbacks. It receives the raw argument plus its second and
        /// third '/' parts.
        /// </summary>
        public WebViewCustomToolDelegate UseCustomTool;

        /// <summary>
        /// Fallback row count, used only when NeedCount is not assigned and no filter list exists.
        /// </summary>
        private int count;
        private bool allowHtml;
        /// <summary>
        /// Not kept in ViewState. RenderContents restores it on each request from the hidden
        /// pagesize input it writes, and a page-size toolbar postback can also set it. A value of 0
        /// puts all rows on one page.
        /// </summary>
        private int pageSize;
        private bool allowSort;
        private bool allowFilter;
        private bool allowSelection;
        private bool allowMultiSelect;
        private bool allowToolbar;
        private bool allowFurtherAnalysis;
        private bool allowFurtherAnalysisUseMouseOverScript;
        /// <summary>
        /// Tools added by the host, rendered before the built-in page-size menu. RaisePostBackEvent
        /// searches only these top-level entries by name.
        /// </summary>
        private List<WebViewTool> toolbar = new List<WebViewTool>();

        /// <summary>
        /// Default icon paths; they pass through VantageWeb.VirtualPath when they are written to
        /// the page.
        /// </summary>
        private string allowFurtherAnalysisON = "/Images/Analysis.png";
        private string allowFurtherAnalysisOFF = "/Images/AnalysisGrey.png";

        /// <summary>
        /// Column indices that get an analysis icon in non-trend reports, and the
        /// FurtherAnalysisImageExists class on body cells.
        /// </summary>
        public List<int> AllowFurtherAnalysisFields = new List<int>();
        /// <summary>
        /// Chooses between the clickable analysis icon, which carries an expression, and the greyed
        /// icon, which has no click handler.
        /// </summary>
        public bool AllowFurtherAnalysisEnabled;
        /// <summary>
        /// In a trend report, suppresses the row-number icon that the first column would otherwise
        /// get.
        /// </summary>
        public bool IsTrendWrappedReport;

        /// <summary>
        /// Seeds ViewState so the int casts in ActivePage, SortColumn and SortDirection never unbox
        /// null. A sort column of -1 with direction 0 means unsorted.
        /// </summary>
        public WebView()
        {
            CssClass = "reportDataTable";
            ViewState["activePage"] = 0;
            ViewState["sortColumn"] = -1;
            ViewState["sortDirection"] = 0;
        }

        protected override void OnLoad(EventArgs e)
        {
            // Reading the posted box on every load keeps a typed filter across other postbacks.
            // Postback events run after OnLoad in the page lifecycle, so an "f/" argument still
            // overrides this value. When AllowFilter is off no box is posted, and the filter
            // becomes empty.
            base.OnLoad(e);

            // Always set the filter (even if it is an empty string)

            Filter = this.Context.Request.Params[this.ClientID + "_filter"] ?? "";
        }

        /// <summary>
        /// Kept in ViewState, so the columns assigned on the first request persist across
        /// postbacks. Null or an empty array makes the control render "No data".
        /// </summary>
        public WebViewColumn[] Columns
        {
            get { return (WebViewColumn[]) ViewState["columns"]; }
            set { ViewState["columns"] = value; }
        }

        public List<WebViewTool> Toolbar
        {
            get { return toolbar; }
        }

        /// <summary>
        /// Used only when NeedCount is not assigned.
        /// </summary>
        [Bindable(true), Category("Data"), DefaultValue(""), Localizable(true)]
        public int Count
        {
            get { return count; }
            set { count = value; }
        }

        [Bindable(true), Category("Data"), DefaultValue(""), Localizable(true)]
        public bool AllowHtml
        {
            get { return allowHtml; }
            set { allowHtml = value; }
        }

        /// <summary>
        /// Same storage as the pageSize field; 0 disables paging and hides the pager.
        /// </summary>
        [Bindable(true), Category("Data"), DefaultValue(0), Localizable(true)]
        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; }
        }

        [Bindable(true), Category("Data"), DefaultValue(false), Localizable(true)]
        public bool AllowSort
        {
            get { return allowSort; }
            set { allowSort = value; }
        }

        [Bindable(true), Category("Data"), DefaultValue(false), Localizable(true)]
        public bool AllowFilter
        {
            get { return allowFilter; }
            set { allowFilter = value; }
        }

        [Bindable(true), Category("Data"), DefaultValue(false), Localizable(true)]
        public bool AllowSelection
        {
            get { return allowSelection; }
            set { allowSelection = value; }
        }

        [Bindable(true), Category("Data"), DefaultValue(false), Localizable(true)]
        public bool AllowMultiSelect
        {
            get { return allowMultiSelect; }
            set { allowMultiSelect = value; }
        }

        [Bindable(true), Category("Data"), DefaultValue(false), Localizable(true)]
        public bool AllowToolbar
        {
            get { return allowToolbar; }
            set { allowToolbar = value; }
        }

        [Bindable(true), Category("FurtherAnalysis"), DefaultValue(false), Localizable(true), Description("Shows a icon to allow you to fire off an event via a confirmation() function script (create the script yourself).")]
        public bool AllowFurtherAnalysis
        {
            get { return allowFurtherAnalysis; }
            set { allowFurtherAnalysis = value; }
        }

        [Bindable(true), Category("FurtherAnalysis"), DefaultValue(false), Localizable(true), Description("Set this to true if you are going to use a mouseover jquery script (available next to this property in the WebView code) to show and hide this icon.")]
        public bool AllowFurtherAnalysisUseMouseOverScript
        {
            get { return allowFurtherAnalysisUseMouseOverScript; }
            set { allowFurtherAnalysisUseMouseOverScript = value; }
        }

        [Bindable(true), Category("FurtherAnalysis"), DefaultValue("/Images/Analysis.png"), Localizable(true), Description("The enabled icon image that is used")]
        public string AllowFurtherAnalysisON
        {
            get { return allowFurtherAnalysisON; }
            set { allowFurtherAnalysisON = value; }
        }

        [Bindable(true), Category("FurtherAnalysis"), DefaultValue("/Images/AnalysisGrey.png"), Localizable(true), Description("The disabled icon image that is used")]
        public string AllowFurtherAnalysisOFF
        {
            get { return allowFurtherAnalysisOFF; }
            set { allowFurtherAnalysisOFF = value; }
        }

        /// <summary>
        /// Zero-based page index. A "p/n" postback may set any value, and RenderContents resets it
        /// to 0 when it is negative or beyond the last page.
        /// </summary>
        public int ActivePage
        {
            get { return (int)ViewState["activePage"]; }
            set { ViewState["activePage"] = value; }
        }

        public int SortColumn
        {
            get { return (int)ViewState["sortColumn"]; }
            set { ViewState["sortColumn"] = value; }
        }

        /// <summary>
        /// 1 is ascending, -1 descending and 0 unsorted. Clicking the same header again negates it.
        /// </summary>
        public int SortDirection
        {
            get { return (int)ViewState["sortDirection"]; }
            set { ViewState["sortDirection"] = value; }
        }

        /// <summary>
        /// Set from the request in OnLoad and from "f/" postbacks, then passed to PerformFilter
        /// during rendering.
        /// </summary>
        public string Filter
        {
            get { return (string)ViewState["filter"]; }
            set { ViewState["filter"] = value; }
        }

        /// <summary>
        /// NeedCount wins over the Count property whenever it is assigned.
        /// </summary>
        private int GetCount()
        {
            if (NeedCount != null)
            {
                return NeedCount(this);
            }
            return count;
        }

        /// <summary>
        /// Restores the constructor's defaults plus an empty filter. Page size and columns are not
        /// touched.
        /// </summary>
        public void Reset()
        {
            ActivePage = 0;
            SortColumn = -1;
            SortDirection = 0;
            Filter = "";
        }

        /// <summary>
        /// Writes the analysis icon for one header or cell. In the enabled state the icon carries
        /// an expression attribute, which a client function named confirmation receives on click.
        /// Text values are escaped and quoted, dates and time spans are wrapped in braces, and
        /// other types are written bare. Example: column Name with value a"b gives (Name IN
        /// ["a\"b"]), which is then HTML-encoded into the attribute.
        /// </summary>
        private void RenderFurtherAnalysis(HtmlTextWriter output, string value, string columnName, Type type)
        {
            if (AllowFurtherAnalysisEnabled)
            {
                string expression;

                // A trend value that already starts with "RowNumber: " is passed through without
                // quoting. This is how the "RowNumber: i" text from the first body column reaches
                // the client.
                if (NeedTrendBool != null && NeedTrendBool(this) && value.StartsWith("RowNumber: ", StringComparison.Ordinal))
                {

                    // This means that this is the very first column of the dataset when wrapped trend analysis results are done. Don't encapsulate
                    expression = value;
                }
                else
                {
                    // Backslashes are doubled before quotes are escaped; otherwise the backslash
                    // added in front of each quote would be doubled as well.
                    if (value.Contains("\\")) { value = value.Replace("\\", "\\\\"); }
                    value = value.Replace("\"", "\\\"");

                    // Columns whose raw name starts with "Alias" are always quoted, whatever type
                    // DataType reports.
                    if (columnName.StartsWith("Alias", StringComparison.Ordinal))
                    {
                        expression = "(" + columnName + " IN [\"" + value + "\"])";
                    }
                    else if ((type == typeof (string[])) || type == typeof (string))
                    {
                        expression = "(" + columnName + " IN [\"" + value + "\"])";
                    }
                    else if (type == typeof (DateTime) || type == typeof(TimeSpan))
                    {
                        expression = "(" + columnName + " IN [{" + value + "}])";
                    }
                    else
                    {
                        expression = "(" + columnName + " IN [" + value + "])";
                    }
                    
                }
                // The source is an empty image that swaps to the ON image on mouse-over, so the
                // icon is visible only while hovering.
                output.Write("<img align=\"right\" class=\"analysisButton\" style=\"cursor: pointer;\" onclick=\"confirmation($(this).attr('expression'))\" expression=\"" + HttpUtility.HtmlEncode(expression) + "\"" + " alt=\"Enabled\" title=\"Further data analysis is available\" src=\""+VantageWeb.VirtualPath("/Images/Empty.png") +"\" onmouseover=\"this.src='" + VantageWeb.VirtualPath(AllowFurtherAnalysisON) + "'\" onmouseout=\"this.src='" + VantageWeb.VirtualPath("/Images/Empty.png") + "'\"></img>");           
            }
            else
            {
                // The disabled icon has no click handler or expression, only a hover image and an
                // explanatory title.
                output.Write("<img align=\"right\" class=\"\" alt=\"Disabled\" title=\"Further data analysis is disabled due to available storages not matching this dataset. Please upload a matching storage.\" src=\"" + VantageWeb.VirtualPath("/Images/Empty.png") + "\" onmouseover=\"this.src='" + VantageWeb.VirtualPath(AllowFurtherAnalysisOFF) + "'\" onmouseout=\"this.src='" + VantageWeb.VirtualPath("/Images/Empty.png") + "'\"></img>");
            }
        }

        /// <summary>
        /// Writes the table in a fixed order: hidden page-size input, table, optional toolbar row,
        /// optional filter row, header, one page of body rows, optional footer, optional pager, and
        /// the selection script.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter output)
        {
            // At design time only bracketed column names are written, and no delegate or request
            // is touched.
            if (this.DesignMode)
            {
                if (Columns != null && Columns.Length > 0)
                {
                    foreach (WebViewColumn column in Columns)
                    {
                        output.Write("[" + column.Name + "]");
                    }
                }
                else
                {
                    output.Write("[WebView]");
                }
                return;
            }

            if (Columns != null && Columns.Length > 0)
            {
                // Get the new pagesize
                if (this.Page.Request.Params[GetElementID("pagesize")] != null &&
                    this.Page.Request.Params[GetElementID("pagesize")] != "")
                {
                    // A posted page size, set by the page-size menu's script or carried over from
                    // the previous render's hidden input, replaces the field. Negative values are
                    // ignored.
                    int requestedPageSize;
                    int.TryParse(this.Page.Request.Params[GetElementID("pagesize")], out requestedPageSize);
                    if (requestedPageSize >= 0)
                    {
                        pageSize = requestedPageSize;
                    }
                }

                // Holds data-row indices in display order. It stays null when filtering is off or
                // PerformFilter returns null, and in that case the row count comes from GetCount.
                int[] filtered = null;
                if (AllowFilter && PerformFilter != null)
                {
                    filtered = PerformFilter(this, Filter);
                }
                int rows = (filtered != null ? filtered.Length : GetCount());

                int[] sorted = filtered;
                // Sorting works on the filtered list when there is one, otherwise on an identity
                // list built here. Either way sorted[i] maps display position i to a data-row
                // index. Example: a filter returns {4,7,9} and PerformSort reorders it to {9,4,7},
                // so the first displayed row shows data row 9.
                if (SortColumn != -1 && SortDirection != 0 && PerformSort != null)
                {
                    if (sorted == null)
                    {
                        sorted = new int[rows];
                        // Initialise the array to be {0,1,...,rows}
                        for (int i = 0; i < sorted.Length; i++)
                        {
                            sorted[i] = i;
                        }
                    }
                    PerformSort(this, SortColumn, SortDirection, sorted);
                }
                // Example: 110 rows with page size 25 gives a last page index of 4, so a posted
                // page 5 falls back to page 0. With page size 0 only the negative check applies.
                if (ActivePage < 0 || (PageSize > 0 && ActivePage > rows/PageSize))
                {
                    ActivePage = 0;
                }
                #region pagesize div
                // The hidden input carries the page size to the next request, because pageSize is
                // not kept in ViewState. Its name matches the key read back above.
                output.WriteBeginTag("input");
                output.WriteAttribute("type", "hidden");
                output.WriteAttribute("id", GetElementID("pagesize"));
                output.WriteAttribute("name", GetElementID("pagesize"));
                output.WriteAttribute("value", PageSize.ToString());
                output.Write(HtmlTextWriter.TagRightChar);
                output.WriteBeginTag("table");
                output.WriteAttribute("id", ClientID);
                output.WriteAttribute("class", CssClass);
                output.Write(HtmlTextWriter.TagRightChar);
                #endregion
                #region waka

                // The toolbar row spans every data column, plus the checkbox column when one is
                // present.
                if (AllowToolbar)
                {
                    output.WriteBeginTag("tr");
                    output.WriteAttribute("class", "toolbarControls");
                    output.Write(HtmlTextWriter.TagRightChar);
                    output.WriteBeginTag("td");
                    output.WriteAttribute("colspan", (Columns.Length + ColumnCountAdjust()).ToString());
                    output.Write(HtmlTextWriter.TagRightChar);
                    #region viewcount
                    // The page-size menu is rebuilt on every render, and the current size gets the
                    // tick image. Each item runs script that sets the hidden input. Because
                    // ChangeViewCountCallback is non-null, each item also posts
                    // "t/__view_count_N/N".
                    WebViewTool view_count = new WebViewTool("__view_count", null, VantageWeb.Localize("WebView.PageSizeOption"),
                                                             VantageWeb.Localize("WebView.PageSizeOption.Hint"),
                                                             VantageWeb.VirtualPath("/Images/Message.png"), null, null, null);
                    string tickImage = VantageWeb.VirtualPath("/Images/Tick.png");
                    string spaceImage = VantageWeb.VirtualPath("/Images/Blank.png");
                    view_count.Children.Add(new WebViewTool("__view_count_25", "25",
                                                            VantageWeb.Localize("WebView.PageSizeOption.ItemCount", 25),
                                                            null, (pageSize == 25 ? tickImage : spaceImage),
                                                            ChangeViewCountCallback, null,
                                                            "$('#" + GetElementID("pagesize") + "').val(25);"));
                    view_count.Children.Add(new WebViewTool("__view_count_50", "50",
                                                            VantageWeb.Localize("WebView.PageSizeOption.ItemCount", 50),
                                                            null, (pageSize == 50 ? tickImage : spaceImage),
                                                            ChangeViewCountCallback,
                                                            null, "$('#" + GetElementID("pagesize") + "').val(50);"));
                    view_count.Children.Add(new WebViewTool("__view_count_100", "100",
                                                            VantageWeb.Localize("WebView.PageSizeOption.ItemCount", 100),
                                                            null, (pageSize == 100 ? tickImage : spaceImage),
                                                            ChangeViewCountCallback, null,
                                                            "$('#" + GetElementID("pagesize") + "').val(100);"));
                    view_count.Children.Add(new WebViewTool("__view_count_250", "250",
                                                            VantageWeb.Localize("WebView.PageSizeOption.ItemCount", 250),
                                                            null, (pageSize == 250 ? tickImage : spaceImage),
                                                            ChangeViewCountCallback,
                                                            null, "$('#" + GetElementID("pagesize") + "').val(250);"));
                    view_count.Children.Add(new WebViewTool("__view_count_500", "500",
                                                            VantageWeb.Localize("WebView.PageSizeOption.ItemCount", 500),
                                                            null, (pageSize == 500 ? tickImage : spaceImage),
                                                            ChangeViewCountCallback, null,
                                                            "$('#" + GetElementID("pagesize") + "').val(500);"));
                    view_count.Children.Add(new WebViewTool("__view_count_1000", "1000",
                                                            VantageWeb.Localize("WebView.PageSizeOption.ItemCount", 1000),
                                                            null, (pageSize == 1000 ? tickImage : spaceImage),
                                                            ChangeViewCountCallback, null,
                                                            "$('#" + GetElementID("pagesize") + "').val(1000);"));
                    #endregion

                    // Host tools come first, then the page-size menu, then the selection buttons.
                    foreach (WebViewTool tool in toolbar)
                    {
                        OutputTool(output, tool);
                    }

                    OutputTool(output, view_count);

                    // The selection buttons trigger the row click handler from the script written
                    // after the table. Select all clicks rows with an unchecked box, select none
                    // clicks rows with a checked box, and invert clicks every row. Only odd and
                    // even rows have that handler, so header and control rows ignore these clicks.
                    if (AllowSelection)
                    {
                        OutputTool(output,
                                   new WebViewTool("__view_selectall", null, VantageWeb.Localize("WebView.Selection.All"),
                                                   VantageWeb.Localize("WebView.Selection.All.Hint"),
                                                   VantageWeb.VirtualPath("/Images/SelectAll.png"), null, null,
                                                   "$('#" + ClientID + " tr').filter(':has(:checkbox:not(:checked))').click();"));
                        OutputTool(output,
                                   new WebViewTool("__view_selectnone", null,
                                                   VantageWeb.Localize("WebView.Selection.None"),
                                                   VantageWeb.Localize("WebView.Selection.None.Hint"),
                                                   VantageWeb.VirtualPath("/Images/SelectNone.png"), null, null,
                                                   "$('#" + ClientID + " tr').filter(':has(:checkbox:checked)').click();"));
                        OutputTool(output,
                                   new WebViewTool("__view_selectinv", null,
                                                   VantageWeb.Localize("WebView.Selection.Invert"),
                                                   VantageWeb.Localize("WebView.Selection.Invert.Hint"),
                                                   VantageWeb.VirtualPath("/Images/SelectInvert.png"), null, null,
                                                   "$('#" + ClientID + " tr').click();"));
                    }
                    output.WriteEndTag("td");
                    output.WriteEndTag("tr");
                }

                // The filter row has the same column span as the toolbar row.
                if (AllowFilter)
                {
                    output.WriteBeginTag("tr");
                    output.WriteAttribute("class", "filterControls");
                    output.Write(HtmlTextWriter.TagRightChar);
                    output.WriteBeginTag("td");
                    output.WriteAttribute("colspan", (Columns.Length + ColumnCountAdjust()).ToString());
                    output.Write(HtmlTextWriter.TagRightChar);
                    output.WriteBeginTag("img");
                    output.WriteAttribute("src", VantageWeb.VirtualPath("/Images/PageSearch.png"));
                    output.Write(" />");
                    output.Write(" ");

                    // Pressing enter in the filter box clicks the filter button and cancels the default submit.

                    output.Write("<script> function searchKeyPress(e){ e = e || window.event; if (e.keyCode == 13) { document.getElementById('FilterButton').click(); return false; } return true; } </script>");
                    // The box is named ClientID_filter, the key OnLoad reads back on every
                    // postback. Its value is written HTML-encoded.
                    output.WriteBeginTag("input");
                    output.WriteAttribute("type", "text");
                    output.WriteAttribute("name", ClientID + "_filter");
                    output.WriteAttribute("id", ClientID + "_filter");
                    output.WriteAttribute("onkeypress", "return searchKeyPress(event)");
                    output.WriteAttribute("value", Filter, true);
                    output.Write(" />");
                    output.WriteBeginTag("input");
                    output.WriteAttribute("type", "button");
                    output.WriteAttribute("id", "FilterButton");
                    output.WriteAttribute("value", VantageWeb.Localize("WebView.Filter"));
                    // The postback reference is generated with a placeholder argument, which is
                    // then replaced by a script expression. The argument therefore becomes "f/"
                    // plus the box text at click time. Example: typing abc posts "f/abc".
                    string filterScript =
                        Page.ClientScript.GetPostBackEventReference(this, "filterstr", false).Replace("'filterstr'",
                                                                                                       "'f/' + document.getElementById('" +
                                                                                                       ClientID +
                                                                                                       "_filter').value");
                    output.WriteAttribute("onclick", filterScript);
                    output.Write(" />");
                    output.WriteBeginTag("input");
                    output.WriteAttribute("type", "button");
                    output.WriteAttribute("value", VantageWeb.Localize("WebView.FilterClear"));
                    // Posting "f/" alone sets the filter to an empty string.
                    output.WriteAttribute("onclick", Page.ClientScript.GetPostBackEventReference(this, "f/", false));
                    output.Write(" />");
                    output.WriteEndTag("td");
                    output.WriteEndTag("tr");
                }

                #endregion
                output.WriteBeginTag("tr");
                output.WriteAttribute("class", "header");
                output.Write(HtmlTextWriter.TagRightChar);

                // Empty header cell above the checkbox column, written under the same condition as
                // ColumnCountAdjust.
                if (AllowSelection && NeedIdentity != null)
                {
                    output.WriteBeginTag("th");
                    output.Write(HtmlTextWriter.TagRightChar);
                    output.WriteEndTag("th");
                }

                for (int colCounter = 0; colCounter < Columns.Length; colCounter++)
                {
                    WebViewColumn column = Columns[colCounter];
                    output.WriteBeginTag("th");
                    // In trend reports every header cell gets the FurtherAnalysisImageExists
                    // class.
                    if (AllowFurtherAnalysis && NeedTrendBool != null && NeedTrendBool(this))
                    {
                        output.WriteAttribute("class", "FurtherAnalysisImageExists");
                    }

                    if (column.RightAlign)
                    {
                        output.WriteAttribute("class", "right");
                    }
                    output.Write(HtmlTextWriter.TagRightChar);
                    // Sortable headers become links that post "c/index". The current sort column
                    // also gets an arrow image when the direction is -1 or 1.
                    if (AllowSort && column.Sortable)
                    {
                        OutputPostBackLink(output, string.Format("c/{0}", colCounter), column.Name);
                        if (colCounter == SortColumn)
                        {
                            if (SortDirection == -1)
                            {
                                output.Write(" ");
                                output.WriteBeginTag("img");
                                output.WriteAttribute("alt", VantageWeb.Localize("WebView.SortDesc"));
                                output.WriteAttribute("src", VantageWeb.VirtualPath("/Images/SortDesc.png"));
                                output.Write(" />");
                            }
                            else if (SortDirection == 1)
                            {
                                output.Write(" ");
                                output.WriteBeginTag("img");
                                output.WriteAttribute("alt", VantageWeb.Localize("WebView.SortAsc"));
                                output.WriteAttribute("src", VantageWeb.VirtualPath("/Images/SortAsc.png"));
                                output.Write(" />");
                            }
                        }
                    }
                    else
                    {
                        // Non-sortable header names follow AllowHtml: raw markup when it is set,
                        // encoded text otherwise. Sortable names are always encoded by
                        // OutputPostBackLink.
                        if (allowHtml)
                        {
                            output.Write(column.Name);
                        }
                        else
                        {
                            output.WriteEncodedText(column.Name);
                        }
                    }

                    // In trend reports every header except the first gets an icon. Each icon
                    // filters on the first column's raw name, using this header's name as the
                    // value. A first column named "-" turns these icons off.
                    if (AllowFurtherAnalysis && NeedTrendBool != null && NeedTrendBool(this) && !Columns[0].Name.Equals("-") && colCounter > 0)
                    {
                        RenderFurtherAnalysis(output, column.Name, Columns[0].RawName, DataType != null ? DataType(this, colCounter) : null);
                    }
                    output.WriteEndTag("th");
                }
                output.WriteEndTag("tr");

                // Body rows are written only when NeedData is set.
                if (NeedData != null)
                {
                    // Covers display positions from ActivePage*pageSize up to one page further,
                    // capped at rows; with page size 0 it covers every row. Example: page 2, size
                    // 25 and 60 rows gives positions 50 to 59.
                    int i = ActivePage*pageSize;
                    while (i < (pageSize == 0 ? rows : ((ActivePage*pageSize) + pageSize)) && i < rows)
                    {
                        // Identity and cell data are fetched by the data-row index sorted[i] when
                        // a list exists. Even and odd striping uses the display position i
                        // instead.
                        string id = NeedIdentity != null ? NeedIdentity(this, (sorted != null) ? sorted[i] : i, i) : null;
                        output.WriteBeginTag("tr");
                        if (id != null)
                        {
                            output.WriteAttribute("id", GetElementID("row" + id));
                        }
                        if (i%2 == 0)
                        {
                            output.WriteAttribute("class", "even");
                        }
                        else
                        {
                            output.WriteAttribute("class", "odd");
                        }
                        output.Write(HtmlTextWriter.TagRightChar);
                        // A checkbox is written only for rows that have an identity. Its name is
                        // the key GetSelectedIDs strips the prefix from.
                        if (AllowSelection && id != null)
                        {
                            output.WriteBeginTag("th");
                            output.WriteAttribute("align", "center");
                            output.Write(HtmlTextWriter.TagRightChar);
                            output.WriteBeginTag("input");
                            output.WriteAttribute("type", "checkbox");
                            output.WriteAttribute("id", GetElementID("selectbox" + id));
                            output.WriteAttribute("name", GetElementID("selectbox" + id));
                            output.Write(HtmlTextWriter.TagRightChar);
                            output.WriteEndTag("th");
                        }

                        for (int colCounter = 0; colCounter < Columns.Length; colCounter++)
                        {
                            WebViewColumn column = Columns[colCounter];

                            output.WriteBeginTag("td");
                            if (colCounter == SortColumn)
                            {
                                output.WriteAttribute("class", "sortCell");
                            }

                            // Listed analysis columns get the FurtherAnalysisImageExists class on
                            // every body cell, in trend and non-trend reports alike.
                            if (AllowFurtherAnalysis)
                            {
                                foreach (int col in AllowFurtherAnalysisFields)
                                {
                                    if (colCounter == col)
                                    {
                                        output.WriteAttribute("class", "FurtherAnalysisImageExists");
                                    }
                                }
                            }

                            if (column.RightAlign)
                            {
                                output.WriteAttribute("align", "right");
                            }

                            // A non-transparent column back colour is mixed with white through
                            // SyviNiaColor and written as a bgcolor. ToHex output gets the '#'
                            // prefix here.
                            if (column.BackColor != Color.Transparent)
                            {
                                string color =
                                    SyviNiaColor.ToHex(SyviNiaColor.MixColor(column.BackColor, Color.White, 0.333));
                                output.WriteAttribute("bgcolor", "#" + color);
                            }
                            output.Write(HtmlTextWriter.TagRightChar);

                            try
                            {
                                // If NeedData throws, that cell shows "Error" with the exception
                                // message as a tooltip, and the rest of the table is still
                                // written.
                                string s = NeedData(this, colCounter, (sorted == null) ? i : sorted[i], i);
                                // Linked cells post "l/dataRow/column", which RaisePostBackEvent
                                // turns into a LinkClicked event.
                                if (column.Links)
                                {
                                    output.WriteBeginTag("a");
                                    output.WriteAttribute("href", "javascript:" +
                                                                  Page.ClientScript.GetPostBackEventReference(this,
                                                                                                              string.
                                                                                                                  Format(
                                                                                                                      "l/{0}/{1}",
                                                                                                                      (sorted == null)
                                                                                                                          ? i
                                                                                                                          : sorted
                                                                                                                                [i],
                                                                                                                      colCounter),
                                                                                                              false));
                                    output.Write(HtmlTextWriter.TagRightChar);
                                }

                                if (allowHtml)
                                {
                                    output.Write(s);
                                }
                                else
                                {
                                    output.WriteEncodedText(s);
                                }

                                if (column.Links)
                                {
                                    output.WriteEndTag("a");
                                }
                            }
                            catch (Exception ex)
                            {
                                output.WriteBeginTag("span");
                                output.WriteAttribute("title", ex.Message, true);
                                output.Write(HtmlTextWriter.TagRightChar);
                                output.Write("Error");
                                output.WriteEndTag("span");
                            }

                            if (AllowFurtherAnalysis)
                            {
                                // In trend reports only the first column gets an icon, carrying
                                // "RowNumber: " plus the display position. It is skipped when the
                                // report is trend-wrapped.
                                if (NeedTrendBool != null && NeedTrendBool(this))
                                {
                                    if (!IsTrendWrappedReport && colCounter == 0)
                                    {
                                        RenderFurtherAnalysis(output, "RowNumber: " + i, column.RawName,
                                                              DataType != null ? DataType(this, colCounter) : null);
                                    }
                                }
                                else
                                {
                                    // In non-trend reports, listed columns get an icon built from
                                    // the cell text, fetched again from NeedData. If that call or
                                    // DataType throws, the icon is left out and the cell keeps its
                                    // text.
                                    foreach (int col in AllowFurtherAnalysisFields)
                                    {
                                        if (colCounter == col)
                                        {
                                            try
                                            {
                                                RenderFurtherAnalysis(output,
                                                                      NeedData(this, colCounter,
                                                                               (sorted == null) ? i : sorted[i], i).ToString
                                                                          (), column.RawName, DataType(this, colCounter));
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                    }
                                }
                            }

                            output.WriteEndTag("td");
                        }
                        output.WriteEndTag("tr");

                        i++;
                    }
                }

                // An empty cell sits below the checkbox column in the footer row.
                if (NeedFooter != null)
                {
                    output.WriteBeginTag("tr");
                    output.WriteAttribute("class", "footer");
                    output.Write(HtmlTextWriter.TagRightChar);

                    if (AllowSelection && NeedIdentity != null)
                    {
                        output.WriteBeginTag("td");
                        output.Write(HtmlTextWriter.TagRightChar);
                        output.WriteEndTag("td");
                    }

                    // NeedFooter is called once per column, and its output follows AllowHtml in
                    // the same way as body cells.
                    for (int colCounter = 0; colCounter < Columns.Length; colCounter++)
                    {
                        WebViewColumn column = Columns[colCounter];

                        output.WriteBeginTag("td");

                        if (column.RightAlign)
                        {
                            output.WriteAttribute("align", "right");
                        }
                        output.Write(HtmlTextWriter.TagRightChar);

                        if (allowHtml)
                        {
                            output.Write(NeedFooter(this, colCounter));
                        }
                        else
                        {
                            output.WriteEncodedText(NeedFooter(this, colCounter));
                        }
                        output.WriteEndTag("td");
                    }

                    output.WriteEndTag("tr");
                }

                // The pager appears only when a page size is set and the rows exceed one page.
                if (PageSize > 0 && rows > PageSize)
                {
                    output.WriteBeginTag("tr");
                    output.WriteAttribute("class", "pagingControls");
                    output.Write(HtmlTextWriter.TagRightChar);
                    output.WriteBeginTag("td");
                    output.WriteAttribute("align", "right");
                    output.WriteAttribute("colspan", (Columns.Length + ColumnCountAdjust()).ToString());
                    output.Write(HtmlTextWriter.TagRightChar);

                    // Example: 110 rows with size 25 gives 4 + 1 = 5 pages, indices 0 to 4.
                    int pages = (rows/PageSize) + 1;

                    // First link
                    OutputPostBackLink(output, string.Format("p/{0}", 0), VantageWeb.Localize("WebView.Nav.First"),
                                       (ActivePage > 0));
                    output.Write(" ");

                    // Previous
                    OutputPostBackLink(output, string.Format("p/{0}", ActivePage - 1),
                                       VantageWeb.Localize("WebView.Nav.Previous"), (ActivePage > 0));
                    output.Write(" ");

                    /* Display Pagination goes alongside functionality */

                    int startpage = ActivePage - 5;
                    // The numbered links show up to five pages on either side of the current one,
                    // clamped to 0 and pages-1. Example: 20 pages on index 10 shows indices 5 to
                    // 15 (labels 6 to 16), with "[1] ..." before them and "... 20" after.
                    int lastpage = ActivePage + 5;

                    if (startpage < 0)
                    {
                        startpage = 0;
                    }

                    if (lastpage >= pages)
                    {
                        lastpage = pages - 1;
                    }

                    // Go to the first page (if not already on it. Don't show double links 1 to 1
                    if (startpage > 0)
                    {
                        // First page link
                        OutputPostBackLink(output, string.Format("p/{0}", 0), "[1]");
                        output.Write(" ... ");
                    }

                    for (int i = startpage; i <= lastpage; i++)
                    {
                        // The current page is written as a plain span instead of a link.
                        OutputPostBackLink(output, string.Format("p/{0}", i),
                                           VantageWeb.Localize("WebView.Nav.Page", new object[] { (i + 1).ToString() }),
                                           !(ActivePage == i));
                        output.Write(" ");
                    }

                    // Go to the last page (if not already on it. Don't show double links last to last
                    if (lastpage < (pages - 1))
                    {
                        output.Write(" ... ");
                        OutputPostBackLink(output, string.Format("p/{0}", pages - 1),
                                           VantageWeb.Localize("WebView.Nav.Page", new object[] { pages.ToString() }));
                    }

                    // Next
                    OutputPostBackLink(output, string.Format("p/{0}", ActivePage + 1),
                                       VantageWeb.Localize("WebView.Nav.Next"), (ActivePage < pages - 1));
                    output.Write(" ");

                    // Last
                    OutputPostBackLink(output, string.Format("p/{0}", rows/PageSize),
                                       VantageWeb.Localize("WebView.Nav.Last"), (ActivePage < pages - 1));

                    output.WriteEndTag("td");
                    output.WriteEndTag("tr");
                }

                output.WriteEndTag("table");

                // On load, the script marks rows whose box is already checked as selected. Each
                // click then toggles that class and flips the checkbox, unless the click was on
                // the checkbox itself, which the browser has already toggled.
                if (AllowSelection)
                {
                    output.WriteBeginTag("script");
                    output.WriteAttribute("type", "text/javascript");
                    output.Write(HtmlTextWriter.TagRightChar);
                    output.Write(@"
$(document).ready(function() {
  $('#" + ClientID + @" tr.odd, #" + ClientID +
                                 @" tr.even')
    .filter(':has(:checkbox:checked)')
    .addClass('selected')
    .end()
  .click(function(event) {
    $(this).toggleClass('selected');
    if (event.target.type !== 'checkbox') {
      $(':checkbox', this).attr('checked', function() {
        return !this.checked;
      });
    }
  });
});
            ");
                    output.WriteEndTag("script");
                }
            }
            else
            {
                // Written when no columns are configured.
                output.Write("No data");
            }
        }

        /// <summary>
        /// Writes one tool as a span containing a link. A tool with children becomes a drop-down
        /// toggle, and its children are written recursively into a hidden div, so menus can nest.
        /// </summary>
        private void OutputTool(HtmlTextWriter output, WebViewTool tool)
        {
            output.WriteBeginTag("span");
            output.WriteAttribute("id", GetElementID("tool" + tool.Name));
            output.WriteAttribute("class", "toolButton");
            if (tool.Description != null)
            {
                output.WriteAttribute("title", tool.Description);
            }
            output.Write(HtmlTextWriter.TagRightChar);

            output.WriteBeginTag("a");
            output.WriteAttribute("href", "#");
            string op = "";
            if (tool.Children.Count > 0)
            {
                // Before toggling, the menu div is moved under body and placed 36 pixels below the
                // tool's page offset. The return false stops the link from following "#".
                op += "var tool = $('#" + GetElementID("tool" + tool.Name) + "'); var toolmenu = $('#" +
                      GetElementID("toolmenu" + tool.Name) +
                      "'); toolmenu.remove().appendTo('body'); var offset = tool.offset(); toolmenu.css('left', offset.left + 'px').css('top', (offset.top + 36) + 'px'); if (toolmenu.is(':visible')) { toolmenu.hide(200); } else { toolmenu.show(200); } return false;";
            }
            else
            {
                // For a leaf tool, the optional confirm wraps both the custom script and the
                // postback, so cancelling skips both. Single quotes in the text are escaped to
                // keep the script's string literal intact.
                if (tool.ConfirmText != null)
                {
                    op += "if (confirm('" + tool.ConfirmText.Replace("'", "\\'") + "')) {";
                }
                if (tool.Javascript != null)
                {
                    op += tool.Javascript + ";";
                }
                if (tool.Callback != null)
                {
                    // The postback argument is "t/name/param", which RaisePostBackEvent splits on
                    // '/'. A null Param leaves an empty third part.
                    op += Page.ClientScript.GetPostBackEventReference(this, "t/" + tool.Name + "/" + tool.Param) + ";";
                }
                if (tool.ConfirmText != null)
                {
                    op += "}";
                }
            }
            op += "return true;";
            output.WriteAttribute("onclick", op);
            output.Write(HtmlTextWriter.TagRightChar);
            output.Write(@"&nbsp;&nbsp;");
            if (tool.Image != null)
            {
                output.WriteBeginTag("img");
                output.WriteAttribute("src", tool.Image);
                output.Write(" />");
                output.Write(" ");
            }
            output.WriteEncodedText(tool.Display);
            if (tool.Children.Count > 0)
            {
                output.Write(" ");
                output.WriteBeginTag("img");
                output.WriteAttribute("src", VantageWeb.VirtualPath("/Images/SortDesc.png"));
                output.Write(" />");
            }
            output.Write(@"&nbsp;&nbsp;");
            output.WriteEndTag("a");

            output.WriteEndTag("span");

            // The drop-down starts hidden and absolutely positioned; the toggle script above shows
            // or hides it.
            if (tool.Children.Count > 0)
            {
                output.WriteBeginTag("div");
                output.WriteAttribute("class", "viewToolbarDropdown");
                output.WriteAttribute("id", GetElementID("toolmenu" + tool.Name));
                output.WriteAttribute("style", "position: absolute; display: none");
                output.Write(HtmlTextWriter.TagRightChar);
                foreach (WebViewTool child in tool.Children)
                {
                    OutputTool(output, child);
                }
                output.WriteEndTag("div");
            }
        }

        /// <summary>
        /// Collects posted fields whose key starts with ClientID_selectbox and whose value is "on",
        /// the default value a browser sends for a checked box with no value attribute. The prefix
        /// is stripped to recover the identity. Example: ClientID grid and identity 42 post
        /// grid_selectbox42, giving "42".
        /// </summary>
        public string[] GetSelectedIDs()
        {
            List<string> ids = new List<string>();
            foreach (string key in Page.Request.Params.AllKeys)
            {
                if (key.StartsWith(GetElementID("selectbox"), StringComparison.Ordinal) && Page.Request.Params[key] == "on")
                {
                    ids.Add(key.Substring(GetElementID("selectbox").Length));
                }
            }
            return ids.ToArray();
        }

        /// <summary>
        /// Adds one to the column span for the checkbox column, under the same condition the header
        /// and footer use to write that extra cell.
        /// </summary>
        private int ColumnCountAdjust()
        {
            if (AllowSelection && NeedIdentity != null)
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Prefixing names with ClientID keeps element ids and request keys distinct when several
        /// WebViews share a page.
        /// </summary>
        private string GetElementID(string name)
        {
            return ClientID + "_" + name;
        }

        private void OutputPostBackLink(HtmlTextWriter output, string reference, string text)
        {
            OutputPostBackLink(output, reference, text, true);
        }

        /// <summary>
        /// Disabled links are written as spans with the same class, so they keep their place and
        /// styling without posting back.
        /// </summary>
        private void OutputPostBackLink(HtmlTextWriter output, string reference, string text, bool enabled)
        {
            if (enabled)
            {
                output.WriteBeginTag("a");
                output.WriteAttribute("class", "pagingControlLink");
                output.WriteAttribute("href", "javascript:" + Page.ClientScript.GetPostBackEventReference(this, reference, false));
                output.Write(HtmlTextWriter.TagRightChar);
                output.WriteEncodedText(text);
                output.WriteEndTag("a");
            }
            else
            {
                output.WriteBeginTag("span");
                output.WriteAttribute("class", "pagingControlLink");
                output.Write(HtmlTextWriter.TagRightChar);
                output.WriteEncodedText(text);
                output.WriteEndTag("span");
            }
        }

        /// <summary>
        /// Its presence as a non-null callback makes OutputTool emit a postback for each page-size
        /// item. RaisePostBackEvent handles those postbacks by name and never calls this method.
        /// </summary>
        private void ChangeViewCountCallback(WebView view, WebViewTool tool, string param)
        {
        }

        /// <summary>
        /// Dispatches on the first '/' part: l for a link, p for a page, c for a column sort, f for
        /// a filter and t for a tool. Any other prefix does nothing.
        /// </summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            string[] args = eventArgument.Split(new char[] { '/' });
            if (args.Length == 0) return;

            switch (args[0])
            {
                case "l":
                    int row = int.Parse(args[1]);
                    int col = int.Parse(args[2]);
                    OnLinkClicked(row, col);
                    break;
                case "p":
                    // The page is stored here without a range check; RenderContents resets
                    // out-of-range values during the next render.
                    ActivePage = int.Parse(args[1]);
                    break;
                case "c":
                    int column = int.Parse(args[1]);
                    if (Columns == null || column < 0 || column >= Columns.Length)
                    {
                        break;
                    }
                    // Clicking the sorted column flips 1 to -1 and back. A new column starts at
                    // its InitialSortDirection, with 0 treated as ascending.
                    if (column == SortColumn)
                    {
                        SortDirection = -SortDirection;
                    }
                    else
                    {
                        SortColumn = column;
                        SortDirection = Columns[column].InitialSortDirection;
                        if (SortDirection == 0)
                        {
                            SortDirection = 1;
                        }
                    }
                    break;
                case "f":
                    // Takes everything after "f/" rather than args[1], so filter text that
                    // contains '/' stays whole. Example: "f/a/b" sets the filter to "a/b", and
                    // "f/" sets it to "".
                    Filter = eventArgument.Substring(args[0].Length + 1);
                    break;

                    // This is the center for all toolbar custom controls.

                case "t":
                    // Page size options
                    if (args[1].StartsWith("__view_count_", StringComparison.Ordinal))
                    {
                        // Page-size items post "t/__view_count_N/N", and the third part becomes
                        // the new size. The hidden input set by the same click also carries that
                        // size to RenderContents.
                        int size;
                        if (int.TryParse(args[2], out size) && size >= 0)
                        {
                            pageSize = size;
                        }
                    }
                        // Toolbar controls
                    else
                    {
                        // Only top-level toolbar tools are searched, and every tool with a
                        // matching name has its callback run.
                        foreach (WebViewTool tool in toolbar)
                        {
                            if (tool.Name == args[1])
                            {
                                tool.Callback(this, tool, tool.Param);
                            }
                        }
                        // Custom Toolbar controls
                        if (UseCustomTool != null)
                        {
                            // UseCustomTool receives every non-page-size tool postback, whether or
                            // not a toolbar tool matched. Missing parts are passed as "".
                            UseCustomTool(this, eventArgument, args.Length > 1 ? args[1] : "", args.Length > 2 ? args[2] : "");
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Raises LinkClicked only when a handler is attached.
        /// </summary>
        protected void OnLinkClicked(int row, int col)
        {
            if (LinkClicked != null)
                LinkClicked(this, new WebViewLinkClickedEventArgs(row, col));
        }



    }
}
