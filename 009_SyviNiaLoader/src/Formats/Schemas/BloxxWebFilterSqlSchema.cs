/*
 * Holds one record of the SQL log from the Bloxx web filtering appliance, with one private field
 * behind each public property. Setters store whatever they are given, including null, without
 * checks, and getters return the stored value, so fields can be set in any order and none depends
 * on another. The attributes on each property carry its display name, image name, description and
 * flags such as Basic, Normalised and Summable. The FallbackSummary attribute names "[User]" and
 * "[IPAddress.ToString]" as plain strings, so renaming the IPAddress property here is not caught
 * by the compiler.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Describes the SQL schema for Bloxx Web Filtering Appliance
    /// </summary>
    [Serializable]
    [DisplayName("Bloxx Web Filtering Appliance")]
    [FallbackSummary("User", "Combination of User and Source", new string[] { "[User]", "[IPAddress.ToString]" }, typeof(string), "User")]
    public class BloxxWebFilterSqlSchema : WebSchema
    {

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public BloxxWebFilterSqlSchema ()
        {
        }

        #endregion

        #region WebSchema Members

        /// <summary>
        /// Creates a new default schema.
        /// </summary>
        /// <remarks>Derived schemas should implement this method and return a default schema.</remarks>
        /// <returns></returns>
        public override object Clone ()
        {
            throw new Exception ("The method or operation is not implemented.");
        }

        #endregion

        #region Members

        // The whole group chain sits in one string, and nothing here splits it into parts. It
        // defaults to an empty string.
        string groups = "";
        /// <summary>
        /// Full Group Policy Chain
        /// </summary>
        [Basic,
        Normalised,
        ImageName("Policy"),
        Description("Group policies with which the user is affiliated.")]
        public string Groups
        {
            get { return this.groups; }
            set { this.groups = value; }
        }


        System.Net.IPAddress ipAddress = System.Net.IPAddress.Any;
        /// <summary>
        /// Source IP address
        /// </summary>
        [Basic
        ,DisplayName("Source")
        ,ImageName("Computer")
        ,Description("IP address of the requesting client.")
        ]
        public System.Net.IPAddress IPAddress
        {
            get { return this.ipAddress; }
            set { this.ipAddress = value; }
        }


        // Starts at TimeSpan.Zero. The property is marked Summable, so an unset duration adds
        // nothing to a total of zero-based TimeSpans.
        System.TimeSpan duration = System.TimeSpan.Zero;
        /// <summary>
        /// Duration of HTTP request
        /// </summary>
        [
        Basic
        ,Summable
        ]
        public System.TimeSpan Duration
        {
            get { return this.duration; }
            set { this.duration = value; }
        }


        // Kept as an int rather than a bool, so the setter accepts any number. Unset records read
        // 0.
        int cacheHit = 0;
        /// <summary>
        /// Cache Hit
        /// </summary>
        [
        DisplayName("Cache Hit"),
        ImageName("Cached"),
        Description("Indicates if the hit data was cached or not")]
        public int CacheHit
        {
            get { return this.cacheHit; }
            set { this.cacheHit = value; }
        }




        // An int flag that defaults to 0. Unlike BlockReason, it carries neither Basic nor
        // Normalised.
        int blocked = 0;
        /// <summary>
        /// Blocked
        /// </summary>
        [
        ImageName("Rule"),
        Description("Indicated if the hit was blocked or not")]
        public int Blocked
        {
            get { return this.blocked; }
            set { this.blocked = value; }
        }



        // Free text for the block reason. Nothing ties it to Blocked, so a record can hold a
        // reason while Blocked is still 0.
        string blockReason = "";
        /// <summary>
        /// Block Reason
        /// </summary>
        [
        Basic
        ,Normalised
        ,DisplayName("Block Reason")
        ,ImageName("Rule")
        ,Description("Reason for the site being blocked.")
        ]
        public string BlockReason
        {
            get { return this.blockReason; }
            set { this.blockReason = value; }
        }

        // The numeric category id is set apart from the Category name. Nothing here keeps the two
        // consistent, and an unset id reads 0.
        int blockCategory = 0;
        /// <summary>
        /// Block Category ID
        /// </summary>
        [ 
        DisplayName("Block Category ID"),
        ImageName("Id"),
        Description("The id version of category")
        ]
        public int BlockCategory
        {
            get { return this.blockCategory; }
            set { this.blockCategory = value; }
        }

        // A single string, not an array, so one record here holds exactly one category name.
        string category = "";
        /// <summary>
        /// Block category
        /// </summary>
        [
        Basic,
        Normalised,
        ImageName("Category"),
        Description("Category type of the requested site.")]
        public string Category
        {
            get { return this.category; }
            set { this.category = value; }
        }


        #endregion

    }
}
