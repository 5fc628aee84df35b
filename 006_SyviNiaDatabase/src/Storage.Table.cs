using System;
using System.Collections;
using System.Text;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Database
{
	/// <summary>
	/// Schema entry for a stored table: origin type, stored fields, partitions and flags.
	/// </summary>
	public sealed class Table : ICloneable
	{
		/// <summary>
		///		The internal table name. This can be any pattern.
		/// </summary>
		public string Name;

		private string originTypeName;
		
		/// <summary>
		///		The type string of the origin type. Setting it clears the cached origin type.
		/// </summary>
		public string OriginTypeName
		{
			get
			{
				return originTypeName;
			}
			set
			{
				originTypeName = value;
				// Clearing the cache makes OriginType resolve the new name on next access.
				originTypeCache = null;
			}
		}

		/// <summary>
		///		A count of records. This value does not have to be exact.
		///		The table may have zero or more DataGroups, for partitioning data.
		///		Each DataGroup has a count of records too.
		/// </summary>
		public long  Records;

		/// <summary>
		///		Partition values defined for the schema used in the Table.
		///		If the schema contains partitions, then a number of DataGroups will exist in the Storage.
		///		If no mathcing partitions are present, data will be serialised to a new DataGroup.
		/// </summary>
		public string[] Partition;
		
		/// <summary>
		///		The field names, ids, types and normalisation name/domains (if any) for the table.
		/// </summary>
		public FieldDef[] Fields;

		/// <summary>
		///		Set to true if the application has serialised one or more types 
		///		to a single table using a stub class.
		/// </summary>
		public bool AllowAppBlob;
		
		/// <summary>
		///		Set to true if the table is a system table, which is 
		///		used internally by Storage.
		///		
		///		System tables are prefixed differently.
		/// </summary>
		public bool System;

		private Type internalType;
		private Type originTypeCache;
		
		public Table()
		{
		}

		/// <summary>
		///		Create a Table defintion object
		/// </summary>
		/// <param name="name">A table name or name pattern (e.g. Job%)</param>
		/// <param name="type">The application-layer origin type, of any that are stored in the table</param>
		/// <param name="allowAppBlob">the table may contain non-type data</param>
		public Table(string name, Type type, bool allowAppBlob)
		{
			Name = name;
			// Cached before OriginTypeName is set, because that setter clears the cache again.
			originTypeCache = type;
			OriginTypeName = XmlSupport.GetTypeString(type);
			Partition = new string[0];

			ArrayList fields = new ArrayList();
			foreach (Member m in Member.GetMembers(type))
			{
				// Only writable members marked as stored become fields; read-only members are
				// never persisted.
				if (!m.IsReadOnly && m.IsStored)
				{
					fields.Add(new FieldDef(m));
				}
			}
			Fields = (FieldDef[])fields.ToArray(typeof(FieldDef));
			AllowAppBlob = allowAppBlob;
		}

		internal Type GetInternalType()
		{
			if (internalType == null)
			{
				// Built once and kept; later changes to Fields or OriginTypeName do not rebuild
				// it.
				internalType = ItemBuilder.GetInternalType(this);
			}
			return internalType;
		}

		/// <summary>
		///		Returns the origin type named by OriginTypeName
		/// </summary>
		[NonStored]
		public Type OriginType
		{
			get
			{
				if (originTypeCache == null)
				{
					originTypeCache = XmlSupport.GetType(OriginTypeName);
				}
				return originTypeCache;
			}
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			builder.Append(Name);
			builder.Append('\t');
			builder.Append(OriginType);
			builder.Append('\t');
			builder.Append("records=");
			builder.Append(Records);
			builder.Append('\t');
			builder.Append("partitions=");
			builder.Append(Partition.Length);
			builder.Append('\t');
			builder.Append("appblob=");
			builder.Append(AllowAppBlob);
			builder.Append('\t');
			builder.Append("system=");
			builder.Append(System);
			builder.Append('\t');
			return builder.ToString();
		}

		public object Clone()
		{
			// Partition and Fields arrays are copied, but the FieldDef objects inside are shared
			// with the source table.
			return new Table() 
			{ 
				Name = Name, 
				OriginTypeName = this.OriginTypeName, 
				Records = Records, 
				Partition = this.Partition == null ? null : (string[]) Partition.Clone(), 
				Fields = this.Fields == null ? null : (FieldDef[]) Fields.Clone(), 
				AllowAppBlob = AllowAppBlob, 
				System = System	
			};
		}
	}
}
