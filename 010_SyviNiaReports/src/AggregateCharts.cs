/*
 * Keeps an ordered, typed list of AggregateChart entries on top of CollectionBase, and copies it
 * by cloning each chart. It can look up a chart by the display text of its column. Both
 * IndexOfMatchingAggChart overloads return the first matching index or -1, and Remove(Column) uses
 * that to drop the first match.
 */
using System;
using System.Collections;
using SyviNia.Common;
using SyviNia.Common.Queries;

namespace SyviNia.Reports
{
	/// <summary>
	/// Represents a collection of aggregate charts
	/// </summary>
	[Serializable]
	public class AggregateCharts : CollectionBase, ICloneable
	{
		public int Add(AggregateChart aggregateChart)
		{
			return List.Add(aggregateChart);
		}

		public AggregateChart this[int index]
		{
			get{return (AggregateChart)this.List[index];}
		}

		#region ICloneable Members

		public object Clone()
		{
			AggregateCharts returnCharts = new AggregateCharts();
			foreach (AggregateChart chart in this)
			{
				returnCharts.Add((AggregateChart)chart.Clone());
			}

			return returnCharts;
		}

		#endregion

        public int IndexOfMatchingAggChart(Column column)
        {
            int found = -1;
            // The loop stops at the first match, so later duplicates are never reported. For
            // displays ["Sum(x)", "Count"], a lookup of "Count" gives 1. Every chart needs a
            // non-null ChartColumn, or the comparison throws.
            for (int i = 0; found == -1 && i < this.Count; i++)
            {
                if (this[i].ChartColumn.Display == column.Display)
                {
                    found = i;
                }
            }
            return found;
        }

        public int IndexOfMatchingAggChart(string name)
        {
            int found = -1;
            for (int i = 0; found == -1 && i < this.Count; i++)
            {
                if (this[i].ChartColumn.Display == name)
                {
                    found = i;
                }
            }
            return found;
        }

        /// <summary>
        /// Does nothing when no chart's column display matches.
        /// </summary>
        public void Remove(Column col)
        {
            int index = IndexOfMatchingAggChart(col);
            if (index > -1)
            {
                this.RemoveAt(index);
            }
        }

        /// <summary>
        /// Takes an untyped item, unlike Add; the indexer and Clone cast every entry back to
        /// AggregateChart when reading it.
        /// </summary>
        public void Insert(int Index, Object chartItem)
        {
            List.Insert(Index, chartItem);
        }
	}
}
