/*
 * Collects the facts about one concrete Format type from its class attributes: vendor, product and
 * version, supported schema types and URI schemes. Info builds one of these per type at
 * registration and later uses it to list, group and instantiate formats.
 */
using System;
using System.Collections;
using System.Text;

namespace SyviNia.Loader {

	public sealed class FormatInfo {
		internal Type formatType = null;
		internal string vendor = null;
		internal string product = null;
		internal string version = null;
		internal Type[] schemas = null;
		internal string[] uriSchemes = null;

		internal FormatInfo(Type type) {
			this.formatType = type;

			FormatInfoAttribute formatInfo = null;
			ArrayList schemas = new ArrayList();

			// Inherited attributes are included, so a subclass picks up attributes declared on its
			// base classes.
			object[] attribs = type.GetCustomAttributes(true);
			for(int i = 0; i < attribs.Length; i++) {
				if(attribs[i] is FormatInfoAttribute) {
					formatInfo = (FormatInfoAttribute)attribs[i];
					this.vendor = formatInfo.Vendor;
					this.product = formatInfo.Product;
					this.version = formatInfo.Version;
				} else if(attribs[i] is FormatSchemaAttribute) {
					FormatSchemaAttribute schemaAttrib = (FormatSchemaAttribute)attribs[i];
					schemas.Add(schemaAttrib.Type);
				} else if(attribs[i] is FormatUriSchemeAttribute) {
					FormatUriSchemeAttribute uriSchemeAttrib = (FormatUriSchemeAttribute)attribs[i];
					this.uriSchemes = uriSchemeAttrib.Schemes;
				}
			}

			// Schemas stays null unless a FormatInfoAttribute was found. Info registers only types
			// whose Vendor is set, so registered entries always have a Schemas array here.
			if(formatInfo != null) {
				this.schemas = (Type[])schemas.ToArray(typeof(Type));
			}
		}

		public Type FormatType { get { return this.formatType; } }
		public string Vendor { get { return this.vendor; } }
		public string Product { get { return this.product; } }
		public string Version { get { return this.version; } }
		public Type[] Schemas { get { return this.schemas; } }
		public string[] UriSchemes { get { return this.uriSchemes; } }

		/// <summary>
		/// Slash-joined name. For example, vendor "X", product "Y" and the default empty version
		/// give "X/Y/".
		/// </summary>
		public override string ToString() {
			StringBuilder buffer = new StringBuilder(64);
			buffer.Append(this.vendor);
			buffer.Append("/");
			buffer.Append(this.product);
			buffer.Append("/");
			buffer.Append(this.version);
			return buffer.ToString();
		}

		/// <summary>
		/// Builds a new instance on every call, which requires the format type to have a public
		/// parameterless constructor.
		/// </summary>
		public Format Create() {
			return (Format)Activator.CreateInstance(this.formatType);
		}
	}
}
