/*
 * Confirms logging out: the logout button clears the whole session, Login included, then shows the
 * logged-out page, and cancel returns to the welcome page.
 */
using System;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule
{
    public partial class Logout : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void logoutButton_Click(object sender, EventArgs e)
        {
            Session.Clear();
            Response.Redirect(VantageWeb.VirtualPath("/LoggedOut.aspx"));
        }

        protected void cancelButton_Click(object sender, EventArgs e)
        {
            Response.Redirect(VantageWeb.VirtualPath("/Welcome.aspx"));
        }
    }
}
