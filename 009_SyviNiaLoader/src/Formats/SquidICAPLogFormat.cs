/*
 * Parses Squid access lines whose eleventh field carries ICAP request and response headers into
 * SquidICAPFormatSchema. Parse strips any prefix, splits the line into eleven fields, and fills
 * the fixed fields from the first ten. It then rewrites the header text so each key follows the
 * literal four-character text \r\n, loads key/value pairs into fieldIndexes, and reads them back
 * through GetField. Detect accepts at once a first line, or the line after one marker line, that
 * contains " Req:[" and that literal text. Otherwise it tries Parse on that line.
 */
using System;
using System.Net;
using System.IO;
using System.Collections.Generic;

using SyviNia.Library;
using SyviNia.Loader;
using SyviNia.Loader.Formats;
using SyviNia.Loader.Formats.Schemas;

//http://www.squid-cache.org/Doc/config/logformat/
namespace SyviNia.Loader.Formats
{
	[FormatInfo("Squid Proxy", "Squid ICAP Logs", "-")]
	[FormatSchema(typeof(Schemas.SquidICAPFormatSchema))]
	[Serializable]
	public class SquidICAPLogFormat : TextFormat
    {
        protected SquidICAPFormatSchema current;
        /// <summary>
        /// Holds only the current line's header pairs. Parse needs this dictionary and current,
        /// both of which Open creates.
        /// </summary>
        protected Dictionary<string, string> fieldIndexes;

        public SquidICAPLogFormat()
        {
        }

        public override object Current
        {
            get { return current; }
        }

        /// <summary>
        /// A missing key gives "", so callers cannot tell an absent header from an empty one
        /// without ContainsKey.
        /// </summary>
        protected string GetField(string name)
        {
            if (!fieldIndexes.ContainsKey(name))
            {
                return "";
            }
            return fieldIndexes[name].Trim();
        }

        public override bool Open()
        {
            fieldIndexes = new Dictionary<string, string>();
            current = new SquidICAPFormatSchema();
			return base.Open();
        }

        public override void Close()
        {
            base.Close();
            current = null;
            fieldIndexes = null;
        }

