using System;

using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// Log Parser for ServGate Event logs
	/// </summary>
	[Serializable][FormatSchema(typeof(ServgateEventSchema))]
	[FormatInfo("ServGate", "SGOS v4.5 - Event Log", "")]
	public class ServgateEvent : ServgateBase
	{	
		/// <summary>
		/// Process each line's data
		/// </summary>
		/// <param name="fields">Array of fields</param>
		/// <returns>LogRow object of the data for this log's schema</returns>
		protected sealed override object Process(string[] fields)
		{
			ServgateEventSchema record = new ServgateEventSchema();

			record.DateTime = ConvertDate(fields[1]);
			// Field 7 is kept whole as the message; it is not split into tags.
			record.Message = fields[7];

			record.ID = fields[0];
			record.Firewall = fields[2];
			int priority, logCategory;
			if (int.TryParse(fields[3], out priority)) {
				record.Priority = priority;
			} else {
				Issues.AddIssue("Priority", fields[3], line);
				return null;
			}
			record.User = fields[4];
			record.Vpn = fields[5];
			record.Type = fields[6];
			// The log category comes last in field 8, after the message.
			if (int.TryParse(fields[8], out logCategory)) {
				record.LogCategory = logCategory;
			} else {
				Issues.AddIssue("Log Catgegory", fields[8], line);
				return null;
			}
				
			return record;
		}

		/// <summary>
		/// Return prefix value that begins each line
		/// </summary>
		protected override string Prefix {
			get {return "<133>";}
		}

		/// <summary>
		/// Return expected number of fields
		/// </summary>
		protected sealed override int ExpectedFields
		{
			get {return 9;}
		}
	}

	/// <summary>
	/// Log Parser for ServGate Event logs with log category <157>
	/// </summary>
	/// <remarks>
	/// Inherited from <see cref="SyviNia.Loader.Formats.ServgateEvent">SyviNia.Loader.Formats.ServgateEvent</see>
	/// </remarks>
	[Serializable][FormatSchema(typeof(ServgateEventSchema))]
	[FormatInfo("ServGate", "SGOS v4.5 - Event Log <157>", "")]
	public class ServgateEvent157 : ServgateEvent
	{
		/// <summary>
		/// Return prefix value that begins each line
		/// </summary>
		protected override string Prefix {
			get {return "<157>";}
		}
	}
}
