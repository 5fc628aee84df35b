/*
 * Describes packet log records on top of NetworkSchema. It declares an ID, severity, sys, sub and
 * name text and an action, as the web schemas do, plus a firewall rule, the Outitf and Initf
 * interfaces, MAC addresses, a protocol number, type of service, precedence, TTL, TCP flags and a
 * type and code pair. Every property is a direct getter and setter over a private field with no
 * checks. Text fields start as empty strings and numeric fields at zero.
 */
using System;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable, DisplayNameAttribute("Sophos UTM - Packet/IPS")]
    public class AstaroSecurityPacketSchema : NetworkSchema
    {
        private long id = 0;
        private string severity = "";
        private string sys = "";
        private string sub = "";
        private string name = "";
        private string action = "";
        /// <summary>
        /// Holds the firewall rule as a long, unlike the string array Rule on the web schemas.
        /// </summary>
        private long fwrule = 0;
        private string outitf = "";
        private string initf = "";
        private string srcmac = "";
        private string dstmac = "";
        /// <summary>
        /// proto is an int while the other numeric fields here are long, so assigning a long value
        /// to Proto needs an explicit cast.
        /// </summary>
        private int proto = 0;
        private String typeOfService = "";
        private String precedence = "";
        private long ttl = 0;
        private String tcpflags = "";
        /// <summary>
        /// _type and code have no initializer and start at the long default, 0.
        /// </summary>
        private long _type;
        private long code;

        /// <summary>
        /// C# runs the field initializers above before this explicit NetworkSchema constructor
        /// call.
        /// </summary>
        public AstaroSecurityPacketSchema() : base()
        {
        }

        [Message]
        [ImageName("Id"), Description("The ID associated with the hit data.")]
        public long ID
        {
            get { return id; }
            set { id = value; }
        }

        [Basic, Normalised]
        [ImageName("Severity"), Description("The severity level of the event")]
        public String Severity
        {
            get { return severity; }
            set { severity = value; }
        }

        [Basic, Normalised]
        [ImageName("Message"), Description("Contains information about what system the data occurred in.")]
        public String Sys
        {
            get { return sys; }
            set { sys = value; }
        }

        [Basic, Normalised]
        [ImageName("Message"), Description("Contains more information about the sys field")]
        public String Sub
        {
            get { return sub; }
            set { sub = value; }
        }

        /// <summary>
        /// Unlike the combined web schema, where Name is obsolete and hidden, Name here is an
        /// ordinary Basic, Normalised property.
        /// </summary>
        [Basic, Normalised]
        [ImageName("Message"), Description("Contains more information about the sub field")]
        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        [Basic, Normalised]
        [ImageName("Action"), Description("Actions taken by the device.")]
        public string Action
        {
            get { return action; }
            set { action = value; }
        }

        [Basic, DisplayName("Firewall Rule")]
        [ImageName("Rule"), Description("The firewall rule associated with the hit data.")]
        public long Fwrule
        {
            get { return fwrule; }
            set { fwrule = value; }
        }

        /// <summary>
        /// Outitf and Initf both pass "Interface" to Normalised, while every other Normalised
        /// property in this class takes no argument. Outitf is labelled Source Interface and Initf
        /// is labelled Destination Interface.
        /// </summary>
        [Normalised("Interface"), DisplayName("Source Interface")]
        [ImageName("NetworkCard"), Description("The source interface used.")]
        public String Outitf
        {
            get { return outitf; }
            set { outitf = value; }
        }

        [Normalised("Interface"), DisplayName("Destination Interface")]
        [ImageName("NetworkCard"), Description("The destination interface used.")]
        public String Initf
        {
            get { return initf; }
            set { initf = value; }
        }

        [Normalised, DisplayName("Source MAC Address")]
        [ImageName("NetworkCard"), Description("The source mac address.")]
        public string Srcmac
        {
            get { return srcmac; }
            set { srcmac = value; }
        }

        [Normalised, DisplayName("Destination MAC Address")]
        [ImageName("NetworkCard"), Description("The destination mac address.")]
        public string Dstmac
        {
            get { return dstmac; }
            set { dstmac = value; }
        }

        /// <summary>
        /// Proto stores the protocol as a plain number with no range check, so any int is kept as
        /// given.
        /// </summary>
        [Basic, DisplayName("Protocol")]
        [ImageName("Protocol"), Description("The id of the protocol type used.")]
        public int Proto
        {
            get { return proto; }
            set { proto = value; }
        }

        [Normalised, DisplayName("Type of Service")]
        [ImageName("Severity"), Description("Describes the priority of the packet.")]
        public String TypeOfService
        {
            get { return typeOfService; }
            set { typeOfService = value; }
        }

        [Normalised]
        [ImageName("Priority"), Description("Specifies the priority of the packet.")]
        public String Precedence
        {
            get { return precedence; }
            set { precedence = value; }
        }

        /// <summary>
        /// Ttl has a display name but no Basic or Normalised marker.
        /// </summary>
        [DisplayName("Time to Live")]
        [ImageName("Hour"), Description("The limit/lifespan of the data on the computer or network.")]
        public long Ttl
        {
            get { return ttl; }
            set { ttl = value; }
        }

        [Normalised, DisplayName("TCP Flags")]
        [ImageName("Flag"), Description("The different connection states or information about how a packet was handled.")]
        public String Tcpflags
        {
            get { return tcpflags; }
            set { tcpflags = value; }
        }

        /// <summary>
        /// _Type and Code share the Version image. _Type is labelled Type, while Code has no
        /// display name or other marker besides its image and description.
        /// </summary>
        [DisplayName("Type")]
        [ImageName("Version"), Description("The type related to the hit data.")]
        public long _Type
        {
            get { return _type; }
            set { _type = value; }
        }

        [ImageName("Version"), Description("The code related the hit type.")]
        public long Code
        {
            get { return code; }
            set { code = value; }
        }
    }
}
