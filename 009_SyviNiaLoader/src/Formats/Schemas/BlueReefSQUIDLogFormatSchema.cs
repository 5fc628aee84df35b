using System;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Same fields as the BlueCoat SQUID layout, shown under a separate display name.
	/// </summary>
	[Serializable]
	[DisplayName("BlueReef SQUID Native Log")]
	public class BlueReefSQUIDLogFormatSchema : BlueCoatSQUIDFormatSchema, ICloneable
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BlueReefSQUIDLogFormatSchema"/> class.
		/// </summary>
		public BlueReefSQUIDLogFormatSchema() : base()
		{
		}

		/// <summary>
		/// Clone(retVal) fills the new instance from this one, so the copy has the same concrete
		/// type and the same field values.
		/// </summary>
		public override object Clone()
		{
			BlueReefSQUIDLogFormatSchema retVal = new BlueReefSQUIDLogFormatSchema();
			Clone(retVal);
			return retVal;
		}
	}
}
