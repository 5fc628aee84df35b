using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Outbound mail is summarised per sender, with the source IP text combined with the sender to
	/// form the user key.
	/// </summary>
	[Serializable, DisplayName("WebWasher SMTP Outbound")]
	[FallbackSummary("User", "A combination of Sender and Source IP)", new string[] {"[Sender]", "[SourceIP.ToString]"}, typeof(string), "User")]
	public class WebWasherSMTPOutboundSchema : EmailSchema
	{
		public WebWasherSMTPOutboundSchema()
		{
		
		}

		// The base email fields are copied by Clone(result) before the fields declared here.
		public override object Clone()
		{
			WebWasherSMTPOutboundSchema result	= new WebWasherSMTPOutboundSchema();

			this.Clone( result );

			result.sourceIP			= this.sourceIP;
			result.nextProxyName	= this.nextProxyName;
			result.policy			= this.policy;
			result.statusCode		= this.statusCode;
			result.size				= this.size;
			result.received			= this.received;
			result.id				= this.id;

			return result;
		}

		IPAddress sourceIP		= IPHelper.Blank;
		/// <summary>
		///		Gets or sets source IP
		/// </summary>
		[Basic, DisplayName("Source"), ImageName("Computer"), Description("The IP of the source computer.")]
		public IPAddress SourceIP
		{
			get { return this.sourceIP; }
			set { this.sourceIP = value; }
		}

		string nextProxyName	= "";
		/// <summary>
		///		Gets or sets next proxy name
		/// </summary>
		[Normalised, DisplayName("Next Proxy Name"), ImageName("Server"), Description("The name of the next proxy.")]
		public string NextProxyName
		{
			get { return this.nextProxyName; }
			set { this.nextProxyName = value; }
		}

		string policy			= "";
		/// <summary>
		///		Gets or sets policy
		/// </summary>
		[Normalised, DisplayName("Policy"), ImageName("Policy"), Description("The policy type that generated the hit.")]
		public string Policy
		{
			get { return this.policy; }
			set { this.policy = value; }
		}

		// Zero means no status was recorded for this message.
		int statusCode			= 0;
		/// <summary>
		///		Gets or sets result code from HTTP(S) or ICMP response
		/// </summary>
		[Basic, DisplayName("Status Code"), ImageName("StatusCode"), Description("The status is the numeric code indicating the success or failure of the HTTP request.")]
		public int StatusCode
		{
			get { return this.statusCode; }
			set { this.statusCode = value; }
		}

		long size				= 0;
		/// <summary>
		///		Gets or sets number of bytes transferred
		/// </summary>
		[Basic, Summable, ByteSize, DisplayName("Size")]
		public long Size
		{
			get { return this.size; }
			set { this.size = value; }
		}

		// DateTime.MinValue marks a message with no received time; summaries over this field will
		// show that value unless it is filtered out.
		DateTime received = DateTime.MinValue;
		/// <summary>
		///		Gets or sets the time the email was receieved
		/// </summary>
		[DisplayName("Received"), ImageName("Date"), Description("The date and time the email was received.")]
		public DateTime Received
		{
			get { return this.received; }
			set { this.received = value; }
		}

		string id				= "";
		/// <summary>
		///		Gets or sets unique ID
		/// </summary>
		[Message(), DisplayName("Message ID"), ImageName("Id"), Description("The unique identifier of the message.")]
		public string ID
		{
			get { return this.id; }
			set { this.id = value; }
		}
	}
}
