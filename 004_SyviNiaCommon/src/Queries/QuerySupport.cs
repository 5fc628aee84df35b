using System;
using System.Data;
using System.Collections.Generic;
using System.Collections;
using System.Net;

using SyviNia.Library;

namespace SyviNia.Common.Queries
{
	/// <summary>
	/// Provides common functions to aide with the management and manipulation of query result sets.
	/// </summary>
    public static class QuerySupport
    {
        /// <summary>
        /// Divides a <see cref="QueryDataTable"/> into a number of child tables, one for each difference key/value pair in the
        /// original table.
        /// </summary>
        /// <param name="table">A <see cref="QueryDataTable"/> to divide.</param>
        /// <param name="keyIndex">A column index to use to divide the table by; must be specified as a key column in the <see cref="QueryDefinition"/> object for this table.</param>
        /// <returns>A <see cref="Dictionary{Object, QueryDataTable}"/> that uses the encountered key values as indexes and the result tables as contents.</returns>
        public static Dictionary<object, QueryDataTable> DivideByKey(QueryDataTable table, int keyIndex)
        {
            // Wraps the single index so one-key and multi-key splits share the same path; a
            // one-element array still yields plain key values rather than FieldValues.
            return DivideByKey(table, new int[] {keyIndex});
        }

        /// <summary>
        /// Divides a <see cref="QueryDataTable"/> into a number of child tables, one for each difference key/value pair in the original table.
        /// </summary>
        /// <param name="table">A <see cref="QueryDataTable"/> to divide.</param>
        /// <param name="keyIndexes">An array of column indexes to use to divide the table by; must all be specified as key columns in the <see cref="QueryDefinition"/> object for this table.</param>
        /// <returns>
        /// A <see cref="Dictionary{Object, QueryDataTable}"/> that uses the encountered key values as indexes and the result tables as contents. 
        /// If multiple key indexes were specified, the keys are returned as <see cref="FieldValues"/> objects.
        /// </returns>
        public static Dictionary<object, QueryDataTable> DivideByKey(QueryDataTable table, int[] keyIndexes)
        {
			// Validate input arguments
            if (keyIndexes.Length == 0)
                throw new ArgumentException("Input table to DivideByKey must have at least one key", "keyIndexes");

            // Construct template query - clone contents of table
            // remove key column
			QueryDefinition dividedDefinition = (QueryDefinition)table.Definition.Clone();
			// map[i] becomes the new position of source column i in the divided tables, or -1 when
			// column i is a key that is dropped.
			int[] map = new int[table.Definition.Columns.Count];
			// Walks backwards so each RemoveAt leaves the lower indexes still to be visited
			// unchanged; walking forwards would shift later columns and remove the wrong ones.
			for (int i = map.Length - 1; i > -1; i--) 
			{
				// Duplicate entries in keyIndexes still remove the column only once, but the row
				// width later subtracts keyIndexes.Length, so duplicates would shrink the data
				// array too far.
				if(Array.Exists(keyIndexes, delegate(int v) { return i == v; }))
				{
					dividedDefinition.Columns.RemoveAt(i);
					map[i] = -1;
				}
				else
				{
					map[i] = 0;
				}
			}
			// Compacts the surviving columns into consecutive positions. Example: with 4 columns
			// and key 1, map goes from {0,-1,0,0} to {0,-1,1,2}.
			int j = 0;
            for (int i = 0; i < map.Length; i++) 
			{
				if(map[i] != -1)
					map[i] = j++;
			}

            try
            {
                // Checks that the definition still makes sense once the key columns are gone; the
                // original failure message is carried in the new exception.
                dividedDefinition.Validate();
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Specified table can not be divided by given key index. Erroneous definition after division (" + e.Message + ")");
            }

			Dictionary<object, QueryDataTable> result = new Dictionary<object, QueryDataTable>();
			// Rows are handled in parallel, so the shared dictionary and each child table are
			// locked separately in DivideByKeyProcessRow.
			SyviNia.Library.Parallel.Partition<DataRow>(new DataRowCollectionIListWrapper(table.Rows), delegate(int index, DataRow row)
			{
				DivideByKeyProcessRow(dividedDefinition, table, row, keyIndexes, map, result);
			});
			// Rows land in their child tables in whatever order the partitions finish, so the
			// source row order is not kept inside a child table.
			return result;
		}

