#region Using Directives

using System;
using System.Net;

using SyviNia.Library;
using SyviNia.Common;

#endregion

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// A schema for parsing the log format of Novell GroupWise GWIA (Email and AntiSpam).
    /// </summary>
    [Serializable]
    [DisplayName("GroupWise AntiSpam")]
    [FallbackSummary("User", "Combination of Sender and Source IP", new string[] { "[Sender]", "[Source.ToString]" }, typeof(string), "User")]
    public class NovellGroupWiseAntiSpamSchema : EmailSchema
    {
        #region Fields (7) 

        // MessageID is marked Message rather than Basic, so it carries different metadata from the
        // reported fields.
        private string messageID = "";
        // Size is a summable byte count held as a long so that totals across large mail logs do
        // not overflow an int.
        private long size;
        private string action = "";
        private string spam = "";
        private string virus = "";
        // Source starts as IPHelper.Blank rather than null. The fallback summary reads
        // "[Source.ToString]", which needs an object to call on.
        private IPAddress source = IPHelper.Blank;
        // Reason has no Normalised attribute, unlike Action, Spam and Virus.
        private string reason = "";

        #endregion Fields 

        #region Constructors 

        /// <summary>
        /// Constructs a default instance of the <see cref="NovellGroupWiseAntiSpamSchema"/> class.
        /// </summary>
        public NovellGroupWiseAntiSpamSchema() { }

        #endregion Constructors 

        #region Properties 

        /// <summary>
        /// Gets or sets the <see cref="messageID"/> property.
        /// </summary>
        /// <value>The value of <see cref="messageID"/>.</value>
        /// <remarks>
        /// <para>Default value is <c>""</c>.</para>
        /// </remarks>
        [Message]
        [DisplayName("Message ID")]
        [ImageName("Id")]
        [Description("The unique identifier for the message.")]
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
        [Basic]
        [ByteSize]
        [Summable]
        public long Size
        {
            get { return this.size; }
            set { this.size = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="action"/> property.
        /// </summary>
        /// <value>The value of <see cref="action"/>.</value>
        /// <remarks>
        /// <para>Default value is <c>""</c>.</para>
        /// </remarks>
        [Basic]
        [Normalised]
        [ImageName("Action")]
        [Description("Actions taken by the device.")]
        public string Action
        {
            get { return this.action; }
            set { this.action = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="spam"/> property.
        /// </summary>
        /// <value>The value of <see cref="spam"/>.</value>
        /// <remarks>
        /// <para>Default value is <c>""</c>.</para>
        /// </remarks>
        [Basic]
        [Normalised]
        [DisplayName("Spam Category")]
        [ImageName("Category")]
        [Description("The spam categories that matched to the hit data.")]
        public string Spam
        {
            get { return this.spam; }
            set { this.spam = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="virus"/> property.
        /// </summary>
        /// <value>The value of <see cref="virus"/>.</value>
        /// <remarks>
        /// <para>Default value is <c>""</c>.</para>
        /// </remarks>
        [Basic]
        [Normalised]
        [DisplayName("Virus")]
        [ImageName("Infection")]
        [Description("Name of the virus detected in the email, if any.")]
        public string Virus
        {
            get { return this.virus; }
            set { this.virus = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="source"/> property.
        /// </summary>
        /// <value>The value of <see cref="source"/>.</value>
        /// <remarks>
        /// <para>Default value is <c>IPHelper.Blank</c>.</para>
        /// </remarks>
        [Basic]
        [ImageName("Computer")]
        [Description("This is the IP address of the client (remote host) which made the request to the server.")]
        public IPAddress Source
        {
            get { return this.source; }
            set { this.source = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="reason"/> property.
        /// </summary>
        /// <value>The value of <see cref="reason"/>.</value>
        /// <remarks>
        /// <para>Default value is <c>""</c>.</para>
        /// </remarks>
        [Basic]
        [DisplayName("Reason")]
        [ImageName("Message")]
        [Description("Reason for the action taken")]
        public string Reason
        {
            get { return this.reason; }
            set { this.reason = value; }
        }


        #endregion Properties 
    }
}
