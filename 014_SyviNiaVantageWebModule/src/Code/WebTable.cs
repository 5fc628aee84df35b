/*
 * Presents a `DataView` as a grid source, with filtering, sorting, anonymisation and display
 * formatting. Row numbers given to `Count`, `Value` and `Display` are positions in an optional
 * index map (`alteredView`). That map is rebuilt lazily: the setters only mark the table dirty,
 * and the next read rebuilds it from the filter and then the sort. Every value passes through
 * `RawValue`, which smooths IPv4-mapped IPv6 addresses and anonymises grouped user columns when
 * `ScrambleUsers` is set. The table's type decides the key columns, colours and default sort
 * directions.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections.Generic;
using System.Net;
using SyviNia.Common.Queries;
using SyviNia.Library;
using SyviNia.Vantage.WebModule.Analysis;
using SyviNia.Vantage.WebModule.Reports;
using ClassLib = SyviNia.Library;

namespace SyviNia.Vantage.WebModule.Code
{
	public class WebTable
	{
		DataView view;
		int[] alteredView;
		bool scrambleUsers;

		int sortDirection;
		int sortColumn = -1;
		string filter = "";

		bool dirty = true;


		public WebTable(DataView view)
		{
			this.view = view;
			dirty = true;

			// The starting sort column and direction come from whatever sort the `DataView`
			// already has.
			SyviNia.Controls.ViewSortInfo sortInfo = GetSortInfo(view);
			this.sortColumn = sortInfo.Column;
			this.sortDirection = sortInfo.Direction;
		}

		/// <summary>
		/// Parses a sort string such as "Name DESC" into column index and direction (-1). If the
		/// text before the last space is not a column, the whole string is tried as a column name
		/// with direction 1, so "My Col" resolves as the column "My Col". If no column is found,
		/// the result is `Empty`.
		/// </summary>
		private SyviNia.Controls.ViewSortInfo GetSortInfo(DataView dataSource)
		{
			string sort = dataSource.Sort;
			if (sort.Length > 0)
			{
				bool noEnd = false;
				int idx = sort.LastIndexOf(' ');
				int col;
				if (idx > -1)
					col = dataSource.Table.Columns.IndexOf(sort.Substring(0, idx));
				else
					col = -1;

				if (col == -1)
				{
					col = dataSource.Table.Columns.IndexOf(sort);
					noEnd = true;
				}

				if (col > -1)
				{
					int direction = -1;
					if (noEnd)
						direction = 1;
					else
						direction = sort.Substring(idx + 1, sort.Length - (idx + 1)) == "DESC" ? -1 : 1;

					return new SyviNia.Controls.ViewSortInfo(col, direction);
				}
			}

			return SyviNia.Controls.ViewSortInfo.Empty;
		}

		public bool isTrendData()
		{
			return (view.Table is TrendDataTable);
		}

			public DataColumnCollection Columns
		{
			get
			{
				return view.Table.Columns;
			}
		}

		/// <summary>
		/// Reads a cell by view position and rewrites IPv4-mapped IPv6 addresses through
		/// `IPHelper`; any exception during that rewrite leaves the value unchanged. With
		/// `ScrambleUsers` set, grouped columns of a `QueryDataTable` whose names
		/// `IsAnonymousColumn` accepts are passed through `VantageWeb.Anonymise`.
		/// </summary>
		object RawValue(int row, int col)
		{
			object o = view[row][col];
			
			// Smooth IPv6 support.
			if (o.GetType() == typeof (IPAddress))
				o = IPAddress.Parse(IPHelper.SmoothOperator(IPAddress.Parse(o.ToString())));
			// The text after ":ffff:" starts 6 characters past the match and is checked as an
			// address before the value is rewritten.
			int idx = o.ToString().IndexOf(":ffff:", StringComparison.Ordinal);
			if (idx > -1)
			{
				try
				{
					if (IPHelper.TryParse(o.ToString().Substring(idx + 6)))
						o = IPHelper.SmoothOperator(IPAddress.Parse(o.ToString()));
				}
				catch {}
			}
	
			// Handle anonomity.
			if (scrambleUsers && view.Table is QueryDataTable && ((QueryDataTable)(view.Table)).Definition.Columns[col].Grouped && VantageWeb.IsAnonymousColumn(Columns[col].ColumnName))
				o = VantageWeb.Anonymise(o);

			return o;
		}

		public int[] KeyIndexes()
		{
			if (!(view.Table is QueryDataTable))
				return new int[1];
			return ((QueryDataTable)(view.Table)).Definition.GetKeyIndexes();
		}

		public string[] KeyNames()
		{
			if (view.Table is QueryDataTable)
				return ((QueryDataTable)(view.Table)).Definition.GetKeyDisplayNames();
			else
				return new string[] { Columns[0].ColumnName };
		}

		public Color ColumnColor(int i)
		{
			if (!(view.Table is TrendDataTable))
				return Color.Transparent;

			return ((TrendDataTable)(view.Table)).ColorFor(i);
		}

		public string Footer(int column)
		{
			return Display(FooterValue(column), column);
		}

		public object FooterValue(int column)
		{
			// Sums the whole underlying table, not only the filtered rows; the column name is
			// bracketed for `Compute`.
			return view.Table.Compute("SUM([" + Columns[column].ColumnName + "])", null);
		}

		/// <summary>
		/// The text comes from `VantageWeb.NeedDisplayValue`, which fills in the event args for
		/// this view and column.
		/// </summary>
		public string Display(object o, int column)
		{
			ClassLib.NeedDisplayValueEventArgs disp = new ClassLib.NeedDisplayValueEventArgs(column, o);
			VantageWeb.NeedDisplayValue(view, disp);
			return disp.Text;
		}

		public string AliasName
		{
			get
			{
				if (!(view.Table is AliasedQueryDataTable))
					return null;
				return ((AliasedQueryDataTable)(view.Table)).Alias;
			}
		}

		public QueryDefinition Definition
		{
			get
			{
				if (!(view.Table is QueryDataTable))
					return null;
				return ((QueryDataTable)(view.Table)).Definition;
			}
		}

		/// <summary>
		/// For a query table, non-grouped (measure) columns start descending and grouped columns
		/// start ascending.
		/// </summary>
		public int InitialSortDirection(int column)
		{
			if (!(view.Table is QueryDataTable))
				return 1;
			if (!((QueryDataTable)(view.Table)).Definition.Columns[column].Grouped)
				return -1;
			return 1;
		}

		public bool ScrambleUsers
		{
			get
			{
				return scrambleUsers;
			}
			set
			{
				scrambleUsers = value;
				dirty = true;
			}
		}

		public int SortColumn
		{
			get
			{
				return sortColumn;
			}
			set
			{
				sortColumn = value;
				dirty = true;
			}
		}

		public int SortDirection
		{
			get
			{
				return sortDirection;
			}
			set
			{
				sortDirection = value;
				dirty = true;
			}
		}

		public string Filter
		{
			get
			{
				return filter;
			}
			set
			{
				filter = value;
				dirty = true;
			}
		}

		public int Count
		{
			get
			{
				DirtyCheck();
				if (alteredView == null)
					return view.Count;
				return alteredView.Length;
			}
		}

		public string Display(int row, int col)
		{
			DirtyCheck();
			return Display(Value(row, col), col);
		}

		public object Value(int row, int col)
		{
			DirtyCheck();
			if (alteredView != null)
				return RawValue(alteredView[row], col);
			return RawValue(row, col);
		}

		/// <summary>
		/// Every public read goes through here, so a change made by any setter takes effect on the
		/// next read.
		/// </summary>
		void DirtyCheck()
		{
			if (dirty)
				Build();
		}

		void Build()
		{
			if (!dirty)
				return;
			// Setting `view.Sort` reorders the underlying view before the filter and sort map are
			// computed against its positions.
			if (sortColumn > -1)
				view.Sort = string.Format("{0} {1}", view.Table.Columns[sortColumn].ColumnName, sortDirection == 1 ? "ASC" : "DESC");
			alteredView = PerformSort(PerformFilter());
			dirty = false;
		}

		/// <summary>
		/// A null result means there is no filter and every row is shown. A query table matches a
		/// row when any grouped column contains the text, ignoring case. Any other table only
		/// checks column 0.
		/// </summary>
		int[] PerformFilter()
		{
			List<int> sorted = new List<int>();

			if (filter == null || filter == "")
				return null;

			if (view.Table is QueryDataTable)
			{
				QueryDataTable table = (QueryDataTable)(view.Table);
				for (int i = 0; i < table.Rows.Count; i++)
				{
					for (int j = 0; j < table.Columns.Count; j++)
					{
						if (table.Definition.Columns[j].Grouped && RawValue(i, j).ToString().ToLower().Contains(filter.ToLower()))
						{
							sorted.Add(i);
							break;
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < view.Table.Rows.Count; i++)
					if (RawValue(i, 0).ToString().ToLower().Contains(filter.ToLower()))
						sorted.Add(i);
			}

			return sorted.ToArray();
		}

		/// <summary>
		/// With no sort column or a direction of 0, the input map is returned unchanged. Otherwise
		/// a null map becomes the identity map 0..Count-1 before it is sorted.
		/// </summary>
		int[] PerformSort(int[] input)
		{
			if (sortColumn > -1)
				view.Sort = string.Format("{0} {1}", view.Table.Columns[sortColumn].ColumnName, sortDirection == 1 ? "ASC" : "DESC");

			// If do not need any sorting, use the indexes given.
			int[] sortMap = input;
			if (sortColumn != -1 && sortDirection != 0)
			{
				// We need to sort, build a sorting map if there is not one.
				if (sortMap == null)
				{
					sortMap = new int[view.Count];
					for (int i = 0; i < sortMap.Length; i++)
						sortMap[i] = i;
				}

				// Perform sorting on the map.
				Array.Sort(sortMap, (a, b) =>
					{
						object va = RawValue(a, sortColumn), vb = RawValue(b, sortColumn);
						// `DBNull` counts as smaller than any value, so when ascending (1) empty
						// cells come first and when descending (-1) they come last.
						bool na = va is DBNull, nb = vb is DBNull;
						if (na || nb)
							return (na == nb ? 0 : (na ? -1 : 1)) * sortDirection;
						// IP addresses are compared by their string form.
						if (va.GetType() == typeof(IPAddress))
						{
							string vaValue = va.ToString();
							string vbValue = vb.ToString();
							return ((IComparable)vaValue).CompareTo(vbValue) * sortDirection;
						}

						return (va as IComparable).CompareTo(vb) * sortDirection;
					});
			}

			return sortMap;
		}
	}
}
