using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Lotus Domino Common log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Lotus Domino Common")]
	public class LotusDominoCommonSchema : WebSchema
	{
		/// <summary>
		/// Every field starts as a non-null blank value until the line fills it.
		/// </summary>
		private IPAddress sourceIP = IPHelper.Blank;
		private string computer = "";
		private string httpMethod = "";
		private string httpVersion = "";
		/// <summary>
		/// 0 is outside the HTTP range 100 to 599, so it marks a status the line did not give.
		/// </summary>
		private int statusCode = 0;
		/// <summary>
		/// WebAddress.None rather than null marks a line without this address.
		/// </summary>
		private WebAddress site2 = WebAddress.None;
		private string agent = "";
		/// <summary>
		/// Stays 0 when the line leaves it out, so 0 cannot be told apart from a logged 0.
		/// </summary>
		private long number = 0;
		private string wT_FPC = "";
		private string notesDatabaseFile = "";

		public LotusDominoCommonSchema()
		{
		}

		[DisplayName("Source IP")]
		[Normalised]
		public IPAddress SourceIP
		{
			get { return this.sourceIP; }
			set { this.sourceIP = value; }
		}

		[Normalised]
		public string Computer
		{
			get { return this.computer; }
			set { this.computer = value; }
		}

		[DisplayName("Http Method")]
		[Normalised]
		public string HttpMethod
		{
			get { return this.httpMethod; }
			set { this.httpMethod = value; }
		}

		[DisplayName("Http Version")]
		[Normalised]
		public string HttpVersion
		{
			get { return this.httpVersion; }
			set { this.httpVersion = value; }
		}

		[DisplayName("Status Code")]
		public int StatusCode
		{
			get { return this.statusCode; }
			set { this.statusCode = value; }
		}

		[Normalised]
		public WebAddress Site2
		{
			get { return this.site2; }
			set { this.site2 = value; }
		}

		[Normalised]
		public string Agent
		{
			get { return this.agent; }
			set { this.agent = value; }
		}

		public long Number
		{
			get { return this.number; }
			set { this.number = value; }
		}

		[DisplayName("WT FPC")]
		[Normalised]
		public string WT_FPC
		{
			get { return this.wT_FPC; }
			set { this.wT_FPC = value; }
		}

		[DisplayName("Notes Database File")]
		[Normalised]
		public string NotesDatabaseFile
		{
			get { return this.notesDatabaseFile; }
			set { this.notesDatabaseFile = value; }
		}
	}
}
