using System;

namespace SyviNia.Common
{
	/// <summary>
	/// Apply this attribute to fields in NormalisedClass's that hold currency values.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class CurrencyAttribute : System.Attribute
	{
		/// <summary>
		/// Initialises the new CurrencyAttribute class with the default constructor.
		/// </summary>
		public CurrencyAttribute()
		{
		}
	}
}
