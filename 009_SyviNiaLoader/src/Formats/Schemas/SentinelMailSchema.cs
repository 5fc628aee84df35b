using System;
using System.Net;
using System.IO;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// SyviNia schema for a single mail request.
	/// </summary>
	[Serializable]
	[DisplayName( "Sentinel Email" )]
	[ FallbackSummary( "User", "Combination of Sender and Source IP", new string[] { "[Sender]", "[SourceIPPort.Address.ToString]" }, typeof( string ), "User" ) ]
	public class SentinelMailSchema: EmailSchema, ISentinelSchema
	{
		// Any clone holds this same stream object, so both share one read position.
		protected Stream content;
		// Size is summed in reports, so it starts at 0 rather than at an unset value.
		protected long size = 0;
		protected string protocol = "";
		protected string sourceHost = "";
		// Source and destination start at the library's Blank address with port 0. The fallback
		// summary falls back to the address text when Sender is missing.
		protected System.Net.IPEndPoint sourceIPPort = new IPEndPoint( SyviNia.Library.IPHelper.Blank, 0 );
		protected string destHost = "";
		protected System.Net.IPEndPoint destinationIPPort = new IPEndPoint( SyviNia.Library.IPHelper.Blank, 0 );
		protected TimeSpan duration = System.TimeSpan.Zero;

		// CONSTRUCTOR
		public SentinelMailSchema()
		{
		}

		/// <summary>
		/// Clones the schema and all of its data.
		/// </summary>
		/// <returns>A clone of the object.</returns>
		override public object Clone()
		{
			// The clone's own defaults are replaced below, after the base class has copied its
			// fields.
			SentinelMailSchema clone = new SentinelMailSchema();

			// The base class fields are copied here. Fields declared in this class must be added
			// to the list below by hand, or the clone keeps their defaults.
			Clone( clone );

			// The stream and IPEndPoint objects are copied as references, so the clone and the
			// original point to the same instances.
			clone.content = this.content;
			clone.protocol = this.protocol;
			clone.sourceHost = this.sourceHost;
			clone.sourceIPPort = this.sourceIPPort;
			clone.destHost = this.destHost;
			clone.DestinationIPPort = this.destinationIPPort;
			clone.size = this.size;
			clone.duration = this.duration;

			return clone;
		}

		// EXTRA PROPERTIES
		/// <summary>
		/// The data captured.
		/// </summary>
		[Hidden]
		[Description("The captured data.")]
		public System.IO.Stream Content
		{
			get
			{
				return this.content;
			}
			set
			{
				this.content = value;
			}
		}

		// EXTRA PROPERTIES
		/// <summary>
		/// The protocol that was used for the request.
		/// </summary>
		[Basic, Normalised( "Protocol" ), ImageName( "Protocol" ), Description( "The protocol that was used to make the connection." )]
		public string Protocol
		{
			get
			{
				return this.protocol;
			}
			set
			{
				this.protocol = value;
			}
		}

		/// <summary>
		/// The host the request was made from.
		/// </summary>
		[Basic, Normalised, DisplayName( "Source Host" ), ImageName( "Computer" ), Description( "The name of the computer that made the request." )]
		public string SourceHost
		{
			get
			{
				return this.sourceHost;
			}
			set
			{
				this.sourceHost = value;
			}
		}

		/// <summary>
		/// The source IP address and port being used for the session.
		/// </summary>
		[Basic, DisplayName( "Source" ), ImageName( "Computer" ), Description( "This is the IP address of the client (remote host) and the port that was used, which made the request to the server." )]
		public System.Net.IPEndPoint SourceIPPort
		{
			get
			{
				return this.sourceIPPort;
			}
			set
			{
				this.sourceIPPort = value;
			}
		}
 
		/// <summary>
		/// The host the request was send to.
		/// </summary>
		[Basic, Normalised, DisplayName( "Destination Host" ), ImageName( "Computer" ), Description( "The name of the computer that provided the service." )]
		public string DestHost
		{
			get
			{
				return this.destHost;
			}
			set
			{
				this.destHost = value;
			}
		}

		/// <summary>
		/// The destination IP address and port being used for the session.
		/// </summary>
		[Basic, DisplayName( "Destination" ), ImageName( "Computer" ), Description( "The network IP address for the remote computer that provides service to the current connection and the port used." )]
		public System.Net.IPEndPoint DestinationIPPort
		{
			get
			{
				return this.destinationIPPort;
			}
			set
			{
				this.destinationIPPort = value;
			}
		}

		/// <summary>
		/// The size of the mail message.
		/// </summary>
		[ByteSize, Basic, Summable]
		public long Size
		{
			get
			{
				return this.size;
			}
			set
			{
				this.size = value;
			}
		}

		/// <summary>
		/// The amount of time the request took.
		/// </summary>
		[Summable, Basic, Description( "The time take to perform the action." )]
		public System.TimeSpan Duration
		{
			get
			{
				return this.duration;
			}
			set
			{
				this.duration = value;
			}
		}
	}
}
