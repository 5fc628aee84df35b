/*
 * Parses Squid-native lines into a single reused record. Each line holds Unix time, elapsed
 * milliseconds, client host, code/status, size, method and URL, then either nothing more or user,
 * peer, MIME type and optional category fields. Detect builds a fresh record and accepts the
 * source only if its first line parses. Parse tries quote-aware space splitting first and tab
 * splitting when the field count is wrong. It then fills the record by position, depending on
 * whether seven fields or at least ten were found.
 */
using System;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	[FormatInfo("BlueCoat", "BlueCoat ProxySG SQUID Native Log", "-")]
	[FormatSchema(typeof(BlueCoatSQUIDFormatSchema))]
	[Serializable]
	public class ProxySGSquidLogFormat : TextFormat
	{
		BlueCoatSQUIDFormatSchema current;

		public override object Current { get { return current; } }

		public override bool Open()
		{
			current = new BlueCoatSQUIDFormatSchema();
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
				using (StreamReader reader = new StreamReader(GetStream()))
				{
					current = new BlueCoatSQUIDFormatSchema();
					return Parse(reader.ReadLine());
				}
			}
			catch (Exception e)
			{
				Issues.Add(new Issue(e));
				return false;
			}
		}

		protected override bool Parse(string line)
		{
			// Empty lines and lines starting with "FATAL:" give no record.
			if (line == "" || line.StartsWith("FATAL:", StringComparison.Ordinal))
				return false;

			// Component name
			int n = line.IndexOf("]: ", StringComparison.Ordinal);
			if (n > -1) line = line.Substring(n + 3);

			string[] fields = LoaderSupport.ExtractQualified(line, " ", '"');
			fields = LoaderSupport.RemoveBlanks(fields);
			// If 3.2, ExtractQualified will extract the second '"'-wrapped field which contains a comma
			for (int i = 0; i < fields.Length; i++)
				fields[i] = fields[i].Trim(',');
			int countExtract = fields.Length;
			int countExtractOriginal = countExtract;
			// Only seven fields, or ten or more, are accepted. If neither split gives such a
			// count, the issue reports the larger count, so 8 space fields and 1 tab field report
			// 8.
			if (countExtract < 10 && countExtract != 7)
			{
				// Try si extraction
				fields = line.Split('\t');
				fields = LoaderSupport.RemoveBlanks(fields);
				countExtract = fields.Length;
				if (countExtract < 10 && countExtract != 7)
				{
					if (countExtractOriginal > countExtract)
						return Issues.AddFieldCountIssue(10, countExtractOriginal, line);
					return Issues.AddFieldCountIssue(10, countExtract, line);
				}
			}

			// Parse date
			DateTime time;
			if (!LoaderSupport.TryParseUnixTime(fields[0], out time))
				return Issues.AddIssue("DateTime", fields[0], line);
			current.DateTime = time;

			// Parse duration
			current.Elapsed = LoaderSupport.ConvertMilliToTimeSpan(fields[1]);

			// Parse remote host
			current.RemoteHostName = "";
			// A host that is not an IP address is kept as a name, with the IP set to Any.
			if (fields[2] == "")
				current.RemoteHostIP = IPAddress.Any;
			else if (IPAddress.TryParse(fields[2], out IPAddress ip))
				current.RemoteHostIP = ip;
			else
			{
				current.RemoteHostIP = IPAddress.Any;
				current.RemoteHostName = fields[2];
			}

			// Parse size
			long hr;
			if (!Int64.TryParse(fields[4], out hr))
				return Issues.AddIssue("Size", fields[4], line);
			current.Size = hr;

			// Parse method
			current.Method = fields[5];

			// Parse domain
			current.Site = WebAddress.Parse(fields[6]);

			// In the 7-field layout, field 3 holds code, status and peer status separated by '/';
			// peer status is the text after the second '/', as in the longer layout.
			if (countExtract == 7)
			{
				// Parse code and status
				int pos = fields[3].IndexOf('/');
				// "TCP_HIT/200/NONE" gives code TCP_HIT, status 200 and peer status NONE.
				int pos2 = fields[3].IndexOf('/', pos + 1);
				current.Code = fields[3].Substring(0, pos);
				string st = fields[3].Substring(pos + 1, pos2 - pos - 1);
				// An empty or "-" status reads as 0, and any other non-numeric text records an
				// issue.
				if (st == "" || st == "-")
					current.Status = 0;
				else if (int.TryParse(st, out int hst))
					current.Status = hst;
				else return Issues.AddIssue("Status", st, line);
				current.PeerStatus = fields[3].Substring(pos2 + 1);
				current.CategoryAction = "";
				current.User = "";
				current.PeerHost = "";
				current.Type = "";
				// The fields this layout lacks are set empty, so no value carries over from the
				// previous line into the reused record.
				current.Categories = LoaderSupport.ExtractStrings("", "");
			}
			else
			{
				int pos = fields[3].IndexOf('/');
				current.Code = fields[3].Substring(0, pos);
				// Here the status runs to the end of the field, so "TCP_MISS/200" gives code
				// TCP_MISS and status 200.
				string st = fields[3].Substring(pos + 1, fields[3].Length - pos - 1);
				if (st == "" || st == "-")
					current.Status = 0;
				else if (int.TryParse(st, out int hst))
					current.Status = hst;
				else return Issues.AddIssue("Status", st, line);

				string ur = "";
				// A "-" user means none and is stored as empty.
				if (fields[7] != "-")
					ur = fields[7];
				current.User = ur;

				current.PeerHost = "";
				// Field 8 splits at its first '/' into peer status and peer host, as "DIRECT/host"
				// does; without a '/', the whole field is the peer status.
				int posr = fields[8].IndexOf('/'); // Peer status
				if (posr == -1)
				{
					current.PeerStatus = fields[8]; // Peer status only
				}
				else
				{
					current.PeerStatus = fields[8].Substring(0, posr); // Peer status
					current.PeerHost = fields[8].Substring(posr + 1, fields[8].Length - posr - 1); // Peer host
				}

				// Parse mime type
				current.Type = fields[9];

				current.CategoryAction = "";
				current.Categories = LoaderSupport.ExtractStrings("", "");

				// The category action and the comma-separated category list are read only from
				// lines with twelve or more fields, and each category is trimmed.
				if (fields.Length >= 12)
				{
					current.CategoryAction = fields[10];
					current.Categories = fields[11].Split(',');
					for (int i = 0; i < current.Categories.Length; i++)
						current.Categories[i] = current.Categories[i].Trim();
				}
			}

			return true;
		}
	}
}
