/*
 * Lets the built-in administrator change the password: a client-side postback aimed at the page
 * runs RaisePostBackEvent, which checks the old password against the stored AdminUser and
 * AdminPass, requires the new password to match its confirmation, then stores and commits the new
 * value.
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
    public class ChangePassword : System.Web.UI.Page, IPostBackEventHandler
    {
        protected OptionsList OptionsList;
        protected Label Label1;
        protected TextBox oldPasswordBox;
        protected Label Label3;
        protected TextBox newPasswordBox;
        protected Label Label4;
        protected TextBox verifyPasswordBox;
        protected StatusLabel statusLabel;

        protected void Page_Load(object sender, EventArgs e)
        {
            VantageWeb.EnsureAll(this, "Options", false);
        }

        /// <summary>
        /// GetPostBackClientHyperlink returns a "javascript:" URL; dropping its first 11
        /// characters, the length of that prefix, writes the bare postback call into the response
        /// wherever this is called during rendering.
        /// </summary>
        protected void RenderChangePostback()
        {
            Response.Write(ClientScript.GetPostBackClientHyperlink(this, "change").Substring(11));
        }

        #region IPostBackEventHandler Members

        /// <summary>
        /// The event argument is not inspected, so any postback raised for this page attempts the
        /// change.
        /// </summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            if (VantageWeb.Passwords.Validate((string)VantageWeb.Settings.Properties["AdminUser"], oldPasswordBox.Text, (string)VantageWeb.Settings.Properties["AdminPass"]))
            {
                if (newPasswordBox.Text != verifyPasswordBox.Text)
                {
                    statusLabel.SetStatus(false, VantageWeb.Localize("Options.Administrator.ChangePassword.Error.PasswordsMustMatch"));
                    return;
                }

                VantageWeb.Settings.Properties["AdminPass"] = VantageWeb.Passwords.Store((string)VantageWeb.Settings.Properties["AdminUser"], newPasswordBox.Text);
                VantageWeb.CommitGlobalSettings();

                statusLabel.SetStatus(true, VantageWeb.Localize("Options.Administrator.ChangePassword.Updated"));
            }
            else
                statusLabel.SetStatus(false, VantageWeb.Localize("Options.Administrator.ChangePassword.Error.OldPasswordIncorrect"));
        }
        #endregion

        
    }
}
