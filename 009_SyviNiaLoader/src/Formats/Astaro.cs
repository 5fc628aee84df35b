/*
 * Parses Astaro proxy log lines, either native or behind a Linux syslog prefix, into one reused
 * AstaroNativeSchema record exposed through Current. Detect accepts the stream unless its first
 * line looks like an exim line or a key=value style syslog line. Parse strips any prefix up to "]:
 * " and splits on spaces outside double quotes. It falls back to tabs when the token count fits
 * neither layout, then fills current from either a short 7-token layout or a long layout of 10 or
 * more tokens. Open must create current before Parse, and Close drops it.
 */
using System;
using System.IO;
using System.Net;

using SyviNia.Library;
using SyviNia.Controls;

using SyviNia.Loader.Formats.Schemas;

using Debug = System.Diagnostics.Debug;

namespace SyviNia.Loader.Formats
{
	[Serializable, FormatInfo("Astaro", "Astaro Native Log & Syslog", "-"), FormatSchema(typeof(AstaroNativeSchema))]
	public class Astaro : TextFormat
	{
		private AstaroNativeSchema current;
		
		public Astaro()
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
			current = new AstaroNativeSchema();
			return base.Open();
		}
		
		public override void Close()
		{
			base.Close ();
			current = null;
		}

		public override bool Detect() 
		{
			try 
			{
				using(var reader = new StreamReader(GetStream()))
				{
					// Only the first line is checked. ReadLine gives null on an empty stream, and
					// the exception that follows is caught and recorded, returning false.
					var test = reader.ReadLine();
					if (test.Contains("exim["))
					{
						// syslog & exim
						return false;
					}

					if (test.Contains("id=") || test.Contains("sc_check_servers"))
					{
						// Dansguardian syslog is near same as proxy, but has key=value; pairs... yum, wonder if they ever thought about finding a schema?
						return false;
					}

					return true;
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
			// Empty lines and lines starting with "FATAL:" produce no record and no issue.
			if (line == "" || line.StartsWith("FATAL:", StringComparison.Ordinal))
			{
				// sometimes the last line in the file is 'invalid data'
				return false;
			}

			// linux-syslog uses  MMM dd HH:mm:ss hostname processname[pid]: FIELDS FIELDS
			int syslog = line.IndexOf("]: ", StringComparison.Ordinal);
			// The first "]: " marks the end of a syslog prefix; everything from three characters
			// after its start is kept.
			if (syslog > -1)
			{
				line = line.Substring(syslog + 3);
			}

			// split on spaces not in quotes
			var parts = LoaderSupport.ExtractQualified(line, " ", new char[] { '"' });
			parts = LoaderSupport.RemoveBlanks(parts);

			for (int i = 0; i < parts.Length; i++)
			{
				// Commas are trimmed from both ends of each token.
				parts[i] = parts[i].Trim(new char[] { ',' });
			}

			int length = parts.Length;
			int origLength = length;
			// An accepted line has exactly 7 tokens or at least 10. Anything else retries a tab
			// split of the unprefixed line, without the comma trimming, and if that also fails it
			// reports the larger of the two counts.
			if (length < 10 && length != 7)
			{
				// Hmmm, maybe it's a multiple tab file?
				parts = line.Split(new char[] { '\t' });
				parts = LoaderSupport.RemoveBlanks(parts);
				length = parts.Length;
				if (length < 10 && length != 7)
				{
					if(origLength > length)
						return Issues.AddFieldCountIssue(10, origLength, line);
					else
						return Issues.AddFieldCountIssue(10, length, line);
				}
			}

			// Both layouts share this token order: 0 Unix time, 1 elapsed milliseconds, 2 client
			// IP or host name, 3 code and status, 4 size, 5 method, 6 URL.
			DateTime dt;
			// note the danger of porting loaders, undated unixtimes
			if (!LoaderSupport.TryParseUnixTime(parts[0], out dt))
			{
				return Issues.AddIssue("DateTime", parts[0], line);
			}
			current.DateTime = dt;
			current.Elapsed = LoaderSupport.ConvertMilliToTimeSpan(parts[1]);
			current.RemoteHostName = "";
			// An empty host token gives IPAddress.Any. A token that does not parse as an IP also
			// gives IPAddress.Any, but its text is kept as RemoteHostName.
			if (parts[2] == "")
			{
				current.RemoteHostIP = IPAddress.Any;
			}
			else
			{
				IPAddress ip;
				if (IPAddress.TryParse(parts[2], out ip))
				{
					current.RemoteHostIP = ip;
				}
				else
				{
					current.RemoteHostIP = IPAddress.Any;
					current.RemoteHostName = parts[2];
				}
			}

			long longResult;
			if (!long.TryParse(parts[4], out longResult))
			{
				return Issues.AddIssue("Size", parts[4], line);
			}
			current.Size = longResult;
			
			current.Method = parts[5];
			current.Site = WebAddress.Parse(parts[6]);

			// 7 field lines carry code/status/peer in parts[3], e.g. TCP_MISS/200/DIRECT gives
			// code TCP_MISS, status 200, peer status "DIRECT" as in the long layout.
			if (length == 7)
			{
				int slashPos1 = parts[3].IndexOf('/');
				int slashPos2 = parts[3].IndexOf('/', slashPos1 + 1);
				current.Code = parts[3].Substring(0, slashPos1);
				
				// sometimes you get NONE (400)
				string tmpStatus = parts[3].Substring(slashPos1 + 1, slashPos2 - slashPos1 - 1);
				
				// An empty or "-" status becomes 0; any other non-numeric status fails the line.
				if (tmpStatus == "" || tmpStatus == "-") tmpStatus = "0";
				int intStatus;
				if (int.TryParse(tmpStatus, out intStatus))
				{
					current.Status = intStatus;
				}
				else
				{
					return Issues.AddIssue("Status", tmpStatus, line);
				}

				current.PeerStatus = parts[3].Substring(slashPos2 + 1);
				current.CategoryAction = "";
				current.User = "";
				current.PeerHost = "";
				current.Type = "";
				current.Categories = LoaderSupport.ExtractStrings("", "");
			}
			else
			{
				// The long layout carries only code/status in parts[3]; for example, TCP_MISS/200
				// gives code TCP_MISS and status 200, and the peer comes from parts[8] instead.
				int slashPos1 = parts[3].IndexOf('/');
				current.Code = parts[3].Substring(0, slashPos1);
				
				// sometimes you get NONE (400)
				var tmpStatus = parts[3].Substring(slashPos1 + 1, parts[3].Length - slashPos1 - 1);
				if (tmpStatus == "" || tmpStatus == "-")
				{
					tmpStatus = "0";
				}
				int intStatus;
				if (int.TryParse(tmpStatus, out intStatus))
				{
					current.Status = intStatus;
				}
				else
				{
					return Issues.AddIssue("Status", tmpStatus, line);
				}
				
				tmpStatus = "";
				// A "-" user column is stored as an empty string.
				if (parts[7] != "-") 
				{
					tmpStatus = parts[7];
				}
				current.User = tmpStatus;
				current.PeerHost = "";
				
				// parts[8] holds the peer status, optionally followed by '/' and the peer host;
				// for example, DIRECT/proxyhost gives status DIRECT and host proxyhost. Without a
				// '/' the host stays empty.
				int slashPos2 = parts[8].IndexOf('/');
				if (slashPos2 == -1)
				{
					current.PeerStatus = parts[8];
				}
				else
				{
					current.PeerStatus = parts[8].Substring(0, slashPos2);
					current.PeerHost = parts[8].Substring(slashPos2 + 1, parts[8].Length - slashPos2 - 1);
				}
				
				current.Type = parts[9];
				
				// Category action and a comma-separated category list are read only when at least
				// 12 tokens exist, and each category is trimmed of surrounding spaces.
				if (parts.Length >= 12)
				{
					current.CategoryAction = parts[10];
					current.Categories = parts[11].Split(new char[] { ',' });
					for (int i = 0; i < current.Categories.Length; i++)
					{
						current.Categories[i] = current.Categories[i].Trim();
					}
				}
				else
				{
					current.CategoryAction = "";
					current.Categories = LoaderSupport.ExtractStrings("", "");
				}
			}	
			return true;
		}
	}
}
