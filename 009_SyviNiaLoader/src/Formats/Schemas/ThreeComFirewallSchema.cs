/*
 * Holds one 3Com firewall log entry as a NetworkSchema record, adding five text fields to the
 * base: the action taken, the source and destination network types, a free-text note and the rule
 * that matched. Each field starts as an empty string and is exposed through a plain property with
 * no validation. A parser sets what it finds, and the rest stay empty.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Summary description for ThreeComFirewallSchema.
    /// </summary>
    [Serializable()]
    [SyviNia.Common.DisplayName("3Com Firewall")]
    public class ThreeComFirewallSchema : NetworkSchema
    {
        /// <summary>
        /// All five fields start as empty strings, so the getters return "" rather than null for
        /// any value the parser never sets; a setter can still store null.
        /// </summary>
        string action = "";
        /// <summary>
        /// These hold network type labels as text, not addresses, so no parsing or address checks
        /// are applied to them.
        /// </summary>
        string sourceNet = "";
        string destNet = "";
        string note = "";
        string rule = "";

        /// <summary>
        /// Create a new ThreeComFirewallSchema object.
        /// </summary>
        public ThreeComFirewallSchema() : base()
        {}
        
        /// <summary>
        /// Clone this object into a new one and return the result.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Property Action.
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.Normalised(), SyviNia.Common.ImageName("Action"), SyviNia.Common.Description("Actions taken by the 3Com device.")]
        public string Action
        {
            // Returned exactly as stored; nothing in this class maps the device text to a fixed
            // set of actions.
            get{ return action; }
            set{ action = value;}
        }

        /// <summary>
        /// Property SourceNet
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.Normalised(), SyviNia.Common.DisplayName("Source Network"), SyviNia.Common.ImageName("Network"),
         SyviNia.Common.Description("The source network type.")]
        public string SourceNet
        {
            get{ return sourceNet; }
            set{ sourceNet = value;}
        }

        /// <summary>
        /// Property DestNet
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.Normalised(), SyviNia.Common.DisplayName("Destination Network"), SyviNia.Common.Description("The destination network type."), SyviNia.Common.ImageName("Network")]
        public string DestNet
        {
            get{ return destNet; }
            set{ destNet = value;}
        }

        /// <summary>
        /// Property Note
        /// </summary>
        [SyviNia.Common.Normalised(), SyviNia.Common.Description("Extra information including protocols and events."), SyviNia.Common.ImageName("Message")]
        public string Note
        {
            get{ return note; }
            set{ note = value;}
        }

        /// <summary>
        /// Property Rule
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.Normalised(), SyviNia.Common.ImageName("Rule"), SyviNia.Common.Description("Configured rules on the 3Com device.")]
        public string Rule
        {
            get{ return rule; }
            set{ rule = value;}
        }
    }
}
