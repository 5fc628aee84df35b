/*
 * Reads Draytek syslog lines that contain "inquire" into one DraytekSchema record. It picks fixed
 * positions out of each line after splitting on spaces and on the unit and record separator
 * characters. Detect accepts any input, so this format never rules a file out. Parse skips other
 * lines, and records an issue when a line is too short or its timestamp does not parse.
 */
using System;
using System.Net;

using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("Draytek", "Syslog 2820", "")]
    [FormatSchema(typeof(DraytekSchema))]
    public class DraytekFormat : TextFormat
    {
        private DraytekSchema current;

        public DraytekFormat()
            : base()
        {

        }

        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            current = new DraytekSchema();
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            current = null;
        }

        public override bool Detect()
        {
            // Any stream is accepted without reading it.
            return true;
        }

        protected override bool Parse(string line)
        {
            // Lines without "inquire" are skipped silently, not reported.
            if (!line.Contains("inquire"))
                return false;

            // split using 'space' or Record seperator or Unit seperator chars
            string[] fields = line.Split(new char[] { ' ', (char)31, (char)30 });

            // Index 21 is the highest one read, hence at least 22 fields.
            if (fields.Length < 22)
                return Issues.AddFieldCountIssue(22, fields.Length, line);

            //3,4
            IPAddress ip;
            DateTime dt;
            // Date and time sit in separate fields and are rejoined with a space before exact
            // parsing.
            string data = fields[3] + " " + fields[4];
            if (!TryDateTime(data, "yyyy-MM-dd' 'HH:mm:ss", out dt))
                return Issues.AddIssue("Timestamp", data, line);
            current.DateTime = dt;

            //15
            current.MacAddress = fields[15];

            //16
            if (!IPAddress.TryParse(fields[16], out ip))
                ip = IPHelper.Blank;
            // Unparseable addresses fall back to IPHelper.Blank instead of rejecting the line.
            current.ClientIP = ip;

            //19
            if (!IPAddress.TryParse(fields[19], out ip))
                ip = IPHelper.Blank;
            current.DNS = ip;

            //21
            WebAddress site;
            if (!WebAddress.TryParse(fields[21], out site))
                site = WebAddress.Parse("invalid:" + fields[21]);
            // An unparseable site is kept as "invalid:" plus its text.
            current.Site = site;

            return true;
        }
    }
}
