/*
 * Pairs a column index with a sort direction; Empty holds -1 for both.
 */
namespace SyviNia.Controls
{
	public struct ViewSortInfo
	{
		public ViewSortInfo(int column, int direction)
		{
			Column = column;
			Direction = direction;
		}
		public int			Column;
		public int			Direction;
		public static ViewSortInfo	Empty = new ViewSortInfo(-1, -1);
	}
}
