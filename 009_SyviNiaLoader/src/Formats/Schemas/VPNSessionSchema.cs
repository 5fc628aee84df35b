using SyviNia.Common;
using SyviNia.Library;
using System;
using System.Net;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Information applicable to all VPN Session objects.
	/// </summary>
	[Serializable]
	[BaseSchema()]
	[DisplayName("All VPN Session Schemas")]
	[ImageName("Server")]
	[FallbackSummary("User", "Combination of User and Remote IP", new string[]{"[User]", "[RemoteIPPort.Address.ToString]"}, typeof(string), "User"
)]
	public abstract class VPNSessionSchema : UserSchema
	{
		private long size = 0;		//	number of bytes uploaded or downloaded
		// Endpoints start at IPHelper.Blank with port 0 instead of null.
		private IPEndPoint remoteIPPort = new IPEndPoint(IPHelper.Blank, 0);
		private IPEndPoint internalIPPort = new IPEndPoint(IPHelper.Blank, 0);
		private TimeSpan duration = TimeSpan.Zero;
		private string sessionAction="";		//	e.g. "connected", "login", "logout", "disconnected"
		
		public VPNSessionSchema(){}

		protected object Clone(VPNSessionSchema cloned)
		{
			base.Clone(cloned);
			// The IPEndPoint objects are copied by reference, so the clone shares them with the
			// original.
			cloned.RemoteIPPort = remoteIPPort;
			cloned.InternalIPPort = internalIPPort;
			cloned.Duration = duration;
			cloned.Size = size;
			cloned.SessionAction = sessionAction;
			return cloned;
		}

		/// <summary>
		/// IP Port of the client machine.
		/// </summary>
		[Basic]
		[DisplayName("Remote")]
		[ImageName("Computer")]
		public IPEndPoint RemoteIPPort
		{
			get
			{
				return remoteIPPort;
			}
			set
			{
				remoteIPPort = value;
			}
		}

		/// <summary>
		/// IP Port of the internal machine.
		/// </summary>
		[Basic]
		[DisplayName("Internal")]
		[ImageName("Computer")]
		public IPEndPoint InternalIPPort
		{
			get
			{
				return internalIPPort;
			}
			set
			{
				internalIPPort = value;
			}
		}

		/// <summary>
		/// How long the session lasted.
		/// </summary>
		[Summable]
		[Basic]
		[DisplayName("Duration")]
		[Description("How long the vpn session lasted")]
		public TimeSpan Duration
		{
			get
			{
				return duration;
			}
			set
			{
				duration = value;
			}
		}


		/// <summary>
		/// Number of bytes uploaded/downloaded under this session.
		/// </summary>
		[Summable]
		[ByteSize]
		[Basic]
		public long Size
		{
			get
			{
				return size;
			}
			set
			{
				size = value;
			}
		}

		/// <summary>
		/// Action e.g. Connection Established, Logon, Logout, Complete.
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Session Action")]
		[ImageName("Action")]
		[Description("")]
		public string SessionAction
		{
			get
			{
				return sessionAction;
			}
			set
			{
				sessionAction = value;
			}
		}
	}
}
