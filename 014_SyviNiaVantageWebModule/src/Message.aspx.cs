/*
 * Shows a message handed over in session. Page_Load sends the user to the welcome page when
 * "MessageText" is null or empty, and otherwise displays it. OK goes to the "MessageOKPath"
 * session value, or to the welcome page when that is unset.
 */
using System;
using System.Web.UI.WebControls;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule
{
    public class Message: System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Image Image1;
        protected Label messageLabel;
        protected Button okButton;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (((string)Session["MessageText"] ?? "") == "")
            {
                Response.Redirect(VantageWeb.VirtualPath("/Welcome.aspx"));
            }
            else
            {
                this.messageLabel.Text = (string)Session["MessageText"];
            }
        }

        protected void okButton_Click(object sender, EventArgs e)
        {
            Response.Redirect(VantageWeb.VirtualPath((string)Session["MessageOKPath"] ?? "/Welcome.aspx"));
        }
    }
}
