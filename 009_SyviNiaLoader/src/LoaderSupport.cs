using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;

using ICSharpCode.SharpZipLib.Zip;
using Tamir.SharpSsh;

using SyviNia.Library;

namespace SyviNia.Loader
{
	/// <summary>
	/// Helpers shared by the log formats: splitting lines into fields, reading key/value pairs,
	/// dates, times, addresses, and opening the stream behind a connection string.
	/// </summary>
	public static class LoaderSupport
	{
		private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

		/// <summary>Date layouts met in logs that DateTime.TryParse does not read by itself.</summary>
		private static readonly string[] KnownDateFormats = new string[] {
			"dd/MMM/yyyy:HH:mm:ss", "d/MMM/yyyy:HH:mm:ss", "dd/MMM/yyyy:HH:mm:ss.fff",
			"yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.fff", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-dd'T'HH:mm:ss.FFFFFFFK",
			"yyyy/MM/dd HH:mm:ss", "yyyyMMddHHmmss", "yyyyMMdd HH:mm:ss", "yyyy-MMM-dd HH:mm:ss",
			"MMM d HH:mm:ss", "MMM dd HH:mm:ss", "MMM  d HH:mm:ss", "MMM d yyyy HH:mm:ss", "MMM dd yyyy HH:mm:ss",
			"ddd MMM d HH:mm:ss yyyy", "ddd MMM dd HH:mm:ss yyyy", "ddd MMM  d HH:mm:ss yyyy",
			"dd.MM.yyyy HH:mm:ss", "dd-MMM-yyyy HH:mm:ss", "d-MMM-yyyy HH:mm:ss", "MM/dd/yyyy HH:mm:ss", "M/d/yyyy H:mm:ss",
			"M/d/yyyy h:mm:ss tt", "MM/dd/yy HH:mm:ss", "yy-MM-dd HH:mm:ss", "yyyyMMdd", "yyyy-MM-dd", "dd/MMM/yyyy"
		};

		#region Options

		/// <summary>
		/// How a key/value line is cut: the separators between pairs, the text between key and
		/// value and the characters quoting keys and values ('\0' for none).
		/// </summary>
		[Serializable]
		public class ExtractKeyValueOptions
		{
			private string[] separators;
			private string kvSeparator;
			private char keyDelimiter;
			private char valueDelimiter;
			private bool ignoreBlankValues;
			private Func<string, string> foundKey;

			public ExtractKeyValueOptions(string[] separators, string kvSeparator, char keyDelimiter, char valueDelimiter)
			{
				this.separators = separators;
				this.kvSeparator = kvSeparator;
				this.keyDelimiter = keyDelimiter;
				this.valueDelimiter = valueDelimiter;
			}

			public string[] Separators { get { return this.separators; } }
			public string KVSeparator { get { return this.kvSeparator; } }
			public char KeyDelimiter { get { return this.keyDelimiter; } }
			public char ValueDelimiter { get { return this.valueDelimiter; } }

			/// <summary>Pairs whose value is empty are left out.</summary>
			public bool IgnoreBlankValues { get { return this.ignoreBlankValues; } set { this.ignoreBlankValues = value; } }

			/// <summary>
			/// Called with each key found (also a word standing without a value); returns the key to
			/// store the value under, or null to leave the pair out.
			/// </summary>
			public Func<string, string> FoundKey { get { return this.foundKey; } set { this.foundKey = value; } }
		}

		#endregion

		#region Splitting

		/// <summary>Splits on the separator text; empty text gives no fields.</summary>
		public static string[] ExtractStrings(string line, string separator)
		{
			if (string.IsNullOrEmpty(line))
				return new string[0];
			if (string.IsNullOrEmpty(separator))
				return new string[] { line };
			return line.Split(new string[] { separator }, StringSplitOptions.None);
		}

		/// <summary>As ExtractStrings, with each field trimmed of white space.</summary>
		public static string[] ExtractStringsAndTrim(string line, string separator)
		{
			string[] fields = ExtractStrings(line, separator);
			for (int i = 0; i < fields.Length; i++)
				fields[i] = fields[i].Trim();
			return fields;
		}

		/// <summary>
		/// Splits on the separator, keeping text in double quotes as one field without its quotes.
		/// </summary>
		public static string[] ExtractQuotes(string line, string separator)
		{
			return ExtractQuotes(line, separator, false);
		}

		/// <summary>
		/// Splits on the separator, keeping text in double quotes as one field without its quotes;
		/// with removeEmpty, runs of separators give no empty fields.
		/// </summary>
		public static string[] ExtractQuotes(string line, string separator, bool removeEmpty)
		{
			return Split(line, new string[] { separator }, new char[] { '"' }, true, removeEmpty);
		}

