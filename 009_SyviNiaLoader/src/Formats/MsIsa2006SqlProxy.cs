/*
 * Turns rows of a SQL-stored log table into MSIsaProxy2006Schema entries. Detect accepts a table
 * only when it has an AuthenticationServer column. Each Parse call maps one 30-column row onto a
 * fresh entry, and Current returns it. The inherited GetAddress, GetString, GetAuthStatus,
 * GetService, GetObjectSource and GetAction helpers turn raw column values into schema values.
 */
using System;
using System.Net;
using SyviNia.Library;
using Microsoft.Win32;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats {
    /// <summary>
    /// An ISA 2006 proxy log file stored in a SQL database
    /// </summary>
    [FormatInfo("Microsoft ISA", "ISA 2006 Proxy", "1.0")]
    [FormatSchema(typeof(MSIsaProxy2006Schema))]
    [Serializable]
    public class MsIsa2006SqlProxy : MsIsaSqlBase {
        /// <summary>
        /// The entry built by the most recent Parse call. Each Parse replaces it, and it is set to
        /// null after a row of the wrong width.
        /// </summary>
        internal MSIsaProxy2006Schema current;

        /// <summary>
        /// Create a new instance of MsIsa2006SqlProxy
        /// </summary>
        public MsIsa2006SqlProxy() {
        }

        #region Detection

        /// <summary>
        /// Detect if the format connected to is an ISA 2006 proxy log
        /// </summary>
        /// <returns>whether the connection is of this type</returns>
        public override bool Detect() {
            // The return value of Open is ignored, and the finally block closes the connection
            // even when GetOrdinal throws.
            Open();
            try {
                return GetOrdinal("AuthenticationServer") > -1;
            } finally {
                Close();
            }
        }
        #endregion

        /// <summary>
        /// Parse the values pulled from the database as a proxy log entry
        /// </summary>
        /// <param name="fields">values representing a proxy log entry</param>
        /// <returns>whether the entry was parsed successfully</returns>
        protected override bool Parse(object[] fields) {
            // Only rows of exactly 30 columns are accepted. Any other width clears current and
            // returns false without adding an issue.
            if (fields.Length == 30) {
                current = new MSIsaProxy2006Schema();
                current.SourceIP = GetAddress((long)fields[0]);
                current.User = GetString(fields[1]); // uname
                current.UserAgent = GetString(fields[2]); // AgentVersion
                current.AuthorizationStatus = GetAuthStatus((short)fields[3]);
                current.DateTime = (DateTime)fields[4];
                current.Service = GetService((short)fields[5]);
                current.Server = GetString(fields[6]);
                // ReferringServer is left empty here, because column 7 is parsed further down into
                // Referrer instead.
                current.ReferringServer = "";
                current.SiteName = GetString(fields[8]);
                IPAddress ip = GetAddress((long)fields[9]);
                current.DestinationIPPort = new IPEndPoint(ip, (int)fields[10]);
                int intVal = (int)fields[11];
                // int.MaxValue is treated as "no value" and becomes zero. The milliseconds are
                // turned into ticks by multiplying by 10000L. For example, 250 becomes 2,500,000
                // ticks, which is 0.25 s, and the long operand keeps the product from overflowing
                // an int.
                if (intVal == int.MaxValue)
                    intVal = 0;
                current.ProcessingTime = new TimeSpan(intVal * 10000L);
                long longVal = (long)fields[12];
                // long.MaxValue stands for "no value" and becomes zero, which keeps the Size sum
                // below from overflowing.
                if (longVal == long.MaxValue)
                    longVal = 0;
                current.BytesSent = longVal;
                longVal = (long)fields[13];
                if (longVal == long.MaxValue)
                    longVal = 0;
                current.BytesReceived = longVal;
                current.Size = current.BytesReceived + current.BytesSent;
                current.Protocol = GetString(fields[14]);
                current.Transport = GetString(fields[15]);
                current.Operation = GetString(fields[16]);
                // Column 7 is the referrer; "-" maps to WebAddress.Invalid and any other value that
                // does not parse is kept prefixed "invalid:".
                string urlString = GetString(fields[7]);
                try {
                    current.Referrer = (urlString == "-") ? WebAddress.Invalid : WebAddress.Parse(urlString);
                } catch {
                    current.Referrer = WebAddress.Parse("invalid:" + urlString);
                }
                urlString = GetString(fields[17]);
                if (urlString == "-")
                    current.Site = WebAddress.Parse("invalid:-");
                else {
                    try {
                        if (current.Protocol == "SSL-tunnel")
                            current.Site = WebAddress.Parse("https://" + current.SiteName);
                        else
                            current.Site = WebAddress.Parse(urlString);
                    } catch {
                        if (current.Protocol == "SSL-tunnel")
                            current.Site = WebAddress.Parse("invalid:https://" + current.SiteName);
                        else
                            current.Site = WebAddress.Parse("invalid:" + urlString);
                    }
                }
                current.ObjectMime = LoaderSupport.ExtractMIME(GetString(fields[18]));
                current.ObjectSource = GetObjectSource((short)fields[19]);
                current.ResultCode = (int)fields[20];
                current.CacheInfo = (int)fields[21];
                current.Rule = GetString(fields[22]);
                current.FilterInfo = GetString(fields[23]);
                current.SourceNetwork = GetString(fields[24]);
                current.DestinationNetwork = GetString(fields[25]);
                current.ErrorInfo = (int)fields[26];
                // The action column may arrive as a short or as a string. A string is converted
                // with short.Parse, which throws on text that is not a number.
                current.Action = (fields[27] is short) ? GetAction((short)fields[27]) : GetAction(short.Parse((string)fields[27]));
                current.GmtLogTime = (DateTime)fields[28];
                current.AuthenticationServer = GetString(fields[29]);
                return true;
            } else {
                // Clearing current stops a stale entry from being returned through Current after a
                // rejected row.
                current = null;
                return false;
            }
        }

        /// <summary>
        /// The current log entry
        /// </summary>
        public override object Current {
            get {
                return current;
            }
        }
    }
}
