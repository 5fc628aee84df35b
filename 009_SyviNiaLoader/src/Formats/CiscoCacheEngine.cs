/*
 * Turns each line of a Cisco Cache Engine text log into the one shared CiscoCacheEngineSchema
 * record held in current. Detect reads only the first line of the stream into a fresh record and
 * reports whether Parse accepts it. Open creates the record that Parse fills, and Close clears it.
 * Parse drops any prefix up to "]: ", splits on spaces while keeping double-quoted text together,
 * and retries on tabs when too few fields result. It then reads either a seven-field layout or a
 * layout of ten or more fields.
 */
using System;
using System.IO;
using System.Net;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
    [Serializable()]
    [FormatInfo("Cisco", "Cisco Cache Engine", "-")]
    [FormatSchema(typeof(CiscoCacheEngineSchema))]
    public class CiscoCacheEngine : TextFormat
    {
        /// <summary>
        /// Hides the base field with the typed schema; Current returns this one, so Parse must
        /// assign through it.
        /// </summary>
        protected new CiscoCacheEngineSchema current;

        public CiscoCacheEngine()
        {
        }

        public override object Current
        {
            get
            {
                return current;
            }
        }

        /// <summary>
        /// The record is created before calling the base so that Parse never assigns into a null
        /// record.
        /// </summary>
        public override bool Open()
        {
            current = new CiscoCacheEngineSchema();

            return base.Open();
        }

        public override void Close()
        {
            base.Close();

            current = null;
        }

        /// <summary>
        /// Detect builds its own record because it can run without Open; any exception is logged as
        /// an issue and gives false.
        /// </summary>
        public override bool Detect()
        {
            try
            {
                using (StreamReader strmread = new StreamReader(GetStream()))
                {
                    current = new CiscoCacheEngineSchema();

                    return Parse(strmread.ReadLine());
                }
            }
            catch (Exception ex)
            {
                Issues.Add(new Issue(ex));
            }

            return false;
        }

        protected override bool Parse(string line)
        {
            int i, j;
            string strTemp;
            DateTime datetime;
            IPAddress ipaddress;
            int status;
            long size;

            // Empty and "FATAL:" lines are rejected without logging an issue.
            if (line == "" || line.StartsWith("FATAL:", StringComparison.Ordinal))
            {
                return false;
            }

            // For "proxy[12]: 1000 ..." everything up to and including "]: " is dropped, leaving
            // "1000 ...".
            int k = line.IndexOf("]: ", StringComparison.Ordinal);
            if (k > -1)
            {
                line = line.Substring(k + 3);
            }

            string[] fields = LoaderSupport.ExtractQualified(line, " ", new[] { '\"' });
            fields = LoaderSupport.RemoveBlanks(fields);

            for (int idx = 0; idx < fields.Length; idx++)
            {
                fields[idx] = fields[idx].Trim(new[] { ',' });
            }

            // j keeps the space-split count, so the issue reports the larger count; if spaces give
            // 5 fields and tabs give 3, the issue says 5 were found where 10 were expected.
            i = fields.Length;
            j = i;
            // Only exactly 7 fields or 10 and more are accepted, so 8 or 9 fields also trigger the
            // tab retry.
            if (i < 10 && i != 7)
            {
                fields = line.Split('\t');
                fields = LoaderSupport.RemoveBlanks(fields);
                i = fields.Length;
                if (i < 10 && i != 7)
                {
                    if (j > i)
                    {
                        return Issues.AddFieldCountIssue(10, j, line);
                    }
                    else
                    {
                        return Issues.AddFieldCountIssue(10, i, line);
                    }
                }
            }

            // Field 0 is Unix time and field 1 is elapsed milliseconds.
            if (!LoaderSupport.TryParseUnixTime(fields[0], out datetime))
            {
                return Issues.AddIssue("DateTime", fields[0], line);
            }
            current.DateTime = datetime;
            current.Elapsed = LoaderSupport.ConvertMilliToTimeSpan(fields[1]);
            current.RemoteHostName = "";
            // An empty field, or one that is not an IP, gives IPAddress.Any; in the second case
            // the text is kept as the host name.
            if (fields[2] == "")
            {
                current.RemoteHostIP = IPAddress.Any;
            }
            else if (IPAddress.TryParse(fields[2], out ipaddress))
            {
                current.RemoteHostIP = ipaddress;
            }
            else
            {
                current.RemoteHostIP = IPAddress.Any;
                current.RemoteHostName = fields[2];
            }
            if (!long.TryParse(fields[4], out size))
            {
                return Issues.AddIssue("Size", fields[4], line);
            }
            current.Size = size;
            current.Method = fields[5];
            current.Site = WebAddress.Parse(fields[6]);
            // In this layout field 3 holds code, status and peer status, split at the first two
            // slashes; "TCP_HIT/200/NONE" gives Code TCP_HIT, Status 200 and PeerStatus NONE.
            if (i == 7)
            {
                j = fields[3].IndexOf('/');
                k = fields[3].IndexOf('/', j + 1);
                current.Code = fields[3].Substring(0, j);
                strTemp = fields[3].Substring(j + 1, k - j - 1);
                // A status of "" or "-" is stored as 0 rather than reported.
                if (strTemp == "" || strTemp == "-")
                {
                    current.Status = 0;
                }
                else if (int.TryParse(strTemp, out status))
                {
                    current.Status = status;
                }
                else
                {
                    return Issues.AddIssue("Status", strTemp, line);
                }
                // The peer status is the text after the second separator, without the slash
                // itself.
                current.PeerStatus = fields[3].Substring(k + 1);
                // This layout has no user, peer host, type or categories, so these are set empty.
                current.CategoryAction = "";
                current.User = "";
                current.PeerHost = "";
                current.Type = "";
                current.Categories = LoaderSupport.ExtractStrings("", "");
            }
            else
            {
                // Here field 3 holds only code and status, e.g. "TCP_MISS/404".
                j = fields[3].IndexOf('/');
                current.Code = fields[3].Substring(0, j);
                strTemp = fields[3].Substring(j + 1, fields[3].Length - j - 1);
                if (strTemp == "" || strTemp == "-")
                {
                    current.Status = 0;
                }
                else if (int.TryParse(strTemp, out status))
                {
                    current.Status = status;
                }
                else
                {
                    return Issues.AddIssue("Status", strTemp, line);
                }
                strTemp = "";
                // A user of "-" is stored as empty.
                if (fields[7] != "-")
                {
                    strTemp = fields[7];
                }
                current.User = strTemp;
                current.PeerHost = "";
                j = fields[8].IndexOf('/');
                if (j == -1)
                {
                    current.PeerStatus = fields[8];
                }
                else
                {
                    current.PeerStatus = fields[8].Substring(0, j);
                    current.PeerHost = fields[8].Substring(j + 1, fields[8].Length - j - 1);
                }
                current.Type = fields[9];
                // The category fields are read only when at least 12 fields exist; "news, sports"
                // becomes ["news", "sports"].
                if (fields.Length >= 12)
                {
                    current.CategoryAction = fields[10];
                    current.Categories = fields[11].Split(',');

                    for (int idx = 0; idx < current.Categories.Length; idx++)
                    {
                        current.Categories[idx] = current.Categories[idx].Trim();
                    }
                }
                else
                {
                    current.CategoryAction = "";
                    current.Categories = LoaderSupport.ExtractStrings("", "");
                }
            }

            // True is returned only after every field has been stored.
            return true;
        }
    }
}
