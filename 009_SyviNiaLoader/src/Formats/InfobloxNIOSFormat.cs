/*
 * Turns DNS query log lines into records holding a time, a client endpoint and a queried name,
 * reusing one record that Open creates and Close drops; Detect accepts any input.
 */
using System;
using System.Net;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("Infoblox NIOS", "DNS Query", "")]
    [FormatSchema(typeof(Schemas.InfobloxNIOSSchema))]
    public class InfobloxNIOSFormat : TextFormat
    {
        private Schemas.InfobloxNIOSSchema current;

        public InfobloxNIOSFormat()
            : base()
        {
        }

        public override object Current
        {
            get { return this.current; }
        }

        public override bool Open()
        {
            this.current = new Schemas.InfobloxNIOSSchema();

            return base.Open();
        }

        public override void Close()
        {
            base.Close();

            this.current = null;
        }

        public override bool Detect()
        {
            return true;
        }

        protected override bool Parse(string line)
        {
            // check if event log action is 'query'
            if (!line.Contains("query:"))
            {
                return false;
            }

            // Fields are split on single spaces, so a doubled space shifts every position after
            // it. At least nine fields are needed because the name is read from index 8.
            string[] items = line.Split(' ');
            if (items.Length < 9)
            {
                return Issues.AddFieldCountIssue(9, items.Length, line);
            }

            DateTime xDate;
            if (!LoaderSupport.TryISO8601DateTime(items[0], out xDate))
            {
                return Issues.AddIssue("Timestamp", items[0], line);
            }

            this.current.DateTime = xDate;

            // invalid ip address port
            if (items[6].Contains("."))
            {
                // A dotted client written as host#port has its '#' turned into ':' and stray
                // colons trimmed, giving host:port for the endpoint parser. A "-" keeps Any:0.
                items[6] = items[6].Replace('#', ':');
                items[6] = items[6].Trim(':');
            }

            IPEndPoint ip = new IPEndPoint(IPAddress.Any, 0);

            if (items[6] != "-" && !LoaderSupport.TryParseIPEndPoint(items[6], out ip))
            {
                // Values without a dot still contain '#', so when the parser fails they are split
                // there into address and port directly.
                ip = new IPEndPoint(System.Net.IPAddress.Parse(items[6].Split('#')[0]), int.Parse(items[6].Split('#')[1].Trim(':')));
            }

            this.current.SourceIPPort = ip;
            this.current.User = "";
            this.current.Size = 0;
            WebAddress uri;
            // A name that cannot be parsed is stored with an "invalid:" prefix instead of
            // rejecting the line.
            if(!WebAddress.TryParse(items[8], out uri))
            {
                uri = WebAddress.Parse("invalid:" + items[8]);
            }

            this.current.Site = uri;

            return true;
        }
    }
}
