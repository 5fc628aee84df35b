namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Marks the Cisco VPN concentrator records, so that they can be told apart as one family.
	/// </summary>
	public interface ICiscoSchema
	{
	}
}
