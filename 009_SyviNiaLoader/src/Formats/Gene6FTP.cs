/*
 * Reads Gene6FTP logs through the W3Format base, which supplies each field by name through the
 * indexer, and keeps only rows whose method is a created, DELE or sent entry. Open sets '"' as
 * FieldQualifiers before the base opens, and Convert fills one Gene6FTPSchema record per accepted
 * row. Small helpers turn empty or bad text into blank endpoints, zero counts and zero durations.
 * FTP paths become web addresses under a placeholder host.
 */
using System;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [FormatInfo("Gene6FTP", "Gene6FTP", "")]
    [FormatSchema(typeof(Gene6FTPSchema))]
    public class Gene6FTP : W3Format
    {
        private Gene6FTPSchema current;

        public Gene6FTP()
            : base()
        {

        }

        public override bool Open()
        {
            current = new Gene6FTPSchema();
            FieldQualifiers = new char[] { '"' };
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            current = null;
        }

        public override object Current
        {
            get { return current; }
        }

        /// <summary>
        /// Empty or null input gives IPHelper.Blank with port 0. Otherwise the parse output is
        /// returned without checking its success flag.
        /// </summary>
        private IPEndPoint GetIPEndPoint(string data)
        {
            if (data == null || data == "")
                return new IPEndPoint(IPHelper.Blank, 0);

            IPEndPoint ipep;
            LoaderSupport.TryParseIPEndPoint(data, out ipep);
            return ipep;
        }

        /// <summary>
        /// Null, empty or non-numeric text gives 0.
        /// </summary>
        private long Getlong(string data)
        {
            if (data == null || data == "")
                return 0L;

            long value;
            if (!long.TryParse(data, out value))
                return 0L;

            return value;
        }

        /// <summary>
        /// Empty text, or any exception from the seconds conversion, gives TimeSpan.Zero.
        /// </summary>
        private TimeSpan GetTimeSpan(string data)
        {
            if (data == null || data == "")
                return TimeSpan.Zero;

            try
            {
                return LoaderSupport.ConvertSecondsToTimeSpan(data);
            }
            catch
            {
                return TimeSpan.Zero;
            }
        }

        protected override bool Convert(string line)
        {
            if (line.Length == 0)
                return false;

            string method = this["cs-method"];
            // A bracketed prefix is dropped up to the first ']', e.g. "[5]sent" becomes "sent".
            if (method.Contains("]"))
                method = method.Substring(method.IndexOf("]") + 1);

            // This is a case-insensitive prefix test. Every other method returns false and
            // produces no record.
            if (!method.StartsWith("created", StringComparison.OrdinalIgnoreCase) &&
                !method.StartsWith("DELE", StringComparison.OrdinalIgnoreCase) &&
                !method.StartsWith("sent", StringComparison.OrdinalIgnoreCase))
                return false;

            DateTime dt;
            // Issues here and below quote OriginalLogLine rather than the line passed in.
            if (!TryDateTime(this["date"] + " " + this["time"], "yyyy-MM-dd HH:mm:ss", out dt))
                return Issues.AddIssue("DateTime", this["date"] + " " + this["time"], OriginalLogLine);
            current.DateTime = dt;
            current.User = this["cs-username"];
            current.SourceIPPort = GetIPEndPoint(this["c-ip"]);
            current.CsMethod = method;
            current.ScStatus = this["sc-status"];
            current.ScBytes = Getlong(this["sc-bytes"]);
            current.CsBytes = Getlong(this["cs-bytes"]);
            // Size is the total of both directions, e.g. 100 client bytes plus 2048 server bytes
            // gives 2148.
            current.Size = current.CsBytes + current.ScBytes;
            current.TimeTaken = GetTimeSpan(this["time-taken"]);

            WebAddress site = WebAddress.None;
            string uri = this["cs-uri-stem"];
            if (uri != null && uri != "" && uri != "****")
            {
                if (!uri.StartsWith("/"))
                    uri = "/" + uri;

                if (!WebAddress.TryParse("FTP://unknown" + uri, out site))
                    return Issues.AddIssue("Site", uri, OriginalLogLine);

            }
            current.Site = site;

            return true;
        }
    }
}
