/*
 * Holds one SmoothWall firewall log line as a NetworkSchema subclass, with fields that follow IP
 * and TCP header parts: ToS, TTL, ID, fragment data and TCP sequence, window and flag bits. Every
 * property only reads and writes its private field, and attributes supply display names, image
 * keys and descriptions. Strings start empty, numbers at zero and flags false.
 */
using System;

using SyviNia.Common;
using SyviNia.Library;


namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable()]
	[DisplayName("SmoothWall Firewall")]
	public class SmoothWallFirewallSchema : NetworkSchema
	{

		#region Constructor
		public SmoothWallFirewallSchema() :base()
		{
		}

		#endregion

		#region properties
		#region declerations

		private string deviceName = "";
		private string receivingInterface = "";
		private string sendingInterface = "";
		private string mAC = "";
		private string toSType = "";
		private string toSPrecedence = "";
		/// <summary>
		/// The numeric header values are stored as long. A TCP sequence number can reach
		/// 4294967295, which would overflow an int.
		/// </summary>
		private long timeToLive = 0;
		private long uniqueID = 0;
		/// <summary>
		/// The bool fields have no initialiser, so each starts false, the C# default. A flag that
		/// was never set reads the same as one explicitly cleared.
		/// </summary>
		private bool congestionExperiencedFlag;
		private bool dontFragmentFlag;
		private bool moreFragmentsFollowingFlag;
		private long fragmentOffset = 0;
		private string protocol = "";
		private long sequenceNumber = 0;
		private long sequenceACK = 0;
		private long recieveWindow = 0;
		private string reservedBits = "";
		private bool urgentFlag;
		private bool ackFlag;
		private bool pushFlag;
		private bool resetFlag;
		private bool synFlag;
		private bool finFlag;
		private long urgentPointer = 0;
		private int type = 0;
		private int code = 0;
		private bool cwrFlag;
		private bool eceFlag;
		#endregion


		[Normalised(),
		DisplayName("Device Name"),
		ImageName("Device"),
		Description("The name of the logging device.")]
		public string DeviceName
		{
			get{ return deviceName; }
			set{ deviceName = value; }
		}

		/// <summary>
		/// Its Description makes an empty string a meaningful value here, marking a locally
		/// generated packet, and not only the unset default.
		/// </summary>
		[Normalised(),
		DisplayName("Destination Interface"),
		ImageName("NetworkCard"),
		Description("Interface the packet was received from. Empty value for locally generated packets.")]
		public string ReceivingInterface
		{
			get{ return receivingInterface; }
			set{ receivingInterface = value; }
		}

		[Normalised(),
		DisplayName("Source Interface"),
		ImageName("NetworkCard"),
		Description("Interface the packet was sent to. Empty value for locally received packets.")]
		public string SendingInterface
		{
			get{ return sendingInterface; }
			set{ sendingInterface = value; }
		}
		
		
		
		[Normalised(),
		ImageName("NetworkCard"),
		Description("The unique Media Access Control address assigned.")]
		public string MAC
		{
			get{ return mAC; }
			set{ mAC = value; }
		}

		[Normalised(),
		DisplayName("ToS Type"),
		ImageName("Event"),
		Description("Type Of Service, \"Type\" field.")]
		public string ToSType
		{
			get{ return toSType; }
			set{ toSType = value; }
		}

		[Normalised(),
		DisplayName("ToS Precedence"),
		Description("Type Of Service, \"Precedence\" field.")]
		public string ToSPrecedence
		{
			get{ return toSPrecedence; }
			set{ toSPrecedence = value; }
		}



		[Summable(),
		DisplayName("Time to Live"),
		Description("Remaining time to live in hops")]
		public long TimeToLive
		{
			get{ return timeToLive; }
			set{ timeToLive = value; }
		}


		/// <summary>
		/// The IPv4 identification field is 16 bits (0 to 65535), and all fragments of one datagram
		/// share the same value.
		/// </summary>
		[Message(),
		DisplayName("ID"),
		ImageName("Id"),
		Description("Unique ID for this IP datagram, shared by all fragments if fragmented.")]
		public long UniqueID
		{
			get{ return uniqueID; }
			set{ uniqueID = value; }
		}

		[DisplayName("Congestion Experienced Flag"),
		ImageName("Flag"),
		Description("ECN CE flag (Congestion Experienced) to signify any congestion")]
		public bool CongestionExperiencedFlag
		{
			get{ return congestionExperiencedFlag; }
			set{ congestionExperiencedFlag = value; }
		}

		[DisplayName("Don't Fragment Flag"),
		ImageName("Flag"),
		Description("\"Don't Fragment\" flag.")]
		public bool DontFragmentFlag
		{
			get{ return dontFragmentFlag; }
			set{ dontFragmentFlag = value; }
		}
		
		[DisplayName("More Fragments Flag"),
		ImageName("Flag"),
		Description("\"More Fragments following\" flag.")]
		public bool MoreFragmentsFollowingFlag
		{
			get{ return moreFragmentsFollowingFlag; }
			set{ moreFragmentsFollowingFlag = value; }
		}

		/// <summary>
		/// The value is kept in 8-byte units and stored raw: a logged 185 means the fragment starts
		/// at byte 185 × 8 = 1480 of the original payload.
		/// </summary>
		[Summable(),
		DisplayName("Fragment Offset"),
		Description("Fragment offset in units of \"8-bytes\". ")]
		public long FragmentOffset
		{
			get{ return fragmentOffset; }
			set{ fragmentOffset = value; }
		}

		[Basic(),
		Normalised(),
		ImageName("Protocol"),
		Description("The protocol the traffic was logged on")]
		public string Protocol
		{
			get{ return protocol; }
			set{ protocol = value; }
		}


		[DisplayName("Sequence Number"),
		Description("The sequencing number which can be implemented in TCP connections")]
		public long SequenceNumber
		{
			get{ return this.sequenceNumber; }
			set{ this.sequenceNumber = value; }
		}


		[DisplayName("Sequence Number ACK"),
		Description("Same as the Receive Sequence number, but for the other end of the TCP connection. ")]
		public long SequenceACK
		{
			get{ return this.sequenceACK; }
			set{ sequenceACK = value; }
		}

		/// <summary>
		/// The TCP header carries the window in 16 bits, so unscaled values run from 0 to 65535.
		/// </summary>
		[DisplayName("Receive Window Size"),
		Description("The TCP Receive Window size.")]
		public long RecieveWindow
		{
			get{ return this.recieveWindow; }
			set{ this.recieveWindow = value; }
		}

		/// <summary>
		/// ReservedBits stays as the logged string. CwrFlag and EceFlag are separate bools, and
		/// nothing in this class derives them from this string or keeps the two in step.
		/// </summary>
		[Normalised(),
		DisplayName("Reserved Bits"),
		Description("Reserved bits. The ECN flags \"CWR\" and \"ECNE\" will show up in the two least significant bits of this field.")]
		public string ReservedBits
		{
			get{ return reservedBits; }
			set{ reservedBits = value; }
		}
		
		[DisplayName("Urgent Flag"),
		ImageName("Flag"),
		Description("Urgent flag.")]
		public bool UrgentFlag
		{
			get{ return urgentFlag; }
			set{ urgentFlag = value; }
		}

		[DisplayName("ACK Flag"),
		ImageName("Flag"),
		Description("Acknowledgement flag.")]
		public bool AckFlag
		{
			get{ return ackFlag; }
			set{ ackFlag = value; }
		}

		[DisplayName("Push Flag"),
		ImageName("Flag"),
		Description("Push flag.")]
		public bool PushFlag
		{
			get{ return pushFlag; }
			set{ pushFlag = value; }
		}

		[DisplayName("RST Flag"),
		ImageName("Flag"),
		Description("RST (Reset) flag.")]
		public bool ResetFlag
		{
			get{ return resetFlag; }
			set{ resetFlag = value; }
		}

		[DisplayName("SYN Flag"),
		ImageName("Flag"),
		Description("SYN flag, only exchanged at TCP connection establishment. ")]
		public bool SynFlag
		{
			get{ return synFlag; }
			set{ synFlag = value; }
		}

		[DisplayName("FIN Flag"),
		ImageName("Flag"),
		Description("FIN flag, only exchanged at TCP disconnection.")]
		public bool FinFlag
		{
			get{ return finFlag; }
			set{ finFlag = value; }
		}
		
		/// <summary>
		/// Under TCP, the urgent pointer has meaning only when UrgentFlag is set.
		/// </summary>
		[DisplayName("Urgent Pointer"),
		Description("The Urgent Pointer allows for urgent, \"out of band\" data transfer.")]
		public long UrgentPointer
		{
			get{ return urgentPointer; }
			set{ urgentPointer = value; }
		}
		
		[DisplayName("Type")]
		public int Type
		{
			get{ return type; }
			set{ type = value; }
		}

		[DisplayName("Code")]
		public int Code
		{
			get{ return code; }
			set{ code = value; }
		}
		
		[DisplayName("CWR Flag"),
		ImageName("Flag"),
		Description("CWR Flag status.")]
		public bool CwrFlag
		{
			get{ return cwrFlag; }
			set{ cwrFlag = value; }
		}

		[DisplayName("ECE Flag"),
		ImageName("Flag"),
		Description("ECE Flag status.")]
		public bool EceFlag
		{
			get{ return eceFlag; }
			set{ eceFlag = value; }
		}


		#endregion
	}
}
