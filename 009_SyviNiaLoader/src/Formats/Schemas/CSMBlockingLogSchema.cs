/*
 * Holds one parsed entry of a CSM block log as a WebSchema subclass. It adds protocol, source
 * host, source endpoint, blocker, category, and HTTP method and version fields to whatever the
 * base class carries. Each property reads or writes its field directly, and attributes attach a
 * display name, an image name and description text. Clone builds a new instance, lets the base
 * class fill in its part, then copies the seven fields declared here.
 */
using System;
using SyviNia.Library;
using SyviNia.Common;
using System.Net;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// The FallbackSummary template strings name members by text ("[User]" and
	/// "[SourceIPPort.Address.ToString]"). The compiler does not check them, so renaming User or
	/// SourceIPPort means editing these strings by hand.
	/// </summary>
	[DisplayName("CSM Block Log")]
    [FallbackSummary("User", "Combination of User, Source IP and Source Host", new string[] { "[User]", "[SourceIPPort.Address.ToString]" }, typeof(string), "User")]
	[Serializable()]
	public class CSMBlockingLogSchema : WebSchema, ICloneable
	{
        // Every string field starts as "" rather than null, so an entry whose parser never sets a
        // field reads back as empty text.
        private string protocol = "";
        private string sourceHost = "";
        // Starts as IPHelper.Blank with port 0, so SourceIPPort is non-null until something
        // assigns null.
        private IPEndPoint sourceIPPort = new IPEndPoint(IPHelper.Blank, 0);
        private string siteBlocker = "";
        private string category = "";
        private string httpMethod = "";
        private string httpVersion = "";


        public CSMBlockingLogSchema()
        {
        }

        #region ICloneable Members

        public override object Clone()
        {
            CSMBlockingLogSchema csmSchema = new CSMBlockingLogSchema();

            // The base class must copy its inherited values onto the new object first. Only the
            // fields listed below are copied here, so any new field needs its own line or clones
            // will hold its default.
            base.Clone(csmSchema);
            csmSchema.protocol = protocol;
            csmSchema.sourceHost = sourceHost;
            // Only the reference is copied, so the clone and the original share one IPEndPoint.
            // Assign a new endpoint instead of changing Address or Port on the shared one.
            csmSchema.sourceIPPort = sourceIPPort;
            csmSchema.siteBlocker = siteBlocker;
            csmSchema.category = category;
            csmSchema.httpMethod = httpMethod;
            csmSchema.httpVersion = httpVersion;

            return csmSchema;
        }

        #endregion

        [Basic()]
        [Normalised()]
        [ImageName("Protocol")]
        [Description("The protocol that was used to make the connection.")]
        public string Protocol
        {
            get { return this.protocol; }
            set { this.protocol = value; }
        }

        [Normalised()]
        [DisplayName("Source Host")]
        [ImageName("Computer")]
        [Description("Name of the computer that made the request.")]
        public string SourceHost
        {
            get { return this.sourceHost; }
            set { this.sourceHost = value; }
        }

        [Basic()]
        [DisplayName("Source")]
        [ImageName("Computer")]
        [Description("This is the IP address of the client (remote host) and the port that was used, which made the request to the server.")]
        public IPEndPoint SourceIPPort
        {
            // The setter does no checking; any value, null included, is stored as given.
            get { return this.sourceIPPort; }
            set { this.sourceIPPort = value; }
        }

        [Normalised()]
        [DisplayName("Site Blocker")]
        [ImageName("Application")]
        [Description("The programme that blocked the site.")]
        public string SiteBlocker
        {
            get { return this.siteBlocker; }
            set { this.siteBlocker = value; }
        }

        [Basic()]
        [Normalised()]
        [DisplayName("Category")]
        [ImageName("Category")]
        [Description("The category the site was assigned to.")]
        public string Category
        {
            get { return this.category; }
            set { this.category = value; }
        }

        [Basic()]
        [Normalised()]
        [DisplayName("HTTP Method")]
        [ImageName("HTTPMethod")]
        [Description("The method used by the client.")]
        public string HttpMethod
        {
            get { return this.httpMethod; }
            set { this.httpMethod = value; }
        }

        [Normalised()]
        [DisplayName("HTTP Version")]
        [ImageName("Version")]
        [Description("The protocol version used.")]
        public string HttpVersion
        {
            get { return this.httpVersion; }
            set { this.httpVersion = value; }
        }
    }
}
