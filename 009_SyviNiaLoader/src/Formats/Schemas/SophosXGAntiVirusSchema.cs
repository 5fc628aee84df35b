using System;
using System.Data;
using SyviNia.Common;
using SyviNia.Library;
using System.Net;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// The implementation of the Sophos XG Anti-Virus log format.
    /// </summary>
    [Serializable] // allow serialization of every object of this type
    // The description of the entry type, as it appears to the user.
    [DisplayName("Sophos XG Anti-Virus")]
    [FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[Source.Address.ToString]" }, typeof(string), "User")]
    public class SophosXGAntiVirusSchema : WebSchema
    {
        //
        // The fields in a log entry.
        //

        // Device
        // May contain white space.
        private string device = "";

        // Timezone from syslog
        // May contain white space.
        private string timezone = "";

        // Device Name / Hostname
        // May contain white space.
        private string deviceName = "";

        // Device ID
        // Serial number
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

        // Status
        private string status = "";

        // Log priority
        private string priority = "";

        // Firewall Rule ID
        // Integer
        private long fwRuleID;

        // Internet Access Policy ID
        private long iap;

        // May contain white space.
        // (e.g. "AV and ATP", "AV and ATP and IPS", "AV and ATP and IPS and Proxy")
        private string av_policy_name = "";

        // Name of the virus
        private string virus = "";

        // Source IP address, port
        private IPEndPoint source = new IPEndPoint(IPHelper.Blank, 0);

        // Destination IP addres, port
        private IPEndPoint dest = new IPEndPoint(IPHelper.Blank, 0);

        // Protocol ID
        private string protocol = "";

        // Number of bytes sent
        // Integer
        private long sentBytes;

        // Number of bytes received
        // Integer
        private long recvBytes;
        
        // Domain
        private string domain = "";
        
        // Source Country Code
        private string src_country_code = "";
        
        // Destination Country Code
        private string dst_country_code = "";
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public SophosXGAntiVirusSchema()
        {

        }

        // Device not printed in syslog
        [Ignore]
        [Normalised]
        [ImageName("Device")]
        public string Device
        {
            // Device is not printed in the syslog line, so it stays empty unless something else
            // sets it; Ignore keeps it out of view.
            get
            {
                return device;
            }

            set
            {
                device = value;
            }
        }

        [Basic]
        [Normalised]
        [DisplayName("Time Zone")]
        [ImageName("Hour")]
        [Description("Time zone set on Cyberoam appliance.")]
        public string TimeZone
        {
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

        // Status from syslog
        [Basic]
        [Normalised]
        [ImageName("StatusCode")]
        [Description("The status of the hit")]
        public string Status
        {
            // The status of the hit is kept as normalised text.
            get
            {
                return status;
            }
            set
            {
                status = value;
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
            get
            {
                return fwRuleID;
            }
            set
            {
                fwRuleID = value;
            }
        }
        // IAP = Internet Access Policy
        [DisplayName("Internet Access Policy")]
        [ImageName("Policy")]
        [Description("Internet Access Policy ID applied on the traffic.")]
        public long IAP
        {
            // The IAP ID is a long and is not Basic, so it appears only in the full view; zero is
            // also the value when the log has no such field.
            get
            {
                return iap;
            }
            set
            {
                iap = value;
            }
        }
        
        // Shown under the label Policy; this one name can join several engines, as in "AV and ATP
        // and IPS and Proxy".
        [Basic]
        [Normalised]
        [DisplayName("Policy")]
        [ImageName("Policy")]
        [Description("The anti-virus policy that the log entry comes under.")]
        public string AV_policy_name
        {
            get
            {
                return av_policy_name;
            }
            set
            {
                av_policy_name = value;
            }
        }

        // Name of the virus
        [Basic]
        [Normalised]
        [ImageName("Infection")]
        [Description("The virus that was detected.")]
        public string Virus
        {
            get
            {
                return virus;
            }
            set
            {
                virus = value;
            }
        }

        // Defaults to IPHelper.Blank port 0; the fallback summary reads Source.Address, so the
        // endpoint should not be set to null.
        [Basic]
        [ImageName("Computer")]
        [Description("Source IP and Port for outgoing traffic.")]
        public IPEndPoint Source
        {
            get
            {
                return source;
            }
            set
            {
                source = value;
            }
        }

        [Basic]
        [ImageName("Computer")]
        [Description("Destination IP and Port address for outgoing traffic.")]
        public IPEndPoint Destination
        {
            get
            {
                return dest;
            }
            set
            {
                dest = value;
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
            set
            {
                protocol = value;
            }
        }

        // Sent Byte from syslog
        [Summable]
        [Basic]
        [ByteSize]
        [DisplayName("Bytes Sent")]
        [Description("Total number of bytes sent.")]
        public long SentBytes
        {
            // Summable and ByteSize let totals be added and shown as byte sizes; the labels here
            // read "Bytes Sent" and "Bytes Received", unlike the anti-spam schema.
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
        [DisplayName("Bytes Received")]
        [Description("Total number of bytes received.")]
        public long RecvBytes
        {
            get
            {
                return recvBytes;
            }
            set
            {
                recvBytes = value;
            }
        }
        
        // Domain name for incoming messages from syslog
        [Normalised]
        [ImageName("Site")]
        public string Domain
        {
            // Domain is the domain name for incoming messages, kept as normalised text with a site
            // icon.
            get
            {
                return domain;
            }
            set
            {
                domain = value;
            }
        }
        
        // Source Country Code
        [Normalised]
        [DisplayName("Source Country Code")]
        [ImageName("Site")]
        public string Src_country_code
        {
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
    }
}
