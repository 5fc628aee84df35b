using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;
using D = SyviNia.Common;
namespace SyviNia.Loader.Formats.Schemas
{
	#region Schema Class
	/// <summary>
	/// WebSchema for BorderManager Extended Proxy Format
	/// </summary>
	[D.DisplayName("BorderManager Extended")]
	[D.FallbackSummary(
			"User", "Combination of Username and Source IP",
			new string[]{"[User]", "[SourceIP.ToString]"},typeof(System.String), "User"
			)
	]
	[Serializable]
	public class NovellBorderManagerExtendedSchema : WebSchema
	{
		public NovellBorderManagerExtendedSchema()
		{
			
		}

		#region Explicit ICloneable Members

		public override object Clone()
		{
			// The base fields are copied first, then the five fields declared in this class; any
			// new field must be added to this list or clones will hold its default value.
			NovellBorderManagerExtendedSchema schema = new NovellBorderManagerExtendedSchema();
			// clone base
			this.Clone( schema );
			// clone self
			schema.cached = this.cached;
			// The IPAddress reference is shared with the copy, not duplicated.
			schema.sourceIP = this.sourceIP;
			schema.method = this.method;
			schema.userAgent = this.userAgent;
			schema.httpVersion = this.httpVersion;

			return schema;
		}

		#endregion Explicit ICloneable Members

		#region Main properties
		// Held as an int, where 0 means a cache miss and any other value means a hit.
		private int cached;
		/// <summary>
		/// Records whether a cache hit occurred, 0 indicates a cache miss.
		/// </summary>
		[D.ImageName("Cached"),D.Description("Records whether a cache hit occurred, 0 indicates a cache miss.")]
		public int Cached
		{
			get { return cached; }
			set { cached = value; }
		}
		
		// Starts as IPHelper.Blank rather than null, so the fallback summary expression
		// "[SourceIP.ToString]" has a value to read on records where no address was set.
		private IPAddress sourceIP = IPHelper.Blank;
		/// <summary>
		/// This is the IP address of the client (remote host) which made the request to the server. 
		/// </summary>
		[D.Basic,D.DisplayName("Source"), D.ImageName("Computer"),D.Description("This is the IP address of the client (remote host) which made the request to the server.")]
		public IPAddress SourceIP
		{
			get { return sourceIP; }
			set { sourceIP = value; }
		}

		private string method = "";
		/// <summary>
		/// The method used.
		/// </summary>
		[D.Basic,D.Normalised,D.DisplayName("HTTP Method"), D.ImageName("HTTPMethod"),D.Description("The method used by the client.")]
		public string Method
		{
			get { return method; }
			set { method = value; }
		}

		private string userAgent = "";
		[D.Normalised,D.DisplayName("User Agent"), D.ImageName("Agent"),D.Description("The identifying information that the client browser reports about itself.")]
		public string UserAgent
		{
			get { return userAgent; }
			set { userAgent = value; }
		}


		private string httpVersion = "";
		/// <summary>
		/// HTTP version used.
		/// </summary>
		[D.Normalised, D.DisplayName("HTTP Version"), D.ImageName("Version"),D.Description("Version of the HTTP protocol that was used")]
		public string HttpVersion
		{
			get { return httpVersion; }
			set { httpVersion = value; }
		}
		#endregion Main properties
	}
	#endregion Schema Class
}
