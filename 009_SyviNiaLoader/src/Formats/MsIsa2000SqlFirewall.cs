/*
 * Loads firewall log rows from a SQL table into MSIsaFirewall2000Schema records, reusing the
 * MsIsaSqlBase helpers and its Signature-based Detect. Each Parse call takes one 27-column row,
 * converts addresses, timestamps, counters and the URI, and leaves the result for Current. The
 * steps follow the proxy table reader with three differences: byte counters arrive as
 * floating-point values, bytessent comes before bytesrecvd, and the client address becomes an
 * endpoint with port 0.
 */
using System;
using System.Net;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Library;

namespace SyviNia.Loader.Formats {
    [Serializable]
    [FormatInfo("Microsoft ISA", "ISA 2000 Firewall", "1.0")]
    [FormatSchema(typeof(MSIsaFirewall2000Schema))]
    public class MsIsa2000SqlFirewall : MsIsaSqlBase {
        /// <summary>
        /// Record from the most recent Parse that passed the width check; Current returns it.
        /// </summary>
        MSIsaFirewall2000Schema current;

        public MsIsa2000SqlFirewall() {
        }

        protected override bool Parse(object[] fields) {
            // Rows must have all 27 signature columns; any other width returns false with no
            // Issue.
            if (fields.Length != 27) {
                return false;
            }
            this.current = new MSIsaFirewall2000Schema();

            IPAddress ip;
            string strValue = GetString(fields[0]);
            // "-" means no client address. The row gives no client port, so both branches use port
            // 0.
            if (strValue == "-") { // Client IP
                this.current.SourceIPPort = new IPEndPoint(IPAddress.Any, 0);
            } else {
                if (!IPAddress.TryParse(strValue, out ip)) {
                    return Issues.AddIssue("Client IP", strValue, "");
                }
                this.current.SourceIPPort = new IPEndPoint(ip, 0);
            }
            this.current.User = GetString(fields[1]); // ClientUserName
            this.current.UserAgent = GetString(fields[2]); // ClientAgent
            this.current.AuthorizationStatus = GetString(fields[3]); // ClientAuthenticate
            // Adds only the time-of-day part of logTime to logDate.
            this.current.DateTime = (DateTime)fields[4] + ((DateTime)fields[5]).TimeOfDay; // LogTime
            this.current.Service = GetString(fields[6]); // Service
            this.current.Server = GetString(fields[7]); // ServerName
            this.current.ReferringServer = GetString(fields[8]); // ReferredServer
            this.current.SiteName = GetString(fields[9]); // DestHost

            // A "-" destination becomes 0.0.0.0. Text that TryParse can't read is reported as a
            // "Destination IP" Issue and ends the row.
            strValue = GetString(fields[10]);
            if (strValue == "-") { // DestHostIP
                strValue = "0.0.0.0";
            }
            if (!IPAddress.TryParse(strValue, out ip)) {
                return Issues.AddIssue("Destination IP", strValue, "");
            }
            // The port column must hold a boxed Int32 for this unbox.
            this.current.DestinationIPPort = new IPEndPoint(ip, (Int32)fields[11]); // DestHostPort

            // Int32.MaxValue marks a missing time and is zeroed. The multiply runs in long, so 40
            // ms becomes 400,000 ticks.
            Int32 processingTime = (Int32)fields[12]; // ProcessingTime
            if (processingTime == Int32.MaxValue) {
                processingTime = 0;
            }
            this.current.ProcessingTime = new TimeSpan(processingTime * TimeSpan.TicksPerMillisecond);
            // The column must hold a boxed double. It is unboxed as double and truncated toward
            // zero into Int64 before the MaxValue check.
            Int64 dataValue = (Int64)(double)fields[13]; // BytesSent
            if (dataValue == Int64.MaxValue) {
                dataValue = 0;
            }
            this.current.BytesSent = dataValue;
            dataValue = (Int64)(double)fields[14]; // BytesRecvd
            if (dataValue == Int64.MaxValue) {
                dataValue = 0;
            }
            this.current.BytesReceived = dataValue;
            // Size adds both directions after the MaxValue markers are zeroed.
            this.current.Size = this.current.BytesSent + this.current.BytesReceived;
            this.current.Protocol = GetString(fields[15]); // Protocol
            this.current.Transport = GetString(fields[16]); // Transport
            this.current.Operation = GetString(fields[17]); // Operation

            string protocol = GetString(fields[15]);
            string url = GetString(fields[18]);
            string siteName = GetString(fields[9]);
            if (url == "-") { // Uri
                this.current.Site = WebAddress.Parse("invalid:-");
            } else {
                // if it is SSL Tunnel the uri is a CN so we need
                // to prepend the https:
                try {                    
                    if (protocol == "SSL-tunnel") {
                        this.current.Site = WebAddress.Parse("https://" + siteName);
                    } else {
                        this.current.Site = WebAddress.Parse(url);
                    }
                } catch {
                    // try to smart-load it: avoid throwing an exception but make
                    // sure that it is recognizable as an invalid entry by the
                    // contains invalid property
                    // But, if it's an ssl tunnel we need to add https 
                    if (protocol == "SSL-tunnel") {
                        this.current.Site = WebAddress.Parse("invalid:https://" + siteName);
                    } else {
                        this.current.Site = WebAddress.Parse("invalid:" + url);
                    }
                }
            }
            this.current.ObjectMime = LoaderSupport.ExtractMIME(GetString(fields[19])); // MimeType
            this.current.ObjectSource = GetString(fields[20]); // ObjectSource
            // ResultCode and CacheInfo must be stored as Int32 for these unboxes.
            this.current.ResultCode = (Int32)fields[21]; // ResultCode
            this.current.CacheInfo = (Int32)fields[22]; // cache info
            this.current.Rule1 = GetString(fields[23]);
            this.current.Rule2 = GetString(fields[24]);
            
            return true;
        }

        /// <summary>
        /// Differs from the proxy list in byte column order and in two trailing columns. Since the
        /// widths are 27 and 25, a table can match at most one of the two signatures.
        /// </summary>
        protected override string[] Signature {
            get {
                return new string[]{
                    "ClientIP",
                    "ClientUserName",
                    "ClientAgent",
                    "ClientAuthenticate",
                    "logDate",
                    "logTime",
                    "service",
                    "servername",
                    "referredserver",
                    "DestHost",
                    "DestHostIP",
                    "DestHostPort",
                    "processingtime",
                    "bytessent",
                    "bytesrecvd",
                    "protocol",
                    "transport",
                    "operation",
                    "uri",
                    "mimetype",
                    "objectsource",
                    "resultcode",
                    "CacheInfo",
                    "rule#1",
                    "rule#2",
                    "sessionid",
                    "connectionid",
                };
            }
        }

        public override object Current {
            get {
                return this.current;
            }
        }
    }
}
