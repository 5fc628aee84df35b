/*
 * Holds one BlueCoat W3C streaming-media log entry as read/write properties on top of WebSchema.
 * The class is marked [Obsolete], so the compiler warns wherever it is referenced. Each property
 * only stores and returns its backing field, so the members share no state and can be assigned in
 * any order. Text fields default to "", timings to TimeSpan.Zero, addresses to IPHelper.Blank, the
 * channel to WebAddress.None and the counters to zero. Durations are held as TimeSpan and counts
 * as long, so the caller must convert raw log text into these types before assigning it.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// [Obsolete] with no error flag only produces a compiler warning, so existing code that
	/// constructs or serialises this type still builds.
	/// </summary>
	[DisplayName("BlueCoat W3C Streaming Content")]
	[Serializable]
    [Obsolete]
	public class BlueCoatW3CStreamContentSchema : WebSchema
	{
		#region Member Variables

		/// <summary>
		/// The counters are long, so values up to 9,223,372,036,854,775,807 fit. No setter rejects
		/// negative values.
		/// </summary>
		private long avgBandwidth;
		private String audioCodec = "";
		private String cDns = "";
		/// <summary>
		/// The time fields default to TimeSpan.Zero, which cannot be told apart from a logged value
		/// of zero.
		/// </summary>
		private TimeSpan cStartTime = TimeSpan.Zero;
		private TimeSpan xDuration = TimeSpan.Zero;
		private long cRate;
		private String cStatus = "";
		private String cPlayerId = "";
		private String cPlayerLanguage = "";
		private String cPlayerVersion = "";
		private String csUserAgent = "";
		private String csReferer = "";
		private String cHostExe = "";
		private String cHostExeVer = "";
		private String cOS = "";
		private String cOSVersion = "";
		private String cCPU = "";
		/// <summary>
		/// fileLength is a TimeSpan, so it holds a play length rather than a byte count; byte
		/// totals live in scBytes and cBytes.
		/// </summary>
		private TimeSpan fileLength = TimeSpan.Zero;
		private String protocol = "";
		private String transport = "";
		private String videoCodec = "";
		private long scBytes;
		private long cBytes;
		private long sPktsSent;
		private long cPktsRcvd;
		private long cPktsLostClient;
		private long cPktsLostNet;
		private long cPktsLostContNet;
		private long cResendReqs;
		private long cPktsRecoveredECC;
		private long cPktsRecoveredResent;
		private long cBufferCount;
		private TimeSpan cTotalBufferTime = TimeSpan.Zero;
		private long cQuality;
		/// <summary>
		/// Two addresses are kept, sIP for the appliance side and cIp for the client, and both
		/// start as IPHelper.Blank.
		/// </summary>
		private IPAddress sIP = IPHelper.Blank;
		private String sDns = "";
		private long sTotalClients;
		private long sCpuUtil;
		private long sSessionId;
		private String xCacheInfo = "";
		/// <summary>
		/// Starts as WebAddress.None rather than null, so ChannelURL has a value even when no
		/// channel URL is logged.
		/// </summary>
		private WebAddress channelUrl = WebAddress.None;
		private IPAddress cIp = IPHelper.Blank;
		#endregion

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public BlueCoatW3CStreamContentSchema() : base()
		{
		}

		#endregion

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#region Public Properties

		#region AvgBandwidth

		/// <summary>
		/// The property records no unit, so whatever unit the caller assigns is what is read back.
		/// </summary>
		[Summable]
		[Basic]
		[DisplayName("Average Bandwidth")]
		[Description("Average bandwidth at which the client was connected to the server.")]
		public long AvgBandwidth
		{
			get {return this.avgBandwidth;}
			set {this.avgBandwidth = value;}
		}

		#endregion

		#region AudioCodec

		[Normalised]
		[DisplayName("Audio Codec"), ImageName("Movie")]
		[Description("Audio codec used in the stream.")]
		public String AudioCodec
		{
			get {return this.audioCodec;}
			set {this.audioCodec = value;}
		}

		#endregion

		#region CDns

		[Basic]
		[Normalised]
		[DisplayName("Client DNS")]
		[ImageName("Computer")]
		[Description("Hostname of the client.")]
		public String CDns
		{
			get {return this.cDns;}
			set {this.cDns = value;}
		}

		#endregion

		#region CStartTime
		
		/// <summary>
		/// Although the description gives seconds, the value is a TimeSpan. A logged 90 must be
		/// stored as TimeSpan.FromSeconds(90), which reads back as 00:01:30.
		/// </summary>
		[Message]
		[DisplayName("Client Start Time"), ImageName("Hour")]
		[Description("Timestamp (in seconds) of the stream when an entry is generated in the log file.")]
		public TimeSpan CStartTime
		{
			get {return this.cStartTime;}
			set {this.cStartTime = value;}
		}

		#endregion

		#region XDuration

		/// <summary>
		/// TimeSpan values add exactly: entries of 00:00:30 and 00:01:15 total 00:01:45 when added
		/// together.
		/// </summary>
		[Summable]
		[Basic]
		[DisplayName("Duration")]
		[Description("Length of time a client played content prior to a client event.")]
		public TimeSpan XDuration
		{
			get {return this.xDuration;}
			set {this.xDuration = value;}
		}

		#endregion

		#region CRate

		[DisplayName("Client Rate"), ImageName("Movie")]
		[Description("Mode of Windows Media Player when the last command event was sent.")]
		public long CRate
		{
			get {return this.cRate;}
			set {this.cRate = value;}
		}

		#endregion 

		#region CStatus

		[Basic]
		[Normalised]
		[DisplayName("Status Code"), ImageName("StatusCode")]
		[Description("Codes that describe client status.")]
		public String CStatus
		{
			get {return this.cStatus;}
			set {this.cStatus = value;}
		}

		#endregion

		#region CPlayerId

		/// <summary>
		/// Kept as a plain string, so the GUID is not parsed or validated, and any text, including
		/// "", is accepted.
		/// </summary>
		[Message]
		[DisplayName("Player ID"), ImageName("Application")]
		[Description("Globally unique identifier (GUID) of the player.")]
		public String CPlayerId
		{
			get {return this.cPlayerId;}
			set {this.cPlayerId = value;}
		}

		#endregion

		#region CPlayerLanguage

		[Normalised]
		[DisplayName("Player Language"), ImageName("Site")]
		[Description("Client language-country code.")]
		public String CPlayerLanguage
		{
			get {return this.cPlayerLanguage;}
			set {this.cPlayerLanguage = value;}
		}

		#endregion

		#region CPlayerVersion

		[Normalised]
		[DisplayName("Player Version"), ImageName("Version")]
		[Description("Version number of the player.")]
		public String CPlayerVersion
		{
			get {return this.cPlayerVersion;}
			set {this.cPlayerVersion = value;}
		}

		#endregion

		#region CsUserAgent

		[Normalised]
		[DisplayName("User Agent"), ImageName("Agent")]
		[Description("The identifying information that the client browser reports about itself.")]
		public String CsUserAgent
		{
			get {return this.csUserAgent;}
			set {this.csUserAgent = value;}
		}

		#endregion

		#region CsReferer

		[Basic]
		[Normalised]
		[DisplayName("Referer"), ImageName("Site")]
		[Description("The site that the client reports having been referred from.")]
		public String CsReferer
		{
			get {return this.csReferer;}
			set {this.csReferer = value;}
		}

		#endregion
		
		#region CHostExe

		[Normalised]
		[DisplayName("Host Application"), ImageName("Application")]
		[Description("The application used")]
		public String CHostExe
		{
			get {return this.cHostExe;}
			set {this.cHostExe = value;}
		}

		#endregion

		#region CHostExeVer

		[Normalised]
		[DisplayName("Host Application Version"), ImageName("Version")]
		[Description("Host application version number.")]
		public String CHostExeVer
		{
			get {return this.cHostExeVer;}
			set {this.cHostExeVer = value;}
		}

		#endregion

		#region COS

		[Normalised]
		[DisplayName("Client Operating System"), ImageName("OS")]
		[Description("Client computer operating system.")]
		public String COS
		{
			get {return this.cOS;}
			set {this.cOS = value;}
		}

		#endregion

		#region COSVersion

		[Normalised]
		[DisplayName("Client Operating System Version"), ImageName("Version")]
		[Description("Client computer operating system version number.")]
		public String COSVersion
		{
			get {return this.cOSVersion;}
			set {this.cOSVersion = value;}
		}

		#endregion

		#region CCPU

		[Normalised]
		[DisplayName("Client CPU Type"), ImageName("Processor")]
		[Description("Client computer CPU type.")]
		public String CCPU
		{
			get {return this.cCPU;}
			set {this.cCPU = value;}
		}

		#endregion

		#region FileLength

		[DisplayName("File Length"), ImageName("File")]
		[Description("Length of the file.")]
		public TimeSpan FileLength
		{
			get {return this.fileLength;}
			set {this.fileLength = value;}
		}

		#endregion

		#region Protocol

		/// <summary>
		/// Protocol is free text, so values such as mms, http or asfm are stored as given, without
		/// any check against that list.
		/// </summary>
		[Basic]
		[Normalised]
		[ImageName("Protocol")]
		[Description("Protocol used to access the stream: mms, http, or asfm.")]
		public String Protocol
		{
			get {return this.protocol;}
			set {this.protocol = value;}
		}

		#endregion

		#region Transport

		[Normalised]
		[DisplayName("Transport Protocol"), ImageName("Protocol")]
		[Description("Transport protocol used (UDP, TCP, multicast, etc.).")]
		public String Transport
		{
			get {return this.transport;}
			set {this.transport = value;}
		}

		#endregion

		#region VideoCodec 

		[Normalised]
		[DisplayName("Video Codec"), ImageName("Movie")]
		[Description("Video codec used to encode the stream.")]
		public String VideoCodec
		{
			get {return this.videoCodec;}
			set {this.videoCodec = value;}
		}
		#endregion

		#region SCBytes

		/// <summary>
		/// SCBytes and CBytes are separate totals that the setters do not relate, so one can be set
		/// while the other stays at zero.
		/// </summary>
		[Summable]
		[Basic]
		[ByteSize]
		[DisplayName("Bytes Received")]
		[Description("Number of bytes sent from appliance to client.")]
		public long SCBytes
		{
			get {return this.scBytes;}
			set {this.scBytes = value;}
		}

		#endregion

		#region CBytes

		[Summable]
		[Basic]
		[ByteSize]
		[DisplayName("MMS Bytes Received")]
		[Description("An MMS-only value of the total number of bytes delivered to the client.")]
		public long CBytes
		{
			get {return this.cBytes;}
			set {this.cBytes = value;}
		}

		#endregion

		#region SPktsSent

		[Summable]
		[Basic]
		[DisplayName("Server Packets Sent")]
		[Description("Number of packets from the server.")]
		public long SPktsSent
		{
			get {return this.sPktsSent;}
			set {this.sPktsSent = value;}
		}
		#endregion
	
		#region CPktsRcvd

		/// <summary>
		/// The packet counters are independent fields; nothing here keeps received plus lost equal
		/// to sent.
		/// </summary>
		[Summable]
		[Basic]
		[DisplayName("Client Packets Received")]
		[Description("Number of packets from the server that are received correctly by the client on the first try.")]
		public long CPktsRcvd
		{
			get {return this.cPktsRcvd;}
			set {this.cPktsRcvd = value;}
		}
		#endregion
    
		#region CPktsLostClient

		[Summable]
		[DisplayName("Client Packets Lost")]
		[Description("Number of packets lost during transmission from server to client.")]
		public long CPktsLostClient
		{
			get {return this.cPktsLostClient;}
			set {this.cPktsLostClient = value;}
		}
		#endregion

		#region CPktsLostNet

		[Summable]
		[DisplayName("Network Packets Lost")]
		[Description("Number of packets lost on the network layer.")]
		public long CPktsLostNet
		{
			get {return this.cPktsLostNet;}
			set {this.cPktsLostNet = value;}
		}
		#endregion

		#region CPktsLostContNet

		/// <summary>
		/// CPktsLostContNet is a separate figure from CPktsLostNet, and neither setter reads or
		/// changes the other.
		/// </summary>
		[Summable]
		[DisplayName("Continuous Lost Packets")]
		[Description("Maximum number of continuously lost packets on the network layer.")]
		public long CPktsLostContNet
		{
			get {return this.cPktsLostContNet;}
			set {this.cPktsLostContNet = value;}
		}
		#endregion

		#region CResendReqs

		[Summable]
		[DisplayName("Client Requests")]
		[Description("Number of client requests to receive new packets.")]
		public long CResendReqs
		{
			get {return this.cResendReqs;}
			set {this.cResendReqs = value;}
		}
		#endregion
    
		#region CPktsRecoveredECC

		[Summable]
		[DisplayName("Packets Repaired/Recovered")]
		[Description("Number of packets repaired and recovered on the client layer.")]
		public long CPktsRecoveredECC
		{
			get {return this.cPktsRecoveredECC;}
			set {this.cPktsRecoveredECC = value;}
		}
		#endregion

		#region CPktsRecoveredResent

		[Summable]
		[DisplayName("Packets Resent")]
		[Description("Number of packets recovered because they were resent via UDP.")]
		public long CPktsRecoveredResent
		{
			get {return this.cPktsRecoveredResent;}
			set {this.cPktsRecoveredResent = value;}
		}
		#endregion

		#region CBufferCount

		[Summable]
		[DisplayName("Buffer Count")]
		[Description("Number of times the client buffered while playing the stream.")]
		public long CBufferCount
		{
			get {return this.cBufferCount;}
			set {this.cBufferCount = value;}
		}
		#endregion
    
		#region CTotalBufferTime

		[Summable]
		[Basic]
		[DisplayName("Total Buffer Time")]
		[Description("Time the client used to buffer the stream.")]
		public TimeSpan CTotalBufferTime
		{
			get {return this.cTotalBufferTime;}
			set {this.cTotalBufferTime = value;}
		}
		#endregion

		#region CQuality

		/// <summary>
		/// Stored as a long, so a percentage such as 99.5 must be rounded or truncated by the
		/// caller before it is assigned.
		/// </summary>
		[Summable]
		[DisplayName("Quality")]
		[Description("Percentage of packets that were received by the client, indicating the quality of the stream.")]
		public long CQuality
		{
			get {return this.cQuality;}
			set {this.cQuality = value;}
		}

		#endregion

		#region SIP

		/// <summary>
		/// The setter accepts any IPAddress, including null, which replaces the IPHelper.Blank
		/// default.
		/// </summary>
		[Basic]
		[DisplayName("Server IP"), ImageName("Server")]
		[Description("IP address of the appliance on which the client established its connection.")]
		public IPAddress SIP
		{
			get {return this.sIP;}
			set {this.sIP = value;}
		}

		#endregion

		#region SDns

		[Basic]
		[Normalised]
		[DisplayName("Server DNS")]
		[ImageName("Server")]
		[Description("Hostname of the appliance.")]
		public String SDns
		{
			get {return this.sDns;}
			set {this.sDns = value;}
		}

		#endregion

		#region STotalClients
		
		[Summable]
		[DisplayName("Connected Clients")]
		[Description("Clients connected to the server.")]
		public long STotalClients
		{
			get {return this.sTotalClients;}
			set {this.sTotalClients = value;}
		}

		#endregion

		#region SCpuUtil

		/// <summary>
		/// Held as a long, so a fractional load reading loses its decimal part when the caller
		/// converts it.
		/// </summary>
		[Summable]
		[DisplayName("Proxy CPU Load")]
		[Description("Average load on the proxy's processor.")]
		public long SCpuUtil
		{
			get {return this.sCpuUtil;}
			set {this.sCpuUtil = value;}
		}

		#endregion

		#region SSessionId
        
		/// <summary>
		/// Held as a long, so a session identifier that is not numeric cannot be stored here.
		/// </summary>
		[Message]
		[DisplayName("Session ID"), ImageName("Id")]
		[Description("The id associated with the session")]
		public long SSessionId
		{
			get {return this.sSessionId;}
			set {this.sSessionId = value;}
		}

		#endregion

		#region XCacheInfo

		[Normalised]
		[DisplayName("Cache Information"), ImageName("Cached")]
		[Description("Cache Information")]
		public String XCacheInfo
		{
			get {return this.xCacheInfo;}
			set {this.xCacheInfo = value;}
		}

		#endregion
		
		#region ChannelURL

		/// <summary>
		/// The setter does not guard against null; once null is assigned, the WebAddress.None
		/// default is gone.
		/// </summary>
		[Basic]
		[DisplayName("Channel"), ImageName("Site")]
		[Description("URL to the .nsc file.")]
		public WebAddress ChannelURL
		{
			get {return this.channelUrl;}
			set {this.channelUrl = value;}
		}
		#endregion

		#region CIP

		/// <summary>
		/// CIP is the client's address; SIP above holds the appliance's address, and the two are
		/// set independently.
		/// </summary>
		[Basic]
		[DisplayName("Source"), ImageName("Computer")]
		[Description("IP address of the client.")]
		public IPAddress CIP
		{
			get {return this.cIp;}
			set {this.cIp = value;}
		}

		#endregion

		
		#endregion
	}
}
