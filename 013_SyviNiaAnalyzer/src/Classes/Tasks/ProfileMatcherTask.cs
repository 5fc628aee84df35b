/*
 * Looks up one search text in every profile and records as MatchProfile entries each profile that
 * includes it exactly, includes part of it, or excludes it. The text is lowered once and stored
 * back, and each stored include or exclude is lowered before comparing. Open creates the list and
 * resets matchCount, Process fills the list and counts profiles, and Close hands the list to the
 * form. Each loop ends early when State leaves Running.
 */
using System;
using System.Collections.Generic;
using SyviNia.Analyzer.Display;

namespace SyviNia.Analyzer.Classes.Tasks
{
    public class ProfileMatcherTask : Task
    {
        private TShootMatchProfileForm profileForm;
        private List<MatchProfile> matchList;
        private int matchCount;
        private string searchText;


        public ProfileMatcherTask(TShootMatchProfileForm profileForm, string searchText)
        {
            this.profileForm = profileForm;
            this.searchText = searchText;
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
            get { return "Troubleshooting Profile Matcher"; }
        }
        protected override long Size
        {
            get { return Analyzer.Profiles != null ? Analyzer.Profiles.Count : -1; }
        }

        /// <summary>
        /// The task drops its reference, so Open must run again before Process or Assign can add
        /// matches.
        /// </summary>
        public override void Close()
        {
            profileForm.MatchList = matchList;
            matchList = null;
        }
        public override bool IsActive
        {
            get { return base.IsActive && matchCount < Analyzer.Profiles.Count; }
        }
        protected override long Position
        {
            get { return matchCount; }
        }
        /// <summary>
        /// Appends clones of source's matches, so both tasks must be open and not yet closed.
        /// </summary>
        public override void Assign(Task source)
        {
            foreach (MatchProfile match in ((ProfileMatcherTask)source).matchList)
                matchList.Add((MatchProfile)match.Clone());
        }

        public override void Open()
        {
            matchCount = 0;
            matchList = new List<MatchProfile>();
        }


        public override void Process()
        {
            // A missing text is reported through Synopsis and leaves the list empty and matchCount
            // at zero.
            if (searchText == "" || searchText == null)
            {
                Synopsis.Add("Search Text value not set correctly.");
                return;
            }

            // This overwrites the field, so the entries and notes below carry the lowered text.
            searchText = searchText.ToLower();

            string notes;
            int k, l;
            bool overriding = false;

            // Scanning restarts at profile zero on every call, and matchCount only counts finished
            // profiles.
            for (int i = 0; i < Analyzer.Profiles.Count; i++)
            {
                if (State != TaskState.Running)
                    break;

                if (!Analyzer.Profiles[i].IsExcluded(searchText))                    // if its excluded, it doesn't match any include parameters
                {
                    if (Analyzer.Profiles[i].IsIncluded(searchText))                 // check for exact match
                    {
                        notes = "Exact match -- " + Analyzer.Profiles[i].Name + " includes " + searchText + ".";
                        // Each stored entry is lowered before comparing it with the lowered text.
                        for (l = 0; l < Analyzer.Profiles[i].Includes.Count; l++)
                            if (Analyzer.Profiles[i].Includes[l].ToLower() == searchText)
                                break;
                        // After the search, l points at the first include equal to the text, and
                        // the entry keeps that include's stored spelling.
                        matchList.Add(new MatchProfile(ProfileMatchType.Match_Exact, i,
                            Analyzer.Profiles[i].Includes[l], searchText, notes));
                    }

                    for (k = 0; k < Analyzer.Profiles[i].Includes.Count; k++)        // check for partial matches
                    {
                        if (State != TaskState.Running)
                            break;

                        // A partial match is a lowered include found inside the text but not equal
                        // to it, e.g. include "C:\Data" for "c:\data\logs\app.txt".
                        if (searchText.Contains(Analyzer.Profiles[i].Includes[k].ToLower()) &&
                            Analyzer.Profiles[i].Includes[k].ToLower() != searchText)
                        {
                            // This is reset for each include, because each partially matched
                            // include gets its own exclude scan.
                            overriding = false;
                            for (l = 0; l < Analyzer.Profiles[i].Excludes.Count; l++)// check if matched include is overwritten by an exclude param
                            {
                                if (State != TaskState.Running)
                                    break;

                                // The first exclude that also occurs in the text replaces the
                                // partial match with a Matched_Exclude entry naming it. With
                                // exclude "Logs", the example above is reported this way, once for
                                // each partially matching include.
                                if (searchText.Contains(Analyzer.Profiles[i].Excludes[l].ToLower()))
                                {
                                    overriding = true;
                                    notes = "Overriding Exclude -- " + Analyzer.Profiles[i].Name + " includes '" + Analyzer.Profiles[i].Includes[k] +
                                        "' and excludes '" + Analyzer.Profiles[i].Excludes[l] + "'.";
                                    matchList.Add(new MatchProfile(ProfileMatchType.Matched_Exclude, i,
                                        Analyzer.Profiles[i].Excludes[l], searchText, notes));
                                    break;
                                }
                            }

                            // Recorded when the exclude scan found no exclude inside the text.
                            if (!overriding)
                            {
                                notes = "Partial match -- " + Analyzer.Profiles[i].Name + " includes '" + Analyzer.Profiles[i].Includes[k] + "'.";
                                matchList.Add(new MatchProfile(ProfileMatchType.Match_Partial, i, Analyzer.Profiles[i].Includes[k], searchText, notes));
                            }
                        }
                    }
                }
                else                                                                // check for exact match of an excludes param
                {
                    // The excluded branch records one entry and tries no partial include matches
                    // for this profile.
                    notes = "Exact exclude match -- " + Analyzer.Profiles[i].Name + " excludes " + searchText + ".";
                    // Each stored exclude is lowered before comparing it with the lowered
                    // search text.
                    for (l = 0; l < Analyzer.Profiles[i].Excludes.Count; l++)
                        if (Analyzer.Profiles[i].Excludes[l].ToLower() == searchText)
                            break;
                    matchList.Add(new MatchProfile(ProfileMatchType.Matched_Exclude, i,
                        Analyzer.Profiles[i].Excludes[l], searchText, notes));
                }

                // Skipped when the outer loop breaks on State, but still reached after the inner
                // loops break.
                matchCount++;
            }
        }
    }
}
