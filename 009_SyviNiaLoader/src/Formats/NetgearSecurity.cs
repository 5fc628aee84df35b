/*
 * Reads Netgear security log lines, split on " - ", into one reused NetgearSecuritySchema record.
 * A two-segment line holds only a timestamp and an action. Four- or five-segment lines add source
 * and destination segments, and a fifth segment holds a message. GetDateTimeFromList keeps the
 * last of two formats that matched in a static field and tries the other only on a miss; Open
 * resets it to the first. Detect parses the first line into its own record, and Parse turns any
 * exception, including a date that matches neither format, into an issue.
 */
using System;
using System.Net;
using System.IO;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
    [Serializable, FormatInfo("Netgear", "Netgear Security Log", "-"), FormatSchema(typeof(Schemas.NetgearSecuritySchema))]
    public class NetgearSecurity : TextFormat
    {
        private Schemas.NetgearSecuritySchema current;
        /// <summary>
        /// The two accepted timestamp forms. dtFormat holds whichever one matched last, and because
        /// it is static it is shared by all instances of this class.
        /// </summary>
        private static string[] dtFormats = new string[] { "yyyy-MM-dd HH:mm:ss", "MM/dd/yyyy HH:mm:ss" };
        private static string dtFormat;

        public NetgearSecurity() { }

        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            current = new Schemas.NetgearSecuritySchema();
            dtFormat = dtFormats[0];
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            current = null;
        }

        public override bool Detect()
        {
            try
            {
                using (var reader = new StreamReader(GetStream()))
                {
                    // Detect may run before Open, so it needs its own record for Parse to write
                    // into.
                    current = new Schemas.NetgearSecuritySchema();
                    return Parse(reader.ReadLine());
                }
            }
            catch (Exception ex)
            {
                Issues.Add(new Issue(ex));
                return false;
            }
        }

        private DateTime GetDateTimeFromList(string dt)
        {
            // Covers calls made before Open has set a format, as happens from Detect.
            if ((dtFormat == null) || (dtFormat == ""))
                dtFormat = dtFormats[0];

            DateTime date;
            if (!TryDateTime(dt, dtFormat, out date))
            {
                // On a miss the other format becomes the remembered one, so the following lines in
                // that form match on the first try.
                if (dtFormat == dtFormats[0])
                    dtFormat = dtFormats[1];
                else
                    dtFormat = dtFormats[0];

                if (!TryDateTime(dt,dtFormat,out date))
                    throw new FormatException("The DateTime did not match any of the set patterns");
            }
            return date;
        }

        protected override bool Parse(string line)
        {
            string first;
            string[] fields;
            string[] ipfields;
            int port = 0;
            IPAddress ip = IPAddress.Any;

            try
            {

                //Jan 08 11:29:24 2010 Firewall is ready for web and email access. 
                //Jan 08 10:41:13 2010 Administrator is logged out from 192.168.1.64 via HTTP.
                //Jan 08 11:14:57 2010 192.168.1.64 ssh : login root from 10.0.0.2
                //Jan 08 10:41:14 2010 192.168.1.64 : Error opening configuration file of 11, Session DB inaccessible 

                if (line == "")
                    return false;

                // Lines starting with From, Sent, To or Subject are skipped without an issue.
                if (line.StartsWith("From", StringComparison.Ordinal) || line.StartsWith("Sent", StringComparison.Ordinal) || line.StartsWith("To", StringComparison.Ordinal) || line.StartsWith("Subject", StringComparison.Ordinal))
                    return false;

                fields = line.Split(new string[] { " - " }, StringSplitOptions.RemoveEmptyEntries);
                // Only 2, 4 or 5 segments are valid, and any other count is reported against the
                // full count of five.
                if (fields.Length != 2 && fields.Length != 4 && fields.Length != 5)
                    return Issues.AddFieldCountIssue(5, fields.Length, line);

                //DateTime
                if (fields.Length == 2)
                {
                    first = fields[0];
                    int comma = first.IndexOf(',');
                    // A comma marks a leading day name, and the date starts two characters after
                    // it to skip ", ". For example, "Fri, 2010-01-08 11:29:24" gives "2010-01-08
                    // 11:29:24".
                    if (comma != -1)
                        first = first.Substring(comma+2);

                    current.DateTime = GetDateTimeFromList(first); 
                    current.Action = fields[1];

                    // The record is reused across lines, so the address and text fields are reset
                    // to empty values.
                    current.DestinationIPPort = new IPEndPoint(IPAddress.Any, 0);
                    current.DestinationLocation = "";
                    current.Message = "";
                    current.Size = 0;
                    current.SourceIPPort = new IPEndPoint(IPAddress.Any, 0);
                    current.SourceLocation = "";
                    return true;
                }

                int port2 = 0;
                IPAddress ip2 = IPAddress.Any;

                current.Size = 0;

                first = fields[0].Trim(' ', '[', ']');
                int closeDate = first.IndexOf(',');
                if (closeDate != -1)
                    first = first.Substring(closeDate+2);
                current.DateTime = GetDateTimeFromList(first);
                current.Action = fields[1];
                // The source value is the text after the first colon, or the whole segment if
                // there is no colon. It is split on commas into at most three parts: address, port
                // and location, and any further commas stay in the location.
                ipfields = fields[2].Substring(fields[2].IndexOf(':') + 1).Split(new Char[] { ',' }, 3);
                if (ipfields.Length == 3) // IP,port
                {
                    if (!IPAddress.TryParse(ipfields[0], out ip))
                        return Issues.AddIssue("Source IP", ipfields[0], line);
                    string ipport = ipfields[1];
                    // Port text is cut at '[', so "80 [http]" becomes "80".
                    int trunc = ipfields[1].IndexOf('[');
                    if (trunc != -1)
                        ipport = ipport.Substring(0, trunc).Trim();
                    if (!Int32.TryParse(ipport, out port))
                        return Issues.AddIssue("Source Port", ipport, line);
                    current.SourceIPPort = new IPEndPoint(ip, port);
                    current.SourceLocation = ipfields[2];
                }
                else if (ipfields.Length == 2)
                {
                    string ipport = ipfields[1];
                    int trunc = ipfields[1].IndexOf('[');
                    if (trunc != -1)
                        ipport = ipport.Substring(0, trunc).Trim();
                    if (!IPAddress.TryParse(ipfields[0], out ip))
                        return Issues.AddIssue("Source IP", ipfields[0], line);
                    // With two parts, a second part that isn't a number is kept as the location
                    // and the port is 0.
                    if (!Int32.TryParse(ipport, out port))
                    {
                        current.SourceLocation = ipport;
                        port = 0;
                    }
                    else
                        current.SourceLocation = "";
                    current.SourceIPPort = new IPEndPoint(ip, port);
                }
                else
                {
                    //shouldn't happen
                    if (!IPAddress.TryParse(ipfields[0], out ip))
                        return Issues.AddIssue("Source IP", ipfields[0], line);
                    current.SourceIPPort = new IPEndPoint(ip, 0);
                }
                // The destination segment is read by the same rules as the source.
                ipfields = fields[3].Substring(fields[3].IndexOf(':') + 1).Split(new Char[] { ',' }, 3);
                if (ipfields.Length == 3) // IP,port
                {
                    if (!IPAddress.TryParse(ipfields[0], out ip2))
                        return Issues.AddIssue("Destination IP", ipfields[0], line);
                    string ipport = ipfields[1];
                    int trunc = ipfields[1].IndexOf('[');
                    if (trunc != -1)
                        ipport = ipport.Substring(0, trunc).Trim();
                    if (!Int32.TryParse(ipport, out port2))
                        return Issues.AddIssue("Destination Port", ipport, line);
                    current.DestinationIPPort = new IPEndPoint(ip2, port2);
                    current.DestinationLocation = ipfields[2];
                }
                else if (ipfields.Length == 2)
                {
                    string ipport = ipfields[1];
                    int trunc = ipfields[1].IndexOf('[');
                    if (trunc != -1)
                        ipport = ipport.Substring(0, trunc).Trim();
                    if (!IPAddress.TryParse(ipfields[0], out ip2))
                        return Issues.AddIssue("Destination IP", ipfields[0], line);
                    if (!Int32.TryParse(ipport, out port2))
                    {
                        current.DestinationLocation = ipport;
                        port2 = 0;
                    }
                    else
                        current.DestinationLocation = "";
                    current.DestinationIPPort = new IPEndPoint(ip2, port2);
                }
                else
                {
                    //shouldn't happen
                    if (!IPAddress.TryParse(ipfields[0], out ip2))
                        return Issues.AddIssue("Destination IP", ipfields[0], line);
                    current.DestinationIPPort = new IPEndPoint(ip2, 0);
                }
                // Only five-segment lines carry a message.
                if (fields.Length == 5)
                    current.Message = fields[4];
                else
                    current.Message = "";
                return true;
            }
            catch (Exception ex)
            {
                Issues.Add(new Issue(ex));
                return false;
            }
        }
    }
}
