/*
 * Turns each CSV row from Speedtest-cli into one SpeedTestCsvSchema record, which is reused
 * through Current. Detect recognises the file by its "Server ID," header. Parse skips header lines
 * and any row that does not split into exactly ten comma-separated fields, then converts the
 * columns in order. It stops at the first bad value and logs an issue. Measurements are parsed as
 * invariant-culture doubles and truncated to long.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats {

	/// <summary>A parser for the CSV output of the Speedtest-cli extension</summary>
	[Serializable]
	[FormatInfoAttribute("SpeedTest-Cli", "SpeedTest-Cli csv", "-")]
	[FormatSchema(typeof(SpeedTestCsvSchema))]
	public class SpeedTestCliFormat : IndexedFormat {

		SpeedTestCsvSchema current;

		public SpeedTestCliFormat() {
			/*
				Server ID,Sponsor,Server Name,Timestamp,Distance,Ping,Download,Upload,Share,IP Address
				1535,vis8,Chennai,2016-04-27T19:45:15.242155Z,2363.29735327664,9.972,14904555.24178625,2443372.65693165,,192.168.1.3
			*/
		}
		/// <summary>Gets the current item for the extraction. Extract it.</summary>		
		public override object Current {
			get {
				return current;
			}
		}
		public override bool Open() {
			current = new SpeedTestCsvSchema();
			return base.Open();
		}
		public override void Close() {
			base.Close();
			current = null;
		}
		/// <summary>
		/// Only the first line decides. A null from an empty stream throws on StartsWith, which the
		/// catch turns into an issue and a false result.
		/// </summary>
		public override bool Detect() {
			try {
				using (StreamReader sr = new StreamReader(GetStream())) {
					string line = sr.ReadLine();
					return line.StartsWith("Server ID,", StringComparison.Ordinal);
				}
			} catch (Exception e) {
				Issues.Add(new Issue(e));
				return false;
			}
		}
		protected override bool Parse(string line) {
			if (line.Contains(",") == false) {
				return false;
			}
			// Header rows are skipped, including any repeated later in the file.
			if (line.StartsWith("Server ID,", StringComparison.Ordinal)) {
				return false;
			}

			string[] fields = LoaderSupport.ExtractStrings(line, ",");
			if (fields.Length != 10) {
				return false; //This line doesnt contain the fields we need
			}
			
			long lng = 0;
			if (long.TryParse(fields[0], out lng) == false) {
				return Issues.AddIssue("Server ID", fields[0], OriginalLogLine);
			}
			current.ID = lng;
			current.Sponsor = fields[1];
			current.ServerHostname = fields[2];

			// The timestamp must be ISO 8601, e.g. "2016-04-27T19:45:15.242155Z".
			DateTime dt = DateTime.MinValue;
			if (LoaderSupport.TryISO8601DateTime(fields[3], out dt) == false) {
				return Issues.AddIssue("Timestamp", fields[3], line);
			}
			current.DateTime = dt;

			double dbl = 0;
			// InvariantCulture makes "." the decimal point whatever the machine's locale is.
			if (double.TryParse(fields[4], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dbl) == false) {
				return Issues.AddIssue("Distance", fields[4], OriginalLogLine);
			}
			// The cast truncates toward zero, e.g. distance 2363.29735327664 becomes 2363 and
			// download 14904555.24178625 becomes 14904555.
			current.Distance = (long)dbl;

			dbl = 0;
			if (double.TryParse(fields[5], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dbl) == false) {
				return Issues.AddIssue("Ping", fields[5], OriginalLogLine);
			}
			current.Ping = (long)dbl;

			dbl = 0;
			if (double.TryParse(fields[6], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dbl) == false) {
				return Issues.AddIssue("Download", fields[6], OriginalLogLine);
			}
			current.Download = (long)dbl;

			dbl = 0;
			if (double.TryParse(fields[7], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dbl) == false) {
				return Issues.AddIssue("Upload", fields[7], OriginalLogLine);
			}
			current.Upload = (long)dbl;

			current.Share = fields[8];
			
			IPAddress ip;
			// A failure here returns after earlier columns have already been written into current.
			if (IPAddress.TryParse(fields[9], out ip) == false) {
				return Issues.AddIssue("IP Address", fields[9], line);
			}
			current.IPAddress = ip;
			
			return true; //This line is valid
		}
	}
}
