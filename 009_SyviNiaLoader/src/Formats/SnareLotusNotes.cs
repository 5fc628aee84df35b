using System;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats {

	/// <summary>A parser bringing Snare generated Lotus-Notes logs to SyviNia.</summary>
	[Serializable]
	[FormatInfoAttribute("Snare", "Lotus Notes", "")]
	[FormatSchema(typeof(SnareLotusNotesSchema))]
	public class SnareLotusNotes : TextFormat {

		protected SnareLotusNotesSchema current;

		#region Format Definition
		//NOTESMAIL
		// Sender (smtp or external username) - scanner-mgr
		// Recipient (forwarded to or Router,Local) - virus-philter
		// 
		//

		//NotesLog	notesmail	cimage.nsf	25/02/2005 10:47:22	[MailServer] Router: Message 3D3BD16C850B7709742568F40022FB17 delivered (recip=user1@mail.example, sndr=user1@mail.example, size=15018 bytes, time=100.00 ms, hops=5)
		//NotesLog	notesmail	cimage.nsf	25/02/2005 10:47:26	[MailServer] Router: Message F19492B9BEFD8CC0802566F8006BECEC transferred to 203.0.113.10 (relay.mail.example) (for=user2@mail.example, sndr=user2@mail.example, size=114 bytes, time=0 ms, hops=0)
		//						   [DateTime]                  [MailID]                     [Delivery OK]  ([Recpnt]                       [Sender]                     [Size]          [Duration]  [HopCount])
		//                                                          [MailID]                     [Transferred]  [ToDomainIP] ([DomainName]) Recip=([Recpnt]          [Sender]                       [Size]          [Duration]  [HopCount])
		#endregion

		public SnareLotusNotes() {

		}
		/// <summary>Gets the current item for the extraction. Extract it.</summary>		
		public override object Current {
			get {
				return current;
			}
		}
		public override bool Open() {
			current = new SnareLotusNotesSchema();
			return base.Open();
		}
		public override void Close() {
			base.Close();
			current = null;
		}
		public override bool Detect() {
			try {
				using (System.IO.StreamReader file = new System.IO.StreamReader(GetStream())) {
					string[] subseg = LoaderSupport.ExtractStrings(file.ReadLine(),	" ");					
					// Matches either a "NotesLog" tag in the fifth field or an AM/PM marker in the
					// third or seventh field; a short first line throws, and the catch records it
					// as an issue.
					return ((subseg[4].StartsWith("NotesLog", StringComparison.Ordinal)) || subseg[6] == "PM" || subseg[6] == "AM" || subseg[2] == "AM" || subseg[2] == "PM");
				}
			} catch (Exception e) {
				Issues.Add(new Issue(e));
				return false;
			}
		}
		protected override bool Parse(string line) {
			//Syslog-ng message without syslog-ng header
			string[] lvalT = line.Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries); //Separate out the snare syslog-ng bit
			if (lvalT.Length == 0) {
				return false;
			}
			// A tagged line has the message in its third tab field; an untagged line has it in the
			// first.
			if (lvalT[0].Contains("NotesLog") == true) { //lvalT[0] is the word 'NotesLog'
				lvalT = lvalT[2].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries); //We start parsing at lvalT[2] -> [0]date [1]time [2]am/pm
			} else {
				lvalT = lvalT[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			}
			// Only lines with at least date, time, AM/PM, "Router:" and "Message" are treated as
			// mail events.
			if (lvalT.Length < 5) { //Lotus Notes smaller than this are not actually emails
				return false;
			}  
			if (lvalT[3].StartsWith("Router:", StringComparison.Ordinal) == false) {
				return false;
			}
			if (lvalT[4].StartsWith("Message", StringComparison.Ordinal) == false) {
				return false;
			}

			DateTime Date;
			if (LoaderSupport.TryDateTime(lvalT[0] + " " + lvalT[1] + " " + lvalT[2], out Date) == false) {
				return Issues.AddIssue("DateTime", lvalT[0] + " " + lvalT[1] + " " + lvalT[2], line);
			}
			current.DateTime = Date;

			string method = "";
			// The first "delivered" or "transferred" word decides the layout; lines with neither
			// are skipped without an issue.
			foreach (string s in lvalT) {
				if (s == "delivered") {
					method = "delivered";
					break;
				}
				if (s == "transferred") {
					method = "transferred";
					break;
				}
			}
			if (String.IsNullOrEmpty(method) == true) {
				return false;
			}
			switch (method) {
				case "delivered":
					// The offset 9 is the length of " Message ", so the id is the text between it
					// and " delivered ".
					current.MailID = line.Substring(
						line.IndexOf(" Message ", StringComparison.Ordinal) + 9,
						line.IndexOf(" delivered ", StringComparison.Ordinal)
						- line.IndexOf(" Message ", StringComparison.Ordinal) - 9).Trim();
					// These substrings rely on " to ", " from " and " Size: " appearing in that
					// order; if any is missing, IndexOf returns -1 and Substring throws.
					current.Recipient = line.Substring(
						line.IndexOf(" to ", StringComparison.Ordinal) + 4,
						line.IndexOf(" from ", StringComparison.Ordinal)
						- line.IndexOf(" to ", StringComparison.Ordinal) - 4).Trim();
					current.Sender = line.Substring(
						line.IndexOf(" from ", StringComparison.Ordinal) + 6,
						line.IndexOf(" Size: ", StringComparison.Ordinal)
						- line.IndexOf(" from ", StringComparison.Ordinal) - 6).Trim();
					string[] lSeg3 = line.Substring(
						line.IndexOf(" Size: ", StringComparison.Ordinal)).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					// After splitting at " Size: ", index 1 is the size, index 3 the elapsed time
					// and index 6 the hop count.
					current.Size = Sizing.ToInteger(lSeg3[1]);
					current.Elapsed = LoaderSupport.ConvertLargeTimeSpan(lSeg3[3]);
					Int32 hops;
					if (Int32.TryParse(lSeg3[6], out hops) == false) {						
						return Issues.AddIssue("HopCount", lSeg3[6], line);
					}
					current.HopCount = hops;
					// Delivered mail has no relay address, so IPAddress.Any stands in for it.
					current.DomainIP = IPAddress.Any;
					break;

				case "transferred":
					current.MailID = line.Substring(
						line.IndexOf(" Message ", StringComparison.Ordinal) + 9,
						line.IndexOf(" transferred ", StringComparison.Ordinal)
						- line.IndexOf(" Message ", StringComparison.Ordinal) - 9).Trim();
					IPAddress domainIP;
					// The ninth space-separated field is the relay IP that follows "transferred
					// to".
					if (IPAddress.TryParse(lvalT[8], out domainIP) == false) {
						return Issues.AddIssue("DomainIP", lvalT[8], line);
					}
					current.DomainIP = domainIP;
					current.Recipient = line.Substring(
						line.IndexOf(" for ", StringComparison.Ordinal) + 5,
						line.IndexOf(" from ", StringComparison.Ordinal)
						- line.IndexOf(" for ", StringComparison.Ordinal) - 5).Trim();
					current.Sender = line.Substring(
						line.IndexOf(" from ", StringComparison.Ordinal) + 6,
						line.IndexOf(" Size: ", StringComparison.Ordinal)
						- line.IndexOf(" from ", StringComparison.Ordinal) - 6).Trim();
					string[] lSeg5 = line.Substring(
						line.IndexOf(" Size: ", StringComparison.Ordinal)).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					current.Size = Sizing.ToInteger(lSeg5[1]);
					// Transfer lines get no hop count or elapsed time; both are set to zero.
					current.HopCount = 0;
					current.Elapsed = TimeSpan.Zero;
					break;
			}
			current.Subject = "";
			current.TimeOffset = TimeSpan.Zero;
			return true;
		}
	}
}
