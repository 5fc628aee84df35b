using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Bintec Vpn25 Sif log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Bintec Vpn25 Sif")]
	public class BintecVpn25SifSchema : BintecVpn25BaseSchema
	{
		private string action = "";
		private IPEndPoint source = IPHelper.BlankEndPoint;
		private string sourceName = "";
		private IPEndPoint destination = IPHelper.BlankEndPoint;
		private string destinationName = "";
		private string inputInterface = "";
		private string outputInterface = "";

		public BintecVpn25SifSchema()
		{
		}

		[Normalised]
		public string Action
		{
			get { return this.action; }
			set { this.action = value; }
		}

		public IPEndPoint Source
		{
			get { return this.source; }
			set { this.source = value; }
		}

		[DisplayName("Source Name")]
		[Normalised]
		public string SourceName
		{
			get { return this.sourceName; }
			set { this.sourceName = value; }
		}

		public IPEndPoint Destination
		{
			get { return this.destination; }
			set { this.destination = value; }
		}

		[DisplayName("Destination Name")]
		[Normalised]
		public string DestinationName
		{
			get { return this.destinationName; }
			set { this.destinationName = value; }
		}

		[DisplayName("Input Interface")]
		[Normalised]
		public string InputInterface
		{
			get { return this.inputInterface; }
			set { this.inputInterface = value; }
		}

		[DisplayName("Output Interface")]
		[Normalised]
		public string OutputInterface
		{
			get { return this.outputInterface; }
			set { this.outputInterface = value; }
		}
	}
}
