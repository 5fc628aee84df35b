using System;

namespace SyviNia.Common
{
	/// <summary>
	/// Apply this attribute to fields in NormalisedClass's that should be totalled
	/// at a 'root' level in the grouped database.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class SummableAttribute : System.Attribute
	{
		/// <summary>
		/// Initialises the new SummableAttribute class with the default constructor.
		/// </summary>
		public SummableAttribute()
		{
		}
	}
}
