using System;
using SyviNia.Common;
using SyviNia.Loader;

namespace SyviNia.Loader.Formats.Schemas
{
	/*
		<148> Mar  1 02:00:36 id=420-115-00 seq=4333702 timestamp=1267398036 firewall=firewall device=500 fw_act=allow cat=305 reason=0 src=10.0.0.1 dst=10.0.0.2 proto=tcp rc=0 src_if=eth0 dst_if=eth1 xlt_src=-1 xlt_sport=-1 xlt_dst=-1 xlt_dport=-1 si=0xc05be300 sess_id=0xc05e0700 info
		<148> 			=pfw xlt_sv=-1 xlt_dv=-1

		$info =	sf=0xc03c6600 f1=0xc03c6640 abf=0xc03c6740 if_in=0xc039d400 if_out=0xc0545800 xlt_src_sn=0x0 xlt_dst_sn=0x0 route=0 p_index=0x0 type=conn ethtype=0x00000800 rqmf=0x02000006 nmf=0x02000100 zone=0 wl_id=0 req_fw_entry=0xfc00020d cons_ctxid=4316493 verd=0xc001 pfw_cr=0xc03c6007 pfw_idx=0 iph_index=0 rts=0 rcb=0x8000 val_err=authorization failed vc=0 pfw_rcount=5 pfw_pcount=1 user=non- type=yodamain sc=1 sp=56648 dp=18234 proto=tcp 
		Tue Mar  1 01:00:36 2016
		ts=0 id=<pfw> vl=0

		Some times there is no 'vc' number?
		*/

	[SyviNia.Common.DisplayName("Generic Astaro Syslog Format")]
	public class AstaroNativeSyslogSchema : NativeSyslogSchema
	{
		/// <summary>
		/// These properties have one-letter names and are kept as raw strings. Their DisplayName
		/// labels mark their meaning as uncertain.
		/// </summary>
		private string c;
		private string l;
		private string n;
		private string act;
		private string rec;
		/// <summary>
		/// The ports are stored as int and are kept separate from any endpoint.
		/// </summary>
		private int srcPort;
		private int dstPort;
		private string type;
		private string user;
		private string src_if;
		private string dst_if;
		/// <summary>
		/// The total, source and destination sizes are kept as separate fields, and nothing here
		/// adds them up.
		/// </summary>
		private long size;
		private long srcSize;
		private long dstSize;

		#region Definitions

		/// <summary>
		/// The question mark in this DisplayName is shown to users exactly as written.
		/// </summary>
		[Normalised]
		[DisplayName("Level?")]
		public string C
		{
			get { return c; }
			set { c = value; }
		}

		[Normalised]
		[DisplayName("Value?")]
		public string L
		{
			get { return l; }
			set { l = value; }
		}

		[Normalised]
		[DisplayName("Process ID")]
		public string N
		{
			get { return n; }
			set { n = value; }
		}

		[Normalised]
		[DisplayName("Activity")]
		public string Act
		{
			get { return act; }
			set { act = value; }
		}

		[Normalised]
		[DisplayName("Record ID")]
		public string Rec
		{
			get { return rec; }
			set { rec = value; }
		}

		[DisplayName("Source Port")]
		public int SrcPort
		{
			get { return srcPort; }
			set { srcPort = value; }
		}

		[DisplayName("Destination Port")]
		public int DstPort
		{
			get { return dstPort; }
			set { dstPort = value; }
		}

		[Normalised]
		[DisplayName("Type")]
		public string Type
		{
			get { return type; }
			set { type = value; }
		}

		/// <summary>
		/// BreakType.Word tells normalisation to split this value on word boundaries.
		/// </summary>
		[Normalised(BreakType.Word)]
		[DisplayName("User")]
		public string User
		{
			get { return user; }
			set { user = value; }
		}

		[Normalised(BreakType.Word)]
		[DisplayName("Source Interface")]
		public string SrcInterface
		{
			get { return src_if; }
			set { src_if = value; }
		}

		[Normalised(BreakType.Word)]
		[DisplayName("Destination Interface")]
		public string DstInterface
		{
			get { return dst_if; }
			set { dst_if = value; }
		}

		[DisplayName("Size")]
		public long Size
		{
			get { return size; }
			set { size = value; }
		}

		[DisplayName("Source Size")]
		public long SrcSize
		{
			get { return srcSize; }
			set { srcSize = value; }
		}

		[DisplayName("Destination Size")]
		public long DstSize
		{
			get { return dstSize; }
			set { dstSize = value; }
		}

		#endregion Definitions

		#region Duh

		/*
		id=420-115-00 seq=55347474 timestamp=1267399912 firewall=firewall device=500 fw_act=[drop|allow] cat=6000 reason=0 src=10.0.0.1 dst=10.1.4.34 
		proto=1 (icmp proto # for more see: function get_port_list_by_group(&$port_arry, $groupid=1))
		rc=0 src_if=eth0 dst_if=eth1 si=0xc05e6b80 sess_id=0xc06ea680 
		info src_if=eth0 dst_if=eth1 if_in=0xc032e800 if_out=0xc03e7400 src_page=0xc055a000 dst_page=0xc0c9a000 src_pos=78 dst_pos=0 src_size=69 dst_size=4 type=data length=69 time=1267399913.25 abf=0xff00000 rule_id=5 shaper_id=10 sh_chunk=28 new_chain=1 vpn=0 state=0 conn_flags=40004 dpi_type=21 proto=icmp
		rec_id=420-115-00:55347474 
		*/

		#endregion Duh
	}
}
