using System;
using System.Net;
using System.Collections;

using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// Log Parser for SSH version ServGate OS 5.0.2 Virus logs
	/// </summary>
	[Serializable][FormatSchema(typeof(SGOSv5VirusSchema))]
	[FormatInfo("ServGate", "SGOS v5.0 - Virus Log", "")]
	public sealed class SGOSv5Virus : ServgateBase
	{	
		/// <summary>
		/// Process each line's data
		/// </summary>
		/// <param name="fields">Array of fields</param>
		/// <returns>LogRow object of the data for this log's schema</returns>
		protected sealed override object Process(string[] fields)
		{
			SGOSv5VirusSchema record = new SGOSv5VirusSchema();

			record.DateTime = ConvertDate(fields[1]);
			record.FileName = "";
			record.DisallowedObject = "";
			record.Status = "";
			record.Message = "";
			record.Subject = "";
			// These fields are reset to "" so that records with no matching tag hold empty strings
			// and not the schema defaults.
			record.Attachment = "";
			record.VirusName = "";
			// The message is in field 8, one place later than in the v4.5 virus log, because of
			// the system ID in field 3.
			string[] messageFields = fields[8].Split(new string[] { ", " }, StringSplitOptions.None);

			// Do the ", " replacements here - IMPORTANT to make sure
			// subjects get parsed properly
			if (!messageFields[0].EndsWith(">", StringComparison.Ordinal)) {
				// Sort out the subject records if they contain ", "
				bool found = false;
				ArrayList messageFieldsList = new ArrayList();
				int i = 1;
				string subjectString = messageFields[0];
				while (!found && i < messageFields.Length)
				{
					subjectString = subjectString+", "+messageFields[i];

					if (messageFields[i].EndsWith(">", StringComparison.Ordinal)) {
						found = true;
					}
					i++;
					// Stops at the last piece when no closing '>' is ever found, so the rest of
					// the message is joined into one entry.
					if (i >= messageFields.Length) {
						found = true;
					}
				}
				// Add subject string
				messageFieldsList.Add(subjectString);
				// Add the rest of the fields
				for (int j = i; j < messageFields.Length; j++) {
					messageFieldsList.Add(messageFields[j]);
				}
				// Overwrite messageFields and start again
				messageFields = (string[])messageFieldsList.ToArray(typeof(string));
			}

			foreach (string s in messageFields)
			{
				// Only the first ": " splits tag from data, so data may contain ": ".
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
							record.Subject = data.Trim(new char[] {'<', '>'});
							break;
						case "Attachment Name":
							record.Attachment = data;
							break;
						case "Virus Found":
							record.VirusName = data;
							break;
						// Pieces with unknown tags are appended whole to Message, joined by ", ".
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

			record.ID = fields[0];
			record.Firewall = fields[2];
			// Field 3 is the system ID, so priority and all later fields are one place further on
			// than in v4.5.
			record.SysID = fields[3];
			int priority, logCategory;
			if (int.TryParse(fields[4], out priority)) {
				record.Priority = priority;
			} else {
				Issues.AddIssue("Priority", fields[4], line);
				return null;
			}
			record.Protocol = fields[5];
			string sender;
			IPAddress address;
			if (!ParseSource(fields[6], out sender, out address)) {
				return null;
			}
			record.Sender = sender;
			record.SourceAddress = address;
			// Leading and trailing spaces and dots are removed from the recipient.
			record.Recipient = fields[7].Trim(new char[] {' ', '.'});
			if (int.TryParse(fields[9], out logCategory)) {
				record.LogCategory = logCategory;
			} else {
				Issues.AddIssue("Log Category", fields[9], line);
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
		protected sealed override int ExpectedFields {
			get {return 10;}
		}
	}
}
