using System;
using System.Text.RegularExpressions;
using SyviNia.Common;
using SyviNia.Loader;

namespace SyviNia.Loader.Formats.Schemas
{
	/*
	 * The Cyberoam AntiVirus schema inherits most of the values
	 * and is almost identical to the base schema for the Cyberoam IPS
	 * and event. 
	 */

	/* 
	 * While not documented in the file, some of the HTTP fields such as referal, useragent
	 * exists in the log file, maybe not logging those either changes multiple actions such as
	 * ftp logging or protocol logging or likely just not set on all of them?
	 */

	[Serializable]
	[DisplayName("Cyberoam AntiVirus Log")]
	public class CyberoamAntiVirusSchema : CyberoamBaseSchema
	{
		#region Log Components

		/// <summary>
		/// The new keyword hides the base enum, and AntiVirus is its only member.
		/// </summary>
		public new enum LogComponents
		{
			AntiVirus,
		};

		#endregion Log Components

		#region Log Subtypes

		/// <summary>
		/// This enum is empty, so it has no named values yet.
		/// </summary>
		public enum LogSubtypes
		{
		};

		/// <summary>
		/// This enum is empty, and nothing in this class reads it.
		/// </summary>
		public enum MimeFileTypes
		{
		};

		#endregion Log Subtypes

		#region Definitions

		/*
		#Date 		Date in YYYY:MM:DD format
		time 		Time in HH:MM:SS format
		device_name 	IP Address of Cyberoam
		device_id 	Serial ID of Cyberoam
		log_type 	Type of Log (eg Firewall, IPS,
			Virus logs)
		timezone 	Time zone
		log_id 	Log ID
		log_component 	Subsystem logging this entry (FW,
			IPS, WAF, AV, AS)
		log_subtype 	Operation that was logged (eg HTTP,
			FTP)
		status 	Transaction status (if applicable)
		priority 	Severity
		fw_rule_id 	Firewall rule ID for firewall actions
			(such as: allowed/dropped
			connections)
		dpi_rule_id 	DPI rule ID to denote reason for
			dropping connection
		user_name 	User name during firewall
			authentication
		user_gp 	Name of User Group
		iap 	Specifies if the rule is an Internet
			Access Policy
		ips_policy_id 	ID of Policy that was matched
		appfilter_policy_id 	ID of Policy that was matched
		application 	Application ID
		application_risk 	Severity level of the application (scale:
			1 to 5)
		application_technology 	Classification Technology of Layer 7
			application
		application_category 	Category of application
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
		rpc_prog_version RPC Program Version
		href 	URL/webpage visited
		category 	Category of URL
		category_type 	Classification system for URL
		reason 	Edited Record status
		referer 	URL/webpage last visited
		user_agent 	Type of browser
		src_user_name 	Source User Name determined by
			Directory Services
		src_user_gp 	Source User's Group determined by
			Directory Services
		src_computer_name 	Source computer's Host Name/FQDN
		src_domain 	Source Domain Name
		content_type 	Content type as specified in the
			HTTP header
		file_type 	File Type as detected by Cyberoam's
			File Classifier
		exceptionncp
		exceptiondcp
		exceptionfts
		exceptionpop3
		exceptionimap
		exceptionsmtp
		exceptionmain
		exceptionhttpvirus
		exceptionhttpsize
		exceptionhttpother
		 */

		#endregion Definitions

		#region Properties

		#endregion Properties

		public override object Clone()
		{
			// No fields are declared here, so base.Clone copies the complete record.
			CyberoamAntiVirusSchema cloned = new CyberoamAntiVirusSchema();

			base.Clone(cloned);

			return cloned;
		}

	}
}
