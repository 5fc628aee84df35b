using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Security;
using System.Collections.Generic;

using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	#region IronPortC350MailFormat

	//<Remarks>Format detects cache miss during processing showing only incoming data without proof of outgoing processing.</Remarks>
	//<Remarks>Format detects internal ICID reassignment, this event does not occur on the IronPort but for this format it requires managing internally.</Remarks>
	//<Remarks>Format collects data and commits when ICID to RID connection breaks off with all attached data from ICID, MID and RID chains.</Remarks>
	[Serializable]
	[FormatInfo("IronPort", "C-Series Mail", "")]
	[FormatSchema(typeof(IronPortC350MailSchema))]
	public class IronPortC350MailFormat : TextFormat
	{
		/// <summary>
		/// Holds one report record; it is reused and refilled by each IronPortCommitEntry.Commit
		/// call, so Current only holds the most recent recipient.
		/// </summary>
		private IronPortC350MailSchema current;

		// Caches
		private List<IronPortCommitEntry> commitCache;
		/// <summary>
		/// Open connections keyed by ICID. An entry is removed on REJECT, on a receiving failure,
		/// or when its last message finishes.
		/// </summary>
		private Dictionary<string, IronPortIcidCache> icidCache;
		/// <summary>
		/// Every open message keyed by MID, whatever connection it belongs to. Lines that carry
		/// only a MID are looked up here, and Commit removes the MID, so later lines for a
		/// committed message are ignored.
		/// </summary>
		private Dictionary<string, IronPortMidCache> midCache;

		/// <summary>
		/// Create a new instance.
		/// </summary>
		public IronPortC350MailFormat()
			: base()
		{
			// Nothing
		}

		/// <summary>
		/// Get current object.
		/// </summary>
		public override object Current
		{
			get { return current; }
		}

		/// <summary>
		/// Open the log.
		/// </summary>
		public override bool Open()
		{
			// Create new instance
			current = new IronPortC350MailSchema();

			// Create cache
			commitCache = new List<IronPortCommitEntry>();
			// The caches are rebuilt on every Open, so nothing carries over between files.
			icidCache = new Dictionary<string, IronPortIcidCache>();
			midCache = new Dictionary<string, IronPortMidCache>();

			// The caches must exist before base.Open, because More and FoundHit read commitCache.
			return base.Open();
		}

		/// <summary>
		/// Close the log.
		/// </summary>
		public override void Close()
		{
			// The caches are dropped after base.Close. Calling More or FoundHit after Close would
			// dereference null.
			base.Close();

			current = null;

			commitCache = null;
			icidCache = null;
			midCache = null;
		}

		/// <summary>
		/// Check if log is supported.
		/// Attempts to detect other log formats to narrow scope of detection.
		/// </summary>
		/// <returns>Yes or no</returns>
		public override bool Detect()
		{
			try
			{
				// The stream is disposed when this block ends.
				using (StreamReader reader = new StreamReader(GetStream()))
				{
					string line;

					// 120 line window
					int check = 120;

					// The counter is decremented before it is tested, so at most 119 lines are
					// read.
					while ((line = reader.ReadLine()) != null && (check = check - 1) > 0)
					{
						// ICID check
						if (line.Contains(" ICID "))
							return true;

						// Interference check
						if (line.Contains(" From:") && line.Contains(" To:"))
							return false;
					}

					// If no ICID line is found within the window, this reader declines the file.
					return false;
				}
			}
			catch (Exception error)
			{
				// A read failure is recorded as an issue and the file is treated as unsupported.
				Issues.Add(new Issue(error));
				return false;
			}
		}

		/// <summary>
		/// Retrieve for ICID cache.
		/// </summary>
		/// <param name="icid">ICID key</param>
		/// <returns>ICID cache otherwise null</returns>
		private IronPortIcidCache Get(string icid)
		{
			// Retrieve cache
			return (!icidCache.ContainsKey(icid) ? null : icidCache[icid]);
		}

		/// <summary>
		/// Retrieve for MID cache.
		/// </summary>
		/// <param name="icid">ICID key</param>
		/// <param name="mid">MID key</param>
		/// <returns>MID cache otherwise null</returns>
		private IronPortMidCache Get(string icid, string mid)
		{
			// Retrieve ICID
			IronPortIcidCache icidCache = (icid != null ? Get(icid) : null);

			// Check for invalid ICID
			if (icid != null && icidCache == null)
			{
				// No MID Cache chain
				return null;
			}

			// Check for pre existing MID, no ICID 
			if (this.midCache.ContainsKey(mid) == false || (icid != null && icidCache.MidCache.ContainsKey(mid) == false))
			{
				// No MID Cache chain
				return null;
			}

			// Retrieve cache
			return midCache[mid];
		}

		/// <summary>
		/// Retrieve RID cache.
		/// </summary>
		/// <param name="icid">ICID key</param>
		/// <param name="mid">MID key</param>
		/// <param name="rid">RID key</param>
		/// <returns>RID cache otherwise null</returns>
		private IronPortRidCache Get(string icid, string mid, string rid)
		{
			// Retrieve MID
			IronPortMidCache midCache = Get(icid, mid);

			// Check for MID chain
			if (midCache == null)
			{
				// No RID cache
				return null;
			}

			// Check for pre existing RID
			if (midCache.RecipientCache.ContainsKey(rid) == false)
			{
				// No RID Cache chain
				return null;
			}

			// Retrieve cache
			return midCache.RecipientCache[rid];
		}

		/// <summary>
		/// Force ICID cache.
		/// </summary>
		/// <param name="icid">ICID Key</param>
		/// <returns>ICID cache</returns>
		private IronPortIcidCache Force(string icid)
		{
			// Retrieve cache
			IronPortIcidCache cache = (icidCache.ContainsKey(icid) ? icidCache[icid] : null);

			// Check for pre existing ICID
			if (cache == null)
			{
				// Add to cache
				icidCache.Add(icid, cache = new IronPortIcidCache(icid));
			}

			// Repeated calls with the same ICID return the same instance.
			return cache;
		}

		/// <summary>
		/// Force MID cache.
		/// </summary>
		/// <param name="icid">ICID key</param>
		/// <param name="mid">MID key</param>
		/// <returns>MID cache</returns>
		private IronPortMidCache Force(string icid, string mid)
		{
			// The ICID entry is created if it is missing, so a MID never hangs without a parent
			// connection.
			IronPortIcidCache icidCache = Force(icid);

			// Retrieve cache
			IronPortMidCache midCache = (this.midCache.ContainsKey(mid) ? this.midCache[mid] : null);

			// Check for pre existing MID
			if (midCache == null)
			{
				// Add to cache
				this.midCache.Add(mid, midCache = new IronPortMidCache(mid));
			}

			// Check for ICID assignment
			if (icidCache.MidCache.ContainsKey(mid) == false)
			{
				// The MID is linked under the ICID only once. A MID can therefore sit under more
				// than one ICID while its own Icid points at the latest one.
				icidCache.MidCache.Add(mid, midCache);
			}

			// The last caller wins. This is how a MID moves to a new ICID when the connection
			// number is reassigned, and "Message finished" uses this value to find the owning
			// connection.
			midCache.Icid = icid;

			// The returned MID is in both the global cache and the ICID's cache.
			return midCache;
		}

		/// <summary>
		/// Force RID cache.
		/// </summary>
		/// <param name="icid">ICID key</param>
		/// <param name="mid">MID key</param>
		/// <param name="rid">RID key</param>
		/// <returns>RID cache</returns>
		private IronPortRidCache Force(string icid, string mid, string rid)
		{
			// The whole chain is forced, so a recipient line creates any ICID or MID that was
			// never seen.
			IronPortMidCache midCache = Force(icid, mid);

			// Retrieve cache
			IronPortRidCache cache = (midCache.RecipientCache.ContainsKey(rid) ? midCache.RecipientCache[rid] : null);

			// Check for pre existing RID
			if (cache == null)
			{
				// Add to cache
				midCache.RecipientCache.Add(rid, cache = new IronPortRidCache(rid));
			}

			// A RID that appears twice reuses the first entry, so the recipient is overwritten,
			// not duplicated.
			return cache;
		}

		//Sun Jan  6 21:00:00 2008 Info: New SMTP ICID 114033 interface Management (10.100.100.1) address 10.100.100.100 reverse dns host <host> verified no
		//Sun Jan  6 21:07:30 2008 Info: Start MID 50040 ICID 114033
		//Sun Jan  6 21:07:30 2008 Info: MID 50040 ICID 114033 From: <sender>
		//Sun Jan  6 21:07:30 2008 Info: MID 50040 ICID 114033 RID 0 To: <recipient>
		//Sun Jan  6 21:07:30 2008 Info: MID 50040 Subject 'subject'
		//Sun Jan  6 21:07:30 2008 Info: MID 50040 ready 810 bytes from <sender>
		//Sun Jan  6 21:07:30 2008 Info: MID 50040 attachment 'test1.gif'
		//Sun Jan  6 21:07:30 2008 Info: MID 50040 attachment 'test2.gif'
		//Sun Jan  6 21:07:30 2008 Info: MID 50040 matched all recipients for per-recipient policy DEFAULT in the inbound table
		//Sun Jan  6 21:07:30 2008 Info: MID 50040 matched per-recipient policy PERMIT_1 for inbound mail
		//Sun Jan  6 21:07:30 2008 Info: MID 50040 matched per-recipient policy PERMIT_1 for inbound mail
		//Sun Jan  6 21:07:30 2008 Info: MID 50040 interface Data 1 (10.10.10.1/1975) address 10.10.10.10 reverse dns host unknown
		//Sun Jan  6 21:07:31 2008 Info: MID 50040 using engine: CASE spam negative
		//Sun Jan  6 21:07:31 2008 Info: MID 50040 antivirus negative
		//Sun Jan  6 21:07:31 2008 Info: MID 50040 antispam negative
		//Sun Jan  6 21:07:31 2008 Info: MID 50040 interface Data 2 (10.10.10.2/3001) address 10.10.10.20 reverse dns host unknown
		//Sun Jan  6 21:07:33 2008 Info: MID 50040 attachment '025.gif'
		//Sun Jan  6 21:07:33 2008 Info: MID 50040 attachment '046.gif'
		//Sun Jan  6 21:07:35 2008 Info: MID 50040 ICID 114033 Message-ID '<message-id>'
		//Sun Jan  6 21:07:35 2008 Info: Message finished MID 50040 done
		//Sun Jan  6 21:07:35 2008 Info: ICID 114033 close

		/// <summary>
		/// More entries?
		/// </summary>
		/// <returns>Yes or no</returns>
		public override bool More()
		{
			// Attempt to commit delayed entries
			return commitCache.Count > 0 || base.More();
		}

		/// <summary>
		/// Found a log entry.
		/// </summary>
		/// <returns>Yes or no</returns>
		/// <remarks>
		/// All cache commits happen here due to use of a Commit cache.
		/// </remarks>
		public override bool FoundHit()
		{
			// Attempts to commit cache if available
			if (commitCache.Count > 0)
			{
				// Check commit request
				if (commitCache[0].CanCommit)
				{
					// Attempt to commit
					return commitCache[0].Commit(this.current);
				}
				else
				{
					// Pop entry
					commitCache.RemoveAt(0);
					// An entry whose recipients are all used up is dropped, and no record is
					// produced for this call. More keeps returning true while entries remain, so
					// the caller moves on to the next one.
					return false;
				}
			}
			else
			{
				// Standard commit unavailable
				return base.FoundHit();
			}
		}

		/// <summary>
		/// Parse a line of the log.
		/// </summary>
		/// <param name="line">Line to parse</param>
		/// <returns>Yes or no if to add to events</returns>
		protected override bool Parse(string line)
		{
			// Defaults
			if (line == "")
				return false;

			// Special Cases
			if (line.Contains("domain has no AAAA"))
				return false;
			// DNS noise lines are skipped before the date parse, so they never produce date
			// issues.
			if (line.Contains("NXDomain"))
				return false;

			// Trim leading start if it exists
			if (line.Contains("mail_logs:"))
				line = line.Replace("mail_logs: ", "");

			// Retrieve date/time
			string[] dateTime = line.Split(new string[] { ": " }, 2, System.StringSplitOptions.None);
			// The split is limited to two parts, so ": " inside the message text stays in
			// dateTime[1]. Index 0 is the timestamp followed by the severity word.
			string classType = dateTime[0];
			// The word after the last space before ": " is the class, for example "Info".
			string classCode = classType.Substring(classType.LastIndexOf(' ') + 1);
			// The timestamp is everything before that word. A line without ": " has no space-free
			// tail and can throw here.
			string classDate = classType.Substring(0, classType.LastIndexOf(' '));

			// Check if not in date input format
			if (classDate.Contains("."))
			{
				// In this layout the last timestamp token is dropped and a weekday and the current
				// year are added, so TryCAscTime receives the same shape as the dated form. Logs
				// from a previous year are therefore stamped with this year.
				classDate = classDate.Substring(0, classDate.LastIndexOf(' '));
				// The weekday is filler so that the asctime layout can be matched.
				classDate = String.Concat("Wed ", classDate, " ", DateTime.Now.Year);
			}

			// Check for pre epoch
			if (LoaderSupport.TryCAscTime(classDate, out DateTime dateTimeOut) == false)
			{
				// A line whose date cannot be read is reported and produces no event.
				return Issues.AddIssue("Date/Time", classDate, line);
			}

			// Retrieve Log entry
			string[] entry = LoaderSupport.ExtractQuotes(dateTime[1], " ", true);

			// Parse entry
			if (classCode == "Info")
			{
				// The entry index positions below follow the sample lines above. Lines shorter
				// than expected throw an index exception.
				if (entry[0] == "New")
				{
					if (entry[1] == "SMTP" && entry[2] == "ICID")
					{
						// Fetch ICID from log
						string icid = entry[3];

						// Force ICID cache
						IronPortIcidCache current = Force(icid);
						// The connection start time comes from the New SMTP line. A later Start
						// MID only fills it if it is still unset.
						current.StartTime = dateTimeOut;
						// An interface name that contains a space arrives split across two fields.
						// Those fields are joined, everything after them is shifted left by one,
						// and the final field is emptied, so that entry[6] is again the "(ip)"
						// field.
						if (entry[6].StartsWith("(", StringComparison.Ordinal) == false)
						{
							// fix up interface names split by a space before the ip (x.x.x.x)
							entry[5] = new StringBuilder(entry[5]).Append(" ").Append(entry[6]).ToString();
							for (int loop = 6; loop < entry.Length - 1; loop++)
							{
								entry[loop] = entry[loop + 1];
							}
							entry[entry.Length - 1] = "";
						}
						// The name is read after the fix-up, so it holds the joined name.
						current.InterfaceName = entry[5];
						// An extra Outside or Inside word is removed, so the parenthesised IP
						// lands at index 6.
						if (entry[6].Contains("Outside") || entry[6].Contains("Inside"))
						{
							entry = LoaderSupport.RemoveAField(entry, 6);
						}
						// The brackets are stripped, but the "/port" part is kept if present.
						string str = entry[6].Trim(new char[] { '(', ')' });
						if (str.Contains("X"))
						{
							// X is replaced with 0 so that masked addresses still parse. For
							// example, 10.X.X.1 becomes 10.0.0.1.
							str = str.Replace('X', '0');
						}
						if (System.Net.IPAddress.TryParse(str, out System.Net.IPAddress ip) == false)
						{
							// An unreadable interface address drops the line, but the ICID entry
							// forced above stays in the cache.
							return Issues.AddIssue("Interface IP", str, line);
						}
						current.InterfaceIP = ip;
						// The remote address field is fixed at index 8, after the address keyword.
						str = entry[8];
						if (str.Contains("X"))
						{
							str = str.Replace('X', '0');
						}
						if (System.Net.IPAddress.TryParse(str, out ip) == false)
						{
							return Issues.AddIssue("Remote IP", str, line);
						}
						current.RemoteIP = ip;
						// The field positions for the host and the verified flag assume the layout
						// of the sample New SMTP line.
						current.RemoteHost = entry[12];
						// Only a case-insensitive "yes" counts as verified. Anything else,
						// including "no", gives false.
						current.Verified = (string.Compare(entry[14], "yes", true) == 0);
					}
				}
				else if (entry[0] == "Start")
				{
					if (entry[1] == "MID")
					{
						// Fetch MID and ICID from log
						string mid = entry[2];
						// entry[3] is the ICID keyword; the number follows it at index 4.
						string icid = entry[4];

						// Force MID cache
						IronPortMidCache current = Force(icid, mid);
						// Assign start time
						current.StartTime = dateTimeOut;

						// Fetch ICID cache
						IronPortIcidCache icidCache = Get(icid);
						// Assign start time if not yet set
						if (icidCache.StartTime == DateTime.MinValue)
						{
							// DateTime.MinValue means no New SMTP line was seen for this ICID, for
							// example when the connection started before the log began.
							icidCache.StartTime = dateTimeOut;
						}
					}
				}
				else if (entry[0] == "ICID")
				{
					// Fetch ICID from log
					string icid = entry[1];

					// Fetch ICID cache
					IronPortIcidCache current = Get(icid);

					// Check for valid ICID otherwise its vanished for some reason (ignoring)
					if (current != null)
					{
						// ACCEPT, REJECT and RELAY share a field layout: the host access table at
						// index 4 and the SBRS at index 8.
						if (entry[2] == "ACCEPT")
						{
							current.Action = entry[2];
							current.HostAccessTable = entry[4];
							// Attempt to parse SBRS
							if (float.TryParse(entry[8], out float sbrs) == false)
							{
								// A missing or non-numeric score, such as "none", is stored as 0.
								sbrs = 0F;
							}
							// Only the score is kept; the connection stays open for its messages.
							current.Sbrs = sbrs;
						}
						else if (entry[2] == "REJECT")
						{
							current.Action = entry[2];
							current.HostAccessTable = entry[4];
							// Attempt to parse SBRS
							if (float.TryParse(entry[8], out float sbrs) == false)
							{
								sbrs = 0F;
							}
							// A rejected connection never gets a MID. A blank message with a
							// single recipient "0" is committed, so that the rejection still
							// produces one report record.
							current.Sbrs = sbrs;

							// Cache commit
							Commit(dateTimeOut, current, IronPortMidCache.MakeBlank(current, "Rejected", "Host rejected"));
							// Remove ICID from cache
							this.icidCache.Remove(current.Icid);
						}
						else if (entry[2] == "RELAY")
						{
							// Relay lines carry no score, so any earlier value is overwritten with
							// 0.
							current.Action = entry[2];
							current.HostAccessTable = entry[4];
							// No SBRS for relayed hosts
							current.Sbrs = 0F;
						}
						else if (entry[2] == "Receiving")
						{
							// A receiving failure also produces a blank message with RID "0". The
							// reason is the rest of the line from field 4.
							if (entry[3] == "Failed:")
							{
								// Cache commit
								Commit(dateTimeOut, current, IronPortMidCache.MakeBlank(current, "Failed", LoaderSupport.Concatenate(entry, 4)));
								// Remove ICID
								this.icidCache.Remove(current.Icid);
							}
						}
						else if (entry[2] == "close")
						{
							// Nothing
						}
					}
				}
				else if (entry[0] == "MID")
				{
					// fetch MID from log
					string mid = entry[1];
					// Lines of the form MID n ICID n are matched through both caches, so they are
					// ignored unless the MID belongs to that ICID.
					if (entry[2] == "ICID")
					{
						// Fetch ICID from log
						string icid = entry[3];

						// Fetch MID cache chain
						IronPortMidCache current = Get(icid, mid);
						// Check for valid MID otherwise its vanished for some reason (ignoring)
						if (current != null)
						{
							if (entry[4] == "From:")
							{
								// The angle brackets are trimmed from the address.
								current.Sender = entry[5].Trim(new char[] { '<', '>' });
							}
							else if (entry[4] == "RID")
							{
								// Recipient lines create the RID, so every message needs one of
								// these lines to produce any record.
								string rid = entry[5];

								// Fetch RID cache
								IronPortRidCache ridCache = Force(icid, mid, rid);
								// Status stays "Sent" unless a bounce line later changes it.
								if (entry[6] == "To:")
								{
									// The angle brackets are trimmed from the address.
									ridCache.Recipient = entry[7].Trim(new char[] { '<', '>' });
								}
							}
							else if (entry[4] == "Message-ID")
							{
								// Quotes and angle brackets are trimmed, so the stored ID has no
								// brackets.
								current.MessageID = entry[5].Trim(new char[] { '\'', '<', '>' });
							}
						}
					}
					else
					{
						// Fetch MID cache
						IronPortMidCache current = Get(null, mid);
						// Lines that carry only a MID are matched against the global cache
						// regardless of ICID, and are ignored once the message is committed.
						if (current != null)
						{
							if (entry[2] == "Subject")
							{
								// The subject may contain spaces, so the remaining fields are
								// joined before the quotes are trimmed.
								current.Subject = LoaderSupport.Concatenate(entry, 3).Trim(new char[] { '\'' });
							}
							else if (entry[2] == "Message-ID")
							{
								// Quotes and angle brackets are trimmed, so the stored ID has no
								// brackets.
								current.MessageID = entry[3].Trim(new char[] { '\'', '<', '>' });
							}
							else if (entry[2] == "using" && entry[3] == "engine:" && entry[4] == "CASE" && entry[5] == "spam")
							{
								// Only the CASE engine verdict is recorded, as the field after
								// "spam".
								current.SpamVerdict = entry[6];
							}
							else if (entry[2] == "antivirus")
							{
								// Only the first word after "antivirus" is kept, for example
								// "negative".
								current.VirusDetected = entry[3];
							}
							else if (entry[2] == "attachment")
							{
								// Each attachment is inserted at the front, so the list ends up in
								// reverse log order. The initial "" entry stays at the end until
								// RemoveBlanks at commit.
								current.Attachments = LoaderSupport.InsertAField(current.Attachments, 0, entry[3].Trim(new char[] { '\'' }));
							}
							else if (entry[2] == "matched")
							{
								// Only the "matched all recipients ... policy X in the inbound
								// table" form has "policy" at index 7. For the 13-field sample,
								// Length - 12 is 1, giving "DEFAULT". The shorter per-recipient
								// form is ignored.
								if (entry[7] == "policy")
									current.Policy = LoaderSupport.Concatenate(entry, 8, entry.Length - 12);
							}
							else if (entry[2] == "ready")
							{
								// A size that is not numeric drops the line and is reported as an
								// issue.
								if (long.TryParse(entry[3], out long size) == false)
									return Issues.AddIssue("Size", entry[3], line);

								// The parsed size goes through IronPortSupport.ValidateSize before
								// it is stored.
								size = IronPortSupport.ValidateSize(size);
								// The last "ready" line seen for the message determines the size.
								current.Size = size;
							}
						}
					}
				}
				else if (entry[0] == "Message")
				{
					// This only handles "Message finished MID n". The MID is at index 3 because
					// "finished" sits at index 1.
					if (entry[2] == "MID")
					{
						// Fetch MID from log
						string mid = entry[3];

						// Fetch MID cache
						IronPortMidCache current = Get(null, mid);
						// Check for valid MID otherwise its vanished for some reason (ignoring)
						if (current != null)
						{
							// Fetch ICID cache
							IronPortIcidCache icidCache = Get(current.Icid);

							// Check for message end
							if (entry[1] == "finished" && icidCache != null && current != null)
							{
								// Cache commit
								Commit(dateTimeOut, icidCache, current);

								// Remove MID from ICID cache
								icidCache.MidCache.Remove(current.Mid);
								// Check for last MID (no more messages)
								if (icidCache.MidCache.Keys.Count == 0)
								{
									// Remove ICID
									this.icidCache.Remove(icidCache.Icid);
								}
							}
						}
					}
				}
				else if (entry[0] == "Bounced:")
				{
					// Fetch MID from log
					string mid = entry[4];
					// The indexes follow the "Bounced: DCID n MID n RID n" layout. The error text
					// starts at index 9.
					string rid = entry[7];

					// Fetch MID cache and RID cache chain
					IronPortMidCache currentMid = Get(null, mid);
					// The recipient is found by MID alone, so the bounce is only recorded while
					// the message is still uncommitted.
					IronPortRidCache ridCache = Get(null, mid, rid);

					// Check for valid RID otherwise its vanished for some reason (ignoring)
					if (currentMid != null && ridCache != null)
					{
						// Assign bounce properties
						ridCache.Status = "Bounced";
						// If the message has already been committed, the bounce is silently
						// ignored.
						ridCache.Error = LoaderSupport.Concatenate(entry, 9);
					}
				}
				else if (entry[0] == "Double" && entry[1] == "bounce:")
				{
					// Fetch MID from log
					string mid = entry[3];
					// The indexes follow the "Double bounce: MID n To: x RID n with ..." layout.
					// The error text starts at index 9.
					string rid = entry[7];

					// Fetch MID cache and RID cache chain
					IronPortMidCache midCache = Get(null, mid);
					IronPortRidCache ridCache = Get(null, mid, rid);

					// Check for valid RID otherwise its vanished for some reason (ignoring)
					if (midCache != null && ridCache != null)
					{
						// Assign bounce properties
						ridCache.Status = "Double bounce";
						// The error is the text after "with".
						ridCache.Error = LoaderSupport.Concatenate(entry, 9);
					}
				}
			}

			// No commit
			return false;
		}

		/// <summary>
		/// Commit data in cache for processing after all data is collected.
		/// </summary>
		/// <param name="commitTime">Commit DateTime as a result of closing events</param>
		/// <param name="icid">ICID cache</param>
		/// <param name="mid">MID cache</param>
		private void Commit(DateTime commitTime, IronPortIcidCache icid, IronPortMidCache mid)
		{
			// Add commit entry
			this.commitCache.Add(new IronPortCommitEntry(commitTime, icid, mid));

			// Remove from MID cache
			this.midCache.Remove(mid.Mid);
		}

		/// <summary>
		/// Entry at the RID level.
		///		
		/// This contains how it was sent and delivered to the recipient!
		/// 
		/// This is required for reporting of failures.
		/// </summary>
		private class IronPortRidCache
		{
			/// <summary>
			/// Holds one recipient's result. Records are produced per RID, not per message.
			/// </summary>
			private string rid;
			private string recipient;
			private string error;
			private string status;

			/// <summary>
			/// Create a new instance.
			/// </summary>
			/// <param name="rid">Recipient ID</param>
			public IronPortRidCache(string rid)
			{
				// New recipients default to "Sent". Only a bounce line or MakeBlank changes the
				// status.
				this.rid = rid;

				// Delivered
				this.status = "Sent";
			}

			/// <summary>
			/// Access to RID.
			/// </summary>
			public string Rid
			{
				get { return rid; }
				set { rid = value; }
			}

			/// <summary>
			/// Access to Recipient.
			/// </summary>
			public string Recipient
			{
				get { return recipient; }
				set { recipient = value; }
			}

			/// <summary>
			/// Access to Error.
			/// </summary>
			public string Error
			{
				get { return error; }
				set { error = value; }
			}

			/// <summary>
			/// Access to Status.
			/// </summary>
			public string Status
			{
				get { return status; }
				set { status = value; }
			}
		}

		/// <summary>
		/// Entry at the MID level.
		/// 
		/// This contains how it was received and processed!
		/// </summary>
		private class IronPortMidCache
		{
			/// <summary>
			/// The ICID that last claimed this MID, set by Force.
			/// </summary>
			private string icid;
			private DateTime startTime;
			private string mid;
			private string sender;
			private string subject;
			private long size;
			/// <summary>
			/// Starts with one blank element, so inserting at the front always works. RemoveBlanks
			/// drops the blank when the record is built.
			/// </summary>
			private string[] attachments = new string[] { "" };
			private string policy;
			private string spamVerdict;
			private string virusDetected;
			private string messageID;

			/// <summary>
			/// RIDs are unique per message. A RID seen twice shares one entry.
			/// </summary>
			private Dictionary<string, IronPortRidCache> recipientCache = new Dictionary<string, IronPortRidCache>();

			/// <summary>
			/// Create a new instance.
			/// </summary>
			/// <param name="mid">MID</param>
			public IronPortMidCache(string mid)
			{
				// The other fields stay null until their log lines arrive. Commit turns nulls into
				// "".
				this.mid = mid;
			}

			/// <summary>
			/// Create an empty MID cache entry from an ICID cache.
			/// </summary>
			/// <param name="parent">ICID cache</param>
			/// <param name="status">Reject, blank, deny</param>
			/// <returns>MID Cache</returns>
			public static IronPortMidCache MakeBlank(IronPortIcidCache parent, string status, string reason)
			{
				// Create MID
				IronPortMidCache result = new IronPortMidCache("");

				// The blank message has MID "" and inherits the connection's ICID and start time.
				// Its duration is therefore measured from the connection start.
				result.Icid = parent.Icid;
				result.StartTime = parent.StartTime;
				result.Sender = "";
				result.Subject = "";
				result.Size = 0;
				result.Attachments = new string[] { "" };
				result.MessageID = "";

				// Create rejected RID
				IronPortRidCache ridCache = new IronPortRidCache("0");

				ridCache.Recipient = "";
				ridCache.Status = status;
				ridCache.Error = reason;

				// RID "0" is the only recipient, so exactly one record is produced.
				result.RecipientCache.Add("0", ridCache);

				return result;
			}

			/// <summary>
			/// Access to ICID.
			/// </summary>
			public string Icid
			{
				get { return icid; }
				set { icid = value; }
			}

			/// <summary>
			/// Access to Start Time.
			/// </summary>
			public DateTime StartTime
			{
				get { return startTime; }
				set { startTime = value; }
			}

			/// <summary>
			/// Access to MID.
			/// </summary>
			public string Mid
			{
				get { return mid; }
				set { mid = value; }
			}

			/// <summary>
			/// Access to Attachments.
			/// </summary>
			public string[] Attachments
			{
				get { return attachments; }
				set { attachments = value; }
			}

			/// <summary>
			/// Access to Sender.
			/// </summary>
			public string Sender
			{
				get { return sender; }
				set { sender = value; }
			}

			/// <summary>
			/// Access to Subject.
			/// </summary>
			public string Subject
			{
				get { return subject; }
				set { subject = value; }
			}

			/// <summary>
			/// Access to Size.
			/// </summary>
			public long Size
			{
				get { return size; }
				set { size = value; }
			}

			/// <summary>
			/// Access to Policy.
			/// </summary>
			public string Policy
			{
				get { return policy; }
				set { policy = value; }
			}

			/// <summary>
			/// Access to Spam Verdict.
			/// </summary>
			public string SpamVerdict
			{
				get { return spamVerdict; }
				set { spamVerdict = value; }
			}

			/// <summary>
			/// Access to Virus Detected.
			/// </summary>
			public string VirusDetected
			{
				get { return virusDetected; }
				set { virusDetected = value; }
			}

			/// <summary>
			/// Access to RID Cache.
			/// </summary>
			public Dictionary<string, IronPortRidCache> RecipientCache
			{
				get { return recipientCache; }
				set { recipientCache = value; }
			}

			/// <summary>
			/// Access to Message ID.
			/// </summary>
			public string MessageID
			{
				get { return messageID; }
				set { messageID = value; }
			}
		}

		/// <summary>
		/// ICID Cache Entry.
		/// </summary>
		private class IronPortIcidCache
		{
			/// <summary>
			/// The per-connection data copied into every record of the connection's messages.
			/// </summary>
			private string icid;
			private DateTime startTime;
			private string interfaceName;
			private System.Net.IPAddress interfaceIP;
			private System.Net.IPAddress remoteIP;
			private string remoteHost;
			private bool verified;
			private float sbrs;
			private string action;
			private string hostAccessTable;
			/// <summary>
			/// The messages started on this connection. When this becomes empty after "finished",
			/// the ICID is removed.
			/// </summary>
			private Dictionary<string, IronPortMidCache> midCache = new Dictionary<string, IronPortMidCache>();

			/// <summary>
			/// Create a new instance.
			/// </summary>
			/// <param name="icid">ICID</param>
			public IronPortIcidCache(string icid)
			{
				this.icid = icid;
			}

			/// <summary>
			/// Access to ICID.
			/// </summary>
			public string Icid
			{
				get { return icid; }
				set { icid = value; }
			}

			/// <summary>
			/// Access to Start Time.
			/// </summary>
			public DateTime StartTime
			{
				get { return startTime; }
				set { startTime = value; }
			}

			/// <summary>
			/// Access to InterfaceName.
			/// </summary>
			public string InterfaceName
			{
				get { return interfaceName; }
				set { interfaceName = value; }
			}

			/// <summary>
			/// Access to Interface IP.
			/// </summary>
			public System.Net.IPAddress InterfaceIP
			{
				get { return interfaceIP; }
				set { interfaceIP = value; }
			}

			/// <summary>
			/// Access to Remote IP.
			/// </summary>
			public System.Net.IPAddress RemoteIP
			{
				get { return remoteIP; }
				set { remoteIP = value; }
			}

			/// <summary>
			/// Access to Remote Host.
			/// </summary>
			public string RemoteHost
			{
				get { return remoteHost; }
				set { remoteHost = value; }
			}

			/// <summary>
			/// Access to Verified.
			/// </summary>
			public bool Verified
			{
				get { return verified; }
				set { verified = value; }
			}

			/// <summary>
			/// Access to Sbrs.
			/// </summary>
			public float Sbrs
			{
				get { return sbrs; }
				set { sbrs = value; }
			}

			/// <summary>
			/// Access to Action.
			/// </summary>
			public string Action
			{
				get { return action; }
				set { action = value; }
			}

			/// <summary>
			/// Access to HostAccessTable.
			/// </summary>
			public string HostAccessTable
			{
				get { return hostAccessTable; }
				set { hostAccessTable = value; }
			}

			/// <summary>
			/// Access to MID Cache.
			/// </summary>
			public Dictionary<string, IronPortMidCache> MidCache
			{
				get { return midCache; }
				set { midCache = value; }
			}
		}

		/// <summary>
		/// Commit Cache Entry.
		/// </summary>
		private class IronPortCommitEntry
		{
			/// <summary>
			/// The close time. Duration in the record is this minus the message start.
			/// </summary>
			private DateTime commitTime;
			private IronPortIcidCache icid;
			private IronPortMidCache mid;
			/// <summary>
			/// The RID keys are copied when the entry is created. RIDs added to the MID afterwards
			/// are not committed, and RIDs removed afterwards make Commit return false.
			/// </summary>
			private List<string> recipientIDs = new List<string>();

			/// <summary>
			/// Create a new instance.
			/// </summary>
			/// <param name="commitTime">Commit time</param>
			/// <param name="icid">ICID cache</param>
			/// <param name="mid">MID cache</param>
			public IronPortCommitEntry(DateTime commitTime, IronPortIcidCache icid, IronPortMidCache mid)
			{
				// The ICID and MID objects are held by reference, even after they leave the
				// caches.
				this.commitTime = commitTime;
				this.icid = icid;
				this.mid = mid;

				// Add RID cache IDs
				foreach (string cache in this.mid.RecipientCache.Keys)
					recipientIDs.Add(cache);
			}

			/// <summary>
			/// Access to Commit Time.
			/// </summary>
			public DateTime CommitTime
			{
				get { return commitTime; }
			}

			/// <summary>
			/// Access to Icid.
			/// </summary>
			public IronPortIcidCache Icid
			{
				get { return icid; }
			}

			/// <summary>
			/// Access to Mid.
			/// </summary>
			public IronPortMidCache Mid
			{
				get { return mid; }
			}

			/// <summary>
			/// Access to Recipient IDs.
			/// </summary>
			public List<string> RecipientIDs
			{
				get { return recipientIDs; }
				set { recipientIDs = value; }
			}

			/// <summary>
			/// Can commit?
			/// </summary>
			public bool CanCommit
			{
				// FoundHit drops the entry once this is false.
				get { return this.recipientIDs.Count > 0; }
			}

			/// <summary>
			/// Commit commit event to given hit.
			/// </summary>
			/// <param name="hit">Hit to attach to</param>
			/// <returns>Is valid</returns>
			public bool Commit(IronPortC350MailSchema hit)
			{
				// Fetch next RID
				string rid = recipientIDs[0];
				// Each Commit consumes one RID, so one call produces one recipient record. For
				// example, a message with RIDs 0, 1 and 2 needs three FoundHit calls, plus a
				// fourth to remove the entry.
				recipientIDs.RemoveAt(0);

				// Fetch RID cache
				IronPortRidCache current = (mid.RecipientCache.ContainsKey(rid) ? mid.RecipientCache[rid] : null);

				// Check for invalid RID
				if (current == null)
					return false;

				// Copy from MID and RID
				hit.Mid = mid.Mid ?? "";
				hit.DateTime = mid.StartTime;
				// If the message never had a Start line, StartTime is DateTime.MinValue and the
				// duration spans from year 1.
				hit.Duration = CommitTime - mid.StartTime;
				hit.Sender = mid.Sender ?? "";
				hit.Subject = mid.Subject ?? "";
				hit.Policy = mid.Policy ?? "";
				hit.SpamVerdict = mid.SpamVerdict ?? "";
				hit.VirusDetected = mid.VirusDetected ?? "";
				// This reads through the property, which returns the same mid object as the field.
				hit.MessageID = Mid.MessageID ?? "";
				// RemoveBlanks strips the placeholder "" entry.
				hit.Attachments = LoaderSupport.RemoveBlanks(mid.Attachments);
				hit.Size = mid.Size;
				hit.Rid = current.Rid ?? "";
				hit.Recipient = current.Recipient ?? "";
				hit.Error = current.Error ?? "";
				hit.Status = current.Status ?? "";

				// Copy from ICID
				hit.Icid = icid.Icid ?? "";
				hit.Action = icid.Action ?? "";
				hit.HostAccessTable = icid.HostAccessTable ?? "";
				// Missing addresses become IPHelper.Blank rather than null.
				hit.InterfaceIP = icid.InterfaceIP ?? SyviNia.Library.IPHelper.Blank;
				hit.Interface = icid.InterfaceName ?? "";
				hit.RemoteHost = icid.RemoteHost ?? "";
				hit.RemoteIP = icid.RemoteIP ?? SyviNia.Library.IPHelper.Blank;
				hit.Sbrs = icid.Sbrs;
				hit.Verified = icid.Verified;

				return true;
			}
		}
	}

	#endregion

	#region IronPortBouncedMailFormat

	/// <summary>
	/// A stateless reader for bounce logs: each bounce line becomes one record directly, with no
	/// caching.
	/// </summary>
	[Serializable]
	[FormatInfo("IronPort", "Bounced Mail", "")]
	[FormatSchema(typeof(IronPortBouncedMailSchema))]
	public class IronPortBouncedMailFormat : TextFormat
	{
		/// <summary>
		/// A single record object, overwritten by every parsed line.
		/// </summary>
		private IronPortBouncedMailSchema current;

		/// <summary>
		/// Create a new instance.
		/// </summary>
		public IronPortBouncedMailFormat()
			: base()
		{
			// Nothing
		}

		/// <summary>
		/// Get current object.
		/// </summary>
		public override object Current
		{
			// Current always refers to the record filled by the last Parse call that returned
			// true.
			get { return current; }
		}

		/// <summary>
		/// Open the log.
		/// </summary>
		public override bool Open()
		{
			// Create new instance
			current = new IronPortBouncedMailSchema();

			// The record must exist before base.Open, because Parse writes into it.
			return base.Open();
		}

		/// <summary>
		/// Close the log.
		/// </summary>
		public override void Close()
		{
			// Current is null after Close.
			base.Close();

			current = null;
		}

		/// <summary>
		/// Check if log is supported.
		/// Attempts to detect other log formats to narrow scope of detection.
		/// </summary>
		/// <returns>Yes or no</returns>
		public override bool Detect()
		{
			try
			{
				// The stream is disposed when this block ends.
				using (StreamReader reader = new StreamReader(GetStream()))
				{
					// The first line must be the "Begin Logfile" header. An empty stream throws
					// here, and the catch below returns false.
					string header = reader.ReadLine();
					// 20 line window
					int check = 20;

					// Only files that begin with this header are examined further.
					if (header.Contains(": Begin Logfile"))
					{
						string line;
						// The counter is decremented before it is tested, so at most 19 lines
						// after the header are read.
						while ((line = reader.ReadLine()) != null && (check = check - 1) > 0)
						{
							// Interference check
							if (line.Contains(" From:") && line.Contains(" To:"))
								return true;
						}
					}

					// A file that starts with the header but has no From and To line within the
					// window is declined.
					return false;
				}
			}
			catch
			{
				// Any read failure means the file is not treated as a bounce log.
				return false;
			}
		}

		// Tue May 26 14:30:32 2009 Info: Version: 6.7.3-256 SN: XXXXXXXXXXX-XXXXXXX
		// Tue May 26 14:30:32 2009 Info: Time offset from UTC: 0 seconds
		// Tue May 26 14:30:32 2009 Info: Bounced: DCID 0 MID 3841 RID 0 To: xxxxxxxxxxxxxx From: xxxxxxxxxxxxxx Subject 'xxxxxxxxxxxxxx' Response '5.1.1 xxxxxxxxxxxxxx... User unknown' From Host xxxxxxxxxxxxxx
		// Tue May 26 14:30:32 2009 Info: Logfile: current, Begin Logfile
		// Tue Jun 23 00:11:12 2009 Info: Bounced: DCID 0 MID 5180810 RID 0 To: xxxxxxxxxxxxxx From: xxxxxxxxxxxxxx Reason 'bounced' ('5.4.4 <xxxxxxxxxxxxxx>... Unable to route')
		// Tue Jun 23 12:55:03 2009 Info: Double bounce: MID 9399 To: xxxxxxxxxxxxxx RID 0 with 5.1.1 <xxxxxxxxxxxxxx>... User unknown
		// Tue Jul 15 00:15:05 2008 Info: End Logfile
		/// <summary>
		/// Parse a line of the log.
		/// </summary>
		/// <param name="line">Line to parse</param>
		/// <returns>Yes or no if to add to events</returns>
		protected override bool Parse(string line)
		{
			// Cleanup Log (only bounce mail parsed in this version)
			if (line.Contains("Info: Begin Logfile"))
				return false;
			// The header and trailer lines are skipped, so only bounce lines reach the field
			// parsing below.
			if (line.Contains("Info: Version:"))
				return false;
			// Time offset lines carry no bounce data.
			if (line.Contains("Info: Time offset from"))
				return false;
			// Logfile marker lines carry no bounce data.
			if (line.Contains("Info: Logfile"))
				return false;
			// End-of-log lines carry no bounce data.
			if (line.Contains("Info: End Logfile"))
				return false;
			// A line without "Info:" has no date/message split and is skipped.
			if (line.Contains("Info:") == false)
				return false;

			// Stays "" unless the line carries headers.
			string headers = "";

			// Split off headers (included in transit refusals)
			string[] entryParent;
			// Headers are cut off first, so their spaces do not shift the field indexes below.
			if (line.Contains(" Headers: "))
			{
				// entry[0] is the date and message part; entry[1] is the header text.
				string[] entry = LoaderSupport.ExtractStrings(line, " Headers: ");

				headers = entry[1];

				entryParent = LoaderSupport.ExtractStrings(entry[0], " Info: ");
			}
			else
			{
				entryParent = LoaderSupport.ExtractStrings(line, " Info: ");
			}

			// Lines that do not split into a date and a message are skipped without an issue.
			if (entryParent.Length != 2)
				return false;

			// The positions below follow the Bounced sample: 0 "Bounced:", 2 DCID, 4 MID, 5
			// sender, 6 recipient, 8 RID, and 12 onwards the reason.
			string[] entry2 = LoaderSupport.ExtractStrings(entryParent[1].Trim(), " ");

			// Retrieve DateTime and cleanup
			string temp = entryParent[0];
			// double spaces created after single digit dates
			if (temp.Contains("  "))
				temp = temp.Replace("  ", " ");

			// Attempt date conversion
			if (TryDateTime(temp, "ddd MMM d' 'HH:mm:ss yyyy", out DateTime result) == false)
				return Issues.AddIssue("DateTime", entryParent[0], line);

			// Hit data
			current.DateTime = result;
			// The trailing colon is trimmed, leaving "Bounced".
			current.BounceType = entry2[0].Trim(new char[] { ':' });
			// The DCID value follows its keyword.
			current.Dcid = entry2[2];
			// The MID value follows its keyword.
			current.Mid = entry2[4];
			// The first six characters of the field are removed and any closing ">" is trimmed.
			current.Sender = entry2[5].Remove(0, 6).TrimEnd(new char[] { '>' });
			// The first four characters of the field are removed and any closing ">" is trimmed.
			current.Recipient = entry2[6].Remove(0, 4).TrimEnd(new char[] { '>' });
			// The RID value follows its keyword.
			current.Rid = entry2[8];

			// The reason begins at field 12. A line with fewer fields throws here.
			string reason = entry2[12];
			// index is declared outside the loop because the response starts where the reason
			// stops.
			int index = 0;
			// Fields are added to the reason until one starts with "('". The last field is never
			// tested, so a line without "('" leaves index on the last field.
			for (index = 13; index < entry2.Length - 1; index++)
			{
				if (entry2[index].StartsWith("('", StringComparison.Ordinal))
				{
					// The field starting with "('" begins the response and is not part of the
					// reason.
					break;
				}
				// Fields are joined with single spaces, so repeated spaces in the original text
				// are lost.
				reason = reason + " " + entry2[index];
			}

			// The reason holds every field from 12 up to the response.
			current.Reason = reason;

			// The response is the "('" field and everything after it. If there is no such field,
			// it is the final field alone.
			string response = entry2[index];
			// The remaining fields are joined with single spaces.
			for (int loop = index + 1; loop < entry2.Length; loop++)
			{
				response = response + " " + entry2[loop];
			}

			// The response keeps its surrounding brackets and quotes.
			current.Response = response;
			// Lines without headers store "".
			current.Headers = headers;

			// Every line that reaches this point is reported as an event.
			return true;
		}
	}

	#endregion
}