		/// <summary>
		/// Puts one source row into the child table for its key, creating that table the first time
		/// the key is seen. Called concurrently for different rows.
		/// </summary>
		private static void DivideByKeyProcessRow(QueryDefinition dividedDefinition, QueryDataTable table, DataRow row, int[] keyIndexes, int[] map, Dictionary<object, QueryDataTable> result)
		{
			// Construct key
			object key;
			// Several key columns are wrapped in FieldValues so the tuple can act as one
			// dictionary key; a single key column is used directly.
			if (keyIndexes.Length > 1)
			{
				object[] values = new object[keyIndexes.Length];
				for (int i = 0; i < keyIndexes.Length; i++)
				{
					// String keys are lower-cased so values that differ only in case fall into the
					// same child table. Other types keep their own equality.
					values[i] = row[keyIndexes[i]] is string ? ((string)row[keyIndexes[i]]).ToLower() : row[keyIndexes[i]];
				}
				key = new FieldValues(values);
			}
			else
			{
				key = row[keyIndexes[0]] is string ? ((string)row[keyIndexes[0]]).ToLower() : row[keyIndexes[0]];
			}

			QueryDataTable dividedTable = null;

			// The check-then-add on the shared dictionary must happen as one step, or two threads
			// could each create a table for the same new key.
			lock (result)
			{
				if (!result.ContainsKey(key))
				{
					// A new, discovered key - initialize a table for 
					// matching rows
					dividedTable = new QueryDataTable((QueryDefinition)dividedDefinition.Clone());
					// The constructor's columns are replaced by copies of the source table's
					// non-key columns, so names, types and expressions match the source data
					// rather than what the definition alone would give.
					dividedTable.Columns.Clear();
					for (int i = 0; i < table.Columns.Count; i++)
					{
						DataColumn altered = table.Columns[i];
						if (map[i] != -1) dividedTable.Columns.Add(altered.ColumnName, altered.DataType, altered.Expression);
					}
					result.Add(key, dividedTable);
				}
				else
				{
					// Get existing table
					dividedTable = result[key];
				}
			}

			// Add data to result table
			object[] data = new object[table.Columns.Count - keyIndexes.Length];
			// map puts each kept value at its compacted position and skips key columns.
			for (int j = 0; j < map.Length; j++)
			{
				if (map[j] != -1) data[map[j]] = row[j];
			}

			// A DataTable cannot take concurrent adds, and rows for one key may come from several
			// threads.
			lock (dividedTable)
			{
				dividedTable.Rows.Add(data);
			}
		}

		/// <summary>
		/// Strips away a specified index column from a <see cref="QueryDataTable"/>, aggregating any encountered child records.
		/// </summary>
		/// <returns>A query table that has no key columns, and no all columns.</returns>
		/// <param name="table">A <see cref="QueryDataTable"/> to strip the key from.</param>
		/// <param name="keyToStrip">An index of a key column to strip away.</param>
		public static QueryDataTable StripKey(QueryDataTable table, int keyToStrip)
		{
			// Only key columns can be stripped; any other index throws.
			int[] keyIndexes = table.Definition.GetKeyIndexes();
			if (Array.IndexOf(keyIndexes,keyToStrip) == -1)
				throw new ArgumentException("Requested column for removal is not a key column");

			// Generate a duplicate table, with the key column removed
			QueryDataTable removed = new QueryDataTable(table.Definition);
			// The definition is shared with the source table, not cloned, but the columns are
			// rebuilt here. The stripped column becomes an int that always holds 0.
			removed.Columns.Clear();

			// Setup clone table
			for (int i = 0; i < table.Columns.Count; i++)
			{
				DataColumn column = table.Columns[i];
				if (i == keyToStrip) removed.Columns.Add(column.ColumnName, typeof(int));
				else removed.Columns.Add(column.ColumnName, column.DataType, column.Expression);
			}

			// Maps the remaining key tuple to its output row, so source rows that differ only in
			// the stripped key merge into one row.
			Dictionary<FieldValues, DataRow> whole = new Dictionary<FieldValues, DataRow>();

			// Precalculate stripped column index
			int allColumn = -1;
			// This is an identity map because the output keeps the same column layout as the
			// input, except that the stripped column maps to -1 so it takes the int default.
			// allColumn is the last IsAll column, or -1 when there is none.
			int[] columnMap = new int[table.Definition.Columns.Count];
			for (int i = 0; i < columnMap.Length; i++)
			{
				columnMap[i] = i == keyToStrip ? -1 : i;
				if (table.Definition.Columns[i].IsAll) allColumn = i;
			}
			
			// Rows are processed in order, so the first row seen for a merged key supplies its
			// other key values and later rows are aggregated into it.
			foreach (DataRow row in table.Rows)
			{
				// Key should be re-calculated to ignore the removed column
				object[] oldKey = RowKey(keyIndexes, row);
				// Setting the stripped slot to a constant 0 makes keys such as (a, x) and (a, y)
				// both become (a, 0).
				oldKey[Array.IndexOf(keyIndexes, keyToStrip)] = 0;
				FieldValues newKey = new FieldValues(oldKey);
				DataRow target = whole.ContainsKey(newKey) ? whole[newKey] : null;

				// Table does not contain matching row
				if (target == null)
				{
					// ForceRow copies every other key value from the source row and gives the
					// stripped column the int default; it is then set to 0 to match the int
					// column created above.
					whole.Add(newKey, target = ForceRow(removed, row, columnMap, keyIndexes));
					target[keyToStrip] = 0;
				}

				// The same count column is passed for source and target, so averages are weighted
				// by the counts on both sides.
				Combine(table.Definition, allColumn, allColumn, columnMap, row, target);
			}
			return removed;
		}

