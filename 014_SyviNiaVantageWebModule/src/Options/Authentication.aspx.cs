/*
 * Serves the administrator page for choosing the sign-in mechanism, the admin name and password,
 * the delegate admin list and the IPKI certificate fields. OnLoadComplete fills the form from
 * VantageWeb.Settings on every request. changeButton_Click reads the posted controls, checks them
 * in a fixed order and writes each group back through CommitGlobalSettings. In the page life
 * cycle, click handlers run after Page_Load and before OnLoadComplete, so the handler reads what
 * the user typed and the form is then refilled from the saved settings.
 */
using System;
using System.Security.Principal;
using System.Text;
using SyviNia.Vantage.WebModule.Code;
using SyviNia.Vantage.WebModule.Controls;

namespace SyviNia.Vantage.WebModule.Options
{
	public class Authentication : System.Web.UI.Page
	{
		/// <summary>
		/// On every load the password box is reset to this value, so finding it on postback means
		/// no new password was typed and the stored password is left untouched.
		/// </summary>
		private const string UnchangedPassword = "";

		protected OptionsList OptionsList;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.RadioButton builtinRadio;
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.Label Label14;
		protected System.Web.UI.WebControls.TextBox usernameBox;
		protected System.Web.UI.WebControls.Label Label15;
		protected System.Web.UI.WebControls.TextBox passwordBox;
		protected System.Web.UI.WebControls.RadioButton integratedRadio;
		protected System.Web.UI.WebControls.Panel Panel2;
		protected System.Web.UI.WebControls.Label Label16;
		protected System.Web.UI.WebControls.Label Label17;
		protected System.Web.UI.WebControls.Label Label18;
		protected System.Web.UI.WebControls.TextBox delegateAdminBox;
		protected System.Web.UI.WebControls.RadioButton ipkiRadio;
		protected System.Web.UI.WebControls.Panel Panel3;
		protected System.Web.UI.WebControls.Label Label19;
		protected SyviNia.Vantage.WebModule.Controls.IpkiConfig ipkiConfig;
		protected System.Web.UI.WebControls.Button changeButton;
		protected StatusLabel statusLabel;
		protected WarningLabel builtinReminderPanel;
		protected System.Web.UI.WebControls.Label Label6;
		protected WarningLabel integratedReminderPanel;
		protected System.Web.UI.WebControls.Label Label7;
		protected WarningLabel ipkiReminderPanel;
		protected System.Web.UI.WebControls.Label Label8;
		
		protected void Page_Load(object sender, EventArgs e)
		{
			VantageWeb.EnsureAll(this, "Options");
		}

		/// <summary>
		/// The refill happens here rather than in Page_Load so that posted values are still intact
		/// when changeButton_Click reads them.
		/// </summary>
		protected override void OnLoadComplete(EventArgs e)
		{
			base.OnLoadComplete(e);

			// Initialize form
			switch (VantageWeb.Settings.AuthMode)
			{
				case AuthenticationMechanism.Integrated:
					integratedRadio.Checked = true;
					// Each branch registers a script under the same type and key "CallMyFunction",
					// so at most one Show function runs on the client; the branch matches the
					// stored mode.
					Page.ClientScript.RegisterStartupScript(GetType(), "CallMyFunction", "Show2()", true);
					break;
				case AuthenticationMechanism.IPKI:
					ipkiRadio.Checked = true;
					Page.ClientScript.RegisterStartupScript(GetType(), "CallMyFunction", "Show3()", true);
					break;
				default:
					builtinRadio.Checked = true;
					Page.ClientScript.RegisterStartupScript(GetType(), "CallMyFunction", "Show()", true);
					break;
			}

			// The stored password is never sent back to the browser; only the admin name is shown.
			usernameBox.Text = (string)VantageWeb.Settings.Properties["AdminUser"];
			passwordBox.Text = UnchangedPassword;

			StringBuilder sb = new StringBuilder();
			// Writes one delegate admin per line; changeButton_Click parses this text back by
			// splitting on '\n'.
			foreach (string user in VantageWeb.Settings.DelegateAdmins)
			{
				sb.Append(user);
				sb.Append('\n');
			}
			delegateAdminBox.Text = sb.ToString();

			ipkiConfig.SelectedField = (string)VantageWeb.Settings.Properties["IpkiField"];
			ipkiConfig.SelectedExtension = (string)VantageWeb.Settings.Properties["IpkiExtension"];
			ipkiConfig.SelectedExtensionField = (string)VantageWeb.Settings.Properties["IpkiExtensionField"];
		}

