using System;

namespace SyviNia.Common
{
	/// <summary>
	/// Apply this attribute to fields in NormalisedClasses that hold a size in bytes.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class ByteSizeAttribute : System.Attribute
	{
		/// <summary>
		/// Initialises the new ByteSizeAttribute class with the default constructor.
		/// </summary>
		public ByteSizeAttribute()
		{
		}
	}
}
