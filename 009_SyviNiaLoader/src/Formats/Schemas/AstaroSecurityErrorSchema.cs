/*
 * Extends the combined web schema with three text fields for error records: a reason, server side
 * error details and client side error details. Each of the three starts as an empty string.
 */
using System;
using System.Linq;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable, DisplayNameAttribute("Sophos UTM - Error"), FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[Source.ToString]" }, typeof(string), "User")]
    public class AstaroSecurityErrorSchema : AstaroSecurityCombinedWebSchema
    {
        private string reason = "";
        private string server_error = "";
        private string client_error = "";

        // A new error record starts with all the inherited defaults, such as ID 0 and a
        // one-element Rule array, plus empty Reason, Server_error and Client_error.
        public AstaroSecurityErrorSchema() : base()
        {
        }

        [Basic, Normalised]
        [ImageName("Message"), Description("The reason for the applied action")]
        public String Reason
        {
            get { return reason; }
            set { reason = value; }
        }

        [Basic, Normalised]
        [ImageName("Error"), Description("Error information from the server side")]
        public String Server_error
        {
            get { return server_error; }
            set { server_error = value; }
        }

        [Basic, Normalised]
        [ImageName("Error"), Description("Error information from the client side")]
        public String Client_error
        {
            get { return client_error; }
            set { client_error = value; }
        }
    }
}
