/*
 * Converts iChain W3C log lines, which the W3Format base has already split into named fields, into
 * a reused NovelliChainW3CLogSchema. Open sets a tab as the field separator before the base opens
 * the input. Convert reads each field by its W3C name, supplies defaults for empty or "-" values
 * and reports fields that fail to convert.
 */
using System;
using System.Net;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// Summary description for iChainW3CFormat.
    /// </summary>
    [Serializable()]
    [FormatInfo("Novell iChain", "iChain W3C Log", "-")]
    [FormatSchema(typeof(Schemas.NovelliChainW3CLogSchema))]
    [W3Software("iChain")]
    public class iChainW3CFormat : W3Format
    {
        protected Schemas.NovelliChainW3CLogSchema current;

        public override object Current
        {
            get
            {
                return current;
            }
        }


        public iChainW3CFormat()
            : base()
        {
        }

        public override bool Open()
        {
            current = new Schemas.NovelliChainW3CLogSchema();
            
            // Fields are tab-separated; the separator is set before base.Open runs.
            Separator = "\t";
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            
            current = null;
        }

        /// <summary>
        /// Returns false with an issue at the first field that fails; fields already written stay
        /// in current.
        /// </summary>
        protected override bool Convert(string line)
        {

            // The date and time fields are joined with a space and read as year-month-day and
            // 24-hour time.
            string s = this["date"] + " " + this["time"];
            DateTime dt;
            if (!TryDateTime(s, "yyyy-MM-dd HH:mm:ss", out dt))
            {
                return Issues.AddIssue("DateTime", s, line);
            }
            current.DateTime = dt;
            
            current.CSAuthName = this["cs-authname"];

            // Both endpoints default to the blank address with port 0. A non-empty c-ip or s-ip
            // replaces them with whatever TryParseIPEndPoint returns, since its result is not
            // checked.
            current.SourceIPPort = new IPEndPoint(SyviNia.Library.IPHelper.Blank, 0);
            current.DestinationIPPort = new IPEndPoint(SyviNia.Library.IPHelper.Blank, 0);
            s = this["c-ip"];
            if (s != "")
            {
                IPEndPoint theIP = new IPEndPoint(SyviNia.Library.IPHelper.Blank, 0);
                LoaderSupport.TryParseIPEndPoint(s, out theIP);
                current.SourceIPPort = theIP;
            }
            s = this["s-ip"];
            if (s != "")
            {
                IPEndPoint theIP = new IPEndPoint(SyviNia.Library.IPHelper.Blank, 0);
                LoaderSupport.TryParseIPEndPoint(s, out theIP);
                current.DestinationIPPort = theIP;
            }

            current.SiteName = this["s-sitename"];

            current.CSMethod = this["cs-method"];

            current.CSUri = this["cs-uri"];
            current.CSUriStem = this["cs-uri-stem"];
            current.CSUriQuery = this["cs-uri-query"];

            current.CVersion = this["c-version"];
            
            current.SCStatus = this["sc-status"];
            
            // An empty byte count gives 0; a non-numeric one is reported.
            long value = 0;
            s = this["sc-bytes"];
            if (s != "" && !long.TryParse(s, out value))
            {
                return Issues.AddIssue("sc-bytes", s, line);
            }
            current.SCBytes = value;
            
            value = 0;
            s = this["cs-bytes"];
            if (s != "" && !long.TryParse(s, out value))
            {
                return Issues.AddIssue("cs-bytes/size", s, line);
            }
            current.CSBytes = value;

            // Size is the total of both directions; for example, 300 and 1200 give 1500.
            current.Size = current.CSBytes + current.SCBytes;

            // time-taken is in seconds; an empty value leaves zero and a conversion exception is
            // reported.
            TimeSpan span = new TimeSpan();
            s = this["time-taken"];
            value = 0;
            if (s != "")
            {
                try
                {
                    span = LoaderSupport.ConvertSecondsToTimeSpan(s);
                }
                catch
                {
                    return Issues.AddIssue("time-taken", s, line);
                }
            }
            current.TimeTaken = span;

            current.CSUserAgent = this["cs(User-Agent)"];
            
            current.CSCookie = this["cs(Cookie)"];
            
            // For the referer, empty or "-" gives WebAddress.None, and text that fails to parse
            // gives WebAddress.Invalid instead of an issue.
            SyviNia.Library.WebAddress url = SyviNia.Library.WebAddress.None;
            s = this["cs(Referer)"];
            if (s != "" && s != "-")
            {
                if (!SyviNia.Library.WebAddress.TryParse(s, out url))
                {
                    url = SyviNia.Library.WebAddress.Invalid;
                }
            }
            current.CSReferer = url;
          
            current.CSXForwardedFor = this["cs(X-Forwarded-For)"];

            current.Cached = this["cached"];

            // Both addresses default to blank; any value other than empty or "-" must parse, or
            // the line is reported.
            current.XFillProxyIP = SyviNia.Library.IPHelper.Blank;
            current.XOriginIP = SyviNia.Library.IPHelper.Blank;
            s = this["x-fill-proxy-ip"];
            if (s != "" && s != "-")
            {
                IPAddress nfo = SyviNia.Library.IPHelper.Blank;
                if (!IPAddress.TryParse(s, out nfo))
                {
                    return Issues.AddIssue("x-fill-proxy-ip", s, line);
                }
                current.XFillProxyIP = nfo;
            }
            
            s = this["x-origin-ip"];
            if (s != "" && s != "-")
            {
                IPAddress nfo1 = SyviNia.Library.IPHelper.Blank;
                if (!IPAddress.TryParse(s, out nfo1))
                {
                    return Issues.AddIssue("x-origin-ip", s, line);
                }
                current.XOriginIP = nfo1;
            }
            
            // Site comes from cs-uri when present, otherwise from stem plus query, so "/a" and
            // "?b=1" give "/a?b=1". The three URI fields are then emptied so only Site carries the
            // address.
            current.Site = SyviNia.Library.WebAddress.None;
            if (current.CSUri != "")
            {
                current.Site = SyviNia.Library.WebAddress.Parse(current.CSUri);
            }
            else
            {
                current.Site = SyviNia.Library.WebAddress.Parse(current.CSUriStem + current.CSUriQuery);
            }
            current.CSUri = "";
            current.CSUriStem = "";
            current.CSUriQuery = "";
            
            return true;
        }

    }
}
