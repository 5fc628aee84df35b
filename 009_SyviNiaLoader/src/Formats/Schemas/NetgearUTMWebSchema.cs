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

	[ DisplayName("Netgear UTM Web")]
	[ FallbackSummary("User", "Combination of Username and Source IP", new string[] {"[User]", "[SourceIP.ToString]"}, typeof(string), "User")]
	public class NetgearUTMWebSchema : WebSchema
	{
		// String fields default to "" and IP fields default to IPHelper.Blank, so unset values are
		// never null.
		private string proto = "";
		private IPAddress sourceIP = IPHelper.Blank;
		private IPAddress destIP = IPHelper.Blank;
		private IPAddress externalSource = IPHelper.Blank;
		private IPAddress internalDest = IPHelper.Blank;
		private string unknown = "";
		private string unknown2 = "";
		private string group = "";

		/// <summary>
		/// Create a new NetgearUTMWebSchema object
		/// </summary>
		public NetgearUTMWebSchema()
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
		/// The protocol on which the web request was made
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
		[Basic]
		[ DisplayName("Source")]
		[Description("IP address of the client.")]
		[ ImageName("Computer")]
		public IPAddress SourceIP
		{
			// SourceIP is one of the two parts, along with User, that FallbackSummary combines
			// into the "User" summary value through "[SourceIP.ToString]". Renaming it breaks that
			// reference.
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
		/// The Ip of the site sending data back (external source)
		/// </summary>
		[ DisplayName("External Source IP")]
		[Description("IP address of the web site sending data.")]
		[Basic]
		[ ImageName("Computer")]
		public IPAddress ExternalSource
		{
			// ExternalSource and InternalDest record the return direction, so they can differ from
			// SourceIP and DestIP on the same line.
			get
			{
				return externalSource;
			}
			set
			{
				externalSource = value;
			}
		}


		/// <summary>
		/// The Ip of the client receiving data back (Internal Destination)
		/// </summary>
		[ DisplayName("Internal Destination IP")]
		[Description("IP address of the client receiving data.")]
		[Basic]
		[ ImageName("Computer")]
		public IPAddress InternalDest
		{
			get
			{
				return internalDest;
			}
			set
			{
				internalDest = value;
			}
		}


		/// <summary>
		/// unknown
		/// </summary>
		[ Normalised]
		[ DisplayName("Unknown field 1")]
		public string Unknown
		{
			// Each Unknown field is normalised under its own display name, so the two values are
			// kept apart in reports.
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
	}
}
