/*
 * Holds one SonicWALL firewall log event as a set of typed fields on top of NetworkSchema. Each
 * value lives in a private backing field that starts at a non-null default and is exposed through
 * a plain get/set property with no validation or side effects. The attributes on each property
 * carry its display name, icon, description and flags such as Basic, Normalised, Summable and
 * ByteSize. The class-level FallbackSummary attribute lists the User, SourceName and source IP
 * address paths from which a "User" summary string is composed.
 */
namespace SyviNia.Loader.Formats.Schemas {
	using System;
	using System.Net;

	using SyviNia.Common;
	using SyviNia.Loader;
	
	using SyviNia.Library;
	using DisplayNameAttribute = Common.DisplayNameAttribute;
	
	//SonicWALL firewalls http://www.sonicwall.com/downloads/SonicOS_Log_Events_Reference_Guide.pdf

	[Serializable()]
	[FallbackSummary("User", "Combination of User, Source Name, and Source IP", new string[] {
		"[User]",
		"[SourceName]",
		"[SourceIPPort.Address.ToString]"
	}, typeof(string), "User")]
	[DisplayName("SonicWall Firewall")]
	[Obsolete()]
	public class SonicWALLKiwiSchema : NetworkSchema {
		//
		// Startup
		//

		#region Constructors

		public SonicWALLKiwiSchema() : base() {
		}

		#endregion
		#region Data

		#region SourceName

		// Starts as an empty string rather than null, so readers get "" until a value is set; the
		// setter stores whatever it is given, null included.
		private string sourceName = "";
		[Basic]
		[Normalised]
		[DisplayName("Source Name")]
		[ImageName("Computer")]
		[Description("The resolved name of the source computer.")]
		public string SourceName {
			get { return this.sourceName; }
			set { this.sourceName = value; }
		} // SourceName

		#endregion
		#region DestinationName

		// Follows the same "" default and unchecked setter as SourceName, and carries the same
		// Basic and Normalised flags.
		private string destinationName = "";
		[Basic]
		[Normalised]
		[DisplayName("Destination Name")]
		[ImageName("Computer")]
		[Description("The resolved name of the destination computer.")]
		public string DestinationName {
			get { return this.destinationName; }
			set { this.destinationName = value; }
		} // DestinationName

		#endregion
		#region SourceInterface

		// Unlike the name fields, the interface fields carry no Basic flag, only Normalised.
		private string sourceInterface = "";
		[Normalised]
		[DisplayName("Source Interface")]
		[ImageName("NetworkCard")]
		[Description("The source interface used.")]
		public string SourceInterface {
			get { return this.sourceInterface; }
			set { this.sourceInterface = value; }
		} // SourceInterface

		#endregion
		#region DestinationInterface

		private string destinationInterface = "";
		[Normalised]
		[DisplayName("Destination Interface")]
		[ImageName("NetworkCard")]
		[Description("The destination interface used.")]
		public string DestinationInterface {
			get { return this.destinationInterface; }
			set { this.destinationInterface = value; }
		} // DestinationInterface

		#endregion
		#region Message

		// Free-text summary of the event, defaulting to "" like the other string fields.
		private string message = "";
		[Basic]
		[Normalised]
		[ImageName("Message")]
		[Description("A brief message describing the event")]
		public string Message {
			get { return this.message; }
			set { this.message = value; }
		} // Message

		#endregion
		#region Firewall

		// Defaults to IPHelper.Blank instead of null, so a record with no firewall address still
		// has an IPAddress object.
		private IPAddress firewall = IPHelper.Blank;
		[DisplayName("Firewall")]
		[ImageName("Server")]
		[Description("Indicates the WAN IP Address")]
		public IPAddress Firewall {
			get { return this.firewall; }
			set { this.firewall = value; }
		} // Firewall

		#endregion
		#region Category

		// Zero is both the default and a storable value, so an unset category reads the same as
		// category 0.
		private int category = 0;
		[Basic]
		[ImageName("Category")]
		[Description("Indicates the legacy category number")]
		public int Category {
			get { return this.category; }
			set { this.category = value; }
		} // Category

		#endregion
		#region SerialNumber

		private string serialNumber = "";
		[Message]
		[Normalised]
		[DisplayName("Serial Number")]
		[ImageName("Version")]
		[Description("Indicates the device serial number")]
		public string SerialNumber {
			get { return this.serialNumber; }
			set { this.serialNumber = value; }
		} // SerialNumber

		#endregion
		#region MessageID