		/// <summary>
		/// Generates the key values for a specified row.
		/// </summary>
		/// <param name="originalKeys">The keys to place into the row, relative to the row's pre-existing indexes.</param>
		/// <param name="originalRow">The (source) row to take key values from.</param>
		/// <returns>An array that stores the key data for the provided row.</returns>
		/// <remarks>
		/// The number of key indexes must be <em>precisely</em> the same as the number of keys in the 
		/// table(s) where the return values are later used.
		/// </remarks>
        public static object[] RowKey(int[] originalKeys, DataRow originalRow)
        {
            // Values are copied in the order of originalKeys, and that order decides positional
            // equality in FieldValues.
            object[] keyValues = new object[originalKeys.Length];
            for (int i = 0; i < originalKeys.Length; i++) keyValues[i] = originalRow[originalKeys[i]];
            return keyValues;
        }

		/// <summary>
		/// Combines two result tables.
		/// </summary>
		/// <param name="targetTable">The target result table, which is modified to include the contents of <em>sourceTable</em>.</param>
		/// <param name="sourceTable">The source result table, whose records are added to <em>targetTable</em>.</param>
		/// <remarks>This method is useful for combining multiple logstore source results together.</remarks>
        public static void Combine(QueryDataTable targetTable, QueryDataTable sourceTable)
        {
            // With no hint, columns are matched only through Column.Equals.
            Combine(targetTable, sourceTable, null);
        }

        /// <summary>
        /// Combines two result tables.
        /// </summary>
        /// <param name="targetTable">The target result table, which is modified to include the contents of <em>sourceTable</em>.</param>
        /// <param name="sourceTable">The source result table, whose records are added to <em>targetTable</em>.</param>
        /// <param name="hintColumnMap">Implies that the two tables share a common key, and provides column indexes to match source table values to target table values.</param>
        /// <remarks>This method is useful for combining multiple logstore source results together.</remarks>
        public static void Combine(QueryDataTable targetTable, QueryDataTable sourceTable, int[] hintColumnMap)
        {
            // Merges source rows into the target: rows with equal keys are aggregated, and
            // unmatched rows are added as new target rows.
            QueryDefinition sourceDef = sourceTable.Definition;
			QueryDefinition targetDef = targetTable.Definition;
			// -1 means the table has no IsAll count column. Without counts on both sides, averages
			// fall back to a simple midpoint.
			int sourceCountColumn = -1;
			int targetCountColumn = -1;
			
			for (int i = 0; i < sourceDef.Columns.Count; i++) if (sourceDef.Columns[i].IsAll) sourceCountColumn = i;
			for (int i = 0; i < targetDef.Columns.Count; i++) if (targetDef.Columns[i].IsAll) targetCountColumn = i;

			// Generate a mapping between the two rows - map target column to source column
			// this allows rows from the source to correctly match updated or new rows in the target
			int[] columnMap = new int[targetDef.Columns.Count];
			for (int i = 0; i < columnMap.Length; i++)
			{
				// Hint entries override matching; a hint of -1, or a target index past the end of
				// the hint, falls back to searching the source by Column.Equals.
				columnMap[i] = (hintColumnMap != null && i < hintColumnMap.Length) ? hintColumnMap[i] : -1;
				if (columnMap[i] == -1)
				{
					Column tcol = targetDef.Columns[i];
					for (int j = 0; j < sourceDef.Columns.Count; j++) 
					{
						// If several source columns match, the last one wins. If none match, the
						// value stays -1, the column is not aggregated, and as a key it compares
						// as its type default.
						if(sourceDef.Columns[j].Equals(tcol))
							columnMap[i] = j;
					}
				}
			}
			
			int[] keyIndexes = targetDef.GetKeyIndexes();

			for (int i = 0; i < sourceTable.Rows.Count; i++)
            {
                DataRow sourceRow = sourceTable.Rows[i];
				// SearchKey is a linear scan over the target rows, so merging is O(source rows ×
				// target rows).
				DataRow existing = SearchKey(targetTable, sourceRow, columnMap, keyIndexes);

                if (existing == null)
                {
                    // A row in the source with no equivalent in the target - create a new row so that it can be processed
					existing = ForceRow(targetTable, sourceRow, columnMap, keyIndexes);
                }
				
				// Only after the row exists, matched or newly created, are its non-grouped values
				// folded in from the source.
				Combine(targetDef, sourceCountColumn, targetCountColumn, columnMap, sourceRow, existing);
			}
		}

