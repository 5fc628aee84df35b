/*
 * Turns each tab-separated line of a text log whose first line starts with "Request " into a
 * SymantecCloudSchema record, which Current exposes. Open creates that one record and Close drops
 * it, so Parse must run between them. Every accepted line overwrites the same object's fields
 * instead of creating a new one. Detect reads only the first line. Parse skips the heading and
 * blank lines, and records an issue and returns false when the date or either IP address will not
 * parse.
 */
using System.IO;
using System.Net;
using SyviNia.Library;
using System;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [FormatInfo("Symantec", "Cloud", "")]
	[FormatSchema(typeof(SymantecCloudSchema))]
	[Serializable]
    public class SymantecCloudFormat : TextFormat
    {
        /// <summary>
        /// The single record reused for every line; it is null before Open and after Close.
        /// </summary>
        protected SymantecCloudSchema current;

        public SymantecCloudFormat()
        {
        }

		public override object Current
		{
			get { return current; }
		}

        #region Public Methods
        public override bool Open()
        {
            // Ready to read
            this.current = new SymantecCloudSchema();
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            this.current = null;
        }

        public override bool Detect()
        {
            string fistLine;
            try
            {
                using (StreamReader reader = new StreamReader(this.GetStream()))
                {
                    fistLine = reader.ReadLine();
                }
                // An empty stream makes ReadLine return null, so StartsWith throws and the catch
                // records an issue and returns false.
                return fistLine.StartsWith("Request ", StringComparison.Ordinal);
            }
            catch (Exception ex)
            {
                this.Issues.Add(new Issue(ex));
                return false;
            }
        }
        #endregion

        #region Protected Methods
        protected override bool Parse(string line)
        {
            if (line.Length == 0)
                return false;
            if (line.StartsWith("Request", System.StringComparison.Ordinal))
                return false; // headings line

            // Parse expects at least eleven tab-separated fields and reads them by index 0 to 10.
            string[] split = line.Split(new[] { '\t' });
            string dt = split[0]; // 2008-09-02 00:05:12+0800

            // Fix the date as sometimes we get 
            // 2008-09-02 00:05+0800
            if (LoaderSupport.Count(dt, ":") == 1)
            {
                int tz = dt.LastIndexOfAny(new[] { '+', '-' });
                // Example: "2008-09-02 00:05+0800" has one colon, at index 13, and its '+' at 16,
                // so ":00" goes before the zone, giving "2008-09-02 00:05:00+0800". With no zone,
                // the last sign found is a date dash left of the colon, so ":00" is appended
                // instead.
                dt = tz > dt.IndexOf(':') ? dt.Insert(tz, ":00") : dt + ":00";
            }

            DateTime date;
            if (!LoaderSupport.TryDateTime(dt, out date))
                return Issues.AddIssue("Datetime", dt, line);

            current.DateTime = date;
            current.LogTimeZone = split[1]; // +0800
            current.User = split[2]; // Anonymous
            IPAddress ip;
            if (!IPAddress.TryParse(split[3], out ip))
                return Issues.AddIssue("Source IP", split[3], line);
            current.SourceIP = ip; // 172.21.202.65
            if (!IPAddress.TryParse(split[4], out ip))
                return Issues.AddIssue("Destination IP", split[4], line);
            current.DestinationIP = ip;
            WebAddress uri;
            // A website that will not parse is retried with an "invalid:" prefix and then falls
            // back to WebAddress.Invalid, so a bad site never rejects the line.
            string website = split[5].Trim('"');
            if (!WebAddress.TryParse(website, out uri))
            {
                // Unable to convert website to uri, so mark it as invalid
                if (!WebAddress.TryParse("invalid:" + website, out uri))
                    uri = WebAddress.Invalid;
            }
            current.Site = uri;
            current.Policy = split[6];
            current.Criteria = split[7];
            current.Action = split[8]; // proxy allow
            current.Direction = split[9];
            // Any value other than exactly "N", including an empty field, counts as roaming.
            current.Roaming = split[10] != "N";
            return true;
        }
        #endregion
    }
}
