/*
 * Serves a report as a downloadable export. The request must come from a logged-in session with
 * the Report.Export permission. It reads the report ID and format name from the request, then
 * passes the listed report, its opened stored copy and a title to an Exporter. Visitors who are
 * not logged in are sent to the site root, and their URL is kept for use after login. Visitors
 * without the permission are sent to Denied.aspx. An unknown format or report ID gets a plain-text
 * message.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.Services;
using System.Web.SessionState;
using SyviNia.Library;
using SyviNia.Reports;
using SyviNia.Database;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule.Reports {
	[WebService(Namespace="http://tempuri.org/")]
    [WebServiceBinding(ConformsTo=WsiProfiles.BasicProfile1_1)]
    public class Download
        : IHttpHandler, IReadOnlySessionState, IRequiresSessionState {
        public void ProcessRequest(HttpContext context) {
            if (context.Session["Login"] == null) {
                context.Session.Clear();
                context.Session["PostLoginTarget"] = context.Request.RawUrl;
                context.Response.Redirect(VantageWeb.VirtualPath("/"));
                return;
            } // if
            LoginInfo login = (LoginInfo)context.Session["Login"];
            if (!VantageWeb.HasPermission(login, "Report.Export")) {
                context.Session["DeniedFrom"] = context.Request.Path;
                context.Response.Redirect(VantageWeb.VirtualPath("/Denied.aspx"));
                return;
            } // if
            string formatName = context.Request.Params["format"] ?? "";
            var reportId = new Guid(context.Request.Params["id"]);
            WebReport webReport = VantageWeb.Reports[reportId];
            ExportFormat format;
            // The format is parsed before the report lookup is checked, so a bad format name is
            // reported even when the ID is also unknown.
            try {
                format = Exporter.ParseFormatName(formatName);
            } catch {
                context.Response.ContentType = "text/plain";
                context.Response.Write("Invalid format \"" + formatName + "\" requested.");
                return;
            } // try-catch
            if (webReport == null) {
                context.Response.ContentType = "text/plain";
                context.Response.Write("No report by that ID exists.");
                return;
            } // if
            // The title has the form "Title (attribution)", where the attribution is rendered for
            // the current login.
            string reportTitle = string.Format("{0} ({1})",
                webReport.Title,
                VantageWeb.DisplayAttribution(login, webReport.Attribution)
            );
            StoredReport storedReport = VantageWeb.Reports.Open(webReport.Guid);
            var exporter = new Exporter();
            exporter.Export(context, login, webReport, storedReport,
                format, reportTitle, exporter
            );            
        } // ProcessRequest

        /// <summary>
        /// Returning false makes ASP.NET create a new handler for each request instead of reusing
        /// one.
        /// </summary>
        public bool IsReusable {
            get { return false; }
        }
    }
}
