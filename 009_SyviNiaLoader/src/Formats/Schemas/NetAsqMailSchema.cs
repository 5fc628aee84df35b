/*
 * Holds one NetAsq mail record on top of EmailSchema. It has the NetAsq fields shared with the
 * alarm, server and web schemas, plus a numeric spam level and the name of a detected virus. The
 * properties are plain field reads and writes with no checks, so they can be set in any order. Any
 * value is stored as given, including null for the reference types. The class-level
 * FallbackSummary attribute lists two paths. [Sender] names a property, and
 * [SourceIPPort.Address.ToString] is a chain through SourceIPPort to the ToString of its address.
 */
using System;
using System.Xml.Serialization;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable]
    [FallbackSummaryAttribute("User", "Combination of Sender and Source IP", new string[]{"[Sender]", "[SourceIPPort.Address.ToString]"}, typeof(string), "User")]
    [DisplayNameAttribute("NetAsq Mail")]
    public class NetAsqMailSchema : EmailSchema, INetAsqCommon
    {
        // Starts at zero length, so a record whose duration is never set adds nothing when
        // durations are totalled.
        private TimeSpan duration = TimeSpan.Zero;
        private int priority = 0;
        private int ruleID = 0;
        // Both byte counters are long, so a total can pass int's limit of 2,147,483,647 bytes.
        private long bytesSent = 0;
        private long bytesReceived = 0;
        // Each instance builds its own endpoint, starting at port 0 with IPHelper.Blank. The
        // Address of this object is what the [SourceIPPort.Address.ToString] path in the class
        // attribute points at.
        private IPEndPoint source = new IPEndPoint(IPHelper.Blank, 0);
        private IPEndPoint destination = new IPEndPoint(IPHelper.Blank, 0);
        private string action = "";
        // SpamLevel starts at 0 and has no range limit. Any int, including a negative one, is
        // stored unchanged.
        private int spamLevel = 0;
        // Virus starts empty. It holds one name as a string, with no list or count.
        private string virus = "";

        public NetAsqMailSchema() { }

        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #region Properties

        // This Duration adds an Hour image name, which the alarm schema's Duration does not have.
        [BasicAttribute]
        [ImageNameAttribute("Hour")]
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
            // Returns the stored endpoint object itself. Changing its Address or Port through it
            // changes this record, and with it the source address reached by the summary path.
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
        /// The Spam level 
        /// </summary>
        [BasicAttribute]
        [DisplayNameAttribute("Spam Level")]
        [ImageNameAttribute("IDP")]
        [DescriptionAttribute("The likelyhood of this email being spam.")]
        public int SpamLevel
        {
            // Returns the last value set, or 0 if the setter was never called.
            get { return this.spamLevel; }
            set { this.spamLevel = value; }
        }

        /// <summary>
        /// The viral infection
        /// </summary>
        [BasicAttribute]
        [NormalisedAttribute]
        [ImageNameAttribute("Infection")]
        [DescriptionAttribute("The virus that was detected.")]
        public string Virus
        {
            // Returns the stored string as given. An empty result means no virus name was ever
            // set.
            get { return this.virus; }
            set { this.virus = value; }
        }
        #endregion
    }
}
