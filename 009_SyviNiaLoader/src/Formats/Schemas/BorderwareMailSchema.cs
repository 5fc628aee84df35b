/*
 * Extends the EmailSchema base with a single Failed flag, which starts false because the field is
 * never initialised.
 */
using System;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable]
	[DisplayName("Borderware Mail")]
	public class BorderwareMailSchema : EmailSchema
	{
		bool failed;

		public BorderwareMailSchema()
		{
		}

		[DisplayName("Failed"), ImageName("Flag")]
		[Description("Failed or not")]
		public bool Failed
		{
			get { return failed; }
			set { failed = value; }
		}
	}
}
