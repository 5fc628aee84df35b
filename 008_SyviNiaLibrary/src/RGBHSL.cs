using System;
using System.Drawing;

namespace SyviNia.Library
{
	/// <summary>
	/// Conversions between RGB colours and hue/saturation/luminance, all three held as fractions
	/// from 0 to 1.
	/// </summary>
	public class RGBHSL
	{
		public class HSL
		{
			private double h;
			private double s;
			private double l;

			public HSL()
			{
			}

			public double H
			{
				get { return h; }
				set { h = Clamp(value); }
			}

			public double S
			{
				get { return s; }
				set { s = Clamp(value); }
			}

			public double L
			{
				get { return l; }
				set { l = Clamp(value); }
			}

			private static double Clamp(double value)
			{
				return value < 0 ? 0 : (value > 1 ? 1 : value);
			}
		}

		private RGBHSL()
		{
		}

		/// <summary>
		/// Multiplies the luminance by brightness, e.g. 0.75 darkens and 1.2 lightens; alpha is kept.
		/// </summary>
		public static Color ModifyBrightness(Color c, double brightness)
		{
			HSL hsl = RGB_to_HSL(c);
			hsl.L *= brightness;
			return Color.FromArgb(c.A, HSL_to_RGB(hsl));
		}

		public static HSL RGB_to_HSL(Color c)
		{
			HSL hsl = new HSL();
			hsl.H = c.GetHue() / 360.0;
			hsl.L = c.GetBrightness();
			hsl.S = c.GetSaturation();
			return hsl;
		}

		public static Color HSL_to_RGB(HSL hsl)
		{
			double r = 0, g = 0, b = 0;
			if (hsl.L != 0)
			{
				if (hsl.S == 0)
				{
					r = g = b = hsl.L;
				}
				else
				{
					double temp2 = hsl.L < 0.5 ? hsl.L * (1.0 + hsl.S) : hsl.L + hsl.S - (hsl.L * hsl.S);
					double temp1 = 2.0 * hsl.L - temp2;
					r = GetColorComponent(temp1, temp2, hsl.H + 1.0 / 3.0);
					g = GetColorComponent(temp1, temp2, hsl.H);
					b = GetColorComponent(temp1, temp2, hsl.H - 1.0 / 3.0);
				}
			}
			return Color.FromArgb((int)Math.Round(255 * r), (int)Math.Round(255 * g), (int)Math.Round(255 * b));
		}

		private static double GetColorComponent(double temp1, double temp2, double temp3)
		{
			if (temp3 < 0.0)
				temp3 += 1.0;
			else if (temp3 > 1.0)
				temp3 -= 1.0;
			if (temp3 < 1.0 / 6.0)
				return temp1 + (temp2 - temp1) * 6.0 * temp3;
			else if (temp3 < 0.5)
				return temp2;
			else if (temp3 < 2.0 / 3.0)
				return temp1 + ((temp2 - temp1) * ((2.0 / 3.0) - temp3) * 6.0);
			else
				return temp1;
		}
	}
}
