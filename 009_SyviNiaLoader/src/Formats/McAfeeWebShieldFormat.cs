/*
 * Reads multi-line mail log blocks into one record per recipient. An unindented date line starts a
 * block, indented lines fill fields and collect recipients, and a blank line ends the block. If
 * the block has an action, the following calls return the block once for each queued recipient,
 * taking them from the front of the list. The schema object and the recipient list are reused for
 * every block and are created by Open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// SyviNia log file format for McAfee WebShield e500
	/// </summary>
	[Serializable]
	[FormatInfo("McAfee", "WebShield", "1.0")]
	[FormatSchema(typeof(McAfeeWebShieldSchema))]
	public class McAfeeWebShieldFormat : TextFormat
	{
		/// <summary>
		/// Recipients queued for the current block and consumed one per emitted record.
		/// </summary>
		private List<string> recipients = null;

		private McAfeeWebShieldSchema current;

		/// <summary>
		/// Marks the current block as already queued for output, so a second blank line does not
		/// emit it again.
		/// </summary>
		private bool emitted;

		/// <summary>
		/// Initializes a new instance of the <see cref="McAfeeWebShieldFormat"/> class.
		/// </summary>
		public McAfeeWebShieldFormat()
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
			this.current = new McAfeeWebShieldSchema();
			this.recipients = new List<string>();
			return base.Open();
		}

		/// <summary>
		/// Closes the currently open log file (cleans up etc.)
		/// </summary>
		public override void Close()
		{
			base.Close();
			this.recipients = null;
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
					// The file is accepted when its first line neither starts with "#" nor
					// contains "time_stamp=".
					return !s.StartsWith("#", StringComparison.Ordinal) && !s.Contains("time_stamp=");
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
			// Each call in this state sets the next recipient and returns the block as a record.
			// With no recipients, one record is emitted with an empty recipient. The state ends
			// when the list runs out.
			if (this.MultiHits)
			{
				if (this.recipients.Count == 0)
					this.current.Recipient = "";
				else
				{
					this.current.Recipient = recipients[0];
					this.recipients.RemoveAt(0);
				}

				if (this.recipients.Count == 0)
					this.MultiHits = false;
				return true;
			}
			else if (line.Length == 0)
			{
				// A blank line ends the block. A block with an action starts emitting, while a
				// block without one is discarded along with its recipients.
				if (this.current.Action != null && !this.emitted)
				{
					this.MultiHits = true;
					this.emitted = true;
				}
				else if (this.current.Action == null)
				{
					this.current.Clear();
					this.recipients.Clear();
				}
			}
			else
			{
				// Service open and close lines are skipped without touching the block.
				if (line.Contains("service Log Open") || line.Contains("service Log Close"))
					return false;

				if (line.StartsWith(" ", StringComparison.Ordinal) ||
					line.StartsWith("\t", StringComparison.Ordinal))
				{
					// "   MAIL BLOCKED:" yields the action "BLOCKED". A block without such a line
					// is never emitted.
					if (line.StartsWith("   MAIL ", StringComparison.Ordinal))
						this.current.Action = line.Substring(8).Trim(':', ' ');
					else if (line.StartsWith("\tReceived from IP address: ", StringComparison.OrdinalIgnoreCase))
					{
						string ip = line.Substring(27).Trim();
						ip = ip.Substring(0, ip.IndexOf('(')).Trim();
						this.current.ReceivedFrom = IPAddress.Parse(ip);
					}
					else if (line.StartsWith("\tSender: ", StringComparison.Ordinal))
						this.current.Sender = line.Substring(9).Trim(' ', '<', '>', ',');
					else if (line.StartsWith("\tSupposed sender: ", StringComparison.Ordinal))
						this.current.Sender = line.Substring(18).Trim(' ', '<', '>', ',');
					else if (line.StartsWith("\tReason: ", StringComparison.Ordinal))
						this.current.Reason = line.Substring(9).Trim();
					else if (line.StartsWith("\tRemote: ", StringComparison.Ordinal))
						this.current.RemoteServer = IPAddress.Parse(line.Substring(9).Trim());
					else if (line.StartsWith("\tAS: ", StringComparison.Ordinal))
						this.current.AS = IPAddress.Parse(line.Substring(5).Trim());
					else if (line.StartsWith("\tRead Port: ", StringComparison.Ordinal))
						this.current.ReadPort = int.Parse(line.Substring(12).Trim());
					else if (line.StartsWith("\tSend Port: ", StringComparison.Ordinal))
						this.current.SendPort = int.Parse(line.Substring(12).Trim());
					else if (line.StartsWith("\tRecipient list: ", StringComparison.Ordinal))
					{
						// The list is split on whitespace, and angle brackets and commas are
						// trimmed from each entry.
						string[] ss = line.Substring(17).Trim().Split();
						foreach (string s in ss)
							this.recipients.Add(s.Trim(' ', '<', '>', ','));
					}
					else if (line.StartsWith("\tMessageID: ", StringComparison.Ordinal))
						this.current.MessageID = line.Substring(12).Trim();
					else if (line.StartsWith("\tSize: ", StringComparison.Ordinal))
					{
						string s = line.Substring(7).Trim();
						// Only the number before the first space is kept, so "1234 bytes" gives
						// 1234.
						s = s.Substring(0, s.IndexOf(' '));
						this.current.Size = long.Parse(s);
					}
				}
				else
				{
					// An unindented line opens a new block by clearing the previous fields and
					// must be the block's date in "ddd MMM dd HH:mm:ss yyyy" form.
					this.current.Clear();
					this.emitted = false;
					DateTime dt;
					if (!LoaderSupport.TryDateTime(line, "ddd MMM dd HH:mm:ss yyyy", out dt))
						return this.Issues.AddIssue("Date/Time", line, line);
					this.current.DateTime = dt;
				}
			}
			// Lines inside a block build state but return no record.
			return false;
		}
	}
}
