/*
 * Turns Barracuda NG Firewall syslog lines into BarracudaNGFirewallSchema records, one line at a
 * time. Detect looks for a "|srcIP=" marker in the first five lines of the stream. Open creates
 * the single shared record, each Parse call overwrites its fields, and Close drops it, so Parse
 * needs Open to have run first. Parse removes an optional priority prefix and builds the timestamp
 * from the header. It then passes the pipe-separated key=value tail to the base class Extract and
 * reads values back through Field, returning the Issues.AddIssue result when a mandatory field
 * fails to parse.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// Barracuda NG Firewall syslog format.
	/// </summary>
	[Serializable]
	[FormatInfo("Barracuda Networks", "Barracuda NG Firewall (syslog format)", "")]
	[FormatSchema(typeof(BarracudaNGFirewallSchema))]
	public class BarracudaNGFirewallSyslog : KeyValueFormat
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public BarracudaNGFirewallSyslog()
		{
		}

		/// <summary>
		/// Format specific. The current object.
		/// </summary>
		public override object Current
		{
			get
			{
				return current;
			}
		}

		/// <summary>
		/// One record is reused for every line, so the object returned by Current changes after
		/// each Parse call.
		/// </summary>
		BarracudaNGFirewallSchema current = null;

		/// <summary>
		/// Opens a format.
		/// </summary>
		/// <returns>Returns true if succesful.</returns>
		public override bool Open()
		{
			// Creating the record here gives Parse something to fill; Close sets it back to null.
			current = new BarracudaNGFirewallSchema();
			return base.Open();
		}

		/// <summary>
		/// Detects whether the file is a known format.
		/// </summary>
		/// <returns>Returns true if known.</returns>
		public override bool Detect()
		{
			try
			{
				using (TextReader strm = new StreamReader(GetStream()))
				{
					// A stream with fewer than five lines and no marker ends in the catch block
					// below, so it is recorded as an issue and rejected.
					for (int count = 0; count < 5; count++)
					{
						if (strm.ReadLine().Contains("|srcIP="))
							return true;
					}
				}
				return false;
			}
			catch (Exception ex)
			{
				Issues.Add(new Issue(ex));
				return false;
			}
		}

		/// <summary>
		/// Closes a format
		/// </summary>
		public override void Close()
		{
			base.Close();
			current = null;
		}

		/// <summary>
		/// Parses one line.
		/// </summary>
		/// <param name="line">A line</param>
		protected override bool Parse(string line)
		{

			string[] parts;
			string[] datetimeparts;
			string datetimestring;
			DateTime datetime;
			IPAddress ipaddress;
			int ipport;
			long lnum;
			string site;
			string target;
			string content;
			WebAddress address;

			if (line.Length < 1)
				return false;

			if (!line.Contains("|srcIP="))
				return false;

			// Removes a leading syslog priority such as "<134>" by cutting everything up to the
			// first '>'.
			if (line[0] == '<')
				line = line.Substring(line.IndexOf('>') + 1);

			// Splits once, at the first ": type=", into a header and the key/value list that
			// Extract later reads from parts[1].
			parts = line.Split(new string[] { ": type=" }, 2, StringSplitOptions.RemoveEmptyEntries);
			datetimeparts = LoaderSupport.RemoveBlanks(parts[0].Split(' '));

			// Adds a fixed weekday and the current year so TryCAscTime can read an asctime-style
			// string; "Jan 5 10:11:12" becomes "Wed Jan 5 10:11:12" followed by the year of
			// loading, not the year of the log.
			datetimestring = "Wed " + datetimeparts[0] + " " + datetimeparts[1] + " " + datetimeparts[2] + " " + DateTime.Now.Year;
			if (!LoaderSupport.TryCAscTime(datetimestring, out datetime))
				return Issues.AddIssue("Date/Time", datetimestring, line);
			current.DateTime = datetime;

			if (parts[0].Contains(": "))
			{
				// The first three space-separated tokens after the header's first ": " become
				// message type, device and action; RemoveBlanks drops empty tokens left by
				// repeated spaces.
				string[] types = LoaderSupport.RemoveBlanks(parts[0].Substring(parts[0].IndexOf(": ", StringComparison.Ordinal) + 2).Trim().Split(' '));
				current.MessageType = types[0];
				current.Device = types[1];
				current.Action = types[2];
			}

			// Puts back the "type=" that the split removed, so the first pair can be read as a
			// field.
			Extract("type=" + parts[1], "|", "=", '\0', '"', false, false);
			current.ContentType = Field("type");

			current.Service = Field("proto");
			current.SourceInterface = Field("srcIF");

			if (!IPAddress.TryParse(Field("srcIP"), out ipaddress))
				return Issues.AddIssue("Source IP", Field("srcIP"), line);

			if (!int.TryParse(Field("srcPort"), out ipport))
				return Issues.AddIssue("Source Port", Field("srcPort"), line);

			current.SourceIPPort = new IPEndPoint(ipaddress, ipport);
			current.SourceMAC = Field("srcMAC");

			if (!IPAddress.TryParse(Field("dstIP"), out ipaddress))
				return Issues.AddIssue("Destination IP", Field("dstIP"), line);

			if (!int.TryParse(Field("dstPort"), out ipport))
				return Issues.AddIssue("Destination Port", Field("dstPort"), line);

			current.DestinationIPPort = new IPEndPoint(ipaddress, ipport);

			current.DstService = Field("dstService");
			current.DstInterface = Field("dstIF");
			current.Rule = Field("rule");
			current.Info = Field("info");

			// NAT addresses are mandatory: a missing or unparseable srcNAT or dstNAT rejects the
			// line.
			if (!IPAddress.TryParse(Field("srcNAT"), out ipaddress))
				return Issues.AddIssue("Source NAT", Field("srcNAT"), line);
			current.SourceNatAddress = ipaddress;

			if (!IPAddress.TryParse(Field("dstNAT"), out ipaddress))
				return Issues.AddIssue("Destination NAT", Field("dstNAT"), line);
			current.DstNatAddress = ipaddress;

			// Counters are optional and fall back to zero. Duration is read as whole seconds at
			// 10,000,000 ticks each, so "duration=90" gives 1 minute 30 seconds.
			lnum = 0;
			if (!long.TryParse(Field("duration"), out lnum))
				lnum = 0;
			current.Duration = new TimeSpan(lnum * 10000000L);

			if (!long.TryParse(Field("count"), out lnum))
				lnum = 0;
			current.Count = lnum;

			if (!long.TryParse(Field("receivedBytes"), out lnum))
				lnum = 0;
			current.BytesReceived = lnum;

			if (!long.TryParse(Field("sentBytes"), out lnum))
				lnum = 0;
			current.BytesSent = lnum;

			// Size adds both directions, so 1200 bytes received and 300 sent give 1500.
			current.Size = current.BytesReceived + current.BytesSent;

			if (!long.TryParse(Field("receivedPackets"), out lnum))
				lnum = 0;
			current.PacketsReceived = lnum;

			if (!long.TryParse(Field("sentPackets"), out lnum))
				lnum = 0;
			current.PacketsSent = lnum;

			current.User = Field("user");
			current.Protocol = Field("protocol");
			current.Application = Field("application");

			target = Field("target");
			content = Field("content");
			address = WebAddress.None;

			// Site is built only when a target exists or the protocol is FTP; otherwise it stays
			// WebAddress.None.
			if (!string.IsNullOrEmpty(target) || current.Protocol == "FTP")
			{
				if (target.StartsWith("HIDDENTARGET", StringComparison.Ordinal))
					target = current.DestinationIPPort.Address.ToString() + ":" + current.DestinationIPPort.Port.ToString();
				if (target.StartsWith("VIDEOID:", StringComparison.Ordinal))
					target = target.Replace("VIDEOID:", "VIDEOID://");
				if (target.StartsWith("*.", StringComparison.Ordinal))
					target = target.Substring(2);

				// Content is appended as a path with one "/" added when neither side has one, so
				// "example.com" plus "index.html" gives "example.com/index.html".
				if (!string.IsNullOrEmpty(content))
				{
					if (!target.EndsWith("/", StringComparison.Ordinal) && !content.StartsWith("/", StringComparison.Ordinal))
						content = "/" + content;
					target += content;
				}

				// dstService sets the scheme first, then SSL or FTP overrides it, so SSL with
				// dstService "http" gives an https address.
				site = target;
				if (current.DstService != "")
					site = current.DstService + "://" + target;

				if (current.Protocol == "SSL")
					site = "https://" + target;
				else if (current.Protocol == "FTP")
					site = "ftp://" + target;

				// If the built address does not parse, the same scheme rules are applied to the
				// destination IP plus content; the line is rejected only when that also fails.
				if (!WebAddress.TryParse(site, out address))
				{
					site = current.DestinationIPPort.Address.ToString();
					if (current.DstService != "")
						site = current.DstService + "://" + site;

					if (current.Protocol == "SSL")
						site = "https://" + current.DestinationIPPort.Address.ToString();
					else if (current.Protocol == "FTP")
						site = "ftp://" + current.DestinationIPPort.Address.ToString();

					if (!site.EndsWith("/", StringComparison.Ordinal) && !content.StartsWith("/", StringComparison.Ordinal))
						content = "/" + content;

					site += content;

					if (!WebAddress.TryParse(site, out address))
						return Issues.AddIssue("Target/Content", target, line);
				}
			}

			current.Site = address;
			current.URLCategory = Field("urlcat");

			return true;
		}

	}
}