		/// <summary>
		/// Folds one source row into one target row, column by column, according to each target
		/// column's Aggregate. Grouped columns are skipped; they are key values.
		/// </summary>
		public static void Combine(QueryDefinition targetDef, int sourceCountColumn, int targetCountColumn, int[] columnMap, DataRow sourceRow, DataRow targetRow)
		{
			// tcount is read before the loop, so averages use the target's count from before this
			// merge, even if the count column changes during the loop.
			long tcount = targetCountColumn != -1 ? ((long)targetRow[targetCountColumn]) : 0;
			// columnMap.Length must equal the number of target columns, since j indexes both the
			// definition and the row.
			for (int j = 0; j < columnMap.Length; j++)
			{
				Column targetColumn = targetDef.Columns[j];
				if (targetColumn.Grouped) continue;

				if (columnMap[j] != -1)
				{
					object targetValue = targetRow[j];
					object sourceValue = sourceRow[columnMap[j]];
					object newer = null;

					Type t = targetValue.GetType();

					// When the runtime types differ, the target value is left unchanged, for
					// example an int source against a long target.
					if (sourceValue.GetType() == t)
					{
						switch (targetColumn.Aggregate)
						{
							// A distinct count cannot be merged from partial results, so numeric
							// values are reset to zero rather than summed.
							case Aggregate.CountDistinct:	if (t == typeof(long)) newer = 0L;
															else if (t == typeof(int)) newer = 0;
															else if (t == typeof(float)) newer = 0f;
															else if (t == typeof(double)) newer = 0d;
															else newer = targetValue;
															break;
							case Aggregate.Count:
							// Count and Sum both add. The int and long sums are unchecked, so
							// overflow wraps around.
							case Aggregate.Sum: 			if (t == typeof(long)) newer = (long)sourceValue + (long)targetValue;
															else if (t == typeof(int)) newer = (int)sourceValue + (int)targetValue;
															else if (t == typeof(float)) newer = (float)sourceValue + (float)targetValue;
															else if (t == typeof(double)) newer = (double)sourceValue + (double)targetValue;
															else if (t == typeof(TimeSpan)) newer = (TimeSpan)sourceValue + (TimeSpan)targetValue;
															else newer = targetValue;
															break;
							// For Min and Max, types not listed keep the target value unchanged.
							case Aggregate.Min:				if (t == typeof(long)) newer = (long)sourceValue < (long)targetValue ? sourceValue : targetValue;
															else if (t == typeof(int)) newer = (int)sourceValue < (int)targetValue ? sourceValue : targetValue;
															else if (t == typeof(float)) newer = (float)sourceValue < (float)targetValue ? sourceValue : targetValue;
															else if (t == typeof(double)) newer = (double)sourceValue < (double)targetValue ? sourceValue : targetValue;
															else if (t == typeof(TimeSpan)) newer = (TimeSpan)sourceValue < (TimeSpan)targetValue ? sourceValue : targetValue;
															else if (t == typeof(DateTime))
															{
																// Exception to standard handling - DateTime.MinValue
																// is treated like an uninitialized value; not the actual
																// minimum - consequently, values are assigned accordingly
																if(((DateTime)sourceValue) < ((DateTime)targetValue) || 
																   ((DateTime)targetValue) == DateTime.MinValue)
																	newer = sourceValue;
																else
																	newer = targetValue;
															}
															else newer = targetValue;
															break;
							// Max compares DateTime directly, since a MinValue placeholder never
							// exceeds a real time.
							case Aggregate.Max:				if (t == typeof(long)) newer = (long)sourceValue > (long)targetValue ? sourceValue : targetValue;
															else if (t == typeof(int)) newer = (int)sourceValue > (int)targetValue ? sourceValue : targetValue;
															else if (t == typeof(float)) newer = (float)sourceValue > (float)targetValue ? sourceValue : targetValue;
															else if (t == typeof(double)) newer = (double)sourceValue > (double)targetValue ? sourceValue : targetValue;
															else if (t == typeof(TimeSpan)) newer = (TimeSpan)sourceValue > (TimeSpan)targetValue ? sourceValue : targetValue;
															else if (t == typeof(DateTime)) newer = (DateTime)sourceValue > (DateTime)targetValue ? sourceValue : targetValue;
															else newer = targetValue;
															break;
							// Weighted mean. Example: source avg 10 over 2 rows and target avg 4
							// over 1 row give (20 + 4) / 3 = 8. If scount + tcount is 0, the
							// integer branches throw.
							case Aggregate.Avg:				if (sourceCountColumn != -1 && targetCountColumn != -1)
															{
																// The count column must hold a boxed long, or this
																// unboxing cast throws.
																long scount = (long)sourceRow[sourceCountColumn];
																// Source is sum record, target is average
																if (t == typeof(long)) newer = ((((long)sourceValue) * scount) + (((long)targetValue) * tcount)) / (scount + tcount);
																else if (t == typeof(int)) newer = ((((int)sourceValue) * scount) + (((int)targetValue) * tcount)) / (scount + tcount);
																else if (t == typeof(float)) newer = ((((float)sourceValue) * scount) + (((float)targetValue) * tcount)) / (scount + tcount);
																else if (t == typeof(double)) newer = ((((double)sourceValue) * scount) + (((double)targetValue) * tcount)) / (scount + tcount);
																else if (t == typeof(TimeSpan)) newer = new TimeSpan(((((TimeSpan)sourceValue).Ticks * scount) + (((TimeSpan)targetValue).Ticks * tcount)) / (scount + tcount));
																else newer = targetValue;
															}
															else
															{
																// Without counts, the simple midpoint gives equal
																// weight to both sides. Merging three inputs one
																// after another therefore weights the last one by
																// half.
																if (t == typeof(long)) newer = ((long)sourceValue + (long)targetValue) / 2L;
																else if (t == typeof(int)) newer = ((int)sourceValue + (int)targetValue) / 2;
																else if (t == typeof(float)) newer = ((float)sourceValue + (float)targetValue) / 2f;
																else if (t == typeof(double)) newer = ((double)sourceValue + (double)targetValue) / 2d;
																else if (t == typeof(TimeSpan)) newer = new TimeSpan(((((TimeSpan)sourceValue).Ticks) + (((TimeSpan)targetValue).Ticks)) / 2);
																else newer = targetValue;
															}
															break;
						}
						// Unhandled Aggregate values leave newer null, which is then written into
						// the target cell.
						targetRow[j] = newer;
					}
				}
			}
		}

