using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Information applicable to all Firewall objects.
	/// </summary>
	[Serializable]
	[DisplayName("All Netfilter Schemas")]
	public abstract class NetfilterBaseSchema : NetworkSchema
	{
		private string hostname = "";
		private string networkInterface = "";
		private string status = "";
		private string inInterface = "";
		private string outInterface = "";
		private string macAddress = "";
		private string typeOfService = "";
		private string precedence = "";
		private int timeToLive = 0;
		private string packetID = "";
		private string protocol = "";
		private string fragmentFlag = "";
		private int tcpWindow = 0;
		private string tcpReserved="";
		private string[] tcpFlags = new string[]{""};
		private int tcpUrgentPointer = 0;
		private int icmpType = 0;
		private int icmpCode = 0;
		private int icmpID = 0;
		private int icmpSequence=0;
		private long udpLength = 0;
		private string mark = string.Empty;

		public NetfilterBaseSchema(){}
        
		/// <summary>
		/// Copies every field into a subclass-created instance. TcpFlags copies the array
		/// reference, so the clone and the original share one array until either one replaces it.
		/// </summary>
		protected object Clone(NetfilterBaseSchema cloned)
		{
			base.Clone(cloned);
			// DateTime, the endpoints, Size and TimeOffset are inherited members and are copied
			// explicitly here along with the netfilter fields.
			cloned.DateTime = DateTime;
			cloned.DestinationIPPort = DestinationIPPort;
			cloned.Size = Size;
			cloned.SourceIPPort = SourceIPPort;
			cloned.TimeOffset = TimeOffset;
			cloned.FragmentFlag = fragmentFlag;
			cloned.IcmpCode = icmpCode;
			cloned.IcmpID = icmpID;
			cloned.IcmpSequence = icmpSequence;
			cloned.InInterface = inInterface;
			cloned.MacAddress = macAddress;
			cloned.OutInterface = outInterface;
			cloned.PacketID = packetID;
			cloned.Precedence = precedence;
			cloned.Protocol = protocol;
			cloned.TcpFlags = tcpFlags;
			cloned.TcpReserved = tcpReserved;
			cloned.TcpUrgentPointer = tcpUrgentPointer;
			cloned.TcpWindow = tcpWindow;
			cloned.TimeToLive = timeToLive;
			cloned.TypeOfService = typeOfService;
			cloned.UdpLength = udpLength;
			cloned.Hostname = hostname;
			cloned.Status = status;
			cloned.NetworkInterface = networkInterface;
			cloned.Mark = mark;
			return cloned;
		}

		/// <summary>
		/// Resets a record for reuse so that no value from the previous packet carries over into
		/// the next line parsed.
		/// </summary>
		public void SetDefaults()
		{
			DateTime = DateTime.MinValue;
			// Endpoints are reset to IPHelper.Blank with port 0 instead of null, so code that
			// reads Address or Port does not hit a null reference.
			DestinationIPPort = new IPEndPoint(IPHelper.Blank, 0);
			Size = 0;
			SourceIPPort = new IPEndPoint(IPHelper.Blank, 0);
			TimeOffset = TimeSpan.Zero;
			FragmentFlag = string.Empty;
			IcmpCode = 0;
			IcmpID = 0;
			IcmpSequence = 0;
			InInterface = string.Empty;
			MacAddress = string.Empty;
			OutInterface = string.Empty;
			PacketID = string.Empty;
			Precedence = string.Empty;
			Protocol = string.Empty;
			// TcpFlags is reset to a one-element array holding an empty string, never to null or
			// an empty array, which matches the field initialiser.
			TcpFlags = new string[]{string.Empty};
			TcpReserved = string.Empty;
			TcpUrgentPointer = 0;
			TcpWindow = 0;
			TimeToLive = 0;
			TypeOfService = string.Empty;
			UdpLength = 0;
			Hostname = string.Empty;
			Status = string.Empty;
			NetworkInterface = string.Empty;
			Mark = string.Empty;
		}

		/// <summary>
		/// Name of the computer that the packet originated from.
		/// </summary>
		[Normalised]
		[ImageName("Computer")]
		[Description("The name of the computer")]
		public string Hostname
		{
			get{return hostname;}
			set{hostname = value;}
		}

		/// <summary>
		/// Network interface used to connect to internet.
		/// </summary>
		[Normalised]
		[DisplayName("Network Interface")]
		[ImageName("NetworkCard")]
		[Description("The network interface used.")]
		public string NetworkInterface
		{
			get{return networkInterface;}
			set{networkInterface = value;}
		}

		/// <summary>
		/// Action that netfilter preformed on the packet.
		/// </summary>
		[Basic]
		[Normalised]
		[ImageName("StatusCode")]
		[Description("The status of the hit.")]
		public string Status
		{
			get{return status;}
			set{status = value;}
		}

		/// <summary>
		/// Port via which the packet has been recieved, if applicable.
		/// </summary>
		[Normalised]
		[DisplayName("Incoming Interface")]
		[ImageName("NetworkCard")]
		[Description("Interface via which a packet has been recieved.")]
		public string InInterface
		{
			get{return inInterface;}
			set{inInterface = value;}
		}
		
		/// <summary>
		/// Port via which the packet has been sent, if applicable.
		/// </summary>
		[Normalised]
		[DisplayName("Outgoing Interface")]
		[ImageName("NetworkCard")]
		[Description("Interface via which a packet has been sent.")]
		public string OutInterface
		{
			get{return outInterface;}
			set{outInterface = value;}
		}

		/// <summary>
		/// MAC address used during transmission.
		/// </summary>
		[Message]
		[DisplayName("MAC Address")]
		[ImageName("NetworkCard")]
		[Description("The MAC address used.")]
		public string MacAddress
		{
			get{return macAddress;}
			set{macAddress = value;}
		}

		/// <summary>
		/// Type of service used for the transmission.
		/// </summary>
		[Normalised]
		[DisplayName("Type of Service")]
		[ImageName("Severity")]
		[Description("Describes the priority of the packet.")]
		public string TypeOfService
		{
			get{return typeOfService;}
			set{typeOfService = value;}
		}

		/// <summary>
		/// Priority of the packet.
		/// </summary>
		[Description("Specifies the priority of the packet.")]
		[ImageName("Priority")]
		public string Precedence
		{
			get{return precedence;}
			set{precedence = value;}
		}

		/// <summary>
		/// Number of hops a packet is allowed to make before it is discarded.
		/// </summary>
		[DisplayName("Time To Live")]
		[ImageName("Version")]
		[Description("Number of transmissions that a packet can experience before it is discarded.")]
		public int TimeToLive
		{
			get{return timeToLive;}
			set{timeToLive = value;}
		}

		/// <summary>
		/// ID which uniquely identifies the packet.
		/// </summary>
		[Message]
		[DisplayName("Packet ID")]
		[ImageName("Id")]
		[Description("The unique identifier of the packet.")]
		public string PacketID
		{
			get{return packetID;}
			set{packetID = value;}
		}

		/// <summary>
		/// The transfer protocol.
		/// </summary>
		[Basic]
		[Normalised]
		[ImageName("Protocol")]
		[Description("The protocol used transfer the data.")]
		public string Protocol
		{
			get{return protocol;}
			set{protocol = value;}
		}

		/// <summary>
		/// Whether the packet has been allowed to be fragmented or there are more packets to follow.
		/// </summary>
		[Normalised]
		[DisplayName("Fragment Flag")]
		[ImageName("Flag")]
		[Description("Indicates whether the packet is allowed to be fragmented or there are more packets to follow.")]
		public string FragmentFlag
		{
			get{return fragmentFlag;}
			set{fragmentFlag = value;}
		}

		/// <summary>
		/// TCP.
		/// </summary>
		[Message]
		[ByteSize]
		[DisplayName("TCP Window Size")]
		[ImageName("Version")]
		[Description("Maximum amount of data the host machine is currently willing to recieve.")]
		public int TcpWindow
		{
			get{return tcpWindow;}
			set{tcpWindow = value;}
		}

		/// <summary>
		/// TCP reserved.
		/// </summary>
		[DisplayName("TCP Reserved")]
		[ImageName("ProtocolSite")]
		[Description("Information about reserved TCP.")]
		[Ignore]
		public string TcpReserved
		{
			get{return tcpReserved;}
			set{tcpReserved = value;}
		}

		/// <summary>
		/// TCP Flags.
		/// </summary>
		[Normalised]
		[DisplayName("TCP Flags")]
		[ImageName("Flag")]
		[Description("Current states of the packet.")]
		public string[] TcpFlags
		{
			get{return tcpFlags;}
			set{tcpFlags = value;}
		}

		/// <summary>
		/// TCP urgent pointer.
		/// </summary>
		[DisplayName("Urgent Pointer")]
		[ImageName("Severity")]
		[Description("Indicates how urgent it is for data to reach its destination.")]
		[Ignore]
		public int TcpUrgentPointer
		{
			get{return tcpUrgentPointer;}
			set{tcpUrgentPointer = value;}
		}

		/// <summary>
		/// ICMP type.
		/// </summary>
		[DisplayName("ICMP Type")]
		[ImageName("ProtocolSite")]
		[Description("ICMP type of the ICMP traffic.")]
		[Ignore]
		public int IcmpType
		{
			get{return icmpType;}
			set{icmpType = value;}
		}

		/// <summary>
		/// ICMP code.
		/// </summary>
		[DisplayName("ICMP Code")]
		[ImageName("Version")]
		[Description("ICMP code associated with the ICMP type.")]
		[Ignore]
		public int IcmpCode
		{
			get{return icmpCode;}
			set{icmpCode = value;}
		}

		/// <summary>
		/// ICMP encoded message Id.
		/// </summary>
		[Message]
		[DisplayName("ICMP ID")]
		[ImageName("Id")]
		[Description("ICMP ID associated with the ICMP code and type.")]
		public int IcmpID
		{
			get{return icmpID;}
			set{icmpID = value;}
		}

		/// <summary>
		/// ICMP sequence number.
		/// </summary>
		[Message]
		[DisplayName("ICMP Sequence Number")]
		[ImageName("Version")]
		[Description("The ICMP sequence number.")]
		public int IcmpSequence
		{
			get{return icmpSequence;}
			set{icmpSequence = value;}
		}

		/// <summary>
		/// UDP packet length.
		/// </summary>
		[Summable]
		[ByteSize]
		[DisplayName("UDP Packet Size")]
		[Description("Size of the UDP packet data.")]
		public long UdpLength
		{
			get{return udpLength;}
			set{udpLength = value;}
		}

		/// <summary>
		/// Mark value.
		/// </summary>
		[Message]
		[DisplayName("Mark Value")]
		[Description("Connection mark value. The default connection mark value is 0.")]
		public string Mark
		{
			get{return mark;}
			set{mark = value;}
		}
	}
}
