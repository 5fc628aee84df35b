/*
 * Holds one Check Point antivirus syslog record as a serializable NetworkSchema subtype, adding
 * email, scan and policy values to what the base type carries. Each property is a bare get/set
 * pair over a private field, with no parsing, checks or derived values, so whatever a loader
 * assigns, null included, is what readers get back. Display names, icon names, descriptions and
 * grouping markers all live in the attributes, so changing how a value is shown means editing
 * attribute arguments, not code. Values start as empty strings or zero until set.
 */
using System;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// The FallbackSummary arguments include bracketed strings naming Sender and a path through
    /// SourceIPPort. Because they are plain strings, the compiler does not check them against
    /// member names, so renaming Sender or anything on that path needs the matching text changed
    /// here too.
    /// </summary>
    [DisplayName("Checkpoint AntiVirus Syslog")]
    [Serializable]
    [FallbackSummary("User", "Combination of Sender and Source IP", new string[] { "[Sender]", "[SourceIPPort.Address.ToString]" }, typeof(string), "User")]
    public class CheckPointAVSyslogSchema : NetworkSchema
    {
        // Numeric fields default to 0, so a record whose source line lacked a protocol, email ID
        // or recipient count cannot be told apart from one that carried an explicit 0.
        private int protocol = 0;
        private long email_id = 0;
        private long email_recipients_num = 0;

        // String fields start as string.Empty rather than null, so unset values read as empty. No
        // setter guards against null, so a loader can still store one.
        private long service = 0;
        private string action = string.Empty;
        private string uUId = string.Empty;
        private string rule = string.Empty;
        private string scan_result = string.Empty;
        private string email_control = string.Empty;
        private string email_control_analysis = string.Empty;
        private string email_session_id = string.Empty;
        private string sender = string.Empty;
        private string product = string.Empty;

        public CheckPointAVSyslogSchema()
        {
        }
        #region ICloneable Members

        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
        #region Xml Serialized

        [Basic, Normalised]
        [ImageName("Action")]
        [Description("Action taken in enforcing the security policy.")]
        public string Action
        {
            get
            {
                return this.action;
            }
            set
            {
                this.action = value;
            }
        }
        // UUId carries Message rather than Basic, setting it apart from the Basic-marked values
        // such as Action and Rule.
        [Message]
        [ImageName("Id")]
        [Description("Universally Unique Identifier")]
        public string UUId
        {
            get
            {
                return this.uUId;
            }
            set
            {
                this.uUId = value;
            }
        }
        // Rule is a string here, while the SmartDefense schema types its Rule as long, so code
        // reading Rule from both records must handle both types.
        [Basic]
        [ImageName("Rule")]
        [Description("Security policy rule ID applied to the connection.")]
        public string Rule
        {
            get
            {
                return this.rule;
            }
            set
            {
                this.rule = value;
            }
        }
        [Basic, Normalised]
        [ImageName("Protocol")]
        [Description("The protocol used")]
        public int Protocol
        {
            get
            {
                return this.protocol;
            }
            set
            {
                this.protocol = value;
            }
        }
        [Basic, Normalised]
        [DisplayName("Scan Result")]
            [ImageName("IDP")]
        public string Scan_result
        {
            get
            {
                return this.scan_result;
            }
            set
            {
                this.scan_result = value;
            }
        }
        [Basic, Normalised]
        [DisplayName("Email Control")]
        [ImageName("Mail")]
        public string Email_control
        {
            get
            {
                return this.email_control;
            }
            set
            {
                this.email_control = value;
            }
        }
        [Basic, Normalised]
        [DisplayName("Email Control Analysis")]
        [ImageName("Mail")]
        public string Email_control_analysis
        {
            get
            {
                return this.email_control_analysis;
            }
            set
            {
                this.email_control_analysis = value;
            }
        }
        [Message]
        [DisplayName("Email Session ID")]
        [ImageName("Id")]
        [Description("A Unique Email Session Identifier")]
        public string Email_session_id
        {
            get
            {
                return this.email_session_id;
            }
            set
            {
                this.email_session_id = value;
            }
        }
        // Email_id has no Basic or Normalised marker, unlike the email strings around it. Its long
        // type holds IDs past int's 2,147,483,647 ceiling.
        [DisplayName("Email ID")]
        [ImageName("Id")]
        public long Email_id
        {
            get
            {
                return this.email_id;
            }
            set
            {
                this.email_id = value;
            }
        }
        // Sender is the only property here given Normalised("Email") and EmailAddress. The setter
        // still stores any string exactly as passed and never checks its form.
        [Basic]
        [Normalised("Email")]
        [DisplayName("From")]
        [EmailAddress]
        [ImageName("Sender")]
        [Description("The address that sent the email")]
        public string Sender
        {
            get
            {
                return this.sender;
            }
            set
            {
                this.sender = value;
            }
        }
        [Basic]
        [DisplayName("Email Recipients Number")]
        [ImageName("Version")]
        public long Email_recipients_num
        {
            get
            {
                return this.email_recipients_num;
            }
            set
            {
                this.email_recipients_num = value;
            }
        }
        [Basic, Normalised]
        [Description("Name of the product.")]
        [ImageName("Application")]
        public string Product
        {
            get
            {
                return this.product;
            }
            set
            {
                this.product = value;
            }
        }
        [Basic]
        [DisplayName("Service")]
            [ImageName("ProtocolSite")]
        [Description("The protocol service used by the device that generated the traffic message.")]
        public long Service
        {
            get
            {
                return this.service;
            }
            set
            {
                this.service = value;
            }
        }

        #endregion
    }
}
