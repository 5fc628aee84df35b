using System;
using System.Net;
using System.IO;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// SyviNia schema for a single web request.
	/// </summary>
	[Serializable]
	[DisplayName("Sentinel Web")]
	[SyviNia.Common.SummaryOriginDomain( "Status", "Referrer" )]
	[SyviNia.Common.UserInfo( new string[] { "iif([User] != '' && [User] != '-', [User], iif([SourceHost] != '' && [SourceHost] != '-', [SourceHost], [SourceIPPort.Address.ToString]))" } )]
	[FallbackSummary( "User", "Combination of User, Source IP and Source Host", new string[] { "[User]", "[SourceHost]", "[SourceIPPort.Address.ToString]" }, typeof( string ), "User" )]
	public class SentinelWebSchema: WebSchema, ISentinelSchema
	{
		// Shared by reference with any clone, so reading it through one record moves the position
		// seen by the other.
		protected Stream content;
		// Fields start at empty or zero values rather than null, so a record with no data for a
		// column still has a value for reports.
		protected int status = 0;
		protected string protocol = "";
		// The UserInfo expression on the class treats '' and '-' as missing. With User "-" and
		// SourceHost "pc7", the user shown is "pc7". With both missing, the source address is
		// shown.
		protected string sourceHost = "";
		// The port starts at 0. The address is the library's Blank value.
		protected IPEndPoint sourceIPPort = new IPEndPoint( SyviNia.Library.IPHelper.Blank, 0 );
		protected IPEndPoint destinationIPPort = new IPEndPoint( SyviNia.Library.IPHelper.Blank, 0 );
		protected TimeSpan duration = System.TimeSpan.Zero;
		protected string userAgent = "";
		protected SyviNia.Library.WebAddress referrer = SyviNia.Library.WebAddress.None;
		protected string action = "";

		// CONSTRUCTOR
		public SentinelWebSchema()
		{
		}
		
		/// <summary>
		/// Clones the schema and all of its data.
		/// </summary>
		/// <returns>A clone of the object.</returns>
		override public object Clone()
		{
			// The clone is built with the parameterless constructor, so its defaults exist before
			// they are overwritten below.
			SentinelWebSchema clone = new SentinelWebSchema();

			// The base class copies its own fields first. The lines below then add only the fields
			// declared here.
			Clone( clone );
											 
			// The stream, endpoints and referrer are copied as references, not duplicated. Strings
			// and value types are safe to share either way.
			clone.content = this.content;
			clone.protocol = this.protocol;
			clone.sourceHost = this.sourceHost;
			clone.sourceIPPort = this.sourceIPPort;
			// Going through the setter here has the same effect as assigning the field, since the
			// setter only stores the value.
			clone.DestinationIPPort = this.destinationIPPort;
			clone.duration = this.duration;
			clone.UserAgent = this.userAgent;
			clone.status = this.status;
			clone.Referrer = this.referrer;
			clone.Action = this.action;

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
		[Basic, Normalised, ImageName( "Protocol" ), Description( "The protocol that was used to make the connection." )]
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

		/// <summary>
		/// The user agent string reported by the client.
		/// </summary>
		[Normalised, DisplayName( "User Agent" ), ImageName( "Agent" ), Description( "The identifying information that the client browser reports about itself." )]
		public string UserAgent
		{
			get
			{
				return this.userAgent;
			}
			set
			{
				this.userAgent = value;
			}
		}
		
		/// <summary>
		/// The server status code returned for this request.
		/// </summary>
		[Basic, DisplayName( "Status Code" ), ImageName( "StatusCode" ), Description( "The status code that the server sends back to the client." )]
		public int Status
		{
			get
			{
				return this.status;
			}
			set
			{
				this.status = value;
			}
		}
		
		/// <summary>
		/// The referrer string reported by the client.
		/// </summary>
		[Basic, ImageName( "Site" ), Description( "The site that the client reports having been referred from." )]
		public SyviNia.Library.WebAddress Referrer
		{
			get
			{
				return this.referrer;
			}
			set
			{
				this.referrer = value;
			}
		}

		/// <summary>
		/// The type of HTTP request made.
		/// </summary>
		[Basic, Normalised, DisplayName( "HTTP Method" ), ImageName( "HTTPMethod" ), Description( "Indicates the operation that was observed." )]
		public string Action
		{
			get
			{
				return this.action;
			}
			set
			{
				this.action = value;
			}
		}
	}
}
