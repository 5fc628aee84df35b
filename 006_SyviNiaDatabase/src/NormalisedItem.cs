/*
 * Wraps one string value, which ToString returns unchanged.
 */
namespace SyviNia.Database
{
	public class NormalisedItem
	{
		public string Value;

		public NormalisedItem() { }
		public NormalisedItem(string value) { this.Value = value; }

		public override string ToString()
		{
			return this.Value;
		}
	}
}
