/*
 * Holds the fields of one FortiGate-200B log entry as plain read/write properties over
 * NetworkSchema, spanning traffic counts, antivirus, web filter and DLP fields. Each getter
 * returns its private field and each setter overwrites it without conversion, so a loader can fill
 * an instance in any order. The attributes give display names, image names, descriptions and tags
 * for code that reads them by reflection. Many properties repeat those of FortinetDataLeakSchema
 * with the same attributes, but each class declares its own copy, so a change in one does not
 * reach the other.
 */
using System;

using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// FallbackSummary here lists two templates, "[User]" and the source address, without the
	/// "[Sender]" entry of the DLP schema, since this class has no Sender property.
	/// </summary>
	[Serializable]
	[DisplayName("Fortinet Fortigate-200B")]
	[UserInfo("[User]")]
	[FallbackSummary("User", "Combination of User and Source IP", new string[]{"[User]", "[SourceIPPort.Address.ToString]"}, typeof(string), "User")]
	public class FortinetFortigate200BSchema : NetworkSchema
	{
		// Strings start empty, numbers at zero and the URL at WebAddress.None, so an entry missing
		// a field still yields a non-null default unless a caller sets null.
		private string user = "";
		private string logVersion = "";
		// Seconds since 1970 are kept in a long; an int tops out at 2,147,483,647 seconds, about
		// 68 years after 1970, and no conversion to a DateTime happens in this class.
		private long epochTimestamp = default(long);
		private string eventID = "";
		private string status = "";
		private string infection = "";
		private string virus = "";
		private int sessionNumber = default(int);
		private string group = "";
		private string carrier_ep = "";
		private string profileType = "";
		private string profile = "";
		private string profileGroup = "";
		// Byte counts are long so that transfers above int.MaxValue, about 2.1 GB, still fit.
		private long rcvd = default(long);
		private long sent = default(long);
		private string dlpSensor = "";
		private string method = "";
		private string hostname = "";
		private WebAddress url = WebAddress.None;
		private string category = "";
		private string categoryDescription = "";
		private long log_id = default(long);
		private string type = "";
		private string subType = "";
		private string pri = "";
		private string virtualDomain = "";
		private string devname = "";
		private string device_id = "";
		private string fwver = "";

		// Leaves every field at its initializer value; instances are built empty and filled
		// through the setters.
		public FortinetFortigate200BSchema()
		{
			
		}

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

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

		[Normalised]
		[DisplayName("Log Version")]
		[ImageName("Version")]
		[Description("What version the log is.")]
		public string LogVersion
		{
			get
			{
				return this.logVersion;
			}
			set
			{
				this.logVersion = value;
			}
		}

		[DisplayName("Epoch Timestamp")]
		[ImageName("Hour")]
		[Description("Seconds since 1970, Unix timestamp.")]
		public long EpochTimestamp
		{
			get
			{
				return this.epochTimestamp;
			}
			set
			{
				this.epochTimestamp = value;
			}
		}
		
		[Normalised]
		[DisplayName("Event")]
		[ImageName("Id")]
		[Description("A number that represents the event type.")]
		public string EventID
		{
			get
			{
				return this.eventID;
			}
			set
			{
				this.eventID = value;
			}
		}

		[Basic]
		[Normalised]
		[DisplayName("Status")]
		[ImageName("StatusCode")]
		[Description("The status can be either deny or accept depending on the applicable firewall policy." +
			"??")]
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
		[DisplayName("Infection")]
		[ImageName("Infection")]
		[Description("Indicates whether the email is infected with a virus or is clean.")]
		public string Infection
		{
			get
			{
				return this.infection;
			}
			set
			{
				this.infection = value;
			}
		}

		[Basic]
		[Normalised]
		[DisplayName("Virus")]
		[ImageName("Infection")]
		[Description("The name of the virus.")]
		public string Virus
		{
			get
			{
				return this.virus;
			}
			set
			{
				this.virus = value;
			}
		}

		// SessionNumber is an int tagged Message, as Log_id is, rather than Basic.
		[Message]
		[DisplayName("Session ID")]
		[ImageName("Id")]
		[Description("The session number only appears in traffic log messages.")]
		public int SessionNumber
		{
			get
			{
				return this.sessionNumber;
			}
			set
			{
				this.sessionNumber = value;
			}
		}

		[Normalised]
		[DisplayName("Group")]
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

		// The property is named CarrierEp while its field is carrier_ep; the description mentions
		// N/A without FortiOS Carrier, but the setter stores whatever string it is given and
		// substitutes nothing itself.
		[Normalised]
		[DisplayName("Carrier End Point Identification")]
		[ImageName("AuthStatus")]
		[Description("The FortiOS Carrier end-point identification. For example, it would display the MSISDN of the phone that " +
			"sent the MMS message. If you do not have FortiOS Carrier, this field always displays N/A.")]
		public string CarrierEp
		{
			get
			{
				return this.carrier_ep;
			}
			set
			{
				this.carrier_ep = value;
			}
		}

		[Normalised]
		[DisplayName("Profile Type")]
		[ImageName("Profile")]
		[Description("The type of profile that was matched.")]
		public string ProfileType
		{
			get
			{
				return this.profileType;
			}
			set
			{
				this.profileType = value;
			}
		}

		[Basic]
		[Normalised]
		[DisplayName("Profile")]
		[ImageName("Profile")]
		[Description("The protection profile that was used with the firewall policy.")]
		public string Profile
		{
			get
			{
				return this.profile;
			}
			set
			{
				this.profile = value;
			}
		}

		[Normalised]
		[DisplayName("Profile Group")]
		[ImageName("Profile")]
		[Description("The group the profile belong to.")]
		public string ProfileGroup
		{
			get
			{
				return this.profileGroup;
			}
			set
			{
				this.profileGroup = value;
			}
		}

		// Rcvd and Sent are the only properties in this class tagged ByteSize and Summable.
		[Basic]
		[ByteSize]
		[Summable]
		[DisplayName("Bytes Received")]
		[Description("The total number of bytes received")]
		public long Rcvd
		{
			get
			{
				return this.rcvd;
			}
			set
			{
				this.rcvd = value;
			}
		}

		[Basic]
		[ByteSize]
		[Summable]
		[DisplayName("Bytes Sent")]
		[Description("The total number of bytes sent")]
		public long Sent
		{
			get
			{
				return this.sent;
			}
			set
			{
				this.sent = value;
			}
		}

		[Normalised]
		[DisplayName("Data Leak Prevention Sensor")]
		[ImageName("IDP")]
		[Description("The DLP sensor that was used.")]
		public string DlpSensor
		{
			get
			{
				return this.dlpSensor;
			}
			set
			{
				this.dlpSensor = value;
			}
		}

		[Normalised]
		[Basic]
		[ImageName("HTTPMethod")]
		[Description("The method used by the client.")]
		public string Method
		{
			get
			{
				return this.method;
			}
			set
			{
				this.method = value;
			}
		}

		[Normalised]
		[Basic]
		[ImageName("Computer")]
		[Description("The resolved name of the host computer.")]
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

		// Spelled URL here but Url in the DLP schema, and tagged Basic here rather than Ignore; a
		// case-sensitive lookup by name treats the two as different properties.
		[Basic]
		[DisplayName("Site")]
		[ImageName("Site")]
		[Description("The hostname and URL of the website.")]
		public WebAddress URL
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

		[Basic]
		[Normalised]
		[ImageName("Category")]
		[Description("The category that was matched to the data.")]
		public string Category
		{
			get
			{
				return this.category;
			}
			set
			{
				this.category = value;
			}
		}

		[Basic]
		[Normalised]
		[DisplayName("Category Description")]
		[ImageName("Category")]
		[Description("A description of the category that was matched.")]
		public string CategoryDescription
		{
			get
			{
				return this.categoryDescription;
			}
			set
			{
				this.categoryDescription = value;
			}
		}

		// The getter returns the number whole, with no splitting into the digit groups the
		// description names; the long type holds ten-digit values that exceed int.MaxValue.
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
			// The device serial number is kept as text, so leading zeros or letters stay exactly
			// as written in the log.
			get
			{
				return this.device_id;
			}
			set
			{
				this.device_id = value;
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
	}
}
