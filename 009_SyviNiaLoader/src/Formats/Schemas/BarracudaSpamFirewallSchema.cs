/*
 * Represents one spam filtering record on top of EmailSchema, adding scoring, classification,
 * action and delivery columns as plain get/set properties over private fields. Fields have
 * non-null defaults, so a record a loader only partly fills reads back empty strings, zero numbers
 * and IPHelper.Blank for the address. The FallbackSummary builds its User summary from the Sender
 * member and the SourceIP address text, both named only by path strings.
 */
using System;
using System.Net;
using System.Web.UI;
using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable]
	[DisplayName("Barracuda Spam Firewall")]
	[FallbackSummary("User", "Combination of Sender and Source IP", new string[] { "[Sender]", "[SourceIP.ToString]" }, typeof(string), "User")]
	public class BarracudaSpamFirewallSchema : EmailSchema
	{
		// Kept as a float, so fractional scores survive; the property is marked Message rather
		// than Normalised.
		private float score = 0;
		private long size = 0;
		private string adminSpamClassified = "";
		// Starts true, so a record reports its sender as whitelisted until a loader sets this to
		// false. A test for false therefore matches only records on which false was assigned
		// explicitly.
		private bool senderWhitelisted = true;
		private string action = "";
		private string reason = "";
		private string encryptionStatus = "";
		// Holds the IPAddress whose ToString text feeds the fallback summary; renaming SourceIP
		// breaks that path string without a compile error.
		private IPAddress sourceIP = IPHelper.Blank;
		private string sourceHost = "";
		private string deliveryStatus = "";
		private string deliveryDetail = "";
		// The ID is a string here, not a number, so identifiers that are not numeric can be kept
		// as they are.
		private string id = "";
		private string service = "";

		public BarracudaSpamFirewallSchema()
			: base()
		{
		}

		[Normalised]
		[DisplayName("Admin Spam Classified")]
		[Description("The classification of the email")]
		[Basic]
		[ImageName("Category")]
		public string AdminSpamClassified
		{
			get { return this.adminSpamClassified; }
			set { this.adminSpamClassified = value; }
		}
		[Basic]
		[DisplayName("Sender Whitelisted")]
		[Description("Allowed of not")]
		[ImageName("Flag")]
		public bool SenderWhitelisted
		{
			get { return this.senderWhitelisted; }
			set { this.senderWhitelisted = value; }
		}
		[Normalised]
		[DisplayName("Action")]
		[Description("The action taken")]
		[Basic]
		[ImageName("Action")]
		public string Action
		{
			get { return this.action; }
			set { this.action = value; }
		}
		[Normalised]
		[DisplayName("Reason")]
		[Description("The reason for the action")]
		[ImageName("Message")]
		[Basic]
		public string Reason
		{
			get { return this.reason; }
			set { this.reason = value; }
		}
		[Message]
		[DisplayName("Score")]
		[Description("The score recorded for the email")]
		[ImageName("Version")]
		public float Score
		{
			get { return this.score; }
			set { this.score = value; }
		}
		[Normalised]
		[DisplayName("Encryption Status")]
		[ImageName("Spy")]
		[Description("Was the email encrypted")]
		public string EncryptionStatus
		{
			get { return this.encryptionStatus; }
			set { this.encryptionStatus = value; }
		}

		/// <summary>
		/// This is the IP address of the client (remote
		/// host) which made the request to the server.
		/// </summary>
		[DisplayName("Source")]
		[Basic]
		[Description("This is the IP address of the client (remote host) which made the request to the server.")]
		[ImageName("Computer")]
		public IPAddress SourceIP
		{
			get { return this.sourceIP; }
			set { this.sourceIP = value; }
		}

		[Normalised]
		[DisplayName("Source Host")]
		[ImageName("Computer")]
		[Description("The name of the source computer")]
		public string SourceHost
		{
			get { return this.sourceHost; }
			set { this.sourceHost = value; }
		}

		[Normalised]
		[DisplayName("Delivery Status")]
		[Description("The status of the email")]
		[Basic]
		public string DeliveryStatus
		{
			get { return this.deliveryStatus; }
			set { this.deliveryStatus = value; }
		}

		[Message]
		[DisplayName("Delivery Detail")]
		[ImageName("Message")]
		[Description("Extra Information about the email delivery")]
		public string DeliveryDetail
		{
			get { return this.deliveryDetail; }
			set { this.deliveryDetail = value; }
		}

		[Message]
		[ImageName("Id")]
		[Description("The ID associated with the hit data.")]
		public string ID
		{
			get { return this.id; }
			set { this.id = value; }
		}

		// A long, so message sizes past the 2,147,483,647 limit of an int still fit.
		[ByteSize]
		[Basic]
		[Summable]
		[DisplayName("Size")]
		public long Size
		{
			get { return this.size; }
			set { this.size = value; }
		}

		[Normalised]
		[DisplayName("Service")]
		[ImageName("ProtocolSite")]
		[Description("The protocol service used by the device that generated the traffic message. Common services for traffic messages include ICMP, TCP, and UDP.")]
		public string Service
		{
			get { return this.service; }
			set { this.service = value; }
		}
	}
}
