/*
 * Reads a comma-separated XenApp session log whose first line is a 'ClientUsername,' header into
 * one reused XenaAppSessionLogSchema that Open creates and Close drops. Parse records the header's
 * column names with SetW3CHeaderFields and hands data lines to the W3Format base. Convert fills
 * the schema by column name through this[...].
 */
using System;
using System.IO;
using System.Net;

using SyviNia.Library;
using SyviNia.Loader;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable]
	[FormatInfo("Citrix", "Citrix XenApp Session Log")]
	[FormatSchema(typeof(XenaAppSessionLogSchema))]
    public class XenAppFormat : W3Format
	{
		XenaAppSessionLogSchema current;

		public XenAppFormat()
		{

		}

		public override object Current
		{
			get { return current; }
		}



		public override bool Open()
		{
			current = new XenaAppSessionLogSchema();
			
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
					return line.StartsWith("ClientUsername,", StringComparison.Ordinal);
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
			// Empty lines are skipped.
			if (line == "")
				return false;

			// The comma separator is set before any line reaches the base parser.
			this.Separator = ",";

			if (line.StartsWith("ClientUsername,", StringComparison.Ordinal))
			{
				SetW3CHeaderFields(LoaderSupport.ExtractStrings(line, ","));
				return false;
			}
			else if (this.W3HeaderFields == null || this.W3HeaderFields.Length < 3)
			{
				return this.Issues.AddFatal("The header line is missing from the log file.");
			}
			return base.Parse(line);
		}

		protected override bool Convert(string line)
		{

			current.User = this["ClientUsername"];
			current.ClientName = this["ClientName"];

			IPAddress ip;
			// A client address that does not parse rejects the line with a Source IP issue.
			if (!IPAddress.TryParse(this["ClientIPAddress"], out ip))
				return this.Issues.AddIssue("Source IP", this["ClientIPAddress"], line);
			current.Source = ip;

			current.ClientSession = this["ClientSession"];


			DateTime date;
			// The SessionDate and SessionTime columns are joined with a space and read with the
			// format's TryDateTime.
			if (!TryDateTime(this["SessionDate"] + " " + this["SessionTime"], out date))
				return this.Issues.AddIssue("Date/Time", this["SessionDate"] + " " + this["SessionTime"], this.OriginalLogLine);

			current.DateTime = date;
			// Leading backslashes are removed from the server name, so '\\NAME' becomes 'NAME'.
			current.ADServerName = this["ADServerName"].TrimStart('\\');
			current.TSServerName = this["TSServerName"];

			return true;
		}
	}
}
