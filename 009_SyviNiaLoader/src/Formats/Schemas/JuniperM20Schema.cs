using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// This is an XML schema that contains elementss from Juniper M20 Log Format messages.
	/// </summary>
	[global::System.Serializable]
	[DisplayName("Juniper M20 Router")]
	public class JuniperM20Schema : NetworkSchema, ICloneable
	{
		#region Fields
		/// <summary>
		/// Duration and NoPackets are Summable. Duration starts at TimeSpan.Zero, so records
		/// without a duration add nothing to totals.
		/// </summary>
		TimeSpan duration = TimeSpan.Zero;
		IPAddress routerIP = IPHelper.Blank;
		string ipprotocol = "";
		/// <summary>
		/// The packet count is a long, so summed totals across many records have more room before
		/// overflow than an int would.
		/// </summary>
		long noPackets = 0;
		/// <summary>
		/// Source and destination ports are held together in one text value and the field is
		/// Hidden, so it cannot be grouped per port.
		/// </summary>
		string srcDestPort = "";
		#endregion

		#region Constructors
		/// <summary>
		/// Default constructor, sets fields to default values
		/// </summary>
		public JuniperM20Schema()
		{
		}
		#endregion

		#region Overloaded methods
		/// <summary>
		/// Clones this schema
		/// </summary>
		/// <returns>ICloneable </returns>
		public override object Clone()
		{
			JuniperM20Schema schema= new JuniperM20Schema();
			// Inherited fields are copied first. The type's own values are then copied through the
			// properties, whose setters only assign.
			Clone(schema);
			
			schema.Duration = this.Duration;
			schema.RouterIP = this.RouterIP;
			schema.IPProtocol = this.IPProtocol;
			schema.NoPackets = this.NoPackets;
			schema.SrcDestPort = this.SrcDestPort;
			
			return schema;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the duration 
		/// </summary>
		[Summable(), Basic()]
		public TimeSpan Duration
		{
			get { return duration; }
			set { duration = value; }
		}

		/// <summary>
		/// Gets or sets the Juniper router IP address
		/// </summary>
		[DisplayName("Router IP"), ImageName("Device"), Description("The IP address of the router responsible for handling the traffic")]
		public IPAddress RouterIP
		{
			get { return routerIP; }
			set { routerIP = value; }
		}

		/// <summary>
		/// Gets or sets the IP protocol used for transferring the data
		/// </summary>
		[Basic(), Normalised(), DisplayName("IP Protocol"), ImageName("ProtocolSite"), Description("The protocol used to transmit the data over the network")]
		public string IPProtocol
		{
			get { return ipprotocol; }
			set { ipprotocol = value; }
		}

		/// <summary>
		/// Gets or sets the number of packets sent between the two endpoints
		/// </summary>
		[Summable(),DisplayName("Number of Packets"), Description("The number of packets processed by the router")]
		public long NoPackets
		{
			get { return noPackets; }
			set { noPackets = value; }
		}

		/// <summary>
		/// Gets or sets the source:destination port identifiers 
		/// </summary>
		[Hidden(), Normalised(), DisplayName("Src:Dest port"), ImageName("Port"), Description("The ports used to transfer the data between the souce and destination")]
		public string SrcDestPort
		{
			get { return srcDestPort; }
			set { srcDestPort = value; }
		}
		#endregion
	}
}
