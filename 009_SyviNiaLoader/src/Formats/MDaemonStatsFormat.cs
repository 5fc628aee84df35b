using System;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// SyviNia log file format for MDaemon Stats
	/// </summary>
	[Serializable]
	[FormatInfo("MDaemon", "MDaemon Stats")]
	[FormatSchema(typeof(MDaemonStatSchema))]
	public class MDaemonStatsFormat : TextFormat
	{
		MDaemonStatSchema current = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="MDaemonStatsFormat"/> class.
		/// </summary>
		public MDaemonStatsFormat()
		{
		}

		/// <summary>
		/// Gets the current record.
		/// </summary>
		/// <value>The current record.</value>
		public override object Current
		{
			get
			{
				return this.current;
			}
		}

		/// <summary>
		/// Opens this loader instance (opens the file etc.)
		/// </summary>
		/// <returns>True if successful otherwise false</returns>
		public override bool Open()
		{
			this.current = new MDaemonStatSchema();
			return base.Open();
		}

		/// <summary>
		/// Closes the currently open log file (cleans up etc.)
		/// </summary>
		public override void Close()
		{
			base.Close();
			this.current = null;
		}

		/// <summary>
		/// Determines whether this class can correctly parse the log file.
		/// </summary>
		/// <returns>True if the log file matches this format.</returns>
		public override bool Detect()
		{
			try
			{
				using (StreamReader sr = new StreamReader(this.GetStream()))
				{
					string s = sr.ReadLine();
					if (s == null)
						return false;
					if (s.StartsWith(@"""", StringComparison.Ordinal))
						return true;
					return false;
				}
			}
			catch (Exception e)
			{
				Issues.Add(new Issue(e));
				return false;
			}
		}

		/// <summary>
		/// Applies customised parsing to the supplied log line.
		/// </summary>
		/// <param name="line">The log line.</param>
		protected override bool Parse(string line)
		{
			if (line == "")
				return false;

			string[] fields = LoaderSupport.ExtractQuotes(line, ",");

			// Exactly 14 comma-separated, quote-aware fields are required; any other count is
			// recorded as an issue.
			if (fields.Length != 14)
				return this.Issues.AddFieldCountIssue(14, fields.Length, line);

			DateTime dt;
			if (!TryDateTime(fields[0], out dt))
				return this.Issues.AddIssue("DateTime", fields[0], line);
			this.current.DateTime = dt;
			if (!TryDateTime(fields[1], out dt))
				return this.Issues.AddIssue("EndTime", fields[1], line);
			this.current.EndTime = dt;

			// For example, a start of 10:00:00 and an end of 10:00:05 give a Duration of 5
			// seconds.
			this.current.Duration = this.current.EndTime - this.current.DateTime;

			this.current.Type = fields[2];

			long id;
			if (!long.TryParse(fields[3], out id))
				return this.Issues.AddIssue("Session ID", fields[3], line);
			this.current.Id = id;


			this.current.Sender = fields[4];
			this.current.Recipient = fields[5];
			this.current.Subject = "N/A";
			this.current.List = fields[6];
			this.current.Gateway = fields[7];

			IPAddress ip;
			// An unparsable peer address is stored as IPHelper.Blank rather than raising an issue.
			if (!IPAddress.TryParse(fields[8], out ip))
				ip = IPHelper.Blank;
			this.current.PeerIP = ip;

			this.current.Virus = fields[9];
			this.current.RBL = LoaderSupport.ExtractStrings(fields[10], " ");

			long val;
			// A missing or non-numeric spam score or size counts as zero.
			if (!long.TryParse(fields[11], out val))
				val = 0;
			this.current.SpamScore = val;
			if (!long.TryParse(fields[12], out val))
				val = 0;
			this.current.Size = val;

			// SSL is true only for the literal "1".
			this.current.SSL = (fields[13] == "1");

			return true;
		}
	}
}
