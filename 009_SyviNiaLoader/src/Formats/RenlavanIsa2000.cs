/*
 * Parses proxy log lines with 25 fields separated by ", " into a new MSIsaProxy2000Schema for each
 * record. A line with fewer fields is kept in cacheline and joined with the next line, so a record
 * wrapped across two lines can still be read. Parse returns true only for a complete record. A
 * field that fails to convert is reported as an issue and, at most such points, clears current.
 */
using System;
using System.Net;
using System.Globalization;

using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable()]
    [FormatSchema(typeof(MSIsaProxy2000Schema))]
    internal class RenlavanIsa2000 : TextFormat
    {
        /// <summary>
        /// Replaced by a new object for each record and set to null after most failures.
        /// </summary>
        private MSIsaProxy2000Schema current;
        /// <summary>
        /// Partial line waiting to be joined with the next one; null when nothing is pending.
        /// </summary>
        private string cacheline;

        public RenlavanIsa2000() : base()
        {
        }

        public override object Current
        {
            get
            {
                return this.current;
            }
        }

        public override bool Open()
        {
            this.current = new MSIsaProxy2000Schema();
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            this.current = null;
            cacheline = "";
        }

        /// <summary>
        /// Accepts any input without reading it.
        /// </summary>
        public override bool Detect()
        {
            return true;
        }

        protected override bool Parse(string line)
        {
            // ExtractStrings splits on ", "; a count below 25 is treated as a wrapped record.
            string[] sc = LoaderSupport.ExtractStrings(line, ", ");
            if (sc.Length < 25 && cacheline != null)
            {
                // The pending fragment is joined directly in front of this line; if the joined
                // text is still short, the fragment is reported.
                sc = LoaderSupport.ExtractStrings(cacheline + line, ", ");
                if (sc.Length < 25)
                {
                    Issues.AddFieldCountIssue(25, sc.Length, cacheline);
                }
            }
            // A fragment is used for at most one join.
            cacheline = null;
            if (sc.Length == 25)
            {
                this.current = new MSIsaProxy2000Schema();
                
                // A "-" source becomes the blank address rather than an error.
                if (sc[0] == "-")
                {
                    this.current.SourceIP = IPHelper.Blank;
                }
                else
                {
                    IPAddress sourceIP;
                    if (IPAddress.TryParse(sc[0], out sourceIP))
                    {
                        this.current.SourceIP = sourceIP;
                    }
                    else
                    {
                        this.current = null;
                        return Issues.AddIssue("Source IP", sc[0], line);
                    }
                }
                
                this.current.User = sc[1];
                this.current.UserAgent = sc[2];
                this.current.AuthorizationStatus = sc[3];
                
                string dateTime = sc[4] + " " + sc[5];
                DateTime parsedDateTime;
                // Fields 4 and 5 are read with the invariant culture as a month/day/year date
                // without required leading zeros and a 24-hour time.
                if (!DateTime.TryParseExact(dateTime, "M/d/yyyy H:mm:ss", CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out parsedDateTime))
                {
                    this.current = null;
                    return Issues.AddIssue("Date Time", dateTime, line);
                }
                this.current.DateTime = parsedDateTime;
                this.current.Service = sc[6];
                this.current.Server = sc[7];
                this.current.ReferringServer = sc[8];
                
                this.current.SiteName = sc[9];
                
                if (sc[10] == "-") sc[10] = "0.0.0.0";
                if (sc[11] == "-") sc[11] = "0";

                string extIP = sc[10] + ":" + sc[11];
                IPEndPoint extIPPort;
                if (LoaderSupport.TryParseIPEndPoint(extIP, out extIPPort))
                {
                    this.current.DestinationIPPort = extIPPort;
                }
                else
                {
                    this.current = null;
                    return Issues.AddIssue("Destination", extIP, line);
                }
                
                // Field 12 is in milliseconds; "-" means zero.
                this.current.ProcessingTime =
                    (sc[12] == "-" ?
                    TimeSpan.Zero :
                    LoaderSupport.ConvertMilliToTimeSpan(sc[12]));
                
                int value;
                if (int.TryParse(sc[13], out value))
                {
                    this.current.BytesSent = value;
                }
                else
                {
                    this.current = null;
                    return Issues.AddIssue("Bytes Sent", sc[13], line);
                }

                if (int.TryParse(sc[14], out value))
                {
                    this.current.BytesReceived = value;
                }
                else
                {
                    this.current = null;
                    return Issues.AddIssue("Bytes Received", sc[14], line);
                }
                
                this.current.Protocol = sc[15];
                this.current.Transport = sc[16];
                this.current.Operation = sc[17];

                // Field 18 is the URL; "-" and URLs that fail to parse are stored with an
                // "invalid:" prefix. For SSL-tunnel rows the site is built from field 9 with an
                // https scheme instead of field 18.
                if (sc[18] == "-")
                {
                    this.current.Site = WebAddress.Parse("invalid:-");
                }
                else
                {
                    try
                    {
                        if (sc[15] == "SSL-tunnel")
                        {
                            this.current.Site = WebAddress.Parse("https://" + sc[9]);
                        }
                        else
                            this.current.Site = WebAddress.Parse(sc[18]);
                    }
                    catch
                    {
                        if (sc[15] == "SSL-tunnel")
                        {
                            this.current.Site = WebAddress.Parse("invalid:https://" + sc[9]);
                        }
                        else
                        {
                            this.current.Site = WebAddress.Parse("invalid:" + sc[18]);
                        }
                    }
                }
                int pos = sc[19].IndexOf(';');
                // Drops MIME parameters; for example, "text/html; charset=utf-8" gives
                // "text/html".
                this.current.ObjectMime = (pos > -1) ? sc[19].Substring(0, pos) : sc[19];
                this.current.ObjectSource = sc[20];

                if (int.TryParse(sc[21], out value))
                {
                    this.current.ResultCode = value;
                }
                else
                {
                    this.current = null;
                    return Issues.AddIssue("Result Code", sc[21], line);
                }

                // Cache info is "-" for zero or a hexadecimal number with a 0x prefix, so "0x40"
                // gives 64; anything else is reported.
                if (sc[22] == "-")
                {
                    value = 0;
                }
                else if (sc[22].StartsWith("0x", StringComparison.Ordinal) &&
                    int.TryParse(sc[22].Substring(2), NumberStyles.AllowHexSpecifier, NumberFormatInfo.InvariantInfo, out value))
                {
                }
                else
                {
                    return Issues.AddIssue("CacheInfo", sc[22], line);
                }
                this.current.CacheInfo = value;
                this.current.Rule1 = sc[23];
                this.current.Rule2 = sc[24];
                return true;
            }

            // A short line is kept to be joined with the next one; a line with more than 25 fields
            // is reported and skipped.
            if (sc.Length < 25)
            {
                cacheline = line;
                this.current = null;
                return false;
            }
            else
            {
                Issues.AddFieldCountIssue(25, sc.Length, line);
            }
            return false;
        }
    }
}
