/*
 * Describes a full web hit record. It takes the shared web fields from the combined web schema and
 * adds the response status, filter profile and action, categories, destination address, content
 * type, virus and sandbox results, timing breakdowns, referrer, user agent and more. Every
 * property is a direct getter and setter over a private field with no validation, so any value,
 * null included, is stored as given. Strings start empty, arrays hold one element, addresses start
 * as IPHelper.Blank or WebAddress.None, and numbers and TimeSpans start at zero. Cached, Category,
 * Categoryname and Exceptions are each marked Obsolete, Hidden and Ignore.
 */
using System;
using System.Linq;
using SyviNia.Common;
using SyviNia.Library;
using System.Net;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// SummaryOriginDomain names ContentType, Statuscode, NormalisedCategories and Referrer, all
    /// four declared in this class. The fallback summary repeats the one on the combined web
    /// schema.
    /// </summary>
    [Serializable, DisplayNameAttribute("Sophos UTM - Web Hit"), SummaryOriginDomain("ContentType", "Statuscode", "NormalisedCategories", "Referrer"), FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[Source.ToString]" }, typeof(string), "User")]
    public class AstaroSecurityFilterCatSchema : AstaroSecurityCombinedWebSchema
    {
        private long statuscode = 0;
        private long cached = 0;
        private string profile = "";
        private string filteraction = "";
        // Time starts at TimeSpan.Zero explicitly. The five timing fields below take the TimeSpan
        // default, which is also zero, so all six begin equal.
        private TimeSpan time = TimeSpan.Zero;
        private long category = 0;
        private string categoryname = "";
        // Like Rule on the base schema, the category list starts as one empty string, so Length is
        // 1 on a fresh record, not 0.
        private String[] normalisedCategories = { "" };
        // Starts as IPHelper.Blank, so DestinationIP is not null unless a caller assigns null.
        private System.Net.IPAddress destIP = IPHelper.Blank;
        private string exceptions = "";
        private string reputation = "";
        private string contentType = "";
        private string error = "";
        private string request = "";
        // This reason field is separate from the one on the error schema. The two classes share no
        // Reason member because neither derives from the other.
        private string reason = "";
        private string application = "";
        private string virus = "";
        private string engine = "";
        private string entry = "";
        private String extension = "";
        private String filename = "";
        // app_id and the five TimeSpan fields after it have no initializer, so they take the
        // language defaults 0 and TimeSpan.Zero.
        private long app_id;
        private TimeSpan authtime;
        private TimeSpan dnstime;
        private TimeSpan cattime;
        private TimeSpan avscantime;
        private TimeSpan fullreqtime;
        private string device = "";
        private string auth = "";
        // Category IDs default to a single "0" string rather than an empty one, so an unset record
        // reports one ID, "0", with Length 1.
        private string[] newCategoryId = { "0" };
        private string[] exception = { "" };
        private string adDomain = "";
        // Starts as WebAddress.None, so Referrer is not null unless a caller assigns null.
        private WebAddress referrer = WebAddress.None;
        private string userAgent = "";
        private string cachedInfo = "";
        private string jobid = "";
        private string sandbox = "";
        private string country = "";

        public AstaroSecurityFilterCatSchema()
        {
        }

        // Statuscode is a long with no range check. A value such as 404, or any negative number,
        // is stored unchanged.
        [Basic, DisplayName("Status Code")]
        [ImageName("StatusCode"), Description("The status is the numeric code indicating the success or failure of the HTTP request.")]
        public long Statuscode
        {
            get { return statuscode; }
            set { statuscode = value; }
        }

        // Cached is kept as a number marked Obsolete, Hidden and Ignore. CachedInfo further down
        // carries cache details as text.
        [Obsolete, Hidden, Ignore]
        [ImageName("Cached"), Description("The cache value")]
        public long Cached
        {
            get { return cached; }
            set { cached = value; }
        }

        [Basic, Normalised]
        [ImageName("Profile"), Description("The profile the data matched to")]
        public String Profile
        {
            get { return profile; }
            set { profile = value; }
        }

        [Basic, Normalised, DisplayName("Filter Action")]
        [ImageName("Action"), Description("The filter that was applied")]
        public String Filteraction
        {
            get { return filteraction; }
            set { filteraction = value; }
        }

        // Time is labelled Duration and, unlike most properties here, carries no ImageName or
        // Description. Like the five timing properties further down, it is marked Summable.
        [Summable, Basic, DisplayName("Duration")]
        public TimeSpan Time
        {
            get { return time; }
            set { time = value; }
        }

        // The single numeric Category is obsolete and hidden. NewCategoryId further down has the
        // same description but holds the IDs as an array of strings.
        [Obsolete, Ignore, Hidden, Message, DisplayName("Category ID")]
        [ImageName("Id"), Description("The id version of the category field")]
        public long Category
        {
            get { return category; }
            set { category = value; }
        }

        // Categoryname is a single obsolete string. NormalisedCategories below holds categories as
        // an array and is shown under the label Category.
        [Obsolete, Hidden, Ignore, Normalised, DisplayName("Matched Categories")]
        public String Categoryname
        {
            get { return categoryname; }
            set { categoryname = value; }
        }

        [Basic, Normalised, DisplayName("Category")]
        [ImageName("Category"), Description("The Categories that the data matched to")]
        public String[] NormalisedCategories
        {
            // The getter returns the stored array, so edits to its elements show up in this
            // record.
            get { return normalisedCategories; }
            set { normalisedCategories = value; }
        }

        [Basic, DisplayName("Destination")]
        [ImageName("Computer"), Description("The IP of the destination computer")]
        public System.Net.IPAddress DestinationIP
        {
            get { return destIP; }
            set { destIP = value; }
        }

        // Exceptions is a single obsolete string. Exception further down has the same description
        // and image but holds a string array.
        [Obsolete, Ignore, Hidden, Normalised, DisplayName("Exceptions")]
        [ImageName("Rule"), Description("Exception information")]
        public String Exceptions
        {
            get { return exceptions; }
            set { exceptions = value; }
        }

        [Basic, Normalised, DisplayName("Reputation")]
        [ImageName("Certificate"), Description("What is known about the data")]
        public String Reputation
        {
            get { return reputation; }
            set { reputation = value; }
        }

        [Basic, Normalised, DisplayName("Content Type")]
        [ImageName("MIMEObject"), Description("HTTP header designated content type.")]
        public String ContentType
        {
            get { return contentType; }
            set { contentType = value; }
        }

        [Normalised]
        [ImageName("Error"), Description("Information about the error")]
        public String Error
        {
            get { return error; }
            set { error = value; }
        }

        [Basic, Normalised]
        [ImageName("Event"), Description("The requested command")]
        public String Request
        {
            get { return request; }
            set { request = value; }
        }

        [Basic, Normalised]
        [ImageName("Message"), Description("The reason for the applied action")]
        public String Reason
        {
            get { return reason; }
            set { reason = value; }
        }

        [Basic, Normalised]
        [ImageName("Application"), Description("The application used")]
        public String Application
        {
            get { return application; }
            set { application = value; }
        }

        [Basic, Normalised]
        [ImageName("Infection"), Description("Name of the virus that was found")]
        public String Virus
        {
            get { return virus; }
            set { virus = value; }
        }

        [Basic, Normalised]
        [ImageName("IDP"), Description("Name of the virus scanner that found the virus")]
        public String Engine
        {
            get { return engine; }
            set { engine = value; }
        }

        [Basic, Normalised]
        [ImageName("IDP"), Description("The blacklist/whitelist entry that matched")]
        public String Entry
        {
            get { return entry; }
            set { entry = value; }
        }

        [Basic, Normalised]
        [ImageName("File"), Description("The file extension that is responsible for the request being blocked")]
        public String Extension
        {
            get { return extension; }
            set { extension = value; }
        }

        [Basic, Normalised]
        [ImageName("File"), Description("The name of the file that is responsible for the request being blocked")]
        public String Filename
        {
            get { return filename; }
            set { filename = value; }
        }

        // The timing properties are marked ExcludeAutoAnalysis and Summable and, unlike Time,
        // carry no display name, image or description.
        [ExcludeAutoAnalysis, Summable]
        public TimeSpan Authtime
        {
            get { return authtime; }
            set { authtime = value; }
        }

        [ExcludeAutoAnalysis, Summable]
        public TimeSpan Dnstime
        {
            get { return dnstime; }
            set { dnstime = value; }
        }

        [ExcludeAutoAnalysis, Summable]
        public TimeSpan Cattime
        {
            get { return cattime; }
            set { cattime = value; }
        }

        [ExcludeAutoAnalysis, Summable]
        public TimeSpan Avscantime
        {
            get { return avscantime; }
            set { avscantime = value; }
        }

        [ExcludeAutoAnalysis, Summable]
        public TimeSpan Fullreqtime
        {
            get { return fullreqtime; }
            set { fullreqtime = value; }
        }

        [Normalised]
        [ImageName("Device"), Description("The device ID or name.")]
        public String Device
        {
            get { return device; }
            set { device = value; }
        }

        [Normalised]
        [ImageName("Management"), Description("The authenication ID or name.")]
        public String Auth
        {
            get { return auth; }
            set { auth = value; }
        }

        [Normalised, DisplayName("Category IDs")]
        [ImageName("Id"), Description("The id version of the category field")]
        public String[] NewCategoryId
        {
            get { return newCategoryId; }
            set { newCategoryId = value; }
        }

        [Normalised]
        [ImageName("Rule"), Description("Exception information")]
        public String[] Exception
        {
            // Exception returns the array reference directly, as the other array properties here
            // do, so callers share the stored array.
            get { return exception; }
            set { exception = value; }
        }

        [Normalised, DisplayName("Active Directory Domain")]
        [ImageName("Management"), Description("The active directory domain assigned to this transaction.")]
        public String AdDomain
        {
            get { return adDomain; }
            set { adDomain = value; }
        }

        [Basic]
        [ImageName("Site"), Description("The site that the client reports having been referred from.")]
        public WebAddress Referrer
        {
            get { return referrer; }
            set { referrer = value; }
        }

        [Basic, Normalised, DisplayName("User Agent")]
        [ImageName("Agent"), Description("The identifying information that the client browser reports about itself.")]
        public String UserAgent
        {
            get { return userAgent; }
            set { userAgent = value; }
        }

        [Basic, Normalised, DisplayName("Cached Information")]
        [ImageName("Cached"), Description("The cached information determined by the cache value.")]
        public String CachedInfo
        {
            get { return cachedInfo; }
            set { cachedInfo = value; }
        }

        // Jobid is text marked Message, while the other ID properties in these schemas are long
        // values.
        [Message, DisplayName("Job ID")]
        [ImageName("Id"), Description("ID associated with the")]
        public String Jobid
        {
            get { return jobid; }
            set { jobid = value; }
        }

        [Basic, Normalised]
        [ImageName("Action"), Description("The Sandbox action that occurred")]
        public String Sandbox
        {
            get { return sandbox; }
            set { sandbox = value; }
        }

        [Normalised]
        [ImageName("Site"), Description("The country name.")]
        public String Country
        {
            get { return country; }
            set { country = value; }
        }

        // App_id is the only numeric ID here marked Ignore without also being marked Obsolete or
        // Hidden.
        [Ignore, DisplayName("Application ID")]
        [ImageName("Id"), Description("The Unique Identifier associated with the application.")]
        public long App_id
        {
            get { return app_id; }
            set { app_id = value; }
        }
    }
}
