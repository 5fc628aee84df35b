/*
 * An HTTP handler that returns the report logo as PNG. It first looks for an uploaded logo file
 * named by Settings.LogoFileName in the styles folder, then for a built-in "Logo" image in
 * VantageWeb.Images. If neither exists it answers with a plain-text message. Any exception is
 * logged and also turned into a plain-text reply.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Services;
using System.Drawing;
using System.Drawing.Imaging;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule.Options
{   
	[WebService(Namespace = "http://tempuri.org/")]
	[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
	public class LogoImage : IHttpHandler
	{
		public void ProcessRequest(HttpContext context)
		{
			try
			{
                string filePath = Path.Combine(VantageWeb.Paths.StylesPath, VantageWeb.Settings.LogoFileName);
                // An uploaded file takes precedence over the built-in image. Whatever its source
                // format, it is re-encoded as PNG so that the content type below is correct.
                if (File.Exists(filePath))
                {
                    System.Drawing.Image image = System.Drawing.Image.FromFile(filePath);
                    context.Response.ContentType = "image/png";
                    // The PNG is encoded into a MemoryStream and then copied to the response,
                    // because GDI+ PNG encoding needs a seekable stream.
                    using (System.IO.MemoryStream memory = new System.IO.MemoryStream())
                    {
                        image.Save(memory, ImageFormat.Png);
                        memory.WriteTo(context.Response.OutputStream);
                    }
                    image.Dispose();
                }
                else
                {
                    // This image is not disposed here, unlike the one loaded from file.
                    var image = VantageWeb.Images["Logo"];
                    if (image != null)
                    {
                        context.Response.ContentType = "image/png";
                        using (System.IO.MemoryStream memory = new System.IO.MemoryStream())
                        {
                            image.Save(memory, ImageFormat.Png);
                            memory.WriteTo(context.Response.OutputStream);
                        }
                    }
                    else
                    {
                        context.Response.ContentType = "text/plain";
                        context.Response.Write("Unable to locate report logo resource image");   
                    }
                }
			}
			catch (Exception ex)
			{
				// The file name and the exception go to the log, while the client receives only a
				// generic text reply.
				VantageWeb.Log(LogLevel.Error, "Logo image '{0}' could not be loaded: {1}", VantageWeb.Settings.LogoFileName, ex);
                context.Response.ContentType = "text/plain";
                context.Response.Write("The image could not be found.");
            }
		}
	 
		/// <summary>
		/// Returning false makes ASP.NET create a new handler instance for each request.
		/// </summary>
		public bool IsReusable
		{
			get
			{
				return false;
			}
		}
	}
}
