using System;
using System.Xml.Serialization;

using SyviNia.Common;
using SyviNia.Controls;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Schema definition for a iBoss IPS log line.
    /// </summary>
    [Serializable()]
    [DisplayName("iBoss - IPS")]
    [FallbackSummary("User", "Combination of User and Source IP",
        new string[] { "[User]", "[SourceIPPort.Address.ToString]" },
        typeof(string), "User")]
    public class iBossIPSSchema : NetworkSchema
    {
        /// <summary>
        /// Base constructor.
        /// </summary>
        public iBossIPSSchema() : base()
        {
        }

        /// <summary>
        /// Clones the schema, including all settings.
        /// </summary>
        /// <returns>A clone of this schema.</returns>
        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #region data

        /// <summary>
        /// The iBoss log type.
        /// </summary>
        private string logType = "";
        /// <summary>
        /// The user.
        /// </summary>
        private string user = "";
        /// <summary>
        /// The iBoss action taken.
        /// </summary>
        private string action = "";
        /// <summary>
        /// Which port direction.
        /// </summary>
        private string dir = "";
        /// <summary>
        /// The protocol.
        /// </summary>
        private string protocol = "";
        /// <summary>
        /// The machine name.
        /// </summary>
        private string pcName = "";
        /// <summary>
        /// The report group.
        /// </summary>
        private long reportGroup = 0;
        /// <summary>
        /// The filter group.
        /// </summary>
        private long filterGroup = 0;
        /// <summary>
        /// The signature id.
        /// </summary>
        private long sigID = 0;
        /// <summary>
        /// The signature name.
        /// </summary>
        private string signName = "";
        /// <summary>
        /// The signature category.
        /// </summary>
        private string[] signCat = new string[] { "" };
        /// <summary>
        /// The swg hostname.
        /// </summary>
        private string swgHost = "";
        /// <summary>
        /// The generator id.
        /// </summary>
        private long genID = 0;
        /// <summary>
        /// Log file unique identifier.
        /// </summary>
        private long id = 0;

        /// <summary>
        /// String to indicate log type (usually IPS_LOG_ENTRY)
        /// </summary>
        [NormalisedAttribute()]
        [DisplayName("Log Type")]
        [ImageName("Event")]
        [DescriptionAttribute("The type of log line usually IPS_LOG_ENTRY.")]
        public string LogType
        {
            get
            {
                // No validation or trimming is done here, so null or empty can reach readers of
                // LogType. The default is an empty string, not null.
                return logType;
            }
            set
            {
                // Stored exactly as given, so any check against a particular log type string
                // relies on the parser supplying that exact text.
                logType = value;
            }
        }
        
        /// <summary>
        /// Numeric log number in the logs.
        /// </summary>
        [MessageAttribute()]
        [DisplayName("IPS Log ID")]
        [ImageName("Id")]
        [DescriptionAttribute("Identifier of url log location.")]
        public long Id
        {
            get
            {
                return id;
            }
            set
            {
                // Kept as a long, so identifiers beyond the int range are stored without
                // truncation. Zero is the default when the line carries no identifier.
                id = value;
            }
        }

        /// <summary>
        /// The users name.
        /// </summary>
        [BasicAttribute()]
        [NormalisedAttribute()]
        [DisplayName("Username")]
        [ImageName("User")]
        [DescriptionAttribute("The users name")]
        public string User
        {
            get
            {
                // The class-level FallbackSummary names this property as "[User]", so renaming it
                // would break that summary path.
                return user;
            }
            set
            {
                // An empty user is kept as empty; this setter does no substitution, so no other
                // field fills in for it here.
                user = value;
            }
        }
        
        /// <summary>
        /// Action taken by iBoss.
        /// </summary>
        [BasicAttribute()]
        [NormalisedAttribute()]
        [DisplayName("Action")]
        [ImageName("Action")]
        [DescriptionAttribute("The action taken")]
        public string Action
        {
            get
            {
                return action;
            }
            set
            {
                action = value;
            }
        }

        /// <summary>
        /// String to indicate direction of message in stream. It will be in or out.
        /// </summary>
        [NormalisedAttribute()]
        [DisplayName("Direction")]
        [ImageName("Direction")]
        public string Dir
        {
            get
            {
                return dir;
            }
            set
            {
                // Stored as written, with no check that the value is "in" or "out".
                dir = value;
            }
        }

        /// <summary>
        /// Log data of protocol services.
        /// </summary>
        [BasicAttribute()]
        [NormalisedAttribute()]
        [ImageName("Protocol")]
        [DescriptionAttribute("The protocol service used by the device that generated the hit")]
        public string Protocol
        {
            get
            {
                return protocol;
            }
            set
            {
                protocol = value;
            }
        }

        /// <summary>
        /// Machine name of client.
        /// </summary>
        [NormalisedAttribute()]
        [DisplayName("Machine Name")]
        [ImageName("Computer")]
        [DescriptionAttribute("The name of the computer involved.")]
        public string PcName
        {
            get
            {
                return pcName;
            }
            set
            {
                pcName = value;
            }
        }

        /// <summary>
        /// Log data of report group
        /// </summary>
        [DisplayName("Report Group")]
        public long ReportGroup
        {
            get
            {
                // Zero is the default and cannot be told apart from a logged group of zero.
                return reportGroup;
            }
            set
            {
                reportGroup = value;
            }
        }

        /// <summary>
        /// Log data of the filter group
        /// </summary>
        [DisplayName("Filter Group")]
        public long FilterGroup
        {
            get
            {
                return filterGroup;
            }
            set
            {
                // Zero is the default and cannot be told apart from a logged group of zero.
                filterGroup = value;
            }
        }

        /// <summary>
        /// Log data of the signature id.
        /// </summary>
        [MessageAttribute()]
        [DisplayName("Signature ID")]
        [ImageName("Id")]
        public long SigID
        {
            get
            {
                return sigID;
            }
            set
            {
                // Zero means no signature id was set.
                sigID = value;
            }
        }

        /// <summary>
        /// String to indicate signature name.
        /// </summary>
        [NormalisedAttribute()]
        [DisplayName("Signature Name")]
        [ImageName("Message")]
        public string SignName
        {
            get
            {
                return signName;
            }
            set
            {
                signName = value;
            }
        }
        
        /// <summary>
        /// Signature category of log.
        /// </summary>
        [BasicAttribute()]
        [NormalisedAttribute()]
        [DisplayName("Signature Category")]
        [ImageName("Category")]
        public string[] SignCat
        {
            get
            {
                // This returns the stored array itself rather than a copy, so changes a caller
                // makes to its elements change this record. The default is one empty element, not
                // an empty array, so Length is 1 when nothing was parsed.
                return signCat;
            }
            set
            {
                // The array reference is kept as passed, and null is accepted. Callers that later
                // fill the array they passed in also change this record.
                signCat = value;
            }
        }

        /// <summary>
        /// Host name of SWG.
        /// </summary>
        [NormalisedAttribute()]
        [DisplayName("SWG Hostname")]
        public string SwgHost
        {
            get
            {
                return swgHost;
            }
            set
            {
                swgHost = value;
            }
        }
        
        /// <summary>
        /// Log data of the generator id.
        /// </summary>
        [MessageAttribute()]
        [DisplayName("Generator ID")]
        [ImageName("Id")]
        public long GenID
        {
            get
            {
                // Zero is the default and cannot be told apart from a logged generator id of zero.
                return genID;
            }
            set
            {
                genID = value;
            }
        }

        #endregion
    }
}
