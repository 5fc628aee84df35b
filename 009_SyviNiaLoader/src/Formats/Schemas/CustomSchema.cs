/*
 * Holds a general-purpose log entry whose fields cover web traffic (action, site, referrer, agent,
 * status), network traffic (addresses and ports) and mail (sender, recipient, subject), along with
 * rule, category and free-text message. It extends UserSchema, from which it also resets DateTime
 * and User. FillEmpty puts an instance into a fixed blank state. Clone creates a new instance,
 * lets the base class copy its part, then copies all fifteen fields declared here. Every property
 * reads or writes its field directly, with no validation.
 */
using System;
using System.Xml.Serialization;
using SyviNia.Common;
using System.Net;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	[DisplayName("Custom")]
    [Serializable()]
    public class CustomSchema : UserSchema, ICloneable
    {
        /// <summary>
        /// Text fields start as "", address fields as IPHelper.Blank and web addresses as
        /// WebAddress.None. A freshly built instance therefore has no null fields, and its ports
        /// and status code are 0.
        /// </summary>
        private string action = "";
        private WebAddress siteURL = WebAddress.None;
        private WebAddress referrer = WebAddress.None;
        private string userAgent = "";
        private int sourcePort;
        private int destinationPort;
        private int statusCode;
        private string sender = "";
        private string recipient = "";
        private string subject = "";
        private string rule = "";
        private IPAddress sourceAddress = IPHelper.Blank;
        private IPAddress destinationAddress = IPHelper.Blank;
        private string message = "";
        private string category = "";

        public CustomSchema()
        {
        }

        public void FillEmpty()
        {
            // DateTime and User belong to the base class, so this method also clears inherited
            // state. DateTime drops to the lowest value the type can hold.
            this.DateTime = DateTime.MinValue;
            this.User = "";
            this.action = "";
            this.SourceAddress = IPAddress.None;
            this.DestinationAddress = IPAddress.None;
            this.SiteURL = WebAddress.Invalid;
            this.Referrer = WebAddress.Invalid;
            this.Category = "";
            this.UserAgent = "";
            this.SourcePort = 0;
            this.DestinationPort = 0;
            this.StatusCode = 0;
            this.Sender = "";
            this.Recipient = "";
            this.Subject = "";
            this.Rule = "";
            this.Message = "";
        }

        #region ICloneable Members

        public override object Clone()
        {
            CustomSchema customSchema = new CustomSchema();

            // Inherited members such as DateTime and User are copied by the base class; nothing
            // below touches them.
            base.Clone(customSchema);
            customSchema.action = action;
            // WebAddress and IPAddress values are copied as references when they are reference
            // types, so both copies then point at the same objects.
            customSchema.siteURL = this.siteURL;
            customSchema.referrer = this.referrer;
            customSchema.category = this.category;
            customSchema.userAgent = this.userAgent;
            // The ints are copied by value, so changing a port on the clone leaves the original
            // unchanged.
            customSchema.sourcePort = sourcePort;
            customSchema.destinationPort = destinationPort;
            customSchema.statusCode = statusCode;
            customSchema.sender = this.sender;
            customSchema.recipient = this.recipient;
            customSchema.subject = this.subject;
            customSchema.rule = this.rule;
            customSchema.sourceAddress = this.sourceAddress;
            customSchema.destinationAddress = this.destinationAddress;
            // All fifteen declared fields are copied. A field added to the class needs a line here
            // and a reset in FillEmpty, or clones and blanked entries will hold stale or default
            // values.
            customSchema.message = this.message;

            return customSchema;
        }

        #endregion

        [DisplayName("Action")]
        [ImageName("Action")]
        [Basic()]
        [Normalised()]
        [Description("The action that was performed")]
        public string Action
        {
            get { return this.action; }
            set { this.action = value; }
        }

        [DisplayName("Site")]
        [ImageName("Site")]
        [Basic()]
        [Description("The website that was viewed")]
        public WebAddress SiteURL
        {
            get { return this.siteURL; }
            set { this.siteURL = value; }
        }

        [DisplayName("Referrer")]
        [ImageName("Site")]
        [Basic()]
        [Description("The referring website")]
        public WebAddress Referrer
        {
            get { return this.referrer; }
            set { this.referrer = value; }
        }

        [DisplayName("User Agent")]
        [ImageName("Agent")]
        [Basic()]
        [Normalised()]
        [Description("The agent used (usually browser)")]
        public string UserAgent
        {
            get { return this.userAgent; }
            set { this.userAgent = value; }
        }


        [DisplayName("Message")]
        [ImageName("Message")]
        [Basic()]
        [Normalised()]
        [Description("Extra Information")]
        public string Message
        {
            get { return this.message; }
            set { this.message = value; }
        }

        [DisplayName("Category")]
        [ImageName("Category")]
        [Basic()]
        [Normalised()]
        [Description("The categories that the data matched to")]
        public string Category
        {
            get { return this.category; }
            set { this.category = value; }
        }

        [DisplayName("Source Port")]
        [ImageName("Port")]
        [Basic()]
        [Description("The source port used")]
        public int SourcePort
        {
            // No range check is made; values outside 0–65535, including negatives, are stored as
            // given. DestinationPort behaves the same way.
            get { return this.sourcePort; }
            set { this.sourcePort = value; }
        }

        [DisplayName("Destination Port")]
        [ImageName("Port")]
        [Basic()]
        [Description("The destination port used")]
        public int DestinationPort
        {
            get { return this.destinationPort; }
            set { this.destinationPort = value; }
        }

        [DisplayName("Status Code")]
        [ImageName("StatusCode")]
        [Basic()]
        [Description("The status code that the server sends back to the client.")]
        public int StatusCode
        {
            // Any int is accepted; 0 is both the default and the FillEmpty value, so it cannot
            // distinguish an unset code from a reset one.
            get { return this.statusCode; }
            set { this.statusCode = value; }
        }

        /// <summary>
        /// Only Sender and Recipient carry the EmailAddress attribute, and only Subject carries the
        /// Subject attribute. Every string property here also carries Normalised, while the
        /// address, web address and int properties do not.
        /// </summary>
        [DisplayName("Sender")]
        [ImageName("Sender")]
        [EmailAddress()]
        [Basic()]
        [Normalised()]
        [Description("The sender of the email")]
        public string Sender
        {
            get { return this.sender; }
            set { this.sender = value; }
        }

        [DisplayName("Source")]
        [ImageName("Computer")]
        [Basic()]
        [Description("The source IP address")]
        public IPAddress SourceAddress
        {
            // The getter returns the stored instance itself, not a copy, so changes made through
            // it reach every schema sharing that object.
            get { return this.sourceAddress; }
            set { this.sourceAddress = value; }
        }

        [DisplayName("Destination")]
        [ImageName("Computer")]
        [Basic()]
        [Description("The destination IP address")]
        public IPAddress DestinationAddress
        {
            get { return this.destinationAddress; }
            set { this.destinationAddress = value; }
        }

        [DisplayName("Recipient")]
        [ImageName("Recipient")]
        [EmailAddress()]
        [Basic()]
        [Normalised()]
        [Description("The recipient of the email")]
        public string Recipient
        {
            get { return this.recipient; }
            set { this.recipient = value; }
        }

        [DisplayName("Subject")]
        [ImageName("Subject")]
        [Subject()]
        [Basic()]
        [Normalised()]
        [Description("The subject line of the email")]
        public string Subject
        {
            get { return this.subject; }
            set { this.subject = value; }
        }

        [DisplayName("Rule")]
        [ImageName("Rule")]
        [Basic()]
        [Normalised()]
        [Description("Rules applied to the data")]
        public string Rule
        {
            get { return this.rule; }
            set { this.rule = value; }
        }
    }
}
