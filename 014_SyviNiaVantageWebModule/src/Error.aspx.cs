/*
 * Shows a localized error page and logs what is known about the failure. Page_Load takes the
 * failed path from "aspxerrorpath", an HTTP code from "httperror", and any exception left in
 * session under "LastException". It logs at Fatal for an exception, at Warning for a code, or at
 * Warning with no details, and then picks the label text. The session entries are cleared at the
 * end. The OK button returns to the welcome page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule
{
    public class Error: System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlLink Link1;
        protected HtmlLink Link2;
        protected HtmlForm form1;
        protected System.Web.UI.WebControls.Image Image1;
        protected Label errorLabel;
        protected Button okButton;

        protected void Page_Load(object sender, EventArgs e)
        {
            VantageWeb.Localize(this);

            string path = this.Request.Params["aspxerrorpath"] ?? "";

            int httpErrorCode = 0;
            // TryParse leaves 0 on text that is not a number, so "abc" counts as no HTTP code.
            int.TryParse(this.Request.Params["httperror"] ?? "0", out httpErrorCode);

            Exception ex = (Exception)this.Session["LastException"];
            HttpRequest request = (HttpRequest)this.Session["LastErrorRequest"];

            if (ex != null)
            {
                // Newlines become "___" so the whole stack trace stays on one log line.
                VantageWeb.Log(LogLevel.Fatal, VantageWeb.Localize("Error.LogUnhandled", ex.ToString().Replace(Environment.NewLine, "___")));
            }
            else if (httpErrorCode != 0)
            {
                VantageWeb.Log(LogLevel.Warning, VantageWeb.Localize("Error.LogHttpError", new object[] { httpErrorCode, Request.UserHostName, Request.UserHostAddress }));
            }
            else
            {
                VantageWeb.Log(LogLevel.Warning, VantageWeb.Localize("Error.LogNoInfo"));
            }

            // An exception wins: with both an exception and httperror=404, the generic path
            // message is shown.
            if (ex == null && httpErrorCode != 0)
            {
                this.errorLabel.Text = VantageWeb.Localize("Error.HttpError", new object[] {httpErrorCode, this.LookupHttpError(httpErrorCode)});
            }
            else
            {
                this.errorLabel.Text = VantageWeb.Localize("Error.GenericError", new object[] { HttpUtility.HtmlEncode(path) });
            }

            // Clearing these keeps a later visit to this page from logging the same exception
            // again.
            this.Session["LastException"] = null;
            this.Session["LastErrorRequest"] = null;
        }

        private string LookupHttpError(int httpCode)
        {
            // The resource key is built from the code, so 404 gives "Error.Http404". An empty
            // result falls back to "Unknown".
            string lookup = VantageWeb.Localize("Error.Http" + httpCode);

            if (lookup != "")
            {
                return lookup;
            }

            return "Unknown";
        }

        protected void okButton_Click(object sender, EventArgs e)
        {
            this.Response.Redirect(VantageWeb.VirtualPath("/Welcome.aspx"));
        }
    }
}
