/*
 * Parses two kinds of line, creating a fresh schema object for each. A line containing ": " is a
 * key entry split into message and keys; any other line is a site entry of date, time, user and
 * site. lastDateTime carries the time of the latest site line across calls, and key entries take
 * that time. Open resets it, so key lines before any site line get DateTime.MinValue. Detect
 * parses only the first line.
 */
using System;
using System.IO;

using SyviNia.Library;
using SyviNia.Loader;
using SyviNia.Loader.Formats;
using SyviNia.Loader.Formats.Schemas;

//http://support.microsoft.com/kb/223222
namespace SyviNia.Loader.Formats
{
	[FormatInfo("spIE", "spIE Log Format", "-")]
	[FormatSchema(typeof(Schemas.SpIEKeyLogFormatSchema))]
	[FormatSchema(typeof(Schemas.SpIESiteLogFormatSchema))]
	[Serializable]
	public class spIELogFormat : TextFormat
	{
		/// <summary>
		/// Holds either schema type, depending on the kind of the last parsed line.
		/// </summary>
		private BaseSchema current;
		private DateTime lastDateTime;

		public spIELogFormat()
		{
		}

		public override object Current
		{
			get { return current; }
		}

		public override bool Open()
		{
			lastDateTime = DateTime.MinValue;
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
				using (StreamReader sr = new StreamReader(GetStream()))
				{
					return Parse(sr.ReadLine());
				}
			}
			catch (Exception ex)
			{
				Issues.Add(new Issue(ex));
				return false;
			}
		}

		protected override bool Parse(string line)
		{
			//-------------------Key Log--------------------------
			if (line.IndexOf(": ", StringComparison.Ordinal) != -1)
			{
				current = new SpIEKeyLogFormatSchema();
				// "Typed: hello" gives Message "Typed" and Keys "hello". Only the first ": "
				// splits, so later ones stay in Keys.
				return ParseKey(line, (Schemas.SpIEKeyLogFormatSchema)current);
			}
			//-------------------Site Log---------------------------
			current = new SpIESiteLogFormatSchema();
			return ParseSite(line, (Schemas.SpIESiteLogFormatSchema)current);
		}

		private bool ParseKey(string line, SpIEKeyLogFormatSchema current)
		{
			int pos = line.IndexOf(": ", StringComparison.Ordinal);
			current.DateTime = lastDateTime;
			current.Message = line.Substring(0, pos);
			current.Keys = line.Substring(pos + 2);
			return true;
		}

		private bool ParseSite(string line, SpIESiteLogFormatSchema current)
		{
			// Exactly four single-space-separated fields are required; a double space or a space
			// inside the site adds fields and raises a count issue.
			string[] fields = line.Split(' ');
			if (fields.Length != 4)
			{
				return Issues.AddFieldCountIssue(4, fields.Length, line);
			}
			//Date/Time
			DateTime now;
			string dt = fields[0] + " " + fields[1];
			if (!TryDateTime(dt, "yyyy/MM/dd HH:mm:ss", out now))
			{
				return Issues.AddIssue("DateTime", dt, line);
			}
			current.DateTime = now;
			// Remembered so later key lines inherit this time.
			lastDateTime = current.DateTime;
			//Username
			current.User = fields[2];
			//Site
			current.Site = WebAddress.Parse(fields[3]);
		
			current.Size = 0;
			return true;
		}
	}
}