		/// <summary>
		/// Splits on the separator with quoted fields when the line holds quotes, else as plain
		/// strings.
		/// </summary>
		public static string[] ExtractQuotesOrJustStrings(string line, string separator, bool quoted)
		{
			if (quoted)
				return ExtractQuotes(line, separator);
			return ExtractStrings(line, separator);
		}

		/// <summary>
		/// Splits on the separator, keeping text between qualifier characters as one field; the
		/// qualifiers are removed. With two qualifiers the first opens and the second closes.
		/// </summary>
		public static string[] ExtractQualified(string line, string separator, params char[] qualifiers)
		{
			return Split(line, new string[] { separator }, qualifiers, true, false);
		}

		/// <summary>
		/// Splits on the separator keeping text in double quotes or square brackets as one field,
		/// without the quotes or brackets (a common-log line "h l u [date zone] \"request\" s b" gives
		/// seven fields).
		/// </summary>
		public static string[] ÜberExtract(string line, string separator)
		{
			return ÜberExtract(line, separator, false, false);
		}

		/// <summary>
		/// As ÜberExtract(line, separator); with strict, quotes and brackets count only around whole
		/// fields (so quotes inside a value stay), with removeEmpty runs of separators give no empty
		/// fields.
		/// </summary>
		public static string[] ÜberExtract(string line, string separator, bool strict, bool removeEmpty = false)
		{
			return Split(line, new string[] { separator }, new char[] { '"', '[', ']' }, true, removeEmpty, strict);
		}

		/// <summary>
		/// Splits into fieldCount fields, where the field at multipartIndex may itself hold the
		/// separator: the fields around it are counted from the two ends.
		/// </summary>
		public static string[] ExtractWithMultipartField(string line, string separator, int multipartIndex, int fieldCount)
		{
			if (line == null)
				return new string[0];
			string[] parts = line.Split(new string[] { separator }, StringSplitOptions.None);
			if (parts.Length <= fieldCount)
				return parts;
			string[] result = new string[fieldCount];
			int after = fieldCount - multipartIndex - 1;
			for (int i = 0; i < multipartIndex; i++)
				result[i] = parts[i];
			result[multipartIndex] = string.Join(separator, parts, multipartIndex, parts.Length - after - multipartIndex);
			for (int i = 0; i < after; i++)
				result[fieldCount - 1 - i] = parts[parts.Length - 1 - i];
			return result;
		}

		/// <summary>Splits at the first separator into two parts; without one, the second is "".</summary>
		public static string[] SplitOnFirst(string line, string separator)
		{
			int index = line.IndexOf(separator, StringComparison.Ordinal);
			if (index < 0)
				return new string[] { line, "" };
			return new string[] { line.Substring(0, index), line.Substring(index + separator.Length) };
		}

		/// <summary>Drops the empty and blank entries.</summary>
		public static string[] RemoveBlanks(string[] fields)
		{
			List<string> list = new List<string>();
			foreach (string field in fields)
				if (field != null && field.Trim().Length > 0)
					list.Add(field);
			return list.ToArray();
		}

		/// <summary>Returns a copy without the field at index.</summary>
		public static string[] RemoveAField(string[] fields, int index)
		{
			List<string> list = new List<string>(fields);
			list.RemoveAt(index);
			return list.ToArray();
		}

		/// <summary>Returns a copy with value inserted at index (index == Length appends).</summary>
		public static string[] InsertAField(string[] fields, int index, string value)
		{
			List<string> list = fields == null ? new List<string>() : new List<string>(fields);
			list.Insert(index, value);
			return list.ToArray();
		}

		/// <summary>Trims each field of the given characters (white space when none given).</summary>
		public static string[] Trim(string[] fields, params char[] chars)
		{
			string[] result = new string[fields.Length];
			for (int i = 0; i < fields.Length; i++)
				result[i] = (chars == null || chars.Length == 0) ? fields[i].Trim() : fields[i].Trim(chars);
			return result;
		}

		/// <summary>Joins the fields from start to the end with single spaces.</summary>
		public static string Concatenate(string[] fields, int start)
		{
			return Concatenate(fields, start, fields.Length - start);
		}

		/// <summary>Joins count fields from start with single spaces.</summary>
		public static string Concatenate(string[] fields, int start, int count)
		{
			if (start >= fields.Length || count <= 0)
				return "";
			if (start + count > fields.Length)
				count = fields.Length - start;
			return string.Join(" ", fields, start, count);
		}

		/// <summary>Counts the occurrences of a character.</summary>
		public static int Count(string text, char c)
		{
			int n = 0;
			foreach (char ch in text)
				if (ch == c)
					n++;
			return n;
		}

		/// <summary>Counts the (non-overlapping) occurrences of a text.</summary>
		public static int Count(string text, string value)
		{
			int n = 0;
			int index = 0;
			while ((index = text.IndexOf(value, index, StringComparison.Ordinal)) >= 0)
			{
				n++;
				index += value.Length;
			}
			return n;
		}

