using System;
using System.Xml.Serialization;

using SyviNia.Common;
using SyviNia.Controls;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Schema definition for an iSheriff Access/Report Log from 
    /// Novell BorderManager - W3C Extended Log Schema.
    /// </summary>
    [Serializable()]
    [DisplayName("iSheriff Report/Access Log")]    
    public class iSheriffReportAccessSchema : NovellBorderManagerCommonSchema
	{
		/// <summary>
		/// Base constructor.
		/// </summary>
        public iSheriffReportAccessSchema()
            : base()
		{
		}

        /// <summary>
        /// Clones the schema, including all settings.
        /// </summary>
        /// <returns>A clone of this schema.</returns>
        public override object Clone()
        {
            // Built through the public constructor so the copy starts with this class's defaults
            // before any values are copied in.
            iSheriffReportAccessSchema temp = new iSheriffReportAccessSchema();
            // The base class copies the inherited settings into temp first. The fields of this
            // class are then copied on top.
            base.Clone(temp);
            // Only rule and category are declared here, so any field added to this class must also
            // be copied in this method.
            temp.rule = rule;
            temp.category = category;
            // Strings are immutable, so sharing the same instances with the original does not link
            // the two copies.
            return temp;
        }

        #region data

        /// <summary>
        /// The category the hit matched to.
        /// </summary>
        private string category = "";
        /// <summary>
        /// The rule the hit matched to.
        /// </summary>
        private string rule = "";

        /// <summary>
        /// The category the hit matched to.
        /// </summary>
        [BasicAttribute()]
        [NormalisedAttribute()]
        [ImageName("Category")]
        [DescriptionAttribute("The category the hit matched to.")]
        public string Category
        {
            get
            {
                return category;
            }
            set
            {
                category = value;
            }
        }

        /// <summary>
        /// The rule the hit matched to.
        /// </summary>
        [BasicAttribute()]
        [NormalisedAttribute()]
        [ImageName("Rule")]
        [DescriptionAttribute("The rule the hit matched to.")]
        public string Rule
        {
            get
            {
                return rule;
            }
            set
            {
                rule = value;
            }
        }

        #endregion
    }
}
