/*
 * Holds one SmoothWall advanced firewall log entry as a NetworkSchema subclass. Its properties
 * only read and write private fields and have no logic of their own. Attributes attach display
 * names, image keys and normalisation markers to them. String fields start as empty strings and
 * integers as zero, so no member declared here starts null. The constructor only chains to the
 * base constructor.
 */
using System;

using SyviNia.Common;
using SyviNia.Library;


namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable()]
	[DisplayName("SmoothWall Advanced Firewall")]
	public class SmoothWallAdvancedFirewallSchema : NetworkSchema
	{

		#region Constructor
		public SmoothWallAdvancedFirewallSchema() :base()
		{
		}

		#endregion

		#region properties
		#region declerations

		private string interfaceIn = "";
		private string interfaceOut = "";
		private string mac = "";
		/// <summary>
		/// Every numeric field starts at 0, so a value that was never set reads the same as a
		/// logged 0.
		/// </summary>
		private int id = 0;
		private int ttl = 0;
		private int tos = 0;
		private int prec = 0;
		private string protocol = "";
		private int icmpType = 0;
		private int icmpCode = 0;
		private int icmpSeq = 0;
		private int window = 0;
		private int res = 0;
		private string entryType = "";
		#endregion


		/// <summary>
		/// InterfaceIn and InterfaceOut both pass the argument "Interface" to Normalised, unlike
		/// the parameterless Normalised() on Protocol and EntryType.
		/// </summary>
		[Normalised("Interface"),
		DisplayName("Interface In"),
		ImageName("NetworkCard")]
		public string InterfaceIn
		{
			get{ return interfaceIn; }
			set{ interfaceIn = value; }
		}

		[Normalised("Interface"),
		DisplayName("Interface Out"),
		ImageName("NetworkCard")]
		public string InterfaceOut
		{
			get{ return interfaceOut; }
			set{ interfaceOut = value; }
		}
		
		[DisplayName("MAC Address"),
		ImageName("NetworkCard")]
		public string Mac
		{
			get{ return mac; }
			set{ mac = value; }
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
		
		/// <summary>
		/// ID is the only member in this class marked Message(), and it is an int where the other
		/// SmoothWall firewall schema stores its ID as a long.
		/// </summary>
		[Message(),
		DisplayName("ID"),
		ImageName("Id")]
		public int ID
		{
			get{ return id; }
			set{ id = value; }
		}

		[DisplayName("TTL")]
		public int Ttl
		{
			get{ return ttl; }
			set{ ttl = value; }
		}

		[DisplayName("Type of Service")]
		public int Tos
		{
			get{ return tos; }
			set{ tos = value; }
		}

		[DisplayName("Precedence")]
		public int Prec
		{
			get{ return prec; }
			set{ prec = value; }
		}

		[Basic(),
		DisplayName("ICMP Type"),
		ImageName("ProtocolSite"),
		Description("ICMP type of the ICMP traffic.")]
		public int IcmpType
		{
			get{ return icmpType; }
			set{ icmpType = value; }
		}

		[DisplayName("ICMP Code")]
		public int IcmpCode
		{
			get{ return icmpCode; }
			set{ icmpCode = value; }
		}

		[DisplayName("ICMP Sequence")]
		public int IcmpSeq
		{
			get{ return icmpSeq; }
			set{ icmpSeq = value; }
		}

		[DisplayName("Window")]
		public int Window
		{
			get{ return window; }
			set{ window = value; }
		}
		
		[DisplayName("Res")]
		public int Res
		{
			get{ return res; }
			set{ res = value; }
		}

		[Normalised()]
		[DisplayName("Entry Type")]
		public string EntryType
		{
			get{ return entryType; }
			set{ entryType = value; }
		}
		#endregion
	}
}
