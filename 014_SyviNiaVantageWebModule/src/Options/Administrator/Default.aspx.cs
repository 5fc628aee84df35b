/*
 * Backs the administrator options landing page; its only behavior is the EnsureAll call with the
 * "Options" section name and false on each load, and the declared images, labels and anchors are
 * page controls that this code does not touch.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule.Options.Administrator
{
    public class Default : System.Web.UI.Page
    {
        protected HtmlImage Img1;
        protected Label Label3;
        protected HtmlAnchor A2;
        protected HtmlImage Img3;
        protected Label Label4;
        protected HtmlAnchor A3;
        protected HtmlImage Img4;
        protected Label Label5;
        protected HtmlImage Img6;
        protected Label Label6;
        protected HtmlAnchor A4;
        protected HtmlImage Img5;
        protected Label Label7;
        protected HtmlImage Img7;
        protected Label Label2;
        protected HtmlAnchor A6;
        protected HtmlImage Img9;
        protected Label Label1;

        protected void Page_Load(object sender, EventArgs e)
        {
            VantageWeb.EnsureAll(this, "Options", false);
        }
    }
}
