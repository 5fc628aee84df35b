/*
 * Holds one Lucent firewall record as a flat set of typed values layered on NetworkSchema. Names,
 * zones, interfaces and actions are text; protocol, rule and traffic counters are ints; session
 * duration is a TimeSpan. Each property is a plain get/set over its own backing field with no
 * checks, so any value the loader parses is stored exactly as given. The attributes on each
 * property carry a display name, image name, description and markers such as Normalised, Basic,
 * Summable, ByteSize and Ignore; the class itself does not act on any of them.
 */
using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable]
    [DisplayName("Lucent")]
    public class LucentSchema : NetworkSchema
    {
        /// <summary>
        /// String fields start as empty text rather than null, so a record whose line lacks a field
        /// still returns "" from its property.
        /// </summary>
        private String origin = "";
        private String firewall = "";
        /// <summary>
        /// Numeric fields start at zero, so a zero protocol or rule number reads the same as one
        /// that was never set.
        /// </summary>
        private int ipProtocol = 0;
        private String group = "";
        private String zone = "";
        private String direction = "";
        private int ruleNum = 0;
        private String action = "";
        /// <summary>
        /// Property names differ from field names, for example ReceiveInterface over recvIntf. With
        /// [Serializable], runtime serialization records field names, so renaming a field changes
        /// stored data, while renaming a property changes what reflection sees.
        /// </summary>
        private String recvIntf = "";
        private String sendIntf = "";
        private String alrCode = "";
        private String recvVlanId = "";
        private String sendVlanId = "";
        /// <summary>
        /// Packet and byte counters are 32-bit ints, so each holds at most 2,147,483,647. A flow of
        /// 3,000,000,000 bytes cannot be stored here, unlike the Int64 sizes in the email schemas.
        /// </summary>
        private int fwdPacket = 0;
        private int revPacket = 0;
        private int fwdBytes = 0;
        private int revBytes = 0;
        /// <summary>
        /// Starts as a zero-length duration, equal to TimeSpan.Zero.
        /// </summary>
        private TimeSpan elpsdTime = new TimeSpan(0, 0, 0);
        private String toReason = "";
        private String actAbbrev = "";
        private int fwdInvSeg = 0;
        private int revInvSeg = 0;

        public LucentSchema() { }

        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Origin, AlrCode, ActionAbbreviation and both invalid-segment counts carry [Ignore]
        /// beside their other attributes. Their getters and setters behave exactly like every other
        /// property's.
        /// </summary>
        [Normalised]
        [Ignore]
        [ImageName("Computer")]
        [Description("The source of the original request.")]
        public String Origin
        {
            get { return origin; }
            set { origin = value; }
        }

        [Normalised]
        [ImageName("Server")]
        [Description("Name of the firewall.")]
        public String Firewall
        {
            get { return firewall; }
            set { firewall = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("Management")]
        [Description("Permissions are set for this group.")]
        public String Group
        {
            get { return group; }
            set { group = value; }
        }

        [Normalised]
        [ImageName("Network")]
        [Description("Name of the zone.")]
        public String Zone
        {
            get { return zone; }
            set { zone = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("Direction")]
        [Description("Direction that the data has been sent.")]
        public String Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        /// <summary>
        /// Unlike the text properties around it, IPProtocol is stored as a number and has no
        /// [Normalised] marker.
        /// </summary>
        [Basic]
        [DisplayName("IP Protocol")]
        [ImageName("ProtocolSite")]
        [Description("IP protocol number.")]
        public int IPProtocol
        {
            get { return ipProtocol; }
            set { ipProtocol = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("Action")]
        [Description("Action that has been performed.")]
        public String Action
        {
            get { return action; }
            set { action = value; }
        }

        [Normalised]
        [DisplayName("Receive Interface")]
        [ImageName("NetworkCard")]
        [Description("The interface used to receive the data.")]
        public String ReceiveInterface
        {
            get { return recvIntf; }
            set { recvIntf = value; }
        }

        [Normalised]
        [DisplayName("Send Interface")]
        [ImageName("NetworkCard")]
        [Description("The interface used to send the data.")]
        public String SendInterface
        {
            get { return sendIntf; }
            set { sendIntf = value; }
        }

        [Normalised]
        [Ignore]
        [ImageName("Id")]
        [Description("Acoustic Log Report Code")]
        public String AlrCode
        {
            get { return alrCode; }
            set { alrCode = value; }
        }

        /// <summary>
        /// Stored as an int, so a rule identifier that is not purely numeric cannot be kept here.
        /// </summary>
        [Basic]
        [DisplayName("Rule Number")]
        [ImageName("Rule")]
        [Description("The rule associated with the hit data.")]
        public int RuleNumber
        {
            get { return ruleNum; }
            set { ruleNum = value; }
        }

        [Normalised]
        [DisplayName("Receive VLAN ID")]
        [ImageName("Id")]
        [Description("The unique identifier associated with the sent data on the virtual LAN.")]
        public String RecvVlanId
        {
            get { return recvVlanId; }
            set { recvVlanId = value; }
        }

        [Normalised]
        [DisplayName("Send VLAN ID")]
        [ImageName("Id")]
        [Description("The unique identifier associated with the sent data on the virtual LAN.")]
        public String SendVlanId
        {
            get { return sendVlanId; }
            set { sendVlanId = value; }
        }

        /// <summary>
        /// The Summable properties are FwdPacket, RevPacket, FwdBytes, RevBytes and ElapsedTime;
        /// only the byte pair also carries [ByteSize].
        /// </summary>
        [Summable]
        [DisplayName("Forward Packets")]
        [Description("Number of packets that have been forwarded.")]
        public int FwdPacket
        {
            get { return fwdPacket; }
            set { fwdPacket = value; }
        }

        [Summable]
        [DisplayName("Reverse Packets")]
        public int RevPacket
        {
            get { return revPacket; }
            set { revPacket = value; }
        }

        [Summable]
        [ByteSize]
        [Basic]
        [DisplayName("Forward Bytes")]
        public int FwdBytes
        {
            get { return fwdBytes; }
            set { fwdBytes = value; }
        }

        [Summable]
        [ByteSize]
        [Basic]
        [DisplayName("Reverse Bytes")]
        public int RevBytes
        {
            get { return revBytes; }
            set { revBytes = value; }
        }

        /// <summary>
        /// The only Summable property that is not an integer: it stores a TimeSpan, so 90 seconds
        /// is held as 00:01:30.
        /// </summary>
        [Summable]
        [Basic]
        [DisplayName("Duration")]
        public TimeSpan ElapsedTime
        {
            get { return elpsdTime; }
            set { elpsdTime = value; }
        }

        /// <summary>
        /// TimeoutReason is the only text property in this class without [Normalised].
        /// </summary>
        [DisplayName("Session Timeout Reason")]
        [ImageName("Message")]
        [Description("Reason for the session timing out.")]
        public String TimeoutReason
        {
            get { return toReason; }
            set { toReason = value; }
        }

        [Normalised]
        [Ignore]
        [DisplayName("Action Abbreviation")]
        [ImageName("Action")]
        [Description("Abbreviated actions that occured.")]
        public String ActionAbbreviation
        {
            get { return actAbbrev; }
            set { actAbbrev = value; }
        }

        /// <summary>
        /// The invalid-segment counts carry [Ignore] and no [Summable], unlike the packet and byte
        /// counters.
        /// </summary>
        [Ignore]
        [DisplayName("TCP Forward Invalid Segments")]
        [ImageName("Version")]
        [Description("Invalid segments of the TCP forward data.")]
        public int FwdInvSegments
        {
            get { return fwdInvSeg; }
            set { fwdInvSeg = value; }
        }

        [Ignore]
        [DisplayName("TCP Reverse Invalid Segments")]
        [ImageName("Version")]
        [Description("Invalid segments of the TCP reverse data.")]
        public int RevInvSegments
        {
            get { return revInvSeg; }
            set { revInvSeg = value; }
        }
    }
}
