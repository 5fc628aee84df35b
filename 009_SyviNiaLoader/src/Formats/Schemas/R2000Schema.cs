/*
 * Holds one R2000/R3000 log entry as a WebSchema subclass, adding a client IP address and a
 * category. Clone copies inherited values through the base class, then these two fields.
 * R3000Schema declares the same two members under an [Obsolete] mark.
 */
using System;
using System.Net;
using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	[DisplayName("R2000 & R3000")]
    [FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[SourceIP.ToString]" }, typeof(string), "User")]
    [Serializable]
    public class R2000Schema : WebSchema, ICloneable
    {
        private IPAddress sourceIP = IPHelper.Blank;
        private string category = "";

        #region ICloneable Members

        public override object Clone()
        {
            R2000Schema r2000Schema = new R2000Schema();
            // This calls the inherited one-argument overload, which copies base-class state before
            // the two fields below.
            Clone(r2000Schema);
            // The same IPAddress instance ends up in both copies.
            r2000Schema.sourceIP = sourceIP;
            r2000Schema.category = category;
            return r2000Schema;
        }

        #endregion

        [Basic()]
        [DisplayName("Source")]
        [ImageName("Computer")]
        [Description("This is the IP address of the client (remote host) which made the request to the server.")]
        public IPAddress SourceIP
        {
            get { return this.sourceIP; }
            set { this.sourceIP = value; }
        }

        [Basic()]
        [Normalised()]
        [ImageName("Category")]
        [Description("The grouping the site was assigned to.")]
        public string Category
        {
            get { return this.category; }
            set { this.category = value; }
        }

        public R2000Schema()
        {
        }
    }
}
