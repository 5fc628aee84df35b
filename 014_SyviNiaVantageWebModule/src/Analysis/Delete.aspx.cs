/*
 * Confirmation page for deleting the analysis named by the id request parameter, which is parsed
 * as a Guid. Page_Load fills labels with that analysis's name, schema, attribution and date, or
 * redirects to the analysis list when no analysis has that id; with no id at all the labels stay
 * as they are.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule.Analysis
{
    public partial class Delete : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!VantageWeb.EnsureAll(this, "Analysis.Delete", true))
                return;

            string id = Request.Params["id"];
            LoginInfo login = (LoginInfo)Session["Login"];

            if (id != null)
            {
                WebAnalysis ana = VantageWeb.Analyses[new Guid(id)];

                if (ana != null)
                {
                    nameLabel.Text = ana.Name;
                    schemaLabel.Text = SyviNia.Loader.Info.GetSchemaName(ana.Schema);
                    attributionLabel.Text = VantageWeb.DisplayAttribution(login, ana.Attribution);
                    dateLabel.Text = ana.Date.ToString("yyyy-MM-dd");
                }
                else
                    Response.Redirect(VantageWeb.VirtualPath("/Analysis/"));
            }
        }

        protected void cancelButton_Click(object sender, EventArgs e)
        {
            Response.Redirect(VantageWeb.VirtualPath("/Analysis/"));
        }

        protected void deleteButton_Click(object sender, EventArgs e)
        {
            string id = Request.Params["id"];
            // The id is read again from the request on the delete postback; a missing or empty id
            // leaves the page in place without deleting anything.
            if (id != null && id != "")
            {
                VantageWeb.Analyses.Delete(new Guid(id));
                Response.Redirect(VantageWeb.VirtualPath("/Analysis/"));
            }
        }
    }
}
