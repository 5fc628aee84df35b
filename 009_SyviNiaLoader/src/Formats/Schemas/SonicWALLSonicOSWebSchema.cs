/*
 * Holds one parsed firewall and web-traffic log record as a flat set of field-backed properties on
 * top of WebSchema, with no parsing or checking of its own. Each property reads or writes its
 * private field, so a value that is set comes back unchanged, including out-of-range numbers and
 * null references. The attributes on the class and its properties carry display names, icons,
 * descriptions and flags such as Basic, Summable, Normalised or Ignore, which only code reading
 * them through reflection uses. Fields start at neutral values: empty strings, zero numbers and
 * durations, DateTime.MinValue, WebAddress.None and blank addresses with port 0.
 */
using System;
using System.IO;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using ICSharpCode.SharpZipLib.Zip;
using SyviNia.Library;
using SyviNia.Common;
using System.Net;
using System.Xml.XPath;
using System.Xml.Schema;

namespace SyviNia.Loader.Formats.Schemas {
    /// <summary>
    /// [Serializable] makes serializers that honour it, such as BinaryFormatter, write every
    /// instance field, so renaming, retyping or removing any private field below changes the stored
    /// form. The summary attributes name members by string. Result, Category and Referrer are
    /// properties of this class, and so are the fallback paths [SourceName] and
    /// [SourceIPPort.Address.ToString]. [User] is not declared here, so it must come from
    /// WebSchema. The compiler does not check these strings, so a property rename has to be
    /// repeated in them by hand.
    /// </summary>
    [Serializable]
    [DisplayName("SonicWall Firewall & Web")]
    [SummaryOriginDomain("Result", "Category", "Referrer")]
    [FallbackSummary("User", "Combination of User, Source Name, and Source IP", new string[] { "[User]", "[SourceName]", "[SourceIPPort.Address.ToString]" }, typeof(string), "User")]
    public class SonicWALLSonicOSWebSchema : WebSchema
    {
        // String fields start as empty strings rather than null, so a record whose log line lacked
        // a value still returns a usable string. A setter can still store null, since no property
        // checks its value.
        string sourceName = "";
        string destinationName = "";
        string sourceInterface = "";
        string destinationInterface = "";
        string message = "";
        // firewall and fwlan start at IPHelper.Blank instead of null, so a new record has an
        // address object to read before anything is assigned.
        IPAddress firewall = IPHelper.Blank;
        string category = "";
        string serialNumber = "";
        // Numeric fields have no initialiser and so start at 0. A zero therefore cannot separate
        // an absent value from a logged zero; for example, MessageCount reads 0 both on a record
        // that never set it and on one that logged 0.
        int messageID;
        int messageCount;
        int priority;
        string protocol = "";
        string applicationProtocol = "";
        // Byte counters are long so that values above int's 2,147,483,647 (about 2 GB) fit. Adding
        // long values across many records stays exact up to about 9.2e18.
        long sent;
        long received;
        string operation = "";
        int result;
        string firewallName = "";
        // Each record builds its own IPEndPoint objects at port 0, so changing the Address or Port
        // of one new record's endpoint leaves other records alone. The setters store the reference
        // they are given, though. A caller who assigns one endpoint object to two records and then
        // changes it sees the change in both.
        IPEndPoint sourceIPPort = new IPEndPoint(IPHelper.Blank, 0);
        IPEndPoint destinationIPPort = new IPEndPoint(IPHelper.Blank, 0);
        int catCode;
        int app;
        string appName = "";
        string sess = "";
        string dstmac = "";
        long spkt;
        long rpkt;
        TimeSpan cdur = TimeSpan.Zero;
        string srcMac = "";
        string note = "";
        string type = "";
        string rule = "";
        int icmpCode;
        string mac = "";
        long sid;
        string spycat = "";
        int spypri;
        string ipscat = "";
        int ipspri;
        string iface = "";
        long ucastRx;
        long ucastTx;
        long bcastRx;
        long bcastTx;
        long appid;
        string vpnpolicy = "";
        string srcZone = "";
        string dstZone = "";
        string appcat = "";
        // The NAT endpoints follow the same rule as the source and destination endpoints: each
        // record gets a fresh blank endpoint at port 0, replaced by reference when set.
        IPEndPoint natSrcIPPort = new IPEndPoint(IPHelper.Blank, 0);
        IPEndPoint natDstIPPORT = new IPEndPoint(IPHelper.Blank, 0);
        long gcat;
        long filetxstatus;
        string dstVpnpolicy = "";
        int usestandbysa;
        TimeSpan unsynched = TimeSpan.Zero;
        string station = "";
        string radio = "";
        string pt = "";
        // npcs and referrer start at WebAddress.None instead of null, so reading Npcs or Referrer
        // from an unset record returns that value rather than a null reference.
        WebAddress npcs = WebAddress.None;
        string sender = "";
        string recipient = "";
        long lic;
        TimeSpan i = TimeSpan.Zero;
        long goodRxBytes;
        long goodTxBytes;
        IPAddress fwlan = IPHelper.Blank;
        int flowtype;
        string dyn = "";
        string contentObject = "";
        long conn;
        string change = "";
        long catID;
        long bid;
        string ai = "";
        string af_object = "";
        string af_action = "";
        string af_service = "";
        string af_type = "";
        string af_policy = "";
        long af_polid;
        string agent = "";
        long countryID;
        string country = "";
        string region = "";
        string city = "";
        // Both timestamps start at DateTime.MinValue, whose Kind is Unspecified. Comparing against
        // MinValue separates a timestamp that was never set from a real one.
        DateTime vpDateTime = DateTime.MinValue;
        DateTime geoLookupDateTime = DateTime.MinValue;
        string action = "";
        WebAddress referrer = WebAddress.None;

