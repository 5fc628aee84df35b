/*
 * Holds one detected conflict between two profile entries. Each side names a profile by its index
 * in Analyzer.Profiles, says whether its keyword is an include or an exclude, and gives the
 * keyword itself. It also carries a display description and an enabled flag, which the
 * troubleshooting list clears when a problem is ignored.
 */
namespace SyviNia.Analyzer.Display {
	public class ProblemProfile {
		private ProfileProblemType problemType;
		/// <summary>
		/// Indexes into Analyzer.Profiles, where -1 means no profile on that side; Profile1Name and
		/// Profile2Name turn -1 into an empty string instead of indexing.
		/// </summary>
		private int profile1, profile2;
		/// <summary>
		/// Tells whether keyword1 or keyword2 is an include or an exclude entry in its profile; the
		/// resolve form matches on these when pruning related problems.
		/// </summary>
		private IncludeExclude ie1, ie2;
		private string keyword1, keyword2;
		private string description;
		private bool enabled;

		public ProblemProfile() { }

		public ProblemProfile(ProfileProblemType problemType, int profile1, int profile2, IncludeExclude ie1, IncludeExclude ie2, string keyword1, string keyword2, string description, bool enabled) {
			this.problemType = problemType;
			this.profile1 = profile1;
			this.profile2 = profile2;
			this.ie1 = ie1;
			this.ie2 = ie2;
			this.keyword1 = keyword1;
			this.keyword2 = keyword2;
			this.description = description;
			this.enabled = enabled;
		}

		public ProfileProblemType ProblemType {
			get { return problemType; }
			set { problemType = value; }
		}

		public int Profile1 {
			get { return profile1; }
			set { profile1 = value; }
		}

		public int Profile2 {
			get { return profile2; }
			set { profile2 = value; }
		}

		public IncludeExclude IncludeExclude1 {
			get { return ie1; }
			set { ie1 = value; }
		}

		public IncludeExclude IncludeExclude2 {
			get { return ie2; }
			set { ie2 = value; }
		}

		public string Keyword1 {
			get { return keyword1; }
			set { keyword1 = value; }
		}

		public string Keyword2 {
			get { return keyword2; }
			set { keyword2 = value; }
		}

		public string Description {
			get { return description; }
			set { description = value; }
		}

		public bool Enabled {
			get { return enabled; }
			set { enabled = value; }
		}

		public string Profile1Name() {
			if (profile1 != -1) return SyviNia.Analyzer.Analyzer.Profiles[profile1].Name;
			return "";
		}

		public string Profile2Name() {
			if (profile2 != -1) return SyviNia.Analyzer.Analyzer.Profiles[profile2].Name;
			return "";
		}

		public object Clone() {
			return new ProblemProfile(problemType, profile1, profile2, IncludeExclude1, IncludeExclude2, keyword1, keyword2, description, enabled);
		}
	}
}
