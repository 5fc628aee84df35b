using System;
using System.Net;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Live tracking logs 
	/// </summary>
	[Serializable]
	[DisplayName( "Live Tracking Log"  )]
	[FallbackSummary( "User", "Combination of Username and Source IP", new string[] { "[User]", "[UserIP.ToString]" }, typeof( string ), "User" )]
	[Summary( "Sender", "", "[User]", "Sender" )]
	[Summary( "Recipient", "", "[Destination]", "Recipient" )]
	public class SyviNiaLiveTrackingSchema: UserSchema
	{
		// Fields are private, not protected as in the other schemas, so a subclass must go through
		// the properties.
		private long size = 0;
		// Holds an address with no port. The fallback summary uses [UserIP.ToString] instead of an
		// endpoint's Address.
		private IPAddress userIP = SyviNia.Library.IPHelper.Blank;
		private string protocol = "";
		private string alert = "";
		// Feeds the Recipient summary. The Sender summary reads [User], which comes from the base
		// class.
		private string destination = "";
		// Starts as WebAddress.None rather than null.
		private SyviNia.Library.WebAddress site = SyviNia.Library.WebAddress.None;
		private string subject = "";
		// Size and duration are summable and start at zero, so records without values leave totals
		// unchanged.
		private TimeSpan duration = System.TimeSpan.Zero;

		// This class defines no Clone override, so cloning it gives only what the base class
		// copies.
		public SyviNiaLiveTrackingSchema()
		{
		}

		/// <summary>
		/// The IP connection associated with the information.
		/// </summary>
		[Basic, DisplayName( "Source" ), ImageName( "Computer" ), Description( "" )]
		public IPAddress UserIP
		{
			get
			{
				return this.userIP;
			}
			set
			{
				this.userIP = value;
			}
		}

		/// <summary>
		/// The network protocol connection associated with the information.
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
		/// The name of the live tracking alert.
		/// </summary>
		[Basic, Normalised, DisplayName( "Alert Name" ), ImageName( "InstantMessage" ), Description( "The name of the alert." )]
		public string Alert
		{
			get
			{
				return this.alert;
			}
			set
			{
				this.alert = value;
			}
		}

		/// <summary>
		/// The name of the live tracking alert destination.
		/// </summary>
		[Basic, Normalised, ImageName( "Computer" ), Description( "The destination of the information."  )]
		public string Destination
		{
			get
			{
				return this.destination;
			}
			set
			{
				this.destination = value;
			}
		}

		/// <summary>
		/// The email site that the message originated from.
		/// </summary>
		[Basic, ImageName( "Site" )]
		public SyviNia.Library.WebAddress Site
		{
			get
			{
				return this.site;
			}
			set
			{
				this.site = value;
			}
		}

		/// <summary>
		/// The email subject associated with the information.
		/// </summary>
		[Basic, Normalised, ImageName( "Subject" ), Description( "The subject of the alert." )]
		public string Subject
		{
			get
			{
				return this.subject;
			}
			set
			{
				this.subject = value;
			}
		}

		/// <summary>
		/// The size of the alert message.
		/// </summary>
		[ByteSize, Summable, Basic]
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
		/// The amount of time required to send the alert.
		/// </summary>
		[Summable, Basic]
		public TimeSpan Duration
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
