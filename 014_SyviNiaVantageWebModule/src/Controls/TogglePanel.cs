/*
 * A Panel that writes a clickable image-and-text link ahead of its own element. The link's onclick
 * script switches that element's display between none and block in the browser. Open sets the
 * starting state, and the class toggleContent is always added.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Drawing.Design;
using System.ComponentModel;

namespace SyviNia.Vantage.WebModule.Controls
{
	[DefaultProperty("Text"), ToolboxData("<{0}:TogglePanel runat=server></{0}:TogglePanel>")]
	public class TogglePanel : Panel
	{
		/// <summary>
		/// Used as the link text, the image alt and the href anchor. It must be set before
		/// rendering, because RenderBeginTag calls Replace on it.
		/// </summary>
		private string toggleText;
		private string toggleImage;
		private	bool open;

		[Bindable(true)]
		[Category("Appearance")]
		[DefaultValue("")]
		[Localizable(true)]
		public string ToggleText
		{
			get { return toggleText; }
			set { toggleText = value; }
		}

		[Bindable(true)]
		[Category("Appearance")]
		[DefaultValue("")]
		[Localizable(true)]
		[UrlProperty()]
		[Editor("System.Web.UI.Design.ImageUrlEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
		public string ToggleImage
		{
			get { return toggleImage; }
			set { toggleImage = value; }
		}

		public bool Open
		{
			get { return open; }
			set { open = value; }
		}

		public override void RenderBeginTag(HtmlTextWriter writer)
		{
			writer.WriteBeginTag("a");
			// Spaces become underscores. For example, "More options" gives the href
			// "#aMore_options".
			writer.WriteAttribute("href", "#a" + toggleText.Replace(" ", "_"));
			// ClientID ties the script to the element that base.RenderBeginTag writes just after
			// the link.
			writer.WriteAttribute("onclick", "if (document.getElementById('" + ClientID +  "').style.display == 'none') document.getElementById('" + ClientID + "').style.display = 'block'; else document.getElementById('" + ClientID + "').style.display = 'none';");            
			writer.Write(HtmlTextWriter.TagRightChar);
			writer.WriteBeginTag("img");
			writer.WriteAttribute("alt", toggleText);
			// ResolveClientUrl turns an app-relative path such as "~/x.png" into a URL the browser
			// can use.
			writer.WriteAttribute("src", this.ResolveClientUrl(toggleImage));
			writer.Write(HtmlTextWriter.TagRightChar);
			writer.Write(" " + toggleText);
			writer.WriteEndTag("a");

			base.RenderBeginTag(writer);
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			base.AddAttributesToRender(writer);
			
			writer.AddAttribute("class", "toggleContent");			

			// open is a plain field, not view state, so the panel renders collapsed on each
			// request unless Open is set again.
			if (open)
			{
				writer.AddStyleAttribute("display", "block");		
			}
			else
			{
				writer.AddStyleAttribute("display", "none");
			}
		}
	}
}