		/// <summary>Index of the nth (1-based) occurrence of c, or -1.</summary>
		public static int GetNthIndex(string text, char c, int n)
		{
			int count = 0;
			for (int i = 0; i < text.Length; i++)
				if (text[i] == c && ++count == n)
					return i;
			return -1;
		}

		/// <summary>Index of the last occurrence of value that starts between start and end, or -1.</summary>
		public static int GetLastIndexOf(string text, string value, int start, int end)
		{
			int found = -1;
			int index = start;
			while (index >= 0 && index < text.Length && (index = text.IndexOf(value, index, StringComparison.Ordinal)) >= 0 && index <= end)
			{
				found = index;
				index++;
			}
			return found;
		}

		/// <summary>
		/// Replaces oldValue by newValue only in the part of the text between start and end.
		/// </summary>
		public static string StringIndexReplacer(this string text, string oldValue, string newValue, int start, int end)
		{
			if (start < 0)
				start = 0;
			if (end > text.Length)
				end = text.Length;
			if (end <= start)
				return text;
			return text.Substring(0, start) + text.Substring(start, end - start).Replace(oldValue, newValue) + text.Substring(end);
		}

		/// <summary>Empty text for null.</summary>
		public static string FixNull(string value)
		{
			return value ?? "";
		}

		/// <summary>The MIME type of a content-type value, without its parameters.</summary>
		public static string ExtractMIME(string value)
		{
			if (value == null)
				return "";
			int index = value.IndexOf(';');
			return (index >= 0 ? value.Substring(0, index) : value).Trim();
		}

		/// <summary>
		/// Splits the line on any of the separators. Text between qualifiers is one field: a
		/// bracket ('[', '(', '<', '{') closes with its partner when that is in the list, any other
		/// qualifier closes with itself. With strict, a qualifier opens only at the start of a field
		/// and closes only before a separator or the end of the line.
		/// </summary>
		private static string[] Split(string line, string[] separators, char[] qualifiers, bool removeQualifiers, bool removeEmpty, bool strict = false)
		{
			List<string> fields = new List<string>();
			if (line == null)
				return fields.ToArray();
			Dictionary<char, char> pairs = new Dictionary<char, char>();
			if (qualifiers != null)
			{
				string openers = "[(<{", closers = "])>}";
				foreach (char q in qualifiers)
				{
					int o = openers.IndexOf(q);
					int c = closers.IndexOf(q);
					if (c >= 0 && Array.IndexOf(qualifiers, openers[c]) >= 0)
						continue;
					if (o >= 0 && Array.IndexOf(qualifiers, closers[o]) >= 0)
						pairs[q] = closers[o];
					else if (!pairs.ContainsKey(q))
						pairs[q] = q;
				}
				// Two different characters given alone are an opening and a closing one.
				if (qualifiers.Length == 2 && qualifiers[0] != qualifiers[1] && pairs.Count == 2 && openers.IndexOf(qualifiers[0]) < 0)
				{
					pairs.Clear();
					pairs[qualifiers[0]] = qualifiers[1];
				}
			}
			StringBuilder field = new StringBuilder();
			char close = '\0';
			bool inside = false;
			int i = 0;
			while (i < line.Length)
			{
				char c = line[i];
				if (!inside && pairs.ContainsKey(c) && (!strict || field.Length == 0))
				{
					inside = true;
					close = pairs[c];
					if (!removeQualifiers)
						field.Append(c);
					i++;
					continue;
				}
				if (inside && c == close && (!strict || i + 1 == line.Length || MatchSeparator(line, i + 1, separators) != null))
				{
					inside = false;
					if (!removeQualifiers)
						field.Append(c);
					i++;
					continue;
				}
				if (!inside)
				{
					string sep = MatchSeparator(line, i, separators);
					if (sep != null)
					{
						if (!removeEmpty || field.Length > 0)
							fields.Add(field.ToString());
						field.Length = 0;
						i += sep.Length;
						continue;
					}
				}
				field.Append(c);
				i++;
			}
			if (!removeEmpty || field.Length > 0)
				fields.Add(field.ToString());
			return fields.ToArray();
		}

		private static string MatchSeparator(string line, int index, string[] separators)
		{
			foreach (string sep in separators)
				if (!string.IsNullOrEmpty(sep) && string.CompareOrdinal(line, index, sep, 0, sep.Length) == 0)
					return sep;
			return null;
		}

		#endregion

		#region Key/value pairs

