/*
 * Master page that guards each content page and builds the shared header, title and navigation.
 * Page_Load sends an unconfigured install to setup. It sends a request with no Login in session,
 * or one that VantageWeb.ValidateLogin rejects, to the login page and saves the requested URL as
 * PostLoginTarget. It then fills the user name, title and powered-by link and localizes the page.
 * The Write methods emit markup straight into the response: script and style tags, an optional
 * meta refresh, navigation tabs filtered by permission, status blocks and profile menu links.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using SyviNia.Common;
using SyviNia.Controls;
using SyviNia.Vantage.WebModule.Code;
using static SyviNia.Common.Organization;

namespace SyviNia.Vantage.WebModule
{
    public partial class Navigation : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Send to configuration wizard if settings not present
            if (!VantageWeb.IsConfigured)
            {
                Response.Redirect(VantageWeb.VirtualPath("/Options/Initial/"));
            }

            // Send to login page if not logged in
            if (Session["Login"] == null)
            {
                // Clearing before saving the target leaves only PostLoginTarget, which
                // AttemptLogin on the login page reads and then clears.
                Session.Clear();

                // RawUrl keeps the query string, so after logging in the user returns to the exact
                // page requested.
                Session["PostLoginTarget"] = Request.RawUrl;
                Response.Redirect(VantageWeb.VirtualPath("/"));
            }

            // Ensure login is still valid
            LoginInfo InstanceLogin = (LoginInfo)Session["Login"];

            // A stored login is checked again on every request; one that fails is handled the same
            // way as no login.
            if (!VantageWeb.ValidateLogin(Request, InstanceLogin))
            {
                Session.Clear();

                Session["PostLoginTarget"] = Request.RawUrl;
                Response.Redirect(VantageWeb.VirtualPath("/"));
            }

            // Update logged in as
            headerSubLabel.Text = InstanceLogin.Name;

            // Update title
            string title = Page.Title;

            // A title such as "res:Some.Key" is a resource key; the 4-character prefix is removed
            // and the rest is localized.
            if (title.StartsWith("res:", StringComparison.Ordinal))
            {
                title = VantageWeb.Localize(title.Substring(4));
            }

            // A title of "-" hides the heading and leaves the browser title as the application
            // name alone; a title of "Reports" gives "<full name> - Reports".
            pageTitleLabel.Visible = title != "-";
            pageTitleLabel.Text = title;

            Page.Title = VantageWeb.Localize("Application.FullName") + (title != "-" ? " - " + title : "");

            // Create powered by image
            poweredPanel.Controls.Clear();
            // The link image is added only when the badge does not allow hiding it; clearing the
            // panel first means it holds at most this one link.
            if (!VantageWeb.Badge.Permits.Allow("HidePoweredBy"))
            {
                HyperLink Link = new HyperLink();
                
                Link.NavigateUrl = "http://www.syvinia.com/";
                Link.ImageUrl = VantageWeb.VirtualPath("/Images/PoweredBySyviNiaTab.png");

                poweredPanel.Controls.Add(Link);
            }

            VantageWeb.Localize(Page);
        }

        protected void WriteHead()
        {
            Response.Write("<script type=\"text/javascript\" src=\"" + VantageWeb.VirtualPath("/Scripts/ajax.js") + "\"></script>");
            Response.Write("<script type=\"text/javascript\" src=\"" + VantageWeb.VirtualPath("/Scripts/jquery.js") + "\"></script>");
            Response.Write("<script type=\"text/javascript\" src=\"" + VantageWeb.VirtualPath("/Scripts/jquery-ui.js") + "\"></script>");
            Response.Write("<script type=\"text/javascript\" src=\"" + VantageWeb.VirtualPath("/Scripts/jquery.modal_box.js") + "\"></script>");
            Response.Write("<script type=\"text/javascript\" src=\"" + VantageWeb.VirtualPath("/Scripts/bootstrap.min.js") + "\"></script>");
            Response.Write("<link type=\"text/css\" rel=\"stylesheet\" href=\"" + VantageWeb.VirtualPath("/Styles/Style.ashx?res=jquery-ui.css") + "\" />");
            Response.Write("<link type=\"text/css\" rel=\"stylesheet\" href=\"" + VantageWeb.VirtualPath("/Styles/Style.ashx?res=bootstrap.min.css") + "\" />");

            // If auto refreshing then insert meta http-equiv tag to do this
            if (Page is IMetaRefresh) {
                IMetaRefresh Refresher = (IMetaRefresh)Page;

                // A Frequency of -1 turns refreshing off; otherwise, for example, Frequency 30
                // writes content="30; " followed by Target.
                if (Refresher.Frequency != -1)
                {
                    Response.Write(String.Format("<meta http-equiv=\"refresh\" content=\"{0}; {1}\" />", Refresher.Frequency, Refresher.Target));
                }
            }
        }

        protected void WriteLinks()
        {
            // Tabs appear only for a logged-in session. Home passes no permission name, so it is
            // always listed; the other tabs need their named permission unless the user is an
            // admin.
            if ((LoginInfo)Session["Login"] != null)
            {
                NavLink(VantageWeb.Localize("Tabs.Home"), "/Welcome.aspx", "home");
                NavLink(VantageWeb.Localize("Tabs.Reports"), "/Reports/", "charts", "Report");
                NavLink(VantageWeb.Localize("Tabs.DynamicReports"), "/DynamicReports/", "pie_chart", "Dynamic Report");
                NavLink(VantageWeb.Localize("Tabs.Analysis"), "/Analysis/", "eye_open", "Analysis");
                NavLink(VantageWeb.Localize("Tabs.Options"), "/Options/", "cogwheel", "Options");
            }
        }

        protected void WriteStatusBlocks()
        {
            WriteStatusBlock("Options.Registration", RegistrationStatusText, "/Options/Registration/Default.aspx");
            WriteStatusBlock("Options", VantageWeb.Badge.Version.ToString(), "/Options/Default.aspx");
        }

        private void WriteStatusBlock(String permission, String text, String link)
        {
            // A block is written only when HasPermission grants the named permission to the
            // session's login; the registration text may be empty.
            if (VantageWeb.HasPermission((LoginInfo)Session["Login"], permission))
            {
                Response.Write(String.Format("<li><a href=\"{0}\">{1}</span></a></li>", VantageWeb.VirtualPath(link) ?? "#", text));
            }
        }

        protected void WriteProfileMenuLinks()
        {
            WriteProfileMenuLink("Profile", "/Profile.aspx");

            // The log out link appears only in Ticket mode, because the other modes sign in
            // automatically without the form.
            if (VantageWeb.Settings.AuthMode == AuthenticationMechanism.Ticket)
            {
                WriteProfileMenuLink("Log out", "/Logout.aspx");
            }
        }

        private void WriteProfileMenuLink(String text, String link)
        {
            Response.Write(String.Format("<li><a href=\"{0}\">{1}</a></li>", VantageWeb.VirtualPath(link), text));
        }

        private String RegistrationStatusText
        {
            get
            {
                // Checks in order: an expired subscription, then a registered install (which warns
                // only in the last 40 days), then an expired or running evaluation.
                if (VantageWeb.Registration.IsSubscriptionExpired)
                {
                    return String.Format(VantageWeb.Localize("Registration.SubscriptionExpired"), VantageWeb.Registration.Restricted);
                }
                else
                {
                    if (VantageWeb.Registration.IsRegistered)
                    {
                        // Whole days from today to Restricted. With Restricted 25 days ahead the
                        // result is 25 and the message reads "Subscription expires in 25 days
                        // (...)"; 41 or more returns an empty string.
                        double Days = (VantageWeb.Registration.Restricted - DateTime.Now.Date).TotalDays;

                        if (Days <= 40)
                        {
                            return String.Format("Subscription expires in {0:n0} days ({1:yyyy-MM-dd})", Days, VantageWeb.Registration.Restricted);
                        }
                        else
                        {
                            return "";
                        }
                    }
                    else
                    {
                        if (VantageWeb.Registration.IsExpired)
                        {
                            return VantageWeb.Localize("Registration.EvaluationExpired");
                        }
                        else
                        {
                            return VantageWeb.Localize("Registration.Evaluation");
                        }
                    }
                }
            }
        }

        protected void NavLink(String name, String path, String imagePath)
        {
            NavLink(name, path, imagePath, null);
        }

        protected void NavLink(String name, String path, String imagePath, String permissionName)
        {
            // Relies on a Login being in session; WriteLinks calls this only when one is.
            LoginInfo Login = (LoginInfo)Session["Login"];
            // The virtual path is resolved once and used for both the href and the active-tab
            // test.
            path = VantageWeb.VirtualPath(path);

            // If no permission requested or given permission
            if (permissionName == null ||
                Login.IsAdmin ||
                VantageWeb.Permissions[VantageWeb.Organization, Login.User, permissionName] == PermissionMode.Allow)
            {
                String BoldText = String.Format("<span class=\"glyphicons {0} glyphiconsnavbar\" aria-hidden=\"true\"></span> ", imagePath);

                bool sel;

                // A folder link such as "/Reports/" is active when the request path contains the
                // folder without its trailing slash, so pages below it highlight the tab. A file
                // link such as "/Welcome.aspx" must match the end of the path.
                if (path.EndsWith("/", StringComparison.Ordinal))
                {
                    sel = Page.Request.Path.Contains(path.Substring(0, path.Length - 1));
                }
                else
                {
                    sel = Page.Request.Path.EndsWith(path, StringComparison.Ordinal);
                }

                // Slot {2} adds class="active" to the selected item, and {3} puts the glyph span
                // before the name.
                Response.Write(String.Format("<li{2}><a href=\"{0}\">{3}{1}</a></li>", path, name,
                    sel ? " class=\"active\"" : "", BoldText));
            }
        }

        protected void OutputBrowserCompatibilityHacks()
        {
        }
    }
}
