namespace SyviNia.Library
{
	/// <summary>
	/// Looks up localised strings for a Localizer: first in the language's string set, then in
	/// the fallback set. GetString returns null when neither holds the key.
	/// </summary>
	public abstract class LocalizerAccess
	{
		public abstract string GetString(string name);
	}
}
