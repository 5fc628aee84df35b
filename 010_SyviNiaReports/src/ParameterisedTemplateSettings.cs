/*
 * Holds an expression, an optional alias and an optional Having condition, all set only in the
 * constructor, and turns them into a query. The query's first column is the aliased expression,
 * named ParameterisedColumn. BuildQuery then adds either the aggregate column named by the Having
 * together with the Having itself, or a count-of-all column. GetKeys runs that query over the
 * storages with the schema and filter and returns the ParameterisedColumn value of every result
 * row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SyviNia.Database;
using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Library;

namespace SyviNia.Reports
{
	/// <summary>
	/// Represents an (immutable) choice of a given aggregate function and subsequent filter.
	/// </summary>
	public class ParameterisedTemplateSettings
	{
		string expression;
		string alias;
		Having having;

		public const string ColumnName = "ParameterisedColumn";

		public ParameterisedTemplateSettings(string expression, string alias, Having having)
		{
			this.expression = expression;
			this.alias = alias;
			this.having = having;
		}

		public string Expression
		{
			// Combines expression and alias through GlobalObject.GetExprWithAlias each time it is
			// read.
			get { return GlobalObject.GetExprWithAlias(expression, alias); }
		}

        public string Alias
        {
            get { return alias; }
        }

		public Having Having
		{
			get { return having; }
		}

		public object[] GetKeys(Storage[] storages, Type schema, string filter)
		{
			List<object> keys = new List<object>();

			MultiStorageMultiTableReader reader = new MultiStorageMultiTableReader(storages, schema);
			QueryEngine qe = new QueryEngine(schema);
			try
			{
				QueryDefinition query = BuildQuery(schema, filter);
				qe.Queries.Add(query);

				qe.Execute(reader);

				// Only the first result table is read, matching the single query added above.
				DataTable table = (DataTable)qe.GetResults()[0];
				foreach (DataRow r in table.Rows)
				{
					keys.Add(r[ColumnName]);
				}
			}
			finally
			{
				// Reached even when building or executing the query throws, so the reader and
				// engine are closed on every path.
				reader.Close();
				qe.Close();
				qe = null;
			}
			
			return keys.ToArray();
		}

		public QueryDefinition BuildQuery(Type schema, string filter)
		{
			QueryDefinition parameterisedQueryDef = new QueryDefinition(schema);

			parameterisedQueryDef.Filter = filter;

			parameterisedQueryDef.Columns.Add(GetColumn());
			if (this.Having != null)
			{
                // Finds the aggregate column whose Display equals Having.Column; the first match
                // wins. If none matches, definedColumn is still null when it is added.
                Column[] aggColumns = Summaries.Get(schema, null, true, true).CreateAggregateColumns();

                Column definedColumn = null;
                for (int i = 0; i < aggColumns.Length; i++)
                {
                    if (aggColumns[i].Display == Having.Column)
                    {
                        definedColumn = aggColumns[i];
                        break;
                    }
                }
				parameterisedQueryDef.Columns.Add(definedColumn);
				parameterisedQueryDef.Having = this.Having;
			}
			else
				// we always need this column, so add a dummy
				parameterisedQueryDef.Columns.Add(new Column(Column.All, Aggregate.Count));

			return parameterisedQueryDef;
		}

		public Column GetColumn()
		{
			// Created fresh on each call under the fixed name ParameterisedColumn, which GetKeys
			// uses to read the values back out of each row.
			return new Column(Expression, ColumnName, Aggregate.None);
		}
	}
}
