/*
 * Binds a DataView to a View. Setting DataSource rebuilds one column per table column, headed by
 * its caption, and far-aligns int, long, double and TimeSpan columns. Those columns after the
 * first get a total in their footer, and UpdateCount then sets the row count and writes a total
 * into the first footer. OnNeedData fills each requested row from its DataRow, and every cell and
 * footer passes through GetDisplayValue. A header click rewrites the DataView's Sort string, which
 * GetSortInfo parses back into a column and direction.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Diagnostics;
using System.Security.Permissions;
using SyviNia.Library;

namespace SyviNia.Controls
{
	[Serializable]
	[DesignTimeVisible(true),ToolboxItem(true)]
	public class DataAwareView : View
	{
		public DataAwareView()
		{
		}

		public DataView DataSource
		{
			get {return dataSource;}
	
			set
			{
				// Columns and sort state are reset first, so setting null leaves an empty,
				// unsorted view. The rows go first: clearing the columns can repaint at once.
				Count			= 0;
				Columns.Clear();
				SortColumn		= -1;
				dataSource		= value;
			
				if (dataSource != null)
				{
					string	sort		= dataSource.Sort;
					ViewSortInfo	sortInfo	= GetSortInfo(dataSource);
					SortColumn	= sortInfo.Column;
					SortDirection	= sortInfo.Direction;

					for (int i = 0; i < dataSource.Table.Columns.Count; i++)
					{
						DataColumn	dataColumn	= dataSource.Table.Columns[i];
						ViewColumn	viewColumn	= new ViewColumn(dataColumn.Caption, 100, StringAlignment.Near);

						int	index	= Columns.Add(viewColumn);
						try
						{
							if (dataColumn.DataType == typeof(int) || dataColumn.DataType == typeof(long) || dataColumn.DataType == typeof(TimeSpan) || dataColumn.DataType == typeof(double))
							{
								viewColumn.TextFormat.Alignment	= StringAlignment.Far;
							}
							// Column 0 gets no sum because UpdateCount writes the row total into
							// its footer. Compute covers every table row, not only those the
							// view's filter keeps, and the brackets let names with spaces through,
							// e.g. SUM([Unit Price]).
							if (i > 0 && (dataColumn.DataType == typeof(int) || dataColumn.DataType == typeof(long) || dataColumn.DataType == typeof(double)))
							{
								viewColumn.Footer	= GetDisplayValue(index, dataSource.Table.Compute("SUM([" + dataColumn.ColumnName + "])", null));
							}
							else if (i > 0 && dataColumn.DataType == typeof(TimeSpan))
							{
								TimeSpan	total	= TimeSpan.Zero;
								try
								{
									for (int j = 0; j < dataSource.Table.Rows.Count; j++)
									{
										// A value that is not a TimeSpan, such as DBNull, or a sum
										// past TimeSpan.MaxValue throws here, and the catch then
										// shows MaxValue.
										total	+= (TimeSpan) dataSource.Table.Rows[j][i];
									}

									viewColumn.Footer	= GetDisplayValue(index, total);
								}
								catch (Exception x)
								{
									Trace.WriteLine(String.Format("Timespan maxed out for footer column {0}  : Exception: {1}", dataColumn.Caption, x.ToString()));
									viewColumn.Footer = GetDisplayValue(index, TimeSpan.MaxValue);
								}
							}
						}
						catch (Exception x)
						{
							// Any other failure, such as Compute rejecting the expression, leaves
							// the footer reading "error".
							Trace.WriteLine(String.Format("Failed to calculate footer for column {0}: {1}", dataColumn.Caption, x.ToString()));
							viewColumn.Footer	= "error";
						}
					}
				}

				UpdateCount();
			}
		}

		/// <summary>
		/// Splits Sort at its last space. "Unit Price DESC" finds "Unit Price" and gives -1. "Unit
		/// Price" alone first tries "Unit", then matches the whole string with direction 1. Only an
		/// exact "DESC" gives -1, and an unknown column gives Empty.
		/// </summary>
		public static ViewSortInfo GetSortInfo(DataView dataSource)
		{
			string	sort	= dataSource.Sort;

			if (sort.Length > 0)
			{
				bool	noDirection	= false;
				int	dotPos		= sort.LastIndexOf(' ');
				int	sortColumn;
				if (dotPos > -1)
				{
					sortColumn	= dataSource.Table.Columns.IndexOf(sort.Substring(0, dotPos));
				}
				else
				{
					sortColumn	= -1;
				}

				if (sortColumn == -1)
				{
					// No direction specified, but the column name itself may have spaces in.
					sortColumn	= dataSource.Table.Columns.IndexOf(sort);
					noDirection	= true;
				}

				if (sortColumn > -1)
				{
					int	sortDirection	= -1;
					if (noDirection)
					{
						sortDirection	= 1;
					}
					else
					{
						sortDirection	= sort.Substring(dotPos+1, sort.Length - (dotPos+1)) == "DESC" ? -1 : 1;
					}

					return new ViewSortInfo(sortColumn, sortDirection);
				}
			}
			
			return ViewSortInfo.Empty;
		}

		/// <summary>
		/// If a filter shows 40 of the table's 100 rows, the partial-total format receives 40 and
		/// 100; when all rows show, the total format receives the count alone.
		/// </summary>
		public void UpdateCount()
		{
			if (DataSource == null)
			{
				Count	= 0;
			}
			else
			{
				Count	= dataSource.Count;
				if (Columns.Count > 0)
				{
					if (dataSource.Table.Rows.Count != dataSource.Count)
					{
						Columns[0].Footer	= Resources.Strings.Localizer.GetFormat("DataAwareView.TotalFooterPartial", dataSource.Count, dataSource.Table.Rows.Count);
					}
					else
					{
						Columns[0].Footer	= Resources.Strings.Localizer.GetFormat("DataAwareView.TotalFooter", dataSource.Count);
					}
				}
			}
		}

		/// <summary>
		/// A NeedDisplayValue handler gets the DataView as sender, and its Text is returned as is;
		/// without a handler ToString is used, so DBNull shows as empty text.
		/// </summary>
		protected string GetDisplayValue(int column, object value)
		{
			if (NeedDisplayValue != null)
			{
				NeedDisplayValueEventArgs	eventArgs	= new NeedDisplayValueEventArgs(column, value);
				NeedDisplayValue(DataSource, eventArgs);
				return eventArgs.Text;
			}
			else
			{
				return value.ToString();
			}
		}

		public event SyviNia.Library.NeedDisplayValueEventHandler	NeedDisplayValue;

		/// <summary>
		/// e.Index is a position in the view's sorted, filtered order, and item slot i matches
		/// table column i because the setter adds columns in table order.
		/// </summary>
		protected override void OnNeedData(ViewNeedDataEventArgs e)
		{
			base.OnNeedData (e);

            for (int i = 0; i < dataSource.Table.Columns.Count; i++)
            {
                e.Item[i] = GetDisplayValue(i, dataSource[e.Index].Row[i]);
            }
		}

		protected override void OnColumnClicked(ViewColumnClickedEventArgs e)
		{
			Cursor.Current	= Cursors.WaitCursor;
			try
			{
				// Builds e.g. "Unit Price ASC", which GetSortInfo reads back by its last space;
				// only direction 1 means ascending. The base call comes after the re-sort.
				dataSource.Sort	=  string.Format("{0} {1}", dataSource.Table.Columns[e.ColumnIndex].ColumnName, e.SortDirection == 1 ? "ASC" : "DESC");
			}
			finally
			{
				Cursor.Current	= Cursors.Default;
			}
			
			base.OnColumnClicked (e);
		}

		private DataView	dataSource		= null;
	}
}
