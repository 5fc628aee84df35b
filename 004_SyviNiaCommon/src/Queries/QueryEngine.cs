using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;

using SyviNia.Library;

namespace SyviNia.Common.Queries
{
	/// <summary>
	/// Runs query definitions over records of one schema in a single pass. Each query's filter and
	/// column expressions are compiled; records passing the filter are grouped on the query's
	/// grouped columns and its other columns aggregated. The result of each query is a
	/// QueryDataTable (one row per group), after its Having and Order are applied.
	/// Execute(source) does the whole run; Open, Process and Close do it record by record.
	/// </summary>
	public class QueryEngine : IPositionProvider
	{
		private Type schema;
		private QueryDefinitionCollection queries = new QueryDefinitionCollection();
		private RunningQuery[] running;
		private QueryDataTableCollection results;
		/// <summary>
		/// Volatile, so a flag set by Abort on another thread is seen by the Execute loop.
		/// </summary>
		private volatile bool aborted = false;
		private IPositionProvider positionSource;
		private long processed = 0;

		public QueryEngine()
		{
		}

		public QueryEngine(Type schema)
		{
			this.schema = schema;
		}

		public Type Schema
		{
			get { return schema; }
			set { schema = value; }
		}

		public QueryDefinitionCollection Queries
		{
			get { return queries; }
		}

		/// <summary>
		/// Records read so far: the source's position when it reports one.
		/// </summary>
		public long Position
		{
			// When records come through Process, or from a source that reports no position,
			// Position is the processed count and Size is 0.
			get { return (positionSource != null) ? positionSource.Position : processed; }
		}

		public long Size
		{
			get { return (positionSource != null) ? positionSource.Size : 0; }
		}

		/// <summary>
		/// Stops a run in progress after the current record.
		/// </summary>
		public void Abort()
		{
			aborted = true;
		}

		/// <summary>
		/// Runs every query over the records of source and makes the results.
		/// </summary>
		public void Execute(IEnumerator source)
		{
			positionSource = source as IPositionProvider;
			Open();
			// The flag is checked before MoveNext, so an abort reads no further record. Results
			// are still made from what was processed.
			while (!aborted && source.MoveNext())
				Process(source.Current);
			// Finish keeps running set, so Write can still save the groups after Execute.
			Finish();
		}

		public void Execute(IEnumerable source)
		{
			Execute(source.GetEnumerator());
		}

		/// <summary>
		/// Compiles the queries and starts empty results.
		/// </summary>
		public void Open()
		{
			// Open recompiles every query and drops all groups, so the engine can run again.
			aborted = false;
			processed = 0;
			results = null;
			running = new RunningQuery[queries.Count];
			for (int i = 0; i < queries.Count; i++)
				running[i] = new RunningQuery(queries[i], schema);
		}

		/// <summary>
		/// Adds one record to every query.
		/// </summary>
		public void Process(object hit)
		{
			// Calling Process without Open compiles the queries on the first record.
			if (running == null)
				Open();
			processed++;
			foreach (RunningQuery query in running)
				query.Process(hit);
		}

		/// <summary>
		/// The result tables, one per query in the order of Queries. Made on first call after a run.
		/// </summary>
		public QueryDataTableCollection GetResults()
		{
			// Before any Open, Finish finds nothing running and this returns an empty collection.
			if (results == null)
				Finish();
			return results;
		}

		private void Finish()
		{
			results = new QueryDataTableCollection();
			if (running == null)
				return;
			foreach (RunningQuery query in running)
				results.Add(query.GetResult());
		}

		/// <summary>
		/// Ends the run and releases the compiled queries; the results stay available.
		/// </summary>
		public void Close()
		{
			// Results must be made before running is cleared. After that, Finish would give an
			// empty collection.
			if (results == null && running != null)
				Finish();
			running = null;
			positionSource = null;
		}

		/// <summary>
		/// Writes the schema, the queries and the groups gathered so far, so a run can go on
		/// later from Read.
		/// </summary>
		public void Write(BinaryWriter writer)
		{
			// Layout: schema type string ("" for none), query count, each query as an XML string,
			// byte length and BinaryFormatter bytes of the groups per query, then the processed
			// count. Read follows the same order.
			writer.Write(schema == null ? "" : XmlSupport.GetTypeString(schema));
			writer.Write(queries.Count);
			for (int i = 0; i < queries.Count; i++)
			{
				StringWriter text = new StringWriter();
				using (XmlWriter xml = XmlWriter.Create(text))
					queries[i].Write(xml);
				writer.Write(text.ToString());
			}

			MemoryStream state = new MemoryStream();
			List<Dictionary<object[], Accumulator>> groups = new List<Dictionary<object[], Accumulator>>();
			if (running != null)
			{
				foreach (RunningQuery query in running)
					groups.Add(query.Groups);
			}
			new BinaryFormatter().Serialize(state, groups);
			writer.Write((int)state.Length);
			writer.Write(state.ToArray());
			writer.Write(processed);
		}

