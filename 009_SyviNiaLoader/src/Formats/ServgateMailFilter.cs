using System;
using System.Net;
using System.Collections;
using System.Globalization;

using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// Log Parser for ServGate MailFilter logs
	/// </summary>
	[Serializable][FormatSchema(typeof(ServgateMailFilterSchema))]
	[FormatInfo("ServGate", "SGOS v4.5 - Mail Filter Log", "")]
	public sealed class ServgateMailFilter : ServgateBase
	{	
		/// <summary>
		/// Process each line's data
		/// </summary>
		/// <param name="fields">Array of fields</param>
		/// <returns>LogRow object of the data for this log's schema</returns>
		protected sealed override object Process(string[] fields)
		{
			ServgateMailFilterSchema record = new ServgateMailFilterSchema();

			record.DateTime = ConvertDate(fields[1]);
			record.Message = "";
			record.Subject = "";
			record.ClassType = "";
			record.Status = "";
			// Split on ", " breaks a subject that itself contains ", " into several pieces; the
			// block below joins them back together.
			string[] messageFields = fields[7].Split(new string[] { ", "}, StringSplitOptions.None);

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
					// Stops at the last piece when no closing '>' is ever found, so the whole
					// message then becomes one joined entry.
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
				// Only the first ": " splits tag from data, so data may itself contain ": ".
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
						case "Subject":
							// Trim removes the angle brackets that mark the subject.
							record.Subject = data.Trim(new char[] {'<', '>'});
							break;
						case "Class":
							record.ClassType = data;
							break;
						case "Status":
							record.Status = data;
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

			record.ID = fields[0];
			record.Firewall = fields[2];
			int priority, logCategory;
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
			// Leading and trailing spaces and dots are removed from the recipient.
			record.Recipient = fields[6].Trim(new char[] {' ', '.'});
			float scores;
			// float.TryParse uses the invariant culture, so the decimal separator it accepts does not
			// depend on the machine.
			if (float.TryParse(fields[8], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out scores)) {
				record.Scores = scores;
			} else {
				Issues.AddIssue("Score", fields[8], line);
				return null;
			}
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
		protected sealed override int ExpectedFields
		{
			get {return 10;}
		}
	}
}
