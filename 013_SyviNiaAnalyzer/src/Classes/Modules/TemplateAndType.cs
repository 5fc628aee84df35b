/*
 * Holds a Template, its TemplateType and an enabled flag as public fields, set either one by one
 * after the parameterless constructor or all together through the three-argument constructor.
 */
using SyviNia.Common;
using SyviNia.Reports;

namespace SyviNia.Analyzer.Classes.Modules
{
    /// <summary>
    /// Module. Version 3.0
    /// </summary>
    public sealed class TemplateAndType 
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public TemplateAndType()
        {
        }

        /// <summary>
        /// Ctor.
        /// </summary>
        public TemplateAndType(Template template, TemplateType templateType, bool enabled)
        {
            Template = template;
            TemplateType = templateType;
            Enabled = enabled;
        }

        public Template Template;
        public TemplateType TemplateType;
        /// <summary>
        /// The initializer leaves entries made with the parameterless constructor enabled; the
        /// three-argument constructor overwrites it.
        /// </summary>
        public bool Enabled = true;
    }
}
