/*
 * Renders a status box containing a success or failure icon and a message, but only after the page
 * calls SetStatus during the same request. Until SetStatus is called, nothing is written.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.UI.Design;
using SyviNia.Common;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule.Controls
{
	[DefaultProperty("Text")]
	[ToolboxData("<{0}:StatusLabel runat=server></{0}:StatusLabel>")]
	public class StatusLabel : System.Web.UI.WebControls.WebControl
	{		
		/// <summary>
		/// These plain fields are not kept in view state, so a status is shown only on the request
		/// that set it.
		/// </summary>
		bool success;
		string message;

		protected override void RenderContents(HtmlTextWriter output)
		{
			if (DesignMode)
			{
				output.Write("<font color=\"Red\">Status</font><font color=\"Green\">Label</font>");
				return;
			}
			
			if (message != null)
			{
				output.WriteBeginTag("div");
				// The success flag picks both the CSS class and the icon. The alt text is
				// localized.
				output.WriteAttribute("class", success ? "labelStatusSuccess" : "labelStatusFail");
				output.Write(HtmlTextWriter.TagRightChar);
				output.WriteBeginTag("img");
				output.WriteAttribute("src", VantageWeb.VirtualPath(success ? "/Images/Success.png" : "/Images/Fail.png"));
				output.WriteAttribute("alt", success ? VantageWeb.Localize("StatusLabel.Success") : VantageWeb.Localize("StatusLabel.Fail"));
				output.Write(" />");			
				output.Write("&nbsp;");
				// The message is written without encoding, so any markup it contains is rendered
				// as HTML.
				output.Write(message);
				output.WriteEndTag("div");
			}			
		}

		public void SetStatus(bool success, string message)
		{
			this.success = success;
			this.message = message;
		}
	}
}
