/*
 * Reads Cyberoam firewall log lines made of space-separated key="value" pairs and fills one
 * firewall record per line. Detect looks for the Firewall log type written with doubled quotes.
 * Parse undoes that quote doubling, extracts the pairs from "date=" onward and reads fields by
 * name. Fields that fail to parse fall back to zero, an empty time span or DateTime.MinValue, so
 * no line is rejected.
 */
#region

using System;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;
using JetBrains.Annotations;

#endregion

namespace SyviNia.Loader.Formats {
    [PublicAPI]
    [Serializable]
    [FormatInfo("Cyberoam", "Firewall", "")]
    [FormatSchema(typeof(CyberoamFirewallSchema))]
    public class CyberoamFirewall : KeyValueFormat {
        #region Variables

        /// <summary>
        /// The single record instance returned through Current; each parsed line overwrites its
        /// fields.
        /// </summary>
        protected CyberoamFirewallSchema current;

        #endregion

        #region Constructors and destructors

        public CyberoamFirewall() {
        }

        public override object Current {
            get {
                return current;
            }
        }

        #endregion

        #region Methods

        public override bool Open() {
            current = new CyberoamFirewallSchema();
            return base.Open();
        }

        public override void Close() {
            base.Close();

            current = null;
        }

        /// <summary>
        /// The marker is matched with doubled quotes, as the raw file writes them; any exception
        /// while reading is recorded and counts as not detected.
        /// </summary>
        public override bool Detect() {
            try {
                using(var sr = new StreamReader(GetStream())) {
                    var line = sr.ReadLine();

                    return line.Contains("log_type=\"\"Firewall\"\"");
                }
            }
            catch(Exception e) {
                Issues.Add(new Issue(e));
                return false;
            }
        }

        protected override bool Parse(string line) {
            // Doubled quotes are reduced to single ones first so that the extractor sees ordinary
            // quoted values.
            line = line.Replace("\"\"", "\"");
            // Text before "date=" is skipped; pairs are split on spaces and on "=", and values may
            // be wrapped in double quotes.
            Extract(line.Substring(line.IndexOf("date=", StringComparison.Ordinal)), " ", "=", default(char), '"');

            // The date and time fields are joined with a space and parsed together.
            var t = Field("date") + " " + Field("time");
            var timestamp = DateTime.MinValue;
            if(!LoaderSupport.TryDateTime(t, out timestamp)) {
                timestamp = DateTime.MinValue;
            }

            current.DateTime = timestamp;
            current.TimeZone = Field("timezone");
            current.DeviceName = Field("device_name");
            current.DeviceID = Field("device_id");
            current.LogType = Field("log_type");
            current.LogComponent = Field("log_component");
            current.LogSubtype = Field("log_subtype");
            current.Username = Field("user_name");
            current.FWRuleID = Field("fw_rule_id");
            current.Priority = Field("priority");
            current.Protocol = Field("protocol");
            current.DeploymentMode = Field("deployment_mode");
            current.Status = Field("status");

            var lo = 0L;
            if(!long.TryParse(Field("log_id"), out lo)) {
                lo = 0;
            }
            current.LogID = lo;

            // Address and port come as separate fields and are joined as "ip:port" before being
            // parsed into one endpoint; the source, destination and both translated endpoints are
            // built the same way.
            var ipep = new IPEndPoint(IPHelper.Blank, 0);
            LoaderSupport.TryParseIPEndPoint(Field("src_ip") + ":" + Field("src_port"), out ipep);
            current.SourceIPPort = ipep;

            ipep = new IPEndPoint(IPHelper.Blank, 0);
            LoaderSupport.TryParseIPEndPoint(Field("dst_ip") + ":" + Field("dst_port"), out ipep);
            current.DestinationIPPort = ipep;

            if(!long.TryParse(Field("recv_bytes"), out lo)) {
                lo = 0;
            }
            current.RecvBytes = lo;

            if(!long.TryParse(Field("sent_bytes"), out lo)) {
                lo = 0;
            }
            current.SentBytes = lo;

            // The total size is the sum of sent and received bytes, each already 0 if its field
            // did not parse, so 1200 sent and 300 received give 1500.
            current.Size = current.SentBytes + current.RecvBytes;

            var ts = TimeSpan.Zero;
            if(!TimeSpan.TryParse(Field("duration"), out ts)) {
                ts = TimeSpan.Zero;
            }
            current.Duration = ts;

            current.UserGP = Field("user_gp");
            current.IAP = Field("iap");
            current.Application = Field("application");
            current.ApplicationID = Field("application_id");
            current.InInterface = Field("in_interface");
            current.OutInterface = Field("out_interface");
            current.ConnEvent = Field("connevent");
            current.ConnID = Field("connid");
            current.VConnID = Field("vconnid");
            current.SrcZoneType = Field("srczonetype");
            current.DstZoneType = Field("dstzonetype");
            current.DirDisp = Field("dir_disp");

            var num = 0;
            if(!int.TryParse(Field("icmp_type"), out num)) {
                num = 0;
            }
            current.IcmpType = num;

            if(!int.TryParse(Field("icmp_code"), out num)) {
                num = 0;
            }
            current.IcmpCode = num;

            if(!int.TryParse(Field("sent_pkts"), out num)) {
                num = 0;
            }
            current.SentPkts = num;

            if(!int.TryParse(Field("recv_pkts"), out num)) {
                num = 0;
            }
            current.RecvPkts = num;

            ipep = new IPEndPoint(IPHelper.Blank, 0);
            LoaderSupport.TryParseIPEndPoint(Field("tran_src_ip") + ":" + Field("tran_src_port"), out ipep);
            current.TransSrc = ipep;

            ipep = new IPEndPoint(IPHelper.Blank, 0);
            LoaderSupport.TryParseIPEndPoint(Field("tran_dst_ip") + ":" + Field("tran_dst_port"), out ipep);
            current.TransDst = ipep;

            // Always succeeds once extraction has run; missing or bad fields only leave default
            // values.
            return true;
        }

        #endregion
    }
}
