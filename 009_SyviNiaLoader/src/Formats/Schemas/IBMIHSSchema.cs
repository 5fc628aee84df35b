using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one IBMIHS log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("IBMIHS")]
	public class IBMIHSSchema : WebSchema
	{
		/// <summary>
		/// Every field starts as a non-null blank value, so a line that lacks a field still gives a
		/// readable record. The setters store whatever they are given, null included.
		/// </summary>
		private IPAddress sourceIP = IPHelper.Blank;
		private string iD = "";
		private string httpMethod = "";
		private string httpVersion = "";
		/// <summary>
		/// 0 lies outside the HTTP status range 100 to 599, so it marks a record whose line gave no
		/// status.
		/// </summary>
		private int statusCode = 0;
		/// <summary>
		/// Stays TimeSpan.Zero when the line carries no duration.
		/// </summary>
		private TimeSpan duration = TimeSpan.Zero;
		private WebAddress referrer = WebAddress.None;
		private string userAgent = "";

		public IBMIHSSchema()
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
		public string ID
		{
			get { return this.iD; }
			set { this.iD = value; }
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

		public TimeSpan Duration
		{
			get { return this.duration; }
			set { this.duration = value; }
		}

		[Normalised]
		public WebAddress Referrer
		{
			get { return this.referrer; }
			set { this.referrer = value; }
		}

		[DisplayName("User Agent")]
		[Normalised]
		public string UserAgent
		{
			get { return this.userAgent; }
			set { this.userAgent = value; }
		}
	}
}
