/*
 * Describes log records about file access. It is built on MessageSchema rather than the web
 * schema, so it declares its own ID, severity, sys and sub fields instead of inheriting them. It
 * adds the request, the function taken, the file accessed and a line number. Every property is a
 * direct getter and setter over a private field whose default is zero or an empty string.
 */
using System;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable, DisplayNameAttribute("Sophos UTM - File")]
    public class AstaroSecurityFileSchema : MessageSchema
    {
        private long id = 0;
        private long line = 0;
        private string severity = "";
        private string sys = "";
        private string sub = "";
        private string request = "";
        private string function = "";
        private String file = "";

        public AstaroSecurityFileSchema()
        {
        }

        [Message]
        [ImageName("Id"), Description("The ID associated with the hit data")]
        public long ID
        {
            get { return id; }
            set { id = value; }
        }

        [Basic, Normalised]
        [ImageName("Severity"), Description("The severity level of the event")]
        public String Severity
        {
            get { return severity; }
            set { severity = value; }
        }

        [Basic, Normalised]
        [ImageName("Message"), Description("Contains information about what system the data occurred in.")]
        public String Sys
        {
            get { return sys; }
            set { sys = value; }
        }

        [Basic, Normalised]
        [ImageName("Message"), Description("Contains more information about the sys field")]
        public String Sub
        {
            get { return sub; }
            set { sub = value; }
        }

        [Basic, Normalised]
        [ImageName("Event"), Description("The requested command")]
        public String Request
        {
            get { return request; }
            set { request = value; }
        }

        /// <summary>
        /// Function is shown under the label "Action" and uses the Action image, matching how the
        /// web schemas show their own Action property.
        /// </summary>
        [Basic, Normalised, DisplayName("Action")]
        [ImageName("Action"), Description("Actions taken by the device.")]
        public String Function
        {
            get { return function; }
            set { function = value; }
        }

        [Basic, Normalised]
        [ImageName("File"), Description("The file that was accessed")]
        public String File
        {
            get { return file; }
            set { file = value; }
        }

        /// <summary>
        /// Line is a long marked Message, like ID. Its image name is "Version", although its
        /// description calls it the line number in the log.
        /// </summary>
        [Message]
        [ImageName("Version"), Description("The line number in the log")]
        public long Line
        {
            get { return line; }
            set { line = value; }
        }
    }
}
