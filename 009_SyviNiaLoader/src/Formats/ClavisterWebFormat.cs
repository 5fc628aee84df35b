/*
 * Reads comma-separated firewall web log lines into one ClavisterWebSchema that Open creates and
 * every successful Parse overwrites, so Current holds only the record of the last parsed line.
 * Detect accepts the stream only when its first line begins with the date,time,description header,
 * and Parse skips that same header when it meets it. Each data line is split into date, time and a
 * key/value tail; the tail is normalised before exactly six values are mapped onto the schema.
 */
using System;
using System.IO;

using SyviNia.Library;
using SyviNia.Loader;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable]
	[FormatInfo("Clavister", "Clavister Firewall Web csv", "-")]
	[FormatSchema(typeof(ClavisterWebSchema))]
    public class ClavisterWebFormat : TextFormat
	{
		protected ClavisterWebSchema current;
		
		public ClavisterWebFormat()
		{

		}

		public override object Current
		{
			get { return current; }
		}

		public override bool Open()
		{
			current = new ClavisterWebSchema();
            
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
					string line = sr.ReadLine();
					// An empty stream makes ReadLine return null; the resulting exception is
					// recorded as an issue and detection fails.
					return line.StartsWith("date,time,description", StringComparison.Ordinal);
				}
			}
			catch (Exception ex)
			{
				this.Issues.Add(new Issue(ex));
				return false;
			}
		}

		
		protected override bool Parse(string line)
		{
			try
			{
				if (line.StartsWith("date,time,description", StringComparison.Ordinal))
					return false;

				// Limiting the split to three pieces keeps any commas inside the tail in
				// fields[2]; fewer pieces is reported as a field-count issue.
				string[] fields = line.Split(new char[] { ',' }, 3);
				if (fields.Length != 3)
					return this.Issues.AddFieldCountIssue(3, fields.Length, line);

				DateTime date;
				if (!TryDateTime(fields[0] + " " + fields[1], "yyyy-MM-dd HH:mm:ss", out date))
					return this.Issues.AddIssue("Date/Time", fields[0] + " " + fields[1], line);

				current.DateTime = date;

				// fix any mistakes in the log
				string lastField = fields[2].Replace('\'', '"');
				lastField = lastField.Trim('"');

				// After the quote swap and trim the tail should hold four double quotes; otherwise
				// a quote is inserted before ' categories=' to close the value ahead of it before
				// extraction.
				if (LoaderSupport.Count(lastField, '"') != 4)
					lastField = lastField.Replace(" categories=", "\" categories=");

				string[] metaFields = LoaderSupport.ExtractKeyValues(lastField, " ");
				if (metaFields.Length != 6)
					return this.Issues.AddFieldCountIssue(6, metaFields.Length, line);

				current.Site = WebAddress.Parse(metaFields[0].Trim());

				current.Categories = metaFields[1].Split(';');
System.Net.IPAddress ip;
				// A host that does not parse leaves ip null, since IPAddress.TryParse sets its out
				// value to null on failure.
				System.Net.IPAddress.TryParse(metaFields[2], out ip);
				current.Host = ip;
				// Audit is true for any value except "off", and Override for any value except
				// "no".
				current.Audit = metaFields[3] != "off";
				current.Override = metaFields[4] != "no";
				current.Algname = metaFields[5];


				// No size or user is read from this format, so both are fixed at zero and empty.
				current.Size = 0;
				current.User = "";
				return true;
			}
			catch (Exception ex)
			{
				this.Issues.Add(new Issue(ex, line));
				return false;
			}

		}


	}
}
