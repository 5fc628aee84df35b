/*
 * Describes one Sophos UTM DHCP log record as a DHCPSchema subclass with five extra string fields.
 * Each field is exposed through a plain get/set property, tagged with attributes for its display
 * name, image name and description. No parsing happens here; values arrive only through the
 * property setters.
 */
using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable]
    [DisplayName("Sophos UTM - DHCP")]
    public class SophosDHCPSchema : DHCPSchema
    {
        /// <summary>
        /// Every field starts as an empty string, so a new record reads "" rather than null until a
        /// setter runs. The setters do not check for null, so a caller can still store one.
        /// </summary>
        string uTMServerName = "";
        string eventType = "";
        string hostName = "";
        string message = "";
        string network = "";

        public SophosDHCPSchema()
        {
            
        }

        #region Mapped Fields

        [Basic, Normalised, DisplayName("UTM Server Name"), ImageName("Server"), Description("The name of the utm server")]
        public string UTMServerName { get { return uTMServerName; } set { uTMServerName = value; } }

        [Basic, Normalised, DisplayName("Event Type"), ImageName("Event"), Description("The event type that generated the log record.")]
        public string EventType { get { return eventType; } set { eventType = value; } }

        [Basic, Normalised, DisplayName("Host Name"), ImageName("Computer"), Description("The name of the MAC-address computer")]
        public string HostName{ get { return hostName; } set { hostName = value;} }

        [Basic, Normalised, ImageName("Message"), Description("Any extra information given about the log record")]
        public string Message { get { return message; } set { message = value; } }

        [Basic, Normalised, ImageName("Network"), Description("If Server IP is not written the ethernet used might be")]
        public string Network { get { return network; } set { network = value; } }
        #endregion
    }
}
