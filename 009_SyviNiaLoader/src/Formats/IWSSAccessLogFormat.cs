/*
 * Reads an IWSS access log in which each record is a block of tab-separated "Name:\tvalue" lines
 * closed by a dashed separator line. Open resets the record state. Parse then fills the shared
 * current schema one line at a time and returns true only on a separator, when the record is
 * complete and its Site has been built from Method, Domain and Path. A separator that also carries
 * "Date:" ends the record and holds its date for the next record, which the next Parse call
 * applies. Close clears the state, so Open must run before Parse.
 */
using System;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
	[Serializable]

	[FormatInfo("Trend Micro", "IWSS Access Log", "-")]
	[FormatSchema(typeof(Schemas.IWSSAccessLogSchema))]

	public class IWSSAccessLogFormat : TextFormat
	{
		public IWSSAccessLogFormat()
		{ }

		/// <summary>
		/// Record being filled: created in Open, blanked by FillEmpty at the start of each record
		/// and exposed through Current.
		/// </summary>
		protected Schemas.IWSSAccessLogSchema current;

		/// <summary>
		/// Method that gets the current object as shown by the reader for use in the property grid
		/// </summary>
		public override object Current {
			get {
				return current;
			}
		}

		public override bool Open()
		{
			SiteDomain = "";
			SitePath = "";
			newDateTime = "";
			newRecord = true;

			current = new Schemas.IWSSAccessLogSchema();

			return base.Open();
		}

		public override void Close()
		{
			base.Close();
			SiteDomain = "";
			SitePath = "";
			newDateTime = "";
			current = null;
		}


		public override bool Detect()
		{
			try {
				// Only the first two dot-separated parts of the file name are checked, so
				// "access.log" and "access.log.1" both match, while "access" has one part and
				// fails.
				string[] s = System.IO.Path.GetFileName(ConnectionString).Split('.');
				if (s.Length < 2) {
					return false;
				}
				return (s[0] == "access" && s[1] == "log");
			}
			catch(Exception e) {
				Issues.Add(new Issue(e));
				return false;
			}
		}

		/// <summary>
		/// Set by each separator so the next line starts a fresh record. Domain and Path are held
		/// apart because Site can only be built once Method is also known.
		/// </summary>
		private bool newRecord;
		private string newDateTime;
		private string SiteDomain;
		private string SitePath;
		protected override bool Parse(string line)
		{
			if (newRecord) {
				current.FillEmpty();
				newRecord = false;
				SiteDomain = "";
				SitePath = "";
			}

			// A date carried on the previous separator line belongs to this new record. It is
			// cleared before parsing, so a bad value is reported once and not retried.
			if (newDateTime != "") {
				DateTime d;
				string heldDateTime = newDateTime;
				newDateTime = "";
				if (!TryDateTime(heldDateTime, "M/d/yy h:mm:ss tt", out d)) {
					return Issues.AddIssue("DateTime", heldDateTime, line);
				}
				current.DateTime = d;
			}

			// Splitting with a limit of 2 keeps any further tabs inside the value.
			string[] f = line.Split(new char[] {'\t'}, 2);
			if (f[0] == "----------------------------------") {
				newRecord = true;
				current.Site = WebAddress.Parse(current.Method + "://" + SiteDomain + "/" + SitePath);
				// WRITE OUT
				return true;
			}
			if (f[0] == "----------------------------------Date:" && f.Length == 2) {
				newDateTime = f[1];
				newRecord = true;
				current.Site = WebAddress.Parse(current.Method + "://" + SiteDomain + "/" + SitePath);
				// WRITE OUT
				return true;
			}

			// Every other line must be a name and a value, and a line with no tab gives one part
			// and is reported.
			if (f.Length != 2) {
				return Issues.AddFieldCountIssue(2, f.Length, line);
			}

			switch (f[0]) {
				case "Date:":
					{
						DateTime d;
						if (!TryDateTime(f[1], "M/d/yy h:mm:ss tt", out d)) {
							return Issues.AddIssue("DateTime", f[1], line);
						}
						current.DateTime = d;
						break;
					}
				case "Method:":
					{
						current.Method = f[1];
						break;
					}
				case "Server:":
					{
						current.Server = f[1];
						break;
					}
				case "User:":
					{
						current.User = f[1];
						break;
					}
				case "ClientIP:":
					{
						// "" or "-" means no address and becomes IPAddress.Any instead of an
						// issue.
						if (f[1] == "" || f[1] == "-") {
							current.ClientIP = System.Net.IPAddress.Any;
						}
						else {
							System.Net.IPAddress i;
							if (!System.Net.IPAddress.TryParse(f[1], out i)) {
								return Issues.AddIssue("Client IP", f[1], line);
							}
							current.ClientIP = i;
						}
						break;
					}
				case "ServerIP:":
					{
						if (f[1] == "" || f[1] == "-") {
							current.ServerIP = System.Net.IPAddress.Any;
						}
						else {
							System.Net.IPAddress i;
							if (!System.Net.IPAddress.TryParse(f[1], out i)) {
								return Issues.AddIssue("Server IP", f[1], line);
							}
							current.ServerIP = i;
						}
						break;
					}
				case "Domain:":
					{
						SiteDomain = f[1];
						break;
					}
				case "Content-Type:":
					{
						current.ContentType = f[1];
						break;
					}
				case "Content-Length:":
					{
						long l;
						if (!long.TryParse(f[1], out l)) {
							return Issues.AddIssue("Size", f[1], line);
						}
						current.Size = l;
						break;
					}
				case "Path:":
					{
						SitePath = f[1];
						break;
					}
				case "Operation:":
					{
						current.Operation = f[1];
						break;
					}

				case "Category:":
					{
						int i;
						if (!int.TryParse(f[1], out i)) {
							return Issues.AddIssue("Category", f[1], line);
						}
						current.Category = i;
						break;
					}

				case "CategoryType:":
					{
						int i;
						if (!int.TryParse(f[1], out i)) {
							return Issues.AddIssue("CategoryType", f[1], line);
						}
						current.CategoryType = i;
						break;
					}

				// Unknown names are logged only as information; the line is dropped and the record
				// continues.
				default:
					{
						Issues.AddInfo("Incorrect log line, unexpected field name " + f[0], line);
						return false;
					}
			}
			return false;
		}
	}
}
