using System;
using System.Drawing;
using System.Globalization;

namespace SyviNia.Library
{
	/// <summary>
	/// Class to provide color functions helpful when using SyviNia
	/// </summary>
	public class SyviNiaColor
	{
		private SyviNiaColor()
		{
		}

		/// <summary>
		/// Mixes two colors together by the specified ratio.
		/// </summary>
		/// <param name="one">First color to mix</param>
		/// <param name="two">Second color to mix</param>
		/// <param name="ratio">Ratio of first color to second color</param>
		/// <returns>Mixed color</returns>
		public static Color MixColor(Color one, Color two, double ratio)
		{
			// ratio is clamped to 0..1. A value of 1 gives the first colour and 0 gives the
			// second. For example, 0.5 mixing R=200 and R=100 gives 150.
			if (ratio < 0.0)
				ratio = 0.0;
			else if (ratio > 1.0)
				ratio = 1.0;
			// The channels are truncated rather than rounded, and alpha is always 255.
			return Color.FromArgb((int)((one.R * ratio) + (two.R * (1 - ratio))),
				(int)((one.G * ratio) + (two.G * (1 - ratio))),
				(int)((one.B * ratio) + (two.B * (1 - ratio))));
		}

		/// <summary>
		/// Converts a color to a hex representation of the RGB components
		/// </summary>
		/// <param name="c">Color to convert</param>
		/// <returns>Hex string of the RGB components</returns>
		public static string ToHex(Color c)
		{
			// Each channel is written as two lowercase hex digits, so red becomes "ff0000". Alpha
			// is dropped.
			return c.R.ToString(@"x2") + c.G.ToString(@"x2") + c.B.ToString(@"x2");
		}

		/// <summary>
		/// Converts a hex string back into a color
		/// </summary>
		/// <param name="hex">Hex string to convert</param>
		/// <returns>Resulting color</returns>
		public static Color FromHex(string hex)
		{
			// Only bare "rrggbb" is accepted. A leading "#" fails the length check, and non-hex
			// digits make int.Parse throw.
			if (hex.Length != 6)
				throw new ArgumentException(@"Hex color must have 6 characters", hex);
			int red = int.Parse(hex.Substring(0, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
			int green = int.Parse(hex.Substring(2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
			int blue = int.Parse(hex.Substring(4, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
			return Color.FromArgb(red, green, blue);
		}
	}
}
