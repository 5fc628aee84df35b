using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// WatchGuard XML traffic record: the addresses, interfaces and policy of the connection.
	/// </summary>
	[Serializable]
	[DisplayName("Watchguard Traffic")]
	public class WatchguardTrafficSchema : WatchguardXmlSchema
	{
		private string disp = "";
		private string dstIntf = "";
		private string srcIntf = "";
		private int rc = 0;
		private string policy = "";
		private string pr = "";
		private string dst_user = "";
		private string src_user = "";
		private string dir = "";
		private IPEndPoint srcIPPort = IPHelper.BlankEndPoint;
		private IPEndPoint dstIPPort = IPHelper.BlankEndPoint;
		private IPEndPoint dstNatIPPort = IPHelper.BlankEndPoint;
		private IPEndPoint srcNatIPPort = IPHelper.BlankEndPoint;

		public WatchguardTrafficSchema()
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
		protected object Clone(WatchguardTrafficSchema cloned)
		{
			base.Clone(cloned);
			cloned.disp = this.disp;
			cloned.dstIntf = this.dstIntf;
			cloned.srcIntf = this.srcIntf;
			cloned.rc = this.rc;
			cloned.policy = this.policy;
			cloned.pr = this.pr;
			cloned.dst_user = this.dst_user;
			cloned.src_user = this.src_user;
			cloned.dir = this.dir;
			cloned.srcIPPort = this.srcIPPort;
			cloned.dstIPPort = this.dstIPPort;
			cloned.dstNatIPPort = this.dstNatIPPort;
			cloned.srcNatIPPort = this.srcNatIPPort;
			return cloned;
		}
	}
}