        /// <summary>
        /// Returns the first target row whose key columns all equal the source row's mapped values,
        /// or null. Comparison uses Object.Equals, so it is case-sensitive here, unlike
        /// DivideByKey.
        /// </summary>
        private static DataRow SearchKey(QueryDataTable table, DataRow sourceRow, int[] sourceMap, int[] keyIndexes)
        {
            for (int i = 0; i < table.Rows.Count; i++)
            {
                DataRow existing = table.Rows[i];

                int j = 0;
                for (; j < keyIndexes.Length; j++)
                {
                    // Get current key value - use the column's type default if mapped value can't be located
					// this will then construct a row that has a blank value for the mapped control,
					// while still construct a location for additional rows to be added to
                    if (!existing[keyIndexes[j]].Equals(sourceMap[keyIndexes[j]] == -1 ? DefaultFor(table.Columns[keyIndexes[j]].DataType) : sourceRow[sourceMap[keyIndexes[j]]])) break;
                }

                // The inner loop ran to the end only if every key column matched.
                if (j == keyIndexes.Length)
                {
					// Equal key found
                    return existing;
                }
            }
            return null;
        }

		/// <summary>
		/// Adds a new target row with a type default in every column and the key values copied from
		/// the source row, ready for Combine to aggregate into.
		/// </summary>
		private static DataRow ForceRow(QueryDataTable targetTable, DataRow sourceRow, int[] sourceMap, int[] keyIndexes)
		{
			// Defaults are needed because Combine calls GetType on target cells, and a DBNull cell
			// would fail its type checks.
			DataRow existing = targetTable.NewRow();

			// Construct a default row based off of the target table 
			for (int i = 0; i < targetTable.Columns.Count; i++)
			{
				Type t = targetTable.Columns[i].DataType;
				if (t == typeof(string)) existing[i] = "";
				else if (t == typeof(long)) existing[i] = 0L;
				else if (t == typeof(int)) existing[i] = 0;
				else if (t == typeof(float)) existing[i] = 0f;
				else if (t == typeof(double)) existing[i] = 0d;
				else if (t == typeof(DateTime)) existing[i] = DateTime.MinValue;
				else if (t == typeof(TimeSpan)) existing[i] = TimeSpan.Zero;
				else if (t == typeof(string[])) existing[i] = new string[0];
				else if (t == typeof(IPAddress)) existing[i] = IPHelper.Blank;
				else existing[i] = "";
			}
			for (int i = 0; i < keyIndexes.Length; i++)
			{
				// A key with no source column gets a type default. This must match the default that
				// SearchKey compares against, or later rows would create duplicate rows for the
				// same key.
				existing[keyIndexes[i]] = sourceMap[keyIndexes[i]] == -1 ? DefaultFor(targetTable.Columns[keyIndexes[i]].DataType) : sourceRow[sourceMap[keyIndexes[i]]];
			}
			targetTable.Rows.Add(existing);
			return existing;
		}

