/*
 * Builds a copy of a query result table in which the values of grouped columns are replaced
 * through a named alias, and rows whose resolved keys coincide are merged by adding up their other
 * columns. Apply first makes the empty table, with the grouped columns turned into string columns
 * that form its primary key. It then walks the source rows once, either finding an existing row by
 * resolved key or adding a new one. Alias and Keys keep the alias name and the source definition's
 * key expressions for callers.
 */
using System;
using System.Collections;
using System.Data;
using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Vantage.WebModule;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule.Analysis
{
	public class AliasedQueryDataTable : QueryDataTable
	{
		private string alias;
		private string[] keys;

		public string[] Keys
		{
			get { return keys; }
		}

		public string Alias
		{
			get { return alias; }
		}

		public AliasedQueryDataTable(string alias, string[] keys, QueryDefinition definition)
			: base(definition)
		{
			this.alias = alias;
			this.keys = keys;
		}

		public static AliasedQueryDataTable Apply(string alias, QueryDataTable sourceTable)
		{
			if(sourceTable == null)
				throw new ArgumentNullException("sourceTable");

			// Keys are taken from the source definition, and the same definition object is passed
			// on, so callers still see the source's column definitions.
			AliasedQueryDataTable table = new AliasedQueryDataTable(alias, sourceTable.Definition.GetKeyExpressions(), sourceTable.Definition);
			AliasAccess access = new AliasResolver((ICollection)VantageWeb.Aliases)[alias];

			// Both arrays hold one slot per grouped column: the source columns to read keys from,
			// and the matching string columns of the new table that form its primary key.
			DataColumn[] keyColumns = new DataColumn[sourceTable.Definition.Columns.GetGroupingCount()];
			DataColumn[] keyColumnsOut = new DataColumn[sourceTable.Definition.Columns.GetGroupingCount()];
			int keyIndex = 0;

			// Create table indetical to the source table
			for(int c = 0; c < sourceTable.Columns.Count; c++)
			{
				if(sourceTable.Definition.Columns[c].Grouped)
				{
					keyColumns[keyIndex] = sourceTable.Columns[c];
					table.Columns.Add(sourceTable.Columns[c].ColumnName, typeof(string));
					keyColumnsOut[keyIndex] = table.Columns[table.Columns.Count - 1];
					keyIndex++;
				}
				else
				{
					table.Columns.Add(sourceTable.Columns[c].ColumnName, sourceTable.Columns[c].DataType);
				}
			}
			table.PrimaryKey = keyColumnsOut;

			// Aggregate based upon alias
			foreach(DataRow currentRow in sourceTable.Rows)
			{
				object[] currentKey = new object[keyColumns.Length];
				object[] resolvedKey = new object[keyColumns.Length];
				for(int i = 0; i < keyColumns.Length; i++)
				{
					currentKey[i] = currentRow[keyColumns[i]];
					// Resolve maps each raw key value to its alias value; e.g. two rows keyed "a"
					// and "b" that both resolve to "X" share one output row, and hits of 3 and 4
					// merge to 7.
					resolvedKey[i] = access.Resolve(currentRow[keyColumns[i]]);
				}

				if(table.Rows.Contains(resolvedKey) == true)
				{
					DataRow resolvedRow = table.Rows.Find(resolvedKey);
					for(int c = 0; c < sourceTable.Columns.Count; c++)
					{
						if(sourceTable.Definition.Columns[c].Grouped == false)
						{
							// Addition is chosen by the runtime type of the incoming value:
							// TimeSpan, float, or else long, so any other numeric type will fail
							// the cast. An empty incoming cell adds nothing.
							if(currentRow[c] is TimeSpan)
								resolvedRow[c] = resolvedRow.IsNull(c) ? currentRow[c] : (TimeSpan)resolvedRow[c] + (TimeSpan)currentRow[c];
							else if(currentRow[c] is float)
								resolvedRow[c] = resolvedRow.IsNull(c) ? currentRow[c] : (float)resolvedRow[c] + (float)currentRow[c];
							else if(!currentRow.IsNull(c))
								resolvedRow[c] = resolvedRow.IsNull(c) ? currentRow[c] : (long)resolvedRow[c] + (long)currentRow[c];
						}
						else if(resolvedRow[c] == null)
						{
							resolvedRow[c] = currentRow[c];
						}
					}
				}
				else
				{
					DataRow newRow = table.NewRow();
					int k = 0;
					for(int c = 0; c < sourceTable.Columns.Count; c++)
						newRow[c] = sourceTable.Definition.Columns[c].Grouped ? resolvedKey[k++] : currentRow[c];
					table.Rows.Add(newRow);
				}
			}

			return table;
		}
	}
}
