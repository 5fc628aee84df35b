/*
 * Reads access-report lines made of space-separated key=value pairs into one schema object, which
 * Open creates, Close releases and every Parse call overwrites. Detect accepts a source whose
 * first line starts with "id=". Parse fills the schema through Extract and Field, rejecting the
 * line with an Issue when the time or firewall address cannot be parsed.
 */
namespace SyviNia.Loader.Formats
{
	using System;
	using System.IO;
	using System.Net;
	using SyviNia.Library;
	using SyviNia.Loader.Formats.Schemas;

	[FormatInfo("Juniper", "WELF-SRC-2_Access Report", "")]
	[FormatSchema(typeof(JuniperWELFSRC2AccessReportSchema))]
	[Serializable]
	public class JuniperWELFAccessReportLogFormat : KeyValueFormat
	{
		public JuniperWELFAccessReportLogFormat() { }

		private JuniperWELFSRC2AccessReportSchema current;

		public override Object Current
		{
			get
			{
				return current;
			}
		}

		public override Boolean Open()
		{
			current = new JuniperWELFSRC2AccessReportSchema();
			return base.Open();
		}

		public override void Close()
		{
			base.Close();
			current = null;
		}

		public override Boolean Detect()
		{
			try
			{
				using (StreamReader reader = new StreamReader(GetStream()))
				{
					String line = reader.ReadLine();
					return line.StartsWith("id=", StringComparison.Ordinal);
				}
			}
			catch (Exception e)
			{
				Issues.Add(new Issue(e));
				return false;
			}
		}

		protected override Boolean Parse(String line)
		{
			// Any exception thrown while parsing is recorded as an Issue, and the line is rejected
			// instead of the exception propagating.
			try
			{
				Extract(line, " ", "=", '\0', '"', false, false);

				current.Id = Field("id");

				DateTime date = DateTime.MinValue;
				if (!TryDateTime(Field("time"), out date))
				{
					return Issues.AddIssue("DateTime", Field("time"), line);
				}
				current.DateTime = date;

				Int32 val = 0;
				// Priority is read from the "pri" field.
				if (!Int32.TryParse(Field("pri"), out val))
				{
					val = 0;
				}
				current.Priority = val;

				IPAddress ipaddr = IPAddress.Any;
				if (!IPAddress.TryParse(Field("fw"), out ipaddr))
				{
					return Issues.AddIssue("Firewall IP", Field("fw"), line);
				}
				current.Firewall = ipaddr;

				current.VPN = Field("vpn");
				current.User = Field("user");
				current.Realm = Field("realm");

				// Roles are comma-separated: " a, b,,c" yields a, b and c, because empty entries
				// are dropped and each entry is trimmed.
				String[] roles = Field("roles").Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				for (Int32 i = 0; i < roles.Length; i++)
				{
					roles[i] = roles[i].Trim();
				}
				current.UserRoles = roles;

				current.Protocol = Field("proto");

				// Unlike fw, an unparsable source or destination falls back to IPAddress.Any
				// instead of rejecting the line.
				if (!IPAddress.TryParse(Field("src"), out ipaddr))
				{
					ipaddr = IPAddress.Any;
				}
				current.SourceIP = ipaddr;

				if (!IPAddress.TryParse(Field("dst"), out ipaddr))
				{
					ipaddr = IPAddress.Any;
				}
				current.DestinationIP = ipaddr;

				current.Dstname = Field("dstname");
				current.Type = Field("type");
				current.Op = Field("op");

				WebAddress webAddr = WebAddress.Invalid;
				if (!WebAddress.TryParse(Field("arg"), out webAddr))
				{
					webAddr = WebAddress.Parse("invalid:" + Field("arg")); // hack
				}
				current.Site = webAddr;

				current.Result = Field("result");

				Int64 lval;
				if (!Int64.TryParse(Field("sent"), out lval))
				{
					lval = 0;
				}
				current.Sent = lval;

				if (!Int64.TryParse(Field("rcvd"), out lval))
				{
					lval = 0;
				}
				current.Rcvd = lval;

				// Size is sent plus received bytes. The duration below is whole seconds converted
				// to ticks.
				current.Size = current.Sent + current.Rcvd;
				current.Agent = Field("agent");

				if (!Int64.TryParse(Field("duration"), out lval))
				{
					lval = 0;
				}
				current.Duration = new TimeSpan(lval * TimeSpan.TicksPerSecond);

				current.Message = Field("msg");
				return true;
			}
			catch (Exception e)
			{
				Issues.Add(new Issue(e));
				return false;
			}
		}
	}
}