		/// <summary>
		/// Unlike ForceRow's defaults, this has no IPAddress case, so such a key falls to "".
		/// </summary>
		private static object DefaultFor(Type type)
		{
			if (type == typeof(int)) return 0;
			if (type == typeof(long)) return 0L;
			if (type == typeof(float)) return 0f;
			if (type == typeof(double)) return 0d;
			if (type == typeof(DateTime)) return DateTime.MinValue;
			if (type == typeof(TimeSpan)) return TimeSpan.Zero;
			if (type == typeof(string[])) return new string[0];
			return "";
		}

		/// <summary>
		/// Builds source columns and data types for a <see cref="QueryDataTable"/> given a <see cref="QueryDefinition"/> for use outside the query engine.
		/// </summary>
		/// <param name="table">A <see cref="QueryDataTable"/> to build columns for.</param>
		/// <param name="query">A <see cref="QueryDefinition"/> to use to construct column data types.</param>
        public static void BuildColumns(QueryDataTable table, QueryDefinition query)
        {
			// One DataTable column per query column, in order, so table indexes match definition
			// indexes.
			for (int i = 0; i < query.Columns.Count; i++)
			{
				Column column = query.Columns[i];

                Type srcType = null;
                Type dstType = null;
                // The IsAll column is a row count; it is widened to long below, which the (long)
                // casts in Combine rely on.
                if (column.IsAll) dstType = typeof(int);
                else
                {
                    srcType = FunctionParser.Verify(FunctionParser.Parse(column.Expression), query.Schema);
                    dstType = srcType;

                    // Array-valued fields are stored as plain strings in the result.
                    if (dstType == typeof(string[])) dstType = typeof(string);

                    // Change field type to match type required for estimators
                    if (column.Cost) dstType = typeof(double);
                    else if (column.Session)
                    {
                        // Session columns hold durations unless they are counted.
                        if (column.Aggregate == Aggregate.Count) dstType = typeof(long);
                        else dstType = typeof(TimeSpan);
                    }
                    else switch (column.Aggregate)
                        {
                            case Aggregate.Count: dstType = typeof(long); break;
                            // A Sum always produces long, even for floating-point sources.
                            case Aggregate.Sum:
                                dstType = typeof(long);
                                break;
                            case Aggregate.Avg:
                                if (srcType == typeof(DateTime) && column.Session) dstType = typeof(TimeSpan);
                                break;
                        }
                }
				
				// All int columns become long, so an int result column never comes out of here.
				if (dstType == typeof(int)) dstType = typeof(long);
				// Type is always the return type of the utilized aggregate
				table.Columns.Add(column.Display, dstType);
			}
		}

