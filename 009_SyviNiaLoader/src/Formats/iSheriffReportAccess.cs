/*
 * Parses access log lines into a reused record. Each line holds a source address and user before a
 * bracketed timestamp, then a quoted request with status and size, and optionally a trailing
 * bracketed category and rule. Open creates the record, Close drops it, and Detect accepts any
 * input. The request part has three layouts, chosen by where the first space-quote and the last
 * quote-space fall, and bad values are reported through Issues.
 */
using System;
using System.Net;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// http://www.intellitactics.com/products/DefaultHome.aspx?AspxAutoDetectCookieSupport=1
	/// </summary>
	[Serializable]
	[FormatInfo("iSheriff", "Report/Access Log", "")]
	[FormatSchema(typeof(Schemas.iSheriffReportAccessSchema))]
	public class iSheriffReportAccess : TextFormat
	{
		protected Schemas.iSheriffReportAccessSchema current;

		public iSheriffReportAccess() : base()
		{
		}

		public override object Current
		{
			get
			{
				return current;
			}
		}

		public override bool Open()
		{
			current = new Schemas.iSheriffReportAccessSchema();

			return base.Open();
		}

		public override void Close()
		{
			base.Close();

			current = null;
		}

		public override bool Detect()
		{
			return true;
		}

		protected override bool Parse(string line)
		{
			if(line == "")
			{
				return false;
			}

			// Only the first '[' and the first ']' are used, so the timestamp must be the first
			// bracketed part; lines missing either one are skipped.
			int dateIndex = line.IndexOf('[');
			int endDateIndex = line.IndexOf(']');
			if(dateIndex == -1 || endDateIndex == -1)
			{
				return false;
			}

			string startLine = line.Substring(0, dateIndex);
			string date = line.Substring(dateIndex + 1, (endDateIndex - dateIndex) - 1);
			string endLine = line.Substring(endDateIndex + 1);
			// Splits into at most two pieces: the address, then everything after it as the user
			// field.
			string[] items = startLine.Split(new char[]{' '}, 2);
			IPAddress sourceIP;
			if(!IPAddress.TryParse(items[0], out sourceIP))
			{
				this.Issues.AddInfo("No Source IP Found, defaulting to 0.0.0.0.", line);
				sourceIP = IPAddress.Any;
			}

			current.SourceIP = sourceIP;

			// Dashes are trimmed from both ends, so a lone "-" becomes empty.
			string user = items[1].Trim().Trim(new char[]{'-'}).Trim();
			if(user == "-" || user == " ")
			{
				user = "";
			}

			current.User = user;

			// Two tokens mean a day/month-name/year:time value plus a zone token, tried with and
			// without a leading zero on the day. Six tokens mean the zone is the last token and
			// everything before it goes to the general date parser.
			items = date.Split(new char[]{' '});
			if(items.Length == 2)
			{
				// old format
				DateTime xTime;
				if(!TryDateTime(items[0], "dd/MMM/yyyy':'HH:mm:ss", out xTime)
                    && !TryDateTime(items[0], "d/MMM/yyyy':'HH:mm:ss", out xTime))
				{
					return Issues.AddIssue("DateTime", items[0], line);
				}

				current.DateTime = xTime;
				current.TimeOffset = LoaderSupport.GetTimeZone(items[1]);
            }
			else if(items.Length == 6)
			{
				int timeZonePosition = date.LastIndexOf(' ');
				string dateTime = date.Substring(0, timeZonePosition);

				string timeZone = date.Substring(timeZonePosition + 1);
                DateTime xTime;
				if(!TryDateTime(dateTime, out xTime))
				{
					return Issues.AddIssue("DateTime", dateTime, line);
				}

                current.DateTime = xTime;
                current.TimeOffset = LoaderSupport.GetTimeZone(timeZone);
			}
			else
			{
				return Issues.AddIssue("DateTime", date, line);
			}

			string[] splitItems = null;
            // For a remainder of a space, two quotes, then 200 512, the first space-quote is at 0
            // and the last quote-space is at 2. Since 2 equals 0 + 2 the request is empty, and
            // status and size come from the text after it.
            int indexOfHTTPMethod = endLine.IndexOf(" \"", StringComparison.Ordinal);
            int lastQuote = endLine.LastIndexOf("\" ", StringComparison.Ordinal);

			if(lastQuote == indexOfHTTPMethod + 2)
			{
				// No web URL
				current.HttpMethod = "";
				current.Site = WebAddress.Invalid;
				current.HttpVersion = "";

				items = endLine.Substring(lastQuote + 2).Split(' ');

				items = LoaderSupport.RemoveBlanks(items);
				string temp = items[0];
				int tempInt = 0;
				// A "-" status or size is stored as 0.
				if(temp != "-" && !int.TryParse(temp, out tempInt))
				{
					return Issues.AddIssue("Status code", temp, line);
				}

				current.StatusCode = tempInt;
				temp = items[1];
				long statusInt = 0;
				if(temp != "-" && !long.TryParse(temp, out statusInt))
				{
					return Issues.AddIssue("Size", temp, line);
				}

				current.Size = statusInt;
			}
            else if (indexOfHTTPMethod != -1)
            {
                // Standard Situation
                string httpInfo = endLine.Substring(indexOfHTTPMethod + 2, lastQuote - indexOfHTTPMethod - 2);
                string dataInfo = endLine.Substring(lastQuote + 2);
                // The request splits into at most three pieces: one piece is read as a URL only,
                // and two pieces as a method and a URL.
                items = httpInfo.Split(new char[] { ' ' }, 3);
                if (items.Length == 1)
                {
                    current.HttpMethod = "";
                    current.Site = WebAddress.Parse(items[0]);
                    current.HttpVersion = "";
                }
                else if (items.Length == 2)
                {
                    current.HttpMethod = items[0];
                    current.Site = WebAddress.Parse(items[1]);
                    current.HttpVersion = "";
                }
                // New format September 2007
                else if (line.EndsWith("]", StringComparison.Ordinal))
                {
                    current.HttpMethod = items[0];
                    current.Site = WebAddress.Parse(items[1]);
                    current.HttpVersion = "";
                    items = splitItems = items[2].Split(' ');
                }
                else if (items.Length == 3)
                {
                    current.HttpMethod = items[0];
                    current.Site = WebAddress.Parse(items[1]);
                    current.HttpVersion = items[2].TrimEnd('"');
                }

                // splitItems is set only by the bracket-ended branch; otherwise status and size
                // come from the tokens after the last quote.
                if (splitItems == null)
                {
                    items = dataInfo.Split(' ');

                    items = LoaderSupport.RemoveBlanks(items);
                }

                string temp = items[0];
                int tempInt = 0;
                if (temp != "-" && !int.TryParse(temp, out tempInt))
                {
                    return Issues.AddIssue("Status code", temp, line);
                }

                current.StatusCode = tempInt;

                temp = items[1];
                long statusInt = 0;
                if (temp != "-" && !long.TryParse(temp, out statusInt))
                {
                    return Issues.AddIssue("Size", temp, line);
                }

                current.Size = statusInt;
            }
            else
            {
                // Bad Formats from Old LARRI version or iSheriff 4.0
                splitItems = endLine.Trim().Split(' ');
                // With no space-quote at all, the remainder is read as URL, status and size
                // tokens. Method and version are set to "-", with an info note for each.
                splitItems = LoaderSupport.RemoveBlanks(splitItems);
                Issues.AddInfo("HTTP Method not found.", line);
                current.HttpMethod = "-";
                current.Site = WebAddress.Parse(splitItems[0]);
                Issues.AddInfo("HTTP Version not found.", line);
                current.HttpVersion = "-";
                string temp = splitItems[1];
                int tempInt = 0;
                if (temp != "-" && !int.TryParse(temp, out tempInt))
                {
                    return Issues.AddIssue("Status code", temp, line);
                }

                current.StatusCode = tempInt;

                temp = splitItems[2];
                long statusInt = 0;
                if (temp != "-" && !long.TryParse(temp, out statusInt))
                {
                    return Issues.AddIssue("Size", temp, line);
                }

                current.Size = statusInt;
            }

			// Splitting the whole line on brackets gives the text before the date, the date, the
			// middle and the trailing part. Piece 3 is that trailing part, whose quoted strings
			// give the category and then the rule.
			if (line.EndsWith("]", StringComparison.Ordinal))
			{
				char[] tempChars = new char[]{'[', ']'};
                splitItems = line.Split(tempChars, StringSplitOptions.RemoveEmptyEntries);

				splitItems = LoaderSupport.ExtractStrings(splitItems[3], "\"");
				current.Category = splitItems[0].Trim();
				current.Rule = splitItems[1];
			}
			else
			{
				current.Category = "";
				current.Rule = "";
			}

			return true;
		}
	}
}
