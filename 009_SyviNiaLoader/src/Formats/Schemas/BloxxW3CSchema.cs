using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Describes the W3C schema for Bloxx
    /// </summary>
    [Serializable]
    [DisplayName("Bloxx W3C")]
    [FallbackSummary("User", "Combination of User and Source", new string[] { "[User]", "[ClientIP.ToString]" }, typeof(string), "User")]
    public class BloxxW3CSchema : WebSchema
    {

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public BloxxW3CSchema()
        {
        }

        #endregion

        #region WebSchema Members

        /// <summary>
        /// Creates a new default schema.
        /// </summary>
        /// <remarks>Derived schemas should implement this method and return a default schema.</remarks>
        /// <returns></returns>
        public override object Clone()
        {
            // Always throws, so a copy of this schema cannot be made through Clone.
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region Members

        #region time-taken

        // Shown under the name Duration, and Summable, so totals add the TimeSpan values; it
        // starts at zero so an unset row adds nothing.
        System.TimeSpan timeTaken = System.TimeSpan.Zero;
        /// <summary>
        /// The TimeTaken property gets/sets the time taken 
        /// </summary>
        [Summable, DisplayName("Duration")]
        public System.TimeSpan TimeTaken
        {
            get { return timeTaken; }
            set { timeTaken = value; }
        }


        #endregion


        #region C-cache

        // The cache state is kept as raw text here, whereas the SQL schema stores it as an int.
        string cached = "";
        /// <summary>
        /// Indicates if the hit data was cached or not
        /// </summary>
        [Normalised, DisplayName("Cached"), ImageName("Cached"), Description("Indicates if the hit data was cached or not")]
        public string Cached
        {
            get { return this.cached; }
            set { this.cached = value; }
        }


        #endregion

        #region sc-blocked
        // Kept as text and Normalised, so each distinct value groups separately; its description
        // speaks of a reason rather than a yes or no.
        string blocked = "";
        /// <summary>
        /// Indicated if the site were blocked or not
        /// </summary>
        [
        Basic
        , Normalised
        ,ImageName("Rule")
        ,Description("Reason for the site being blocked.")
        ]
        public string Blocked
        {
            get { return this.blocked; }
            set { this.blocked = value; }
        }


        #endregion

        #region group
        // Holds one string for the whole policy chain, not a list of groups.
        string group = "";
        /// <summary>
        /// Full Group Policy Chain
        /// </summary>
        [Basic,
        Normalised,
        ImageName("Policy"),
        Description("Group policies with which the user is affiliated.")]
        public string Group
        {
            get { return this.group; }
            set { this.group = value; }
        }


        #endregion

        #region category
        // Defaults to an array holding one empty string rather than to an empty array, so a reader
        // always finds at least one element.
        string[] category = new string[] { "" };
        /// <summary>
        /// Category of the site that was logged.
        /// </summary>
        [Basic,
        Normalised,
        ImageName("Category"),
        Description("Category of the site that was logged.")]
        public string[] Category
        {
            get { return this.category; }
            set { this.category = value; }
        }


        #endregion

        #region c-ip
        // The fallback user summary reads this field through ClientIP.ToString, so renaming the
        // property breaks that attribute's path.
        System.Net.IPAddress clientIP = IPHelper.Blank;
        /// <summary>
        /// The IP address of the requesting client
        /// </summary>
        [Basic
        , DisplayName("Source")
        , ImageName("Computer")
        , Description("IP address of the requesting client.")
        ]
        public System.Net.IPAddress ClientIP
        {
            get { return this.clientIP; }
            set { this.clientIP = value; }
        }


        #endregion



        #endregion

    }
}
