/*
 * Parses Secure Computing SmartFilter web log lines into a single SecureComputingSmartFilterSchema
 * that Open creates and every Parse call overwrites. Each line is split into space-separated
 * fields. The combined date/time field and the quoted request field are then split further, and
 * the extra pieces are inserted so that later fields keep fixed positions. When version or
 * referrer are missing, defaults are inserted before status, user, action, categories and site are
 * read.
 */
using System;
using System.Net;

using SyviNia.Loader.Formats.Schemas;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// Secure Computing SmartFilter log format.
	/// </summary>
	[Serializable, FormatInfo("Secure Computing", "SmartFilter", "-"), FormatSchema(typeof(SecureComputingSmartFilterSchema))]
	public class SecureComputingSmartFilterFormat : TextFormat
	{
		public SecureComputingSmartFilterFormat() {}

		public override object Current
		{
			get { return current; }
		}

		public override bool Open()
		{
			current = new SecureComputingSmartFilterSchema();
			return base.Open();
		}

		public override void Close()
		{
			base.Close();
			current = null;
		}

        private string Snip(char target, ref string line)
        {
            int index = line.IndexOf(target);
            // If the target character is absent, IndexOf returns -1 and Substring throws.
            string field = line.Substring(0, index);
            line = line.Substring(index + 1);
            return field;
        }

		protected override bool Parse(string line)
		{
			// Each pair of spaces is replaced once, so three spaces become two and four become
			// two.
			line = line.Replace("  ", " ");
			var fields = LoaderSupport.ÜberExtract(line, " ");

            string[] timeFields = fields[3].Split(new char[] { ' ' });
            // If field 3 contains no space, timeFields[1] throws.
            fields[3] = timeFields[0];
            fields = LoaderSupport.InsertAField(fields, 4, timeFields[1]);

			// The field is split at the first colon only, so "05/Jan/2009:10:20:30" gives
			// "05/Jan/2009" and "10:20:30".
			var dateTimeSplit = fields[3].Split(new char[] { ':' }, 2);
			if (dateTimeSplit.Length != 2)
				return false;

			string date = dateTimeSplit[0];
			string time = dateTimeSplit[1];

			DateTime tryDateTime;
			TimeSpan tryTimeSpan;
			if (!LoaderSupport.TryDateTime(date, UserDateTimeFormat, "dd/MMM/yyyy", out tryDateTime))
				return Issues.AddIssue("Date", date, line);
			if (!TimeSpan.TryParse(time, out tryTimeSpan))
				return Issues.AddIssue("Time", time, line);

			current.DateTime = tryDateTime + tryTimeSpan;

            string[] firstLine = fields[5].Split(new char[] { ' ' });
            if (firstLine.Length < 2)
                return Issues.AddIssue("Request", fields[5], line);
            // The request field holds the method and the URL, plus an optional version; the URL
            // goes to index 6.
            fields[5] = firstLine[0];
            fields = LoaderSupport.InsertAField(fields, 6, firstLine[1]);

            if (firstLine.Length == 3)
            {
                fields = LoaderSupport.InsertAField(fields, 7, firstLine[2]);
            }
            // This means there was no specified protocol, and apparently no referrer - so both are '-'
            else if (firstLine.Length == 2 && fields[7].StartsWith("HTTP", StringComparison.Ordinal) == false)
            {
                // With no version and field 7 not starting with "HTTP", "HTTP/1.0" is inserted at
                // 7 and "-" at 9, which moves the status code to 8.
                fields = LoaderSupport.InsertAField(fields, 7, "HTTP/1.0");
                fields = LoaderSupport.InsertAField(fields, 9, "-");
            }

			current.ClientHost = fields[0];

			int statusCode;
			if (!int.TryParse(fields[8], out statusCode))
				return Issues.AddIssue("StatusCode", fields[8], line);
			current.StatusCode = statusCode;
			current.User = fields[2];
			current.Action = fields[10];

			// Categories are comma-separated, and each one is trimmed of spaces and double quotes.
			current.Categories = LoaderSupport.Trim(fields[11].Split(new char[] { ',' }), new char[] { ' ', '"' });

			current.HttpMethod = fields[5].Trim(new char[] { '"' });
			current.HttpVersion = fields[7].Trim(new char[] { '"' });

			WebAddress tryAddress;

			// if this fails, the site was probably '-', so do it again and add the hack of invalid
			if (!WebAddress.TryParse(fields[6], out tryAddress) && !WebAddress.TryParse("invalid:" + fields[6], out tryAddress))
				return Issues.AddIssue("Site", fields[6], line);

			current.Site = tryAddress;

			return true;
		}

		private SecureComputingSmartFilterSchema current;
	}
}
