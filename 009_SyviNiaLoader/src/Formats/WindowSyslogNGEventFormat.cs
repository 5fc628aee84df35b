/*
 * Parses syslog-ng lines that carry Windows event data as key/value pairs inside bracketed blocks.
 * Parse trims each line to its bracketed section and turns the brackets into a flat key="value"
 * list. The KeyValueFormat base then extracts that list, and named fields are copied into one
 * reused schema instance. A record number that repeats the previous line's nonzero number is
 * dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Library;

namespace SyviNia.Loader.Formats

{
    [Serializable]
    [FormatInfo("Microsoft Windows Events", "Windows Events Syslog-NG", "")]
    [FormatSchema(typeof(WindowSyslogNGEventSchema))]
    public class WindowSyslogNGEventFormat : KeyValueFormat
    {

        /// <summary>
        /// Last event record line number
        /// </summary>
        private int LastRecNum;

        private WindowSyslogNGEventSchema current;
        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            current = new WindowSyslogNGEventSchema();
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            current = null;
        }


        /// <summary>
        /// Check the log files data contains the syslog-ng meta header
        /// </summary>
        /// <returns>true if the format is correct.</returns>
        public override bool Detect()
        {
        
            try
            {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(GetStream()))
                {
                    //take the fist line and see if it contains the meta sequence id
                    string line = sr.ReadLine();
                    // Only the first line is checked. A null first line throws and lands in the
                    // catch as an issue.
                    return line.Contains(@"- [meta sequenceId=");



                }
            }
            catch (Exception ex)
            {
                Issues.Add(new Issue(ex));
                return false;
            }

        }



        /// <summary>
        /// Parses the specified line.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <returns></returns>
        protected override bool Parse(string line)
        {

            // Lines without an EVENT_ID key are skipped entirely.
            if (!line.Contains("EVENT_ID="))

                return false;

            // Everything from the first ">" onward is kept. If a "\"] " sequence exists, the
            // section ends just after its last closing quote, and the text beyond the following "]
            // " becomes Extra.
            string xline = line.Substring(line.IndexOf('>'));
            int endpos = 0;
            if (xline.Contains("\"] "))
                endpos = xline.LastIndexOf("\"] ", StringComparison.Ordinal) + 1;

            current.Extra = "";
            if (endpos == 0)
                endpos = xline.Length;
            else
                current.Extra = xline.Substring(endpos + 2).Trim();

            // Splitting on " [meta " leaves the header in part 0 and the key/value data in part 1.
            string[] lineParts = xline.Substring(0, endpos).Split(new string[] { " [meta " }, StringSplitOptions.None);

            //remove unwanted characters
            endpos = lineParts[1].LastIndexOf("][", StringComparison.Ordinal) + 2;
            // Drops the text between the last "][" and the first "EVENT_", then turns the
            // remaining "][" into spaces and renames "origin ip". This leaves every key as one
            // token for the space-separated extraction.
            lineParts[1] = lineParts[1].Remove(endpos, lineParts[1].IndexOf("EVENT_", StringComparison.Ordinal) - endpos);
            lineParts[1] = lineParts[1].Replace("][", " ");
            lineParts[1] = lineParts[1].Replace("origin ip", "origin_ip");




            //parse the key value data
            Extract(lineParts[1], " ", "=", '\0', '"', false, false);


            DateTime dt;
            // The second space-separated header token is read as an ISO 8601 time, and dt is
            // stored whatever the call returns.
            LoaderSupport.TryISO8601DateTime(lineParts[0].Split(' ')[1], out dt);
            current.DateTime = dt;

            if (!Int32.TryParse(Field("sequenceId"), out endpos))
                endpos = 0;
            current.Meta_SequenceId = endpos;

            current.SysUpTime = TimeSpan.Zero;
            if (Contains("sysUpTime"))
                current.SysUpTime = LoaderSupport.ConvertCentisecondToTimeSpan(Field(@"sysUpTime"));


            current.MachineName = Field(@"origin_ip");


            current.Categories = Field(@"EVENT_CATEGORY").Split(',');

            current.User = Field(@"EVENT_USERNAME");

            current.SourceName = Field(@"EVENT_SOURCE");

            current.Message = Field(@"EVENT_MESSAGE");

            current.LogFile = Field(@"EVENT_NAME");

            current.EventType = Field(@"EVENT_TYPE");

            endpos = 0;
            if (!Int32.TryParse(Field(@"EVENT_REC_NUM"), out endpos))
                endpos = 0;
            //stop duplicates
            if (endpos != 0 && LastRecNum == endpos)
            {
                return false;
            }
            LastRecNum = endpos;
            current.NewRecordNumber = endpos;

            endpos = 0;
            if (!Int32.TryParse(Field(@"EVENT_LEVEL"), out endpos))
                endpos = 0;
            current.EventTypeID = endpos;

            endpos = 0;
            if (!Int32.TryParse(Field(@"EVENT_ID"), out endpos))
                endpos = 0;
            current.EventCode = endpos;

            long lo = 0;
            if (!long.TryParse(Field(@"EVENT_FACILITY"), out lo))
                lo = 0;
            // EventIdentifier is filled from EVENT_FACILITY, and EventCode above from EVENT_ID.
            current.EventIdentifier = lo;

            current.NewCategoryNumber = 0; //Deprecated

            current.TimeWritten = current.DateTime;

            current.EventTask = Field(@"EVENT_TASK");

            current.Sid = Field(@"EVENT_SID");

            current.SidType = Field(@"EVENT_SID_TYPE");



            return true;
        }
    }
}
