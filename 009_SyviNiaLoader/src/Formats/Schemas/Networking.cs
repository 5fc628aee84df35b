using System;
using System.Net;
using SyviNia.Library;
using SyviNia.Common;
using System.IO;







namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// The Schema for MikroTik log files. 
	/// </summary>
	[DisplayName("MikroTik")]
	public class MikroTikSchema : NetworkSchema
	{
		#region Functions

		/// <summary>
		/// A new record starts with every address field set to IPHelper.Blank and every text field
		/// set to an empty string, so a log line that lacks a value still leaves a usable non-null
		/// field.
		/// </summary>
		public MikroTikSchema()
		{
		}

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}
		#endregion

		#region Properties

		/// <summary>
		/// Starts as IPHelper.Blank rather than null, so lines without the firewall address can
		/// still be grouped and displayed.
		/// </summary>
		private IPAddress firewallIPAddress = IPHelper.Blank;
		/// <summary>
		/// IP Address of the MikroTik firewall
		/// </summary>
		[DisplayName("Firewall IP Address"), ImageName("Computer")]
		public IPAddress FirewallIPAddress
		{
			get { return firewallIPAddress; }
			set { firewallIPAddress = value; }
		}

		/// <summary>
		/// Holds the firewall's verdict as it appears in the log text. It is marked Normalised, so
		/// values are treated as a set of repeating labels rather than free text.
		/// </summary>
		private string action = "";
		/// <summary>
		/// The action that the Mikrotik firewall took when this 
		/// </summary>
		[Normalised(), DisplayName("Action"), ImageName("Action")]
		public string Action
		{
			get { return action; }
			set { action = value; }
		}

		/// <summary>
		/// Stored as the raw interface name from the log line. It is empty when the line gives no
		/// inbound interface.
		/// </summary>
		private string interfacein = "";
		/// <summary>
		/// MikroTik firewall port that packets came in
		/// </summary>
		[Normalised(), DisplayName("Interface In"), ImageName("NetworkCard")]
		public string Interfacein
		{
			get { return interfacein; }
			set { interfacein = value; }
		}

		/// <summary>
		/// Stored as the raw interface name from the log line. It is empty when the line gives no
		/// outbound interface.
		/// </summary>
		private string interfaceout = "";
		/// <summary>
		/// MikroTik firewall port that the packets went out
		/// </summary>
		[Normalised(), DisplayName("Interface Out"), ImageName("NetworkCard")]
		public string Interfaceout
		{
			get { return interfaceout; }
			set { interfaceout = value; }
		}


		/// <summary>
		/// Kept as text rather than a parsed address, so any MAC notation in the log is stored as
		/// written.
		/// </summary>
		private string srcMacAddress = "";
		/// <summary>
		/// MAC address of the source device
		/// </summary>
		[Normalised(), DisplayName("Source MAC Address"), ImageName("NetworkCard")]
		public string SrcMacAddress
		{
			get { return srcMacAddress; }
			set { srcMacAddress = value; }
		}


		/// <summary>
		/// Marked Basic and Normalised, so it is one of the core fields and is reported as a
		/// repeating label.
		/// </summary>
		private string protocol = "";
		[Basic(), Normalised(), DisplayName("Protocol"), ImageName("Protocol")]
		public string Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}

		/// <summary>
		/// Address and port are held together. The starting value pairs IPHelper.Blank with port 0,
		/// so a line without NAT still yields a non-null endpoint.
		/// </summary>
		IPEndPoint natSourceIPPort = new IPEndPoint(IPHelper.Blank, 0);
		[Basic(), DisplayName("NAT Source"), ImageName("Computer")]
		public IPEndPoint NatSourceIPPort
		{
			get { return natSourceIPPort; }
			set { natSourceIPPort = value; }
		}

		/// <summary>
		/// Follows the same defaulting rule as NatSourceIPPort: IPHelper.Blank with port 0 until
		/// the log supplies a value.
		/// </summary>
		IPEndPoint natDestinationIPPort = new IPEndPoint(IPHelper.Blank, 0);
		[Basic(), DisplayName("NAT Destination"), ImageName("Computer")]
		public IPEndPoint NatDestinationIPPort
		{
			get { return natDestinationIPPort; }
			set { natDestinationIPPort = value; }
		}

		#endregion
	}

	/// <summary>
	/// The schema for Windows Media Server Log files.
	/// </summary>
	[Serializable]
	[DisplayName("Windows Media Services"),
			SummaryOriginDomain("Status", "Referer"),
			FallbackSummary("User", "Combination of User and Source IP",
				 new string[] { "[User]", "[Cip.ToString]" }, typeof(string), "User")

	]
	public class WindowsMediaServicesSchema : WebSchema, ICloneable
	{
		// The FallbackSummary on this class refers to this property by name through the token
		// "[Cip.ToString]". Renaming Cip means that string must change with it.
		private IPAddress cip = IPHelper.Blank;
		/// <summary>
		/// IP Address used by client to access streaming media on this 
		/// Windows Media Services server.
		/// </summary>
		[Basic(), DisplayName("Source"), ImageName("Computer"),
		Description("The IP address of the client computer")]
		public IPAddress Cip
		{
			get { return cip; }
			set { cip = value; }
		}

		private string cDNS = "";
		/// <summary>
		/// The Client's Domain Name Service
		/// </summary>
		[Normalised(), DisplayName("Client Domain Name Service"), ImageName("Server"),
		Description("The client's domain name service")]
		public string CDNS
		{
			get { return cDNS; }
			set { cDNS = value; }
		}

		// Held as a number, although the log column is text. The parser must convert the text
		// before it is assigned here.
		private long cStartTime;
		//"Start time, which may be earlier than the time the Windows
		//Media Services server records (UDP only). If no start time is given,
		//the log file indicates the Windows Media Services server side start time."
		//*STRING*
		[DisplayName("Start Time")]
		public long CStartTime
		{
			get { return cStartTime; }
			set { cStartTime = value; }
		}

		// The log gives whole seconds, or '-' when unknown. The value is held as a TimeSpan, so 90
		// in the log becomes 00:01:30. It is Summable, so totals add up play time across records.
		private TimeSpan duration = TimeSpan.Zero;
		//"Duration of time, in seconds, that the client played the media clip. 
		//If the duration of play time is not known, this field is populated with '-'."
		//*INTEGER*
		[Basic(), Summable(), ImageName("Hour")]
		public TimeSpan Duration
		{
			get { return duration; }
			set { duration = value; }
		}

		// Bytes per second as a plain number. A '-' in the log cannot be stored here, so it has to
		// be turned into a number before assignment.
		private long rate;
		//"Rate at which the media streamed, in bytes per second. If media
		//rate is not known, this field is populated with '-'."
		//*INTEGER*
		[ImageName("Version"), Description("Rate at which the media was transferred")]
		public long Rate
		{
			get { return rate; }
			set { rate = value; }
		}

		// Kept as a number, so grouping is by numeric code, for example 200 or 404. The class
		// attribute SummaryOriginDomain names this property as "Status".
		private long status;
		//*HTTP Code*
		//"HTTP status code that Windows Media Services sends to the client"
		//*INTEGER*
		[Basic(), DisplayName("Status Code"), ImageName("StatusCode")]
		public long Status
		{
			get { return status; }
			set { status = value; }
		}

		// Per the note above, this carries the same content as Agent. Both are Normalised, so the
		// same value can show up under both fields.
		private string playerid = "";
		//"User agent of the player sending the request."
		//*STRING*
		//"The ID of the Windows Media player that requested the media"
		//maps to cs-user-agent among others
		[Normalised(), DisplayName("Player ID"), ImageName("Application"),
		Description("How software that played the media identified itself")]
		public string Playerid
		{
			get { return playerid; }
			set { playerid = value; }
		}

		private string playerversion = "";
		//"Version of the player that requested the media"
		//*STRING*
		[Normalised(), DisplayName("Player Version"), ImageName("Version"),
		Description("The version of the software that played the media")]
		public string Playerversion
		{
			get { return playerversion; }
			set { playerversion = value; }
		}

		private string playerlanguage = "";
		//"Language-Country/Region code of the player that requested
		//the media. See Language-Country/Region Codes."
		//*STRING*
		[Normalised(), DisplayName("Player Language"), ImageName("Site"),
		Description("The language that was set in the software that played the media")]
		public string Playerlanguage
		{
			get { return playerlanguage; }
			set { playerlanguage = value; }
		}

		// Basic and Normalised, so the agent string is one of the core grouping labels.
		private string agent = "";
		//"The User agent header in the HTTP request from the player (the same as the playerID)"
		//*STRING*
		[Basic(), Normalised(), ImageName("Agent"),
		Description("The identifying information that the client's software reports about itself")]
		public string Agent
		{
			get { return agent; }
			set { agent = value; }
		}

		// Starts as WebAddress.Invalid, unlike ChannelURL, SContentPath and CsUrl, which start as
		// WebAddress.None. Code that tests for "no value" has to allow for both defaults.
		// SummaryOriginDomain on the class refers to this property as "Referer".
		private WebAddress referer = WebAddress.Invalid;
		//"Referer URL, if the referer URL is known. If the referer URL is not known,
		//this field is populated with '-'."
		//*URL*
		[Basic(), Normalised(), ImageName("Site"),
		Description("The site that the client reports having been referred from")]
		public WebAddress Referer
		{
			get { return referer; }
			set { referer = value; }
		}

		private string hostexe = "";
		//"Host executable that supports the stream, if the host executable is
		//known. If the host executable is not known, this field is populated with '-'."
		//*URL*
		[Basic(), Normalised(), DisplayName("Host Executable"), ImageName("Application"),
		Description("The executable that is playing the media")]
		public string Hostexe
		{
			get { return hostexe; }
			set { hostexe = value; }
		}

		private string hostexever = "";
		//"Host executable version that supports the stream, if the version is known.
		//If the host executable version is not known, this field is populated with '-'."
		//*STRING*
		[Normalised(), DisplayName("Host Executable Version"), ImageName("Version"),
		Description("The version of the executable that is playing the media")]
		public string Hostexever
		{
			get { return hostexever; }
			set { hostexever = value; }
		}

		private string os = "";
		//"String that indicates which operating system the client is using. "
		//*STRING*
		[Basic(), Normalised(), DisplayName("Operating System"), ImageName("OS"),
		Description("The operating system the client is using")]
		public string Os
		{
			get { return os; }
			set { os = value; }
		}

		private string osversion = "";
		//"String that contains the version of the operating system the client is using."
		//*STRING*
		[Normalised(), DisplayName("Operating System Version"), ImageName("Version"),
		Description("The version of the operating system the client is using")]
		public string Osversion
		{
			get { return osversion; }
			set { osversion = value; }
		}

		private string cpu = "";
		//"String indicating the CPU of the client computer."
		//*STRING*
		[Basic(), Normalised(), DisplayName("Central Processing Unit"), ImageName("Processor"),
		Description("The type of central processing unit the client is using")]
		public string Cpu
		{
			get { return cpu; }
			set { cpu = value; }
		}

		// A value of -1 in the log means the length is not known.
		private long filelength;
		//"The Length in bytes of the file, or -1 if not known."
		//*INTEGER*
		[Basic(), Summable(), DisplayName("file length")]
		public long Filelength
		{
			get { return filelength; }
			set { filelength = value; }
		}

		private long avgbandwidth;
		//"Average bandwidth observed (may not be entirely accurate)."
		//*INTEGER*
		[Basic(), Summable(), DisplayName("Average Bandwidth")]
		public long Avgbandwidth
		{
			get { return avgbandwidth; }
			set { avgbandwidth = value; }
		}

		// Typical values are msbd, http and rtsp. These are kept as text, so a new value needs no
		// code change.
		private string protocol = "";
		//"Stream protocol type"
		//*STRING*
		//has top possible values of msbd/http/rtsp
		[Basic(), Normalised(), ImageName("Protocol"),
		Description("The method used to tranfer the media")]
		public string Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}

		private string transport = "";
		//"Stream delivery transport type - UDP, multi-cast, or TCP"
		//*STRING*
		[Normalised(), ImageName("Network")]
		public string Transport
		{
			get { return transport; }
			set { transport = value; }
		}

		private string audiocodec = "";
		//"Audio codec used to playback content. If a field is not populated,
		//this version of Windows Media player does not report it.
		//*STRING*
		[Normalised(), DisplayName("Audio Codec"), ImageName("Movie"),
		Description("How the audio in the media was compressed")]
		public string Audiocodec
		{
			get { return audiocodec; }
			set { audiocodec = value; }
		}

		private string videocodec = "";
		//"Video codec used to playback content. If a field is not populated,
		//this version of Windows Media player does not report it.
		//*STRING*
		[Normalised(), DisplayName("Video Codec"), ImageName("Movie"),
		Description("How the video in the media was compressed")]
		public string Videocodec
		{
			get { return videocodec; }
			set { videocodec = value; }
		}

		private WebAddress channelURL = WebAddress.None;
		//"The URL of the web site that contains the HTTP channel contents site 
		//of the presentation."
		//*URL*
		[Basic(), Normalised(), DisplayName("Channel Site"), ImageName("Site"),
		Description("The online site that the client went to")]
		public WebAddress ChannelURL
		{
			get { return channelURL; }
			set { channelURL = value; }
		}

		// Bytes sent from the server to the client. Summable, so report totals add this across
		// records.
		private long scbytes;
		//"The amount of data transferred to the client from the Windows Media Services server."
		//*INTEGER*
		[Basic(), Summable(), DisplayName("sc-bytes"),
		Description("The amount of data transferred to the client from the server")]
		public long Scbytes
		{
			get { return scbytes; }
			set { scbytes = value; }
		}

		// Bytes sent from the player to the server. This is the opposite direction from Scbytes.
		private long cbytes;
		//"The amount of data transferred from the player to the
		//Windows Media Services server"
		//*INTEGER*
		[Basic(), Summable(), DisplayName("c-bytes"),
		Description("The amount of data transferred from the client")]
		public long Cbytes
		{
			get { return cbytes; }
			set { cbytes = value; }
		}

		private long spktssent;
		//"The number of data packets Windows Media Services sent to the client."
		//*INTEGER*
		[Summable(), DisplayName("Server Packets sent"),
		Description("The number of data packets transferred from the server")]
		public long Spktssent
		{
			get { return spktssent; }
			set { spktssent = value; }
		}

		private long cpktsreceived;
		//"The number of data packets the client played."
		//*INTEGER*
		[Summable(), DisplayName("Client Packets Received"),
		Description("The number of data packets received by the client")]
		public long Cpktsreceived
		{
			get { return cpktsreceived; }
			set { cpktsreceived = value; }
		}

		private long cpktslostclient;
		//"The number of packets the player discarded due to delay or other client-side issues."
		//*INTEGER*
		[Summable(), DisplayName("Client Packets Lost - Client")]
		public long Cpktslostclient
		{
			get { return cpktslostclient; }
			set { cpktslostclient = value; }
		}

		private long cpktslostnet;
		//"The number of packets that were lost in transmission between the client and the Windows Media
		//Services server due to the network."
		//*INTEGER*
		[Summable(), DisplayName("Client Packets Lost - Net")]
		public long Cpktslostnet
		{
			get { return cpktslostnet; }
			set { cpktslostnet = value; }
		}

		private long cpktslostcontnet;
		//"The number of consecutive packets that were lost in transmission between the client and the
		//Windows Media Services server due to the network."
		//*INTEGER*
		[Summable(), DisplayName("Client Packets Lost - Cont - Net")]
		public long Cpktslostcontnet
		{
			get { return cpktslostcontnet; }
			set { cpktslostcontnet = value; }
		}

		// Rises only once losses pass the configured resend threshold.
		private long cresendreqs;
		//"The number of times the client requested packets to be re-sent.
		//This total increases when the number of lost packets increases past the threshold indicated in
		//NSCCFNetworkResendingThreshold="
		//*INTEGER*
		[Summable(), DisplayName("Client Resend Reqs")]
		public long Cresendreqs
		{
			get { return cresendreqs; }
			set { cresendreqs = value; }
		}

		// Rises only once losses pass the configured correction threshold. Low counts therefore do
		// not mean no packets were lost.
		private long cpktsrecoveredECC;
		//"The number of packets that the client was able to re-construct based on Error Code Correction
		//This number increases when the number of lost packets increases past the threshold indicated in
		//NSCCFAdvancedErrorCorrectionThreshold."
		//*INTEGER*
		[Summable(), DisplayName("Client Packets Recovered - ECC")]
		public long CpktsrecoveredECC
		{
			get { return cpktsrecoveredECC; }
			set { cpktsrecoveredECC = value; }
		}

		private long cpktsrecoveredresent;
		//"The total number of packets that were lost in transit between the client and the Windows Media
		//Services server but recovered when the client re-requested They were lost because either they
		//did not arrive before the client needed them, or the maximum Error Code Correction resend
		//threshold specified in NSCCFAdvancedErrorCorrectionMaxThreshold."
		//*INTEGER*
		[Summable(), DisplayName("Client Packets Recovered Resent")]
		public long Cpktsrecoveredresent
		{
			get { return cpktsrecoveredresent; }
			set { cpktsrecoveredresent = value; }
		}

		private long buffercount;
		//"The number of times the client experienced buffering."
		//*INTEGER*
		[Summable(), DisplayName("Buffer Count")]
		public long Buffercount
		{
			get { return buffercount; }
			set { buffercount = value; }
		}

		// The log gives seconds, which are held as a TimeSpan: 5 in the log becomes 00:00:05.
		// Unlike Duration, this field is not marked Summable.
		private TimeSpan totalbuffertime = TimeSpan.Zero;
		//"The number of seconds that the client spent buffering during the playback."
		//*INTEGER*
		[DisplayName("Total Buffer Time"), ImageName("Hour")]
		public TimeSpan Totalbuffertime
		{
			get { return totalbuffertime; }
			set { totalbuffertime = value; }
		}

		// Stored in hundredths of a percent, with no conversion. 10000 means 100%, 7550 means
		// 75.50%, and content without stream thinning always logs 10000.
		private long quality;
		//"On networks where intelligent stream thinning is supported, the percentage, in hundredths of
		//percent, of the current media stream delivered, which is calculated from the highest currently
		//allowed bit rate, which is known as the stream quality. For non-intelligent-stream-thinning
		//content, this value is 10000."
		//*INTEGER*
		public long Quality
		{
			get { return quality; }
			set { quality = value; }
		}

		// Starts as IPAddress.None, not IPHelper.Blank. A test against IPHelper.Blank will not
		// treat an unset server address as blank.
		private IPAddress sip = IPAddress.None;
		//"IP address on the Windows Media Services server to which the client connected to get the stream"
		//*IP*
		[Basic(), DisplayName("Server IP"), ImageName("Server"),
		Description("The IP address of the server computer")]
		public IPAddress Sip
		{
			get { return sip; }
			set { sip = value; }
		}

		private string sDNS = "";
		//"The server's domain name service"
		//*STRING*
		[Normalised(), DisplayName("Server Domain Name Service"), ImageName("Application"),
		Description("The server's domain name service")]
		public string SDNS
		{
			get { return sDNS; }
			set { sDNS = value; }
		}

		private long totalclients;
		//"The total number of clients playing content on the Windows Media Services computer currently"
		//*INTEGER*
		[Summable(), DisplayName("Total Clients"),
		Description("The total number of clients connected to the server computer")]
		public long Totalclients
		{
			get { return totalclients; }
			set { totalclients = value; }
		}

		private long scpuUtil;
		//"The percentage of CPU in use on the Windows Media Services computer"
		//*INTEGER*
		[DisplayName("Server CPU Util"), ImageName("Application")]
		public long ScpuUtil
		{
			get { return scpuUtil; }
			set { scpuUtil = value; }
		}

		// The log column is text, but the value is held as a number, so the parser must convert
		// it.
		private long sSessionID;
		//"Session ID for the playback."
		//*STRING*
		[DisplayName("Server Session ID"), ImageName("Id")]
		public long SSessionID
		{
			get { return sSessionID; }
			set { sSessionID = value; }
		}

		private WebAddress sContentPath = WebAddress.None;
		//"The type of content that Windows Media Player requested."
		//*STRING*
		[Normalised(), DisplayName("Server Content Path"), ImageName("Site")]
		public WebAddress SContentPath
		{
			get { return sContentPath; }
			set { sContentPath = value; }
		}

		private WebAddress csurl = WebAddress.None;
		//"The URL of the file the client requested."
		//*URL*
		[Basic(), Normalised(), DisplayName("Site URL"), ImageName("Site"),
		Description("The media requested by the user.")]
		public WebAddress CsUrl
		{
			get { return csurl; }
			set { csurl = value; }
		}

		private string csMediaName = "";
		//"The name of the media file requested by the user."
		//*STRING*
		[Normalised(), DisplayName("Media Name"), ImageName("Movie")]
		public string CsMediaName
		{
			get { return csMediaName; }
			set { csMediaName = value; }
		}

		// The log column is text, but the value is held as a number.
		private long maxBandwidth;
		//"Max bandwidth of the clip"
		//*STRING*
		[Normalised(), DisplayName("Max Bandwidth")]
		public long MaxBandwidth
		{
			get { return maxBandwidth; }
			set { maxBandwidth = value; }
		}

		private string mediaRole = "";
		//"Media Role of ASF header file, VOD accesslog file on server"
		//*STRING*
		[Normalised(), DisplayName("Media Role"), ImageName("Event")]
		public string MediaRole
		{
			get { return mediaRole; }
			set { mediaRole = value; }
		}

		// The log writes 1 for a request served from cache and 0 otherwise. These values map to
		// true and false.
		private bool proxied = false;
		//"True (1) if this request was served from the server's cache. False (0) if it was not."
		//*True/False*
		[Basic(), DisplayName("Server Proxied"), ImageName("Flag")]
		public bool Proxied
		{
			get { return proxied; }
			set { proxied = value; }
		}

		#region ICloneable Members

		// Builds a new instance and copies the WebSchema fields into it first, then sets each
		// field of this class. A field added to this class has to be added to the list below, or
		// clones keep its default.
		public override object Clone()
		{
			// The new instance starts with all defaults, so any field left out of the list keeps
			// Blank, empty or zero.
			WindowsMediaServicesSchema clone = new WindowsMediaServicesSchema();
			base.Clone(clone);
			// Reference-typed values such as WebAddress and IPAddress are assigned directly, not
			// rebuilt.
			clone.Agent = this.agent;
			clone.Audiocodec = this.audiocodec;
			clone.Avgbandwidth = this.avgbandwidth;
			clone.Buffercount = this.buffercount;
			clone.Cbytes = this.cbytes;
			clone.CDNS = this.cDNS;
			clone.ChannelURL = this.channelURL;
			clone.Cip = this.cip;
			clone.Cpktslostclient = this.cpktslostclient;
			clone.Cpktslostcontnet = this.cpktslostcontnet;
			clone.Cpktslostnet = this.cpktslostnet;
			clone.Cpktsreceived = this.cpktsreceived;
			clone.CpktsrecoveredECC = this.cpktsrecoveredECC;
			clone.Cpktsrecoveredresent = this.Cpktsrecoveredresent;
			clone.Cpu = this.cpu;
			clone.Cresendreqs = this.cresendreqs;
			clone.CsMediaName = this.csMediaName;
			clone.CStartTime = this.cStartTime;
			clone.CsUrl = this.csurl;
			clone.Duration = this.duration;
			clone.Filelength = this.filelength;
			clone.Hostexe = this.hostexe;
			clone.Hostexever = this.hostexever;
			clone.MaxBandwidth = this.maxBandwidth;
			clone.MediaRole = this.mediaRole;
			clone.Os = this.os;
			clone.Osversion = this.osversion;
			clone.Playerid = this.playerid;
			clone.Playerlanguage = this.playerlanguage;
			clone.Playerversion = this.playerversion;
			clone.Protocol = this.protocol;
			clone.Proxied = this.proxied;
			clone.Quality = this.quality;
			clone.Rate = this.rate;
			clone.Referer = this.referer;
			clone.Scbytes = this.scbytes;
			clone.SContentPath = this.sContentPath;
			clone.ScpuUtil = this.scpuUtil;
			clone.SDNS = this.sDNS;
			clone.Sip = this.sip;
			clone.Spktssent = this.spktssent;
			clone.SSessionID = this.sSessionID;
			clone.Status = this.status;
			clone.Totalbuffertime = this.totalbuffertime;
			clone.Totalclients = this.totalclients;
			clone.Transport = this.transport;
			clone.Videocodec = this.videocodec;
			return clone;
		}

		#endregion

	}

	/// <summary>
	/// Schema for Netbox logs
	/// </summary>
	[Serializable]
	[DisplayName("Netbox Blue Web Proxy Log"),
	FallbackSummary("User", "Combination of User, Source IP and Source Host",
				  new string[] { "[User]", "[ClientIP.ToString]" }, typeof(string), "User")]
	public class NetboxBlueWebProxySchema : WebSchema
	{
		#region Constructor/Destructor
		// All fields start at zero, empty or IPHelper.Blank, so a partially parsed line leaves no
		// nulls.
		public NetboxBlueWebProxySchema()
		{
		}
		#endregion

		#region Inherited Functions

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion

		#region Private Generic Log Properties

		// Byte counts default to 0, so records that have no byte column add nothing to the sums.
		private long bytesOut = 0;
		private long bytesIn = 0;
		// The FallbackSummary on this class refers to this property by name as
		// "[ClientIP.ToString]". Renaming ClientIP means that string must change with it.
		private IPAddress clientIP = IPHelper.Blank;
		private string proxymode = "";
		// The three timing fields start at TimeSpan.Zero, so a record without timings adds nothing
		// to the Summable totals.
		private TimeSpan dnstime = TimeSpan.Zero;
		private TimeSpan peertime = TimeSpan.Zero;
		private TimeSpan duration = TimeSpan.Zero;
		private string method = "";
		// An int here, whereas the media services schema keeps its status as a long.
		private int status = 0;
		private string statusInfo = "";
		private string version = "";
		private string cacheStatus = "";
		#endregion

		#region Public Generic Log Properties

		/// <summary>
		/// This is the IP of the client (remote host) which made the request to the server. It is possible that the client host name could be stored instead if configured
		/// </summary>
		///<remarks>
		///<para>This symbol can be set in the log file format by using the symbol "c-ip"</para>
		///<para>This symbol is case sensitive</para>
		///<para>example1: 203.0.113.10</para>
		///<para>example2: 203.0.113.84</para>
		///</remarks>
		[Basic(), Normalised(), DisplayName("Source"), ImageName("Computer"),
		 Description("This is the IP address of the client (remote host) which made the request to the server.")]
		public IPAddress ClientIP
		{
			// Kept as IPAddress. If the proxy is set to log host names instead, the value has to
			// be turned into an address before it is assigned here.
			get { return clientIP; }
			set { clientIP = value; }
		}
		/// <summary>
		/// This is the number of bytes that are were sent by the server BACK to the client:
		/// Does not include header bytes. This could also be the bytes sent from the surf control servers required for content filtering (if content filtering is enabled).
		/// </summary>
		///<remarks>
		///<para>This symbol can be set in the log file format by using the symbol "cs-bytes_out".</para>
		///<para>This symbol is case sensitive and only for Website</para>
		///<para>example: 2030</para>
		///</remarks>
		[Basic(), Summable(), ByteSize(), DisplayName("Bytes Out")]
		public long BytesOut
		{
			// Marked ByteSize as well as Summable, so totals can be shown as data sizes.
			get { return bytesOut; }
			set { bytesOut = value; }
		}
		/// <summary>
		/// This is the number of bytes sent from the client to the server (From the proxy).This includes all header bytes.
		/// </summary>
		///<remarks>
		///<para>This symbol can be set in the log file format by using the symbol "cs-bytes_in".</para>
		///<para>This symbol is case sensitive and only for Website</para>
		///<para>example: 2030</para>
		///</remarks>
		[Basic(), ByteSize(), Summable(), DisplayName("Bytes In")]
		public long BytesIn
		{
			get { return bytesIn; }
			set { bytesIn = value; }
		}
		/// <summary>
		/// How the proxy was used for the request. May be one of two values:
		/// </summary>
		///<remarks>
		///<para> Direct - the browser was configured to be sending to the proxy (it was not intercepted)</para>
		///<para> Transparent - the browser packets intercepted for this request.</para>
		///<para> Agent - (not always present) this indicates that the BIC Agent was used for the request.
		///The value for the cs_proxy_mode symbol may contain more than one value (e.g. 'transparent,agent'). If the agent was not used for the request, this information is not logged.</para>
		///<para>This symbol can be set in the log file format by using the symbol "cs_proxy_mode".</para>
		///<para>This symbol is case sensitive</para>
		///<para>example: first example ("direct"),second example ("transparent") and third example ("transparent,Agent")</para>
		///</remarks>
		[Normalised(), DisplayName("Proxy Mode"), Description("How the proxy was used for the request. May be one of two values, direct or transparent. Optionally indicating that BIC Agent was used (e.g. 'transparent,agent')")]
		public string Proxymode
		{
			// Can hold a comma-separated combination such as "transparent,agent" as a single
			// string. Each combination is therefore a separate normalised value, not two.
			get { return proxymode; }
			set { proxymode = value; }
		}
		/// <summary>
		/// Describes the amount of time it took for the web proxy to resolve the host name
		/// </summary>
		///<remarks>
		///<para>This symbol can be set in the log file format by using the symbol "cs_dns_lookup_time".</para>
		///<para>This symbol is measured in seconds and is timespan which ranges between 1 day to None</para>
		///<para>This symbol is case sensitive</para>
		///<para>example: the first example is ("seconds.microseconds") and the second example is ("4.096")</para>
		///<para> The default static value is discrete</para>
		///</remarks>

		[Basic(), DisplayName("DNS Time"), Summable()]
		public TimeSpan Dnstime
		{
			// The log gives seconds with a fractional part. "4.096" becomes a TimeSpan of 4
			// seconds and 96 milliseconds.
			get { return dnstime; }
			set { dnstime = value; }
		}
		/// <summary>
		/// The time it took for the upstream server to respond.
		/// </summary>
		///<remarks>
		///<para>This symbol can be set in the log file format by using the symbol "sr_time".</para>
		///<para>This symbol is case sensitive</para>
		///<para>The measurement of this symbol is to log the seconds.microseconds. The measured units are seconds.In other words this field would have a number of decimal places.</para>
		///<para>example: first example is ("seconds.microseconds") and second example is ("2.089")</para>
		///</remarks>
		[Basic(), DisplayName("Peer Time"), Summable()]
		public TimeSpan Peertime
		{
			// Logged as seconds.microseconds. "2.089" becomes 2 seconds and 89 milliseconds.
			get { return peertime; }
			set { peertime = value; }
		}
		/// <summary>
		/// The amount of time it took for the request to be made.
		/// </summary>
		///<remarks>
		///<para>This symbol can be set in the log file format by using the symbol "time_taken".</para>
		///<para>This symbol is case sensitive</para>
		///<para>The measurement of this symbol is in seconds and is a timespan</para>
		///<para> The default static value is discrete</para>
		///</remarks>
		[Basic(), DisplayName("Duration"), Summable()]
		public TimeSpan Duration
		{
			get { return duration; }
			set { duration = value; }
		}
		/// <summary>
		/// The HTTP method the appliance used:
		/// </summary>
		///<remarks>
		///<para>This symbol can be set in the log file format by using the symbol "cs_method".</para>
		///<para>This symbol is case sensitive</para>
		///<para>example: first example ("GET") and second example ("PASS")</para>
		///<para>Filtering the log file by PASS will allow you to view on bandwidth consumption etc for SSL connections.</para>
		///</remarks>
		[Basic(), Normalised(), DisplayName("HTTP Method"), ImageName("HTTPMethod"),
		Description("The HTTP method the appliance used")]
		public string Method
		{
			// Besides the HTTP verbs, the log can contain PASS for tunnelled SSL connections.
			// Grouping on PASS isolates their traffic.
			get { return method; }
			set { method = value; }
		}
		/// <summary>
		/// The status is the numeric code indicating the success or failure of the HTTP request. These codes are defined in the HTTP specification, and are usually between 100 and 599.
		/// </summary>
		///<remarks>
		///<para>This symbol can be set in the log file format by using the symbol "sc_status".</para>
		///<para>This symbol is case sensitive</para>
		///<para>example1: plain format (172.30.1.100 [31/Jan/2009:17:18:48 - 0000] "CONNECT tools.google.com:443 HTTP/1.1" 200 6717 TCP_MISS) where 200 is the status</para>
		///<para>example2: a W3C formatted log file percent encodes this space character when present.</para>
		///</remarks>
		[Basic(), DisplayName("Status Code"), ImageName("StatusCode"),
		Description("The status is the numeric code indicating the success or failure of the HTTP request.")]
		public int Status
		{
			get { return status; }
			set { status = value; }
		}
		/// <summary>
		/// A short description of the status code.
		/// </summary>
		///<remarks>
		///<para>This symbol can be set in the log file format by using the symbol "sc_status_info".</para>
		///<para>This symbol is case sensitive</para>
		///<para>In the plain logging format this would be the TCP_MISS/200 example.</para>
		///<para>example1: plain format (172.30.1.100 [31/Jan/2009:17:18:48 - 0000] "CONNECT tools.google.com:443 HTTP/1.1" 200 6717 TCP_MISS) where 'TCP_MISS' is the status_info</para>
		///<para>example2: (It will also include ICAP-Service=)</para>
		///</remarks>
		[Normalised(), DisplayName("Status Info"), ImageName("Success"),
		Description("A short description of the status code")]
		public string StatusInfo
		{
			get { return statusInfo; }
			set { statusInfo = value; }
		}
		/// <summary>
		/// The HTTP version specified in the URL the browser sent to the appliance:
		/// </summary>
		///<remarks>
		///<para>This symbol can be set in the log file format by using the symbol "version".</para>
		///<para>This symbol is case sensitive</para>
		///<para>example: ("HTTP/1.0" and "HTTP/1.1")</para>
		///</remarks>
		[Normalised(), DisplayName("HTTP Version"), ImageName("Version"),
		Description("The HTTP version specified in the URL the browser sent to the appliance")]
		public string Version
		{
			get { return version; }
			set { version = value; }
		}
		/// <summary>
		/// An indication as to whether or not the response was cached:
		/// </summary>
		///<remarks>
		///<para>This symbol can be set in the log file format by using the symbol "cached".</para>
		///<para>This symbol is case sensitive</para>
		///<para>example: ("UNCACHEABLE" indicating that the response was not cached and "REVAL" indicating that it was)</para>
		///</remarks>
		[Normalised(), DisplayName("Cache Status"), ImageName("Cached"),
		Description("An indication as to whether or not the response was cached")]
		public string CacheStatus
		{
			// Free text from the log, for example UNCACHEABLE or REVAL, so no fixed set of values
			// is enforced here.
			get { return cacheStatus; }
			set { cacheStatus = value; }
		}

		#endregion
	}

	/// <summary>
	/// Schema for Netfilter log files
	/// </summary>
	[Serializable]
	[DisplayName("Netfilter")]
	public class NetfilterSchema : NetfilterBaseSchema
	{
		/// <summary>
		/// Adds no fields. Every field comes from NetfilterBaseSchema, and this class differs from
		/// the other packet-filter schemas only by its display name.
		/// </summary>
		public NetfilterSchema()
		{
		}

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}

	/// <summary>
	/// Schema for IPCop log files
	/// </summary>
	[Serializable]
	[DisplayName("IPCop")]
	public class IPCopSchema : NetfilterBaseSchema
	{
		/// <summary>
		/// Shares all of its fields with the other NetfilterBaseSchema formats and has only its own
		/// display name.
		/// </summary>
		public IPCopSchema()
		{
		}

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}

	/// <summary>
	/// Shares all of its fields with the other NetfilterBaseSchema formats and has only its own
	/// display name.
	/// </summary>
	[Serializable]
	[DisplayName("Shorewall")]
	public class ShorewallSchema : NetfilterBaseSchema
	{
		public ShorewallSchema()
		{
		}

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}

	/// <summary>
	/// Shares all of its fields with the other NetfilterBaseSchema formats and has only its own
	/// display name.
	/// </summary>
	[Serializable]
	[DisplayName("UniFi Security Gateway")]
	public class UniFiSecurityGatewaySchema : NetfilterBaseSchema
	{
		public UniFiSecurityGatewaySchema()
		{
		}

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}


	/// <summary>
	/// Adds one field, the event text, to what MessageSchema carries.
	/// </summary>
	[Serializable]
	[DisplayName("OSC Radiator Radius Server")]
	public class OSCRadiusSchema : MessageSchema
	{
		/// <summary>
		/// Defaults to an empty string, so a line with no event text still yields a non-null value.
		/// </summary>
		private string events = "";
		public OSCRadiusSchema()
		{

		}

		public override object Clone()
		{
			throw new NotImplementedException();
		}
		/// <summary>
		/// The event that occured on the server.
		/// </summary>
		/// <example>
		/// Queueing accounting request for a user from 192.0.2.2:35000
		/// Returning radius code 3 to 192.0.2.2:36089 for  id 0
		/// New client: can not find 192.0.2.2 in any configured client clause
		/// Dropping request with code RADIUS::AccountingRequest from unknown host 192.0.2.2:35000
		/// </example>
		[Basic(), Normalised(), ImageName("Event"),
		Description("The event that occured on the server.")]
		public string Events
		{
			get { return events; }
			set { events = value; }
		}
	}
}
