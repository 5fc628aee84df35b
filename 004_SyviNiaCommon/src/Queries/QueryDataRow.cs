using System;
using System.Data;

using Sys = System;

namespace SyviNia.Common.Queries
{
	/// <summary>
	/// The base indexers throw. Create returns an adapter that forwards to a DataRow.
	/// </summary>
	public class QueryDataRow
	{
		public static QueryDataRow Create(DataRow row)
		{
			return new DataRowAdapter(row);
		}

		/// <summary>
		/// Returns the same instance, with no wrapping.
		/// </summary>
		public static QueryDataRow Create(QueryDataRow row)
		{
			return row;
		}

		#region Item[] Propery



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

		public static QueryDataRow Find(System.Data.DataTable table, object[] values)
		{
			throw new Sys.NotImplementedException();
		}

		public static QueryDataRow Find(QueryDataTable table, object[] values)
		{
			throw new Sys.NotImplementedException();
		}

		/// <summary>
		/// Forwards index and name lookups to the wrapped DataRow, so writes change the original
		/// row.
		/// </summary>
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
