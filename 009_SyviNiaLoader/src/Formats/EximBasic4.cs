/*
 * Turns Exim main, panic and reject log lines into EximBasic4Schema records. Lines whose third
 * field looks like a message id are gathered per id in table: sender, delivery, error and scan
 * lines only update that entry and return false. The "Completed" line then sets the time taken and
 * returns the entry as current. If that entry holds several recipients, they are queued in FDest
 * with MultiHits set, and each later Parse call returns the same entry with the next recipient
 * until the queue empties and the entry is dropped. Lines without a message id go to
 * ParseSingleLine, which builds a record at once; a message ending in a colon sets multiLineError
 * so the next line is appended to it.
 */
using System;
using System.Net;
using System.Globalization;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;
using System.Collections;
using System.Collections.Generic;

namespace SyviNia.Loader.Formats
{
	[Serializable, FormatInfo("Exim", "Exim v4.6", "-"), FormatSchema(typeof(EximBasic4Schema))]
	public class EximBasic4 : TextFormat
	{
		/// <summary>
		/// Table entry for the message id of the line being parsed; the Parse helpers write into
		/// it.
		/// </summary>
		private EximBasic4Schema val;
		private EximBasic4Schema current;
		public ArrayList FDest = new ArrayList();
		/// <summary>
		/// Time from the first line of a message id to its Completed line. It is kept while that
		/// message's recipients are handed out and reset to zero afterwards.
		/// </summary>
		private TimeSpan FinishedDuration;
		/// <summary>
		/// Message id of the last multi-line entry, used to find the entry again while its
		/// recipients are handed out.
		/// </summary>
		private string key;
		private bool multiLineError;
		/// <summary>
		/// Entries being built, keyed by message id; an entry is removed only after its last
		/// recipient has been returned.
		/// </summary>
		private Dictionary<string, EximBasic4Schema> table = new Dictionary<string, EximBasic4Schema>();

		public EximBasic4()
			: base()
		{
		}

		public override object Current
		{
			get { return current; }
		}

		public override bool Open()
		{
			FinishedDuration = TimeSpan.Zero;
			key = "";
			multiLineError = false;
			current = new EximBasic4Schema();
			return base.Open();
		}

		public override void Close()
		{
			base.Close();
			current = null;
			FDest.Clear();
			FDest = null;
			key = "";
		}

		public override bool Detect()
		{
			// Only the name after the last backslash is checked, and it must start with mainlog,
			// paniclog or rejectlog.
			string name = ConnectionString.Substring(ConnectionString.LastIndexOf('\\') + 1);
			return name.StartsWith("mainlog", StringComparison.Ordinal)
					||
					name.StartsWith("paniclog", StringComparison.Ordinal)
					||
					name.StartsWith("rejectlog", StringComparison.Ordinal);
		}

		public override void Clear()
		{
			FDest.Clear();
			table.Clear();
			base.Clear();
		}

		/// <summary>
		/// Splits text into an address and the rest, always returning two elements. "&lt;a@b&gt;
		/// H=x" gives ["a@b", "H=x"], "x &lt;a@b&gt; R=r" gives ["a@b", "R=r"], "a@b R=r" gives
		/// ["a@b", "R=r"], and text without a space gives [text, ""]. A missing '&gt;' makes the
		/// address run to the end of the text.
		/// </summary>
		private string[] GetEmailAddress(string line)
		{
			ArrayList retVal = new ArrayList();
			int i;

			i = line.IndexOf(' ');
			if (line[0] == '<')
			{
				i = line.IndexOf('>', 0);
				if (i == -1)
				{
					i = line.Length;
				}
				retVal.Add(line.Substring(1, i - 1));
				if ((i + 2) > line.Length)
				{
					retVal.Add("");
				}
				else
				{
					retVal.Add(line.Substring(i+2));
				}
				
			}
			else if (i == -1 || (i + 2) > line.Length)
			{
				retVal.Add(line);
				retVal.Add("");
			}
			else if (line[i + 1] == '<')
			{
				int j = line.IndexOf('>');
				if (j == -1)
				{
					j = line.Length;
				}
				retVal.Add(line.Substring(i + 2, j - i - 2));
				if (j >= line.Length - 1)
				{
					retVal.Add("");
				}
				else
				{
					retVal.Add(line.Substring(j + 2));
				}
			}
			else
			{
				retVal.Add(line.Substring(0, i));
				retVal.Add(line.Substring(i + 1));
			}
			return (string[])retVal.ToArray(typeof(string));
		}

