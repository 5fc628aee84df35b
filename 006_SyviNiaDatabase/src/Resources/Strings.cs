namespace SyviNia.Database.Resources
{
	/// <summary>
	///		Provides access to the SyviNia.Library Localizer class
	/// </summary>
	internal sealed class Strings
	{
		/// <summary>
		/// Uses the same resource base name as the generated strings class, so both read one
		/// resource set.
		/// </summary>
		private static SyviNia.Library.Localizer localizer = new SyviNia.Library.Localizer("SyviNia.Database.Resources.strings", typeof(Strings).Assembly);

		private Strings()
		{
		}

        public static SyviNia.Library.Localizer Localizer
		{
			get
			{
				return localizer;
			}
		}
	}
}
