/*
 * Edits the three IPKI certificate settings on their own page. OnLoadComplete fills the IpkiConfig
 * control from settings after the click handler has run, and saveButton_Click validates the values
 * and commits them.
 */
using System;
using SyviNia.Vantage.WebModule.Controls;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule.Options
{
	public class Ipki : System.Web.UI.Page
	{
		protected OptionsList OptionsList;
		protected IpkiConfig ipkiConfig;
		protected System.Web.UI.WebControls.Button saveButton;
		protected StatusLabel statusLabel;

		protected void Page_Load(object sender, EventArgs e)
		{
			VantageWeb.EnsureAll(this, "Options");
		}

		protected override void OnLoadComplete(EventArgs e)
		{
			base.OnLoadComplete(e);

			ipkiConfig.SelectedField = (string)VantageWeb.Settings.Properties["IpkiField"];
			ipkiConfig.SelectedExtension = (string)VantageWeb.Settings.Properties["IpkiExtension"];
			ipkiConfig.SelectedExtensionField = (string)VantageWeb.Settings.Properties["IpkiExtensionField"];
		}

		protected void saveButton_Click(object sender, EventArgs e)
		{
			// The same rule as on the authentication page applies here: at least one of field or
			// extension must be set. If neither is set, nothing is written.
			if (ipkiConfig.SelectedField == "" && ipkiConfig.SelectedExtension == "")
			{
				statusLabel.SetStatus(false, VantageWeb.Localize("Options.Ipki.Error.NeedField"));
				return;
			}

			VantageWeb.Settings.Properties["IpkiField"] = ipkiConfig.SelectedField;
			VantageWeb.Settings.Properties["IpkiExtension"] = ipkiConfig.SelectedExtension;
			VantageWeb.Settings.Properties["IpkiExtensionField"] = ipkiConfig.SelectedExtensionField;
			// A single commit writes all three IPKI values together.
			VantageWeb.CommitGlobalSettings();

			statusLabel.SetStatus(true, VantageWeb.Localize("Options.Ipki.Saved"));
		}
	}
}
