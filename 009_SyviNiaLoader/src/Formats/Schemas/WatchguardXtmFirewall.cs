/*
 * Describes one Watchguard XTM traffic log record as a serializable NetworkSchema with string,
 * long, int, IPEndPoint and WebAddress properties, each a plain get/set over a private field.
 * Attributes on the properties supply display names, images and descriptions and tag them as
 * Basic, Normalised, Message, Ignore, Summable, ByteSize or Profilable. The class-level
 * FallbackSummary pairs the User property with the address of SourceIPPort under the name User.
 * Field initialisers give every string an empty value, every number zero, both NAT endpoints a
 * fresh blank endpoint and Site WebAddress.None, so a new record has no null strings.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable]
	[DisplayName("Watchguard XTM-XML-Dimensions Traffic")]
	[FallbackSummary("User", "Combination of Username and Source IP", new String[] {
										"[User]",
										"[SourceIPPort.Address.ToString]"
	}, typeof(string), "User")]
	public class WatchguardXtmFirewall : NetworkSchema
	{
		public override object Clone()
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		// Action and Proxy_act carry the same description but are backed by separate fields, so
		// setting one leaves the other at its empty-string default.
		[Normalised]
		[DisplayName("Action")]
		[ImageName("Action")]
		[Description("Action taken by the proxy")]
		public string Action
		{
			get { return action; }
			set { action = value; }
		}

		// One of three protocol strings, along with Protocol and Pr; each has its own field and
		// none is derived from another.
		[Normalised]
		[DisplayName("Transport Protocol")]
		[ImageName("ProtocolSite")]
		[Description("Transport layer protocol used by this connection")]
		public string TransportProtocol
		{
			get { return transportProtocol; }
			set { transportProtocol = value; }
		}

		// The class-level FallbackSummary names this property as [User] in its expression list, so
		// a rename here would leave that string pointing at a name no longer declared in this
		// class.
		[Normalised]
		[DisplayName("Username")]
		[ImageName("User")]
		[Basic]
		[Description("The username as recorded in the log file")]
		public string User
		{
			get { return user; }
			set { user = value; }
		}

		[DisplayName("Message")]
		[ImageName("Message")]
		public string Message
		{
			get { return message; }
			set { message = value; }
		}

		// Offset, Synchronize, Win, Acknowledge, Seq and RawId are the six properties tagged both
		// Message and Ignore; all are long and start at 0.
		[Message]
		[Ignore]
		[DisplayName("TCP Offset")]
		[ImageName("Version")]
		[Description("The offset for the TCP transfer.")]
		public long Offset
		{
			get { return offset; }
			set { offset = value; }
		}

		[Message]
		[Ignore]
		[DisplayName("TCP Synchronize number")]
		[ImageName("Version")]
		[Description("Synchronize is used during session setup to agree on initial sequence numbers. Sequence numbers are random.")]
		public long Synchronize
		{
			get { return synchronize; }
			set { synchronize = value; }
		}

		[Message]
		[Ignore]
		[DisplayName("TCP WIN buffer")]
		[ImageName("Version")]
		[Description("The amount of data the sender can send and the receiver can receive without an ack.")]
		public long Win
		{
			get { return win; }
			set { win = value; }
		}

		[Basic]
		[Normalised]
		[ImageName("Policy")]
		[Description("The name of the policy in Policy Manager that handled this packet.")]
		public string Policy
		{
			get { return policy; }
			set { policy = value; }
		}

		[Message]
		[Ignore]
		[DisplayName("TCP Acknowledge number")]
		[ImageName("Version")]
		[Description("The receiver will send an ACK that equals the senders sequence number.")]
		public long Acknowledge
		{
			get { return acknowledge; }
			set { acknowledge = value; }
		}

		[Message]
		[Ignore]
		[DisplayName("ICMP Sequence Number")]
		[ImageName("Version")]
		[Description("The Sequence Number associated with this traffic.")]
		public long Seq
		{
			get { return seq; }
			set { seq = value; }
		}

		// Unlike Seq, the ICMP ID carries neither the Message nor the Ignore attribute.
		[DisplayName("ICMP ID")]
		[ImageName("Id")]
		[Description("The identifier associated with this traffic.")]
		public long Id
		{
			get { return id; }
			set { id = value; }
		}

		[Normalised]
		[DisplayName("Message ID")]
		[ImageName("Id")]
		public string MessageID
		{
			get { return messageID; }
			set { messageID = value; }
		}

		[Normalised]
		[DisplayName("Fqdn_dst_match")]
		[ImageName("Site")]
		public string Fqdn_dst_match
		{
			get { return fqdn_dst_match; }
			set { fqdn_dst_match = value; }
		}

		[Normalised]
		[DisplayName("Geo Destination")]
		[ImageName("Site")]
		public string Geo_dst
		{
			get { return geo_dst; }
			set { geo_dst = value; }
		}

		[Normalised]
		[DisplayName("Geo Source")]
		[ImageName("Site")]
		public string Geo_src
		{
			get { return geo_src; }
			set { geo_src = value; }
		}

		[Normalised]
		[DisplayName("Application Name")]
		[ImageName("Application")]
		public string App_name
		{
			get { return app_name; }
			set { app_name = value; }
		}

		[Basic]
		[Normalised]
		[DisplayName("Application Category Name")]
		[ImageName("Category")]
		[Description("Name of the Category of the application that was logged.")]
		public string Cat_name
		{
			get { return cat_name; }
			set { cat_name = value; }
		}

		[Normalised]
		[DisplayName("Application BEH Name")]
		[ImageName("Application")]
		public string App_beh_name
		{
			get { return app_beh_name; }
			set { app_beh_name = value; }
		}

		// Backed by the lower-case field appid, which differs in case from the property name.
		[DisplayName("Application ID")]
		[ImageName("Id")]
		[Description("The identifier associated with this application.")]
		public long AppId
		{
			get { return appid; }
			set { appid = value; }
		}

		[DisplayName("Application Category ID")]
		[ImageName("Id")]
		[Description("The identifier associated with this application category.")]
		public long App_cat_id
		{
			get { return app_cat_id; }
			set { app_cat_id = value; }
		}

		[DisplayName("Application Control Display")]
		[ImageName("Application")]
		public long App_ctl_disp
		{
			get { return app_ctl_disp; }
			set { app_ctl_disp = value; }
		}

		[Basic]
		[Normalised]
		[DisplayName("Destination User")]
		[ImageName("User")]
		public string Dst_user
		{
			get { return dst_user; }
			set { dst_user = value; }
		}

		// Cluster and Sn are the two properties tagged Ignore together with Normalised rather than
		// with Message.
		[Ignore]
		[Normalised]
		[ImageName("Server")]
		[Description("Used in Watchguard Dimension. Name of the Cluster the data is from.")]
		public string Cluster
		{
			get { return cluster; }
			set { cluster = value; }
		}

		[Ignore]
		[Message]
		[ImageName("Id")]
		[Description("Used in Watchguard Dimension. A Raw ID for the message.")]
		public long RawId
		{
			get { return rawId; }
			set { rawId = value; }
		}

		[Ignore]
		[Normalised]
		[DisplayName("Serial Number")]
		[ImageName("Version")]
		[Description("Used in Watchguard Dimension and FWConfig XML. The serial number of the device.")]
		public string Sn
		{
			get { return sn; }
			set { sn = value; }
		}

		[Basic]
		[Normalised]
		[ImageName("Protocol")]
		[Description("The protocol the traffic was logged on")]
		public string Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}

		// Backed by the field info; it is the only Message-tagged property in this class without
		// Ignore.
		[Message]
		[ImageName("Message")]
		[Description("Information that had no key field assigned to it.")]
		public string Information
		{
			get { return info; }
			set { info = value; }
		}

		// The new modifier hides a base member of the same name, so code that holds this object
		// typed as NetworkSchema reaches the base member rather than the wgt field set here.
		[DisplayName("Weight")]
		public new int Wgt
		{
			get { return wgt; }
			set { wgt = value; }
		}

		[Normalised]
		[DisplayName("Log type")]
		[Description("The type of log message.")]
		public string LogType
		{
			get { return logType; }
			set { logType = value; }
		}

		[Normalised]
		public string Repeat
		{
			get { return repeat; }
			set { repeat = value; }
		}
		// The values listed in the description are not enforced; the setter stores any int, and an
		// unset record reads 0.
		[Basic]
		[DisplayName("Priority")]
		[Description("The priority of the log. 1 = critical mode, 4 =warning mode, or 6 =normal allowed traffic.")]
		public int Pri
		{
			get { return pri; }
			set { pri = value; }
		}

		[DisplayName("Application BEH ID")]
		[ImageName("Id")]
		[Description("The identifier associated with this application BEH.")]
		public long App_beh_id
		{
			get { return app_beh_id; }
			set { app_beh_id = value; }
		}

		// The only property here tagged ByteSize and the only one tagged Summable; it is a long so
		// large byte totals do not overflow an int.
		[Basic]
		[ByteSize]
		[Summable]
		[DisplayName("Packet length")]
		[Description("The length of the packet, in bytes.")]
		public long Pckt_Len
		{
			get { return pckt_Len; }
			set { pckt_Len = value; }
		}

		[DisplayName("Time to live")]
		[ImageName("Hour")]
		[Description("The packet “time to live”, in seconds.")]
		public long Ttl
		{
			get { return ttl; }
			set { ttl = value; }
		}

		[Normalised]
		[ImageName("Event")]
		public string Type
		{
			get { return type; }
			set { type = value; }
		}

		// Unlike FlowMonitorSchema.TcpFlags, which is an Int32, this TcpFlags is a Normalised
		// string that starts empty.
		[Normalised]
		[Basic]
		[DisplayName("TCP flags")]
		[ImageName("Flag")]
		public string TcpFlags
		{
			get { return tcpFlags; }
			set { tcpFlags = value; }
		}

		[Basic]
		[Normalised]
		[Description("The name or IP address (if no name is available) of the Firebox writing the log message.")]
		public string Origin
		{
			get { return origin; }
			set { origin = value; }
		}

		[Basic]
		[Normalised]
		[DisplayName("Disposition")]
		[ImageName("Action")]
		[Description("The packet disposition. Can be deny or allow.")]
		public string Disp
		{
			get { return disp; }
			set { disp = value; }
		}

		[Normalised]
		[DisplayName("Destination Interface")]
		[ImageName("NetworkCard")]
		[Description("The destination interface used.")]
		public string DstIntf
		{
			get { return dstIntf; }
			set { dstIntf = value; }
		}
		[Normalised]
		[DisplayName("Source Interface")]
		[ImageName("NetworkCard")]
		[Description("The soure interface used.")]
		public string SrcIntf
		{
			get { return srcIntf; }
			set { srcIntf = value; }
		}

		[Basic]
		[DisplayName("Return code")]
		[ImageName("StatusCode")]
		[Description("Return code for the packet. This information is used in Historical Reporting.")]
		public int Rc
		{
			get { return rc; }
			set { rc = value; }
		}

		// Each instance starts with its own IPEndPoint built from IPHelper.Blank and port 0, so
		// the getter returns a non-null endpoint until a caller assigns null; the same holds for
		// DstNatIPPort.
		[Basic]
		[DisplayName("Source NAT")]
		[ImageName("Computer")]
		[Description("The source nat IP address & port of this packet.")]
		public IPEndPoint SrcNatIPPort
		{
			get { return srcNatIPPort; }
			set { srcNatIPPort = value; }
		}

		[Basic]
		[DisplayName("Destination NAT")]
		[ImageName("Computer")]
		[Description("The destination nat IP address & port for this packet.")]
		public IPEndPoint DstNatIPPort
		{
			get { return dstNatIPPort; }
			set { dstNatIPPort = value; }
		}

		[Normalised]
		[DisplayName("Network Protocol")]
		[ImageName("Protocol")]
		[Description("The protocol used in this packet.")]
		public string Pr
		{
			get { return pr; }
			set { pr = value; }
		}

		[Normalised]
		[Basic]
		[DisplayName("Direction")]
		[ImageName("Direction")]
		public string Dir
		{
			get { return dir; }
			set { dir = value; }
		}

		[Normalised]
		[DisplayName("Icmp type code")]
		[ImageName("Event")]
		public string IcmpTypeCode
		{
			get { return icmpTypeCode; }
			set { icmpTypeCode = value; }
		}

		[Normalised]
		[ImageName("Event")]
		public string Exp
		{
			get { return exp; }
			set { exp = value; }
		}

		// The only property in this class tagged Profilable; it starts at WebAddress.None rather
		// than null.
		[Basic]
		[Profilable]
		[ImageName("Site")]
		public WebAddress Site
		{
			get { return site; }
			set { site = value; }
		}

		[Normalised]
		[Basic]
		[ImageName("Message")]
		[Description("The reason why log line was recorded.")]
		public string Why
		{
			get { return why; }
			set { why = value; }
		}

		[DisplayName("IP header length")]
		public int Ip_hdr_len
		{
			get { return ip_hdr_len; }
			set { ip_hdr_len = value; }
		}

		[Basic]
		[ImageName("Severity")]
		public int Level
		{
			get { return level; }
			set { level = value; }
		}

		[Basic]
		[Normalised]
		[DisplayName("New message")]
		[ImageName("Message")]
		public string New_msg
		{
			get { return new_msg; }
			set { new_msg = value; }
		}

		[Normalised]
		[DisplayName("Process id")]
		[ImageName("Id")]
		public string Proc_id
		{
			get { return proc_id; }
			set { proc_id = value; }
		}

		[Normalised]
		[DisplayName("Rule name")]
		[ImageName("Rule")]
		public string Rule_name
		{
			get { return rule_name; }
			set { rule_name = value; }
		}

		[Normalised]
		[DisplayName("Proxy action")]
		[ImageName("Action")]
		[Description("The action taken by the proxy.")]
		public string Proxy_act
		{
			get { return proxy_act; }
			set { proxy_act = value; }
		}

		// main variables...
		private string action = "";
		private string transportProtocol = "";
		private string user = "";
		private string message = "";
		private long offset;
		private long synchronize;
		private long win;
		private string policy = "";
		private long acknowledge;
		private long seq;
		private long id;
		private string messageID = "";
		private string fqdn_dst_match = "";
		private string geo_dst = "";
		private string geo_src = "";
		private string app_name = "";
		private string cat_name = "";
		private string app_beh_name = "";
		private long appid;
		private long app_cat_id;
		private long app_ctl_disp;
		private string dst_user = "";
		private string cluster = "";
		private long rawId;
		private string sn = "";
		private string protocol = "";
		private string info = "";
		private int wgt;
		private string logType = "";
		private string repeat = "";
		private int pri;
		private long app_beh_id;
		private long pckt_Len;
		private long ttl;
		private string type = "";
		private string tcpFlags = "";
		private string origin = "";
		private string disp = "";
		private string dstIntf = "";
		private string srcIntf = "";
		private int rc;
		// Both NAT endpoints are created per instance by the initialiser, so two records never
		// share a default endpoint object.
		private IPEndPoint srcNatIPPort = new IPEndPoint(IPHelper.Blank, 0);
		private IPEndPoint dstNatIPPort = new IPEndPoint(IPHelper.Blank, 0);
		private string pr = "";
		private string dir = "";
		private string icmpTypeCode = "";
		private string exp = "";
		// Site defaults to WebAddress.None, matching the non-null defaults given to the other
		// reference-typed fields.
		private WebAddress site = WebAddress.None;
		private string why = "";
		private int ip_hdr_len;
		private int level;
		private string new_msg = "";
		private string proc_id = "";
		private string rule_name = "";
		private string proxy_act = "";
	}
}
