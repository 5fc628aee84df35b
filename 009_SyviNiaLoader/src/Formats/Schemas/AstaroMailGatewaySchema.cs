/*
 * Holds one parsed mail gateway log record as typed, attribute-tagged properties on top of
 * EmailSchema. Each property is a plain get/set over a private field with a non-null default, so a
 * record a loader only partly fills still reads back empty strings, zeros and placeholder
 * addresses rather than null. The class-level FallbackSummary names members by bracketed path
 * strings, so it depends on the Sender member and on the Address of the Source endpoint.
 */
using System;
using System.Net;
using System.Web.UI;
using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable]
	[DisplayName("Astaro Mail Gateway")]
	[FallbackSummary("User", "Combination of Sender and Source IP", new string[] { "[Sender]", "[Source.Address.ToString]" }, typeof(string), "User")]
	public class AstaroMailGatewaySchema : EmailSchema
	{
		// The ID here is an int, while the system schema uses a long and the spam firewall schema
		// a string, so the same-named column differs in type across formats.
		private int id = 0;
		private long size = 0;
		private int sourcePort = 0;
		private string severity = "";
		private string sys = "";
		private string sub = "";
		private string name = "";
		private IPAddress sourceIP = IPAddress.None;
		private string reason = "";
		private string extra = "";
		private string message = "";
		private IPEndPoint source = new IPEndPoint(IPAddress.Any, 0);

		public AstaroMailGatewaySchema()
			: base()
		{
		}

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		[Message]
		[ImageName("Id")]
		[Description("The ID associated with the hit data.")]
		public int ID
		{
			get { return this.id; }
			set { this.id = value; }
		}

		[Normalised]
		[ImageName("Severity")]
		[Description("The severity level of the event")]
		[Basic]
		public string Severity
		{
			get { return this.severity; }
			set { this.severity = value; }
		}

		[Normalised]
		[ImageName("Message")]
		[Description("Contains information about what system the data occurred in.")]
		[Basic]
		public string Sys
		{
			get { return this.sys; }
			set { this.sys = value; }
		}

		[Normalised]
		[ImageName("Message")]
		[Description("Contains more information about the sys field")]
		[Basic]
		public string Sub
		{
			get { return this.sub; }
			set { this.sub = value; }
		}

		[Normalised]
		[ImageName("Message")]
		[Description("Contains more information about the sub field")]
		[Basic]
		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		// Obsolete makes the compiler warn wherever this is read or written; Source holds an
		// address and a port together in one IPEndPoint.
		[Hidden]
		[Ignore]
		[DisplayName("Source IP")]
		[Obsolete]
		public IPAddress SourceIP
		{
			get { return this.sourceIP; }
			set { this.sourceIP = value; }
		}

		// A long, so sizes above the 2,147,483,647 limit of an int still fit.
		[Summable]
		[ByteSize]
		[Basic]
		public long Size
		{
			get { return this.size; }
			set { this.size = value; }
		}

		[Normalised]
		[ImageName("Message")]
		[Description("The reason for the applied action")]
		[Basic]
		public string Reason
		{
			get { return this.reason; }
			set { this.reason = value; }
		}

		[Message]
		[ImageName("Message")]
		[Description("Extra information about the hit data")]
		public string Extra
		{
			get { return this.extra; }
			set { this.extra = value; }
		}

		[Message]
		[ImageName("Message")]
		[Description("Information about the hit data")]
		public string Message
		{
			get { return this.message; }
			set { this.message = value; }
		}

		[Hidden]
		[Ignore]
		[DisplayName("Source Port")]
		[Obsolete]
		public int SourcePort
		{
			get { return this.sourcePort; }
			set { this.sourcePort = value; }
		}

		[ImageName("Computer")]
		[Basic]
		public IPEndPoint Source
		{
			get { return this.source; }
			set { this.source = value; }
		}
	}
}
