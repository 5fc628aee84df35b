/*
 * Declares three log-record schemas, one each for web, mail and network entries, built on the
 * WebSchema, EmailSchema and NetworkSchema bases. Each class is a flat set of private fields with
 * pass-through properties, and every property carries attributes giving a display label, usually
 * an image name, and markers such as Basic, Normalised, Summable, ByteSize and Message. No
 * property reads or depends on another, so callers can assign any subset in any order. Members
 * that are never set keep their initial values: an empty string, zero, or an endpoint on
 * IPHelper.Blank with port 0.
 */
using System;
using System.Data;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Holds one web-traffic entry. FallbackSummary gives two bracketed paths, "[User]" and
    /// "[SourceIPPort.Address.ToString]", plus typeof(string) and the name "User". The second path
    /// goes through SourceIPPort and its Address, and the field initializer below makes
    /// SourceIPPort non-null for every new instance.
    /// </summary>
    [Serializable, DisplayName("Watchguard Firebox X Core Web"), FallbackSummary("User", "Combination of Username and Source", new string[] { "[User]", "[SourceIPPort.Address.ToString]" }, typeof(string), "User")]
    public class WatchguardFireboxXCoreWebSchema : WebSchema
    {
        // Each endpoint field starts as a new IPEndPoint on IPHelper.Blank with port 0 instead of
        // null, so reading SourceIPPort.Address works even on entries that never set a source. The
        // setter stores whatever it receives, so assigning null removes that default.
        private IPEndPoint sourceIPPort = new IPEndPoint(IPHelper.Blank, 0);
        [Basic]
        [DisplayName("Source"), ImageName("Computer")]
        public IPEndPoint SourceIPPort
        {
            get { return sourceIPPort; }
            set { sourceIPPort = value; }
        }

        // The initializer runs once per instance, so each object gets its own IPEndPoint. Because
        // IPEndPoint's Address and Port can be changed, this keeps a change on one entry from
        // showing up on another.
        private IPEndPoint destinationIPPort = new IPEndPoint(IPHelper.Blank, 0);
        [Basic]
        [DisplayName("Destination"), ImageName("Computer")]
        public IPEndPoint DestinationIPPort
        {
            get { return destinationIPPort; }
            set { destinationIPPort = value; }
        }

        // The translated endpoint has the same non-null default as source and destination, but
        // unlike them it does not carry the Basic marker.
        private IPEndPoint natIPPort = new IPEndPoint(IPHelper.Blank, 0);
        [DisplayName("NAT"), ImageName("Computer")]
        public IPEndPoint NatIPPort
        {
            get { return natIPPort; }
            set { natIPPort = value; }
        }

        // Only the web schema declares the two FTP data-channel endpoints, and they use the Server
        // image instead of Computer.
        private IPEndPoint ftpDataSource = new IPEndPoint(IPHelper.Blank, 0);
        [DisplayName("FTP Data Source"), ImageName("Server")]
        public IPEndPoint FtpDataSource
        {
            get { return ftpDataSource; }
            set { ftpDataSource = value; }
        }

        private IPEndPoint ftpDataDestination = new IPEndPoint(IPHelper.Blank, 0);
        [DisplayName("FTP Data Destination"), ImageName("Server")]
        public IPEndPoint FtpDataDestination
        {
            get { return ftpDataDestination; }
            set { ftpDataDestination = value; }
        }

        // Both interface strings pass "Interface" to Normalised, so they share that argument,
        // while the other Normalised strings pass none. Unset strings hold an empty string, not
        // null.
        private string sourceInterface = "";
        [Normalised("Interface"), DisplayName("Source Interface"), ImageName("NetworkCard"), Description("The soure interface used.")]
        public string SourceInterface
        {
            get { return sourceInterface; }
            set { sourceInterface = value; }
        }

        private string destinationInterface = "";
        [Normalised("Interface"), DisplayName("Destination Interface"), ImageName("NetworkCard"), Description("The destination interface used.")]
        public string DestinationInterface
        {
            get { return destinationInterface; }
            set { destinationInterface = value; }
        }

        // Disposition, Policy, ProxyAction and RuleName are plain strings marked Normalised. The
        // setters store text exactly as given, with no trimming or case change.
        private string disposition = "";
        [Normalised, DisplayName("Disposition"), ImageName("Action")]
        public string Disposition
        {
            get { return disposition; }
            set { disposition = value; }
        }

        private string policy = "";
        [Normalised, DisplayName("Policy"), ImageName("Policy")]
        public string Policy
        {
            get { return policy; }
            set { policy = value; }
        }

        private string proxyAction = "";
        [Normalised, DisplayName("Proxy Action"), ImageName("Action")]
        public string ProxyAction
        {
            get { return proxyAction; }
            set { proxyAction = value; }
        }

        private string ruleName = "";
        [Normalised, DisplayName("Rule Name"), ImageName("Rule")]
        public string RuleName
        {
            get { return ruleName; }
            set { ruleName = value; }
        }

        // TTL, Priority and ReturnCode are ints that default to 0, so an entry that never set one
        // cannot be told apart from one that recorded zero.
        private int ttl = 0;
        [DisplayName("TTL"), ImageName("Hour")]
        public int TTL
        {
            get { return ttl; }
            set { ttl = value; }
        }

        private int priority = 0;
        [DisplayName("Priority"), ImageName("Priority")]
        public int Priority
        {
            get { return priority; }
            set { priority = value; }
        }

        private string protocol = "";
        // Protocol is the only string here marked both Basic and Normalised. It has no
        // DisplayName, unlike its neighbours.
        [Basic, Normalised, ImageName("Protocol"), Description("The protocol the traffic was logged on")]
        public string Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }

        private int returnCode = 0;
        [DisplayName("Return Code"), ImageName("StatusCode")]
        public int ReturnCode
        {
            get { return returnCode; }
            set { returnCode = value; }
        }

        // TcpInfo, Message and MessageID all carry the Message marker, and TcpInfo is the only one
        // of the three without an image name.
        private string tcpInfo = "";
        [Message, DisplayName("TCP Information")]
        public string TcpInfo
        {
            get { return tcpInfo; }
            set { tcpInfo = value; }
        }

        private string header = "";
        [Normalised, DisplayName("Header")]
        public string Header
        {
            get { return header; }
            set { header = value; }
        }

        // Operation and Type are declared only in this web schema. The mail and network schemas
        // have no counterpart.
        private string operation = "";
        [Normalised, DisplayName("Operation"), ImageName("Operation")]
        public string Operation
        {
            get { return operation; }
            set { operation = value; }
        }

        // Byte counts use long so large transfers fit. For example, 3 GB is 3,221,225,472 bytes,
        // which is above int.MaxValue (2,147,483,647) but well inside long's range. Both counters
        // are marked Summable and ByteSize.
        private long bytesSent = 0;
        [Summable, DisplayName("Bytes Sent"), ByteSize]
        public long BytesSent
        {
            get { return bytesSent; }
            set { bytesSent = value; }
        }

        private long bytesReceived = 0;
        [Summable, DisplayName("Bytes Received"), ByteSize]
        public long BytesReceived
		{
			get { return bytesReceived; }
            set { bytesReceived = value; }
        }

        private string message = "";
        [Message, DisplayName("Message"), ImageName("Message")]
        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        private int messageID = 0;
        [Message, DisplayName("Message ID"), ImageName("Id")]
        public int MessageID
        {
            get { return messageID; }
            set { messageID = value; }
        }

        private string type = "";
        [Normalised, DisplayName("Type"), ImageName("Event")]
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }


    /// <summary>
    /// Holds one mail entry on EmailSchema. It repeats the web schema's members except the FTP
    /// endpoints, Operation and Type. Its FallbackSummary uses "[Sender]" in place of "[User]" and
    /// keeps the same source-address path, which relies on SourceIPPort's non-null default.
    /// </summary>
    [Serializable, DisplayName("Watchguard Firebox X Core Mail"), FallbackSummary("User", "Combination of Sender and Source", new string[] { "[Sender]", "[SourceIPPort.Address.ToString]" }, typeof(string), "User")]
    public class WatchguardFireboxXCoreMailSchema : EmailSchema
    {
        // Destination is declared before source here. Each endpoint again starts as its own
        // IPEndPoint on IPHelper.Blank, port 0.
        private IPEndPoint destinationIPPort = new IPEndPoint(IPHelper.Blank, 0);
        [Basic]
        [DisplayName("Destination"), ImageName("Computer")]
        public IPEndPoint DestinationIPPort
        {
            get { return destinationIPPort; }
            set { destinationIPPort = value; }
        }

        // This is the endpoint the FallbackSummary path reads through Address. Keeping the
        // non-null initializer matters if entries may leave the source unset.
        private IPEndPoint sourceIPPort = new IPEndPoint(IPHelper.Blank, 0);
        [Basic]
        [DisplayName("Source"), ImageName("Computer")]
        public IPEndPoint SourceIPPort
        {
            get { return sourceIPPort; }
            set { sourceIPPort = value; }
        }

        // The NAT endpoint has the same default as in the web schema and, like there, it has no
        // Basic marker.
        private IPEndPoint natIPPort = new IPEndPoint(IPHelper.Blank, 0);
        [DisplayName("NAT"), ImageName("Computer")]
        public IPEndPoint NatIPPort
        {
            get { return natIPPort; }
            set { natIPPort = value; }
        }

        // The interface pair passes the same "Interface" argument to Normalised as the web schema
        // does.
        private string sourceInterface = "";
        [Normalised("Interface"), DisplayName("Source Interface"), ImageName("NetworkCard"), Description("The soure interface used.")]
        public string SourceInterface
        {
            get { return sourceInterface; }
            set { sourceInterface = value; }
        }

        private string destinationInterface = "";
        [Normalised("Interface"), DisplayName("Destination Interface"), ImageName("NetworkCard"), Description("The destination interface used.")]
        public string DestinationInterface
        {
            get { return destinationInterface; }
            set { destinationInterface = value; }
        }

        private string disposition = "";
        [Normalised, DisplayName("Disposition"), ImageName("Action")]
        public string Disposition
        {
            get { return disposition; }
            set { disposition = value; }
        }

        private string policy = "";
        [Normalised, DisplayName("Policy"), ImageName("Policy")]
        public string Policy
        {
            get { return policy; }
            set { policy = value; }
        }

        private string proxyAction = "";
        [Normalised, DisplayName("Proxy Action"), ImageName("Action")]
        public string ProxyAction
        {
            get { return proxyAction; }
            set { proxyAction = value; }
        }

        private string ruleName = "";
        [Normalised, DisplayName("Rule Name"), ImageName("Rule")]
        public string RuleName
        {
            get { return ruleName; }
            set { ruleName = value; }
        }

        private int ttl = 0;
        [DisplayName("TTL"), ImageName("Computer")]
        public int TTL
        {
            get { return ttl; }
            set { ttl = value; }
        }

        private int priority = 0;
        [DisplayName("Priority"), ImageName("Priority")]
        public int Priority
        {
            get { return priority; }
            set { priority = value; }
        }

        // As in the web schema, Protocol is the string marked both Basic and Normalised.
        private string protocol = "";
        [Basic, Normalised, ImageName("Protocol"), Description("The protocol the traffic was logged on")]
        public string Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }

        private int returnCode = 0;
        [DisplayName("Return Code"), ImageName("StatusCode")]
        public int ReturnCode
        {
            get { return returnCode; }
            set { returnCode = value; }
        }

        private string tcpInfo = "";
        [Message, DisplayName("TCP Information"), ImageName("Message")]
        public string TcpInfo
        {
            get { return tcpInfo; }
            set { tcpInfo = value; }
        }

        private string header = "";
        [Normalised, DisplayName("Header")]
        public string Header
        {
            get { return header; }
            set { header = value; }
        }

        // These counters are long for the same range reason as in the web schema. A value of
        // 2,147,483,648 bytes would overflow an int but fits here.
        private long bytesSent = 0;
        [Summable, DisplayName("Bytes Sent"), ByteSize]
        public long BytesSent
        {
            get { return bytesSent; }
            set { bytesSent = value; }
        }

        private long bytesReceived = 0;
        [Summable, DisplayName("Bytes Received"), ByteSize]
        public long BytesReceived
        {
            get { return bytesReceived; }
            set { bytesReceived = value; }
        }

        // Message text and MessageID keep the Message marker, matching the web schema's members of
        // the same names.
        private string message = "";
        [Message, DisplayName("Message"), ImageName("Message")]
        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        private int messageID = 0;
        [Message, DisplayName("Message ID"), ImageName("Id")]
        public int MessageID
        {
            get { return messageID; }
            set { messageID = value; }
        }

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}

    /// <summary>
    /// Holds one network-level entry on NetworkSchema and has no FallbackSummary. The only endpoint
    /// this class declares is NAT, which uses the Server image rather than Computer.
    /// </summary>
    [Serializable, DisplayName("Watchguard Firebox X Core Network")]
    public class WatchguardFireboxXCoreNetworkSchema : NetworkSchema
    {
        /// <summary>
        /// Starts as its own IPEndPoint on IPHelper.Blank with port 0, so reading NatIPPort.Address
        /// never meets null unless a caller assigns null.
        /// </summary>
        private IPEndPoint natIPPort = new IPEndPoint(IPHelper.Blank, 0);
        [DisplayName("NAT"), ImageName("Server")]
        public IPEndPoint NatIPPort
        {
            get { return natIPPort; }
            set { natIPPort = value; }
        }

        /// <summary>
        /// The two interface strings share the "Interface" argument to Normalised, as they do in
        /// the other two schemas.
        /// </summary>
        private string sourceInterface = "";
        [Normalised("Interface"), DisplayName("Source Interface"), ImageName("NetworkCard"), Description("The soure interface used.")]
        public string SourceInterface
        {
            get { return sourceInterface; }
            set { sourceInterface = value; }
        }

        private string destinationInterface = "";
        [Normalised("Interface"), DisplayName("Destination Interface"), ImageName("NetworkCard"), Description("The destination interface used.")]
        public string DestinationInterface
        {
            get { return destinationInterface; }
            set { destinationInterface = value; }
        }

        /// <summary>
        /// Disposition in this schema carries no ImageName, while the web and mail versions use the
        /// Action image.
        /// </summary>
        private string disposition = "";
        [Normalised, DisplayName("Disposition")]
        public string Disposition
        {
            get { return disposition; }
            set { disposition = value; }
        }

        private string policy = "";
        [Normalised, DisplayName("Policy"), ImageName("Policy")]
        public string Policy
        {
            get { return policy; }
            set { policy = value; }
        }

        private string proxyAction = "";
        [Normalised, DisplayName("Proxy Action"), ImageName("Action")]
        public string ProxyAction
        {
            get { return proxyAction; }
            set { proxyAction = value; }
        }

        private string ruleName = "";
        [Normalised, DisplayName("Rule Name"), ImageName("Rule")]
        public string RuleName
        {
            get { return ruleName; }
            set { ruleName = value; }
        }

        /// <summary>
        /// TTL and Priority are ints that default to 0, with the Hour and Priority images as in the
        /// web schema.
        /// </summary>
        private int ttl = 0;
        [DisplayName("TTL"), ImageName("Hour")]
        public int TTL
        {
            get { return ttl; }
            set { ttl = value; }
        }

        private int priority = 0;
        [DisplayName("Priority"), ImageName("Priority")]
        public int Priority
        {
            get { return priority; }
            set { priority = value; }
        }

        /// <summary>
        /// Protocol again carries both Basic and Normalised. In this schema ReturnCode is marked
        /// Basic as well.
        /// </summary>
        private string protocol = "";
        [Basic, Normalised, ImageName("Protocol"), Description("The protocol the traffic was logged on")]
        public string Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }

        private int returnCode = 0;
        /// <summary>
        /// Only the network schema's ReturnCode carries Basic, so here it sits among the Basic
        /// members with Protocol. An unset code still reads as 0.
        /// </summary>
        [DisplayName("Return Code"), ImageName("StatusCode"), Basic]
        public int ReturnCode
        {
            get { return returnCode; }
            set { returnCode = value; }
        }

        /// <summary>
        /// TcpInfo carries the Message marker with no image, as in the web schema.
        /// </summary>
        private string tcpInfo = "";
        [Message, DisplayName("TCP Information")]
        public string TcpInfo
        {
            get { return tcpInfo; }
            set { tcpInfo = value; }
        }

        private string header = "";
        [Normalised, DisplayName("Header")]
        public string Header
        {
            get { return header; }
            set { header = value; }
        }

        /// <summary>
        /// Bytes sent and received are long, Summable and ByteSize. Adding two 1.5 GB counts
        /// (1,610,612,736 bytes each) gives 3,221,225,472, which still fits a long.
        /// </summary>
        private long bytesSent = 0;
        [Summable, DisplayName("Bytes Sent"), ByteSize]
        public long BytesSent
        {
            get { return bytesSent; }
            set { bytesSent = value; }
        }

        private long bytesReceived = 0;
        [Summable, DisplayName("Bytes Received"), ByteSize]
        public long BytesReceived
		{
			get { return bytesReceived; }
            set { bytesReceived = value; }
        }

        /// <summary>
        /// Message and MessageID close the Message-marked group. The string defaults to empty and
        /// the ID to 0.
        /// </summary>
        private string message = "";
        [Message, DisplayName("Message"), ImageName("Message")]
        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        private int messageID = 0;
        [Message, DisplayName("Message ID"), ImageName("Id")]
        public int MessageID
        {
            get { return messageID; }
            set { messageID = value; }
        }

        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }
	}
}
