using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// This is a schema that describes the JBoss CommonLogFormat messages.
	/// </summary>
	[global::System.Serializable]
	[DisplayName("JBoss Common Log Format")]
	[FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[SourceIP.ToString]" }, typeof(string), "User")]
	public class JBossCommonLogFormatSchema : WebSchema, ICloneable
	{
		#region Fields
		// SourceIP starts as IPHelper.Blank rather than null, so the fallback summary's
		// "[SourceIP.ToString]" part always has an address to format.
		private IPAddress sourceIP = IPHelper.Blank;
		private string httpMethod = "";
		private string httpVersion = "";
		// The status code is an int that defaults to 0 until the log line supplies it.
		private int statusCode;
		#endregion

		#region Constructors
		/// <summary>
		/// Default constructor, sets fields to default values
		/// </summary>
		public JBossCommonLogFormatSchema()
		{
		}
		#endregion

		#region Overloaded methods
		/// <summary>
		/// Clones this schema
		/// </summary>
		/// <returns>ICloneable </returns>
		public override object Clone()
		{
			// Clone(schema) copies the inherited fields first, then the lines below copy this
			// type's own fields. Any field added to this class must also be added here, or clones
			// will drop it.
			JBossCommonLogFormatSchema schema = new JBossCommonLogFormatSchema();
			Clone(schema);
			
			// IPAddress is a reference, so the clone and the source share the same address object.
			schema.sourceIP = this.sourceIP;
			schema.httpMethod = this.httpMethod;
			schema.httpVersion = this.httpVersion;
			schema.statusCode = this.statusCode;
			
			return schema;
		}	
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the source IP address
		/// </summary>
		[Basic(), DisplayName("Source"), ImageName("Computer"), Description("This is the IP address of the client (remote host) which made the request to the server.")]		
		public IPAddress SourceIP
		{
			get { return sourceIP; }
			set { sourceIP = value; }
		}
		
		/// <summary>
		/// Gets or sets the HTTP method used to retrieve the document
		/// </summary>
		[Basic(), Normalised(), DisplayName("HTTP Method"), ImageName("HTTPMethod"), Description("The method used by the client.")]
		public string HttpMethod
		{
			get { return httpMethod; }
			set { httpMethod = value; }
		}

		/// <summary>
		/// Gets or sets the HTTP version
		/// </summary>
		[Normalised(), DisplayName("HTTP Version"), ImageName("Version"), Description("The protocol version used.")]
		public string HttpVersion
		{
			get { return httpVersion; }
			set { httpVersion = value; }
		}

		/// <summary>
		/// Gets or sets the status code
		/// </summary>
		[Basic(), DisplayName("Status Code"), ImageName("StatusCode"), Description("The status code that the server sends back to the client.")]
		public int StatusCode
		{
			get { return statusCode; }
			set { statusCode = value; }
		}
		#endregion
	}
}
