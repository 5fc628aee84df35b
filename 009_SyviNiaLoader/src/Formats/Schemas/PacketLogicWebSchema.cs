#region Using Directives

using System;
using System.Net;

using SyviNia.Library;
using SyviNia.Common;

#endregion

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// A schema for parsing the web log format of PacketLogic devices.
	/// </summary>
	[Serializable]
    [DisplayName("PacketLogic Web")]
    [FallbackSummary("User", "Combination of Username and Source IP", new string[] { "[User]", "[Client.Address.ToString]" }, typeof(string), "User")]
	public class PacketLogicWebSchema : WebSchema, ICloneable 
	{

		#region Constructors 

		/// <summary>
		/// Constructs a default instance of the <see cref="PacketLogicWebSchema"/> class.
		/// </summary>
		public PacketLogicWebSchema() {}
		
		#endregion Constructors 

		#region Methods 
		public override object Clone()
		{
			PacketLogicWebSchema schema = new PacketLogicWebSchema ();
			this.Clone (schema);
			// IPEndPoint is a reference type. The copy shares the same endpoint objects as the
			// original, so mutating one endpoint affects both.
			schema.client = this.client;
			schema.server = this.server;
			schema.service = this.service;
			schema.protocol = this.protocol;

			return schema;

		}

		#endregion Methods 
		#region Fields (4) 

		// The endpoints start as IPHelper.Blank on port 0, not null. The fallback summary reads
		// "[Client.Address.ToString]", which requires Client to hold an address.
		private IPEndPoint client = new IPEndPoint(IPHelper.Blank, 0);
		private IPEndPoint server = new IPEndPoint(IPHelper.Blank, 0);
		private string    service = "";
		// Protocol is an int here, while Service holds the protocol name as text.
		private int       protocol;

		#endregion Fields 

		/// <summary>
		/// Gets or sets the IP and Port of the "client" host for inbound client data.
		/// </summary>
		[DisplayName("Client")]
		[Description("This is the IP address of the client (remote host) which made the request to the server.")]
		public IPEndPoint Client
		{
		    get { return this.client; }
		    set { this.client = value; }
		}

		/// <summary>
		/// Gets or sets the IP and Port of the "server" host for inbound client data.
		/// </summary>
		[DisplayName("Server")]
		[Description("This is the IP address of the server.")]
		public IPEndPoint Server 
		{
		    get { return this.server; }
		    set { this.server = value; }
		}

		/// <summary>
		/// Gets or sets the service of this packet logic. The things like ICMP, TCP, UDp.
		/// </summary>
		[Normalised]
		[DisplayName("Service")]
		[ImageName("ProtocolSite")]
		[Description("The protocol service used by the device that generated the traffic message. Common services for traffic messages include ICMP, TCP, and UDP.")]
		public string Service
		{
		    get { return this.service; }
		    set { this.service = value; }
		}

		/// <summary>
		/// Gets or sets the Protocol of this Packet logic.
		/// </summary>
		[ImageName("Protocol")]
		public int Protocol {
			get { return protocol; }
			set { protocol = value; }
		}

		public int Count()
		{
			return 8;
		}
	}
}