		public void Read(BinaryReader reader)
		{
			string type = reader.ReadString();
			// "" maps back to a null schema, as Write wrote it.
			schema = (type == "") ? null : XmlSupport.GetType(type);
			queries.Clear();
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.IgnoreWhitespace = true;
				using (XmlReader xml = XmlReader.Create(new StringReader(reader.ReadString()), settings))
				{
					xml.MoveToContent();
					queries.Add(new QueryDefinition(xml));
				}
			}

			int length = reader.ReadInt32();
			List<Dictionary<object[], Accumulator>> groups = (List<Dictionary<object[], Accumulator>>)new BinaryFormatter().Deserialize(new MemoryStream(reader.ReadBytes(length)));
			// Open recompiles the queries and zeroes processed, so processed must be read after
			// it.
			Open();
			// Groups are paired with queries by index. A surplus on either side is ignored, and
			// those queries start empty.
			for (int i = 0; i < running.Length && i < groups.Count; i++)
				running[i].Groups = groups[i];
			processed = reader.ReadInt64();
		}

		#region Running queries

		/// <summary>
		/// One query during a run: its compiled filter and columns and its groups.
		/// </summary>
		private class RunningQuery
		{
			private QueryDefinition definition;
			private Function filter;
			private Function[] values;
			private Function[] sessionKeys;
			private int[] keyIndexes;
			/// <summary>
			/// Keys compare strings ignoring case, so "Foo" and "foo" share a group. The first key
			/// seen is the one stored and shown.
			/// </summary>
			public Dictionary<object[], Accumulator> Groups = new Dictionary<object[], Accumulator>(new KeyArrayComparer());

			public RunningQuery(QueryDefinition definition, Type engineSchema)
			{
				this.definition = definition;
				// A query's own schema overrides the engine's.
				Type schema = definition.Schema ?? engineSchema;

				// A blank filter lets every record pass.
				if (definition.Filter != null && definition.Filter.Trim() != "")
					filter = Compile(definition.Filter, schema);

				values = new Function[definition.Columns.Count];
				sessionKeys = new Function[definition.Columns.Count];
				List<int> keys = new List<int>();
				for (int i = 0; i < definition.Columns.Count; i++)
				{
					Column column = definition.Columns[i];
					if (column.Grouped)
						keys.Add(i);
					// IsAll columns count records and have no expression. Their values entry stays
					// null, so check IsAll before using it.
					if (!column.IsAll)
						values[i] = Compile(column.Expression, schema);
					if (column.Session && column.SessionExpression != null && column.SessionExpression != "")
					{
						string expression = column.SessionExpression;
						// For example, alias "u" and expression "User" compile as "Alias('u',
						// User)".
						if (column.SessionAlias != null && column.SessionAlias != "")
							expression = string.Format("Alias('{0}', {1})", column.SessionAlias, expression);
						sessionKeys[i] = Compile(expression, schema);
					}
				}
				keyIndexes = keys.ToArray();
			}

			private static Function Compile(string expression, Type schema)
			{
				return (Function)Activator.CreateInstance(FilterCompiler.Compile(expression, schema));
			}

			public void Process(object hit)
			{
				if (filter != null && !(bool)filter.Execute(hit, null))
					return;

				// The key holds the grouped columns' values in column order. With no grouped
				// column the key is empty, and all passing records form one group.
				object[] key = new object[keyIndexes.Length];
				for (int k = 0; k < keyIndexes.Length; k++)
					key[k] = KeyValue(values[keyIndexes[k]].Execute(hit, null));

				Accumulator accumulator;
				if (!Groups.TryGetValue(key, out accumulator))
				{
					accumulator = new Accumulator(definition.Columns.Count);
					Groups.Add(key, accumulator);
				}

				for (int i = 0; i < definition.Columns.Count; i++)
				{
					Column column = definition.Columns[i];
					if (column.Grouped)
						continue;
					object value = column.IsAll ? null : values[i].Execute(hit, null);
					// Without a session expression every record falls in the same session
					// partition.
					object sessionKey = (sessionKeys[i] == null) ? "" : sessionKeys[i].Execute(hit, null);
					accumulator.Add(i, column, value, sessionKey);
				}
			}

