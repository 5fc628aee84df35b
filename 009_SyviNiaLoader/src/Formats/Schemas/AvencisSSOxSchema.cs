/*
 * Defines the record for one Avencis SSOx log message, built on MessageSchema, as five plain
 * get/set properties over backing fields. Nothing here parses or checks values. The class-level
 * FallbackSummary template refers to User and ClientIP by name inside strings.
 */
using System;
using SyviNia.Common;
using SyviNia.Library;
using System.Net;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable]
    [DisplayName("Avencis SSOx")]
    [FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[ClientIP.ToString]" }, typeof(string), "User")]
    public class AvencisSSOxSchema : MessageSchema
    {
        // Starts at IPHelper.Blank rather than null, so ClientIP can be read before any address is
        // assigned.
        private IPAddress clientIP = IPHelper.Blank;
        // The string fields start at "", so a new instance returns non-null strings.
        private string user = "";
        private string hostName = "";
        private string type = "";
        private string application = "";
        public AvencisSSOxSchema() : base() { }

        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        [Basic]
        [DisplayName("Source")]
        [ImageName("Computer")]
        [Description("IP address of the client machine that caused the event")]
        public IPAddress ClientIP
        {
            get { return this.clientIP; }
            set { this.clientIP = value; }
        }

        // Tagged Basic but not Normalised, unlike Type and Application.
        [Basic]
        [DisplayName("Username")]
        [Description("The username as recorded in the log file")]
        [ImageName("User")]
        public string User
        {
            get { return this.user; }
            set { this.user = value; }
        }

        // Tagged Basic without Normalised, the same as User.
        [Basic]
        [DisplayName("Host Name")]
        [ImageName("Computer")]
        [Description("The name of the computer that caused the event")]
        public string HostName
        {
            get { return this.hostName; }
            set { this.hostName = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("Event")]
        [Description("The error type in a descriptive string about the log")]
        public string Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("Application")]
        [Description("The application used")]
        public string Application
        {
            get { return this.application; }
            set { this.application = value; }
        }
    }
}
