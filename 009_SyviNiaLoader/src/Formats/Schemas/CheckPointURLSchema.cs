/*
 * Holds one Check Point URL filtering syslog record as a serializable object derived from
 * BaseSchema rather than NetworkSchema. It covers the action, UserCheck interaction values,
 * incident IDs, portal message, user status and product. Every property is a plain get/set over a
 * private field, with no parsing or checks, so the loader can set them in any order and readers
 * get back exactly what was stored. Attributes carry display names, icons, descriptions and
 * markers. Strings start empty and the log ID starts at 0.
 */
using System;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// The class-level ImageName("User") is the only class icon among these Check Point schemas;
    /// the others set icons only on their properties.
    /// </summary>
    [DisplayName("Checkpoint URL Filter Syslog")]
    [Serializable]
    [ImageName("User")]
    public class CheckPointURLSchema : BaseSchema
    {
        /// <summary>
        /// log_id is the only numeric field here. It starts at 0, so an unset ID reads as 0, and
        /// its property carries both Message and Ignore.
        /// </summary>
        private long log_id = 0;
        private string action = string.Empty;
        private string uUId = string.Empty;
        /// <summary>
        /// UserCheck_incident_uid, Dlp_incident_uid and UUId are three independent identifier
        /// strings. None is copied from another, so a record may hold any combination of them.
        /// </summary>
        private string userCheck_incident_uid = string.Empty;
        private string userCheck = string.Empty;
        private string dlp_incident_uid = string.Empty;
        private string user_status = string.Empty;
        private string portal_message = string.Empty;
        private string userCheck_Confirmation_Level = string.Empty;
        private string userCheck_Interaction_name = string.Empty;
        private string product = string.Empty;

        public CheckPointURLSchema()
        {
        }
        #region ICloneable Members

        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
        #region Xml Serialized

        /// <summary>
        /// Action is the only property in this class marked Basic; all the others carry Message or
        /// Normalised alone.
        /// </summary>
        [Basic, Normalised]
        [ImageName("Action")]
        [Description("Action taken in enforcing the security policy.")]
        public string Action
        {
            get
            {
                return this.action;
            }
            set
            {
                this.action = value;
            }
        }
        [Message]
        [ImageName("Id")]
        [Description("Universally Unique Identifier")]
        public string UUId
        {
            get
            {
                return this.uUId;
            }
            set
            {
                this.uUId = value;
            }
        }
        [Message]
        [DisplayName("UserCheck Incident uid")]
            [ImageName("Id")]
        [Description("UserCheck Incident Universally Unique Identifier")]
        public string UserCheck_incident_uid
        {
            get
            {
                return this.userCheck_incident_uid;
            }
            set
            {
                this.userCheck_incident_uid = value;
            }
        }
        [Normalised]
            [ImageName("User")]
        public string UserCheck
        {
            get
            {
                return this.userCheck;
            }
            set
            {
                this.userCheck = value;
            }
        }
        [Message]
        [DisplayName("DLP Incident uid")]
            [ImageName("Id")]
        [Description("DLP Incident Universally Unique Identifier")]
        public string Dlp_incident_uid
        {
            get
            {
                return this.dlp_incident_uid;
            }
            set
            {
                this.dlp_incident_uid = value;
            }
        }
        [Message]
        [Ignore]
        [DisplayName("Log ID")]
            [ImageName("Id")]
        [Description("The unique identifier of the log")]
        public long Log_id
        {
            get
            {
                return this.log_id;
            }
            set
            {
                this.log_id = value;
            }
        }
        [Normalised]
        [DisplayName("User Status")]
            [ImageName("User")]
        public string User_status
        {
            get
            {
                return this.user_status;
            }
            set
            {
                this.user_status = value;
            }
        }
        [Normalised]
        [DisplayName("Portal Message")]
            [ImageName("Message")]
        public string Portal_message
        {
            get
            {
                return this.portal_message;
            }
            set
            {
                this.portal_message = value;
            }
        }
        /// <summary>
        /// UserCheck_Confirmation_Level is kept as text, not a number, so its value is stored
        /// exactly as given and this type implies no ordering between levels.
        /// </summary>
        [Normalised]
        [DisplayName("UserCheck Confirmation Level")]
            [ImageName("User")]
        public string UserCheck_Confirmation_Level
        {
            get
            {
                return this.userCheck_Confirmation_Level;
            }
            set
            {
                this.userCheck_Confirmation_Level = value;
            }
        }
        [Normalised]
        [DisplayName("UserCheck Interaction Name")]
            [ImageName("User")]
        public string UserCheck_Interaction_name
        {
            get
            {
                return this.userCheck_Interaction_name;
            }
            set
            {
                this.userCheck_Interaction_name = value;
            }
        }
        /// <summary>
        /// Product here is Normalised without Basic, like the application control schema and unlike
        /// the other three schemas.
        /// </summary>
        [Normalised]
        [Description("Name of the product.")]
            [ImageName("Application")]
        public string Product
        {
            get
            {
                return this.product;
            }
            set
            {
                this.product = value;
            }
        }
        #endregion
    }
}
