/*
 * Holds one result row from SpeedTest-Cli CSV output as a BaseSchema subclass: server ID, sponsor,
 * server hostname, distance, ping, download and upload rates, share text and client address. The
 * numeric measurements are stored as long, so fractional readings cannot be held and must be
 * converted by whoever assigns them. Each property is a direct get/set over its field, with no
 * conversion.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Controls;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Schema storing fields from SpeedTest-Cli
	/// </summary>
    [Serializable]
    [DisplayName("SpeedTest-Cli Csv")]
    [ImageName("Network")]
    public class SpeedTestCsvSchema : BaseSchema
	{
		private long iD = 0;
		private string sponsor = "";
		private string serverHostname = "";
		private long distance = 0;
		private long ping = 0;
		private long download = 0;
		private long upload = 0;
		private string share = "";
		private IPAddress iPAddress = IPAddress.Any;

		public SpeedTestCsvSchema()
		{
		}

		public override object Clone()
		{
			throw new System.Exception("The method or operation is not implemented.");
		}
		#region "Properties"
		/// <summary>
		/// The server ID is a long and carries Message, as do Ping, Download and Upload.
		/// </summary>
		[Message]
		[DisplayName("Server ID")]
		[ImageName("Id")]
		[Description("The ID of the server")]
		public long ID
		{
			get
			{
				return iD;
			}
			set
			{
				iD = value;
			}
		}

		[Basic]
		[Normalised]
		[ImageName("Message")]
		[Description("Sponsor for this speed test")]
		public string Sponsor
		{
			get
			{
				return sponsor;
			}
			set
			{
				sponsor = value;
			}
		}

		[Basic]
		[Normalised]
		[DisplayName("Server Name")]
		[ImageName("Device")]
		[Description("The Hostname of the server")]
		public string ServerHostname
		{
			get
			{
				return serverHostname;
			}
			set
			{
				serverHostname = value;
			}
		}

		[Basic]
		[Summable]
		[ImageName("Network")]
		[Description("The distance travelled during the speed test")]
		public long Distance
		{
			get
			{
				return distance;
			}
			set
			{
				distance = value;
			}
		}

		[Basic]
		[Message]
		[Summable]
		[DisplayName("Ping")]
		[ImageName("Hour")]
		[Description("The round-trip time for messages sent to a destination computer that are echoed back to the source")]
		public long Ping
		{
			get
			{
				return ping;
			}
			set
			{
				ping = value;
			}
		}

		/// <summary>
		/// Stored as a long, so a rate such as 93.7 must be converted before assignment and keeps
		/// only a whole number: 93 if truncated, or 94 if rounded.
		/// </summary>
		[Basic]
		[Message]
		[Summable]
		[DisplayName("Download Speed")]
		[ImageName("Direction")]
		[Description("The download average transfer rate over time")]
		public long Download
		{
			get
			{
				return download;
			}
			set
			{
				download = value;
			}
		}

		[Basic]
		[Message]
		[Summable]
		[DisplayName("Upload Speed")]
		[ImageName("Direction")]
		[Description("The upload average transfer rate over time")]
		public long Upload
		{
			get
			{
				return upload;
			}
			set
			{
				upload = value;
			}
		}

		/// <summary>
		/// Share has only the Normalised attribute, so it has no display name, image or
		/// description.
		/// </summary>
		[Normalised]
		public string Share
		{
			get
			{
				return share;
			}
			set
			{
				share = value;
			}
		}

		[Basic]
		[DisplayName("IP Address")]
        [ImageName("Computer")]
        [Description("The IP Address associated with this speed test")]
        public IPAddress IPAddress
		{
			get
			{
				return iPAddress;
			}
			set
			{
				iPAddress = value;
			}
		}
		#endregion
	}
}
