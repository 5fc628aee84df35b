namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Marks the WatchGuard format 1 records, so that they can be told apart as one family.
	/// </summary>
	public interface IWatchguardFormat1Schema
	{
	}
}
