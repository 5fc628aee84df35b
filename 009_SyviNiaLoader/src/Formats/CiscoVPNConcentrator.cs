/*
 * Turns VPN concentrator log lines into schema records in two layouts: comma-separated lines, and
 * syslog lines starting with '<' that are split on spaces instead. Parse sends disconnect lines to
 * one of the login parsers and rejected-authentication lines to ParseAuthReject, each building a
 * record from that single line. Every other line goes to ParseVPN or ParseVPN2, which gather a
 * session State across several lines in a table keyed by group and user, and emit a record through
 * SetCurrent only when the matching "PHASE 2" line arrives. Open creates that table and must
 * precede Parse; Close discards it with any unfinished sessions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// This format is for Cisco VPN Concentrator logs
	/// </summary>
	[FormatInfo("Cisco", "VPN Concentrator, VPN Concentrator Login", "")]
    [FormatSchema(typeof(CiscoVPNConcentratorSchema))]
    [FormatSchema(typeof(CiscoVPNConcentratorLogSchema))]
    [Serializable]
    public class CiscoVPNConcentrator : TextFormat
	{
        /// <summary>
        /// Sessions still being assembled, keyed by the bracketed group and user text; an entry is
        /// added on the authentication line and removed by SetCurrent.
        /// </summary>
        private Dictionary<string, State> table = null;

       
		#region Nested Classes

        /// <summary>
        /// Values gathered from the separate lines of one session; a field whose line never appears
        /// keeps its default here (empty string, IPAddress.Any, DateTime.MinValue or zero) and is
        /// copied into the emitted record as such.
        /// </summary>
        private class State
        {
            internal DateTime DateTime = DateTime.MinValue;
            internal IPAddress ClientIP = IPAddress.Any;
            internal string Group = "";
            internal string User = "";
            internal string ClientType = "";
            internal string ClientAppVersion = "";
            internal string SessionType = "";
            internal IPAddress RemoteProxyIP = IPAddress.Any;
            internal string SecurityAssoc = "";
            internal IPAddress LocalProxyIP = IPAddress.Any;
            internal IPAddress LocalProxySubnetMask = IPAddress.Any;
            internal int LocalProxyProtocol;
            internal int LocalProxyPort;
            internal string InboundSPI = "";
            internal string OutboundSPI = "";
            internal IPAddress RemoteProxySubnetMask = IPAddress.Any;
            internal int RemoteProxyPort;
            internal int RemoteProxyProtocol;
        }

		#endregion

		#region Static Methods

		#endregion

		#region Constructors

		#endregion

		#region Protected Methods

        /// <summary>
        /// Holds the last record produced; Parse assigns a fresh schema object on every call, so
        /// this class does not overwrite a record handed out earlier.
        /// </summary>
        protected SyviNia.Loader.Formats.Schemas.ICiscoSchema current = null;

		#endregion

		#region Public Methods

		#endregion

		#region Overrides
       
		public override object Current
		{
			get
			{
				return current;
			}
		}

		public override bool Open()
		{
            // Must exist before Parse, since ParseVPN, ParseVPN2 and SetCurrent read and write it
            // without a null check.
            table = new Dictionary<string, State>();
			return base.Open();
		}
		public override void Close()
		{
			base.Close();
			current = null;
            // Sessions that never reached their PHASE 2 line are dropped here without producing
            // records.
            table = null;
		}
        public override bool Detect()
        {
            try
            {
                using (StreamReader sr = new StreamReader(GetStream()))
                {
                    // An empty stream gives a null line; the exception from calling Contains on it
                    // is caught below and detection fails.
                    String line = sr.ReadLine();
                    // Accepts the first line if it names one of the known facilities, either as
                    // "NAME/" as in the comma layout or as "%NAME" as in the syslog layout.
                    return (line.Contains("IKE/") || line.Contains("AUTH/") || line.Contains("NAC/") || line.Contains("IKEDBG/") || line.Contains("EVENT/") || line.Contains("IPSEC/") || line.Contains("%IKEDBG") || line.Contains("%EVENT") || line.Contains("%IPSEC") || line.Contains("%IKE") || line.Contains("%AUTH") || line.Contains("%NAC"));
                }
            }
            catch (Exception ex)
            {
                Issues.Add(new Issue(ex));
                return false;
            }
        }
		protected override bool Parse(string line)
		{
            // Rejecting an empty line up front keeps the line[0] checks below within bounds.
            if (line.Length < 1) return false;
            // Disconnect lines carry a whole session summary and are parsed in one pass; the first
            // character then picks the layout, '<' meaning the syslog form.
            if (line.Contains("disconnected:") && line.Contains("User"))
            {
                if (line[0] != '<')
                {
                    current = new CiscoVPNConcentratorLogSchema();
                    return ParseVPNLogin(line, (CiscoVPNConcentratorLogSchema)current);
                }
                current = new CiscoVPNConcentratorLogSchema();
                return ParseVPNLogin2(line, (CiscoVPNConcentratorLogSchema)current);
            }
            else if (line.Contains("Authentication rejected:"))
            {
                // There is no separate syslog branch for rejections; ParseAuthReject requires
                // exactly eight comma-separated fields.
                current = new CiscoVPNConcentratorAuthRejectSchema();
                return ParseAuthReject(line, (CiscoVPNConcentratorAuthRejectSchema)current);
            }
            // Anything else is one line of a multi-line session and only feeds the State table
            // until its PHASE 2 line.
            if (line[0] != '<')
            {
                current = new CiscoVPNConcentratorSchema();
                return ParseVPN(line, (CiscoVPNConcentratorSchema)current);
            }
            current = new CiscoVPNConcentratorSchema();
            return ParseVPN2(line, (CiscoVPNConcentratorSchema)current);
		}

        private bool ParseAuthReject(string line, CiscoVPNConcentratorAuthRejectSchema current)
        {
            // Exactly eight comma-separated fields are required, so a message text containing a
            // comma raises the count and the line is rejected.
            string[] fields = line.Split(',');
            if (fields.Length != 8)
                return false;
            string[] tokens = fields[1].Split('/');
            DateTime dt;
            // The month/day/year field is reordered to year-month-day and joined to the time in
            // field 2: the parts "a", "b", "c" of "a/b/c" give "c-a-b" followed by a space and the
            // time.
            if (!LoaderSupport.TryDateTime(tokens[2] + "-" + tokens[0] + "-" + tokens[1] + " " + fields[2], out dt))
                return Issues.AddIssue("DateTime", tokens[2] + tokens[0] + tokens[1] + " " + fields[2], line);
            current.DateTime = dt;
            if (!fields[7].StartsWith("Authentication rejected: Reason = ", StringComparison.Ordinal))
                return false;
            if (!ParseCommon(fields, current))
                return false;
            // Scans key/value pieces from "Reason = " onward; pieces are separated by two spaces
            // and each must read "key = value", the value being free to contain single spaces.
            string tmp = fields[7].Substring(fields[7].IndexOf("Reason = ", StringComparison.Ordinal));
            foreach (string s in tmp.Split(new string[] { "  "}, StringSplitOptions.None))
            {
                // Splitting on a single space into at most three parts keeps the value whole:
                // "server = a b" gives "server", "=", "a b"; a piece without "=" as its second
                // part is skipped, as are unknown keys.
                string[] ss = s.Split(new char[] { ' ' }, 3);
                if (ss.Length != 3 || ss[1] != "=")
                    continue;

                switch (ss[0])
                {
                    case "Reason":
                        {
                            current.Reason = ss[2];
                            // A reason ending in "handle = N" is split apart: for "Reason = bad
                            // password handle = 12" the handle becomes 12 and the reason "bad
                            // password " with its trailing space; a non-numeric handle is stored
                            // as 0.
                            int n = current.Reason.IndexOf("handle = ", StringComparison.Ordinal);
                            // Without a handle the whole value stays as the reason; continue just
                            // moves on to the next piece.
                            if (n <= -1)
                                continue;
                            // The 9 skipped characters are the text "handle = ".
                            string handle = current.Reason.Substring(n + 9);
                            current.Reason = current.Reason.Substring(0, n);
                            int m;
                            if (!Int32.TryParse(handle, out m))
                                m = 0;
                            current.Handle = m;
                            break;
                        }
                    case "server":
                        current.Server = ss[2];
                        break;
                    case "user":
                        current.User = ss[2];
                        break;
                    case "domain":
                        current.Domain = ss[2];
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads the shared columns at indexes 3 to 6, so callers need at least seven fields. A
        /// missing prefix or non-numeric value gives 0, e.g. "SEV=4" gives 4 and "RPT=abc" gives 0,
        /// and an unreadable address gives IPHelper.Blank; it always returns true.
        /// </summary>
        private bool ParseCommon(string[] fields, CiscoVPNConcentratorBaseSchema current)
        {
            int k;
            if (!fields[3].StartsWith("SEV=", StringComparison.Ordinal) || !Int32.TryParse(fields[3].Substring(4), out k))
                k = 0;
            current.Severity = k;
            // Substring(5) skips the five characters of "AUTH/"; the SEV= and RPT= checks skip
            // four.
            if (!fields[4].StartsWith("AUTH/", StringComparison.Ordinal) || !Int32.TryParse(fields[4].Substring(5), out k))
                k = 0;
            current.Auth = k;
            if (!fields[5].StartsWith("RPT=", StringComparison.Ordinal) || !Int32.TryParse(fields[5].Substring(4), out k))
                k = 0;
            current.RPT = k;
            IPAddress ip;
            if (!IPAddress.TryParse(fields[6], out ip))
                ip = IPHelper.Blank;
            current.ExternalIP = ip;
            return true;
        }

        /// <summary>
        /// Parses a comma-layout disconnect line: the shared columns as for other comma lines, then
        /// a space-separated summary in field 7 whose fixed token positions give user, group,
        /// session type, duration and byte counts.
        /// </summary>
        private bool ParseVPNLogin(string line, CiscoVPNConcentratorLogSchema current)
        {
            // Empty entries are dropped, so consecutive commas do not shift the field indexes used
            // below.
            string[] fields = line.Split(new char[] { ',' },
                StringSplitOptions.RemoveEmptyEntries);
            if (!ParseCommon(fields, current))
                return false;
            string[] tokens = fields[1].Split('/');
            DateTime dt;
            if (!LoaderSupport.TryDateTime(tokens[2] + "-" + tokens[0] + "-" + tokens[1] + " " + fields[2], out dt))
                return Issues.AddIssue("DateTime", tokens[2] + tokens[0] + tokens[1] + " " + fields[2], line);
            current.DateTime = dt;
            IPAddress ip;
            // Unlike ExternalIP in ParseCommon, which falls back to a blank address, this same
            // field must parse here or the line is reported.
            if (!IPAddress.TryParse(fields[6], out ip))
                return Issues.AddIssue("ClientIP", fields[6], line);
            current.ClientIP = ip;
            tokens = fields[7].Split(new char[] { ' ' },
                StringSplitOptions.RemoveEmptyEntries);
            // User and group sit at tokens 1 and 3 of the summary, wrapped in brackets that are
            // trimmed; the session type is token 7.
            current.User = tokens[1].Trim(new char[] { '[', ']'});
            current.Group = tokens[3].Trim(new char[] { '[', ']' });
            current.SessionType = tokens[7];
            //fix up durations with days
            if (tokens[10] != "Bytes")
            {
                // A duration over a day comes as two tokens, a day count like "3d" and a time like
                // "04:05:06"; they are merged into "3.04:05:06", the d.hh:mm:ss form
                // TimeSpan.TryParse reads, and the day token at index 9 is removed so the duration
                // is read from index 9 as in the short case.
                tokens[10] = tokens[9].Replace('d', '.') + tokens[10];
                tokens = LoaderSupport.RemoveAField(tokens, 9);
            }
            TimeSpan ts;
            if (!TimeSpan.TryParse(tokens[9], out ts))
                return Issues.AddIssue("Duration", tokens[9], line);
            current.Duration = ts;
            long k;
            // Received bytes come before sent bytes in this layout, at tokens 12 and 15 once the
            // duration is one token.
            if (!Int64.TryParse(tokens[12], out k))
                return Issues.AddIssue("BytesRcvd", tokens[12], line);
            current.BytesRcvd = k;
            if (!Int64.TryParse(tokens[15], out k))
                return Issues.AddIssue("BytesSent", tokens[15], line);
            current.BytesSent = k;
            // The reason is whatever follows the last colon on the whole line, trimmed.
            current.Reason = line.Substring(line.LastIndexOf(':') + 1).Trim();
            current.TimeOffset = TimeSpan.Zero;
            return true;
        }

        /// <summary>
        /// Parses a syslog-layout disconnect line split on spaces, with date, client address, user,
        /// duration and byte counts at fixed token positions; this layout carries no group or
        /// session type, which are left empty.
        /// </summary>
        private bool ParseVPNLogin2(string line, CiscoVPNConcentratorLogSchema current)
        {
            string[] tokens = line.Split(new char[] { ' ' },
                StringSplitOptions.RemoveEmptyEntries);
            DateTime dt;
            // The date text is tokens 3, 2 and 1 in that order with no separators, then a space
            // and the time from token 4, handed to LoaderSupport.TryDateTime.
            if (!LoaderSupport.TryDateTime(tokens[3] + tokens[2] + tokens[1] + " " + tokens[4], out dt))
                return Issues.AddIssue("DateTime", tokens[3] + tokens[2] + tokens[1] + " " + tokens[4], line);
            current.DateTime = dt;

            IPAddress ip;
            // The client address token ends with a colon, which is trimmed before parsing.
            if (!IPAddress.TryParse(tokens[9].TrimEnd(new char[] { ':' }), out ip))
                return Issues.AddIssue("ClientIP", tokens[9].TrimEnd(new char[] { ':' }), line);
            current.ClientIP = ip;
            current.User = tokens[11].Trim(new char[] { '[', ']' });
            //fix up durations with days
            if (tokens[14].EndsWith("d",StringComparison.Ordinal))
            {
                // As in the comma layout, a day count such as "3d" is merged with the following
                // time into "3.04:05:06" and the separate time token at 15 is removed;
                // LoaderSupport.ConvertLargeTimeSpan then converts the text.
                tokens[14] = tokens[14].Replace('d', '.') + tokens[15];
                tokens = LoaderSupport.RemoveAField(tokens, 15);
            }
            current.Duration = LoaderSupport.ConvertLargeTimeSpan(tokens[14]);

            // A line ending near the duration has no byte counts or reason, so those are set to
            // zero or empty.
            if (tokens.Length < 16)
            {
                current.BytesRcvd = 0;
                current.BytesSent = 0;
                current.Group = "";
                current.Reason = "";
                current.SessionType = "";
            }
            else
            {
                //No Group or SessionType.
                current.Group = "";
                current.SessionType = "";
                long k;
                // Sent bytes come before received bytes here, at tokens 17 and 20, the reverse of
                // the comma layout.
                if (!Int64.TryParse(tokens[17], out k))
                    return Issues.AddIssue("BytesSent", tokens[17], line);
                current.BytesSent = k;
                if (!Int64.TryParse(tokens[20], out k))
                    return Issues.AddIssue("BytesRcvd", tokens[20], line);
                current.BytesRcvd = k;
                current.Reason = line.Substring(line.LastIndexOf(':') + 1).Trim();
            }
            current.TimeOffset = TimeSpan.Zero;
            return true;
        }

        /// <summary>
        /// Handles one line of a comma-layout session. The authentication line creates the table
        /// entry, later lines fill in their part only if the entry exists, and the PHASE 2 line
        /// hands it to SetCurrent.
        /// </summary>
        private bool ParseVPN(string line, CiscoVPNConcentratorSchema current)
        {
            string[] fields = line.Split(new char[] { ','}, 
                StringSplitOptions.RemoveEmptyEntries);
            if (fields.Length < 8)
                return false;
            // Eight fields are needed because ParseCommon and the message text read up to index 7;
            // the message must mention "User" to carry a session key.
            if (!fields[7].Contains("User")) return false;
            // The shared columns go straight onto the new record, so on a record filled by
            // SetCurrent they come from the PHASE 2 line itself, not from the stored State.
            if (!ParseCommon(fields, current))
                return false;
            string[] tokens = fields[7].Split(new char[] { ' ' },
                StringSplitOptions.RemoveEmptyEntries);
            string key;
            // Both word orders give the same key with group first: "Group [g] User [u]:" yields
            // "[g]" plus "[u]:" cut after its last ']', and "User [u] Group [g]" yields tokens 3
            // then 1, so either form gives "[g][u]".
            if (tokens[0] == "Group")
                key = tokens[1] + tokens[3].Substring(0, tokens[3].LastIndexOf(']') + 1);
            else if (tokens[0] == "User")
                key = tokens[3] + tokens[1];
            else
                return false;
            IPAddress ip;
            int k;
            // The tests below run in order and the first match wins, so each line makes at most
            // one kind of update.
            if (tokens[6].Contains("authenticated"))
            {
                // Only the first authentication line for a key creates State; repeats are ignored
                // until SetCurrent removes the entry.
                if(!table.ContainsKey(key)) {
                    table.Add(key, new State());
                    DateTime dt;
                    string[] d = fields[1].Split('/');
                    if (!LoaderSupport.TryDateTime(d[2] + "-" + d[0] + "-" + d[1] + " " + fields[2], out dt))
                        return Issues.AddIssue("DateTime", d[2] + d[0] + d[1] + " " + fields[2], line);
                    table[key].DateTime = dt;
                    if (!IPAddress.TryParse(fields[6], out ip))
                        return Issues.AddIssue("ClientIP", fields[6], line);
                    table[key].ClientIP = ip;
                    table[key].Group = tokens[1].Trim(new char[] { '[', ']'});
                    table[key].User = tokens[3].Trim(new char[] { '[', ']'});
                }
            }
            else if (fields[7].Contains("Client Type:") || fields[7].Contains("Client OS:"))
            {
                if (table.ContainsKey(key))
                {
                    table[key].ClientType = tokens[5];
                    // The version is everything after the last colon on the whole line.
                    table[key].ClientAppVersion = line.Substring(line.LastIndexOf(':') + 1).Trim();
                }
            }
            else if (fields[7].Contains("Session Type:"))
            {
                if (table.ContainsKey(key))
                {
                    table[key].SessionType = fields[7].Substring(fields[7].LastIndexOf(':') + 1).Trim();
                }
            }
            else if (fields[7].Contains("Received remote"))
            {
                if (table.ContainsKey(key))
                {
                    // Remote proxy address, protocol and port are read from tokens 11, 13 and 15
                    // of the message.
                    if (!IPAddress.TryParse(tokens[11], out ip))
                        return Issues.AddIssue("RemoteProxyIP", tokens[11], line);
                    table[key].RemoteProxyIP = ip;
                    if (!Int32.TryParse(tokens[13], out k))
                        return Issues.AddIssue("RemoteProxyProtocol", tokens[13], line);
                    table[key].RemoteProxyProtocol = k;
                    if (!Int32.TryParse(tokens[15], out k))
                        return Issues.AddIssue("RemoteProxyPort", tokens[15], line);
                    table[key].RemoteProxyPort = k;
                }
            }
            else if (fields[7].Contains("Received local"))
            {
                if (table.ContainsKey(key))
                {
                    // Local proxy address, mask, protocol and port sit at tokens 13, 15, 17 and
                    // 19.
                    if (!IPAddress.TryParse(tokens[13], out ip))
                        return Issues.AddIssue("LocalProxyIP", tokens[13], line);
                    table[key].LocalProxyIP = ip;
                    if (!IPAddress.TryParse(tokens[15], out ip))
                        return Issues.AddIssue("LocalProxySubnetMask", tokens[15], line);
                    table[key].LocalProxySubnetMask = ip;
                    if (!Int32.TryParse(tokens[17], out k))
                        return Issues.AddIssue("LocalProxyProtocol", tokens[17], line);
                    table[key].LocalProxyProtocol = k;
                    if (!Int32.TryParse(tokens[19], out k))
                        return Issues.AddIssue("LocalProxyPort", tokens[19], line);
                    table[key].LocalProxyPort = k;
                }
            }
            else if (fields[7].Contains("IKE Remote"))
            {
                if (table.ContainsKey(key))
                {
                    table[key].SecurityAssoc = fields[7].Substring(fields[7].LastIndexOf(':') + 1).Trim();
                }
            }
            else if (fields[7].Contains("negotiation"))
            {
                if (table.ContainsKey(key))
                {
                    table[key].InboundSPI = tokens[12];
                    table[key].OutboundSPI = tokens[16];
                }
            }
            else if (fields[7].Contains("PHASE 2"))
            {
                // Only the PHASE 2 line can produce a record here.
                return SetCurrent(key, current);
            }
            // Intermediate session lines, and lines whose entry is missing, return false.
            return false;
        }

        /// <summary>
        /// Handles one line of a syslog-layout session with the same table and flow as ParseVPN;
        /// the key joins tokens 11 and 13, the bracketed group and user, untrimmed. This path has
        /// no Session Type or IKE Remote branch and does not call ParseCommon, so SessionType,
        /// SecurityAssoc and the shared severity columns are not set from these lines.
        /// </summary>
        private bool ParseVPN2(string line, CiscoVPNConcentratorSchema current)
        {
            string[] tokens = line.Split(new char[] { ' ' }, 
                StringSplitOptions.RemoveEmptyEntries);
            if (!line.Contains("User"))
                return false;
            // Fourteen tokens are needed for the key at indexes 11 and 13.
            if (tokens.Length < 14)
                return false;
            IPAddress ip;
            string key = tokens[11] + tokens[13];
            int k;
            // These tests search the whole line rather than a single token or field as in
            // ParseVPN.
            if (line.Contains("authenticated"))
            {
                if (!table.ContainsKey(key))
                {
                    table.Add(key, new State());

                    DateTime dt;
                    if (!LoaderSupport.TryDateTime(tokens[3] + tokens[2] + tokens[1] + " " + tokens[4], out dt))
                        return Issues.AddIssue("DateTime", tokens[3] + tokens[2] + tokens[1] + " " + tokens[4], line);
                    table[key].DateTime = dt;
                    if (!IPAddress.TryParse(tokens[9].TrimEnd(new char[] {':'}), out ip))
                        return Issues.AddIssue("ClientIP", tokens[9].TrimEnd(new char[] { ':' }), line);
                    table[key].ClientIP = ip;
                    table[key].Group = tokens[11].Trim(new char[] { '[', ']' });
                    table[key].User = tokens[13].Trim(new char[] { '[', ']' });
                }
            }
            else if (line.Contains("Client Type:") || line.Contains("Client OS:"))
            {
                if (table.ContainsKey(key))
                {
                    table[key].ClientType = tokens[16];
                    table[key].ClientAppVersion = line.Substring(line.LastIndexOf(':') + 1).Trim();
                }
            }
            else if (line.Contains("Received remote"))
            {
                if (table.ContainsKey(key))
                {
                    // Tokens are split on spaces from comma-separated text, so a trailing comma is
                    // trimmed from each before parsing.
                    if (!IPAddress.TryParse(tokens[23].TrimEnd(new char[] { ',' }), out ip))
                        return Issues.AddIssue("RemoteProxyIP", tokens[23].TrimEnd(new char[] { ',' }), line);
                    table[key].RemoteProxyIP = ip;
                    // When the line gives a subnet, the mask takes the slot after the address and
                    // protocol and port move two places later: 25 and 27 without a mask, 27 and 29
                    // with one.
                    if (line.Contains("Subnet"))
                    {
                        if (!IPAddress.TryParse(tokens[25].TrimEnd(new char[] { ',' }), out ip))
                            return Issues.AddIssue("RemoteProxySubnetMask", tokens[25].TrimEnd(new char[] { ',' }), line);
                        table[key].RemoteProxySubnetMask = ip;
                        if (!Int32.TryParse(tokens[27].TrimEnd(new char[] { ',' }), out k))
                            return Issues.AddIssue("RemoteProxyProtocol", tokens[27].TrimEnd(new char[] { ',' }), line);
                        table[key].RemoteProxyProtocol = k;
                        if (!Int32.TryParse(tokens[29].TrimEnd(new char[] { ',' }), out k))
                            return Issues.AddIssue("RemoteProxyPort", tokens[29].TrimEnd(new char[] { ',' }), line);
                        table[key].RemoteProxyPort = k;
                    }
                    else
                    {
                        if (!Int32.TryParse(tokens[25].TrimEnd(new char[] { ',' }), out k))
                            return Issues.AddIssue("RemoteProxyProtocol", tokens[25].TrimEnd(new char[] { ',' }), line);
                        table[key].RemoteProxyProtocol = k;
                        if (!Int32.TryParse(tokens[27].TrimEnd(new char[] { ',' }), out k))
                            return Issues.AddIssue("RemoteProxyPort", tokens[27].TrimEnd(new char[] { ',' }), line);
                        table[key].RemoteProxyPort = k;
                    }
                }
            }
            else if (line.Contains("Received local"))
            {
                if (table.ContainsKey(key))
                {
                    // When token 22 is "Address" the local address is at 23, otherwise it is read
                    // one place later at 24.
                    if (tokens[22] == "Address")
                    {
                        if (!IPAddress.TryParse(tokens[23].TrimEnd(new char[] { ',' }), out ip))
                            return Issues.AddIssue("LocalProxyIP", tokens[23].TrimEnd(new char[] { ',' }), line);
                        table[key].LocalProxyIP = ip;
                    }
                    else
                    {
                        if (!IPAddress.TryParse(tokens[24].TrimEnd(new char[] { ',' }), out ip))
                            return Issues.AddIssue("LocalProxyIP", tokens[24].TrimEnd(new char[] { ',' }), line);
                        table[key].LocalProxyIP = ip;
                    }
                    // With a subnet the mask, protocol and port are at 26, 28 and 30; without one,
                    // protocol and port are at 25 and 27.
                    if (line.Contains("Subnet"))
                    {
                        if (!IPAddress.TryParse(tokens[26].TrimEnd(new char[] { ',' }), out ip))
                            return Issues.AddIssue("LocalProxySubnetMask", tokens[26].TrimEnd(new char[] { ',' }), line);
                        table[key].LocalProxySubnetMask = ip;
                        if (!Int32.TryParse(tokens[28].TrimEnd(new char[] { ',' }), out k))
                            return Issues.AddIssue("LocalProxyProtocol", tokens[28].TrimEnd(new char[] { ',' }), line);
                        table[key].LocalProxyProtocol = k;
                        if (!Int32.TryParse(tokens[30].TrimEnd(new char[] { ',' }), out k))
                            return Issues.AddIssue("LocalProxyPort", tokens[30].TrimEnd(new char[] { ',' }), line);
                        table[key].LocalProxyPort = k;
                    }
                    else
                    {
                        if (!Int32.TryParse(tokens[25].TrimEnd(new char[] { ',' }), out k))
                            return Issues.AddIssue("LocalProxyProtocol", tokens[25].TrimEnd(new char[] { ',' }), line);
                        table[key].LocalProxyProtocol = k;
                        if (!Int32.TryParse(tokens[27].TrimEnd(new char[] { ',' }), out k))
                            return Issues.AddIssue("LocalProxyPort", tokens[27].TrimEnd(new char[] { ',' }), line);
                        table[key].LocalProxyPort = k;
                    }
                }
            }
            else if (line.Contains("negotiation"))
            {
                if (table.ContainsKey(key))
                {
                    // Inbound and outbound SPIs are read from tokens 24 and 28, commas trimmed.
                    table[key].InboundSPI = tokens[24].TrimEnd(new char[] { ',' });
                    table[key].OutboundSPI = tokens[28].TrimEnd(new char[] { ',' });
                }
            }
            else if (line.Contains("PHASE 2"))
            {
                return SetCurrent(key, current);
            }
            return false;
        }

        /// <summary>
        /// Copies every stored State value onto the record, sets TimeOffset to zero and removes the
        /// entry, so the next authentication line for the same group and user starts a new session.
        /// Returns false when no entry exists, for example for a PHASE 2 line with no earlier
        /// authentication line.
        /// </summary>
        private bool SetCurrent(string key, CiscoVPNConcentratorSchema current)
        {
            if (table.ContainsKey(key))
            {
                current.DateTime = table[key].DateTime;
                current.User = table[key].User;
                current.SessionType = table[key].SessionType;
                current.SecurityAssoc = table[key].SecurityAssoc;
                current.RemoteProxyIP = table[key].RemoteProxyIP;
                current.LocalProxySubnetMask = table[key].LocalProxySubnetMask;
                current.LocalProxyProtocol = table[key].LocalProxyProtocol;
                current.LocalProxyPort = table[key].LocalProxyPort;
                current.LocalProxyIP = table[key].LocalProxyIP;
                current.Group = table[key].Group;
                current.ClientType = table[key].ClientType;
                current.ClientIP = table[key].ClientIP;
                current.ClientAppVersion = table[key].ClientAppVersion;
                current.RemoteProxyPort = table[key].RemoteProxyPort;
                current.RemoteProxyProtocol = table[key].RemoteProxyProtocol;
                current.InboundSPI = table[key].InboundSPI;
                current.OutboundSPI = table[key].OutboundSPI;
                current.RemoteProxySubnetMask = table[key].RemoteProxySubnetMask;
                current.TimeOffset = TimeSpan.Zero;
                table.Remove(key);
                return true;
            }
            else
                return false;
        }



		#endregion


    }
}
