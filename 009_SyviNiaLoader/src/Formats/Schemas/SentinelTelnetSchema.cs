using System;
using System.Net;
using System.IO;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// SyviNia schema for a single telnet session.
	/// </summary>
	[Serializable]
	[DisplayName( "Sentinel Telnet" )]
	[FallbackSummary( "User", "Combination of Username and Source IP", new string[] { "[User]", "[SourceIPPort.Address.ToString]" }, typeof( string ), "User" )]
	public class SentinelTelnetSchema: TelnetSchema, ISentinelSchema
	{
		// A clone refers to this same stream object, so the read position is shared between the
		// two records.
		protected Stream content;
		// Size and duration start at zero so that summing over records with no data adds nothing.
		protected long size = 0;
		protected string protocol = "";
		protected string sourceHost = "";
		// Set to the Blank address with port 0 rather than null, because the fallback summary
		// reads its Address.
		protected System.Net.IPEndPoint sourceIPPort = new IPEndPoint( SyviNia.Library.IPHelper.Blank, 0 );
		protected System.Net.IPEndPoint destinationIPPort = new IPEndPoint( SyviNia.Library.IPHelper.Blank, 0 );
		protected TimeSpan duration = System.TimeSpan.Zero;

		// CONSTRUCTOR
		public SentinelTelnetSchema()
		{
		}

		/// <summary>
		/// Clones the schema and all of its data.
		/// </summary>
		/// <returns>A clone of the object.</returns>
		override public object Clone()
		{
			// Starts from the defaults, which the base copy and the assignments below then
			// replace.
			SentinelTelnetSchema clone = new SentinelTelnetSchema();

			// Copies the base class fields. A new field in this class stays at its default in the
			// clone unless it is added below.
			Clone( clone );

			// The stream and IPEndPoint values are shared by reference between the clone and the
			// original.
			clone.content = this.content;
			clone.protocol = this.protocol;
			clone.sourceHost = this.sourceHost;
			clone.SourceIPPort = this.sourceIPPort;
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
		/// The size of the telnet session.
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
