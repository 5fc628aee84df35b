/*
 * Reads WebWasher anti-virus logs into a reused WebWasherAntiVirusSchema. Detect looks for both
 * "virus_name" and "file_name" in the first line. Parse handles two line layouts: eight fields
 * with source IP and user, or a shorter one without them, where an ID is taken from the URL path.
 */
using System;
using System.Windows.Forms;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

#region Format
namespace SyviNia.Loader.Formats
{
	#region WebWasherAntiVirus
	[Serializable]
	[FormatInfo("WebWasher", "AntiVirus", "5.3.0")]
	[FormatSchema(typeof(WebWasherAntiVirusSchema))]
	public class WebWasherAntiVirus : TextFormat
	{
		#region Local Variables
		private WebWasherAntiVirusSchema current;
		#endregion

		#region Constructors
		public WebWasherAntiVirus() : base()
		{
		}
		#endregion

		#region Format Functions
		public override object Current { get { return current; } }
		
		public override bool Open()
		{
            current = new WebWasherAntiVirusSchema();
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
				using (System.IO.StreamReader sr = new System.IO.StreamReader(GetStream()))
                {
                    string line = sr.ReadLine();
                    return line.Contains("virus_name") && line.Contains("file_name");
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
			// Only lines opening with '[' are data. The bracketed first field is split at its
			// first ':' into a date, parsed with UserDateTimeFormat, and a time of day.
			if (!line.StartsWith("[", StringComparison.Ordinal)) return false;
			string[] parts = LoaderSupport.ExtractQuotes(line, " ");
			DateTime dt;

			string[] dts = parts[0].Trim(new[] {'[', ']'}).Split(new[] {':'}, 2);
			if (!LoaderSupport.TryDateTime(dts[0], UserDateTimeFormat, out dt))
				return Issues.AddIssue("Date", dts[0], line);
			TimeSpan ts;
			if (!TimeSpan.TryParse(dts[1], out ts))
				return Issues.AddIssue("Time", dts[1], line);
			current.DateTime = dt + ts;
			if (parts.Length == 8)
			{
				IPAddress ip;
				if (!IPAddress.TryParse(parts[2], out ip))
					return Issues.AddIssue("SourceIP", parts[2], line);
				current.SourceIP = ip;
				current.User = parts[3];
				current.VirusName = parts[4];

				WebAddress wa;
                WebAddress.TryParse(parts[5].Trim(new[] {'"'}), out wa);
				current.Site = wa;

				string[] wparts = parts[5].Trim(new[] {'"'}).Split(new[] {'/'}, StringSplitOptions.RemoveEmptyEntries);
				current.FileName = wparts[wparts.Length - 1];
				current.ID = "";
				current.MediaType = parts[6];
				current.InfectedStatus = parts[7];
			}
			else
			{
				// Other layout: 2 virus, 3 URL, 4 media type, 5 status. The URL is split into at
				// most four '/' pieces; the third becomes ID and the fourth, with any remaining
				// slashes, becomes FileName. User and SourceIP get blank defaults.
				current.VirusName = parts[2];

                WebAddress wa;
				WebAddress.TryParse(parts[3].Trim(new[] { '"' }), out wa);
				current.Site = wa;

                string[] wparts = parts[3].Split(new[] {'/'}, 4, StringSplitOptions.RemoveEmptyEntries);
				current.ID = wparts[2];
				current.FileName = wparts[3];
				current.MediaType = parts[4];
				current.InfectedStatus = parts[5];
				
				current.User = "";
				current.SourceIP = IPAddress.Any;
			}
		
			// Neither layout reads a size field, so Size is always 0.
			current.Size = 0;
			return true;
		}
		#endregion
	}
	#endregion
}
#endregion
