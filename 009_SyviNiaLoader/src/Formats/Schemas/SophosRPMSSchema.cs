/*
 * Holds one reverse-proxy security log record as plain fields, each exposed through a get/set
 * property that only stores and returns its value, with no parsing or validation. The class
 * extends WebSchema, and its class and property attributes give each value a display name, image
 * name and grouping markers. String fields start empty, Source starts as IPHelper.Blank, numbers
 * start at zero and LogType starts with a fixed label, so an untouched record returns no nulls
 * unless a caller assigns one.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Controls;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable]
    [DisplayName("Sophos UTM - Reverse Proxy Mod Security")]
    [FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[Source.ToString]" }, typeof(string), "User")]
    public class SophosRPMSSchema : WebSchema
    {
        // Default label shared by every new record of this schema; assigning LogType replaces it
        // for that record only.
        private string logType = "Reverse Proxy - ModSecurity";
        private string security = "";
        private string pID = "";
        // Starts as IPHelper.Blank rather than null, so Source can be read and printed before any
        // address has been assigned.
        private IPAddress source = IPHelper.Blank;
        private string evidence = "";
        private string file = "";
        // Line, ID, Accuracy, Maturity and Rev all default to zero, so a zero cannot be told apart
        // from a value that was never set.
        private long line;
        private long iD;
        private string message = "";
        private string data = "";
        private long accuracy;
        private long maturity;
        private string ver = "";
        private long rev;
        // Starts as a one-element array holding an empty string rather than an empty array, so Tag
        // has length one until a caller replaces it.
        private string[] tag = new string[] {""};
        private string unique_id = "";
        private string severity = "";

        /// <summary>
        /// Empty default constructor.
        /// </summary>
        public SophosRPMSSchema()
        {
           
        }

        public override object Clone()
        {
            // Every call throws NotSupportedException, so copies of this schema cannot be made
            // through Clone.
            throw new NotSupportedException();
        }


        

        /// <summary>
        /// Gets or sets the type of log e.g User Activity.
        /// </summary>
        [Ignore]
        [Normalised]
        [DisplayName("Log Type")]
        [ImageName("Event")]
        public string LogType
        {
            // LogType carries both Ignore and Normalised, unlike the other properties, which never
            // combine those two.
            get { return logType; }
            set { logType = value; }
        }

        

        /// <summary>
        /// Gets or sets the content policy activated due to this request being detected.
        /// </summary>
        [Normalised]
        [ImageName("IDP")]
        public string Security
        {
            get { return security; }
            set { security = value; }
        }

        /// <summary>
        /// Gets or sets the process id.
        /// </summary>
        [Basic]
        [Normalised]
        [ImageName("Id")]
        public string PID
        {
            get { return pID; }
            set { pID = value; }
        }

        /// <summary>
        /// Gets or sets the source of the request.
        /// </summary>
        [Basic]
        [ImageName("Computer")]
        public IPAddress Source
        {
            get { return source; }
            set { source = value; }
        }

        /// <summary>
        /// Gets or sets the evidence for the request.
        /// </summary>
        [Basic]
        [Normalised]
        [ImageName("IDP")]
        public string Evidence
        {
            get { return evidence; }
            set { evidence = value; }
        }

        /// <summary>
        /// Gets or sets the file used to match this log entry.
        /// </summary>
        [Basic]
        [Normalised]
        [ImageName("File")]
        [Description("Which file was used to match this log entry.")]
        public string File
        {
            get { return file; }
            set { file = value; }
        }
        /// <summary>
        /// Gets or sets the line the hit came from.
        /// </summary>
        [Message]
        [ImageName("Version")]
        [Description("Identifies the log line the hit came from.")]
        public long Line
        {
            get { return line; }
            set { line = value; }
        }

        /// <summary>
        /// Gets or sets the ID identifying the type of log.
        /// </summary>
        [Message]
        [DisplayName("ID")]
        [ImageName("Id")]
        [Description("Identifies the type of log.")]
        public long ID
        {
            get { return iD; }
            set { iD = value; }
        }

        // Rev has only display and image attributes, with no Basic or Normalised marker.
        [DisplayName("Revision")]
        [ImageName("Version")]
        public long Rev
        {
            get { return rev; }
            set { rev = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("Message")]
        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("Message")]
        [Description("Extra information.")]
        public string Data
        {
            get { return data; }
            set { data = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("Version")]
        public string Version
        {
            // The Version property reads and writes the ver field; the names differ, so search for
            // both when changing it.
            get { return ver; }
            set { ver = value; }
        }

        [Basic]
        [ImageName("Version")]
        public long Maturity
        {
            get { return maturity; }
            set { maturity = value; }
        }

        [Basic]
        [ImageName("Version")]
        public long Accuracy
        {
            get { return accuracy; }
            set { accuracy = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("Message")]
        public string[] Tag
        {
            // Returns the stored array itself, so changing an element through the getter changes
            // this record's tags.
            get { return tag; }
            set { tag = value; }
        }

        [Normalised]
        [DisplayName("Unique ID")]
        [ImageName("Id")]
        public string Unique_id
        {
            // Unique_id is marked Normalised but not Basic.
            get { return unique_id; }
            set { unique_id = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("Severity")]
        public string Severity
        {
            get { return severity; }
            set { severity = value; }
        }
    }
}
