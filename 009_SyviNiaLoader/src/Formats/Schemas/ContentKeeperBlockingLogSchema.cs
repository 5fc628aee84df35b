namespace SyviNia.Loader.Formats.Schemas {
    using System;
    using System.Net;

    using SyviNia.Common;
    using SyviNia.Library;

    /// <summary>
    /// Schema for ContentKeeper Web filtering software.
    /// </summary>
    [Serializable]
    [DisplayName("ContentKeeper Blocking Log"),
    FallbackSummary("User", "Combination of User and Source IP",
        new string[] { "[User]", "[Address.ToString]" }, typeof(string), "User")]
    public class ContentKeeperBlockingLogSchema : WebSchema {
        // Defaults are empty strings and IPAddress.None for fields a line omits.
        private string category = "";
        private string blockMode = "";
        private IPAddress address = IPAddress.None;
        private String policy = "";
        private String method = "";

        public ContentKeeperBlockingLogSchema() {
        }

        // Cloning a record of this format throws NotImplementedException.
        public override object Clone() {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The grouping the site was assigned to
        /// </summary>
        [Basic, Normalised, DisplayName("Category"), ImageName("Category"),
        Description("The grouping the site was assigned to")]
        public string Category {
            get { return category; }
            set { category = value; }
        }

        /// <summary>
        /// Current mode
        /// </summary>
        [Normalised, DisplayName("Block-Mode"), ImageName("IDP"),
        Description("Current mode")]
        public String BlockMode {
            get { return blockMode; }
            set { blockMode = value; }
        }

        /// <summary>
        /// This is the IP address of the client that made the request to the server.
        /// </summary>
        [Basic, DisplayName("Source"), ImageName("Computer"),
        Description("This is the IP address of the client that made the request to the server.")]
        public IPAddress Address {
            // The fallback user reads this through "[Address.ToString]", so renaming it breaks the
            // derived user.
            get { return address; }
            set { address = value; }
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
        /// The method used by the client.
        /// </summary>
        [Basic, Normalised, DisplayName("HTTP Method"), ImageName("HTTPMethod"),
        Description("The method used by the client.")]
        public String Method {
            get { return method; }
            set { method = value; }
        }
    }
}
