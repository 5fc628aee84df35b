using System;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Holds a hit for the Clavister native NAT firewall
    /// </summary>
    [Serializable, DisplayNameAttribute("Clavister firewall - Network Native")]
    public class ClavisterNatNetSchema : NetworkSchema, ICloneable 
    {
        #region Private variables
        /// <summary>
        /// The date that the hit was logged
        /// </summary>
        private DateTime gwTime = DateTime.MinValue;

        /// <summary>
        /// The type of event that occured
        /// </summary>
        private string name = "";

        /// <summary>
        /// The identifier of the hit
        /// </summary>
        private long iD;

        /// <summary>
        /// The reason the hit was logged
        /// </summary>
        private string evnt = "";

        /// <summary>
        /// What the firewall did as a result of the hit
        /// </summary>
        private string action = "";

        /// <summary>
        /// The rule associated with the hit
        /// </summary>
        private string rule = "";

        /// <summary>
        /// The severity of the hit
        /// </summary>
        private string severity = "";

        /// <summary>
        /// The category of the hit
        /// </summary>
        private string category = "";

        /// <summary>
        /// The protocol used
        /// </summary>
        private string protocol = "";

        /// <summary>
        /// A summary of the hit by Clavister
        /// </summary>
        private string summary = "";
        #endregion Private variables

        #region Constructors
        /// <summary>
        /// Creates an empty object of the clone class
        /// </summary>
        public ClavisterNatNetSchema()
        {
        }
        #endregion Constructors

        /// <summary>
        /// Clone(clone) copies the inherited network fields; this method then copies each field
        /// declared here, so any new field must be added below or copies will lose it.
        /// </summary>
        public override object Clone()
        {
            ClavisterNatNetSchema clone = new ClavisterNatNetSchema();
            Clone(clone);
            // Starts as DateTime.MinValue, so a missing gateway time shows as the minimum date.
            clone.GWTime = gwTime;
            clone.Name = name;
            clone.ID = iD;
            clone.Event = evnt;
            clone.Action = action;
            clone.Rule = rule;
            clone.Severity = severity;
            clone.Category = category;
            clone.Protocol = protocol;
            clone.Summary = summary;
            return clone;
        }
        #region Public properties

        /// <summary>
        /// The date that the hit was logged
        /// </summary>
        [Basic]
        public DateTime GWTime
        {
            get
            {
                return gwTime;
            }
            set
            {
                gwTime = value;
            }
        }

        /// <summary>
        /// The type of event that occured
        /// </summary>
        [Basic, Normalised, ImageName("Message")]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// The identifier of the hit
        /// </summary>
        [Basic, Normalised, ImageName("Id")]
        public long ID
        {
            get
            {
                return iD;
            }
            set
            {
                iD = value;
            }
        }

        /// <summary>
        /// The reason the hit was logged
        /// </summary>
        [Basic, Normalised, ImageName("Event")]
        public string Event
        {
            get
            {
                return evnt;
            }
            set
            {
                evnt = value;
            }
        }

        /// <summary>
        /// What the firewall did as a result of the hit
        /// </summary>
        [Basic, Normalised, ImageName("Action")]
        public string Action
        {
            get
            {
                return action;
            }
            set
            {
                action = value;
            }
        }

        /// <summary>
        /// The rule associated with the hit
        /// </summary>
        [Basic, Normalised, ImageName("Rule")]
        public string Rule
        {
            get
            {
                return rule;
            }
            set
            {
                rule = value;
            }
        }

        /// <summary>
        /// The severity of the hit
        /// </summary>
        [Basic, Normalised, ImageName("Severity")]
        public string Severity
        {
            get
            {
                return severity;
            }
            set
            {
                severity = value;
            }
        }

        /// <summary>
        /// The category of the hit
        /// </summary>
        [Basic, Normalised, ImageName("Category")]
        public string Category
        {
            get
            {
                return category;
            }
            set
            {
                category = value;
            }
        }

        /// <summary>
        /// The protocol used
        /// </summary>
        [Basic, Normalised, ImageName("Protocol")]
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
        /// A summary of the hit by Clavister
        /// </summary>
        [Basic, Normalised, ImageName("Message")]
        public string Summary
        {
            get
            {
                return summary;
            }
            set
            {
                summary = value;
            }
        }
        #endregion Public properties
    }
}
