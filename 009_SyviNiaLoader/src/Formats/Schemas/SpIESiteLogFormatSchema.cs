/*
 * Represents spIE site log records as a plain WebSchema, adding only a Clone that fills a fresh
 * instance through Clone(o).
 */
using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	[DisplayName("spIE Site  Log Format")]
	[Serializable]
	public class SpIESiteLogFormatSchema : WebSchema, ICloneable
	{
		public SpIESiteLogFormatSchema()
		{
			
		}

		public override object Clone()
		{
			SpIESiteLogFormatSchema o = new SpIESiteLogFormatSchema();
			Clone(o);
			return o;
		}

	}
}
