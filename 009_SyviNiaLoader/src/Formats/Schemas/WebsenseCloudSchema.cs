/*
 * Holds the fields of one cloud web security log record on top of WebSchema: account and request
 * counts, byte sizes, source and destination addresses, disposition, categories, policy and timing
 * values. Every value lives in a private field with a non-null starting value and is exposed
 * through a get/set property that neither checks nor converts its input. RequestSize and
 * ResponseSize are marked Summable and ByteSize. FallbackSummary names User and SourceIP in its
 * strings, so those property names must stay as they are.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	#region WebsenseCloudSchema
	/// <summary>
	/// Websense Cloud Web Security Schema
	/// </summary>
	[Serializable,DisplayName("Websense Cloud Web Security")]
	[FallbackSummary("User","Combination of Username and Source IP",new string[]{"[User]","[SourceIP.ToString]"},typeof(string),"User")]
	public class WebsenseCloudSchema : WebSchema
	{

		// Counters, sizes and identifiers start at 0 and are plain longs or ints; nothing here
		// stops a negative value from being assigned.
		private long accountID = 0;
		private int requestCount = 0;
		private long requestSize = 0;
		private long responseSize = 0;
		private IPAddress sourceIP =  IPAddress.Any ;
		private IPEndPoint destinationIPPort = new IPEndPoint(IPAddress.Any, 0);
		private string disposition="";
		// Categories begins as an array with one empty string, not an empty array, so
		// Categories[0] exists on a new instance. The getter hands out the stored array, so
		// callers who edit its elements edit this record, and nothing prevents null from being
		// assigned.
		private string[] categories = new string[]{ "" };
		private string protocol ="";
		private int analyticID = 0;
		private string reasonCode="";
		private string contentStripping="";
		private string reasonString="";
		private string fileType="";
		private string policyName="";
		private string contentType="";
		private string remoteHost="";
		private string method="";
		// The three timings start at TimeSpan.Zero; since TimeSpan is a value type, an unset
		// timing reads as zero length and never as null.
		private TimeSpan proxyTime = TimeSpan.Zero ;
		private TimeSpan originTime = TimeSpan.Zero ;
		private TimeSpan responseTime = TimeSpan.Zero ;

		public WebsenseCloudSchema() : base()
		{}

		#region Methods
		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}
		#endregion

		[ Basic, DisplayName("Source"), ImageName("Computer"), Description("This is the IP address of the client (remote host) which made the request to the server.") ]
		public IPAddress SourceIP
		{
			get{ return sourceIP ;}
			set{ sourceIP = value ;}
		}

		// Unlike SourceIP, the destination carries a port, so it is held as an IPEndPoint rather
		// than an IPAddress.
		[Basic, DisplayName("Destination"), ImageName("Computer")]
		public IPEndPoint DestinationIPPort
		{
			get{ return destinationIPPort ;}
			set{ destinationIPPort = value ;}
		}
		
		[Message, ImageName("Id"), Description("The Hosted Security internal identifier for your account.")]
        public long AccountID
        {
            get { return accountID; }
            set { accountID = value; }
        }

		[ImageName("Version"), Description("The number of requests for a particular site. This will default to 1 per log entry.")]
		public int RequestCount
        {
            get { return requestCount; }
            set { requestCount = value; }
        }
		
		// RequestSize and ResponseSize are longs, so byte counts above int.MaxValue
		// (2,147,483,647) still fit.
		[Summable, ByteSize, Basic]
        public long RequestSize
        {
            get { return requestSize; }
            set { requestSize = value; }
        }

		[Summable, ByteSize, Basic]
        public long ResponseSize
        {
            get { return responseSize; }
            set { responseSize = value; }
        }
		
		[ Basic, Normalised, ImageName("Action"), Description("The disposition code of the request.") ]
        public string Disposition
        {
            get { return disposition; }
            set { disposition = value; }
        }
		
		[Basic, Normalised, ImageName("Category"), Description("Matched categories.")]
        public string[] Categories
        {
            get { return categories; }
            set { categories = value; }
        }
		
		[Basic, Normalised, ImageName("Protocol"), Description("The protocol used in the request – for example HTTP, HTTPS, or FTP.")]
        public string Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }
		
		[DisplayName("Analytic ID"), ImageName("Id"), Description("This field is always set to 0 in this version of the log file.")]
		public int AnalyticID
        {
            get { return analyticID; }
            set { analyticID = value; }
        }
		
		[ Normalised, DisplayName("Reason Code"), ImageName("Event"), Description("This field is blank in this version of the log file.") ]
		public string ReasonCode
        {
            get { return reasonCode; }
            set { reasonCode = value; }
        }
		
		[ Normalised, DisplayName("Content Stripping"), ImageName("Rule"), Description("This field is blank in this version of the log file.") ]
        public string ContentStripping
        {
            get { return contentStripping; }
            set { contentStripping = value; }
        }
		
		[ Normalised, DisplayName("Reason String"), ImageName("Message"), Description("This field is blank in this version of the log file.") ]
		public string ReasonString
        {
            get { return reasonString; }
            set { reasonString = value; }
        }
		
		[ Normalised, DisplayName("File Type"), ImageName("File"), Description("This field is blank in this version of the log file.") ]
		public string FileType
        {
            get { return fileType; }
            set { fileType = value; }
        }

        [Normalised, DisplayName("Policy Name"), ImageName("Policy"), Description("Name of the policy used to filter the request.")]
		public string PolicyName
        {
            get { return policyName; }
            set { policyName = value; }
        }

        [ Normalised, DisplayName("Content Type"), ImageName("MIMEObject"), Description("Content-Type of the response. The default value is an empty string.") ]
		public string ContentType
        {
            get { return contentType; }
            set { contentType = value; }
        }

		[ Normalised, DisplayName("Remote Host"), ImageName("Server"), Description("The host name of the origin server.") ]
		public string RemoteHost
        {
            get { return remoteHost; }
            set { remoteHost = value; }
        }

        // Method stores the HTTP verb as text exactly as given; no casing or validation is
        // applied.
        [ Basic, Normalised, DisplayName("Method"), ImageName("HTTPMethod"), Description("HTTP method used in the request.") ]
		public string Method
        {
            get { return method; }
            set { method = value; }
        }
		
		[ImageName("Hour"), Description("The proxy time of the hit.")]
		public TimeSpan ProxyTime
        {
            get { return proxyTime; }
            set { proxyTime = value; }
        }
		
		[ImageName("Hour"), Description("The origin time of the hit.")]
		public TimeSpan OriginTime
        {
            get { return originTime; }
            set { originTime = value; }
        }
		
		[ImageName("Hour"), Description("The response time of the hit.")]
		public TimeSpan ResponseTime
        {
            get { return responseTime; }
            set { responseTime = value; }
        }
	}
	#endregion
}
