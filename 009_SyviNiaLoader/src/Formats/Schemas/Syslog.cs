/*
 * Defines record types for parsed Netscaler syslog events: logout, SSL VPN message, handshake,
 * HTTP request, TCP, login, application firewall and GUI command. Each class extends a base schema
 * (UserSchema, MessageSchema, NetworkSchema or WebSchema) and exposes field-backed get/set
 * properties tagged with attributes such as Basic, Message, Normalised, Summable and ByteSize,
 * plus display text and image names. The constructors are empty, so a fresh record holds only its
 * field initializer defaults until a caller assigns each property through its setter. Size is the
 * one computed property; every other property returns its backing field unchanged.
 */
using System;
using System.Xml.Serialization;
using System.Net;

using SyviNia.Common;

using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Syslog logout event schema
    /// </summary>
    [Serializable, DisplayName("Netscaler Syslog LogOUT"), FallbackSummary("User", "Combination of User and Client IP", new string[] { "[User]", "[Client_ip.ToString]" }, typeof(string), "User")]
    [Obsolete]
    public class NetscalerSyslogLogOutSchema : UserSchema
    {
        // The FallbackSummary attribute on this class names members by text ("[User]",
        // "[Client_ip.ToString]"), so renaming the Client_ip property needs a matching change to
        // that string, because the compiler does not check it.
        private long sessionId = 0;
        private string context = "";
        private IPAddress client_ip = IPHelper.Blank;
        // nat_ip and vserver have no initializer, so unlike client_ip they stay null until
        // assigned, and code reading Nat_ip or Vserver must handle null.
        private IPAddress nat_ip;
        private IPEndPoint vserver;
        // The session counters and byte totals start at 0, so an event whose line lacks a value
        // reads as zero rather than missing.
        private long http_resources_accessed = 0;
        private long nonHttp_services_accessed = 0;
        private long total_TCP_connections = 0;
        private long total_UDP_flows = 0;
        private long total_policies_allowed = 0;
        private long total_policies_denied = 0;
        private long bytesSent = 0;
        private long bytesReceived = 0;
        private long total_compressedbytes_send = 0;
        private long total_compressedbytes_recv = 0;
        private float compression_ratio_send = 0;
        private float compression_ratio_recv = 0;
        // DateTime.MinValue and TimeSpan.Zero are the unset defaults for end time and duration
        // until a parsed value replaces them.
        private DateTime endTime = DateTime.MinValue;
        private TimeSpan duration = TimeSpan.Zero;
        private string logoutMethod = "";
        // The default is a one-element array holding an empty string, so Groups.Length is 1, not
        // 0, before assignment; the setter stores the caller's array reference as given, including
        // null.
        private string[] groups = new string[] { "" };

        // The class is marked [Obsolete], so each reference to it from other code draws a compiler
        // warning. The constructor only runs the field initializers.
        public NetscalerSyslogLogOutSchema()
        {
        }

        public override object Clone()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        [Ignore, NormalisedAttribute, ImageName("Computer"), Description("Source data in one field; User@IP")]
        public string Context { get { return context; } set { context = value; } }

        [Message, DisplayName("Session ID"), ImageName("Id"), Description("The id associated with the session")]
        public long SessionId { get { return sessionId; } set { sessionId = value; } }

        // The FallbackSummary text "[Client_ip.ToString]" reads this property, so it should stay
        // non-null; the field starts at IPHelper.Blank for that reason.
        [Basic, DisplayName("Client IP"), ImageName("Computer"), Description("This is the IP address of the client (remote host) which made the request to the server.")]
        public IPAddress Client_ip { get { return client_ip; } set { client_ip = value; } }

        [Basic, DisplayName("Nat IP"), ImageName("Computer"), Description("Network Address Translation IP.")]
        public IPAddress Nat_ip { get { return nat_ip; } set { nat_ip = value; } }

        [Basic, DisplayName("Virtual Server"), ImageName("Server"), Description("Virtual Server IP.")]
        public IPEndPoint Vserver { get { return vserver; } set { vserver = value; } }

        [Basic, ImageName("Date"), Description("The time the session ended.")]
        public DateTime EndTime { get { return endTime; } set { endTime = value; } }

        [Basic, Summable]
        public TimeSpan Duration { get { return duration; } set { duration = value; } }

        [Basic, Summable, DisplayName("http resources accessed"), ByteSize]
        public long Http_resources_accessed { get { return http_resources_accessed; } set { http_resources_accessed = value; } }

        [Basic, Summable, DisplayName("NonHttp services accessed"), ByteSize]
        public long NonHttp_services_accessed { get { return nonHttp_services_accessed; } set { nonHttp_services_accessed = value; } }

        [Basic, Summable, DisplayName("Total TCP connections")]
        public long Total_TCP_connections { get { return total_TCP_connections; } set { total_TCP_connections = value; } }

        [Basic, Summable, DisplayName("Total UDP flows")]
        public long Total_UDP_flows { get { return total_UDP_flows; } set { total_UDP_flows = value; } }

        [Basic, Summable, DisplayName("Total policies allowed")]
        public long Total_policies_allowed { get { return total_policies_allowed; } set { total_policies_allowed = value; } }

        [Basic, Summable, DisplayName("Total policies denied")]
        public long Total_policies_denied { get { return total_policies_denied; } set { total_policies_denied = value; } }

        [Basic, Summable, DisplayName("Bytes Sent"), ByteSize]
        public long BytesSent { get { return bytesSent; } set { bytesSent = value; } }

        [Basic, Summable, DisplayName("Bytes Received"), ByteSize]
        public long BytesReceived { get { return bytesReceived; } set { bytesReceived = value; } }

        // Size is recomputed on every read from the current setter values and has no backing field
        // or setter; for example, BytesReceived 1200 and BytesSent 300 give Size 1500.
        [Basic, DisplayName("Size"), Summable, ByteSize]
        public long Size { get { return BytesReceived + BytesSent; } }

        [Ignore, Message, Summable, DisplayName("Compressed Bytes Sent"), ByteSize, ExcludeAutoAnalysis]
        public long Total_compressedbytes_send { get { return total_compressedbytes_send; } set { total_compressedbytes_send = value; } }

        [Ignore, Message, Summable, DisplayName("Compressed Bytes Received"), ByteSize, ExcludeAutoAnalysis]
        public long Total_compressedbytes_recv { get { return total_compressedbytes_recv; } set { total_compressedbytes_recv = value; } }

        [Ignore, Message, DisplayName("Compressed Ratio Send")]
        public float Compression_ratio_send { get { return compression_ratio_send; } set { compression_ratio_send = value; } }

        [Ignore, Message, DisplayName("Compressed Ratio Received")]
        public float Compression_ratio_recv { get { return compression_ratio_recv; } set { compression_ratio_recv = value; } }

        [Basic, NormalisedAttribute, DisplayName("LogOut Method"), ImageName("LightningSlash"), Description("Reason for Disconnection/Logout")]
        public string LogoutMethod { get { return logoutMethod; } set { logoutMethod = value; } }

        // Same single-empty-string default as the field above; Groups is not copied on get or set.
        [NormalisedAttribute, ImageName("Management"), Description("The group(s) associated with this session")]
        public string[] Groups { get { return groups; } set { groups = value; } }
    }

    /// <summary>
    /// Syslog NetscalerSyslogSSLVPNMsgSchema
    /// </summary>
    [Serializable, DisplayName("Netscaler Syslog SSLVPN Message")]
    public class NetscalerSyslogSSLVPNMsgSchema : MessageSchema
    {

        /// <summary>
        /// Declares no data members of its own, so the record carries only what MessageSchema
        /// defines.
        /// </summary>
        public NetscalerSyslogSSLVPNMsgSchema()
        {
        }

        public override object Clone()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }
    }    


    /// <summary>
    /// Syslog HandShake event schema
    /// </summary>
    [Serializable, DisplayName("Netscaler Syslog HandShake")]
    public class NetscalerSyslogHandShakeSchema : NetworkSchema
    {

        /// <summary>
        /// sPCBId is a long starting at 0, and the three strings start empty.
        /// </summary>
        private long sPCBId = 0;
        /// <summary>
        /// vserver has no initializer and is null until set, unlike the HTTP and TCP schemas, which
        /// default their endpoints to IPHelper.Blank with port 0.
        /// </summary>
        private IPEndPoint vserver;
        private string clientVersion = "";
        private string cipherSuite = "";
        private string session = "";

        public NetscalerSyslogHandShakeSchema()
        {
        }

        public override object Clone()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        [Message, DisplayName("SPCB ID"), ImageName("Id")]
        public long SPCBId { get { return sPCBId; } set { sPCBId = value; } }

        [Basic, DisplayName("Virtual Server"), ImageName("Server"), Description("Virtual Server IP.")]
        public IPEndPoint Vserver { get { return vserver; } set { vserver = value; } }

        [Basic, Normalised, DisplayName("Client Version"), ImageName("Version")]
        public string ClientVersion { get { return clientVersion; } set { clientVersion = value; } }

        [Basic, Normalised, DisplayName("Cipher Suite"), ImageName("IDP")]
        public string CipherSuite { get { return cipherSuite; } set { cipherSuite = value; } }

        [Basic, Normalised]
        public string Session { get { return session; } set { session = value; } }
    }

    /// <summary>
    /// Syslog HTTP event schema
    /// </summary>
    [Serializable, DisplayName("Netscaler Syslog HTTP Request"), FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[Source.ToString]" }, typeof(string), "User")]
    public class NetscalerSyslogHTTPSchema : WebSchema
    {
        // The class-level FallbackSummary uses "[Source.ToString]"; here Source is an IPAddress,
        // so the whole value is used directly, unlike the APPFW schema, where Source is an
        // endpoint.
        private long sessionId = 0;
        private string context = "";
        private IPAddress source = IPHelper.Blank;
        // The groups default matches the logout and login schemas: one empty string, length 1.
        private string[] groups = new string[] { "" };
        // Initialized to IPHelper.Blank on port 0, so Vserver is never null on a new record.
        private IPEndPoint vserver = new IPEndPoint(IPHelper.Blank, 0);
        private string httpMethod = "";

        public NetscalerSyslogHTTPSchema()
        {
        }

        public override object Clone()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        [Ignore, NormalisedAttribute, ImageName("Computer"), Description("Source data in one field; User@IP")]
        public string Context { get { return context; } set { context = value; } }

        // SessionId is a long here and in the login and logout schemas, while the APPFW schema
        // stores its session id as a string.
        [Message, DisplayName("Session ID"), ImageName("Id"), Description("The id associated with the session")]
        public long SessionId { get { return sessionId; } set { sessionId = value; } }

        [Basic, ImageName("Computer"), Description("This is the source IP address of the computer (remote host) which made the request to the server.")]
        public IPAddress Source { get { return source; } set { source = value; } }

        [Normalised, ImageName("Management"), Description("The group(s) associated with this session")]
        public string[] Groups { get { return groups; } set { groups = value; } }

        [Basic, DisplayName("Virtual Server"), ImageName("Server"), Description("Virtual Server IP.")]
        public IPEndPoint Vserver { get { return vserver; } set { vserver = value; } }

        [Basic, Normalised, DisplayName("HTTP Method"), ImageName("HTTPMethod"), Description("The method associated with the instant message")]
        public string HttpMethod { get { return httpMethod; } set { httpMethod = value; } }
    }

    /// <summary>
    /// Syslog TCP event schema
    /// </summary>
    [Serializable, DisplayName("Netscaler Syslog TCP")]
    public class NetscalerSyslogTCPSchema : NetworkSchema
    {
        /// <summary>
        /// Byte totals start at 0 and endTime at DateTime.MinValue, the same unset defaults as the
        /// logout schema.
        /// </summary>
        private long bytesSent = 0;
        private long bytesReceived = 0;
        private DateTime endTime = DateTime.MinValue;
        /// <summary>
        /// Both endpoints start as IPHelper.Blank with port 0, so VServer and NatIP are non-null
        /// before parsing. Each carries a port, whereas the logout and login schemas keep the NAT
        /// address as a bare IPAddress.
        /// </summary>
        private IPEndPoint vServer = new IPEndPoint(IPHelper.Blank, 0);
        private IPEndPoint natIP = new IPEndPoint(IPHelper.Blank, 0);

        public NetscalerSyslogTCPSchema()
        {
        }

        public override object Clone()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        [Basic, ImageName("Date"), Description("The time the session ended.")]
        public DateTime EndTime { get { return endTime; } set { endTime = value; } }

        [Basic, Summable, DisplayName("Bytes Sent"), ByteSize]
        public long BytesSent { get { return bytesSent; } set { bytesSent = value; } }

        [Basic, Summable, DisplayName("Bytes Received"), ByteSize]
        public long BytesReceived { get { return bytesReceived; } set { bytesReceived = value; } }

        /// <summary>
        /// Unlike NatIP and the other properties in this class, VServer carries no Basic attribute.
        /// </summary>
        [ImageName("Server"), Description("This is the virtual server IP address and port that was used.")]
        public IPEndPoint VServer { get { return vServer; } set { vServer = value; } }

        [Basic, ImageName("Server"), Description("This is the Network Address Translation IP address and port that was used.")]
        public IPEndPoint NatIP { get { return natIP; } set { natIP = value; } }
    }

    /// <summary>
    /// Syslog login event schema
    /// </summary>
    [Serializable, DisplayName("Netscaler Syslog LogIN"), FallbackSummary("User", "Combination of User and Client IP", new string[] { "[User]", "[Client_ip.ToString]" }, typeof(string), "User")]
    [Obsolete]
    public class NetscalerSyslogLogInSchema : UserSchema
    {
        // Holds the same identity fields as the logout schema (session id, context, client IP, NAT
        // IP, virtual server, groups) with the same defaults, plus user agent and client type in
        // place of the traffic counters.
        private long sessionId = 0;
        private string context = "";
        private IPAddress client_ip = IPHelper.Blank;
        // nat_ip and vserver stay null until assigned; client_ip defaults to IPHelper.Blank
        // because the FallbackSummary text "[Client_ip.ToString]" reads it.
        private IPAddress nat_ip;
        private IPEndPoint vserver;
        private string userAgent = "";
        private string sSLVPN_client_type = "";
        private string[] groups = new string[] { "" };

        public NetscalerSyslogLogInSchema()
        {
        }

        // [Obsolete] on this class also means each reference from other code raises a compiler
        // warning.
        public override object Clone()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        [Ignore, NormalisedAttribute, ImageName("Computer"), Description("Source data in one field; User@IP")]
        public string Context { get { return context; } set { context = value; } }

        [Message, DisplayName("Session ID"), ImageName("Id"), Description("The id associated with the session")]
        public long SessionId { get { return sessionId; } set { sessionId = value; } }

        [Basic, DisplayName("Client IP"), ImageName("Computer"), Description("This is the IP address of the client (remote host) which made the request to the server.")]
        public IPAddress Client_ip { get { return client_ip; } set { client_ip = value; } }

        [Basic, DisplayName("Nat IP"), ImageName("Computer"), Description("Network Address Translation IP.")]
        public IPAddress Nat_ip { get { return nat_ip; } set { nat_ip = value; } }

        [Basic, DisplayName("Virtual Server"), ImageName("Server"), Description("Virtual Server IP.")]
        public IPEndPoint Vserver { get { return vserver; } set { vserver = value; } }

        [Basic, Normalised, DisplayName("User Agent"), ImageName("Agent"), Description("The identifying information that the client browser reports about itself.")]
        public string UserAgent { get { return userAgent; } set { userAgent = value; } }

        [Basic, Normalised, DisplayName("SSLVPN Client Type"), ImageName("Protocol")]
        public string SSLVPN_client_type { get { return sSLVPN_client_type; } set { sSLVPN_client_type = value; } }

        [NormalisedAttribute, ImageName("Management"), Description("The group(s) associated with this session")]
        public string[] Groups { get { return groups; } set { groups = value; } }
    }


    /// <summary>
    /// Syslog APPFW event schema
    /// </summary>
    [Serializable, DisplayName("Netscaler Syslog APPFW"), FallbackSummary("User", "Combination of Username and Source", new string[] { "[User]", "[Source.Address.ToString]" }, typeof(string), "User")]
    public class NetscalerSyslogAPPFWDSchema : WebSchema
    {
        // The FallbackSummary uses "[Source.Address.ToString]" because Source is an IPEndPoint, so
        // the summary takes only the address and drops the port.
        private long auditId = 0;
        private long tranId = 0;
        private string profile = "";
        private string message = "";
        // Defaults to IPHelper.Blank on port 0, so Source.Address is non-null for the summary path
        // even before parsing.
        private IPEndPoint source = new IPEndPoint(IPHelper.Blank, 0);
        private string ppeId = "";
        // Session id is stored as a string here, unlike the long SessionId in the HTTP, login and
        // logout schemas, so values cannot be compared across these types without conversion.
        private string sessionId = "";
        private string severity = "";
        private string httpMethod = "";
        private string action = "";

        public NetscalerSyslogAPPFWDSchema()
        {
        }

        public override object Clone()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        [Basic, NormalisedAttribute, ImageName("Profile"), Description("The profile the data matched to")]
        public string Profile { get { return profile; } set { profile = value; } }

        [Message, ImageName("Message"), Description("Information about the hit data")]
        public string Message { get { return message; } set { message = value; } }

        [Basic, ImageName("Computer"), Description("This is the source IP address and port that was used.")]
        public IPEndPoint Source { get { return source; } set { source = value; } }

        // AuditId and TranId are longs starting at 0; the remaining identifiers (PPEId, SessionId)
        // stay strings.
        [Message, DisplayName("Audit ID"), ImageName("Id"), Description("The audit log message sequence number.")]
        public long AuditId { get { return auditId; } set { auditId = value; } }

        [Message, DisplayName("Transaction ID"), ImageName("Id"), Description("The HTTP transaction ID.")]
        public long TranId { get { return tranId; } set { tranId = value; } }

        [Message, DisplayName("PPE ID"), ImageName("Id"), Description("The id associated with the PPE")]
        public string PPEId { get { return ppeId; } set { ppeId = value; } }

        [Message, DisplayName("Session ID"), ImageName("Id"), Description("The id associated with the session")]
        public string SessionId { get { return sessionId; } set { sessionId = value; } }

        [Basic, NormalisedAttribute, ImageName("Severity"), Description("The specified severity level of the attack.")]
        public string Severity { get { return severity; } set { severity = value; } }

        [Basic, Normalised, DisplayName("HTTP Method"), ImageName("HTTPMethod"), Description("The method associated with the instant message")]
        public string HttpMethod { get { return httpMethod; } set { httpMethod = value; } }

        [Basic, NormalisedAttribute, ImageName("Action"), Description("Actions taken by the device.")]
        public string Action { get { return action; } set { action = value; } }
    }

    /// <summary>
    ///  UI/UI_CMD_EXE
    /// </summary>
    [Serializable, DisplayName("Netscaler Syslog GUI/UI_CMD_EXE")]
    public class NetscalerSyslogUICMDEXESchema : UserSchema
    {
        /// <summary>
        /// All three fields start non-null: remoteIP at IPHelper.Blank and the command and status
        /// strings empty.
        /// </summary>
        private IPAddress remoteIP = IPHelper.Blank;
        private string command = "";
        private string status = "";
        public NetscalerSyslogUICMDEXESchema() { }
        public override object Clone() { throw new System.Exception("The method or operation is not implemented."); }

        [Basic, DisplayName("Remote IP"), ImageName("Computer"), Description("This is the remote IP address of the client (remote host) which made the request to the server.")]
        public IPAddress RemoteIP { get { return remoteIP; } set { remoteIP = value; } }
        [NormalisedAttribute, ImageName("Action"), Description("The command given")]
        public string Command { get { return command; } set { command = value; } }
        [NormalisedAttribute, Description("The status of the command")]
        public string Status { get { return status; } set { status = value; } }
    }

}
