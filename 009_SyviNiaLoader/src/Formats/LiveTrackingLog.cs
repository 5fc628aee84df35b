/*
 * Turns each W3-style live tracking line into one reused SyviNiaLiveTrackingSchema record, reading
 * fields by header name through the base class indexer; Convert stops at the first date, time,
 * client IP, duration, size or URI that fails and reports it as an issue.
 */
using System;
using System.Globalization;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	[Serializable]
	[W3Software("SyviNia Live Tracking Log 2.2*")]
	[FormatInfo("SyviNia", "Live Tracking Log", "2.2")]
	[FormatSchema(typeof(SyviNiaLiveTrackingSchema))]
	public class LiveTrackingLog : W3Format
	{
		#region Constructor

		public LiveTrackingLog()
		{
		}

		#endregion

		#region Properties

		public override object Current
		{
			get
			{
				return current;
			}
		}
		private SyviNiaLiveTrackingSchema current;
		#endregion

		#region Control override

		public override bool Open()
		{
			current = new SyviNiaLiveTrackingSchema();
			return base.Open();
		}

		public override void Close()
		{
			base.Close();
			current = null;
		}

		#endregion

		#region Parse

		protected override bool Convert(string line)
		{
			string value;
			DateTime date;
			TimeSpan time;

			value = this["date"];
			if (!TryDateTime(value, "yyyy-MM-dd", out date))
				return Issues.AddIssue("date", value, line);

			value = this["time"];
			if (!TimeSpan.TryParse(value, out time))
				return Issues.AddIssue("time", value, line);

			// The time of day is added to midnight of the parsed date, so a time of "13:45:10"
			// gives that date at 13:45:10.
			current.DateTime = date.Date + time;

			value = this["c-ip"];
			IPAddress ip;
			if (!IPAddress.TryParse(value, out ip))
				return Issues.AddIssue("c-ip", value, line);

			current.UserIP = ip;

			value = this["time-taken"];
			// A bare number such as "5" is read as seconds, as the W3 format gives it; other values
			// such as "00:00:05" are read by TimeSpan.TryParse.
			double seconds;
			// NaN and values beyond the TimeSpan range go to TimeSpan.TryParse instead, because
			// TimeSpan.FromSeconds would throw on them.
			if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)
				&& !double.IsNaN(seconds) && Math.Abs(seconds) < TimeSpan.MaxValue.TotalSeconds)
				time = TimeSpan.FromSeconds(seconds);
			else if (!TimeSpan.TryParse(value, out time))
				return Issues.AddIssue("time-taken", value, line);

			current.Duration = time;

			value = this["bytes"];
			long bytes;
			if (!long.TryParse(value, out bytes))
				return Issues.AddIssue("bytes", value, line);

			current.Size = bytes;

			value = this["cs-uri"];

			WebAddress address;
			// A "-" means the line has no URI; it is stored as WebAddress.Invalid instead of being
			// reported.
			if (value == "-")
			{
				address = WebAddress.Invalid;
			}
			else
			{
				//fix for %20 in the URL
				if (!WebAddress.TryParse(value.Replace(" ", ""), out address))
					return Issues.AddIssue("cs-uri", value, line);
			}
			current.Site = address;

			// These extension fields are copied exactly as the indexer returns them, with no
			// check.
			current.User = this["x-user"];
			current.Alert = this["x-alert"];
			current.Protocol = this["x-protocol"];
			current.Destination = this["x-destination"];
			current.Subject = this["x-subject"];

			return true;
		}
		#endregion
	}
}
