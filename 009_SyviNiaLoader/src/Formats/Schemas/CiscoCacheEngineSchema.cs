using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Cisco Cache Engine log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Cisco Cache Engine")]
	public class CiscoCacheEngineSchema : WebSchema
	{
		/// <summary>
		/// This record derives from WebSchema rather than from CiscoMsgSchema like the other Cisco
		/// records.
		/// </summary>
		private TimeSpan elapsed = TimeSpan.Zero;
		private string remoteHostName = "";
		private IPAddress remoteHostIP = IPHelper.Blank;
		private string method = "";
		/// <summary>
		/// Code is a string and Status an int. They are kept as separate fields, and nothing checks
		/// that they agree.
		/// </summary>
		private string code = "";
		private int status = 0;
		private string peerStatus = "";
		private string categoryAction = "";
		private string peerHost = "";
		private string type = "";
		/// <summary>
		/// Starts as an empty array, so code can loop over Categories without a null check until a
		/// caller stores null. The setter keeps the array reference it is given, so later changes
		/// to the caller's array show through.
		/// </summary>
		private string[] categories = new string[0];

		public CiscoCacheEngineSchema()
		{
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
		public string Method
		{
			get { return this.method; }
			set { this.method = value; }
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

		[DisplayName("Peer Status")]
		[Normalised]
		public string PeerStatus
		{
			get { return this.peerStatus; }
			set { this.peerStatus = value; }
		}

		[DisplayName("Category Action")]
		[Normalised]
		public string CategoryAction
		{
			get { return this.categoryAction; }
			set { this.categoryAction = value; }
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

		public string[] Categories
		{
			get { return this.categories; }
			set { this.categories = value; }
		}
	}
}
