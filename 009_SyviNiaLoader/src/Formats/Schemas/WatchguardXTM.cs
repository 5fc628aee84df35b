/*
 * Defines two serializable record types for Watchguard XTM log entries: WatchguardXtmWeb derives
 * from WebSchema and holds web-proxy and packet fields, and WatchguardXtmMail derives from
 * EmailSchema and holds a smaller set of mail-proxy fields. Neither class parses, validates or
 * computes anything. Each property is a plain getter and setter over a private field, and its
 * attributes supply the display name, image name, description and markers such as Basic,
 * Normalised, Summable, ByteSize, Ignore and Hidden for whatever reads them. Each class's
 * FallbackSummary attribute builds a "User" value from bracketed member paths, one of which is
 * SourceIPPort.Address. Instances share no state, and the setters need no particular call order.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Represents Web logs from the XTM XML and Dimension formats.
    /// </summary>
    [Serializable, DisplayName("Watchguard XTM-XML-Dimensions Web"), FallbackSummary("User", "Combination of Username and Source IP", new string[] { "[User]", "[SourceIPPort.Address.ToString]" }, typeof(string), "User")]
    public class WatchguardXtmWeb : WebSchema
    {
        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        // Each string field starts as an empty string, so a new record returns "" rather than null
        // for any text property until it is set. The setters store whatever they receive without
        // checks, null included, so a caller that assigns null will later read null back.
        private string message = "";

        [Normalised(), DisplayName("Message"), ImageName("Message")]
        public string Message
        {
            get { return message; }
            set { message = value; }
        }
        private string action = "";

        [Normalised(), DisplayName("Action"), ImageName("Action"), Description("Action taken by the proxy")]
        public string Action
        {
            get { return action; }
            set { action = value; }
        }
        private string transportProtocol = "";

        [Normalised(), DisplayName("Transport Protocol"), ImageName("Protocol"), Description("Transport layer protocol used by this connection")]
        public string TransportProtocol
        {
            get { return transportProtocol; }
            set { transportProtocol = value; }
        }
        // The initializer runs for each new instance, so every record gets its own IPEndPoint
        // built from IPHelper.Blank and port 0. No two records share a default endpoint. The
        // setter stores the caller's reference, though, and IPEndPoint's Address and Port are
        // settable, so later changes to that object show through this property. The same holds for
        // every endpoint property in both classes.
        private IPEndPoint sourceIPPort = new IPEndPoint(IPHelper.Blank, 0);

        [Basic(), DisplayName("Source"), ImageName("Computer"), Description("Source end point of the connection")]
        public IPEndPoint SourceIPPort
        {
            get { return sourceIPPort; }
            set { sourceIPPort = value; }
        }
        private IPEndPoint destinationIPPort = new IPEndPoint(IPHelper.Blank, 0);

        [Basic(), DisplayName("Destination"), ImageName("Computer"), Description("Destination end point of the connection")]
        public IPEndPoint DestinationIPPort
        {
            get { return destinationIPPort; }
            set { destinationIPPort = value; }
        }
        // Byte counters are longs that start at 0 and carry Summable and ByteSize. The setter
        // accepts any long, negative values included, and nothing here ties BytesSent to
        // BytesReceived or to any other count.
        private long bytesSent;

        [Basic(), ByteSize(), Summable(), DisplayName("Bytes Sent")]
        public long BytesSent
        {
            get { return bytesSent; }
            set { bytesSent = value; }
        }
        private long bytesReceived;

        [Basic(), ByteSize(), Summable(), DisplayName("Bytes Received")]
        public long BytesReceived
        {
            get { return bytesReceived; }
            set { bytesReceived = value; }
        }
        private string httpMethod = "";

        [Normalised(), DisplayName("HTTP Method"), ImageName("HTTPMethod"), Description("HTTP Method used in the request")]
        public string HttpMethod
        {
            get { return httpMethod; }
            set { httpMethod = value; }
        }

        // CertIssuer and CertSubject, together with Sni and Cn further down, hold details of a
        // secure connection. All four start empty and stay that way unless set, so an empty value
        // can mean either an unencrypted request or a field that was never filled.
        private string certIssuer = "";

        [Normalised(), DisplayName("Certificate Issuer"), ImageName("Certificate"), Description("Issuer of the secure host's SSL certificate")]
        public string CertIssuer
        {
            get { return certIssuer; }
            set { certIssuer = value; }
        }
        private string certSubject = "";

        [Normalised(), DisplayName("Certificate Subject"), ImageName("Certificate"), Description("Subject of the secure host's SSL certificate")]
        public string CertSubject
        {
            get { return certSubject; }
            set { certSubject = value; }
        }
        private string proxyAction = "";

        [Normalised(), DisplayName("Proxy Action"), ImageName("Action"), Description("More information about the action taken by the proxy")]
        public string ProxyAction
        {
            get { return proxyAction; }
            set { proxyAction = value; }
        }

        // Rule_name keeps its underscore in the public name, as do Elapsed_time, App_cat_id,
        // App_name and Proc_id. Renaming one changes the member name that name-based lookups, such
        // as the bracketed paths in FallbackSummary, would have to use.
        private string rule_name = "";

        [Basic(), Normalised(), DisplayName("Rule name"), ImageName("Rule"), Description("The rule that was triggered by the traffic.")]
        public string Rule_name
        {
            get { return rule_name; }
            set { rule_name = value; }
        }
        private string header = "";

        [Normalised(), ImageName("Message"), Description("Information from the data transfer header.")]
        public string Header
        {
            get { return header; }
            set { header = value; }
        }
        private string policy = "";

        [Basic(), Normalised(), ImageName("Policy"), Description("The name of the policy in Policy Manager that handled this packet.")]
        public string Policy
        {
            get { return policy; }
            set { policy = value; }
        }

        // Category defaults to a one-element array that holds an empty string, not to an empty
        // array, so Category.Length is 1 on a new record. The setter accepts any array, including
        // an empty one or null. The getter returns the stored array itself, so a caller that
        // changes an element changes this record.
        private string[] category = new string[] { "" };

        [Basic(), Normalised(), ImageName("Category"), Description("Category of the site that was logged.")]
        public string[] Category
        {
            get { return category; }
            set { category = value; }
        }
        private string reason = "";

        [Normalised(), ImageName("Message"), Description("The reason why log line was recorded.")]
        public string Reason
        {
            get { return reason; }
            set { reason = value; }
        }

        // Unlike the other backing fields, elapsed_time is protected, so a derived class can read
        // or assign it directly without going through Elapsed_time. It starts at TimeSpan.Zero
        // and, being a TimeSpan, is the only Summable member in this class that is not a byte
        // count.
        protected TimeSpan elapsed_time = TimeSpan.Zero;

        [Basic(), Summable(), DisplayName("Duration")]
        public TimeSpan Elapsed_time
        {
            get { return elapsed_time; }
            set { elapsed_time = value; }
        }

        // Numeric fields start at 0, so an unset reputation and a logged reputation of 0 look the
        // same. This also applies to AppId, App_cat_id, Wgt, Rc and the byte counters.
        private long reputationLevel;

        [Basic(), DisplayName("Reputation"), ImageName("Certificate"), Description("Reputation level of an object or web page")]
        public long ReputationLevel
        {
            get { return reputationLevel; }
            set { reputationLevel = value; }
        }

        private string dstUser = "";

        [Basic(), Normalised(), DisplayName("Destination Username"), ImageName("User"), Description("The username as recorded in the log file")]
        public string DstUser
        {
            get { return dstUser; }
            set { dstUser = value; }
        }
        private string messageID = "";

        [Normalised(), DisplayName("Message ID"), ImageName("Id")]
        public string MessageID
        {
            get { return messageID; }
            set { messageID = value; }
        }
        // Cluster, RawId and Sn all carry Ignore yet still store whatever they are given. RawId
        // pairs Ignore with Message instead of Normalised, and it is the only long here that has
        // the Message attribute.
        private string cluster = "";

        [Ignore, Normalised(), ImageName("Server"), Description("Used in Watchguard Dimension. Name of the Cluster the data is from.")]
        public string Cluster
        {
            get { return cluster; }
            set { cluster = value; }
        }

        private long rawId;

        [Ignore, Message, ImageName("Id"), Description("Used in Watchguard Dimension. A Raw ID for the message.")]
        public long RawId
        {
            get { return rawId; }
            set { rawId = value; }
        }
        private string sn = "";

        [Ignore, Normalised(), DisplayName("Serial Number"), ImageName("Version"), Description("Used in Watchguard Dimension and FWConfig XML. The serial number of the device.")]
        public string Sn
        {
            get { return sn; }
            set { sn = value; }
        }
        // Three protocol-like properties exist, TransportProtocol, Protocol and Pr, each with its
        // own backing field. Setting one leaves the other two at their empty default, so a reader
        // has to know which one a given entry filled.
        private string protocol = "";

        [Normalised(), Basic(), ImageName("Protocol"), Description("The protocol the traffic was logged on")]
        public string Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }
        // Information has the Message attribute, like RawId, and by its description it collects
        // text that had no key field, so it can hold any free-form leftover.
        private string info = "";

        [Message(), ImageName("Message"), Description("Information that had no key field assigned to it.")]
        public string Information
        {
            get { return info; }
            set { info = value; }
        }
        // Wgt has only a DisplayName and no Basic, Normalised or Summable marker. It starts at 0
        // like every int field.
        private int wgt;

        [DisplayName("Weight")]
        public int Wgt
        {
            get { return wgt; }
            set { wgt = value; }
        }
        private string logType = "";

        [Normalised(), DisplayName("Log type"), Description("The type of log message.")]
        public string LogType
        {
            get { return logType; }
            set { logType = value; }
        }
        private long appid;

        [DisplayName("Application ID"), ImageName("Id"), Description("The identifier associated with this application.")]
        public long AppId
        {
            get { return appid; }
            set { appid = value; }
        }
        private long app_cat_id;

        [DisplayName("Application Category ID"), ImageName("Id"), Description("The identifier associated with this application category.")]
        public long App_cat_id
        {
            get { return app_cat_id; }
            set { app_cat_id = value; }
        }
        private string app_name = "";

        [Normalised(), DisplayName("Application Name"), ImageName("Application")]
        public string App_name
        {
            get { return app_name; }
            set { app_name = value; }
        }

        // Origin is a single string that holds either a name or an IP address in text form.
        // Nothing here tells the two apart, so consumers get the raw text.
        private string origin = "";
        [Normalised(), Basic(), Description("The name or IP address (if no name is available) of the Firebox writing the log message.")]
        public string Origin
        {
            get { return origin; }
            set { origin = value; }
        }

        // Disp is free text even though its description names only deny or allow. The setter
        // accepts any string, and the default is "" rather than either of those values.
        private string disp = "";

        [Basic(), Normalised(), DisplayName("Disposition"), ImageName("Action"), Description("The packet disposition. Can be deny or allow.")]
        public string Disp
        {
            get { return disp; }
            set { disp = value; }
        }
        private string dstIntf = "";

        [Normalised(), DisplayName("Destination Interface"), ImageName("NetworkCard"), Description("The destination interface used.")]
        public string DstIntf
        {
            get { return dstIntf; }
            set { dstIntf = value; }
        }
        private string srcIntf = "";

        [Normalised(), DisplayName("Source Interface"), ImageName("NetworkCard"), Description("The soure interface used.")]
        public string SrcIntf
        {
            get { return srcIntf; }
            set { srcIntf = value; }
        }
        // Rc is an int return code with a default of 0. As with Pri, 0 may be a real code or
        // simply a value that was never set.
        private int rc;

        [Basic(), DisplayName("Return code"), ImageName("StatusCode"), Description("Return code for the packet. This information is used in Historical Reporting.")]
        public int Rc
        {
            get { return rc; }
            set { rc = value; }
        }
        // The NAT endpoints use the same per-instance default as SourceIPPort and
        // DestinationIPPort, which is IPHelper.Blank with port 0. A record with no NAT data
        // therefore carries a blank address rather than null.
        private IPEndPoint srcNatIPPort = new IPEndPoint(IPHelper.Blank, 0);

        [Basic(), DisplayName("Source NAT"), ImageName("Computer"), Description("The source nat IP address & port of this packet.")]
        public IPEndPoint SrcNatIPPort
        {
            get { return srcNatIPPort; }
            set { srcNatIPPort = value; }
        }
        private IPEndPoint dstNatIPPort = new IPEndPoint(IPHelper.Blank, 0);

        [Basic(), DisplayName("Destination NAT"), ImageName("Computer"), Description("The destination nat IP address & port for this packet.")]
        public IPEndPoint DstNatIPPort
        {
            get { return dstNatIPPort; }
            set { dstNatIPPort = value; }
        }
        private string repeat = "";

        [Normalised()]
        public string Repeat
        {
            get { return repeat; }
            set { repeat = value; }
        }
        // The explicit 0 matches the default for int. By the description, the meaningful
        // priorities are 1, 4 and 6, so a record that still reads 0 has had no priority assigned.
        private int pri = 0;

        [Basic(), DisplayName("Priority"), Description("The priority of the log. 1 = critical mode, 4 =warning mode, or 6 =normal allowed traffic.")]
        public int Pri
        {
            get { return pri; }
            set { pri = value; }
        }
        private string pr = "";

        [Normalised(), DisplayName("Network Protocol"), ImageName("Protocol"), Description("The protocol used in this packet.")]
        public string Pr
        {
            get { return pr; }
            set { pr = value; }
        }
        // Dir is free text with no fixed set of values enforced. It carries Basic and Normalised
        // like the other short descriptive fields.
        private string dir = "";

        [Normalised(), Basic(), DisplayName("Direction"), ImageName("Direction")]
        public string Dir
        {
            get { return dir; }
            set { dir = value; }
        }
        private string proc_id = "";

        [Normalised(), DisplayName("Process id"), ImageName("Id")]
        public string Proc_id
        {
            get { return proc_id; }
            set { proc_id = value; }
        }
        // Rcvd and Sent carry Hidden, Ignore and Obsolete alongside Summable and ByteSize. They
        // are separate fields from BytesReceived and BytesSent, so a value written to one pair
        // does not appear in the other.
        private long rcvd = 0;

        [Hidden, Ignore, Summable, ByteSize, Obsolete, DisplayName("Received bytes")]
        public long Rcvd
        {
            get { return rcvd; }
            set { rcvd = value; }
        }

        private long sent = 0;

        [Hidden, Ignore, Summable, ByteSize, Obsolete, DisplayName("Sent bytes")]
        public long Sent
        {
            get { return sent; }
            set { sent = value; }
        }
        // Sni holds the host name the client asked for, and Cn holds the certificate's common
        // name. They are stored independently, so any comparison between the two has to be done by
        // the caller.
        private string sni = "";

        [Normalised(), DisplayName("Server Name Indication"), ImageName("SiteDomain"), Description("The client indicated hostname which it is attempting to connect to.")]
        public string Sni
        {
            get { return sni; }
            set { sni = value; }
        }
        private string cn = "";

        [Normalised(), DisplayName("Common Name"), ImageName("SiteDomain"), Description("The fully qualified domain name of the Web server that will receive the certificate.")]
        public string Cn
        {
            get { return cn; }
            set { cn = value; }
        }
        // Type has only Normalised and an image name, with no display name or description.
        private string type = "";

        [Normalised(), ImageName("Event")]
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

    }

    /// <summary>
    /// Represents Mail logs from the XTM Syslog format.
    /// </summary>
    [Serializable, DisplayName("Watchguard XTM Mail"), FallbackSummary("User", "Combination of Sender and Source IP", new string[] { "[Sender]", "[SourceIPPort.Address.ToString]" }, typeof(string), "User")]
    public class WatchguardXtmMail : EmailSchema
    {
        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        // The mail record repeats the first fields of the web record with the same defaults and
        // attributes, but the two classes share no fields. Changing a property here does not
        // change its namesake in WatchguardXtmWeb.
        private string message = "";

        [Normalised(), DisplayName("Message"), ImageName("Message")]
        public string Message
        {
            get { return message; }
            set { message = value; }
        }
        private string action = "";

        [Normalised(), DisplayName("Action"), ImageName("Action"), Description("Action taken by the proxy")]
        public string Action
        {
            get { return action; }
            set { action = value; }
        }
        // This TransportProtocol uses the ProtocolSite image, whereas the web record's
        // TransportProtocol uses Protocol.
        private string transportProtocol = "";

        [Normalised(), DisplayName("Transport Protocol"), ImageName("ProtocolSite"), Description("Transport layer protocol used by this connection")]
        public string TransportProtocol
        {
            get { return transportProtocol; }
            set { transportProtocol = value; }
        }
        // The same per-instance endpoint defaults apply here, and the FallbackSummary on this
        // class reads SourceIPPort.Address, just as the web record's does.
        private IPEndPoint sourceIPPort = new IPEndPoint(IPHelper.Blank, 0);

        [Basic(), DisplayName("Source"), ImageName("Computer"), Description("Source end point of the connection")]
        public IPEndPoint SourceIPPort
        {
            get { return sourceIPPort; }
            set { sourceIPPort = value; }
        }
        private IPEndPoint destinationIPPort = new IPEndPoint(IPHelper.Blank, 0);

        [Basic(), DisplayName("Destination"), ImageName("Computer"), Description("Destination end point of the connection")]
        public IPEndPoint DestinationIPPort
        {
            get { return destinationIPPort; }
            set { destinationIPPort = value; }
        }
        private long bytesSent;

        [Basic(), ByteSize(), Summable(), DisplayName("Bytes Sent")]
        public long BytesSent
        {
            get { return bytesSent; }
            set { bytesSent = value; }
        }
        private long bytesReceived;

        [Basic(), ByteSize(), Summable(), DisplayName("Bytes Received")]
        public long BytesReceived
        {
            get { return bytesReceived; }
            set { bytesReceived = value; }
        }

        private string proxyAction = "";

        [Normalised(), DisplayName("Proxy Action"), ImageName("Action"), Description("More information about the action taken by the proxy")]
        public string ProxyAction
        {
            get { return proxyAction; }
            set { proxyAction = value; }
        }

        // Size is a third summed byte count next to BytesSent and BytesReceived. Nothing links
        // them, so Size is neither derived from the other two nor checked against them.
        private long size;

        [Basic(), ByteSize(), Summable(), DisplayName("Size")]
        public long Size
        {
            get { return size; }
            set { size = value; }
        }
        private string policy = "";

        [Basic(), Normalised(), ImageName("Policy"), Description("The name of the policy in Policy Manager that handled this packet.")]
        public string Policy
        {
            get { return policy; }
            set { policy = value; }
        }

        // DstUser keeps the username exactly as the setter received it. Its Basic and Normalised
        // attributes match the web record's DstUser.
        private string dstUser = "";

        [Basic(), Normalised(), DisplayName("Destination Username"), ImageName("User"), Description("The username as recorded in the log file")]
        public string DstUser
        {
            get { return dstUser; }
            set { dstUser = value; }
        }
        // MessageID is a string rather than a number, so identifiers keep their text form,
        // including any leading zeros.
        private string messageID = "";

        [Normalised(), DisplayName("Message ID"), ImageName("Id")]
        public string MessageID
        {
            get { return messageID; }
            set { messageID = value; }
        }
    }

}
