namespace SyviNia.Library
{
	/// <summary>
	/// How much memory the programs may use for caches.
	/// </summary>
	public enum MemoryUsageMode
	{
		Low,
		Normal,
		High
	}
}
