/*
 * Record for the gateway's forbidden-category web log. It extends AstaroSecurityCombinedWebSchema
 * with a numeric category, its name and a reason, stored without checks.
 */
using SyviNia.Library;
using SyviNia.Common;




namespace SyviNia.Loader.Formats.Schemas
{
    [DisplayName("Astaro Security Gateway - Forbidden Category")]
    public class AstaroSecurityForbiddenSchema : AstaroSecurityCombinedWebSchema, IAstaroSecuritySchema
    {

        long category;
        string categoryname;
        string reason;

        #region Properties

        /// <summary>
        /// The numeric code is marked Message; its readable name lives separately in Categoryname,
        /// the only Profilable member.
        /// </summary>
        [Message]
        public long Category
        {
            get { return category; }
            set { category = value; }
        }


        [Normalised, Basic, Profilable]
        public string Categoryname
        {
            get { return categoryname; }
            set {
                categoryname = value;
            }

        }

        [Normalised, Basic]
        public string Reason
        {
            get { return reason; }
            set { reason = value; }
        }
        #endregion
    }

    
}
