/*
 * Reads comma-separated spam-firewall message logs one row at a time into a single reused schema
 * object exposed through Current. Open creates that object and Close drops it, so Parse works only
 * between the two calls. A header row goes to BuildIndex, and later rows are read by column name
 * through Get, so the column order is taken from that header. Detect looks only at the first line.
 */
using System;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("Barracuda Networks", "Spam Firewall (CSV format)", "-")]
    [FormatSchema(typeof(BarracudaSpamFirewallSchema))]
    public class BarracudaSpamFirewallCSV : IndexedFormat
    {
        /// <summary>
        /// Reused for every row: each successful Parse overwrites its fields, so Current shows only
        /// the latest row.
        /// </summary>
        private BarracudaSpamFirewallSchema current = null;

        public BarracudaSpamFirewallCSV()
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
					
					string[] bits = lineData.Split(',');
					// More than ten comma-separated pieces, such as an eleven-column header, is
					// accepted without further checks.
					if (bits.Length > 10)
						return true;
					
					// With ten or fewer pieces, the line must still carry From and To as whole
					// columns.
					return (lineData.Contains(",From,") && lineData.Contains(",To,"));	//Check for CSV
                }
            }
            catch (Exception ex)
            {
                // Any exception is recorded as an issue and the stream is rejected, for example
                // when an empty stream makes ReadLine return null and Split throws.
                Issues.Add(new Issue(ex));
                return false;
            }
        }

        protected override bool Parse(string line)
        {
			// A quoted first field or the "Time Received" heading marks a header row. It rebuilds
			// the column index and returns false, so it yields no record.
			if (line.StartsWith("\"",StringComparison.Ordinal) || line.Contains("Time Received")) {
				BuildIndex(LoaderSupport.ExtractQuotes(line, ","));
				return false;
			}

			string[] bits = LoaderSupport.ExtractQuotes(line, ",");
			// Columns 3 and 4 are checked by position, not through Get. A non-empty value without
			// "@" rejects the row, so "a@b" passes and "From" fails.
			if ((bits[3].Length > 0 && !bits[3].Contains("@")) || (bits[4].Length > 0 && !bits[4].Contains("@"))) return false; //valid csv row?

			//Section1: Info
			current.AdminSpamClassified = Get(bits, "Admin Spam Classified");
			// The comparison ignores case, so "yes" and "YES" give true. Anything else, including
			// an empty value, gives false.
			current.SenderWhitelisted = String.Compare(Get(bits, "Sender Whitelisted"), "Yes", true) == 0;
			DateTime dt;

			// Try to parse the date format as any of the two accepted formats
			if (!LoaderSupport.TryDateTime(Get(bits, "Time Received").Trim(new char[] { '"' }), UserDateTimeFormat, "M/dd/yyyy H:mm", out dt)
					&& !LoaderSupport.TryDateTime(Get(bits, "Time Received").Trim(new char[] { '"' }), UserDateTimeFormat, "MM/dd/yy HH:mm:ss", out dt))
				return Issues.AddIssue("Date/Time", Get(bits, "Time Received"), line);

			current.DateTime = dt;
			current.Sender = Get(bits, "From");
			current.Recipient = Get(bits, "To");
			current.Subject = Get(bits, "Subject");
			current.Action = Get(bits, "Action");
			current.Reason = Get(bits, "Reason");
			// An empty score becomes 0. Any other text goes straight to Single.Parse, which throws
			// if it is not a number.
			current.Score = Get(bits, "Score") != "" ? Single.Parse(Get(bits, "Score")) : 0;
			current.EncryptionStatus = Get(bits, "Encryption Status");
			current.SourceHost = Get(bits, "Source IP").Substring(0,Get(bits, "Source IP").IndexOf('['));
			current.SourceIP = IPAddress.Parse(Get(bits, "Source IP").Substring(Get(bits, "Source IP").IndexOf('[')).Trim(new char[] {']', '[', ' '}));
			current.DeliveryStatus = Get(bits, "Delivery Status");
			current.DeliveryDetail = Get(bits, "Delivery Detail");
			current.ID = Get(bits, "ID");
			long x;
			// An empty size becomes 0. A non-numeric size records an issue and returns its result
			// instead of the row.
			if (Get(bits, "Size") == "") x = 0;
			else if (!long.TryParse(Get(bits, "Size"), out x)) return Issues.AddIssue("Size", Get(bits, "Size"), line);
			current.Size = x;
			current.Service = Get(bits, "Service");

			return true;
        }

    }
}
