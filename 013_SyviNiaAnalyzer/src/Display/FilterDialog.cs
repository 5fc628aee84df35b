/*
 * Base class for the filter dialogs. It localizes the form, gets a localizer keyed by the runtime
 * class name, and holds the Schema and AllowedMembers that subclasses pass to
 * Member.GetSortedMembers.
 */
using System;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Library;
using System.Windows.Forms;
using SyviNia.Charts;

namespace SyviNia.Analyzer.Display
{
    public class FilterDialog : OkCancelDialog
    {
        protected Localizer be;
        public Type Schema;
        public string[] AllowedMembers;

        public FilterDialog()
        {
            InitializeComponent();
            Analyzer.Localize(this);
            // GetType() returns the runtime type, so a FilterDatesDialog gets the localizer named
            // "FilterDatesDialog".
            be = Analyzer.GetLocalizer(GetType().Name);
        }
        private void InitializeComponent()
        {
        }

        /// <summary>
        /// The default returns null and discards any value, so subclasses override it to hold their
        /// own criterion type.
        /// </summary>
        public virtual Criterion Criterion
        {
            get
            {
                return null;
            }
            set
            {
            }
        }
    }
}
