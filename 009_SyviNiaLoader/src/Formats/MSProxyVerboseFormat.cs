/*
 * Parses comma-and-space separated verbose proxy log lines with exactly 22 fields into one reused
 * schema object. Empty fields are set to "-" before the count check. Unreadable addresses become
 * IPAddress.Any, and numeric fields that fail TryParse become 0. Only a bad field count or date
 * records an issue without an exception. Any exception in Parse is caught and recorded together
 * with the line.
 */
using System;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("Avirt", "Avirt Proxy - MS Proxy Log Verbose", "-")]
    [FormatSchema(typeof(MSProxyVerboseLogSchema))]
    public class MSProxyVerboseFormat : TextFormat
    {
        protected MSProxyVerboseLogSchema current = null;
        /// <summary>
        /// Fields 4 and 5 are joined with a space and read with this pattern, so the date part is
        /// two-digit month/day/year.
        /// </summary>
        string DateFormat = "MM/dd/yy HH:mm:ss";

        public MSProxyVerboseFormat() { }

        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            current = new MSProxyVerboseLogSchema();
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
                    current = new MSProxyVerboseLogSchema();
                    // Detect parses the first line into a fresh schema object. A field-count or
                    // date failure there also records an issue.
                    return Parse(sr.ReadLine());
                }
            }
            catch (Exception ex)
            {
                Issues.Add(new Issue(ex));
                return false;
            }
        }

        protected override bool Parse(string line)
        {
            try
            {
                if (line == "")
                    return false;
                string[] Data = LoaderSupport.ExtractStrings(line, ", ");
                IPAddress ip;
                DateTime dt;
                int integer;

                for (int i = 0; i < Data.Length; i++)
                {
                    // Turning empty fields into "-" makes an empty URL field take the "invalid:-"
                    // branch below.
                    if (Data[i] == "")
                        Data[i] = "-";
                }

                // The count is checked only after splitting, so a comma-space inside a value would
                // change the count.
                if (Data.Length != 22)
                    return Issues.AddFieldCountIssue(22, Data.Length, line);
                if (!IPAddress.TryParse(Data[0], out ip))
                    ip = IPAddress.Any;
                // The client port is not in the line, so 0 is used.
                current.SourceIPPort = new IPEndPoint(ip, 0);
                current.User = Data[1];
                current.UserAgent = Data[2];
                current.AuthorizationStatus = Data[3];
                if (!TryDateTime(Data[4] + " " + Data[5], DateFormat, out dt))
                    return Issues.AddIssue("DateTime", Data[4] + " " + Data[5], line);
                current.DateTime = dt;
                current.Service = Data[6];
                current.Server = Data[7];
                current.ReferringServer = Data[8];
                current.SiteName = Data[9];
                if (!IPAddress.TryParse(Data[10], out ip))
                    ip = IPAddress.Any;
                // TryParse sets integer to 0 on failure, so an unreadable port, time or byte count
                // is stored as 0.
                Int32.TryParse(Data[11], out integer);
                current.DestinationIPPort = new IPEndPoint(ip, integer);
                Int32.TryParse(Data[12], out integer);
                current.ProcessingTime = integer;
                Int32.TryParse(Data[13], out integer);
                current.BytesSent = integer;
                Int32.TryParse(Data[14], out integer);
                current.BytesReceived = integer;
                current.Protocol = Data[15];
                current.Transport = Data[16];
                current.Operation = Data[17];
                if (Data[18] == "-") current.Site = WebAddress.Parse("invalid:-");
                else
                {
                    try
                    {
                        // For SSL-tunnel entries, the site is built from field 9 with an https
                        // scheme instead of from field 18.
                        if (Data[15] == "SSL-tunnel")
                            current.Site = WebAddress.Parse("https://" + Data[9]);
                        else
                            current.Site = WebAddress.Parse(Data[18]);
                    }
                    catch
                    {
                        // If the first parse throws, the same text is parsed again with an
                        // "invalid:" prefix.
                        if (Data[15] == "SSL-tunnel")
                            current.Site = WebAddress.Parse("invalid:https://" + Data[9]);
                        else
                            current.Site = WebAddress.Parse("invalid:" + Data[18]);
                    }
                }

                {
                    // Drops MIME parameters, so "text/html; charset=utf-8" becomes "text/html".
                    int pos = Data[19].IndexOf(';');
                    current.ObjectMime = pos > -1 ? Data[19].Substring(0, pos) : Data[19];  
                }
                current.ObjectSource = Data[20];
                Int32.TryParse(Data[21], out integer);
                current.ResultCode = integer;
                // Size is the sum of both byte counts. For example, 300 sent and 1200 received
                // gives 1500.
                current.Size = current.BytesReceived + current.BytesSent;
                return true;
            }
            catch (Exception ex)
            {
                // The exception is recorded with the line, and no record is produced.
                Issues.Add(new Issue(ex, line));
                return false;
            }
        }

    }
}