        public override bool Detect()
        {
            try
            {
                using (StreamReader sr = new StreamReader(GetStream()))
                {
                    current = new SquidICAPFormatSchema();
                    string line = sr.ReadLine();
                    // The verbatim string is the four characters backslash, r, backslash, n, not a
                    // line break.
                    if (line.Contains(" Req:[") && line.Contains(@"\r\n"))
                    {// ICAP squid issue
                        return true;
                    }
                    // Only one marker or blank line is skipped before the decision.
                    if (line == "" || line == " " || line.Contains("TRANSLOG_FILE_START") || line.StartsWith("FATAL:", StringComparison.Ordinal) || line.Contains("]: logfile turned over"))
                    {
                        line = sr.ReadLine();
                    }
                    if (line.Contains(" Req:[") && line.Contains(@"\r\n"))
                    {// ICAP squid issue
                        return true;
                    }
                    return Parse(line);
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
            // Marker lines and "finish" are rejected without recording an issue.
            if (line == "" || line == " " || line.Contains("TRANSLOG_FILE_START") || line.StartsWith("FATAL:", StringComparison.Ordinal) || line.Contains("]: logfile turned over"))
            {
                return false;
            }
            if (line == "finish")
            {
                return false;
            }
            //remove the header info
            int bpos = line.IndexOf("]: ", StringComparison.Ordinal);
            if (bpos > -1)
            {
                line = line.Substring(bpos + 3);
            }
            else
            {
                // Without a "]: " prefix, the text after " squid" is taken and its first token
                // dropped. So "host squid[42] 1700000000.123 ..." continues from "1700000000.123".
                bpos = line.IndexOf(" squid", StringComparison.Ordinal);
                if (bpos > -1)
                {
                    line = line.Substring(bpos + 6);
                    line = line.Substring(line.IndexOf(' ') + 1);
                }
            }

            line = line.Trim();
            string[] logFields = LoaderSupport.ExtractQualified(line, " ", '"');
            logFields = LoaderSupport.RemoveBlanks(logFields);
            // Spaces inside the header text split it into extra fields, so every field past index
            // 10 is appended back onto field 10 with a single space.
            while (logFields.Length > 11)
            {// Message with quotes is parsed seperately
                logFields[10] += " " + logFields[11];
                logFields = LoaderSupport.RemoveAField(logFields, 11);
            }
            if (logFields.Length != 11)
            {
                return Issues.AddFieldCountIssue(11, logFields.Length, line);
            }
            // Field layout: 0 Unix time, 1 elapsed ms, 2 client IP or name, 3 code/status, 4 size,
            // 5 method, 6 URL, 7 user, 8 peer, 9 type, 10 headers.
            DateTime now;
            if (!LoaderSupport.TryParseUnixTime(logFields[0], out now))
            {
                return Issues.AddIssue("DateTime", logFields[0], line);
            }
            current.DateTime = now;            
            current.Elapsed = LoaderSupport.ConvertMilliToTimeSpan(logFields[1]);
            current.RemoteHostName = "";
            IPAddress remoteHostIP;
            if (logFields[2] == "")
            {
                current.RemoteHostIP = IPAddress.Any;
            }
            else if (IPAddress.TryParse(logFields[2], out remoteHostIP))
            {
                current.RemoteHostIP = remoteHostIP;
            }
            else
            {
                current.RemoteHostIP = IPAddress.Any;
                current.RemoteHostName = logFields[2];
            }
            long size;
            if (!long.TryParse(logFields[4], out size))
            {
                return Issues.AddIssue("Size", logFields[4], line);
            }
            current.Size = size;
            current.Method = logFields[5];
            current.Site = WebAddress.Parse(logFields[6]);
            //--------Status-------
            int pos = logFields[3].IndexOf('/');
            current.Code = logFields[3].Substring(0, pos);
            string strStatus = logFields[3].Substring(pos + 1, logFields[3].Length - pos - 1);
            if (strStatus == "" || strStatus == "-")
            {
                current.Status = 0;
            }
            else if (int.TryParse(strStatus, out pos))
            {
                current.Status = pos;
            }
            else
            {
                return Issues.AddIssue("Status", strStatus, line);
            }
            strStatus = "";
            if (logFields[7] != "-")
            {
                strStatus = logFields[7];
            }
            current.User = strStatus;
            //--------Peer------
            current.PeerHost = "";
            pos = logFields[8].IndexOf('/');
            if (pos == -1)
            {
                current.PeerStatus = logFields[8];
            }
            else
            {
                current.PeerStatus = logFields[8].Substring(0, pos);
                current.PeerHost = logFields[8].Substring(pos + 1, logFields[8].Length - pos - 1);
            }

            current.Type = logFields[9];
            // Drops the first five characters of the header field before the key rewrites below.
            strStatus = logFields[10].Substring(5);
            // These replacements put a literal \r\n before remote-time, icap-time and Host, so
            // each becomes its own key. For example, "x-] remote-time:" becomes
            // "x-\r\nremote-time:".
            if (strStatus.Contains("] remote-time:"))
            {
                strStatus = strStatus.Replace("-] remote-time:", @"-\r\nremote-time:");
                strStatus = strStatus.Replace(@"\r\n] remote-time:", @"\r\nremote-time:");
            }
            if (strStatus.Contains(" icap-time:"))
            {
                strStatus = strStatus.Replace(" icap-time:", @"\r\nicap-time:");
            }
            if (strStatus.Contains(@" r\nHost:"))
            {
                strStatus = strStatus.Replace(@" r\nHost:", @"\r\nHost:");
            }
            // The dictionary is cleared and then filled in place, so only this line's keys are in
            // it.
            fieldIndexes.Clear();
            LoaderSupport.ExtractKeyValues(fieldIndexes, strStatus, @"\r\n", ":", '"', '"', false, false);

            // The dictionary uses its default ordinal, case-sensitive comparer, so the keys must
            // match the log's spelling exactly.
            current.Accept = GetField("Accept");
            current.Referrer = WebAddress.Parse(GetField("Referer"));
            current.Accept_Language = GetField("Accept-Language");
            current.UserAgent = GetField("User-Agent");
            current.Accept_Encoding = GetField("Accept-Encoding");
            current.If_None_Match = GetField("If-None-Match");
            current.Host = GetField("Host");
            current.Proxy_Connection = GetField("Proxy-Connection");
            current.Pragma = GetField("Pragma");
            current.Server = GetField("Server");
            current.Mime_Version = GetField("Mime-Version");
            current.Type2 = GetField("Content-Type");
            current.X_Squid_Error = GetField("X-Squid-Error");
            current.Vary = GetField("Vary");
            current.Content_Language = GetField("Content-Language");
            current.Icap_Connection = GetField("Connection");
            current.Icap_ISTag = GetField("ISTag");
            current.Accept_Encoding = GetField("Accept-Encoding");
            current.Accept_Ranges = GetField("Accept-Ranges");
            current.Cache_Control = GetField("Cache-Control");
            current.Content_Encoding = GetField("Content-Encoding");
            current.Etag = GetField("ETag");
            current.Cookie = GetField("Cookie");

            // If-Modified-Since wins whenever the key exists, even with an empty value.
            // Last-Modified is used only when the key is absent.
            strStatus = GetField("If-Modified-Since");
            if (!fieldIndexes.ContainsKey("If-Modified-Since"))
            {
                strStatus = GetField("Last-Modified");
            }
            now = DateTime.MinValue;
            if (strStatus != "")
            {
                // Keeps the text between the first five characters, such as "Tue, ", and " GMT".
                // The remaining day, month, year and time go to TryDateTime. With no header, the
                // value stays DateTime.MinValue.
                strStatus = strStatus.Substring(5, strStatus.IndexOf(" GMT", StringComparison.Ordinal)-5);
                if (!LoaderSupport.TryDateTime(strStatus, out now))
                {
                    return Issues.AddIssue("Modified DateTime", strStatus, line);
                }
            }   
            current.Modified_Date = now;
            // The key "] Resp" comes from how the header text splits. A value like "[HTTP/1.1 200
            // OK", after the leading '[' is trimmed, gives version "HTTP/1.1", status 200 and
            // message "OK".
            strStatus = GetField("] Resp");
            strStatus = strStatus.TrimStart(new char[] { '[' });
            if (fieldIndexes.ContainsKey("] Resp"))
            {
                string[] respFields = strStatus.Split(new char[] { ' ' }, 3);
                current.HttpVersion = respFields[0];
                current.StatusCode = int.Parse(respFields[1]);
                current.Resp_message = respFields[2];
            }
            strStatus = GetField("Date");
            now = DateTime.MinValue;
            if (strStatus != "")
            {
                strStatus = strStatus.Substring(5, strStatus.IndexOf(" GMT", StringComparison.Ordinal)-5);
                if (!LoaderSupport.TryDateTime(strStatus, out now))
                {
                    return Issues.AddIssue("Date", strStatus, line);
                }
            } 
            current.AnotherDate = now;

            // A missing or non-numeric Content-Length is stored as 0.
            strStatus = GetField("Content-Length");
            if (!long.TryParse(strStatus, out size))
            {
                size = 0;
            }
            current.ContentLength = size;
            // The brackets are trimmed and a leading "Server:" plus the following character is
            // removed, so "Server: c-icap" becomes "c-icap".
            strStatus = GetField(@"\r] icap-Resp");
            strStatus = strStatus.Trim(new char[] { '[', ']' });
            if (strStatus.StartsWith("Server:", StringComparison.Ordinal))
            {
                strStatus = strStatus.Substring(8).Trim();
            }
            current.Icap_Resp_Server = strStatus;
            strStatus = GetField("remote-time");
            strStatus = strStatus.Trim(new char[] { '[', ']' });
            // A value such as "[12 ms]" gives "12"; a value without " ms" is kept as it is.
            pos = strStatus.IndexOf(" ms", StringComparison.Ordinal);
            if (pos > -1)
            {
                strStatus = strStatus.Substring(0, pos);
            }
            if (strStatus == "-" || strStatus == "")
            {
                strStatus = "0";
            }
            current.Remote_time = LoaderSupport.ConvertMilliToTimeSpan(strStatus);
            // Same handling as remote-time: " ms" and what follows are cut, and "-" or empty
            // counts as 0 ms.
            strStatus = GetField("icap-time");
            strStatus = strStatus.Trim(new char[] { '[', ']' });
            pos = strStatus.IndexOf(" ms", StringComparison.Ordinal);
            if (pos > -1)
            {
                strStatus = strStatus.Substring(0, pos);
            }
            if (strStatus == "-" || strStatus == "")
            {
                strStatus = "0";
            }
            current.Icap_time = LoaderSupport.ConvertMilliToTimeSpan(strStatus);
            return true;
        }
    }
}