		/// <summary>
		/// The value following "key=" or "key:" in the text, up to the delimiter; null when the key
		/// is absent. Quotes around the value are removed.
		/// </summary>
		public static string ExtractAKeyValue(string text, string key, char delimiter)
		{
			if (text == null)
				return null;
			int index = 0;
			while ((index = text.IndexOf(key, index, StringComparison.Ordinal)) >= 0)
			{
				int after = index + key.Length;
				bool startOk = index == 0 || !char.IsLetterOrDigit(text[index - 1]) && text[index - 1] != '_' && text[index - 1] != '-';
				if (startOk && after < text.Length && (text[after] == '=' || text[after] == ':'))
				{
					int start = after + 1;
					string value;
					if (start < text.Length && text[start] == '"')
					{
						int end = text.IndexOf('"', start + 1);
						value = end < 0 ? text.Substring(start + 1) : text.Substring(start + 1, end - start - 1);
					}
					else
					{
						int end = text.IndexOf(delimiter, start);
						value = end < 0 ? text.Substring(start) : text.Substring(start, end - start);
					}
					return value;
				}
				index = after;
			}
			return null;
		}

		/// <summary>The values of the key/value pairs (key=value) of a line, in order.</summary>
		public static string[] ExtractKeyValues(string line, string separator)
		{
			List<string> values = new List<string>();
			foreach (KeyValuePair<string, string> pair in ReadPairs(line, new string[] { separator }, "=", '\0', '"', true, false))
				values.Add(pair.Value);
			return values.ToArray();
		}

		/// <summary>The key/value pairs of a line as a dictionary.</summary>
		public static Dictionary<string, string> ExtractKeyValues(string line, string separator, string kvseparator, char keydelimiter, char valuedelimiter, bool quoteRemover)
		{
			Dictionary<string, string> result = new Dictionary<string, string>();
			ExtractKeyValues(result, line, separator, kvseparator, keydelimiter, valuedelimiter, quoteRemover, false);
			return result;
		}

		/// <summary>
		/// Adds the key/value pairs of the line to the dictionary. A later value of the same key
		/// replaces the earlier one, or with combineMultiKeyValues is joined to it by a tab.
		/// </summary>
		public static void ExtractKeyValues(Dictionary<string, string> result, string line, string separator, string kvseparator, char keydelimiter, char valuedelimiter, bool quoteRemover, bool combineMultiKeyValues)
		{
			Store(result, ReadPairs(line, new string[] { separator }, kvseparator, keydelimiter, valuedelimiter, quoteRemover, false), combineMultiKeyValues);
		}

		public static void ExtractKeyValues(Dictionary<string, string> result, string line, string[] separators, string kvseparator, char keydelimiter, char valuedelimiter)
		{
			Store(result, ReadPairs(line, separators, kvseparator, keydelimiter, valuedelimiter, false, false), false);
		}

		public static void ExtractKeyValues(Dictionary<string, string> result, string line, ExtractKeyValueOptions options)
		{
			Store(result, ReadPairs(line, options.Separators, options.KVSeparator, options.KeyDelimiter, options.ValueDelimiter, false, false, options.FoundKey, options.IgnoreBlankValues), false);
		}

		/// <summary>As ExtractKeyValues, removing single or double quotes around each value.</summary>
		public static void ExtractKeyValuesAutoRemoveSDQuotes(Dictionary<string, string> result, string line, string separator, string kvseparator, char keydelimiter)
		{
			ExtractKeyValuesAutoRemoveSDQuotes(result, line, separator, kvseparator, keydelimiter, '\0');
		}

		public static void ExtractKeyValuesAutoRemoveSDQuotes(Dictionary<string, string> result, string line, string separator, string kvseparator, char keydelimiter, char valuedelimiter)
		{
			Store(result, ReadPairs(line, new string[] { separator }, kvseparator, keydelimiter, valuedelimiter, false, true), false);
		}

		private static void Store(Dictionary<string, string> result, List<KeyValuePair<string, string>> pairs, bool combine)
		{
			foreach (KeyValuePair<string, string> pair in pairs)
			{
				if (combine && result.ContainsKey(pair.Key))
					result[pair.Key] = result[pair.Key] + "\t" + pair.Value;
				else
					result[pair.Key] = pair.Value;
			}
		}

