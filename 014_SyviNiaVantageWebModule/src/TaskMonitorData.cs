/*
 * Reports the state of the session's active task to the task monitor page as a brace-wrapped
 * object literal. Keys are unquoted, strings are single-quoted, and numbers and booleans are bare,
 * so the output is not strict JSON. IRequiresSessionState gives the handler session access.
 * Without a login it resets the session and redirects. Otherwise it turns off caching, so each
 * poll sees fresh progress. It then writes either the task's fields or a fixed placeholder with
 * the same keys, so the client reads one shape either way.
 */
using System;
using System.Web;
using System.Web.Services;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class TaskMonitorData : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        /// <summary>
        /// Escapes backslashes, quotes, newlines and carriage returns so values fit inside
        /// single-quoted script literals.
        /// </summary>
        private string Sanitise(string input)
        {
            // Backslashes must be escaped first. Done later, they would double the backslash added
            // before a quote: it's becomes it\'s, then it\\'s, which ends the literal early.
            return input.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        public void ProcessRequest(HttpContext context)
        {
            // A missing login is treated as an expired session.
            if (context.Session["Login"] == null)
            {
                // Time out occurred
                context.Session.Clear();
                // After logging in again, the user lands on the welcome page rather than on this
                // data handler.
                context.Session["PostLoginTarget"] = VantageWeb.VirtualPath("/Welcome.aspx");
                context.Response.Redirect(VantageWeb.VirtualPath("/"));
                return;
            }

            LoginInfo login = (LoginInfo)context.Session["Login"];

            context.Response.ContentType = "text/plain";

            context.Response.AppendHeader("Cache-Control", "no-cache");
            context.Response.AppendHeader("Cache-Control", "private");
            context.Response.AppendHeader("Cache-Control", "no-store");
            context.Response.AppendHeader("Cache-Control", "must-revalidate");
            context.Response.AppendHeader("Cache-Control", "max-stale=0");
            context.Response.AppendHeader("Cache-Control", "post-check=0");
            context.Response.AppendHeader("Cache-Control", "pre-check=0");
            context.Response.AppendHeader("Pragma", "no-cache");

            WebTask task = (WebTask)context.Session["ActiveTask"];
            if (task != null)
            {
                context.Response.Write("{");
                
                context.Response.Write(string.Format("name: '{0}',", Sanitise(task.Name)));
                context.Response.Write(string.Format("action: '{0}',", Sanitise(task.Action)));
                // Progress is a fraction scaled to percent; 0.25 becomes 25. ToString uses the
                // invariant culture, so the decimal separator is always a point.
                context.Response.Write(string.Format("progress: {0},", (task.Progress * 100).ToString(System.Globalization.CultureInfo.InvariantCulture)));
                // At most one of these three flags is true. All three are false when Result equals
                // none of the three values.
                context.Response.Write(string.Format("succeeded: {0},", task.Result == WebTaskResult.Success ? "true" : "false"));
                context.Response.Write(string.Format("failed: {0},", task.Result == WebTaskResult.Failed ? "true" : "false"));
                context.Response.Write(string.Format("interrupted: {0},", task.Result == WebTaskResult.Interrupted ? "true" : "false"));
                // With no exception, the error is empty. With no AbortedBy user, abortedby is
                // "Unknown".
                context.Response.Write(string.Format("error: '{0}',", Sanitise(task.LastError != null ? task.LastError.Message : "")));
                context.Response.Write(string.Format("abortedby: '{0}',", Sanitise(task.AbortedBy != null ? task.AbortedBy.Name : "Unknown")));
                context.Response.Write(string.Format("targetPath: '{0}'", task.PostExecPath));
                
                context.Response.Write("}");
            }
            else
            {
                // The placeholder shows zero progress, all flags false and empty strings.
                context.Response.Write("{");

                context.Response.Write("name: 'No task',");
                context.Response.Write("action: 'No task',");
                context.Response.Write("progress: 0,");
                context.Response.Write("succeeded: false,");
                context.Response.Write("failed: false,");
                context.Response.Write("interrupted: false,");
                context.Response.Write("error: '',");
                context.Response.Write("abortedby: '',");
                context.Response.Write("targetPath: ''");

                context.Response.Write("}");
            }
        }

        /// <summary>
        /// False means instances are not pooled across requests.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
