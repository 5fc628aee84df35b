/*
 * Reads comma-separated ZyXel log rows whose column order comes from a header row starting with
 * srcIP. Parse indexes that header through IndexedFormat and returns no record for it. Each later
 * row is split with quote handling, and its values are fetched by column name into one ZyXelSchema
 * record reused across lines. Missing or unparsable numbers and addresses fall back to 0 or
 * IPHelper.Blank, while a bad log time or duration rejects the row.
 */
using System;
using System.Net;

using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
    [FormatInfo("ZyXel", "USG 200, 300", "" )]
    [FormatSchema(typeof(Schemas.ZyXelSchema))]
    [Serializable()]
    public class ZyXelFormat : IndexedFormat
    {
        private Schemas.ZyXelSchema current;

        public ZyXelFormat()
        {
        }

        public override bool Open()
        {
            this.current = new Schemas.ZyXelSchema();
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            this.current = null;
        }

        public override object Current
        {
            get
            {
                return this.current;
            }
        }

        public override bool Detect()
        {
            // Accepts any input; rows are checked only while parsing.
            return true;
        }

        protected override bool Parse(string line)
        {
            if (line.Length == 0)
                // Ignore blank lines or trailers (on binary input files, this occurs)
                return false;
            if (line.StartsWith("srcIP", StringComparison.Ordinal))
            {
                // The header is split plainly on commas, without quote handling, and replaces any
                // earlier index.
                BuildIndex(line.Split(','));
                return false;
            }
            // Before a header is indexed, every Get returns an empty string, so addresses fall
            // back to blank and ports to zero.
            string[] fields = LoaderSupport.ExtractQuotes(line, ",");
            IPAddress outIPAddress;
            if (!IPAddress.TryParse(Get(fields,"srcIP"), out outIPAddress))
                outIPAddress = IPHelper.Blank;
            int outInt;
            if(!Int32.TryParse(Get(fields,"srcPort"), out outInt))
                outInt = 0;
            current.SourceIPPort = new IPEndPoint(outIPAddress, outInt);
            if (!IPAddress.TryParse(Get(fields, "destIP"), out outIPAddress))
                outIPAddress = IPHelper.Blank;
            if (!Int32.TryParse(Get(fields, "destPort"), out outInt))
                outInt = 0;
            current.DestinationIPPort = new IPEndPoint(outIPAddress, outInt);
            
            DateTime time = DateTime.MinValue;
            // The log time must match the pattern of year-month-day, a space, then a 24-hour
            // clock.
            if (!TryDateTime(Get(fields, "logTime"), "yyyy-MM-dd' 'HH:mm:ss", out time))
                return Issues.AddIssue("logtime", Get(fields, "logTime"), line);
            
            current.DateTime = time;
            current.DevID = Get(fields, "devID");
            current.DevName = Get(fields, "devName");
            // Duration is text in seconds; any exception from the conversion rejects the row.
            try
            {
                current.Duration = LoaderSupport.ConvertSecondsToTimeSpan(Get(fields, "duration"));
            }
            catch
            {
                return Issues.AddIssue("Duration", Get(fields, "duration"), line);
            }
            Int64 outInt64;
            if (!Int64.TryParse(Get(fields, "sentByte"), out outInt64))
                outInt64 = 0;
            current.SentBytes = outInt64;
            if(!Int64.TryParse(Get(fields,"rcvdByte"), out outInt64))
                outInt64 = 0;
            current.RecvBytes = outInt64;
            if(!Int64.TryParse(Get(fields,"severity"), out outInt64))
                outInt64 = 0;
            current.Severity = outInt64;
            if(!Int64.TryParse(Get(fields,"idpCount"), out outInt64))
                outInt64 = 0;
            current.IdpCount = outInt64;
            if (!Int64.TryParse(Get(fields, "protoID"), out outInt64))
                outInt64 = 0;
            current.ProtoID = outInt64;
            // Size is sent plus received, each already defaulted to zero if unparsable.
            current.Size = current.SentBytes + current.RecvBytes;
            current.Direction = Get(fields,"direction");
            current.Proto = Get(fields,"proto");
            current.Trans = Get(fields,"trans");
            current.Category = Get(fields,"category");
            current.Msg = Get(fields,"msg");
            current.Note = Get(fields,"note");
            current.IdpClazz = Get(fields,"idpClazz");
            current.IdpAct = Get(fields,"idpAct");
            current.IdpSid = Get(fields,"idpSid");
            current.SpamFirstReIP = Get(fields, "spamFirstReIP");
            current.Ob = Get(fields, "ob");
            current.ObMac = Get(fields, "obMac");
            // Text columns absent from the header come back as empty strings.
            current.User = Get(fields, "user");
            return true;
        }
    }
}
