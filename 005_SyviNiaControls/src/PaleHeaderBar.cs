using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using SyviNia.Library;

namespace SyviNia.Controls
{
	/// <summary>
	/// Lighter HeaderBar for the top of a list pane: the plain ColorTop to ColorBottom fill with a
	/// thin pale accent along its bottom edge.
	/// </summary>
	public class PaleHeaderBar : HeaderBar
	{
		private const int AccentHeight = 3;

		public PaleHeaderBar()
		{
			Size = new Size(200, 31);
		}

		protected override void PaintBackground(Graphics g, Rectangle rect)
		{
			using (Brush brush = new LinearGradientBrush(new Rectangle(0, 0, Math.Max(1, rect.Width), Math.Max(1, rect.Height)), ColorTop, ColorBottom, 90))
			{
				g.FillRectangle(brush, rect);
			}
			EyeCandy.DrawSpecular(g, new Rectangle(rect.Left, rect.Bottom - AccentHeight, rect.Width, AccentHeight), EyeCandy.Style.Pale);
		}
	}
}
