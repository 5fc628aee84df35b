using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one I Prism WELF Syslog Log log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("I Prism WELF Syslog Log")]
	public class IPrismWELFSyslogLogSchema : WebSchema
	{
		/// <summary>
		/// Every field starts as a non-null blank value until the line fills it. Both addresses
		/// start as IPHelper.Blank, not null.
		/// </summary>
		private string id = "";
		private IPAddress fw = IPHelper.Blank;
		private int pri = 0;
		private IPAddress src = IPHelper.Blank;
		private string cat_page = "";
		private string cat_action = "";
		private string op = "";
		/// <summary>
		/// Both numbers stay 0 when the line leaves them out, so 0 cannot be told apart from a
		/// logged 0.
		/// </summary>
		private int result = 0;

		/// <summary>
		/// Stays TimeSpan.Zero when the line carries no duration.
		/// </summary>
		private TimeSpan duration = TimeSpan.Zero;

		public IPrismWELFSyslogLogSchema()
		{
		}

		[Normalised]
		public string Id
		{
			get { return this.id; }
			set { this.id = value; }
		}

		[Normalised]
		public IPAddress Fw
		{
			get { return this.fw; }
			set { this.fw = value; }
		}

		public int Pri
		{
			get { return this.pri; }
			set { this.pri = value; }
		}

		[Normalised]
		public IPAddress Src
		{
			get { return this.src; }
			set { this.src = value; }
		}

		[DisplayName("Cat Page")]
		[Normalised]
		public string Cat_page
		{
			get { return this.cat_page; }
			set { this.cat_page = value; }
		}

		[DisplayName("Cat Action")]
		[Normalised]
		public string Cat_action
		{
			get { return this.cat_action; }
			set { this.cat_action = value; }
		}

		[Normalised]
		public string Op
		{
			get { return this.op; }
			set { this.op = value; }
		}

		public int Result
		{
			get { return this.result; }
			set { this.result = value; }
		}

		public TimeSpan Duration
		{
			get { return this.duration; }
			set { this.duration = value; }
		}
	}
}
