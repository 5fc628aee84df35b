/*
 * Holds one Cisco ASA/FirePOWER Threat Defense log record as a set of settable properties on a
 * WebSchema subclass. These cover the event header (event, facility, severity, mnemonic), then
 * interfaces, zones, endpoints, counters, policies, rule, identity, duration and URL category and
 * reputation. No parsing happens here: each setter stores its value unchanged, so whatever fills a
 * record decides the formats and the splitting. Metadata such as display names, images, Basic,
 * Normalised, Summable and Ignore lives in attributes on the class and its properties. The class
 * is marked Obsolete, so any code that references it gets a compiler warning.
 */
using System;
using System.Net;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
    // test lines:
    // 2004-05-16 15:28:05 CiscoSnort Event:%ASA-3-107001: RADIUS encountered a potential denial. Reject the PPTP connection
    // 2004-08-24 11:38:35 203.0.113.33 %ASA-3-113007: Session could not be established due to resource/memory unavailability.\nvpnaa0ecb00001002ctice:Error: Unable to remove PeerTblEntry\nvpnaa0ecb00001002ctice:Could not delete CryptoMap entry
    // Sep  8 13:04:24 SortOfSyslogIdent %ASA-4-405003: IP  duplicate address 0.0.0.30 MAC 0003.e3b1.c000 detected on P3;hi-node;R1;3;10.1.11.1
    // Sep  8 13:04:24 SortOfSyslogIdent %ASA-4-405003: IP  duplicate address 0.0.0.30 MAC 0003.e3b1.c000 detected on P3;hi-node;R1;3;10.1.11.1
    // Sep  8 13:04:11 SortOfSyslogIdent %ASA-4-406002: Fixup FTP from P3:10.1.1.1/4444 to P1:10.1.1.200/21000 - Connection terminated; protocol violation
    // Sep  8 13:04:24 SortOfSyslogIdent %ASA-7-604101: DHCP client interface outside: Allocated ip = 172.23.49.160, mask = 255.255.255.0, gw = 172.23.49.1:67 UDP  SourceSport 68  DestIP destinationPort
    // 012345678901234567890123456789012345678901234567890123456789012345678901234567890
    // 0         1         2         3         4         5         6         7         8

    [Serializable, DisplayName("Cisco with FirePOWER Threat Defense")]
    [Obsolete]
    [SummaryOriginDomain("URLCategory")]
    [FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[SourceIPPort.Address.ToString]" }, typeof(string), "User")]
    public class CiscoASAFPTDSchema : WebSchema
    {
        // The string fields start as "", so a record whose line lacked a value reads back an empty
        // string rather than null; the four interface and zone fields below are the exception.
        private String eventType = "";
        private String facility = "";
        private String severity = "";
        private String mnemonic = "";
        private String client = "";
        private String protocol = "";
        private String netProto = "";
        // Unlike the neighbouring strings, these four have no initializer, so InterfaceIngress,
        // InterfaceEgress, ZoneIngress and ZoneEgress return null until they are set, and readers
        // must allow for null.
        private string ifaceIngress;
        private string ifaceEgress;
        private string zoneIngress;
        private string zoneEgress;
        private IPEndPoint sourceIPPort = new IPEndPoint(IPAddress.Any, 0);
        private IPEndPoint destinationIPPort = new IPEndPoint(IPAddress.Any, 0);
        // The counters are long and default to 0, so a single value beyond int range, such as a
        // 3,000,000,000-byte transfer, still fits in one field.
        private long initiatorPackets = 0;
        private long responderPackets = 0;
        private long initiatorBytes = 0;
        private long responderBytes = 0;
        private string napPolicy = "";
        private string prefilterPolicy = "";
        private string acPolicy = "";
        private string rule = "";
        private string ruleAction = "";
        private String identity = "";
        // Duration starts at TimeSpan.Zero, so a record with no duration reads as 00:00:00 and
        // can't be told apart from a connection that really lasted zero time.
        private TimeSpan duration = TimeSpan.Zero;
        private string urlCategory = "";
        private string urlReputation = "";

        // A record built with this constructor holds only the field defaults above until its
        // setters are called; nothing here requires the properties to be set in any order.
        public CiscoASAFPTDSchema() { }

        #region header fields
        // Event, Facility, Severity and Mnemonic are stored independently: setting Event fills
        // none of the other three, so whoever parses a line must set each part itself. For the
        // sample header %ASA-3-107001, the three parts named in the descriptions would be ASA, 3
        // and 107001.
        [Description("The reason why this record was logged if its not a SFIMS/SourceFire log line."), Basic(), Normalised(), ImageName("Event")]
        public String Event
        {
            get { return eventType; }
            set { eventType = value; }
        }

        [Description("The program that fired the event. This is the first part of the Event field."), Basic()]
        public String Facility
        {
            get { return facility; }
            set { facility = value; }
        }

        // Severity is held as text, so ordering records by it compares strings and "10" sorts
        // before "2"; convert it to a number first where numeric order matters.
        [Description("How severe the event is. 1 = most important. This is the second part of the Event field."), Basic()]
        public String Severity
        {
            get { return severity; }
            set { severity = value; }
        }

        [Description("A number representing the type of data in this record. This is the third part of the Event field."), Basic()]
        public String Mnemonic
        {
            get { return mnemonic; }
            set { mnemonic = value; }
        }
        #endregion
        #region NAP fields

        [Normalised()]
        public String Client
        {
            get { return client; }
            set { client = value; }
        }

        [Description("The protocol used over the network in the transfer of the data."), DisplayName("Application Protocol"), Normalised(), ImageName("Protocol")]
        public String Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }

        [Ignore()]
        [DisplayName("Network Protocol"), Normalised(), ImageName("Protocol")]
        public String NetProto
        {
            get { return netProto; }
            set { netProto = value; }
        }
	    
        [Description("The name of the interface used for incoming data"), DisplayName("Interface Ingress"), Normalised(), ImageName("NetworkCard")]
        public string InterfaceIngress
        {
            get { return ifaceIngress; }
            set { ifaceIngress = value; }
        }

        [Description("The name of the interface used for outgoing data"), DisplayName("Interface Egress"), Normalised(), ImageName("NetworkCard")]
        public string InterfaceEgress
        {
            get { return ifaceEgress; }
            set { ifaceEgress = value; }
        }

        [Description("The name of the network area used for incoming data"), DisplayName("Zone Ingress"), Normalised(), ImageName("IDP")]
        public string ZoneIngress
        {
            get { return zoneIngress; }
            set { zoneIngress = value; }
        }

        [Description("The name of the network area used for outgoing data"), DisplayName("Zone Egress"), Normalised(), ImageName("IDP")]
        public string ZoneEgress
        {
            get { return zoneEgress; }
            set { zoneEgress = value; }
        }

        // NetProto and the two packet counters are the only properties here marked Ignore. The
        // packet counters are also Summable, while the byte counters that follow drop Ignore and
        // add ByteSize.
        [Ignore(),Description("A piece of a message transmitted over a packet-switching network."),DisplayName("Initiator Packets"), Summable()]
        public long InitiatorPackets
        {
            get { return initiatorPackets; }
            set { initiatorPackets = value; }
        }

        [Ignore(), Description("A piece of a message transmitted over a packet-switching network."), DisplayName("Responder Packets"), Summable()]
        public long ResponderPackets
        {
            get { return responderPackets; }
            set { responderPackets = value; }
        }

        [DisplayName("Initiator Bytes"), ByteSize(), Summable()]
        public long InitiatorBytes
        {
            get { return initiatorBytes; }
            set { initiatorBytes = value; }
        }

        [DisplayName("Responder Bytes"), ByteSize(), Summable()]
        public long ResponderBytes
        {
            get { return responderBytes; }
            set { responderBytes = value; }
        }

        // SourceIPPort and DestinationIPPort return the stored IPEndPoint instance itself, so
        // changing the Port or Address of the returned object changes the record too.
        [DisplayName("Source"), ImageName("Computer"), Basic()]
        public IPEndPoint SourceIPPort
        {
            get { return sourceIPPort; }
            set { sourceIPPort = value; }
        }

        [DisplayName("Destination"), ImageName("Computer"), Basic()]
        public IPEndPoint DestinationIPPort
        {
            get { return destinationIPPort; }
            set { destinationIPPort = value; }
        }

        // The three policy names, the rule and its action are independent strings; nothing here
        // links a RuleAction to its Rule or checks one against the other.
        [Description("The nap policy that applies to this record."), DisplayName("NAP Policy"), Normalised(), ImageName("Policy"), Basic()]
        public string NapPolicy
        {
            get { return napPolicy; }
            set { napPolicy = value; }
        }

        [Description("The policy that applies to this record."), DisplayName("Prefilter Policy"), Normalised(), ImageName("Policy")]
        public string PrefilterPolicy
        {
            get { return prefilterPolicy; }
            set { prefilterPolicy = value; }
        }

        [Description("The policy that applies to this record."), DisplayName("AC Policy"), Normalised(), ImageName("Policy")]
        public string ACPolicy
        {
            get { return acPolicy; }
            set { acPolicy = value; }
        }

        [Description("The rule triggered by the hit."), DisplayName("Access Control Rule Name"), Normalised(), ImageName("Rule"), Basic()]
        public string Rule
        {
            get { return rule; }
            set { rule = value; }
        }

        [Description("The action taken by the triggered rule."), DisplayName("Access Control Rule Action"), Normalised(), ImageName("Action")]
        public string RuleAction
        {
            get { return ruleAction; }
            set { ruleAction = value; }
        }

        [Description("The first identity matched with this request in order of granularity."), DisplayName("Identity"), Normalised(), ImageName("Device"), Basic()]
        public String Identity
        {
            get { return identity; }
            set { identity = value; }
        }

        [Description("The duration of the connection."), Basic()]
        public TimeSpan Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        // content/application category
        [Description("URL Category that matched the content in this transaction"), DisplayName("URL Category"), Normalised(), ImageName("Category"), Basic()]
        public string URLCategory
        {
            get { return urlCategory; }
            set { urlCategory = value; }
        }

        // URLCategory backs the field named by the class's SummaryOriginDomain attribute.
        // URLReputation is kept as text, so reputation levels compare as strings rather than
        // numbers.
        [Description("The Reputation level of the url"), DisplayName("URL Reputation"), Normalised(), Basic(), ImageName("Severity")]
        public string URLReputation
        {
            get { return urlReputation; }
            set { urlReputation = value; }
        }
        #endregion
    }
}
