using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Describes the NSWL schema
    /// </summary>
    [Serializable]
    [DisplayName("Netscaler Web Logging(NSWL)")]
    [FallbackSummary("User", "Combination of Username and Source IP", new string[] { "[User]", "[SourceIP.ToString]" }, typeof(string), "User")]
    public class NetscalerSchema : WebSchema
    {

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public NetscalerSchema ()
        {
        }

        #endregion

        #region WebSchema Members

        /// <summary>
        /// Creates a new default schema.
        /// </summary>
        /// <remarks>Derived schemas should implement this method and return a default schema.</remarks>
        /// <returns></returns>
        public override object Clone ()
        {
            // Always throws, so this schema cannot be copied through Clone.
            throw new Exception ("The method or operation is not implemented.");
        }

        #endregion

        #region Members



        // The fallback user summary reads this field through SourceIP.ToString.
        System.Net.IPAddress sourceIP = IPHelper.Blank;
        /// <summary>
        /// The IP address of the requesting client
        /// </summary>
        [Basic
        ,DisplayName("Source")
        ,ImageName("Computer")
        ,Description("This is the IP address of the client (remote host) which made the request to the server.")
        ]
        public System.Net.IPAddress SourceIP
        {
            get { return this.sourceIP; }
            set { this.sourceIP = value; }
        }

        string protocol = "";
        /// <summary>
        /// The protocol used to transmit the data
        /// </summary>
        [Basic
        ,Normalised
        ,ImageName("Protocol")
        ,Description("The protocol used to transmit the data")]
        public string Protocol
        {
            get { return this.protocol; }
            set { this.protocol = value; }
        }

        // Port 0 with a blank address stands for a destination that was not set.
        IPEndPoint destination = new IPEndPoint (IPHelper.Blank, 0);
        /// <summary>
        /// The destination (server) of the query
        /// </summary>
        [Basic
        ,ImageName("Server")
        ,Description("This is the server IP address and port that was used.")]
        public IPEndPoint Destination
        {
            get { return destination; }
            set { this.destination = value; }
        }


        // The description mentions an instant message, but the display name treats this field as
        // the HTTP method.
        string httpMethod = "";
        /// <summary>
        /// Method
        /// </summary>
        [Basic
        ,Normalised
        ,DisplayName("HTTP Method")
        ,ImageName("HTTPMethod")
        ,Description("The method associated with the instant message")]
        public string HttpMethod
        {
            get { return this.httpMethod; }
            set { this.httpMethod = value; }
        }




        // Has no initialiser, so it takes the int default of 0 when the status is absent.
        int status;
        /// <summary>
        /// The status code returned by the server
        /// </summary>
        [
        Basic
        ,DisplayName("Status Code")
        ,ImageName("StatusCode")
        ,Description("The code returned by the cache to the client (HTTP code).")
        ]
        public int Status
        {
            get { return status; }
            set { this.status = value; }
        }



        // Marked ByteSize and Summable, so totals add raw byte counts and show them as sizes.
        long bytesSent = 0;
        /// <summary>
        /// Number of bytes sent from server
        /// </summary>
        [
        ByteSize
        ,Basic
        ,Summable
        ,DisplayName("Bytes Sent")]
        public long BytesSent
        {
            get { return bytesSent; }
            set { this.bytesSent = value; }
        }


        long bytesReceived = 0;
        /// <summary>
        /// Number of bytes received by server
        /// </summary>
        [
        ByteSize
        ,Basic
        ,Summable
        ,DisplayName("Bytes Received")
        ]
        public long BytesReceived
        {
            get { return this.bytesReceived; }
            set { this.bytesReceived = value; }
        }



        // A plain long, unlike the TimeSpan durations in the other schemas; it is marked Ignore as
        // well as Summable.
        long duration = 0;
        /// <summary>
        /// Length of time spent requesting the resource
        /// </summary>
        [
        Ignore
        , Basic
        , Summable
        ]
        public long Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        string httpVersion = "";
        /// <summary>
        /// The protocol version used
        /// </summary>
        [Normalised
        , DisplayName("HTTP Version")
        , ImageName("Version")
        , Description("The protocol version used.")
        ]
        public string HttpVersion
        {
            get { return this.httpVersion; }
            set { this.httpVersion = value; }
        }




        string userAgent = "";
        /// <summary>
        /// User Agent
        /// </summary>
        [Basic
        ,Normalised
        ,DisplayName("User Agent")
        ,ImageName("Agent")
        ,Description("The identifying information that the client browser reports about itself.")]
        public string UserAgent
        {
            get { return this.userAgent; }
            set { this.userAgent = value; }
        }




        string cookie = "";
        /// <summary>
        /// Cookie
        /// </summary>
        [
        Normalised
        , DisplayName("Cookie")
        , ImageName("MIMEObject")
        , Description("Cookie information.")
        ]
        public string Cookie
        {
            get { return this.cookie; }
            set { this.cookie = value; }
        }



        // WebAddress.None stands for a request that came with no referrer.
        WebAddress referrer = WebAddress.None;
        /// <summary>
        /// The site that the client reports having been referred from
        /// </summary>
        [Basic
        , ImageName("Site")
        , Description("The site that the client reports having been referred from.")
        ]
        public WebAddress Referrer
        {
            get { return this.referrer; }
            set { this.referrer = value; }
        }
        #endregion

    }
}
