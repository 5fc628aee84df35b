/*
 * Declares a BlueCoat-named schema that adds no fields to the NCSA common log schema; its Clone
 * builds a fresh instance and hands it to the inherited copy.
 */
using System;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable]
	[DisplayName("BlueCoat Common Access Log Format")]
	public class BlueCoatCommonLogFormatSchema : NCSACommonLogFormatSchema , ICloneable
	{
		public BlueCoatCommonLogFormatSchema(){}

		public override object Clone()
		{
			// Creating this subclass, rather than the parent type, before copying makes the
			// clone's runtime type match the original.
			BlueCoatCommonLogFormatSchema cloned = new BlueCoatCommonLogFormatSchema();
			Clone(cloned);
			return cloned;
		}
	}
}
