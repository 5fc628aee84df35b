/*
 * Records one sendmail or postfix delivery entry as an EmailSchema subclass. It holds the message
 * size, class, recipient count and IDs, the sender and recipient relays with their addresses, the
 * delays, mailer and priority, and the DSN, status, reject code, server name and rule set. Each
 * property is a direct get/set over one backing field, with no validation or conversion, so
 * whatever a caller assigns is stored as is. Most fields start at an empty string, zero,
 * TimeSpan.Zero or IPHelper.Blank, but three have no initialiser. The fallback User summary joins
 * the User token with the string form of SenderRelayIP.
 */
using System;
using SyviNia.Common;
using SyviNia.Controls;
using SyviNia.Library;
using System.Net;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Schema for recording data regarding the aggregation of logs of sendmail or postfix mail servers.
	/// </summary>
    [Serializable]
    [DisplayName("Sendmail MTA")]
    [FallbackSummary("User", "A combination of Sender and Sender Relay IP)", new string[] { "[User]", "[SenderRelayIP.ToString]" }, typeof(string), "User")]
    public class SendmailMTASchema : EmailSchema
	{
		// An int, so it holds sizes only up to int.MaxValue (2,147,483,647), while ServUSchema and
		// SnareLotusNotesSchema use long for their Size.
		private int size = 0;
		// Backs the Class property, which, like ServerName, carries the Ignore attribute.
		private int classNum = 0;
		private int nrcpts = 0;
		private string messageID = "";
		private string proto = "";
		private string daemon = "";
		private string senderRelay = "";
		private IPAddress senderRelayIP = IPHelper.Blank;
		// Both delays start at TimeSpan.Zero; according to their descriptions, Delay spans from
		// receipt to the current attempt and XDelay covers just that attempt.
		private TimeSpan delay = TimeSpan.Zero;
		private TimeSpan xDelay = TimeSpan.Zero;
		private string mailer = "";
		private int priority = 0;
		// recipRelay and recipRelayIP have no initialiser, so RecipientRelay and RecipRelayIP
		// return null on a record where they were never set, unlike SenderRelay and SenderRelayIP.
		private string recipRelay;
        private IPAddress recipRelayIP;
		private string dsn = "";
		private string status = "";
		private string statusMessage = "";
        // reject has no initialiser but, as an int, still defaults to 0, which is what RejectCode
        // returns when no code has been assigned.
        private int reject;
        private string serverName = "";
		private string ruleSet = "";

		public SendmailMTASchema()
		{
		}

		public override object Clone()
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		#region "Properties"
        // Carries Summable and ByteSize, and is the only property here with ByteSize; values are
        // stored as given, with no check for negatives.
        [Summable]
        [ByteSize]
        [Description("Size of the message.")]
		public int Size
		{
			get
			{
				return this.size;
			}
			set
			{
				this.size = value;
			}
		}

		[Ignore]
		[ImageName("Version")]
		[Description("Class of the message.")]
		public int Class
		{
			get
			{
				return this.classNum;
			}
			set
			{
				this.classNum = value;
			}
		}

		[DisplayName("Number of Recipients")]
		[ImageName("Version")]
		[Description("Number of envelope recipients for the message.")]
		public int NumRcpts
		{
			get
			{
				return this.nrcpts;
			}
			set
			{
				this.nrcpts = value;
			}
		}

		[Normalised]
		[DisplayName("Message ID")]
		[ImageName("Id")]
		[Description("Message ID of the message.")]
		public string MessageID
		{
			get
			{
				return this.messageID;
			}
			set
			{
				this.messageID = value;
			}
		}

		[Normalised]
		[ImageName("Protocol")]
		[Description("Protocol used to receive the message.")]
		public string Protocol
		{
			get
			{
				return this.proto;
			}
			set
			{
				this.proto = value;
			}
		}

		[Normalised]
		[DisplayName("Daemon Name")]
		[ImageName("Application")]
		[Description("Daemon name from the DaemonPortOptions setting.")]
		public string Daemon
		{
			get
			{
				return this.daemon;
			}
			set
			{
				this.daemon = value;
			}
		}

		[Normalised]
		[DisplayName("Sender Relay")]
		[ImageName("Computer")]
		[Description("Machine name from which the message was received.")]
		public string SenderRelay
		{
			get
			{
				return this.senderRelay;
			}
			set
			{
				this.senderRelay = value;
			}
		}

		[Basic]
		[DisplayName("Sender Relay IP")]
		[ImageName("Computer")]
		[Description("IP address of the sender machine.")]
		public IPAddress SenderRelayIP
		{
			get
			{
				return this.senderRelayIP;
			}
			set
			{
				this.senderRelayIP = value;
			}
		}

		[Summable]
		[ImageName("Hour")]
		[Description("Total delay between the time the message was received and the current delivery attempt.")]
		public TimeSpan Delay
		{
			get
			{
				return this.delay;
			}
			set
			{
				this.delay = value;
			}
		}

		[Summable]
		[DisplayName("X Delay")]
		[ImageName("Hour")]
		[Description("Amount of time needed in the delivery attempt.")]
		public TimeSpan XDelay
		{
			get
			{
				return this.xDelay;
			}
			set
			{
				this.xDelay = value;
			}
		}

		[Normalised]
		[ImageName("Application")]
		[Description("Name of the mailer used to deliver to the recipient.")]
		public string Mailer
		{
			get
			{
				return this.mailer;
			}
			set
			{
				this.mailer = value;
			}
		}

		// Stored as an int with no bounds, starting at 0.
		[Basic]
		[ImageName("Priority")]
		[Description("Initial message priority.")]
		public int Priority
		{
			get
			{
				return this.priority;
			}
			set
			{
				this.priority = value;
			}
		}

		[DisplayName("Recipient Relay")]
		[ImageName("Server")]
		[Description("Name of the host that actually accepted or rejected the recipient.")]
        public string RecipientRelay
		{
			get
			{
                return this.recipRelay;
			}
			set
			{
                this.recipRelay = value;
			}
		}

		// The property name is shortened to RecipRelayIP, while its display name spells out
		// Recipient Relay IP.
		[DisplayName("Recipient Relay IP")]
		[ImageName("Server")]
		[Description("IP address of the host machine.")]
        public IPAddress RecipRelayIP
		{
			get
			{
                return this.recipRelayIP;
			}
			set
			{
                this.recipRelayIP = value;
			}
		}

		// DSN has only the Normalised attribute, so it has no display name, image or description.
		[Normalised]
		public string DSN
		{
			get
			{
				return this.dsn;
			}
			set
			{
				this.dsn = value;
			}
		}

		[Normalised]
		[ImageName("Success")]
		[Description("Status of the message.")]
		public string Status
		{
			get
			{
				return this.status;
			}
			set
			{
				this.status = value;
			}
		}

		[Normalised]
		[DisplayName("Status Message")]
		[ImageName("Message")]
		[Description("Message for the message status.")]
		public string StatusMessage
		{
			get
			{
				return this.statusMessage;
			}
			set
			{
				this.statusMessage = value;
			}
		}

        [DisplayName("Reject Code")]
		[ImageName("Flag")]
        public int RejectCode
        {
            get
            {
                return this.reject;
            }
            set
            {
                this.reject = value;
            }
        }

		// ServerName carries both Normalised and Ignore; Class is the only other property here
		// marked Ignore.
		[Normalised]
		[Ignore]
		[DisplayName("Server Name")]
		[ImageName("Server")]
		[Description("Name of the server.")]
		public string ServerName
		{
			get
			{
				return this.serverName;
			}
			set
			{
				this.serverName = value;
			}
		}

		[Normalised]
		[DisplayName("Rule Set")]
		[ImageName("Rule")]
		public string RuleSet
		{
			get
			{
				return this.ruleSet;
			}
			set
			{
				this.ruleSet = value;
			}
		}
		#endregion
	}
}
