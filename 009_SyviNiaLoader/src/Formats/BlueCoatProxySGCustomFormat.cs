/*
 * Reads a space-separated BlueCoat ProxySG custom log one line at a time into one reusable
 * BlueCoatProxySGCustomSchema record. Open creates that record before the base TextFormat opens.
 * Parse overwrites its fields for each line, Current hands it out, and Close drops it after the
 * base closes. Detect splits the first line with the same helper and arguments that Parse uses. It
 * accepts the file only when that line yields exactly 16 fields, which is the count Parse indexes
 * up to fields[15].
 */
using System;
using System.IO;
using System.Net;

using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Common;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("BlueCoat", "BlueCoat ProxySG Custom", "-")]
    [FormatSchema(typeof(BlueCoatProxySGCustomSchema))]
    public class BlueCoatProxySGCustomFormat : TextFormat
    {
        /// <summary>
        /// The single record that every Parse call fills in. It is null before Open and after
        /// Close, so Parse can only run between those two calls.
        /// </summary>
        BlueCoatProxySGCustomSchema current = null;

        public BlueCoatProxySGCustomFormat()
            : base()
        {

        }

        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            // A new record is made on every Open, so each opened file gets its own object rather
            // than one left over from an earlier run.
            current = new BlueCoatProxySGCustomSchema();
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            current = null;
        }

        public override bool Detect()
        {
            // Any exception thrown while reading or splitting the first line is recorded in Issues
            // and becomes false instead of escaping.
            try
            {
                using (StreamReader SR = new StreamReader(GetStream()))
                {
                    string[] strings = LoaderSupport.ExtractWithMultipartField(SR.ReadLine(), " ", 10, 16);
                    return (strings.Length == 16);
                }
            }
            catch (Exception E)
            {
                Issues.Add(new Issue(E));
                return false;
            }
        }

        /// <summary>
        /// Returns true once the line has been stored in current. On a bad date or byte count it
        /// returns whatever Issues.AddIssue returns, and current keeps the fields this line had
        /// already set.
        /// </summary>
        protected override bool Parse(string line)
        {
            string[] fields = LoaderSupport.ExtractWithMultipartField(line, " ", 10, 16);

            // The source and user are stored as raw text, with no address check on the source.
            current.SourceIP = fields[0];
            current.User = fields[1];

            // fields[2] looks like "[date:time ...": the date is taken from before the first colon
            // and the time from after it, then the two are parsed together.
            string[] tmpdt = LoaderSupport.SplitOnFirst(fields[2], ":");
            DateTime DT;
            if (!DateTime.TryParse(tmpdt[0].TrimStart('[') + " " + tmpdt[1], out DT))
            {
                return Issues.AddIssue("DateTime", tmpdt[0].TrimStart('[') + " " + tmpdt[1], line);
            }
            current.DateTime = DT;

            // Removes the URL-encoded CR LF sequence %0D%0A from the method, so GET%0D%0A becomes
            // GET.
            current.HttpMethod = fields[4].Replace("%0D%0A", "");

            WebAddress Site;
            // The site is tried as written, then with an "invalid:" prefix, and finally falls back
            // to WebAddress.Invalid, so a bad URL never rejects the line.
            if (!WebAddress.TryParse(fields[5], out Site))
            {
                if (!WebAddress.TryParse("invalid:" + fields[5], out Site))
                {
                    Site = WebAddress.Invalid;
                }
            }
            current.Site = Site;

            current.HttpVersion = fields[6];
            current.StatusCode = fields[7];

            Int64 Int64Value;
            if (!Int64.TryParse(fields[8], out Int64Value))
            {
                return Issues.AddIssue("Bytes Sent", fields[8], line);
            }
            current.BytesSent = Int64Value;

            if (!Int64.TryParse(fields[9], out Int64Value))
            {
                return Issues.AddIssue("Bytes Received", fields[9], line);
            }
            current.BytedReceived = Int64Value;

            // The category is stored without its surrounding double quotes.
            current.Category = fields[10].Trim('\"');
            current.FilterResult = fields[11];
            current.Action = fields[12];
            current.TimeTaken = LoaderSupport.ConvertMilliToTimeSpan(fields[13]);
            current.Hierarchy = fields[14];
            current.SupplierName = fields[15];
            // Size is the sum of both byte counts: 300 sent and 1200 received give 1500.
            current.Size = current.BytedReceived + current.BytesSent;

            // This format carries no time zone, so the offset is always zero.
            current.TimeOffset = TimeSpan.Zero;

            return true;
        }

    }
}
