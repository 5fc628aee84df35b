/*
 * Scans one alias for values that overlap between its entries and hands the findings to a
 * troubleshooting form. Open creates an empty problem list, a single Process call compares every
 * ordered pair of distinct entries and marks the task finished, and Close assigns the list to the
 * form and drops the task's reference. Identical values become Exact problems; for string aliases
 * with wildcards, glob values are compared with other values after trimming wildcard characters
 * from both ends, and for subnet aliases a range covering another becomes Partial. CheckAndAdd
 * keeps a finding whose mirror-image description is already listed from appearing twice.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SyviNia.Analyzer.Display;
using SyviNia.Common;
using SyviNia.Library;
using System.Diagnostics;

#endregion

namespace SyviNia.Analyzer.Classes.Tasks
{
    public class ProblemSelectedAliasTask
        : Task
    {
        #region Fields

        /// <summary>
        /// Form that receives the problem list in Close.
        /// </summary>
        private TShootAliasForm aliasForm;
        /// <summary>
        /// Findings collected during Process; the list exists only between Open and Close.
        /// </summary>
        private List<ProblemAlias> problemList;
        private Alias alias;
        /// <summary>
        /// Set when Process returns, which makes IsActive false so the single pass is not repeated.
        /// </summary>
        private bool finished;
        /// <summary>
        /// Index of the left-hand entry being compared, exposed as Position for progress.
        /// </summary>
        private long position = 0;
        private string currentAction = "";

        #endregion

        #region Constructors and instance handling

        public ProblemSelectedAliasTask(TShootAliasForm aliasForm, Alias alias)
            : base()
        {
            this.aliasForm = aliasForm;
            this.alias = alias;
        }

        #endregion

        #region Task implementation

        public override string ImageName
        {
            get
            {
                return "ModuleAliases";
            }
        }

        public override string CurrentAction
        {
            get
            {
                return currentAction;
            }
        }

        public override string Name
        {
            get
            {
                return "Troubleshooting Selected Alias";
            }
        }

        public override void Open()
        {
            // Initialise the problem list as empty 
            finished = false;
            problemList = new List<ProblemAlias>();
        }

        public override void Close()
        {
            // Pass the problems found back to the trobleshoot form
            aliasForm.ProblemList = problemList;
            // After this the task holds no list, so a closed task can no longer serve as the
            // source for Assign.
            problemList = null;
        }

        public override bool IsActive
        {
            get
            {
                return base.IsActive && !finished;
            }
        }

        protected override long Position
        {
            get
            {
                return position;
            }
        }

        public override void Assign(Task source)
        {
            // Appends clones of the source's findings to this task's list, so Open must have run
            // on this task and the source must not be closed yet; items already present are kept.
            foreach (ProblemAlias newProblem in ((ProblemSelectedAliasTask)source).problemList)
            {
                problemList.Add((ProblemAlias)newProblem.Clone());
            }
        }

        public override void Process()
        {
            // For each alias entry pair...
            //   See if the two entries contains anything simlar (Partial)
            //   If they do, add that value to the list with a value of Partial

            AliasType type;

            AliasEntry entryLeft;
            AliasEntry entryRight;

            string valueLeft;
            string valueRight;
            string trimmedRight;

            string tempStringLeft;
            string tempStringRight;

            Subnet subnet;
            Subnet testSubnet;

            System.Net.IPAddress tempIPAddress;

            string description;

            // Figure out the type of the alias.
            type = (alias is StringAlias) ? AliasType.String : AliasType.Subnet;

            // Position of the alias in Analyzer.Aliases, stored in every ProblemAlias together
            // with the two entry indexes.
            int aliasIndex = Analyzer.Aliases.IndexOf(alias);


            // Determine if the alias is string based
            bool isStringAlias = alias is StringAlias;

            string generalAction = "Troubleshooting alias " + alias.Name + "...";
            System.Diagnostics.Trace.WriteLine(generalAction);
            // A stop is seen only through State; once it is no longer Running the loops keep
            // counting but skip their comparisons, and finished is still set.
            if (State == TaskState.Running)
            {
                // Every ordered pair (i, j) with i different from j is visited, so each pair of
                // entries is compared in both directions; n entries give n × (n − 1) passes, each
                // multiplied by the values compared.
                for (int i = 0; i < alias.Entries.Count; i++)
                {
                    // i is zero-based, so the first pass reports Processing 0 of n.
                    currentAction = String.Format(generalAction + " Processing {0:n0} of {1:n0}...", i, alias.Entries.Count);
                    position = i;
                    entryLeft = alias.Entries[i];
                    for (int j = 0; j < alias.Entries.Count; j++)
                    {
                        if (i == j)
                            continue; // Skip self matching
                        entryRight = alias.Entries[j];
                        if (State == TaskState.Running)
                        {
                            for (int k = 0; k < entryLeft.Values.Count; k++)
                            {
                                // tempStringRight holds the k-th value of the left entry; it is
                                // the value tested against the right entry below.
                                tempStringRight = entryLeft.Values[k].ToString();
                                // An identical value in two entries is Exact. The mirror text
                                // passed to CheckAndAdd stops the reverse pass repeating it: for
                                // entries A and B sharing x, pass (A, B) adds "A and B both
                                // contain x", and pass (B, A) finds that text as its check
                                // description and is skipped.
                                if (entryRight.ContainsValue(tempStringRight))
                                {
                                    description = "In " + alias.Name + ", " + entryLeft.Key + " and " + entryRight.Key
                                        + " both contain " + tempStringRight.ToLower() + ".";
                                    CheckAndAdd(
                                        new ProblemAlias(AliasProblemType.Exact, aliasIndex, i, j,
                                            tempStringRight, tempStringRight, description, true, type),
                                        "In " + alias.Name + ", " + entryRight.Key + " and " + entryLeft.Key
                                        + " both contain " + tempStringRight.ToLower() + ".");
                                }

                                if (State == TaskState.Running)
                                {
                                    if (isStringAlias)
                                    {
                                        StringAlias sAlias = (StringAlias)alias;

                                        // Wildcard matching runs only when the alias allows
                                        // wildcards and the left value is itself a glob; otherwise
                                        // a string alias gets only the exact check above.
                                        if (sAlias.Wildcards)
                                        {
                                            if (GlobCompiler.IsGlob(tempStringRight))
                                            {

                                                // For every value in the right side
                                                for (int l = 0; l < entryRight.Values.Count; l++)
                                                {
                                                    if (State == TaskState.Running)
                                                    {
                                                        valueRight = entryRight.Values[l].ToString();
                                                        // Values equal apart from case are skipped here,
                                                        // leaving them to the exact check above.
                                                        if (!tempStringRight.ToLower().Equals(valueRight.ToLower()))
                                                        {
                                                            // Both values are lower-cased and stripped of
                                                            // leading and trailing '*' and '?', leaving a
                                                            // literal core: "*abc*" and "abc*" both become
                                                            // "abc". Wildcards inside the text stay.
                                                            valueLeft = tempStringRight.ToLower().Trim(new char[] { '*', '?' });
                                                            trimmedRight = valueRight.ToLower().Trim(new char[] { '*', '?' });

                                                            // If the left core contains the right core, the
                                                            // right value may be the broader pattern; otherwise
                                                            // the else branch tests whether the left pattern
                                                            // covers a literal right value.
                                                            if (valueLeft.Contains(trimmedRight))
                                                            {
                                                                // Equal cores after trimming, as with "*abc*"
                                                                // against "abc*", are reported as Exact through
                                                                // CheckAndAdd.
                                                                if (valueLeft.Equals(trimmedRight))
                                                                {
                                                                    description = "In " + alias.Name + ", " + entryLeft.Key + " contains " + tempStringRight.ToLower()
                                                                        + " and " + entryRight.Key + " contains " + valueRight + ".";
                                                                    CheckAndAdd(
                                                                        new ProblemAlias(AliasProblemType.Exact, aliasIndex, i, j,
                                                                        tempStringRight, valueRight, description, true, AliasType.String),
                                                                        "In " + alias.Name + ", " + entryRight.Key + " contains " + valueRight
                                                                        + " and " + entryLeft.Key + " contains " + tempStringRight.ToLower() + ".");
                                                                }
                                                                else if (GlobCompiler.IsGlob(valueRight))
                                                                {
                                                                    if (valueRight.StartsWith("*", StringComparison.Ordinal) || valueRight.StartsWith("?", StringComparison.Ordinal))
                                                                    {
                                                                        if (valueRight.EndsWith("*", StringComparison.Ordinal) || valueRight.EndsWith("?", StringComparison.Ordinal))
                                                                        {
                                                                            // This repeats the outer Contains test, so a right
                                                                            // pattern with wildcards at both ends always records
                                                                            // a Partial here.
                                                                            if (valueLeft.Contains(trimmedRight))
                                                                            {
                                                                                description = "In " + alias.Name + ", " + entryLeft.Key + " contains " + tempStringRight.ToLower()
                                                                                    + " and " + entryRight.Key + " contains " + valueRight + ".";
                                                                                // Partial findings are appended directly, without
                                                                                // the mirror-description check, so the reverse pass
                                                                                // can record its own finding for the same pair.
                                                                                problemList.Add(
                                                                                    new ProblemAlias(AliasProblemType.Partial, aliasIndex, i, j,
                                                                                    tempStringRight, valueRight, description, true, AliasType.String)
                                                                                    );
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            // Example: left "*xabc" has core "xabc" and right
                                                                            // "*abc" has core "abc"; "xabc" ends with "abc", so
                                                                            // a Partial is added.
                                                                            if (valueLeft.EndsWith(trimmedRight, StringComparison.Ordinal))
                                                                            {
                                                                                description = "In " + alias.Name + ", " + entryLeft.Key + " contains " + tempStringRight.ToLower()
                                                                                    + " which matches the wildcard " + valueRight.ToLower() + " from "
                                                                                    + entryRight.Key + ".";
                                                                                problemList.Add(
                                                                                    new ProblemAlias(AliasProblemType.Partial, aliasIndex, i, j,
                                                                                    tempStringRight, valueRight, description, true, AliasType.String)
                                                                                    );
                                                                            }
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        // Trailing wildcard only: left "abcx*" (core "abcx")
                                                                        // against right "abc*" (core "abc") qualifies
                                                                        // because "abcx" starts with "abc".
                                                                        if ((valueRight.EndsWith("*", StringComparison.Ordinal) || valueRight.EndsWith("?", StringComparison.Ordinal)) && valueLeft.StartsWith(trimmedRight, StringComparison.Ordinal))
                                                                        {
                                                                            description = "In " + alias.Name + ", " + entryLeft.Key + " contains " + tempStringRight.ToLower()
                                                                                + " which matches the wildcard " + valueRight.ToLower() + " from " + entryRight.Key + ".";
                                                                            problemList.Add(
                                                                                new ProblemAlias(AliasProblemType.Partial, aliasIndex, i, j,
                                                                                tempStringRight, valueRight, description, true, AliasType.String)
                                                                                );
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // Here the left core does not contain the right
                                                                // core, so only a literal right value is tested
                                                                // against the left pattern; a glob right value adds
                                                                // nothing in this branch.
                                                                if (!GlobCompiler.IsGlob(valueRight))
                                                                {
                                                                    if (tempStringRight.StartsWith("*", StringComparison.Ordinal) || tempStringRight.StartsWith("?", StringComparison.Ordinal))
                                                                    {
                                                                        if (tempStringRight.EndsWith("*", StringComparison.Ordinal) || tempStringRight.EndsWith("?", StringComparison.Ordinal))
                                                                        {
                                                                            // Wildcards at both ends of the left value: any
                                                                            // right value whose lower-cased text contains the
                                                                            // left core matches.
                                                                            if (trimmedRight.Contains(valueLeft))
                                                                            {
                                                                                description = "In " + alias.Name + ", " + entryLeft.Key + " contains " + tempStringRight.ToLower()
                                                                                    + " which matches via wildcard " + valueRight + " in " + entryRight.Key + ".";
                                                                                problemList.Add(
                                                                                    new ProblemAlias(AliasProblemType.Partial, aliasIndex, i, j,
                                                                                    tempStringRight, valueRight, description, true, AliasType.String)
                                                                                    );
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            // Leading wildcard only: left "*net" has core "net",
                                                                            // and right "subnet" ends with "net", so a Partial
                                                                            // is added.
                                                                            if (trimmedRight.EndsWith(valueLeft, StringComparison.Ordinal))
                                                                            {
                                                                                description = "In " + alias.Name + ", " + entryLeft.Key + " contains " + tempStringRight.ToLower()
                                                                                    + " which matches via wildcard " + valueRight + " in " + entryRight.Key + ".";
                                                                                problemList.Add(
                                                                                    new ProblemAlias(AliasProblemType.Partial, aliasIndex, i, j,
                                                                                    tempStringRight, valueRight, description, true, AliasType.String)
                                                                                    );
                                                                            }
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        // Trailing wildcard only: left "sub*" matches a
                                                                        // right value starting with "sub". A left glob with
                                                                        // wildcards only inside its text passes none of
                                                                        // these tests.
                                                                        if ((tempStringRight.EndsWith("*", StringComparison.Ordinal) || tempStringRight.EndsWith("?", StringComparison.Ordinal)) && trimmedRight.StartsWith(valueLeft, StringComparison.Ordinal))
                                                                        {
                                                                            description = "In " + alias.Name + ", " + entryLeft.Key + " contains " + tempStringRight.ToLower()
                                                                                + " which matches via wildcard " + valueRight + " in " + entryRight.Key + ".";
                                                                            problemList.Add(
                                                                                new ProblemAlias(AliasProblemType.Partial, aliasIndex, i, j,
                                                                                tempStringRight, valueRight, description, true, AliasType.String)
                                                                                );
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else // SubNet alias
                                    {
                                        // Subnet alias: the left value is parsed and passed
                                        // through Subnet.Get with its own mask length; that result
                                        // is the reference compared for each right value.
                                        subnet = Subnet.ParseAdvanced(tempStringRight);
                                        tempIPAddress = Subnet.Get(subnet.Address, subnet.MaskLength);

                                        for (int l = 0; l < entryRight.Values.Count; l++)
                                        {
                                            tempStringLeft = entryRight.Values[l].ToString();
                                            testSubnet = Subnet.ParseAdvanced(tempStringLeft);
                                            // A right value matches when Subnet.Get gives the same
                                            // result for its address under the left mask length
                                            // and its own mask is at least as long: a /8 left
                                            // against a /24 right passes the length test, a /24
                                            // left against a /8 right does not.
                                            if (Subnet.Get(testSubnet.Address, subnet.MaskLength).Equals(tempIPAddress) && subnet.MaskLength <= testSubnet.MaskLength)
                                            {
                                                description = "In " + alias.Name + ", " + entryLeft.Key + " contains " + tempStringRight.ToLower()
                                                    + " and " + entryRight.Key + " contains " + tempStringLeft + ".";
                                                // Only nested or equal ranges reach here, and for
                                                // equal ranges in two entries the reverse pass
                                                // builds exactly this check text, so the pair is
                                                // recorded once.
                                                CheckAndAdd(
                                                    new ProblemAlias(AliasProblemType.Partial, aliasIndex, i, j,
                                                    tempStringRight, tempStringLeft, description, true, AliasType.Subnet),
                                                    "In " + alias.Name + ", " + entryRight.Key + " contains " + tempStringLeft
                                                    + " and " + entryLeft.Key + " contains " + tempStringRight.ToLower() + ".");
                                            }
                                        }
                                    }
                                } // State still Running
                            }
                        }
                    }
                }
            }

            // Set even when the run was stopped partway, so a stopped run ends with whatever was
            // found so far.
            finished = true;
        }
        /// <summary>
        /// Adds newProblemAlias unless some listed problem already has checkDescription as its
        /// description. Callers pass the text the reverse comparison would produce, so a symmetric
        /// finding appears once. The scan is linear and does not stop at the first match.
        /// </summary>
        private void CheckAndAdd(ProblemAlias newProblemAlias, string checkDescription)
        {
            bool found = true;
            foreach (ProblemAlias existingProblemAlias in problemList)
            {
                // string.Equals here is an ordinal, case-sensitive comparison, so the texts must
                // match exactly.
                if (existingProblemAlias.Description.Equals(checkDescription))
                {
                    found = false;
                }
            }

            if (found)
            {
                problemList.Add(newProblemAlias);
            }
        }
        #endregion
    }
}
