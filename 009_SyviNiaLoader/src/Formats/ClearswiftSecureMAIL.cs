/*
 * Reads the audit log of a Clearswift SECURE Email Gateway, where each data line holds ten comma-
 * or tab-separated fields, some of them in double quotes. Header lines are skipped, and each data
 * line becomes one record whose event code is turned into a type, a source and a description by
 * EventLookupSetter. A recipient field holding several comma-separated addresses is split into
 * FDest; the first address goes out with the line and the others are emitted on later calls
 * through MultiHits. Open creates the record and queue, Clear empties the queue and Close drops
 * both.
 */
#region

using System;
using System.Collections;
using System.IO;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;
using JetBrains.Annotations;

#endregion

namespace SyviNia.Loader.Formats {
    [PublicAPI]
    [Serializable]
    [FormatInfo("Clearswift", "SECURE Email Gateway", "-")]
    [FormatSchema(typeof(ClearswiftSecureMAILSchema))]
    public class ClearswiftSecureMAIL : TextFormat {
        #region Variables

        /// <summary>
        /// The single record instance exposed through Current; each call overwrites its fields.
        /// </summary>
        private ClearswiftSecureMAILSchema current;
        /// <summary>
        /// Recipients of the last multi-recipient line that have not been emitted yet; while it
        /// holds entries, Parse ignores its input and returns these first.
        /// </summary>
        public ArrayList FDest;

        #endregion

        #region Constructors and destructors

        public ClearswiftSecureMAIL() {
        }

        public override object Current {
            get {
                return current;
            }
        }

        #endregion

        #region Methods

        public override bool Open() {
            current = new ClearswiftSecureMAILSchema();
            FDest = new ArrayList();
            return base.Open();
        }

        public override void Close() {
            base.Close();

            // Close empties FDest without a null check, so it relies on Open having run first.
            FDest.Clear();
            FDest = null;
            current = null;
        }

        /// <summary>
        /// Empties pending recipients so none carry over into whatever is read after the reset.
        /// </summary>
        public override void Clear() {
            if(FDest != null) {
                FDest.Clear();
            }

            base.Clear();
        }

        /// <summary>
        /// The &amp;&amp; binds tighter than ||, so a first line starting with "Timestamp" is
        /// accepted on its own, while a "#Fields: x-date" line must also mention x-messageid; any
        /// exception while reading is recorded and counts as not detected.
        /// </summary>
        public override bool Detect() {
            try {
                using(var sr = new StreamReader(GetStream())) {
                    var line = sr.ReadLine();

                    return line.StartsWith("Timestamp", StringComparison.Ordinal) || line.StartsWith("#Fields: x-date", StringComparison.Ordinal) && line.Contains("x-messageid");
                }
            }
            catch(Exception e) {
                Issues.Add(new Issue(e));
                return false;
            }
        }

        protected override bool Parse(string line) {
            // While queued recipients remain, the next one replaces the Recipient and all other
            // fields stay from the line they came from; MultiHits stays true until this call takes
            // the last one.
            if(FDest.Count > 0) {
                current.Recipient = FDest[0].ToString();
                FDest.RemoveAt(0);
                if(FDest.Count == 0) {
                    MultiHits = false;
                } else {
                    MultiHits = true;
                }
                return true;
            }

            // Both the W3C-style "#Fields:" header and the "Timestamp" column-title line produce
            // no record.
            if(line.StartsWith("#Fields:", StringComparison.Ordinal)) {
                return false;
            }

            if(line.StartsWith("Timestamp", StringComparison.Ordinal)) {
                return false;
            }

            // Comma separation is tried first and tab separation as the fallback; the line is
            // accepted only if either gives exactly ten fields, otherwise a field-count Issue is
            // recorded.
            var output = LoaderSupport.ExtractQualified(line, ",", '"');
            if(output.Length != 10) {
                output = LoaderSupport.ExtractQualified(line, "\t", '"');
                if(output.Length != 10) {
                    return Issues.AddFieldCountIssue(10, output.Length, line);
                }
            }

            // Field order is timestamp, event code, message ID, peer ID, sender, recipients,
            // subject, outcome, attachments and encryption type.
            DateTime dt;
            if(!TryDateTime(output[0], out dt)) {
                return Issues.AddIssue("Timestamp", output[0], line);
            }
            current.DateTime = dt;
            current.Event = output[1];
            // Must follow the assignment of output[1], since the lookup fills the fields derived
            // from that event code.
            EventLookupSetter(output[1]);
            current.MessageID = output[2];
            current.PeerID = output[3];
            current.Sender = output[4];
            var recipient = output[5];
            // For "a@x, b@y" the trimmed addresses a@x and b@y are queued, a@x is returned with
            // this record and b@y on the next call.
            if(recipient.Contains(",")) {
                var RcptSplit = LoaderSupport.ExtractStrings(recipient, ",");
                for(var i = 0; i < RcptSplit.Length; i++) {
                    FDest.Add(RcptSplit[i].Trim());
                }
                current.Recipient = FDest[0].ToString();
                FDest.RemoveAt(0);
                MultiHits = true;
            } else {
                current.Recipient = recipient;
            }
            current.Subject = output[6];
            current.MessageOutcome = output[7];
            // The attachment field can itself list several names separated by commas; they are
            // split and trimmed into separate entries.
            current.Attachments = LoaderSupport.ExtractStringsAndTrim(output[8], ",");
#pragma warning disable 612
            current.EncryptionType = output[9];
#pragma warning restore 612
            return true;
        }

