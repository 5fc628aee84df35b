namespace SyviNia.Library.Documents
{
	/// <summary>
	/// Paper sizes; the values index Metrics' page rectangles, so the order must match them.
	/// </summary>
	public enum PageSize
	{
		A4,
		USLetter
	}
}
