/*
 * Keeps only the sequence number and the Boolean flag of the Format 1 log, built on MessageSchema
 * instead of NetworkSchema, and implements the same interface as WatchguardFormat1Schema. Clone
 * lets the base class copy its state and then copies both fields.
 */
using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	[DisplayName("Watchguard Format 1.2")]
	[Serializable]
	public class WatchguardFormat1Schema2 : MessageSchema, IWatchguardFormat1Schema, ICloneable
	{
		int number = 0;
		string boolean = "";

		public WatchguardFormat1Schema2()
		{}

		public override object Clone()
		{
			WatchguardFormat1Schema2 schema = new WatchguardFormat1Schema2();

			// The base class copies its own message fields before the two local fields are set.
			Clone(schema);

			schema.number = number;
			schema.boolean = boolean;

			return schema;
		}

		[DisplayName("Sequencing Number")]
		[ImageName("Version")]
		[Description("The sequence number in the file.")]
		public int Number
		{
			get { return number; }
			set { number = value;}
		}

		[Normalised]
		[ImageName("Flag")]
		public string Boolean
		{
			get { return boolean; }
			set { boolean = value; }
		}
	}
}
