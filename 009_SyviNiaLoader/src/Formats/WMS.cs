/*
 * Converts one Windows Media Services W3 log entry into a reused WindowsMediaServicesSchema,
 * reading each field by its header name through the base indexer. Convert sets every property in
 * turn. Numbers that are empty or "-" become 0, addresses in that state become IPAddress.None, and
 * durations become TimeSpan.Zero. Only a bad date and time is reported as its own issue. Any
 * exception is recorded with the line and the entry is rejected. Detect accepts any source.
 */
namespace SyviNia.Loader.Formats {
	using System;
	using System.Net;
	using Schemas;

	[Serializable, FormatInfo("Microsoft Windows Media Services", "Windows Media Services (WMS)"), FormatSchema(typeof(WindowsMediaServicesSchema))]
	public class WMS : W3Format {
		private WindowsMediaServicesSchema current;

		public WMS() {
		}
		public override object Current {
			get { return current; }
		}
		public override bool Open() {
			current=new WindowsMediaServicesSchema();
			return base.Open();
		}
		public override void Close() {
			base.Close();
			current=null;
		}
		
		public override bool Detect() {
			return true;
		}		
            
		/// <summary>
		/// Returns 0 for "-", for empty text and for text that does not parse, because TryParse
		/// sets its result to 0 on failure.
		/// </summary>
		protected long LongCheck(string data) {
			long ret=0;
			if(data!="-"&&data!="")
				long.TryParse(data, out ret);
			return ret;
		}
		
		/// <summary>
		/// Returns IPAddress.None only for "-" or empty text. Other text that does not parse leaves
		/// null, because TryParse overwrites its out argument.
		/// </summary>
		protected IPAddress IPCheck(string data) {
			IPAddress ret=IPAddress.None;
		    if(data != "-" && data != "")
		    {
				IPAddress.TryParse(data, out ret);
		    }
		    return ret;
		}
		
		protected override bool Convert(string line) {
			try {
				current.Cip=IPCheck(this["c-ip"]);
                string dt = this["date"] + " " + this["time"];
                DateTime dtTemp;
                if (!TryDateTime(dt, out dtTemp))
                    return Issues.AddIssue("date/time", dt, line);
                current.DateTime = dtTemp;
                current.CDNS=this["c-dns"];
				// Without a full cs-url, the URI stem becomes Site and CsUrl is "-". Otherwise the
				// full URL is Site and the stem is CsUrl.
				if(this["cs-url"]==""||this["cs-url"]=="-") {
						current.Site=SyviNia.Library.WebAddress.Parse(this["cs-uri-stem"]);
						current.CsUrl=SyviNia.Library.WebAddress.Parse("-");
				} else {
						current.Site=SyviNia.Library.WebAddress.Parse(this["cs-url"]);
						current.CsUrl=SyviNia.Library.WebAddress.Parse(this["cs-uri-stem"]);
				}
				current.CStartTime=LongCheck(this["c-starttime"]);
				current.Duration=TimeSpan.Zero;
                // x-duration is in seconds and is converted only when a value is present.
                if (this["x-duration"] != "" && this["x-duration"] != "-")
                {
                    current.Duration = LoaderSupport.ConvertSecondsToTimeSpan(this["x-duration"]);
                }
				current.Rate=LongCheck(this["c-rate"]);
				current.Status=LongCheck(this["c-status"]);
				current.Playerid=this["c-playerid"];
				current.Playerversion=this["c-playerversion"];
				current.Playerlanguage=this["c-playerlanguage"];
				current.Agent=this["cs(User-Agent)"];
				current.Referer=SyviNia.Library.WebAddress.Parse(this["cs(Referer)"]);
				current.Hostexe=this["c-hostexe"];
				current.Hostexever=this["c-hostexever"];
				current.Os=this["c-os"];
				current.Osversion=this["c-osversion"];
				current.Cpu=this["c-cpu"];
				current.Filelength=LongCheck(this["filelength"]);
				current.Size=LongCheck(this["filesize"]);
				current.Avgbandwidth=LongCheck(this["avgbandwidth"]);
				current.Protocol=this["protocol"];
				current.Transport=this["transport"];
				current.Audiocodec=this["audiocodec"];
				current.Videocodec=this["videocodec"];
				current.ChannelURL=SyviNia.Library.WebAddress.Parse(this["channelURL"]);
				current.Scbytes=LongCheck(this["sc-bytes"]);
				current.Cbytes=LongCheck(this["c-bytes"]);
				current.Spktssent=LongCheck(this["s-pkts-sent"]);
				current.Cpktsreceived=LongCheck(this["c-pkts-received"]);
				current.Cpktslostclient=LongCheck(this["c-pkts-lost-client"]);
				current.Cpktslostnet=LongCheck(this["c-pkts-lost-net"]);
				current.Cpktslostcontnet=LongCheck(this["c-pkts-lost-cont-net"]);
				current.CpktsrecoveredECC=LongCheck(this["c-pkts-recovered-ECC"]);
				current.Cresendreqs=LongCheck(this["c-resendreqs"]);
				current.Cpktsrecoveredresent=LongCheck(this["c-pkts-recovered-resent"]);
				current.Buffercount=LongCheck(this["c-buffercount"]);
				current.Totalbuffertime=TimeSpan.Zero;
                // The total buffer time is also in seconds, with zero when it is missing.
                if (this["c-totalbuffertime"] != "" && this["c-totalbuffertime"] != "-")
                {
                    current.Totalbuffertime = LoaderSupport.ConvertSecondsToTimeSpan(this["c-totalbuffertime"]);
                }
				current.Quality=LongCheck(this["c-quality"]);
				current.Sip=IPCheck(this["s-ip"]);
				current.SDNS=this["s-dns"];
				current.Totalclients=LongCheck(this["s-totalclients"]);
				current.ScpuUtil=LongCheck(this["s-cpu-util"]);
				current.User=this["cs-user-name"];
				current.SSessionID=LongCheck(this["s-session-id"]);
				current.SContentPath=SyviNia.Library.WebAddress.Parse(this["s-content-path"]);
				current.CsMediaName=this["cs-media-name"];
				current.MaxBandwidth=LongCheck(this["c-max-bandwidth"]);
				current.MediaRole=this["cs-media-role"];
				// Only the exact text "1" counts as proxied.
				current.Proxied=(this["s-proxied"]=="1");
				return true;
			} catch(Exception e) {
				Issues.Add(new Issue(e, line));
				return false;
			}
		}
	}
}
