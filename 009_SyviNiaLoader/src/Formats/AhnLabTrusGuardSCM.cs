/*
 * Reads slash-separated firewall log lines into a single schema object that Open creates and every
 * Parse call overwrites. Detect accepts a file when the fifth character of its first line is '-',
 * as in a date that starts with a four-digit year and a dash. Parse rebuilds address and port
 * pairs as endpoints. It maps the numeric action and protocol codes to names through the
 * GetDescription lookups.
 */
using System;
using System.Linq;
using System.IO;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("AhnLab", "TrusGuard SCM", "")]
    [FormatSchema(typeof(AhnLabTrusGuardSCMSchema))]
    public class AhnLabTrusGuardSCM : TextFormat
    {
        protected AhnLabTrusGuardSCMSchema current;

        public AhnLabTrusGuardSCM()
        { }

        public override object Current
        {
            get 
            {
                return current;
            }
        }

        public override bool Open()
        {
            current = new AhnLabTrusGuardSCMSchema();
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
                using (StreamReader sr = new StreamReader(GetStream()))
                {
                    string line = sr.ReadLine();
                    // A null line from an empty file, or a line shorter than five characters,
                    // throws here; the catch below records the issue and returns false.
                    return (line[4] == '-');
                }
            }
            catch (Exception e)
            {
                Issues.Add(new Issue(e));
                return false;
            }
        }

        protected override bool Parse(string line)
        {
            // Reading f[10] needs at least 11 pieces. f[8] is not read.
            string[] f = LoaderSupport.ExtractStrings(line, "/");           //f[] means fields. Note: starts from 0
            DateTime dt;
            LoaderSupport.TryDateTime(f[0]/*Datetime*/, out dt);
            current.DateTime = dt;
            int i;
            // Type is the only field whose failure rejects the line. Unparseable endpoints and
            // unknown codes still yield a record.
            if (!Int32.TryParse(f[1]/*Type*/, out i)) return Issues.AddIssue("Type", f[1], line);
            current.Type = i;
            current.Action = GetDescription.GetAction(f[2]);
            current.MAC = f[3];
            System.Net.IPEndPoint ip;
            LoaderSupport.TryParseIPEndPoint(f[4] + ":" + f[5], out ip);
            current.SourceIPPort = ip;
            LoaderSupport.TryParseIPEndPoint(f[6] + ":" + f[7], out ip);
            current.DestinationIPPort = ip;
            current.Protocol = GetDescription.GetProtocol(f[9]);
            current.Threat = f[10];
            // A threat name containing '/' is cut by the split. Only the twelfth piece is joined
            // back with '/', and later pieces are not.
            if (f.Length > 11) current.Threat += "/" + f[11];
            current.Size = 0;
            return true;
        }
    }

    /// <summary>
    /// Maps numeric code strings to display names; any code not listed gives an empty string.
    /// </summary>
    public static class GetDescription
    {
        public static string GetAction(string action)       
        {
            // The position of the default label has no effect, and only an exact, case-sensitive
            // string match selects a named case.
            switch (action)
            {
                case "3003":
                    return "Allow";
                default:
                    return "";
                case "3001":
                    return "Block";
            }
        }

        public static string GetProtocol(string protocol)
        {
            // The codes are IP protocol numbers: 1, 6 and 17 stand for ICMP, TCP and UDP.
            switch (protocol)
            {
                default:
                    return "";
                case "1":
                    return "ICMP";
                case "6":
                    return "TCP";
                case "17":
                    return "UDP";
            }
        }

        public static string GetSeverity(string severity)
        {
            switch (severity)
            {
                default:
                    return "";
                case "1":
                    return "Critical";
                case "2":
                    return "High";
                case "3":
                    return "Medium";
                case "4":
                    return "Low";
                case "5":
                    return "Reference";
                case "6":
                    return "Undeclared";
            }
        }

        public static string GetType(string type)
        {
            switch (type)
            {
                default:
                    return "";
                case "2001":
                    return "Outbreak - Email Filter";
                case "2002":
                    return "Outbreak - IP/Port/Protocol Filter";
                case "2003":
                    return "Outbreak - Packet Signature Filter";
                case "2004":
                    return "Unknown Worm - Email Filter";
                case "2005":
                    return "Unknown Worm - IP/Port/Protocol Filter";
                case "2006":
                    return "Unknown Worm - Packet Signature Filter";
                case "2007":
                    return "Known Worm - Email Filter";
                case "2008":
                    return "Known Worm - IP/Port/Protocol Filter";
                case "2009":
                    return "Known Worm - Packet Signature Filter";
                case "2010":
                    return "Internet Access Control - Drop";
                case "2011":
                    return "Internet Access Control - Redirect";
                case "2012":
                    return "Snort Inline Filter";
                case "2013":
                    return "Unknown Reason";
                case "2014":
                    return "URL Filter";
                case "2015":
                    return "ACL Filter";
            }
        }
    }
}