        /// <summary>
        /// Returns a sorted copy. The sort string is built from order.Column without escaping, so
        /// names with spaces or other special characters must already be in valid DataView sort
        /// syntax.
        /// </summary>
        public static QueryDataTable Order(QueryDataTable table, QueryOrder order)
        {
            QueryDataTable ordered = new QueryDataTable(table.Definition);
            ordered.Columns.Clear();

            // Set all column data types, build a map
            foreach (DataColumn dst in table.Columns)
            {
                ordered.Columns.Add(dst.ColumnName, dst.DataType, dst.Expression);
            }

            // Create a DataView for performing ordering
            DataView view = new DataView(table);
            view.Sort = string.Format("{0} {1}", order.Column, order.OrderDirection == QueryOrderDirection.Ascending ? "ASC" : "DESC");
            for (int i = 0; i < view.Count; i++)
            {
                // ItemArray copies the values by position, so the output column layout must match
                // the source table.
                ordered.Rows.Add(view[i].Row.ItemArray);
            }
            return ordered;
        }

        /// <summary>
        /// Keeps only the rows that satisfy the having clause, in the order that clause sorts them,
        /// then applies the optional order.
        /// </summary>
        public static QueryDataTable ApplyHaving(QueryDataTable table, Having having, QueryOrder order)
        {
			// Construct output tables and mappings
            QueryDataTable output = new QueryDataTable(table.Definition);

            output.Columns.Clear();
            foreach (DataColumn dst in table.Columns) output.Columns.Add(dst.ColumnName, dst.DataType, dst.Expression);

			// Calculate a list of indexes from the input table that pass 
			// the having clause
			List<int> exclusions = new List<int>();
			// Despite its name, exclusions lists the indexes of rows that are kept.
			if (having is HavingTopN)
			{
				// Construct a DataView to do our strip operation with
				HavingTopN havingTopN = (HavingTopN)having;
				DataView view = new DataView(table);
				// Inverse picks the lowest N instead of the highest. Ties at the cut are resolved
				// by the DataView's sort order.
				view.Sort = string.Format("{0} {1}", havingTopN.Column, havingTopN.Inverse ? "ASC" : "DESC");
				// Math.Min allows a Quantity larger than the row count; a Quantity of zero or less
				// keeps nothing.
				for (int i = 0; i < Math.Min(havingTopN.Quantity, view.Count); i++)
				{
					exclusions.Add(table.Rows.IndexOf(view[i].Row));
				}
			}
			else if (having is HavingValueOp)
			{
				HavingValueOp havingValueOp = (HavingValueOp)having;
				DataColumn hdst = table.Columns[havingValueOp.Column];

				DataView view = new DataView(table);
				// If no row fails the test, key stays at Count and every row is kept.
				int key = view.Count;

				switch (havingValueOp.Op)
				{
					// Each case sorts so that passing rows come first and stops at the first
					// failing row; all rows before index key pass.
					case ValueOp.Greater:
						view.Sort = string.Format("{0} {1}", havingValueOp.Column, "DESC");
						for (int i = 0; i < view.Count; i++)
						{
							// If the current row value isn't bigger, then we don't need
							// to look any further - we've found a starting point where following 
							// rows are useless
							object current = view[i].Row[hdst];

                            // TimeSpan values are compared by Ticks, so CompareValue is in ticks
                            // for duration columns.
                            if (hdst.DataType == typeof(TimeSpan)) 
                                { if (((TimeSpan)current).Ticks <= havingValueOp.CompareValue) { key = i; break; } }
                            else if((hdst.DataType == typeof(int) ? (int)current : (long)current) <= havingValueOp.CompareValue) 
                                { key = i; break; }
						}
						break;
					case ValueOp.GreaterEqual:
						view.Sort = string.Format("{0} {1}", havingValueOp.Column, "DESC");
						for (int i = 0; i < view.Count; i++)
						{
							object current = view[i].Row[hdst];

                            if (hdst.DataType == typeof(TimeSpan))
                                { if (((TimeSpan)current).Ticks < havingValueOp.CompareValue) { key = i; break; } }
                            else if((hdst.DataType == typeof(int) ? (int)current : (long)current) < havingValueOp.CompareValue) 
                                { key = i; break; }
						}
						break;
					case ValueOp.Less:
						view.Sort = string.Format("{0} {1}", havingValueOp.Column, "ASC");
						for (int i = 0; i < view.Count; i++)
						{
							object current = view[i].Row[hdst];

                            if (hdst.DataType == typeof(TimeSpan)) 
                                { if (((TimeSpan)current).Ticks >= havingValueOp.CompareValue) { key = i; break; } }
                            else if((hdst.DataType == typeof(int) ? (int)current : (long)current) >= havingValueOp.CompareValue) 
                                { key = i; break; }
						}
						break;
					case ValueOp.LessEqual:
						view.Sort = string.Format("{0} {1}", havingValueOp.Column, "ASC");
						for (int i = 0; i < view.Count; i++)
						{
							object current = view[i].Row[hdst];

                            if (hdst.DataType == typeof(TimeSpan)) 
                                { if (((TimeSpan)current).Ticks > havingValueOp.CompareValue) { key = i; break; } }
                            else if((hdst.DataType == typeof(int) ? (int)current : (long)current) > havingValueOp.CompareValue) 
                                { key = i; break; }
						}
						break;
					default: 
						throw new InvalidOperationException("Unsupported ValueOp in QuerySupport.ApplyHaving");
				}

				for (int i = 0; i < key; i++)
				{
					exclusions.Add(table.Rows.IndexOf(view[i].Row));
				}
			}
			else
			{
				throw new InvalidOperationException("Having type " + having.GetType().Name + " not supported by QuerySupport.ApplyHaving");
			}

			// Populate output table with the passing rows
            for (int i = 0; i < exclusions.Count; i++) output.Rows.Add(table.Rows[exclusions[i]].ItemArray);

			// Without an order, rows stay in the order the filter's sort produced, not the source
			// order.
			if (order == null) return output;

			return QuerySupport.Order(output, order);
		}

