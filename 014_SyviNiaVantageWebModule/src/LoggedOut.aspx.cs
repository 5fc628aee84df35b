/*
 * Localizes the page's controls and at once redirects to the application root. The button handler
 * sends the user to the same root.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule
{
    public class LoggedOut: System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected Label Label1;
        protected Button againButton;

        protected void Page_Load(object sender, EventArgs e)
        {
            VantageWeb.Localize(this);

            Response.Redirect(VantageWeb.VirtualPath("/"));
        }

        protected void againButton_Click(object sender, EventArgs e)
        {
            Response.Redirect(VantageWeb.VirtualPath("/"));
        }
    }
}
