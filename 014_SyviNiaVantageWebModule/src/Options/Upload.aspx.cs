/*
 * Edits the file transfer settings: OnLoadComplete copies the stored mode, data port and share
 * location into the UploadConfig control, and saving validates, stores and commits them. Page_Load
 * records whether EnsureAll accepted the request, and both later steps do nothing when it did not.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule.Options
{
	public class Upload : Page
	{
		protected Controls.OptionsList OptionsList;
		protected Controls.UploadConfig UploadConfig;
		protected Button saveButton;
		protected Controls.StatusLabel statusLabel;
		private bool pageEnsured = false;
		protected void Page_Load(object sender, EventArgs e)
		{
			pageEnsured = VantageWeb.EnsureAll(this, "Options", false);
		}
		//load stored values into transfer panel
		protected override void OnLoadComplete(EventArgs e)
		{
			base.OnLoadComplete(e);

			if (!pageEnsured)
				return;

			// This runs after saveButton_Click, so after a save the control shows the values just
			// stored.
			UploadConfig.UploadMode = VantageWeb.Settings.TransferMode;
			UploadConfig.UploadDataPort = VantageWeb.Settings.TransferDataPort;
			UploadConfig.UploadShareLocation = VantageWeb.Settings.TransferShareLocation;
		}
		protected void saveButton_Click(object sender, EventArgs e)
		{
			if (!pageEnsured)
				return;

			//validate
			switch (UploadConfig.UploadMode)
			{
				// DataPort needs a non-zero port and FileShare a non-empty location; any other
				// mode is saved without a check.
				case TransferMechanism.DataPort:
					if (UploadConfig.UploadDataPort == 0)
					{
						statusLabel.SetStatus(false, VantageWeb.Localize("Options.UploadConfig.Error.NeedPort"));
						return;
					}
					break;
				case TransferMechanism.FileShare:
					if (UploadConfig.UploadShareLocation == "")
					{
						statusLabel.SetStatus(false, VantageWeb.Localize("Options.UploadConfig.Error.NeedLocation"));
						return;
					}
					break;
			}

			//save new values
			VantageWeb.Settings.TransferMode = UploadConfig.UploadMode;
			VantageWeb.Settings.TransferDataPort = UploadConfig.UploadDataPort;
			VantageWeb.Settings.TransferShareLocation = UploadConfig.UploadShareLocation;

			//Reset File Transfer Listener
			VantageWeb.Transfers.Listener.Close();
			
			VantageWeb.CommitGlobalSettings();

			statusLabel.SetStatus(true, VantageWeb.Localize("Options.UploadConfig.Saved"));
		}
	}
}
