/*
 * Reads an IWSS performance log whose records are blocks of tab-separated "Name:\tvalue" lines
 * ended by a dashed separator. Parse fills the current schema line by line, blanking it on the
 * first line after each separator, and returns true on the separator to mark the record complete.
 */
using System;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
 	[Serializable]

	[FormatInfo("Trend Micro", "IWSS Performance Log", "-")]
	[FormatSchema(typeof(Schemas.IWSSPerformanceLogSchema))]

 	public class IWSSPerformanceLogFormat : TextFormat
	{
		public IWSSPerformanceLogFormat()
		{ }

		protected Schemas.IWSSPerformanceLogSchema current;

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
			current = new Schemas.IWSSPerformanceLogSchema();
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
				// Matches file names whose first two dot-separated parts are "perf" and "log",
				// such as "perf.log" or "perf.log.2".
				return (s[0] == "perf" && s[1] == "log");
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

			// The limit of 2 keeps tabs inside the value; a line with no tab is reported as a
			// field count issue.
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

				case "Server:":
					{
						current.Server = f[1];
						break;
					}

				case "ID:":
					{
						current.Request = f[1];
						break;
					}

				// The value is kept as text and also as a number; a non-integer such as "1.5"
				// gives NumericValue 0.
				case "Value:":
					{
						current.RequestValue = f[1];
						long l;
						if (!long.TryParse(f[1], out l)) {
							l = 0;
						}
						current.NumericValue = l;
						break;
					}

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
