/*
 * Reads fixed-width call detail records. A line must be at least 128 characters long, each field
 * sits at a fixed column range and is trimmed, and all fields are stored as text except the
 * date/time and the duration. Detect always returns true, and the single schema object is
 * overwritten for each line.
 */
using System;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("Avaya", "Avaya CM5", "-")]
    [FormatSchema(typeof(AvayaCM5Schema))]
    public class AvayaCM5Format : TextFormat
    {
        private AvayaCM5Schema current;

        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            current = new AvayaCM5Schema();
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            current = null;
        }

        public override bool Detect()
        {
            return true;
        }

        protected override bool Parse(string line)
        {
            if (line.Length > 0)
            {
                // A leading space triggers a full trim, and a leading NUL character triggers
                // removal of NULs from both ends. Either way the record then starts at column 0,
                // which the fixed offsets below depend on.
                if (line[0] == ' ')
                {
                    line = line.Trim();
                }
                if (line.Length > 0 && line[0] == 0)
                {
                    line = line.Trim('\0');
                }
            }

            // Shorter lines are dropped silently; 128 is where the last field, vdn, ends (offset
            // 123 plus length 5).
            if (line.Length < 128)
            {
                return false;
            }

            // Fields are separated by one column each, for example date at 0–5, time at 7–10 and
            // duration at 12–16.
            string date = line.Substring(0, 6).Trim();
            string time = line.Substring(7, 4).Trim();
            string raw_duration = line.Substring(12, 5).Trim();
            string cond_code = line.Substring(18, 1).Trim();
            string code_dial = line.Substring(20, 4).Trim();
            string code_used = line.Substring(25, 4).Trim();
            string called_no = line.Substring(30, 18).Trim();
            string caller_no = line.Substring(49, 15).Trim();
            string in_trk_code = line.Substring(65, 4).Trim();
            string auth_code = line.Substring(70, 7).Trim();
            string in_crt_id = line.Substring(78, 3).Trim();
            string out_crt_id = line.Substring(82, 3).Trim();
            string isdn_cc = line.Substring(86, 11).Trim();
            string ppm = line.Substring(98, 5).Trim();
            string acct_code = line.Substring(104, 15).Trim();
            string attd_console = line.Substring(120, 2).Trim();
            string vdn = line.Substring(123, 5).Trim();

            DateTime newDate;
            // The date (ddMMyy) and time (HHmm) are joined with a space and parsed with that exact
            // pattern.
            if (!TryDateTime(date + " " + time, "ddMMyy HHmm", out newDate))
            {
                return Issues.AddIssue("Date", date + " " + time, line);
            }
            current.DateTime = newDate;

            long durationNo;
            if (!long.TryParse(raw_duration, out durationNo))
            {
                return Issues.AddIssue("Duration", raw_duration, line);
            }
            // The duration is in whole seconds, so "00125" becomes 125 seconds, which is 2 minutes
            // 5 seconds.
            current.Duration = new TimeSpan((durationNo) * TimeSpan.TicksPerSecond);

            current.CalledNo = called_no;
            current.CallerNo = caller_no;

            current.CondCode = cond_code;
            current.CodeDial = code_dial;
            current.CodeUsed = code_used;
            current.InTRKCode = in_trk_code;
            current.AuthCode = auth_code;
            current.InCRTID = in_crt_id;
            current.OutCRTID = out_crt_id;
            current.IsdnCC = isdn_cc;
            current.PPM = ppm;
            current.AcctCode = acct_code;
            current.AttdConsole = attd_console;
            current.Vdn = vdn;
            return true;
        }
    }
}