			/// <summary>
			/// Grouping values as stored: arrays become one comma-separated string.
			/// </summary>
			private static object KeyValue(object value)
			{
				// The int becomes long, so an int and a long of equal value group together. Null
				// becomes "" and groups with empty strings. {"a","b"} becomes "a, b".
				if (value is string[])
					return string.Join(", ", (string[])value);
				if (value is int)
					return (long)(int)value;
				return value ?? "";
			}

			public QueryDataTable GetResult()
			{
				QueryDataTable table = new QueryDataTable(definition);
				QuerySupport.BuildColumns(table, definition);

				// Dictionary order is undefined, so rows come out in no set order unless Order is
				// given.
				foreach (KeyValuePair<object[], Accumulator> group in Groups)
				{
					DataRow row = table.NewRow();
					// k steps through the key with the grouped columns. This relies on keyIndexes
					// being in ascending column order.
					int k = 0;
					for (int i = 0; i < definition.Columns.Count; i++)
					{
						Type type = table.Columns[i].DataType;
						object value = definition.Columns[i].Grouped ? group.Key[k++] : group.Value.Result(i, definition.Columns[i]);
						row[i] = Convert(value, type);
					}
					table.Rows.Add(row);
				}

				// Having receives Order as well. Order alone is applied only when there is no
				// Having.
				if (definition.Having != null)
					table = QuerySupport.ApplyHaving(table, definition.Having, definition.Order);
				else if (definition.Order != null)
					table = QuerySupport.Order(table, definition.Order);
				return table;
			}

			private static object Convert(object value, Type type)
			{
				// Only InvalidCastException becomes DBNull. A FormatException or OverflowException
				// from ChangeType still propagates.
				if (value == null)
					return DBNull.Value;
				if (type.IsInstanceOfType(value))
					return value;
				if (type == typeof(string))
					return value.ToString();
				if (value is TimeSpan && type == typeof(long))
					return ((TimeSpan)value).Ticks;
				try
				{
					return System.Convert.ChangeType(value, type);
				}
				catch (InvalidCastException)
				{
					return DBNull.Value;
				}
			}
		}

		/// <summary>
		/// The aggregates of one group, one slot per column.
		/// </summary>
		[Serializable]
		private class Accumulator
		{
			/// <summary>
			/// counts tallies non-null values, or every record for IsAll. states holds each
			/// column's running aggregate, typed by its aggregate.
			/// </summary>
			private long[] counts;
			private object[] states;

			public Accumulator(int columns)
			{
				counts = new long[columns];
				states = new object[columns];
			}

			public void Add(int index, Column column, object value, object sessionKey)
			{
				if (column.Session)
				{
					// Session columns take only DateTime values. Keys are lower-cased, so
					// partitions ignore case.
					if (!(value is DateTime))
						return;
					PartitionedSessionCalculator<string> calculator = (PartitionedSessionCalculator<string>)states[index];
					if (calculator == null)
					{
						calculator = new PartitionedSessionCalculator<string>();
						states[index] = calculator;
					}
					calculator.Process((sessionKey ?? "").ToString().ToLowerInvariant(), (DateTime)value);
					return;
				}

				if (column.IsAll)
				{
					counts[index]++;
					return;
				}
				if (value == null)
					return;
				// The int is widened so Min and Max compare it with stored longs. Comparer.Default
				// throws on an int against a long.
				if (value is int)
					value = (long)(int)value;

				// Only non-null values are counted, so Avg divides by the number of non-null
				// values.
				counts[index]++;
				object state = states[index];
				switch (column.Aggregate)
				{
					case Aggregate.Count:
						break;
					case Aggregate.CountDistinct:
						Hashtable distinct = (Hashtable)state;
						if (distinct == null)
						{
							distinct = new Hashtable(StringComparer.OrdinalIgnoreCase);
							states[index] = distinct;
						}
						// Distinct values are compared as strings ignoring case, so 5 and "5"
						// count once, as do "A" and "a".
						distinct[value is string ? value : value.ToString()] = true;
						break;
					case Aggregate.Sum:
					case Aggregate.Avg:
						states[index] = Add(state, value);
						break;
					case Aggregate.Max:
						if (state == null || Comparer.Default.Compare(value, state) > 0)
							states[index] = value;
						break;
					case Aggregate.Min:
						if (state == null || Comparer.Default.Compare(value, state) < 0)
							states[index] = value;
						break;
				}
			}

