/*
 * Represents one packet-filter log record as a NetworkSchema subclass whose fields are plain
 * strings. Each property only reads or writes its backing field, and the attributes on each
 * property carry its display name, its image key and a Normalised or Message marker.
 */
using System;
using System.Data.SqlClient;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable]
	[DisplayName("ISA Packet Filter 2000")]
	public class MSIsaFilter2000Schema : NetworkSchema
	{
		public MSIsaFilter2000Schema()
		{
		}

		#region Abstract Clone implementation
		public override object Clone()
		{
			throw new System.Exception("The method or operation is not implemented.");
		}
		#endregion

		#region Standard Fields
		/// <summary>
		/// Every backing string starts as an empty string, so a property read before any value is
		/// set returns "" rather than null.
		/// </summary>
		private string protocol = "";
		[Normalised, ImageName("Protocol")]
		public string Protocol
		{ get { return protocol; } set { protocol = value; } }

		private string param1 = "";
		[Normalised, ImageName("Message")]
		public string Param1
		{ get { return param1; } set { param1 = value; } }

		private string param2 = "";
		[Normalised, ImageName("Message")]
		public string Param2
		{ get { return param2; } set { param2 = value; } }

		private string tcpFlags = "";
		[Normalised, DisplayName("TCP Flags"), ImageName("Protocol")]
		public string TcpFlags
		{ get { return tcpFlags; } set { tcpFlags = value; } }

		private string filterRule = "";
		[Normalised, DisplayName("Filter Rule"), ImageName("Rule")]
		public string FilterRule
		{ get { return filterRule; } set { filterRule = value; } }

		/// <summary>
		/// The leading underscore is needed because interface is a C# keyword.
		/// </summary>
		private string _interface = "";
		[Normalised, ImageName("NetworkCard")]
		public string Interface
		{ get { return _interface; } set { _interface = value; } }

		private string ipHeader = "";
		/// <summary>
		/// IPHeader and Payload carry the Message marker instead of Normalised, unlike every field
		/// above them.
		/// </summary>
		[Message, DisplayName("IP Header"), ImageName("Message")]
		public string IPHeader
		{ get { return ipHeader; } set { ipHeader = value; } }

		private string payload = "";
		[Message, ImageName("Message")]
		public string Payload
		{ get { return payload; } set { payload = value; } }
		#endregion
	}
}
