namespace SyviNia.Loader.Formats.Schemas {
    using System;

    using SyviNia.Common;

    /// <summary>
    /// Schema for SWGs/ContentProtect logs
    /// </summary>
    [Serializable]
    [DisplayName("CProxy Log Format")]
    public class CProxySchema : WebSchema, ICloneable {
        /// <summary>
        /// Both fields default to empty strings when a line does not supply them.
        /// </summary>
        private string code = "";
        private string type = "";

        public CProxySchema() {
        }

        /// <summary>
        /// Returns a copy of the object
        /// </summary>
        /// <returns></returns>
        public override object Clone() {
            // The base Clone(clon) copies the inherited web fields, then the two fields declared
            // here are copied.
            CProxySchema clon = new CProxySchema();
            this.Clone(clon);
            clon.code = this.code;
            clon.type = this.type;
            return clon;
        }

        /// <summary>
        /// The code associated with the hit data
        /// </summary>
        [Normalised, DisplayName("Code"), ImageName("Id"),
        Description("The code associated with the hit data")]
        public string Code {
            get { return code; }
            set { code = value; }
        }

        /// <summary>
        /// The type of hit data
        /// </summary>
        [Normalised, DisplayName("Type"), ImageName("Event"),
        Description("The type of hit data")]
        public string Type {
            get { return type; }
            set { type = value; }
        }
    }
}
