#region Using Directives

using System;

using SyviNia.Common;

#endregion

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// A schema for parsing the log format of RealMedia SmartCache proxy.
	/// </summary>
	[Serializable]
	[DisplayName("RM SmartCache")]
	public class SmartCacheSchema : SquidNativeFormatSchema
	{
		#region Constructors 

		/// <summary>
		/// Constructs a default instance of the <see cref="SmartCacheSchema"/> class.
		/// </summary>
		public SmartCacheSchema() {}

		#endregion Constructor

        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }
	}
}
