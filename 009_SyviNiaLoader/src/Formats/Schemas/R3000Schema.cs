/*
 * Holds one R3000 log entry with the same client IP and category fields as R2000Schema. It is
 * marked [Obsolete], so the compiler warns wherever it is used. Clone copies base-class state,
 * then these two fields. Count returns a fixed number.
 */
using System;
using System.Net;
using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	[DisplayName("R3000")]
    [FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[SourceIP.ToString]" }, typeof(string), "User")]
	[Serializable()]
	[Obsolete()]
	public class R3000Schema : WebSchema, ICloneable
	{
        private IPAddress sourceIP = IPHelper.Blank;
        private string category = "";

        #region ICloneable Members

        public override object Clone()
        {
            R3000Schema r3000Schema = new R3000Schema();
            // The inherited one-argument overload copies base-class values into the new instance
            // first.
            Clone(r3000Schema);
            // The clone shares the same IPAddress instance as the original.
            r3000Schema.sourceIP = sourceIP;
            r3000Schema.category = category;
            return r3000Schema;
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

        [Normalised()]
        [Basic()]
        [ImageName("Category")]
        [Description("The grouping the site was assigned to.")]
        public string Category
        {
            get { return this.category; }
            set { this.category = value; }
        }

        public R3000Schema()
        {
        }

        /// <summary>The number of fields in a line of this log.</summary>
        public int Count()
        {
            // A constant, independent of the fields or properties declared here; adding members
            // does not change it.
            return 6;
        }
    }
}
