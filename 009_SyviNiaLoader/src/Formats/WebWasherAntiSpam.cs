/*
 * Reads WebWasher anti-spam logs into a reused WebWasherAntiSpamSchema. Detect accepts a stream
 * whose first line contains "spam_res". A line with a comma-separated recipient list fills a
 * queue, and the MultiHits flag then makes the following Parse calls emit one record per
 * recipient. Each of those records reuses every other field from that line.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SyviNia.Loader.Formats.Schemas;

#region Format
namespace SyviNia.Loader.Formats
{
	#region WebWasherAntiSpam
	[Serializable]
	[FormatInfo("WebWasher", "AntiSpam", "0")]
	[FormatSchema(typeof(WebWasherAntiSpamSchema))]
	public class WebWasherAntiSpam : TextFormat
	{
		#region Local Variables
		private WebWasherAntiSpamSchema current;

		/// <summary>
		/// Recipients still to be emitted for the current line; filled only when parts[4] contains
		/// a comma.
		/// </summary>
		private Queue<string> recipientQueue;
		/// <summary>
		/// Holds the key=value pairs read from the result fields of a line.
		/// </summary>
		private Dictionary<string, string> resultHash;
		#endregion
		#region Constructors
		public WebWasherAntiSpam() : base()
		{
		}
		#endregion

		public override object Current { get { return current; } }

		#region Format Functions
		public override bool Open()
		{
			current = new WebWasherAntiSpamSchema();
			recipientQueue = new Queue<string>();
			resultHash = new Dictionary<string, string>();
			return base.Open();
		}

		public override void Close()
		{
			base.Close();
			resultHash = null;
			recipientQueue = null;
			current = null;
		}

		public override bool Detect()
		{
			try
			{
				using (System.IO.StreamReader sr = new System.IO.StreamReader(GetStream()))
					return sr.ReadLine().Contains("spam_res");
			}
			catch (Exception ex)
			{
				Issues.Add(new Issue(ex));
				return false;
			}
		}

		protected override bool Parse(string line)
		{
			// While recipients are queued the line text is ignored: each call takes the next
			// recipient, and the last one clears MultiHits. E.g. for "a,b" the line itself returns
			// false, then two calls emit a and b.
			if (MultiHits)
			{
				current.Recipient = recipientQueue.Dequeue();
				if (recipientQueue.Count == 0)
					MultiHits = false;
				return true;
			}
			if (line.StartsWith("#", StringComparison.Ordinal))
				return false;

			string[] parts = LoaderSupport.ExtractQuotes(line, " ", true);
			if (parts.Length < 10)
				return false;

			// parts[0] is a bracketed stamp; splitting at the first ':' separates the date from
			// the time of day, which are parsed separately and added together.
			string[] dts = parts[0].Trim(new[] { '[', ']' }).Split(new[] { ':' }, 2);
			DateTime ldt;
			if (!LoaderSupport.TryDateTime(dts[0], out ldt))
				return Issues.AddIssue("Timestamp", dts[0], line);
			current.DateTime = ldt + TimeSpan.Parse(dts[1]);

			current.Profile = parts[2];
			current.Sender = parts[3];
			current.Subject = "";

			if (parts[4].Contains(","))
			{
				recipientQueue.Clear();
				string[] addrs = parts[4].Split(new[] { ',' });
				foreach (var addr in addrs)
					recipientQueue.Enqueue(addr);
				MultiHits = true;
			}
			else
			{
				current.Recipient = parts[4];
				MultiHits = false;
			}

			current.MessageID = parts[7];
			current.Attribute = parts[8];
			string sres = "";
			// All fields from index 9 on are concatenated with no separator and read as
			// comma-separated key=value scores; a key that is absent scores 0.
			for (int i = 9; i < parts.Length; i++)
				sres += parts[i];
			LoaderSupport.ExtractKeyValues(resultHash, sres, ",", "=", '\0', '\0', false, false);
			current.ResultTotal = (resultHash.ContainsKey("total")) ? int.Parse(resultHash["total"]) : 0;
			current.ResultBayesian = (resultHash.ContainsKey("Bayesian")) ? int.Parse(resultHash["Bayesian"]) : 0;
			current.ResultBodyRules = (resultHash.ContainsKey("BodyRules")) ? int.Parse(resultHash["BodyRules"]) : 0;
			current.ResultDBL = (resultHash.ContainsKey("DBL")) ? int.Parse(resultHash["DBL"]) : 0;
			current.ResultHeaderRules = (resultHash.ContainsKey("HeaderRules")) ? int.Parse(resultHash["HeaderRules"]) : 0;
			current.ResultMailshell = (resultHash.ContainsKey("Mailshell")) ? int.Parse(resultHash["Mailshell"]) : 0;
			current.ResultRBL = (resultHash.ContainsKey("RBL")) ? int.Parse(resultHash["RBL"]) : 0;
			return !MultiHits;
		}
		#endregion
	}
	#endregion
}
#endregion
