using System;
using System.Net;
using System.Collections;
using System.Globalization;

using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// Log Parser for SSH version ServGate OS 5.0.2 MailFilter logs
	/// </summary>
	[Serializable][FormatSchema(typeof(SGOSv5MailFilterSchema))]
	[FormatInfo("ServGate", "SGOS v5.0 - Mail Filter Log", "")]
	public class SGOSv5MailFilter : ServgateBase
	{	
		/// <summary>
		/// Process each line's data
		/// </summary>
		/// <param name="fields">Array of fields</param>
		/// <returns>LogRow object of the data for this log's schema</returns>
		protected sealed override object Process(string[] fields)
		{
			SGOSv5MailFilterSchema record = new SGOSv5MailFilterSchema();
			
			record.DateTime = ConvertDate(fields[1]);
			record.Message = "";
			record.Subject = "";
			record.ClassType = "";
			record.Status = "";
			// Split on ", " breaks a subject that itself contains ", " into several pieces; the
			// block below joins them back together.
			string[] messageFields = fields[8].Split(new string[] { ", "}, StringSplitOptions.None);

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
				// Only the first ": " splits tag from data; pieces without one go to Message as
				// they are.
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
			float scores;
			// The score is read with the invariant culture, so a dot is always the decimal separator.
			if (float.TryParse(fields[9], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out scores)) {
				record.Scores = scores;
			} else {
				Issues.AddIssue("Score", fields[9], line);
				return null;
			}
			if (int.TryParse(fields[10], out logCategory)) {
				record.LogCategory = logCategory;
			} else {
				Issues.AddIssue("Log Category", fields[10], line);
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
			get {return 11;}
		}
	}

	/// <summary>
	/// Log Parser for SSH version ServGate OS 5.0.2 MailFilter logs with log category <154>
	/// </summary>
	/// <remarks>
	/// Inherited from <see cref="SyviNia.Loader.Formats.SGOSv5MailFilter">SyviNia.Loader.Formats.SGOSv5MailFilter</see>
	/// </remarks>
	[Serializable][FormatSchema(typeof(SGOSv5MailFilterSchema))]
	[FormatInfo("ServGate", "SGOS v5.0 - Mail Filter Log <154>", "")]
	public class SGOSv5MailFilter154 : ServgateBase
	{	
		/// <summary>
		/// Process each line's data
		/// </summary>
		/// <param name="fields">Array of fields</param>
		/// <returns>LogRow object of the data for this log's schema</returns>
		protected sealed override object Process(string[] fields)
		{
			SGOSv5MailFilterSchema record = new SGOSv5MailFilterSchema();

			record.DateTime = ConvertDate(fields[1]);
			record.Message = "";
			record.Subject = "";
			record.ClassType = "";
			record.Status = "";
			// SysID is set to "" because this layout carries no system ID.
			record.SysID = "";
			string[] messageFields = fields[7].Split(new string[] { ", "}, StringSplitOptions.None);

			// Do the ", " replacements here - IMPORTANT to make sure
			// subjects get parsed properly
			if (!messageFields[0].EndsWith(">", StringComparison.Ordinal)) {
				// Sort out the subject records if they contain ", "
				bool found = false;
				ArrayList messageFieldsList = new ArrayList();
				int i = 1;
				string subjectString = messageFields[0];
				// The bounds check sits inside the loop, so a message with one piece ends at once
				// and keeps that piece as the subject.
				while (!found)
				{
					if (i >= messageFields.Length) {
						found = true;
					} else {
						subjectString = subjectString+", "+messageFields[i];

						if (messageFields[i].EndsWith(">", StringComparison.Ordinal)) {
							found = true;
						}
						i++;
						if (i >= messageFields.Length) {
							found = true;
						}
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
			record.Recipient = fields[6].Trim(new char[] {' ', '.'});

			// MailFilter differs ... it's missing the score field on some logs
			if (fields.Length == 10) {
				float scores;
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
			} else {
				if (int.TryParse(fields[8], out logCategory)) {
					record.LogCategory = logCategory;
				} else {
					Issues.AddIssue("Log Category", fields[8], line);
					return null;
				}

			}

			return record;
		}

		/// <summary>
		/// Return prefix value that begins each line
		/// </summary>
		protected sealed override string Prefix {
			get {return "<154>";}
		}

		/// <summary>
		/// Return expected number of fields. This varies (minimum of 9)
		/// due to sometimes unpopulated fields
		/// </summary>
		protected sealed override int ExpectedFields {
			get {return 9;}
		}
	}
}
