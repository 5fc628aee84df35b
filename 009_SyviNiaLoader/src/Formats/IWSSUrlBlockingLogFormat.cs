/*
 * Reads an IWSS URL blocking log made of tab-separated "Name:\tvalue" blocks closed by a dashed
 * separator, where the URL value may run on over the following lines. SiteWasLastField records
 * whether the last field was Url. While it is set, blank lines append "%0A" to Site and lines that
 * are not a known field are appended to it. A separator carrying "Date:" ends the record and holds
 * its date for the next Parse call, and Parse returns true only on separators.
 */
using System;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
 	[Serializable]

	[FormatInfo("Trend Micro", "IWSS URL Blocking Log", "-")]
	[FormatSchema(typeof(Schemas.IWSSUrlBlockingLogSchema))]
	public class IWSSUrlBlockingLogFormat : TextFormat
	{
		public IWSSUrlBlockingLogFormat()
		{ }

		protected Schemas.IWSSUrlBlockingLogSchema current;
		/// <summary>
		/// Method of the most recent block that had one. It is not cleared at record boundaries,
		/// and Url falls back to "http" until some Method has been seen.
		/// </summary>
		private string lastKnownMethod;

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
			newRecord = true;
			newDateTime = "";
			SiteWasLastField = false;
			current = new Schemas.IWSSUrlBlockingLogSchema();

			return base.Open();
		}

		public override void Close()
		{
			base.Close();
			newDateTime = "";
			current = null;
		}

		public override bool Detect()
		{
			try {
				string[] s = System.IO.Path.GetFileName(ConnectionString).Split('.');
				if (s.Length < 2) {
					return false;
				}
				return (s[0] == "url_blocking" && s[1] == "log");
			}
			catch(Exception e) {
				Issues.Add(new Issue(e));
				return false;
			}
		}




		private bool newRecord;
		private string newDateTime;
		private bool SiteWasLastField;
		protected override bool Parse(string line)
		{
			// Blank lines are handled before the record reset, so they never start a record or
			// touch the held date.
			if (line.Length < 1) {
				//New line
				if (SiteWasLastField) {
					current.Site = WebAddress.Parse(current.Site.ToString() + "%0A");
				}
				return false;
			}

			if (newRecord) {
				current.FillEmpty();
				newRecord = false;
			}

			// The held date is cleared on both paths, so a bad value is reported once.
			if (newDateTime != "") {
				DateTime d;
				if (!TryDateTime(newDateTime, "M/d/yy h:mm:ss tt", out d)) {
					string badDateTime = newDateTime;
					newDateTime = "";
					return Issues.AddIssue("DateTime", badDateTime, line);
				}
				current.DateTime = d;
				newDateTime = "";
			}

			string[] f = line.Split(new char[] {'\t'}, 2);
			if (f[0] == "----------------------------------") {
				newRecord = true;
				return true;
			}
			if (f[0] == "----------------------------------Date:" && f.Length == 2) {
				newDateTime = f[1];
				newRecord = true;
				return true;
			}

			// A line with no tab is either a continuation of a URL, joined directly to Site, or a
			// malformed field.
			if (f.Length != 2) {
				if (SiteWasLastField) {
					current.Site = WebAddress.Parse(current.Site.ToString() + line);
					return false;
				}
				else {
					return Issues.AddFieldCountIssue(2, f.Length, line);
				}
			}

			switch (f[0]) {
				case "Date:":
					{
						DateTime d;
						if (!TryDateTime(f[1], "M/d/yy h:mm:ss tt", out d)) {
							return Issues.AddIssue("DateTime", f[1], line);
						}
						current.DateTime = d;
						SiteWasLastField = false;
						break;
					}

				case "Method:":
					{
						lastKnownMethod = f[1];
						current.Method = f[1];
						SiteWasLastField = false;
						break;
					}

				case "Url:":
					{
						// A Url of "" or "-" leaves Site as FillEmpty set it but still marks Site
						// as the last field, so following lines can extend it.
						if (f[1] != "" && f[1] != "-") {
							current.Site = WebAddress.Parse((lastKnownMethod == null ? "http" : lastKnownMethod) + "://" + f[1]);
						}
						SiteWasLastField = true;
						break;
					}

				case "Rule:":
					{
						current.Rule = f[1];
						SiteWasLastField = false;
						break;
					}

				case "Opp_id:":
					{
						current.OppId = f[1];
						SiteWasLastField = false;
						break;
					}

				case "User_id:":
					{
						current.User = f[1];
						SiteWasLastField = false;
						break;
					}

				case "Scan_type:":
					{
						current.ScanType = f[1];
						SiteWasLastField = false;
						break;
					}

				case "Content category:":
					{
						current.ContentCategory = f[1];
						SiteWasLastField = false;
						break;
					}

				case "Category:":
					{
						current.Category = f[1];
						SiteWasLastField = false;
						break;
					}

				// An empty value gives 0; any other text is parsed with int.Parse.
				case "Filtering Action:":
					{
						int i = 0;
						if (f[1] != "") {
							i = int.Parse(f[1]);
						}
						current.FilterAction = i;
						SiteWasLastField = false;
						break;
					}

				// After a Url line, a tabbed line with an unknown name is taken as more of the
				// URL, and the whole line, tab included, is appended.
				default:
					{
						if (SiteWasLastField) {
							current.Site = WebAddress.Parse(current.Site.ToString() + line);
						}
						else {
							Issues.AddInfo("Incorrect log line, unexpected field name " + f[0], line);
						}
						return false;
					}
			}
			return false;
		}
	}
}