        // Field initialisers run before base() is called, so every field already holds its default
        // while WebSchema's constructor runs. The body adds nothing.
        public SonicWALLSonicOSWebSchema()
            : base() { }

        // SourceName and DestinationName hold names only. The matching addresses are kept
        // separately in SourceIPPort and DestinationIPPort, and nothing here keeps the two in
        // step.
        [BasicAttribute]
        [NormalisedAttribute]
        [DisplayName("Source Name")]
        [ImageNameAttribute("Computer")]
        [Description("The resolved name of the source computer.")]
        public string SourceName { get { return this.sourceName; } set { this.sourceName = value; } }

        [BasicAttribute]
        [NormalisedAttribute]
        [DisplayName("Destination Name")]
        [ImageNameAttribute("Computer")]
        [Description("The resolved name of the destination computer.")]
        public string DestinationName { get { return this.destinationName; } set { this.destinationName = value; } }

        [NormalisedAttribute]
        [DisplayName("Source Interface")]
        [ImageNameAttribute("NetworkCard")]
        [Description("The source interface used.")]
        public string SourceInterface { get { return this.sourceInterface; } set { this.sourceInterface = value; } }

        [NormalisedAttribute]
        [DisplayName("Destination Interface")]
        [ImageNameAttribute("NetworkCard")]
        [Description("the destination interface used.")]
        public string DestinationInterface { get { return this.destinationInterface; } set { this.destinationInterface = value; } }

        // Like every property in this class, Message stores whatever string it is given, including
        // null, without trimming or a length limit.
        [BasicAttribute]
        [NormalisedAttribute]
        [ImageNameAttribute("Message")]
        [Description("A brief message describing the event")]
        public string Message { get { return this.message; } set { this.message = value; } }

        // Firewall holds an IPAddress, while FirewallHostName, backed by the field firewallName,
        // holds a name as a string. The two are set independently, so one can be filled while the
        // other stays at its default.
        [DisplayName("Firewall")]
        [ImageNameAttribute("Server")]
        [Description("Indicates the WAN IP Address")]
        public IPAddress Firewall { get { return this.firewall; } set { this.firewall = value; } }

        [BasicAttribute]
        [NormalisedAttribute]
        [DisplayName("Category")]
        [ImageNameAttribute("Category")]
        [Description("The Categories that the hit matched to")]
        public string Category { get { return this.category; } set { this.category = value; } }

