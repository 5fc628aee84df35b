namespace SyviNia.Reports.Resources
{
	/// <summary>
	/// Provides access to various useful objects (like the Localizer) for this
	/// namespace
	/// </summary>
	public sealed class Strings
	{
		/// <summary>
		/// This uses the same base name as strings, so both read one resource set.
		/// </summary>
		private static Library.Localizer localizer =
			new Library.Localizer("SyviNia.Reports.Resources.strings",
									typeof(Strings).Assembly);

		private Strings()
		{
		}

		/// <summary>
		/// Gets the localizer for the strings of this namespace
		/// </summary>
		public static Library.Localizer Localizer
		{
			get
			{
				return Strings.localizer;
			}
		}
	}
}
