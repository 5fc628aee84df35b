/*
 * Wraps a schema Type so it shows and sorts by the display name from
 * DisplayNameAttribute.GetSchemaName, while Equals and GetHashCode go by the Type itself, so two
 * different types that share a name compare as 0 yet are not equal.
 */
using System;
using SyviNia.Library;

namespace SyviNia.Common {
	public class FriendlySchema : IComparable {
		private Type schema;

		public FriendlySchema(Type schema) {
			this.schema = schema;
		}

		public string Name {
			get {
				return GetFriendlyName(schema);
			}
		}

		public Type Schema {
			get {
				return schema;
			}
		}

		public override bool Equals(object obj) {
			return ((obj is FriendlySchema) && (((FriendlySchema) obj).schema != null) && ((FriendlySchema) obj).schema.Equals(schema));
		}

		public override int GetHashCode() {
			return schema.GetHashCode();
		}

		public override string ToString() {
			return Name;
		}

		public static string GetFriendlyName(Type schema) {
			return DisplayNameAttribute.GetSchemaName(schema);
		}

		public int CompareTo(object obj) {
			if (obj is FriendlySchema) {
				return this.Name.CompareTo(((FriendlySchema) obj).Name);
			} else {
				// Anything that is not a FriendlySchema sorts level with this one.
				return 0;
			}
		}
	}
}
