/*
 * Holds one parsed Fortinet attack log entry as plain properties on top of NetworkSchema. Each
 * getter and setter passes its private field straight through, with no conversion or checks. Text
 * fields start as "", Reference starts as WebAddress.None and numeric fields start as 0, so
 * anything the loader leaves unset reads back as that default. Attributes attach display names,
 * image names, descriptions and markers such as Basic, Normalised, Message and Ignore to each
 * property, but they do not affect the stored values. No call order is required: any property can
 * be set or read at any time after construction.
 */
using System;
using System.Data;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// As in the antivirus schema, "[User]" in the user info template and the first fallback
	/// summary path name the User property declared below; the second path starts at SourceIPPort,
	/// which this class does not declare.
	/// </summary>
	[Serializable]
	[DisplayName("Fortinet Attack log messages")]
	[UserInfo("[User]")]
	[FallbackSummary("User",
		"Combination of User and Source IP",
		new string[] { "[User]", "[SourceIPPort.Address.ToString]" },
		typeof(string),
		"User")]
	public class FortinetAttackSchema
		: NetworkSchema
	{
        // The long fields have no initializer and read 0 until set, so an absent value and a
        // logged zero look the same.
        long serial;
        long attack_id;
        // Text fields start as "" rather than null; the setters do not check their input, so
        // passing null stores null.
        string user = "";
        long proto;
        // Severity and Pri are separate strings with similar descriptions; nothing here derives
        // one from the other or keeps them in step.
        string severity = "";
        string group = "";
        // Reference is the only WebAddress field here and starts as WebAddress.None instead of
        // null.
        WebAddress reference = WebAddress.None;
        string msg = "";
        long log_id;
        string type = "";
        string subType = "";
        string pri = "";
        string virtualDomain = "";
        string src_int = "";
        string dst_int = "";
        string service = "";
        string status = "";
        long policyid;
        string profile = "";
        // Count is a long, so a high repeat total, for example 3000000000, still fits, whereas it
        // would overflow an int, whose largest value is 2147483647.
        long count;
        long incident_serialno;
        string sensor = "";
        string action = "";
        long score;
        string crLevel = "";
        long sessionid;

        // These five text fields follow the same empty-string default as the fields above.
        string src_country = "";
        string hostname = "";
        string direction = "";
        string eventtype = "";
        string attack = "";

        // Other Fields
        string devname = "";
        // Device and firmware fields are plain strings here too; Device_id holds the unit serial
        // as text, separate from the numeric Serial of the log entry.
        string device_id = "";
        string fwver = "";
        string carrier_ep = "";
        
		// The body is empty: every default comes from the field initializers above.
		public FortinetAttackSchema()
		{

		}

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

	    // The class-level user info template and fallback summary both name this property through
	    // "[User]".
	    [Basic]
	    [Normalised]
	    [DisplayName("Username")]
	    [ImageName("User")]
	    [Description("The username as recorded in the log file")]
	    public string User
	    {
	        get { return user; }
	        set { user = value; }
	    }

        // Unlike the antivirus schema, Serial here has no DisplayName attribute, only ImageName
        // and Description.
        [Message]
        [ImageName("Version")]
        [Description("The serial number of the log.")]
        public long Serial
        {
            get { return serial; }
            set { serial = value; }
        }

        // Attack_id is a long with no Basic, Normalised or Message marker; among the numeric
        // properties, Message is used only on Serial, Log_id, Policyid, Incident_serialno, Score
        // and Sessionid.
        [DisplayName("Attack Identification Number")]
        [ImageName("Id")]
        [Description("The identification number of the attack log message.")]
        public long Attack_id
        {
            get { return attack_id; }
            set { attack_id = value; }
        }


        [Basic]
        [Normalised]
        [ImageName("Severity")]
        [Description("The specified severity level of the attack.")]
        public string Severity
        {
            get { return severity; }
            set { severity = value; }
        }

        [Basic]
        [DisplayName("Protocol")]
        [ImageName("Protocol")]
        [Description("The protocol of the event.")]
        public long Proto
        {
            get { return proto; }
            set { proto = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("Management")]
        [Description("The name of the group creating the traffic.")]
        public string Group
        {
            get { return group; }
            set { group = value; }
        }

        [Basic]
        [ImageName("Site")]
        [Description("The reference URL of where to find more information about the attack.")]
        public WebAddress Reference
        {
            get { return reference; }
            set { reference = value; }
        }

        [Basic]
        [Normalised]
        [DisplayName("Message")]
        [ImageName("Message")]
        [Description("Explains the activity or event that the FortiGate unit recorded.")]
        public string Msg
        {
            get { return msg; }
            set { msg = value; }
        }

        // Stored as long: a ten-digit id such as 9999999999 exceeds the int maximum of 2147483647
        // but fits in a long.
        [Message]
        [DisplayName("Log_id")]
        [ImageName("Id")]
        [Description("A ten-digit number. The first two digits represent the log type and the following two digits represent the log subtype. The last five digits are the message id.")]
        public long Log_id
        {
            get { return log_id; }
            set { log_id = value; }
        }

        [Basic]
        [Normalised]
        [DisplayName("Type")]
        [ImageName("Event")]
        [Description("The section of system where the event occurred. The log types are traffic, event, attack, antivirus, webfilter, and spam filter.")]
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        [Normalised]
        [DisplayName("Subtype")]
        [ImageName("Event")]
        [Description("The subtype of the log message. This represents a policy applied to the FortiGate feature in the firewall policy.")]
        public string SubType
        {
            get { return subType; }
            set { subType = value; }
        }

        [Basic]
        [Normalised]
        [DisplayName("Priority")]
        [ImageName("Priority")]
        [Description("The severity level of the event. There are six severity levels to specify.")]
        public string Pri
        {
            get { return pri; }
            set { pri = value; }
        }

        [Normalised]
        [DisplayName("Virtual Domain")]
        [ImageName("Network")]
        [Description("The virtual domain where the event was logged.")]
        public string VirtualDomain
        {
            get { return virtualDomain; }
            set { virtualDomain = value; }
        }

        [Normalised]
        [DisplayName("Source Interface")]
        [ImageName("NetworkCard")]
        [Description("The name of the source interface.")]
        public string Src_int
        {
            get { return src_int; }
            set { src_int = value; }
        }

        [Normalised]
        [DisplayName("Destination Interface")]
        [ImageName("NetworkCard")]
        [Description("The name of the destination interface.")]
        public string Dst_int
        {
            get { return dst_int; }
            set { dst_int = value; }
        }

        [Basic]
        [Normalised]
        [DisplayName("Service")]
        [ImageName("ProtocolSite")]
        [Description("The protocol service used by the device that generated the traffic message. Common services for traffic messages include ICMP, TCP, and UDP.")]
        public string Service
        {
            get { return service; }
            set { service = value; }
        }

        [Basic]
        [Normalised]
        [DisplayName("Status")]
        [ImageName("Action")]
        [Description("The status of the action the FortiGate unit took when the event occurred.")]
        public string Status
        {
            get { return status; }
            set { status = value; }
        }

        [Normalised]
        [DisplayName("Device Name")]
        [ImageName("Device")]
        [Description("The name of the FortiGate unit.")]
        public string Devname
        {
            get { return devname; }
            set { devname = value; }
        }

        [Normalised]
        [DisplayName("Device ID")]
        [ImageName("Device")]
        [Description("The serial number of the FortiGate unit.")]
        public string Device_id
        {
            get { return device_id; }
            set { device_id = value; }
        }

        [Normalised]
        [DisplayName("Firmware Version")]
        [ImageName("Version")]
        [Description("The firmware version that was running when the log message was recorded.")]
        public string Fwver
        {
            get { return fwver; }
            set { fwver = value; }
        }

        [Normalised]
        [DisplayName("Carrier End-Point")]
        [ImageName("Id")]
        [Description("The FortiOS Carrier end-point identification.")]
        public string Carrier_ep
        {
            get { return carrier_ep; }
            set { carrier_ep = value; }
        }

        [Message]
        [DisplayName("Policy_ID")]
        [ImageName("Id")]
        [Description("The ID number of the firewall policy that applies to the session or packet.")]
        public long Policyid
        {
            get { return policyid; }
            set { policyid = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("Rule")]
        [Description("The protection profile associated with the firewall policy that traffic used when the log message was recorded.")]
        public string Profile
        {
            get { return profile; }
            set { profile = value; }
        }

        // Sensor has no DisplayName or ImageName, only the Normalised marker and a Description.
        [Normalised]
        [Description("The DLP sensor that was used.")]
        public string Sensor
        {
            get { return sensor; }
            set { sensor = value; }
        }

        // Count is marked Basic rather than Message, unlike most of the other long properties.
        [Basic]
        [ImageName("Version")]
        [Description("The number of times that attack was detected within a short period of time. This is useful when the attacks are DoS attacks.")]
        public long Count
        {
            get { return count; }
            set { count = value; }
        }

        // Incident_serialno is a separate long from Serial and Attack_id; none of the three is
        // derived from the others here.
        [Message]
        [DisplayName("Incident Serial Number")]
        [ImageName("Id")]
        [Description("The unique ID for this attack.")]
        public long Incident_serialno
        {
            get { return incident_serialno; }
            set { incident_serialno = value; }
        }


        // Here Action is backed by a field named action and is marked Basic; the antivirus schema
        // backs its Action with a field named act and does not mark it Basic.
        [Basic]
        [Normalised]
        [ImageName("Action")]
        [Description("The action taken.")]
        public string Action
        {
            get { return action; }
            set { action = value; }
        }

        [Message]
        [DisplayName("CR Score")]
        [ImageName("Version")]
        [Description("The CR score")]
        public long Score
        {
            get { return score; }
            set { score = value; }
        }
        
        // CRLevel is the only property in this class marked Ignore, and the marker does not change
        // how the value is stored.
        [Ignore]
        [Normalised]
        [ImageName("Severity")]
        [Description("The CR level of alert.")]
        public string CRLevel
        {
            get { return crLevel; }
            set { crLevel = value; }
        }

        // The id is kept as a long and is not linked to Incident_serialno or Serial.
        [Message]
        [DisplayName("Session Id")]
        [ImageName("Id")]
        [Description("The session ID number.")]
        public long Sessionid
        {
            get { return sessionid; }
            set { sessionid = value; }
        }

        [Normalised]
        [DisplayName("Source Country")]
        [ImageName("Site")]
        [Description("The country name for the source IP address. This name is used when geography-based filtering is configured for the firewall address used in the firewall policy.")]
        public string Src_country
        {
            get { return src_country; }
            set { src_country = value; }
        }

        // Kept as a single string, whether the log gives a name or an IP, so nothing here parses
        // it as an address.
        [Normalised]
        [ImageName("Computer")]
        [Description("The name or IP of the host computer.")]
        public string Hostname
        {
            get { return hostname; }
            set { hostname = value; }
        }

        [Normalised]
        [ImageName("Direction")]
        [Description("The direction of the traffic.")]
        public string Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        // The property name Eventtype differs in case from EventType in the antivirus schema, so
        // code that looks up properties by name must match each class separately.
        [Normalised]
        [DisplayName("Event Type")]
        [ImageName("Event")]
        [Description("The section of system where the event occurred. The log types are traffic, event, attack, antivirus, webfilter, and spam filter.")]
        public string Eventtype
        {
            get { return eventtype; }
            set { eventtype = value; }
        }

        // Attack holds the attack name as text, while Attack_id holds its number; the two are set
        // independently.
        [Normalised]
        [ImageName("IDP")]
        [Description("The attack that was recorded.")]
        public string Attack
        {
            get { return attack; }
            set { attack = value; }
        }
    }
}
