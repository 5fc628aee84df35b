/*
 * Reads tab-separated flow records, one per line, into the FlowMonitorSchema held in current,
 * which each line overwrites. Lines starting with 's' in either case count as headers and yield no
 * record. Detect reads the first line, steps past it if it is such a header, and reports whether
 * the next line parses.
 */
using System;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	[Serializable, FormatInfo("SyviNia", "FlowMonitor", "1.0"), FormatSchema(typeof(FlowMonitorSchema))]
	public class FlowMonitor : TextFormat
	{
		private FlowMonitorSchema current;

		public FlowMonitor()
			: base()
		{
		}

		public override object Current
		{
			get { return current; }
		}

		public override bool Open()
		{
			current = new FlowMonitorSchema();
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
				using (var sr = new StreamReader(GetStream()))
				{
					var line = sr.ReadLine();
					if (line.StartsWith("s", StringComparison.OrdinalIgnoreCase))
					{
						line = sr.ReadLine();
					}
					current = new FlowMonitorSchema();
					return Parse(line);
				}
			}
			catch (Exception ex)
			{
				// A stream that cannot be read ends here as an issue and a false result. So does
				// one with no line, where ReadLine gives null and the StartsWith call on it
				// throws.
				Issues.Add(new Issue(ex));
				return false;
			}
		}

		protected override bool Parse(string line)
		{
			if (line.StartsWith("s", StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}

			var fields = line.Split('\t');
			// The field count must match the schema's count exactly; a short or long line is
			// reported, not padded.
			if (fields.Length != current.Count())
			{
				return Issues.AddFieldCountIssue(current.Count(), fields.Length, line);
			}

			return FlowMonitorSchemaPopulate(fields, line);
		}

		/// <summary>
		/// The source, destination, next hop and device IPs must parse or the line is reported,
		/// while numeric fields that fail TryParse become 0. The source and destination ports come
		/// from fields 9 and 10.
		/// </summary>
		protected bool FlowMonitorSchemaPopulate(string[] fields, string line)
		{
			IPAddress tmpIP;
			if (!IPAddress.TryParse(fields[0], out tmpIP))
			{
				return Issues.AddIssue("Source IP", fields[0], line);
			}
			int tmpInt;
			int.TryParse(fields[9], out tmpInt);
			
			current.SourceIPPort = new IPEndPoint(tmpIP, tmpInt);
			if (!IPAddress.TryParse(fields[1], out tmpIP))
			{
				return Issues.AddIssue("Destination IP", fields[1], line);
			}
			int.TryParse(fields[10], out tmpInt);
			current.DestinationIPPort = new IPEndPoint(tmpIP, tmpInt);
			if (!IPAddress.TryParse(fields[2], out tmpIP))
			{
				return Issues.AddIssue("Next Hop IP", fields[2], line);
			}
			
			current.NextHopIP = tmpIP;
			int.TryParse(fields[3], out tmpInt);
			current.Input = tmpInt;
			int.TryParse(fields[4], out tmpInt);
			current.Output = tmpInt;
			long tmpLong;
			long.TryParse(fields[5], out tmpLong);
			current.Packets = tmpLong;
			long.TryParse(fields[6], out tmpLong);
			current.Size = tmpLong;
			DateTime tmpDT;
			if (!TryDateTime(fields[7], "yyyy-MM-dd HH:mm:ss.fff", out tmpDT))
			{
				return Issues.AddIssue("DateTime", fields[7], line);
			}
			current.DateTime = tmpDT;
			int.TryParse(fields[11], out tmpInt);
			current.TcpFlags = tmpInt;
			int.TryParse(fields[12], out tmpInt);
			current.IPProtocol = tmpInt;
			int.TryParse(fields[13], out tmpInt);
			current.TOS = tmpInt;
			int.TryParse(fields[14], out tmpInt);
			current.DestinationAS = tmpInt;
			int.TryParse(fields[15], out tmpInt);
			current.SourceAS = tmpInt;
			int.TryParse(fields[16], out tmpInt);
			current.DestinationMask = tmpInt;
			int.TryParse(fields[17], out tmpInt);
			current.SourceMask = tmpInt;
			if (!IPAddress.TryParse(fields[18], out tmpIP))
			{
				return Issues.AddIssue("Device IP", fields[18], line);
			}
			current.DeviceIP = tmpIP;
			// Field 7 is the start, in yyyy-MM-dd HH:mm:ss.fff, and field 8 the end, read with the
			// TryDateTime overload that takes no format. For example, 12:00:00.000 to 12:00:02.500
			// gives a Duration of 2.5 seconds.
			if (!TryDateTime(fields[8], out tmpDT))
			{
				return Issues.AddIssue("Last DateTime", fields[8], line);
			}
			current.Duration = tmpDT - current.DateTime;

			return true;
		}
	}
}
