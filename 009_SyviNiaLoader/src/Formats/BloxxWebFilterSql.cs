/*
 * Maps one SQL row, given as an object array, onto the single record that Open creates and Close
 * drops, reading columns by fixed position; column 0 is not read. Detect accepts every source.
 */
using System;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	[FormatInfo("Bloxx", "Web Filter", "")]
	[FormatSchema(typeof(BloxxWebFilterSqlSchema))]
	[Serializable]
	public class BloxxWebFilterSql : SQLFormat
	{
		protected BloxxWebFilterSqlSchema current;

		public override object Current { get { return current; } }

		public override bool Open()
		{
			current = new BloxxWebFilterSqlSchema();
			return base.Open();
		}

		public override void Close()
		{
			base.Close();
			current = null;
		}

		public override bool Detect()
		{
			return true;
		}

		protected override bool Parse(object[] fields)
		{
			DateTime dateTime;
			// A bad timestamp or IP address records an issue and returns its result. The numeric
			// columns below use Parse, so malformed values there throw instead.
			if (!LoaderSupport.TryDateTime(fields[1].ToString(), UserDateTimeFormat, out dateTime))
				return Issues.AddIssue("DateTime", fields[1].ToString());
			current.DateTime = dateTime;

			current.User = fields[2].ToString();
			// Double quotes are trimmed only from the ends of the group and category text.
			current.Groups = fields[3].ToString().Trim('"');
			current.BlockReason = fields[10].ToString();
			current.Category = fields[12].ToString().Trim('"');

			System.Net.IPAddress ip;
			if (!System.Net.IPAddress.TryParse(fields[4].ToString(), out ip))
				return Issues.AddIssue("IP Address", fields[4].ToString());
			current.IPAddress = ip;

			WebAddress address;
			// Falls back to an "invalid:"-prefixed address, then to WebAddress.Invalid if even
			// that fails.
			if (!WebAddress.TryParse(fields[5].ToString(), out address) &&
				!WebAddress.TryParse("invalid:" + fields[5], out address))
				address = WebAddress.Invalid;
			current.Site = address;

			current.Duration = LoaderSupport.ConvertMilliToTimeSpan(fields[7].ToString());
			current.CacheHit = Int32.Parse(fields[8].ToString());
			current.Blocked = Int32.Parse(fields[9].ToString());
			current.Size = Int64.Parse(fields[6].ToString());
			current.BlockCategory = Int32.Parse(fields[11].ToString());

			// Rows carry no zone field, so the offset is set to zero.
			current.TimeOffset = TimeSpan.Zero;

			return true;
		}
	}
}