		private string[] GetFields(string line)
		{
			ArrayList retVal = new ArrayList();
			int i, j, k;

			j = 0;
			k = 0;
			i = line.IndexOf('=');
			if (i == -1)
			{
				j = 0;
				k = line.Length;
				i = line.Length;
			}
			else
			{
				j = line.LastIndexOf(' ', i) + 1;
				if (j <= -1)
				{
					j = 0;
				}
				i = line.IndexOf('=', i + 1);
				if (i == -1)
				{
					i = line.Length;
					k = line.Length;
				}
				else
				{
					k = line.LastIndexOf(' ', i);
					if (k <= -1)
					{
						k = line.Length;
					}
				}
			}

			// Each pass stores the current piece, then looks for the next '=' only past the
			// following space, so a second '=' in the same word, as in "K=a=b", stays in the
			// value.
			while (i < line.Length && k != line.Length)
			{
				retVal.Add(line.Substring(j, k - j));

				i = line.IndexOf('=', k);
				if (i == -1)
				{
					j = k + 2;
					k = line.Length;
					i = line.Length;
					continue;
				}

				j = line.LastIndexOf(' ', i) + 1;
				if (j <= -1)
				{
					j = 0;
				}
				i = line.IndexOf(' ', i);
				if (i == -1)
				{
					i = line.Length-1;
				}
				i = line.IndexOf('=', i);
				if (i == -1)
				{
					i = line.Length;
					k = line.Length;
					continue;
				}

				k = line.LastIndexOf(' ', i);
				if (k <= -1 || j - 1 == k)
				{
					k = line.Length;
				}
			}

			retVal.Add(line.Substring(j, k - j));

			return (string[])retVal.ToArray(typeof(string));
		}

