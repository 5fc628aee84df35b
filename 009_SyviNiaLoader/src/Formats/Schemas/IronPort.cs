/*
 * Defines two serializable email record types for a mail gateway's logs, both derived from
 * EmailSchema. One holds delivery and scanning events; the other holds bounced messages. Each is a
 * property bag in which every property reads and writes one private field, while attributes supply
 * display names, descriptions, image names and flags such as Message, Basic, Normalised, Summable
 * and ByteSize. Neither class declares Clone or any parsing logic; values go in through the
 * setters and come back out unchanged. String fields default to String.Empty and address fields to
 * IPHelper.Blank, so a new record holds no null strings or addresses until a setter stores one.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Keeps three separate identifiers, Rid, Mid and Icid, alongside MessageID. Per their
    /// descriptions, Mid is the device's own tracking number and MessageID is the message's ID, so
    /// the two are different values and must not be merged.
    /// </summary>
    [Serializable]
    [DisplayName("IronPort C350 Mail")]
    public class IronPortC350MailSchema : EmailSchema
    {
        public IronPortC350MailSchema()
            : base()
        {
        }

        private string rid = String.Empty;
        private string mid = String.Empty;
        private string icid = String.Empty;
        /// <summary>
        /// size, verified and sbrs take the language defaults 0, false and 0.0f. A record with no
        /// parsed value for these cannot be told apart from one that really holds 0 or false.
        /// </summary>
        private long size;
        private string error = String.Empty;
        /// <summary>
        /// Named intf because interface is a C# keyword. It is exposed through the Interface
        /// property.
        /// </summary>
        private string intf = String.Empty;
        private IPAddress interfaceIP = IPHelper.Blank;
        private IPAddress remoteIP = IPHelper.Blank;
        private string remoteHost = String.Empty;
        private bool verified;
        /// <summary>
        /// Exposed as Sbrs but shown under the display name Reputation. As a float it keeps
        /// fractional scores such as 1.5 instead of truncating them to whole numbers.
        /// </summary>
        private float sbrs;
        private TimeSpan duration = TimeSpan.Zero;
        private string action = String.Empty;
        private string hostAccessTable = String.Empty;
        private string status = String.Empty;
        private string policy = String.Empty;
        private string spamVerdict = String.Empty;
        private string virusDetected = String.Empty;
        /// <summary>
        /// Defaults to a one-element array containing String.Empty, not an empty array. A fresh
        /// record therefore reports one attachment whose name is blank.
        /// </summary>
        private String[] attachments = new String[] { String.Empty };
        private string messageID = String.Empty;

        [Message(), NormalisedAttribute(), ImageName("Id"), Description("The unique identifier for the recipient."), DisplayName("Recipient ID")]
        public string Rid
        {
            get { return rid; }
            set { rid = value; }
        }

        [Message(), ImageName("Id"), Description("The unique identifier used by the Ironport device to keep track of the email. (Not the Message-ID)"), DisplayName("MID")]
        public string Mid
        {
            get { return mid; }
            set { mid = value; }
        }

        [Message(), ImageName("Id"), Description("The identifer for the injection connection."), DisplayName("Injection Connection ID")]
        public string Icid
        {
            get { return icid; }
            set { icid = value; }
        }

        /// <summary>
        /// Stored as a long, so byte counts above int's limit of 2,147,483,647 still fit. Unlike
        /// most properties here, it carries ByteSize and Summable but no ImageName or Description.
        /// </summary>
        [Summable(), Basic(), ByteSize()]
        public long Size
        {
            get { return size; }
            set { size = value; }
        }

        [BasicAttribute(), NormalisedAttribute(), ImageName("Error"), Description("Information regarding the error that occured.")]
        public string Error
        {
            get { return error; }
            set { error = value; }
        }

        /// <summary>
        /// Interface pairs with InterfaceIP, and RemoteHost pairs with RemoteIP. In each pair the
        /// string holds a name and the IPAddress holds the address, and setting one does not update
        /// the other.
        /// </summary>
        [NormalisedAttribute(), ImageName("NetworkCard"), Description("The interface used."), DisplayName("Interface")]
        public string Interface
        {
            get { return intf; }
            set { intf = value; }
        }

        [ImageName("NetworkCard"), Description("The IP of the interface used."), DisplayName("Interface IP")]
        public System.Net.IPAddress InterfaceIP
        {
            get { return interfaceIP; }
            set { interfaceIP = value; }
        }

        [ImageName("Computer"), Description("The IP of the remote computer."), DisplayName("Remote IP")]
        public System.Net.IPAddress RemoteIP
        {
            get { return remoteIP; }
            set { remoteIP = value; }
        }

        [NormalisedAttribute(), ImageName("Computer"), Description("The resolved name of the remote computer."), DisplayName("Remote Host")]
        public string RemoteHost
        {
            get { return remoteHost; }
            set { remoteHost = value; }
        }

        /// <summary>
        /// Held as a plain bool, so an unset record reads as not verified. There is no separate
        /// state for "unknown".
        /// </summary>
        [ImageName("Flag"), Description("Verified or not."), DisplayName("Verified")]
        public bool Verified
        {
            get { return verified; }
            set { verified = value; }
        }

        [BasicAttribute(), ImageName("Certificate"), Description("Reputation level of an object."), DisplayName("Reputation")]
        public float Sbrs
        {
            get { return sbrs; }
            set { sbrs = value; }
        }

        /// <summary>
        /// Carries Summable but no Description or ImageName. An unset duration stays TimeSpan.Zero
        /// and adds nothing to a total.
        /// </summary>
        [BasicAttribute(), Summable()]
        public TimeSpan Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        [BasicAttribute(), NormalisedAttribute(), ImageName("Action"), Description("Actions taken by the device.")]
        public string Action
        {
            get { return action; }
            set { action = value; }
        }

        [NormalisedAttribute(), Description("Information about the host access table associated with this hit."), DisplayName("Host Access Table")]
        public string HostAccessTable
        {
            get { return hostAccessTable; }
            set { hostAccessTable = value; }
        }

        /// <summary>
        /// Status is a string here, unlike the web schema's integer StatusCode. Any text the log
        /// supplies can be stored without conversion.
        /// </summary>
        [BasicAttribute(), NormalisedAttribute(), ImageName("StatusCode"), Description("The status of the email.")]
        public string Status
        {
            get { return status; }
            set { status = value; }
        }

        [BasicAttribute(), NormalisedAttribute(), ImageName("Policy"), Description("The policy type that generated the hit")]
        public string Policy
        {
            get { return policy; }
            set { policy = value; }
        }

        [BasicAttribute(), NormalisedAttribute(), ImageName("IDP"), Description("Spam or not"), DisplayName("Spam Verdict")]
        public string SpamVerdict
        {
            get { return spamVerdict; }
            set { spamVerdict = value; }
        }

        [BasicAttribute(), NormalisedAttribute(), ImageName("Infection"), Description("The name of the virus that was detected."), DisplayName("Virus Name")]
        public string VirusDetected
        {
            get { return virusDetected; }
            set { virusDetected = value; }
        }

        /// <summary>
        /// Each attachment name is a separate array element. The setter stores the caller's array
        /// itself, so changes the caller makes to that array afterwards show through this property.
        /// </summary>
        [BasicAttribute(), NormalisedAttribute(), ImageName("File"), Description("Files that were attached to the email")]
        public String[] Attachments
        {
            get { return attachments; }
            set { attachments = value; }
        }

        [BasicAttribute(), NormalisedAttribute(), ImageName("Id"), Description("The ID for the email message (not the MID)."), DisplayName("Message ID")]
        public string MessageID
        {
            get { return messageID; }
            set { messageID = value; }
        }
    }

    /// <summary>
    /// Records one bounced message. Unlike the C350 schema it has no address, size or duration
    /// fields: only the bounce type, three identifiers, and the text of the reason, response and
    /// headers.
    /// </summary>
    [Serializable]
    [DisplayName("IronPort Bounced Mail Logs")]
    public class IronPortBouncedMailSchema : EmailSchema
    {
    	public IronPortBouncedMailSchema() : base()
        {
        }

        private string bounceType = String.Empty;
        private string dcid = String.Empty;
        private string mid = String.Empty;
        private string rid = String.Empty;
        private string reason = String.Empty;
        private string response = String.Empty;
        private string headers = String.Empty;

        [NormalisedAttribute(), DisplayName("Bounce Type"), ImageName("Event"), Description("The type of bounce that occured.")]
        public string BounceType
        {
            get { return bounceType; }
            set { bounceType = value; }
        }

        /// <summary>
        /// Dcid identifies the delivery-side connection, whereas the C350 schema's Icid identifies
        /// the injection side. Both are stored as opaque strings.
        /// </summary>
        [Message(), NormalisedAttribute(), Description("The last Delivery Connection ID to have been assigned to a connection to a destination mail server."), DisplayName("Delivery Collection ID"), ImageName("Id")]
        public string Dcid
        {
            get { return dcid; }
            set { dcid = value; }
        }

        /// <summary>
        /// Here Mid is shown under the display name Message ID. In the C350 schema that label
        /// belongs to MessageID, and Mid is shown as MID. Code that works across both schemas
        /// should match on property names, not display names.
        /// </summary>
        [Message(), Description("The last Message ID to have been assigned to a message inserted into the delivery queue."), DisplayName("Message ID"), ImageName("Id")]
        public string Mid
        {
            get { return mid; }
            set { mid = value; }
        }

        [Message(), Description("Each message recipient is assigned an ID."), DisplayName("Recipient ID"), ImageName("Id")]
        public string Rid
        {
            get { return rid; }
            set { rid = value; }
        }

        /// <summary>
        /// Reason and Response are kept apart. Response holds the remote host's raw SMTP code and
        /// text, while Reason holds its enhanced status interpretation, so either can be searched
        /// without parsing the other.
        /// </summary>
        [BasicAttribute(), NormalisedAttribute(), Description("Enhanced Mail Status Code interpretation of the SMTP response during the delivery"), DisplayName("Reason"), ImageName("Message")]
        public string Reason
        {
            get { return reason; }
            set { reason = value; }
        }

        [BasicAttribute(), NormalisedAttribute(), Description("SMTP response code and message from recipient host"), DisplayName("Response"), ImageName("StatusCode")]
        public string Response
        {
            get { return response; }
            set { response = value; }
        }

        /// <summary>
        /// All headers are held in one string rather than split into a list, unlike the C350
        /// schema's Attachments array. Any splitting is left to whoever reads the value.
        /// </summary>
        [NormalisedAttribute(), Description("Header The header name and content in the header"), DisplayName("Headers"), ImageName("MIMEObject")]
        public string Headers
        {
            get { return headers; }
            set { headers = value; }
        }     
    }
}
