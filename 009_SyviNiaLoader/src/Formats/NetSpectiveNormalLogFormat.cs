/*
 * Parses NetSpective syslog lines of eight semicolon-separated fields into a
 * NetSpectiveNormalFormatSchema record. The first field holds a year-less timestamp, system name
 * and system type. The remaining fields give client group, user, client IP, protocol, numeric
 * action, category and site. Detect returns Parse's result for the first line.
 */
using System;
using System.Net;
using System.IO;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// NetSpective Normal Log Format - Proxy Format - Syslog
    /// </summary>
    [Serializable]
    [FormatInfo("NetSpective", "NetSpective Normal Log", "-")]
    [FormatSchema(typeof(NetSpectiveNormalFormatSchema))]
    public class NetSpectiveNormalLogFormat : TextFormat
    {
        #region Property Initialisers
        protected NetSpectiveNormalFormatSchema current;
        public override object Current
        {
            get { return current; }
        }
        #endregion

        #region Methods
        public NetSpectiveNormalLogFormat() : base() { }
        public override bool Open()
        {
            current = new NetSpectiveNormalFormatSchema();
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
                using (StreamReader rd = new StreamReader(GetStream()))
                {
                    current = new NetSpectiveNormalFormatSchema();
                    return Parse(rd.ReadLine());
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
            // At most 8 parts are made, so any semicolons inside the final site field stay in it.
            string[] strings = line.Split(new[] { ';' }, 8);
            if (strings.Length != 8)
                return Issues.AddFieldCountIssue(8, strings.Length, line);
            // The header splits into month, day, time, system name and type, and the fifth part
            // takes any remaining spaces.
            string[] tStrings = strings[0].Split(new[] { ' ' }, 5);
            if (tStrings.Length != 5)
            {
                Issues.AddIssue("DateTime",strings[0], line);
                return false;
            }
            string s = tStrings[0] + " " + tStrings[1] + " " + tStrings[2];
            DateTime dt;
            // The first three header parts are rejoined, for example "Mar 05 04:43:30", and
            // matched against a pattern with no year.
            if (!TryDateTime(s, "MMM dd HH:mm:ss", out dt))
                return Issues.AddIssue("DateTime", s, line);
            current.DateTime = dt;
            current.SysName = tStrings[3];
            current.SysType = tStrings[4];
            current.ClientGroup = strings[1];
            current.User = strings[2];
            IPAddress clientIp = IPAddress.Any;
            // An invalid client IP or action does not reject the line. It is noted as info and
            // replaced with IPAddress.Any or 0.
            if (!IPAddress.TryParse(strings[3], out clientIp))
            {
                clientIp = IPAddress.Any;
                Issues.AddInfo("Defaulting IP due to invalid IP format - " + strings[3], line);
            }
            current.ClientIP = clientIp;
            current.Protocol = strings[4];
            int tInt = 0;
            if (!int.TryParse(strings[5], out tInt))
            {
                Issues.AddInfo("Defaulting Action due to invalid numeric format - " + strings[5], line);
                tInt = 0;
            }
            current.Action = tInt;
            current.Category = strings[6];
            current.Site = WebAddress.Parse(strings[7]);
            // This format has no byte count, so Size is always 0.
            current.Size = 0;
            return true;
        }
        #endregion
    }
}
