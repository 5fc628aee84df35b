/*
 * Drops summaries already fixed to one value by the analysis path. It returns a new array and does
 * not change the input.
 */
using SyviNia.Common.Queries;
using SyviNia.Library;
using System.Collections;
using SyviNia.Common;

namespace SyviNia.Vantage.WebModule.Code
{
    public class AnalysisHelper
    {
        public static SummaryInfo[] Exclude(SummaryInfo[] summaries, AnalysisPath path)
        {
            ArrayList ret = new ArrayList(summaries);
            // Walks backwards so that RemoveAt does not shift rows that have not been visited yet.
            for (int i = ret.Count - 1;i > -1;i--)
            {
                SummaryInfo s = (SummaryInfo)ret[i];
                bool remove = false;
                foreach (AnalysisPathFragment fragment in path.Fragments)
                {
                    // A fragment counts only if its first value set holds one value, meaning a
                    // single drilled row. A multi-row fragment keeps the summary.
                    remove |= fragment.Values != null && fragment.Values.Values.Length != 0 && ((FieldValues)fragment.Values.Values[0]).Values.Length == 1 && fragment.ContainsKey(s.Expression);
                }
                if (remove)
                {
                    ret.RemoveAt(i);
                }
            }
            return (SummaryInfo[])ret.ToArray(typeof(SummaryInfo));
        }

    }
}
