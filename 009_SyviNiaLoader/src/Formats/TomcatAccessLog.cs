using System;
using System.IO;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// Parses Tomcat access logs in common, virtual-host, combined or extended layout, chosen by
    /// how many fields the line splits into.
    /// </summary>
    [FormatInfo("Tomcat", "Tomcat Access Log", "")]
	[FormatSchema(typeof(TomcatAccessLogSchema))]
	[Serializable]
    public class TomcatAccessLog : TextFormat
    {
        protected TomcatAccessLogSchema current;

        public TomcatAccessLog()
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
            this.current = new TomcatAccessLogSchema();
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            this.current = null;
        }

        public override bool Detect()
        {
            string firstline;
            try
            {
                using (StreamReader reader = new StreamReader(this.GetStream()))
                {
                    firstline = reader.ReadLine();
                }
                // Count number of matches of criteria = separator restriction
                return firstline.Split('|').Length != 10;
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
            // Definitions:
            //  %a - Remote IP address
            //  %A - Local IP address
            //  %b - Bytes sent, excluding HTTP headers, or '-' if no bytes were sent
            //  %B - Bytes sent, excluding HTTP headers
            //  %h - Remote host name
            //  %H - Request protocol
            //  %l - Remote logical username from identd (always returns '-')
            //  %m - Request method
            //  %p - Local port
            //  %q - Query string (prepended with a '?' if it exists)
            //  %r - First line of the request
            //  %s - HTTP status code of the response
            //  %S - User session ID
            //  %t - Date and time, in Common Log Format
            //  %u - Remote user that was authenticated
            //  %U - Requested URL path
            //  %v - Local server name
            //  %D - Time taken to process the request, in millis
            //  %T - Time taken to process the request, in seconds
            //  %I - Current Request thread name (can compare later with logs)

            if (line.Length == 0)
                return false;
            // The schema is reused between lines, so its values are reset first; otherwise
            // optional fields such as Referrer would keep the previous line's values.
            current.SetDefaults();
            // Special case to replace spaces with '_'
            int idxStartDateTime = line.IndexOf('[');
            // The bracketed timestamp contains a space, for example "[10/Oct/2000:13:55:36
            // -0700]", and that space would split it into two fields; spaces inside the brackets
            // are replaced with '_' before the line is split on spaces.
            int idxEndDateTime = line.IndexOf("] ", System.StringComparison.Ordinal);
            if (idxStartDateTime > -1 && idxEndDateTime > -1)
                line = LoaderSupport.StringIndexReplacer(line, " ", "_", idxStartDateTime, idxEndDateTime);
            // Split on spaces while keeping quoted parts together, so the request and user-agent
            // strings each stay as one field.
            string[] split = LoaderSupport.ExtractQuotes(line, " ");
            DateTime date;
            // Either common log format or common log format with virtual host or combined log format
            // CommonLogFormat = "%h %l %u %t \"%r\" %s %b"
            // CommonLogFormatWithVirtualHost "%v %h %l %u %t \"%r\" %s %b"
            // CombinedLogFormat = "%h %l %u %t \"%r\" %s %b \"%{Referer}i\" \"%{User-Agent}i\""
            if (split.Length == 8 || split.Length == 10)
            {
                // Make sure the date is correct
                if (LoaderSupport.TryLongDateTime(split[3], out date, ' '))
                {
                    // With 8 or 10 fields, index 0 is the remote host, index 3 the time, index 4
                    // the method and index 5 the URL, which assumes the request line was split
                    // into its own parts.
                    current.RemoteHost = split[0];
                    current.User = split[1];
                    // This overwrites the value assigned on the line above, so User ends up
                    // holding split[2].
                    current.User = split[2];
                    current.DateTime = date;
                    current.HttpMethod = split[4];
                    // WebAddress.Parse does not throw: a URL it cannot parse is kept as an
                    // invalid address and the line is still accepted.
                    current.Site = WebAddress.Parse(split[5]);
                    int tmp = 0;
                    // A non-numeric status, or a size of "-", is stored as 0 instead of rejecting
                    // the line.
                    if (!int.TryParse(split[6], out tmp))
                        tmp = 0;
                    current.StatusCode = tmp;
                    long l = 0;
                    if (!long.TryParse(split[7], out l))
                        l = 0;
                    current.Size = l;

                    if (split.Length > 8)
                    {
                        // Combined? Referer may be "-"
                        WebAddress webAddress;
                        // A Referrer that cannot be parsed, which may be "-", rejects the whole
                        // line with an issue.
                        if (!WebAddress.TryParse(split[8], out webAddress))
                            return Issues.AddIssue("Referrer", split[8], line);
                        current.Referrer = webAddress;
                        current.UserAgent = split[9];
                    }
                }
                else
                {
                    return Issues.AddUnsupportedLogLineIssue(line);
                }

            }
            // Extended Log Format. We can ignore the log date as we always know the date of the file for which we are parsing - Most newer Tomcats are no longer in this format
            else if (split.Length == 7)
            {
                    if (LoaderSupport.TryLongDateTime(split[0], out date,' '))
                    {
                        current.DateTime = date;		
                        current.IncomingReguestHeaders = split[1];
                        current.Protocol = split[2];
                        current.HttpMethod = split[3];
                        current.ID = split[5];
                        current.Site = WebAddress.Parse(split[6]);
                        current.Site.Query = split[4];
                        // Protocol is expected to look like "HTTP/1.1", giving the scheme "HTTP";
                        // a protocol without a '/' records an issue.
                        int idxSlash = current.Protocol.IndexOf('/');
                        if (idxSlash < 0)
                            return Issues.AddIssue("Protocol", current.Protocol, line);
                        current.Site.Scheme = current.Protocol.Substring(0, idxSlash);
                    }
                    else
                    {
                        return Issues.AddUnsupportedLogLineIssue(line);
                    }
            }
            else
            {
                return Issues.AddUnsupportedLogLineIssue(line);
            }
            return true;
        }
        #endregion
    }
}
