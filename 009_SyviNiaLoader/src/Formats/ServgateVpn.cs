/*
 * Turns one VPN log line into a ServgateVpnSchema row. Fixed fields are taken by position, and
 * field 9 is split on ", " into pieces. InSpi and OutSpi values get their own columns, while every
 * other piece is joined into Message.
 */
using System;

using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// Log Parser for ServGate VPN logs
	/// </summary>
	[Serializable][FormatSchema(typeof(ServgateVpnSchema))]
	[FormatInfo("ServGate", "SGOS v4.5 - VPN Log", "")]
	public sealed class ServgateVpn : ServgateBase
	{	
		/// <summary>
		/// Process each line's data
		/// </summary>
		/// <param name="fields">Array of fields</param>
		/// <returns>LogRow object of the data for this log's schema</returns>
		protected sealed override object Process(string[] fields)
		{
			ServgateVpnSchema record = new ServgateVpnSchema();

			record.DateTime = ConvertDate(fields[1]);
			record.Message = "";
			record.InSpi = "";
			record.OutSpi = "";
			string[] messageFields = fields[9].Split(new string[] { ", " }, StringSplitOptions.None);

			foreach (string s in messageFields)
			{
				// Splits at the first space or colon only. So "InSpi:0x1f" gives tag "InSpi" and
				// data "0x1f", while "InSpi: 0x1f" gives data " 0x1f" with its leading space kept.
				string[] logInfo = s.Split(new char[] {' ', ':'}, 2);
				// A piece with neither a space nor a colon has no tag and goes straight into
				// Message.
				if (logInfo.Length < 2) {
					if (record.Message == "") {
						record.Message = s;
					} else {
						record.Message = record.Message+", "+s;
					}
				} else {
					string tag = logInfo[0];
					string data = logInfo[1];

					switch (tag)
					{
						case "InSpi":
							record.InSpi = data;
							break;
						case "OutSpi":
							record.OutSpi = data;
							break;
						// Other tagged pieces are kept whole rather than as tag and data, so
						// Message reads as it did in the log.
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
			record.User = fields[4];
			record.Vpn = fields[5];
			record.Type = fields[6];
			record.Phase = fields[7];
			record.PeerGateway = fields[8];
			if (int.TryParse(fields[10], out logCategory)) {
				record.LogCategory = logCategory;
			} else {
				Issues.AddIssue("Log Catgeory", fields[10], line);
				return null;
			}

			return record;
		}

		/// <summary>
		/// Return prefix value that begins each line
		/// </summary>
		protected sealed override string Prefix {
			get {return "<133>";}
		}

		/// <summary>
		/// Return expected number of fields
		/// </summary>
		protected sealed override int ExpectedFields
		{
			// Process reads indices 0 to 10, matching this count.
			get {return 11;}
		}
	}
}
