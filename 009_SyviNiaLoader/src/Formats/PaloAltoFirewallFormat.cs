/*
 * Turns comma-separated firewall log lines of two record kinds, THREAT and TRAFFIC, into reused
 * schema objects that Current exposes one line at a time. Parse first drops lines that cannot be
 * records. It then takes column names either from a header line in the file that starts with
 * "Domain" (renamed by AdjustFields and indexed by BuildIndex) or, when there is none, from a
 * built-in header chosen by the field count of the first THREAT or first TRAFFIC line. THREAT
 * lines pass through RepairURL, which rejoins values split apart by stray commas, and then
 * ParseHeaderWeb; TRAFFIC lines go to ParseHeaderNetwork. Both read values by column name through
 * Get and set current only when every required date parses. Open must run before Parse because it
 * creates the schemas, and the header choice, first device name and report-once flags carry across
 * the lines of a file.
 */
namespace SyviNia.Loader.Formats
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Net;
    using SyviNia.Library;
    using SyviNia.Loader.Formats.Schemas;

    /// <summary>
    /// Log formatter class for Palo Alto Networks firewall traffic and threat logs.
    /// </summary>
    [Serializable]
    [FormatInfo("Palo Alto Networks", "Firewall (CSV/syslog)", "-")]
    [FormatSchema(typeof(PaloAltoTrafficSchema))]
    [FormatSchema(typeof(PaloAltoThreatSchema))]
    public class PaloAltoFirewallFormat : IndexedFormat
    {
        /// <summary>
        /// A single instance is reused for every THREAT line, so each successful parse overwrites
        /// the same object that Current handed out for the previous line.
        /// </summary>
        private PaloAltoThreatSchema currentThreat;
        /// <summary>
        /// Reused the same way for every TRAFFIC line; its properties are overwritten in place by
        /// ParseHeaderNetwork.
        /// </summary>
        private PaloAltoTrafficSchema currentTraffic;

        /// <summary>
        /// Points at currentThreat or currentTraffic, whichever the last successful parse filled.
        /// It is null after Open and after Close, and a rejected line leaves it unchanged.
        /// </summary>
        private object current;
        /// <summary>
        /// Oldest built-in THREAT layout with 42 columns. ThreatHeaderAssignment falls back to it
        /// for any count below 54 other than 45.
        /// </summary>
        private const string webHeader = "Domain,Receive Time,Serial #,Type,Threat/Content Type,Config Version,Generate Time,Source address,Destination address,NAT Source IP,NAT Destination IP,Rule,Source User,Destination User,Application,Virtual System,Source Zone,Destination Zone,Inbound Interface,Outbound Interface,Log Action,Time Logged,Session ID,Repeat Count,Source Port,Destination Port,NAT Source Port,NAT Destination Port,Flags,IP Protocol,Action,URL,Threat/Content Name,Category,Severity,Direction,Sequence Number,Action Flags,Source Location,Destination Location,Reserved,Content Type";

        //These columns were added in PAN-OS 4.0
        private const string newWebHeader = "Domain,Receive Time,Serial #,Type,Threat/Content Type,Config Version,Generate Time,Source address,Destination address,NAT Source IP,NAT Destination IP,Rule,Source User,Destination User,Application,Virtual System,Source Zone,Destination Zone,Inbound Interface,Outbound Interface,Log Action,Time Logged,Session ID,Repeat Count,Source Port,Destination Port,NAT Source Port,NAT Destination Port,Flags,IP Protocol,Action,URL,Threat/Content Name,Category,Severity,Direction,Sequence Number,Action Flags,Source Location,Destination Location,Reserved,Content Type,Device Group Hierarchy,Virtual System Name,Device Name";

        //"UNLISTED," has been added  into PAN-OS 4.0+ THREAT logs after the "Threat/Content Name" column
        private const string webHeader2 = "Domain,Receive Time,Serial #,Type,Threat/Content Type,Config Version,Generate Time,Source address,Destination address,NAT Source IP,NAT Destination IP,Rule,Source User,Destination User,Application,Virtual System,Source Zone,Destination Zone,Inbound Interface,Outbound Interface,Log Action,Time Logged,Session ID,Repeat Count,Source Port,Destination Port,NAT Source Port,NAT Destination Port,Flags,IP Protocol,Action,URL,Threat/Content Name,UNLISTED,Category,Severity,Direction,Sequence Number,Action Flags,Source Location,Destination Location,Reserved,Content Type,pcap_id,filedigest,cloud,url_idx,user_agent,filetype,xff,referer,sender,subject,recipient,reportid";
        /// <summary>
        /// Same as webHeader2 plus the three device columns, 58 names in all; used as is for 58
        /// fields, or without UNLISTED for 57.
        /// </summary>
        private const string newWebHeader2 = "Domain,Receive Time,Serial #,Type,Threat/Content Type,Config Version,Generate Time,Source address,Destination address,NAT Source IP,NAT Destination IP,Rule,Source User,Destination User,Application,Virtual System,Source Zone,Destination Zone,Inbound Interface,Outbound Interface,Log Action,Time Logged,Session ID,Repeat Count,Source Port,Destination Port,NAT Source Port,NAT Destination Port,Flags,IP Protocol,Action,URL,Threat/Content Name,UNLISTED,Category,Severity,Direction,Sequence Number,Action Flags,Source Location,Destination Location,Reserved,Content Type,pcap_id,filedigest,cloud,url_idx,user_agent,filetype,xff,referer,sender,subject,recipient,reportid,Device Group Hierarchy,Virtual System Name,Device Name";

        //Does not have "UNLISTED," column
        private const string networkHeader = "Domain,Receive Time,Serial #,Type,Threat/Content Type,Config Version,Generate Time,Source address,Destination address,NAT Source IP,NAT Destination IP,Rule,Source User,Destination User,Application,Virtual System,Source Zone,Destination Zone,Inbound Interface,Outbound Interface,Log Setting,Time Logged,Session ID,Repeat Count,Source Port,Destination Port,NAT Source Port,NAT Destination Port,Flags,IP Protocol,Action,Bytes,Bytes Sent,Bytes Received,Packets,Start Time,Elapsed Time (sec),Category,Padding,Sequence Number,Action Flags,Source Location,Destination Location,Reserved,Packets Sent,Packets Received,Session End Reason";
        /// <summary>
        /// Extends networkHeader (47 names) by four columns to 51 names, which is the TRAFFIC count
        /// that selects it.
        /// </summary>
        private const string newNetworkHeader = "Domain,Receive Time,Serial #,Type,Threat/Content Type,Config Version,Generate Time,Source address,Destination address,NAT Source IP,NAT Destination IP,Rule,Source User,Destination User,Application,Virtual System,Source Zone,Destination Zone,Inbound Interface,Outbound Interface,Log Setting,Time Logged,Session ID,Repeat Count,Source Port,Destination Port,NAT Source Port,NAT Destination Port,Flags,IP Protocol,Action,Bytes,Bytes Sent,Bytes Received,Packets,Start Time,Elapsed Time (sec),Category,Padding,Sequence Number,Action Flags,Source Location,Destination Location,Reserved,Packets Sent,Packets Received,Session End Reason,Device Group Hierarchy,Virtual System Name,Device Name,Action Source";

        /// <summary>
        /// 61 names: the 42 base columns, the twelve columns from pcap_id to reportid, and seven
        /// hierarchy, device and file_url columns, without UNLISTED. Chosen for THREAT lines with
        /// 61 to 71 fields.
        /// </summary>
        private const string newWebHeader7 = "Domain,Receive Time,Serial #,Type,Threat/Content Type,Config Version,Generate Time,Source address,Destination address,NAT Source IP,NAT Destination IP,Rule,Source User,Destination User,Application,Virtual System,Source Zone,Destination Zone,Inbound Interface,Outbound Interface,Log Action,Time Logged,Session ID,Repeat Count,Source Port,Destination Port,NAT Source Port,NAT Destination Port,Flags,IP Protocol,Action,URL,Threat/Content Name,Category,Severity,Direction,Sequence Number,Action Flags,Source Location,Destination Location,Reserved,Content Type,pcap_id,filedigest,cloud,url_idx,user_agent,filetype,xff,referer,sender,subject,recipient,reportid,Device Group Hierarchy,dg_hier_level_2,dg_hier_level_3,dg_hier_level_4,Virtual System Name,Device Name,file_url";
        
        /// <summary>
        /// Uses the alternate names Source Country, Destination Country, cpadding and contenttype
        /// in place of the four location and content columns, and adds eleven columns to reach 72
        /// names. Chosen for 72 to 74 fields.
        /// </summary>
        private const string newWebHeader8 = "Domain,Receive Time,Serial #,Type,Threat/Content Type,Config Version,Generate Time,Source address,Destination address,NAT Source IP,NAT Destination IP,Rule,Source User,Destination User,Application,Virtual System,Source Zone,Destination Zone,Inbound Interface,Outbound Interface,Log Action,Time Logged,Session ID,Repeat Count,Source Port,Destination Port,NAT Source Port,NAT Destination Port,Flags,IP Protocol,Action,URL,Threat/Content Name,Category,Severity,Direction,Sequence Number,Action Flags,Source Country,Destination Country,cpadding,contenttype,pcap_id,filedigest,cloud,url_idx,user_agent,filetype,xff,referer,sender,subject,recipient,reportid,Device Group Hierarchy,dg_hier_level_2,dg_hier_level_3,dg_hier_level_4,Virtual System Name,Device Name,file_url,Source VM UUID,Destination VM UUID,http_method,Tunnel ID/IMSI,Monitor Tag/IMEI,Parent Session ID,parent_start_time,tunnel,thr_category,contentver,sig_flags";

        /// <summary>
        /// newWebHeader8 plus three columns, 75 names; chosen for any THREAT line with 75 or more
        /// fields.
        /// </summary>
        private const string newWebHeader9 = "Domain,Receive Time,Serial #,Type,Threat/Content Type,Config Version,Generate Time,Source address,Destination address,NAT Source IP,NAT Destination IP,Rule,Source User,Destination User,Application,Virtual System,Source Zone,Destination Zone,Inbound Interface,Outbound Interface,Log Action,Time Logged,Session ID,Repeat Count,Source Port,Destination Port,NAT Source Port,NAT Destination Port,Flags,IP Protocol,Action,URL,Threat/Content Name,Category,Severity,Direction,Sequence Number,Action Flags,Source Country,Destination Country,cpadding,contenttype,pcap_id,filedigest,cloud,url_idx,user_agent,filetype,xff,referer,sender,subject,recipient,reportid,Device Group Hierarchy,dg_hier_level_2,dg_hier_level_3,dg_hier_level_4,Virtual System Name,Device Name,file_url,Source VM UUID,Destination VM UUID,http_method,Tunnel ID/IMSI,Monitor Tag/IMEI,Parent Session ID,parent_start_time,tunnel,thr_category,contentver,sig_flags,SCTP Association ID,Payload Protocol ID,HTTP Headers";
        /// <summary>
        /// 54 TRAFFIC names: networkHeader plus the four hierarchy levels, Virtual System Name,
        /// Device Name and Action Source.
        /// </summary>
        private const string newNetworkHeader7 = "Domain,Receive Time,Serial #,Type,Threat/Content Type,Config Version,Generate Time,Source address,Destination address,NAT Source IP,NAT Destination IP,Rule,Source User,Destination User,Application,Virtual System,Source Zone,Destination Zone,Inbound Interface,Outbound Interface,Log Setting,Time Logged,Session ID,Repeat Count,Source Port,Destination Port,NAT Source Port,NAT Destination Port,Flags,IP Protocol,Action,Bytes,Bytes Sent,Bytes Received,Packets,Start Time,Elapsed Time (sec),Category,Padding,Sequence Number,Action Flags,Source Location,Destination Location,Reserved,Packets Sent,Packets Received,Session End Reason,Device Group Hierarchy,dg_hier_level_2,dg_hier_level_3,dg_hier_level_4,Virtual System Name,Device Name,Action Source";
        
        /// <summary>
        /// 61 TRAFFIC names, adding seven VM, tunnel and parent-session columns to
        /// newNetworkHeader7.
        /// </summary>
        private const string newNetworkHeader8 = "Domain,Receive Time,Serial #,Type,Threat/Content Type,Config Version,Generate Time,Source address,Destination address,NAT Source IP,NAT Destination IP,Rule,Source User,Destination User,Application,Virtual System,Source Zone,Destination Zone,Inbound Interface,Outbound Interface,Log Setting,Time Logged,Session ID,Repeat Count,Source Port,Destination Port,NAT Source Port,NAT Destination Port,Flags,IP Protocol,Action,Bytes,Bytes Sent,Bytes Received,Packets,Start Time,Elapsed Time (sec),Category,Padding,Sequence Number,Action Flags,Source Location,Destination Location,Reserved,Packets Sent,Packets Received,Session End Reason,Device Group Hierarchy,dg_hier_level_2,dg_hier_level_3,dg_hier_level_4,Virtual System Name,Device Name,Action Source,Source VM UUID,Destination VM UUID,Tunnel ID/IMSI,Monitor Tag/IMEI,Parent Session ID,parent_start_time,tunnel";
        
        /// <summary>
        /// 65 TRAFFIC names, adding the four SCTP columns to newNetworkHeader8.
        /// </summary>
        private const string newNetworkHeader9 = "Domain,Receive Time,Serial #,Type,Threat/Content Type,Config Version,Generate Time,Source address,Destination address,NAT Source IP,NAT Destination IP,Rule,Source User,Destination User,Application,Virtual System,Source Zone,Destination Zone,Inbound Interface,Outbound Interface,Log Setting,Time Logged,Session ID,Repeat Count,Source Port,Destination Port,NAT Source Port,NAT Destination Port,Flags,IP Protocol,Action,Bytes,Bytes Sent,Bytes Received,Packets,Start Time,Elapsed Time (sec),Category,Padding,Sequence Number,Action Flags,Source Location,Destination Location,Reserved,Packets Sent,Packets Received,Session End Reason,Device Group Hierarchy,dg_hier_level_2,dg_hier_level_3,dg_hier_level_4,Virtual System Name,Device Name,Action Source,Source VM UUID,Destination VM UUID,Tunnel ID/IMSI,Monitor Tag/IMEI,Parent Session ID,parent_start_time,tunnel,SCTP Association ID,SCTP Chunks,SCTP Chunks Sent,SCTP Chunks Received";
        
        /// <summary>
        /// Chosen once, by the first THREAT line of a file that has no header line, and reused for
        /// every later THREAT line even when their field counts differ. Open sets it back to null.
        /// </summary>
        private string[] webList;
        /// <summary>
        /// Chosen once, by the first TRAFFIC line without a header line, and reused the same way as
        /// webList.
        /// </summary>
        private string[] networkList;
        
        /// <summary>
        /// Values of the line being parsed. RepairURL may replace this array with a shorter one,
        /// and the ParseHeader methods read from it by column name.
        /// </summary>
        private string[] fields;

        /// <summary>
        /// Set by a header line. From then on, the index built from that header is used, the
        /// built-in layouts are skipped, and the trailing tab and NUL cleanup in Parse no longer
        /// runs.
        /// </summary>
        private bool realHeader;
        /// <summary>
        /// Reset for every line and set when the line ends with "..."; RepairURL then skips its
        /// exact-count check and its comma-splitting pass.
        /// </summary>
        private bool truncated;
        /// <summary>
        /// Content types already reported as unsupported, so that ParseUrl reports each one once
        /// between Open and Close.
        /// </summary>
        private List<string> UnknownContentTypes;
        /// <summary>
        /// Keeps the truncation notice to a single report per Open.
        /// </summary>
        private bool reportOnce;
        /// <summary>
        /// First non-empty Device Name taken from a THREAT record. RepairURL treats a match in the
        /// Device Name column as proof that the trailing columns are aligned.
        /// </summary>
        private string deviceName = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="PaloAltoFirewallFormat" /> class.
        /// </summary>
        public PaloAltoFirewallFormat()
        {
        }

        /// <summary>
        /// Gets the current value.
        /// </summary>
        /// <value>current value.</value>
        public override object Current
        {
            // Returns the shared schema object, not a copy, so a caller must read it before the
            // next Parse changes it.
            get { return this.current; }
        }
        
        /// <summary>
        /// Opens the specified file, log file is set before this function gets called.
        /// </summary>
        /// <returns>bool - on successful file open.</returns>
        public override bool Open()
        {
            // Clears every piece of per-file state before base.Open, so that a layout chosen for a
            // previous file is not reused.
            this.current = null;
            this.webList = null;
            this.networkList = null;
            this.currentTraffic = new PaloAltoTrafficSchema();
            this.currentThreat = new PaloAltoThreatSchema();
            this.UnknownContentTypes = new List<string>();
            this.realHeader = false;
            this.truncated = false;
            this.reportOnce = false;

            return base.Open();
        }

        /// <summary>
        /// Closes any opened resources.
        /// </summary>
        public override void Close()
        {
            // After this, Current returns null and Parse must not run again until Open has
            // recreated the schemas and the content-type list.
            base.Close();
            
            this.networkList = null;
            this.webList = null;
            this.UnknownContentTypes.Clear();
            this.UnknownContentTypes = null;
            this.currentTraffic = null;
            this.currentThreat= null;
            this.current = null;
        }

        /// <summary>
        /// Renames alternate column names in a header line to the names that Get calls use. Each
        /// search string has a comma on both ends, so it matches only whole names in the middle of
        /// the line. For example, ",vsys_name,device_name," becomes ",Virtual System Name,Device
        /// Name,".
        /// </summary>
        private string AdjustFields(string line)
        {
            //Convert new PAN-OS 3.1 header to the same as below
            if (line.Contains(",seqno,actionflags,Source Country,Destination Country,cpadding,contenttype,"))
            {
                // The six-column block is renamed only when all six names appear together in this
                // order; a partial match is left as it is.
                line = line.Replace(",seqno,actionflags,Source Country,Destination Country,cpadding,contenttype,", ",Sequence Number,Action Flags,Source Location,Destination Location,Reserved,Content Type,");
            }

            if (line.Contains(",dg_hier_level_1,"))
            {
                // Only level 1 is renamed; dg_hier_level_2 to dg_hier_level_4 keep their names,
                // which are the names the parse methods read.
                line = line.Replace(",dg_hier_level_1,", ",Device Group Hierarchy,");
            }

            if (line.Contains(",vsys_name,device_name,"))
            {
                line = line.Replace(",vsys_name,device_name,", ",Virtual System Name,Device Name,");
            }

            if (line.Contains(",URL/Filename,"))
            {
                // After this rename the header has a "URL" column, which makes Parse send every
                // record of the file to ParseHeaderWeb.
                line = line.Replace(",URL/Filename,", ",URL,");
            }
		
            return line;
        }

        /// <summary>
        /// Values that contain commas can be split into extra fields by the extraction step, which
        /// shifts every later column to the right. This method rejoins such pieces in three passes,
        /// anchored on URL, user_agent and referer, until known columns hold plausible values
        /// again. Each merge joins a field with its right neighbour using a comma and shortens
        /// fields by one.
        /// </summary>
        private void RepairURL()
        {
            // Direction serves as the alignment check for the URL pass, because its values contain
            // "-to-".
            int index = this.GetIndex("URL");
            int direction = this.GetIndex("Direction");
            
            if (index < fields.Length)
            {
                if (realHeader && !truncated)
                {
                    // With a real header and a field count equal to RequiredFieldCount, the line
                    // is taken as already aligned and none of the passes run.
                    if (fields.Length == this.RequiredFieldCount)
                    {
                        return;
                    }
                    else
                    {
                        // Too many fields under a real header means some field after URL may still
                        // carry several columns inside one quoted value.
                        if (index + 1 < fields.Length)
                        {
                            int iIndex = 1;
                            string query = "";
                            while (index + iIndex < fields.Length)
                            {
                                // A field that contains a comma and "-to-" is taken to hold the
                                // Direction value plus its neighbours. It is removed and its
                                // comma-separated parts are appended at the end of the array, so
                                // the loop, which checks the new length, also walks over the
                                // appended parts.
                                if (fields[index + iIndex].Contains(","))
                                {

                                    query = fields[index + iIndex];
                                    if (query.Contains("-to-"))
                                    {
                                        var addBackIn = new List<string>();
                                        addBackIn.AddRange(fields);
                                        // List.Remove drops the first field equal to query, which
                                        // is the one found here unless an earlier field holds the
                                        // same text.
                                        addBackIn.Remove(query);
                                        addBackIn.AddRange(LoaderSupport.ExtractStrings(query, ","));
                                        fields = addBackIn.ToArray();
                                    }
                                }
                                iIndex++;
                            }
                        }
                    }
                }
                
		//THREAT/CONFIG + URL fix
                if (direction < fields.Length && fields[direction].Contains("-to-"))
                {
                    // The direction column is already in place, so the URL field needs no repair.
                    return;
                }

                // Merges the field after URL into URL until the Direction column holds a "-to-"
                // value. The loop breaks as soon as the direction is aligned. Otherwise the loop runs
                // until URL is the last field.
                while (index + 1 < fields.Length)
                {
                    if (direction < fields.Length && fields[direction].Contains("-to-"))
                    {
                        break;
                    }

                    // Adjust bad URL field
                    fields[index] = fields[index] + "," + fields[index + 1];
                    // For example, with the 42-column layout URL is at index 31 and Direction at
                    // 35. A URL split once shifts the Severity value into index 35. One merge
                    // moves every value left, so index 35 then holds the "-to-" direction.
                    fields = LoaderSupport.RemoveAField(fields, index + 1);
                }
            }

            //THREAT + UNKNOWNURL fix
            direction = this.GetIndex("referer");
            // direction is reused here to hold the referer index; layouts without user_agent
            // (webHeader, newWebHeader) get -1 and skip this pass.
            index = this.GetIndex("user_agent");
            if (index < fields.Length && index != -1)
            {
                WebAddress address;
                // Merges the next field into user_agent while the line still looks misaligned. The
                // merge happens unless the next field is empty or starts with " like". It then
                // needs one of these to hold: referer parses as a web address, or referer is blank
                // while Device Name matches the device seen first, or the three mail columns after
                // referer are all empty. The GetIndex calls for sender, subject and
                // recipient are indexed without a range check.
                while (index + 1 < fields.Length && !(string.IsNullOrEmpty(fields[index + 1]) || !fields[index + 1].StartsWith(" like") && //Splunk related, incomplete log
                    direction < fields.Length && direction > -1 && (WebAddress.TryParse(fields[direction], out address) || //referer is a WebAddress
                    (string.IsNullOrEmpty(fields[direction]) && deviceName != ""  && this.GetIndex("Device Name") > -1 && this.GetIndex("Device Name") < fields.Length && fields[this.GetIndex("Device Name")] == deviceName) || //referer is blank and deviceName isn't
                    (direction + 3 < fields.Length && //Not fixable. Not enough information
                    string.IsNullOrEmpty(fields[this.GetIndex("sender")]) &&
                    string.IsNullOrEmpty(fields[this.GetIndex("subject")]) &&
                    string.IsNullOrEmpty(fields[this.GetIndex("recipient")])))))
                {
                    // By the code, the loop stops at an empty next field. Otherwise it keeps
                    // merging while the next field starts with " like", or while referer is out of
                    // range, or while none of these holds: referer is a web address, referer is
                    // blank beside the known device name, or the three mail columns are empty. For
                    // example, "Mozilla/5.0 (KHTML" followed by " like Gecko)" is rejoined as
                    // "Mozilla/5.0 (KHTML, like Gecko)".
                    fields[index] = fields[index] + "," + fields[index + 1];
                    fields = LoaderSupport.RemoveAField(fields, index + 1);
                }
            }

            //DISCOVERED this scenario after userAgent string fix
            index = this.GetIndex("referer");
            // Rejoins referer pieces once user_agent has been aligned.
            if (index < fields.Length && index != -1)
            {
                // This is the number of extra fields beyond RequiredFieldCount; at most this many
                // merges happen. For example, 2 extra fields allow two merges, and zero or a
                // negative count allows none.
                int totalField = fields.Length - this.RequiredFieldCount;
                int device = this.GetIndex("Device Name");
                while (totalField > 0 && index + 1 < fields.Length)
                {
                    // The loop stops once the Device Name column holds the recorded device name,
                    // or once the three mail columns are empty.
                    if ((deviceName != "" && device < fields.Length && fields[device] == deviceName) || //deviceName is cofirmed change
                        (index + 3 < fields.Length && string.IsNullOrEmpty(fields[this.GetIndex("sender")]) && //Can't fix
                         string.IsNullOrEmpty(fields[this.GetIndex("subject")]) && string.IsNullOrEmpty(fields[this.GetIndex("recipient")])))
                    {
                        break;
                    }
                    fields[index] = fields[index] + "," + fields[index + 1];
                    fields = LoaderSupport.RemoveAField(fields, index + 1);
                    totalField--;
                }
            }
        }

        /// <summary>
        /// Picks the built-in THREAT layout from the field count of the first THREAT line. The
        /// ranges 75+, 72+ and 61+ are tested first, then the exact counts 45, 57, 58 and 54, then
        /// 55+ for the remaining 55, 56, 59 and 60. Everything else, including 46 to 53 and
        /// anything below 45, gets the 42-column webHeader. For example, 57 fields selects
        /// newWebHeader2 without UNLISTED, which has exactly 57 names.
        /// </summary>
        private void ThreatHeaderAssignment(int fieldcount)
        {
            //Based on count, use proper threat header. 
            if (fieldcount >= 75)
            {
                this.webList = newWebHeader9.Split(',');
            }
            else if (fieldcount >= 72)
            {
                this.webList = newWebHeader8.Split(',');
            }
            else if (fieldcount >= 61)
            {
                this.webList = newWebHeader7.Split(',');
            }
            else if (fieldcount == 45)
            {
                this.webList = newWebHeader.Split(',');
            }
            else if (fieldcount == 57)
            {
                // Removes the single UNLISTED column, leaving 57 names that line up with the 57
                // fields.
                string temp = newWebHeader2.Replace("UNLISTED,", "");
                this.webList = temp.Split(',');
            }
            else if (fieldcount == 58)
            {
                this.webList = newWebHeader2.Split(',');
            }
            else if (fieldcount == 54)
            {
                // Drops UNLISTED from webHeader2, which leaves 54 names to match a 54-field line.
                string temp = webHeader2.Replace("UNLISTED,", "");
                this.webList = temp.Split(',');
            }
            else if (fieldcount >= 55)
            {
                // Counts 55, 56, 59 and 60 reach this branch; each is matched against the 55-name
                // list, whatever the exact count.
                this.webList = webHeader2.Split(',');
            }
            else
            {
                this.webList = webHeader.Split(',');
            }
        }

        /// <summary>
        /// fills our schema.
        /// </summary>
        /// <param name="line">one log line to parse from the file.</param>
        /// <returns>is a log line.</returns>
        protected override bool Parse(string line)
        {
            // Too short to be a record. The empty-line test further down is already covered by
            // this check.
            if (line.Length < 4)
            {
                return false;
            }

            // Syslog repeat notices carry no record.
            if (line.Contains("last message repeated"))
            {
                return false;
            }

            if (line.StartsWith("test disabled", StringComparison.Ordinal))
            {
                return false;
            }

            if (line == "")
            {
                return false;
            }

            // Without a comma the line cannot be CSV, so it is skipped without raising an issue.
            if (!line.Contains(","))
            {
                return false;
            }
            
            if (line.StartsWith("Domain", StringComparison.Ordinal))
            {
		//The file has its own header line, which tells us the column layout.
                this.realHeader = true;
                // Normalizes the header names before indexing, so that later Get calls by name
                // find their columns.
                line = this.AdjustFields(line);
                Issues.AddDebug("INFO: Header Line: ", this.OriginalLogLine);
                this.BuildIndex(line.Split(','));
                // The header itself is not a record, so false is returned.
                return false;
            }

            // This is a substring test over the whole line, so a SYSTEM or CONFIG line that
            // mentions either word goes on, and is then dropped by the Type check further down.
            if (!(line.Contains("THREAT") || line.Contains("TRAFFIC")))
            {
                return false;
            }

            if (!this.realHeader)
            {
                // Cleanup of syslog and export trailers runs only when there is no header. A line
                // ending in "<000>", in two tabs or in NUL has its trailing tabs removed first, so
                // "<000>\t\t" is reduced to "<000>" and then removed.
                if (line.EndsWith("<000>", StringComparison.Ordinal) || line.EndsWith("\t\t", StringComparison.Ordinal) || line.EndsWith("\0", StringComparison.Ordinal))
                {
                    while (line.EndsWith("\t", StringComparison.Ordinal))
                    {
                        line = line.Remove(line.Length - 1);
                    }

                    if (line.EndsWith("<000>", StringComparison.Ordinal))
                    {
                        line = line.Remove(line.Length - 5);
                    }

                    if (line.EndsWith("\0", StringComparison.Ordinal))
                    {
                        line = line.Remove(line.Length - 1);
                        // Once the trailing NUL is gone, a line that still has more than 10 NULs
                        // has all of them stripped; a line with 10 or fewer keeps them.
                        if (LoaderSupport.Count(line, "\0") > 10)
                        {
                            line = line.Replace("\0", "");
                        }
                    }
                }

                // Rewrites this exact quote and comma sequence before the quote-aware split
                // further down.
                if (line.Contains("\"\",\",("))
                {
                    line = line.Replace("\"\",\",(", "\"\"\",(");
                }
            }

            this.truncated = false;
            // A line ending in "..." is still parsed; columns missing from it take the defaults
            // used by the parse methods.
            if (line.EndsWith("...", StringComparison.Ordinal))
            {
                this.truncated = true;
                if (reportOnce == false)
                {
                    Issues.AddInfo("Truncated log line(s) were detected. Defaults will be used for missing fields.");
                    reportOnce = true;
                }
            }

            // Comma split that keeps quoted values together, so commas inside quotes do not create
            // new fields.
            this.fields = LoaderSupport.ExtractQuotes(line, ",", false);

            // The file has a header line, so its column index is already built
            if (this.realHeader)
            {
                // Under a real header, the presence of a URL column decides the parse method for
                // every line, whatever that line's Type value says.
                if (this.GetIndex("URL") > 0)
                {
                    this.RepairURL();
                    return this.ParseHeaderWeb();
                }
                else
                {
                    return this.ParseHeaderNetwork();
                }
            }

            // Falls back to tab-separated values when the line starts with a quote or the comma
            // split yields fewer than two fields.
            if (line.StartsWith("\"", StringComparison.Ordinal) || this.fields.Length < 2)
            {
                this.fields = LoaderSupport.ExtractQuotes(line, "\t", false);
            }

            // Keeps only the text after the last space, then after the last tab, so a syslog
            // prefix such as "host 1" leaves just "1" in the first field.
            this.fields[0] = this.fields[0].Substring(this.fields[0].LastIndexOf(' ') + 1);
            this.fields[0] = this.fields[0].Substring(this.fields[0].LastIndexOf('\t') + 1);

            long temp;
            // Drops leading fields until the first field parses as a long. If only one field is
            // left and it is still not numeric, the line is reported as unsupported.
            while (!long.TryParse(this.fields[0], out temp))
            {
                if (this.fields.Length <= 1)
                {
                    return Issues.AddUnsupportedLogLineIssue(this.OriginalLogLine);
                }

                // Skip any syslog prefix fields before the numeric first column
                this.fields = LoaderSupport.RemoveAField(this.fields, 0);
            }

            // Index 3 is the Type column in every built-in layout.
            if (this.fields[3] == "THREAT")
            {
                // Assigned only once per file; later THREAT lines reuse this layout.
                if (this.webList == null)
                {
                    ThreatHeaderAssignment(this.fields.Length);
                }

                // The index is rebuilt on every line because THREAT and TRAFFIC lines can
                // alternate, and each rebuild replaces the other kind's index.
                this.BuildIndex(this.webList);
                this.RepairURL();
                return this.ParseHeaderWeb();
            }
            else if (this.fields[3] == "TRAFFIC")
            {
                if (this.networkList == null)
                {
                    // Exact counts choose the layout: 65 gives newNetworkHeader9, 61 gives
                    // newNetworkHeader8, 54 gives newNetworkHeader7 and 51 gives newNetworkHeader.
                    // Any other count gets the 47-name networkHeader.
                    int thecount = this.fields.Length;
                    if (thecount == 65)
                    {
                        this.networkList = newNetworkHeader9.Split(',');
                    }
                    else if (thecount == 61)
                    {
                        this.networkList = newNetworkHeader8.Split(',');
                    }
                    else if (thecount == 54)
                    {
                        this.networkList = newNetworkHeader7.Split(',');
                    }
                    else if (this.fields.Length == 51)
                    {
                        this.networkList = newNetworkHeader.Split(',');
                    }
                    else
                    {
                        this.networkList = networkHeader.Split(',');
                    }                 
                }

                this.BuildIndex(this.networkList);
                return this.ParseHeaderNetwork();
            }
            else if (this.fields[3] == "SYSTEM")
            {
                // SYSTEM and CONFIG records are skipped quietly; any other Type value is reported
                // as unsupported.
                return false;
            }
            else if (this.fields[3] == "CONFIG")
            {
                return false;
            }
            else
            {
                return Issues.AddUnsupportedLogLineIssue(this.OriginalLogLine);
            }
        }
        
        /// <summary>
        /// Fills currentThreat in column order. If Receive, Generate or Logged time fails to parse,
        /// the method returns the issue result with currentThreat partly overwritten and current
        /// left as it was.
        /// </summary>
        private bool ParseHeaderWeb()
        {
            this.currentThreat.Domain = this.Get(fields, "Domain");
            DateTime temp;
            // Tries the default date parse first, then day-first "dd/MM/yyyy H:mm", which takes a
            // one- or two-digit 24-hour hour.
            if (!TryDateTime(this.Get(fields, "Receive Time"), out temp) && !TryDateTime(this.Get(fields, "Receive Time"),"dd/MM/yyyy H:mm", out temp))
            {
                return Issues.AddIssue("Receive Time", this.Get(fields, "Receive Time"), this.OriginalLogLine);
            }
            this.currentThreat.ReceiveTime = temp;
            this.currentThreat.SerialNo = this.Get(fields, "Serial #");
            this.currentThreat.Type = this.Get(fields, "Type");
            this.currentThreat.ThreatContentType = this.Get(fields, "Threat/Content Type");
            this.currentThreat.ConfigVersion = this.Get(fields, "Config Version");
            if (!TryDateTime(this.Get(fields, "Generate Time"), out temp) && !TryDateTime(this.Get(fields, "Generate Time"),"dd/MM/yyyy H:mm", out temp))
            {
                return Issues.AddIssue("Generate Time", this.Get(fields, "Generate Time"), this.OriginalLogLine);
            }
            this.currentThreat.DateTime = temp;

            IPEndPoint tempIP;
            // Address and port are joined with ":" for the end-point parse. The parse result is
            // ignored, so the value written into tempIP is stored whatever the outcome.
            LoaderSupport.TryParseIPEndPoint(this.Get(fields, "Source address") + ":" + this.Get(fields, "Source Port"), out tempIP);
            this.currentThreat.SourceIPPort = tempIP;
            LoaderSupport.TryParseIPEndPoint(this.Get(fields, "Destination address") + ":" + this.Get(fields, "Destination Port"), out tempIP);
            this.currentThreat.DestinationIPPort = tempIP;
            LoaderSupport.TryParseIPEndPoint(this.Get(fields, "NAT Source IP") + ":" + this.Get(fields, "NAT Source Port"), out tempIP);
            this.currentThreat.NatSource = tempIP;
            LoaderSupport.TryParseIPEndPoint(this.Get(fields, "NAT Destination IP") + ":" + this.Get(fields, "NAT Destination Port"), out tempIP);
            this.currentThreat.NatDestination = tempIP;

            this.currentThreat.Rule = this.Get(fields, "Rule");
            this.currentThreat.SourceUser = this.Get(fields, "Source User");
            this.currentThreat.DestinationUser = this.Get(fields, "Destination User");
            this.currentThreat.Application = this.Get(fields, "Application");
            this.currentThreat.VirtualSystem = this.Get(fields, "Virtual System");
            this.currentThreat.SourceZone = this.Get(fields, "Source Zone");
            this.currentThreat.DestinationZone = this.Get(fields, "Destination Zone");
            this.currentThreat.InboundInterface = this.Get(fields, "Inbound Interface");
            this.currentThreat.OutboundInterface = this.Get(fields, "Outbound Interface");
            this.currentThreat.LogAction = this.Get(fields, "Log Action");
            // Time Logged is tried only with the fixed day-first format, unlike the two time
            // columns above.
            if (!TryDateTime(this.Get(fields, "Time Logged"),"dd/MM/yyyy H:mm", out temp))
            {
                return Issues.AddIssue("Time Logged", this.Get(fields, "Time Logged"), this.OriginalLogLine);
            }
            this.currentThreat.TimeLogged = temp;
            
            // if its empty just make them 0.
            int nTemp = 0;
            // An empty or non-numeric Session ID becomes 0 instead of rejecting the line.
            if (!int.TryParse(this.Get(fields, "Session ID"), out nTemp))
            {
                nTemp = 0;
            }

            this.currentThreat.SessionID = nTemp;

            if (!int.TryParse(this.Get(fields, "Repeat Count"), out nTemp))
            {
                nTemp = 0;
            }

            this.currentThreat.RepeatCount = nTemp;
            this.currentThreat.Flags = this.Get(fields, "Flags");
            this.currentThreat.FlagMeaning = FlagLookUpTable(this.Get(fields, "Flags"));
            this.currentThreat.IPProtocol = this.Get(fields, "IP Protocol");
            this.currentThreat.Action = this.Get(fields, "Action");
            this.currentThreat.Category = this.Get(fields, "Category");
            // The source user is used when it is set; an empty string falls back to the
            // destination user.
            this.currentThreat.User = this.currentThreat.SourceUser == "" ? this.currentThreat.DestinationUser : this.currentThreat.SourceUser;
            // Must come after ThreatContentType is assigned, because ParseUrl chooses its target
            // property from that value.
            this.ParseUrl();
            this.currentThreat.ThreatContentName = this.ThreatContentNameLookUpTable(this.Get(fields, "Threat/Content Name"));
            this.currentThreat.Severity = this.Get(fields, "Severity");
            this.currentThreat.Direction = this.Get(fields, "Direction");
            this.currentThreat.Sequence_Number = this.Get(fields, "Sequence Number");
            this.currentThreat.ActionFlags = this.Get(fields, "Action Flags");
            this.currentThreat.SourceLocation = this.Get(fields, "Source Location");
            this.currentThreat.DestinationLocation = this.Get(fields, "Destination Location");
            this.currentThreat.Reserved = this.Get(fields, "Reserved");
            this.currentThreat.ContentType = this.Get(fields, "Content Type");

            long tempL = 0;
            // A missing or non-numeric pcap_id becomes 0; the same fallback applies to url_idx
            // further down.
            if (!long.TryParse(this.Get(fields, "pcap_id"), out tempL))
            {
                tempL = 0;
            }

            this.currentThreat.PCAP_id = tempL;
            this.currentThreat.Filedigest = this.Get(fields, "filedigest");
            this.currentThreat.Cloud = this.Get(fields, "cloud");
            this.currentThreat.UserAgent = this.Get(fields, "user_agent");
            this.currentThreat.FileType = this.Get(fields, "filetype");
            this.currentThreat.ForwardFor = this.Get(fields, "xff");

            this.currentThreat.Sender = this.Get(fields, "sender");
            this.currentThreat.Subject = this.Get(fields, "subject");
            this.currentThreat.Recipient = this.Get(fields, "recipient");
            this.currentThreat.ReportId = this.Get(fields, "reportid");

            this.currentThreat.Dg_hier_level = this.Get(fields, "Device Group Hierarchy");
            this.currentThreat.Dg_hier_level2 = this.Get(fields, "dg_hier_level_2");
            this.currentThreat.Dg_hier_level3 = this.Get(fields, "dg_hier_level_3");
            this.currentThreat.Dg_hier_level4 = this.Get(fields, "dg_hier_level_4");

            this.currentThreat.Vsys_name = this.Get(fields, "Virtual System Name");
            this.currentThreat.Device_name = this.Get(fields, "Device Name");

            this.currentThreat.File_url = this.Get(fields, "file_url");

            string tempURL = this.Get(fields, "referer").Trim(' ');

            if (string.IsNullOrEmpty(tempURL))
            {
                this.currentThreat.Referer = WebAddress.None;
            }
            else
            {
                this.currentThreat.Referer = WebAddress.Parse(tempURL);
                if (this.currentThreat.Referer.Scheme == "relative" && !tempURL.StartsWith("/"))
                {
                    int iMax = 10;
                    if (tempURL.Length < 10)
                    {
                        iMax = tempURL.Length;
                    }

                    if (!tempURL.Substring(0, iMax).Contains("://"))
                    {
                        tempURL = "unknown://" + tempURL;
                        this.currentThreat.Referer = WebAddress.Parse(tempURL);
                    }
                }
            }

            // Records the first non-empty device name. An empty Device_name leaves deviceName at
            // "", so a later line tries again. RepairURL on this same line has already run without
            // it.
            if (deviceName == "")
            {
                deviceName = this.currentThreat.Device_name;
            }

            if (!int.TryParse(this.Get(fields, "url_idx"), out nTemp))
            {
                nTemp = 0;
            }
            this.currentThreat.Url_idx = nTemp;

            this.currentThreat.SourceVMUUID = this.Get(fields, "Source VM UUID");
            this.currentThreat.DestinationVMUUID = this.Get(fields, "Destination VM UUID");
            this.currentThreat.HttpMethod = this.Get(fields, "http_method");
            this.currentThreat.MonitorTag = this.Get(fields, "Monitor Tag/IMEI");
            this.currentThreat.Tunnel = this.Get(fields, "tunnel");
            this.currentThreat.ThreatCategory = this.Get(fields, "thr_category");
            this.currentThreat.ContentVersion = this.Get(fields, "contentver");
            this.currentThreat.SigFlags = this.Get(fields, "sig_flags");
            if (!long.TryParse(this.Get(fields, "Tunnel ID/IMSI"), out tempL))
            {
                tempL = 0;
            }
            this.currentTraffic.TunnelID = tempL;

            if (!long.TryParse(this.Get(fields, "Parent Session ID"), out tempL))
            {
                tempL = 0;
            }

            this.currentTraffic.ParentSessionID = tempL;

            // The default parse is used only; failure gives DateTime.MinValue instead of an issue.
            if (!TryDateTime(this.Get(fields, "parent_start_time"), out temp))
            {
                temp = DateTime.MinValue;
            }
            this.currentThreat.ParentStartTime = temp;

            this.currentThreat.SCTPAssociationID = this.Get(fields, "SCTP Association ID");
            this.currentThreat.PayloadProtocolID = this.Get(fields, "Payload Protocol ID");
            this.currentThreat.HTTPHeaders = this.Get(fields, "HTTP Headers");
            // current is set only here, after every step has succeeded.
            this.current = this.currentThreat;
            return true;
        }

        /// <summary>
        /// Fills currentTraffic in the same way as ParseHeaderWeb; a failed Receive, Generate,
        /// Logged or Start time returns the issue result and leaves current unchanged.
        /// </summary>
        private bool ParseHeaderNetwork()
        {
            this.currentTraffic.Domain = this.Get(fields, "Domain");
            DateTime temp;
            if (!TryDateTime(this.Get(fields, "Receive Time"), out temp) && !TryDateTime(this.Get(fields, "Receive Time"),"dd/MM/yyyy H:mm", out temp))
            {
                return Issues.AddIssue("Receive Time", this.Get(fields, "Receive Time"), this.OriginalLogLine);
            }
            this.currentTraffic.ReceiveTime = temp;
            this.currentTraffic.SerialNo = this.Get(fields, "Serial #");
            this.currentTraffic.Type = this.Get(fields, "Type");
            this.currentTraffic.ThreatContentType = this.Get(fields, "Threat/Content Type");
            this.currentTraffic.ConfigVersion = this.Get(fields, "Config Version");
            if (!TryDateTime(this.Get(fields, "Generate Time"), out temp) && !TryDateTime(this.Get(fields, "Generate Time"),"dd/MM/yyyy H:mm", out temp))
            {
                return Issues.AddIssue("Generate Time", this.Get(fields, "Generate Time"), this.OriginalLogLine);
            }
            this.currentTraffic.DateTime = temp;

            IPEndPoint tempIP;
            LoaderSupport.TryParseIPEndPoint(this.Get(fields, "Source address") + ":" + this.Get(fields, "Source Port"), out tempIP);
            this.currentTraffic.SourceIPPort = tempIP;
            LoaderSupport.TryParseIPEndPoint(this.Get(fields, "Destination address") + ":" + this.Get(fields, "Destination Port"), out tempIP);
            this.currentTraffic.DestinationIPPort = tempIP;
            LoaderSupport.TryParseIPEndPoint(this.Get(fields, "NAT Source IP") + ":" + this.Get(fields, "NAT Source Port"), out tempIP);
            this.currentTraffic.NatSource = tempIP;
            LoaderSupport.TryParseIPEndPoint(this.Get(fields, "NAT Destination IP") + ":" + this.Get(fields, "NAT Destination Port"), out tempIP);
            this.currentTraffic.NatDestination = tempIP;
            
            this.currentTraffic.Rule = this.Get(fields, "Rule");
            this.currentTraffic.SourceUser = this.Get(fields, "Source User");
            this.currentTraffic.DestinationUser = this.Get(fields, "Destination User");
            this.currentTraffic.Application = this.Get(fields, "Application");
            this.currentTraffic.VirtualSystem = this.Get(fields, "Virtual System");
            this.currentTraffic.SourceZone = this.Get(fields, "Source Zone");
            this.currentTraffic.DestinationZone = this.Get(fields, "Destination Zone");
            this.currentTraffic.InboundInterface = this.Get(fields, "Inbound Interface");
            this.currentTraffic.OutboundInterface = this.Get(fields, "Outbound Interface");
            this.currentTraffic.User = this.currentTraffic.SourceUser == "" ? this.currentTraffic.DestinationUser : this.currentTraffic.SourceUser;

            // Built-in TRAFFIC layouts name this column "Log Setting"; a file header may use "Log
            // Action" instead, so whichever one is indexed is read.
            if (this.GetIndex("Log Setting") > -1)
            {
                this.currentTraffic.LogAction = this.Get(fields, "Log Setting");
            }
            else
            {
                this.currentTraffic.LogAction = this.Get(fields, "Log Action");
            }

            if (!TryDateTime(this.Get(fields, "Time Logged"),"dd/MM/yyyy H:mm", out temp))
            {
                return Issues.AddIssue("Time Logged", this.Get(fields, "Time Logged"), this.OriginalLogLine);
            }

            this.currentTraffic.TimeLogged = temp;
            int nTemp = 0;
            
            if (!int.TryParse(this.Get(fields, "Session ID"), out nTemp))
            {
                nTemp = 0;
            }

            this.currentTraffic.SessionID = nTemp;

            if (!int.TryParse(this.Get(fields, "Repeat Count"), out nTemp))
            {
                nTemp = 0;
            }

            this.currentTraffic.RepeatCount = nTemp;
            this.currentTraffic.Flags = this.Get(fields, "Flags");
            this.currentTraffic.FlagMeaning = FlagLookUpTable(this.Get(fields, "Flags"));
            this.currentTraffic.IPProtocol = this.Get(fields, "IP Protocol");
            this.currentTraffic.Action = this.Get(fields, "Action");
            this.currentTraffic.Category = this.Get(fields, "Category");

            long tempL;
            if (!long.TryParse(this.Get(fields, "Bytes"), out tempL))
            {
                tempL = 0;
            }

            this.currentTraffic.Size = tempL;

            if (!long.TryParse(this.Get(fields, "Bytes Sent"), out tempL))
            {
                tempL = 0;
            }

            this.currentTraffic.BytesSent = tempL;

            if (!long.TryParse(this.Get(fields, "Bytes Received"), out tempL))
            {
                tempL = 0;
            }

            this.currentTraffic.BytesReceived = tempL;

            if (!long.TryParse(this.Get(fields, "Packets"), out tempL))
            {
                tempL = 0;
            }

            this.currentTraffic.Packets = tempL;

            // Start Time accepts only the fixed day-first format, and a failure rejects the whole
            // line.
            if (!TryDateTime(this.Get(fields, "Start Time"),"dd/MM/yyyy H:mm", out temp))
            {
                return Issues.AddIssue("Start Time", this.Get(fields, "Start Time"), this.OriginalLogLine);
            }
            this.currentTraffic.StartTime = temp;

            if (!long.TryParse(this.Get(fields, "Elapsed Time (sec)"), out tempL))
            {
                tempL = 0;
            }

            // Seconds are turned into ticks of 100 ns: 65 seconds gives 650,000,000 ticks, which
            // is 1 minute 5 seconds. A missing value gives a zero span.
            this.currentTraffic.ElapsedTime = new TimeSpan(tempL * 10000000);
            if (!int.TryParse(this.Get(fields, "Padding"), out nTemp))
            {
                nTemp = 0;
            }

            this.currentTraffic.Padding = nTemp;
            this.currentTraffic.SequenceNumber = this.Get(fields, "Sequence Number");
            this.currentTraffic.ActionFlags = this.Get(fields, "Action Flags");
            this.currentTraffic.SourceLocation = this.Get(fields, "Source Location");
            this.currentTraffic.DestinationLocation = this.Get(fields, "Destination Location");
            this.currentTraffic.Reserved = this.Get(fields, "Reserved");

            // Packet counts are read as int and become 0 when they are missing or not numeric.
            if (!int.TryParse(this.Get(fields, "Packets Sent"), out nTemp))
            {
                nTemp = 0;
            }

            this.currentTraffic.PacketsSent = nTemp;

            if (!int.TryParse(this.Get(fields, "Packets Received"), out nTemp))
            {
                nTemp = 0;
            }

            this.currentTraffic.PacketsReceived = nTemp;
            this.currentTraffic.SessionEndReason = this.Get(fields, "Session End Reason");
            this.currentTraffic.Dg_hier_level = this.Get(fields, "Device Group Hierarchy");
            this.currentTraffic.Dg_hier_level2 = this.Get(fields, "dg_hier_level_2");
            this.currentTraffic.Dg_hier_level3 = this.Get(fields, "dg_hier_level_3");
            this.currentTraffic.Dg_hier_level4 = this.Get(fields, "dg_hier_level_4");
            this.currentTraffic.Action_source = this.Get(fields, "Action Source");
            this.currentTraffic.Vsys_name = this.Get(fields, "Virtual System Name");
            this.currentTraffic.Device_name = this.Get(fields, "Device Name");
            
            this.currentTraffic.SourceVMUUID = this.Get(fields, "Source VM UUID");
            this.currentTraffic.DestinationVMUUID = this.Get(fields, "Destination VM UUID");
            this.currentTraffic.MonitorTag = this.Get(fields, "Monitor Tag/IMEI");
            this.currentTraffic.Tunnel = this.Get(fields, "tunnel");
            if (!long.TryParse(this.Get(fields, "Tunnel ID/IMSI"), out tempL))
            {
                tempL = 0;
            }
            this.currentTraffic.TunnelID = tempL;

            if (!long.TryParse(this.Get(fields, "Parent Session ID"), out tempL))
            {
                tempL = 0;
            }

            this.currentTraffic.ParentSessionID = tempL;

            // A failed parent start time becomes DateTime.MinValue, which does not reject the
            // line.
            if (!TryDateTime(this.Get(fields, "parent_start_time"), out temp))
            {
                temp = DateTime.MinValue;
            }
            this.currentTraffic.ParentStartTime = temp;
            this.currentTraffic.SCTPAssociationID = this.Get(fields, "SCTP Association ID");
            if (!long.TryParse(this.Get(fields, "SCTP Chunks"), out tempL))
            {
                tempL = 0;
            }
            // Each SCTP count defaults to 0 when its column is absent, which is the case in every
            // TRAFFIC layout before newNetworkHeader9.
            this.currentTraffic.SCTPChunks = tempL;
            if (!long.TryParse(this.Get(fields, "SCTP Chunks Sent"), out tempL))
            {
                tempL = 0;
            }
            this.currentTraffic.SCTPChunksSent = tempL;
            if (!long.TryParse(this.Get(fields, "SCTP Chunks Received"), out tempL))
            {
                tempL = 0;
            }
            this.currentTraffic.SCTPChunksReceived = tempL;

            this.current = this.currentTraffic;
            return true;
        }

        /// <summary>
        /// Strips an optional "0x" prefix, parses the rest as hexadecimal, and adds a label for
        /// each known bit, from the highest bit down. For example, "0x80400000" yields PCAP and
        /// NAT. Bits not tested here add nothing.
        /// </summary>
        private string[] FlagLookUpTable(string field)
        {
            string num = field;
            if (num.StartsWith("0x", StringComparison.Ordinal))
            {
                num = num.Substring(2);
            }

            uint nums = uint.Parse(num, System.Globalization.NumberStyles.AllowHexSpecifier);

            var fList = new List<string>();

            if ((nums & 0x80000000) != 0)
            {
                fList.Add("PCAP");
            }

            if ((nums & 0x2000000) != 0)
            {
                fList.Add("IPv6");
            }
            
            if ((nums & 0x1000000) != 0)
            {
                fList.Add("SSL Proxy");
            }
            
            if ((nums & 0x800000) != 0)
            {
                fList.Add("Denied via URL filtering");
            }
            
            if ((nums & 0x400000) != 0)
            {
                fList.Add("NAT");
            }
            
            if ((nums & 0x200000) != 0)
            {
                fList.Add("Captive Portal");
            }
            
            if ((nums & 0x80000) != 0)
            {
                fList.Add("X-Forwarded-For");
            }
            
            if ((nums & 0x40000) != 0)
            {
                fList.Add("Container Page");
            }
            
            if ((nums & 0x2000) != 0)
            {
                fList.Add("Rule Matched");
            }
            
            if ((nums & 0x800) != 0)
            {
                fList.Add("Forward Traffic");
            }

            return fList.ToArray();
        }

        /// <summary>
        /// Adds a category prefix to threat names of the form "-…(id)". The id is read from the
        /// text after the last "(", trimmed of parentheses and dashes, and the prefix is chosen by
        /// the range the id falls in. For example, "-(38000)" becomes "vulnerability exploit
        /// detection: -(38000)". Names that do not start with "-", ids that are not numeric, and
        /// ids in gaps such as 45000 to 51999 are returned unchanged. An empty name becomes "-".
        /// </summary>
        private string ThreatContentNameLookUpTable(string field)
        {
            if (string.IsNullOrEmpty(field))
            {
                return "-";
            }

            int openParen = field.LastIndexOf('(');
            if (openParen == -1 || field[0] != '-')
            {
                return field;
            }

            var idText = field.Substring(openParen).Trim(new char[]{'(', ')', '-'});
            long id = 0;
            if (!long.TryParse(idText, out id))
            {
                return field;
            }

            if (id == 9999)
            {
                return "URL filtering log: " + field;
            }
            else if (id >= 8000 && id <= 8099)
            {
                return "scan detection: " + field;
            }
            else if (id >= 8500 && id <= 8599)
            {
                return "flood detection: " + field;
            }
            else if (id >= 10000 && id <= 19999)
            {
                return "sypware phone home detection: " + field;
            }
            else if (id >= 20000 && id <= 29999)
            {
                return "spyware download detection: " + field;
            }
            else if (id >= 30000 && id <= 44999)
            {
                return "vulnerability exploit detection: " + field;
            }
            else if (id >= 52000 && id <= 52999)
            {
                return "filetype detection: " + field;
            }
            else if (id >= 60000 && id <= 69999)
            {
                return "data filtering detection: " + field;
            }
            else if (id >= 100000 && id <= 2999999)
            {
                return "virus detection: " + field;
            }
            else if (id >= 3000000 && id <= 3999999)
            {
                return "WildFire signature feed: " + field;
            }
            else if (id >= 4000000 && id <= 4999999)
            {
                return "DNS Botnet signatures: " + field;
            }
            else
            {
                return field;
            }
        }

        /// <summary>
        /// Sends the URL column into one content-specific property chosen by the threat content
        /// type.
        /// </summary>
        private void ParseUrl()
        {
            var contentType = this.currentThreat.ThreatContentType;
            var url = this.Get(fields, "URL").Trim('"', ' ');

            // All the targets are cleared first because the schema object is reused; otherwise a
            // value from an earlier line would stay on a record of a different type.
            this.currentThreat.Data = "";
            this.currentThreat.File = "";
            this.currentThreat.Packet = "";
            this.currentThreat.Spyware = "";
            this.currentThreat.Virus = "";
            this.currentThreat.Vulnerability = "";
            this.currentThreat.Site = WebAddress.None;

            // A leading wildcard is dropped, so "*.host.test" is stored as "host.test".
            if (url.StartsWith("*.", StringComparison.Ordinal))
            {
                url = url.Substring(2);
            }
            
            switch (contentType)
            {
                case "data":
                    this.currentThreat.Data = url;
                    break;

                case "file":
                case "wildfire":
                case "wildfire-virus":
                    this.currentThreat.File = url;
                    break;

                case "packet":
                    this.currentThreat.Packet = url;
                    break;

                case "spyware":
                    this.currentThreat.Spyware = url;
                    break;

                case "url":
                    if (string.IsNullOrEmpty(url))
                    {
                        this.currentThreat.Site = WebAddress.None;
                    }
                    else
                    {
                        this.currentThreat.Site = WebAddress.Parse(url);
                        if (this.currentThreat.Site.Scheme == "relative" && !url.StartsWith("/"))
                        {
                            int iMax = 10;
                            if (url.Length < 10)
                            {
                                iMax = url.Length;
                            }

                            if (!url.Substring(0, iMax).Contains("://"))
                            {
                                url = "unknown://" + url;
                                this.currentThreat.Site = WebAddress.Parse(url);
                            }
                        }
                    }

                    break;

                case "virus":
                    this.currentThreat.Virus = url;
                    break;

                case "vulnerability":
                    this.currentThreat.Vulnerability = url;
                    break;

                case "":
                    this.currentThreat.Site = WebAddress.Parse(url);
                    break;

                default:
                    // An unsupported type is reported with the line that first carried it and
                    // remembered, so it is reported only once until Close; its URL value is not
                    // stored anywhere.
                    if (!UnknownContentTypes.Contains(contentType))
                    {
                        Issues.AddInfo("Unsupported Content Type data : " + contentType, this.OriginalLogLine);
			UnknownContentTypes.Add(contentType);
                    }
                    break;
            }
        }
    }
}
