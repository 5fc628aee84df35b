/*
 * Puts ADO.NET rows behind a row type with positional and named cell accessors. Create wraps a
 * DataRow in a private adapter that forwards every indexer call to the row, while the base
 * indexers throw. Find scans a table for the first row whose leading cells match given values.
 */
using System;
using System.Data;

using Sys = System;

namespace SyviNia.Common.Queries
{
	public class QueryDataRow
	{
		public static QueryDataRow Create(DataRow row)
		{
			return new DataRowAdapter(row);
		}

		/// <summary>
		/// Returns the same instance; no new wrapper is made.
		/// </summary>
		public static QueryDataRow Create(QueryDataRow row)
		{
			return row;
		}

		#region Item[] Propery



		/// <summary>
		/// The base has no storage of its own, so these indexers throw NotImplementedException
		/// unless overridden, as the adapter does.
		/// </summary>
		public virtual object this[int index]
		{
			get
			{
				throw new Sys.NotImplementedException();
			}
			set
			{
				throw new Sys.NotImplementedException();
			}
		}

		public virtual object this[string index]
		{
			get
			{
				throw new Sys.NotImplementedException();
			}
			set
			{
				throw new Sys.NotImplementedException();
			}
		}
		#endregion

		/// <summary>
		/// The row whose leading key columns equal the values, or null.
		/// </summary>
		public static QueryDataRow Find(System.Data.DataTable table, object[] values)
		{
			// Compares row[0] with values[0], row[1] with values[1], and so on, using
			// object.Equals. For values {5, "a"}, the first row starting 5, "a" is returned. An
			// empty values array matches the first row.
			foreach (DataRow row in table.Rows)
			{
				int i = 0;
				while (i < values.Length && object.Equals(row[i], values[i])) i++;
				if (i == values.Length) return Create(row);
			}
			return null;
		}

		public static QueryDataRow Find(QueryDataTable table, object[] values)
		{
			return Find((System.Data.DataTable)table, values);
		}

		private class DataRowAdapter : QueryDataRow
		{
			private DataRow row;
			internal DataRowAdapter(DataRow row)
			{
				this.row = row;
			}

			public override object this[int index]
			{
				get
				{
					return row[index];
				}
				set
				{
					row[index] = value;
				}
			}

			public override object this[string index]
			{
				get
				{
					return row[index];
				}
				set
				{
					row[index] = value;
				}
			}
		}
	}
}
