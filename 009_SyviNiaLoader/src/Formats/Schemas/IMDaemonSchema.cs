namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Marks the MDaemon records, so that they can be told apart as one family.
	/// </summary>
	public interface IMDaemonSchema
	{
	}
}
