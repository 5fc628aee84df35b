/*
 * Converts BlueCoat W3C streaming-media log lines into one BlueCoatW3CStreamContentSchema record.
 * Open creates the record, Convert refills it for each line and Close releases it. Detect accepts
 * a file whose first #Fields: header in its first ten lines names a player column. Convert copies
 * text columns as they are and turns second counts into TimeSpans. It then parses the date,
 * counters, addresses and channel URL in that order, returning at the first failure, and finally
 * builds Site from the cs-uri columns.
 */
using System;
using System.Net;
using SyviNia.Library;
using System.IO;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// BlueCoat W3C Streaming Content format
	/// </summary>
	[Serializable, FormatSchema(typeof(Schemas.BlueCoatW3CStreamContentSchema)), 
	FormatInfo("BlueCoat", "BlueCoat W3C Streaming Content Log", "-")]
	public class BlueCoatW3CStreamContent : W3Format
	{
		Schemas.BlueCoatW3CStreamContentSchema current;

		public BlueCoatW3CStreamContent() : base() {}

		public override object Current
		{
			get
			{
				return this.current;
			}
		}

		/// <summary>
		/// The record is created before base.Open runs, so it exists even when base.Open reports
		/// failure.
		/// </summary>
		public override bool Open()
		{
			current = new Schemas.BlueCoatW3CStreamContentSchema();
			return base.Open ();
		}

		public override void Close()
		{
			// The base class is closed first, and the record is cleared afterwards.
			base.Close ();
			this.current = null;
		}

		public override bool Detect()
		{
			try
			{
				using (StreamReader reader = new StreamReader(LoaderSupport.GetStream(this.ConnectionString)))
				{
					// Any exception while reading is stored in Issues and reported as not
					// detected.
					for (int i = 0; i < 10; i ++)
					{
						string logLine = reader.ReadLine();

						if (logLine.StartsWith("#Fields:"))
							return logLine.Contains("c-playerlanguage") || logLine.Contains("c-playerid") || logLine.Contains("c-playerversion");
					}

					return false;
				}
			}
			catch (Exception ex)
			{
				this.Issues.Add(new Issue(ex));
				return false;
			}
		}

		/// <summary>
		/// Converts the W3C W3Fields array into the specified object.
		/// </summary>
		
		protected override bool Convert(string line)
		{
			current.AudioCodec = this["audiocodec"];
			current.CDns = this["c-dns"];
			current.CPlayerVersion = this["c-playerversion"];
			current.CPlayerLanguage = this["c-playerlanguage"];
			current.CPlayerId = this["c-playerid"];
			current.CStatus = this["c-status"];
			current.CsUserAgent = this["cs(User-Agent)"];
			current.CsReferer = this["cs(Referer)"];
			current.CHostExe = this["c-hostexe"];
			current.CHostExeVer = this["c-hostexever"];
			current.COS = this["c-os"];
			current.COSVersion = this["c-osversion"];
			current.CCPU = this["c-cpu"];
			current.Transport = this["transport"];
			current.VideoCodec = this["videocodec"];
			current.SDns = this["s-dns"];
			current.XCacheInfo = this["x-cache-info"];
			current.User = this["x-cache-user"];
			current.Protocol = this["protocol"];

			// These four columns pass through LoaderSupport.ConvertSecondsToTimeSpan, and
			// TimeOffset is always set to zero.
			current.CStartTime = LoaderSupport.ConvertSecondsToTimeSpan(this["c-starttime"]);
			current.XDuration = LoaderSupport.ConvertSecondsToTimeSpan(this["x-duration"]);
			current.FileLength = LoaderSupport.ConvertSecondsToTimeSpan(this["filelength"]);
			current.CTotalBufferTime = LoaderSupport.ConvertSecondsToTimeSpan(this["c-totalbuffertime"]);
			current.TimeOffset = new TimeSpan(0);

			// Date time parse
			DateTime dt;
			if (!LoaderSupport.TryDateTime(this["date"] + " " + this["time"], out dt))
				return this.Issues.AddIssue("date/time", this["date"] + " " + this["time"], line);
			current.DateTime = dt;

			// numeric parses
			long number;
			IPAddress sip;
			WebAddress site;

			// Every counter from here on must parse as a long. There is no fallback for - or empty
			// text, so either one stops the line with an issue naming the field.
			if (!long.TryParse(this["avgbandwidth"], out number))
				return this.Issues.AddIssue("AverageBandwidth", this["avgbandwidth"], line);
			current.AvgBandwidth = number;

			if (!long.TryParse(this["filesize"], out number))
				return this.Issues.AddIssue("Size", this["filesize"], line);
			current.Size = number;

			if (!long.TryParse(this["c-rate"], out number))
				return this.Issues.AddIssue("CRate", this["c-rate"], line);
			current.CRate = number;

			if (!long.TryParse(this["s-pkts-sent"], out number))
				return this.Issues.AddIssue("SPktsSent", this["s-pkts-sent"], line);
			current.SPktsSent = number;

			if (!long.TryParse(this["c-pkts-received"], out number))
				return this.Issues.AddIssue("CPktsRcvd", this["c-pkts-received"], line);
			current.CPktsRcvd = number;

			if (!long.TryParse(this["c-pkts-lost-client"], out number))
				return this.Issues.AddIssue("CPktsLostClient", this["c-pkts-lost-client"], line);
			current.CPktsLostClient = number;

			if (!long.TryParse(this["c-pkts-lost-net"], out number))
				return this.Issues.AddIssue("CPktsLostNet", this["c-pkts-lost-net"], line);
			current.CPktsLostNet = number;

			if (!long.TryParse(this["c-pkts-lost-cont-net"], out number))
				return this.Issues.AddIssue("CPktsLostContNet", this["c-pkts-lost-cont-net"], line);
			current.CPktsLostContNet = number;

			if (!long.TryParse(this["c-resendreqs"], out number))
				return this.Issues.AddIssue("CResendReqs", this["c-resendreqs"], line);
			current.CResendReqs = number;

			if (!long.TryParse(this["c-pkts-recovered-ECC"], out number))
				return this.Issues.AddIssue("CPktsRecoveredECC", this["c-pkts-recovered-ECC"], line);
			current.CPktsRecoveredECC = number;

			if (!long.TryParse(this["c-pkts-recovered-resent"], out number))
				return this.Issues.AddIssue("CPktsRecoveredResent", this["c-pkts-recovered-resent"], line);
			current.CPktsRecoveredResent = number;

			// s-ip, and c-ip further down, must be literal IP addresses; a - in either rejects the
			// line.
			if (!IPAddress.TryParse(this["s-ip"], out sip))
				return this.Issues.AddIssue("SIP", this["s-ip"], line);
			current.SIP = sip;

			if(!long.TryParse(this["c-buffercount"], out number))
				return this.Issues.AddIssue("CBufferCount", this["c-buffercount"], line);
			current.CBufferCount = number;

			if(!long.TryParse(this["c-quality"], out number))
				return this.Issues.AddIssue("CQuality", this["c-quality"], line);
			current.CQuality = number;

			if(!long.TryParse(this["s-totalclients"], out number))
				return this.Issues.AddIssue("STotalClients", this["s-totalclients"], line);
			current.STotalClients = number;

			if(!long.TryParse(this["s-cpu-util"], out number))
				return this.Issues.AddIssue("SCpuUtil", this["s-cpu-util"], line);
			current.SCpuUtil = number;

			if(!long.TryParse(this["s-session-id"], out number))
				return this.Issues.AddIssue("SSessionID", this["s-session-id"], line);
			current.SSessionId = number;

			// channelURL would look like rtp://host:554/live.3gp
			if (!WebAddress.TryParse(this["channelURL"], out site))
			{
				// So we try prepending a bogus web protocol.
				if (!WebAddress.TryParse("invalid:" + this["channelURL"], out site))
					// failed.
					return this.Issues.AddIssue("Site", this["channelURL"], line);
			}
			current.ChannelURL = site;

			if (!IPAddress.TryParse(this["c-ip"], out sip))
				return this.Issues.AddIssue("CIP", this["c-ip"], line);
			current.CIP = sip;

			if(!long.TryParse(this["sc-bytes"], out number))
				return this.Issues.AddIssue("SCBytes", this["sc-bytes"], line);
			current.SCBytes = number;

			if(!long.TryParse(this["c-bytes"], out number))
				return this.Issues.AddIssue("CBytes", this["c-bytes"], line);
			current.CBytes = number;

			string path = "", port = "", query = "", scheme = "", host = "", ipHost = "", uri = "";
			path = this["cs-uri-path"];
			port = this["cs-uri-port"];
			query = this["cs-uri-query"];
			scheme = this["cs-uri-scheme"];
			host = this["cs-host"];

			string site2 = "";
			if (uri != "")
				current.Site = WebAddress.Parse(uri);
			else if (path == "" && port == "" && query == "" && scheme == "" && ipHost == "" && host == "")
			{
				site2 = "unknown://";
				current.Site = WebAddress.Parse(site2);
			}
			else
			{
				if (scheme != "")
				{
					site2 = scheme;
					site2 += "://";
				}

				if (ipHost != "")
				{
					if (ipHost.StartsWith(scheme))
						site2 = ipHost;
					else
						site2 += ipHost;
					if (query != "")
						site2 += query;
				}
				else if (host != "")
				{
					// Port, path and query are only appended when a host is present.
					site2 += host;
					if (port != "")
						site2 = site2 + ":" + port;
					if (path != "")
						site2 += path;
					if (query != "" && query != "-")
						site2 += query;
				}
				else
					site2 = "unknown://" + scheme + ipHost + query;
				current.Site = WebAddress.Parse(site2);
			}
			return true;
		}
	}
}
