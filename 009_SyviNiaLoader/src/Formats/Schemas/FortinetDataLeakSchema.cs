/*
 * Holds the fields of one Fortinet data leak prevention log entry as plain read/write properties
 * on top of NetworkSchema. Each property stores and returns a private field with no parsing or
 * checking, so a loader can fill an instance by calling the setters in any order and readers get
 * back exactly what was set. The attributes on the class and on each property carry display names,
 * image names, descriptions and tags such as Basic, Normalised and Message, which matter only to
 * code that reads them by reflection. The class-level UserInfo and FallbackSummary attributes
 * refer to properties by bracketed names such as "[User]" and "[Sender]".
 */
using System;

using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Renaming User or Sender without also editing the bracketed names in UserInfo and
	/// FallbackSummary leaves those strings pointing at nothing, because the compiler does not
	/// check text inside attribute strings.
	/// </summary>
	[Serializable]
	[DisplayName("Fortinet Data Leak Prevention log messages")]
	[UserInfo("[User]")]
	[FallbackSummary("User", "Combination of User, Sender, and Source IP", new string[]{"[User]", "[Sender]", "[SourceIPPort.Address.ToString]"}, typeof(string), "User")]
	public class FortinetDataLeakSchema : NetworkSchema
	{
		// String fields start as the empty string rather than null, so a record whose log line
		// lacked a field still returns "" from its getter; the setters do not reject null, so a
		// caller that passes null undoes this default.
		private string devname = "";
		private string device_id = "";
		// Log_id is a long because a ten-digit identifier such as 9,999,999,999 exceeds
		// int.MaxValue of 2,147,483,647; numeric fields read as zero until set.
		private long log_id = default(long);
		private string type = "";
		private string subType = "";
		private string pri = "";
		private string virtualDomain = "";
		private string fwver = "";
		private string user = "";
		private string group = "";
		private string src_int = "";
		private string dst_int = "";
		private string service = "";
		private string status = "";
		private string hostname = "";
		// Starts as WebAddress.None rather than null, so an unset URL still has a non-null value.
		private WebAddress url = WebAddress.None;
		private string sender = "";
		private string recipient = "";
		private string msg = "";
		private string rule = "";
		private string action = "";
		private int policyID = default(int);
		private long serial = default(long);

		// Leaves every field at its initializer value; instances are built empty and then filled
		// through the setters.
		public FortinetDataLeakSchema()
		{
		}

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		[Normalised]
		[DisplayName("Device Name")]
		[ImageName("Device")]
		[Description("The name of the FortiGate unit.")]
		public string Devname
		{
			get
			{
				return this.devname;
			}
			set
			{
				this.devname = value;
			}
		}

		[Normalised]
		[DisplayName("Device ID")]
		[ImageName("Device")]
		[Description("The serial number of the FortiGate unit.")]
		public string Device_id
		{
			get
			{
				return this.device_id;
			}
			set
			{
				this.device_id = value;
			}
		}

		// The getter returns the whole number as stored; nothing here splits it into the type,
		// subtype and message-id digit groups that the description names.
		[Message]
		[DisplayName("Log_id")]
		[ImageName("Id")]
		[Description("A ten-digit number. The first two digits represent the log type and the following two digits represent " +
			"the log subtype. The last five digits are the message id.")]
		public long Log_id
		{
			get
			{
				return this.log_id;
			}
			set
			{
				this.log_id = value;
			}
		}

		[Basic]
		[Normalised]
		[DisplayName("Type")]
		[ImageName("Event")]
		[Description("The section of system where the event occurred. The log types are traffic, event, attack, antivirus, " +
			"webfilter, and spam filter.")]
		public string Type
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
			}
		}

		[Normalised]
		[DisplayName("Subtype")]
		[ImageName("Event")]
		[Description("The subtype of the log message. This represents a policy applied to the FortiGate feature in the firewall " +
			"policy.")]
		public string SubType
		{
			get
			{
				return this.subType;
			}
			set
			{
				this.subType = value;
			}
		}

		[Basic]
		[Normalised]
		[DisplayName("Priority")]
		[ImageName("Priority")]
		[Description("The severity level of the event. There are six severity levels to specify.")]
		public string Pri
		{
			get
			{
				return this.pri;
			}
			set
			{
				this.pri = value;
			}
		}

		[Normalised]
		[DisplayName("Virtual Domain")]
		[ImageName("Network")]
		[Description("The virtual domain where the event was logged.")]
		public string VirtualDomain
		{
			get
			{
				return this.virtualDomain;
			}
			set
			{
				this.virtualDomain = value;
			}
		}

		[Normalised]
		[DisplayName("Firmware Version")]
		[ImageName("Version")]
		[Description("The firmware version that was running when the log message was recorded.")]
		public string Fwver
		{
			get
			{
				return this.fwver;
			}
			set
			{
				this.fwver = value;
			}
		}

		// None of the numeric properties in this class carry Normalised; PolicyID is tagged Basic
		// while Log_id and Serial are tagged Message.
		[Basic]
		[DisplayName("Policy ID")]
		[ImageName("Id")]
		[Description("The ID number of the firewall policy that applies to the session or packet.")]
		public int PolicyID
		{
			get
			{
				return this.policyID;
			}
			set
			{
				this.policyID = value;
			}
		}

		[Message]
		[ImageName("Version")]
		[Description("The serial number of the log.")]
		public long Serial
		{
			get
			{
				return this.serial;
			}
			set
			{
				this.serial = value;
			}
		}

		// User appears first in the FallbackSummary template list and is the one name used by
		// UserInfo.
		[Basic]
		[Normalised]
		[DisplayName("Username")]
		[ImageName("User")]
		[Description("The username as recorded in the log file")]
		public string User
		{
			get
			{
				return this.user;
			}
			set
			{
				this.user = value;
			}
		}

		[Basic]
		[Normalised]
		[ImageName("Management")]
		[Description("The name of the group creating the traffic.")]
		public string Group
		{
			get
			{
				return this.group;
			}
			set
			{
				this.group = value;
			}
		}

		[Normalised]
		[DisplayName("Source Interface")]
		[ImageName("NetworkCard")]
		[Description("The name of the source interface.")]
		public string Src_int
		{
			get
			{
				return this.src_int;
			}
			set
			{
				this.src_int = value;
			}
		}

		[Normalised]
		[DisplayName("Destination Interface")]
		[ImageName("NetworkCard")]
		[Description("The name of the destination interface.")]
		public string Dst_int
		{
			get
			{
				return this.dst_int;
			}
			set
			{
				this.dst_int = value;
			}
		}

		[Basic]
		[Normalised]
		[DisplayName("Service")]
		[ImageName("ProtocolSite")]
		[Description("The protocol service used by the device that generated the traffic message. Common services for traffic " +
			"messages include ICMP, TCP, and UDP.")]
		public string Service
		{
			get
			{
				return this.service;
			}
			set
			{
				this.service = value;
			}
		}

		[Basic]
		[Normalised]
		[DisplayName("Status")]
		[ImageName("Action")]
		[Description("The status of the action the FortiGate unit took when the event occurred.")]
		public string Status
		{
			get
			{
				return this.status;
			}
			set
			{
				this.status = value;
			}
		}

		[Basic]
		[Normalised]
		[ImageName("Computer")]
		[Description("The name or IP of the host computer.")]
		public string Hostname
		{
			get
			{
				return this.hostname;
			}
			set
			{
				this.hostname = value;
			}
		}

		// Url is the only property in this class tagged Ignore, and it has no Normalised tag.
		[Ignore]
		[ImageName("Site")]
		[Description("The reference URL of where to find more information about the attack.")]
		public WebAddress Url
		{
			get
			{
				return this.url;
			}
			set
			{
				this.url = value;
			}
		}

		// Sender and Recipient carry Normalised("Email") and EmailAddress, while the other
		// normalised strings use the parameterless Normalised; the value is still stored as plain
		// text with no format check.
		[Basic]
		[Normalised("Email")]
		[EmailAddress]
		[Description("The address that sent the email")]
		[ImageName("Sender")]
		public string Sender
		{
			get
			{
				return this.sender;
			}
			set
			{
				this.sender = value;
			}
		}

		[Basic]
		[Normalised("Email")]
		[EmailAddress]
		[Description("The address that received the email")]
		[ImageName("Recipient")]
		public string Recipient
		{
			get
			{
				return this.recipient;
			}
			set
			{
				this.recipient = value;
			}
		}

		[Basic]
		[Normalised]
		[DisplayName("Message")]
		[ImageName("Message")]
		[Description("Explains the activity or event that the FortiGate unit recorded.")]
		public string Msg
		{
			get
			{
				return this.msg;
			}
			set
			{
				this.msg = value;
			}
		}

		[Basic]
		[Normalised]
		[ImageName("Rule")]
		[Description("The name of the rule within the DLP sensor.")]
		public string Rule
		{
			get
			{
				return this.rule;
			}
			set
			{
				this.rule = value;
			}
		}

		[Basic]
		[Normalised]
		[ImageName("Action")]
		[Description("The action taken.")]
		public string Action
		{
			get
			{
				return this.action;
			}
			set
			{
				this.action = value;
			}
		}
	}
}
