/*
 * Extends the inherited network record with fifteen values from a Cyberoam syslog line: time zone,
 * device name and identifier, log identifier, type, component and subtype, user, firewall rule,
 * priority, protocol, deployment mode, status, and received and sent byte counts. Each value lives
 * in a private field that starts as an empty string or zero, and is exposed through a plain
 * property whose attributes tag it as basic, normalised, summable or a byte size, with an image
 * and display name. The protected Clone overload copies all of these fields onto an instance that
 * a subclass supplies. The class-level fallback summary joins Username with the source address
 * text.
 */
using System;
using System.Linq;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    #region Cyberoam
    /// <summary>
    /// Log Schema for syslog traffic from a Cyberoam setup.
    /// </summary>
    [FallbackSummaryAttribute("User", "Combination of User and Source IP", new string[] { "[Username]", "[SourceIPPort.Address.ToString]" }, typeof(string), "User")]
    public class CyberoamBaseSchema : NetworkSchema
    {
        #region Constructors
        /// <summary>
        /// Constructors
        /// </summary>
        public CyberoamBaseSchema()
        {

        }
        #endregion Constructors

        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Clones the current instance into the specified instance.
        /// </summary>
        protected object Clone(CyberoamBaseSchema cloned)
        {
            // The target goes to the base class overload first, and only then are this class's
            // fields written onto it, so the base copy cannot overwrite them. The same instance is
            // returned, which lets a derived class pass in its own new object and cast the result
            // back.
            base.Clone(cloned);
            // Private fields are assigned directly, so the property setters are not run. This list
            // matches the fifteen fields declared below one for one, and a field added to the
            // class without a line here would not reach the copy.
            cloned.timezone = timezone;
            cloned.deviceName = deviceName;
            cloned.deviceID = deviceID;
            cloned.logID = logID;
            cloned.logType = logType;
            cloned.logComponent = logComponent;
            cloned.logSubtype = logSubtype;
            cloned.username = username;
            cloned.fwRuleID = fwRuleID;
            cloned.priority = priority;
            cloned.protocol = protocol;
            cloned.deploymentMode = deploymentMode;
            cloned.status = status;
            // Strings are immutable and the counters are long values, so once these assignments
            // finish the copy shares nothing that a later change to this instance could alter.
            cloned.recvBytes = recvBytes;
            cloned.sentBytes = sentBytes;
            return cloned;
        }

        #region Private variables
        // Every string starts as an empty string, and the log identifier and both byte counters
        // start at zero. A record whose values were never parsed therefore reads as empty rather
        // than null, unless a setter is later given null.
        private string timezone = "";
        private string deviceName = "";
        private string deviceID = "";
        private long logID = 0;
        private string logType = "";
        private string logComponent = "";
        private string logSubtype = "";
        private string username = "";
        // The rule identifier, priority and protocol are kept as text, so no numeric parsing or
        // range check happens here. A value such as "17" for the protocol is stored exactly as
        // given.
        private string fwRuleID = "";
        private string priority = "";
        private string protocol = "";
        private string deploymentMode = "";
        private string status = "";
        private long recvBytes = 0;
        private long sentBytes = 0;
        #endregion Private variables

        #region Public properties

        /// <summary>
        /// Time zone of the log.
        /// </summary>
        [Normalised, ImageName("Hour"), DisplayName("Time Zone"), DescriptionAttribute("Time zone set on Cyberoam appliance.")]
        public string TimeZone
        {
            // The zone is stored as received, and this class converts no time value with it.
            get
            {
                return timezone;
            }
            set
            {
                timezone = value;
            }
        }

        /// <summary>
        /// Name of Device.
        /// </summary>
        [Normalised, ImageName("Device"), DisplayName("Device Name"), DescriptionAttribute("Model number of the Cyberoam appliance.")]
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

        /// <summary>
        /// Device unique identifier
        /// </summary>
        [Normalised, ImageName("Id"), DisplayName("Device ID"), DescriptionAttribute("Unique identifier of the Cyberoam appliance.")]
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

        /// <summary>
        /// The type of log.
        /// </summary>
        [ImageName("Id"), DisplayName("Log ID"), DescriptionAttribute("Identifies the type of log.")]
        public long LogID
        {
            get
            {
                // Unlike the other log fields, this one is a number and carries no Normalised tag.
                return logID;
            }
            set
            {
                logID = value;
            }
        }

        /// <summary>
        /// Type of the event that occured.
        /// </summary>
        [Normalised, ImageName("Event"), DisplayName("Log Type"), DescriptionAttribute("Type of event that occurred.")]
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

        /// <summary>
        /// Component responsible for loggin.
        /// </summary>
        [Normalised, ImageName("Application"), DisplayName("Log Component"), DescriptionAttribute("Component responsible for logging.")]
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

        /// <summary>
        /// Subtype of the event that occured.
        /// </summary>
        [Normalised, ImageName("Event"), DisplayName("Log Subtype"), DescriptionAttribute("Decision taken on traffic.")]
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

        /// <summary>
        /// The username of the user logged into the source computer.
        /// </summary>
        [Basic, Normalised, ImageName("User"), DescriptionAttribute("The user logged on at the source computer")]
        public string Username
        {
            get
            {
                // The class-level fallback summary refers to this property by the text
                // "[Username]". Renaming the property therefore means changing that string as
                // well.
                return username;
            }
            set
            {
                username = value;
            }
        }

        /// <summary>
        /// Firewall ruleid that triggered a log.
        /// </summary>
        [Basic, Normalised, ImageName("Rule"), DisplayName("Firewall Rule ID"), DescriptionAttribute("Firewall rull ID which is applied on the traffic.")]
        public string FWRuleID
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

        /// <summary>
        /// Severity Level of traffic.
        /// </summary>
        [Basic, Normalised, ImageName("Severity"), DescriptionAttribute("Severity level of traffic.")]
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


        /// <summary>
        /// Traffic protocol.
        /// </summary>
        [Basic, Normalised, ImageName("Protocol"), DescriptionAttribute("Protocol number of traffic.")]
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

        /// <summary>
        /// Deployment Mode of Cyberoam.
        /// </summary>
        [Normalised, ImageName("Application"), DisplayName("Deployment Mode"), DescriptionAttribute("Mode in which Cyberoam is deployed.")]
        public string DeploymentMode
        {
            get
            {
                return deploymentMode;
            }
            set
            {
                deploymentMode = value;
            }
        }

        /// <summary>
        /// Status of the hit.
        /// </summary>
        [Basic, Normalised, ImageName("StatusCode"), DescriptionAttribute("The status of the hit")]
        public string Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }

        /// <summary>
        /// Number of bytes received.
        /// </summary>
        [Basic, Summable, ByteSize, DisplayName("Bytes Received"), DescriptionAttribute("Total number of bytes received.")]
        public long RecvBytes
        {
            // This counter and SentBytes are both tagged Summable and ByteSize. Because they are
            // long values, a count above the int limit of 2,147,483,647 still fits.
            get
            {
                return recvBytes;
            }
            set
            {
                recvBytes = value;
            }
        }

        /// <summary>
        /// Number of bytes sent.
        /// </summary>
        [Basic, Summable, ByteSize, DisplayName("Bytes Sent"), DescriptionAttribute("Total number of bytes sent.")]
        public long SentBytes
        {
            get
            {
                return sentBytes;
            }
            set
            {
                sentBytes = value;
            }
        }
        #endregion Public properties        
    }
    #endregion Cyberoam
}
