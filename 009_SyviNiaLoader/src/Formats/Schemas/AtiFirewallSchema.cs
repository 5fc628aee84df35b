/*
 * Captures one firewall log line as typed properties on top of MessageSchema, each a plain get/set
 * on a private field. Addresses start as IPHelper.Blank, strings as empty and counters as zero, so
 * a loader can leave any column unset without producing nulls. Unlike the mail and system schemas,
 * it declares no FallbackSummary.
 */
using System;
using System.Net;
using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable]
	[DisplayName("ATI Firewall Format")]
	public class AtiFirewallSchema : MessageSchema, ICloneable
	{
		/// <summary>
		/// The protocol is kept as a bare number, not a name, and stays zero until a loader assigns
		/// a value.
		/// </summary>
		private int protocol = 0;
		/// <summary>
		/// Marked Summable on its property, and as a long it holds totals beyond 2,147,483,647.
		/// </summary>
		private long repeats = 0;
		private IPAddress deviceIP = IPHelper.Blank;
		private string category = "";
		private string deviceType = "";
		private IPAddress source = IPHelper.Blank;
		private IPAddress destination = IPHelper.Blank;
		private string iface = "";

		public AtiFirewallSchema()
			: base()
		{ }

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// DeviceIP is the only address here not marked Basic, unlike Source and Destination.
		/// </summary>
		[DisplayName("Device IP")]
		[ImageName("Device")]
		[Description("The IP address of the logging device")]
		public IPAddress DeviceIP
		{
			get { return this.deviceIP; }
			set { this.deviceIP = value; }
		}

		[Normalised]
		[DisplayName("Category")]
		[ImageName("Category")]
		[Description("The category of the logged message line")]
		[Basic]
		public string Category
		{
			get { return this.category; }
			set { this.category = value; }
		}

		[Normalised]
		[DisplayName("Device Type")]
		[ImageName("Device")]
		[Description("The type of device that created the hit")]
		public string DeviceType
		{
			get { return this.deviceType; }
			set { this.deviceType = value; }
		}

		[Basic]
		[DisplayName("Source")]
		[ImageName("Computer")]
		[Description("The IP of the source of the logged data transfer")]
		public IPAddress Source
		{
			get { return this.source; }
			set { this.source = value; }
		}

		[Basic]
		[DisplayName("Destination")]
		[ImageName("Computer")]
		[Description("The IP of the destination of the logged data transfer")]
		public IPAddress Destination
		{
			get { return this.destination; }
			set { this.destination = value; }
		}

		[Basic]
		[DisplayName("Protocol")]
		[ImageName("Protocol")]
		[Description("The protocol used to transmit the data")]
		public int Protocol
		{
			get { return this.protocol; }
			set { this.protocol = value; }
		}
		[Normalised]
		[DisplayName("Interface")]
		[ImageName("NetworkCard")]
		[Description("The name of the interface used to transmit the data")]
		public string Iface
		{
			get { return this.iface; }
			set { this.iface = value; }
		}

		[Summable]
		[DisplayName("Repeats")]
		[Basic]
		public long Repeats
		{
			get { return this.repeats; }
			set { this.repeats = value; }
		}
	}
}
