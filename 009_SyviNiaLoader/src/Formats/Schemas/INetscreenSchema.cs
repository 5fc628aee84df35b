namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Marks the Netscreen records, so that they can be told apart as one family.
	/// </summary>
	public interface INetscreenSchema
	{
	}
}
