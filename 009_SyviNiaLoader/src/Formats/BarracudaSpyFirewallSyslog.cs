/*
 * Parses spyware-firewall syslog lines into one reused schema object. Each line's body after "]: "
 * is a long list of space-separated fields read by position. The header is handled like other
 * syslog formats: a tab-separated form with a full date, or a space-separated form with month, day
 * and time. Two cases shift the positions: a two-word block detail and a parenthesised source
 * detail containing spaces. Detect accepts the stream when the first line holds any of three
 * marker strings.
 */
using System;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("Barracuda Networks", "Spyware Firewall (Syslog format)", "-")]
    [FormatSchema(typeof(BarracudaSpyFirewallSchema))]
    public class BarracudaSpyFirewallSyslog : TextFormat
    {
        private BarracudaSpyFirewallSchema current = null;

        public BarracudaSpyFirewallSyslog()
            : base()
        { }

        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            current = new BarracudaSpyFirewallSchema();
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
                    string lineData = sr.ReadLine();
                    return lineData.Contains("httpscan[") || lineData.Contains("last message repeated") || lineData.Contains("Local7.Debug");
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
            //FILTER
			if (!line.Contains("]:")) return false;

			//PREPROCESS
			string[] Data = line.Split(new string[] { "]: " }, 2, StringSplitOptions.None);
            string Service = "";
			//END BLOCK
			
			string[] bits;
			
			// A tab in the header marks the tab-separated form, whose first tab field is a
			// year-month-day time stamp.
			if (Data[0].Contains("\t")) {
				string[] frontbit = line.Split('\t');
				DateTime ddd;
				if (!LoaderSupport.TryDateTime(frontbit[0], "yyyy-MM-dd HH:mm:ss", out ddd))
					return Issues.AddIssue("Date/Time", frontbit[0], line);
				current.DateTime = ddd;
				// The service name runs from the last separator before "]: " up to the '[' of the
				// process id, and is trimmed at the end.
				Service = Data[0].Substring(Data[0].LastIndexOf('\t'));
				Service = Service.Substring(0, Service.IndexOf('['));
			} else {
				string[] frontbit = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				// The date is built from the first three tokens with no year added, and it is
				// parsed with a matching month, day and time pattern.
				string date = String.Format("{0} {1} {2}", frontbit[0], frontbit[1], frontbit[2]);
				DateTime ddd;
				if (!LoaderSupport.TryDateTime(date, "MMM d HH:mm:ss", out ddd))
					return Issues.AddIssue("Date/Time", date, line);
				current.DateTime = ddd;
				Service = Data[0].Substring(Data[0].LastIndexOf(' '));
				Service = Service.Substring(0, Service.IndexOf('['));
			}
			current.DaemonInfo = Service.Trim();
            
			bits = Data[1].Split(' '); // Split all the different fields
			// Fewer than 25 body tokens yields no record and no issue.
			if (bits.Length < 25)
				return false;
			//Info
			DateTime dt;
			// Token 0 is a Unix time. If it cannot be read, an issue is recorded under "Epoche
			// Time".
			if (!LoaderSupport.TryParseUnixTime(bits[0], out dt))
				return Issues.AddIssue("Epoche Time", bits[0], line);
			current.EpocheTime = dt;
			
			// Int32.Parse, IPAddress.Parse and Int64.Parse throw on bad input, and this method
			// does not catch the exception.
			current.ID = Int32.Parse(bits[1]);
			// Only addresses appear in the log, so both endpoints get port 0.
			current.SourceIPPort = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(bits[2]), 0);
			current.DestinationIPPort = new IPEndPoint(System.Net.IPAddress.Parse(bits[3]), 0);
			current.ContentType = bits[4];
			// The TryParse result is ignored. On failure the out value is null, so SrcIP becomes
			// null.
			IPAddress ip; IPAddress.TryParse(bits[5], out ip);
			current.SrcIP = ip;
			WebAddress url;
			// An unparsable URL is retried with an "invalid:" prefix, so that the raw text is
			// still kept.
			if (!WebAddress.TryParse(bits[6], out url))
				WebAddress.TryParse("invalid:" + bits[6], out url);
			current.DestUrl = url;
			current.Size = Int64.Parse(bits[7]);
			current.MD5 = bits[8];
			
			current.Action = bits[9];
			current.Reason = bits[10];
			string detail = bits[11];
			int plusone = 0;
			long tmp;
			// For BLOCK actions, a non-numeric token 12 is taken as the second word of the detail.
			// Then plusone shifts every later index by one: for detail "bad site" the version is
			// read from token 13.
			if (current.Action.Contains("BLOCK") && !long.TryParse(bits[12], out tmp)) {//not a number, maybe part of a sentence
				detail += " " + bits[12];
				plusone = 1;
			}
			current.Detail = detail;
			current.Version = Int64.Parse(bits[12 + plusone]);
			current.MatchFlag = bits[13 + plusone] == "1";
			current.TQFlag = bits[14 + plusone] == "1";
			
			current.ActionType = Int32.Parse(bits[15 + plusone]);
			current.SrcType = Int32.Parse(bits[16 + plusone]);
			// The rejoin for the bracketed source detail works on index 17 plus plusone and
			// joins the parts with spaces.
			if (bits[17 + plusone].Contains("(") && !bits[17 + plusone].Contains(")")) {//join together stuff with a space in between
				// Each pass appends the next token and removes it from the array, until the joined
				// token contains ")".
				while (!(bits[17 + plusone].Contains(")"))) {
					bits[17 + plusone] += " " + bits[18 + plusone];
					bits = LoaderSupport.RemoveAField(bits, 18 + plusone);
				}
			}
			// Removes the surrounding parentheses and spaces left over from the join.
			current.SrcDetail = bits[17 + plusone].Trim(new char[] {'(', ')', ' '});
			current.DestType = Int32.Parse(bits[18 + plusone]);
			current.DestDetail = bits[19 + plusone];
			current.SpyType = Int32.Parse(bits[20 + plusone]);
			current.SpyID = bits[21 + plusone];
			current.InfectionScore = Int32.Parse(bits[22 + plusone]);
			current.MatchedPart = bits[23 + plusone];
			current.MatchedCategory = bits[24 + plusone];
			current.UserInfo = bits[25 + plusone];

			return true;    
        }

    }
}
