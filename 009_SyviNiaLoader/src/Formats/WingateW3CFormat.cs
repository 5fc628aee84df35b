/*
 * Converts W3C-style log lines into one reusable WingateW3CSchema record, reading each field by
 * name through the W3Format base. Open allocates the record and Current returns it. Convert
 * overwrites the record's fields for each line, fills in defaults when a field is absent, and
 * stops at the first date or address that fails to parse. Detect first asks the base class, and
 * otherwise accepts a stream whose first line starts with '#'.
 */
using System;
using System.Net;
using System.IO;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
    [FormatInfo("Wingate", "Wingate W3C Logs", "2")]
    [FormatSchema(typeof(Schemas.WingateW3CSchema))]
    [W3Software("WinGate *")]
    [Serializable()]
    public class WingateW3CFormat : W3Format
    {
        private Schemas.WingateW3CSchema current;
        public WingateW3CFormat()
        {
            // Sets the field qualifier to the double-quote character.
            FieldQualifiers = new char[] { '\x22' };
        }

        public override bool Open()
        {
            this.current = new Schemas.WingateW3CSchema();

            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            this.current = null;
        }

        public override object Current
        {
            get
            {
                return this.current;
            }
        }

        public override bool Detect()
        {
            if (base.Detect() == true)
                return true;

            try
            {
                using (var reader = new StreamReader(GetStream()))
                {
                    // An empty stream makes ReadLine return null, so the exception path records an
                    // Issue and answers false.
                    return reader.ReadLine().StartsWith("#", StringComparison.Ordinal);
                }
            }
            catch (Exception exception)
            {
                Issues.Add(new Issue(exception));
                return false;
            }
        }

        protected override bool Convert(string line)
        {
            DateTime outDate = DateTime.MinValue;
            // Date and time come from separate fields joined with a space.
            if (!TryDateTime(this["date"] + " " + this["time"], out outDate))
                return Issues.AddIssue("Date/Time", this["date"] + " " + this["time"], line);
            current.DateTime = outDate;

            current.User = this["cs-username"];

            current.Protocol = this["cs-protocol"];
            current.HttpMethod = this["cs-method"];
            current.UserAgent = this["c-agent"];
            current.SessionID = 0;
            if (Has("session-id"))
                current.SessionID = Int64.Parse(this["session-id"]);

            current.BytesSent = 0;
            if (Has("cs-bytes"))
                current.BytesSent = Int64.Parse(this["cs-bytes"]);

            current.BytesReceived = 0;
            if (Has("sc-bytes"))
                current.BytesReceived = Int64.Parse(this["sc-bytes"]);

            current.StatusCode = 0;
            if (Has("sc-status"))
                current.StatusCode = Int64.Parse(this["sc-status"]);

            Int64 duration = 0;
            if (Has("time-taken"))
            {
                if (!Int64.TryParse(this["time-taken"], out duration))
                    duration = 0;
            }
            // time-taken is read as whole seconds: 3 becomes 30,000,000 ticks, which is three
            // seconds; a missing or unparsable value gives zero.
            current.Duration = TimeSpan.FromTicks(duration * 10000000);

            // An absent c-ip leaves IPHelper.Blank, while a c-ip that is present but unparsable
            // ends the line with an Issue.
            IPAddress outIP = IPHelper.Blank;
            if (Has("c-ip"))
            {
                if (!IPAddress.TryParse(this["c-ip"], out outIP))
                    return Issues.AddIssue("Source", this["c-ip"], OriginalLogLine);
            }
            current.SourceIP = outIP;

            outIP = IPHelper.Blank;
            if (Has("s-ip"))
            {
                if (!IPAddress.TryParse(this["s-ip"], out outIP))
                    return Issues.AddIssue("Server", this["s-ip"], OriginalLogLine);
            }
            current.ServerIP = outIP;

            WebAddress outAddress = WebAddress.None;
            string temp = "";
            if (Has("cs-uri"))
            {
                temp = this["cs-uri"].Trim();
                if (temp.Contains(" ") == true)
                {
                    if (current.Protocol == "-")
                    {
                        current.Protocol = "http";
                        if (temp.EndsWith(":443", StringComparison.Ordinal) == true)
                            current.Protocol = "https";
                    }
                    temp = current.Protocol + "://" + temp.Substring(temp.LastIndexOf(' ') + 1);
                }
                if (Has("cs-uri-query"))
                {
                    // A "-" query means none, so nothing is appended.
                    if (this["cs-uri-query"] != "-")
                        temp += this["cs-uri-query"];
                }
                outAddress = WebAddress.Parse(temp);
            }
            else if (Has("cs-uri-query"))
            {
                temp = this["cs-uri-query"];
                if (temp != "-")
                {
                    // With no cs-uri, a real query is still kept but marked with an "invalid:"
                    // scheme.
                    temp = "invalid:" + this["cs-uri-query"];
                    outAddress = WebAddress.Parse(temp);
                }
            }
            current.Site = outAddress;

            outAddress = WebAddress.None;
            if (Has("cs(Referer)"))
            {
                temp = this["cs(Referer)"];
                if (temp != "-")
                    outAddress = WebAddress.Parse(temp);
            }
            current.Referrer = outAddress;

            // Size is the total of both byte counts.
            current.Size = current.BytesReceived + current.BytesSent;

            return true;
        }
    }
}
