/*
 * Holds one Sophos XG system health record in a single flat class over BaseSchema. It combines the
 * common header columns with CPU, memory, interface traffic and other usage readings. Each
 * property is a plain get/set over a private field, with attributes supplying display names, icon
 * names and descriptions, and nothing here parses or validates a value. Numeric readings default
 * to 0 and strings to empty, so a record whose line lacked a reading cannot be told apart from one
 * that reported a true zero.
 */
#region

using System;

using SyviNia.Common;
using SyviNia.Library;

#endregion

//Sophos XG Firewall 18.0 GA Log Reference

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// With [Serializable], formatter-based serialization writes the private fields by name.
    /// Renaming a backing field such as interf or sign therefore changes the stored shape even when
    /// the property name stays the same, and older serialized data would no longer match.
    /// </summary>
    [Serializable()]
    [DisplayName("Sophos XG System Health")]
    [ImageName("IDP")]
    public class SophosXGHealthSchema : BaseSchema, ICloneable
    {
        /// <summary>
        /// Only calls the base constructor; all defaults come from the field initialisers below.
        /// </summary>
        public SophosXGHealthSchema() : base() { }

        /*
        Sophos XG time,timezone,device_name,device_id,log_id,log_type,log_component,log_subtype,priority,unit,used,free,total_memory,interface,receivedkbits,transmittedkbits,receiveddrops,transmitteddrops,collisions,receivederrors,transmittederrors,system,user,idle,users,config,reports,sign,temp
        */
        private string device = "";
        /// <summary>
        /// Device has no column in the layout listed above, which begins with time, timezone and
        /// device_name, so it stays empty unless it is set on its own.
        /// </summary>
        [NormalisedAttribute, ImageName("Device"), Ignore()]
        public string Device
        {
            get { return device; }
            set { device = value; }
        }

        private string timezone = "";
        [BasicAttribute, ImageName("Hour"), NormalisedAttribute, DisplayName("Time Zone"), Description("Time zone set on Cyberoam appliance.")]
        public string TimeZone
        {
            get { return timezone; }
            set { timezone = value; }
        }

        private string deviceName = "";
        [NormalisedAttribute, ImageName("Device"), DisplayName("Device Name"), Description("Model number of the Cyberoam appliance."), Ignore()]
        public string DeviceName
        {
            get { return deviceName; }
            set { deviceName = value; }
        }

        private string deviceID = "";
        [NormalisedAttribute, ImageName("Id"), DisplayName("Device ID"), Description("Unique identifier of the Cyberoam appliance."), Ignore()]
        public string DeviceID
        {
            get { return deviceID; }
            set { deviceID = value; }
        }

        /// <summary>
        /// Stored as a long, so log_id must be numeric text already converted; 0 also serves as the
        /// unset value.
        /// </summary>
        private long logID = 0;
        [ImageName("Id"), DisplayName("Log ID"), Description("Identifies the type of log."), Ignore()]
        public long LogID
        {
            get { return logID; }
            set { logID = value; }
        }

        private string logType = "";
        [NormalisedAttribute, ImageName("Event"), DisplayName("Log Type"), Description("Type of event that occurred.")]
        public string LogType
        {
            get { return logType; }
            set { logType = value; }
        }

        private string logComponent = "";
        [NormalisedAttribute, ImageName("Application"), DisplayName("Log Component"), Description("Component responsible for logging.")]
        public string LogComponent
        {
            get { return logComponent; }
            set { logComponent = value; }
        }

        private string logSubtype = "";
        [NormalisedAttribute, ImageName("Event"), DisplayName("Log Subtype"), Description("Decision taken on traffic.")]
        public string LogSubtype
        {
            get { return logSubtype; }
            set { logSubtype = value; }
        }

        private string priority = "";
        [NormalisedAttribute(), ImageName("Severity"), Basic(), Description("Severity level of traffic.")]
        public string Priority
        {
            get { return priority; }
            set { priority = value; }
        }

        /// <summary>
        /// The CPU shares System, User and Idle are floats, so a fractional percentage such as 12.5
        /// keeps its decimal. Nothing here checks that each lies between 0 and 100 or that the
        /// three add up to 100.
        /// </summary>
        private float system = 0;
        [Message(), ImageName("Severity"), Description("System %.")]
        public float System
        {
            get { return system; }
            set { system = value; }
        }

        private float user = 0;
        [Message(), ImageName("Severity"), Description("User %.")]
        public float User
        {
            get { return user; }
            set { user = value; }
        }

        private float idle = 0;
        [Message(), ImageName("Severity"), Description("Idle %.")]
        public float Idle
        {
            get { return idle; }
            set { idle = value; }
        }

        /// <summary>
        /// Users is a whole count held as a long, unlike the float readings around it, so a
        /// fractional value needs an explicit cast, which truncates, before it can be assigned.
        /// </summary>
        private long users = 0;
        [Message(), ImageName("User"), Description("Number of Users.")]
        public long Users
        {
            get { return users; }
            set { users = value; }
        }

        /// <summary>
        /// Unit is kept as text beside the memory figures, and Total_memory, Free and Used are
        /// stored as raw longs with no conversion. A value of 2048 therefore means different
        /// amounts depending on what Unit holds.
        /// </summary>
        private string unit = "";
        [NormalisedAttribute(), Description("Unit the memory is measured in.")]
        public string Unit
        {
            get { return unit; }
            set { unit = value; }
        }

        /// <summary>
        /// No relation between the memory figures is enforced. A record with Total_memory 8 and
        /// Used 10 is stored as given, and Free is never derived from the other two.
        /// </summary>
        private long total_memory = 0;
        [Message(), DisplayName("Total Memory"), Description("Total memory available")]
        public long Total_memory
        {
            get { return total_memory; }
            set { total_memory = value; }
        }

        private long free = 0;
        [Message(), Description("Total free memory")]
        public long Free
        {
            get { return free; }
            set { free = value; }
        }

        private long used = 0;
        [Message(), Description("Total used memory")]
        public long Used
        {
            get { return used; }
            set { used = value; }
        }

        /// <summary>
        /// Interface traffic rates are floats, matching the receivedkbits and transmittedkbits
        /// columns, so a rate such as 1500.75 keeps its fraction.
        /// </summary>
        private float receivedkbits = 0;
        [Message(), DisplayName("Received kbits"), Description("kbits received.")]
        public float Receivedkbits
        {
            get { return receivedkbits; }
            set { receivedkbits = value; }
        }

        private float transmittedkbits = 0;
        [Message(), DisplayName("Transmitted kbits"), Description("kbits transmitted/sent.")]
        public float Transmittedkbits
        {
            get { return transmittedkbits; }
            set { transmittedkbits = value; }
        }

        /// <summary>
        /// The backing field is named interf because interface is a C# keyword; the property can be
        /// called Interface because keywords are case-sensitive.
        /// </summary>
        private string interf = "";
        [NormalisedAttribute(), DisplayName("Interface"), ImageName("NetworkCard"), Description("The interface used to send and receive the data.")]
        public string Interface
        {
            get { return interf; }
            set { interf = value; }
        }

        /// <summary>
        /// The error, drop and collision counters are floats even though they count events. Above
        /// 16,777,216 a float can no longer hold every integer exactly, so very large counts may be
        /// rounded.
        /// </summary>
        private float receivederrors = 0;
        [Message(), DisplayName("Received errors"), ImageName("Error"), Description("Number of errors received.")]
        public float Receivederrors
        {
            get { return receivederrors; }
            set { receivederrors = value; }
        }

        private float transmitteddrops = 0;
        [Message(), DisplayName("Transmitted drops"), Description("Number of drops while transmitting.")]
        public float Transmitteddrops
        {
            get { return transmitteddrops; }
            set { transmitteddrops = value; }
        }

        private float collisions = 0;
        [Message(), DisplayName("Collision")]
        public float Collisions
        {
            get { return collisions; }
            set { collisions = value; }
        }

        private float transmittederrors = 0;
        [Message(), DisplayName("Transmitted Errors"), ImageName("Error"), Description("Number of errors while transmitting.")]
        public float Transmittederrors
        {
            get { return transmittederrors; }
            set { transmittederrors = value; }
        }

        private float receiveddrops = 0;
        [Message(), DisplayName("Recieved Errors"), ImageName("Error"), Description("Number of drops while receiving.")]
        public float Receiveddrops
        {
            get { return receiveddrops; }
            set { receiveddrops = value; }
        }

        /// <summary>
        /// The property names Configuration, Reports and Signature are longer than the config,
        /// reports and sign columns in the listed layout; the backing fields keep the short forms.
        /// </summary>
        private float config = 0;
        [Message(), DisplayName("Configuration")]
        public float Configuration
        {
            get { return config; }
            set { config = value; }
        }

        private float reports = 0;
        [Message(), DisplayName("Reports")]
        public float Reports
        {
            get { return reports; }
            set { reports = value; }
        }

        private float sign = 0;
        [Message(), DisplayName("Signature")]
        public float Signature
        {
            get { return sign; }
            set { sign = value; }
        }

        /// <summary>
        /// Temp is a float with no unit recorded anywhere in this class, so its scale rests
        /// entirely on the source line.
        /// </summary>
        private float temp = 0;
        [Message(), DisplayName("Temp")]
        public float Temp
        {
            get { return temp; }
            set { temp = value; }
        }
    }

}
