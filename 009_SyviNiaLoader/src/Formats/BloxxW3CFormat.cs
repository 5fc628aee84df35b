/*
 * Reads W3C-style text logs that open with '#' header lines. Detect accepts a stream whose first
 * line begins with "#Version:". Parse fills the single record that Open creates, Current exposes
 * and Close drops. A "#Fields:" header passes its column names to BuildIndex, and data lines then
 * read values by those names through Get. Parse returns false for blank and header lines, and true
 * after a data line fills the record.
 */
using System;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	[FormatInfo("Bloxx", "W3C", "")]
	[FormatSchema(typeof(BloxxW3CSchema))]
	[Serializable]
	public class BloxxW3CFormat : IndexedFormat
	{
		BloxxW3CSchema current;

		public override object Current { get { return current; } }

		public override bool Open()
		{
			current = new BloxxW3CSchema();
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
				// ReadLine gives null on an empty stream, so StartsWith throws, and the catch
				// records the exception and reports no match.
				using (StreamReader reader = new StreamReader(GetStream()))
					return reader.ReadLine().StartsWith("#Version:", StringComparison.Ordinal);
			}
			catch (Exception e)
			{
				Issues.Add(new Issue(e));
				return false;
			}
		}

		protected override bool Parse(string line)
		{
			if (line.Length < 1)
				return false;

			// Parse comments
			if (line[0] == '#')
			{
				if (line.StartsWith("#Fields:", StringComparison.Ordinal))
				{
					// Skipping nine characters drops "#Fields:" and the space after it, so
					// "#Fields: date time" leaves "date time".
					line = line.Substring(9); // Extract fields
					BuildIndex(line.Split(' ')); // Track index
				}
				return false;
			}

			string[] fields = LoaderSupport.ExtractQuotes(line, " ");

			DateTime dateTime;
			// Date and time come from separate columns and are joined with one space to match the
			// format below.
			string src = Get(fields, "date") + " " + Get(fields, "time");
			if (!TryDateTime(src, "yyyy-MM-dd' 'HH:mm:ss", out dateTime))
				return Issues.AddIssue("Date and Time", src, line);
			else current.DateTime = dateTime;

			current.User = Get(fields, "x-user");

			src = Get(fields, "cs-uri");
			WebAddress address;
			// An unparsable URI is kept with an "invalid:" prefix instead of failing the line.
			if (!WebAddress.TryParse(src, out address))
				address = WebAddress.Parse("invalid:" + src);
			current.Site = address;

			TimeSpan timeTaken = TimeSpan.Zero;
			src = Get(fields, "time-taken");
			long value;
			// "-" means no timing, which leaves TimeTaken at zero; digits that still fail to parse
			// also give zero.
			if (src != "-")
			{
				// The dot is removed, so seconds with three decimals such as "1.500" read as 1500 milliseconds.
				src = src.Replace(".", "");
				if (!Int64.TryParse(src, out value))
					value = 0;
				timeTaken = TimeSpan.FromMilliseconds(value);
			}
			current.TimeTaken = timeTaken;

			if (!Int64.TryParse(Get(fields, "bytes"), out value))
				value = 0;
			current.Size = value;

			current.Cached = Get(fields, "cached");
			current.Blocked = Get(fields, "x-blocked");
			current.Group = Get(fields, "x-group");

			string[] category = Get(fields, "x-category").Split(',');
			current.Category = category;

			System.Net.IPAddress clientIP;
			if (!System.Net.IPAddress.TryParse(Get(fields, "c-ip"), out clientIP))
				clientIP = IPHelper.Blank;
			current.ClientIP = clientIP;

			return true;
		}
	}
}
