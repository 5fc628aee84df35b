/*
 * Describes one web record from a network gateway as an extension of WebSchema. It adds protocol
 * data, interface names, policy, session and request ids, the HTTP method, four client and server
 * endpoints, and several flag and tag strings. Each property simply reads and writes its field,
 * with attributes for display name, icon name and description. The fallback summary reaches the
 * client address through CClient.Address, reading the Address of the IPEndPoint held in CClient.
 */
using System;
using System.Net;

using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Layout for Untangle web records.
    /// </summary>
    [Serializable]
	[DisplayName("Untangle Web")]
    [FallbackSummary("User", "A combination of Username and Source IP)", new string[] { "[User]", "[CClient.Address.ToString]" })]
    public class UntangleSchema : WebSchema
	{
		private string protocolName = "";
		private string clientIntf = "";
		private string serverIntf = "";
		// The policy, session and request ids are long and have no initialiser, so an id that is
		// never set reads as 0.
		private long policyid;
		private string sessionEvent = "";
		private long sessionID;
		private long requestID;
		// A number here, while ProtocolName holds text. The two are separate fields, and neither
		// is derived from the other.
		private int protocol;
		private string partitionTablePostfix = "";
		private string domain_name = "";
		private string httpMethod = "";
		private IPEndPoint cClient = new IPEndPoint(IPAddress.Any, 0);
		private IPEndPoint sServer = new IPEndPoint(IPAddress.Any, 0);
		private IPEndPoint sClient = new IPEndPoint(IPAddress.Any, 0);
		private IPEndPoint cServer = new IPEndPoint(IPAddress.Any, 0);



		// Entitled and Bypassed are plain strings, so whatever flag text the line holds is kept as
		// it is, with no mapping to true or false.
		private string entitled = "";
		private string bypassed = "";
		private string hostName = "";
		private string tag = "";
		private string code = "";

		#region Constructor

		// Only chains to WebSchema. Every field here is set by its initialiser or by the numeric
		// default.
		public UntangleSchema()
			: base()
        {
        }

        #endregion  Constructor

        #region Overrides
		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}
		#endregion Overrides



		[Basic]
		[Normalised]
		[DisplayName("Protocol Name")]
        [ImageName("ProtocolSite")]
		public string ProtocolName
		{
			get
			{
				return protocolName;
			}
			set
			{
				protocolName = value;
			}
		}

		[Normalised]
		[DisplayName("Client Interface")]
        [ImageName("NetworkCard")]
		[Description("The name of the server interface.")]
		public string ClientIntf
		{
			get
			{
				return clientIntf;
			}
			set
			{
				clientIntf = value;
			}
		}

		[Normalised]
		[DisplayName("Server Interface")]
        [ImageName("NetworkCard")]
		[Description("The name of the server interface.")]
		public string ServerIntf
		{
			get
			{
				return serverIntf;
			}
			set
			{
				serverIntf = value;
			}
		}

		// Long rather than int, so policy ids beyond 2,147,483,647 fit.
		[Message]
		[DisplayName("Policy_ID")]
		[ImageName("Id")]
		[Description("The ID number of the firewall policy that applies to the session or packet.")]
		public long Policyid
		{
			get
			{
				return policyid;
			}
			set
			{
				policyid = value;
			}
		}
	 
		[Ignore]
		[Message]
		[ImageName("Event")]
		[DisplayName("Session Event")]
		public string SessionEvent
		{
			get
			{
				return sessionEvent;
			}
			set
			{
				sessionEvent = value;
			}
		}

		[Message]
		[DisplayName("Session ID")]
		[ImageName("Id")]
		[Description("The unique identifier of the session")]
		public long SessionID
		{
			get
			{
				return sessionID;
			}
			set
			{
				sessionID = value;
			}
		}

		[Message]
		[DisplayName("Request ID")]
		[ImageName("Id")]
		[Description("The unique identifier of the request")]
		public long RequestID
		{
			get
			{
				return requestID;
			}
			set
			{
				requestID = value;
			}
		}

		[Basic]
		[DisplayName("Protocol")]
		[ImageName("Protocol")]
		[Description("The protocol used to transmit the data")]
		public int Protocol
		{
			get
			{
				return protocol;
			}
			set
			{
				protocol = value;
			}
		}

		[Normalised]
		[Ignore]
		[DisplayName("Partition Table Postfix")]
		[ImageName("Id")]
		public string PartitionTablePostfix
		{
			get
			{
				return partitionTablePostfix;
			}
			set
			{
				partitionTablePostfix = value;
			}
		}

		[Normalised]
		[Ignore]
        [ImageName("Site")]
		public string Domain_name
		{
			get
			{
				return domain_name;
			}
			set
			{
				domain_name = value;
			}
		}


		[Basic]
		[Normalised]
		[DisplayName("HTTP Method")]
		[ImageName("HTTPMethod")]
		[Description("The requested command")]
		public string HttpMethod
		{
			get
			{
				return httpMethod;
			}
			set
			{
				httpMethod = value;
			}
		}


		// Shown under the display name Source, the same label the other schemas give their client
		// IP. Here, though, the value is a full endpoint that includes the port.
		[Basic]
		[DisplayName("Source")]
		[ImageName("Computer")]
		public IPEndPoint CClient
		{
			get
			{
				return cClient;
			}
			// Replaces the whole endpoint object with no null check.
			set
			{
				cClient = value;
			}
		}

		[Basic]
		[ImageName("Server")]
		public IPEndPoint SServer
		{
			get
			{
				return sServer;
			}
			set
			{
				sServer = value;
			}
		}

		[Basic]
		[ImageName("Computer")]
		public IPEndPoint SClient
		{
			get
			{
				return sClient;
			}
			set
			{
				sClient = value;
			}
		}

		[Basic]
		[ImageName("Server")]
		public IPEndPoint CServer
		{
			get
			{
				return cServer;
			}
			set
			{
				cServer = value;
			}
		}

		[Ignore]
		[Normalised]
		[ImageName("Flag")]
		public string Entitled
		{
			get
			{
				return entitled;
			}
			set
			{
				entitled = value;
			}
		}

		[Basic]
		[Normalised]
		[ImageName("Flag")]
		public string Bypassed
		{
			get
			{
				return bypassed;
			}
			set
			{
				bypassed = value;
			}
		}

		[Basic]
		[Normalised]
		[DisplayName("Host Name")]
		[ImageName("Computer")]
		[Description("The name of the computer that caused the event")]
		public string HostName
		{
			get
			{
				return hostName;
			}
			set
			{
				hostName = value;
			}
		}

		[Ignore]
		[Normalised]
		public string Tag
		{
			get
			{
				return tag;
			}
			set
			{
				tag = value;
			}
		}

		[Ignore]
		[Normalised]
		[DisplayName("Class")]
		public string Code
		{
			get
			{
				return code;
			}
			set
			{
				code = value;
			}
		}


	}
}
