#region Using Directives

using System;

using SyviNia.Common;

#endregion

namespace SyviNia.Loader.Formats.Schemas {
	/// <summary>
	/// A schema for parsing the log format of Novell Volera Proxy Servers.
	/// </summary>
	[Serializable]
	[DisplayName("Volera W3C Log")]
	public class NovellVoleraW3CLogSchema : NovelliChainW3CLogSchema, ICloneable {
		#region Constructors

		/// <summary>
		/// Constructs a default instance of the <see cref="NovellVoleraW3CLogSchema"/> class.
		/// </summary>
		public NovellVoleraW3CLogSchema() {}

		#endregion

		#region Methods

        /// <summary>
        /// Clone(schema) copies into the new instance the state held by the base schemas. This type
        /// declares no fields of its own, so nothing else needs copying.
        /// </summary>
        public override object Clone() {
			NovellVoleraW3CLogSchema schema = new NovellVoleraW3CLogSchema();
			Clone(schema);
			
			return schema;
		}

		#endregion
	}
}
