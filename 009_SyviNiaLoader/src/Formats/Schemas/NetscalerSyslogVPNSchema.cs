/*
 * Holds one session record from Netscaler syslog statistics, built on NetworkSchema rather than
 * WebSchema. Each property wraps a private field, and its setter stores values unchecked, so
 * fields are filled independently and in any order. Derived values such as Duration and the
 * compression ratios are stored as supplied, not computed from other fields. FallbackSummary
 * combines the User property declared here with Client_ip by the string "[Client_ip.ToString]", so
 * those property names must stay as they are.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Describes the Netscaler Syslog schema
    /// </summary>
    [Serializable]
    [DisplayName("Netscaler Syslog Stats")]
    [FallbackSummary("User", "Combination of User and Client IP", new string[] { "[User]", "[Client_ip.ToString]" }, typeof(string), "User")]
    public class NetscalerSyslogVPNSchema : NetworkSchema
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public NetscalerSyslogVPNSchema()
        {
        }

        #endregion

        #region WebSchema Members

        /// <summary>
        /// Creates a new default schema.
        /// </summary>
        /// <remarks>Derived schemas should implement this method and return a default schema.</remarks>
        /// <returns></returns>
        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region Members

        // Marked Ignore. Its description puts user and address together as User@IP, but nothing in
        // this class splits it. User and Client_ip are set on their own.
        string context = "";
        /// <summary>
        /// Context data
        /// </summary>
        [Ignore
        , Normalised
        , ImageName("Computer")
        , Description("Source data in one field; User@IP")
        ]
        public string Context
        {
            get { return this.context; }
            set { this.context = value; }
        }

        // A numeric session id that defaults to 0. ConnectionID, by contrast, is kept as a string.
        long sessionId = 0;
        /// <summary>
        /// Session id
        /// </summary>
        [Message,
        DisplayName("Session ID"),
        ImageName("Id"),
        Description("The id associated with the session")]
        public long SessionId
        {
            get { return this.sessionId; }
            set { this.sessionId = value; }
        }


        // FallbackSummary on the class reads this property as "[User]".
        string user = "";
        /// <summary>
        /// Client User Name
        /// </summary>
        [
        Basic
        , Normalised
        , DisplayName("Username")
        , ImageName("User")
        , Description("The user associated with this session")
        ]
        public string User
        {
            get { return this.user; }
            set { this.user = value; }
        }

        // Defaults to IPHelper.Blank, so "[Client_ip.ToString]" in FallbackSummary has an object
        // to call ToString on until a value is set.
        IPAddress client_ip = IPHelper.Blank;
        /// <summary>
        /// Client IP
        /// </summary>
        [
        Basic
        , DisplayName("Client IP")
        , ImageName("Computer")
        , Description("This is the IP address of the client (remote host) which made the request to the server.")
        ]
        public IPAddress Client_ip
        {
            get { return this.client_ip; }
            set { this.client_ip = value; }
        }

        // The translated address is held apart from Client_ip, and both share the IPHelper.Blank
        // default.
        IPAddress nat_ip = IPHelper.Blank;
        /// <summary>
        /// Network Address Translation Ip
        /// </summary>
        [
        Basic ,
        DisplayName("Nat IP"),
        ImageName("Computer"),
        Description("Network Address Translation IP.")]
        public IPAddress Nat_ip
        {
            get { return this.nat_ip; }
            set { this.nat_ip = value; }
        }

        // Each instance builds its own IPEndPoint with port 0. The getter returns that object
        // itself, so changing its Address or Port through the getter changes this record.
        IPEndPoint vserver = new IPEndPoint(IPHelper.Blank, 0);
        /// <summary>
        /// Virtual Server
        /// </summary>
        [
        Basic ,
        DisplayName("Virtual Server"),
        ImageName("Server"),
        Description("Virtual Server IP.")]
        public IPEndPoint Vserver
        {
            get { return this.vserver; }
            set { this.vserver = value; }
        }


        // Only the end of the session is stored. No start time is kept, and Duration is not
        // computed from this value.
        DateTime endTime = DateTime.MinValue;
        /// <summary>
        /// The time the session ended
        /// </summary>
        [
        Basic ,
        ImageName("Date"),
        Description("The time the session ended.")]
        public DateTime EndTime
        {
            get { return this.endTime; }
            set { this.endTime = value; }
        }

        // Set as supplied and marked Summable. It starts at TimeSpan.Zero.
        TimeSpan duration = TimeSpan.Zero;
        /// <summary>
        /// Session duration
        /// </summary>
        [
        Basic
        , Summable
        ]
        public TimeSpan Duration
        {
            get { return this.duration; }
            set { this.duration = value; }
        }

        // Uncompressed byte counts, marked Basic and Summable. They are separate from the
        // compressed totals below.
        long bytesSent = 0;
        /// <summary>
        /// Number of bytes sent from server
        /// </summary>
        [
        Basic
        , Summable
        , ByteSize
        , DisplayName("Bytes Sent")]
        public long BytesSent
        {
            get { return this.bytesSent; }
            set { this.bytesSent = value; }
        }

        // Mirrors BytesSent for the receive direction and defaults to 0.
        long bytesReceived = 0;
        /// <summary>
        /// Number of bytes received by server
        /// </summary>
        [
        Basic
        , Summable
        , ByteSize
        , DisplayName("Bytes Received")]
        public long BytesReceived
        {
            get { return this.bytesReceived; }
            set { this.bytesReceived = value; }
        }

        // Free-text session status such as allowed or blocked. No set of values is enforced.
        string access = "";
        /// <summary>
        /// The access
        /// </summary>
        [
        Normalised
        , ImageName("Flag")
        , Description("The status for this session. If it was allowed, blocked etc")]
        public string Access
        {
            get { return this.access; }
            set { this.access = value; }
        }


        // Defaults to a one-element array holding an empty string, so Length is 1 even when no
        // group was read.
        string[] groups = new string[] { "" };
        /// <summary>
        /// Groups
        /// </summary>
        [
        Normalised
        , ImageName("Management")
        , Description("The group(s) associated with this session")]
        public string[] Groups
        {
            get { return this.groups; }
            set { this.groups = value; }
        }

        // The compressed totals carry Message, Ignore and ExcludeAutoAnalysis along with ByteSize
        // and Summable.
        long total_compressedbytes_send = 0;
        /// <summary>
        /// Bytes Send
        /// </summary>
        [Message,
        Ignore,
        ByteSize,
        Summable,
        ExcludeAutoAnalysis,
        DisplayName("Compressed Bytes Sent")]
        public long Total_compressedbytes_send
        {
            get { return this.total_compressedbytes_send; }
            set { this.total_compressedbytes_send = value; }
        }

        // Pairs with Total_compressedbytes_send for the receive direction.
        long total_compressedbytes_recv = 0;
        /// <summary>
        /// Bytes Received
        /// </summary>
        [Message,
        Ignore,
        ByteSize,
        Summable,
        ExcludeAutoAnalysis,
        DisplayName("Compressed Bytes Received")]
        public long Total_compressedbytes_recv
        {
            get { return this.total_compressedbytes_recv; }
            set { this.total_compressedbytes_recv = value; }
        }

        // Stored as given, not derived from the byte counts, so it can disagree with them. Any
        // float, including NaN, is accepted.
        float compression_ratio_send = 0;
        /// <summary>
        /// Compression ratio of sent data
        /// </summary>
        [Message,
        Ignore,
        DisplayName("Compressed Ratio Send")]
        public float Compression_ratio_send
        {
            get { return this.compression_ratio_send; }
            set { this.compression_ratio_send = value; }
        }

        // Receive-side ratio, stored independently in the same way as the send ratio.
        float compression_ratio_recv = 0;
        /// <summary>
        /// Compression ratio of received data
        /// </summary>
        [Message,
        Ignore,
        DisplayName("Compressed Ratio Received")]
        public float Compression_ratio_recv
        {
            get { return this.compression_ratio_recv; }
            set { this.compression_ratio_recv = value; }
        }

        // Despite the name, any string is accepted. The description also allows ICA.
        string uDPorTCP = "";
        /// <summary>
        /// Protocol
        /// </summary>
        [Basic,
        Normalised,
        ImageName("Protocol"),
        DisplayName("Protocol"),
        Description("If it was UDP or TCP or ICA traffic")]
        public string UDPorTCP
        {
            get { return this.uDPorTCP; }
            set { this.uDPorTCP = value; }
        }

        // A string id, unlike the long SessionId.
        string connectionID = "";
        /// <summary>
        /// Connection ID
        /// </summary>
        [Normalised,
        ImageName("Id"),
        DisplayName("Connection ID")]
        public string ConnectionID
        {
            get { return this.connectionID; }
            set { this.connectionID = value; }
        }

        // The domain is kept apart from User, so User holds the name without it unless the caller
        // combines them.
        string userDomain = "";
        /// <summary>
        /// User Domain
        /// </summary>
        [
        Normalised
        , ImageName("Network"),
        DisplayName("User Domain")]
        public string UserDomain
        {
            get { return this.userDomain; }
            set { this.userDomain = value; }
        }


        #endregion
    }
}
