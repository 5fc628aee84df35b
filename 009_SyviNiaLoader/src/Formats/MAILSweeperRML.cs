/*
 * Reads tab-separated MAILSweeper RML lines whose column 5 (counted from zero) lists recipients
 * separated by ';', and yields one record per recipient. Parsing a line fills the shared fields,
 * queues its recipients and returns false with MultiHits set. Each later call with a null line
 * takes the next recipient and returns true, clearing MultiHits at the last one. Detect accepts a
 * file whose first line contains "\tScenarios".
 */
using System;
using System.Collections.Generic;
using System.IO;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	[Serializable]
	[FormatInfo("MIMESweeper", "MAILSweeper RML", "-")]
	[FormatSchema(typeof(MAILSweeperRMLSchema))]
	public class MAILSweeperRML : TextFormat
	{

		public override object Current
		{
			get
			{
				return current;
			}
		}
		private MAILSweeperRMLSchema current;
		private List<string> recipients;

		#region Control override

		public override bool Open()
		{
			current = new MAILSweeperRMLSchema();
			recipients = new List<string>();
			return base.Open();
		}

		public override void Close()
		{
			base.Close();
			recipients = null;
			current = null;
		}
		#endregion

		#region Detect

		public override bool Detect()
		{
			try
			{
				using (StreamReader sr = new StreamReader(GetStream()))
					return (sr.ReadLine().Contains("\tScenarios"));
			}
			catch (Exception e)
			{
				Issues.Add(new Issue(e));
				return false;
			}
		}
		#endregion

		#region Parse

		protected override bool Parse(string line)
		{
			// if we're doing multihits
			if (line == null && MultiHits)
			{
				if (recipients.Count > 0)
				{
					current.Recipient = recipients[0];
					recipients.RemoveAt(0);

					// With "a@x;b@y", the first null-line call yields a@x, and the second yields
					// b@y and ends multi-hit mode.
					if (recipients.Count == 0)
						MultiHits = false;

					return true;
				}
				// A null line with an empty queue only clears the flag and yields no record.
				MultiHits = false;
			}
			else
			{
				string[] split = line.Split('\t');
				DateTime dt;

				if (!LoaderSupport.TryDateTime(split[0], UserDateTimeFormat, "yyyy-MM-dd HH:mm:ss", out dt))
					return Issues.AddIssue("Date/Time", split[0], line);
				current.DateTime = dt;
				current.Scenario = split[1];
				current.Sender = split[2];
				current.SpamStatus = split[3];

				long number;
				if (!long.TryParse(split[4], out number))
					return Issues.AddIssue("Size", split[4], line);
				current.Size = number;
				recipients.AddRange(split[5].Split(';'));
				current.Subject = split[6];
				current.MessageID = split[7];

				MultiHits = true;
			}

			return false;
		}
		#endregion

	}
}
