using System;
using System.Text;
using System.Net;
using SyviNia.Library;
using Microsoft.Win32;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats {
    /// <summary>
    /// An ISA 2004 proxy log file stored in a SQL database
    /// </summary>
    [FormatInfo("Microsoft ISA", "ISA 2004 Proxy", "1.0")]
    [FormatSchema(typeof(MSIsaProxy2004Schema))]
    [Serializable]
    public class MsIsa2004SqlProxy : MsIsaSqlBase {
        /// <summary>
        /// Chosen in Open from the columns present, so Parse must not run before a successful Open.
        /// </summary>
        Handler handler;
        /// <summary>
        /// Rebuilt on every row by the active handler, which writes through this field; Current
        /// returns whatever the last parse left here.
        /// </summary>
        internal MSIsaProxy2004Schema current;

        /// <summary>
        /// Create a new instance of MsIsa2004SqlProxy
        /// </summary>
        public MsIsa2004SqlProxy() {
        }

        #region Detection

        /// <summary>
        /// Detect if the format connected to is an ISA 2004 proxy log
        /// </summary>
        /// <returns>whether the connection is of this type</returns>
        public override bool Detect() {
            // Detection opens the connection only to look for a column and always closes it again,
            // even when the lookup throws.
            Open();
            try {
                // A SrcNetwork column marks the source as this proxy layout; GetOrdinal returns -1
                // when the column is absent.
                return GetOrdinal("SrcNetwork") > -1;
            } finally {
                Close();
            }
        }

        #endregion

        /// <summary>
        /// Open the ISA 2004 proxy log
        /// </summary>
        /// <returns>whether the file was opened successfully</returns>
        public override bool Open() {
            // The handler is chosen only after the base connection opens; on failure it keeps its
            // previous value.
            if (!base.Open())
                return false;
            // open state
            int logDateField = GetOrdinal("logDate");
            // The logTime ordinal is read but plays no part in choosing a handler; only logDate
            // and GmtLogTime decide.
            int logTimeField = GetOrdinal("logTime");
            // Handler choice: a logDate column means the standard layout with split date and time,
            // no GmtLogTime means the MSDE layout, and otherwise the enterprise layout.
            int gmtLogTimeField = GetOrdinal("GmtLogTime");
            // initialise the appropriate handler
            if (logDateField != -1)
                handler = new StandardHandler(this);
            else if (gmtLogTimeField == -1)
                handler = new StandardMsdeHandler(this);
            else
                handler = new EnterpriseHandler(this);
            // success
            return true;
        }

        /// <summary>
        /// Parse the values pulled from the database as a proxy log entry
        /// </summary>
        /// <param name="fields">values representing a proxy log entry</param>
        /// <returns>whether the entry was parsed successfully</returns>
        protected override bool Parse(object[] fields) {
            // Delegates per row to the handler chosen in Open; each handler knows its own column
            // order and types.
            return handler.Parse(fields);
        }

        /// <summary>
        /// The current log entry
        /// </summary>
        public override object Current {
            get {
                // May hold a partly filled entry when a handler stopped midway with an issue,
                // because the new entry is assigned before the fields are checked.
                return current;
            }
        }

        #region ComplexHandlers

        /// <summary>
        /// The base handler for specific sub-types of ISA 2004 proxy logs
        /// </summary>
        abstract class Handler {
            /// <summary>
            /// The format being loaded
            /// </summary>
            internal MsIsa2004SqlProxy format;

            /// <summary>
            /// Parse the data in the field array into proxy log fields
            /// </summary>
            /// <param name="fields">data retrieved from database</param>
            /// <returns>whether the parse succeeded</returns>
            internal abstract bool Parse(object[] fields);

            /// <summary>
            /// Get the string representation of a field
            /// </summary>
            /// <param name="value">the value to represent as a string</param>
            /// <returns>a representation of the value</returns>
            protected string GetString(object value) {
                // Shares the owning format's string conversion so every handler renders values the
                // same way.
                return format.GetString(value);
            }

            /// <summary>
            /// The current proxy log entry in the format
            /// </summary>
            protected MSIsaProxy2004Schema current {
                // Read-only view of the owner's entry; handlers assign a new entry through
                // format.current, then fill it through this property.
                get { return format.current; }
            }

            /// <summary>
            /// The issues associated with this format
            /// </summary>
            protected IssueCollection Issues {
                // Issues go to the owner's collection so they appear wherever the format reports
                // problems.
                get { return format.Issues; }
            }
        }

        /// <summary>
        /// A handler for a standard format ISA 2004 proxy log
        /// </summary>
        class StandardHandler : Handler {
            /// <summary>
            /// Create a new instance of StandardHandler
            /// </summary>
            /// <param name="format">the format containing the data to parse</param>
            internal StandardHandler(MsIsa2004SqlProxy format) {
                // Ties the handler to one format instance; the handler keeps no row state of its
                // own.
                this.format = format;
            }

            /// <summary>
            /// Parse the data in the field array into a proxy log
            /// </summary>
            /// <param name="fields">data retrieved from database</param>
            /// <returns>whether the parse succeeded</returns>
            internal override bool Parse(object[] fields) {
                // At least 29 columns are required; extra trailing columns are tolerated and
                // ignored here, unlike the MSDE handler, which needs exactly 28.
                if (fields.Length < 29)
                    return Issues.AddFieldCountIssue(29, fields.Length, "");
                // A fresh entry per row keeps values from an earlier row from leaking into this
                // one.
                format.current = new MSIsaProxy2004Schema();
                string source = format.GetString(fields[0]);
                IPAddress ip;
                if (source == "-")
                    ip = IPAddress.Any;
                else
                    if (!IPAddress.TryParse(source, out ip))
                        return format.Issues.AddIssue("ClientIP", source, "");
                current.SourceIP = ip;
                current.User = GetString(fields[1]); // uname
                current.UserAgent = GetString(fields[2]); // AgentVersion
                current.AuthorizationStatus = GetString(fields[3]);
                // Date and time come from separate columns: the date part of field 4 plus only the
                // time of day from field 5, e.g. 2005-03-01 00:00 + 14:22:05 gives 2005-03-01
                // 14:22:05.
                current.DateTime = (DateTime)fields[4] + ((DateTime)fields[5]).TimeOfDay;
                current.Service = GetString(fields[6]);
                current.Server = GetString(fields[7]);
                current.ReferringServer = GetString(fields[8]);
                current.SiteName = GetString(fields[9]);
                source = GetString(fields[10]);
                if (source == "-")
                    source = "0.0.0.0";
                if (!IPAddress.TryParse(source, out ip))
                    return Issues.AddIssue("Destination IP", source, "");
                // IPEndPoint throws for a port outside 0 to 65535, and a non-int column value
                // throws on the cast.
                current.DestinationIPPort = new IPEndPoint(ip, (int)fields[11]);
                int intVal = (int)fields[12];
                // int.MaxValue is treated as "no value" and stored as zero time.
                if (intVal == int.MaxValue)
                    intVal = 0;
                // Milliseconds to ticks, 10,000 ticks each; the long literal stops int overflow,
                // e.g. 250 ms gives 2,500,000 ticks.
                current.ProcessingTime = new TimeSpan(intVal * 10000L);
                long longVal = (long)fields[13];
                // long.MaxValue in a byte counter is treated as "no value" and counted as zero, so
                // it also stays out of Size.
                if (longVal == long.MaxValue)
                    longVal = 0;
                current.BytesSent = longVal;
                longVal = (long)fields[14];
                if (longVal == long.MaxValue)
                    longVal = 0;
                current.BytesReceived = longVal;
                // Total traffic in both directions, e.g. 1,200 sent and 48,000 received gives
                // 49,200.
                current.Size = current.BytesSent + current.BytesReceived;
                current.Protocol = GetString(fields[15]);
                current.Transport = GetString(fields[16]);
                current.Operation = GetString(fields[17]);
                string urlString = GetString(fields[18]);
                // A "-" URL is kept as an explicitly invalid address rather than left unset.
                if (urlString == "-")
                    current.Site = WebAddress.Parse("invalid:-");
                else {
                    try {
                        // SSL tunnels build the site from SiteName with https, since the URL
                        // column is not used for them.
                        if (current.Protocol == "SSL-tunnel")
                            current.Site = WebAddress.Parse("https://" + current.SiteName);
                        else
                            current.Site = WebAddress.Parse(urlString);
                    } catch {
                        // An unparseable URL is still kept, prefixed "invalid:", so the row is not
                        // lost.
                        if (current.Protocol == "SSL-tunnel")
                            current.Site = WebAddress.Parse("invalid:https://" + current.SiteName);
                        else
                            current.Site = WebAddress.Parse("invalid:" + urlString);
                    }
                }
                // Keeps only the MIME portion of the raw column text, as LoaderSupport.ExtractMIME
                // defines it.
                current.ObjectMime = LoaderSupport.ExtractMIME(GetString(fields[19]));
                current.ObjectSource = GetString(fields[20]);
                current.ResultCode = (int)fields[21];
                current.CacheInfo = (int)fields[22];
                current.Rule = GetString(fields[23]);
                current.FilterInfo = GetString(fields[24]);
                current.SourceNetwork = GetString(fields[25]);
                current.DestinationNetwork = GetString(fields[26]);
                current.ErrorInfo = (int)fields[27];
                current.Action = GetString(fields[28]);
                return true;
            }
        }

        /// <summary>
        /// A handler for a MSDE format ISA 2004 proxy log
        /// </summary>
        class StandardMsdeHandler : Handler {
            /// <summary>
            /// Create a new instance of StandardMsdeHandler
            /// </summary>
            /// <param name="format">the format containing the data to parse</param>
            internal StandardMsdeHandler(MsIsa2004SqlProxy format) {
                // Ties the handler to one format instance; the handler keeps no row state of its
                // own.
                this.format = format;
            }

            /// <summary>
            /// Parse the data in the field array into a proxy log
            /// </summary>
            /// <param name="fields">data retrieved from database</param>
            /// <returns>whether the parse succeeded</returns>
            internal override bool Parse(object[] fields) {
                // The MSDE layout must have exactly 28 columns; any other count is reported as a
                // field-count issue.
                if (fields.Length != 28)
                    return Issues.AddFieldCountIssue(28, fields.Length, "");
                format.current = new MSIsaProxy2004Schema();
                // Addresses are stored as integers in this layout and converted by the format's
                // GetAddress.
                current.SourceIP = format.GetAddress((long)fields[0]);
                current.User = GetString(fields[1]); // uname
                current.UserAgent = GetString(fields[2]); // AgentVersion
                // Coded columns arrive as short and are turned into text by the format's lookups;
                // any other column type throws on the cast.
                current.AuthorizationStatus = format.GetAuthStatus((short)fields[3]);
                // A single column holds the full timestamp here, unlike the standard layout.
                current.DateTime = (DateTime)fields[4];
                current.Service = format.GetService((short)fields[5]);
                current.Server = GetString(fields[6]);
                current.ReferringServer = GetString(fields[7]);
                current.SiteName = GetString(fields[8]);
                IPAddress ip = format.GetAddress((long)fields[9]);
                current.DestinationIPPort = new IPEndPoint(ip, (int)fields[10]);
                int intVal = (int)fields[11];
                if (intVal == int.MaxValue)
                    intVal = 0;
                // Milliseconds to ticks, e.g. 3 ms gives 30,000 ticks; int.MaxValue has already
                // been replaced with zero.
                current.ProcessingTime = new TimeSpan(intVal * 10000L);
                long longVal = (long)fields[12];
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
                string urlString = GetString(fields[17]);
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
                current.ObjectSource = format.GetObjectSource((short)fields[19]);
                current.ResultCode = (int)fields[20];
                current.CacheInfo = (int)fields[21];
                current.Rule = GetString(fields[22]);
                current.FilterInfo = GetString(fields[23]);
                current.SourceNetwork = GetString(fields[24]);
                current.DestinationNetwork = GetString(fields[25]);
                current.ErrorInfo = (int)fields[26];
                current.Action = format.GetAction((short)fields[27]);
                return true;
            }
        }

        /// <summary>
        /// A handler for an enterprise format ISA 2004 proxy log
        /// </summary>
        class EnterpriseHandler : Handler {
            /// <summary>
            /// Create a new instance of EnterpriseHandler
            /// </summary>
            /// <param name="format">the format containing the data to parse</param>
            internal EnterpriseHandler(MsIsa2004SqlProxy format) {
                // Ties the handler to one format instance; the handler keeps no row state of its
                // own.
                this.format = format;
            }

            /// <summary>
            /// Parse the data in the field array into a proxy log
            /// </summary>
            /// <param name="fields">data retrieved from database</param>
            /// <returns>whether the parse succeeded</returns>
            internal override bool Parse(object[] fields) {
                // At least 29 columns are required, the 28 of the MSDE layout plus GmtLogTime at
                // index 28.
                if (fields.Length < 29)
                    return Issues.AddFieldCountIssue(29, fields.Length, "");
                format.current = new MSIsaProxy2004Schema();
                current.SourceIP = format.GetAddress((long)fields[0]);
                current.User = GetString(fields[1]); // uname
                current.UserAgent = GetString(fields[2]); // AgentVersion
                current.AuthorizationStatus = format.GetAuthStatus((short)fields[3]);
                current.DateTime = (DateTime)fields[4];
                current.Service = format.GetService((short)fields[5]);
                current.Server = GetString(fields[6]);
                current.ReferringServer = GetString(fields[7]);
                current.SiteName = GetString(fields[8]);
                IPAddress ip = format.GetAddress((long)fields[9]);
                current.DestinationIPPort = new IPEndPoint(ip, (int)fields[10]);
                int intVal = (int)fields[11];
                if (intVal == int.MaxValue)
                    intVal = 0;
                current.ProcessingTime = new TimeSpan(intVal * 10000L);
                long longVal = (long)fields[12];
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
                string urlString = GetString(fields[17]);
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
                current.ObjectSource = format.GetObjectSource((short)fields[19]);
                current.ResultCode = (int)fields[20];
                current.CacheInfo = (int)fields[21];
                current.Rule = GetString(fields[22]);
                current.FilterInfo = GetString(fields[23]);
                current.SourceNetwork = GetString(fields[24]);
                current.DestinationNetwork = GetString(fields[25]);
                current.ErrorInfo = (int)fields[26];
                // The action column may come back as a short code or as text; text goes through
                // short.Parse, which throws if it is not numeric.
                current.Action = (fields[27] is short) ? format.GetAction((short)fields[27]) : format.GetAction(short.Parse((string)fields[27]));
                // The extra enterprise column holds a second timestamp, kept apart from DateTime.
                current.GmtLogTime = (DateTime)fields[28];
                return true;
            }
        }
        #endregion
    }
}
