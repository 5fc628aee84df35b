using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// Implements the MDaemon2 (version 3 and 5) parser
	/// </summary>
	[Serializable]
	[FormatSchema(typeof(MDaemon2Schema))]
	[FormatSchema(typeof(MDaemonSize2Schema))]
	public class MDaemonOldFormat : TextFormat
	{
		/// <summary>
		/// Holds either an MDaemon2Schema for a message block or an MDaemonSize2Schema for a size
		/// line, depending on the last hit.
		/// </summary>
		IMDaemonSchema current = null;

		/// <summary>
		/// Holds the message block record while a size line is the current record.
		/// </summary>
		MDaemon2Schema pending = null;

		bool parsingMail;
		DateTime initialised;
		DateTime finalised;
		List<string> recipients;

		/// <summary>
		/// Initializes a new instance of the <see cref="MDaemonOldFormat"/> class.
		/// </summary>
		public MDaemonOldFormat()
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
			this.recipients = new List<string>();
			this.ClearCache();
			return base.Open();
		}

		/// <summary>
		/// Closes the currently open log file (cleans up etc.)
		/// </summary>
		public override void Close()
		{
			base.Close();
			this.current = null;
			this.recipients.Clear();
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
					string s;
					int i = 0;
					// Only the first 10 lines are checked for the version banner.
					while (i < 10 && (s = sr.ReadLine()) != null)
					{
						if (s.StartsWith("START Event Log / MDaemon v3", StringComparison.Ordinal) ||
							s.StartsWith("START Event Log / MDaemon PRO PRO v5", StringComparison.Ordinal) ||
							s.StartsWith("START Event Log / MDaemon PRO v5", StringComparison.Ordinal) ||
							s.StartsWith("START Event Log / MDaemon PRO v6", StringComparison.Ordinal))
							return true;
						i++;
					}
					return false;
				}
			}
			catch (Exception e)
			{
				Issues.Add(new Issue(e));
				return false;
			}
		}

		void ClearCache()
		{
			this.parsingMail = false;
			this.initialised = DateTime.MinValue;
			this.finalised = DateTime.MinValue;
			this.recipients.Clear();
			this.pending = null;
		}

		/// <summary>
		/// Size lines come from a single log line; the sender, recipient, size, host and address
		/// are taken by position from the qualified split, which needs at least 12 tokens.
		/// </summary>
		bool SizeHit(string[] fields, MDaemonSize2Schema current)
		{
			if (fields.Length >= 5 && fields[4].StartsWith("Message received from ", StringComparison.Ordinal))
			{
				string[] pair = LoaderSupport.ExtractQualified(fields[4], " ", new char[] { '<', '>' });
				if (pair.Length >= 12)
				{
					current.DateTime = this.initialised;
					current.Sender = pair[5].Trim('<', '>');
					current.Recipient = pair[9].Trim('<', '>');
					current.Subject = "N/A";
					current.Size = long.Parse(pair[11].Trim(']'));
					current.SourceName = pair[3];
					current.SourceIP = IPAddress.Parse(pair[4].Trim('[', ']'));
					return true;
				}
			}
			return false;
		}

		void multiLineDefaultschema(string[] fields)
		{
			if (fields[4].StartsWith("Parsing Message ", StringComparison.Ordinal))
			{
				this.parsingMail = true;
				this.current = new MDaemon2Schema();
				string[] id = fields[4].Split(' ');

				((MDaemon2Schema)this.current).LocalMessageID = (id.Length >= 3 ? id[2].Trim('<', '>') : "");
			}
			else if (fields[4].StartsWith("From: ", StringComparison.Ordinal))
				((MDaemon2Schema)this.current).Sender = (fields[4].Substring(6));
			else if (fields[4].StartsWith("To: ", StringComparison.Ordinal))
				this.recipients.Add(fields[4].Substring(4));
			else if (fields[4].StartsWith("Subject: ", StringComparison.Ordinal))
				((MDaemon2Schema)this.current).Subject = (fields[4].Substring(9));
			else if (fields[4].StartsWith("Message-Id: ", StringComparison.Ordinal))
				((MDaemon2Schema)this.current).MessageID = (fields[4].Substring(12));
		}

		void CheckforNulls(MDaemon2Schema current)
		{
			// make sure we don't add any NULL fields!  (in case they were not set from the log)
			if (current.LocalMessageID == null)
				current.LocalMessageID = "N/A";
			if (current.MessageID == null)
				current.MessageID = "N/A";
			if (current.Recipient == null)
				current.Recipient = "N/A";
			if (current.Sender == null)
				current.Sender = "N/A";
			if (current.Subject == null)
				current.Subject = "N/A";
		}

		/// <summary>
		/// Applies customised parsing to the supplied log line.
		/// </summary>
		/// <param name="line">The log line.</param>
		protected override bool Parse(string line)
		{
			if (this.pending != null)
			{
				this.current = this.pending;
				this.pending = null;
			}
			if (line == "")
				return false;
			else if (this.MultiHits)
			{
				// Each call emits one record per queued "To:" recipient; the call after the last
				// one resets the state and returns false.
				if (this.recipients.Count == 0)
				{
					this.parsingMail = false;
					this.ClearCache();
					return this.MultiHits = false;
				}
				else
				{
					((MDaemon2Schema)this.current).DateTime = this.initialised;
					((MDaemon2Schema)this.current).Duration = this.finalised - this.initialised;
					((MDaemon2Schema)this.current).Recipient = this.recipients[0];
					this.recipients.RemoveAt(0);
					this.CheckforNulls((MDaemon2Schema)this.current);
					return true;
				}
			}
			else
			{
				// At most 5 fields, so the message text stays whole in fields[4].
				string[] fields = line.Split(new char[] { ' ' }, 5);

				// Lines that do not start with a date in the second field are ignored.
				if (fields.Length < 4 || fields[1].Length == 0 || !char.IsDigit(fields[1][0]))
					return false;

				string dateTime = (fields[1] + " " + fields[2]).Trim(':', ' ');
				DateTime dt;
				if (!LoaderSupport.TryDateTime(dateTime, this.UserDateTimeFormat, out dt))
					return this.Issues.AddIssue("Date/Time", dateTime, line);
				// The first timestamp of a message block is its start, and the latest timestamp
				// seen while parsing it is its end; Duration is the difference.
				if (!parsingMail)
					this.initialised = dt;
				else if (dt > this.finalised)
					this.finalised = dt;

				if (line.Contains(" [Size "))
				{
					if (this.parsingMail)
						this.pending = (MDaemon2Schema)this.current;
					this.current = new MDaemonSize2Schema();
					return this.SizeHit(fields, (MDaemonSize2Schema)this.current);
				}
				else if (fields.Length == 4 && fields[3] == "----------" && this.parsingMail)
				{
					this.MultiHits = true;
					return false;
				}
				else if (fields.Length >= 5 && fields[3] == "[RFC822]")
					this.multiLineDefaultschema(fields);
			}

			return false;
		}
	}
}
