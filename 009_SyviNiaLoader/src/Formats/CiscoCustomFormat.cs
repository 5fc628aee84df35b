/*
 * Reads comma-separated firewall log lines with four leading columns (timestamp, severity, host
 * address, free-text description) into one schema object that Current exposes. Detect accepts a
 * stream whose first line splits into exactly four fields and contains neither ": %" nor "%PIX".
 * Open must run before Parse, since it creates the single schema instance every parsed line writes
 * into; Close releases it.
 */
using System;
using System.IO;
using System.Net;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// This format is for Cisco firewall logs with custom information lines
	/// </summary>
	[FormatInfo("Cisco Firewall", "Cisco Pix Custom Information", "")]
    [FormatSchema(typeof(CiscoPixCustomInfoSchema))]
	[Serializable]
	public class CiscoCustomFormat : TextFormat
	{
        /// <summary>
        /// Created by Open and reused for every line; Parse overwrites its fields in place rather
        /// than building a new object.
        /// </summary>
        private CiscoPixCustomInfoSchema current=null;

		#region Static Methods

		#endregion

		#region Constructors

		#endregion

		#region Protected Methods

		#endregion

		#region Public Methods

		#endregion

		#region Overrides

		public override object Current
		{
			get
			{
				return current;
			}
		}

		public override bool Open()
		{
            current = new CiscoPixCustomInfoSchema();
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
                    // An empty stream makes ReadLine return null, and the exception that follows
                    // is caught below, so detection fails.
                    String line = sr.ReadLine();
                    string[] fields = LoaderSupport.ExtractStrings(line, ",");
                    return (!line.Contains(": %") && !line.Contains("%PIX") && fields.Length == 4);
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

            string[] fields = LoaderSupport.ExtractStrings(line, ",");

            // Fewer than four fields is an error; more are allowed because the description may
            // itself contain commas.
            if (fields.Length < 4)
                return Issues.AddFieldCountIssue(4, fields.Length, line);
            DateTime dt;
            if (!TryDateTime(fields[0], out dt))
                return Issues.AddIssue("DateTime", fields[0], line);
            current.DateTime = dt;
            current.Severity = fields[1];
            IPAddress ip;
            if (!IPAddress.TryParse(fields[2], out ip))
                return Issues.AddIssue("Host", fields[2], line);
            current.Host = ip;
            String description = fields[3];
            // Fields past the fourth are rejoined with commas, e.g. a split giving "Deny tcp" and
            // "src" at indexes 3 and 4 yields the description "Deny tcp,src".
            if (fields.Length > 4)
                for (int i = 4; i < fields.Length; i++)
                    description += "," + fields[i];
            current.EventDescription = description;
            return true;
        }
		#endregion


	}
}
