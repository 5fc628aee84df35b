/*
 * Parses CheckPoint Firewall-1 syslog lines: a space-separated header holding date, time, action,
 * origin and interface, followed by '; '-separated 'key: value' pairs that are mapped onto schema
 * properties. Detect accepts a stream whose first line starts with 'Firewall-1:', ignoring case.
 * Open creates the one record that each Parse call fills after SetDefaults clears it, and Close
 * drops it. Known keys with numeric or address values stop the line with an issue when they fail
 * to parse; unknown keys only add an info issue.
 */
using System;
using System.IO;
using System.Net;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
	[FormatInfo("CheckPoint Firewall", "Firewall-1 Syslog", "-")]
	[FormatSchema(typeof(SyviNia.Loader.Formats.Schemas.CheckPointFW1SyslogSchema))]
	[Serializable]
	public class Firewall1SyslogFormat : TextFormat
	{
		#region Fields
		/// <summary>
		/// Record reused for every line; SetDefaults resets it at the start of each accepted line,
		/// so its values do not carry into the next accepted line.
		/// </summary>
		protected SyviNia.Loader.Formats.Schemas.CheckPointFW1SyslogSchema current;
		#endregion

		#region Construction

		public Firewall1SyslogFormat() : base()
		{
		}
		#endregion
		#region Properties

		#endregion

		#region Format Methods

		public override object Current
		{
			get { return current; }
		}

		public override bool Open()
		{
			current = new Schemas.CheckPointFW1SyslogSchema();
			
			return base.Open();
		}

		public override void Close()
		{
			base.Close ();

			current = null;
		}

		public override bool Detect()
		{
			try
			{
				// Opens the stream from GetStream and tests only its first line. Any exception,
				// including the one raised when an empty stream makes ReadLine return null, is
				// recorded as an issue and counts as no match.
				using (StreamReader reader = new StreamReader(GetStream()))
				{
					return reader.ReadLine().StartsWith("Firewall-1:", StringComparison.OrdinalIgnoreCase);
				}
			}
			catch (Exception ex)
			{
				this.Issues.Add(new Issue(ex));
				return false;
			}
		}

		#endregion

		#region Parsing

		protected override bool Parse (string line)
		{
			// Lines without the prefix are skipped with no issue.
			if (!line.StartsWith("Firewall-1:", StringComparison.OrdinalIgnoreCase)) return false;

			// Header tokens: 0 is the prefix, 1 and 2 are date and time, 3 is action, 4 is origin,
			// 5 is interface, and 6 starts the key-value section.
			string[] lines = line.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);

			if (lines.Length < 6) return false;
			// Index 5 is read here, so lines with fewer than six tokens are rejected just above.
			if (lines[5] == ">daemon") return false;

			// Runs after the cheap rejections, so an accepted line starts from empty values.
			SetDefaults();
		
			// GET DATE & TIME
			DateTime dt;
			// The date and time tokens are joined with a space and parsed by DateTime.TryParse
			// under the current culture.
			if (!DateTime.TryParse(lines[1] + " " + lines[2], out dt)) return Issues.AddIssue("DateTime", lines[1] + " " + lines[2], line);
			current.DateTime = dt;

			// GET ORIGIN
			if (lines[4].Length < 2)
				lines = LoaderSupport.InsertAField(lines, 3, "");

			// Read after the short-token check above: when token 4 has fewer than two characters,
			// InsertAField is applied at index 3 with an empty value, so the action comes out
			// empty.
			current.Action = lines[3];

			IPAddress ip;

			if (!IPAddress.TryParse(lines[4], out ip)) return Issues.AddIssue("Origin", lines[4], line);
			current.Origin = ip;


			// GET INTERFACE
			current.Interface = lines[5].TrimStart ('<', '>');


			// Re-splits the original text from the first occurrence of token 6 on '; ', so values
			// that contain spaces stay whole. IndexOf finds the first match anywhere in the line,
			// and reading lines[6] needs at least seven header tokens.
			lines = line.Substring(line.IndexOf(lines[6], StringComparison.Ordinal)).Split (new string[] {"; "}, StringSplitOptions.RemoveEmptyEntries);
			
			string tWord;
			string tValue;
			long templong;

			for (int x = 0; x < lines.Length; x++)
			{
				// Text/Value Seperation
				tWord = lines[x].Substring(0, lines[x].IndexOf(':'));
				// Example: 'rule: 12;' gives key 'rule' and value '12'. The key is everything
				// before the first colon; a pair with no colon makes IndexOf return -1 and
				// Substring throw.
				tValue = lines[x].Substring(lines[x].IndexOf(':') + 1).Trim (' ', ';');

				// Keys must match exactly, including case and spaces; two spellings both map to
				// AttackInfo.
				switch (tWord)
				{
					// SYSLOG STANDARD FIREWALL FIELDS
					case "rule":
						int temp;
						// A failed parse stops the line and returns the issue's result; every
						// numeric and address key below does the same.
						if (!int.TryParse(tValue, out temp)) return Issues.AddIssue("Rule", tValue, line);
						current.Rule = temp;
						break;
					case "rule_uid":
						current.RuleUId = tValue;
						break;
					case "SmartDefense profile":
						current.SmartDefenseProfile = tValue;
						break;
					case "service_id":
						current.ServiceID = tValue;
						break;
					case "src":
						if (!IPAddress.TryParse(tValue, out ip)) return Issues.AddIssue("SourceIP", tValue, line);
						current.SourceIP = ip;
						break;
					case "dst":
						if (!IPAddress.TryParse(tValue, out ip)) return Issues.AddIssue("DestinationIP", tValue, line);
						current.DestinationIP = ip;
						break;
					case "proto":
						current.Protocol = tValue;
						break;
					case "xlatesrc":
						if (!IPAddress.TryParse(tValue, out ip)) return Issues.AddIssue("XLatesSrc", tValue, line);
						current.XLateSrc = ip;
						break;
					case "NAT_rulenum":
						if (!int.TryParse(tValue, out temp)) return Issues.AddIssue("NatRuleNum", tValue, line);
						current.NatRuleNum = temp;
						break;
					case "NAT_addtnl_rulenum":
						if (!int.TryParse(tValue, out temp)) return Issues.AddIssue("NatAddtnlRuleNum", tValue, line);
						current.NatAddtnlRuleNum = temp;
						break;
					case "product":
						current.Product = tValue;
						break;
					case "service":
						current.Service = tValue;
						break;
					case "s_port":
						current.SourcePort = tValue;
						break;
					case "xlatesport":
						current.XLateSPort = tValue;
						break;
					case "session_id":
						if (!long.TryParse(tValue, out templong)) return Issues.AddIssue("SessionID", tValue, line);
						current.SessionID = templong;
						break;
					case "dns_query":
						current.DnsQuery = tValue;
						break;
					case "dns_type":
						current.DnsType = tValue;
						break;
					
					// EXTRA FIREWALL FIELDS (RECEIVED VIA USER FEEDBACK)
					case "alert Attack Info":
					case "Attack Info":
						current.AttackInfo = tValue;
						break;
					case "attack":
						current.AttackName = tValue;
						break;
					case "message_info":
						current.MessageInfo = tValue;
						break;
					case "xlatedst":
						if (!IPAddress.TryParse(tValue, out ip)) return Issues.AddIssue("XLateDst", tValue, line);
						current.XLateDst = ip;
						break;
					case "ICMP":
						current.ICMP = tValue;
						break;
					case "ICMP Type":
						if (!int.TryParse(tValue, out temp)) return Issues.AddIssue("ICMPType", tValue, line);
						current.ICMPType = temp;
						break;
					case "ICMP Code":
						if (!int.TryParse(tValue, out temp)) return Issues.AddIssue("ICMPCode", tValue, line);
						current.ICMPCode = temp;
						break;
					case "tcp_flags":
						current.TcpFlags = tValue;
						break;
					case "TCP packet out of state":
						current.TcpPacketState = tValue;
						break;
					case "Packet info":
						current.PacketInfo = tValue;
						break;
					case "Total logs":
						if (!long.TryParse(tValue, out templong)) return Issues.AddIssue("TotalLogs", tValue, line);
						current.TotalLogs = templong;
						break;
					case "Suppressed logs":
						if (!long.TryParse(tValue, out templong)) return Issues.AddIssue("SuppressedLogs", tValue, line);
						current.SuppressedLogs = templong;
						break;
					case "log_sys_message":
						current.LogSysMessage = tValue;
						break;
					// Unknown keys are reported as information only, and the rest of the pairs are
					// still parsed.
					default:
						Issues.AddInfo("Field '" + tWord + "' not found in schema, please contact Syvinia, ignoring for now.", line);
						break;
				}
			}

			return true;
		}

		/// <summary>
		/// Sets every property Parse assigns to an empty string, zero, IPAddress.Any or
		/// DateTime.MinValue, and also resets TimeOffset. A key added to the switch needs a
		/// matching reset here, or its value would carry into the next line.
		/// </summary>
		private void SetDefaults()
		{
			current.Action = "";
			current.AttackInfo = "";
			current.AttackName = "";
			current.DateTime = DateTime.MinValue;
			current.DestinationIP = IPAddress.Any;
			current.DnsQuery = "";
			current.DnsType = "";
			current.Interface = "";
			current.NatAddtnlRuleNum = 0;
			current.NatRuleNum = 0;
			current.Origin = IPAddress.Any;
			current.Product = "";
			current.Protocol = "";
			current.Rule = 0;
			current.RuleUId = "";
			current.Service = "";
			current.ServiceID = "";
			current.SessionID = 0;
			current.SmartDefenseProfile = "";
			current.SourceIP = IPAddress.Any;
			current.SourcePort = "";
			current.TimeOffset = TimeSpan.Zero;
			current.XLateSrc = IPAddress.Any;
			current.XLateSPort = "";
			current.MessageInfo = "";
			current.LogSysMessage = "";
			current.ICMP = "";
			current.XLateDst = IPAddress.Any;
			current.ICMPType = 0;
			current.ICMPCode = 0;
			current.TcpFlags = "";
			current.TcpPacketState = "";
			current.PacketInfo = "";
			current.TotalLogs = 0;
			current.SuppressedLogs = 0;
		}
		#endregion
	}
}
