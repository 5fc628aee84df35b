/*
 * Parses a firewall log export, made of a title line, header lines and one packet record per line,
 * into a reusable schema exposed through Current. Detect accepts the stream only when its first
 * line equals the fixed title. Parse drops the title, blank, "Date:" and "Source:" lines and
 * splits each record into a header and a body at the first ']' after ": [". The header holds a
 * yearless timestamp and the device name. Every optional field is reset, then the body tokens are
 * walked: bare words set flags, key=value tokens fill fields, and unknown ones are logged as info.
 * Addresses and ports are gathered in locals and joined into endpoints only after the whole body
 * is read.
 */
using System;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats {
    [Serializable]
    [FormatInfo("SmoothWall", "Firewall", "-")]
    [FormatSchema(typeof(SmoothWallFirewallSchema))]
    public class SmoothWallFirewall : TextFormat {
        private SmoothWallFirewallSchema current;
        public SmoothWallFirewall() { }

        public override object Current {
            get {
                return current;
            }
        }

        public override bool Open() {
            current = new SmoothWallFirewallSchema();

            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            current = null;
        }

        public override bool Detect() {
            try {
                using (StreamReader sr = new StreamReader(GetStream())) {
                    current = new SmoothWallFirewallSchema();
                    return (sr.ReadLine() == "SmoothWall firewall log");
                }
            } catch (Exception ex) {
                Issues.Add(new Issue(ex));
                return false;
            }
        }

        /// <summary>
        /// Cuts out the span from the first '[' to the last ']', together with the character just
        /// before the '[', then splits the rest on single spaces. Trace: in "IN=eth0 [x y] OUT=",
        /// start is 8 and end is 12, so Substring(0, 7) + Substring(13) gives "IN=eth0 OUT=".
        /// Without a bracket pair the whole text is split.
        /// </summary>
        private string[] SpecialSpit(string line) {
            int start = line.IndexOf('[');
            int end = line.LastIndexOf(']');
            string temp = line;
            if (start != -1 && end != -2 && start < end) temp = line.Substring(0, start - 1) + line.Substring(end + 1);
            return temp.Split(' ');
        }
        
        protected override bool Parse(string line) {
            // These non-record lines return false without recording an issue.
            if (line == "") return false;
            if (line == "SmoothWall firewall log") return false;
            if (line.StartsWith("Date:", StringComparison.Ordinal)) return false;
            if (line.StartsWith("Source:", StringComparison.Ordinal)) return false;

            int i, j;

            i = line.IndexOf(": [", StringComparison.Ordinal);
            if (i == -1) return Issues.AddUnsupportedLogLineIssue(line);

            // j is the ']' that closes the entry type, so the header ends with "[TYPE]" and the
            // body starts right after it.
            j = line.IndexOf(']', i);
            if (j == -1) return Issues.AddUnsupportedLogLineIssue(line);

            string header = line.Substring(0, j + 1);
            string body = line.Substring(j + 1);

            // i is the third space in the header, which ends the "MMM dd HH:mm:ss" timestamp. In
            // "Jan 05 10:11:12 fw kernel: [X]" it is the space before "fw", and DeviceName gets
            // "fw kernel: [X]".
            i = header.IndexOf(' ', header.IndexOf(' ', header.IndexOf(' ') + 1) + 1);

            DateTime tempdate;
            if (!TryDateTime(header.Substring(0, i), "MMM dd HH:mm:ss", out tempdate)) return Issues.AddIssue("DateTime", header.Substring(0, i), line);
            
            current.DateTime = tempdate;
            current.DeviceName = header.Substring(i + 1);
            // Size stays zero when the body has no LEN token.
            current.Size = 0; // Needs setting for session log.
            current.CongestionExperiencedFlag = false; current.DontFragmentFlag = false; current.MoreFragmentsFollowingFlag = false;
            current.UrgentFlag = false; current.AckFlag = false; current.PushFlag = false; current.ResetFlag = false;
            current.SynFlag = false; current.FinFlag = false; current.EceFlag = false; current.CwrFlag = false;
            // Keys a line may lack (TCP, ICMP, fragment and MAC ones) are cleared too.
            current.ReceivingInterface = ""; current.SendingInterface = ""; current.MAC = ""; current.ToSType = ""; current.ToSPrecedence = "";
            current.TimeToLive = 0; current.UniqueID = 0; current.FragmentOffset = 0; current.Protocol = ""; current.SequenceNumber = 0;
            current.SequenceACK = 0; current.RecieveWindow = 0; current.ReservedBits = ""; current.UrgentPointer = 0; current.Type = 0; current.Code = 0;

            int tempInt; long tempSize;
            // Addresses start as IPHelper.Blank and ports as zero, so a line lacking SRC, DST, SPT
            // or DPT still produces both endpoints.
            IPAddress srcIP = IPHelper.Blank, dstIP = IPHelper.Blank;
            int srcPort = 0, dstPort = 0;
            // foundLen lets only the first LEN token in a line set Size; the code ignores every
            // later LEN.
            bool foundLen = false;

            foreach (string s in LoaderSupport.RemoveBlanks(SpecialSpit(body))) {
                int ie = s.IndexOf('=');
                // A token without '=' is a flag. Flags are cleared before the scan, so each line
                // only reports the flags it carries.
                if (ie == -1) { //boolean properties
                    switch (s) {
                        case "CE": current.CongestionExperiencedFlag = true; break;
                        case "DF": current.DontFragmentFlag = true; break;
                        case "MF": current.MoreFragmentsFollowingFlag = true; break;

                        case "URG": current.UrgentFlag = true; break;
                        case "ACK": current.AckFlag = true; break;
                        case "PSH": current.PushFlag = true; break;
                        case "RST": current.ResetFlag = true; break;
                        case "SYN": current.SynFlag = true; break;
                        case "FIN": current.FinFlag = true; break;
                        case "ECE": current.EceFlag = true; break;
                        case "CWR": current.CwrFlag = true; break;
                        default: Issues.AddInfo("Unknown field: " + s, line); break;
                    }
                    continue;
                }
                // The token is split at its first '=', so "MAC=aa:bb" yields key MAC. A token such
                // as "OUT=" stores an empty string.
                string fieldName = s.Substring(0, ie);
                string fieldValue = s.Substring(ie + 1);
                switch (fieldName) {
                    //Layer 2
                    case "IN": current.ReceivingInterface = fieldValue; break;
                    case "OUT": current.SendingInterface = fieldValue; break;
                    case "MAC": current.MAC = fieldValue; break;

                    //Layer 3 ip
                    case "SRC": if (!IPAddress.TryParse(fieldValue, out srcIP)) return Issues.AddIssue("Source IP", fieldValue, line); break;
                    case "DST": if (!IPAddress.TryParse(fieldValue, out dstIP)) return Issues.AddIssue("Destination IP", fieldValue, line); break;
                    case "LEN": if (foundLen) break; // Session logs have LEN before PROTO, the second LEN is the important one
                        if (!long.TryParse(fieldValue, out tempSize)) return Issues.AddIssue("Length", fieldValue, line);
                        current.Size = tempSize;
                        foundLen = true;
                        break;
                    case "TOS": current.ToSType = fieldValue; break;
                    case "PREC": current.ToSPrecedence = fieldValue; break;
                    case "TTL": if (!long.TryParse(fieldValue, out tempSize)) return Issues.AddIssue("TTL", fieldValue, line);
                        current.TimeToLive = tempSize;
                        break;
                    case "ID": if (!long.TryParse(fieldValue, out tempSize)) return Issues.AddIssue("ID", fieldValue, line);
                        current.UniqueID = tempSize;
                        break;
                    case "FRAG": if (!long.TryParse(fieldValue, out tempSize)) return Issues.AddIssue("FRAG", fieldValue, line);
                        current.FragmentOffset = tempSize;
                        break;

                    //Layer 4 tcp
                    case "PROTO": current.Protocol = fieldValue; break;
                    // Ports go to locals and are combined with the addresses after the loop, so
                    // the order of tokens in the body does not matter.
                    case "SPT": if (!int.TryParse(fieldValue, out srcPort)) return Issues.AddIssue("Source Port", fieldValue, line);  break;
                    case "DPT": if (!int.TryParse(fieldValue, out dstPort)) return Issues.AddIssue("Destination port", fieldValue, line);  break;
                    case "SEQ": if (!long.TryParse(fieldValue, out tempSize)) return Issues.AddIssue("Sequence Number", fieldValue, line);  
                        current.SequenceNumber = tempSize;
                        break;
                    // "ACK" is both a bare flag and the key ACK=n. Bare words never reach this
                    // switch, so the two do not collide.
                    case "ACK": if (!long.TryParse(fieldValue, out tempSize)) return Issues.AddIssue("Sequence Number ACK", fieldValue, line);
                        current.SequenceACK = tempSize;
                        break;
                    case "WINDOW": if (!long.TryParse(fieldValue, out tempSize)) return Issues.AddIssue("ReceiveWindow", fieldValue, line);
                        current.RecieveWindow = tempSize;
                        break;
                    case "RES": current.ReservedBits = fieldValue; break;
                    case "URGP": if (!long.TryParse(fieldValue, out tempSize)) return Issues.AddIssue("Urgent Pointer", fieldValue, line); 
                        current.UrgentPointer = tempSize;        
                        break;

                    //Layer 4 icmp
                    case "TYPE": if (!int.TryParse(fieldValue, out tempInt)) return Issues.AddIssue("Type", fieldValue, line);
                        current.Type = tempInt;
                        break;
                    case "CODE": if (!int.TryParse(fieldValue, out tempInt)) return Issues.AddIssue("Code", fieldValue, line); 
                        current.Code = tempInt;
                        break;
                    // An unknown key is recorded as info, and parsing continues with the next
                    // token.
                    default: Issues.AddInfo("Unknown key: " + fieldName, line); break;
                }
            }
            // IPEndPoint throws for a port outside 0 to 65535, and nothing in this method catches
            // that exception.
            current.SourceIPPort = new IPEndPoint(srcIP, srcPort);
            current.DestinationIPPort = new IPEndPoint(dstIP, dstPort);
            
            return true;
        }
    }
}
