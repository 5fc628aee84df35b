/*
 * Holds one record of Check Point's newer antivirus syslog as a serializable NetworkSchema
 * subtype: the matched protection, malware family and action, severity and confidence, the visited
 * site, a vendor list, proxy and scope addresses, and byte counts in each direction. Each property
 * is a plain get/set over a private field with no parsing, range checks or derived values, so the
 * loader alone decides what lands in each one. Attributes hold display names, icons, descriptions
 * and markers, including Summable and ByteSize, which the other Check Point schemas here lack.
 * Unset values read as empty strings, zeros, WebAddress.None, IPHelper.Blank or a one-element
 * vendor array.
 */
using System;
using System.Collections.Generic;
using SyviNia.Common;
using SyviNia.Library;
using System.Net;

namespace SyviNia.Loader.Formats.Schemas
{
    [DisplayName("Checkpoint New AntiVirus Syslog")]
    [Serializable]
    public class CheckPointNAVSyslogSchema : NetworkSchema
    {
        /// <summary>
        /// Confidence, severity and log ID are long and all start at 0, so a 0 may mean either
        /// unset or a real zero from the log.
        /// </summary>
        private int protocol = 0;
        private long confidence_level = 0;
        private long severity = 0;
        private long log_id = 0;

        private long service = 0;
        /// <summary>
        /// Suppressed_logs is an int while the byte counters beside it are long, so a count above
        /// 2,147,483,647 cannot be stored here.
        /// </summary>
        private int suppressed_logs = 0;
        private long recvBytes = 0;
        private long sentBytes = 0;
        private string action = string.Empty;
        private string uUId = string.Empty;
        private string web_client_type = string.Empty;
        /// <summary>
        /// site starts as WebAddress.None, so Site returns that value, not null, until the loader
        /// sets it.
        /// </summary>
        private WebAddress site = WebAddress.None;
        private string session_id = string.Empty;
        private string protection_name = string.Empty;
        private string malware_family = string.Empty;
        private string malware_action = string.Empty;
        private string protection_type = string.Empty;
        private string malware_rule_id = string.Empty;
        private string protection_id = string.Empty;
        /// <summary>
        /// vendor_list starts as a one-element array holding string.Empty, so an unset list has
        /// Length 1, not 0. Code that counts vendors or tests for an empty list must check the
        /// element as well.
        /// </summary>
        private string[] vendor_list = new string[]{string.Empty};
        /// <summary>
        /// Both address fields start as IPHelper.Blank, so readers get an address object rather
        /// than null on records without a proxy or scope.
        /// </summary>
        private IPAddress proxy_src_ip = IPHelper.Blank;
        private IPAddress scope = IPHelper.Blank;
        private string product = string.Empty;

