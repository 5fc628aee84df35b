using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// The E-HOB state event summarizes all events and activities that occur at the SA appliance during a browser and applet event. One E-HOB event message occurs for each web browser and applet sesison. The web event begins when the browswer opens and it continues until the browser closes. This message summarises all activities and events that occur through the SA appliance, including logout events, authentication, and any administrative configuration changes that occur during the time that the browser accesses the SA appliance.
	/// </summary>
	[Serializable]
	[DisplayName("Juniper SA Series Web")]
	[FallbackSummaryAttribute("User", "Combination of User and Source IP", new string[] { "[User]", "[SourceIP.ToString]" }, typeof(string), "User")]
	public class JuniperSASeriesWebSchema : WebSchema
	{
		// Blank instead of null, so the [SourceIP.ToString] part of the fallback summary always
		// has a value to format.
		private IPAddress sourceIP = IPHelper.Blank;
		private string realm = "";
		private string node = "";
		// One empty role by default, matching the VPN session layout, so consumers never get a
		// null or zero-length array from a fresh record.
		private string[] userRoles = new string[] { "" };
		private string httpMethod = "";
		// Zero means no status code was parsed; real HTTP codes are three digits.
		private int httpResultCode = 0;
		// long byte counters so summed totals across many browser sessions fit.
		private long bytesSent = 0;
		private long bytesReceived = 0;
		// Zero duration adds nothing when durations are summed.
		private TimeSpan duration = TimeSpan.Zero;
		public JuniperSASeriesWebSchema() { }
		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// IP address of the machine that made the request.
		/// </summary>
		[BasicAttribute]
		[DisplayName("Source")]
		[ImageName("Computer")]
		[Description("IP of the machine that made the request")]
		public IPAddress SourceIP
		{
			get { return sourceIP; }
			set { sourceIP = value; }
		}

		/// <summary>
		/// Authentication realm.
		/// </summary>
		[NormalisedAttribute]
		[DisplayName("Realm")]
		[ImageName("Operation")]
		[Description("Authentication realm")]
		public string Realm
		{
			get { return realm; }
			set { realm = value; }
		}

		/// <summary>
		/// Server that handled the request.
		/// </summary>
		[NormalisedAttribute]
		[DisplayName("Node")]
		[ImageName("Server")]
		[Description("Server that handled the request")]
		public string Node
		{
			get { return node; }
			set { node = value; }
		}

		/// <summary>
		/// Roles assigned to user at the time of the event.
		/// </summary>
		[NormalisedAttribute]
		[DisplayName("User Roles")]
		[ImageName("Rule")]
		[Description("Roles assigned to user at the time of the event")]
		public string[] UserRoles
		{
			get { return userRoles; }
			// The setter takes the caller's array itself, so later changes to that array show up
			// here.
			set { userRoles = value; }
		}

		#region " http event "
		/// <summary>
		/// The HTTP method used in the request: These values contain a value of GET, POST, or other method type. 
		/// </summary>
		[BasicAttribute]
		[NormalisedAttribute]
		[DisplayName("HTTP Method")]
		[ImageName("HTTPMethod")]
		[Description("HTTP method used in the request")]
		public string HttpMethod
		{
			// Normalised free text, so method names keep whatever casing the log used.
			get { return httpMethod; }
			set { httpMethod = value; }
		}

		/// <summary>
		/// Response code of the HTTP request.
		/// </summary>
		[BasicAttribute]
		[DisplayName("Status Code")]
		[ImageName("StatusCode")]
		[Description("Response code of the HTTP request")]
		public int HttpResultCode
		{
			// HttpResultCode is basic but not summable; reports group on the code rather than add
			// it.
			get { return httpResultCode; }
			set { httpResultCode = value; }
		}
		#endregion

		#region " Summable values "
			#region " Time "
		/// <summary>
		/// Connection duration.
		/// </summary>
		[SummableAttribute]
		[BasicAttribute]
		public TimeSpan Duration
		{
			get { return duration; }
			set { duration = value; }
		}
			#endregion
			#region " Bytes "
		/// <summary>
		/// Sent data.
		/// </summary>
		[BasicAttribute]
		[ByteSizeAttribute]
		[SummableAttribute]
		[DisplayName("Bytes Sent")]
		public long BytesSent
		{
			get { return bytesSent; }
			set { bytesSent = value; }
		}
	
		/// <summary>
		/// Received data.
		/// </summary>
		[BasicAttribute]
		[ByteSizeAttribute]
		[SummableAttribute]
		[DisplayName("Bytes Received")]
		public long BytesReceived
		{
			get { return bytesReceived; }
			set { bytesReceived = value; }
		}
		#endregion
		#endregion
	}
}
