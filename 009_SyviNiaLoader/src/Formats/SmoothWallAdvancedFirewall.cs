/*
 * Turns kernel firewall log lines into one reusable schema record exposed through Current. Detect
 * only checks whether the first line contains "kernel: ". Parse splits each line at ": [" into a
 * header and a body, and takes month, day and time from the header. It then takes the bracketed
 * entry type and loads the remaining space-separated key=value tokens into the inherited
 * fieldIndexes table through OwnExtract, reading them back with Field and Contains. The date,
 * time, SRC, DST and LEN reject the line when they don't parse, and the hex keys reject only when
 * present and malformed. The remaining numeric keys fall back to zero.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats {
    [Serializable]
    [FormatInfo("SmoothWall", "Advanced Firewall", "2.0")]
    [FormatSchema(typeof(SmoothWallAdvancedFirewallSchema))]
    public class SmoothWallAdvancedFirewall : KeyValueFormat {
        private SmoothWallAdvancedFirewallSchema current;
        public SmoothWallAdvancedFirewall() { }

        public override object Current {
            get {
                return current;
            }
        }

        public override bool Open() {
            current = new SmoothWallAdvancedFirewallSchema();
            return base.Open();
        }

        public override void Close() {
            base.Close();
            current = null;
        }

        public override bool Detect()
        {
            try {
                using (StreamReader sr = new StreamReader(GetStream())) {
                    string line = sr.ReadLine();
                    return (line.Contains("kernel: "));
                }
            } catch (Exception ex) {
                Issues.Add(new Issue(ex));
                return false;
            }
        }

        /// <summary>
        /// Replaces the key table with this line's tokens, so a key from an earlier line never
        /// reaches Field or Contains. Each token is split at its first '=' only, so "A=b=c" stores
        /// key A with value "b=c". Tokens without '=' are skipped, and a repeated key keeps its
        /// last value.
        /// </summary>
        protected void OwnExtract(string[] fieldParts) {
            //clear out the fields, and extract each key=value part, split 2
            fieldIndexes.Clear();
            foreach (string s in fieldParts) {
                string[] f = s.Split(new char[] { '=' }, 2);
                if (f.Length == 2) fieldIndexes[f[0]] = f[1];
            }
        }

        protected override bool Parse(string line) {
            if (!line.Contains(": [")) return false;
            // Without this rewrite, splitting the body on spaces would yield the token
            // "[main]IN=..." whose key is "[main]IN", and Field("IN") would not find it.
            if (line.Contains(" [main]IN=")) line = line.Replace(" [main]IN=", " IN=");
            // Example: "Jan 5 10:11:12 host kernel: [DROP] IN=eth0 ..." splits into the header
            // "Jan 5 10:11:12 host kernel" and the rest "DROP] IN=eth0 ...". The next split at the
            // first ']' then gives entry type "DROP" and the key=value body.
            string[] header_body = line.Split(new string[] { ": [" }, 2, StringSplitOptions.None);
            if (header_body.Length != 2) return false;
            string[] entrytype_body = header_body[1].Split(new char[] { ']' }, 2);
            if (entrytype_body.Length != 2) return false;
            string[] parts;
            // When the header contains tabs, only the text after the last tab is split into parts.
            // Either way, parts[0], parts[1] and parts[2] must be month, day and time.
            if (header_body[0].Contains("\t")) {
                string[] header = header_body[0].Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
                parts = header[header.Length - 1].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            } else {
                parts = header_body[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            }

            // The log carries no year, so the current year is prepended: month "Jan" and day "5"
            // become "<year>-Jan-5" for the "yyyy-MMM-d" pattern. The time is parsed separately as
            // a TimeSpan and added to that date.
            string logDate = String.Format( "{0}-{1}-{2}", DateTime.Now.Year.ToString(), parts[0], parts[1] );
            DateTime dt;
            if( !LoaderSupport.TryDateTime( logDate, "yyyy-MMM-d", out dt ) )
                return Issues.AddIssue( "Date", logDate, line );
            TimeSpan ts;
            if( !TimeSpan.TryParse( parts[2], out ts ) )
                return Issues.AddIssue( "Time", parts[2], line );
            current.DateTime = dt + ts;
            current.EntryType = entrytype_body[0].Trim();
            // Splitting the body on single spaces can yield empty tokens. They contain no '=', so
            // OwnExtract skips them.
            OwnExtract( entrytype_body[1].Split( new char[] { ' ' } ) );
            
            current.InterfaceIn = Field( "IN" );
            current.InterfaceOut = Field("OUT");
            current.Mac = Field("MAC");
            current.Protocol = Field("PROTO");

            // A SRC or DST value that does not parse as an address rejects the line. A port is
            // parsed only when Contains finds its key, so a missing SPT or DPT leaves the port at
            // zero.
            IPAddress tempIP = IPAddress.Any;
            int tempInt = 0;
            string tempString = Field( "SRC" );
            if( !IPAddress.TryParse( tempString, out tempIP ) )
                return Issues.AddIssue( "SRC", tempString, line );
            tempString = Field( "SPT" );
            if( Contains( "SPT" ) && !int.TryParse( tempString, out tempInt ) )
                return Issues.AddIssue( "SPT", tempString, line );
            current.SourceIPPort = new IPEndPoint( tempIP, tempInt );
            
            tempIP = IPHelper.Blank; 
            tempInt = 0;
            if( !IPAddress.TryParse( Field( "DST" ), out tempIP ) ) 
                return Issues.AddIssue( "DST", Field( "DST" ), line );
            if( Contains( "DPT" ) && !int.TryParse( Field( "DPT" ), out tempInt ) )
                return Issues.AddIssue( "DPT", Field( "DPT" ), line );
            current.DestinationIPPort = new IPEndPoint( tempIP, tempInt );

            long tempSize = 0;
            if( !long.TryParse( Field( "LEN" ), out tempSize ) )
                return Issues.AddIssue( "LEN", Field( "LEN" ), line );
            current.Size = tempSize;

            tempInt = 0;
            // Hex values are read from after the first 'x', e.g. "0x10" gives "10", which parses
            // as hex 16. With no 'x', IndexOf returns -1 and the whole value is parsed as hex.
            if( Contains( "TOS" ) ) {
                tempString = Field( "TOS" ).Substring( Field( "TOS" ).IndexOf( 'x' ) + 1 );
                if( !int.TryParse( tempString, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out tempInt ) )
                    return Issues.AddIssue( "TOS", tempString, line );
            }
            current.Tos = tempInt;
            
            tempInt = 0;
            if( Contains( "PREC" ) ) {
                tempString = Field( "PREC" ).Substring( Field( "PREC" ).IndexOf( 'x' ) + 1 );
                if( !int.TryParse( tempString, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out tempInt ) )
                    return Issues.AddIssue( "PREC", tempString, line );
            }
            current.Prec = tempInt;

            tempInt = 0;
            if ( Contains("RES") ) {
                tempString = Field("RES").Substring(Field("RES").IndexOf('x') + 1);
                if ( !int.TryParse(tempString, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out tempInt ) )
                    return Issues.AddIssue( "RES", tempString, line );
            }
            current.Res = tempInt;

            tempInt = 0;
            // These keys are optional and depend on the protocol. A missing or unparseable value
            // becomes zero instead of rejecting the line.
            if( !int.TryParse( Field( "TYPE" ), out tempInt ) ) 
                tempInt = 0;
            current.IcmpType = tempInt;

            tempInt = 0;
            if ( !int.TryParse(Field("ID"), out tempInt ) ) 
                tempInt = 0;
            current.ID = tempInt;

            tempInt = 0;
            if ( !int.TryParse(Field("TTL"), out tempInt ) ) 
                tempInt = 0;
            current.Ttl = tempInt;


            tempInt = 0;
            if( !int.TryParse( Field( "CODE" ), out tempInt ) ) 
                tempInt = 0;
            current.IcmpCode = tempInt;

            tempInt = 0;
            if( !int.TryParse( Field( "SEQ" ), out tempInt ) ) 
                tempInt = 0;
            current.IcmpSeq = tempInt;

            tempInt = 0;
            if ( !int.TryParse(Field("WINDOW"), out tempInt ) ) 
                tempInt = 0;
            current.Window = tempInt;
            return true;
        }
    }
}
