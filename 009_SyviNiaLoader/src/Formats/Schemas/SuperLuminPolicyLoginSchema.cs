/*
 * Describes one policy-login record as settable properties on UserSchema: the client address, the
 * line type, the login status and the assigned profile. Each property reads and writes its own
 * backing field, and the attributes only add display names, icon names and descriptions. The
 * fallback summary combines the base class's User with ClientIP through ToString.
 */
using System;
using System.Net;

using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable]
    [DisplayName("SuperLumin Policy Login")]
    [FallbackSummary("User", "Combination of Username and Source IP", new string[] { "[User]", "[ClientIP.ToString]" })]
    public class SuperLuminPolicyLoginSchema : UserSchema
    {
        // Defaults to IPHelper.Blank instead of being left unassigned. The fallback summary reads
        // this through the ClientIP property by name.
        private IPAddress clientIP = IPHelper.Blank;
        private string type = "";
        private string status = "";
        private string profile = "";

        // Chains explicitly to the UserSchema constructor. Every field here is already set by its
        // initialiser.
        public SuperLuminPolicyLoginSchema()
            : base()
        {
        }

        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        [Basic]
        [DisplayName("Source")]
        [ImageName("Computer")]
        [Description("The IP address of the source.")]
        public IPAddress ClientIP
        {
            get
            {
                return clientIP;
            }
            set
            {
                clientIP = value;
            }
        }

        [Basic]
        [Normalised]
        [ImageName("Action")]
        [Description("The type of log line.")]
        public string Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }

        [Basic]
        [Normalised]
        [ImageName("Success")]
        [Description("Login status")]
        public string Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }

        [Basic]
        [Normalised]
        [ImageName("Profile")]
        [Description("The profile assigned to this log entry.")]
        public string Profile
        {
            get
            {
                return profile;
            }
            set
            {
                profile = value;
            }
        }
    }
}
