using System;
using System.Net;
using System.Collections;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
#pragma warning disable 1591
    /// <summary>
    /// This attribute marks a schema class as a grouping base; IsBaseSchema looks for it only on
    /// the exact runtime type.
    /// </summary>
    public class BaseSchemaAttribute : Attribute
    {
        public BaseSchemaAttribute()
        {
        }
    }
    /// <summary>
    /// This is a typed wrapper over CollectionBase. Add takes only BaseSchema instances, so the
    /// indexer cast holds for items added through it.
    /// </summary>
    public class Schemas : System.Collections.CollectionBase
    {
        public BaseSchema this[int index]
        {
            get
            {
                // This throws ArgumentOutOfRangeException when the index is negative or not less
                // than Count.
                return (BaseSchema)List[index];
            }
        }

        public int Add(BaseSchema schema)
        {
            // Returns the zero-based position at which the schema was stored.
            return List.Add(schema);
        }
    }
	[Serializable]
    public abstract class BaseSchema : Cloneable
	{
        /// <summary>
        /// A schema without its own Clone gets a shallow copy. The protected Clone(X) overloads each
        /// fill only the fields their own level declares, and must be chained through base.Clone first.
        /// </summary>
        public virtual object Clone() { return this.MemberwiseClone(); }

        /// <summary>
        /// DateTime.MinValue marks a record whose time was never parsed.
        /// </summary>
        private DateTime dateTime = DateTime.MinValue;
        private TimeSpan timeOffset = TimeSpan.Zero;
        #region Properties

        /// <summary>Unconverted date and time.</summary>
        [Basic]
        [ImageName("Date")]
        public DateTime DateTime
        {
            get { return this.dateTime; }
            set { this.dateTime = value; }
        }
        
        /// <summary>UTC offset for this date and time.</summary>
		[DisplayName("Time Offset")]
        [Hidden]
        [Timezone]
        [ImageName("Hour")]
        public TimeSpan TimeOffset
        {
            get { return this.timeOffset; }
            set { this.timeOffset = value; }
        }

        #endregion
			
        #region Constructors

        public BaseSchema()
        {
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Copies values into the specified destination.
        /// </summary>
        public virtual void CopyTo(BaseSchema destination)
        {
            // Only the two base fields are copied here; derived overrides must call this and then
            // copy their own fields, or the destination keeps stale values.
            destination.DateTime = this.DateTime;
            destination.TimeOffset = this.TimeOffset;
        }

		/// <summary>
		/// Returns whether the given type is a Base or Abstract type.
		/// </summary>
		public bool IsBaseSchema()
		{
			bool baseSchema = false;
			// Passing false reads only attributes declared on the runtime type itself. A concrete
			// class derived from a marked base therefore returns false unless it is marked too.
			object[] objs = this.GetType().GetCustomAttributes(false);			
			// The loop stops at the first BaseSchemaAttribute found, and a type with no attributes
			// returns false.
			for (int i = 0; ! baseSchema && i < objs.Length; i++)
			{
				if (objs[i] is BaseSchemaAttribute)
				{
					baseSchema = true;
				}
			}
			
			return baseSchema;		
		}

		#endregion

        #region Protected Methods
        /// <summary>
        /// Clones the current instance into the specified instance.
        /// </summary>
        protected object Clone(BaseSchema cloned)
        {
            // This assigns fields from this instance onto the caller's new object and returns that
            // same object, so callers can chain the overloads.
            cloned.DateTime = this.dateTime;
            cloned.TimeOffset = this.timeOffset;
            return cloned;
        }
        #endregion

    }

    /// <summary>
    /// Provides an abstract class from which all log file data types must implement.
    /// </summary>
    /// <remarks>
    /// In most instances this class is only useful via derivation and so should not usually be
    /// directly instantiated.
    /// </remarks>
	[Serializable]
    [BaseSchemaAttribute]
    [DisplayName("All Message Schemas")]
    [UserInfo("''")]
    [ImageName("Message")]
    public abstract class MessageSchema : BaseSchema
	{
        private string message = String.Empty;
        #region Properties

        /// <summary>
        /// Information about the hit data.
        /// </summary>
        [Message]
        [ImageName("Message")]
        [Description("Information about the hit data")]
        public string Message
        {
            get { return this.message; }
            set { this.message = value; }
        }

        #endregion

        #region Constructors

        public MessageSchema()
        {
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Clones the current instance into the specified instance.
        /// </summary>
        protected object Clone(MessageSchema cloned)
        {
            base.Clone(cloned);
            cloned.Message = this.message;
            return cloned;
        }
        #endregion
    }
    /// <summary>
    /// Provides an abstract class from which all DHCP file data types must implement.
    /// </summary>
    /// <remarks>
    /// In most instances this class is only useful via derivation and so should not usually be
    /// directly instantiated.
    /// </remarks>
	[Serializable]
    [BaseSchemaAttribute]
    [DisplayName("All DHCP Schemas")]
    [UserInfo("''")]
    [ImageName("Server")]
    public abstract class DHCPSchema : BaseSchema
	{
        /// <summary>
        /// Both addresses default to IPHelper.Blank, so they are never null before parsing.
        /// </summary>
        private IPAddress clientIP = IPHelper.Blank;
        private IPAddress serverIP = IPHelper.Blank;
        private string macAddress = String.Empty;
        #region Properties

        /// <summary>The client server's IP address.</summary>
        [Basic]
        [ImageName("Computer")]
        [Description("The IP address of the client server.")]
        public IPAddress ClientIP 
        {
            get { return this.clientIP; }
            set { this.clientIP = value; }
        }
        
        /// <summary>The server's IP address.</summary>
        [Basic]
        [ImageName("Server")]
        [Description("The IP address of the server.")]
        public IPAddress ServerIP 
        {
            get { return this.serverIP; }
            set { this.serverIP = value; }
        }
        
        /// <summary>The NetworkCard MAC address used.</summary>
        [Basic]
        [Normalised]
        [DisplayName("MAC Address")]
        [ImageName("NetworkCard")]
        [Description("The MAC address used")]
        public string MacAddress
        {
            get { return this.macAddress; }
            set { this.macAddress = value; }
        }

        #endregion
        
        #region Constructors

        public DHCPSchema()
        {
        }

		#endregion

        #region Public Methods
        /// <summary>
        /// Clones the current instance into the specified instance.
        /// </summary>
        protected object Clone(DHCPSchema cloned)
        {
            base.Clone(cloned);
            // The backing fields are assigned directly here, bypassing any property logic; the
            // IPAddress references are shared with the source, not duplicated.
            cloned.clientIP = this.clientIP;
            cloned.serverIP = this.serverIP;
            cloned.macAddress = this.macAddress;
            return cloned;
        }
        #endregion
    }

    /// <summary>
    /// Provides an abstract class from which all user based schemas (telnet / news / mail) must implement.
    /// </summary>
	[Serializable]
    [DisplayName("All User Schemas")]
    [ImageName("User")]
    [UserInfo("[User]")]
    [FallbackSummary("User", "A combination of values identifying a the source of activity (typically a username, host name or IP address)",
         new string[] { "[User]" }, typeof(string), "User")]
    public abstract class UserSchema : BaseSchema
    {
		private string user = String.Empty;

		#region Properties

		/// <summary>The UserName. </summary>
        [Basic]
        [Normalised]
        [DisplayName("Username")]
        [ImageName("User")]
        [Description("The username as recorded in the log file")]
        public string User 
        {
            get { return this.user; }
            set { this.user = value; }
        }

        #endregion

        #region Constructors

        // The constructor is protected because the class is abstract and only derived schemas
        // create instances.
        protected UserSchema(){}

        #endregion

        #region Public Methods
        /// <summary>
        /// Clones the current instance into the specified instance.
        /// </summary>
        protected object Clone(UserSchema cloned)
        {
            base.Clone(cloned);
            cloned.User = user;
            return cloned;
        }
        #endregion
    }
    /// <summary>
    /// Provides an abstract class from which all site based schemas (HTTP and FTP) must implement.
    /// </summary>
    /// <remarks>
    /// In most instances this class is only useful via derivation and so should not usually be
    /// directly instantiated.
    /// </remarks>
	[Serializable]
    [BaseSchemaAttribute]
    [DisplayName("All Web Schemas")]
    [ImageName("Site")]
    [SummaryOriginDomain]
    public abstract class WebSchema : UserSchema
	{
        private long size;
        /// <summary>
        /// The site defaults to WebAddress.None, so an unparsed site is never null.
        /// </summary>
        private WebAddress site = WebAddress.None;

        #region Properties

        /// <summary>The site name.</summary>
		[Basic]
		[ImageName("Site")]
		public WebAddress Site 
		{
			get { return this.site; }
            set { this.site = value; }
		}
        /// <summary>Transfer size in bytes.</summary>
		[Summable]
		[ByteSize]
        [Basic]
        public long Size 
		{
			get { return this.size; }
            set { this.size = value; }
		}

        #endregion

        #region Constructors

        public WebSchema()
        {
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Clones the current instance into the specified instance.
        /// </summary>
        protected object Clone(WebSchema cloned)
        {
            base.Clone(cloned);
            // Site is set through its property while size is set through its field; both end up
            // holding the same values as the source.
            cloned.Site = site;
            cloned.size = size;
            return cloned;
        }
        #endregion
    }
    /// <summary>
    /// Provides an abstract class from which all mail based data types must implement.
    /// </summary>
    /// <remarks>
    /// In most instances this class is only useful via derivation and so should not usually be
    /// directly instantiated.
    /// </remarks>
	[Serializable]
    [BaseSchemaAttribute]
    [DisplayName("All Mail Schemas")]
    [UserInfo("[Sender]")]
    [ImageName("Mail")]
    public abstract class EmailSchema : BaseSchema
    {
        private string sender = String.Empty;
        private string recipient = String.Empty;
        /// <summary>
        /// All three mail fields start as empty strings, so summaries keyed on Sender via UserInfo
        /// never see null.
        /// </summary>
        private string subject = String.Empty;

        #region Properties

        /// <summary>Email sender address (mail FROM:).</summary>
        [Normalised("Email")]
        [EmailAddress]
        [Basic]
        [Description("The address that sent the email")]
        [ImageName("Sender")]
        public string Sender 
        {
            get { return this.sender; }
            set { this.sender = value; }
        }
        
        /// <summary>Email recipient</summary>
        [Normalised("Email")]
        [EmailAddress]
        [Basic]
        [Description("The address that received the email")]
        [ImageName("Recipient")]
        public string Recipient 
        {
            get { return this.recipient; }
            set { this.recipient = value; }
        }
        
        /// <summary>Subject field as contained in the email headers.</summary>
        [Normalised]
        [Subject]
        [Basic]
        [Description("The subject line of the email")]
        [ImageName("Subject")]
        public string Subject 
        {
            get { return this.subject; }
            set { this.subject = value; }
        }

        #endregion

        #region Constructors

        public EmailSchema()
        {
        }

        #endregion
        #region Public Methods
        /// <summary>
        /// Clones the current instance into the specified instance.
        /// </summary>
        protected object Clone(EmailSchema cloned)
        {
            base.Clone(cloned);
            cloned.Sender = sender;
            cloned.Recipient = recipient;
            cloned.Subject = subject;
            return cloned;
        }
        #endregion
    }
    /// <summary>
    /// Provides an abstract class from which all network based data types must implement.
    /// </summary>
    /// <remarks>
    /// In most instances this class is only useful via derivation and so should not usually be
    /// directly instantiated.
    /// </remarks>
	[Serializable]
    [BaseSchemaAttribute]
    [DisplayName("All Network Schemas")]
    [UserInfo("[SourceIPPort.Address]")]
    [ImageName("Network")]
    public abstract class NetworkSchema : BaseSchema
    {
        private long size = 0;
        /// <summary>
        /// Each instance gets its own blank endpoint with port 0, which stands for an address and
        /// port that were never parsed.
        /// </summary>
        private IPEndPoint sourceIPPort = new IPEndPoint(IPHelper.Blank, 0);
        private IPEndPoint destinationIPPort = new IPEndPoint(IPHelper.Blank, 0);
        #region Properties

        /// <summary>The IP address and port from which the request was made.</summary>
        [Basic]
        [DisplayName("Source")]
        [ImageName("Computer")]
        public IPEndPoint SourceIPPort 
        {
            get { return this.sourceIPPort; }
            set { this.sourceIPPort = value; }
        }

        /// <summary>The IP address and port of the serviced request.</summary>
		[Basic]
        [DisplayName("Destination")]
        [ImageName("Computer")]
        public IPEndPoint DestinationIPPort 
        {
            get { return this.destinationIPPort; }
            set { this.destinationIPPort = value; }
        }

        /// <summary>Size of the data transferred in bytes.</summary>
		[Summable]
		[ByteSize]
		[Basic]
        public long Size 
        {
            get { return this.size; }
            set { this.size = value; }
        }

        #endregion
       
        #region Constructors

        public NetworkSchema()
        {
        }

        #endregion
        #region Public Methods
        /// <summary>
        /// Clones the current instance into the specified instance.
        /// </summary>
        protected object Clone(NetworkSchema cloned)
        {
            base.Clone(cloned);
            // The endpoint objects are shared between the original and the clone. Mutating an
            // endpoint's Address or Port on one affects both, while reassigning the property does
            // not.
            cloned.SourceIPPort = sourceIPPort;
            cloned.DestinationIPPort = destinationIPPort;
            cloned.Size = size;
            return cloned;
        }

        /// <summary>
        /// Copies values into the specified destination.
        /// </summary>
        public override void CopyTo(BaseSchema destination)
        {
            base.CopyTo(destination);
            ((NetworkSchema)destination).SourceIPPort = sourceIPPort;
            ((NetworkSchema)destination).DestinationIPPort = destinationIPPort;
            ((NetworkSchema)destination).Size = size;
        }
        #endregion
	
	}
    /// <summary>
    /// Provides an abstract class from which all news data types must implement.
    /// </summary>
    /// <remarks>
    /// In most instances this class is only useful via derivation and so should not usually be
    /// directly instantiated.
    /// </remarks>
	[Serializable]
    [BaseSchemaAttribute]
    [DisplayName("All News Schemas")]
    [ImageName("NewsGroup")]
    public abstract class NewsSchema : UserSchema
    {
        /// <summary>
        /// The group and subject fields default to empty strings so grouping never meets null.
        /// </summary>
        private string newsGroup = string.Empty;
        private string subject = string.Empty;

        #region Properties

        /// <summary>The list of newsgroups being viewed. </summary>
        [Basic]
        [Normalised]
        [DisplayName("News Group")]
        [ImageName("NewsGroup")]
        [Description("A list of viewed News Groups")]
        public string NewsGroup 
        {
            get { return this.newsGroup; }
            set { this.newsGroup = value; }
        }
        
        /// <summary>The subject of the newsgroups being viewed.</summary>
        [Basic]
        [Normalised]
        [ImageName("Subject")]
        [Description("The subject of the viewed news groups")]
        public string Subject 
        {
            get { return this.subject; }
            set { this.subject = value; }
        }

        #endregion

        #region Constructors

        public NewsSchema()
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Clones the current instance into the specified instance.
        /// </summary>
        protected object Clone(NewsSchema cloned)
        {
            base.Clone(cloned);
            cloned.NewsGroup = newsGroup;
            cloned.Subject = subject;
            return cloned;
        }
        #endregion
    }
    /// <summary>
    /// Provides an abstract class from which all telnet based schemas must implement.
    /// </summary>
    /// <remarks>
    /// In most instances this class is only useful via derivation and so should not usually be
    /// directly instantiated.
    /// </remarks>
	[Serializable]
    [BaseSchemaAttribute]
    [DisplayName("All Telnet Schemas")]
    [ImageName("Application")]
    public abstract class TelnetSchema : UserSchema
    {
        private string server = String.Empty;

        #region Properties

        /// <summary>The IP address of the server where the telnet connection is located. </summary>
        [Basic]
        [Normalised]
        [ImageName("Server")]
        [Description("The server where the telnet connection is located")]
        public string Server 
		{
			get { return this.server; }
            set { this.server = value; }
		}

        #endregion

        #region Constructors

        public TelnetSchema()
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Clones the current instance into the specified instance.
        /// </summary>
        protected object Clone(TelnetSchema cloned)
        {
            // User is filled through UserSchema's overload before Server is copied.
            base.Clone(cloned);
            cloned.Server = server;
            return cloned;
        }
        #endregion
    }
    /// <summary>
    /// Provides a class from which all windows event log based schemas derive.
    /// </summary>
    /// <remarks>
    /// In most instances this class is only useful via derivation and so should not usually be
    /// directly instantiated.
    /// </remarks>
    /// <remark>
    /// http://msdn2.microsoft.com/en-us/library/system.diagnostics.eventlogentry.aspx
    /// </remark>
    [Serializable]
    [BaseSchemaAttribute]
    [DisplayName("All Windows Event Schemas")]
    [ImageName("Eventlog")]
    public class WindowsEventLogs : UserSchema
    {
        /// <summary>
        /// The int fields marked Obsolete are paired with long replacements further down:
        /// CategoryNumber with NewCategoryNumber and RecordNumber with NewRecordNumber.
        /// </summary>
        private int categoryNumber;
        private int eventCode;
        private long eventIdentifier;
        private int typeID;
        private int recordNumber;
        private long newRecordNumber;
        private long newCategoryNumber;
        private string category = string.Empty;
        private string machineName = string.Empty;
        private string logFile = string.Empty;
        private string message = string.Empty;
        private string sourceName = string.Empty;
        private DateTime timeWritten = System.DateTime.MinValue;
        private string type = string.Empty;
        /// <summary>
        /// The default is a one-element array holding an empty string, not an empty array, so
        /// Categories[0] can always be read.
        /// </summary>
        private string[] categories = new string[] { "" };

        /// <summary>Category ID of the event log entry.</summary>
        [System.Obsolete]
        [Hidden]
        [Ignore]
        [DisplayName("Category ID")]
        [ImageName("Id")]
        [Description("Category ID of the event log entry.")]
        public int CategoryNumber 
        {
            get { return this.categoryNumber; }
            set { this.categoryNumber = value; } 
        }
        
        /// <summary>Name of the category.</summary>
        [System.Obsolete]
        [Hidden]
        [Ignore]
        [Normalised]
        [ImageName("Category")]
        [Description("Name of the category.")]
        public string Category 
        {
            get { return this.category; }
            set { this.category = value; }
        }
        
        /// <summary>Name of the computer on which the entry was generated.</summary>
        [Basic]
        [Normalised]
        [DisplayName("Machine Name")]
        [ImageName("Computer")]
        [Description("Name of the computer on which the entry was generated.")]
        public string MachineName 
        {
            get { return this.machineName; }
            set { this.machineName = value; }
        }
        
        /// <summary>Application-specific event identifier for the event entry.</summary>
        [Basic]
        [DisplayName("Event Level")]
        [ImageName("Severity")]
        [Description("Application-specific event identifier for the event entry.")]
        public int EventCode 
        {
            get { return this.eventCode; }
            set { this.eventCode = value; }
        }
        
        /// <summary>Resource identifier that designates the message text of the event entry.</summary>
        [Basic]
        [DisplayName("Event ID")]
        [ImageName("Event")]
        [Description("Resource identifier that designates the message text of the event entry.")]
        public long EventIdentifier 
        {
            get { return this.eventIdentifier; }
            set { this.eventIdentifier = value; }
        }
        
        /// <summary>Numerical ID of the event type.</summary>
        [DisplayName("Event Type ID")]
        [ImageName("Event")]
        [Description("Numerical ID of the event type.")]
        public int EventTypeID 
        {
            get { return this.typeID; }
            set { this.typeID = value; }
        }
        
        /// <summary>Name of the event log.</summary>
        [Basic]
        [Normalised]
        [DisplayName("Log Name")]
        [ImageName("Eventlog")]
        [Description("Name of the event log.")]
        public string LogFile 
        { 
            get { return this.logFile; }
            set { this.logFile = value; }
        }
        
        /// <summary>Message associated with the event entry.</summary>
        [Basic]
        [Normalised]
        [ImageName("Message")]
        [Description("Message associated with the event entry.")]
        public string Message 
        { 
            get { return this.message; }
            set { this.message = value; }
        }
        
        /// <summary>Record number for the entry in the event log.</summary>
		[System.Obsolete]
		[Hidden]
        [Ignore]
        [DisplayName("Record Number")]
        [ImageName("Version")]
        [Description("Record number for the entry in the event log.")]
        public int RecordNumber 
        { 
            get { return this.recordNumber; }
            set { this.recordNumber = value; }
        }
        
        /// <summary>Name of the source that generated the entry.</summary>
        [Normalised]
        [DisplayName("Source Name")]
        [ImageName("Computer")]
        [Description("Name of the source that generated the entry.")]
        public string SourceName 
        { 
            get { return this.sourceName; }
            set { this.sourceName = value; }
        }
        
        /// <summary>Date and time the event was written to the log.</summary>
        [Ignore]
        [DisplayName("Time Written")]
        [Description("Date and time the event was written to the log.")]
        [ImageName("Date")]
        public DateTime TimeWritten 
        { 
            get { return this.timeWritten; }
            set { this.timeWritten = value; }
        }
        
        /// <summary>The type of event.</summary>
        [Basic]
        [Normalised]
        [DisplayName("Event Type")]
        [ImageName("Event")]
        [Description("The type of event.")]
        public string EventType 
        { 
            get { return this.type; }
            set { this.type = value; }
        }

        /// <summary>Record number for the entry in the event log.</summary>
        [Ignore]
        [Message]
        [DisplayName("Record Number")]
        [ImageName("Version")]
        [Description("Record number for the entry in the event log.")]
        public long NewRecordNumber
        {
            get { return this.newRecordNumber; }
            set { this.newRecordNumber = value; }
        }
        
        /// <summary>Name of the category.</summary>
        [Basic]
        [Normalised]
        [ImageName("Category")]
        [Description("Name of the category.")]
        public string[] Categories
        {
            get { return this.categories; }
            set { this.categories = value; }
        }
        /// <summary>Category ID of the event log entry.</summary>
        [DisplayName("Category ID")]
        [ImageName("Id")]
        [Description("Category ID of the event log entry.")]
        public long NewCategoryNumber
        {
            get { return this.newCategoryNumber; }
            set { this.newCategoryNumber = value; }
        }

        public WindowsEventLogs()
        {
        }
        #region ICloneable Members

        public override object Clone()
        {
            // This is a shallow copy: the clone shares the same Categories array, so changing an
            // element through either instance changes both.
            return base.MemberwiseClone();
        }

        #endregion
    }
#pragma warning restore 1591
}
