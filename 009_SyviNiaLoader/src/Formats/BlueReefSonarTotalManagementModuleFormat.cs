/*
 * Parses a comma-separated, double-quoted log from the BlueReef Sonar Total Management Module into
 * one reusable BlueReefSonarTotalManagementModuleSchema record. Open makes the record, Parse fills
 * it for each line, Current exposes it and Close clears it. Each line is split on the
 * quote-comma-quote sequence, so every field is trimmed of stray quotes before use. A user value
 * in directory form is broken into its cn, ou and dc parts. A site that itself contained that
 * separator is stitched back together before the remaining fields are read by position.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;

using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Common;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("BlueReef Virtual Server", "Sonar Total Management Module", "")]
    [FormatSchema(typeof(BlueReefSonarTotalManagementModuleSchema))]
    public class BlueReefSonarTotalManagementModuleFormat : TextFormat
    {
        /// <summary>
        /// Filled by Parse between Open and Close, and null outside that window.
        /// </summary>
        BlueReefSonarTotalManagementModuleSchema current = null;

        public BlueReefSonarTotalManagementModuleFormat()
            : base()
        {

        }

        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            current = new BlueReefSonarTotalManagementModuleSchema();
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            current = null;
        }

        /// <summary>
        /// Accepts the file when its first line begins with a double quote; an empty file throws inside
        /// the try and is reported as an issue.
        /// </summary>
        public override bool Detect()
        {
            try
            {
                using (StreamReader SR = new StreamReader(GetStream()))
                {
                    string line = SR.ReadLine();
                    return (line.StartsWith("\"", StringComparison.Ordinal));
                }
            }
            catch (Exception E)
            {
                Issues.Add(new Issue(E));
                return false;
            }
        }

        protected override bool Parse(string line)
        {
            // Splitting on quote-comma-quote leaves the opening quote on the first field and the
            // closing quote on the last. That is why each field is trimmed of '"' before it is
            // used.
            string[] fields = LoaderSupport.ExtractStrings(line, "\",\"");

            DateTime DT;
            if (!DateTime.TryParse(fields[0].Trim('\"'), out DT))
            {
                return Issues.AddIssue("DateTime", fields[0].Trim('\"'), line);
            }
            current.DateTime = DT;

            // A user of "-" means no directory name. It is kept as "-" with empty OU and DC
            // arrays, so after this step those arrays are never null.
            if (fields[1].Trim('\"') != "-")
            {
                // Otherwise the value is read as comma-separated key=value pairs. For example,
                // "cn=u1,ou=Sales,dc=corp,dc=local" gives User u1, OU [Sales] and DC [corp,
                // local]. Repeated ou and dc keys keep their order, and keys other than cn, ou and
                // dc are ignored.
                string[] tmpS = LoaderSupport.ExtractStrings(fields[1].Trim('\"'), ",");
                List<string> tmpDC = new List<string>();
                List<string> tmpOU = new List<string>();
                foreach (string tmp in tmpS)
                {
                    string[] tmp2 = tmp.Split(new char[] { '=' });
                    switch (tmp2[0])
                    {
                        case "cn":
                            // If several cn pairs appear, the last one wins.
                            current.User = tmp2[1];
                            break;
                        case "ou":
                            tmpOU.Add(tmp2[1]);
                            break;
                        case "dc":
                            tmpDC.Add(tmp2[1]);
                            break;
                    }
                }
                current.OrganisationalUnit = tmpOU.ToArray();
                current.DomainComponent = tmpDC.ToArray();
            }
            else
            {
                current.User = fields[1].Trim('\"');
                current.OrganisationalUnit = new string[0];
                current.DomainComponent = new string[0];
            }

            IPAddress IP;
            if (!IPAddress.TryParse(fields[2].Trim('\"'), out IP))
            {
                return Issues.AddIssue("Source IP", fields[2].Trim('\"'), line);
            }
            current.SourceIP = IP;

            // remove quote fix
            string site = fields[3];
            // The cache status is expected at fields[6]. When that field is none of HIT, MISS or
            // "-", the site contained the separator and was cut into extra fields that must be
            // merged back.
            if ((fields[6] != "HIT") && (fields[6] != "MISS") && (fields[6] != "-"))
            {
                string[] originalFields = fields;
                // Each pass appends originalFields[i] to the site, re-inserting the separator, and
                // removes it from fields at index 4. The loop stops once the status token sits two
                // places further on. Example: site pieces at 3, 4 and 5 with the status at 8.
                // Pieces 4 and 5 are merged, then i=6 finds HIT at 8 and stops, leaving action,
                // method and status at 4, 5 and 6.
                for (int i = 4; i < originalFields.Length - 1; i++)
                {
                    if ((originalFields[i + 2] == "HIT") || (originalFields[i + 2] == "MISS") || (originalFields[i + 2] == "-"))
                    {
                        break;
                    }
                    else
                    {
                        site += "\",\"" + originalFields[i];
                        fields = LoaderSupport.RemoveAField(fields, 4);
                    }
                }
            }


            WebAddress Site;
            // An unparsable site is retried with an "invalid:" prefix and then falls back to
            // WebAddress.Invalid, so the line is never rejected for its site.
            if (!WebAddress.TryParse(site.Trim('\"'), out Site))
            {
                if (!WebAddress.TryParse("invalid:" + site.Trim('\"'), out Site))
                {
                    Site = WebAddress.Invalid;
                }
            }
            current.Site = Site;

            // These positions are read only after the site repair, so they line up even when the
            // site held the separator.
            current.Action = fields[4].Trim('\"');
            current.HttpMethod = fields[5].Trim('\"');
            current.Status = fields[6].Trim('\"');

            Int64 Int64Value;

            // Lines with more than eight fields carry both bytes sent and bytes received. Shorter
            // lines carry only bytes received, and BytesSent is then set to zero.
            if (fields.Length > 8)
            {
                if (!Int64.TryParse(fields[7].Trim('\"'), out Int64Value))
                {
                    return Issues.AddIssue("Bytes Sent", fields[7].Trim('\"'), line);
                }
                current.BytesSent = Int64Value;

                if (!Int64.TryParse(fields[8].Trim('\"'), out Int64Value))
                {
                    return Issues.AddIssue("Bytes Received", fields[8].Trim('\"'), line);
                }
                current.BytesReceived = Int64Value;
            }
            else
            {
                if (!Int64.TryParse(fields[7].Trim('\"'), out Int64Value))
                {
                    return Issues.AddIssue("Bytes Received", fields[7].Trim('\"'), line);
                }
                current.BytesReceived = Int64Value;
                current.BytesSent = 0;
            }
            // Size adds both counts. A short line with 900 received gives Size 900, because
            // BytesSent is zero there.
            current.Size = current.BytesSent + current.BytesReceived;


            // No time zone is read from this format, so the offset is always zero.
            current.TimeOffset = TimeSpan.Zero;

            return true;
        }

    }
}
