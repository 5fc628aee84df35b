/*
 * Holds one VPN session record from a Netscaler syslog: the combined user and address text,
 * session id, virtual server endpoint, end time, logout reason, groups, user agent and client
 * type, plus counters for resources, services, TCP connections, UDP flows, allowed and denied
 * policies, and plain and compressed byte counts. Every property passes straight through to a
 * private field declared at the end of the class. Strings start empty, the group list starts with
 * one empty entry, the end time starts at DateTime.MinValue, and the virtual server endpoint
 * starts null. The attributes mark which values are basic, summable, byte sizes, normalised,
 * ignored or kept out of automatic analysis.
 */
using System;
using System.Net;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable, DisplayName("Netscaler Syslog VPN Session")]
	public class NetscalerSyslogVPNSessionSchema : VPNSessionSchema
	{
		public NetscalerSyslogVPNSessionSchema()
		{
		}

        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// The user and address arrive together in the form described, and this property stores
        /// that text unsplit.
        /// </summary>
        [DescriptionAttribute("Source data in one field; User@IP"), NormalisedAttribute, ImageName("Computer"), SyviNia.Common.IgnoreAttribute]
		public string Context
		{
            get
            {
                return context;
            }
            set
            {
                context = value;
            }
		}

		/// <summary>
		/// The session id is numeric and defaults to zero, so a record with no parsed id reads as
		/// session 0.
		/// </summary>
		[DescriptionAttribute("The id associated with the session"), ImageName("Id"), Message, DisplayName("Session ID")]
		public long SessionId
		{
			get
			{
				return this.sessionId;
			}
			set
			{
				this.sessionId = value;
			}
		}

		/// <summary>
		/// The backing field has no initialiser, so this returns null until a value is set. Code
		/// reading its address must allow for that.
		/// </summary>
		[DescriptionAttribute("Virtual Server IP."), ImageName("Server"), Basic, DisplayName("Virtual Server")]
		public IPEndPoint Vserver
		{
			get
			{
				return this.vserver;
			}
			set
			{
				this.vserver = value;
			}
		}

		/// <summary>
		/// DateTime.MinValue is the starting value, so a session whose end was never parsed shows
		/// that value rather than a real time.
		/// </summary>
		[DescriptionAttribute("The time the session ended."), ImageName("Date"), Basic]
		public DateTime EndTime
		{
			get
			{
                return endTime;
            }
			set
			{
                endTime = value;
            }
		}

		/// <summary>
		/// This and the next five counters are tagged Summable and default to zero, so a record
		/// missing a counter adds nothing to a total.
		/// </summary>
		[Basic, Summable, DisplayName("http resources accessed")]
		public long Http_resources_accessed
		{
            get
            {
                return http_resources_accessed;
            }
            set
            {
                http_resources_accessed = value;
            }
		}

		[Basic, DisplayName("NonHttp services accessed"), Summable]
		public long NonHttp_services_accessed
		{
            get
            {
                return nonHttp_services_accessed;
            }
            set
            {
                nonHttp_services_accessed = value;
            }
		}

		[Basic, Summable, DisplayName("Total TCP connections")]
		public long Total_TCP_connections
		{
            get
            {
                return total_TCP_connections;
            }
            set
            {
                total_TCP_connections = value;
            }
		}

		[Basic, DisplayName("Total UDP flows"), Summable]
		public long Total_UDP_flows
		{
            get
            {
                return total_UDP_flows;
            }
            set
            {
                total_UDP_flows = value;
            }
		}

		[Basic, Summable, DisplayName("Total policies allowed")]
		public long Total_policies_allowed
		{
            get
            {
                return total_policies_allowed;
            }
            set
            {
                total_policies_allowed = value;
            }
		}

		[Basic, DisplayName("Total policies denied"), Summable]
		public long Total_policies_denied
		{
            get
            {
                return total_policies_denied;
            }
            set
            {
                total_policies_denied = value;
            }
		}

		/// <summary>
		/// Together with BytesReceived, this is the only counter pair tagged both ByteSize and
		/// Basic.
		/// </summary>
		[ByteSize, DisplayName("Bytes Sent"), Basic, Summable]
		public long BytesSent
		{
			get
			{
				return this.bytesSent;
			}
			set
			{
				this.bytesSent = value;
			}
		}

		[DisplayName("Bytes Received"), ByteSize, Basic, Summable]
		public long BytesReceived
		{
			get
			{
				return this.bytesReceived;
			}
			set
			{
				this.bytesReceived = value;
			}
		}

		/// <summary>
		/// Although tagged Summable and ByteSize, both compressed counters also carry the Ignore
		/// and ExcludeAutoAnalysis tags.
		/// </summary>
		[ExcludeAutoAnalysis, DisplayName("Compressed Bytes Sent"), ByteSize, Summable, SyviNia.Common.IgnoreAttribute, Message]
		public long Total_compressedbytes_send
		{
            get
            {
                return this.total_compressedbytes_send;
            }
            set
            {
                this.total_compressedbytes_send = value;
            }
		}

		[DisplayName("Compressed Bytes Received"), ByteSize, Summable, SyviNia.Common.IgnoreAttribute, ExcludeAutoAnalysis, Message]
		public long Total_compressedbytes_recv
		{
            get
            {
                return this.total_compressedbytes_recv;
            }
            set
            {
                this.total_compressedbytes_recv = value;
            }
		}

		/// <summary>
		/// The ratios are floats and, unlike the byte counts they sit beside, carry no Summable
		/// tag.
		/// </summary>
		[Message, SyviNia.Common.IgnoreAttribute, DisplayName("Compressed Ratio Send")]
		public float Compression_ratio_send
		{
            get
            {
                return this.compression_ratio_send;
            }
            set
            {
                this.compression_ratio_send = value;
            }
		}

		[DisplayName("Compressed Ratio Received"), SyviNia.Common.IgnoreAttribute, Message]
		public float Compression_ratio_recv
		{
            get
            {
                return this.compression_ratio_recv;
            }
            set
            {
                this.compression_ratio_recv = value;
            }
		}

		[Basic, DisplayName("LogOut Method"), DescriptionAttribute("Reason for Disconnection/Logout"), NormalisedAttribute, ImageName("LightningSlash")]
		public string LogoutMethod
		{
			get
			{
				return this.logoutMethod;
			}
			set
			{
				this.logoutMethod = value;
			}
		}

		/// <summary>
		/// The setter stores the array reference it is given, so a caller that changes that array
		/// afterwards changes this record too.
		/// </summary>
		[DescriptionAttribute("The group(s) associated with this session"), NormalisedAttribute, ImageName("Management")]
		public string[] Groups
		{
			get
			{
				return this.groups;
			}
			set
			{
				this.groups = value;
			}
		}

		[DescriptionAttribute("The identifying information that the client browser reports about itself."), NormalisedAttribute, ImageName("Agent"), Basic, DisplayName("User Agent")]
		public string UserAgent
		{
			get
			{
				return this.userAgent;
			}
			set
			{
				this.userAgent = value;
			}
		}

		/// <summary>
		/// Stored as received text, so no check against a fixed list of client types happens here.
		/// </summary>
		[Basic, NormalisedAttribute, DisplayName("SSLVPN Client Type"), ImageName("Protocol")]
        public string SSLVPN_client_type
        {
            get
            {
                return this.sSLVPN_client_type;
            }
            set
            {
                this.sSLVPN_client_type = value;
            }
        }

        private long sessionId;
        private IPEndPoint vserver;
		private long http_resources_accessed;
		private long nonHttp_services_accessed;
		private long total_TCP_connections;
		private long total_UDP_flows;
		private long total_policies_allowed;
		private long total_policies_denied;
		private long bytesSent;
		private long bytesReceived;
		private long total_compressedbytes_send;
		private long total_compressedbytes_recv;
		private float compression_ratio_send;
        private float compression_ratio_recv;
        private string context = "";
		private DateTime endTime = DateTime.MinValue;
		private string logoutMethod = "";
		/// <summary>
		/// The default holds one empty string. A new record therefore reports Groups.Length as 1
		/// with Groups[0] equal to "", not an empty array.
		/// </summary>
		private string[] groups =
		{
			""
		};
		private string userAgent = "";
		private string sSLVPN_client_type = "";
	}
}
