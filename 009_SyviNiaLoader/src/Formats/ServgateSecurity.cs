/*
 * Turns one Security log line into a ServgateSecuritySchema row. Process reads the fixed fields by
 * position and hands field 4 to ParseMessage. That field is a run of tag=value pairs separated by
 * spaces, and ParseMessage returns them as a dictionary. Known tags fill typed columns and every
 * other tag is folded into Message. A value that fails to parse is recorded in Issues, and the
 * line then yields null.
 */
using System;
using System.Net;
using System.Collections.Generic;

using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// Log Parser for ServGate Security logs
	/// </summary>
	[Serializable][FormatSchema(typeof(ServgateSecuritySchema))]
	[FormatInfo("ServGate", "SGOS v4.5 - Security Log", "")]
	public sealed class ServgateSecurity : ServgateBase
	{	
		/// <summary>
		/// Scans from left to right. tagEnd stops one past the next '=', then dataEnd walks on
		/// until it meets an '=' that has a space between it and the tag, remembering the last
		/// space seen. For "attack=SYN flood protocol=tcp" this gives attack → "SYN flood", and,
		/// once the scan hits the end of the string, protocol → "tcp". Dictionary.Add throws if a
		/// tag appears twice.
		/// </summary>
		private Dictionary<string, string> ParseMessage(string message)
		{
			Dictionary<string, string> parsedMessage = new Dictionary<string, string>();
		
			int tagStart=0, tagEnd, dataEnd, lastSpace=-1;
			string tag = null;
			string value = null;

			while (true) {
				tagEnd = tagStart;
				// The post-increment leaves tagEnd on the character after '=', which is where the
				// value starts. If no further '=' exists, or '=' is the last character, tagEnd
				// reaches Length and the scan stops.
				while (tagEnd < message.Length && message[tagEnd++] != '=') {
				}
				if (tagEnd == message.Length) {
					break;
				}

				dataEnd = tagEnd+1;
				// An '=' ends the value only once lastSpace lies past tagEnd, meaning a space has
				// been seen inside this value. lastSpace keeps its value from earlier pairs, which
				// is why it is compared with tagEnd.
				while (dataEnd < message.Length && (message[dataEnd] != '=' || lastSpace < tagEnd)) {
					if (message[dataEnd] == ' ') {
						lastSpace = dataEnd;
					}
					dataEnd++;
				}
				// Reaching the end means this is the last pair. Its value runs to the end of the
				// message and is added after the loop.
				if (dataEnd == message.Length) {
					break;
				}

				tag = message.Substring(tagStart, (tagEnd - tagStart - 1));
				// The value ends at the last space before the next '='; an '=' with no space
				// before it in the value is kept as part of the value.
				value = message.Substring(tagEnd, (lastSpace - tagEnd));

				parsedMessage.Add(tag, value);

				// The next tag starts right after the space that ended this value.
				tagStart = lastSpace + 1;
			}

			tag = message.Substring(tagStart, (tagEnd - tagStart-1));
			value = message.Substring(tagEnd);

			parsedMessage.Add(tag, value);

			return parsedMessage;
		}

		/// <summary>
		/// Process each line's data
		/// </summary>
		/// <param name="fields">Array of fields</param>
		/// <returns>LogRow object of the data for this log's schema</returns>
		protected sealed override object Process(string[] fields)
		{
			ServgateSecuritySchema record = new ServgateSecuritySchema();

			record.DateTime = ConvertDate(fields[1]);
			record.Message = "";

			// Addresses default to IPHelper.Blank and ports to 0. This way a message without sip,
			// dip, sport or dport still builds both endpoints below.
			IPAddress source=IPHelper.Blank;
			IPAddress destination=IPHelper.Blank;
			int sourcePort=0;
			int destinationPort=0;

			foreach (KeyValuePair<string, string> keyAndValue in ParseMessage(fields[4])) {
				switch (keyAndValue.Key) {
					case "attack":
						record.Attack = keyAndValue.Value;
						break;
					case "protocol":
						record.Protocol = keyAndValue.Value;
						break;
					case "sip":
						if (!IPAddress.TryParse(keyAndValue.Value, out source)) {
							Issues.AddIssue("Source Address", keyAndValue.Value, line);
							return null;
						}
						break;
					case "dip":
						if (!IPAddress.TryParse(keyAndValue.Value, out destination)) {
							Issues.AddIssue("Destination Address", keyAndValue.Value, line);
							return null;
						}
						break;
					case "sport":
						if (!int.TryParse(keyAndValue.Value, out sourcePort)) {
							Issues.AddIssue("Source Port", keyAndValue.Value, line);
							return null;
						}
						break;
					case "dport":
						if (!int.TryParse(keyAndValue.Value, out destinationPort)) {
							Issues.AddIssue("Destination Port", keyAndValue.Value, line);
							return null;
						}
						break;
					case "smac":
						record.SourceMac = keyAndValue.Value;
						break;
					case "interface":
						record.Interface = keyAndValue.Value;
						break;
					case "name":
						record.Name = keyAndValue.Value;
						break;
					// Unrecognised tags are kept as "tag: value" and joined with ", ", for example
					// "ttl: 64, len: 40".
					default:
						if (record.Message == "") {
							record.Message = keyAndValue.Key + ": " + keyAndValue.Value;
						} else {
							record.Message = record.Message + ", " + keyAndValue.Key + ": " + keyAndValue.Value;
						}
						break;
				}
			}
			// The IPEndPoint constructor accepts ports only from 0 to 65535 and throws for any
			// other value.
			record.Source = new IPEndPoint(source, sourcePort);
			record.Destination = new IPEndPoint(destination, destinationPort);

			record.ID = fields[0];
			record.Firewall = fields[2];
			int priority;
			if (int.TryParse(fields[3], out priority)) {
				record.Priority = priority;
			} else {
				Issues.AddIssue("Priority", fields[3], line);
				return null;
			}
			int logCategory;
			if (int.TryParse(fields[5], out logCategory)) {
				record.LogCategory = logCategory;
			} else {
				Issues.AddIssue("Log Category", fields[5], line);
				return null;
			}

			return record;
		}

		/// <summary>
		/// Return prefix value that begins each line
		/// </summary>
		protected sealed override string Prefix {
			get {return "<129>";}
		}

		/// <summary>
		/// Return expected number of fields
		/// </summary>
		protected sealed override int ExpectedFields
		{
			// Process reads indices 0 to 5, matching this count.
			get {return 6;}
		}
	}
}
