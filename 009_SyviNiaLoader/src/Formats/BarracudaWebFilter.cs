using System;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// Reads web filter syslog lines, whose space-separated fields need repair before positions 0
    /// to 29 can be trusted.
    /// </summary>
    [Serializable]
    [FormatInfo("Barracuda Networks", "Web Filter", "-")]
    [FormatSchema(typeof(BarracudaWebFilterSchema))]
    public class BarracudaWebFilter : TextFormat
    {
        private BarracudaWebFilterSchema current = null;

        public BarracudaWebFilter()
            : base()
        { }

        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            current = new BarracudaWebFilterSchema();
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            current = null;
        }

        public override bool Detect()
        {
            try
            {
                using (StreamReader sr = new StreamReader(GetStream()))
                {
                    string lineData = string.Empty;
                    bool hitFound = false;
					// Checks at most the first 10 lines for a verdict pair such as ALLOWED with
					// CLEAN. A file shorter than 10 lines with no match ends in an exception and
					// is rejected.
					for (int i = 0; i < 10; i++) {
						lineData = sr.ReadLine();
						if ((lineData.Contains("ALLOWED") && lineData.Contains("CLEAN")) || 
							(lineData.Contains("BLOCKED") && lineData.Contains("VIRUS")) || 
							(lineData.Contains("DETECTED") && lineData.Contains("SPYWARE"))) {
							hitFound = true;
							break;
						}
					}
					
                    return hitFound;

                }
            }
            catch (Exception ex)
            {
                Issues.Add(new Issue(ex));
                return false;
            }
        }

        /// <summary>
        /// Resets the optional fields on the reused record, so short lines do not keep values from
        /// an earlier line.
        /// </summary>
        void defaults()
        {
            current.Size = 0;                               // Size of the object in the cache + HTTP headers size
            current.MD5Anchor = "";                         // MD5 of the object body
            current.Action = "";                            // The main action taken for this request
            current.Reason = "";                            // The main reason for the action taken
            current.BlockDetails = "";                      // The main reason for the action taken
            current.FormatVersion = 0;                      // Format Version - the version of log line format
            current.MatchFlagId = 0;                        // Match Flag Id
            current.MatchFlag = "";                         // Match Flag - indicates if the object was matched during scanning
            current.TQFlagId = 0;                           // TQFlag Id                            
            current.TQFlag = "";                            // TQFlag - indicate if the object was processed due a transparent query or a proxy object 
            current.ActionTypeId = 0;                       // Action Type Id
            current.ActionType = "";                        // Action Type - the rule action 
            current.SourceTypeId = 0;                       // SourceType Id
            current.SourceType = "";                        // Source Type - indicates the rule source type that was matched
            current.SourceDetail = "";                      // The relevant source such as IP address, group, login
            current.DestinationTypeId = 0;                  // Destination Type Id
            current.DestinationType = "";                   // Destination Type - indicates the rule destination type that was matched
            current.DestinationDetail = "";                 // The relevant destination such as domain, mime-type, regex
            current.SpyTypeId = 0;                          // Spyware Type Id
            current.SpyType = "";                           // Spyware Type - the spyware type of the request when the spyware engine scanned
            current.SpyId = "";                             // Spyware Id - the id of the spyware in the spyware database
            current.InfectionScore = 0;                     // Infestation Score - the total infection score per host
            current.MatchedPart = "";                       // Matched Part - in the spyware request, the part being matched
            current.MatchedCategory = new string[] { "" }; // Matched Category - the request URL matched category
            current.UserType = "";                          // User Type - LDAP or Non-LDAP
            current.User = "";                              // User - the username of the user that generated the request. If the user was not logged-in, the source IP address is used as the username.
            current.Referrer = WebAddress.None;             // Referrer
            current.ReferrerDomain = "";                    // Referrer Domain
            current.ReferrerCategory = new string[] { "" }; // Referrer Category
            current.WSARemoteUserType = "";                 // WSA Remote User Type
        }

        protected override bool Parse(string line)
        {
			// Restart, startup, repeat and test messages are housekeeping lines and are skipped
			// without an issue.
			if (line.Contains(": restart ")) return false;
            if (line.EndsWith(" started.", StringComparison.Ordinal) && line.Contains(" log source =")) return false;
			if (line.Contains("last message repeated")) return false;
			if (line.Contains("Test message")) return false;
            if (line.Length < 1)
                return false;

            if (!line.Contains(": "))
                return Issues.AddUnsupportedLogLineIssue(line);

            // Extra spaces after "]" are reduced to one so they do not create empty fields in the
            // split below.
            line = line.Trim();
            //hack to remove multiple spaces between the "]" at the end of the time stamp
            //then the rest of the required info. Not sure why it happens but it does. er.
            if (line.Contains("]   "))
                line = line.Replace("]   ", "] ");
            else if (line.Contains("]  "))
                line = line.Replace("]  ", "] ");
            // Only the text after the first ": " is split, which drops the syslog prefix.
            string[] data = LoaderSupport.ExtractStrings(LoaderSupport.SplitOnFirst(line, ": ")[1], " ");

            // A bracketed field at position 7 is removed. A line left with 27 fields then gets an
            // empty field at 11 so the block detail position lines up with lines that have 28
            // fields.
            if (data.Length <= 30 && data.Length > 7 && data[7].StartsWith("(", StringComparison.Ordinal) && data[7].EndsWith(")", StringComparison.Ordinal))
            {//7.1 doesn't work with some correcting here
                data = LoaderSupport.RemoveAField(data, 7);
                if (data.Length == 27)
                    data = LoaderSupport.InsertAField(data, 11, "");
            }

            // Over 30 fields means a value contained spaces. If positions 7, 12 and 13 look
            // numeric with 13 equal to 0 or 1, the overflow is in the user and URL area and fields
            // 26 and 27 are joined. Otherwise the URL at 6 was split and 7 is joined back onto it.
            // Each pass removes one field, so the loop ends.
            while (data.Length > 30)
            {
                long x;
                // The variable x is overwritten by every TryParse, so the 0 or 1 test sees the
                // value from data[13].
                if (long.TryParse(data[7], out x) && (!long.TryParse(data[8], out x)) && (!long.TryParse(data[9], out x)) && (!long.TryParse(data[10], out x)) && long.TryParse(data[12], out x) && long.TryParse(data[13], out x))
                {//check first set aren't numers and the second are
                    if (x == 0 || x == 1)
                    {//check they're boolean
                        if (long.TryParse(data[16], out x))
                        {//check parsing as an int is possible
                            data[26] = data[26] + data[27];
                            data = LoaderSupport.RemoveAField(data, 27);
                            continue;
                        }
                    }
                }

                data[6] = data[6] + data[7];
                data = LoaderSupport.RemoveAField(data, 7);
                continue;
            }

            // A source detail that starts with "(" is rejoined with spaces until it ends with ")".
            // A line that has no closing parenthesis runs past the end of the array and throws.
            if (data.Length > 18)
            {
                // Merge together section that are merged with a space apparently also needed for 7.1
                if (data[17].StartsWith("(", StringComparison.Ordinal) && !data[17].EndsWith(")", StringComparison.Ordinal))
                {
                    while (!data[17].EndsWith(")", StringComparison.Ordinal))
                    {
                        data[17] = data[17] + " " + data[18];
                        data = LoaderSupport.RemoveAField(data, 18);
                    }
                }
            }

            // A user field that starts with "[" is rejoined until it ends with "]". When the URL
            // follows "]" with no space, the URL is split back out into field 26.
            if (data.Length > 26)
            {
                // Merge together section that are merged with a space
                if (data[25].StartsWith("[", StringComparison.Ordinal) && !data[25].EndsWith("]", StringComparison.Ordinal))
                {
                    while (data.Length > 26 && !data[25].EndsWith("]", StringComparison.Ordinal))
                    {
                        data[25] = data[25] + " " + data[26];
                        if (data[25].Contains("]http"))
                        {
                            // There are cases when a space is omited for the URL after the user username
                            int pos = data[25].IndexOf("]");
                            string address = data[25].Substring(pos + 1);
                            data[25] = data[25].Substring(0, pos + 1);
                            data[26] = address;
                        }
                        else
                            data = LoaderSupport.RemoveAField(data, 26);
                    }
                }
            }

            if (data.Length == 26 && !data[25].StartsWith("[", StringComparison.Ordinal))
            {
                // Insert a username if there wasn't one in the original data.
                data = LoaderSupport.InsertAField(data, 25, "[ANON:"+data[2]+"]");
            }

            DateTime dt;
            IPAddress ip;
            WebAddress url;

            // Always set these fields
            if (!LoaderSupport.TryParseUnixTime(data[0], out dt))
                return Issues.AddIssue("DateTime", data[0], line);
            current.DateTime = dt;

            if (!IPAddress.TryParse(data[2], out ip))
                return Issues.AddIssue("Source IP", data[2], line);
            current.SourceIP = ip;

            current.DestinationAddress = data[3];
            current.ContentType = data[4];

            // The "invalid:" prefix keeps the raw text, and if even that fails the fixed Invalid
            // address is used.
            if (!WebAddress.TryParse(data[6], out url))
                if (!WebAddress.TryParse("invalid:" + data[6], out url))
                url = WebAddress.Invalid;
            current.Site = url;

            // The rest of the data might not be present
            defaults();
            if (data.Length >= 11)
            {
                long x;
                if (!long.TryParse(data[7], out x))
                    return Issues.AddIssue("Size", data[7], line);
                current.Size = x;

                current.MD5Anchor = data[8];
                current.Action = data[9];
                current.Reason = data[10];

                if (data.Length >= 26)
                {
                    current.BlockDetails = String.Empty;
                    // Non-empty block details take two fields. Removing field 12 afterwards moves
                    // the later fields back to the positions used below.
                    if (!String.IsNullOrEmpty(data[11]))
                    {
                        current.BlockDetails = data[11] + " " + data[12];
                        data = LoaderSupport.RemoveAField(data, 12);
                    }

                    current.FormatVersion = GetIntValue(data[12]);
                    current.MatchFlagId = GetIntValue(data[13]);
                    // The names are looked up from the parsed number, so a non-numeric field
                    // becomes "0" and reads as the 0 meaning.
                    current.MatchFlag = FlagValue(current.MatchFlagId.ToString());
                    current.TQFlagId = GetIntValue(data[14]);
                    current.TQFlag = FlagValue(current.TQFlagId.ToString());
                    current.ActionTypeId = GetIntValue(data[15]);
                    current.ActionType = ActionTypeValue(current.ActionTypeId.ToString());
                    current.SourceTypeId = GetIntValue(data[16]);
                    current.SourceType = SourceTypeValue(current.SourceTypeId.ToString());
                    current.SourceDetail = data[17].Trim(new char[] { '(', ')' });
                    current.DestinationTypeId = GetIntValue(data[18]);
                    current.DestinationType = DestinationTypeValue(current.DestinationTypeId.ToString());
                    current.DestinationDetail = data[19];
                    current.SpyTypeId = GetIntValue(data[20]);
                    current.SpyType = SpyTypeValue(current.SpyTypeId.ToString());
                    current.SpyId = data[21];
                    current.InfectionScore = GetIntValue(data[22]);
                    current.MatchedPart = data[23];
                    current.MatchedCategory = data[24].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                    current.UserType = "Non-LDAP";
                    // The user looks like "[ldap:name]" or "[ANON]". The part after the colon
                    // becomes the user name, and a bare ANON uses the source IP.
                    string tmp = data[25].Trim(new char[] { '[', ']' });
                    if (tmp == "ANON")
                        current.UserType = "Anonymous";
                    else if (tmp.StartsWith("ldap", StringComparison.Ordinal))
                        current.UserType = "LDAP";
                    if (tmp.Contains(":"))
                        tmp = tmp.Split(new char[] { ':' }, 2)[1];
                    else if (tmp == "ANON")
                        tmp = data[2];
                    current.User = tmp.Trim();

                    if (data.Length > 26)
                    {
                        current.Referrer = WebAddress.Parse(data[26]);//Referrer
                        if (data.Length > 27)
                        {
                            current.ReferrerDomain = data[27].Trim(new char[] { '(', ')' });//ReferrerDomain
                            if (data.Length > 28)
                            {
                                current.ReferrerCategory = data[28].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);//ReferrerCategory
                                if (data.Length > 29)
                                {
                                    current.WSARemoteUserType = WSATypeValue(data[29]);//WSARemoteUserType
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns 0 for any text that is not an integer, so bad fields never reject the line.
        /// </summary>
        private int GetIntValue(string value)
        {
            int i = 0;
            if (!Int32.TryParse(value, out i))
                i = 0;
            return i;
        }

        /// <summary>
        /// Unknown codes are returned unchanged as their number, and the same holds for the lookups
        /// below.
        /// </summary>
        private string FlagValue(string id)
        {
            switch (id)
            {
                case "0": return "No";          // No
                case "1": return "Yes";         // Yes
                default: return id;
            }
        }

        private string ActionTypeValue(string id)
        {
            switch (id)
            {
                case "0": return "Allowed"; // Allowed
                case "1": return "Denied"; // Denied
                case "2": return "Redirected"; // Redirected
                case "3": return "Rewrote by add/set a new parameter in query"; // Rewrote by add/set a new parameter in query
                case "4": return "Rewrote by delete an existing parameter in query"; // Rewrote by delete an existing parameter in query
                case "5": return "Matched a rule and allowed but marked as monitored"; // Matched a rule and allowed but marked as monitored
                case "6": return "Branched to another rule set"; // Branched to another rule set
                default: return id;
            }
        }

        private string SourceTypeValue(string id)
        {
            switch (id)
            {
                case "0":return "Always - Matches any source";       // Always - Matches any source
                case "1":return "Group - Matched by group ID";       // Group - Matched by group ID
                case "2":return "IPv4 Address - Matched by an IPv4 address"; // IPv4 Address - Matched by an IPv4 address
                case "3":return "Login - Matched by login";         // Login - Matched by login
                case "4":return "Login Any - Matched any authenticated user"; // Login Any - Matched any authenticated user
                case "5":return "Min_score - Matched due to minimum infection threshold breached"; // Min_score - Matched due to minimum infection threshold breached
                default: return id;
            }
        }

        private string DestinationTypeValue(string id)
        {
            switch (id)
            {
             case"0":return "Always - Matched any destination"; // Always - Matched any destination
             case"1":return "Category - Matched a particular category"; // Category - Matched a particular category
             case"2":return "Category Any - Matched any category"; // Category Any - Matched any category
             case"3":return "Domain - Matched due to domain or subdomain"; // Domain - Matched due to domain or subdomain
             case"4":return "Mime-type - Matched due to mime-type"; // Mime-type - Matched due to mime-type
             case"5":return "Spyware Hit - Matched due to spyware hit"; // Spyware Hit - Matched due to spyware hit
             case"6":return "URI Path Regex - Matched URI path"; // URI Path Regex - Matched URI path
             case"7":return "URI Regex - Matched any part of the URI"; // URI Regex - Matched any part of the URI
             case"8":return "Application - Matches an application characteristics"; // Application - Matches an application characteristics
                default: return id;
            }
        }

        private string SpyTypeValue(string id)
        {
            switch (id)
            {
                case "0": return "Allow";      // Allow
                case "1": return "Block";     // Block
                case "2": return "Infection"; // Infection
                default: return id;
            }
        }

        private string WSATypeValue(string id)
        {
            switch (id)
            {
                case "0":return "local traffic (not from a remote device)"; // local traffic (not from a remote device)
                case "1":return "remote agent (wsa or iwsa)"; // remote agent (wsa or iwsa)
                case "2":return "Barracuda Safe Browser"; // Barracuda Safe Browser
                default: return id;
            }
        }

    }
}
