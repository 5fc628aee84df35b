/*
 * Holds one NetAsq web request record on WebSchema. It has the shared NetAsq fields plus an HTTP
 * status code, HTTP method, site category, IP protocol, interface names and a type string. All
 * properties read and write their fields directly, with no validation or conversion, so they can
 * be set in any order and each keeps the last value assigned. The class's FallbackSummary
 * attribute names the paths [User] and [SourceIPPort.Address.ToString], so the source address
 * shown there comes from the SourceIPPort endpoint. Unlike the alarm, mail and server schemas,
 * this class declares no Clone override.
 */
using System;
using System.Xml.Serialization;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable]
    [FallbackSummaryAttribute("User", "Contains Users and Source Addresses", new string[]{"[User]", "[SourceIPPort.Address.ToString]"}, typeof(string), "User")]
    [DisplayNameAttribute("NetAsq Web")]
    public class NetAsqWebSchema : WebSchema, INetAsqCommon 
    {
        // TimeSpan.Zero is the start value. TimeSpan is a value type, so Duration is never null.
        private TimeSpan duration = TimeSpan.Zero;
        private int priority = 0;
        private int ruleID = 0;
        // Byte counts are long, so totals past int's 2,147,483,647 bytes still fit.
        private long bytesSent = 0;
        private long bytesReceived = 0;
        // Each instance builds its own pair of endpoints, at port 0 with IPHelper.Blank, so
        // instances never start out sharing them.
        private IPEndPoint source = new IPEndPoint(IPHelper.Blank, 0);
        private IPEndPoint destination = new IPEndPoint(IPHelper.Blank, 0);
        private string action = "";
        // Starts at 0, which lies outside the 100 to 599 range HTTP defines for status codes. A 0
        // here cannot be a real response status.
        private int resultCode = 0;
        // The HTTP method is stored as text exactly as given. This class changes no case or
        // spacing.
        private string httpMethod = "";
        // CatSite holds all matched categories in one string. No list is kept.
        private string catSite = "";
        private string ipProtocol = "";
        private string sourceInterface = "";
        private string destinationInterface = "";
        private string type = "";

        public NetAsqWebSchema() { }

        #region Properties

        // Carries only the Basic and Summable flags, with no display name, image or description.
        [BasicAttribute]
        [SummableAttribute]
        public TimeSpan Duration
        {
            get { return this.duration; }
            set { this.duration = value; }
        }

        /// <summary>
        /// The priority level of the email
        /// </summary>
        [BasicAttribute]
        [ImageNameAttribute("Priority")]
        [DescriptionAttribute("The priority level of the email.")]
        public int Priority
        {
            get { return this.priority; }
            set { this.priority = value; }
        }

        /// <summary>
        /// The identifier to the rule that was triggered
        /// </summary>
        [BasicAttribute]
        [DisplayNameAttribute("Rule ID")]
        [ImageNameAttribute("Rule")]
        [DescriptionAttribute("The identifer for the rule that was triggered.")]
        public int RuleID
        {
            get { return this.ruleID; }
            set { this.ruleID = value; }
        }

        /// <summary>
        /// The amount of bytes sent to the device
        /// </summary>
        [BasicAttribute]
        [DisplayNameAttribute("Bytes Sent")]
        [ByteSize]
        [SummableAttribute()]
        public long BytesSent
        {
            get { return this.bytesSent; }
            set { this.bytesSent = value; }
        }

        /// <summary>
        /// The amount of bytes received by the device.
        /// </summary>
        [BasicAttribute]
        [DisplayNameAttribute("Bytes Received")]
        [ByteSize]
        [SummableAttribute()]
        public long BytesReceived
        {
            get { return this.bytesReceived; }
            set { this.bytesReceived = value; }
        }

        /// <summary>
        /// The source IP and port
        /// </summary>
        [BasicAttribute]
        [DisplayNameAttribute("Source")]
        [ImageNameAttribute("Computer")]
        [DescriptionAttribute("The source IP and Port.")]
        public IPEndPoint SourceIPPort
        {
            // Hands back the stored endpoint itself, so changing its Address or Port through the
            // result changes this record and the address the summary path reads.
            get { return this.source; }
            set { this.source = value; }
        }

        /// <summary>
        /// The destination IP and port
        /// </summary>
        [BasicAttribute]
        [DisplayNameAttribute("Destination")]
        [ImageNameAttribute("Computer")]
        [DescriptionAttribute("The destination IP and Port.")]
        public IPEndPoint DestinationIPPort
        {
            get { return this.destination; }
            set { this.destination = value; }
        }

        /// <summary>
        /// The action taken by the device 
        /// </summary>
        [BasicAttribute]
        [NormalisedAttribute]
        [ImageNameAttribute("Action")]
        [DescriptionAttribute("Actions taken by the device.")]
        public string Action
        {
            get { return this.action; }
            set { this.action = value; }
        }

        /// <summary>
        /// The status code of the HTTP request.
        /// </summary>
        [BasicAttribute]
        [DisplayNameAttribute("Status Code")]
        [ImageNameAttribute("StatusCode")]
        [DescriptionAttribute("The status is the numeric code indicating the success or failure of the HTTP request.")]
        public int ResultCode
        {
            // Stores any int unchecked. For example, 404 stays 404, and 999 is kept even though
            // HTTP defines no such code.
            get { return this.resultCode; }
            set { this.resultCode = value; }
        }

        /// <summary>
        /// The HTTP method used for the request.
        /// </summary>
        [BasicAttribute]
        [NormalisedAttribute]
        [DisplayNameAttribute("HTTP Method")]
        [ImageNameAttribute("HTTPMethod")]
        [DescriptionAttribute("The requested command")]
        public string HttpMethod
        {
            // Returns the method string unchanged. For example, "get" and "GET" stay two different
            // values here.
            get { return this.httpMethod; }
            set { this.httpMethod = value; }
        }

        /// <summary>
        /// The site category of the web page.
        /// </summary>
        [BasicAttribute]
        [NormalisedAttribute]
        [DisplayNameAttribute("Category")]
        [ImageNameAttribute("Category")]
        [DescriptionAttribute("The Categories that the hit matched to")]
        public string CatSite
        {
            // The category text is returned as stored, so several categories joined in one string
            // come back together.
            get { return this.catSite; }
            set { this.catSite = value; }
        }

        /// <summary>
        /// The IP protocol used for the request
        /// </summary>
        [BasicAttribute]
        [NormalisedAttribute]
        [DisplayNameAttribute("IP Protocol")]
        [ImageNameAttribute("ProtocolSite")]
        [DescriptionAttribute("The IP protocol used.")]
        public string IpProtocol
        {
            // IpProtocol is independent of every other field, and nothing derives it from the
            // endpoints.
            get { return this.ipProtocol; }
            set { this.ipProtocol = value; }
        }

        // The two interface properties carry Normalised without Basic, unlike Action, HttpMethod,
        // CatSite, IpProtocol and Type, which carry both.
        [NormalisedAttribute]
        [DisplayNameAttribute("Source Interface")]
        [ImageNameAttribute("NetworkCard")]
        [DescriptionAttribute("The soure interface used.")]
        public string SourceInterface
        {
            get { return this.sourceInterface; }
            set { this.sourceInterface = value; }
        }

        [NormalisedAttribute]
        [DisplayNameAttribute("Destination Interface")]
        [ImageNameAttribute("NetworkCard")]
        [DescriptionAttribute("The destination interface used.")]
        public string DestinationInterface
        {
            get { return this.destinationInterface; }
            set { this.destinationInterface = value; }
        }

        /// <summary>
        /// The type of communication that occured.
        /// </summary>
        [BasicAttribute]
        [NormalisedAttribute]
        [DisplayNameAttribute("Type")]
        [ImageNameAttribute("Event")]
        [DescriptionAttribute("The type of request.")]
        public string Type
        {
            // Type is free text, stored as given and not limited to any set of values.
            get { return this.type; }
            set { this.type = value; }
        }
        #endregion
    }
}
