/*
 * Adds no fields to the combined web schema. It gives the same field set its own type, display
 * name and a repeated fallback summary.
 */
using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable, DisplayNameAttribute("Sophos UTM - Basic Web Hit"), FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[Source.ToString]" }, typeof(string), "User")]
    public class AstaroSecurityWebHitSchema : AstaroSecurityCombinedWebSchema
    {
        public AstaroSecurityWebHitSchema() : base()
        {
        }
    }
}
