/*
 * Holds one Check Point SmartDefense syslog record as a serializable NetworkSchema subtype: the
 * attack and its information, severity, confidence, performance impact, the profile and rule
 * involved, email control values, a follow-up note and the product name. Each property is a plain
 * get/set over a private field, with no parsing, checks or computed values, so a loader can fill
 * the fields in any order. Attributes on each property carry display names, icons, descriptions
 * and markers. Numbers start at 0 and strings at string.Empty until assigned.
 */
using System;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    [DisplayName("Checkpoint SmartDefense Syslog")]
    [Serializable]
    public class CheckPointSDSyslogSchema : NetworkSchema
    {
        /// <summary>
        /// Severity, confidence and performance impact are long with no range or mapping applied,
        /// so a raw numeric level from the log is stored as is, and 0 doubles as the unset value.
        /// </summary>
        private long severity = 0;
        private long confidence_Level = 0;
        private long performance_Impact = 0;
        /// <summary>
        /// Unlike the antivirus schema's Rule, Rule here is a long, so only a numeric rule ID can
        /// be stored; one held as text must be converted before it reaches the setter.
        /// </summary>
        private long rule = 0;
        private int protocol = 0;

        private long service = 0;
        private string action = string.Empty;
        private string uUId = string.Empty;
        private string smartDefense_Profile = string.Empty;
        private string email_control = string.Empty;
        private string email_session_id = string.Empty;
        private string information = string.Empty;
        private string attack_Info = string.Empty;
        private string attack = string.Empty;
        private string product = string.Empty;
        private string followUp = string.Empty;

        public CheckPointSDSyslogSchema()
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
        [Basic]
        [ImageName("Severity")]
        [Description("The level of threat that the intrusions may pose")]
        public long Severity
        {
            get
            {
                return this.severity;
            }
            set
            {
                this.severity = value;
            }
        }
        /// <summary>
        /// Confidence_Level has a capital L, unlike Confidence_level in the new antivirus schema.
        /// Name-based lookups are case-sensitive by default, so they must match each class's
        /// spelling exactly.
        /// </summary>
        [Basic]
        [DisplayName("Confidence Level")]
        [ImageName("Version")]
        public long Confidence_Level
        {
            get
            {
                return this.confidence_Level;
            }
            set
            {
                this.confidence_Level = value;
            }
        }
        /// <summary>
        /// SmartDefense_Profile is a free-form string. The blank line before its declaration does
        /// not detach the attributes, which still apply to the property.
        /// </summary>
        [Basic, Normalised]
        [DisplayName("SmartDefense Profile")]
            [ImageName("IDP")]
            
        public string SmartDefense_Profile
        {
            get
            {
                return this.smartDefense_Profile;
            }
            set
            {
                this.smartDefense_Profile = value;
            }
        }
        [Basic]
        [DisplayName("Performance Impact")]
        [ImageName("LightningSlash")]
        public long Performance_Impact
        {
            get
            {
                return this.performance_Impact;
            }
            set
            {
                this.performance_Impact = value;
            }
        }
        [Basic]
        [ImageName("Rule")]
        [Description("Security policy rule ID applied to the connection.")]
        public long Rule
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
        /// <summary>
        /// Email_session_id is marked Message without Basic, as UUId is, while Email_control beside
        /// it is Basic and Normalised.
        /// </summary>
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
        /// <summary>
        /// Information, Attack_Info and Attack are three separate strings. Nothing derives one from
        /// another, so each must be set on its own.
        /// </summary>
        [Basic]
        [ImageName("Message")]
        [Normalised]
        public string Information
        {
            get
            {
                return this.information;
            }
            set
            {
                this.information = value;
            }
        }
        [Basic,Normalised]
        [DisplayName("Attack Information")]
        [ImageName("IDP")]
        public string Attack_Info
        {
            get
            {
                return this.attack_Info;
            }
            set
            {
                this.attack_Info = value;
            }
        }
        [Basic, Normalised]
        [ImageName("IDP")]
        public string Attack
        {
            get
            {
                return this.attack;
            }
            set
            {
                this.attack = value;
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
        /// Service holds a numeric code and is Basic but not Normalised, while Protocol above it is
        /// both.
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
        /// <summary>
        /// FollowUp has Normalised and an icon but no Basic marker or display name, the only
        /// property in this class set up that way.
        /// </summary>
        [Normalised]
            [ImageName("Message")]
        public string FollowUp
        {
            get
            {
                return this.followUp;
            }
            set
            {
                this.followUp = value;
            }
        }

        #endregion
    }
}
