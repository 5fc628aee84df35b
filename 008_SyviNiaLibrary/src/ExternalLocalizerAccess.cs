namespace SyviNia.Library
{
	/// <summary>
	/// Strings loaded from resx files outside the program.
	/// </summary>
	internal class ExternalLocalizerAccess : LocalizerAccess
	{
		private Localizer.ExternalStringSet primary;
		private Localizer.ExternalStringSet fallback;

		public ExternalLocalizerAccess(Localizer.ExternalStringSet primary, Localizer.ExternalStringSet fallback)
		{
			this.primary = primary;
			this.fallback = fallback;
		}

		public override string GetString(string name)
		{
			string result = primary.GetString(name);
			if (result == null && fallback != null)
				result = fallback.GetString(name);
			return result;
		}
	}
}