		protected override bool Parse(string line)
		{
			try
			{
				#region multihits

				//we already know it was a multi hit so let's deal with it
				if (MultiHits)
				{
					if (!table.TryGetValue(key, out val))
					{
						Issues.AddInfo("Expecting to find a record, didn't", line);
						MultiHits = false;
						return false;
					}
					current = val;
					//when it's a multihit the recipient IS actually the next person

					if (FDest.Count > 0)
					{
						current.Recipient = FDest[0].ToString();
						FDest.RemoveAt(0);
					}
					//if we don't have any more recipients
					if (FDest.Count == 0)
					{
						FinishedDuration = TimeSpan.Zero;
						table.Remove(key);
						MultiHits = false;
					}
					return true;
				}
				#endregion
				#region Exim 3.0 style multiline errors

				//for stuff like authenticator failed for .....
				//we need two lines so store the first line away then add the last error at the start of the next line
				if (multiLineError)
				{
					current.LastErrorMessage = current.LastErrorMessage + " " + line.Trim();
					multiLineError = false;
					return true;
				}

				#endregion
				#region if it's a blank line
				//if it's a blank line
				if (line == "")
				{
					return false;
				}
				#endregion
				#region if the first char isn't a number
				// Every record line starts with its date, so anything not starting with a digit is
				// skipped.
				char c = line[0];
				if (c < '0' || c > '9')
				{
					return false;
				}
				#endregion
				#region if the line starts with a tab (this is a continuation of another line)
				if (line.StartsWith("\t", StringComparison.Ordinal))
				{
					return false;
				}
				#endregion
				#region split the line into the base bits
				int pos;
				// The four parts are the date, the time, the id or first word, and the rest of the
				// line.
				string[] fields = line.Split(new char[] { ' ' }, 4);

				//we should always have four fields. However, in multiline errors
				//the 4th will not be present (would be " may not follow......" for starters)
				if (fields.Length != 4)
				{
					return Issues.AddFieldCountIssue(4, fields.Length, line);
				}
				#endregion
				#region if it's a kernel scan line (can't see much point in taking this data in)
				if (fields[2] == "Start" || fields[2] == "End")
				{
					if (fields[3].StartsWith("queue run: pid="))
					{
						return false;
					}
				}
				#endregion
				#region get the unique id for this entry and work out if it's a multiple line item or not
				// A message id is taken to be 16 characters with '-' at positions 6 and 13, such
				// as "aaaaaa-bbbbbb-cc"; anything else is a single-line event.
				key = fields[2];

				//if it's not a multi line one, send it to a different parser
				if (key.Length != 16 ||
					key[6] != '-' ||
					key[13] != '-')
				{
					if (ParseSingleLine(line))
					{
						return true;
					}
					return false;
				}
				#endregion
				
				#region find out if we have a multi hit element or not
				//if it wasn't there, add it
				if (!table.TryGetValue(key, out val))
				{
					val = new EximBasic4Schema();
					val.FillEmpty();
					DateTime tempDT;
					if (!TryDateTime(fields[0] + " " + fields[1], "yyyy-MM-dd HH:mm:ss", out tempDT))
					{
						return Issues.AddIssue("DateTime", fields[0] + " " + fields[1], line);
					}
					val.DateTime = tempDT;
					table.Add(key, val);
				}
				#endregion

				#region if it's the completed line (this has this duration on it and is the last line, we can return a set of data as that's the only time we know the duration of mail)
				// Completed ends a message: with the first line at 10:00:00 and this one at
				// 10:00:05, TimeTaken is five seconds. FinishedDuration is computed only while
				// zero, so it is not recomputed while recipients are queued.
				if (fields[3] == "Completed")
				{
					current = val;
					if (FinishedDuration == TimeSpan.Zero)
					{
						DateTime tempDT;
						if (!TryDateTime(fields[0] + " " + fields[1], "yyyy-MM-dd HH:mm:ss", out tempDT))
						{
							return Issues.AddIssue("DateTime", fields[0] + " " + fields[1], line);
						}
						FinishedDuration = tempDT - current.DateTime;
					}
					
					current.TimeTaken = FinishedDuration;


					//incase of previous missed multi hit recpients, check if we need a multihit
					if (current.Recipient.IndexOf(", ", StringComparison.Ordinal) > -1)
					{
						MultiHits = true;
						string[] temp = current.Recipient.Replace(", ", " ").Split(' ');
						for (int j = 0; j < temp.Length; j++)
						{
							FDest.Add(temp[j]);
						}
						current.Recipient = ""; //empty it as we want the list of people to be the distinct records.
						return false;
					}
					FinishedDuration = TimeSpan.Zero;
					return true;
				}
				#endregion
				
				//now we have a partial record, these need to be combined
				
				string message = fields[3];
				
				// The rest is split into a verb or marker and its arguments; a bare "Frozen" may
				// come without arguments.
				fields = fields[3].Split(new char[] { ' ' }, 2);

				#region if we have less than 2 fields, there is an issue

				if (fields.Length != 2 && fields[0] != "Frozen")
				{
					return Issues.AddFieldCountIssue(2, fields.Length, line);
				}
				#endregion
				#region switch statement for what type of action we are recording, as the action part is stored in just a couple of bits
				// Marker cases hand the arguments to a helper and return false, since the entry is
				// not finished. Text cases store an error on the entry and reach the false at the
				// end.
				switch (fields[0].ToLower())
				{
					#region if it's an error line
					case "error":
						#region look for a " to "
						// "Error sending to <a@b> x" stores "Error sending" with a@b as the
						// address. If there is no " to ", or the part after it has no '@', the
						// whole message is kept with no address.
						pos = message.IndexOf(" to ", StringComparison.Ordinal);
						if (pos == -1 || (pos + 4) > message.Length)
						{
							val.LastErrorMessage = message;
							val.LastErrorSentTo = "";
							break;
						}
						
						val.LastErrorMessage = message.Substring(0, pos);
						string[] temp;
						temp = GetEmailAddress(message.Substring(pos + 4));
						//we need to check for an @ sign/ a full stop here
						if (temp[0].IndexOf('@') != -1)
						{
							val.LastErrorSentTo = temp[0];
							break;
						}
						#endregion
						#region if it failed first test
						val.LastErrorMessage = message;
						val.LastErrorSentTo = "";
						#endregion

						break;
					#endregion
					#region message lines
					case "message":
						val.LastErrorMessage = message;
						val.LastErrorSentTo = "";
						break;
					#endregion
					#region "unfrozen"
					case "unfrozen":
						//for some strange reason we can sometimes have an unfrozen event with a frozen
						//rather than the old way, so it overrides any previous issues
						val.LastErrorMessage = message;
						val.LastErrorSentTo = "";
						break;
					#endregion
					#region frozen (as above)
					case "frozen":
						val.LastErrorMessage = message;
						val.LastErrorSentTo = "";
						break;
					#endregion
					#region if it's a sender line
					case "<=":
						ParseSender(fields[1]);
						return false;
					#endregion
					#region same as above but for recipients
					case "=>":
						ParseRec(fields[1]);
						return false;
					#endregion
					#region more recipients
					case "->":
						ParseMoreRec(fields[1]);
						return false;
					#endregion
					#region delivery suppressed  (i think)
					//a combo of an error and completed by the looks of things. Or.... perhaps not
					case "*>":
						ParseDeliverySupressed(fields[1]);
						return false;
					#endregion
					#region delivery failed
					case "**":
						ParseDeliveryFailed(fields[1]);
						return false;
					#endregion
					#region delivery deferred
					case "==":
						ParseDeliveryDeferred(fields[1]);
						return false;
					#endregion
					#region scanning
					case "sa:":
						ParseScan(fields[1]);
						return false;
					#endregion
					#region if it's nothing we've seen before
					default:

						#region look for a field divider
						// Text before the first ": " counts as an address only when it contains
						// '@': "a@b: refused" gives address a@b and message "refused".
						pos = message.IndexOf(": ", StringComparison.Ordinal);

						if (pos == -1 || (pos + 2) > message.Length)
						{
							val.LastErrorMessage = message;
							val.LastErrorSentTo = "";
							break;
						}
						val.LastErrorMessage = message.Substring(pos + 2);
						temp = GetEmailAddress(message.Substring(0, pos));
						//we need to check for an @ sign/ a full stop here
						if (temp[0].IndexOf('@') != -1)
						{
							val.LastErrorSentTo = temp[0];
							break;
						}
						#endregion
						#region if it failed first test record the whole lot
						val.LastErrorMessage = message;
						val.LastErrorSentTo = "";
						#endregion

						break;
					#endregion
				}
				#endregion

				return false;
			}
			catch (Exception ex)
			{
				Issues.Add(new Issue(ex, line));
				return false;
			}
		}
		/// <summary>
		/// Reads a "&lt;=" line. The address becomes Sender, and the key=value pieces fill the
		/// host, user, protocol, size, id, bounce, TLS, subject and auth fields of the table entry.
		/// Inside the loop the local string val hides the field, so the entry is reached through
		/// this.val. A piece without '=' stops parsing with an info issue, and fields already set
		/// are kept.
		/// </summary>
		private bool ParseSender(string line)
		{
			string[] fields;
			string[] fdata;
			int pos, pos2;
			int i;

			fields = GetEmailAddress(line);
			val.Sender = fields[0];
			fdata = GetFields(fields[1]);

			IPAddress tempIP;
			long tempLong;
			for (i = 0; i < fdata.Length; i++)
			{
				string[] temp = fdata[i].Split(new char[] { '=' }, 2);
				if (temp.Length != 2)
				{
					Issues.AddInfo("Incorrect format for a key value line <" + fdata[i] + ">", line);
					return false;
				}
				string key = temp[0];
				string val = temp[1];


				switch (key)
				{
					#region if it's KEY H
					case "H":
						pos = val.IndexOf('[');
						pos2 = val.IndexOf(']');

						if (pos != -1 && pos2 != -1 && pos < pos2)
						{
							pos++;
							pos2--;
							string s = val.Substring(pos, pos2 - pos + 1);
							if (IPAddress.TryParse(s, out tempIP))
							{
								this.val.SenderHostIP = tempIP;
								this.val.SenderHostName = val.Replace("[" + this.val.SenderHostIP.ToString() + "]" , "").Trim();
							}
							else
							{
								Issues.AddInfo(s + " was not a valid IP format, defaulting to 0.0.0.0", line);
								this.val.SenderHostIP = IPAddress.Any;
								this.val.SenderHostName = val;
							}
						}
						else
						{
							this.val.SenderHostName = val;
						}
						break;
					#endregion
					#region if it's KEY U
					case "U":
						this.val.User = val;
						break;
					#endregion
					#region if it's KEY P
					case "P":
						this.val.Protocol = val;
						break;
					#endregion
					#region if it's KEY S
					case "S":
						// A size that is not a whole number is logged and stored as 0.
						if (long.TryParse(val, out tempLong))
						{
							this.val.Size = tempLong;
						}
						else
						{
							Issues.AddInfo(val + " was not a valid numeric format, defaulting to 0", line);
							this.val.Size = 0;
						}
						break;
					#endregion
					#region if it's KEY id
					case "id":
						this.val.MessageID = val;
						break;
					#endregion
					#region if it's KEY R
					case "R":
						this.val.LocalBounce = val;
						break;
					#endregion
					#region if it's KEY X
					case "X":
						this.val.TLSCipherSuite = val;
						break;
					#endregion
					#region if it's KEY T
					case "T":
						this.val.Subject = val.Trim(new char[] { '"' });
						break;
					#endregion
					#region if it's KEY A
					case "A":
						this.val.AuthName = val;
						break;
					#endregion
					#region default
					default:
						Issues.AddInfo("Unknown field key <" + key + ">", line);
						break;
					#endregion
				}
			}
			return true;
		}

