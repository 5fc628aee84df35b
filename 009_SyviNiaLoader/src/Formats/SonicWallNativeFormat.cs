/*
 * Parses SonicWall text logs, one record per line, whose fields are divided by " - \t", " - " or "
 * -\t". Detect accepts a file by testing its first line against those divisions and a set of email
 * header prefixes. Parse skips blank and header lines, splits the rest and builds a fresh schema
 * for each record. Two fields become a message record through ParseMsg, and five or six fields
 * become a traffic record through ParseNative. Current returns whichever schema the last parsed
 * line created, and Close clears it.
 */
using System;
using System.IO;
using System.Net;
using System.Linq;
using System.Diagnostics;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Library;
using System.Diagnostics.CodeAnalysis;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// SonicWall Native
	/// </summary>
	[Serializable]
	[FormatInfo("SonicWall", "SonicWall Native", "-")]
	[FormatSchema(typeof(SonicWALLNativeMessageSchema))]
	[FormatSchema(typeof(SonicWALLNativeSchema))]
	public class SonicWallNativeFormat : TextFormat
	{
		/// <summary>
		/// Gets the format schema/definition.
		/// </summary>
		/// <value>The format schema.</value>
		protected ISonicWallSchema current;

		public override object Current
		{
			[DebuggerStepThrough]
			get { return current; }
		}

		public override void Close()
		{
			base.Close();
			current = null;
		}

		/// <summary>
		/// Checks that the specified file is associated with the format.
		/// </summary>
		/// <returns><value>true</value> if this instance is the format; otherwise, <value>false</value>.</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public override bool Detect()
		{
			try
			{
				using (StreamReader reader = new StreamReader(GetStream()))
				{
					string line = reader.ReadLine();
					// True if any division splits the first line into more than one part, except
					// that the " - " split alone is refused for lines containing Kiwi, id=firewall
					// or id=sslvpn. Blank lines, the header prefixes and lines containing "dumped"
					// are also accepted.
					return (LoaderSupport.ExtractStrings(line, " - \t").Length > 1) // SonicWALL loves to surprise us with different field divisions
						|| ((LoaderSupport.ExtractStrings(line, " - ").Length > 1) && (!line.Contains("Kiwi")) && (!line.Contains("id=firewall")) && (!line.Contains("id=sslvpn"))) // ^
						|| ((LoaderSupport.ExtractStrings(line, " -\t").Length > 1) || (line == "") || line.StartsWith("SonicWALL", StringComparison.Ordinal) || line.StartsWith("From:", StringComparison.Ordinal) || line.StartsWith("Date:", StringComparison.Ordinal) || line.StartsWith("Sent:", StringComparison.Ordinal) || line.StartsWith("To:", StringComparison.Ordinal) || line.StartsWith("Subject:", StringComparison.Ordinal) || line.StartsWith("Internet Firewall", StringComparison.Ordinal)) // ^ // Added in for SonicWALL's crappy email conversion
						|| (line.Contains("dumped"));
				}
			}
			catch (Exception exception)
			{
				Issues.Add(new Issue(exception));
				return false;
			}
		}

		protected override bool Parse(string line)
		{
			try {
				// Blank lines and the same header prefixes that Detect accepts are not records, so
				// they return false.
				if (line == "" || line.StartsWith("SonicWALL", StringComparison.Ordinal) || line.StartsWith("From:", StringComparison.Ordinal) || line.StartsWith("Sent:", StringComparison.Ordinal) || line.StartsWith("To:", StringComparison.Ordinal) || line.StartsWith("Subject:", StringComparison.Ordinal) || line.StartsWith("Date:", StringComparison.Ordinal) || line.StartsWith("Internet Firewall", StringComparison.Ordinal))
					return false;
				// The divisions are tried in order, and the next one is used only while the line
				// still splits into a single field.
				string[] strings = LoaderSupport.ExtractStrings(line, " - \t");
				if (strings.Length == 1)
					strings = LoaderSupport.ExtractStrings(line, " - ");
				if (strings.Length == 1)
					strings = LoaderSupport.ExtractStrings(line, " -\t");
				if (strings.Length == 2)
				{
					current = new SonicWALLNativeMessageSchema();
					return ParseMsg(strings, line, ((SonicWALLNativeMessageSchema)current));
				}
				if (strings.Length == 5 || strings.Length == 6)
				{
					current = new SonicWALLNativeSchema();

					// Check grab out the source/destination zones
					if (strings[1].Contains("Source:"))
					{
						if (strings[1].Contains("\t")) {
							// When the message and the source zone share field 1, the text after
							// the tab is passed to InsertAField at index 2. Field 1 is then cut
							// back to before the tab, with trailing spaces and dashes trimmed. The
							// "-Source:" form splits at the first dash instead.
							strings = LoaderSupport.InsertAField(strings, 2, strings[1].Substring(strings[1].IndexOf('\t') + 1));
							strings[1] = strings[1].Remove(strings[1].IndexOf('\t')).TrimEnd(new char[] { ' ', '-' });
						} else if (strings[1].Contains("-Source:")) {
							strings = LoaderSupport.InsertAField(strings, 2, strings[1].Substring(strings[1].IndexOf('-') + 1));
							strings[1] = strings[1].Remove(strings[1].IndexOf('-'));
						}
					}

					return ParseNative(strings, line, ((SonicWALLNativeSchema)current));
				}
				else
					return false;
			}
			#pragma warning disable CA1031 // Do not catch general exception types
			catch (Exception exception)
			{
				// Any exception while splitting or parsing is recorded together with the line, and
				// the line is refused.
				Issues.Add(new Issue(exception, line));
				return false;
			}
			#pragma warning restore CA1031
		}

		protected bool ParseMsg(string[] fields, string line, SonicWALLNativeMessageSchema current)
		{
			DateTime dt;

			// A date that TryDateTime can't read stops the record, and the result of
			// Issues.AddIssue is returned.
			if (!TryDateTime(fields[0], out dt))
				return Issues.AddIssue("DateTime", fields[0], line);
			current.DateTime = dt;

			current.Message = fields[1];

			return true;
		}

		protected bool ParseNative(string[] fields, string line, SonicWALLNativeSchema current)
		{
			DateTime dt;

			if (!TryDateTime(fields[0], out dt))
				return Issues.AddIssue("DateTime", fields[0], line);
			current.DateTime = dt;

			current.Message = fields[1];

			// Temporary fix until the point where the entire system handles tabs
			if (fields[2].Contains("\t"))
				fields[2] = fields[2].Replace("\t", " ");

			// Yes, replace "\t" with " ", since screw not supporting tabs
			// Also, same with ", "
			string[] part = LoaderSupport.ExtractStrings(fields[2], ", ");
			int port = 0;
			String netSec = "";
			if (part.Length >= 2)
			{
				string parse = part[1];
				if (part.Length == 3)
					parse = part[2];
				if (!int.TryParse(parse, out port))
					netSec = parse;  // this is a netsecurity parameter
			}

			string ip;
			// The source address is taken after the last colon only when the part carries a
			// "Source:" label; otherwise the whole part is used.
			if (part[0].Contains("Source:"))
				ip = part[0].Substring(part[0].LastIndexOf(':') + 1);
			else
				ip = part[0];
			IPAddress parseIP;
			if (!IPAddress.TryParse(ip, out parseIP))
				return Issues.AddIssue("Source IP", ip, line);
			current.SourceIPPort = new IPEndPoint(parseIP, port);
			current.SourceNet = netSec;

			// Temporary fix until the point where the entire system handles tabs
			if (fields[3].Contains("\t"))
				fields[3] = fields[3].Replace("\t", " ");

			// Yes, replace "\t" with " ", since screw not supporting tabs
			// Also, same with ", "
			part = LoaderSupport.ExtractStrings(fields[3], ", ");
			port = 0;
			// Unlike the source, the destination network name defaults to "-" when no name is
			// given.
			netSec = "-";
			if (part.Length >= 2)
			{
				string parse = part[1];
				if (part.Length == 3)
					parse = part[2];
				if (!int.TryParse(parse, out port))
					netSec = parse;  // this is a netsecurity parameter
			}

			// The destination always takes the text after the last colon. With no colon,
			// LastIndexOf gives -1, so the whole part is kept.
			ip = part[0].Substring(part[0].LastIndexOf(':') + 1);
			if (!IPAddress.TryParse(ip, out parseIP))
				return Issues.AddIssue("Destination IP", ip, line);
			current.DestinationIPPort = new IPEndPoint(parseIP, port);
			current.DestNet = netSec;
			
			current.Note = fields[4];

			// Rule stays -1 when there is no sixth field. Otherwise it is the last space-separated
			// word of that field, and a word that isn't a number gives 0 because TryParse zeroes
			// its output.
			long rule = -1;
			if (fields.Length == 6)
				long.TryParse(fields[5].Substring(fields[5].LastIndexOf(' ') + 1), out rule);
			current.Rule = rule;

			return true;
		}
	}
}
