/*
 * Holds one DansGuardian log entry as a WebSchema subclass, adding a client IP address, a
 * free-text message and an HTTP method. Clone creates a new instance, copies inherited values
 * through the base class, then copies these three fields. The properties read or write their
 * fields directly.
 */
using System;
using SyviNia.Library;
using SyviNia.Common;
using System.Net;

namespace SyviNia.Loader.Formats.Schemas
{
	[DisplayName("DansGuardian")]
    [FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[SourceIP.ToString]" }, typeof(string), "User")]
    [Serializable()]
    public class DansGuardianSchema : WebSchema, ICloneable
    {
        private IPAddress sourceIP = IPHelper.Blank;
        private string message = "";
        private string method = "";

        public DansGuardianSchema()
        {
        }

        #region ICloneable Members

        public override object Clone()
        {
            DansGuardianSchema dgSchema = new DansGuardianSchema();

            // This resolves to the inherited one-argument Clone overload, which copies base-class
            // state into dgSchema before the three fields below.
            Clone(dgSchema);
            // The IPAddress reference is shared with the original, not duplicated.
            dgSchema.sourceIP = sourceIP;
            dgSchema.message = message;
            dgSchema.method = method;

            return dgSchema;
        }

        #endregion

        [Basic()]
        [DisplayName("Source")]
        [ImageName("Computer")]
        [Description("This is the IP address of the client (remote host) which made the request to the server.")]
        public IPAddress SourceIP
        {
            get { return this.sourceIP; }
            set { this.sourceIP = value; }
        }

        [Normalised()]
        [ImageName("Message")]
        [Description("Extra Information.")]
        public string Message
        {
            get { return this.message; }
            set { this.message = value; }
        }

        [Basic()]
        [Normalised()]
        [DisplayName("HTTP Method")]
        [ImageName("HTTPMethod")]
        [Description("The method used by the client.")]
        public string Method
        {
            get { return this.method; }
            set { this.method = value; }
        }
    }
}
