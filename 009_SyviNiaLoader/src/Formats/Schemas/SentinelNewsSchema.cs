using System;
using System.Net;
using System.IO;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// SyviNia schema for a single news item.
	/// </summary>
	[Serializable]
	[DisplayName( "Sentinel News" )]
	[FallbackSummary( "User", "Combination of Username and Source IP", new string[] { "[User]", "[SourceIPPort.Address.ToString]" }, typeof( string ), "User" )]
	public class SentinelNewsSchema: NewsSchema, ISentinelSchema
	{
		// A clone points to the same stream as the original, so reading through either one
		// advances the other.
		protected Stream content;
		// Size and duration are summable columns and start at zero, so a record with no values
		// adds nothing to a total.
		protected long size = 0;
		protected string protocol = "";
		protected string sourceHost = "";
		// Starts at the library's Blank address with port 0, never null. The fallback summary
		// reads the Address of this value.
		protected System.Net.IPEndPoint sourceIPPort = new IPEndPoint( SyviNia.Library.IPHelper.Blank, 0 );
		protected string destHost = "";
		protected System.Net.IPEndPoint destinationIPPort = new IPEndPoint( SyviNia.Library.IPHelper.Blank, 0 );
		protected TimeSpan duration = System.TimeSpan.Zero;

		// CONSTRUCTOR
		public SentinelNewsSchema()
		{
		}

		/// <summary>
		/// Clones the schema and all of its data.
		/// </summary>
		/// <returns>A clone of the object.</returns>
		override public object Clone()
		{
			// A new instance gets field defaults. The base copy and the assignments below then
			// overwrite them.
			SentinelNewsSchema clone = new SentinelNewsSchema();

			// Copies the fields held by the base class. Each field added to this class also needs
			// its own line below.
			Clone( clone );

			// These are reference copies. The clone shares the stream and both endpoint objects
			// rather than holding duplicates.
			clone.content = this.content;
			clone.protocol = this.protocol;
			clone.sourceHost = this.sourceHost;
			clone.SourceIPPort = this.sourceIPPort;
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
		[Basic, Normalised, DisplayName( "Source Host" ), ImageName( "Computer" ), Description( "Name of the computer that made the request." )]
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
		/// The size of the news message.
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
