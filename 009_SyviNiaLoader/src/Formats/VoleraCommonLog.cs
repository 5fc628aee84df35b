/*
 * Reads Novell Volera text log lines, each a space-separated record of date, time zone, user,
 * access, category, two rule numbers and a site. Detect reads the stream's first line and accepts
 * the file only if Parse accepts it. Parse fills the current schema and returns true for each
 * well-formed line.
 */
using System;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
 	[Serializable]

	[FormatInfo("Novell Volera", "Volera Text Log", "-")]
	[FormatSchema(typeof(Schemas.NovellVoleraCommonLogSchema))]

 	public class VoleraCommonLog : TextFormat
	{
        public VoleraCommonLog()
		{ }

		protected Schemas.NovellVoleraCommonLogSchema current;

		/// <summary>
		/// Method that gets the current object as shown by the reader for use in the property grid
		/// </summary>
		public override object Current {
			get {
				return current;
			}
		}

		public override bool Open()
		{
			current = new Schemas.NovellVoleraCommonLogSchema();
			return base.Open();
		}

		public override void Close()
		{
			base.Close();
			current = null;
		}

		public override bool Detect()
		{
			try {
				using (System.IO.StreamReader reader = new System.IO.StreamReader(GetStream())) {
					current = new Schemas.NovellVoleraCommonLogSchema();
					return Parse(reader.ReadLine());
				}
			}
			catch(Exception e) {
				Issues.Add(new Issue(e));
				return false;
			}
		}

		protected override bool Parse(string line)
		{
			// The limit of 8 leaves the site, spaces and all, in the last part; fewer than eight
			// parts once blanks are removed is reported.
			string[] s = line.Split(new char[] {' '}, 8);
			s = LoaderSupport.RemoveBlanks(s);
			if (s.Length < 8) {
				return Issues.AddIssue("Fields", line, line);
			}

			DateTime d;
			string dateString = s[0].Trim('[');
			if (!TryDateTime(dateString, "dd/MMM/yyyy:HH:mm:ss", out d)) {
				return Issues.AddIssue("DateTime", dateString, line);
			}
			current.DateTime = d;

			current.TimeOffset = LoaderSupport.GetTimeZone(s[1].Trim('['));
			current.User = s[2];
			current.Access = s[3];
			current.Category = s[4];
			// Each rule stays -1 when its text is not an integer.
			current.RuleOne = -1;
			int i;
			if (int.TryParse(s[5], out i)) {
				current.RuleOne = i;
			}
			current.RuleTwo = -1;

			if (int.TryParse(s[6], out i)) {
				current.RuleTwo = i;
			}
			string aField = s[7];
			string aShortSiteName = s[7];
			string ConnQuality = "";
			// A site ending in ')' has its last parenthesised part split off, so "host/p (x)"
			// gives "host/p", dropping the space before '('.
			if (aField.LastIndexOf(')') == aField.Length - 1) {
				aShortSiteName = aField.Substring(0, aField.LastIndexOf('(') - 1);
				ConnQuality = aField.Substring(aField.LastIndexOf('('));
			}
			current.Site = WebAddress.Parse(aShortSiteName);
			current.ShortSiteName = aShortSiteName;
			current.Size = 0;

			return true;
		}
	}
}
