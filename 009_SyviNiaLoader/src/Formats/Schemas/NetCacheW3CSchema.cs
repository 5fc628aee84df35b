using System;
using System.Net;

using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// The fields and patterns to use when NetCache's W3C estended log format is detected
	/// </summary>
	[Serializable]
	[DisplayName( "NetCache W3C Style Log Format" )]
	[SummaryOriginDomain ( "RemoteServerToServerContentType", "ServerToClientStatus", "ClientToServerReferer" )]
	[FallbackSummary ( "User", "Combination of User and Source IP", new string[] { "[User]", "[ClientIP.ToString]" } )]
	public class NetCacheW3CSchema : WebSchema, ICloneable
	{
		// Field defaults use IPHelper.Blank and WebAddress.None, whereas FillEmpty resets to
		// IPAddress.Any and WebAddress.Invalid, so a new instance and a FillEmpty'd one do not
		// hold the same empty values.
		private IPEndPoint clientIP = new IPEndPoint(IPHelper.Blank, 0);
		private WebAddress clientToServerReferer = WebAddress.None;
		private string clientToServerUserAgent = "";
		private string clientToServerMethod = "";

		private IPAddress remoteIP = IPHelper.Blank;
		private string remoteServerToServerContentType = "";
		private int remoteServerToServerStatus = 0;

		private int serverToClientStatus = 0;

		private TimeSpan timeTaken = TimeSpan.Zero;

		private string action = "";
		private int clientID = 0;
		private string connectTime = "";
		private int cSBodyLength = 0;
		private int cSHeaderLength = 0;
		private int droppedBytes = 0;
		private int droppedPackets = 0;
		private string hiercode = "";
		private string note = "";
		private int packets = 0;
		private string product = "";
		private string protocol = "";
		private int remoteID = 0;
		private int rSContentLength = 0;
		private int rSHeaderLength = 0;
		private int sCContentLength = 0;
		private int sCHeaderLength = 0;
		private string smartFilterCategories = "";
		private int smartFilterResult = 0;
		private int sRBodyLength = 0;
		private int sRHeaderLength = 0;
		private string status = "";
		private int streamID = 0;
		private string transaction = "";
		private string transport = "";
		private string wWFilterCategories = "";
		private int wWFilterResult = 0;
		// Both category arrays start as one empty string rather than an empty array, so readers
		// can always take element 0 without a length check.
		private string[] wWFilterCategory = new string[] { "" };
		// Kept at one element, same as wWFilterCategory; FillEmpty restores this same shape.
		private string[] smartFilterCategory = new string[] { "" };

		public NetCacheW3CSchema()
		{
		}

		/// <summary>
		/// Creates a clone of this object
		/// </summary>
		/// <returns>The new clone of the object</returns>
		public override object Clone()
		{
			// A new instance is created and then populated so that the clone gets this type's
			// field defaults before anything is copied over.
			NetCacheW3CSchema clone = new NetCacheW3CSchema();

			// The base Clone copies the inherited WebSchema state into the new object; the
			// assignments below add only the fields declared in this class.
			Clone(clone);

			// IPEndPoint is a class, so the clone and this object share the same endpoint instance
			// rather than each holding a separate one.
			clone.clientIP = this.clientIP;
			clone.clientToServerReferer = this.clientToServerReferer;
			clone.clientToServerUserAgent = this.clientToServerUserAgent;
			clone.clientToServerMethod = this.clientToServerMethod;
			clone.remoteIP = this.remoteIP;
			clone.remoteServerToServerContentType = this.remoteServerToServerContentType;
			clone.remoteServerToServerStatus = this.remoteServerToServerStatus;
			clone.serverToClientStatus = this.serverToClientStatus;
			clone.timeTaken = this.timeTaken;
			clone.action = this.action;
			clone.clientID = this.clientID;
			clone.connectTime = this.connectTime;
			clone.cSBodyLength = this.cSBodyLength;
			clone.cSHeaderLength = this.cSHeaderLength;
			clone.droppedBytes = this.droppedBytes;
			clone.droppedPackets = this.droppedPackets;
			clone.hiercode = this.hiercode;
			clone.note = this.note;
			clone.packets = this.packets;
			clone.product = this.product;
			clone.protocol = this.protocol;
			clone.remoteID = this.remoteID;
			clone.rSContentLength = this.rSContentLength;
			clone.rSHeaderLength = this.rSHeaderLength;
			clone.sCContentLength = this.sCContentLength;
			clone.sCHeaderLength = this.sCHeaderLength;
			clone.smartFilterCategories = this.smartFilterCategories;
			clone.smartFilterResult = this.smartFilterResult;
			clone.sRBodyLength = this.sRBodyLength;
			clone.sRHeaderLength = this.sRHeaderLength;
			clone.status = this.status;
			clone.streamID = this.streamID;
			clone.transaction = this.transaction;
			clone.transport = this.transport;
			// The obsolete single-string category fields are still copied, so a clone keeps
			// whatever an older loader stored there.
			clone.wWFilterCategories = this.wWFilterCategories;
			clone.wWFilterResult = this.wWFilterResult;
			// Array references are copied, not the arrays, so writing an element through the clone
			// also changes this object's categories; assign a new array to change one side only.
			clone.smartFilterCategory = this.smartFilterCategory;
			clone.wWFilterCategory = this.wWFilterCategory;

			return clone;
		}

		// Resets every field to an empty value so one instance can be reused between log lines; a
		// field added to the class must be added here too, or its value carries over from the
		// previous line.
		public void FillEmpty()
		{
			// DateTime.MinValue marks a line with no parsed timestamp.
			this.DateTime = DateTime.MinValue;
			this.User = "";
			this.Site = WebAddress.Invalid;
			this.Size = 0;
			// The empty endpoint is IPAddress.Any on port 0, not the IPHelper.Blank used by the
			// field default.
			this.ClientIP = new IPEndPoint(IPAddress.Any, 0);
			// WebAddress.Invalid is used here for both Site and the referer, while the field
			// default for the referer is WebAddress.None.
			this.ClientToServerReferer = WebAddress.Invalid;
			this.ClientToServerUserAgent = "";
			this.ClientToServerMethod = "";
			this.RemoteIP = IPAddress.Any;
			this.RemoteServerToServerContentType = "";
			this.RemoteServerToServerStatus = 0;
			this.ServerToClientStatus = 0;
			this.TimeTaken = TimeSpan.Zero;
			this.Action = "";
			this.ClientID = 0;
			this.ConnectTime = "";
			this.CSBodyLength = 0;
			this.CSHeaderLength = 0;
			this.DroppedBytes = 0;
			this.DroppedPackets = 0;
			this.Hiercode = "";
			this.Note = "";
			this.Packets = 0;
			this.Product = "";
			this.Protocol = "";
			this.RemoteID = 0;
			this.RSContentLength = 0;
			this.RSHeaderLength = 0;
			this.SCContentLength = 0;
			this.SCHeaderLength = 0;
			this.SmartFilterResult = 0;
			this.SRBodyLength = 0;
			this.SRHeaderLength = 0;
			this.Status = "";
			this.StreamID = 0;
			this.Transaction = "";
			this.Transport = "";
			// The obsolete SmartFilterCategories and WWFilterCategories strings are not reset
			// here, so they keep whatever the previous line stored in them.
			this.WWFilterResult = 0;

			// New arrays are allocated here instead of clearing the old ones, so a clone that
			// shares the old arrays is unaffected by the reset.
			this.SmartFilterCategory = new string[] { "" };
			this.WWFilterCategory = new string[] { "" };
		}

		#region Accessors

		/// <summary>
		/// This is the IP address of the client (remote host) which made the request to the server.
		/// </summary>
		[Basic]
		[DisplayName( "Source" )]
		[ImageName( "Computer" )]
		[Description( "This is the IP address of the client (remote host) which made the request to the server." )]
		public IPEndPoint ClientIP
		{
			// The setter accepts null; nothing in this class guards against it.
			get { return clientIP; }
			set { clientIP = value; }
		}

		/// <summary>
		/// The referer used between the client and server
		/// </summary>
		[Basic]
		[Profilable]
		[DisplayName ( "Referrer" )]
		[ImageName ( "Site" )]
		[Description ( "The referer used between the client and server" )]
		public WebAddress ClientToServerReferer
		{
			// Marked Profilable as well as Basic, and named in the class-level SummaryOriginDomain
			// attribute alongside the content type and server-to-client status.
			get { return clientToServerReferer; }
			set { clientToServerReferer = value; }
		}

		/// <summary>
		/// The user agent responsible for the request
		/// </summary>
		[Ignore]
		[DisplayName ( "User Agent" )]
		[ImageName ( "Agent" )]
		[Description ( "The user agent responsible for the request" )]
		public string ClientToServerUserAgent
		{
			get { return clientToServerUserAgent; }
			set { clientToServerUserAgent = value; }
		}

		/// <summary>
		/// The transport method used to transmit the data
		/// </summary>
		[DisplayName ( "Method" )]
		[ImageName ( "Protocol" )]
		[Description ( "The transport method used to transmit the data" )]
		public string ClientToServerMethod
		{
			get { return clientToServerMethod; }
			set { clientToServerMethod = value; }
		}

		/// <summary>
		/// This is the IP address of the remote server associated with fullfilling the request
		/// </summary>
		[Ignore]
		[DisplayName( "Remote Address" )]
		[ImageName( "Computer" )]
		[Description( "This is the IP address of the remote server associated with fullfilling the request" )]
		public IPAddress RemoteIP
		{
			get { return remoteIP; }
			set { remoteIP = value; }
		}

		/// <summary>
		/// This indicates the media type of the entity-body sent to the recipient
		/// </summary>
		[Basic]
		[DisplayName( "Content Type" )]
		[ImageName( "MIMEObject" )]
		[Description( "This indicates the media type of the entity-body sent to the recipient" )]
		public string RemoteServerToServerContentType
		{
			// Named in SummaryOriginDomain, so changing its name or type also means updating that
			// attribute's string.
			get { return remoteServerToServerContentType; }
			set { remoteServerToServerContentType = value; }
		}

		/// <summary>
		/// The state of the connection between the remote server and the destination server
		/// </summary>
		[Ignore]
		[DisplayName( "Status - Remote Server to Server" )]
		[ImageName( "StatusCode" )]
		[Description( "The state of the connection between the remote server and the destination server" )]
		public int RemoteServerToServerStatus
		{
			get { return remoteServerToServerStatus; }
			set { remoteServerToServerStatus = value; }
		}

		/// <summary>
		/// The state of the connection between the server and the client
		/// </summary>
		[Basic]
		[DisplayName( "Status - Server to Client" )]
		[ImageName( "StatusCode" )]
		[Description( "The state of the connection between the server and the client" )]
		public int ServerToClientStatus
		{
			// Held as an int, so a status text that does not parse must be turned into a number by
			// the loader before it is assigned here.
			get { return serverToClientStatus; }
			set { serverToClientStatus = value; }
		}

		/// <summary>
		/// This is the time taken to handle the request
		/// </summary>
		[Summable]
		[DisplayName( "Duration" )]
		[ImageName( "Hour" )]
		public TimeSpan TimeTaken
		{
			// Summable, so report totals add these TimeSpans; for example, 250 ms plus 1.5 s gives
			// 1.75 s.
			get { return timeTaken; }
			set { timeTaken = value; }
		}

		/// <summary>
		/// The type of action performed
		/// </summary>
		[Ignore]
		[DisplayName( "Action" )]
		[ImageName( "Action" )]
		[Description( "The type of action performed" )]
		public string Action
		{
			get { return action; }
			set { action = value; }
		}

		/// <summary>
		/// The application specific identifier of the client
		/// </summary>
		[Ignore]
		[DisplayName( "Client ID" )]
		[ImageName( "Id" )]
		[Description( "The application specific identifier of the client" )]
		public int ClientID
		{
			get { return clientID; }
			set { clientID = value; }
		}

		/// <summary>
		/// The amount of time the connection remained available
		/// </summary>
		[Ignore]
		[DisplayName( "Connect Time" )]
		[ImageName( "Hour" )]
		[Description( "The amount of time the connection remained available" )]
		public string ConnectTime
		{
			// Stored as text rather than a TimeSpan, so it is not summable and is kept exactly as
			// it appears in the log.
			get { return connectTime; }
			set { connectTime = value; }
		}

		/// <summary>
		/// The length of the body of the message transmitted from the Client to the Server
		/// </summary>
		[Ignore]
		[DisplayName( "Body Length - Client to Server" )]
		[Description( "The length of the body of the message transmitted from the Client to the Server" )]
		public int CSBodyLength
		{
			get { return cSBodyLength; }
			set { cSBodyLength = value; }
		}

		/// <summary>
		/// The length of the header of the message transmitted from the Client to the Server
		/// </summary>
		[Ignore]
		[DisplayName( "Header Length - Client to Server" )]
		[Description( "The length of the header of the message transmitted from the Client to the Server" )]
		public int CSHeaderLength
		{
			get { return cSHeaderLength; }
			set { cSHeaderLength = value; }
		}

		/// <summary>
		/// The number of bytes dropped during transmission
		/// </summary>
		[Ignore]
		[DisplayName( "Dropped Bytes" )]
		[Description( "The number of bytes dropped during transmission" )]
		public int DroppedBytes
		{
			get { return droppedBytes; }
			set { droppedBytes = value; }
		}

		/// <summary>
		/// The number of packets dropped during transmission
		/// </summary>
		[Ignore]
		[DisplayName( "Dropped Packets" )]
		[Description( "The number of packets dropped during transmission" )]
		public int DroppedPackets
		{
			get { return droppedPackets; }
			set { droppedPackets = value; }
		}

		/// <summary>
		/// The hierarchy associated with the transmitted data
		/// </summary>
		[DisplayName( "Hierarchy" )]
		[ImageName( "Management" )]
		[Description( "The hierarchy associated with the transmitted data" )]
		public string Hiercode
		{
			get { return hiercode; }
			set { hiercode = value; }
		}

		/// <summary>
		/// A message associated with the transmitted data
		/// </summary>
		[DisplayName( "Note" )]
		[ImageName( "Message" )]
		[Description( "A message associated with the transmitted data" )]
		public string Note
		{
			get { return note; }
			set { note = value; }
		}

		/// <summary>
		/// The packets associated with the data
		/// </summary>
		[Ignore]
		[DisplayName( "Packets" )]
		[Description( "The packets associated with the data" )]
		public int Packets
		{
			get { return packets; }
			set { packets = value; }
		}

		/// <summary>
		/// The product associated with the data request
		/// </summary>
		[Ignore]
		[DisplayName("Product")]
		[ImageName( "Application" )]
		[Description("The product associated with the data request")]
		public string Product
		{
			get { return product; }
			set { product = value; }
		}

		/// <summary>
		/// The protocol on which the data request was transmitted
		/// </summary>
		[Ignore]
		[DisplayName("Protocol")]
		[ImageName("Protocol")]
		[Description( "The protocol on which the data request was transmitted" )]
		public string Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}

		/// <summary>
		/// The application specific identifier for the remote server
		/// </summary>
		[DisplayName( "Remote ID" )]
		[ImageName("Id")]
		[Description( "The application specific identifier for the remote server" )]
		public int RemoteID
		{
			get { return remoteID; }
			set { remoteID = value; }
		}

		/// <summary>
		/// The length of the content component of the transmitted message from the remote server to the server
		/// </summary>
		[Ignore]
		[DisplayName( "Content Length - Remote Server to Server" )]
		[Description( "The length of the content component of the transmitted message from the remote server to the server" )]
		public int RSContentLength
		{
			get { return rSContentLength; }
			set { rSContentLength = value; }
		}

		/// <summary>
		/// The length of the header component of the transmitted message from the remote server to the server
		/// </summary>
		[Ignore]
		[DisplayName( "Header Length - Remote Server to Server" )]
		[Description( "The length of the header component of the transmitted message from the remote server to the server" )]
		public int RSHeaderLength
		{
			get { return rSHeaderLength; }
			set { rSHeaderLength = value; }
		}

		/// <summary>
		/// The length of the content component of the transmitted message from the server to the client
		/// </summary>
		[Ignore]
		[DisplayName( "Content Length - Server to Client" )]
		[Description( "The length of the content component of the transmitted message from the server to the client" )]
		public int SCContentLength
		{
			get { return sCContentLength; }
			set { sCContentLength = value; }
		}

		/// <summary>
		/// The length of the header component of the transmitted message from the server to the client
		/// </summary>
		[Ignore]
		[DisplayName( "Header Length - Server to Client" )]
		[Description( "The length of the header component of the transmitted message from the server to the client" )]
		public int SCHeaderLength
		{
			get { return sCHeaderLength; }
			set { sCHeaderLength = value; }
		}

		/// <summary>
		/// The category that the transmitted data is categorised under according to the Smart Filter
		/// </summary>
		[Obsolete]
		[Hidden]
		[Ignore]
		[DisplayName( "Smart Filter Categories" )]
		[ImageName( "Category" )]
		[Description( "The category that the transmitted data is categorised under according to the Smart Filter" )]
		public string SmartFilterCategories
		{
			// Obsolete and Hidden; the array property SmartFilterCategory holds the categories
			// that are reported.
			get { return smartFilterCategories; }
			set { smartFilterCategories = value; }
		}

		/// <summary>
		/// The result of the Smart Fitler that is applied to the request
		/// </summary>
		[Ignore]
		[DisplayName( "Smart Filter Result" )]
		[ImageName( "Success" )]
		[Description( "The result of the Smart Fitler that is applied to the request" )]
		public int SmartFilterResult
		{
			get { return smartFilterResult; }
			set { smartFilterResult = value; }
		}

		/// <summary>
		/// The length of the body component of the message transmitted from the Server to the Remote Server
		/// </summary>
		[Ignore]
		[DisplayName( "SR Body Length" )]
		[Description( "The length of the body component of the message transmitted from the Server to the Remote Server" )]
		public int SRBodyLength
		{
			get { return sRBodyLength; }
			set { sRBodyLength = value; }
		}

		/// <summary>
		/// The length of the header component of the message transmitted from the Server ot the REmote Server
		/// </summary>
		[Ignore]
		[DisplayName( "SR Header Length" )]
		[Description( "The length of the header component of the message transmitted from the Server ot the REmote Server" )]
		public int SRHeaderLength
		{
			get { return sRHeaderLength; }
			set { sRHeaderLength = value; }
		}


		/// <summary>
		/// The status code associated with the tranmistted message
		/// </summary>
		[Ignore]
		[DisplayName( "Status" )]
		[ImageName( "StatusCode" )]
		[Description( "The status code associated with the tranmistted message" )]
		public string Status
		{
			// Free text, unlike the two int status fields above; it is not parsed.
			get { return status; }
			set { status = value; }
		}

		/// <summary>
		/// Application specific ID associated with the stream
		/// </summary>
		[Ignore]
		[DisplayName( "Stream ID" )]
		[ImageName( "Id" )]
		[Description( "Application specific ID associated with the stream" )]
		public int StreamID
		{
			get { return streamID; }
			set { streamID = value; }
		}

		/// <summary>
		/// The type of transaction operated on the data
		/// </summary>
		[DisplayName( "Transaction" )]
		[Description( "The type of transaction operated on the data" )]
		public string Transaction
		{
			get { return transaction; }
			set { transaction = value; }
		}

		/// <summary>
		/// The transport method used by the transmission to arrive at the destination
		/// </summary>
		[Ignore]
		[DisplayName( "Transport" )]
		[ImageName( "ProtocolSite" )]
		[Description( "The transport method used by the transmission to arrive at the destination" )]
		public string Transport
		{
			get { return transport; }
			set { transport = value; }
		}

		/// <summary>
		/// The category that the WW Filter associated with the data transmission
		/// </summary>
		[Obsolete]
		[Hidden]
		[Ignore]
		[DisplayName( "WW Filter Categories" )]
		[ImageName( "Category" )]
		[Description( "The category that the WW Filter associated with the data transmission" )]
		public string WWFilterCategories
		{
			// Obsolete and Hidden; WWFilterCategory holds the categories that are reported.
			get { return wWFilterCategories; }
			set { wWFilterCategories = value; }
		}

		/// <summary>
		/// The result of the filter when applied to the request
		/// </summary>
		[DisplayName( "WW Filter Result" )]
		[ImageName( "Success" )]
		[Description( "The result of the filter when applied to the request" )]
		public int WWFilterResult
		{
			get { return wWFilterResult; }
			set { wWFilterResult = value; }
		}

		/// <summary>
		/// The category that the WW Filter associated with the data transmission
		/// </summary>
		[Basic]
		[DisplayName( "WW Filter Category" )]
		[ImageName( "Category" )]
		[Description( "The category that the WW Filter associated with the data transmission" )]
		public string[] WWFilterCategory
		{
			// Callers get the stored array itself, so changing its elements changes this record
			// and any clone that shares the array.
			get { return wWFilterCategory; }
			set { wWFilterCategory = value; }
		}

		/// <summary>
		/// The category that the transmitted data is categorised under according to the Smart Filter
		/// </summary>
		[Basic]
		[DisplayName( "Smart Filter Category" )]
		[ImageName( "Category" )]
		[Description( "The category that the transmitted data is categorised under according to the Smart Filter" )]
		public string[] SmartFilterCategory
		{
			// Same sharing as WWFilterCategory: the stored array is returned as is and can be
			// changed by whoever holds it.
			get { return smartFilterCategory; }
			set { smartFilterCategory = value; }
		}
		#endregion
	}
}
