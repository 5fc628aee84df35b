/*
 * Turns spam-firewall syslog lines into records in one reused schema object. Scan and inbound
 * message lines become records, and every other line is skipped. Parse splits each line at the
 * first "]: " into a header and a message body. The header is either tab-separated with a full
 * date or space-separated with month, day and time only. Fields the syslog line never carries are
 * reset on every line. Open must run first, because Parse writes into the object it creates.
 */
using System;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("Barracuda Networks", "Spam Firewall (Syslog format)", "-")]
    [FormatSchema(typeof(BarracudaSpamFirewallSchema))]
    public class BarracudaSpamFirewallSyslog : TextFormat
    {
        private BarracudaSpamFirewallSchema current = null;

        public BarracudaSpamFirewallSyslog()
            : base()
        {
        }

        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            current = new BarracudaSpamFirewallSchema();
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
                    // The inner try turns any exception from the checks into a plain rejection
                    // that is not logged.
                    try
                    {
                        //Spam Firewall Syslog: Contains \tCRITICALITY\t
                        if (lineData.Contains("\tCRITICALITY\t"))
                            return true;

		                //Barracuda Web Fi:
						if (lineData.Contains(" web: "))
		                    return true;

		                //Barracuda Web Fi:
		                if (lineData.Contains(" reports: "))
		                    return true;
		                
		                //Spam Firewall Syslog: Contains few spaces
		                if (lineData.Split(new string[] { "]: " }, 2, StringSplitOptions.None)[1].Split(' ').Length > 20)
		                    return false;

		                //Spam Firewall Syslog: CSV stuff in a Syslog file?
		
		                return (!lineData.Contains(",From,") && !lineData.Contains(",To,"));	//Check for CSV

                    }
                    catch
                    {
                       // Reached, for example, when the first line has no "]: ", so the split
                       // gives one part and index 1 throws.
                       return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only failures in opening or reading the stream are recorded as issues.
                Issues.Add(new Issue(ex));
                return false;
            }
        }

        protected override bool Parse(string line)
        {
            //FILTER
			if (line.StartsWith("#", StringComparison.Ordinal)) return false;
			// Web and report lines produce no record, even though Detect accepts a first line
			// containing them.
			if (line.Contains("web: ")) return false;
            if (line.Contains(" reports: ")) return false;

			//PREPROCESS
			string[] Data = line.Split(new string[] { "]: " }, 2, StringSplitOptions.None);
            string Service = "";
			//END BLOCK
			if (Data.Length < 2) return Issues.AddFieldCountIssue(2, Data.Length, line);
			string msg;

			// A tab in the header marks the tab-separated form. Its first tab field holds a
			// year-month-day time stamp.
			if (Data[0].Contains("\t")) {
				string[] frontbit = line.Split('\t');
				DateTime ddd;
				if (!LoaderSupport.TryDateTime(frontbit[0], "yyyy-MM-dd HH:mm:ss", out ddd))
					return Issues.AddIssue("Date/Time", frontbit[0], line);
				current.DateTime = ddd;
				// Takes the text from the last tab up to the '[' of the process id, so "\tscan[42"
				// gives "\tscan". The leading tab is removed by the Trim below.
				Service = Data[0].Substring(Data[0].LastIndexOf('\t'));
				Service = Service.Substring(0, Service.IndexOf('['));
			} else {
				string[] frontbit = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				// Builds year-month-day time text from the month name, day and time tokens, using
				// the current year. A one-digit day is padded to two digits to fit "dd".
				string date = String.Format("{0}-{1}-{2} {3}", 
				                            DateTime.Now.Year, frontbit[0], frontbit[1].PadLeft(2, '0'), frontbit[2]); // no year... yet
				DateTime ddd;
				if (!LoaderSupport.TryDateTime(date, "yyyy-MMM-dd HH:mm:ss", out ddd))
					return Issues.AddIssue("Date/Time", date, line);
				current.DateTime = ddd;
				// Takes the text from the last space before "]: " up to '[', so a header ending
				// "host scan[42" yields " scan".
				Service = Data[0].Substring(Data[0].LastIndexOf(' '));
				Service = Service.Substring(0, Service.IndexOf('['));
			}
			current.Service = Service.Trim();
            msg = Data[1]; //message
			
			// These fields are cleared on every line, so values from an earlier record never carry
			// over into this one.
			current.AdminSpamClassified = "";
			current.SenderWhitelisted = false;
			current.Action = "";
			current.Reason = "";
			current.Score = 0;
			current.EncryptionStatus = "";
			current.DeliveryStatus = "";
			current.DeliveryDetail = "";
			
			if (line.Contains("scan[")) {
			    
				// The subject is everything after " SUBJ:", six characters skipped. Only the text
				// before it is split into space-separated tokens, so spaces in the subject cannot
				// shift the positions.
				int subj = msg.IndexOf(" SUBJ:", StringComparison.Ordinal);
				if (subj == -1) return Issues.AddUnsupportedLogLineIssue(line);
				string subject = msg.Substring(subj + 6);
				msg = msg.Substring(0, subj);
				string[] bits = msg.Split(' ');
				// Needs at least eight tokens. Token 0 is host[address], 1 the ID, 6 the sender
				// and 7 the recipient.
				if (bits.Length < 8) return Issues.AddFieldCountIssue(8, bits.Length, line);

				current.Subject = subject;
				current.SourceHost = bits[0].Substring(0, bits[0].IndexOf('['));
				current.SourceIP = IPAddress.Parse(bits[0].Substring(bits[0].IndexOf('[')).Trim(new char[] {']', '[', ' '}));
				current.Sender = bits[6];
				current.Recipient = bits[7];
				current.ID = bits[1];
				return true;
			} else if (line.Contains("inbound/")) {
				string[] bits = msg.Split(' ');
				// Inbound lines need seven tokens: 0 is host and address, 1 the ID, 4 the action,
				// 5 the sender and 6 the recipient.
				if (bits.Length < 7) return Issues.AddFieldCountIssue(7, bits.Length, line);

				string host; IPAddress addr;
				LoaderSupport.ExtractHostAndIP(bits[0], out host, out addr);
				current.SourceHost = host;
				current.SourceIP = addr;
				current.Action = bits[4];
				current.Sender = bits[5];
				current.Recipient = bits[6];
                current.Subject = "";
				current.ID = bits[1];
				return true;
			} else if (line.Contains("outbound/")) {
				// Outbound lines yield no record, like any line matching neither branch.
				return false;
			}
			
			return false;
        }

    }
}
