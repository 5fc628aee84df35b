using System;
using System.Collections.Generic;
using System.Linq;

using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// Reads Dimension CSV exports whose fourth column embeds an XTM log line, rewrites that line
    /// into quoted key/value text and hands it to the XML base parser.
    /// </summary>
    [Serializable]
	[FormatInfo("Watchguard", "Watchguard Dimension")]
    [FormatSchema(typeof(WatchguardXmlSchema))]
    [FormatSchema(typeof(WatchguardXtmFirewall))]
    [FormatSchema(typeof(WatchguardXtmWeb))]
    [FormatSchema(typeof(WatchguardUserXmlSchema))]
    [FormatSchema(typeof(WatchguardProxyLogSchema))]
    [FormatSchema(typeof(WatchguardProxyTCPReqSchema))]
    [FormatSchema(typeof(WatchguardFWConfigXmlSchema))]
    [FormatSchema(typeof(WatchguardProxyHTTPAcctSchema))]
    [FormatSchema(typeof(WatchguardProxyDNSReqSchema))]
    [FormatSchema(typeof(WatchguardProxySMTPReqSchema))]
    [FormatSchema(typeof(WatchguardProxyFTPReqSchema))]
    [FormatSchema(typeof(WatchguardProxyMatchSchema))]
    [FormatSchema(typeof(WatchguardNotifySchema))]
    public class WatchguardDimension : WatchguardXmlFormat
	{
        public WatchguardDimension()
        {
        }
        public override bool Detect()
        {
            try
            {
                // The file is accepted only when its first line is exactly this CSV header; an
                // empty file makes ReadLine return null and the exception is recorded as an issue.
                using (System.IO.StreamReader sr = new System.IO.StreamReader(GetStream()))
                    return sr.ReadLine().StartsWith("cluster,sn,log_type,xml_log,raw_id,update_time");
            }

            catch (Exception e)
            {
                Issues.Add(new Issue(e));
                return false;
            }
        }
        
        protected override bool Parse(string line)
		{
			// Checks logLine rather than the line parameter, so the header row gives no record.
			if (logLine.StartsWith("cluster,sn,log_type,xml_log,raw_id,update_time"))
				return false;

			string[] entry = LoaderSupport.ExtractQuotes(line, ",");

			if (entry.Length < 6)
				return Issues.AddUnsupportedLogLineIssue(OriginalLogLine);	// File is not supported

			// eg [<14>Jan 17 00:02:04] cluster,sn,log_type,xml_log,raw_id,update_time
			// eg Dimension_Cluster_04,1196014,CS,<?xml version="1.0"?><raw_log>dnsproxy(46127)[4184268288]: accept proto=udp/domain src_if=3 src_ifname="External99" dst_if=3 dst_ifname="External99" 86A4D2F027953F84:0000003 type=50(A) domain4="Comcast" src_ip=203.0.113.99 src_port=11477 dst_ip=8.8.8.8 dst_port=8</raw_log>,1262,2018-01-17 00:02:04
			// except upon a failure to parse the event can be split across multiple lines

			// refactor stacked entries
			if (entry.Length > 6)
				while (entry.Length > 6)
				{
					entry[3] = entry[3] + "," + entry[4];
					entry = LoaderSupport.RemoveAField(entry, 4);
				}

			string meta = "cluster=\"" + entry[0] +
						  "\" sn=\"" + entry[1] +
						  "\" log_type=\"" + entry[2] +
						  "\" rawID=\"" + entry[4] +
						  "\" d=\"" + entry[5] + "\" orig=\"-\" ";			//knock on effect if this row did not have 6 fields

			line = entry[3];


			int seg;
			if (!line.Contains(" msg_id="))
			{
				// A line without msg_id gets one wrapped around the text after its last comma, so
				// the key/value rewriting below always finds an '='.
				seg = line.LastIndexOf(',') + 2;
				line = line.Insert(seg, "msg_id=\"") + "\"";
			}

			seg = line.IndexOf(',') + 2;
			int eqp = line.IndexOf('=');
			string msg = line.Substring(seg, eqp - seg);						// the message information ahead of the key fields

			eqp = msg.LastIndexOf(',');
			msg = msg.Substring(0, eqp);										// this picks up the <14>Apr 15(only one after the key fields )

			line = line.Replace(" " + msg + ",", "");

			// ", " becomes ",_" so the later ", " replacements leave the info text alone.
			if (msg.Contains(", "))
				msg = msg.Replace(", ", ",_");									// to catch <14>misc(,Probe[..._(

			meta = meta + "info=\"" + msg + "\" ";
			line = line.Insert(seg, meta);

			// Every '=' opens a quote and every ", " or "; " closes one; a double quote created
			// from an already quoted value is collapsed back.
			line = line.Replace("=", "=\"");
			line = line.Replace("=\"\"", "=\"");
			line = line.Replace(", ", "\", ");
			line = line.Replace("; ", "\"; ");

			line = line.Remove(seg - 2, 1);
			line = line.Replace(", ", " ");
			line = line.Replace("; ", " ");

			QuoteRemover = true;

			return base.Parse(line);
		}
    }
}
