/*
 * A list of query tables whose Add returns the new item's index and whose indexer is read-only.
 */
using System.Collections.Generic;

namespace SyviNia.Common.Queries
{
	public class QueryDataTableCollection : List<QueryDataTable>
	{
		public int Add(QueryDataTable item)
		{
			base.Add(item);
			return this.Count - 1;
		}

		public new QueryDataTable this[int index]
		{
			get { return base[index]; }
		}
	}
}
