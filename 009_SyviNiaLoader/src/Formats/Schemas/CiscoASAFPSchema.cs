namespace SyviNia.Loader.Formats.Schemas
{
    using System;
    using System.Net;
    using SyviNia.Common;
    using SyviNia.Library;

    /// <summary>
    /// Record for one firewall log line. The loader resets and refills it per line, so each field
    /// must return to its default in Clear before the next line is parsed. The fallback summary
    /// builds a User key from the User value and the source address text.
    /// </summary>
    [Serializable]
    [DisplayName("Cisco with FirePOWER")]
    [SummaryOriginDomain("Category", "Referrer")]
    [FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[SourceIPPort.Address.ToString]" }, typeof(string), "User")]
    public class CiscoASAFPSchema : WebSchema
    {
        // String fields start as empty strings rather than null, so display and grouping code can
        // read them before a parser assigns anything.
        private string acPolicy = "";
        private string actionEvent = "";
        private string connectionType = "";
        // This is a one-element array holding an empty string, not an empty array. Code that
        // counts categories sees one entry on a record with no category.
        private string[] category = new string[] { "" };
        private string client = "";
        private string clientVer = "";
        private string context = "";
        // Counters start at zero so that summing over records that never set them adds nothing.
        private long fileCount = 0L;
        private string de = "";
        private string dNSQuery = "";
        private string dNSRecordType = "";
        private string dNSResponseType = "";
        private string destCountry = "";
        // TimeSpan.Zero marks "no TTL reported". Because DNS_TTL is summable, a zero adds nothing
        // to a total.
        private TimeSpan dNS_TTL = TimeSpan.Zero;
        private TimeSpan duration = TimeSpan.Zero;
        private IPEndPoint destinationIPPort = new IPEndPoint(IPAddress.Any, 0);
        private string facility = "";
        private long gid = 0L;
        private string icmpCode = "";
        private string icmpType = "";
        private string identity = "";
        private long initiatorBytes = 0L;
        private long initiatorPackets = 0L;
        private long iPSCount = 0L;
        // The interface and security zone fields have no initialiser, so they are null until set.
        // Clear sets them to empty strings.
        private string ifaceEgress;
        private string ifaceIngress;
        private string classification = "";
        private string message = "";
        private string mnemonic = "";
        private string napPolicy = "";
        private long statusCode = 0L;
        private long noFileEvents = 0L;
        private long noIPSEvents = 0L;
        private string netBIOSDomain = "";
        private string netProto = "";
        // The default comes from IPHelper.Blank. Clear assigns the same value, so a reset record
        // matches a fresh one.
        private IPAddress originalClientIP = IPHelper.Blank;
        private string policy = "";
        private int priority = 0;
        private string protocol = "";
        private string referencedHost = "";
        // WebAddress.None is also the value Clear restores. Comparisons against None therefore
        // work the same for fresh and reset records.
        private WebAddress referrer = WebAddress.None;
        private long responderBytes = 0L;
        private long responderPackets = 0L;
        private string rule = "";
        private string ruleAction = "";
        private string ruleReason = "";
        // The three obsolete category strings default to "-" rather than an empty string.
        private string securityIntelCategory = "-";
        private string securityIntelMatchIP = "";
        private string securityZoneEgress;
        private string securityZoneIngress;
        private string server = "";
        private string sFIMS = "";
        private string sinkhole = "";
        private long revision = 0L;
        private long sid = 0L;
        private string sourceCountry = "";
        private IPEndPoint sourceIPPort = new IPEndPoint(IPAddress.Any, 0);
        private string prefilterPolicy = "";
        private string sSLActualAction = "";
        private string sSLCertificate = "";
        private string sSLCipherSuite = "";
        private string sSLExpectedAction = "";
        private string sSLFlowStatus = "";
        private string sSLIssuerCn = "";
        private string sSLIssuerCountry = "";
        private string sSLIssuerOrg = "";
        private string sSLIssuerOU = "";
        private string sSLurlCategory = "-";
        private string sSLRuleName = "";
        private string sSLServerCertStatus = "";
        private string sSLServerName = "";
        private string sSLSessionID = "";
        private string sSLSubjectCN = "";
        private string sSLSubjectCountry = "";
        private string sSLSubjectOrg = "";
        private string sSLSubjectOU = "";
        private string sSLTicketID = "";
        // DateTime.MinValue marks "no certificate date". Code that works out certificate age or
        // validity has to skip this value, or it gets spans of thousands of years.
        private DateTime sSLValidEndDate = DateTime.MinValue;
        private DateTime sSLValidStartDate = DateTime.MinValue;
        private string severity = "";
        private string sslVer = "";
        private string tCPFlags = "";
        private string urlCategory = "-";
        private string urlReputation = "";
        // This field is protected, unlike the others, so a derived schema can read it directly.
        // The UserAgent property is still the path Clear uses.
        protected string userAgent = "";
        private string webApp = "";

        /// <summary>
        /// Constructor
        /// </summary>
        public CiscoASAFPSchema() : base()
        {
        }

        // Resets every listed field so one instance can be reused for each imported line. Any
        // field a parser sets must be reset here too. Otherwise a value from one line carries over
        // into later lines that do not set it.
        internal void Clear()
        {
            // The inherited WebSchema fields are reset first, with the same empty values used for
            // this class's own fields.
            DateTime = DateTime.MinValue;
            User = String.Empty;
            Site = WebAddress.None;
            Size = 0L;

            Server = string.Empty;
            SFIMS = string.Empty;
            ConnectionType = string.Empty;
            Client = string.Empty;
            Protocol = string.Empty;

            WebApp = string.Empty;
            Rule = string.Empty;
            RuleAction = string.Empty;
            RuleReason = string.Empty;
            URLReputation = string.Empty;

            InterfaceIngress = string.Empty;
            InterfaceEgress = string.Empty;
            SecurityZoneIngress = string.Empty;
            SecurityZoneEgress = string.Empty;
            SecurityIntelMatchIP = string.Empty;

            ClientVersion = string.Empty;
            NoFileEvents = 0L;
            NoIPSEvents = 0L;

            TCPFlags = string.Empty;
            NetBIOSDomain = string.Empty;

            InitiatorPackets = 0L;
            ResponderPackets = 0L;
            InitiatorBytes = 0L;
            ResponderBytes = 0L;

            Context = string.Empty;
            SSLRuleName = string.Empty;
            SSLFlowStatus = string.Empty;
            SSLCipherSuite = string.Empty;
            SSLCertificate = string.Empty;

            SSLSubjectCN = string.Empty;
            SSLSubjectCountry = string.Empty;
            SSLSubjectOU = string.Empty;
            SSLSubjectOrg = string.Empty;
            SSLIssuerCn = string.Empty;

            SSLIssuerCountry = string.Empty;
            SSLIssuerOU = string.Empty;
            SSLIssuerOrg = string.Empty;
            SSLValidStartDate = DateTime.MinValue;
            SSLValidEndDate = DateTime.MinValue;
            SSLVersion = string.Empty;

            SSLServerCertStatus = string.Empty;
            SSLActualAction = string.Empty;
            SSLExpectedAction = string.Empty;
            SSLServerName = string.Empty;

            SSLSessionID = string.Empty;
            SSLTicketID = string.Empty;
            // A new IPEndPoint is created for each reset, not shared. A record already handed on
            // keeps its own endpoint object, and that object is not changed by later lines.
            SourceIPPort = new IPEndPoint(IPAddress.Any, 0);
            DestinationIPPort = new IPEndPoint(IPAddress.Any, 0);
            NetProto = string.Empty;

            SourceCountry = string.Empty;
            DestCountry = string.Empty;
            De = string.Empty;
            Policy = string.Empty;
            NapPolicy = string.Empty;

            DNSResponseType = string.Empty;
            Sinkhole = string.Empty;
            PrefilterPolicy = string.Empty;
            UserAgent = string.Empty;
            StatusCode = 0L;

            FileCount = 0L;
            // This must match the field initialiser, so "blank" means the same thing before and
            // after a reset.
            OriginalClientIP = IPHelper.Blank;
            Referrer = WebAddress.None;
            ReferencedHost = string.Empty;
            IPSCount = 0L;

            IcmpType = string.Empty;
            IcmpCode = string.Empty;
            Message = string.Empty;
            DNSRecordType = string.Empty;
            DNSQuery = string.Empty;

            ACPolicy = string.Empty;
            Classification = string.Empty;
            // Zero here matches the field default and keeps reset records neutral in DNS TTL sums.
            DNS_TTL = TimeSpan.Zero;
            Revision = 0L;
            SID = 0L;

            GID = 0L;
            // Priority is an int, unlike the long counters, so its zero is the int literal.
            Priority = 0;
            // A new single-empty-entry array, matching the initialiser. An array handed out
            // earlier is replaced, not emptied in place, so a holder of that array still sees its
            // old contents.
            Category = new string[] { "" };
            Event = string.Empty;
            Facility = string.Empty;

            Severity = string.Empty;
            Mnemonic = string.Empty;
            Identity = string.Empty;
            // Duration is reset last. Any field added to this class needs a matching line in this
            // method.
            Duration = TimeSpan.Zero;
        }

        /// <summary>
        /// Gets or sets the server
        /// </summary>
        [Normalised]
        [DisplayName("Server")]
        [ImageName("Server")]
        public string Server
        {
            // Server, like the other Normalised strings, is stored exactly as assigned. Any
            // normalising is done by whatever reads the attribute, not by this setter.
            get { return server; }
            set { server = value; }
        }

        /// <summary>
        /// Gets or sets the SFIMS
        /// </summary>
        [Normalised]
        [DisplayName("SFIMS/SourceFire")]
        [ImageName("IDP")]
        public string SFIMS
        {
            get { return sFIMS; }
            set { sFIMS = value; }
        }

        /// <summary>
        /// Gets or sets the connection type
        /// </summary>
        [Basic]
        [Normalised]
        [DisplayName("Connection Type")]
        [ImageName("Action")]
        public string ConnectionType
        {
            get { return connectionType; }
            set { connectionType = value; }
        }

        /// <summary>
        /// Gets or sets the client
        /// </summary>
        [Normalised]
        public string Client
        {
            get { return client; }
            set { client = value; }
        }

        /// <summary>
        /// Gets or sets the protocol
        /// </summary>
        [Normalised]
        [DisplayName("Application Protocol")]
        [ImageName("Protocol")]
        [Description("The protocol used over the network in the transfer of the data.")]
        public string Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }

        /// <summary>
        /// Gets or sets the web application
        /// </summary>
        [Basic]
        [Normalised]
        [DisplayName("Web Application")]
        [ImageName("Application")]
        public string WebApp
        {
            get { return webApp; }
            set { webApp = value; }
        }

        /// <summary>
        /// Gets or sets the rule
        /// </summary>
        [Basic]
        [Normalised]
        [DisplayName("Access Control Rule Name")]
        [ImageName("Rule")]
        [Description("The rule triggered by the hit.")]
        public string Rule
        {
            get { return rule; }
            set { rule = value; }
        }

        /// <summary>
        /// Gets or sets the rule action
        /// </summary>
        [Normalised]
        [DisplayName("Access Control Rule Action")]
        [ImageName("Action")]
        [Description("The action taken by the triggered rule.")]
        public string RuleAction
        {
            get { return ruleAction; }
            set { ruleAction = value; }
        }

        /// <summary>
        /// Gets or sets the rule reason
        /// </summary>
        [Normalised]
        [DisplayName("Access Control Rule Reason")]
        [ImageName("Message")]
        [Description("The reason the rule action occurred.")]
        public string RuleReason
        {
            get { return ruleReason; }
            set { ruleReason = value; }
        }

        /// <summary>
        /// URL Category.
        /// </summary>
        [Obsolete]
        [Hidden]
        [Ignore]
        [Normalised]
        [DisplayName("URL Category")]
        [ImageName("Category")]
        [Description("The Categories that the url matched to")]
        public string URLCategory
        {
            // This property is obsolete, hidden and ignored. It is not reset by Clear, so it keeps
            // the "-" default unless a parser assigns it. The Category array is the field exposed
            // for category data.
            get { return urlCategory; }
            set { urlCategory = value; }
        }

        /// <summary>
        /// Gets or sets the Url Reputation.
        /// </summary>
        [Basic]
        [Normalised]
        [DisplayName("URL Reputation")]
        [ImageName("Severity")]
        [Description("The Reputation level of the url")]
        public string URLReputation
        {
            get { return urlReputation; }
            set { urlReputation = value; }
        }

        /// <summary>
        /// Gets or sets the interface ingress
        /// </summary>
        [Normalised]
        [DisplayName("Interface Ingress")]
        [ImageName("NetworkCard")]
        [Description("The name of the interface used for incoming data")]
        public string InterfaceIngress
        {
            // Returns null on a new instance that has not been assigned, and an empty string after
            // Clear. Callers must handle both values.
            get { return ifaceIngress; }
            set { ifaceIngress = value; }
        }

        /// <summary>
        /// Gets or sets the interface egress
        /// </summary>
        [Normalised]
        [DisplayName("Interface Egress")]
        [ImageName("NetworkCard")]
        [Description("The name of the interface used for outgoing data")]
        public string InterfaceEgress
        {
            get { return ifaceEgress; }
            set { ifaceEgress = value; }
        }

        /// <summary>
        /// Gets or sets the security zone ingress
        /// </summary>
        [Normalised]
        [DisplayName("Security Zone Ingress")]
        [ImageName("IDP")]
        [Description("The name of the secure network area used for incoming data")]
        public string SecurityZoneIngress
        {
            // Same as the interface fields: null before the first assignment, empty string after
            // Clear.
            get { return securityZoneIngress; }
            set { securityZoneIngress = value; }
        }

        /// <summary>
        /// Gets or sets the security zone egress
        /// </summary>
        [Normalised]
        [DisplayName("Security Zone Egress")]
        [ImageName("IDP")]
        [Description("The name of the secure network area used for outgoing data")]
        public string SecurityZoneEgress
        {
            get { return securityZoneEgress; }
            set { securityZoneEgress = value; }
        }

        /// <summary>
        /// Gets or sets the Security Intelligence Matching IP
        /// </summary>
        [Normalised]
        [DisplayName("Security Intelligence Matching IP")]
        [ImageName("Computer")]
        public string SecurityIntelMatchIP
        {
            get { return securityIntelMatchIP; }
            set { securityIntelMatchIP = value; }
        }

        /// <summary>
        /// Security Intelligence Category.
        /// </summary>
        [Obsolete]
        [Hidden]
        [Ignore]
        [Normalised]
        [DisplayName("Security Intelligence Category")]
        [ImageName("Category")]
        [Description("The Categories that the url matched to")]
        public string SecurityIntelCategory
        {
            // Obsolete and hidden. The Category description lists this as one of the sources
            // merged into Category.
            get { return securityIntelCategory; }
            set { securityIntelCategory = value; }
        }

        /// <summary>
        /// Gets or sets the client version
        /// </summary>
        [Ignore]
        [Message]
        [DisplayName("Client Version")]
        [ImageName("Version")]
        public string ClientVersion
        {
            get { return clientVer; }
            set { clientVer = value; }
        }

        /// <summary>
        /// Gets or sets the number of file events
        /// </summary>
        [Summable]
        [DisplayName("Number of File Events")]
        [ImageName("Version")]
        public long NoFileEvents
        {
            // Summable: totals add this across records. A record with no file events contributes
            // zero, not a missing value.
            get { return noFileEvents; }
            set { noFileEvents = value; }
        }

        /// <summary>
        /// Gets or sets the number of IPS events
        /// </summary>
        [Summable]
        [DisplayName("Number of IPS Events")]
        [ImageName("Version")]
        public long NoIPSEvents
        {
            get { return noIPSEvents; }
            set { noIPSEvents = value; }
        }

        /// <summary>
        /// Gets or sets the TCP flags
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("TCP Flags")]
        [ImageName("Flag")]
        [Description("Transmission Control Protocol header flags.")]
        public string TCPFlags
        {
            get { return tCPFlags; }
            set { tCPFlags = value; }
        }

        /// <summary>
        /// Gets or sets the net BIOS domain
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("NetBIOS Domain")]
        [ImageName("Network")]
        public string NetBIOSDomain
        {
            get { return netBIOSDomain; }
            set { netBIOSDomain = value; }
        }

        /// <summary>
        /// Gets or sets the initiator packets
        /// </summary>
        [Summable]
        [Ignore]
        [DisplayName("Initiator Packets")]
        [Description("A piece of a message transmitted over a packet-switching network.")]
        public long InitiatorPackets
        {
            // Summable but ignored. It counts packets sent by the side that opened the connection;
            // ResponderPackets counts the other direction.
            get { return initiatorPackets; }
            set { initiatorPackets = value; }
        }

        /// <summary>
        /// Gets or sets the responder packets
        /// </summary>
        [Summable]
        [Ignore]
        [DisplayName("Responder Packets")]
        [Description("A piece of a message transmitted over a packet-switching network.")]
        public long ResponderPackets
        {
            get { return responderPackets; }
            set { responderPackets = value; }
        }

        /// <summary>
        /// Gets or sets the initiator bytes
        /// </summary>
        [Summable]
        [ByteSize]
        [DisplayName("Initiator Bytes")]
        public long InitiatorBytes
        {
            // ByteSize marks this as a byte count for formatting, and Summable lets totals add it.
            // For example, 1500 and 2500 sum to 4000 bytes.
            get { return initiatorBytes; }
            set { initiatorBytes = value; }
        }

        /// <summary>
        /// Gets or sets the responder bytes
        /// </summary>
        [Summable]
        [ByteSize]
        [DisplayName("Responder Bytes")]
        public long ResponderBytes
        {
            get { return responderBytes; }
            set { responderBytes = value; }
        }

        /// <summary>
        /// Gets or sets the context
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("Context")]
        public string Context
        {
            get { return context; }
            set { context = value; }
        }

        /// <summary>
        /// Gets or sets the SSL rule name
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("SSL Rule Name")]
        [ImageName("Rule")]
        public string SSLRuleName
        {
            get { return sSLRuleName; }
            set { sSLRuleName = value; }
        }

        /// <summary>
        /// Gets or sets the SSL flow status
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("SSL Flow Status")]
        public string SSLFlowStatus
        {
            get { return sSLFlowStatus; }
            set { sSLFlowStatus = value; }
        }

        /// <summary>
        /// Gets or sets the SSL cipher suite
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("SSL Cipher Status")]
        public string SSLCipherSuite
        {
            get { return sSLCipherSuite; }
            set { sSLCipherSuite = value; }
        }

        /// <summary>
        /// Gets or sets the SSL certificate
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("SSL Certificate")]
        public string SSLCertificate
        {
            get { return sSLCertificate; }
            set { sSLCertificate = value; }
        }

        /// <summary>
        /// Gets or sets the SSL subject CN
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("SSL Subject CN")]
        public string SSLSubjectCN
        {
            get { return sSLSubjectCN; }
            set { sSLSubjectCN = value; }
        }

        /// <summary>
        /// Gets or sets the SSL subject country
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("SSL Subject Country")]
        [ImageName("Site")]
        public string SSLSubjectCountry
        {
            get { return sSLSubjectCountry; }
            set { sSLSubjectCountry = value; }
        }

        /// <summary>
        /// Gets or sets the SSL subject OU
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("SSL Subject OU")]
        public string SSLSubjectOU
        {
            get { return sSLSubjectOU; }
            set { sSLSubjectOU = value; }
        }

        /// <summary>
        /// Gets or sets the SSL subject org
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("SSL Subject Org")]
        public string SSLSubjectOrg
        {
            get { return sSLSubjectOrg; }
            set { sSLSubjectOrg = value; }
        }

        /// <summary>
        /// Gets or sets the SSL Issuer CN
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("SSL Issuer CN")]
        public string SSLIssuerCn
        {
            get { return sSLIssuerCn; }
            set { sSLIssuerCn = value; }
        }

        /// <summary>
        /// Gets or sets the SSL issuer country
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("SSL Issuer Country")]
        [ImageName("Site")]
        public string SSLIssuerCountry
        {
            get { return sSLIssuerCountry; }
            set { sSLIssuerCountry = value; }
        }

        /// <summary>
        /// Gets or sets the SSL issuer OU
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("SSL Issuer OU")]
        public string SSLIssuerOU
        {
            get { return sSLIssuerOU; }
            set { sSLIssuerOU = value; }
        }

        /// <summary>
        /// Gets or sets the SSL Issuer org
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("SSL Issuer Org")]
        public string SSLIssuerOrg
        {
            get { return sSLIssuerOrg; }
            set { sSLIssuerOrg = value; }
        }

        /// <summary>
        /// Gets or sets the SSL valid start date
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("SSL Valid Start Date")]
        public DateTime SSLValidStartDate
        {
            // MinValue stands for "not reported" and is also the value Clear restores.
            get { return sSLValidStartDate; }
            set { sSLValidStartDate = value; }
        }

        /// <summary>
        /// Gets or sets the SSL valid end date
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("SSL Valid End Date")]
        public DateTime SSLValidEndDate
        {
            get { return sSLValidEndDate; }
            set { sSLValidEndDate = value; }
        }

        /// <summary>
        /// Gets or sets the SSL version
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("SSL Version")]
        [ImageName("Version")]
        public string SSLVersion
        {
            get { return sslVer; }
            set { sslVer = value; }
        }

        /// <summary>
        /// Gets or sets the SSL server cert status
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("SSL Server Certificate Status")]
        public string SSLServerCertStatus
        {
            get { return sSLServerCertStatus; }
            set { sSLServerCertStatus = value; }
        }

        /// <summary>
        /// Gets or sets the SSL actual action
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("SSL Actual Action")]
        public string SSLActualAction
        {
            get { return sSLActualAction; }
            set { sSLActualAction = value; }
        }

        /// <summary>
        /// Gets or sets the SSL expected action
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("SSL Expected Action")]
        public string SSLExpectedAction
        {
            get { return sSLExpectedAction; }
            set { sSLExpectedAction = value; }
        }

        /// <summary>
        /// Gets or sets the SSL server name
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("SSL Server Name")]
        public string SSLServerName
        {
            get { return sSLServerName; }
            set { sSLServerName = value; }
        }

        /// <summary>
        /// SSL URL Category.
        /// </summary>
        [Obsolete]
        [Ignore]
        [Hidden]
        [Normalised]
        [DisplayName("SSL URL Category")]
        [ImageName("Category")]
        [Description("The SSL URL Categories that the url matched to")]
        public string SSLURLCategory
        {
            // Obsolete, ignored and hidden. It keeps the "-" default because Clear does not assign
            // it.
            get { return sSLurlCategory; }
            set { sSLurlCategory = value; }
        }

        /// <summary>
        /// Gets or sets the SSL session ID
        /// </summary>
        [Ignore]
        [Message]
        [DisplayName("SSL Session ID")]
        [ImageName("Id")]
        public string SSLSessionID
        {
            get { return sSLSessionID; }
            set { sSLSessionID = value; }
        }

        /// <summary>
        /// Gets or sets the SSL ticket ID
        /// </summary>
        [Ignore]
        [Message]
        [DisplayName("SSL Ticket ID")]
        [ImageName("Id")]
        public string SSLTicketID
        {
            get { return sSLTicketID; }
            set { sSLTicketID = value; }
        }

        /// <summary>
        /// Gets or sets the source IP address
        /// </summary>
        [Basic]
        [DisplayName("Source")]
        [ImageName("Computer")]
        public IPEndPoint SourceIPPort
        {
            // The fallback User summary reads Address from this endpoint. It must never be null,
            // so both the initialiser and Clear supply an endpoint.
            get { return sourceIPPort; }
            set { sourceIPPort = value; }
        }

        /// <summary>
        /// Gets or sets the destination IP address
        /// </summary>
        [Basic]
        [DisplayName("Destination")]
        [ImageName("Computer")]
        public IPEndPoint DestinationIPPort
        {
            get { return destinationIPPort; }
            set { destinationIPPort = value; }
        }

        /// <summary>
        /// Gets or sets the net proto
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("Network Protocol")]
        [ImageName("Protocol")]
        public string NetProto
        {
            get { return netProto; }
            set { netProto = value; }
        }

        /// <summary>
        /// Gets or sets the source country
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("Source Country")]
        [ImageName("Site")]
        public string SourceCountry
        {
            get { return sourceCountry; }
            set { sourceCountry = value; }
        }

        /// <summary>
        /// Gets or sets the destination country
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("Destination Country")]
        [ImageName("Site")]
        public string DestCountry
        {
            get { return destCountry; }
            set { destCountry = value; }
        }

        /// <summary>
        /// Gets or sets the Detection Engine
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("Detection Engine")]
        [ImageName("Event")]
        public string De
        {
            get { return de; }
            set { de = value; }
        }

        /// <summary>
        /// Gets or sets the access policy
        /// </summary>
        [Basic]
        [Normalised]
        [ImageName("Policy")]
        [Description("The policy that applies to this record.")]
        public string Policy
        {
            get { return policy; }
            set { policy = value; }
        }

        /// <summary>
        /// Gets or sets the NAP policy
        /// </summary>
        [Basic]
        [Normalised]
        [DisplayName("NAP Policy")]
        [ImageName("Policy")]
        [Description("The nap policy that applies to this record.")]
        public string NapPolicy
        {
            get { return napPolicy; }
            set { napPolicy = value; }
        }

        /// <summary>
        /// Gets or sets the DNS response type
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("DNS Response Type")]
        [ImageName("Event")]
        public string DNSResponseType
        {
            get { return dNSResponseType; }
            set { dNSResponseType = value; }
        }

        /// <summary>
        /// Gets or sets the sinkhole name
        /// </summary>
        [Ignore]
        [Normalised]
        public string Sinkhole
        {
            get { return sinkhole; }
            set { sinkhole = value; }
        }

        /// <summary>
        /// Gets or sets the prefilter policy
        /// </summary>
        [Normalised]
        [DisplayName("Prefilter Policy")]
        [ImageName("Policy")]
        [Description("The policy that applies to this record.")]
        public string PrefilterPolicy
        {
            get { return prefilterPolicy; }
            set { prefilterPolicy = value; }
        }

        /// <summary>
        /// Gets or sets the user agent
        /// </summary>
        [Normalised]
        [DisplayName("Agent")]
        [ImageName("Agent")]
        [Description("The identifying information that the client browser reports about itself.")]
        public string UserAgent
        {
            get { return userAgent; }
            set { userAgent = value; }
        }

        /// <summary>
        /// Gets or sets the status code
        /// </summary>
        [Basic]
        [DisplayName("Status Code")]
        [ImageName("StatusCode")]
        [Description("The status code that the server sends back to the client.")]
        public long StatusCode
        {
            // Stored as a long. Zero means "no status", which is both the default and the value
            // Clear restores.
            get { return statusCode; }
            set { statusCode = value; }
        }

        /// <summary>
        /// Gets or sets the file count.
        /// </summary>
        [Summable]
        [ExcludeAutoAnalysis]
        [DisplayName("File Count")]
        [ImageName("Version")]
        public long FileCount
        {
            // Summable but excluded from auto analysis, so totals include it while automatic
            // breakdowns skip it.
            get { return fileCount; }
            set { fileCount = value; }
        }

        /// <summary>
        /// Gets or sets the client ip
        /// </summary>
        [DisplayName("Original Client IP")]
        [ImageName("Computer")]
        public IPAddress OriginalClientIP
        {
            get { return originalClientIP; }
            set { originalClientIP = value; }
        }

        /// <summary>
        /// Gets or sets the referrer.
        /// </summary>
        [Basic]
        [ImageName("Site")]
        [Description("The site that the client reports having been referred from.")]
        public WebAddress Referrer
        {
            get { return referrer; }
            set { referrer = value; }
        }

        /// <summary>
        /// Gets or sets the referenced host
        /// </summary>
        [Basic]
        [Normalised]
        [ImageName("Site")]
        [DisplayName("Referenced Host")]
        public string ReferencedHost
        {
            get { return referencedHost; }
            set { referencedHost = value; }
        }

        /// <summary>
        /// Gets or sets the IPS Count.
        /// </summary>
        [Summable]
        [ExcludeAutoAnalysis]
        [DisplayName("IPS Count")]
        [ImageName("Version")]
        public long IPSCount
        {
            // Summable and excluded from auto analysis, like FileCount.
            get { return iPSCount; }
            set { iPSCount = value; }
        }

        /// <summary>
        /// Gets or sets the ICMP Type
        /// </summary>
        [Normalised]
        [DisplayName("ICMP Type")]
        [ImageName("ProtocolSite")]
        [Description("ICMP type of the ICMP traffic.")]
        public string IcmpType
        {
            get { return icmpType; }
            set { icmpType = value; }
        }

        /// <summary>
        /// Gets or sets the ICMP Code
        /// </summary>
        [Normalised]
        [DisplayName("ICMP Code")]
        [ImageName("ProtocolSite")]
        [Description("ICMP code of the ICMP traffic.")]
        public string IcmpCode
        {
            get { return icmpCode; }
            set { icmpCode = value; }
        }

        /// <summary>
        /// Gets or sets the message
        /// </summary>
        [Message]
        [ImageName("Message")]
        [Description("Information about the hit.")]
        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        /// <summary>
        /// Gets or sets the DNS record type
        /// </summary>
        [Normalised]
        [DisplayName("DNS Record Type")]
        [ImageName("Event")]
        public string DNSRecordType
        {
            get { return dNSRecordType; }
            set { dNSRecordType = value; }
        }

        /// <summary>
        /// Gets or sets the DNS query
        /// </summary>
        [Normalised]
        [DisplayName("DNS Query")]
        [ImageName("Event")]
        public string DNSQuery
        {
            get { return dNSQuery; }
            set { dNSQuery = value; }
        }

        /// <summary>
        /// Gets or sets the AC policy
        /// </summary>
        [Normalised]
        [DisplayName("AC Policy")]
        [ImageName("Policy")]
        [Description("The policy that applies to this record.")]
        public string ACPolicy
        {
            get { return acPolicy; }
            set { acPolicy = value; }
        }

        /// <summary>
        /// Gets or sets the classification
        /// </summary>
        [Normalised]
        [ImageName("Category")]
        public string Classification
        {
            get { return classification; }
            set { classification = value; }
        }

        /// <summary>
        /// Gets or sets the DNS TTL
        /// </summary>
        [Summable]
        [ExcludeAutoAnalysis]
        [DisplayName("DNS TTL")]
        [ImageName("Hour")]
        public TimeSpan DNS_TTL
        {
            // Summable, so a total adds TTLs. For example, 30 s plus 60 s gives 90 s.
            get { return dNS_TTL; }
            set { dNS_TTL = value; }
        }

        /// <summary>
        /// Gets or sets the revision
        /// </summary>
        [Message]
        [ImageName("Version")]
        public long Revision
        {
            // Revision, SID and GID are marked Message and default to zero. A zero therefore means
            // the line carried no rule identifier.
            get { return revision; }
            set { revision = value; }
        }

        /// <summary>
        /// Gets or sets the SID
        /// </summary>
        [Message]
        [ImageName("Id")]
        public long SID
        {
            get { return sid; }
            set { sid = value; }
        }

        /// <summary>
        /// Gets or sets the GID
        /// </summary>
        [Message]
        [ImageName("Id")]
        public long GID
        {
            get { return gid; }
            set { gid = value; }
        }

        /// <summary>
        /// Gets or sets the priority
        /// </summary>
        [Basic]
        [DisplayName("Priority")]
        [ImageName("Severity")]
        public int Priority
        {
            // The only int field. It starts at zero and is reset to zero.
            get { return priority; }
            set { priority = value; }
        }

        /// <summary>
        /// Gets or sets the categories
        /// </summary>
        [Basic]
        [Normalised]
        [ImageName("Category")]
        [Description("The categories assigned to this hit from the following fields: URL Category, SSL Category, and Security Intelligence Category.")]
        public string[] Category
        {
            // Always holds at least one element after construction or Clear. Assigning null here
            // is not guarded.
            get { return category; }
            set { category = value; }
        }

        /// <summary>
        /// Gets or sets the event.
        /// </summary>
        [Basic]
        [Normalised]
        [ImageName("Event")]
        [Description("The reason why this record was logged if its not a SFIMS/SourceFire log line.")]
        public string Event
        {
            // The backing field is named actionEvent, probably because event is a C# keyword.
            get { return actionEvent; }
            set { actionEvent = value; }
        }

        /// <summary>
        /// Gets or sets the facility.
        /// </summary>
        [Basic]
        [Description("The program that fired the event. This is the first part of the Event field.")]
        public string Facility
        {
            get { return facility; }
            set { facility = value; }
        }

        /// <summary>
        /// Gets or sets the severity.
        /// </summary>
        [Basic]
        [Description("How severe the event is. 1 = most important. This is the second part of the Event field.")]
        public string Severity
        {
            // Severity is kept as text. Sorting it compares strings, so "10" sorts before "2".
            get { return severity; }
            set { severity = value; }
        }

        /// <summary>
        /// Gets or sets the mnemonic.
        /// </summary>
        [Basic]
        [Description("A number representing the type of data in this record. This is the third part of the Event field.")]
        public string Mnemonic
        {
            get { return mnemonic; }
            set { mnemonic = value; }
        }

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [Basic]
        [Normalised]
        [ImageName("Device")]
        [DisplayName("Identity")]
        [Description("The first identity matched with this request in order of granularity.")]
        public string Identity
        {
            get { return identity; }
            set { identity = value; }
        }

        /// <summary>
        /// Gets or sets the duration.
        /// </summary>
        [Basic]
        [Description("The duration of the connection.")]
        public TimeSpan Duration
        {
            // Not summable, unlike DNS_TTL. Totals do not add durations.
            get { return duration; }
            set { duration = value; }
        }
    }
}
