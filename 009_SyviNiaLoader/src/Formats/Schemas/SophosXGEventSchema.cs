/*
 * Holds one Sophos XG event record as a flat set of public properties. Each property is a plain
 * get/set over a private backing field, tagged with attributes for its display name, icon name and
 * description. The class declares no methods of its own; anything beyond storage comes from
 * UserSchema. Every string starts empty, LogID starts at 0, and Source and Destination start as
 * IPHelper.Blank, so a new instance has no null members until a setter assigns one.
 */
#region

using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

#endregion

//Sophos XG Administration Guide

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// The fallback summary's second path calls ToString straight on Source because Source here is
    /// an IPAddress. The web schema's Source is an IPEndPoint, so its path steps through Address
    /// first.
    /// </summary>
    [Serializable()]
    [DisplayName("Sophos XG Events")]
    [FallbackSummaryAttribute("User", "Combination of Username and Source IP", new String[] { "[User]", "[Source.ToString]" }, typeof(string), "User")]
    public class SophosXGEventSchema : UserSchema, ICloneable
    {
        // Does nothing beyond the base constructor; the defaults come from the field initialisers,
        // so a loader that sets only some columns leaves the rest empty or zero.
        public SophosXGEventSchema() : base() { }

        /*
        Sophos XG time,timezone,device_name,device_id,log_id,log_type,log_component,log_subtype,priority,message,category,category_type,source_ip,destination_ip
        */
        private string device = "";
        // This setter and the ones below store whatever they are given without checks, so
        // assigning null replaces the empty default and a later reader then sees null.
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

        // LogID is a long, so the log_id text must already be parsed to a number before it is set;
        // 0 stands both for an unset value and for a genuine 0.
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

        private string status = "";
        [NormalisedAttribute, ImageName("StatusCode"), Basic(), Description("The status of the hit")]
        public string Status
        {
            get { return status; }
            set { status = value; }
        }

        private string message = "";
        [NormalisedAttribute, ImageName("Message"), Basic(), Description("Information about the event")]
        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        // Both addresses start as IPHelper.Blank rather than null, so reading Source or
        // Destination on an unfilled record gives that placeholder instead of a null reference.
        private IPAddress source = IPHelper.Blank;
        [Basic(), ImageName("Computer")]
        public IPAddress Source
        {
            get { return source; }
            set { source = value; }
        }

        private IPAddress dest = IPHelper.Blank;
        [Basic(), ImageName("Computer")]
        public IPAddress Destination
        {
            get { return dest; }
            set { dest = value; }
        }
    }
}
