/*
 * Defines the record for one CloudFront RTMP access-log entry, built on WebSchema, as a set of
 * plain get/set properties over backing fields. No method here parses, converts or validates
 * anything. Callers fill an instance through the setters and read it back through the getters. The
 * attributes on the class and on each property carry labels, icon names, descriptions and tags
 * such as Basic, Normalised and Message for whatever code inspects the type.
 */
using System;
using System.IO;
using SyviNia.Common;
using SyviNia.Library;
using System.Net;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// The FallbackSummary template names members as text, so "[SourceIP.ToString]" is tied to the
    /// SourceIP property below. Renaming that property breaks the link with no compile error.
    /// </summary>
    [Serializable]
    [DisplayName("AWS CloudFront Access Logs - RTMP")]
    [FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[SourceIP.ToString]" }, typeof(string), "User")]
    public class AWSCloudFrontAccessLogsRTMPSchema : WebSchema
    {
        // The string fields start as "" and the address fields start as placeholder objects, so a
        // new instance returns non-null values before any setter runs. The setters store whatever
        // they receive, null included.
        private string xEdgeLocation = "";
        // Starts at IPHelper.Blank rather than null, so SourceIP can be read on an untouched
        // record.
        private IPAddress src = IPHelper.Blank;
        private string action = "";
        private string xcfStatus = "";
        private string xCFClientId = "";
        // Both address-valued fields start at WebAddress.None rather than null.
        private WebAddress referrer = WebAddress.None;
        private WebAddress xPageUrl = WebAddress.None;
        // userAgent through sid are protected rather than private. A derived schema can therefore
        // read or write them directly and skip the property setters.
        protected string userAgent = "";
        protected string streamName = "";
        protected string streamNameQuery = "";
        protected string fileExt = "";
        protected string sid = "";


        // By the time the WebSchema constructor runs, the field defaults above are already in
        // place, because C# runs field initializers before the base constructor call.
        public AWSCloudFrontAccessLogsRTMPSchema() : base() { }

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
        [ImageName("Action")]
        [Description("The event type (action taken).")]
        public string Action
        {
            get { return this.action; }
            set { this.action = value; }
        }

        [Normalised]
        [DisplayName("CF Status")]
        [ImageName("Success")]
        [Description("A code indicating the status of the event.")]
        public string XCfStatus
        {
            get { return this.xcfStatus; }
            set { this.xcfStatus = value; }
        }

        // Tagged Message rather than Basic or Normalised, like Sid further down.
        [Message]
        [DisplayName("CF Client ID")]
        [ImageName("Id")]
        [Description("An opaque string identifier that can be used to differentiate clients.")]
        public string XCFClientId
        {
            get { return this.xCFClientId; }
            set { this.xCFClientId = value; }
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
        [DisplayName("Page Url")]
        [ImageName("Site")]
        [Description("The URL of the page from which the SWF is linked.")]
        public WebAddress XPageUrl
        {
            get { return this.xPageUrl; }
            set { this.xPageUrl = value; }
        }

        [Basic]
        [Normalised]
        [DisplayName("User Agent")]
        [ImageName("Agent")]
        [Description("The value of the User-Agent header in the request.")]
        public string UserAgent
        {
            // Backed by the protected userAgent field, which subclasses may also change directly.
            get { return this.userAgent; }
            set { this.userAgent = value; }
        }

        [Normalised]
        [DisplayName("Stream Name")]
        [ImageName("Movie")]
        [Description("The stream name.")]
        public string StreamName
        {
            get { return streamName; }
            set { streamName = value; }
        }

        [Normalised]
        [DisplayName("Stream Name Query")]
        [ImageName("Movie")]
        [Description("The stream query string, if any.")]
        public string StreamNameQuery
        {
            get { return this.streamNameQuery; }
            set { this.streamNameQuery = value; }
        }

        // Holds the extension as plain text; nothing here changes its case or strips a leading
        // dot.
        [Normalised]
        [DisplayName("Stream File Extension")]
        [ImageName("File")]
        [Description("The stream type, for example, FLV.")]
        public string FileExt
        {
            get { return this.fileExt; }
            set { this.fileExt = value; }
        }

        [Message]
        [DisplayName("Stream ID")]
        [ImageName("Id")]
        [Description("The stream ID. This is a unique integer identifier for the connection.")]
        public string Sid
        {
            get { return this.sid; }
            set { this.sid = value; }
        }
    }
}
