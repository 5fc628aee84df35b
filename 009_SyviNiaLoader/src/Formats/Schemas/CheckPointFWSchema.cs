/*
 * Defines a serializable record type, derived from WebSchema, that holds one log entry from the
 * firewall family named in its DisplayName as more than three hundred independent values. Each
 * value lives in a private field with its own starting value, so a fresh instance holds empty
 * strings, zero counters, IPAddress.Any or IPHelper.Blank addresses, TimeSpan.Zero and
 * DateTime.MinValue rather than nulls. Nearly every public property is a plain get/set
 * pass-through, and the attributes stacked on it are the only per-column metadata the class
 * carries. Eight read-only properties build a display text by preferring a non-empty string field
 * and otherwise printing a paired IPAddress, so a loader may fill either half of each pair. Apart
 * from those pairs no member reads another member's field, so setters can be called in any order.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;


namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Serializable marks all instance fields, every one of them private here, for inclusion when
	/// the runtime serializes an object of this type. FallbackSummary declares a string summary
	/// called User that is built from the [User] and [Source] tokens. Any field added later must
	/// also be serializable, or serializing a record will fail.
	/// </summary>
	[Serializable]
    [DisplayName("Firewall-1 & NG")]
	[FallbackSummary("User", "Combination of User and Source", new string[] { "[User]", "[Source]" }, typeof(string), "User")]
	public class CheckPointFWSchema : WebSchema
	{

		#region Fields

		// Every string field in this class starts as the empty string, not null, so a getter
		// returns "" until a setter runs. The setters still accept null, which is why the derived
		// address getters below test for both "" and null before falling back.
		string action = "";
		string additionals = "";
		string agent = "";
		string alert = "";
		string attack = "";
		string attackInfo = "";
		string catServer = "";
		string category = "";
		string certificateDN = "";
		string code = "";
		string community = "";
		string cookieI = "";
		string cookieR = "";
		string cpmad = "";
		string dCERPCInterfaceUID = "";
		string decryptionFailure = "";
		// This is the address half of the destination pair. The Destination getter shows this
		// address only when destinationString is empty or null, so an untouched record displays
		// IPAddress.Any, which prints as 0.0.0.0.
		IPAddress destinationAddress = IPAddress.Any;
		string destinationString = "";
		string dstKeyID = "";
		string dstName = "";
		// This field has no initializer. As a long field it starts at 0 by language rule, the same
		// value the explicit "= 0" initializers further down give their counters, so an unset
		// duration and a real duration of 0 look alike.
		long duringSec;
		// Starts at TimeSpan.Zero. Nothing in this class computes it from duringSec or the
		// reverse, so the two duration values are stored and changed independently.
		TimeSpan elapsed = TimeSpan.Zero;
		string encryptionFailReason = "";
		string encryptionFailure = "";
		string errorNotifications = "";
		long fragmentsDropped;
		string from = "";
        string iFDir = "";
        string iFName = "";
        string iCMP = "";
		// The ICMP code and type are numeric longs that start at 0, while the iCMP field above
		// keeps the protocol text as a string. None of the three is derived from the others.
		long iCMPCode;
		long iCMPType;
		string iKEID = "";
		string iKELog = "";
		string iKENotification = "";
		string iKE = "";
		string iPID = "";
		string iPPool = "";
		long iPLen;
		long iPOffset;
		long len;
		string message = "";
		string messageInfo = "";
		string methods = "";
		string msgID = "";
		long nATAddtnlRuleNum;
        long nATRuleNum;
        // This is the only int among the numeric fields; the other counters are long. Num can
        // therefore hold at most 2,147,483,647, while the long counters reach
        // 9,223,372,036,854,775,807. It starts at 0 by language rule.
        int num;
		string negotiationID = "";
		string orig = "";
		string origFrom = "";
		string origTo = "";
		long packets;
		string partner = "";
		string peerGateway = "";
		string port = "";
		string product = "";
		string proto = "";
		string reason = "";
		string rejectCategory = "";
		string resAction = "";
		string rPCProg = "";
		string rule = "";
		string sPort = "";
		string scheme = "";
		string service = "";
		string spi = "";
		// This is the address half of the source pair, read by the Source getter under the same
		// rule as the destination pair: the text in sourceString wins whenever it is non-empty.
		IPAddress sourceAddress = IPAddress.Any;
		string sourceString = "";
		string srcKeyID = "";
		string srcName = "";
		string startTime = "";
		string sysMsgs = "";
		string tCPPacketOutOfState = "";
		string tCPSequenceValidator = "";
		string tCPFlags = "";
		long tHFlags;
		string to = "";
		string type = "";
		string vPNUser = "";
		string xLateDPort = "";
		IPAddress translatedDestinationAddress = IPAddress.Any;
		string translatedDestinationString = "";
		string xLateSPort = "";
		IPAddress translatedSourceAddress = IPAddress.Any;
		string translatedSourceString = "";
		// This field backs the Interface property and is kept separate from iFName, so the two
		// interface values never overwrite each other. Because "interface" is a C# keyword, a
		// field with that exact name would need an @ prefix.
		string iface = "";
		string information = "";
		string sourcePort = "";
		// Each client and server byte and packet counter has its own field and starts explicitly
		// at 0. The class keeps no total of them, and the separate len, packets and iPLen fields
		// are not updated when these counters change.
		long clientInBytes = 0;
		string clientInInterface = "";
		long clientInPackets = 0;
		long clientOutBytes = 0;
		string clientOutInterface = "";
		long clientOutPackets = 0;
		long serverInBytes = 0;
		string serverInInterface = "";
		long serverInPackets = 0;
		long serverOutBytes = 0;
		string serverOutInterface = "";
		long serverOutPackets = 0;
		// Starts at DateTime.MinValue, the smallest value DateTime allows. Code that checks
		// whether a segment time was actually read should compare against that value, because no
		// nullable type is used.
		DateTime segmentTime = DateTime.MinValue;
		string dN = "";
		string internalCA = "";
		string serialNum = "";
		string objectt = "";
		string field = "";
		// The previous and current values are stored as two unrelated strings. No comparison or
		// change detection happens here, so setting one leaves the other untouched.
		string previous_Value = "";
		string current_Value = "";
		string dceRPC_Interface = "";
		string dceRPC_Interface_Uuid = "";
		// packet_Info backs Packet_Info. Further down, packet_info backs Packet_info, and the two
		// names differ only in the case of one letter. C# treats them as separate identifiers, so
		// both fields exist and neither one mirrors the other.
		string packet_Info = "";
		string vpn_Feature_Name = "";
		string fw_Subproduct = "";
		string rule_Uid = "";
		string rule_Name = "";
		string condition = "";
		string estimation = "";
		string attack_Name = "";
		string current_Rule_Number = "";
		string service_Id = "";
		string more_Sources = "";
		string reject_Id = "";
        string ps = "";
        string soap_Method = "";
        string device = "";
        string fileName = "";
        string h323Message = "";
        string srcPhoneNumber = "";
        string dstPhoneNumber = "";
        string urlFilterPatternDetected = "";
        string scanDirection = "";
        string dstScheme = "";
        string dstVpnUser = "";
        string dstMethod = "";
        string dstPeerGateway = "";
        string routeStatus = "";
        string dstPartner = "";
        string dstCommunity = "";
        // smartDefenseProfile backs SmartDefenseProfile. The smartDefense_Profile field further
        // down backs a separate SmartDefense_Profile property, so the two stay independent.
        string smartDefenseProfile = "";
        string clusterInfo = "";
        string stormAgentName = "";
        string stormAgentAction = "";
        string rejectReason = "";
        string session = "";
        string l2tp = "";
        string ppp = "";
        string mac = "";
        string om = "";
        string omMethod = "";
        // assignedIPAddress and assignedIPString form the pair read by AssignedIP. The VPN
        // internal source, old and new IP fields below follow the same address-plus-string
        // pattern, each with its own derived getter.
        IPAddress assignedIPAddress = IPAddress.Any;
        string assignedIPString = "";
        string machine = "";
        string log = "";
        IPAddress vpnInternalSourceIPAddress = IPAddress.Any;
        string vpnInternalSourceIPString = "";
        IPAddress oldIPAddress = IPAddress.Any;
        string oldIPString = "";
        // The old and new ports are longs that start at 0. The port fields earlier in the class,
        // port, sPort, sourcePort and the xLate ports, are strings instead.
        long oldPort;
        IPAddress newIPAddress = IPAddress.Any;
        string newIPString = "";
        long newPort;
        // This field backs the SourceAccuracy property, whose name is longer than the field's.
        string sourceAcc = "";
        string scvUser = "";
        string scvMessageInfo = "";
        string syncInfo = "";
        string ipOption = "";
        string h323IllegalRedirection = "";
        string origin_id = "";
        string productFamily = "";
        string inzone = "";
        string outzone = "";
        string src_machine_name = "";
        string dst_machine_name = "";
        string dst_user_name = "";
        string snid = "";
        string appi_name = "";
        string app_desc = "";
        string app_id = "";
        string app_category = "";
        string app_properties = "";
        string app_risk = "";
        string app_rule_id = "";
        string app_rule_name = "";
        string web_server_type = "";
        string app_sig_id = "";
        string ticket_id = "";
        string userCheck_incident_uid = "";
        // Starts at IPAddress.Any like most address fields, but it has no string partner.
        // Proxy_src_ip therefore exposes the IPAddress object directly, with no text fallback.
        IPAddress proxy_src_ip = IPAddress.Any;
        string referrer_self_uid = "";
        string hTTPS_inspection_rule_id = "";
        string referrer_Parent_uid = "";
        string protection_id = "";
        string log_id = "";
        // Starts at TimeSpan.Zero. It is a separate duration from elapsed and duringSec, and
        // nothing in this class links the three.
        TimeSpan browse_time = TimeSpan.Zero;
        long suppressed_logs = 0;
        string https_inspection_action = "";
        string hTTPS_inspection_rule_name = "";
        string https_validation = "";
        string description = "";
        string protection_Name = "";
        // A numeric long that starts at 0, while confidence_Level just below is held as text. The
        // two are stored side by side with no mapping between them.
        long severity = 0;
        string confidence_Level = "";
        // smartDefense_Profile is a separate field from smartDefenseProfile above. Each backs its
        // own property, so a value set on one does not appear on the other.
        string smartDefense_Profile = "";
        string scan_hosts_day = "";
        string scan_hosts_week = "";
        string unique_detected_hour = "";
        string unique_detected_day = "";
        string unique_detected_week = "";
        string performance_Impact = "";
        string industry_Reference = "";
        string protection_Type = "";
        // attack_Info is a separate field from attackInfo near the top, and each backs its own
        // property. Their names differ only by an underscore and the case of one letter.
        string attack_Info = "";
        long total_logs = 0;
        string followUp = "";
        string connection_state = "";
        string packet_origin = "";
        string update_Version = "";
        string status = "";
        string short_desc = "";
        string long_desc = "";
        string scan_hosts_hour = "";
        string scan_mail = "";
        string domain_name = "";
        string identity_src = "";
        string termination_reason = "";
        string identity_type = "";
        string client_name = "";
        string client_version = "";
        string client_build = "";
        string host_type = "";
        string os_name = "";
        string os_version = "";
        string os_edition = "";
        string os_service_pack = "";
        string os_build = "";
        string os_bits = "";
        // endpoint_ip starts at IPAddress.Any and, like proxy_src_ip, has no string partner, so
        // its property returns the address object as stored.
        IPAddress endpoint_ip = IPAddress.Any;
        string device_identification = "";
        string latitude = "";
        string longitude = "";
        string mACSourceAddress = "";
        string auth_status = "";
        string src_user_group = "";
        string src_machine_group = "";
        string auth_method = "";
        string authentication_trial = "";
        string roles = "";
        string rule_guid = "";
        string hit = "";
        string policy = "";
        string action_details = "";
        string malware_action = "";
        string precise_error = "";
        string user_status = "";
        string userCheck_Interaction_name = "";
        string portal_message = "";
        string userCheck = "";
        string first_hit_time = "";
        string last_hit_time = "";
        string dlp_incident_uid = "";
        string userCheck_Confirmation_Level = "";
        string frequency = "";
        string contract_name = "";
        string db_ver = "";
        string subs_exp = "";
        string update_Status = "";
        string subscription_stat = "";
        string subscription_stat_desc = "";
        string next_update_desc = "";
        string session_id = "";
        string version = "";
        string comment = "";
        string update_service = "";
        // packet_info backs Packet_info and is a separate field from packet_Info above. Assigning
        // one leaves the other at its own value.
        string packet_info = "";
        string failure_impact = "";
        string email_session_id = "";
        string email_id = "";
        long email_recipients_num = 0;
        string file_md5 = "";
        string malware_rule_id = "";
        string file_type = "";
        string malware_rule_name = "";
        string dst_country = "";
        string scope = "";
        string malware_family = "";
        string source_OS = "";
        string scan_result = "";
        long dropped_Bytes = 0;
        string hTTPS_Inspection = "";
        string origin_sic_name = "";
        string session_timeout = "";
        // Starts at DateTime.MinValue, the same unset marker that segmentTime uses.
        DateTime login_timestamp = DateTime.MinValue;
        string tunnel_protocol = "";
        string update_src = "";
        string event_type = "";
        string fingerprint = "";
        string sig_ver = "";
        string certificate_serial_number = "";
        string certificate_issuer = "";
        string hardware_model = "";
        // Unlike the other address fields, host_ip and office_mode_ip start from IPHelper.Blank
        // instead of IPAddress.Any. An unset Host_ip or Office_mode_ip must therefore be
        // recognised by comparing with IPHelper.Blank rather than with IPAddress.Any.
        IPAddress host_ip = IPHelper.Blank;
        IPAddress office_mode_ip = IPHelper.Blank;
        string license = "";
        string auth_encryption_methods = "";
        string user_dn = "";
        string hostname = "";
        string session_uid = "";
        string connection_uid = "";
        // auth_method2 and auth_method3 sit beside auth_method as three independent strings. No
        // ordering or fallback among them is applied in this class.
        string auth_method2 = "";
        string auth_method3 = "";
        string peer = "";
        string capture_uuid = "";
        string activity = "";
        string connectivity_state = "";
        string ctrl_category = "";
        string cvpn_category = "";
        string error_description = "";
        // A long that starts at 0. Unlike many counters above it carries no Summable tag on its
        // property.
        long event_count = 0;
        string summary = "";
        string note = "";
        string more = "";
        // This is the last field. Each field here has exactly one property that reads it, except
        // for the address and string pairs, which a derived getter also reads.
        string fw_message = "";



		#endregion

		#region Constructors

		// The constructor body is empty. All defaults come from the field initializers, which run
		// before any constructor body, so a new instance needs no further setup before its setters
		// are called.
		public CheckPointFWSchema() { }

		#endregion

		#region Public Methods

		public override object Clone() { throw new Exception("The method or operation is not implemented."); }

		#endregion

		#region Public Properties

        // A plain pass-through to the action field. This is the only property here whose tag is
        // written in the qualified form Common.Basic instead of Basic.
        [Common.Basic]
        [Normalised]
        [DisplayName("Action")]
        [ImageName("Action")]
        [Description("The action requested by the data.")]
        public string Action { get { return action; } set { action = value; } }
 
        // Tagged Ignore and Normalised together, which is the most common pairing in this class.
        // The value is stored exactly as given, with no trimming or case change.
        [Ignore]
        [Normalised]
        [DisplayName("Additionals")]
        [ImageName("Message")]
        [Description("Additional information regarding the transmission")]
        public string Additionals { get { return additionals; } set { additionals = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("Agent")]
        [ImageName("Agent")]
        [Description("The user agent of the client.")]
        public string Agent { get { return agent; } set { agent = value; } }

        // Tagged Basic and Normalised but not Ignore, unlike the Attack and AttackInfo properties
        // next to it.
        [Basic]
        [Normalised]
        [DisplayName("Alert")]
        [ImageName("IDP")]
        [Description("Any alerts arrising from the the data transmission")]
        public string Alert { get { return alert; } set { alert = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("Attack")]
        [ImageName("IDP")]
        [Description("What type of attack.")]
        public string Attack { get { return attack; } set { attack = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("Attack Info")]
        [ImageName("Message")]
        [Description("Further information regarding the attack.")]
        public string AttackInfo { get { return attackInfo; } set { attackInfo = value; } }

        // Stored verbatim as one string. No lookup or splitting of the value is done here.
        [Ignore]
        [Normalised]
        [DisplayName("CatServer")]
        [ImageName("Category")]
        [Description("The cat_server associated with the transmission.")]
        public string CatServer { get { return catServer; } set { catServer = value; } }

        // Unlike most of its neighbours, Category carries no Ignore tag; it keeps Normalised,
        // DisplayName, ImageName and Description.
        [Normalised]
        [DisplayName("Category")]
        [ImageName("Category")]
        [Description("The category of the transmission.")]
        public string Category { get { return category; } set { category = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("Certificate DN")]
        [ImageName("Certificate")]
        [Description("Information that uniquely identifies the owner of a certificate")]
        public string CertificateDN { get { return certificateDN; } set { certificateDN = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("Code")]
        [ImageName("Rule")]
        [Description("The rule for converting a piece of information.")]
        public string Code { get { return code; } set { code = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("Community")]
        [ImageName("Management")]
        [Description("What group they belong to.")]
        public string Community { get { return community; } set { community = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("Cookie-I")]
        [ImageName("MIMEObject")]
        [Description("The incoming cookie.")]
        public string CookieI { get { return cookieI; } set { cookieI = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("Cookie-R")]
        [ImageName("MIMEObject")]
        [Description("The cookie request.")]
        public string CookieR { get { return cookieR; } set { cookieR = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("Cpmad")]
        [ImageName("IDP")]
        [Description("Check Point's Malicious Activity Detection.")]
        public string Cpmad { get { return cpmad; } set { cpmad = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("DCE-RPC Interface UID")]
        [ImageName("Id")]
        [Description("The Unique Identifier associated with the Remote Procedure Call of the Distributed Computing Environment.")]
        public string DCERPCInterfaceUID { get { return dCERPCInterfaceUID; } set { dCERPCInterfaceUID = value; } }

        // Held as text rather than bool, so whatever token the log supplies is kept unchanged.
        // EncryptionFailure below follows the same rule.
        [Ignore]
        [Normalised]
        [DisplayName("Decryption Failure")]
        [ImageName("Flag")]
        [Description("Whether or not the decryption failed.")]
        public string DecryptionFailure { get { return decryptionFailure; } set { decryptionFailure = value; } }

        // This is the hidden address half of the destination pair. Its setter accepts any
        // IPAddress, including null, and the Destination getter calls ToString on it whenever
        // destinationString is empty. The value must therefore stay non-null, or that getter
        // throws NullReferenceException.
        [Hidden]
        [ImageName("Computer")]
        [Description("The IP address of the destination machine.")]
        public IPAddress DestinationAddress { get { return destinationAddress; } set { destinationAddress = value; } }

        // Normalised("Address") gives this text half the same key as SourceString. Whatever is
        // stored here takes precedence over DestinationAddress whenever it is non-empty.
        [Hidden]
        [Normalised("Address")]
        [ImageName("Computer")]
        [Description("The destination of the traffic being logged.")]
        public string DestinationString { get { return destinationString; } set { destinationString = value; } }

        // This property is read-only and has no field of its own. A loader sets DestinationString
        // or DestinationAddress, and this value follows from them on every read.
        [Basic]
        [ImageName("Computer")]
        [Description("The destination of the traffic being logged.")]
        public string Destination
        {
            get
            {
                if (this.destinationString != "" && this.destinationString != null)
                    return this.destinationString;
                else
                    return this.destinationAddress.ToString();
            }
        }

        [Ignore]
        [Normalised]
        [DisplayName("Destination Key ID")]
        [ImageName("Key")]
        [Description("The ID Key of the Destination")]
        public string DstKeyID { get { return dstKeyID; } set { dstKeyID = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("Destination Name")]
        [ImageName("Computer")]
        [Description("The name of the destination.")]
        public string DstName { get { return dstName; } set { dstName = value; } }

        // A plain long tagged Ignore, Basic and Summable, with no unit conversion, so the number
        // assigned is the number returned. Elapsed is not computed from it.
        [Ignore]
        [Basic]
        [Summable]
        [DisplayName("Duration")]
        public long DuringSec { get { return duringSec; } set { duringSec = value; } }
                
        // This is an independent TimeSpan. Setting DuringSec does not change it, and it carries
        // only Ignore and Summable, with no DisplayName.
        [Ignore]
        [Summable]
        public TimeSpan Elapsed { get { return elapsed; } set { elapsed = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("Encryption Fail Reason")]
        [ImageName("Message")]
        [Description("The reason why the encryption failed.")]
        public string EncryptionFailReason { get { return encryptionFailReason; } set { encryptionFailReason = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("Encryption Failure")]
        [ImageName("Flag")]
        [Description("Whether or not the encryption failed.")]
        public string EncryptionFailure { get { return encryptionFailure; } set { encryptionFailure = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("Error Information")]
        [ImageName("Message")]
        [Description("Notification of any errors that may have occured.")]
        public string ErrorNotifications { get { return errorNotifications; } set { errorNotifications = value; } }

        // A long counter that starts at 0, so "none dropped" and "never set" cannot be told apart
        // from this value alone.
        [Summable]
        [Ignore]
        [DisplayName("Fragments Dropped")]
        [Description("Any fragments that were dropping in transmission.")]
        public long FragmentsDropped { get { return fragmentsDropped; } set { fragmentsDropped = value; } }

        // Tagged Ignore, Basic and Normalised. Its counterpart To further down carries Ignore and
        // Normalised but not Basic.
        [Ignore]
        [Basic]
        [Normalised]
        [DisplayName("Sender")]
        [ImageName("Sender")]
        [Description("From whom the transmission initiated.")]
        public string From { get { return from; } set { from = value; } }

        // IFDir carries no Ignore tag and is stored as free text, so any direction token is
        // accepted without validation.
        [Normalised]
        [DisplayName("Interface Direction")]
        [ImageName("Direction")]
        [Description("The direction of the interface.")]
        public string IFDir { get { return iFDir; } set { iFDir = value; } }

        // Normalised with the key "Interface", the same key given to the four client and server
        // interface properties. The Interface property itself uses plain Normalised, and IFName
        // and Interface are stored in separate fields.
        [Normalised("Interface")]
        [DisplayName("Interface Name")]
        [ImageName("NetworkCard")]
        [Description("The name of the interface used.")]
        public string IFName { get { return iFName; } set { iFName = value; } }

        // The protocol text is kept here, while ICMPCode and ICMPType below hold numbers. Setting
        // this string does not fill or check those numbers.
        [Ignore]
        [Basic]
        [Normalised]
        [DisplayName("ICMP")]
        [ImageName("ProtocolSite")]
        [Description("Internet Control Message Protocol is an extension to the Internet Protocol. It allows for the generation of error messages, test packets and informational messages related to IP.")]
        public string ICMP { get { return iCMP; } set { iCMP = value; } }

        // Held as a long with no range check, so a value such as 3 stays 3 and a negative or
        // out-of-range number is kept unchanged.
        [Basic]
        [DisplayName("ICMP Code")]
        [ImageName("StatusCode")]
        [Description("The code associated with the Internet Control Message Protocol.")]
        public long ICMPCode { get { return iCMPCode; } set { iCMPCode = value; } }

        // Like ICMPCode this is tagged Basic without Ignore, and it starts at 0. A record with no
        // ICMP data therefore reports type 0 here.
        [Basic]
        [DisplayName("ICMP Type")]
        [ImageName("ProtocolSite")]
        [Description("The type of Internet Control Message Protocol used.")]
        public long ICMPType { get { return iCMPType; } set { iCMPType = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("IKE ID")]
        [ImageName("Id")]
        [Description("Identification of the Internet Key Exchange.")]
        public string IKEID { get { return iKEID; } set { iKEID = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("IKE Log")]
        [ImageName("Message")]
        [Description("Log generated by the Internet Key Exchange.")]
        public string IKELog { get { return iKELog; } set { iKELog = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("IKE Notification")]
        [ImageName("Message")]
        [Description("Description of the Internet Key Exchange")]
        public string IKENotification { get { return iKENotification; } set { iKENotification = value; } }

        // This is the general IKE text. IKEID, IKELog and IKENotification above are separate
        // strings, and none of them is derived from this one.
        [Ignore]
        [Normalised]
        [DisplayName("IKE")]
        [ImageName("Key")]
        [Description("Internet Key Exchange.")]
        public string IKE { get { return iKE; } set { iKE = value; } }

        // Although the name suggests an address, it is stored as a plain string with no IPAddress
        // parsing, so any text is accepted.
        [Ignore]
        [Normalised]
        [DisplayName("IP Pool")]
        [ImageName("Id")]
        [Description("The pool of IPs used.")]
        public string IPPool { get { return iPPool; } set { iPPool = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("IP ID")]
        [ImageName("Id")]
        [Description("Identification of the IP")]
        public string IPID { get { return iPID; } set { iPID = value; } }

        // A long tagged Summable, ByteSize, Ignore and Normalised. Len below is also Summable and
        // ByteSize but has Basic instead of Ignore and no Normalised.
        [Summable]
        [ByteSize]
        [Ignore]
        [Normalised]
        [DisplayName("IP Length")]
        [Description("Length of the IP")]
        public long IPLen { get { return iPLen; } set { iPLen = value; } }

        // A long that starts at 0, with no check that it fits within IPLen.
        [Ignore]
        [DisplayName("IP Offset")]
        [Description("Offset used by the IP")]
        public long IPOffset { get { return iPOffset; } set { iPOffset = value; } }

        // Len is the byte size tagged Basic without Ignore. It is stored independently of IPLen
        // and of the client and server byte counters.
        [Summable]
        [ByteSize]
        [Basic]
        [DisplayName("Length")]
        [Description("The size of the transmission.")]
        public long Len { get { return len; } set { len = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("Message")]
        [ImageName("Message")]
        [Description("The message transmitted.")]
        public string Message { get { return message; } set { message = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("Message Info")]
        [ImageName("Message")]
        [Description("Information regarding the message.")]
        public string MessageInfo { get { return messageInfo; } set { messageInfo = value; } }

        // The property is named Methods but its DisplayName is singular. Several methods, if
        // present, are kept in whatever combined text the caller supplies, because no list type is
        // used.
        [Ignore]
        [Normalised]
        [DisplayName("Method")]
        [ImageName("HTTPMethod")]
        [Description("The method applied to the data.")]
        public string Methods { get { return methods; } set { methods = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("Message ID")]
        [ImageName("Id")]
        [Description("ID of the message")]
        public string MsgID { get { return msgID; } set { msgID = value; } }

        // Rule numbers are kept as long and start at 0, so an unset NAT rule and rule number 0
        // read the same.
        [Ignore]
        [DisplayName("NAT Addtional Rule Number")]
        [ImageName("Rule")]
        [Description("Any additional NAT rules that may apply.")]
        public long NATAddtnlRuleNum { get { return nATAddtnlRuleNum; } set { nATAddtnlRuleNum = value; } }

        // Independent of NATAddtnlRuleNum. Setting one rule number leaves the other at its own
        // value.
        [Ignore]
        [DisplayName("NAT Rule Number")]
        [ImageName("Rule")]
        [Description("The NAT Rule that applied to the data.")]
        public long NATRuleNum { get { return nATRuleNum; } set { nATRuleNum = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("Negotiation ID")]
        [ImageName("Id")]
        [Description("Negotiation ID")]
        public string NegotiationID { get { return negotiationID; } set { negotiationID = value; } }

        // Tagged Message rather than Ignore. As an int that starts at 0, a record whose number was
        // never assigned reads as ID 0.
        [Message]
        [DisplayName("ID")]
        [ImageName("Id")]
        [Description("Unique identification number for each hit that the log file generates.")]
        public int Num { get { return num; } set { num = value; } }

        // Tagged Basic and Normalised without Ignore. OrigFrom and OrigTo below are separate
        // strings that carry Ignore.
        [Basic]
        [Normalised]
        [DisplayName("Originator")]
        [ImageName("Computer")]
        [Description("The originator of the transmitted data.")]
        public string Orig { get { return orig; } set { orig = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("Originating Sender")]
        [ImageName("Computer")]
        [Description("The originator of the transmitted data.")]
        public string OrigFrom { get { return origFrom; } set { origFrom = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("Originating Receiver")]
        [ImageName("Computer")]
        [Description("The originator receiver of the transmitted data.")]
        public string OrigTo { get { return origTo; } set { origTo = value; } }

        // Holds one packet total. The four per-direction packet counters further down are not
        // added into it, and it is not split into them.
        [Summable]
        [Ignore]
        [DisplayName("Packets")]
        [Description("A piece of a message transmitted over a packet-switching network.")]
        public long Packets { get { return packets; } set { packets = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("Partner")]
        public string Partner { get { return partner; } set { partner = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("Peer Gateway")]
        [ImageName("Server")]
        [Description("Peer Gateway identifies a security gateway with which an IKE Service negotiates.")]
        public string PeerGateway { get { return peerGateway; } set { peerGateway = value; } }

        // Ports in this group are strings, so non-numeric service names can be stored. OldPort and
        // NewPort further down are longs that start at 0.
        [Ignore]
        [Normalised]
        [DisplayName("Port")]
        [ImageName("Port")]
        [Description("A system or network access point for data entry or exit.")]
        public string Port { get { return port; } set { port = value; } }

        // Product is stored apart from Fw_Subproduct and ProductFamily, and no combining of the
        // three is done here.
        [Normalised]
        [DisplayName("Product")]
        [ImageName("Application")]
        [Description("The product responsible for the request")]
        public string Product { get { return product; } set { product = value; } }

        [Basic]
        [Normalised]
        [DisplayName("Protocol")]
        [ImageName("Protocol")]
        [Description("Protocol used by the request.")]
        public string Proto { get { return proto; } set { proto = value; } }

        [Basic]
        [Normalised]
        [DisplayName("Reason")]
        [ImageName("Message")]
        [Description("An explanation of the cause of some phenomenon.")]
        public string Reason { get { return reason; } set { reason = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("Reject Category")]
        [ImageName("Category")]
        [Description("Which category the request fell under to be denied by.")]
        public string RejectCategory { get { return rejectCategory; } set { rejectCategory = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("Response Action")]
        [ImageName("Action")]
        [Description("The action that occured in response to the request.")]
        public string ResAction { get { return resAction; } set { resAction = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("RPC Program")]
        [ImageName("Application")]
        [Description("The Remote Procedure Call program listening on that port.")]
        public string RPCProg { get { return rPCProg; } set { rPCProg = value; } }

        // This is the free-text rule. Rule_Uid, Rule_Name, Current_Rule_Number and Rule_guid
        // further down are separate strings that are not derived from it.
        [Basic]
        [Normalised]
        [DisplayName("Rule")]
        [ImageName("Rule")]
        [Description("The rule that was triggered.")]
        public string Rule { get { return rule; } set { rule = value; } }

        // Tagged Normalised with no Ignore. SourcePort further down is a separate string with the
        // same tagging, so the two ports are set independently.
        [Normalised]
        [DisplayName("Service Port")]
        [ImageName("Port")]
        [Description("The service port responsible for initialising the request.")]
        public string SPort { get { return sPort; } set { sPort = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("Scheme")]
        [ImageName("Policy")]
        [Description("The the scheme that the hit data was associated with.")]
        public string Scheme { get { return scheme; } set { scheme = value; } }

        // Service is text, so any label can be stored. Service_Id further down holds a separate
        // identifier string.
        [Normalised]
        [DisplayName("Service")]
        [ImageName("ProtocolSite")]
        [Description("The protocol service used by the device that generated the traffic message. Common services for traffic messages include ICMP, TCP, and UDP.")]
        public string Service { get { return service; } set { service = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("Service Provider Interface")]
        [ImageName("NetworkCard")]
        [Description("The Service Provider Interface involved with the request.")]
        public string Spi { get { return spi; } set { spi = value; } }

        // This is the hidden address half of the source pair. It mirrors DestinationAddress but
        // has no Description tag. It must stay non-null, because Source calls ToString on it when
        // sourceString is empty.
        [Hidden]
        [ImageName("Computer")]
        public IPAddress SourceAddress { get { return sourceAddress; } set { sourceAddress = value; } }

        // Shares the Normalised key "Address" with DestinationString. A non-empty value here hides
        // SourceAddress from the Source getter.
        [Hidden]
        [Normalised("Address")]
        [ImageName("Computer")]
        public string SourceString { get { return sourceString; } set { sourceString = value; } }

        // This property is read-only and is computed on every read from sourceString and
        // sourceAddress. The fallback token [Source] named on the class uses the same name.
        [Basic]
        [ImageName("Computer")]
        [Description("The source of the transfer/request.")]
        public string Source
        {
            get
            {
                if (this.sourceString != "" && this.sourceString != null)
                    return this.sourceString;
                else
                    return this.sourceAddress.ToString();
            }
        }

        [Ignore]
        [Normalised]
        [DisplayName("Source Key ID")]
        [ImageName("Key")]
        [Description("Identification key of the source.")]
        public string SrcKeyID { get { return srcKeyID; } set { srcKeyID = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("Source Name")]
        [ImageName("Computer")]
        [Description("The source name")]
        public string SrcName { get { return srcName; } set { srcName = value; } }

        // Kept as a string rather than DateTime, so the time text is stored exactly as read.
        // SegmentTime and Login_timestamp hold DateTime values instead.
        [Ignore]
        [Normalised]
        [DisplayName("Start Time")]
        [ImageName("Hour")]
        [Description("The time when the request was first processed.")]
        public string StartTime { get { return startTime; } set { startTime = value; } }

        // SysMsgs carries Normalised without Ignore, so it is among the few message-like fields
        // left untagged by Ignore.
        [Normalised]
        [DisplayName("System Message")]
        [ImageName("Message")]
        [Description("Any important information the system is feeding back into the logging device.")]
        public string SysMsgs { get { return sysMsgs; } set { sysMsgs = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("TCP Packet Out Of State")]
        [ImageName("Message")]
        [Description("Any information as to why the TCP Pack was out of its intended state.")]
        public string TCPPacketOutOfState { get { return tCPPacketOutOfState; } set { tCPPacketOutOfState = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("TCP Sequence Validator")]
        [ImageName("Message")]
        [Description("Any information as to why the TCP Sequence Validator failed.")]
        public string TCPSequenceValidator { get { return tCPSequenceValidator; } set { tCPSequenceValidator = value; } }

        // TCP flags are held as text, while THFlags below is a long that starts at 0. The two are
        // not converted into each other.
        [Ignore]
        [Normalised]
        [DisplayName("TCP Flags")]
        [ImageName("Flag")]
        [Description("Transmission Control Protocol header flags.")]
        public string TCPFlags { get { return tCPFlags; } set { tCPFlags = value; } }

        // A numeric long that starts at 0 and carries no Normalised tag, unlike the string
        // TCPFlags above.
        [Ignore]
        [DisplayName("TH Flags")]
        [ImageName("Flag")]
        [Description("Transport header flags.")]
        public long THFlags { get { return tHFlags; } set { tHFlags = value; } }

        // Tagged Ignore and Normalised. It stores the receiving side as text, independent of the
        // From value.
        [Ignore]
        [Normalised]
        [DisplayName("Recipient")]
        [ImageName("Recipient")]
        [Description("Whom it was targetted at.")]
        public string To { get { return to; } set { to = value; } }

        [Basic]
        [Normalised]
        [DisplayName("Type")]
        [ImageName("Event")]
        [Description("The type of request.")]
        public string Type { get { return type; } set { type = value; } }

        [Ignore]
        [Normalised]
        [DisplayName("VPN User")]
        [ImageName("User")]
        [Description("The VPN User according to the log file.")]
        public string VPNUser { get { return vPNUser; } set { vPNUser = value; } }

        // The translated destination port is a string. Its address half lives in the
        // TranslatedDestinationAddress and TranslatedDestinationString pair below.
        [Ignore]
        [Normalised]
        [DisplayName("Translated Destination Port")]
        [ImageName("Port")]
        [Description("The translated destination port according to the log file.")]
        public string XLateDPort { get { return xLateDPort; } set { xLateDPort = value; } }

        // Tagged Hidden only, with no ImageName. It must stay non-null, because
        // TranslatedDestination prints it whenever the string half is empty.
        [Hidden]
        public IPAddress TranslatedDestinationAddress { get { return translatedDestinationAddress; } set { translatedDestinationAddress = value; } }

        // Tagged Normalised and Hidden, whereas TranslatedSourceString further down carries Hidden
        // alone.
        [Normalised]
        [Hidden]
        public string TranslatedDestinationString { get { return translatedDestinationString; } set { translatedDestinationString = value; } }

        // This property is read-only and tagged Ignore. It is resolved from the translated
        // destination string and address on every read.
        [Ignore]
        [DisplayName("Translated Destination")]
        [ImageName("Computer")]
        [Description("The translated destination name according to the log file.")]
        public string TranslatedDestination
        {
            get
            {
                if (this.translatedDestinationString != "" && this.translatedDestinationString != null)
                    return this.translatedDestinationString;
                else
                    return this.translatedDestinationAddress.ToString();
            }
        }

        [Ignore]
        [Normalised]
        [DisplayName("Translated Source Port")]
        [ImageName("Port")]
        [Description("The translated source port according to the log file.")]
        public string XLateSPort { get { return xLateSPort; } set { xLateSPort = value; } }

        // This is the address half of the translated source pair. It starts at IPAddress.Any and
        // must stay non-null for the TranslatedSource fallback to succeed.
        [Hidden]
        public IPAddress TranslatedSourceAddress { get { return translatedSourceAddress; } set { translatedSourceAddress = value; } }

        // Tagged Hidden only, without the Normalised tag that TranslatedDestinationString carries.
        [Hidden]
        public string TranslatedSourceString { get { return translatedSourceString; } set { translatedSourceString = value; } }

        // This property is read-only, tagged Ignore, and resolved from the translated source pair
        // each time it is read.
        [Ignore]
        [DisplayName("Translated Source")]
        [ImageName("Computer")]
        [Description("The translated source according to the log file.")]
        public string TranslatedSource
        {
            get
            {
                if (this.translatedSourceString != "" && this.translatedSourceString != null)
                    return this.translatedSourceString;
                else
                    return this.translatedSourceAddress.ToString();
            }
        }

        // Backed by the iface field, not iFName, so setting IFName does not change this value. It
        // uses plain Normalised rather than the "Interface" key.
        [Normalised]
        [DisplayName("Interface")]
        [ImageName("NetworkCard")]
        [Description("The interface used by the data")]
        public string Interface { get { return iface; } set { iface = value; } }

        [Normalised]
        [DisplayName("Information")]
        [ImageName("Message")]
        [Description("Any information recorded that may be useful to the administrator")]
        public string Information { get { return information; } set { information = value; } }

        // A string port with no numeric check, so text such as "http" is kept unchanged.
        [Normalised]
        [DisplayName("Source Port")]
        [ImageName("Port")]
        [Description("The port of the source")]
        public string SourcePort { get { return sourcePort; } set { sourcePort = value; } }

        // Tagged Ignore, Summable, Basic and ByteSize. ClientOutBytes repeats this set, while the
        // server byte counters leave out Basic.
        [Ignore]
        [Summable]
        [Basic]
        [ByteSize]
        [DisplayName("Client Bytes Inbound")]
        public long ClientInBytes { get { return clientInBytes; } set { clientInBytes = value; } }

        // The "Interface" Normalised key is shared with IFName and the other three client and
        // server interface properties. The value is stored as plain text.
        [Ignore]
        [Normalised("Interface")]
        [ImageName("NetworkCard")]
        [DisplayName("Client Interface Inbound")]
        public string ClientInInterface { get { return clientInInterface; } set { clientInInterface = value; } }

        // The packet counters for each side and direction carry Ignore and Summable but not
        // ByteSize, unlike their byte counterparts.
        [Ignore]
        [Summable]
        [DisplayName("Client Packets Inbound")]
        public long ClientInPackets { get { return clientInPackets; } set { clientInPackets = value; } }

        [Ignore]
        [Summable]
        [Basic]
        [ByteSize]
        [DisplayName("Client Bytes Outbound")]
        public long ClientOutBytes { get { return clientOutBytes; } set { clientOutBytes = value; } }

        [Ignore]
        [Normalised("Interface")]
        [ImageName("NetworkCard")]
        [DisplayName("Client Interface Outbound")]
        public string ClientOutInterface { get { return clientOutInterface; } set { clientOutInterface = value; } }

        [Ignore]
        [Summable]
        [DisplayName("Client Packets Outbound")]
        public long ClientOutPackets { get { return clientOutPackets; } set { clientOutPackets = value; } }

        // The server byte counters carry Summable and ByteSize without Basic. Otherwise they
        // mirror the client counters.
        [Ignore]
        [Summable]
        [ByteSize]
        [DisplayName("Server Bytes Inbound")]
        public long ServerInBytes { get { return serverInBytes; } set { serverInBytes = value; } }

        [Ignore]
        [Normalised("Interface")]
        [ImageName("NetworkCard")]
        [DisplayName("Server Interface Inbound")]
        public string ServerInInterface { get { return serverInInterface; } set { serverInInterface = value; } }

        [Ignore]
        [Summable]
        [DisplayName("Server Packets Inbound")]
        public long ServerInPackets { get { return serverInPackets; } set { serverInPackets = value; } }

        [Ignore]
        [Summable]
        [ByteSize]
        [DisplayName("Server Bytes Outbound")]
        public long ServerOutBytes { get { return serverOutBytes; } set { serverOutBytes = value; } }

        [Ignore]
        [Normalised("Interface")]
        [ImageName("NetworkCard")]
        [DisplayName("Server Interface Outbound")]
        public string ServerOutInterface { get { return serverOutInterface; } set { serverOutInterface = value; } }

        [Ignore]
        [Summable]
        [DisplayName("Server Packets Outbound")]
        public long ServerOutPackets { get { return serverOutPackets; } set { serverOutPackets = value; } }

        // A DateTime that starts at DateTime.MinValue. It has no Normalised tag and is not linked
        // to StartTime.
        [Ignore]
        [DisplayName("Segment Time")]
        [ImageName("Hour")]
        public DateTime SegmentTime { get { return segmentTime; } set { segmentTime = value; } }

        // The distinguished name is stored as text, separately from CertificateDN and User_dn, and
        // none of these is parsed here.
        [Ignore]
        [DisplayName("Distinguished Name")]
        [ImageName("Id")]
        [Description("The distinguished name used.")]
        public string DN { get { return dN; } set { dN = value; } }

        [Ignore]
        [DisplayName("Interface Certificate Authority")]
        [ImageName("Management")]
        [Description("The authority that issues the certificate for use of the interface.")]
        public string InternalCA { get { return internalCA; } set { internalCA = value; } }

        // This serial number is separate from Certificate_serial_number further down, and both are
        // strings.
        [Ignore]
        [DisplayName("Serial Number")]
        [ImageName("Version")]
        [Description("The serial number of the used product.")]
        public string SerialNum { get { return serialNum; } set { serialNum = value; } }

        // Exposed as Objectt and backed by objectt. It is tagged Normalised and Ignore like its
        // neighbours.
        [Normalised]
        [Ignore]
        [DisplayName("Object")]
        [ImageName("Message")]
        [Description("Information about the object")]
        public string Objectt { get { return objectt; } set { objectt = value; } }

        [Normalised]
        [Ignore]
        [DisplayName("Field")]
        [ImageName("Message")]
        [Description("Information about the field")]
        public string Field { get { return field; } set { field = value; } }

        // The previous and current values are stored separately. No comparison happens here, so a
        // record whose values are equal still keeps both.
        [Normalised]
        [Ignore]
        [DisplayName("Previous Value")]
        [ImageName("Version")]
        [Description("Previous value information.")]
        public string Previous_Value { get { return previous_Value; } set { previous_Value = value; } }

        [Normalised]
        [Ignore]
        [DisplayName("Current Value")]
        [ImageName("Version")]
        [Description("Current value information.")]
        public string Current_Value { get { return current_Value; } set { current_Value = value; } }

        // The interface text is stored here, while DceRPC_Interface_Uuid and DCERPCInterfaceUID
        // hold identifiers in their own fields.
        [Normalised]
        [Ignore]
        [DisplayName("DCE RPC Interface")]
        [ImageName("NetworkCard")]
        [Description("The DCE RPC Interface used.")]
        public string DceRPC_Interface { get { return dceRPC_Interface; } set { dceRPC_Interface = value; } }

        [Normalised]
        [Ignore]
        [DisplayName("DCE RPC Interface Uuid")]
        [ImageName("NetworkCard")]
        [Description("Unique identifier of the DCE RPC Interface.")]
        public string DceRPC_Interface_Uuid { get { return dceRPC_Interface_Uuid; } set { dceRPC_Interface_Uuid = value; } }

        // Distinct from Packet_info further down, a name that differs only in letter case. Each
        // has its own field.
        [Normalised]
        [Ignore]
        [DisplayName("Packet Info")]
        [ImageName("Message")]
        [Description("Information about the data packet")]
        public string Packet_Info { get { return packet_Info; } set { packet_Info = value; } }

        [Normalised]
        [Ignore]
        [DisplayName("VPN Feature Name")]
        [ImageName("Network")]
        [Description("The name of the vpn")]
        public string Vpn_Feature_Name { get { return vpn_Feature_Name; } set { vpn_Feature_Name = value; } }

        [Normalised]
        [Ignore]
        [DisplayName("FW Subproduct")]
        [ImageName("Application")]
        [Description("Firewall sub product information")]
        public string Fw_Subproduct { get { return fw_Subproduct; } set { fw_Subproduct = value; } }
        
        // The rule identifier is kept as a string with no GUID parsing, so malformed identifiers
        // are stored as given.
        [Normalised]
        [Ignore]
        [DisplayName("Rule Uid")]
        [ImageName("Id")]
        [Description("The identifer of the rule applied to the hit")]
        public string Rule_Uid { get { return rule_Uid; } set { rule_Uid = value; } }

        [Normalised]
        [Ignore]
        [DisplayName("Rule Name")]
        [ImageName("Rule")]
        [Description("The rule applied to the hit.")]
        public string Rule_Name { get { return rule_Name; } set { rule_Name = value; } }

        [Normalised]
        [Ignore]
        [DisplayName("Condition")]
        [ImageName("Message")]
        [Description("Information about the condition of the hit.")]
        public string Condition { get { return condition; } set { condition = value; } }
        
        [Normalised]
        [Ignore]
        [DisplayName("Estimation")]
        [ImageName("Message")]
        [Description("Estimation information")]
        public string Estimation { get { return estimation; } set { estimation = value; } }

        [Normalised]
        [Ignore]
        [DisplayName("Attack Name")]
        [ImageName("IDP")]
        [Description("The name of the type of attack.")]
        public string Attack_Name { get { return attack_Name; } set { attack_Name = value; } }

        // Held as text rather than a number, unlike NATRuleNum, so a value such as "12" stays a
        // string.
        [Normalised]
        [Ignore]
        [DisplayName("Current Rule Number")]
        [ImageName("Rule")]
        [Description("Information about what rule was applied to the hit.")]
        public string Current_Rule_Number { get { return current_Rule_Number; } set { current_Rule_Number = value; } }

        [Normalised]
        [Ignore]
        [DisplayName("Service ID")]
        [ImageName("Id")]
        [Description("The unique identifer of the service used.")]
        public string Service_Id { get { return service_Id; } set { service_Id = value; } }

        [Normalised]
        [Ignore]
        [DisplayName("More Sources")]
        [ImageName("Computer")]
        [Description("More hit sources information")]
        public string More_Sources { get { return more_Sources; } set { more_Sources = value; } }

        [Normalised]
        [Ignore]
        [DisplayName("Reject ID")]
        [ImageName("Id")]
        [Description("Information about the rejected ID")]
        public string Reject_Id { get { return reject_Id; } set { reject_Id = value; } }

        // Stored verbatim under DisplayName "PS". Nothing in this class interprets the text.
        [Normalised]
        [Ignore]
        [DisplayName("PS")]
        [ImageName("Message")]
        [Description("PS Information")]
        public string Ps { get { return ps; } set { ps = value; } }

        [Normalised]
        [Ignore]
        [DisplayName("Soap Method")]
        [ImageName("HTTPMethod")]
        [Description("The soap transfer method used.")]
        public string Soap_Method { get { return soap_Method; } set { soap_Method = value; } }
       
        [Normalised]
        [Ignore]
        [DisplayName("Device")]
        [ImageName("Device")]
        [Description("The device used in this hit.")]
        public string Device { get { return device; } set { device = value; } }
        
        [Normalised]
        [Ignore]
        [DisplayName("File")]
        [ImageName("File")]
        [Description("The name of the file involved in the hit.")]
        public string FileName { get { return fileName; } set { fileName = value; } }
        
        [Normalised]
        [Ignore]
        [DisplayName("H.323 Message")]
        [ImageName("Message")]
        [Description("Information about the H323 event")]
        public string H323Message { get { return h323Message; } set { h323Message = value; } }
        
        [Normalised]
        [Ignore]
        [DisplayName("Source Phone Number")]
        [ImageName("PhoneCaller")]
        [Description("The phone number of the caller.")]
        public string SrcPhoneNumber { get { return srcPhoneNumber; } set { srcPhoneNumber = value; } }
        
        // Phone numbers are strings, so any leading zeros and punctuation survive unchanged.
        [Normalised]
        [Ignore]
        [DisplayName("Destination Phone Number")]
        [ImageName("PhoneCalled")]
        [Description("The phone number that was called")]
        public string DstPhoneNumber { get { return dstPhoneNumber; } set { dstPhoneNumber = value; } }
        
        [Normalised]
        [Ignore]
        [DisplayName("Url Filter Pattern Detected")]
        [ImageName("Rule")]
        [Description("The detected fitler pattern")]
        public string UrlFilterPatternDetected { get { return urlFilterPatternDetected; } set { urlFilterPatternDetected = value; } }
        
        [Normalised]
        [Ignore]
        [DisplayName("Scan Direction")]
        [ImageName("Direction")]
        [Description("Information about the scan direction")]
        public string ScanDirection { get { return scanDirection; } set { scanDirection = value; } }

        [Normalised]
        [Ignore]
        [DisplayName("Destination Scheme")]
        [ImageName("Policy")]
        [Description("Information about the destination scheme")]
        public string DstScheme { get { return dstScheme; } set { dstScheme = value; } }
        
        [Normalised]
        [Ignore]
        [DisplayName("Destination VPN User")]
        [ImageName("User")]
        [Description("The destination vpn user")]
        public string DstVpnUser { get { return dstVpnUser; } set { dstVpnUser = value; } }
        
        [Normalised]
        [Ignore]
        [DisplayName("Destination Method")]
        [ImageName("HTTPMethod")]
        [Description("Information about the destination method")]
        public string DstMethod { get { return dstMethod; } set { dstMethod = value; } }
        
        [Normalised]
        [Ignore]
        [DisplayName("Destination Peer Gateway")]
        [ImageName("Server")]
        [Description("Information about the destination peer gateway")]
        public string DstPeerGateway { get { return dstPeerGateway; } set { dstPeerGateway = value; } }
        
        [Normalised]
        [Ignore]
        [DisplayName("Route Status")]
        [ImageName("StatusCode")]
        [Description("The status of the transfer route")]
        public string RouteStatus { get { return routeStatus; } set { routeStatus = value; } }
        
        [Normalised]
        [Ignore]
        [DisplayName("Destination Partner")]
        [ImageName("Server")]
        [Description("The destination partner")]
        public string DstPartner { get { return dstPartner; } set { dstPartner = value; } }
        
        [Normalised]
        [Ignore]
        [DisplayName("Destination Community")]
        [ImageName("Network")]
        [Description("The destination community")]
        public string DstCommunity { get { return dstCommunity; } set { dstCommunity = value; } }

        // Separate from SmartDefense_Profile further down. Each name reads and writes its own
        // field.
        [Normalised]
        [Ignore]
        [DisplayName("SmartDefense Profile")]
        [ImageName("Profile")]
        [Description("SmartDefense Profile information")]
        public string SmartDefenseProfile { get { return smartDefenseProfile; } set { smartDefenseProfile = value; } }
        
        [Normalised]
        [Ignore]
        [DisplayName("Cluster Info")]
        [ImageName("Message")]
        [Description("The cluster information.")]
        public string ClusterInfo { get { return clusterInfo; } set { clusterInfo = value; } }
        
        [Normalised]
        [Ignore]
        [DisplayName("Storm Agent Name")]
        [ImageName("Application")]
        [Description("The name of the storm agent")]
        public string StormAgentName { get { return stormAgentName; } set { stormAgentName = value; } }
        
        [Normalised]
        [Ignore]
        [DisplayName("Storm Agent Action")]
        [ImageName("Action")]
        [Description("The action taken by the storm agent")]
        public string StormAgentAction { get { return stormAgentAction; } set { stormAgentAction = value; } }
        
        [Normalised]
        [Ignore]
        [DisplayName("Reject Reason")]
        [ImageName("Message")]
        [Description("The reject reason.")]
        public string RejectReason { get { return rejectReason; } set { rejectReason = value; } }
       
        [Normalised]
        [Ignore]
        [DisplayName("Session")]
        [ImageName("Message")]
        [Description("Session information")]
        public string Session { get { return session; } set { session = value; } }
        
        [Normalised]
        [Ignore]
        [DisplayName("L2TP")]
        [ImageName("ProtocolSite")]
        [Description("The layer 2 tunneling protocol.")]
        public string L2TP { get { return l2tp; } set { l2tp = value; } }
        
        [Normalised]
        [Ignore]
        [DisplayName("PPP")]
        [ImageName("ProtocolSite")]
        [Description("The point-to-point protocol.")]
        public string PPP { get { return ppp; } set { ppp = value; } }
        
        // Held as text with no MAC format check. MACSourceAddress further down is a separate
        // string.
        [Normalised]
        [Ignore]
        [DisplayName("MAC Address")]
        [ImageName("NetworkCard")]
        [Description("The MAC address.")]
        public string MAC { get { return mac; } set { mac = value; } }
        
        // Stored as plain text. No number or duration is parsed out of it.
        [Normalised]
        [Ignore]
        [DisplayName("OM")]
        [Description("Assigned IP address for 'x' seconds.")]
        public string OM { get { return om; } set { om = value; } }
        
        [Normalised]
        [Ignore]
        [DisplayName("OM Method")]
        [Description("The IP pool method.")]
        public string OMMethod { get { return omMethod; } set { omMethod = value; } }
        
        // This is the address half of the assigned IP pair. It starts at IPAddress.Any and must
        // stay non-null for the AssignedIP fallback.
        [Hidden]
        public IPAddress AssignedIPAddress { get { return assignedIPAddress; } set { assignedIPAddress = value; } }
        // Tagged Normalised with the key "AssignedIP", the same text as the derived property name
        // below.
        [Normalised("AssignedIP")]
        [Hidden]
        public string AssignedIPString { get { return assignedIPString; } set { assignedIPString = value; } }
        
        // The only one of the eight derived address properties that carries a Normalised tag. It
        // has no setter, so values enter through the two hidden members above.
        [Normalised]
        [Ignore]
        [DisplayName("Assigned IP Address")]
        [ImageName("Computer")]
        [Description("The IP address assigned via office mode.")]
        public string AssignedIP
        {
            get
            {
                if (this.assignedIPString != "" && this.assignedIPString != null)
                    return this.assignedIPString;
                else
                    return this.assignedIPAddress.ToString();
            }
        }
        
        [Normalised]
        [Ignore]
        [DisplayName("Machine")]
        [ImageName("Computer")]
        [Description("Machine information")]
        public string Machine { get { return machine; } set { machine = value; } }
        
        [Normalised]
        [Ignore]
        [DisplayName("Log")]
        [ImageName("File")]
        [Description("Log information")]
        public string Log { get { return log; } set { log = value; } }

        // This is the address half of the VPN internal source pair. It starts at IPAddress.Any and
        // must stay non-null for the derived getter below.
        [Hidden]
        public IPAddress VPNInternalSourceIPAddress { get { return vpnInternalSourceIPAddress; } set { vpnInternalSourceIPAddress = value; } }
        // Tagged Normalised with the key "VPNInternalSourceIP", while the derived property reading
        // this pair is named VPNInternalIPSource.
        [Normalised("VPNInternalSourceIP")]
        [Hidden]
        public string VPNInternalSourceIPString { get { return vpnInternalSourceIPString; } set { vpnInternalSourceIPString = value; } }
        // This property is read-only, tagged Ignore, and recomputed from the VPN internal source
        // pair on each read.
        [Ignore]
        [ImageName("Computer")]
        [DisplayName("VPN Internal Source IP")]
        [Description("The virtual private network source IP address.")]
        public string VPNInternalIPSource
        {
            get
            {
                if (this.vpnInternalSourceIPString != "" && this.vpnInternalSourceIPString != null)
                    return this.vpnInternalSourceIPString;
                else
                    return this.vpnInternalSourceIPAddress.ToString();
            }
        }
        
        // This is the address half of the old IP pair, starting at IPAddress.Any.
        [Hidden]
        public IPAddress OldIPAddress { get { return oldIPAddress; } set { oldIPAddress = value; } }
        // Tagged Normalised with the key "OldIPAddress", the same text as the name of the address
        // property just above.
        [Normalised("OldIPAddress")]
        [Hidden]
        public string OldIPString { get { return oldIPString; } set { oldIPString = value; } }
        // This property is read-only and tagged Ignore, with the same text-first rule as the other
        // derived address getters.
        [Ignore]
        [ImageName("Computer")]
        [DisplayName("Old IP Address")]
        [Description("The old IP address.")]
        public string OldIP
        {
            get
            {
                if (this.oldIPString != "" && this.oldIPString != null)
                    return this.oldIPString;
                else
                    return this.oldIPAddress.ToString();
            }
        }
        
        // A long that starts at 0, with no range check against the 0–65535 port range, so any long
        // is kept.
        [Ignore]
        [DisplayName("Old Port Number")]
        [ImageName("Port")]
        [Description("The old port number.")]
        public long OldPort { get { return oldPort; } set { oldPort = value; } }
        
        // This is the address half of the new IP pair. It starts at IPAddress.Any and must stay
        // non-null for NewIP.
        [Hidden]
        public IPAddress NewIPAddress { get { return newIPAddress; } set { newIPAddress = value; } }
        // Tagged Normalised with the key "NewIPAddress", the same text as the address property's
        // name.
        [Normalised("NewIPAddress")]
        [Hidden]
        public string NewIPString { get { return newIPString; } set { newIPString = value; } }
        
        // This property is read-only and tagged Ignore. It is resolved from newIPString and
        // newIPAddress on each read.
        [Ignore]
        [ImageName("Computer")]
        [DisplayName("New IP Address")]
        [Description("The new IP address.")]
        public string NewIP 
        {
            get
            {
                if (this.newIPString != "" && this.newIPString != null)
                    return this.newIPString;
                else
                    return this.newIPAddress.ToString();
            }
        }
        
        // Like OldPort, a long that starts at 0. Setting one port leaves the other unchanged.
        [Ignore]
        [DisplayName("New Port Number")]
        [ImageName("Port")]
        [Description("The new port number.")]
        public long NewPort { get { return newPort; } set { newPort = value; } }
        
        // Backed by sourceAcc. The value is plain text with no numeric scale.
        [Normalised]
        [Ignore]
        [DisplayName("Source Accuracy")]
        [ImageName("Message")]
        [Description("Information about the source accuracy.")]
        public string SourceAccuracy { get { return sourceAcc; } set { sourceAcc = value; } }
        
        [Normalised]
        [Ignore]
        [DisplayName("SCV User")]
        [ImageName("User")]
        [Description("The scv user")]
        public string SCVUser { get { return scvUser; } set { scvUser = value; } }
        
        [Normalised]
        [Ignore]
        [DisplayName("SCV Message Info")]
        [ImageName("Message")]
        [Description("Extra information")]
        public string SCVMessageInfo { get { return scvMessageInfo; } set { scvMessageInfo = value; } }
        
        [Normalised]
        [Ignore]
        [DisplayName("Sync Info")]
        [ImageName("Message")]
        [Description("Information about the data sync.")]
        public string SyncInfo { get { return syncInfo; } set { syncInfo = value; } }
        
        [Normalised]
        [Ignore]
        [DisplayName("IP Option")]
        [ImageName("Message")]
        [Description("Option information.")]
        public string IPOption { get { return ipOption; } set { ipOption = value; } }
        
        [Normalised]
        [Ignore]
        [DisplayName("H.323 Illegal Redirection")]
        [ImageName("Direction")]
        [Description("Illegal redirection of data.")]
        public string H323IllegalRedirection { get { return h323IllegalRedirection; } set { h323IllegalRedirection = value; } }
        
        // Tagged Ignore without Normalised, unlike most string properties nearby.
        [Ignore]
        [DisplayName("Origin ID")]
        [ImageName("Id")]
        [Description("The Unique Identifier associated with the origin of the hit.")]
        public string Origin_id { get { return origin_id; } set { origin_id = value; } }

        [Normalised]
        [Ignore]
        [DisplayName("Product Family")]
        [Description("The type/family of product used.")]
        public string ProductFamily { get { return productFamily; } set { productFamily = value; } }
        
        // Inzone and Outzone carry only Normalised and Ignore, with no DisplayName, ImageName or
        // Description.
        [Normalised]
        [Ignore]
        public string Inzone { get { return inzone; } set { inzone = value; } }
        
        [Normalised]
        [Ignore]
        public string Outzone { get { return outzone; } set { outzone = value; } }
        
        // Src_machine_name has no Ignore tag, while Dst_machine_name below does.
        [Normalised]
        [DisplayName("Source Machine Name")]
        [ImageName("Computer")]
        [Description("The name of the source machine.")]
        public string Src_machine_name { get { return src_machine_name; } set { src_machine_name = value; } }
        
        [Normalised]
        [Ignore]
        [DisplayName("Destination Machine Name")]
        [ImageName("Computer")]
        [Description("The name of the destination machine.")]
        public string Dst_machine_name { get { return dst_machine_name; } set { dst_machine_name = value; } }
        
        [Normalised]
        [Ignore]
        [DisplayName("Destination User Name")]
        [ImageName("User")]
        [Description("The name of the destination user.")]
        public string Dst_user_name { get { return dst_user_name; } set { dst_user_name = value; } }
       
        // Carries only Ignore and ImageName. The value is stored as given.
        [Ignore]
        [ImageName("Id")]
        public string Snid { get { return snid; } set { snid = value; } }

        // Appi_name has no Ignore tag, unlike App_desc and App_category next to it.
        [Normalised]
        [DisplayName("Application name")]
        [ImageName("Application")]
        [Description("The name of the application used.")]
        public string Appi_name {get {return appi_name;} set {appi_name = value;}}

        [Normalised]
        [Ignore]
        [DisplayName("Application Description")]
        [ImageName("Application")]
        [Description("The description of the application used.")]
        public string App_desc {get {return app_desc;} set {app_desc = value;}}

        [Ignore]
        [DisplayName("Application ID")]
        [ImageName("Id")]
        [Description("The Unique Identifier associated with the application.")]
        public string App_id {get {return app_id;} set {app_id = value;}}

        [Normalised]
        [Ignore]
        [DisplayName("Application Category")]
        [ImageName("Application")]
        [Description("The category of the application used.")]
        public string App_category {get {return app_category;} set {app_category = value;}}

        [Ignore]
        [DisplayName("Application Properties")]
        [ImageName("Application")]
        [Description("The properties of the application used.")]
        public string App_properties {get {return app_properties;} set {app_properties = value;}}

        // App_risk is text with no Ignore tag, so a risk level is kept exactly as read rather than
        // as a number.
        [Normalised]
        [DisplayName("Application Risk")]
        [ImageName("Application")]
        [Description("The risk associated with the application used.")]
        public string App_risk {get {return app_risk;} set {app_risk = value;}}

        [Ignore]
        [DisplayName("Application Rule ID")]
        [ImageName("Id")]
        [Description("The Unique Identifier associated with the application rule.")]
        public string App_rule_id {get {return app_rule_id;} set {app_rule_id = value;}}

        [Normalised]
        [DisplayName("Application Rule Name")]
        [ImageName("Application")]
        [Description("The risk name associated with the application used.")]
        public string App_rule_name {get {return app_rule_name;} set {app_rule_name = value;}}

        [Normalised]
        [Ignore]
        [ImageName("Server")]
        [Description("The type of web server used.")]
        public string Web_server_type {get {return web_server_type;} set {web_server_type = value;}}

        [Ignore]
        [DisplayName("Application Signature ID")]
        [ImageName("Id")]
        [Description("The Unique Signature Identifier associated with the application.")]
        public string App_sig_id {get {return app_sig_id;} set {app_sig_id = value;}}

        [Ignore]
        [DisplayName("Ticket ID")]
        [ImageName("Id")]
        [Description("The Unique ticket Identifier.")]
        public string Ticket_id {get {return ticket_id;} set {ticket_id = value;}}

        [Ignore]
        [ImageName("Id")]
        [Description("The Unique incident Identifier associated with the log record.")]
        public string UserCheck_incident_uid {get {return userCheck_incident_uid;} set {userCheck_incident_uid = value;}}

        // This property has no Ignore tag and no string partner. It returns the IPAddress object
        // as stored, so a null assigned here is returned as null.
        [ImageName("Server")]
        [Description("The IP address of the proxy server.")]
        public IPAddress Proxy_src_ip {get {return proxy_src_ip;} set {proxy_src_ip = value;}}

        [Ignore]
        [ImageName("Id")]
        [Description("The Unique Identifier associated with the referrer in the log record.")]
        public string Referrer_self_uid {get {return referrer_self_uid;} set {referrer_self_uid = value;}}

        [Ignore]
        [ImageName("Id")]
        [Description("The Unique inspection rule Identifier associated with the log record.")]
        public string HTTPS_inspection_rule_id {get {return hTTPS_inspection_rule_id;} set {hTTPS_inspection_rule_id = value;}}

        [Ignore]
        [ImageName("Id")]
        [Description("The Unique referrer parent Identifier associated with the log record.")]
        public string Referrer_Parent_uid {get {return referrer_Parent_uid;} set {referrer_Parent_uid = value;}}

        [Ignore]
        [ImageName("Id")]
        [Description("The Unique protection Identifier associated with the log record.")]
        public string Protection_id {get {return protection_id;} set {protection_id = value;}}

        [Ignore]
        [ImageName("Id")]
        [Description("The Unique Identifier associated with the log.")]
        public string Log_id { get { return log_id; } set { log_id = value; } }

        // A TimeSpan that starts at TimeSpan.Zero and is tagged Summable. It has no connection to
        // Elapsed or DuringSec.
        [Ignore]
        [Summable]
        public TimeSpan Browse_time { get { return browse_time; } set { browse_time = value; } }

        // A long that starts at 0. Total_logs further down is a separate counter that is not kept
        // in step with it.
        [Ignore]
        [ImageName("File")]
        public long Suppressed_logs { get { return suppressed_logs; } set { suppressed_logs = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Action")]
        public string Https_inspection_action { get { return https_inspection_action; } set { https_inspection_action = value; } }
        
        [Normalised]
        [Ignore]
        [ImageName("Rule")]
        public string HTTPS_inspection_rule_name { get { return hTTPS_inspection_rule_name; } set { hTTPS_inspection_rule_name = value; } }

        [Normalised]
        [Ignore]
        public string Https_validation { get { return https_validation; } set { https_validation = value; } }

        // This Description property is the record's own text field and is unrelated to the
        // Description attributes placed on other properties.
        [Normalised]
        [Ignore]
        [ImageName("Message")]
        public string Description { get { return description; } set { description = value; } }

        [Normalised]
        [Ignore]
        [ImageName("IDP")]
        public string Protection_Name { get { return protection_Name; } set { protection_Name = value; } }

        // A long that starts at 0, so severity 0 and "not set" look the same. Confidence_Level
        // below stays text.
        [Ignore]
        [ImageName("Severity")]
        public long Severity { get { return severity; } set { severity = value; } }

        [Normalised]
        [Ignore]
        public string Confidence_Level { get { return confidence_Level; } set { confidence_Level = value; } }

        [Normalised]
        [Ignore]
        [ImageName("IDP")]
        public string SmartDefense_Profile { get { return smartDefense_Profile; } set { smartDefense_Profile = value; } }

        // The scan and detection counts for each hour, day and week are all strings, so they are
        // stored as read and cannot be summed here.
        [Normalised]
        [Ignore]
        [ImageName("Day")]
        public string Scan_hosts_day { get { return scan_hosts_day; } set { scan_hosts_day = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Week")]
        public string Scan_hosts_week { get { return scan_hosts_week; } set { scan_hosts_week = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Hour")]
        public string Unique_detected_hour { get { return unique_detected_hour; } set { unique_detected_hour = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Day")]
        public string Unique_detected_day { get { return unique_detected_day; } set { unique_detected_day = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Week")]
        public string Unique_detected_week { get { return unique_detected_week; } set { unique_detected_week = value; } }

        [Normalised]
        [Ignore]
        public string Performance_Impact { get { return performance_Impact; } set { performance_Impact = value; } }

        [Normalised]
        [Ignore]
        public string Industry_Reference { get { return industry_Reference; } set { industry_Reference = value; } }

        [Normalised]
        [Ignore]
        [ImageName("IDP")]
        public string Protection_Type { get { return protection_Type; } set { protection_Type = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Message")]
        public string Attack_Info { get { return attack_Info; } set { attack_Info = value; } }

        // A long that starts at 0, tagged Ignore without Summable.
        [Ignore]
        [ImageName("Version")]
        public long Total_logs { get { return total_logs; } set { total_logs = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Message")]
        public string FollowUp { get { return followUp; } set { followUp = value; } }

        [Normalised]
        [Ignore]
        public string Connection_state { get { return connection_state; } set { connection_state = value; } }

        [Normalised]
        [Ignore]
        public string Packet_origin { get { return packet_origin; } set { packet_origin = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Version")]
        public string Update_Version { get { return update_Version; } set { update_Version = value; } }

        // Status is plain text. Update_Status, Auth_status and User_status further down are
        // separate strings.
        [Normalised]
        [Ignore]
        [ImageName("Success")]
        public string Status { get { return status; } set { status = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Message")]
        public string Short_desc { get { return short_desc; } set { short_desc = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Message")]
        public string Long_desc { get { return long_desc; } set { long_desc = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Hour")]
        public string Scan_hosts_hour { get { return scan_hosts_hour; } set { scan_hosts_hour = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Mail")]
        public string Scan_mail { get { return scan_mail; } set { scan_mail = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Site")]
        public string Domain_name { get { return domain_name; } set { domain_name = value; } }

        [Normalised]
        [Ignore]
        [DisplayName("Identity Source")]
        public string Identity_src { get { return identity_src; } set { identity_src = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Message")]
        public string Termination_reason { get { return termination_reason; } set { termination_reason = value; } }

        [Normalised]
        [Ignore]
        public string Identity_type { get { return identity_type; } set { identity_type = value; } }

        [Normalised]
        [Ignore]
        public string Client_name { get { return client_name; } set { client_name = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Version")]
        public string Client_version { get { return client_version; } set { client_version = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Version")]
        public string Client_build { get { return client_build; } set { client_build = value; } }

        [Normalised]
        [Ignore]
        public string Host_type { get { return host_type; } set { host_type = value; } }

        [Normalised]
        [Ignore]
        [ImageName("OS")]
        public string Os_name { get { return os_name; } set { os_name = value; } }

        [Normalised]
        [Ignore]
        [ImageName("OS")]
        public string Os_version { get { return os_version; } set { os_version = value; } }

        [Normalised]
        [Ignore]
        [ImageName("OS")]
        public string Os_edition { get { return os_edition; } set { os_edition = value; } }

        [Normalised]
        [Ignore]
        [ImageName("OS")]
        public string Os_service_pack { get { return os_service_pack; } set { os_service_pack = value; } }

        [Normalised]
        [Ignore]
        [ImageName("OS")]
        public string Os_build { get { return os_build; } set { os_build = value; } }

        [Normalised]
        [Ignore]
        [ImageName("OS")]
        public string Os_bits { get { return os_bits; } set { os_bits = value; } }

        // Starts at IPAddress.Any with no string partner, so a caller reads the address object
        // directly.
        [Ignore]
        [ImageName("Server")]
        [Description("The IP address of the proxy server.")]
        public IPAddress Endpoint_ip { get { return endpoint_ip; } set { endpoint_ip = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Id")]
        public string Device_identification { get { return device_identification; } set { device_identification = value; } }

        // Latitude and Longitude are strings, so a value such as "51.5" stays text and no numeric
        // range is checked.
        [Ignore]
        public string Latitude { get { return latitude; } set { latitude = value; } }

        [Ignore]
        public string Longitude { get { return longitude; } set { longitude = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Computer")]
        public string MACSourceAddress { get { return mACSourceAddress; } set { mACSourceAddress = value; } }

        [Normalised]
        [Ignore]
        public string Auth_status { get { return auth_status; } set { auth_status = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Management")]
        public string Src_user_group { get { return src_user_group; } set { src_user_group = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Management")]
        public string Src_machine_group { get { return src_machine_group; } set { src_machine_group = value; } }

        // Auth_method, Auth_method2 and Auth_method3 are three independent fields with no fallback
        // among them.
        [Normalised]
        [Ignore]
        public string Auth_method { get { return auth_method; } set { auth_method = value; } }

        [Normalised]
        [Ignore]
        public string Authentication_trial { get { return authentication_trial; } set { authentication_trial = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Management")]
        public string Roles { get { return roles; } set { roles = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Id")]
        public string Rule_guid { get { return rule_guid; } set { rule_guid = value; } }

        [Ignore]
        public string Hit { get { return hit; } set { hit = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Policy")]
        public string Policy { get { return policy; } set { policy = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Action")]
        public string Action_details { get { return action_details; } set { action_details = value; } }

        [Normalised]
        [Ignore]
        [ImageName("IDP")]
        public string Malware_action { get { return malware_action; } set { malware_action = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Error")]
        public string Precise_error { get { return precise_error; } set { precise_error = value; } }

        [Normalised]
        [Ignore]
        public string User_status { get { return user_status; } set { user_status = value; } }

        [Normalised]
        [Ignore]
        public string UserCheck_Interaction_name { get { return userCheck_Interaction_name; } set { userCheck_Interaction_name = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Message")]
        public string Portal_message { get { return portal_message; } set { portal_message = value; } }

        [Normalised]
        [Ignore]
        public string UserCheck { get { return userCheck; } set { userCheck = value; } }

        // First and last hit times are strings, so their format is whatever the assigner supplies
        // and they are not compared here.
        [Ignore]
        [ImageName("Hour")]
        public string First_hit_time { get { return first_hit_time; } set { first_hit_time = value; } }

        [Ignore]
        [ImageName("Hour")]
        public string Last_hit_time { get { return last_hit_time; } set { last_hit_time = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Id")]
        public string Dlp_incident_uid { get { return dlp_incident_uid; } set { dlp_incident_uid = value; } }

        [Normalised]
        [Ignore]
        public string UserCheck_Confirmation_Level { get { return userCheck_Confirmation_Level; } set { userCheck_Confirmation_Level = value; } }

        [Normalised]
        [Ignore]
        public string Frequency { get { return frequency; } set { frequency = value; } }

        [Normalised]
        [Ignore]
        public string Contract_name { get { return contract_name; } set { contract_name = value; } }

        [Normalised]
        [Ignore]
        [DisplayName("Database version")]
        [ImageName("Version")]
        public string Db_ver { get { return db_ver; } set { db_ver = value; } }

        [Normalised]
        [Ignore]
        public string Subs_exp { get { return subs_exp; } set { subs_exp = value; } }

        [Normalised]
        [Ignore]
        public string Update_Status { get { return update_Status; } set { update_Status = value; } }

        [Normalised]
        [Ignore]
        public string Subscription_stat { get { return subscription_stat; } set { subscription_stat = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Message")]
        public string Subscription_stat_desc { get { return subscription_stat_desc; } set { subscription_stat_desc = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Message")]
        public string Next_update_desc { get { return next_update_desc; } set { next_update_desc = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Id")]
        public string Session_id { get { return session_id; } set { session_id = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Version")]
        public string Version { get { return version; } set { version = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Message")]
        public string Comment { get { return comment; } set { comment = value; } }

        [Normalised]
        [Ignore]
        public string Update_service { get { return update_service; } set { update_service = value; } }

        // Backed by packet_info, not packet_Info. Packet_Info above stores its own separate value.
        [Normalised]
        [Ignore]
        [ImageName("Message")]
        public string Packet_info { get { return packet_info; } set { packet_info = value; } }

        [Normalised]
        [Ignore]
        public string Failure_impact { get { return failure_impact; } set { failure_impact = value; } }

        [Ignore]
        [ImageName("Mail")]
        public string Email_session_id { get { return email_session_id; } set { email_session_id = value; } }

        [Ignore]
        [ImageName("Mail")]
        public string Email_id { get { return email_id; } set { email_id = value; } }

        // A long that starts at 0, so zero recipients and an unset count cannot be told apart.
        [Ignore]
        [ImageName("Mail")]
        [DisplayName("Email Recipients number")]
        [Description("The number of recipients of this email.")]
        public long Email_recipients_num { get { return email_recipients_num; } set { email_recipients_num = value; } }

        // Held as text without any length or hex check.
        [Ignore]
        [ImageName("File")]
        public string File_md5 { get { return file_md5; } set { file_md5 = value; } }

        [Normalised]
        [Ignore]
        [ImageName("IDP")]
        public string Malware_rule_id { get { return malware_rule_id; } set { malware_rule_id = value; } }

        [Normalised]
        [Ignore]
        [ImageName("File")]
        public string File_type { get { return file_type; } set { file_type = value; } }

        [Normalised]
        [Ignore]
        [ImageName("IDP")]
        public string Malware_rule_name { get { return malware_rule_name; } set { malware_rule_name = value; } }

        [Normalised]
        [Ignore]
        [ImageName("Site")]
        public string Dst_country { get { return dst_country; } set { dst_country = value; } }

        [Normalised]
        [Ignore]
        public string Scope { get { return scope; } set { scope = value; } }

        [Normalised]
        [Ignore]
        [ImageName("IDP")]
        public string Malware_family { get { return malware_family; } set { malware_family = value; } }

        [Normalised]
        [Ignore]
        [ImageName("OS")]
        public string Source_OS { get { return source_OS; } set { source_OS = value; } }

        [Normalised]
        [Ignore]
        public string Scan_result { get { return scan_result; } set { scan_result = value; } }

        // Dropped_Bytes is Summable and ByteSize with no Ignore tag, unlike most counters in this
        // class.
        [Summable]
        [ByteSize]
        public long Dropped_Bytes { get { return dropped_Bytes; } set { dropped_Bytes = value; } }

        // Carries only Normalised. The HTTPS inspection action, rule id, rule name and validation
        // properties are separate fields.
        [Normalised]
        public string HTTPS_Inspection { get { return hTTPS_Inspection; } set { hTTPS_Inspection = value; } }

        [Normalised]
        [DisplayName("Origin SIC Name")]
        [ImageName("User")]
        [Description("The SIC name of the Virtual Server object")]
        public string Origin_sic_name { get { return origin_sic_name; } set { origin_sic_name = value; } }

        // Stored as a string, not TimeSpan, so no duration arithmetic is possible on it here.
        [DisplayName("Session Timeout")]
        [ImageName("Flag")]
        public string Session_timeout { get { return session_timeout; } set { session_timeout = value; } }

        // A DateTime that starts at DateTime.MinValue, which is the value to test when checking
        // whether a login time was set.
        [DisplayName("Login Timestamp")]
        [ImageName("Date")]
        [Description("The date when the user login occurred")]
        public DateTime Login_timestamp { get { return login_timestamp; } set { login_timestamp = value; } }

        [Normalised]
        [DisplayName("Tunnel Protocol")]
        [ImageName("Protocol")]
        public string Tunnel_protocol { get { return tunnel_protocol; } set { tunnel_protocol = value; } }

        [Normalised]
        [DisplayName("Update Source")]
        public string Update_src { get { return update_src; } set { update_src = value; } }

        [Normalised]
        [DisplayName("Event Type")]
        [ImageName("Event")]
        public string Event_type { get { return event_type; } set { event_type = value; } }

        // Fingerprint, Sig_ver and License are tagged Message and Ignore. The text is kept as
        // given.
        [Message]
        [Ignore]
        [ImageName("User")]
        public string Fingerprint { get { return fingerprint; } set { fingerprint = value; } }

        [Message]
        [Ignore]
        [DisplayName("Sig Version")]
        [ImageName("Version")]
        public string Sig_ver { get { return sig_ver; } set { sig_ver = value; } }

        // Tagged Message without Ignore, and stored separately from SerialNum.
        [Message]
        [DisplayName("Certificate Serial Number")]
        [ImageName("Version")]
        public string Certificate_serial_number { get { return certificate_serial_number; } set { certificate_serial_number = value; } }

        [Normalised]
        [DisplayName("Certificate Issuer")]
        public string Certificate_issuer { get { return certificate_issuer; } set { certificate_issuer = value; } }

        [Normalised]
        [Ignore]
        [DisplayName("Hardware Model")]
        [ImageName("Device")]
        public string Hardware_model { get { return hardware_model; } set { hardware_model = value; } }

        // Starts at IPHelper.Blank, not IPAddress.Any, and has no string partner or derived
        // getter.
        [DisplayName("Host IP")]
        [ImageName("Computer")]
        public IPAddress Host_ip { get { return host_ip; } set { host_ip = value; } }
        
        // Shares the IPHelper.Blank default with Host_ip. It is not read by AssignedIP, so the two
        // office-mode values stay separate.
        [DisplayName("Office Mode IP")]
        [ImageName("Computer")]
        public IPAddress Office_mode_ip { get { return office_mode_ip; } set { office_mode_ip = value; } }
        
        [Message]
        [Ignore]
        [ImageName("Version")]
        public string License { get { return license; } set { license = value; } }

        [Normalised]
        [DisplayName("Auth Encryption Method")]
        [ImageName("IDP")]
        public string Auth_encryption_methods { get { return auth_encryption_methods; } set { auth_encryption_methods = value; } }

        [Normalised]
        [DisplayName("User DN")]
        [ImageName("Management")]
        public string User_dn { get { return user_dn; } set { user_dn = value; } }

        [Normalised]
        [ImageName("Computer")]
        public string Hostname { get { return hostname; } set { hostname = value; } }

        // Session_uid and Connection_uid are Message-tagged strings without Ignore. Session_id and
        // Session are other, unrelated fields.
        [Message]
        [DisplayName("Session UID")]
        [ImageName("Id")]
        public string Session_uid { get { return session_uid; } set { session_uid = value; } }

        [Message]
        [DisplayName("Connection UID")]
        [ImageName("Id")]
        public string Connection_uid { get { return connection_uid; } set { connection_uid = value; } }

        [Normalised]
        [Ignore]
        [DisplayName("Auth Method 2")]
        public string Auth_method2 { get { return auth_method2; } set { auth_method2 = value; } }

        [Normalised]
        [Ignore]
        [DisplayName("Auth Method 3")]
        public string Auth_method3 { get { return auth_method3; } set { auth_method3 = value; } }

        [Normalised]
        [Ignore]
        public string Peer { get { return peer; } set { peer = value; } }

        // Tagged Message and Ignore. The identifier is text with no UUID parsing.
        [Message]
        [Ignore]
        [DisplayName("Capture UUID")]
        [ImageName("Id")]
        public string Capture_uuid { get { return capture_uuid; } set { capture_uuid = value; } }

        [Normalised]
        [ImageName("Event")]
        public string Activity { get { return activity; } set { activity = value; } }

        [Normalised]
        [Ignore]
        [DisplayName("Connectivity State")]
        public string Connectivity_state { get { return connectivity_state; } set { connectivity_state = value; } }

        [Normalised]
        [DisplayName("Control category")]
        [ImageName("Category")]
        [Description("Device Event Category")]
        public string Ctrl_category { get { return ctrl_category; } set { ctrl_category = value; } }

        [Normalised]
        [DisplayName("CVPN category")]
        [ImageName("Category")]
        public string Cvpn_category { get { return cvpn_category; } set { cvpn_category = value; } }

        [Normalised]
        [DisplayName("Error Description")]
        [ImageName("Error")]
        public string Error_description { get { return error_description; } set { error_description = value; } }

        // A long that starts at 0, tagged Ignore without Summable.
        [Ignore]
        [DisplayName("Event Count")]
        [ImageName("Version")]
        public long Event_count { get { return event_count; } set { event_count = value; } }

        // Summary, Note and More are Message and Ignore strings that start empty and are stored
        // verbatim.
        [Message]
        [Ignore]
        [ImageName("Message")]
        public string Summary { get { return summary; } set { summary = value; } }

        [Message]
        [Ignore]
        [ImageName("Message")]
        public string Note { get { return note; } set { note = value; } }

        [Message]
        [Ignore]
        [ImageName("Message")]
        public string More { get { return more; } set { more = value; } }

        // This is the last property. Like the other Message-tagged strings it is a plain
        // pass-through to its field, fw_message.
        [Message]
        [Ignore]
        [DisplayName("Firewall Message")]
        [ImageName("Message")]
        public string Fw_message { get { return fw_message; } set { fw_message = value; } }
	
        #endregion

    }
}
