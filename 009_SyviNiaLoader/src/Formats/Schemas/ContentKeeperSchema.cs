namespace SyviNia.Loader.Formats.Schemas {
    using System;
    using System.Net;

    using SyviNia.Common;
    using SyviNia.Library;

    /// <summary>
    /// Schema for ContentKeeper Web filtering software.
    /// </summary>
    [Serializable]
    [DisplayName("ContentKeeper"),
    SummaryOriginDomain("ContentType", "StatusType", "CategoryDescription", "Referrer"),
    FallbackSummary("User", "Combination of User and Source IP",
        new string[] { "[User]", "[SourceIP.ToString]" }, typeof(string), "User")]
    public class ContentKeeperSchema : WebSchema, ICloneable {
        private int category;
        private int status;
        // Starts as IPAddress.None; the fallback user formats it through "[SourceIP.ToString]"
        // when no user is given.
        private IPAddress sourceIP = IPAddress.None;
        private String contentType = "";
        private String policy = "";
        private String categoryDescription = "";
        private String macAddress = "";
        private String statusType = "";
        // WebAddress.None is the default for records that give no referrer.
        private WebAddress referrer = WebAddress.None;

        public ContentKeeperSchema() {
        }

        /// <summary>
        /// Create a copy of the object
        /// </summary>
        /// <returns></returns>
        public override object Clone() {
            // The base Clone(clon) runs first; User and Site are then copied again after it, and
            // each field declared here is copied by reference or value.
            ContentKeeperSchema clon = new ContentKeeperSchema();
            this.Clone(clon);
            clon.category = this.category;
            clon.sourceIP = this.sourceIP;
            clon.User = this.User;
            clon.status = this.status;
            clon.contentType = this.contentType;
            clon.Site = this.Site;
            clon.policy = this.policy;
            clon.categoryDescription = this.categoryDescription;
            clon.macAddress = this.macAddress;
            clon.statusType = this.statusType;
            // The referrer is the same WebAddress instance in the copy, not a new one.
            clon.referrer = this.referrer;
            return clon;
        }

        /// <summary>
        /// An id that represents the category the record was assigned to.
        /// </summary>
        [DisplayName("Category ID"), ImageName("Id"),
        Description("An id that represents the category the record was assigned to.")]
        public int Category {
            get { return category; }
            set { category = value; }
        }

        /// <summary>
        /// This is the IP address of the client that made the request to the server.
        /// </summary>
        [Basic, DisplayName("Source"), ImageName("Computer"),
        Description("This is the IP address of the client that made the request to the server.")]
        public IPAddress SourceIP {
            get { return sourceIP; }
            set { sourceIP = value; }
        }

        /// <summary>
        /// A status representing if the record was cached, allowed, blocked etc.
        /// </summary>
        [Basic, DisplayName("Status"), ImageName("StatusCode"),
        Description("A status representing if the record was cached, allowed, blocked etc.")]
        public int Status {
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// The type of data that was requested.
        /// </summary>
        [Basic, Normalised, DisplayName("Content Type"), ImageName("MIMEObject"),
        Description("The type of data that was requested.")]
        public String ContentType {
            get { return contentType; }
            set { contentType = value; }
        }

        /// <summary>
        /// The policy that applies to this record.
        /// </summary>
        [Basic, Normalised, ImageName("Policy"),
        Description("The policy that applies to this record.")]
        public String Policy {
            get { return policy; }
            set { policy = value; }
        }

        /// <summary>
        /// The grouping the site was assigned to.
        /// </summary>
        [Basic, Normalised, DisplayName("Category"), ImageName("Category"),
        Description("The grouping the site was assigned to.")]
        public String CategoryDescription {
            get { return categoryDescription; }
            set { categoryDescription = value; }
        }

        /// <summary>
        /// The MAC address used
        /// </summary>
        [Normalised, DisplayName("MAC Address"), ImageName("NetworkCard"),
        Description("The MAC address used")]
        public String MacAddress {
            get { return macAddress; }
            set { macAddress = value; }
        }

        /// <summary>
        /// A resolved status code.
        /// </summary>
        [Basic, Normalised, DisplayName("Status Type"), ImageName("StatusCode"),
        Description("A resolved status code.")]
        public String StatusType {
            get { return statusType; }
            set { statusType = value; }
        }

        /// <summary>
        /// The site that the client reports having been referred from.
        /// </summary>
        [Basic, ImageName("Site"),
        Description("The site that the client reports having been referred from.")]
        public WebAddress Referrer {
            get { return referrer; }
            set { referrer = value; }
        }

        // 11 is the largest field count that Valid accepts.
        public static int Count() {
            return 11;
        }

        /// <summary>
        /// Determines if the number of elements in the array match one of the formats.
        /// 9 = version 3
        /// 10 = version 4, 5
        /// 11 = version 6
        /// </summary>
        /// <param name="fields">fields array to check</param>
        /// <returns>true if fields count matches</returns>
        public static bool Valid(string[] fields) {
            // A null array throws here; any other length, such as 8 or 12, returns false.
            return fields.Length == 9 || fields.Length == 10 || fields.Length == 11;
        }

    }
}
