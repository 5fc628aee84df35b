/*
 * Reads a Dameware Mini Remote Control event log where each line is comma-separated with quoted
 * values, and columns are found by name rather than by position. A header line starting with a
 * quoted "Date" is passed to BuildIndex, and every later data line is then read through Get, GetIP
 * and GetInt32 by column name. Data lines that arrive before any header are reported as fatal.
 * Open creates the single schema object that every Parse call overwrites and that Current exposes,
 * and Close releases it after the base class has closed. Detect accepts any file.
 */
using System;

using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// The Dameware Mini Remote Control log file format.
    /// </summary>
    [Serializable]
    [FormatInfo("Dameware", "Dameware Mini Remote Control", "1")]
    [FormatSchema(typeof(DamewareMiniRemoteControlSchema))]
    public class DamewareMiniRemoteControlFormat : IndexedFormat
    {
        #region Variables
        /// <summary>
        /// The log schema.
        /// </summary>
        private DamewareMiniRemoteControlSchema current;
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a new instance of DamewareMiniRemoteControlFormat.
        /// </summary>
        public DamewareMiniRemoteControlFormat()
            : base()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets which object is currently being used by the format. This should be used in any recovery options (on error)
        /// to allow the loader to continue.
        /// </summary>
        public override object Current
        {
            get { return current; }
        }
        #endregion

        #region Functionality
        /// <summary>
        /// Opens this loader, using the current ConnectionString and fileLookup properties to read the file.
        /// </summary>
        /// <returns>true if successful.</returns>
        public override bool Open()
        {
            // Parse writes into this object without checking it, so it is created before the base
            // open starts reading.
            current = new DamewareMiniRemoteControlSchema();

            return base.Open();
        }

        /// <summary>
        /// Closes the loader.
        /// </summary>
        public override void Close()
        {
            base.Close();
            // After Close, Current returns null until the next Open creates a new schema.
            current = null;
        }

        /// <summary>
        /// Detects if this data format can parse the existing connection string's files.
        /// </summary>
        /// <returns></returns>
        public override bool Detect()
        {
            // There is no content check here, so every file is reported as parseable by this
            // format.
            return true;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Parses a single line from the current log file and inserts the information into the current object.
        /// </summary>
        /// <param name="line">the line that needs parsing.</param>
        /// <returns>true if a value is returned from the current variable. False if otherwise.</returns>
        protected override bool Parse(string line)
        {
            // The header row is recognised by its quoted first column name. Its quote-aware split
            // becomes the column index, and the row itself produces no record, so it returns
            // false.
            if (line.StartsWith("\"Date", StringComparison.Ordinal))
            {
                BuildIndex(LoaderSupport.ExtractQuotes(line, ","));
                return false;
            }
            else if (RequiredFieldCount < 1)
                return Issues.AddFatal("Fields list not extracted from header line");

            // Data lines are split with the same quote-aware rule as the header, so a comma inside
            // a quoted value does not move the columns that the index maps by name.
            string[] fields = LoaderSupport.ExtractQuotes(line, ",");

            #region DateTime & TimeSpan
            DateTime date;
            // Date and Time are checked separately. If either fails, an issue naming that column
            // is reported and the line is not loaded.
            if (!LoaderSupport.TryDateTime(Get(fields, "Date"), out date))
            {
                return Issues.AddIssue("Date", Get(fields, "Date"), line);
            }

            TimeSpan time;
            if (!TimeSpan.TryParse(Get(fields, "Time"), out time))
            {
                return Issues.AddIssue("Time", Get(fields, "Time"), line);
            }

            // Only the calendar day of the parsed Date is kept, and the Time span is added to it.
            // A Time of 13:45:10 gives that day at 13:45:10, whatever time part the Date column
            // may hold.
            current.DateTime = date.Date + time;
            #endregion

            // Text columns are copied exactly as Get returns them, with no placeholder or trimming
            // rules applied here.
            current.ReportingHost = Get(fields, "ReportingHost");
            current.ReportingHostIPAddress = GetIP(fields, "ReportingHostIPAddress");
            current.EventID = GetInt32(fields, "EventID");
            current.Description = Get(fields, "Description");
            current.ComputerName = Get(fields, "ComputerName");
            current.UserID = Get(fields, "UserID");
            current.LogonAsID = Get(fields, "LogonAsID");
            current.Domain = Get(fields, "Domain");
            current.DesktopUserID = Get(fields, "DesktopUserID");
            current.DesktopName = Get(fields, "DesktopName");
            current.SystemSettingsUsing = Get(fields, "SystemSettingsUsing");
            current.DesktopState = Get(fields, "DesktopState");
            string temp = Get(fields, "PermissionRequired");
            // Yes/no columns become booleans. A value is true only if it equals "yes" or "true"
            // ignoring case, so "YES" and "True" give true, while "no", "1" or an empty value give
            // false. ProxyHostUsed, Registered and WTSSession below use the same rule.
            current.PermissionRequired = (temp.Length > 0) && ((string.Compare(temp, "yes", true) == 0) || (string.Compare(temp, "true", true) == 0));
            current.AccessApprovedBy = Get(fields, "AccessApprovedBy");
            current.AccessDeclinedBy = Get(fields, "AccessDeclinedBy");
            current.AccessRequestTimeout = Get(fields, "AccessRequestTimeout");
            current.AccessRequestDisconnected = Get(fields, "AccessRequestDisconnected");
            current.PSProductID = Get(fields, "PSProductID");
            current.OSRegisteredOwner = Get(fields, "OSRegisteredOwner");
            current.OSRegisteredOrg = Get(fields, "OSRegisteredOrg");
            current.HostNameFromPeer = Get(fields, "HostNameFromPeer");
            current.IPAddressesFromPeer = Get(fields, "IPAddressesFromPeer");
            current.PeerName = Get(fields, "PeerName");
            current.PeerIPAddress = GetIP(fields, "PeerIPAddress");
            current.ProtocolVersionDWRCC = Get(fields, "ProtocolVersionDWRCC.EXE");
            current.ProtocolVersionDWRCS = Get(fields, "ProtocolVersionDWRCS.EXE");
            current.ProductVersionDWRCC = Get(fields, "ProductVersionDWRCC.EXE");
            temp = Get(fields, "ProxyHostUsed");
            current.ProxyHostUsed = (temp.Length > 0) && ((string.Compare(temp, "yes", true) == 0) || (string.Compare(temp, "true", true) == 0));
            current.ProxyHost = Get(fields, "ProxyHost");
            current.ProxyDestinationPort = GetInt32(fields, "ProxyDestinationPort");
            current.ProxyCallbackPort = GetInt32(fields, "ProxyCallbackPort");
            current.AuthenticationType = Get(fields, "AuthenticationType");
            current.LastErrorCode = GetInt32(fields, "LastErrorCode");
            current.LastErrorCodeWSA = GetInt32(fields, "LastErrorCodeWSA");
            current.PortNumber = GetInt32(fields, "PortNumber");
            current.HostIPAddress = GetIP(fields, "HostIPAddress");
            current.HostName = Get(fields, "HostName");
            current.AbsoluteTimeoutSetting = GetInt32(fields, "AbsoluteTimeoutSetting");
            current.ConnectLogonTimeoutSetting = GetInt32(fields, "Connect/LogonTimeoutSetting");
            current.AccessCheck = Get(fields, "AccessCheck");
            temp = Get(fields, "Registered");
            current.Registered = (temp.Length > 0) && ((string.Compare(temp, "yes", true) == 0) || (string.Compare(temp, "true", true) == 0));
            temp = Get(fields, "WTSSession");
            current.WTSSession = (temp.Length > 0) && ((string.Compare(temp, "yes", true) == 0) || (string.Compare(temp, "true", true) == 0));
            current.KeyExchange = Get(fields, "KeyExchange");
            current.Encryption = Get(fields, "Encryption");
            current.Hashing = Get(fields, "Hashing");
            current.UsedSharedSecret = Get(fields, "UsedSharedSecret");
            current.Registration = Get(fields, "Registration");

            // Returning true marks the line as having produced a filled record in Current.
            return true;
        }
        #endregion
    }
}
