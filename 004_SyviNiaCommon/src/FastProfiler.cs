using System;
using System.Collections;
using System.Collections.Generic;

namespace SyviNia.Common
{
	/// <summary>
	/// Matches values against the profiles' keywords, ignoring case. The value is scanned from its
	/// start; at the first position where keywords begin, the longest keyword whose profile does
	/// not exclude the value wins. A profile excludes a value that contains one of its exclude
	/// keywords.
	/// </summary>
	public class FastProfiler : BaseProfiler
	{
		private class Keyword
		{
			public string Text;
			public Profile Profile;
		}

		/// <summary>
		/// Keywords by first character, longest first.
		/// </summary>
		private Dictionary<char, List<Keyword>> keywords = new Dictionary<char, List<Keyword>>();
		private Dictionary<Profile, string[]> excludes = new Dictionary<Profile, string[]>();

		public FastProfiler(ICollection profiles) : base(profiles)
		{
		}

		public override void Open(Profile profile)
		{
			if (profile == null)
				return;

			foreach (string include in profile.Includes)
			{
				if (include == null || include == "")
					continue;

				string text = include.ToLowerInvariant();
				List<Keyword> list;
				if (!keywords.TryGetValue(text[0], out list))
				{
					list = new List<Keyword>();
					keywords[text[0]] = list;
				}
				// A keyword repeated in another profile keeps the first profile.
				if (list.Exists(k => k.Text == text))
					continue;
				list.Add(new Keyword { Text = text, Profile = profile });
			}

			List<string> excluded = new List<string>();
			foreach (string exclude in profile.Excludes)
			{
				if (exclude != null && exclude != "")
					excluded.Add(exclude.ToLowerInvariant());
			}
			excludes[profile] = excluded.ToArray();
		}

		public override void Optimise()
		{
			foreach (List<Keyword> list in keywords.Values)
				list.Sort((a, b) => b.Text.Length - a.Text.Length);
		}

		public override Profile Resolve(string value)
		{
			matchPosition = -1;
			matchLength = 0;
			if (value == null || value == "")
				return null;

			string text = value.ToLowerInvariant();
			for (int i = 0; i < text.Length; i++)
			{
				List<Keyword> list;
				if (!keywords.TryGetValue(text[i], out list))
					continue;

				Length += list.Count;
				foreach (Keyword keyword in list)
				{
					Tests++;
					if (String.CompareOrdinal(text, i, keyword.Text, 0, keyword.Text.Length) != 0 || i + keyword.Text.Length > text.Length)
						continue;
					if (IsExcluded(keyword.Profile, text))
						continue;

					matchPosition = i;
					matchLength = keyword.Text.Length;
					return keyword.Profile;
				}
			}
			return null;
		}

		private bool IsExcluded(Profile profile, string text)
		{
			string[] list;
			if (!excludes.TryGetValue(profile, out list))
				return false;
			foreach (string exclude in list)
			{
				if (text.Contains(exclude))
					return true;
			}
			return false;
		}
	}
}
