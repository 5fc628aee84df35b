/*
 * Holds the fields of one Fortinet antispam log record as a serializable EmailSchema object. Each
 * public property is a plain get/set pass-through to a private field declared at the end of the
 * class, with no parsing, validation or side effects, so whatever code assigns the properties
 * decides every value. The attributes on the class and on each property are metadata that other
 * code reads through reflection; nothing in this class consults them. Every string field starts as
 * an empty string and both endpoints start at IPHelper.Blank with port 0, so a record nobody has
 * filled in still reads without nulls.
 */
using System;
using System.Net;

using SyviNia.Library;

using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// The fallback summary lists the bracketed property paths [User], [Sender] and
	/// [Src.Address.ToString] with the string type and the User key; the third path reaches into
	/// the Src endpoint, which is non-null from construction unless a caller assigns null.
	/// </summary>
	[Serializable, DisplayName("Fortinet AntiSpam log messages"), UserInfo("[User]")]
	[FallbackSummary("User", "Combination of User, Sender, and Source IP", new string[] {"[User]", "[Sender]", "[Src.Address.ToString]"}, typeof(string), "User")]
	public class FortinetAntiSpamSchema : EmailSchema
	{
		// The constructor body does nothing; all defaults come from the field initializers, which
		// run before it.
		public FortinetAntiSpamSchema()
		{
		}

		#region ICloneable Members

		public override object  Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}
		
		#endregion

		#region Values

		// Like every property below, the setter stores the value unchanged, so an assigned null
		// replaces the empty-string default and later reads return null.
		[Basic, Normalised, DisplayName("Username"), ImageName("User"), Description("The username as recorded in the log file")]
		public string User
		{
			get
			{
				return user;
			}
			set
			{
				user = value;
			}
		}
		[Message, ImageName("Version"), Description("The serial number of the log.")]
		public long Serial
		{
			get
			{
				return serial;
			}
			set
			{
				serial = value;
			}
		}
		[Basic, Normalised, DisplayName("Message"), ImageName("Message"), Description("Explains the activity or event that the FortiGate unit recorded.")]
		public string Msg
		{
			get
			{
				return msg;
			}
			set
			{
				msg = value;
			}
		}
		// The whole identifier is kept as one long; nothing here splits it into the parts its
		// description names.
		[Message, DisplayName("Log_id"), ImageName("Id"), Description("A ten-digit number. The first two digits represent the log type and the following two digits represent the log subtype. The last five digits are the message id.")]
		public long Log_id
		{
			get
			{
				return log_id;
			}
			set
			{
				log_id = value;
			}
		}
		[Basic, Normalised, DisplayName("Type"), ImageName("Event"), Description("The section of system where the event occurred. The log types are traffic, event, attack, antivirus, webfilter, and spam filter.")]
		public string Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}
		[Normalised, DisplayName("Subtype"), ImageName("Event"), Description("The subtype of the log message. This represents a policy applied to the FortiGate feature in the firewall policy.")]
		public string SubType
		{
			get
			{
				return subType;
			}
			set
			{
				subType = value;
			}
		}
		[Basic, Normalised, DisplayName("Priority"), ImageName("Priority"), Description("The severity level of the event. There are six severity levels to specify.")]
		public string Pri
		{
			get
			{
				return pri;
			}
			set
			{
				pri = value;
			}
		}
		[Normalised, DisplayName("Virtual Domain"), ImageName("Network"), Description("The virtual domain where the event was logged.")]
		public string VirtualDomain
		{
			get
			{
				return virtualDomain;
			}
			set
			{
				virtualDomain = value;
			}
		}
		// The setter keeps the caller's IPEndPoint reference rather than a copy, so changing that
		// endpoint's Address or Port afterwards also changes this record's source.
		[Basic, DisplayName("Source"), ImageName("Computer"), Description("The source IP address and Port.")]
		public IPEndPoint Src
		{
			get
			{
				return src;
			}
			set
			{
				src = value;
			}
		}
		[Normalised, DisplayName("Source Interface"), ImageName("NetworkCard"), Description("The name of the source interface.")]
		public string Src_int
		{
			get
			{
				return src_int;
			}
			set
			{
				src_int = value;
			}
		}
		[Basic, DisplayName("Destination"), ImageName("Computer"), Description("The destination IP address and Port.")]
		public IPEndPoint Dst
		{
			get
			{
				return dst;
			}
			set
			{
				dst = value;
			}
		}
		[Normalised, DisplayName("Destination Interface"), ImageName("NetworkCard"), Description("The name of the destination interface.")]
		public string Dst_int
		{
			get
			{
				return dst_int;
			}
			set
			{
				dst_int = value;
			}
		}
		[Basic, Normalised, DisplayName("Service"), ImageName("ProtocolSite"), Description("The protocol service used by the device that generated the traffic message. Common services for traffic messages include ICMP, TCP, and UDP.")]
		public string Service
		{
			get
			{
				return service;
			}
			set
			{
				service = value;
			}
		}
		[Basic, Normalised, DisplayName("Status"), ImageName("Action"), Description("The status of the action the FortiGate unit took when the event occurred.")]
		public string Status
		{
			get
			{
				return status;
			}
			set
			{
				status = value;
			}
		}
		[DisplayName("Attack Identification Number"), ImageName("Id"), Description("The identification number of the attack log message.")]
		public long Attack_id
		{
			get
			{
				return attack_id;
			}
			set
			{
				attack_id = value;
			}
		}
		// Stored as a number while Service holds a text name; the class does not keep the two
		// consistent.
		[Basic, DisplayName("Protocol"), ImageName("Protocol"), Description("The protocol of the event.")]
		public long Proto
		{
			get
			{
				return proto;
			}
			set
			{
				proto = value;
			}
		}
		[Basic, Normalised, ImageName("Management"), Description("The name of the group creating the traffic.")]
		public string Group
		{
			get
			{
				return group;
			}
			set
			{
				group = value;
			}
		}
		[Normalised, DisplayName("Device Name"), ImageName("Device"), Description("The name of the FortiGate unit.")]
		public string Devname
		{
			get
			{
				return devname;
			}
			set
			{
				devname = value;
			}
		}
		[Normalised, DisplayName("Device ID"), ImageName("Device"), Description("The serial number of the FortiGate unit.")]
		public string Device_id
		{
			get
			{
				return device_id;
			}
			set
			{
				device_id = value;
			}
		}
		[Normalised, DisplayName("Firmware Version"), ImageName("Version"), Description("The firmware version that was running when the log message was recorded.")]
		public string Fwver
		{
			get
			{
				return fwver;
			}
			set
			{
				fwver = value;
			}
		}
		[Message, DisplayName("Policy_ID"), ImageName("Id"), Description("The ID number of the firewall policy that applies to the session or packet.")]
		public long Policyid
		{
			get
			{
				return policyid;
			}
			set
			{
				policyid = value;
			}
		}
		[Basic, Normalised, ImageName("Rule"), Description("The protection profile that was used with the firewall policy.")]
		public string Profile
		{
			get
			{
				return profile;
			}
			set
			{
				profile = value;
			}
		}

		#endregion

		#region Store Values

		// These numeric fields have no initializer and so start at zero, which means a zero cannot
		// be told apart from a value that was never set.
		private long serial, log_id, attack_id, proto, policyid;
		private string user = "", msg = "", type = "", subType = "", pri = "", virtualDomain = "";
		// Each record builds its own endpoint from IPHelper.Blank and port 0, so records do not
		// share a default endpoint object.
		private IPEndPoint src = new IPEndPoint(IPHelper.Blank, 0);
		private string src_int = "";
		private IPEndPoint dst = new IPEndPoint(IPHelper.Blank, 0);
		private string dst_int = "";
		private string service = "", status = "";
		private string group = "";
		private string devname = "", device_id = "", fwver = "", profile = "";

		#endregion
	}
}
