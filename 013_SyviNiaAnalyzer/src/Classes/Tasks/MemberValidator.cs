/*
 * Checks that field names exist in the tables a storage returns for a schema, and that a parsed
 * expression uses only permitted field names. The storage-array overload collects the missing
 * names from the single-storage overload for each storage. It then joins them into one sorted,
 * comma-separated string.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Data.SqlClient;
using SyviNia.Common;
using SyviNia.Database;
using SyviNia.Library;
using SyviNia.Common.Queries;

namespace SyviNia.Analyzer.Classes.Tasks
{
	public sealed class MemberValidator
	{
		private MemberValidator()
		{
		}

		/// <summary>
		/// Returns true when no member is missing in any storage. A name missing from several
		/// tables or storages appears once for each such table in the joined list.
		/// </summary>
		public static bool Validate(Storage[] storages, Type schema, string[] members, out string missingfields) {
			missingfields = "";
			List<string> result = new List<string>();
			foreach (Storage storage in storages) {
				result.AddRange(Validate(storage, schema, members));
			}
			result.Sort();

			foreach (string name in result) {
				missingfields += name + ", ";
			}
			// Trimming removes the trailing separator: missing names a and b build "a, b, " and
			// end as "a, b".
			missingfields = missingfields.TrimEnd(new char[] { ',', ' ' });
			return result.Count == 0;
		}

		public static string[] Validate(Storage storage, Type schema, string[] members)
		{
			if (storage == null)
			{
				throw new ArgumentNullException("storage");
			}

			Table[] tables = storage.GetTables(schema);
			List<string> missing = new List<string>();

			foreach (Table table in tables)
			{
				if (table == null)
				{
					throw new InvalidOperationException(Resources.Strings.Localizer["MemberValidator.SchemaNotFound"]);
				}

				foreach (string member in members)
				{
					if (!FieldDef.Contains(table.Fields, member))
					{
						missing.Add(member);
					}
				}
			}

			return missing.ToArray();
		}

		/// <summary>
		/// Returns false as soon as the parsed expression uses a field name that is not in
		/// allowedNames. Array.IndexOf compares with string equality, so matching is
		/// case-sensitive.
		/// </summary>
		public static bool Validate(string expression, string[] allowedNames)
		{
			object obj = FunctionParser.Parse(expression);
			string[] fields = FunctionParser.GetFieldNames(obj);
            
            // Check there are no bad field names
			for (int i = 0; i < fields.Length; i++)
			{
				if (Array.IndexOf(allowedNames, fields[i]) == -1)
				{
					return false;
				}
			}

			return true;
		}

		public static bool Validate(string expression, Table table)
		{
			return Validate(expression, FieldDef.ToStrings(table.Fields));
		}
	}
}
