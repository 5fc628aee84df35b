/*
 * Holds one parsed NetAsq alarm record as a set of typed fields, each exposed by a property whose
 * getter and setter only read or replace that field. The class and each property carry attributes
 * such as display names, image names, descriptions and Basic, Summable or Normalised flags; the
 * class itself reads none of them. Every field starts at a zero, empty or blank value, so a new
 * instance is complete before any setter runs. No setter checks or derives anything, so they can
 * be called in any order. It derives from MessageSchema and implements INetAsqCommon, and has the
 * Duration, Priority, RuleID, byte count and Action members that the other NetAsq schemas here
 * also declare.
 */
using System;
using System.Xml.Serialization;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable]
    [DisplayNameAttribute("NetAsq Alarm")]
    public class NetAsqAlarmSchema : MessageSchema, INetAsqCommon
    {
        /// <summary>
        /// TimeSpan is a value type, so Duration can never be null. TimeSpan.Zero adds nothing to a
        /// sum: a 00:01:30 duration plus a default record stays 00:01:30.
        /// </summary>
        private TimeSpan duration = TimeSpan.Zero;
        private int priority = 0;
        private int ruleID = 0;
        /// <summary>
        /// Byte counts are long, not int. An int stops at 2,147,483,647, about 2 GiB, and a long
        /// goes past 9.2 quintillion.
        /// </summary>
        private long bytesSent = 0;
        private long bytesReceived = 0;
        /// <summary>
        /// Each instance builds its own IPEndPoint here, so no two schemas start out sharing one
        /// endpoint object. The endpoint starts at port 0 with the address IPHelper.Blank.
        /// </summary>
        private IPEndPoint source = new IPEndPoint(IPHelper.Blank, 0);
        private IPEndPoint destination = new IPEndPoint(IPHelper.Blank, 0);
        /// <summary>
        /// The string fields start empty rather than null, so a getter returns a non-null string
        /// until a setter stores null. The setters accept null without a check.
        /// </summary>
        private string action = "";
        private string sourceInterface = "";
        private string destinationInterface = "";
        private string ipProtocol = "";
        private string protocol = "";
        private string sourcePortName = "";
        private string destinationPortName = "";

        /// <summary>
        /// Adds nothing to the field initializers. Values change only through the property setters.
        /// </summary>
        public NetAsqAlarmSchema() { }

        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #region Properties

        /// <summary>
        /// Duration carries only the Basic and Summable flags. It has no display name, image or
        /// description attached, unlike most properties here.
        /// </summary>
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
            // The getter hands back the stored IPEndPoint itself, not a copy. IPEndPoint's Address
            // and Port are settable, so changing them through the returned object changes this
            // record.
            get { return this.source; }
            // The reference is stored as given, with no null check. A caller that keeps the object
            // it passed in still shares it with this record.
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
        /// The source interface from which the request originated
        /// </summary>
        [NormalisedAttribute]
        [DisplayNameAttribute("Source Interface")]
        [ImageNameAttribute("NetworkCard")]
        [DescriptionAttribute("The soure interface used.")]
        public string SourceInterface
        {
            // SourceInterface and DestinationInterface carry Normalised without Basic, as do the
            // two port names. Action, IpProtocol and Protocol carry both.
            get { return this.sourceInterface; }
            set { this.sourceInterface = value; }
        }

        /// <summary>
        /// The destination interface
        /// </summary>
        [NormalisedAttribute]
        [DisplayNameAttribute("Destination Interface")]
        [ImageNameAttribute("NetworkCard")]
        [DescriptionAttribute("The destination interface used.")]
        public string DestinationInterface
        {
            get { return this.destinationInterface; }
            set { this.destinationInterface = value; }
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
            // IpProtocol and Protocol are separate strings with no link between them, so setting
            // one leaves the other unchanged.
            get { return this.ipProtocol; }
            set { this.ipProtocol = value; }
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
            get { return this.protocol; }
            set { this.protocol = value; }
        }

        /// <summary>
        /// The source port name
        /// </summary>
        [NormalisedAttribute]
        [DisplayNameAttribute("Source Port Name")]
        [ImageNameAttribute("Port")]
        [DescriptionAttribute("The name of the source port.")]
        public string SourcePortName
        {
            // Port names are kept apart from the numeric ports inside SourceIPPort and
            // DestinationIPPort. Nothing here keeps a name and its number in step.
            get { return this.sourcePortName; }
            set { this.sourcePortName = value; }
        }

        /// <summary>
        /// The destination port name
        /// </summary>
        [NormalisedAttribute]
        [DisplayNameAttribute("Destination Port Name")]
        [ImageNameAttribute("Port")]
        [DescriptionAttribute("The name of the destination port.")]
        public string DestinationPortName
        {
            get { return this.destinationPortName; }
            set { this.destinationPortName = value; }
        }
        #endregion
    }
}
