/*
 * Edits the stored welcome HTML: OnLoadComplete fills the text box from the WelcomeText property,
 * and saving writes the box back, commits the global settings and redirects to the welcome page.
 * Both steps do nothing when EnsureAll rejected the request.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule.Options
{
	public class WelcomeScreen : Page
	{
		protected Controls.OptionsList OptionsList;
		protected TextBox htmlBox;
		protected Button saveButton;
		private bool pageEnsured = false;
		protected void Page_Load(object sender, EventArgs e)
		{
			pageEnsured = VantageWeb.EnsureAll(this, "Options", false);
		}
		protected override void OnLoadComplete(EventArgs e)
		{
			base.OnLoadComplete(e);
			if (!pageEnsured)
				return;
			htmlBox.Text = (string)VantageWeb.Settings.Properties["WelcomeText"];
		}
		protected void saveButton_Click(object sender, EventArgs e)
		{
			if (!pageEnsured)
				return;
			VantageWeb.Settings.Properties["WelcomeText"] = htmlBox.Text;
			VantageWeb.CommitGlobalSettings();
			Response.Redirect(VantageWeb.VirtualPath("/Welcome.aspx"));
		}
	}
}
