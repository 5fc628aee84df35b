/*
 * Holds one NetAsq network traffic record on top of NetworkSchema. It adds the common NetAsq
 * fields, interface and port names, resolved host names, two protocol strings, a type string, and
 * the ICMP type and code. Unlike the alarm, mail, server and web schemas, it declares no endpoint
 * fields of its own and no Clone override. Each property reads or writes one field and validates
 * or derives nothing, so the values are independent and can be set in any order. The class's
 * FallbackSummary attribute pairs the source address path [SourceIPPort.Address.ToString] with
 * [SourceName], the resolved source host name.
 */
using System;
using System.Xml.Serialization;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable]
    [FallbackSummaryAttribute("Source Computer", "Contains Source IP and Source Host", new string[]{"[SourceIPPort.Address.ToString]", "[SourceName]"}, typeof(string), "Computer")]
    [DisplayNameAttribute("NetAsq Network Traffic")]
    public class NetAsqNetworkSchema : NetworkSchema, INetAsqCommon
    {
        // TimeSpan.Zero is the default, so a record with no duration adds nothing to a total.
        private TimeSpan duration = TimeSpan.Zero;
        private int priority = 0;
        private int ruleID = 0;
        // Byte counts are long, so a total above int's 2,147,483,647 bytes still fits.
        private long bytesSent = 0;
        private long bytesReceived = 0;
        // The string fields start empty rather than null, so each getter returns a non-null string
        // until a setter stores null.
        private string action = "";
        private string sourceInterface = "";
        private string destinationInterface = "";
        private string sourcePortName = "";
        private string destinationPortName = "";
        // SourceName and DestinationName hold host names as text, kept apart from any address.
        // Nothing in this class resolves or refreshes them.
        private string sourceName = "";
        private string destinationName = "";
        private string protocol = "";
        private string ipProtocol = "";
        private string type = "";
        // The ICMP standard puts type and code in one byte each, from 0 to 255. These int fields
        // accept any value without a check. Because 0 is itself a valid ICMP type, a record whose
        // setter never ran reads the same as one that carried type 0.
        private int icmpType = 0;
        private int icmpCode = 0;

        // Adds nothing beyond the field initializers, so every property starts at its zero or
        // empty default.
        public NetAsqNetworkSchema() { }

        #region Properties

        // Carries only the Basic and Summable flags. It has no display name, image or description.
        [BasicAttribute]
        [SummableAttribute]
        public TimeSpan Duration
        {
            get { return this.duration; }
            set { this.duration = value; }
        }

        [BasicAttribute]
        [ImageNameAttribute("Priority")]
        [DescriptionAttribute("The priority level of the email.")]
        public int Priority
        {
            get { return this.priority; }
            set { this.priority = value; }
        }

        [BasicAttribute]
        [DisplayNameAttribute("Rule ID")]
        [ImageNameAttribute("Rule")]
        [DescriptionAttribute("The identifer for the rule that was triggered.")]
        public int RuleID
        {
            get { return this.ruleID; }
            set { this.ruleID = value; }
        }

        [BasicAttribute]
        [DisplayNameAttribute("Bytes Sent")]
        [ByteSize]
        [SummableAttribute()]
        public long BytesSent
        {
            get { return this.bytesSent; }
            set { this.bytesSent = value; }
        }

        [BasicAttribute]
        [DisplayNameAttribute("Bytes Received")]
        [ByteSize]
        [SummableAttribute()]
        public long BytesReceived
        {
            get { return this.bytesReceived; }
            set { this.bytesReceived = value; }
        }

        [BasicAttribute]
        [NormalisedAttribute]
        [ImageNameAttribute("Action")]
        [DescriptionAttribute("Actions taken by the device.")]
        public string Action
        {
            get { return this.action; }
            set { this.action = value; }
        }

        // The interface and port-name properties carry Normalised without Basic. Action,
        // SourceName, DestinationName, Protocol, IpProtocol and Type carry both.
        [NormalisedAttribute]
        [DisplayNameAttribute("Source Interface")]
        [ImageNameAttribute("NetworkCard")]
        [DescriptionAttribute("The soure interface used.")]
        public string SourceInterface
        {
            get { return this.sourceInterface; }
            set { this.sourceInterface = value; }
        }

        [NormalisedAttribute]
        [DisplayNameAttribute("Destination Interface")]
        [ImageNameAttribute("NetworkCard")]
        [DescriptionAttribute("The destination interface used.")]
        public string DestinationInterface
        {
            get { return this.destinationInterface; }
            set { this.destinationInterface = value; }
        }

        [NormalisedAttribute]
        [DisplayNameAttribute("Source Port Name")]
        [ImageNameAttribute("Port")]
        [DescriptionAttribute("The name of the source port used.")]
        public string SourcePortName
        {
            get { return this.sourcePortName; }
            set { this.sourcePortName = value; }
        }

        [NormalisedAttribute]
        [DisplayNameAttribute("Destination Port Name")]
        [ImageNameAttribute("Port")]
        [DescriptionAttribute("The name of the destination port used.")]
        public string DestinationPortName
        {
            get { return this.destinationPortName; }
            set { this.destinationPortName = value; }
        }

        // SourceName is one of the two paths in the class's FallbackSummary attribute, so its text
        // appears next to the source address there.
        [BasicAttribute]
        [NormalisedAttribute]
        [DisplayNameAttribute("Source Name")]
        [ImageNameAttribute("Computer")]
        [DescriptionAttribute("The resolved name of the source computer.")]
        public string SourceName
        {
            get { return this.sourceName; }
            set { this.sourceName = value; }
        }

        [BasicAttribute]
        [NormalisedAttribute]
        [DisplayNameAttribute("Destination Name")]
        [ImageNameAttribute("Computer")]
        [DescriptionAttribute("The resolved name of the destination computer.")]
        public string DestinationName
        {
            get { return this.destinationName; }
            set { this.destinationName = value; }
        }

        /// <summary>
        /// The protocol used
        /// </summary>
        [BasicAttribute]
        [NormalisedAttribute]
        [ImageNameAttribute("Protocol")]
        [DescriptionAttribute("The protocol the traffic was logged on")]
        public string Protocol
        {
            // Protocol and IpProtocol are unrelated strings, so setting one never updates the
            // other.
            get { return this.protocol; }
            set { this.protocol = value; }
        }

        /// <summary>
        /// The IP protocol used for the request
        /// </summary>
        [BasicAttribute]
        [NormalisedAttribute]
        [DisplayNameAttribute("IP Protocol")]
        [ImageNameAttribute("ProtocolSite")]
        [DescriptionAttribute("The IP protocol used.")]
        public string IpProtocol
        {
            get { return this.ipProtocol; }
            set { this.ipProtocol = value; }
        }

        /// <summary>
        /// The type of communication that occured.
        /// </summary>
        [BasicAttribute]
        [NormalisedAttribute]
        [DisplayNameAttribute("Type")]
        [ImageNameAttribute("Event")]
        [DescriptionAttribute("The type of request.")]
        public string Type
        {
            // Type is free text, stored as given and not restricted to any set of values.
            get { return this.type; }
            set { this.type = value; }
        }

        [BasicAttribute]
        [DisplayNameAttribute("ICMP Type")]
        [ImageNameAttribute("ProtocolSite")]
        [DescriptionAttribute("ICMP type of the ICMP traffic.")]
        public int IcmpType
        {
            // Stored unchanged. For example, 8 stays 8, and so does 300, which is out of the
            // one-byte range.
            get { return this.icmpType; }
            set { this.icmpType = value; }
        }

        [BasicAttribute]
        [DisplayNameAttribute("ICMP Code")]
        [ImageNameAttribute("ProtocolSite")]
        [DescriptionAttribute("ICMP code of the ICMP traffic.")]
        public int IcmpCode
        {
            // The code is stored separately from IcmpType. Nothing checks that a code fits its
            // type.
            get { return this.icmpCode; }
            set { this.icmpCode = value; }
        }
        #endregion
    }
}
