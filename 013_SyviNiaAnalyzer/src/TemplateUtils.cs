using System.Collections;
using SyviNia.Common;

namespace SyviNia.Analyzer
{
	/// <summary>
	/// The number a copy of a template takes in its name ("Name (2)") and the position after the
	/// last template of that name.
	/// </summary>
	public struct UniqueNumberAndInsertIndex
	{
		public int uniqueNumber;
		public int insertIndex;
	}

	public static class TemplateUtils
	{
		/// <summary>
		/// Adds a template to a set, numbering its name ("Name (2)") when the name is taken and
		/// giving it a family of its own when one of its family is already there.
		/// </summary>
		public static void AddAsUnique(Template template, Templates templates)
		{
			UniqueNumberAndInsertIndex number = GetUniqueNumberAndInsertIndex(templates, template);
			if (number.uniqueNumber > 1)
				template.ID.DisplayName = template.ID.DisplayName + " (" + number.uniqueNumber + ")";
			if (templates.IndexOf(template) != -1)
				template.ID.Family = System.Guid.NewGuid().ToString();
			templates.Add(template);
		}

		/// <summary>
		/// uniqueNumber is 1 while no template has the name; otherwise the lowest number from 2
		/// that no "Name (n)" uses. insertIndex follows the last template named so.
		/// </summary>
		public static UniqueNumberAndInsertIndex GetUniqueNumberAndInsertIndex(Templates templates, Template template)
		{
			UniqueNumberAndInsertIndex result = new UniqueNumberAndInsertIndex();
			result.uniqueNumber = 1;
			result.insertIndex = templates.Count;

			string name = template.ID.DisplayName;
			IList list = templates;
			bool taken = false;
			for (int i = 0; i < list.Count; i++)
			{
				string other = ((Template)list[i]).ID.DisplayName;
				if (other == name || other.StartsWith(name + " (", System.StringComparison.Ordinal))
				{
					taken |= other == name;
					result.insertIndex = i + 1;
				}
			}
			if (!taken)
				return result;

			int number = 2;
			for (bool used = true; used; )
			{
				used = false;
				for (int i = 0; i < list.Count && !used; i++)
					used = ((Template)list[i]).ID.DisplayName == name + " (" + number + ")";
				if (used)
					number++;
			}
			result.uniqueNumber = number;
			return result;
		}
	}
}
