using System;

namespace SyviNia.Common
{
	/// <summary>
	/// Apply this attribute to fields in NormalisedClass's that can be profiled.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class ProfilableAttribute : System.Attribute
	{
		/// <summary>
		/// Initialises the new ProfilableAttribute class with the default constructor.
		/// </summary>
		public ProfilableAttribute()
		{
		}
	}
}
