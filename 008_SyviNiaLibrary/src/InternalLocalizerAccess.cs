using System.Resources;

namespace SyviNia.Library
{
	/// <summary>
	/// Strings embedded in an assembly as resources.
	/// </summary>
	internal class InternalLocalizerAccess : LocalizerAccess
	{
		private ResourceManager primary;
		private ResourceManager fallback;

		public InternalLocalizerAccess(ResourceManager primary, ResourceManager fallback)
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
