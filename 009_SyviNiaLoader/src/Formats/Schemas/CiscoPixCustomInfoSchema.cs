/*
 * Holds a Cisco PIX custom information event with a severity string and the source host address,
 * deriving from MessageSchema directly.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	[DisplayName("Cisco Pix Custom Information")]
	[Serializable]
	[FallbackSummary("User", "Combination of User and Source", new string[] { "[User]", "[Host.ToString]" }, typeof(string), "User")]
	public class CiscoPixCustomInfoSchema : MessageSchema
	{
		private string severity = "";
		private IPAddress host = IPHelper.Blank;
        
		[DisplayName("Severity")]
		[ImageName("Severity")]
		[Normalised]
		public string Severity
		{
			get { return severity; }
			set { severity = value; }
		}

		[DisplayName("Source")]
		[Basic]
		[ImageName("Computer")]
		[Description("IP Address of the machine that generated the event")]
		public IPAddress Host
		{
			get { return host; }
			set { host = value; }
		}

		// EventDescription has no field of its own: it reads and writes the inherited Message
		// property, so a change through either name shows in both.
		[DisplayName("Event Description")]
		[Normalised]
		public string EventDescription
		{
			get { return Message; }
			set { Message = value; }
		}
	}
}
