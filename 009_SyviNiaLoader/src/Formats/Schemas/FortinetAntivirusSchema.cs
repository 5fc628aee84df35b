/*
 * Holds one parsed Fortinet antivirus log entry as plain properties on top of NetworkSchema. Each
 * property reads and writes its own private field, with no conversion or checks. String fields
 * start as empty strings, the two web address fields as WebAddress.None and the numeric fields as
 * 0, so a value the loader never sets reads back as that default. The class and property
 * attributes carry display names, image names, descriptions and markers such as Basic, Normalised,
 * Message and Ignore, but none of them changes how a value is stored or returned here. No call
 * order is needed: any property can be set or read at any time after construction.
 */
using System;
using System.Data;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// The fallback summary lists two bracketed value paths, "[User]" and
	/// "[SourceIPPort.Address.ToString]", which it describes as a combination of user and source
	/// IP; the user info template and the first path both name the User property declared below.
	/// </summary>
	[Serializable]
	[DisplayName("Fortinet Antivirus log messages")]
	[UserInfo("[User]")]
	[FallbackSummary("User",
		"Combination of User and Source IP",
		new string[] { "[User]", "[SourceIPPort.Address.ToString]" },
		typeof(string),
		"User")]
	public class FortinetAntivirusSchema
		: NetworkSchema
	{
        // Long
        long serial;
        // The long fields get no initializer, so each reads 0 until set, and a 0 read back cannot
        // tell an unset value from a logged zero.
        long proto;
        long log_id;
        long policyid;
        long score;
        long sessionid;
        long virusID;

        // String
        string user = "";
        // Strings start as "" rather than null, so a missing field reads as empty; a setter given
        // null still stores null, because none of the setters checks its value.
        string group = "";
        // Both WebAddress fields start as WebAddress.None rather than null, giving Reference and
        // URL a defined value before anything is parsed.
        WebAddress reference = WebAddress.None;
        string msg = "";
        string file = "";
        WebAddress url = WebAddress.None;
        string type = "";
        string subType = "";
        string pri = "";
        string virtualDomain = "";
        string src_int = "";
        string dst_int = "";
        string service = "";
        string status = "";
        string devname = "";
        string device_id = "";
        string fwver = "";
        string profile = "";
        string agent = "";
        string act = "";
        string crLevel = "";
        string eventtype = "";
        string direction = "";
        string dtype = "";
        string quarskip = "";
        string virus = "";
        string analyticssubmit = "";
        
		// The body is empty: every default comes from the field initializers above, which run
		// before it.
		public FortinetAntivirusSchema()
		{

		}

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

	    // The class-level user info template "[User]" and the first fallback summary path both
	    // name this property.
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

        // Every property marked Message in this class is a long: Serial, Log_id, Policyid, Score,
        // Sessionid and VirusID, six in all.
        [Message]
        [DisplayName("Serial")]
        [ImageName("Version")]
        [Description("The serial number of the log.")]
        public long Serial
        {
            get { return serial; }
            set { serial = value; }
        }

        // Holds the protocol as a number, while Service further down holds the service as text;
        // the two are stored independently and nothing here keeps them consistent.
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

        // Typed as WebAddress rather than string, unlike the other text fields, and defaults to
        // WebAddress.None.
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

        [Basic]
        [Normalised]
        [ImageName("Infection")]
        [Description("The name of the file containing a virus or that appears suspicious to the FortiGate unit.")]
        public string File
        {
            get { return file; }
            set { file = value; }
        }

        // Like Reference, this is a WebAddress that starts as WebAddress.None; the two are
        // separate fields, so setting one leaves the other unchanged.
        [Basic]
        [DisplayName("Site")]
        [ImageName("Site")]
        [Description("The URL address of where the file was acquired.")]
        public WebAddress URL
        {
            get { return url; }
            set { url = value; }
        }

        // Stored as long: a ten-digit id such as 1234567890 fits in an int, but one above
        // 2147483647, for example 9999999999, would overflow an int, while a long holds it.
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

        // Kept as text, so severity names are stored exactly as given, with no mapping to numbers
        // or ordering.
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

        [Message]
        [DisplayName("Policy_ID")]
        [ImageName("Id")]
        [Description("The firewall policy identification number.")]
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

        [Normalised]
        [ImageName("Id")]
        [Description("This field is for FortiGate units running FortiOS Carrier.")]
        public string Agent
        {
            get { return agent; }
            set { agent = value; }
        }

        // The public name Action differs from its backing field act, so code outside this class
        // sees only Action.
        [Normalised]
        [ImageName("Action")]
        [Description("The action the taken for that firewall policy.")]
        public string Action
        {
            get { return act; }
            set { act = value; }
        }
        
        // Score is a long marked Message, while its companion CRLevel below is a string marked
        // Ignore; the two are set separately.
        [Message]
        [DisplayName("CR Score")]
        [ImageName("Version")]
        [Description("The CR score")]
        public long Score
        {
            get { return score; }
            set { score = value; }
        }
        
        // Marked Ignore, unlike Score just above; like every marker here, this does not change how
        // the value is stored or read.
        [Ignore]
        [Normalised]
        [ImageName("Severity")]
        [Description("The CR level of alert.")]
        public string CRLevel
        {
            get { return crLevel; }
            set { crLevel = value; }
        }

        [Message]
        [DisplayName("Session ID")]
        [ImageName("Id")]
        [Description("The ID reference for the session.")]
        public long Sessionid
        {
            get { return sessionid; }
            set { sessionid = value; }
        }

        [Normalised]
        [DisplayName("Event Type")]
        [ImageName("Event")]
        [Description("The type of event that occurred as a result of the policy matching.")]
        public string EventType
        {
            get { return eventtype; }
            set { eventtype = value; }
        }

        [Normalised]
        [ImageName("Direction")]
        [Description("The direction of the traffic.")]
        public string Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        // Unlike most properties in this class, DType carries no DisplayName, ImageName or
        // Description, only the Ignore and Normalised markers.
        [Ignore]
        [Normalised]
        public string DType
        {
            get { return dtype; }
            set { dtype = value; }
        }

        // Quarskip has the same bare pair of markers as DType and no descriptive attributes.
        [Ignore]
        [Normalised]
        public string Quarskip
        {
            get { return quarskip; }
            set { quarskip = value; }
        }

        // Virus has an ImageName but no DisplayName or Description. It is the text form, and
        // VirusID below is a separate numeric field; setting one does not update the other.
        [Basic]
        [Normalised]
        [ImageName("IDP")]
        public string Virus
        {
            get { return virus; }
            set { virus = value; }
        }
       
        // This is the only property that carries both Ignore and Message.
        [Ignore]
        [Message]
        [DisplayName("Virus ID")]
        [ImageName("Id")]
        [Description("The ID reference for the virus.")]
        public long VirusID
        {
            get { return virusID; }
            set { virusID = value; }
        }

        // Kept as a string rather than a bool, so whatever text the log gives is stored as it is,
        // with no parsing or case change here.
        [Ignore]
        [Normalised]
        [DisplayName("Analytics Submit")]
        [ImageName("Flag")]
        [Description("True or False; was the data submitted for analysis.")]
        public string Analyticssubmit
        {
            get { return analyticssubmit; }
            set { analyticssubmit = value; }
        }
    }
}
