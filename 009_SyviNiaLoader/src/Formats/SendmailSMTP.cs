/*
 * Rebuilds one record per mail from Sendmail SMTP log lines that arrive spread over several lines.
 * Lines are grouped by a queue id, which is the third and fourth space-separated tokens joined
 * together. Open creates the lookup table and the shared output record. Parse keeps adding server,
 * sender, recipient, scanned attachments and virus findings to that id's SMTPMailState. When a
 * "delivered" line arrives, Parse copies that state into the record exposed by Current, drops the
 * entry and returns true. Close releases all of it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats {

	/// <summary>A parser bringing Sendmail SMTP logs to SyviNia.</summary>
	[Serializable]
	[FormatInfoAttribute("Sendmail", "SMTP", "")]
	[FormatSchema(typeof(SendmailSMTPSchema))]
	public class SendmailSMTP : TextFormat {
		/// <summary>
		/// Reused for every delivered message, so each successful Parse overwrites the values a
		/// previous caller read through Current.
		/// </summary>
		SendmailSMTPSchema current;
		/// <summary>
		/// Entries live from the first line seen for a queue id until its "delivered" line removes
		/// them.
		/// </summary>
		Dictionary<string, SMTPMailState> table;
		List<string> attachments, virus, infectedFiles;

		public SendmailSMTP() {

		}
		/// <summary>Gets the current item for the extraction. Extract it.</summary>		
		public override object Current {
			get {
				return current;
			}			
		}
		public override bool Open() {
			current = new SendmailSMTPSchema();
			table = new System.Collections.Generic.Dictionary<string, SMTPMailState>();
			attachments = new List<string>();
			virus = new List<string>();
			infectedFiles = new List<string>();
			return base.Open();
		}
		public override void Close() {
			base.Close();
			current = null;
			attachments = null;
			virus = null;
			infectedFiles = null;
			table = null;
		}
		/// <summary>
		/// Only the first line is checked. An empty stream makes ReadLine return null, the call
		/// then throws, and the catch logs an issue and reports no match.
		/// </summary>
		public override bool Detect() {
			try {
				using (StreamReader sr = new StreamReader(GetStream())) {
					string line = sr.ReadLine().ToString();
					return (line.Contains("smtp["));
				}
			} catch (Exception e) {
				Issues.Add(new Issue(e));
				return false;
			}
		}
		protected override bool Parse(string line) {
			string[] segments = LoaderSupport.ExtractStrings(line, " ");
			// Tokens 2 and 3 are concatenated with no separator to form the key.
			string queue_id = segments[2] + segments[3];
			DateTime logTimeStamp;


			if (table.ContainsKey(queue_id) == false) {
				SMTPMailState g = new SMTPMailState();
				table.Add(queue_id, g);
			}

			// Every line overwrites the entry's time, so the emitted record carries the timestamp
			// of the last line before delivery, which is the delivered line itself.
			LoaderSupport.TryDateTime(segments[0] + " " + segments[1], out logTimeStamp);
			table[queue_id].DateTime = logTimeStamp;

			// Tokens 4 and 5 are tested before the free-text "contains" check. A scanning line
			// whose file name includes "contains" therefore stays in the scanning branch.
			if (segments[4] == "connection") {
				WebAddress server;
				if (!WebAddress.TryParse(segments[6], out server)) {
					return Issues.AddIssue("Server", segments[6], line);
				}
				table[queue_id].Server = server;

				if (segments.Length > 7) {
					IPAddress serverIP;
					if (!IPAddress.TryParse(segments[7].Trim(new char[] { '(', ')' }), out serverIP)) {
						return Issues.AddIssue("ServerIP", segments[7].Trim(new char[] { '(', ')' }), line);
					}
					table[queue_id].ServerIP = serverIP;
				}

			} else if (segments[5] == "from") {

				// Sender and recipient are tokens 6 and 8, with their trailing commas removed.
				table[queue_id].Sender = segments[6].TrimEnd(new char[] { ',' });
				table[queue_id].Recipient = segments[8].TrimEnd(new char[] { ',' });

			} else if (segments[4] == "scanning") {
				if (segments[6] != "email-body") {

					// Reconstruct the file name from pieces especially for when the file name contains spaces
					if (segments.Length > 7) { // i.e. if there's more to looks at than just items segments[6] and segments[7]
						var sb = new System.Text.StringBuilder();
						for (int i = 6; i < segments.Length; i++)
							sb.Append(segments[i]).Append(" ");
						segments[6] = sb.ToString().Trim();
					}

					table[queue_id].Attachments.Add(segments[6]);
				}
			} else if (line.Contains("contains")) {
				// For "X contains V" lines, the tokens from index 4 up to "contains" form the file
				// name and the last token is the virus name. "contains no" lines are ignored.
				if (line.Contains("contains no") == false) {
					// Same as above for when file names contain spaces
					var sb = new System.Text.StringBuilder();
					for (int i = 4; i < segments.Length; i++) {
						if (segments[i] == "contains")
							break;
						sb.Append(segments[i]).Append(" ");
					}
					table[queue_id].InfectedFiles.Add(sb.ToString().Trim());
					table[queue_id].Virus.Add(segments[segments.Length-1]);
				}
			} else if (segments[5] == "delivered") {
				// Lists are copied to arrays. The entry is then removed, so a reused queue id
				// starts with empty state.
				current.DateTime = table[queue_id].DateTime;
				current.Recipient = table[queue_id].Recipient;
				current.Sender = table[queue_id].Sender;
				current.Server = table[queue_id].Server;
				current.ServerIP = table[queue_id].ServerIP;
				current.Attachments = table[queue_id].Attachments.ToArray();
				current.InfectedFiles = table[queue_id].InfectedFiles.ToArray();
				current.Virus = table[queue_id].Virus.ToArray();
				current.Subject = "";
				current.TimeOffset = TimeSpan.Zero;
				table.Remove(queue_id);
				return true;
			}
			// All non-delivery lines only update state and produce no record.
			return false;
		}
	}
	/// <summary>
	/// Per-queue-id state. Its defaults (MinValue, empty strings, WebAddress.Invalid,
	/// IPAddress.Any) are what a record shows when the corresponding line never appeared.
	/// </summary>
	internal class SMTPMailState {
		internal DateTime DateTime = DateTime.MinValue;
		internal string Recipient = "";
		internal string Sender = "";
		internal string Subject = "";
		internal List<string> Attachments = new List<string>();
		internal List<string> InfectedFiles = new List<string>();
		internal WebAddress Server = WebAddress.Invalid;
		internal IPAddress ServerIP = IPAddress.Any;
		internal List<string> Virus = new List<string>();
	}
}
