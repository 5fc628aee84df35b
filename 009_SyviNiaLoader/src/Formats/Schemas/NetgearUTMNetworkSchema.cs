using System;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Define the proxy contents
	/// </summary>
	[Serializable]

	[ DisplayName("Netgear UTM Traffic")]
	public class NetgearUTMNetworkSchema : NetworkSchema
	{
		/// <summary>
		/// The long fields default to 0 and duration to TimeSpan.Zero, so an unset count or
		/// duration adds nothing when summed.
		/// </summary>
		private long priority;
		private string utm = "";
		private long uid;
		private string logType = "";
		private string log_Packet = "";
		private string networkIn = "";
		private string networkOut = "";

		private string proto = "";
		private long connid;
		private long orig;
		private long reply;
		private TimeSpan duration = TimeSpan.Zero;

		/// <summary>
		/// Create a new object
		/// </summary>
		public NetgearUTMNetworkSchema()
		{
		}

		/// <summary>
		/// Clone this object - not implemented
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}


		/// <summary>
		/// The priority of the hit
		/// </summary>
		[ Message]
		[ ImageName("Severity")]
		[ Description("The priority given to the hit")]
		public long Priority
		{
			// The Message attribute marks Priority, UTM, Uid and Connid as message detail rather
			// than basic report fields.
			get
			{
				return priority;
			}
			set
			{
				priority = value;
			}
		}

		/// <summary>
		/// What UTM System was used
		/// </summary>
		[ Message]
		[ Normalised]
		[ ImageName("Device")]
		[ Description("The UTM version used")]
		public string UTM
		{
			get
			{
				return utm;
			}
			set
			{
				utm = value;
			}
		}

		/// <summary>
		/// Hit Unique Identifier ID
		/// </summary>
		[ Message]
		[ DisplayName("Unique ID")]
		[ ImageName("Id")]
		[ Description("The Unique Identifier associated with the hit")]
		public long Uid
		{
			get
			{
				return uid;
			}
			set
			{
				uid = value;
			}
		}

		/// <summary>
		/// The Log Type
		/// </summary>
		[ Basic]
		[ Normalised]
		[ DisplayName("Log Type")]
		[ ImageName("ProtocolApplication")]
		[ Description("The type of traffic that was logged")]
		public string LogType
		{
			get {return logType;}
			set {logType = value;}
		}

		/// <summary>
		/// The What happened to the packet
		/// </summary>
		[ Basic]
		[ Normalised]
		[ DisplayName("Log Packet")]
		[ ImageName("Flag")]
		[ Description("What happened to the data packet. eg. Allowed, Dropped, Blocked")]
		public string Log_Packet
		{
			get	{return log_Packet;}
			set	{log_Packet = value;}
		}

		/// <summary>
		/// The IN network
		/// </summary>
		[ Basic]
		[ Normalised]
		[ DisplayName("IN")]
		[ ImageName("Network")]
		[ Description("The IN network used")]
		public string NetworkIn
		{
			get	{return networkIn;}
			set	{networkIn = value;}
		}

		/// <summary>
		/// The OUT network
		/// </summary>
		[ Basic]
		[ Normalised]
		[ DisplayName("OUT")]
		[ ImageName("Network")]
		[ Description("The OUT network used")]
		public string NetworkOut
		{
			get	{return networkOut;}
			set	{networkOut = value;}
		}

		/// <summary>
		/// The protocol of the request.
		/// </summary>
		[ Basic]
		[ Normalised]
		[ DisplayName("Protocol")]
		[ ImageName("Protocol")]
		[ Description("The protocol the traffic was logged on")]
		public string Proto
		{
			get	{return proto;}
			set	{proto = value;}
		}

		/// <summary>
		/// Hit Connection Identifier
		/// </summary>
		[ Message]
		[ DisplayName("Connection ID")]
		[ ImageName("Id")]
		[ Description("The connection Identifier associated with the hit")]
		public long Connid
		{
			get
			{
				return connid;
			}
			set
			{
				connid = value;
			}
		}

		/// <summary>
		/// Original packet data size
		/// </summary>
		[ Basic]
		[Summable]
		[ByteSize]
		[ DisplayName("Original Size")]
		[ Description("The original data size of the hit")]
		public long Orig
		{
			// Orig and Reply are both Summable byte sizes and are totalled separately. For
			// example, lines with Orig 100 and 300 give an Original Size total of 400.
			get
			{
				return orig;
			}
			set
			{
				orig = value;
			}
		}

		/// <summary>
		/// Reply packete Size
		/// </summary>
		[ Basic]
		[Summable]
		[ByteSize]
		[ DisplayName("Reply Size")]
		[ Description("The reply data size of the hit")]
		public long Reply
		{
			get
			{
				return reply;
			}
			set
			{
				reply = value;
			}
		}

		/// <summary>
		/// The connection duration
		/// </summary>
		[ Basic]
		[ Summable]
		public TimeSpan Duration
		{
			// Duration is Summable, so connection times are added up. For example, 00:00:30 plus
			// 00:01:00 gives 00:01:30.
			get {return duration;}
			set {duration = value;}
		}
	}
}
