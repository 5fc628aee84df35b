/*
 * Holds TrendDataTable, a DataTable that carries one color per column, and the Delete page, which
 * confirms and removes a single report. The page reads the report's Guid from the id request
 * parameter and shows its title, type, attribution and date on load. It redirects to the reports
 * list when the id names no report, and the delete button removes the report and returns to the
 * list.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SyviNia.Vantage.WebModule.Code;
using SyviNia.Vantage.WebModule.Controls;

namespace SyviNia.Vantage.WebModule.Reports
{
    public class TrendDataTable : System.Data.DataTable
    {
        /// <summary>
        /// Starts as an empty array, so ColorFor returns Transparent for every column until colors
        /// are assigned.
        /// </summary>
        System.Drawing.Color[] columnColors = new System.Drawing.Color[] { };

        public TrendDataTable(string tableName) : base(tableName)
        {
        }

        public System.Drawing.Color[] ColumnColors
        {
            get
            {
                return columnColors;
            }

            set
            {
                columnColors = value;
            }
        }

        public System.Drawing.Color ColorFor(int column)
        {
            // A null array, a negative index or an index past the end all give Transparent; with
            // three colors, column 3 is Transparent.
            if (columnColors == null || column < 0 || column >= columnColors.Length)
                return System.Drawing.Color.Transparent;
            return columnColors[column];
        }
    }

    public partial class Delete : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!VantageWeb.EnsureAll(this, "Report.Delete", true))
                return;

            string id = this.Request.Params["id"];
            LoginInfo login = (LoginInfo)this.Session["Login"];

            if (id != null)
            {
                // new Guid throws a FormatException for an id that is not a valid Guid.
                WebReport report = VantageWeb.Reports[new Guid(id)];

                if (report != null)
                {
                    titleLabel.Text = report.Title;
                    typeLabel.Text = report.Type.ToString();
                    attributionLabel.Text = VantageWeb.DisplayAttribution(login, report.Attribution);
                    dateLabel.Text = report.Date.ToString("yyyy-MM-dd");
                }
                else
                {
                    Response.Redirect(VantageWeb.VirtualPath("/Reports/"));
                }
            }
        }

        protected void cancelButton_Click(object sender, EventArgs e)
        {
            Response.Redirect(VantageWeb.VirtualPath("/Reports/"));
        }

        protected void deleteButton_Click(object sender, EventArgs e)
        {
            string id = this.Request.Params["id"];

            if (id != null && id != "")
            {
                VantageWeb.Reports.Delete(new Guid(id));
                Response.Redirect(VantageWeb.VirtualPath("/Reports/"));
            }
        }
    }
}
