using System;
using System.IO;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats {

	/// <summary>A parser bringing Snare-Trend IMSS logs to SyviNia.</summary>
	[Serializable]
	[FormatInfoAttribute("Snare", "Trend Micro IMSS", "")]
	[FormatSchema(typeof(SnareTrendIMSSSchema))]
	public class SnareTrendIMSS : TrendMicroIMSS {

		public SnareTrendIMSS(): base() {
			/*  Sat Feb 19 07:34:44 2005 GMT	msgscan	INBOUND	Basic_DEFAULT	mailhost mailhost	10.11.12.15	10.5.28.4	<sender@example.com>	<recipient@example.com>	log_default		1	Known virus (19531: TROJ_FORBOT.A-1)	p13773.0		p13773.1				
			 *  Sat Feb 19 11:34:30 2005 GMT	msgscan	INBOUND	Basic_DEFAULT	mailhost mailhost	10.11.12.15	10.5.28.4	<sender@example.com>	<recipient@example.com>	log_default		Qmail	Qmail	clean	p19573.0		p19573.1						*/
			
		}
		public override bool Open() {
			bool r = base.Open();
			current = new SnareTrendIMSSSchema();
			return r;
		}
		public override bool Detect() {
			// logger is showing (string date) 'GMT'
			try {
				using (StreamReader sr = new StreamReader(GetStream())) {
					string[] line = sr.ReadLine().Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
					// Detection relies on the third tab-separated field holding a date ending in "
					// GMT".
					return ((line[2].Contains(" GMT")));
				}
			} catch (Exception e) {
				Issues.Add(new Issue(e));
				return false;
			}
		}
		/// <summary>
		/// Strips the prefix before the date so the base Trend Micro IMSS parser sees the line
		/// starting at the date.
		/// </summary>
		protected override bool Parse(string line) {
			string[] lvalT = LoaderSupport.ExtractStrings(line, "\t");	//Separate all strings into fields
			string[] lvalS = LoaderSupport.ExtractStrings(lvalT[2], " ");	//Isolate Date components
			// IndexOf finds the first occurrence of the weekday text, so the same text appearing
			// earlier in the line would cut the line in the wrong place.
			line = line.Substring(line.IndexOf(lvalS[0]));	//Trim off anything before the date to allow the TM-Specific processor to work properly
			return base.Parse(line);
		}
	}
}
