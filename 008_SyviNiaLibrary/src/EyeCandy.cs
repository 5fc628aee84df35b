using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SyviNia.Library
{
	/// <summary>
	/// The look of the program: colour schemes derived from the user colour, gel ("specular") and
	/// plain ("diffuse") gradient fills, and bitmap tinting. Hue, saturation and luminance
	/// adjustments follow one rule: hue and luminance are offsets (fractions of the full range),
	/// saturation is a factor, and each result is clamped to 0..1.
	/// </summary>
	public static class EyeCandy
	{
		/// <summary>
		/// Colour schemes for GetColors and the drawing methods.
		/// </summary>
		public enum Style
		{
			Primary,
			Selected,
			Inside,
			Outside,
			Grey,
			Frame,
			Header,
			HoverHeader,
			ModuleForm,
			Pale,
			Bright,
			Bevelled,
			Rough,
			Reverse,
			TopHigh,
			Horizontal,
			ConvexHorizontal,
			LiquidBlue,
			TerminalBlue,
			Office2003,
			Office2007
		}

		/// <summary>
		/// The top and bottom colours of a gradient.
		/// </summary>
		public struct ColorPair
		{
			public Color Top;
			public Color Bottom;

			public ColorPair(Color top, Color bottom)
			{
				Top = top;
				Bottom = bottom;
			}
		}

		/// <summary>
		/// Single colours taken from the user colour.
		/// </summary>
		public static class Colors
		{
			/// <summary>
			/// Pale tint for alternate rows and stripes.
			/// </summary>
			public static Color Stripe
			{
				get { return Adjust(UserColor, 0, 0.6, 0.45); }
			}

			public static Color Edge
			{
				get { return Adjust(UserColor, 0, 0.5, -0.1); }
			}

			public static Color Hyperlink
			{
				get { return Adjust(UserColor, 0, 1, -0.15); }
			}
		}

		/// <summary>
		/// The colour every scheme is derived from: the system highlight colour.
		/// </summary>
		public static Color UserColor
		{
			get { return SystemColors.Highlight; }
		}

		/// <summary>
		/// Alpha (0..255) of highlight overlays.
		/// </summary>
		public static int HighlightIntensity
		{
			get { return 160; }
		}

		#region Colours
		public static Color Adjust(Color color, double hue, double saturation, double luminance)
		{
			RGBHSL.HSL hsl = RGBHSL.RGB_to_HSL(color);
			hsl.H = color.GetHue() / 360.0 + hue;
			hsl.S = color.GetSaturation() * saturation;
			hsl.L = color.GetBrightness() + luminance;
			return Color.FromArgb(color.A, RGBHSL.HSL_to_RGB(hsl));
		}

		public static Color AdjustDark(Color color)
		{
			return Adjust(color, 0, 1, -0.2);
		}

		public static Color AdjustLight(Color color)
		{
			return Adjust(color, 0, 1, 0.2);
		}

		/// <summary>
		/// Mixes the colour towards white by amount (0 keeps it, 1 gives white); alpha is kept.
		/// </summary>
		public static Color Illuminate(Color color, double amount)
		{
			amount = Math.Max(0, Math.Min(1, amount));
			return Color.FromArgb(color.A,
				(int)(color.R + (255 - color.R) * amount),
				(int)(color.G + (255 - color.G) * amount),
				(int)(color.B + (255 - color.B) * amount));
		}

		public static ColorPair GetColors(Style style)
		{
			Color user = UserColor;
			switch (style)
			{
				case Style.Primary:
					return new ColorPair(Adjust(user, 0, 1, 0.1), Adjust(user, 0, 1, -0.1));
				case Style.Selected:
					return new ColorPair(Adjust(user, 0, 0.8, 0.3), Adjust(user, 0, 0.8, 0.15));
				case Style.Inside:
					return new ColorPair(Adjust(user, 0, 0.3, 0.4), Adjust(user, 0, 0.3, 0.3));
				case Style.Outside:
					return new ColorPair(Adjust(user, 0, 0.3, 0.3), Adjust(user, 0, 0.3, 0.4));
				case Style.Grey:
					return new ColorPair(Color.FromArgb(245, 245, 245), Color.FromArgb(215, 215, 215));
				case Style.Frame:
					return new ColorPair(Adjust(user, 0, 0.2, 0.45), Adjust(user, 0, 0.2, 0.35));
				case Style.Header:
					return new ColorPair(Color.FromArgb(250, 250, 250), Color.FromArgb(225, 225, 225));
				case Style.HoverHeader:
					return new ColorPair(Adjust(user, 0, 0.3, 0.45), Adjust(user, 0, 0.3, 0.35));
				case Style.ModuleForm:
					return new ColorPair(Adjust(user, 0, 0.4, 0.4), Color.White);
				case Style.Pale:
					return new ColorPair(Adjust(user, 0, 0.2, 0.5), Adjust(user, 0, 0.2, 0.42));
				case Style.Bright:
					return new ColorPair(Adjust(user, 0, 1.2, 0.2), Adjust(user, 0, 1.2, 0.05));
				case Style.Bevelled:
					return new ColorPair(Color.FromArgb(240, 240, 240), Color.FromArgb(200, 200, 200));
				case Style.Rough:
					return new ColorPair(Color.FromArgb(230, 230, 230), Color.FromArgb(190, 190, 190));
				case Style.Reverse:
					return new ColorPair(Adjust(user, 0, 1, -0.1), Adjust(user, 0, 1, 0.15));
				case Style.TopHigh:
					return new ColorPair(Color.FromArgb(HighlightIntensity, Color.White), Color.FromArgb(0, Color.White));
				case Style.Horizontal:
					return new ColorPair(Color.FromArgb(210, 210, 210), Color.FromArgb(235, 235, 235));
				case Style.ConvexHorizontal:
					return new ColorPair(Color.FromArgb(235, 235, 235), Color.FromArgb(210, 210, 210));
				case Style.LiquidBlue:
					return new ColorPair(Color.FromArgb(120, 170, 240), Color.FromArgb(30, 90, 200));
				case Style.TerminalBlue:
					return new ColorPair(Color.FromArgb(60, 90, 160), Color.FromArgb(10, 30, 90));
				case Style.Office2003:
					return new ColorPair(Color.FromArgb(221, 236, 254), Color.FromArgb(129, 169, 226));
				case Style.Office2007:
					return new ColorPair(Color.FromArgb(227, 239, 255), Color.FromArgb(175, 210, 255));
				default:
					return new ColorPair(user, user);
			}
		}

		public static ColorPair GetColors(Style style, double hue, double saturation, double luminance)
		{
			ColorPair pair = GetColors(style);
			return new ColorPair(Adjust(pair.Top, hue, saturation, luminance), Adjust(pair.Bottom, hue, saturation, luminance));
		}
		#endregion

		#region Drawing
		/// <summary>
		/// Gel look: the upper half runs from a lightened top colour to the top colour, the lower
		/// half from the bottom colour to a lightened bottom colour.
		/// </summary>
		public static void DrawSpecular(Graphics g, Rectangle rect, Color top, Color bottom)
		{
			if (rect.Width <= 0 || rect.Height <= 0)
			{
				return;
			}
			int half = rect.Height / 2;
			Rectangle upper = new Rectangle(rect.Left, rect.Top, rect.Width, Math.Max(1, half));
			Rectangle lower = new Rectangle(rect.Left, rect.Top + half, rect.Width, rect.Height - half);
			using (LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(upper.Left, upper.Top - 1, upper.Width, upper.Height + 2), Illuminate(top, 0.5), top, LinearGradientMode.Vertical))
			{
				g.FillRectangle(brush, upper);
			}
			if (lower.Height > 0)
			{
				using (LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(lower.Left, lower.Top - 1, lower.Width, lower.Height + 2), bottom, Illuminate(bottom, 0.3), LinearGradientMode.Vertical))
				{
					g.FillRectangle(brush, lower);
				}
			}
		}

		public static void DrawSpecular(Graphics g, Rectangle rect, ColorPair colors)
		{
			DrawSpecular(g, rect, colors.Top, colors.Bottom);
		}

		public static void DrawSpecular(Graphics g, Rectangle rect, Style style)
		{
			DrawSpecular(g, rect, GetColors(style));
		}

		/// <summary>
		/// One plain vertical gradient from top to bottom.
		/// </summary>
		public static void DrawDiffuse(Graphics g, Rectangle rect, ColorPair colors)
		{
			if (rect.Width <= 0 || rect.Height <= 0)
			{
				return;
			}
			using (LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(rect.Left, rect.Top - 1, rect.Width, rect.Height + 2), colors.Top, colors.Bottom, LinearGradientMode.Vertical))
			{
				g.FillRectangle(brush, rect);
			}
		}

		public static void DrawDiffuse(Graphics g, Rectangle rect, Style style)
		{
			DrawDiffuse(g, rect, GetColors(style));
		}
		#endregion

		#region Bitmaps
		private static Bitmap Transform(Bitmap image, Func<Color, Color> pixel)
		{
			Bitmap result = new Bitmap(image.Width, image.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			for (int y = 0; y < image.Height; y++)
			{
				for (int x = 0; x < image.Width; x++)
				{
					result.SetPixel(x, y, pixel(image.GetPixel(x, y)));
				}
			}
			return result;
		}

		/// <summary>
		/// A copy tinted with the colour's hue and saturation; each pixel keeps its luminance and
		/// alpha.
		/// </summary>
		public static Bitmap Saturate(Bitmap image, Color color)
		{
			return Transform(image, c =>
			{
				RGBHSL.HSL hsl = new RGBHSL.HSL();
				hsl.H = color.GetHue() / 360.0;
				hsl.S = color.GetSaturation();
				hsl.L = c.GetBrightness();
				return Color.FromArgb(c.A, RGBHSL.HSL_to_RGB(hsl));
			});
		}

		/// <summary>
		/// A copy with each pixel's saturation multiplied by saturation and luminance offset by
		/// luminance; (0, 0) gives a grey copy.
		/// </summary>
		public static Bitmap Saturate(Bitmap image, double saturation, double luminance)
		{
			return Transform(image, c => Adjust(c, 0, saturation, luminance));
		}

		/// <summary>
		/// A copy with each channel (alpha included) multiplied by the colour's.
		/// </summary>
		public static Bitmap Multiply(Bitmap image, Color color)
		{
			return Transform(image, c => Color.FromArgb(c.A * color.A / 255, c.R * color.R / 255, c.G * color.G / 255, c.B * color.B / 255));
		}
		#endregion

		/// <summary>
		/// Reapplies the colours of the control and all its children (IColorable ones recolour
		/// themselves) and repaints them.
		/// </summary>
		public static void UpdateUI(Control control)
		{
			if (control is IColorable)
			{
				((IColorable)control).UpdateColors();
			}
			foreach (Control child in control.Controls)
			{
				UpdateUI(child);
			}
			control.Invalidate();
		}
	}
}
