/*
 * Fills the inherited Storage caches by hand. A table is indexed by name and, depending on its
 * origin type, also becomes the tables, data groups, meta or unique system table, or creates a
 * normalisation domain; for example "NormalisationCity" creates domain "City". Data groups are
 * keyed by table and partition, and meta entries by name.
 */
using System;
using SyviNia.Library;

namespace SyviNia.Database
{
	public class DiagnosticStorage : Storage
	{
		public DiagnosticStorage(string location) : base(location) {}

		public void Add(Table table)
		{
			tableCache.Add(table.Name, table);

			if (table.OriginType == typeof(Table))
			{
				tables = table;
			}
			else if (table.OriginType == typeof(DataGroup))
			{
				dataGroups = table;
			}
			else if (table.OriginType == typeof(Meta))
			{
				meta = table;
			}
			else if (table.OriginType == typeof(Unique))
			{
				unique = table;
			}
			else if (table.OriginType == typeof(NormalisedItem) && table.Name.IndexOf("Normalisation", StringComparison.Ordinal) == 0)
			{
				// normalised data is an internal type - so scoop it into a normalised domain
				normalisation.CreateDomain(table.Name.Substring("Normalisation".Length, table.Name.Length - "Normalisation".Length));
			}
		}

		public void Add(DataGroup group)
		{
			Storage.DataGroupCacheKey key = new Storage.DataGroupCacheKey(group.Table, group.Partition);
			// Assigning through the indexer means a later group with the same table and partition
			// replaces the earlier one instead of failing.
			dataGroupCache[key] = group;
		}

		public void Add(Meta meta)
		{
			metaCache.Add(meta.Name, meta);
		}

		public void SetGroupStorage(DataGroup group)
		{
			group.Storage = this;
		}
	}
}
