/*
 * Holds one Symantec Cloud log record as a WebSchema subclass. It carries source and destination
 * addresses, the policy and matched criteria, the action, the direction, a roaming flag and the
 * log's time zone as text. Each property reads or writes its field directly, with defaults of
 * empty strings, false and IPHelper.Blank.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// The summary paths name User and the SourceIP property below, so renaming SourceIP means
	/// editing the string too.
	/// </summary>
	[DisplayName("Symantec Cloud"), FallbackSummary("User", "Combination of Username and Source IP", new string[] { "[User]", "[SourceIP.ToString]" }, typeof( string ), "User" )]
	[Serializable]
	public class SymantecCloudSchema : WebSchema
	{
		private IPAddress sourceIP = IPHelper.Blank;
		private IPAddress destinationIP = IPHelper.Blank;
		private string policy = "";
		private string criteria = "";
		private string action = "";
		private string direction = "";
		// False is also what an entry with no roaming value reads, so an absent value and "no"
		// look the same.
		private bool roaming = false;
		// The time zone is kept as text only; nothing here shifts the record's DateTime by it.
		private string logTimeZone = "";

		public SymantecCloudSchema()
		{
			
		}

		#region Properties
		[Basic, DisplayName("Source"), ImageName("Computer"), Description("This is the IP address of the client (remote host) which made the request to the server.")]
		public IPAddress SourceIP
		{
			get{return this.sourceIP;}
			set{this.sourceIP = value;}
		}

		[Basic, DisplayName("Destination"), ImageName("Computer"), Description("The IP of the destination computer")]
		public IPAddress DestinationIP
		{
			get{return this.destinationIP;}
			set{this.destinationIP = value;}
		}

		[Basic, Normalised, ImageName("Policy"), Description("The policy that was triggered")]
		public string Policy
		{
			get{return this.policy;}
			set{this.policy = value;}
		}

		[Normalised, ImageName("Spy"), Description("The matched criteria that resulted in the policy trigging")]
		public string Criteria
		{
			get{return this.criteria;}
			set{this.criteria = value;}
		}

		[Basic, Normalised, ImageName("Action"), Description("Actions taken by the device.")]
		public string Action
		{
			get{return this.action;}
			set{this.action = value;}
		}

		[Normalised, ImageName("Direction"), Description("Which way the data flowed")]
		public string Direction
		{
			get {return this.direction;}
			set{this.direction = value;}
		}

		[ImageName("Flag"), Description("Roaming: yes or no")]
		public bool Roaming
		{
			get {return this.roaming;}
			set {this.roaming = value;}
		}

		[Ignore, Normalised, DisplayName("Log Timezone"), ImageName("Hour"), Description("The GMT value. The time zone the datetime is recorded in.")]
		public string LogTimeZone
		{
			get {return this.logTimeZone;}
			set {this.logTimeZone = value;}
		}
		#endregion
	}
}
