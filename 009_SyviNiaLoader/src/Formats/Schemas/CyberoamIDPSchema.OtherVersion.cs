using System;
using SyviNia.Common;
using SyviNia.Loader;

namespace SyviNia.Loader.Formats.Schemas
{
	/*
	 * The Cyberoam IPS schema inherits most of the values
	 * and is almost identical to the base schema for the Cyberoam
	 * firewall log. Types that are needed can be added at any time.
	 */

	[Serializable]
	[DisplayName("Cyberoam IDP Log")]
	public class CyberoamIDPSchema : CyberoamBaseSchema
	{
		#region Log Components

		#endregion Log Components

		#region Log Subtypes

		#endregion Log Subtypes

		#region Protocols

		#endregion Protocols

		#region Definitions

		#endregion Definitions

		#region Properties

		#endregion Properties

		/// <summary>
		/// This schema adds nothing beyond its base, so cloning only needs base.Clone on a new
		/// instance.
		/// </summary>
		public override object Clone()
		{
			CyberoamIDPSchema cloned = new CyberoamIDPSchema();

			base.Clone(cloned);

			return cloned;
		}

	}
}
