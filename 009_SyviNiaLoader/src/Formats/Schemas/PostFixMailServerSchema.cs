#region Using Directives

using System;

using System.Net;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Common;
using SyviNia.Loader.Formats;
using SyviNia.Library;
using SyviNia.Controls;


#endregion

namespace SyviNia.Loader.Formats.Schemas {
    /// <summary>
    /// This schema is for the Postfix Mail Server <see cref="http://www.postfix.org/">log format</see>
    /// </summary>
    [Serializable]
    [DisplayName("PostFix Mail Server")]
    [FallbackSummary("User", "Combination of Sender and Source IP", new string[] { "[Sender]", "[ClientIP.ToString]" }, typeof(string), "User")]
    public class PostFixMailServerSchema : EmailSchema {
        #region Fields
        // MessageID is marked Message and is not Basic.
        private string messageID = "";
        private long size;
        private int numberRecipients;
        // Delay is a TimeSpan marked Summable, so it can be totalled across records. Delays keeps
        // the raw text of the delays attribute.
        private TimeSpan delay = TimeSpan.Zero;
        private string delays = "";
        private string status = "";
        private string dsn = "";
        private string relay = "";
        private string connectionReuse = "";
        // ClientIP starts as IPHelper.Blank, not null, because the fallback summary calls
        // "[ClientIP.ToString]".
        private IPAddress clientIP = IPHelper.Blank;
        #endregion
        #region Constructors

        /// <summary>
        /// Constructs a default instance of the <see cref="PostFixMailServerSchema"/> class.
        /// </summary>
        public PostFixMailServerSchema() { }

        #endregion
        #region Methods
        public override object Clone() {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets the <see cref="messageID"/> property.
        /// </summary>
        /// <value>The value of <see cref="messageID"/>.</value>
        /// <remarks>
        /// <para>Default value is <c>""</c>.</para>
        /// </remarks>
        /// 
        [Message]
        [DisplayName("Message ID")]
        [ImageName("Id")]
        [Description("The message identification.")]
        public string MessageID
        {
            get { return this.messageID; }
            set { this.messageID = value; }
        }
        /// <summary>
        /// Gets or sets the <see cref="size"/> property.
        /// </summary>
        /// <value>The value of <see cref="size"/>.</value>
        /// <remarks>
        /// <para>Default value is <c>0</c>.</para>
        /// </remarks>
        [Summable]
        [ByteSize]
        [Basic]
        [Description("The size of the email.")]
        public long Size
        {
            get { return this.size; }
            set { this.size = value; }
        }
        /// <summary>
        /// Gets or sets the <see cref="numberRecipients"/> property.
        /// </summary>
        /// <value>The value of <see cref="numberRecipients"/>.</value>
        /// <remarks>
        /// <para>Default value is <c>0</c>.</para>
        /// </remarks>
        [Summable]
        [DisplayName("Number of Recipients")]
        [ImageName("Version")]
        [Description("The number of recipients receiving the email.")]
        public int NumberRecipients
        {
            get { return this.numberRecipients; }
            set { this.numberRecipients = value; }
        }
        /// <summary>
        /// Gets or sets the <see cref="delay"/> property.
        /// </summary>
        /// <value>The value of <see cref="delay"/>.</value>
        /// <remarks>
        /// <para>Default value is <c>TimeSpan.Zero</c>.</para>
        /// </remarks>
        [Summable]
        [ImageName("Hour")]
        [Description("The amount of delay time this email encountered.")]
        public TimeSpan Delay
        {
            get { return this.delay; }
            set { this.delay = value; }
        }
        /// <summary>
        /// Gets or sets the <see cref="delays"/> property.
        /// </summary>
        /// <value>The value of <see cref="delays"/>.</value>
        /// <remarks>
        /// <para>Default value is <c>""</c>.</para>
        /// </remarks>
        [ImageName("Message")]
        [Description("The delays attribute.")]
        public string Delays {
            get { return this.delays; }
            set { this.delays = value; }
        }
        /// <summary>
        /// Gets or sets the <see cref="status"/> property.
        /// </summary>
        /// <value>The value of <see cref="status"/>.</value>
        /// <remarks>
        /// <para>Default value is <c>""</c>.</para>
        /// </remarks>
        [Normalised]
        [Basic]
        [ImageName("Success")]
        [Description("The status of the email.")]
        public string Status
        {
            get { return this.status; }
            set { this.status = value; }
        }
        /// <summary>
        /// Gets or sets the <see cref="dsn"/> property.
        /// </summary>
        /// <value>The value of <see cref="dsn"/>.</value>
        /// <remarks>
        /// <para>Default value is <c>""</c>.</para>
        /// </remarks>
        [Normalised]
        [Description("The DSN number.")]
        public string DSN
        {
            get { return this.dsn; }
            set { this.dsn = value; }
        }
        /// <summary>
        /// Gets or sets the <see cref="relay"/> property.
        /// </summary>
        /// <value>The value of <see cref="relay"/>.</value>
        /// <remarks>
        /// <para>Default value is <c>""</c>.</para>
        /// </remarks>
        [Normalised]
        [Description("This identifies the email relay type used.")]
        public string Relay
        {
            get { return this.relay; }
            set { this.relay = value; }
        }
        /// <summary>
        /// Gets or sets the <see cref="connectionReuse"/> property.
        /// </summary>
        /// <value>The value of <see cref="connectionReuse"/>.</value>
        /// <remarks>
        /// <para>Default value is <c>""</c>.</para>
        /// </remarks>
        [DisplayName("Connection Re-use")]
        [ImageName("Direction")]
        [Description("How often a connection has been re-used.")]
        public string ConnectionReuse
        {
            get { return this.connectionReuse; }
            set { this.connectionReuse = value; }
        }
        /// <summary>
        /// Gets or sets the <see cref="clientIP"/> property.
        /// </summary>
        /// <value>The value of <see cref="clientIP"/>.</value>
        /// <remarks>
        /// <para>Default value is <c>IPHelper.Blank</c>.</para>
        /// </remarks>
        [Basic]
        [DisplayName("Sender IP")]
        [ImageName("Computer")]
        [Description("The Source IP Address of the email")]
        public IPAddress ClientIP
        {
            get { return this.clientIP; }
            set { this.clientIP = value; }
        }
        #endregion
    }
}