        // SerialNumber, MessageID and MessageCount carry the Message attribute. This groups them
        // with Note, Unsynched and Lic, the other three properties that carry it.
        [MessageAttribute]
        [NormalisedAttribute]
        [DisplayName("Serial Number")]
        [ImageNameAttribute("Version")]
        [Description("Indicates the device serial number")]
        public string SerialNumber { get { return this.serialNumber; } set { this.serialNumber = value; } }

        [MessageAttribute]
        [DisplayName("Message ID")]
        [ImageNameAttribute("Id")]
        [Description("Provides the message ID number")]
        public int MessageID { get { return this.messageID; } set { this.messageID = value; } }

        [MessageAttribute]
        [DisplayName("Message Count")]
        [Description("Indicates the number of times the event has occurred")]
        public int MessageCount { get { return this.messageCount; } set { this.messageCount = value; } }

        // The description gives a 0 to 7 scale, but the setter accepts any int, so a value such as
        // 9 or -1 is stored as is. A record never given a priority reads 0, which lies inside that
        // scale.
        [BasicAttribute]
        [DisplayName("Priority")]
        [ImageNameAttribute("Severity")]
        [Description("Displays the event priority level (0 = Emergency .. 7 = Debug)")]
        public int Priority { get { return this.priority; } set { this.priority = value; } }

        [BasicAttribute]
        [ImageNameAttribute("Protocol")]
        [Description("Displays the IP Protocol and detail information")]
        public string Protocol { get { return this.protocol; } set { this.protocol = value; } }

        // [Obsolete] makes the compiler warn at each use of ApplicationProtocol in code. The field
        // and both accessors still work, so existing values keep loading. Mac carries the same
        // attribute.
        [Obsolete]
        [IgnoreAttribute]
        [HiddenAttribute]
        [NormalisedAttribute]
        [DisplayName("Application Protocol")]
        [ImageNameAttribute("ProtocolSite")]
        [Description("Displays the IP Protocol and detail information")]
        public string ApplicationProtocol { get { return this.applicationProtocol; } set { this.applicationProtocol = value; } }

        // Sent and Received are Summable longs, so totals across records are plain additions; for
        // example, records with Sent 1,500 and 2,500 give 4,000.
        [BasicAttribute]
        [ByteSizeAttribute]
        [SummableAttribute]
        [DisplayName("Sent")]
        [Description("Displays the number of bytes sent within connection")]
        public long Sent { get { return this.sent; } set { this.sent = value; } }

        [BasicAttribute]
        [ByteSizeAttribute]
        [SummableAttribute]
        [DisplayName("Received")]
        [Description("Displays the number of bytes received within connection")]
        public long Received { get { return this.received; } set { this.received = value; } }

        [BasicAttribute]
        [NormalisedAttribute]
        [DisplayName("HTTP Method")]
        [ImageNameAttribute("HTTPMethod")]
        [Description("The requested command")]
        public string Operation { get { return this.operation; } set { this.operation = value; } }

        // Result stores the HTTP status as an int, so 404 stays 404. A record without a status
        // reads 0, which is outside the HTTP status range and so stands apart from real codes.
        [BasicAttribute]
        [DisplayName("Status Code")]
        [ImageNameAttribute("StatusCode")]
        [Description("The status is the numeric code indicating the success or failure of the HTTP request.")]
        public int Result { get { return this.result; } set { this.result = value; } }

        [NormalisedAttribute]
        [DisplayName("Firewall Host Name")]
        [ImageNameAttribute("Server")]
        [Description("The resolved name of the firewall computer.")]
        public string FirewallHostName { get { return this.firewallName; } set { this.firewallName = value; } }

        // SourceIPPort and DestinationIPPort hold address and port together. IPEndPoint itself
        // rejects ports outside 0 to 65535, but assigning a whole endpoint here adds no further
        // check and also accepts null.
        [BasicAttribute]
        [DisplayName("Source")]
        [ImageNameAttribute("Computer")]
        public IPEndPoint SourceIPPort { get { return this.sourceIPPort; } set { this.sourceIPPort = value; } }

        [BasicAttribute]
        [DisplayName("Destination")]
        [ImageNameAttribute("Computer")]
        public IPEndPoint DestinationIPPort { get { return this.destinationIPPort; } set { this.destinationIPPort = value; } }

