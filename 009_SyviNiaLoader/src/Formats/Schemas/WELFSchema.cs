using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// WELF records are grouped by result code, site and page category, with the referrer as
	/// origin; when a summary needs a user, the user name and the source address text are combined
	/// into one string.
	/// </summary>
	[Serializable, DisplayNameAttribute("WELF"),
	SummaryOriginDomainAttribute("ResultCode", "ResultCode", "CategorySite", "CategoryPage", "Referrer", false ),
	FallbackSummary("User", "Combination of Username and Source IP", new string[] {"[UserName]", "[Source.Address.ToString]"}, typeof(string), "User") ]
	public class WELFSchema : MessageSchema, ICloneable
	{
		public WELFSchema()
		{

		}

		// Resets every field to a blank value so a reused record carries nothing over from the
		// previous line; fields not listed here keep whatever they held.
		public void FillEmpty()
		{
			// DateTime and Message belong to the base schema but are cleared here too, so a
			// filled-empty record has no timestamp or text left.
			this.DateTime			= System.DateTime.MinValue;
			this.Message			= "";
			this.identifier			= "";
			// Blank addresses here use IPAddress.Any, while the field initialisers use
			// IPHelper.Blank, so a fresh record and a filled-empty record may not compare equal on
			// these fields.
			this.firewallIP			= IPAddress.Any;
			this.firewallID			= "";
			this.priority			= "";
			this.rule				= "";
			this.protocol			= "";
			this.duration			= TimeSpan.Zero;
			this.sentBytes			= 0;
			this.recBytes			= 0;
			// Port zero together with the any-address marks an endpoint as having no value.
			this.source				= new IPEndPoint( IPAddress.Any, 0 );
			this.sourceName			= "";
			this.destination		= new IPEndPoint( IPAddress.Any, 0 );
			this.destinationName	= "";
			this.categorySite		= "";
			this.categoryPage		= "";
			this.categoryLevelSite	= "";
			this.categoryLevelPage	= "";
			this.categoryAction		= "";
			this.userName			= "";
			this.operation			= "";
			// Filled-empty records get WebAddress.Invalid, whereas a newly constructed record
			// starts with WebAddress.None; code that tests for an absent site must accept both.
			this.site				= WebAddress.Invalid;
			this.resultCode			= 0;
			this.vPN				= "";
			this.type				= "";
			this.wELFMessage		= "";
			this.referrer			= WebAddress.Invalid;
			this.agent				= "";
			this.cache				= "";
			this.level				= "";
			this.module				= "";
			this.action				= "";
			this.direction			= "";
			this.service			= "";
			this.policyID			= "";
			this.TranslatedIP		= new IPEndPoint( IPAddress.Any, 0 );
			this.TranslatedName		= "";
			this.packetsRec			= 0;
			this.PacketsSent		= 0;
			this.interfaceDst		= "";
			this.interfaceSrc		= "";
			this.status				= "";
			this.subtype			= "";
			this.logID				= 0;
			this.realm				= "";
			this.roles				= "";
		}

		// Copies the base fields through Clone(result) first, then every WELF field; a field added
		// to this class must also be added here or clones will silently lose it.
		public override object Clone()
		{
			WELFSchema result		= new WELFSchema();

			this.Clone( result );

			// References are copied rather than duplicated, so the IPEndPoint, IPAddress and
			// WebAddress values are shared between original and clone.
			result.identifier		= this.identifier;
			// This goes through the FirewallID property instead of the field, so any logic later
			// added to that setter also runs while cloning.
			result.FirewallID		= this.FirewallID;
			result.firewallIP		= this.firewallIP;
			result.priority			= this.priority;
			result.rule				= this.rule;
			result.protocol			= this.protocol;
			result.duration			= this.duration;
			result.sentBytes		= this.sentBytes;
			result.recBytes			= this.recBytes;
			result.source			= this.source;
			result.sourceName		= this.sourceName;
			result.destination		= this.destination;
			result.destinationName	= this.destinationName;
			result.categorySite		= this.categorySite;
			result.categoryPage		= this.categoryPage;
			result.categoryLevelSite= this.categoryLevelSite;
			result.categoryLevelPage= this.categoryLevelPage;
			result.categoryAction	= this.categoryAction;
			result.userName			= this.userName;
			result.operation		= this.operation;
			result.site				= this.site;
			result.resultCode		= this.resultCode;
			result.vPN				= this.vPN;
			result.type				= this.type;
			result.wELFMessage		= this.wELFMessage;
			result.referrer			= this.referrer;
			result.agent			= this.agent;
			result.cache			= this.cache;
			result.level			= this.level;
			result.module			= this.module;
			result.action			= this.action;
			result.direction		= this.direction;
			result.service			= this.service;
			result.policyID			= this.policyID;
			result.TranslatedIP		= this.TranslatedIP;
			result.TranslatedName	= this.TranslatedName;
			// PacketsRec, PacketsSent, TranslatedIP and InterfaceDst are copied through their
			// properties, which at present behave exactly like the fields.
			result.PacketsRec		= this.PacketsRec;
			result.PacketsSent		= this.PacketsSent;
			result.interfaceSrc		= this.interfaceSrc;
			result.InterfaceDst		= this.InterfaceDst;
			result.status			= this.status;
			result.subtype			= this.subtype;
			result.logID			= this.logID;
			result.realm			= this.realm;
			result.roles			= this.roles;

			return result;
		}

		string identifier		= "";
		/// <summary>
		///		Gets or sets identifier for the record
		/// </summary>
		[Normalised, ImageName("Id"), Description("This identifiers the type of record")]
		public string Identifier
		{
			get { return this.identifier; }
			set { this.identifier = value; }
		}

		string firewallID		= "";
		/// <summary>
		///		Gets or sets identifier for the firewall that generated this event
		/// </summary>
		[Normalised, DisplayName("Firewall ID"), ImageName("Id"), Description("Identifier of the firewall that generated the log record")]
		public string FirewallID
		{
			get { return this.firewallID; }
			set { this.firewallID = value; }
		}

		// Starts as IPHelper.Blank so the address is never null before the first assignment.
		IPAddress firewallIP	= IPHelper.Blank;
		/// <summary>
		///		Gets or sets IP that generated the event
		/// </summary>
		[Normalised, DisplayName("Firewall IP"), ImageName("Server"), Description("IP of the firewall that generated the log record")]
		public IPAddress FirewallIP
		{
			get { return this.firewallIP; }
			set { this.firewallIP = value; }
		}

		string priority			= "";
		/// <summary>
		///		Gets or sets the priority for this event
		/// </summary>
		[Basic, Normalised, ImageName("Severity"), Description("The priority of the event")]
		public string Priority
		{
			get { return this.priority; }
			set { this.priority = value; }
		}

		string rule				= "";
		/// <summary>
		///		Gets or sets the rule that triggered this log entry
		/// </summary>
		[Basic, Normalised, ImageName("Rule"), Description("The rule that triggered the log entry")]
		public string Rule
		{
			get { return this.rule; }
			set { this.rule = value; }
		}

		string protocol			= "";
		/// <summary>
		///		Gets or sets protocol for this event
		/// </summary>
		[Basic, Normalised, ImageName("Protocol"), Description("The protocol used by the event")]
		public string Protocol
		{
			get { return this.protocol; }
			set { this.protocol = value; }
		}

		// Durations are totalled across records when summarised, so the field holds a TimeSpan
		// rather than text.
		TimeSpan duration		= TimeSpan.Zero;
		/// <summary>
		///		Time spent serving this request
		/// </summary>
		[Basic, Summable]
		public TimeSpan Duration
		{
			get { return this.duration; }
			set { this.duration = value; }
		}

		// Stored as long so that byte totals across many records are held in 64 bits instead of
		// the 32 bits an int would give.
		long sentBytes			= 0;
		/// <summary>
		///		Gets or sets number of bytes sent
		/// </summary>
		[Summable, Basic, DisplayName("Bytes Sent")]
		public long SentBytes
		{
			get { return this.sentBytes; }
			set { this.sentBytes = value; }
		}

		long recBytes			= 0;
		/// <summary>
		///		Gets or sets number of bytes received
		/// </summary>
		[Summable, Basic, DisplayName("Bytes Received")]
		public long RecBytes
		{
			get { return this.recBytes; }
			set { this.recBytes = value; }
		}

		// A complete endpoint is kept, so summaries that need only the address must read
		// Source.Address, as the fallback summary does.
		IPEndPoint source		= new IPEndPoint( IPHelper.Blank, 0 );
		/// <summary>
		///		Gets or sets IP and port of request source
		/// </summary>
		[Basic, ImageName("Computer"), Description("This shows the IP address that generated the event")]
		public IPEndPoint Source
		{
			get { return this.source; }
			set { this.source = value; }
		}

		string sourceName		= "";
		/// <summary>
		///		Gets or sets source name for this event
		/// </summary>
		[ Basic, Normalised("Names"), DisplayName("Source Name"), ImageName("Computer"), Description("This shows a more user-friendly version of the source field") ]
		public string SourceName
		{
			get { return this.sourceName; }
			set { this.sourceName = value; }
		}

		IPEndPoint destination	= new IPEndPoint( IPHelper.Blank, 0 );
		/// <summary>
		///		Gets or sets IP and port of request destination
		/// </summary>
		[Basic, ImageName("Computer"), Description("This shows hte IP address that received the event")]
		public IPEndPoint Destination
		{
			get { return this.destination; }
			set { this.destination = value; }
		}

		string destinationName	= "";
		/// <summary>
		///		Gets or sets the destination name for this event
		/// </summary>
		[Basic, Normalised("Names"), DisplayName("Destination Name"), ImageName("Computer"), Description("This field shows a more user-friendly version of the destination field")]
		public string DestinationName
		{
			get { return this.destinationName; }
			set { this.destinationName = value; }
		}

		string categorySite		= "";
		/// <summary>
		///		Gets or sets the site category
		/// </summary>
		[Basic, Normalised, DisplayName("Category Site"), ImageName("Category"), Description("For firewalls and proxy servers capable of categorising Web sites, this field shows the category to which the accessed site belongs")]
		public string CategorySite
		{
			get { return this.categorySite; }
			set { this.categorySite = value; }
		}

		string categoryPage		= "";
		/// <summary>
		///		Gets or sets the page category
		/// </summary>
		[Basic, Normalised, DisplayName("Category Page"), ImageName("Category"), Description("This field shows the category to which the accessed page belongs")]
		public string CategoryPage
		{
			get { return this.categoryPage; }
			set { this.categoryPage = value; }
		}

		string categoryLevelSite = "";
		/// <summary>
		///		Gets or sets the site category level
		/// </summary>
		[Normalised, DisplayName("Category Site Level"), ImageName("Version"), Description("This shows the category level for a web site")]
		public string CategoryLevelSite
		{
			get { return this.categoryLevelSite; }
			set { this.categoryLevelSite = value; }
		}

		string categoryLevelPage	= "";
		/// <summary>
		///		Gets or sets the page category level
		/// </summary>
		[Normalised, DisplayName("Category Page Level"), ImageName("Version"), Description("This shows the category level for a web page")]
		public string CategoryLevelPage
		{
			get { return this.categoryLevelPage; }
			set { this.categoryLevelPage = value; }
		}

		string categoryAction		= "";
		/// <summary>
		///		Gets or sets the category resolution action
		/// </summary>
		[Basic, Normalised, DisplayName("Category Action"), ImageName("Action"), Description("This shows the action take for this category")]
		public string CategoryAction
		{
			get { return this.categoryAction; }
			set { this.categoryAction = value; }
		}

		string userName			= "";
		/// <summary>
		///		Gets or sets the authenticated user name
		/// </summary>
		[Basic, Normalised, ImageName("User"), Description("This shows an authenticated user name")]
		public string UserName
		{
			get { return this.userName; }
			set { this.userName = value; }
		}

		string operation			= "";
		/// <summary>
		///		Gets or sets the operation
		/// </summary>
		[Basic, Normalised, DisplayName("HTTP Method"), ImageName("HTTPMethod"), Description("This shows the operation associated with the activity")]
		public string Operation
		{
			get { return this.operation; }
			set { this.operation = value; }
		}

		WebAddress site			= WebAddress.None;
		/// <summary>
		///		Gets or sets site URL
		/// </summary>
		[Basic, ImageName("Site"), Description("This shows the URL request in an HTTP of FTP transaction")]
		public WebAddress Site
		{
			get { return this.site; }
			set { this.site = value; }
		}

		// Zero stands for no code; a record whose log line has no status is therefore grouped
		// under 0 in result-code summaries.
		int resultCode			= 0;
		/// <summary>
		///		Gets or sets result code from HTTP(S) or ICMP response
		/// </summary>
		[Basic, DisplayName("Status Code"), ImageName("StatusCode"), Description("This shows a standard result code for an HTTP request")]
		public int ResultCode
		{
			get { return this.resultCode; }
			set { this.resultCode = value; }
		}

		// VPN has no doc comment; it names the VPN the event belongs to.
		string vPN				= "";
		[Normalised, ImageName("Network"), Description("This field identifies a particular VPN")]
		public string VPN
		{
			get { return this.vPN; }
			set { this.vPN = value; }
		}

		string type				= "";
		/// <summary>
		///		Gets or sets type of event
		/// </summary>
		[Normalised, ImageName("Event"), Description("This shows whether a particular event is a VPN event, a firewall managament event, or ")]
		public string Type
		{
			get { return this.type; }
			set { this.type = value; }
		}

		string wELFMessage			= "";
		/// <summary>
		///		Gets or sets welf message field
		/// </summary>
		[Normalised, DisplayName("WELF Message"), ImageName("Message"), Description("This field determines the event summary tables where the data in a record will be shown")]
		public string WELFMessage
		{
			get { return this.wELFMessage; }
			set { this.wELFMessage = value; }
		}

		WebAddress referrer		= WebAddress.None;
		/// <summary>
		///		Gets or sets refferer
		/// </summary>
		[Basic, ImageName("Site"), Description("This shows the refererring site for incoming Web records")]
		public WebAddress Referrer
		{
			get { return this.referrer; }
			set { this.referrer = value; }
		}

		string agent			= "";
		/// <summary>
		///		Gets or sets user agent
		/// </summary>
		[Normalised, DisplayName("User Agent"), ImageName("Agent"), Description("This shows the agent (usually the browser) for incoming or outgoing Web records")]
		public string Agent
		{
			get { return this.agent; }
			set { this.agent = value; }
		}

		string cache			= "";
		/// <summary>
		///		Gets or sets cache status
		/// </summary>
		[Normalised, ImageName("Cached"), Description("This shows the proxy cache status for outgoing Web records")]
		public string Cache
		{
			get { return this.cache; }
			set { this.cache = value; }
		}

		string level			= "";
		/// <summary>
		///		Gets or sets the alert severity level.
		/// </summary>
		[Ignore(), Normalised, ImageName("Severity"), Description("The level of alert.")]
		public string Level
		{
			get { return this.level; }
			set { this.level = value; }
		}

		string module			= "";
		/// <summary>
		///		Gets or sets the module.
		/// </summary>
		[Ignore(), Normalised, ImageName("Application"), Description("The moduled used.")]
		public string Module
		{
			get { return this.module; }
			set { this.module = value; }
		}

		string action			= "";
		/// <summary>
		///		Gets or sets the action.
		/// </summary>
		[Ignore(), Normalised, ImageName("Action"), Description("The action the occured.")]
		public string Action
		{
			get { return this.action; }
			set { this.action = value; }
		}

		string direction		= "";
		/// <summary>
		///		Gets or sets the direction.
		/// </summary>
		[Ignore(), Normalised, ImageName("Direction"), Description("The direction of the data flow.")]
		public string Direction
		{
			get { return this.direction; }
			set { this.direction = value; }
		}

		string service			= "";
		/// <summary>
		///		Gets or sets the service.
		/// </summary>
		[Ignore(), Normalised]
		public string Service
		{
			get { return this.service; }
			set { this.service = value; }
		}

		string policyID			= "";
		/// <summary>
		///		Gets or sets the policy ID.
		/// </summary>
		[Ignore(), Normalised, DisplayName("Policy ID"), ImageName("Id"), Description("The policy identifier.")]
		public string PolicyID
		{
			get { return this.policyID; }
			set { this.policyID = value; }
		}

		IPEndPoint translatedIP	= new IPEndPoint( IPHelper.Blank, 0 );
		/// <summary>
		///		Gets or sets the translated IP.
		/// </summary>
		[Ignore(), DisplayName("Translated"), ImageName("Computer"), Description("")]
		public IPEndPoint TranslatedIP
		{
			get { return this.translatedIP; }
			set { this.translatedIP = value; }
		}

		string translatedName	= "";
		/// <summary>
		///		Gets or sets the translate name.
		/// </summary>
		[Ignore(), Normalised("Names"), DisplayName("Translated Name"), ImageName("Computer"), Description("")]
		public string TranslatedName
		{
			get { return this.translatedName; }
			set { this.translatedName = value; }
		}

		// Packet counts are int, unlike the byte counters, so their totals are limited to the
		// 32-bit range.
		int packetsRec			= 0;
		/// <summary>
		///		Gets or sets the packets received.
		/// </summary>
		[Ignore(), Summable, DisplayName("Packets Received")]
		public int PacketsRec
		{
			get { return this.packetsRec; }
			set { this.packetsRec = value; }
		}

		int packetsSent			= 0;
		/// <summary>
		///		Gets or sets the packets sent.
		/// </summary>
		[Ignore(), Summable, DisplayName("Packets Sent")]
		public int PacketsSent
		{
			get { return this.packetsSent; }
			set { this.packetsSent = value; }
		}

		string interfaceDst		= "";
		/// <summary>
		///		Gets or sets the destination interface.
		/// </summary>
		[Ignore(), Normalised("Ifaces"), DisplayName("Destination Interface"), ImageName("NetworkCard"), Description("The destination interface used.")]
		public string InterfaceDst
		{
			get { return this.interfaceDst; }
			set { this.interfaceDst = value; }
		}

		string interfaceSrc		= "";
		/// <summary>
		///		Gets or sets the source interface.
		/// </summary>
		[Ignore(), Normalised("Ifaces"), DisplayName("Source Interface"), ImageName("NetworkCard"), Description("The source interface used.")]
		public string InterfaceSrc
		{
			get { return this.interfaceSrc; }
			set { this.interfaceSrc = value; }
		}

		string status			= "";
		/// <summary>
		///		Gets or sets the status.
		/// </summary>
		[Ignore(), Normalised, ImageName("StatusCode"), Description("The status of the hit.")]
		public string Status
		{
			get { return this.status; }
			set { this.status = value; }
		}

		string subtype			= "";
		/// <summary>
		///		Gets or sets the event subtype.
		/// </summary>
		[Ignore(), Normalised, ImageName("Event"), Description("The sub type of the hit.")]
		public string Subtype
		{
			get { return this.subtype; }
			set { this.subtype = value; }
		}

		long logID			= 0;
		/// <summary>
		///		Gets or sets the unique ID.
		/// </summary>
		[Ignore(), Message(), ImageName("Id"), Description("The unique identifier of the hit.")]
		public long LogID
		{
			get { return this.logID; }
			set { this.logID = value; }
		}

		string realm			= "";
		/// <summary>
		///		Gets or sets the realm.
		/// </summary>
		[Normalised, DisplayName("Realm"), ImageName("Operation"), Description("Authentication realm")]
		public string Realm
		{
			get { return this.realm; }
			set { this.realm = value; }
		}

		string roles			= "";
		/// <summary>
		///		Gets or sets the roles.
		/// </summary>
		[Normalised, DisplayName("Roles"), ImageName("Management"), Description("The role associated with the hit.")]
		public string Roles
		{
			get { return this.roles; }
			set { this.roles = value; }
		}
	}
}
