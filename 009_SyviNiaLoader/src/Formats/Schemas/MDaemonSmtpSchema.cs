/*
 * Defines two record shapes for the loader: MDaemonStatSchema, which adds MDaemon statistics
 * fields to MDaemonHeaderSchema, and ICF1Schema, which adds Internet Connection Firewall fields to
 * NetworkSchema. Each value sits in a private field behind a plain get/set property that does no
 * conversion or validation, so whatever a parser assigns is stored as given. SyviNia.Common
 * attributes on each property give its label, icon and description and flag it as Normalised,
 * Basic, Summable or ByteSize. Most fields start at empty or zero defaults rather than null. Only
 * ICF1Schema overrides Clone: it fills a fresh instance through the inherited Clone(target) and
 * then copies its own fields one by one.
 */
using System;
using System.Net;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Schema for MDaemon SMTP logs.
	/// </summary>
	[Serializable()]
	[SyviNia.Common.DisplayName("MDaemon Stat")]
	public class MDaemonStatSchema : MDaemonHeaderSchema, IMDaemonSchema, ICloneable
	{
		/// <summary>
		/// Starts at DateTime.MinValue, so an end time that was never assigned can be told apart by
		/// comparing against that value.
		/// </summary>
		private DateTime			endTime = DateTime.MinValue;
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.DisplayName("End Time")]
		[SyviNia.Common.ImageName("Date")]
		[SyviNia.Common.Description("When the it finished.")]
		public DateTime EndTime
		{
			get {return this.endTime;}
			set {this.endTime = value;}
		}

		/// <summary>
		/// Starts at TimeSpan.Zero; the setter accepts any span, including negative ones, without
		/// checking it against EndTime.
		/// </summary>
		private TimeSpan			duration = TimeSpan.Zero;
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.DisplayName("Duration")]
		[SyviNia.Common.ImageName("Hour")]
		[SyviNia.Common.Description("The time taken.")]
		public TimeSpan Duration
		{
			get {return this.duration;}
			set {this.duration = value;}
		}

		/// <summary>
		/// Starts as an empty string, so string operations on an unfilled record do not meet null.
		/// </summary>
		private string			type = "";
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Normalised]
		[SyviNia.Common.DisplayName("Type")]
		[SyviNia.Common.Description("The type of data that was recorded.")]
		public string Type
		{
			get {return this.type;}
			set {this.type = value;}
		}

		/// <summary>
		/// Has no initializer, so it is 0 until set, and a real session ID of 0 looks the same as
		/// an unset one.
		/// </summary>
		private long				id;
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.DisplayName("Session ID")]
		[SyviNia.Common.ImageName("Id")]
		public long Id
		{
			get {return this.id;}
			set {this.id = value;}
		}

		private string			list = "";
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Normalised]
		[SyviNia.Common.DisplayName("List")]
		[SyviNia.Common.ImageName("Mail")]
		[SyviNia.Common.Description("Email Address of the mailing list.")]
		public string List
		{
			get {return this.list;}
			set {this.list = value;}
		}

		private string			gateway = "";

		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Normalised]
		[SyviNia.Common.DisplayName("Gateway")]
		[SyviNia.Common.ImageName("Server")]
		[SyviNia.Common.Description("Gateway domain name ")]
		public string Gateway
		{
			get {return this.gateway;}
			set {this.gateway = value;}
		}

		/// <summary>
		/// Starts as IPHelper.Blank rather than null, so an unfilled record still holds an
		/// IPAddress value.
		/// </summary>
		private IPAddress			peerIP = IPHelper.Blank;
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.DisplayName("Peer IP")]
		[SyviNia.Common.ImageName("Server")]
		[SyviNia.Common.Description("IP address of other side of connection.")]
		public IPAddress PeerIP
		{
			get {return this.peerIP;}
			set {this.peerIP = value;}
		}

		private string			virus = "";
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Normalised]
		[SyviNia.Common.DisplayName("Virus")]
		[SyviNia.Common.ImageName("IDP")]
		[SyviNia.Common.Description("Name of first virus encountered in message")]
		public string Virus
		{
			get {return this.virus;}
			set {this.virus = value;}
		}

		/// <summary>
		/// Starts as a one-element array holding an empty string, not as an empty array, so Length
		/// is 1 even when no RBL matches were recorded. The getter hands out the array itself, so a
		/// caller that changes its elements changes this record.
		/// </summary>
		private string[]			rBL = new string[] {""};
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Normalised]
		[SyviNia.Common.DisplayName("RBL")]
		[SyviNia.Common.ImageName("Server")]
		[SyviNia.Common.Description("RBL host names of matches.")]
		public string[] RBL
		{
			get {return this.rBL;}
			set {this.rBL = value;}
		}

		/// <summary>
		/// A raw long that is 0 until set; 0 is also a possible score, so it cannot mark a missing
		/// score.
		/// </summary>
		private long spamScore;
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.DisplayName("Spam Score")]
		[SyviNia.Common.ImageName("IDP")]
		[SyviNia.Common.Description("Heuristic score message received")]
		public long SpamScore
		{
			get {return this.spamScore;}
			set {this.spamScore = value;}
		}

		/// <summary>
		/// Has no access modifier, so C# makes it private; Summable on the property marks it as a
		/// value that can be added across records.
		/// </summary>
		long				size;
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Summable]
		[SyviNia.Common.ByteSize]
		[SyviNia.Common.Basic]
		[SyviNia.Common.Description("Total bytes in/out including protocol.")]
		public long Size
		{
			get {return this.size;}
			set {this.size = value;}
		}

		/// <summary>
		/// Defaults to false, so a record whose SSL flag was never set reads as not using SSL.
		/// </summary>
		private bool				sSL;
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Basic]
		[SyviNia.Common.DisplayName("Secure Socket Layer Used")]
		[SyviNia.Common.ImageName("Flag")]
		[SyviNia.Common.Description("If SSL was used or not.")]
		public bool SSL
		{
			get {return this.sSL;}
			set {this.sSL = value;}
		}
	}

	/// <summary>
	/// Schema for Internet Connection Firewall logs.
	/// </summary>
	[Serializable()]
	[SyviNia.Common.DisplayName("Internet Connection Firewall (ICF-1)")]
	public class ICF1Schema : NetworkSchema, ICloneable
	{
		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			// Create a new log schema instance to clone into
			ICF1Schema localSchema = new ICF1Schema();

			// Call base clone to clone BasicSchema members
			this.Clone(localSchema);

			// Clone ICF1 schema specific members
			localSchema.action = this.action;
			// Inherited members were filled by the Clone(localSchema) call just above, so only
			// fields declared in this class are copied here. A field added to ICF1Schema later
			// must also be added to this list, or clones will carry its default value instead.
			localSchema.protocol = this.protocol;
			localSchema.tcpFlags = this.tcpFlags;
			localSchema.tcpSyn = this.tcpSyn;
			localSchema.tcpAck = this.tcpAck;
			localSchema.tcpWin = this.tcpWin;
			localSchema.icmpCode = this.icmpCode;
			localSchema.icmpType = this.icmpType;
			// Goes through the Info property instead of the field; the setter only stores the
			// value, so the result matches a direct field copy. Every copied member here is a
			// string or a number, so the clone and the source do not share anything they could
			// change in each other.
			localSchema.Info = this.info;

			// Return new clone object
			return localSchema;
		}

		/// <summary>
		/// Starts as an empty string; the "Action" argument to Normalised gives the normalisation
		/// an explicit name instead of leaving it unnamed.
		/// </summary>
		private string			action ="";
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Basic]
		[SyviNia.Common.Normalised("Action")]
		[SyviNia.Common.ImageName("Action")]
		[SyviNia.Common.Description("Indicates the operation that was observed by the firewall. The options available to the firewall are OPEN, CLOSE, DROP, and INFO-EVENTS-LOST. An INFO-EVENTS-LOST action indicates the number of events that occurred but that were not recorded in the log.")]
		public string Action
		{
			get {return this.action;}
			set {this.action = value;}
		}

		/// <summary>
		/// Kept as a string instead of an enum or number, so both protocol names and plain numbers
		/// fit in one field.
		/// </summary>
		private string			protocol = "";
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Basic]
		[SyviNia.Common.Normalised("Protocol")]
		[SyviNia.Common.ImageName("Protocol")]
		[SyviNia.Common.Description("Displays the protocol that was used for the communication. A protocol entry can also be a number for packets that are not using TCP, UDP, or ICMP.")]
		public string Protocol
		{
			get {return this.protocol;}
			set {this.protocol = value;}
		}

		/// <summary>
		/// The flags stay as one unparsed string; nothing here splits them into separate bits.
		/// </summary>
		private string			tcpFlags = "";
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Normalised("TcpFlags")]
		[SyviNia.Common.DisplayName("TCP Flags")]
		[SyviNia.Common.ImageName("Flag")]
		[SyviNia.Common.Description("Displays the TCP control flags that are found in the TCP header of an IP packet.")]
		public string TCPflags
		{
			get {return this.tcpFlags;}
			set {this.tcpFlags = value;}
		}

		/// <summary>
		/// TCP sequence numbers are unsigned 32-bit values, so a long is used: 4,294,967,295 fits
		/// in a long, but in an int it would wrap to a negative number.
		/// </summary>
		long				tcpSyn;
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.DisplayName("TCP Syn")]
		[SyviNia.Common.ImageName("Message")]
		[SyviNia.Common.Description("Displays the TCP sequence number in the packet.")]
		public long TCPsyn
		{
			get {return this.tcpSyn;}
			set {this.tcpSyn = value;}
		}

		/// <summary>
		/// Uses long for the same reason as tcpSyn: acknowledgment numbers can go up to
		/// 4,294,967,295, which is past the int range.
		/// </summary>
		long				tcpAck;
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.DisplayName("TCP Ack")]
		[SyviNia.Common.ImageName("Message")]
		[SyviNia.Common.Description("Displays the TCP acknowledgment number in the packet.")]
		public long TCPack
		{
			get {return this.tcpAck;}
			set {this.tcpAck = value;}
		}

		/// <summary>
		/// A long that is 0 until set; any width of window value fits without overflow.
		/// </summary>
		long				tcpWin;
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.DisplayName("TCP Window Size")]
		[SyviNia.Common.ImageName("Message")]
		[SyviNia.Common.Description("Displays the TCP window size in bytes in the packet.")]
		public long TCPwin
		{
			get {return this.tcpWin;}
			set {this.tcpWin = value;}
		}

		/// <summary>
		/// Is 0 until set, and 0 is also a valid ICMP code, so an unset code and code 0 cannot be
		/// told apart.
		/// </summary>
		private int				icmpCode;
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Basic]
		[SyviNia.Common.DisplayName("ICMP Code")]
		[SyviNia.Common.ImageName("ProtocolSite")]
		[SyviNia.Common.Description("ICMP code of the ICMP traffic.")]
		public int ICMPcode
		{
			get {return this.icmpCode;}
			set {this.icmpCode = value;}
		}

		/// <summary>
		/// Like icmpCode, 0 is both the default and a valid ICMP type, so the value alone does not
		/// show whether it was set.
		/// </summary>
		private int				icmpType;
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Basic]
		[SyviNia.Common.DisplayName("ICMP Type")]
		[SyviNia.Common.ImageName("ProtocolSite")]
		[SyviNia.Common.Description("ICMP type of the ICMP traffic.")]
		public int ICMPtype
		{
			get {return this.icmpType;}
			set {this.icmpType = value;}
		}

		/// <summary>
		/// Starts as an empty string; the Message attribute marks this property as the record's
		/// free-text entry.
		/// </summary>
		private string			info = "";
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Message]
		[SyviNia.Common.DisplayName("Information")]
		[SyviNia.Common.ImageName("Message")]
		[SyviNia.Common.Description("Displays an information entry that depends on the type of action that occurred.")]
		public string Info
		{
			get {return this.info;}
			set {this.info = value;}
		}
	}
}
