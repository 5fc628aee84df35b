/*
 * Holds the parsed fields of a Cisco 713050 message: group, reason, a peer address and the remote
 * and local proxy addresses, each as a plain property over a private field.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	[DisplayName("Cisco -713050")]
	[Serializable]
	public class Cisco713050Schema : CiscoMsgSchema, ICloneable
	{
		private string group = "", username = "", reason = "";
		/// <summary>
		/// All three addresses start at IPHelper.Blank, so an address that is never assigned reads
		/// as that blank value.
		/// </summary>
		private IPAddress peer = IPHelper.Blank, remoteProxy = IPHelper.Blank, localProxy = IPHelper.Blank;

		[DisplayName("Group Name")]
		[Normalised]
		public string Group
		{
			get { return group; }
			set { group = value; }
		}

		[Normalised]
		[Ignore]
		[Hidden]
		[Obsolete]
		public string Username
		{
			get { return username; }
			set { username = value; }
		}

		[DisplayName("Peer Address")]
		public IPAddress Peer
		{
			get { return peer; }
			set { peer = value; }
		}

		[DisplayName("Reason")]
		[Normalised]
		public string Reason
		{
			get { return reason; }
			set { reason = value; }
		}

		[DisplayName("Remote Proxy")]
		public IPAddress RemoteProxy
		{
			get { return remoteProxy; }
			set { remoteProxy = value; }
		}

		[DisplayName("Local Proxy")]
		public IPAddress LocalProxy
		{
			get { return localProxy; }
			set { localProxy = value; }
		}
	}
}
