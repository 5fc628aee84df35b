/*
 * Declares a BlueCoat-named schema that adds nothing to the Squid native schema; its Clone builds
 * a new instance of this type and passes it to the inherited copy.
 */
using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable]
	[DisplayName("BlueCoat SQUID-Compatible Format")]
	public class BlueCoatSQUIDFormatSchema : SquidNativeFormatSchema, ICloneable
	{
		public BlueCoatSQUIDFormatSchema() {}

		public override object Clone()
		{
			BlueCoatSQUIDFormatSchema cloned = new BlueCoatSQUIDFormatSchema();
			Clone(cloned);
			return cloned;
		}
	}
}
