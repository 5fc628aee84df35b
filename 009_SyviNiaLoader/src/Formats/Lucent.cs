using System;
using System.Collections.Generic;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// This format has been designed to parse CyberGuard's Lucent Firewall
  /// and has been tested with version 6.0.
	/// </summary>
	/// <see cref="http://www.cyberguardcorp.co.uk/default.asp?contentid=42"/>
	[Serializable]
	[FormatInfo("Lucent", "VPN Firewall Brick", "6.0")]
	[FormatSchema(typeof(LucentSchema))]
	public class Lucent : TextFormat
	{

		#region Class for Network State table
		/// <summary>
		/// A private class for holding the state of the network
		/// </summary>
		private class NetworkState
		{
			/// <summary>Lu1FW0001 - Date and Time of connection</summary>
			internal DateTime DateTime;
			/// <summary>Lu1FW0002 - Log record origins</summary>
			internal string Origin;
			/// <summary>Lu1FW0003 - Firewall name</summary>
			internal string FirewallName;
			/// <summary>Lu1FW0005 - Specifies the access group (rule group) of the traffic</summary>
			internal string Group;
			/// <summary>Lu1FW0006 - Specifies the fixed security zone for the source and destination 
			/// addresses of the traffic. GATEWAY, CORPORATE, DMZ, EXTRANET, ETX{n}</summary>
			internal string Zone;
			/// <summary>Lu1FW0007 - Direction of traffic, FORWARD or INBOUND</summary>
			internal string Direction;
			/// <summary>(LU1FW0008) - Source IP address</summary>
			internal IPAddress SourceAddress;
			/// <summary>(LU1FW0008) - Destination IP address</summary>
			internal IPAddress DestAddress;
			/// <summary>(LU1FW0011) - Specifies the IP protocol of the traffic</summary>
			internal int IpProtocol;
			/// <summary>Lu1FW0012 - Specifies source port</summary>
			internal int SourcePort;
			/// <summary>Lu1FW0012 - Specifies destination port</summary>
			internal int DestPort;
			/// <summary>Lu1FW0023 - Specifies the action taken on the traffic 
			/// (PERMIT, DENY, ALERT, CONNBEGIN)</summary>
			internal string Action;
			/// <summary>Lu1FW0017 - Specifies the interface number on which the 
			/// traffic is received</summary>
			internal string RecvInterface;
			/// <summary>Lu1FW0018 - Specifies the interface number to which the traffic is sent</summary>
			internal string SendInterface;
			/// <summary>Lu1FW0024 - Lists the alert codes for the log alerts. </summary>
			internal string AlrCode;
			/// <summary>Lu1FW0025 - Specifies the rule referred to most recently</summary>
			internal int RuleNum;
			/// <summary>Lu2FW0041 - Specifies the VLAN identifier on which the traffic is received</summary>
			internal string RecvVLANId;
			/// <summary>Lu2FW0042 - Specifies the VLAN identifier on which the traffic is sent</summary>
			internal string SendVLANId;
			/// <summary>Lu1FW0019 - Specifies the number of packets in the forward direction</summary>
			internal int FwdPackets;
			/// <summary>Lu1FW0020 - Specifies the number of reverse packets</summary>
			internal int RevPackets;
			/// <summary>Lu1FW0021 - Specifies the number of bytes in forward direction</summary>
			internal int FwdBytes;
			/// <summary>Lu1FW0022 - Specifies the number of bytes in the reverse direction</summary>
			internal int RevBytes;
			/// <summary>Lu1FW0027 - Elapsed Time</summary>
			internal TimeSpan ElpsdTime;
			/// <summary>Lu2FW0036 - TimeOut Reason</summary>
			internal string TimeoutReason;
			/// <summary>Lu1FW0040 - Specifies the action taken at the end of the connection</summary>
			internal string ActionAbbrev;
			/// <summary>Lu2FW0039 - Specifies the number of invalid TCP segment in the 
			/// forward direction</summary>
			internal int FwdInvSegments;
			/// <summary>Lu2FW0040 - Specifies the number of invalid TCP segments in the 
			/// reverse direction</summary>
			internal int RevInvSegments;
		}
		#endregion

		#region Fields / properties

		/// <summary>Temporary storage for accumulating session entries until their end record.</summary>
		private Dictionary<string, NetworkState> table;

		#endregion

		#region Constructor

		public Lucent()
		{
		}
		#endregion

		#region Members

		public override object Current
		{
			get { return current; }
		}

		protected LucentSchema current;
		/// <summary>
		/// Date text taken from the last #START line. Records carry only hhmmss, so records read
		/// before any #START line have no date part.
		/// </summary>
		private string logDate;
		#endregion

		#region Control override

		public override bool Open()
		{
			current = new LucentSchema();
			// Holds sessions that are still open. Each Open starts empty, and begin records still
			// waiting at Close are dropped without a record.
			table = new Dictionary<string, NetworkState>();
			return base.Open();
		}

		public override void Close()
		{
			base.Close();
			current = null;
			table = null;
		}
		#endregion

		#region Parse

		/// <summary>
		/// Begin (0) and attack (3) records are stored in the table and give no record themselves.
		/// A record is produced only when an end record (1) with the same key arrives, and it is
		/// merged with the stored values.
		/// </summary>
		protected override bool Parse(string line)
		{
			// Skip log header, and log footer lines.
			if (line.StartsWith("#START", StringComparison.Ordinal) || line.StartsWith("#END", StringComparison.Ordinal))
			{
				if (line.StartsWith("#START", StringComparison.Ordinal))
				{
					string[] fields = LoaderSupport.ExtractStrings(line, " ");
					System.Text.StringBuilder sbLogDate = new System.Text.StringBuilder();
					// Keeps fields 1 and 3 whole and the first three characters of field 2, joined
					// by spaces. This becomes the date for every record that follows.
					sbLogDate.Append(fields[1]).Append(" ").Append(fields[2].Substring(0, 3)).Append(" ").Append(fields[3]);
					logDate = sbLogDate.ToString();
				}
				// Header and footer lines give no record and add no issue.
				return false;
			}

			// We don't support audit records, skip these and accept only the following log codes:
			// 0 (VPN/Firewall management logs), 1 (Firewall Policy Check Logs), 3 (Invalid Firewall Attack logs)
			if (!line.StartsWith("0:", StringComparison.Ordinal) && !line.StartsWith("1:", StringComparison.Ordinal) && !line.StartsWith("3:", StringComparison.Ordinal))
				return false;

			string[] arrRows = LoaderSupport.ExtractStrings(line, ":");

			System.Text.StringBuilder sbId = new System.Text.StringBuilder();
			string entryId = sbId.Append(arrRows[6]).Append(arrRows[7]).Append(arrRows[8]).Append(arrRows[10]).Append(arrRows[11]).ToString();

			NetworkState netState = new NetworkState();
			/* Log Row types:
			 * 0: Session Begin log	
			 * 1: Session End log
			 * 3: Invalid Firewall Attack log */
			#region Session Begin log and Invalid Firewall Attack log (3)
			if (arrRows[0].StartsWith("0", StringComparison.Ordinal) || arrRows[0].StartsWith("3", StringComparison.Ordinal))
			{
				// If the key already exists, the stored entry is overwritten field by field. The
				// entry is added before any check, so a line rejected below still leaves a partly
				// filled entry under this key.
				if (!table.ContainsKey(entryId))
					table.Add(entryId, netState);

				//Set up date/time of record

				int hour;
				// Field 3 is hhmmss, e.g. "135502" gives 13, 55 and 02.
				if (!int.TryParse(arrRows[3].Substring(0, 2), out hour)) 
					return Issues.AddIssue("Hour", arrRows[3].Substring(0, 2), line);
				
				int minutes;
				if (!int.TryParse(arrRows[3].Substring(2, 2), out minutes))
					return Issues.AddIssue("Minute", arrRows[3].Substring(2, 2), line);

				int seconds;
				if (!int.TryParse(arrRows[3].Substring(4, 2), out seconds))
					return Issues.AddIssue("Second", arrRows[3].Substring(4, 2), line);

				System.Text.StringBuilder sbLogDate = new System.Text.StringBuilder();
				// The parts are appended as ints, so leading zeros drop, e.g. "<date> 13:55:2".
				// DateTime.TryParse then uses the current culture. On failure it leaves
				// DateTime.MinValue, and no issue is added.
				sbLogDate.Append(logDate).Append(" ").Append(hour).Append(":").Append(minutes).Append(":").Append(seconds);
				
				DateTime logDateTime;
				DateTime.TryParse(sbLogDate.ToString(), out logDateTime);
				table[entryId].DateTime = logDateTime;
				table[entryId].Origin = arrRows[1];
				table[entryId].FirewallName = arrRows[2];
				table[entryId].Group = arrRows[4];
				table[entryId].Zone = arrRows[5];
				table[entryId].Direction = arrRows[6];
				IPAddress ip;
				if (!IPAddress.TryParse(arrRows[7], out ip))
					return Issues.AddIssue("SourceAddress", arrRows[7], line);
				table[entryId].SourceAddress = ip;
				if (!IPAddress.TryParse(arrRows[8], out ip)) 
					return Issues.AddIssue("DestAddress", arrRows[8], line);
				table[entryId].DestAddress = ip;
				int integervalue;
				if (!int.TryParse(arrRows[9], out integervalue))
					return Issues.AddIssue("IpProtocol", arrRows[9], line);
				table[entryId].IpProtocol = integervalue;
				if(!int.TryParse(arrRows[10], out integervalue))
					return Issues.AddIssue("SourcePort", arrRows[10], line);
				table[entryId].SourcePort = integervalue;
				if (!int.TryParse(arrRows[11], out integervalue))
					return Issues.AddIssue("DestPort", arrRows[11], line);
				table[entryId].DestPort = integervalue;	
				// Attack records carry four more fields before the action, so the action is at
				// index 16 instead of 12. VLAN ids are present only when index 22 exists.
				if (arrRows[0] == "3")
				{
					table[entryId].Action = arrRows[16];
					table[entryId].RecvInterface = arrRows[17];
					table[entryId].SendInterface = arrRows[18];
					table[entryId].AlrCode = arrRows[19];
					if (!int.TryParse(arrRows[20], out integervalue))
						return Issues.AddIssue("RuleNumber", arrRows[20], line);
					table[entryId].RuleNum = integervalue;
					if (arrRows.Length > 22)
					{
						table[entryId].RecvVLANId = arrRows[21];
						table[entryId].SendVLANId = arrRows[22];
					}
					else
					{
						table[entryId].RecvVLANId = "";
						table[entryId].SendVLANId = "";
					}
				}
				else // Session Begin log
				{
					table[entryId].Action = arrRows[12];
					table[entryId].RecvInterface = arrRows[13];
					table[entryId].SendInterface = arrRows[14];
					table[entryId].AlrCode = arrRows[15];
					if (!int.TryParse(arrRows[16], out integervalue))
						return Issues.AddIssue("RuleNumber", arrRows[16], line);
					table[entryId].RuleNum = integervalue;
					// VLAN ids are present only when index 18 exists. Otherwise they are empty
					// strings.
					if (arrRows.Length > 18)
					{
						table[entryId].RecvVLANId = arrRows[17];
						table[entryId].SendVLANId = arrRows[18];
					}
					else
					{
						table[entryId].RecvVLANId = "";
						table[entryId].SendVLANId = "";
					}
				}
			}
			#endregion
			#region Session End log
			else
			{
				// An end record with no stored begin record is dropped without an issue.
				if (!table.ContainsKey(entryId))
					return false;
				// A begin record that failed before its addresses were read leaves no usable entry.
				if (table[entryId].SourceAddress == null || table[entryId].DestAddress == null)
				{
					table.Remove(entryId);
					return false;
				}

				int integervalue;
				// Session End log (1) only
				if (!int.TryParse(arrRows[12], out integervalue))
					return Issues.AddIssue("FwdPackets", arrRows[12], line);
				table[entryId].FwdPackets = integervalue;
				if (!int.TryParse(arrRows[13], out integervalue))
					return Issues.AddIssue("RevPackets", arrRows[13], line);
				table[entryId].RevPackets = integervalue;
				if (!int.TryParse(arrRows[14], out integervalue))
					return Issues.AddIssue("FwdBytes", arrRows[14], line);
				table[entryId].FwdBytes = integervalue;
				if (!int.TryParse(arrRows[15], out integervalue))
					return Issues.AddIssue("RevBytes", arrRows[15], line);
				table[entryId].RevBytes = integervalue;
				// Field 16 is the elapsed time in milliseconds.
				table[entryId].ElpsdTime = LoaderSupport.ConvertMilliToTimeSpan(arrRows[16]);
				table[entryId].TimeoutReason = arrRows[17];
				// Version 2 log records parsing
				if (arrRows.Length > 18)
				{
					table[entryId].ActionAbbrev = arrRows[18];
					if (arrRows[21] != "")
					{
						if (!int.TryParse(arrRows[21], out integervalue))
							return Issues.AddIssue("FwdInvSegments", arrRows[21], line);
						table[entryId].FwdInvSegments = integervalue;
					}
					else
					{
						table[entryId].FwdInvSegments = 0;
					}
					if (arrRows[22] != "")
					{
						if (!int.TryParse(arrRows[22], out integervalue))
							return Issues.AddIssue("RevInvSegments", arrRows[22], line);
						table[entryId].RevInvSegments = integervalue;
					}
					else
					{
						table[entryId].RevInvSegments = 0;
					}
				}
				else
				{
					table[entryId].ActionAbbrev = "";
					table[entryId].FwdInvSegments = 0;
					table[entryId].RevInvSegments = 0;
				}

				// All values come from the stored begin entry, except the counters just read from
				// the end record.
				current.DateTime = table[entryId].DateTime;														// Lu1FW0001
				current.Action = table[entryId].Action;															// Lu1FW0023
				current.ActionAbbreviation = table[entryId].ActionAbbrev;										// Lu1FW0040
				current.AlrCode = table[entryId].AlrCode;														// Lu1FW0024 (list of alert codes in comma seperated format)
				// The IPEndPoint constructor throws for a port outside 0–65535 or a null address,
				// and that is not caught here.
				current.DestinationIPPort = new IPEndPoint(table[entryId].DestAddress, table[entryId].DestPort);// Lu1FW0008, Lu1FW0012
				current.SourceIPPort = new IPEndPoint(table[entryId].SourceAddress, table[entryId].SourcePort);	// Lu1FW0008, Lu1FW0012
				current.Direction = table[entryId].Direction;													// Lu1FW0007
				current.ElapsedTime = table[entryId].ElpsdTime;													// Lu1FW0027
				current.Firewall = table[entryId].FirewallName;													// Lu1FW0003
				current.FwdBytes = table[entryId].FwdBytes;														// Lu1FW0021
				current.FwdInvSegments = table[entryId].FwdInvSegments;										// Lu2FW0039
				current.FwdPacket = table[entryId].FwdPackets;													// Lu1FW0019
				current.Group = table[entryId].Group;															// Lu1FW0005
				current.IPProtocol = table[entryId].IpProtocol;													// Lu1FW0011
				current.Origin = table[entryId].Origin;															// Lu1FW0002
				current.ReceiveInterface = table[entryId].RecvInterface;										// Lu1FW0017
				current.RecvVlanId = table[entryId].RecvVLANId;													// Lu2FW0041
				current.RevBytes = table[entryId].RevBytes;														// Lu1FW0022
				current.RevInvSegments = table[entryId].RevInvSegments;											// Lu2FW0040
				current.RevPacket = table[entryId].RevPackets;													// Lu1FW0020
				current.RuleNumber = table[entryId].RuleNum;													// Lu1FW0025
				current.SendInterface = table[entryId].SendInterface;											// Lu1FW0018
				current.SendVlanId = table[entryId].SendVLANId;													// Lu2FW0042
				current.TimeoutReason = table[entryId].TimeoutReason;											// Lu2FW0036
				current.Zone = table[entryId].Zone;																// Lu1FW0006
				
				// Clear from entryId dictionary table
				table.Remove(entryId);

				// The entry was removed above, so the same key can start a new session.
				return true;
			}
			#endregion

			// Begin and attack records reach this point and give no record on their own.
			return false;
		}
		#endregion
	}
}