        // CatCode and App store numeric indexes as int, while the names are kept separately in
        // Category and AppName. The class does no lookup between a code and its name.
        [IgnoreAttribute]
        [DisplayName("Code")]
        [ImageNameAttribute("Category")]
        [Description("Index or number representing the category that was matched to this traffic")]
        public int CatCode { get { return this.catCode; } set { this.catCode = value; } }

        [IgnoreAttribute]
        [DisplayName("Application")]
        [ImageNameAttribute("Application")]
        [Description("Index or number representing the application name that was matched to this traffic")]
        public int App { get { return this.app; } set { this.app = value; } }

        [BasicAttribute]
        [NormalisedAttribute]
        [DisplayName("Application Name")]
        [ImageNameAttribute("Application")]
        [Description("The resolved name of the application used.")]
        public string AppName { get { return this.appName; } set { this.appName = value; } }

        [IgnoreAttribute]
        [NormalisedAttribute]
        [DisplayName("Session Type")]
        [ImageNameAttribute("Message")]
        [Description("Applies to syslogs with an associated user session being tracked by the UTM.")]
        public string Sess { get { return this.sess; } set { this.sess = value; } }

        // Dstmac and SrcMac keep MAC addresses as plain strings, so the separator and letter case
        // are whatever the caller stored.
        [DisplayName("Destination MAC")]
        [ImageNameAttribute("Server")]
        [Description("The MAC address of the destination computer.")]
        public string Dstmac { get { return this.dstmac; } set { this.dstmac = value; } }

        // Spkt and Rpkt count packets as long and are tagged both Summable and Ignore.
        [IgnoreAttribute]
        [SummableAttribute]
        [DisplayName("Sent Packets")]
        [Description("Displays the number of packets sent")]
        public long Spkt { get { return this.spkt; } set { this.spkt = value; } }

        [IgnoreAttribute]
        [SummableAttribute]
        [DisplayName("Received Packets")]
        [Description("Display the number of packet received")]
        public long Rpkt { get { return this.rpkt; } set { this.rpkt = value; } }

        // Cdur is Summable although it is a TimeSpan, so totals are TimeSpan additions: 00:00:30
        // plus 00:01:15 gives 00:01:45.
        [BasicAttribute]
        [SummableAttribute]
        [DisplayName("Connection Duration")]
        [Description("Displays the connection duration")]
        public TimeSpan Cdur { get { return this.cdur; } set { this.cdur = value; } }

        [DisplayName("Source MAC")]
        [ImageNameAttribute("Computer")]
        [Description("The MAC address of the source computer.")]
        public string SrcMac { get { return this.srcMac; } set { this.srcMac = value; } }

        [IgnoreAttribute]
        [MessageAttribute]
        [ImageNameAttribute("Message")]
        [Description("Notes about the transaction.")]
        public string Note { get { return this.note; } set { this.note = value; } }

        // Type holds the ICMP type as a string, while IcmpCode holds the code as an int, so the
        // two halves of an ICMP type and code pair are stored in different forms.
        [IgnoreAttribute]
        [ImageNameAttribute("Protocol")]
        [Description("Indicates the ICMP type")]
        public string Type { get { return this.type; } set { this.type = value; } }

        // Rule is a string rather than a number because, per its description, the policy index can
        // include address object names.
        [ImageNameAttribute("Rule")]
        [Description("Displays the Access Rule number causing packet drop. The policy index includes Address Object names")]
        public string Rule { get { return this.rule; } set { this.rule = value; } }

        [IgnoreAttribute]
        [DisplayName("ICMP Code")]
        [ImageNameAttribute("Protocol")]
        [Description("Indicates the ICMP code")]
        public int IcmpCode { get { return this.icmpCode; } set { this.icmpCode = value; } }

        [IgnoreAttribute]
        [HiddenAttribute]
        [Obsolete]
        [DisplayName("MAC")]
        [ImageNameAttribute("Computer")]
        [Description("Provides the source or destination MAC address.")]
        public string Mac { get { return this.mac; } set { this.mac = value; } }

