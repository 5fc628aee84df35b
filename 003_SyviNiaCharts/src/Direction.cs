namespace SyviNia.Charts
{
	/// <summary>
	/// A set of enums used for arrow shapes
	/// </summary>
	public enum Direction
	{
		Up=0, Down, Left, Right
	}
}
