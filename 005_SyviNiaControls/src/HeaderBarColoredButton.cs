using System;
using System.Drawing;
using SyviNia.Library;

namespace SyviNia.Controls
{
	/// <summary>
	/// HeaderBarButton on a glossy coloured patch that is always shown, lighter under the mouse and
	/// darker while pressed.
	/// </summary>
	public class HeaderBarColoredButton : HeaderBarButton
	{
		public HeaderBarColoredButton(HeaderBar bar, string text, Image image, EventHandler click)
			: base(bar, text, image, click)
		{
		}

		protected override void PaintBackground(Graphics g, Rectangle rect, bool hover, bool down)
		{
			EyeCandy.ColorPair colors;
			if (down)
			{
				colors = EyeCandy.GetColors(EyeCandy.Style.Primary, 0, 1, -0.1);
			}
			else if (hover)
			{
				colors = EyeCandy.GetColors(EyeCandy.Style.Primary, 0, 1, 0.1);
			}
			else
			{
				colors = EyeCandy.GetColors(EyeCandy.Style.Primary);
			}
			EyeCandy.DrawSpecular(g, rect, colors);
			g.DrawRectangle(new Pen(EyeCandy.Colors.Edge), rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
		}
	}
}
