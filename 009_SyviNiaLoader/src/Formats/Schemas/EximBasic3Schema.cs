/*
 * Holds one parsed record of the Exim v3.0 log layout on top of the shared EmailSchema values,
 * adding spam-scan results (action, score, required score, scan duration) plus the message ID and
 * the sending host's name and address. Clone builds a new instance, lets the Clone(schema)
 * overload handle the inherited part first, then copies this class's values over it. FillEmpty
 * resets both the inherited date, offset, sender, recipient and subject and every field declared
 * here, so one instance can be blanked and refilled between records.
 */
using System;
using System.Net;
using System.Web;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	#region Schema

	[Serializable]
	[DisplayName("Exim v3.0 Log Format")]
	public class EximBasic3Schema : EmailSchema, ICloneable
	{
		private float score = 0;
		private float requiredScore = 0;

		public EximBasic3Schema()
		{
		}

		#region Override methods

		public override object Clone()
		{
			EximBasic3Schema schema = new EximBasic3Schema();

			Clone(schema);

			// These assignments run after Clone(schema), so for these members the values set here
			// are what the clone ends up with; HostIP is copied by reference, so source and clone
			// share one IPAddress object.
			schema.Action = this.Action;
			schema.Score = this.Score;
			schema.RequiredScore = this.RequiredScore;
			schema.ScannedTime = this.ScannedTime;
			schema.MessageID = this.MessageID;
			schema.HostName = this.HostName;
			schema.HostIP = this.HostIP;
			
			return schema;
		}

		/// <summary>
		/// Fills the empty.
		/// </summary>
		public void FillEmpty()
		{
			this.DateTime = DateTime.MinValue;
			this.TimeOffset = TimeSpan.Zero;
			
			this.Sender = string.Empty;
			this.Recipient = string.Empty;
			this.Subject = string.Empty;

			this.action = string.Empty;
			this.score = 0;
			this.requiredScore = 0;
			this.scannedTime = TimeSpan.Zero;
			this.messageID = string.Empty;
			this.hostName = string.Empty;
			this.hostIP = IPAddress.Any;
		}

		#endregion

		#region Overrior Properties
		private string action = "";
		[Basic]
		[Normalised]
		[ImageName("Action")]
		[Description("Actions taken by the device.")]
		public string Action
		{
			get { return action; }
			set { action = value; }
		}

		[Basic]
		[DisplayName("Spam (Message Score)")]
		[ImageName("Version")]
		[Description("The calculated chance that the given message is spam mail")]
		public float Score
		{
			get { return score; }
			set { score = value; }
		}

		[DisplayName("Spam (Required Score)")]
		[ImageName("Version")]
		[Description("The required score for a message to be classified as spam mail")]
		public float RequiredScore
		{
			get { return requiredScore; }
			set { requiredScore = value; }
		}

		/// <summary>
		/// TimeSpan.Zero is both the starting value and the value FillEmpty sets, so a record with
		/// no recorded scan time looks the same either way.
		/// </summary>
		private TimeSpan scannedTime = TimeSpan.Zero;
		
        [Summable]
		[DisplayName("Scanning Duration")]
		public TimeSpan ScannedTime
		{
			get { return scannedTime; }
			set { scannedTime = value; }
		}

		private string messageID = "";
		[Ignore]
		[Normalised]
		[DisplayName("Message ID")]
		[ImageName("Id")]
		public string MessageID
		{
			get { return messageID; }
			set { messageID = value; }
		}

		private string hostName = "";
		[Normalised]
		[DisplayName("Host Name")]
		[ImageName("Server")]
		[Description("The recorded host name of the sending server. Misconfigured hosts (and mail forgers) sometimes put an IP address in this entry. Only the Host IP can be relied on")]
		public string HostName
		{
			get { return hostName; }
			set { hostName = value; }
		}

		private IPAddress hostIP = IPHelper.Blank;
		[DisplayName("Host Address")]
		[ImageName("Server")]
		[Description("The recorded IP of the sending server. This is a more reliable field than Host Name.")]
		public IPAddress HostIP
		{
			get { return hostIP; }
			set { hostIP = value; }
		}

		#endregion
	}

	#endregion
}
