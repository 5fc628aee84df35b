/*
 * Chooses between the default and a custom uploaded style sheet and offers both for download.
 * Page_Load sets the radios from the "Style" setting on first load only, then on every request
 * adjusts the upload control and button text. uploadButton_Click saves a .css upload as Custom.css
 * or switches back to Default. The download handlers write the default sheet from localized text
 * or send the custom file.
 */
using System;
using System.IO;
using SyviNia.Vantage.WebModule.Controls;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule.Options
{
	public class StyleSheet : System.Web.UI.Page
	{
		protected OptionsList OptionsList;
		protected System.Web.UI.WebControls.Label currentStyle;
		protected System.Web.UI.WebControls.LinkButton currentStyleDownloadLinkButton;
		protected System.Web.UI.WebControls.RadioButton defaultStyle;
		protected System.Web.UI.WebControls.LinkButton defaultDownloadLinkButton;
		protected System.Web.UI.WebControls.RadioButton selectStyle;
		protected System.Web.UI.WebControls.FileUpload fileUploadBrowse;
		protected System.Web.UI.WebControls.Button uploadButton;
		protected StatusLabel statusLabel;

		protected void Page_Load(object sender, EventArgs e)
		{
			if (!VantageWeb.EnsureAll(this, "Options"))
			{
				return;
			}

			// The radios are initialised only on first load, so on postback they keep what the
			// user picked.
			if (!IsPostBack)
			{
				string currentStyle = VantageWeb.Settings.Properties["Style"].ToString();
				defaultStyle.Checked = (currentStyle == "Default");
				selectStyle.Checked = !defaultStyle.Checked;
				fileUploadBrowse.Enabled = selectStyle.Checked;
				this.currentStyle.Text = "The current style sheet in use is : " + currentStyle;
			}
			// This runs on every request and follows the user's current radio choice, not the
			// stored setting.
			if (defaultStyle.Checked)
			{
				uploadButton.Text = "Save";
				fileUploadBrowse.Enabled = false;
			}
			else
			{
				fileUploadBrowse.Enabled = true;
				uploadButton.Text = "Upload";
			}
		}

		protected void uploadButton_Click(object sender, EventArgs e)
		{
			// Uploading the Custom style sheet
			if (selectStyle.Checked)
			{
				// The check is ordinal and case-sensitive: "site.css" is accepted, but "site.CSS"
				// is rejected.
				if (fileUploadBrowse.HasFile && fileUploadBrowse.FileName.EndsWith(".css", StringComparison.Ordinal))
				{
					try
					{
						// Every custom upload is saved under the fixed name Custom.css, replacing
						// any earlier one.
						fileUploadBrowse.SaveAs(VantageWeb.Paths.StylesPath + @"\Custom.css");
						VantageWeb.Settings.Properties["Style"] = "Custom";
						VantageWeb.CommitGlobalSettings();
						statusLabel.SetStatus(true, VantageWeb.Localize("Options.StyleSheet.Saved"));

					}
					catch (Exception ex)
					{
						VantageWeb.Log(LogLevel.Error, "Error uploading Custom style sheer; Error: {0}", ex.ToString());
						statusLabel.SetStatus(false, VantageWeb.Localize("Options.StyleSheet.Error"));
						// Returning here skips the label refresh below. A rejected file does not
						// return, so the label is refreshed with the unchanged setting.
						return;
					}
				}
				else
				{
					// No Styles Sheets or file upload is not a css file.
					statusLabel.SetStatus(false, VantageWeb.Localize("Options.StyleSheet.Error"));
				}
			}
			else  // Default CSS
			{
				VantageWeb.Settings.Properties["Style"] = "Default";
				VantageWeb.CommitGlobalSettings();
				statusLabel.SetStatus(true, VantageWeb.Localize("Options.StyleSheet.Default"));
			}
			// The label shows the stored value, which is "Custom" or "Default".
			currentStyle.Text = "The current style sheet in use is : " + VantageWeb.Settings.Properties["Style"].ToString() + "  ";             

		}

		protected void defaultDownloadLinkButton_Click(object sender, EventArgs e)
		{
			// The default style sheet text comes from the localized resource "Style", not from a
			// file.
			string content = VantageWeb.Localize("Style");
			// The following code downloads the default style sheet
			Response.ContentType = "Application/XML";
			Response.AppendHeader("Content-Disposition", "attachment; filename=Default.css");
			Response.Write(content);
			// Response.End stops the page, so no page markup follows the attachment.
			Response.End();
		}
		protected void currentStyleDownloadLinkButton_Click(object sender, EventArgs e)
		{
			// The following code downloads the style sheet currently in use
			if(VantageWeb.Settings.Properties["Style"].ToString() == "Default")
			{
				// Reuses the default download so both links send the same content when Default is
				// active.
				defaultDownloadLinkButton_Click(sender, e);
			}
			else
			{
				Response.ContentType = "Application/XML";
				Response.AppendHeader("Content-Disposition", "attachment; filename=Custom.css");
				// The custom sheet is sent from the styles folder under the same fixed name used
				// by the upload.
				Response.TransmitFile (Path.Combine(VantageWeb.Paths.StylesPath + @"\Custom.css"));
				Response.End();
			}
		}
	}
}