		/// <summary>
		/// Reads a "=&gt;" delivery line and appends its address to Recipient with ", ", the
		/// separator the Completed branch splits on. Lines starting "discarded" are kept as an
		/// error instead, and D values are read but not stored.
		/// </summary>
		private bool ParseRec(string line)
		{
			//quick fix for non extrenous issues
			if (line.StartsWith("discarded", StringComparison.Ordinal))
			{
				val.LastErrorMessage = line;
				val.LastErrorSentTo = "";
				return true;
			}

			if (line.StartsWith(">", StringComparison.Ordinal))
			{
				line = line.Substring(1);
			}
			string[] fields;
			string[] fdata;
			int pos, pos2;
			int i;

			fields = GetEmailAddress(line);
			if (val.Recipient == "")
			{
				val.Recipient = fields[0];
			}
			else
			{
				val.Recipient = val.Recipient + ", " + fields[0];
			}

			fdata = GetFields(fields[1]);

			IPAddress tempIP;
			for(i = 0; i < fdata.Length; i++)
			{
				string[] temp = fdata[i].Split(new char[] { '=' }, 2);
				if (temp.Length != 2)
				{
					Issues.AddInfo("Incorrect format for a key value line <" + fdata[i] + ">", line);
					return false;
				}
				string key = temp[0];
				string val = temp[1];

				
				switch (key)
				{
					#region if it's KEY D
					case "D":
						break;
					#endregion
					#region if it's KEY H
					case "H":
						pos = val.IndexOf('[');
						pos2 = val.IndexOf(']');

						if (pos != -1 && pos2 != -1 && pos < pos2)
						{
							pos++;
							pos2--;
							string s = val.Substring(pos, pos2 - pos + 1);
							if (IPAddress.TryParse(s, out tempIP))
							{
								//gotta do this the wrong way cause this[] is a pain
								this.val.RecHostIP = tempIP;
								this.val.RecHostName = val.Replace("[" + this.val.RecHostIP.ToString() + "]", "").Trim();
							}
							else
							{
								Issues.AddInfo(s + " was not a valid IP format, defaulting to 0.0.0.0", line);
								this.val.RecHostIP = IPAddress.Any;
								this.val.RecHostName = val;
							}
						}
						else
						{
							this.val.RecHostName = val;
						}
						break;
					#endregion
					#region if it's KEY R
					case "R":
						this.val.RouterName = val;
						break;
					#endregion
					#region if it's KEY T
					case "T":
						this.val.TransportName = val;
						break;
					#endregion
					#region if it's KEY X
					case "X":
						this.val.TLSCipherSuite = val;
						break;
					#endregion
					#region if it's KEY A
					case "A":
						this.val.AuthName = val;
						break;
					#endregion
					#region default
					default:
						Issues.AddInfo("Unknown field key <" + key + ">", line);
						break;
					#endregion
				}
			}
			return true;
		}