		/// <summary>
		/// Returns true for each row that should be kept.
		/// </summary>
		public delegate bool QueryDataTableFilterDelegate(QueryDataTable table, DataRow row);

		/// <summary>
		/// Copies the rows the delegate accepts into a new table with the same columns, preserving
		/// their order.
		/// </summary>
		public static QueryDataTable Filter(QueryDataTable table, QueryDataTableFilterDelegate filter)
        {
			// Construct output tables and mappings
            QueryDataTable output = new QueryDataTable(table.Definition);

            output.Columns.Clear();
            foreach (DataColumn dst in table.Columns) output.Columns.Add(dst.ColumnName, dst.DataType, dst.Expression);

			for (int i = 0; i < table.Rows.Count; i++)
			{
				if (filter(table, table.Rows[i]))
				{
					output.Rows.Add(table.Rows[i].ItemArray);
				}
			}
			return output;
		}

		/// <summary>
		/// Compares key values, ignoring the case of string values.
		/// </summary>
		public class KeyComparer : IEqualityComparer<object>, IEqualityComparer
		{
			#region Comparison Methods
			
            /// <summary>
            /// Equality for key values: values of different runtime types are never equal, and
            /// strings compare ignoring case.
            /// </summary>
            public bool Equals(object x, object y)
            {
                // Calls GetType without a null check, so a null argument throws.
                if (x.GetType() == y.GetType())
                {
					bool eq = x.Equals(y);
					if(!eq) {
						if(x is FieldValues) {
							FieldValues xv = (FieldValues)x;
							FieldValues yv = (FieldValues)y;
							
							// Tuples of different length are unequal. Inside a tuple, string
							// elements are compared ignoring case.
							if(xv == null || yv.Values.Length != xv.Values.Length)
								return false;
							
							for(int i = 0; (i < yv.Values.Length) && eq; i++) {
								eq = yv.Values[i].Equals(xv.Values[i]);
								if(!eq && (xv.Values[i] is string)) {
									eq = ((string)yv.Values[i]).ToLower().Equals(((string)xv.Values[i]).ToLower());
								}
							}
							return eq;
						} else if(x is string) {
							eq = ((string)x).ToLower().Equals(((string)y).ToLower());
						}
					}
					
					return eq;
                }
                else return false;
            }

            /// <summary>
            /// The hash uses ToString for everything except FieldValues, so two strings that differ
            /// only in case hash differently even though Equals treats them as equal. Dictionary
            /// lookups can then miss; DivideByKey avoids this by lower-casing strings first.
            /// </summary>
            public int GetHashCode(object obj)
            {
				if(obj is FieldValues)
					return ((FieldValues)obj).GetHashCode();
                return obj.ToString().GetHashCode();
            }

            bool IEqualityComparer.Equals(object x, object y)
            {
                return this.Equals(x, y);
            }

            int IEqualityComparer.GetHashCode(object obj)
            {
                return this.GetHashCode(obj);
            }
            #endregion
		}
	}

}
