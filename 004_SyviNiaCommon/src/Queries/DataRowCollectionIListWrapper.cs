using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace SyviNia.Common.Queries
{
	/// <summary>
	/// Read-only IList&lt;DataRow&gt; view of a DataRowCollection, so table rows can be handed to
	/// code that partitions a list by index.
	/// </summary>
	public class DataRowCollectionIListWrapper : IList<DataRow>
	{
		private DataRowCollection rows;

		public DataRowCollectionIListWrapper(DataRowCollection rows)
		{
			// The collection is not copied. Rows later added to or removed from the table show
			// through this view.
			this.rows = rows;
		}

		public DataRow this[int index]
		{
			get { return rows[index]; }
			set { throw new NotSupportedException(); }
		}

		public int Count
		{
			get { return rows.Count; }
		}

		public bool IsReadOnly
		{
			get { return true; }
		}

		public int IndexOf(DataRow item)
		{
			return rows.IndexOf(item);
		}

		public bool Contains(DataRow item)
		{
			// IndexOf returns -1 for a row not in this collection.
			return rows.IndexOf(item) != -1;
		}

		public void CopyTo(DataRow[] array, int arrayIndex)
		{
			rows.CopyTo(array, arrayIndex);
		}

		public IEnumerator<DataRow> GetEnumerator()
		{
			foreach (DataRow row in rows)
				yield return row;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return rows.GetEnumerator();
		}

		/// <summary>
		/// Every mutator throws, in line with IsReadOnly. Change rows through the table instead.
		/// </summary>
		public void Insert(int index, DataRow item) { throw new NotSupportedException(); }
		public void RemoveAt(int index) { throw new NotSupportedException(); }
		public void Add(DataRow item) { throw new NotSupportedException(); }
		public void Clear() { throw new NotSupportedException(); }
		public bool Remove(DataRow item) { throw new NotSupportedException(); }
	}
}
