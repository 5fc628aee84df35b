using System;
using System.Net;
using System.Data.OleDb;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// The summary joins three properties by name: Sender, SenderHost and SenderHostName. Renaming
	/// any of them breaks the path that refers to it.
	/// </summary>
	[DisplayName("Kerio Mail Server"), FallbackSummary("User", "Combination of Sender, Source IP, and Sender Host Name", new string[] { "[Sender]", "[SenderHost.ToString]", "[SenderHostName]" }, typeof(string), "User")]
	[Serializable]
	public class KerioMailServerSchema : EmailSchema
	{
		// Service is Normalised, so it is offered for grouping. Its text is stored as the log
		// gives it.
		private string service = "";
		/// <summary>
		/// The protocol service used by the device that generated the traffic message. Common services for traffic messages include ICMP, TCP, and UDP.
		/// </summary>
		[Normalised, DisplayName("Service"), DescriptionAttribute("The protocol service used by the device that generated the traffic message. Common services for traffic messages include ICMP, TCP, and UDP."), ImageName("ProtocolSite")]
		public string Service
		{
			get { return service; }
			set { service = value; }
		}
		// Tagged Message, since each queue ID identifies one message and grouping by it would give
		// one row per delivery.
		private string queueID = "";
		/// <summary>
		/// The unique identifier for the email in the queue
		/// </summary>
		[Message, DisplayName("Queue-ID"), DescriptionAttribute("The unique identifier for the email in the queue"), ImageName("Id")]
		public string QueueID
		{
			get { return queueID; }
			set { queueID = value; }
		}
		private string result = "";
		/// <summary>
		/// The resulting information.
		/// </summary>
		[Normalised, DisplayName("Result"), DescriptionAttribute("The resulting information."), ImageName("Message")]
		public string Result
		{
			get { return result; }
			set { result = value; }
		}
		private string status = "";
		/// <summary>
		/// The status of the email
		/// </summary>
		[Normalised, Basic, DisplayName("Status"), DescriptionAttribute("The status of the email"), ImageName("StatusCode")]
		public string Status
		{
			get { return status; }
			set { status = value; }
		}
		// This defaults to IPHelper.Blank rather than null, so "[SenderHost.ToString]" in the
		// summary always has an address to format.
		private IPAddress senderHost = IPHelper.Blank;
		[Basic, DisplayName("Source"), DescriptionAttribute("The senders IP address."), ImageName("Computer")]
		public IPAddress SenderHost
		{
			get { return senderHost; }
			set { senderHost = value; }
		}
		private string senderHostName = "";
		[Basic, Normalised, DisplayName("Sender-Host Name"), DescriptionAttribute("The senders computer name."), ImageName("Computer")]
		public string SenderHostName
		{
			get { return senderHostName; }
			set { senderHostName = value; }
		}
		// SSL defaults to false, so a delivery whose line doesn't state SSL is reported as without
		// it.
		private bool ssl = false;
		[Basic, DescriptionAttribute("SSL is on or off"), ImageName("Flag")]
		public bool SSL
		{
			get { return ssl; }
			set { ssl = value; }
		}
		// Size is a byte count (ByteSize) that reports may add up (Summable). It is held as long
		// so that totals over many messages don't wrap.
		private long size;
		[Basic, ByteSize, Summable]
		public long Size
		{
			get { return size; }
			set { size = value; }
		}

		public KerioMailServerSchema()
		{
		}

		public override Object Clone() 
		{ 
			throw new NotImplementedException();
		}

		// Clear resets the listed fields to the same defaults the field initialisers use, so a
		// record can be reused for the next line. Only the fields assigned here are reset.
		// The EmailSchema members keep their values.
		public void Clear()
		{
			Service = "";
			QueueID = "";
			Result = "";
			Status = "";
			SenderHost = IPHelper.Blank;
			SenderHostName = "";
			SSL = false;
			Size = 0;
		}
	}
}
