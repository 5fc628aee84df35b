using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using SyviNia.Vantage.WebModule.Code;
using SyviNia.Vantage.WebModule.Controls;

namespace SyviNia.Vantage.WebModule.Options.Storages
{
    /// <summary>
    /// Displays all currently loaded storage files.
    /// </summary>
    public partial class Default : System.Web.UI.Page
    {
        // Some shared values
        private WebStorage[] currentStorages;

        /// <summary>
        /// Set up the web view control.
        /// </summary>
        /// <param name="sender">Ignored</param>
        /// <param name="e">Ignored</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // This page requires the organization filter
            if (!VantageWeb.EnsureAll(this, "Options", true))
                return;

            LoginInfo login = (LoginInfo)Session["Login"];

            // Set up the web view columns
            storageView.Columns = new WebViewColumn[]
            {
                new WebViewColumn("", false),
                new WebViewColumn(VantageWeb.Localize("Storages.Columns.Name"), false),
                new WebViewColumn(VantageWeb.Localize("Storages.Columns.DataRange"), true),
                new WebViewColumn(VantageWeb.Localize("Storages.Columns.AttributedTo"), false),
                new WebViewColumn(VantageWeb.Localize("Storages.Columns.AddedOn"), true)
            };

            // Column 0 holds only an icon and cannot be sorted. The date columns 2 and 4 start
            // descending, newest first.
            storageView.Columns[0].Sortable = false;
            storageView.Columns[2].InitialSortDirection = -1;
            storageView.Columns[4].InitialSortDirection = -1;
            
            // Enable multi-select and the toolbar tools
            storageView.AllowToolbar = true;
            storageView.AllowSelection = true;
            storageView.AllowMultiSelect = true;
            storageView.Toolbar.Add(new WebViewTool(
                "deleteStorage",
                null,
                VantageWeb.Localize("Storages.DeleteStorage"),
                VantageWeb.Localize("Storages.DeleteStorage.Hint"),
                VantageWeb.VirtualPath("/Images/Delete.png"),
                DeleteStorages,
                VantageWeb.Localize("Storages.ConfirmDelete")));

            // Register the callbacks and enable all options
            storageView.AllowHtml = true;

            // These callbacks index into currentStorages, which is only filled in OnLoadComplete,
            // so the view must call them after that point.
            storageView.NeedData = StorageViewNeedData;
            storageView.NeedIdentity = StorageViewNeedIdentity;

            storageView.AllowFilter = true;
            storageView.PerformFilter = StorageViewPerformFilter;

            storageView.AllowSort = true;
            storageView.PerformSort = StorageViewPerformSort;

            organizationFilter.Visible = VantageWeb.Badge.Permits.Allow("Organization.Filter");
        }

        /// <summary>
        /// Get the current dataset to display.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnLoadComplete(EventArgs e)
        {
            base.OnLoadComplete(e);

            LoginInfo login = (LoginInfo)Session["Login"];
            // Without a login in the session, currentStorages stays unset and Count is not
            // assigned.
            if (login != null)
            {
                // Rows come from the storages relevant to the login, narrowed by organization on
                // Attribution, then ordered newest Date first. Every row index the view passes
                // back refers to this array.
                currentStorages = VantageWeb.Storages.GetRelevantStorages(login);
                currentStorages = organizationFilter.Filter<WebStorage>(currentStorages, (o) =>
                    {
                        return o.Attribution;
                    });
                Array.Sort(currentStorages, delegate(WebStorage a, WebStorage b) { return -a.Date.CompareTo(b.Date); });
                storageView.Count = currentStorages.Length;
            }
        }

        /// <summary>
        /// Return the identity for each row.
        /// </summary>
        /// <param name="sender">The web view.</param>
        /// <param name="row">The row to identify.</param>
        /// <param name="physicalRow">Physical row ignored.</param>
        /// <returns>Identity for row.</returns>
        private string StorageViewNeedIdentity(WebView sender, int row, int physicalRow)
        {
            LoginInfo login = (LoginInfo)Session["Login"];
            // The identity is the storage Guid as text, which DeleteStorages parses back.
            return currentStorages[row].Guid.ToString();
        }

