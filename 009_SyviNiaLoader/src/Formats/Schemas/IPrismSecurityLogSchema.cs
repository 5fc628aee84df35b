using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one I Prism Security Log log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("I Prism Security Log")]
	public class IPrismSecurityLogSchema : MessageSchema
	{

		public IPrismSecurityLogSchema()
		{
		}

		/// <summary>The number of fields in a line of this log.</summary>
		public int Count()
		{
			return 3;
		}
	}
}
