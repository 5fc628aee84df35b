/*
 * Builds the welcome page. Page_Load shows the admin panel only to an admin login and passes the
 * login, which may be null, to VantageWeb.CullLog. RenderBlocks writes one row with two columns.
 * The "col-lg-8" column holds the "WelcomeText" setting as raw HTML, plus an edit link for users
 * with "Options" permission. The "col-lg-4" column lists up to five reports, newest first, linked
 * to the report page for users with "Report" permission.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule
{
    public class Welcome : System.Web.UI.Page
    {
        protected Panel adminInfoPanel;
        protected Label Label2;
        protected Label Label3;

        protected void Page_Load(object sender, EventArgs e)
        {
            LoginInfo login = (LoginInfo)Session["Login"];

            // A null login hides the panel.
            adminInfoPanel.Visible = login != null && login.IsAdmin;

            VantageWeb.CullLog(login);
        }

        protected void RenderBlocks()
        {
            Response.Write("<div class=\"row\">");

            // The setting is written without encoding, so any markup it holds reaches the browser
            // as HTML.
            RenderHtmlBlock("col-lg-8", (string)VantageWeb.Settings.Properties["WelcomeText"]);
            RenderLatestReportsBlock("col-lg-4");

            Response.Write("</div>");
        }

        private void RenderLatestReportsBlock(string cssClass)
        {
            Response.Write("<div class=\"" + cssClass + "\">" +
                           "  <div class=\"wmpanel\">" +
                           // Header
                           "    <div class=\"welcomeRightPaneHeader\"><img id=\"Img2\" runat=\"server\" alt=\"Report\" src=\"" + VantageWeb.VirtualPath("/Images/Reports32.png") + "\" />&nbsp;      " + VantageWeb.Localize("Welcome.LatestReports") + "&nbsp;" +
                           "    </div>");

            // The reports are written between the opening and closing writes, which puts them
            // inside the panel markup.
            DisplayLatestReports();

            Response.Write("  </div>" +
                           "</div>");
        }

        protected void RenderBetaInfo()
        {
            //DISABLED
        }

        private void RenderHtmlBlock(string cssClass, string content)
        {
            LoginInfo login = (LoginInfo)Session["Login"];

            Response.Write("<div class=\"" + cssClass + "\"><div class=\"wmpanel\">");

            // The login may be null here and is passed to HasPermission as is.
            if (VantageWeb.HasPermission(login, "Options"))
            {
                RenderBlockTools();
            }

            Response.Write(content);

            Response.Write("</div></div>");
        }

        private void RenderBlockTools()
        {
            Response.Write("<div class=\"homeBlockTools\">");

            RenderBlockTool(VantageWeb.Localize("Generic.Edit"),
                "/Images/Options.png",
                "/Options/WelcomeScreen.aspx");

            Response.Write("</div>");
        }

        private void RenderBlockTool(string name, string image, string url)
        {
            // Both the link and the icon path go through VirtualPath. The name is used both as the
            // image alt text and as the link text.
            Response.Write("<span class=\"tool\"><a href=\"" + VantageWeb.VirtualPath(url) + "\">" +
                               "<img alt=\"" + name + "\" src=\"" + VantageWeb.VirtualPath(image) + "\" />" +
                               name + "</a>" +
                           "</span>");
        }

        protected void DisplayLatestReports()
        {
            LoginInfo login = (LoginInfo)Session["Login"];
            // The results are copied into a new List so they can be sorted in place.
            List<WebReport> reports = new List<WebReport>(VantageWeb.Reports.GetRelevantReports(login));

            if (reports.Count > 0)
            {
                reports.Sort(CompareReportDate);

                // This caps the rows at five: 3 reports give 3 rows, 12 give 5.
                int endpoint = reports.Count < 5 ? reports.Count : 5;
                for (int i = 0; i < endpoint; i++)
                {
                    this.DisplayReportContent(reports[i], "welcomeRightPaneReport");
                    // Date.ToString uses the current culture's format.
                    this.DisplayContent(reports[i].Date.ToString(), "welcomeRightPaneReportDate");
                }
            }
            else
            {
                // An empty list produces this one placeholder row instead of any report rows.
                this.DisplayContent("No reports available.", "welcomeRightPaneReport");
            }
        }

        private void DisplayContent(string content, string style)
        {
            Response.Write("<div class=\"" + style + "\">");
            Response.Write(content);
            Response.Write("</div>");
        }

        private void DisplayReportContent(WebReport report, string style)
        {
            LoginInfo login = (LoginInfo)Session["Login"];

            Response.Write("<div class=\"" + style + "\">");

            if (VantageWeb.HasPermission(login, "Report"))
            {
                // The Guid becomes the id query value, and both it and the title are HTML-encoded.
                Response.Write(string.Format("<a href=\"" + VantageWeb.VirtualPath("/Reports/Show.aspx") + "?id={0}\">{1}</a>", HttpUtility.HtmlEncode(report.Guid.ToString()), HttpUtility.HtmlEncode(report.Title)));
            }
            else
            {
                Response.Write(HttpUtility.HtmlEncode(report.Title));
            }

            Response.Write("</div>");
        }

        private static int CompareReportDate(WebReport a, WebReport b)
        {
            // Comparing b to a reverses the order. When a is newer, the result is negative, so a
            // sorts first.
            return b.Date.CompareTo(a.Date);
        }
    }
}
