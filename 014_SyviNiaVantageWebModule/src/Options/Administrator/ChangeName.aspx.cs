/*
 * Lets the built-in administrator rename the account: a click saves a new name only when the
 * entered password validates against the stored AdminUser and AdminPass, then stores the name,
 * rebuilds AdminPass and commits the global settings.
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

namespace SyviNia.Vantage.WebModule.Options.Administrator
{
    public class ChangeName : System.Web.UI.Page
    {
        protected OptionsList OptionsList;
        protected Label Label1;
        protected TextBox usernameBox;
        protected Label Label2;
        protected TextBox passwordBox;
        protected Button nameChangeButton;
        protected StatusLabel statusLabel;

        protected void Page_Load(object sender, EventArgs e)
        {
            VantageWeb.EnsureAll(this, "Options", false);
        }

        /// <summary>
        /// This runs after the click handler in the page lifecycle, so the box shows the stored
        /// name: the new one after a successful rename, the old one after a rejected attempt.
        /// </summary>
        protected override void OnLoadComplete(EventArgs e)
        {
            base.OnLoadComplete(e);

            usernameBox.Text = (string)VantageWeb.Settings.Properties["AdminUser"];
        }

        protected void nameChangeButton_Click(object sender, EventArgs e)
        {
            if (passwordBox.Text == "")
            {
                statusLabel.SetStatus(false, VantageWeb.Localize("Options.Administrator.ChangeName.Error.NeedPassword"));
                return;
            }

            if (VantageWeb.Passwords.Validate((string)VantageWeb.Settings.Properties["AdminUser"], passwordBox.Text, (string)VantageWeb.Settings.Properties["AdminPass"]))
            {
                string newUsername = usernameBox.Text.Trim();

                if (newUsername.Length == 0)
                {
                    statusLabel.SetStatus(false, VantageWeb.Localize("Options.Administrator.ChangeName.Error.NeedUsername"));
                    return;
                }

                // Every character must be a letter or digit: "admin2" passes, while "admin 2" or
                // "admin_2" stops at the space or underscore.
                for (int n = 0; n < newUsername.Length; n++)
                {
                    if(!Char.IsLetterOrDigit(newUsername, n))
                    {
                        statusLabel.SetStatus(false, VantageWeb.Localize("Options.Administrator.ChangeName.Error.InvalidUsername"));
                        return;
                    }
                }
                
                VantageWeb.Settings.Properties["AdminUser"] = newUsername;
                // Store takes the user name as input, so AdminPass is recomputed for the new name
                // with the password just entered rather than kept from before.
                VantageWeb.Settings.Properties["AdminPass"] = VantageWeb.Passwords.Store(newUsername, passwordBox.Text);
                VantageWeb.CommitGlobalSettings();
                
                statusLabel.SetStatus(true, VantageWeb.Localize("Options.Administrator.ChangeName.Updated"));
            }
            else
                statusLabel.SetStatus(false, VantageWeb.Localize("Options.Administrator.ChangeName.Error.IncorrectPassword"));
        }
    }
}
