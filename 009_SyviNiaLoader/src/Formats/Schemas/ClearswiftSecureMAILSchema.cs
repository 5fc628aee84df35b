namespace SyviNia.Loader.Formats.Schemas {
    using System;

    using SyviNia.Common;

    [Serializable]
    [DisplayName("Clearswift SECURE Email Gateway")]
    public class ClearswiftSecureMAILSchema : EmailSchema {
        /// <summary>
        /// The leading underscore is needed because "event" is a C# keyword.
        /// </summary>
        private string _event = "";
        private string eventType = "";
        private string raisedBy = "";
        private string eventDes = "";
        private string messageID = "";
        private string peerID = "";
        private string messageOutcome = "";
        /// <summary>
        /// Starts as one empty string, not an empty array, so a record with no attachments still
        /// holds one entry when its values are enumerated.
        /// </summary>
        private string[] attachments = new string[] { "" };
        private string encryptionType = "";

        public ClearswiftSecureMAILSchema() {
        }

        /// <summary>
        /// Create a copy of the object
        /// </summary>
        /// <returns></returns>
        public override object Clone() {
            // Cloning a record of this format throws instead of returning a copy.
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// The event tracking code.
        /// </summary>
        [Normalised, DisplayName("Tracking Code"), ImageName("Action"),
        Description("The event tracking code.")]
        public String Event {
            get { return _event; }
            set { _event = value; }
        }

        /// <summary>
        /// The event type the tracking code refered to.
        /// </summary>
        [Message, Normalised, DisplayName("Event Type"), ImageName("Action"),
        Description("The event type the tracking code refered to.")]
        public String EventType {
            get { return eventType; }
            set { eventType = value; }
        }

        /// <summary>
        /// What raised the event.
        /// </summary>
        [Normalised, DisplayName("Raised By"), ImageName("Application"),
        Description("What raised the event.")]
        public String RaisedBy {
            get { return raisedBy; }
            set { raisedBy = value; }
        }

        /// <summary>
        /// The description of the event.
        /// </summary>
        [Normalised, DisplayName("Event Description"), ImageName("Message"),
        Description("The description of the event.")]
        public String EventDes {
            get { return eventDes; }
            set { eventDes = value; }
        }

        /// <summary>
        /// Unique message ID of the email.
        /// </summary>
        [Message, Normalised, DisplayName("Message ID"), ImageName("Id"),
        Description("Unique message ID of the email.")]
        public String MessageID {
            get { return messageID; }
            set { messageID = value; }
        }

        /// <summary>
        /// The ID of the peer.
        /// </summary>
        [Normalised, DisplayName("Peer ID"), ImageName("MailDomain"),
        Description("The ID of the peer.")]
        public String PeerID {
            get { return peerID; }
            set { peerID = value; }
        }

        /// <summary>
        /// The status of the email.
        /// </summary>
        [Basic, Normalised, DisplayName("Message Outcome"), ImageName("Success"),
        Description("The status of the email.")]
        public String MessageOutcome {
            get { return messageOutcome; }
            set { messageOutcome = value; }
        }

        /// <summary>
        /// The file attachments of the email.
        /// </summary>
        [Basic, Normalised, ImageName("File"),
        Description("The file attachments of the email.")]
        public string[] Attachments {
            // The array itself is returned and stored, not a copy, so changes through either
            // reference show in the record.
            get { return attachments; }
            set { attachments = value; }
        }

        /// <summary>
        /// The level of encryption applied to the email.
        /// </summary>
        [Normalised, DisplayName("Encryption Type"), ImageName("Key"),
        Description("The level of encryption applied to the email.")]
        public String EncryptionType {
            get { return encryptionType; }
            set { encryptionType = value; }
        }
    }
}
