using System;
using System.Xml.Serialization;
using System.Data;
using System.Net;
using SyviNia.Controls;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Record schema for Sophos XG web application firewall logs. The fallback summary groups
    /// records by user, combining the user name with the source address so that records without a
    /// user still fall into a distinct group.
    /// </summary>
    [Serializable]
    [DisplayName("Sophos XG WAF")]
    [SummaryOriginDomain("ContentType", "StatusCode", "Referrer")]
    [FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[Source.ToString]" }, typeof(string), "User")]
    public class SophosXGWAFSchema : WebSchema
    {
        // String fields start empty rather than null, so a record with a field missing from the
        // log line still reads back as an empty value.
        private string device = "";
        private string timezone = "";
        private string deviceName = "";
        private string deviceID = "";
        // Numeric fields left unset read as zero, which cannot be told apart from a logged zero.
        private long logID;
        private string logType = "";
        private string logComponent = "";
        private string priority = "";
        // Referrer starts as WebAddress.None and addresses start as IPHelper.Blank, so a record
        // where these are absent never holds a null here.
        private WebAddress referrer = WebAddress.None;
        private string userAgent = "";        
        private long fwRuleID ;        
        private long sentBytes;        
        private long recvBytes;        
        // Stays zero when the log gives no response time.
        private TimeSpan responsetime = TimeSpan.Zero;       
        private string cookie = "";
        private string method = "";        
        private long statusCode;
        private string reason = "";  
        private string extra = "";
        private string contentType = "";
        private string protocolVersion = "";
        private IPAddress source = IPHelper.Blank;
        private IPAddress local = IPHelper.Blank;
        private string host = "";

        
        /// <summary>
        /// Empty default constructor.
        /// </summary>
        public SophosXGWAFSchema()
        {

        }

        // Copying is not supported for this record type; any caller that clones records must not
        // be handed one of these.
        public override object Clone()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets or sets the Sophos appliance name this log is coming from.
        /// </summary>
        [Ignore]
        [Normalised]
        [ImageName("Device")]
        public string Device
        {
            // Marked Ignore, so it is kept on the record but is not offered as a reporting field.
            get { return device; }
            set { device = value; }
        }

        /// <summary>
        /// Gets or sets the timezone of the sophos appliance.
        /// </summary>
        [Basic]
        [Normalised]
        [DisplayName("Time Zone")]
        [ImageName("Hour")]
        [Description("Time zone set on Cyberoam appliance.")]
        public string TimeZone
        {
            get { return timezone; }
            set { timezone = value; }
        }

        /// <summary>
        /// Gets or sets the name of the appliance this record is coming from.
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("Device Name")]
        [ImageName("Device")]
        [Description("Model number of the Cyberoam appliance.")]
        public string DeviceName
        {
            get { return deviceName; }
            set { deviceName = value; }
        }

        /// <summary>
        /// Gets or sets the ID of the appliance this log is coming from.
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("Device ID")]
        [ImageName("Id")]
        [Description("Unique identifier of the Cyberoam appliance.")]
        public string DeviceID
        {
            get { return deviceID; }
            set { deviceID = value; }
        }

        /// <summary>
        /// Gets or sets the type of log this record is.
        /// </summary>
        [Ignore]
        [DisplayName("Log ID")]
        [ImageName("Id")]
        [Description("Identifies the type of log.")]
        public long LogID
        {
            // Holds the numeric log identifier; it is ignored for reporting, so LogType and
            // LogComponent are the usable event fields.
            get { return logID; }
            set { logID = value; }
        }

        /// <summary>
        /// Gets or sets the type of log e.g User Activity.
        /// </summary>
        [Normalised]
        [DisplayName("Log Type")]
        [ImageName("Event")]
        [Description("Type of event that occurred.")]
        public string LogType
        {
            get { return logType; }
            set { logType = value; }
        }

        /// <summary>
        /// Gets or sets the subtype of the log e.g HTTP, FTP.
        /// </summary>
        [Normalised]
        [DisplayName("Log Component")]
        [ImageName("Application")]
        [Description("Component responsible for logging.")]
        public string LogComponent
        {
            get { return logComponent; }
            set { logComponent = value; }
        }

        /// <summary>
        /// Gets or sets the priority of the log i.e Information.
        /// </summary>
        [Basic]
        [Normalised]
        [ImageName("Severity")]
        [Description("Severity level of traffic.")]
        public string Priority
        {
            get { return priority; }
            set { priority = value; }
        }

        /// <summary>
        /// Gets or sets the referrer if the record is for a HTTP request.
        /// </summary>
        [Basic]
        [ImageName("Site")]
        public WebAddress Referrer
        {
            // Named in SummaryOriginDomain on the class, together with ContentType and StatusCode,
            // so renaming this property also means updating that attribute.
            get { return referrer; }
            set { referrer = value; }
        }

        /// <summary>
        /// Gets or sets the user agent of the client if the log is for a HTTP request.
        /// </summary>
        [Normalised]
        [DisplayName("User Agent")]
        [ImageName("Agent")]
        [Description("The identifying information that the client browser reports about itself.")]
        public string UserAgent
        {
            get { return userAgent; }
            set { userAgent = value; }
        }

        /// <summary>
        /// Gets or sets the ID of the firewall rule responsible for allowing request through.
        /// </summary>
        [Basic]
        [DisplayName("Firewall Rule ID")]
        [ImageName("Rule")]
        [Description("Firewall rull ID which is applied on the traffic.")]
        public long FWRuleID
        {
            get { return fwRuleID; }
            set { this.fwRuleID = value; }
        }

        /// <summary>
        /// Gets or sets the volume of data sent to the client in bytes.
        /// </summary>
        [ByteSize]
        [Basic]
        [Summable]
        [DisplayName("Bytes Sent")]
        [Description("Total number of bytes sent.")]
        public long SentBytes
        {
            // Marked ByteSize and Summable, so reports may total it and show it as a data size.
            // Because it is a long, totals over large logs do not overflow where an int would.
            get { return sentBytes; }
            set { sentBytes = value; }
        }

        /// <summary>
        /// Gets or sets the volume of data sent from the client in bytes.
        /// </summary>
        [ByteSize]
        [Basic]
        [Summable]
        [DisplayName("Bytes Received")]
        [Description("Total number of bytes received.")]
        public long RecvBytes
        {
            // Summed and formatted as a byte size in the same way as SentBytes.
            get { return recvBytes; }
            set { recvBytes = value; }
        }

        /// <summary>
        /// Gets or sets the time it took this request/response to run.
        /// </summary>
        [Basic]
        public TimeSpan Responsetime
        {
            get { return responsetime; }
            set { responsetime = value; }
        }

        /// <summary>
        /// Gets or sets the cookie if the log is from a HTTP request.
        /// </summary>
        [Ignore]
        [Message]
        public string Cookie
        {
            // Marked Ignore and Message, so cookie text is carried with the record but is not used
            // as a grouping field.
            get { return cookie; }
            set { cookie = value; }
        }

        /// <summary>
        /// Gets or sets the HTTP method i.e GET, POST etc.
        /// </summary>
        [Basic]
        [Normalised]
        [DisplayName("HTTP Method")]
        [ImageName("HTTPMethod")]
        [Description("The requested command")]
        public string Method
        {
            get { return method; }
            set { method = value; }
        }

        /// <summary>
        /// Gets or sets the HTTP status code send back to the client by the server.
        /// </summary>
        [Basic]
        [DisplayName("Status Code")]
        [ImageName("StatusCode")]
        [Description("The status is the numeric code indicating the success or failure of the HTTP request.")]
        public long StatusCode
        {
            // Named in the class SummaryOriginDomain attribute; keep the property name in step
            // with it.
            get { return statusCode; }
            set { statusCode = value; }
        }

        /// <summary>
        /// Gets or sets the reason this request was deem as safe or not.
        /// </summary>
        [Basic]
        [Normalised]
        [ImageName("Message")]
        [Description("Reason why the email was detected as spam.")]
        public string Reason
        {
            get { return reason; }
            set { reason = value; }
        }

        /// <summary>
        /// Gets or sets the extra information such as the SSL cipher and ciphersuite that were used for the request.
        /// </summary>
        [Normalised]
        [ImageName("Message")]
        [Description("Extra information.")]
        public string Extra
        {
            get { return extra; }
            set { extra = value; }
        }

        /// <summary>
        /// Gets or sets the MIME type specified in the client/server HTTP header.
        /// </summary>
        [Basic]
        [Normalised]
        [DisplayName("Content Type")]
        [ImageName("MIMEObject")]
        [Description("HTTP header designated content type.")]
        public string ContentType
        {
            // Named in the class SummaryOriginDomain attribute; keep the property name in step
            // with it.
            get { return contentType; }
            set { contentType = value; }
        }

        /// <summary>
        /// Gets or sets the protocol version e.g HTTP/1.0.
        /// </summary>
        [Normalised]
        [DisplayName("HTTP Version")]
        [ImageName("Version")]
        [Description("The version of protocol used.")]
        public string ProtocolVersion
        {
            get { return protocolVersion; }
            set { protocolVersion = value; }
        }

        /// <summary>
        /// Gets or sets the source of the request.
        /// </summary>
        [Basic]
        [ImageName("Computer")]
        [Description("Source IP for outgoing traffic.")]
        public IPAddress Source
        {
            // Used by the fallback summary through "[Source.ToString]", so the name must stay
            // Source and the value should not be null.
            get { return source; }
            set
            {
                source = value;
            }
        }

        /// <summary>
        /// Gets or sets the local of the request.
        /// </summary>
        [Basic]
        [ImageName("Computer")]
        [Description("Local IP address for outgoing traffic.")]
        public IPAddress Local
        {
            get { return local; }
            set
            {
                local = value;
            }
        }

        /// <summary>
        /// Gets or sets the destination server the request was made to.
        /// </summary>
        [Normalised]
        [ImageName("Site")]
        public string Host
        {
            // Kept as plain text, unlike Source and Local, so it can hold a name as well as an
            // address.
            get { return host; }
            set
            {
                host = value;
            }
        }

       

    }
}
