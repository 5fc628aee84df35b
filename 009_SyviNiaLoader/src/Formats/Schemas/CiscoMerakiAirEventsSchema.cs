/*
 * Holds one Cisco Meraki Air Marshal wireless event as plain settable properties on a BaseSchema
 * subclass. These cover the list number, reporting host, facility and event type, then radio
 * details and the SSID, BSSID and source and destination. Setters store values unchanged, and all
 * display metadata comes from attributes.
 */
using System;
using System.Collections.Generic;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable(), DisplayName("Cisco Meraki Airmarshal Events"), ImageName("Server")]
    public class CiscoMerakiAirEventsSchema : BaseSchema
    {
        /// <summary>
        /// The numeric radio fields default to 0, so a record with no RSSI reads 0, even though
        /// real readings are negative, like the -97 noted beside rssi.
        /// </summary>
        private int listNo;
        private String host = "";
        private String facility = "";
        private String type = "";
        private long vap;
        private long rssi;            // -97
        private long channel;         // 10
        private long fc_type;         // 0
        private long fc_subtype;      // 9
        /// <summary>
        /// The identifier and address fields start as "". Source and Destination are kept as text
        /// rather than as IPEndPoint, so any address in them is neither validated nor split into
        /// address and port.
        /// </summary>
        private string ssid = "";          // [ssid]
        private string bssid = "";         // aa.bb.cc.dd.ee.ff.gg.hh.ii.jj.kk.ll
        private string source = "";        // [IP]
        private string destination = "";   // [IP]

        public CiscoMerakiAirEventsSchema() { }

        #region header fields
        [Basic(), DisplayName("List Number"), ImageName("Version")]
        public int ListNo
        {
            get { return listNo; }
            set { listNo = value; }
        }

        /// <summary>
        /// Host carries Hidden alongside Basic and Normalised, the same combination used for Host
        /// in the Meraki flow and web schemas.
        /// </summary>
        [Hidden()]
        [Description("The name/IP of the Meraki system."), DisplayName("Source Host"), Normalised(), ImageName("Device"), Basic()]
        public String Host
        {
            get { return host; }
            set { host = value; }
        }

        [Description("The type of log data."), Normalised(), Basic(), ImageName("Event")]
        public String Facility
        {
            get { return facility; }
            set { facility = value; }
        }

        [Description("The type of event."), Normalised(), Basic(), ImageName("Event")]
        public String Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Vap, Rssi, Channel, Fc_type and Fc_subtype have no attributes at all, unlike the other
        /// properties, so they get no Description, DisplayName or image metadata.
        /// </summary>
        public long Vap { get => vap; set { vap = value; } }
        public long Rssi { get => rssi; set { rssi = value; } }
        public long Channel { get => channel; set { channel = value; } }
        public long Fc_type { get => fc_type; set { fc_type = value; } }

        public long Fc_subtype { get => fc_subtype; set { fc_subtype = value; } }

        [Basic(), Normalised(), ImageName("Id")]
        public string Ssid { get => ssid; set { ssid = value; } }

        [Basic(), Normalised(), ImageName("Id")]
        public string Bssid { get => bssid; set { bssid = value; } }
        [Basic(), Normalised(), ImageName("Computer")]
        public string Source { get => source; set { source = value; } }

        [Basic(), Normalised(), ImageName("Computer")]
        public string Destination { get => destination; set { destination = value; } }

        #endregion
    }
}
