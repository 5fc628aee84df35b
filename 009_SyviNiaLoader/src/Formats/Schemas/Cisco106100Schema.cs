/*
 * Carries the parsed fields of a Cisco 106100 message, which adds an ACL action and a hit count to
 * the protocol, interface, name and port fields. Each property simply reads or writes its private
 * field, with no checks or conversion. The class attributes build a User summary from the User and
 * SourceName values.
 */
using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	[DisplayName("Cisco -106100")]
	[Serializable]
	[FallbackSummary("User", "Combination of User and Source Name", new string[] { "[User]", "[SourceName]" }, typeof(string), "User")]
	public class Cisco106100Schema : CiscoMsgSchema
	{
		// All seven strings start empty, so a field that is never assigned reads as an empty
		// string rather than null.
		private string acl = "", action = "", protocol = "", sourceInterface = "", sourceName = "", destinationInterface = "", destinationName = "";
		private int sourcePort, destinationPort;
		// Hit counts are kept as long, the one Summable value in this class, and stay 0 until set;
		// the int ports also stay 0 when never assigned.
		private long hitCount;

		[DisplayName("ACL")]
		[Normalised]
		public string ACL
		{
			get { return acl; }
			set { acl = value; }
		}

		[DisplayName("Action")]
		[Normalised]
		public string Action
		{
			get { return action; }
			set { action = value; }
		}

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

		[DisplayName("Hit Count")]
		[Summable]
		public long HitCount
		{
			get { return hitCount; }
			set { hitCount = value; }
		}
	}
}
