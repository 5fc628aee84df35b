using System;
using System.Xml.Serialization;
using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Schema for the Astaro native log format.
    /// </summary>
    [Serializable, SyviNia.Common.DisplayName("Astaro Native Log Format")]
    public class AstaroNativeSchema : SquidNativeFormatSchema, ICloneable
    {
        /// <summary>
        /// Create a new AstaroNativeSchema object.
        /// </summary>
        public AstaroNativeSchema()
        {
        }
    }
}
