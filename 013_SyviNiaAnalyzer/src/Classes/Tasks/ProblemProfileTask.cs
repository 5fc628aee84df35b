/*
 * Checks every profile in Analyzer.Profiles for five kinds of include/exclude problems and
 * collects them as ProblemProfile entries. Open must run first, since it resets the counter and
 * creates the list that Process fills and Assign copies into. Close then gives that list to the
 * form. Process counts each profile it finishes, which drives Position and IsActive against
 * Profiles.Count.
 */
using System;
using System.Collections.Generic;
using SyviNia.Analyzer.Display;

namespace SyviNia.Analyzer.Classes.Tasks
{
	public class ProblemProfileTask : Task
	{
		private TShootProfileForm profileForm;
		private List<ProblemProfile> problemList;
		private int profileCount;



		public ProblemProfileTask (TShootProfileForm profileForm)
		{
			this.profileForm = profileForm;
		}


		public override string ImageName
		{
			get { return "ModuleProfiles"; }
		}

		public override string CurrentAction
		{
			get { return ""; }
		}

		public override string Name
		{
			get { return "Troubleshooting Profiles"; }
		}
		/// <summary>
		/// Gives one progress unit per profile, or -1 when there is no profile collection.
		/// </summary>
		protected override long Size
		{
			get { return Analyzer.Profiles != null ? Analyzer.Profiles.Count : -1; }
		}

		/// <summary>
		/// The task drops its reference, so Open must run again before Process or Assign can add
		/// entries.
		/// </summary>
		public override void Close()
		{
			profileForm.ProblemList = problemList;
			problemList = null;
		}
		public override bool IsActive
		{
			get { return base.IsActive && profileCount < Analyzer.Profiles.Count; }
		}
		protected override long Position
		{
			get { return profileCount; }
		}
		/// <summary>
		/// Appends a Clone of each of source's problems and keeps the existing entries, so both
		/// tasks need an open list.
		/// </summary>
		public override void Assign(Task source)
		{
			foreach (ProblemProfile profile in ((ProblemProfileTask)source).problemList)
				problemList.Add((ProblemProfile)profile.Clone());
		}

		public override void Open()
		{
			profileCount = 0;
			problemList = new List<ProblemProfile>();
		}


