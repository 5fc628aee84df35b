/*
 * Holds one NetAsq server record on MessageSchema. It has the shared NetAsq fields plus an error
 * number, a user name, a session number and a separate source address. Each property only reads or
 * writes its field, with no checks or derived values, so the setters work in any order. Address
 * and SourceIPPort are separate, so setting one does not change the other. Code that wants them to
 * agree must set both. The class's FallbackSummary attribute names [User] and
 * [SourceIPPort.Address.ToString], so it takes the address from SourceIPPort, not from Address.
 */
using System;
using System.Xml.Serialization;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable]
    [DisplayNameAttribute("NetAsq Server")]
    [FallbackSummaryAttribute("User", "Contains Users and Source IP", new string[]{"[User]", "[SourceIPPort.Address.ToString]"}, typeof(string), "User")]    
    public class NetAsqServerSchema : MessageSchema, INetAsqCommon 
    {
        // TimeSpan.Zero is the start value, so a record with no duration adds nothing to a total.
        private TimeSpan duration = TimeSpan.Zero;
        private int priority = 0;
        private int ruleID = 0;
        // Long counters hold byte totals beyond int's 2,147,483,647.
        private long bytesSent = 0;
        private long bytesReceived = 0;
        // Each instance gets its own endpoint objects, starting at port 0 with IPHelper.Blank.
        private IPEndPoint source = new IPEndPoint(IPHelper.Blank, 0);
        private IPEndPoint destination = new IPEndPoint(IPHelper.Blank, 0);
        private string action = "";
        // Error starts at 0. The setter stores any int, negative ones included.
        private int error = 0;
        // User starts empty, so the [User] summary path gives an empty string until a name is set.
        private string user = "";
        private int sessionID = 0;
        // Starts from IPHelper.Blank, the same start address the endpoints get. It is stored apart
        // from them and is not kept in step with SourceIPPort.
        private IPAddress address = IPHelper.Blank;

        public NetAsqServerSchema() { }

        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #region Properties

        [BasicAttribute]
        [SummableAttribute]
        public TimeSpan Duration
        {
            get { return this.duration; }
            set { this.duration = value; }
        }

        /// <summary>
        /// The priority level of the email
        /// </summary>
        [BasicAttribute]
        [ImageNameAttribute("Priority")]
        [DescriptionAttribute("The priority level of the email.")]
        public int Priority
        {
            get { return this.priority; }
            set { this.priority = value; }
        }

        /// <summary>
        /// The identifier to the rule that was triggered
        /// </summary>
        [BasicAttribute]
        [DisplayNameAttribute("Rule ID")]
        [ImageNameAttribute("Rule")]
        [DescriptionAttribute("The identifer for the rule that was triggered.")]
        public int RuleID
        {
            get { return this.ruleID; }
            set { this.ruleID = value; }
        }

        /// <summary>
        /// The amount of bytes sent to the device
        /// </summary>
        [BasicAttribute]
        [DisplayNameAttribute("Bytes Sent")]
        [ByteSize]
        [SummableAttribute()]
        public long BytesSent
        {
            get { return this.bytesSent; }
            set { this.bytesSent = value; }
        }

        /// <summary>
        /// The amount of bytes received by the device.
        /// </summary>
        [BasicAttribute]
        [DisplayNameAttribute("Bytes Received")]
        [ByteSize]
        [SummableAttribute()]
        public long BytesReceived
        {
            get { return this.bytesReceived; }
            set { this.bytesReceived = value; }
        }

        /// <summary>
        /// The source IP and port
        /// </summary>
        [BasicAttribute]
        [DisplayNameAttribute("Source")]
        [ImageNameAttribute("Computer")]
        [DescriptionAttribute("The source IP and Port.")]
        public IPEndPoint SourceIPPort
        {
            // Returns the stored endpoint itself, not a copy. Setting its Address changes what the
            // summary path reads, but the separate Address property stays as it was.
            get { return this.source; }
            set { this.source = value; }
        }

        /// <summary>
        /// The destination IP and port
        /// </summary>
        [BasicAttribute]
        [DisplayNameAttribute("Destination")]
        [ImageNameAttribute("Computer")]
        [DescriptionAttribute("The destination IP and Port.")]
        public IPEndPoint DestinationIPPort
        {
            get { return this.destination; }
            set { this.destination = value; }
        }

        /// <summary>
        /// The action taken by the device 
        /// </summary>
        [BasicAttribute]
        [NormalisedAttribute]
        [ImageNameAttribute("Action")]
        [DescriptionAttribute("Actions taken by the device.")]
        public string Action
        {
            get { return this.action; }
            set { this.action = value; }
        }

        /// <summary>
        /// The error code for a particular entry.
        /// </summary>
        [BasicAttribute]
        [DisplayNameAttribute("Error")]
        [ImageNameAttribute("Error")]
        [DescriptionAttribute("The value representing the error that occurred.")]
        public int Error
        {
            // Returns the last value set. Nothing maps the number to a message.
            get { return this.error; }
            set { this.error = value; }
        }

        /// <summary>
        /// The username of the user attempting to gain access.
        /// </summary>
        [BasicAttribute]
        [NormalisedAttribute]
        [DisplayNameAttribute("Username")]
        [ImageNameAttribute("User")]
        [DescriptionAttribute("The username as recorded in the log file")]
        public string User
        {
            // Returns the user name exactly as it was set, with no trimming or case change in this
            // class.
            get { return this.user; }
            set { this.user = value; }
        }

        // Address carries IgnoreAttribute instead of BasicAttribute, and it is the only property
        // here marked that way.
        [IgnoreAttribute]
        [DisplayNameAttribute("Source Address")]
        [ImageNameAttribute("Computer")]
        [DescriptionAttribute("The source IP")]
        public IPAddress Address
        {
            get { return this.address; }
            set { this.address = value; }
        }

        /// <summary>
        /// ID of the logged session
        /// </summary>
        [MessageAttribute]
        [DisplayNameAttribute("Session ID")]
        [ImageNameAttribute("Id")]
        [DescriptionAttribute("The unique identifer for the session.")]
        public int SessionID
        {
            // SessionID carries MessageAttribute rather than BasicAttribute. Its default of 0 is
            // also a possible real value, so a session ID that was never set looks the same as
            // session 0.
            get { return this.sessionID; }
            set { this.sessionID = value; }
        }
        #endregion
    }
}
