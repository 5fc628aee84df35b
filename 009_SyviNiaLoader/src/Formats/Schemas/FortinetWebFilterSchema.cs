/*
 * Holds the fields of one Fortinet web filter log record as a serializable WebSchema object,
 * covering the common firewall header fields plus a URL group for the visited site, matched
 * category, filter list and referrer. Each property simply reads or writes a private field
 * declared at the end, with no conversion or checking, so whatever code fills a record decides
 * every value. The attributes on the class and properties are metadata that other code reads
 * through reflection; nothing in the class consults them. Strings start empty, numbers at zero,
 * endpoints at IPHelper.Blank with port 0, the filter list as a one-element array and the referrer
 * as WebAddress.None.
 */
using System;
using System.Net;

using SyviNia.Library;

using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// The fallback summary combines [User] and [Src.Address.ToString] as a string under the User
	/// key, and SummaryOriginDomain names CategoryDescription and Referrer, both declared in the
	/// URL region below.
	/// </summary>
	[Serializable]
	[DisplayName("Fortinet WebFilter log messages")]
	[FallbackSummary("User", "Combination of User and Source IP", new string[] {"[User]", "[Src.Address.ToString]"}, typeof(string), "User")]
	[SummaryOriginDomain("CategoryDescription", "Referrer")]
	public class FortinetWebFilterSchema : WebSchema
	{
		// The constructor body is empty; defaults come from the field initializers, which run
		// before it.
		public FortinetWebFilterSchema()
		{
		}

		#region ICloneable Members

		public override object  Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion

		#region Values

		// As with every property here, a setter stores exactly what it is given, so assigning null
		// to a string or reference property replaces the non-null default.
		[Message, DisplayName("Serial"), ImageName("Version"), Description("The serial number of the log.")]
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
		[Basic, Normalised, ImageName("Management"), Description("The group name of the user creating the traffic.")]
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
		[Normalised, DisplayName("Message"), ImageName("Message"), Description("Explains the activity or event that the FortiGate unit recorded.")]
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
		// Sent and Rcvd are the only properties marked Summable and ByteSize; both are plain longs
		// starting at zero, so a record whose byte counts were never set contributes zero to any
		// total.
		[Basic, Summable, ByteSize, DisplayName("Bytes Sent"), Description("The total number of bytes sent")]
		public long Sent
		{
			get
			{
				return sent;
			}
			set
			{
				sent = value;
			}
		}
		[Basic, Summable, ByteSize, DisplayName("Bytes Received"), Description("The total number of bytes received")]
		public long Rcvd
		{
			get
			{
				return rcvd;
			}
			set
			{
				rcvd = value;
			}
		}
		// Kept whole as one long; nothing here extracts the type, subtype or message id that the
		// description mentions.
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
		// The setter stores the caller's IPEndPoint reference, not a copy, so later changes to
		// that endpoint's Address or Port show through this record and through the
		// [Src.Address.ToString] summary path.
		[Basic, DisplayName("Source"), ImageName("Computer"), Description("The source IP addrer ss and Port.")]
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
		// Service, Status and Level carry Obsolete, Ignore and Hidden, yet they still store and
		// return values exactly like the other properties.
		[Obsolete, Ignore, Hidden, Normalised, DisplayName("Service"), ImageName("ProtocolSite"), Description("The protocol service used by the device that generated the traffic message. Common services for traffic messages include ICMP, TCP, and UDP.")]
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
		[Obsolete, Ignore, Hidden, Normalised, ImageName("Action"), Description("The status of the action the FortiGate unit took when the event occurred.")]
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
		// A numeric protocol value, independent of the Service text; nothing links the two.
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
		[Message, DisplayName("Policy_ID"), ImageName("Id"), Description("The firewall policy identification number.")]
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

		#region URL

		// Hostname is plain text, while Referrer below is a WebAddress; the class does no
		// conversion between the string and WebAddress forms.
		[Basic, Normalised, ImageName("Site"), Description("The name of the web site accessed.")]
		public string Hostname
		{
			get
			{
				return hostname;
			}
			set
			{
				hostname = value;
			}
		}
		[Normalised, DisplayName("Request Type"), ImageName("Flag"), Description("The type of request, which can be either referral or direct.")]
		public string Req_type
		{
			get
			{
				return req_type;
			}
			set
			{
				req_type = value;
			}
		}
		// This property and Referrer are the two names given to SummaryOriginDomain on the class
		// as plain strings, so the compiler will not catch a rename of either property.
		[Basic, Normalised, DisplayName("Category"), ImageName("Category"), Description("A description of the category that was matched.")]
		public string CategoryDescription
		{
			get
			{
				return categoryDescription;
			}
			set
			{
				categoryDescription = value;
			}
		}
		[Message, DisplayName("Category ID"), ImageName("Category"), Description("The category ID that was matched to the data.")]
		public long CategoryID
		{
			get
			{
				return categoryId;
			}
			set
			{
				categoryId = value;
			}
		}
		[Message, DisplayName("Class ID"), ImageName("Id"), Description("The class ID that was matched to the data.")]
		public long ClassID
		{
			get
			{
				return classID;
			}
			set
			{
				classID = value;
			}
		}
		[Normalised, DisplayName("Profile Type"), ImageName("Rule"), Description("The protection profile type that was used with the firewall policy.")]
		public string ProfileType
		{
			get
			{
				return profileType;
			}
			set
			{
				profileType = value;
			}
		}
		[Normalised, DisplayName("Event Type"), ImageName("Event"), Description("The type of event that occurred as a result of the policy matching.")]
		public string EventType
		{
			get
			{
				return eventtype;
			}
			set
			{
				eventtype = value;
			}
		}
		[ImageName("Severity"), Description("The security level assigned to this record."), Hidden, Ignore, Obsolete]
		public string Level
		{
			get
			{
				return level;
			}
			set
			{
				level = value;
			}
		}
		[Message, DisplayName("Identity Index"), ImageName("Id"), Description("The identity index ID assigned to this record.")]
		public long Identidx
		{
			get
			{
				return identidx;
			}
			set
			{
				identidx = value;
			}
		}
		[Message, DisplayName("Session ID"), ImageName("Id"), Description("The ID reference for the session.")]
		public long Sessionid
		{
			get
			{
				return sessionid;
			}
			set
			{
				sessionid = value;
			}
		}
		[Basic, Normalised, ImageName("HTTPMethod"), Description("The method used by the client.")]
		public string Method
		{
			get
			{
				return method;
			}
			set
			{
				method = value;
			}
		}
		// The property is named Action but reads and writes the field act.
		[Basic, Normalised, ImageName("Action"), Description("The action the taken for that firewall policy.")]
		public string Action
		{
			get
			{
				return act;
			}
			set
			{
				act = value;
			}
		}
		[Normalised, ImageName("Direction"), Description("The direction of the traffic.")]
		public string Direction
		{
			get
			{
				return direction;
			}
			set
			{
				direction = value;
			}
		}
		[Normalised, ImageName("Message"), Description("The keyword that was matched.")]
		public string Keyword
		{
			get
			{
				return keyword;
			}
			set
			{
				keyword = value;
			}
		}
		[Message, DisplayName("Url Identity Index"), ImageName("Id"), Description("The URL identity index ID assigned to this record.")]
		public long Urlfilteridx
		{
			get
			{
				return urlfilteridx;
			}
			set
			{
				urlfilteridx = value;
			}
		}
		// The getter hands out the stored array itself, so a caller that changes its elements
		// changes this record; the default array holds one empty string, so an unset list has
		// Length 1, not 0.
		[Normalised, DisplayName("Url Filter List"), ImageName("Category"), Description("The filter list this records url has matched to.")]
		public string[] Urlfilterlist
		{
			get
			{
				return urlfilterlist;
			}
			set
			{
				urlfilterlist = value;
			}
		}
		// Defaults to WebAddress.None rather than null, so a record without a referrer returns
		// that value until something assigns another.
		[Basic, ImageName("Site"), Description("The site that the client reports having been referred from.")]
		public WebAddress Referrer
		{
			get
			{
				return referrer;
			}
			set
			{
				referrer = value;
			}
		}
		[Message, DisplayName("CR Score"), ImageName("Version"), Description("The CR score")]
		public long Score
		{
			get
			{
				return score;
			}
			set
			{
				score = value;
			}
		}
		// Marked Ignore like the obsolete fields, but without Obsolete or Hidden.
		[Ignore, Normalised, ImageName("Severity"), Description("The CR level of alert.")]
		public string CRLevel
		{
			get
			{
				return crLevel;
			}
			set
			{
				crLevel = value;
			}
		}
		[Normalised, ImageName("Id"), Description("This field is for FortiGate units running FortiOS Carrier.")]
		public string Agent
		{
			get
			{
				return agent;
			}
			set
			{
				agent = value;
			}
		}

		#endregion

		#endregion

		#region Store Values

		// Every long here starts at zero, so an unset identifier, score or byte count reads the
		// same as a logged zero.
		private long serial, sent, rcvd, log_id, proto, policyid, categoryId, classID, identidx, sessionid, urlfilteridx, score;
		private string group = "";
		private string msg = "", type = "", subType = "", pri = "", virtualDomain = "";
		// Source and destination each get a fresh endpoint built from IPHelper.Blank with port 0,
		// so no two records share a default endpoint object.
		private IPEndPoint src = new IPEndPoint(IPHelper.Blank, 0);
		private string src_int = "";
		private IPEndPoint dst = new IPEndPoint(IPHelper.Blank, 0);
		private string dst_int = "";
		private string service = "", status = "";
		private string devname = "", device_id = "", fwver = "", profile = "";

		private string hostname = "", req_type = "", categoryDescription = "", profileType = "", eventtype = "", level = "";
		private string method = "", act = "", direction = "", keyword = "";
		// A one-element array containing an empty string, not an empty array; code that tests
		// Length sees 1 for an unset list.
		private string[] urlfilterlist = new string[] {""};
		private WebAddress referrer = WebAddress.None;
		private string crLevel = "", agent = "";

		#endregion
	}
}
