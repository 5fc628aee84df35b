/*
 * Reads pipe-separated text log lines of exactly ten fields into one reusable SpyLogofTomcatSchema
 * record, which Current exposes. Open creates the record and Close drops it, so Parse, which
 * overwrites that record for each line, needs Open to run first. Detect accepts a stream when its
 * first line has exactly ten fields.
 */
using System;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [FormatInfo("Tomcat", "Spylog of Tomcat", "6.0")]
	[FormatSchema(typeof(SpyLogofTomcatSchema))]
	[Serializable]
    public class TomcatSpyLog : TextFormat
    {
        protected SpyLogofTomcatSchema current;

        public TomcatSpyLog()
        {
        }

		public override object Current
		{
			get { return current; }
		}

        #region Public Methods

        public override bool Open()
        {
            // Ready to read
            this.current = new SpyLogofTomcatSchema();
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            this.current = null;
        }

        public override bool Detect()
        {
            string firstline;
            try
            {
                using (StreamReader reader = new StreamReader(this.GetStream()))
                {
                    firstline = reader.ReadLine();
                }
                // Count number of matches of criteria = separator restriction
                return firstline.Split('|').Length == 10;
            }
            catch (Exception ex)
            {
                this.Issues.Add(new Issue(ex));
                return false;
            }
        }

        #endregion

        #region Protected Methods
        protected override bool Parse(string line)
        {
            if (line.Length == 0)
                return false;
            string[] split = line.Split(new[] { '|' });
            // A line with too many or too few fields records a field-count issue holding the
            // expected 10 and the actual count.
            if (split.Length != 10)
                return Issues.AddFieldCountIssue(10, split.Length, line);
            current.Event = split[0];
            // Date and time sit in separate fields and are joined with a space before parsing.
            string dt = split[1] + " " + split[2];
            DateTime date;
            if (!LoaderSupport.TryDateTime(dt, out date))
                return Issues.AddIssue("Date and Time", dt, line);
            current.DateTime = date;
            current.Service = split[3];
            current.User = split[4];
            // The initial IPAddress.Any is overwritten by TryParse either way; a value that fails
            // to parse rejects the line.
            IPAddress ip = IPAddress.Any;
            if (!IPAddress.TryParse(split[5], out ip))
                return Issues.AddIssue("Source IP", split[5], line);
            current.SourceIP = ip;
            current.ID = split[6];
            current.CallingProgram = split[7];
            current.ExecutingProgram = split[8];
            current.Duration = LoaderSupport.ConvertMilliToTimeSpan(split[9]);

            return true;
        }
        #endregion
    }
}
