/*
 * Holds one Cyberoam firewall connection record on top of CyberoamBaseSchema, with numeric, time,
 * address and string fields. Each property reads or writes one private field with no conversion,
 * checks or links between properties. The translated addresses exist twice: as the four Obsolete,
 * Hidden and Ignore properties, and as the TransSrc and TransDst endpoints. These are independent
 * fields, so a value written to one form never shows up in the other.
 */
using System;
using SyviNia.Common;
using SyviNia.Library;
using System.Net;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable, DisplayName( "Cyberoam UTM Firewall" )]
	public class CyberoamFirewallSchema : CyberoamBaseSchema
	{
		/// <summary>
		/// Duration starts at TimeSpan.Zero. A record whose duration is never set therefore looks
		/// the same as a connection that lasted zero time.
		/// </summary>
		private TimeSpan   duration = TimeSpan.Zero;
		private string     userGP = "";
		private string     iap = "";
		private string     application = "";
		private string     applicationID = "";
		private string     inInterface = "";
		private string     outInterface = "";
		/// <summary>
		/// The int fields start at 0, so a zero that was set cannot be told apart from a value that
		/// was never set. The setters accept negative numbers too.
		/// </summary>
		private int        icmpType = 0;
		private int        icmpCode = 0;
		/// <summary>
		/// The packet counts are int, so the largest count they can hold is 2,147,483,647. The
		/// setters do no range checks.
		/// </summary>
		private int        sentPkts = 0;
		private int        recvPkts = 0;
		private int        transSrcPort = 0;
		private IPAddress  transSrcIP = IPAddress.None;
		private int        transDstPort = 0;
		private IPAddress  transDstIP = IPAddress.None;
		private string     srcZoneType = "";
		private string     dstZoneType = "";
		private string     dirDisp = "";
		private string     connEvent = "";
		private string     connID = "";
		private string     vConnID = "";
		/// <summary>
		/// Each endpoint gets its own IPEndPoint instance. The getters return that stored
		/// reference, so changing Address or Port on the returned object changes this record's
		/// value directly.
		/// </summary>
		private IPEndPoint transSrc = new IPEndPoint( IPHelper.Blank, 0 );
		private IPEndPoint transDst = new IPEndPoint( IPHelper.Blank, 0 );

		/// <summary>
		/// The field initializers, including the two new IPEndPoint objects, have run before base()
		/// executes, because C# runs a derived class's initializers before the base constructor.
		/// </summary>
		public CyberoamFirewallSchema() : base()
		{
		}

		[ Summable, Description( "Duration of traffic." ) ]
		public TimeSpan Duration
		{
			get{ return this.duration; }
			set{ this.duration = value; }
		}

		[ Basic, Normalised, DisplayName( "User Group" ), ImageName( "Id" ), Description( "Group ID of user." ) ]
		public string UserGP
		{
			get{ return this.userGP; }
			set{ this.userGP = value; }
		}

		[ Normalised, DisplayName( "Internet Access Policy" ), ImageName( "Policy" ), Description( "Internet Access Policy ID applied on the traffic." ) ]
		public string IAP
		{
			get{ return this.iap; }
			set{ this.iap = value; }
		}

		[ Normalised, DisplayName( "Application Name" ), ImageName( "Application" ), Description( "The application used" ) ]
		public string Application
		{
			get{ return this.application; }
			set{ this.application = value; }
		}

		[ Normalised, DisplayName( "Application ID" ), ImageName( "Id" ), Description( "The ID of the Application used" ) ]
		public string ApplicationID
		{
			get{ return this.applicationID; }
			set{ this.applicationID = value; }
		}

		[ Basic, Normalised, DisplayName( "Incoming Traffic Interface" ), ImageName( "NetworkCard" ), Description( "What interface was used for incoming traffic" ) ]
		public string InInterface
		{
			get{ return this.inInterface; }
			set{ this.inInterface = value; }
		}

		[ Basic, Normalised, DisplayName( "Outgoing Traffic Interface" ), ImageName( "NetworkCard" ), Description( "What interface was used for outgoing traffic" ) ]
		public string OutInterface
		{
			get{ return this.outInterface; }
			set{ this.outInterface = value; }
		}

		[ Basic, DisplayName( "ICMP Type" ), ImageName( "ProtocolSite" ), Description( "ICMP type of the ICMP traffic." ) ]
		public int IcmpType
		{
			get{ return this.icmpType; }
			set{ this.icmpType = value; }
		}

		[ Basic, DisplayName( "ICMP Code" ), ImageName( "ProtocolSite" ), Description( "ICMP code of the ICMP traffic." ) ]
		public int IcmpCode
		{
			get{ return this.icmpCode; }
			set{ this.icmpCode = value; }
		}

		[ Summable, Basic, DisplayName( "Sent Packets" ), Description( "Total number of packets sent." ) ]
		public int SentPkts
		{
			get{ return this.sentPkts; }
			set{ this.sentPkts = value; }
		}

		[ Summable, Basic, DisplayName( "Received Packets" ), Description( "Total number of packets received." ) ]
		public int RecvPkts
		{
			get{ return this.recvPkts; }
			set{ this.recvPkts = value; }
		}

		/// <summary>
		/// These four properties keep values in fields separate from TransSrc and TransDst.
		/// Assigning TransSrcPort, for example, leaves TransSrc.Port unchanged.
		/// </summary>
		[ Obsolete, Hidden, Ignore, DisplayName( "Translated Source Port" ), Description( "Translated source port for outgoing traffic." ) ]
		public int TransSrcPort
		{
			get{ return this.transSrcPort; }
			set{ this.transSrcPort = value; }
		}

		[ Obsolete, Hidden, Ignore, DisplayName( "Translated Source IP" ), Description( "Translated source IP address for outgoing traffic." ) ]
		public IPAddress TransSrcIP
		{
			get{ return this.transSrcIP; }
			set{ this.transSrcIP = value; }
		}

		[ Obsolete, Hidden, Ignore, DisplayName( "Translated Destination Port" ), Description( "Translated destination port for outgoing traffic." ) ]
		public int TransDstPort
		{
			get{ return this.transDstPort; }
			set{ this.transDstPort = value; }
		}

		[ Obsolete, Hidden, Ignore, DisplayName( "Translated Destination IP" ), Description( "Translated destination IP address for outgoing traffic." ) ]
		public IPAddress TransDstIP
		{
			get{ return this.transDstIP; }
			set{ this.transDstIP = value; }
		}

		[ Normalised, DisplayName( "Source Zone Type" ), ImageName( "Server" ), Description( "The type of zone the source is located at" ) ]
		public string SrcZoneType
		{
			get{ return this.srcZoneType; }
			set{ this.srcZoneType = value; }
		}

		[ Normalised, DisplayName( "Destination Zone Type" ), ImageName( "Server" ), Description( "The type of zone the destination is located at" ) ]
		public string DstZoneType
		{
			get{ return this.dstZoneType; }
			set{ this.dstZoneType = value; }
		}

		[ Basic, Normalised, DisplayName( "Direction Disposition" ), ImageName( "Direction" ), Description( "Packet direction." ) ]
		public string DirDisp
		{
			get{ return this.dirDisp; }
			set{ this.dirDisp = value; }
		}

		[ Normalised, DisplayName( "Connection Event" ), ImageName( "Event" ), Description( "Event of which the log is generated." ) ]
		public string ConnEvent
		{
			get{ return this.connEvent; }
			set{ this.connEvent = value; }
		}

		[ Normalised, DisplayName( "Connection ID" ), ImageName( "Id" ), Description( "Unique identifier of the connection." ) ]
		public string ConnID
		{
			get{ return this.connID; }
			set{ this.connID = value; }
		}

		[ Normalised, DisplayName( "Virtual Connection ID" ), ImageName( "Id" ), Description( "Connection ID of the master connection." ) ]
		public string VConnID
		{
			get{ return this.vConnID; }
			set{ this.vConnID = value; }
		}

		/// <summary>
		/// Stores the endpoint reference as given. The setter accepts null and does not copy the
		/// object.
		/// </summary>
		[ Basic, DisplayName( "Translated Source" ), ImageName( "Computer" ), Description( "Translated source IP and Port for outgoing traffic." ) ]
		public IPEndPoint TransSrc
		{
			get{ return this.transSrc; }
			set{ this.transSrc = value; }
		}

		[ Basic, DisplayName( "Translated Destination" ), ImageName( "Computer" ), Description( "Translated destination IP and Port address for outgoing traffic." ) ]
		public IPEndPoint TransDst
		{
			get{ return this.transDst; }
			set{ this.transDst = value; }
		}
	}
}
