/*
 * Reads a text log one line at a time and turns each line into one of two record types, exposed
 * through Current. Detect looks only at the first line for a fixed header. Parse skips that
 * header, splits the line on spaces, and uses the fourth field ("y" or "n") to pick a layout. A
 * "y" line becomes a short record whose trailing words form a message. An "n" line becomes a full
 * packet record with lengths, protocol and source and destination endpoints. Each populate method
 * stops at the first bad field, records it through Issues and returns what Issues gives back.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("Watchguard", "Watchguard Format 1", "2.0")]
    [FormatSchema(typeof (WatchguardFormat1Schema))]
    [FormatSchema(typeof (WatchguardFormat1Schema2))]
    public class WatchguardFormat1 : TextFormat
    {
        /// <summary>
        /// Replaced whenever a line passes the layout checks in Parse, even if a later field then
        /// fails and leaves it partly filled; cleared by Close.
        /// </summary>
        private IWatchguardFormat1Schema current;
        /// <summary>
        /// Positions in the split field array. Number through Boolean are read for both layouts;
        /// the rest apply only to "n" lines, and Details marks where the trailing words begin.
        /// </summary>
        public const int Number = 0;
        public const int Date = 1;
        public const int Time = 2;
        public const int Boolean = 3;
        public const int Disposition = 4;
        public const int Direction = 5;
        public const int Interface = 6;
        public const int TotalPacketLength = 7;
        public const int Protocol = 8;
        public const int IPHeaderLength = 9;
        public const int TimeToLive = 10;
        public const int SourceIP = 11;
        public const int DestIP = 12;
        public const int SourcePort = 13;
        public const int DestPort = 14;
        public const int Details = 15;

        public WatchguardFormat1()
        {
        }

        public override object Current
        {
            get { return current; }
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
                // Disposing the reader also disposes the stream from GetStream. On an empty stream
                // ReadLine returns null, so the StartsWith call throws; the catch below then logs
                // the exception and reports no match.
                using (var reader = new StreamReader(GetStream()))
                    return reader.ReadLine().StartsWith("               DO_NOT_EDIT_THIS_FILE!_version_2.00", StringComparison.Ordinal);
            }
            catch (Exception ex)
            {
                Issues.Add(new Issue(ex));
                return false;
            }
        }

        protected override bool Parse(string line)
        {
            // skip the header
            if (line.StartsWith("               DO_NOT_EDIT_THIS_FILE!_version_2.00", StringComparison.Ordinal))
                return false;

            // The position constants index this array directly, so the split result must hold one
            // entry per token.
            string[] fields = LoaderSupport.RemoveBlanks(line.Split(' '));
            // Length is checked first so that reading index 3 cannot go out of range; the ||
            // short-circuits before the read.
            if ((fields.Length < 4) || ((fields[Boolean] != "y") && (fields[Boolean] != "n")))
                return Issues.AddUnsupportedLogLineIssue(line);

            if (fields[Boolean] == "y")
            {
                // A "y" line needs at least one word after the Boolean field to carry a message.
                if (fields.Length > 4)
                {
                    current = new WatchguardFormat1Schema2();
                    return Format1Schema2Populate(fields, (WatchguardFormat1Schema2) current, line);
                }
                return Issues.AddUnsupportedLogLineIssue(line);
            }
            else
            {
                // DestPort is 14, so more than 14 fields guarantees every position read by the
                // populate method exists. Details at 15 may be missing, which yields an empty
                // Details string.
                if (fields.Length > DestPort)
                {
                    current = new WatchguardFormat1Schema();
                    return Format1SchemaPopulate(fields, (WatchguardFormat1Schema) current, line);
                }
                return Issues.AddUnsupportedLogLineIssue(line);
            }
        }

        protected bool Format1Schema2Populate(string[] fields, WatchguardFormat1Schema2 current, string line)
        {
            int tmpInt;

            // field 0, number
            if (!int.TryParse(fields[Number], out tmpInt))
                return Issues.AddIssue("Number", fields[Number], line);
            current.Number = tmpInt;

            // date / time
            string timestamp = fields[Date].Trim() + " " + fields[Time].Trim();
            DateTime dt;
            if (!TryDateTime(timestamp, out dt))
                return Issues.AddIssue("DateTime", timestamp, line);
            current.DateTime = dt;

            // Boolean field
            current.Boolean = fields[Boolean].Trim();

            // message
            var builder = new StringBuilder();
            // Joins the remaining words with single spaces, so runs of spaces in the original text
            // are not kept. For example, fields "link" and "up" build " link up", which Trim turns
            // into "link up".
            for (int i = 4; i < fields.Length; i++)
                builder.Append(" ").Append(fields[i].Trim());
            current.Message = builder.ToString().Trim();

            return true;
        }

        protected bool Format1SchemaPopulate(string[] fields, WatchguardFormat1Schema current, string line)
        {
            int tmpInt;

            // field 0, number
            if (!int.TryParse(fields[Number], out tmpInt))
                return Issues.AddIssue("Number", fields[Number], line);
            current.Number = tmpInt;

            // date / time
            string timestamp = fields[Date].Trim() + " " + fields[Time].Trim();
            DateTime dt;
            if (!TryDateTime(timestamp, out dt))
                return Issues.AddIssue("DateTime", timestamp, line);
            current.DateTime = dt;

            // Boolean field
            current.Boolean = fields[Boolean].Trim();

            // string fields
            current.Disposition = fields[Disposition].Trim();
            current.Direction = fields[Direction].Trim();
            current.NetworkInterface = fields[Interface].Trim();

            // total packet length
            timestamp = fields[TotalPacketLength];
            if (!int.TryParse(timestamp, out tmpInt))
                return Issues.AddIssue("Total Packet Length", timestamp, line);
            current.TotalPacketLength = tmpInt;

            // protocol
            current.Protocol = fields[Protocol].Trim();

            // IP header length
            timestamp = fields[IPHeaderLength];
            if (!int.TryParse(timestamp, out tmpInt))
                return Issues.AddIssue("IP Header Length", timestamp, line);
            current.IPHeaderLength = tmpInt;

            // time to live
            timestamp = fields[TimeToLive];
            if (!int.TryParse(timestamp, out tmpInt))
                return Issues.AddIssue("Time to live", timestamp, line);
            current.TimeToLive = tmpInt;

            // source ip:port
            timestamp = fields[SourcePort];
            // A source port logged as "unknown" becomes port 0, so the IP:port text still parses.
            if (timestamp == "unknown")
                timestamp = "0";

            timestamp = fields[SourceIP] + ":" + timestamp;
            IPEndPoint ipep;
            if (!LoaderSupport.TryParseIPEndPoint(timestamp, out ipep))
                return Issues.AddIssue("Source IP or Port", timestamp, line);
            current.SourceIPPort = ipep;

            // destination ip:port
            timestamp = fields[DestPort];
            // A destination port logged as "?" is likewise mapped to 0.
            if (timestamp == "?")
                timestamp = "0";

            timestamp = fields[DestIP] + ":" + timestamp;
            if (!LoaderSupport.TryParseIPEndPoint(timestamp, out ipep))
                return Issues.AddIssue("Invalid Destination IP or Port", timestamp, line);
            current.DestinationIPPort = ipep;

            // message
            var builder = new StringBuilder();
            // With exactly 15 fields the loop never runs and Details ends up as an empty string.
            for (int i = Details; i < fields.Length; i++)
                builder.Append(" ").Append(fields[i].Trim());
            current.Details = builder.ToString().Trim();

            return true;
        }
    }
}
