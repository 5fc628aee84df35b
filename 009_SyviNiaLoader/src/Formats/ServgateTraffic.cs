using System;
using System.Net;

using SyviNia.Loader;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// Log Parser for ServGate Traffic logs
	/// </summary>
	[Serializable][FormatSchema(typeof(ServgateTrafficSchema))]
	[FormatInfo("ServGate", "SGOS v4.5 - Traffic Log", "")]
	public class ServgateTraffic : ServgateBase
	{	
		/// <summary>
		/// This field is never read in the code shown here.
		/// </summary>
		private ServgateTrafficSchema current = new ServgateTrafficSchema();

		/// <summary>
		/// Process each line's data
		/// </summary>
		/// <param name="fields">Array of fields</param>
		/// <returns>LogRow object of the data for this log's schema</returns>
		protected sealed override object Process(string[] fields)
		{
			ServgateTrafficSchema record = new ServgateTrafficSchema();

			record.DateTime = ConvertDate(fields[1]);

			IPEndPoint source;
			// Address and port sit in separate fields (9 with 14, 10 with 15) and are joined as
			// "address:port" for parsing.
			string s0 = fields[9]+":"+fields[14];
			if (LoaderSupport.TryParseIPEndPoint(s0, out source)) {
				record.SourceIPPort  = source;
			} else {
				Issues.AddIssue("Source IP EndPt", s0, line);
				return null;
			}
			IPEndPoint destination;
			string s1 = fields[10]+":"+fields[15];
			if (LoaderSupport.TryParseIPEndPoint(s1, out destination)) {
				record.DestinationIPPort = destination;
			} else {
				Issues.AddIssue("Destination IP EndPt", s1, line);
				return null;
			}
			long size;
			if (long.TryParse(fields[8], out size)) {
				record.Size  = size;
			} else {
				Issues.AddIssue("Size", fields[8], line);
				return null;
			}

			record.ID = fields[0];
			record.Firewall = fields[2];
			int priority;
			if (int.TryParse(fields[3], out priority)) {
				record.Priority  = priority;
			} else {
				Issues.AddIssue("Priority", fields[3], line);
				return null;
			}
			record.Rule = fields[4];
			record.Protocol = fields[5];
			int duration;
			if (int.TryParse(fields[6], out duration)) {
				// Duration is in milliseconds; one millisecond is 10000 ticks, so 1500 becomes
				// 15000000 ticks, or 1.5 s. The long literal stops the product from overflowing
				// int.
				record.Duration  = new TimeSpan(duration * 10000L);
			} else {
				Issues.AddIssue("Duration", fields[6], line);
				return null;
			}
			long bytesSent;
			if (long.TryParse(fields[7], out bytesSent)) {
				record.BytesSent = bytesSent;
			} else {
				Issues.AddIssue("Bytes Sent", fields[7], line);
				return null;
			}
			int sessionID;
			if (int.TryParse(fields[11], out sessionID)) {
				record.SessionID = sessionID;
			} else {
				Issues.AddIssue("Session ID", fields[11], line);
				return null;
			}
			int subID;
			if (int.TryParse(fields[12], out subID)) {
				record.SubID = subID;
			} else {
				Issues.AddIssue("Sub ID", fields[12], line);
				return null;
			}
			record.Status = fields[13];
			int logCategory;
			if (int.TryParse(fields[16], out logCategory)) {
				record.LogCategory = logCategory;
			} else {
				Issues.AddIssue("Log Category", fields[16], line);
				return null;
			}

			return record;
		}

		/// <summary>
		/// Return prefix value that begins each line
		/// </summary>
		protected override string Prefix {
			get {return "<134>";}
		}

		/// <summary>
		/// Return expected number of fields
		/// </summary>
		protected sealed override int ExpectedFields
		{
			get {return 17;}
		}
	}

	/// <summary>
	/// Log Parser for ServGate Traffic logs with log category <158>
	/// </summary>
	/// <remarks>
	/// Inherited from <see cref="SyviNia.Loader.Formats.ServgateTraffic">SyviNia.Loader.Formats.ServgateTraffic</see>
	/// </remarks>
	[Serializable][FormatSchema(typeof(ServgateTrafficSchema))]
	[FormatInfo("ServGate", "SGOS v4.5 - Traffic Log <158>", "")]
	public sealed class ServgateTraffic158 : ServgateTraffic
	{
		/// <summary>
		/// Return prefix value that begins each line
		/// </summary>
		protected override string Prefix {
			get {return "<158>";}
		}
	}
}
