/*
 * Turns one Virus log line into a ServgateVirusSchema row. Field 7 is split into "Tag: value"
 * pieces. Known tags fill columns and all others join Message. The remaining fields are read by
 * position. A priority or log category that is not an integer, or a source that ParseSource
 * rejects, ends the line with null.
 */
using System;
using System.Net;

using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// Log Parser for ServGate Virus logs
	/// </summary>
	[Serializable][FormatSchema(typeof(ServgateVirusSchema))]
	[FormatInfo("ServGate", "SGOS v4.5 - Virus Log", "")]
	public sealed class ServgateVirus : ServgateBase
	{	
		/// <summary>
		/// Process each line's data
		/// </summary>
		/// <param name="fields">Array of fields</param>
		/// <returns>LogRow object of the data for this log's schema</returns>
		protected sealed override object Process(string[] fields)
		{
			ServgateVirusSchema record = new ServgateVirusSchema();

			record.DateTime = ConvertDate(fields[1]);
			record.FileName = "";
			record.DisallowedObject = "";
			record.Status = "";
			record.Message = "";
			// A subject containing ", " is split across several entries and is rejoined below
			// up to its closing '>'.
			string[] messageFields = fields[7].Split(new string[] { ", " }, StringSplitOptions.None);
			// Non-null while a subject that began with '<' is still waiting for its closing '>'.
			string subject = null;

			foreach (string s in messageFields)
			{
				// While a subject is open, each piece belongs to it and is not read as a tag. For
				// "Subject: <Hi, there>, Status: blocked", the pieces "Subject: <Hi" and "there>"
				// rejoin to "<Hi, there>", which is stored as "Hi, there". "Status: blocked" is
				// then read normally.
				if (subject != null) {
					subject = subject+", "+s;
					if (s.EndsWith(">", StringComparison.Ordinal)) {
						record.Subject = subject.Trim(new char[] {'<', '>'});
						subject = null;
					}
					continue;
				}
				int splitPosition = s.IndexOf(": ", StringComparison.Ordinal);
				if (splitPosition == -1) {
					if (record.Message == "") {
						record.Message = s;
					} else {
						record.Message = record.Message+", "+s;
					}	
				} else {
					string tag = s.Substring(0, splitPosition);
					string data = s.Substring(splitPosition+2);
					switch (tag)
					{
						case "File Name":
							record.FileName = data;
							break;
						case "Disallowed Object Found":
							record.DisallowedObject = data;
							break;
						case "Status":
							record.Status = data;
							break;
						case "Subject":
							// Only a subject that opens with '<' but is not closed in this piece
							// starts collecting. Any other subject is stored at once, with every
							// leading and trailing '<' and '>' trimmed.
							if (data.StartsWith("<", StringComparison.Ordinal) && !data.EndsWith(">", StringComparison.Ordinal)) {
								subject = data;
							} else {
								record.Subject = data.Trim(new char[] {'<', '>'});
							}
							break;
						case "Attachment Name":
							record.Attachment = data;
							break;
						case "Virus Found":
							record.VirusName = data;
							break;
						default:
							if (record.Message == "") {
								record.Message = s;
							} else {
								record.Message = record.Message+", "+s;
							}
							break;
					}
				}
			}

			// A subject never closed by '>' is still kept, holding every piece that followed it.
			if (subject != null) {
				record.Subject = subject.Trim(new char[] {'<', '>'});
			}

			record.ID = fields[0];
			record.Firewall = fields[2];
			int priority, category;
			if (int.TryParse(fields[3], out priority)) {
				record.Priority = priority;
			} else {
				Issues.AddIssue("Priority", fields[3], line);
				return null;
			}
			record.Protocol = fields[4];
			string sender;
			IPAddress address;
			if (!ParseSource(fields[5], out sender, out address)) {
				return null;
			}
			record.Sender = sender;
			record.SourceAddress = address;
			// Spaces and dots are trimmed from both ends of the recipient.
			record.Recipient = fields[6].Trim(new char[] {' ', '.'});
			if (int.TryParse(fields[8], out category)) {
				record.LogCategory = category;
			} else {
				Issues.AddIssue("Log Category", fields[8], line);
				return null;
			}

			return record;
		}

		/// <summary>
		/// Return prefix value that begins each line
		/// </summary>
		protected sealed override string Prefix {
			get {return "<130>";}
		}

		/// <summary>
		/// Return expected number of fields
		/// </summary>
		protected sealed override int ExpectedFields
		{
			// Process reads indices 0 to 8, matching this count.
			get {return 9;}
		}
	}
}
