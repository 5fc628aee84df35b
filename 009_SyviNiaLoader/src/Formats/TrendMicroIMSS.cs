/*
 * Rebuilds one record per mail delivery from a tab-separated mail-scanner log, where each mail's
 * details are spread over many lines that share a key in the second column. Parse folds every line
 * into a MailState kept in a dictionary under that key. It returns true only when a line completes
 * both the MDA and the MTA step; at that point SetCurrent copies the state into the shared schema
 * object. A mail with several recipients yields one record per recipient, and MultiHits signals
 * that its state is still pending. After the last line, More stays true while states remain, and
 * FoundHit flushes them one at a time, including mails that never finished. Open must run first,
 * since it creates both the schema object and the table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	[Serializable, FormatInfo("Trend Micro", "IMSS Log", ""), FormatSchema(typeof(TrendMicroIMSSSchema))]
	public class TrendMicroIMSS : TextFormat
	{
		/// <summary>
		/// The single schema instance exposed through Current. SetCurrent overwrites it for every
		/// record, so a record must be read before the next hit.
		/// </summary>
		protected TrendMicroIMSSSchema current;
		/// <summary>
		/// Pending mails keyed by the log's second column. An entry is removed once its last
		/// recipient has been emitted.
		/// </summary>
		private Dictionary<string, TrendMicroIMSS.MailState> table;
		/// <summary>
		/// Gathers the fields of one mail across its log lines. The lists grow with each matching
		/// line, and the two finish flags gate emission.
		/// </summary>
		private class MailState
		{
			public DateTime DateTime = DateTime.MinValue;
			public TimeSpan TimeOffset = TimeSpan.Zero;
			public string Action = "";
			public List<string> Messages = new List<string>();
			public string FilterOutcome = "";
			public string PolicyRule = "";
			public string Relay = "";
			public string Sender = "";
			public List<string> Filenames = new List<string>();
			public List<string> Recipients = new List<string>();
			public TimeSpan FilterDuration = TimeSpan.Zero;
			public TimeSpan MdaDuration = TimeSpan.Zero;
			public TimeSpan MsgScanDuration = TimeSpan.Zero;
			public TimeSpan MtaDuration = TimeSpan.Zero;
			public TimeSpan PolicyMatchDuration = TimeSpan.Zero;
			public TimeSpan ScanDuration = TimeSpan.Zero;
			public TimeSpan TotalScanDuration = TimeSpan.Zero;
			/// <summary>
			/// Stays IPAddress.Any when no Received line supplied a relay address.
			/// </summary>
			public IPAddress RelayIPAddress = IPAddress.Any;
			public string MessageID = "";
			public string Subject = "";
			/// <summary>
			/// The sizes stay 0 until a Scan or MTA line parses one.
			/// </summary>
			public long MtaSize;
			public long ScanSize;
			/// <summary>
			/// MdaFinish is set by an MDA line, and MtaFinish by an MTA line only when its size
			/// parses. The mail is emitted once both are true.
			/// </summary>
			public bool MdaFinish;
			public bool MtaFinish;
		}
		public override object Current
		{
			get
			{
				return this.current;
			}
		}
		public TrendMicroIMSS()
		{
		}
		/// <summary>
		/// Starts each read with a fresh schema object and an empty table, so no partial mail
		/// carries over from an earlier file.
		/// </summary>
		public override bool Open()
		{
			this.current = new TrendMicroIMSSSchema();
			this.table = new Dictionary<string, TrendMicroIMSS.MailState>();
			return base.Open();
		}
		public override void Close()
		{
			base.Close();
			this.current = null;
			this.table = null;
		}
		/// <summary>
		/// Accepts the file when the third space-separated token of its first line starts with GMT,
		/// meaning a date, then a time, then the GMT offset. Any exception while reading or
		/// splitting is kept as an Issue and counts as not detected.
		/// </summary>
		public override bool Detect()
		{
			bool result;
			try
			{
				using (StreamReader streamReader = new StreamReader(base.GetStream()))
				{
					result = LoaderSupport.ExtractStrings(streamReader.ReadLine(), " ")[2].StartsWith("GMT", StringComparison.Ordinal);
				}
			}
			catch (Exception ex)
			{
				base.Issues.Add(new Issue(ex));
				result = false;
			}
			return result;
		}
		protected override bool Parse(string line)
		{
			// Column 0 holds the timestamp, column 1 the mail key and column 2 the message text.
			string[] array = LoaderSupport.ExtractStrings(line, "\t");
			bool result;
			// Skips lines without a usable mail key: an empty key, one starting with '[', Engine
			// or Tm, or one containing no '-'.
			if (array[1] == "" || array[1].StartsWith("[", StringComparison.Ordinal) || !array[1].Contains("-") || array[1].StartsWith("Engine", StringComparison.Ordinal) || array[1].StartsWith("Tm", StringComparison.Ordinal))
			{
				result = false;
			}
			else
			{
				string text = array[1];
				// The first line seen for a key creates its state; later lines update the same
				// object.
				if (!this.table.ContainsKey(text))
				{
					TrendMicroIMSS.MailState mailState = new TrendMicroIMSS.MailState();
					this.table.Add(text, mailState);
				}
				// The time text ends one character before GMT, which drops the separating space.
				// The text after the three letters of GMT is the offset.
				int num = array[0].IndexOf("GMT", StringComparison.Ordinal);
				DateTime dateTime;
				if (!DateTime.TryParse(array[0].Substring(0, num - 1), out dateTime))
				{
					result = base.Issues.AddIssue("DateTime", array[0].Substring(0, num - 1), line);
				}
				else
				{
					// Every line of the mail overwrites the time, so the record carries the time
					// of its latest line.
					this.table[text].DateTime = dateTime;
					// Colons are removed from the offset before conversion, so +05:30 is passed as
					// +0530.
					this.table[text].TimeOffset = LoaderSupport.GetTimeZone(array[0].Substring(num + 3).Replace(":", ""));
					// The message is split on spaces, and its first word selects the case below.
					// The word positions each case reads are fixed for that kind of line.
					string[] array2 = LoaderSupport.ExtractStrings(array[2], " ");
					// A Filter word with parameters attached, such as Filter(x), is cut at '(' so
					// that it reaches the Filter case.
					if (array2[0].StartsWith("Filter", StringComparison.Ordinal))
					{
						num = array2[0].IndexOf('(');
						if (num > -1)
						{
							array2[0] = array2[0].Substring(0, num);
						}
					}
					string text2 = array2[0];
					switch (text2)
					{
                        case "Final":
                            {
                                // The fourth word, less any trailing dots, becomes the mail's
                                // action.
                                this.table[text].Action = array2[3].TrimEnd(new char[]
                                {'.'});
                                result = false;
                                break;
                            }
                        case "Scan":
                            {
                                // Lines containing status: carry no timing fields and are ignored.
                                if (array[2].Contains("status:"))
                                {
                                    result = false;
                                    break;
                                }
                                // Words 4, 8 and 11 are millisecond values inside angle brackets.
                                // Word 14 is the scan size followed by a closing parenthesis.
                                this.table[text].ScanDuration = LoaderSupport.ConvertMilliToTimeSpan(array2[4].Trim(new char[]
                                {'<', '>'}));
                                this.table[text].MsgScanDuration = LoaderSupport.ConvertMilliToTimeSpan(array2[8].Trim(new char[]
                                {'<', '>'}));
                                this.table[text].TotalScanDuration = LoaderSupport.ConvertMilliToTimeSpan(array2[11].Trim(new char[]
                                {'<', '>'}));
                                long scanSize;
                                if (!long.TryParse(array2[14].TrimEnd(new char[]
                                {')'}), out scanSize))
                                {
                                    result = base.Issues.AddIssue("ScanSize", array2[14].TrimEnd(new char[]
                                    {')'}), line);
                                }
                                else
                                {
                                    this.table[text].ScanSize = scanSize;
                                    result = false;
                                }
                                break;
                            }
                        case "interScanSendMailSMTPEx()":
                            {
                                // Lines from this call add nothing to the mail.
                                result = false;
                                break;
                            }
                        case "Received":
                            {
                                // Word 2 is the relay name and word 3 its address wrapped as
                                // ([...]). Parentheses are trimmed before brackets, so both layers
                                // come off.
                                this.table[text].Relay = array2[2];
                                IPAddress relayIPAddress;
                                if (!IPAddress.TryParse(array2[3].Trim(new char[]
                                {'(', ')'}).Trim(new char[]
                                {'[', ']'}), out relayIPAddress))
                                {
                                    result = base.Issues.AddIssue("RelayIPAddress", array2[3].Trim(new char[]
                                    {'(', ')'}).Trim(new char[]
                                    {'[', ']'}), line);
                                }
                                else
                                {
                                    this.table[text].RelayIPAddress = relayIPAddress;
                                    result = false;
                                }
                                break;
                            }
                        case "Message":
                            {
                                // A from: line sets the sender and each to: line adds one
                                // recipient. Any other Message line is searched for a subject.
                                if (array2[1] == "from:")
                                {
                                    this.table[text].Sender = array2[2].Trim(new char[]
                                    {'<', '>'});
                                }
                                else
                                {
                                    if (array2[1] == "to:")
                                    {
                                        this.table[text].Recipients.Add(array2[2].Trim(new char[]
                                        {'<', '>'}));
                                    }
                                    else
                                    {
                                        // Nine is the length of Subject=<. If the line ends in
                                        // ']', a bracketed part follows the subject, so the
                                        // subject stops at the last '>,'. Otherwise it runs to the
                                        // end of the line, less any closing '>'.
                                        int num2 = line.IndexOf("Subject=<", StringComparison.Ordinal);
                                        if (num2 > -1)
                                        {
                                            if (line.EndsWith("]", StringComparison.Ordinal))
                                            {
                                                this.table[text].Subject = line.Substring(num2 + 9, line.LastIndexOf(">,", StringComparison.Ordinal) - num2 - 9).Trim();
                                            }
                                            else
                                            {
                                                this.table[text].Subject = line.Substring(num2 + 9).TrimEnd(new char[]
                                                {'>'});
                                            }
                                        }
                                    }
                                }
                                result = false;
                                break;
                            }
                        case "Policy":
                            {
                                // Word 3 looks like <n>; the digits between the brackets are read
                                // as milliseconds.
                                this.table[text].PolicyMatchDuration = LoaderSupport.ConvertMilliToTimeSpan(array2[3].Substring(1, array2[3].IndexOf('>') - 1));
                                result = false;
                                break;
                            }
                        case "Matched":
                            {
                                // A trailing [...] part is cut at its last '[', and the rule name
                                // is the trimmed text after the first ':'.
                                if (array[2].EndsWith("]", StringComparison.Ordinal))
                                {
                                    array[2] = array[2].Substring(0, array[2].LastIndexOf('['));
                                }
                                this.table[text].PolicyRule = array[2].Substring(array[2].IndexOf(':') + 1).Trim();
                                result = false;
                                break;
                            }
                        case "Get":
                            {
                                // The same trailing [...] cut applies here. The file name is the
                                // text after the first '=', and each Get line adds one name.
                                if (array[2].EndsWith("]", StringComparison.Ordinal))
                                {
                                    array[2] = array[2].Substring(0, array[2].LastIndexOf('['));
                                }
                                this.table[text].Filenames.Add(array[2].Substring(array[2].IndexOf('=') + 1).Trim());
                                result = false;
                                break;
                            }
                        case "Filter":
                            {
                                // The outcome is the text between the first ':' and the last ', '.
                                // Word 8 holds the duration in angle brackets.
                                this.table[text].FilterOutcome = array[2].Substring(array[2].IndexOf(':') + 1, array[2].LastIndexOf(", ", StringComparison.Ordinal) - array[2].IndexOf(':') - 1).Trim();
                                this.table[text].FilterDuration = LoaderSupport.ConvertMilliToTimeSpan(array2[8].Substring(1, array2[8].IndexOf('>') - 1));
                                result = false;
                                break;
                            }
                        case "Message-ID:":
                            {
                                // Both capitalisations of this header are accepted; word 1 is the
                                // ID.
                                this.table[text].MessageID = array2[1];
                                result = false;
                                break;
                            }
                        case "Message-Id:":
                            {
                                this.table[text].MessageID = array2[1];
                                result = false;
                                break;
                            }
                        case "MDA":
                            {
                                // The third ', '-separated part holds the duration. Splitting it
                                // on '<' and '>' leaves the number at index 1.
                                string[] array3 = LoaderSupport.ExtractStrings(array[2], ", ")[2].Split(new char[]{'<', '>'});
                                this.table[text].MdaDuration = LoaderSupport.ConvertMilliToTimeSpan(array3[1]);
                                this.table[text].MdaFinish = true;
                                // Whichever of the MDA and MTA lines arrives second emits the
                                // record; the first one only records its half.
                                result = (this.table[text].MdaFinish && this.table[text].MtaFinish && this.SetCurrent(text));
                                break;
                            }
                        case "MTA":
                            {
                                // Word 3 holds the duration as <n> and word 6 the size with a
                                // trailing ')'. MtaFinish is set only after the size parses.
                                this.table[text].MtaDuration = LoaderSupport.ConvertMilliToTimeSpan(array2[3].Substring(1, array2[3].IndexOf('>') - 1));
                                long mtaSize;
                                if (!long.TryParse(array2[6].TrimEnd(new char[]
                                {')'}), out mtaSize))
                                {
                                    result = base.Issues.AddIssue("ScanSize", array2[6].TrimEnd(new char[]
                                    {')'}), line);
                                }
                                else
                                {
                                    this.table[text].MtaSize = mtaSize;
                                    this.table[text].MtaFinish = true;
                                    result = (this.table[text].MdaFinish && this.table[text].MtaFinish && this.SetCurrent(text));
                                }
                                break;
                            }
                        default:
                            {
                                // Any other line has its trailing [...] part cut and is kept as
                                // message text.
                                if (array[2].EndsWith("]", StringComparison.Ordinal))
                                {
                                    array[2] = array[2].Substring(0, array[2].LastIndexOf('['));
                                }
                                this.table[text].Messages.Add(array[2]);
                                result = false;
                                break;
                            }
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Copies a mail's state into the shared schema and always returns true. Recipients are
		/// consumed one per call. With three recipients, the first call emits the first one and
		/// leaves two, so MultiHits is true and the state stays in the table. The third call leaves
		/// none, so MultiHits turns false and the key is removed. Every other field repeats
		/// unchanged in each of those records.
		/// </summary>
		private bool SetCurrent(string key)
		{
			this.current.DateTime = this.table[key].DateTime;
			this.current.TimeOffset = this.table[key].TimeOffset;
			this.current.Action = this.table[key].Action;
			this.current.Message = this.table[key].Messages.ToArray();
			this.current.FilterOutcome = this.table[key].FilterOutcome;
			this.current.PolicyRule = this.table[key].PolicyRule;
			this.current.Relay = this.table[key].Relay;
			this.current.Sender = this.table[key].Sender;
			this.current.Filename = this.table[key].Filenames.ToArray();
			if (this.table[key].Recipients.Count > 0)
			{
				this.current.Recipient = this.table[key].Recipients[0];
				List<string> recipients = this.table[key].Recipients;
				int index = 0;
				recipients.RemoveAt(index);
				if (this.table[key].Recipients.Count > 0)
				{
					base.MultiHits = true;
				}
				else
				{
					base.MultiHits = false;
				}
			}
			else
			{
				// A mail with no to: lines is emitted once, with an empty recipient.
				this.current.Recipient = "";
				base.MultiHits = false;
			}
			this.current.FilterDuration = this.table[key].FilterDuration;
			this.current.MdaDuration = this.table[key].MdaDuration;
			this.current.MsgScanDuration = this.table[key].MsgScanDuration;
			this.current.MtaDuration = this.table[key].MtaDuration;
			this.current.PolicyMatchDuration = this.table[key].PolicyMatchDuration;
			this.current.ScanDuration = this.table[key].ScanDuration;
			this.current.TotalScanDuration = this.table[key].TotalScanDuration;
			this.current.MtaSize = this.table[key].MtaSize;
			this.current.ScanSize = this.table[key].ScanSize;
			this.current.RelayIPAddress = this.table[key].RelayIPAddress;
			this.current.MessageID = this.table[key].MessageID;
			this.current.Subject = this.table[key].Subject;
			if (!base.MultiHits)
			{
				this.table.Remove(key);
			}
			return true;
		}
		/// <summary>
		/// Stays true after the input ends while mails remain in the table, so they can still be
		/// flushed.
		/// </summary>
		public override bool More()
		{
			return base.More() || this.table.Count > 0;
		}
		/// <summary>
		/// While logLine is set, the base handling applies. Otherwise each call flushes one
		/// remaining mail, finished or not, with whatever fields it gathered.
		/// </summary>
		public override bool FoundHit()
		{
			bool result;
			if (this.logLine != null)
			{
				result = base.FoundHit();
			}
			else
			{
				if (this.table.Count > 0)
				{
					string text = this.DictionaryKey();
					result = (text != null && this.SetCurrent(text));
				}
				else
				{
					result = false;
				}
			}
			return result;
		}
		/// <summary>
		/// Returns the first key in the table's enumeration order, or null when the table is empty.
		/// Which pending mail flushes first follows that order.
		/// </summary>
		private string DictionaryKey()
		{
			foreach (string current in this.table.Keys)
			{
				return current;
			}
			return null;
		}
	}
}
