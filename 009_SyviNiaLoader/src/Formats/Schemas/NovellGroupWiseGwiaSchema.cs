#region Using Directives

using System;

using SyviNia.Common;

#endregion

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// A schema for parsing the log format of Novell GroupWise GWIA (Email and AntiSpam).
    /// </summary>
    [Serializable]
    [DisplayName("GroupWise GWIA")]
    public class NovellGroupWiseGWIASchema : EmailSchema
    {
        #region Constructors 

        /// <summary>
        /// Constructs a default instance of the <see cref="NovellGroupWiseGWIASchema"/> class.
        /// </summary>
        public NovellGroupWiseGWIASchema() { }

        #endregion Constructors 
    }
}
