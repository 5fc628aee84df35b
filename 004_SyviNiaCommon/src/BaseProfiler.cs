using System;
using System.Collections;

namespace SyviNia.Common
{
	/// <summary>
	/// Base of the profile matchers: the constructor opens every profile of the collection and
	/// then optimises the search structure. Resolve gives the best matching profile; as an
	/// IProfileResolver it gives that profile's name.
	/// </summary>
	public abstract class BaseProfiler : IProfileResolver
	{
		/// <summary>
		/// Statistics of the lookups made so far: entries scanned and comparisons made.
		/// </summary>
		public static long Length;
		public static long Tests;

		/// <summary>
		/// Where the last match started in the value and how long it was; -1 and 0 for none.
		/// </summary>
		protected int matchPosition = -1;
		protected int matchLength = 0;

		protected BaseProfiler(ICollection profiles)
		{
			if (profiles != null)
			{
				foreach (Profile profile in profiles)
					Open(profile);
			}
			Optimise();
		}

		/// <summary>
		/// Adds the keywords of a profile to the search structure.
		/// </summary>
		public abstract void Open(Profile profile);

		/// <summary>
		/// The profile that best matches the value, or null.
		/// </summary>
		public abstract Profile Resolve(string value);

		public virtual void Optimise()
		{
		}

		public virtual void Validate()
		{
		}

		string IProfileResolver.Resolve(string value)
		{
			if (value == null)
				return null;
			Profile profile = Resolve(value);
			return (profile == null) ? null : profile.Name;
		}
	}
}
