/*
 * Page for watching the background task stored in session under "ActiveTask". WriteAjaxUrl writes
 * the resolved address of TaskMonitorData.ashx into the markup for status requests. Cancel aborts
 * the task for the logged-in user, and OK returns to the welcome page.
 */
using System;
using System.Web.UI.WebControls;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule
{
    public class TaskMonitor: System.Web.UI.Page
    {
        protected Button cancelButton;
        protected Label Label1;
        protected Button failOkButton;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected override void OnLoadComplete(EventArgs e)
        {
            base.OnLoadComplete(e);

            WebTask task = (WebTask)Session["ActiveTask"];
        }

        protected void WriteAjaxUrl()
        {
            Response.Write(VantageWeb.VirtualPath("/TaskMonitorData.ashx"));
        }

        protected void okButton_Click(object sender, EventArgs e)
        {
            Response.Redirect(VantageWeb.VirtualPath("/Welcome.aspx"));
        }

        protected void cancelButton_Click(object sender, EventArgs e)
        {
            WebTask task = (WebTask)Session["ActiveTask"];
            if (task != null)
            {
                // A session "Login" is needed whenever a task exists; if it is null, this cast and
                // the .User access throw.
                task.Abort(((LoginInfo)Session["Login"]).User);
            }
        }
    }
}
