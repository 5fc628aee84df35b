using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// WatchGuard XML proxy record: the fields every proxy log line carries.
	/// </summary>
	[Serializable]
	[DisplayName("Watchguard Proxy Log")]
	public class WatchguardProxyLogSchema : WatchguardXmlSchema
	{
		/// <summary>
		/// Every field starts as a non-null blank value until the record is filled.
		/// </summary>
		private string disp = "";
		private string dstIntf = "";
		private string srcIntf = "";
		/// <summary>
		/// Stays 0 when the record leaves it out.
		/// </summary>
		private int rc = 0;
		private string msg = "";
		private string rule_name = "";
		private string proxy_act = "";
		private string proc_id = "";
		private string type = "";
		private string policy = "";
		private string pr = "";
		private string dst_user = "";
		private string src_user = "";
		private string dir = "";
		/// <summary>
		/// All four endpoints start as IPHelper.BlankEndPoint, not null, so a record without NAT
		/// still has all four set.
		/// </summary>
		private IPEndPoint srcIPPort = IPHelper.BlankEndPoint;
		private IPEndPoint dstIPPort = IPHelper.BlankEndPoint;
		private IPEndPoint dstNatIPPort = IPHelper.BlankEndPoint;
		private IPEndPoint srcNatIPPort = IPHelper.BlankEndPoint;

		public WatchguardProxyLogSchema()
		{
		}

		[Normalised]
		public string Disp
		{
			get { return this.disp; }
			set { this.disp = value; }
		}

		[DisplayName("Dst Intf")]
		[Normalised]
		public string DstIntf
		{
			get { return this.dstIntf; }
			set { this.dstIntf = value; }
		}

		[DisplayName("Src Intf")]
		[Normalised]
		public string SrcIntf
		{
			get { return this.srcIntf; }
			set { this.srcIntf = value; }
		}

		public int Rc
		{
			get { return this.rc; }
			set { this.rc = value; }
		}

		[Normalised]
		public string Msg
		{
			get { return this.msg; }
			set { this.msg = value; }
		}

		[DisplayName("Rule Name")]
		[Normalised]
		public string Rule_name
		{
			get { return this.rule_name; }
			set { this.rule_name = value; }
		}

		[DisplayName("Proxy Act")]
		[Normalised]
		public string Proxy_act
		{
			get { return this.proxy_act; }
			set { this.proxy_act = value; }
		}

		[DisplayName("Proc Id")]
		[Normalised]
		public string Proc_id
		{
			get { return this.proc_id; }
			set { this.proc_id = value; }
		}

		[Normalised]
		public string Type
		{
			get { return this.type; }
			set { this.type = value; }
		}

		[Normalised]
		public string Policy
		{
			get { return this.policy; }
			set { this.policy = value; }
		}

		[Normalised]
		public string Pr
		{
			get { return this.pr; }
			set { this.pr = value; }
		}

		[DisplayName("Dst User")]
		[Normalised]
		public string Dst_user
		{
			get { return this.dst_user; }
			set { this.dst_user = value; }
		}

		[DisplayName("Src User")]
		[Normalised]
		public string Src_user
		{
			get { return this.src_user; }
			set { this.src_user = value; }
		}

		[Normalised]
		public string Dir
		{
			get { return this.dir; }
			set { this.dir = value; }
		}

		[DisplayName("Src IP Port")]
		public IPEndPoint SrcIPPort
		{
			get { return this.srcIPPort; }
			set { this.srcIPPort = value; }
		}

		[DisplayName("Dst IP Port")]
		public IPEndPoint DstIPPort
		{
			get { return this.dstIPPort; }
			set { this.dstIPPort = value; }
		}

		[DisplayName("Dst Nat IP Port")]
		public IPEndPoint DstNatIPPort
		{
			get { return this.dstNatIPPort; }
			set { this.dstNatIPPort = value; }
		}

		[DisplayName("Src Nat IP Port")]
		public IPEndPoint SrcNatIPPort
		{
			get { return this.srcNatIPPort; }
			set { this.srcNatIPPort = value; }
		}

		/// <summary>
		/// Copies the fields of this level into cloned after the levels below; returns cloned.
		/// </summary>
		protected object Clone(WatchguardProxyLogSchema cloned)
		{
			// The levels below fill their fields first, then this level adds its own. Taking the
			// target as a parameter lets each level fill the same instance.
			base.Clone(cloned);
			cloned.disp = this.disp;
			cloned.dstIntf = this.dstIntf;
			cloned.srcIntf = this.srcIntf;
			cloned.rc = this.rc;
			cloned.msg = this.msg;
			cloned.rule_name = this.rule_name;
			cloned.proxy_act = this.proxy_act;
			cloned.proc_id = this.proc_id;
			cloned.type = this.type;
			cloned.policy = this.policy;
			cloned.pr = this.pr;
			cloned.dst_user = this.dst_user;
			cloned.src_user = this.src_user;
			cloned.dir = this.dir;
			// IPEndPoint is a class, so the clone shares these four objects with this record.
			// Changing an Address or Port on one shows in the other.
			cloned.srcIPPort = this.srcIPPort;
			cloned.dstIPPort = this.dstIPPort;
			cloned.dstNatIPPort = this.dstNatIPPort;
			cloned.srcNatIPPort = this.srcNatIPPort;
			// The same object that was passed in, now filled at every level up to this one.
			return cloned;
		}
	}
}
