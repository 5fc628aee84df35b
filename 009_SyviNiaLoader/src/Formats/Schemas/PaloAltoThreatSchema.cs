using System;
using SyviNia.Common;
using SyviNia.Library;
using System.Drawing;
using System.Net;
using SyviNia.Loader.Formats;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// One entry of the firewall's threat and URL-filtering log. The class-level attributes give
    /// the schema its display name and a fallback summary. That summary is a string built from the
    /// User value and the text of the source address, for use when no better summary key exists.
    /// They also name ContentType, Category and Referer for the origin-domain summary, so renaming
    /// any of those properties breaks the summary without a compile error.
    /// </summary>
    [DisplayName("Palo Alto Threat"), FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[SourceIPPort.Address.ToString]" }, typeof(string), "User"), SummaryOriginDomain("ContentType", "Category", "Referer", false)]
    [Serializable]
    public class PaloAltoThreatSchema : WebSchema
    {
        #region[PAN-OS_Culture_field]
        // These fields back the newer log columns further down. The reference types start as empty
        // strings, so readers of an unset column get "" rather than null. The numeric ones start
        // at zero and the times at DateTime.MinValue.
        string contentVersion;
        // The value 0 means no URL index was read. The first real counter value in a session is
        // distinct from this default only if the loader writes it.
        long url_idx;
        // The four hierarchy levels are kept as separate strings rather than one list, so each
        // level can be shown and grouped on its own column.
        string dg_hier_level = "";
        string vsys_name = "";
        string device_name = "";
        string dg_hier_level2 = "";
        string dg_hier_level3 = "";
        string dg_hier_level4 = "";
        string file_url = "";
        string sourceVMUUID = "";
        string destinationVMUUID = "";
        string monitorTag = "";
        // The value 0 stands for "no tunnel" only by default. The property also carries an IMSI,
        // which must fit in a long.
        long tunnelID;
        string tunnel = "";                      
        long parentSessionID;
        // DateTime.MinValue marks a row with no parent tunnel session. Filters on this column
        // should treat MinValue as absent rather than as a real time.
        DateTime parentStartTime = DateTime.MinValue;
        string httpMethod = "";
        // This field is exposed through ThreatCategory, not through a property named after the
        // field. Renaming the property changes the column name that reports see.
        string thr_category = "";
        // This field is declared here, away from the other property-backing fields, but it is the
        // store for Severity.
        string severity = "";
        string sigFlags = "";
        string sCTPAssociationID = "";
        string payloadProtocolID = "";
        string hTTPHeaders = "";
        #endregion

        #region[Description]
        //PAN-OS® generates several log types, threat logs which is nothing but all the security policy denies generated in paloalto networks firewalls. 
        //these logs contain information about the detected security threats or generated based on the security setting in firewall like Vulnerability Protection, Anti-Virus Security Profiles, URL Filtering, File Blocking Profiles and Data Filtering profiles
        //The information that firewall presents in the Threat/URL Log is sufficient to identify the file or session involving the threat, the nature of the threat, any action taken by the firewall, and the threat level.
        //The following types of events are logged as Threats:
        //File—Indicates a virus was detected in a file being forwarded through the firewall. All the file-based virus signatures that the firewall detects, including those for buffer overflow exploits, are included in this category. For more information.
        //Data—Records data filtering events. This includes credit card numbers, SSNs, and custom data patterns.
        //Spyware—Logs anomalous traffic from command-and-control servers (such as data found in outbound DNS requests). This does not block spyware downloads; instead, it detects attempts to access command-and-control servers.
        //Vulnerability—Indicates a match for a vulnerability exploit signature on the firewall. For example, a buffer-overflow attempt.
        //URL—Records the URLs that the client (initiating the traffic) attempts to access. In the firewall GUI, you can see these log events on the ACC tab by setting the global filter to the threat log event type.
        //wildfire—Forwards PE, APK, Mach-O files to the WildFire™ service to determine whether it is malicious. The WildFire service will perform static analysis on the file in approximately 5 minutes, and determine whether the file is malicious in nature. When the file is identified as malicious, updated signatures are used to identify and block the file. The WildFire log provides a record of activities on the network across various applications and protocols.
        //Mandatory Attributes: 
        //Time Generated: Time of the log generation. Set by the Management Plane.
        //Source address: The IP address of the session source.
        //Destination address: The IP address of the session destination.
        #endregion

        #region[Overriden_Class_Methods]
        public override object Clone()
        {
            // Callers that copy rows through the base Clone contract get an exception from this
            // type. Code that needs a copy of a threat entry has to build it field by field.
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion

        #region[Overriden_Properties]
        // This field is kept together with Sequence_Number further down. Both hold the log entry
        // identifier, but this one is marked Obsolete, Ignore and Hidden, so reports are expected
        // to use Sequence_Number.
        string sequenceNumber = "";
        /// <summary>
        /// Log entry identifier. Each log type has an independent series of numbers.
        /// </summary>
        [Obsolete]
        [Ignore]
        [Hidden]
        [Normalised]
        [DisplayName("Sequence Number")]
        [ImageName("Id")]
        [Description("Log Entry Identifier - PAN-OS 4.0.0 and above")]
        public string SequenceNumber
        {
            get { return sequenceNumber; }
            set { sequenceNumber = value; }
        }

        // The firewall logs this as text, not as a number. Any bit test on it has to parse the
        // string first.
        string actionFlags = "";
        /// <summary>
        /// Similar to bit values; on a firewall, different bits are set to 0 or 1 based on the information known by the firewall. For example, the threat log includes one such field that indicates the source and destination of the session were on the restricted list of the Human Resources Information Solution (HRIS) agent, which is responsible for classifying a subnet for users in certain departments (such as HR).
        /// </summary>
        [DisplayName("Action Flags")]
        [ImageName("Flag")]
        [Description("Indicator if Log was forwaded to Panorama")]
        public string ActionFlags
        {
            get { return actionFlags; }
            set { actionFlags = value; }
        }

        // An empty string here means no location was logged. It does not mean an internal region.
        // The firewall caps the value at 32 bytes.
        string sourceLocation = "";
        /// <summary>
        /// Source country or Internal Region for private addresses. Maximum length is 32 bytes.
        /// </summary>
        [Normalised]
        [DisplayName("Source Location")]
        [ImageName("Network")]
        [Description("Source country or Internal Region for private addresses")]
        public string SourceLocation
        {
            get { return sourceLocation; }
            set { sourceLocation = value; }
        }

        string destinationLocation = "";
        /// <summary>
        /// Destination country or Internal Region for private addresses. Maximum length is 32 bytes.
        /// </summary>
        [Normalised]
        [DisplayName("Destination Location")]
        [ImageName("Network")]
        [Description("Destination country or Internal Region for private addresses")]
        public string DestinationLocation
        {
            get { return destinationLocation; }
            set { destinationLocation = value; }
        }

        // The column is shown under the name "cpadding" so it lines up with the log's own padding
        // column. It carries no meaning.
        string reserved = "";
        /// <summary>
        /// This field is not used.
        /// </summary>
        [Normalised]
        [DisplayName("cpadding")]
        public string Reserved
        {
            get { return reserved; }
            set { reserved = value; }
        }

        //Logs generated by the firewall include information about the application, user, source and destination zones, addresses, and ports. 
        string contentType = "";
        /// <summary>
        /// Content Type of the HTTP response data. Applicable only when subtype is URL.
        /// </summary>
        [Basic]
        [Normalised]
        [DisplayName("Content Type")]
        [ImageName("MIMEObject")]
        [Description("Content Type of the HTTP response data. Applicable only when subtype is URL")]
        public string ContentType
        {
            get { return contentType; }
            set { contentType = value; }
        }

        // For URL and file entries this holds the content name rather than a threat name, so the
        // same column mixes both kinds.
        string threatContentName = "";
        /// <summary>
        /// The name of the threat.
        /// </summary>
        [DisplayName("Threat/Content Name")]
        [ImageName("MIMEObject")]
        [Description("The name of the threat")]
        public string ThreatContentName
        {
            get { return threatContentName; }
            set { threatContentName = value; }
        }

        //A high/critical severity threat typically implies malware infection; medium, low and informational events are suspicious and usually recon in nature. 
        /// <summary>
        /// Severity associated with the threat; Values are informational, low, medium, high, critical.
        /// </summary>
        [Basic]
        [DisplayName("Severity")]
        [ImageName("Severity")]
        [Description("Severity associated with the threat; Values are informational, low, medium, high, critical")]
        public string Severity
        {
            get { return severity; }
            set { severity = value; }
        }

        // There are only two expected values, 'client-to-server' and 'server-to-client'. An empty
        // string means the direction was not logged.
        string direction = "";
        /// <summary>
        /// Indicates the direction of the attack, ‘client-to-server’ or ‘server-to-client’.
        /// </summary>
        [Basic]
        [Normalised]
        [DisplayName("Traffic Direction")]
        [ImageName("Direction")]
        [Description("Indicates the direction of the attack, ‘client-to-server’ or ‘server-to-client’")]
        public string Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        //Wildfire subscribtion
        string domain = "";
        /// <summary>
        /// Used for Wildfire subscribtion
        /// </summary>
        [Normalised]
        [DisplayName("Domain")]
        [ImageName("Network")]
        public string Domain
        {
            get { return domain; }
            set { domain = value; }
        }

        // ReceiveTime is the management-plane time and TimeLogged is the dataplane time. The two
        // can differ for the same entry, so sorting on one is not the same as sorting on the
        // other.
        DateTime receiveTime = DateTime.MinValue;
        /// <summary>
        /// The time the log was received at the management plane.
        /// </summary>
        [Basic]
        [DisplayName("Receive Time")]
        [ImageName("Hour")]
        [Description("Time the log was received at the management plane")]
        public DateTime ReceiveTime
        {
            get { return receiveTime; }
            set { receiveTime = value; }
        }

        string serialNo = "";
        /// <summary>
        /// Serial number of the device that generated the log.
        /// </summary>
        [Normalised]
        [DisplayName("Serial Number")]
        [ImageName("Device")]
        [Description("Serial number of the device that generated the log")]
        public string SerialNo
        {
            get { return serialNo; }
            set { serialNo = value; }
        }

        // This holds the log type as written by the firewall. It does not hold a subtype, so URL
        // versus virus is decided elsewhere.
        string type = "";
        /// <summary>
        /// Specifies type of log; Values are traffic, threat, config, system and hip-match.
        /// </summary>
        [Normalised]
        [DisplayName("Type")]
        [ImageName("Event")]
        [Description("Specifies type of log; Values are traffic, threat, config, system and hip-match.")]
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        string threatContentType = "";
        /// <summary>
        /// Type of threat content.
        /// </summary>
        [Normalised]
        [DisplayName("Threat/Content Type")]
        [ImageName("MIMEObject")]
        public string ThreatContentType
        {
            get { return threatContentType; }
            set { threatContentType = value; }
        }

        string configVersion = "";
        /// <summary>
        /// Version number of the configuration.
        /// </summary>
        [Normalised]
        [DisplayName("Config Version")]
        [ImageName("Version")]
        public string ConfigVersion
        {
            get { return configVersion; }
            set { configVersion = value; }
        }

        //Extended PAN-OS
        IPEndPoint natSource = new IPEndPoint(IPHelper.Blank, 0);
        /// <summary>
        /// If Source NAT performed, the post-NAT Source IP address.
        /// </summary>
        [Basic]
        [DisplayName("NAT Source")]
        [ImageName("Computer")]
        [Description("If Source NAT performed, the post-NAT Source IP address")]
        public IPEndPoint NatSource
        {
            get { return natSource; }
            set { natSource = value; }
        }

        // This field follows the same blank-default rule as NatSource. Only a non-blank address
        // shows that destination NAT took place.
        IPEndPoint natDestination = new IPEndPoint(IPHelper.Blank, 0);
        /// <summary>
        /// If Destination NAT performed, the post-NAT Destination IP address.
        /// </summary>
        [Basic]
        [DisplayName("NAT Destination")]
        [ImageName("Computer")]
        [Description("If Destination NAT performed, the post-NAT Destination IP address")]
        public IPEndPoint NatDestination
        {
            get { return natDestination; }
            set { natDestination = value; }
        }

        string rule = "";
        /// <summary>
        /// Name of the rule that the session matched.
        /// </summary>
        [Basic]
        [Normalised]
        [DisplayName("Rule")]
        [ImageName("Rule")]
        [Description("Name of the rule that the session matched")]
        public string Rule
        {
            get { return rule; }
            set { rule = value; }
        }

        //PANOS analytics
        string sourceUser = "";
        /// <summary>
        /// User name of the user that initiated the session.
        /// </summary>
        [Basic]
        [Normalised]
        [DisplayName("Source User")]
        [ImageName("User")]
        [Description("User name of the user that initiated the session")]
        public string SourceUser
        {
            get { return sourceUser; }
            set { sourceUser = value; }
        }

        string destinationUser = "";
        /// <summary>
        /// User name of the user to which the session was destined.
        /// </summary>
        [Basic]
        [Normalised]
        [DisplayName("Destination User")]
        [ImageName("User")]
        [Description("User name of the user to which the session was destined")]
        public string DestinationUser
        {
            get { return destinationUser; }
            set { destinationUser = value; }
        }

        string application = "";
        /// <summary>
        /// Application associated with the session.
        /// </summary>
        [Basic]
        [Normalised]
        [DisplayName("Application")]
        [ImageName("Application")]
        [Description("Application associated with the session")]
        public string Application
        {
            get { return application; }
            set { application = value; }
        }

        string virtualSystem = "";
        /// <summary>
        /// Virtual System associated with the session.
        /// </summary>
        [Normalised]
        [DisplayName("Virtual System")]
        [ImageName("Device")]
        [Description("Virtual System associated with the session")]
        public string VirtualSystem
        {
            get { return virtualSystem; }
            set { virtualSystem = value; }
        }

        string sourceZone = "";
        /// <summary>
        /// Zone the session was sourced from.
        /// </summary>
        [Normalised]
        [DisplayName("Source Zone")]
        [ImageName("Network")]
        [Description("Zone the session was sourced from")]
        public string SourceZone
        {
            get { return sourceZone; }
            set { sourceZone = value; }
        }

        string destinationZone = "";
        /// <summary>
        /// Zone the session was destined to.
        /// </summary>
        [Normalised]
        [DisplayName("Destination Zone")]
        [ImageName("Network")]
        [Description("Zone the session was destined to")]
        public string DestinationZone
        {
            get { return destinationZone; }
            set { destinationZone = value; }
        }

        string inboundInterface = "";
        /// <summary>
        /// Interface that the session was sourced from.
        /// </summary>
        [Basic]
        [Normalised]
        [DisplayName("Inbound Interface")]
        [ImageName("NetworkCard")]
        [Description("Interface that the session was sourced from")]
        public string InboundInterface
        {
            get { return inboundInterface; }
            set { inboundInterface = value; }
        }

        string outboundInterface = "";
        /// <summary>
        /// Interface that the session was destined to.
        /// </summary>
        [Basic]
        [Normalised]
        [DisplayName("Outbound Interface")]
        [ImageName("NetworkCard")]
        [Description("Interface that the session was destined to")]
        public string OutboundInterface
        {
            get { return outboundInterface; }
            set { outboundInterface = value; }
        }

        string logAction = "";
        /// <summary>
        /// Log Forwarding Profile that was applied to the session.
        /// </summary>
        [Basic]
        [Normalised]
        [DisplayName("Log Action")]
        [ImageName("Action")]
        [Description("Log Forwarding Profile that was applied to the session")]
        public string LogAction
        {
            get { return logAction; }
            set { logAction = value; }
        }

        // The field starts at DateTime.MinValue, so an entry whose dataplane time was never read
        // still sorts before every real entry.
        DateTime timeLogged = DateTime.MinValue;
        /// <summary>
        /// Time the log was generated on the dataplane.
        /// </summary>
        [DisplayName("Time Logged")]
        [ImageName("Hour")]
        public DateTime TimeLogged
        {
            get { return timeLogged; }
            set { timeLogged = value; }
        }

        // This is an int, so a session ID above Int32.MaxValue cannot be stored here.
        // ParentSessionID uses a long for the same kind of value.
        int sessionID;
        /// <summary>
        /// An internal numerical identifier applied to each session.
        /// </summary>
        [Message]
        [DisplayName("Session ID")]
        [ImageName("Id")]
        [Description("An internal numerical identifier applied to each session")]
        public int SessionID
        {
            get { return sessionID; }
            set { sessionID = value; }
        }

        // This count is marked Summable, so reports add it across rows. Take three rows with
        // counts 1, 4 and 2: they total 7 sessions, not 3 rows. A zero default adds nothing to the
        // total.
        int repeatCount;
        /// <summary>
        /// Number of sessions with same Source IP, Destination IP, Application, and Subtype seen within 5 seconds; Used for ICMP only.
        /// </summary>
        [Summable]
        [DisplayName("Repeat Count")]
        [ImageName("Version")]
        [Description("Number of sessions with same Source IP, Destination IP, Application, and Subtype seen within 5 seconds; Used for ICMP only.")]
        public int RepeatCount
        {
            get { return repeatCount; }
            set { repeatCount = value; }
        }

        // The value is kept as logged text. To test one meaning, AND the parsed value with that
        // table entry. For example, a logged 0x6 AND 0x2 gives 0x2, which is nonzero, so that
        // meaning applies. A logged 0x4 AND 0x2 gives 0, so it does not.
        string flags = "";
        /// <summary>
        /// 32 bit field that provides details on session; See Flags Field table for meaning of each value. This field can be decoded by AND-ing the values with the logged value.
        /// </summary>
        [DisplayName("Flags")]
        [ImageName("Flag")]
        [Description("32 bit field that provides details on session; See Flags Field table for meaning of each value. This field can be decoded by AND-ing the values with the logged value.")]
        public string Flags
        {
            get { return flags; }
            set { flags = value; }
        }

        string ipProtocol = "";
        /// <summary>
        /// The IP protocol used.
        /// </summary>
        [Basic]
        [Normalised]
        [DisplayName("IP Protocol")]
        [ImageName("ProtocolSite")]
        [Description("The IP protocol used.")]
        public string IPProtocol
        {
            get { return ipProtocol; }
            set { ipProtocol = value; }
        }

        // The action text is stored as logged, so values beyond allow and deny pass through
        // unchanged.
        string action = "";
        /// <summary>
        /// Action taken for the session; Values are allow or deny. See Action Field table.
        /// </summary>
        [Basic]
        [Normalised]
        [DisplayName("Action")]
        [ImageName("Action")]
        [Description("Action taken for the session; Values are allow or deny. See Action Field table.")]
        public string Action
        {
            get { return action; }
            set { action = value; }
        }

        string category = "";
        /// <summary>
        /// URL category associated with the session (if applicable).
        /// </summary>
        [Basic]
        [Normalised]
        [DisplayName("Category")]
        [ImageName("Category")]
        [Description("URL category associated with the session (if applicable)")]
        public string Category
        {
            get { return category; }
            set { category = value; }
        }

        // The fallback summary reads SourceIPPort.Address.ToString. The endpoint therefore starts
        // blank rather than null, so the summary can always format it.
        IPEndPoint sourceIPPort = new IPEndPoint(IPHelper.Blank, 0);
        // There is no description attribute here. The display name "Source" is the only label
        // reports get for this column.
        [Basic]
        [DisplayName("Source")]
        [ImageName("Computer")]
        public IPEndPoint SourceIPPort
        {
            get { return sourceIPPort; }
            set { sourceIPPort = value; }
        }

        // The default is the same blank address with port 0 as the source endpoint. A blank value
        // means the destination was not read.
        IPEndPoint destinationIPPort = new IPEndPoint(IPHelper.Blank, 0);
        [Basic]
        [DisplayName("Destination")]
        [ImageName("Computer")]
        public IPEndPoint DestinationIPPort
        {
            get { return destinationIPPort; }
            set { destinationIPPort = value; }
        }

        // Data, File, Packet, Spyware, Virus and Vulnerability all come from the log's single URL
        // field. Which one holds a value depends on the entry's subtype, and the rest stay "".
        string data = "";
        /// <summary>
        /// Contains information on the Data transferred; stored in the URL field.
        /// </summary>
        [Normalised]
        [ImageName("Operation")]
        [Description("Contains information on the Data transferred; stored in the URL field")]
        public string Data
        {
            get { return data; }
            set { data = value; }
        }

        // This is the file-subtype reading of the URL field. Keep it apart from FileType, which
        // holds the file's type rather than its name.
        string file = "";
        /// <summary>
        /// Contains information on the File transferred; stored in the URL field.
        /// </summary>
        [Basic]
        [Normalised]
        [ImageName("File")]
        [Description("Contains information on the File transferred; stored in the URL field")]
        public string File
        {
            get { return file; }
            set { file = value; }
        }

        string packet = "";
        /// <summary>
        /// Contains information on the Packet transferred; stored in the URL field.
        /// </summary>
        [Normalised]
        [ImageName("Signal")]
        [Description("Contains information on the Packet transferred; stored in the URL field")]
        public string Packet
        {
            get { return packet; }
            set { packet = value; }
        }

        string spyware = "";
        /// <summary>
        /// Contains information on the Spyware found; stored in the URL field.
        /// </summary>
        [Basic]
        [Normalised]
        [ImageName("Infection")]
        [Description("Contains information on the Spyware found; stored in the URL field")]
        public string Spyware
        {
            get { return spyware; }
            set { spyware = value; }
        }

        string virus = "";
        /// <summary>
        /// Contains information on the Virus found; stored in the URL field.
        /// </summary>
        [Basic]
        [Normalised]
        [ImageName("Infection")]
        [Description("Contains information on the Virus found; stored in the URL field")]
        public string Virus
        {
            get { return virus; }
            set { virus = value; }
        }

        string vulnerability = "";
        /// <summary>
        /// Contains information on the Vulnerability found; stored in the URL field.
        /// </summary>
        [Basic]
        [Normalised]
        [ImageName("IDP")]
        [Description("Contains information on the Vulnerability found; stored in the URL field")]
        public string Vulnerability
        {
            get { return vulnerability; }
            set { vulnerability = value; }
        }
        
        // This is the identifier that reports use. It is marked Message, while the obsolete
        // SequenceNumber stays hidden, so both can be filled from one column without showing it
        // twice.
        string sequence_Number = "";
        /// <summary>
        /// Log entry identifier. Each log type has an independent series of numbers.
        /// </summary>
        [Message]
        [DisplayName("Sequence_Number")]
        [ImageName("Id")]
        [Description("Log Entry Identifier - PAN-OS 4.0.0 and above")]
        public string Sequence_Number
        {
            get { return sequence_Number; }
            set { sequence_Number = value; }
        }

        // The value 0 means no packet capture is linked to the entry.
        long pCAP_id;
        /// <summary>
        /// An ID to correlate threat pcap files with extended pcaps taken as a part of that flow
        /// </summary>
        [Message]
        [DisplayName("PCAP ID")]
        [ImageName("Id")]
        [Description("An ID to correlate threat pcap files with extended pcaps taken as a part of that flow")]
        public long PCAP_id
        {
            get { return pCAP_id; }
            set { pCAP_id = value; }
        }

        // This field is only filled for the WildFire subtype. For every other subtype it stays "".
        string filedigest = "";
        /// <summary>
        /// Only for WildFire subtype; all other types do not use this field. The filedigest string shows the binary hash of the file sent to be analyzed by the WildFire service.
        /// </summary>
        [DisplayName("File Digest")]
        [ImageName("Id")]
        [Description("Only for WildFire subtype; all other types do not use this field. The filedigest string shows the binary hash of the file sent to be analyzed by the WildFire service.")]
        public string Filedigest
        {
            get { return filedigest; }
            set { filedigest = value; }
        }

        // This field is WildFire only. It names the host that took the upload, either the
        // appliance or the public cloud.
        string cloud = "";
        /// <summary>
        /// Only for WildFire subtype; all other types do not use this field. The cloud string displays the FQDN of either the WildFire appliance (private) or the WildFire cloud (public) from where the file was uploaded for analysis.
        /// </summary>
        [ImageName("Computer")]
        [Description("Only for WildFire subtype; all other types do not use this field. The cloud string displays the FQDN of either the WildFire appliance (private) or the WildFire cloud (public) from where the file was uploaded for analysis.")]
        public string Cloud
        {
            get { return cloud; }
            set { cloud = value; }
        }

        string userAgent = "";
        /// <summary>
        /// The identifying information that the client browser reports about itself.
        /// </summary>
        [Normalised]
        [DisplayName("User Agent")]
        [ImageName("Agent")]
        [Description("The identifying information that the client browser reports about itself.")]
        public string UserAgent
        {
            get { return userAgent; }
            set { userAgent = value; }
        }

        string fileType = "";
        /// <summary>
        /// Contains information on the type of file transferred; stored in the URL field.
        /// </summary>
        [Basic]
        [Normalised]
        [ImageName("File")]
        [Description("Contains information on the type of file transferred; stored in the URL field")]
        public string FileType
        {
            get { return fileType; }
            set { fileType = value; }
        }

        // The header text is kept whole. A header listing several proxies stays one string, and
        // nothing here splits it.
        string forwardFor = "";
        /// <summary>
        /// X-Forwarded-For header.
        /// </summary>
        [Normalised]
        [DisplayName("X-Forwarded-For")]
        [Description("X-Forwarded-For header.")]
        public string ForwardFor
        {
            get { return forwardFor; }
            set { forwardFor = value; }
        }

        // The default is WebAddress.None rather than null, because the origin-domain summary reads
        // Referer on every row.
        WebAddress referer = WebAddress.None;
        /// <summary>
        /// The site that the client reports having been referred from.
        /// </summary>
        [Basic]
        [Normalised]
        [Description("The site that the client reports having been referred from")]
        public WebAddress Referer
        {
            get { return referer; }
            set { referer = value; }
        }
        
        // The Normalised("Email") and EmailAddress attributes mark this column as an email
        // address. An empty string stands for entries that are not mail.
        string sender = "";
        /// <summary>
        /// The address that sent the email.
        /// </summary>
        [Basic]
        [Normalised("Email")]
        [EmailAddress]
        [Description("The address that sent the email")]
        [ImageName("Sender")]
        public string Sender
        {
            get { return sender; }
            set { sender = value; }
        }

        // Same rule as Sender: "" for entries without mail data.
        string recipient = "";
        /// <summary>
        /// The address that received the email.
        /// </summary>
        [Basic]
        [Normalised("Email")]
        [EmailAddress]
        [Description("The address that received the email")]
        [ImageName("Recipient")]
        public string Recipient
        {
            get { return recipient; }
            set { recipient = value; }
        }

        string subject = "";
        /// <summary>
        /// The subject line of the email.
        /// </summary>
        [Normalised]
        [Subject]
        [Basic]
        [Description("The subject line of the email")]
        [ImageName("Subject")]
        public string Subject
        {
            get { return subject; }
            set { subject = value; }
        }
        
        // This value ties the entry to a WildFire analysis request. It stays "" for other
        // subtypes.
        string reportId = "";
        /// <summary>
        /// Identifies the analysis request on the WildFire cloud or the WildFire appliance.
        /// </summary>
        [Message]
        [DisplayName("Report ID")]
        [ImageName("Id")]
        [Description("Identifies the analysis request on the WildFire cloud or the WildFire appliance.")]
        public string ReportId
        {
            get { return reportId; }
            set { reportId = value; }
        }
        
        // The default is an array holding one empty string, not an empty array. Code that counts
        // meanings sees 1 until real decoded values are assigned.
        string[] flagMeaning = new string[] { "" };
        /// <summary>
        /// The Decoded Flag meanings.
        /// </summary>
        [Normalised]
        [DisplayName("Flags Meanings")]
        [ImageName("Flag")]
        [Description("The Decoded Flag meanings.")]
        public string[] FlagMeaning
        {
            get { return flagMeaning; }
            set { flagMeaning = value; }
        }

        /// <summary>
        /// When an application uses TCP keepalives to keep a connection open for a length of time, 
        /// all the log entries for that session have a single session ID. When you have a single threat log 
        /// (and session ID) that includes multiple URL entries, 
        /// the url_idx is a counter that allows you to correlate the order of each log entry within the single session.
        /// </summary>
        [Message]
        [DisplayName("URL ID order")]
        [ImageName("Id")]
        [Description("When an application uses TCP keepalives to keep a connection open for a length of time, all the log entries for that session have a single session ID.In such cases, when you have a single threat log(and session ID) that includes multiple URL entries, the url_idx is a counter that allows you to correlate the order of each log entry within the single session.")]
        public long Url_idx
        {
            get { return url_idx; }
            set { url_idx = value; }
        }

        /// <summary>
        /// A sequence of identification numbers that indicate the device group’s location within a device group hierarchy.
        /// </summary>
        [Normalised]
        [DisplayName("Device Group Hierarchy")]
        [Description("A sequence of identification numbers that indicate the device group’s location within a device group hierarchy.")]
        public string Dg_hier_level
        {
            get { return dg_hier_level; }
            set { dg_hier_level = value; }
        }

        /// <summary>
        /// The name of the virtual system associated with the session; only valid on firewalls enabled for multiple virtual systems.
        /// </summary>
        [Normalised]
        [DisplayName("Virtual System Name")]
        [Description("The name of the virtual system associated with the session; only valid on firewalls enabled for multiple virtual systems.")]
        public string Vsys_name
        {
            get { return vsys_name; }
            set { vsys_name = value; }
        }

        /// <summary>
        /// The hostname of the firewall on which the session was logged.
        /// </summary>
        [Normalised]
        [DisplayName("Device Name")]
        [Description("The hostname of the firewall on which the session was logged.")]
        public string Device_name
        {
            get { return device_name; }
            set { device_name = value; }
        }
        
        /// <summary>
        /// A sequence of identification numbers that indicate the device group’s location within a device group hierarchy.
        /// </summary>
        [Normalised]
        [DisplayName("Device Group Hierarchy 2")]
        [Description("A sequence of identification numbers that indicate the device group’s location within a device group hierarchy.")]
        public string Dg_hier_level2
        {
            get { return dg_hier_level2; }
            set { dg_hier_level2 = value; }
        }

        /// <summary>
        /// A sequence of identification numbers that indicate the device group’s location within a device group hierarchy.
        /// </summary>
        [Normalised]
        [DisplayName("Device Group Hierarchy 3")]
        [Description("A sequence of identification numbers that indicate the device group’s location within a device group hierarchy.")]
        public string Dg_hier_level3
        {
            get { return dg_hier_level3; }
            set { dg_hier_level3 = value; }
        }

        /// <summary>
        /// A sequence of identification numbers that indicate the device group’s location within a device group hierarchy.
        /// </summary>
        [Normalised]
        [DisplayName("Device Group Hierarchy 4")]
        [Description("A sequence of identification numbers that indicate the device group’s location within a device group hierarchy.")]
        public string Dg_hier_level4
        {
            get { return dg_hier_level4; }
            set { dg_hier_level4 = value; }
        }

        /// <summary>
        /// NOT-DOCUMENTED
        /// </summary>
        [Normalised]
        [DisplayName("File URL")]
        public string File_url
        {
            get { return file_url; }
            set { file_url = value; }
        }
        
        /// <summary>
        /// Identifies the source universal unique identifier for a guest virtual machine in the VMware NSX environment.
        /// </summary>
        [Normalised]
        [DisplayName("Source VM UUID")]
        [ImageName("Id")]
        [Description("Identifies the source universal unique identifier for a guest virtual machine in the VMware NSX environment.")]
        public string SourceVMUUID
        {
            get { return sourceVMUUID; }
            set { sourceVMUUID = value; }
        }

        /// <summary>
        /// Identifies the destination universal unique identifier for a guest virtual machine in the VMware NSX environment.
        /// </summary>
        [Normalised]
        [DisplayName("Destination VM UUID")]
        [ImageName("Id")]
        [Description("Identifies the destination universal unique identifier for a guest virtual machine in the VMware NSX environment.")]
        public string DestinationVMUUID
        {
            get { return destinationVMUUID; }
            set { destinationVMUUID = value; }
        }

        /// <summary>
        /// ID of the tunnel being inspected or the International Mobile Subscriber Identity (IMSI) ID of the mobile user.
        /// </summary>
        [Message]
        [DisplayName("Tunnel ID")]
        [ImageName("Id")]
        [Description("ID of the tunnel being inspected or the International Mobile Subscriber Identity (IMSI) ID of the mobile user.")]
        public long TunnelID
        {
            get { return tunnelID; }
            set { tunnelID = value; }
        }

        /// <summary>
        /// Monitor name you configured for the Tunnel Inspection policy rule or the International Mobile Equipment Identity(IMEI) ID of the mobile device.
        /// </summary>
        [Normalised]
        [DisplayName("Monitor Tag")]
        [ImageName("Id")]
        [Description("Monitor name you configured for the Tunnel Inspection policy rule or the International Mobile Equipment Identity(IMEI) ID of the mobile device.")]
        public string MonitorTag
        {
            get { return monitorTag; }
            set { monitorTag = value; }
        }

        /// <summary>
        /// ID of the session in which this session is tunneled. Applies 
        /// to inner tunnel (if two levels of tunneling) or inside content 
        /// (if one level of tunneling) only.
        /// </summary>
        [Message]
        [DisplayName("Parent Session ID")]
        [ImageName("Id")]
        [Description("ID of the session in which this session is tunneled.Applies to inner tunnel (if two levels of tunneling) or inside content (if one level of tunneling) only.")]
        public long ParentSessionID
        {
            get { return parentSessionID; }
            set { parentSessionID = value; }
        }

        /// <summary>
        /// Year/month/day hours:minutes:seconds that the parent tunnel 
        /// session began.
        /// </summary>
        [Basic]
        [DisplayName("Parent Start Time")]
        [ImageName("Hour")]
        [Description("Year/month/day hours:minutes:seconds that the parent tunnel session began.")]
        public DateTime ParentStartTime
        {
            get { return parentStartTime; }
            set { parentStartTime = value; }
        }

        /// <summary>
        /// Type of tunnel, such as GRE or IPSec.
        /// </summary>
        [Normalised]
        [DisplayName("Tunnel Type")]
        [ImageName("Event")]
        [Description("Type of tunnel, such as GRE or IPSec.")]
        public string Tunnel
        {
            get { return tunnel; }
            set { tunnel = value; }
        }

        /// <summary>
        /// Only in URL filtering logs. Describes the HTTP Method used 
        /// in the web request. Only the following methods are logged: 
        /// Connect, Delete, Get, Head, Options, Post, Put.
        /// </summary>
        [Basic]
        [Normalised]
        [DisplayName("HTTP Method")]
        [ImageName("HTTPMethod")]
        [Description("Only in URL filtering logs.Describes the HTTP Method used in the web request.Only the following methods are logged: Connect, Delete, Get, Head, Options, Post, Put.")]
        public string HttpMethod
        {
            get { return httpMethod; }
            set { httpMethod = value; }
        }

        /// <summary>
        /// Describes threat categories used to classify different types of threat signatures.
        /// </summary>
        [Basic]
        [Normalised]
        [DisplayName("Threat Category")]
        [ImageName("Category")]
        [Description("Describes threat categories used to classify different types of threat signatures.")]
        public string ThreatCategory
        {
            get { return thr_category; }
            set { thr_category = value; }
        }

        /// <summary>
        /// Applications and Threats version on your firewall when the log (Threats, HIP Match, URL, Data, or File) was generated.
        /// </summary>
        [Normalised]
        [DisplayName("Content Version")]
        [ImageName("Version")]
        [Description("Applications and Threats version on your firewall when the log was generated.")]
        public string ContentVersion
        {
            get { return contentVersion; }
            set { contentVersion = value; }
        }

        // There is no description attribute, and the value is kept as raw text, unlike the decoded
        // FlagMeaning column.
        [DisplayName("Sig Flags")]
        [ImageName("Flag")]
        public string SigFlags
        {
            get { return sigFlags; }
            set { sigFlags = value; }
        }

        /// <summary>
        /// Number that identifies all connections for an association between 
        /// two SCTP endpoints.
        /// </summary>
        [Message]
        [DisplayName("SCTP Association ID")]
        [ImageName("Id")]
        [Description("Number that identifies all connections for an association between two SCTP endpoints.")]
        public string SCTPAssociationID
        {
            get { return sCTPAssociationID; }
            set { sCTPAssociationID = value; }
        }

        /// <summary>
        /// ID of the protocol for the payload in the data portion of the 
        /// data chunk.
        /// </summary>
        [Normalised]
        [DisplayName("Payload Protocol ID")]
        [ImageName("Id")]
        [Description("ID of the protocol for the payload in the data portion of the data chunk.")]
        public string PayloadProtocolID
        {
            get { return payloadProtocolID; }
            set { payloadProtocolID = value; }
        }

        /// <summary>
        /// Indicates the inserted HTTP header in the URL log entries on the firewall.
        /// </summary>
        [Message]
        [DisplayName("HTTP Headers")]
        [ImageName("Message")]
        [Description("Indicates the inserted HTTP header in the URL log entries on the firewall.")]
        public string HTTPHeaders
        {
            get { return hTTPHeaders; }
            set { hTTPHeaders = value; }
        }
        #endregion
    }
}
