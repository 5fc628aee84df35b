/*
 * Serves a download of the dynamic report that another page left in session state. The request
 * must pass two checks in order: a logged-in session, then the "Dynamic Report.Export" permission.
 * After that, the "format" parameter is parsed, the report definition and data are read from
 * session, and a title suffix is built from the session filter dates. The export itself is handed
 * to Exporter.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Services;
using SyviNia.Common;
using SyviNia.Library;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule.DynamicReports
{
	/// <summary>
	/// Summary description for Download
	/// </summary>
	[WebService(Namespace = "http://tempuri.org/")]
	[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
	public class Download : IHttpHandler, System.Web.SessionState.IRequiresSessionState
	{
		/// <summary>
		/// Processes the request.
		/// </summary>
		/// <param name="context">The context.</param>
        public void ProcessRequest(HttpContext context)
        {
            // With no login, the session is cleared before the raw URL is stored, so the redirect
            // to the root can send the user back here after logging in.
            if (context.Session["Login"] == null)
            {
				context.Session.Clear();
				context.Session["PostLoginTarget"] = context.Request.RawUrl;
                context.Response.Redirect(VantageWeb.VirtualPath("/"));
                return;
            }
            LoginInfo login = (LoginInfo)context.Session["Login"];

            if (!VantageWeb.HasPermission(login, "Dynamic Report.Export"))
            {
                // The requested path is saved so the denied page can show where the refusal came
                // from.
                context.Session["DeniedFrom"] = context.Request.Path;
                context.Response.Redirect(VantageWeb.VirtualPath("/Denied.aspx"));
                return;
            }

            // A missing parameter becomes the empty string, so any value that ParseFormatName
            // rejects is answered as plain text and not as an error page.
            string formatName = context.Request.Params["format"] ?? "";
            ExportFormat format;
            try
            {
                format = Exporter.ParseFormatName(formatName);
            }
            catch
            {
                context.Response.ContentType = "text/plain";
				context.Response.Write("Invalid format \"" + formatName + "\" requested.");
                return;
            }

            WebReport currentReport = (WebReport)context.Session["ActiveDynamicReportInfo"];
            SyviNia.Reports.StoredReport reportData = (SyviNia.Reports.StoredReport)context.Session["ActiveDynamicReportData"];
            // Both session entries are needed, and if either one is absent the handler writes a
            // plain-text notice.
            if (currentReport == null || reportData == null)
            {
                context.Response.ContentType = "text/plain";
                context.Response.Write("No dynamic report data is currently available");
                return;
            }

            // Without stored filter dates, the range defaults to the last day, from now minus one
            // day to now. The suffix then reads "DisplayName (start to end)", with both dates
            // formatted as yyyy-MM-dd.
            DateTime startDate = context.Session["DynamicReportFilterStartDate"] != null ? (DateTime)context.Session["DynamicReportFilterStartDate"] : DateTime.Now.AddDays(-1);
            DateTime endDate = context.Session["DynamicReportFilterEndDate"] != null ? (DateTime)context.Session["DynamicReportFilterEndDate"] : DateTime.Now;
            string titleAppend = String.Format("{0} ({1:yyyy-MM-dd} to {2:yyyy-MM-dd})", reportData.ID.DisplayName, startDate.Date, endDate.Date);

            // default export mode
            Exporter exporter = new Exporter();
            exporter.Export(context, login, currentReport, reportData, format, titleAppend, exporter);
        }

        /// <summary>
        /// Gets a value indicating whether another request can use the <see cref="T:System.Web.IHttpHandler"></see> instance.
        /// </summary>
        /// <returns>true if the <see cref="T:System.Web.IHttpHandler"></see> instance is reusable; otherwise, false.
        /// </returns>
        public bool IsReusable
        {
            get
            {
                // False, so ASP.NET creates a new handler instance for each request.
                return false;
            }
        }
	}
}
