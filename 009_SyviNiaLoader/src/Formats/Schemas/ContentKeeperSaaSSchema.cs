namespace SyviNia.Loader.Formats.Schemas {
    using System;
    using System.Net;

    using SyviNia.Common;
    using SyviNia.Library;

    /// <summary>
    /// Schema for ContentKeeper Web filtering software.
    /// </summary>
    [Serializable]
    [DisplayName("ContentKeeper SaaS"),
    FallbackSummary("User", "Combination of User and Source IP",
        new string[] { "[User]", "[Address.ToString]" }, typeof(string), "User")]
    public class ContentKeeperSaaSSchema : WebSchema {
        // The integer IDs default to 0 when a line does not give them.
        private int clientID;
        private int categoryID;
        private string category = "";
        private IPAddress address = IPAddress.None;
        private String policy = "";
        private String application = "";
        private String process = "";

        public ContentKeeperSaaSSchema() {
        }

        // Cloning a record of this format throws NotImplementedException.
        public override object Clone() {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Client ID
        /// </summary>
        [Ignore, Hidden,
        Obsolete,
        DisplayName("Client ID")]
        public int ClientID {
            // Ignore and Hidden keep this out of reports and views, and Obsolete makes compiler
            // warnings flag any use of it.
            get { return clientID; }
            set { clientID = value; }
        }

        /// <summary>
        /// An id that represents the category the record was assigned to.
        /// </summary>
        [DisplayName("Category ID"), ImageName("Id"),
        Description("An id that represents the category the record was assigned to.")]
        public int CategoryID {
            get { return categoryID; }
            set { categoryID = value; }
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
        /// This is the IP address of the client that made the request to the server.
        /// </summary>
        [Basic, DisplayName("Source"), ImageName("Computer"),
        Description("This is the IP address of the client that made the request to the server.")]
        public IPAddress Address {
            // The fallback user reads this through "[Address.ToString]" when User is empty.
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
        /// The application used
        /// </summary>
        [Normalised, DisplayName("Application"), ImageName("Application"),
        Description("The application used")]
        public String Application {
            get { return application; }
            set { application = value; }
        }

        /// <summary>
        /// Process information
        /// </summary>
        [Normalised, DisplayName("Process"), ImageName("Application"),
        Description("Process information")]
        public String Process {
            get { return process; }
            set { process = value; }
        }
    }
}
