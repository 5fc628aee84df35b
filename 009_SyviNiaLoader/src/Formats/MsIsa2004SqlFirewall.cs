using System;
using System.Text;
using System.Net;
using Microsoft.Win32;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats {
    /// <summary>
    /// An ISA 2004 firewall log file stored in a SQL database
    /// </summary>
    [FormatInfo("Microsoft ISA", "ISA 2004/2006 Firewall", "1.0")]
    [FormatSchema(typeof(MSIsaFirewall2004Schema))]
    [Serializable]
    public class MsIsa2004SqlFirewall : MsIsaSqlBase {
        /// <summary>
        /// Chosen in Open from the columns present, so Parse must not run before a successful Open.
        /// </summary>
        Handler handler;
        /// <summary>
        /// Rebuilt on every row by the active handler; it may hold a partly filled entry after a
        /// rejected row.
        /// </summary>
        private MSIsaFirewall2004Schema current;

        /// <summary>
        /// Create a new instance of MsIsa2004SqlFirewall
        /// </summary>
        public MsIsa2004SqlFirewall() {
        }

        #region Detection

        /// <summary>
        /// Detect if the format connected to is an ISA 2004 firewall log
        /// </summary>
        /// <returns>whether the connection is of this type</returns>
        public override bool Detect() {
            // Opens only to inspect the columns and always closes again, even when the lookup
            // throws.
            Open();
            try {
                // A SourceNetwork column marks the source as this firewall layout.
                return GetOrdinal("SourceNetwork") > -1;
            } finally {
                Close();
            }
        }

        #endregion

        /// <summary>
        /// Open the ISA 2004 firewall log
        /// </summary>
        /// <returns>whether the file was opened successfully</returns>
        public override bool Open() {
            // The handler is chosen only after the base connection opens.
            if (!base.Open())
                return false;
            // open state
            int logDateField = GetOrdinal("logDate");
            // The logTime ordinal is read but ignored; only logDate and GmtLogTime decide the
            // handler.
            int logTimeField = GetOrdinal("logTime");
            // logDate present means the standard layout, no GmtLogTime means MSDE, and otherwise
            // enterprise.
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
        /// Parse the values pulled from the database as a firewall log entry
        /// </summary>
        /// <param name="fields">values representing a firewall log entry</param>
        /// <returns>whether the entry was parsed successfully</returns>
        protected override bool Parse(object[] fields) {
            // Delegates per row to the handler chosen in Open.
            return handler.Parse(fields);
        }

        /// <summary>
        /// The current log entry
        /// </summary>
        public override object Current {
            get {
                return current;
            }
        }

        #region ComplexHandlers

        /// <summary>
        /// The base handler for specific sub-types of ISA 2004 firewall logs
        /// </summary>
        abstract class Handler {
            /// <summary>
            /// The format being loaded
            /// </summary>
            internal MsIsa2004SqlFirewall format;

            /// <summary>
            /// Parse the data in the field array into firewall log fields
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
            /// The current firewall log entry in the format
            /// </summary>
            protected MSIsaFirewall2004Schema current {
                // Read-only view of the owner's entry; handlers assign a new entry through
                // format.current.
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
        /// A handler for a standard format ISA 2004 firewall log
        /// </summary>
        class StandardHandler : Handler {
            /// <summary>
            /// Create a new instance of StandardHandler
            /// </summary>
            /// <param name="format">the format containing the data to parse</param>
            internal StandardHandler(MsIsa2004SqlFirewall format) {
                this.format = format;
            }

            /// <summary>
            /// Parse the data in the field array into a firewall log
            /// </summary>
            /// <param name="fields">data retrieved from database</param>
            /// <returns>whether the parse succeeded</returns>
            internal override bool Parse(object[] fields) {
                // The standard firewall layout needs exactly 31 columns.
                if (fields.Length != 31)
                    return Issues.AddFieldCountIssue(31, fields.Length, "");
                format.current = new MSIsaFirewall2004Schema();
                current.Computer = GetString(fields[0]);
                // Date comes from column 1 and only the time of day from column 2, e.g. 2005-03-01
                // + 09:15:00 gives 2005-03-01 09:15:00.
                current.DateTime = ((DateTime)fields[1]).Date + ((DateTime)fields[2]).TimeOfDay;
                current.Protocol = GetString(fields[3]);
                IPAddress ip;
                IPEndPoint point;
                // The source must parse as an address with a port; otherwise the row is reported
                // and stops.
                if (!LoaderSupport.TryParseIPEndPoint(GetString(fields[4]), out point))
                    return Issues.AddIssue("Source", GetString(fields[4]), "");
                current.SourceIPPort = point;
                // A destination without a port is still accepted as a bare address with port 0.
                if (!LoaderSupport.TryParseIPEndPoint(GetString(fields[5]), out point)) {
                    if (!IPAddress.TryParse(GetString(fields[5]), out ip))
                        return Issues.AddIssue("Destination", GetString(fields[5]), "");
                    point = new IPEndPoint(ip, 0);
                }
                current.DestinationIPPort = point;
                if (!IPAddress.TryParse(GetString(fields[6]), out ip))
                    return Issues.AddIssue("ClientIP", GetString(fields[6]), "");
                current.ClientIP = ip;
                current.SourceNetwork = GetString(fields[7]);
                current.DestNetwork = GetString(fields[8]);
                current.Action = GetString(fields[9]);
                current.Status = (int)fields[10];
                current.Rule = GetString(fields[11]);
                current.AppProtocol = GetString(fields[12]);
                current.BiDirectional = GetString(fields[13]);
                // Byte counters arrive as double in this layout and are truncated to long before
                // the "no value" check.
                long longVal = (long)(double)fields[14];
                // long.MaxValue is treated as "no value" and stored as zero.
                if (longVal == long.MaxValue)
                    longVal = 0;
                current.BytesSent = longVal;
                longVal = (long)(double)fields[15];
                if (longVal == long.MaxValue)
                    longVal = 0;
                current.BytesSentInter = longVal;
                longVal = (long)(double)fields[16];
                if (longVal == long.MaxValue)
                    longVal = 0;
                current.BytesReceived = longVal;
                longVal = (long)(double)fields[17];
                if (longVal == long.MaxValue)
                    longVal = 0;
                current.BytesRecInter = longVal;
                // Only the external sent and received counts make up Size; the Inter counters are
                // left out.
                current.Size = current.BytesSent + current.BytesReceived;
                int intVal = (int)fields[18];
                if (intVal == int.MaxValue)
                    intVal = 0;
                // Milliseconds to ticks, e.g. 1,500 ms gives 15,000,000 ticks.
                current.ConnectionTime = new TimeSpan(intVal * 10000L);
                intVal = (int)fields[19];
                if (intVal == int.MaxValue)
                    intVal = 0;
                current.ConnectionTimeInter = new TimeSpan(intVal * 10000L);
                current.SourceProxy = GetString(fields[20]);
                current.DestProxy = GetString(fields[21]);
                current.SourceName = GetString(fields[22]);
                current.DestName = GetString(fields[23]);
                current.Username = GetString(fields[24]);
                current.Agent = GetString(fields[25]);
                current.SessionID = (int)fields[26];
                current.ConnectionID = (int)fields[27];
                current.Interface = GetString(fields[28]);
                current.IPHeader = GetString(fields[29]);
                current.ProtocolPayload = GetString(fields[30]);
                return true;
            }
        }

        /// <summary>
        /// A handler for a MSDE format ISA 2004 firewall log
        /// </summary>
        class StandardMsdeHandler : Handler {
            /// <summary>
            /// Create a new instance of StandardMsdeHandler
            /// </summary>
            /// <param name="format">the format containing the data to parse</param>
            internal StandardMsdeHandler(MsIsa2004SqlFirewall format) {
                // Ties the handler to one format instance; the handler keeps no row state of its
                // own.
                this.format = format;
            }

            /// <summary>
            /// Parse the data in the field array into a firewall log
            /// </summary>
            /// <param name="fields">data retrieved from database</param>
            /// <returns>whether the parse succeeded</returns>
            internal override bool Parse(object[] fields) {
                // The MSDE firewall layout needs exactly 32 columns, because address and port sit
                // in separate columns.
                if (fields.Length != 32)
                    return Issues.AddFieldCountIssue(32, fields.Length, "");
                format.current = new MSIsaFirewall2004Schema();
                current.Computer = GetString(fields[0]);
                current.DateTime = (DateTime)fields[1];
                current.Protocol = GetString(fields[2]);
                // Integer addresses go through GetAddress and ports are separate int columns; a
                // port outside 0 to 65535 throws.
                current.SourceIPPort = new IPEndPoint(format.GetAddress((long)fields[3]), (int)fields[4]);
                current.DestinationIPPort = new IPEndPoint(format.GetAddress((long)fields[5]), (int)fields[6]);
                current.ClientIP = format.GetAddress((long)fields[7]);
                current.SourceNetwork = GetString(fields[8]);
                current.DestNetwork = GetString(fields[9]);
                current.Action = format.GetAction((short)fields[10]);
                current.Status = (int)fields[11];
                current.Rule = GetString(fields[12]);
                current.AppProtocol = GetString(fields[13]);
                // Coded columns arrive as short and are mapped to text by the format.
                current.BiDirectional = format.GetBidirectional((short)fields[14]);
                // Byte counters are native longs here, unlike the double columns in the standard
                // layout.
                long longVal = (long)fields[15];
                if (longVal == long.MaxValue)
                    longVal = 0;
                current.BytesSent = longVal;
                longVal = (long)fields[16];
                if (longVal == long.MaxValue)
                    longVal = 0;
                current.BytesSentInter = longVal;
                longVal = (long)fields[17];
                if (longVal == long.MaxValue)
                    longVal = 0;
                current.BytesReceived = longVal;
                longVal = (long)fields[18];
                if (longVal == long.MaxValue)
                    longVal = 0;
                current.BytesRecInter = longVal;
                // Only the external sent and received counts make up Size.
                current.Size = current.BytesSent + current.BytesReceived;
                int intVal = (int)fields[19];
                if (intVal == int.MaxValue)
                    intVal = 0;
                current.ConnectionTime = new TimeSpan(intVal * 10000L);
                intVal = (int)fields[20];
                if (intVal == int.MaxValue)
                    intVal = 0;
                current.ConnectionTimeInter = new TimeSpan(intVal * 10000L);
                current.SourceProxy = GetString(fields[21]);
                current.DestProxy = GetString(fields[22]);
                current.SourceName = GetString(fields[23]);
                current.DestName = GetString(fields[24]);
                current.Username = GetString(fields[25]);
                current.Agent = GetString(fields[26]);
                current.SessionID = (int)fields[27];
                current.ConnectionID = (int)fields[28];
                current.Interface = GetString(fields[29]);
                current.IPHeader = GetString(fields[30]);
                current.ProtocolPayload = GetString(fields[31]);
                return true;
            }
        }

        /// <summary>
        /// A handler for an enterprise format ISA 2004 firewall log
        /// </summary>
        class EnterpriseHandler : Handler {
            /// <summary>
            /// Create a new instance of EnterpriseHandler
            /// </summary>
            /// <param name="format">the format containing the data to parse</param>
            internal EnterpriseHandler(MsIsa2004SqlFirewall format) {
                // Ties the handler to one format instance; the handler keeps no row state of its
                // own.
                this.format = format;
            }

            /// <summary>
            /// Parse the data in the field array into a firewall log
            /// </summary>
            /// <param name="fields">data retrieved from database</param>
            /// <returns>whether the parse succeeded</returns>
            internal override bool Parse(object[] fields) {
                // The enterprise layout needs exactly 33 columns: the 32 of the MSDE layout plus
                // GmtLogTime.
                if (fields.Length != 33)
                    return Issues.AddFieldCountIssue(33, fields.Length, "");
                format.current = new MSIsaFirewall2004Schema();
                current.Computer = GetString(fields[0]);
                current.DateTime = (DateTime)fields[1];
                current.Protocol = GetString(fields[2]);
                current.SourceIPPort = new IPEndPoint(format.GetAddress((long)fields[3]), (int)fields[4]);
                current.DestinationIPPort = new IPEndPoint(format.GetAddress((long)fields[5]), (int)fields[6]);
                current.ClientIP = format.GetAddress((long)fields[7]);
                current.SourceNetwork = GetString(fields[8]);
                current.DestNetwork = GetString(fields[9]);
                current.Action = format.GetAction((short)fields[10]);
                current.Status = (int)fields[11];
                current.Rule = GetString(fields[12]);
                current.AppProtocol = GetString(fields[13]);
                current.BiDirectional = format.GetBidirectional((short)fields[14]);
                long longVal = (long)fields[15];
                if (longVal == long.MaxValue)
                    longVal = 0;
                current.BytesSent = longVal;
                longVal = (long)fields[16];
                if (longVal == long.MaxValue)
                    longVal = 0;
                current.BytesSentInter = longVal;
                longVal = (long)fields[17];
                if (longVal == long.MaxValue)
                    longVal = 0;
                current.BytesReceived = longVal;
                longVal = (long)fields[18];
                if (longVal == long.MaxValue)
                    longVal = 0;
                current.BytesRecInter = longVal;
                current.Size = current.BytesReceived + current.BytesSent;
                int intVal = (int)fields[19];
                if (intVal == int.MaxValue)
                    intVal = 0;
                current.ConnectionTime = new TimeSpan(intVal * 10000L);
                intVal = (int)fields[20];
                if (intVal == int.MaxValue)
                    intVal = 0;
                current.ConnectionTimeInter = new TimeSpan(intVal * 10000L);
                current.SourceProxy = GetString(fields[21]);
                current.DestProxy = GetString(fields[22]);
                current.SourceName = GetString(fields[23]);
                current.DestName = GetString(fields[24]);
                current.Username = GetString(fields[25]);
                current.Agent = GetString(fields[26]);
                current.SessionID = (int)fields[27];
                current.ConnectionID = (int)fields[28];
                current.Interface = GetString(fields[29]);
                current.IPHeader = GetString(fields[30]);
                current.ProtocolPayload = GetString(fields[31]);
                // The extra enterprise timestamp is kept apart from DateTime.
                current.GmtLogTime = (DateTime)fields[32];
                return true;
            }
        }
        #endregion
    }
}
