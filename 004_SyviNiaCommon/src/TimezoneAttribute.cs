using System;

namespace SyviNia.Common
{
	/// <summary>
	/// Apply this attribute to fields that contain timezone information.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class TimezoneAttribute : Attribute
	{
		/// <summary>
		/// Initialises a new TimezoneAttribute object.
		/// </summary>
		public TimezoneAttribute()
		{
		}
	}
}