        // Sid is a single long that, per its description, can come from either IPS or
        // Anti-Spyware, so the number alone does not show its source.
        [IgnoreAttribute]
        [DisplayName("Signature ID")]
        [ImageNameAttribute("Id")]
        [Description("Provides either IPS or Anti-Spyware signature ID")]
        public long Sid { get { return this.sid; } set { this.sid = value; } }

        // Spycat and Spypri, like Ipscat and Ipspri, pair a category string with an int priority.
        // As with Priority, no range is enforced on the int.
        [BasicAttribute]
        [DisplayName("Spy Category")]
        [ImageNameAttribute("Category")]
        [Description("Displays the Anti-Spyware category")]
        public string Spycat { get { return this.spycat; } set { this.spycat = value; } }

        [BasicAttribute]
        [DisplayName("Spy Priority")]
        [ImageNameAttribute("Severity")]
        [Description("Displays the Anti-Spyware priority")]
        public int Spypri { get { return this.spypri; } set { this.spypri = value; } }

        [BasicAttribute]
        [DisplayName("IPS Category")]
        [ImageNameAttribute("Category")]
        [Description("Displays the IPS category")]
        public string Ipscat { get { return this.ipscat; } set { this.ipscat = value; } }

        [BasicAttribute]
        [DisplayName("IPS Priority")]
        [ImageNameAttribute("Severity")]
        [Description("Displays the Anti-Spyware priority")]
        public int Ipspri { get { return this.ipspri; } set { this.ipspri = value; } }

        [IgnoreAttribute]
        [NormalisedAttribute]
        [DisplayName("Interface")]
        [ImageNameAttribute("Category")]
        [Description("Displays the interface on which statistics are reported")]
        public string Iface { get { return this.iface; } set { this.iface = value; } }

        // UcastRx, UcastTx, BcastRx, BcastTx, GoodRxBytes and GoodTxBytes are all Summable longs
        // tagged Ignore and ExcludeAutoAnalysis. Iface holds the name of the interface they were
        // reported on.
        [IgnoreAttribute]
        [ExcludeAutoAnalysisAttribute]
        [SummableAttribute]
        [DisplayName("Unicast Packets Received")]
        [Description("Displays the unicast packets received")]
        public long UcastRx { get { return this.ucastRx; } set { this.ucastRx = value; } }

        [IgnoreAttribute]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute]
        [DisplayName("Unicast Packets Transmitted")]
        [Description("Displays the unicast packets transmitted")]
        public long UcastTx { get { return this.ucastTx; } set { this.ucastTx = value; } }

