using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Define the proxy contents
	/// </summary>
	[Serializable]

	[ DisplayName("Netgear UTM Email")]
	[ FallbackSummary("User", "Combination of Sender and Source IP", new string[] {"[Sender]", "[SourceIP.ToString]"}, typeof(string), "User")]
	public class NetgearUTMEmailSchema : EmailSchema
	{
		// Text fields start as "", IP fields start as IPHelper.Blank, and size starts at zero.
		private string proto = "";
		private IPAddress sourceIP = IPHelper.Blank;
		private IPAddress destIP = IPHelper.Blank;
		private long size;
		private string unknown = "";
		private string unknown2 = "";
		private string group = "";

		/// <summary>
		/// Create a new object
		/// </summary>
		public NetgearUTMEmailSchema()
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
		/// The protocol on which the logged data was received
		/// </summary>
		[Basic]
		[ Normalised]
		[ ImageName("Protocol")]
		[Description("The protocol the traffic was logged on")]
		public string Proto
		{
			get
			{
				return proto;
			}
			set
			{
				proto = value;
			}
		}

		/// <summary>
		/// The source IP Address
		/// </summary>
		[ DisplayName("Source")]
		[Description("IP address of the client.")]
		[Basic]
		[ ImageName("Computer")]
		public IPAddress SourceIP
		{
			// FallbackSummary refers to this property by name in "[SourceIP.ToString]" and pairs
			// it with Sender, so renaming it breaks the "User" summary.
			get
			{
				return sourceIP;
			}
			set
			{
				sourceIP = value;
			}
		}

		/// <summary>
		/// The destination IP Address
		/// </summary>
		[ DisplayName("Destination")]
		[Description("IP address of the web site.")]
		[Basic]
		[ ImageName("Computer")]
		public IPAddress DestIP
		{
			get
			{
				return destIP;
			}
			set
			{
				destIP = value;
			}
		}

		/// <summary>
		/// unknown
		/// </summary>
		[ Normalised]
		[ DisplayName("Unknown field 1")]
		public string Unknown
		{
			get
			{
				return unknown;
			}
			set { unknown = value; }
		}

		/// <summary>
		/// Unknown 2
		/// </summary>
		[ Normalised]
		[ DisplayName("Unknown field 2")]
		public string Unknown2
		{
			get
			{
				return unknown2;
			}
			set { unknown2 = value; }
		}

		/// <summary>
		/// Group
		/// </summary>
		[ Normalised]
		[ DisplayName("Grouping")]
		public string Group
		{
			get
			{
				return group;
			}
			set { group = value; }
		}

	/// <summary>
	/// The Size of Email
	/// </summary>
	[Basic()]
	[Summable]
	[ByteSize]
	public long Size
	{
		// Size is Summable and ByteSize, so reports add up Size values across lines and show the
		// total as a byte count.
		get {return size;}
		set {size = value;}
	}
	}
}
