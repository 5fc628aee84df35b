using System;
using System.Web;
using System.Net;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Representation of an Websense hit.
	/// </summary>

	[Serializable]
	[DisplayName("Websense")]
	[FallbackSummary(typeof(string), "User", "Combination of Username, Source IP and Source Host", "[User]", "[SourceIPPort.Address.ToString]", "[SourceHost]")]
	public class WebsenseSyslogSchema : WebSchema
	{
		public WebsenseSyslogSchema () : base()
		{ }

		/// <summary>
		/// Always throws, so a hit of this type cannot be copied through Clone; any caller that
		/// clones hits must not be handed this schema.
		/// </summary>
		public override object Clone ()
		{
			throw new Exception ("The method or operation is not implemented.");
		}

		private string vendor = "";

		/// <summary>
		/// Gets or sets the Vendor.
		/// </summary>

		[Normalised]
		[ImageName("Management")]
		[Description("The name of the vendor.")]
		public string Vendor
		{
			get
			{
				return vendor;
			}

			set
			{
				vendor = value;
			}
		}

		private string product = "";

		/// <summary>
		/// Gets or sets the Product.
		/// </summary>

		[Normalised]
		[ImageName("Application")]
		[Description("The product type.")]
		public string Product
		{
			get
			{
				return product;
			}

			set
			{
				product = value;
			}
		}

		private string productVersion = "";

		/// <summary>
		/// Gets or sets the ProductVersion.
		/// </summary>

		[Normalised]
		[DisplayName("Product Version")]
		[ImageName("Version")]
		[Description("The version of the product.")]
		public string ProductVersion
		{
			get
			{
				return productVersion;
			}

			set
			{
				productVersion = value;
			}
		}

		private string action = "";

		/// <summary>
		/// Gets or sets the Action.
		/// </summary>

		[Basic]
		[Normalised]
		[ImageName("Action")]
		[Description("The action taken.")]
		public string Action
		{
			get
			{
				return action;
			}

			set
			{
				action = value;
			}
		}

		private int severity = 0;

		/// <summary>
		/// Gets or sets the Severity.
		/// </summary>

		[Basic]
		[ImageName("Severity")]
		[Description("The priority level of the log transaction.")]
		public int Severity
		{
			get
			{
				return severity;
			}

			set
			{
				severity = value;
			}
		}

		/// <summary>
		/// Starts as a one-element array holding an empty string, not an empty array, so a hit with
		/// no parsed category still yields one value when categories are listed or grouped.
		/// </summary>
		private string[] categories = new string[] { "" };

		/// <summary>
		/// Gets or sets the Categories.
		/// </summary>

		[Basic]
		[Normalised]
		[DisplayName("Parent Category")]
		[ImageName("Category")]
		[Description("Matched parent categories.")]
		public string[] Categories
		{
			get
			{
				return categories;
			}

			set
			{
				categories = value;
			}
		}

		/// <summary>
		/// Same one-empty-element default as Categories, so an unset child category still
		/// contributes a single blank value.
		/// </summary>
		private string[] secCategories = new string[] { "" };

		/// <summary>
		/// Gets or sets the SecCategories.
		/// </summary>

		[Basic]
		[Normalised]
		[DisplayName("Child Category")]
		[ImageName("Category")]
		[Description("Matched child categories.")]
		public string[] SecCategories
		{
			get
			{
				return secCategories;
			}

			set
			{
				secCategories = value;
			}
		}

		/// <summary>
		/// IPAddress.Any stands for an unset LDAP server rather than null.
		/// </summary>
		private IPAddress ldapServer = IPAddress.Any;

		/// <summary>
		/// Gets or sets the LdapServer.
		/// </summary>

		[DisplayName("LDAP Server IP")]
		[ImageName("Server")]
		[Description("This is the IP address LDAP Server")]
		public IPAddress LdapServer
		{
			get
			{
				return ldapServer;
			}

			set
			{
				ldapServer = value;
			}
		}

		/// <summary>
		/// The only string field in this class with no initial value, so Grouping is null rather
		/// than empty until the loader sets it.
		/// </summary>
		private string grouping;

		/// <summary>
		/// Gets or sets the Grouping.
		/// </summary>

		[Normalised]
		[DisplayName("LDAP Group")]
		[ImageName("Management")]
		[Description("The LDAP Grouping for the user.")]
		public string Grouping
		{
			get
			{
				return grouping;
			}

			set
			{
				grouping = value;
			}
		}

		/// <summary>
		/// The FallbackSummary on this class reads SourceHost by name, so renaming it breaks the
		/// user fallback.
		/// </summary>
		private string sourceHost = "";

		/// <summary>
		/// Gets or sets the SourceHost.
		/// </summary>

		[Basic]
		[Normalised]
		[DisplayName("Source Host")]
		[ImageName("Computer")]
		[Description("The resolved or unresolved IP of the source computer.")]
		public string SourceHost
		{
			get
			{
				return sourceHost;
			}

			set
			{
				sourceHost = value;
			}
		}

		/// <summary>
		/// Marked Obsolete, Hidden and Ignore, so it is kept only for compatibility; the source
		/// port travels in SourceIPPort instead.
		/// </summary>
		private int sPort;

		/// <summary>
		/// Gets or sets the SPort.
		/// </summary>

		[Obsolete]
		[Hidden]
		[Ignore]
		[DisplayName("Source Port")]
		[ImageName("Port")]
		[Description("The port used by the source computer to make the connection.")]
		public int SPort
		{
			get
			{
				return sPort;
			}

			set
			{
				sPort = value;
			}
		}

		private string dstHost = "";

		/// <summary>
		/// Gets or sets the DstHost.
		/// </summary>

		[Basic]
		[Normalised]
		[DisplayName("Destination Host")]
		[ImageName("Computer")]
		[Description("The resolved or unresolved IP of the destination computer.")]
		public string DstHost
		{
			get
			{
				return dstHost;
			}

			set
			{
				dstHost = value;
			}
		}

		/// <summary>
		/// Defaults to IPAddress.Any with port 0, so the endpoint is never null before the loader
		/// assigns a parsed value.
		/// </summary>
		private IPEndPoint destinationIPPort = new IPEndPoint (IPAddress.Any, 0);

		/// <summary>
		/// Gets or sets the DestinationIPPort.
		/// </summary>

		[Basic]
		[DisplayName("Destination")]
		[ImageName("Computer")]
		[Description("This is the IP address and Port of the destination computer which responded to the server.")]
		public IPEndPoint DestinationIPPort
		{
			get
			{
				return destinationIPPort;
			}

			set
			{
				destinationIPPort = value;
			}
		}

		/// <summary>
		/// Summable and ByteSize let the report total this column and show it as a byte size; a
		/// long keeps large totals over many hits from overflowing as an int would.
		/// </summary>
		private long bytes_out = 0;

		/// <summary>
		/// Gets or sets the Bytes_out.
		/// </summary>

		[Summable]
		[ByteSize]
		[Basic]
		public long Bytes_out
		{
			get
			{
				return bytes_out;
			}

			set
			{
				bytes_out = value;
			}
		}

		/// <summary>
		/// Summed and shown as a byte size like Bytes_out; long for the same reason.
		/// </summary>
		private long bytes_in = 0;

		/// <summary>
		/// Gets or sets the Bytes_in.
		/// </summary>

		[Summable]
		[ByteSize]
		[Basic]
		public long Bytes_in
		{
			get
			{
				return bytes_in;
			}

			set
			{
				bytes_in = value;
			}
		}

		/// <summary>
		/// Tagged Message rather than Basic, so it is shown as detail rather than as a main column.
		/// </summary>
		private long http_response = 0;

		/// <summary>
		/// Gets or sets the Http_response.
		/// </summary>

		[Message]
		public long Http_response
		{
			get
			{
				return http_response;
			}

			set
			{
				http_response = value;
			}
		}

		private string method = "";

		/// <summary>
		/// Gets or sets the Method.
		/// </summary>

		[Basic]
		[Normalised]
		[DisplayName("Method")]
		[ImageName("HTTPMethod")]
		[Description("HTTP method used in the request.")]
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

		private string contentType = "";

		/// <summary>
		/// Gets or sets the ContentType.
		/// </summary>

		[Normalised]
		[DisplayName("Content Type")]
		[ImageName("MIMEObject")]
		[Description("Content-Type of the response. The default value is an empty string.")]
		public string ContentType
		{
			get
			{
				return contentType;
			}

			set
			{
				contentType = value;
			}
		}

		private string userAgent = "";

		/// <summary>
		/// Gets or sets the UserAgent.
		/// </summary>

		[Normalised]
		[DisplayName("User Agent")]
		[ImageName("Agent")]
		[Description("The identifying information that the client browser reports about itself.")]
		public string UserAgent
		{
			get
			{
				return userAgent;
			}

			set
			{
				userAgent = value;
			}
		}

		private long status_code = 0;

		/// <summary>
		/// Gets or sets the Status_code.
		/// </summary>

		[Basic]
		[DisplayName("Status Code")]
		[ImageName("StatusCode")]
		[Description("The status is the numeric code indicating the success or failure of the HTTP request.")]
		public long Status_code
		{
			get
			{
				return status_code;
			}

			set
			{
				status_code = value;
			}
		}

		private string reasonString = "";

		/// <summary>
		/// Gets or sets the ReasonString.
		/// </summary>

		[Normalised]
		[DisplayName("Reason String")]
		[ImageName("Message")]
		[Description("This field is blank in this version of the log file.")]
		public string ReasonString
		{
			get
			{
				return reasonString;
			}

			set
			{
				reasonString = value;
			}
		}

		private string disposition="";

		/// <summary>
		/// Gets or sets the Disposition.
		/// </summary>

		[Basic]
		[Normalised]
		[ImageName("Action")]
		[Description("The matched disposition.")]
		public string Disposition
		{
			get
			{
				return disposition;
			}

			set
			{
				disposition = value;
			}
		}
		
		private string policyName = "";

		/// <summary>
		/// Gets or sets the PolicyName.
		/// </summary>

		[Normalised]
		[DisplayName("Policy Name")]
		[ImageName("Policy")]
		[Description("Name of the policy used to filter the request.")]
		public string PolicyName
		{
			get
			{
				return policyName;
			}

			set
			{
				policyName = value;
			}
		}

		private long role = 0;

		/// <summary>
		/// Gets or sets the Role.
		/// </summary>

		[Basic]
		public long Role
		{
			get
			{
				return role;
			}

			set
			{
				role = value;
			}
		}

		/// <summary>
		/// Summable, so the report adds these spans; TimeSpan.Zero keeps an unset duration from
		/// changing a total.
		/// </summary>
		private TimeSpan duration = TimeSpan.Zero;

		/// <summary>
		/// Gets or sets the Duration.
		/// </summary>

		[Basic]
		[Summable]
		[DisplayName("Duration")]
		public TimeSpan Duration
		{
			get
			{
				return duration;
			}

			set
			{
				duration = value;
			}
		}

		private string ldapHost="";

		/// <summary>
		/// Gets or sets the LdapHost.
		/// </summary>

		[DisplayName("LDAP Host")]
		[ImageName("Server")]
		[Description("This is the Host name of the LDAP Server")]
		public string LdapHost
		{
			get
			{
				return ldapHost;
			}

			set
			{
				ldapHost = value;
			}
		}

		/// <summary>
		/// Tagged Ignore, so the value is kept on the hit but left out by tooling that honours that
		/// tag.
		/// </summary>
		private string device = "";

		/// <summary>
		/// Gets or sets the Device.
		/// </summary>

		[Ignore]
		[Normalised]
		[ImageName("Device")]
		[Description("Name or IP of the device that logged the event")]
		public string Device
		{
			get
			{
				return device;
			}

			set
			{
				device = value;
			}
		}

		/// <summary>
		/// Defaults to IPHelper.Blank with port 0, unlike DestinationIPPort which uses
		/// IPAddress.Any; the FallbackSummary on this class reads SourceIPPort.Address, so this
		/// field must never be left null or the user fallback cannot be built.
		/// </summary>
		private IPEndPoint sourceIPPort = new IPEndPoint (IPHelper.Blank, 0);

		/// <summary>
		/// Gets or sets the SourceIPPort.
		/// </summary>

		[Basic]
		[DisplayName("Source")]
		[ImageName("Computer")]
		[Description("This is the IP address and Port of the source computer which made the request.")]
		public IPEndPoint SourceIPPort
		{
			get
			{
				return sourceIPPort;
			}

			set
			{
				sourceIPPort = value;
			}
		}
	}

	/// <summary>
	/// Represents a WebTitan specific schema
	/// </summary>

	[Serializable]
	[DisplayName("WebTitan")]
	[FallbackSummary (typeof (string), "User", "Combination of Username and Source IP", "[User]", "[ClientIP.ToString]")]
	public class WebTitanSchema : WebSchema
	{
		public WebTitanSchema () : base()
		{ }
		
		/// <summary>
		/// Always throws; WebTitan hits cannot be copied through Clone.
		/// </summary>
		public override object Clone ()
		{
			throw new Exception ("The method or operation is not implemented.");
		}

		private string department = "";

		/// <summary>
		/// Gets or sets the Department.
		/// </summary>

		[Basic]
		[Normalised]
		[DisplayName("Department")]
		[ImageName("Management")]
		[Description("The department the hit is associated with.")]
		public string Department
		{
			get
			{
				return department;
			}

			set
			{
				department = value;
			}
		}

		/// <summary>
		/// Defaults to a single empty string rather than an empty array, so a hit without a
		/// category still produces one (blank) value for grouping.
		/// </summary>
		private string[] category = new string[] { "" };

		/// <summary>
		/// Gets or sets the Category.
		/// </summary>

		[Basic]
		[Normalised]
		[DisplayName("Category")]
		[ImageName("Category")]
		[Description("Category of the site that was logged.")]
		public string[] Category
		{
			get
			{
				return category;
			}

			set
			{
				category = value;
			}
		}

		private long categoryID = 0;

		/// <summary>
		/// Gets or sets the CategoryID.
		/// </summary>

		[DisplayName("Category ID")]
		[ImageName("Id")]
		[Description("The ID of the category the hit is associated with.")]
		public long CategoryID
		{
			get
			{
				return categoryID;
			}

			set
			{
				categoryID = value;
			}
		}

		private string action = "";

		/// <summary>
		/// Gets or sets the Action.
		/// </summary>

		[Basic]
		[Normalised]
		[DisplayName("Action")]
		[ImageName("Action")]
		[Description("Action Taken")]
		public string Action
		{
			get
			{
				return action;
			}

			set
			{
				action = value;
			}
		}


		/// <summary>
		/// The FallbackSummary on this class reads ClientIP.ToString, so this must stay non-null;
		/// IPHelper.Blank is the unset value.
		/// </summary>
		private IPAddress clientIP = IPHelper.Blank;

		/// <summary>
		/// Gets or sets the ClientIP.
		/// </summary>

		[Basic]
		[DisplayName("Source")]
		[ImageName("Computer")]
		[Description("This is the IP address of the client (remote host) which made the request to the server.")]
		public IPAddress ClientIP
		{
			get
			{
				return clientIP;
			}

			set
			{
				clientIP = value;
			}
		}
	}
		
	/// <summary>
	/// Represents all meta data information that's provided by Microsoft Windows Windows.
	/// </summary>

	[Serializable]
	[DisplayName("Window Syslog-NG Event Logs")]
	public class WindowSyslogNGEventSchema : WindowsEventLogs
	{
		public WindowSyslogNGEventSchema () : base()
		{ }
	
		/// <summary>
		/// Always throws; hits of this type cannot be copied through Clone.
		/// </summary>
		public override object Clone ()
		{
			throw new Exception ("The method or operation is not implemented.");
		}

		private int meta_SequenceId = 0;

		/// <summary>
		/// Gets or sets the Meta_SequenceId.
		/// </summary>

		[Message]
		[DisplayName("Meta Sequence Id")]
		[ImageName("Version")]
		[Description("The meta sequence identifier for this hit.")]
		public int Meta_SequenceId
		{
			get
			{
				return meta_SequenceId;
			}

			set
			{
				meta_SequenceId = value;
			}
		}

		/// <summary>
		/// Holds the offset into system up time at which the event happened, not a time of day.
		/// </summary>
		private TimeSpan sysUpTime = TimeSpan.Zero;

		/// <summary>
		/// Gets or sets the SysUpTime.
		/// </summary>

		[Message]
		[DisplayName("System Up Time")]
		[ImageName("Hour")]
		[Description("States how long into the systesm up time the event occurred.")]
		public TimeSpan SysUpTime
		{
			get
			{
				return sysUpTime;
			}

			set
			{
				sysUpTime = value;
			}
		}

		private string extra = "";

		/// <summary>
		/// Gets or sets the Extra.
		/// </summary>

		[DisplayName("Extra Information")]
		[ImageName("Message")]
		[Description("Extra information about the event.")]
		public string Extra
		{
			get
			{
				return extra;
			}

			set
			{
				extra = value;
			}
		}

		private string eventTask = "";

		/// <summary>
		/// Gets or sets the EventTask.
		/// </summary>

		[Basic]
		[Normalised]
		[DisplayName("Event Task")]
		[ImageName("Category")]
		[Description("The task category of the event. Available only on Windows Vista and Server 2008 platforms.")]
		public string EventTask
		{
			get
			{
				return eventTask;
			}

			set
			{
				eventTask = value;
			}
		}

		private string sid = "";

		/// <summary>
		/// Gets or sets the Sid.
		/// </summary>

		[Basic]
		[Normalised]
		[DisplayName("Security ID")]
		[ImageName("Id")]
		[Description("The security identification number of the event.")]
		public string Sid
		{
			get
			{
				return sid;
			}

			set
			{
				sid = value;
			}
		}

		private string sidType = "";

		/// <summary>
		/// Gets or sets the SidType.
		/// </summary>

		[Basic]
		[Normalised]
		[DisplayName("Security ID Type")]
		[ImageName("Id")]
		[Description("The security identification number resolved into name. One of the following: User, Group, Domain, Alias WellKnownGroup, DeletedAccount, Invalid, Unknown, Computer.")]
		public string SidType
		{
			get
			{
				return sidType;
			}

			set
			{
				sidType = value;
			}
		}
	}

	/// <summary>
	/// Defines a hit from a Wingate proxy server. Note that there are two
	/// versions of log files a W3C and standard. This definition describes
	/// the standard file format.
	/// </summary>
	
	[Serializable]
	[DisplayName("Wingate")]
	[FallbackSummary (typeof (string), "User", "Combination of Username and Source IP", "[User]", "[SourceIP.ToString]")]
	public class WingateSchema : WebSchema
	{
		public WingateSchema() : base()
		{ }

		/// <summary>
		/// Always throws; Wingate hits cannot be copied through Clone.
		/// </summary>
		public override object Clone ()
		{
			throw new Exception ("The method or operation is not implemented.");
		}

		/// <summary>
		/// The FallbackSummary reads SourceIP.ToString, so this must stay non-null; IPHelper.Blank
		/// is the unset value.
		/// </summary>
		private IPAddress sourceIP = IPHelper.Blank;

		/// <summary>
		/// Gets or sets the SourceIP.
		/// </summary>
		
		[Basic]
		[DisplayName("Source")]
		[ImageName("Computer")]
		[Description("The IP of the source computer.")]
		public IPAddress SourceIP
		{
			get
			{
				return sourceIP;
			}

			set
			{
				sourceIP = value;
			}
		}

		private string connectionID = "";

		/// <summary>
		/// Gets or sets the ConnectionID.
		/// </summary>
		
		[Message]
		[DisplayName("Connection ID")]
		[ImageName("Id")]
		[Description("The identifier of the connection used.")]
		public string ConnectionID
		{
			get
			{
				return connectionID;
			}

			set
			{
				connectionID = value;
			}
		}

		/// <summary>
		/// Summed and shown as a byte size; the long type keeps large totals in range.
		/// </summary>
		private long bytesReceived = 0;

		/// <summary>
		/// Gets or sets the BytesReceived.
		/// </summary>

		[Summable]
		[Basic]
		[ByteSize]
		[DisplayName("Bytes Received")]
		public long BytesReceived
		{
			get
			{
				return bytesReceived;
			}

			set
			{
				bytesReceived = value;
			}
		}

		private long bytesSent = 0;

		/// <summary>
		/// Gets or sets the BytesSent.
		/// </summary>

		[Summable]
		[Basic]
		[ByteSize]
		[DisplayName("Bytes Sent")]
		public long BytesSent
		{
			get
			{
				return bytesSent;
			}

			set
			{
				bytesSent = value;
			}
		}

		/// <summary>
		/// Summable duration; TimeSpan.Zero makes a hit without a duration add nothing to the
		/// total.
		/// </summary>
		private TimeSpan duration = TimeSpan.Zero;

		/// <summary>
		/// Gets or sets the Duration.
		/// </summary>

		[Summable]
		[Basic]
		[DisplayName("Duration")]
		public TimeSpan Duration
		{
			get
			{
				return duration;
			}

			set
			{
				duration = value;
			}
		}
	}

	/// <summary>
	/// Defines a hit from a Wingate proxy server. Note that there are two
	/// versions of log files a W3C and standard. This definition describes
	/// the W3C file format.
	/// </summary>

	[Serializable]
	[DisplayName("Wingate W3C")]
	[SummaryOriginDomain ("StatusCode", "Referrer")]
	[FallbackSummary (typeof (string), "User", "Combination of User and Source IP", "[User]", "[SourceIP.ToString]")]
	public class WingateW3CSchema : WebSchema
	{
		public WingateW3CSchema() : base()
		{ }

		/// <summary>
		/// Always throws; Wingate W3C hits cannot be copied through Clone.
		/// </summary>
		public override object Clone ()
		{
			throw new Exception ("The method or operation is not implemented.");
		}

		private long sessionID = 0;

		/// <summary>
		/// Gets or sets the SessionID.
		/// </summary>
		
		[Message]
		[DisplayName("Session ID")]
		[ImageName("Id")]
		[Description("The identifier of the session.")]
		public long SessionID
		{
			get
			{
				return sessionID;
			}

			set
			{
				sessionID = value;
			}
		}

		/// <summary>
		/// Summable duration; the zero default adds nothing to totals when the log gives no
		/// duration.
		/// </summary>
		private TimeSpan duration = TimeSpan.Zero;

		/// <summary>
		/// Gets or sets the Duration.
		/// </summary>
		
		[Summable]
		[Basic]
		[DisplayName("Duration")]
		public TimeSpan Duration
		{
			get
			{
				return duration;
			}

			set
			{
				duration = value;
			}
		}

		/// <summary>
		/// Read by the FallbackSummary as SourceIP.ToString, so it must not be null; IPHelper.Blank
		/// is the unset value.
		/// </summary>
		private IPAddress sourceIP = IPHelper.Blank;

		/// <summary>
		/// Gets or sets the SourceIP.
		/// </summary>
		
		[Basic]
		[DisplayName("Source")]
		[ImageName("Computer")]
		[Description("The IP of the client computer.")]
		public IPAddress SourceIP
		{
			get
			{
				return sourceIP;
			}

			set
			{
				sourceIP = value;
			}
		}

		private string userAgent="";
		

		/// <summary>
		/// Gets or sets the UserAgent.
		/// </summary>
		
		[Basic]
		[Normalised]
		[DisplayName("User Agent")]
		[ImageName("Agent")]
		[Description("The identifying information that the client browser reports about itself.")]
		public string UserAgent
		{
			get
			{
				return userAgent;
			}

			set
			{
				userAgent = value;
			}
		}

		private IPAddress serverIP = IPHelper.Blank;
		

		/// <summary>
		/// Gets or sets the ServerIP.
		/// </summary>
		
		[Basic]
		[DisplayName("Server")]
		[ImageName("Server")]
		[Description("The IP of the server computer.")]
		public IPAddress ServerIP
		{
			get
			{
				return serverIP;
			}

			set
			{
				serverIP = value;
			}
		}

		private string httpMethod="";


		/// <summary>
		/// Gets or sets the HttpMethod.
		/// </summary>
		
		[Basic]
		[Normalised]
		[DisplayName("HTTP Method")]
		[ImageName("HTTPMethod")]
		[Description("The requested command")]
		public string HttpMethod
		{
			get
			{
				return httpMethod;
			}

			set
			{
				httpMethod = value;
			}
		}

		/// <summary>
		/// Named by SummaryOriginDomain on this class along with Referrer, so renaming this
		/// property breaks that summary.
		/// </summary>
		private long statusCode = 0;


		/// <summary>
		/// Gets or sets the StatusCode.
		/// </summary>
		
		[Basic]
		[DisplayName("Status Code")]
		[ImageName("StatusCode")]
		[Description("The status is the numeric code indicating the success or failure of the HTTP request.")]
		public long StatusCode
		{
			get
			{
				return statusCode;
			}

			set
			{
				statusCode = value;
			}
		}

		/// <summary>
		/// Summed and shown as a byte size; the long type keeps large totals in range.
		/// </summary>
		private long bytesReceived = 0;


		/// <summary>
		/// Gets or sets the BytesReceived.
		/// </summary>
		
		[Summable]
		[Basic]
		[ByteSize]
		[DisplayName("Bytes Received")]
		public long BytesReceived
		{
			get
			{
				return bytesReceived;
			}

			set
			{
				bytesReceived = value;
			}
		}

		private long bytesSent = 0;


		/// <summary>
		/// Gets or sets the BytesSent.
		/// </summary>
		
		[Summable]
		[Basic]
		[ByteSize]
		[DisplayName("Bytes Sent")]
		public long BytesSent
		{
			get
			{
				return bytesSent;
			}

			set
			{
				bytesSent = value;
			}
		}

		private string protocol="";


		/// <summary>
		/// Gets or sets the Protocol.
		/// </summary>
		
		[Basic]
		[Normalised]
		[ImageName("Protocol")]
		[Description("The protocol service used by the device that generated the hit")]
		public string Protocol
		{
			get
			{
				return protocol;
			}

			set
			{
				protocol = value;
			}
		}

		/// <summary>
		/// Named by SummaryOriginDomain together with StatusCode, so it must stay non-null;
		/// WebAddress.None is the unset value.
		/// </summary>
		private WebAddress referrer = WebAddress.None;


		/// <summary>
		/// Gets or sets the Referrer.
		/// </summary>
		
		[Basic]
		[ImageName("Site")]
		[Description("The site that the client reports having been referred from.")]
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
	}
}
