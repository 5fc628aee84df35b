/*
 * Holds one parsed Sophos XG ATP log entry as a flat record derived from WebSchema. Each private
 * field sits behind one public property with a plain get and set, and the attributes on the class
 * and properties supply names, icons and descriptions for the rest of the loader. Strings start
 * empty, LogID starts at 0 and both endpoints start as IPHelper.Blank with port 0, so string and
 * number properties of an unfilled entry never read as null. No accessor validates, trims or
 * converts its value, so a parser must set each property in the form it should be shown.
 */
using System;
using SyviNia.Common;
using SyviNia.Library;
using System.Net;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// The implementation of the Sophos XG ATP log format.
    /// </summary>
    [Serializable] // allow serialization of every object of this type
    // The description of the entry type, as it appears to the user.
    [DisplayName("Sophos XG ATP")]
    [FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[Source.Address.ToString]" }, typeof(string), "User")]
    public class SophosXGATPSchema : WebSchema
    {
        //
        // The fields in a log entry.
        //

        // Device
        private string device = "";

        // Timezone from syslog
        private string timezone = "";

        // Device Name / Hostname
        private string deviceName = "";

        // Device ID
        // Serial number
        private string deviceID = "";

        // Internal Log ID
        private long logID;

        // Type of log
        private string logType = "";

        private string logComponent = "";

        private string logSubtype = "";

        // Log priority
        private string priority = "";

        // Protocol ID
        private string protocol = "";

        // Source IP address, port
        private IPEndPoint source = new IPEndPoint(IPHelper.Blank, 0);

        // Destination IP addres, port
        private IPEndPoint dest = new IPEndPoint(IPHelper.Blank, 0);

        // Name of the threat
        private string threatname = "";

        // Event_id
        private string eventid = "";

        // Type of event
        // detection.migration / detection.process / detection.file / detection.network / admin.login
        private string eventtype = "";

        // Kept as a string rather than a Guid, so any text the parser supplies is stored without a
        // format check.
        private string ep_uuid = "";

        // Path to executable from where the suspicious file is accessed.
        private string execution_path = "";

        // The username.
        private string login_user = "";

        // The system username.
        private string process_user = "";

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SophosXGATPSchema()
        {

        }

        // Device not printed in syslog
        [Ignore]
        [Normalised]
        [ImageName("Device")]
        public string Device
        {
            // Returns the empty string until a parser sets it, and the comment above says the
            // device is not printed in syslog, so it may stay empty.
            get
            {
                return device;
            }

            set
            {
                device = value;
            }
        }
        // Kept as raw text, not as an offset or TimeZoneInfo, so no time conversion of the entry
        // happens here.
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

        // A string rather than a number, so serial numbers with letters or leading zeros are kept
        // unchanged.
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

        // Unlike the other identifiers here this is a long, so an unset entry reads as 0 and
        // cannot be told apart from a real id of 0.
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

            // Accepts any long, negative values included, with no range check.
            set
            {
                logID = value;
            }
        }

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

        // Log component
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

        // Log subtype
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

        // Stored as text even though it is described as a protocol number, so ordinal comparisons
        // are string-wise: "17" sorts before "6".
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

        // The class-level FallbackSummary refers to this property by the text
        // "[Source.Address.ToString]", so renaming Source means editing that string as well.
        [Basic]
        [ImageName("Computer")]
        [Description("Source IP and Port for outgoing traffic.")]
        public IPEndPoint Source
        {
            get
            {
                return source;
            }
            // Stores the reference it is given without copying it, so later changes to the same
            // IPEndPoint object show up in this entry; a null is stored and returned unchanged.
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
            // Same reference rule as Source: the endpoint object is shared, not copied, and null
            // is kept as given.
            set
            {
                dest = value;
            }
        }
        
        // Name of the threat
        [Normalised]
        [DisplayName("Threat Name")]
        public string Threatname
        {
            get
            {
                return threatname;
            }
            set
            {
                threatname = value;
            }
        }

        // Event id
        [Message]
        [ImageName("Id")]
        [DisplayName("Event ID")]
        public string Eventid
        {
            get
            {
                return eventid;
            }
            set
            {
                eventid = value;
            }
        }
        
        // Event Type
        [Normalised]
        [DisplayName("Event Type")]
        [ImageName("Event")]
        public string EventType
        {
            // The field comment lists the expected event types, but the setter accepts any string,
            // so other values pass through unchecked.
            get
            {
                return eventtype;
            }
            set
            {
                eventtype = value;
            }
        }

        //ep_uuid
        [Normalised]
        [ImageName("User")]
        public string Ep_uuid
        {
            get
            {
                return ep_uuid;
            }
            set
            {
                ep_uuid = value;
            }
        }
        
        // Unlike most properties here, this one has no ImageName attribute, only a display name.
        [Normalised]
        [DisplayName("Execution Path")]
        public string Execution_path
        {
            get
            {
                return execution_path;
            }
            set
            {
                execution_path = value;
            }
        }

        // Login_user and Process_user are separate fields with the same User icon; setting one
        // never fills in the other.
        [Basic]
        [Normalised]
        [DisplayName("Login User")]
        [ImageName("User")]
        public string Login_user
        {
            get
            {
                return login_user;
            }
            set
            {
                login_user = value;
            }
        }
        
        [Basic]
        [Normalised]
        [DisplayName("Process User")]
        [ImageName("User")]
        public string Process_user
        {
            get
            {
                return process_user;
            }
            set
            {
                process_user = value;
            }
        }
    }
}
