using System;
using System.IO;
using System.Xml.Serialization;
using System.ComponentModel;
using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Object to store an entry in the Combined Log File Format. See http://httpd.apache.org/ (Custom Log Formats)
    /// for more details of the specification on the default formatting.
    /// 
    /// This log format does not differ from the CommonLogFormatSchema; the class is kept under its own name.
    /// </summary>
    [Serializable, System.Obsolete(), SyviNia.Common.DisplayName("Apache Combined Log")]
    public class CombinedLogFormatSchema : CommonLogFormatSchema, ICloneable
    {
        /// <summary>
        /// Create a new CombinedLogFormatSchema
        /// </summary>
        public CombinedLogFormatSchema() : base()
        {
        }

        /// <summary>
        /// Clone this object into a new one and return the result.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
