/*
 * Parses comma-separated Cisco Umbrella log lines and picks one of four record layouts only from
 * the number of fields the line splits into. Lines with 10, 12 or 13 fields become DNS records, 22
 * or 23 become proxy records, 7 become IP records and 14 become cloud firewall records. Open
 * creates one schema object per layout, and Parse overwrites the matching object in place and
 * points Current at it, so a record taken from Current holds its values only until the next Parse.
 * Parse needs Open to have run first. Lines that fail return whatever Issues reports.
 */
using System;
using System.Linq;
using SyviNia.Library;
using SyviNia.Common;
using SyviNia.Loader.Formats.Schemas;
using System.Net;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// This class defines the Cisco Umbrella format.
    /// </summary>
    [Serializable]
    [FormatInfo("Cisco Umbrella", "Umbrella", "-")]
    [FormatSchema(typeof(CiscoUmbrellaDNSSchema))]
    [FormatSchema(typeof(CiscoUmbrellaProxySchema))]
    [FormatSchema(typeof(CiscoUmbrellaCloudSchema))]
    [FormatSchema(typeof(CiscoUmbrellaIPSchema))]      
    public class CiscoUmbrella : IndexedFormat
    {
        /// <summary>
        /// Each of these four objects is reused for every line of its layout, so any field not
        /// assigned on a given line still holds the value from an earlier line.
        /// </summary>
        private CiscoUmbrellaDNSSchema currentDNS;
        private CiscoUmbrellaProxySchema currentUrl;
        private CiscoUmbrellaCloudSchema currentAir;
        private CiscoUmbrellaIPSchema currentIP;

        // the object that represents the current log format line.
        protected object current;

        /// <summary>
        /// Get the object that represents the current log format line.
        /// </summary>
        public override object Current
        {
            // Returns the object set by the last successful Parse. It is null after Open and
            // Close, and a rejected line does not change it.
            get { return current; }
        }

        /// <summary>
        /// Create an instance of the Cisco Umbrella Format.
        /// </summary>
        public CiscoUmbrella()
        {
            
        }

        /// <summary>
        /// This method is called prior to any file being opened.
        /// </summary>
        /// <remarks>
        /// This method is responsible for initializing any state, variables to the file format, this method needs to be 
        /// called before the <see cref="Parse(string)"/> method is called.
        /// <seealso cref="Close"/>
        /// </remarks>
        /// <returns>true if the file was successfully opened, false otherwise.</returns>
        public override bool Open()
        {
            // Parse uses these fields without null checks, so they must exist before the first
            // line is parsed.
            currentDNS = new CiscoUmbrellaDNSSchema();
            currentUrl = new CiscoUmbrellaProxySchema();
            currentAir = new CiscoUmbrellaCloudSchema();
            currentIP = new CiscoUmbrellaIPSchema();
            current = null;

            return base.Open();
        }

        /// <summary>
        /// This method is called after a file has previously been opened.
        /// </summary>
        /// <remarks>
        /// This method is responsible for releasing any state held for the file.
        /// <seealso cref="Open"/>
        /// </remarks>
        public override void Close()
        {
            // The base class closes first, and then the per-file records are dropped.
            base.Close();
            currentDNS = null;
            currentUrl = null;
            currentIP = null;
            currentAir = null;
            current = null;
        }

        /// <summary>
        /// Detect whether the file represents the Cisco Umbrella format.
        /// </summary>
        /// <returns>always true.</returns>
        public override bool Detect()
        {
            // Any file is accepted here, and lines whose field count matches no layout are
            // reported one by one by Parse.
            return true;
        }

        //simple IdentitySetter as data is contained in array.
        private string IdentitySetter(string[] field, string[] data, string lookFor)
        {
            // Pairs the two arrays by index: field[i] labels data[i]. It returns the first data
            // entry whose label equals lookFor exactly, or "" when no label matches. For example,
            // field {"AD Users","AD Computers"}, data {"u1","PC1"} and lookFor "AD Computers"
            // gives "PC1". data must have an entry at every index up to the match.
            for (var i = 0; i < field.Length; i++)
            {
                if (field[i] == lookFor)
                {
                    return data[i];
                }
            }

            return "";
        }

        /// <summary>
        /// This method is called for each line in the file to be parsed.
        /// </summary>
        /// <remarks>
        /// This method is responsible for converting a log line into the <see cref="Current">Current</see> property.
        /// </remarks>
        /// <returns>true if the line was correctly parsed, false otherwise.</returns>
        /// <param name="line">This is the current line being parsed</param>
        protected override bool Parse(string line)
        {
            // An empty line is rejected with false, and no issue is recorded for it.
            if (line.Length == 0) return false;

            // The field count produced by this split alone decides which branch below handles the
            // line.
            string[] source = LoaderSupport.ExtractQuotes(line, ",");

            // DNS layout. 10 fields have no identity types, 12 add identity types, and 13 also add
            // blocked categories.
            if (source.Length == 10 || source.Length == 12 || source.Length == 13)
            {
                var dt = DateTime.MinValue;
                // A bad timestamp rejects the line before any field of currentDNS is written.
                if (!TryDateTime(source[0], out dt))
                    return Issues.AddIssue("DateTime", source[0], OriginalLogLine);
                var ip = IPAddress.Any;
                

                currentDNS.DateTime = dt;
                currentDNS.MostGranularIdentity = source[1];
                // The identity column is itself a comma list inside one field. Its positions line
                // up with the identity-type list split at index 11.
                currentDNS.Identity = source[2].Split(','); 

                // For DNS lines, an unparsable address rejects the whole line, unlike the proxy
                // branch, which falls back to IPAddress.Any.
                if (!System.Net.IPAddress.TryParse(source[3], out ip))
                    return Issues.AddIssue("Internal IP", source[3], OriginalLogLine);
                currentDNS.InternalIp = ip;

                ip = IPAddress.Any;
                if (!IPAddress.TryParse(source[4], out ip))
                    return Issues.AddIssue("External IP", source[4], OriginalLogLine);
                currentDNS.ExternalIp = ip;

                currentDNS.Action = source[5];
                currentDNS.Query = source[6];
                currentDNS.ResponseCode = source[7];
                currentDNS.Site = WebAddress.Parse(source[8]);
                // The scheme is set to "dns" whatever WebAddress.Parse produced from the domain.
                currentDNS.Site.Scheme = "dns";
                currentDNS.Categories = source[9].Split(',');
                // These defaults are reset on every line because the object is reused. Without the
                // reset, a 10-field line would keep the types and blocked categories of an earlier
                // 12- or 13-field line.
                currentDNS.MostGranularIdentityType = string.Empty;
                currentDNS.IdentityType = new[] { "" };
                currentDNS.BlockedCategories = new[] { "" };
                
                // Because only 10, 12 and 13 fields reach this branch, this part runs for 12 and
                // 13, and 10-field lines take the else part.
                if (source.Length >= 11)
                {
                    currentDNS.MostGranularIdentityType = source[10];
                    
                    if (source.Length >= 12)
                    {
                        currentDNS.IdentityType = source[11].Split(',');
                        // Each property takes the identity whose type label names it, and gets ""
                        // when that type is not listed.
                        currentDNS.User = IdentitySetter(currentDNS.IdentityType,currentDNS.Identity, "AD Users");
                        currentDNS.SourceHost = IdentitySetter(currentDNS.IdentityType, currentDNS.Identity, "AD Computers");
                        currentDNS.InternalNetwork = IdentitySetter(currentDNS.IdentityType, currentDNS.Identity, "Internal Networks");
                        currentDNS.Sites = IdentitySetter(currentDNS.IdentityType, currentDNS.Identity, "Sites");
                        currentDNS.Network = IdentitySetter(currentDNS.IdentityType, currentDNS.Identity, "Networks");
                        
                        //personal VPN.
                        if (currentDNS.SourceHost == "") { currentDNS.SourceHost = IdentitySetter(currentDNS.IdentityType, currentDNS.Identity, "Roaming Computers"); }
                        // When no AD Computers entry exists, SourceHost falls back to Roaming
                        // Computers. Likewise, InternalNetwork falls back to Network Tunnels.
                        if (currentDNS.InternalNetwork == "") { currentDNS.InternalNetwork = IdentitySetter(currentDNS.IdentityType, currentDNS.Identity, "Network Tunnels"); }

                        //blocked category.
                        if (source.Length == 13) 
                        {
                            // Only 13-field lines carry blocked categories, and otherwise the
                            // reset value {""} stays.
                            currentDNS.BlockedCategories = source[12].Split(',');
                        }               
                    }                           
                    
                }
                else
                {
                   
                    // Without type labels, all five identity properties are cleared so that values
                    // from an earlier line do not remain, and User is inferred from the identity
                    // text instead.
                    currentDNS.User = string.Empty;
                    currentDNS.SourceHost = string.Empty;
                    currentDNS.InternalNetwork = string.Empty;
                    currentDNS.Sites = string.Empty;
                    currentDNS.Network = string.Empty;
                   
                    foreach (string val in currentDNS.Identity)
                    {
                        if (val.Contains(" (") && (val.Contains("@")))
                        {
                            currentDNS.User = val;
                        }        
                    }
                    
                }             

                current = currentDNS;
                return true;
            }                
            else if (source.Length == 22 || source.Length == 23)
            {
                // Proxy layout: 22 fields, or 23 with blocked categories. Only the timestamp can
                // reject the line, and every other bad value falls back to a default.
                var dt = DateTime.MinValue;
                if (!TryDateTime(source[0], out dt)) 
                    return Issues.AddIssue("DateTime", source[0], OriginalLogLine); 
                var ip = IPAddress.Any;
                
                currentUrl.DateTime = dt;
                currentUrl.User = "";
                currentUrl.Identity = source[1].Split(',');

                if (!System.Net.IPAddress.TryParse(source[2], out ip))
                    ip = IPAddress.Any;
                currentUrl.InternalIP = ip;

                ip = IPAddress.Any;
                if (!IPAddress.TryParse(source[3], out ip))
                    ip = IPAddress.Any;
                currentUrl.ExternalIP = ip;

                ip = IPAddress.Any;
                if (!IPAddress.TryParse(source[4], out ip))
                    ip = IPAddress.Any;
                currentUrl.Destination = ip;
                
                currentUrl.ContentType = source[5];
                currentUrl.Action = source[6];
                currentUrl.Site = WebAddress.Parse(source[7]);
                currentUrl.Referrer = WebAddress.Parse(source[8]);
                currentUrl.UserAgent = source[9];

                long sc;
                // Empty or non-numeric counters become 0. The same sc variable is reused for each
                // numeric column.
                if (!long.TryParse(source[10], out sc))
                    sc = 0;
                currentUrl.StatusCode = sc;

                if (!long.TryParse(source[11], out sc))
                    sc = 0;
                currentUrl.BytesSent = sc;

                if (!long.TryParse(source[12], out sc))
                    sc = 0;
                currentUrl.BytesRcvd = sc;

                if (!long.TryParse(source[13], out sc))
                    sc = 0;
                currentUrl.ResponseBodySize = sc;

                // Size is sent plus received bytes, for example 500 + 1500 = 2000.
                // ResponseBodySize is not added in.
                currentUrl.Size = currentUrl.BytesSent + currentUrl.BytesRcvd;

                currentUrl.SHA = source[14];
                currentUrl.Categories = source[15].Split(',');
                currentUrl.Virus = source[16];
                currentUrl.Application = source[17].Split(',');
                currentUrl.AMPDisposition = source[18];
                currentUrl.AMPMalware = source[19];

                if (!long.TryParse(source[20], out sc))
                    sc = 0;
                currentUrl.AMPScore = sc;

                // Column 21 labels the identities from column 1 by position, which the
                // IdentitySetter calls below rely on.
                currentUrl.IdentityType = source[21].Split(',');
                currentUrl.BlockedCategories = new[] { "" };
                if (source.Length == 23)
                {
                    // Only 23-field lines replace the {""} default set just above.
                    currentUrl.BlockedCategories = source[22].Split(',');
                }
                // set the fields of the current object.
                currentUrl.User = IdentitySetter(currentUrl.IdentityType, currentUrl.Identity, "AD Users");
                currentUrl.SourceHost = IdentitySetter(currentUrl.IdentityType, currentUrl.Identity, "AD Computers");
                currentUrl.InternalNetwork = IdentitySetter(currentUrl.IdentityType, currentUrl.Identity, "Internal Networks");
                currentUrl.Sites = IdentitySetter(currentUrl.IdentityType, currentUrl.Identity, "Sites");
                currentUrl.Network = IdentitySetter(currentUrl.IdentityType, currentUrl.Identity, "Networks");
                //personal VPN.
                if (currentUrl.SourceHost == "") { currentUrl.SourceHost = IdentitySetter(currentUrl.IdentityType, currentUrl.Identity, "Roaming Computers"); }
                // The same fallbacks as the DNS branch apply: Roaming Computers for SourceHost and
                // Network Tunnels for InternalNetwork.
                if (currentUrl.InternalNetwork == "") { currentUrl.InternalNetwork = IdentitySetter(currentUrl.IdentityType, currentUrl.Identity, "Network Tunnels"); }

                current = currentUrl;
                return true;
            }
            else if (source.Length == 7)
            {
                // IP layout of 7 fields. Size is fixed at 0 because the line carries no byte
                // counts.
                var dt = DateTime.MinValue;
                if (!TryDateTime(source[0], out dt))
                    return Issues.AddIssue("DateTime", source[0], OriginalLogLine);
                currentIP.DateTime = dt;
                currentIP.Size = 0;

                currentIP.Identity = source[1];
                var ip = IPAddress.Any;
                // Both the address and the port must parse, or the line is rejected. A port that
                // parses as Int32 but lies outside 0 to 65535 makes the IPEndPoint constructor
                // throw ArgumentOutOfRangeException instead of adding an issue.
                if (!IPAddress.TryParse(source[2], out ip))
                    return Issues.AddIssue("Source IP", source[2], OriginalLogLine);
                int port = 0;
                if (!Int32.TryParse(source[3], out port))
                    return Issues.AddIssue("Source Port", source[3], OriginalLogLine);
                currentIP.SourceIPPort = new IPEndPoint(ip, port);

                ip = IPAddress.Any;
                port = 0;
                if (!IPAddress.TryParse(source[4], out ip))
                    return Issues.AddIssue("Destination IP", source[4], OriginalLogLine);

                if (!Int32.TryParse(source[5], out port))
                    return Issues.AddIssue("Destination Port", source[5], OriginalLogLine);
                currentIP.DestinationIPPort = new IPEndPoint(ip, port);

                // Categories stay a single comma-split column, and no identity-type pairing
                // applies to this layout.
                currentIP.Categories = source[6].Split(',');


                current = currentIP;
                return true;
            }

            else if (source.Length == 14)
            {
                // Cloud firewall layout of 14 fields. Column 1 is not read, and identity and
                // identity type come from columns 2 and 3 as plain strings.
                var dt = DateTime.MinValue;
                if (!TryDateTime(source[0], out dt))
                    return Issues.AddIssue("DateTime", source[0], OriginalLogLine);
                currentAir.DateTime = dt;
                currentAir.Size = 0;

                currentAir.Identity = source[2];
                currentAir.IdentityType = source[3];
                currentAir.Direction = source[4];
                currentAir.NetProto = source[5];
                var packets = 0;
                // A non-numeric packet count rejects the line, whereas unparsable ports below
                // default to 0.
                if (!int.TryParse(source[6], out packets))
                    return Issues.AddIssue("Packet Size", source[6], OriginalLogLine);
                currentAir.Packets = packets;

                IPAddress ip = IPAddress.Any;
                if (!IPAddress.TryParse(source[7], out ip))
                    return Issues.AddIssue("Source IP", source[7], OriginalLogLine);

                int port = 0;
                // Unlike the IP layout, a missing or bad port here becomes 0 rather than rejecting
                // the line.
                if (!int.TryParse(source[8], out port))
                    port = 0;
                currentAir.SourceIPPort = new IPEndPoint(ip, port);

                ip = IPAddress.Any;
                if (!IPAddress.TryParse(source[9], out ip))
                    return Issues.AddIssue("Destination IP", source[9], OriginalLogLine);

                port = 0;
                if (!int.TryParse(source[10], out port))
                    port = 0;
                currentAir.DestinationIPPort = new IPEndPoint(ip, port);

                currentAir.DataCenter = source[11];
                // The packets variable is reused for the rule id, and a non-numeric rule id
                // rejects the line.
                packets = 0;
                if (!int.TryParse(source[12], out packets))
                    return Issues.AddIssue("Rule Id", source[12], OriginalLogLine);
                currentAir.RuleId = packets;
                currentAir.Action = source[13];


                // Current now points at the shared cloud record until the next successful Parse.
                current = currentAir;
                return true;
            }
            else return Issues.AddUnsupportedLogLineIssue(OriginalLogLine);
            
        }
    }
}
