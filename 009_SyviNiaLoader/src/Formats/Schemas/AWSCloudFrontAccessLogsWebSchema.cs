/*
 * Defines the record for one CloudFront web access-log entry, built on WebSchema, as plain get/set
 * properties over backing fields with no parsing or checks. Callers set each property from a log
 * field and read it back later; nothing here ties one property to another. The attributes supply
 * labels, icons and descriptions, and they tag members as Basic, Normalised, Summable, ByteSize,
 * Message or Ignore. The class-level summary attributes refer to StatusCode, Referrer and SourceIP
 * by name.
 */
using System;
using System.IO;
using SyviNia.Common;
using SyviNia.Library;
using System.Net;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// SummaryOriginDomain and FallbackSummary refer to properties only through strings
    /// ("StatusCode", "Referrer", "[SourceIP.ToString]"). Renaming any of those properties silently
    /// breaks the reference.
    /// </summary>
    [Serializable]
    [DisplayName("AWS CloudFront Access Logs - Web")]
    [SummaryOriginDomain("StatusCode", "Referrer")]
    [FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[SourceIP.ToString]" }, typeof(string), "User")]
    public class AWSCloudFrontAccessLogsWebSchema : WebSchema
    {
        private string xEdgeLocation = "";
        // The numeric fields recvBytes, statusCode, sentBytes and fileEncryptedFields have no
        // initializer, so they start at 0. A stored 0 therefore cannot be told apart from a field
        // that was never set.
        private long recvBytes;
        private IPAddress src = IPHelper.Blank;
        private string httpMethod = "";
        private int statusCode;
        private WebAddress referrer = WebAddress.None;
        // userAgent alone among these fields is protected, so subclasses can bypass the UserAgent
        // setter.
        protected string userAgent = "";
        private string cookie = "";
        private string xEdgeResultType = "";
        private string xEdgeRequestId = "";
        private string xHostHeader = "";
        private string protocol = "";
        private long sentBytes;
        // Set explicitly to TimeSpan.Zero, which equals the default a TimeSpan field would get
        // anyway.
        private TimeSpan timeTaken = TimeSpan.Zero;
        // Holds a single IPAddress. Any text carrying several addresses has to be reduced to one
        // before it is assigned.
        private IPAddress xForwardedFor = IPHelper.Blank;
        private string sslProtocol = "";
        private string sslCipher = "";
        private string xEdgeResponseResultType = "";
        private string httpVersion = "";
        private string fileStatus = "";
        private long fileEncryptedFields;


        public AWSCloudFrontAccessLogsWebSchema() : base() { }

        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        [Basic]
        [Normalised]
        [DisplayName("Edge Location")]
        [ImageName("Site")]
        [Description("The edge location that served the request. Each edge location is identified by a three-letter code and an arbitrarily assigned number.")]
        public string XEdgeLocation
        {
            get { return xEdgeLocation; }
            set { xEdgeLocation = value; }
        }

        // Declared as long so that one request can exceed int's 2,147,483,647 limit. For example,
        // a 3 GB response of 3,221,225,472 bytes still fits.
        [ByteSize]
        [Basic]
        [Summable]
        [DisplayName("Bytes Received")]
        [Description("The total number of bytes that CloudFront served to the viewer in response to the request, including headers.")]
        public long RecvBytes
        {
            get { return recvBytes; }
            set { recvBytes = value; }
        }

        [Basic]
        [DisplayName("Source")]
        [ImageName("Computer")]
        [Description("The IP address of the viewer that made the request.")]
        public IPAddress SourceIP
        {
            get { return this.src; }
            set { this.src = value; }
        }

        [Basic]
        [Normalised]
        [DisplayName("HTTP Method")]
        [ImageName("HTTPMethod")]
        [Description("The HTTP access method.")]
        public string HttpMethod
        {
            get { return this.httpMethod; }
            set { this.httpMethod = value; }
        }

        // An int that stays 0 until a parser assigns it. Summary logic keyed on "StatusCode" will
        // see 0 for any record that never set it.
        [Basic]
        [DisplayName("Status Code")]
        [ImageName("StatusCode")]
        [Description("The status code that the server sends back to the client.")]
        public int StatusCode
        {
            get { return this.statusCode; }
            set { this.statusCode = value; }
        }

        [Basic]
        [ImageName("Site")]
        [Description("The name of the domain that originated the request.")]
        public WebAddress Referrer
        {
            get { return this.referrer; }
            set { this.referrer = value; }
        }

        [Basic]
        [Normalised]
        [DisplayName("User Agent")]
        [ImageName("Agent")]
        [Description("The value of the User-Agent header in the request.")]
        public string UserAgent
        {
            get { return this.userAgent; }
            set { this.userAgent = value; }
        }

        // Carries both Ignore and Normalised. The value is stored unchanged, whatever those tags
        // lead other code to do with it.
        [Ignore]
        [Normalised]
        [DisplayName("Cookie")]
        [ImageName("MIMEObject")]
        [Description("The cookie header in the request, including name-value pairs and the associated attributes.")]
        public string Cookie
        {
            get { return this.cookie; }
            set { this.cookie = value; }
        }

        [Normalised]
        [DisplayName("Edge Result Type")]
        [ImageName("Action")]
        [Description("How CloudFront classifies the response after the last byte left the edge location.")]
        public string XEdgeResultType
        {
            get { return this.xEdgeResultType; }
            set { this.xEdgeResultType = value; }
        }

        [Message]
        [DisplayName("Edge Request ID")]
        [ImageName("Id")]
        [Description("An encrypted string that uniquely identifies a request.")]
        public string XEdgeRequestId
        {
            get { return this.xEdgeRequestId; }
            set { this.xEdgeRequestId = value; }
        }

        [Normalised]
        [DisplayName("Host Header")]
        [ImageName("SiteDomain")]
        [Description("The value that the viewer included in the Host header for this request.")]
        public string XHostHeader
        {
            get { return this.xHostHeader; }
            set { this.xHostHeader = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("ProtocolSite")]
        [Description("The application protocol used for the connection. Common values are HTTP, HTTPS, and FTP.")]
        public string Protocol
        {
            get { return this.protocol; }
            set { this.protocol = value; }
        }

        // Tagged ByteSize and Summable in the same way as RecvBytes, and also a long, so
        // per-record totals past the int range fit.
        [ByteSize]
        [Basic]
        [Summable]
        [DisplayName("Bytes Sent")]
        [Description("Total number of bytes sent.")]
        public long SentBytes
        {
            get { return this.sentBytes; }
            set { this.sentBytes = value; }
        }

        // Summable like the byte counts, but stored as a TimeSpan. It has no Description
        // attribute, unlike most members here.
        [Summable]
        [DisplayName("Duration")]
        public TimeSpan TimeTaken
        {
            get { return timeTaken; }
            set { timeTaken = value; }
        }

        // Defaults to IPHelper.Blank, the same placeholder as SourceIP. A record without a
        // forwarded address still returns an object rather than null.
        [Basic]
        [DisplayName("Forwarded For")]
        [ImageName("Computer")]
        [Description("Show the originators IP if the viewer used an HTTP proxy or a load balancer to send the request.")]
        public IPAddress XForwardedFor
        {
            get { return this.xForwardedFor; }
            set { this.xForwardedFor = value; }
        }

        [Normalised]
        [ImageName("ProtocolSite")]
        [Description("The SSL protocol that the client and CloudFront negotiated for transmitting the request and response.")]
        public string SSLProtocol
        {
            get { return this.sslProtocol; }
            set { this.sslProtocol = value; }
        }

        [Normalised]
        [ImageName("Spy")]
        [Description("The SSL cipher that the client and CloudFront negotiated for encrypting the request and response.")]
        public string SSLCipher
        {
            get { return this.sslCipher; }
            set { this.sslCipher = value; }
        }

        [Normalised]
        [DisplayName("Edge Response Result Type")]
        [ImageName("Action")]
        [Description("How CloudFront classified the response just before returning the response to the viewer.")]
        public string XEdgeResponseResultType
        {
            get { return this.xEdgeResponseResultType; }
            set { this.xEdgeResponseResultType = value; }
        }

        [Normalised]
        [DisplayName("HTTP Version")]
        [ImageName("Version")]
        [Description("The version of HTTP used in the connection.")]
        public string HttpVersion
        {
            get { return this.httpVersion; }
            set { this.httpVersion = value; }
        }

        [Normalised]
        [DisplayName("File Status")]
        [ImageName("Success")]
        [Description("When field-level encryption is configured for a distribution, a code that indicates whether the request body was successfully processed.")]
        public string FileStatus
        {
            get { return this.fileStatus; }
            set { this.fileStatus = value; }
        }

        // A numeric count that still carries Normalised. It starts at 0 like the other numeric
        // fields.
        [Normalised]
        [DisplayName("File Encrypted Fields")]
        [ImageName("Flag")]
        [Description("The number of fields that CloudFront encrypted and forwarded to the origin.")]
        public long FileEncryptedFields
        {
            get { return this.fileEncryptedFields; }
            set { this.fileEncryptedFields = value; }
        }
    }
}
