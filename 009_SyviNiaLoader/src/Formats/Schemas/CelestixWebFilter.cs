using System;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Schema for Celestix WebFilter Proxy.
    /// </summary>
    [Serializable]
    [DisplayName("Celestix WebFilter")]
    public class CelestixWebFilter : WebTitanSchema, ICloneable
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public CelestixWebFilter()
        {
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Clones the instance.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // A new instance is made first, and Clone(copy) then fills it through the
            // WebTitanSchema base, so the copy keeps this derived type.
            var copy = new CelestixWebFilter();
            Clone(copy);
            return copy;
        }

        #endregion
    }
}
