/*
 * A subclass of CheckpointNGSchema that adds no fields, so it keeps the same Number and network
 * fields under its own display name.
 */
using System;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable]
	[Obsolete]
	[DisplayName("Checkpoint NGX")]
#pragma warning disable 618
	public class CheckpointNGXSchema : CheckpointNGSchema
#pragma warning restore 618
	{
		public CheckpointNGXSchema() : base()
		{
		}

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
