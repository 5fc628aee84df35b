/*
 * Describes records of a Squid-style log format that adds a character set and a boundary string to
 * the fields inherited from SquidNativeFormatSchema. Both are exposed as attributed properties.
 * Clone copies the inherited state through the base helper, then copies these two fields.
 */
using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable]
    [DisplayName("LogiSense CacheXpress Log Format")]
    public class CacheXpressSquidLogFormatSchema : SquidNativeFormatSchema, ICloneable
    {
        /// <summary>
        /// Both strings start as empty text rather than null, so a record without them still
        /// returns "" from its property.
        /// </summary>
        private String charset = "";
        private String boundary = "";

        public CacheXpressSquidLogFormatSchema()
        {
        }

        public override object Clone()
        {
            CacheXpressSquidLogFormatSchema sc = new CacheXpressSquidLogFormatSchema();
            // Copies inherited values into sc first. charset and boundary are then assigned
            // directly; strings are immutable, so sharing the reference is enough.
            Clone(sc);
            sc.charset = charset;
            sc.boundary = boundary;

            return sc;
        }

        [Normalised]
        [DisplayName("Character Set")]
        [ImageName("MIMEObject")]
        [Description("The character set that was used.")]
        public String Charset
        {
            get { return charset; }
            set { charset = value; }
        }

        [Normalised]
        [DisplayName("Boundary")]
        [ImageName("MIMEObject")]
        [Description("The boundary string")]
        public String Boundary
        {
            get { return boundary; }
            set { boundary = value; }            
        }
    }
}
