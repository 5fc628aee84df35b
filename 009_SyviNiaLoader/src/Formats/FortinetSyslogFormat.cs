/*
 * Reads firewall syslog lines made of key=value pairs and turns each into a typed record for one
 * of the listed schemas. Parse cleans the raw text (relay prefixes, a repeated time key,
 * device-name key spellings, spaces inside a comma-delimited time), hands it to the base class's
 * Extract, supplies a date and time when they are missing, and then picks a category parser from
 * the type and subtype fields. Every category parser writes into one record created by Open and
 * reused for each later line of that category, then points Current at it. Open must run before
 * parsing and Close releases the records and the web-filter running totals. Parse records failures
 * through Issues and does not let exceptions out.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Net;
using SyviNia.Library;

using SyviNia.Loader.Formats.Schemas;

#endregion

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// The FormatSchema attributes name the record types Current can return; each one has a
    /// matching field below that Open creates and a parser that fills it.
    /// </summary>
    [Serializable]
    [FormatInfo( "Fortinet", "Fortinet", "" )]
    [FormatSchema( typeof( FortinetAntiSpamSchema ) )]
    [FormatSchema( typeof( FortinetAntivirusSchema ) )]
    [FormatSchema( typeof( FortinetAttackSchema ) )]
    [FormatSchema( typeof( FortinetContentpop3Schema ) )]
    [FormatSchema( typeof( FortinetContentHTTPSchema ) )]
    [FormatSchema( typeof( FortinetEventSchema ) )]
    [FormatSchema( typeof( FortinetIMP2PSchema ) )]
    [FormatSchema( typeof( FortinetTrafficSchema ) )]
    [FormatSchema( typeof( FortinetVOIPSchema ) )]
    [FormatSchema( typeof( FortinetWebFilterSchema ) )]
    [FormatSchema( typeof( FortinetFortigate200BSchema ) )]
    [FormatSchema( typeof( FortinetHeaderSchema ) )]
    [FormatSchema( typeof( FortinetDataLeakSchema ) )]
    [FormatSchema( typeof( FortinetApplicationControlSchema ) )]
    public class FortinetSyslogFormat : KeyValueFormat
    {
        #region Contructors

        /// <summary>
        /// Builds nothing; all parsing state is created in Open, so an instance cannot parse until
        /// Open has run.
        /// </summary>
        public FortinetSyslogFormat()
        {
        }

        #endregion

        #region Fields

        /// <summary>
        /// One record instance per category, created in Open and refilled by its parser for every
        /// matching line; a property the parser does not assign keeps whatever an earlier line put
        /// there.
        /// </summary>
        private FortinetAntiSpamSchema currentAntiSpam;
        private FortinetAntivirusSchema currentAntiVirus;
        private FortinetAttackSchema currentAttack;
        private FortinetContentpop3Schema currentPop3;
        private FortinetContentHTTPSchema currentHttp;
        private FortinetEventSchema currentEvent;
        private FortinetIMP2PSchema currentIMP2;
        private FortinetTrafficSchema currentTraffic;
        private FortinetVOIPSchema currentVOIP;
        private FortinetWebFilterSchema currentWebFilter;
        private FortinetFortigate200BSchema current200B;
        private FortinetHeaderSchema currentHead;
        private FortinetApplicationControlSchema currentApp;
        private FortinetDataLeakSchema currentData;

        /// <summary>
        /// The record filled by the latest successful parse, null after Open and Close; a line that
        /// fails leaves it pointing at the previous record.
        /// </summary>
        private object current;

        #endregion

        #region Nested Types

        /// <summary>
        /// Chooses which group of alias keys GetIPEndPoint reads: source, destination or translated
        /// address and port.
        /// </summary>
        private enum IPType
        {
            Source, Dest, Trans
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Hands out a reference to a shared per-category record, not a copy, so it must be
        /// consumed before the next Parse refills that record.
        /// </summary>
        public override object Current
        {
            get { return current; }
        }

        /// <summary>
        /// Last cumulative sent and received byte counts per web-filter serial, used by
        /// ParseWebFilterMsg to turn running totals into per-line amounts; it lives from Open to
        /// Close and gains one entry per distinct nonzero serial.
        /// </summary>
        private Dictionary<long, OrigSize> sizeIssue;

        /// <summary>
        /// Stored totals for one serial; both values are replaced each time a later line with that
        /// serial is seen.
        /// </summary>
        private class OrigSize
        {
            internal long Sent;
            internal long Received;
        }

        /// <summary>
        /// Creates a fresh record for every category and an empty running-total table before
        /// opening the base, so totals from an earlier session do not carry into a new one; returns
        /// the base class's result.
        /// </summary>
        public override bool Open()
        {
            currentAntiSpam = new FortinetAntiSpamSchema();
            currentAntiVirus = new FortinetAntivirusSchema();
            currentAttack = new FortinetAttackSchema();
            currentPop3 = new FortinetContentpop3Schema();
            currentHttp = new FortinetContentHTTPSchema();
            currentEvent = new FortinetEventSchema();
            currentIMP2 = new FortinetIMP2PSchema();
            currentTraffic = new FortinetTrafficSchema();
            currentVOIP = new FortinetVOIPSchema();
            currentWebFilter = new FortinetWebFilterSchema();
            current200B = new FortinetFortigate200BSchema();
            currentHead = new FortinetHeaderSchema();
            currentApp = new FortinetApplicationControlSchema();
            currentData = new FortinetDataLeakSchema();

            // No record is available until the first line parses.
            current = null;

            sizeIssue = new Dictionary<long, OrigSize>();

            return base.Open();
        }
        /// <summary>
        /// Closes the base first, then releases Current, every record and the running-total table;
        /// Open must run again before further parsing.
        /// </summary>
        public override void Close()
        {
            base.Close();

            current = null;
            currentAntiSpam = null;
            currentAntiVirus = null;
            currentAttack = null;
            currentHttp = null;
            currentIMP2 = null;
            currentPop3 = null;
            currentTraffic = null;
            currentVOIP = null;
            currentWebFilter = null;
            currentEvent = null;
            current200B = null;
            currentHead = null;
            currentApp = null;
            currentData = null;
            sizeIssue = null;
        }

        /// <summary>
        /// Accepts any input without examining it; Parse then rejects lines that have no type key.
        /// </summary>
        public override bool Detect()
        {
            // Last Detector
            return true;
        }

        /// <summary>
        /// Turns one raw line into a record: filters noise, normalises the text, extracts key/value
        /// pairs, supplies a missing date and time, then dispatches on type and subtype. Returns
        /// false for skipped lines, the issue call's result for rejected ones and the category
        /// parser's result otherwise; any exception inside is recorded against OriginalLogLine and
        /// yields false.
        /// </summary>
        protected override bool Parse( string line )
        {
            try
            {
                // Two status messages from the syslog daemon itself are skipped without recording
                // an issue.
                if ( line.Contains( "This is a test message from Kiwi Syslog Daemon" ) )
                    return false;
                if ( line.Contains( "Listening for Syslog messages" ) )
                    return false;
                // Bad line, so skip
                if ( line.Contains( "type=" ) == false )
                    return AddIssue();

                // A leading quote followed by a space is cut off so the first key does not start
                // with the quote.
                if ( line.StartsWith( "\" ", StringComparison.Ordinal ) )
                    line = line.Substring( 2 );

                var i = 0;
                // A relay prefix is cut up to and including the first ']'; if there is no ']',
                // IndexOf gives -1 and Substring(0) keeps the whole line.
                if ( line.StartsWith( "WTsyslog[", StringComparison.Ordinal ) )
                {
                    i = line.IndexOf( ']' );
                    line = line.Substring( i + 1 ).Trim();
                }

                // Finds where the first key starts: from the first '=', the loop walks left to a
                // space, comma, '>', tab or quote and leaves i just past it. For
                // '<134>date=2020-01-01 ...' the '=' is at 9, the walk stops on '>' at 4 and i
                // becomes 5, so sLine starts at 'date='. Index 0 is never tested, so with no
                // delimiter the text starts at the beginning of the line.
                i = line.IndexOf( '=' );

                for ( ; i > 0; i-- )
                {
                    if ( line[i] == ' ' || line[i] == ',' || line[i] == '>' || line[i] == '\t' || line[i] == '"' )
                    {
                        i++;
                        break;
                    }
                }

                // IndexOf gives -1 when no '=' survives the prefix removal; the loop then does not
                // run and the whole line is used.
                if ( i == -1 )
                    i = 0;

                // Anything before the first key, such as a syslog priority or leading timestamp,
                // is dropped here; quotes around the whole payload are then stripped so the first
                // and last values are not quoted.
                var sLine = line.Substring( i ).Trim();

                sLine = sLine.Trim( '"' );

                // remove second time if we have it, log lines like:
                // CEF:0|Fortinet|Fortigate|v5.6.5-build1630 181210 (GA)|13|01053|HTTP.URI.SQL.Injection|6|deviceExternalId=FG200FxxxxxX src=203.0.113.25
                if ( sLine.Contains( "time=" ) )
                {
                    // startTime points just past the first ' time='. Tracing 'a=1 time=10:00 b=2
                    // time=11:00 c=3': startTime is 9, the remainder has ' time=' at 9, and
                    // Remove(3, 15) deletes ' time=10:00 b=2', leaving 'a=1 time=11:00 c=3'. Every
                    // pair between the two time keys is dropped together with the first time.
                    var startTime = sLine.IndexOf( " time=", StringComparison.Ordinal ) + 6;
                    var remainder = sLine.Substring( startTime );
                    if ( remainder.Contains( " time=" ) )
                    {
                        var pos = remainder.IndexOf( " time=", StringComparison.Ordinal );
                        sLine = sLine.Remove( startTime - 6, 6 + pos );
                    }
                }

                // Normalises the device-name key: a doubled 'devname=devname=' collapses to one,
                // otherwise 'dev_name=' is renamed; Replace changes every occurrence in the line.
                if ( sLine.Contains( "devname=devname=" ) )
                    sLine = sLine.Replace( "devname=devname=", "devname=" );
                else if ( sLine.Contains( "dev_name=" ) )
                    sLine = sLine.Replace( "dev_name=", "devname=" );

                // Lines with no device-name key take it from 'host='; Replace rewrites every
                // 'host=' substring in the line.
                if ( !sLine.Contains( "devname=" ) && sLine.Contains( "host=" ) )
                    sLine = sLine.Replace( "host=", "devname=" );

                // In comma-separated lines the time value may contain spaces, which Extract would
                // treat as separators. The fragment from ',time=' up to the next comma has its
                // spaces removed, so ',time=10:15 :30,' becomes ',time=10:15:30,'; Replace applies
                // to every identical fragment. With no following comma the line is left alone.
                var datetimeIndex = sLine.IndexOf( ",time=", StringComparison.Ordinal );
                if ( datetimeIndex > -1 )
                {
                    var nextSpaceIndex = sLine.IndexOf( ',', datetimeIndex + 1 );
                    if ( nextSpaceIndex != -1 )
                    {
                        var timeFragment = sLine.Substring( datetimeIndex, nextSpaceIndex - datetimeIndex );
                        if ( timeFragment.Contains( " " ) )
                        {
                            sLine = sLine.Replace( timeFragment, timeFragment.Replace( " ", "" ) );
                        }
                    }
                }

                // Splits on both spaces and commas so space-separated and comma-separated layouts
                // go through one call, with '=' between key and value; the '\0' and '"' arguments
                // are passed to the base class as given. A line that yields no pairs returns false
                // without an issue.
                var delim = new[] { " ", "," };
                Extract( sLine, delim, "=", '\0', '"' );
                if ( FieldCount == 0 )
                    return false;

                // Note: Some of the older syslogs do not contain a date/time
                // so we insert it
                try
                {
                    // Three cases follow: with a date key nothing changes; with neither date nor
                    // time both are cut from the start of the raw line; with time but no date and
                    // no slogtime the time value is split at its first space. Any exception here,
                    // such as a time value without a space, becomes a 'DateTime not found.' issue
                    // instead of reaching the outer catch.
                    if ( !Contains( "date" ) )
                    {
                        if ( !Contains( "time" ) )
                        {
                            // Uses OriginalLogLine because any leading timestamp was dropped when
                            // sLine was cut to its first key. Only the 9 characters of the prefix
                            // are removed here, not the text up to ']'.
                            var line2 = OriginalLogLine;
                            if ( line2.StartsWith( "WTsyslog[", StringComparison.Ordinal ) )
                                line2 = line2.Substring( 9 ).Trim();

                            if ( line2.StartsWith( "\" ", StringComparison.Ordinal ) )
                                line2 = line2.Substring( 2 );

                            var startpos = 0;

                            var front = " ";
                            // The date candidate is the text up to the first space: '2020-01-01
                            // 10:00:00 devname=fw' gives '2020-01-01'. With no space at all
                            // IndexOf returns -1 and Substring throws, which the catch below
                            // reports.
                            var strDate = line2.Substring( startpos, line2.IndexOf( front, StringComparison.Ordinal ) );
                            DateTime x;
                            // If the token does not parse under UserDateTimeFormat, the separator
                            // becomes a comma and the date becomes the text before the first
                            // comma; with no comma the space token is kept, but the separator is
                            // still the comma.
                            if ( !LoaderSupport.TryDateTime( strDate, UserDateTimeFormat, out x ) )
                            {
                                front = ",";
                                if ( line2.IndexOf( front, StringComparison.Ordinal ) > -1 )
                                {
                                    strDate = line2.Substring( startpos, line2.IndexOf( front, StringComparison.Ordinal ) );
                                }
                            }

                            // + 1 for the comma.
                            startpos = line2.IndexOf( front, StringComparison.Ordinal ) + 1;

                            // A token beginning with 'profile=' is a key/value pair rather than a
                            // timestamp and is not stored as the date; any other token is stored
                            // without further validation.
                            if ( !strDate.StartsWith( "profile=", StringComparison.Ordinal ) )
                            {
                                fieldIndexes.Add( "date", strDate );
                            }

                            // The time is the text between the first and second separator, added
                            // only when a second separator exists; for '2020-01-01 10:00:00
                            // devname=fw' it is '10:00:00'. When the separator became a comma but
                            // the line has none, startpos is 0, no comma is found and no time is
                            // added.
                            if ( line2.IndexOf( front, startpos, StringComparison.Ordinal ) > -1 )
                            {
                                strDate = line2.Substring( startpos, line2.IndexOf( front, startpos, StringComparison.Ordinal ) - startpos );
                                fieldIndexes.Add( "time", strDate );
                            }
                        }
                        else if ( !Contains( "slogtime" ) ) // Intrusion detection, with a messed-up original timestamp, and a time field
                        {
                            // Note: For some reason Fortinet does not contain a date in some
                            // spots but there is a datetime field.
                            // ex. id=18432 time="2008-07-12 02:15:28"
                            // so the time field is split into date and time here.
                            var sTime = Field( "time" );
                            // Splits the combined value at its first space; the old time key is
                            // removed before the two new keys are added so later Field calls see
                            // only the split values. A value without a space makes IndexOf return
                            // -1 and Substring throw.
                            var sOldTime = sTime.Substring( 0, sTime.IndexOf( ' ' ) );

                            fieldIndexes.Remove( "time" );

                            fieldIndexes.Add( "date", sOldTime );
                            fieldIndexes.Add( "time", sTime.Substring( sTime.IndexOf( ' ' ) + 1 ) );
                        }
                    }
                }
                catch
                {
                    // The issue call's result becomes Parse's result for this line.
                    return Issues.AddIssue( "DateTime not found.", "", OriginalLogLine );
                }

                // The first matching branch wins. Because && binds tighter than ||, each test
                // reads 'type is X, or type is utm and subtype is X'. A utm line whose subtype
                // matches no branch falls through to ParseMsg.
                if ( Field( "type" ) == "traffic" || Field( "type" ) == "utm" && Field( "subtype" ) == "traffic" )
                    return ParseTrafficMsg();
                if ( Field( "type" ) == "event" || Field( "type" ) == "utm" && Field( "subtype" ) == "event" )
                    return ParseEventMsg();
                // Both the 'app-crtl' and 'app-ctrl' type spellings reach ParseApp.
                if ( Field( "type" ) == "app-crtl" || Field( "type" ) == "app-ctrl" || Field( "type" ) == "utm" && Field( "subtype" ) == "app-ctrl" )
                    return ParseApp();
                if ( Field( "type" ) == "dlp" || Field( "type" ) == "utm" && Field( "subtype" ) == "dlp" )
                    return ParseData();
                // Content logs carry most values as positional text rather than keys, so their
                // parsers receive the cleaned line itself.
                if ( Field( "type" ) == "contentlog" )
                {
                    if ( Field( "subtype" ) == "POP3" )
                        return ParseContentPop3Msg( sLine );
                    // HTTP content lines with a sent or sentbyte key are read by key in
                    // ParseFortigate200B, others positionally. The test runs on OriginalLogLine
                    // and needs a space before the key, so a key at the very start of the line
                    // does not count. The else belongs to the inner if.
                    if ( Field( "subtype" ) == "HTTP" )
                        if ( OriginalLogLine.Contains( " sent=" ) || OriginalLogLine.Contains( " sentbyte=" ) )
                            return ParseFortigate200B( sLine );
                        else
                            return ParseContentHttpMsg( sLine );
                    // Content logs with any other subtype keep only the shared header fields.
                    return ParseMsg();
                }
                if ( Field( "type" ) == "virus" || Field( "type" ) == "utm" && Field( "subtype" ) == "virus" )
                    return ParseVirusMsg();
                if ( Field( "type" ) == "webfilter" || Field( "type" ) == "utm" && Field( "subtype" ) == "webfilter" )
                    return ParseWebFilterMsg();
                if ( Field( "type" ) == "im" || Field( "type" ) == "utm" && Field( "subtype" ) == "im" )
                    return ParseIMP2PMsg();
                if ( Field( "type" ) == "voip" || Field( "type" ) == "utm" && Field( "subtype" ) == "voip" )
                    return ParseVOIPMsg();
                if ( Field( "type" ) == "emailfilter" || Field( "type" ) == "utm" && Field( "subtype" ) == "emailfilter" )
                    return ParseAntiSpamMsg();
                // Both 'ids' and 'ips', plain or under utm, go to the attack parser.
                if ( Field( "type" ) == "ids" || Field( "type" ) == "ips" || Field( "type" ) == "utm" && Field( "subtype" ) == "ids" || Field( "type" ) == "utm" && Field( "subtype" ) == "ips" )
                    return ParseAttackMsg();

                // Used for Event messages
                return ParseMsg();
            }
            catch ( Exception caughtException )
            {
                // Catches anything thrown by cleaning, extraction or a category parser, such as
                // Substring on a missing delimiter or IPEndPoint on a port outside 0-65535; the
                // raw line is recorded and Current keeps its previous value.
                Issues.Add( new Issue( caughtException, OriginalLogLine ) );
                return false;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Records the raw line as unsupported and returns the issue collection's result, which
        /// callers pass back as their own.
        /// </summary>
        private bool AddIssue()
        {
            return Issues.AddUnsupportedLogLineIssue( OriginalLogLine );
        }

        /// <summary>
        /// Builds an endpoint from whichever alias keys are present; when several exist, the one
        /// tested last wins. An empty, 'N/A' or unparsable address gives IPHelper.Blank, and an
        /// empty or unparsable port gives 0. Every path that reaches the end returns true; a
        /// numeric port outside 0-65535 makes the IPEndPoint constructor throw, which Parse
        /// catches.
        /// </summary>
        private bool GetIPEndPoint( IPType switcher, out IPEndPoint returnValue )
        {
            var address = IPHelper.Blank;
            var port = 0;
            var value = "";
            returnValue = null;
            switch ( switcher )
            {
                case IPType.Source:
                    // srcip beats saddr, which beats src.
                    value = Field( "src" );
                    if ( Contains( "saddr" ) )
                        value = Field( "saddr" );

                    if ( Contains( "srcip" ) )
                        value = Field( "srcip" );
                    // IPAddress.TryParse leaves null in address on failure, so it is reset to
                    // Blank; empty and 'N/A' skip parsing and keep the Blank set at the start.
                    if ( value != ""
                        && value != "N/A"
                        && IPAddress.TryParse( value, out address ) == false )
                    {
                        address = IPHelper.Blank;
                    }

                    // srcport beats sport; int.TryParse already yields 0 on failure, and an empty
                    // value keeps the initial 0.
                    value = Field( "sport" );
                    if ( Contains( "srcport" ) )
                        value = Field( "srcport" );
                    if ( value != "" && int.TryParse( value, out port ) == false )
                        port = 0;
                    break;
                // Same rules as the source: dstip beats daddr, which beats dst, and dstport beats
                // dport.
                case IPType.Dest:
                    value = Field( "dst" );
                    if ( Contains( "daddr" ) )
                        value = Field( "daddr" );
                    if ( Contains( "dstip" ) )
                        value = Field( "dstip" );
                    if ( value != "" && value != "N/A" && IPAddress.TryParse( value, out address ) == false )
                    {
                        address = IPHelper.Blank;
                    }

                    value = Field( "dport" );
                    if ( Contains( "dstport" ) )
                        value = Field( "dstport" );
                    if ( value != "" && int.TryParse( value, out port ) == false )
                        port = 0;
                    break;
                // Translated endpoint: tranip beats tran_ip, which beats transip, and the port
                // keys follow the same order.
                case IPType.Trans:
                    value = Field( "transip" );
                    if ( Contains( "tran_ip" ) )
                        value = Field( "tran_ip" );
                    if ( Contains( "tranip" ) )
                        value = Field( "tranip" );
                    if ( value != "" && value != "N/A" && IPAddress.TryParse( value, out address ) == false )
                    {
                        address = IPHelper.Blank;
                    }

                    // Trailing commas are trimmed from port values so '8080,' still parses as
                    // 8080.
                    value = Field( "transport" ).TrimEnd( ',' );
                    if ( Contains( "tran_port" ) )
                        value = Field( "tran_port" ).TrimEnd( ',' );
                    if ( Contains( "tranport" ) )
                        value = Field( "tranport" ).TrimEnd( ',' );
                    if ( value != "" && int.TryParse( value, out port ) == false )
                        port = 0;
                    break;
            }

            // The port is 0 unless a valid number was read; the address falls back to Blank
            // instead of the null TryParse leaves.
            returnValue = new IPEndPoint( address, port );

            return true;
        }

        /// <summary>
        /// Fills the traffic record from key/value pairs. The timestamp comes from slogtime when it
        /// is present and there is no date key; otherwise date and time are joined with a space and
        /// parsed with UserDateTimeFormat. A timestamp that fails is the only case that ends this
        /// method with an issue; other missing or non-numeric numbers become 0.
        /// </summary>
        private bool ParseTrafficMsg()
        {
            DateTime datetime;
            // slogtime is tried with TryDateTime and then TryCheckpointDateTime; failing both
            // reports the slogtime value. The same block opens every category parser below.
            if ( Contains( "slogtime" ) && !Contains( "date" ) )
            {
                if ( !LoaderSupport.TryDateTime( Field( "slogtime" ), out datetime ) && !LoaderSupport.TryCheckpointDateTime( Field( "slogtime" ), out datetime ) )
                    return Issues.AddIssue( "slogtime", Field( "slogtime" ), OriginalLogLine );
            }
            else if ( !LoaderSupport.TryDateTime( Field( "date" ) + " " + Field( "time" ), UserDateTimeFormat, out datetime ) )
                return Issues.AddIssue( "Date and Time", Field( "date" ) + " " + Field( "time" ), OriginalLogLine );

            currentTraffic.DateTime = datetime;
            // devid overrides device_id when present; the same pattern, a newer key overriding an
            // older one, repeats for logid, level, sessionid and the other aliases below.
            currentTraffic.Device_id = Field( "device_id" );
            if ( Contains( "devid" ) )
                currentTraffic.Device_id = Field( "devid" );
            currentTraffic.Devname = Field( "devname" );
            currentTraffic.Fwver = Field( "fwver" );
            var value = Field( "log_id" );
            if ( Contains( "logid" ) )
                value = Field( "logid" );

            // A missing or non-numeric log id becomes 0.
            int number;
            if ( int.TryParse( value, out number ) == false )
                number = 0;

            currentTraffic.Log_id = number;
            currentTraffic.Type = Field( "type" );
            currentTraffic.SubType = Field( "subtype" );
            currentTraffic.VirtualDomain = Field( "vd" );
            currentTraffic.Pri = Field( "pri" );
            if ( Contains( "level" ) )
                currentTraffic.Pri = Field( "level" );

            value = Field( "SN" );
            if ( Contains( "sessionid" ) )
                value = Field( "sessionid" );

            if ( int.TryParse( value, out number ) == false )
                number = 0;

            // The session number is stored as an int, so a value beyond int range becomes 0.
            currentTraffic.SessionNumber = number;
            long t;
            if ( long.TryParse( Field( "duration" ), out t ) == false )
                t = 0;

            // duration is read as milliseconds: duration=1500 gives 15,000,000 ticks, that is 1.5
            // seconds.
            currentTraffic.Duration = new TimeSpan( t * TimeSpan.TicksPerMillisecond );
            currentTraffic.User = Field( "user" );
            currentTraffic.Group = Field( "group" );

            number = 0;

            value = Field( "policyid" );
            if ( Contains( "policy_id" ) )
                value = Field( "policy_id" );

            if ( int.TryParse( value, out number ) == false )
                number = 0;

            currentTraffic.PolicyID = number;

            // proto is stored as a number; a protocol given by name becomes 0.
            if ( int.TryParse( Field( "proto" ), out number ) == false )
                number = 0;

            currentTraffic.Protocol = number;

            currentTraffic.Service = Field( "service" );
            currentTraffic.Status = Field( "status" );

            IPEndPoint ipValue;

            // Source              

            if ( GetIPEndPoint( IPType.Source, out ipValue ) == false )
                return false;

            // Source, destination and translated endpoints each go through GetIPEndPoint with
            // their own alias keys.
            currentTraffic.SourceIPPort = ipValue;

            // Dest
            if ( GetIPEndPoint( IPType.Dest, out ipValue ) == false )
                return false;

            currentTraffic.DestinationIPPort = ipValue;

            // Trans
            if ( GetIPEndPoint( IPType.Trans, out ipValue ) == false )
                return false;

            currentTraffic.Translated = ipValue;

            // srcintf beats src_int and dstintf beats dst_int.
            currentTraffic.Src_int = Field( "src_int" );
            if ( Contains( "srcintf" ) )
                currentTraffic.Src_int = Field( "srcintf" );
            currentTraffic.Dst_int = Field( "dst_int" );
            if ( Contains( "dstintf" ) )
                currentTraffic.Dst_int = Field( "dstintf" );

            currentTraffic.SourceName = Field( "srcname" );
            currentTraffic.DestinationName = Field( "dstname" );

            long l;
            l = 0;

            // sent beats sentbyte; rcvd likewise beats rcvdbyte below.
            value = Field( "sentbyte" );
            if ( Contains( "sent" ) )
                value = Field( "sent" );

            if ( long.TryParse( value, out l ) == false )
                l = 0;

            currentTraffic.BytesSent = l;

            l = 0;

            value = Field( "rcvdbyte" );
            if ( Contains( "rcvd" ) )
                value = Field( "rcvd" );

            if ( long.TryParse( value, out l ) == false )
                l = 0;

            currentTraffic.BytesReceived = l;
            // Size is the sum of both directions, e.g. sent 1200 and rcvd 3400 give 4600.
            currentTraffic.Size = currentTraffic.BytesReceived + currentTraffic.BytesSent;

            l = 0;

            // The alias order differs by direction for packets: sentpkt beats sent_pkt, but
            // rcvd_pkt beats rcvdpkt.
            value = Field( "sent_pkt" );
            if ( Contains( "sentpkt" ) )
                value = Field( "sentpkt" );

            if ( long.TryParse( value, out l ) == false )
                l = 0;

            currentTraffic.PacketsSent = l;

            l = 0;

            value = Field( "rcvdpkt" );
            if ( Contains( "rcvd_pkt" ) )
                value = Field( "rcvd_pkt" );

            if ( long.TryParse( value, out l ) == false )
                l = 0;

            currentTraffic.PacketsReceived = l;

            currentTraffic.Vpn = Field( "vpn" );
            currentTraffic.DirDisp = Field( "dir_disp" );
            currentTraffic.Carrier_ep = Field( "carrier_ep" );

            // Country and translation keys accept the underscored and joined spellings, the joined
            // one winning.
            value = Field( "dst_country" );
            if ( Contains( "dstcountry" ) )
                value = Field( "dstcountry" );

            currentTraffic.Dst_country = value;

            value = Field( "tran_disp" );
            if ( Contains( "trandisp" ) )
                value = Field( "trandisp" );

            currentTraffic.TranDisp = value;

            value = Field( "src_country" );
            if ( Contains( "srccountry" ) )
                value = Field( "srccountry" );

            currentTraffic.Src_country = value;

            currentTraffic.App_type = Field( "app_type" );
            // appcat beats app_type.
            if ( Contains( "appcat" ) )
                currentTraffic.App_type = Field( "appcat" );

            currentTraffic.Action = Field( "action" );

            long r;
            // crscore and the counters below all default to 0 when missing or non-numeric.
            if ( long.TryParse( Field( "crscore" ), out r ) == false )
                r = 0;

            currentTraffic.Score = r;

            currentTraffic.Os_name = Field( "osname" );
            currentTraffic.Os_version = Field( "osversion" );

            currentTraffic.SourceMAC = Field( "srcmac" );
            currentTraffic.MasterSourceMac = Field( "mastersrcmac" );

            currentTraffic.CRLevel = Field( "crlevel" );
            currentTraffic.CRAction = Field( "craction" );
            currentTraffic.PolUuid = Field( "poluuid" );
            currentTraffic.DevType = Field( "devtype" );
            currentTraffic.PolicyType = Field( "policytype" );
            currentTraffic.App = Field( "app" );
            currentTraffic.Apprisk = Field( "apprisk" );
            currentTraffic.AppAction = Field( "appact" );
            currentTraffic.UtmMatch = Field( "utmaction" );
            currentTraffic.SSLExempt = Field( "sslexempt" );
            currentTraffic.UnAuthUser = Field( "unauthuser" );
            currentTraffic.UnAuthUserSource = Field( "unauthusersource" );

            if ( long.TryParse( Field( "appid" ), out r ) == false )
                r = 0;

            currentTraffic.Appid = r;

            if ( long.TryParse( Field( "countapp" ), out r ) == false )
                r = 0;

            currentTraffic.AppCount = r;

            // applist beats app_list.
            currentTraffic.App_list = Field( "app_list" );
            if ( Contains( "applist" ) )
                currentTraffic.App_list = Field( "applist" );

            if ( long.TryParse( Field( "countweb" ), out r ) == false )
                r = 0;

            currentTraffic.WebCount = r;

            if ( long.TryParse( Field( "wanin" ), out r ) == false )
                r = 0;

            currentTraffic.WANIN = r;

            if ( long.TryParse( Field( "wanout" ), out r ) == false )
                r = 0;

            currentTraffic.WANOUT = r;

            if ( long.TryParse( Field( "lanin" ), out r ) == false )
                r = 0;

            currentTraffic.LANIN = r;

            if ( long.TryParse( Field( "lanout" ), out r ) == false )
                r = 0;

            currentTraffic.LANOUT = r;

            if ( long.TryParse( Field( "countips" ), out r ) == false )
                r = 0;

            currentTraffic.CountIPs = r;

            if ( long.TryParse( Field( "countav" ), out r ) == false )
                r = 0;

            currentTraffic.Countav = r;

            // Current now refers to the traffic record; the next traffic line refills this same
            // object.
            current = currentTraffic;

            return true;
        }
        /// <summary>
        /// Fills the event record using the same timestamp rules as the traffic parser. It reads
        /// more aliases for service, action and session than the other parsers, and reads the
        /// remote and tunnel addresses leniently, falling back to IPHelper.Blank instead of raising
        /// an issue.
        /// </summary>
        private bool ParseEventMsg()
        {
            DateTime datetime;
            if ( Contains( "slogtime" ) && !Contains( "date" ) )
            {
                if ( !LoaderSupport.TryDateTime( Field( "slogtime" ), out datetime ) && !LoaderSupport.TryCheckpointDateTime( Field( "slogtime" ), out datetime ) )
                    return Issues.AddIssue( "slogtime", Field( "slogtime" ), OriginalLogLine );
            }
            else if ( !LoaderSupport.TryDateTime( Field( "date" ) + " " + Field( "time" ), UserDateTimeFormat, out datetime ) )
                return Issues.AddIssue( "Date and Time", Field( "date" ) + " " + Field( "time" ), OriginalLogLine );

            currentEvent.DateTime = datetime;
            currentEvent.Device_id = Field( "device_id" );
            if ( Contains( "devid" ) )
                currentEvent.Device_id = Field( "devid" );
            currentEvent.Devname = Field( "devname" );
            currentEvent.Fwver = Field( "fwver" );
            var value = Field( "log_id" );
            if ( Contains( "logid" ) )
                value = Field( "logid" );

            int number;
            if ( int.TryParse( value, out number ) == false )
                number = 0;

            currentEvent.Log_id = number;
            currentEvent.Type = Field( "type" );
            currentEvent.SubType = Field( "subtype" );
            currentEvent.VirtualDomain = Field( "vd" );
            currentEvent.User = Field( "user" );
            currentEvent.Ui = Field( "ui" );
            currentEvent.Pri = Field( "pri" );
            if ( Contains( "level" ) )
                currentEvent.Pri = Field( "level" );
            long l;
            if ( long.TryParse( Field( "seq" ), out l ) == false )
                l = 0;

            currentEvent.Seq = l;

            // Interface names start from sint and dintf and are replaced by srcintf and dstintf
            // when present.
            currentEvent.Src_int = Field( "sint" );
            if ( Contains( "srcintf" ) )
                currentEvent.Src_int = Field( "srcintf" );
            currentEvent.Dst_int = Field( "dintf" );
            if ( Contains( "dstintf" ) )
                currentEvent.Dst_int = Field( "dstintf" );

            IPEndPoint ipValue;
            // Source              
            if ( GetIPEndPoint( IPType.Source, out ipValue ) == false )
                return false;

            currentEvent.SourceIPPort = ipValue;

            // Dest
            if ( GetIPEndPoint( IPType.Dest, out ipValue ) == false )
                return false;

            currentEvent.DestinationIPPort = ipValue;

            currentEvent.Schd = Field( "schd" );
            currentEvent.Nat = Field( "nat" );
            currentEvent.Log = Field( "log" );
            currentEvent.Msg = Field( "msg" );
            currentEvent.Name = Field( "name" );
            currentEvent.Server = Field( "server" );
            currentEvent.Logdesc = Field( "logdesc" );

            // Service takes method, then service, then svr, the last present key winning; Action
            // takes act, then action.
            currentEvent.Service = Field( "method" );
            if ( Contains( "service" ) )
                currentEvent.Service = Field( "service" );
            if ( Contains( "svr" ) )
                currentEvent.Service = Field( "svr" );

            currentEvent.Action = Field( "act" );
            if ( Contains( "action" ) )
                currentEvent.Action = Field( "action" );

            // cpu and mem are stored as ints, the other counters as longs; all fall back to 0.
            if ( int.TryParse( Field( "cpu" ), out number ) == false )
                number = 0;

            currentEvent.Cpu = number;

            if ( int.TryParse( Field( "mem" ), out number ) == false )
                number = 0;

            currentEvent.Memory = number;

            if ( long.TryParse( Field( "totalsession" ), out l ) == false )
                l = 0;

            currentEvent.Totalsession = l;

            if ( long.TryParse( Field( "disk" ), out l ) == false )
                l = 0;

            currentEvent.Disk = l;

            if ( long.TryParse( Field( "setuprate" ), out l ) == false )
                l = 0;

            currentEvent.Setuprate = l;

            if ( long.TryParse( Field( "disklograte" ), out l ) == false )
                l = 0;

            currentEvent.Disklograte = l;

            if ( long.TryParse( Field( "fazlograte" ), out l ) == false )
                l = 0;

            currentEvent.Fazlograte = l;

            currentEvent.Bandwidth = Field( "bandwidth" );

            currentEvent.Reason = Field( "reason" );

            currentEvent.Group = Field( "group" );

            currentEvent.Status = Field( "status" );

            currentEvent.AuthProto = Field( "authproto" );

            currentEvent.Version = Field( "version" );
            currentEvent.Community = Field( "community" );
            currentEvent.Field = Field( "field" );
            currentEvent.Interface = Field( "interface" );
            currentEvent.Description = Field( "desc" );
            currentEvent.Serial = Field( "serial" );
            currentEvent.Dsthost = Field( "dst_host" );
            currentEvent.TunnelType = Field( "tunneltype" );
            currentEvent.Profile = Field( "profile" );

            if ( long.TryParse( Field( "alert" ), out l ) == false )
                l = 0;

            currentEvent.Alert = l;

            if ( long.TryParse( Field( "policyid" ), out l ) == false )
                l = 0;

            currentEvent.Policyid = l;

            if ( long.TryParse( Field( "total" ), out l ) == false )
                l = 0;

            currentEvent.Total = l;

            if ( long.TryParse( Field( "used" ), out l ) == false )
                l = 0;

            currentEvent.Used = l;

            // Session id: session_id beats sessionid, which beats sn, which beats SN.
            value = Field( "SN" );
            if ( Contains( "sn" ) )
                value = Field( "sn" );
            if ( Contains( "sessionid" ) )
                value = Field( "sessionid" );
            if ( Contains( "session_id" ) )
                value = Field( "session_id" );

            if ( long.TryParse( value, out l ) == false )
                l = 0;

            currentEvent.SessionID = l;

            if ( long.TryParse( Field( "tunnelid" ), out l ) == false )
                l = 0;

            currentEvent.TunnelID = l;

            // Remote and tunnel addresses fall back to IPHelper.Blank when missing or invalid,
            // since TryParse would otherwise leave null.
            IPAddress ip = IPHelper.Blank;

            if ( IPAddress.TryParse( Field( "remip" ), out ip ) == false )
                ip = IPHelper.Blank;

            currentEvent.Remip = ip;

            ip = IPHelper.Blank;
            if ( IPAddress.TryParse( Field( "tunnelip" ), out ip ) == false )
                ip = IPHelper.Blank;

            currentEvent.Tunnelip = ip;

            // duration is milliseconds here as in the traffic parser.
            if ( long.TryParse( Field( "duration" ), out l ) == false )
                l = 0;

            currentEvent.Duration = new TimeSpan( l * TimeSpan.TicksPerMillisecond );

            // Events read only sentbyte and rcvdbyte, unlike the traffic parser, which also
            // accepts sent and rcvd; Size is their sum.
            if ( long.TryParse( Field( "sentbyte" ), out l ) == false )
                l = 0;

            currentEvent.Sent = l;

            if ( long.TryParse( Field( "rcvdbyte" ), out l ) == false )
                l = 0;

            currentEvent.Rcvd = l;
            currentEvent.Size = currentEvent.Rcvd + currentEvent.Sent;

            if ( long.TryParse( Field( "nextstat" ), out l ) == false )
                l = 0;

            currentEvent.NextStat = l;

            // The event record becomes Current.
            current = currentEvent;

            return true;
        }
        /// <summary>
        /// Reads the header by key, then walks the line by position around '&lt;-&gt;' for version,
        /// session, client and server addresses, infection status, size, sender, recipient,
        /// attachment flag and subject. Each field ends at the next ':' unless noted, and a missing
        /// delimiter makes Substring throw, which Parse records. A bad version, session, address or
        /// size returns an issue at once, leaving the fields already written on the record.
        /// </summary>
        private bool ParseContentPop3Msg( string line )
        {
            DateTime datetime;
            if ( Contains( "slogtime" ) && !Contains( "date" ) )
            {
                if ( !LoaderSupport.TryDateTime( Field( "slogtime" ), out datetime ) && !LoaderSupport.TryCheckpointDateTime( Field( "slogtime" ), out datetime ) )
                    return Issues.AddIssue( "slogtime", Field( "slogtime" ), OriginalLogLine );
            }
            else if ( !LoaderSupport.TryDateTime( Field( "date" ) + " " + Field( "time" ), UserDateTimeFormat, out datetime ) )
                return Issues.AddIssue( "Date and Time", Field( "date" ) + " " + Field( "time" ), OriginalLogLine );

            currentPop3.DateTime = datetime;
            currentPop3.Device_id = Field( "device_id" );
            if ( Contains( "devid" ) )
                currentPop3.Device_id = Field( "devid" );
            currentPop3.Devname = Field( "devname" );
            currentPop3.Fwver = Field( "fwver" );
            var value = Field( "log_id" );
            if ( Contains( "logid" ) )
                value = Field( "logid" );

            int number;
            if ( int.TryParse( value, out number ) == false )
                number = 0;

            currentPop3.Log_id = number;
            currentPop3.Type = Field( "type" );
            currentPop3.SubType = Field( "subtype" );
            currentPop3.VirtualDomain = Field( "vd" );
            currentPop3.User = Field( "user" );
            currentPop3.Group = Field( "group" );
            currentPop3.Pri = Field( "pri" );
            if ( Contains( "level" ) )
                currentPop3.Pri = Field( "level" );

            currentPop3.CarrierEp = Field( "carrier_ep" );
            currentPop3.Category = Field( "cat" );
            currentPop3.CategoryDescription = Field( "cat_desc" );

            // A session number from SN or sessionid is kept; otherwise the positional session
            // below supplies it.
            value = Field( "SN" );
            if ( Contains( "sessionid" ) )
                value = Field( "sessionid" );

            long l;
            if ( long.TryParse( value, out l ) == false )
                l = 0;

            currentPop3.SessionNumber = l;

            // Locates the connection arrow; a line without it is reported as unsupported.
            var startpos = line.IndexOf( "<->", StringComparison.Ordinal );
            if ( startpos == -1 )
                return AddIssue();

            startpos--;
            startpos--;

            for ( ; startpos > 0; startpos-- )
            {
                if ( line[startpos] == ' ' )
                {
                    startpos++;
                    break;
                }
            }

            // Version is the text up to the next colon and must be numeric: 1 in the example.
            value = line.Substring( startpos, line.IndexOf( ':', startpos ) - startpos );
            if ( long.TryParse( value, out l ) == false )
                return Issues.AddIssue( "version", value, OriginalLogLine );

            currentPop3.ClVersion = l;
            startpos = line.IndexOf( ':', startpos ) + 1;

            // The second positional field is the session, used only when no SN or sessionid key
            // supplied one: 123 in the example.
            value = line.Substring( startpos, line.IndexOf( ':', startpos ) - startpos );
            if ( !Contains( "SN" ) && !Contains( "sessionid" ) )
            {
                if ( long.TryParse( value, out l ) == false )
                    return Issues.AddIssue( "session", value, OriginalLogLine );

                currentPop3.SessionNumber = l;
            }

            startpos = line.IndexOf( ':', startpos ) + 1;

            value = line.Substring( startpos, line.IndexOf( ':', startpos ) - startpos );

            // The spaced arrow ' <-> ' ends the client address at a space; the compact form ends
            // it at '<'.
            var flag = line.Contains( " <-> " );
            // srcip
            startpos = line.IndexOf( ':', startpos ) + 1;
            if ( flag )
            {
                value = line.Substring( startpos, line.IndexOf( ' ', startpos ) - startpos );
            }
            else
            {
                value = line.Substring( startpos, line.IndexOf( '<', startpos ) - startpos );
            }

            IPAddress ip;
            // Unlike the key-based parsers, an unparsable client address ends the line with an
            // issue; the example gives 10.0.0.1.
            if ( IPAddress.TryParse( value, out ip ) == false )
                return Issues.AddIssue( "ClientIP", value, OriginalLogLine );

            currentPop3.ClientIP = ip;

            startpos = line.IndexOf( '>', startpos ) + 1;
            if ( flag )
            {
                startpos = line.IndexOf( ' ', startpos ) + 1;
            }

            value = line.Substring( startpos, line.IndexOf( ':', startpos ) - startpos );
            if ( IPAddress.TryParse( value, out ip ) == false )
                return Issues.AddIssue( "ServerIP", value, OriginalLogLine );

            currentPop3.ServerIP = ip;

            startpos = line.IndexOf( ':', startpos ) + 1;

            // Infection status is kept as text ('clean'); the numeric size sent follows (512).
            currentPop3.InfectionStatus = line.Substring( startpos, line.IndexOf( ':', startpos ) - startpos );

            startpos = line.IndexOf( ':', startpos ) + 1;

            value = line.Substring( startpos, line.IndexOf( ':', startpos ) - startpos );
            if ( long.TryParse( value, out l ) == false )
                return Issues.AddIssue( "Size Sent", value, OriginalLogLine );

            currentPop3.SizeSent = l;

            // Sender and recipient follow 'f/t='; without it the line is unsupported. Sender runs
            // to '/' and recipient to ':', giving 'a@x' and 'b@y'.
            startpos = line.IndexOf( "f/t=", StringComparison.Ordinal );
            if ( startpos == -1 )
                return AddIssue();

            startpos = startpos + 4;

            //Sender
            currentPop3.Sender = line.Substring( startpos, line.IndexOf( '/', startpos ) - startpos );
            //Recipient
            startpos = line.IndexOf( '/', startpos ) + 1;

            currentPop3.Recipient = line.Substring( startpos, line.IndexOf( ':', startpos ) - startpos );

            //Attachment and Subject
            startpos = line.IndexOf( ':', startpos ) + 1;

            // The attachment value ends at the next ':' if there is one, otherwise at a space;
            // with neither, the rest of the line is the attachment value and the subject is 'N/A'.
            var seperator = ':';
            if ( line.IndexOf( seperator, startpos ) == -1 )
            {
                seperator = ' ';
            }

            if ( line.IndexOf( seperator, startpos ) == -1 )
            {
                value = line.Substring( startpos );
                currentPop3.Attachment = value != "0";
                currentPop3.Subject = "N/A";
                current = currentPop3;
                return true;
            }

            // Any attachment value other than '0' counts as an attachment, and everything after
            // the separator is the subject: '1' and 'Hello' in the example.
            value = line.Substring( startpos, line.IndexOf( seperator, startpos ) - startpos );
            currentPop3.Attachment = value != "0";
            startpos = line.IndexOf( seperator, startpos ) + 1;
            currentPop3.Subject = line.Substring( startpos );

            current = currentPop3;
            return true;
        }

        /// <summary>
        /// Reads the header by key and then the same positional layout as the POP3 parser up to the
        /// infection status; after it come sizes sent and received split by '/', an action ending
        /// at a space, and the site as the rest of the line. A tail ':clean:100/200:pass
        /// example.com/a' gives 100, 200, 'pass', site 'example.com/a' and Size 300.
        /// </summary>
        private bool ParseContentHttpMsg( string line )
        {
            DateTime datetime;
            if ( Contains( "slogtime" ) && !Contains( "date" ) )
            {
                if ( !LoaderSupport.TryDateTime( Field( "slogtime" ), out datetime ) && !LoaderSupport.TryCheckpointDateTime( Field( "slogtime" ), out datetime ) )
                    return Issues.AddIssue( "slogtime", Field( "slogtime" ), OriginalLogLine );
            }
            else if ( !LoaderSupport.TryDateTime( Field( "date" ) + " " + Field( "time" ), UserDateTimeFormat, out datetime ) )
                return Issues.AddIssue( "Date and Time", Field( "date" ) + " " + Field( "time" ), OriginalLogLine );

            currentHttp.DateTime = datetime;
            currentHttp.Device_id = Field( "device_id" );
            if ( Contains( "devid" ) )
                currentHttp.Device_id = Field( "devid" );
            currentHttp.Devname = Field( "devname" );
            currentHttp.Fwver = Field( "fwver" );
            var value = Field( "log_id" );
            if ( Contains( "logid" ) )
                value = Field( "logid" );

            int number;
            if ( int.TryParse( value, out number ) == false )
                number = 0;

            currentHttp.Log_id = number;
            currentHttp.Type = Field( "type" );
            currentHttp.SubType = Field( "subtype" );
            currentHttp.VirtualDomain = Field( "vd" );
            currentHttp.User = Field( "user" );
            currentHttp.Group = Field( "group" );
            currentHttp.CarrierEp = Field( "carrier_ep" );
            currentHttp.Category = Field( "cat" );
            currentHttp.CategoryDescription = Field( "cat_desc" );
            currentHttp.Pri = Field( "pri" );
            if ( Contains( "level" ) )
                currentHttp.Pri = Field( "level" );

            value = Field( "SN" );
            if ( Contains( "sessionid" ) )
                value = Field( "sessionid" );

            long l;
            if ( long.TryParse( value, out l ) == false )
                l = 0;

            currentHttp.SessionNumber = l;

            // Same arrow search and back-walk as in ParseContentPop3Msg; see the trace there.
            var startpos = line.IndexOf( "<->", StringComparison.Ordinal );
            if ( startpos == -1 )
                return AddIssue();

            startpos--;
            startpos--;

            for ( ; startpos > 0; startpos-- )
            {
                if ( line[startpos] == ' ' )
                {
                    startpos++;
                    break;
                }
            }

            value = line.Substring( startpos, line.IndexOf( ':', startpos ) - startpos );
            if ( long.TryParse( value, out l ) == false )
                return Issues.AddIssue( "version", value, OriginalLogLine );

            currentHttp.ClVersion = l;
            startpos = line.IndexOf( ':', startpos ) + 1;

            value = line.Substring( startpos, line.IndexOf( ':', startpos ) - startpos );
            // The positional session is used only when no SN or sessionid key supplied one.
            if ( !Contains( "SN" ) && !Contains( "sessionid" ) )
            {
                if ( long.TryParse( value, out l ) == false )
                    return Issues.AddIssue( "session", value, OriginalLogLine );

                currentHttp.SessionNumber = l;
            }

            startpos = line.IndexOf( ':', startpos ) + 1;

            value = line.Substring( startpos, line.IndexOf( ':', startpos ) - startpos );

            var flag = line.Contains( " <-> " );
            // srcip
            startpos = line.IndexOf( ':', startpos ) + 1;
            if ( flag )
            {
                value = line.Substring( startpos, line.IndexOf( ' ', startpos ) - startpos );
            }
            else
            {
                value = line.Substring( startpos, line.IndexOf( '<', startpos ) - startpos );
            }

            IPAddress ip;
            if ( IPAddress.TryParse( value, out ip ) == false )
                return Issues.AddIssue( "ClientIP", value, OriginalLogLine );

            currentHttp.ClientIP = ip;

            // The server address follows the arrow exactly as in the POP3 parser.
            startpos = line.IndexOf( '>', startpos ) + 1;
            if ( flag )
            {
                startpos = line.IndexOf( ' ', startpos ) + 1;
            }

            value = line.Substring( startpos, line.IndexOf( ':', startpos ) - startpos );
            if ( IPAddress.TryParse( value, out ip ) == false )
                return Issues.AddIssue( "ServerIP", value, OriginalLogLine );

            currentHttp.ServerIP = ip;

            startpos = line.IndexOf( ':', startpos ) + 1;

            currentHttp.InfectionStatus = line.Substring( startpos, line.IndexOf( ':', startpos ) - startpos );

            startpos = line.IndexOf( ':', startpos ) + 1;

            // Size sent ends at '/', size received at ':'; either one not being numeric ends the
            // line with an issue.
            value = line.Substring( startpos, line.IndexOf( '/', startpos ) - startpos );
            if ( long.TryParse( value, out l ) == false )
                return Issues.AddIssue( "Size Sent", value, OriginalLogLine );

            currentHttp.SizeSent = l;

            startpos = line.IndexOf( '/', startpos ) + 1;

            value = line.Substring( startpos, line.IndexOf( ':', startpos ) - startpos );
            if ( long.TryParse( value, out l ) == false )
                return Issues.AddIssue( "Size Received", value, OriginalLogLine );

            currentHttp.SizeReceived = l;

            startpos = line.IndexOf( ':', startpos ) + 1;

            // The action ends at the next space and the site is everything after it; a line with
            // no space there makes Substring throw.
            value = line.Substring( startpos, line.IndexOf( ' ', startpos ) - startpos );
            currentHttp.Action = value;

            startpos = line.IndexOf( ' ', startpos ) + 1;

            currentHttp.Site = WebAddress.Parse( line.Substring( startpos ) );

            // Size is sent plus received: 300 for 100 and 200.
            currentHttp.Size = currentHttp.SizeSent + currentHttp.SizeReceived;

            current = currentHttp;
            return true;
        }
        /// <summary>
        /// Reads HTTP content lines that carry byte-count keys entirely by key, with the usual
        /// timestamp rules. Client and server addresses come from the client and server keys with
        /// port 0; an empty value gives IPHelper.Blank, but an unparsable one ends the line with an
        /// issue.
        /// </summary>
        private bool ParseFortigate200B( string line )
        {
            DateTime datetime;
            if ( Contains( "slogtime" ) && !Contains( "date" ) )
            {
                if ( !LoaderSupport.TryDateTime( Field( "slogtime" ), out datetime ) && !LoaderSupport.TryCheckpointDateTime( Field( "slogtime" ), out datetime ) )
                    return Issues.AddIssue( "slogtime", Field( "slogtime" ), OriginalLogLine );
            }
            else if ( !LoaderSupport.TryDateTime( Field( "date" ) + " " + Field( "time" ), UserDateTimeFormat, out datetime ) )
                return Issues.AddIssue( "Date and Time", Field( "date" ) + " " + Field( "time" ), OriginalLogLine );

            current200B.DateTime = datetime;
            current200B.Device_id = Field( "device_id" );
            if ( Contains( "devid" ) )
                current200B.Device_id = Field( "devid" );
            current200B.Devname = Field( "devname" );
            current200B.Fwver = Field( "fwver" );
            var value = Field( "log_id" );
            if ( Contains( "logid" ) )
                value = Field( "logid" );

            int number;
            if ( int.TryParse( value, out number ) == false )
                number = 0;

            current200B.Log_id = number;
            current200B.Type = Field( "type" );
            current200B.SubType = Field( "subtype" );
            current200B.VirtualDomain = Field( "vd" );
            // clogver, epoch, eventid and cstatus are read only by this parser; a missing or
            // non-numeric epoch becomes 0.
            current200B.LogVersion = Field( "clogver" );
            current200B.Pri = Field( "pri" );
            if ( Contains( "level" ) )
                current200B.Pri = Field( "level" );

            long l;
            if ( long.TryParse( Field( "epoch" ), out l ) == false )
                l = 0;

            current200B.EpochTimestamp = l;
            current200B.EventID = Field( "eventid" );
            current200B.Status = Field( "cstatus" );
            current200B.Infection = Field( "infection" );
            current200B.Virus = Field( "virus" );
            current200B.User = Field( "user" );
            current200B.Group = Field( "group" );
            current200B.CarrierEp = Field( "carrier_ep" );
            current200B.ProfileType = Field( "profiletype" );
            current200B.Profile = Field( "profile" );
            current200B.ProfileGroup = Field( "profilegroup" );

            // The session is stored as an int, so a value beyond int range becomes 0.
            value = Field( "SN" );
            if ( Contains( "sessionid" ) )
                value = Field( "sessionid" );

            if ( int.TryParse( value, out number ) == false )
                number = 0;

            current200B.SessionNumber = number;

            IPAddress ip;
            if ( Field( "client" ) == "" )
                ip = IPHelper.Blank;
            else if ( IPAddress.TryParse( Field( "client" ), out ip ) == false )
                return Issues.AddIssue( "Source", Field( "client" ), OriginalLogLine );

            current200B.SourceIPPort = new IPEndPoint( ip, 0 );

            if ( Field( "server" ) == "" )
                ip = IPHelper.Blank;
            else if ( IPAddress.TryParse( Field( "server" ), out ip ) == false )
                return Issues.AddIssue( "Destination", Field( "server" ), OriginalLogLine );

            current200B.DestinationIPPort = new IPEndPoint( ip, 0 );

            long t;
            t = 0;

            // sent beats sentbyte and rcvd beats rcvdbyte; Size is their sum.
            value = Field( "sentbyte" );
            if ( Contains( "sent" ) )
                value = Field( "sent" );

            if ( long.TryParse( value, out t ) == false )
                t = 0;

            current200B.Sent = t;

            t = 0;

            value = Field( "rcvdbyte" );
            if ( Contains( "rcvd" ) )
                value = Field( "rcvd" );

            if ( long.TryParse( value, out t ) == false )
                t = 0;

            current200B.Rcvd = t;
            current200B.Size = current200B.Rcvd + current200B.Sent;
            current200B.DlpSensor = Field( "dlp_sensor" );
            current200B.Method = Field( "method" );
            current200B.Hostname = Field( "hostname" );
            current200B.URL = WebAddress.Parse( Field( "url" ) );
            current200B.Category = Field( "cat" );
            current200B.CategoryDescription = Field( "cat_desc" );
            current = current200B;
            return true;
        }
        /// <summary>
        /// Fills the antivirus record with the usual timestamp rules and endpoint lookup; Size is
        /// always 0 here, and numeric keys that are missing or invalid become 0.
        /// </summary>
        private bool ParseVirusMsg()
        {
            DateTime datetime;
            if ( Contains( "slogtime" ) && !Contains( "date" ) )
            {
                if ( !LoaderSupport.TryDateTime( Field( "slogtime" ), out datetime ) && !LoaderSupport.TryCheckpointDateTime( Field( "slogtime" ), out datetime ) )
                    return Issues.AddIssue( "slogtime", Field( "slogtime" ), OriginalLogLine );
            }
            else if ( !LoaderSupport.TryDateTime( Field( "date" ) + " " + Field( "time" ), UserDateTimeFormat, out datetime ) )
                return Issues.AddIssue( "Date and Time", Field( "date" ) + " " + Field( "time" ), OriginalLogLine );

            currentAntiVirus.DateTime = datetime;
            currentAntiVirus.Device_id = Field( "device_id" );
            if ( Contains( "devid" ) )
                currentAntiVirus.Device_id = Field( "devid" );
            currentAntiVirus.Devname = Field( "devname" );
            currentAntiVirus.Fwver = Field( "fwver" );
            var value = Field( "log_id" );
            if ( Contains( "logid" ) )
                value = Field( "logid" );

            int number;
            if ( int.TryParse( value, out number ) == false )
                number = 0;

            currentAntiVirus.Log_id = number;
            currentAntiVirus.Type = Field( "type" );
            currentAntiVirus.SubType = Field( "subtype" );
            currentAntiVirus.VirtualDomain = Field( "vd" );
            currentAntiVirus.User = Field( "user" );
            currentAntiVirus.Group = Field( "group" );
            currentAntiVirus.Service = Field( "service" );
            currentAntiVirus.Status = Field( "status" );

            currentAntiVirus.Pri = Field( "pri" );
            if ( Contains( "level" ) )
                currentAntiVirus.Pri = Field( "level" );

            // serial is numeric; a non-numeric serial becomes 0.
            long l;
            if ( long.TryParse( Field( "serial" ), out l ) == false )
                l = 0;

            currentAntiVirus.Serial = l;

            IPEndPoint ipValue;
            // Source              

            if ( GetIPEndPoint( IPType.Source, out ipValue ) == false )
                return false;

            currentAntiVirus.SourceIPPort = ipValue;

            // Dest
            if ( GetIPEndPoint( IPType.Dest, out ipValue ) == false )
                return false;

            currentAntiVirus.DestinationIPPort = ipValue;

            // srcintf beats src_int and dstintf beats dst_int.
            currentAntiVirus.Src_int = Field( "src_int" );
            if ( Contains( "srcintf" ) )
                currentAntiVirus.Src_int = Field( "srcintf" );
            currentAntiVirus.Dst_int = Field( "dst_int" );
            if ( Contains( "dstintf" ) )
                currentAntiVirus.Dst_int = Field( "dstintf" );

            currentAntiVirus.File = Field( "file" );
            currentAntiVirus.URL = WebAddress.Parse( Field( "url" ) );
            currentAntiVirus.Reference = WebAddress.Parse( Field( "ref" ) );
            currentAntiVirus.Msg = Field( "msg" );
            currentAntiVirus.Size = 0;

            l = 0;


            // policy_id beats policyid.
            value = Field( "policyid" );
            if ( Contains( "policy_id" ) )
                value = Field( "policy_id" );
            if ( long.TryParse( value, out l ) == false )
                l = 0;
            currentAntiVirus.Policyid = l;

            currentAntiVirus.Agent = Field( "agent" );
            currentAntiVirus.Profile = Field( "profile" );

            currentAntiVirus.Action = Field( "action" );

            currentAntiVirus.CRLevel = Field( "crlevel" );

            currentAntiVirus.EventType = Field( "eventtype" );

            currentAntiVirus.Direction = Field( "direction" );
            currentAntiVirus.DType = Field( "dtype" );
            currentAntiVirus.Quarskip = Field( "quarskip" );
            currentAntiVirus.Virus = Field( "virus" );
            currentAntiVirus.Analyticssubmit = Field( "analyticssubmit" );

            if ( long.TryParse( Field( "crscore" ), out l ) == false )
                l = 0;

            currentAntiVirus.Score = l;

            if ( long.TryParse( Field( "sessionid" ), out l ) == false )
                l = 0;

            currentAntiVirus.Sessionid = l;

            // proto and virusid are ints; the other numbers are longs.
            var number2 = 0;
            if ( int.TryParse( Field( "proto" ), out number2 ) == false )
                number2 = 0;

            currentAntiVirus.Proto = number2;

            if ( int.TryParse( Field( "virusid" ), out number2 ) == false )
                number2 = 0;

            currentAntiVirus.VirusID = number2;

            // The antivirus record becomes Current.
            current = currentAntiVirus;
            return true;
        }

        /// <summary>
        /// Fills the web-filter record. Byte counts are turned from running totals into per-line
        /// amounts through sizeIssue, keyed by the serial, so the results depend on line order and
        /// on what has been seen since Open. The site is rebuilt from the hostname when the URL is
        /// empty or only a path.
        /// </summary>
        private bool ParseWebFilterMsg()
        {
            DateTime datetime;
            if ( Contains( "slogtime" ) && !Contains( "date" ) )
            {
                if ( !LoaderSupport.TryDateTime( Field( "slogtime" ), out datetime ) && !LoaderSupport.TryCheckpointDateTime( Field( "slogtime" ), out datetime ) )
                    return Issues.AddIssue( "slogtime", Field( "slogtime" ), OriginalLogLine );
            }
            else if ( !LoaderSupport.TryDateTime( Field( "date" ) + " " + Field( "time" ), UserDateTimeFormat, out datetime ) )
                return Issues.AddIssue( "Date and Time", Field( "date" ) + " " + Field( "time" ), OriginalLogLine );

            currentWebFilter.DateTime = datetime;
            currentWebFilter.Device_id = Field( "device_id" );
            if ( Contains( "devid" ) )
                currentWebFilter.Device_id = Field( "devid" );
            currentWebFilter.Devname = Field( "devname" );
            currentWebFilter.Fwver = Field( "fwver" );
            var value = Field( "log_id" );
            if ( Contains( "logid" ) )
                value = Field( "logid" );

            int number;
            if ( int.TryParse( value, out number ) == false )
                number = 0;

            currentWebFilter.Log_id = number;

            number = 0;

            if ( int.TryParse( Field( "proto" ), out number ) == false )
                number = 0;

            currentWebFilter.Proto = number;

            // status overrides action when present.
            currentWebFilter.Action = Field( "action" );
            if ( Contains( "status" ) )
            {
                currentWebFilter.Action = Field( "status" );
            }
            currentWebFilter.Keyword = Field( "keyword" );
            currentWebFilter.Direction = Field( "direction" );

            currentWebFilter.Type = Field( "type" );
            currentWebFilter.SubType = Field( "subtype" );
            currentWebFilter.VirtualDomain = Field( "vd" );
            currentWebFilter.User = Field( "user" );
            currentWebFilter.Group = Field( "group" );
            currentWebFilter.Pri = Field( "pri" );
            if ( Contains( "level" ) )
            {
                currentWebFilter.Pri = Field( "level" );
            }

            // The serial parsed here stays in l and is the key for the running-total table below.
            long l;
            if ( long.TryParse( Field( "serial" ), out l ) == false )
                l = 0;

            currentWebFilter.Serial = l;

            // sent beats sentbyte and rcvd beats rcvdbyte, as in the traffic parser.
            value = Field( "sentbyte" );
            if ( Contains( "sent" ) )
            {
                value = Field( "sent" );
            }

            long origSent;
            if ( long.TryParse( value, out origSent ) == false )
                origSent = 0;

            currentWebFilter.Sent = origSent;

            value = Field( "rcvdbyte" );
            if ( Contains( "rcvd" ) )
            {
                value = Field( "rcvd" );
            }

            long origRecv;
            if ( long.TryParse( value, out origRecv ) == false )
                origRecv = 0;

            currentWebFilter.Rcvd = origRecv;

            // Entries with the same serial carry running totals, so only the
            // difference to the previous entry is counted
            if ( ( Contains( "sent" ) && Contains( "rcvd" ) ) || ( Contains( "sentbyte" ) && Contains( "rcvdbyte" ) ) )
            {
                // A serial of 0, including a missing or non-numeric one, is not tracked, and
                // neither is a line without a full sent/rcvd or sentbyte/rcvdbyte pair; those keep
                // their raw values. For serial 42, a first line with sent=1000 rcvd=5000 is stored
                // and reported as 1000 and 5000; a second with sent=1500 rcvd=8000 reports 500 and
                // 3000 and stores 1500 and 8000.
                if ( l != 0 )
                {
                    if ( sizeIssue.ContainsKey( l ) == false )
                    {
                        // First sighting: the totals are remembered and the full values stay on
                        // the record.
                        var o = new OrigSize();
                        sizeIssue.Add( l, o );
                        sizeIssue[l].Sent = currentWebFilter.Sent;
                        sizeIssue[l].Received = currentWebFilter.Rcvd;
                    }
                    else
                    {
                        // Later sighting: the record gets the increase over the stored total, and
                        // the store moves to the new total.
                        var val = currentWebFilter.Sent;
                        currentWebFilter.Sent = val - sizeIssue[l].Sent;
                        sizeIssue[l].Sent = val;

                        val = currentWebFilter.Rcvd;
                        currentWebFilter.Rcvd = val - sizeIssue[l].Received;
                        sizeIssue[l].Received = val;
                    }
                }
            }

            // Size uses the per-line amounts after the adjustment.
            currentWebFilter.Size = currentWebFilter.Sent + currentWebFilter.Rcvd;

            IPEndPoint ipValue;

            // Source              
            if ( GetIPEndPoint( IPType.Source, out ipValue ) == false )
                return false;

            // Source and destination endpoints go into Src and Dst on this record.
            currentWebFilter.Src = ipValue;

            // Dest
            if ( GetIPEndPoint( IPType.Dest, out ipValue ) == false )
                return false;

            currentWebFilter.Dst = ipValue;

            currentWebFilter.Src_int = Field( "src_int" );
            if ( Contains( "srcintf" ) )
            {
                currentWebFilter.Src_int = Field( "srcintf" );
            }
            currentWebFilter.Dst_int = Field( "dst_int" );
            if ( Contains( "dstintf" ) )
            {
                currentWebFilter.Dst_int = Field( "dstintf" );
            }

            // A URL that is empty or starts with '/' gets the hostname prefixed: hostname
            // example.com with url /a gives example.com/a, and an empty url gives the hostname
            // alone.
            value = Field( "url" );
            if ( value.StartsWith( "/", StringComparison.Ordinal ) || value == "" )
            {
                value = Field( "hostname" ) + Field( "url" );
            }
            currentWebFilter.Site = WebAddress.Parse( value );
            currentWebFilter.Msg = Field( "msg" );

            value = Field( "policyid" );
            if ( Contains( "policy_id" ) )
                value = Field( "policy_id" );
            // origRecv is reused from here on as a scratch value; Rcvd already holds the byte
            // count.
            if ( long.TryParse( value, out origRecv ) == false )
                origRecv = 0;
            currentWebFilter.Policyid = origRecv;

            currentWebFilter.Profile = Field( "profile" );
            currentWebFilter.Hostname = Field( "hostname" );
            currentWebFilter.Req_type = Field( "req_type" );

            // reqtype beats req_type.
            if ( Contains( "reqtype" ) )
                currentWebFilter.Req_type = Field( "reqtype" );

            currentWebFilter.CategoryDescription = Field( "catdesc" );

            currentWebFilter.EventType = Field( "eventtype" );

            currentWebFilter.ProfileType = Field( "profiletype" );

            currentWebFilter.Method = Field( "method" );

            // service overrides method as the record's Method.
            if ( Contains( "service" ) )
                currentWebFilter.Method = Field( "service" );

            // cat holds the numeric category id, while the description comes from catdesc.
            if ( long.TryParse( Field( "cat" ), out origRecv ) == false )
                origRecv = 0;

            currentWebFilter.CategoryID = origRecv;

            if ( long.TryParse( Field( "class" ), out origRecv ) == false )
                origRecv = 0;

            currentWebFilter.ClassID = origRecv;

            if ( long.TryParse( Field( "identidx" ), out origRecv ) == false )
                origRecv = 0;

            currentWebFilter.Identidx = origRecv;

            if ( long.TryParse( Field( "sessionid" ), out origRecv ) == false )
                origRecv = 0;

            currentWebFilter.Sessionid = origRecv;

            if ( long.TryParse( Field( "urlfilteridx" ), out origRecv ) == false )
                origRecv = 0;

            currentWebFilter.Urlfilteridx = origRecv;
            // The filter list is split on commas; an empty field yields an array holding one empty
            // string.
            currentWebFilter.Urlfilterlist = Field( "urlfilterlist" ).Split( new[] { ',' } );
            currentWebFilter.Referrer = WebAddress.None;
            // Referrer stays WebAddress.None unless referralurl has a value.
            if ( Field( "referralurl" ) != "" )
            {
                currentWebFilter.Referrer = WebAddress.Parse( Field( "referralurl" ) );
            }

            if ( long.TryParse( Field( "crscore" ), out origRecv ) == false )
                origRecv = 0;

            currentWebFilter.Score = origRecv;

            currentWebFilter.CRLevel = Field( "crlevel" );

            currentWebFilter.Agent = Field( "agent" );

            current = currentWebFilter;
            return true;
        }

        /// <summary>
        /// Fills the currentIMP2 record with the usual timestamp rules. It reads no device keys,
        /// takes one local address from laddr (empty gives IPHelper.Blank, unparsable ends with an
        /// issue), and clears sender, recipient and message to empty strings.
        /// </summary>
        private bool ParseIMP2PMsg()
        {
            DateTime datetime;
            if ( Contains( "slogtime" ) && !Contains( "date" ) )
            {
                if ( !LoaderSupport.TryDateTime( Field( "slogtime" ), out datetime ) && !LoaderSupport.TryCheckpointDateTime( Field( "slogtime" ), out datetime ) )
                    return Issues.AddIssue( "slogtime", Field( "slogtime" ), OriginalLogLine );
            }
            else if ( !LoaderSupport.TryDateTime( Field( "date" ) + " " + Field( "time" ), UserDateTimeFormat, out datetime ) )
                return Issues.AddIssue( "Date and Time", Field( "date" ) + " " + Field( "time" ), OriginalLogLine );

            currentIMP2.DateTime = datetime;

            var value = Field( "log_id" );
            if ( Contains( "logid" ) )
                value = Field( "logid" );

            int number;
            if ( int.TryParse( value, out number ) == false )
                number = 0;

            currentIMP2.Log_id = number;

            currentIMP2.Type = Field( "type" );
            currentIMP2.SubType = Field( "subtype" );
            currentIMP2.VirtualDomain = Field( "vd" );
            currentIMP2.User = Field( "user" );
            currentIMP2.Group = Field( "group" );

            // proto, action and kind are kept as text here.
            currentIMP2.Proto = Field( "proto" );
            currentIMP2.Action = Field( "action" );
            currentIMP2.Kind = Field( "kind" );
            currentIMP2.Pri = Field( "pri" );
            if ( Contains( "level" ) )
                currentIMP2.Pri = Field( "level" );

            IPAddress ip;
            if ( Field( "laddr" ) == "" )
                ip = IPHelper.Blank;
            else if ( IPAddress.TryParse( Field( "laddr" ), out ip ) == false )
                return Issues.AddIssue( "Local Address", Field( "laddr" ), OriginalLogLine );

            currentIMP2.Laddr = ip;

            currentIMP2.Local = Field( "local" );

            currentIMP2.Sender = "";
            currentIMP2.Recipient = "";
            currentIMP2.Message = "";
            current = currentIMP2;
            return true;
        }

        /// <summary>
        /// Fills the VOIP record with the usual timestamp rules; the log id comes only from log_id,
        /// with no logid alias, and no device keys are read. Source and destination are bare
        /// addresses from src and dst without ports, and Duration is set to TimeSpan.MinValue on
        /// every line.
        /// </summary>
        private bool ParseVOIPMsg()
        {
            DateTime datetime;
            if ( Contains( "slogtime" ) && !Contains( "date" ) )
            {
                if ( !LoaderSupport.TryDateTime( Field( "slogtime" ), out datetime ) && !LoaderSupport.TryCheckpointDateTime( Field( "slogtime" ), out datetime ) )
                    return Issues.AddIssue( "slogtime", Field( "slogtime" ), OriginalLogLine );
            }
            else if ( !LoaderSupport.TryDateTime( Field( "date" ) + " " + Field( "time" ), UserDateTimeFormat, out datetime ) )
                return Issues.AddIssue( "Date and Time", Field( "date" ) + " " + Field( "time" ), OriginalLogLine );

            currentVOIP.DateTime = datetime;
            var value = Field( "log_id" );
            int number;
            if ( int.TryParse( value, out number ) == false )
                number = 0;

            currentVOIP.Log_id = number;

            currentVOIP.Type = Field( "type" );
            currentVOIP.SubType = Field( "subtype" );
            currentVOIP.VirtualDomain = Field( "vd" );

            currentVOIP.Serial = Field( "serial" );
            currentVOIP.User = Field( "user" );
            currentVOIP.Group = Field( "group" );

            currentVOIP.Proto = Field( "proto" );
            currentVOIP.Kind = Field( "kind" );
            currentVOIP.Action = Field( "action" );
            currentVOIP.Reason = Field( "reason" );
            currentVOIP.Req = Field( "req" );
            currentVOIP.Pri = Field( "pri" );
            if ( Contains( "level" ) )
                currentVOIP.Pri = Field( "level" );

            IPAddress ip;
            // An empty src gives IPHelper.Blank and an unparsable one ends the line with an issue;
            // dst follows the same rule.
            if ( Field( "src" ) == "" )
                ip = IPHelper.Blank;
            else if ( IPAddress.TryParse( Field( "src" ), out ip ) == false )
                return Issues.AddIssue( "Source IP", Field( "src" ), OriginalLogLine );

            currentVOIP.Src = ip;

            if ( Field( "dst" ) == "" )
                ip = IPHelper.Blank;
            else if ( IPAddress.TryParse( Field( "dst" ), out ip ) == false )
                return Issues.AddIssue( "Destination IP", Field( "dst" ), OriginalLogLine );

            currentVOIP.Dst = ip;

            // from and to fill the caller and called numbers.
            currentVOIP.CallerNo = Field( "from" );
            currentVOIP.CalledNo = Field( "to" );

            long l;
            if ( long.TryParse( Field( "repeat" ), out l ) == false )
                l = 0;

            currentVOIP.Repeat = l;

            currentVOIP.Duration = TimeSpan.MinValue;
            current = currentVOIP;
            return true;
        }

        /// <summary>
        /// Fills the currentAntiSpam record with the usual timestamp rules and endpoint lookup;
        /// sender and recipient come from from and to, and Subject is always set empty.
        /// </summary>
        private bool ParseAntiSpamMsg()
        {
            DateTime datetime;
            if ( Contains( "slogtime" ) && !Contains( "date" ) )
            {
                if ( !LoaderSupport.TryDateTime( Field( "slogtime" ), out datetime ) && !LoaderSupport.TryCheckpointDateTime( Field( "slogtime" ), out datetime ) )
                    return Issues.AddIssue( "slogtime", Field( "slogtime" ), OriginalLogLine );
            }
            else if ( !LoaderSupport.TryDateTime( Field( "date" ) + " " + Field( "time" ), UserDateTimeFormat, out datetime ) )
                return Issues.AddIssue( "Date and Time", Field( "date" ) + " " + Field( "time" ), OriginalLogLine );

            currentAntiSpam.DateTime = datetime;
            currentAntiSpam.Device_id = Field( "device_id" );
            if ( Contains( "devid" ) )
                currentAntiSpam.Device_id = Field( "devid" );
            currentAntiSpam.Devname = Field( "devname" );
            currentAntiSpam.Fwver = Field( "fwver" );
            var value = Field( "log_id" );
            if ( Contains( "logid" ) )
                value = Field( "logid" );

            int number;
            if ( int.TryParse( value, out number ) == false )
                number = 0;

            currentAntiSpam.Log_id = number;

            currentAntiSpam.Type = Field( "type" );
            currentAntiSpam.SubType = Field( "subtype" );
            currentAntiSpam.VirtualDomain = Field( "vd" );

            currentAntiSpam.User = Field( "user" );

            currentAntiSpam.Pri = Field( "pri" );
            if ( Contains( "level" ) )
                currentAntiSpam.Pri = Field( "level" );

            long l;
            if ( long.TryParse( Field( "serial" ), out l ) == false )
                l = 0;

            currentAntiSpam.Serial = l;

            currentAntiSpam.Service = Field( "service" );
            currentAntiSpam.Status = Field( "status" );

            IPEndPoint ipValue;
            // Source              
            if ( GetIPEndPoint( IPType.Source, out ipValue ) == false )
                return false;

            currentAntiSpam.Src = ipValue;

            // Dest
            if ( GetIPEndPoint( IPType.Dest, out ipValue ) == false )
                return false;

            currentAntiSpam.Dst = ipValue;

            currentAntiSpam.Src_int = Field( "src_int" );
            if ( Contains( "srcintf" ) )
                currentAntiSpam.Src_int = Field( "srcintf" );
            currentAntiSpam.Dst_int = Field( "dst_int" );
            if ( Contains( "dstintf" ) )
                currentAntiSpam.Dst_int = Field( "dstintf" );

            currentAntiSpam.Sender = Field( "from" );
            currentAntiSpam.Recipient = Field( "to" );
            currentAntiSpam.Msg = Field( "msg" );
            currentAntiSpam.Subject = "";

            // policy_id beats policyid; an invalid value becomes 0.
            long v = 0;
            value = Field( "policyid" );
            if ( Contains( "policy_id" ) )
                value = Field( "policy_id" );
            if ( long.TryParse( value, out v ) == false )
                v = 0;
            currentAntiSpam.Policyid = v;

            currentAntiSpam.Profile = Field( "profile" );
            currentAntiSpam.Group = Field( "group" );
            current = currentAntiSpam;
            return true;
        }

        /// <summary>
        /// Fills the attack record for ids and ips lines with the usual timestamp rules and
        /// endpoint lookup; Size is always 0 and numeric keys default to 0.
        /// </summary>
        private bool ParseAttackMsg()
        {
            DateTime datetime;
            if ( Contains( "slogtime" ) && !Contains( "date" ) )
            {
                if ( !LoaderSupport.TryDateTime( Field( "slogtime" ), out datetime ) && !LoaderSupport.TryCheckpointDateTime( Field( "slogtime" ), out datetime ) )
                    return Issues.AddIssue( "slogtime", Field( "slogtime" ), OriginalLogLine );
            }
            else if ( !LoaderSupport.TryDateTime( Field( "date" ) + " " + Field( "time" ), UserDateTimeFormat, out datetime ) )
                return Issues.AddIssue( "Date and Time", Field( "date" ) + " " + Field( "time" ), OriginalLogLine );

            currentAttack.DateTime = datetime;
            currentAttack.Device_id = Field( "device_id" );
            if ( Contains( "devid" ) )
                currentAttack.Device_id = Field( "devid" );
            currentAttack.Devname = Field( "devname" );
            currentAttack.Fwver = Field( "fwver" );
            var value = Field( "log_id" );
            if ( Contains( "logid" ) )
                value = Field( "logid" );

            int number;
            if ( int.TryParse( value, out number ) == false )
                number = 0;

            currentAttack.Log_id = number;
            currentAttack.Type = Field( "type" );
            currentAttack.SubType = Field( "subtype" );
            currentAttack.VirtualDomain = Field( "vd" );
            currentAttack.User = Field( "user" );
            currentAttack.Group = Field( "group" );
            currentAttack.Severity = Field( "severity" );
            currentAttack.Service = Field( "service" );
            currentAttack.Status = Field( "status" );

            currentAttack.Pri = Field( "pri" );
            if ( Contains( "level" ) )
                currentAttack.Pri = Field( "level" );

            long l;
            if ( long.TryParse( Field( "serial" ), out l ) == false )
                l = 0;

            currentAttack.Serial = l;

            // attackid beats attack_id.
            value = Field( "attack_id" );
            if ( Contains( "attackid" ) )
                value = Field( "attackid" );

            if ( long.TryParse( value, out l ) == false )
                l = 0;

            currentAttack.Attack_id = l;

            IPEndPoint ipValue;
            // Source              
            if ( GetIPEndPoint( IPType.Source, out ipValue ) == false )
                return false;

            currentAttack.SourceIPPort = ipValue;

            // Dest
            if ( GetIPEndPoint( IPType.Dest, out ipValue ) == false )
                return false;

            currentAttack.DestinationIPPort = ipValue;

            currentAttack.Src_int = Field( "src_int" );
            if ( Contains( "srcintf" ) )
                currentAttack.Src_int = Field( "srcintf" );
            currentAttack.Dst_int = Field( "dst_int" );
            if ( Contains( "dstintf" ) )
                currentAttack.Dst_int = Field( "dstintf" );

            // proto is stored as a number here, unlike ParseIMP2PMsg and ParseVOIPMsg, which keep
            // it as text.
            if ( long.TryParse( Field( "proto" ), out l ) == false )
                l = 0;

            currentAttack.Proto = l;

            currentAttack.Reference = WebAddress.Parse( Field( "ref" ) );

            currentAttack.Msg = Field( "msg" );
            currentAttack.Size = 0;

            l = 0;

            value = Field( "policyid" );
            if ( Contains( "policy_id" ) )
                value = Field( "policy_id" );

            if ( long.TryParse( value, out l ) == false )
                l = 0;
            currentAttack.Policyid = l;

            currentAttack.Carrier_ep = Field( "carrier_ep" );
            currentAttack.Profile = Field( "profile" );
            currentAttack.Sensor = Field( "sensor" );
            currentAttack.Action = Field( "action" );
            currentAttack.CRLevel = Field( "crlevel" );
            currentAttack.Src_country = Field( "srccountry" );
            currentAttack.Hostname = Field( "hostname" );
            currentAttack.Direction = Field( "direction" );
            currentAttack.Eventtype = Field( "eventtype" );
            currentAttack.Attack = Field( "attack" );

            l = 0;
            // incidentserialno beats incident_serialno.
            value = Field( "incident_serialno" );
            if ( Contains( "incidentserialno" ) )
                value = Field( "incidentserialno" );

            if ( long.TryParse( value, out l ) == false )
                l = 0;
            currentAttack.Incident_serialno = l;

            l = 0;
            // An empty count keeps 0 without parsing; a non-numeric one also becomes 0.
            if ( Field( "count" ) != "" && long.TryParse( Field( "count" ), out l ) == false )
                l = 0;
            currentAttack.Count = l;

            if ( long.TryParse( Field( "crscore" ), out l ) == false )
                l = 0;

            currentAttack.Score = l;

            if ( long.TryParse( Field( "sessionid" ), out l ) == false )
                l = 0;

            currentAttack.Sessionid = l;
            current = currentAttack;
            return true;
        }

        /// <summary>
        /// Fills the currentData record for dlp lines with the usual timestamp rules and endpoint
        /// lookup, then sender, recipient, rule and action; its URL is rebuilt from the hostname
        /// when it is empty or only a path.
        /// </summary>
        private bool ParseData()
        {
            DateTime datetime;
            if ( Contains( "slogtime" ) && !Contains( "date" ) )
            {
                if ( !LoaderSupport.TryDateTime( Field( "slogtime" ), out datetime ) && !LoaderSupport.TryCheckpointDateTime( Field( "slogtime" ), out datetime ) )
                    return Issues.AddIssue( "slogtime", Field( "slogtime" ), OriginalLogLine );
            }
            else if ( !LoaderSupport.TryDateTime( Field( "date" ) + " " + Field( "time" ), UserDateTimeFormat, out datetime ) )
                return Issues.AddIssue( "Date and Time", Field( "date" ) + " " + Field( "time" ), OriginalLogLine );

            currentData.DateTime = datetime;
            currentData.Device_id = Field( "device_id" );
            if ( Contains( "devid" ) )
                currentData.Device_id = Field( "devid" );
            currentData.Devname = Field( "devname" );
            currentData.Fwver = Field( "fwver" );
            var value = Field( "log_id" );
            if ( Contains( "logid" ) )
                value = Field( "logid" );

            int number;
            if ( int.TryParse( value, out number ) == false )
                number = 0;

            currentData.Log_id = number;

            currentData.Type = Field( "type" );
            currentData.SubType = Field( "subtype" );
            currentData.VirtualDomain = Field( "vd" );

            currentData.Pri = Field( "pri" );
            if ( Contains( "level" ) )
                currentData.Pri = Field( "level" );

            // PolicyID is an int here; policy_id beats policyid.
            number = 0;
            value = Field( "policyid" );
            if ( Contains( "policy_id" ) )
                value = Field( "policy_id" );
            if ( int.TryParse( value, out number ) == false )
                number = 0;

            currentData.PolicyID = number;

            long l;
            if ( long.TryParse( Field( "serial" ), out l ) == false )
                l = 0;

            currentData.Serial = l;

            currentData.User = Field( "user" );
            currentData.Group = Field( "group" );

            IPEndPoint ipValue;
            // Source              
            if ( GetIPEndPoint( IPType.Source, out ipValue ) == false )
                return false;

            currentData.SourceIPPort = ipValue;

            // Dest
            if ( GetIPEndPoint( IPType.Dest, out ipValue ) == false )
                return false;

            currentData.DestinationIPPort = ipValue;

            currentData.Src_int = Field( "src_int" );
            if ( Contains( "srcintf" ) )
                currentData.Src_int = Field( "srcintf" );

            currentData.Dst_int = Field( "dst_int" );
            if ( Contains( "dstintf" ) )
                currentData.Dst_int = Field( "dstintf" );

            currentData.Service = Field( "service" );
            currentData.Status = Field( "status" );
            currentData.Hostname = Field( "hostname" );

            // Same path rule as the web-filter parser, using the hostname already stored on the
            // record.
            value = Field( "url" );
            if ( value.StartsWith( "/", StringComparison.Ordinal ) || value == "" )
            {
                value = currentData.Hostname + value;
            }

            currentData.Url = WebAddress.Parse( value );

            currentData.Sender = Field( "from" );
            currentData.Recipient = Field( "to" );
            currentData.Msg = Field( "msg" );
            currentData.Rule = Field( "rulename" );
            currentData.Action = Field( "action" );
            current = currentData;

            return true;
        }

        /// <summary>
        /// Fills the currentApp record for app-ctrl lines with the usual timestamp rules and
        /// endpoint lookup. Source and destination names come from src_name and dst_name, the
        /// application list and type accept their joined spellings, and the site is rebuilt from
        /// the hostname when the URL is empty or only a path.
        /// </summary>
        private bool ParseApp()
        {
            DateTime datetime;
            if ( Contains( "slogtime" ) && !Contains( "date" ) )
            {
                if ( !LoaderSupport.TryDateTime( Field( "slogtime" ), out datetime ) && !LoaderSupport.TryCheckpointDateTime( Field( "slogtime" ), out datetime ) )
                    return Issues.AddIssue( "slogtime", Field( "slogtime" ), OriginalLogLine );
            }
            else if ( !LoaderSupport.TryDateTime( Field( "date" ) + " " + Field( "time" ), UserDateTimeFormat, out datetime ) )
                return Issues.AddIssue( "Date and Time", Field( "date" ) + " " + Field( "time" ), OriginalLogLine );

            currentApp.DateTime = datetime;
            currentApp.Device_id = Field( "device_id" );
            if ( Contains( "devid" ) )
                currentApp.Device_id = Field( "devid" );
            var value = Field( "log_id" );
            if ( Contains( "logid" ) )
                value = Field( "logid" );

            int number;
            if ( int.TryParse( value, out number ) == false )
                number = 0;

            currentApp.Log_id = number;

            currentApp.Type = Field( "type" );
            currentApp.SubType = Field( "subtype" );
            currentApp.VirtualDomain = Field( "vd" );

            currentApp.Devname = Field( "devname" );
            currentApp.Fwver = Field( "fwver" );
            currentApp.User = Field( "user" );
            currentApp.Group = Field( "group" );
            currentApp.CarrierEp = Field( "carrier_ep" );
            currentApp.Kind = Field( "Kind" );
            currentApp.Profile = Field( "profile" );
            // Direction comes from the dir key.
            currentApp.Direction = Field( "dir" );
            currentApp.Pri = Field( "pri" );
            if ( Contains( "level" ) )
                currentApp.Pri = Field( "level" );

            IPEndPoint ipResult;
            // Source              
            if ( GetIPEndPoint( IPType.Source, out ipResult ) == false )
                return false;

            currentApp.SourceIPPort = ipResult;

            // Dest
            if ( GetIPEndPoint( IPType.Dest, out ipResult ) == false )
                return false;

            currentApp.DestinationIPPort = ipResult;

            currentApp.Src_int = Field( "src_int" );
            if ( Contains( "srcintf" ) )
                currentApp.Src_int = Field( "srcintf" );
            currentApp.Dst_int = Field( "dst_int" );
            if ( Contains( "dstintf" ) )
                currentApp.Dst_int = Field( "dstintf" );

            currentApp.SourceName = Field( "src_name" );
            currentApp.DestinationName = Field( "dst_name" );

            long l;

            if ( long.TryParse( Field( "proto" ), out l ) == false )
                l = 0;

            currentApp.Proto = l;

            currentApp.Service = Field( "service" );

            number = 0;

            value = Field( "policyid" );
            if ( Contains( "policy_id" ) )
                value = Field( "policy_id" );

            // policy_id beats policyid; PolicyID is an int.
            if ( int.TryParse( value, out number ) == false )
                number = 0;
            currentApp.PolicyID = number;

            if ( long.TryParse( Field( "serial" ), out l ) == false )
                l = 0;

            currentApp.Serial = l;

            currentApp.App_list = Field( "app_list" );
            if ( Contains( "applist" ) )
                currentApp.App_list = Field( "applist" );

            currentApp.App_type = Field( "app_type" );
            if ( Contains( "appcat" ) )
                currentApp.App_type = Field( "appcat" );

            currentApp.App = Field( "app" );
            currentApp.Action = Field( "action" );

            // count, appid, sessionid and crscore each fall back to 0.
            if ( long.TryParse( Field( "count" ), out l ) == false )
                l = 0;

            currentApp.Count = l;
            currentApp.Msg = Field( "msg" );
            currentApp.Eventtype = Field( "eventtype" );
            currentApp.Apprisk = Field( "apprisk" );

            if ( long.TryParse( Field( "appid" ), out l ) == false )
                l = 0;

            currentApp.Appid = l;

            if ( long.TryParse( Field( "sessionid" ), out l ) == false )
                l = 0;

            currentApp.Sessionid = l;

            currentApp.Hostname = Field( "hostname" );
            currentApp.ProfileType = Field( "profiletype" );

            // Same path rule as the web-filter parser.
            value = Field( "url" );
            if ( value.StartsWith( "/", StringComparison.Ordinal ) || value == "" )
            {
                value = Field( "hostname" ) + Field( "url" );
            }
            currentApp.Site = WebAddress.Parse( value );

            if ( long.TryParse( Field( "crscore" ), out l ) == false )
                l = 0;

            currentApp.Score = l;

            currentApp.CRLevel = Field( "crlevel" );
            current = currentApp;

            return true;
        }

        /// <summary>
        /// Fallback for types no other branch claims and for contentlog lines with other subtypes:
        /// fills only the shared header fields on currentHead, with the usual timestamp rules.
        /// </summary>
        private bool ParseMsg()
        {
            DateTime datetime;
            if ( Contains( "slogtime" ) && !Contains( "date" ) )
            {
                if ( !LoaderSupport.TryDateTime( Field( "slogtime" ), out datetime ) && !LoaderSupport.TryCheckpointDateTime( Field( "slogtime" ), out datetime ) )
                    return Issues.AddIssue( "slogtime", Field( "slogtime" ), OriginalLogLine );
            }
            else if ( !LoaderSupport.TryDateTime( Field( "date" ) + " " + Field( "time" ), UserDateTimeFormat, out datetime ) )
                return Issues.AddIssue( "Date and Time", Field( "date" ) + " " + Field( "time" ), OriginalLogLine );

            currentHead.DateTime = datetime;
            currentHead.Device_id = Field( "device_id" );
            if ( Contains( "devid" ) )
                currentHead.Device_id = Field( "devid" );
            currentHead.Devname = Field( "devname" );
            currentHead.Fwver = Field( "fwver" );
            var value = Field( "log_id" );
            if ( Contains( "logid" ) )
                value = Field( "logid" );

            int number;
            if ( int.TryParse( value, out number ) == false )
                number = 0;

            currentHead.Log_id = number;
            currentHead.Type = Field( "type" );
            currentHead.SubType = Field( "subtype" );
            currentHead.VirtualDomain = Field( "vd" );
            currentHead.User = Field( "user" );
            currentHead.Pri = Field( "pri" );
            if ( Contains( "level" ) )
                currentHead.Pri = Field( "level" );

            // The header record becomes Current; the next fallback line refills this same object.
            current = currentHead;

            return true;
        }
        #endregion
    }
}