		/// <summary>
		/// Reads key/value pairs. Separators inside key or value delimiters (or double/single quotes
		/// when autoQuotes) do not split; a piece without the key/value separator belongs to the
		/// value before it.
		/// </summary>
		private static List<KeyValuePair<string, string>> ReadPairs(string line, string[] separators, string kvseparator, char keydelimiter, char valuedelimiter, bool quoteRemover, bool autoQuotes, Func<string, string> foundKey = null, bool ignoreBlankValues = false)
		{
			List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();
			if (string.IsNullOrEmpty(line))
				return pairs;

			List<string> pieces = new List<string>();
			StringBuilder piece = new StringBuilder();
			char quote = '\0';
			int i = 0;
			while (i < line.Length)
			{
				char c = line[i];
				if (quote != '\0')
				{
					if (c == quote)
						quote = '\0';
					piece.Append(c);
					i++;
					continue;
				}
				if ((valuedelimiter != '\0' && c == valuedelimiter) || (keydelimiter != '\0' && c == keydelimiter)
					|| (autoQuotes && (c == '"' || c == '\'') && PreviousIs(line, i, kvseparator)))
				{
					quote = c;
					piece.Append(c);
					i++;
					continue;
				}
				string sep = MatchSeparator(line, i, separators);
				if (sep != null)
				{
					pieces.Add(piece.ToString());
					piece.Length = 0;
					i += sep.Length;
					continue;
				}
				piece.Append(c);
				i++;
			}
			pieces.Add(piece.ToString());

			string joiner = separators.Length > 0 ? separators[0] : " ";
			foreach (string p in pieces)
			{
				int index = string.IsNullOrEmpty(kvseparator) ? -1 : p.IndexOf(kvseparator, StringComparison.Ordinal);
				if (index < 0 || (keydelimiter != '\0' && p.Length > 0 && p[0] == keydelimiter && p.IndexOf(keydelimiter, 1) > index))
				{
					if (index < 0 && foundKey != null)
					{
						// A word without a value is offered as a key only.
						if (p.Trim().Length > 0)
							foundKey(p.Trim());
						continue;
					}
					if (index < 0)
					{
						// A piece without a key continues the previous value.
						if (pairs.Count > 0 && p.Length > 0)
						{
							KeyValuePair<string, string> last = pairs[pairs.Count - 1];
							pairs[pairs.Count - 1] = new KeyValuePair<string, string>(last.Key, last.Value + joiner + p);
						}
						continue;
					}
					int close = p.IndexOf(keydelimiter, 1);
					index = p.IndexOf(kvseparator, close, StringComparison.Ordinal);
					if (index < 0)
						continue;
				}
				string key = p.Substring(0, index).Trim();
				string value = p.Substring(index + kvseparator.Length);
				if (keydelimiter != '\0')
					key = Unquote(key, keydelimiter);
				if (valuedelimiter != '\0')
					value = Unquote(value, valuedelimiter);
				if (quoteRemover)
					value = value.Trim('"');
				if (autoQuotes)
					value = Unquote(Unquote(value, '"'), '\'');
				if (foundKey != null && key.Length > 0)
					key = foundKey(key);
				if (key == null || (ignoreBlankValues && value.Trim().Length == 0))
					continue;
				if (key.Length > 0)
					pairs.Add(new KeyValuePair<string, string>(key, value));
			}
			return pairs;
		}

		private static bool PreviousIs(string line, int index, string text)
		{
			return !string.IsNullOrEmpty(text) && index >= text.Length && string.CompareOrdinal(line, index - text.Length, text, 0, text.Length) == 0;
		}

		private static string Unquote(string value, char quote)
		{
			if (value.Length >= 2 && value[0] == quote && value[value.Length - 1] == quote)
				return value.Substring(1, value.Length - 2);
			return value;
		}

		#endregion

		#region Addresses

		/// <summary>
		/// Reads "address:port" (IPv6 as "[address]:port" or with the port after the last colon) or a
		/// bare address (port 0). On failure the end point is IPHelper.BlankEndPoint.
		/// </summary>
		public static bool TryParseIPEndPoint(string text, out IPEndPoint endPoint)
		{
			endPoint = IPHelper.BlankEndPoint;
			if (string.IsNullOrEmpty(text))
				return false;
			text = text.Trim();
			IPAddress address;
			int port = 0;
			string host = text;
			string portText = null;
			if (text.StartsWith("[", StringComparison.Ordinal) && text.IndexOf(']') > 0)
			{
				int close = text.IndexOf(']');
				host = text.Substring(1, close - 1);
				if (close + 1 < text.Length && text[close + 1] == ':')
					portText = text.Substring(close + 2);
			}
			else if (!IPAddress.TryParse(text, out address))
			{
				int colon = text.LastIndexOf(':');
				if (colon < 0)
					return false;
				host = text.Substring(0, colon);
				portText = text.Substring(colon + 1);
			}
			if (!IPAddress.TryParse(host, out address))
				return false;
			if (!string.IsNullOrEmpty(portText) && !int.TryParse(portText, NumberStyles.Integer, Invariant, out port))
				return false;
			if (port < IPEndPoint.MinPort || port > IPEndPoint.MaxPort)
				return false;
			endPoint = new IPEndPoint(address, port);
			return true;
		}

		/// <summary>Reads a port number (0 to 65535).</summary>
		public static bool TryPort(string text, out long port)
		{
			return long.TryParse(text, NumberStyles.Integer, Invariant, out port) && port >= IPEndPoint.MinPort && port <= IPEndPoint.MaxPort;
		}

