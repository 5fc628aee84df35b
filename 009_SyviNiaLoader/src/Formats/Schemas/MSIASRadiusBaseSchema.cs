using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using SyviNia.Common;
using SyviNia.Library;
using SyviNia.Loader;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// The field names are part of the serialized form, so renaming or retyping a private field can
	/// stop previously serialized records from loading.
	/// </summary>
	[Serializable()]
	[DisplayName("Microsoft IAS Radius")]
	[FallbackSummaryAttribute("User","Combination of Username, SAM Account Name, Username - Fully Qualified, and Computer Name",new string[] {"[User]","[SAMAccountName]","[FullyQualifiedUserName]","[ComputerName]"},typeof(String),"User")]
	public class MSIASRadiusBaseSchema: UserSchema, ICloneable
	{
		// String fields start as "" rather than null, so a record that never sets them still reads
		// as empty text.
		private String serviceName = "";
		private String computerName = "";
		// Address fields start as IPAddress.Any rather than null, so reading an unset address
		// never yields null.
		private IPAddress nASIPAddress = IPAddress.Any;
		private int nASPort = 0;
		private int serviceType = 0;
		private int framedProtocol = 0;
		private IPAddress framedIPAddress = IPAddress.Any;
		private IPAddress framedIPNetmask = IPAddress.Any;
		private int framedRouting = 0;
		private String filterID = "";
		private int framedMTU = 0;
		private int framedCompression = 0;
		private IPAddress loginIPHost = IPAddress.Any;
		private int loginService = 0;
		private int loginTCPPort = 0;
		private String replyMessage = "";
		private String callbackNumber = "";
		private String callbackID = "";
		private String framedRoute = "";
		private int framedIPXNetwork = 0;
		private String classText = "";
		private String vendorSpecific = "";
		// Timeout and duration fields are stored as TimeSpan even though the log reports seconds.
		// The conversion must happen wherever values are assigned.
		private TimeSpan sessionTimeout = TimeSpan.Zero;
		private TimeSpan idleTimeout = TimeSpan.Zero;
		private int terminationAction = 0;
		private String calledStationID = "";
		private String callingStationID = "";
		private String nASIdentifier = "";
		private String loginLATService = "";
		private String loginLATNode = "";
		private String loginLATGroup = "";
		private int framedAppleTalkLink = 0;
		private int framedAppleTalkNetwork = 0;
		private String framedAppleTalkZone = "";
		private int acctStatusType = 0;
		private TimeSpan acctDelayTime = TimeSpan.Zero;
		// Octet and packet counters are long. A single session can exceed int.MaxValue
		// (2,147,483,647 bytes, about 2 GiB), which an int could not hold.
		private long acctInputOctets = 0;
		private long acctOutputOctets = 0;
		private String acctSessionID = "";
		private int acctAuthentic = 0;
		private TimeSpan acctSessionTime = TimeSpan.Zero;
		private long acctInputPackets = 0;
		private long acctOutputPackets = 0;
		private int acctTerminateCause = 0;
		private String acctMultiSSNID = "";
		private int acctLinkCount = 0;
		// DateTime.MinValue stands for a timestamp that was never set, since DateTime cannot be
		// null.
		private DateTime eventTimestamp = DateTime.MinValue;
		private int nASPortType = 0;
		private int portLimit = 0;
		private int loginLATPort = 0;
		private int tunnelType = 0;
		private int tunnelMediumType = 0;
		private IPAddress tunnelClientEndpt = IPAddress.Any;
		private IPAddress tunnelserverEndpt = IPAddress.Any;
		private String acctTunnelConnection = "";
		private int passwordRetry = 0;
		private int prompt = 0;
		private String connectInfo = "";
		private String configurationToken = "";
		private String tunnelPvtGroupID = "";
		private String tunnelAssignmentID = "";
		private int tunnelPreference = 0;
		private int acctInterimInterval = 0;
		private String ascend = "";
		private IPAddress clientIPAddress = IPAddress.Any;
		private int nASManufacturer = 0;
		private String mSCHAPError = "";
		private int authenticationType = 0;
		private String clientFriendlyName = "";
		private String sAMAccountName = "";
		private String fullyQualifiedUserName = "";
		private String eAPFriendlyName = "";
		private int packetType = 0;
		private int reasonCode = 0;
		private String nPPolicyName = "";
		private int clientVendor = 0;
		private int mSAcctAuthType = 0;
		private int mSAcctEAPType = 0;
		private String mSRASVersion = "";
		private int mSRASVendor = 0;
		private String mSCHAPDomain = "";
		private int mSMPPEEncryptionTypes = 0;
		private int mSMPPEEncryptionPolicy = 0;
		// The source and destination addresses start from IPHelper.Blank, unlike the other address
		// fields, which start from IPAddress.Any.
		private IPAddress sourceIP = IPHelper.Blank;
		private int sourcePort = 0;
		private IPAddress destinationIP = IPHelper.Blank;
		private int destinationPort = 0;
		private String proxyPolicyName = "";
		private int unknown4155 = 0;
		private int unknown4294967206 = 0;
		private int unknown4294967207 = 0;
		private String unknown4159 = "";
		private String unknown4160 = "";

		public MSIASRadiusBaseSchema()
		{
		}

		// Produces a field-by-field copy. Any field added to this class must also be copied here,
		// or clones will silently carry its default instead.
		public override object Clone()
		{
			MSIASRadiusBaseSchema newItem = new MSIASRadiusBaseSchema();
			// Inherited state is copied by the base class into the new instance. Only the fields
			// declared in this class are assigned below.
			base.Clone(newItem);
			newItem.serviceName = serviceName;
			newItem.computerName = computerName;
			// IPAddress is a reference type, so the clone shares these address objects with the
			// original rather than holding its own copies.
			newItem.nASIPAddress = nASIPAddress;
			newItem.nASPort = nASPort;
			newItem.serviceType = serviceType;
			newItem.framedProtocol = framedProtocol;
			newItem.framedIPAddress = framedIPAddress;
			newItem.framedIPNetmask = framedIPNetmask;
			newItem.framedRouting = framedRouting;
			newItem.filterID = filterID;
			newItem.framedMTU = framedMTU;
			newItem.framedCompression = framedCompression;
			newItem.loginIPHost = loginIPHost;
			newItem.loginService = loginService;
			newItem.loginTCPPort = loginTCPPort;
			newItem.replyMessage = replyMessage;
			newItem.callbackNumber = callbackNumber;
			newItem.callbackID = callbackID;
			newItem.framedRoute = framedRoute;
			newItem.framedIPXNetwork = framedIPXNetwork;
			newItem.classText = classText;
			newItem.vendorSpecific = vendorSpecific;
			newItem.sessionTimeout = sessionTimeout;
			newItem.idleTimeout = idleTimeout;
			newItem.terminationAction = terminationAction;
			newItem.calledStationID = calledStationID;
			newItem.callingStationID = callingStationID;
			newItem.nASIdentifier = nASIdentifier;
			newItem.loginLATService = loginLATService;
			newItem.loginLATNode = loginLATNode;
			newItem.loginLATGroup = loginLATGroup;
			newItem.framedAppleTalkLink = framedAppleTalkLink;
			newItem.framedAppleTalkNetwork = framedAppleTalkNetwork;
			newItem.framedAppleTalkZone = framedAppleTalkZone;
			newItem.acctStatusType = acctStatusType;
			newItem.acctDelayTime = acctDelayTime;
			newItem.acctInputOctets = acctInputOctets;
			newItem.acctOutputOctets = acctOutputOctets;
			newItem.acctSessionID = acctSessionID;
			newItem.acctAuthentic = acctAuthentic;
			newItem.acctSessionTime = acctSessionTime;
			newItem.acctInputPackets = acctInputPackets;
			newItem.acctOutputPackets = acctOutputPackets;
			newItem.acctTerminateCause = acctTerminateCause;
			newItem.acctMultiSSNID = acctMultiSSNID;
			newItem.acctLinkCount = acctLinkCount;
			newItem.eventTimestamp = eventTimestamp;
			newItem.nASPortType = nASPortType;
			newItem.portLimit = portLimit;
			newItem.loginLATPort = loginLATPort;
			newItem.tunnelType = tunnelType;
			newItem.tunnelMediumType = tunnelMediumType;
			newItem.tunnelClientEndpt = tunnelClientEndpt;
			newItem.tunnelserverEndpt = tunnelserverEndpt;
			newItem.acctTunnelConnection = acctTunnelConnection;
			newItem.passwordRetry = passwordRetry;
			newItem.prompt = prompt;
			newItem.connectInfo = connectInfo;
			newItem.configurationToken = configurationToken;
			newItem.tunnelPvtGroupID = tunnelPvtGroupID;
			newItem.tunnelAssignmentID = tunnelAssignmentID;
			newItem.tunnelPreference = tunnelPreference;
			newItem.acctInterimInterval = acctInterimInterval;
			newItem.ascend = ascend;
			newItem.clientIPAddress = clientIPAddress;
			newItem.nASManufacturer = nASManufacturer;
			newItem.mSCHAPError = mSCHAPError;
			newItem.authenticationType = authenticationType;
			newItem.clientFriendlyName = clientFriendlyName;
			newItem.sAMAccountName = sAMAccountName;
			newItem.fullyQualifiedUserName = fullyQualifiedUserName;
			newItem.eAPFriendlyName = eAPFriendlyName;
			newItem.packetType = packetType;
			newItem.reasonCode = reasonCode;
			newItem.nPPolicyName = nPPolicyName;
			newItem.clientVendor = clientVendor;
			newItem.mSAcctAuthType = mSAcctAuthType;
			newItem.mSAcctEAPType = mSAcctEAPType;
			newItem.mSRASVersion = mSRASVersion;
			newItem.mSRASVendor = mSRASVendor;
			newItem.mSCHAPDomain = mSCHAPDomain;
			newItem.mSMPPEEncryptionTypes = mSMPPEEncryptionTypes;
			newItem.mSMPPEEncryptionPolicy = mSMPPEEncryptionPolicy;
			newItem.sourceIP = sourceIP;
			newItem.sourcePort = sourcePort;
			newItem.destinationIP = destinationIP;
			newItem.destinationPort = destinationPort;
			newItem.proxyPolicyName = proxyPolicyName;
			newItem.unknown4155 = unknown4155;
			newItem.unknown4294967206 = unknown4294967206;
			newItem.unknown4294967207 = unknown4294967207;
			newItem.unknown4159 = unknown4159;
			newItem.unknown4160 = unknown4160;

			return newItem;
		}

		/// <summary>
		///The name of the service that is running on the RADIUS server
		/// </summary>
		[Normalised]
		[DisplayName("Service Name")]
		[ImageName("Application")]
		[Description("The name of the service that is running on the RADIUS server")] 
		public String ServiceName
		{
			get
			{
				return serviceName;
			}
			set
			{
				serviceName = value;
			}
		}

		/// <summary>
		///The name of the RADIUS server
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Computer Name")]
		[ImageName("Computer")]
		[Description("The name of the RADIUS server")] 
		public String ComputerName
		{
			get
			{
				return computerName;
			}
			set
			{
				computerName = value;
			}
		}

		/// <summary>
		///The IP address of the NAS originating the request.
		/// </summary>
		[DisplayName("NAS IP Address")]
		[ImageName("Computer")]
		[Description("The IP address of the NAS originating the request.")] 
		public IPAddress NASIPAddress
		{
			get
			{
				return nASIPAddress;
			}
			set
			{
				nASIPAddress = value;
			}
		}

		/// <summary>
		///The physical port number of the NAS originating the request.
		/// </summary>
		[DisplayName("NAS Port")]
		[ImageName("Port")]
		[Description("The physical port number of the NAS originating the request.")] 
		public int NASPort
		{
			get
			{
				return nASPort;
			}
			set
			{
				nASPort = value;
			}
		}

		/// <summary>
		///The type of service that the user has requested.
		/// </summary>
		[Basic]
		[DisplayName("Service Type")]
		[ImageName("Application")]
		[Description("The type of service that the user has requested.")] 
		public int ServiceType
		{
			get
			{
				return serviceType;
			}
			set
			{
				serviceType = value;
			}
		}

		/// <summary>
		///The protocol to be used.
		/// </summary>
		[DisplayName("Framed Protocol")]
		[ImageName("Protocol")]
		[Description("The protocol to be used.")] 
		public int FramedProtocol
		{
			get
			{
				return framedProtocol;
			}
			set
			{
				framedProtocol = value;
			}
		}

		/// <summary>
		///The framed address to be configured for the user
		/// </summary>
		[DisplayName("Framed IP Address")]
		[ImageName("Computer")]
		[Description("The framed address to be configured for the user.")] 
		public IPAddress FramedIPAddress
		{
			get
			{
				return framedIPAddress;
			}
			set
			{
				framedIPAddress = value;
			}
		}

		/// <summary>
		///The IP netmask to be configured for the user.
		/// </summary>
		[DisplayName("Framed IP Netmask")]
		[ImageName("Computer")]
		[Description("The IP netmask to be configured for the user.")] 
		public IPAddress FramedIPNetmask
		{
			get
			{
				return framedIPNetmask;
			}
			set
			{
				framedIPNetmask = value;
			}
		}

		/// <summary>
		///The Routing method to be used by the user.
		/// </summary>
		[DisplayName("Framed Routing")]
		[ImageName("Network")]
		[Description("The Routing method to be used by the user.")] 
		public int FramedRouting
		{
			get
			{
				return framedRouting;
			}
			set
			{
				framedRouting = value;
			}
		}

		/// <summary>
		///The name of the filter list for the user requesting authentication.
		/// </summary>
		[Normalised]
		[DisplayName("Filter ID")]
		[ImageName("Id")]
		[Description("The name of the filter list for the user requesting authentication.")] 
		public String FilterID
		{
			get
			{
				return filterID;
			}
			set
			{
				filterID = value;
			}
		}

		/// <summary>
		///The maximum transmission unit to be configured for the user.
		/// </summary>
		[DisplayName("Framed MTU")]
		[ImageName("Version")]
		[Description("The maximum transmission unit to be configured for the user.")] 
		public int FramedMTU
		{
			get
			{
				return framedMTU;
			}
			set
			{
				framedMTU = value;
			}
		}

		/// <summary>
		///The compression protocol to be used.
		/// </summary>
		[DisplayName("Framed Compression")]
		[ImageName("Zip")]
		[Description("The compression protocol to be used.")] 
		public int FramedCompression
		{
			get
			{
				return framedCompression;
			}
			set
			{
				framedCompression = value;
			}
		}

		/// <summary>
		///The IP address of the host to which the user is connected.
		/// </summary>
		[DisplayName("Login IP Host")]
		[ImageName("Computer")]
		[Description("The IP address of the host to which the user is connected.")] 
		public IPAddress LoginIPHost
		{
			get
			{
				return loginIPHost;
			}
			set
			{
				loginIPHost = value;
			}
		}

		/// <summary>
		///The service that connects the user to the login host.
		/// </summary>
		[DisplayName("Login Service")]
		[ImageName("Application")]
		[Description("The service that connects the user to the login host.")] 
		public int LoginService
		{
			get
			{
				return loginService;
			}
			set
			{
				loginService = value;
			}
		}

		/// <summary>
		///The TCP port to which the user is connected.
		/// </summary>
		[DisplayName("Login TCP Port")]
		[ImageName("Port")]
		[Description("The TCP port to which the user is connected.")] 
		public int LoginTCPPort
		{
			get
			{
				return loginTCPPort;
			}
			set
			{
				loginTCPPort = value;
			}
		}

		/// <summary>
		///The message displayed to the user when an authentication request is accepted.
		/// </summary>
		[Normalised]
		[DisplayName("Reply Message")]
		[ImageName("Message")]
		[Description("The message displayed to the user when an authentication request is accepted.")] 
		public String ReplyMessage
		{
			get
			{
				return replyMessage;
			}
			set
			{
				replyMessage = value;
			}
		}

		/// <summary>
		///The callback phone number.
		/// </summary>
		[Normalised]
		[DisplayName("Callback Number")]
		[ImageName("Phone")]
		[Description("The callback phone number.")] 
		public String CallbackNumber
		{
			get
			{
				return callbackNumber;
			}
			set
			{
				callbackNumber = value;
			}
		}

		/// <summary>
		///The name of a location to be called by the access server when performing callback.
		/// </summary>
		[Normalised]
		[DisplayName("Callback ID")]
		[ImageName("Id")]
		[Description("The name of a location to be called by the access server when performing callback.")] 
		public String CallbackID
		{
			get
			{
				return callbackID;
			}
			set
			{
				callbackID = value;
			}
		}

		/// <summary>
		///The routing information that is configured on the access client.
		/// </summary>
		[Normalised]
		[DisplayName("Framed Route")]
		[ImageName("Network")]
		[Description("The routing information that is configured on the access client.")] 
		public String FramedRoute
		{
			get
			{
				return framedRoute;
			}
			set
			{
				framedRoute = value;
			}
		}

		/// <summary>
		///The IPX network number to be configured on the NAS for the user.
		/// </summary>
		[DisplayName("Framed IPX Network")]
		[ImageName("Network")]
		[Description("The IPX network number to be configured on the NAS for the user.")] 
		public int FramedIPXNetwork
		{
			get
			{
				return framedIPXNetwork;
			}
			set
			{
				framedIPXNetwork = value;
			}
		}

		/// <summary>
		///The attribute sent to the client in an Access-Accept packet, which is useful for correlating Accounting-Request packets with authentication sessions.
		/// </summary>
		[Normalised]
		[DisplayName("Class")]
		[ImageName("Message")]
		[Description("The attribute sent to the client in an Access-Accept packet, which is useful for correlating Accounting-Request packets with authentication sessions.")] 
		public String ClassText
		{
			get
			{
				return classText;
			}
			set
			{
				classText = value;
			}
		}

		/// <summary>
		///The attribute that is used to support proprietary NAS features.
		/// </summary>
		[Normalised]
		[DisplayName("Vendor Specific")]
		[ImageName("Device")]
		[Description("The attribute that is used to support proprietary NAS features.")] 
		public String VendorSpecific
		{
			get
			{
				return vendorSpecific;
			}
			set
			{
				vendorSpecific = value;
			}
		}

		/// <summary>
		///The length of time (in seconds) before a session is terminated.
		/// </summary>
		[DisplayName("Session Timeout")]
		[ImageName("Hour")]
		[Description("The length of time (in seconds) before a session is terminated.")] 
		public TimeSpan SessionTimeout
		{
			get
			{
				return sessionTimeout;
			}
			set
			{
				sessionTimeout = value;
			}
		}

		/// <summary>
		///The length of idle time (in seconds) before a session is terminated.
		/// </summary>
		[DisplayName("Idle Timeout")]
		[ImageName("Hour")]
		[Description("The length of idle time (in seconds) before a session is terminated.")] 
		public TimeSpan IdleTimeout
		{
			get
			{
				return idleTimeout;
			}
			set
			{
				idleTimeout = value;
			}
		}

		/// <summary>
		///The action that the NAS should take when service is completed.
		/// </summary>
		[DisplayName("Termination Action")]
		[ImageName("Action")]
		[Description("The action that the NAS should take when service is completed.")] 
		public int TerminationAction
		{
			get
			{
				return terminationAction;
			}
			set
			{
				terminationAction = value;
			}
		}

		/// <summary>
		///This is supposed to be the phone number that is dialed by the user.
		/// </summary>
		[Normalised]
		[DisplayName("Called Station")]
		[ImageName("Id")]
		[Description("This is supposed to be the phone number that is dialed by the user.")] 
		public String CalledStationID
		{
			get
			{
				return calledStationID;
			}
			set
			{
				calledStationID = value;
			}
		}

		/// <summary>
		///This is supposed to be the phone number from which the call originated.
		/// </summary>
		[Normalised]
		[DisplayName("Calling Station")]
		[ImageName("Phone")]
		[Description("This is supposed to be the phone number from which the call originated.")] 
		public String CallingStationID
		{
			get
			{
				return callingStationID;
			}
			set
			{
				callingStationID = value;
			}
		}

		/// <summary>
		///The string that identifies the NAS originating the request.
		/// </summary>
		[Normalised]
		[DisplayName("NAS Identifier")]
		[ImageName("Id")]
		[Description("The string that identifies the NAS originating the request.")] 
		public String NASIdentifier
		{
			get
			{
				return nASIdentifier;
			}
			set
			{
				nASIdentifier = value;
			}
		}

		/// <summary>
		///The host with which the user is to be connected by LAT.
		/// </summary>
		[Normalised]
		[DisplayName("Login LAT Service")]
		[ImageName("Application")]
		[Description("The host with which the user is to be connected by LAT.")] 
		public String LoginLATService
		{
			get
			{
				return loginLATService;
			}
			set
			{
				loginLATService = value;
			}
		}

		/// <summary>
		///The node with which the user is to be connected by LAT.
		/// </summary>
		[Normalised]
		[DisplayName("Login LAT Node")]
		[Description("The node with which the user is to be connected by LAT.")] 
		public String LoginLATNode
		{
			get
			{
				return loginLATNode;
			}
			set
			{
				loginLATNode = value;
			}
		}

		/// <summary>
		///The LAT group codes for which the user is authorized.
		/// </summary>
		[Normalised]
		[DisplayName("Login LAT Group")]
		[Description("The LAT group codes for which the user is authorized.")] 
		public String LoginLATGroup
		{
			get
			{
				return loginLATGroup;
			}
			set
			{
				loginLATGroup = value;
			}
		}

		/// <summary>
		///The AppleTalk network number for the serial link to the user (this is used only when the user is a router).
		/// </summary>
		[DisplayName("Framed Apple Talk Link")]
		[Description("The AppleTalk network number for the serial link to the user (this is used only when the user is a router).")] 
		public int FramedAppleTalkLink
		{
			get
			{
				return framedAppleTalkLink;
			}
			set
			{
				framedAppleTalkLink = value;
			}
		}

		/// <summary>
		///The AppleTalk network number that the NAS must query for existence in order to allocate the user's AppleTalk node.
		/// </summary>
		[DisplayName("Framed Apple Talk Network")]
		[ImageName("Network")]
		[Description("The AppleTalk network number that the NAS must query for existence in order to allocate the user's AppleTalk node.")] 
		public int FramedAppleTalkNetwork
		{
			get
			{
				return framedAppleTalkNetwork;
			}
			set
			{
				framedAppleTalkNetwork = value;
			}
		}

		/// <summary>
		///The AppleTalk default zone for the user.
		/// </summary>
		[Normalised]
		[DisplayName("Framed Apple Talk Zone")]
		[Description("The AppleTalk default zone for the user.")] 
		public String FramedAppleTalkZone
		{
			get
			{
				return framedAppleTalkZone;
			}
			set
			{
				framedAppleTalkZone = value;
			}
		}

		/// <summary>
		///The number that specifies whether an accounting packet starts or stops a bridging, routing, or Terminal server session.
		/// </summary>
		[DisplayName("Accounting Status Type")]
		[Description("The number that specifies whether an accounting packet starts or stops a bridging, routing, or Terminal server session.")] 
		public int AcctStatusType
		{
			get
			{
				return acctStatusType;
			}
			set
			{
				acctStatusType = value;
			}
		}

		/// <summary>
		///The length of time (in seconds) for which the NAS has been sending the same accounting packet.
		/// </summary>
		[DisplayName("Accounting Delay Time")]
		[Description("The length of time (in seconds) for which the NAS has been sending the same accounting packet.")] 
		public TimeSpan AcctDelayTime
		{
			get
			{
				return acctDelayTime;
			}
			set
			{
				acctDelayTime = value;
			}
		}

		/// <summary>
		///The number of octets received during the session.
		/// </summary>
		[Summable]
		[DisplayName("Accounting Input Octets")]
		[Description("The number of octets received during the session.")] 
		public long AcctInputOctets
		{
			get
			{
				return acctInputOctets;
			}
			set
			{
				acctInputOctets = value;
			}
		}

		/// <summary>
		///The number of octets sent during the session.
		/// </summary>
		[Summable]
		[DisplayName("Accounting Output Octets")]
		[Description("The number of octets sent during the session.")] 
		public long AcctOutputOctets
		{
			get
			{
				return acctOutputOctets;
			}
			set
			{
				acctOutputOctets = value;
			}
		}

		/// <summary>
		///The unique numeric string that identifies the server session.
		/// </summary>
		[Normalised]
		[DisplayName("Accounting Session ID")]
		[Description("The unique numeric string that identifies the server session.")] 
		public String AcctSessionID
		{
			get
			{
				return acctSessionID;
			}
			set
			{
				acctSessionID = value;
			}
		}

		/// <summary>
		///The number that specifies which server has authenticated an incoming call.
		/// </summary>
		[DisplayName("Accounting Authentication")]
		[Description("The number that specifies which server has authenticated an incoming call.")] 
		public int AcctAuthentic
		{
			get
			{
				return acctAuthentic;
			}
			set
			{
				acctAuthentic = value;
			}
		}

		/// <summary>
		///The length of time (in seconds) for which the session has been active.
		/// </summary>
		[DisplayName("Accounting Session Time")]
		[Description("The length of time (in seconds) for which the session has been active.")] 
		public TimeSpan AcctSessionTime
		{
			get
			{
				return acctSessionTime;
			}
			set
			{
				acctSessionTime = value;
			}
		}

		/// <summary>
		///The number of packets received during the session.
		/// </summary>
		[Summable]
		[DisplayName("Accounting Packets Input")]
		[Description("The number of packets received during the session.")] 
		public long AcctInputPackets
		{
			get
			{
				return acctInputPackets;
			}
			set
			{
				acctInputPackets = value;
			}
		}

		/// <summary>
		///The number of packets sent during the session.
		/// </summary>
		[Summable]
		[DisplayName("Accounting Packets Output")]
		[Description("The number of packets sent during the session.")] 
		public long AcctOutputPackets
		{
			get
			{
				return acctOutputPackets;
			}
			set
			{
				acctOutputPackets = value;
			}
		}

		/// <summary>
		///The reason that a connection was terminated.
		/// </summary>
		[DisplayName("Accounting Terminate Cause")]
		[Description("The reason that a connection was terminated.")] 
		public int AcctTerminateCause
		{
			get
			{
				return acctTerminateCause;
			}
			set
			{
				acctTerminateCause = value;
			}
		}

		/// <summary>
		///The unique numeric string that identifies the multilink session.
		/// </summary>
		[Normalised]
		[DisplayName("Accounting Multi SSN ID")]
		[Description("The unique numeric string that identifies the multilink session.")] 
		public String AcctMultiSSNID
		{
			get
			{
				return acctMultiSSNID;
			}
			set
			{
				acctMultiSSNID = value;
			}
		}

		/// <summary>
		///The number of links in a multilink session.
		/// </summary>
		[DisplayName("Accounting Link Count")]
		[Description("The number of links in a multilink session.")] 
		public int AcctLinkCount
		{
			get
			{
				return acctLinkCount;
			}
			set
			{
				acctLinkCount = value;
			}
		}

		/// <summary>
		///The date and time that this event occurred on the NAS.
		/// </summary>
		[DisplayName("Event Timestamp")]
		[Description("The date and time that this event occurred on the NAS.")] 
		public DateTime EventTimestamp
		{
			get
			{
				return eventTimestamp;
			}
			set
			{
				eventTimestamp = value;
			}
		}

		/// <summary>
		///The type of physical port that is used by the NAS originating the request.
		/// </summary>
		[Basic]
		[DisplayName("NAS Port Type")]
		[Description("The type of physical port that is used by the NAS originating the request.")] 
		public int NASPortType
		{
			get
			{
				return nASPortType;
			}
			set
			{
				nASPortType = value;
			}
		}

		/// <summary>
		///The maximum number of ports that the NAS provides to the user.
		/// </summary>
		[DisplayName("Port Limit")]
		[Description("The maximum number of ports that the NAS provides to the user.")] 
		public int PortLimit
		{
			get
			{
				return portLimit;
			}
			set
			{
				portLimit = value;
			}
		}

		/// <summary>
		///The port with which the user is connected by Local Area Transport (LAT).
		/// </summary>
		[DisplayName("Login LAT Port")]
		[Description("The port with which the user is connected by Local Area Transport (LAT).")] 
		public int LoginLATPort
		{
			get
			{
				return loginLATPort;
			}
			set
			{
				loginLATPort = value;
			}
		}

		/// <summary>
		///The tunnelling protocols to be used.
		/// </summary>
		[Basic]
		[DisplayName("Tunnel Type")]
		[Description("The tunnelling protocols to be used.")] 
		public int TunnelType
		{
			get
			{
				return tunnelType;
			}
			set
			{
				tunnelType = value;
			}
		}

		/// <summary>
		///The transport medium to use when creating a tunnel for protocols. For example, L2TP packets can be sent over multiple link layers.
		/// </summary>
		[Basic]
		[DisplayName("Tunnel Medium Type")]
		[Description("The transport medium to use when creating a tunnel for protocols. For example, L2TP packets can be sent over multiple link layers.")] 
		public int TunnelMediumType
		{
			get
			{
				return tunnelMediumType;
			}
			set
			{
				tunnelMediumType = value;
			}
		}

		/// <summary>
		///The IP address of the tunnel client.
		/// </summary>
		[Basic]
		[DisplayName("Tunnel Client End Point")]
		[Description("The IP address of the tunnel client.")] 
		public IPAddress TunnelClientEndpt
		{
			get
			{
				return tunnelClientEndpt;
			}
			set
			{
				tunnelClientEndpt = value;
			}
		}

		/// <summary>
		///The IP address of the tunnel server.
		/// </summary>
		[Basic]
		[DisplayName("Tunnel Server End Point")]
		[Description("The IP address of the tunnel server.")] 
		public IPAddress TunnelserverEndpt
		{
			get
			{
				return tunnelserverEndpt;
			}
			set
			{
				tunnelserverEndpt = value;
			}
		}

		/// <summary>
		///An identifier assigned to the tunnel.
		/// </summary>
		[Normalised]
		[DisplayName("Accounting Tunnel Connection")]
		[Description("An identifier assigned to the tunnel.")] 
		public String AcctTunnelConnection
		{
			get
			{
				return acctTunnelConnection;
			}
			set
			{
				acctTunnelConnection = value;
			}
		}

		/// <summary>
		///The number of times a user can try to be authenticated before the NAS terminates the connection.
		/// </summary>
		[DisplayName("Password Retry")]
		[Description("The number of times a user can try to be authenticated before the NAS terminates the connection.")] 
		public int PasswordRetry
		{
			get
			{
				return passwordRetry;
			}
			set
			{
				passwordRetry = value;
			}
		}

		/// <summary>
		///A number that indicates to the NAS whether or not it should (Prompt=1) or should not (Prompt=0) echo the user’s response as it is typed.
		/// </summary>
		[DisplayName("Prompt")]
		[Description("A number that indicates to the NAS whether or not it should (Prompt=1) or should not (Prompt=0) echo the user’s response as it is typed.")] 
		public int Prompt
		{
			get
			{
				return prompt;
			}
			set
			{
				prompt = value;
			}
		}

		/// <summary>
		///Information that is used by the NAS to specify the type of connection made. Typical information includes connection speed and data encoding protocols.
		/// </summary>
		[Normalised]
		[DisplayName("Connect Info")]
		[Description("Information that is used by the NAS to specify the type of connection made. Typical information includes connection speed and data encoding protocols.")] 
		public String ConnectInfo
		{
			get
			{
				return connectInfo;
			}
			set
			{
				connectInfo = value;
			}
		}

		/// <summary>
		///The type of user profile to be used (sent from a RADIUS proxy server to a RADIUS proxy client) in an Access-Accept packet.
		/// </summary>
		[Normalised]
		[DisplayName("Configuration Token")]
		[Description("The type of user profile to be used (sent from a RADIUS proxy server to a RADIUS proxy client) in an Access-Accept packet.")] 
		public String ConfigurationToken
		{
			get
			{
				return configurationToken;
			}
			set
			{
				configurationToken = value;
			}
		}

		/// <summary>
		///The group ID for a particular tunneled session.
		/// </summary>
		[Normalised]
		[DisplayName("Tunnel Pvt Group ID")]
		[ImageName("Id")]
		[Description("The group ID for a particular tunneled session.")] 
		public String TunnelPvtGroupID
		{
			get
			{
				return tunnelPvtGroupID;
			}
			set
			{
				tunnelPvtGroupID = value;
			}
		}

		/// <summary>
		///The tunnel to which a session is to be assigned.
		/// </summary>
		[Normalised]
		[DisplayName("Tunnel Assignment ID")]
		[ImageName("Id")]
		[Description("The tunnel to which a session is to be assigned.")] 
		public String TunnelAssignmentID
		{
			get
			{
				return tunnelAssignmentID;
			}
			set
			{
				tunnelAssignmentID = value;
			}
		}

		/// <summary>
		///A number that indicates the preference of the tunnel type, as indicated with the Tunnel-Type attribute when multiple tunnel types are supported by the access server.
		/// </summary>
		[DisplayName("Tunnel Preference")]
		[Description("A number that indicates the preference of the tunnel type, as indicated with the Tunnel-Type attribute when multiple tunnel types are supported by the access server.")] 
		public int TunnelPreference
		{
			get
			{
				return tunnelPreference;
			}
			set
			{
				tunnelPreference = value;
			}
		}

		/// <summary>
		///The length of interval (in seconds) between each interim update sent by the NAS.
		/// </summary>
		[DisplayName("Accounting Interim Interval")]
		[Description("The length of interval (in seconds) between each interim update sent by the NAS.")] 
		public int AcctInterimInterval
		{
			get
			{
				return acctInterimInterval;
			}
			set
			{
				acctInterimInterval = value;
			}
		}

		/// <summary>
		///The vendor-specific attributes for Ascend. For more information, see the Ascend documentation.
		/// </summary>
		[Normalised]
		[DisplayName("Ascend")]
		[Description("The vendor-specific attributes for Ascend. For more information, see the Ascend documentation.")] 
		public String Ascend
		{
			get
			{
				return ascend;
			}
			set
			{
				ascend = value;
			}
		}

		/// <summary>
		///The IP address of the RADIUS client.
		/// </summary>
		[Basic]
		[DisplayName("Client IP Address")]
		[Description("The IP address of the RADIUS client.")] 
		public IPAddress ClientIPAddress
		{
			get
			{
				return clientIPAddress;
			}
			set
			{
				clientIPAddress = value;
			}
		}

		/// <summary>
		///The manufacturer of the NAS.
		/// </summary>
		[DisplayName("NAS Manufacturer")]
		[Description("The manufacturer of the NAS.")] 
		public int NASManufacturer
		{
			get
			{
				return nASManufacturer;
			}
			set
			{
				nASManufacturer = value;
			}
		}

		/// <summary>
		///The error data that describes an MS-CHAP transaction.
		/// </summary>
		[Normalised]
		[DisplayName("MS CHAP Error")]
		[Description("The error data that describes an MS-CHAP transaction.")] 
		public String MSCHAPError
		{
			get
			{
				return mSCHAPError;
			}
			set
			{
				mSCHAPError = value;
			}
		}

		/// <summary>
		///The authentication scheme that is used to verify the user.
		/// </summary>
		[DisplayName("Authentication Type")]
		[ImageName("AuthStatus")]
		[Description("The authentication scheme that is used to verify the user.")] 
		public int AuthenticationType
		{
			get
			{
				return authenticationType;
			}
			set
			{
				authenticationType = value;
			}
		}

		/// <summary>
		///The friendly name for the RADIUS client.
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Client Name")]
		[Description("The friendly name for the RADIUS client.")] 
		public String ClientFriendlyName
		{
			get
			{
				return clientFriendlyName;
			}
			set
			{
				clientFriendlyName = value;
			}
		}

		/// <summary>
		///The user account name in the Security Accounts Manager (SAM) database.
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("SAM Account Name")]
		[ImageName("User")]
		[Description("The user account name in the Security Accounts Manager (SAM) database.")] 
		public String SAMAccountName
		{
			get
			{
				return sAMAccountName;
			}
			set
			{
				sAMAccountName = value;
			}
		}

		/// <summary>
		///The user name in canonical format.
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Username - Fully Qualified")]
		[ImageName("User")]
		[Description("The user name in canonical format.")] 
		public String FullyQualifiedUserName
		{
			get
			{
				return fullyQualifiedUserName;
			}
			set
			{
				fullyQualifiedUserName = value;
			}
		}

		/// <summary>
		///The friendly name that is used with Extensible Authentication Protocol (EAP).
		/// </summary>
		[Normalised]
		[DisplayName("EAP Friendly Name")]
		[Description("The friendly name that is used with Extensible Authentication Protocol (EAP).")] 
		public String EAPFriendlyName
		{
			get
			{
				return eAPFriendlyName;
			}
			set
			{
				eAPFriendlyName = value;
			}
		}

		/// <summary>
		///The type of packet.
		/// </summary>
		[Basic]
		[DisplayName("Packet Type")]
		[Description("The type of packet.")] 
		public int PacketType
		{
			get
			{
				return packetType;
			}
			set
			{
				packetType = value;
			}
		}

		/// <summary>
		///The reason for rejecting a user.
		/// </summary>
		[Basic]
		[DisplayName("Reason Code")]
		[Description("The reason for rejecting a user.")] 
		public int ReasonCode
		{
			get
			{
				return reasonCode;
			}
			set
			{
				reasonCode = value;
			}
		}

		/// <summary>
		///The friendly name of a remote access policy.
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Network Policy Policy Name")]
		[ImageName("Policy")]
		[Description("The friendly name of a remote access policy.")] 
		public String NPPolicyName
		{
			get
			{
				return nPPolicyName;
			}
			set
			{
				nPPolicyName = value;
			}
		}

		// This property carries no Description attribute, unlike most others in this class.
		[DisplayName("Client Vendor")]
		public int ClientVendor
		{
			get
			{
				return clientVendor;
			}
			set
			{
				clientVendor = value;
			}
		}

		/// <summary>
		///The MS-Acct-Auth-Type Attribute is used to represent the method used to authenticate the dial-up user.
		/// </summary>
		[DisplayName("MS Accounting Authentication Type")]
		[ImageName("AuthStatus")]
		[Description("The MS-Acct-Auth-Type Attribute is used to represent the method used to authenticate the dial-up user.")] 
		public int MSAcctAuthType
		{
			get
			{
				return mSAcctAuthType;
			}
			set
			{
				mSAcctAuthType = value;
			}
		}

		/// <summary>
		///The MS-Acct-EAP-Type Attribute is used to represent the Extensible Authentication Protocol (EAP) type used to authenticate the dial-up user.
		/// </summary>
		[DisplayName("MS Accounting EAP Type")]
		[Description("The MS-Acct-EAP-Type Attribute is used to represent the Extensible Authentication Protocol (EAP) type used to authenticate the dial-up user.")] 
		public int MSAcctEAPType
		{
			get
			{
				return mSAcctEAPType;
			}
			set
			{
				mSAcctEAPType = value;
			}
		}

		/// <summary>
		///The MS-RAS-Version Attribute is used to indicate the version of the RADIUS client software.
		/// </summary>
		[Normalised]
		[DisplayName("MS RAS Version")]
		[Description("The MS-RAS-Version Attribute is used to indicate the version of the RADIUS client software.")] 
		public String MSRASVersion
		{
			get
			{
				return mSRASVersion;
			}
			set
			{
				mSRASVersion = value;
			}
		}

		/// <summary>
		///The MS-RAS-Vendor Attribute is used to indicate the manufacturer of the RADIUS client machine.  It MAY be included in both Access-Request and Accounting-Request packets.
		/// </summary>
		[DisplayName("MS RAS Vendor")]
		[Description("The MS-RAS-Vendor Attribute is used to indicate the manufacturer of the RADIUS client machine.  It MAY be included in both Access-Request and Accounting-Request packets.")] 
		public int MSRASVendor
		{
			get
			{
				return mSRASVendor;
			}
			set
			{
				mSRASVendor = value;
			}
		}

		/// <summary>
		///This field contains the name in ASCII of the Windows NT domain in which the user was authenticated.
		/// </summary>
		[Normalised]
		[DisplayName("MS CHAP Domain")]
		[Description("This field contains the name in ASCII of the Windows NT domain in which the user was authenticated.")] 
		public String MSCHAPDomain
		{
			get
			{
				return mSCHAPDomain;
			}
			set
			{
				mSCHAPDomain = value;
			}
		}

		/// <summary>
		///The MS-MPPE-Encryption-Types Attribute is used to signify the types of encryption available for use with MPPE.  It is a four octet integer that is interpreted as a string of bits.
		/// </summary>
		[DisplayName("MS MPPE Encryption Types")]
		[Description("The MS-MPPE-Encryption-Types Attribute is used to signify the types of encryption available for use with MPPE.  It is a four octet integer that is interpreted as a string of bits.")] 
		public int MSMPPEEncryptionTypes
		{
			get
			{
				return mSMPPEEncryptionTypes;
			}
			set
			{
				mSMPPEEncryptionTypes = value;
			}
		}

		/// <summary>
		///This is used to signify whether the use of encryption is allowed or required. If the Policy field is equal to 1 then Encryption is Allowed, otherwise if the Policy field is equal to 2 Encryption is Required
		/// </summary>
		[DisplayName("MS MPPE Encryption Policy")]
		[ImageName("Policy")]
		[Description("This is used to signify whether the use of encryption is allowed or required. If the Policy field is equal to 1 then Encryption is Allowed, otherwise if the Policy field is equal to 2 Encryption is Required")] 
		public int MSMPPEEncryptionPolicy
		{
			get
			{
				return mSMPPEEncryptionPolicy;
			}
			set
			{
				mSMPPEEncryptionPolicy = value;
			}
		}

		// This property carries no Description attribute.
		[Basic]
		[DisplayName("Source IP")]
		[ImageName("Computer")]
		public IPAddress SourceIP
		{
			get
			{
				return sourceIP;
			}
			set
			{
				sourceIP = value;
			}
		}

		[DisplayName("Source Port")]
		[ImageName("Port")]
		public int SourcePort
		{
			get
			{
				return sourcePort;
			}
			set
			{
				sourcePort = value;
			}
		}

		[Basic]
		[DisplayName("Destination IP")]
		[ImageName("Computer")]
		public IPAddress DestinationIP
		{
			get
			{
				return destinationIP;
			}
			set
			{
				destinationIP = value;
			}
		}

		[DisplayName("Destination Port")]
		[ImageName("Port")]
		public int DestinationPort
		{
			get
			{
				return destinationPort;
			}
			set
			{
				destinationPort = value;
			}
		}

		/// <summary>
		///The policy name used to verify the user.
		/// </summary>
		[Normalised]
		[DisplayName("Proxy-Policy-Name")]
		[ImageName("Policy")]
		[Description("The policy name used to verify the user.")] 
		public String ProxyPolicyName
		{
			get
			{
				return proxyPolicyName;
			}
			set
			{
				proxyPolicyName = value;
			}
		}

		// This property is shown under its numeric caption only and has no Description attribute.
		[DisplayName("Unknown 4155 field")]
		public int Unknown4155
		{
			get
			{
				return unknown4155;
			}
			set
			{
				unknown4155 = value;
			}
		}

		[DisplayName("Unknown 4294967206 field")]
		public int Unknown4294967206
		{
			get
			{
				return unknown4294967206;
			}
			set
			{
				unknown4294967206 = value;
			}
		}

		[DisplayName("Unknown 4294967207 field")]
		public int Unknown4294967207
		{
			get
			{
				return unknown4294967207;
			}
			set
			{
				unknown4294967207 = value;
			}
		}

		// This property is marked Normalised like the other string properties but has no
		// Description attribute.
		[Normalised]
		[DisplayName("Unknown 4159 field")]
		public String Unknown4159
		{
			get
			{
				return unknown4159;
			}
			set
			{
				unknown4159 = value;
			}
		}

		[Normalised]
		[DisplayName("Unknown 4160 field")]
		public String Unknown4160
		{
			get
			{
				return unknown4160;
			}
			set
			{
				unknown4160 = value;
			}
		}

	}
}
