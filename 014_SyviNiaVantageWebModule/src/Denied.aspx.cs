/*
 * Tells the user which area they were refused, taken from the DeniedFrom session value or a
 * localized "unknown"; OK clears that value and returns to the welcome page.
 */
using System;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule
{
    public partial class Denied : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            deniedFromLabel.Text = VantageWeb.Localize("Generic.DoNotHaveAccess", (String)Session["DeniedFrom"] ?? VantageWeb.Localize("Generic.Unknown"));
        }

        protected void okButton_Click(object sender, EventArgs e)
        {
            Session["DeniedFrom"] = null;
            Response.Redirect(VantageWeb.VirtualPath("/Welcome.aspx"));
        }
    }
}