        private void EventLookupSetter(string _event) {
            switch(_event) {
                //Inbound
                case "IACPT":
                    current.EventType = "audit2.1";
                    current.RaisedBy = "Inbound sendmail";
                    current.EventDes = "Message accepted";
                    break;
                case "IRJCT":
                    current.EventType = "audit1.1";
                    current.RaisedBy = "Inbound sendmail";
                    current.EventDes = "Message rejected";
                    break;
                // Codes from here to EARCH describe what the policy engine did with a message,
                // such as delivery, quarantine, splitting or encryption.
                case "EDLVR":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Mail policy engine";
                    current.EventDes = "Message passed on to DS for delivery";
                    break;
                case "EDELT":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Mail policy engine";
                    current.EventDes = "Message discarded";
                    break;
                case "ENDVR":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Mail policy engine";
                    current.EventDes = "Non-delivered";
                    break;
                case "EQUAR":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Mail policy engine";
                    current.EventDes = "Quarantined";
                    break;
                case "ERCRY":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Mail policy engine";
                    current.EventDes = "Recovery area";
                    break;
                case "ERLYT":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Mail policy engine";
                    current.EventDes = "Relay-To";
                    break;
                case "ESPLT":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Mail policy engine";
                    current.EventDes = "Split";
                    break;
                case "EDCRY1":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Mail policy engine";
                    current.EventDes = "Decrypted SMIME";
                    break;
                case "EDCRY2":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Mail policy engine";
                    current.EventDes = "Decrypted PGP";
                    break;
                case "EDCRY3":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Mail policy engine";
                    current.EventDes = "Decrypted SMIME and PGP";
                    break;
                case "EENCR":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Mail policy engine";
                    current.EventDes = "Encrypted";
                    break;
                case "ESPLE":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Mail policy engine";
                    current.EventDes = "Split for encryption";
                    break;
                case "EEFAIL":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Mail policy engine";
                    current.EventDes = "Endpoint failed to apply";
                    break;
                case "EEMISS":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Mail policy engine";
                    current.EventDes = "Missing endpoint";
                    break;
                case "EARCH":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Mail policy engine";
                    current.EventDes = "Archive-To-Server";
                    break;
                case "ESBCC":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Mail policy engine";
                    current.EventDes = "Send a copy (BCC)";
                    break;
                // These codes record actions taken on a message through message management after
                // it was held.
                case "MRPSS":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Message management";
                    current.EventDes = "Reprocessed";
                    break;
                case "MRLSE":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Message management";
                    current.EventDes = "Release";
                    break;
                case "MFRWD":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Message management";
                    current.EventDes = "Forward";
                    break;
                case "MNDVR":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Message management";
                    current.EventDes = "Non-deliver";
                    break;
                case "MDELT":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Message management";
                    current.EventDes = "Delete";
                    break;
                case "MMDLT":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Message management";
                    current.EventDes = "Mark for delete";
                    break;
                case "MEXPY":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Message management";
                    current.EventDes = "Set expiry";
                    break;
                // These PMM tracking codes record a user's own release or delete, or an automatic
                // release.
                case "PMMRE":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "PMM tracking event";
                    current.EventDes = "PMM User release";
                    break;
                case "PMMDE":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "PMM tracking event";
                    current.EventDes = "PMM User delete";
                    break;
                case "PMMAR":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "PMM tracking event";
                    current.EventDes = "PMM Auto release";
                    break;
                //Outbound
                case "OACPT":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Outbound sendmail";
                    current.EventDes = "Accepted for processing";
                    break;
                case "ORTRY":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Outbound sendmail";
                    current.EventDes = "Delivery failed for destination domain, will retry later";
                    break;
                case "ODVRD":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Outbound sendmail";
                    current.EventDes = "Delivered";
                    break;
                case "ONDVR":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Outbound sendmail";
                    current.EventDes = "Non-delivery";
                    break;
                case "ODONE":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Outbound sendmail";
                    current.EventDes = "Finished process the message";
                    break;
                case "ODELT":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Outbound sendmail";
                    current.EventDes = "Message deleted from queue";
                    break;
                //Additional event types
                case "ERECOR":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Mail policy engine";
                    current.EventDes = "Encryption method (Audit 4.1 record type enc1 converted into audit 3.1)";
                    break;
                case "EPORTAL":
                    current.EventType = "audit3.1";
                    current.RaisedBy = "Mail policy engine";
                    current.EventDes = "Encryption portal (RelayTo an encryption portal action converted into audit 3.1)";
                    break;
                // An unknown code blanks all three fields so values from the previous record do
                // not remain on this one.
                default:
                    current.EventType = "";
                    current.RaisedBy = "";
                    current.EventDes = "";
                    break;
            }
        }
        #endregion
    }
}
