/*
 * Reads text lines in which a date and time come first and a " SA: " marker introduces a scan
 * result, and fills the one EximBasic3Schema held in current. Parse takes the action, score,
 * required score, scan time and message id from the text between the marker and the first ". ". It
 * takes the sender, host and recipients from the text after that. A line that names several
 * recipients yields one record per recipient: the extra addresses wait in FDest with MultiHits
 * set, and each later Parse call hands out the next one instead of reading its own line. Detect
 * always returns false.
 */
using System;
using System.Net;
using System.Globalization;
using System.Collections;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	[Serializable, FormatInfo("Exim", "Exim v3.0", "-"), FormatSchema(typeof(EximBasic3Schema))]
	public class EximBasic3 : TextFormat
	{
		private EximBasic3Schema current;

		public EximBasic3()
			: base()
		{
		}

		public override object Current
		{
			get { return current; }
		}

		/// <summary>
		/// Recipients still to be returned for the last parsed line, in log order; each multi-hit
		/// call removes index 0.
		/// </summary>
		public ArrayList FDest = new ArrayList();
		public override bool Open()
		{
			current = new EximBasic3Schema();
			return base.Open();
		}

		public override void Close()
		{
			base.Close();
			current = null;
			FDest.Clear();
			FDest = null;
		}

		public override bool Detect()
		{
			return false;
		}

		public override void Clear()
		{
			FDest.Clear();
			base.Clear();
		}

		protected override bool Parse(string line)
		{
			int i;
			string[] temp;

			DateTime tempDT;
			string type;

			string[] fields;
			int pos, pos2;
			IPAddress tempIP;

			// While recipients are queued, the line argument is not read at all. Only Recipient
			// changes, so every other field still holds the values from the line that named them
			// all.
			if (MultiHits && FDest.Count > 0)
			{
				
				current.Recipient = FDest[0].ToString();
				FDest.RemoveAt(0);
				
			}
			else
			{
			
				i = line.IndexOf(" SA: ", StringComparison.Ordinal);
				if (i == -1)
				{
					//incorrect record
					return false;
				}

				current.Subject = "";

				//split into the large records
				fields = line.Split(new char[] { ' ' }, 3);
				
				//get the date
				if (!TryDateTime(fields[0] + " " + fields[1], "yyyy-MM-dd HH:mm:ss", out tempDT))
				{
					return Issues.AddIssue("DateTime", fields[0] + " " + fields[1], line);
				}
				current.DateTime = tempDT;

				//split into header and data
				type = line.Substring(i+5);
				// The header ends at the first ". " after the marker, and everything after it goes
				// into data.
				i = type.IndexOf(". ", StringComparison.Ordinal);
				string header = type.Substring(0, i);
				string data = type.Substring(i + 2);

				//get the action string
				pos = header.IndexOf("Action: ", StringComparison.Ordinal) + 8;
				pos2 = header.IndexOf(": ", pos, StringComparison.Ordinal);
				current.Action = header.Substring(pos, pos2 - pos);


				//scan in the score, required score and scan speed
				pos = header.IndexOf("score=", StringComparison.Ordinal);
				string temp2;
				float tempFloat;
				int tempInt;
				// With no score the record is treated as incomplete: the numbers become zero and
				// parenthesised parts are cut out of the action. Splitting on both brackets puts
				// the outside text at even indices, so "foo (bar) baz" gives ["foo ", "bar", "
				// baz"] and ends as "foo baz".
				if (pos == -1)
				{
					current.Score = 0;
					current.RequiredScore = 0;
					current.ScannedTime = TimeSpan.Zero;

					//sometimes, the records are incomplete... the format seems to split it
					//aswell, I'll strip out the unnecessary parts
					temp = current.Action.Split(new char[] { '(', ')' });
					temp2 = temp[0].Trim();
					for (int k = 2; k < temp.Length; k += 2)
					{
						temp2 += " " + temp[k].Trim();
					}
					current.Action = temp2;
				}
				else
				{
					pos += 6;
					pos2 = header.IndexOf(' ', pos);
					temp2 = header.Substring(pos, pos2 - pos);
					if (!float.TryParse(temp2, NumberStyles.Float, CultureInfo.InvariantCulture, out tempFloat))
					{
						return Issues.AddIssue("Score", temp2, line);
					}
					current.Score = tempFloat;

					pos = header.IndexOf("required=", StringComparison.Ordinal) + 9;
					pos2 = header.IndexOf(' ', pos);
					temp2 = header.Substring(pos, pos2 - pos);
					if (!float.TryParse(temp2, NumberStyles.Float, CultureInfo.InvariantCulture, out tempFloat))
					{
						return Issues.AddIssue("Required Score", temp2, line);
					}
					current.RequiredScore = tempFloat;

					pos = header.IndexOf("(scanned in ", StringComparison.Ordinal) + 12;
					pos2 = header.IndexOf('/', pos);
					temp2 = header.Substring(pos, pos2 - pos);
					if (!int.TryParse(temp2, out tempInt))
					{
						return Issues.AddIssue("Scanned Time", temp2, line);
					}
					// The number is whole seconds, turned into 100 ns ticks: 3 becomes 30,000,000
					// ticks, which is three seconds.
					current.ScannedTime = new TimeSpan(tempInt * 10000000L);
				}

				//get message ID
				pos = header.IndexOf("Message-Id: ", StringComparison.Ordinal) + 12;
				pos2 = header.IndexOf(')', pos);
				current.MessageID = header.Substring(pos, pos2 - pos);

				
				//get the sender
				pos = data.IndexOf("From <", StringComparison.Ordinal) + 6;
				pos2 = data.IndexOf("> ", pos, StringComparison.Ordinal);
				current.Sender = data.Substring(pos, pos2 - pos);

				//get host name
				pos = data.IndexOf(" (host=", pos2 + 1, StringComparison.Ordinal);
				int pos3 = 0;
				int prevClose = 0;
				if (pos == -1)
				{
					pos = data.IndexOf('(', pos2 + 1) + 1;
					pos3 = data.IndexOf(')', pos);
					current.HostName = data.Substring(pos, pos3 - pos);
					current.HostIP = IPAddress.Any;
					prevClose = pos3 + 2;
				}
				else
				{
					pos += 7;
					pos3 = data.IndexOf(" [", pos, StringComparison.Ordinal);
					current.HostName = data.Substring(pos, pos3 - pos);
					prevClose = pos3 + 2;

					//get host ip
					pos3 = data.IndexOf("]) ", prevClose, StringComparison.Ordinal);
					temp2 = data.Substring(prevClose, pos3 - prevClose);
					if (!IPAddress.TryParse(temp2, out tempIP))
					{
						return Issues.AddIssue("Host IP", temp2, line);
					}
					current.HostIP = tempIP;
					prevClose = pos3;
				}
				//get recipient(s) - in no ";" format
				pos = data.IndexOf("for ", prevClose + 2, StringComparison.Ordinal) + 4;
				current.Recipient = data.Substring(pos);
				// Recipients are separated by ", ". For "a@x, b@y", FDest becomes [a@x, b@y]; a@x
				// is returned with this line and b@y waits for the next call.
				if (current.Recipient.IndexOf(", ", StringComparison.Ordinal) > -1)
				{
					MultiHits = true;
					temp = current.Recipient.Replace(", ", " ").Split(' ');
					for (int j = 0; j < temp.Length; j++)
					{
						FDest.Add(temp[j]);
					}

					current.Recipient = FDest[0].ToString();
					FDest.RemoveAt(0);
				}
				if (FDest.Count == 0)
				{
					MultiHits = false;
				}
			}

			// Clearing MultiHits once the queue is empty lets the next call parse its own line
			// again.
			if (FDest.Count == 0)
			{
				MultiHits = false;
			}
			

			return true;
		}
	}
}
