/*
 * Scans every alias for entries that overlap. It finds the same value in two entries, string
 * values that match through * and ? wildcards, and subnet values that line up under one another's
 * mask length. Each overlap becomes a ProblemAlias in problemList. Open must run before Process,
 * and Close hands the list to the troubleshooting form. aliasCount drives Position and IsActive
 * for progress reporting. State is checked at each loop level, so a stopped task skips the
 * remaining comparisons.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;
using SyviNia.Analyzer.Display;

namespace SyviNia.Analyzer.Classes.Tasks
{
  public class ProblemAliasTask : Task
  {
    /// <summary>
    /// The form that receives the finished problem list in Close.
    /// </summary>
    private TShootAliasForm aliasForm;
    /// <summary>
    /// Created in Open, handed to the form and dropped in Close.
    /// </summary>
    private List<ProblemAlias> problemList;
    /// <summary>
    /// Aliases processed so far; reported as Position and compared with the alias count in
    /// IsActive.
    /// </summary>
    private int aliasCount;
    /// <summary>
    /// Progress text shown through CurrentAction while Process runs.
    /// </summary>
    private string currentAction = "";

    public ProblemAliasTask(TShootAliasForm aliasForm)
    {
      this.aliasForm = aliasForm;
    }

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
        return "Troubleshooting Aliases";
      }
    }

    protected override long Size
    {
      get
      {
        // Returns -1 when no alias collection exists.
        return Analyzer.Aliases != null ? Analyzer.Aliases.Count : -1;
      }
    }

    /// <summary>
    /// After the handover, the task keeps no reference, so the list belongs to the form.
    /// </summary>
    public override void Close()
    {
      aliasForm.ProblemList = problemList;
      
      problemList = null;
    }

    public override bool IsActive
    {
      get
      {
        // The task stays active only while the base says so and some alias is still unprocessed.
        return base.IsActive && aliasCount < Analyzer.Aliases.Count;
      }
    }

    protected override long Position
    {
      get
      {
        return aliasCount;
      }
    }

    /// <summary>
    /// Appends clones of the source's problems to this task's list, so Open must already have
    /// created problemList.
    /// </summary>
    public override void Assign(Task source)
    {
      foreach (ProblemAlias pA in ((ProblemAliasTask)source).problemList)
      {
        problemList.Add((ProblemAlias)pA.Clone());
      }
    }

    /// <summary>
    /// Resets the counter and starts an empty list; this must precede Process and Assign.
    /// </summary>
    public override void Open()
    {
      aliasCount = 0;
      problemList = new List<ProblemAlias>();
    }

    /// <summary>
    /// For each alias, every ordered pair of distinct entries is visited, and each value of the
    /// first entry is tested against the second. Work grows with the square of the entry count, and
    /// each pair is seen in both directions, which is why descriptions are checked in reverse.
    /// </summary>
    public override void Process()
    {
      for (int i = 0; i < Analyzer.Aliases.Count; i++)
      {
        Alias alias = Analyzer.Aliases[i];
        bool sAlias = alias is StringAlias; // store this logical equality to avoid checking the reference later - possible speed increases

        // assign the alias type
        AliasType aliasType = alias is StringAlias ? AliasType.String : AliasType.Subnet;
        
        Trace.WriteLine(string.Format("Troubleshooting alias {0}...", alias.Name));
        
        // When the state is not Running, the inner work is skipped, but aliasCount still counts
        // each alias, so the outer loop runs to its end quickly.
        if (State == TaskState.Running)
        {
          // this is a comparison of the problem alias entries to each other
          for (int valueEntry = 0; valueEntry < alias.Entries.Count; valueEntry++)
          {
            // valueEntry is zero-based, so the first entry of five shows "Processing 0 of 5".
            currentAction = string.Format("Troubleshooting {0}... Processing {1:n0} of {2:n0}...", alias.Name, valueEntry, alias.Entries.Count);
            AliasEntry aEntry = alias.Entries[valueEntry];

            if (State == TaskState.Running)
            {
              for (int checkEntry = 0; checkEntry < alias.Entries.Count; checkEntry++) // we are looping again to check the values against each other
              {
                if (valueEntry != checkEntry)
                {
                  if (State == TaskState.Running)
                  {
                    AliasEntry bEntry = alias.Entries[checkEntry];

                    for (int a = 0; a < aEntry.Values.Count; a++) // iterate each alias by their value
                    {
                      // check to see if both contain the same value string
                      string strValueA = aEntry.Values[a].ToString();
                      if (bEntry.ContainsValue(strValueA))
                      {
                        // this gets reversed because of the way that we use it in the method
                        string desc2 = "In " + alias.Name + ", " + aEntry.Key + " and " + bEntry.Key + " both contain " + strValueA.ToLower() + ".";
                        // Pair (A,B) adds "A and B both contain v" and checks for "B and A both
                        // contain v". When the pair comes back as (B,A), its check text equals the
                        // stored one, so it is not added twice.
                        CheckAndAdd(new ProblemAlias(AliasProblemType.Exact, i, valueEntry, checkEntry, strValueA, strValueA, desc2, true, aliasType), "In " + alias.Name + ", " + bEntry.Key + " and " + aEntry.Key + " both contain " + strValueA.ToLower() + ".");
                      }

                      if (State == TaskState.Running)
                      {
                        
                        // check to see if this is a string matching alias
                        if (sAlias)
                        {
                          StringAlias sAliasFromAlias = (StringAlias)alias;

                          // Wildcard comparisons run only when the alias allows wildcards and A's
                          // value is itself a glob; otherwise a string alias gets only the
                          // exact-value check above.
                          if (sAliasFromAlias.Wildcards == true && GlobCompiler.IsGlob(strValueA))
                          {
                            for (int b = 0; b < bEntry.Values.Count; b++)
                            {
                              if (State == TaskState.Running)
                              {
                                // Each B value is compared case-insensitively, and equal strings
                                // are left to the exact check above.
                                string strValueB = bEntry.Values[b].ToString();
                                
                                // is the string not equal, possibly a wildcard match
                                if (!strValueA.ToLower().Equals(strValueB.ToLower()))
                                {
                                  // the filters are used to create two new strings for checking a potential conflict
                                  string strFilteredA = strValueA.ToLower().Trim(new char[] { '*', '?' });
                                  // Trim strips only leading and trailing * and ?, e.g. "*mail*"
                                  // gives "mail", while a ? inside a value is kept.
                                  string strFilteredB = strValueB.ToLower().Trim(new char[] { '*', '?' });
                                  
                                  // This branch handles A's core containing B's core, e.g. A
                                  // "*webmail*" and B "*mail" give "webmail" and "mail".
                                  if (strFilteredA.Contains(strFilteredB))
                                  {
                                    // Equal cores with different raw text, e.g. "*web*" and
                                    // "web*", count as Exact and go through the
                                    // reversed-description check.
                                    if (strFilteredA.Equals(strFilteredB) == true)
                                    {
                                      // exact match problem
                                      string desc = "In " + alias.Name + ", " + aEntry.Key + " contains " + strValueA.ToLower() + " and " + bEntry.Key + " contains " + strValueB + ".";
                                      CheckAndAdd(new ProblemAlias(AliasProblemType.Exact, i, valueEntry, checkEntry, strValueA, strValueB, desc, true, AliasType.String), "In " + alias.Name + ", " + bEntry.Key + " contains " + strValueB + " and " + aEntry.Key + " contains " + strValueA.ToLower() + ".");
                                    }
                                    else if (GlobCompiler.IsGlob(strValueB))
                                    {
                                      // wildstar match check
                                      if (strValueB.StartsWith("*", StringComparison.Ordinal) == true || strValueB.StartsWith("?", StringComparison.Ordinal) == true)
                                      {
                                        // When B has wildcards at both ends, any A core containing
                                        // B's core is a Partial problem.
                                        if (strValueB.EndsWith("*", StringComparison.Ordinal) == true || strValueB.EndsWith("?", StringComparison.Ordinal) == true)
                                        {
                                          if (strFilteredA.Contains(strFilteredB))
                                          {
                                            string desc = "In " + alias.Name + ", " + aEntry.Key + " contains " + strValueA.ToLower() + " and " + bEntry.Key + " contains " + strValueB + ".";
                                            problemList.Add(new ProblemAlias(AliasProblemType.Partial, i, valueEntry, checkEntry, strValueA, strValueB, desc, true, AliasType.String));
                                          }
                                        }
                                        else
                                        {                                    
                                          // When B is wild only at its start, A's core must end
                                          // with B's core, e.g. "webmail" ends with "mail" for B
                                          // "*mail".
                                          if (strFilteredA.EndsWith(strFilteredB, StringComparison.Ordinal))
                                          {
                                            string desc = "In " + alias.Name + ", " + aEntry.Key + " contains " + strValueA.ToLower() + " which matches the wildcard " + strValueB.ToLower() + " from " + bEntry.Key + ".";
                                            problemList.Add(new ProblemAlias(AliasProblemType.Partial, i, valueEntry, checkEntry, strValueA, strValueB, desc, true, AliasType.String));
                                          }
                                        }
                                      }
                                      else if (strValueB.EndsWith("*", StringComparison.Ordinal) == true || strValueB.EndsWith("?", StringComparison.Ordinal) == true)
                                      {
                                        // When B is wild only at its end, A's core must start with
                                        // B's, e.g. "webmail" against B "mail*" fails and adds
                                        // nothing.
                                        if (strFilteredA.StartsWith(strFilteredB, StringComparison.Ordinal))
                                        {
                                          string desc = "In " + alias.Name + ", " + aEntry.Key + " contains " + strValueA.ToLower() + " which matches the wildcard " + strValueB.ToLower() + " from " + bEntry.Key + ".";
                                          problemList.Add(new ProblemAlias(AliasProblemType.Partial, i, valueEntry, checkEntry, strValueA, strValueB, desc, true, AliasType.String));
                                        }
                                      }
                                    }
                                  }
                                  else
                                  {
                                    // not a domain match, but may match via wildcard matching properties.
                                    if (GlobCompiler.IsGlob(strValueB) == false)
                                    {
                                      // When B is a plain value and does not contain A's core, A's
                                      // own wildcards decide whether B matches it.
                                      if (strValueA.StartsWith("*", StringComparison.Ordinal) == true || strValueA.StartsWith("?", StringComparison.Ordinal) == true)
                                      {
                                        if (strValueA.EndsWith("*", StringComparison.Ordinal) == true || strValueA.EndsWith("?", StringComparison.Ordinal) == true)
                                        {
                                          // When A has wildcards at both ends, B's text must
                                          // contain A's core.
                                          if (strFilteredB.Contains(strFilteredA))
                                          {
                                            string desc = "In " + alias.Name + ", " + aEntry.Key + " contains " + strValueA.ToLower() + " which matches via wildcard " + strValueB + " in " + bEntry.Key + ".";
                                            problemList.Add(new ProblemAlias(AliasProblemType.Partial, i, valueEntry, checkEntry, strValueA, strValueB, desc, true, AliasType.String));
                                          }
                                        }
                                        else
                                        {
                                          // When A is wild only at its start, B must end with A's
                                          // core, e.g. A "*mail" and B "webmail" give a Partial
                                          // problem. These Partial entries are added directly,
                                          // without the reverse check.
                                          if (strFilteredB.EndsWith(strFilteredA, StringComparison.Ordinal))
                                          {
                                            string desc = "In " + alias.Name + ", " + aEntry.Key + " contains " + strValueA.ToLower() + " which matches via wildcard " + strValueB + " in " + bEntry.Key + ".";
                                            problemList.Add(new ProblemAlias(AliasProblemType.Partial, i, valueEntry, checkEntry, strValueA, strValueB, desc, true, AliasType.String));
                                          }
                                        }
                                      }
                                      else if (strValueA.EndsWith("*", StringComparison.Ordinal) == true || strValueA.EndsWith("?", StringComparison.Ordinal) == true)
                                      {                                   
                                        // When A is wild only at its end, B must start with A's
                                        // core, e.g. A "web*" and B "website".
                                        if (strFilteredB.StartsWith(strFilteredA, StringComparison.Ordinal))
                                        {
                                          string desc = "In " + alias.Name + ", " + aEntry.Key + " contains " + strValueA.ToLower() + " which matches via wildcard " + strValueB + " in " + bEntry.Key + ".";
                                          problemList.Add(new ProblemAlias(AliasProblemType.Partial, i, valueEntry, checkEntry, strValueA, strValueB, desc, true, AliasType.String));
                                        }
                                      }
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }
                        else
                        {
                          // subnet match
                          Subnet aSubnet = Subnet.ParseAdvanced(strValueA.ToString());
                          // Every value in a subnet alias is parsed with ParseAdvanced, and nA is
                          // A's address taken through Subnet.Get at A's own mask length.
                          IPAddress nA = Subnet.Get(aSubnet.Address, aSubnet.MaskLength);
                            
                          for (int b = 0; b < bEntry.Values.Count; b++) // check to see if the values mask
                          {
                            if (State == TaskState.Running)
                            {
                              Subnet bSubnet = Subnet.ParseAdvanced(bEntry.Values[b].ToString());

                              // B's address is taken through Subnet.Get at A's mask length and
                              // compared with nA. A's mask must also be no longer than B's, so A
                              // /16 against B /24 can match in this direction while the reverse
                              // pair cannot.
                              if (Subnet.Get(bSubnet.Address, aSubnet.MaskLength).Equals(nA) && aSubnet.MaskLength <= bSubnet.MaskLength)
                              {
                                string desc = "In " + alias.Name + ", " + aEntry.Key + " contains " + strValueA.ToLower() + " and " + bEntry.Key + " contains " + bEntry.Values[b] + ".";
                                // Identical subnets produce mirrored texts in both directions, so
                                // the reverse check keeps one of them.
                                CheckAndAdd(new ProblemAlias(AliasProblemType.Partial, i, valueEntry, checkEntry, strValueA, bEntry.Values[b].ToString(), desc, true, AliasType.Subnet), "In " + alias.Name + ", " + bEntry.Key + " contains " + bEntry.Values[b] + " and " + aEntry.Key + " contains " + strValueA.ToLower() + ".");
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
          }
        }
        
        // Counts the alias even when the task was stopped partway, so Position reaches Size.
        aliasCount++;
      }
    }

    /// <summary>
    /// This checks for an identical description or reversed description in the list before
    /// adding it.
    /// </summary>
    /// <param name="newProblemAlias">The new problem alias to add</param>
    /// <param name="checkDescription">The check description.</param>
    private void CheckAndAdd(ProblemAlias newProblemAlias, string checkDescription)
    {
      // Every existing problem is scanned, so each add costs a full pass over the list.
      bool result = true;
      foreach (ProblemAlias pA in problemList)
      {
        // The comparison is ordinal and case-sensitive, so only text built the same way counts as
        // a duplicate.
        if (pA.Description.Equals(checkDescription))
        {
          result = false;
        }
      }

      if (result == true)
      {
        problemList.Add(newProblemAlias);
      }
    }
  }
}
