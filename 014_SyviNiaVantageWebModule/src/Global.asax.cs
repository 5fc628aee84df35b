using System;
using System.Web.SessionState;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule
{
    public class Global : System.Web.HttpApplication
    {
        public Global()
        {
            Error += new EventHandler(Global_Error);
        }

        private void Global_Error(Object sender, EventArgs e)
        {
            //Only store info for derived to IRequiresSessionState as these are the handlers for the actual .aspx requests we're interested in
            if (Context != null && (Context.Handler is IRequiresSessionState || Context.Handler is IReadOnlySessionState)) {
                System.Exception ex = Server.GetLastError();
                //Normal internal exceptions get wrapped in wrapped in HttpUnhandledException
                if (ex is System.Web.HttpUnhandledException) {
                    // Unwrapping keeps the page's own exception rather than the ASP.NET wrapper,
                    // so the saved message is the useful one.
                    ex = ex.InnerException;
                }
                Session["LastException"] = ex;
                // The request is kept alongside the exception so an error page can show where it
                // happened.
                Session["LastErrorRequest"] = Context.Request;
            }
        }

        protected void Application_Start(Object sender, EventArgs e)
        {
            VantageWeb.Initialise();
        }

        protected void Application_End(Object sender, EventArgs e)
        {
            VantageWeb.Finalise();
        }
    }
}
