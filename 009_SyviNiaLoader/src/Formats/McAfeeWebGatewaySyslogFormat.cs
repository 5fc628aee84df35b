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
	[FormatInfo("McAfee", "WebGateway SIEM")]
	[FormatSchema(typeof(McAfeeWebGatewaySchema))]
	public class McAfeeWebGatewaySyslogFormat : KeyValueFormat
	{
		private McAfeeWebGatewaySchema current;

		/// <summary>
		/// Initializes a new instance of the <see cref="McAfeeWebGatewaySyslogFormat"/> class.
		/// </summary>
		public McAfeeWebGatewaySyslogFormat()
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
					return sr.ReadLine().Contains("time_stamp=");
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

			// Anything before the first key (the syslog prefix) is dropped, and lines without
			// time_stamp are skipped.
			int i = line.IndexOf("time_stamp=");
			if (i == -1)
				return false;
			// fix for bad message construction by McAfee Web Gateway Syslog messages
			if (line.IndexOf("\"time_stamp=\"") > -1)
				line = line.Replace(@"time_stamp=""", "time_stamp=");
			line = line.Substring(i);

			this.Extract(line, "|", "=", '\0', '"', false, false);

			DateTime dt = DateTime.MinValue;
			// Values may come wrapped in quotes, '+' or brackets, so these are trimmed before
			// parsing.
			if (!LoaderSupport.TryLongDateTime(this.Field("time_stamp").Trim('"', '+', '[', ']'), out dt, ' '))
				return this.Issues.AddIssue("DateTime", this.Field("time_stamp").Trim('+').Trim('[', ']'), this.OriginalLogLine);
			this.current.DateTime = dt;

			if (!LoaderSupport.TryParseUnixTime(this.Field("unix_epoch").Trim('"', '+'), out dt))
				dt = DateTime.MinValue;
			this.current.UnixEpoch = dt;

			TimeSpan elapsedTime = TimeSpan.Zero;
			if (!TimeSpan.TryParse(this.Field("elapsed_time").Trim('"', '+'), out elapsedTime))
				elapsedTime = TimeSpan.Zero;
			this.current.ElapsedTime = elapsedTime;

			this.current.HttpVersion = "";
			this.current.User = this.Field("auth_user").Trim('"', '+');
			this.current.NextProxyName = this.Field("next_proxy_name").Trim('"', '+');
			this.current.MediaType = this.Field("media_type").Trim('"', '+');
			this.current.Method = this.Field("method").Trim('"', '+');
			this.current.StatusCode = this.Field("status_code").Trim('"', '+');
			this.current.ReputationLevel = this.Field("rep_level").Trim('"', '+');
			this.current.BlockResult = this.Field("block_res").Trim('"', '+');
			this.current.VirusName = this.Field("virus_name").Trim('"', '+');
			this.current.UserAgent = this.Field("user_agent").Trim('"', '+');
			this.current.Application = this.Field("application_name").Trim('"', '+');
			this.current.Policy = this.Field("policy").Trim('"', '+');
			this.current.Rule = this.Field("rule").Trim('"', '+');
			this.current.BlockReason = this.Field("block_reason").Trim('"', '+');

			IPAddress ipa = IPAddress.Any;
			if (!IPAddress.TryParse(this.Field("src_ip").Trim('"', '+'), out ipa))
				ipa = IPAddress.Any;
			this.current.SourceIP = ipa;
			ipa = IPAddress.None;
			if (!IPAddress.TryParse(this.Field("dst_ip").Trim('"', '+'), out ipa))
				ipa = IPAddress.Any;
			this.current.DstIP = ipa;

			long bytesToClient = 0;
			if (!long.TryParse(this.Field("bytes_to_client").Trim('"', '+'), out bytesToClient))
				bytesToClient = 0;
			this.current.BytesToClient = bytesToClient;

			long bytesFromClient = 0;
			if (!long.TryParse(this.Field("bytes_from_client").Trim('"', '+'), out bytesFromClient))
				bytesFromClient = 0;
			this.current.BytesFromClient = bytesFromClient;

			this.current.Size = this.current.BytesToClient + this.current.BytesFromClient;

			WebAddress wa = WebAddress.None;
			string x = this.Field("url").Trim('"', '+');
			if (x != "" && !WebAddress.TryParse(x, out wa))
				wa = WebAddress.Parse("invalid:" + x);
			this.current.Site = wa;
			this.current.Categories = LoaderSupport.Trim(this.Field("categories").Trim('"', '+').Split(','), ' ');
			wa = WebAddress.None;
			x = this.Field("referer").Trim('"', '+');
			if (x != "" && !WebAddress.TryParse(x, out wa))
				wa = WebAddress.Parse("invalid:" + x);
			this.current.Referrer = wa;
			int port = 0;
			if (!int.TryParse(this.Field("url_port").Trim('"', '+'), out port))
				port = 0;
			// The port is stored on the site after it is assigned, so it also applies when the
			// site is WebAddress.None.
			this.current.Site.Port = port;

			return true;
		}
	}
}
