/*
 * Adds an integer Number, zero by default, to the NetworkSchema base for the NG and NGX record
 * format.
 */
using System;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable]
	[DisplayName("Checkpoint NG and NGX")]
	public class CheckpointNGSchema : NetworkSchema, ICloneable
	{
		int number;

		public CheckpointNGSchema() : base()
		{
		}

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Marked Basic only, with no Normalised or Summable marker.
		/// </summary>
		[Basic]
		[DisplayName("Number"), ImageName("Version")]
		[Description("The number associated with the hit")]
		public int Number
		{
			get { return number; }
			set { number = value; }
		}
	}
}