		// Tagged Message, like SerialNumber; an unset ID reads as 0.
		private int messageID = 0;
		[Message]
		[DisplayName("Message ID")]
		[ImageName("Id")]
		[Description("Provides the message ID number")]
		public int MessageID {
			get { return this.messageID; }
			set { this.messageID = value; }
		} // MessageID

		#endregion
		#region MessageCount

		// Flagged Summable, so this count is one of the values meant to be added up across
		// records; it defaults to 0.
		private int messageCount = 0;
		[Summable]
		[DisplayName("Message Count")]
		[Description("Indicates the number of times event occurs")]
		public int MessageCount {
			get { return this.messageCount; }
			set { this.messageCount = value; }
		} // MessageCount

		#endregion
		#region Priority

		// The setter accepts any int; the 0 (Emergency) to 7 (Debug) scale exists only in the
		// description and is not enforced.
		private int priority = 0;
		[Basic]
		[DisplayName("Priority")]
		[ImageName("Severity")]
		[Description("Displays the event priority level (0 = Emergency .. 7 = Debug)")]
		public int Priority {
			get { return this.priority; }
			set { this.priority = value; }
		} // Priority

		#endregion
		#region Protocol

		private string protocol = "";
		[Basic]
		[ImageName("Protocol")]
		[Description("Displays the IP Protocol and detail information")]
		public string Protocol {
			get { return this.protocol; }
			set { this.protocol = value; }
		} // Protocol

		#endregion
		#region ApplicationProtocol

		// Shares its description text with Protocol but is a separate field, and is flagged
		// Normalised where Protocol is not.
		private string applicationProtocol = "";
		[Basic]
		[Normalised]
		[DisplayName("Application Protocol")]
		[ImageName("ProtocolSite")]
		[Description("Displays the IP Protocol and detail information")]
		public string ApplicationProtocol {
			get { return this.applicationProtocol; }
			set { this.applicationProtocol = value; }
		} // ApplicationProtocol

		#endregion
		#region Sent

		// Stored as a long, so byte totals above int.MaxValue (2,147,483,647) still fit. It is
		// flagged ByteSize and Summable.
		private long sent = 0;
		[Basic]
		[ByteSize]
		[Summable]
		[DisplayName("Bytes Sent")]
		[Description("Displays the number of bytes sent within connection")]
		public long Sent {
			get { return this.sent; }
			set { this.sent = value; }
		} // Sent

		#endregion
		#region Received

		// Pairs with Sent: it is also a long, also ByteSize and Summable, and also defaults to 0.
		private long received = 0;
		[Basic]
		[ByteSize]
		[Summable]
		[DisplayName("Bytes Received")]
		[Description("Displays the number of bytes received within connection")]
		public long Received {
			get { return this.received; }
			set { this.received = value; }
		} // Received

		#endregion
		#region Operation

		// The property is named Operation, but it is shown to users as "HTTP Method".
		private string operation = "";
		[Basic]
		[Normalised]
		[DisplayName("HTTP Method")]
		[ImageName("HTTPMethod")]
		[Description("The requested command")]
		public string Operation {
			get { return this.operation; }
			set { this.operation = value; }
		} // Operation

		#endregion
		#region Site

		// Defaults to WebAddress.None rather than null, so a record with no site still holds a
		// WebAddress value.
		private WebAddress site = WebAddress.None;
		[Basic]
		[DisplayName("Site")]
		[ImageName("Site")]
		public WebAddress Site {
			get { return this.site; }
			set { this.site = value; }
		} // Site

		#endregion
		#region Result

		// The property is named Result, but it is shown as "Status Code"; 0 means no code was set.
		private int result = 0;
		[Basic]
		[DisplayName("Status Code")]
		[ImageName("StatusCode")]
		[Description("The status is the numeric code indicating the success or failure of the HTTP request.")]
		public int Result {
			get { return this.result; }
			set { this.result = value; }
		} // Result

		#endregion
		#region FirewallHostName

		// The backing field is firewallName, while the property is FirewallHostName.
		private string firewallName = "";
		[Normalised]
		[DisplayName("Firewall Host Name")]
		[ImageName("Server")]
		[Description("The resolved name of the firewall computer.")]
		public string FirewallHostName {
			get { return this.firewallName; }
			set { this.firewallName = value; }
		} // FirewallHostName

		#endregion
		#region Username

		// The region is named Username, but the property is User and its field is user; User is
		// the first path in the class's FallbackSummary.
		private string user = "";
		[Basic]
		[Normalised]
		[DisplayName("Username")]
		[ImageName("User")]
		[Description("User responsible for the event")]
		public string User {
			get { return this.user; }
			set { this.user = value; }
		} // User
		#endregion
		#endregion
}
}