		/// <summary>
		/// Extra "-&gt;" recipients: only the address is used, appended the same way as in
		/// ParseRec.
		/// </summary>
		private bool ParseMoreRec(string line)
		{
			string[] fields;

			fields = GetEmailAddress(line);
			if (val.Recipient == "")
			{
				val.Recipient = fields[0];
			}
			else
			{
				val.Recipient = val.Recipient + ", " + fields[0];
			}
			return true;
		}

		/// <summary>
		/// The address becomes LastErrorSentTo, and the text after the first ": " becomes the
		/// message.
		/// </summary>
		private bool ParseDeliverySupressed(string line)
		{
			string[] fields;
			//this has a combo of a completed and an error message really, so let's leave it for now as it's not so important

			fields = GetEmailAddress(line);

			val.LastErrorSentTo = fields[0];
			val.LastErrorMessage = line.Substring(line.IndexOf(": ", StringComparison.Ordinal) + 2);
			return true;
		}

		/// <summary>
		/// On a failed delivery the address goes to LastErrorSentTo, and R and T give the router
		/// and transport; other keys are ignored. A piece without '=' ends the loop and puts the
		/// first piece into LastErrorMessage.
		/// </summary>
		private bool ParseDeliveryFailed(string line)
		{
			string[] fields;
			string[] fdata;
			int i;

			fields = GetEmailAddress(line);
			val.LastErrorSentTo = fields[0];
			fdata = GetFields(fields[1]);

			for (i = 0; i < fdata.Length; i++)
			{
				string[] temp = fdata[i].Split(new char[] { '=' }, 2);
				if (temp.Length != 2)
				{
					this.val.LastErrorMessage = fdata[0];
					return true;
				}
				string key = temp[0];
				string val = temp[1];


				switch (key)
				{
					#region if it's KEY R
					case "R":
						this.val.RouterName = val;
						break;
					#endregion
					#region if it's KEY T
					case "T":
						this.val.TransportName = val;
						break;
					#endregion
				}
			}
			return true;
		}

