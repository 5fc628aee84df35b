namespace SyviNia.Library
{
	/// <summary>
	/// Small string tests.
	/// </summary>
	public static class StringUtil
	{
		public static bool IsNullOrEmpty(string text)
		{
			return text == null || text.Length == 0;
		}
	}
}
