using System.Text;

namespace SyviNia.Library
{
	/// <summary>
	/// File name checks with the rules of Windows file systems, which are stricter than those of
	/// Unix, so that names made here work everywhere.
	/// </summary>
	public static class PathHelper
	{
		/// <summary>
		/// Characters a file name may not hold (control characters are refused as well).
		/// </summary>
		public static readonly char[] InvalidFilenameChars = new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };

		private static bool IsInvalid(char c)
		{
			return c < 32 || System.Array.IndexOf(InvalidFilenameChars, c) >= 0;
		}

		/// <summary>
		/// True for a name without invalid characters; blank names are the caller's to refuse.
		/// </summary>
		public static bool ValidFilename(string name)
		{
			foreach (char c in name)
				if (IsInvalid(c))
					return false;
			return true;
		}

		/// <summary>
		/// The name with each invalid character replaced by an underscore.
		/// </summary>
		public static string MakeValidFilename(string name)
		{
			StringBuilder result = new StringBuilder(name.Length);
			foreach (char c in name)
				result.Append(IsInvalid(c) ? '_' : c);
			return result.ToString();
		}
	}
}
