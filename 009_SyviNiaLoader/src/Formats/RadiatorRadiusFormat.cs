/*
 * Parses Radiator RADIUS server log lines of the form "<time>: <events>: <message>" into the
 * OSCRadiusSchema record created by Open. The time is read in C asctime style.
 */
namespace SyviNia.Loader.Formats {
	using System;
	using Schemas;

	[Serializable, FormatInfo("OSC", "Radiator Radius Server", "-"), FormatSchema(typeof(OSCRadiusSchema))]
	public class RadiatorRadiusFormat : TextFormat {		
		protected OSCRadiusSchema current;

		public RadiatorRadiusFormat() {
		}
		public override object Current {
			get {	return current; }
		}
		public override bool Open() {
			current=new OSCRadiusSchema();
			return base.Open();
		}
		public override void Close() {
			base.Close();
			current=null;
		}
		
		public override bool Detect() {
			return true;
		}
		
		protected override bool Parse(string line) {
			// At least two ": " separators are needed; otherwise the line is reported as
			// unsupported.
			if(LoaderSupport.Count(line,": ") < 2)
				return Issues.AddUnsupportedLogLineIssue(line);
			string s1=line.Substring(0, line.IndexOf(": ", StringComparison.Ordinal));
			DateTime dtTemp;
			if (!LoaderSupport.TryCAscTime(s1, out dtTemp))
			    return Issues.AddIssue("DateTime", s1, line);
			
			int pos = line.IndexOf(": ", StringComparison.Ordinal);
			string newline=line.Substring(pos+2, line.Length - (pos+2));
			pos = newline.IndexOf(": ", StringComparison.Ordinal);
			// The message is everything after the second ": ", so it may contain more separators.
			string msg=newline.Substring(pos+2, newline.Length - (pos+2));
			newline=newline.Substring(0, pos);

		    current.DateTime=dtTemp;
			current.Events=newline;
			current.Message=msg;
			return true;
		}
	}
}
