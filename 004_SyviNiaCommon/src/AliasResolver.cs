using System;
using System.Collections;

namespace SyviNia.Common
{
	/// <summary>
	/// Opens aliases for lookup by name. A string alias with a parent is opened with its parent's
	/// access, so its values are first mapped through the parent.
	/// </summary>
	public class AliasResolver
	{
		private Hashtable accesses = new Hashtable(StringComparer.OrdinalIgnoreCase);
		private Hashtable aliases = new Hashtable(StringComparer.OrdinalIgnoreCase);

		public AliasResolver()
		{
		}

		public AliasResolver(ICollection aliases)
		{
			Open(aliases);
		}

		/// <summary>
		/// Makes every alias of the collection known; each is opened on first use.
		/// </summary>
		public void Open(ICollection aliases)
		{
			if (aliases == null)
				return;
			foreach (Alias alias in aliases)
			{
				if (alias != null && alias.Name != null)
					this.aliases[alias.Name] = alias;
			}
		}

		/// <summary>
		/// Opens one alias and returns its access.
		/// </summary>
		public AliasAccess Open(Alias alias)
		{
			if (alias == null)
				return null;

			aliases[alias.Name] = alias;
			AliasAccess access = CreateAccess(alias);
			accesses[alias.Name] = access;

			if (alias is StringAlias && ((StringAlias)alias).HasParent)
			{
				string parent = ((StringAlias)alias).Parent;
				// A parent naming the alias itself would loop forever.
				if (String.Compare(parent, alias.Name, true) != 0)
					access.Parent = this[parent];
			}
			return access;
		}

		private static AliasAccess CreateAccess(Alias alias)
		{
			if (alias is SubnetAlias)
				return new SubnetAliasAccess(alias);
			return new StringAliasAccess(alias);
		}

		/// <summary>
		/// The access of the named alias, or null when no such alias is known.
		/// </summary>
		public AliasAccess this[string name]
		{
			get
			{
				if (name == null)
					return null;

				lock (accesses)
				{
					AliasAccess access = (AliasAccess)accesses[name];
					if (access != null)
						return access;

					Alias alias = (Alias)aliases[name];
					if (alias == null)
						return null;

					return Open(alias);
				}
			}
		}

		/// <summary>
		/// The key of the value's group in the named alias. With no such alias the value is
		/// returned as text.
		/// </summary>
		public object Resolve(string alias, object value)
		{
			AliasAccess access = this[alias];
			if (access == null)
			{
				if (value == null)
					return null;
				if (value is DateTime)
					return ((DateTime)value).Date.ToShortDateString();
				return value.ToString();
			}
			return access.Resolve(value);
		}

		/// <summary>
		/// The number of groups in the named alias.
		/// </summary>
		public long GetAliasCount(string alias)
		{
			AliasAccess access = this[alias];
			if (access == null)
				throw new ArgumentException("The alias \"" + alias + "\" does not exist.", "alias");
			return access.Alias.Entries.Count;
		}
	}
}
