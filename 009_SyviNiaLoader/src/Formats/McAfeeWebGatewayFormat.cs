/*
 * Reads space-separated web gateway log lines whose columns are named by "#" header lines and
 * looks up each value by column name. Each data line fills the one reused schema object returned
 * by Current. Only an unreadable time stamp rejects the line; every other field falls back to an
 * empty, zero or "any" value. A header that matches one known column list is checked against the
 * first data lines and re-indexed with "policy" placed third when the source address column does
 * not hold an address.
 */
using System;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// SyviNia log file format for McAfee Web Gateway.
	/// </summary>
	[Serializable]
	[FormatInfo("McAfee", "WebGateway", "7.0.2")]
	[FormatSchema(typeof(McAfeeWebGatewaySchema))]
	public class McAfeeWebGatewayFormat : IndexedFormat
	{
		private McAfeeWebGatewaySchema current;
		/// <summary>
		/// Set while the last header had the known column list that ends in "policy". Cleared once
		/// the column order has been replaced.
		/// </summary>
		private bool BadHeader = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="McAfeeWebGatewayFormat"/> class.
		/// </summary>
		public McAfeeWebGatewayFormat()
		{
		}

		/// <summary>
		/// Gets the current record.
		/// </summary>
		/// <value>The current record.</value>
		public override object Current
		{
			get
			{
				return this.current;
			}
		}

		/// <summary>
		/// Opens this loader instance (opens the file etc.)
		/// </summary>
		/// <returns>True if successful otherwise false</returns>
		public override bool Open()
		{
			this.current = new McAfeeWebGatewaySchema();
			this.BadHeader = false;
			return base.Open();
		}

		/// <summary>
		/// Closes the currently open log file (cleans up etc.)
		/// </summary>
		public override void Close()
		{
			base.Close();
			this.current = null;
		}

		/// <summary>
		/// Determines whether this class can correctly parse the log file.
		/// </summary>
		/// <returns>True if the log file matches this format.</returns>
		public override bool Detect()
		{
			try
			{
				using (StreamReader sr = new StreamReader(this.GetStream()))
					return sr.ReadLine().StartsWith("#", StringComparison.Ordinal);
			}
			catch (Exception e)
			{
				Issues.Add(new Issue(e));
				return false;
			}
		}

		/// <summary>
		/// Applies customised parsing to the supplied log line.
		/// </summary>
		/// <param name="line">The log line.</param>
		protected override bool Parse(string line)
		{
			if (line.Length == 0)
				return false;

			if (line.StartsWith("#", StringComparison.Ordinal))
			{
				// Header lines rebuild the column index and produce no record.
				line = line.TrimStart('#');
				this.BuildIndex(LoaderSupport.ExtractQuotes(line, " "));
				this.BadHeader = line.Contains("time_stamp \"auth_user\" src_ip status_code \"req_line\" \"categories\" \"rep_level\" \"media_type\" bytes_to_client bytes_from_client \"user_agent\" \"virus_name\" \"block_res\" \"application_name\" \"policy\"");
				return false;
			}

			string[] fields = LoaderSupport.ÜberExtract(line, " ");

			if (this.BadHeader)
			{
				IPAddress ip;
				// Under the flagged header, a source address column that does not parse shows that
				// the columns are out of order. The index is then rebuilt with "policy" third, and
				// the check stops.
				if (!IPAddress.TryParse(this.Get(fields, "src_ip"), out ip))
				{
					this.BuildIndex(LoaderSupport.ExtractQuotes(@"time_stamp ""auth_user"" ""policy"" src_ip status_code ""req_line"" ""categories"" ""rep_level"" ""media_type"" bytes_to_client bytes_from_client ""user_agent"" ""virus_name"" ""block_res"" ""application_name""", " "));
					this.BadHeader = false;
				}
			}

			// Extra space-split values are merged into the url column, or into user_agent when
			// there is no url column. With 17 values and 15 required columns, count is 2, so the
			// next value is appended twice, without spaces, and each appended value is removed.
			if (fields.Length > this.RequiredFieldCount)
			{
				int index = this.GetIndex("url");
				if (index >= 0)
					for (int i = 0, count = fields.Length - this.RequiredFieldCount; i < count; i++)
					{
						fields[index] += fields[index + 1];
						fields = LoaderSupport.RemoveAField(fields, index + 1);
					}
				else
				{
					index = this.GetIndex("user_agent");
					if (index >= 0)
						for (int i = 0, count = fields.Length - this.RequiredFieldCount; i < count; i++)
						{
							fields[index] += fields[index + 1];
							fields = LoaderSupport.RemoveAField(fields, index + 1);
						}
				}
			}

			DateTime dt = DateTime.MinValue;
			// The time stamp is the one required field, and the issue quotes the unmodified log
			// line.
			if (!LoaderSupport.TryLongDateTime(this.Get(fields, "time_stamp"), out dt, ' '))
				return this.Issues.AddIssue("DateTime", this.Get(fields, "time_stamp"), this.OriginalLogLine);
			this.current.DateTime = dt;

			if (!LoaderSupport.TryParseUnixTime(this.Get(fields, "unix_epoch"), out dt))
				dt = DateTime.MinValue;
			this.current.UnixEpoch = dt;

			TimeSpan elapsedTime = TimeSpan.Zero;
			if (!TimeSpan.TryParse(this.Get(fields, "elapsed_time"), out elapsedTime))
				elapsedTime = TimeSpan.Zero;
			this.current.ElapsedTime = elapsedTime;

			IPAddress ipa = IPAddress.Any;
			if (!IPAddress.TryParse(this.Get(fields, "src_ip"), out ipa))
				ipa = IPAddress.Any;
			this.current.SourceIP = ipa;
			// The None value is replaced by TryParse, so a destination address that does not parse
			// ends up as Any, the same as the source.
			ipa = IPAddress.None;
			if (!IPAddress.TryParse(this.Get(fields, "dst_ip"), out ipa))
				ipa = IPAddress.Any;
			this.current.DstIP = ipa;

			this.current.StatusCode = this.Get(fields, "status_code");

			long bytesToClient = 0;
			if (!long.TryParse(this.Get(fields, "bytes_to_client"), out bytesToClient))
				bytesToClient = 0;
			this.current.BytesToClient = bytesToClient;

			long bytesFromClient = 0;
			if (!long.TryParse(this.Get(fields, "bytes_from_client"), out bytesFromClient))
				bytesFromClient = 0;
			this.current.BytesFromClient = bytesFromClient;

			// Size is the total of the bytes sent to and received from the client.
			this.current.Size = this.current.BytesToClient + this.current.BytesFromClient;

			this.current.Method = this.Get(fields, "method");
			this.current.HttpVersion = "";
			WebAddress wa = WebAddress.Invalid;
			string url = this.Get(fields, "url");
			if (url == "")
			{
				url = this.Get(fields, "req_line");
				if (url != "")
				{
					string[] part = url.Split(' ');
					if (part.Length == 3)
					{
						if (this.current.Method == "")
							this.current.Method = part[0];
						if (this.current.HttpVersion == "")
							this.current.HttpVersion = part[2];
						url = part[1];
					}
					else if (part.Length == 2)
						if (part[0].Contains("/"))
						{
							url = part[0];
							if (this.current.HttpVersion == "")
								this.current.HttpVersion = part[1];
						}
						else
						{
							if (this.current.Method == "")
								this.current.Method = part[0];
							url = part[1];
						}
				}
			}
			// An address that fails to parse is stored with an "invalid:" prefix, so the raw text
			// is kept.
			if (!WebAddress.TryParse(url, out wa))
				wa = WebAddress.Parse("invalid:" + url);
			this.current.Site = wa;
			this.current.User = this.Get(fields, "auth_user");
			this.current.NextProxyName = this.Get(fields, "next_proxy_name");
			this.current.MediaType = this.Get(fields, "media_type");
			this.current.Categories = LoaderSupport.Trim(this.Get(fields, "categories").Split(','), ' ');
			this.current.ReputationLevel = this.Get(fields, "rep_level");
			this.current.BlockResult = this.Get(fields, "block_res");
			this.current.VirusName = this.Get(fields, "Virus_name");
			this.current.UserAgent = this.Get(fields, "user_agent");
			this.current.Application = this.Get(fields, "application_name");
			this.current.Policy = this.Get(fields, "policy");
			wa = WebAddress.None;
			string x = this.Get(fields, "referer");
			// An empty referer stays WebAddress.None instead of being parsed.
			if (x != "" && !WebAddress.TryParse(x, out wa))
				wa = WebAddress.Parse("invalid:" + x);
			this.current.Referrer = wa;
			this.current.Rule = this.Get(fields, "rule");

			return true;
		}
	}
}
