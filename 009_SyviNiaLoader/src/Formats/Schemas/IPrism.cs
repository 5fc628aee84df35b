/*
 * Defines two serializable record types for parsed syslog lines from a web-filtering device. One
 * holds HTTP access hits and derives from WebSchema; the other holds instant-messaging and
 * peer-to-peer hits and derives from UserSchema. Each is a plain property bag in which every
 * property reads and writes one private field, and attributes on the types and properties supply
 * display names, descriptions, image names and flags such as Summable. Both override Clone the
 * same way: build a new instance, pass it to the inherited Clone overload, then copy their own
 * fields one by one. Both carry the same FallbackSummary, which pairs User with the text form of
 * SourceIP.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Holds one HTTP access hit. Besides storing fields, the only members with any logic are Clone
    /// and Count.
    /// </summary>
    [Serializable]
    [DisplayName("iPrism HTTP access syslog")]
    [FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[SourceIP.ToString]" }, typeof(String), "User")]
    public class IPrismHTTPAccessSyslogLogSchema : WebSchema
    {
        public IPrismHTTPAccessSyslogLogSchema()
            : base()
        {
        }
        // The copy is shallow, because arrays and IPAddress are reference types. The clone shares
        // the original's Category array and SourceIP object, so changing an element of ts.Category
        // also changes the source record. A field added to this class must also be added here, or
        // a clone keeps that field's default instead of the source value.
        public override System.Object Clone() {
			IPrismHTTPAccessSyslogLogSchema ts = new IPrismHTTPAccessSyslogLogSchema();
			// The inherited overload deals with base-class state. The assignments below cover only
			// the twelve fields declared in this class.
			Clone(ts);
			ts.type = type;
			ts.protocol = protocol;
			ts.action = action;
			ts.sourceIP = sourceIP;
			ts.profile = profile;
			ts.rating = rating;
			ts.duration = duration;
			ts.httpMethod = httpMethod;
			ts.statusCode = statusCode;
			ts.mime = mime;
			ts.category = category;
			ts.host = host;
			return ts;
		}

        private int statusCode = 0;
        private string type = String.Empty;
        private string protocol = String.Empty;
        private string action = String.Empty;
        // Starts at IPHelper.Blank rather than null, so a record with no parsed address still
        // returns an object from SourceIP.
        private IPAddress sourceIP = IPHelper.Blank;
        private string profile = String.Empty;
        private string rating = String.Empty;
        private TimeSpan duration = TimeSpan.Zero;
        private string httpMethod = String.Empty;
        private string mime = String.Empty;
        // Defaults to a one-element array holding an empty string, not to an empty array. A fresh
        // record therefore reports Category.Length as 1, and code that reads Category[0] finds
        // String.Empty instead of failing.
        private string[] category = new string[] { String.Empty };
        private string host = String.Empty;

        [BasicAttribute(), NormalisedAttribute(), ImageName("Event"), Description("The type of event that occurred.")]
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        [BasicAttribute(), NormalisedAttribute(), ImageName("Protocol"), Description("The protocol used.")]
        public string Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }

        [BasicAttribute(), NormalisedAttribute(), ImageName("Action"), Description("Action taken. B — Blocked, P — Passed, O — Overriden, I — Override Initiated.")]
        public string Action
        {
            get { return action; }
            set { action = value; }
        }

        [BasicAttribute(), ImageName("Computer"), Description("IP address of the system making the request."), DisplayName("Source")]
        public System.Net.IPAddress SourceIP
        {
            get { return sourceIP; }
            set { sourceIP = value; }
        }

        [BasicAttribute(), NormalisedAttribute(), ImageName("Profile"), Description("Active Profile.")]
        public string Profile
        {
            get { return profile; }
            set { profile = value; }
        }

        // Still stored, and still copied by Clone, but flagged Obsolete, Hidden and Ignore.
        // Category holds the same kind of rating as an array of categories instead of one
        // comma-separated string.
        [Obsolete()]
        [HiddenAttribute()]
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [Description("Rating of the site (comma separated list of categories).")]
        public string Rating
        {
            get { return rating; }
            set { rating = value; }
        }

        // Carries Summable. A record whose duration was never set holds TimeSpan.Zero, so adding
        // it to a total changes nothing.
        [BasicAttribute(), Summable(), Description("Duration calculation estimate.")]
        public TimeSpan Duration
        {
            get
            {
                return duration;
            }
            set { duration = value; }
        }

        [NormalisedAttribute(), BasicAttribute(), ImageName("HTTPMethod"), Description("GET or other HTML methods."), DisplayName("HTTP Method")]
        public string HttpMethod
        {
            get { return httpMethod; }
            set { httpMethod = value; }
        }

        // Held as an int that defaults to 0. Because 0 is outside the HTTP status range of
        // 100–599, a 0 means no code was assigned rather than a real response.
        [BasicAttribute(), ImageName("StatusCode"), DisplayName("Status Code"), Description("Status code for this URL.")]
        public int StatusCode
        {
            get { return statusCode; }
            set { statusCode = value; }
        }

        [BasicAttribute(), NormalisedAttribute(), ImageName("MIMEObject"), Description("Mime type.")]
        public string Mime
        {
            get { return mime; }
            set { mime = value; }
        }

        [BasicAttribute(), NormalisedAttribute(), ImageName("Category"), Description("Rating of the site (the category matched to the hit data).")]
        public string[] Category
        {
            get { return category; }
            set { category = value; }
        }

        [BasicAttribute(), NormalisedAttribute(), ImageName("Computer"), Description("The resolved name of the source IP."), DisplayName("Source Host")]
        public string Host
        {
            get { return host; }
            set { host = value; }
        }

        // Returns the constant 14 on every call, whatever values the instance holds. Since it is
        // virtual, a subclass can return its own figure.
        public virtual int Count()
        {
            return 14;
        }
    }

    /// <summary>
    /// Holds one IM or P2P hit. It repeats the HTTP schema's Type, Protocol, Action, SourceIP,
    /// Profile and Host and adds Application and Unknown. It derives from UserSchema and declares
    /// no Count.
    /// </summary>
    [Serializable]
    [DisplayName("iPrism IM and P2P access syslog")]
    [FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[SourceIP.ToString]" }, typeof(String), "User")]
    public class IPrismIMP2PAccessSyslogLogSchema : UserSchema
    {
        public IPrismIMP2PAccessSyslogLogSchema()
            : base()
        {
        }
        // Uses the same shallow pattern as the HTTP schema's Clone and covers the eight fields
        // declared here. SourceIP is shared by reference between the original and the copy.
        public override System.Object Clone()
        {
            IPrismIMP2PAccessSyslogLogSchema ts = new IPrismIMP2PAccessSyslogLogSchema();
            Clone(ts);
            ts.type = type;
            ts.protocol = protocol;
            ts.action = action;
            ts.sourceIP = sourceIP;
            ts.profile = profile;
            ts.application = application;
            ts.host = host;
            ts.unknown = unknown;
            return ts;
        }

        // Each field is independent of the HTTP schema's field of the same name. The two classes
        // share no base between them for these values, so changes to one class are not reflected
        // in the other.
        private string type = String.Empty;
        private string protocol = String.Empty;
        private string action = String.Empty;
        private IPAddress sourceIP = IPHelper.Blank;
        private string profile = String.Empty;
        private string application = String.Empty;
        private string host = String.Empty;
        // Stored as plain text with an empty default and copied by Clone like the other fields.
        // Nothing in this class interprets it.
        private string unknown = String.Empty;

        [BasicAttribute(), NormalisedAttribute(), ImageName("Event"), Description("The type of hit.")]
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        [BasicAttribute(), NormalisedAttribute(), ImageName("Protocol"), Description("The IM or P2P protocol used.")]
        public string Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }

        [BasicAttribute(), NormalisedAttribute(), ImageName("Action"), Description("Action taken. B — Blocked, P — Passed, O — Overriden, I — Override Initiated.")]
        public string Action
        {
            get { return action; }
            set { action = value; }
        }

        [BasicAttribute(), ImageName("Computer"), DisplayName("Source"), Description("The IP address of the source computer.")]
        public System.Net.IPAddress SourceIP
        {
            get { return sourceIP; }
            set { sourceIP = value; }
        }

        [BasicAttribute(), NormalisedAttribute(), ImageName("Profile"), Description("The active profile associated with this hit.")]
        public string Profile
        {
            get { return profile; }
            set { profile = value; }
        }

        [BasicAttribute(), NormalisedAttribute(), ImageName("Application"), Description("Application used.")]
        public string Application
        {
            get { return application; }
            set { application = value; }
        }

        [BasicAttribute(), NormalisedAttribute(), ImageName("Computer"), Description("The resolved name of the source IP."), DisplayName("Source Host")]
        public string Host
        {
            get { return host; }
            set { host = value; }
        }

        [BasicAttribute(), NormalisedAttribute(), Description("Corrently unknown content field.")]
        public string Unknown
        {
            get { return unknown; }
            set { unknown = value; }
        }
    }
}
