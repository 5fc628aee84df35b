/*
 * Parses MAILSweeper text lines into a MAILSweeperSchema record created anew for each line. Each
 * line has a bracketed date followed by a quoted message id, sender and recipient list, plus an
 * optional subject, classification and size. When the recipient list holds several addresses
 * joined by ", ", the first goes into the record and the rest wait in FDest with MultiHits set.
 * Each following Parse call then only swaps in the next queued recipient and returns the record
 * again, until the queue empties. Clear empties that queue, and Detect accepts a file whose first
 * line starts with '['.
 */
using System;
using System.Collections;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	[Serializable]
	[FormatInfo("MIMESweeper", "MAILSweeper", "-")]
	[FormatSchema(typeof(MAILSweeperSchema))]
	public class MAILSweeper : TextFormat
	{

		public override object Current
		{
			get
			{
				return current;
			}
		}
		/// <summary>
		/// Queue of recipients still to be emitted for the last parsed line; Parse removes from the
		/// front, so they come out in log order.
		/// </summary>
		public ArrayList FDest = new ArrayList();
		private MAILSweeperSchema current;

		#region Control override

		public override void Close()
		{
			base.Close();
			current = null;
		}

		public override void Clear()
		{
			FDest.Clear();
			base.Clear();
		}
		#endregion

		#region Detect

		public override bool Detect()
		{
			try
			{
				using (System.IO.StreamReader sr = new System.IO.StreamReader(GetStream()))
					return (sr.ReadLine().StartsWith("[", StringComparison.Ordinal));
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
			// In multi-hit mode with recipients queued, the line argument is not read, and every
			// field except Recipient stays from the previous line.
			if (MultiHits)
			{
				if (FDest.Count > 0)
				{
					current.Recipient = (string)FDest[0];
					FDest.RemoveAt(0);
				}
				else
				{
					// An empty or null line ends multi-hit mode and produces no record.
					if (line == null || line == "")
					{
						MultiHits = false;
						return false;
					}

					// A final '.' is removed; Trim('.') strips every dot at both ends of the line.
					if (line.LastIndexOf('.') == (line.Length - 1))
						line = line.Trim('.');
					// The appended space lets the "' " searches below find the closing quote of a
					// field at the end of the line, and gives the size search a terminating space.
					line += " ";
					current = new MAILSweeperSchema();
					int start = line.IndexOf('[');

					// If there is no '[' this line is not of interest.
					if (start == -1)
						return Issues.AddUnsupportedLogLineIssue(line);

					DateTime eventTime;
					// The length is the index of ']' less one, which equals the bracketed text
					// when '[' is the first character: with ']' at 20, 19 characters are taken
					// from position 1.
					string temp = line.Substring(start + 1, line.IndexOf(']') - 1);
					if (!TryDateTime(temp, out eventTime))
						return Issues.AddIssue("DateTime", temp, line);
					current.DateTime = eventTime;

					start = line.IndexOf("Message ", StringComparison.Ordinal);
					// If the word message is not found this is an unsupported log line.
					if (start == -1)
						return Issues.AddUnsupportedLogLineIssue(line);

					// Adding 9 skips "Message " (8 characters) and the opening quote, so "Message
					// 'abc' " yields abc; the same pattern gives 6 for "from ", 4 for "to ", 11
					// for " entitled " and 16 for "classification ".
					start += 9;
					temp = line.Substring(start, line.IndexOf("' ", StringComparison.Ordinal) - start);
					current.Id = temp;

					start = line.IndexOf("from ", StringComparison.Ordinal);
					if (start == -1)
						return Issues.AddUnsupportedLogLineIssue(line);

					current.Sender = line.Substring(start + 6, line.IndexOf("' ", start + 6) - (start + 6));

					start = line.IndexOf("to ", StringComparison.Ordinal);
					if (start == -1)
						return Issues.AddUnsupportedLogLineIssue(line);

					current.Recipient = line.Substring(start + 4, line.IndexOf("' ", start + 4) - (start + 4));
					int takeFrom;
					start = line.IndexOf(" entitled ", StringComparison.Ordinal);
					current.Subject = "-";
					if (start > -1)
					{
						// The subject ends at the first "' ", else at "'.", else runs to the end
						// of the line; takeFrom keeps where it ended so the size search after it
						// skips a " size " inside the subject text.
						start += 11;
						takeFrom = line.IndexOf("' ", start, StringComparison.Ordinal);
						if (takeFrom > -1)
							current.Subject =
								line.Substring(start, takeFrom - start);
						else
						{
							takeFrom = line.IndexOf("'.", start, StringComparison.Ordinal);
							if (takeFrom > -1)
								current.Subject =
									line.Substring(start, takeFrom - start);
							else
							{
								takeFrom = 0;
								current.Subject =
									line.Substring(start);
							}
						}
					}
					else
						takeFrom = 0;
					start = line.IndexOf("classification ", StringComparison.Ordinal);
					if (start > -1)
					{
						start += 16;
						current.Classification =
							line.Substring(start, line.IndexOf("' ", start) - start);
					}
					start = line.IndexOf(" size ", takeFrom, StringComparison.Ordinal);
					if (start > -1)
					{
						long sizeValue = 0;
						// The size value is unquoted and ends at the next space, which the space
						// appended above always provides.
						start += 6;
						temp =
							line.Substring(start, line.IndexOf(' ', start) - start);
						if (!Int64.TryParse(temp, out sizeValue))
							return Issues.AddIssue("Size", temp, line);

						current.Size = sizeValue;
					}

					// A list such as "a@x, b@y" becomes "a@x b@y", is split on spaces and queued;
					// the first entry is taken at once for this record.
					if (current.Recipient.IndexOf(", ", StringComparison.Ordinal) > -1)
					{
						MultiHits = true;
						temp = current.Recipient.Replace(", ", " ");
						string[] multiParts = temp.Split(' ');
						for (int iLoop = 0; iLoop < multiParts.Length; iLoop++)
							FDest.Add(multiParts[iLoop]);
						current.Recipient = (string)FDest[0];
						FDest.RemoveAt(0);
					}
				}

				// Leaving multi-hit mode once the queue is empty makes the next call parse its
				// line again.
				if (FDest.Count == 0) MultiHits = false;
				return true;
			}
			else
			{
				// Outside multi-hit mode, the line is parsed by the same steps as the branch
				// above.
				if (line == null || line == "")
				{
					MultiHits = false;
					return false;
				}

				if (line.LastIndexOf('.') == (line.Length - 1))
					line = line.Trim('.');
				line += " ";
				current = new MAILSweeperSchema();
				int start = line.IndexOf('[');
				// If there is no '[' this line is not of interest.
				if (start == -1)
					return Issues.AddUnsupportedLogLineIssue(line);

				DateTime eventTime;
				string temp = line.Substring(start + 1, line.IndexOf(']') - 1);
				if (!TryDateTime(temp, out eventTime))
					return Issues.AddIssue("DateTime", temp, line);
				current.DateTime = eventTime;

				start = line.IndexOf("Message ", StringComparison.Ordinal);
				// If the word message is not found this is an unsupported log line.
				if (start == -1)
					return Issues.AddUnsupportedLogLineIssue(line);

				start += 9;
				temp = line.Substring(start, line.IndexOf("' ", StringComparison.Ordinal) - start);
				current.Id = temp;

				start = line.IndexOf("from ", StringComparison.Ordinal);
				if (start == -1)
					return Issues.AddUnsupportedLogLineIssue(line);

				current.Sender = line.Substring(start + 6, line.IndexOf("' ", start + 6) - (start + 6));

				start = line.IndexOf("to ", StringComparison.Ordinal);
				if (start == -1)
					return Issues.AddUnsupportedLogLineIssue(line);

				current.Recipient = line.Substring(start + 4, line.IndexOf("' ", start + 4) - (start + 4));
				int takeFrom;
				start = line.IndexOf(" entitled ", StringComparison.Ordinal);
				current.Subject = "-";
				if (start > -1)
				{
					start += 11;
					takeFrom = line.IndexOf("' ", start, StringComparison.Ordinal);
					if (takeFrom > -1)
						current.Subject =
							line.Substring(start, takeFrom - start);
					else
					{
						takeFrom = line.IndexOf("'.", start, StringComparison.Ordinal);
						if (takeFrom > -1)
							current.Subject =
								line.Substring(start, takeFrom - start);
						else
						{
							takeFrom = 0;
							current.Subject =
								line.Substring(start);
						}
					}
				}
				else
					takeFrom = 0;
				start = line.IndexOf("classification ", StringComparison.Ordinal);
				if (start > -1)
				{
					start += 16;
					current.Classification =
						line.Substring(start, line.IndexOf("' ", start) - start);
				}
				start = line.IndexOf(" size ", takeFrom, StringComparison.Ordinal);
				if (start > -1)
				{
					long sizeValue = 0;
					start += 6;
					temp =
						line.Substring(start, line.IndexOf(' ', start) - start);
					if (!Int64.TryParse(temp, out sizeValue))
						return Issues.AddIssue("Size", temp, line);

					current.Size = sizeValue;
				}

				if (current.Recipient.IndexOf(", ", StringComparison.Ordinal) > -1)
				{
					MultiHits = true;
					temp = current.Recipient.Replace(", ", " ");
					string[] multiParts = temp.Split(' ');
					for (int iLoop = 0; iLoop < multiParts.Length; iLoop++)
						FDest.Add(multiParts[iLoop]);
					current.Recipient = (string)FDest[0];
					FDest.RemoveAt(0);
				}
			}

			if (FDest.Count == 0) MultiHits = false;
			return true;
		}
		#endregion

	}
}
