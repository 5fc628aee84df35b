/*
 * A schema for the BorderManager Common log format that reuses every field of its NCSA common log
 * parent and declares none of its own.
 */
using System;
using SyviNia.Library;
using SyviNia.Common;
using D = SyviNia.Common;
namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// WebSchema for BorderManager Common Format
	/// </summary>
	[D.DisplayName("BorderManager Common")]
	[Serializable]
	public class NovellBorderManagerCommonSchema : NCSACommonLogFormatSchema
	{
		public NovellBorderManagerCommonSchema()
		{
			
		}

		#region Explicit ICloneable Members

		public override object Clone()
		{
			// Cloning goes through the inherited overload alone because this class adds no fields
			// of its own.
			NovellBorderManagerCommonSchema schema = new NovellBorderManagerCommonSchema();
			// clone base
			this.Clone( schema );
			return schema;
		}

		#endregion Explicit ICloneable Members

	}
}
