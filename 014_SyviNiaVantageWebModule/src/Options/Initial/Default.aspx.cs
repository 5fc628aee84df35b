/*
 * Runs a first-time setup wizard on a single page whose panels act as steps: the ordered list of
 * panel IDs and the current index live in session state, so each postback shows one panel and the
 * Back and Next handlers move the index. Leaving a step validates its input on forward moves and
 * then rebuilds the step list from the chosen authentication radio button, which is how the middle
 * steps follow that choice. Next on the last step calls Finish, which writes the authentication
 * mode, admin credentials, delegate admins and IPKI fields into the global settings, marks the
 * module configured and redirects to the root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SyviNia.Vantage.WebModule.Code;
using SyviNia.Vantage.WebModule.Controls;

namespace SyviNia.Vantage.WebModule.Options.Initial
{
    public class Default : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Panel wizardPanel;
        protected Panel frontPage;
        protected Label Label1;
        protected Label Label2;
        protected Panel authenticationPage;
        protected Label Label3;
        protected Label Label4;
        protected RadioButton builtinRadio;
        protected Label Label5;
        protected RadioButton integratedRadio;
        protected Label Label6;
        protected RadioButton ipkiRadio;
        protected Label Label7;
        protected Panel builtinAdminPage;
        protected Label Label8;
        protected Label Label9;
        protected Label Label10;
        protected TextBox adminUsernameBox;
        protected Label Label11;
        protected TextBox passwordBox;
        protected Label Label12;
        protected TextBox verifyPasswordBox;
        protected Panel ipkiPage;
        protected Label Label14;
        protected Label Label15;
        protected Label Label13;
        protected IpkiConfig ipkiConfig;
        protected Panel delegateAdminPage;
        protected Label Label16;
        protected Label Label17;
        protected Panel delegateInfoIntegratedPanel;
        protected System.Web.UI.WebControls.Image Image1;
        protected Label Label18;
        protected Panel delegateInfoIPKIPanel;
        protected System.Web.UI.WebControls.Image Image2;
        protected Label Label19;
        protected TextBox delegateAdminBox;
        protected Panel summaryPage;
        protected Label Label20;
        protected Label Label21;
        protected Label Label22;
        protected Panel Panel1;
        protected Label errorLabel;
        protected Button backButton;
        protected Button nextButton;

        /// <summary>
        /// Response.Redirect with only a URL ends the request, so once the module is configured the
        /// wizard code below is never reached.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (VantageWeb.IsConfigured)
                Response.Redirect(VantageWeb.VirtualPath("/"));

            VantageWeb.Localize(this);
        }

        protected override void OnLoadComplete(EventArgs e)
        {
            base.OnLoadComplete(e);

            // An empty list means the wizard has not started in this session: it begins at step 0
            // with the list built from whichever radio is checked.
            if (Pages.Count == 0)
            {
                ActivePage = 0;

                BuildPageList();
            }

            delegateInfoIntegratedPanel.Visible = integratedRadio.Checked;
            delegateInfoIPKIPanel.Visible = ipkiRadio.Checked;

            LoadPage();

            // This runs after the Back and Next handlers, so the buttons reflect the step just
            // moved to; Next reads Finish on the last step, where nextButton_Click calls Finish.
            backButton.Enabled = ActivePage > 0;
            nextButton.Text = ActivePage < Pages.Count - 1 ? VantageWeb.Localize("Generic.Next") : VantageWeb.Localize("Generic.Finish");
        }

        private void BuildPageList()
        {
            Pages.Clear();

            Pages.Add("frontPage");
            Pages.Add("authenticationPage");
            
            // The middle steps follow the radio choice: built-in adds builtinAdminPage, integrated
            // adds delegateAdminPage, IPKI adds ipkiPage then delegateAdminPage, and with no
            // choice the "-" entry keeps the list at four steps. For example IPKI gives five
            // steps, so the summary sits at index 4.
            if (builtinRadio.Checked)
                Pages.Add("builtinAdminPage");
            else if (integratedRadio.Checked)
                Pages.Add("delegateAdminPage");
            else if (ipkiRadio.Checked)
            {
                Pages.Add("ipkiPage");
                Pages.Add("delegateAdminPage");
            }
            else
                Pages.Add("-");

            Pages.Add("summaryPage");
        }

        /// <summary>
        /// Clamps the index into the list, which matters when a rebuilt list is shorter than
        /// before: index 4 with a four-step list becomes 3.
        /// </summary>
        private void LoadPage()
        {
            if (ActivePage < 0)
                ActivePage = 0;
            else if (ActivePage >= Pages.Count)
                ActivePage = Pages.Count - 1;

            foreach (Control c in wizardPanel.Controls)
                c.Visible = false;

            // When no control has the step's ID, as with the "-" entry, FindControl returns null
            // and every step stays hidden.
            Control activePanel = GetActivePagePanel();

            if (activePanel != null)
                activePanel.Visible = true;
        }

        /// <summary>
        /// Kept in session rather than view state, so the step carries across requests and is
        /// shared by every request in the same session; -1 means no step has been set yet.
        /// </summary>
        private int ActivePage
        {
            get
            {
                return Session["ActivePage"] == null ? -1 : (int)Session["ActivePage"];
            }
            set
            {
                Session["ActivePage"] = value;
            }
        }

        /// <summary>
        /// Creates and stores an empty list the first time it is read, so callers never get null;
        /// the list is changed in place and stays in session.
        /// </summary>
        private List<string> Pages
        {
            get
            {
                if (Session["Pages"] == null)
                    Session["Pages"] = new List<string>();

                return (List<string>)Session["Pages"];
            }
        }

        /// <summary>
        /// Writes the text as-is; RenderSummary passes user-entered values through
        /// HttpUtility.HtmlEncode before handing them here.
        /// </summary>
        private void RenderSummarySection(string section)
        {
            Response.Write("<div class=\"wizardSummarySection\">" + section + "</div>");
        }

        private void RenderSummaryValue(string value)
        {
            Response.Write("<div class=\"wizardSummaryValue\">" + value + "</div>");
        }

        private void RenderSummaryValue(string section, string value)
        {
            RenderSummarySection(section);
            RenderSummaryValue(value);
        }

        /// <summary>
        /// Writes to the response directly, so it is meant to be called while the page renders; it
        /// lists the chosen mode, then the admin name for built-in or each delegate line for
        /// integrated and IPKI.
        /// </summary>
        protected void RenderSummary()
        {
            if (builtinRadio.Checked)
            {
                RenderSummaryValue(VantageWeb.Localize("Options.Initial.Summary.Auth"), VantageWeb.Localize("Options.Initial.Summary.Auth.Inbuilt"));
                RenderSummaryValue(VantageWeb.Localize("Options.Initial.Summary.Inbuilt"), HttpUtility.HtmlEncode(adminUsernameBox.Text));
            }
            else if (integratedRadio.Checked)
            {
                RenderSummaryValue(VantageWeb.Localize("Options.Initial.Summary.Auth"), VantageWeb.Localize("Options.Initial.Summary.Auth.IIS"));
                RenderSummarySection(VantageWeb.Localize("Options.Initial.Summary.DelegateAdmin"));
                string[] splitDelegates = delegateAdminBox.Text.Trim().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string s in splitDelegates)
                {
                    RenderSummaryValue(HttpUtility.HtmlEncode(s));
                }
            }
            else if (ipkiRadio.Checked)
            {
                RenderSummaryValue(VantageWeb.Localize("Options.Initial.Summary.Auth"), VantageWeb.Localize("Options.Initial.Summary.Auth.IPKI"));

                RenderSummarySection(VantageWeb.Localize("Options.Initial.Summary.IPKI"));

                // A selected certificate field is shown alone; otherwise the extension is shown,
                // followed by its field only when one is set.
                if (ipkiConfig.SelectedField != "")
                    RenderSummaryValue(VantageWeb.Localize("Options.Initial.Summary.IPKI.Field", HttpUtility.HtmlEncode(ipkiConfig.SelectedField)));
                else
                {
                    RenderSummaryValue(VantageWeb.Localize("Options.Initial.Summary.IPKI.Extension", HttpUtility.HtmlEncode(ipkiConfig.SelectedExtension)));
                    if (ipkiConfig.SelectedExtensionField != "")
                        RenderSummaryValue(VantageWeb.Localize("Options.Initial.Summary.IPKI.ExtField", HttpUtility.HtmlEncode(ipkiConfig.SelectedExtensionField)));
                }

                RenderSummarySection(VantageWeb.Localize("Options.Initial.Summary.DelegateAdmin"));
                string[] splitDelegates = delegateAdminBox.Text.Trim().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string s in splitDelegates)
                {
                    RenderSummaryValue(HttpUtility.HtmlEncode(s));
                }
            }
        }

        private void PageEnter(string page, bool forward)
        {
        }

        /// <summary>
        /// Checks run only on forward moves, so Back always leaves a step; a failure shows the
        /// error and clears allow, and the caller then stays on the step.
        /// </summary>
        private void PageLeave(string page, bool forward, ref bool allow)
        {
            switch (page)
            {
                case "authenticationPage":
                    if (forward && !builtinRadio.Checked && !integratedRadio.Checked && !ipkiRadio.Checked)
                    {
                        ShowError(VantageWeb.Localize("Options.Initial.Error.MustSelectAuth"));
                        allow = false;
                    }
                    break;

                // Emptiness is tested before matching, and break ends the case on the first
                // failure so only one message shows and no hash is stored.
                case "builtinAdminPage":
                    if (forward && (passwordBox.Text == null || passwordBox.Text == "" || verifyPasswordBox.Text == null || verifyPasswordBox.Text == ""))
                    {
                        ShowError(VantageWeb.Localize("Options.Initial.Error.MustSetPassword"));
                        allow = false;
                        break;
                    }
                    if (forward && passwordBox.Text != verifyPasswordBox.Text)
                    {
                        ShowError(VantageWeb.Localize("Options.Initial.Error.PasswordsMustMatch"));
                        allow = false;
                        break;
                    }
                    // Reached on any move out of this step that passes the checks, including Back,
                    // so the session holds the value built from the latest name and password;
                    // Finish reads it later.
                    Session["InitialConfigAdminPass"] = VantageWeb.Passwords.Store(adminUsernameBox.Text, passwordBox.Text);
                    break;

                case "delegateAdminPage":
                    if (forward && delegateAdminBox.Text.Trim().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Length == 0)
                    {
                        ShowError(VantageWeb.Localize("Options.Initial.Error.MustNominateDelegateAdmin"));
                        allow = false;
                    }
                    break;

                case "ipkiPage":
                    if (forward && ipkiConfig.SelectedField == "" && ipkiConfig.SelectedExtension == "")
                    {
                        ShowError(VantageWeb.Localize("Options.Initial.Error.MustSelectCertField"));
                        allow = false;
                    }
                    break;
            }

            // Rebuilt on every leave, even a blocked one, so a radio choice made on the
            // authentication step decides the following steps before the index moves.
            BuildPageList();
        }

        /// <summary>
        /// The selected radio decides AuthMode and the admin entries; integrated and IPKI store an
        /// empty AdminUser and the literal "disabled" as AdminPass.
        /// </summary>
        private void Finish()
        {
            VantageWeb.Settings.DelegateAdmins.Clear();

            if (builtinRadio.Checked)
            {
                VantageWeb.Settings.AuthMode = AuthenticationMechanism.BuiltIn;
                VantageWeb.Settings.Properties["AdminUser"] = adminUsernameBox.Text;
                VantageWeb.Settings.Properties["AdminPass"] = Session["InitialConfigAdminPass"];
            }
            else if (integratedRadio.Checked)
            {
                VantageWeb.Settings.AuthMode = AuthenticationMechanism.Integrated;
                VantageWeb.Settings.Properties["AdminUser"] = "";
                VantageWeb.Settings.Properties["AdminPass"] = "disabled";
            }
            else if (ipkiRadio.Checked)
            {
                VantageWeb.Settings.AuthMode = AuthenticationMechanism.IPKI;
                VantageWeb.Settings.Properties["AdminUser"] = "";
                VantageWeb.Settings.Properties["AdminPass"] = "disabled";
            }

            // The delegate list is rebuilt from the box whichever mode was chosen, each line
            // trimmed.
            VantageWeb.Settings.DelegateAdmins.Clear();
            string[] splitDelegates = delegateAdminBox.Text.Trim().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string s in splitDelegates)
            {
                VantageWeb.Settings.DelegateAdmins.Add(s.Trim());
            }

            VantageWeb.Settings.Properties["IpkiField"] = ipkiConfig.SelectedField;
            VantageWeb.Settings.Properties["IpkiExtension"] = ipkiConfig.SelectedExtension;
            VantageWeb.Settings.Properties["IpkiExtensionField"] = ipkiConfig.SelectedExtensionField;

            // Set before CommitGlobalSettings; from then on Page_Load sends any visit to this
            // wizard to the root.
            VantageWeb.IsConfigured = true;

            VantageWeb.CommitGlobalSettings();

            Response.Redirect(VantageWeb.VirtualPath("/"));
        }

        private void ClearError()
        {
            errorLabel.Text = "";
            errorLabel.Visible = false;
        }

        private void ShowError(string error)
        {
            errorLabel.Text = error;
            errorLabel.Visible = true;
        }

        private Panel GetActivePagePanel()
        {
            return GetPagePanel(ActivePage);
        }

        private Panel GetPagePanel(int index)
        {
            if (index >= 0 && index < Pages.Count)
                return (Panel)FindControl(Pages[index]);

            return null;
        }

        private string GetActivePageName()
        {
            return GetPageName(ActivePage);
        }

        private string GetPageName(int index)
        {
            if (index >= 0 && index < Pages.Count)
                return Pages[index];

            return null;
        }

        /// <summary>
        /// The error label is cleared first so an earlier message does not linger; the index drops
        /// only when PageLeave allows it.
        /// </summary>
        protected void backButton_Click(object sender, EventArgs e)
        {
            ClearError();

            bool allow = true;

            PageLeave(GetActivePageName(), false, ref allow);

            if (allow)
            {
                ActivePage--;
                LoadPage();
                PageEnter(GetActivePageName(), false);
            }
        }

        protected void nextButton_Click(object sender, EventArgs e)
        {
            ClearError();

            bool allow = true;

            // PageLeave rebuilds the list before the last-step test below, so that test uses the
            // step count for the current choice.
            PageLeave(GetActivePageName(), true, ref allow);

            if (allow)
            {
                // For example in built-in mode the summary is index 3 of 4, so Next there calls
                // Finish instead of moving on.
                if (ActivePage == Pages.Count - 1)
                {
                    Finish();
                }
                else
                {
                    ActivePage++;
                    LoadPage();
                    PageEnter(GetActivePageName(), true);
                }
            }
        }
    }
}