			/// <summary>
			/// TimeSpan sums stay TimeSpan, DateTime sums are ticks in a long, and floating values
			/// sum as double. Others sum as long until a double appears: 2, then 2.5, then 3 gives
			/// 7.5. A non-numeric string throws FormatException and leaves the sum unchanged.
			/// </summary>
			private static object Add(object sum, object value)
			{
				if (value is TimeSpan)
					return (sum == null) ? value : (object)((TimeSpan)sum + (TimeSpan)value);
				if (value is DateTime)
					return (sum == null) ? ((DateTime)value).Ticks : (long)sum + ((DateTime)value).Ticks;
				if (value is double || value is float || value is decimal)
					return (sum == null) ? System.Convert.ToDouble(value) : System.Convert.ToDouble(sum) + System.Convert.ToDouble(value);
				if (value is IConvertible)
				{
					try
					{
						long number = System.Convert.ToInt64(value);
						return (sum == null) ? number : (sum is double ? (object)((double)sum + number) : (long)sum + number);
					}
					catch (FormatException)
					{
						return sum;
					}
				}
				return sum;
			}

			public object Result(int index, Column column)
			{
				object state = states[index];
				if (column.Session)
				{
					PartitionedSessionCalculator<string> calculator = (PartitionedSessionCalculator<string>)state;
					// Session Count is the number of sessions, not records. Durations are
					// TimeSpan.Zero when no DateTime was seen.
					if (column.Aggregate == Aggregate.Count)
						return (long)((calculator == null) ? 0 : calculator.Count);
					if (calculator == null)
						return TimeSpan.Zero;
					switch (column.Aggregate)
					{
						case Aggregate.Min: return calculator.MinDuration;
						case Aggregate.Max: return calculator.MaxDuration;
						case Aggregate.Avg: return calculator.AverageDuration;
						default: return calculator.SumDuration;
					}
				}

				if (column.Cost)
				{
					// Cost is figured from the summed state: a TimeSpan directly, anything else as
					// a long, and null as 0.
					if (state is TimeSpan)
						return QueryCostSettings.CostFor((TimeSpan)state);
					return QueryCostSettings.CostFor((state == null) ? 0 : System.Convert.ToInt64(state));
				}

				switch (column.Aggregate)
				{
					case Aggregate.Count:
						return counts[index];
					case Aggregate.CountDistinct:
						return (long)((state == null) ? 0 : ((Hashtable)state).Count);
					case Aggregate.Sum:
						if (state is TimeSpan)
							return ((TimeSpan)state).Ticks;
						// A double sum is rounded by Convert.ToInt64, so 4.5 comes out as 4.
						return (state == null) ? 0L : System.Convert.ToInt64(state);
					case Aggregate.Avg:
						if (state == null || counts[index] == 0)
							return null;
						if (state is TimeSpan)
							return new TimeSpan(((TimeSpan)state).Ticks / counts[index]);
						if (state is double)
							return (double)state / counts[index];
						// A long average truncates: a sum of 7 over 2 values gives 3.
						return (long)state / counts[index];
					default:
						// Min and Max return the value as stored, with ints already widened to
						// long.
						return state;
				}
			}
		}

		/// <summary>
		/// Compares grouping keys element by element; strings ignore case.
		/// </summary>
		[Serializable]
		private class KeyArrayComparer : IEqualityComparer<object[]>
		{
			public bool Equals(object[] x, object[] y)
			{
				if (x.Length != y.Length)
					return false;
				for (int i = 0; i < x.Length; i++)
				{
					if (x[i] is string && y[i] is string)
					{
						if (String.Compare((string)x[i], (string)y[i], StringComparison.OrdinalIgnoreCase) != 0)
							return false;
					}
					else if (!Object.Equals(x[i], y[i]))
						return false;
				}
				return true;
			}

			public int GetHashCode(object[] key)
			{
				int hash = 17;
				foreach (object value in key)
				{
					// The hash uses the case-insensitive string hash to agree with Equals. Change
					// both together. {"a"} hashes to 17 * 31 + that hash.
					int item = (value is string) ? StringComparer.OrdinalIgnoreCase.GetHashCode((string)value) : (value == null ? 0 : value.GetHashCode());
					hash = hash * 31 + item;
				}
				return hash;
			}
		}

		#endregion
	}
}
