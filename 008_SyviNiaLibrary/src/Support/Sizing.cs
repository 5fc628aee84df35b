using System;
using System.Globalization;

namespace SyviNia.Library
{
	/// <summary>
	/// Sizes in bytes as text and back: ToSize(1536) gives "1.5 K" (the caller adds the unit
	/// such as "B" or "B/s"), ToSize(1536, SizeUnits.KB) gives "1.5 KB", and ToInteger("10 MB")
	/// gives 10485760. Prefixes are binary (1 K = 1024) unless a decimal scale is asked for.
	/// </summary>
	public static class Sizing
	{
		/// <summary>
		/// Unit in which sizes are shown; Auto picks the largest unit that keeps the number
		/// at 1 or more. The lower-case names are other names of the same units.
		/// </summary>
		public enum SizeUnits
		{
			Auto = 0,
			B = 1,
			KB = 2,
			MB = 3,
			GB = 4,
			TB = 5,
			bytes = B,
			kilobyte = KB,
			megabyte = MB,
			gigabyte = GB,
			terabyte = TB
		}

		private static readonly string[] prefixes = new string[] { "", "K", "M", "G", "T", "P", "E" };

		/// <summary>
		/// Bytes in one of the unit (binary); 1 for Auto and B.
		/// </summary>
		public static long MultiplierFor(SizeUnits unit)
		{
			int power = unit == SizeUnits.Auto ? 0 : (int)unit - 1;
			long result = 1;
			for (int i = 0; i < power; i++)
				result *= 1024;
			return result;
		}

		public static string ToSize(long value)
		{
			return ToSize((double)value, true);
		}

		public static string ToSize(double value)
		{
			return ToSize(value, true);
		}

		public static string ToSize(long value, bool binaryScale)
		{
			return ToSize((double)value, binaryScale);
		}

		/// <summary>
		/// The value scaled to the largest prefix that keeps it at 1 or more, with up to three
		/// significant digits, a space and the prefix: "512 ", "1.5 K", "12.3 M".
		/// </summary>
		public static string ToSize(double value, bool binaryScale)
		{
			double scale = binaryScale ? 1024.0 : 1000.0;
			int prefix = 0;
			double scaled = value;
			while (Math.Abs(scaled) >= scale && prefix < prefixes.Length - 1)
			{
				scaled /= scale;
				prefix++;
			}
			return FormatNumber(scaled) + " " + prefixes[prefix];
		}

		public static string ToSize(long value, SizeUnits unit)
		{
			return ToSize((double)value, unit);
		}

		/// <summary>
		/// The value in the given unit with the unit's name, such as "1.5 MB"; Auto picks the
		/// unit as ToSize(value) does.
		/// </summary>
		public static string ToSize(double value, SizeUnits unit)
		{
			if (unit == SizeUnits.Auto)
				return ToSize(value, true) + "B";
			return FormatNumber(value / MultiplierFor(unit)) + " " + (unit == SizeUnits.B ? "B" : prefixes[(int)unit - 1] + "B");
		}

		private static string FormatNumber(double value)
		{
			double magnitude = Math.Abs(value);
			string format = magnitude >= 100 || magnitude == Math.Floor(magnitude) ? "0" : magnitude >= 10 ? "0.#" : "0.##";
			return value.ToString(format, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// True for a number followed by a size prefix, such as "10KB", "1.5 M" or "2 GB".
		/// </summary>
		public static bool IsBigSize(string text)
		{
			long value;
			int prefix;
			return TryParse(text, out value, out prefix) && prefix > 0;
		}

		/// <summary>
		/// Bytes in a size such as "10 MB", "10MB", "1.5K", "512 B" or "100". Throws
		/// FormatException for other text.
		/// </summary>
		public static long ToInteger(string text)
		{
			long value;
			int prefix;
			if (!TryParse(text, out value, out prefix))
				throw new FormatException(string.Format("'{0}' is not a size.", text));
			return value;
		}

		private static bool TryParse(string text, out long value, out int prefix)
		{
			value = 0;
			prefix = 0;
			if (text == null)
				return false;
			text = text.Trim();
			int end = 0;
			while (end < text.Length && (char.IsDigit(text[end]) || text[end] == '.' || (end == 0 && text[end] == '-')))
				end++;
			double number;
			if (end == 0 || !double.TryParse(text.Substring(0, end), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
				return false;

			string unit = text.Substring(end).Trim().ToUpperInvariant();
			if (unit.EndsWith("BYTES"))
				unit = unit.Substring(0, unit.Length - 5);
			else if (unit.EndsWith("B"))
				unit = unit.Substring(0, unit.Length - 1);
			if (unit.Length > 1)
				return false;
			if (unit.Length == 1)
			{
				prefix = Array.IndexOf(prefixes, unit);
				if (prefix <= 0)
					return false;
			}
			// Without a prefix the text must be a whole number of bytes.
			if (prefix == 0 && number != Math.Floor(number))
				return false;
			value = (long)Math.Round(number * Math.Pow(1024, prefix));
			return true;
		}
	}
}
