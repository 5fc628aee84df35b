/*
 * Declares a SonicWall message-format schema with no fields of its own, so Clone only creates a
 * fresh instance and lets the inherited Clone overload fill it.
 */
using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable]
	[DisplayName("SonicWall Native: Message Format")]
	public class SonicWALLNativeMessageSchema : MessageSchema, ISonicWallSchema, ICloneable
	{

		public SonicWALLNativeMessageSchema() { }

		#region ICloneable Members

		public override object Clone()
		{
			SonicWALLNativeMessageSchema schema = new SonicWALLNativeMessageSchema();
			Clone(schema);
			return schema;
		}

		#endregion
	}
}
