/*
 * Carries a clicked column's index and a sort direction to ViewColumnClickedEventHandler handlers.
 * The one-argument constructor sets the direction to -1, and DataAwareView treats only 1 as
 * ascending.
 */
using System;

namespace SyviNia.Controls
{
	[Serializable]
	public delegate void ViewColumnClickedEventHandler(object sender, ViewColumnClickedEventArgs e);

	public class ViewColumnClickedEventArgs
	{
		public ViewColumnClickedEventArgs(int columnIndex)
		{
			this.columnIndex	= columnIndex;
			sortDirection		= -1;
		}

		public ViewColumnClickedEventArgs(int columnIndex, int sortDirection)
		{
			this.columnIndex	= columnIndex;
			this.sortDirection	= sortDirection;
		}

		public int ColumnIndex		{get {return columnIndex;}}
		public int SortDirection	{get {return sortDirection;}}

		private int		columnIndex;
		private int		sortDirection;
	}
}
