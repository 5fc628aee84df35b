using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule.Controls
{
    /// <summary>
    /// The options list provides quick links to the common options.
    /// </summary>
    public partial class OptionsList : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Write a link to the selected options page.
        /// </summary>
        /// <param name="resText">The resource to localize.</param>
        /// <param name="path">The path to link.</param>
        /// <param name="icon">The icon to use to prefix.</param>
        public void WriteOptionsLink(string resText, string path, string icon)
        {
            // Check if the current page is selected
			bool selected;
			// A path ending in "/" marks a whole section. The link is selected when the request
			// path contains that path without its slash, so "/Options/Storages/" selects
			// "/Options/Storages/Info.aspx". Other paths must end the request path exactly, with
			// case-sensitive ordinal comparison.
			if (path.EndsWith("/", StringComparison.Ordinal))
				selected = Page.Request.Path.Contains(path.Substring(0, path.Length - 1));
			else
				selected = Page.Request.Path.EndsWith(path, StringComparison.Ordinal);

            // Localize the resource
            string label = VantageWeb.Localize(resText);
            // When localization gives null or the unknown-resource marker, the resource key itself
            // is shown.
            if (label == null || label == "<unknown resource string>")
                label = resText;
            
            // Write out the link
            Response.Write(String.Format("<a class=\"{3}\" href=\"{0}\"><img alt=\"{1}\" src=\"{2}\" /> {1}</a>",
                VantageWeb.VirtualPath(path),
                label,
                VantageWeb.VirtualPath(icon),
                (selected) ? "options-selected" : ""));
        }
    }
}
