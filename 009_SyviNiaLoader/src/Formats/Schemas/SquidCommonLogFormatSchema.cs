using System;
using SyviNia.Common;
using SyviNia.Controls;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Schema for Squid Common Log Format
    /// </summary>
    [Serializable]
    [DisplayName("Squid Common Log Format")]
    public class SquidCommonLogFormatSchema : NCSACommonLogFormatSchema, ICloneable
    {
        /// <summary>
        /// Empty default constructor.
        /// </summary>
        public SquidCommonLogFormatSchema()
        {

        }

        /// <summary>
        /// Creates an instance of this type and lets the base Clone(target) copy the inherited
        /// fields into it, so the copy keeps the Squid type rather than the base type.
        /// </summary>
        override public object Clone()
        {
            SquidCommonLogFormatSchema clone = new SquidCommonLogFormatSchema();
            Clone(clone);
            return clone;
        }

    }
}
