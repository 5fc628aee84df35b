/*
 * Defines the record for one TrusGuard SCM log entry, built on NetworkSchema, as five plain
 * get/set properties over backing fields. Nothing here parses or checks values. The attributes
 * give each member an icon, a description and, where present, Basic or Normalised tags.
 */
using System;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable]
    [DisplayName("TrusGuard SCM")]
    public class AhnLabTrusGuardSCMSchema : NetworkSchema
    {
        /// <summary>
        /// type has no initializer and starts at 0. The string fields start at "", so an untouched
        /// record returns non-null strings.
        /// </summary>
        private int type;
        private string action = "";
        private string mac = "";
        private string protocol = "";
        private string threat = "";

        public AhnLabTrusGuardSCMSchema() : base() { }

        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// A bare integer code with no Basic or Normalised tag. Unlike the UTM schema, there is no
        /// companion text property for it in this class.
        /// </summary>
        [ImageName("Event")]
        [Description("The message type in a code associated with the type")]
        public int Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("Action")]
        [Description("Actions taken by the device.")]
        public string Action
        {
            get { return this.action; }
            set { this.action = value; }
        }

        /// <summary>
        /// The MAC value is kept as a string exactly as assigned; no format is enforced.
        /// </summary>
        [Normalised]
        [ImageName("NetworkCard")]
        [Description("The Network interface that was used for communications on the network")]
        public string MAC
        {
            get { return this.mac; }
            set { this.mac = value; }
        }

        [Normalised]
        [ImageName("Protocol")]
        [Description("The protocol service used by the device that generated the hit")]
        public string Protocol
        {
            get { return this.protocol; }
            set { this.protocol = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("IDP")]
        [Description("The threat that was found in the data transfer")]
        public string Threat
        {
            get { return this.threat; }
            set { this.threat = value; }
        }
    }
}
