using System;
using System.Globalization;
using System.Text;

namespace SyviNia.Common
{
	/// <summary>
	/// Expands date parameters in names, masks and titles. A parameter is a date format in braces,
	/// optionally led by a day offset and a colon: with the date 2024-03-05, "ex{yyMMdd}.log"
	/// gives "ex240305.log" and "ex{-1:yyMMdd}.log" gives "ex240304.log". "{{" and "}}" stand for
	/// literal braces; text without braces is returned unchanged.
	/// </summary>
	public static class ParamString
	{
		public static string Format(string text)
		{
			return Format(DateTime.Now, text);
		}

		public static string Format(DateTime date, string text)
		{
			if (text == null || text.IndexOf('{') == -1 && text.IndexOf('}') == -1)
				return text;

			StringBuilder result = new StringBuilder(text.Length);
			int i = 0;
			while (i < text.Length)
			{
				char c = text[i];
				if (c == '{' && i + 1 < text.Length && text[i + 1] == '{')
				{
					result.Append('{');
					i += 2;
				}
				else if (c == '}' && i + 1 < text.Length && text[i + 1] == '}')
				{
					result.Append('}');
					i += 2;
				}
				else if (c == '{')
				{
					int close = text.IndexOf('}', i + 1);
					if (close == -1)
					{
						result.Append(text, i, text.Length - i);
						break;
					}
					result.Append(Expand(date, text.Substring(i + 1, close - i - 1)));
					i = close + 1;
				}
				else
				{
					result.Append(c);
					i++;
				}
			}
			return result.ToString();
		}

		private static string Expand(DateTime date, string parameter)
		{
			string format = parameter;
			int colon = parameter.IndexOf(':');
			int offset;
			if (colon > 0 && int.TryParse(parameter.Substring(0, colon), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out offset))
			{
				date = date.AddDays(offset);
				format = parameter.Substring(colon + 1);
			}
			// A single character would be read as a standard format ("d" = short date), so it is
			// taken as a custom one.
			if (format.Length == 1)
				format = "%" + format;
			return date.ToString(format, CultureInfo.InvariantCulture);
		}
	}
}
