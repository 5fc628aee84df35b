using System;
using System.Collections.Generic;
using System.IO;
using SyviNia.Library;

namespace SyviNia.Common.Queries
{
    /// <summary>
    /// Query is an abstract that specifies the interface of how to run queries on data stored on the machine and who to display the results
    /// </summary>
    public abstract class Query
    {
        /// <summary>
        /// This is set only by the constructor and may be null if the caller passes null.
        /// </summary>
        protected QueryDefinition queryDef;

        private Filter filter;
        /// <summary>
        /// This reads through queryDef, so it throws if the query was built with a null definition.
        /// </summary>
        public Type Schema { get { return queryDef.Schema; } }
        public Filter Filter
        {
            get { return filter; }
            set { filter = value; }
        }

        public QueryDefinition Definition
        {
            get
            {
                return queryDef;
            }
        }

        public Query(QueryDefinition queryDef)
        {
            this.queryDef = queryDef;
        }

        public abstract void Open();
        public abstract void Close();
        public abstract QueryDataTable GetDataTable();
        public abstract Object[] GetRows();
        public abstract void Process(object hit);
        protected abstract void Add(object row);
        public abstract void Write(BinaryWriter writer);
        public abstract void Read(BinaryReader reader);
    }

    /// <summary>
    /// Defines the algorithm and parameters to use to estimate the cost of the query
    /// </summary>
    public static class QueryCostSettings
    {
        /// <summary>
        /// The the cost of reading a particular size of data
        /// </summary>
        public static double SizeCost=0;
        /// <summary>
        /// The unit of the bytes read that is used for cost calculations
        /// </summary>
        public static Sizing.SizeUnits SizeCostUnit = Sizing.SizeUnits.KB;
        /// <summary>
        /// The amount of time spent that is used for cost calculations
        /// </summary>
        public static double TimeCost=0;
        /// <summary>
        /// For a special case where a query takes an exceptionally long amounnt of time
        /// </summary>
        public static TimeSpan TimeCostDuration = new TimeSpan(1,0,0);

        /// <summary>
        /// Calculates the cost of reading a certain number of bytes
        /// </summary>
        public static double CostFor(long size)
        {
            // Bytes are scaled to SizeCostUnit before applying the rate. While SizeCost stays 0,
            // every size costs 0.
            return ((double)size / (double)Sizing.MultiplierFor(SizeCostUnit)) * SizeCost;
        }

        /// <summary>
        /// Calculates the cost of a certain amount of time
        /// </summary>
        public static double CostFor(TimeSpan time)
        {
            // Time is charged in whole or partial units of TimeCostDuration. With the default of
            // one hour and TimeCost 10, a 30 minute span costs 0.5 * 10 = 5.
            return ((double)time.Ticks / (double)TimeCostDuration.Ticks) * TimeCost;
        }
    }

    /// <summary>
    /// Helper class to do session calculations for a list of sessions that each have their own time line
    /// </summary>
    ///<typeparam name="TPartitionKey">The key to identify each time line</typeparam>
    [Serializable]
    public class PartitionedSessionCalculator<TPartitionKey>
    {
        /// <summary>
        /// There is one SessionCalculator per key. Entries are only added, never removed, so totals
        /// cover every key processed since construction.
        /// </summary>
        Dictionary<TPartitionKey, SessionCalculator> partitions;
        public PartitionedSessionCalculator()
        {
            partitions = new Dictionary<TPartitionKey, SessionCalculator>();
        }

        /// <summary>
        /// Add an event to the right time line
        /// </summary>
        public void Process(TPartitionKey key, DateTime date)
        {
            SessionCalculator calc;
            // A key seen for the first time starts its own timeline. Later dates with the same key
            // go to that same calculator, so keys must compare equal for one timeline.
            if (!partitions.TryGetValue(key, out calc))
            {
                calc = new SessionCalculator();
                partitions.Add(key, calc);
            }
            calc.Process(date);
        }

        /// <summary>
        /// Returns the sum number of sessions in all the time lines
        /// </summary>
        public int Count
        {
            get
            {
                int count = 0;
                foreach (var calc in partitions.Values)
                {
                    // This adds up the session counts that each time line reports on its own.
                    // Sessions are never merged across keys.
                    count += calc.Count;
                }
                return count;
            }
        }

        /// <summary>
        /// Gets the average duration of the sessions across all the time lines
        /// </summary>
        public TimeSpan AverageDuration
        {
            get
            {
                long count = 0;
                TimeSpan totalTime = TimeSpan.Zero;
                foreach (var calc in partitions.Values)
                {
                    totalTime += calc.SumDuration;
                    count += calc.Count;
                }
                // With no time lines, this returns zero instead of dividing by zero.
                if (count == 0)
                    return TimeSpan.Zero;
                // The divisor is the number of sessions across all time lines. So this is the mean
                // duration per session: three sessions summing 30 minutes give 10 minutes.
                return new TimeSpan(totalTime.Ticks / count);
            }
        }

        /// <summary>
        /// Gets the sum of the duration of all the sessions across all the time lines
        /// </summary>
        public TimeSpan SumDuration
        {
            get
            {
                TimeSpan totalTime = TimeSpan.Zero;
                foreach (var calc in partitions.Values)
                {
                    totalTime += calc.SumDuration;
                }
                return totalTime;
            }
        }

        /// <summary>
        /// Gets the min duration of all the sessions across all the time lines
        /// </summary>
        public TimeSpan MinDuration
        {
            get
            {
                // Each time line's total duration is compared, not single sessions. With no time
                // lines, TimeSpan.MaxValue is returned unchanged.
                TimeSpan value = TimeSpan.MaxValue;
                foreach (var calc in partitions.Values)
                {
                    TimeSpan sum = calc.SumDuration;
                    if (sum < value)
                        value = sum;
                }
                return value;
            }
        }

        /// <summary>
        /// Gets the max duration of all the sessions across all the time lines
        /// </summary>
        public TimeSpan MaxDuration
        {
            get
            {
                // Each time line's total duration is compared, not single sessions. With no time
                // lines, TimeSpan.MinValue is returned unchanged.
                TimeSpan value = TimeSpan.MinValue;
                foreach (var calc in partitions.Values)
                {
                    TimeSpan sum = calc.SumDuration;
                    if (sum > value)
                        value = sum;
                }
                return value;
            }
        }
    }
}
