namespace SyviNia.Library
{
	/// <summary>
	/// Generates unique names
	/// </summary>
	public static class UniqueName
	{
		/// <summary>
		/// Gets a unique name
		/// </summary>
		/// <param name="name">Ideal name</param>
		/// <param name="checkProc">Called to check if name is in use</param>
		/// <returns>Unique name</returns>
		public static string GetUniqueName(string name, UniqueNameCheckDelegate checkProc)
		{
			// The first retry is suffixed "(2)", so "Report" becomes "Report (2)", then "Report
			// (3)". It loops until checkProc returns false.
			string nameBase = name;
			string newName = name;
			int i = 1;
			while (checkProc(newName))
				newName = string.Format("{0} ({1})", nameBase, ++i);
			return newName;
		}
	}
}
