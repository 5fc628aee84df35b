namespace SyviNia.Loader.Formats.Schemas {
    using System;
    using System.Net;

    using SyviNia.Common;
    using SyviNia.Library;

    /// <summary>
    /// Defaults are zero, empty strings, TimeSpan.Zero and IPHelper.Blank, so any field a syslog
    /// line lacks still has a usable value.
    /// </summary>
    [Serializable]
    [DisplayName("Clearswift Email Appliance Syslog-ng")]
    public class ClearswiftEmailSyslogNGSchema : EmailSchema {
        /// <summary>
        /// An int, so a message size above int.MaxValue (about 2 GB) cannot be held here, unlike
        /// the long Size in the MAILSweeper schema.
        /// </summary>
        private int size;
        private int classNum;
        private int nrcpts;
        private int priority;
        private int reject;

        private String messageID = "";
        private String proto = "";
        private String daemon = "";
        private String senderRelay = "";
        private IPAddress senderRelayIP = IPHelper.Blank;
        /// <summary>
        /// Both delays start at TimeSpan.Zero, so summing them over records without a delay adds
        /// nothing.
        /// </summary>
        private TimeSpan delay = TimeSpan.Zero;
        private TimeSpan xDelay = TimeSpan.Zero;
        private String mailer = "";
        private String recipRelay = "";
        private IPAddress recipRelayIP = IPHelper.Blank;
        private String dsn = "";
        private String status = "";
        private String statusMessage = "";
        private String ruleSet = "";

        public ClearswiftEmailSyslogNGSchema() {
        }

        /// <summary>
        /// Create a copy of the object
        /// </summary>
        /// <returns></returns>
        public override object Clone() {
            // Cloning a record of this format throws instead of returning a copy.
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Size of the message.
        /// </summary>
        [Summable, Basic, ByteSize,
        Description("Size of the message.")]
        public int Size {
            get { return size; }
            set { size = value; }
        }

        /// <summary>
        /// Class of the message.
        /// </summary>
        [Ignore, ImageName("Version"),
        Description("Class of the message.")]
        public int Class {
            // Ignore keeps this out of reports; the backing field is classNum because "class" is a
            // C# keyword.
            get { return classNum; }
            set { classNum = value; }
        }

        /// <summary>
        /// Number of envelope recipients for the message. 
        /// </summary>
        [DisplayName("Number of Recipients"), ImageName("Version"),
        Description("Number of envelope recipients for the message.")]
        public int NumRcpts {
            get { return nrcpts; }
            set { nrcpts = value; }
        }

        /// <summary>
        /// Unique message ID of the message. 
        /// </summary>
        [Message, Normalised, DisplayName("Message ID"), ImageName("Id"),
        Description("Unique message ID of the message.")]
        public String MessageID {
            get { return messageID; }
            set { messageID = value; }
        }

        /// <summary>
        /// Protocol used to receive the message.
        /// </summary>
        [Basic, Normalised, ImageName("Protocol"),
        Description("Protocol used to receive the message.")]
        public String Protocol {
            get { return proto; }
            set { proto = value; }
        }

        /// <summary>
        /// Daemon name from the DaemonPortOptions setting.
        /// </summary>
        [Normalised, DisplayName("Daemon Name"), ImageName("Application"),
        Description("Daemon name from the DaemonPortOptions setting.")]
        public String Daemon {
            get { return daemon; }
            set { daemon = value; }
        }

        /// <summary>
        /// Machine name from which the message was received.
        /// </summary>
        [Basic, Normalised, DisplayName("Source Relay"), ImageName("Computer"),
        Description("Machine name from which the message was received.")]
        public String SenderRelay {
            get { return senderRelay; }
            set { senderRelay = value; }
        }

        /// <summary>
        /// IP address of the sender machine.
        /// </summary>
        [Basic, DisplayName("Source"), ImageName("Computer"),
        Description("IP address of the sender machine.")]
        public IPAddress SenderRelayIP {
            get { return senderRelayIP; }
            set { senderRelayIP = value; }
        }

        /// <summary>
        /// Total delay between the time the message was received and the current delivery attempt.
        /// </summary>
        [Summable,
        Description("Total delay between the time the message was received and the current delivery attempt.")]
        public TimeSpan Delay {
            // Summable means reports add delays across records; for example, delays of 2 s and 3 s
            // report as 5 s.
            get { return delay; }
            set { delay = value; }
        }

        /// <summary>
        /// Amount of time needed in the delivery attempt.
        /// </summary>
        [Summable, DisplayName("X Delay"),
        Description("Amount of time needed in the delivery attempt.")]
        public TimeSpan XDelay {
            get { return xDelay; }
            set { xDelay = value; }
        }

        /// <summary>
        /// Name of the mailer used to deliver to the recipient.
        /// </summary>
        [Normalised, ImageName("Application"),
        Description("Name of the mailer used to deliver to the recipient.")]
        public String Mailer {
            get { return mailer; }
            set { mailer = value; }
        }

        /// <summary>
        /// Initial message priority.
        /// </summary>
        [Basic, ImageName("Priority"),
        Description("Initial message priority.")]
        public int Priority {
            get { return priority; }
            set { priority = value; }
        }

        /// <summary>
        /// Name of the host that actually accepted or rejected the recipient.
        /// </summary>
        [Basic, DisplayName("Destination Relay"), ImageName("Computer"),
        Description("Name of the host that actually accepted or rejected the recipient.")]
        public String RecipientRelay {
            get { return recipRelay; }
            set { recipRelay = value; }
        }

        /// <summary>
        /// IP address of the recipient machine.
        /// </summary>
        [Basic, DisplayName("Destination Relay IP"), ImageName("Computer"),
        Description("IP address of the recipient machine.")]
        public IPAddress RecipRelayIP {
            // Starts as IPHelper.Blank, as does the sender relay address, so neither reads as null
            // before it is set.
            get { return recipRelayIP; }
            set { recipRelayIP = value; }
        }

        /// <summary>
        /// Domain Name Server used
        /// </summary>
        [Normalised, ImageName("Server"),
        Description("Domain Name Server used")]
        public String DSN {
            get { return dsn; }
            set { dsn = value; }
        }

        /// <summary>
        /// Status of the message.
        /// </summary>
        [Basic, Normalised, ImageName("StatusCode"),
        Description("Status of the message.")]
        public String Status {
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// Message for the message status.
        /// </summary>
        [Normalised, DisplayName("Status Message"), ImageName("StatusCode"),
        Description("Message for the message status.")]
        public String StatusMessage {
            get { return statusMessage; }
            set { statusMessage = value; }
        }

        /// <summary>
        /// The rule that the email triggered.
        /// </summary>
        [Basic, Normalised, DisplayName("Rule Set"), ImageName("Rule"),
        Description("The rule that the email triggered.")]
        public String RuleSet {
            get { return ruleSet; }
            set { ruleSet = value; }
        }

        /// <summary>
        /// The code referring to the rejection reason.
        /// </summary>
        [Basic, DisplayName("Reject Code"), ImageName("IDP"),
        Description("The code referring to the rejection reason.")]
        public int RejectCode {
            // Zero is the default for records that carry no reject code.
            get { return reject; }
            set { reject = value; }
        }
    }
}
