/*
 * Represents one firewall log record as a NetworkSchema subclass with typed fields: strings for
 * names, an IPAddress for the client, long byte counters, int status and ids, TimeSpan durations
 * and a DateTime. Each property only reads or writes its backing field. The attributes carry
 * display names, descriptions, image keys and markers such as Basic, Normalised, Summable,
 * ByteSize and Ignore. A class-level FallbackSummary attribute defines a User summary from the
 * record's own members.
 */
using System;
using System.Data.SqlClient;
using SyviNia.Common;
using System.Net;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// The summary lists the bracketed expressions [Username] and then [ClientIP.ToString] and
	/// yields a string, which matches its stated rule: the username if available, otherwise the
	/// source IP.
	/// </summary>
	[Serializable]
	[DisplayName("ISA Firewall 2004/2006"), FallbackSummary("User", "Username (if available) or source IP", new string[] { "[Username]", "[ClientIP.ToString]" }, typeof(string), "User")]
	public class MSIsaFirewall2004Schema : NetworkSchema
	{
		public MSIsaFirewall2004Schema()
		{
		}

		#region Standard Fields
		
		// Several backing fields are declared together here. Strings start empty, while status,
		// the byte counts and the session and connection ids hold the C# default of zero until
		// they are assigned.
		string computer = "", protocol = "";
		int status;
		// ClientIP starts at IPHelper.Blank rather than being left unassigned.
		IPAddress clientIP = IPHelper.Blank;
		string sourceNetwork = "", destNetwork = "", action = "", rule = "", appProtocol = "", biDirectional = "";
		long bytesSent, bytesReceived; int sessionID, connectionID;
		// new TimeSpan() is a zero duration, the starting value for a record whose connection time
		// was never set.
		TimeSpan connectionTime = new TimeSpan();
		string sourceProxy = "", destProxy = "";
		
		[ImageName("Device"), Description("The name of the computer running ISA Server."), Normalised]
		public string Computer
		{ get { return computer; } set { computer = value; } }

		[ImageName("Protocol"), Description("Specifies the transport protocol used for the connection."), Normalised]
		public string Protocol
		{ get { return protocol; } set { protocol = value; } }

		[Basic, DisplayName("Client IP"), ImageName("Computer"), Description("The IP address of the requesting client.")]
		public IPAddress ClientIP
		{ get { return clientIP; } set { clientIP = value; } }

		[Basic, DisplayName("Source Network"), ImageName("Network"), Description("The name of the network from which the request originated."), Normalised]
		public string SourceNetwork
		{ get { return sourceNetwork; } set { sourceNetwork = value; } }

		[Basic, DisplayName("Destination Network"), ImageName("Network"), Description("The name of the network that provides service for the current request."), Normalised]
		public string DestNetwork
		{ get { return destNetwork; } set { destNetwork = value; } }

		[Basic, ImageName("Action"), Description("Specifies the application method used."), Normalised]
		public string Action
		{ get { return action; } set { action = value; } }

		[Basic, ImageName("StatusCode"), Description("This field indicates the status of the request.")]
		public int Status
		{ get { return status; } set { status = value; } }

		[Basic, ImageName("Rule"), Description("This reflects the rule that either allowed or denied access to the request."), Normalised]
		public string Rule
		{ get { return rule; } set { rule = value; } }

		[Basic, DisplayName("Application Protocol"), ImageName("Protocol"), Description("Specifies the name of the application protocol, based on the protocol definitions, or Unidentified IP Traffic if the application protocol cannot be determined."), Normalised]
		public string AppProtocol
		{ get { return appProtocol; } set { appProtocol = value; } }

		[ImageName("Direction"), Description("Specifies whether the connection is bidirectional (send and receive)."), Normalised]
		public string BiDirectional
		{ get { return biDirectional; } set { biDirectional = value; } }

		// Byte counts are long because an int tops out at 2,147,483,647, about 2 GB, and one
		// long-lived connection can pass that.
		[Basic, Summable, ByteSize, DisplayName("Bytes Sent"), Description("The number of bytes sent from the source client to the destination server during the current connection.")]
		public long BytesSent
		{ get { return bytesSent; } set { bytesSent = value; } }

		[Basic, Summable, ByteSize, DisplayName("Bytes Received"), Description("The number of bytes sent from the destination server to the source client during the current connection.")]
		public long BytesReceived
		{ get { return bytesReceived; } set { bytesReceived = value; } }

		// The intermediate counters back properties marked Ignore, yet still Summable and
		// ByteSize, so they stay apart from the final BytesSent and BytesReceived totals.
		long bytesSentInter, bytesRecInter;
		[Ignore, Summable, ByteSize, DisplayName("Bytes Sent Intermediate"), Description("The number of bytes that have already been sent to the destination computer by the source client during the current connection.")]
		public long BytesSentInter
		{ get { return bytesSentInter; } set { bytesSentInter = value; } }

		[Ignore, Summable, ByteSize, DisplayName("Bytes Received Intermediate"), Description("The number of bytes that have already been received by the destination computer from the source client during the current connection.")]
		public long BytesRecInter
		{ get { return bytesRecInter; } set { bytesRecInter = value; } }

		// connectionTimeInter is declared beside its property, while connectionTime was declared
		// with the other fields above. Both start at a zero duration.
		TimeSpan connectionTimeInter = new TimeSpan();
		[DisplayName("Connection Time"), ImageName("Hour"), Description("The duration of the connection.")]
		public TimeSpan ConnectionTime
		{ get { return connectionTime; } set { connectionTime = value; } }

		[Ignore, DisplayName("Connection Time Intermediate"), ImageName("Hour"), Description("The duration of the connection so far.")]
		public TimeSpan ConnectionTimeInter
		{ get { return connectionTimeInter; } set { connectionTimeInter = value; } }

		[Normalised, DisplayName("Source Proxy"), ImageName("Server")]
		public string SourceProxy
		{ get { return sourceProxy; } set { sourceProxy = value; } }

		[Normalised, DisplayName("Destination Proxy"), ImageName("Server")]
		public string DestProxy
		{ get { return destProxy; } set { destProxy = value; } }

		string sourceName = "", destName = "";

		// SourceName is marked Ignore and is described as reserved. DestName below has no Ignore
		// marker.
		[Ignore, Normalised, DisplayName("Source Name"), ImageName("Computer"), Description("Reserved for future use.")]
		public string SourceName
		{ get { return sourceName; } set { sourceName = value; } }

		[Normalised, DisplayName("Destination Name"), ImageName("Computer"), Description("The domain name for the remote computer that provides service to the current connection. ")]
		public string DestName
		{ get { return destName; } set { destName = value; } }
		#endregion

		#region Additional Fields

		string username = "", agent = "";

		[Basic, Normalised, DisplayName("Username"), ImageName("User"), Description("The account of the user making the request.")]
		public string Username
		{ get { return username; } set { username = value; } }

		[Basic, Normalised, ImageName("Agent"), Description("The client application type sent by the client in the Hypertext Transfer Protocol (HTTP) header.")]
		public string Agent
		{ get { return agent; } set { agent = value; } }

		[DisplayName("Session ID"), ImageName("Id"), Description("This identifies a session's connections.")]
		public int SessionID
		{ get { return sessionID; } set { sessionID = value; } }

		[DisplayName("Connection ID"), ImageName("Id"), Description("This identifies entries that belong to the same socket.")]
		public int ConnectionID
		{ get { return connectionID; } set { connectionID = value; } }

		// The backing field is named iface because interface is a C# keyword.
		string iface = "";
		[Normalised, ImageName("NetworkCard")]
		public string Interface
		{ get { return iface; } set { iface = value; } }
		#endregion

		#region Unknown fields
		// Both the IP header and the protocol payload strings are marked Ignore, unlike the
		// Message-marked pair on the packet-filter schema.
		string ipHeader = "", protocolPayload = "";

		[Ignore, DisplayName("IP Header")]
		public string IPHeader
		{ get { return ipHeader; } set { ipHeader = value; } }

		[Ignore, DisplayName("Protocol Payload")]
		public string ProtocolPayload
		{ get { return protocolPayload; } set { protocolPayload = value; } }

		// DateTime.MinValue is the starting value, so a record with no GMT log time set can be
		// recognised by comparing against it.
		DateTime gmtLogTime = DateTime.MinValue;
		[Ignore, DisplayName("GMT Log Time"), ImageName("Date")]
		public DateTime GmtLogTime
		{ get { return gmtLogTime; } set { gmtLogTime = value; } }

		#endregion
	}
}