        [IgnoreAttribute]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute]
        [DisplayName("Broadcast Packets Received")]
        [Description("Displays the broadcast packets received")]
        public long BcastRx { get { return this.bcastRx; } set { this.bcastRx = value; } }

        [IgnoreAttribute]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute]
        [DisplayName("Broadcast Packets Transmitted")]
        [Description("Displays the broadcast packets transmitted")]
        public long BcastTx { get { return this.bcastTx; } set { this.bcastTx = value; } }

        [IgnoreAttribute]
        [DisplayName("Application ID")]
        [ImageNameAttribute("Id")]
        [Description("Provides the application ID")]
        public long Appid { get { return this.appid; } set { this.appid = value; } }

        // Vpnpolicy holds the source-side policy name and DstVpnpolicy the destination side. Only
        // the source one is tagged Basic, while the destination one is Ignore and Normalised.
        [BasicAttribute]
        [DisplayName("Source VPN Policy")]
        [ImageNameAttribute("Policy")]
        [Description("Displays the source VPN policy name of event")]
        public string Vpnpolicy { get { return this.vpnpolicy; } set { this.vpnpolicy = value; } }

        [BasicAttribute]
        [DisplayName("Source Zone")]
        [ImageNameAttribute("Network")]
        [Description("Displays Source Zone")]
        public string SrcZone { get { return this.srcZone; } set { this.srcZone = value; } }

        [BasicAttribute]
        [DisplayName("Destination Zone")]
        [ImageNameAttribute("Network")]
        public string DstZone { get { return this.dstZone; } set { this.dstZone = value; } }

        [BasicAttribute]
        [DisplayName("Application Category")]
        [ImageNameAttribute("Category")]
        [Description("Displays the application category")]
        public string Appcat { get { return this.appcat; } set { this.appcat = value; } }

        // NatSrcIPPort and NatDstIPPORT sit beside SourceIPPort and DestinationIPPort, so a record
        // can keep both the original and the translated endpoints. Nothing checks that the pairs
        // differ or are both filled.
        [BasicAttribute]
        [DisplayName("Nat Source")]
        [ImageNameAttribute("Computer")]
        [Description("Displays the NAT’ed source IP address")]
        public IPEndPoint NatSrcIPPort { get { return this.natSrcIPPort; } set { this.natSrcIPPort = value; } }

        [BasicAttribute]
        [DisplayName("Nat Destination")]
        [ImageNameAttribute("Computer")]
        [Description("Displays the NAT’ed Destination IP address")]
        public IPEndPoint NatDstIPPORT { get { return this.natDstIPPORT; } set { this.natDstIPPORT = value; } }

        // Gcat, Filetxstatus, CatID and Bid are long identifiers or status codes stored as given.
        // CatID is a long while CatCode is an int, and the two are set independently.
        [IgnoreAttribute]
        [DisplayName("Group Category")]
        [ImageNameAttribute("Category")]
        [Description("Display event group category when using Enhanced Syslog")]
        public long Gcat { get { return this.gcat; } set { this.gcat = value; } }

        [IgnoreAttribute]
        [DisplayName("File tx status")]
        [ImageNameAttribute("Success")]
        public long Filetxstatus { get { return this.filetxstatus; } set { this.filetxstatus = value; } }

        [IgnoreAttribute]
        [NormalisedAttribute]
        [DisplayName("Destination VPN Policy")]
        [ImageNameAttribute("Policy")]
        [Description("Displays the destination VPN policy name of event")]
        public string DstVpnpolicy { get { return this.dstVpnpolicy; } set { this.dstVpnpolicy = value; } }

        // Usestandbysa is an int although the description names only 1 or 0. Any other int is
        // stored unchanged.
        [IgnoreAttribute]
        [DisplayName("Use standby SA")]
        [ImageNameAttribute("Flag")]
        [Description("Displays whether standby SA is in use (“1” or “0”) for GMS management")]
        public int Usestandbysa { get { return this.usestandbysa; } set { this.usestandbysa = value; } }

        [IgnoreAttribute]
        [MessageAttribute]
        [Description("Reports the time since last local change in seconds")]
        public TimeSpan Unsynched { get { return this.unsynched; } set { this.unsynched = value; } }

        [IgnoreAttribute]
        [NormalisedAttribute]
        [ImageNameAttribute("Computer")]
        [Description("Displays the client (station) on which event occurred")]
        public string Station { get { return this.station; } set { this.station = value; } }

        [IgnoreAttribute]
        [ImageNameAttribute("Signal")]
        [Description("Displays the SonicPoint radio on which event occurred")]
        public string Radio { get { return this.radio; } set { this.radio = value; } }

        // PT is a string, so a combined value in the 'hhh.sss' form from the description, such as
        // '80.443', keeps both ports as separate parts. A numeric type would not keep them apart.
        [IgnoreAttribute]
        [NormalisedAttribute]
        [DisplayName("Protocol Port")]
        [ImageNameAttribute("ProtocolSite")]
        [Description("Displays the HTTP/HTTPS management port(rendered as 'hhh.sss') the SonicPoint radio on which event occurred")]
        public string PT { get { return this.pt; } set { this.pt = value; } }

        // Npcs holds a WebAddress rather than a string and is Normalised like the other text-like
        // fields.
        [IgnoreAttribute]
        [NormalisedAttribute]
        [DisplayName("Network Packet Capture System")]
        [ImageNameAttribute("Site")]
        [Description("Applicable only when Network Packet Capture System(NPCS Solera) is enabled, displays URL of an NPCS object")]
        public WebAddress Npcs { get { return this.npcs; } set { this.npcs = value; } }

        // Sender and Recipient are plain strings tagged EmailAddress. Their setters do not check
        // that a value is a well-formed address, and both use the "Email" form of the Normalised
        // attribute.
        [IgnoreAttribute]
        [EmailAddressAttribute]
        [NormalisedAttribute("Email")]
        [Description("The address that sent the email")]
        [ImageNameAttribute("Sender")]
        public string Sender { get { return this.sender; } set { this.sender = value; } }

        [IgnoreAttribute]
        [EmailAddressAttribute]
        [NormalisedAttribute("Email")]
        [Description("The address that received the email")]
        [ImageNameAttribute("Recipient")]
        public string Recipient { get { return this.recipient; } set { this.recipient = value; } }

        [IgnoreAttribute]
        [MessageAttribute]
        [DisplayName("Number of Licenses")]
        [ImageNameAttribute("Version")]
        [Description("Indicates the number of licenses for firewalls with limited modes")]
        public long Lic { get { return this.lic; } set { this.lic = value; } }

        [IgnoreAttribute]
        [DisplayName("Interval")]
        [Description("Displays the GMS message interval in seconds")]
        public TimeSpan I { get { return this.i; } set { this.i = value; } }

        [IgnoreAttribute]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute]
        [DisplayName("Good Packets Received")]
        [Description("Indicates the well-formed bytes received")]
        public long GoodRxBytes { get { return this.goodRxBytes; } set { this.goodRxBytes = value; } }

        [IgnoreAttribute]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute]
        [DisplayName("Good Packets Transmitted")]
        [Description("Indicates the well-formed bytes transmitted")]
        public long GoodTxBytes { get { return this.goodTxBytes; } set { this.goodTxBytes = value; } }

        // Fwlan is a separate address from Firewall, whose description ties it to the WAN side.
        // Both start at IPHelper.Blank.
        [IgnoreAttribute]
        [NormalisedAttribute]
        [DisplayName("Firewall LAN IP")]
        [ImageNameAttribute("Server")]
        [Description("Indicates the LAN zone IP address")]
        public IPAddress Fwlan { get { return this.fwlan; } set { this.fwlan = value; } }

        [IgnoreAttribute]
        [DisplayName("Flow Type")]
        [ImageNameAttribute("Flag")]
        [Description("Indicates the flow type when Flow Reporting is disabled")]
        public int Flowtype { get { return this.flowtype; } set { this.flowtype = value; } }

        // Dyn, ContentObject and Change are Normalised strings kept exactly as set.
        [IgnoreAttribute]
        [NormalisedAttribute]
        [DisplayName("Dynamic Status")]
        [ImageNameAttribute("Event")]
        [Description("Displays the HA and dialup connection state")]
        public string Dyn { get { return this.dyn; } set { this.dyn = value; } }

        [IgnoreAttribute]
        [NormalisedAttribute]
        [DisplayName("Content Object")]
        [ImageNameAttribute("Rule")]
        [Description("Indicates rule name")]
        public string ContentObject { get { return this.contentObject; } set { this.contentObject = value; } }

        // Conn stores a count of connections as a long, and like other counters it reads 0 when
        // unset.
        [IgnoreAttribute]
        [DisplayName("Number of Connections")]
        [ImageNameAttribute("Version")]
        [Description("Indicates the number of connections in use")]
        public long Conn { get { return this.conn; } set { this.conn = value; } }

        [IgnoreAttribute]
        [NormalisedAttribute]
        [ImageNameAttribute("Server")]
        [Description("Displays the basename of the firewall web page that performed the last configuration change")]
        public string Change { get { return this.change; } set { this.change = value; } }

        [IgnoreAttribute]
        [DisplayName("Category ID")]
        [ImageNameAttribute("Id")]
        [Description("Indicates the category ID of the rule")]
        public long CatID { get { return this.catID; } set { this.catID = value; } }

        [IgnoreAttribute]
        [DisplayName("Blade ID")]
        [ImageNameAttribute("Id")]
        [Description("Indicates the blade that originated the event and applies only to products with blade architecture")]
        public long Bid { get { return this.bid; } set { this.bid = value; } }

        // Ai names a WAN interface as a string, independent of SourceInterface and
        // DestinationInterface.
        [IgnoreAttribute]
        [NormalisedAttribute]
        [DisplayName("Active Interface")]
        [ImageNameAttribute("NetworkCard")]
        [Description("Displays the Active WAN Interface.")]
        public string Ai { get { return this.ai; } set { this.ai = value; } }

        // The six Af_ properties describe a matched Application Policy, and all six are tagged
        // Ignore. Af_polid is the only numeric one.
        [IgnoreAttribute]
        [NormalisedAttribute]
        [DisplayName("Application Policy Object")]
        [ImageNameAttribute("Policy")]
        [Description("Displays the custom Application Policy object name")]
        public string Af_object { get { return this.af_object; } set { this.af_object = value; } }

        [IgnoreAttribute]
        [NormalisedAttribute]
        [DisplayName("Application Policy Action")]
        [ImageNameAttribute("Action")]
        [Description("Displays the Application Policy action")]
        public string Af_action { get { return this.af_action; } set { this.af_action = value; } }

        [IgnoreAttribute]
        [NormalisedAttribute]
        [DisplayName("Application Policy Service")]
        [ImageNameAttribute("Event")]
        [Description("Displays the Application Policy service name.")]
        public string Af_service { get { return this.af_service; } set { this.af_service = value; } }

        [IgnoreAttribute]
        [NormalisedAttribute]
        [DisplayName("Application Policy Type")]
        [ImageNameAttribute("Event")]
        [Description("Displays the Application Policy type.")]
        public string Af_type { get { return this.af_type; } set { this.af_type = value; } }

        [IgnoreAttribute]
        [NormalisedAttribute]
        [DisplayName("Application Policy")]
        [ImageNameAttribute("Policy")]
        [Description("Displays the Application Policy.")]
        public string Af_policy { get { return this.af_policy; } set { this.af_policy = value; } }

        [IgnoreAttribute]
        [DisplayName("Application Policy ID")]
        [ImageNameAttribute("Id")]
        [Description("Displays the Application Filter Policy ID")]
        public long Af_polid { get { return this.af_polid; } set { this.af_polid = value; } }

        [NormalisedAttribute]
        [DisplayName("Agent")]
        [ImageNameAttribute("Agent")]
        [Description("The user agent of the client.")]
        public string Agent { get { return this.agent; } set { this.agent = value; } }

        // CountryID stores a numeric code beside the Country, Region and City names. Nothing here
        // derives one from the other.
        [IgnoreAttribute]
        [DisplayName("Country ID")]
        [ImageNameAttribute("Id")]
        [Description("Displays the Country ID")]
        public long CountryID { get { return this.countryID; } set { this.countryID = value; } }

        [NormalisedAttribute]
        [ImageNameAttribute("Site")]
        [Description("The country name.")]
        public string Country { get { return this.country; } set { this.country = value; } }

        [NormalisedAttribute]
        [ImageNameAttribute("Site")]
        [Description("The region name.")]
        public string Region { get { return this.region; } set { this.region = value; } }

        [NormalisedAttribute]
        [ImageNameAttribute("Site")]
        [Description("The city name.")]
        public string City { get { return this.city; } set { this.city = value; } }

        // VPDateTime and GeoLookupDateTime are Ignore-tagged DateTimes with no Description. Their
        // MinValue default marks them as unset.
        [IgnoreAttribute]
        [DisplayName("VP DateTime")]
        [ImageNameAttribute("Date")]
        public DateTime VPDateTime { get { return this.vpDateTime; } set { this.vpDateTime = value; } }

        [IgnoreAttribute]
        [DisplayName("Geo Lookup Timestamp")]
        [ImageNameAttribute("Date")]
        public DateTime GeoLookupDateTime { get { return this.geoLookupDateTime; } set { this.geoLookupDateTime = value; } }

        // Action is Basic and Normalised and is kept separately from Af_action, which holds the
        // Application Policy action.
        [BasicAttribute]
        [NormalisedAttribute]
        [ImageNameAttribute("Action")]
        [Description("Actions taken by the device.")]
        public string Action { get { return this.action; } set { this.action = value; } }

        // Referrer is one of the three members named by string in SummaryOriginDomain on the
        // class, together with Result and Category. Renaming any of them means changing that
        // attribute too.
        [BasicAttribute]
        [ImageNameAttribute("Site")]
        [Description("The site that the client reports having been referred from.")]
        public WebAddress Referrer { get { return this.referrer; } set { this.referrer = value; } }
    }
}
