namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Marks the Fortinet records built on the Fortinet header, so that they can be told apart as one family.
	/// </summary>
	public interface IFortinetSchema
	{
	}
}
