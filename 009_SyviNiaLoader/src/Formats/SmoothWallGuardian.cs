/*
 * Reads SmoothWall Guardian 5 logs whose lines split on commas, through
 * LoaderSupport.ExtractQuotes, into exactly 14 fields. Detect skips leading blank and # lines and
 * judges only the first remaining line. Parse builds a fresh SmoothWallGuardianSchema for each
 * line with the right field count, and Current returns it; Current is null before the first such
 * line.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Net;

using SyviNia.Library;
using Schema = SyviNia.Loader.Formats.Schemas.SmoothWallGuardianSchema;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// SmoothWall Guardian 5 log format
	/// </summary>
	[FormatInfo("SmoothWall", "SmoothWall Guardian 5", "5")]
	public class SmoothWallGuardian : TextFormat
	{
		Schema current;

		protected override bool Parse(string line)
		{
			string[] fields = LoaderSupport.ExtractQuotes(line, ",");

			// A line with 13 or 15 fields is reported before any record is built, so Current still
			// holds the previous line's record.
			if (fields.Length != 14)
				return Issues.AddFieldCountIssue(14, fields.Length, line);

			// A new object for each line means records handed out earlier are not overwritten by
			// later lines.
			current = new Schema();

			DateTime dt;
			// Fields in order: time, user, client IP, URL, message, method, size, score, category,
			// filter ID, result code, MIME type, client host, filter group.
			if (!TryDateTime(fields[0], out dt))
				return Issues.AddIssue("DateTime", fields[0], line);
			current.DateTime = dt;

			current.User = fields[1];

			IPAddress address;
			if (!IPAddress.TryParse(fields[2], out address))
				return Issues.AddIssue("Client IP", fields[2], line);

			current.ClientAddress = address;
			current.Site = WebAddress.Parse(fields[3]);
			current.Message = fields[4];
			current.Method = fields[5];
			
			long number;
			// Size is parsed as a long, while score, filter ID and result code must fit an int.
			if (!long.TryParse(fields[6], out number))
				return Issues.AddIssue("Size", fields[6], line);
			current.Size = number;

			int integer;
			if (!int.TryParse(fields[7], out integer))
				return Issues.AddIssue("Score", fields[7], line);
			current.Score = integer;

			current.Category = fields[8];

			if (!int.TryParse(fields[9], out integer))
				return Issues.AddIssue("Filter ID", fields[9], line);
			current.FilterID = integer;

			if (!int.TryParse(fields[10], out integer))
				return Issues.AddIssue("Result Code", fields[10], line);
			current.ResultCode = integer;

			current.MimeType = fields[11];
			current.ClientHost = fields[12];
			current.FilterGroup = fields[13];

			return true;

		}

		/// <summary>
		/// detects the smoothwall guardian log format
		/// first line must have 14 fields
		/// </summary>
		public override bool Detect()
		{
			try
			{
				Stream s = LoaderSupport.GetStream(ConnectionString);

				using (StreamReader reader = new StreamReader(s))
				{
					// Leading empty lines and lines starting with # are skipped before the field
					// count is checked.
					string line = reader.ReadLine();

					//eliminate comments, whitespaces lines
					while (line == "" || line[0] == '#')
						line = reader.ReadLine();

					string[] fields = LoaderSupport.ExtractQuotes(line, ",");

					if (fields.Length == 14)
						return true;
					else
						return false;
				}
			}
			catch (Exception e)
			{
				Issues.Add(new Issue(e));
				return false;
			}
		}

		public override object Current
		{
			get { return current; }
		}
	}
}
