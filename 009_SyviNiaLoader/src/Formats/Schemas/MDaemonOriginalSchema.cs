/*
 * Defines two MDaemon mail log record types, each extending EmailSchema with a few plain get/set
 * properties. Their attributes supply display names, icon names and tags such as Summable or
 * ByteSize. Neither class has logic of its own: an instance is built with the parameterless
 * constructor and then filled through the setters.
 */
using System;
using System.Net;
using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
    [DisplayName("MDaemon original")]
    public class MDaemonSchema : EmailSchema
    {
        #region Fields
        private string localMessageID = "";
        private string messageID = "";
        /// <summary>
        /// Duration starts at TimeSpan.Zero, so a record that is never given a duration reports
        /// zero rather than a missing value.
        /// </summary>
        private TimeSpan duration = TimeSpan.Zero;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public MDaemonSchema()
            : base()
        { }
        #endregion

        #region Public Properties
        [MessageAttribute, DisplayName("Local Message ID")]
        public string LocalMessageID
        {
            get { return localMessageID; }
            set { localMessageID = value; }
        }

        [MessageAttribute, DisplayName("Message ID")]
        public string MessageID
        {
            get { return messageID; }
            set { messageID = value; }
        }

        [DisplayName("Duration")]
        public TimeSpan Duration
        {
            get { return duration; }
            set { duration = value; }
        }
        #endregion
    }

    /// <summary>
    /// The FallbackSummary attribute names a User value built from two members, Sender and
    /// SourceIP.ToString, and gives it the type string.
    /// </summary>
    [DisplayName("MDaemon (with Size) original"),
    FallbackSummary("User", "Combination of Sender and Source IP",
        new string[]{"[Sender]", "[SourceIP.ToString]"}, typeof(string), "User")]
    public class MDaemonSizeSchema : EmailSchema
    {
        #region Fields
        // size has no initializer, so it starts at 0 like any long field.
        private long size;
        private string sourceName = "";
        private IPAddress sourceIP = SyviNia.Library.IPHelper.Blank;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public MDaemonSizeSchema()
            : base()
        { }
        #endregion

        #region Public Properties
        [ByteSize, Summable, DisplayName("Size")]
        public long Size
        {
            get { return size; }
            set { size = value; }
        }

        [Normalised, DisplayName("Source Name"), ImageName("Computer")]
        public string SourceName
        {
            get { return sourceName; }
            set { sourceName = value; }
        }

        [Basic, DisplayName("Source"), ImageName("Computer")]
        public IPAddress SourceIP
        {
            get { return sourceIP; }
            set { sourceIP = value; }
        }
        #endregion
    }
}
