/*
 * Describes one Sophos web security appliance hit on top of WebSchema: status, action and reason
 * codes, byte and file sizes, several timings, scanner and list versions, HTTP details and a
 * referrer. Each value sits in a private field behind a property that only reads or writes it. The
 * attributes on each property give its label, icon name and description, and mark it Basic,
 * Normalised, Summable or ByteSize. The SummaryOriginDomain attribute names four of these
 * properties by string.
 */
using System;
using System.Collections.Generic;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable]
    [DisplayName("Sophos Web Security Appliance")]
    [SummaryOriginDomain("MimeType", "StatusCode", "Category", "Referrer")]
    public class SophosWSASchema : WebSchema
    {
        /// <summary>
        /// The int and long fields have no initializer, so a fresh record reports 0 for status
        /// code, action, reason and every size until they are set.
        /// </summary>
        int statusCode;
        int action;
        int reason;
        long bytesIn;
        long bytesOut;
        long fileSize;

        /// <summary>
        /// Reference fields start at values other than null: IPHelper.Blank for the remote host,
        /// WebAddress.None for the referrer, and empty strings for the text fields.
        /// </summary>
        IPAddress remoteHost = IPHelper.Blank;
        string responseStatus = "";
        TimeSpan duration = TimeSpan.Zero;
        string category = "";
        string threat = "";
        string mimeType = "";
        string contentType = "";
        string savEngineVersion = "";
        string savDataVersion = "";
        string uriListVersion = "";
        string cache = "";
        string method = "";
        string protocolVersion = "";
        WebAddress referrer = WebAddress.None;
        string userAgent = "";
        string domain = "";
        string fileType = "";
        string rule = "";

        /// <summary>
        /// The three stage timings start at TimeSpan.Zero like Duration, and all four are tagged
        /// Summable.
        /// </summary>
        TimeSpan accessCheckDuration = TimeSpan.Zero;
        TimeSpan fileTypingDuration = TimeSpan.Zero;
        TimeSpan scanningDuration = TimeSpan.Zero;
        
        public SophosWSASchema()
        {

        }
        
        #region Mapped Fields

        /// <summary>
        /// RemoteHost has neither Basic nor Normalised, and its setter accepts any IPAddress,
        /// including null.
        /// </summary>
        [DisplayName("Remote Host"), ImageName("Computer"), Description("The IP of the remote host computer.")]
        public IPAddress RemoteHost { get { return remoteHost; } set { remoteHost = value; } }

        [Basic, DisplayName("Status Code"), ImageName("StatusCode"), Description("The status is the numeric code indicating the success or failure of the HTTP request.")]
        public int StatusCode { get { return statusCode; } set { statusCode = value; } }

        /// <summary>
        /// ResponseStatus holds text while StatusCode holds the numeric code. The two are set
        /// independently, and nothing here keeps them consistent.
        /// </summary>
        [Normalised, DisplayName("Response Status"), Description("The status of the hit.")]
        public string ResponseStatus { get { return responseStatus; } set { responseStatus = value; } }

        [Summable, Basic]
        public TimeSpan Duration { get { return duration; } set { duration = value; } }

        /// <summary>
        /// Action and Reason are stored as raw ints, unlike the Normalised string fields around
        /// them, and Reason is not marked Basic.
        /// </summary>
        [Basic, ImageName("Action"), Description("Actions taken by the device.")]
        public int Action { get { return action; } set { action = value; } }

        [Basic, Normalised, ImageName("Category"), Description("The Categories that the hit matched to")]
        public string Category { get { return category; } set { category = value; } }

        [DisplayName("Reason"), ImageName("Version"), Description("The reason the action took place.")]
        public int Reason { get { return reason; } set { reason = value; } }

        [Normalised, DisplayName("Threat"), ImageName("IDP"), Description("Threat information.")]
        public string Threat { get { return threat; } set { threat = value; } }

        [Basic, Normalised, DisplayName("Mime Type"), ImageName("MIMEObject"), Description("The mime type.")]
        public string MimeType { get { return mimeType; } set { mimeType = value; } }

        [Normalised, DisplayName("Content Type"), ImageName("MIMEObject"), Description("HTTP header designated content type.")]
        public string ContentType { get { return contentType; } set { contentType = value; } }

        [Normalised, DisplayName("SAV Engine Version"), ImageName("Version"), Description("The version of the SAV engine used.")]
        public string SavEngineVersion { get { return savEngineVersion; } set { savEngineVersion = value; } }

        [Normalised, DisplayName("SAV Data Version"), ImageName("Version"), Description("The version of the SAV data used.")]
        public string SavDataVersion { get { return savDataVersion; } set { savDataVersion = value; } }

        [Normalised, DisplayName("URI List Version"), ImageName("Version"), Description("The version of the uri list used.")]
        public string UriListVersion { get { return uriListVersion; } set { uriListVersion = value; } }

        [Normalised, DisplayName("Cache"), ImageName("Cached"), Description("Indicates if the hit data was cached or not.")]
        public string Cache { get { return cache; } set { cache = value; } }

        /// <summary>
        /// BytesIn, BytesOut and FileSize are the long counters here, each tagged Basic, ByteSize
        /// and Summable.
        /// </summary>
        [Basic, ByteSize, Summable, DisplayName("Bytes In")]
        public long BytesIn { get { return bytesIn; } set { bytesIn = value; } }

        [Basic, ByteSize, Summable, DisplayName("Bytes Out")]
        public long BytesOut { get { return bytesOut; } set { bytesOut = value; } }

        [Basic, Normalised, DisplayName("HTTP Method"), ImageName("HTTPMethod"), Description("The requested command")]
        public string Method { get { return method; } set { method = value; } }

        [Normalised, DisplayName("HTTP Version"), ImageName("Version"), Description("The version of protocol used.")]
        public string ProtocolVersion { get { return protocolVersion; } set { protocolVersion = value; } }

        /// <summary>
        /// Referrer is typed as WebAddress rather than string. It carries no display name or
        /// description, only Basic and an image name.
        /// </summary>
        [Basic, ImageName("Site")]
        public WebAddress Referrer { get { return referrer; } set { referrer = value; } }

        [Normalised, DisplayName("User Agent"), ImageName("Agent"), Description("The identifying information that the client browser reports about itself.")]
        public string UserAgent { get { return userAgent; } set { userAgent = value; } }

        [Normalised, DisplayName("Domain"), ImageName("Network"), Description("The domain the source computer belongs to.")]
        public string Domain { get { return domain; } set { domain = value; } }

        [Normalised, DisplayName("File Type"), ImageName("File"), Description("The type of file transferred.")]
        public string FileType { get { return fileType; } set { fileType = value; } }

        [Normalised, DisplayName("Rule"), ImageName("Rule"), Description("The rule applied.")]
        public string Rule { get { return rule; } set { rule = value; } }

        /// <summary>
        /// These three timings carry Summable and a display name but neither Basic nor Normalised.
        /// </summary>
        [Summable, DisplayName("Access Check Duration")]
        public TimeSpan AccessCheckDuration { get { return accessCheckDuration; } set { accessCheckDuration = value; } }

        [Summable, DisplayName("File Typing Duration")]
        public TimeSpan FileTypingDuration { get { return fileTypingDuration; } set { fileTypingDuration = value; } }

        [Summable, DisplayName("Scanning Duration")]
        public TimeSpan ScanningDuration { get { return scanningDuration; } set { scanningDuration = value; } }

        [Basic, ByteSize, Summable, DisplayName("File Size")]
        public long FileSize { get { return fileSize; } set { fileSize = value; } }

        #endregion
    }
}
