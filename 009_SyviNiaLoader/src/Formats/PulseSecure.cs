using System;
using System.IO;
using System.Net;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// Class to represent the Pulse client log format.
    /// </summary>
    [Serializable, FormatInfo("Pulse Secure", "Pulse Secure", "-")]
    [FormatSchema(typeof(Schemas.PulseSecureVPNSchema))]
    public class PulseSecure : TextFormat
    {
        #region Current Information

        /// <summary>
        /// Gets the current schema of the Log File.
        /// </summary>
        /// <value>The current log schema.</value>
        public override object Current
        {
            get
            {
                return current;
            }
        }
        Schemas.PulseSecureVPNSchema current;

        #endregion

        /// <summary>
        /// Opens the log file.
        /// </summary>
        /// <returns><b>True</b> if successful; otherwise, <b>false</b>.</returns>
        public override bool Open()
        {
            current = new Schemas.PulseSecureVPNSchema();
            return base.Open();
        }

        /// <summary>
        /// Closes the log file.
        /// </summary>
        public override void Close()
        {
            base.Close();
            current = null;
        }

        /// <summary>
        /// Detects the Pulse VPN format. Since this is a simple implementation, this always returns true.
        /// </summary>
        /// <returns><b>True</b> if passed; otherwise, <b>false</b>.</returns>
        public override bool Detect()
        {
            return true;
        }

        /// <summary>
        /// Gets the Ip Endpoint based on the string; supports multi-packed information.
        /// </summary>
        /// <param name="IP"></param>
        /// <returns></returns>
        private IPEndPoint GetIPEndPoint(string IP)
        {
            // "Mapped Ip" and values containing "xx" are placeholders and map to the blank address
            // with port zero.
            if (IP == "Mapped Ip" || IP.Contains("xx"))
                return new IPEndPoint(IPHelper.Blank, 0);

            // A colon marks an address with a port; if parsing fails, the out value is whatever
            // TryParseIPEndPoint leaves, which may be null.
            if (IP.Contains(":"))
            {
                LoaderSupport.TryParseIPEndPoint(IP.Trim(), out IPEndPoint IPEndPoint);
                return IPEndPoint;
            }
            else
            {
                if (!System.Net.IPAddress.TryParse(IP, out IPAddress IPAddress))
                    IPAddress = IPHelper.Blank;

                return new IPEndPoint(IPAddress, 0);
            }
        }

        /// <summary>
        /// Parses the log results to fit into this custom format.
        /// </summary>
        /// <param name="line">The log file's row to parse.</param>
        /// <returns><b>True</b> if passed; otherwise, <b>false</b>.</returns>
        protected override bool Parse(string line)
        {
            // Very short lines are skipped without an issue.
            if (line.Length < 5)
                return false;

            // Only tunnel lines carrying the "PulseSecure:" tag, matched without case, are loaded;
            // other lines return false with no issue.
            int i = line.IndexOf("PulseSecure:", StringComparison.OrdinalIgnoreCase);

            if (i == -1)
                return false;

            if (!line.Contains("VPN Tunneling:"))
                return false;

            // Twelve is the length of "PulseSecure:", so everything after the tag is kept.
            line = line.Substring(i + 12).Trim();

            // At least four " - " parts are expected: date, server, the bracketed user block and
            // the event text.
            string[] logentry = LoaderSupport.ExtractStrings(line, " - ");

            if (!TryDateTime(logentry[0], out DateTime LogDateTime))
                return Issues.AddIssue("DateTime", logentry[0], OriginalLogLine);
            else
                current.DateTime = LogDateTime;

            current.Server = logentry[1];
            // Defaults are reset each line because the schema object is reused across lines.
            current.Duration = TimeSpan.Zero;
            current.Size = 0;
            current.Hostname = String.Empty;
            current.InternalIPPort = new IPEndPoint(IPHelper.Blank, 0);

            //=====Begin parsing IP/User/Realm information..=====
            string userstring = logentry[2].Trim(new char[] { '[', ']' });
            // Brackets and the opening parenthesis become " - " separators, so a block like "ip -
            // user(realm)[event]" splits into IP, user, realm and event ID; fewer than four parts
            // throws.
            userstring = userstring.Replace("] ", " - ");
            userstring = userstring.Replace("(", " - ");
            userstring = userstring.Replace("[", " - ");

            string[] userstringentries = LoaderSupport.ExtractStrings(userstring, " - ");

            current.RemoteIPPort = GetIPEndPoint(userstringentries[0]);

            current.User = userstringentries[1];
            current.Realm = userstringentries[2].TrimEnd(new char[] { ')' });
            current.EventID = userstringentries[3];
            //=====Done with IP/User/Realm information..=====

            //Begin parsing event statement..
            string eventstatement = logentry[3];

            // Any event without "Session started" counts as an end, including unrelated tunnel
            // events.
            current.SessionAction = (eventstatement.IndexOf("Session started", StringComparison.OrdinalIgnoreCase) > -1 ? "Start" : "End");

            //Try extracting hostname information which stands at include end of output
            i = eventstatement.IndexOf(", hostname ", StringComparison.OrdinalIgnoreCase);
            // The hostname runs to the end of the text, so it is cut off first and the address
            // search below only sees the part before it.
            if (i > -1)
            {
                current.Hostname = eventstatement.Substring(i + 11);
                eventstatement = eventstatement.Substring(0, i);
            }

            //Try extracting internal IP address/port information -- if present
            i = eventstatement.IndexOf(" address ", StringComparison.OrdinalIgnoreCase);
            // Nine is the length of " address ", so the remainder from that point is parsed as an
            // IP, optionally with a port.
            if (i > -1)
                current.InternalIPPort = GetIPEndPoint(eventstatement.Substring(i + 9));
            //=====Done with event statement parsing=====

            return true;
        }
    }
}
