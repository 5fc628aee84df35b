/*
 * Serves the login page, and for badges that allow the audit API it also answers plain-text audit
 * queries. On load it checks the badge, answers any `audit` request and ends the response there.
 * Otherwise it localizes the page, sends an unconfigured install to initial setup, and picks a
 * login path from the configured authentication mode. AttemptLogin is shared by the load path and
 * the login button. On success it stores LoginInfo in a freshly cleared session and redirects to
 * the saved PostLoginTarget or the welcome page; on failure it shows the exception message.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Text;
using SyviNia.Common;
using SyviNia.Controls;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule
{
    public partial class Default : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Every later step reads Badge, so a missing one stops the request with an exception
            // before anything is rendered.
            if (VantageWeb.Badge is null)
            {
                throw new Exception("Badge not assigned");
            }

            if (VantageWeb.Badge.Permits.Allow("AuditAPI"))
            {
                // A missing parameter becomes empty, so a request without `audit` falls through to
                // the normal login page.
                String Action = Request.Params["audit"] ?? "";

                if (Action != "")
                {
                    // For example, ?audit=usercount returns only the organization's user count as
                    // text, and any other non-empty value returns "Unrecognised.".
                    if (Action == "usercount")
                    {
                        Response.ContentType = "text/plain";
                        Response.Write(VantageWeb.Organization.Users.Count.ToString());
                    }
                    else
                    {
                        Response.ContentType = "text/plain";
                        Response.Write("Unrecognised.");
                    }
                    // Ending the response keeps the login markup out of the text body, and the
                    // return skips the rest of the load.
                    Response.End();
                    return;
                }
            }

            VantageWeb.Localize(this);

            // Send to configuration wizard if settings not present
            if (!VantageWeb.IsConfigured)
            {
                Response.Redirect(VantageWeb.VirtualPath("/Options/Initial/"));
            }

            // Determine auth mode
            switch (VantageWeb.Settings.AuthMode)
            {
                // Ticket mode shows the form but first tries a login with no credentials; if that
                // fails, the error label appears and the form can be used.
                case AuthenticationMechanism.Ticket:
                    credentialsPanel.Visible = true;
                    AttemptLogin(null, null);
                    break;
                case AuthenticationMechanism.IPKI:
                    credentialsPanel.Visible = false;
                    AttemptLogin(null, null);
                    break;
                case AuthenticationMechanism.Integrated:
                    credentialsPanel.Visible = false;
                    // Integrated mode takes the user name from the server's AUTH_USER variable and
                    // passes no password.
                    AttemptLogin(Request.ServerVariables["AUTH_USER"], null);
                    break;
                // Any other mode shows the form and waits for loginButton_Click.
                default:
                    credentialsPanel.Visible = true;
                    break;
            }

            // Create powered by image
            poweredPanel.Controls.Clear();
            if (!VantageWeb.Badge.Permits.Allow("HidePoweredBy"))
            {
                HyperLink Link = new HyperLink();

                Link.NavigateUrl = "http://www.syvinia.com/";
                Link.ImageUrl = VantageWeb.VirtualPath("/Images/PoweredBySyviNiaPlain.png");

                poweredPanel.Controls.Add(Link);
            }
        }

        protected String GetLoginBackground()
        {
            // The badge's LoginBackground property, when present, replaces the default dark grey.
            if (!VantageWeb.Badge.Properties.Contains("LoginBackground"))
            {
                return "#2f2f2f";
            }
            else
            {
                return VantageWeb.Badge.Properties.GetString("LoginBackground");
            }
        }

        protected void loginButton_Click(object sender, EventArgs e)
        {
            AttemptLogin(usernameBox.Text, passwordBox.Text);
        }

        private void AttemptLogin(String Username, String Password)
        {
            try
            {
                LoginInfo Info = LoginInfo.Authenticate(Request, Username, Password);

                // Read the target before Session.Clear removes it.
                String PostLoginTarget = (String)Session["PostLoginTarget"];

                // Clearing drops all state from before the login, so the new session holds only
                // Login.
                Session.Clear();
                Session["Login"] = Info;
                Response.Redirect(PostLoginTarget ?? VantageWeb.VirtualPath("/Welcome.aspx"));
            }
            catch (Exception ex)
            {
                // A failure such as Authenticate throwing shows its message beside the form.
                errorLabel.Text = ex.Message;
                errorLabel.Visible = true;
            }
        }
    }
}
