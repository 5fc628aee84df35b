using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Holds a hit for the Clavister firewall
    /// </summary>
    [Serializable, DisplayNameAttribute("Clavister firewall - Web csv")]
    [FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[Host.ToString]" }, typeof(string), "User")]
    public class ClavisterWebSchema : WebSchema, ICloneable
    {
        #region Private variables
        /// <summary>
        /// The categories matched to the hit by the web filter
        /// </summary>
        private string[] categories = new string[]{""};

        /// <summary>
        /// The source address of the hit
        /// </summary>
        private IPAddress host = IPHelper.Blank;

        /// <summary>
        /// Did the hit match an auditing rule?
        /// </summary>
        private bool audit;

        /// <summary>
        /// Did the hit trigger a rule?
        /// </summary>
        private bool ovride;
        
        /// <summary>
        /// Name of ALG
        /// </summary>
        private string algname = "";
        #endregion Private variables

        #region Constructors
        /// <summary>
        /// Creates an empty object of the Clavister class
        /// </summary>
        public ClavisterWebSchema()
        {
        }
        #endregion Constructors

        #region Public properties

        public override object Clone()
        {

            // Clone(clone) copies the base record's fields first; only the fields declared
            // here are then set.
            ClavisterWebSchema clone = new ClavisterWebSchema();
            Clone(clone);
            clone.Algname = algname;
            clone.Audit = audit;
            // The categories array is shared with the copy, not duplicated, so changing an element
            // in one record changes it in both.
            clone.Categories = categories;
            // Copies the address reference; both records point at the same IPAddress instance.
            clone.Host = host;

            clone.Override = ovride;

            return clone;
        }

        /// <summary>
        /// The categories matched to the hit by the web filter
        /// </summary>
        [Basic, Normalised, ImageName("Category"), DisplayName("Category")]
        public string[] Categories
        {
            // Starts as an array holding one empty string, so readers always find at least one
            // element until a parser replaces it.
            get
            {
                return categories;
            }
            set
            {
                categories = value;
            }
        }

        /// <summary>
        /// The source address of the hit
        /// </summary>
        [Basic, DisplayName("Source"), ImageName("Computer")]
        public IPAddress Host
        {
            // Starts as IPHelper.Blank; the fallback summary combines its text form with User to
            // key per-user totals.
            get
            {
                return host;
            }
            set
            {
                host = value;
            }
        }

        /// <summary>
        /// Did the hit match an auditing rule?
        /// </summary>
        [Basic, ImageName("Flag")]
        public bool Audit
        {
            get
            {
                return audit;
            }
            set
            {
                audit = value;
            }
        }

        /// <summary>
        /// Did the hit trigger a rule?
        /// </summary>
        [Basic, ImageName("Flag")]
        public bool Override
        {
            get
            {
                return ovride;
            }
            set
            {
                ovride = value;
            }
        }
        
        /// <summary>
        /// Name of ALG
        /// </summary>
        [Basic, Normalised, ImageName("Policy")]
        public string Algname
        {
            get
            {
                return algname;
            }
            set
            {
                algname = value;
            }
        }        
        #endregion Public properties
    }
}
