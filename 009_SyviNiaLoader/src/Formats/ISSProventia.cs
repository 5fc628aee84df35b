using System;
using System.Text.RegularExpressions;
using System.Data;
using System.Net;

using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// ISS Proventia appliance log format. 
    /// </summary>
    [Serializable, FormatInfoAttribute("ISS", "Proventia", "1.0"), FormatSchema(typeof(Schemas.ISSProventiaIGatewaySchema))]
    public class ISSProventia : KeyValueFormat
    {
        /// <summary>
        /// The current schema being read from the log format. 
        /// </summary>
        private object current;

        /// <summary>
        /// The current proventia igateway schema
        /// </summary>
        private Schemas.ISSProventiaIGatewaySchema igatewayCurrent;

        /// <summary>
        /// The current antispam schema
        /// </summary>
        private Schemas.ISSProventiaAntispamSchema asmCurrent;

        /// <summary>
        /// The current web filter schema. 
        /// </summary>
        private Schemas.ISSProventiaWebFilterSchema wfmCurrent;

        /// <summary>
        /// The current intrustion prevention schema. 
        /// </summary>
        private Schemas.ISSProventiaIntrusionSchema ipmCurrent;

        /// <summary>
        /// Creates a new instance of the <see cref="ISSProventia"/> type. 
        /// </summary>
        public ISSProventia()
        {

        }

        #region Fields        	        
        /// <summary>
        /// Returns the current position in the stream. 
        /// </summary>
        public override object Current
        {
            get
            {
                return current;
            }
        }

        #endregion
        #region Methods
        /// <summary>
        /// Opens the stream. 
        /// </summary>
        /// <returns>
        /// true if the stream was successfully opened; otherwise false.
        /// </returns>
        public override bool Open()
        {
            this.current = null; 
            this.igatewayCurrent = new Schemas.ISSProventiaIGatewaySchema();
            this.asmCurrent = new Schemas.ISSProventiaAntispamSchema();
            this.wfmCurrent = new Schemas.ISSProventiaWebFilterSchema();
            this.ipmCurrent = new Schemas.ISSProventiaIntrusionSchema(); 
            return base.Open();
        }

        /// <summary>
        /// Closes the stream. 
        /// </summary>
        public override void Close()
        {
            base.Close();
            this.current = null;
            this.igatewayCurrent = null;
            this.asmCurrent = null;
            this.wfmCurrent = null;
            this.ipmCurrent = null; 
        }

        /// <summary>
        /// Gets whether the input stream is a ISS Proventia Log. 
        /// </summary>
        /// <returns>
        /// Always true; identification relies on other formats being detected first. 
        /// </returns>
        public override bool Detect()
        {
            // Because this accepts any stream, it must be tried after the other formats, and
            // unknown lines simply fail in Parse.
            return true; 
        }

        /// <summary>
        /// Extracts the fields from an igateway line in to the fields dictionary. 
        /// </summary>
        /// <param name="line">The line to extract the fields from (expected value is everything after _igateway: from the log)</param>
        private void ExtractIGateway(string line)
        {
            // split the components
            var tokens = line.Split(' ');

            // clear the previous indexes. 
            fieldIndexes.Clear();

            // so we e commit them to memory. 
            string key = null;
            // value gathers the text of the current key, including following tokens without '=',
            // so quoted values containing spaces are rebuilt.
            string value = null; 
             
            // so we can commit the last component if needed. 
            // loop through all the tokens which aren't key value pairs and append them. 
            for (int i = 0; i < tokens.Length; i++)
            {
                // Any token containing '=' starts a new pair, so a value word containing '=' cuts
                // the previous value short.
                if (tokens[i].Contains("="))
                {
                    // commit the previous value. 
                    if (key != null)
                    {
                        // allows for multiple equals sign outside the valid key value areas... (i.e blame, ipmessage).
                        // only commit newer values, as older ones are likely to contain some sort of multiple key value pair. 
                        if (!Contains(key))
                            this.fieldIndexes.Add(key, value.Trim('"'));

                        // reset the key. 
                        key = null;
                    }

                    // split the key value pair from the current token. 
                    var pieces = tokens[i].Split(new char[] { '=' }, 2);

                    if (pieces.Length == 2)
                    {
                        // return the first character of the pair, and the first capture of the pair and reset the multikey (value farm). 
                        // these are stored so we can handle unsupported key/value pairs with spaces in the token.
                        key = pieces[0];
                        // Only the first '=' splits the token, so "a=b=c" gives the key a and the
                        // value b=c.
                        value = pieces[1];
                    }
                }
                else
                {
                    // assumes the line contains space delim'ed value. 
                    value += " "; 
                    // The leading space added here is removed only if the value is quoted and
                    // Trim('"') leaves nothing outside the quotes.
                    value += tokens[i];
                }
            }

            // The final pair has no following key to trigger its commit, so it is stored here.
            if (key != null && !this.fieldIndexes.ContainsKey(key))
                this.fieldIndexes.Add(key, value.Trim('"'));
        }

        /// <summary>
        /// Splits the syslog over the second : being the syslog delimeter.
        /// </summary>
        /// <param name="line">The line to split.</param>
        /// <param name="identifier">The log module identifier (igateway, iss-asm, etc).</param>
        /// <returns>A string array with the first element being the log syslog line, and the second being the log record.</returns>
        private string[] SplitSyslog(string line, string identifier)
        {
            // The split uses the first colon after the identifier, so colons in the record are
            // kept; if none follows, IndexOf returns -1 and Substring throws.
            int identifierIndex = line.IndexOf(identifier);

            // the IdentifierIndex is the indicator from where the message is sent from, so the next colon is going to be the start of the log. 
            int startIndex = line.IndexOf(':', identifierIndex);

            // as longs as there's data, the start index is valid, split the lines. 
            // list of split index
            return new string[] { line.Substring(0, startIndex), line.Substring(startIndex + 1, line.Length - (startIndex + 1)) };
        }

        /// <summary>
        /// Parses a line of text from the log file using the ISS Proventia format and pushes the state onto the current schema. 
        /// </summary>
        /// <param name="line">A line of text to parse.</param>
        /// <returns>True if the line could be parsed; False if othewrise handled; Otherwise an exception is thrown.</returns>
        /// <exception cref="Exception">Unable to parse the ISS Proventia log line.</exception>
        protected override bool Parse(string line)
        {
            // syslog _igateway line, most fo the data we need is down to Pri. 
            if (line.Length == 0)
                return false; 

            // check the the message is from the correct sender in the logging chain. 
            if (line.Contains("igateway:"))
            {
                // extract the syslog information from the log...
                var lines = SplitSyslog(line,"igateway"); 

                // extract the components from the log. 
                ExtractIGateway(lines[1]);

                // A missing or unparseable time rejects the whole line through the issue list.
                DateTime time; 
                // setup the date time value parsing from the log. 
                if (!LoaderSupport.TryDateTime(this.Field("time"), "yyyy-MM-dd HH:mm:ss", out time))
                    return this.Issues.AddIssue("time", this.Field("time"), line); 
                
                this.igatewayCurrent.DateTime = time;

                // initialize with a misconfigured IP. 
                igatewayCurrent.SourceIPPort = new IPEndPoint(IPHelper.Blank, 0);

                // initialize with a misconfigured IP. 
                igatewayCurrent.DestinationIPPort = new IPEndPoint(IPHelper.Blank, 0);

                if (this.Contains("src"))
                {
                    IPEndPoint endpoint = new IPEndPoint(IPHelper.Blank, 0);

                    // remove all spaces from the address if this is an IPv6 address. 
                    var ipValue = this.Field("src").Replace(" ", "");

                    // An address without a colon gets port 0 so it parses as an endpoint; an IPv6
                    // address already contains colons and gets no port appended.
                    if (!ipValue.Contains(":"))
                        ipValue = ipValue + ":0"; 

                    // set the source IP
                    if (!LoaderSupport.TryParseIPEndPoint(ipValue, out endpoint))
                        return Issues.AddIssue("src", ipValue, line); 

                    igatewayCurrent.SourceIPPort = endpoint; 
                }

                if (this.Contains("dst"))
                {
                    IPEndPoint endpoint = new IPEndPoint(IPHelper.Blank, 0);

                    // remove all spaces from the address if this is an IPv6 address. 
                    var ipValue = this.Field("dst").Replace(" ", "");

                    if (!ipValue.Contains(":"))
                        ipValue = ipValue + ":0";

                    // set the destination IP
                    if (!LoaderSupport.TryParseIPEndPoint(ipValue, out endpoint))
                        return Issues.AddIssue("dst", ipValue, line);

                    // destination address. 
                    igatewayCurrent.DestinationIPPort = endpoint; 
                }

                // defaults value. 
                int value = 0;

                if (Contains("pri") && !int.TryParse(this.Field("pri"), out  value))
                    return this.Issues.AddIssue("pri", this.Field("pri"), line);

                // set the priority. 
                igatewayCurrent.Priority = value;

                // reset the value for protocol parsing. 
                value = 0;
                
                // the protocol includes a value in brackets at the end of the protocol token.
                if (Contains("proto"))
                {
                    // pull the token from the olg. 
                    string field = this.Field("proto");

                    // The protocol may carry a name in brackets after the number, so "6(tcp)"
                    // yields 6.
                    int index = field.IndexOf('(');

                    // trim the description component
                    if (index > -1)
                        field = field.Substring(0, index);

                    // assemble the protocol from the remaining information. 
                    if (!int.TryParse(field, out value))
                        return this.Issues.AddIssue("proto", field, line);
                }

                // The protocol is 0 when the field is absent.
                igatewayCurrent.Protocol = value;

                // reset the value for parsing value fields (mid, mtp, ruleid, ruleorder). 
                value = 0; 

                // parse out the message id
                if (Contains("mid") && !int.TryParse(Field("mid"), out value))
                    return this.Issues.AddIssue("mid", Field("mid"), line);

                igatewayCurrent.Mid = value; 

                // reset the value for parsing mtp.
                value = 0;

                // parse out the mtp value
                if (Contains("mtp") && !int.TryParse(Field("mtp"), out value))
                    return this.Issues.AddIssue("mtp", Field("mtp"), line);

                igatewayCurrent.Mtp = value; 

                // reset the value for parsing ruleid. 
                value = 0; 

                // parse out the rule id
                if (Contains("ruleid") && !int.TryParse(Field("ruleid"), out value))
                    return this.Issues.AddIssue("ruleid", Field("ruleid"), line);

                igatewayCurrent.RuleID = value; 

                // reset the value for parsing ruleorder.
                value = 0; 

                // parse out the rule order
                if (Contains("ruleorder") && !int.TryParse(Field("ruleorder"), out value))
                    return this.Issues.AddIssue("ruleorder", Field("ruleorder"), line);

                igatewayCurrent.RuleOrder =  value; 

                // parse the simple string values. 
                igatewayCurrent.ID = this.Field("id").Trim();
                igatewayCurrent.FW = this.Field("fw").Trim();
                igatewayCurrent.Agent = this.Field("agent").Trim();
                igatewayCurrent.Message = this.Field("msg").Trim();
                igatewayCurrent.RuleGuid = this.Field("ruleguid").Trim(); 
                
                // store the current as the igateway 
                current = igatewayCurrent;
                // Current is switched to the schema of the module that produced this line, so
                // consecutive records may be of different types.
                return true; 
            }

            // just iss-asm, antispam logs. 
            if (line.Contains("iss-asm["))
            {
                // extract the syslog information from the log...
                var lines = SplitSyslog(line, "iss-asm");

                // extract the fields from the log. 
                Extract(lines[1], " ", "=", '\0', '"', false, false); 
                
                DateTime time;

                // setup the date time value parsing from the log. 
                if (!LoaderSupport.TryDateTime(this.Field("time"), "yyyy-MM-dd HH:mm:ss", out time))
                    return this.Issues.AddIssue("time", this.Field("time"), line); 
                
                asmCurrent.DateTime = time; 
                asmCurrent.ID = this.Field("id").Trim(); 
                asmCurrent.FW = this.Field("fw").Trim();
                asmCurrent.Name = this.Field("name").Trim();
                // Sender, recipient and subject arrive with regex-style escapes, which are undone
                // here.
                asmCurrent.Sender = System.Text.RegularExpressions.Regex.Unescape(this.Field("sender").Trim());
                asmCurrent.Recipient = System.Text.RegularExpressions.Regex.Unescape(this.Field("recipient").Trim());
                asmCurrent.Subject = System.Text.RegularExpressions.Regex.Unescape(this.Field("subject").Trim());
                asmCurrent.MessageID = this.Field("msg_id").Trim(); 
                
                // message priority parsing. 
                int value = 0; 

                if (Contains("pri") && !int.TryParse(this.Field("pri"), out value))
                    return this.Issues.AddIssue("pri", this.Field("pri"), line);

                // set the value. 
                asmCurrent.Priority = value;

                // message priority parsing. 
                value = 0;

                // load the issue id. 
                if (Contains("issueid") && !int.TryParse(this.Field("issueid"), out value))
                    return this.Issues.AddIssue("issueid", this.Field("issueid"), line);

                // set the value. 
                asmCurrent.IssueID = value; 

                // store the currnet as the anti spam schema.  
                current = asmCurrent; 

                return true; 
            }

            // just iss-wfm (web filter logs). 
            if (line.Contains("iss-wfm["))
            { 
                // extract the syslog information from the log...
                var lines = SplitSyslog(line, "iss-wfm");

                // extract the fields from the log. 
                Extract(lines[1], " ", "=", '\0', '"', false, false); 

                // different time format (by some reason), possibly due to maturity of the module, opposite 
                // of the arugment for different URIs later on. 
                var timestamp = this.Field("time"); 
    
                // in some instances, the WFM log uses the start-time field instead of the time. 
                if (timestamp == "")
                    timestamp = this.Field("start-time");

                // The web filter module may supply its time under start-time instead of time.
                DateTime time;

                // setup the date time value parsing from the log. 
                if (!LoaderSupport.TryDateTime(timestamp, "yyyy-MM-dd HH:mm:ss", out time))
                    return this.Issues.AddIssue("Date/Time", timestamp, line); 
                
                wfmCurrent.DateTime = time; 
                wfmCurrent.ID = Field("id").Trim();
                wfmCurrent.FW = Field("fw").Trim();
                wfmCurrent.Name = Field("name").Trim();
                wfmCurrent.Message = Field("msg").Trim();
                wfmCurrent.Category = Field("cat_site").Trim();
                wfmCurrent.CategoryAction = Field("cat_action").Trim();
                wfmCurrent.User = Field("src").Trim();
 
                // load the site
                WebAddress address = WebAddress.Invalid;

                // add in a bracket check to clear it out on the dstname.
                if (Contains("dstname") && !WebAddress.TryParse(Field("dstname").Trim('<', '>'), out address))
                    return Issues.AddIssue("dstname", Field("dstName"), line); 
                
                // Without a dstname field the site stays WebAddress.Invalid.
                wfmCurrent.Site = address; 

                // message priority parsing. 
                int value = 0; 

                if (Contains("pri") && !int.TryParse(this.Field("pri"), out value))
                    return this.Issues.AddIssue("pri", this.Field("pri"), line);

                // set the value. 
                wfmCurrent.Priority = value;

                // message priority parsing. 
                value = 0;

                // load the issue id. 
                if (Contains("issueid") && !int.TryParse(this.Field("issueid"), out value))
                    return this.Issues.AddIssue("issueid", this.Field("issueid"), line);

                // set the value. 
                wfmCurrent.IssueID = value; 

                // store the currnet as the web filter schema.  
                current = wfmCurrent; 

                return true; 
            } 

            // just iss-ipm (intrustion promention module logs). 
            if (line.Contains("iss-ipm["))
            { 
                // extract the syslog information from the log...
                var lines = SplitSyslog(line, "iss-ipm");

                // extract the fields from the log. 
                Extract(lines[1], ",", "=", '\0', '"', false, false); 

                // different time format (by some reason), possibly due to maturity of the module, opposite 
                // of the arugment for different URIs later on. 
                var timestamp = Field("time"); 
                
                // some logs use start-time as the time attribute key. 
                if (timestamp == "")
                    timestamp = Field("start-time");

                // Intrusion prevention times are Unix times, unlike the other modules' text dates.
                DateTime time;

                // setup the date time value parsing from the log. 
                if (!LoaderSupport.TryParseUnixTime(timestamp, out time))
                    return Issues.AddIssue("Date/Time", timestamp, line); 

                ipmCurrent.DateTime = time;

                // simple string fields. 
                ipmCurrent.Name = Field("name").Trim();
                ipmCurrent.Type = Field("type").Trim();
                ipmCurrent.Protocol = Field("protocol").Trim();
                ipmCurrent.EthernetType = Field("ether-type").Trim();
                ipmCurrent.Priority = Field("priority").Trim();
                ipmCurrent.Login = Field("login").Trim();
                ipmCurrent.UserDefined = Field("user-defined").Trim() == "true";
                ipmCurrent.Blocked = Field("blocked").Trim() == "true";
                
                // source IP.
                IPEndPoint endpoint = new IPEndPoint(IPHelper.Blank, 0);
                // A failed parse is not reported; the resulting endpoint is stored as-is.
                LoaderSupport.TryParseIPEndPoint(Field("src-ip") + ":" + Field("src-port"), out endpoint); 
                ipmCurrent.SourceIPPort = endpoint;

                // destination ip. 
                endpoint = new IPEndPoint(IPHelper.Blank, 0);
                LoaderSupport.TryParseIPEndPoint(Field("dst-ip") + ":" + Field("dst-port"), out endpoint);
                ipmCurrent.DestinationIPPort = endpoint;

                // intruder ip. 
                endpoint = new IPEndPoint(IPHelper.Blank, 0);
                LoaderSupport.TryParseIPEndPoint(Field("intruder-ip") + ":" + Field("intruder-port"), out endpoint);
                ipmCurrent.IntruderIPPort = endpoint;

                // victim ip. 
                endpoint = new IPEndPoint(IPHelper.Blank, 0);
                LoaderSupport.TryParseIPEndPoint(Field("victim-ip") + ":" + Field("victim-port"), out endpoint);
                ipmCurrent.VictimIPPort = endpoint;

                // count value. 
                int value = 0; 

                // Unlike the other modules, an unparseable count, event count or issue id falls
                // back to 0 instead of rejecting the line.
                if (Contains("count") && !int.TryParse(Field("count"), out value))
                    value = 0;

                // set the value. 
                ipmCurrent.Count = value;

                // event count value. 
                value = 0;

                if (Contains("event-info:count") && !int.TryParse(Field("event-info:count"), out value))
                    value = 0;

                // set the value. 
                ipmCurrent.EventInfoCount = value;

                // issue id value. 
                value = 0;

                // user supplied identifier.
                if (Contains("issueid") && !int.TryParse(Field("issueid"), out value))
                    value = 0;

                // set the value. 
                ipmCurrent.IssueID = value; 

                // ip protocol value. 
                value = 0;

                // IP protocol (3 forms: 1 - /etc/proto 6 - TCP (6), TCP (6)) 
                if (Contains("ip-protocol"))
                {
                    string ipprotocol = Field("ip-protocol");
                    // For "TCP (6)" and "6 - TCP (6)" the number is taken from the brackets; a
                    // bare "6" is parsed directly.
                    int find = ipprotocol.IndexOf('('); 

                    // handle variants 2 and 3. 
                    if (find > -1)
                        ipprotocol = ipprotocol.Substring(find).Trim('(', ')'); 
                
                    if (!int.TryParse(ipprotocol, out value)) 
                        return this.Issues.AddIssue("ip-protocol", ipprotocol, line);
                }

                // set the value. 
                ipmCurrent.IPProtocol = value; 

                current = ipmCurrent; 

                return true;
            }

            // unrecognised log source. 
            return false; 
        }
        #endregion
    }
}
