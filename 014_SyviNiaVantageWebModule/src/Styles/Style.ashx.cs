/*
 * Serves style sheets in two modes. With a "res" parameter, it returns a file from under the
 * Styles folder: .css and .htc files go through placeholder substitution, and other files are
 * streamed unchanged. Without the parameter, it returns the main sheet, either the localized
 * "Style" string or Custom.css. If Custom.css can't be read, the setting is switched back to
 * Default and saved. SubstituteStrings fills in the application root and the configured colours.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Services;
using SyviNia.Library;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule.Styles
{
	/// <summary>
	/// Summary description for Style
	/// </summary>
	[WebService(Namespace = "http://tempuri.org/")]
	[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
	public class Style : IHttpHandler
	{
		/// <summary>
		/// Processes the request.
		/// </summary>
		/// <param name="context">The context.</param>
		public void ProcessRequest(HttpContext context)
		{
			if (context.Request.Params["res"] != null)
			{
				string webPath = context.Server.MapPath(HttpRuntime.AppDomainAppVirtualPath);
				string resourceName = context.Request.Params["res"];
				string stylesPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(webPath, "Styles"));
				// Forward slashes become backslashes, and GetFullPath resolves any ".." segments
				// before the scope test below.
				string resourceFullPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(stylesPath, resourceName.Replace('/', '\\')));
				// The root ends with a separator, so a sibling such as "StylesX" does not pass the
				// prefix test that "Styles" alone would allow.
				string stylesRoot = stylesPath.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;

				// The comparison ignores case. A path outside the root is logged and then causes
				// an exception, so nothing is written to the response.
				if (!resourceFullPath.StartsWith(stylesRoot, StringComparison.OrdinalIgnoreCase))
				{
					VantageWeb.Log(LogLevel.Warning, "Style handler attempted to access file ({0}) outside of styles scope. Operation was blocked.", resourceFullPath);
					throw new InvalidOperationException("Style handler attempted to access file (" + resourceFullPath + ") outside of styles scope. Operation was blocked.");
				}

				bool asString = true;
				// Only .css and .htc are read as text. Any other extension gets "www/unknown" and
				// its bytes are passed through untouched.
				string extension = System.IO.Path.GetExtension(resourceFullPath).ToLower();
				switch (extension)
				{
					case ".css":
						context.Response.ContentType = "text/css";
						asString = true;
						break;
					case ".htc":
						context.Response.ContentType = "text/x-component";
						asString = true;
						break;
					default:
						context.Response.ContentType = "www/unknown";
						asString = false;
						break;
				}

				if (asString)
				{
					string resourceContent;
					using (StreamReader sreader = new StreamReader(resourceFullPath))
					{
						resourceContent = sreader.ReadToEnd();
					}

					string output = SubstituteStrings(resourceContent);

					context.Response.Write(output);
				}
				else
				{
					using (Stream reader = File.OpenRead(resourceFullPath))
					{
						// The open file stream and the response output stream are handed to
						// StreamPipe.Pipe.
						StreamPipe.Pipe(reader, context.Response.OutputStream);
					}
				}
			}
			else
			{
				string sheet;
				// A setting of "Default" serves the localized resource named "Style".
				if (VantageWeb.Settings.Properties["Style"].ToString() == "Default")
				{
					sheet = VantageWeb.Localize("Style");
				}
				else
				{
					string path = System.IO.Path.Combine(VantageWeb.Paths.StylesPath, "Custom.css");
					try
					{
						using (StreamReader reader = new StreamReader(path))
						{
							sheet = reader.ReadToEnd();
						}
					}
					catch
					{
						// Setting and committing "Default" makes later requests use the built-in
						// sheet and stop trying Custom.css.
						VantageWeb.Log(LogLevel.Error, "Style sheet not found at location: \"{0}\". Loading default.", path);
						VantageWeb.Settings.Properties["Style"] = "Default";
						VantageWeb.CommitGlobalSettings();
						sheet = VantageWeb.Localize("Style");
					}
				}
				context.Response.ContentType = "text/css";
				context.Response.Write(SubstituteStrings(sheet));
			}
		}

		private static string SubstituteStrings(string cssContent)
		{
			// "~/" is replaced with the application's virtual root. The colour tokens contain "~"
			// but never "~/", so this first replace leaves them intact.
			string newsheet = cssContent.Replace("~/", VantageWeb.VirtualPath("/"));
			newsheet = newsheet.Replace("~color-base~", VantageWeb.Settings.WebColors.ToHtml(VantageWeb.Settings.WebColors.BaseColor));
			newsheet = newsheet.Replace("~color-light~", VantageWeb.Settings.WebColors.ToHtml(VantageWeb.Settings.WebColors.Light));
			newsheet = newsheet.Replace("~color-dark~", VantageWeb.Settings.WebColors.ToHtml(VantageWeb.Settings.WebColors.Dark));
			newsheet = newsheet.Replace("~color-link-normal~", VantageWeb.Settings.WebColors.ToHtml(VantageWeb.Settings.WebColors.LinkNormal));
			newsheet = newsheet.Replace("~color-link-hover~", VantageWeb.Settings.WebColors.ToHtml(VantageWeb.Settings.WebColors.LinkHover));
			newsheet = newsheet.Replace("~color-link-visited~", VantageWeb.Settings.WebColors.ToHtml(VantageWeb.Settings.WebColors.LinkVisited));
			return newsheet;
		}

		/// <summary>
		/// Gets a value indicating whether another request can use the <see cref="T:System.Web.IHttpHandler"></see> instance.
		/// </summary>
		/// <returns>true if the <see cref="T:System.Web.IHttpHandler"></see> instance is reusable; otherwise, false.
		/// </returns>
		public bool IsReusable
		{
			get
			{
				// False, so ASP.NET creates a new handler instance for each request.
				return false;
			}
		}
	}
}
