using System;

using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// The fields and patterns associated with NetCache log files operating in Netscape style
	/// </summary>
	[Serializable]
	[DisplayName( "NetCache Netscape Log Format" )]
	public class NetCacheNetscapeFormatSchema : NetscapeFieldFormatSchema, ICloneable
	{
		public NetCacheNetscapeFormatSchema()
		{
		}

		/// <summary>
		/// Creates a clone of this object
		/// </summary>
		/// <returns>The clone of this object</returns>
		public override object Clone()
		{
			NetCacheNetscapeFormatSchema clone = new NetCacheNetscapeFormatSchema();

			// All of this class's state lives in NetscapeFieldFormatSchema, so copying the base
			// state is all the clone needs.
			Clone ( clone );

			return clone;
		}
	}
}