        /// <summary>
        /// Return the relevant row / column text.
        /// </summary>
        /// <param name="sender">The web view.</param>
        /// <param name="column">The column to return.</param>
        /// <param name="row">The row to return.</param>
        /// <param name="physicalRow">Physical row,  ignored.</param>
        /// <returns>String representation of row column.</returns>
        private string StorageViewNeedData(WebView sender, int column, int row, int physicalRow)
        {
            LoginInfo login = (LoginInfo)Session["Login"];
            WebStorage curStorage = currentStorages[row];

            // Column numbers here and in the sort must follow the order of the Columns array built
            // in Page_Load.
            switch (column)
            {
                case 0:
                    return "<img src=\"" + VantageWeb.VirtualPath("/Images/Storage.png") + "\" />";

                case 1:
                    // AllowHtml is on, so cells are emitted as markup. Name and Guid are encoded,
                    // while the surrounding tags are left intact.
                    return string.Format("<a href=\"" + VantageWeb.VirtualPath("/Options/Storages/Info.aspx") + "?storage={0}\">{1}</a>", HttpUtility.HtmlEncode(curStorage.Guid.ToString()), HttpUtility.HtmlEncode(curStorage.Name));

                case 2:
                    return HttpUtility.HtmlEncode(string.Format("{0:yyyy-MM-dd} to {1:yyyy-MM-dd}", curStorage.RangeStart, curStorage.RangeEnd));

                case 3:
                    // The tooltip holds the path form of the attribution, and the cell text holds
                    // the short display form.
                    return String.Format("<span title=\"{0}\">{1}</span>", HttpUtility.HtmlEncode(VantageWeb.DisplayPathAttribution(login, curStorage.Attribution)), HttpUtility.HtmlEncode(VantageWeb.DisplayAttribution(login, curStorage.Attribution)));

                case 4:
                    return HttpUtility.HtmlEncode(curStorage.Date.ToString("yyyy-MM-dd HH:mm:ss"));
            }

            // Any column outside 0 to 4 yields an empty cell.
            return "";
        }

        /// <summary>
        /// Return rows that match the filter.
        /// </summary>
        /// <param name="sender">The web view.</param>
        /// <param name="filter">The filter text.</param>
        /// <returns>The matching rows.</returns>
        private int[] StorageViewPerformFilter(WebView sender, string filter)
        {
            LoginInfo login = (LoginInfo)Session["Login"];
            List<int> matches = new List<int>();

            // Check all data
            for (int x = 0; x < currentStorages.Length; x++)
            {
                WebStorage curStorage = currentStorages[x];

                // The match is a case-insensitive substring test on the name or the path form of
                // the attribution. An empty filter matches every row. The returned values are
                // indexes into currentStorages.
                if (curStorage.Name.ToLower().Contains(filter.ToLower()) ||
                    VantageWeb.DisplayPathAttribution(login, curStorage.Attribution).ToLower().Contains(filter.ToLower()))
                {
                    matches.Add(x);
                }
            }

            return matches.ToArray();
        }

        /// <summary>
        /// Sort the item by the requested column.
        /// </summary>
        /// <param name="sender">The web view.</param>
        /// <param name="column">The column that sorting by.</param>
        /// <param name="direction">The direction of the sort.</param>
        /// <param name="indexes">The rows involved, will be resorted.</param>
        private void StorageViewPerformSort(WebView sender, int column, int direction, int[] indexes)
        {
            LoginInfo login = (LoginInfo)Session["Login"];

            // The index array is reordered in place. Direction is multiplied into each comparison,
            // so 1 ascends and -1 descends. Column 2 orders by RangeStart only, and column 3 by
            // the short display attribution. Column 0 leaves the order unchanged.
            switch (column)
            {
                case 1:
                    Array.Sort(indexes, delegate (int a, int b) { return direction * currentStorages[a].Name.CompareTo(currentStorages[b].Name); });
                    break;

                case 2:
                    Array.Sort(indexes, delegate(int a, int b) { return direction * currentStorages[a].RangeStart.CompareTo(currentStorages[b].RangeStart); });
                    break;

                case 3:
                    Array.Sort(indexes, delegate(int a, int b) { return direction * VantageWeb.DisplayAttribution(login, currentStorages[a].Attribution).CompareTo(VantageWeb.DisplayAttribution(login, currentStorages[b].Attribution)); });
                    break;

                case 4:
                    Array.Sort(indexes, delegate(int a, int b) { return direction * currentStorages[a].Date.CompareTo(currentStorages[b].Date); });
                    break;
            }
        }

        /// <summary>
        /// Deleted selected storages.
        /// </summary>
        /// <param name="view">The view ignored.</param>
        /// <param name="tool">The tool ignored.</param>
        /// <param name="param">The parameter ignored.</param>
        private void DeleteStorages(WebView view, WebViewTool tool, string param)
        {
            // Each ID is a Guid string from StorageViewNeedIdentity. new Guid throws on a string
            // that does not parse.
            string[] selecteds = storageView.GetSelectedIDs();
            foreach (string selected in selecteds)
                VantageWeb.Storages.Delete(new Guid(selected));
        }
    }
}
