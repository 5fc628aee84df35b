using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Session state for aggregating all events and activities within a Secure Access session. The Session message begins when a client authenticates with the SA appliance and it continues
	/// until the client logs out, the session exceed the session time out duration value, or until the session is idle for too long. 
	/// </summary>
	[Serializable]
	[DisplayName("Juniper SA Series VPN")]
	[ImageName("Network")]
	[FallbackSummaryAttribute("User", "Combination of User and Source IP", new string[] { "[User]", "[SourceIP.ToString]" }, typeof(string), "User")]
	public class JuniperSASeriesVPNSessionSchema : UserSchema
	{
		// Starts as IPHelper.Blank rather than null. The fallback summary key is built from
		// [SourceIP.ToString], so a value must exist to form the User plus Source IP combination.
		private IPAddress sourceIP = IPHelper.Blank;
		private string realm = "";
		private string node = "";
		// Default is a single empty role, not an empty array, so consumers see one blank entry
		// when no roles were parsed.
		private string[] userRoles = new string[] { "" };
		// Zero duration adds nothing to summed totals until a value is set.
		private TimeSpan duration = TimeSpan.Zero;
		private long bytesRead = 0;
		private long bytesWritten = 0;
		private long chunksRead = 0;
		private long chunksWritten = 0;
		// Size is stored on its own and is not worked out from BytesRead and BytesWritten here. A
		// parser must set it, or Total Bytes stays zero even when the other two hold values.
		private long size = 0;
		// TotalChunks is also set on its own and is not the sum of ChunksRead and ChunksWritten.
		private long totalChunks = 0;
		// Zero until set; no range check is applied to the port.
		private int port;

		public JuniperSASeriesVPNSessionSchema() { }
		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// IP address of the machine that made the request.
		/// </summary>
		[BasicAttribute]
		[DisplayName("Source")]
		[ImageName("Computer")]
		[Description("IP of the machine that made the request")]
		public IPAddress SourceIP
		{
			get { return sourceIP; }
			set { sourceIP = value; }
		}

		/// <summary>
		/// Authentication realm.
		/// </summary>
		[NormalisedAttribute]
		[DisplayName("Realm")]
		[ImageName("Operation")]
		[Description("Authentication realm")]
		public string Realm
		{
			get { return realm; }
			set { realm = value; }
		}

		/// <summary>
		/// Server that handled the request.
		/// </summary>
		[NormalisedAttribute]
		[DisplayName("Node")]
		[ImageName("Server")]
		[Description("Server that handled the request")]
		public string Node
		{
			get { return node; }
			set { node = value; }
		}

		/// <summary>
		/// Roles assigned to user at the time of the event.
		/// </summary>
		[NormalisedAttribute]
		[DisplayName("User Roles")]
		[ImageName("Rule")]
		[Description("Roles assigned to user at the time of the event")]
		public string[] UserRoles
		{
			// The array is returned by reference, so changes a caller makes to its elements change
			// this record.
			get { return userRoles; }
			set { userRoles = value; }
		}

		#region " Summable values "
			#region " Time "
		/// <summary>
		/// Connection duration.
		/// </summary>
		[SummableAttribute]
		[BasicAttribute]
		public TimeSpan Duration
		{
			get { return duration; }
			set { duration = value; }
		}
			#endregion
			#region " Bytes "
		/// <summary>
		/// Sent data.
		/// </summary>
		[BasicAttribute]
		[ByteSizeAttribute]
		[SummableAttribute]
		[DisplayName("Bytes Read")]
		public long BytesRead
		{
			get { return bytesRead; }
			set { bytesRead = value; }
		}
	
		/// <summary>
		/// Received data.
		/// </summary>
		[BasicAttribute]
		[ByteSizeAttribute]
		[SummableAttribute]
		[DisplayName("Bytes Written")]
		public long BytesWritten
		{
			get { return bytesWritten; }
			set { bytesWritten = value; }
		}

		/// <summary>Defines the number of chunked HTTP request received by the SA gateway</summary>
		[SummableAttribute]
		[DisplayName("Chunks Read")]
		public long ChunksRead
		{
			// Chunk counts are summable but carry no ByteSize attribute, so they are totalled as
			// plain counts.
			get { return chunksRead; }
			set { chunksRead = value; }
		}

		/// <summary>Defines the number of chunked HTTP messages sent by the SA gateway</summary>
		[SummableAttribute]
		[DisplayName("Chunks Written")]
		public long ChunksWritten
		{
			get { return chunksWritten; }
			set { chunksWritten = value; }
		}

		/// <summary>
		/// Sent and received data.
		/// </summary>
		[BasicAttribute]
		[ByteSizeAttribute]
		[SummableAttribute]
		[DisplayName("Total Bytes")]
		public long Size
		{
			get { return size; }
			set { size = value; }
		}

		/// <summary>Defines the total number of chunked HTTP message sent and received by the SA gateway</summary>
		[SummableAttribute]
		[DisplayName("Total Chunks")]
		public long TotalChunks
		{
			get { return totalChunks; }
			set { totalChunks = value; }
		}
		#endregion
		#endregion

		/// <summary>
		/// Port of the connection.
		/// </summary>
		[BasicAttribute]
		[DisplayName("Port")]
		[ImageName("Port")]
		[Description("The port used to transfer the data.")]
		public int Port
		{
			// Port is basic but not summable, so it is grouped on rather than added.
			get { return port; }
			set { port = value; }
		}
	}
}
