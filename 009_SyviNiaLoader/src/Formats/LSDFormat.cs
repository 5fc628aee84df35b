/*
 * Reads tab-separated bandwidth log lines into one LSDSchema record that Open creates, each Parse
 * call overwrites and Current exposes; Close drops the record once the base class has closed.
 */
using System;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	[Serializable]
	[FormatInfo("LSD", "Bandwidth", "1.0")]
	[FormatSchema(typeof(LSDSchema))]
	public class LSDFormat : TextFormat
	{
		#region Constructor

		public LSDFormat()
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
		private LSDSchema current;
		#endregion

		#region Control Override

		public override bool Open()
		{
			current = new LSDSchema();
			return base.Open();
		}

		public override void Close()
		{
			base.Close();
			current = null;
		}
		#endregion

		#region Parse

		protected override bool Parse(string line)
		{
			string[] data = line.Split('\t');
			DateTime dt;

			// Ten columns are needed because indexes 0 to 9 are read below; any extra columns are
			// ignored.
			if (data.Length < 10)
				return Issues.AddFieldCountIssue(10, data.Length, line);

			// Date and time sit in separate columns and are joined with a space to match the
			// pattern.
			string temp = data[0] + " " + data[1];
			if (!TryDateTime(temp, "yyyy-MM-dd HH:mm:ss", out dt))
				return Issues.AddIssue("DateTime", temp, line);

			current.DateTime = dt;

			current.Duration = LoaderSupport.ConvertMilliToTimeSpan(data[2]);

			IPEndPoint ip;
			// Address and port are in separate columns, 3 and 5 for the source and 4 and 6 for the
			// destination, and are joined as "address:port".
			LoaderSupport.TryParseIPEndPoint(data[3] + ":" + data[5], out ip);
			current.SourceIPPort = ip;
			LoaderSupport.TryParseIPEndPoint(data[4] + ":" + data[6], out ip);
			current.DestinationIPPort = ip;

			long bytes;
			// A value that does not parse leaves bytes at 0, so Size is the sum of whatever did
			// parse; for example, 1200 and 300 give 1500.
			long.TryParse(data[7], out bytes);
			current.StoCbytes = bytes;
			long.TryParse(data[8], out bytes);
			current.CtoSbytes = bytes;
			current.Size = current.StoCbytes + current.CtoSbytes;

			current.DisconnectType = data[9];

			return true;
		}
		#endregion
	}
}
