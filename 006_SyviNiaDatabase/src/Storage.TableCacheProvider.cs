/*
 * Treats two Tables as equal when their origin types match and their field definitions are equal
 * position by position; names and record counts are ignored. The hash XORs the origin type's hash
 * with every field hash. XOR does not depend on order, so tables that compare equal always hash
 * alike. Any argument that is not a Table throws ArgumentException.
 */
using System;
using System.Collections;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Database
{
	internal class TableCacheProvider : IEqualityComparer
	{
		public static TableCacheProvider Default = new TableCacheProvider();

		public int GetHashCode(object obj)
		{
			if (!(obj is Table))
			{
				throw new ArgumentException("Parameter must be type Table", "obj");
			}
			Table table = (Table)obj;

			int hash = table.OriginType.GetHashCode();
			foreach (FieldDef field in table.Fields)
			{
				hash = hash ^ field.GetHashCode();
			}
			return hash;
		}

		public new bool Equals(object x, object y)
		{
			if (!(x is Table))
			{
				throw new ArgumentException("Parameter must be type Table", "x");
			}
			if (!(y is Table))
			{
				throw new ArgumentException("Parameter must be type Table", "y");
			}

			Table a = (Table)x;
			Table b = (Table)y;

			if (a.OriginType != b.OriginType)
			{
				return false;
			}

			if (a.Fields.Length != b.Fields.Length)
			{
				return false;
			}

			for (int i=0; i < a.Fields.Length; i++)
			{
				if (!a.Fields[i].Equals(b.Fields[i]))
				{
					return false;
				}
			}
			return true;
		}
	}
}
