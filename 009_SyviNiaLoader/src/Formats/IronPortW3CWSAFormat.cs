/*
 * Reads web-proxy access logs in W3C style, where a "#Fields:" header names each column either
 * with short %-codes or with full names such as cs-uri and x-local_time. Parse looks at each raw
 * line; for a header it resets the per-header column positions, rewrites a set of irregular header
 * tokens and sets fieldsHeaderLine, which Extract reads to tell header tokens from data tokens.
 * For a header, Extract records where special columns sit. For data, it repairs token arrays whose
 * count does not match the header, trying one correction after another until Verify accepts one.
 * Convert then fills the shared schema object current, handing full-name headers to Convert2, and
 * catSection unpacks a comma-separated suspect-user-agent or result-code value into category,
 * score and scan fields.
 */
using System;
using System.Net;
using SyviNia.Library;


namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// The attributes attach format metadata and tie the class to the IronPortWSASchema type, the
    /// type of the record Convert fills.
    /// </summary>
    [Serializable]
    [FormatInfo("IronPort", "WSA W3C Access Logs", "")]
    [W3Software("*")]
    [W3Version("*")]
    [FormatSchema(typeof(Schemas.IronPortWSASchema))]
    public class IronPortW3CWSAFormat : W3Format
    {
        #region - Variables -
        /// <summary>
        /// FullFieldNames is true when the current header uses full column names instead of
        /// %-codes, and it sends Convert to Convert2. Contains3in1 marks a header holding the
        /// combined "%g,%V,%v," column. fieldsHeaderLine is true only while the line being handled
        /// is a #Fields header.
        /// </summary>
        private bool FullFieldNames,
                     Contains3in1,
                     fieldsHeaderLine;

        /// <summary>
        /// The one record object that Convert writes into and Current returns. Open creates it and
        /// Close sets it to null, so Current is null before the first Open and after Close.
        /// </summary>
        private Schemas.IronPortWSASchema current;

        /// <summary>
        /// Header positions found by Extract, or -1 when the header lacks that column: the
        /// suspect-user-agent column, the local time (%L or x-local_time), the first request part
        /// %1r, the combined 3-in-1 column, the URI column (%U or cs-uri) and the full URL %Y.
        /// HeaderFieldCount caches UniqueHeaderFieldCount and stays 0 until Convert first needs it
        /// after a header.
        /// </summary>
        private int suspectIndex = -1,
                    HeaderFieldCount,
                    localTimeIndex = -1,
                    rIndex = -1,
                    Field3in1 = -1,
                    DumbUField = -1,
                    fullurl = -1;
        #endregion

        #region - Startup -
        public IronPortW3CWSAFormat(){}

        public override object Current { get { return current; } }

        /// <summary>
        /// Resets every per-file flag and index before the base class opens, so an instance used
        /// again does not carry column positions from an earlier file into the new one.
        /// </summary>
        public override bool Open()
        {
            current = new Schemas.IronPortWSASchema();
            // Double quotes are the qualifier passed to ExtractQualified when Convert unpacks the
            // 3-in-1 column. The quotes that Extract adds around repaired tokens use the same
            // character.
            FieldQualifiers = new char[] { '"' };
            HeaderFieldCount = 0;
            FullFieldNames = false;
            suspectIndex = -1;
            localTimeIndex = -1;
            rIndex = -1;
            Field3in1 = -1;
            DumbUField = -1;
            Contains3in1 = false;
            fieldsHeaderLine = false;
            fullurl = -1;

            // The base result is returned as is. A failed base Open still leaves the fresh record
            // and the reset state in place.
            return base.Open();
        }

        public override void Close()
        {
            // The base class is closed first and the record is released after it.
            base.Close();
            current = null;
        }
        #endregion

        #region - Extraction -
        /// <summary>
        /// Joins a local-time value that the space split cut in two, time in one token and zone
        /// offset in the next. With localTimeIndex 1, the tokens ["x","T","+0200","y"] become
        /// ["x","T +0200","y"]. The result is the "time offset" form that Convert splits again on
        /// the space.
        /// </summary>
        private string[] localtime(string[] data)
        {
            // Nothing happens when the header has no local-time column (index -1) or when the line
            // is too short to hold that column.
            if (localTimeIndex > -1 && data.Length > localTimeIndex)
            {
                string l = data[localTimeIndex];
                // The join is done only when the time token holds no space, plus or minus sign and
                // a following token exists. An already joined "T +0200" is therefore left alone,
                // so calling this twice does not join a third token.
                if (!string.IsNullOrEmpty(l) && !l.Contains(" ") && !l.Contains("+") && !l.Contains("-") && data.Length > (localTimeIndex + 1))
                {
                    if (data[localTimeIndex + 1].StartsWith("+") || data[localTimeIndex + 1].StartsWith("-"))
                    {
                        // The offset is appended to the time token and then removed from the
                        // array, which moves every later token one place left.
                        data[localTimeIndex] = l + " " + data[localTimeIndex + 1];
                        data = LoaderSupport.RemoveAField(data, localTimeIndex + 1);
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// Splits one line on spaces. For a header it only records column positions. For data it
        /// applies fixes for known layout quirks and then a chain of fallbacks, each ending in
        /// Verify, returning the first array Verify accepts or else the last attempt.
        /// </summary>
        protected override string[] Extract(string line)
        {
            // Escaped spaces are turned into plain spaces before splitting, and each comma
            // followed by a space is reduced to a space. A header column written "%g,%V,%v, "
            // followed by another name therefore becomes the separate token "%g,%V,%v" that the
            // loop below matches for Field3in1.
            if (line.Contains(@"\ "))
                line = line.Replace(@"\ ", " ");

            if (line.Contains(", "))
                line = line.Replace(", ", " ");

            // The two true flags are used for the header and for every normal data split. Only the
            // fallbacks further down split the raw line with the first flag set to false.
            string[] d = LoaderSupport.ÜberExtract(line, " ", true, true);
            // On a header only positions are stored. For full-name columns the "== -1" checks keep
            // the first match. For %-codes a repeated token replaces the earlier position.
            if (fieldsHeaderLine)
            {
                for (int i = 0; i < d.Length; i++)
                {
                    // Full-name headers record only the local time, suspect and URI positions;
                    // every %-code test is skipped for them.
                    if (FullFieldNames)
                    {
                        if (d[i].Equals("x-local_time") && localTimeIndex == -1)
                            localTimeIndex = i;
                        else if (d[i].Equals("x-suspect-user-agent") && suspectIndex == -1)
                            suspectIndex = i;
                        else if (d[i].Equals("cs-uri") && DumbUField == -1)
                            DumbUField = i;
                    }
                    else if (d[i].Equals("%?BLOCK_SUSPECT_USER_AGENT,MONITOR_SUSPECT_USER_AGENT?%<User-Agent:%!%-%."))
                        suspectIndex = i;
                    else if (d[i].Equals("%1r"))
                        rIndex = i;
                    else if (d[i].Equals("%U"))
                        DumbUField = i;
                    else if (d[i].Equals("%L"))
                        localTimeIndex = i;
                    else if (d[i].Equals("%Y"))
                        fullurl = i;
                    else if (Contains3in1 && d[i].Equals("%g,%V,%v"))
                        Field3in1 = i;
                }
                // Header tokens are returned without any of the data repairs below.
                return d;
            }

            // The two merges that change the token count run in order of their header positions,
            // so that the later index still points at the right token. If local time comes first
            // it is joined here, and the suspect fix below then sees shifted tokens that match the
            // header. When only suspectIndex is set, localTimeIndex is -1 and localtime returns
            // the array unchanged. When both are -1, neither call runs.
            if (localTimeIndex < suspectIndex)
                d = localtime(d);

            // Fixes for the request columns, which Parse has expanded into %1r %2r %3r, so the
            // data must supply three tokens in that place.
            if (rIndex > -1 && d.Length > rIndex)
            {
                // An empty first request token gets one more empty token inserted after it, so the
                // tokens that follow move one place right.
                if (d[rIndex] == "")
                    d = LoaderSupport.InsertAField(d, rIndex + 1, "");
                else
                {
                    // A line with this fixed marker has two empty tokens inserted at rIndex, so
                    // the columns that follow it move two places right.
                    if (line.Contains(" NONE/501 0 - NONE/- - OTHER-NONE-NONE-NONE-NONE-NONE-NONE"))
                    {
                        d = LoaderSupport.InsertAField(d, rIndex, "");
                        d = LoaderSupport.InsertAField(d, rIndex + 1, "");
                    }
                    // When the header has %2r but no %3r, a protocol token such as "HTTP/1.1" in
                    // the third request slot has no column and is removed.
                    if (IndexOfInHeader("%3r") == -1 && IndexOfInHeader("%2r") > -1 && d[rIndex + 2].Contains("HTTP/"))
                        d = LoaderSupport.RemoveAField(d, rIndex + 2);
                }
            }

            // When the line contains a ">" followed by " -", the token right after the suspect
            // field is dropped, so that the tokens after it line up with the header again.
            if (suspectIndex > -1 && line.Contains("> -") && suspectIndex + 1 < d.Length)
                d = LoaderSupport.RemoveAField(d, suspectIndex + 1);

            // The other order of the two merges: the suspect token was removed first, so
            // localTimeIndex is now correct for the join.
            if (suspectIndex < localTimeIndex)
                d = localtime(d);

            // When the URI value also appears in the raw line right after " (", that parenthesised
            // word is quoted and the line is split again so it stays in one token.
            if (DumbUField > -1 && d.Length > DumbUField && line.Contains(" (" + d[DumbUField]))
            {
                int i = line.IndexOf(" (" + d[DumbUField]);

                // The first quote goes before the "(", and the second before the next space after
                // it. A line "... (abc x ..." becomes "... \"(abc\" x ...".
                line = line.Insert(i + 1, "\"");
                line = line.Insert(line.IndexOf(' ', i + 1), "\"");

                // The split starts again from the raw line, so the suspect fix is applied again
                // just below.
                d = LoaderSupport.ÜberExtract(line, " ", true, true);

                if (suspectIndex > -1 && line.Contains("> -") && suspectIndex + 1 < d.Length)
                    d = LoaderSupport.RemoveAField(d, suspectIndex + 1);
            }

            // Each later step is a fallback, tried only when the array so far fails Verify.
            if (Verify(d))
                return d;

            // A "HTTP/" token right after the full-URL column has no header column of its own and
            // is removed before the next check.
            if (fullurl > -1 && fullurl + 1 < d.Length)
            {
                if (d[fullurl + 1].Contains("HTTP/"))
                    d = LoaderSupport.RemoveAField(d, fullurl + 1);
                if (Verify(d))
                    return d;
            }

            // Splits the combined 3-in-1 value at its last space. The part before gets a leading
            // quote and stays in place, and the last word is added as a new final token. "p q"
            // becomes "\"p" in place, with "q" added at the end.
            if (Contains3in1)
            {
                string t = d[Field3in1];
                int i = t.LastIndexOf(' ');
                string a = t.Substring(i + 1).Trim();
                d[Field3in1] = "\"" + t.Substring(0, i);
                d = LoaderSupport.InsertAField(d, d.Length, a);
                if (Verify(d))
                    return d;
            }

            // A line ending in "UsrAgnt: -" loses its last token. The ordinal comparison keeps the
            // check independent of culture.
            if (line.EndsWith("UsrAgnt: -", StringComparison.Ordinal))
            {
                d = LoaderSupport.RemoveAField(d, d.Length - 1);
                if (Verify(d))
                    return d;
            }

            // One token too many: the suspect token is joined with the next one, which is wrapped
            // in quotes. The array shrinks by one, and no return happens here, so the later checks
            // see the joined form. "<a,b>" followed by "x" becomes "<a,b> \"x\"".
            if (W3HeaderFields != null && (W3HeaderFields.Length + 1 == d.Length))
            {
                if (suspectIndex > -1 && suspectIndex + 1 <= d.Length)
                {
                    d[suspectIndex] = d[suspectIndex] + " \"" + d[suspectIndex + 1] + "\"";

                    d = LoaderSupport.RemoveAField(d, suspectIndex + 1);
                }
            }

            // One token too few: the raw line is split again with the first flag set to false, and
            // the suspect fix is applied again. The result is returned only when it verifies;
            // otherwise d is left as it was.
            if (W3HeaderFields != null && (W3HeaderFields.Length == d.Length + 1))
            {
                string[] t = LoaderSupport.ÜberExtract(line, " ", false, true);

                if (suspectIndex > -1 && line.Contains("> -") && suspectIndex + 1 < t.Length)
                    t = LoaderSupport.RemoveAField(t, suspectIndex + 1);

                if (Verify(t))
                    return t;
            }

            // A line holding this fixed host text is rewritten with the replacement host and split
            // again like the fallback above. The result is returned only when it verifies.
            if (line.Contains("https://UPS web server URL"))
            {
                line = line.Replace("https://UPS web server URL", "https://www.wstd.ups.com");
                string[] t = LoaderSupport.ÜberExtract(line, " ", false, true);

                if (suspectIndex > -1 && line.Contains("> -") && suspectIndex + 1 < t.Length)
                    t = LoaderSupport.RemoveAField(t, suspectIndex + 1);

                if (Verify(t))
                    return t;
            }
            // If no attempt verified, the last form of d is returned and the base class decides
            // what to do with it.
            return d;
        }
        #endregion

        /// <summary>
        /// Runs before the base parse for every raw line. Only "#Fields:" headers are changed here;
        /// a data line is just trimmed before it goes on.
        /// </summary>
        protected override bool Parse(string line)
        {
            // The flag is cleared for every line, so only the header line itself is treated as a
            // header by Extract.
            fieldsHeaderLine = false;
            if (line.StartsWith("#Fields:", StringComparison.Ordinal))
            {
                // A new header starts a new column layout, so all recorded positions and the
                // cached field count are reset. Extract and Convert then find them again.
                HeaderFieldCount = 0;
                fieldsHeaderLine = true;
                suspectIndex = -1;
                localTimeIndex = -1;
                rIndex = -1;
                Field3in1 = -1;
                DumbUField = -1;
                fullurl = -1;
                // A header with no " %" sequence is treated as a full-name header.
                FullFieldNames = !line.Contains(" %");

                // A %Xr column right before the suspect column is removed from the header, and
                // x-result-code right before x-suspect is removed in the full-name form, so the
                // header holds one column fewer at that spot.
                if (line.Contains(" %Xr %?BLOCK_"))
                    line = line.Replace(" %Xr %?BLOCK_", " %?BLOCK_");

                if (line.Contains(" x-result-code x-suspect"))
                    line = line.Replace(" x-result-code x-suspect", " x-suspect");

                // Tested on the header text before Extract collapses ", ", so the trailing comma
                // is still there to match.
                Contains3in1 = line.Contains("%g,%V,%v,");

                // A header with %2r but no "%1r %2r" pair gets %1r inserted in front of it, and a
                // bare %r becomes the three columns %1r %2r %3r. This gives Extract an rIndex and
                // lets Convert read method, URI and version as separate columns.
                if (!line.Contains(" %1r %2r ") && line.Contains(" %2r "))
                    line = line.Replace(" %2r ", " %1r %2r ");

                if (line.Contains(" %r "))
                    line = line.Replace(" %r ", " %1r %2r %3r ");

                // The space inside "%: p<" and "%: p>" would split these tokens in two. The
                // underscore keeps each as one column, named the way Convert looks it up ("%:_p<"
                // and "%:_p>").
                if (line.Contains("%: p<"))
                    line = line.Replace("%: p<", "%:_p<");

                if (line.Contains("%: p>"))
                    line = line.Replace("%: p>", "%:_p>");

                // These prefixes are removed from the header text so that the columns match the
                // bare names Convert asks for. The values still carry the prefixes, and Convert
                // strips them there.
                if (line.Contains("CMF:"))
                    line = line.Replace("CMF:", "");

                if (line.Contains("DCF:"))
                    line = line.Replace("DCF:", "");

                if (line.Contains("ERR:"))
                    line = line.Replace("ERR:", "");
            }
            // Surrounding whitespace is removed from every line, header or data, before the base
            // class handles it.
            return base.Parse(line.Trim());
        }

        /// <summary>
        /// Copies the named columns of one parsed data line into current. temp counts how many
        /// header columns have been used, and at each checkpoint where temp equals HeaderFieldCount
        /// the method returns early, skipping the look-ups for columns the header cannot have.
        /// </summary>
        protected override bool Convert(string line)
        {
            // Worked out once per header, since Parse resets the count to 0 whenever a new
            // "#Fields:" line arrives.
            if (HeaderFieldCount == 0)
                HeaderFieldCount = UniqueHeaderFieldCount();

            // Full-name headers use a separate mapping with no counting.
            if (FullFieldNames)
                return Convert2(line);

            // Each column present adds one to temp even when its value is not stored, such as a
            // time column covered by %L or %1r when %y is present. Without that count the early
            // returns would never fire.
            int temp = 0;
            IPAddress ip;
            int p;
            long l = 0;
            string data;
            DateTime dt;
            string SM = "", DM = "";
            bool found, found2;
            // The combined column holds group, time and date separated by commas inside one
            // qualified value. The group is used only when there is no separate %g, and the time
            // and date parts are kept as fallbacks for the date below.
            if (Contains3in1)
            {
                temp++;
                string[] ln = LoaderSupport.ExtractQualified(this["%g,%V,%v"], ",", FieldQualifiers);
                if (!Has("%g"))
                    current.Group = ln[0].Split(',');

                SM = ln[1];
                DM = ln[2];
            }
            // %L is the preferred timestamp. %t, %v and %V are counted as used when %L is present,
            // though they are not read.
            if (Has("%L"))
            {
                temp++;
                if (Has("%t")) temp++;
                if (Has("%v")) temp++;
                if (Has("%V")) temp++;

                // The joined local-time value has the form "time offset". c[0] is parsed as the
                // time and c[1] is stored as the raw zone offset text.
                string[] c = this["%L"].Split(' ');
                if (!TryDateTime(c[0], "dd/MMM/yyyy':'HH:mm:ss", out dt))
                    return Issues.AddIssue("DateTime %L", this["%L"], line);

                current.TimeZoneOffset = c[1];
            }
            else if (Has("%t"))
            {
                // Without %L, a Unix timestamp in %t is used, and %v and %V are counted but
                // ignored.
                temp++;
                if(Has("%v")) temp++;
                if(Has("%V")) temp++;
                if (!LoaderSupport.TryParseUnixTime(this["%t"], out dt))
                    return Issues.AddIssue("DateTime %t", this["%t"], line);
            }
            else
            {
                // Last resort: the date and time are built from the %v date and the %V time, each
                // empty when its column is missing.
                string d = "";
                if (Has("%v"))
                {
                    temp++;
                    d = this["%v"];
                }
                string t = "";
                if (Has("%V"))
                {
                    temp++;
                    t = this["%V"];
                }

                // In 3-in-1 headers the date and time parts from the combined column fill
                // whichever of the two is still empty.
                if (Contains3in1)
                {
                    if (t == "") t = SM;
                    if (d == "") d = DM;
                }

                // A failed parse ends the line. The message joins the two raw values without a
                // space.
                if (!TryDateTime(d + " " + t, "YYYY-MM-DD HH:mm:ss", out dt))
                    return Issues.AddIssue("DateTime %v %V", this["%v"] + this["%V"], line);
            }

            // dt is set on every path that reaches here, because each failed parse above has
            // already returned.
            current.DateTime = dt;

            // A value that does not parse counts as 0 ms. TimeSpan.FromMilliseconds throws
            // OverflowException above about 922337203685477 ms, and that case is reported as an
            // issue.
            if (Has("%e"))
            {
                temp++;
                if (!long.TryParse(this["%e"], out l))
                    l = 0;

                try
                {
                    current.Duration = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("Duration %e", this["%e"], line);
                }
            }

            if (Has("%a"))
            {
                temp++;
                if (!System.Net.IPAddress.TryParse(this["%a"], out ip))
                    ip = System.Net.IPAddress.Any;

                current.ClientIP = ip;
            }

            // %s goes to BytesReceived and %q to BytesSent, both 0 when unparsable. They must be
            // set before the size fallback below.
            if (Has("%s"))
            {
                temp++;
                if (!long.TryParse(this["%s"], out l))
                    l = 0;

                current.BytesReceived = l;
            }

            if (Has("%q"))
            {
                temp++;
                if (!long.TryParse(this["%q"], out l))
                    l = 0;

                current.BytesSent = l;
            }

            // An explicit size must parse or the line fails, and it is then passed through
            // ValidateSize. Without %B the size is the sum of the two byte counts set just above,
            // so this block must stay after them.
            if (Has("%B"))
            {
                temp++;
                if (!long.TryParse(this["%B"], out l))
                    return Issues.AddIssue("Size", this["%B"], line);

                l = IronPortSupport.ValidateSize(l);
                current.Size = l;
            }
            else
                current.Size = current.BytesReceived + current.BytesSent;

            // %y wins over %1r for the request method, %2r over %U for the URI, and %P over %3r
            // for the version. The loser of each pair is still counted so that temp stays equal to
            // the number of header columns.
            if (Has("%y"))
            {
                temp++;
                current.HttpRequest = this["%y"];
                if (Has("%1r")) temp++;
            }
            else if (Has("%1r"))
            {
                temp++;
                current.HttpRequest = this["%1r"];
            }

            if (Has("%2r"))
            {
                temp++;
                current.Uri = WebAddress.Parse(this["%2r"]);
                if (Has("%U")) temp++;
            }
            else if (Has("%U"))
            {
                temp++;
                current.Uri = WebAddress.Parse(this["%U"]);
            }

            if (Has("%P"))
            {
                temp++;
                current.HttpVersion = this["%P"];
                if(Has("%3r")) temp++;
            }
            else if (Has("%3r"))
            {
                temp++;
                current.HttpVersion = this["%3r"];
            }

            if (Has("%A"))
            {
                temp++;
                current.User = this["%A"];
            }

            // found and found2 record whether the separate response-code and cache-code columns
            // were present, so the combined column fills only what is still missing.
            found = false;
            found2 = false;
            if (Has("%h"))
            {
                temp++;
                if (!long.TryParse(this["%h"], out l))
                    l = 0;

                current.HttpResponseCode = l;
                found = true;
            }

            if (Has("%w"))
            {
                temp++;
                current.CacheResultCode = this["%w"];
                found2 = true;
            }

            // The combined value is split at its first '/'. "ABC/200" gives the cache code "ABC"
            // and the response code 200. A number that fails to parse after the slash fails the
            // line.
            if (Has("%w/%h"))
            {
                temp++;
                data = this["%w/%h"];
                if (!found2)
                    current.CacheResultCode = data.Substring(0, data.IndexOf('/'));

                if (!found)
                {
                    data = data.Substring(data.IndexOf('/') + 1);

                    if (!long.TryParse(data, out l))
                        return Issues.AddIssue("HTTP Response Code %w/%h", data, line);

                    current.HttpResponseCode = l;
                }
            }

            // The same pattern for timeout code and domain: the separate %d and %H columns take
            // precedence over the combined %H/%d.
            found = false;
            found2 = false;
            if (Has("%d"))
            {
                temp++;
                current.DomainHeirarchy = this["%d"];
                found = true;
            }

            if (Has("%H"))
            {
                temp++;
                current.TimeoutCode = this["%H"];
                found2 = true;
            }

            // The combined value is used only when it has a '/'; the part before goes to
            // TimeoutCode and the part after to DomainHeirarchy.
            if (Has("%H/%d"))
            {
                temp++;
                if (this["%H/%d"].Contains("/"))
                {
                    if (!found2)
                        current.TimeoutCode = this["%H/%d"].Split('/')[0];
                    if (!found)
                        current.DomainHeirarchy = this["%H/%d"].Split('/')[1];
                }
            }

            // Destination address and port default to IPHelper.Blank and 0, so an endpoint is
            // always built even when both columns are missing.
            ip = IPHelper.Blank;
            if (Has("%k"))
            {
                temp++;
                if (!System.Net.IPAddress.TryParse(this["%k"], out ip))
                    ip = IPHelper.Blank;
            }

            p = 0;
            if (Has("%p"))
            {
                temp++;
                if (!int.TryParse(this["%p"], out p))
                    p = 0;
            }
            current.DestinationIPPort = new IPEndPoint(ip, p);

            // Without a full URL column the site is taken from the request URI and may then be
            // completed from the endpoint and domain data.
            if (!Has("%Y"))
            {
                current.Site = current.Uri;

                ip = IPHelper.Blank;

                // For an empty host the || short-circuits, TryParse is not called and ip stays
                // IPHelper.Blank. For an IP-literal host, ip becomes that address.
                if (string.IsNullOrEmpty(current.Site.Host) || System.Net.IPAddress.TryParse(current.Site.Host, out ip))
                {
                    // The endpoint is rebuilt from the host address only when no destination
                    // address was logged.
                    if (current.DestinationIPPort.Address == IPHelper.Blank)
                        current.DestinationIPPort = new IPEndPoint(ip, p);
                    // A domain value other than "-" or empty fills an empty host, and a non-IP
                    // domain also replaces an IP-literal host.
                    if (current.DomainHeirarchy != "-" && !string.IsNullOrEmpty(current.DomainHeirarchy))
                    {
                        if (string.IsNullOrEmpty(current.Site.Host))
                            current.Site.Host = current.DomainHeirarchy;

                        if (!System.Net.IPAddress.TryParse(current.DomainHeirarchy, out ip))
                            current.Site.Host = current.DomainHeirarchy;
                    }
                }
            }
            else
            {
                // An explicit %Y is parsed as the site, bypassing all the host patching above.
                temp++;
                current.Site = WebAddress.Parse(this["%Y"]);
            }

            if (Has("%c"))
            {
                temp++;
                current.MimeType = this["%c"];
            }

            // The ACL tag is cut at its first '-' and then before its last '_'. "A_B_C-x" becomes
            // "A_B_C" and then "A_B".
            if (Has("%D"))
            {
                temp++;
                data = this["%D"];
                if (data.Contains("-")) data = data.Substring(0, data.IndexOf('-'));
                if (data.Contains("_")) data = data.Substring(0, data.LastIndexOf('_'));

                current.ACLDecisionTag = data;
            }

            // When a category column exists, the suspect-user-agent value is stored but not
            // unpacked. Without one, catSection derives the category from that value.
            found = false;
            if (Has("%XF"))
            {
                temp++;
                current.Category = this["%XF"];
                found = true;
            }
            if (Has("%?BLOCK_SUSPECT_USER_AGENT,MONITOR_SUSPECT_USER_AGENT?%<User-Agent:%!%-%."))
            {
                temp++;
                current.SuspectUserAgent2 = this["%?BLOCK_SUSPECT_USER_AGENT,MONITOR_SUSPECT_USER_AGENT?%<User-Agent:%!%-%."];
                if (!found)
                    catSection();
            }

            found = false;

            // First checkpoint. The blocks before it are always checked, and from here each group
            // is reached only when the header still has unused columns.
            if (temp == HeaderFieldCount)
                return true;

            // A separate %g here replaces any group taken earlier.
            if (Has("%g"))
            {
                temp++;
                current.Group = this["%g"].Split(',');
            }
            if (Has("%u"))
            {
                temp++;
                current.UserAgent = this["%u"];
            }
            // Three referrer spellings are checked. When more than one is present, the last one
            // checked (%R) wins.
            if (Has("%<Referrer:"))
            {
                temp++;
                current.Referrer = WebAddress.Parse(this["%<Referrer:"]);
            }
            if (Has("%<Referer:"))
            {
                temp++;
                current.Referrer = WebAddress.Parse(this["%<Referer:"]);
            }
            if (Has("%R"))
            {
                temp++;
                current.Referrer = WebAddress.Parse(this["%R"]);
            }

            if (temp == HeaderFieldCount)
                return true;
            
            if (Has("%b"))
            {
                temp++;
                if (!long.TryParse(this["%b"], out l))
                    l = 0;

                current.ScBodySize = l;
            }
            // The CMF:, DCF: and ERR: prefixes are stripped from the values, to match Parse having
            // removed them from the header names.
            if (Has("%M"))
            {
                temp++;
                current.CMFCode = this["%M"].Replace("CMF:", "");
            }
            if (Has("%j"))
            {
                temp++;
                current.DCFCode = this["%j"].Replace("DCF:", "");
            }
            if (Has("%E"))
            {
                temp++;
                current.ERRCode = this["%E"].Replace("ERR:", "");
            }
            if (Has("%C"))
            {
                temp++;
                current.Cookie = this["%C"];
            }

            if (temp == HeaderFieldCount)
                return true;

            // A client port that does not parse becomes 0.
            if (Has("%F"))
            {
                temp++;
                if (!int.TryParse(this["%F"], out p))
                    p = 0;

                current.ClientPort = p;
            }
            if (Has("%f"))
            {
                temp++;
                current.ForwardFor = this["%f"];
            }
            if (Has("%m"))
            {
                temp++;
                current.AuthMech = this["%m"];
            }
            if (Has("%Xc"))
            {
                temp++;
                if (!long.TryParse(this["%Xc"], out l))
                    l = 0;

                current.URLCategoryCode = l;
            }
            if (Has("%XC"))
            {
                temp++;
                current.CategoryAbb = this["%XC"];
            }
            if (Has("%Xq"))
            {
                temp++;
                if (!long.TryParse(this["%Xq"], out l))
                    l = 0;

                current.UrlReqCatCode = l;
            }

            if (temp == HeaderFieldCount)
                return true;

            if (Has("%N"))
            {
                temp++;
                current.ComputerName = this["%N"];
            }
            if (Has("%>Server:"))
            {
                temp++;
                current.Server = this["%>Server:"];
            }
            if (Has("%W"))
            {
                temp++;
                current.ScResultCodeDenial = this["%W"];
            }
            if (Has("%l"))
            {
                temp++;
                current.UserType = this["%l"];
            }

            if (temp == HeaderFieldCount)
                return true;

            if (Has("%XO"))
            {
                temp++;
                current.AvcApp = this["%XO"];
            }
            if (Has("%Xb"))
            {
                temp++;
                current.AvcBeh = this["%Xb"];
            }
            if (Has("%XH"))
            {
                temp++;
                current.AvcReqBody = this["%XH"];
            }
            if (Has("%XN"))
            {
                temp++;
                current.AvcResBody = this["%XN"];
            }
            if (Has("%XG"))
            {
                temp++;
                current.AvcReqHead = this["%XG"];
            }
            if (Has("%XM"))
            {
                temp++;
                current.AvcResHead = this["%XM"];
            }
            if (Has("%Xu"))
            {
                temp++;
                current.AvcType = this["%Xu"];
            }
            if (Has("%XB"))
            {
                temp++;
                if (!long.TryParse(this["%XB"], out l))
                    l = 0;

                current.AvcBW = l;
            }
            if (Has("%XT"))
            {
                temp++;
                current.BwThrottled = this["%XT"];
            }
            // An unparsable address for this column also becomes IPAddress.Any.
            if (Has("%i"))
            {
                temp++;
                if (!System.Net.IPAddress.TryParse(this["%i"], out ip))
                    ip = System.Net.IPAddress.Any;

                current.IcapServer = ip;
            }

            if (temp == HeaderFieldCount)
                return true;

            if (Has("%Xp"))
            {
                temp++;
                current.IcapVerdict = this["%Xp"];
            }
            if (Has("%Xl"))
            {
                temp++;
                current.IdsVerdict = this["%Xl"];
            }
            if (Has("%x"))
            {
                temp++;
                current.Latency = this["%x"];
            }
            if (Has("%Xg"))
            {
                temp++;
                current.McDetect = this["%Xg"];
            }
            if (Has("%Xf"))
            {
                temp++;
                current.McScanError = this["%Xf"];
            }
            if (Has("%Xh"))
            {
                temp++;
                current.McVirusType = this["%Xh"];
            }
            if (Has("%Xe"))
            {
                temp++;
                current.McFile = this["%Xe"];
            }
            if (Has("%Xd"))
            {
                temp++;
                current.McScanVerdict = this["%Xd"];
            }
            if (Has("%Xj"))
            {
                temp++;
                current.McVirus = this["%Xj"];
            }
            if (Has("%X2"))
            {
                temp++;
                current.DvsScanVerdict = this["%X2"];
            }
            if (Has("%X4"))
            {
                temp++;
                current.ReqDvsThreat = this["%X4"];
            }
            if (Has("%X3"))
            {
                temp++;
                current.ReqDvsVerdict = this["%X3"];
            }
            if (Has("%XS"))
            {
                temp++;
                current.ReqRewrite = this["%XS"];
            }
            if (Has("%X0"))
            {
                temp++;
                current.RespDvsScanVerdict = this["%X0"];
            }
            if (Has("%X1"))
            {
                temp++;
                current.RespDvsThreat = this["%X1"];
            }
            if (Has("%XZ"))
            {
                temp++;
                current.RespDvsVerdict = this["%XZ"];
            }
            if (Has("%Xr"))
            {
                temp++;
                current.XResultCode = this["%Xr"];
            }

            if (temp == HeaderFieldCount)
                return true;

            if (Has("%Xy"))
            {
                temp++;
                current.SophosFile = this["%Xy"];
            }
            if (Has("%Xx"))
            {
                temp++;
                current.SophosScanErr = this["%Xx"];
            }
            if (Has("%Xz"))
            {
                temp++;
                current.SophosVirus = this["%Xz"];
            }
            if (Has("%I"))
            {
                temp++;
                if (!long.TryParse(this["%I"], out l))
                    l = 0;

                current.TransactionID = l;
            }
            if (Has("%XW"))
            {
                temp++;
                current.WbrsScore = this["%XW"];
            }
            if (Has("%XK"))
            {
                temp++;
                current.WbrsThreatReason = this["%XK"];
            }
            if (Has("%Xk"))
            {
                temp++;
                current.WbrsThreatType = this["%Xk"];
            }
            if (Has("%Xw"))
            {
                temp++;
                if (!long.TryParse(this["%Xw"], out l))
                    l = 0;
                current.RawWBRSScore = l;
            }
            if (Has("%XQ"))
            {
                temp++;
                current.WebcatReqCodeAbbr = this["%XQ"];
            }
            if (Has("%XR"))
            {
                temp++;
                current.WebcatReqCodeFull = this["%XR"];
            }
            if (Has("%Xa"))
            {
                temp++;
                if (!long.TryParse(this["%Xa"], out l))
                    l = 0;
                current.UrlRespCatCode = l;
            }
            if (Has("%XA"))
            {
                temp++;
                current.WebcatRespCodeAbbr = this["%XA"];
            }
            if (Has("%XL"))
            {
                temp++;
                current.WebcatRespCodeFull = this["%XL"];
            }
            if (Has("%Xv"))
            {
                temp++;
                current.WebrootScanVerdict = this["%Xv"];
            }
            if (Has("%Xs"))
            {
                temp++;
                if (!long.TryParse(this["%Xs"], out l))
                    l = 0;
                current.SpyID = l;
            }
            if (Has("%Xn"))
            {
                temp++;
                current.WebrootThreat = this["%Xn"];
            }
            if (Has("%Xi"))
            {
                temp++;
                if (!long.TryParse(this["%Xi"], out l))
                    l = 0;

                current.TraceID = l;
            }
            if (Has("%Xt"))
            {
                temp++;
                if (!long.TryParse(this["%Xt"], out l))
                    l = 0;

                current.TRR = l;
            }

            if (temp == HeaderFieldCount)
                return true;

            // Every timing column below follows one pattern: the value is read in milliseconds,
            // with 0 when it does not parse, and an overflowing value ends the line with an issue
            // named after the column.
            if (Has("%:<1"))
            {
                temp++;
                data = this["%:<1"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.P2sFirstByteTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-s2p-first-byte-time", data, line);
                }
            }
            if (Has("%:>1"))
            {
                temp++;
                data = this["%:>1"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.S2PFirstByteTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-s2p-first-byte-time", data, line);
                }
            }
            if (Has("%:1<"))
            {
                temp++;
                data = this["%:1<"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.C2PFirstByteTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-c2p-first-byte-time", data, line);
                }
            }
            if (Has("%:1>"))
            {
                temp++;
                data = this["%:1>"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.P2cFirstByteTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-p2c-first-byte-time", data, line);
                }
            }

            if (temp == HeaderFieldCount)
                return true;

            if (Has("%:<a"))
            {
                temp++;
                data = this["%:<a"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.P2pAuthWaitTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-p2p-auth-wait-time", data, line);
                }
            }
            if (Has("%:>a"))
            {
                temp++;
                data = this["%:>a"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.P2pAuthSvcTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-p2p-auth-svc-time", data, line);
                }
            }
            if (Has("%:A<"))
            {
                temp++;
                data = this["%:A<"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.P2pAvcSvcTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-p2p-avc-svc-time", data, line);
                }
            }
            if (Has("%:A>"))
            {
                temp++;
                data = this["%:A>"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.P2pAvcWaitTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-p2p-avc-wait-time", data, line);
                }
            }

            if (temp == HeaderFieldCount)
                return true;

            if (Has("%:<b"))
            {
                temp++;
                data = this["%:<b"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.P2sBodyTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-p2s-body-time", data, line);
                }
            }
            if (Has("%:>b"))
            {
                temp++;
                data = this["%:>b"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.S2PBodyTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-s2p-body-time", data, line);
                }
            }
            if (Has("%:b<"))
            {
                temp++;
                data = this["%:b<"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.C2PBodyTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-c2p-body-time", data, line);
                }
            }
            if (Has("%:b>"))
            {
                temp++;
                data = this["%:b>"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.P2CBodyTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-p2c-body-time", data, line);
                }
            }

            if (temp == HeaderFieldCount)
                return true;

            if (Has("%:>c"))
            {
                temp++;
                data = this["%:>c"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.P2pFetchTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-p2p-fetch-time", data, line);
                }
            }
            if (Has("%:C>"))
            {
                temp++;
                data = this["%:C>"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.P2pDcaRespWaitTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-p2p-dca-resp-wait-time", data, line);
                }
            }
            if (Has("%:C<"))
            {
                temp++;
                data = this["%:C<"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.P2pDcaRespSvcTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-p2p-dca-resp-svc-time", data, line);
                }
            }
            if (Has("%:<d"))
            {
                temp++;
                data = this["%:<d"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.P2pDnsWaitTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-p2p-dns-wait-time", data, line);
                }
            }
            if (Has("%:>d"))
            {
                temp++;
                data = this["%:>d"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.P2pDnsSvcTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-p2p-dns-svc-time", data, line);
                }
            }

            if (temp == HeaderFieldCount)
                return true;

            if (Has("%:<h"))
            {
                temp++;
                data = this["%:<h"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.P2sHeaderTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-p2s-header-time", data, line);
                }
            }
            if (Has("%:>h"))
            {
                temp++;
                data = this["%:>h"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.S2PHeaderTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-s2p-header-time %:>h", data, line);
                }
            }
            if (Has("%:h<"))
            {
                temp++;
                data = this["%:h<"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.C2PHeaderTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-c2p-header-time", data, line);
                }
            }
            if (Has("%:h>"))
            {
                temp++;
                data = this["%:h>"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.S2PHeaderTime2 = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-s2p-header-time %:h>", data, line);
                }
            }
            if (Has("%:m<"))
            {
                temp++;
                data = this["%:m<"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.P2pMcRespSvcTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-p2p-mcafee-resp-svc-time", data, line);
                }
            }
            if (Has("%:m>"))
            {
                temp++;
                data = this["%:m>"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.P2pMcRespWaitTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-p2p-mcafee-resp-wait-time", data, line);
                }
            }
            // These two names carry the underscore that Parse put into the header in place of a
            // space.
            if (Has("%:_p<"))
            {
                temp++;
                data = this["%:_p<"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.P2pSophosRespSvcTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-p2p-sophos-resp-svc-time", data, line);
                }
            }
            if (Has("%:_p>"))
            {
                temp++;
                data = this["%:_p>"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.P2pSophosRespWaitTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-p2p-sophos-resp-wait-time", data, line);
                }
            }

            if (temp == HeaderFieldCount)
                return true;

            if (Has("%:<r"))
            {
                temp++;
                data = this["%:<r"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.P2pReputWaitTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-p2p-reputation-wait-time", data, line);
                }
            }
            if (Has("%:>r"))
            {
                temp++;
                data = this["%:>r"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.P2pReputSvcTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-p2p-reputation-svc-time", data, line);
                }
            }
            if (Has("%:<s"))
            {
                temp++;
                data = this["%:<s"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.P2pAswReqWaitTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-p2p-asw-req-wait-time", data, line);
                }
            }
            if (Has("%:>s"))
            {
                temp++;
                data = this["%:>s"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.P2pAswReqSvcTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-p2p-asw-req-svc-time", data, line);
                }
            }
            if (Has("%:w<"))
            {
                temp++;
                data = this["%:w<"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.P2pWebrootRespSvcTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-p2p-webroot-resp-svc-time", data, line);
                }
            }
            if (Has("%:w>"))
            {
                temp++;
                data = this["%:w>"];
                if (!long.TryParse(data, out l))
                    l = 0;

                try
                {
                    current.P2pWebrootRespWaitTime = TimeSpan.FromMilliseconds(l);
                }
                catch
                {
                    return Issues.AddIssue("x-p2p-webroot-resp-wait-time", data, line);
                }
            }
            // Reached when the header still has columns this method does not map. Those columns
            // are ignored and the line is accepted.
            return true;
        }

        /// <summary>
        /// Maps a full-name header line into current. Unlike Convert it reads every known name
        /// directly, without counting. Has is used only where a column changes which source or
        /// fallback applies.
        /// </summary>
        private bool Convert2(string line)
        {
            long l = 0;
            // An explicit bytes column must parse and passes through ValidateSize. Otherwise the
            // size is the sum of the byte counts set further down.
            if (Has("bytes"))
            {
                if (!long.TryParse(this["bytes"], out l))
                    return Issues.AddIssue("Size", this["bytes"], line);

                l = IronPortSupport.ValidateSize(l);
                current.Size = l;
            }

            IPAddress ip;
            // Unparsable client addresses become IPAddress.Any, and unparsable ports become 0.
            if (!System.Net.IPAddress.TryParse(this["c-ip"], out ip))
                ip = System.Net.IPAddress.Any;

            current.ClientIP = ip;

            int p;
            if (!int.TryParse(this["c-port"], out p))
                p = 0;

            current.ClientPort = p;
            current.CMFCode = this["CMF"];
            current.Cookie = this["cs(Cookie)"];
            current.Referrer = WebAddress.Parse(this["cs(Referer)"]);
            current.UserAgent = this["cs(User-Agent)"];
            current.ForwardFor = this["cs(X-Forwarded-For)"];
            current.Group = this["cs-auth-group"].Split(',');
            current.AuthMech = this["cs-auth-mechanism"];
            if (!long.TryParse(this["cs-bytes"], out l)) l = 0;
            current.BytesSent = l;
            current.MimeType = this["cs-mime-type"];
            // Without cs-method, the request method comes from the %1r name, and the URI from %2r
            // when cs-uri is missing.
            if (!Has("cs-method"))
                current.HttpRequest = this["%1r"];
            else
                current.HttpRequest = this["cs-method"];

            current.Uri = WebAddress.Parse(this["cs-uri"]);
            if (!Has("cs-uri"))
                current.Uri = WebAddress.Parse(this["%2r"]);

            current.DomainHeirarchy = this["s-hostname"];
            // The combined hierarchy value fills the timeout code and the domain only when their
            // own columns are absent and the value holds a '/', split as in Convert.
            if (Has("x-hierarchy-origin"))
            {
                if(!Has("s-hierarchy") && this["x-hierarchy-origin"].Contains("/"))
                    current.TimeoutCode = this["x-hierarchy-origin"].Split('/')[0];
                if (!Has("s-hostname") && this["x-hierarchy-origin"].Contains("/"))
                    current.DomainHeirarchy = this["x-hierarchy-origin"].Split('/')[1];
            }

            if (!System.Net.IPAddress.TryParse(this["s-ip"], out ip))
                ip = IPHelper.Blank;

            if (!int.TryParse(this["s-port"], out p))
                p = 0;

            current.DestinationIPPort = new IPEndPoint(ip, p);

            // Without cs-url, the site comes from the URI. An IP-literal host may fill a blank
            // destination address, and a non-IP domain name replaces that host.
            if (!Has("cs-url"))
            {
                current.Site = current.Uri;
                if (System.Net.IPAddress.TryParse(current.Site.Host, out ip))
                {
                    if (current.DestinationIPPort.Address == IPHelper.Blank)
                        current.DestinationIPPort = new IPEndPoint(ip, p);
                    if (current.DomainHeirarchy != "-" && !string.IsNullOrEmpty(current.DomainHeirarchy) && !System.Net.IPAddress.TryParse(current.DomainHeirarchy, out ip))
                        current.Site.Host = current.DomainHeirarchy;
                }
            }
            else
                current.Site = WebAddress.Parse(this["cs-url"]);

            current.User = this["cs-username"];
            current.HttpVersion = this["cs-version"];
            string d = this["date"];

            current.DCFCode = this["DCF"];
            current.ComputerName = this["s-computerName"];
            current.TimeoutCode = this["s-hierarchy"];
            current.Server = this["sc(Server)"];
            if (!long.TryParse(this["sc-body-size"], out l)) l = 0;
            current.ScBodySize = l;
            if (!long.TryParse(this["sc-bytes"], out l)) l = 0;
            current.BytesReceived = l;
            // The fallback size needs both byte counts, so it stays after sc-bytes and cs-bytes
            // have been read.
            if (!Has("bytes"))
                current.Size = current.BytesReceived + current.BytesSent;

            if (!long.TryParse(this["sc-http-status"], out l)) l = 0;
            current.HttpResponseCode = l;
            current.CacheResultCode = this["sc-result-code"];
            current.ScResultCodeDenial = this["sc-result-code-denial"];

            string t = this["time"];

            DateTime dt;
            // Time sources in order: x-local_time in the joined "time offset" form, then a Unix
            // timestamp, then the date and time columns. Whichever is used must parse, or the line
            // fails.
            if (Has("x-local_time"))
            {
                if (!TryDateTime(this["x-local_time"], "dd/MMM/yyyy':'HH:mm:ss zzzzz", out dt))
                    return Issues.AddIssue("DateTime 'x-local_time'", this["x-local_time"], line); 
            }
            else if (Has("timestamp"))
            {
                if (!LoaderSupport.TryParseUnixTime(this["timestamp"], out dt))
                    return Issues.AddIssue("DateTime 'timestamp'", this["timestamp"], line); 
            }
            else if (!TryDateTime(d + " " + t, "YYYY-MM-DD HH:mm:ss", out dt))
                return Issues.AddIssue("DateTime 'date' 'time'", this["date"] + this["time"], line); 

            current.DateTime = dt;

            current.UserType = this["user-type"];

            // The ACL tag is shortened as in Convert: cut at the first '-', then before the last
            // '_'.
            string data = this["x-acltag"];
            if (data.Contains("-")) data = data.Substring(0, data.IndexOf('-'));
            if (data.Contains("_")) data = data.Substring(0, data.LastIndexOf('_'));

            current.ACLDecisionTag = data;
            current.AvcApp = this["%x-avc-app"];
            current.AvcBeh = this["x-avc-behavior"];
            current.AvcReqBody = this["x-avc-reqbody-scanverdict"];
            current.AvcResBody = this["x-avc-respbody-scanverdict"];
            current.AvcReqHead = this["x-avc-reqhead-scanverdict"];
            current.AvcResHead = this["x-avc-resphead-scanverdict"];
            current.AvcType = this["x-avc-type"];
            if (!long.TryParse(this["x-avg-bw"], out l)) l = 0;
            current.AvcBW = l;
            current.BwThrottled = this["x-bw-throttled"];

            // Elapsed time in milliseconds, 0 when it does not parse. Only an overflowing value
            // fails the line.
            if (!long.TryParse(this["x-elapsed-time"], out l)) l = 0;

            try
            {
                current.Duration = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("Duration 'x-elapsed-time'", this["x-elapsed-time"], line);
            }

            current.ERRCode = this["x-error-code"];
            if (!System.Net.IPAddress.TryParse(this["x-icap-server"], out ip))
                ip = System.Net.IPAddress.Any;
            current.IcapServer = ip;

            current.IcapVerdict = this["x-icap-verdict"];
            current.IdsVerdict = this["x-ids-verdict"];
            current.Latency = this["x-latency"];
            current.McDetect = this["x-mcafee-av-detecttype"];
            current.McScanError = this["x-mcafee-av-scanerror"];
            current.McVirusType = this["x-mcafee-av-virustype"];
            current.McFile = this["x-mcafee-filename"];
            current.McScanVerdict = this["x-mcafee-scanverdict"];
            current.McVirus = this["x-mcafee-virus-name"];
            current.DvsScanVerdict = this["x-req-dvs-scanverdict"];
            current.ReqDvsThreat = this["x-req-dvs-threat-name"];
            current.ReqDvsVerdict = this["x-req-dvs-verdictname"];
            current.ReqRewrite = this["x-request-rewrite"];
            current.RespDvsScanVerdict = this["x-resp-dvs-scanverdict"];
            current.RespDvsThreat = this["x-resp-dvs-threat-name"];
            current.RespDvsVerdict = this["x-resp-dvs-verdictname"];
            current.XResultCode = this["x-result-code"];

            string k;
            // The combined result-code value fills the cache code and the response code only when
            // their own columns are absent. "ABC/200" gives "ABC" and 200, and a non-numeric part
            // after the slash fails the line.
            if (Has("x-resultcode-httpstatus"))
            {
                k = this["x-resultcode-httpstatus"];
                if (!Has("sc-result-code"))
                    current.CacheResultCode = k.Substring(0, k.IndexOf('/'));

                if (!Has("sc-http-status"))
                {
                    k = k.Substring(k.IndexOf('/') + 1);

                    if (!long.TryParse(k, out l))
                        return Issues.AddIssue("HTTP Response Code 'x-resultcode-httpstatus'", k, line);

                    current.HttpResponseCode = l;
                }
            }
            
            current.SophosFile = this["x-sophos-file-name"];
            current.SophosScanErr = this["x-sophos-scanerror"];
            current.SophosVirus = this["x-sophos-virus-name"];
            current.SuspectUserAgent2 = this["x-suspect-user-agent"];
            if (!long.TryParse(this["x-transaction-id"], out l)) l = 0;
            current.TransactionID = l;
            current.WbrsScore = this["x-wbrs-score"];
            current.WbrsThreatReason = this["x-wbrs-threat-reason"];
            current.WbrsThreatType = this["x-wbrs-threat-type"];
            if (!long.TryParse(this["%Xw"], out l)) l = 0;
            current.RawWBRSScore = l;

            if (!long.TryParse(this["%Xc"], out l)) l = 0;
            current.URLCategoryCode = l;

            current.CategoryAbb = this["%x-webcat-code-abbr"];
            current.Category = this["%x-webcat-code-full"];
            
            if (!long.TryParse(this["%Xq"], out l)) l = 0;
            current.UrlReqCatCode = l;
            current.WebcatReqCodeAbbr = this["x-webcat-req-code-abbr"];
            current.WebcatReqCodeFull = this["%x-webcat-req-code-full"];
            
            if (!long.TryParse(this["%Xa"], out l)) l = 0;
            current.UrlRespCatCode = l;
            current.WebcatRespCodeAbbr = this["%x-webcat-resp-code-abbr"];
            current.WebcatRespCodeFull = this["%x-webcat-resp-code-full"];
            current.WebrootScanVerdict = this["%x-webroot-scanverdict"];

            if (!long.TryParse(this["%x-webroot-spyid"], out l)) l = 0;
            current.SpyID = l;
            
            current.WebrootThreat = this["%x-webroot-threat-name"];
            
            if (!long.TryParse(this["%x-webroot-trace-id"], out l)) l = 0;
            current.TraceID = l;
            
            if(!long.TryParse(this["x-webroot-trr"], out l)) l = 0;
            current.TRR = l;

            // Each timing value below is read in milliseconds with 0 as the default, and an
            // overflowing value ends the line with an issue named after the column.
            k = this["x-p2s-first-byte-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.P2sFirstByteTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-s2p-first-byte-time", k, line);
            }

            k = this["x-s2p-first-byte-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.S2PFirstByteTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-s2p-first-byte-time", k, line);
            }

            k = this["x-c2p-first-byte-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.C2PFirstByteTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-c2p-first-byte-time", k, line);
            }

            k = this["x-p2c-first-byte-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.P2cFirstByteTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-p2c-first-byte-time", k, line);
            }

            k = this["x-p2p-auth-wait-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.P2pAuthWaitTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-p2p-auth-wait-time", k, line);
            }

            k = this["x-p2p-auth-svc-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.P2pAuthSvcTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-p2p-auth-svc-time", k, line);
            }

            k = this["x-p2p-avc-svc-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.P2pAvcSvcTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-p2p-avc-svc-time", k, line);
            }

            k = this["x-p2p-avc-wait-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.P2pAvcWaitTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-p2p-avc-wait-time", k, line);
            }

            k = this["x-p2s-body-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.P2sBodyTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-p2s-body-time", k, line);
            }

            k = this["x-s2p-body-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.S2PBodyTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-s2p-body-time", k, line);
            }

            k = this["x-c2p-body-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.C2PBodyTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-c2p-body-time", k, line);
            }

            k = this["x-p2c-body-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.P2CBodyTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-p2c-body-time", k, line);
            }

            k = this["x-p2p-fetch-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.P2pFetchTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-p2p-fetch-time", k, line);
            }

            k = this["x-p2p-dca-resp-wait-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.P2pDcaRespWaitTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-p2p-dca-resp-wait-time", k, line);
            }

            k = this["x-p2p-dca-resp-svc-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.P2pDcaRespSvcTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-p2p-dca-resp-svc-time", k, line);
            }

            k = this["x-p2p-dns-wait-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.P2pDnsWaitTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-p2p-dns-wait-time", k, line);
            }

            k = this["x-p2p-dns-svc-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.P2pDnsSvcTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-p2p-dns-svc-time", k, line);
            }

            k = this["x-p2s-header-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.P2sHeaderTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-p2s-header-time", k, line);
            }

            k = this["x-s2p-header-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.S2PHeaderTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-s2p-header-time %:>h", k, line);
            }

            k = this["x-c2p-header-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.C2PHeaderTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-c2p-header-time", k, line);
            }

            k = this["x-s2p-header-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.S2PHeaderTime2 = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-s2p-header-time %:h>", k, line);
            }

            k = this["x-p2p-mcafee-resp-svc-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.P2pMcRespSvcTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-p2p-mcafee-resp-svc-time", k, line);
            }

            k = this["x-p2p-mcafee-resp-wait-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.P2pMcRespWaitTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-p2p-mcafee-resp-wait-time", k, line);
            }

            k = this["x-p2p-sophos-resp-svc-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.P2pSophosRespSvcTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-p2p-sophos-resp-svc-time", k, line);
            }

            k = this["x-p2p-sophos-resp-wait-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.P2pSophosRespWaitTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-p2p-sophos-resp-wait-time", k, line);
            }

            k = this["x-p2p-reputation-wait-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.P2pReputWaitTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-p2p-reputation-wait-time", k, line);
            }

            k = this["x-p2p-reputation-svc-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.P2pReputSvcTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-p2p-reputation-svc-time", k, line);
            }

            k = this["x-p2p-asw-req-wait-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.P2pAswReqWaitTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-p2p-asw-req-wait-time", k, line);
            }

            k = this["x-p2p-asw-req-svc-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.P2pAswReqSvcTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-p2p-asw-req-svc-time", k, line);
            }

            k = this["x-p2p-webroot-resp-svc-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.P2pWebrootRespSvcTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-p2p-webroot-resp-svc-time", k, line);
            }

            k = this["x-p2p-webroot-resp-wait-time"];
            if (!long.TryParse(k, out l))
                l = 0;

            try
            {
                current.P2pWebrootRespWaitTime = TimeSpan.FromMilliseconds(l);
            }
            catch
            {
                return Issues.AddIssue("x-p2p-webroot-resp-wait-time", k, line);
            }

            // The suspect field is unpacked only when no category was set from the webcat column.
            if (current.Category == "" && Has("x-suspect-user-agent"))
                catSection();

            return true;
        }

        /// <summary>
        /// Chooses which value to unpack. The suspect-user-agent value is used unless it is empty
        /// or "-", in which case the result code is used when it contains a comma. Otherwise the
        /// empty or "-" value itself goes on.
        /// </summary>
        private bool catSection()
        {
            string line = current.SuspectUserAgent2;

            if (current.SuspectUserAgent2 == "" || current.SuspectUserAgent2 == "-")
                if (current.XResultCode.Contains(","))
                    line = current.XResultCode;
            return catSection(line);
        }

        /// <summary>
        /// Unpacks a value such as "&lt;cat,score,code,name,trr,spy,trace&gt;" after trimming angle
        /// brackets from both ends. The first four parts are required, and the last three are read
        /// only when present. Most fields are filled only when they are still at zero or empty. The
        /// result of Issues.AddIssue becomes the return value on failure.
        /// </summary>
        private bool catSection(string data)
        {
            // The separator is a comma. "<c,3.5,0,\"n\">" yields the parts c, 3.5, 0 and "n" if
            // ExtractStrings splits only there.
            string[] parts = LoaderSupport.ExtractStrings(data.Trim(new char[] { '<', '>' }), ",");
            try
            {
                // The abbreviation is always overwritten, and the full category is looked up from
                // it.
                current.CategoryAbb = parts[0];
                current.Category = Abbreviations.GetCategory(current.CategoryAbb);
                float sc;
                string temp = parts[1];
                // The score is set only while WebRepScore is 0. The markers "-", "ns", "dns" and
                // "err", and any unparsable text, give 0. In the example above, "3.5" gives 3.5.
                if (current.WebRepScore == 0)
                {
                    if (temp == "-" || temp == "ns" || temp == "dns" || temp == "err") sc = 0;
                    else if (!float.TryParse(parts[1], out sc)) sc = 0;

                    current.WebRepScore = sc;
                }
                int code = 0;
                // The scan code is set only while it is 0, with "-" or unparsable text counted as
                // 0. A verdict text is then looked up from the code only if none was set.
                if (current.DvsScanCode == 0)
                {
                    if (parts[2] == "-") code = 0;
                    else if (!int.TryParse(parts[2], out code)) code = 0;

                    current.DvsScanCode = code;
                }

                if (current.DvsScanVerdict == "")
                    current.DvsScanVerdict = Abbreviations.GetDVS(current.DvsScanCode);

                // Surrounding double quotes are trimmed from the name, so "\"n\"" is stored as n.
                if (current.Spyname == "")
                    current.Spyname = parts[3].Trim('"');

                long l = 0;
                // TRR, spy ID and trace ID are optional parts 4 to 6. A missing part or "-" stores
                // 0, but text that does not parse fails the whole value against the original log
                // line.
                if (current.TRR == 0)
                {
                    if (parts.Length > 4 && parts[4] != "-" && !long.TryParse(parts[4], out l))
                        return Issues.AddIssue("TRR", parts[4], OriginalLogLine);

                    current.TRR = l;
                }
                if (current.SpyID == 0)
                {
                    l = 0;
                    if (parts.Length > 5 && parts[5] != "-" && !long.TryParse(parts[5], out l))
                        return Issues.AddIssue("Spy ID", parts[5], OriginalLogLine);
       
                    current.SpyID = l;
                }
                if (current.TraceID == 0)
                {
                    l = 0;
                    if (parts.Length > 6 && parts[6] != "-" && !long.TryParse(parts[6], out l))
                        return Issues.AddIssue("Trace ID", parts[6], OriginalLogLine); 

                    current.TraceID = l;
                }

                return true;
            }
            catch
            {
                // Any exception, such as a value with fewer than four parts indexing past the
                // array, is reported as a suspect-user-agent issue with the unpacked text.
                return Issues.AddIssue("Suspect user agent", data, OriginalLogLine);
            }
        }
    }
}
