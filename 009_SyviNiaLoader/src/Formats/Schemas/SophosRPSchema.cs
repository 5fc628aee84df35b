using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Controls;
using SyviNia.Library;
using System.Xml.Serialization;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Record schema for Sophos UTM reverse proxy logs. Its summary origin fields are StatusCode
    /// and Referrer only, as this record has no content type.
    /// </summary>
    [Serializable]
    [DisplayName("Sophos UTM - Reverse Proxy")]
    [SummaryOriginDomain("StatusCode", "Referrer")]
    [FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[Source.ToString]" }, typeof(string), "User")]
    public class SophosRPSchema : WebSchema
    {
        private long logID;
        // Defaults to a fixed label, so every record of this type reports the same log type unless
        // the loader overrides it.
        private string logType = "Reverse Proxy";
        private IPAddress source = IPHelper.Blank;
        private IPAddress localip = IPHelper.Blank;
        private IPAddress host = IPHelper.Blank;
        private string method = "";
        private long statusCode;
        private string reason = "";  
        private string extra = "";
        private TimeSpan duration = TimeSpan.Zero;
        private WebAddress referrer = WebAddress.None;
        // This is the only string field with no initial value, so it reads as null until the
        // loader sets it.
        private string exceptions;
        private string cookie = "";
        private string setCookie = "";
        private string uid = "";
        /// <summary>
        /// Empty default constructor.
        /// </summary>
        public SophosRPSchema()
        {

        }

        // Copying is not supported for this record type.
        public override object Clone()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets or sets the ID identifying the type of log.
        /// </summary>
        [Ignore]
        [DisplayName("Log ID")]
        [ImageName("Id")]
        [Description("Identifies the type of log.")]
        public long LogID
        {
            get { return logID; }
            set { logID = value; }
        }

        /// <summary>
        /// Gets or sets the type of log e.g User Activity.
        /// </summary>
        [Ignore]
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
        /// Gets or sets the source of the request.
        /// </summary>
        [Basic]
        [ImageName("Computer")]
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
        [DisplayName("Local IP")]
        public IPAddress LocalIP
        {
            get { return localip; }
            set
            {
                localip = value;
            }
        }

        /// <summary>
        /// Gets or sets the destination server the request was made to.
        /// </summary>
        [Basic]
        [ImageName("Computer")]
        public IPAddress Host
        {
            // Here the destination is held as an address, not as a host name.
            get { return host; }
            set
            {
                host = value;
            }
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
        /// Gets or sets the list of messages if any.
        /// </summary>
        [Basic]
        [Normalised]
        [ImageName("Message")]
        [Description("Any exception messages related to this record.")]
        public string Exceptions
        {
            get { return exceptions; }
            set { exceptions = value; }
        }

        /// <summary>
        /// Gets or sets how long this request took.
        /// </summary>
        [Basic]
        public TimeSpan Duration
        {
            // Stays zero when the log gives no duration.
            get { return duration; }
            set { duration = value; }
        }

        /// <summary>
        /// Gets or sets the referrer if the record is for a HTTP request.
        /// </summary>
        [Basic]
        [ImageName("Site")]
        public WebAddress Referrer
        {
            get { return referrer; }
            set { referrer = value; }
        }

        /// <summary>
        /// Gets or sets the cookie if the log is from a HTTP request.
        /// </summary>
        [Ignore]
        [Message]
        public string Cookie
        {
            get { return cookie; }
            set { cookie = value; }
        }

        /// <summary>
        /// Gets or sets the cookie set if the log is from a HTTP request.
        /// </summary>
        [Ignore]
        [Message]
        public string SetCookie
        {
            get { return setCookie; }
            set { setCookie = value; }
        }

        /// <summary>
        /// Gets or sets the unique ID assigned to the session.
        /// </summary>
        [Ignore]
        [Message]
        [DisplayName("UID")]
        [ImageName("Id")]
        public string UID
        {
            // The session identifier is carried as message data and is not offered for grouping.
            get { return uid; }
            set { uid = value; }
        }

       
    }
}
