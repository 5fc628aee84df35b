/*
 * Reads PacketLogic web log lines in two layouts into a PacketLogicWebSchema record. Parse first
 * tries a brace-wrapped list of quoted key: value pairs. When that yields no fields, it hands the
 * line to AnalyzerParse, which reads a semicolon-separated layout instead. Detect returns the
 * result of parsing the first line. In both layouts an address, port or date that fails to parse
 * stops the line with an issue.
 */
using System;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// PacketLogic WebFormat - Proxy Format - Syslog
    /// </summary>
    [Serializable]
    [FormatInfo("netIntact", "PacketLogic", "9")]
    [FormatSchema(typeof(PacketLogicWebSchema))]
    public class PacketLogicWebFormat : KeyValueFormat
    {
        #region Property Initialisers    
        /// <summary>
        /// Record overwritten for every line; only Open and Detect create it.
        /// </summary>
        protected PacketLogicWebSchema current;
        public override object Current
        {
            get { return current; }
        }
        #endregion
        #region Methods
        public PacketLogicWebFormat() : base() { }

        public override bool Open()
        {
            current = new PacketLogicWebSchema();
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
                using (StreamReader rd = new StreamReader(GetStream()))
                {
                    current = new PacketLogicWebSchema();
                    return Parse(rd.ReadLine());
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
            try
            {
                // This will chop the first or last char on the line; the curly bracket ({) 
                // Extraction
                base.Extract(line.Substring(1, line.Length - 2), ", ", ": ", '\'', '\'', false, false);
                // The Extract call above cuts off the first and last characters, the enclosing
                // braces, and splits on ", " and ": " with single-quoted values. No fields means
                // the line is not in this layout.
                if (FieldCount == 0)
                    return AnalyzerParse(line);

                DateTime dt;
                // time is read as a Unix timestamp.
                if (!LoaderSupport.TryParseUnixTime(Field("time"), out dt))
                    return Issues.AddIssue("Time", Field("time"), line);
                current.DateTime = dt;
                IPAddress ip;
                if (!IPAddress.TryParse(Field("server"), out ip))
                    return Issues.AddIssue("Server IP", Field("server"), line);
                int port;
                if (!int.TryParse(Field("server_port"), out port))
                    return Issues.AddIssue("Server Port", Field("server_port"), line);
                current.Server = new IPEndPoint(ip, port);
                // Only the host name is known in this layout, so the site is built from it with an
                // http scheme and port -1.
                current.Site = new WebAddress("http", "", Field("serverhostname"), -1, "", "");
                // This layout has no user, service or protocol, so they are set to blank values
                // and 0.
                current.User = "";
                if (!IPAddress.TryParse(Field("client"), out ip))
                    return Issues.AddIssue("Client IP", Field("client"), line);
                if (!int.TryParse(Field("client_port"), out port))
                    return Issues.AddIssue("Client Port", Field("client_port"), line);
                current.Client = new IPEndPoint(ip, port);
                current.Service = "";
                current.Protocol = 0;
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions are logged with the line and give false; one example is a line too
                // short for the Substring above.
                Issues.Add(new Issue(ex, line));
                return false;
            }
        }

        /// <summary>
        /// Reads the semicolon layout. After any date adjustment the fields are client IP at 1,
        /// server IP at 2, client port at 3, server port at 4, protocol at 5, service at 6 and host
        /// at 7. Lines starting with Time are rejected.
        /// </summary>
        private bool AnalyzerParse(string line)
        {
            if (line.StartsWith("Time", StringComparison.Ordinal))
                return false;

            string[] fields = LoaderSupport.ExtractStrings(line, ";");
            DateTime dt = DateTime.MinValue;
            IPAddress ip;
            int nbr;

            // With a "/" in the first field, the date and time sit in fields 0 and 1. They are
            // joined and field 0 is dropped, so the later indexes match the other form.
            if (fields[0].Contains("/"))
            {
                if (!LoaderSupport.TryDateTime(fields[0] + " " + fields[1], out dt))
                    return Issues.AddIssue("DateTime", fields[0] + " " + fields[1], line);
                fields = LoaderSupport.RemoveAField(fields, 0);
            }
            else
            {
                // Otherwise the first field holds the whole timestamp in space-separated parts. It
                // is rebuilt from parts 1, 2 and 4, with a trailing "." removed from part 1 and a
                // trailing ";" from part 4, followed by a space and part 3.
                string[] timeFields = LoaderSupport.ExtractStrings(fields[0], " ");
                // 18/Sep/2012:16, 26, 15.712;
                string s = timeFields[1].TrimEnd('.') + timeFields[2] + timeFields[4].TrimEnd(';') + " " + timeFields[3];
                if (!LoaderSupport.TryDateTime(s, out dt))
                    return Issues.AddIssue("DateTime", s, line);
            }
            current.DateTime = dt;
            if (!IPAddress.TryParse(fields[1], out ip))
                return Issues.AddIssue("Client IP", fields[1], line);
            if (!int.TryParse(fields[3], out nbr))
                return Issues.AddIssue("Client Port", fields[3], line);
            current.Client = new IPEndPoint(ip, nbr);
            if (!IPAddress.TryParse(fields[2], out ip))
                return Issues.AddIssue("Server IP", fields[2], line);
            if (!int.TryParse(fields[4], out nbr))
                return Issues.AddIssue("Server Port", fields[4], line);
            current.Server = new IPEndPoint(ip, nbr);

            // An empty host gives WebAddress.Invalid rather than an issue, but a non-empty host
            // must parse.
            if (!string.IsNullOrEmpty(fields[7]))
            {
                WebAddress addr;
                if (!WebAddress.TryParse(fields[7], out addr))
                    return Issues.AddIssue("Server Hostname", fields[7], line);
                current.Site = addr;
            }
            else
            {
                current.Site = WebAddress.Invalid;
            }
            if (!int.TryParse(fields[5], out nbr))
                return Issues.AddIssue("Protocol", fields[5], line);
            current.Protocol = nbr;
            current.Service = fields[6];
            current.User = "";
            return true;
        }

        #endregion
    }
}