		public override void Process()
		{
			string notes;
			int j, k, l;

			// The loop starts at profileCount, so a later call continues after the last counted
			// profile, and it stops once State leaves Running.
			for (int i = profileCount; i < Analyzer.Profiles.Count && State == TaskState.Running; i++)
			{
				//check for exact duplicates
				if (State == TaskState.Running)
					for (j = 0; j < Analyzer.Profiles[i].Includes.Count; j++)
						for (k = i + 1; k < Analyzer.Profiles.Count; k++)
							for (l = 0; l < Analyzer.Profiles[k].Includes.Count; l++)
								if (Analyzer.Profiles[i].Includes[j] == Analyzer.Profiles[k].Includes[l])
								{
									// The same include string, compared case-sensitively with ==,
									// appears in profile i and in a later profile k. Starting k at
									// i + 1 reports each pair once: if A and B both include
									// "C:\Data", there is one entry (A, B).
									notes = "Exact Duplicate -- " + Analyzer.Profiles[i].Name + " and " + Analyzer.Profiles[k].Name +
										" both include '" + Analyzer.Profiles[i].Includes[j] + "'.";
									problemList.Add(new ProblemProfile(ProfileProblemType.Exact, i, k, IncludeExclude.Include, IncludeExclude.Include,
										Analyzer.Profiles[i].Includes[j], Analyzer.Profiles[k].Includes[l], notes, true));
								}

				//check for partial duplicates
				if (State == TaskState.Running)
					for (j = 0; j < Analyzer.Profiles[i].Includes.Count; j++)
						for (k = 0; k < Analyzer.Profiles.Count; k++)
							if (k != i)
								for (l = 0; l < Analyzer.Profiles[k].Includes.Count; l++)
									if (Analyzer.Profiles[i].Includes[j].StartsWith(Analyzer.Profiles[k].Includes[l], StringComparison.Ordinal) &&
										Analyzer.Profiles[i].Includes[j] != Analyzer.Profiles[k].Includes[l] &&
										!Analyzer.Profiles[k].Excludes.Contains(Analyzer.Profiles[i].Includes[j]))
									{
										// Profile i's include starts (ordinal) with another
										// profile's different include, unless that profile
										// excludes the exact string. Profiles are tried in both
										// directions. For example, A "C:\Data\Logs" and B
										// "C:\Data" gives (A, B).
										notes = "Partial Duplicate -- " + Analyzer.Profiles[i].Name + " includes '" + Analyzer.Profiles[i].Includes[j] +
											"' and " + Analyzer.Profiles[k].Name + " includes '" + Analyzer.Profiles[k].Includes[l] + "'.";
										problemList.Add(new ProblemProfile(ProfileProblemType.Partial, i, k, IncludeExclude.Include, IncludeExclude.Include,
											Analyzer.Profiles[i].Includes[j], Analyzer.Profiles[k].Includes[l], notes, true));
									}


				//check for include and exclude pairs that share the same file located in the same folder
				if (State == TaskState.Running)
					for (j = 0; j < Analyzer.Profiles[i].Includes.Count; j++)
						for (k = 0; k < Analyzer.Profiles[i].Excludes.Count; k++)
							if (Analyzer.Profiles[i].Includes[j].Contains(Analyzer.Profiles[i].Excludes[k]))
							{
								// An exclude of the same profile appears as a substring anywhere
								// in an include, e.g. include "C:\Data\Logs" with exclude "Logs".
								notes = "Overriding Exclude -- " + Analyzer.Profiles[i].Name + " includes '" + Analyzer.Profiles[i].Includes[j] +
									"' and excludes '" + Analyzer.Profiles[i].Excludes[k] + "'.";
								problemList.Add(new ProblemProfile(ProfileProblemType.OverridingExclude, i, i, IncludeExclude.Include, IncludeExclude.Exclude,
									Analyzer.Profiles[i].Includes[j], Analyzer.Profiles[i].Excludes[k], notes, true));
							}


				//check for Include pairs that contain the same file located in the same folder
				if (State == TaskState.Running)
					for (j = 0; j < Analyzer.Profiles[i].Includes.Count; j++)
						for (k = 0; k < Analyzer.Profiles[i].Includes.Count; k++)
							if (j != k)
								if (Analyzer.Profiles[i].Includes[k].Contains(Analyzer.Profiles[i].Includes[j]))
								{
									// Include j lies inside another include k of the same profile,
									// e.g. "C:\Data" in "C:\Data\Logs". Two identical includes
									// give two entries.
									notes = "Superfluous Include -- " + Analyzer.Profiles[i].Name + " includes '" + Analyzer.Profiles[i].Includes[j] + "' and '" + Analyzer.Profiles[i].Includes[k] + "'.";
									problemList.Add(new ProblemProfile(ProfileProblemType.SuperfluousInclude, i, i, IncludeExclude.Include, IncludeExclude.Include,
										Analyzer.Profiles[i].Includes[j], Analyzer.Profiles[i].Includes[k], notes, true));
								}


				//check for Exclude pairs that contain the same file located in the same folder
				if (State == TaskState.Running)
					for (j = 0; j < Analyzer.Profiles[i].Excludes.Count; j++)
						for (k = 0; k < Analyzer.Profiles[i].Excludes.Count; k++)
							if (j != k)
								if (Analyzer.Profiles[i].Excludes[k].Contains(Analyzer.Profiles[i].Excludes[j]))
								{
									// This is the same substring test, applied to the profile's
									// excludes.
									notes = "Superfluous Exclude -- " + Analyzer.Profiles[i].Name + " excludes '" + Analyzer.Profiles[i].Excludes[j] +
										"' and '" + Analyzer.Profiles[i].Excludes[k] + "'.";
									problemList.Add(new ProblemProfile(ProfileProblemType.SuperfluousExclude, i, i, IncludeExclude.Exclude, IncludeExclude.Exclude,
										Analyzer.Profiles[i].Excludes[j], Analyzer.Profiles[i].Excludes[k], notes, true));
								}
				// Counted only after all the checks for this profile have run.
				profileCount++;
			}
		}
	}
}
