using System;
using SyviNia.Library;

namespace SyviNia.Loader {

	[Serializable]
	public class MultiHitsFormat : TextFormat {

		private bool multiHits = false;

		public MultiHitsFormat() : base() {}
        
        public override object Current {
            get {
                return null;
            }
        }

		public bool MultiHits {
			get {
				return multiHits;
			}
			set {
				multiHits = value;
			}
		}

		/// <summary>
		/// Resets the flag so a reopened file starts by reading lines rather than replaying a
		/// pending multi-hit state.
		/// </summary>
		public override bool Open() {
			multiHits = false;
			return base.Open();
		}

		/// <summary>
		/// Called to step forwards to the next line of the current
		/// log file.
		/// </summary>
		/// <returns>True if a line was moved to, False otherwise</returns>
		public override bool More() {
			// While MultiHits is set, no line is read and logLine stays null, yet More still
			// returns true so the caller keeps pulling records from the same line.
			try {
				if (Reader != null) {
					logLine = null;
					if (!MultiHits) {
						logLine = Reader.ReadLine();
					}
					return ((logLine != null) || (MultiHits == true));
				} else {
					return false;
				}
			} catch (Exception e){
				Issues.Add(new Issue(e));
				return false;
			}
		}

		/// <summary>
		/// Used to determine if the current point in the log represents
		/// a hit.  (ie. parsing the activity)
		/// </summary>
		public override bool FoundHit(){
			bool hit;
			this.bytesUsed = 0;
			// A null line still reaches Parse when MultiHits is set. Overrides must accept a null
			// argument in that case.
			if ((logLine != null) || (MultiHits == true)) {
				if (logLine != null) {
					// Bytes are counted only for a real line, so extra records from one line add 0
					// bytes.
					bytesUsed = logLine.Length;
				}
				try {
					hit = Parse(logLine);
				} catch (Exception e){
					// A throwing Parse clears partial record state and logs the line, and the line
					// counts as no hit.
					Clear();
					Issues.Add(new Issue(e,logLine));
					hit = false;
				}
				return (hit);
			} else {
				return false;
			}
		}

		/// <summary>
		/// The base never yields a hit. Subclasses supply the real parsing.
		/// </summary>
		protected override bool Parse(string line) {
			return false;
		}
	}
}
