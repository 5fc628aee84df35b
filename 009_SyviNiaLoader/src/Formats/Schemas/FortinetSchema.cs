/*
 * Base record for Fortinet logs. It adds firewall session details to NetworkSchema: type,
 * severity, virtual domain, session and policy numbers, interfaces, traffic counters, translated
 * endpoint and names. Each property is a plain get/set over its own field with no validation. The
 * attributes give every property a display name, mark the text fields Normalised, and mark the
 * byte and packet counters Summable.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Base class that represents a fortinet log.
	/// </summary>
	[DisplayName("Fortinet")]
	public class FortinetSchema : NetworkSchema
	{
		#region Fields
		string type;
		string subType;
		string severity;
		string virtualDomain;
		/// <summary>
		/// Session number, policy ID and protocol are int fields, while the byte and packet
		/// counters are long.
		/// </summary>
		int sessionNumber;
		TimeSpan duration;
		int policyID;
		int protocol;
		string status;
		string sourceInterface;
		string destinationInterface;
		long bytesSent;
		long bytesReceived;
		long packetsSent;
		long packetsReceived;
		/// <summary>
		/// Holds an address and a port together, and stays null until something assigns it.
		/// </summary>
		IPEndPoint translated;
		string vpn;
		string dirDisp;
		string tranDisp;
		string sourceName;
		string destinationName;
		#endregion
		#region Constructors
		/// <summary>
		/// Only forwards to NetworkSchema; every field here starts at its default: null, 0 or a
		/// zero TimeSpan.
		/// </summary>
		public FortinetSchema() : base() { }
		#endregion
		#region Properties
		[Normalised, DisplayName("Type")]
		public string Type
		{
			get { return type; }
			set { type = value; }
		}

		[Normalised, DisplayName("Subtype")]
		public string SubType
		{
			get { return subType; }
			set { subType = value; }
		}

		[Normalised, DisplayName("Severity")]
		public string Severity
		{
			get { return severity; }
			set { severity = value; }
		}

		[Normalised, DisplayName("Virtual Domain")]
		public string VirtualDomain
		{
			get { return virtualDomain; }
			set { virtualDomain = value; }
		}

		[Message, DisplayName("Session Number")]
		public int SessionNumber
		{
			get { return sessionNumber; }
			set { sessionNumber = value; }
		}

		[DisplayName("Policy ID")]
		public int PolicyID
		{
			get { return policyID; }
			set { policyID = value; }
		}
		
		[DisplayName("Duration")]
		public TimeSpan Duration
		{
			get { return duration; }
			set { duration = value; }
		}

		[DisplayName("Protocol")]
		public int Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}

		[Normalised, DisplayName("Status")]
		public string Status
		{
			get { return status; }
			set { status = value; }
		}

		[Normalised, DisplayName("Source Interface")]
		public string SourceInterface
		{
			get { return sourceInterface; }
			set { sourceInterface = value; }
		}

		[Normalised, DisplayName("Destination Interface")]
		public string DestinationInterface
		{
			get { return destinationInterface; }
			set { destinationInterface = value; }
		}

		/// <summary>
		/// The byte counters carry ByteSize as well as Summable, while the packet counters below
		/// carry only Summable.
		/// </summary>
		[DisplayName("Bytes Sent"), ByteSize, Summable]
		public long BytesSent
		{
			get { return bytesSent; }
			set { bytesSent = value; }
		}

		[DisplayName("Bytes Received"), Summable, ByteSize]
		public long BytesReceived
		{
			get { return bytesReceived; }
			set { bytesReceived = value; }
		}

		[DisplayName("Packets Sent"), Summable]
		public long PacketsSent
		{
			get { return packetsSent; }
			set { packetsSent = value; }
		}

		[DisplayName("Packets Received"), Summable]
		public long PacketsReceived
		{
			get { return packetsReceived; }
			set { packetsReceived = value; }
		}

		[DisplayName("Translated")]
		public IPEndPoint Translated
		{
			get { return translated; }
			set { translated = value; }
		}

		[Normalised, DisplayName("VPN")]
		public string Vpn
		{
			get { return vpn; }
			set { vpn = value; }
		}

		[Normalised, DisplayName("Dir Disp")]
		public string DirDisp
		{
			get { return dirDisp; }
			set { dirDisp = value; }
		}

		[Normalised, DisplayName("Translated Disp")]
		public string TranDisp
		{
			get { return tranDisp; }
			set { tranDisp = value; }
		}

		[Normalised, DisplayName("Source Name")]
		public string SourceName
		{
			get { return sourceName; }
			set { sourceName = value; }
		}

		[Normalised, DisplayName("Destination Name")]
		public string DestinationName
		{
			get { return destinationName; }
			set { destinationName = value; }
		}
		#endregion
	}
}
