/*
 * Parses two firewall text log layouts, one line at a time, for the text-format pipeline. Each
 * format creates its schema object in Open, fills it in Parse from the line it is given, exposes
 * it through Current and drops it in Close. Parse returns false for a line it skips or cannot
 * read, and for bad values it returns what the Issues helpers give back. Detect peeks at the first
 * line of the stream to judge whether the layout matches. Values stay in the schema object between
 * lines, so a parse that stops early leaves earlier values in the fields it did not reach.
 */
using System;
using System.IO;
using System.Net;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// Has no members; the formats below are separate classes in the same namespace.
    /// </summary>
    class _01HowTo_Formats
    {
    }


    /// <summary>
    /// Reads 3Com firewall logs, which come in two layouts. Parse tells them apart by the result of
    /// splitting on " - \t": a single field goes to Populate1, six or more go to Populate2.
    /// </summary>
    [Serializable]
    [FormatInfo("3Com", "3Com Firewall", "-")]
    [FormatSchema(typeof (Schemas.ThreeComFirewallSchema))]
    public class ThreeComFirewall : TextFormat
    {
        /// <summary>
        /// The one record object shared by every parsed line; it is null before Open and after
        /// Close.
        /// </summary>
        private Schemas.ThreeComFirewallSchema current;

        #region IPluginFormat Members

        /// <summary>
        /// Returns the current item in the format.
        /// </summary>
        /// <value>
        /// The current item in the format.
        /// </value>        
        public override object Current
        {
            get
            {
                return current;
            }
        }

        /// <summary>
        /// Initializes the format reader.
        /// </summary>
        /// <returns>True if successful; False on failure.</returns>
        /// <remarks>
        /// Any initialization logic needed.
        /// (That is not done in the constructor).
        /// </remarks>
        public override bool Open()
        {
            // A new schema object is made on every Open, so a reopened format starts from empty
            // values.
            current = new Schemas.ThreeComFirewallSchema();
            return base.Open();
        }

        /// <summary>
        /// Closes the format reader.
        /// </summary>
        /// <remarks>
        /// Cleanup not done in the finish() method.
        /// </remarks>
        public override void Close()
        {
            base.Close();
            current = null;
        }

        /// <summary>
        /// Checks if the format can read this file based on the the file contents.
        /// Note: Some formats may not be able to do this due to the flat nature of some log files.
        /// </summary>
        /// <returns>True when format likely.</returns>
        public override bool Detect()
        {
            // On an empty stream ReadLine returns null and the StartsWith call throws; the catch
            // below records that as an issue and answers false.
            try
            {
                using (var sr = new StreamReader(GetStream()))
                {
                    string line = sr.ReadLine();
                    return line.StartsWith("Time Message Source Destination Notes Rule", StringComparison.Ordinal)
                           || line.StartsWith("Internet Firewall ", StringComparison.Ordinal)
                           || line.Contains(" - \t");
                }
            }
            catch (Exception exception)
            {
                Issues.Add(new Issue(exception));
                return false;
            }
        }

        protected override bool Parse(string line)
        {
            // Header lines, "Internet Firewall" banners, mail-failure notices, admin-login notices
            // and lines under 20 characters carry no traffic record, so they are skipped with
            // false.
            if (line.StartsWith("Time Message Source Destination Notes Rule", StringComparison.Ordinal))
            {
                return false;
            }
            if (line.StartsWith("Internet Firewall ", StringComparison.Ordinal))
            {
                return false;
            }
            if (line.Contains("Problem sending log email"))
            {
                return false;
            }
            if (line.Length < 20)
            {
                return false;
            }
            if (line.Contains("Successful administrator login"))
            {
                return false;
            }
            // One field means the separator never appeared, which is the comma-and-space layout.
            // Between two and five fields is recorded as a field-count issue, and six or more are
            // mapped by position.
            string[] fields = LoaderSupport.ExtractStrings(line, " - \t");
            if (fields.Length == 1)
            {
                return Populate1(line);
            }
            return fields.Length < 6 ? Issues.AddFieldCountIssue(6, fields.Length, line) : Populate2(fields, line);
        }

        protected bool Populate1(string line)
        {
            // The date and time are the first two space-separated tokens, so the text runs up to
            // the second space.
            string tempS = line.Substring(0, line.IndexOf(' ', line.IndexOf(' ') + 1));
            DateTime tempD;
            if (!TryDateTime(tempS, out tempD))
            {
                return Issues.AddIssue("DateTime", tempS, line);
            }
            current.DateTime = tempD;
            // The text from the second space to the first comma holds the action words followed by
            // the source address, and its last space separates the two.
            tempS = line.Substring(line.IndexOf(' ', line.IndexOf(' ') + 1),
                                   line.IndexOf(',') - line.IndexOf(' ', line.IndexOf(' ') + 1));
            current.Action = tempS.Substring(0, tempS.LastIndexOf(' '))
                .Trim();
            IPAddress srcIP;
            tempS = tempS.Substring(tempS.LastIndexOf(' '), tempS.Length - tempS.LastIndexOf(' '))
                .Trim();
            if (!IPAddress.TryParse(tempS,out srcIP))
            {
                return Issues.AddIssue("Source IP", tempS, line);
            }
            string value = line.Substring(line.IndexOf(','), line.IndexOf(',', line.IndexOf(',') + 1) - line.IndexOf(','))
                .Trim(new char[]{' ',','});
            int intValue;
            if(!int.TryParse(value,out intValue))
            {
                return Issues.AddIssue("Source Port", value, line);
            }
            current.SourceIPPort = new IPEndPoint(srcIP,intValue);
            // SourceNet begins two characters after the second comma, skipping ", ". Its length
            // runs to the next space plus one character, and the trailing space is trimmed off.
            current.SourceNet = line.Substring(line.IndexOf(',', line.IndexOf(',') + 1) + 2,
                                               line.IndexOf(' ',
                                                            line.IndexOf(',', line.IndexOf(',') + 1) + 2) -
                                               line.IndexOf(',', line.IndexOf(',') + 1) - 1)
                .Trim();
            // The rest of the line, from the space after SourceNet, has the destination address,
            // its port and the destination net in the same comma layout.
            tempS = line.Substring(line.IndexOf(' ', line.IndexOf(',', line.IndexOf(',') + 1) + 2))
                .Trim();
            string destIP = tempS.Substring(0, tempS.IndexOf(','))
                .Trim();
            
            if (!IPAddress.TryParse(destIP, out srcIP))
            {
                return Issues.AddIssue("Destination IP", destIP, line);
            }
            value = tempS.Substring(tempS.IndexOf(',') + 1, tempS.IndexOf(',', tempS.IndexOf(',') + 1) - (tempS.IndexOf(',') + 1)).
                Trim();

            if (!int.TryParse(value, out intValue))
            {
                return Issues.AddIssue("Destination Port", value, line);
            }
            current.DestinationIPPort = new IPEndPoint(srcIP, intValue);
            // When a quoted note follows, DestNet lies between the last comma before the first
            // quote and that quote. Otherwise it is everything after the last comma.
            if (tempS.LastIndexOf('\'') > 0)
            {
                current.DestNet = tempS.Substring(tempS.LastIndexOf(',', tempS.IndexOf('\'')),
                                                  tempS.IndexOf('\'') - tempS.LastIndexOf(',', tempS.IndexOf('\'')))
                    .Trim(new[] {',', ' '});
            }
            else
            {
                current.DestNet = tempS.Substring(tempS.LastIndexOf(','))
                    .Trim(new[] {',', ' '});
            }
            current.Note = "";
            current.Rule = "";
            // Note is the text between the first and last quote in the line, and Rule is whatever
            // follows the last quote. With no quote both stay empty.
            if(line.LastIndexOf('\'') > 0)
            {
                current.Note = line.Substring(line.IndexOf('\'') + 1,
                                              line.LastIndexOf('\'') - (line.IndexOf('\'') + 1));
                current.Rule = line.Substring(line.LastIndexOf('\'') + 1)
                    .Trim();
            }
            
            return true;
        }

        /// <summary>
        /// Maps the split fields by position: date, action, source part, destination part, note and
        /// rule. The source and destination parts are each "address, port, net" with a "Source:" or
        /// "Destination:" label.
        /// </summary>
        protected bool Populate2(string[] fields, string line)
        {
            string temp = fields[0].Trim();
            DateTime tempDateTime;
            if (!TryDateTime(temp, out tempDateTime))
            {
               return Issues.AddIssue("DateTime", temp, line);
            }

            current.DateTime = tempDateTime;
            current.Action = fields[1];
            var sourceFields = fields[2].Split(',');
           
            var sourceIP = sourceFields[0]
                .Replace("Source:", "")
                .Trim();
            int intValue;
            // The result of parsing the port is not checked, so a port that does not parse becomes
            // 0. Only the IP addresses raise issues.
            int.TryParse(sourceFields[1], out intValue);
            IPAddress tempAddress;
            if(!IPAddress.TryParse(sourceIP,out tempAddress))
            {
                return Issues.AddIssue("Source IP", sourceIP, line);
            }
            current.SourceIPPort = new IPEndPoint(tempAddress, intValue);
            current.SourceNet = sourceFields[2].Trim();
            var destinationFields = fields[3].Split(',');
            string destIP = destinationFields[0].Replace("Destination:", "").Trim();
            int.TryParse(destinationFields[1], out intValue);
            if (!IPAddress.TryParse(destIP, out tempAddress))
            {
                return Issues.AddIssue("Destination IP", destIP, line);
            }
            current.DestinationIPPort = new IPEndPoint(tempAddress, intValue);
            current.DestNet = destinationFields[2].Trim();
            current.Note = fields[4].Trim();
            current.Rule = fields[5].Trim();
            return true;
        }

        #endregion
    }

    /// <summary>
    /// Reads TrusGuard UTM logs, which are slash-separated lines mapped into one shared schema
    /// object in the same Open, Current and Close cycle as above.
    /// </summary>
    [Serializable]
    [FormatInfo("AhnLab", "TrusGuard UTM", "")]
    [FormatSchema(typeof (Schemas.AhnLabTrusGuardUTMSchema))]
    public class AhnLabTrusGuardUTM : TextFormat
    {
        protected Schemas.AhnLabTrusGuardUTMSchema current;

        /// <summary>
        /// Returns the current item in the format.
        /// </summary>
        /// <value>
        /// The current item in the format.
        /// </value>
        public override object Current
        {
            get
            {
                return current;
            }
        }

        /// <summary>
        /// Initializes the format reader.
        /// </summary>
        /// <returns>True if successful; False on failure.</returns>
        /// <remarks>
        /// Any initialization logic needed.
        /// (That is not done in the constructor).
        /// </remarks>
        public override bool Open()
        {
            current = new Schemas.AhnLabTrusGuardUTMSchema();
            return base.Open();
        }

        /// <summary>
        /// Closes the format reader.
        /// </summary>
        /// <remarks>
        /// Cleanup not done in the finish() method.
        /// </remarks>
        public override void Close()
        {
            base.Close();
            current = null;
        }

        /// <summary>
        /// Checks if the format can read this file based on the file contents.
        /// Note: Some formats may not be able to do this due to the flat nature of some log files.
        /// </summary>
        /// <returns>True when format likely.</returns>
        public override bool Detect()
        {
            try
            {
                using (var sr = new StreamReader(GetStream()))
                {
                    // Only the first line is tested for a leading "9/".
                    return sr.ReadLine().StartsWith("9/", StringComparison.Ordinal);
                }
            }
            catch (Exception exception)
            {
                Issues.Add(new Issue(exception));
                return false;
            }
        }

        protected override bool Parse(string line)
        {
            //39/20130521 00:05:51/X/interface/2/10.2.2.1:123/10.2.2.1:123/1/0//-1 interface#0;TrusGuard_81;1;1;0;0;;0 
            string[] fields = LoaderSupport.ExtractStrings(line, "/");
            // The second field starts with an eight-digit yyyyMMdd date, a space and a time. The
            // digits are reordered into dd/MM/yyyy and the time is appended, to match the exact
            // pattern below.
            string tempDate = fields[1].Substring(6, 2) + "/" + fields[1].Substring(4, 2) + "/" + fields[1].Substring(0, 4) + " " +
                              fields[1].Substring(fields[1].IndexOf(' ') + 1);
            DateTime tempD;
            if (!LoaderSupport.TryDateTime(tempDate, "dd/MM/yyyy HH:mm:ss", out tempD))
            {
                return Issues.AddIssue("DateTime", tempDate, line);
            }
            current.DateTime = tempD;
            current.Severity = GetDescription.GetSeverity(fields[2]);
            current.Protocol = GetDescription.GetProtocol(fields[3]);
            IPEndPoint tempIP;
            // The success result of TryParseIPEndPoint is not checked, so whatever it outputs is
            // stored as the endpoint.
            LoaderSupport.TryParseIPEndPoint(fields[4],out tempIP);
            current.SourceIPPort = tempIP;
            LoaderSupport.TryParseIPEndPoint(fields[5], out tempIP);
            current.DestinationIPPort = tempIP;
            current.Action = GetDescription.GetAction(fields[6]);
            current.User = fields[7];
            current.Policy = fields[8];
            // The tenth field is split on spaces. By position its parts are type, interface
            // number, Ethernet protocol, MAC, rule ID and VLAN ID, and the three numeric parts
            // each raise an issue if they do not parse.
            string[] message = LoaderSupport.ExtractStrings(fields[9], " ");
            current.MAC = message[3];
            int tempInt = 0;

            if(!int.TryParse(message[1],out tempInt))
            {
                return Issues.AddIssue("NetworkInterfaces", message[1], line);
            }

            current.NetworkInterface = tempInt;
            if (!int.TryParse(message[4], out tempInt))
            {
                return Issues.AddIssue("RuleID", message[4], line);
            }
            current.RuleID = tempInt;
            if (!int.TryParse(message[5], out tempInt))
            {
                return Issues.AddIssue("VLanID", message[5], line);
            }
            current.VLanID = tempInt;
            current.EthernetProtocol = message[2];
            current.TypeDescription = GetDescription.GetType(message[0]);
            // The description is the text after the first "-1 ". If that marker is absent, IndexOf
            // gives -1, so the text from index 2 is used.
            current.Description = fields[9].Substring(fields[9].IndexOf("-1 ", StringComparison.Ordinal) + 3);
            if (fields.Length > 10)
            {
                // A slash inside the description splits it further, so the eleventh field is
                // joined back with "/". Any fields after it are not included.
                current.Description += "/" + fields[10];
            }
            // This layout carries no size or time offset, so both get fixed zero values.
            current.Size = 0;
            current.TimeOffset=TimeSpan.Zero;
            return true;
        }
    }
}
