/*
 * Parses web-filter access lines in a Squid-like layout that arrive wrapped in syslog. Everything
 * up to " webfilter " is dropped. Quotes are then inserted so the user field survives as one
 * token, and ÜberExtract splits the line into exactly eight fields. The quoted request field is
 * split again into method, URL and version. Detect works by parsing the first line into a fresh
 * schema object.
 */
using System;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("Barracuda Networks", "Web Filter W3C/Squid", "-")]
    [FormatSchema(typeof(BarracudaW3CWebFilterSchema))]
    public class BarracudaW3CWebFilter : TextFormat
    {
        BarracudaW3CWebFilterSchema current = null;

        public BarracudaW3CWebFilter()
            : base()
        {

        }

        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            current = new BarracudaW3CWebFilterSchema();
            return base.Open();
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
                using (StreamReader sr = new StreamReader(GetStream()))
                {
                    current = new BarracudaW3CWebFilterSchema();
                    // Detection succeeds only if the first line fully parses. A failed parse may
                    // also add an issue.
                    return Parse(sr.ReadLine());
                }
            }
            catch (Exception ex)
            {
                Issues.Add(new Issue(ex));
                return false;
            }
        }

        protected override bool Parse(string line)
        {
            if (line == "")
                return false;

            var start = line.IndexOf(" webfilter ");
            if (start == -1)
                return Issues.AddUnsupportedLogLineIssue(line);
            // remove syslog additions
            line = line.Substring(start + 11);

            //Add some quotes to start, otherwise ExtractQuotes won't work
            line = line.Insert(line.IndexOf(" [", StringComparison.Ordinal), "\"");
            line = line.Insert((line.IndexOf(' ', line.IndexOf(' ') + 1) + 1), "\"");

            string[] data = LoaderSupport.ÜberExtract(line, " ");
            // The fields used are: 0 source IP, 2 user, 3 time, 4 request, 5 status, 6 size and 7
            // cache status.
            if (data.Length != 8)
                return Issues.AddFieldCountIssue(8, data.Length, line);

            IPAddress ip;
            if (!IPAddress.TryParse(data[0], out ip))
                return Issues.AddIssue("Source IP", data[0], line);
            current.SourceIP = ip;

            string user = data[2];
            // "-" or a single space means there is no user, and it is stored as empty.
            if (user == "-" || user == " ") user = "";
            current.User = user;

            DateTime dt;
            if (!LoaderSupport.TryLongDateTime(data[3], out dt, ' '))
                return Issues.AddIssue("DateTime", data[3], line);
            current.DateTime = dt;

			string[] request = data[4].Split(' ');
			// Extra parts are merged into the URL without a space. For example "GET /a b HTTP/1.1"
			// becomes method "GET", URL "/ab" and version "HTTP/1.1".
			if (request.Length > 3) { //collapse together parts that contain spaces in the URL
				while (request.Length > 3) {
					request[1] = request[1] + request[2];
					request = LoaderSupport.RemoveAField(request, 2);
				}
			}
			// One part is taken as the URL alone, and two parts as method and URL, with no version
			// in either case.
			if (request.Length == 1) {
				//assume the first is the URL
				current.HttpMethod = "";
				current.Site = WebAddress.Parse(request[0]);
				current.HttpVersion = "";
			} else if (request.Length == 2) {
				//assume first is method and second the URL
				current.HttpMethod = request[0];
				current.Site = WebAddress.Parse(request[1]);
				current.HttpVersion = "";
			} else if (request.Length == 3) {
				current.HttpMethod = request[0];
				// If the third part does not start with HTTP, it is taken as more of the URL and
				// appended to it.
				if (!request[2].StartsWith("HTTP", StringComparison.OrdinalIgnoreCase)) {
					// Didn't end with a space before HTTP, so combine them
					current.HttpVersion = "";
					current.Site = WebAddress.Parse(request[1] + request[2]);
				} else {
					current.Site = WebAddress.Parse(request[1]);
					current.HttpVersion = request[2];
				}
			}
	
			string something = data[5];
			int val = 0;
			// A "-" status becomes 0. Any other non-numeric status records an issue.
			if (something != "-") {
				if (!Int32.TryParse(something, out val)) {
					return Issues.AddIssue("StatusCode", something, line);
				}
			}
			current.StatusCode = val;
			
			something = data[6];
			long ext = 0;
			// A "-" size also becomes 0, and other non-numeric text records an issue.
			if (something != "-") {
				if (!long.TryParse(something, out ext)) {
					return Issues.AddIssue("Size", something, line);
				}
			}
			current.Size = ext;
			
			current.CacheStatus = data[7];
			


            return true;
        }

    }
}
