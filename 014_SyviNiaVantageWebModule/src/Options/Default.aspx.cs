/*
 * Options landing page that runs the shared access check on load. Its two helpers write either
 * localized text for a resource name or the badge version straight into the response, at the point
 * where they are called.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SyviNia.Vantage.WebModule.Code;
using SyviNia.Vantage.WebModule.Controls;
namespace SyviNia.Vantage.WebModule.Options
{
    public partial class Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!VantageWeb.EnsureAll(this, "Options", false))
                return;
        }

        public void Res(string resName)
        {
            Response.Write(VantageWeb.Localize(resName));
        }
        public void Version()
        {
            Response.Write(VantageWeb.Badge.Version);
        }

    }
}
