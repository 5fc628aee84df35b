/*
 * Shows the stored registration's Action text, or a fixed message when no registration exists,
 * once VantageWeb.EnsureAll accepts the request.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SyviNia.Vantage.WebModule.Code;
using SyviNia.Common;

namespace SyviNia.Vantage.WebModule.Options.Registration
{
	public class Default : Page
	{
		protected Controls.OptionsList OptionsList;
		protected Label regActionLabel;
		protected System.Web.UI.HtmlControls.HtmlAnchor A1;
		protected System.Web.UI.HtmlControls.HtmlImage Img2;
		protected Label Label1;
		protected void Page_Load(object sender, EventArgs e)
		{
			// A false result from EnsureAll ends the load without touching the label.
			if (!VantageWeb.EnsureAll(this, "Options", false))
				return;
			RegistrationInfo reg = VantageWeb.Registration;
			regActionLabel.Text = reg != null ? reg.Action : "No registration data";
		}
	}
}
