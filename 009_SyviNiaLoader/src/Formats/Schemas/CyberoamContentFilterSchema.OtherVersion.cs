using System;
using System.Text.RegularExpressions;
using SyviNia.Common;
using SyviNia.Loader;

namespace SyviNia.Loader.Formats.Schemas
{
	/*
	 * The Cyberoam Content Filter schema inherits most of the values
	 * and is almost identical to the base schema for the Cyberoam IPS
	 * and event. 
	 */

	/* 
	 * While not documented in the file, some of the HTTP fields such as referal, useragent
	 * exists in the log file, maybe not logging those either changes multiple actions such as
	 * ftp logging or protocol logging or likely just not set on all of them?
	 */

	[Serializable]
	[DisplayName("Cyberoam Content Filter Log")]
	public class CyberoamContentFilterSchema : CyberoamBaseSchema
	{
		#region Log Components

		/// <summary>
		/// The new keyword hides the base enum with four content filter components: HTTP, FTP, IM
		/// and P2P.
		/// </summary>
		public new enum LogComponents
		{
			HTTP,
			FTP,
			IM,
			P2P
		};

		#endregion Log Components

		#region Log Subtypes

		/// <summary>
		/// These are the subtypes of a content filter decision: allow, deny or error.
		/// </summary>
		public enum LogSubtypes
		{
			Allow,
			Deny,
			Error,
		};

		#endregion Log Subtypes

		#region Definitions

