using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one MSIISNCSA log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("MSIISNCSA")]
	public class MSIISNCSASchema : WebSchema
	{
		private string rHostName = "";
		private string httpMethod = "";
		private string httpVersion = "";
		private int statusCode = 0;

		public MSIISNCSASchema()
		{
		}

		[DisplayName("R Host Name")]
		[Normalised]
		public string RHostName
		{
			get { return this.rHostName; }
			set { this.rHostName = value; }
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

		/// <summary>The number of fields in a line of this log.</summary>
		public int Count()
		{
			return 7;
		}
	}
}
