/*
 * Parses Squid native access lines into one reused SquidNativeFormatSchema. Detect rejects
 * ICAP-style lines, which the ICAP format claims, and otherwise parses the first line, or the line
 * after one marker line. Parse strips any prefix, collapses space runs and quotes a two-token
 * timestamp. It then sends "pid=" lines and eleven-field lines with a message to Parse2. Other
 * lines are repaired to exactly ten fields by pulling out an extra host token, joining a user name
 * split at spaces, or appending a missing type.
 */
using System;
using System.IO;
using System.Net;

using SyviNia.Library;
using SyviNia.Loader;
using SyviNia.Loader.Formats;
using SyviNia.Loader.Formats.Schemas;

//http://www.squid-cache.org/Doc/config/logformat/
namespace SyviNia.Loader.Formats
{
	[FormatInfo("Squid Proxy", "Squid Native Logs", "-")]
	[FormatSchema(typeof(Schemas.SquidNativeFormatSchema))]
	[Serializable]
	public class SquidNativeLogFormat : TextFormat
	{
		protected SquidNativeFormatSchema current;

		public SquidNativeLogFormat()
		{
		}

		public override object Current
		{
			get { return current; }
		}

		public override bool Open()
		{
			current = new SquidNativeFormatSchema();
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
					current = new SquidNativeFormatSchema();
					string line = sr.ReadLine();
					if (line.Contains(" Req:[") && line.Contains(@"\r\n"))
					{// ICAP squid issue
						return false;
					}
					if (line == "" || line == " " || line.Contains("TRANSLOG_FILE_START") || line.StartsWith("FATAL:", StringComparison.Ordinal) || line.Contains("]: logfile turned over"))
					{
						line = sr.ReadLine();
					}
					if (line.Contains(" Req:[") && line.Contains(@"\r\n"))
					{// ICAP squid issue
						return false;
					}
					return Parse(line);
				}
			}
			catch (Exception ex)
			{
				Issues.Add(new Issue(ex));
				return false;
			}
		}

		protected override bool Parse(string line)
		{
			if (line == "" || line == " " || line.Contains("TRANSLOG_FILE_START") || line.StartsWith("FATAL:", StringComparison.Ordinal) || line.Contains("]: logfile turned over"))
			{
				return false;
			}
			if (line == "finish")
			{
				return false;
			}
			//remove the header info
			int bpos = line.IndexOf("]: ", StringComparison.Ordinal);
			if (bpos > -1)
			{
				line = line.Substring(bpos + 3);
			}
			else
			{
				bpos = line.IndexOf(" squid", StringComparison.Ordinal);
				if (bpos > -1)
				{
					line = line.Substring(bpos + 6);
					line = line.Substring(line.IndexOf(' ') + 1);
				}
			}
			//Issue for ipv6
			line = line.Replace("      ", " ");
			line = line.Replace("     ", " ");
			line = line.Replace("    ", " ");
			line = line.Replace("   ", " ");
			line = line.Replace("  ", " ");
			bpos = line.IndexOf(" ");
			string cTime = line.Substring(0, bpos);
			// A first token containing ':' is a date-time written with its zone as two tokens.
			// Both are joined and wrapped in quotes so the qualified split keeps them as field 0.
			if (cTime.Contains(":"))
			{
				string temp = line.Substring(bpos + 1);
				temp = temp.Substring(0, temp.IndexOf(" "));
				cTime += " " + temp;
				line = line.Replace(cTime, "\"" + cTime + "\"");
			}

			line = line.Trim();
			current.Pid = "";
			// "pid=1234 rest" stores Pid "1234" and hands "rest" to Parse2.
			if (line.StartsWith("pid=", StringComparison.Ordinal))
			{//http://www.squid-cache.org/mail-archive/squid-dev/200312/att-0160/squid-removal.diff
				current.Pid = line.Substring(4, line.IndexOf(' ') - 4);
				return Parse2(line.Substring(line.IndexOf(' ') + 1));
			}
			string[] logFields = LoaderSupport.ExtractQualified(line, " ", '"');
			// Commas are trimmed from both ends of every field.
			for (int i = 0; i < logFields.Length; i++)
			{
				logFields[i] = logFields[i].Trim(new char[] { ',' });
			}

			// The full line is passed on, not these fields, so Parse2 splits it again and drops
			// blank fields itself.
			if (logFields.Length > 10)
			{
				if (logFields[8].Contains("DIRECT") || logFields[8].Contains("NONE") || logFields[10].Contains("REGULAR"))
				{// This second log is message and greater than log delimiter
					return Parse2(line);
				}
			}
			string remoteHostName = "";
			if (logFields.Length > 10)
			{// bad client ip address, combine with user or username with spaces
				long result;
				// A numeric field 5 means the size has shifted right by one, so field 3 is an
				// extra token. It is kept as the host name and removed.
				if (long.TryParse(logFields[5], out result))
				{
					remoteHostName = logFields[3];
					logFields = LoaderSupport.RemoveAField(logFields, 3);
				}
				// Extra fields come from spaces in the user, joined back into field 7 until ten
				// remain.
				while (logFields.Length > 10)
				{// bad user field, combine with preceding user or username with spaces
					logFields[7] += " " + logFields[8];
					logFields = LoaderSupport.RemoveAField(logFields, 8);
				}
			}
			// Nine fields whose last one names DIRECT or NONE get "-" appended as the type.
			if (logFields.Length == 9)
			{// There is no state field in some cases
				if (logFields[8].Contains("DIRECT") || logFields[8].Contains("NONE"))
				{// no-state and no-type
					logFields = LoaderSupport.InsertAField(logFields, logFields.Length, "-");
				}
			}
			if (logFields.Length != 10)
			{
				return Issues.AddFieldCountIssue(10, logFields.Length, line);
			}
			DateTime now = DateTime.MinValue;
			// Three parsers are tried in turn: Unix epoch seconds, the general TryDateTime, then
			// TryLongDateTime with a space separator.
			if (!LoaderSupport.TryParseUnixTime(logFields[0], out now) && !TryDateTime(logFields[0], out now) && !LoaderSupport.TryLongDateTime(logFields[0], out now, ' '))
			{
				return Issues.AddIssue("DateTime", logFields[0], line);
			}
			current.DateTime = now;
			
			current.Elapsed = LoaderSupport.ConvertMilliToTimeSpan(logFields[1]);
			current.RemoteHostName = "";
			IPAddress remoteHostIP;
			if (logFields[2] == "")
			{
				current.RemoteHostIP = IPAddress.Any;
			}
			else if (IPAddress.TryParse(logFields[2], out remoteHostIP))
			{
				current.RemoteHostIP = remoteHostIP;
			}
			else
			{
				current.RemoteHostIP = IPAddress.Any;
				current.RemoteHostName = logFields[2];
			}
			// A host name pulled out by the shift repair overrides the one set from field 2.
			if (remoteHostName != "")
			{
				current.RemoteHostName = remoteHostName;
			}
			long size;
			if (!long.TryParse(logFields[4], out size))
			{
				return Issues.AddIssue("Size", logFields[4], line);
			}
			current.Size = size;
			current.Method = logFields[5];
			current.Site = WebAddress.Parse(logFields[6]);
			//--------Status-------
			current.Code = "";
			string strStatus = logFields[3];
			// Here the slash is optional; without it, Code stays "" and the whole field is read as
			// the status.
			int pos = logFields[3].IndexOf('/');
			if (pos > -1)
			{
				current.Code = logFields[3].Substring(0, pos);
				strStatus = logFields[3].Substring(pos + 1, logFields[3].Length - pos - 1);
			}
			if (strStatus == "" || strStatus == "-")
			{
				current.Status = 0;
			}
			else if (int.TryParse(strStatus, out pos))
			{
				current.Status = pos;
			}
			else
			{
				return Issues.AddIssue("Status", strStatus, line);
			}
			strStatus = "";
			if (logFields[7] != "-")
			{
				strStatus = logFields[7];
			}
			current.User = strStatus;
			//--------Peer------
			current.PeerHost = "";
			current.PeerStatus = logFields[8];
			pos = logFields[8].IndexOf('/');
			if (pos > -1)
			{
				current.PeerStatus = logFields[8].Substring(0, pos);
				current.PeerHost = logFields[8].Substring(pos + 1, logFields[8].Length - pos - 1);
			}

			current.Type = logFields[9];
			current.CategoryAction = "";
			current.Categories = LoaderSupport.ExtractStrings("", "");
			current.Message = "";
			return true;
		}

		/// <summary>
		/// Expects eleven fields, with every extra field folded into the message at index 10.
		/// Unlike Parse, field 3 is split at its slash without checking that one exists.
		/// </summary>
		private bool Parse2(string line)
		{// second part of the log record is the message
			string[] logFields = LoaderSupport.ExtractQualified(line, " ", '"');
			logFields = LoaderSupport.RemoveBlanks(logFields);
			while (logFields.Length > 11)
			{// Message with spaces, combine into the eleventh field
				logFields[10] += " " + logFields[11];
				logFields = LoaderSupport.RemoveAField(logFields, 11);
			}
			if (logFields.Length != 11)
			{
				return Issues.AddFieldCountIssue(10, logFields.Length, line);
			}
			DateTime now;
			if (!LoaderSupport.TryParseUnixTime(logFields[0], out now) && !TryDateTime(logFields[0], out now) && !LoaderSupport.TryLongDateTime(logFields[0], out now, ' '))
			{
				return Issues.AddIssue("DateTime", logFields[0], line);
			}
			current.DateTime = now;
			
			current.Elapsed = LoaderSupport.ConvertMilliToTimeSpan(logFields[1]);
			current.RemoteHostName = "";
			IPAddress remoteHostIP;
			if (logFields[2] == "")
			{
				current.RemoteHostIP = IPAddress.Any;
			}
			else if (IPAddress.TryParse(logFields[2], out remoteHostIP))
			{
				current.RemoteHostIP = remoteHostIP;
			}
			else
			{
				current.RemoteHostIP = IPAddress.Any;
				current.RemoteHostName = logFields[2];
			}
			long size;
			if (!long.TryParse(logFields[4], out size))
			{
				return Issues.AddIssue("Size", logFields[4], line);
			}
			current.Size = size;
			current.Method = logFields[5];
			current.Site = WebAddress.Parse(logFields[6]);
			//--------Status-------
			int pos = logFields[3].IndexOf('/');
			current.Code = logFields[3].Substring(0, pos);
			string strStatus = logFields[3].Substring(pos + 1, logFields[3].Length - pos - 1);
			if (strStatus == "" || strStatus == "-")
			{
				current.Status = 0;
			}
			else if (int.TryParse(strStatus, out pos))
			{
				current.Status = pos;
			}
			else
			{
				return Issues.AddIssue("Status", strStatus, line);
			}
			strStatus = "";
			if (logFields[7] != "-")
			{
				strStatus = logFields[7];
			}
			current.User = strStatus;
			//--------Peer------
			current.PeerHost = "";
			pos = logFields[8].IndexOf('/');
			if (pos == -1)
			{
				current.PeerStatus = logFields[8];
			}
			else
			{
				current.PeerStatus = logFields[8].Substring(0, pos);
				current.PeerHost = logFields[8].Substring(pos + 1, logFields[8].Length - pos - 1);
			}
			current.Type = logFields[9];
			current.CategoryAction = "";
			// Set to a one-element array holding "", since these lines carry no categories.
			current.Categories = new string[] { "" };
			current.Message = logFields[10];
			return true;
		}
	}
}
