using System;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Define the Netgear SRX5308 Schema Object
	/// </summary>
	[Serializable]
	[ DisplayName("Netgear SRX5308")]
	public class NetgearSRX5308NetworkSchema : NetworkSchema
	{	
		/// <summary>
		/// uid defaults to 0 and the string fields default to "", so an unset value reads as 0 or
		/// an empty string.
		/// </summary>
		private long uid;
		private string logType = "";
		private string log_Packet = "";
		private string networkIn = "";
		private string networkOut = "";
		private string proto = "";

		/// <summary>
		/// Create a new object
		/// </summary>
		public NetgearSRX5308NetworkSchema()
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
		/// Hit Unique Identifier ID
		/// </summary>
		[ Message]
		[ DisplayName("Unique ID")]
		[ ImageName("Id")]
		[ Description("The Unique Identifier associated with the hit")]
		public long Uid
		{
			// Uid has the Message attribute and no Basic attribute, so it is treated as message
			// detail rather than a basic field.
			get
			{
				return uid;
			}
			set
			{
				uid = value;
			}
		}

		/// <summary>
		/// The Log Type
		/// </summary>
		[ Basic]
		[ Normalised]
		[ DisplayName("Log Type")]
		[ ImageName("ProtocolApplication")]
		[ Description("The type of traffic that was logged")]
		public string LogType
		{
			get {return logType;}
			set {logType = value;}
		}

		/// <summary>
		/// The What happened to the packet
		/// </summary>
		[ Basic]
		[ Normalised]
		[ DisplayName("Log Packet")]
		[ ImageName("Flag")]
		[ Description("What happened to the data packet. eg. Allowed, Dropped, Blocked")]
		public string Log_Packet
		{
			// Log_Packet holds the outcome for the packet, such as Allowed, Dropped or Blocked,
			// and is normalised for grouping.
			get	{return log_Packet;}
			set	{log_Packet = value;}
		}

		/// <summary>
		/// The IN network
		/// </summary>
		[ Basic]
		[ Normalised]
		[ DisplayName("IN")]
		[ ImageName("Network")]
		[ Description("The IN network used")]
		public string NetworkIn
		{
			// NetworkIn and NetworkOut are normalised separately and shown as "IN" and "OUT".
			get	{return networkIn;}
			set	{networkIn = value;}
		}

		/// <summary>
		/// The OUT network
		/// </summary>
		[ Basic]
		[ Normalised]
		[ DisplayName("OUT")]
		[ ImageName("Network")]
		[ Description("The OUT network used")]
		public string NetworkOut
		{
			get	{return networkOut;}
			set	{networkOut = value;}
		}

		/// <summary>
		/// The protocol of the request.
		/// </summary>
		[ Basic]
		[ Normalised]
		[ DisplayName("Protocol")]
		[ ImageName("Protocol")]
		[ Description("The protocol the traffic was logged on")]
		public string Proto
		{
			get	{return proto;}
			set	{proto = value;}
		}
	}
}
