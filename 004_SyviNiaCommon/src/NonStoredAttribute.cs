using System;

namespace SyviNia.Common
{
	/// <summary>
	/// Apply this attribute to fields in NormalisedClass's that should not be
	/// stored in the dataview.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class NonStoredAttribute : System.Attribute
	{
		/// <summary>
		/// Initialises the new NonStoredAttribute class with the default constructor.
		/// </summary>
		public NonStoredAttribute()
		{
		}
	}
}
