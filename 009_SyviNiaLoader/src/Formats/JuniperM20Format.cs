/*
 * Reads comma-separated Juniper M20 flow records, one line each, into a single schema object that
 * every line overwrites. Open creates that object, Parse fills it field by field, Current exposes
 * it and Close drops it. Parse stops at the first field that fails to parse and returns the result
 * of recording that issue. Detect never reports a match.
 */
using System;
using System.Net;

using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
	[Serializable]
	[FormatInfo("Juniper", "Juniper M20", "-")]
	[FormatSchema(typeof(Schemas.JuniperM20Schema))]
	public class JuniperM20Format : TextFormat
	{
		protected Schemas.JuniperM20Schema current;

		public JuniperM20Format()
		{
		}

		public override object Current
		{
			get { return current; }
		}

		public override bool Open()
		{
			current = new Schemas.JuniperM20Schema();

			return base.Open();
		}

		public override void Close()
		{
			base.Close();

			current = null;
		}

		public override bool Detect()
		{
			return false;
		}

		protected override bool Parse(string line)
		{
			const int dateTime = 0;
			const int duration = 1;
			const int routerIP = 2;
			const int protocol = 3;
			const int noPackets = 4;
			const int srcDestPort = 5;
			const int size = 6;
			const int srcIPPort = 7;
			const int srcDestIPPort = 8;
			const int FieldCount = 9;

			int srcPort, destPort;
			long value;
			IPAddress ip;

			// A line must split into exactly nine fields, so a value that itself contains a comma
			// changes the count and the line is rejected.
			string[] values = line.Split(new char[] { ',' });

			if (values.Length != FieldCount)
			{
				return Issues.AddFieldCountIssue(FieldCount, values.Length, line);
			}

			DateTime dt;
			if (!TryDateTime(values[dateTime], "dd/MM/yyyy HH:mm:ss", out dt))
			{
				return Issues.AddIssue("DateTime", values[dateTime], line);
			}
			current.DateTime = dt;
			if (!long.TryParse(values[duration], out value))
			{
				return Issues.AddIssue("Duration", values[duration], line);
			}
			// Duration is read as whole milliseconds, so 1500 becomes a TimeSpan of 1.5 seconds.
			current.Duration = new TimeSpan(value * TimeSpan.TicksPerMillisecond);
			if (!IPAddress.TryParse(values[routerIP], out ip))
			{
				return Issues.AddIssue("Router IP", values[routerIP], line);
			}
			current.RouterIP = ip;
			current.IPProtocol = values[protocol];
			if (!long.TryParse(values[noPackets], out value))
			{
				return Issues.AddIssue("Number of Packets", values[noPackets], line);
			}
			current.NoPackets = value;
			// We don't actually care about src dest IP ports, since they are not used in the dataset
			current.SrcDestPort = "";
			// Both ports come from one field of the form "source:destination". For example,
			// "443:51234" gives source port 443 and destination port 51234. They are parsed here
			// but only stored once the matching IP fields are read.
			int portBreak = values[srcDestPort].IndexOf(':');
			if (portBreak < 0)
			{
				return Issues.AddIssue("Source Port", values[srcDestPort], line);
			}
			string data = values[srcDestPort].Substring(0, portBreak);
			if (!int.TryParse(data, out srcPort))
			{
				return Issues.AddIssue("Source Port", data, line);
			}
			data = values[srcDestPort].Substring(portBreak + 1);
			if (!int.TryParse(data, out destPort))
			{
				return Issues.AddIssue("Destination Port", data, line);
			}
			if (!long.TryParse(values[size], out value))
			{
				return Issues.AddIssue("Size", values[size], line);
			}
			current.Size = value;
			if (!IPAddress.TryParse(values[srcIPPort], out ip))
			{
				return Issues.AddIssue("Source IP", values[srcIPPort], line);
			}
			// The source endpoint pairs the IP from field 7 with the source port taken from field
			// 5.
			current.SourceIPPort = new IPEndPoint(ip, srcPort);

			if (!IPAddress.TryParse(values[srcDestIPPort], out ip))
			{
				return Issues.AddIssue("Destination IP", values[srcDestIPPort], line);
			}
			current.DestinationIPPort = new IPEndPoint(ip, destPort);

			return true;
		}
	}
}
