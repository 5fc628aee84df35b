/*
 * Parses delimited CheckPoint Firewall-1 log lines whose column layout is set by the user, not
 * detected: AllLocations maps each entry of AllFields to a column index, or -1 when that field is
 * absent from the log. The column count, delimiter, quoting, that mapping and a LoaderSetup flag
 * are persisted by Write and Read in a fixed element order. Open creates one schema record and
 * resets the date pattern. Each Parse call splits a line, repairs lines with surplus columns, and
 * converts every mapped column into that same record. Close drops the record, and Detect always
 * returns false.
 */
using System;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using SyviNia.Common;
using SyviNia.Loader.Formats.Display;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// Values from mapped columns are written into the shared record; unmapped fields are never
	/// assigned, so they keep whatever the record already held.
	/// </summary>
	[FormatSchema(typeof(Schemas.CheckPointFWSchema))]
	[Serializable]
	public class Firewall1CustomFormat : TextFormat
	{
		#region Fields

		/// <summary>
		/// Number of columns a line must split into; lines with fewer are rejected, and lines with
		/// more go through the surplus-column repair in Parse.
		/// </summary>
		private int fieldCount;
		/// <summary>
		/// Separator passed to the LoaderSupport split helpers; the resource and information
		/// repairs rejoin columns with a literal semicolon whatever this is set to.
		/// </summary>
		private string delimiter;
		/// <summary>
		/// When true, Parse splits with ExtractQuotes instead of ExtractStrings.
		/// </summary>
		private bool quoteEncaped;
		/// <summary>
		/// Single record reused for every line between Open and Close, and returned by Current.
		/// </summary>
		protected Schemas.CheckPointFWSchema current;

		#endregion

		/// <summary>
		/// Raw field names in a fixed order; a name's position is the index Parse uses into
		/// AllLocations (36 is ike, 62 resource, 88 information), so reordering or inserting
		/// entries would remap every field.
		/// </summary>
		private static string[] allFields = new string[] {
											 "action",
											 "additionals",
											 "agent",
											 "alert",
											 "attack",
											 "attack info",
											 "bytes",
											 "cat_server",
											 "category",
											 "certificate dn",
											 "code",
											 "community",
											 "cookiei",
											 "cookier",
											 "cpmad",
											 "date",
											 "dce-rpc interface uid",
											 "decryption failure",
											 "dst",
											 "dstkeyid",
											 "dstname",
											 "during_sec",
											 "elapsed",
											 "encryption fail reason",
											 "encryption failure",
											 "error notification",
											 "fragments_dropped",
											 "from",
											 "i/f_dir",
											 "i/f_name",
											 "icmp",
											 "icmp-code",
											 "icmp-type",
											 "ike ids",
											 "ike log",
											 "ike notification",
											 "ike",
											 "ip pool",
											 "ip_id",
											 "ip_len",
											 "ip_offset",
											 "len",
											 "message",
											 "message_info",
											 "methods",
											 "msgid",
											 "nat_addtnl_rulenum",
											 "nat_rulenum",
											 "negotiation id",
											 "num",
											 "orig",
											 "orig_from",
											 "orig_to",
											 "packets",
											 "partner",
											 "peer gateway",
											 "port",
											 "product",
											 "proto",
											 "reason",
											 "reject_category",
											 "res_action",
											 "resource",
											 "rpc_prog",
											 "rule",
											 "s_port",
											 "scheme",
											 "service",
											 "spi",
											 "src",
											 "srckeyid",
											 "srcname",
											 "start_time",
											 "sys_msgs",
											 "tcp packet out of state",
											 "tcp sequence validator",
											 "tcp_flags",
											 "th_flags",
											 "time",
											 "to",
											 "type",
											 "user",
											 "vpn_user",
											 "xlatedport",
											 "xlatedst",
											 "xlatesport",
											 "xlatesrc",
											 "interface",
											 "information",
											 "src_port"
										 };

		/// <summary>
		/// Display names matched entry for entry with allFields, so both arrays must keep the same
		/// length and order.
		/// </summary>
		private static string[] longNames = new string[] {
											 "Action",
											 "Additionals",
											 "Agent",
											 "Alert",
											 "Attack",
											 "Attack Info",
											 "Bytes",
											 "CatServer",
											 "Category",
											 "Certificate DN",
											 "Code",
											 "Community",
											 "Cookie-I",
											 "Cookie-R",
											 "Cpmad",
											 "Date",
											 "DCE-RPC Interface UID",
											 "Decryption Failure",
											 "Destination",
											 "Destination Key ID",
											 "Destination Name",
											 "Time Taken",
											 "Elapsed",
											 "Encryption Fail Reason",
											 "Encryption Failure",
											 "Error Notifications",
											 "Fragments Dropped",
											 "From",
											 "Interface Direction",
											 "Interface Name",
											 "ICMP",
											 "ICMP Code",
											 "ICMP Type",
											 "IKE ID",
											 "IKE Log",
											 "IKE Notification",
											 "IKE",
											 "IP Pool",
											 "IP ID",
											 "IP Length",
											 "IPOffset",
											 "Length",
											 "Message",
											 "Message Info",
											 "Methods",
											 "Message ID",
											 "NAT Addtional Rule Number",
											 "NAT Rule Number",
											 "Negotiation ID",
											 "Number",
											 "Origin",
											 "Origin From",
											 "Origin To",
											 "Packets",
											 "Partner",
											 "Peer Gateway",
											 "Port",
											 "Product",
											 "Protocol",
											 "Reason",
											 "Reject Category",
											 "Res-Action",
											 "Resource",
											 "RPC Program",
											 "Rule",
											 "Service Port",
											 "Scheme",
											 "Service",
											 "Service Provider Interface",
											 "Source",
											 "Source Key ID",
											 "Source Name",
											 "StartTime",
											 "System Message",
											 "TCP Packet Out Of State",
											 "TCP Sequence Validator",
											 "TCP Flags",
											 "TH Flags",
											 "Time",
											 "To",
											 "Type",
											 "User",
											 "VPN User",
											 "Translated Destination Port",
											 "Translated Destination",
											 "Translated Source Port",
											 "Translated Source",
											 "Interface",
											 "Information",
											 "Source Port"
										 };

		#region Construction

		public Firewall1CustomFormat() 
			: base()
		{
			// Starts unconfigured, so Parse reports a fatal issue until a mapping has been set and
			// this flag turned on.
			loaderSetup = false;

			fieldCount = 10;
			quoteEncaped = true;
			delimiter = ";";

			// Marks every field as absent from the log until it is mapped to a column.
			for (int x = 0; x < allLocations.Length; x++)
			{
				allLocations[x] = -1;
			}
		}

		#endregion

		#region Properties

		public int FieldCount
		{
			get { return fieldCount; }
			set { fieldCount = value; }
		}
		
		public string Delimiter
		{
			get { return delimiter; }
			set { delimiter = value; }
		}
		
		public bool QuoteEncaped
		{
			get { return quoteEncaped; }
			set { quoteEncaped = value; }
		}

		#endregion
		
		#region Form Methods

		public override BlankForm Edit()
		{
			return new CheckPointCustomForm(this);
		}

		#endregion

		#region Format Methods

		public override object Current
		{
			get { return current; }
		}
		
		/// <summary>
		/// Two day-month-year patterns: month name with no separators and a four-digit year, and
		/// dash-separated with a two-digit year; Parse switches between them when a timestamp
		/// fails.
		/// </summary>
		private string dtFormat1 = "dMMMyyyy H:mm:ss";
		private string dtFormat2 = "d-MMM-yy H:mm:ss";
		/// <summary>
		/// Pattern tried first for each line; Parse flips it on a failed timestamp and does not
		/// flip it back, so later lines start with the last pattern tried until Open resets it.
		/// </summary>
		private string dtFormat;
		public override bool Open()
		{
			dtFormat = dtFormat1;

			// A fresh record per Open, so values from an earlier run do not carry into this one.
			current = new Schemas.CheckPointFWSchema();

			return base.Open();
		}

		public override void Close()
		{
			base.Close ();

			current = null;
		}

		/// <summary>
		/// Always returns false, so automatic detection never picks this format.
		/// </summary>
		public override bool Detect()
		{
			return false;
		}

		#endregion

		#region Parsing

		public string[] AllFields { get { return allFields; } }
		public string[] LongNames { get { return longNames; } }

		/// <summary>
		/// Column index for each entry of allFields, with -1 meaning unmapped; it is sized from
		/// allFields so the indexes line up.
		/// </summary>
		private int[] allLocations = new int[Firewall1CustomFormat.allFields.Length];
		/// <summary>
		/// Parse reads this array at fixed indexes up to 89, so any array assigned here needs at
		/// least allFields.Length entries.
		/// </summary>
		public int[] AllLocations { get { return allLocations; } set { allLocations = value; } }

		private bool loaderSetup;
		
		public bool LoaderSetup
		{
			get { return loaderSetup; }
			set { loaderSetup = value; }
		}
		

		/// <summary>
		/// Writes the base settings first, then these five elements in exactly the order Read
		/// expects them.
		/// </summary>
		public override void Write(XmlWriter writer)
		{
			base.Write (writer);

			writer.WriteElementString("FieldCount", FieldCount.ToString());
			writer.WriteElementString("LoaderSetup", LoaderSetup.ToString());
			writer.WriteElementString("QuoteEncaped", QuoteEncaped.ToString());
			writer.WriteElementString("Delimiter", Delimiter);
			XmlSupport.WriteIntArray (writer, "AllLocations", AllLocations);
		}

		public override void Read(XmlReader reader)
		{
			base.Read (reader);

			// Reads the custom settings only when the next element is FieldCount, so data without
			// them leaves the constructor defaults. Once entered, all five elements must follow in
			// Write's order, or ReadElementString throws.
			if (reader.NodeType != XmlNodeType.EndElement && reader.Name == "FieldCount")
			{
				FieldCount = int.Parse(reader.ReadElementString("FieldCount"));
				LoaderSetup = bool.Parse(reader.ReadElementString("LoaderSetup"));
				QuoteEncaped = bool.Parse(reader.ReadElementString("QuoteEncaped"));
				Delimiter = reader.ReadElementString("Delimiter");
				AllLocations = XmlSupport.ReadIntArray (reader, "AllLocations");
			}
		}

		/// <summary>
		/// Runs Parse only for its boolean result and then clears Issues, which also discards any
		/// issues recorded before the call.
		/// </summary>
		public bool TryParse(string line)
		{
			bool result = Parse (line);
			this.Issues.Clear();
			return result;
		}

		protected override bool Parse (string line)
		{
			// Returns the fatal issue's result without looking at the line.
			if (!loaderSetup) return Issues.AddFatal("Loader has not been configured in the advanced section.");
			// Only an exactly empty string is skipped here, with no issue recorded; a
			// whitespace-only line is trimmed below and goes on to the field count check.
			if (line == "") return false;

			string timeTemp = "";
			string dateTemp = "";
			IPAddress ip;
			// Short alias for the mapping; each entry holds a column index or -1.
			int[] loc = allLocations;

			string[] els;
			if (quoteEncaped)
				els = LoaderSupport.ExtractQuotes (line.Trim(), delimiter);
			else
				els = LoaderSupport.ExtractStrings (line.Trim(), delimiter);

			// Fewer columns than configured is always a field count issue. More columns are
			// accepted only when ike, resource or information is mapped.
			if (els.Length != fieldCount)
			{
				if (els.Length > fieldCount)
				{
					// A line with too many columns is only repaired when the field at index 36, 62
					// or 88 is mapped; otherwise it is rejected as a field count issue.
					if (loc[36] != -1 || loc[62] != -1 || loc[88] != -1)
					{
						// Bug in Checkpoint fw-1 means default formats don't comply to the CheckPointFWSchema.
						// To fix we concatenate all the URI text back into the same field (great success)
						int column;
						// Surplus columns not yet absorbed by a repair below.
						int surplus = els.Length - fieldCount;
						// The ike repair joins the next column onto ike with '. ' and moves every
						// later column one place left. Example: 11 columns, fieldCount 10, ike at
						// column 3: els[3] gains els[4], els[4..9] take els[5..10], els[10]
						// becomes null and surplus drops from 1 to 0. It runs whenever ike is
						// mapped, whichever field produced the surplus.
						if (loc[36] != -1)
						{
							els[loc[36]] += ". " + els[loc[36] + 1];
							for (column = 1; column <= els.Length - loc[36] - 2; column++)
							{
								els[loc[36] + column] = els[loc[36] + column + 1];
							}
							els[els.Length-1] = null;
							surplus--;
						}

						// The resource repair runs only when the resource column and the one after
						// it are both non-empty, and it absorbs all surplus still left.
						if (loc[62] != -1 && els[loc[62]] != "" && els[loc[62] + 1] != "")
						{
							// Number of surplus columns left. With 12 columns, fieldCount 10 and
							// no IKE repair, shift is 2, so two columns are joined back into the
							// resource and the last two slots are nulled.
							int shift = surplus;
							surplus = 0;
							for (column = 1; column <= shift; column++)
							{
								// Appends the next shift columns to the resource, each after a
								// semicolon.
								els[loc[62]] += ";" + els[loc[62] + column];
							}
							
							// Moves the columns after the resource left by shift, filling
							// positions up to index fieldCount - 1.
							for (column = 1; column <= fieldCount - loc[62] - 1; column++)
							{
								els[loc[62] + column] = els[loc[62] + column + shift];
							}
							
							// Nulls the trailing slots whose values were moved; the array keeps
							// its length, so els.Length stays above fieldCount.
							for (column = 1; column <= shift; column++)
							{
								els[els.Length-column] = null;
							}
						}

						// Some ICMP Information fields have semi-colons as part of the information data.
						if (loc[88] != -1 && els[loc[88]] != "")
						{
							// Uses the same arithmetic as the resource repair, on the surplus
							// columns the repairs above have not absorbed.
							int shift = surplus;
							// Unlike the resource repair, this checks only that the information
							// column is non-empty and leaves surplus unchanged. If the resource
							// repair already ran, shift is 0 and these loops join and move
							// nothing.
							for (int i = 1; i <= shift; i++)
							{
								els[loc[88]] += ";" + els[loc[88] + i];
							}
							
							for (int i = 1; i <= fieldCount - loc[88] - 1; i++)
							{
								els[loc[88] + i] = els[loc[88] + i + shift];
							}
							
							for (int i = 1; i <= shift; i++)
							{
								els[els.Length - i] = null;
							}
						}
					}
					else 
					{
						// Surplus columns while none of the three repairable fields is mapped.
						return Issues.AddFieldCountIssue(FieldCount, els.Length, line);
					}
				}
				else
				{
					return Issues.AddFieldCountIssue(FieldCount, els.Length, line);
				}
			}

			// A value of exactly '-' becomes an empty string, so the empty checks below treat it
			// as missing; nulls left by the repairs are not changed.
			for (int x = 0; x < els.Length; x++)
				if (els[x] == "-")
					els[x] = "";

			// ACTION
			if (loc[0] != -1) current.Action = els[loc[0]];
			// ADDITIONALS
			if (loc[1] != -1) current.Additionals = els[loc[1]];
			// AGENT
			if (loc[2] != -1) current.Agent = els[loc[2]];
			// ALERT
			if (loc[3] != -1) current.Alert = els[loc[3]];
			// ATTACK
			if (loc[4] != -1) current.Attack = els[loc[4]];
			// ATTACK INFO
			if (loc[5] != -1) current.AttackInfo = els[loc[5]];
			// BYTES
			long tempLong = 0;
			// An empty Bytes value stores 0, because tempLong was just set to 0; a non-numeric
			// value ends the line with an issue. tempLong is then reused by the later numeric
			// fields.
			if (loc[6] != -1) 
			{
				if (els[loc[6]] != "" && !long.TryParse(els[loc[6]], out tempLong))
				{
					return Issues.AddIssue("Bytes", els[loc[6]], line);
				}
				else
				{
					current.Size = tempLong;
				}
			}
			// CAT SERVER
			if (loc[7] != -1) current.CatServer = els[loc[7]];
			// CATEGORY
			if (loc[8] != -1) current.Category = els[loc[8]];
			// CERTICATE DN
			if (loc[9] != -1) current.CertificateDN = els[loc[9]];
			// CODE
			if (loc[10] != -1) current.Code = els[loc[10]];
			// COMMUNITY
			if (loc[11] != -1) current.Community = els[loc[11]];
			// COOKIE-I
			if (loc[12] != -1) current.CookieI = els[loc[12]];
			// COOKIE-R
			if (loc[13] != -1) current.CookieR = els[loc[13]];
			// CPMAD
			if (loc[14] != -1) current.Cpmad = els[loc[14]];
			// DATE
			if (loc[15] != -1) dateTemp = els[loc[15]];
			// DCE-RPC INTERFACE UID
			if (loc[16] != -1) current.DCERPCInterfaceUID = els[loc[16]];
			// DECRYPTION FAILURE
			if (loc[17] != -1) current.DecryptionFailure = els[loc[17]];
			// DST
			if (loc[18] != -1)
			{
				// Cleared first, so a textual destination from a previous line is not left beside
				// a new address. An empty value becomes IPAddress.Any, and a value that is not an
				// address is kept only as text.
				current.DestinationString = "";
				string dst = els[loc[18]];

				if (dst == "")
				{
                    current.DestinationAddress = IPAddress.Any;
				}
				else if (IPAddress.TryParse(dst, out ip))
				{
					current.DestinationAddress = ip;
				}
				else
				{
					current.DestinationString = dst;
				}
			}
			// DSTKEYID
			if (loc[19] != -1) current.DstKeyID = els[loc[19]];
			// DSTNAME
			if (loc[20] != -1) current.DstName = els[loc[20]];
			// DURING SEC
			if (loc[21] != -1)
			{
				// The numeric fields from here on share one pattern: empty gives 0, a value
				// long.TryParse accepts is stored (cast to int for int properties), and anything
				// else adds an issue and stops the line.
				if (els[loc[21]] == "")
				{
					current.DuringSec = 0;
				}
				else if (long.TryParse(els[loc[21]], out tempLong))
				{
					current.DuringSec = tempLong;
				}
				else
				{
					return Issues.AddIssue("During Sec", els[loc[21]], line);
				}
			}
			// ELAPSED
			if (loc[22] != -1)
			{
				if (els[loc[22]] == "")
				{
					current.Elapsed = TimeSpan.Zero;
				}
				else
				{
					TimeSpan newSpan;
					// Anything TimeSpan.TryParse rejects stops the line with an issue; an empty
					// value is stored as TimeSpan.Zero.
					if (!TimeSpan.TryParse(els[loc[22]], out newSpan))
					{
						return Issues.AddIssue("Elapsed", els[loc[22]], line);
					}
					else
					{
						current.Elapsed = newSpan;
					}
				}
			}
			// ENCRYPTION FAIL REASON
			if (loc[23] != -1) current.EncryptionFailReason = els[loc[23]];
			// ENCRYPTION FAILURE
			if (loc[24] != -1) current.EncryptionFailure = els[loc[24]];
			// ERROR NOTIFICATION
			if (loc[25] != -1) current.ErrorNotifications = els[loc[25]];
			// FRAGMENTS DROPPED
			if (loc[26] != -1)
			{
				if (els[loc[26]] == "")
				{
					current.FragmentsDropped = 0;
				}
				else if (long.TryParse(els[loc[26]], out tempLong))
				{
					current.FragmentsDropped = (int)tempLong;
				}
				else
				{
					return Issues.AddIssue("Fragments Dropped", els[loc[26]], line);
				}
			}
			// FROM
			if (loc[27] != -1) current.From = els[loc[27]];
			// I/F_DIR
			if (loc[28] != -1) current.IFDir = els[loc[28]];
			// I/F_NAME
			if (loc[29] != -1) current.IFName = els[loc[29]];
			// ICMP
			if (loc[30] != -1) current.ICMP = els[loc[30]];
			// ICMP-CODE
			if (loc[31] != -1)
			{
				if (els[loc[31]] == "")
				{
					current.ICMPCode = 0;
				}
				else if (long.TryParse(els[loc[31]], out tempLong))
				{
					current.ICMPCode = (int)tempLong;
				}
				else
				{
					return Issues.AddIssue("ICMP Code", els[loc[31]], line);
				}
			}
			// ICMP-TYPE
			if (loc[32] != -1)
			{
				if (els[loc[32]] == "")
				{
					current.ICMPType = 0;
				}
				else if (long.TryParse(els[loc[32]], out tempLong))
				{
					current.ICMPType = (int)tempLong;
				}
				else
				{
					return Issues.AddIssue("ICMP Type", els[loc[32]], line);
				}
			}
			// IKE IDS
			if (loc[33] != -1) current.IKEID = els[loc[33]];
			// IKE LOG
			if (loc[34] != -1) current.IKELog = els[loc[34]];
			// IKE NOTIFICATION
			if (loc[35] != -1) current.IKENotification = els[loc[35]];
			// IKE
			if (loc[36] != -1) current.IKE = els[loc[36]];
			// IP POOL
			if (loc[37] != -1) current.IPPool = els[loc[37]];
			// IP_ID
			if (loc[38] != -1) current.IPID = els[loc[38]];
			// IP_LEN
			if (loc[39] != -1)
			{
				if (els[loc[39]] == "")
				{
					current.IPLen = 0;
				}
				else if (long.TryParse(els[loc[39]], out tempLong))
				{
					current.IPLen = (int)tempLong;
				}
				else
				{
					return Issues.AddIssue("IP Length", els[loc[39]], line);
				}
			}
			// IP_OFFSET
			if (loc[40] != -1)
			{
				if (els[loc[40]] == "")
				{
					current.IPOffset = 0;
				}
				else if (long.TryParse(els[loc[40]], out tempLong))
				{
					current.IPOffset = (int)tempLong;
				}
				else
				{
					return Issues.AddIssue("IP Offset", els[loc[40]], line);
				}
			}
			// LEN 
			if (loc[41] != -1)
			{
				if (els[loc[41]] == "")
				{
					current.Len = 0;
				}
				else if (long.TryParse(els[loc[41]], out tempLong))
				{
					current.Len = tempLong;
				}
				else
				{
					return Issues.AddIssue("Length", els[loc[41]], line);
				}
			}
			// MESSAGE
			if (loc[42] != -1) current.Message = els[loc[42]];
			// MESSAGE INFO
			if (loc[43] != -1) current.MessageInfo = els[loc[43]];
			// METHODS
			if (loc[44] != -1) current.Methods = els[loc[44]];
			// MSGID
			if (loc[45] != -1) current.MsgID = els[loc[45]];
			// NAT_ADDTNL_RULENUM
			if (loc[46] != -1)
			{
				if (els[loc[46]] == "")
				{
					current.NATAddtnlRuleNum = 0;
				}
				else if (long.TryParse(els[loc[46]], out tempLong))
				{
					current.NATAddtnlRuleNum = (int)tempLong;
				}
				else
				{
					return Issues.AddIssue("NAT Addtnl Rule Num", els[loc[46]], line);
				}
			}
			// NAT_RULENUM
			if (loc[47] != -1)
			{
				if (els[loc[47]] == "")
				{
					current.NATRuleNum = 0;
				}
				else if (long.TryParse(els[loc[47]], out tempLong))
				{
					current.NATRuleNum = (int)tempLong;
				}
				else
				{
					return Issues.AddIssue("NAT Rule Num", els[loc[47]], line);
				}
			}
			// NEGOTIATION ID
			if (loc[48] != -1) current.NegotiationID = els[loc[48]];
			// NUM
			if (loc[49] != -1) current.Num = els[loc[49]] == "" ? 0 : int.Parse(els[loc[49]]);
			// ORIG
			if (loc[50] != -1) current.Orig = els[loc[50]];
			// ORIG_FROM
			if (loc[51] != -1) current.OrigFrom = els[loc[51]];
			// ORIG_TO
			if (loc[52] != -1) current.OrigTo = els[loc[52]];
			// PACKETS
			if (loc[53] != -1)
			{
				if (els[loc[53]] == "")
				{
					current.Packets = 0;
				}
				else if (long.TryParse(els[loc[53]], out tempLong))
				{
					current.Packets = (int)tempLong;
				}
				else
				{
					return Issues.AddIssue("Packets", els[loc[53]], line);
				}
			}
			// PARTNER
			if (loc[54] != -1) current.Partner = els[loc[54]];
			// PEER GATEWAY
			if (loc[55] != -1) current.PeerGateway = els[loc[55]];
			// PORT
			if (loc[56] != -1) current.Port = els[loc[56]];
			// PRODUCT
			if (loc[57] != -1) current.Product = els[loc[57]];
			// PROTO
			if (loc[58] != -1) current.Proto = els[loc[58]];
			// REASON
			if (loc[59] != -1) current.Reason = els[loc[59]];
			// REJECT_CATEGORY
			if (loc[60] != -1) current.RejectCategory = els[loc[60]];
			// RES-ACTION
			if (loc[61] != -1) current.ResAction = els[loc[61]];
			// RESOURCE
			if (loc[62] != -1) current.Site = WebAddress.Parse(els[loc[62]]);
			// RPC_PROG
			if (loc[63] != -1) current.RPCProg = els[loc[63]];
			// RULE
			if (loc[64] != -1) current.Rule = els[loc[64]];
			// S_PORT
			if (loc[65] != -1) current.SPort = els[loc[65]];
			// SCHEME
			if (loc[66] != -1) current.Scheme = els[loc[66]];
			// SERVICE
			if (loc[67] != -1) current.Service = els[loc[67]];
			// SPI
			if (loc[68] != -1) current.Spi = els[loc[68]];
			// SRC
			if (loc[69] != -1)
			{
				// Same handling as the destination column: the text is cleared, then set to an
				// address, to IPAddress.Any or to text.
				current.SourceString = "";
				string src = els[loc[69]];

				if (src == "")
				{
                    current.SourceAddress = IPAddress.Any;
				}
				else if (IPAddress.TryParse(src, out ip))
				{
					current.SourceAddress = ip;
				}
				else
				{
					current.SourceString = src;
				}
			}
			// SRCKEYID
			if (loc[70] != -1) current.SrcKeyID = els[loc[70]];
			// SRCNAME
			if (loc[71] != -1) current.SrcName = els[loc[71]];
			// START TIME
			if (loc[72] != -1) current.StartTime = els[loc[72]];
			// SYS_MSGS
			if (loc[73] != -1) current.SysMsgs = els[loc[73]];
			// TCP PACKET OUT OF STATE
			if (loc[74] != -1) current.TCPPacketOutOfState = els[loc[74]];
			// TCP SEQUENCE VALIDATOR
			if (loc[75] != -1) current.TCPSequenceValidator = els[loc[75]];
			// TCP_FLAGS
			if (loc[76] != -1) current.TCPFlags = els[loc[76]];
			// TH_FLAGS
			if (loc[77] != -1)
			{
				if (els[loc[77]] == "")
				{
					current.THFlags = 0;
				}
				else if (long.TryParse(els[loc[77]], out tempLong))
				{
					current.THFlags = (int)tempLong;
				}
				else
				{
					return Issues.AddIssue("TH Flags", els[loc[77]], line);
				}
			}
			// TIME
			if (loc[78] != -1) timeTemp += els[loc[78]];
			// TO
			if (loc[79] != -1) current.To = els[loc[79]];
			// TYPE
			if (loc[80] != -1) current.Type = els[loc[80]];
			// USER
			if (loc[81] != -1) current.User = els[loc[81]];
			// VPN USER
			if (loc[82] != -1) current.VPNUser = els[loc[82]];
			// xlatedport
			if (loc[83] != -1) current.XLateDPort = els[loc[83]];
			// xlatedst
			if (loc[84] != -1)
			{
				// Unlike source and destination, the text property is not cleared first, so it is
				// set only when the value is not an address.
				if (els[loc[84]] == "")
				{
					current.TranslatedDestinationAddress = IPAddress.Any;
				}
				else if (IPAddress.TryParse(els[loc[84]], out ip))
				{
					current.TranslatedDestinationAddress = ip;
				}
				else
				{
					current.TranslatedDestinationString = els[loc[84]];
				}
			}
			// XLATESPORT
			if (loc[85] != -1) current.XLateSPort = els[loc[85]];
			// XLATESRC
			if (loc[86] != -1)
			{
				if (els[loc[86]] == "")
				{
					current.TranslatedSourceAddress = IPAddress.Any;
				}
				else if (IPAddress.TryParse(els[loc[86]], out ip))
				{
					current.TranslatedSourceAddress = ip;
				}
				else
				{
					current.TranslatedSourceString = els[loc[86]];
				}
			}
			// INTERFACE
			if (loc[87] != -1) current.Interface = els[loc[87]];
			// INFORMATION
			if (loc[88] != -1) current.Information = els[loc[88]];
			// SOURCE PORT
			if (loc[89] != -1) current.SourcePort = els[loc[89]];

			// A timestamp is built only when the date and time columns are both mapped and
			// non-empty; otherwise DateTime is not assigned on this line. Each part is trimmed
			// before they are joined with one space.
			if (dateTemp != "" && timeTemp != "") 
			{
				string temp = dateTemp.Trim() + " " + timeTemp.Trim();
				DateTime dtTemp;
				// Tries the current pattern, then flips to the other pattern and tries again, then
				// falls back to the TryDateTime overload that takes no pattern.
				if (TryDateTime(temp, dtFormat, out dtTemp))
				{
					current.DateTime = dtTemp;
				}
				else
				{
					// Some logs have the day of the month with decimal places, the C# parser needs a different DateTime string.
					if (dtFormat == dtFormat1)
						dtFormat = dtFormat2;
					else if (dtFormat == dtFormat2)
						dtFormat = dtFormat1;
					if (TryDateTime(temp, dtFormat, out dtTemp))
					{
						current.DateTime = dtTemp;
					}
					else if (TryDateTime(temp, out dtTemp))
					{
						current.DateTime = dtTemp;
					}
					else
					{
						// Unlike the other failures, this ignores AddIssue's result and always
						// returns false.
						Issues.AddIssue("DateTime", temp, line);
						return false;
					}
				}
				dateTemp = "";
				timeTemp = "";
			}

			// Reaching here means every mapped column was accepted.
			return true;
		}

		#endregion
	}
}
