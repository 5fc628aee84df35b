/*
 * Holds one httpd record from a Symantec SGS 5640 as a WebSchema subclass. It has source,
 * destination and server-side endpoints, with names and interfaces, plus the operation, protocol,
 * rule, duration, message and ID. It also stores bytes sent and received, and the response code
 * and status. Properties only get or set their fields; nothing is parsed, checked or derived here.
 * Endpoint fields start as IPHelper.Blank with port 0, and text fields as empty strings.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;


namespace SyviNia.Loader.Formats.Schemas {
	/// <summary>
	/// Reads only the address part of SourceIPPort for the summary, dropping the port; the path
	/// must track that property's name.
	/// </summary>
	[DisplayName("Symantec SGS 5640 httpd"), FallbackSummary("User", "Combination of Username and Source IP", new string[] { "[User]", "[SourceIPPort.Address.ToString]" }, typeof( string ), "User" )]
	[Serializable]
	public class SymantecSGS5640HttpdSchema : WebSchema
	{
		#region Variables
		// Each field gets its own IPEndPoint, so records share no endpoint. The getter hands out
		// the stored object, so changing the returned endpoint's Address or Port alters this
		// record.
		private IPEndPoint sourceIPPort = new IPEndPoint(IPHelper.Blank, 0);
		private IPEndPoint destinationIPPort = new IPEndPoint(IPHelper.Blank, 0);
		private string sourceName = "";
		private string destinationName = "";
		private string operation = "";
		private string sourceInterface = "";
		private string destinationInterface = "";
		private string protocol = "";
		private string rule = "";
		// Zero stands both for no duration and for an instant one.
		private TimeSpan duration = TimeSpan.Zero;
		// ID carries the Message attribute, while the Message property below carries Normalised;
		// the two hold separate strings.
		private string id = "";
		private string message = "";
		// Sent and Received are separate counts; no total is kept in this class.
		private long sent = 0;
		private long received = 0;
		private string server = "";
		// Port 0 is the default, so an unset endpoint and one logged with port 0 look alike.
		private IPEndPoint serverSourceIPPort = new IPEndPoint(IPHelper.Blank, 0);
		// StatusCode and Status are stored apart; setting one leaves the other as it was.
		private int statusCode = 0;
		private string status = "";
		#endregion

		public SymantecSGS5640HttpdSchema()
		{
		}

		#region Properties
		#region Source & Destination

		[Basic, DisplayName("Source"), ImageName("Computer")]
		public IPEndPoint SourceIPPort
		{
			get { return this.sourceIPPort; }
			set { this.sourceIPPort = value; }
		}

		[Basic, DisplayName("Destination"), ImageName("Computer")]
		public IPEndPoint DestinationIPPort
		{
			get { return this.destinationIPPort; }
			set { this.destinationIPPort = value; }
		}

		[Normalised, DisplayName("Source Name"), ImageName("Computer")]
		public string SourceName
		{
			get { return this.sourceName; }
			set { this.sourceName = value; }
		}

		[Normalised, DisplayName("Destination Name"), ImageName("Computer")]
		public string DestinationName
		{
			get { return this.destinationName; }
			set { this.destinationName = value; }
		}

		[Basic, Normalised, ImageName("HTTPMethod"), Description("The requested command")]
		public string Operation
		{
			get { return this.operation; }
			set { this.operation = value; }
		}

		[Normalised, DisplayName("Source Interface"), ImageName("NetworkCard"), Description("The soure interface used.")]
		public string SourceInterface
		{
			get { return this.sourceInterface; }
			set { this.sourceInterface = value; }
		}

		[Normalised, DisplayName("Destination Interface"), ImageName("NetworkCard"), Description("The destination interface used.")]
		public string DestinationInterface
		{
			get { return this.destinationInterface; }
			set { this.destinationInterface = value; }
		}

		[Basic, Normalised, ImageName("Protocol"), Description("The protocol the traffic was logged on")]
		public string Protocol
		{
			get { return this.protocol; }
			set { this.protocol = value; }
		}
		#endregion

		#region Rule
		[Normalised, ImageName("Rule")]
		public string Rule
		{
			get { return this.rule; }
			set { this.rule = value; }
		}
		#endregion

		#region Performance
		[Basic, Summable]
		public TimeSpan Duration
		{
			get { return this.duration; }
			set { this.duration = value; }
		}
		#endregion

		#region Id
		[Message, ImageName("Id")]
		public string ID
		{
			get { return this.id; }
			set { this.id = value; }
		}

		#endregion

		#region Message
		[Normalised, ImageName("Message")]
		public string Message
		{
			get { return this.message; }
			set { this.message = value; }
		}
		#endregion

		#region Connection: Server
		[Basic, Summable, ByteSize]
		public long Sent
		{
			get { return this.sent; }
			set { this.sent = value; }
		}

		[Basic, Summable, ByteSize]
		public long Received
		{
			get { return this.received; }
			set { this.received = value; }
		}

		[Normalised, ImageName("Server")]
		public string Server
		{
			get { return this.server; }
			set { this.server = value; }
		}

		[DisplayName("Server Source"), ImageName("Server")]
		public IPEndPoint ServerSourceIPPort
		{
			get { return this.serverSourceIPPort; }
			set { this.serverSourceIPPort = value; }
		}

		#endregion

		#region Response
		[DisplayName("Status Code"), ImageName("StatusCode")]
		public int StatusCode
		{
			get { return this.statusCode; }
			set { this.statusCode = value; }
		}

		[Normalised, ImageName("Success")]
		public string Status
		{
			get { return this.status; }
			set { this.status = value; }
		}

		#endregion

		#endregion
	}
}
