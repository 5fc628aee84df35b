/*
 * Declares the MDaemon record types, and every class here implements IMDaemonSchema. Three roots,
 * for system messages, instant messages and e-mail headers, each supply two members. Clone builds
 * a fresh instance of that root type and passes it to an inherited Clone overload, and a virtual
 * Default blanks the root's own fields. Seven e-mail variants derive from MDaemonBasicSchema and
 * override Default to call base.Default first and then reset the fields they add. So one Default
 * call on such a leaf resets the header fields, then the basic fields, then its own, in that
 * order. The rest of each class is attribute-tagged get/set properties.
 */
using System;
using System.Data;
using System.Net;
using System.IO;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Summary description for Schema.
    /// </summary>
    [Serializable, DisplayName("MDaemon System")]
    public class MDaemonSystemSchema : MessageSchema, IMDaemonSchema
	{
		/// <summary>
		/// Creates the copy as an MDaemonSystemSchema and lets the inherited Clone(clone) overload
		/// fill it, so callers get this concrete type back, typed as object.
		/// </summary>
		public override object Clone()
		{
			MDaemonSystemSchema clone = new MDaemonSystemSchema();
			Clone(clone);
			return clone;
		}

		/// <summary>
		/// Virtual so subclasses can extend the reset; here only the two inherited members, time
		/// and message text, are blanked.
		/// </summary>
		public virtual void Default()
		{
			DateTime = DateTime.MinValue;
			Message = "";
		}
	}

    /// <summary>
    /// Summary description for Schema.
    /// </summary>
    [Serializable, DisplayName("MDaemon Instant Message")]
    public class MDaemonInstantMsgSchema : InstantMessageSchema, IMDaemonSchema
    {
        #region Private Variables
        /// <summary>
        /// Subject starts empty and is the only field this instant-message record adds to
        /// InstantMessageSchema.
        /// </summary>
        private string subject = "";
        #endregion

        #region Public Properties
        [Basic, Normalised, Subject, ImageName("Subject")]
        public string Subject
        {
            get { return subject; }
            set { subject = value; }
        }
        #endregion

        public override object Clone()
        {
            MDaemonInstantMsgSchema clone = new MDaemonInstantMsgSchema();
            Clone(clone);
            return clone;
        }

        /// <summary>
        /// Clears the time, both parties and the message text through the inherited properties;
        /// Subject is not part of this reset and keeps its current value.
        /// </summary>
        public virtual void Default()
        {
            DateTime = DateTime.MinValue;
            Recipient = "";
            Sender = "";
            Message = "";
        }
    }

    /// <summary>
    /// Summary description for Schema.
    /// </summary>
    [Serializable, DisplayName("MDaemon Base Schema")]
    public class MDaemonHeaderSchema : EmailSchema, IMDaemonSchema
    {
        /// <summary>
        /// Follows the same pattern as the other roots: the new instance is created here so the
        /// copy has this concrete type, and the inherited overload fills it.
        /// </summary>
        public override object Clone()
        {
            MDaemonHeaderSchema clone = new MDaemonHeaderSchema();
            Clone(clone);
            return clone;
        }

        /// <summary>
        /// Root of the Default chain for the e-mail types: subclasses call base.Default first, so
        /// these four header fields are reset before any subclass field.
        /// </summary>
        public virtual void Default()
        {
            DateTime = DateTime.MinValue;
            Sender = "";
            Recipient = "";
            Subject = "";
        }
    }

    /// <summary>
    /// Summary description for Schema.
    /// </summary>
    [Serializable, DisplayName("MDaemon")]
    public class MDaemon2Schema : MDaemonHeaderSchema, IMDaemonSchema
    {
        #region Private Variables
        /// <summary>
        /// Same three fields as MDaemonSchema in the other file, but the class derives from
        /// MDaemonHeaderSchema; it adds no Default override, so Default resets only the inherited
        /// header fields.
        /// </summary>
        private string localMessageID = "";
        private string messageID = "";
        private TimeSpan duration = TimeSpan.Zero;
        #endregion

        #region Public Properties
        [Message, DisplayName("Local Message ID"), ImageName("Id")]
        public string LocalMessageID
        {
            get { return localMessageID; }
            set { localMessageID = value; }
        }

        [Message, DisplayName("Message ID"), ImageName("Id")]
        public string MessageID
        {
            get { return messageID; }
            set { messageID = value; }
        }

        [DisplayName("Duration"), ImageName("Hour")]
        public TimeSpan Duration
        {
            get { return duration; }
            set { duration = value; }
        }
        #endregion
    }

    /// <summary>
    /// Summary description for Schema.
    /// </summary>
    [Serializable, DisplayName("MDaemon (with Size)"),
    FallbackSummary("User", "Combination of Sender and Source IP",
        new string[]{"[Sender]", "[SourceIP.ToString]"}, typeof(string), "User")]
    public class MDaemonSize2Schema : MDaemonHeaderSchema, IMDaemonSchema
    {
        #region Private Variables
        // Same three properties and class-level FallbackSummary as MDaemonSizeSchema, but derived
        // from MDaemonHeaderSchema; with no Default override, Default resets only the header
        // fields.
        private long size;
        private string sourceName = "";
        private IPAddress sourceIP = SyviNia.Library.IPHelper.Blank;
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
    /// <summary>
    /// Summary description for Schema.
    /// </summary>
    [Serializable, DisplayName("MDaemon Basic")]
    public class MDaemonBasicSchema : MDaemonHeaderSchema, IMDaemonSchema
    {
        #region Private Variables
        /// <summary>
        /// msgID has no initializer, so MsgID returns null until it is set or Default runs, while
        /// msgFile and size start at "" and 0.
        /// </summary>
        private string msgFile = "";
        private long size;
        private string msgID;
        #endregion

        #region Public Properties
        [Basic, Normalised, DisplayName("Message File"), ImageName("File")]
        public string MsgFile
        {
            get { return msgFile; }
            set { msgFile = value; }
        }

        [Basic, ByteSize, Summable]
        public long Size
        {
            get { return size; }
            set { size = value; }
        }

        [Message, DisplayName("Message ID"), ImageName("Id")]
        public string MsgID
        {
            get { return msgID; }
            set { msgID = value; }
        }
        #endregion

        /// <summary>
        /// Calls MDaemonHeaderSchema.Default first, then blanks the three fields added here; every
        /// class deriving from this one builds its own reset on this call.
        /// </summary>
        public override void Default()
        {
            base.Default();

            msgFile = "";
            msgID = "";
            size = 0;
        }
    }

    /// <summary>
    /// Summary description for Schema.
    /// </summary>
    [Serializable, DisplayName("MDaemon Non Raw")]
    public class MDaemonNonSchema : MDaemonBasicSchema, IMDaemonSchema
    {
        /// <summary>
        /// Adds nothing to the reset: it only forwards to MDaemonBasicSchema.Default, so the header
        /// and basic fields are reset and nothing more.
        /// </summary>
        public override void Default()
        {
            base.Default();
        }
    }

    /// <summary>
    /// Summary description for Schema.
    /// </summary>
    [Serializable, DisplayName("MDaemon Raw")]
    public class MDaemonRawSchema : MDaemonBasicSchema, IMDaemonSchema
    {
        #region Private Variables
        private string rawFile = "";
        private string attachment = "";
        #endregion

        #region Public Properties
        [Basic, Normalised, DisplayName("Raw File"), ImageName("File")]
        public string RawFile
        {
            get { return rawFile; }
            set { rawFile = value; }
        }

        [Basic, Normalised, ImageName("File")]
        public string Attachment
        {
            get { return attachment; }
            set { attachment = value; }
        }
        #endregion

        /// <summary>
        /// Runs the header and basic resets through base.Default, then empties both file fields;
        /// RawFile goes through its property and attachment through the field, which has the same
        /// effect because the setter only stores the value.
        /// </summary>
        public override void Default()
        {
            base.Default();

            RawFile = "";
            attachment = "";
        }
    }

    /// <summary>
    /// Summary description for Schema.
    /// </summary>
    [Serializable, DisplayName("MDaemon SPAM Blocker"),
    FallbackSummary("User", "Combination of Sender and Source",
        new string[]{"[Sender]", "[Source.ToString]"}, typeof(string), "User")]
    public class MDaemonSPAMBlockerSchema : MDaemonBasicSchema, IMDaemonSchema
    {
        #region Private Variables
        // Source starts as IPHelper.Blank, but after Default it holds IPAddress.Any instead, so a
        // reset record and a freshly built one need not carry the same address.
        private IPAddress source = SyviNia.Library.IPHelper.Blank;
        #endregion

        #region Public Properties
        [Basic, DisplayName("Source"), ImageName("Computer")]
        public IPAddress Source
        {
            get { return source; }
            set { source = value; }
        }
        #endregion

        // Resets header and basic fields through the base chain before setting the source address.
        public override void Default()
        {
            base.Default();

            source = IPAddress.Any;
        }
    }

    /// <summary>
    /// Summary description for Schema.
    /// </summary>
    [Serializable, DisplayName("MDaemon SPAM")]
    public class MDaemonSPAMSchema : MDaemonBasicSchema, IMDaemonSchema
    {
        #region Private Variables
        private string returnPath = "";
        /// <summary>
        /// totalPoints has no initializer and starts at 0 like any float field.
        /// </summary>
        private float totalPoints;
        #endregion

        #region Public Properties
        [Basic, Normalised, DisplayName("Return Path"), ImageName("Folder")]
        public string ReturnPath
        {
            get { return returnPath; }
            set { returnPath = value; }
        }

        [Basic, DisplayName("Total SPAM Points")]
        public float TotalPoints
        {
            get { return totalPoints; }
            set { totalPoints = value; }
        }
        #endregion

        /// <summary>
        /// Resets in order header, basic, then the two spam fields, leaving a record with zero
        /// points and an empty return path.
        /// </summary>
        public override void Default()
        {
            base.Default();

            totalPoints = 0.0f;
            returnPath = "";
        }
    }

    /// <summary>
    /// Summary description for Schema.
    /// </summary>
    [Serializable, DisplayName("MDaemon Content Filter")]
    public class MDaemonContentSchema : MDaemonBasicSchema, IMDaemonSchema
    {
        #region Private Variables
        private string returnPath = "";
        /// <summary>
        /// rules starts as a one-element array holding an empty string, not an empty array, so
        /// Rules.Length is 1 on a new record.
        /// </summary>
        private string[] rules = new string[]{""};
        private int matched;
        #endregion

        #region Public Properties
        [Basic, Normalised, DisplayName("Return Path"), ImageName("Folder")]
        public string ReturnPath
        {
            get { return returnPath; }
            set { returnPath = value; }
        }

        [Basic, Normalised, ImageName("Rule")]
        public string[] Rules
        {
            get { return rules; }
            set { rules = value; }
        }

        [Basic, DisplayName("Matched Filters"), ImageName("Flag")]
        public int Matched
        {
            get { return matched; }
            set { matched = value; }
        }
        #endregion

        /// <summary>
        /// Resets header and basic fields through base.Default, then matched and returnPath; Rules
        /// is not part of this reset and keeps its current array.
        /// </summary>
        public override void Default()
        {
            base.Default();

            matched = 0;
            returnPath = "";
        }
    }

    /// <summary>
    /// Summary description for Schema.
    /// </summary>
    [Serializable, DisplayName("MDaemon Security - Virus")]
    public class MDaemonSecVirSchema : MDaemonBasicSchema, IMDaemonSchema
    {
        #region Private Variables
        /// <summary>
        /// All five counters below are long and Summable; TotalErrors is backed by the field
        /// errors, the others by fields with matching names.
        /// </summary>
        private string returnPath = "";
        private long totalInfect;
        private long totalDisinfect;
        private long errors;
        private long removed;
        private long scanned;
        #endregion

        #region Public Properties
        [Basic, Normalised, DisplayName("Return Path"), ImageName("Folder")]
        public string ReturnPath
        {
            get { return returnPath; }
            set { returnPath = value; }
        }

        [Basic, Summable, DisplayName("Total Infection"), ImageName("IDP"),
        Description("The Total number of infected attachments.")]
        public long TotalInfect
        {
            get { return totalInfect; }
            set { totalInfect = value; }
        }

        [Basic, Summable, DisplayName("Total Disinfected"), ImageName("IDP"),
        Description("The Total number of disinfected attachments.")]
        public long TotalDisinfect
        {
            get { return totalDisinfect; }
            set { totalDisinfect = value; }
        }

        [Basic, Summable, DisplayName("Total Errors"), ImageName("Error"),
        Description("The Total number of errors while scanning.")]
        public long TotalErrors
        {
            get { return errors; }
            set { errors = value; }
        }

        [Basic, Summable, DisplayName("Total Removed"), ImageName("IDP"),
        Description("The Total number of removed attachments.")]
        public long TotalRemoved
        {
            get { return removed; }
            set { removed = value; }
        }

        [Basic, Summable, DisplayName("Total Scanned"), ImageName("IDP"),
        Description("The Total number of attachments that were scanned.")]
        public long TotalScanned
        {
            get { return scanned; }
            set { scanned = value; }
        }
        #endregion

        /// <summary>
        /// After the base reset, all five counters go to 0 and the return path to empty.
        /// </summary>
        public override void Default()
        {
            base.Default();

            scanned = 0;
            removed = 0;
            errors = 0;
            totalDisinfect = 0;
            totalInfect = 0;
            returnPath = "";
        }
    }

    /// <summary>
    /// Summary description for Schema.
    /// </summary>
    [Serializable, DisplayName("MDaemon Session"),
    FallbackSummary("User", "Combination of Sender and Source",
        new string[]{"[Sender]", "[SourceIPPort.ToString]"}, typeof(string), "User")]
    public class MDaemonSessionSchema : MDaemonBasicSchema, IMDaemonSchema
    { 
        #region Private Variables
        // Unlike its siblings, this class keeps no size field of its own: the incoming byte count
        // lives in the inherited Size.
        private long thread;
        private long sessionID;
        private long child;
        private string mailType = "";
        // Both endpoints start on IPHelper.Blank with port 0; Default later replaces each with a
        // new endpoint on IPAddress.Any, port 0.
        private IPEndPoint sourceIPPort = new IPEndPoint(SyviNia.Library.IPHelper.Blank, 0);
        private IPEndPoint dstIPPort = new IPEndPoint(SyviNia.Library.IPHelper.Blank, 0);
        private string host = "";
        private bool success;
        private long totalMsgs;
        private long outgoingSize;
        #endregion

        // base.Default resets the header and basic fields, including the inherited Size behind
        // IncomingSize. The session fields are then cleared, and both endpoints get new IPEndPoint
        // objects instead of the old ones being changed.
        public override void Default()
        {
            base.Default();
            
            thread = 0;
            sessionID = 0;
            child = 0;
            mailType = "";
            host = "";
            success = false;
            totalMsgs = 0;
            outgoingSize = 0;
            sourceIPPort = new IPEndPoint(IPAddress.Any, 0);
            dstIPPort = new IPEndPoint(IPAddress.Any, 0);
        }

        #region Public Properties
        [Message, ImageName("Version"), Description("The thread number associated with the hit.")]
        public long Thread
        {
            get { return thread; }
            set { thread = value; }
        }

        [Message, ImageName("Id"), Description("")]
        public long SessionID
        {
            get { return sessionID; }
            set { sessionID = value; }
        }

        [Message, ImageName("Version"), Description("")]
        public long Child
        {
            get { return child; }
            set { child = value; }
        }

        [Normalised, DisplayName("Mail Type"), ImageName("Event"), Description("")]
        public string MailType
        {
            get { return mailType; }
            set { mailType = value; }
        }

        [Basic, DisplayName("Source"), ImageName("Computer"),
        Description("The source IP and Port.")]
        public IPEndPoint SourceIPPort
        {
            get { return sourceIPPort; }
            set { sourceIPPort = value; }
        }

        [Basic, DisplayName("Destination"), ImageName("Computer"),
        Description("The destination IP and Port.")]
        public IPEndPoint DestinationIPPort
        {
            get { return dstIPPort; }
            set { dstIPPort = value; }
        }

        [Basic, Normalised, ImageName("Computer")]
        public string Host
        {
            get { return host; }
            set { host = value; }
        }

        [Basic, ImageName("Success"), Description("Successful or not")]
        public bool Successful
        {
            get { return success; }
            set { success = value; }
        }

        [Summable, Basic, Description("Total number of messages sent and recieved.")]
        public long TotalMsgs
        {
            get { return totalMsgs; }
            set { totalMsgs = value; }
        }

        // IncomingSize has no field of its own: it reads and writes the inherited Size, so setting
        // IncomingSize to 2048 makes Size 2048 as well, and both are marked Summable.
        [Summable, Basic, ByteSize]
        public long IncomingSize
        {
            get { return Size; }
            set { Size = value; }
        }

        [Summable, Basic, ByteSize]
        public long OutgoingSize
        {
            get { return outgoingSize; }
            set { outgoingSize = value; }
        }
        #endregion
    }
}
