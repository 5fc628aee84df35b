using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Controls;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Schema for Squid Native Format
    /// </summary>
    [Serializable]
    [DisplayName("Squid Native Log Format")]
    [FallbackSummary("User", "Combination of Username and Source IP", new string[] { "[User]", "[Remote]" }, typeof(string), "User")]
    public class SquidNativeFormatSchema : WebSchema, ICloneable
    {
        // Record schema for Squid native access logs. The fallback summary combines User with
        // Remote, so it relies on Remote always yielding a value.
        private TimeSpan elapsed = TimeSpan.Zero;
        private IPAddress remoteHostIP = IPHelper.Blank;
        private string remoteHostName = "";
        private string code = "";
        private int status;
        private string method = "";
        private string peerStatus = "";
        private string peerHost = "";
        private string type = "";
        private string action = "";
        private string categoryName = "";
        // Starts as one empty string rather than an empty array, so a record with no category
        // still yields one value.
        private string[] categories = new string[] {""};
        private string message = "";
        private string pid = "";

        /// <summary>
        /// Empty default constructor.
        /// </summary>
        public SquidNativeFormatSchema()
        {

        }

        // Copying is not supported; calling Clone on this type or its subclasses throws.
        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Gets or sets how long the request took.
        /// </summary>
        [DisplayName("Duration")]
        [Summable]
        [Description("The length of time the record took.")]
        public TimeSpan Elapsed
        {
            get { return elapsed;}
            set { elapsed = value;}
        }

        /// <summary>
        /// Gets or sets the IP address of the remote client.
        /// </summary>
        [Hidden]
        public IPAddress RemoteHostIP
        {
            // Hidden from reports; the value is shown through Remote.
            get { return remoteHostIP; }
            set { remoteHostIP = value; }
        }

        /// <summary>
        /// Gets or sets the dns address of the remote client.
        /// </summary>
        [Hidden]
        [Normalised("Address")]
        public string RemoteHostName
        {
            // Hidden from reports, and normalised under the Address key.
            get { return remoteHostName; }
            set { remoteHostName = value; }
        }

        /// <summary>
        /// Gets the remote client. If <see cref="RemoteHostName"/> is empty the <see cref="RemoteHostIP"/> is returned.
        /// </summary>
        [Basic]
        [DisplayName("Source")] 
        [ImageName("Computer")]
        [Description("This is the IP address of the client (remote host) which made the request to the server.")]
        public string Remote
        {
            get 
            {
                if (remoteHostName == "" || remoteHostName == null)
                    return remoteHostIP.ToString();
                else
                    return remoteHostName;
            }
        }

        /// <summary>
        /// Gets or sets the result of the the lookup.
        /// </summary>
        [Normalised]
        [DisplayName("Result Code")]
        [ImageName("Success")]
        [Description("This describes if the request was a cache hit or miss, and if the object was refreshed.")]
        public string Code
        {
            get { return code; }
            set { code = value; }
        }

        /// <summary>
        /// Gets or sets the http status code returned with the result.
        /// </summary>
        [Basic]
        [DisplayName("Status Code")]
        [ImageName("StatusCode")]
        [Description("The status code that the server sends back to the client.")]
        public int Status
        {
            // Held as an int, unlike the long status codes in the Sophos schemas.
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// Gets or sets the http method of the the lookup.
        /// </summary>
        [Basic]
        [Normalised]
        [DisplayName("HTTP Method")]
        [ImageName("HTTPMethod")]
        [Description("The method used by the client.")]
        public string Method
        {
            get { return method; }
            set { method = value; }
        }

        /// <summary>
        /// Gets or sets the peer status of the lookup.
        /// </summary>
        [Normalised]
        [DisplayName("Peer Status")]
        [ImageName("Cached")]
        [Description("A status code that explains how the request was forwarded, either to your peer (neighbor) caches, or directly to the origin server.")]
        public string PeerStatus
        {
            get { return peerStatus; }
            set { peerStatus = value; }
        }

        /// <summary>
        /// Gets or sets the peer host of the the lookup.
        /// </summary>
        [Normalised]
        [DisplayName("Peer Host")]
        [ImageName("Computer")]
        [Description("The host where the request was forwarded to.")]
        public string PeerHost
        {
            get { return peerHost; }
            set { peerHost = value; }
        }

        /// <summary>
        /// Gets or sets the content type of the lookup.
        /// </summary>
        [Normalised]
        [DisplayName("Content Type")]
        [ImageName("MIMEObject")]
        [Description("HTTP header designated content type.")]
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Gets or sets the category action of the lookup.
        /// </summary>
        [Normalised]
        [DisplayName("Category Action")]
        [ImageName("Action")]
        [Description("Allowed or blocked based on SmartFilter category")]
        public string CategoryAction
        {
            get { return action; }
            set { action = value; }
        }

        /// <summary>
        /// Gets or sets the category name of the lookup.
        /// </summary>
        [Normalised]
        [DisplayName("Category Name")]
        [ImageName("Category")]
        [Description("Name of the SmartFilter category")]
        [Obsolete()]
        [Hidden]
        [Ignore]
        public string CategoryName
        {
            // Kept only to read older data; it is obsolete, hidden and ignored, and Categories
            // carries the category values instead.
            get { return categoryName; }
            set { categoryName = value; }
        }

        /// <summary>
        /// Gets or sets the category names of the lookup.
        /// </summary>
        [Basic]
        [Normalised]
        [DisplayName("Category Names")]
        [ImageName("Category")]
        [Description("Name of the SmartFilter category")]
        public string[] Categories
        {
            // Each entry in the array is reported as a separate category value.
            get { return categories; }
            set { categories = value; }
        }

        /// <summary>
        /// Gets or sets the message of the the lookup.
        /// </summary>
        [Message]
        [ImageName("Message")]
        [Description("The data sent in a message to squid.")]
        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        /// <summary>
        /// Gets or sets the pid of the the lookup.
        /// </summary>
        [Normalised]
        [DisplayName("Process ID")]
        [ImageName("Id")]
        [Description("The active process that logged the record.")]
        public string Pid
        {
            get { return pid; }
            set { pid = value; }
        }
    }
}
