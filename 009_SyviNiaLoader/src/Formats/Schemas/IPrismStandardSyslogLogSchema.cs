using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one I Prism Standard Syslog Log log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("I Prism Standard Syslog Log")]
	public class IPrismStandardSyslogLogSchema : WebSchema
	{
		/// <summary>
		/// Every field starts as a non-null blank value, so an unfilled field reads as empty rather
		/// than null.
		/// </summary>
		private string protocol = "";
		private TimeSpan elapsed = TimeSpan.Zero;
		private string remoteHostName = "";
		private IPAddress remoteHostIP = IPHelper.Blank;
		private string code = "";
		/// <summary>
		/// 0 is outside the HTTP range 100 to 599, so it marks a status the line did not give.
		/// </summary>
		private int status = 0;
		private string method = "";
		private string peerStatus = "";
		private string peerHost = "";
		private string type = "";
		private string categoryAction = "";
		/// <summary>
		/// Starts as an empty array, not null, so a loop over it on a line with no categories runs
		/// zero times.
		/// </summary>
		private string[] categories = new string[0];

		public IPrismStandardSyslogLogSchema()
		{
		}

		[Normalised]
		public string Protocol
		{
			get { return this.protocol; }
			set { this.protocol = value; }
		}

		public TimeSpan Elapsed
		{
			get { return this.elapsed; }
			set { this.elapsed = value; }
		}

		[DisplayName("Remote Host Name")]
		[Normalised]
		public string RemoteHostName
		{
			get { return this.remoteHostName; }
			set { this.remoteHostName = value; }
		}

		[DisplayName("Remote Host IP")]
		[Normalised]
		public IPAddress RemoteHostIP
		{
			get { return this.remoteHostIP; }
			set { this.remoteHostIP = value; }
		}

		[Normalised]
		public string Code
		{
			get { return this.code; }
			set { this.code = value; }
		}

		public int Status
		{
			get { return this.status; }
			set { this.status = value; }
		}

		[Normalised]
		public string Method
		{
			get { return this.method; }
			set { this.method = value; }
		}

		[DisplayName("Peer Status")]
		[Normalised]
		public string PeerStatus
		{
			get { return this.peerStatus; }
			set { this.peerStatus = value; }
		}

		[DisplayName("Peer Host")]
		[Normalised]
		public string PeerHost
		{
			get { return this.peerHost; }
			set { this.peerHost = value; }
		}

		[Normalised]
		public string Type
		{
			get { return this.type; }
			set { this.type = value; }
		}

		[DisplayName("Category Action")]
		[Normalised]
		public string CategoryAction
		{
			get { return this.categoryAction; }
			set { this.categoryAction = value; }
		}

		public string[] Categories
		{
			// The array itself is handed out and taken in without a copy, so changing its items
			// changes this record.
			get { return this.categories; }
			set { this.categories = value; }
		}

		/// <summary>The number of fields in a line of this log.</summary>
		public int Count()
		{
			// A fixed number, not counted from the properties. It stays 12 until changed by hand.
			return 12;
		}
	}
}
