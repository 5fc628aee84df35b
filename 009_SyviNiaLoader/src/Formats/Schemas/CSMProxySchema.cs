namespace SyviNia.Loader.Formats.Schemas {
    using System;
    using System.Net;

    using SyviNia.Common;
    using SyviNia.Library;

    /// <summary>
    /// Schema for CSM Proxy logs
    /// </summary>
    [Serializable]
    [DisplayName("CSM Proxy"),
    FallbackSummary("User", "Combination of User, Source IP and Source Host",
        new string[] { "[User]", "[SourceIP.ToString]" }, typeof(string), "User")]
    public class CSMProxySchema : WebSchema, ICloneable {
        // The status code defaults to 0 for lines that carry none.
        private int statusCode;
        // This defaults to IPAddress.Any, whereas the ContentKeeper schemas default to
        // IPAddress.None, so a missing source reports as a different address here.
        private IPAddress sourceIP = IPAddress.Any;
        private String httpMethod = "";
        private String httpVersion = "";
        private string cached = "";

        public CSMProxySchema() {
        }

        /// <summary>
        /// Returns a copy of the object
        /// </summary>
        /// <returns></returns>
        public override object Clone() {
            // Cloning a record of this format throws instead of returning a copy.
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// This is the IP address of the client (remote host) which made the request to the server.
        /// </summary>
        [Basic, DisplayName("Source"), ImageName("Computer"),
        Description("This is the IP address of the client (remote host) which made the request to the server.")]
        public IPAddress SourceIP {
            // The fallback summary formats this through "[SourceIP.ToString]" when no user is
            // given.
            get { return sourceIP; }
            set { sourceIP = value; }
        }

        /// <summary>
        /// The method used by the client.
        /// </summary>
        [Basic, Normalised, DisplayName("HTTP Method"), ImageName("HTTPMethod"),
        Description("The method used by the client.")]
        public String HttpMethod {
            get { return httpMethod; }
            set { httpMethod = value; }
        }

        /// <summary>
        /// The version of HTTP used in the connection.
        /// </summary>
        [Normalised, DisplayName("HTTP Version"), ImageName("Version"),
        Description("The version of HTTP used in the connection.")]
        public String HttpVersion {
            get { return httpVersion; }
            set { httpVersion = value; }
        }

        /// <summary>
        /// The status is the numeric code indicating the success or failure of the HTTP request.
        /// </summary>
        [Basic, DisplayName("Status Code"), ImageName("StatusCode"),
        Description("The status is the numeric code indicating the success or failure of the HTTP request.")]
        public int StatusCode {
            get { return statusCode; }
            set { statusCode = value; }
        }

        /// <summary>
        /// States if the record was a cached hit.
        /// </summary>
        [Basic, Normalised, ImageName("Cached"),
        Description("States if the record was a cached hit.")]
        public string Cached {
            get { return cached; }
            set { cached = value; }
        }
    }
}
