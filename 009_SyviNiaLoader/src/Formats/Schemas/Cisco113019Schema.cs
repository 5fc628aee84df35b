/*
 * Holds the parsed fields of a Cisco 113019 session message: group, peer, session type, duration,
 * byte counts and reason. Each property is a plain wrapper over its field with no validation.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	[DisplayName("Cisco -113019")]
	[Serializable]
	public class Cisco113019Schema : CiscoMsgSchema, ICloneable
	{
		private string group = "", username = "", peerStr = "", sessionType = "", reason = "";
		/// <summary>
		/// Peer and PeerStr are separate fields: setting one never updates the other, so both must
		/// be assigned if both are to carry the peer. Peer starts as IPHelper.Blank and Duration as
		/// TimeSpan.Zero.
		/// </summary>
		private IPAddress peer = IPHelper.Blank;
		private TimeSpan duration = TimeSpan.Zero;
		private long bytesSent = 0, bytesReceived = 0;

		[DisplayName("Group Name")]
		[Normalised]
		public string Group
		{
			get { return group; }
			set { group = value; }
		}

		/// <summary>
		/// Username still stores a value as usual; only its Ignore, Hidden and Obsolete attributes
		/// set it apart from Group.
		/// </summary>
		[Normalised]
		[Ignore]
		[Hidden]
		[Obsolete]
		public string Username
		{
			get { return username; }
			set { username = value; }
		}

		[DisplayName("Peer IP")]
		[Basic]
		[ImageName("Computer")]
		public IPAddress Peer
		{
			get { return peer; }
			set { peer = value; }
		}

		[DisplayName("Peer")]
		[Normalised]
		public string PeerStr
		{
			get { return peerStr; }
			set { peerStr = value; }
		}

		[DisplayName("Session Type")]
		[Normalised]
		public string SessionType
		{
			get { return sessionType; }
			set { sessionType = value; }
		}

		[DisplayName("Duration")]
		public TimeSpan Duration
		{
			get { return duration; }
			set { duration = value; }
		}

		[DisplayName("Bytes Sent")]
		[Summable]
		[ByteSize]
		public long BytesSent
		{
			get { return bytesSent; }
			set { bytesSent = value; }
		}

		[DisplayName("Bytes Received")]
		[Summable]
		[ByteSize]
		public long BytesReceived
		{
			get { return bytesReceived; }
			set { bytesReceived = value; }
		}

		[DisplayName("Reason")]
		[Normalised]
		public string Reason
		{
			get { return reason; }
			set { reason = value; }
		}
	}
}
