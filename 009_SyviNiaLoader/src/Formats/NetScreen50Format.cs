/*
 * Reads syslog-style firewall lines into one reused record, one line per Parse call. Detect looks
 * for a syslog-server banner in the first five lines, and Parse skips those banner lines. For
 * other lines Parse takes a device model and a notification type from the text. It then pulls
 * known key=value pairs one at a time, cutting each found pair out of a working copy of the line.
 * Whatever follows the last ": " in that copy becomes the message, after any trailing
 * parenthesised date longer than ten characters has been taken out.
 */
using System;
using System.IO;
using SyviNia.Loader.Formats.Schemas;


namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// NetScreen will be loaded from here
    /// </summary>
    [Serializable]
    [FormatInfo("NetScreen","NetScreen 50","-")]
    [FormatSchema(typeof(NetScreen50Schema))]
    public class NetScreen50Format : TextFormat
    {
        /// <summary>
        /// The current schema record
        /// </summary>
        protected NetScreen50Schema current;

        /// <summary>
        /// Initializes a new instance of the NetScreen Format object
        /// </summary>
        public NetScreen50Format() : base()
        {
        }

        /// <summary>
        /// Gets the current object record, this is the one read by Read()
        /// </summary>
        /// <value>The current object record, this is the one read by Read()</value>
        public override object Current
        {
            get
            {
                return this.current;
            }
        }

        /// <summary>
        /// Opens this parser, by opening the file and any other pre-read tasks.
        /// </summary>
        /// <returns>True if sucessful</returns>
        /// <see cref="Static.Open(string)"/>
        public override bool Open()
        {
            // One record per open is refilled by each Parse call, so the object behind Current
            // changes with every line.
            this.current = new NetScreen50Schema();
            return base.Open();
        }

        /// <summary>
        /// Closes the read functions, by closing the file and setting the current read value to null.
        /// </summary>
        /// <see cref="Open()"/>
        /// <remarks>
        /// Called by system, is capable of being called multiple times.
        /// </remarks>
        public override void Close()
        {
            base.Close();
            this.current = null;
        }


        /// <summary>
        /// Returns true if detected that this is the correct log 
        /// file format that this object can read/write
        /// </summary>
        /// <returns>true if this is the file format</returns>
        public override bool Detect()
        {
            try
            {
                using (StreamReader sr = new StreamReader(this.GetStream()))
                {
                    string line = sr.ReadLine();

                    // Checks the first five lines: i runs from 1 to 5, and a new line is read
                    // after each miss. Past the end of a short file ReadLine gives null, Contains
                    // then throws, and the catch below turns that into false.
                    for (int i = 1; i < 6; i++)
                    {
                        // some items in first 5 lines
                        if (line.Contains("Listening for Syslog")
                            || line.Contains("Traffic logging for syslog server")
                            || line.Contains(": Syslog server "))
                        {
                            return true;
                        }
                        else
                        {
                            line = sr.ReadLine();
                        }
                    }
                    return false;
                }

            }
            catch (Exception e)
            {
                Issues.Add(new Issue(e));
                //file too small, ignore
                return false;
            }
        }


        /// <summary>
        /// Parses a line into the stream
        /// </summary>
        /// <returns>true if this line was parsed, false otherwise.</returns>
        protected override bool Parse(string line)
        {
            // The record is cleared before any check, so even lines that are skipped leave it
            // reset.
            this.current.FillEmpty();

            if (String.IsNullOrEmpty(line))
            {
                return false;
            }

            // Syslog server banner lines carry no record.
            if (line.Contains("Listening for Syslog"))
            {
                return false;
            }

            if (line.Contains("Traffic logging for syslog server"))
            {
                return false;
            }

            if (line.Contains(": Syslog server "))
            {
                return false;
            }

            // Used here only to tell whether the line holds any ": " at all; it is recomputed on
            // the working copy further down.
            int colon = line.LastIndexOf(": ", StringComparison.Ordinal);
            string ending = "";

            // remove the last bogus marker, if any
            if (line.LastIndexOf("<000>", StringComparison.Ordinal) == (line.Length - 5))
            {
                line = line.Replace("<000>", "");
            }

            if (colon == -1)
            {
                // A line with no ": " cannot be split into a prefix and a message, so the whole
                // line is kept as the message.
                current.Message = line;
                return true;
            }

            string text = line;


            // get device model stuff
            int systemExtract;
            int deviceName = text.IndexOf(": ", StringComparison.Ordinal);
            if (deviceName != -1)
            {
                // The device model is the token just before the first ": ", preceded by a tab or
                // failing that a space. With neither, the token runs from the start of the line.
                int start = text.LastIndexOf('\t', deviceName);
                if (start == -1)
                {
                    start = text.LastIndexOf(' ', deviceName);
                }

                // For "host\tfw1: text" the tab before the first ": " is found, and DeviceModel
                // becomes "fw1".
                current.DeviceModel = text.Substring(start + 1, deviceName - start - 1);
            }

            // After the "system-notification-" prefix, TypeID runs up to the first "(" or space,
            // whichever comes first. Type is the text inside the parentheses, set only when a
            // space exists and the "(" comes first. For "system-notification-0001(traffic): rest",
            // TypeID is "0001" and Type is "traffic".
            systemExtract = text.IndexOf("system-notification-", StringComparison.Ordinal);

            if (systemExtract != -1)
            {
                systemExtract += ("system-notification-".Length);

                int id = text.IndexOf('(', systemExtract);
                int typeEnd = text.IndexOf(')', systemExtract);
                int pos = text.IndexOf(' ', systemExtract);

                if (pos < id && pos != -1)
                {
                    id = pos;
                }

                // A "(" or space and a ")" must both follow the prefix, with the ")" after the
                // other, or neither TypeID nor Type is set.
                if ((id != -1) && (typeEnd != -1) && (id < typeEnd))
                {

                    current.TypeID = text.Substring(systemExtract, id - systemExtract);

                    if ((pos != -1) && (id != pos))
                    {
                        current.Type = text.Substring(id + 1, typeEnd - id - 1);
                    }

                }
            }

            //------- gather key data

            //key device_id
            string data = LoaderSupport.ExtractAKeyValue(text, "device_id", ' ');
            if (data != null)
            {
                current.DeviceID = data;
                // Each found pair is cut from text as " key=value", so it no longer matches later
                // key searches and does not reach the message.
                text = text.Replace(" device_id=" + data, "");
            }

            // key start_time , sent, rcvd , duration
            data = LoaderSupport.ExtractAKeyValue(text, "start_time", ' ');
            // start_time is quoted in the line, so its removal pattern wraps the value in quotes.
            // An unparseable value ends the line with AddIssue's result.
            if (data != null)
            {
                DateTime logStart;
                if (!this.TryDateTime(data, out logStart))
                {
                    return Issues.AddIssue("DateTime", data, line);
                }
                current.DateTime = logStart;
                text = text.Replace(" start_time=\"" + data + "\"", "");
            }

            data = LoaderSupport.ExtractAKeyValue(text, "sent", ' ');
            if (data != null)
            {
                long cnv;
                if (Int64.TryParse(data, out cnv))
                {
                    current.Sent = cnv;
                }
                // The number is stored only when it parses as Int64, but the pair is removed
                // either way.
                text = text.Replace(" sent=" + data, "");
            }

            data = LoaderSupport.ExtractAKeyValue(text, "rcvd", ' ');
            if (data != null)
            {
                long cnv;
                if (Int64.TryParse(data, out cnv))
                {
                    current.Rcvd = cnv;
                }
                text = text.Replace(" rcvd=" + data, "");
            }

            data = LoaderSupport.ExtractAKeyValue(text, "duration", ' ');
            if (data != null)
            {
                long cnv;
                if (Int64.TryParse(data, out cnv))
                {
                    // duration is taken as seconds, and it is only set when it parses as a
                    // whole number.
                    current.Duration = LoaderSupport.ConvertSecondsToTimeSpan(data);
                }
                text = text.Replace(" duration=" + data, "");
            }

            // key : action,dst,dst port,dst zone,policy id,proto , svc , src , src port , src zone , translated ip
            data = LoaderSupport.ExtractAKeyValue(text, "action", ' ');
            if (data != null)
            {
                current.Action = data;
                text = text.Replace(" action=" + data, "");
            }

            data = LoaderSupport.ExtractAKeyValue(text, "dst", ' ');
            if (data != null)
            {
                current.Dest = data;
                text = text.Replace(" dst=" + data, "");
            }

            data = LoaderSupport.ExtractAKeyValue(text, "dst_port", ' ');
            if (data != null)
            {
                int dnum;
                if (Int32.TryParse(data, out dnum))
                {
                    current.DestPort = dnum;
                }
                text = text.Replace(" dst_port=" + data, "");
            }

            data = LoaderSupport.ExtractAKeyValue(text, "dst zone", ' ');
            if (data != null)
            {
                current.DestZone = data;
                text = text.Replace(" dst zone=" + data, "");
            }

            data = LoaderSupport.ExtractAKeyValue(text, "policy_id", ' ');
            if (data != null)
            {
                current.Policy = data;
                text = text.Replace(" policy_id=" + data, "");
            }

            data = LoaderSupport.ExtractAKeyValue(text, "proto", ' ');
            if (data != null)
            {
                current.Protocol = data;
                text = text.Replace(" proto=" + data, "");
            }

            data = LoaderSupport.ExtractAKeyValue(text, "service", ' ');
            if (data != null)
            {
                // A service value such as "HTTP/port:80" keeps only the part before "/port:",
                // giving "HTTP".
                int pos = data.IndexOf("/port:",StringComparison.Ordinal);
                if (pos != -1)
                {
                    current.Service = data.Substring(0, pos);
                }
                else
                {
                    current.Service = data;
                }
                text = text.Replace(" service=" + data, "");
            }

            data = LoaderSupport.ExtractAKeyValue(text, "src", ' ');
            if (data != null)
            {
                current.Source = data;
                text = text.Replace(" src=" + data, "");
            }

            data = LoaderSupport.ExtractAKeyValue(text, "src_port", ' ');
            if (data != null)
            {
                int dnum;
                if (Int32.TryParse(data, out dnum))
                {
                    current.SourcePort = dnum;
                }
                text = text.Replace(" src_port=" + data, "");
            }

            data = LoaderSupport.ExtractAKeyValue(text, "src zone", ' ');
            if (data != null)
            {
                current.SourceZone = data;
                text = text.Replace(" src zone=" + data, "");
            }

            // The translated address comes from "translated ip", or from "src-xlated ip" when the
            // first key is absent.
            data = LoaderSupport.ExtractAKeyValue(text, "translated ip", ' ');
            if (data != null)
            {
                current.Translated = data;
                text = text.Replace(" translated ip=" + data, "");
            }
            else
            {
                data = LoaderSupport.ExtractAKeyValue(text, "src-xlated ip", ' ');
                if (data != null)
                {
                    current.Translated = data;
                    text = text.Replace(" src-xlated ip=" + data, "");
                }
            }

            // By now any dst_port and src_port pairs found above have been removed from text. This
            // value is stored as the translated port.
            data = LoaderSupport.ExtractAKeyValue(text, "port", ' ');
            if (data != null)
            {
                int dnum;
                if (Int32.TryParse(data, out dnum))
                {
                    current.TranslatedPort = dnum;
                }
                text = text.Replace(" port=" + data, "");
            }

            data = LoaderSupport.ExtractAKeyValue(text, "direction", ' ');
            if (data != null)
            {
                current.Direction = data;
                text = text.Replace(" direction=" + data, "");
            }

            data = LoaderSupport.ExtractAKeyValue(text, "icmp type", ' ');
            if (data != null)
            {
                int dnum;
                if (Int32.TryParse(data, out dnum))
                {
                    current.ICMPType = dnum;
                }
                text = text.Replace(" icmp type=" + data, "");
            }


            //--------- clean up stream

            text = text + " ";
            // The space appended above lets a text ending in ":" still match ": " here, which
            // leaves an empty message rather than the whole text.
            colon = text.LastIndexOf(": ", StringComparison.Ordinal);

            // colon must be greater than 0, so a ": " at position 0 counts as not found and the
            // whole remaining text becomes the message.
            if (colon > 0)
            {
                ending = text.Substring(colon + 2);
            }
            else
            {
                ending = text;
            }

            if (ending != "")
            {
                // The last parenthesised part of the message is taken as a log date only when its
                // inner text is longer than 10 characters; shorter ones stay in the message. A
                // date found here replaces any start_time value, and the parenthesised text is
                // removed from the message.
                int dateStart = ending.LastIndexOf('(');
                int dateEnd = ending.LastIndexOf(')');

                if (dateStart != -1 && dateEnd != -1 && dateStart < dateEnd)
                {
                    data = ending.Substring(dateStart + 1, dateEnd - dateStart - 1);

                    if (data.Length > 10)
                    {
                        DateTime logDate;
                        if (!this.TryDateTime(data, out logDate))
                        {
                            return Issues.AddIssue("DateTime", data, line);
                        }

                        current.DateTime = logDate;
                        ending = ending.Replace('(' + data + ')', "");
                    }
                }
            }


            // Trimming also drops the space appended above.
            current.Message = ending.Trim();
            return true;
        }
    }
}
