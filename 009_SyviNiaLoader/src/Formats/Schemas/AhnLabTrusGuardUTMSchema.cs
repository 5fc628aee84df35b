/*
 * Defines the record for one TrusGuard UTM log entry, built on NetworkSchema, as plain get/set
 * properties over backing fields. Nothing here parses, converts or validates. Callers fill it
 * through the setters and read it through the getters. The class-level FallbackSummary template
 * reaches a member through the text "[SourceIPPort.Address.ToString]". Type is kept only as an
 * obsolete hidden integer, while TypeDescription carries the event type as text.
 */
using System;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// The summary template names members only inside strings. Renaming User or the SourceIPPort
    /// member breaks the template without any compiler error.
    /// </summary>
    [Serializable]
    [DisplayName("TrusGuard UTM")]
    [FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[SourceIPPort.Address.ToString]" }, typeof(string), "User")]
    public class AhnLabTrusGuardUTMSchema : NetworkSchema
    {
        // These four int fields share one declaration and all start at 0. A zero RuleID or VLanID
        // cannot be told apart from an unset one.
        private int type, netInterface, ruleID, vLanID;
        // The string fields all start at "", so getters on a new instance return non-null strings.
        private string severity = "";
        private string action = "";
        private string protocol = "";
        private string user = "";
        private string policy = "";
        private string description = "";
        private string mac = "";
        private string ethProtocol = "";
        private string typeDesc = "";
        // Runs the NetworkSchema constructor after the field initializers above have set the
        // defaults.
        public AhnLabTrusGuardUTMSchema() : base() { }

        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        [Basic]
        [Normalised]
        [ImageName("Severity")]
        [Description("The severity level of the event")]
        public string Severity
        {
            get { return this.severity; }
            set { this.severity = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("Action")]
        [Description("Actions taken by the device.")]
        public string Action
        {
            get { return this.action; }
            set { this.action = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("Protocol")]
        [Description("The protocol service used by the device that generated the hit")]
        public string Protocol
        {
            get { return this.protocol; }
            set { this.protocol = value; }
        }

        [Basic]
        [Normalised]
        [DisplayName("Username")]
        [Description("The username as recorded in the log file")]
        [ImageName("User")]
        public string User
        {
            get { return this.user; }
            set { this.user = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("Policy")]
        [Description("The policy type that generated the hit")]
        public string Policy
        {
            get { return this.policy; }
            set { this.policy = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("Message")]
        [Description("A description of the hit type")]
        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        [Normalised]
        [ImageName("NetworkCard")]
        [Description("The Network interface that was used for communications on the network")]
        public string MAC
        {
            get { return this.mac; }
            set { this.mac = value; }
        }

        // Marked Obsolete, so any C# code that references Type gets a compiler warning. Hidden and
        // Ignore are applied as well. The value is still stored and returned as usual.
        [Obsolete]
        [Hidden]
        [Ignore]
        public int Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        // Stored as an int index rather than a name, unlike MAC, which is text.
        [DisplayName("Network Interfaces")]
        [ImageName("NetworkCard")]
        [Description("The device a computer uses to connect to a computer network")]
        public int NetworkInterface
        {
            get { return this.netInterface; }
            set { this.netInterface = value; }
        }

        [DisplayName("Ethernet Protocol")]
        [ImageName("ProtocolApplication")]
        [Description("The ethernet protocol service used")]
        public string EthernetProtocol
        {
            get { return this.ethProtocol; }
            set { this.ethProtocol = value; }
        }

        [DisplayName("Rule ID")]
        [ImageName("Rule")]
        [Description("The ID of the rule that was triggered")]
        public int RuleID
        {
            get { return this.ruleID; }
            set { this.ruleID = value; }
        }

        // Tagged Ignore like Type, but not Obsolete or Hidden, so code can use it without
        // warnings.
        [Ignore]
        [DisplayName("VLan Tag")]
        [ImageName("Network")]
        [Description("The ID of the computer of the Virtual LAN")]
        public int VLanID
        {
            get { return this.vLanID; }
            set { this.vLanID = value; }
        }

        // The textual form of the event type, tagged Basic and Normalised, whereas the integer
        // Type is tagged Hidden and Ignore.
        [Basic]
        [Normalised]
        [DisplayName("Type Description")]
        [ImageName("Event")]
        [Description("The type in a descriptive string about the hit")]
        public string TypeDescription
        {
            get { return this.typeDesc; }
            set { this.typeDesc = value; }
        }
    }
}
