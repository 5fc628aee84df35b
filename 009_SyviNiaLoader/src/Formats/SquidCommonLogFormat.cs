/*
 * Parses Squid common-log lines into one SquidCommonLogFormatSchema that Open creates and every
 * Parse call overwrites. Detect makes its own schema and parses only the first line. Parse strips
 * any prefix up to "]: ", then splits the line at the bracketed date into a client part, the date,
 * and the rest. The rest is then read in one of four shapes, chosen by where a quoted request
 * starts and ends. Parse returns false or an issue at the first field that fails, leaving fields
 * set before that point holding the new line's values.
 */
using System;
using System.Net;
using System.IO;

using SyviNia.Library;
using SyviNia.Loader;
using SyviNia.Loader.Formats;
using SyviNia.Loader.Formats.Schemas;

//http://www.squid-cache.org/Doc/config/logformat/
namespace SyviNia.Loader.Formats
{
	[FormatInfo("Squid Proxy", "Squid Common Log", "-")]
	[FormatSchema(typeof(Schemas.SquidCommonLogFormatSchema))]
	[Serializable]
	public class SquidCommonLogFormat : TextFormat
    {
        /// <summary>
        /// Shared by Parse and Current; it must be non-null before Parse runs, which Open and
        /// Detect both ensure.
        /// </summary>
        protected SquidCommonLogFormatSchema current;

        public SquidCommonLogFormat()
        {
        }

        public override object Current
		{
			get { return current; }
		}

