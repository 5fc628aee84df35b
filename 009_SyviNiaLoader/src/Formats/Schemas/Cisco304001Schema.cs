using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Cisco304001 log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Cisco304001")]
	public class Cisco304001Schema : CiscoMsgSchema
	{
		/// <summary>
		/// This record has no port fields. It holds only the two addresses, their strings and the
		/// site.
		/// </summary>
		private IPAddress sourceIP = IPHelper.Blank;
		private string sourceString = "";
		private IPAddress destinationIP = IPHelper.Blank;
		private string destinationString = "";
		/// <summary>
		/// Defaults to WebAddress.None, and a record whose line carries no site keeps that value.
		/// </summary>
		private WebAddress site = WebAddress.None;

		public Cisco304001Schema()
		{
		}

		[DisplayName("Source IP")]
		[Normalised]
		public IPAddress SourceIP
		{
			get { return this.sourceIP; }
			set { this.sourceIP = value; }
		}

		[DisplayName("Source String")]
		[Normalised]
		public string SourceString
		{
			get { return this.sourceString; }
			set { this.sourceString = value; }
		}

		[DisplayName("Destination IP")]
		[Normalised]
		public IPAddress DestinationIP
		{
			get { return this.destinationIP; }
			set { this.destinationIP = value; }
		}

		[DisplayName("Destination String")]
		[Normalised]
		public string DestinationString
		{
			get { return this.destinationString; }
			set { this.destinationString = value; }
		}

		[Normalised]
		public WebAddress Site
		{
			get { return this.site; }
			set { this.site = value; }
		}
	}
}
