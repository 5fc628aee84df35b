/*
 * Two-value choice, Include or Exclude, for what happens on a match.
 */
namespace SyviNia.Reports
{
	public enum ActionOnMatch
	{
		Include,
		Exclude
	}
}
