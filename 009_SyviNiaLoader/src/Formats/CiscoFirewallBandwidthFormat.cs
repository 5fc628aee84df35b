/*
 * Reads firewall syslog text and turns connection teardown messages 302014, 302016, 302018 and
 * 302021 into one reusable CiscoFirewallBandwidthSchema record. Parse filters and normalizes each
 * line, then hands it to a method chosen by message number. Each of those methods splits the line
 * at its first '%' into a header, which GetDate and ParseEventSource read for the timestamp and
 * the sending address, and a message body, which it walks with IndexOf and Substring offsets. All
 * of them write into the shared current field, so Open must run before any line is parsed, and
 * Close drops the record. Numeric fields that fail to parse are reported through Issues.AddIssue,
 * and its result becomes the parse result.
 */
using System;
using System.Linq;
using System.Net;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("Cisco Firewall (Bandwidth)", "Cisco Firewall Bandwidth", "-")]
    [FormatSchema(typeof(CiscoFirewallBandwidthSchema))]
    public class CiscoFirewallBandwidthFormat : TextFormat
    {
        /// <summary>
        /// The single record every parse writes into. A later line overwrites the fields in place,
        /// so the object from Current only reflects the most recent line. A line rejected partway
        /// through leaves some fields from that line and some from the previous one.
        /// </summary>
        private CiscoFirewallBandwidthSchema current;

        public CiscoFirewallBandwidthFormat() { }

        public override object Current { get { return current; } }

        public override bool Open()
        {
            // A fresh record is created here because every Parse method dereferences current
            // without a null check, so parsing before Open would throw.
            current = new CiscoFirewallBandwidthSchema();
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            // After Close, Current returns null until the next Open.
            current = null;
        }

        protected override bool Parse(string line)
        {
            // Cheap pre-filter: a line that contains none of these markers is rejected before any
            // splitting, so unrelated text never reaches the offset arithmetic below.
            if (!line.Contains(" %") && !line.Contains("%PIX-") && !line.Contains("%ASA-")) return false;

            // A line starting with a "<priority>" prefix has everything through the first '>'
            // removed. It is then given a leading "-", so the header before '%' is never empty.
            // For example, "<166>%ASA-6-302014: ..." becomes "-%ASA-6-302014: ...", whose header
            // "-" makes GetDate return DateTime.MinValue.
            if (line.StartsWith("<", StringComparison.Ordinal))
            {
                line = line.Substring(line.IndexOf('>') + 1);
                line = line.Insert(0, "-");
            }

            // Dispatch uses the "-number:" form, so the number must directly follow the severity
            // dash and be followed by a colon. Any other message number is rejected.
            if (line.Contains("-302014:")) return this.Parse302014(line);
            else if (line.Contains("-302016:")) return this.Parse302016(line);
            else if (line.Contains("-302018:")) return this.Parse302018(line);
            else if (line.Contains("-302021:")) return this.Parse302021(line);
            return false;
        }

        /// <summary>
        /// Tries several header layouts in turn and returns the first match, or DateTime.MinValue
        /// when none matches or anything throws. Several branches ignore TryDateTime's success flag
        /// and return whatever it left in result.
        /// </summary>
        private DateTime GetDate(string header)
        {
            try
            {
                if (header == "-") return DateTime.MinValue;

                // Removes a "WTsyslog[" tag and the leading "-" that Parse may have added before
                // the header is split into columns.
                header = header.Replace("WTsyslog[", "").Trim('-');
                DateTime result;

                var columns = header.Split(' ');
                columns = LoaderSupport.RemoveBlanks(columns);
                // Space-separated layouts are tried only when the first column has no tab.
                // Columns[1] holding a time with two colons means "date time", as in "2015-03-01
                // 10:15:30".
                if (columns.Length > 1 &&
                    columns[0].IndexOf('\t') == -1)
                {
                    if (LoaderSupport.Count(columns[1], ':') == 2)
                    {

                        // A time column followed by a tab and more text, such as "10:15:30\thost",
                        // keeps only the part before the tab.
                        if (columns[1].IndexOf('\t') > -1)
                        {
                            var columns2 = columns[1].Split('\t');
                            if (LoaderSupport.Count(columns2[0], ':') == 2)
                            {
                                TryDateTime(columns[0] + " " + columns2[0], out result);
                                return result;
                            }
                            else return DateTime.MinValue;
                        }
                        TryDateTime(columns[0] + " " + columns[1], out result);
                        return result;
                    }
                    else if (
                        columns.Length > 3 &&
                        LoaderSupport.Count(columns[3], ':') == 3 &&
                        TryDateTime(String.Format("{0}-{1}-{2} {3}", columns[2], columns[0], columns[1], columns[3]), "yyyy-MMM-dd HH:mm:ss", out result))
                    {
                        return result;
                    }
                    else if (columns[0].Length == 3)
                    {
                        var newColumn = DateTime.Now.Year.ToString() + "/" + columns[0] + "/" + columns[1];
                        if (columns.Length > 2 && LoaderSupport.Count(columns[2], ':') == 2)
                        {
                            TryDateTime(newColumn + " " + columns[2], out result);
                            return result;
                        }
                    }
                }

                // Tab-separated fallbacks. A first column with three dots, such as an IPv4
                // address, is dropped so the date columns line up.
                columns = header.Split('\t');
                if (LoaderSupport.Count(columns[0], '.') == 3)
                    columns = header.Substring(header.IndexOf('\t') + 1).Split('\t');

                // One column holding both date and time, separated by a space.
                if (columns[0].IndexOf(' ') > -1 && LoaderSupport.Count(columns[0], ':') == 2)
                {
                    TryDateTime(columns[0], out result);
                    return result;
                }
                else if (columns.Length > 1 && LoaderSupport.Count(columns[1], ':') == 2)
                {
                    TryDateTime(columns[0] + " " + columns[1], out result);
                    return result;
                }
                else if (columns[0].IndexOf(',') > -1)
                {
                    columns = header.Split(',');
                    if (columns.Length > 1 && LoaderSupport.Count(columns[1], ':') == 2)
                    {
                        TryDateTime(columns[0] + " " + columns[1], out result);
                        return result;
                    }
                    else return DateTime.MinValue;
                }
                return DateTime.MinValue;
            }
            catch { return DateTime.MinValue; }
        }

        /// <summary>
        /// Finds the sending device's address. The header is taken as the first string
        /// LoaderSupport.ExtractStrings returns for the first marker found ("%PIX", then "%FWSM",
        /// else ": %"). Its third non-empty tab field is parsed as an IP address, and
        /// IPHelper.Blank is used when there are fewer than three fields or the parse fails.
        /// </summary>
        private IPAddress ParseEventSource(string line)
        {
            String[] colonHeader;

            if (line.Contains("%PIX"))
                colonHeader = LoaderSupport.ExtractStrings(line, "%PIX");
            else if (line.Contains("%FWSM"))
                colonHeader = LoaderSupport.ExtractStrings(line, "%FWSM");
            else 
                colonHeader = LoaderSupport.ExtractStrings(line, ": %");

            var tabs = colonHeader[0].Split(new char[] { '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
            IPAddress result;
            if (
                tabs.Length >= 3 &&
                IPAddress.TryParse(tabs[2], out result))
                return result;
            else return SyviNia.Library.IPHelper.Blank;
        }

        private Boolean Parse302014(string line)
        {
            line = line.Trim();
            // Only the first '%' splits the line, so any '%' later in the message stays in
            // splits[1].
            var splits = line.Split(new char[] { '%' }, 2);

            if (splits.Length != 2) return false;
            current.DateTime = GetDate(splits[0]);

            // The event id is the first word after '%', without its trailing colon, such as
            // "ASA-6-302014". It must have at least three dash-separated parts, or the indexing of
            // splits2 throws.
            current.Event = splits[1].Substring(0, splits[1].IndexOf(' ')).Trim(':');
            current.EventSource = ParseEventSource(line);

            var splits2 = current.Event.Split('-');
            current.Facility = splits2[0];
            current.Severity = splits2[1];
            current.Mnemonic = splits2[2];

            current.Message = splits[1].Substring(splits[1].IndexOf(' ') + 1);
            var m = current.Message;

            var index = m.IndexOf(' ') + 1;
            // NetProto is the second word of the message, "TCP" in the example.
            current.NetProto = m.Substring(index, m.IndexOf(' ', index) - index);

            // The 11 skips the length of "connection ". The connection number runs up to the next
            // space.
            index = m.IndexOf("connection ", StringComparison.Ordinal) + 11;
            var dataString = m.Substring(index, m.IndexOf(' ', index) - index);
            Int64 dataNumber;
            if (!Int64.TryParse(dataString, out dataNumber))
                return Issues.AddIssue("Connection number", dataString, line);
            current.ConnectionNumber = dataNumber;

            // Index is just past the first colon in the message, and index2 is just past "duration
            // ". When no interface:address pair precedes the duration, the first colon is inside
            // the duration, so index > index2 and the addresses are instead found after "addr "
            // keywords.
            index = m.IndexOf(':') + 1;
            var index2 = m.IndexOf("duration ", StringComparison.Ordinal) + 9;
            var port = 0;
            var isExt = index > index2;
            if (isExt)
                index = m.IndexOf("addr ", StringComparison.Ordinal) + 5;

            IPAddress ipAddress;
            var intStart = m.IndexOf('(', index);
            var porStart = m.IndexOf('/', index);
            // If a '(' appears before the port slash, the slash search restarts after the next ")
            // ". Everything from index to that slash is kept as DestinationString, so it may not
            // parse as an IP address, and IPHelper.Blank then stands in for the endpoint address.
            if (intStart > 0 && intStart < porStart)
            {
                intStart = m.IndexOf(") ", intStart, StringComparison.Ordinal);
                porStart = m.IndexOf('/', intStart);
            }
            dataString = m.Substring(index, porStart - index);
            if (!IPAddress.TryParse(dataString, out ipAddress))
                ipAddress = SyviNia.Library.IPHelper.Blank;
            current.DestinationString = dataString;

            index = porStart;
            index = m.IndexOf('/', index) + 1;
            dataString = m.Substring(index, m.IndexOf(' ', index) - index);
            if (!Int32.TryParse(dataString, out port))
                return Issues.AddIssue("Destination Port", dataString, line);
            current.DestinationIPPort = new IPEndPoint(ipAddress, port);

            // The second address starts at the next "addr " keyword, or just past the next colon,
            // such as "inside:". The search starts from the end of the first port, so the first
            // address is not matched again.
            if (isExt)
                index = m.IndexOf("addr ", index, StringComparison.Ordinal) + 5;
            else
                index = m.IndexOf(':', index) + 1;

            intStart = m.IndexOf('(', index);
            porStart = m.IndexOf('/', index);
            if (intStart > 0 && intStart < porStart)
            {
                intStart = m.IndexOf(") ", intStart, StringComparison.Ordinal);
                porStart = m.IndexOf('/', intStart);
            }
            dataString = m.Substring(index, porStart - index);
            if (!IPAddress.TryParse(dataString, out ipAddress))
                ipAddress = SyviNia.Library.IPHelper.Blank;
            current.SourceString = dataString;

            index = porStart;
            index = m.IndexOf('/', index) + 1;
            dataString = m.Substring(index, m.IndexOf(' ', index) - index);
            if (!Int32.TryParse(dataString, out port))
                return Issues.AddIssue("Source Port", dataString, line);
            current.SourceIPPort = new IPEndPoint(ipAddress, port);

            index = m.IndexOf("bytes ", StringComparison.Ordinal);
            // The duration is the text between "duration " and "bytes ", trimmed. TimeSpan's
            // three-int constructor reads its fields as hours, minutes and seconds, so "0:01:02"
            // becomes 62 seconds. Anything other than three integer fields is reported as an
            // issue.
            dataString = m.Substring(index2, index - index2).Trim();
            int days;
            int hour;
            int seconds;
            var durationSplits = dataString.Split(':');
            if (
                durationSplits.Length == 3 &&
                Int32.TryParse(durationSplits[0], out days) &&
                Int32.TryParse(durationSplits[1], out hour) &&
                Int32.TryParse(durationSplits[2], out seconds))
            {
                current.Duration = new TimeSpan(days, hour, seconds);
            }
            else
                return Issues.AddIssue("Duration", dataString, line);

            // Moves past "bytes ". In this message type the size must be followed by a space, and
            // everything after it, trimmed, becomes Action ("TCP FINs" in the example).
            index += 6;//string "bytes "
            dataString = m.Substring(index, m.IndexOf(' ', index) - index);
            if (!Int64.TryParse(dataString, out dataNumber))
                return Issues.AddIssue("Size", dataString, line);
            current.Size = dataNumber;
            current.Action = m.Substring(m.IndexOf(' ', index)).Trim();

            return true;
        }

        /// <summary>
        /// Same walk as Parse302014. The only difference is at the end: the byte count may end the
        /// message, and then Action is empty.
        /// </summary>
        private Boolean Parse302016(string line)
        {
            line = line.Trim();
            var splits = line.Split(new char[] { '%' }, 2);

            if (splits.Length != 2) return false;
            current.DateTime = GetDate(splits[0]);

            current.Event = splits[1].Substring(0, splits[1].IndexOf(' ')).Trim(':');
            current.EventSource = ParseEventSource(line);

            var splits2 = current.Event.Split('-');
            current.Facility = splits2[0];
            current.Severity = splits2[1];
            current.Mnemonic = splits2[2];

            current.Message = splits[1].Substring(splits[1].IndexOf(' ') + 1);
            var m = current.Message;

            var index = m.IndexOf(' ') + 1;
            current.NetProto = m.Substring(index, m.IndexOf(' ', index) - index);

            index = m.IndexOf("connection ", StringComparison.Ordinal) + 11;
            var dataString = m.Substring(index, m.IndexOf(' ', index) - index);
            Int64 dataNumber;
            if (!Int64.TryParse(dataString, out dataNumber))
                return Issues.AddIssue("Connection number", dataString, line);
            current.ConnectionNumber = dataNumber;

            index = m.IndexOf(':') + 1;
            var index2 = m.IndexOf("duration ", StringComparison.Ordinal) + 9;
            var port = 0;
            var isExt = index > index2;
            if (isExt)
                index = m.IndexOf("addr ", StringComparison.Ordinal) + 5;

            IPAddress ipAddress;
            var intStart = m.IndexOf('(', index);
            var porStart = m.IndexOf('/', index);
            if (intStart > 0 && intStart < porStart)
            {
                intStart = m.IndexOf(") ", intStart, StringComparison.Ordinal);
                porStart = m.IndexOf('/', intStart);
            }
            dataString = m.Substring(index, porStart - index);
            if (!IPAddress.TryParse(dataString, out ipAddress))
                ipAddress = SyviNia.Library.IPHelper.Blank;
            current.DestinationString = dataString;

            index = porStart;
            index = m.IndexOf('/', index) + 1;
            dataString = m.Substring(index, m.IndexOf(' ', index) - index);
            if (!Int32.TryParse(dataString, out port))
                return Issues.AddIssue("Destination Port", dataString, line);
            current.DestinationIPPort = new IPEndPoint(ipAddress, port);

            if (isExt)
                index = m.IndexOf("addr ", index, StringComparison.Ordinal) + 5;
            else
                index = m.IndexOf(':', index) + 1;

            intStart = m.IndexOf('(', index);
            porStart = m.IndexOf('/', index);
            if (intStart > 0 && intStart < porStart)
            {
                intStart = m.IndexOf(") ", intStart, StringComparison.Ordinal);
                porStart = m.IndexOf('/', intStart);
            }
            dataString = m.Substring(index, porStart - index);
            if (!IPAddress.TryParse(dataString, out ipAddress))
                ipAddress = SyviNia.Library.IPHelper.Blank;
            current.SourceString = dataString;

            index = porStart;
            index = m.IndexOf('/', index) + 1;
            dataString = m.Substring(index, m.IndexOf(' ', index) - index);
            if (!Int32.TryParse(dataString, out port))
                return Issues.AddIssue("Source Port", dataString, line);
            current.SourceIPPort = new IPEndPoint(ipAddress, port);

            index = m.IndexOf("bytes ", StringComparison.Ordinal);
            dataString = m.Substring(index2, index - index2).Trim();
            int days;
            int hour;
            int seconds;
            var durationSplits = dataString.Split(':');
            if (
                durationSplits.Length == 3 &&
                Int32.TryParse(durationSplits[0], out days) &&
                Int32.TryParse(durationSplits[1], out hour) &&
                Int32.TryParse(durationSplits[2], out seconds))
            {
                current.Duration = new TimeSpan(days, hour, seconds);
            }
            else
                return Issues.AddIssue("Duration", dataString, line);

            index += 6;//string "bytes "
            // Without a space after the size, the rest of the message is the size. In the example
            // "... bytes 1234", Size is 1234 and Action is "".
            dataString = m.IndexOf(' ', index) > -1 ? m.Substring(index, m.IndexOf(' ', index) - index) : m.Substring(index);
            if (!Int64.TryParse(dataString, out dataNumber))
                return Issues.AddIssue("Size", dataString, line);
            current.Size = dataNumber;
            current.Action = m.IndexOf(' ', index) > -1 ? m.Substring(m.IndexOf(' ', index)).Trim() : "";

            return true;
        }

        /// <summary>
        /// Same header, protocol, connection number and duration handling as Parse302014, but
        /// addresses are read as whole space-delimited tokens and no port is parsed, so both
        /// endpoints get port 0.
        /// </summary>
        private Boolean Parse302018(string line)
        {
            line = line.Trim();
            var splits = line.Split(new char[] { '%' }, 2);

            if (splits.Length != 2) return false;
            current.DateTime = GetDate(splits[0]);

            current.Event = splits[1].Substring(0, splits[1].IndexOf(' ')).Trim(':');
            current.EventSource = ParseEventSource(line);

            var splits2 = current.Event.Split('-');
            current.Facility = splits2[0];
            current.Severity = splits2[1];
            current.Mnemonic = splits2[2];

            current.Message = splits[1].Substring(splits[1].IndexOf(' ') + 1);
            var m = current.Message;

            var index = m.IndexOf(' ') + 1;
            current.NetProto = m.Substring(index, m.IndexOf(' ', index) - index);

            index = m.IndexOf("connection ", StringComparison.Ordinal) + 11;
            var dataString = m.Substring(index, m.IndexOf(' ', index) - index);
            Int64 dataNumber;
            if (!Int64.TryParse(dataString, out dataNumber))
                return Issues.AddIssue("Connection number", dataString, line);
            current.ConnectionNumber = dataNumber;

            index = m.IndexOf(':') + 1;
            var index2 = m.IndexOf("duration ", StringComparison.Ordinal) + 9;
            var isExt = index > index2;
            if (index > index2)
                index = m.IndexOf("addr ", StringComparison.Ordinal) + 5;

            IPAddress ipAddress;
            // The destination token runs up to the next space and keeps any "/port" part in
            // DestinationString. In that case the IP parse fails and IPHelper.Blank is used.
            var endIndex = m.IndexOf(' ', index);
            dataString = m.Substring(index, endIndex - index);
            if (!IPAddress.TryParse(dataString, out ipAddress))
                ipAddress = SyviNia.Library.IPHelper.Blank;
            current.DestinationString = dataString;
            current.DestinationIPPort = new IPEndPoint(ipAddress, 0);

            index = endIndex;
            if (isExt)
                index = m.IndexOf("addr ", index, StringComparison.Ordinal) + 5;
            else
                index = m.IndexOf(':', index) + 1;

            endIndex = m.IndexOf(' ', index);
            dataString = m.Substring(index, endIndex - index);
            if (dataString.IndexOf('/') > -1)
                dataString = dataString.Substring(0, dataString.IndexOf('/'));
            if (!IPAddress.TryParse(dataString, out ipAddress))
                ipAddress = SyviNia.Library.IPHelper.Blank;
            current.SourceString = dataString;
            current.SourceIPPort = new IPEndPoint(ipAddress, 0);

            index = m.IndexOf("bytes ", StringComparison.Ordinal);
            dataString = m.Substring(index2, index - index2).Trim();
            int days;
            int hour;
            int seconds;
            var durationSplits = dataString.Split(':');
            if (
                durationSplits.Length == 3 &&
                Int32.TryParse(durationSplits[0], out days) &&
                Int32.TryParse(durationSplits[1], out hour) &&
                Int32.TryParse(durationSplits[2], out seconds))
            {
                current.Duration = new TimeSpan(days, hour, seconds);
            }
            else
                return Issues.AddIssue("Duration", dataString, line);

            index += 6;//string "bytes "
            dataString = m.IndexOf(' ', index) > -1 ? m.Substring(index, m.IndexOf(' ', index) - index) : m.Substring(index);
            if (!Int64.TryParse(dataString, out dataNumber))
                return Issues.AddIssue("Size", dataString, line);
            current.Size = dataNumber;
            current.Action = m.IndexOf(' ', index) > -1 ? m.Substring(m.IndexOf(' ', index)).Trim() : "";

            return true;
        }

        /// <summary>
        /// Reads messages located by "faddr " and "laddr " keywords. They carry no connection
        /// number, duration or byte count, so ConnectionNumber is 0, Duration is zero, Action is
        /// empty and Size is set to the fixed value 8.
        /// </summary>
        private Boolean Parse302021(string line)
        {
            line = line.Trim();
            var splits = line.Split(new char[] { '%' }, 2);

            if (splits.Length != 2) return false;
            current.DateTime = GetDate(splits[0]);

            current.Event = splits[1].Substring(0, splits[1].IndexOf(' ')).Trim(':');
            current.EventSource = ParseEventSource(line);

            var splits2 = current.Event.Split('-');
            current.Facility = splits2[0];
            current.Severity = splits2[1];
            current.Mnemonic = splits2[2];

            current.Message = splits[1].Substring(splits[1].IndexOf(' ') + 1);
            var m = current.Message;

            var index = m.IndexOf(' ') + 1;
            current.NetProto = m.Substring(index, m.IndexOf(' ', index) - index);

            current.ConnectionNumber = 0;

            string dataString;

            // The 6 skips "faddr ". The token up to the next space, cut at any '/', becomes the
            // destination. This one requires a space after it.
            index = m.IndexOf("faddr ", StringComparison.Ordinal) + 6;

            IPAddress ipAddress;
            var endIndex = m.IndexOf(' ', index);
            dataString = m.Substring(index, endIndex - index);
            if (dataString.IndexOf('/') > -1)
                dataString = dataString.Substring(0, dataString.IndexOf('/'));
            if (!IPAddress.TryParse(dataString, out ipAddress))
                ipAddress = SyviNia.Library.IPHelper.Blank;
            current.DestinationString = dataString;
            current.DestinationIPPort = new IPEndPoint(ipAddress, 0);

            index = m.IndexOf("laddr ", StringComparison.Ordinal) + 6;
            endIndex = m.IndexOf(' ', index);
            // The laddr token may be the last text in the message, so a missing space means it
            // runs to the end of the message.
            if (endIndex == -1) endIndex = m.Length;

            dataString = m.Substring(index, endIndex - index);
            if (dataString.IndexOf('/') > -1)
                dataString = dataString.Substring(0, dataString.IndexOf('/'));
            if (!IPAddress.TryParse(dataString, out ipAddress))
                ipAddress = SyviNia.Library.IPHelper.Blank;
            current.SourceString = dataString;
            current.SourceIPPort = new IPEndPoint(ipAddress, 0);            
            
            current.Size = 8;
            current.Duration = TimeSpan.Zero;
            current.Action = "";

            return true;
        }
    }
}
