namespace SyviNia.Loader.Formats.Schemas {
    using System;
    using System.Net;

    using SyviNia.Common;
    using SyviNia.Library;

    /// <summary>
    /// Schema for Clearswift Web Sweeper log files
    /// </summary>
    [Serializable]
    [DisplayName("Clearswift Web Sweeper")]
    [FallbackSummary("User", "Username or client IP address.",
        new string[] { "[User]", "[ClientIp.ToString]" }, typeof(string), "User")]
    public class ClearswiftMIMESweeperWebSweeperSchema : WebSchema {
        // Left at 0 until the status code is set, so a record without one reports 0 rather than an
        // HTTP status.
        private int responseStatusCode;
        // Starts as IPHelper.Blank rather than null, so the fallback user's "[ClientIp.ToString]"
        // always has an address to format.
        private IPAddress clientIp = IPHelper.Blank;
        // Text fields start empty rather than null, so normalising and grouping need no null
        // check.
        private String clientHttpMethod = "";
        private String clientHttpVersion = "";
        private String responseHttpVersion = "";
        private String responseStatusMessage = "";

        public ClearswiftMIMESweeperWebSweeperSchema() {
        }

        /// <summary>
        /// Create a copy of the object
        /// </summary>
        /// <returns></returns>
        public override object Clone() {
            // Any caller that clones a record of this format gets an exception instead of a copy.
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Client IP address.
        /// </summary>
        [Basic, DisplayName("Client IP"), ImageName("Computer"),
        Description("Client IP address.")]
        public IPAddress ClientIp {
            // The fallback summary reads this through "[ClientIp.ToString]" when User is not
            // given, so renaming it breaks that derived user.
            get { return clientIp; }
            set { clientIp = value; }
        }

        /// <summary>
        /// Method used by the client to send the request.
        /// </summary>
        [Basic, Normalised, DisplayName("Client HTTP Method"), ImageName("Method"),
        Description("Method used by the client to send the request.")]
        public String ClientHttpMethod {
            get { return clientHttpMethod; }
            set { clientHttpMethod = value; }
        }

        /// <summary>
        /// HTTP version used by the client to send the request.
        /// </summary>
        [Normalised, DisplayName("Client HTTP Version"), ImageName("Version"),
        Description("HTTP version used by the client to send the request.")]
        public String ClientHttpVersion {
            get { return clientHttpVersion; }
            set { clientHttpVersion = value; }
        }

        /// <summary>
        /// HTTP version used by the destination server when returning the status code.
        /// </summary>
        [Basic, Normalised, DisplayName("Response HTTP Version"), ImageName("Version"),
        Description("HTTP version used by the destination server when returning the status code.")]
        public String ResponseHttpVersion {
            get { return responseHttpVersion; }
            set { responseHttpVersion = value; }
        }

        /// <summary>
        /// Status code returned from the destination server.
        /// </summary>
        [Basic, DisplayName("Response Status Code"), ImageName("StatusCode"),
        Description("Status code returned from the destination server.")]
        public int ResponseStatusCode {
            // Held as a plain int, so any code the log gives is kept without range checks.
            get { return responseStatusCode; }
            set { responseStatusCode = value; }
        }

        /// <summary>
        /// Status message returned from the destination server.
        /// </summary>
        [Normalised, DisplayName("Response Status Message"), ImageName("Message"),
        Description("Status message returned from the destination server.")]
        public String ResponseStatusMessage {
            get { return responseStatusMessage; }
            set { responseStatusMessage = value; }
        }
    }
}
