/*
 * Holds one Check Point application control syslog record as a serializable NetworkSchema subtype:
 * the matched application with its category and risk, the rule that fired, a NAT proxy address and
 * the product name. Every property passes straight through to a private field with no parsing or
 * checks, so a loader can set values in any order and readers get back exactly what was stored.
 * Display, icon and grouping information lives in the attributes on each property. Strings default
 * to empty, numbers to 0 and the proxy address to IPHelper.Blank, so no field starts null.
 */
using System;
using SyviNia.Common;
using SyviNia.Library;
using System.Net;

namespace SyviNia.Loader.Formats.Schemas
{
    [DisplayName("Checkpoint Application Control Syslog")]
    [Serializable]
    public class CheckPointAppConSyslogSchema : NetworkSchema
    {
        /// <summary>
        /// Protocol and Service default to 0, which a reader cannot tell apart from a record that
        /// explicitly carried 0.
        /// </summary>
        private int protocol = 0;

        private long service = 0;
        private string action = string.Empty;
        private string uUId = string.Empty;
        /// <summary>
        /// All the application values are strings, App_id, App_sig_id and App_rule_id included.
        /// Identifiers therefore keep whatever text the log held, leading zeros and all, and
        /// compare as text rather than as numbers.
        /// </summary>
        private string appi_name = string.Empty;
        private string app_desc = string.Empty;
        private string app_id = string.Empty;
        private string app_category = string.Empty;
        private string matched_category = string.Empty;
        private string app_properties = string.Empty;
        private string app_risk = string.Empty;
        private string app_sig_id = string.Empty;
        private string app_rule_id = string.Empty;
        private string app_rule_name = string.Empty;
        /// <summary>
        /// proxy_src_ip starts as IPHelper.Blank, so Proxy_src_ip returns that object even when the
        /// log had no proxy source. The setter also accepts null, and after that the default no
        /// longer holds.
        /// </summary>
        private IPAddress proxy_src_ip = IPHelper.Blank;
        private string product = string.Empty;

        public CheckPointAppConSyslogSchema()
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
        /// <summary>
        /// UUId is marked Message and not Basic, unlike Action beside it.
        /// </summary>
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
        [DisplayName("APPI Name")]
            [ImageName("Application")]
        public string Appi_name
        {
            get
            {
                return this.appi_name;
            }
            set
            {
                this.appi_name = value;
            }
        }
        [Basic, Normalised]
        [DisplayName("Application Description")]
            [ImageName("Application")]
        public string App_desc
        {
            get
            {
                return this.app_desc;
            }
            set
            {
                this.app_desc = value;
            }
        }
        /// <summary>
        /// App_id has Normalised without Basic, as App_sig_id does, while the other application
        /// strings carry both markers.
        /// </summary>
        [Normalised]
        [DisplayName("Application ID")]
            [ImageName("Id")]
        public string App_id
        {
            get
            {
                return this.app_id;
            }
            set
            {
                this.app_id = value;
            }
        }
        [Basic, Normalised]
        [DisplayName("Application Category")]
            [ImageName("Category")]
        public string App_category
        {
            get
            {
                return this.app_category;
            }
            set
            {
                this.app_category = value;
            }
        }
        /// <summary>
        /// Matched_category is a separate string from App_category, so a record can hold both
        /// values and neither is derived from the other.
        /// </summary>
        [Basic, Normalised]
        [DisplayName("Matched Category")]
            [ImageName("Category")]
        public string Matched_category
        {
            get
            {
                return this.matched_category;
            }
            set
            {
                this.matched_category = value;
            }
        }
        [Basic, Normalised]
        [DisplayName("Application Properties")]
            [ImageName("Application")]
        public string App_properties
        {
            get
            {
                return this.app_properties;
            }
            set
            {
                this.app_properties = value;
            }
        }
        [Basic, Normalised]
        [DisplayName("Application Risk")]
            [ImageName("IDP")]
        public string App_risk
        {
            get
            {
                return this.app_risk;
            }
            set
            {
                this.app_risk = value;
            }
        }
        [Normalised]
        [DisplayName("Application Signature ID")]
            [ImageName("Id")]
        public string App_sig_id
        {
            get
            {
                return this.app_sig_id;
            }
            set
            {
                this.app_sig_id = value;
            }
        }
        [Basic, Normalised]
        [DisplayName("Application Rule ID")]
            [ImageName("Rule")]
        public string App_rule_id
        {
            get
            {
                return this.app_rule_id;
            }
            set
            {
                this.app_rule_id = value;
            }
        }
        [Basic, Normalised]
        [DisplayName("Application Rule Name")]
            [ImageName("Rule")]
        public string App_rule_name
        {
            get
            {
                return this.app_rule_name;
            }
            set
            {
                this.app_rule_name = value;
            }
        }
        /// <summary>
        /// Proxy_src_ip carries no Basic or Normalised marker at all, only display text, an icon
        /// and a description.
        /// </summary>
        [DisplayName("Proxy Source")]
            [ImageName("Computer")]
        [Description("Proxy IP address of the source (when NAT is performed).")]
        public IPAddress Proxy_src_ip
        {
            get
            {
                return this.proxy_src_ip;
            }
            set
            {
                this.proxy_src_ip = value;
            }
        }
        /// <summary>
        /// Product here is Normalised but not Basic, whereas the antivirus, new antivirus and
        /// SmartDefense schemas mark their Product with both.
        /// </summary>
        [Normalised]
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
        /// <summary>
        /// Service is stored as a long code, not a name. It is marked Basic without Normalised,
        /// unlike Protocol, which has both.
        /// </summary>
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