        public CheckPointNAVSyslogSchema()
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
        [Basic, Normalised]
        [DisplayName("Web Client Type")]
        public string Web_client_type
        {
            get
            {
                return this.web_client_type;
            }
            set
            {
                this.web_client_type = value;
            }
        }
        /// <summary>
        /// Site is marked Basic but not Normalised, unlike most of the string values around it.
        /// </summary>
        [Basic]
        [ImageName("Site")]
        public WebAddress Site
        {
            get
            {
                return this.site;
            }
            set
            {
                this.site = value;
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
        /// <summary>
        /// Session_id carries both Message and Ignore, as Log_id does further down. No other
        /// property in this class has Ignore.
        /// </summary>
        [Message]
        [Ignore]
        [DisplayName("Session ID")]
            [ImageName("Id")]
        public string Session_id
        {
            get
            {
                return this.session_id;
            }
            set
            {
                this.session_id = value;
            }
        }
        [Basic, Normalised]
        [DisplayName("Protection Name")]
            [ImageName("IDP")]
        public string Protection_name
        {
            get
            {
                return this.protection_name;
            }
            set
            {
                this.protection_name = value;
            }
        }
        [Normalised]
        [DisplayName("Malware Family")]
            [ImageName("IDP")]
        public string Malware_family
        {
            get
            {
                return this.malware_family;
            }
            set
            {
                this.malware_family = value;
            }
        }
        /// <summary>
        /// Confidence_level and Severity are raw long numbers. Nothing maps them to names or limits
        /// their range, so any long, negative values included, is kept.
        /// </summary>
        [Basic]
        [DisplayName("Confidence Level")]
        [ImageName("Severity")]
        public long Confidence_level
        {
            get
            {
                return this.confidence_level;
            }
            set
            {
                this.confidence_level = value;
            }
        }
        [Basic]
        [ImageName("Severity")]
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
        [Normalised]
        [DisplayName("Malware Action")]
            [ImageName("IDP")]
        public string Malware_action
        {
            get
            {
                return this.malware_action;
            }
            set
            {
                this.malware_action = value;
            }
        }
        
        [Basic, Normalised]
        [DisplayName("Protection Type")]
            [ImageName("IDP")]
        public string Protection_type
        {
            get
            {
                return this.protection_type;
            }
            set
            {
                this.protection_type = value;
            }
        }
        /// <summary>
        /// Malware_rule_id pairs Message with Normalised, the only property in this class with that
        /// combination.
        /// </summary>
        [Message, Normalised]
        [DisplayName("Malware Rule ID")]
            [ImageName("IDP")]
        public string Malware_rule_id
        {
            get
            {
                return this.malware_rule_id;
            }
            set
            {
                this.malware_rule_id = value;
            }
        }
        [Basic, Normalised]
        [DisplayName("Protection ID")]
            [ImageName("Id")]
        public string Protection_id
        {
            get
            {
                return this.protection_id;
            }
            set
            {
                this.protection_id = value;
            }
        }
        /// <summary>
        /// Vendor_list hands out and stores the array reference itself. A caller that changes an
        /// element of the returned array therefore changes this record, and an array passed to the
        /// setter stays shared with whoever passed it.
        /// </summary>
        [Basic, Normalised]
        [DisplayName("Vendor List")]
            [ImageName("Category")]
        public string[] Vendor_list
        {
            get
            {
                return this.vendor_list;
            }
            set
            {
                this.vendor_list = value;
            }
        }
        [Message]
        [Ignore]
        [DisplayName("Log ID")]
        [ImageName("Id")]
        [Description("The unique identifier of the log")]
        public long Log_id
        {
            get
            {
                return this.log_id;
            }
            set
            {
                this.log_id = value;
            }
        }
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
        /// Scope has only an icon name, with no display name, description or markers.
        /// </summary>
        [ImageName("Computer")]
        public IPAddress Scope
        {
            get
            {
                return this.scope;
            }
            set
            {
                this.scope = value;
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
        [Basic]
        [DisplayName("Suppressed Logs")]
        [ImageName("Version")]
        [Description("The number of logs suppressed")]
        public int Suppressed_logs
        {
            get
            {
                return this.suppressed_logs;
            }
            set
            {
                this.suppressed_logs = value;
            }
        }
        /// <summary>
        /// RecvBytes and SentBytes are long, so large transfers fit. For example, a 3 GB transfer
        /// of 3,221,225,472 bytes would overflow an int but is stored intact here.
        /// </summary>
        [ByteSize]
            [Basic, Summable]
        [DisplayName("Bytes Received")]
        [Description("Total number of bytes received.")]
        public long RecvBytes
        {
            get
            {
                return this.recvBytes;
            }
            set
            {
                this.recvBytes = value;
            }
        }
        [ByteSize]
            [Basic, Summable]
        [DisplayName("Bytes Sent")]
        [Description("Total number of bytes sent.")]
        public long SentBytes
        {
            get
            {
                return this.sentBytes;
            }
            set
            {
                this.sentBytes = value;
            }
        }
        #endregion
    }
}
