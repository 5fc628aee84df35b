using System;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Library;

namespace SyviNia.Controls
{
	/// <summary>
	/// Flat button drawn inside a HeaderBar (see HeaderBar.Elements): an image and a text that
	/// light up under the mouse and call the given handler when clicked.
	/// </summary>
	public class HeaderBarButton
	{
		private const int Margin = 3;

		private HeaderBar bar;
		private string text;
		private Image image;
		private EventHandler click;
		internal Rectangle Bounds;

		public HeaderBarButton(HeaderBar bar, string text, Image image, EventHandler click)
		{
			this.bar = bar;
			this.text = text;
			this.image = image;
			this.click = click;
		}

		public Image Image
		{
			get { return image; }
			set
			{
				image = value;
				if (bar != null)
				{
					bar.Invalidate();
				}
			}
		}

		internal int GetWidth(Graphics g, Font font)
		{
			int width = Margin;
			if (image != null)
			{
				width += image.Width + Margin;
			}
			if (!string.IsNullOrEmpty(text))
			{
				width += (int)Math.Ceiling(g.MeasureString(text, font).Width) + Margin;
			}
			return width;
		}

		internal void PerformClick()
		{
			if (click != null)
			{
				click(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Background behind the image and text; the plain button shows one only under the mouse.
		/// </summary>
		protected virtual void PaintBackground(Graphics g, Rectangle rect, bool hover, bool down)
		{
			if (down)
			{
				EyeCandy.DrawSpecular(g, rect, EyeCandy.Style.Header);
			}
			else if (hover)
			{
				EyeCandy.DrawSpecular(g, rect, EyeCandy.Style.HoverHeader);
			}
			if (hover || down)
			{
				g.DrawRectangle(SystemPens.ControlDark, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
			}
		}

		internal void Paint(Graphics g, Font font, Color textColor, bool hover, bool down)
		{
			if (Bounds.Width <= 0 || Bounds.Height <= 0)
				return;

			PaintBackground(g, Bounds, hover, down);

			int left = Bounds.Left + Margin;
			if (image != null)
			{
				g.DrawImage(image, left, Bounds.Top + (Bounds.Height - image.Height) / 2, image.Width, image.Height);
				left += image.Width + Margin;
			}
			if (!string.IsNullOrEmpty(text))
			{
				using (StringFormat format = new StringFormat())
				using (Brush brush = new SolidBrush(textColor))
				{
					format.LineAlignment = StringAlignment.Center;
					format.FormatFlags = StringFormatFlags.NoWrap;
					g.DrawString(text, font, brush, new Rectangle(left, Bounds.Top, Math.Max(0, Bounds.Right - left), Bounds.Height), format);
				}
			}
		}
	}
}
