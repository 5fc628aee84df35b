/*
 * Names one schema type for a format class. Repeating it lists several, and FormatInfo gathers
 * them into Schemas.
 */
using System;

namespace SyviNia.Loader {

	[AttributeUsage(AttributeTargets.Class, AllowMultiple=true)]
	public class FormatSchemaAttribute : Attribute {
		private Type type;

		public FormatSchemaAttribute(Type type) {
			this.type = type;
		}

		public Type Type { get { return this.type; } set { this.type = value; } }
	}

}
