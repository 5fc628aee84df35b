using System;
using System.Collections;
using System.Text;
using System.Xml;

using SyviNia.Library;

namespace SyviNia.Common
{
	/// <summary>
	/// A named mapping of raw values (strings, addresses) to group keys, with the summaries it is
	/// bound to. StringAlias and SubnetAlias hold the entries; an AliasAccess looks values up.
	/// </summary>
	[Serializable]
	public abstract class Alias : ISyviNiaXml, ICloneable
	{
		private string name = "";
		private string description = "";
		private AliasEntry unknown = null;
		protected AliasBindings bindings = new AliasBindings();

		protected Alias()
		{
		}

		protected Alias(string name, string description)
		{
			this.name = name;
			this.description = description;
		}

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		public string Description
		{
			get
			{
				return description;
			}
			set
			{
				description = value;
			}
		}

		/// <summary>
		/// The group that values matching no entry fall into; null leaves them unresolved.
		/// </summary>
		public AliasEntry Unknown
		{
			get
			{
				return unknown;
			}
			set
			{
				unknown = value;
			}
		}

		public AliasBindings Bindings
		{
			get
			{
				return bindings;
			}
		}

		public abstract AliasEntries Entries
		{
			get;
			set;
		}

		public abstract void Read(XmlReader reader);

		public abstract void Write(XmlWriter writer);

		public abstract object Clone();

		/// <summary>
		/// Copies name, description and bindings from another alias.
		/// </summary>
		public Alias Assign(Alias from)
		{
			if (from != null)
			{
				name = from.name;
				description = from.description;
				bindings = (AliasBindings)from.bindings.Clone();
			}
			return this;
		}

		public virtual void Clear()
		{
			description = "";
			unknown = null;
			bindings.Clear();
			Entries.Clear();
		}

		/// <summary>
		/// Adds the other alias's entries and bindings to this one: values go into the entry of the
		/// same key (created when missing), skipping values already there.
		/// </summary>
		public void Merge(Alias other)
		{
			if (other == null || other == this)
				return;

			foreach (AliasEntry entry in other.Entries)
			{
				AliasEntry target = Entries.Force(entry.Key);
				foreach (object value in entry.Values)
				{
					if (!target.Values.Contains(value))
						target.Values.Add(value);
				}
			}

			foreach (AliasBinding binding in other.Bindings)
			{
				if (!bindings.Contains(binding.ToString()))
					bindings.Add((AliasBinding)binding.Clone());
			}
		}

		/// <summary>
		/// True when one of the bindings applies to the summary.
		/// </summary>
		internal bool IsBoundTo(Type schema, string display, string expression)
		{
			string schemaName = (schema == null) ? "*" : DisplayNameAttribute.GetSchemaName(schema);
			foreach (AliasBinding binding in bindings)
			{
				if (binding.Matches(schemaName, display, expression))
					return true;
			}
			return false;
		}

		/// <summary>
		/// A one-line dump of the whole alias, for diagnostics.
		/// </summary>
		public virtual string ToStringAdvanced()
		{
			StringBuilder builder = new StringBuilder(name);
			builder.Append(", ");
			builder.Append(description);
			builder.Append("; ");
			builder.Append(bindings);
			builder.Append("; ");
			foreach (AliasEntry entry in Entries)
			{
				builder.Append(entry);
				builder.Append(", ");
			}
			return builder.ToString();
		}

		public override string ToString()
		{
			return name;
		}
	}

	/// <summary>
	/// Looks values up in one alias.
	/// </summary>
	public abstract class AliasAccess
	{
		/// <summary>
		/// The entry the value belongs to, the alias's Unknown entry, or null.
		/// </summary>
		public abstract AliasEntry GetEntry(object value);

		public abstract Alias Alias
		{
			get;
		}

		/// <summary>
		/// The access of the alias this one refines (string aliases only).
		/// </summary>
		public abstract AliasAccess Parent
		{
			get;
			set;
		}

		/// <summary>
		/// The key of the value's entry; a value with no entry stays as its own text.
		/// </summary>
		public object Resolve(object value)
		{
			AliasEntry entry = GetEntry(value);
			if (entry != null)
				return entry.Key;
			if (value == null)
				return null;
			if (value is DateTime)
				return ((DateTime)value).Date.ToShortDateString();
			return value.ToString();
		}
	}
}
