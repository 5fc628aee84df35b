/*
 * Reads an IWSS virus log made of tab-separated "Name:\tvalue" blocks closed by a dashed
 * separator. Parse blanks the current schema at the first line of each block, fills one field per
 * line and returns true on the separator, which marks the record complete.
 */
using System;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
 	[Serializable]

	[FormatInfo("Trend Micro", "IWSS Virus Log", "-")]
	[FormatSchema(typeof(Schemas.IWSSVirusLogSchema))]
	public class IWSSVirusLogFormat : TextFormat
	{
		public IWSSVirusLogFormat()
		{ }

		protected Schemas.IWSSVirusLogSchema current;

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
			current = new Schemas.IWSSVirusLogSchema();
			return base.Open();
		}

		public override void Close()
		{
			base.Close();
			current = null;
		}

		public override bool Detect()
		{
			try {
				string[] s = System.IO.Path.GetFileName(ConnectionString).Split('.');
				if (s.Length < 2) {
					return false;
				}
				// Matches names such as "virus.log" whose first two dot-separated parts are
				// "virus" and "log".
				return (s[0] == "virus" && s[1] == "log");
			}
			catch(Exception e) {
				Issues.Add(new Issue(e));
				return false;
			}
		}

		private bool newRecord;
		protected override bool Parse(string line)
		{
			if (newRecord) {
				current.FillEmpty();
				newRecord = false;
			}

			// The limit of 2 keeps tabs inside the value.
			string[] f = line.Split(new char[] {'\t'}, 2);
			if (f[0] == "----------------------------------") {
				newRecord = true;
				return true;
			}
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
				// From and To both write Site, so whichever comes later in the block wins; "" or
				// "-" keeps the earlier value.
				case "From:":
					{
						if (f[1] != "" && f[1] != "-") {
							current.Site = WebAddress.Parse(f[1]);
						}
						break;
					}
				case "To:":
					{
						if (f[1] != "" && f[1] != "-") {
							current.Site = WebAddress.Parse(f[1]);
						}
						break;
					}

				case "File:":
					{
						current.File = f[1];
						break;
					}

				case "Action:":
					{
						current.Action = f[1];
						break;
					}

				case "Virus:":
					{
						current.Virus = f[1];
						break;
					}

				case "User_id:":
					{
						current.User = f[1];
						break;
					}

				// Unknown names are logged as information, and the line is skipped without ending
				// the record.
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
