using System.Drawing;

namespace SyviNia.Library.Forms
{
	/// <summary>
	/// Colours HtmlRender draws links in; an empty colour leaves the text colour.
	/// </summary>
	public class HtmlRenderOptions
	{
		private Color colorLink = Color.Blue;
		private Color colorLinkActive = Color.Red;

		public Color ColorLink
		{
			get { return colorLink; }
			set { colorLink = value; }
		}

		/// <summary>
		/// Colour of the link under the mouse.
		/// </summary>
		public Color ColorLinkActive
		{
			get { return colorLinkActive; }
			set { colorLinkActive = value; }
		}
	}
}
