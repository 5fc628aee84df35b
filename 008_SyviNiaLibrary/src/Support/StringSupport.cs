using System;
using System.Collections.Generic;
using System.Text;

namespace SyviNia.Library
{
	/// <summary>
	/// String helpers shared by the parts.
	/// </summary>
	public static class StringSupport
	{
		public static bool ContainsNonAscii(string text)
		{
			foreach (char c in text)
				if (c > 127)
					return true;
			return false;
		}

		/// <summary>
		/// The text from start up to (not including) the first of the stop characters, or to the
		/// end when none follows.
		/// </summary>
		public static string Substring(string text, int start, char[] stops)
		{
			int end = text.IndexOfAny(stops, start);
			return end == -1 ? text.Substring(start) : text.Substring(start, end - start);
		}

		/// <summary>
		/// Cuts text longer than length down to length characters.
		/// </summary>
		public static string Limit(string text, int length)
		{
			if (text == null || text.Length <= length)
				return text;
			return text.Substring(0, length);
		}

		/// <summary>
		/// Splits a delimited line such as a CSV row. A field in double quotes may hold the
		/// delimiter, and two double quotes inside it stand for one. The quotes around a field
		/// are dropped unless keepQuotes is set.
		/// </summary>
		public static string[] ExtractQuotes(string line, string delimiter, bool keepQuotes)
		{
			List<string> result = new List<string>();
			StringBuilder field = new StringBuilder();
			bool quoted = false;
			int i = 0;
			while (i < line.Length)
			{
				char c = line[i];
				if (quoted)
				{
					if (c == '"')
					{
						if (i + 1 < line.Length && line[i + 1] == '"')
						{
							field.Append('"');
							i += 2;
							continue;
						}
						quoted = false;
						if (keepQuotes)
							field.Append(c);
					}
					else
						field.Append(c);
					i++;
				}
				else if (c == '"')
				{
					quoted = true;
					if (keepQuotes)
						field.Append(c);
					i++;
				}
				else if (string.CompareOrdinal(line, i, delimiter, 0, delimiter.Length) == 0)
				{
					result.Add(field.ToString());
					field.Length = 0;
					i += delimiter.Length;
				}
				else
				{
					field.Append(c);
					i++;
				}
			}
			if (line.Length > 0)
				result.Add(field.ToString());
			return result.ToArray();
		}
	}
}