		/// <summary>
		/// Handles deferred deliveries the same way ParseDeliveryFailed handles failed ones.
		/// </summary>
		private bool ParseDeliveryDeferred(string line)
		{
			string[] fields;
			string[] fdata;
			int i;

			fields = GetEmailAddress(line);
			val.LastErrorSentTo = fields[0];
			fdata = GetFields(fields[1]);

			for (i = 0; i < fdata.Length; i++)
			{
				string[] temp = fdata[i].Split(new char[] { '=' }, 2);
				if (temp.Length != 2)
				{
					this.val.LastErrorMessage = fdata[0];
					return true;
				}
				string key = temp[0];
				string val = temp[1];


				switch (key)
				{
					#region if it's KEY R
					case "R":
						this.val.RouterName = val;
						break;
					#endregion
					#region if it's KEY T
					case "T":
						this.val.TransportName = val;
						break;
					#endregion
				}
			}
			return true;
		}

		/// <summary>
		/// Reads a scan line: the action up to the ": " after "Action: ", then the score, required
		/// score and scan seconds, then the message id ending at ')'. Without that ": " the whole
		/// line is stored as an error. A line without "score=" gets zero values and loses its
		/// parenthesised parts, so "foo (bar) baz" becomes "foo baz".
		/// </summary>
		private bool ParseScan(string line)
		{
			int pos, pos2;

			//get action
			pos = line.IndexOf("Action: ", StringComparison.Ordinal) + 8;
			pos2 = line.IndexOf(": ", pos, StringComparison.Ordinal);
			if (pos2 == -1)
			{
				val.LastErrorMessage = line;
				val.LastErrorSentTo = "";
				return true;
			}
			val.ScanAction = line.Substring(pos, pos2 - pos);

			

			//scan in the score, required score and scan speed
			pos = line.IndexOf("score=", StringComparison.Ordinal);
			string temp2;
			float tempFloat;
			int tempInt;
			if (pos == -1)
			{
				val.Score = 0;
				val.RequiredScore = 0;
				val.ScannedTime = TimeSpan.Zero;

				//sometimes, the records are incomplete... the format seems to split it
				//aswell, I'll strip out the unnecessary parts
				string[] temp = val.ScanAction.Split(new char[] { '(', ')' });
				temp2 = temp[0].Trim();
				for (int k = 2; k < temp.Length; k += 2)
				{
					temp2 += " " + temp[k].Trim();
				}
				val.ScanAction = temp2;
			}
			else
			{
				pos += 6;
				pos2 = line.IndexOf(' ', pos);
				temp2 = line.Substring(pos, pos2 - pos);
				if (!float.TryParse(temp2, NumberStyles.Float, CultureInfo.InvariantCulture, out tempFloat))
				{
					return Issues.AddIssue("Score", temp2, line);
				}
				val.Score = tempFloat;

				pos = line.IndexOf("required=", StringComparison.Ordinal) + 9;
				pos2 = line.IndexOf(' ', pos);
				temp2 = line.Substring(pos, pos2 - pos);
				if (!float.TryParse(temp2, NumberStyles.Float, CultureInfo.InvariantCulture, out tempFloat))
				{
					return Issues.AddIssue("Required Score", temp2, line);
				}
				val.RequiredScore = tempFloat;

				pos = line.IndexOf("(scanned in ", StringComparison.Ordinal) + 12;
				pos2 = line.IndexOf('/', pos);
				temp2 = line.Substring(pos, pos2 - pos);
				if (!int.TryParse(temp2, out tempInt))
				{
					return Issues.AddIssue("Scanned Time", temp2, line);
				}
				// Whole seconds become ticks: 2 gives 20,000,000 ticks.
				val.ScannedTime = new TimeSpan(tempInt * 10000000L);
			}


			//get message ID
			pos = line.IndexOf("Message-Id: ", StringComparison.Ordinal) + 12;
			pos2 = line.IndexOf(')', pos);
			val.MessageID = line.Substring(pos, pos2 - pos);

			return true;
		}
		/// <summary>
		/// Builds a record at once for a line with no message id, replacing current. The text after
		/// the time is split at its first ':' into a leading part and a message. The leading part
		/// is read as key=value pieces (H, F, AUTH) when GetFields returns more than one element,
		/// and word by word otherwise.
		/// </summary>
		private bool ParseSingleLine(string line)
		{
			string[] fields;
			string[] fdata;
			int pos, pos2, i;


			fields = line.Split(new char[] { ' ' }, 3);
			//incase it's a continuation of the last one, #region below will not have the correct number so catch it now
			if (fields.Length != 3 || line.StartsWith(" may not follow", StringComparison.Ordinal))
			{
				return false;
			}

			current = new EximBasic4Schema();
			current.FillEmpty();

			//object was on the same line as the date.....

			if (fields[0].IndexOf('-') == -1 || fields[1].IndexOf(':') == -1)
			{
				return false;
			}

			DateTime tempDT;
			string temp2 = fields[0] + " " + fields[1];
			if (!TryDateTime(temp2, "yyyy-MM-dd HH:mm:ss", out tempDT))
			{
				return Issues.AddIssue("DateTime", temp2, line);
			}
			current.DateTime = tempDT;

			string obj;
			pos = fields[2].IndexOf(':');
			// A colon as the last character means the message goes on in the next line.
			// multiLineError makes Parse append that line and return this record then.
			if (pos == fields[2].Length - 1) //last letter
			{
				current.LastErrorMessage = fields[2];
				current.LastErrorSentTo = "";
				multiLineError = true;
				return false;
			}
			if (pos == -1)
			{
				obj = fields[2];
			}
			else
			{
				obj = fields[2].Substring(0, pos);
				current.LastErrorMessage = fields[2].Substring(pos + 2);
				current.LastErrorSentTo = "";
			}

			fdata = GetFields(obj);
			//exim 3 style host up errors etc for Exim 4
			if (fdata.Length == 1)
			{
				fdata = fdata[0].Split(' ');
				bool[] pFields = new bool[fdata.Length];
				for (i = 0; i < pFields.Length; i++)
				{
					pFields[i] = true;
				}
				for (i = 0; i < fdata.Length; i++)
				{
					if (fdata[i] == "for")
					{
						pFields[i] = false;
						continue;
					}
					//IP ADDEDSS BIT
					if (fdata[i] == "IP" && i <= fdata.Length - 3 && fdata[i + 1] == "address")
					{
						IPAddress tempIP;
						if (IPAddress.TryParse(fdata[i + 2], out tempIP))
						{
							current.SenderHostIP = tempIP;
						}
						else
						{
							current.SenderHostName = fdata[i + 2];
						}
						pFields[i] = false;
						pFields[i + 1] = false;
						pFields[i + 2] = false;
						// Skips the two words just used so they are not scanned again.
						i += 2;
						continue;

					}
					//Authenticator failed for ...
					if (fdata[i] == "authenticator" && i <= fdata.Length - 5)
					{
						pFields[i + 2] = false;
						current.SenderHostName = fdata[i + 3];
						pFields[i + 3] = false;
						IPAddress tempIP;
						if (!IPAddress.TryParse(fdata[i + 4].Trim('[', ']'), out tempIP))
						{
							Issues.AddInfo(fdata[i + 4] + " was not a valid IP format, defaulting to 0.0.0.0", line);
							tempIP = IPAddress.Any;
						}
						current.SenderHostIP = tempIP;
						pFields[i + 4] = false;
						continue;
					}
				}
				string temp3 = "";
				for (i = 0; i < fdata.Length; i++)
				{
					if (pFields[i])
					{
						temp3 = temp3 + fdata[i] + " ";
					}
				}
				// Kept words are joined by spaces with the trailing one cut, and put in front of
				// any message taken from after the colon.
				if (pos == -1)
				{
					current.LastErrorMessage = temp3.Substring(0, temp3.Length - 1);
				}
				else
				{
					current.LastErrorMessage = temp3.Substring(0, temp3.Length - 1) + ": " + current.LastErrorMessage;
				}
				current.LastErrorSentTo = "";
			}
			else
			{
				for (i = 0; i < fdata.Length; i++)
				{
				
					string[] temp = fdata[i].Split(new char[] { '=' }, 2);
					if (temp.Length != 2)
					{
						Issues.AddInfo("Incorrect format for a key value line <" + fdata[i] + ">", line);
						return false;
					}
					string key = temp[0];
					string val = temp[1];

					switch (key)
					{
						#region if it's KEY H
						case "H":
							pos = val.IndexOf('[');
							pos2 = val.IndexOf(']');

							if (pos != -1 && pos2 != -1 && pos < pos2)
							{
								pos++;
								pos2--;
								string s = val.Substring(pos, pos2 - pos + 1);
								IPAddress tempIP;
								if (IPAddress.TryParse(s, out tempIP))
								{
									current.SenderHostIP = tempIP;
									current.SenderHostName = val.Replace("[" + current.SenderHostIP.ToString() + "]", "").Trim();
								}
								else
								{
									Issues.AddInfo(s + " was not a valid IP format, defaulting to 0.0.0.0", line);
									current.SenderHostIP = IPAddress.Any;
									current.SenderHostName = val;
								}
							}
							else
							{
								current.SenderHostName = val;
							}
							break;
						#endregion
						#region if it's KEY F
						case "F":
							current.Sender = val;
							break;
						#endregion
						#region if it's KEY AUTH
						case "AUTH":
							current.AuthName = val;
							break;
						#endregion
						#region default
						default:
							Issues.AddInfo("Unknown field key <" + key + ">", line);
							break;
						#endregion
					}

				}
			}
			return true;
		}

	}
}
