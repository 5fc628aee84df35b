/*
 * Parses Microsoft Exchange message tracking logs in several layouts and one Forefront Protection
 * log, turning each accepted line into the fields of a schema object exposed through Current. Each
 * class creates a single schema instance in Open, overwrites it for every line, and drops it in
 * Close, so Open must run before any parsing and Current shows only the most recent line. The
 * Exchange 2000/2003 parser filters lines by event ID and drops repeated message and recipient
 * pairs. The 5.5 parser combines a header line with the recipient lines that follow it. The 2007,
 * 2010 and Forefront parsers queue the addresses from a multi-recipient column, and More and
 * FoundHit hand them out one at a time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Xml.Serialization;
using SyviNia.Controls;
using SyviNia.Library;
using SyviNia.Common;
using System.Xml.Schema;
using System.Xml.Serialization.Configuration;
using SyviNia.Loader.Formats.Schemas;
using RegistryKey = Microsoft.Win32.RegistryKey;

namespace SyviNia.Loader.Formats {
    #region MSExchange2k

    /// <summary>
    /// Microsoft Exchange 2000/2003
    /// </summary>
    [Serializable,
     FormatInfoAttribute("Microsoft Exchange", "MS Exchange 2000 & 2003", "5 - 6"),
     FormatSchema(typeof(MSExchange2kSchema))]
    public class MSExchange2k : TextFormat {

        #region Variables

        /// <summary>
        /// The one schema instance that Parse overwrites for every line. Values from an earlier
        /// line stay in any field that a later line does not reach before it returns.
        /// </summary>
        private MSExchange2kSchema current;
        /// <summary>
        /// Maps each message ID to the recipients already accepted for it. CheckMessage reads and
        /// fills it to reject repeated pairs.
        /// </summary>
        private Dictionary<string, List<string>> messages;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the MSEX2k format
        /// </summary>
        public MSExchange2k() : base() { }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the current log item
        /// </summary>
        public override object Current {
            get { return current; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Open the log file
        /// </summary>
        /// <returns>Returns true if the log file opened successfully, otherwise false</returns>
        public override bool Open() {
            // Both objects are rebuilt before base.Open, so a reopened file starts with an empty
            // duplicate map and a fresh record.
            messages = new Dictionary<string, List<string>>();
            current = new MSExchange2kSchema();
            return base.Open();
        }

        /// <summary>
        /// Close the log file
        /// </summary>
        public override void Close() {
            // After Close, Current returns null, and Parse or CheckMessage cannot work until Open
            // runs again.
            base.Close();
            messages = null;
            current = null;
        }

        /// <summary>
        /// Detects the log file format
        /// </summary>
        /// <returns>Returns true if the format of the log file is valid, otherwise false</returns>
        public override bool Detect() {
            try {

                // Only the first line is checked. On an empty stream ReadLine returns null, so
                // StartsWith throws; the catch below records that as an issue and returns false.
                using (StreamReader sr = new StreamReader(GetStream())) {
                    string line = sr.ReadLine();
                    // Ordinal comparison, so the header text must match exactly, including its
                    // case.
                    return line.StartsWith("# Message Tracking Log File", StringComparison.Ordinal);
                }

            }
            catch (Exception ex) {
                Issues.Add(new Issue(ex));
                return false;
            }
        }

        /// <summary>
        /// Event IDs that Parse keeps; a line with any other ID is skipped. An empty array turns
        /// the filter off, as the verbose subclass does.
        /// </summary>
        protected virtual int[] Codes {
            get { return new int[] { 1020, 1023 }; }
        }
        /// <summary>
        /// Returns true the first time a message ID and recipient pair appears and false for every
        /// repeat. For example, message "A" to "x" twice gives true, then false, while "A" to "y"
        /// gives true. Recipient matching uses default string equality, so it is case-sensitive.
        /// </summary>
        protected virtual bool CheckMessage(string message, string recipient) {
            // A message ID seen for the first time gets an empty recipient list stored under it
            // before the lookup below.
            var recipients = messages.ContainsKey(message) ? messages[message] : null;
            if (recipients == null) {
                recipients = new List<string>();
                messages[message] = recipients;
            }
            if (recipients.Contains(recipient)) {
                return false;
            }
            recipients.Add(recipient);
            return true;
        }

        /// <summary>
        /// Parses a line of the log file
        /// </summary>
        /// <param name="line">The line of the log file to parse</param> 
        /// <returns>Returns true if successful, false if failed</returns>
        /// <remarks>If the line is an invalid line it will still return true as no issue</remarks>
        protected override bool Parse(string line) {
            try {

                // Skip comments and empty lines
                if (line.StartsWith("#", StringComparison.Ordinal) || line == "" || line == "-") return false;

                // Fields are tab-separated, and the line must have exactly as many as the schema's
                // Count reports; a longer or shorter line is reported and not parsed.
                string[] fields = line.Split('\t');
                if (fields.Length != current.Count()) return Issues.AddFieldCountIssue(current.Count(), fields.Length, line);

                DateTime dt;
                // Date and time sit in two columns and are joined with a space before parsing.
                if (!TryDateTime(fields[0] + " " + fields[1], out dt)) return Issues.AddIssue("DateTime", fields[0] + " " + fields[1], line);
                // Local times are moved to UTC; Utc or Unspecified results are kept as parsed.
                current.DateTime = dt.Kind == DateTimeKind.Local ? dt.ToUniversalTime() : dt;
                IPAddress ip = IPAddress.Any;
                if (fields[2] != "-" && !IPAddress.TryParse(fields[2], out ip)) return Issues.AddIssue("Client IP", fields[2], line);
                current.ClientIP = ip;
                current.ClientHost = fields[3];
                current.PartnerName = fields[4];
                current.ServerHost = fields[5];
                // Reset so that a "-" server IP does not inherit the client address parsed above.
                ip = IPAddress.Any;
                if (fields[6] != "-" && !IPAddress.TryParse(fields[6], out ip)) return Issues.AddIssue("Server IP", fields[6], line);
                current.ServerIP = ip;
                current.Recipient = fields[7];
                // Numeric columns follow one rule: "-" gives 0, and other text that does not parse
                // reports the line.
                int num = 0;
                if (fields[8] != "-" && !int.TryParse(fields[8], out num)) {
                    return Issues.AddIssue("Event ID", fields[8], line);
                }
                current.EventID = num;
                // With the base codes {1020, 1023}, a line with event 1028 returns false here,
                // before the message ID and later fields are written, so those fields still hold
                // the previous line's values. A "-" event ID becomes 0 and is filtered out the
                // same way.
                if (Codes.Length > 0 && Array.IndexOf(Codes, current.EventID) == -1) return false;
                current.MsgID = fields[9];
                num = 0;
                if (fields[10] != "-" && !int.TryParse(fields[10], out num)) return Issues.AddIssue("Priority", fields[10], line);
                current.Priority = num;
                num = 0;
                if (fields[11] != "-" && !int.TryParse(fields[11], out num)) return Issues.AddIssue("RR Status", fields[11], line);
                current.RRStatus = num;
                long size = 0;
                if (fields[12] != "-" && !long.TryParse(fields[12], out size)) return Issues.AddIssue("Total Bytes", fields[12], line);
                current.TotalBytes = size;
                num = 0;
                if (fields[13] != "-" && !int.TryParse(fields[13], out num)) return Issues.AddIssue("No Recip", fields[13], line);
                current.NoRecip = num;
                // Reset so that a "-" in column 14 does not keep the previous line's duration.
                current.Duration = TimeSpan.Zero;
                if (fields[14] != "-") {
                    if (!TryDateTime(fields[14], out dt)) return Issues.AddIssue("DateTime - Duration", fields[14], line);
                    if (dt.Kind == DateTimeKind.Local) dt = dt.ToUniversalTime();
                    // Duration is the entry time minus the time in column 14. For example,
                    // 10:00:05 minus 10:00:00 gives 5 seconds. A later column-14 time gives a
                    // negative value, which is only noted as info and does not reject the line.
                    current.Duration = current.DateTime - dt;
                    if (current.Duration < TimeSpan.Zero) {
                        Issues.AddInfo("Negative duration: " + current.Duration.ToString(), line);
                    }
                }
                num = 0;
                if (fields[15] != "-" && !int.TryParse(fields[15], out num)) return Issues.AddIssue("Encrypt", fields[15], line);
                current.Encrypt = num;
                current.SerVersion = fields[16];
                current.LinkMsgID = fields[17];
                // The subject is trimmed of surrounding whitespace, unlike the other text columns.
                current.Subject = fields[18].Trim();
                current.Sender = fields[19];

                // The result is decided by the duplicate check: the record is fully filled even
                // when a repeat makes this return false.
                return CheckMessage(current.MsgID, current.Recipient);

            }
            catch (Exception ex) {
                Issues.Add(new Issue(ex, line));
                return false;
            }
        }

        #endregion
    }

    #endregion

    #region MSExchange2kVerbose

    /// <summary>
    /// Microsoft Exchange 2000/2003
    /// </summary>
    [Serializable,
     FormatInfoAttribute("Microsoft Exchange", "MS Exchange 2000 & 2003 (Verbose)", "5 - 6"),
     FormatSchema(typeof(MSExchange2kSchema))]
    public class MSExchange2kVerbose : MSExchange2k {

        #region Constructors

        /// <summary>
        /// Creates a new instance of the MSEX2k format
        /// </summary>
        public MSExchange2kVerbose() : base() { }

        #endregion
        /// <summary>
        /// No filtering, so every event ID passes the check in Parse.
        /// </summary>
        protected override int[] Codes {
            get { return new int[0]; }
        }
        /// <summary>
        /// Every message and recipient pair is accepted, including repeats.
        /// </summary>
        protected override bool CheckMessage(string message, string recipient) {
            return true;
        }
        /// <summary>
        /// Always false, so this variant never claims a file during detection, even one whose
        /// header MSExchange2k.Detect accepts.
        /// </summary>
        public override bool Detect() {
            return false;
        }

    }

    #endregion


    #region MSExchange55

    /// <summary>
    /// Microsoft Exchange 5.5
    /// </summary>
    [Serializable,
     FormatInfoAttribute("Microsoft Exchange", "MS Exchange 5.5", ""),
     FormatSchema(typeof(MSExchange55Schema))]
    public class MSExchange55 : TextFormat {

        #region Variables

        /// <summary>
        /// Holds the header fields of the message being read; each following recipient line reuses
        /// them.
        /// </summary>
        private MSExchange55Schema current;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the MSEX5 format
        /// </summary>
        public MSExchange55() : base() { }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the current log item
        /// </summary>
        public override object Current {
            get { return current; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Open the log file
        /// </summary>
        /// <returns>Returns true if the log file opened successfully, otherwise false</returns>
        public override bool Open() {
            // A fresh record means no header is set when the file starts, so a short first data
            // line is reported as a field-count issue.
            current = new MSExchange55Schema();
            return base.Open();
        }

        /// <summary>
        /// Close the log file
        /// </summary>
        public override void Close() {
            base.Close();
            current = null;
        }

        /// <summary>
        /// Detects the log file format
        /// </summary>
        /// <returns>Returns true if the format of the log file is valid, otherwise false</returns>
        public override bool Detect() {
            try {

                using (StreamReader sr = new StreamReader(GetStream())) {
                    string line = sr.ReadLine();
                    // Accepts a first line that starts with "c=" in any case. An empty stream
                    // throws on null and is caught below.
                    if (line.StartsWith("c=", StringComparison.OrdinalIgnoreCase)) {
                        return true;
                    } else {
                        return false;
                    }

                }

            }
            catch (Exception ex) {
                Issues.Add(new Issue(ex));
                return false;
            }
        }

        /// <summary>
        /// Parses a line of the log file
        /// </summary>
        /// <param name="line">The line of the log file to parse</param> 
        /// <returns>Returns true if successful, false if failed</returns>
        /// <remarks>If the line is an invalid line it will still return true as no issue</remarks>
        protected override bool Parse(string line) {
            try {

                // An empty line ends the current message
                if (line == "") {
                    // Defaults ends the current message, so the next full-length line starts a new
                    // one.
                    current.Defaults();
                    return false;
                }
                string[] fields = line.Split('\t');

                // A line with the schema's full field count is a message header. It fills the
                // shared fields and falls through to return false; only recipient lines return
                // true.
                if (fields.Length == current.Count()) {
                    current.MsgID = fields[0];
                    int num = 0;
                    if (fields[1] != "-" && !int.TryParse(fields[1], out num)) return Issues.AddIssue("Event ID", fields[1], line);
                    current.EventID = num;
                    DateTime dt;
                    if (!TryDateTime(fields[2], out dt)) return Issues.AddIssue("DateTime", fields[2], line);
                    // The time is stored as parsed, with no UTC conversion, unlike the 2000/2003
                    // parser.
                    current.DateTime = dt;
                    current.GatewayName = fields[3];
                    current.PartnerName = fields[4];
                    current.RemoteID = fields[5];
                    current.Sender = fields[6];
                    num = 0;
                    if (fields[7] != "-" && !int.TryParse(fields[7], out num)) return Issues.AddIssue("Priority", fields[7], line);
                    current.Priority = num;
                    long size = 0;
                    if (fields[8] != "-" && !long.TryParse(fields[8], out size)) return Issues.AddIssue("Length", fields[8], line);
                    current.Length = size;
                    // NoRecip is 1 when column 12 is empty, 0 when it is "-", and the parsed
                    // number otherwise. Columns 9 to 11 are not read.
                    num = 1;
                    if (fields[12] != "") {
                        num = 0;
                        if (fields[12] != "-" && !int.TryParse(fields[12], out num)) {
                            return Issues.AddIssue("No Recip", fields[12], line);
                        }
                    }
                    current.NoRecip = num;

                }
                else if (current.MsgID == null || current.MsgID == "-") {
                    return Issues.AddFieldCountIssue(current.Count(), fields.Length, line);
                }
                else {
                    // Recipient line: the first column is the address, and the header fields stay
                    // from the last full line, so each recipient yields a record paired with its
                    // message.
                    current.Recipient = fields[0];
                    int num = 0;
                    // The status column is optional: if it is missing, empty or "-", RRStatus is
                    // 0.
                    if (fields.Length > 1 && fields[1] != "" && fields[1] != "-" && !int.TryParse(fields[1], out num)) return Issues.AddIssue("RR Status", fields[1], line);
                    current.RRStatus = num;
                    current.Subject = "-";
                    return true;
                }
                return false;

            }
            catch (Exception ex) {
                Issues.Add(new Issue(ex, line));
                return false;
            }
        }

        #endregion
    }

    #endregion

    #region MSExchange2007

    /// <summary>
    /// Microsoft Exchange 2007+
    /// </summary>
    /// <remarks>
    /// v8.2 (2007) => Microsoft Exchange 6.5/Exchange 2007 RTM
    /// v8.3 (2007) => Microsoft Exchange 2007 SP1
    /// v14.0 (2010) => Exchange Server 2010 RTM
    /// v14.1 (2010) => Exchange Server 2010 SP1
    /// v14.2 (2010) => Exchange Server 2010 SP2
    /// v14.3 (2010) => Exchange Server 2010 SP3
    /// </remarks>
    [Serializable,
     FormatInfoAttribute("Microsoft Exchange", "MS Exchange 2007", ""),
     FormatSchema(typeof(MSExchange2007Schema)),
     W3Software("Microsoft Exchange Server"),
     W3Version("8.*")
    ]
    public class MSExchange2007 : W3Format {

        #region Variables

        /// <summary>
        /// Pending addresses from the current row's recipient-address column, handed out by
        /// FoundHit.
        /// </summary>
        private MSExchange2007Schema current;
        private List<string> recipients;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the MSEX2007 format
        /// </summary>
        public MSExchange2007()
            : base() { }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the current log item
        /// </summary>
        public override object Current {
            get { return current; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Opens the log file
        /// </summary>
        /// <returns>Returns true if the log file opened successfully, otherwise false</returns>
        public override bool Open() {
            // Comma separator and double-quote qualifier are set before base.Open, so the base
            // reader splits fields with them.
            Separator = ",";
            FieldQualifiers = new[] { '"' };
            recipients = new List<string>();
            current = new MSExchange2007Schema();
            return base.Open();
        }

        /// <summary>
        /// Closes the log file
        /// </summary>
        public override void Close() {
            base.Close();
            recipients = null;
            current = null;
        }
        /// <summary>
        /// Fills the shared record from the named columns, then returns false. The recipients it
        /// queues are handed out through More and FoundHit. An unreadable date or IP returns the
        /// result of Issues.AddIssue instead.
        /// </summary>
        protected override bool Convert(string line) {
            DateTime dt;
            // date-time must be ISO 8601. An empty client-ip or server-ip becomes IPHelper.Blank,
            // but non-empty text must parse.
            if (!LoaderSupport.TryISO8601DateTime(this["date-time"], out dt)) return Issues.AddIssue("date-time", this["date-time"], line);
            current.DateTime = dt;
            IPAddress ip;
            if (this["client-ip"] != "") {
                if (!IPAddress.TryParse(this["client-ip"], out ip)) return Issues.AddIssue("client-ip", this["client-ip"], line);
            }
            else {
                ip = IPHelper.Blank;
            }
            current.ClientIP = ip;
            current.ClientHostName = this["client-hostname"];
            if (this["server-ip"] != "") {
                if (!IPAddress.TryParse(this["server-ip"], out ip)) return Issues.AddIssue("server-ip", this["server-ip"], line);
            }
            else {
                ip = IPHelper.Blank;
            }
            current.ServerIP = ip;
            current.ServerHostName = this["server-hostname"];
            current.SourceContext = this["source-context"];
            current.ConnectorID = this["connector-id"];
            current.Source = this["source"];
            current.EventID = this["event-id"];
            int num;
            // Numeric columns here are lenient: text that does not parse becomes 0 without
            // reporting an issue.
            if (!int.TryParse(this["internal-message-id"], out num)) {
                num = 0;
            }
            current.InternalMessageID = num;
            current.MessageID = this["message-id"];
            // Each ';'-separated piece is appended to the queue, empty pieces included. "a;b"
            // queues two addresses, and an empty column queues one empty address. Items still
            // waiting from an earlier row are kept ahead of them.
            foreach (var recip in this["recipient-address"].Split(';')) {
                recipients.Add(recip);
            }
            current.RecipientStatus = this["recipient-status"];
            // StatusCode is the number before the first space, with quotes and spaces trimmed. For
            // example, "550 5.1.1 User unknown" gives 550. A status with no space, or a
            // non-numeric prefix, gives 0.
            if (this["recipient-status"].Contains(" ")) {
                var tmp = this["recipient-status"];
                tmp = tmp.Substring(0, tmp.IndexOf(' ')).Trim('\'',' ');
                if (!int.TryParse(tmp, out num)) {
                    num = 0;
                }
                current.StatusCode = num;
            }
            else {
                current.StatusCode = 0;
            }
            
            long size;
            if (!long.TryParse(this["total-bytes"], out size)) {
                size = 0;
            }
            current.Size = size;
            if (!int.TryParse(this["recipient-count"], out num)) {
                num = 0;
            }
            current.RecipientCount = num;
            current.RelatedRecipientAddress = this["related-recipient-address"];
            current.Reference = this["reference"];
            current.Subject = this["message-subject"];
            current.Sender = this["sender-address"];
            current.ReturnPath = this["return-path"];
            current.MessageInfo = this["message-info"];
            // Columns that only later schema versions carry are set to empty or Blank, so the
            // shared schema never keeps stale values from another format.
            current.Directionality = "";
            current.TenantID = "";
            current.OriginalClientIP = IPHelper.Blank;
            current.OriginalServerIP = IPHelper.Blank;
            current.CustomData = "";

            return false;
        }
        /// <summary>
        /// Reports more data while queued recipients remain, even if the base reader has nothing
        /// left.
        /// </summary>
        public override bool More() {
            return recipients.Count > 0 || base.More();
        }

        /// <summary>
        /// Takes recipients in order: the first queued address becomes Recipient and is removed.
        /// The base is consulted only once the queue is empty.
        /// </summary>
        public override bool FoundHit() {
            if (recipients.Count > 0) {
                current.Recipient = recipients[0];
                recipients.RemoveAt(0);
                return true;
            }
            return base.FoundHit();
        }

        #endregion
    }

    #endregion

    /// <summary>
    /// Microsoft Forefront Protection
    /// </summary>
    /// <remarks>
    /// 11 => Forefront Protection for Exchange 2010
    /// </remarks>
    [Serializable,
     FormatInfoAttribute("Microsoft Forefront Protection", "Forefront Protection for Exchange 2010", ""),
     FormatSchema(typeof(MicrosoftForefrontProtectionExchange2010Schema)),
     W3Software("Microsoft Forefront Protection"),
     W3Version("11.*")
    ]
    public class MicrosoftForefrontProtectionExchange2010Format : W3Format {

        #region Variables

        /// <summary>
        /// Same single-record pattern as the Exchange parsers; recipients holds addresses split
        /// from a multi-address Recipient column.
        /// </summary>
        private MicrosoftForefrontProtectionExchange2010Schema current;
        private List<string> recipients;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the MicrosoftForefrontProtectionExchange2010Format format
        /// </summary>
        public MicrosoftForefrontProtectionExchange2010Format()
            : base() { }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the current log item
        /// </summary>
        public override object Current {
            get { return current; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Opens the log file
        /// </summary>
        /// <returns>Returns true if the log file opened successfully, otherwise false</returns>
        public override bool Open() {
            current = new MicrosoftForefrontProtectionExchange2010Schema();
            recipients = new List<string>();
            // Only the separator is set; unlike the Exchange classes, no field qualifier is
            // assigned.
            Separator = ",";
            return base.Open();
        }

        /// <summary>
        /// Closes the log file
        /// </summary>
        public override void Close() {
            base.Close();
            recipients = null;
            current = null;
        }
        /// <summary>
        /// A row is accepted only once header field names are known and it has at least one fewer
        /// value than there are headers. For example, 17 headers accept 16 or more values, so a
        /// missing final column still passes.
        /// </summary>
        protected override bool Verify(string[] values) {
            return W3HeaderFields != null && !(values.Length < W3HeaderFields.Length - 1);
        }

        public override bool More() {
            return recipients.Count > 0 || base.More();
        }

        public override bool FoundHit() {
            if (recipients.Count > 0) {
                current.Recipient = recipients[0];
                recipients.RemoveAt(0);
                return true;
            }
            return base.FoundHit();
        }

        /// <summary>
        /// The timestamp must match the exact pattern, with milliseconds and a literal Z; otherwise
        /// the row is rejected with no issue recorded.
        /// </summary>
        protected override bool Convert(string line) {
            DateTime dt;
            if (!TryDateTime(this["Timestamp"], "yyyy-MM-dd'T'HH:mm:ss.fff'Z'", out dt)) {
                return false;
            }
            current.DateTime = dt;
            // Endpoints and EnteredOrgFromIP default to Blank (port 0) and are replaced only when
            // parsing succeeds; failures are not reported.
            current.LocalEndpoint = new IPEndPoint(IPHelper.Blank, 0);
            current.RemoteEndpoint = new IPEndPoint(IPHelper.Blank, 0);
            IPEndPoint ep;
            if (IPHelper.TryParseEndPoint(this["LocalEndpoint"], out ep)) {
                current.LocalEndpoint = ep;
            }
            if (IPHelper.TryParseEndPoint(this["RemoteEndpoint"], out ep)) {
                current.RemoteEndpoint = ep;
            }
            IPAddress ip;
            current.EnteredOrgFromIP = IPHelper.Blank;
            if (IPAddress.TryParse(this["EnteredOrgFromIP"], out ip)) {
                current.EnteredOrgFromIP = ip;
            }
            current.SessionId = this["SessionId"];
            current.MessageId = this["MessageId"];
            current.Sender = this["P1FromAddress"];
            current.Recipient = this["Recipient"];
            // A Recipient containing ';' is split, with empty entries dropped, into a cleared
            // queue, and Recipient is blanked. For example, "a@x;b@y;" queues two addresses for
            // FoundHit. A single address stays in Recipient and leaves the queue untouched.
            if (current.Recipient.Contains(";")) {
                recipients.Clear();
                recipients.AddRange(current.Recipient.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
                current.Recipient = "";
            }
            // P2FromAddresses keeps every non-empty ';'-separated address as an array on the
            // record.
            current.P2FromAddresses = this["P2FromAddresses"].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            current.Agent = this["Agent"];
            current.Event = this["Event"];
            current.Action = this["Action"];
            current.SmtpResponse = this["SmtpResponse"];
            current.Reason = this["Reason"];
            current.ReasonData = this["ReasonData"];
            current.Diagnostics = this["Diagnostics"];

            // Returns true, unlike the Exchange Convert methods, which return false after filling
            // the record.
            return true;

        }

        #endregion

    }

    /// <summary>
    /// Microsoft Exchange 2010
    /// </summary>
    /// <remarks>
    /// v>=14.0 => Exchange Server 2010
    /// </remarks>
    [Serializable,
     FormatInfoAttribute("Microsoft Exchange", "MS Exchange 2010", ""),
     FormatSchema(typeof(MSExchange2007Schema)),
     W3Software("Microsoft Exchange Server"),
     W3Version("1*")
    ]
    public class MSExchange2010 : W3Format {

        #region Variables

        /// <summary>
        /// Uses the 2007 schema type; the columns that 2007 blanks out are read from the row here.
        /// </summary>
        private MSExchange2007Schema current;
        private List<string> recipients;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the MSEX format
        /// </summary>
        public MSExchange2010()
            : base() { }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the current log item
        /// </summary>
        public override object Current {
            get { return current; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Opens the log file
        /// </summary>
        /// <returns>Returns true if the log file opened successfully, otherwise false</returns>
        public override bool Open() {
            // As in the 2007 parser, separator and qualifier are set before base.Open, and the
            // queue and record are rebuilt.
            Separator = ",";
            FieldQualifiers = new[] { '"' };
            recipients = new List<string>();
            current = new MSExchange2007Schema();
            return base.Open();
        }


        /// <summary>
        /// Closes the log file
        /// </summary>
        public override void Close() {
            base.Close();
            recipients = null;
            current = null;
        }

        /// <summary>
        /// Follows the same steps and fallbacks as the 2007 Convert, and additionally reads
        /// directionality, tenant-id, the original IPs and custom-data.
        /// </summary>
        protected override bool Convert(string line) {
            DateTime dt;
            if (!LoaderSupport.TryISO8601DateTime(this["date-time"], out dt)) return Issues.AddIssue("date-time", this["date-time"], line);
            current.DateTime = dt;
            IPAddress ip;
            if (this["client-ip"] != "") {
                if (!IPAddress.TryParse(this["client-ip"], out ip)) return Issues.AddIssue("client-ip", this["client-ip"], line);
            }
            else {
                ip = IPHelper.Blank;
            }

            current.ClientIP = ip;
            current.ClientHostName = this["client-hostname"];
            if (this["server-ip"] != "") {
                if (!IPAddress.TryParse(this["server-ip"], out ip)) return Issues.AddIssue("server-ip", this["server-ip"], line);
            }
            else {
                ip = IPHelper.Blank;
            }
            current.ServerIP = ip;
            current.ServerHostName = this["server-hostname"];
            current.SourceContext = this["source-context"];
            current.ConnectorID = this["connector-id"];
            current.Source = this["source"];
            current.EventID = this["event-id"];
            int num;
            if (!int.TryParse(this["internal-message-id"], out num)) {
                num = 0;
            }
            current.InternalMessageID = num;
            current.MessageID = this["message-id"];
            foreach (var recip in this["recipient-address"].Split(';')) {
                recipients.Add(recip);
            }
            current.RecipientStatus = this["recipient-status"];
            if (this["recipient-status"].Contains(" ")) {
                var tmp = this["recipient-status"];
                tmp = tmp.Substring(0, tmp.IndexOf(' ')).Trim('\'', ' ');
                if (!int.TryParse(tmp, out num)) {
                    num = 0;
                }
                current.StatusCode = num;
            }
            else {
                current.StatusCode = 0;
            }
            long size;
            if (!long.TryParse(this["total-bytes"], out size)) {
                size = 0;
            }
            current.Size = size;
            if (!int.TryParse(this["recipient-count"], out num)) {
                num = 0;
            }
            current.RecipientCount = num;
            current.RelatedRecipientAddress = this["related-recipient-address"];
            current.Reference = this["reference"];
            current.Subject = this["message-subject"];
            current.Sender = this["sender-address"];
            current.ReturnPath = this["return-path"];
            current.MessageInfo = this["message-info"];
            current.Directionality = this["directionality"];
            current.TenantID = this["tenant-id"];
            // Original client and server IPs fall back to Blank when empty or unparsable, and no
            // issue is reported, unlike client-ip and server-ip above.
            if (!IPAddress.TryParse(this["original-client-ip"], out ip)) {
                ip = IPHelper.Blank;
            }

            current.OriginalClientIP = ip;
            if (!IPAddress.TryParse(this["original-server-ip"], out ip)) {
                ip = IPHelper.Blank;
            }
            current.OriginalServerIP = ip;
            current.CustomData = this["custom-data"];

            return false;
        }

        /// <summary>
        /// Pending recipients keep the reader going after the base input ends.
        /// </summary>
        public override bool More() {
            return recipients.Count > 0 || base.More();
        }

        /// <summary>
        /// Drains the recipient queue first, in order, before asking the base for another hit.
        /// </summary>
        public override bool FoundHit() {
            if (recipients.Count > 0) {
                current.Recipient = recipients[0];
                recipients.RemoveAt(0);
                return true;
            }
            return base.FoundHit();
        }

        #endregion
    }


}
