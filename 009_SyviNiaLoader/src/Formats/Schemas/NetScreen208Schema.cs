using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Juniper NetScreen 208 log traffic.
	/// </summary>
	[Serializable]
	[DisplayName("NetScreen 208")]
	public class NetScreen208Schema : NetworkSchema
	{
		/// <summary>
		/// Unlike NetScreen50Schema, this layout has an int Protocol, an int PolicyID and endpoint
		/// objects for translated addresses.
		/// </summary>
		private string sourceZone = "";
		private string destinationZone = "";
		private int policyID;
		private string service = "";
		/// <summary>
		/// Protocol is stored as a number here, not as a string code.
		/// </summary>
		private int protocol;
		private string action = "";
		private string reason = "";
		/// <summary>
		/// long counters so byte totals summed over many sessions do not overflow int.
		/// </summary>
		private long bytesSent;
		private long bytesReceived;
		private TimeSpan duration = TimeSpan.Zero;
		private long sessionID;
		/// <summary>
		/// Translated endpoints start as IPHelper.Blank with port 0 instead of null, so reading
		/// Address or Port before assignment does not fail. Each record creates its own IPEndPoint,
		/// and IPEndPoint is mutable, so records share none.
		/// </summary>
		private IPEndPoint translatedSourceIPPort = new IPEndPoint(IPHelper.Blank, 0);
		private IPEndPoint translatedDestinationIPPort = new IPEndPoint(IPHelper.Blank, 0);
		/// <summary>
		/// Zero until set, which is also a valid ICMP type.
		/// </summary>
		private int icmpType = 0;

		public NetScreen208Schema() {}
		#region ICloneable Members

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}
		#endregion

		/// <summary>
		/// The source network.
		/// </summary>
		[NormalisedAttribute("Zone")]
		[DisplayName("Source Zone")]
		[ImageName("Network")]
		[Description("The source network.")]
		public string SourceZone
		{
			get { return sourceZone; }
			set { sourceZone = value; }
		}
		
		/// <summary>
		/// The destination network.
		/// </summary>
		[NormalisedAttribute("Zone")]
		[DisplayName("Destination Zone")]
		[ImageName("Network")]
		[Description("The destination network.")]
		public string DestinationZone
		{
			get { return destinationZone; }
			set { destinationZone = value; }
		}
		
		/// <summary>
		/// The protocol service used by the device that generated the traffic message. Common services for traffic messages include ICMP, TCP, and UDP.
		/// </summary>
		[NormalisedAttribute]
		[DisplayName("Service")]
		[ImageName("ProtocolSite")]
		[Description("The protocol service used by the device that generated the traffic message. Common services for traffic messages include ICMP, TCP, and UDP.")]
		public string Service
		{
			get { return service; }
			set { service = value; }
		}

		/// <summary>
		/// The action that took place.
		/// </summary>
		[BasicAttribute]
		[NormalisedAttribute]
		[DisplayName("Action")]
		[ImageName("Action")]
		[Description("The action that took place.")]
		public string Action
		{
			get { return action; }
			set { action = value; }
		}

		/// <summary>
		/// The reason the action was applied to the hit.
		/// </summary>
		[BasicAttribute]
		[NormalisedAttribute]
		[DisplayName("Reason")]
		[ImageName("Message")]
		[Description("The reason the action was applied to the hit.")]
		public string Reason
		{
			get { return reason; }
			set { reason = value; }
		}		

		/// <summary>
		/// Duration.
		/// </summary>
		[SummableAttribute]
		[BasicAttribute]
		public TimeSpan Duration
		{
			get { return duration; }
			set { duration = value; }
		}

		/// <summary>
		/// The value representing the policy applied to the hit.
		/// </summary>
		[BasicAttribute]
		[DisplayName("Policy ID")]
		[ImageName("Id")]
		[Description("The value representing the policy applied to the hit.")]
		public int PolicyID
		{
			// Zero when the log gives no policy, because int has no empty state.
			get { return policyID; }
			set { policyID = value; }
		}

		/// <summary>
		/// The protocol used.
		/// </summary>
		[BasicAttribute]
		[DisplayName("Protocol")]
		[ImageName("Protocol")]
		[Description("The protocol used.")]
		public int Protocol
		{
			// Numeric protocol code; it is not normalised, unlike the string Service.
			get { return protocol; }
			set { protocol = value; }
		}

		/// <summary>
		/// The bytes sent amount.
		/// </summary>
		[BasicAttribute]
		[SummableAttribute]
		[ByteSizeAttribute]
		[DisplayName("Bytes Sent")]
		public long BytesSent
		{
			get { return bytesSent; }
			set { bytesSent = value; }
		}

		/// <summary>
		/// The bytes received amount.
		/// </summary>
		[BasicAttribute]
		[SummableAttribute]
		[ByteSizeAttribute]
		[DisplayName("Bytes Received")]
		public long BytesReceived
		{
			get { return bytesReceived; }
			set { bytesReceived = value; }
		}

		/// <summary>
		/// The unique identifier of the session.
		/// </summary>
		[DisplayName("Session ID")]
		[ImageName("Id")]
		[Description("The unique identifier of the session.")]
		public long SessionID
		{
			get { return sessionID; }
			set { sessionID = value; }
		}

		/// <summary>
		/// The translated IP address and port number of the source.
		/// </summary>
		[DisplayName("Translated Source")]
		[ImageName("Computer")]
		public IPEndPoint TranslatedSourceIPPort
		{
			// The setter accepts any endpoint, including null, and replaces the blank default.
			get { return translatedSourceIPPort; }
			set { translatedSourceIPPort = value; }
		}

		/// <summary>
		/// The translated IP address and port number of the destination.
		/// </summary>
		[DisplayName("Translated Destination")]
		[ImageName("Computer")]
		public IPEndPoint TranslatedDestinationIPPort
		{
			get { return translatedDestinationIPPort; }
			set { translatedDestinationIPPort = value; }
		}
		
		/// <summary>
		/// ICMP type.
		/// </summary>
		[BasicAttribute]
		[DisplayName("ICMP Type")]
		[ImageName("ProtocolSite")]
		[Description("ICMP type of the ICMP traffic.")]
		public int IcmpType
		{
			get { return icmpType; }
			set { icmpType = value; }
		}

	}
}
