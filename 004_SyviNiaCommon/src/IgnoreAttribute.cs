using System;

namespace SyviNia.Common
{
	/// <summary>
	/// Apply this attribute to fields that should be ignoring when enumerating a class
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class IgnoreAttribute : Attribute
	{
		/// <summary>
		/// Initialises a new IgnoreAttribute object.
		/// </summary>
		public IgnoreAttribute()
		{
		}
	}
}
