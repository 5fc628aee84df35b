/*
 * Parses tab-separated iPrism RT log lines into a reused IPrismRTLogSchema, requiring exactly as
 * many fields as the schema's Count() reports.
 */
using System;
using System.IO;
using System.Net;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// Summary description for iPrismRT.
    /// </summary>
    [Serializable]
    [FormatInfo("iPrism", "iPrism RT Log", "?3?")]
    [FormatSchema(typeof(SyviNia.Loader.Formats.Schemas.IPrismRTLogSchema))]
    public class iPrismRT : TextFormat
    {
        private Schemas.IPrismRTLogSchema current;

        public override object Current
        {
            get
            {
                return current;
            }
        }

        
        public iPrismRT() : base()
        {
        }

        public override bool Open()
        {
            current = new SyviNia.Loader.Formats.Schemas.IPrismRTLogSchema();

            return base.Open();
        }

        public override void Close()
        {
            base.Close();

            current = null;
        }

        /// <summary>
        /// Accepts the input when its first line has the schema's field count and starts with a
        /// digit; any exception, including one from an empty stream or an empty first field, is
        /// recorded and gives false.
        /// </summary>
        public override bool Detect()
        {
            try
            {
                using (StreamReader sr = new StreamReader(GetStream()))
                {
                    string[] spited = sr.ReadLine().Split('\t');
                    current = new SyviNia.Loader.Formats.Schemas.IPrismRTLogSchema();
                    if (spited.Length == current.Count())
                    {
                        return (spited[0].ToCharArray()[0] <= '9' && spited[0].ToCharArray()[0] >= '0');
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                Issues.Add(new Issue(ex));
                return false;
            }
        }

        /// <summary>
        /// Only the field count and the first date are checked; the other numeric and address
        /// fields fall back to defaults on bad text.
        /// </summary>
        protected override bool Parse(string line)
        {
            try
            {
                string[] tmp_tokens = line.Split('\t');
                if (tmp_tokens.Length != current.Count())
                {
                    return Issues.AddFieldCountIssue(current.Count(), tmp_tokens.Length, line);
                }

                DateTime time;
                if (!TryDateTime(tmp_tokens[0], out time))
                {
                    return Issues.AddIssue("DateTime", tmp_tokens[0], line);                    
                }

                current.DateTime = time;

                DateTime timestamp;
                // Field 1 is Unix time; the result is not checked, so a bad value leaves whatever
                // the helper sets.
                LoaderSupport.TryParseUnixTime(tmp_tokens[1], out timestamp);
                current.Timestamp = timestamp;

                current.User = tmp_tokens[2];

                current.Profile = tmp_tokens[3];

                IPAddress ip;
                // IPAddress.TryParse leaves null for text that is not an address.
                IPAddress.TryParse(tmp_tokens[4],  out ip);
                current.SourceIP = ip;

                current.Categories = tmp_tokens[5];

                current.CategoryCodes = tmp_tokens[6];

                // Fields 7 and 9 are in seconds; conversion exceptions are caught below and
                // recorded together with the line.
                current.Duration = LoaderSupport.ConvertSecondsToTimeSpan(tmp_tokens[7]);

                long bandwidth;
                // Bad numbers give 0 here and in the hit and page counts.
                long.TryParse(tmp_tokens[8], out bandwidth);
                current.Bandwidth = bandwidth;

                current.TimeSpent = LoaderSupport.ConvertSecondsToTimeSpan(tmp_tokens[9]);

                long tmp;
                long.TryParse(tmp_tokens[10], out tmp);
                current.Hits = tmp;

                long.TryParse(tmp_tokens[11], out tmp);
                current.Pages = tmp;

                return true;
            }
            catch (Exception ex)
            {
                Issues.Add(new Issue(ex, line));
                return false;
            }
        }
    }
}
