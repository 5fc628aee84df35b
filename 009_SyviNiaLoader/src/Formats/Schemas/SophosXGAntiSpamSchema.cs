using System;
using System.Data;
using SyviNia.Common;
using SyviNia.Library;
using System.Net;
using System.Xml.Serialization;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Because the type is marked serializable, its private fields make up its serialized form.
    /// Renaming or retyping a field can therefore stop previously serialized entries from loading.
    /// </summary>
    [Serializable]
    [DisplayName("Sophos XG Anti-Spam")]
    [FallbackSummary("User", "Combination of Username, Sender, and Source IP", new string[] { "[User]", "[Sender]", "[SourceIPPort.Address.ToString]" }, typeof(string), "User")]
    public class SophosXGAntiSpamSchema : EmailSchema
    {
        // May contain white space.
        private string device = "";
        // May contain white space.
        private string timezone = "";
        
        // Device Name / Hostname
        // May contain white space.
        private string deviceName = "";

        // Device ID
        private string deviceID = "";

        // Internal Log ID
        private long logID;

        // Type of log
        // May contain white space.
        private string logType = "";

        // May contain white space.
        private string logComponent = "";

        // May contain white space.
        private string logSubtype = "";

        // Log priority
        private string priority = "";

        // Firewall Rule ID
        private long fwRuleID;

        // May contain white space.
        private string user = "";
        
        // May contain white space (e.g. "AV and ATP")
        private string av_policy_name = "";

        // May contain white space.
        private string mailID = "";

        // Mail size, in bytes
        
        private long mailsize;
        
        // May contain white space.
        private string spamAction = "";

        // May contain white space.
        private string reason = "";

        // May contain white space.
        private string srcDomainName = "";

        // May contain white space.
        private string dstDomainName = "";

        // Source IP and Port address.
        private IPEndPoint sourceIPPort = new IPEndPoint(IPAddress.Any, 0);

        // Destination IP and Port address.
        private IPEndPoint destinationIPPort = new IPEndPoint(IPAddress.Any, 0);

        // May contain white space.
        private string src_country_code = "";
        
        // May contain white space.
        private string dst_country_code = "";
        
        // protocol number
        // May contain white space
        private string protocol = "";
        
        // Number of bytes sent
        private long sentBytes;
        
        // Number of bytes received
        private long recvBytes;
        
        // The reason why the message was quarantined
        // May contain white space.
        private string quarantine_reason = "";

        // Does nothing beyond the field initialisers, which run before it, so a new entry holds
        // only the defaults above until its setters are called.
        public SophosXGAntiSpamSchema()
		{
			
		}
        
        // Device
        [Ignore]
        [Normalised]
        [ImageName("Device")]
        public string Device
        {
            // Returns the empty string until a parser assigns a device.
            get
            {
                return device;
            }

            set
            {
                device = value;
            }
        }
		
		// Timezone from syslog
        [Basic]
        [Normalised]
        [DisplayName("Time Zone")]
        [ImageName("Hour")]
        [Description("Time zone set on Cyberoam appliance.")]
        public string TimeZone
        {
            // Raw time zone text; nothing here converts or checks it.
            get
            {
                return timezone;
            }

            set
            {
                timezone = value;
            }
        }

        // Device Name from syslog
        [Ignore]
        [Normalised]
        [DisplayName("Device Name")]
        [ImageName("Device")]
        [Description("Model number of the Cyberoam appliance.")]
        public string DeviceName
        {
            get
            {
                return deviceName;
            }

            set
            {
                deviceName = value;
            }
        }
        // Device ID from syslog
        [Ignore]
        [Normalised]
        [DisplayName("Device ID")]
        [ImageName("Id")]
        [Description("Unique identifier of the Cyberoam appliance.")]
        public string DeviceID
        {
            // A string, so serial-style identifiers with letters or leading zeros are kept
            // exactly.
            get
            {
                return deviceID;
            }

            set
            {
                deviceID = value;
            }
        }
        // Log ID from syslog
        [Ignore]
        [DisplayName("Log ID")]
        [ImageName("Id")]
        [Description("Identifies the type of log.")]
        public long LogID
        {
            // A long that reads 0 when never set, so a missing id cannot be told apart from a real
            // id of 0.
            get
            {
                return logID;
            }

            set
            {
                logID = value;
            }
        }

        // Log Type from syslog
        [Normalised]
        [DisplayName("Log Type")]
        [ImageName("Event")]
        [Description("Type of event that occurred.")]
        public string LogType
        {
            get
            {
                return logType;
            }

            set
            {
                logType = value;
            }
        }
        // Log Component from syslog
        [Normalised]
        [DisplayName("Log Component")]
        [ImageName("Application")]
        [Description("Component responsible for logging.")]
        public string LogComponent
        {
            get
            {
                return logComponent;
            }

            set
            {
                logComponent = value;
            }
        }
        // Log Subtype from syslog
        [Normalised]
        [DisplayName("Log Subtype")]
        [ImageName("Event")]
        [Description("Decision taken on traffic.")]
        public string LogSubtype
        {
            get
            {
                return logSubtype;
            }

            set
            {
                logSubtype = value;
            }
        }

        // Priority from syslog - may be optional
        [Basic]
        [Normalised]
        [ImageName("Severity")]
        [Description("Severity level of traffic.")]
        public string Priority
        {
            get
            {
                return priority;
            }
            set
            {
                priority = value;
            }
        }

        // Firewall Rule ID
        [Basic]
        [DisplayName("Firewall Rule ID")]
        [ImageName("Rule")]
        [Description("Firewall rull ID which is applied on the traffic.")]
        public long FWRuleID
        {
            // Same zero rule as LogID: 0 means either no rule was parsed or rule 0 applied.
            get
            {
                return fwRuleID;
            }
            set
            {
                fwRuleID = value;
            }
        }
        
        // User
        [Basic]
        [Normalised]
        [DisplayName("Username")]
        [ImageName("User")]
        [Description("The username as recorded in the log file")]
        public string User
        {
            // The class-level FallbackSummary reads this property through the text "[User]", so
            // renaming User requires editing that string too.
            get
            {
                return user;
            }
            set
            {
                user = value;
            }
        }
        
        [Basic]
        [Normalised] 
        [DisplayName("AV Policy Name")]
        [ImageName("IDP")]
        public string Av_policy_name
        {
            // Policy names can hold spaces, as in the field comment's example, and they are stored
            // without trimming or splitting.
            get
            {
                return av_policy_name;
            }
            set
            {
                av_policy_name = value;
            }
        }
        
        // Mail ID
        [Normalised]
        [DisplayName("Email ID")]
        [ImageName("Id")]
        [Description("Unique identifier of the email")]
        public string MailID
        {
            // Kept as a string, so identifiers of any format are stored unchanged.
            get
            {
                return mailID;
            }
            set
            {
                mailID = value;
            }
        }

        // Mail Size from syslog
        [Summable]
        [Basic]
        [ByteSize]
        public long Mailsize
        {
            // A byte count held in a long with no range check, so a negative value from the parser
            // is kept as is.
            get
            {
                return mailsize;
            }

            set
            {
                mailsize = value;
            }
        }
        // Spam Action from syslog
        [Basic]
        [Normalised]
        [DisplayName("Spam Action")]
        [ImageName("Action")]
        [Description("Action performed on the message.")]
        public string SpamAction
        {
            get
            {
                return spamAction;
            }

            set
            {
                // Stores the action text unchanged; no fixed set of actions is enforced.
                spamAction= value;
            }
        }
        // Reason from syslog
        [Basic]
        [Normalised]
        [ImageName("Message")]
        [Description("Reason why the email was detected as spam.")]
        public string Reason
        {
            get
            {
                // Returns the detection reason exactly as set, white space included.
                return reason;
            }

            set
            {
                reason = value;
            }
        }
        // Source Domain Name from syslog
        [Normalised]
        [DisplayName("Source Domain Name")]
        [ImageName("Server")]
        [Description("Name of the senders domain")]
        public string SrcDomainName
        {
            get
            {
                return srcDomainName;
            }

            set
            {
                srcDomainName = value;
            }
        }
        // Destination Domain Name from syslog
        [Normalised]
        [DisplayName("Destination Domain Name")]
        [ImageName("Server")]
        [Description("Name of the recipients domain")]
        public string DstDomainName
        {
            get
            {
                return dstDomainName;
            }

            set
            {
                dstDomainName = value;
            }
        }
        // Source Host IP address
        [Basic]
        [DisplayName("Source")]
        [ImageName("Computer")]
        public IPEndPoint SourceIPPort
        {
            // Referenced by the FallbackSummary path "[SourceIPPort.Address.ToString]", so this
            // property's name and its Address member are both part of that string.
            get
            {
                return sourceIPPort;
            }
            // Keeps the caller's IPEndPoint reference without copying it, so changes to that
            // object show up in this entry, and null is stored as given.
            set
            {
                sourceIPPort = value;
            }
        }
        // Destination Host IP address
        [Basic]
        [DisplayName("Destination")]
        [ImageName("Computer")]
        public IPEndPoint DestinationIPPort
        {
            get
            {
                return destinationIPPort;
            }
            // Same sharing rule as SourceIPPort: the endpoint is not copied, and null is accepted.
            set
            {
                destinationIPPort = value;
            }
        }

        // Source Country Code
        [Normalised]
        [DisplayName("Source Country Code")]
        [ImageName("Site")]
        public string Src_country_code
        {
            // Country codes are stored without any check on length, case or known values.
            get
            {
                return src_country_code;
            }
            set
            {
                src_country_code = value;    
            }
            
        }
        
        // Destination Country Code
        [Normalised]
        [DisplayName("Destination Country Code")]
        [ImageName("Site")]
        public string Dst_country_code
        {
            get
            {
                return dst_country_code;
            }
            set
            {
                dst_country_code = value;    
            }
        }
        
        [Basic]
        [Normalised]
        [ImageName("Protocol")]
        [Description("Protocol number of traffic.")]
        public string Protocol
        {
            get
            {
                return protocol;
            }
            // Text rather than a number, so string ordering applies: "17" sorts before "6".
            set
            {
                protocol = value;    
            }
        }
        
        // Sent Byte from syslog
        [Summable]
        [Basic]
        [ByteSize]
        [DisplayName("Sent Bytes")]
        [Description("Total number of bytes sent.")]
        public long SentBytes
        {
            // The setters are independent, so nothing keeps Mailsize, SentBytes and RecvBytes
            // consistent with one another.
            get
            {
                return sentBytes;
            }
            set
            {
                sentBytes = value;
            }
        }

        // Received Bytes from syslog
        [Summable]
        [Basic]
        [ByteSize]
        [DisplayName("Received Bytes")]
        [Description("Total number of bytes received.")]
        public long RecvBytes
        {
            // A long with no range check, like SentBytes; an unset entry reads 0.
            get
            {
                return recvBytes;
            }
            set
            {
                recvBytes = value;
            }
        }
        
        [Basic]
        [Normalised]
        [ImageName("IDP")]
        [Description("The reason the message was quarantined.")]
        public string Quarantine_reason
        {
            get
            {
                return quarantine_reason;
            }
            // Stores the quarantine reason unchanged; it is separate from Reason, and setting one
            // leaves the other as it was.
            set
            {
                quarantine_reason= value;
            }
        }
    }
}
