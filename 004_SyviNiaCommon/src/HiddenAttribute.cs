using System;

namespace SyviNia.Common
{
	/// <summary>
	/// Apply this attribute to fields in NormalisedClasses that should not be displayed
	/// in the selection boxes.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class HiddenAttribute : System.Attribute
	{
		/// <summary>
		/// Initialises the new HiddenAttribute class with the default constructor.
		/// </summary>
		public HiddenAttribute()
		{
		}
	}
}
