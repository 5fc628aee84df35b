/*
 * Parses common-log lines made of a host, a user, a bracketed timestamp and a quoted request,
 * followed by status, size and optional referrer, user agent and cache status. Detect builds a
 * fresh record and accepts the source only if its first line parses. Parse splits the line at the
 * first '[' and first ']' into host, date and request parts. It then picks one of four request
 * layouts by where the quotes fall. Failed checks record an issue and return its result, while an
 * empty line or one without brackets returns false.
 */
using System;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	[FormatInfo("BlueCoat", "BlueCoat ProxySG Common Log", "-")]
	[FormatSchema(typeof(BlueCoatCommonLogFormatSchema))]
	[Serializable]
	public class ProxySGCommonLogFormat : TextFormat
	{
		protected BlueCoatCommonLogFormatSchema current;

		public override object Current { get { return current; } }

		public override bool Open()
		{
			current = new BlueCoatCommonLogFormatSchema();
			return base.Open();
		}

		public override void Close()
		{
			base.Close();
			current = null;
		}

		public override bool Detect()
		{
			try
			{
				using (StreamReader reader = new StreamReader(GetStream()))
				{
					// Parse writes into current, so the record must exist before the first line is
					// tried.
					current = new BlueCoatCommonLogFormatSchema();
					return Parse(reader.ReadLine());
				}
			}
			catch (Exception e)
			{
				Issues.Add(new Issue(e));
				return false;
			}
		}

		protected override bool Parse(string line)
		{
			if (line == "")
				return false;

			// These are reset because only the full quoted-request layout sets them, and the
			// record is reused from line to line.
			current.Referrer = WebAddress.Invalid;
			current.UserAgent = "";
			current.CacheStatus = "";

			// Component name
			int n = line.IndexOf("]: ", StringComparison.Ordinal);
			// A prefix ending in "]: " is cut off first, so the '[' and ']' searches below find
			// the timestamp brackets and not the component's.
			if (n > -1) line = line.Substring(n + 3);

			// Split IP : Date : Request
			int indexOfStartDate = line.IndexOf('[');
			int indexOfEndDate = line.IndexOf(']');
			if (indexOfStartDate == -1 || indexOfEndDate == -1)
				return false;

			string sip = line.Substring(0, indexOfStartDate);
			string sdt = line.Substring(indexOfStartDate + 1, indexOfEndDate - indexOfStartDate - 1);
			string srr = line.Substring(indexOfEndDate + 1);

			// Parse IP
			string[] span = sip.Split(new char[] { ' ' }, 2);
			System.Net.IPAddress ip;
			if (!System.Net.IPAddress.TryParse(span[0], out ip))
			{
				Issues.AddInfo("No Source IP Found, defaulting to 0.0.0.0.", line);
				ip = System.Net.IPAddress.Any;
			}
			current.SourceIP = ip;

			// Spaces and dashes are trimmed from the user part, so "- - " becomes empty: Trim
			// gives "- -", Trim('-') gives " ", and the last Trim gives "".
			string userName = span[1].Trim().Trim('-').Trim();
			if (userName == "-" || userName == " ")
				userName = "";
			current.User = userName;

			// Parse date
			span = sdt.Split(' ');
			// Two tokens mean "day/Mon/year:time" plus a zone, tried first with a two-digit day
			// and then a one-digit day. Six tokens mean spaced date text whose last token is the
			// zone, and the rest is parsed by the default rule.
			if (span.Length == 2)
			{
				DateTime ldt;
				if (!TryDateTime(span[0], "dd/MMM/yyyy':'HH:mm:ss", out ldt))
					if (!TryDateTime(span[0], "d/MMM/yyyy':'HH:mm:ss", out ldt))
						return Issues.AddIssue("DateTime", span[0], line);
				current.DateTime = ldt;
				current.TimeOffset = LoaderSupport.GetTimeZone(span[1]);
			}
			else if (span.Length == 6)
			{
				int i = sdt.LastIndexOf(' ');
				string ldt = sdt.Substring(0, i);
				string tz = sdt.Substring(i + 1);

				DateTime edt;
				if (!TryDateTime(ldt, out edt))
					return Issues.AddIssue("DateTime", ldt, line);
				current.DateTime = edt;
				current.TimeOffset = LoaderSupport.GetTimeZone(tz);
			}
			else return Issues.AddIssue("DateTime", sdt, line);

			// Parse request
			int indexOfStartRequest = srr.IndexOf(" \"", StringComparison.Ordinal);
			int indexOfEndRequest = srr.IndexOf("\" ", indexOfStartRequest + 1, StringComparison.Ordinal);
			string[] extra = null;

			// The closing quote sits three characters after the start only when exactly one
			// character is quoted. In ` "-" 200 0` the start is 0 and the end is 3, and status and
			// size follow it.
			if (indexOfEndRequest == indexOfStartRequest + 3)
			{
				// Invalid request "-"
				current.HttpMethod = "";
				current.Site = WebAddress.Invalid;
				current.HttpVersion = "";

				span = srr.Substring(indexOfEndRequest + 2).Split(' ');
				span = LoaderSupport.RemoveBlanks(span);

				string sc = span[0];
				int code = 0;
				// "-" stands for zero in both status and size.
				if (sc != "-" && !int.TryParse(sc, out code))
					return Issues.AddIssue("Status code", sc, line);
				current.StatusCode = code;

				string sk = span[1];
				long bytesSent = 0;
				if (sk != "-" && !long.TryParse(sk, out bytesSent))
					return Issues.AddIssue("Size", sk, line);
				current.Size = bytesSent;
			}
			else if (indexOfStartRequest != -1 && indexOfEndRequest != -1)
			{
				// Request "METHOD URL HTTP/VERSION"
				string request = srr.Substring(indexOfStartRequest + 2, indexOfEndRequest - indexOfStartRequest - 2);
				string extraData = srr.Substring(indexOfEndRequest + 2);
				span = request.Split(new char[] { ' ' }, 3);

				if (span.Length == 1)
				{
					// "-"
					current.HttpMethod = "";
					current.Site = WebAddress.Parse(span[0]);
					current.HttpVersion = "";
				}
				else if (span.Length == 2)
				{
					// "METHOD URL"
					current.HttpMethod = span[0];
					current.Site = WebAddress.Parse(span[1]);
					current.HttpVersion = "";
				}
				else if (line.EndsWith("]", StringComparison.Ordinal))
				{
					// "METHOD URL HTTP/VERSION ]"
					current.HttpMethod = span[0];
					current.Site = WebAddress.Parse(span[1]);
					current.HttpVersion = "";
					span = extra = span[2].Split(' ');
				}
				else if (span.Length == 3)
				{
					// "METHOD URL HTTP/VERSION"
					current.HttpMethod = span[0];
					current.Site = WebAddress.Parse(span[1]);
					current.HttpVersion = span[2].TrimEnd('"');
				}

				if (extra == null)
				{
					// The fields after the request are split on spaces, with double quotes
					// grouping, so a quoted user agent stays one field. Status, size, referrer,
					// user agent and cache status are then read by position.
					span = LoaderSupport.ExtractQualified(extraData, " ", '"');
					span = LoaderSupport.RemoveBlanks(span);
				}

				string s = span[0];
				int c = 0;
				if (s != "-" && !int.TryParse(s, out c))
					return Issues.AddIssue("Status code", s, line);
				current.StatusCode = c;

				s = span[1];
				long b = 0;
				if (s != "-" && !long.TryParse(s, out b))
					return Issues.AddIssue("Size", s, line);
				current.Size = b;

				// A referrer that WebAddress.Parse rejects with an exception becomes Invalid
				// instead of failing the line.
				try { current.Referrer = (span.Length > 2) ? WebAddress.Parse(span[2]) : WebAddress.Invalid; }
				catch { current.Referrer = WebAddress.Invalid; }

				current.UserAgent = (span.Length > 3) ? span[3] : "";
				current.CacheStatus = (span.Length > 4) ? span[4] : "";
			}
			else if (indexOfStartRequest != -1 && indexOfEndRequest == -1)
			{
				// Request "[METHOD URL HTTP/VERSION"
				string[] request = srr.Trim(' ', '"').Split(' ');

				// With no closing quote, the trimmed remainder is read as method, URL and version,
				// and status and size are set to zero.
				current.HttpMethod = (request.Length >= 1) ? request[0] : "";
				current.Site = WebAddress.Parse((request.Length >= 2) ? request[1] : "invalid:");
				current.HttpVersion = (request.Length >= 3) ? request[2] : "";

				current.StatusCode = 0;
				current.Size = 0;
			}
			else
			{
				// With no quoted request, the remainder is read as URL, status and size, while
				// method and version are marked "-" with info notes.
				span = srr.Trim().Split(' ');
				span = LoaderSupport.RemoveBlanks(span);

				Issues.AddInfo("HTTP Method not found.", line);
				current.HttpMethod = "-";
				current.Site = WebAddress.Parse(span[0]);
				Issues.AddInfo("HTTP Version not found.", line);
				current.HttpVersion = "-";

				string sc = span[1];
				int code = 0;
				if (sc != "-" && !int.TryParse(sc, out code))
					return Issues.AddIssue("Status code", sc, line);
				current.StatusCode = code;

				sc = span[2];
				long bytesSent = 0;
				if (sc != "-" && !long.TryParse(sc, out bytesSent))
					return Issues.AddIssue("Size", sc, line);
				current.Size = bytesSent;
			}

			return true;
		}
	}
}
