using System;
using System.Collections.Generic;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// Tab-separated, 11 columns, or 10 when one column is absent.
	/// </summary>
	[Serializable]
	[FormatInfo("MIMESweeper", "Web Appliance", "")]
	[FormatSchema(typeof(MIMESweeperWebApplianceSchema))]
	public class MIMESweeperWebAppliance : TextFormat
	{

		public override object Current
		{
			get
			{
				return current;
			}
		}
		private MIMESweeperWebApplianceSchema current;

		#region Control override

		public override bool Open()
		{
			current = new MIMESweeperWebApplianceSchema();
			return base.Open();
		}

		public override void Close()
		{
			base.Close();
			current = null;
		}
		#endregion

		#region Detect

		public override bool Detect()
		{
			try
			{
				using (System.IO.StreamReader sr = new System.IO.StreamReader(GetStream()))
					return (sr.ReadLine().Split('\t').Length == 11);
			}
			catch (Exception e)
			{
				Issues.Add(new Issue(e));
				return false;
			}
		}
		#endregion

		#region Parse

		protected override bool Parse(string line)
		{
			DateTime temp;
			string[] fields = LoaderSupport.ExtractStrings(line, "\t");

			// DateTime.TryParse uses the current culture.
			if (!DateTime.TryParse(fields[0] + " " + fields[1], out temp))
				return Issues.AddIssue("DateTime", fields[0] + " " + fields[1], line);
			current.DateTime = temp;

			// In some cases they haven't implement the Exception column which screws up
			// everything, so that we can parse them properly insert a dummy field in its
			// place so we still have 11 columns.
			if (fields.Length == 10)
				fields = LoaderSupport.InsertAField(fields, 2, "0");

			// After the insert, a 10-column line has status code 0, and each later field sits one
			// index higher.
			int retnum;
			if (!int.TryParse(fields[2], out retnum))
				return Issues.AddIssue("Status Code", fields[2], line);
			current.StatusCode = retnum;

			long number;
			if (!long.TryParse(fields[3], out number))
				return Issues.AddIssue("Request Size", fields[3], line);
			current.RequestSize = number;

			if (!long.TryParse(fields[4], out number))
				return Issues.AddIssue("Size", fields[4], line);
			current.Size = number;

			IPAddress clientIP;
			if (!IPAddress.TryParse(fields[5], out clientIP))
				return Issues.AddIssue("Client IP", fields[5], line);
			current.ClientIp = clientIP;
			current.ClientDns = fields[6];

			IPAddress serverIP;
			if (!IPAddress.TryParse(fields[7], out serverIP))
				return Issues.AddIssue("Server IP", fields[7], line);
			current.ServerIp = serverIP;

			List<string> cats = new List<string>();
			// Categories are split on ',' and quotes are trimmed from both ends, e.g. "News" and
			// 'Sport' become News and Sport.
			foreach (string cat in fields[8].Split(','))
				cats.Add(cat.Trim('"', '\''));
			current.Category = cats.ToArray();

			current.User = fields[9].Trim('"');

			WebAddress addr;
			// First we simply try to parse it the normal way
			if (!WebAddress.TryParse(fields[10], out addr))
				//if that fails we tell it it's a invalid URI (cause it is most likely missing the protocol)
				//and it will be attempted fixed automatically.
				if (!WebAddress.TryParse("invalid:" + fields[10], out addr))
					// failsafe for if it still fails for some reason
					addr = WebAddress.Invalid;
			current.Site = addr;

			// Times in this log are stored with no offset.
			current.TimeOffset = TimeSpan.Zero;

			return true;
		}
		#endregion
	}
}
