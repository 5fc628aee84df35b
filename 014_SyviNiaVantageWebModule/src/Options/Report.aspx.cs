/*
 * Uploads a report logo image into the styles folder and records its file name in settings.
 * LogoImage.ashx later serves it from that folder. A file is accepted only if its extension
 * matches one of the installed GDI+ image decoders.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using SyviNia.Vantage.WebModule.Controls;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule.Options
{
	public class Report : System.Web.UI.Page
	{
        protected OptionsList OptionsList;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Image logoImage;
        protected System.Web.UI.WebControls.FileUpload fileUploadBrowse;
        protected System.Web.UI.WebControls.Button uploadButton;
        protected StatusLabel statusLabel;

        protected void Page_Load(object sender, EventArgs e)
        {
            VantageWeb.EnsureAll(this, "Options");
        }

        protected void uploadButton_Click(object sender, EventArgs e)
        {
            // Path.GetFileName removes any client-side directory part, so only the bare name is
            // used below.
            string fileName = fileUploadBrowse.HasFile ? Path.GetFileName(fileUploadBrowse.FileName) : null;
            if (fileUploadBrowse.HasFile && IsImageFileName(fileName))
            {
                try
                {
                    // A file with the same name in the styles folder is overwritten. The stored
                    // name is what LogoImage later combines with StylesPath.
                    fileUploadBrowse.SaveAs(VantageWeb.Paths.StylesPath + @"\" + fileName);
                    VantageWeb.Settings.LogoFileName = fileName;
                    VantageWeb.CommitGlobalSettings();
                    statusLabel.SetStatus(true, VantageWeb.Localize("Options.ReportLogo.Saved"));
                }
                catch (Exception ex)
                {
                    // Any failure from saving or committing is shown to the user with the raw
                    // exception message.
                    statusLabel.SetStatus(false, ex.Message);
                }
            }
            else
            {
                statusLabel.SetStatus(false, VantageWeb.Localize("Options.ReportLogo.Error.NoFile"));
            }
        }

        /// <summary>
        /// Returns true when the extension of fileName matches a pattern of any installed image
        /// decoder. Null or extensionless names return false.
        /// </summary>
        private static bool IsImageFileName(string fileName)
        {
            string extension = Path.GetExtension(fileName ?? "");
            if (string.IsNullOrEmpty(extension))
            {
                return false;
            }
            foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageDecoders())
            {
                foreach (string pattern in (codec.FilenameExtension ?? "").Split(';'))
                {
                    // Decoder patterns look like "*.PNG"; trimming the '*' leaves ".PNG", which
                    // matches ".png" because the comparison ignores case.
                    if (string.Equals(pattern.Trim().TrimStart('*'), extension, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }        
	}
}
