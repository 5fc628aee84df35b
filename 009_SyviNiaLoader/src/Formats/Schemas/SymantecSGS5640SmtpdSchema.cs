/*
 * Holds one smtpd record from a Symantec SGS 5640 as an EmailSchema subclass. It covers server,
 * message and antispam check text, and four endpoints: client, server source, source and
 * destination. It also stores names and interfaces, detail, duration, ID, operation, protocol,
 * three byte counts, the rule, and the response code and status. Each property only gets or sets
 * its field. Endpoints start as separate IPEndPoint objects on IPHelper.Blank and port 0, and text
 * starts as empty strings.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	[DisplayName("Symantec SGS 5640 smtpd")]
	[FallbackSummary("User", "Combination of Username, Client IP, and  Source IP", new string[] { "[User]", "[ClientIPPort.Address.ToString]", "[SourceIPPort.Address.ToString]" }, typeof( string ), "User" )]
	[Serializable]
	public class SymantecSGS5640SmtpdSchema : EmailSchema
	{

		private string server = "";
		private string message = "";
		private string antispamSenderCheck = "";
		// Each endpoint is its own object, and the getters return it as stored, so setting Address
		// or Port on the result edits this record.
		private IPEndPoint clientIPPort = new IPEndPoint(IPHelper.Blank, 0);
		private IPEndPoint serverSourceIPPort = new IPEndPoint(IPHelper.Blank, 0);
		private IPEndPoint sourceIPPort = new IPEndPoint(IPHelper.Blank, 0);
		private IPEndPoint destinationIPPort = new IPEndPoint(IPHelper.Blank, 0);
		private string sourceName = "";
		private string destinationName = "";
		private string sourceInterface = "";
		private string destinationInterface = "";
		private string detail = "";
		// TimeSpan.Zero by default, so a missing duration reads as zero time.
		private TimeSpan duration = TimeSpan.Zero;
		private string id = "";
		private string operation = "";
		private string protocol = "";
		// Bytes, Received and Sent are three independent counters. Bytes is not computed as
		// Received plus Sent, so each must be set on its own.
		private long bytes = 0;
		private long received = 0;
		private long sent = 0;
		private string rule = "";
		// 0 until set. StatusCode and Status are kept apart, and neither updates the other.
		private int statusCode = 0;
		private string status = "";

		public SymantecSGS5640SmtpdSchema()
		{
		}

		#region Properties

		#region Connection: Client and Server
		[Normalised, ImageName("Server")]
		public string Server
		{
			get { return this.server; }
			set { this.server = value; }
		}

		[Normalised, ImageName("Message")]
		public string Message
		{
			get { return this.message; }
			set { this.message = value; }
		}

		[Normalised, DisplayName( "Antispam Sender Check" ), ImageName("IDP")]
		public string AntispamSenderCheck
		{
			get { return this.antispamSenderCheck; }
			set { this.antispamSenderCheck = value; }
		}

		// ClientIPPort and SourceIPPort carry Basic; ServerSourceIPPort and DestinationIPPort do
		// not.
		[DisplayName("Client"), ImageName("Computer"), Basic]
		public IPEndPoint ClientIPPort
		{
			get { return this.clientIPPort; }
			set { this.clientIPPort = value; }
		}

		[DisplayName("Server Source"), ImageName("Server")]
		public IPEndPoint ServerSourceIPPort
		{
			get { return this.serverSourceIPPort; }
			set { this.serverSourceIPPort = value; }
		}
		#endregion

		#region Source & Destination

		[DisplayName("Source"), ImageName("Computer"), Basic]
		public IPEndPoint SourceIPPort
		{
			get { return this.sourceIPPort; }
			set { this.sourceIPPort = value; }
		}

		[DisplayName("Destination"), ImageName("Computer")]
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

		[Normalised, DisplayName("Detail"), ImageName("Message")]
		public string Detail
		{
			get { return this.detail; }
			set { this.detail = value; }
		}
		#endregion

		#region Performance Data
		[Basic, Summable]
		public TimeSpan Duration
		{
			get { return this.duration; }
			set { this.duration = value; }
		}
		#endregion

		#region Id
		// ID, not the Message property above, carries the Message attribute; Message is marked
		// Normalised instead.
		[ImageName("Id"), Message]
		public string ID
		{
			get { return this.id; }
			set { this.id = value; }
		}

		// Operation carries the same HTTPMethod image and description as the httpd schema's
		// Operation, although this record is mail traffic.
		[ImageName("HTTPMethod"), Description("The requested command"), Basic, Normalised]
		public string Operation
		{
			get { return this.operation; }
			set { this.operation = value; }
		}

		[Normalised, ImageName("Protocol"), Description("The protocol the traffic was logged on"), Basic]
		public string Protocol
		{
			get { return this.protocol; }
			set { this.protocol = value; }
		}
		#endregion

		#region Transferred
		// The counters are long, so counts above int's 2,147,483,647 fit.
		[DisplayName("Total Bytes"), Summable, ByteSize]
		public long Bytes
		{
			get { return this.bytes; }
			set { this.bytes = value; }
		}

		[DisplayName("Bytes received"), Summable, ByteSize]
		public long Received
		{
			get { return this.received; }
			set { this.received = value; }
		}

		[DisplayName("Bytes sent"), Summable, ByteSize]
		public long Sent
		{
			get { return this.sent; }
			set { this.sent = value; }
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

		#region Response
		[DisplayName("Status code"), ImageName("StatusCode"), Basic]
		public int StatusCode
		{
			get { return this.statusCode; }
			set { this.statusCode = value; }
		}

		[DisplayName("Status"), ImageName("Success")]
		public string Status
		{
			get { return this.status; }
			set { this.status = value; }
		}
		#endregion
		#endregion
	}
}
