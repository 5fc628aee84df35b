/*
 * Parses Arkoon SMTP log lines separated by ';' into ArkoonSMTPSchema records, one per recipient.
 * A header line beginning with "id_smtplog" has to come first. It maps each known column name to
 * its position in allLocations, and every data line is then split, checked against that column
 * count, and read through those positions. When the recipients column lists several addresses,
 * they are queued in FDest. Later Parse calls made while MultiHits is set return the same record
 * with the next address until the queue is empty. Open creates current and FDest, and Close clears
 * both.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;

using SyviNia.Library;

using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	[Serializable, FormatInfo("Arkoon", "Arkoon SMTP", "-"), FormatSchema(typeof(ArkoonSMTPSchema))]
	public class ArkoonSMTPFormat: TextFormat
	{
		protected ArkoonSMTPSchema current;
		public ArrayList FDest;
		
		/// <summary>
		/// Order matters: the index of each name here is the slot in allLocations that Parse reads
		/// as locs[0] to locs[11], so adding or moving a name needs the matching change in Parse.
		/// </summary>
		private static string[] allFields = new []
		{
			"id_smtplog",
			"arkoon_hostname",
			"id_mail",
			"date",
			"ip_client",
			"nb_bytes",
			"mail_from",
			"recipients",
			"subject",
			"result_code",
			"reason",
			"rulename"
		};
		
		/// <summary>
		/// Holds the column position of each allFields entry in the header, or -1 when the header
		/// lacks it. A name repeated in the header keeps its last position.
		/// </summary>
		private int[] allLocations = new int[ArkoonSMTPFormat.allFields.Length];
		
		/// <summary>
		/// Set once a header with more than one field has been read; Open and Close do not reset
		/// it.
		/// </summary>
		private bool	headerFound;
		private int		fieldCount;

		public ArkoonSMTPFormat()
		{
		}
		
		public override object Current
		{
			get
			{
				return current;
			}
		}
		
		public override bool Open()
		{
			current = new ArkoonSMTPSchema();
			FDest	= new ArrayList();
			
			return base.Open();
		}
		
		public override void Close()
		{
			base.Close ();
			current = null;
			FDest.Clear();
			FDest = null;
		}

		public override bool Detect() 
		{
			try 
			{
				using(var reader = new StreamReader(GetStream()))
				{
					var line = reader.ReadLine();
					return line.StartsWith("id_smtplog", StringComparison.Ordinal);
				}
			}
			catch(Exception ex) 
			{	
				Issues.Add(new Issue(ex));
				return false;
			}
		}

		protected override bool Parse(string line)
		{
			// While extra recipients remain, the passed line is not read. The record from the
			// previous call is returned again with its recipient replaced by the next queued
			// address.
			if((MultiHits)&&(FDest.Count>0))
			{
				current.Recipient = FDest[0].ToString();
				FDest.RemoveAt(0);
				return true;
			}
			if((line == null)||(line==""))
			{
				MultiHits = false;
				return false;
			}

			// Header lines are recognised only before a header has been accepted; afterwards a
			// line starting with "id_smtplog" is parsed as data.
			if ((!headerFound) && line.StartsWith("id_smtplog", StringComparison.Ordinal))
			{
				fieldCount = 0;

				// defaults to not found = -1
				for (int i = 0; i < allLocations.Length; i++)
				{
					allLocations[i] = -1;
				}

				// PxLog sometimes appends fields to the log files after an upgrade, so just use whichever field we can resolve and warn on the rest
				string[] bits = line.Split(new char[] { ';' });
				fieldCount = bits.Length;

				bool found = false;
				for (int i = 0; i < bits.Length; i++)
				{
					found = false;
					string name = bits[i].Trim();

					for (int j = 0; j < allFields.Length; j++)
					{
						// Names are matched case-insensitively after Trim. Blank names, such as
						// the one produced by a trailing ';', match nothing and raise no info
						// message.
						if (String.Compare(name, allFields[j], true) == 0)
						{
							allLocations[j] = i;
							found = true;
						}
					}

					if (!found)
					{
						if (name != "")
						{
							Issues.AddInfo("Field <" + name + "> not found in schema, please contact Syvinia, ignoring for now.", line);
						}
					}
					
				}

				// we sometimes detect a single bogie ";" line with 1 field, this shouldn't fail
				if(fieldCount != 1)
				{
					// A header line without any ';' splits into one field and is not accepted, so
					// a later header line can still be read.
					headerFound = true;
				}
				return false;
			}

			if (!headerFound)
			{
				return Issues.AddFatal("The header file is missing from the log file.");
			}

			long longResult;
			// A fresh record is created for each data line, with date, sender, recipient and
			// subject defaulted so that columns missing from the header leave known values.
			current = new ArkoonSMTPSchema();
			current.DateTime = DateTime.MinValue;
			current.Sender = "";
			current.Recipient = "";
			current.Subject = "";
			int[] locs = allLocations;

			string[] parts = line.Split(new char[] { ';' });
			// Every data line must split into exactly as many fields as the header; otherwise a
			// field-count issue is logged and no record is produced.
			if(parts.Length != fieldCount)
			{
				Issues.AddFieldCountIssue(fieldCount, parts.Length, line);
				return false;
			}

			// handle '-'s which are basically nulls
			// This is a rather crap hack, but until we have some example logs, can't be sure how the dash(es) are used, 
			// so this seems to work for now.
			for(int i = 0 ; i < parts.Length ; i++)
			{
				if(parts[i] == "-")
				{
					parts[i] = "";
				}
			}
			
			if (locs[0] != -1) // ID
			{
				// Empty numeric columns, including those that held '-', count as 0 for ID, size
				// and result code.
				if (parts[locs[0]] == "")
				{
					longResult = 0;
				}
				else if (!long.TryParse(parts[locs[0]], out longResult))
				{
					return Issues.AddIssue("ID", parts[locs[0]], line);
				}
				current.ID = longResult;
			}
			if (locs[1] != -1) // ArkoonHostName
			{
				current.ArkoonHostname = parts[locs[1]];
			}
			if (locs[2] != -1) // IDMail
			{
				current.IDMail = parts[locs[2]];
			}
			if (locs[3] != -1) // Date
			{
				// note fix for double space in days 1-9
				var dateStr = parts[locs[3]].Replace("  ", " ");
				DateTime dateTime;
				// The pattern uses a single "d", so once the double space is collapsed a one-digit
				// day matches as well.
				if (!TryDateTime(dateStr, "ddd MMM d HH:mm:ss yyyy", out dateTime))
				{
					return Issues.AddIssue("DateTime", parts[locs[3]], line);
				}
				current.DateTime = dateTime;
			}
			if (locs[4] != -1) // IPClient
			{
				IPAddress ip;
				if (parts[locs[4]] == "")
				{
					// An empty client IP column becomes IPAddress.Any.
					ip = IPAddress.Any;
				}
				else if (!IPAddress.TryParse(parts[locs[4]], out ip))
				{
					return Issues.AddIssue("Client IP", parts[locs[4]], line);
				}
				current.ClientIP = ip;
			}
			if (locs[5] != -1) // Size
			{
				if (parts[locs[5]] == "")
				{
					longResult = 0;
				}
				else if (!long.TryParse(parts[locs[5]], out longResult))
				{
					return Issues.AddIssue("Size", parts[locs[5]], line);
				}
				current.Size = longResult;
			}
			if (locs[6] != -1) // From
			{
				current.Sender = parts[locs[6]].Trim(new char[] { '<', '>' });
			}
			if (locs[7] != -1) // Recipients
			{
				var recipients = parts[locs[7]];
				// Bracketed addresses become a ", "-separated list: "<a@x> <b@y>" turns into
				// "<a@x, b@y>" and then, after the outer brackets are trimmed, "a@x, b@y".
				recipients = recipients.Replace("> <", ", ");
				recipients = recipients.Replace("><", ", ").Trim(new char[] { '<', '>' });
				current.Recipient = recipients;
			}
			if (locs[8] != -1) // Subject
			{
				current.Subject = parts[locs[8]];
			}
			if (locs[9] != -1) // Result code
			{
				if (parts[locs[9]] == "")
				{
					longResult = 0;
				}
				else if (!long.TryParse(parts[locs[9]], out longResult))
				{
					return Issues.AddIssue("Result Code", parts[locs[9]], line);
				}
				current.ResultCode = longResult;
			}
			if (locs[10] != -1) // Reason
			{
				current.Reason = parts[locs[10]];
			}
			if (locs[11] != -1) // Rulename
			{
				current.RuleName = parts[locs[11]];
			}
			
			// split on Multi here
			if((current.Recipient!=null)&&(current.Recipient.Contains(", ")))
			{
				// Continuing that example, the list is split on spaces into FDest as a@x and b@y;
				// this call returns a@x and leaves b@y for the next call. An address holding a
				// space would be split as well.
				MultiHits = true;
				var arrTmp = current.Recipient.Replace(", ", " ").Split(new char[]{' '});
				for(int i=0; i<arrTmp.Length; i++)
				{
					FDest.Add(arrTmp[i]);
				}
				current.Recipient = FDest[0].ToString();
				FDest.RemoveAt(0);
			}
			// With nothing queued, MultiHits is cleared so the next call parses its own line
			// normally.
			if(FDest.Count==0) MultiHits = false;
			return true;
		}
	}
}
