/*
 * Describes a Borderware connection record: a network schema that adds only a protocol string,
 * empty by default, to whatever the NetworkSchema base already carries.
 */
using System;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable]
	[DisplayName("Borderware Connection")]
	public class BorderwareConnectionSchema : NetworkSchema
	{
		string protocol = "";

		public BorderwareConnectionSchema()
		{
		}

		[Basic, Normalised]
		[ImageName("Protocol")]
		[Description("The protocol service used by the device that generated the hit")]
		public string Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}
	}
}
