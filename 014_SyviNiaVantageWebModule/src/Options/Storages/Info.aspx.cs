using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule.Options.Storages
{
    /// <summary>
    /// Views the information about a storage file.
    /// </summary>
    public partial class Info : System.Web.UI.Page
    {
        /// <summary>
        /// Fill in the details
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The arguments.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!VantageWeb.EnsureAll(this, "Options", true))
                return;
            
            LoginInfo login = (LoginInfo)Session["Login"];

            // The key is "storage", matching the link built in the name column of the storage
            // list.
            string id = Request.Params["storage"];
            if (id != null)
            {
                // Find the item
                WebStorage item = VantageWeb.Storages[new Guid(id)];

                // We could not find it, go back to the list
                if (item == null)
                {
                    Response.Redirect(VantageWeb.VirtualPath("/Options/Storages/"));
                    return;
                }

                // Fill in the details
                nameLabel.Text = HttpUtility.HtmlEncode(item.Name);

                // Make a list of schemas
                System.Text.StringBuilder schemaL = new System.Text.StringBuilder();
                foreach (Type curType in item.Schemas)
                {
                    // Each schema name is encoded on its own and then joined with <br />, so the
                    // line breaks stay as markup in the label.
                    schemaL.Append(HttpUtility.HtmlEncode(SyviNia.Loader.Info.GetSchemaName(curType)));
                    schemaL.Append("<br />");
                }
                schemaLabel.Text = schemaL.ToString();

                attributionLabel.Text = HttpUtility.HtmlEncode(VantageWeb.DisplayAttribution(login, item.Attribution));

                dateLabel.Text = item.Date.ToString("yyyy-MM-dd");
                // The range text is built from two formatted dates only. It shows as "yyyy-MM-dd
                // to yyyy-MM-dd", as in the list's range column.
                rangeLabel.Text = String.Format("{0:yyyy-MM-dd} to {1:yyyy-MM-dd}", item.RangeStart, item.RangeEnd);
            }
        }
    }
}
