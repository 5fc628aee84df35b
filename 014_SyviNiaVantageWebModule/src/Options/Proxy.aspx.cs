/*
 * Edits the outbound proxy mode, the proxy authentication mode, the host and port, and the
 * credentials. OnLoadComplete reads the stored integers and strings into radios and text boxes and
 * enables only the boxes that the chosen modes use. saveButton_Click maps the radios back to enum
 * values, parses the port, encodes the password and calls Propagate.
 */
using System;
using SyviNia.Library;
using SyviNia.Vantage.WebModule.Code;
using SyviNia.Vantage.WebModule.Controls;

namespace SyviNia.Vantage.WebModule.Options
{
	public class Proxy : System.Web.UI.Page
	{
		protected OptionsList OptionsList;
		protected System.Web.UI.WebControls.RadioButton proxyNoneRadio;
		protected System.Web.UI.WebControls.RadioButton proxyAuthNoneRadio;
		protected System.Web.UI.WebControls.RadioButton proxyDefaultRadio;
		protected System.Web.UI.WebControls.RadioButton proxyAuthAutoRadio;
		protected System.Web.UI.WebControls.RadioButton proxySpecifiedRadio;
		protected System.Web.UI.WebControls.RadioButton proxyAuthManualRadio;
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox proxyHostBox;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox proxyPortBox;
		protected System.Web.UI.WebControls.Panel Panel2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox proxyUsernameBox;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox proxyPasswordBox;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox proxyDomainBox;
		protected System.Web.UI.WebControls.Button saveButton;
		protected StatusLabel statusLabel;

		protected void Page_Load(object sender, EventArgs e)
		{
			VantageWeb.EnsureAll(this, "Options");
		}

		protected override void OnLoadComplete(EventArgs e)
		{
			base.OnLoadComplete(e);

			// Initialize form
			switch ((ProxyMode)VantageWeb.Settings.Properties.GetInt32("ProxyMode"))
			{
				case ProxyMode.None:
					proxyNoneRadio.Checked = true;
					break;
				case ProxyMode.Default:
					proxyDefaultRadio.Checked = true;
					break;
				case ProxyMode.Specified:
					proxySpecifiedRadio.Checked = true;
					break;
				default:
					proxyNoneRadio.Checked = true;
					break;
			}

			// Unknown stored authentication modes likewise show as None.
			switch ((ProxyAuthMode)VantageWeb.Settings.Properties.GetInt32("ProxyAuthMode"))
			{
				case ProxyAuthMode.None:
					proxyAuthNoneRadio.Checked = true;
					break;
				case ProxyAuthMode.Auto:
					proxyAuthAutoRadio.Checked = true;
					break;
				case ProxyAuthMode.Manual:
					proxyAuthManualRadio.Checked = true;
					break;
				default:
					proxyAuthNoneRadio.Checked = true;
					break;
			}

			proxyHostBox.Text = VantageWeb.Settings.Properties.GetString("ProxyHost");
			proxyPortBox.Text = VantageWeb.Settings.Properties.GetInt32("ProxyPort").ToString();
			proxyUsernameBox.Text = VantageWeb.Settings.Properties.GetString("ProxyAuthUsername");
			try
			{
				// The stored password is normally encoded with CryptoKeys.Common. If decoding
				// throws, the raw stored string is shown instead.
				proxyPasswordBox.Text = RollingEncryption.Decode(VantageWeb.Settings.Properties.GetString("ProxyAuthPassword"), CryptoKeys.Common);
			}
			catch
			{
				proxyPasswordBox.Text = VantageWeb.Settings.Properties.GetString("ProxyAuthPassword");
			}
			proxyDomainBox.Text = VantageWeb.Settings.Properties.GetString("ProxyAuthDomain");

			// Host and port can only be edited in Specified mode, and the credential boxes only in
			// Manual authentication mode.
			proxyHostBox.Enabled = proxySpecifiedRadio.Checked;
			proxyPortBox.Enabled = proxySpecifiedRadio.Checked;
			proxyUsernameBox.Enabled = proxyAuthManualRadio.Checked;
			proxyPasswordBox.Enabled = proxyAuthManualRadio.Checked;
			proxyDomainBox.Enabled = proxyAuthManualRadio.Checked;
		}
		
		protected void saveButton_Click(object sender, EventArgs e)
		{
			// Update user settings
			if (proxyNoneRadio.Checked)
			{
				VantageWeb.Settings.Properties.SetInt32("ProxyMode", (int)ProxyMode.None);
			}
			else if (proxyDefaultRadio.Checked)
			{
				VantageWeb.Settings.Properties.SetInt32("ProxyMode", (int)ProxyMode.Default);
			}
			else if (proxySpecifiedRadio.Checked)
			{
				VantageWeb.Settings.Properties.SetInt32("ProxyMode", (int)ProxyMode.Specified);
			}
			else
			{
				// With no radio checked, the save writes Default, whereas loading shows unknown
				// values as None.
				VantageWeb.Settings.Properties.SetInt32("ProxyMode", (int)ProxyMode.Default);
			}
			if (proxyAuthNoneRadio.Checked)
			{
				VantageWeb.Settings.Properties.SetInt32("ProxyAuthMode", (int)ProxyAuthMode.None);
			}
			else if (proxyAuthAutoRadio.Checked)
			{
				VantageWeb.Settings.Properties.SetInt32("ProxyAuthMode", (int)ProxyAuthMode.Auto);
			}
			else if (proxyAuthManualRadio.Checked)
			{
				VantageWeb.Settings.Properties.SetInt32("ProxyAuthMode", (int)ProxyAuthMode.Manual);
			}
			else
			{
				// With no authentication radio checked, the save writes Auto.
				VantageWeb.Settings.Properties.SetInt32("ProxyAuthMode", (int)ProxyAuthMode.Auto);
			}
			// Host and credentials are saved whatever mode is chosen, so switching modes keeps the
			// earlier values.
			VantageWeb.Settings.Properties.SetString("ProxyHost", proxyHostBox.Text);
			int port;
			// Text that is not a valid int, including an empty box, is saved as port 8080; for
			// example, "abc" becomes 8080 and "3128" stays 3128.
			if (!int.TryParse(proxyPortBox.Text, out port))
			{
				port = 8080;
			}
			VantageWeb.Settings.Properties.SetInt32("ProxyPort", port);
			VantageWeb.Settings.Properties.SetString("ProxyAuthUsername", proxyUsernameBox.Text);
			// The password is encoded before storing, which is the reverse of the Decode call in
			// OnLoadComplete.
			VantageWeb.Settings.Properties.SetString("ProxyAuthPassword", RollingEncryption.Encode(proxyPasswordBox.Text, CryptoKeys.Common));
			VantageWeb.Settings.Properties.SetString("ProxyAuthDomain", proxyDomainBox.Text);
			// All values above are set first and then pushed out with a single Propagate call.
			VantageWeb.Settings.Propagate();

			// Success
			statusLabel.SetStatus(true, VantageWeb.Localize("Options.Proxy.Saved"));
		}
	}
}
