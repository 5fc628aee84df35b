/*
 * Holds the fields parsed from one Cisco 106023 log message as a flat set of properties over
 * private fields, on top of the CiscoMsgSchema base. Every property is a plain get/set pair with
 * no validation or conversion, so whatever the parser assigns is exactly what readers get back.
 * The class attributes tie a User summary to the User and SourceName values.
 */
using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	[DisplayName("Cisco -106023")]
	[Serializable]
	[FallbackSummary("User", "Combination of User and Source Name", new string[] { "[User]", "[SourceName]" }, typeof(string), "User")]
	public class Cisco106023Schema : CiscoMsgSchema, ICloneable
	{

		// Every string field except acl starts empty; acl has no initializer, so ACL returns null
		// until a value is assigned.
		private string protocol = "", sourceInterface = "", sourceName = "", destinationInterface = "", destinationName = "", acl;

		// Ports and ICMP values default to 0 and are stored as given, with no range check, so an
		// unassigned IcmpType or IcmpCode reads as 0.
		private int sourcePort, destinationPort, icmpType, icmpCode;

		[ImageName("Protocol")]
		[Description("The protocol the traffic was logged on")]
		[Normalised]
		[Basic]
		public string Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}

		[DisplayName("Source Interface")]
		[ImageName("NetworkCard")]
		[Description("The soure interface used.")]
		[Normalised]
		public string SourceInterface
		{
			get { return sourceInterface; }
			set { sourceInterface = value; }
		}

		[DisplayName("Source Name")]
		[Basic]
		[Normalised]
		public string SourceName
		{
			get { return sourceName; }
			set { sourceName = value; }
		}

		[DisplayName("Source Port")]
		public int SourcePort
		{
			get { return sourcePort; }
			set { sourcePort = value; }
		}

		[DisplayName("Destination Interface")]
		[ImageName("NetworkCard")]
		[Description("The destination interface used.")]
		[Normalised]
		public string DestinationInterface
		{
			get { return destinationInterface; }
			set { destinationInterface = value; }
		}

		[DisplayName("Destination Name")]
		[Normalised]
		public string DestinationName
		{
			get { return destinationName; }
			set { destinationName = value; }
		}

		[DisplayName("Destination Port")]
		public int DestinationPort
		{
			get { return destinationPort; }
			set { destinationPort = value; }
		}

		[DisplayName("ACL")]
		[Normalised]
		public string ACL
		{
			get { return acl; }
			set { acl = value; }
		}

		[DisplayName("ICMP Type")]
		[ImageName("ProtocolSite")]
		[Description("ICMP type of the ICMP traffic.")]
		[Basic]
		public int IcmpType
		{
			get { return icmpType; }
			set { icmpType = value; }
		}

		[DisplayName("ICMP Code")]
		[ImageName("ProtocolSite")]
		[Description("ICMP code of the ICMP traffic.")]
		[Basic]
		public int IcmpCode
		{
			get { return icmpCode; }
			set { icmpCode = value; }
		}
	}
}
