/*
 * Holds one Cisco Meraki flow log record, in the line shapes shown in the summary, as settable
 * properties on a NetworkSchema subclass. It adds the list number, host, facility, allow or deny
 * text, an integer type, the MAC, the network protocol and a translated destination. Setters store
 * values unchanged, and no parsing happens here.
 */
using System;
using System.Collections.Generic;
using SyviNia.Common;
using System.Net;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    ///    1:1234567890.12345:1234567890.12345:MAC=xx.xx.xx.xx.xx.xx:SRC=x.x.x.x:DST=x.x.x.x:LEN=xx:TOS=xx:PREC=xx:TTL=xx:ID=xx:PROTO=x
    ///    2:1234567890.12345:1234567890.12345:MAC=xx.xx.xx.xx.xx.xx:SRC=x.x.x.x:DST=xx.xx.xx.xx:LEN=xx:TOS=xx:PREC=xx:TTL=xx:ID=xx:PROTO=x
    ///    3:1234567890.12345:1234567890.12345:MAC=xx.xx.xx.xx.xx.xx:SRC=x.x.x.x:DST=x.x.x.x:TRNDST=x.x.x.x:LEN=xx:TOS=xx:PREC=xx:TTL=xx:ID=xx:PROTO=x
    ///    4:1234567890.12345:1234567890.12345:MAC=xx.xx.xx.xx.xx.xx:SRC=x.x.x.x:DST=xx.xx.xx.xx:TRNSRC=x.x.x.x:TRNDST=x.x.x.x:LEN=xx:TOS=xx:PREC=xx:TTL=xx:ID=xx:PROTO=x
    /// </summary>
    [Serializable(), DisplayName("Cisco Meraki Flow")]
    public class CiscoMerakiFlowSchema : NetworkSchema
    {
        /// <summary>
        /// listNo and type are ints that default to 0, while the text fields start as "". Type is
        /// an int here but a string in the Air Marshal schema, so the two can't be compared
        /// directly.
        /// </summary>
        private int listNo;
        private String host = "";
        private String facility = "";
        private String allowed = "";
        private int type;
        private String mac = "";
        private String netProto = "";
        /// <summary>
        /// Only the third and fourth sample shapes carry TRNDST, so records in the first two shapes
        /// keep this default of IPHelper.Blank with port 0 unless something sets it. The port stays
        /// 0 even when TRNDST is present, because the shapes give only an address.
        /// </summary>
        private IPEndPoint translatedDestination = new IPEndPoint(IPHelper.Blank, 0);

        public CiscoMerakiFlowSchema() { }

        #region header fields
        [Basic(), DisplayName("List Number"), ImageName("Version")]
        public int ListNo
        {
            get { return listNo; }
            set { listNo = value; }
        }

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

        /// <summary>
        /// Allowed is free text, not a bool, so permitted and denied values are kept exactly as
        /// given and compared as strings.
        /// </summary>
        [Description("States whether the record was permitted or denied."), Normalised(), Basic(), ImageName("Success")]
        public String Allowed
        {
            get { return allowed; }
            set { allowed = value; }
        }

        [Description("The Network interface that was used for communications on the network"), Normalised(), ImageName("NetworkCard")]
        public String MAC
        {
            get { return mac; }
            set { mac = value; }
        }

        [Description("The protocol used over the network to transfer the data."), DisplayName("Network Protocol"), Normalised(), Basic(), ImageName("Protocol")]
        public String NetProto
        {
            get { return netProto; }
            set { netProto = value; }
        }

        /// <summary>
        /// Type stores a plain int with no enum behind it, so any value, including 0 or a negative
        /// number, is accepted.
        /// </summary>
        [Description("The type of event."), Normalised(), Basic(), ImageName("Event")]
        public int Type
        {
            get { return type; }
            set { type = value; }
        }

        [Description("The translated destination address."), DisplayName("Translated Destination"), ImageName("Computer")]
        public IPEndPoint TranslatedDestination
        {
            get { return translatedDestination; }
            set { translatedDestination = value; }
        }
        #endregion
    }
}
