/*
 * Reads firewall log exports in which one header line names the columns and every later line holds
 * one record. Parse recognises a header line by its first word, picks a separator and the column
 * list from it, and reports column names it does not know. Any other line goes to base.Parse, but
 * only once a header has been stored. Extract splits a data line and merges or pads the fields
 * until their count matches the header. Convert fills a fresh CheckPointFWSchema, exposed through
 * Current, from the named columns, usually taking the first non-empty value among several alias
 * columns. The date format that last worked persists between lines until Open resets it.
 */
using System;

using System.IO;
using System.Net;
using System.Collections.Generic;

using SyviNia.Controls;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// The attributes tie this loader to display text and to CheckPointFWSchema, the type of the
    /// record that Convert builds and Current returns.
    /// </summary>
    [Serializable]
    [FormatInfo("CheckPoint Firewall", "Firewall-1 & NG", "-")]
    [FormatSchema(typeof(CheckPointFWSchema))]
    public class Firewall1NormalFormat : W3Format
    {
        /// <summary>
        /// Record for the line converted most recently. Convert replaces it on every call, Open and
        /// Detect start a blank one, and Close sets it to null, so Current returns null after
        /// Close.
        /// </summary>
        protected CheckPointFWSchema current;
        /// <summary>
        /// Date format tried first for each line's timestamp and for login_timestamp. Open sets it
        /// to dtFormat1. When a timestamp fails, Convert switches it to the other format, and the
        /// switch stays in place for later lines. A file that uses the second shape throughout
        /// therefore pays for only one failed attempt.
        /// </summary>
        private string dtFormat;
        /// <summary>
        /// Day of one or two digits, abbreviated month name and four-digit year written together
        /// with no separators, then a space and a 24-hour time with a one- or two-digit hour.
        /// Segment time is always parsed with this same pattern.
        /// </summary>
        private string dtFormat1 = "dMMMyyyy H:mm:ss";
        /// <summary>
        /// Same time part as dtFormat1, but day, month name and two-digit year are joined by
        /// hyphens.
        /// </summary>
        private string dtFormat2 = "d-MMM-yy H:mm:ss";

        public Firewall1NormalFormat() : base() { }

        #region Loader Methods

        /// <summary>
        /// Typed as object so the base loader can hand the record on without knowing the schema. It
        /// holds whatever Convert built last, or null after Close.
        /// </summary>
        public override Object Current
        {
            get { return current; }
        }

        /// <summary>
        /// Resets per-file state before the base opens the source: the first date format, a blank
        /// record, an empty separator and case-insensitive matching. The result is whatever
        /// base.Open returns.
        /// </summary>
        public override bool Open()
        {
            dtFormat = dtFormat1;
            current = new CheckPointFWSchema();
            // An empty separator lets the next header line seen by Parse choose one. Extract also
            // chooses one itself, but only while the separator is still empty.
            Separator = "";
            IgnoreCase = true;
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            // The record is released only after base.Close has run, so Current reads null from
            // this point on.
            current = null;
        }

        /// <summary>
        /// Checks the first two lines of the stream. The first line is passed to Parse only for its
        /// side effects: if it is a header, that stores the separator and the column list. The
        /// second line's Parse result decides detection. Any exception, whether from reading or
        /// from splitting, is recorded as an issue and reported as not detected instead of being
        /// thrown.
        /// </summary>
        public override bool Detect()
        {
            try
            {
                using (StreamReader sr = new StreamReader(GetStream()))
                {
                    // Parse returns false for a header line even when the header is accepted, so
                    // this result is discarded. If the first line is not a header, the second line
                    // meets the missing-header check in Parse and detection fails.
                    Parse(sr.ReadLine()); //ignore first line
                    // Set here as well because Detect does not call Open, so the case-insensitive
                    // lookups also hold during detection.
                    IgnoreCase = true;
                    current = new CheckPointFWSchema();
                    return Parse(sr.ReadLine());
                }
            }
            catch (Exception ex)
            {
                // Detection failures become issues rather than exceptions, so a caller trying
                // several formats can move on to the next one.
                Issues.Add(new Issue(ex));
                return false;
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Splits a data line and tries to return exactly as many fields as the header has. It
        /// first chooses a separator if none is set. It then collapses separator-plus-space pairs,
        /// blanks placeholder values, and either merges overflow into known free-text columns or
        /// pads a short row. Rows that none of these steps can fix are returned with their own
        /// length.
        /// </summary>
        protected override string[] Extract(string line)
        {
            // Delimiters are tried in the listed order, and the first whose split gives at least
            // the header's field count is kept. Example: with a seven-name header, the line
            // a;b;c;d;e;f;g gives one field for ", " and for ",", but seven for ";", so ";"
            // becomes the separator. If no delimiter qualifies, the separator stays empty.
            if (Separator == null || Separator == "")
            {
                string[] delimiters = new string[] { ", ", ",", ";", "\t", " ", "|" };

                foreach (string sep in delimiters)
                {
                    if (LoaderSupport.ExtractQuotes(line, sep).Length >= W3HeaderFields.Length)
                    {
                        Separator = sep;
                        break;
                    }
                }

            }

            // needFields records that separator-plus-space pairs were turned into plain spaces
            // before the split. That step can leave fewer fields than the header, and only then is
            // a short row padded further down.
            bool needFields = false;
            // With "," as the separator, each ", " becomes a single space, so a comma-and-space
            // list inside a value stays in one field. Example: a,b, c,d becomes a,b c,d and splits
            // into the three fields a, "b c" and d.
            if (Separator == ",")
            {
                if (line.Contains(", "))
                {
                    line = line.Replace(", ", " ");
                    needFields = true;
                }
            }
            else if (Separator == ";")
            {
                // Same treatment as the comma case: each "; " becomes a space before splitting on
                // ";".
                if (line.Contains("; "))
                {
                    line = line.Replace("; ", " ");
                    needFields = true;
                }
            }

            // Splits the possibly rewritten line on the chosen separator using
            // LoaderSupport.ExtractQuotes.
            string[] extractedFields = LoaderSupport.ExtractQuotes(line, Separator);

            // The placeholders "-" and "******", and any null entry, all become empty strings.
            // Later checks then compare with "" only, and GatherLong reads these fields as zero.
            for (int j = 0; j < extractedFields.Length; j++)
            {
                if (extractedFields[j] == "-" || extractedFields[j] == null || extractedFields[j] == "******")
                    extractedFields[j] = "";
            }


            // Longer rows are shortened by merging overflow, in turn, into the ike notification,
            // resource and info columns, then by dropping one trailing empty field. Shorter rows
            // are padded only when needFields is set.
            if (extractedFields.Length != W3HeaderFields.Length)
            {

                if (extractedFields.Length > W3HeaderFields.Length)
                {
                    // concatenate to IKE Notification & Resource columns to make the line the right length.
                    int index = IndexOfInHeader("ike notification");
                    // The IKE notification field takes the field after it exactly once, joined by
                    // ". ", when the notification is non-empty and a following field exists.
                    // Example: "phase failed" followed by "retry" becomes "phase failed. retry",
                    // and the row loses one field.
                    if (index > -1 && extractedFields[index] != "" && extractedFields[index] != "-" && index + 1 < extractedFields.Length)
                    {
                        extractedFields[index] = extractedFields[index] + ". " + extractedFields[index + 1];
                        extractedFields = LoaderSupport.RemoveAField(extractedFields, index + 1);
                    }


                    index = IndexOfInHeader("resource");
                    // The resource merge runs only when both the resource field and the field
                    // after it are non-empty. Example: a four-name header with resource at index 2
                    // and the row a,b,p?x=1,y=2,z=3,d (six fields) gives colcnt 2. The resource
                    // field becomes p?x=1;y=2 and then p?x=1;y=2;z=3, leaving a,b,p?x=1;y=2;z=3,d.
                    if (index > -1 && index + 1 < extractedFields.Length && extractedFields[index] != "" && extractedFields[index + 1] != "")
                    {
                        // The excess is measured once, before the loop. Each pass moves one field
                        // into the resource column and removes it, so the row shrinks by exactly
                        // colcnt.
                        int colcnt = extractedFields.Length - W3HeaderFields.Length;
                        for (int z = 1; z <= colcnt; z++)
                        {
                            if (index + 1 <= extractedFields.Length)
                            {
                                extractedFields[index] = extractedFields[index] + ";" + extractedFields[index + 1];
                                extractedFields = LoaderSupport.RemoveAField(extractedFields, index + 1);
                            }
                        }
                        // Once the count matches, the row is returned at once, skipping the info
                        // merge and the trailing-empty trim below.
                        if (extractedFields.Length == W3HeaderFields.Length)
                            return extractedFields;
                    }


                    index = IndexOfInHeader("info");
                    int index2 = IndexOfInHeader("information");
                    // A column named info is preferred, and information is used only when the
                    // header has no info column. A negative index means the header has neither.
                    if (index > -1 || index2 > -1)
                    {
                        if (index < 0) { index = index2; }
                        // The info merge starts only when both the info field and the field after
                        // it are non-empty.
                        if (index + 1 <= extractedFields.Length && extractedFields[index] != "" && extractedFields[index + 1] != "")
                        {
                            int colcnt = extractedFields.Length - W3HeaderFields.Length;
                            // Each pass re-checks that the next field is non-empty. As soon as an
                            // empty field follows info, the remaining passes change nothing, so
                            // text after that gap stays in separate fields.
                            for (int z = 1; z <= colcnt; z++)
                            {
                                if (index + 1 <= extractedFields.Length && extractedFields[index + 1] != "")
                                {
                                    extractedFields[index] = extractedFields[index] + ";" + extractedFields[index + 1];
                                    extractedFields = LoaderSupport.RemoveAField(extractedFields, index + 1);
                                }
                            }
                        }
                    }


                    // At most one trailing empty field is removed, and only while the row has at
                    // least the header's count. A row can therefore still come out longer than the
                    // header.
                    if (extractedFields.Length >= W3HeaderFields.Length && extractedFields[extractedFields.Length - 1] == "")   // remove any trailing empty entry that results from an trailing "; "
                        extractedFields = LoaderSupport.RemoveAField(extractedFields, extractedFields.Length - 1);

                }
                else if (needFields)
                {
                    // Appends empty fields at the end until the header count is reached. Example:
                    // a five-name header and three fields after the collapse give two empty
                    // strings appended. A short row where nothing was collapsed is returned
                    // unpadded.
                    int bal = W3HeaderFields.Length - extractedFields.Length;
                    for (int z = 0; z < bal; z++)
                    {
                        extractedFields = LoaderSupport.InsertAField(extractedFields, extractedFields.Length, "");
                    }
                }
            }
            // The returned length can still differ from the header when the merges could not
            // absorb the overflow, or when a short row had no collapsed pair.
            return extractedFields;
        }

        /// <summary>
        /// Reads a named column as a long. Empty text returns true with 0, and numeric text returns
        /// true with its value. Any other text, such as 1.5k, leaves 0, because TryParse zeroes the
        /// output on failure, and the result is whatever Issues.AddIssue returns after recording
        /// the field name, the text and OriginalLogLine. Each numeric step in Convert stops the
        /// record by returning false exactly when this returns false.
        /// </summary>
        private bool GatherLong(string fieldname, out long tempLong)
        {
            tempLong = 0;
            return (this[fieldname] == "" ||
                long.TryParse(this[fieldname], out tempLong) ||
                Issues.AddIssue(fieldname, this[fieldname], OriginalLogLine));
        }

        /// <summary>
        /// Sorts lines into three kinds. Blank lines and lines starting with ten commas return
        /// false at once. Header lines, recognised by their first word, set the separator and the
        /// column list, report unknown names, and also return false. Every other line needs a
        /// stored header of at least three names and is handed to base.Parse, whose result is
        /// returned.
        /// </summary>
        protected override bool Parse(string line)
        {
            // Only an exactly empty string counts as blank here. A line of spaces goes on to the
            // checks below.
            if (line == "") // check for blank line
                return false;

            // The ordinal comparison needs the ten leading characters to be literally commas, so
            // such a row is dropped without being split or reported.
            if (line.StartsWith(",,,,,,,,,,", StringComparison.Ordinal))  // this tests for Smarttrack log apparent bug where first fields are blank.
                return false;

            #region Skip PPTP Vpn-1 events

            // always skip these lines
            if (line.StartsWith("num", StringComparison.OrdinalIgnoreCase) ||
                line.StartsWith("\"Num", StringComparison.OrdinalIgnoreCase) ||
                line.StartsWith("\"Date", StringComparison.OrdinalIgnoreCase) ||
                line.StartsWith("Record", StringComparison.OrdinalIgnoreCase) ||
                line.StartsWith("Clef", StringComparison.OrdinalIgnoreCase) ||
                line.StartsWith("product", StringComparison.OrdinalIgnoreCase))
            {
            #endregion

                // A line whose first word is num, "Num, "Date, Record, Clef or product, in any
                // letter case, is taken as the column header. Delimiters are tried in order, and
                // the first whose split gives more than five names becomes the separator. Example:
                // num,date,time,orig,type,foo,bar gives one name for ", " and seven for ",", so
                // "," wins.
                string[] delimiters = new string[] { ", ", ",", ";", "\t", " ", "|" };

                string[] myFields;

                foreach (string d in delimiters)
                {
                    myFields = LoaderSupport.ExtractQuotes(line, d);
                    // A header needs at least six names. If no delimiter gives that many, neither
                    // the separator nor the stored header changes, but the line is still treated
                    // as a header and returns false.
                    if (myFields.Length > 5)
                    {
                        Separator = d;
                        // The stored column names are what the known-field check below walks
                        // through, and what later data lines are matched against.
                        SetW3CHeaderFields(myFields);
                        break;
                    }
                }

                #region HeaderField String Array

                /* In 3.0.0.7 changed below to match ALL possible HeaderFields from Check Point Firewall including version R76.
                 * I.E. NOT ALL FIELDS ARE SUPPORTED BELOW.  This does NOT mean that the user will not be provided with those fields
                 * from the loader, it means that if they are NOT SUPPORTED BELOW then IT WILL NOT BE DISPLAYED.  This prevents the
                 * userinterface and all underlying code from completely breaking, which it has historically done.  To Support New Fields
                 * it is a simple matter of managing them and the header list.
                 * 
                 * We realize this does NOT give the user the ability to ignore fields they are not interested in, but it provides consistency
                 * in controled development, while enabling expedience of development in releasing updates.
                 * 
                 * We are aggressive in pursuing updates to include all fields and hope that our customers will occasionally pass changes along
                 * enhancing the Loader.  We have tried to design the loader in a manner that will enable customers to do so if they want to.
                 * Please understand support for manually collapsing the loader libraries is not a supported function of the SyviNia Loader at this time.
                 */

                //Key Fields 
                //num, dst, src, orig, type, action, i/f_dir, i/f_name, has_accounting, Alert, product, service, s_port, respflags, id:, records, duration, status_code, session:, cat_server, user, agent

                #region Master Header String Array

                //these are as of version 7
                string[] knownFields = { 
                                               "action", "additionals", "agent", "alert", "attack", "attack info", "bytes", "cat_server", "category", "certificate dn", "code", 
                                               "community", "cookiei", "cookier", "cpmad", "date", "dce-rpc interface uid", "decryption failure", "dst", "dstkeyid", "dstname", 
                                               "during_sec", "elapsed", "encryption fail reason", "encryption failure", "error notification", "fragments_dropped", "from", "i/f_dir", 
                                               "i/f_name", "icmp", "icmp-code", "icmp-type", "ike ids", "ike log", "ike notification", "ike", "ip pool", "ip_id", "ip_len", "ip_offset", 
                                               "len", "message", "message_info", "methods", "msgid", "nat_addtnl_rulenum", "nat_rulenum", "negotiation id", "num", "orig", "orig_from", 
                                               "orig_to", "packets", "partner", "peer gateway", "port", "product", "proto", "reason", "reject_category", "res_action", "resource", 
                                               "rpc_prog", "rule", "s_port", "scheme", "service", "spi", "src", "srckeyid", "srcname", "start_time", "sys_msgs", "tcp packet out of state", 
                                               "tcp sequence validator", "tcp_flags", "th_flags", "time", "to", "type", "user", "vpn_user", "xlatedport","xlatedst", "xlatesport", "xlatesrc", 
                                               "interface", "info", "src_port", "client_inbound_bytes", "client_inbound_interface", "client_inbound_packets", "client_outbound_bytes", 
                                               "client_outbound_interface", "client_outbound_packets", "server_inbound_bytes", "server_inbound_interface", "server_inbound_packets", 
                                               "server_outbound_bytes", "server_outbound_interface", "server_outbound_packets", "segment_time", "dn", "internal_ca", "serial_num", 
                                               "object", "field", "previous_value", "current_value", "dce-rpc_interface", "dce-rpc_interface uuid", "packet_info", "vpn_feature_name", 
                                               "fw_subproduct", "rule_uid", "rule_name", "condition", "estimation", "attack_name", "current_rule_number", "suppressed_logs", "total_logs", 
                                               "service_id", "more_sources", "reject_id", "ps", "soap_method", "device", "file", "h.323_message", "src_phone_number", "dst_phone_number", 
                                               "resource_filter_pattern_detected", "msg", "scan direction", "dst scheme", "dst vpn_user", "dst methods", "dst peer gateway", "route status", "dst partner", 
                                               "dst community", "SmartDefense profile", "cluster_info", "stormagentname", "stormagentaction", "reject_reason", "Session", "L2TP", "PPP", "MAC", "OM", 
                                               "om_method", "assigned_IP", "machine", "log", "VPN internal source IP", "old IP", "old port", "new IP", "new port", "source", "scv_user", 
                                               "scv_message_info", "sync_info", "ip option", "H.323 Illegal redirection", "catserver", "cookie-i", "cookie-r", "destination", "destkeyid", 
                                               "destination name", "time taken", "error notifications", "fragments dropped", "interface direction", "interface name", "icmp code", "icmp type", 
                                               "ike id", "ip id", "ip length", "ipoffset", "length", "message info", "message id", "nat addtional rule number", "nat rule number", "number", "origin", 
                                               "origin from", "origin to", "protocol", "reject category", "res-action", "rpc program", "service port", "service provider interface", "source key id",
                                               "source name", "starttime", "system alert message", "tcp flags", "th flags", "vpn user", "translated destination port", "translated destination", 
                                               "translated source port", "translated source", "information",  "source port", "client inbound bytes", "client inbound interface", "client inbound packets", 
                                               "client outbound bytes", "client outbound interface", "client outbound packets", "server inbound bytes", "server inbound interface", 
                                               "server inbound packets", "server outbound bytes", "server outbound interface", "server outbound packets", "segment time",  "internal ca", 
                                               "serial num", "previous value", "current value", "dce-rpc interface", "dce-rpc interface uuid", "packet info", "vpn feature name", "fw subproduct", 
                                               "rule uid", "rule name",  "attack name", "current rule number", "suppressed logs", "total logs", "service id", "more sources", "reject id",
                                               "soap method", "log_sys_msgs", "h.323 message", "src phone number", "dst phone number", "resource filter pattern detected", "src_user_name",
                                               "log_sys_message", "matched_category", "web_client_type", "url", "filename", "browser", "sent_bytes", "received_bytes", "ICMP", "ICMP Type", 
                                               "ICMP Code", "TCP packet out of state", "TCP flags", "NAT_rulenum", "NAT_addtnl_rulenum", "duration", "file name", "app_properties", "app_category", 
                                               "app_id", "origin_id", "ProductFamily", "inzone", "outzone", "src_machine_name", "dst_user_name", "dst_machine_name", "snid", "appi_name", 
                                               "app_desc", "app_risk", "app_rule_id", "app_rule_name", "web_server_type", "app_sig_id", "ticket_id", "UserCheck_incident_uid", "proxy_src_ip", 
                                               "Referrer_self_uid", "HTTPS_inspection_rule_id", "Referrer_Parent_uid", "protection_id", "log_id", "Log ID", "browse_time", "Suppressed logs", 
                                               "https_inspection_action", "HTTPS_inspection_rule_name", "https_validation", "description", "Protection Name", "Severity", "Confidence Level", 
                                               "SmartDefense Profile", "scan_hosts_day", "scan_hosts_week", "unique_detected_hour", "unique_detected_day", "unique_detected_week", 
                                               "Performance Impact", "Industry Reference", "Protection Type", "Attack Info", "Total logs", "FollowUp", "Connection state", "Packet origin", 
                                               "Update Version", "status", "short_desc", "long_desc", "scan_hosts_hour", "scan_mail", "domain_name", "identity_src", "termination_reason", 
                                               "identity_type", "client_name", "client_version", "client_build", "host_type", "os_name", "os_version", "os_edition", "os_service_pack", 
                                               "os_bits", "os_build", "endpoint_ip", "device_identification", "latitude","longitude", "MACSourceAddress", "auth_status", "src_user_group", 
                                               "src_machine_group", "auth_method", "Authentication trial", "roles", "rule_guid", "hit", "policy", "action_details", "malware_action", 
                                               "precise_error", "user_status", "UserCheck_Interaction_name", "portal_message", "UserCheck", "last_hit_time", "first_hit_time", 
                                               "dlp_incident_uid", "UserCheck_Confirmation_Level", "frequency", "contract_name", "db_ver", "subs_exp", "Update Status", 
                                               "subscription_stat", "subscription_stat_desc", "next_update_desc", "session_id", "version", "comment", "update_service", 
                                               "Packet info", "failure_impact", "email_session_id", "email_id", "email_recipients_num", "file_md5", "malware_rule_id", "file_type", 
                                               "malware_rule_name", "dst_country", "scope", "malware_family", "Source OS", "scan result", "Traffic", "Matched Category", "Source Machine Name", "Source User Name", 
                                               "Application Rule Name", "Dropped Bytes", "HTTPS Inspection", "Application Risk", "Application / Site", "origin_sic_name", "mac_address", "user_group", 
                                               "old_IP", "sys_message", "connectivity_state", "ctrl_category", "error_description", "event_count", "Summary", "capture_uuid", "activity", 
                                               "sig_ver", "update_src", "fw_message", "Peer", "cvpn_category", "event_type", "auth_method2", "auth_method3", "user_dn", "fingerprint", 
                                               "certificate_serial_number", "certificate_issuer", "hardware_model", "session_timeout", "login_timestamp", "host_ip", "office_mode_ip", 
                                               "tunnel_protocol", "license", "More", "session_uid", "Hostname", "auth_encryption_methods", "connection_uid", "note"
                                           };

                #endregion

                #endregion

                #region build list of valid header fields as don't like higher level objects

                // Collects the header names that are missing from knownFields, each wrapped in
                // angle brackets. The list feeds only the message below and does not change
                // W3HeaderFields.
                List<string> errfields = new List<string>();

                //check all fields in the loaded Headers to ensure that they have been identified as supported by the loader/schema
                foreach (string h in W3HeaderFields)
                {
                    bool matched = false;
                    foreach (string k in knownFields)
                    {
                        // String.Compare with ignoreCase true, so case variants in the list, such
                        // as ICMP and icmp, match the same header name. The loop keeps scanning
                        // after a match, and only the flag matters.
                        if (String.Compare(h, k, true) == 0)
                        {
                            matched = true;
                        }
                    }

                    if (!matched)
                    {
                        // add to the list of fields that will be excluded from processing.
                        errfields.Add("<" + h + ">");
                    }
                }

                #endregion

                // Names are joined with leading commas and the first comma is trimmed. Example:
                // unknown headers foo and bar give "<foo>,<bar>" and the message "2 field(s) are
                // currently not supported…". The message is recorded as info only, and the header
                // stays in force.
                if (errfields.Count > 0)
                {
                    string unsupportedfields = "";
                    foreach (string errfield in errfields)
                    {
                        unsupportedfields = unsupportedfields + "," + errfield;
                    }
                    unsupportedfields = unsupportedfields.TrimStart(',');
                    Issues.AddInfo(errfields.Count + " field(s) are currently not supported. Please contact SyviNia Support.", unsupportedfields);
                }
                errfields.Clear();
                errfields = null;
            }
            else
            {
                // A data line reaching here before any header is fatal. A header accepted above
                // always has more than five names, so this guard trips only when no header was
                // stored, or when one with fewer than three names came from elsewhere.
                if (W3HeaderFields == null || W3HeaderFields.Length < 3)
                {
                    return Issues.AddFatal("The header line is missing from the log file.");
                }
                return base.Parse(line);
            }
            // Header lines report false so that they are not counted as records. Detect relies on
            // this when it discards the result of the first line.
            return false;
        }

        /// <summary>
        /// Fills a fresh record from the current line's named columns. A bad date, elapsed time,
        /// browse time, segment time, IP text, severity or total-log count returns
        /// Issues.AddIssue's result, and a failed GatherLong returns false. Reaching the end
        /// returns true. Steps must stay in order: the site logic reads Proto, Service and
        /// DestinationString set earlier, and login_timestamp reuses the date format chosen by this
        /// line's main timestamp.
        /// </summary>
        protected override bool Convert(string line)
        {
            // Each line fills a fresh record. A column that is empty or missing on this line, and
            // a fallback column tested against the record, then never shows the previous line's
            // value.
            current = new CheckPointFWSchema();

            #region extract key fields ---------------------

            // thisip and templongval are scratch outputs reused by every IP and number conversion
            // below. Each assignment to the record happens only after its own parse has succeeded.
            long templongval = 0;
            IPAddress thisip = IPHelper.Blank;
            string thedat = "";
            string thetim = "";
            string stime = "";


            #region Case insensitive gets ready for $sensor$ sto

            if (Has("date"))
                thedat = this["date"];

            if (Has("time"))
                thetim = this["time"];

            // start_time is preferred, and starttime is read only when start_time is absent or
            // empty.
            if (Has("start_time"))
                stime = this["start_time"];

            if (Has("starttime") && stime == "")
                stime = this["starttime"];
            #endregion

            // If none of date, time or start time has text, the line is reported under "Date Time"
            // and that result is returned before any other field is filled.
            if (thedat != "" || thetim != "" || stime != "")
            {
                string combinedString = "";

                if (stime != "")
                {
                    // A start time is used on its own. A single Replace pass turns each pair of
                    // spaces into one, as from a space-padded day. A run of three spaces still
                    // leaves two.
                    combinedString = stime.Trim().Replace("  ", " ");
                }
                else
                {
                    // Each part and the joined string are trimmed, so a line with only a time
                    // column yields just the time text. That text then has to pass the generic
                    // parse further on.
                    combinedString = (thedat.Trim() + " " + thetim.Trim()).Trim();
                }

                DateTime dtTemp;
                // Up to three attempts: the remembered format, the other format, and then
                // TryDateTime with no format. Only when all three fail is the combined text
                // reported with the line.
                if (TryDateTime(combinedString, dtFormat, out dtTemp))
                {
                    current.DateTime = dtTemp;
                }
                else
                {
                    //swap formats since SmartTrack-ation is unknown, log file not guaranteed to be internally consistent, and loader supports both formats
                    if (dtFormat == dtFormat1)
                        dtFormat = dtFormat2;
                    else if (dtFormat == dtFormat2)
                        dtFormat = dtFormat1;

                    if (TryDateTime(combinedString, dtFormat, out dtTemp))
                    {
                        current.DateTime = dtTemp;
                    }
                    else if (TryDateTime(combinedString, out dtTemp))
                    {
                        current.DateTime = dtTemp;
                    }
                    else
                    {
                        //SmartTrack-ation, syntax or other unknown parse error in log file.
                        return Issues.AddIssue("DateTime", combinedString, line);
                    }
                }
            }
            else
            {
                return Issues.AddIssue("Date Time", thedat + " " + thetim, line);
            }

            if (Has("elapsed") || Has("duration"))
            {
                string elapsedText = "";
                // elapsed is preferred, and duration is used only when elapsed is absent or empty.
                // When both are empty, Elapsed keeps the record's own value.
                if (Has("elapsed"))
                {
                    elapsedText = this["elapsed"];
                }
                if (elapsedText == "" && Has("duration"))
                {
                    elapsedText = this["duration"];
                }
                if (elapsedText != "")
                {
                    string[] timeParts = elapsedText.Split(':');
                    int h, m, s;
                    // Three integer parts go to new TimeSpan(h, m, s), which carries overflow
                    // over. Example: 0:02:75 becomes 00:03:15. Other text falls through to
                    // TimeSpan.TryParse. Example: 1.02:03:04 fails the integer check on 1.02 and
                    // parses as one day, two hours, three minutes and four seconds.
                    if (timeParts.Length == 3 &&
                        int.TryParse(timeParts[0], out h) &&
                        int.TryParse(timeParts[1], out m) &&
                        int.TryParse(timeParts[2], out s))
                    {
                        current.Elapsed = new TimeSpan(h, m, s);
                    }
                    else
                    {
                        TimeSpan tsTemp;
                        if (TimeSpan.TryParse(elapsedText, out tsTemp))
                        {
                            current.Elapsed = tsTemp;
                        }
                        else
                        {
                            // Text matching neither form stops the record, returning AddIssue's
                            // result.
                            return Issues.AddIssue("Elapsed", elapsedText, line);
                        }
                    }
                }
            }

            if (Has("action"))
                current.Action = this["action"];

            if (Has("additionals"))
                current.Additionals = this["additionals"];

            if (Has("agent"))
                current.Agent = this["agent"];

            // From here on, an alias column is read only while the property is still empty after
            // the preferred column. The first non-empty value in the listed order wins, here
            // agent, then web_client_type, then browser.
            if (Has("web_client_type") && current.Agent == "")
                current.Agent = this["web_client_type"];

            if (Has("browser") && current.Agent == "")
                current.Agent = this["browser"];

            if (Has("alert"))
                current.Alert = this["alert"];

            if (Has("attack"))
                current.Attack = this["attack"];

            if (Has("attack info"))
                current.AttackInfo = this["attack info"];

            if (Has("bytes"))
            {
                // An empty bytes value gives a Size of 0 through GatherLong. Unparseable text
                // returns false and stops the record.
                if (!GatherLong("bytes", out templongval))
                    return false;
                else
                    current.Size = templongval;
            }

            // Traffic is read only when the header has no bytes column at all. A bytes column
            // whose value is empty does not let Traffic through.
            if (Has("Traffic") && !Has("bytes"))
            {
                if (!GatherLong("Traffic", out templongval))
                    return false;
                else
                    current.Size = templongval;
            }

            if (Has("cat_server"))
                current.CatServer = this["cat_server"];

            if (Has("catserver") && current.CatServer == "")
                current.CatServer = this["catserver"];

            if (Has("category"))
                current.Category = this["category"];

            // Category comes from category, then matched_category, then Matched Category, each
            // only while Category is still empty.
            if (Has("matched_category") && current.Category == "")
                current.Category = this["matched_category"];

            if (Has("Matched Category") && current.Category == "")
                current.Category = this["Matched Category"];

            if (Has("certificate dn"))
                current.CertificateDN = this["certificate dn"];

            if (Has("code"))
                current.Code = this["code"];

            if (Has("community"))
                current.Community = this["community"];

            if (Has("cookiei"))
                current.CookieI = this["cookiei"];

            if (Has("cookie-i") && current.CookieI == "")
                current.CookieI = this["cookie-i"];

            if (Has("cookier"))
                current.CookieR = this["cookier"];

            if (Has("cookie-r") && current.CookieR == "")
                current.CookieR = this["cookie-r"];

            if (Has("cpmad"))
                current.Cpmad = this["cpmad"];

            if (Has("dce-rpc interface uid"))
                current.DCERPCInterfaceUID = this["dce-rpc interface uid"];

            if (Has("decryption failure"))
                current.DecryptionFailure = this["decryption failure"];

            // d1 collects the destination text, dst first and then destination. The same variable
            // is reused later as scratch for Application / Site and for old IP.
            string d1 = "";
            if (Has("dst"))
                d1 = this["dst"];

            if (Has("destination") && d1 == "")
                d1 = this["destination"];

            if (d1 != "")
            {
                // Text that parses as an IP fills DestinationAddress. Anything else, such as a
                // host name, goes to DestinationString, which the Application / Site step
                // consults. An empty destination becomes IPAddress.Any.
                if (IPAddress.TryParse(d1, out thisip))
                {
                    current.DestinationAddress = thisip;
                }
                else
                {
                    current.DestinationString = d1;
                }
            }
            else
            {
                current.DestinationAddress = IPAddress.Any;
            }

            if (Has("dstkeyid"))
                current.DstKeyID = this["dstkeyid"];

            if (Has("dstname"))
                current.DstName = this["dstname"];

            if (Has("destination name") && current.DstName == "")
                current.DstName = this["destination name"];

            if (Has("during_sec"))
            {
                if (!GatherLong("during_sec", out templongval))
                    return false;
                else
                    current.DuringSec = templongval;
            }

            // The fallback test uses the raw during_sec text rather than the record. A during_sec
            // value of 0 therefore still blocks time taken.
            if (Has("time taken") && this["during_sec"] == "")
            {
                if (!GatherLong("time taken", out templongval))
                    return false;
                else
                    current.DuringSec = templongval;
            }

            if (Has("encryption fail reason"))
                current.EncryptionFailReason = this["encryption fail reason"];

            if (Has("encryption failure"))
                current.EncryptionFailure = this["encryption failure"];

            if (Has("error notification"))
                current.ErrorNotifications = this["error notification"];

            if (Has("error notifications") && current.ErrorNotifications == "")
                current.ErrorNotifications = this["error notifications"];

            if (Has("fragments_dropped"))
            {
                if (!GatherLong("fragments_dropped", out templongval))
                    return false;
                else
                    current.FragmentsDropped = templongval;
            }

            if (Has("from"))
                current.From = this["from"];

            if (Has("i/f_dir"))
                current.IFDir = this["i/f_dir"];

            if (Has("interface direction") && current.IFDir == "")
                current.IFDir = this["interface direction"];

            if (Has("i/f_name"))
                current.IFName = this["i/f_name"];

            if (Has("interface name") && current.IFName == "")
                current.IFName = this["interface name"];

            if (Has("icmp"))
                current.ICMP = this["icmp"];

            if (Has("ICMP") && current.ICMP == "")
                current.ICMP = this["ICMP"];

            // ICMP code has three aliases. Each later alias is read only when every earlier raw
            // text is empty. Example: icmp-code empty and icmp code 3 give an ICMPCode of 3, and
            // ICMP Code is never read. ICMP type below follows the same chain.
            if (Has("icmp-code"))
            {
                if (!GatherLong("icmp-code", out templongval))
                    return false;
                else
                    current.ICMPCode = templongval;
            }

            if (Has("icmp code") && this["icmp-code"] == "")
            {
                if (!GatherLong("icmp code", out templongval))
                    return false;
                else
                    current.ICMPCode = templongval;
            }

            if (Has("ICMP Code") && this["icmp-code"] == "" && this["icmp code"] == "")
            {
                if (!GatherLong("ICMP Code", out templongval))
                    return false;
                else
                    current.ICMPCode = templongval;
            }
            
            if (Has("icmp-type"))
            {
                if (!GatherLong("icmp-type", out templongval))
                    return false;
                else
                    current.ICMPType = templongval;
            }

            if (Has("icmp type") && this["icmp-type"] == "")
            {
                if (!GatherLong("icmp type", out templongval))
                    return false;
                else
                    current.ICMPType = templongval;
            }

            if (Has("ICMP Type") && this["icmp-type"] == "" && this["icmp type"] == "")
            {
                if (!GatherLong("ICMP Type", out templongval))
                    return false;
                else
                    current.ICMPType = templongval;
            }

            if (Has("ike ids"))
                current.IKEID = this["ike ids"];

            if (Has("ike id") && current.IKEID == "")
                current.IKEID = this["ike id"];

            if (Has("ike log"))
                current.IKELog = this["ike log"];

            if (Has("ike notification"))
                current.IKENotification = this["ike notification"];

            if (Has("ike"))
                current.IKE = this["ike"];

            if (Has("ip pool"))
                current.IPPool = this["ip pool"];

            if (Has("ip_id"))
                current.IPID = this["ip_id"];

            if (Has("ip id") && current.IPID == "")
                current.IPID = this["ip id"];

            // IP length, IP offset and len below also go through GatherLong, each with one alias
            // that is used only when the preferred raw text is empty.
            if (Has("ip_len"))
            {
                if (!GatherLong("ip_len", out templongval))
                    return false;
                else
                    current.IPLen = templongval;
            }

            if (Has("ip length") && this["ip_len"] == "")
            {
                if (!GatherLong("ip length", out templongval))
                    return false;
                else
                    current.IPLen = templongval;
            }

            if (Has("ip_offset"))
            {
                if (!GatherLong("ip_offset", out templongval))
                    return false;
                else
                    current.IPOffset = templongval;
            }

            if (Has("ipoffset") && this["ip_offset"] == "")
            {
                if (!GatherLong("ipoffset", out templongval))
                    return false;
                else
                    current.IPOffset = templongval;
            }

            if (Has("len"))
            {
                if (!GatherLong("len", out templongval))
                    return false;
                else
                    current.Len = templongval;
            }

            if (Has("length") && this["len"] == "")
            {
                if (!GatherLong("length", out templongval))
                    return false;
                else
                    current.Len = templongval;
            }

            if (Has("message"))
                current.Message = this["message"];

            if (Has("message_info"))
                current.MessageInfo = this["message_info"];

            if (Has("message info") && current.MessageInfo == "")
                current.MessageInfo = this["message info"];

            if (Has("methods"))
                current.Methods = this["methods"];

            if (Has("msgid"))
                current.MsgID = this["msgid"];

            if (Has("message id") && current.MsgID == "")
                current.MsgID = this["message id"];

            // The NAT rule numbers follow the three-alias chain used for ICMP, and any unparseable
            // text stops the record through GatherLong.
            if (Has("nat_addtnl_rulenum"))
            {
                if (!GatherLong("nat_addtnl_rulenum", out templongval))
                    return false;
                else
                    current.NATAddtnlRuleNum = templongval;
            }

            if (Has("nat additional rule number") && this["nat_addtnl_rulenum"] == "")
            {
                if (!GatherLong("nat additional rule number", out templongval))
                    return false;
                else
                    current.NATAddtnlRuleNum = templongval;
            }

            if (Has("NAT_addtnl_rulenum") && this["nat_addtnl_rulenum"] == "" && this["nat additional rule number"] == "")
            {
                if (!GatherLong("NAT_addtnl_rulenum", out templongval))
                    return false;
                else
                    current.NATAddtnlRuleNum = templongval;
            }

            if (Has("nat_rulenum"))
            {
                if (!GatherLong("nat_rulenum", out templongval))
                    return false;
                else
                    current.NATRuleNum = templongval;
            }

            if (Has("nat rule number") && this["nat_rulenum"] == "")
            {
                if (!GatherLong("nat rule number", out templongval))
                    return false;
                else
                    current.NATRuleNum = templongval;
            }

            if (Has("NAT_rulenum") && this["nat_rulenum"] == "" && this["nat rule number"] == "")
            {
                if (!GatherLong("NAT_rulenum", out templongval))
                    return false;
                else
                    current.NATRuleNum = templongval;
            }

            if (Has("negotiation id"))
                current.NegotiationID = this["negotiation id"];

            // The record number comes from num, then number, then record #. Each is read only when
            // the earlier texts are empty and its own text is non-empty, and it is converted with
            // Int32.Parse directly rather than through GatherLong.
            if (Has("num") && this["num"] != "")
                current.Num = Int32.Parse(this["num"]);

            if (Has("number") && this["num"] == "" && this["number"] != "")
                current.Num = Int32.Parse(this["number"]);

            if (Has("record #") && this["number"] == "" && this["num"] == "" && this["record #"] != "")
                current.Num = Int32.Parse(this["record #"]);

            if (Has("orig"))
                current.Orig = this["orig"];

            if (Has("origin") && current.Orig == "")
                current.Orig = this["origin"];

            if (Has("orig_from"))
                current.OrigFrom = this["orig_from"];

            if (Has("origin from") && current.OrigFrom == "")
                current.OrigFrom = this["origin from"];

            if (Has("orig_to"))
                current.OrigTo = this["orig_to"];

            if (Has("origin to") && current.OrigTo == "")
                current.OrigTo = this["origin to"];

            if (Has("packets"))
            {
                if (!GatherLong("packets", out templongval))
                    return false;
                else
                    current.Packets = templongval;
            }

            if (Has("partner"))
                current.Partner = this["partner"];

            if (Has("peer gateway"))
                current.PeerGateway = this["peer gateway"];

            if (Has("port"))
                current.Port = this["port"];

            if (Has("product"))
                current.Product = this["product"];

            // Proto and Service must be set before the site logic below, which builds its scheme
            // from them.
            if (Has("proto"))
                current.Proto = this["proto"];

            if (Has("protocol") && current.Proto == "")
                current.Proto = this["protocol"];

            if (Has("reason"))
                current.Reason = this["reason"];

            if (Has("reject_category"))
                current.RejectCategory = this["reject_category"];

            if (Has("reject category") && current.RejectCategory == "")
                current.RejectCategory = this["reject category"];

            if (Has("res_action"))
                current.ResAction = this["res_action"];

            if (Has("res-action") && current.ResAction == "")
                current.ResAction = this["res-action"];

            if (Has("service"))
                current.Service = this["service"];

            if (Has("service_name") && current.Service == "")
                current.Service = this["service_name"];


            // Site candidates in priority order: resource, then url when resource is empty, then
            // Application / Site when both are empty. Failing all of those, a site is built from
            // the service or protocol and the destination.
            if (Has("resource"))
                current.Site = Library.WebAddress.Parse(this["resource"]);

            if (Has("url") && this["resource"] == "")
                current.Site = Library.WebAddress.Parse(this["url"]);

            string sitestr = "";
            if (Has("Application / Site") && this["resource"] == "" && this["url"] == "")
            {
                //value could be FQDN or just an application name, so only add to site if it is a valid URL or FQDN.  
                d1 = this["Application / Site"];
                if (d1.Contains("."))
                {
                    sitestr = current.Proto;
                    if (string.IsNullOrEmpty(sitestr))
                        sitestr = current.Service;

                    // dest can be used here as long as the protocol is non-null... not optimal but accurate for site.
                    if (current.DestinationString != "" && IPAddress.TryParse(d1, out thisip))
                        d1 = current.DestinationString;

                    current.Site = Library.WebAddress.Parse(sitestr + "://" + d1);
                }
            }

            if (this["Application / Site"] == "" && this["resource"] == "" && this["url"] == "")
            {
                sitestr = current.Service;
                if (string.IsNullOrEmpty(sitestr))
                    sitestr = current.Proto;

                if (string.IsNullOrEmpty(sitestr))
                    sitestr = "unknown";

                d1 = current.Destination;

                if (d1 != "" && d1 != "0.0.0.0")
                {
                    current.Site = Library.WebAddress.Parse(sitestr + "://" + d1);
                }
            }

            if (Has("appi_name"))
                current.Appi_name = this["appi_name"];

            // The complement of the site rule: an Application / Site value without a dot becomes
            // Appi_name when appi_name is empty, so a dotted value never lands in Appi_name.
            if (Has("Application / Site") && this["appi_name"] == "")
            {
                //value could be simply an application name or a FQDN, if value is NOT FQDN then appi_name has the value.
                d1 = this["Application / Site"];

                if (!d1.Contains("."))
                    current.Appi_name = d1;
            }

            if (Has("rpc_prog"))
                current.RPCProg = this["rpc_prog"];

            if (Has("rpc program") && current.RPCProg == "")
                current.RPCProg = this["rpc program"];

            if (Has("rule"))
                current.Rule = this["rule"];

            if (Has("s_port"))
                current.SPort = this["s_port"];

            if (Has("service port") && current.SPort == "")
                current.SPort = this["service port"];

            if (Has("scheme"))
                current.Scheme = this["scheme"];

            if (Has("spi"))
                current.Spi = this["spi"];

            if (Has("service provider interface") && current.Spi == "")
                current.Spi = this["service provider interface"];

            // SourceString is cleared first, so only a non-IP src leaves text in it. An empty src
            // becomes IPAddress.Any.
            if (Has("src"))
            {
                current.SourceString = "";
                if (this["src"] == "")
                {
                    current.SourceAddress = IPAddress.Any;
                }
                else if (IPAddress.TryParse(this["src"], out thisip))
                {
                    current.SourceAddress = thisip;
                }
                else
                {
                    current.SourceString = this["src"];
                }

            }

            // source fills the address only when src is absent or empty, yet its raw text always
            // goes to SourceAccuracy whenever the column exists.
            if (Has("source"))
            {
                if (!Has("src") || this["src"] == "")
                {
                    if (this["source"] == "")
                    {
                        current.SourceAddress = IPAddress.Any;
                    }
                    else if (IPAddress.TryParse(this["source"], out thisip))
                    {
                        current.SourceAddress = thisip;
                    }
                    else
                    {
                        current.SourceString = this["source"];
                    }
                }
                current.SourceAccuracy = this["source"];
            }

            if (Has("srckeyid"))
                current.SrcKeyID = this["srckeyid"];

            if (Has("source key id") && current.SrcKeyID == "")
                current.SrcKeyID = this["source key id"];

            if (Has("srcname"))
                current.SrcName = this["srcname"];

            if (Has("source name") && current.SrcName == "")
                current.SrcName = this["source name"];

            // System messages come from up to five aliases, in this order: sys_msgs, system alert
            // message, sys_message, log_sys_message and log_sys_msgs.
            if (Has("sys_msgs"))
                current.SysMsgs = this["sys_msgs"];

            if (Has("system alert message") && current.SysMsgs == "")
                current.SysMsgs = this["system alert message"];

            if (Has("sys_message") && current.SysMsgs == "")
                current.SysMsgs = this["sys_message"];

            if (Has("log_sys_message") && current.SysMsgs == "")
                current.SysMsgs = this["log_sys_message"];

            if (Has("log_sys_msgs") && current.SysMsgs == "")
                current.SysMsgs = this["log_sys_msgs"];

            if (Has("tcp packet out of state"))
                current.TCPPacketOutOfState = this["tcp packet out of state"];

            if (Has("TCP packet out of state") && current.TCPPacketOutOfState == "")
                current.TCPPacketOutOfState = this["TCP packet out of state"];

            if (Has("tcp sequence validator"))
                current.TCPSequenceValidator = this["tcp sequence validator"];

            if (Has("tcp_flags"))
                current.TCPFlags = this["tcp_flags"];

            if (Has("tcp flags") && current.TCPFlags == "")
                current.TCPFlags = this["tcp flags"];

            if (Has("TCP flags") && current.TCPFlags == "")
                current.TCPFlags = this["TCP flags"];

            // th_flags is read as a number through GatherLong, while tcp_flags above stays as
            // text.
            if (Has("th_flags"))
            {
                if (!GatherLong("th_flags", out templongval))
                    return false;
                else
                    current.THFlags = templongval;
            }

            if (Has("th flags") && this["th_flags"] == "")
            {
                if (!GatherLong("th flags", out templongval))
                    return false;
                else
                    current.THFlags = templongval;
            }

            if (Has("to"))
                current.To = this["to"];

            if (Has("type"))
                current.Type = this["type"];

            // User comes from user, then cs-authname, cs-username, src_user_name and Source User
            // Name, each only while User is still empty.
            if (Has("user"))
                current.User = this["user"];

            if (Has("cs-authname") && current.User == "")
                current.User = this["cs-authname"];

            if (Has("cs-username") && current.User == "")
                current.User = this["cs-username"];

            if (Has("src_user_name") && current.User == "")
                current.User = this["src_user_name"];

            if (Has("Source User Name") && current.User == "")
                current.User = this["Source User Name"];

            if (Has("vpn_user"))
                current.VPNUser = this["vpn_user"];

            if (Has("vpn user") && current.VPNUser == "")
                current.VPNUser = this["vpn user"];

            if (Has("xlatedport"))
                current.XLateDPort = this["xlatedport"];

            if (Has("translated destination port") && current.XLateDPort == "")
                current.XLateDPort = this["translated destination port"];

            string XLateDst = "";
            if (Has("xlatedst"))
            {
                XLateDst = this["xlatedst"];
            }

            if (Has("translated destination") && XLateDst == "")
            {
                XLateDst = this["translated destination"];
            }

            // Translated addresses are set only when text exists. Unlike the destination, an empty
            // value leaves the record's own values rather than IPAddress.Any.
            if (XLateDst != "")
            {
                if (IPAddress.TryParse(XLateDst, out thisip))
                {
                    current.TranslatedDestinationAddress = thisip;
                }
                else
                {
                    current.TranslatedDestinationString = XLateDst;
                }
            }

            if (Has("xlatesport"))
                current.XLateSPort = this["xlatesport"];

            if (Has("translated source port") && current.XLateSPort == "")
                current.XLateSPort = this["translated source port"];

            string XLateSrc = "";
            if (Has("xlatesrc"))
            {
                XLateSrc = this["xlatesrc"];
            }

            if (Has("translated source") && XLateSrc == "")
            {
                XLateSrc = this["translated source"];
            }

            if (XLateSrc != "")
            {
                if (IPAddress.TryParse(XLateSrc, out thisip))
                {
                    current.TranslatedSourceAddress = thisip;
                }
                else
                {
                    current.TranslatedSourceString = XLateSrc;
                }
            }

            if (Has("interface"))
                current.Interface = this["interface"];

            // Information comes from info, then information, then the long "rest of the columns"
            // header, each only while Information is still empty.
            if (Has("info"))
                current.Information = this["info"];

            if (Has("information") && current.Information == "")
                current.Information = this["information"];

            if (Has("info (includes the rest of the columns)") && current.Information == "")
                current.Information = this["info (includes the rest of the columns)"];

            if (Has("src_port"))
                current.SourcePort = this["src_port"];

            if (Has("source port") && current.SourcePort == "")
                current.SourcePort = this["source port"];

            if (Has("client_inbound_bytes"))
            {
                if (!GatherLong("client_inbound_bytes", out templongval))
                    return false;
                else
                    current.ClientInBytes = templongval;
            }

            if (Has("client inbound bytes") && this["client_inbound_bytes"] == "")
            {
                if (!GatherLong("client inbound bytes", out templongval))
                    return false;
                else
                    current.ClientInBytes = templongval;
            }

            // received_bytes is the last fallback for client inbound bytes, and it is read only
            // when both client inbound aliases have empty text. sent_bytes plays the same role for
            // outbound bytes below.
            if (Has("received_bytes") && this["client_inbound_bytes"] == "" && this["client inbound bytes"] == "")
            {
                if (!GatherLong("received_bytes", out templongval))
                    return false;
                else
                    current.ClientInBytes = templongval;
            }

            if (Has("client_inbound_interface"))
                current.ClientInInterface = this["client_inbound_interface"];

            if (Has("client inbound interface") && current.ClientInInterface == "")
                current.ClientInInterface = this["client inbound interface"];

            if (Has("client_inbound_packets"))
            {
                if (!GatherLong("client_inbound_packets", out templongval))
                    return false;
                else
                    current.ClientInPackets = templongval;
            }

            if (Has("client inbound packets") && this["client_inbound_packets"] == "")
            {
                if (!GatherLong("client inbound packets", out templongval))
                    return false;
                else
                    current.ClientInPackets = templongval;
            }

            if (Has("client_outbound_bytes"))
            {
                if (!GatherLong("client_outbound_bytes", out templongval))
                    return false;
                else
                    current.ClientOutBytes = templongval;
            }

            if (Has("client outbound bytes") && this["client_outbound_bytes"] == "")
            {
                if (!GatherLong("client outbound bytes", out templongval))
                    return false;
                else
                    current.ClientOutBytes = templongval;
            }

            if (Has("sent_bytes") && this["client_outbound_bytes"] == "" && this["client outbound bytes"] == "")
            {
                if (!GatherLong("sent_bytes", out templongval))
                    return false;
                else
                    current.ClientOutBytes = templongval;
            }

            if (Has("client_outbound_interface"))
                current.ClientOutInterface = this["client_outbound_interface"];

            if (Has("client outbound interface") && current.ClientOutInterface == "")
                current.ClientOutInterface = this["client outbound interface"];

            if (Has("client_outbound_packets"))
            {
                if (!GatherLong("client_outbound_packets", out templongval))
                    return false;
                else
                    current.ClientOutPackets = templongval;
            }

            if (Has("client outbound packets") && this["client_outbound_packets"] == "")
            {
                if (!GatherLong("client outbound packets", out templongval))
                    return false;
                else
                    current.ClientOutPackets = templongval;
            }

            if (Has("server_inbound_bytes"))
            {
                if (!GatherLong("server_inbound_bytes", out templongval))
                    return false;
                else
                    current.ServerInBytes = templongval;
            }

            if (Has("server inbound bytes") && this["server_inbound_bytes"] == "")
            {
                if (!GatherLong("server inbound bytes", out templongval))
                    return false;
                else
                    current.ServerInBytes = templongval;
            }

            if (Has("server_inbound_interface"))
                current.ServerInInterface = this["server_inbound_interface"];

            if (Has("server inbound interface") && current.ServerInInterface == "")
                current.ServerInInterface = this["server inbound interface"];

            if (Has("server_inbound_packets"))
            {
                if (!GatherLong("server_inbound_packets", out templongval))
                    return false;
                else
                    current.ServerInPackets = templongval;
            }

            if (Has("server inbound packets") && this["server_inbound_packets"] == "")
            {
                if (!GatherLong("server inbound packets", out templongval))
                    return false;
                else
                    current.ServerInPackets = templongval;
            }

            if (Has("server_outbound_bytes"))
            {
                if (!GatherLong("server_outbound_bytes", out templongval))
                    return false;
                else
                    current.ServerOutBytes = templongval;
            }

            if (Has("server outbound bytes") && this["server_outbound_bytes"] == "")
            {
                if (!GatherLong("server outbound bytes", out templongval))
                    return false;
                else
                    current.ServerOutBytes = templongval;
            }

            if (Has("server_outbound_interface"))
                current.ServerOutInterface = this["server_outbound_interface"];

            if (Has("server outbound interface") && current.ServerOutInterface == "")
                current.ServerOutInterface = this["server outbound interface"];

            if (Has("server_outbound_packets"))
            {
                if (!GatherLong("server_outbound_packets", out templongval))
                    return false;
                else
                    current.ServerOutPackets = templongval;
            }

            if (Has("server outbound packets") && this["server_outbound_packets"] == "")
            {
                if (!GatherLong("server outbound packets", out templongval))
                    return false;
                else
                    current.ServerOutPackets = templongval;
            }

            // thedat is reused here for the segment time. Segment time is parsed only with the
            // fixed dtFormat1 pattern, with no switching and no generic fallback, and a failure
            // stops the record.
            thedat = "";
            if (Has("segment_time"))
            {
                thedat = this["segment_time"].Replace("  ", " ");
            }

            if (Has("segment time") && thedat == "")
            {
                thedat = this["segment time"].Replace("  ", " ");
            }

            if (thedat != "")
            {
                DateTime stempDateTime;
                if (!TryDateTime(thedat.Trim(), "dMMMyyyy H:mm:ss", out stempDateTime))
                {
                    return Issues.AddIssue("Segment Time", thedat.Trim(), line);
                }

                current.SegmentTime = stempDateTime;
            }

            if (Has("dn"))
                current.DN = this["dn"];

            if (Has("internal_ca"))
                current.InternalCA = this["internal_ca"];

            if (Has("internal ca") && current.InternalCA == "")
                current.InternalCA = this["internal ca"];

            if (Has("serial_num"))
                current.SerialNum = this["serial_num"];

            if (Has("serial num") && current.SerialNum == "")
                current.SerialNum = this["serial num"];

            if (Has("object"))
                current.Objectt = this["object"];

            if (Has("field"))
                current.Field = this["field"];

            if (Has("previous_value"))
                current.Previous_Value = this["previous_value"];

            if (Has("previous value") && current.Previous_Value == "")
                current.Previous_Value = this["previous value"];

            if (Has("current_value"))
                current.Current_Value = this["current_value"];

            if (Has("current value") && current.Current_Value == "")
                current.Current_Value = this["current value"];

            if (Has("dce-rpc_interface"))
                current.DceRPC_Interface = this["dce-rpc_interface"];

            if (Has("dce-rpc interface") && current.DceRPC_Interface == "")
                current.DceRPC_Interface = this["dce-rpc interface"];

            if (Has("dce-rpc_interface uuid"))
                current.DceRPC_Interface_Uuid = this["dce-rpc_interface uuid"];

            if (Has("dce-rpc interface uuid") && current.DceRPC_Interface_Uuid == "")
                current.DceRPC_Interface_Uuid = this["dce-rpc interface uuid"];

            if (Has("packet_info"))
                current.Packet_Info = this["packet_info"];

            if (Has("packet info") && current.Packet_Info == "")
                current.Packet_Info = this["packet info"];

            if (Has("vpn_feature_name"))
                current.Vpn_Feature_Name = this["vpn_feature_name"];

            if (Has("vpn feature name") && current.Vpn_Feature_Name == "")
                current.Vpn_Feature_Name = this["vpn feature name"];

            if (Has("fw_subproduct"))
                current.Fw_Subproduct = this["fw_subproduct"];

            if (Has("fw subproduct") && current.Fw_Subproduct == "")
                current.Fw_Subproduct = this["fw subproduct"];

            if (Has("rule_uid"))
                current.Rule_Uid = this["rule_uid"];

            if (Has("rule uid") && current.Rule_Uid == "")
                current.Rule_Uid = this["rule uid"];

            if (Has("rule_name"))
                current.Rule_Name = this["rule_name"];

            if (Has("rule name") && current.Rule_Name == "")
                current.Rule_Name = this["rule name"];

            if (Has("condition"))
                current.Condition = this["condition"];

            if (Has("estimation"))
                current.Estimation = this["estimation"];

            if (Has("attack_name"))
                current.Attack_Name = this["attack_name"];

            if (Has("attack name") && current.Attack_Name == "")
                current.Attack_Name = this["attack name"];

            if (Has("current_rule_number"))
                current.Current_Rule_Number = this["current_rule_number"];

            if (Has("current rule number") && current.Current_Rule_Number == "")
                current.Current_Rule_Number = this["current rule number"];

            // The first non-empty text among the three spellings is used, in this order:
            // suppressed_logs, suppressed logs, Suppressed logs. If all three are empty, the
            // record keeps its own value.
            if (Has("suppressed_logs") || Has("suppressed logs") || Has("Suppressed logs"))
            {
                string s1 = this["suppressed_logs"];
                if (s1 == "")
                    s1 = this["suppressed logs"];
                if (s1 == "")
                    s1 = this["Suppressed logs"];
                if (s1 != "")
                    current.Suppressed_logs = Int64.Parse(s1);
            }

            if (Has("service_id"))
                current.Service_Id = this["service_id"];

            if (Has("service id") && current.Service_Id == "")
                current.Service_Id = this["service id"];

            if (Has("more_sources"))
                current.More_Sources = this["more_sources"];

            if (Has("more sources") && current.More_Sources == "")
                current.More_Sources = this["more sources"];

            if (Has("reject_id"))
                current.Reject_Id = this["reject_id"];

            if (Has("reject id") && current.Reject_Id == "")
                current.Reject_Id = this["reject id"];

            if (Has("ps"))
                current.Ps = this["ps"];

            if (Has("soap_method"))
                current.Soap_Method = this["soap_method"];

            if (Has("soap method") && current.Soap_Method == "")
                current.Soap_Method = this["soap method"];

            if (Has("device"))
                current.Device = this["device"];

            if (Has("file"))
                current.FileName = this["file"];

            if (Has("filename") && current.FileName == "")
                current.FileName = this["filename"];

            if (Has("file name") && current.FileName == "")
                current.FileName = this["file name"];

            if (Has("h.323_message"))
                current.H323Message = this["h.323_message"];

            if (Has("h.323 message") && current.H323Message == "")
                current.H323Message = this["h.323 message"];

            if (Has("src_phone_number"))
                current.SrcPhoneNumber = this["src_phone_number"];

            if (Has("src phone number") && current.SrcPhoneNumber == "")
                current.SrcPhoneNumber = this["src phone number"];

            if (Has("dst_phone_number"))
                current.DstPhoneNumber = this["dst_phone_number"];

            if (Has("dst phone number") && current.DstPhoneNumber == "")
                current.DstPhoneNumber = this["dst phone number"];

            if (Has("resource_filter_pattern_detected"))
                current.UrlFilterPatternDetected = this["resource_filter_pattern_detected"];

            if (Has("resource filter pattern detected") && current.UrlFilterPatternDetected == "")
                current.UrlFilterPatternDetected = this["resource filter pattern detected"];

            // msg overwrites the Message set from message earlier, even with empty text. message
            // is then restored only when msg left Message empty, so msg wins whenever it has text.
            if (Has("msg"))
                current.Message = this["msg"];

            if (Has("message") && current.Message == "")
                current.Message = this["message"];

            if (Has("scan direction"))
                current.ScanDirection = this["scan direction"];

            if (Has("dst scheme"))
                current.DstScheme = this["dst scheme"];

            if (Has("dst vpn_user"))
                current.DstVpnUser = this["dst vpn_user"];

            if (Has("dst methods"))
                current.DstMethod = this["dst methods"];

            if (Has("dst peer gateway"))
                current.DstPeerGateway = this["dst peer gateway"];

            if (Has("route status"))
                current.RouteStatus = this["route status"];

            if (Has("dst partner"))
                current.DstPartner = this["dst partner"];

            if (Has("dst community"))
                current.DstCommunity = this["dst community"];

            if (Has("SmartDefense profile"))
                current.SmartDefenseProfile = this["SmartDefense profile"];

            if (Has("cluster_info"))
                current.ClusterInfo = this["cluster_info"];

            if (Has("stormagentname"))
                current.StormAgentName = this["stormagentname"];

            if (Has("stormagentaction"))
                current.StormAgentAction = this["stormagentaction"];

            if (Has("reject_reason"))
                current.RejectReason = this["reject_reason"];

            if (Has("Session"))
                current.Session = this["Session"];

            if (Has("L2TP"))
                current.L2TP = this["L2TP"];

            if (Has("PPP"))
                current.PPP = this["PPP"];

            if (Has("MAC"))
                current.MAC = this["MAC"];

            if (Has("mac_address") && current.MAC == "")
                current.MAC = this["mac_address"];

            if (Has("OM"))
                current.OM = this["OM"];

            if (Has("om_method"))
                current.OMMethod = this["om_method"];

            // The assigned IP, the VPN internal source IP and the new IP are handled only when
            // their text is non-empty. Non-IP text goes to the matching string property.
            if (Has("assigned_IP") && this["assigned_IP"] != "")
            {
                if (IPAddress.TryParse(this["assigned_IP"], out thisip))
                {
                    current.AssignedIPAddress = thisip;
                }
                else
                {
                    current.AssignedIPString = this["assigned_IP"];
                }
            }

            if (Has("machine"))
                current.Machine = this["machine"];

            if (Has("log"))
                current.Log = this["log"];

            if (Has("VPN internal source IP") && this["VPN internal source IP"] != "")
            {
                if (IPAddress.TryParse(this["VPN internal source IP"], out thisip))
                {
                    current.VPNInternalSourceIPAddress = thisip;
                }
                else
                {
                    current.VPNInternalSourceIPString = this["VPN internal source IP"];
                }
            }

            // d1 is reset because it still holds destination or site text. The old IP comes from
            // old IP, then old_IP, and becomes IPAddress.Any when both are empty.
            d1 = "";
            if (Has("old IP"))
                d1 = this["old IP"];

            if (Has("old_IP") && d1 == "")
                d1 = this["old_IP"];

            if (d1 != "")
            {
                if (IPAddress.TryParse(d1, out thisip))
                {
                    current.OldIPAddress = thisip;
                }
                else
                {
                    current.OldIPString = d1;
                }
            }
            else
            {
                current.OldIPAddress = IPAddress.Any;
            }

            if (Has("old port"))
            {
                if (!GatherLong("old port", out templongval))
                    return false;
                else
                    current.OldPort = templongval;
            }

            if (Has("new IP") && this["new IP"] != "")
            {
                if (IPAddress.TryParse(this["new IP"], out thisip))
                {
                    current.NewIPAddress = thisip;
                }
                else
                {
                    current.NewIPString = this["new IP"];
                }
            }

            if (Has("new port"))
            {
                if (!GatherLong("new port", out templongval))
                    return false;
                else
                    current.NewPort = templongval;
            }

            if (Has("scv_user"))
                current.SCVUser = this["scv_user"];

            if (Has("scv_message_info"))
                current.SCVMessageInfo = this["scv_message_info"];

            if (Has("sync_info"))
                current.SyncInfo = this["sync_info"];

            if (Has("ip option"))
                current.IPOption = this["ip option"];

            if (Has("H.323 Illegal redirection"))
                current.H323IllegalRedirection = this["H.323 Illegal redirection"];

            if (Has("app_properties"))
                current.App_properties = this["app_properties"];

            if (Has("app_category"))
                current.App_category = this["app_category"];

            if (Has("app_id"))
                current.App_id = this["app_id"];

            if (Has("origin_id"))
                current.Origin_id = this["origin_id"];

            if (Has("ProductFamily"))
                current.ProductFamily = this["ProductFamily"];

            if (Has("inzone"))
                current.Inzone = this["inzone"];

            if (Has("outzone"))
                current.Outzone = this["outzone"];

            if (Has("src_machine_name"))
                current.Src_machine_name = this["src_machine_name"];

            if (Has("Source Machine Name") && current.Src_machine_name == "")
                current.Src_machine_name = this["Source Machine Name"];

            if (Has("dst_user_name"))
                current.Dst_user_name = this["dst_user_name"];

            if (Has("dst_machine_name"))
                current.Dst_machine_name = this["dst_machine_name"];

            if (Has("snid"))
                current.Snid = this["snid"];

            if (Has("app_desc"))
                current.App_desc = this["app_desc"];

            if (Has("app_risk"))
                current.App_risk = this["app_risk"];

            if (Has("Application Risk") && current.App_risk == "")
                current.App_risk = this["Application Risk"];

            if (Has("app_rule_id"))
                current.App_rule_id = this["app_rule_id"];

            if (Has("app_rule_name"))
                current.App_rule_name = this["app_rule_name"];

            if (Has("Application Rule Name") && current.App_rule_name == "")
                current.App_rule_name = this["Application Rule Name"];

            if (Has("web_server_type"))
                current.Web_server_type = this["web_server_type"];

            if (Has("app_sig_id"))
                current.App_sig_id = this["app_sig_id"];

            if (Has("ticket_id"))
                current.Ticket_id = this["ticket_id"];

            if (Has("UserCheck_incident_uid"))
                current.UserCheck_incident_uid = this["UserCheck_incident_uid"];

            if (Has("Referrer_self_uid"))
                current.Referrer_self_uid = this["Referrer_self_uid"];

            if (Has("HTTPS_inspection_rule_id"))
                current.HTTPS_inspection_rule_id = this["HTTPS_inspection_rule_id"];

            if (Has("protection_id"))
                current.Protection_id = this["protection_id"];

            if (Has("Referrer_Parent_uid"))
                current.Referrer_Parent_uid = this["Referrer_Parent_uid"];

            if (Has("log_id"))
                current.Log_id = this["log_id"];

            if (Has("Log ID") && current.Log_id == "")
                current.Log_id = this["Log ID"];

            // Empty text is skipped. Any exception from IPAddress.Parse is caught, and the issue
            // result is returned for the whole record.
            if (Has("proxy_src_ip"))
                try
                {
                    if (this["proxy_src_ip"] != "")
                        current.Proxy_src_ip = IPAddress.Parse(this["proxy_src_ip"]);
                }
                catch
                {
                    return Issues.AddIssue("proxy_src_ip", this["proxy_src_ip"], line);
                }

            if (Has("browse_time"))
            {
                // Uses the same two-step rule as elapsed: three integer parts go to the TimeSpan
                // constructor, anything else to TimeSpan.TryParse, and a failure of both stops the
                // record.
                string bstr = this["browse_time"];
                if (bstr != "")
                {
                    string[] timeParts = bstr.Split(':');
                    int h, m, s;

                    if (timeParts.Length == 3 &&
                        int.TryParse(timeParts[0], out h) &&
                        int.TryParse(timeParts[1], out m) &&
                        int.TryParse(timeParts[2], out s))
                    {
                        current.Browse_time = new TimeSpan(h, m, s);
                    }
                    else
                    {
                        TimeSpan tsTemp;
                        if (TimeSpan.TryParse(bstr, out tsTemp))
                        {
                            current.Browse_time = tsTemp;
                        }
                        else
                        {
                            return Issues.AddIssue("browse_time", bstr, line);
                        }
                    }
                }
            }

            if (Has("https_inspection_action"))
                current.Https_inspection_action = this["https_inspection_action"];

            if (Has("HTTPS_inspection_rule_name"))
                current.HTTPS_inspection_rule_name = this["HTTPS_inspection_rule_name"];

            if (Has("https_validation"))
                current.Https_validation = this["https_validation"];

            if (Has("description"))
                current.Description = this["description"];

            if (Has("Protection Name"))
                current.Protection_Name = this["Protection Name"];

            // Severity must be a whole number when present. Any parse exception returns the issue
            // result.
            if (Has("Severity") && this["Severity"] != "")
                try
                {
                    current.Severity = Int64.Parse(this["Severity"]);
                }
                catch
                {
                    return Issues.AddIssue("Severity", this["Severity"], line);
                }

            if (Has("Confidence Level"))
                current.Confidence_Level = this["Confidence Level"];

            if (Has("SmartDefense Profile"))
                current.SmartDefense_Profile = this["SmartDefense Profile"];

            if (Has("scan_hosts_day"))
                current.Scan_hosts_day = this["scan_hosts_day"];

            if (Has("scan_hosts_week"))
                current.Scan_hosts_week = this["scan_hosts_week"];

            if (Has("unique_detected_hour"))
                current.Unique_detected_hour = this["unique_detected_hour"];

            if (Has("unique_detected_day"))
                current.Unique_detected_day = this["unique_detected_day"];

            if (Has("unique_detected_week"))
                current.Unique_detected_week = this["unique_detected_week"];

            if (Has("Performance Impact"))
                current.Performance_Impact = this["Performance Impact"];

            if (Has("Industry Reference"))
                current.Industry_Reference = this["Industry Reference"];

            if (Has("Protection Type"))
                current.Protection_Type = this["Protection Type"];

            if (Has("Attack Info"))
                current.Attack_Info = this["Attack Info"];

            // This chain checks total_logs, then Total logs, then total logs. Empty text leaves
            // the record's value unchanged, and non-numeric text stops the record.
            if (Has("Total logs") || Has("total logs") || Has("total_logs"))
            {
                string s2 = this["total_logs"];
                if (s2 == "")
                    s2 = this["Total logs"];
                if (s2 == "")
                    s2 = this["total logs"];
                try
                {
                    if (s2 != "")
                        current.Total_logs = Int64.Parse(s2);
                }
                catch
                {
                    return Issues.AddIssue("Total logs", s2, line);
                }
            }


            if (Has("FollowUp"))
                current.FollowUp = this["FollowUp"];

            if (Has("Connection state"))
                current.Connection_state = this["Connection state"];

            if (Has("Packet origin"))
                current.Packet_origin = this["Packet origin"];

            if (Has("Update Version"))
                current.Update_Version = this["Update Version"];

            if (Has("status"))
                current.Status = this["status"];

            if (Has("short_desc"))
                current.Short_desc = this["short_desc"];

            if (Has("long_desc"))
                current.Long_desc = this["long_desc"];

            if (Has("scan_hosts_hour"))
                current.Scan_hosts_hour = this["scan_hosts_hour"];

            if (Has("scan_mail"))
                current.Scan_mail = this["scan_mail"];

            if (Has("domain_name"))
                current.Domain_name = this["domain_name"];

            if (Has("identity_src"))
                current.Identity_src = this["identity_src"];

            if (Has("termination_reason"))
                current.Termination_reason = this["termination_reason"];

            if (Has("identity_type"))
                current.Identity_type = this["identity_type"];

            if (Has("client_name"))
                current.Client_name = this["client_name"];

            if (Has("client_version"))
                current.Client_version = this["client_version"];

            if (Has("client_build"))
                current.Client_build = this["client_build"];

            if (Has("host_type"))
                current.Host_type = this["host_type"];

            if (Has("os_name"))
                current.Os_name = this["os_name"];

            if (Has("os_version"))
                current.Os_version = this["os_version"];

            if (Has("os_edition"))
                current.Os_edition = this["os_edition"];

            if (Has("os_service_pack"))
                current.Os_service_pack = this["os_service_pack"];

            if (Has("os_bits"))
                current.Os_bits = this["os_bits"];

            if (Has("os_build"))
                current.Os_build = this["os_build"];

            if (Has("endpoint_ip"))
                try
                {
                    if (this["endpoint_ip"] != "")
                        current.Endpoint_ip = IPAddress.Parse(this["endpoint_ip"]);
                }
                catch
                {
                    return Issues.AddIssue("endpoint_ip", this["endpoint_ip"], line);
                }

            if (Has("device_identification"))
                current.Device_identification = this["device_identification"];

            if (Has("latitude"))
                current.Latitude = this["latitude"];

            if (Has("longitude"))
                current.Longitude = this["longitude"];

            if (Has("MACSourceAddress"))
                current.MACSourceAddress = this["MACSourceAddress"];

            if (Has("auth_status"))
                current.Auth_status = this["auth_status"];

            if (Has("src_user_group"))
                current.Src_user_group = this["src_user_group"];

            // The lookup key itself carries a leading space, so it matches only a header name that
            // kept that space.
            if (Has(" user_group") && current.Src_user_group == "") //NG User Log File Has Unique Leading White Space
                current.Src_user_group = this[" user_group"];

            if (Has("src_machine_group"))
                current.Src_machine_group = this["src_machine_group"];

            if (Has("auth_method"))
                current.Auth_method = this["auth_method"];

            if (Has("Authentication trial"))
                current.Authentication_trial = this["Authentication trial"];

            if (Has("roles"))
                current.Roles = this["roles"];

            if (Has("rule_guid"))
                current.Rule_guid = this["rule_guid"];

            if (Has("hit"))
                current.Hit = this["hit"];

            if (Has("policy"))
                current.Policy = this["policy"];

            if (Has("action_details"))
                current.Action_details = this["action_details"];

            if (Has("malware_action"))
                current.Malware_action = this["malware_action"];

            if (Has("precise_error"))
                current.Precise_error = this["precise_error"];

            if (Has("user_status"))
                current.User_status = this["user_status"];

            if (Has("UserCheck_Interaction_name"))
                current.UserCheck_Interaction_name = this["UserCheck_Interaction_name"];

            if (Has("portal_message"))
                current.Portal_message = this["portal_message"];

            if (Has("UserCheck"))
                current.UserCheck = this["UserCheck"];

            if (Has("last_hit_time"))
                current.Last_hit_time = this["last_hit_time"];

            if (Has("first_hit_time"))
                current.First_hit_time = this["first_hit_time"];

            if (Has("dlp_incident_uid"))
                current.Dlp_incident_uid = this["dlp_incident_uid"];

            if (Has("UserCheck_Confirmation_Level"))
                current.UserCheck_Confirmation_Level = this["UserCheck_Confirmation_Level"];

            if (Has("frequency"))
                current.Frequency = this["frequency"];

            if (Has("contract_name"))
                current.Contract_name = this["contract_name"];

            if (Has("db_ver"))
                current.Db_ver = this["db_ver"];

            if (Has("subs_exp"))
                current.Subs_exp = this["subs_exp"];

            if (Has("Update Status"))
                current.Update_Status = this["Update Status"];

            if (Has("subscription_stat"))
                current.Subscription_stat = this["subscription_stat"];

            if (Has("subscription_stat_desc"))
                current.Subscription_stat_desc = this["subscription_stat_desc"];

            if (Has("next_update_desc"))
                current.Next_update_desc = this["next_update_desc"];

            if (Has("session_id"))
                current.Session_id = this["session_id"];

            if (Has("version"))
                current.Version = this["version"];

            if (Has("comment"))
                current.Comment = this["comment"];

            if (Has("update_service"))
                current.Update_service = this["update_service"];

            if (Has("Packet info"))
                current.Packet_info = this["Packet info"];

            if (Has("failure_impact"))
                current.Failure_impact = this["failure_impact"];

            if (Has("email_session_id"))
                current.Email_session_id = this["email_session_id"];

            if (Has("email_id"))
                current.Email_id = this["email_id"];

            if (Has("email_recipients_num") && this["email_recipients_num"] != "")
                current.Email_recipients_num = Int64.Parse(this["email_recipients_num"]);

            if (Has("file_md5"))
                current.File_md5 = this["file_md5"];

            if (Has("malware_rule_id"))
                current.Malware_rule_id = this["malware_rule_id"];

            if (Has("file_type"))
                current.File_type = this["file_type"];

            if (Has("malware_rule_name"))
                current.Malware_rule_name = this["malware_rule_name"];

            if (Has("dst_country"))
                current.Dst_country = this["dst_country"];

            if (Has("scope"))
                current.Scope = this["scope"];

            if (Has("malware_family"))
                current.Malware_family = this["malware_family"];

            if (Has("Source OS"))
                current.Source_OS = this["Source OS"];

            if (Has("scan result"))
                current.Scan_result = this["scan result"];

            if (Has("HTTPS Inspection"))
                current.HTTPS_Inspection = this["HTTPS Inspection"];

            if (Has("Dropped Bytes"))
            {
                if (!GatherLong("Dropped Bytes", out templongval))
                    return false;
                else
                    current.Dropped_Bytes = templongval;
            }

            // From here on, each property is set to an empty string, zero, DateTime.MinValue or
            // IPHelper.Blank before its optional column is read. A column missing from the header
            // then leaves a known value, whatever a new CheckPointFWSchema starts with.
            current.Origin_sic_name = "";
            if (Has("origin_sic_name"))
                current.Origin_sic_name = this["origin_sic_name"];

            current.Auth_method2 = "";
            if (Has("auth_method2"))
                current.Auth_method2 = this["auth_method2"];

            current.Auth_method3 = "";
            if (Has("auth_method3"))
                current.Auth_method3 = this["auth_method3"];

            current.Connectivity_state = "";
            if (Has("connectivity_state"))
                current.Connectivity_state = this["connectivity_state"];

            current.Ctrl_category = "";
            if (Has("ctrl_category"))
                current.Ctrl_category = this["ctrl_category"];

            current.Error_description = "";
            if (Has("error_description"))
                current.Error_description = this["error_description"];

            // Event_count keeps 0 when the column is absent or empty. Otherwise the text must
            // parse as Int64.
            current.Event_count = 0;
            if (Has("event_count") && this["event_count"] != "")
                current.Event_count = Int64.Parse(this["event_count"]);

            current.Summary = "";
            if (Has("Summary"))
                current.Summary = this["Summary"];

            current.Capture_uuid = "";
            if (Has("capture_uuid"))
                current.Capture_uuid = this["capture_uuid"];

            current.Activity = "";
            if (Has("activity"))
                current.Activity = this["activity"];

            current.Sig_ver = "";
            if (Has("sig_ver"))
                current.Sig_ver = this["sig_ver"];

            current.Update_src = "";
            if (Has("update_src"))
                current.Update_src = this["update_src"];

            current.Fw_message = "";
            if (Has("fw_message"))
                current.Fw_message = this["fw_message"];

            current.Peer = "";
            if (Has("Peer"))
                current.Peer = this["Peer"];

            current.Cvpn_category = "";
            if (Has("cvpn_category"))
                current.Cvpn_category = this["cvpn_category"];

            current.Event_type = "";
            if (Has("event_type"))
                current.Event_type = this["event_type"];

            current.User_dn = "";
            if (Has("user_dn"))
                current.User_dn = this["user_dn"];

            current.Fingerprint = "";
            if (Has("fingerprint"))
                current.Fingerprint = this["fingerprint"];

            current.Certificate_serial_number = "";
            if (Has("certificate_serial_number"))
                current.Certificate_serial_number = this["certificate_serial_number"];

            current.Certificate_issuer = "";
            if (Has("certificate_issuer"))
                current.Certificate_issuer = this["certificate_issuer"];

            current.Hardware_model = "";
            if (Has("hardware_model"))
                current.Hardware_model = this["hardware_model"];

            current.Session_timeout = "";
            if (Has("session_timeout"))
                current.Session_timeout = this["session_timeout"];

            current.Tunnel_protocol = "";
            if (Has("tunnel_protocol"))
                current.Tunnel_protocol = this["tunnel_protocol"];

            current.License = "";
            if (Has("license"))
                current.License = this["license"];

            current.More = "";
            if (Has("More"))
                current.More = this["More"];

            current.Hostname = "";
            if (Has("Hostname"))
                current.Hostname = this["Hostname"];

            current.Auth_encryption_methods = "";
            if (Has("auth_encryption_methods"))
                current.Auth_encryption_methods = this["auth_encryption_methods"];

            current.Connection_uid = "";
            if (Has("connection_uid"))
                current.Connection_uid = this["connection_uid"];

            current.Note = "";
            if (Has("note"))
                current.Note = this["note"];

            // Tries dtFormat as it stands after this line's main timestamp, then the generic
            // parse. When both fail, the issue is recorded with OriginalLogLine and the record
            // continues with DateTime.MinValue. Only an exception inside this block stops the
            // record.
            current.Login_timestamp = DateTime.MinValue;
            if (Has("login_timestamp") && this["login_timestamp"] != "")
            {
                try
                {
                    //added below for v7 to ensure that this timestamp is properly handled.
                    DateTime dtTemp;
                    if (TryDateTime(this["login_timestamp"], dtFormat, out dtTemp))
                    {
                        current.Login_timestamp = dtTemp;
                    }
                    else if (TryDateTime(this["login_timestamp"], out dtTemp))
                    {
                        current.Login_timestamp = dtTemp;
                    }
                    else
                    {
                        Issues.AddIssue("login_timestamp", this["login_timestamp"], OriginalLogLine);
                        current.Login_timestamp = DateTime.MinValue;
                    }
                }
                catch
                {
                    return Issues.AddIssue("login_timestamp", this["login_timestamp"], OriginalLogLine);
                }
            }

            // Host and office-mode addresses default to IPHelper.Blank. Non-empty text must parse
            // as an IP, or the issue result is returned.
            current.Host_ip = IPHelper.Blank;
            if (Has("host_ip"))
                try
                {
                    if (this["host_ip"] != "")
                        current.Host_ip = IPAddress.Parse(this["host_ip"]);
                }
                catch
                {
                    return Issues.AddIssue("host_ip", this["host_ip"], line);
                }

            current.Office_mode_ip = IPHelper.Blank;
            if (Has("office_mode_ip"))
                try
                {
                    if (this["office_mode_ip"] != "")
                        current.Office_mode_ip = IPAddress.Parse(this["office_mode_ip"]);
                }
                catch
                {
                    return Issues.AddIssue("office_mode_ip", this["office_mode_ip"], line);
                }
            #endregion

            // Every column that was present has been converted or left at its default, so the
            // record in current is complete for this line.
            return true;
        }
        #endregion
    }
}
