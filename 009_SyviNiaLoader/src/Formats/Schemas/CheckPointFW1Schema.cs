/*
 * Holds one parsed record of a Checkpoint firewall log as a flat set of typed values. Each private
 * field is exposed through a property whose attributes carry a display name, an icon name, a
 * description and flags such as Basic, Ignore, Summable, ByteSize, Hidden and NormalisedAttribute.
 * A new instance from the constructor leaves most string fields and four of the address fields
 * null. Callers that want blank values call FillEmpty, which sets strings to "", numbers to zero,
 * addresses to IPAddress.Any, times to their minimum and the resource to WebAddress.Invalid. Clone
 * builds a fresh instance, passes it to the Clone(schema) overload, then copies this class's own
 * fields one by one. Several addresses are stored twice, as an IPAddress and as a string, and a
 * read-only property merges each pair by preferring the string when it is non-empty.
 */
using System;
using SyviNia.Common;
using System.Runtime.InteropServices;

using SyviNia.Library;
using System.Net;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Obsolete with no arguments makes code that refers to this type compile with a warning, not
	/// an error. Serializable covers the private fields, which hold all the state; the properties
	/// only forward to them.
	/// </summary>
	[Serializable]
	[Obsolete]
	[DisplayName("Checkpoint Firewall-1 & NG")]
	public class CheckPointFW1Schema : UserSchema, ICloneable
	{
		/// <summary>
		/// Sets nothing. String fields without initializers start null. AssignedIPAddress,
		/// VPNInternalSourceIPAddress, OldIPAddress and NewIPAddress also start null. Call
		/// FillEmpty before reading a merged getter such as AssignedIP on a record whose string
		/// half was never set, or the getter calls ToString on null.
		/// </summary>
		public CheckPointFW1Schema()
		{

		}

		/// <summary>
		/// Overwrites every value it touches, the inherited DateTime and User included. Calling it
		/// after a record has been filled discards that data. It assigns mostly through the fields
		/// and, for a few members, through the setters, which store values unchanged, so both
		/// routes give the same result. A field added to the class keeps its declared default here
		/// unless a line is added for it.
		/// </summary>
		public void FillEmpty()
		{
			// DateTime.MinValue is the reset value for both timestamps. SegmentTime gets the same
			// value near the end of the method.
			this.DateTime = System.DateTime.MinValue;

			// User belongs to UserSchema, not to this class. It is cleared alongside this class's
			// own fields so that the whole record starts blank.
			this.User = "";
			this.action = "";
			this.additionals = "";
			this.agent = "";
			this.alert = "";
			this.attack = "";
			this.attackInfo = "";
			// The counters go to zero. bytes is a long, so totals above int.MaxValue
			// (2,147,483,647) still fit, which the int counters such as packets and
			// fragmentsDropped cannot hold.
			this.bytes = 0;
			this.catServer = "";
			this.category = "";
			this.certificateDN = "";
			this.code = "";
			this.community = "";
			this.cookieI = "";
			this.cookieR = "";
			this.cpmad = "";
			this.dCERPCInterfaceUID = "";
			this.decryptionFailure = "";
			this.destinationAddress = IPAddress.Any;
			this.destinationString = "";
			this.dstKeyID = "";
			this.dstName = "";
			this.duringSec = 0;
			// TimeSpan.Zero clears elapsed. It is a value type, so there is no null case, unlike
			// the string fields.
			this.elapsed = System.TimeSpan.Zero;
			this.encryptionFailReason = "";
			this.encryptionFailure = "";
			this.errorNotifications = "";
			this.fragmentsDropped = 0;
			this.from = "";
			this.iFDir = "";
			this.iFName = "";
			this.iCMP = "";
			// ICMP type 0 is a real message type (echo reply). After this reset, a zero in
			// iCMPType cannot be told apart from an echo reply record.
			this.iCMPCode = 0;
			this.iCMPType = 0;
			this.iKEID = "";
			this.iKELog = "";
			this.iKENotification = "";
			this.iKE = "";
			this.iPPool = "";
			this.iPID = "";
			this.iPLen = 0;
			this.iPOffset = 0;
			this.len = 0;
			this.message = "";
			this.messageInfo = "";
			this.methods = "";
			this.msgID = "";
			// Both NAT rule numbers are ints, so zero is the only "unset" marker available. rule
			// further down is a string and is reset to "".
			this.nATAddtnlRuleNum = 0;
			this.nATRuleNum = 0;
			this.negotiationID = "";
			// num is reset to 0 like the other counters, even though it is labelled as an
			// identifier.
			this.num = 0;
			this.orig = "";
			this.origFrom = "";
			this.origTo = "";
			this.packets = 0;
			this.partner = "";
			this.peerGateway = "";
			// port stays a string and is cleared to "". oldPort and newPort further down are ints
			// and are cleared to 0.
			this.port = "";
			this.product = "";
			this.proto = "";
			this.reason = "";
			this.rejectCategory = "";
			this.resAction = "";
			// resource is the only WebAddress field, and it is reset to the WebAddress.Invalid
			// member instead of an empty value.
			this.resource = WebAddress.Invalid;
			this.rPCProg = "";
			this.rule = "";
			this.sPort = "";
			this.scheme = "";
			this.service = "";
			this.spi = "";
			this.sourceAddress = IPAddress.Any;
			this.sourceString = "";
			this.srcKeyID = "";
			this.srcName = "";
			this.startTime = "";
			this.sysMsgs = "";
			this.tCPPacketOutOfState = "";
			this.tCPSequenceValidator = "";
			this.tCPFlags = "";
			// tHFlags is an int and tCPFlags a string. The two are reset and stored independently,
			// and neither is derived from the other.
			this.tHFlags = 0;
			this.to = "";
			this.type = "";
			this.vPNUser = "";
			this.xLateDPort = "";
			this.translatedDestinationAddress = IPAddress.Any;
			this.translatedDestinationString = "";
			this.xLateSPort = "";
			this.translatedSourceAddress = IPAddress.Any;
			this.translatedSourceString = "";
			this.iface = "";
			this.information = "";
			this.sourcePort = "";
			// The twelve client and server counters and interfaces from here are assigned through
			// their public properties instead of their fields. Because the setters store the value
			// unchanged, the effect is the same as a direct field write.
			this.ClientInBytes = 0;
			this.ClientInInterface = "";
			this.ClientInPackets = 0;
			this.ClientOutBytes = 0;
			this.ClientOutInterface = "";
			this.ClientOutPackets = 0;
			this.ServerInBytes = 0;
			this.ServerInInterface = "";
			this.ServerInPackets = 0;
			this.ServerOutBytes = 0;
			this.ServerOutInterface = "";
			this.ServerOutPackets = 0;
			// Matches the field's declared initializer, so a record that was just constructed and
			// one that was reset agree on SegmentTime.
			this.SegmentTime = System.DateTime.MinValue;
			// DN, InternalCA and SerialNum are also set through their properties. These three
			// fields have no initializer, so this is where they first stop being null.
			this.DN = "";
			this.InternalCA = "";
			this.SerialNum = "";
			this.objectt = "";
			this.field = "";
			this.previous_Value = "";
			this.current_Value = "";
			this.dceRPC_Interface = "";
			this.dceRPC_Interface_Uuid = "";
			this.packet_Info = "";
			this.vpn_Feature_Name = "";
			this.fw_Subproduct = "";
			this.rule_Uid = "";
			this.rule_Name = "";
			this.condition = "";
			this.estimation = "";
			this.attack_Name = "";
			this.current_Rule_Number = "";
			this.supressed_Logs = "";
			this.total_Logs = "";
			this.service_Id = "";
			this.more_Sources = "";
			this.reject_Id = "";
			this.ps = "";
			this.soap_Method = "";
			this.device = "";
			this.fileName = "";
			this.h323Message = "";
			this.srcPhoneNumber = "";
			this.dstPhoneNumber = "";
			this.urlFilterPatternDetected = "";
			this.scanDirection = "";
			this.dstScheme = "";
			this.dstVpnUser = "";
			this.dstMethod = "";
			this.dstPeerGateway = "";
			this.routeStatus = "";
			this.dstPartner = "";
			this.dstCommunity = "";
			this.smartDefenseProfile = "";
			this.clusterInfo = "";
			this.stormAgentName = "";
			this.stormAgentAction = "";
			this.rejectReason = "";
			this.session = "";
			this.l2tp = "";
			this.ppp = "";
			this.mac = "";
			this.om = "";
			this.omMethod = "";
			// The assigned, VPN internal source, old and new address fields have no initializer.
			// This block is therefore where they first receive IPAddress.Any, and the AssignedIP,
			// VPNInternalIPSource, OldIP and NewIP getters depend on it whenever their string
			// halves are empty.
			this.assignedIPAddress = IPAddress.Any;
			this.assignedIPString = "";
			this.machine = "";
			this.log = "";
			this.vpnInternalSourceIPAddress = IPAddress.Any;
			this.vpnInternalSourceIPString = "";
			this.oldIPAddress = IPAddress.Any;
			this.oldIPString = "";
			// oldPort and newPort are ints, so they go to 0, while the other ports in this record
			// are strings cleared to "".
			this.oldPort = 0;
			this.newIPAddress = IPAddress.Any;
			this.newIPString = "";
			this.newPort = 0;
			this.sourceAcc = "";
			this.scvUser = "";
			this.scvMessageInfo = "";
			this.syncInfo = "";
			this.ipOption = "";
			this.h323IllegalRedirection = "";

		}

		/// <summary>
		/// Returns an independent record of the same type. It first hands the new instance to the
		/// Clone(schema) overload, then assigns this class's fields. A field missing from this list
		/// would leave the copy with its default value. Strings are immutable, so sharing them
		/// between original and copy cannot leak changes. IPAddress objects are shared by
		/// reference, not duplicated.
		/// </summary>
		public override object Clone()
		{
            CheckPointFW1Schema schema = new CheckPointFW1Schema();

            // This method itself assigns no inherited member such as DateTime or User. Only the
            // call here receives the new instance before the field copies start.
            Clone(schema);

            schema.action = this.action;
            schema.additionals = this.additionals;
            schema.agent = this.agent;
            schema.alert = this.alert;
            schema.attack = this.attack;
            schema.attackInfo = this.attackInfo;
            // Numeric and flag fields copy by value, so later changes to the original's counters
            // do not reach the copy.
            schema.bytes = this.bytes;
            schema.catServer = this.catServer;
            schema.category = this.category;
            schema.certificateDN = this.certificateDN;
            schema.code = this.code;
            schema.community = this.community;
            schema.cookieI = this.cookieI;
            schema.cookieR = this.cookieR;
            schema.cpmad = this.cpmad;
            schema.dCERPCInterfaceUID = this.dCERPCInterfaceUID;
            schema.decryptionFailure = this.decryptionFailure;
            schema.destinationString = this.destinationString;
            // Copies the IPAddress reference. Original and copy then point at the same address
            // object.
            schema.destinationAddress = this.destinationAddress;
            schema.dstKeyID = this.dstKeyID;
            schema.dstName = this.dstName;
            schema.duringSec = this.duringSec;
            // TimeSpan is a struct, so elapsed is copied by value.
            schema.elapsed = this.elapsed;
            schema.encryptionFailReason = this.encryptionFailReason;
            schema.encryptionFailure = this.encryptionFailure;
            schema.errorNotifications = this.errorNotifications;
            schema.fragmentsDropped = this.fragmentsDropped;
            schema.from = this.from;
            schema.iFDir = this.iFDir;
            schema.iFName = this.iFName;
            schema.iCMP = this.iCMP;
            schema.iCMPCode = this.iCMPCode;
            schema.iCMPType = this.iCMPType;
            schema.iKEID = this.iKEID;
            schema.iKELog = this.iKELog;
            schema.iKENotification = this.iKENotification;
            schema.iKE = this.iKE;
            schema.iPPool = this.iPPool;
            schema.iPID = this.iPID;
            schema.iPLen = this.iPLen;
            schema.iPOffset = this.iPOffset;
            schema.len = this.len;
            schema.message = this.message;
            schema.messageInfo = this.messageInfo;
            schema.methods = this.methods;
            schema.msgID = this.msgID;
            schema.nATAddtnlRuleNum = this.nATAddtnlRuleNum;
            schema.nATRuleNum = this.nATRuleNum;
            schema.negotiationID = this.negotiationID;
            schema.num = this.num;
            schema.orig = this.orig;
            schema.origFrom = this.origFrom;
            schema.origTo = this.origTo;
            schema.packets = this.packets;
            schema.partner = this.partner;
            schema.peerGateway = this.peerGateway;
            schema.port = this.port;
            schema.product = this.product;
            schema.proto = this.proto;
            schema.reason = this.reason;
            schema.rejectCategory = this.rejectCategory;
            schema.resAction = this.resAction;
            // Copies whatever resource holds, WebAddress.Invalid included, with no check.
            schema.resource = this.resource;
            schema.rPCProg = this.rPCProg;
            schema.rule = this.rule;
            schema.sPort = this.sPort;
            schema.scheme = this.scheme;
            schema.service = this.service;
            schema.spi = this.spi;
            schema.sourceString = this.sourceString;
            schema.sourceAddress = this.sourceAddress;
            schema.srcKeyID = this.srcKeyID;
            schema.srcName = this.srcName;
            schema.startTime = this.startTime;
            schema.sysMsgs = this.sysMsgs;
            schema.tCPPacketOutOfState = this.tCPPacketOutOfState;
            schema.tCPSequenceValidator = this.tCPSequenceValidator;
            schema.tCPFlags = this.tCPFlags;
            schema.tHFlags = this.tHFlags;
            schema.to = this.to;
            schema.type = this.type;
            schema.vPNUser = this.vPNUser;
            schema.xLateDPort = this.xLateDPort;
            schema.translatedDestinationAddress = this.translatedDestinationAddress;
            schema.translatedDestinationString = translatedDestinationString;
            schema.xLateSPort = this.xLateSPort;
            schema.translatedSourceAddress = this.translatedSourceAddress;
            schema.translatedSourceString = this.translatedSourceString;
            schema.iface = this.iface;
            schema.information = this.information;
            schema.sourcePort = this.sourcePort;
            // The client and server members are copied through their properties, mirroring
            // FillEmpty. The setters store the value as given, so this equals a field copy.
            schema.ClientInBytes = this.ClientInBytes;
            schema.ClientInInterface = this.ClientInInterface;
            schema.ClientInPackets = this.ClientInPackets;
            schema.ClientOutBytes = this.ClientOutBytes;
            schema.ClientOutInterface = this.ClientOutInterface;
            schema.ClientOutPackets = this.ClientOutPackets;
            schema.ServerInBytes = this.ServerInBytes;
            schema.ServerInInterface = this.ServerInInterface;
            schema.ServerInPackets = this.ServerInPackets;
            schema.ServerOutBytes = this.ServerOutBytes;
            schema.ServerOutInterface = this.ServerOutInterface;
            schema.ServerOutPackets = this.ServerOutPackets;
            schema.SegmentTime = this.SegmentTime;
            // Reads the private field and writes through the public setter. Both sides touch dN,
            // so the value arrives unchanged.
            schema.DN = this.dN;
            schema.InternalCA = this.internalCA;
            schema.SerialNum = this.serialNum;
            schema.objectt = this.objectt;
            schema.field = this.field;
            schema.previous_Value = this.previous_Value;
            schema.current_Value = this.current_Value;
            schema.dceRPC_Interface = this.dceRPC_Interface;
            schema.dceRPC_Interface_Uuid = this.dceRPC_Interface_Uuid;
            schema.packet_Info = this.packet_Info;
            schema.vpn_Feature_Name = this.vpn_Feature_Name;
            schema.fw_Subproduct = this.fw_Subproduct;
            schema.rule_Uid = this.rule_Uid;
            schema.rule_Name = this.rule_Name;
            schema.condition = this.condition;
            schema.estimation = this.estimation;
            schema.attack_Name = this.attack_Name;
            schema.current_Rule_Number = this.current_Rule_Number;
            schema.supressed_Logs = this.supressed_Logs;
            schema.total_Logs = this.total_Logs;
            schema.service_Id = this.service_Id;
            schema.more_Sources = this.more_Sources;
            schema.reject_Id = this.reject_Id;
            schema.ps = this.ps;
            schema.soap_Method = this.soap_Method;
            schema.device = this.device;
            schema.fileName = this.fileName;
            schema.h323Message = this.h323Message;
            schema.srcPhoneNumber = this.srcPhoneNumber;
            schema.dstPhoneNumber = this.dstPhoneNumber;
            schema.urlFilterPatternDetected = this.urlFilterPatternDetected;
            schema.scanDirection = this.scanDirection;
            schema.dstScheme = this.dstScheme;
            schema.dstVpnUser = this.dstVpnUser;
            schema.dstMethod = this.dstMethod;
            schema.dstPeerGateway = this.dstPeerGateway;
            schema.routeStatus = this.routeStatus;
            schema.dstPartner = this.dstPartner;
            schema.dstCommunity = this.dstCommunity;
            schema.smartDefenseProfile = this.smartDefenseProfile;
            schema.clusterInfo = this.clusterInfo;
            schema.stormAgentName = this.stormAgentName;
            schema.stormAgentAction = this.stormAgentAction;
            schema.rejectReason = this.rejectReason;
            schema.session = this.session;
            schema.l2tp = this.l2tp;
            schema.ppp = this.ppp;
            schema.mac = this.mac;
            schema.om = this.om;
            schema.omMethod = this.omMethod;
            schema.assignedIPAddress = this.assignedIPAddress;
            schema.assignedIPString = this.assignedIPString;
            schema.machine = this.machine;
            schema.log = this.log;
            schema.vpnInternalSourceIPAddress = this.vpnInternalSourceIPAddress;
            schema.vpnInternalSourceIPString = this.vpnInternalSourceIPString;
            schema.oldIPAddress = this.oldIPAddress;
            schema.oldIPString = this.oldIPString;
            schema.oldPort = this.oldPort;
            schema.newIPAddress = this.newIPAddress;
            schema.newIPString = this.newIPString;
            schema.newPort = this.newPort;
            schema.sourceAcc = this.sourceAcc;
            schema.scvUser = this.scvUser;
            schema.scvMessageInfo = this.scvMessageInfo;
            schema.syncInfo = this.syncInfo;
            schema.ipOption = this.ipOption;
            schema.h323IllegalRedirection = this.h323IllegalRedirection;


			// Returned as object to satisfy ICloneable and the base override. Callers cast back to
			// CheckPointFW1Schema to reach its members.
			return schema;
		}

        /// <summary>
        /// Null until FillEmpty or the setter runs. BasicAttribute here and Basic on other members
        /// name the same attribute class, since C# lets the Attribute suffix be left off.
        /// </summary>
        private string action;
		[BasicAttribute]
		[NormalisedAttribute]
		[DisplayName("Action")]
		[ImageName("Action")]
		[Description("The action requested by the data.")]
		public string Action
		{
			get
			{
				return this.action;
			}
			set
			{
				this.action = value;
			}
		}

        /// <summary>
        /// Like most string members, it is marked Ignore. The attributes are only metadata, and
        /// nothing in this class reads them.
        /// </summary>
        private string additionals;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Additionals")]
		[ImageName("Message")]
		[Description("Additional information regarding the transmission")]
		public string Additionals
		{
			get
			{
				return this.additionals;
			}
			set
			{
				this.additionals = value;
			}
		}

        /// <summary>
        /// Holds the agent text exactly as assigned. The setter does no trimming or case change,
        /// and null is accepted.
        /// </summary>
        private string agent;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Agent")]
		[ImageName("Agent")]
		[Description("The user agent of the client.")]
		public string Agent
		{
			get
			{
				return this.agent;
			}
			set
			{
				this.agent = value;
			}
		}

        /// <summary>
        /// One of the members marked Basic without Ignore. Its value is free text, with no fixed
        /// set of values enforced here.
        /// </summary>
        private string alert;
		[Basic]
		[NormalisedAttribute]
		[DisplayName("Alert")]
		[ImageName("IDP")]
		[Description("Any alerts arrising from the the data transmission")]
		public string Alert
		{
			get
			{
				return this.alert;
			}
			set
			{
				this.alert = value;
			}
		}

        /// <summary>
        /// Kept separate from Attack_Name further down. The two strings are never copied into each
        /// other.
        /// </summary>
        private string attack;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Attack")]
		[ImageName("IDP")]
		[Description("What type of attack.")]
		public string Attack
		{
			get
			{
				return this.attack;
			}
			set
			{
				this.attack = value;
			}
		}


        /// <summary>
        /// Null until assigned or reset. FillEmpty turns it into "", not null, so readers must
        /// handle both if FillEmpty was skipped.
        /// </summary>
        private string attackInfo;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Attack Info")]
		[ImageName("Message")]
		[Description("Further information regarding the attack.")]
		public string AttackInfo
		{
			get
			{
				return this.attackInfo;
			}
			set
			{
				this.attackInfo = value;
			}
		}

        /// <summary>
        /// Initialised to 0 at declaration, so it is never null. It carries the Summable and
        /// ByteSize pair, as do IPLen, Len, ClientInBytes, ClientOutBytes, ServerInBytes and
        /// ServerOutBytes.
        /// </summary>
        private long bytes = 0;
		[Basic]
		[Summable]
		[ByteSize]
		public long Bytes
		{
			get
			{
				return this.bytes;
			}
			set
			{
				this.bytes = value;
			}
		}

        /// <summary>
        /// Stored as plain text. Nothing here links it to Category, though both carry the same
        /// ImageName.
        /// </summary>
        private string catServer;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("CatServer")]
		[ImageName("Category")]
		[Description("The cat_server associated with the transmission.")]
		public string CatServer
		{
			get
			{
				return this.catServer;
			}
			set
			{
				this.catServer = value;
			}
		}

        /// <summary>
        /// A single string. Several categories in one record would have to share this one field.
        /// </summary>
        private string category;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Category")]
		[ImageName("Category")]
		[Description("The category of the transmission.")]
		public string Category
		{
			get
			{
				return this.category;
			}
			set
			{
				this.category = value;
			}
		}


        /// <summary>
        /// Independent of the DN member further down. Setting one does not update the other.
        /// </summary>
        private string certificateDN;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Certificate DN")]
		[ImageName("Certificate")]
		[Description("Information that uniquely identifies the owner of a certificate")]
		public string CertificateDN
		{
			get
			{
				return this.certificateDN;
			}
			set
			{
				this.certificateDN = value;
			}
		}

        /// <summary>
        /// Stored as a string, not a number, so leading zeros or non-numeric codes are kept as
        /// given.
        /// </summary>
        private string code;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Code")]
		[ImageName("Rule")]
		[Description("The rule for converting a piece of information.")]
		public string Code
		{
			get
			{
				return this.code;
			}
			set
			{
				this.code = value;
			}
		}

        /// <summary>
        /// Separate from DstCommunity further down. Each is reset and cloned on its own.
        /// </summary>
        private string community;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Community")]
		[ImageName("Management")]
		[Description("What group they belong to.")]
		public string Community
		{
			get
			{
				return this.community;
			}
			set
			{
				this.community = value;
			}
		}

        /// <summary>
        /// cookieI and cookieR are a pair of independent strings. Neither setter touches the other
        /// field.
        /// </summary>
        private string cookieI;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Cookie-I")]
		[ImageName("MIMEObject")]
		[Description("The incoming cookie.")]
		public string CookieI
		{
			get
			{
				return this.cookieI;
			}
			set
			{
				this.cookieI = value;
			}
		}

        /// <summary>
        /// Reset to "" by FillEmpty and copied by Clone together with cookieI.
        /// </summary>
        private string cookieR;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Cookie-R")]
		[ImageName("MIMEObject")]
		[Description("The cookie request.")]
		public string CookieR
		{
			get
			{
				return this.cookieR;
			}
			set
			{
				this.cookieR = value;
			}
		}

        /// <summary>
        /// Free text with no parsing. The value is whatever the setter was given.
        /// </summary>
        private string cpmad;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Cpmad")]
		[ImageName("IDP")]
		[Description("Check Point's Malicious Activity Detection.")]
		public string Cpmad
		{
			get
			{
				return this.cpmad;
			}
			set
			{
				this.cpmad = value;
			}
		}

        /// <summary>
        /// Independent of DceRPC_Interface_Uuid further down. The record can hold two different
        /// values for these two fields.
        /// </summary>
        private string dCERPCInterfaceUID;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("DCE-RPC Interface UID")]
		[ImageName("Id")]
		[Description("The Unique Identifier associated with the Remote Procedure Call of the Distributed Computing Environment.")]
		public string DCERPCInterfaceUID
		{
			get
			{
				return this.dCERPCInterfaceUID;
			}
			set
			{
				this.dCERPCInterfaceUID = value;
			}
		}
		
        /// <summary>
        /// Held as a string rather than a bool, so any text the loader supplies is kept as is and
        /// no parsing happens here.
        /// </summary>
        private string decryptionFailure;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Decryption Failure")]
		[ImageName("Flag")]
		[Description("Whether or not the decryption failed.")]
		public string DecryptionFailure
		{
			get
			{
				return this.decryptionFailure;
			}
			set
			{
				this.decryptionFailure = value;
			}
		}

        /// <summary>
        /// Starts as IPAddress.Any, so Destination can format it even on a record that was never
        /// reset. All raw address-and-string pairs in this class are marked Hidden, while their
        /// merged getters are not.
        /// </summary>
        private IPAddress destinationAddress = IPAddress.Any;
		[Hidden]
		[ImageName("Computer")]
		[Description("The IP address of the destination machine.")]
		public IPAddress DestinationAddress
		{
			get
			{
				return this.destinationAddress;
			}
			set
			{
				this.destinationAddress = value;
			}
		}

        /// <summary>
        /// Starts as "", not null. NormalisedAttribute("Address") here uses the same argument as
        /// SourceString.
        /// </summary>
        private string destinationString = "";
		[Hidden]
		[NormalisedAttribute("Address")]
		[ImageName("Computer")]
		[Description("The destination of the traffic being logged.")]
		public string DestinationString
		{
			get
			{
				return this.destinationString;
			}
			set
			{
				this.destinationString = value;
			}
		}

		/// <summary>
		/// Read-only view that merges the two fields above. It carries Basic, while both raw
		/// members are Hidden.
		/// </summary>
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

        /// <summary>
        /// Paired by name with SrcKeyID. The two strings are stored and reset independently.
        /// </summary>
        private string dstKeyID;
        [Ignore]
        [NormalisedAttribute]
		[DisplayName("Destination Key ID")]
		[ImageName("Key")]
		[Description("The ID Key of the Destination")]
		public string DstKeyID
		{
			get
			{
				return this.dstKeyID;
			}
			set
			{
				this.dstKeyID = value;
			}
		}

        /// <summary>
        /// Text name only. Nothing here resolves it against DestinationAddress or
        /// DestinationString.
        /// </summary>
        private string dstName;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Destination Name")]
		[ImageName("Computer")]
		[Description("The name of the destination.")]
		public string DstName
		{
			get
			{
				return this.dstName;
			}
			set
			{
				this.dstName = value;
			}
		}

        /// <summary>
        /// A long starting at 0 and carrying both Ignore and Basic. It is independent of Elapsed
        /// below, which holds a TimeSpan, so setting one leaves the other unchanged.
        /// </summary>
        private long duringSec = 0;
        [Ignore]
		[Basic]
		[Summable]
		[DisplayName("Duration")]
		public long DuringSec
		{
			get
			{
				return this.duringSec;
			}
			set
			{
				this.duringSec = value;
			}
		}

        /// <summary>
        /// Summable like the byte counters, but typed TimeSpan. It starts at TimeSpan.Zero and is
        /// never null.
        /// </summary>
        private TimeSpan elapsed = TimeSpan.Zero;
		[Ignore]
		[Summable]
		public TimeSpan Elapsed
		{
			get
			{
				return this.elapsed;
			}
			set
			{
				this.elapsed = value;
			}
		}


        /// <summary>
        /// Paired with EncryptionFailure. Neither setter checks or updates the other.
        /// </summary>
        private string encryptionFailReason;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Encryption Fail Reason")]
		[ImageName("Message")]
		[Description("The reason why the encryption failed.")]
		public string EncryptionFailReason
		{
			get
			{
				return this.encryptionFailReason;
			}
			set
			{
				this.encryptionFailReason = value;
			}
		}

        /// <summary>
        /// A string, like DecryptionFailure, so a flag value is kept as text.
        /// </summary>
        private string encryptionFailure;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Encryption Failure")]
		[ImageName("Flag")]
		[Description("Whether or not the encryption failed.")]
		public string EncryptionFailure
		{
			get
			{
				return this.encryptionFailure;
			}
			set
			{
				this.encryptionFailure = value;
			}
		}

        /// <summary>
        /// The display name differs from the property name. Both refer to this one string field.
        /// </summary>
        private string errorNotifications;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Error Information")]
		[ImageName("Message")]
		[Description("Notification of any errors that may have occured.")]
		public string ErrorNotifications
		{
			get
			{
				return this.errorNotifications;
			}
			set
			{
				this.errorNotifications = value;
			}
		}

        /// <summary>
        /// An int starting at 0 with Summable. Values above int.MaxValue cannot be stored here,
        /// unlike the long byte counters.
        /// </summary>
        private int fragmentsDropped = 0;
		[Summable]
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Fragments Dropped")]
		[Description("Any fragments that were dropping in transmission.")]
		public int FragmentsDropped
		{
			get
			{
				return this.fragmentsDropped;
			}
			set
			{
				this.fragmentsDropped = value;
			}
		}

        /// <summary>
        /// Carries both Ignore and Basic. Its counterpart To further down carries only Ignore.
        /// </summary>
        private string from;
		[Ignore]
		[Basic]
		[NormalisedAttribute]
		[DisplayName("Sender")]
		[ImageName("Sender")]
		[Description("From whom the transmission initiated.")]
		public string From
		{
			get
			{
				return this.from;
			}
			set
			{
				this.from = value;
			}
		}


        /// <summary>
        /// Unlike most string members, it has no Ignore flag. It holds the direction text as given.
        /// </summary>
        private string iFDir;
		[NormalisedAttribute]
		[DisplayName("Interface Direction")]
		[ImageName("Direction")]
		[Description("The direction of the interface.")]
		public string IFDir
		{
			get
			{
				return this.iFDir;
			}
			set
			{
				this.iFDir = value;
			}
		}


        /// <summary>
        /// NormalisedAttribute("Interface") here uses the same argument as the four client and
        /// server interface members. The Interface property itself uses the argumentless form.
        /// </summary>
        private string iFName;
		[NormalisedAttribute("Interface")]
		[DisplayName("Interface Name")]
		[ImageName("NetworkCard")]
		[Description("The name of the interface used.")]
		public string IFName
		{
			get
			{
				return this.iFName;
			}
			set
			{
				this.iFName = value;
			}
		}

        /// <summary>
        /// The ICMP text is kept apart from the numeric ICMPCode and ICMPType, and none of the
        /// three is derived from the others.
        /// </summary>
        private string iCMP;
		[Ignore]
		[Basic]
		[NormalisedAttribute]
		[DisplayName("ICMP")]
		[ImageName("ProtocolSite")]
		[Description("Internet Control Message Protocol is an extension to the Internet Protocol. It allows for the generation of error messages, test packets and informational messages related to IP.")]
		public string ICMP
		{
			get
			{
				return this.iCMP;
			}
			set
			{
				this.iCMP = value;
			}
		}

        /// <summary>
        /// An int starting at 0. After FillEmpty, zero also means "not set".
        /// </summary>
        private int iCMPCode = 0;
		[Basic]
		[DisplayName("ICMP Code")]
		[ImageName("StatusCode")]
		[Description("The code associated with the Internet Control Message Protocol.")]
		public int ICMPCode
		{
			get
			{
				return this.iCMPCode;
			}
			set
			{
				this.iCMPCode = value;
			}
		}

        /// <summary>
        /// Zero is both the initial value and ICMP echo reply, so a zero alone does not show
        /// whether the field was filled.
        /// </summary>
        private int iCMPType = 0;
		[Basic]
		[DisplayName("ICMP Type")]
		[ImageName("ProtocolSite")]
		[Description("The type of Internet Control Message Protocol used.")]
		public int ICMPType
		{
			get
			{
				return this.iCMPType;
			}
			set
			{
				this.iCMPType = value;
			}
		}

        /// <summary>
        /// The four IKE strings from here on are independent. Each is reset to "" and cloned
        /// separately.
        /// </summary>
        private string iKEID;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("IKE ID")]
		[ImageName("Id")]
		[Description("Identification of the Internet Key Exchange.")]
		public string IKEID
		{
			get
			{
				return this.iKEID;
			}
			set
			{
				this.iKEID = value;
			}
		}


        /// <summary>
        /// Free-text log line kept unparsed.
        /// </summary>
        private string iKELog;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("IKE Log")]
		[ImageName("Message")]
		[Description("Log generated by the Internet Key Exchange.")]
		public string IKELog
		{
			get
			{
				return this.iKELog;
			}
			set
			{
				this.iKELog = value;
			}
		}


        /// <summary>
        /// Stored as given, with no lookup or validation.
        /// </summary>
        private string iKENotification;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("IKE Notification")]
		[ImageName("Message")]
		[Description("Description of the Internet Key Exchange")]
		public string IKENotification
		{
			get
			{
				return this.iKENotification;
			}
			set
			{
				this.iKENotification = value;
			}
		}

        /// <summary>
        /// Separate from IKEID, IKELog and IKENotification, even though all four share the IKE
        /// prefix.
        /// </summary>
        private string iKE;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("IKE")]
		[ImageName("Key")]
		[Description("Internet Key Exchange.")]
		public string IKE
		{
			get
			{
				return this.iKE;
			}
			set
			{
				this.iKE = value;
			}
		}

        /// <summary>
        /// A single string. A range or list of addresses would be kept as one piece of text.
        /// </summary>
        private string iPPool;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("IP Pool")]
		[ImageName("Id")]
		[Description("The pool of IPs used.")]
		public string IPPool
		{
			get
			{
				return this.iPPool;
			}
			set
			{
				this.iPPool = value;
			}
		}

        /// <summary>
        /// A string, while IPLen and IPOffset next to it are ints.
        /// </summary>
        private string iPID;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("IP ID")]
		[ImageName("Id")]
		[Description("Identification of the IP")]
		public string IPID
		{
			get
			{
				return this.iPID;
			}
			set
			{
				this.iPID = value;
			}
		}

        /// <summary>
        /// An int carrying Summable and ByteSize. Its ceiling is int.MaxValue, lower than the long
        /// byte fields.
        /// </summary>
        private int iPLen = 0;
		[Summable]
		[ByteSize]
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("IP Length")]
		[Description("Length of the IP")]
		public int IPLen
		{
			get
			{
				return this.iPLen;
			}
			set
			{
				this.iPLen = value;
			}
		}

        /// <summary>
        /// An int starting at 0, without Summable. The setter accepts negative values unchanged.
        /// </summary>
        private int iPOffset = 0;
		[Ignore]
		[DisplayName("IP Offset")]
		[Description("Offset used by the IP")]
		public int IPOffset
		{
			get
			{
				return this.iPOffset;
			}
			set
			{
				this.iPOffset = value;
			}
		}

        /// <summary>
        /// A long starting at 0 and marked Basic. It is independent of Bytes and IPLen, and no
        /// member keeps the three in step.
        /// </summary>
        private long len = 0;
		[Summable]
		[ByteSize]
		[Basic]
		[DisplayName("Length")]
		[Description("The size of the transmission.")]
		public long Len
		{
			get
			{
				return this.len;
			}
			set
			{
				this.len = value;
			}
		}


        /// <summary>
        /// Held as given. MessageInfo below is a separate field.
        /// </summary>
        private string message;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Message")]
		[ImageName("Message")]
		[Description("The message transmitted.")]
		public string Message
		{
			get
			{
				return this.message;
			}
			set
			{
				this.message = value;
			}
		}

        /// <summary>
        /// Independent of Message; setting one leaves the other untouched.
        /// </summary>
        private string messageInfo;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Message Info")]
		[ImageName("Message")]
		[Description("Information regarding the message.")]
		public string MessageInfo
		{
			get
			{
				return this.messageInfo;
			}
			set
			{
				this.messageInfo = value;
			}
		}

        /// <summary>
        /// The display name is the singular "Method", while the property is Methods; both refer to
        /// this field.
        /// </summary>
        private string methods;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Method")]
		[ImageName("HTTPMethod")]
		[Description("The method applied to the data.")]
		public string Methods
		{
			get
			{
				return this.methods;
			}
			set
			{
				this.methods = value;
			}
		}

        /// <summary>
        /// A string, so non-numeric identifiers are kept as is.
        /// </summary>
        private string msgID;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Message ID")]
		[ImageName("Id")]
		[Description("ID of the message")]
		public string MsgID
		{
			get
			{
				return this.msgID;
			}
			set
			{
				this.msgID = value;
			}
		}

        /// <summary>
        /// An int starting at 0, so 0 also stands for "no additional rule".
        /// </summary>
        private int nATAddtnlRuleNum = 0;
		[Ignore]
		[DisplayName("NAT Addtional Rule Number")]
		[ImageName("Rule")]
		[Description("Any additional NAT rules that may apply.")]
		public int NATAddtnlRuleNum
		{
			get
			{
				return this.nATAddtnlRuleNum;
			}
			set
			{
				this.nATAddtnlRuleNum = value;
			}
		}

        /// <summary>
        /// Kept separately from the string Rule and Rule_Name members. Nothing copies between them.
        /// </summary>
        private int nATRuleNum = 0;
		[Ignore]
		[DisplayName("NAT Rule Number")]
		[ImageName("Rule")]
		[Description("The NAT Rule that applied to the data.")]
		public int NATRuleNum
		{
			get
			{
				return this.nATRuleNum;
			}
			set
			{
				this.nATRuleNum = value;
			}
		}

        /// <summary>
        /// A string reset to "" by FillEmpty.
        /// </summary>
        private string negotiationID;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Negotiation ID")]
		[ImageName("Id")]
		[Description("Negotiation ID")]
		public string NegotiationID
		{
			get
			{
				return this.negotiationID;
			}
			set
			{
				this.negotiationID = value;
			}
		}
		
        /// <summary>
        /// The only member with the Message attribute. It is an int starting at 0, and the setter
        /// does no uniqueness check, so duplicate values are possible.
        /// </summary>
        private int num = 0;
		[Message]
		[DisplayName("ID")]
		[ImageName("Id")]
		[Description("Unique identification number for each hit that the log file generates.")]
		public int Num
		{
			get
			{
				return this.num;
			}
			set
			{
				this.num = value;
			}
		}

        /// <summary>
        /// Marked Basic without Ignore, while OrigFrom and OrigTo are marked Ignore.
        /// </summary>
        private string orig;
		[Basic]
		[NormalisedAttribute]
		[DisplayName("Originator")]
		[ImageName("Computer")]
		[Description("The originator of the transmitted data.")]
		public string Orig
		{
			get
			{
				return this.orig;
			}
			set
			{
				this.orig = value;
			}
		}


        /// <summary>
        /// Independent of Orig and OrigTo. Each of the three is set and reset on its own.
        /// </summary>
        private string origFrom;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Originating Sender")]
		[ImageName("Computer")]
		[Description("The originator of the transmitted data.")]
		public string OrigFrom
		{
			get
			{
				return this.origFrom;
			}
			set
			{
				this.origFrom = value;
			}
		}


        /// <summary>
        /// Text only. Nothing here relates it to To or DestinationString.
        /// </summary>
        private string origTo;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Originating Receiver")]
		[ImageName("Computer")]
		[Description("The originator receiver of the transmitted data.")]
		public string OrigTo
		{
			get
			{
				return this.origTo;
			}
			set
			{
				this.origTo = value;
			}
		}


        /// <summary>
        /// An int starting at 0, while the client and server packet counters are longs, so this one
        /// overflows sooner.
        /// </summary>
        private int packets = 0;
		[Summable]
		[Ignore]
		[DisplayName("Packets")]
		[Description("A piece of a message transmitted over a packet-switching network.")]
		public int Packets
		{
			get
			{
				return this.packets;
			}
			set
			{
				this.packets = value;
			}
		}


        /// <summary>
        /// Carries only Ignore, NormalisedAttribute and DisplayName, with no ImageName or
        /// Description.
        /// </summary>
        private string partner;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Partner")]
		public string Partner
		{
			get
			{
				return this.partner;
			}
			set
			{
				this.partner = value;
			}
		}

        /// <summary>
        /// Independent of DstPeerGateway further down.
        /// </summary>
        private string peerGateway;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Peer Gateway")]
		[ImageName("Server")]
		[Description("Peer Gateway identifies a security gateway with which an IKE Service negotiates.")]
		public string PeerGateway
		{
			get
			{
				return this.peerGateway;
			}
			set
			{
				this.peerGateway = value;
			}
		}

        /// <summary>
        /// A string, so port names or ranges are kept as text. OldPort and NewPort are ints.
        /// </summary>
        private string port;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Port")]
		[ImageName("Port")]
		[Description("A system or network access point for data entry or exit.")]
		public string Port
		{
			get
			{
				return this.port;
			}
			set
			{
				this.port = value;
			}
		}

        /// <summary>
        /// A plain string, kept apart from Fw_Subproduct.
        /// </summary>
        private string product;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Product")]
		[ImageName("Application")]
		[Description("The product responsible for the request")]
		public string Product
		{
			get
			{
				return this.product;
			}
			set
			{
				this.product = value;
			}
		}

        /// <summary>
        /// Marked Basic. Free text with no mapping to protocol numbers here.
        /// </summary>
        private string proto;
		[Basic]
		[NormalisedAttribute]
		[DisplayName("Protocol")]
		[ImageName("Protocol")]
		[Description("Protocol used by the request.")]
		public string Proto
		{
			get
			{
				return this.proto;
			}
			set
			{
				this.proto = value;
			}
		}

        /// <summary>
        /// Kept apart from RejectReason further down. Both are strings set independently.
        /// </summary>
        private string reason;
		[Basic]
		[NormalisedAttribute]
		[DisplayName("Reason")]
		[ImageName("Message")]
		[Description("An explanation of the cause of some phenomenon.")]
		public string Reason
		{
			get
			{
				return this.reason;
			}
			set
			{
				this.reason = value;
			}
		}

        /// <summary>
        /// A string, so it holds whatever category text was assigned.
        /// </summary>
        private string rejectCategory;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Reject Category")]
		[ImageName("Category")]
		[Description("Which category the request fell under to be denied by.")]
		public string RejectCategory
		{
			get
			{
				return this.rejectCategory;
			}
			set
			{
				this.rejectCategory = value;
			}
		}

        /// <summary>
        /// Independent of Action. The two strings are never synchronised.
        /// </summary>
        private string resAction;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Response Action")]
		[ImageName("Action")]
		[Description("The action that occured in response to the request.")]
		public string ResAction
		{
			get
			{
				return this.resAction;
			}
			set
			{
				this.resAction = value;
			}
		}

        /// <summary>
        /// The only WebAddress member, and it has no initializer. FillEmpty sets it to
        /// WebAddress.Invalid.
        /// </summary>
        private WebAddress resource;
		[Basic]
		[NormalisedAttribute]
		[DisplayName("Site")]
		[ImageName("Site")]
		[Description("The resource requested by the user.")]
		public WebAddress Resource
		{
			get
			{
				return this.resource;
			}
			set
			{
				this.resource = value;
			}
		}

        /// <summary>
        /// Held as the assigned text, with no port lookup performed.
        /// </summary>
        private string rPCProg;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("RPC Program")]
		[ImageName("Application")]
		[Description("The Remote Procedure Call program listening on that port.")]
		public string RPCProg
		{
			get
			{
				return this.rPCProg;
			}
			set
			{
				this.rPCProg = value;
			}
		}
		
        /// <summary>
        /// A string marked Basic. NATRuleNum is an int and Current_Rule_Number is another string,
        /// so the record can carry rule identifiers in several forms.
        /// </summary>
        private string rule;
		[Basic]
		[NormalisedAttribute]
		[DisplayName("Rule")]
		[ImageName("Rule")]
		[Description("The rule that was triggered.")]
		public string Rule
		{
			get
			{
				return this.rule;
			}
			set
			{
				this.rule = value;
			}
		}

        /// <summary>
        /// A string port, separate from SourcePort further down.
        /// </summary>
        private string sPort;
		[NormalisedAttribute]
		[DisplayName("Service Port")]
		[ImageName("Port")]
		[Description("The service port responsible for initialising the request.")]
		public string SPort
		{
			get
			{
				return this.sPort;
			}
			set
			{
				this.sPort = value;
			}
		}

        /// <summary>
        /// Independent of DstScheme further down.
        /// </summary>
        private string scheme;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Scheme")]
		[ImageName("Policy")]
		[Description("The the scheme that the hit data was associated with.")]
		public string Scheme
		{
			get
			{
				return this.scheme;
			}
			set
			{
				this.scheme = value;
			}
		}

        /// <summary>
        /// No Ignore flag. Separate from Service_Id further down.
        /// </summary>
        private string service;
		[NormalisedAttribute]
		[DisplayName("Service")]
		[ImageName("ProtocolSite")]
		[Description("The protocol service used by the device that generated the traffic message. Common services for traffic messages include ICMP, TCP, and UDP.")]
		public string Service
		{
			get
			{
				return this.service;
			}
			set
			{
				this.service = value;
			}
		}

        /// <summary>
        /// A string reset to "" and cloned like the others.
        /// </summary>
        private string spi;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Service Provider Interface")]
		[ImageName("NetworkCard")]
		[Description("The Service Provider Interface involved with the request.")]
		public string Spi
		{
			get
			{
				return this.spi;
			}
			set
			{
				this.spi = value;
			}
		}


        /// <summary>
        /// Declared above its backing field at the end of this group. C# does not depend on member
        /// order, so this works the same as the destination pair.
        /// </summary>
        [Hidden]
		[ImageName("Computer")]
		public IPAddress SourceAddress
		{
			get
			{
				return this.sourceAddress;
			}
			set
			{
				this.sourceAddress = value;
			}
		}

        /// <summary>
        /// Shares NormalisedAttribute("Address") with DestinationString. It starts as "" from the
        /// field initializer.
        /// </summary>
        [Hidden]
		[NormalisedAttribute("Address")]
		[ImageName("Computer")]
		public string SourceString
		{
			get
			{
				return this.sourceString;
			}
			set
			{
				this.sourceString = value;
			}
		}

        /// <summary>
        /// Both source fields carry initializers, so Source has values to use even on a record that
        /// was never reset.
        /// </summary>
        private IPAddress sourceAddress = IPAddress.Any;
        private string sourceString = "";
		[Basic]
		[ImageName("Computer")]
		[Description("The source of the transfer/request.")]
		public string Source
		{
			get
			{
				if (this.sourceString != "" && sourceString != null)
					return this.sourceString;
				else
					return this.sourceAddress.ToString();
			}
		}



        /// <summary>
        /// Paired by name with DstKeyID and stored independently.
        /// </summary>
        private string srcKeyID;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Source Key ID")]
		[ImageName("Key")]
		[Description("Identification key of the source.")]
		public string SrcKeyID
		{
			get
			{
				return this.srcKeyID;
			}
			set
			{
				this.srcKeyID = value;
			}
		}

        /// <summary>
        /// Name text only, not derived from SourceAddress.
        /// </summary>
        private string srcName;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Source Name")]
		[ImageName("Computer")]
		[Description("The source name")]
		public string SrcName
		{
			get
			{
				return this.srcName;
			}
			set
			{
				this.srcName = value;
			}
		}

        /// <summary>
        /// A string, unlike DateTime and SegmentTime. No parsing or time zone handling happens
        /// here.
        /// </summary>
        private string startTime;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Start Time")]
		[ImageName("Hour")]
		[Description("The time when the request was first processed.")]
		public string StartTime
		{
			get
			{
				return this.startTime;
			}
			set
			{
				this.startTime = value;
			}
		}

        /// <summary>
        /// Has no Ignore flag. Holds the system text as given.
        /// </summary>
        private string sysMsgs;
		[NormalisedAttribute]
		[DisplayName("System Message")]
		[ImageName("Message")]
		[Description("Any important information the system is feeding back into the logging device.")]
		public string SysMsgs
		{
			get
			{
				return this.sysMsgs;
			}
			set
			{
				this.sysMsgs = value;
			}
		}

        /// <summary>
        /// The three TCP strings from here are independent of each other and of THFlags.
        /// </summary>
        private string tCPPacketOutOfState;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("TCP Packet Out Of State")]
		[ImageName("Message")]
		[Description("Any information as to why the TCP Pack was out of its intended state.")]
		public string TCPPacketOutOfState
		{
			get
			{
				return this.tCPPacketOutOfState;
			}
			set
			{
				this.tCPPacketOutOfState = value;
			}
		}

        /// <summary>
        /// Free text, reset to "" and cloned.
        /// </summary>
        private string tCPSequenceValidator;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("TCP Sequence Validator")]
		[ImageName("Message")]
		[Description("Any information as to why the TCP Sequence Validator failed.")]
		public string TCPSequenceValidator
		{
			get
			{
				return this.tCPSequenceValidator;
			}
			set
			{
				this.tCPSequenceValidator = value;
			}
		}

        /// <summary>
        /// A string, so flag letters or names are kept as given. THFlags holds a separate int.
        /// </summary>
        private string tCPFlags;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("TCP Flags")]
		[ImageName("Flag")]
		[Description("Transmission Control Protocol header flags.")]
		public string TCPFlags
		{
			get
			{
				return this.tCPFlags;
			}
			set
			{
				this.tCPFlags = value;
			}
		}

        /// <summary>
        /// An int starting at 0. It is never decoded into TCPFlags or the other way round.
        /// </summary>
        private int tHFlags = 0;
		[Ignore]
		[DisplayName("TH Flags")]
		[ImageName("Flag")]
		[Description("Transport header flags.")]
		public int THFlags
		{
			get
			{
				return this.tHFlags;
			}
			set
			{
				this.tHFlags = value;
			}
		}

        /// <summary>
        /// Carries only Ignore, unlike From, which also carries Basic.
        /// </summary>
        private string to;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("Recipient")]
		[ImageName("Recipient")]
		[Description("Whom it was targetted at.")]
		public string To
		{
			get
			{
				return this.to;
			}
			set
			{
				this.to = value;
			}
		}

        /// <summary>
        /// Marked Basic. A free-text value with no fixed set enforced here.
        /// </summary>
        private string type;
		[Basic]
		[NormalisedAttribute]
		[DisplayName("Type")]
		[ImageName("Event")]
		[Description("The type of request.")]
		public string Type
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
			}
		}

        /// <summary>
        /// Separate from DstVpnUser and SCVUser further down.
        /// </summary>
        private string vPNUser;
		[Ignore]
		[NormalisedAttribute]
		[DisplayName("VPN User")]
		[ImageName("User")]
		[Description("The VPN User according to the log file.")]
		public string VPNUser
		{
			get
			{
				return this.vPNUser;
			}
			set
			{
				this.vPNUser = value;
			}
		}


        /// <summary>
        /// A string port, while the address it goes with is split across two members below.
        /// </summary>
        private string xLateDPort;
		[NormalisedAttribute]
		[DisplayName("Translated Destination Port")]
		[ImageName("Port")]
		[Description("The translated destination port according to the log file.")]
		public string XLateDPort
		{
			get
			{
				return this.xLateDPort;
			}
			set
			{
				this.xLateDPort = value;
			}
		}



        /// <summary>
        /// Starts as IPAddress.Any, so TranslatedDestination always has an object to format.
        /// </summary>
        private IPAddress translatedDestinationAddress = IPAddress.Any;
		[Hidden]
		public IPAddress TranslatedDestinationAddress
		{
			get
			{
				return this.translatedDestinationAddress;
			}
			set
			{
				this.translatedDestinationAddress = value;
			}
		}

        /// <summary>
        /// Its NormalisedAttribute has no argument, while DestinationString uses "Address".
        /// </summary>
        private string translatedDestinationString = "";
		[NormalisedAttribute]
		[Hidden]
		public string TranslatedDestinationString
		{
			get
			{
				return this.translatedDestinationString;
			}
			set
			{
				this.translatedDestinationString = value;
			}
		}

		/// <summary>
		/// Merged view with the same rule as Destination. It carries neither Basic nor Hidden.
		/// </summary>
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

        /// <summary>
        /// A string port, independent of SourcePort and SPort.
        /// </summary>
        private string xLateSPort;
		[NormalisedAttribute]
		[DisplayName("Translated Source Port")]
		[ImageName("Port")]
		[Description("The translated source port according to the log file.")]
		public string XLateSPort
		{
			get
			{
				return this.xLateSPort;
			}
			set
			{
				this.xLateSPort = value;
			}
		}



        /// <summary>
        /// Starts as IPAddress.Any, like the other translated address.
        /// </summary>
        private IPAddress translatedSourceAddress = IPAddress.Any;
		[Hidden]
		public IPAddress TranslatedSourceAddress
		{
			get
			{
				return this.translatedSourceAddress;
			}
			set
			{
				this.translatedSourceAddress = value;
			}
		}

        /// <summary>
        /// Starts as "" and is marked Hidden, with no NormalisedAttribute.
        /// </summary>
        private string translatedSourceString = "";
		[Hidden]
		public string TranslatedSourceString
		{
			get
			{
				return this.translatedSourceString;
			}
			set
			{
				this.translatedSourceString = value;
			}
		}

		/// <summary>
		/// Same merge rule as TranslatedDestination, reading the source pair.
		/// </summary>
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



        /// <summary>
        /// Exposed as Interface. Its NormalisedAttribute has no argument, while IFName and the
        /// client and server interfaces use "Interface".
        /// </summary>
        private string iface;
		[NormalisedAttribute]
		[DisplayName("Interface")]
		[ImageName("NetworkCard")]
		[Description("The interface used by the data")]
		public string Interface
		{
			get
			{
				return this.iface;
			}
			set
			{
				this.iface = value;
			}
		}


        /// <summary>
        /// Free text with no Ignore flag.
        /// </summary>
        private string information;
		[NormalisedAttribute]
		[DisplayName("Information")]
		[ImageName("Message")]
		[Description("Any information recorded that may be useful to the administrator")]
		public string Information
		{
			get
			{
				return this.information;
			}
			set
			{
				this.information = value;
			}
		}


        /// <summary>
        /// A string, kept apart from SPort and XLateSPort.
        /// </summary>
        private string sourcePort;
		[NormalisedAttribute]
		[DisplayName("Source Port")]
		[ImageName("Port")]
		[Description("The port of the source")]
		public string SourcePort
		{
			get
			{
				return this.sourcePort;
			}
			set
			{
				this.sourcePort = value;
			}
		}



        /// <summary>
        /// A long starting at 0. Ignore() with parentheses names the same attribute as Ignore
        /// without them. It is marked Basic, as is ClientOutBytes, while the server byte counters
        /// are not.
        /// </summary>
        private long clientInBytes = 0;
		[Ignore()]
		[Summable]
		[Basic]
		[ByteSize]
		[DisplayName("Client Bytes Inbound")]
		public long ClientInBytes
		{
			get
			{
				return this.clientInBytes;
			}
			set
			{
				this.clientInBytes = value;
			}
		}

        /// <summary>
        /// Shares NormalisedAttribute("Interface") with IFName and the other three interface
        /// members.
        /// </summary>
        private string clientInInterface;
		[Ignore()]
		[NormalisedAttribute("Interface")]
		[ImageName("NetworkCard")]
		[DisplayName("Client Interface Inbound")]
		public string ClientInInterface
		{
			get
			{
				return this.clientInInterface;
			}
			set
			{
				this.clientInInterface = value;
			}
		}

        /// <summary>
        /// A long starting at 0, so it holds counts past int.MaxValue, unlike Packets.
        /// </summary>
        private long clientInPackets = 0;
		[Ignore()]
		[Summable]
		[DisplayName("Client Packets Inbound")]
		public long ClientInPackets
		{
			get
			{
				return this.clientInPackets;
			}
			set
			{
				this.clientInPackets = value;
			}
		}

        /// <summary>
        /// Mirrors ClientInBytes, including Basic. The two are set independently, and no total is
        /// kept.
        /// </summary>
        private long clientOutBytes = 0;
        [Ignore()]
        [Summable]
        [ByteSize]
        [Basic]
		[DisplayName("Client Bytes Outbound")]
		public long ClientOutBytes
		{
			get
			{
				return this.clientOutBytes;
			}
			set
			{
				this.clientOutBytes = value;
			}
		}

        /// <summary>
        /// Independent of ClientInInterface. Inbound and outbound interfaces may differ.
        /// </summary>
        private string clientOutInterface;
        [Ignore()]
        [NormalisedAttribute("Interface")]
        [ImageName("NetworkCard")]
		[DisplayName("Client Interface Outbound")]
		public string ClientOutInterface
		{
			get
			{
				return this.clientOutInterface;
			}
			set
			{
				this.clientOutInterface = value;
			}
		}

        /// <summary>
        /// A long with Summable. Nothing adds it to Packets.
        /// </summary>
        private long clientOutPackets = 0;
        [Ignore()]
        [Summable]
        [DisplayName("Client Packets Outbound")]
        public long ClientOutPackets
		{
			get
			{
				return this.clientOutPackets;
			}
			set
			{
				this.clientOutPackets = value;
			}
		}

        /// <summary>
        /// Same type and flags as the client byte counters, except that it lacks Basic.
        /// </summary>
        private long serverInBytes = 0;
        [Ignore()]
        [Summable]
        [ByteSize]
		[DisplayName("Server Bytes Inbound")]
		public long ServerInBytes
		{
			get
			{
				return this.serverInBytes;
			}
			set
			{
				this.serverInBytes = value;
			}
		}

        /// <summary>
        /// Same NormalisedAttribute("Interface") argument as the client interfaces.
        /// </summary>
        private string serverInInterface;
        [Ignore()]
        [NormalisedAttribute("Interface")]
        [ImageName("NetworkCard")]
        [DisplayName("Server Interface Inbound")]
        public string ServerInInterface
		{
			get
			{
				return this.serverInInterface;
			}
			set
			{
				this.serverInInterface = value;
			}
		}

        /// <summary>
        /// A long starting at 0, independent of ClientInPackets.
        /// </summary>
        private long serverInPackets = 0;
        [Ignore()]
        [Summable]
        [DisplayName("Server Packets Inbound")]
        public long ServerInPackets
		{
			get
			{
				return this.serverInPackets;
			}
			set
			{
				this.serverInPackets = value;
			}
		}

        /// <summary>
        /// A long with Summable and ByteSize, set on its own.
        /// </summary>
        private long serverOutBytes = 0;
        [Ignore()]
        [Summable]
        [ByteSize]
        [DisplayName("Server Bytes Outbound")]
        public long ServerOutBytes
		{
			get
			{
				return this.serverOutBytes;
			}
			set
			{
				this.serverOutBytes = value;
			}
		}

        /// <summary>
        /// Interface text for the outbound server side.
        /// </summary>
        private string serverOutInterface;
        [Ignore()]
        [NormalisedAttribute("Interface")]
        [ImageName("NetworkCard")]
        [DisplayName("Server Interface Outbound")]
        public string ServerOutInterface
		{
			get
			{
				return this.serverOutInterface;
			}
			set
			{
				this.serverOutInterface = value;
			}
		}

        /// <summary>
        /// The last of the twelve client and server members that FillEmpty and Clone handle through
        /// properties.
        /// </summary>
        private long serverOutPackets = 0;
        [Ignore()]
        [Summable]
        [DisplayName("Server Packets Outbound")]
        public long ServerOutPackets
		{
			get
			{
				return this.serverOutPackets;
			}
			set
			{
				this.serverOutPackets = value;
			}
		}

        /// <summary>
        /// Initialised to DateTime.MinValue. As a struct it is never null, and FillEmpty restores
        /// the same value.
        /// </summary>
        private DateTime segmentTime = DateTime.MinValue;
        [Ignore()]
        [ImageName("Hour")]
        [DisplayName("Segment Time")]
        public DateTime SegmentTime
		{
			get
			{
				return this.segmentTime;
			}
			set
			{
				this.segmentTime = value;
			}
		}


		/// <summary>
		/// No NormalisedAttribute, unlike most string members. Null until FillEmpty or the setter
		/// runs.
		/// </summary>
		private string dN;
		[Ignore()]
		[ImageName("Id")]
		[DisplayName("Distinguished Name")]
		[Description("The distinguished name used.")]
		public string DN
		{
			get
			{
				return this.dN;
			}
			set
			{
				this.dN = value;
			}
		}

		/// <summary>
		/// Like DN, it has no NormalisedAttribute and starts null.
		/// </summary>
		private string internalCA;
		[Ignore()]
		[ImageName("Management")]
		[DisplayName("Interface Certificate Authority")]
		[Description("The authority that issues the certificate for use of the interface.")]
		public string InternalCA
		{
			get
			{
				return this.internalCA;
			}
			set
			{
				this.internalCA = value;
			}
		}

		/// <summary>
		/// A string, so serials with letters or leading zeros are kept as given.
		/// </summary>
		private string serialNum;
		[Ignore()]
		[ImageName("Version")]
		[DisplayName("Serial Number")]
		[Description("The serial number of the used product.")]
		public string SerialNum
		{
			get
			{
				return this.serialNum;
			}
			set
			{
				this.serialNum = value;
			}
		}

        /// <summary>
        /// Null until set. FillEmpty and Clone address it through the field name objectt.
        /// </summary>
        private string objectt;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Message")]
        [DisplayName("Object")]
        [Description("Information about the object")]
        public string Objectt
        {
            get
            {
                return this.objectt;
            }
            set
            {
                this.objectt = value;
            }
        }

        /// <summary>
        /// Plain text reset to "" and copied by Clone.
        /// </summary>
        private string field;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Message")]
        [DisplayName("Field")]
        [Description("Information about the field")]
        public string Field
        {
            get
            {
                return this.field;
            }
            set
            {
                this.field = value;
            }
        }

        /// <summary>
        /// Stored apart from Current_Value. Nothing compares the two or derives a change from them.
        /// </summary>
        private string previous_Value;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Version")]
        [DisplayName("Previous Value")]
        [Description("Previous value information.")]
        public string Previous_Value
        {
            get
            {
                return this.previous_Value;
            }
            set
            {
                this.previous_Value = value;
            }
        }

        /// <summary>
        /// Independent of Previous_Value.
        /// </summary>
        private string current_Value;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Version")]
        [DisplayName("Current Value")]
        [Description("Current value information.")]
        public string Current_Value
        {
            get
            {
                return this.current_Value;
            }
            set
            {
                this.current_Value = value;
            }
        }

        /// <summary>
        /// Separate from DCERPCInterfaceUID and DceRPC_Interface_Uuid.
        /// </summary>
        private string dceRPC_Interface;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("NetworkCard")]
        [DisplayName("DCE RPC Interface")]
        [Description("The DCE RPC Interface used.")]
        public string DceRPC_Interface
        {
            get
            {
                return this.dceRPC_Interface;
            }
            set
            {
                this.dceRPC_Interface = value;
            }
        }

        /// <summary>
        /// A second identifier field next to DCERPCInterfaceUID. The two are never synchronised.
        /// </summary>
        private string dceRPC_Interface_Uuid;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("NetworkCard")]
        [DisplayName("DCE RPC Interface Uuid")]
        [Description("Unique identifier of the DCE RPC Interface.")]
        public string DceRPC_Interface_Uuid
        {
            get
            {
                return this.dceRPC_Interface_Uuid;
            }
            set
            {
                this.dceRPC_Interface_Uuid = value;
            }
        }

        /// <summary>
        /// Free text for the packet, not parsed here.
        /// </summary>
        private string packet_Info;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Message")]
        [DisplayName("Packet Info")]
        [Description("Information about the data packet")]
        public string Packet_Info
        {
            get
            {
                return this.packet_Info;
            }
            set
            {
                this.packet_Info = value;
            }
        }

        /// <summary>
        /// A single string reset to "".
        /// </summary>
        private string vpn_Feature_Name;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Network")]
        [DisplayName("VPN Feature Name")]
        [Description("The name of the vpn")]
        public string Vpn_Feature_Name
        {
            get
            {
                return this.vpn_Feature_Name;
            }
            set
            {
                this.vpn_Feature_Name = value;
            }
        }

        /// <summary>
        /// Separate from Product.
        /// </summary>
        private string fw_Subproduct;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Application")]
        [DisplayName("FW Subproduct")]
        [Description("Firewall sub product information")]
        public string Fw_Subproduct
        {
            get
            {
                return this.fw_Subproduct;
            }
            set
            {
                this.fw_Subproduct = value;
            }
        }

        /// <summary>
        /// A string identifier, independent of Rule and Rule_Name.
        /// </summary>
        private string rule_Uid;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Id")]
        [DisplayName("Rule Uid")]
        [Description("The identifer of the rule applied to the hit")]
        public string Rule_Uid
        {
            get
            {
                return this.rule_Uid;
            }
            set
            {
                this.rule_Uid = value;
            }
        }

        /// <summary>
        /// A string that may differ from Rule. Both are kept as assigned.
        /// </summary>
        private string rule_Name;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Rule")]
        [DisplayName("Rule Name")]
        [Description("The rule applied to the hit.")]
        public string Rule_Name
        {
            get
            {
                return this.rule_Name;
            }
            set
            {
                this.rule_Name = value;
            }
        }

        /// <summary>
        /// Plain text, null until set.
        /// </summary>
        private string condition;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Message")]
        [DisplayName("Condition")]
        [Description("Information about the condition of the hit.")]
        public string Condition
        {
            get
            {
                return this.condition;
            }
            set
            {
                this.condition = value;
            }
        }

        /// <summary>
        /// A string, so it is not usable as a number without parsing elsewhere.
        /// </summary>
        private string estimation;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Message")]
        [DisplayName("Estimation")]
        [Description("Estimation information")]
        public string Estimation
        {
            get
            {
                return this.estimation;
            }
            set
            {
                this.estimation = value;
            }
        }

        /// <summary>
        /// Separate from Attack. Both strings can hold different values.
        /// </summary>
        private string attack_Name;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("IDP")]
        [DisplayName("Attack Name")]
        [Description("The name of the type of attack.")]
        public string Attack_Name
        {
            get
            {
                return this.attack_Name;
            }
            set
            {
                this.attack_Name = value;
            }
        }

        /// <summary>
        /// A string, while NATRuleNum is an int, so the two rule numbers use different types.
        /// </summary>
        private string current_Rule_Number;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Rule")]
        [DisplayName("Current Rule Number")]
        [Description("Information about what rule was applied to the hit.")]
        public string Current_Rule_Number
        {
            get
            {
                return this.current_Rule_Number;
            }
            set
            {
                this.current_Rule_Number = value;
            }
        }

        /// <summary>
        /// A string rather than a count, so no arithmetic is done with Total_Logs.
        /// </summary>
        private string supressed_Logs;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Message")]
        [DisplayName("Supressed Logs")]
        [Description("Information about the blocked hits in the log.")]
        public string Supressed_Logs
        {
            get
            {
                return this.supressed_Logs;
            }
            set
            {
                this.supressed_Logs = value;
            }
        }

        /// <summary>
        /// Also a string, with no relation to Supressed_Logs enforced.
        /// </summary>
        private string total_Logs;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Message")]
        [DisplayName("Total Logs")]
        [Description("Information about the hits in the log.")]
        public string Total_Logs
        {
            get
            {
                return this.total_Logs;
            }
            set
            {
                this.total_Logs = value;
            }
        }

        /// <summary>
        /// Independent of Service.
        /// </summary>
        private string service_Id;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Id")]
        [DisplayName("Service ID")]
        [Description("The unique identifer of the service used.")]
        public string Service_Id
        {
            get
            {
                return this.service_Id;
            }
            set
            {
                this.service_Id = value;
            }
        }

        /// <summary>
        /// Text holding extra sources, separate from Source and SourceString.
        /// </summary>
        private string more_Sources;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Computer")]
        [DisplayName("More Sources")]
        [Description("More hit sources information")]
        public string More_Sources
        {
            get
            {
                return this.more_Sources;
            }
            set
            {
                this.more_Sources = value;
            }
        }

        /// <summary>
        /// A string identifier, separate from RejectCategory and RejectReason.
        /// </summary>
        private string reject_Id;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Id")]
        [DisplayName("Reject ID")]
        [Description("Information about the rejected ID")]
        public string Reject_Id
        {
            get
            {
                return this.reject_Id;
            }
            set
            {
                this.reject_Id = value;
            }
        }

        /// <summary>
        /// A string field reset to "" by FillEmpty and copied by Clone.
        /// </summary>
        private string ps;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Message")]
        [DisplayName("PS")]
        [Description("PS Information")]
        public string Ps
        {
            get
            {
                return this.ps;
            }
            set
            {
                this.ps = value;
            }
        }

        /// <summary>
        /// Separate from Methods and DstMethod.
        /// </summary>
        private string soap_Method;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("HTTPMethod")]
        [DisplayName("Soap Method")]
        [Description("The soap transfer method used.")]
        public string Soap_Method
        {
            get
            {
                return this.soap_Method;
            }
            set
            {
                this.soap_Method = value;
            }
        }

        /// <summary>
        /// Free text, null until set.
        /// </summary>
        private string device;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Device")]
        [DisplayName("Device")]
        [Description("The device used in this hit.")]
        public string Device
        {
            get
            {
                return this.device;
            }
            set
            {
                this.device = value;
            }
        }

        /// <summary>
        /// A single file name string. The value is not checked against the file system.
        /// </summary>
        private string fileName;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("File")]
        [DisplayName("File")]
        [Description("The name of the file involved in the hit.")]
        public string FileName
        {
            get
            {
                return this.fileName;
            }
            set
            {
                this.fileName = value;
            }
        }

        /// <summary>
        /// Separate from H323IllegalRedirection at the end of the class.
        /// </summary>
        private string h323Message;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Message")]
        [DisplayName("H.323 Message")]
        [Description("Information about the H323 event")]
        public string H323Message
        {
            get
            {
                return this.h323Message;
            }
            set
            {
                this.h323Message = value;
            }
        }

        /// <summary>
        /// A string, so a leading plus sign or leading zeros stay intact.
        /// </summary>
        private string srcPhoneNumber;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("PhoneCaller")]
        [DisplayName("Source Phone Number")]
        [Description("The phone number of the caller.")]
        public string SrcPhoneNumber
        {
            get
            {
                return this.srcPhoneNumber;
            }
            set
            {
                this.srcPhoneNumber = value;
            }
        }

        /// <summary>
        /// Same handling as SrcPhoneNumber. The two numbers are never compared here.
        /// </summary>
        private string dstPhoneNumber;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("PhoneCalled")]
        [DisplayName("Destination Phone Number")]
        [Description("The phone number that was called")]
        public string DstPhoneNumber
        {
            get
            {
                return this.dstPhoneNumber;
            }
            set
            {
                this.dstPhoneNumber = value;
            }
        }

        /// <summary>
        /// Held as the matched text, with no pattern evaluation here.
        /// </summary>
        private string urlFilterPatternDetected;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Rule")]
        [DisplayName("Url Filter Pattern Detected")]
        [Description("The detected fitler pattern")]
        public string UrlFilterPatternDetected
        {
            get
            {
                return this.urlFilterPatternDetected;
            }
            set
            {
                this.urlFilterPatternDetected = value;
            }
        }

        /// <summary>
        /// Direction text only, independent of IFDir.
        /// </summary>
        private string scanDirection;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Direction")]
        [DisplayName("Scan Direction")]
        [Description("Information about the scan direction")]
        public string ScanDirection
        {
            get
            {
                return this.scanDirection;
            }
            set
            {
                this.scanDirection = value;
            }
        }

        /// <summary>
        /// Paired with Scheme and set independently.
        /// </summary>
        private string dstScheme;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Policy")]
        [DisplayName("Destination Scheme")]
        [Description("Information about the destination scheme")]
        public string DstScheme
        {
            get
            {
                return this.dstScheme;
            }
            set
            {
                this.dstScheme = value;
            }
        }

        /// <summary>
        /// Paired with VPNUser. Neither setter updates the other.
        /// </summary>
        private string dstVpnUser;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("User")]
        [DisplayName("Destination VPN User")]
        [Description("The destination vpn user")]
        public string DstVpnUser
        {
            get
            {
                return this.dstVpnUser;
            }
            set
            {
                this.dstVpnUser = value;
            }
        }

        /// <summary>
        /// Independent of Methods and Soap_Method.
        /// </summary>
        private string dstMethod;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("HTTPMethod")]
        [DisplayName("Destination Method")]
        [Description("Information about the destination method")]
        public string DstMethod
        {
            get
            {
                return this.dstMethod;
            }
            set
            {
                this.dstMethod = value;
            }
        }

        /// <summary>
        /// Paired with PeerGateway and stored separately.
        /// </summary>
        private string dstPeerGateway;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Server")]
        [DisplayName("Destination Peer Gateway")]
        [Description("Information about the destination peer gateway")]
        public string DstPeerGateway
        {
            get
            {
                return this.dstPeerGateway;
            }
            set
            {
                this.dstPeerGateway = value;
            }
        }

        /// <summary>
        /// A status string, not a code number.
        /// </summary>
        private string routeStatus;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("StatusCode")]
        [DisplayName("Route Status")]
        [Description("The status of the transfer route")]
        public string RouteStatus
        {
            get
            {
                return this.routeStatus;
            }
            set
            {
                this.routeStatus = value;
            }
        }

        /// <summary>
        /// Paired with Partner. Both are plain strings.
        /// </summary>
        private string dstPartner;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Server")]
        [DisplayName("Destination Partner")]
        [Description("The destination partner")]
        public string DstPartner
        {
            get
            {
                return this.dstPartner;
            }
            set
            {
                this.dstPartner = value;
            }
        }

        /// <summary>
        /// Paired with Community and stored separately.
        /// </summary>
        private string dstCommunity;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Network")]
        [DisplayName("Destination Community")]
        [Description("The destination community")]
        public string DstCommunity
        {
            get
            {
                return this.dstCommunity;
            }
            set
            {
                this.dstCommunity = value;
            }
        }

        /// <summary>
        /// Profile text kept as given.
        /// </summary>
        private string smartDefenseProfile;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Profile")]
        [DisplayName("SmartDefense Profile")]
        [Description("SmartDefense Profile information")]
        public string SmartDefenseProfile
        {
            get
            {
                return this.smartDefenseProfile;
            }
            set
            {
                this.smartDefenseProfile = value;
            }
        }

        /// <summary>
        /// Free text for the cluster, null until set.
        /// </summary>
        private string clusterInfo;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Message")]
        [DisplayName("Cluster Info")]
        [Description("The cluster information.")]
        public string ClusterInfo
        {
            get
            {
                return this.clusterInfo;
            }
            set
            {
                this.clusterInfo = value;
            }
        }

        /// <summary>
        /// Independent of StormAgentAction.
        /// </summary>
        private string stormAgentName;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Application")]
        [DisplayName("Storm Agent Name")]
        [Description("The name of the storm agent")]
        public string StormAgentName
        {
            get
            {
                return this.stormAgentName;
            }
            set
            {
                this.stormAgentName = value;
            }
        }

        /// <summary>
        /// Independent of Action and ResAction.
        /// </summary>
        private string stormAgentAction;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Action")]
        [DisplayName("Storm Agent Action")]
        [Description("The action taken by the storm agent")]
        public string StormAgentAction
        {
            get
            {
                return this.stormAgentAction;
            }
            set
            {
                this.stormAgentAction = value;
            }
        }

        /// <summary>
        /// Separate from Reason, so a record can hold both.
        /// </summary>
        private string rejectReason;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Message")]
        [DisplayName("Reject Reason")]
        [Description("The reject reason.")]
        public string RejectReason
        {
            get
            {
                return this.rejectReason;
            }
            set
            {
                this.rejectReason = value;
            }
        }

        /// <summary>
        /// Session text, not parsed.
        /// </summary>
        private string session;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Message")]
        [DisplayName("Session")]
        [Description("Session information")]
        public string Session
        {
            get
            {
                return this.session;
            }
            set
            {
                this.session = value;
            }
        }

        /// <summary>
        /// A string field holding text as given.
        /// </summary>
        private string l2tp;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("ProtocolSite")]
        [DisplayName("L2TP")]
        [Description("The layer 2 tunneling protocol.")]
        public string L2TP
        {
            get
            {
                return this.l2tp;
            }
            set
            {
                this.l2tp = value;
            }
        }

        /// <summary>
        /// A string field holding text as given.
        /// </summary>
        private string ppp;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("ProtocolSite")]
        [DisplayName("PPP")]
        [Description("The point-to-point protocol.")]
        public string PPP
        {
            get
            {
                return this.ppp;
            }
            set
            {
                this.ppp = value;
            }
        }

        /// <summary>
        /// A string, so the address is kept in whatever separator format it arrives in.
        /// </summary>
        private string mac;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("NetworkCard")]
        [DisplayName("MAC Address")]
        [Description("The MAC address.")]
        public string MAC
        {
            get
            {
                return this.mac;
            }
            set
            {
                this.mac = value;
            }
        }

        /// <summary>
        /// Has no ImageName. A string field reset to "" and cloned like the rest.
        /// </summary>
        private string om;
        [Ignore()]
        [NormalisedAttribute]
        [DisplayName("OM")]
        [Description("Assigned IP address for 'x' seconds.")]
        public string OM
        {
            get
            {
                return this.om;
            }
            set
            {
                this.om = value;
            }
        }

        /// <summary>
        /// Also has no ImageName. It is independent of OM.
        /// </summary>
        private string omMethod;
        [Ignore()]
        [NormalisedAttribute]
        [DisplayName("OM Method")]
        [Description("The IP pool method.")]
        public string OMMethod
        {
            get
            {
                return this.omMethod;
            }
            set
            {
                this.omMethod = value;
            }
        }

        /// <summary>
        /// No initializer, so it stays null on a new instance until FillEmpty sets IPAddress.Any.
        /// </summary>
        private IPAddress assignedIPAddress;
        [Hidden]
        public IPAddress AssignedIPAddress
        {
            get
            {
                return this.assignedIPAddress;
            }
            set
            {
                this.assignedIPAddress = value;
            }
        }

        /// <summary>
        /// Also without an initializer, so it starts null rather than "". It uses
        /// NormalisedAttribute("AssignedIP").
        /// </summary>
        private string assignedIPString;
        [Hidden]
        [NormalisedAttribute("AssignedIP")]
        public string AssignedIPString
        {
            get
            {
                return this.assignedIPString;
            }
            set
            {
                this.assignedIPString = value;
            }
        }

		/// <summary>
		/// Unlike Destination and Source, this merged getter carries NormalisedAttribute itself.
		/// The string half wins when non-null and non-empty.
		/// </summary>
		[NormalisedAttribute]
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

        /// <summary>
        /// Plain text, null until set.
        /// </summary>
        private string machine;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Computer")]
        [DisplayName("Machine")]
        [Description("Machine information")]
        public string Machine
        {
            get
            {
                return this.machine;
            }
            set
            {
                this.machine = value;
            }
        }

        /// <summary>
        /// Log text kept as one string.
        /// </summary>
        private string log;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("File")]
        [DisplayName("Log")]
        [Description("Log information")]
        public string Log
        {
            get
            {
                return this.log;
            }
            set
            {
                this.log = value;
            }
        }

        /// <summary>
        /// No initializer, so it starts null until FillEmpty sets IPAddress.Any.
        /// </summary>
        private IPAddress vpnInternalSourceIPAddress;
        [Hidden]
        public IPAddress VPNInternalSourceIPAddress
        {
            get
            {
                return this.vpnInternalSourceIPAddress;
            }
            set
            {
                this.vpnInternalSourceIPAddress = value;
            }
        }

        /// <summary>
        /// Starts null and uses NormalisedAttribute("VPNInternalSourceIP").
        /// </summary>
        private string vpnInternalSourceIPString;
        [Hidden]
        [NormalisedAttribute("VPNInternalSourceIP")]
        public string VPNInternalSourceIPString
        {
            get
            {
                return this.vpnInternalSourceIPString;
            }
            set
            {
                this.vpnInternalSourceIPString = value;
            }
        }

        /// <summary>
        /// Merged view named VPNInternalIPSource, with the same rule as the other merged getters.
        /// It needs FillEmpty or a set address when the string half is empty.
        /// </summary>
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

        /// <summary>
        /// No initializer, so it stays null until reset or set.
        /// </summary>
        private IPAddress oldIPAddress;
        [Hidden]
        public IPAddress OldIPAddress
        {
            get
            {
                return this.oldIPAddress;
            }
            set
            {
                this.oldIPAddress = value;
            }
        }

        /// <summary>
        /// Starts null. NormalisedAttribute("OldIPAddress") here uses a different argument from the
        /// property's own name.
        /// </summary>
        private string oldIPString;
        [Hidden]
        [NormalisedAttribute("OldIPAddress")]
        public string OldIPString
        {
            get
            {
                return this.oldIPString;
            }
            set
            {
                this.oldIPString = value;
            }
        }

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

        /// <summary>
        /// An int starting at 0, unlike the string ports elsewhere in the record.
        /// </summary>
        private int oldPort = 0;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Port")]
        [DisplayName("Old Port Number")]
        [Description("The old port number.")]
        public int OldPort
        {
            get
            {
                return this.oldPort;
            }
            set
            {
                this.oldPort = value;
            }
        }

        /// <summary>
        /// Starts null until FillEmpty or the setter runs.
        /// </summary>
        private IPAddress newIPAddress;
        [Hidden]
        public IPAddress NewIPAddress
        {
            get
            {
                return this.newIPAddress;
            }
            set
            {
                this.newIPAddress = value;
            }
        }

        /// <summary>
        /// Starts null and carries NormalisedAttribute("NewIPAddress").
        /// </summary>
        private string newIPString;
        [Hidden]
        [NormalisedAttribute("NewIPAddress")]
        public string NewIPString
        {
            get
            {
                return this.newIPString;
            }
            set
            {
                this.newIPString = value;
            }
        }

        /// <summary>
        /// Merged view of NewIPString and NewIPAddress, preferring the string when it is non-null
        /// and non-empty.
        /// </summary>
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

        /// <summary>
        /// An int starting at 0, matching OldPort.
        /// </summary>
        private int newPort = 0;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Port")]
        [DisplayName("New Port Number")]
        [Description("The new port number.")]
        public int NewPort
        {
            get
            {
                return this.newPort;
            }
            set
            {
                this.newPort = value;
            }
        }

        /// <summary>
        /// The field is sourceAcc, and FillEmpty and Clone use that name, while the public name is
        /// SourceAccuracy.
        /// </summary>
        private string sourceAcc;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Message")]
        [DisplayName("Source Accuracy")]
        [Description("Information about the source accuracy.")]
        public string SourceAccuracy
        {
            get
            {
                return this.sourceAcc;
            }
            set
            {
                this.sourceAcc = value;
            }
        }

        /// <summary>
        /// Separate from VPNUser and DstVpnUser.
        /// </summary>
        private string scvUser;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("User")]
        [DisplayName("SCV User")]
        [Description("The scv user")]
        public string SCVUser
        {
            get
            {
                return this.scvUser;
            }
            set
            {
                this.scvUser = value;
            }
        }

        /// <summary>
        /// Independent of MessageInfo.
        /// </summary>
        private string scvMessageInfo;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Message")]
        [DisplayName("SCV Message Info")]
        [Description("Extra information")]
        public string SCVMessageInfo
        {
            get
            {
                return this.scvMessageInfo;
            }
            set
            {
                this.scvMessageInfo = value;
            }
        }

        /// <summary>
        /// Free text, reset to "" by FillEmpty.
        /// </summary>
        private string syncInfo;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Message")]
        [DisplayName("Sync Info")]
        [Description("Information about the data sync.")]
        public string SyncInfo
        {
            get
            {
                return this.syncInfo;
            }
            set
            {
                this.syncInfo = value;
            }
        }

        /// <summary>
        /// A string, independent of the int IPOffset.
        /// </summary>
        private string ipOption;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Message")]
        [DisplayName("IP Option")]
        [Description("Option information.")]
        public string IPOption
        {
            get
            {
                return this.ipOption;
            }
            set
            {
                this.ipOption = value;
            }
        }

        /// <summary>
        /// The last field that FillEmpty and Clone handle. It is set independently of H323Message.
        /// </summary>
        private string h323IllegalRedirection;
        [Ignore()]
        [NormalisedAttribute]
        [ImageName("Direction")]
        [DisplayName("H.323 Illegal Redirection")]
        [Description("Illegal redirection of data.")]
        public string H323IllegalRedirection
        {
            get
            {
                return this.h323IllegalRedirection;
            }
            set
            {
                this.h323IllegalRedirection = value;
            }
        }
    }
}