		/// <summary>Reads an IPv4 address written as one decimal number (most significant byte first).</summary>
		public static bool NumberToIPAddress(string text, out IPAddress address)
		{
			address = IPAddress.None;
			uint n;
			if (!uint.TryParse(text, NumberStyles.Integer, Invariant, out n))
				return false;
			address = new IPAddress(new byte[] { (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n });
			return true;
		}

		/// <summary>
		/// Splits "host[address]" or "host (address)" into host name and address; a bare address
		/// fills both, a bare name gives IPHelper.Blank.
		/// </summary>
		public static void ExtractHostAndIP(string text, out string host, out IPAddress address)
		{
			address = IPHelper.Blank;
			host = text ?? "";
			int open = host.IndexOfAny(new char[] { '[', '(' });
			if (open >= 0)
			{
				int close = host.IndexOfAny(new char[] { ']', ')' }, open);
				string ip = close > open ? host.Substring(open + 1, close - open - 1) : host.Substring(open + 1);
				host = host.Substring(0, open).Trim();
				IPAddress parsed;
				if (IPAddress.TryParse(ip.Trim(), out parsed))
					address = parsed;
				if (host.Length == 0)
					host = ip.Trim();
			}
			else
			{
				IPAddress parsed;
				if (IPAddress.TryParse(host.Trim(), out parsed))
					address = parsed;
			}
		}

		#endregion

		#region Times

		public static bool TryDateTime(string text, out DateTime date)
		{
			return TryDateTime(text, null, null, out date);
		}

		/// <summary>Reads a date, trying the given layout first.</summary>
		public static bool TryDateTime(string text, string format, out DateTime date)
		{
			return TryDateTime(text, format, null, out date);
		}

		/// <summary>
		/// Reads a date: the user's layout first, then the format's layout, then the usual
		/// layouts of logs and the general parser (invariant culture).
		/// </summary>
		public static bool TryDateTime(string text, string userFormat, string format, out DateTime date)
		{
			date = DateTime.MinValue;
			if (string.IsNullOrEmpty(text))
				return false;
			text = text.Trim();
			DateTimeStyles styles = DateTimeStyles.AllowWhiteSpaces;
			if (!string.IsNullOrEmpty(userFormat) && DateTime.TryParseExact(text, userFormat, Invariant, styles, out date))
				return true;
			if (!string.IsNullOrEmpty(format) && DateTime.TryParseExact(text, format, Invariant, styles, out date))
				return true;
			if (DateTime.TryParseExact(text, KnownDateFormats, Invariant, styles, out date))
				return true;
			if (DateTime.TryParse(text, Invariant, styles, out date))
				return true;
			date = DateTime.MinValue;
			return false;
		}

		/// <summary>
		/// Reads a bracketed long date such as "[10/Oct/2000:13:55:36 -0700]"; the time zone after
		/// the separator is left out (see GetTimeZone).
		/// </summary>
		public static bool TryLongDateTime(string text, out DateTime date, char separator)
		{
			date = DateTime.MinValue;
			if (text == null)
				return false;
			text = text.Trim().Trim('[', ']').Replace('_', ' ');
			int index = text.IndexOf(separator);
			if (index > 0)
				text = text.Substring(0, index);
			return TryDateTime(text, out date);
		}

		/// <summary>Reads a C asctime date such as "Wed Jun 30 21:49:08 1993".</summary>
		public static bool TryCAscTime(string text, out DateTime date)
		{
			date = DateTime.MinValue;
			if (text == null)
				return false;
			string t = text.Trim();
			while (t.Contains("  "))
				t = t.Replace("  ", " ");
			return DateTime.TryParseExact(t, new string[] { "ddd MMM d HH:mm:ss yyyy", "ddd MMM d H:mm:ss yyyy", "ddd MMM d yyyy HH:mm:ss" }, Invariant, DateTimeStyles.AllowWhiteSpaces, out date);
		}

		/// <summary>Reads an ISO 8601 date ("2009-06-15T13:45:30", optional fraction and zone), as local wall time.</summary>
		public static bool TryISO8601DateTime(string text, out DateTime date)
		{
			date = DateTime.MinValue;
			if (string.IsNullOrEmpty(text))
				return false;
			DateTimeOffset dto;
			if (DateTimeOffset.TryParse(text.Trim(), Invariant, DateTimeStyles.AssumeUniversal, out dto))
			{
				date = dto.DateTime;
				return true;
			}
			return false;
		}

		/// <summary>Reads a Check Point date such as "2016-Mar-01T10:20:30" or "1Mar2016 10:20:30".</summary>
		public static bool TryCheckpointDateTime(string text, out DateTime date)
		{
			date = DateTime.MinValue;
			if (string.IsNullOrEmpty(text))
				return false;
			return DateTime.TryParseExact(text.Trim(), new string[] { "yyyy-MMM-d'T'HH:mm:ss", "yyyy-MMM-dd'T'HH:mm:ss", "yyyy-MMM-d'T'H:mm:ss", "dMMMyyyy H:mm:ss", "ddMMMyyyy HH:mm:ss", "dMMMyyyy HH:mm:ss", "yyyy-MM-dd'T'HH:mm:ss" },
				Invariant, DateTimeStyles.AllowWhiteSpaces, out date);
		}

		/// <summary>Reads seconds since 1970-01-01 (UTC), with an optional fraction.</summary>
		public static bool TryParseUnixTime(string text, out DateTime date)
		{
			return TryParseUnixTime(text, 1, out date);
		}

		/// <summary>Reads a count of (1/unitsPerSecond) seconds since 1970-01-01 (UTC).</summary>
		public static bool TryParseUnixTime(string text, long unitsPerSecond, out DateTime date)
		{
			date = DateTime.MinValue;
			decimal value;
			if (string.IsNullOrEmpty(text) || !decimal.TryParse(text.Trim(), NumberStyles.Float, Invariant, out value) || unitsPerSecond <= 0)
				return false;
			try
			{
				date = new DateTime(1970, 1, 1).AddTicks((long)(value * TimeSpan.TicksPerSecond / unitsPerSecond));
				return true;
			}
			catch (ArgumentOutOfRangeException)
			{
				return false;
			}
		}

		/// <summary>Reads a count of seconds as a time span.</summary>
		public static bool TryParseUnixTimeSpan(string text, out TimeSpan span)
		{
			span = TimeSpan.Zero;
			double seconds;
			if (string.IsNullOrEmpty(text) || !double.TryParse(text.Trim(), NumberStyles.Float, Invariant, out seconds))
				return false;
			span = TimeSpan.FromSeconds(seconds);
			return true;
		}

		/// <summary>Milliseconds as a time span; text that is no number gives zero.</summary>
		public static TimeSpan ConvertMilliToTimeSpan(string text)
		{
			double value;
			if (text == null || !double.TryParse(text.Trim(), NumberStyles.Float, Invariant, out value))
				return TimeSpan.Zero;
			return TimeSpan.FromMilliseconds(value);
		}

		/// <summary>Seconds as a time span; text that is no number gives zero.</summary>
		public static TimeSpan ConvertSecondsToTimeSpan(string text)
		{
			double value;
			if (text == null || !double.TryParse(text.Trim(), NumberStyles.Float, Invariant, out value))
				return TimeSpan.Zero;
			return TimeSpan.FromSeconds(value);
		}

		/// <summary>Hundredths of a second as a time span; text that is no number gives zero.</summary>
		public static TimeSpan ConvertCentisecondToTimeSpan(string text)
		{
			double value;
			if (text == null || !double.TryParse(text.Trim(), NumberStyles.Float, Invariant, out value))
				return TimeSpan.Zero;
			return TimeSpan.FromMilliseconds(value * 10);
		}

		/// <summary>
		/// Reads a duration that may pass 24 hours: "d.hh:mm:ss", "hhh:mm:ss" or "mm:ss"; other
		/// text gives zero.
		/// </summary>
		public static TimeSpan ConvertLargeTimeSpan(string text)
		{
			if (string.IsNullOrEmpty(text))
				return TimeSpan.Zero;
			text = text.Trim();
			int days = 0;
			int dot = text.IndexOf('.');
			if (dot > 0 && dot < text.IndexOf(':'))
			{
				if (!int.TryParse(text.Substring(0, dot), out days))
					return TimeSpan.Zero;
				text = text.Substring(dot + 1);
			}
			string[] parts = text.Split(':');
			long seconds = 0;
			foreach (string part in parts)
			{
				long n;
				if (!long.TryParse(part, out n))
					return TimeSpan.Zero;
				seconds = seconds * 60 + n;
			}
			return TimeSpan.FromDays(days) + TimeSpan.FromSeconds(seconds);
		}

		/// <summary>
		/// The offset of a zone such as "+0200", "-07:00", "GMT+1", "UTC" or "Z"; unknown text
		/// gives zero.
		/// </summary>
		public static TimeSpan GetTimeZone(string text)
		{
			if (string.IsNullOrEmpty(text))
				return TimeSpan.Zero;
			string t = text.Trim().Trim('[', ']', '(', ')');
			if (t.StartsWith("GMT", StringComparison.OrdinalIgnoreCase) || t.StartsWith("UTC", StringComparison.OrdinalIgnoreCase))
				t = t.Substring(3);
			if (t.Length == 0 || t == "Z")
				return TimeSpan.Zero;
			int sign = 1;
			if (t[0] == '+' || t[0] == '-')
			{
				sign = t[0] == '-' ? -1 : 1;
				t = t.Substring(1);
			}
			t = t.Replace(":", "");
			int hours, minutes = 0;
			if (t.Length <= 2)
			{
				if (!int.TryParse(t, out hours))
					return TimeSpan.Zero;
			}
			else
			{
				if (!int.TryParse(t.Substring(0, t.Length - 2), out hours) || !int.TryParse(t.Substring(t.Length - 2), out minutes))
					return TimeSpan.Zero;
			}
			return new TimeSpan(sign * hours, sign * minutes, 0);
		}

		#endregion

		#region Streams

		public static Stream GetStream(string connectionString)
		{
			return GetStream(connectionString, null);
		}

		/// <summary>
		/// Opens the data behind a connection string: "file:///path" or a plain path (".gz" files
		/// are unpacked), "archive?entry" for an entry of a ZIP or TAR file, "ftp://", "sftp://"
		/// (through the given session) and "http(s)://".
		/// </summary>
		public static Stream GetStream(string connectionString, Sftp sftp)
		{
			if (connectionString == null)
				throw new ArgumentNullException("connectionString");

			if (connectionString.StartsWith("sftp://", StringComparison.OrdinalIgnoreCase))
			{
				if (sftp == null)
					throw new InvalidOperationException("No SFTP session for " + connectionString);
				Uri uri = new Uri(connectionString);
				MemoryStream ms = new MemoryStream();
				if (!sftp.Connected)
					sftp.Connect(uri.IsDefaultPort || uri.Port <= 0 ? 22 : uri.Port);
				sftp.Get(Uri.UnescapeDataString(uri.AbsolutePath), ms);
				ms.Position = 0;
				return ms;
			}
			if (connectionString.StartsWith("ftp://", StringComparison.OrdinalIgnoreCase))
			{
				Uri uri = new Uri(connectionString);
				FtpWebRequest request = (FtpWebRequest)WebRequest.Create(uri);
				request.Method = WebRequestMethods.Ftp.DownloadFile;
				request.UseBinary = true;
				if (!string.IsNullOrEmpty(uri.UserInfo))
				{
					string[] user = uri.UserInfo.Split(new char[] { ':' }, 2);
					request.Credentials = new NetworkCredential(Uri.UnescapeDataString(user[0]), user.Length > 1 ? Uri.UnescapeDataString(user[1]) : "");
				}
				MemoryStream ms = new MemoryStream();
				using (WebResponse response = request.GetResponse())
					response.GetResponseStream().CopyTo(ms);
				ms.Position = 0;
				return ms;
			}
			if (connectionString.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || connectionString.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				return WebRequest.Create(connectionString).GetResponse().GetResponseStream();
			}

			string path = connectionString;
			if (path.StartsWith("file:///", StringComparison.OrdinalIgnoreCase))
				path = path.Substring(8);
			path = LocalPath(path);

			int question = path.IndexOf('?');
			if (question > 0 && File.Exists(path.Substring(0, question)))
				return GetArchiveEntry(path.Substring(0, question), path.Substring(question + 1));

			Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
			if (path.EndsWith(".gz", StringComparison.OrdinalIgnoreCase))
				return new GZipStream(stream, CompressionMode.Decompress);
			return stream;
		}

		/// <summary>
		/// A path as written on Windows ("\" between names) made usable where "/" is the
		/// separator; a leading "/" lost when "file:///" was cut off is put back.
		/// </summary>
		private static string LocalPath(string path)
		{
			if (Path.DirectorySeparatorChar == '\\')
				return path;
			path = path.Replace('\\', '/');
			if (!path.StartsWith("/", StringComparison.Ordinal) && !File.Exists(path) && !Directory.Exists(Path.GetDirectoryName(path) ?? "") && File.Exists("/" + path.Split('?')[0]))
				path = "/" + path;
			return path;
		}

		/// <summary>Opens one entry of a ZIP file (read into memory) or of a TAR file.</summary>
		private static Stream GetArchiveEntry(string archive, string entryName)
		{
			bool zip;
			using (FileStream fs = File.OpenRead(archive))
				zip = fs.ReadByte() == 'P' && fs.ReadByte() == 'K';

			if (zip)
			{
				ICSharpCode.SharpZipLib.Zip.ZipFile file = new ICSharpCode.SharpZipLib.Zip.ZipFile(archive);
				try
				{
					ZipEntry entry = file.GetEntry(entryName);
					if (entry == null)
						throw new FileNotFoundException("No entry '" + entryName + "' in " + archive);
					MemoryStream ms = new MemoryStream();
					using (Stream s = file.GetInputStream(entry))
						s.CopyTo(ms);
					ms.Position = 0;
					return ms;
				}
				finally
				{
					file.Close();
				}
			}

			TarArchive tar = new TarArchive(archive);
			foreach (TarEntry entry in tar.Entries)
				if (entry.Name == entryName)
					return tar.Open(entry);
			throw new FileNotFoundException("No entry '" + entryName + "' in " + archive);
		}

		#endregion
	}
}
