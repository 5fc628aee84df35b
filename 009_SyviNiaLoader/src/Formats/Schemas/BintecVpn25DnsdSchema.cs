using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Bintec Vpn25 Dnsd log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Bintec Vpn25 Dnsd")]
	public class BintecVpn25DnsdSchema : BintecVpn25BaseSchema
	{
		private IPEndPoint forwardingIP = IPHelper.BlankEndPoint;
		private string forwardingID = "";
		private string action = "";
		private IPAddress resolvedIP = IPHelper.Blank;
		private IPEndPoint serverIP = IPHelper.BlankEndPoint;
		private string serverID = "";
		private WebAddress site = WebAddress.None;

		public BintecVpn25DnsdSchema()
		{
		}

		[DisplayName("Forwarding IP")]
		public IPEndPoint ForwardingIP
		{
			get { return this.forwardingIP; }
			set { this.forwardingIP = value; }
		}

		[DisplayName("Forwarding ID")]
		[Normalised]
		public string ForwardingID
		{
			get { return this.forwardingID; }
			set { this.forwardingID = value; }
		}

		[Normalised]
		public string Action
		{
			get { return this.action; }
			set { this.action = value; }
		}

		[DisplayName("Resolved IP")]
		[Normalised]
		public IPAddress ResolvedIP
		{
			get { return this.resolvedIP; }
			set { this.resolvedIP = value; }
		}

		[DisplayName("Server IP")]
		public IPEndPoint ServerIP
		{
			get { return this.serverIP; }
			set { this.serverIP = value; }
		}

		[DisplayName("Server ID")]
		[Normalised]
		public string ServerID
		{
			get { return this.serverID; }
			set { this.serverID = value; }
		}

		[Normalised]
		public WebAddress Site
		{
			get { return this.site; }
			set { this.site = value; }
		}
	}
}
