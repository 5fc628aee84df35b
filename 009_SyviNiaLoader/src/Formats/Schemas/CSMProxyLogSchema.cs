namespace SyviNia.Loader.Formats.Schemas {
    using System;

    using SyviNia.Common;
    using SyviNia.Library;

    /// <summary>
    /// Schema for CSM Proxy logs
    /// </summary>
    [Serializable]
    [DisplayName("CSM Proxy Log")]
    public class CSMProxyLogSchema : NCSACommonLogFormatSchema, ICloneable {
        /// <summary>
        /// Empty by default, so lines without a cache flag group under an empty value.
        /// </summary>
        private string cached = "";

        public CSMProxyLogSchema() {
        }

        /// <summary>
        /// Returns a copy of the object
        /// </summary>
        /// <returns></returns>
        public override object Clone() {
            // The base Clone(clon) copies the NCSA common log fields, then the cache flag is
            // copied.
            CSMProxyLogSchema clon = new CSMProxyLogSchema();
            this.Clone(clon);
            clon.cached = this.cached;
            return clon;
        }

        /// <summary>
        /// States if the record was a cached hit.
        /// </summary>
        [Basic, Normalised, ImageName("Cached"),
        Description("States if the record was a cached hit.")]
        public string Cached {
            get { return cached; }
            set { cached = value; }
        }
    }
}
