using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Juniper NetScreen firewall 50, 25 and 5 log data.
	/// </summary>
	[Serializable]
	[DisplayName("NetScreen 50")]
	public class NetScreen50Schema : MessageSchema, ICloneable
	{
		/// <summary>
		/// Every field starts from its initialiser, so a new record holds empty strings and zeros
		/// rather than nulls.
		/// </summary>
		public NetScreen50Schema() {}
		#region " public methods "
		/// <summary>
		/// Puts the record back into the state its initialisers give, including the inherited
		/// DateTime and Message, so one instance can be reused for the next log line. A new field
		/// must be reset here, copied in Clone and initialised where it is declared, or old values
		/// carry over.
		/// </summary>
		public void FillEmpty()
		{
	   		// DateTime.MinValue stands for "no timestamp parsed yet".
	   		DateTime = DateTime.MinValue;
			Message = "";

			action = "";
			dest = "";
			destPort = 0;
			destZone = "";
			deviceID = "";
			deviceIP = "";
			deviceModel = "";
			// Zero duration adds nothing when Duration is summed across records.
			duration = TimeSpan.Zero;
			policy = "";
			protocol = "";
			// Zero byte counts add nothing to the Rcvd and Sent totals if a reused record is not
			// given new counts.
			rcvd = 0;
			sent = 0;
			service = "";
			severity = "";
			source = "";
			sourcePort = 0;
			sourceZone = "";
			translated = "";
			translatedPort = 0;
			type = "";
			typeID = "";
			direction = "";
			// Zero is also a real ICMP type value, so a reset record cannot be told apart from one
			// that logged type 0.
			iCMPType = 0;
		}
		#endregion
		#region " member variables "
		/// <summary>
		/// Strings start as "" so properties read before parsing return empty text, not null.
		/// </summary>
		private string action = "";
		private string dest = "";
		private int destPort;
		private string destZone = "";
		private string deviceID = "";
		private string deviceIP = "";
		private string deviceModel = "";
		/// <summary>
		/// TimeSpan is a value type, so each record holds its own duration.
		/// </summary>
		private TimeSpan duration = TimeSpan.Zero;
		private string policy = "";
		private string protocol = "";
		/// <summary>
		/// Byte counts are long so that totals over many records fit. For example, 3,000,000,000
		/// bytes is more than int.MaxValue (2,147,483,647).
		/// </summary>
		private long rcvd;
		private long sent;
		private string service = "";
		private string severity = "";
		private string source = "";
		private int sourcePort;
		private string sourceZone = "";
		private string translated = "";
		private int translatedPort;
		private string type = "";
		private string typeID = "";
		private string direction = "";
		private int iCMPType;
		#endregion
		#region " public properties "

		/// <summary>
		/// The action that results on the device that results from the policy.
		/// </summary>
		[BasicAttribute]
		[NormalisedAttribute]
		[DisplayName("Action")]
		[ImageName("Action")]
		[Description("The action that results on the device that results from the policy")]
		public string Action
		{
			get { return action; }
			set { action = value; }
		}

		/// <summary>
		/// The IP address of the device receiving the traffic.
		/// </summary>
		[BasicAttribute]
		[NormalisedAttribute("Locations")]
		[DisplayName("Destination")]
		[ImageName("Computer")]
		[Description("The IP address of the device receiving the traffic")]
		public string Dest
		{
			get { return dest; }
			set { dest = value; }
		}

		/// <summary>
		/// The port of the IP address of the device receiving the traffic.
		/// </summary>
		[BasicAttribute]
		[DisplayName("Destination Port")]
		[ImageName("Port")]
		[Description("The port of the IP address of the device receiving the traffic")]
		public int DestPort
		{
			get { return destPort; }
			set { destPort = value; }
		}

		/// <summary>
		/// The name of the the zone from where the generating traffic was sent.
		/// </summary>
		[NormalisedAttribute("LocationZones")]
		[DisplayName("Destination Zone")]
		[ImageName("Network")]
		[Description("The name of the the zone from where the generating traffic was sent")]
		public string DestZone
		{
			get { return destZone; }
			set { destZone = value; }
		}


		/// <summary>
		/// The ID of the device which is the 16-digit serial number assigned to the device by Netscreen.
		/// </summary>
		[NormalisedAttribute]
		[DisplayName("Device Serial Number")]
		[ImageName("Id")]
		[Description("The ID of the device which is the 16-digit serial number assigned to the device by Netscreen")]
		public string DeviceID
		{
			get { return deviceID; }
			set { deviceID = value; }
		}

		/// <summary>
		/// The IP Address of the device that generated the traffic log message.
		/// </summary>
		[NormalisedAttribute]
		[DisplayName("Device IP")]
		[ImageName("Device")]
		[Description("The IP Address of the device that generated the traffic log message")]
		public string DeviceIP
		{
			get { return deviceIP; }
			set { deviceIP = value; }
		}

		/// <summary>
		/// The mdoel number of the device that generated the traffic log message.
		/// </summary>
		[NormalisedAttribute]
		[DisplayName("Device Model")]
		[ImageName("Device")]
		[Description("The mdoel number of the device that generated the traffic log message")]
		public string DeviceModel
		{
			get { return deviceModel; }
			set { deviceModel = value; }
		}

		/// <summary>
		/// Duration.
		/// </summary>
		[SummableAttribute]
		[BasicAttribute]
		public TimeSpan Duration
		{
			get { return duration; }
			set { duration = value; }
		}

		/// <summary>
		/// The code associated with the policy type that generated the traffic message.
		/// </summary>
		[NormalisedAttribute]
		[DisplayName("Traffic Policy")]
		[ImageName("Policy")]
		[Description("The code associated with the policy type that generated the traffic message")]
		public string Policy
		{
			get { return policy; }
			set { policy = value; }
		}

		/// <summary>
		/// The code number associated with the protocol service used by the device that generated the traffic message.
		/// </summary>
		[BasicAttribute]
		[NormalisedAttribute]
		[DisplayName("Protocol")]
		[ImageName("Protocol")]
		[Description("The code number associated with the protocol service used by the device that generated the traffic message")]
		public string Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}

		/// <summary>
		/// The received amount.
		/// </summary>
		[BasicAttribute]
		[SummableAttribute]
		[ByteSizeAttribute]
		public long Rcvd
		{
			get { return rcvd; }
			set { rcvd = value; }
		}

		/// <summary>
		/// The sent amount.
		/// </summary>
		[BasicAttribute]
		[SummableAttribute]
		[ByteSizeAttribute]
		public long Sent
		{
			get { return sent; }
			set { sent = value; }
		}

		/// <summary>
		/// The protocol service used by the device that generated the traffic message. Common services for traffic messages include ICMP, TCP, and UDP.
		/// </summary>
		[NormalisedAttribute]
		[ImageName("ProtocolSite")]
		[Description("The protocol service used by the device that generated the traffic message. Common services for traffic messages include ICMP, TCP, and UDP.")]
		public string Service
		{
			get { return service; }
			set { service = value; }
		}

		/// <summary>
		/// The severity level of the vent which generated the traffic message.
		/// </summary>
		[BasicAttribute]
		[NormalisedAttribute]
		[ImageName("Severity")]
		[Description("The severity level of the vent which generated the traffic message")]
		public string Severity
		{
			get { return severity; }
			set { severity = value; }
		}

		/// <summary>
		/// The IP address of the device sending the traffic.
		/// </summary>
		[BasicAttribute]
		[NormalisedAttribute("Locations")]
		[DisplayName("Source")]
		[ImageName("Computer")]
		[Description("The IP address of the device sending the traffic")]
		public string Source
		{
			get { return source; }
			set { source = value; }
		}

		/// <summary>
		/// The port of the IP address of the device sending the traffic.
		/// </summary>
		[BasicAttribute]
		[DisplayName("Source Port")]
		[ImageName("Port")]
		[Description("The port of the IP address of the device sending the traffic")]
		public int SourcePort
		{
			get { return sourcePort; }
			set { sourcePort = value; }
		}

		/// <summary>
		/// The name of the zone from where the generating traffic was initiated.
		/// </summary>
		[NormalisedAttribute("LocationZone")]
		[DisplayName("Source Zone")]
		[ImageName("Network")]
		[Description("The name of the zone from where the generating traffic was initiated")]
		public string SourceZone
		{
			get { return sourceZone; }
			set { sourceZone = value; }
		}

		/// <summary>
		/// The translated IP address.
		/// </summary>
		[NormalisedAttribute("Location")]
		[DisplayName("Translated Address")]
		[ImageName("Computer")]
		[Description("The translated IP address")]
		public string Translated
		{
			get { return translated; }
			set { translated = value; }
		}

		/// <summary>
		/// The port of the translated IP address.
		/// </summary>
		[DisplayName("Translated Port")]
		[ImageName("Port")]
		[Description("The port of the translated IP address")]
		public int TranslatedPort
		{
			get { return translatedPort; }
			set { translatedPort = value; }
		}

		/// <summary>
		/// The error type in a descriptive string about the log.
		/// </summary>
		[NormalisedAttribute]
		[DisplayName("Type")]
		[ImageName("Event")]
		[Description("The error type in a descriptive string about the log")]
		public string Type
		{
			get { return type; }
			set { type = value; }
		}

		/// <summary>
		/// The message type in a code associated with the type.
		/// </summary>
		[NormalisedAttribute]
		[DisplayName("Type ID")]
		[ImageName("Id")]
		[Description("The message type in a code associated with the type")]
		public string TypeID
		{
			get { return typeID; }
			set { typeID = value; }
		}

		/// <summary>
		/// The direction the message is travelling.
		/// </summary>
		[NormalisedAttribute]
		[DisplayName("Direction")]
		[ImageName("Direction")]
		[Description("The direction the message is travelling")]
		public string Direction
		{
			get { return direction; }
			set { direction = value; }
		}

		/// <summary>
		/// ICMP type.
		/// </summary>
		[BasicAttribute]
		[DisplayName("ICMP Type")]
		[ImageName("ProtocolSite")]
		[Description("ICMP type of the ICMP traffic.")]
		public int ICMPType
		{
			get { return iCMPType; }
			set { iCMPType = value; }
		}

		#endregion
		#region ICloneable Members

		/// <summary>
		/// Builds a new instance and copies every field. Strings are immutable and the other fields
		/// are value types, so the copy shares no mutable state with the source.
		/// </summary>
		public override object Clone()
		{
			NetScreen50Schema clone = new NetScreen50Schema();
			// Inherited members are copied first, then this class's own fields.
			base.Clone(clone);
			clone.action = action;
			clone.dest = dest;
			clone.destPort = destPort;
			clone.destZone = destZone;
			clone.deviceID = deviceID;
			clone.deviceIP = deviceIP;
			clone.deviceModel = deviceModel;
			clone.duration = duration;
			clone.policy = policy;
			clone.protocol = protocol;
			clone.rcvd = rcvd;
			clone.sent = sent;
			clone.service = service;
			clone.severity = severity;
			clone.source = source;
			clone.sourcePort = sourcePort;
			clone.sourceZone = sourceZone;
			clone.translated = translated;
			clone.translatedPort = translatedPort;
			clone.type = type;
			clone.typeID = typeID;
			clone.direction = direction;
			clone.iCMPType = iCMPType;
			return clone;
		}
		#endregion
	}

	/// <summary>
	/// Juniper NetScreen firewall 20 and 10 log data.
	/// </summary>
	[Serializable]
	[DisplayName("NetScreen 10")]
	public class NetScreen10Schema : NetScreen50Schema
	{
		#region ICloneable Members

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}
		#endregion
	}
}
