/*
 * Declares four serializable record types for Cisco network and DNS log events. Three derive from
 * NetworkSchema and the DNS one from WebSchema. Each is a plain bag of private fields behind
 * get/set properties, and no setter validates, converts or rejects a value, null included. The
 * attributes only attach labels, icon names, descriptions and flags such as Basic, Normalised,
 * Ignore, Hidden and Summable for whatever code reads these types. Defaults follow one pattern:
 * strings are empty, numbers and TimeSpans are zero, addresses are IPHelper.Blank and string
 * arrays hold one empty string.
 */
using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Holds one Meraki event. The fallback summary template combines the User property with the
	/// address part of SourceIPPort, turned into text by ToString; SourceIPPort is not declared in
	/// this class, so it resolves through NetworkSchema.
	/// </summary>
	[Serializable]
	[DisplayName("Cisco Meraki Events")]
	[FallbackSummary("User", "Combination of User and Source IP",
		new string[] { "[User]", "[SourceIPPort.Address.ToString]" },
		typeof(string),
		"User")]
	public class CiscoMerakiEventschema : NetworkSchema
	{
		// Basic Key Items
		private string user = "";
		// The list number is an int, while every other whole-number field in this class is a long,
		// so values above int.MaxValue cannot be stored here.
		private int listNo = 0;
		// Host is marked Hidden as well as Basic and Normalised. Its backing field is declared
		// further down, which C# allows because field order does not affect property access.
		[Hidden, Basic, Normalised, ImageName("Device"), DisplayName("Source Host"),
		Description("The name/IP of the Meraki system.")]
		public string Host
		{
			get { return host; }
			set { host = value; }
		}
		[Basic, Normalised, ImageName("Event"), Description("The type of log data.")]
		public string Facility
		{
			get { return facility; }
			set { facility = value; }
		}
		[Basic, Normalised, ImageName("Event"), Description("The type of event.")]
		public string Type
		{
			get { return type; }
			set { type = value; }
		}
		// Numeric event fields are stored as long and start at zero. Zero is therefore both the
		// default and a possible real reading, so a record cannot show whether the value was ever
		// set.
		private long radio = 0;
		private long vap = 0;
		private long rssi = 0;
		private long channel = 0;
		private long reason = 0;
		private long instigator = 0;
		// This and the *_failed fields below are numeric flags; nothing limits them to 0 or 1.
		private long is_8021x = 0;
		private long arp_request_failed = 0;
		private long aid = 0;
		private long attr = 0;
		private long ip_request_failed = 0;
		private long auth_neg_failed = 0;
		private long http_request_failed = 0;
		private long dhcp_failed = 0;
		private long multiple_dhcp_servers = 0;

		private string host = "";
		private string facility = "";
		private string type = "";
		private string mac = "";

		// Duration-style fields default to TimeSpan.Zero, so an event that never set them reads as
		// taking no time at all.
		private TimeSpan duration = TimeSpan.Zero;  
		private TimeSpan auth_neg_dur = TimeSpan.Zero; 
		private TimeSpan last_auth_ago = TimeSpan.Zero; 
		// Address fields start as IPHelper.Blank instead of null, so a freshly built record
		// returns a non-null IPAddress. A setter can still store null, because none of them check
		// their input.
		private IPAddress arp_request_ip = IPHelper.Blank; 
		private TimeSpan dhcp_lease_completed = TimeSpan.Zero; 
		private IPAddress dhcp_ip = IPHelper.Blank; 
		private IPAddress dhcp_server = IPHelper.Blank; 
		// MAC addresses in this class are kept as raw strings with no format check, so any text
		// the loader supplies is stored unchanged.
		private string dhcp_server_mac = ""; 
		private TimeSpan dhcp_resp = TimeSpan.Zero; 
		private TimeSpan dns_resp  = TimeSpan.Zero; 
		private TimeSpan dns_req_rtt = TimeSpan.Zero; 
		private TimeSpan arp_resp = TimeSpan.Zero; 
		private TimeSpan full_conn = TimeSpan.Zero; 
		private TimeSpan ip_resp = TimeSpan.Zero; 
		private TimeSpan rtt = TimeSpan.Zero; 
		private string group = ""; 
		private IPAddress ip_src = IPHelper.Blank; 
		private IPAddress ip_request_remote = IPHelper.Blank; 
		private IPAddress dns_server = IPHelper.Blank; 
		private IPAddress arp_src = IPHelper.Blank; 
		private TimeSpan http_resp = TimeSpan.Zero; 
		private IPAddress http_Request_Server = IPHelper.Blank; 
		private IPAddress original_server_ip = IPHelper.Blank; 
		private IPAddress server_ip	= IPHelper.Blank; 
		private string original_server_mac = ""; 
		private string server_mac = "";


		#region Public Properties

		// The public parameterless constructor lets code create instances by reflection or through
		// a new() constraint and then fill them through the setters. It does no work of its own,
		// so the field initializers above supply every default.
		public CiscoMerakiEventschema()
		{
		}

		// Username is a Basic, Normalised key, and it is also the first element of the class-level
		// fallback summary template.
		[Basic, Normalised, ImageName("User"), DisplayName("Username"), Description("The username as recorded in the log file")]
		public string User
		{
			get { return user; }
			set { user = value; }
		}

		[Basic, DisplayName("List Number"), ImageName("Version")]
		public int ListNo
		{
			get { return listNo; }
			set { listNo = value; }
		}

		
		public long Radio
		{
			get { return radio; }
			set { radio = value; }
		}

		public long Vap
		{
			get { return vap; }
			set { vap = value; }
		}

		public long Rssi
		{
			get { return rssi; }
			set { rssi = value; }
		}

		// Client MAC is Normalised but not Basic, unlike Host, Facility and Type.
		[Normalised, DisplayName("Client MAC Address"), ImageName("NetworkCard"),
		Description("The Network interface that was used for communications on the network")]
		public string MAC
		{
			get { return mac; }
			set { mac = value; }
		}

		public long Channel
		{
			get { return channel; }
			set { channel = value; }
		}

		public long Reason
		{
			get { return reason; }
			set { reason = value; }
		}

		public long Instigator
		{
			get { return instigator; }
			set { instigator = value; }
		}

		// Duration is the only TimeSpan in this class marked Basic; the other timing properties
		// are either marked Ignore or carry only a display name.
		[Basic, Description("The time taken to complete this action.")]
		public TimeSpan Duration
		{
			get { return duration; }
			set { duration = value; }
		}

		// Ignore, like Hidden on Host, is only metadata; the getter and setter still work normally
		// whatever the attribute says.
		[Ignore, DisplayName("Authentication Duration"), Description("The time taken to authenticate.")]
		public TimeSpan Auth_neg_dur
		{
			get { return auth_neg_dur; }
			set { auth_neg_dur = value; }
		}

		[Ignore, DisplayName("Last Authenticated"), Description("The time taken to authenticate.")]
		public TimeSpan Last_auth_ago
		{
			get { return last_auth_ago; }
			set { last_auth_ago = value; }
		}

		public long Is_8021x
		{
			get { return is_8021x; }
			set { is_8021x = value; }
		}

		// The failure counters use the "Success" icon name and are typed long, so a caller may
		// store any count or flag value.
		[Basic, ImageName("Success")]
		public long Arp_request_failed
		{
			get { return arp_request_failed; }
			set { arp_request_failed = value; }
		}

		// The ARP request address shares the Blank default, so an unset value can be told apart
		// from a real one only by comparing it with IPHelper.Blank.
		[Basic, DisplayName("ARP Request IP"), ImageName("Server"), Description("IP Address of the requested machine")]
		public IPAddress Arp_request_ip
		{
			get { return arp_request_ip; }
			set { arp_request_ip = value; }
		}

		[Ignore, DisplayName("DHCP Lease Time"), Description("The time taken to complete the lease.")]
		public TimeSpan Dhcp_lease_completed
		{
			get { return dhcp_lease_completed; }
			set { dhcp_lease_completed = value; }
		}

		[Basic, DisplayName("DHCP IP"), ImageName("Computer"), Description("The assigned IP Address from the DHCP server")]
		public IPAddress Dhcp_ip
		{
			get { return dhcp_ip; }
			set { dhcp_ip = value; }
		}

		[Ignore, DisplayName("DHCP Server"), ImageName("Server"), Description("DHCP IP Address")]
		public IPAddress Dhcp_server
		{
			get { return dhcp_server; }
			set { dhcp_server = value; }
		}

		[Ignore, DisplayName("DHCP Server MAC Address"), ImageName("NetworkCard"),
		Description("The DHCP Network interface that was used for communications on the network")]
		public string Dhcp_server_mac
		{
			get { return dhcp_server_mac; }
			set { dhcp_server_mac = value; }
		}

		[Ignore, DisplayName("DHCP Response Time"), Description("The time taken for the DHCP to reply.")]
		public TimeSpan Dhcp_resp
		{
			get { return dhcp_resp; }
			set { dhcp_resp = value; }
		}

		// AID and ATTR carry only a display name, with no Basic or Normalised flag.
		[DisplayName("AID")]
		public long Aid
		{
			get { return aid; }
			set { aid = value; }
		}

		[Ignore, DisplayName("DNS Response Time"), Description("The time taken for the DNS to reply.")]
		public TimeSpan Dns_resp
		{
			get { return dns_resp; }
			set { dns_resp = value; }
		}

		[Ignore, DisplayName("DNS Req RTT")]
		public TimeSpan Dns_req_rtt
		{
			get { return dns_req_rtt; }
			set { dns_req_rtt = value; }
		}

		[Ignore, DisplayName("ARP Response Time"), Description("The time taken for the ARP Server to reply.")]
		public TimeSpan Arp_resp
		{
			get { return arp_resp; }
			set { arp_resp = value; }
		}

		// Full connection time and IP response time have no Ignore flag, unlike the other
		// response-time TimeSpans here.
		[DisplayName("Full Connection Time")]
		public TimeSpan Full_conn
		{
			get { return full_conn; }
			set { full_conn = value; }
		}

		[DisplayName("IIP Response Time")]
		public TimeSpan Ip_resp
		{
			get { return ip_resp; }
			set { ip_resp = value; }
		}

		// Attribute order inside the brackets has no effect, so "RTT" plus Ignore behaves the same
		// as Ignore written first.
		[DisplayName("RTT"), Ignore]
		public TimeSpan Rtt
		{
			get { return rtt; }
			set { rtt = value; }
		}

		[DisplayName("ATTR")]
		public long Attr
		{
			get { return attr; }
			set { attr = value; }
		}

		[Basic, DisplayName("IP Request Flag"), ImageName("Success")]
		public long Ip_request_failed
		{
			get { return ip_request_failed; }
			set { ip_request_failed = value; }
		}

		// Group is a Basic, Normalised string that defaults to empty, so an empty value means
		// either no group or no value supplied.
		[Basic, Normalised]
		public string Group
		{
			get { return group; }
			set { group = value; }
		}

		[DisplayName("IP Source"), ImageName("Computer")]
		public IPAddress Ip_src
		{
			get { return ip_src; }
			set { ip_src = value; }
		}

		[DisplayName("IP Request Remote"), ImageName("Computer")]
		public IPAddress Ip_request_remote
		{
			get { return ip_request_remote; }
			set { ip_request_remote = value; }
		}

		[DisplayName("DNS Server"), ImageName("Server"), Description("The assigned IP Address from the DNS server")]
		public IPAddress Dns_server
		{
			get { return dns_server; }
			set { dns_server = value; }
		}

		[DisplayName("ARP Source"), ImageName("Computer"), Description("The Source ARP IP Address")]
		public IPAddress Arp_src
		{
			get { return arp_src; }
			set { arp_src = value; }
		}

		[Ignore, DisplayName("HTTP Response Time"), Description("The time taken for the HTTP to reply.")]
		public TimeSpan Http_resp
		{
			get { return http_resp; }
			set { http_resp = value; }
		}

		[Basic, DisplayName("Authentication Failed"), ImageName("Success")]
		public long Auth_neg_failed
		{
			get { return auth_neg_failed; }
			set { auth_neg_failed = value; }
		}

		[Basic, DisplayName("Http Request Failed"), ImageName("Success")]
		public long Http_request_failed
		{
			get { return http_request_failed; }
			set { http_request_failed = value; }
		}

		[Ignore, DisplayName("HTTP Request Server"), ImageName("Server"), Description("HTTP Request Server IP Address")]
		public IPAddress Http_Request_Server
		{
			get { return http_Request_Server; }
			set { http_Request_Server = value; }
		}

		[Basic, DisplayName("DHCP Failed"), ImageName("Success")]
		public long Dhcp_failed
		{
			get { return dhcp_failed; }
			set { dhcp_failed = value; }
		}

		// The original and current server address and MAC pairs are all marked Ignore and default
		// to Blank or empty.
		[Ignore, DisplayName("Orig. Server IP"), ImageName("Server"), Description("Server IP Address")]
		public IPAddress Original_server_ip
		{
			get { return original_server_ip; }
			set { original_server_ip = value; }
		}

		[Ignore, DisplayName("Server IP"), ImageName("Server"), Description("Server IP Address")]
		public IPAddress Server_ip
		{
			get { return server_ip; }
			set { server_ip = value; }
		}

		[Ignore, DisplayName("Orig. Server MAC"), ImageName("NetworkCard"),
		Description("The Orig. Server Network interface that was used for communications on the network")]
		public string Original_server_mac
		{
			get { return original_server_mac; }
			set { original_server_mac = value; }
		}

		[Ignore, DisplayName("Server MAC"), ImageName("NetworkCard"),
		Description("The Server Network interface that was used for communications on the network")]
		public string Server_mac
		{
			get { return server_mac; }
			set { server_mac = value; }
		}

		// The multiple-DHCP-server value is another long flag, marked Ignore and starting at zero.
		[Ignore, DisplayName("Multiple DHCP Servers"), ImageName("Success")]
		public long Multiple_dhcp_servers
		{
			get { return multiple_dhcp_servers; }
			set { multiple_dhcp_servers = value; }
		}
		
		#endregion Public Properties

	}

	/// <summary>
	/// Holds one Umbrella IP log record. It adds only an identity and a category list to
	/// NetworkSchema.
	/// </summary>
	[Serializable]
	[DisplayName("Cisco Umbrella IP")]
	public class CiscoUmbrellaIPSchema : NetworkSchema
	{
		// Basic Key Items
		private string identity = "";
		/// <summary>
		/// Categories starts as a one-element array holding an empty string, so Length is 1 even
		/// when no category was set. Code that counts or iterates categories sees that single blank
		/// entry.
		/// </summary>
		private string[] categories = new string[] { "" };
		
		#region Public Properties

		public CiscoUmbrellaIPSchema()
		{
		}
		
		[Basic, Normalised, ImageName("Device"), DisplayName("Identity"),
		Description("The first identity matched with this request in order of granularity.")]
		public string Identity
		{
			get { return identity; }
			set { identity = value; }
		}

		/// <summary>
		/// The getter returns the stored array itself, so a caller that changes its elements
		/// changes this record.
		/// </summary>
		[Basic, Normalised, ImageName("Category"), Description("Which security categories, if any, matched against the destination IP address/port requested.")]
		public string[] Categories
		{
			get { return categories; }
			set { categories = value; }
		}
		
		#endregion Public Properties
	}

	/// <summary>
	/// Holds one Umbrella cloud firewall record on top of NetworkSchema.
	/// </summary>
	[Serializable]
	[DisplayName("Cisco Umbrella Cloud Firewall")]
	public class CiscoUmbrellaCloudSchema : NetworkSchema
	{
		/// <summary>
		/// The origin id is a long, while the rule id further down is an int.
		/// </summary>
		private long originId = 0;
		// Basic Key Items
		private string identity = "";
		private string identityType = "";
		private string direction = "";
		private string netProto = "";
		/// <summary>
		/// Packets is an int and is flagged Summable, so any total built from it must fit whatever
		/// type the summing code uses.
		/// </summary>
		private int packets = 0;
		private string dataCenter = "";
		private int ruleId = 0;
		private string action = "";
		
		#region Public Properties

		public CiscoUmbrellaCloudSchema()
		{
		}

		[DisplayName("Origin Id"), ImageName("Id"), Description("The unique identity of the network tunnel.")]
		public long OriginId
		{
			get { return originId; }
			set { originId = value; }
		}
		
		[Basic, Normalised, ImageName("Device"), DisplayName("Identity"),
		Description("The first identity matched with this request in order of granularity.")]
		public string Identity
		{
			get { return identity; }
			set { identity = value; }
		}
		
		/// <summary>
		/// The description names the expected identity type, but the setter accepts any string.
		/// </summary>
		[Normalised, ImageName("Device"), DisplayName("Identity Type"),
		Description("The type of identity that made the request. Should always be CDFW Tunnel Device.")]
		public string IdentityType
		{
			get { return identityType; }
			set { identityType = value; }
		}
		
		/// <summary>
		/// Direction is free text; the setter does not restrict it to the two directions named in
		/// its description.
		/// </summary>
		[Basic, Normalised, Description("The direction of the packet. It is destined either towards the internet or to the customer's network.")]
		public string Direction
		{
			get { return direction; }
			set { direction = value; }
		}
		
		[Basic, Normalised, DisplayName("Network Protocol"), Description("The actual protocol of the traffic. It could be TCP, UDP, ICMP.")]
		public string NetProto
		{
			get { return netProto; }
			set { netProto = value; }
		}
		
		[Basic, Summable, Description("The size of the packet that Umbrella CDFW received.")]
		public int Packets
		{
			get { return packets; }
			set { packets = value; }
		}
		
		[Basic, Normalised, DisplayName("Data Center"), ImageName("Server"), Description("The name of the Umbrella Data Center that processed the user generated traffic.")]
		public string DataCenter
		{
			get { return dataCenter; }
			set { dataCenter = value; }
		}
		
		/// <summary>
		/// The rule id defaults to zero, which is the same value a record gets when no rule id was
		/// supplied.
		/// </summary>
		[Basic, DisplayName("Rule Id"), ImageName("Rule"), Description("The ID of the rule that processed the user traffic.")]
		public int RuleId
		{
			get { return ruleId; }
			set { ruleId = value; }
		}
		
		/// <summary>
		/// The action verdict is a free string; nothing limits it to allow or block.
		/// </summary>
		[Basic, Normalised, ImageName("Action"), Description("The final verdict whether to allow or block the traffic based on the rule.")]
		public string Action
		{
			get { return action; }
			set { action = value; }
		}
		
		#endregion Public Properties
	}

	/// <summary>
	/// Holds one Umbrella DNS record and derives from WebSchema rather than NetworkSchema.
	/// SummaryOriginDomain points at the Categories property. The fallback summary template
	/// combines the user with the internal and external addresses, each turned into text.
	/// </summary>
	[Serializable]
	[DisplayName("Cisco Umbrella DNS")]
	[SummaryOriginDomain("Categories")]
	[FallbackSummary("User", "Combination of User, Internal IP, & External IP",
		new string[] { "[User]", "[InternalIP.ToString]", "[ExternalIP.ToString]" },
		typeof(string),
		"User")]
	public class CiscoUmbrellaDNSSchema : WebSchema
	{
		// Basic Key Items
		private string mostGranularIdentity = "";
		// This field and the array fields below follow the file's default pattern, so an unset
		// array still has Length 1.
		private string mostGranularIdentityType = "";
		// Identity and IdentityType are parallel string arrays, but nothing checks that they have
		// the same length.
		private string[] identity = new string[] { "" };
		private string[] identityType = new string[] { "" };
		private string action = "";
		private string[] categories = new string[] { "" };
		private string[] blockedCategories = new string[] { "" };
		// Both request addresses start as IPHelper.Blank, so a consumer can test for that default
		// instead of null.
		private IPAddress internalIp = IPHelper.Blank;
		private IPAddress externalIp = IPHelper.Blank;
		private string responseCode = "";
		private string query = "";
		private string sourceHost = "";
		private string internalNetwork = "";
		private string sites = "";
		private string network = "";
		
		#region Public Properties

		public CiscoUmbrellaDNSSchema()
		{
		}

		// MostGranularIdentity holds one string, the first match, while Identity below holds every
		// match as an array. The setters do not keep the two consistent.
		[Basic, Normalised, ImageName("Device"), DisplayName("Most Granular Identity"),
		Description("The first identity matched with this request in order of granularity.")]
		public string MostGranularIdentity
		{
			get { return mostGranularIdentity; }
			set { mostGranularIdentity = value; }
		}
		
		[Normalised, ImageName("Device"), DisplayName("Most Granular Identity Type"),
		Description("The first identity type matched with this request in order of granularity. Available in version 3 and above.")]
		public string MostGranularIdentityType
		{
			get { return mostGranularIdentityType; }
			set { mostGranularIdentityType = value; }
		}
		
		// This array is returned by reference like the other array properties, so changing its
		// elements changes the stored identities.
		[Basic, Normalised, ImageName("Device"), DisplayName("Identity"), Description("All identities associated with this request.")]
		public string[] Identity
		{
			get { return identity; }
			set { identity = value; }
		}
		
		[Normalised, ImageName("Device"), DisplayName("Identity Type"),
		Description("The type of identity that made the request. For example, Roaming Computer, Network, and so on. Available in version 3 and above.")]
		public string[] IdentityType
		{
			get { return identityType; }
			set { identityType = value; }
		}
		
		[Basic, Normalised, ImageName("Action"), Description("Whether the request was allowed or blocked.")]
		public string Action
		{
			get { return action; }
			set { action = value; }
		}
		
		// Categories and BlockedCategories are separate arrays; the setter does not require the
		// blocked list to be a subset of the matched one.
		[Basic, Normalised, ImageName("Category"),
		Description("The security or content categories that the destination matches. For category definitions, see Understanding Security Categories and Understanding Content Categories.")]
		public string[] Categories
		{
			get { return categories; }
			set { categories = value; }
		}
		
		[Basic, Normalised, ImageName("Category"), DisplayName("Blocked Categories"),
		Description("The categories that resulted in the destination being blocked. Available in version 4 and above.")]
		public string[] BlockedCategories
		{
			get { return blockedCategories; }
			set { blockedCategories = value; }
		}
		
		// The internal and external addresses are Basic but not Normalised, unlike most of the
		// string keys in this class.
		[Basic, ImageName("Computer"), DisplayName("Internal IP"), Description("The internal IP address that made the request.")]
		public IPAddress InternalIp
		{
			get { return internalIp; }
			set { internalIp = value; }
		}
		
		[Basic, ImageName("Computer"), DisplayName("External IP"), Description("The external IP address that made the request.")]
		public IPAddress ExternalIp
		{
			get { return externalIp; }
			set { externalIp = value; }
		}
		
		// The DNS response code is kept as a string, not a number, so it is stored exactly as
		// supplied.
		[Basic, Normalised, ImageName("Operation"), DisplayName("Response Code"), Description("The DNS return code for this request.")]
		public string ResponseCode
		{
			get { return responseCode; }
			set { responseCode = value; }
		}
		
		[Basic, Normalised, ImageName("SiteQuery"), Description("The type of DNS request that was made.")]
		public string Query
		{
			get { return query; }
			set { query = value; }
		}
		
		// SourceHost, InternalNetwork, Sites and Network are plain Normalised strings, each
		// defaulting to empty when the log gives no value.
		[Normalised, ImageName("Computer"), DisplayName("Source Host"), Description("The AD Computer identified as being associated with this request.")]
		public string SourceHost
		{
			get { return sourceHost; }
			set { sourceHost = value; }
		}
		
		[Normalised, ImageName("Network"), DisplayName("Internal Network"), Description("The Internal Network identified as being associated with this request.")]
		public string InternalNetwork
		{
			get { return internalNetwork; }
			set { internalNetwork = value; }
		}
		
		[Normalised, ImageName("Site"), Description("The sites identified as being associated with this request.")]
		public string Sites
		{
			get { return sites; }
			set { sites = value; }
		}
		
		[Normalised, ImageName("Network"), Description("The network identified as being associated with this request.")]
		public string Network
		{
			get { return network; }
			set { network = value; }
		}

		#endregion Public Properties
	}
}
