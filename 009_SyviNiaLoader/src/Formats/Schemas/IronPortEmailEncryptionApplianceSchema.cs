/*
 * Holds one email-encryption appliance log record as a serializable schema derived from
 * EmailSchema. It covers SMTP status codes and messages for recipient, sender and content, plus
 * timing, message and account ids, Post X fields, attachments and size. Every property is a plain
 * get/set over a private field with no checks, so values are stored and returned exactly as set.
 * Each property also carries metadata attributes such as display name, description, image name and
 * markers like Basic, Normalised, Message, Summable or ByteSize, and this class never reads them
 * itself.
 */
using System;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Marked Serializable, so the private fields below are the record's serialized state,
    /// including the TimeSpan and the attachments array.
    /// </summary>
    [Serializable]
    [DisplayName("IronPort Email Encryption Appliance")]
    public class IronPortEmailEncryptionApplianceSchema : EmailSchema
    {
        public IronPortEmailEncryptionApplianceSchema()
        {
        }

        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// The three status codes are plain ints with no range check. Any value is kept as given,
        /// and a record that never sets one reads 0.
        /// </summary>
        [DisplayName("Recipient Status")]
        [Description("SMTP status code for recipient")]
        [ImageName("Version")]
        public int RecipientStatus
        {
            get { return recipientStatus; }
            set { recipientStatus = value; }
        }

        [DisplayName("Sender Status")]
        [Description("SMTP status code for sender")]
        [ImageName("Version")]
        public int SenderStatus
        {
            get { return senderStatus; }
            set { senderStatus = value; }
        }

        [DisplayName("Status")]
        [Description("SMTP status code for email content")]
        [ImageName("Version")]
        public int EmailStatus
        {
            get { return emailStatus; }
            set { emailStatus = value; }
        }

        /// <summary>
        /// The status messages start as "" so an unset message reads as empty text rather than
        /// null. The setter still stores a null if one is passed.
        /// </summary>
        [Basic()]
        [DisplayName("Recipient Status Message")]
        [Description("SMTP status message for recipient")]
        [ImageName("Message")]
        public string RecipientStatusMessage
        {
            get { return recipientStatusMessage; }
            set { recipientStatusMessage = value; }
        }

        [Basic()]
        [DisplayName("Sender Status Message")]
        [Description("SMTP status message for sender")]
        [ImageName("Message")]
        public string SenderStatusMessage
        {
            get { return senderStatusMessage; }
            set { senderStatusMessage = value; }
        }

        [Basic()]
        [DisplayName("Status Message")]
        [Description("SMTP status message for email content")]
        [ImageName("Message")]
        public string EmailStatusMessage
        {
            get { return emailStatusMessage; }
            set { emailStatusMessage = value; }
        }

        /// <summary>
        /// Starts at TimeSpan.Zero, so a record without timing data contributes nothing when
        /// durations are added together.
        /// </summary>
        [Basic()]
        [Description("Time taken to receive and queue the email")]
        [Summable()]
        public TimeSpan Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        [Message()]
        [DisplayName("Message ID")]
        [Description("Unique identifier for the email in the mail system")]
        [ImageName("Id")]
        public string MessageID
        {
            get { return messageID; }
            set { messageID = value; }
        }

        [Normalised()]
        [DisplayName("Skip Rules")]
        [Description("Which rules were skipped.")]
        [ImageName("Rule")]
        public string PostXSkipRules
        {
            get { return this.postXSkipRules; }
            set { this.postXSkipRules = value; }
        }


        [Normalised()]
        [DisplayName("Web Safe Brand")]
        [Description("Post X information.")]
        [ImageName("Key")]
        public string PostXWebSafeBrand
        {
            get { return this.postXWebSafeBrand; }
            set { this.postXWebSafeBrand = value; }
        }

        [Normalised()]
        [DisplayName("Encrypted")]
        [Description("Encrypted post X.")]
        [ImageName("Key")]
        public string PostXSecure
        {
            get { return this.postXSecure; }
            set { this.postXSecure = value; }
        }

        [Normalised()]
        [DisplayName("Encrypted Response")]
        [Description("The secure post X response.")]
        [ImageName("Key")]
        public string PostXSecureResponse
        {
            get { return this.postXSecureResponse; }
            set { this.postXSecureResponse = value; }
        }

        /// <summary>
        /// Unlike the string MessageID that also carries the Message attribute, this id is an int.
        /// An unset account therefore reads 0, not an empty string.
        /// </summary>
        [Message()]
        [DisplayName("Account ID")]
        [Description("The unique identifier to which account was used.")]
        [ImageName("Id")]
        public int PostXAccountID
        {
            get { return this.postXAccountID; }
            set { this.postXAccountID = value; }
        }

        /// <summary>
        /// Sensitivity is kept as a raw int with no mapping or bounds. An unset value reads 0.
        /// </summary>
        [Basic()]
        [DisplayName("Message Sensitivity")]
        [Description("The priority of the email.")]
        [ImageName("Priority")]
        public int PostXMessageSensitivity
        {
            get { return this.postXMessageSensitivity; }
            set { this.postXMessageSensitivity = value; }
        }

        /// <summary>
        /// The default array holds one empty string. A record never given attachments therefore
        /// reports Length 1 with a blank entry, not an empty array.
        /// </summary>
        [Basic()]
        [Description("Files that were attached to the email")]
        [ImageName("File")]
        public string[] Attachments
        {
            get { return this.attachments; }
            set { this.attachments = value; }
        }

        /// <summary>
        /// A long, so byte counts above int.MaxValue (2,147,483,647) still fit. An unset size reads
        /// 0.
        /// </summary>
        [ByteSize()]
        [Summable()]
        [Basic()]
        public long Size
        {
            get { return size; }
            set { size = value; }
        }

        /// <summary>
        /// Value-type fields start at zero and string fields at "". No property returns null until
        /// a setter is passed one.
        /// </summary>
        private int recipientStatus;

        private int senderStatus;

        private int emailStatus;

        private int postXAccountID;

        private int postXMessageSensitivity;

        private string recipientStatusMessage = "";

        private string senderStatusMessage = "";

        private string emailStatusMessage = "";

        private TimeSpan duration = TimeSpan.Zero;

        private string messageID = "";

        private string postXSkipRules = "";

        private string postXWebSafeBrand = "";

        private string postXSecure = "";

        private string postXSecureResponse = "";

        /// <summary>
        /// Setting Attachments replaces this array reference directly. The caller's array is
        /// shared, and later changes to it show through the getter.
        /// </summary>
        private string[] attachments = new string[] { "" };

        private long size;
    }
}