		public override bool Open()
		{
			current = new SquidCommonLogFormatSchema();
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
					current = new SquidCommonLogFormatSchema();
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
			// An empty line is rejected without recording an issue.
			if (line == "")
			{
				return false;
			}
            // Only the quoted-request branch sets these three fields, so they are reset here to
            // keep values from the previous line from leaking into lines without them.
            current.Referrer = WebAddress.Invalid;
            current.UserAgent = "";
            current.CacheStatus = "";
            //remove the header info
            int bpos = line.IndexOf("]: ", StringComparison.Ordinal);
			if (bpos > -1)
			{
				line = line.Substring(bpos + 3);
			}
			//find the date string alone
			bpos = line.IndexOf('['); 
			int epos = line.IndexOf(']');
			// Both brackets are required; a line without a bracketed date is rejected without an
			// issue.
			if (bpos == -1 || epos == -1)
			{
				return false;
			}
			string strServer = line.Substring(0, bpos);
			string strDate = line.Substring(bpos + 1, epos - bpos - 1);
			string strRest = line.Substring(epos + 1);
			//parse out the server fields (source_ip and [user])
			string[] parts = strServer.Split(new[] { ' ' }, 2);
            //Source IP
            IPAddress sourceIP;
			// An unparseable client address becomes IPAddress.Any instead of failing the line.
			if (!IPAddress.TryParse(parts[0], out sourceIP))
			{
                sourceIP = IPAddress.Any;
			}
            current.SourceIP = sourceIP;
			//User
			string user = parts[1].Trim().Trim(new char[] { '-' }).Trim();
			if (user == "-" || user == " ")
			{
				user = "";
			}
            current.User = user;
            //parse out the date fields 
            parts = strDate.Split(' ');
			//date/time
			if (parts.Length == 2)
			{
				DateTime now;
				// The two-digit-day pattern is tried first, then the one-digit-day pattern. The
				// second token, such as "+0300", becomes the time offset.
				if (!TryDateTime(parts[0], "dd/MMM/yyyy':'HH:mm:ss", out now))
                {
                    if (!TryDateTime(parts[0], "d/MMM/yyyy':'HH:mm:ss", out now))
                    {
                        return Issues.AddIssue("DateTime", parts[0], line);
                    }
                }
                current.DateTime = now;
                current.TimeOffset = LoaderSupport.GetTimeZone(parts[1]);
            }
			else if (parts.Length == 6)
			{//Unexpected format date string, Probably because the messages are too long (over 8k).
				// Everything before the last space is treated as the date-time and parsed without
				// an explicit pattern. The last token is passed on as the offset.
				int sep = strDate.LastIndexOf(' ');
				string strDateTime = strDate.Substring(0, sep);//26/Jun/2006:09:37:27
				string strOffset = strDate.Substring(sep + 1);//+0300] "GET
				DateTime now;
				if (!TryDateTime(strDateTime, out now))
				{
					return Issues.AddIssue("DateTime", strDateTime, line);
				}
                current.DateTime = now;
                current.TimeOffset = LoaderSupport.GetTimeZone(strOffset);
            }
			else
			{
				return Issues.AddIssue("DateTime", strDate, line);
			}
			// bpos finds the opening ` "` of the request and epos the `" ` that closes it. Either
			// may be -1, which selects the later branches.
			bpos = strRest.IndexOf(" \"", StringComparison.Ordinal);
			epos = strRest.IndexOf("\" ", bpos + 1, StringComparison.Ordinal);
			string[] qualLine = null;
			// Adjacent quotes mean an empty request. For example, rest ` "" 400 0` gives bpos 0
			// and epos 2, so status 400 and size 0 are read from "400 0".
			if (epos == bpos + 2)
			{//Certain error messages don't include site address in the server string field
                current.HttpMethod = "";
                current.Site = WebAddress.Invalid;
                current.HttpVersion = "";
				parts = strRest.Substring(epos + 2).Split(' ');
				parts = LoaderSupport.RemoveBlanks(parts);
                //Status
                string strValue = parts[0];
				int intVal = 0;
				// A "-" status is stored as 0 rather than reported.
				if (strValue != "-" && !int.TryParse(strValue, out intVal))
				{
					return Issues.AddIssue("Status code", strValue, line);
				}
                current.StatusCode = intVal;
                //Size
                strValue = parts[1];
				long longVal = 0;
				if (strValue != "-" && !long.TryParse(strValue, out longVal))
				{
					return Issues.AddIssue("Size", strValue, line);
				}
                current.Size = longVal;
            }
			else if (bpos != -1 && epos != -1)
			{
				// The length covers only the quoted span, ending just before the closing quote.
				string serverField = strRest.Substring(bpos + 2, epos - bpos - 2);
				string statusField = strRest.Substring(epos + 2);
				// The request is split into at most three tokens, and the token count picks the
				// branch below.
				parts = serverField.Split(new[] { ' ' }, 3);
				if (parts.Length == 1)
				{//Probably because the messages are too long(over 8k).
                    current.HttpMethod = "";
                    current.Site = WebAddress.Parse(parts[0]);
                    current.HttpVersion = "";
				}
				else if (parts.Length == 2)
				{//client_ip --- "METHOD uri"
                    //parts of the format "GET /uri"
                    current.HttpMethod = parts[0];
                    current.Site = WebAddress.Parse(parts[1]);
                    current.HttpVersion = "";
				}
				else if (line.EndsWith("]", StringComparison.Ordinal))
				{//http://dev.splunk.com/view/log-files/SP-CAAADP3
					current.HttpMethod = parts[0];
                    current.Site = WebAddress.Parse(parts[1]);
                    current.HttpVersion = "";
					qualLine = parts;
					parts = LoaderSupport.RemoveBlanks(statusField.Split(' '));
				}
				else if (parts.Length == 3)
				{//normal
                    current.HttpMethod = parts[0];
                    current.Site = WebAddress.Parse(parts[1]);
                    current.HttpVersion = parts[2].TrimEnd(new[] { '"' });
				}
				if (qualLine == null)
				{
					// Passing '"' as the qualifier keeps a quoted referrer or user agent from
					// being split at its inner spaces.
					parts = LoaderSupport.ExtractQualified(statusField, " ", '"');
					parts = LoaderSupport.RemoveBlanks(parts);
				}
                //Status
                string strValue = parts[0];
				int intVal = 0;
				if (strValue != "-" && !int.TryParse(strValue, out intVal))
				{
					return Issues.AddIssue("Status code", strValue, line);
				}
                current.StatusCode = intVal;
                //Size
                strValue = parts[1];
				long longVal = 0;
				if (strValue != "-" && !long.TryParse(strValue, out longVal))
				{
					return Issues.AddIssue("Size", strValue, line);
				}
                current.Size = longVal;
                // Additional fields
                try
				{
                    // Exceptions from WebAddress.Parse are caught, so a bad referrer yields
                    // Invalid instead of rejecting the line.
                    current.Referrer = parts.Length > 2 ? WebAddress.Parse(parts[2]) : WebAddress.Invalid;
                }
				catch
				{
                    current.Referrer = WebAddress.Invalid;
                }
                // Positions 3 and 4 after status and size are optional; when absent they stay
                // empty.
                current.UserAgent = parts.Length > 3 ? parts[3] : "";
                current.CacheStatus = parts.Length > 4 ? parts[4] : "";
            }
			else if (bpos != -1 && epos == -1)
			{// GET /uri
				// An opening quote with no closing quote, as in ` "GET /uri`. Missing tokens
				// default to "" or the "invalid:" site, and status and size are forced to 0.
				parts = strRest.Trim(new[] { ' ', '"' }).Split(' ');
                current.HttpMethod = parts.Length >= 1 ? parts[0] : "";
                current.Site = WebAddress.Parse(parts.Length >= 2 ? parts[1] : "invalid:");
                current.HttpVersion = parts.Length >= 3 ? parts[2] : "";
                current.StatusCode = 0;
                current.Size = 0;
            }
			else
			{
                // With no quotes at all, the tokens are read as site, status, size. Method and
                // version get "-" and an info note each.
                parts = strRest.Trim().Split(' ');
                parts = LoaderSupport.RemoveBlanks(parts);

                Issues.AddInfo("HTTP Method not found.", line);
                current.HttpMethod = "-";
                current.Site = WebAddress.Parse(parts[0]);

                Issues.AddInfo("HTTP Version not found.", line);
                current.HttpVersion = "-";
                //Status
                string strValue = parts[1];
				int intVal = 0;
				if (strValue != "-" && !int.TryParse(strValue, out intVal))
				{
					return Issues.AddIssue("Status code", strValue, line);
				}
                current.StatusCode = intVal;
                //Size
                strValue = parts[2];
				long longVal = 0;
				if (strValue != "-" && !long.TryParse(strValue, out longVal))
				{
					return Issues.AddIssue("Size", strValue, line);
				}
                current.Size = longVal;
            }
            return true;
        }
	}
}
