using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Schema for Squid Native Log Format with N2H2
    /// </summary>
    [Serializable]
    [DisplayName("Squid N2H2 Log Format")]
    public class SquidN2H2LogSchema : SquidNativeFormatSchema, ICloneable
    {
        /// <summary>
        /// Empty default constructor.
        /// </summary>
        public SquidN2H2LogSchema()
        {
        }

        /// <summary>
        /// Inherits the non-working clone, so this type cannot be copied either.
        /// </summary>
        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
