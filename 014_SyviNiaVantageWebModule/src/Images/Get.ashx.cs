/*
 * Two HTTP handlers serve images. Get reads the "image" parameter, looks that name up in
 * VantageWeb.Images and re-encodes the image as PNG. It writes a plain-text message instead when
 * the name is empty or the lookup returns null. GetIcon returns the "Icon" object from the
 * "SyviNia.Badges.Images" resources in the assembly that defines the type of VantageWeb.Badge.
 * Both report IsReusable as false, so instances are not shared between requests.
 */
using System.Web;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web.Services;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule.Images
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class Get : IHttpHandler
    {
        public void ProcessRequest(HttpContext context)
        {
            string resourcename = context.Request.Params["image"] ?? "";

            if (resourcename != "")
            {
                Image image = VantageWeb.Images[resourcename];
                if (image != null)
                {
                    context.Response.ContentType = "image/png";
                    // The PNG is encoded into a seekable MemoryStream first, because GDI+ PNG
                    // encoding needs to seek and the response stream cannot. The buffer is then
                    // copied out whole.
                    using (MemoryStream m = new MemoryStream())
                    {
                        image.Save(m, System.Drawing.Imaging.ImageFormat.Png);
                        m.WriteTo(context.Response.OutputStream);
                    }
                }
                else
                {
                    context.Response.ContentType = "text/plain";
                    context.Response.Write("Specified resource not found");
                }
            }
            else
            {
                context.Response.ContentType = "text/plain";
                context.Response.Write("No image resource name specified");
            }
        }

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }

    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class GetIcon : IHttpHandler
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "image/vnd.microsoft.icon";

            // The resource set is found by base name inside the assembly of the Badge object's
            // type, not this web assembly.
            System.Resources.ResourceManager resMan = new System.Resources.ResourceManager("SyviNia.Badges.Images", VantageWeb.Badge.GetType().Assembly);
            Icon icon = (Icon)resMan.GetObject("Icon");
            // Icon.Save writes the icon in ICO format, which matches the content type set above.
            icon.Save(context.Response.OutputStream);
        }

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
