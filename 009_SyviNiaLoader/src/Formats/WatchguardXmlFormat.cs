/*
 * Reads WatchGuard log lines written as XML-like elements, one event per line, and turns each line
 * into a typed record. Detect accepts a stream whose first line starts with '<' followed by a
 * non-digit. Parse strips the element brackets, takes the first word as the event name, creates
 * the matching schema object, stores it in the shared current field and hands the attribute text
 * to one of the parse routines. Every routine turns the attributes into a dictionary, requires a d
 * timestamp (all but the two XTM routines also require orig), converts typed values and returns
 * through Issues at the first bad value. Open resets QuoteRemover, and Close drops the last
 * record.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// Loader for WatchGuard XML log files.
	/// </summary>	
	[Serializable]
	[FormatInfo("Watchguard", "Watchguard XML", "")]
	[FormatSchema(typeof(WatchguardXmlSchema))]
    [FormatSchema(typeof(WatchguardXtmFirewall))]
    [FormatSchema(typeof(WatchguardXtmWeb))]
    [FormatSchema(typeof(WatchguardProxySMTPReqSchema))]
    [FormatSchema(typeof(WatchguardUserXmlSchema))]
    [FormatSchema(typeof(WatchguardProxyTCPReqSchema))]
    [FormatSchema(typeof(WatchguardProxyHTTPAcctSchema))]
    [FormatSchema(typeof(WatchguardProxyDNSReqSchema))]
    [FormatSchema(typeof(WatchguardProxyFTPReqSchema))]
    [FormatSchema(typeof(WatchguardProxyMatchSchema))]
    [FormatSchema(typeof(WatchguardNotifySchema))]
    [FormatSchema(typeof(WatchguardFWConfigXmlSchema))]
    [FormatSchema(typeof(WatchguardSvrProcessXmlSchema))]
	public class WatchguardXmlFormat : TextFormat
	{
		#region Fields
		/// <summary>
		/// Record built for the most recent event line. Parse replaces it with a new schema object
		/// before any attribute is read, so a line that fails halfway still leaves its partly
		/// filled object here. Close sets it back to null.
		/// </summary>
		private object current;
		/// <summary>
		/// Passed unchanged as the last argument to every ExtractKeyValues call, so it affects how
		/// each routine receives attribute values. Open sets it to false, so a caller that wants it
		/// true has to set it after Open and before lines are parsed.
		/// </summary>
		public bool QuoteRemover;
		#endregion

		#region Construction
		/// <summary>
		/// Adds no state of its own: QuoteRemover starts false and current starts null until the
		/// first event line is parsed.
		/// </summary>
		public WatchguardXmlFormat()
			: base()
		{
		}
		#endregion

		#region Format implementation
		/// <summary>
		/// Returns the object built by the last Parse call. Its runtime type depends on the event
		/// name, so a caller has to test or cast it. It is null before the first event line and
		/// after Close.
		/// </summary>
		public override object Current
		{
			get
			{
				return current;
			}
		}

		
		/// <summary>
		/// QuoteRemover is reset before the base class opens the source, so a value set during an
		/// earlier run does not carry over into this one.
		/// </summary>
		public override bool Open()
		{
			this.QuoteRemover = false;
			return base.Open();
		}

        /// <summary>
        /// The base class closes first; current is cleared afterwards so the last record of the
        /// closed source is no longer reachable through Current.
        /// </summary>
        public override void Close()
        {
            base.Close();
            current = null;
        }

		/// <summary>
		/// Decides whether a stream holds this format from its first line alone, which must be
		/// longer than two characters, start with '&lt;' and have a non-digit second character. For
		/// example '&lt;?xml version=...' and '&lt;FWDeny d=...' pass, while '&lt;134&gt;Apr 7 ...'
		/// fails on the digit. Any exception is recorded as an issue and gives false; that includes
		/// an empty stream, whose null first line makes the Length access throw.
		/// </summary>
		public override bool Detect()
		{
			try
			{
				// Disposing the StreamReader at the end of this block also disposes the stream
				// that GetStream returned.
				using (StreamReader streamReader = new StreamReader(GetStream()))
				{
					string firstLogLine = streamReader.ReadLine ();
					// A line of one or two characters cannot hold '<' plus an event name, and this
					// check also keeps the index 1 read below inside the string.
					if(firstLogLine.Length > 2)
					{
						if(firstLogLine[0] == '<' && !char.IsDigit(firstLogLine[1]))
						{
							return true;
						}
					}
				}
			}
			catch (Exception e)
			{
				Issues.Add(new Issue(e));
				return false;
			}

			return false;
		}
		
		/// <summary>
		/// Turns one text line into a record: it skips header and root tag lines, strips the
		/// element brackets, splits off the event name and sends the rest to the routine for that
		/// name. The bool it returns comes from that routine, or from Issues when the line has no
		/// attribute part.
		/// </summary>
		protected override bool Parse(string line)
		{
			// When logLine starts with the XML declaration or the WGLog open or close tag, there
			// is no event to read, so false is returned before any schema object is created and
			// current keeps the record of the previous line.
			if (logLine.StartsWith("<?xml", StringComparison.Ordinal) ||
			    logLine.StartsWith("<WGLog", StringComparison.Ordinal)||
			    logLine.StartsWith("</WGLog>", StringComparison.Ordinal))
				return false;
			
			//Clean line from: <log_event attr="val" ...attr="val" />
			line = line.Trim(new char[] { '<', '>' });
            // Trim removes any run of '<' and '>' at both ends, then TrimEnd drops the
            // self-closing slash. For '<FWDeny d="x" orig="fw" />' the result is 'FWDeny d="x"
            // orig="fw" ', with its trailing space kept.
            line = line.TrimEnd(new char[] { '/' }); // strip '/'

            // extract the first word, it should be the log event
            string[] splitted = line.Split(new Char[] { ' ' },2);
			

            // The limit of two keeps every later space inside the second part, so attribute values
            // that contain spaces stay whole. A bare element such as '<Heartbeat/>' has no space,
            // yields one part and is reported as unsupported.
            if (splitted.Length != 2)
            {
                return Issues.AddUnsupportedLogLineIssue(line);
            }

			//now we need to see what type of log is it

			switch (splitted [0])
			{ // UserLogin

				// Each case creates the schema object and stores it in current before calling its
				// routine, so Current reflects this line even when the routine stops early. The
				// three user events share one schema type and keep their own name in LogEvent.
				case "UserLogin":
                case "UserLogout":
                case "UserDeny":
					current = new WatchguardUserXmlSchema();
                    return ParseUser(splitted, line, (WatchguardUserXmlSchema)current);
				// ParseFWConfig reads the same attributes as ParseBase plus tz.
				case "FWConfig":
					// Module: mpdb  Severity: notification
					current = new WatchguardFWConfigXmlSchema();
					return ParseFWConfig(splitted, line, (WatchguardFWConfigXmlSchema)current);
				// Notify events go to the routine that can fill four network endpoints, IPS
				// signature fields and alarm fields besides the common attributes.
				case "Notify":
					// Module: nifd  Severity: notification
					current = new WatchguardNotifySchema();
                    return ParseNotify(splitted, line, (WatchguardNotifySchema)current);
                // Both service process names share one schema; ParseSvrProcess adds app, proc_id
                // and the numeric conn_id, req_id and mc to the common attributes.
                case "SrvReqProcess":
                case "SrvProcess":
                    // alarm
					// Module: nifd  Severity: notification || warning || alert
					current = new WatchguardSvrProcessXmlSchema();
					return ParseSvrProcess(splitted, line, (WatchguardSvrProcessXmlSchema)current);
				// The five proxy request kinds each get their own schema and routine. They share
				// the endpoint and NAT handling and differ in the DNS, byte count, FTP command and
				// mail fields they read.
				case "ProxyTCPReq":
					// Module: http-proxy  ALL severities: informational || notification || warning || critical || ERROR
					current = new WatchguardProxyTCPReqSchema();
					return ParseProxyTCP(splitted, line, (WatchguardProxyTCPReqSchema)current);
				// DNS proxy lines add query_type and question to the proxy attributes.
				case "ProxyDNSReq":
					current = new WatchguardProxyDNSReqSchema();
					return ParseProxyDNS(splitted, line, (WatchguardProxyDNSReqSchema)current);
				// FTP proxy lines add command and the int counters recv and sent.
				case "ProxyFTPReq":
					current = new WatchguardProxyFTPReqSchema();
					return ParseProxyFTP(splitted, line, (WatchguardProxyFTPReqSchema)current);
                // SMTP proxy lines read both byte counts and both counters, plus sender and
                // recipients.
                case "ProxySMTPReq":
					current = new WatchguardProxySMTPReqSchema();
					return ParseProxySMTP(splitted, line, (WatchguardProxySMTPReqSchema)current);
				// HTTP accounting lines add rcvd_bytes and sent_bytes as ints to the proxy
				// attributes.
				case "ProxyHTTPAcct":
					current = new WatchguardProxyHTTPAcctSchema();
					return ParseProxyHTTP(splitted, line, (WatchguardProxyHTTPAcctSchema)current);
                // ParseProxyMatch reads the widest set of optional attributes in this class,
                // including url and arg converted to web addresses.
                case "ProxyMatch":
				    // used to categorize and classify HTTP requests type=proxy-xxx
					// Module: http-proxy  Severity: notification
					current = new WatchguardProxyMatchSchema();
					return ParseProxyMatch(splitted, line, (WatchguardProxyMatchSchema)current);
				
				// new in XTM 11.6.2
				case "ProxyHTTPReq":
				// Both request kinds go to ParseWebData, which needs only d, computes byte totals
				// and assembles a full site address from several attributes.
				case "ProxyHTTPSReq":
					// XTM log event
                    current = new WatchguardXtmWeb();
					return ParseWebData(splitted, line, (WatchguardXtmWeb)current);
				// These five event names share one schema; ParseTrafficData keeps the event name
				// in Information rather than LogEvent and breaks TCP details out of pr_info.
				case "FWDeny":
				case "FWStatus":
				case "FWAllow":
				case "ProxyConnBegin":
				case "ProxyConnEnd":
					// XTM log event
					current = new WatchguardXtmFirewall();
					return ParseTrafficData(splitted, line, (WatchguardXtmFirewall)current);
				// Any other event name falls back to the base schema, so an unknown event still
				// yields a record as long as it carries d and orig.
				default: // new WatchguardXmlSchema() || versions

					current = new WatchguardXmlSchema();
					return ParseBase(splitted, line, (WatchguardXmlSchema)current);
				}
		}
		#endregion

		#region Parse Methods
		
		/// <summary>
		/// Fills the attributes common to every event: it requires d and orig, keeps the text after
		/// the orig value as Message and reads the optional numeric and text attributes. It returns
		/// at the first value that fails to convert, so fields set before that point keep their
		/// values and later ones stay at their defaults.
		/// </summary>
		private bool ParseBase(string[] fields, string line, WatchguardXmlSchema current)
		{
			// fields[0] is the event name split off by Parse and fields[1] the attribute text; the
			// name is stored before any check, so a record rejected below still carries it.
			current.LogEvent = fields[0];

			// extract the key valued attribs as dictionaty
            Dictionary<string, string> atribs = LoaderSupport.ExtractKeyValues(fields[1]," ", "=",'\0', '"', QuoteRemover);
			
			// check if there is at lest dateTime and origin attribute
			if (!atribs.ContainsKey("d") || !atribs.ContainsKey("orig"))
            {
                // Without d and orig there is no timestamp and no anchor for the message, so the
                // line is reported as unsupported using OriginalLogLine, while conversion failures
                // further down report the trimmed line parameter.
                return Issues.AddUnsupportedLogLineIssue(OriginalLogLine);
            }
			
			
			// dateTime d="2014-04-07T04:39:38Z"
			string temp = atribs["d"].Replace('T', ' ');
			DateTime dateTime;
			// The 'T' between date and time becomes a space before TryDateTime sees the value, so
			// the text tried is '2014-04-07 04:39:38Z'. A value that still fails ends the line
			// with a DateTime issue and leaves DateTime unset.
			if (TryDateTime (temp, out dateTime))
			{
				current.DateTime = dateTime;
			}
			else
			{
                return Issues.AddIssue("DateTime", temp, line);
			}
			
			// origin orig="yohoho"
            temp = atribs["orig"];
            // The orig value is stored as extracted; it also serves as the anchor used to find
            // where the message body begins.
            current.Origin = temp;

            // The body starts right after the text orig="value. For 'Notify d="x" orig="fw1"
            // msg="up" ' the anchor 'orig="fw1' has length 9, so the substring starts at the
            // closing quote of fw1. The search is ordinal and takes the first match, so it depends
            // on the orig value appearing in the line exactly as extracted; if it is absent,
            // IndexOf gives -1 and the start falls at the anchor length minus one.
            int bodyIndex = line.IndexOf("orig=\"" + temp, StringComparison.Ordinal) + (("orig=\"" + temp).Length);
            // TrimStart removes only the closing quote, so the body keeps its leading space and
            // every attribute written after orig; in the example above Message becomes ' msg="up"
            // '. When orig is the last attribute the body is just the trailing space left by
            // Parse.
            current.Message = line.Substring(bodyIndex).TrimStart(new[] { '"' });

            #region predefined atrubute;
            // num is reused by every int conversion below and is read only right after a
            // successful TryParse.
            int num;

            // pri is optional, but when present it must parse as int; text such as 'high' or a
            // number above 2147483647 ends the line.
            if (atribs.ContainsKey("pri"))
            {
                // priority pri="6"
                temp = atribs["pri"];
                if (int.TryParse(temp, out num))
                {
                    current.Pri = num;
                }
                else
                {
                    // The issue carries the label 'priority', the rejected text and the trimmed
                    // line, and whatever AddIssue returns becomes the result of Parse.
                    return Issues.AddIssue("priority", temp, line);
                }
            }

            // wgt follows the same rule as pri: optional, but a value that is present must be a
            // valid int.
            if (atribs.ContainsKey("wgt"))
            {

                // weight wgt="6"
                temp = atribs["wgt"];
                
                if (int.TryParse(temp, out num))
                {
                    current.Wgt = num;
                }
                else
                {
                    return Issues.AddIssue("weight", temp, line);
                }

            }

            // The text attributes from here on are copied as extracted, with no validation, so
            // they cannot end the line.
            if (atribs.ContainsKey("repeat"))
            {

                current.Repeat = atribs["repeat"];
            }

            // log_type and repeat are kept as text even when they hold digits; neither is
            // converted.
            if (atribs.ContainsKey("log_type"))
            {
                current.LogType = atribs["log_type"];
            }

            // sn and cluster are stored only when present, so a line without them leaves the
            // schema defaults in place.
            if (atribs.ContainsKey("sn"))
            {
                current.Sn = atribs["sn"];
            }

            if (atribs.ContainsKey("cluster"))
            {
                current.Cluster = atribs["cluster"];
            }

            if (atribs.ContainsKey("protocol"))
            {
                current.Protocol = atribs["protocol"];
            }


            // rawID is read as long, so values up to 9223372036854775807 are accepted, unlike the
            // int-only pri and wgt.
            if (atribs.ContainsKey("rawID"))
            {
                // rawID
                temp = atribs["rawID"];
                long rawid;
                if (long.TryParse(temp, out rawid))
                {
                    current.RawId = rawid;
                }
                else
                {
                    // A rawID such as '12ab' ends the line here, after the other common fields
                    // have already been set.
                    return Issues.AddIssue("RawID", temp, line);
                }
            }

            // info is the last attribute read; reaching it means every conversion above succeeded.
            if (atribs.ContainsKey("info"))
            {
                current.Information = atribs["info"];
            }
            #endregion

            // true is returned only when no conversion failed; current then holds the complete
            // record for this line.
            return true;
		}

        /// <summary>
        /// Follows the same steps as ParseBase, except that info is read after the process fields,
        /// and then reads app, proc_id, conn_id, req_id, mc and msg. Each of the three ids must be
        /// a valid int or the line ends with an issue named after that attribute.
        /// </summary>
        private bool ParseSvrProcess(string[] fields, string line, WatchguardSvrProcessXmlSchema current)
        {
            // The event name, SrvProcess or SrvReqProcess, is kept so the two kinds stay apart
            // within the shared schema.
            current.LogEvent = fields[0];

            // extract the key valued attribs as dictionaty
            var atribs = LoaderSupport.ExtractKeyValues(fields[1], " ", "=", '\0', '"',QuoteRemover);

            // check if there is at lest dateTime and origin attribute
            if (!atribs.ContainsKey("d") || !atribs.ContainsKey("orig"))
            {
                // Both d and orig must exist here, as in ParseBase; the process attributes alone
                // are not enough.
                return Issues.AddUnsupportedLogLineIssue(OriginalLogLine);
            }


            // dateTime d="2014-04-07T04:39:38Z"
            string temp = atribs["d"].Replace('T', ' ');
            DateTime dateTime;
            // The date text has had its 'T' replaced by a space, exactly as in the other routines.
            if (TryDateTime(temp, out dateTime))
            {
                current.DateTime = dateTime;
            }
            else
            {
                return Issues.AddIssue("DateTime", temp, line);
            }


            // // origin orig="anothorigin" (sometimes separator between payload and origin is :
            temp = atribs["orig"];
            current.Origin = temp;

            // Message keeps everything after the orig value, so attributes written after orig,
            // such as app or msg, appear both in Message and in their own fields.
            int bodyIndex = line.IndexOf("orig=\"" + temp, StringComparison.Ordinal) + (("orig=\"" + temp).Length);
            current.Message = line.Substring(bodyIndex).TrimStart(new[] { '"' });

            #region predefined atrubute;
            // The common numeric attributes are converted first; a bad pri stops the line before
            // any process field is read.
            int num;
            if (atribs.ContainsKey("pri"))
            {
                // pri="6"
                temp = atribs["pri"];
                if (int.TryParse(temp, out num))
                {
                    current.Pri = num;
                }
                else
                {
                    return Issues.AddIssue("priority", temp, line);
                }
            }

            if (atribs.ContainsKey("wgt"))
            {
                // wgt="6"
                temp = atribs["wgt"];
                if (int.TryParse(temp, out num))
                {
                    current.Wgt = num;
                }
                else
                {
                    return Issues.AddIssue("weight", temp, line);
                }

            }

            // repeat, log_type, sn, cluster and protocol are copied as text in this routine too.
            if (atribs.ContainsKey("repeat"))
            {

                // repeat
                current.Repeat = atribs["repeat"];
            }

            if (atribs.ContainsKey("log_type"))
            {
                // log_type
                current.LogType = atribs["log_type"];
            }

            if (atribs.ContainsKey("sn"))
            {
                // sn
                current.Sn = atribs["sn"];
            }

            if (atribs.ContainsKey("cluster"))
            {
                // cluster
                current.Cluster = atribs["cluster"];
            }

            if (atribs.ContainsKey("protocol"))
            {
                // protocol
                current.Protocol = atribs["protocol"];
            }

            // rawID is converted to long and is the last common attribute before the process
            // fields.
            if (atribs.ContainsKey("rawID"))
            {
                // rawID
                temp = atribs["rawID"];

                long rawid;
                if (long.TryParse(temp, out rawid))
                {
                    current.RawId = rawid;
                }
                else
                {
                   return Issues.AddIssue("RawID", temp, line);
                }
            }
            #endregion

            #region SrvReqProcess specific
     

            // app is read before the proc_id check below, which tests for the app key rather than
            // for the App field.
            if (atribs.ContainsKey("app"))
            {
                current.App = atribs["app"];
            }

            // The schema has no process-id column; the process id fills App only when
            // the line names no app, so it cannot overwrite the application name.
            if (atribs.ContainsKey("proc_id") && !atribs.ContainsKey("app"))
            {
                current.App = atribs["proc_id"];
            }

            // conn_id, req_id and mc are ints; for example mc="12" sets Mc to 12, while mc=""
            // fails TryParse and ends the line with an 'MC' issue.
            if (atribs.ContainsKey("conn_id"))
            {
                temp = atribs["conn_id"];
                if (int.TryParse(temp, out num))
                {
                    current.Connid = num;
                }
                else
                {
                    return Issues.AddIssue("conn_id", temp, line);
                }
            }

            // req_id is checked only when present; a missing one leaves ReqID at the schema
            // default.
            if (atribs.ContainsKey("req_id"))
            {
                temp = atribs["req_id"];
                if (int.TryParse(temp, out num))
                {
                    current.ReqID = num;
                }
                else
                {
                    return Issues.AddIssue("req_id", temp, line);
                }
            }

            if (atribs.ContainsKey("mc"))
            {
                temp = atribs["mc"];
                if (int.TryParse(temp, out num))
                {
                    current.Mc = num;
                }
                else
                {
                    return Issues.AddIssue("MC", temp, line);
                }
            }

            // msg is copied as text; it may also appear inside Message when it follows orig in the
            // line.
            if (atribs.ContainsKey("msg"))
            {
                current.Msg = atribs["msg"];
            }

            if (atribs.ContainsKey("info"))
            {
                current.Information = atribs["info"];
            }




            #endregion

            // Reaching this point means all three ids and the common numbers converted without
            // error.
            return true;
        }

        /// <summary>
        /// Reads login, logout and deny events: after the common d, orig, message, pri and wgt
        /// steps it adds the source interface, source address, user name and why. Unlike the proxy
        /// routines the source address is kept as a bare IPAddress without a port.
        /// </summary>
        private bool ParseUser(string[] fields, string line, WatchguardUserXmlSchema current)
        {
            // The event name is what tells the three user event kinds apart, since they share one
            // schema type.
            current.LogEvent = fields[0];

            // extract the key valued attribs as dictionaty
            var atribs = LoaderSupport.ExtractKeyValues(fields[1], " ", "=", '\0', '"', QuoteRemover);

            // check if there is at lest dateTime and origin attribute
            if (!atribs.ContainsKey("d") || !atribs.ContainsKey("orig"))
            {
                // A user event without d or orig is reported with OriginalLogLine, the same as in
                // the other routines.
                return Issues.AddUnsupportedLogLineIssue(OriginalLogLine);
            }


            // dateTime d="2014-04-07T04:39:38Z"
            string temp = atribs["d"].Replace('T', ' ');
            DateTime dateTime;
            // The date value has been rewritten with a space in place of 'T' before this call.
            if (TryDateTime(temp, out dateTime))
            {
                current.DateTime = dateTime;
            }
            else
            {
                return Issues.AddIssue("DateTime", temp, line);
            }

            // // origin orig="anothorigin" (sometimes separator between payload and origin is :
            temp = atribs["orig"];
            current.Origin = temp;

            // The same orig anchor gives the body here, so user, why and the address appear in
            // Message when written after orig.
            int bodyIndex = line.IndexOf("orig=\"" + temp, StringComparison.Ordinal) + (("orig=\"" + temp).Length);
            current.Message = line.Substring(bodyIndex).TrimStart(new[] { '"' });

            #region predefined atrubute;
            // num serves pri and wgt; the source address uses its own IPAddress variable.
            int num;
            if (atribs.ContainsKey("pri"))
            {
                // pri="6"
                temp = atribs["pri"];
                if (int.TryParse(temp, out num))
                {
                    current.Pri = num;
                }
                else
                {
                    return Issues.AddIssue("priority", temp, line);
                }
            }

            if (atribs.ContainsKey("wgt"))
            {

                temp = atribs["wgt"];
                if (int.TryParse(temp, out num))
                {
                    current.Wgt = num;
                }
                else
                {
                    return Issues.AddIssue("weight", temp, line);
                }

            }

            // log_type and repeat are copied as text; this routine reads them before the user
            // specific fields.
            if (atribs.ContainsKey("log_type"))
            {
                // log_type
                current.LogType = atribs["log_type"];
            }

            // repeat is stored as given, without conversion.
            if (atribs.ContainsKey("repeat"))
            {

                            // repeat
                current.Repeat = atribs["repeat"];
            }

            if (atribs.ContainsKey("src_Intf"))
            {
                // src_Intf
                current.SrcIntf = atribs["src_Intf"];
            }

            // An unparsable src_ip ends the line; a missing one leaves SrcIP at the value the new
            // schema object starts with.
            if (atribs.ContainsKey("src_ip"))
            {
                temp = atribs["src_ip"];
                IPAddress ip;
                if (IPAddress.TryParse(temp, out ip))
                {
                    current.SrcIP = ip;
                }
                else
                {
                    // The issue label is 'Source IP', while the dictionary key is src_ip.
                    return Issues.AddIssue("Source IP", temp, line);
                }
            }

            // user is copied as text; no check is made that it is not empty.
            if (atribs.ContainsKey("user"))
            {
                // user
                current.User = atribs["user"];
            }

            if (atribs.ContainsKey("why"))
            {
                current.Why = atribs["why"];
            }


            // sn, cluster and protocol come after the user fields here; their order does not
            // affect the result because each writes its own field.
            if (atribs.ContainsKey("sn"))
            {
                // sn
                current.Sn = atribs["sn"];
            }

            if (atribs.ContainsKey("cluster"))
            {
                // cluster
                current.Cluster = atribs["cluster"];
            }

            if (atribs.ContainsKey("protocol"))
            {
                // protocol
                current.Protocol = atribs["protocol"];
            }

            // rawID is a long here as well, so a value with letters ends the line.
            if (atribs.ContainsKey("rawID"))
            {
                // rawID
                temp = atribs["rawID"];

                long rawid;
                if (long.TryParse(temp, out rawid))
                {
                    current.RawId = rawid;
                }
                else
                {
                    return Issues.AddIssue("RawID", temp, line);
                }
            }

            if (atribs.ContainsKey("info"))
            {
                current.Information = atribs["info"];
            }
            #endregion

            // A true result means the user record in current is complete.
            return true;
        }

        /// <summary>
        /// Handles configuration events with the common attribute set plus tz, which is kept as
        /// text.
        /// </summary>
        private bool ParseFWConfig(string[] fields, string line, WatchguardFWConfigXmlSchema current)
        {
            current.LogEvent = fields[0];

            // extract the key valued attribs as dictionaty
            var atribs = LoaderSupport.ExtractKeyValues(fields[1], " ", "=", '\0', '"',QuoteRemover);

            // check if there is at lest dateTime and origin attribute
            if (!atribs.ContainsKey("d") || !atribs.ContainsKey("orig"))
            {
                // A configuration line without d or orig is reported as unsupported and its record
                // stays almost empty.
                return Issues.AddUnsupportedLogLineIssue(OriginalLogLine);
            }


            // dateTime d="2014-04-07T04:39:38Z"
            string temp = atribs["d"].Replace('T', ' ');
            DateTime dateTime;
            // The timestamp is converted without any use of the tz attribute read below.
            if (TryDateTime(temp, out dateTime))
            {
                current.DateTime = dateTime;
            }
            else
            {
                return Issues.AddIssue("DateTime", temp, line);
            }


            // // origin orig="anothorigin" (sometimes separator between payload and origin is :
            temp = atribs["orig"];
            current.Origin = temp;




            // Message again starts after the orig value; attributes placed before orig are not
            // part of it.
            int bodyIndex = line.IndexOf("orig=\"" + temp, StringComparison.Ordinal) + (("orig=\"" + temp).Length);
            current.Message = line.Substring(bodyIndex).TrimStart(new[] { '"' });

            #region predefined atrubute;
            int num;
            // pri and wgt must be ints when present, as in the other routines.
            if (atribs.ContainsKey("pri"))
            {
                // pri="6"
                temp = atribs["pri"];
                if (int.TryParse(temp, out num))
                {
                    current.Pri = num;
                }
                else
                {
                    return Issues.AddIssue("priority", temp, line);
                }
            }

            if (atribs.ContainsKey("wgt"))
            {
                // wgt="6"
                temp = atribs["wgt"];
                if (int.TryParse(temp, out num))
                {
                    current.Wgt = num;
                }
                else
                {
                    return Issues.AddIssue("weight", temp, line);
                }

            }

            // log_type and repeat are text fields and never end the line.
            if (atribs.ContainsKey("log_type"))
            {
                // log_type
                current.LogType = atribs["log_type"];
            }

            if (atribs.ContainsKey("repeat"))
            {
                // repeat
                current.Repeat = atribs["repeat"];
            }


            // sn is copied as text before tz.
            if (atribs.ContainsKey("sn"))
            {
                // sn
                current.Sn = atribs["sn"];
            }

            // tz is stored only; the parsed DateTime is not adjusted by it.
            if (atribs.ContainsKey("tz"))
            {
                // tz
                current.Tz = atribs["tz"];
            }

            if (atribs.ContainsKey("cluster"))
            {
                // cluster
                current.Cluster = atribs["cluster"];
            }

            if (atribs.ContainsKey("protocol"))
            {
                // protocol
                current.Protocol = atribs["protocol"];
            }

            // rawID must fit a long; anything else ends the line with a 'RawID' issue.
            if (atribs.ContainsKey("rawID"))
            {
                // rawID
                temp = atribs["rawID"];

                long rawid;
                if (long.TryParse(temp, out rawid))
                {
                    current.RawId = rawid;
                }
                else
                {
                    return Issues.AddIssue("RawID", temp, line);
                }
            }

            if (atribs.ContainsKey("info"))
            {
                current.Information = atribs["info"];
            }
            #endregion

            // All optional conversions succeeded, so the configuration record is complete.
            return true;
        }
		/// <summary>
		/// Reads notification events: besides the common attributes it builds up to four IP
		/// endpoints (source, destination and their NAT forms) and reads IPS signature and alarm
		/// fields. Each endpoint needs a valid address; its port defaults to 0 when the port
		/// attribute is missing or empty, and a non-numeric port ends the line.
		/// </summary>
		private bool ParseNotify(string[] fields, string line, WatchguardNotifySchema current)
		{
			// The event name is kept as Notify for every line routed here.
			current.LogEvent = fields[0];
			
			// extract the key valued attribs as dictionaty
			var atribs = LoaderSupport.ExtractKeyValues (fields [1], " ", "=",'\0','"',QuoteRemover );
			
			// check if there is at lest dateTime and origin attribute
			if(!atribs.ContainsKey("d") || !atribs.ContainsKey("orig"))
			{
				// Without d and orig the line is reported as unsupported before any endpoint is
				// parsed.
				return Issues.AddUnsupportedLogLineIssue (OriginalLogLine);
			}
			
			
			// dateTime d="2014-04-07T04:39:38Z"
			string temp = atribs["d"].Replace('T',' ');
			DateTime dateTime;
			// The timestamp text has already had its 'T' replaced by a space.
			if (TryDateTime (temp, out dateTime))
			{
				current.DateTime = dateTime;
			}
			else
			{
                return Issues.AddIssue("DateTime", temp, line);
			}	
			
			// // origin orig="anothorigin" (sometimes separator between payload and origin is :
			temp = atribs["orig"];
			current.Origin = temp;
			
			
			
			
			// Message holds every attribute written after orig, so the endpoint and alarm text
			// appear there as well as in the typed fields.
			int bodyIndex = line.IndexOf("orig=\"" + temp, StringComparison.Ordinal) + (("orig=\"" + temp).Length);
			current.Message = line.Substring(bodyIndex).TrimStart(new[] { '"' });

            #region predefined atrubute;
            int num;

			// pri and wgt are the first conversions; a bad value in either stops the line before
			// any endpoint is read.
			if (atribs.ContainsKey ("pri"))
            {
                // pri="6"
                temp = atribs["pri"];
                if (int.TryParse(temp, out num))
                {
                    current.Pri = num;
                }
                else
                {
                    return Issues.AddIssue("priority", temp, line);
                }
            }

            if (atribs.ContainsKey("wgt"))
            {
                // wgt="6"
                temp = atribs["wgt"];
                if (int.TryParse(temp, out num))
                {
                    current.Wgt = num;
                }
                else
                {
                    return Issues.AddIssue("weight", temp, line);
                }

           }

            if (atribs.ContainsKey("log_type"))
            {
                // log_type
                current.LogType = atribs["log_type"];
            }

            if (atribs.ContainsKey("repeat"))
            {
                // repeat
                current.Repeat = atribs["repeat"];
            }

            if (atribs.ContainsKey("log_type"))
            {
                // log_type
                current.LogType = atribs["log_type"];
            }

            if (atribs.ContainsKey("repeat"))
            {
                // repeat
                current.Repeat = atribs["repeat"];
            }

            // disp and the two interface names are copied as text.
            if (atribs.ContainsKey("disp"))
            {
                // disp
                current.Disp = atribs["disp"];
            }

            // The interface keys are dst_Intf and src_Intf with a capital I, so they must be
            // written that way in the line to be found.
            if (atribs.ContainsKey("dst_Intf"))
            {
                // dst_Intf
                current.DstIntf = atribs["dst_Intf"];
            }

            if (atribs.ContainsKey("src_Intf"))
            {
                // src_Intf
                current.SrcIntf = atribs["src_Intf"];
            }

            // rc must be an int; rc="404" gives 404, and the issue label is 'Return Code' rather
            // than the key name.
            if (atribs.ContainsKey("rc"))
            {
                temp = atribs["rc"];
                if (int.TryParse(temp, out num))
                {
                    current.Rc = num;
                }
                else
                {
                    return Issues.AddIssue("Return Code", atribs["rc"], line);
                }
            }

            // policy is copied as text.
            if (atribs.ContainsKey("policy"))
            {
                // policy
                current.Policy = atribs["policy"];
            }

            if (atribs.ContainsKey("pr"))
            {
                // pr
                current.Pr = atribs["pr"];
            }

            // When both pr and pr_info are present, pr_info is assigned second and is the value
            // that remains in Pr.
            if (atribs.ContainsKey("pr_info"))
            {
                // pr
                current.Pr = atribs["pr_info"];
            }

            // dst_user and src_user each go to their own field.
            if (atribs.ContainsKey("dst_user"))
            {
                // dst_user
                current.Dst_user = atribs["dst_user"];
            }

            if (atribs.ContainsKey("src_user"))
            {
                // src_user
                current.Src_user = atribs["src_user"];
            }

            // dir is copied as text.
            if (atribs.ContainsKey("dir"))
            {
                // dir
                current.Dir = atribs["dir"];
            }

            if (atribs.ContainsKey("src_ip"))
            {
                temp = atribs["src_ip"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Source IP", temp, line);
                }
                // The default "0" is used when src_port is absent, so a source address alone still
                // yields an endpoint.
                string _port = "0";
                if (atribs.ContainsKey("src_port")){
                    _port = atribs["src_port"];
                }
                // Empty text would fail int.TryParse, so it is mapped to 0 instead of raising an
                // issue.
                if (_port == "")
                {
                    _port = "0";
                }

                // A number that parses but lies outside 0 to 65535, such as 70000, makes the
                // IPEndPoint constructor throw ArgumentOutOfRangeException, which is not caught in
                // this method.
                if (int.TryParse(_port, out num))
                {
                    current.SrcIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    // src_port must be present when this branch runs, because the default "0" and
                    // the empty case both parse; reading it from the dictionary here cannot fail
                    // on a missing key.
                    return Issues.AddIssue("Source Port", atribs["src_port"], line);
                }
            }

            // The destination endpoint uses the same rule with dst_ip and dst_port.
            if (atribs.ContainsKey("dst_ip"))
            {
                temp = atribs["dst_ip"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Destination IP", temp, line);
                }
                string _port = "0";
                if (atribs.ContainsKey("dst_port"))
                {
                    _port = atribs["dst_port"];
                }
                // An empty dst_port also falls back to port 0.
                if (_port == "")
                {
                    _port = "0";
                }

                if (int.TryParse(_port, out num))
                {
                    current.DstIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Destination Port", atribs["dst_port"], line);
                }
            }

            // NAT endpoints follow the same rule; a NAT port without its NAT address is ignored,
            // because the port is read only inside the address block.
            if (atribs.ContainsKey("dst_ip_nat"))
            {
                temp = atribs["dst_ip_nat"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Destination Nat IP", temp, line);
                }
                // dst_port_nat defaults to "0" like the other ports.
                string _port = "0";
                if (atribs.ContainsKey("dst_port_nat"))
                {
                    _port = atribs["dst_port_nat"];
                }
                if (_port == "")
                {
                    _port = "0";
                }

                if (int.TryParse(_port, out num))
                {
                    current.DstNatIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Destination Nat Port", atribs["dst_port_nat"], line);
                }
            }

            // The source NAT endpoint is the last of the four and uses src_ip_nat with
            // src_port_nat.
            if (atribs.ContainsKey("src_ip_nat"))
            {
                temp = atribs["src_ip_nat"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Source Nat IP", temp, line);
                }
                string _port = "0";
                if (atribs.ContainsKey("src_port_nat"))
                {
                    _port = atribs["src_port_nat"];
                }
                if (_port == "")
                {
                    _port = "0";
                }
                if (int.TryParse(_port, out num))
                {
                    current.SrcNatIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Source Nat Port", atribs["src_port_nat"], line);
                }
            }

            // ips_msg is copied as text.
            if (atribs.ContainsKey("ips_msg"))
            {
                // ips_msg
                current.Ips_msg = atribs["ips_msg"];
            }

            // signature_id must be an int; signature_cat and the alarm name and type are copied as
            // text.
            if (atribs.ContainsKey("signature_id"))
            {
                // signature_id
                temp = atribs["signature_id"];
                if (int.TryParse(temp, out num))
                {
                    current.Signature_id = num;
                }
                else
                {
                    return Issues.AddIssue("Signature id", atribs["signature_id"], line);
                }
            }

            // signature_cat is stored only when present.
            if (atribs.ContainsKey("signature_cat"))
            {
                // signature_cat
                current.Signature_cat = atribs["signature_cat"];
            }

            // alarm_id must be an int, so alarm_id="7" gives 7 and alarm_id="none" ends the line
            // with an 'Alarm id' issue.
            if (atribs.ContainsKey("alarm_id"))
            {
                // alarm_id
                temp = atribs["alarm_id"];
                if (int.TryParse(temp, out num))
                {
                    current.Alarm_id = num;
                }
                else
                {
                    return Issues.AddIssue("Alarm id", atribs["alarm_id"], line);
                }
            }

            // alarm_name and alarm_type are text.
            if (atribs.ContainsKey("alarm_name"))
            {
                // alarm_name
                current.Alarm_name = atribs["alarm_name"];
            }

            if (atribs.ContainsKey("alarm_type"))
            {
                // alarm_type
                current.Alarm_type = atribs["alarm_type"];
            }

            // from, hostname and icmp_type are copied as text without any format check.
            if (atribs.ContainsKey("from"))
            {
                // from
                current.From = atribs["from"];
            }

            if (atribs.ContainsKey("hostname"))
            {
                // hostname
                current.Hostname = atribs["hostname"];
            }

            if (atribs.ContainsKey("icmp_type"))
            {
                // icmp_type
                current.Icmp_type = atribs["icmp_type"];
            }

            // msg and msg_id both stay text, so a numeric msg_id is not converted.
            if (atribs.ContainsKey("msg"))
            {
                // msg
                current.Msg = atribs["msg"];
            }

            if (atribs.ContainsKey("msg_id"))
            {
                // msg_id
                current.Msg_id = atribs["msg_id"];
            }

            // proc_id has its own field here, unlike ParseSvrProcess, which folds it into App.
            if (atribs.ContainsKey("proc_id"))
            {
                // proc_id
                current.Proc_id = atribs["proc_id"];
            }

            if (atribs.ContainsKey("subj"))
            {
                // subj
                current.Subj = atribs["subj"];
            }


            if (atribs.ContainsKey("to"))
            {
                // to
                current.To = atribs["to"];
            }

            // time is kept as text, separate from the parsed DateTime taken from d.
            if (atribs.ContainsKey("time"))
            {
                // time
                current.Time = atribs["time"];
            }

            if (atribs.ContainsKey("sn"))
            {
                // sn
                current.Sn = atribs["sn"];
            }

            if (atribs.ContainsKey("cluster"))
            {
                // cluster
                current.Cluster = atribs["cluster"];
            }

            if (atribs.ContainsKey("protocol"))
            {
                // protocol
                current.Protocol = atribs["protocol"];
            }

            // rawID is converted to long last among the numeric fields.
            if (atribs.ContainsKey("rawID"))
            {
                // rawID
                temp = atribs["rawID"];

                long rawid;
                if (long.TryParse(temp, out rawid))
                {
                    current.RawId = rawid;
                }
                else
                {
                    return Issues.AddIssue("RawID", temp, line);
                }
            }

            if (atribs.ContainsKey("info"))
            {
                current.Information = atribs["info"];
            }
            #endregion

            // Every endpoint and numeric field that was present converted without error.
            return true;
		}

        /// <summary>
        /// Reads TCP proxy events: the common attributes, proxy rule and action, message type and
        /// the same four endpoints as ParseNotify, with the same port defaulting to 0.
        /// </summary>
        private bool ParseProxyTCP(string[] fields, string line, WatchguardProxyTCPReqSchema current)
        {
            current.LogEvent = fields[0];

            // extract the key valued attribs as dictionaty
            var atribs = LoaderSupport.ExtractKeyValues(fields[1], " ", "=", '\0', '"', QuoteRemover);

            // check if there is at lest dateTime and origin attribute
            if (!atribs.ContainsKey("d") || !atribs.ContainsKey("orig"))
            {
                // The d and orig requirement is the same as for the other proxy routines.
                return Issues.AddUnsupportedLogLineIssue(OriginalLogLine);
            }


            // dateTime d="2014-04-07T04:39:38Z"
            string temp = atribs["d"].Replace('T', ' ');
            DateTime dateTime;
            if (TryDateTime(temp, out dateTime))
            {
                current.DateTime = dateTime;
            }
            else
            {
                return Issues.AddIssue("DateTime", temp, line);
            }

            // // origin orig="anothorigin" (sometimes separator between payload and origin is :
            temp = atribs["orig"];
            current.Origin = temp;

            // The message body is found by the orig anchor, as in ParseBase.
            int bodyIndex = line.IndexOf("orig=\"" + temp, StringComparison.Ordinal) + (("orig=\"" + temp).Length);
            current.Message = line.Substring(bodyIndex).TrimStart(new[] { '"' });

            #region predefined atrubute;
            int num;

            // pri must be an int when present; for example pri="6" sets Pri to 6.
            if (atribs.ContainsKey("pri"))
            {
                // priority pri="6"
                temp = atribs["pri"];
                if (int.TryParse(temp, out num))
                {
                    current.Pri = num;
                }
                else
                {
                    return Issues.AddIssue("priority", temp, line);
                }
            }

            if (atribs.ContainsKey("wgt"))
            {

                // weight wgt="6"
                temp = atribs["wgt"];

                if (int.TryParse(temp, out num))
                {
                    current.Wgt = num;
                }
                else
                {
                    return Issues.AddIssue("weight", temp, line);
                }

            }

            if (atribs.ContainsKey("log_type"))
            {
                // log_type
                current.LogType = atribs["log_type"];
            }

            if (atribs.ContainsKey("repeat"))
            {
                // repeat
                current.Repeat = atribs["repeat"];
            }

            // disp, dst_Intf and src_Intf are copied as text.
            if (atribs.ContainsKey("disp"))
            {
                // disp
                current.Disp = atribs["disp"];
            }

            if (atribs.ContainsKey("dst_Intf"))
            {
                // dst_Intf
                current.DstIntf = atribs["dst_Intf"];
            }

            if (atribs.ContainsKey("src_Intf"))
            {
                // src_Intf
                current.SrcIntf = atribs["src_Intf"];
            }

            // rc is converted to int and reported as 'Return Code' on failure.
            if (atribs.ContainsKey("rc"))
            {
                // rc 
                temp = atribs["rc"];

                if (int.TryParse(temp, out num))
                {
                    current.Rc = num;
                }
                else
                {
                    return Issues.AddIssue("Return Code", atribs["rc"], line);
                }
            }

            if (atribs.ContainsKey("msg"))
            {
                // msg
                current.Msg = atribs["msg"];
            }

            // rule_name and proxy_act are text.
            if (atribs.ContainsKey("rule_name"))
            {
                // rule_name
                current.Rule_name = atribs["rule_name"];
            }

            if (atribs.ContainsKey("proxy_act"))
            {
                // proxy_act
                current.Proxy_act = atribs["proxy_act"];
            }

            if (atribs.ContainsKey("proc_id"))
            {
                // proc_id
                current.Proc_id = atribs["proc_id"];
            }

            // type and policy are copied without checks.
            if (atribs.ContainsKey("type"))
            {
                // type
                current.Type = atribs["type"];
            }

            if (atribs.ContainsKey("policy"))
            {
                // policy
                current.Policy = atribs["policy"];
            }


            // outgoing_msg is read only in this routine and in ParseProxyMatch.
            if (atribs.ContainsKey("outgoing_msg"))
            {
                // outgoing_msg
                current.Outgoing_msg = atribs["outgoing_msg"];
            }

            if (atribs.ContainsKey("pr"))
            {
                // pr
                current.Pr = atribs["pr"];
            }

            // pr_info replaces any pr value, as in ParseNotify.
            if (atribs.ContainsKey("pr_info"))
            {
                // pr
                current.Pr = atribs["pr_info"];
            }

            if (atribs.ContainsKey("dst_user"))
            {
                // dst_user
                current.Dst_user = atribs["dst_user"];
            }

            if (atribs.ContainsKey("src_user"))
            {
                // src_user
                current.Src_user = atribs["src_user"];
            }

            if (atribs.ContainsKey("dir"))
            {
                // dir
                current.Dir = atribs["dir"];
            }

            // The source endpoint requires a valid src_ip; the port falls back to 0.
            if (atribs.ContainsKey("src_ip"))
            {
                temp = atribs["src_ip"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Source IP", temp, line);
                }

                // temp is reused for the port text, so from here on it no longer holds the
                // address; the issue on failure reads the port straight from the dictionary.
                temp = "0";
                if (atribs.ContainsKey("src_port")){
                    temp = atribs["src_port"];
                }

                // Empty port text is treated the same as a missing port.
                if (temp == "")
                {
                    temp = "0";
                }

                if (int.TryParse(temp, out num))
                {
                    current.SrcIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    // src_port is present when this line runs, since the default and the empty
                    // case both parse.
                    return Issues.AddIssue("Source Port", atribs["src_port"], line);
                }
            }

            // The destination endpoint follows the same rule with dst_ip and dst_port.
            if (atribs.ContainsKey("dst_ip"))
            {
                temp = atribs["dst_ip"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Destination IP", temp, line);
                }

                temp = "0";
                if (atribs.ContainsKey("dst_port"))
                {
                    temp = atribs["dst_port"];
                }

                if (temp == "")
                {
                    temp = "0";
                }

                if (int.TryParse(temp, out num))
                {
                    current.DstIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Destination Port", atribs["dst_port"], line);
                }
            }

            // The NAT endpoints use labels 'Destination IP NAT' and 'Source IP NAT' here, but the
            // same address and port rule.
            if (atribs.ContainsKey("dst_ip_nat"))
            {
                temp = atribs["dst_ip_nat"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Destination IP NAT", temp, line);
                }

                // Without dst_port_nat the NAT destination port is 0.
                temp = "0";
                if (atribs.ContainsKey("dst_port_nat"))
                    temp = atribs["dst_port_nat"];

                if (temp == "")
                {
                    temp = "0";
                }

                if (int.TryParse(temp, out num))
                {
                    current.DstNatIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Destination Port NAT", atribs["dst_port_nat"], line);
                }
            }

            // The source NAT endpoint is parsed last among the four.
            if (atribs.ContainsKey("src_ip_nat"))
            {
                temp = atribs["src_ip_nat"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Source IP NAT", temp, line);
                }

                temp = "0";
                if (atribs.ContainsKey("src_port_nat"))
                    temp = atribs["src_port_nat"];

                if (temp == "")
                {
                    temp = "0";
                }

                if (int.TryParse(temp, out num))
                {
                    current.SrcNatIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Source Port NAT", atribs["src_port_nat"], line);
                }
            }

            // sn, cluster and protocol are copied as text after the endpoints.
            if (atribs.ContainsKey("sn"))
            {
                // sn
                current.Sn = atribs["sn"];
            }

            if (atribs.ContainsKey("cluster"))
            {
                // cluster
                current.Cluster = atribs["cluster"];
            }

            if (atribs.ContainsKey("protocol"))
            {
                // protocol
                current.Protocol = atribs["protocol"];
            }

            // rawID must fit a long or the line ends.
            if (atribs.ContainsKey("rawID"))
            {
                // rawID
                temp = atribs["rawID"];

                long rawid;
                if (long.TryParse(temp, out rawid))
                {
                    current.RawId = rawid;
                }
                else
                {
                    return Issues.AddIssue("RawID", temp, line);
                }
            }

            if (atribs.ContainsKey("info"))
            {
                current.Information = atribs["info"];
            }
            #endregion

            // The TCP proxy record is complete.
            return true;
        }

        /// <summary>
        /// Reads HTTP accounting events, which add rcvd_bytes and sent_bytes to the proxy
        /// attributes. Both counts are ints, so a transfer above 2147483647 bytes is reported as an
        /// issue and ends the line.
        /// </summary>
        private bool ParseProxyHTTP(string[] fields, string line, WatchguardProxyHTTPAcctSchema current)
        {
            current.LogEvent = fields[0];

            // extract the key valued attribs as dictionaty
            var atribs = LoaderSupport.ExtractKeyValues(fields[1], " ", "=", '\0', '"', QuoteRemover);

            // check if there is at lest dateTime and origin attribute
            if (!atribs.ContainsKey("d") || !atribs.ContainsKey("orig"))
            {
                // An accounting line without d or orig is reported as unsupported.
                return Issues.AddUnsupportedLogLineIssue(OriginalLogLine);
            }


            // dateTime d="2014-04-07T04:39:38Z"
            string temp = atribs["d"].Replace('T', ' ');
            DateTime dateTime;
            if (TryDateTime(temp, out dateTime))
            {
                current.DateTime = dateTime;
            }
            else
            {
                return Issues.AddIssue("DateTime", temp, line);
            }

            // // origin orig="anothorigin" (sometimes separator between payload and origin is :
            temp = atribs["orig"];
            current.Origin = temp;



            // The message body begins after the orig value and keeps the attributes that follow
            // it.
            int bodyIndex = line.IndexOf("orig=\"" + temp, StringComparison.Ordinal) + (("orig=\"" + temp).Length);
            current.Message = line.Substring(bodyIndex).TrimStart(new[] { '"' });

            #region predefined atrubute;
            int num;
            if (atribs.ContainsKey("pri"))
            {
                // pri="6"
                temp = atribs["pri"];
                if (int.TryParse(temp, out num))
                {
                    current.Pri = num;
                }
                else
                {
                    return Issues.AddIssue("priority", temp, line);
                }
            }

            if (atribs.ContainsKey("wgt"))
            {
                // wgt="6"
                temp = atribs["wgt"];
                if (int.TryParse(temp, out num))
                {
                    current.Wgt = num;
                }
                else
                {
                    return Issues.AddIssue("weight", temp, line);
                }

            }

            if (atribs.ContainsKey("log_type"))
            {
                // log_type
                current.LogType = atribs["log_type"];
            }

            if (atribs.ContainsKey("repeat"))
            {
                // repeat
                current.Repeat = atribs["repeat"];
            }

            // disp and the interface names are text.
            if (atribs.ContainsKey("disp"))
            {
                // disp
                current.Disp = atribs["disp"];
            }

            if (atribs.ContainsKey("dst_Intf"))
            {
                // dst_Intf
                current.DstIntf = atribs["dst_Intf"];
            }

            if (atribs.ContainsKey("src_Intf"))
            {
                // src_Intf
                current.SrcIntf = atribs["src_Intf"];
            }

            // rc is an int; a non-numeric value ends the line with a 'Return Code' issue.
            if (atribs.ContainsKey("rc"))
            {
                temp = atribs["rc"];
                // rc 
                if (int.TryParse(temp, out num))
                {
                    current.Rc = num;
                }
                else
                {
                    return Issues.AddIssue("Return Code", atribs["rc"], line);
                }
            }

            if (atribs.ContainsKey("msg"))
            {
                // msg
                current.Msg = atribs["msg"];
            }

            // rcvd_bytes="3000000000" exceeds the int range, fails TryParse and ends the line with
            // an 'rcvd_bytes' issue.
            if (atribs.ContainsKey("rcvd_bytes"))
            {
                temp = atribs["rcvd_bytes"];
                if (int.TryParse(temp, out num))
                {// rcvd_bytes
                    current.Rcvd_bytes = num;
                }
                else
                {
                    // The issue reports the rejected count as it appears in the line.
                    return Issues.AddIssue("rcvd_bytes", atribs["rcvd_bytes"], line);
                }
            }

            // sent_bytes follows the same int rule as rcvd_bytes.
            if (atribs.ContainsKey("sent_bytes"))
            {
                temp = atribs["sent_bytes"];
                // sent_bytes
                if (int.TryParse(atribs["sent_bytes"], out num))
                {
                    current.Sent_bytes = num;
                }
                else
                {
                    return Issues.AddIssue("sent_bytes", atribs["sent_bytes"], line);
                }
            }

            // rule_name and proxy_act are copied as text.
            if (atribs.ContainsKey("rule_name"))
            {
                // rule_name
                current.Rule_name = atribs["rule_name"];
            }

            if (atribs.ContainsKey("proxy_act"))
            {
                // proxy_act
                current.Proxy_act = atribs["proxy_act"];
            }

            if (atribs.ContainsKey("proc_id"))
            {
                // proc_id
                current.Proc_id = atribs["proc_id"];
            }

            if (atribs.ContainsKey("type"))
            {
                // type
                current.Type = atribs["type"];
            }

            if (atribs.ContainsKey("policy"))
            {
                // policy
                current.Policy = atribs["policy"];
            }

            if (atribs.ContainsKey("pr"))
            {
                // pr
                current.Pr = atribs["pr"];
            }

            // pr_info wins over pr when both are given.
            if (atribs.ContainsKey("pr_info"))
            {
                // pr
                current.Pr = atribs["pr_info"];
            }

            if (atribs.ContainsKey("dst_user"))
            {
                // dst_user
                current.Dst_user = atribs["dst_user"];
            }

            if (atribs.ContainsKey("src_user"))
            {
                // src_user
                current.Src_user = atribs["src_user"];
            }

            if (atribs.ContainsKey("dir"))
            {
                // dir
                current.Dir = atribs["dir"];
            }

            // The source endpoint needs a valid src_ip, with src_port defaulting to 0.
            if (atribs.ContainsKey("src_ip"))
            {
                temp = atribs["src_ip"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Source IP", temp, line);
                }

                // temp is reset to the default port text before src_port is looked up.
                temp = "0";
                if (atribs.ContainsKey("src_port"))
                    temp = atribs["src_port"];

                if (temp == "")
                {
                    temp = "0";
                }

                if (int.TryParse(temp, out num))
                {
                    current.SrcIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Source Port", atribs["src_port"], line);
                }
            }

            // The destination endpoint uses dst_ip and dst_port the same way.
            if (atribs.ContainsKey("dst_ip"))
            {
                temp = atribs["dst_ip"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Destination IP", temp, line);
                }

                temp = "0";
                if (atribs.ContainsKey("dst_port"))
                    temp = atribs["dst_port"];

                if (temp == "")
                {
                    temp = "0";
                }

                if (int.TryParse(temp, out num))
                {
                    current.DstIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Destination Port", atribs["dst_port"], line);
                }
            }

            // The NAT destination needs its own valid address; its port defaults to 0.
            if (atribs.ContainsKey("dst_ip_nat"))
            {
                temp = atribs["dst_ip_nat"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Destination Nat IP", temp, line);
                }

                temp = "0";
                if (atribs.ContainsKey("dst_port_nat"))
                    temp = atribs["dst_port_nat"];

                if (temp == "")
                {
                    temp = "0";
                }

                if (int.TryParse(temp, out num))
                {
                    current.DstNatIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Destination Nat Port", atribs["dst_port_nat"], line);
                }
            }

            // The NAT source follows the same rule with src_ip_nat and src_port_nat.
            if (atribs.ContainsKey("src_ip_nat"))
            {
                temp = atribs["src_ip_nat"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Source Nat IP", temp, line);
                }

                temp = "0";
                if (atribs.ContainsKey("src_port_nat"))
                    temp = atribs["src_port_nat"];

                if (temp == "")
                {
                    temp = "0";
                }

                if (int.TryParse(temp, out num))
                {
                    current.SrcNatIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Source Nat Port", atribs["src_port_nat"], line);
                }
            }

            if (atribs.ContainsKey("sn"))
            {
                // sn
                current.Sn = atribs["sn"];
            }

            if (atribs.ContainsKey("cluster"))
            {
                // cluster
                current.Cluster = atribs["cluster"];
            }

            if (atribs.ContainsKey("protocol"))
            {
                // protocol
                current.Protocol = atribs["protocol"];
            }

            // rawID must be a valid long.
            if (atribs.ContainsKey("rawID"))
            {
                // rawID
                temp = atribs["rawID"];

                long rawid;
                if (long.TryParse(temp, out rawid))
                {
                    current.RawId = rawid;
                }
                else
                {
                    return Issues.AddIssue("RawID", temp, line);
                }
            }

            if (atribs.ContainsKey("info"))
            {
                current.Information = atribs["info"];
            }
            #endregion

            // The accounting record is complete.
            return true;
        }

        /// <summary>
        /// Reads DNS proxy events, adding query_type and question to the proxy attributes. A bad
        /// NAT source port is handled differently from the other endpoints, as described below.
        /// </summary>
        private bool ParseProxyDNS(string[] fields, string line, WatchguardProxyDNSReqSchema current)
        {
            current.LogEvent = fields[0];

            // extract the key valued attribs as dictionaty
            var atribs = LoaderSupport.ExtractKeyValues(fields[1], " ", "=", '\0', '"', QuoteRemover);

            // check if there is at lest dateTime and origin attribute
            if (!atribs.ContainsKey("d") || !atribs.ContainsKey("orig"))
            {
                // A DNS line without d or orig is reported as unsupported.
                return Issues.AddUnsupportedLogLineIssue(OriginalLogLine);
            }


            // dateTime d="2014-04-07T04:39:38Z"
            string temp = atribs["d"].Replace('T', ' ');
            DateTime dateTime;
            if (TryDateTime(temp, out dateTime))
            {
                current.DateTime = dateTime;
            }
            else
            {
                return Issues.AddIssue("DateTime", temp, line);
            }

            // // origin orig="anothorigin" (sometimes separator between payload and origin is :
            temp = atribs["orig"];
            current.Origin = temp;



            // The orig anchor gives the message body, as in the other routines.
            int bodyIndex = line.IndexOf("orig=\"" + temp, StringComparison.Ordinal) + (("orig=\"" + temp).Length);
            current.Message = line.Substring(bodyIndex).TrimStart(new[] { '"' });

            #region predefined atrubute;
            int num;
            if (atribs.ContainsKey("pri"))
            {
                // pri="6"
                temp = atribs["pri"];
                if (int.TryParse(temp, out num))
                {
                    current.Pri = num;
                }
                else
                {
                    return Issues.AddIssue("priority", temp, line);
                }
            }

            // wgt must be an int when present.
            if (atribs.ContainsKey("wgt"))
            {
                temp = atribs["wgt"];
                if (int.TryParse(temp, out num))
                {
                    current.Wgt = num;
                }
                else
                {
                    return Issues.AddIssue("weight", temp, line);
                }
            }

            if (atribs.ContainsKey("log_type"))
            {
                // log_type
                current.LogType = atribs["log_type"];
            }

            if (atribs.ContainsKey("repeat"))
            {
                // repeat
                current.Repeat = atribs["repeat"];
            }

            if (atribs.ContainsKey("disp"))
            {
                // disp
                current.Disp = atribs["disp"];
            }

            if (atribs.ContainsKey("dst_Intf"))
            {
                // dst_Intf
                current.DstIntf = atribs["dst_Intf"];
            }

            if (atribs.ContainsKey("src_Intf"))
            {
                // src_Intf
                current.SrcIntf = atribs["src_Intf"];
            }

            if (atribs.ContainsKey("rc"))
            {
                // rc 
                temp = atribs["rc"];

                if (int.TryParse(temp, out num))
                {
                    current.Rc = num;
                }
                else
                {
                    return Issues.AddIssue("Return Code", atribs["rc"], line);
                }
            }

            if (atribs.ContainsKey("msg"))
            {
                // msg
                current.Msg = atribs["msg"];
            }

            // query_type is kept as text, so a numeric type code is not converted.
            if (atribs.ContainsKey("query_type"))
            {
                // query_type
                current.Query_type = atribs["query_type"];
            }

            // question is copied as given.
            if (atribs.ContainsKey("question"))
            {
                // question
                current.Question = atribs["question"];
            }


            if (atribs.ContainsKey("rule_name"))
            {
                // rule_name
                current.Rule_name = atribs["rule_name"];
            }

            if (atribs.ContainsKey("proxy_act"))
            {
                // proxy_act
                current.Proxy_act = atribs["proxy_act"];
            }

            if (atribs.ContainsKey("proc_id"))
            {
                // proc_id
                current.Proc_id = atribs["proc_id"];
            }

            if (atribs.ContainsKey("type"))
            {
                // type
                current.Type = atribs["type"];
            }

            if (atribs.ContainsKey("policy"))
            {
                // policy
                current.Policy = atribs["policy"];
            }

            if (atribs.ContainsKey("pr"))
            {
                // pr
                current.Pr = atribs["pr"];
            }

            // pr_info replaces any pr value already stored.
            if (atribs.ContainsKey("pr_info"))
            {
                // pr
                current.Pr = atribs["pr_info"];
            }

            if (atribs.ContainsKey("dst_user"))
            {
                // dst_user
                current.Dst_user = atribs["dst_user"];
            }

            if (atribs.ContainsKey("src_user"))
            {
                // src_user
                current.Src_user = atribs["src_user"];
            }

            if (atribs.ContainsKey("dir"))
            {
                // dir
                current.Dir = atribs["dir"];
            }

            // The source endpoint needs a valid src_ip; src_port defaults to 0.
            if (atribs.ContainsKey("src_ip"))
            {
                temp = atribs["src_ip"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Source IP", temp, line);
                }

                temp = "0";
                if (atribs.ContainsKey("src_port"))
                    temp = atribs["src_port"];

                if (temp == "")
                {
                    temp = "0";
                }
                if (int.TryParse(temp, out num))
                {
                    current.SrcIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Source Port", atribs["src_port"], line);
                }
            }

            // The destination endpoint uses dst_ip and dst_port the same way.
            if (atribs.ContainsKey("dst_ip"))
            {
                temp = atribs["dst_ip"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Destination IP", temp, line);
                }

                temp = "0";
                if (atribs.ContainsKey("dst_port"))
                    temp = atribs["dst_port"];

                if (temp == "")
                {
                    temp = "0";
                }

                if (int.TryParse(temp, out num))
                {
                    current.DstIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Destination Port", atribs["dst_port"], line);
                }
            }

            // An invalid dst_ip_nat ends the line with a 'Destination Nat IP' issue.
            if (atribs.ContainsKey("dst_ip_nat"))
            {
                temp = atribs["dst_ip_nat"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Destination Nat IP", temp, line);
                }

                temp = "0";
                if (atribs.ContainsKey("dst_port_nat"))
                    temp = atribs["dst_port_nat"];

                if (temp == "")
                {
                    temp = "0";
                }

                if (int.TryParse(temp, out num))
                {
                    current.DstNatIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Destination Nat Port", atribs["dst_port_nat"], line);
                }
            }

            // The address part of the source NAT endpoint still ends the line when invalid.
            if (atribs.ContainsKey("src_ip_nat"))
            {
                temp = atribs["src_ip_nat"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Invalid Source Nat IP", temp, line);
                }

                temp = "0";
                if (atribs.ContainsKey("src_port_nat"))
                    temp = atribs["src_port_nat"];
                
                if (temp == "")
                {
                    temp = "0";
                }

                // When src_port_nat parses, the endpoint is built as in the other blocks.
                if (int.TryParse(temp, out num))
                {
                    current.SrcNatIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    // A bad src_port_nat records an issue but does not end the line: TryParse has
                    // set num to 0, so SrcNatIPPort still gets the address with port 0 and parsing
                    // carries on.
                    Issues.AddIssue("Source Nat Port", atribs["src_port_nat"], line);
                    current.SrcNatIPPort = new IPEndPoint(ip, num);
                }
            }

            if (atribs.ContainsKey("sn"))
            {
                // sn
                current.Sn = atribs["sn"];
            }

            if (atribs.ContainsKey("cluster"))
            {
                // cluster
                current.Cluster = atribs["cluster"];
            }

            if (atribs.ContainsKey("protocol"))
            {
                // protocol
                current.Protocol = atribs["protocol"];
            }

            // rawID is read through its own variable here, but converted to long as elsewhere.
            if (atribs.ContainsKey("rawID"))
            {
                // rawID
                var temp2 = atribs["rawID"];

                long rawid;
                if (long.TryParse(temp2, out rawid))
                {
                    current.RawId = rawid;
                }
                else
                {
                    return Issues.AddIssue("RawID", temp2, line);
                }
            }

            if (atribs.ContainsKey("info"))
            {
                current.Information = atribs["info"];
            }
            #endregion

            // true is returned even when a source NAT port issue was recorded above.
            return true;
        }
	
		
		/// <summary>
		/// Reads FTP proxy events, adding the command and the int counters recv and sent to the
		/// proxy attributes.
		/// </summary>
		private bool ParseProxyFTP(string[] fields, string line, WatchguardProxyFTPReqSchema current)
		{
			current.LogEvent = fields[0];
			
			// extract the key valued attribs as dictionaty
			var atribs = LoaderSupport.ExtractKeyValues (fields [1], " ", "=",'\0','"',QuoteRemover );
			
			// check if there is at lest dateTime and origin attribute
			if(!atribs.ContainsKey("d") || !atribs.ContainsKey("orig"))
			{
				// An FTP line without d or orig is reported as unsupported.
				return Issues.AddUnsupportedLogLineIssue (OriginalLogLine);
			}
			
			
			// dateTime d="2014-04-07T04:39:38Z"
			string temp = atribs["d"].Replace('T',' ');
			DateTime dateTime;
			if (TryDateTime (temp, out dateTime))
			{
				current.DateTime = dateTime;
			}
			else
			{
				return Issues.AddIssue("DateTime", temp, line);
			}	

            // // origin orig="anothorigin" (sometimes separator between payload and origin is :
            
			temp = atribs["orig"];
			current.Origin = temp;


			

            // The message body again starts after the orig value.
            int bodyIndex = line.IndexOf("orig=\"" + temp, StringComparison.Ordinal) + (("orig=\"" + temp).Length);
            current.Message = line.Substring(bodyIndex).TrimStart(new[] { '"' });

            #region predefined atrubute;
            int num;
            if (atribs.ContainsKey("pri"))
            {
                // pri="6"
                temp = atribs["pri"];
                if (int.TryParse(temp, out num))
                {
                    current.Pri = num;
                }
                else
                {
                    return Issues.AddIssue("priority", temp, line);
                }
            }

            if (atribs.ContainsKey("wgt"))
            {
                // wgt="6"
                temp = atribs["wgt"];
                if (int.TryParse(temp, out num))
                {
                    current.Wgt = num;
                }
                else
                {
                    return Issues.AddIssue("weight", temp, line);
                }


            }

            if (atribs.ContainsKey("log_type"))
            {
                // log_type
                current.LogType = atribs["log_type"];
            }

            if (atribs.ContainsKey("repeat"))
            {
                // repeat
                current.Repeat = atribs["repeat"];
            }

            if (atribs.ContainsKey("disp"))
            {
                // disp
                current.Disp = atribs["disp"];
            }

            if (atribs.ContainsKey("dst_Intf"))
            {
                // dst_Intf
                current.DstIntf = atribs["dst_Intf"];
            }

            if (atribs.ContainsKey("src_Intf"))
            {
                // src_Intf
                current.SrcIntf = atribs["src_Intf"];
            }

            if (atribs.ContainsKey("rc"))
            {
                // rc 
                temp = atribs["rc"];

                if (int.TryParse(temp, out num))
                {
                    current.Rc = num;
                }
                else
                {
                    return Issues.AddIssue("Return Code", atribs["rc"], line);
                }
            }

            if (atribs.ContainsKey("msg"))
            {
                // msg
                current.Msg = atribs["msg"];
            }


            // command is copied as text.
            if (atribs.ContainsKey("command"))
            {
                // command
                current.Command = atribs["command"];
            }

            // recv and sent are ints; recv="1024" gives 1024, while an empty value fails TryParse
            // and is reported under the label 'Received'.
            if (atribs.ContainsKey("recv"))
            {
                // recv 
                temp = atribs["recv"];
                if (int.TryParse(temp, out num))
                {
                    current.Recv = num;
                }
                else
                {
                    return Issues.AddIssue("Received", atribs["recv"], line);
                }
            }

            // sent follows the same int rule as recv, with the label 'sent'.
            if (atribs.ContainsKey("sent"))
            {
                temp = atribs["sent"];
                // sent
                if (int.TryParse(temp, out num))
                {
                    current.Sent = num;
                }
                else
                {
                    return Issues.AddIssue("sent", atribs["sent"], line);
                }
            }

            if (atribs.ContainsKey("rule_name"))
            {
                // rule_name
                current.Rule_name = atribs["rule_name"];
            }

            if (atribs.ContainsKey("proxy_act"))
            {
                // proxy_act
                current.Proxy_act = atribs["proxy_act"];
            }

            if (atribs.ContainsKey("proc_id"))
            {
                // proc_id
                current.Proc_id = atribs["proc_id"];
            }

            if (atribs.ContainsKey("type"))
            {
                // type
                current.Type = atribs["type"];
            }

            if (atribs.ContainsKey("policy"))
            {
                // policy
                current.Policy = atribs["policy"];
            }

            if (atribs.ContainsKey("pr"))
            {
                // pr
                current.Pr = atribs["pr"];
            }

            // pr_info replaces any pr value.
            if (atribs.ContainsKey("pr_info"))
            {
                // pr
                current.Pr = atribs["pr_info"];
            }

            if (atribs.ContainsKey("dst_user"))
            {
                // dst_user
                current.Dst_user = atribs["dst_user"];
            }

            if (atribs.ContainsKey("src_user"))
            {
                // src_user
                current.Src_user = atribs["src_user"];
            }

            if (atribs.ContainsKey("dir"))
            {
                // dir
                current.Dir = atribs["dir"];
            }

            // The source endpoint needs a valid src_ip; a missing or empty src_port becomes 0.
            if (atribs.ContainsKey("src_ip"))
            {
                temp = atribs["src_ip"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Source IP", temp, line);
                }

                temp = "0";
                if (atribs.ContainsKey("src_port"))
                    temp = atribs["src_port"];

                if (temp == "")
                {
                    temp = "0";
                }

                if (int.TryParse(temp, out num))
                {
                    current.SrcIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Source Port", atribs["src_port"], line);
                }
            }

            // The destination endpoint follows the same rule.
            if (atribs.ContainsKey("dst_ip"))
            {
                temp = atribs["dst_ip"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Destination IP", temp, line);
                }

                temp = "0";
                if (atribs.ContainsKey("dst_port"))
                    temp = atribs["dst_port"];

                if (temp == "")
                {
                    temp = "0";
                }

                if (int.TryParse(temp, out num))
                {
                    current.DstIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Destination Port", atribs["dst_port"], line);
                }
            }

            // NAT destination endpoints need a valid dst_ip_nat.
            if (atribs.ContainsKey("dst_ip_nat"))
            {
                temp = atribs["dst_ip_nat"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Destination Nat IP", temp, line);
                }

                temp = "0";
                if (atribs.ContainsKey("dst_port_nat"))
                    temp = atribs["dst_port_nat"];

                if (temp == "")
                {
                    temp = "0";
                }

                if (int.TryParse(temp, out num))
                {
                    current.DstNatIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Destination Nat Port", atribs["dst_port_nat"], line);
                }
            }

            // A bad src_port_nat ends the line here, unlike in ParseProxyDNS.
            if (atribs.ContainsKey("src_ip_nat"))
            {
                temp = atribs["src_ip_nat"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Source Nat IP", temp, line);
                }

                temp = "0";
                if (atribs.ContainsKey("src_port_nat"))
                    temp = atribs["src_port_nat"];

                if (temp == "")
                {
                    temp = "0";
                }

                if (int.TryParse(temp, out num))
                {
                    current.SrcNatIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Source Nat Port", atribs["src_port_nat"], line);
                }
            }

            if (atribs.ContainsKey("sn"))
            {
                // sn
                current.Sn = atribs["sn"];
            }

            if (atribs.ContainsKey("cluster"))
            {
                // cluster
                current.Cluster = atribs["cluster"];
            }

            if (atribs.ContainsKey("protocol"))
            {
                // protocol
                current.Protocol = atribs["protocol"];
            }

            // rawID must be a valid long.
            if (atribs.ContainsKey("rawID"))
            {
                // rawID
                temp = atribs["rawID"];

                long rawid;
                if (long.TryParse(temp, out rawid))
                {
                    current.RawId = rawid;
                }
                else
                {
                    return Issues.AddIssue("RawID", temp, line);
                }
            }

            if (atribs.ContainsKey("info"))
            {
                current.Information = atribs["info"];
            }
            #endregion

            // The FTP record is complete.
            return true;
        }
		
		/// <summary>
		/// Reads SMTP proxy events; it takes both byte counts (rcvd_bytes, sent_bytes) and both
		/// counters (recv, sent), each into its own field, plus sender and recipients as plain
		/// text.
		/// </summary>
		private bool ParseProxySMTP(string[] fields, string line, WatchguardProxySMTPReqSchema current)
		{
			current.LogEvent = fields[0];
			
			// extract the key valued attribs as dictionaty
			var atribs = LoaderSupport.ExtractKeyValues (fields [1], " ", "=",'\0','"',QuoteRemover );
			
			// check if there is at lest dateTime and origin attribute
			if(!atribs.ContainsKey("d") || !atribs.ContainsKey("orig"))
			{
				// An SMTP line without d or orig is reported as unsupported.
				return Issues.AddUnsupportedLogLineIssue (OriginalLogLine);
			}
			
			
			// dateTime d="2014-04-07T04:39:38Z"
			string temp = atribs["d"].Replace('T',' ');
			DateTime dateTime;
			if (TryDateTime (temp, out dateTime))
			{
				current.DateTime = dateTime;
			}
			else
			{
				return Issues.AddIssue("DateTime", temp, line);
			}	
			
			// // origin orig="anothorigin" (sometimes separator between payload and origin is :
            
			temp = atribs["orig"];
			current.Origin = temp;

            

			
			
			// The body found by the orig anchor includes sender and recipients when they follow
			// orig.
			int bodyIndex = line.IndexOf("orig=\"" + temp, StringComparison.Ordinal) + (("orig=\"" + temp).Length);
			current.Message = line.Substring(bodyIndex).TrimStart(new[] {'"'});

            #region predefined atrubute;
            int num;
            if (atribs.ContainsKey("pri"))
            {
                // pri="6"
                temp = atribs["pri"];
                if (int.TryParse(temp, out num))
                {
                    current.Pri = num;
                }
                else
                {
                    return Issues.AddIssue("priority", temp, line);
                }
            }

            if (atribs.ContainsKey("wgt"))
            {
                // wgt="6"
                temp = atribs["wgt"];
                if (int.TryParse(temp, out num))
                {
                    current.Wgt = num;
                }
                else
                {
                    return Issues.AddIssue("weight", temp, line);
                }


            }

            if (atribs.ContainsKey("log_type"))
            {
                // log_type
                current.LogType = atribs["log_type"];
            }

            if (atribs.ContainsKey("repeat"))
            {
                // repeat
                current.Repeat = atribs["repeat"];
            }

            if (atribs.ContainsKey("disp"))
            {
                // disp
                current.Disp = atribs["disp"];
            }

            if (atribs.ContainsKey("dst_Intf"))
            {
                // dst_Intf
                current.DstIntf = atribs["dst_Intf"];
            }

            if (atribs.ContainsKey("src_Intf"))
            {
                // src_Intf
                current.SrcIntf = atribs["src_Intf"];
            }

            if (atribs.ContainsKey("rc"))
            {
                // rc 
                temp = atribs["rc"];

                if (int.TryParse(temp, out num))
                {
                    current.Rc = num;
                }
                else
                {
                    return Issues.AddIssue("Return Code", atribs["rc"], line);
                }
            }

            if (atribs.ContainsKey("msg"))
            {
                // msg
                current.Msg = atribs["msg"];
            }

            // rcvd_bytes and sent_bytes must be ints; a value above 2147483647 ends the line.
            if (atribs.ContainsKey("rcvd_bytes"))
            {
                temp = atribs["rcvd_bytes"];
                if (int.TryParse(temp, out num))
                {// rcvd_bytes
                    current.Rcvd_bytes = num;
                }
                else
                {
                    return Issues.AddIssue("rcvd_bytes", atribs["rcvd_bytes"], line);
                }
            }

            if (atribs.ContainsKey("sent_bytes"))
            {
                temp = atribs["sent_bytes"];
                // sent_bytes
                if (int.TryParse(temp, out num))
                {
                    current.Sent_bytes = num;
                }
                else
                {
                    return Issues.AddIssue("sent_bytes", atribs["sent_bytes"], line);
                }
            }

            // recipients is kept as one text value, without being split into separate addresses.
            if (atribs.ContainsKey("recipients"))
            {
                // recipients
                current.Recipients = atribs["recipients"];
            }

            if (atribs.ContainsKey("sender"))
            {
                // sender
                current.Sender = atribs["sender"];
            }

            // recv and sent are ints stored apart from the byte counts, so a line can carry both
            // kinds.
            if (atribs.ContainsKey("recv"))
            {
                // recv 
                temp = atribs["recv"];
                if (int.TryParse(temp, out num))
                {
                    current.Recv = num;
                }
                else
                {
                    return Issues.AddIssue("Received", atribs["recv"], line);
                }
            }

            // A sent value that is not a number is reported under the label 'Sent'.
            if (atribs.ContainsKey("sent"))
            {
                temp = atribs["sent"];
                // sent
                if (int.TryParse(temp, out num))
                {
                    current.Sent = num;
                }
                else
                {
                    return Issues.AddIssue("Sent", atribs["sent"], line);
                }
            }

            if (atribs.ContainsKey("rule_name"))
            {
                // rule_name
                current.Rule_name = atribs["rule_name"];
            }

            if (atribs.ContainsKey("proxy_act"))
            {
                // proxy_act
                current.Proxy_act = atribs["proxy_act"];
            }

            if (atribs.ContainsKey("proc_id"))
            {
                // proc_id
                current.Proc_id = atribs["proc_id"];
            }

            if (atribs.ContainsKey("type"))
            {
                // type
                current.Type = atribs["type"];
            }

            if (atribs.ContainsKey("policy"))
            {
                // policy
                current.Policy = atribs["policy"];
            }

            if (atribs.ContainsKey("pr"))
            {
                // pr
                current.Pr = atribs["pr"];
            }

            // pr_info replaces any pr value.
            if (atribs.ContainsKey("pr_info"))
            {
                // pr
                current.Pr = atribs["pr_info"];
            }

            if (atribs.ContainsKey("dst_user"))
            {
                // dst_user
                current.Dst_user = atribs["dst_user"];
            }

            if (atribs.ContainsKey("src_user"))
            {
                // src_user
                current.Src_user = atribs["src_user"];
            }

            if (atribs.ContainsKey("dir"))
            {
                // dir
                current.Dir = atribs["dir"];
            }

            // The source endpoint needs a valid src_ip; its port defaults to 0.
            if (atribs.ContainsKey("src_ip"))
            {
                temp = atribs["src_ip"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Source IP", temp, line);
                }

                temp = "0";
                if (atribs.ContainsKey("src_port"))
                    temp = atribs["src_port"];

                if (temp == "")
                {
                    temp = "0";
                }

                if (int.TryParse(temp, out num))
                {
                    current.SrcIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Source Port", atribs["src_port"], line);
                }
            }

            if (atribs.ContainsKey("dst_ip"))
            {
                temp = atribs["dst_ip"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Destination IP", temp, line);
                }

                temp = "0";
                if (atribs.ContainsKey("dst_port"))
                    temp = atribs["dst_port"];

                if (temp == "")
                {
                    temp = "0";
                }

                if (int.TryParse(temp, out num))
                {
                    current.DstIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Destination Port", atribs["dst_port"], line);
                }
            }

            // The NAT destination follows the same address and port rule.
            if (atribs.ContainsKey("dst_ip_nat"))
            {
                temp = atribs["dst_ip_nat"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Destination Nat IP", temp, line);
                }

                temp = "0";
                if (atribs.ContainsKey("dst_port_nat"))
                    temp = atribs["dst_port_nat"];

                if (temp == "")
                {
                    temp = "0";
                }

                if (int.TryParse(temp, out num))
                {
                    current.DstNatIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Destination Nat Port", atribs["dst_port_nat"], line);
                }
            }

            // An invalid src_ip_nat ends the line with an 'Invalid Source Nat IP' issue.
            if (atribs.ContainsKey("src_ip_nat"))
            {
                temp = atribs["src_ip_nat"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Invalid Source Nat IP", temp, line);
                }

                temp = "0";
                if (atribs.ContainsKey("src_port_nat"))
                    temp = atribs["src_port_nat"];

                if (temp == "")
                {
                    temp = "0";
                }

                // A valid src_port_nat builds the endpoint as usual.
                if (int.TryParse(temp, out num))
                {
                    current.SrcNatIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    // As in ParseProxyDNS, a bad src_port_nat records an issue but keeps parsing,
                    // and the endpoint gets port 0 from the failed TryParse.
                    Issues.AddIssue("Source Nat Port", atribs["src_port_nat"], line);
                    current.SrcNatIPPort = new IPEndPoint(ip, num);
                }
            }

            if (atribs.ContainsKey("sn"))
            {
                // sn
                current.Sn = atribs["sn"];
            }

            if (atribs.ContainsKey("cluster"))
            {
                // cluster
                current.Cluster = atribs["cluster"];
            }

            if (atribs.ContainsKey("protocol"))
            {
                // protocol
                current.Protocol = atribs["protocol"];
            }

            // rawID must be a valid long.
            if (atribs.ContainsKey("rawID"))
            {
                // rawID
                temp = atribs["rawID"];

                long rawid;
                if (long.TryParse(temp, out rawid))
                {
                    current.RawId = rawid;
                }
                else
                {
                    return Issues.AddIssue("RawID", temp, line);
                }
            }


            if (atribs.ContainsKey("info"))
            {
                current.Information = atribs["info"];
            }
            #endregion

            // true is returned even if a source NAT port issue was recorded above.
            return true;
        }
		
	
		/// <summary>
		/// Reads proxy match events, which may carry many different attributes, each optional.
		/// Besides the common set and the four endpoints it converts size to long, response,
		/// line_length, length and headers_size to int, and url and arg to web addresses; every
		/// other attribute is copied as text.
		/// </summary>
		private bool ParseProxyMatch(string[] fields, string line, WatchguardProxyMatchSchema current)
		{
			current.LogEvent = fields[0];
			
			// extract the key valued attribs as dictionaty
			var atribs = LoaderSupport.ExtractKeyValues (fields [1]," ", "=", '\0', '"',QuoteRemover);
			
			// check if there is at lest dateTime and origin attribute
			if(!atribs.ContainsKey("d") || !atribs.ContainsKey("orig"))
			{
				// A match line without d or orig is reported as unsupported.
				return Issues.AddUnsupportedLogLineIssue (OriginalLogLine);
			}
			string temp = atribs["d"].Replace('T',' ');
			
			// dateTime d="2014-04-07T04:39:38Z"
			DateTime dateTime;
			if (TryDateTime (temp, out dateTime))
			{
				current.DateTime = dateTime;
			}
			else
			{
				return Issues.AddIssue("DateTime", temp, line);
			}	
			
			// // origin orig="anothorigin" (sometimes separator between payload and origin is :
            
			temp = atribs["orig"];
			current.Origin = temp;

            
			
			
			// The body is found after the orig value, so the long attribute list that follows orig
			// is kept in Message.
			int bodyIndex = line.IndexOf("orig=\"" + temp, StringComparison.Ordinal) + (("orig=\"" + temp).Length);
			current.Message = line.Substring(bodyIndex).TrimStart(new[] {'"'});

            #region predefined atrubute;
            int num;
            // pri must be an int when present.
            if (atribs.ContainsKey("pri"))
            {
                temp = atribs["pri"];
                if (int.TryParse(temp, out num))
                {
                    current.Pri = num;
                }
                else
                {
                    return Issues.AddIssue("priority", temp, line);
                }
            }

            if (atribs.ContainsKey("wgt"))
            {
                temp = atribs["wgt"];
                if (int.TryParse(temp, out num))
                {
                    current.Wgt = num;
                }
                else
                {
                    return Issues.AddIssue("weight", temp, line);
                }


            }

            if (atribs.ContainsKey("log_type"))
            {
                // log_type
                current.LogType = atribs["log_type"];
            }

            if (atribs.ContainsKey("repeat"))
            {
                // repeat
                current.Repeat = atribs["repeat"];
            }

            if (atribs.ContainsKey("disp"))
            {
                // disp
                current.Disp = atribs["disp"];
            }

            if (atribs.ContainsKey("dst_Intf"))
            {
                // dst_Intf
                current.DstIntf = atribs["dst_Intf"];
            }

            if (atribs.ContainsKey("src_Intf"))
            {
                // src_Intf
                current.SrcIntf = atribs["src_Intf"];
            }

            // rc is converted to int with the label 'Return Code'.
            if (atribs.ContainsKey("rc"))
            {
                // rc 
                temp = atribs["rc"];

                if (int.TryParse(temp, out num))
                {
                    current.Rc = num;
                }
                else
                {
                    return Issues.AddIssue("Return Code", atribs["rc"], line);
                }
            }

            if (atribs.ContainsKey("msg"))
            {
                // msg
                current.Msg = atribs["msg"];
            }

            if (atribs.ContainsKey("rule_name"))
            {
                // rule_name
                current.Rule_name = atribs["rule_name"];
            }

            if (atribs.ContainsKey("proxy_act"))
            {
                // proxy_act
                current.Proxy_act = atribs["proxy_act"];
            }

            if (atribs.ContainsKey("proc_id"))
            {
                // proc_id
                current.Proc_id = atribs["proc_id"];
            }

            if (atribs.ContainsKey("type"))
            {
                // type
                current.Type = atribs["type"];
            }

            if (atribs.ContainsKey("policy"))
            {
                // policy
                current.Policy = atribs["policy"];
            }

            if (atribs.ContainsKey("pr"))
            {
                // pr
                current.Pr = atribs["pr"];
            }

            if (atribs.ContainsKey("pr_info"))
            {
                // pr
                current.Pr = atribs["pr_info"];
            }

            if (atribs.ContainsKey("dst_user"))
            {
                // dst_user
                current.Dst_user = atribs["dst_user"];
            }

            if (atribs.ContainsKey("src_user"))
            {
                // src_user
                current.Src_user = atribs["src_user"];
            }

            if (atribs.ContainsKey("dir"))
            {
                // dir
                current.Dir = atribs["dir"];
            }

            // The source endpoint needs a valid src_ip; a missing or empty src_port becomes 0.
            if (atribs.ContainsKey("src_ip"))
            {
                temp = atribs["src_ip"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Source IP", temp, line);
                }

                temp = "0";
                if (atribs.ContainsKey("src_port"))
                    temp = atribs["src_port"];

                if (temp == "")
                {
                    temp = "0";
                }

                if (int.TryParse(temp, out num))
                {
                    current.SrcIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Source Port", atribs["src_port"], line);
                }
            }

            if (atribs.ContainsKey("dst_ip"))
            {
                temp = atribs["dst_ip"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Destination IP", temp, line);
                }

                temp = "0";
                if (atribs.ContainsKey("dst_port"))
                    temp = atribs["dst_port"];

                if (temp == "")
                {
                    temp = "0";
                }

                if (int.TryParse(temp, out num))
                {
                    current.DstIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Destination Port", atribs["dst_port"], line);
                }
            }

            // The NAT destination needs a valid dst_ip_nat.
            if (atribs.ContainsKey("dst_ip_nat"))
            {
                temp = atribs["dst_ip_nat"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Destination Nat IP", temp, line);
                }

                temp = "0";
                if (atribs.ContainsKey("dst_port_nat"))
                    temp = atribs["dst_port_nat"];

                if (temp == "")
                {
                    temp = "0";
                }

                if (int.TryParse(temp, out num))
                {
                    current.DstNatIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Destination Nat Port", atribs["dst_port_nat"], line);
                }
            }

            if (atribs.ContainsKey("src_ip_nat"))
            {
                temp = atribs["src_ip_nat"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Source Nat IP", temp, line);
                }

                temp = "0";
                if (atribs.ContainsKey("src_port_nat"))
                    temp = atribs["src_port_nat"];

                if (temp == "")
                {
                    temp = "0";
                }

                if (int.TryParse(temp, out num))
                {
                    current.SrcNatIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Source Nat Port", atribs["src_port_nat"], line);
                }
            }

            // ips_msg, signature_cat, virus and value are copied as text.
            if (atribs.ContainsKey("ips_msg"))
            {
                // ips_msg
                current.Ips_msg = atribs["ips_msg"];
            }

            // signature_id must be an int, so signature_id="1133" gives 1133.
            if (atribs.ContainsKey("signature_id"))
            {
                // signature_id
                temp = atribs["signature_id"];
                if (int.TryParse(temp, out num))
                {// signature_id
                    current.Signature_id = num;
                }
                else
                {
                    return Issues.AddIssue("Signature id", atribs["signature_id"], line);
                }
            }

            if (atribs.ContainsKey("signature_cat"))
            {
                // signature_cat
                current.Signature_cat = atribs["signature_cat"];
            }

            // virus is stored only when present.
            if (atribs.ContainsKey("virus"))
            {
                // virus
                current.Virus = atribs["virus"];
            }

            if (atribs.ContainsKey("value"))
            {
                // value
                current.Value = atribs["value"];
            }

            // url goes through WebAddress.Parse directly, with no TryParse and no issue path of
            // its own, unlike the fallback used in ParseWebData.
            if (atribs.ContainsKey("url"))
            {
                current.Url = WebAddress.Parse(atribs["url"]);
            }

            if (atribs.ContainsKey("timeout"))
            {
                // timeout
                current.Timeout = atribs["timeout"];
            }

            // size is the one long counter in this routine, so sizes above the int range, such as
            // 5000000000, are accepted.
            if (atribs.ContainsKey("size"))
            {
                // size 
                temp = atribs["size"];
                long lnum;
                if (long.TryParse(temp, out lnum))
                {
                    current.Size = lnum;
                }
                else
                {
                    return Issues.AddIssue("Size", atribs["size"], line);
                }
            }

            if (atribs.ContainsKey("service"))
            {
                // service
                current.Service = atribs["service"];
            }

            if (atribs.ContainsKey("sender"))
            {
                // sender
                current.Sender = atribs["sender"];
            }

            if (atribs.ContainsKey("scheme"))
            {
                // scheme
                current.Scheme = atribs["scheme"];
            }

            // response must be an int, so response="200" gives 200.
            if (atribs.ContainsKey("response"))
            {
                // response
                temp = atribs["response"];
                if (int.TryParse(temp, out num))
                {
                    current.Response = num;
                }
                else
                {
                    return Issues.AddIssue("Response", atribs["response"], line);
                }
            }

            if (atribs.ContainsKey("recipients"))
            {
                // recipients
                current.Recipients = atribs["recipients"];
            }

            if (atribs.ContainsKey("question"))
            {
                // question
                current.Question = atribs["question"];
            }

            // The query fields are copied as text.
            if (atribs.ContainsKey("query_type"))
            {
                // query_type
                current.Query_type = atribs["query_type"];
            }

            if (atribs.ContainsKey("query_opcode"))
            {
                // query_opcode
                current.Query_opcode = atribs["query_opcode"];
            }

            if (atribs.ContainsKey("query_class"))
            {
                // query_class
                current.Query_class = atribs["query_class"];
            }

            if (atribs.ContainsKey("outgoing_msg"))
            {
                // outgoing_msg
                current.Outgoing_msg = atribs["outgoing_msg"];
            }

            if (atribs.ContainsKey("op"))
            {
                // op
                current.Op = atribs["op"];
            }

            if (atribs.ContainsKey("new_address"))
            {
                // new_address
                current.New_address = atribs["new_address"];
            }

            if (atribs.ContainsKey("mime_error"))
            {
                // mime_error
                current.Mime_error = atribs["mime_error"];
            }

            if (atribs.ContainsKey("method"))
            {
                // method
                current.Method = atribs["method"];
            }

            // line_length is an int; line is kept as text.
            if (atribs.ContainsKey("line_length"))
            {
                // line_length
                temp = atribs["line_length"];
                if (int.TryParse(temp, out num))
                {
                    current.Line_length = num;
                }
                else
                {
                    return Issues.AddIssue("line_length", atribs["line_length"], line);
                }
            }

            if (atribs.ContainsKey("line"))
            {
                // line
                current.Line = atribs["line"];
            }

            // length must be an int and is reported as 'Length' on failure.
            if (atribs.ContainsKey("length"))
            {
                // length
                temp = atribs["length"];
                if (int.TryParse(temp, out num))
                {
                    current.Length = num;
                }
                else
                {
                    return Issues.AddIssue("Length", atribs["length"], line);
                }
            }

            if (atribs.ContainsKey("keyword"))
            {
                // keyword
                current.Keyword = atribs["keyword"];
            }

            if (atribs.ContainsKey("hostname"))
            {
                // hostname
                current.Hostname = atribs["hostname"];
            }

            // headers_size is an int; header is text.
            if (atribs.ContainsKey("headers_size"))
            {
                // headers_size
                temp = atribs["headers_size"];
                if (int.TryParse(temp, out num))
                {
                    current.Headers_size = num;
                }
                else
                {
                    return Issues.AddIssue("headers size", atribs["headers_size"], line);
                }
            }

            if (atribs.ContainsKey("header"))
            {
                // header
                current.Header = atribs["header"];
            }

            // filename and file_name are separate keys stored in separate fields.
            if (atribs.ContainsKey("filename"))
            {
                // filename
                current.Filename = atribs["filename"];
            }

            // file_name is copied only when that exact key is present.
            if (atribs.ContainsKey("file_name"))
            {
                // file_name
                current.File_name = atribs["file_name"];
            }

            if (atribs.ContainsKey("event"))
            {
                // event
                current.Event = atribs["event"];
            }

            if (atribs.ContainsKey("error"))
            {
                // error
                current.Error = atribs["error"];
            }

            if (atribs.ContainsKey("encoding"))
            {
                // encoding
                current.Encoding = atribs["encoding"];
            }

            if (atribs.ContainsKey("dstname"))
            {
                // dstname
                current.Dstname = atribs["dstname"];
            }

            if (atribs.ContainsKey("domain"))
            {
                // domain
                current.Domain = atribs["domain"];
            }

            if (atribs.ContainsKey("details"))
            {
                // details
                current.Details = atribs["details"];
            }

            if (atribs.ContainsKey("content_type"))
            {
                // content_type
                current.Content_type = atribs["content_type"];
            }

            if (atribs.ContainsKey("content_transfer_encoding"))
            {
                // content_transfer_encoding
                current.Content_transfer_encoding = atribs["content_transfer_encoding"];
            }

            if (atribs.ContainsKey("command"))
            {
                // command
                current.Command = atribs["command"];
            }

            if (atribs.ContainsKey("cats"))
            {
                // cats
                current.Cats = atribs["cats"];
            }

            if (atribs.ContainsKey("authtype"))
            {
                // authtype
                current.Authtype = atribs["authtype"];
            }

            // arg is parsed as a web address in the same way as url.
            if (atribs.ContainsKey("arg"))
            {
                // arg
                current.Arg = WebAddress.Parse(atribs["arg"]);
            }

            if (atribs.ContainsKey("address"))
            {
                // address
                current.Address = atribs["address"];
            }

           
            if (atribs.ContainsKey("sn"))
            {
                // sn
                current.Sn = atribs["sn"];
            }

            if (atribs.ContainsKey("cluster"))
            {
                // cluster
                current.Cluster = atribs["cluster"];
            }

            if (atribs.ContainsKey("protocol"))
            {
                // protocol
                current.Protocol = atribs["protocol"];
            }

            // rawID must be a valid long.
            if (atribs.ContainsKey("rawID"))
            {
                // rawID
                temp = atribs["rawID"];

                long rawid;
                if (long.TryParse(temp, out rawid))
                {
                    current.RawId = rawid;
                }
                else
                {
                    return Issues.AddIssue("RawID", temp, line);
                }
            }

            if (atribs.ContainsKey("info"))
            {
                current.Information = atribs["info"];
            }

            #endregion

            // The match record is complete once every present conversion succeeded.
            return true;
		}


        /// <summary>
        /// Reads XTM firewall and proxy connection events. Only d is required: Origin falls back to
        /// src_ip when orig is a dash or empty, Information starts as the event name and gains
        /// info, Message comes from msg instead of the line body, and pr_info is both stored and
        /// scanned for TCP sequence details. Endpoints go into SourceIPPort and DestinationIPPort
        /// rather than the SrcIPPort names used elsewhere.
        /// </summary>
        private bool ParseTrafficData(string[] fields, string line, WatchguardXtmFirewall current)
        {
            // The event name goes into Information rather than LogEvent; an info attribute is
            // appended to it further down.
            current.Information = fields[0];

            // extract the key valued attribs as dictionaty
            var atribs = LoaderSupport.ExtractKeyValues(fields[1], " ", "=", '\0', '"', QuoteRemover);

            // check if there is at lest dateTime and origin attribute
            if (!atribs.ContainsKey("d"))
            {
                // orig is optional for these events, so only a missing d makes the line
                // unsupported.
                return Issues.AddUnsupportedLogLineIssue(OriginalLogLine);
            }



            // dateTime d="2014-04-07T04:39:38Z"
            string temp = atribs["d"].Replace('T', ' ');
            DateTime dateTime;
            // The date text has had its 'T' replaced by a space.
            if (TryDateTime(temp, out dateTime))
            {
                current.DateTime = dateTime;
            }
            else
            {
                return Issues.AddIssue("DateTime", temp, line);
            }

            // // origin orig="anothorigin" (sometimes separator between payload and origin is :

            if (atribs.ContainsKey("orig"))
            {
                // orig is copied only when present.
                temp = atribs["orig"];
                current.Origin = temp;
                
            }

            if (current.Origin == "-" || current.Origin == "")
            {
                if (atribs.ContainsKey("src_ip"))
                {
                    current.Origin = atribs["src_ip"];
                }
            }

            int num;

            // pri must be an int when present.
            if (atribs.ContainsKey("pri"))
            {
                // priority  pri="6"
                temp = atribs["pri"];
                if (int.TryParse(temp, out num))
                {
                    current.Pri = num;
                }
                else
                {
                    return Issues.AddIssue("priority", temp, line);
                }
            }

            if (atribs.ContainsKey("wgt"))
            {
                // weight wgt="6"
                temp = atribs["wgt"];
                if (int.TryParse(temp, out num))
                {
                    current.Wgt = num;
                }
                else
                {
                    return Issues.AddIssue("weight", temp, line);
                }
            }

            if (atribs.ContainsKey("sn"))
            {
                // sn
                current.Sn = atribs["sn"];
            }

            if (atribs.ContainsKey("cluster"))
            {
                // cluster
                current.Cluster = atribs["cluster"];
            }

            if (atribs.ContainsKey("protocol"))
            {
                // protocol
                current.Protocol = atribs["protocol"];
            }

            if (atribs.ContainsKey("info"))
            {
                // With event FWDeny and info="blocked", Information becomes "FWDeny - blocked".
                current.Information = current.Information + " - " +atribs["info"];
            }

            // app_name, app_cat_name and app_beh_name are text; their numeric ids are read near
            // the end.
            if (atribs.ContainsKey("app_name"))
            {
                // app_name
                current.App_name = atribs["app_name"];
            }

            // app_cat_name is stored in Cat_name without the ampersand handling done in
            // ParseWebData.
            if (atribs.ContainsKey("app_cat_name"))
            {
                // app_cat_name
                current.Cat_name = atribs["app_cat_name"];
            }


            if (atribs.ContainsKey("app_beh_name"))
            {
                // app_beh_name
                current.App_beh_name = atribs["app_beh_name"];
            }

            // Message is taken from msg here and nothing else in this routine sets it, so events
            // without msg keep the default Message.
            if (atribs.ContainsKey("msg"))
            {
                // msg
                current.Message = atribs["msg"];
            }

            if (atribs.ContainsKey("policy"))
            {
                // policy
                current.Policy = atribs["policy"];
            }

            if (atribs.ContainsKey("log_type"))
            {
                // log_type
                current.LogType = atribs["log_type"];
            }

            if (atribs.ContainsKey("repeat"))
            {
                // repeat
                current.Repeat = atribs["repeat"];
            }


            if (atribs.ContainsKey("dst_user"))
            {
                // dst_user
                current.Dst_user = atribs["dst_user"];
            }

            // src_user fills User, while dst_user keeps its own field.
            if (atribs.ContainsKey("src_user"))
            {
                // user src_user
                current.User = atribs["src_user"];
            }

            if (atribs.ContainsKey("type"))
            {
                // type
                current.Type = atribs["type"];
            }

            if (atribs.ContainsKey("tcp_flags"))
            {
                // tcp_flags
                current.TcpFlags = atribs["tcp_flags"];
            }

            if (atribs.ContainsKey("disp"))
            {
                // disp
                current.Disp = atribs["disp"];
            }

            if (atribs.ContainsKey("dst_Intf"))
            {
                // dst_Intf
                current.DstIntf = atribs["dst_Intf"];
            }

            if (atribs.ContainsKey("src_Intf"))
            {
                // src_Intf
                current.SrcIntf = atribs["src_Intf"];
            }
            // pr is stored here and replaced later if pr_info is present.
            if (atribs.ContainsKey("pr"))
            {
                // pr
                current.Pr = atribs["pr"];
            }

            if (atribs.ContainsKey("dir"))
            {
                // dir
                current.Dir = atribs["dir"];
            }

            // msg_id is stored in MessageID as text.
            if (atribs.ContainsKey("msg_id"))
            {
                // msg_id
                current.MessageID = atribs["msg_id"];
            }


            if (atribs.ContainsKey("new_msg"))
            {
                // new_msg
                current.New_msg = atribs["new_msg"];
            }
             

            if (atribs.ContainsKey("proc_id"))
            {
                // proc_id
                current.Proc_id = atribs["proc_id"];
            }

            if (atribs.ContainsKey("icmp_type_code"))
            {
                // icmp_type_code
                current.IcmpTypeCode = atribs["icmp_type_code"];
            }

            if (atribs.ContainsKey("exp"))
            {
                // exp
                current.Exp = atribs["exp"];
            }

            if (atribs.ContainsKey("why"))
            {
                // why
                current.Why = atribs["why"];
            }

            // url is parsed with WebAddress.Parse as given, without the scheme and host assembly
            // done in ParseWebData.
            if (atribs.ContainsKey("url"))
            {
                // url
                current.Site = WebAddress.Parse(atribs["url"]);
            }


            // lnum is shared by the pr_info scan and the pckt_len conversion; each use assigns it
            // before reading.
            long lnum=0;
            // pr_info is kept in Pr, replacing any pr value, and then scanned left to right for
            // 'offset ', ' S ', ' A ' and ' win ', each search starting where the last one
            // stopped. For 'offset 5 S 1000 A 2000 win 512' the offset is 5, then S gives 1000, A
            // gives 2000 and win gives 512.
            if (atribs.ContainsKey("pr_info"))
            {
                temp = atribs["pr_info"];
                current.Pr = temp;

                // offset check
                int index = temp.IndexOf("offset ",StringComparison.Ordinal);
                // A missing 'offset ' leaves temp whole, so the later searches still run over the
                // full text.
                if (index > -1)
                {
                    // index + 7 skips the seven characters of 'offset '; for the example, temp
                    // becomes '5 S 1000 A 2000 win 512'.
                    temp = temp.Substring(index + 7);
                    string val = temp.Substring(0, temp.IndexOf(' '));
                    // temp is cut at the space itself, not after it, so it keeps the leading space
                    // the ' S ' search needs; here it becomes ' S 1000 A 2000 win 512'.
                    temp = temp.Substring(temp.IndexOf(' '));

                    // An unparsable number is stored as 0 instead of raising an issue, unlike the
                    // attribute conversions elsewhere.
                    if (!long.TryParse(val, out lnum)) lnum = 0;
                    current.Offset = lnum;
                }

                // S check
                index = temp.IndexOf(" S ",StringComparison.Ordinal);
                // Since temp now begins after the offset value, an ' S ' that appeared before the
                // offset is not matched.
                if (index > -1)
                {
                    // index + 3 skips ' S '; in the example temp becomes '1000 A 2000 win 512' and
                    // the value read is 1000.
                    temp = temp.Substring(index + 3);
                    string val = temp.Substring(0, temp.IndexOf(' '));
                    temp = temp.Substring(temp.IndexOf(' '));

                    if (!long.TryParse(val, out lnum)) lnum = 0;
                    current.Synchronize = lnum;
                }

                // A check
                index = temp.IndexOf(" A ",StringComparison.Ordinal);
                // The A search works on what is left after S, so the example gives 2000 and leaves
                // ' win 512'.
                if (index > -1)
                {
                    temp = temp.Substring(index + 3);
                    string val = temp.Substring(0, temp.IndexOf(' '));
                    temp = temp.Substring(temp.IndexOf(' '));

                    if (!long.TryParse(val, out lnum)) lnum = 0;
                    current.Acknowledge = lnum;
                }

                // win check
                index = temp.IndexOf(" win ", StringComparison.Ordinal);
                // ' win ' needs its leading space, which the earlier cuts at the space preserve.
                if (index > -1)
                {
                    temp = temp.Substring(index + 5);
                    string val;
                    // win is often the last item, so when no space follows, the whole remainder is
                    // the value: ' win 512' gives '512'.
                    if (temp.IndexOf(' ') > -1)
                    {
                        val = temp.Substring(0, temp.IndexOf(' '));
                    }
                    else
                    {
                        val = temp;
                    }

                    // As with the other pr_info numbers, a bad win value becomes 0 without an
                    // issue.
                    if (!long.TryParse(val, out lnum)) lnum = 0;
                    current.Win = lnum;
                }
                
            }


            // pckt_len is a long and, unlike the pr_info numbers, a bad value ends the line.
            if (atribs.ContainsKey("pckt_len"))
            {
                // pckt_len
                temp = atribs["pckt_len"];
                if (long.TryParse(temp, out lnum))
                {// pckt_len
                    current.Pckt_Len = lnum;
                }
                else
                {
                    return Issues.AddIssue("Packet Length", atribs["pckt_len"], line);
                }
            }

            // rc must be an int, reported as 'Return Code' on failure.
            if (atribs.ContainsKey("rc"))
            {
                // rc 
                temp = atribs["rc"];
                if (int.TryParse(temp, out num))
                {
                    current.Rc = num;
                }
                else
                {
                    return Issues.AddIssue("Return Code", atribs["rc"], line);
                }
            }

            // ttl must be an int, so ttl="64" gives 64.
            if (atribs.ContainsKey("ttl"))
            {
                // ttl
                temp = atribs["ttl"];
                if (int.TryParse(temp, out num))
                {
                    current.Ttl = num;
                }
                else
                {
                    return Issues.AddIssue("time to live", atribs["ttl"], line);
                }
            }

            // ip_hdr_len must be an int, so ip_hdr_len="20" gives 20.
            if (atribs.ContainsKey("ip_hdr_len"))
            {
                // ip_hdr_len
                temp = atribs["ip_hdr_len"];
                if (int.TryParse(temp, out num))
                {
                    current.Ip_hdr_len = num;
                }
                else
                {
                    return Issues.AddIssue("IP header length", atribs["ip_hdr_len"], line);
                }
            }

            // level must be an int or the line ends with a 'level' issue.
            if (atribs.ContainsKey("level"))
            {
                temp = atribs["level"];
                if (int.TryParse(temp, out num))
                {
                    current.Level = num;
                }
                else
                {
                    return Issues.AddIssue("level", atribs["level"], line);
                }
            }

            // The source endpoint goes into SourceIPPort with the usual rule: a valid address is
            // required and a missing or empty port becomes 0.
            if (atribs.ContainsKey("src_ip"))
            {
                temp = atribs["src_ip"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Source IP", temp, line);
                }

                temp = "0";
                if (atribs.ContainsKey("src_port"))
                    temp = atribs["src_port"];

                if (temp == "")
                {
                    temp = "0";
                }

                if (int.TryParse(temp, out num))
                {
                    current.SourceIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Source Port", atribs["src_port"], line);
                }
            }

            // The destination endpoint goes into DestinationIPPort with the same rule.
            if (atribs.ContainsKey("dst_ip"))
            {
                temp = atribs["dst_ip"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Destination IP", temp, line);
                }

                temp = "0";
                if (atribs.ContainsKey("dst_port"))
                    temp = atribs["dst_port"];

                if (temp == "")
                {
                    temp = "0";
                }

                if (int.TryParse(temp, out num))
                {
                    current.DestinationIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Destination Port", atribs["dst_port"], line);
                }
            }

            // NAT endpoints use DstNatIPPort and SrcNatIPPort as in the proxy routines.
            if (atribs.ContainsKey("dst_ip_nat"))
            {
                temp = atribs["dst_ip_nat"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Destination IP NAT", temp, line);
                }

                temp = "0";
                if (atribs.ContainsKey("dst_port_nat"))
                    temp = atribs["dst_port_nat"];

                if (temp == "")
                {
                    temp = "0";
                }

                if (int.TryParse(temp, out num))
                {
                    current.DstNatIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Destination Port NAT", atribs["dst_port_nat"], line);
                }
            }

            if (atribs.ContainsKey("src_ip_nat"))
            {
                temp = atribs["src_ip_nat"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Source IP NAT", temp, line);
                }

                temp = "0";
                if (atribs.ContainsKey("src_port_nat"))
                    temp = atribs["src_port_nat"];

                if (temp == "")
                {
                    temp = "0";
                }

                if (int.TryParse(temp, out num))
                {
                    current.SrcNatIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Source Port NAT", atribs["src_port_nat"], line);
                }
            }

            // rawID must be a valid long.
            if (atribs.ContainsKey("rawID"))
            {
                // rawID
                temp = atribs["rawID"];
                long rawid;
                if (long.TryParse(temp, out rawid))
                {
                    current.RawId = rawid;
                }
                else
                {
                    return Issues.AddIssue("RawID", temp, line);
                }
            }

            // The application ids are longs; a non-numeric value such as 'n/a' ends the line with
            // an issue.
            if (atribs.ContainsKey("app_beh_id"))
            {
                temp = atribs["app_beh_id"];
                long idnum;
                if (long.TryParse(temp, out idnum))
                {
                    current.App_beh_id = idnum;
                }
                else
                {
                    return Issues.AddIssue("app_beh_id", temp, line);
                }
            }

            // app_id is stored in AppId.
            if (atribs.ContainsKey("app_id"))
            {
                temp = atribs["app_id"];
                long id;
                if (long.TryParse(temp, out id))
                {
                    current.AppId = id;
                }
                else
                {
                    return Issues.AddIssue("app_id", temp, line);
                }
            }

            // app_cat_id is the last numeric field converted here.
            if (atribs.ContainsKey("app_cat_id"))
            {
                temp = atribs["app_cat_id"];
                long id;
                if (long.TryParse(temp, out id))
                {
                    current.App_cat_id = id;
                }
                else
                {
                    return Issues.AddIssue("app_cat_id", temp, line);
                }
            }


            // rule_name and proxy_act are copied as text after all conversions.
            if (atribs.ContainsKey("rule_name"))
            {
                // rule_name
                current.Rule_name = atribs["rule_name"];
            }

            if (atribs.ContainsKey("proxy_act"))
            {
                // proxy_act
                current.Proxy_act = atribs["proxy_act"];
            }

            // true is returned only after every present conversion above has succeeded.
            return true;
        }
		
		
		/// <summary>
		/// Reads XTM HTTP and HTTPS request events. Besides attributes shared with
		/// ParseTrafficData, it computes byte totals, splits category names and assembles a full
		/// site address from protocol, dstname or the destination address, and arg. Most values
		/// must parse or the line ends, but elapsed_time and reputation fall back to 0 without an
		/// issue.
		/// </summary>
		private bool ParseWebData(string[] fields, string line, WatchguardXtmWeb current)
		{
			// The event name starts Information, and an info attribute is appended to it further
			// down.
			current.Information = fields[0];

			// extract the key valued attribs as dictionaty
			var atribs = LoaderSupport.ExtractKeyValues (fields [1], " ", "=",'\0', '"',QuoteRemover);
			
			// check if there is at lest dateTime and origin attribute
			if(!atribs.ContainsKey("d"))
			{
				// Only a missing d makes a request line unsupported; orig is optional.
				return Issues.AddUnsupportedLogLineIssue (OriginalLogLine);
			}


			
			// dateTime d="2014-04-07T04:39:38Z"
			string temp = atribs["d"].Replace('T',' ');
			DateTime dateTime;
			// The date text has had its 'T' replaced by a space.
			if (TryDateTime (temp, out dateTime))
			{
				current.DateTime = dateTime;
			}
			else
			{
				return Issues.AddIssue("DateTime", temp, line);
			}	

			// // origin orig="anothorigin" (sometimes separator between payload and origin is :

			if(atribs.ContainsKey("orig"))
			{
				temp = atribs["orig"];
				current.Origin = temp;

			}
			
			// A dash or empty Origin is replaced by the src_ip text, as in ParseTrafficData.
			if(current.Origin == "-" || current.Origin == "" )
			{
				if (atribs.ContainsKey("src_ip"))
				{
					current.Origin = atribs["src_ip"];
				}
			}

			int num;

			// pri must be an int when present.
			if (atribs.ContainsKey("pri")) 
            {
                // priority  pri="6"
                temp = atribs["pri"];
                if (int.TryParse(temp, out num))
                {
                    current.Pri = num;
                }
                else
                {
                    return Issues.AddIssue("priority", temp, line);
                }
            }

            if (atribs.ContainsKey("wgt"))
            {
                // weight wgt="6"
                temp = atribs["wgt"];
                if (int.TryParse(temp, out num))
                {
                    current.Wgt = num;
                }
                else
                {
                    return Issues.AddIssue("weight", temp, line);
                }
            }

            if (atribs.ContainsKey("log_type"))
            {
                // log_type
                current.LogType = atribs["log_type"];
            }

            if (atribs.ContainsKey("repeat"))
            {
                // repeat
                current.Repeat = atribs["repeat"];
            }

            if (atribs.ContainsKey("disp"))
            {
                // disp
                current.Disp = atribs["disp"];
            }

            if (atribs.ContainsKey("dst_Intf"))
            {
                // dst_Intf
                current.DstIntf = atribs["dst_Intf"];
            }

            if (atribs.ContainsKey("src_Intf"))
            {
                // src_Intf
                current.SrcIntf = atribs["src_Intf"];
                
            }

            // rc must be an int, reported as 'Return Code' on failure.
            if (atribs.ContainsKey("rc"))
            {
                // rc 
                temp = atribs["rc"];
                if (int.TryParse(temp, out num))
                {
                    current.Rc = num;
                }
                else
                {
                    return Issues.AddIssue("Return Code", atribs["rc"], line);
                }
            }

	        // Both totals start at 0 so that Size is defined even when no count appears;
	        // rcvd_bytes is preferred and recv is read only when rcvd_bytes is missing.
	        current.BytesReceived = 0;

            // RecvBytes 
            if (atribs.ContainsKey("rcvd_bytes"))
            {
                // A received count above 2147483647 fails int.TryParse and ends the line.
                temp = atribs["rcvd_bytes"];
                if (int.TryParse(temp, out num))
                {// rcvd_bytes
                    current.BytesReceived = num;
                }
                else
                {
                    return Issues.AddIssue("rcvd_bytes", atribs["rcvd_bytes"], line);
                }
            }
            else if (atribs.ContainsKey("recv"))
            {// recv
                // recv is the fallback source for the received total.
                temp = atribs["recv"];
                if (int.TryParse(temp, out num))
                {
                    current.BytesReceived = num;
                }
                else
                {
                    return Issues.AddIssue("Received", atribs["recv"], line);
                }
            }

            // sent_bytes is preferred over sent in the same way. Size is then the sum, so
            // sent_bytes="500" with rcvd_bytes="1500" gives Size 2000.
            current.BytesSent = 0;
            // SentBytes 
            if (atribs.ContainsKey("sent_bytes"))
            {
                temp = atribs["sent_bytes"];
                if (int.TryParse(temp, out num))
                {// sent_bytes
                    current.BytesSent = num;
                }
                else
                {
                    return Issues.AddIssue("sent_bytes", atribs["sent_bytes"], line);
                }
            }
            else if (atribs.ContainsKey("sent"))
            {// sent
                temp = atribs["sent"];
                if (int.TryParse(temp, out num))
                {
                    current.BytesSent = num;
                }
                else
                {
                    return Issues.AddIssue("Sent", atribs["sent"], line);
                }
            }

            // consolidated size
            current.Size = current.BytesSent + current.BytesReceived;
            
			
			// type is copied after the totals are fixed, so it has no effect on Size.
			if (atribs.ContainsKey("type"))
            {
                // type
                current.Type = atribs["type"];
            }

            // sni and cn are copied as text.
            if (atribs.ContainsKey("sni"))
            {
                // sni
                current.Sni = atribs["sni"];
            }

            if (atribs.ContainsKey("cn"))
            {
                // cn
                current.Cn = atribs["cn"];
            }

            // Message comes from msg in this routine, not from the line body.
            if (atribs.ContainsKey("msg"))
            {
                // msg
                current.Message = atribs["msg"];
            }

            // action is copied as text.
            if (atribs.ContainsKey("action"))
            {
                // action
                current.Action = atribs["action"];
            }

            if (atribs.ContainsKey("op"))
            {
                // op
                current.HttpMethod = atribs["op"];
            }

            if (atribs.ContainsKey("rule_name"))
            {
                // rule_name
                current.Rule_name = atribs["rule_name"];
            }


            // proxy_act is stored in ProxyAction here, not in Proxy_act as in the proxy routines.
            if (atribs.ContainsKey("proxy_act"))
            {
                // proxy_act
                current.ProxyAction = atribs["proxy_act"];
            }


            if (atribs.ContainsKey("policy"))
            {
                // policy
                current.Policy = atribs["policy"];
            }


            if (atribs.ContainsKey("dst_user"))
            {
                // dst_user
                current.DstUser = atribs["dst_user"];
            }

            // src_user fills User, while dst_user goes to DstUser.
            if (atribs.ContainsKey("src_user"))
            {
                // user src_user
                current.User = atribs["src_user"];
            }

            // The certificate fields are copied as text.
            if (atribs.ContainsKey("cert_issuer"))
            {
                // cert_issuer
                current.CertIssuer = atribs["cert_issuer"];
            }

            if (atribs.ContainsKey("cert_subject"))
            {
                // cert_subject
                current.CertSubject = atribs["cert_subject"];
            }

            if (atribs.ContainsKey("sn"))
            {
                // sn
                current.Sn = atribs["sn"];
            }

            if (atribs.ContainsKey("protocol"))
            {
                // protocol
                current.Protocol = atribs["protocol"];
            }

            if (atribs.ContainsKey("cluster"))
            {
                // cluster
                current.Cluster = atribs["cluster"];
            }

            // With event ProxyHTTPSReq and info="x", Information becomes "ProxyHTTPSReq - x".
            if (atribs.ContainsKey("info"))
            {
                current.Information = current.Information + " - " + atribs["info"] ;
            }

            if (atribs.ContainsKey("app_name"))
            {
                // app_name
                current.App_name = atribs["app_name"];
            }

            if (atribs.ContainsKey("pr"))
            {
                // pr
                current.Pr = atribs["pr"];
            }

            // pr_info replaces any pr value.
            if (atribs.ContainsKey("pr_info"))
            {
                // pr
                current.Pr = atribs["pr_info"];
            }

            if (atribs.ContainsKey("dir"))
            {
                // dir
                current.Dir = atribs["dir"];
            }

            if (atribs.ContainsKey("proc_id"))
            {
                // proc_id
                current.Proc_id = atribs["proc_id"];
            }

            // Entity-escaped ampersands become " and " before the categories are split on ';'.
            // Example: "News &amp; Media;Games" gives "News and Media" and "Games".
            if (atribs.ContainsKey("app_cat_name"))
            {
                // app_cat_name
                temp = atribs["app_cat_name"];

                // fix '&' wich has been replaced with '&amp;'
                if (temp.Contains(" &amp; "))
                {
                    // Only the spaced form ' &amp; ' is replaced; an ampersand entity without
                    // surrounding spaces stays as is in the parts.
                    temp = temp.Replace(" &amp; ", " and ");
                }

                // Split keeps empty entries, so a trailing ';' adds an empty category.
                current.Category = temp.Split(';');
            }
		
			// The source endpoint needs a valid src_ip; a missing or empty src_port becomes 0.
			if(atribs.ContainsKey("src_ip"))
            {
                temp = atribs["src_ip"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Source IP", temp, line);
                }

                // now port
                string _port = "0";
                if (atribs.ContainsKey("src_port"))
                    _port = atribs["src_port"];

                // Empty port text is treated like a missing port.
                if (_port == "")
                {
                    _port = "0";
                }

                if (int.TryParse(_port, out num))
                {
                    current.SourceIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Source Port", atribs["src_port"], line);
                }
            }

            if (atribs.ContainsKey("dst_ip"))
            {
                temp = atribs["dst_ip"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Destination IP", temp, line);
                }

                string _port = "0";
                if (atribs.ContainsKey("dst_port"))
                    _port = atribs["dst_port"];

                if (_port == "")
                {
                    _port = "0";
                }

                if (int.TryParse(_port, out num))
                {
                    current.DestinationIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Destination Port", atribs["dst_port"], line);
                }
            }

            // in http proxy arg is string https is number
            // try to find full address

            string protocolprefix = "http://";
            if (atribs.ContainsKey("protocol") && current.Protocol.IndexOf("https", StringComparison.OrdinalIgnoreCase) > -1)
            {
                protocolprefix = "https://";
            }

            // first hostname
            if (atribs.ContainsKey("dstname"))
            {
                // dstname is preferred; without it the host is DestinationIPPort.Address, which is
                // set only when the dst_ip block above has run.
                protocolprefix += atribs["dstname"];
            }
            else
            {
                // use just IP
                protocolprefix += current.DestinationIPPort.Address.ToString();
            }

            // add argument
            if (atribs.ContainsKey("arg"))
            {
                protocolprefix += (atribs["arg"] == "" ? "/" :  atribs["arg"]);
            }

            // TryParse is tried first so that a rejected address does not end the line.
            WebAddress webaddr;
            if (!WebAddress.TryParse(protocolprefix, out webaddr))
            {// add invalid prefix to indicate uri parser fail
                // A rejected address is kept with an 'invalid:' prefix rather than dropped, so the
                // record still carries the assembled text.
                webaddr = WebAddress.Parse("invalid:" + protocolprefix);
            }

            // Site is set before the NAT endpoints are read, so a later failure there still leaves
            // Site filled.
            current.Site = webaddr;

		
			// NAT endpoints are read after the site is built and play no part in the host chosen
			// above.
			if(atribs.ContainsKey("dst_ip_nat"))
            {
                temp = atribs["dst_ip_nat"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Destination Nat IP", temp, line);
                }

                // now port
                string _port = "0";
                if (atribs.ContainsKey("dst_port_nat"))
                    _port = atribs["dst_port_nat"];

                if (_port == "")
                {
                    _port = "0";
                }

                if (int.TryParse(_port, out num))
                {
                    current.DstNatIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Destination Nat Port", atribs["dst_port_nat"], line);
                }
            }

            // The source NAT endpoint follows the same address and port rule.
            if (atribs.ContainsKey("src_ip_nat"))
            {
                temp = atribs["src_ip_nat"];
                IPAddress ip;
                if (!IPAddress.TryParse(temp, out ip))
                {
                    return Issues.AddIssue("Source Nat IP", temp, line);
                }

                // now port
                string _port = "0";
                if (atribs.ContainsKey("src_port_nat"))
                    _port = atribs["src_port_nat"];

                if (_port == "")
                {
                    _port = "0";
                }

                if (int.TryParse(_port, out num))
                {
                    current.SrcNatIPPort = new IPEndPoint(ip, num);
                }
                else
                {
                    return Issues.AddIssue("Source Nat Port", atribs["src_port_nat"], line);
                }
            }

            // rawID must be a valid long.
            if (atribs.ContainsKey("rawID"))
            {

                // rawID
                temp = atribs["rawID"];
                long rawid;
                if (long.TryParse(temp, out rawid))
                {
                    current.RawId = rawid;
                }
                else
                {
                    return Issues.AddIssue("RawID", temp, line);
                }
            }

            // app_id and app_cat_id must be longs or the line ends.
            if (atribs.ContainsKey("app_id"))
            {
                // app_id
                temp = atribs["app_id"];
                long id;
                if (long.TryParse(temp, out id))
                {
                    current.AppId = id;
                }
                else
                {
                    return Issues.AddIssue("app_id", temp, line);
                }
            }

            if (atribs.ContainsKey("app_cat_id"))
            {
                // app_cat_id
                temp = atribs["app_cat_id"];
                long id;
                if (long.TryParse(temp, out id))
                {
                    current.App_cat_id = id;
                }
                else
                {
                    return Issues.AddIssue("app_cat_id", temp, line);
                }
            }

		    // elapsed_time may carry trailing words; only its leading number is used.
		    if (atribs.ContainsKey("elapsed_time"))
			{
				temp = atribs["elapsed_time"];
				//0.021 secondsClient first lookup at local DNSs
				if (temp.IndexOf(' ') > -1)
				{
					// Only the text before the first space is converted: '0.021 seconds' becomes
					// '0.021', which gives a TimeSpan of 21 milliseconds.
					temp = temp.Substring(0, temp.IndexOf(' '));
				}
				
				double ela;
				// An unparsable duration becomes 0 seconds instead of an issue.
				if(!double.TryParse(temp, out ela))
				{
					ela = 0;
				}
				
				// parse the seconds to timespan
				current.Elapsed_time = TimeSpan.FromSeconds(ela);
			}

            // reputation is stored as a long level.
            if (atribs.ContainsKey("reputation"))
            {
                // reputation = 0
                temp = atribs["reputation"];
                long val = 0;
                // The TryParse result is not checked; on failure TryParse sets val to 0, so
                // reputation="high" gives ReputationLevel 0 without an issue.
                long.TryParse(temp, out val);

                current.ReputationLevel = val;
            }

            // true is returned once every strict conversion has passed; the lenient fields never
            // end the line.
            return true;

		}

		#endregion
	}
}