		protected void changeButton_Click(object sender, EventArgs e)
		{
			// Each settings group commits on its own. If a later check throws, the groups before
			// it are already committed and only the groups after it are skipped.
			try
			{ 
				// Update core authentication
				AuthenticationMechanism newAuthMode = AuthenticationMechanism.BuiltIn;
				if (integratedRadio.Checked)
				{
					newAuthMode = AuthenticationMechanism.Integrated;
				}
				else if (ipkiRadio.Checked)
				{
					newAuthMode = AuthenticationMechanism.IPKI;
				}

				// Update admin logon info
				if (usernameBox.Text != (string)VantageWeb.Settings.Properties["AdminUser"])
				{
					// Only allow update of username if a password is given (even if unchanged)
					if (passwordBox.Text == UnchangedPassword)
					{
						// A new admin name is accepted only with a typed password, even if that
						// password is unchanged.
						throw new Exception("Password must be entered to change username");
					}
					VantageWeb.Settings.Properties["AdminUser"] = usernameBox.Text;
					// Store receives the username as well as the password, so a renamed admin is
					// stored together with the freshly entered password.
					VantageWeb.Settings.Properties["AdminPass"] = VantageWeb.Passwords.Store(usernameBox.Text, passwordBox.Text);
					VantageWeb.CommitGlobalSettings();
				}
				else if (passwordBox.Text != UnchangedPassword)
				{
					// When only the password changes, it is stored under the existing admin name.
					VantageWeb.Settings.Properties["AdminPass"] = VantageWeb.Passwords.Store((string)VantageWeb.Settings.Properties["AdminUser"], passwordBox.Text);
					VantageWeb.CommitGlobalSettings();
				}

				// Update delegate admins
				string[] delegateAdmins = delegateAdminBox.Text.Trim().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
				// Example: "u1\r\nu2\r\n" trims to "u1\r\nu2", splits into "u1\r" and "u2", and is
				// trimmed again to "u1" and "u2" below. Integrated mode needs at least one entry.
				// Blank lines are dropped by RemoveEmptyEntries.
				if (delegateAdmins.Length == 0 && newAuthMode == AuthenticationMechanism.Integrated)
				{
					throw new Exception(VantageWeb.Localize("Options.Administrator.DelegateAdmins.Error.RequireOne"));
				}
				// Clearing first makes the posted list replace the stored one instead of adding to
				// it, so duplicate lines are kept as separate entries.
				VantageWeb.Settings.DelegateAdmins.Clear();
				foreach (string user in delegateAdmins)
				{
					VantageWeb.Settings.DelegateAdmins.Add(user.Trim());
				}
				VantageWeb.CommitGlobalSettings();

				// Update IPKI
				if (newAuthMode == AuthenticationMechanism.IPKI && ipkiConfig.SelectedField == "" && ipkiConfig.SelectedExtension == "")
				{
                    // IPKI mode needs either a certificate field or an extension. In the other
                    // modes the IPKI values are saved without this check.
                    throw new Exception(VantageWeb.Localize("Options.Ipki.Error.NeedField"));
				}
				VantageWeb.Settings.Properties["IpkiField"] = ipkiConfig.SelectedField;
				VantageWeb.Settings.Properties["IpkiExtension"] = ipkiConfig.SelectedExtension;
				VantageWeb.Settings.Properties["IpkiExtensionField"] = ipkiConfig.SelectedExtensionField;
				VantageWeb.CommitGlobalSettings();

				// Commit to session
				if (newAuthMode != VantageWeb.Settings.AuthMode)
				{
					// The mode is switched only after every check above has passed.
					VantageWeb.Settings.AuthMode = newAuthMode;
				}

				// Display
				statusLabel.SetStatus(true, "Changes saved successfully");
			}
			catch (Exception ex)
			{
				// The message of any exception from the blocks above, including the localized
				// validation errors, is shown to the user.
				statusLabel.SetStatus(false, "Could not save changes: " + ex.Message);
				if (integratedRadio.Checked)
				{
					// These registrations happen before OnLoadComplete registers with the same
					// type and key. ASP.NET keeps the first registration, so the panel the user
					// had chosen stays visible after a failed save.
					Page.ClientScript.RegisterStartupScript(GetType(), "CallMyFunction", "Show2()", true);
				}
				else if (ipkiRadio.Checked)
				{
					Page.ClientScript.RegisterStartupScript(GetType(), "CallMyFunction", "Show3()", true);
				}
				else
				{
					Page.ClientScript.RegisterStartupScript(GetType(), "CallMyFunction", "Show()", true);
				}
			}
		}
	}
}
