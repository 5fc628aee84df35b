/*
 * Parses a GroupWise text log of comma-separated lines with exactly 21 fields into a reused
 * NovellGroupWiseLogSchema, one record per line.
 */
using System;
using System.IO;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// Summary description for GroupWiseCommonLog.
    /// </summary>
    [Serializable]
    [FormatInfo("Novell GroupWise","GroupWise Text Log","-")]
    [FormatSchema(typeof(Schemas.NovellGroupWiseLogSchema))]
    public class GroupWiseCommonLog : TextFormat
    {
        /// <summary>
        /// Shared record that each Parse call overwrites; Current returns it.
        /// </summary>
        protected Schemas.NovellGroupWiseLogSchema current;

        public override object Current
        {
            get
            {
                return current;
            }
        }

        public GroupWiseCommonLog()
            : base()
        {
        }

        public override bool Open()
        {
            current = new Schemas.NovellGroupWiseLogSchema();
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            current = null;
        }

        /// <summary>
        /// Accepts the input when its first line parses as a record. current is created first
        /// because Parse writes into it. A missing line or any exception is recorded and gives
        /// false.
        /// </summary>
        public override bool Detect()
        {
            try
            {
                using (StreamReader sr = new StreamReader(this.GetStream()))
                {
                    current = new Schemas.NovellGroupWiseLogSchema();
                    return this.Parse(sr.ReadLine());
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
            string[] values = line.Split(',');
            // Fields are split on every comma with no quoting, so a comma inside a subject changes
            // the count and the line is reported.
            if (values.Length != 21)
            {
                return Issues.AddFieldCountIssue(21, values.Length, line);
            }

            // Field 0 is "I" or "O"; any other value leaves the direction empty.
            string direction = "";
            if (values[0] == "I")
            {
                direction = "Incoming";
            }
            else if (values[0] == "O")
            {
                direction = "Outgoing";
            }
            current.Direction = direction;
            DateTime dateTime;
            // Fields 1 and 2 are joined with a space and read as a month/day/two-digit-year date
            // followed by a 24-hour time.
            if (!TryDateTime(values[1] + " " + values[2], "MM/dd/yy H:mm:ss", out dateTime))
            {
                return Issues.AddIssue("DateTime", values[1] + " " + values[2], line);
            }

            current.DateTime = dateTime;
            current.User = values[8];
            current.Subject = values[10];
            current.DestName = values[15];
            // Each FieldN property holds column N counting from one, so Field4 is values[3].
            current.Field4 = values[3];
            current.Field5 = values[4];
            current.Field6 = values[5];
            current.Field7 = values[6];
            current.Field8 = values[7];
            current.Field10 = values[9];
            current.Field12 = values[11];
            current.Field13 = values[12];
            current.Field14 = values[13];
            current.Field15 = values[14];
            long value;
            // TryParse leaves 0 when the text is not a number, so these columns never raise an
            // issue.
            long.TryParse(values[16], out value);
            current.Field17 = value;
            long.TryParse(values[17], out value);
            current.Field18 = value;
            long.TryParse(values[19], out value);
            current.Field20 = value;
            current.Field21 = values[20];
            return true;
        }
    }
}
