/*
 * Extends EmailSchema with a scenario name, spam status, size and message identifier from a
 * MAILsweeper RML record. Each is a plain accessor over a field with an empty or zero default.
 * MessageID is the only property here marked [Message]; Scenario and SpamStatus are the
 * [Normalised] ones.
 */
using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// A class that defines the format of a MAILsweeper RML
    /// </summary>
    [Serializable]
    [DisplayName("MAILSweeper RML")]
    public class MAILSweeperRMLSchema : EmailSchema
    {
        private String scenario = "";
        private String spamStatus = "";
        /// <summary>
        /// Int64 holds values past the 32-bit limit, for example a 5,000,000,000-byte message.
        /// </summary>
        private Int64 size = 0;
        private String messageID = "";

        /// <summary>
        /// Default Constructor
        /// </summary>
        public MAILSweeperRMLSchema()
        {
        }

        [Normalised]
        [DisplayName("Scenario")]
        [ImageName("Event")]
        public String Scenario
        {
            get { return scenario; }
            set { scenario = value; }
        }        

        [Normalised]
        [DisplayName("Spam Status")]
        [ImageName("Flag")]
        public String SpamStatus
        {
            get { return spamStatus; }
            set { spamStatus = value; }
        }

        [ByteSize]
        [Summable]
        [DisplayName("Size")]
        public Int64 Size
        {
            get { return size; }
            set { size = value; }
        }

        [Message]
        [DisplayName("Message ID")]
        [ImageName("Message")]
        public String MessageID
        {
            get { return messageID; }
            set { messageID = value; }
        }
    }
}