		/*
		#Date 		Date in YYYY:MM:DD format
		time 		Time in HH:MM:SS format
		device_name 	IP Address of Cyberoam
		device_id 	Serial ID of Cyberoam
		log_type 	Type of Log (eg Firewall, IPS, Virus
			logs)
		timezone 	Time zone
		log_id 	Log ID
		log_component 	Subsystem logging this entry (FW, IPS,
			WAF, AV, AS)
		log_subtype 	Operation that was logged (eg HTTP, FTP)
		status 	Transaction status (if applicable)
		priority 	Severity
		fw_rule_id 	Firewall rule ID for firewall actions
			(such as: allowed/dropped connections)
		dpi_rule_id 	DPI rule ID to denote reason for dropping
			connection
		user_name 	User name during firewall authentication
		user_gp 	Name of User Group
		iap 	Specifies if the rule is an Internet Access
			Policy
		ips_policy_id 	ID of Policy that was matched
		appfilter_policy_id 	ID of Policy that was matched
		application 	Application ID
		application_risk 	Severity level of the application (scale:
			1 to 5)
		application_technology 	Classification Technology of Layer 7
			application
		application_category Category of application
		in_interface 	Inbound interface, e.g. Port A 1
		out_interface 	Outbound interface, e.g. Port A 2
		src_mac 	Source MAC
		src_ip 	Source IP
		src_country_code 	Source Country Code
		src_port 	Source Port
		dst_mac 	Destination MAC
		dst_ip 	Destination IP
		dst_country_code 	Destination Country Code
		dstdomain 	Destination HOST domain
		dst_port 	Destination Port
		protocol 	Protocol name
		sent_pkts 	Packets Sent
		recv_pkts 	Packets Received
		sent_bytes 	Data Sent
		recv_bytes 	Data Received
		tran_src_ip 	Translated Source IP
		tran_src_port 	Translated Source Port
		tran_dst_ip 	Translated Destination IP
		tran_dst_port 	Translated Destination Port
		srczonetype 	Source Zone Type
		srczone 	Source Zone
		dstzonetype 	Destination Zone Type 
		dstzone 	Destination Zone
		duration 	Duration of the connection
		message 	More information about the event.
		vconnid 	Unique ID of connection
		vconn_tag 	Connection tag
		connevent 	Connection Event
		ether_type 	Protocol
		icmptype 	ICMP message type
		icmpcode 	ICMP message code
		dns_qr 	DNS Domain Name Query
		dns_qtype 	DNS Query Type
		dns_qclass 	DNS Query Class
		dns_qname 	DNS Query Name
		estab_time 	Connection establish interval
		hb_status 	Transaction status (if applicable)
		policy_type 	Policy Type
		option 	Login information
		protomatch 	Protocol Identification
		context 	Identification context
		write_id 	Dynamic Write ID
		failure_info 	Failure Information
		overflow_cnt 	Number of connection events logged
		batchtime 	Batch time
		rpc_func_name 	RPC Function
		rpc_object 	RPC Operation
		rpc_prog_id 	RPC Program ID
		rpc_prog_version 	RPC Program Version
		href 	URL/webpage visited
		category 	Category of URL
		category_type 	Classification system for URL
		reason 	Edited Record status
		referer 	URL/webpage last visited
		user_agent 	Type of browser
		src_user_name 	Source User Name determined by Directory
			Services
		src_user_gp 	Source User's Group determined by Directory
			Services
		src_computer_name 	Source computer's Host Name/FQDN
		src_domain 	Source Domain Name
		content_type 	Content type as specified in the HTTP
			header
		file_type 	File Type as detected by Cyberoam's File
			Classifier
		filename 	Name of the file being transferred through
			a Protocol
		filedirection	“Direction of file transfer. 1: Upload, 2:
			Download”
		p2pproto 	P2P Application Name
		file_size 	File size in bytes
		chatprotocol 	IM Application
		p2p_file_size 	File size in bytes for P2P transfers
		chatid 	ID used within IM application
		p2ptransfertype	“Direction of P2P file transfer. 1: Upload,
			2: Download”
		md5sum 	Checksum of the file transferred
		dict_tags 	Content Filter dictionary tags matched
		filelocation 	File Path
		virusname 	Virus Name
		dict_match_count 	Keyword Count
		p2pdetails 	P2P File Name
		cookie 	Cookie
		streams 	Number of streams used to download file
		message 	Message Details
		filesrc_user_name 	FTP Server
		user_gp 	FTP Server Group
		p2puser 	Account ID of P2P Client
		ftpuser 	Account ID of FTP Client
		chatdetails 	Chat Conversation
		ftpdetails	“Additional information related to FTP
			session (Path)”
		chatuser 	Account ID of IM Client
		pop3user 	POP3 User Name
		destination 	Recipient
		sender 	Sender
		subject 	Email Subject
		attachment 	Attachment name
		merged_file_type 	“It contains mimefile type for attachments
			and file type for downloads”
		pop3mail_detail 	Reserved for future use
		smtpmail_detail 	Reserved for future use
		mailid 	Message ID
		message_id 	Message ID
		smtpfrom 	Mail from field aka “From Header”
		smtprcpt_count 	“rcpt to”(aka To Address) count. Remaining
			rcpt to” mentioned as additional
			recipients
		smtprcpt 	First Recipient Mail Address aka “To
			Address”
		ftpcommand 	FTP Command
		ftpdir 	FTP working directory
		duration 	File transfer time in seconds
		attach_count 	Number of attachments
		failure_info 	Reason of denial
		reason 	Reason of denial
		bytes_received 	Data received by end user
		referer 	URL/webpage last visited
		content_size 	Size of the page/file as specified in
			the HTTP header
		remsub 	Logged relevant information
		locsubext 	Subscription module ID
		locsub 	Subscription module
		exceptionncp 	NCP exception
		exceptiondcp 	DCP exception
		exceptionfts 	FTS exception
		exceptionpop3 	POP3 exception
		exceptionimap 	IMAP exception
		exceptionsmtp 	SMTP exception
		attach_type 	Type of Attachment
		exceptionmain 	Main exception 
		exceptionhttpsize 	HTTP exception (size)
		exceptionhttpextn	HTTP exception (file extension)
		session_id 	HTTP Session ID
		exceptionhttpvirus	HTTP exception (virus)
		exceptionhttpother	“HTTP exception (key match, CTL, BODS,
			thumb, etc)”
		start_time 	IM Session Start Time
		a_p_i 	App Proxy Instance ID
		cache_hash 	MD5 hash of the file
		mrep_reason 	“Reason for Multipart response object
			Restriction block”
		logtype 	Access or Performance
		category_flag 	Optimized Category Flag
		 */

		#endregion Definitions

		#region Properties

		#endregion Properties

		public override object Clone()
		{
			// This schema adds no state of its own, so base.Clone produces the full copy.
			CyberoamContentFilterSchema cloned = new CyberoamContentFilterSchema();

			base.Clone(cloned);

			return cloned;
		}

	}
}
