/*
 * Parses tab-separated iPrism security log lines into one IPrismSecurityLogSchema record that Open
 * creates, Parse overwrites line by line and Close releases; Current returns that same instance.
 * Detect accepts a stream whose first line has exactly as many tab-separated columns as the
 * schema. Each line holds a date, an epoch time and a message, and the epoch time takes priority
 * over the date when it parses.
 */
namespace SyviNia.Loader.Formats
{
    using System;
    using SyviNia.Loader.Formats.Schemas;

    [Serializable]
    [FormatInfo("iPrism", "iPrism Security Log", "?3?"), FormatSchema(typeof(IPrismSecurityLogSchema))]
    public class iPrismSecurity : TextFormat
    {
        private SyviNia.Loader.Formats.Schemas.IPrismSecurityLogSchema current;

        public iPrismSecurity()
        {
        }

        public override void Close()
        {
            base.Close();
            this.current = null;
        }

        public override bool Detect()
        {
            IssueCollection issues;
            try
            {
                using (System.IO.StreamReader reader = new System.IO.StreamReader(base.GetStream()))
                {
                    // Only the first line is examined; a null line from an empty stream throws and
                    // is reported through the catch.
                    string[] fields = reader.ReadLine().Split(new char[] { '\t' });
                    this.current = new SyviNia.Loader.Formats.Schemas.IPrismSecurityLogSchema();
                    return (fields.Length == this.current.Count());
                }
            }
            catch (Exception exception)
            {
                issues = base.Issues;
                issues.Add(new Issue(exception));
                return false;
            }
        }

        protected override bool Parse(string line)
        {
            try
            {
                System.DateTime time;
                System.DateTime time2;
                string[] fields = line.Split(new char[] { '\t' });
                // A wrong column count is reported and the line is skipped before any index is
                // read.
                if (fields.Length != this.current.Count())
                {
                    return base.Issues.AddFieldCountIssue(this.current.Count(), fields.Length, line);
                }
                // Column 0 must parse even when column 1 later supplies the time; a bad date
                // rejects the line.
                if (!base.TryDateTime(fields[0], out time))
                {
                    return base.Issues.AddIssue("DateTime", fields[0], line);
                }
                this.current.DateTime = time;
                // If field 1 is not a valid epoch value, the record keeps the DateTime from field 0.
                if (LoaderSupport.TryParseUnixTime(fields[1], out time2))
                {
                    // A valid epoch value in field 1 replaces the DateTime set from field 0.
                    this.current.DateTime = time2;
                }
                // The message is stored as-is; a tab inside it would have changed the column count
                // and rejected the line above.
                this.current.Message = fields[2];
                return true;
            }
            catch (Exception exception)
            {
                base.Issues.Add(new Issue(exception, line));
                return false;
            }
        }

        public override bool Open()
        {
            // Parse writes into this instance, so Open has to run before the first Parse.
            this.current = new SyviNia.Loader.Formats.Schemas.IPrismSecurityLogSchema();
            return base.Open();
        }

        public override object Current
        {
            get
            {
                return this.current;
            }
        }
    }
}
