/*
 * Converts MIMEsweeper for Web W3 log lines into one reused MAILSweeperForWebSchema record,
 * reading fields by header name. The request path is rebuilt into a full address, using the server
 * IP when needed, and the first field that fails to parse is reported as an issue.
 */
using System;
using System.Globalization;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	[Serializable]
	[FormatInfo("MIMESweeper", "MIMEsweeper for Web", "5.0")]
	[W3Software("MIMEsweeper for Web")]
	[FormatSchema(typeof(MAILSweeperForWebSchema))]
	public class MAILSweeperForWebFormat : W3Format
	{
		#region Constructor

		public MAILSweeperForWebFormat()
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
		private MAILSweeperForWebSchema current;
		#endregion

		#region Control Override

		public override bool Open()
		{
			current = new MAILSweeperForWebSchema();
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
			// A date or time that does not match is reported as an issue,
			// as the fields below are.
			string dateText = string.Format("{0} {1}", this["date"], this["time"]);
			DateTime dateTime;
			// Date and time are joined and must match the pattern exactly, read with the invariant
			// culture.
			if (!DateTime.TryParseExact(dateText, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
				return Issues.AddIssue("date", dateText, line);
			current.DateTime = dateTime;
			current.User = this["cs-username"];

			string addr = this["cs-uri-stem"];
			if (addr.EndsWith(":443", StringComparison.Ordinal))
				addr = "https://" + addr + "/";
			if (addr.StartsWith("http:///", StringComparison.Ordinal))
				addr = "/" + addr.Remove(0, 8);
			if (addr.StartsWith("/", StringComparison.Ordinal))
				addr = "http://" + this["s-ip"] + addr;

			current.Site = WebAddress.ParseManual(addr);

			int status;
			if (!int.TryParse(this["sc-status"], out status))
				return Issues.AddIssue("sc-status", this["sc-status"], line);

			current.Status = status;

			IPAddress serverIP;
			IPAddress clientIP;

			// A "-" size is stored as 0; a null field fails long.TryParse and is reported.
			if (this["bytes"] != null && this["bytes"] == "-")
			{
				current.Size = 0;
			}
			else
			{
				long size;
				if (!long.TryParse(this["bytes"], out size))
					return Issues.AddIssue("bytes", this["bytes"], line);

				current.Size = size;
			}


			if (!IPAddress.TryParse(this["s-ip"], out serverIP))
				return Issues.AddIssue("s-ip", this["s-ip"], line);

			current.ServerIP = serverIP;

			if (!IPAddress.TryParse(this["c-ip"], out clientIP))
				return Issues.AddIssue("c-ip", this["c-ip"], line);

			current.ClientIP = clientIP;

			return true;
		}
		#endregion
	}
}
